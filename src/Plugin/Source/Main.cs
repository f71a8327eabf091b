/*
 * Loads an embedded sound bank, binds config entries and hooks the Crowdfunder firing state so its
 * shared static tuning values are scaled while the state runs. On entry the hook saves the
 * original windup, fire frequency and damage coefficient. It multiplies them by config factors,
 * calls the game's own entry, then scales windup by an item-count reduction. On exit it writes the
 * saved values back. Config entries must be bound before any hooked state enters, since the hooks
 * read them.
 */
using BepInEx;
using BepInEx.Configuration;
using EntityStates;
using EntityStates.GoldGat;
using R2API;
using R2API.Utils;
using RoR2;
using System;
using System.Reflection;
using UnityEngine;

namespace CrowdfunderFuel
{
    [BepInDependency("com.EnigmaDev.EnigmaticThunder", BepInDependency.DependencyFlags.HardDependency)]
    [BepInPlugin("com.MineVik.CrowdfunderFuel", "Crowdfunder_CDR", "1.0.0")]
    [R2APISubmoduleDependency(nameof(SoundAPI))]
    public class Main : BaseUnityPlugin
    {
        public static ConfigFile CrowdConfig { get; set; }
        public static ConfigEntry<float> CellModifier { get; set; }
        public static ConfigEntry<float> GestureModifier { get; set; }
        public static ConfigEntry<float> MaxSpeed { get; set; }
        public static ConfigEntry<float> BaseWindup { get; set; }
        public static ConfigEntry<float> AttackSpeedMod { get; set; }

        public static ConfigEntry<bool> EnableCell { get; set; }
        public static ConfigEntry<bool> EnableAS { get; set; }
        public static ConfigEntry<bool> EnableWoolie { get; set; }

        public float cdr;
        public float oldWindUp;
        public float oldMaxFire;
        public float oldDamage;
        /// <summary>
        /// Number of firing states currently entered; originals are saved only when it rises from 0
        /// to 1, so an overlapping second state does not record already-scaled values as originals.
        /// </summary>
        public int firing;

        /// <summary>
        /// Used both to build the embedded bank's resource name and as the sound event played by
        /// the entry hook.
        /// </summary>
        public static String woolieString = "ExtremelyLow";
        public void Awake()
        {
            // The resource name is the namespace plus the file name, here
            // CrowdfunderFuel.ExtremelyLow.bnk; the whole stream is copied into a byte array and
            // registered with SoundAPI.
            using (var bankStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("CrowdfunderFuel." + woolieString + ".bnk"))
            {
                var bankBytes = new byte[bankStream.Length];
                bankStream.Read(bankBytes, 0, bankBytes.Length);
                SoundAPI.SoundBanks.Add(bankBytes);
            }
            InitializeConfig();
            GoldHook();
        }

        public void InitializeConfig()
        {
            // Passing true writes the file when it is created; each Bind returns the stored value,
            // or the given default if the key is absent.
            CrowdConfig = new ConfigFile(Paths.ConfigPath + "\\CrowdfunderCDR.cfg", true);
            EnableCell = CrowdConfig.Bind(
                "Core",
                "Enable Crowdfunder windup scaling?",
                true
            );
            CellModifier = CrowdConfig.Bind(
                "Core",
                "Fuel Cell modifier",
                0.15f,
                "How much each Fuel Cell and Gesture (past the first) reduces the windup duration by. Default is 15% exponentially per Cell/Gesture; must be lower than 1."
            );
            GestureModifier = CrowdConfig.Bind(
                "Core",
                "Gesture modifier",
                0.5f,
                "How much the first Gesture you obtain reduces windup by. Default is 50% reduction; must be lower than 1."
            );
            MaxSpeed = CrowdConfig.Bind(
                "Core",
                "Maximum firerate modifier",
                1f,
                "Modifies the maximum frequency of Crowdfunder's shots; higher/lower values will raise/lower the shots per second."
            );
            BaseWindup = CrowdConfig.Bind(
                "Core",
                "Base windup duration modifier",
                1f,
                "Modifies the base duration of Crowdfunder; lower values will decrease the time needed to spin up to maximum speed."
            );
            EnableAS = CrowdConfig.Bind(
                "One Hundred Percent Damage Is Extremely Low",
                "Enable damage scaling on Crowdfunder?",
                false,
                "Allows attack speed to modifiy the damage of Crowdfunder. This really isn't needed on what's already one of the best items in the game, but knock yourself out I guess?"

            );
            AttackSpeedMod = CrowdConfig.Bind(
                "One Hundred Percent Damage Is Extremely Low",
                "Attack speed modifier on Crowdfunder",
                1f,
                "How much attack speed is applied to Crowdfunder's fire rate. Default is 100%."
            );
            EnableWoolie = CrowdConfig.Bind(
                "One Hundred Percent Damage Is Extremely Low",
                "Enable Woolie commentary?",
                false
            );
        }
        public void GoldHook()
        {
            On.EntityStates.GoldGat.GoldGatFire.OnEnter += (orig, self) =>
            {
                if (firing++ == 0)
                {
                    oldWindUp = GoldGatFire.windUpDuration;
                    oldMaxFire = GoldGatFire.maxFireFrequency;
                    oldDamage = GoldGatFire.damageCoefficient;
                }
                // These are static fields, so the scaling reaches every Crowdfunder state until
                // OnExit restores them.
                GoldGatFire.windUpDuration *= BaseWindup.Value;
                GoldGatFire.maxFireFrequency *= MaxSpeed.Value;
                if (EnableWoolie.Value)
                {
                    Util.PlaySound(woolieString, self.gameObject);
                }
                // The game's entry runs with the base-scaled values; the item reduction below is
                // applied only after it returns.
                orig(self);

                if (EnableCell.Value && (self.bodyMaster != null))
                {
                    int totalGestures = self.bodyMaster.inventory.GetItemCount(RoR2Content.Items.AutoCastEquipment);
                    int totalCells = self.bodyMaster.inventory.GetItemCount(RoR2Content.Items.EquipmentMagazine);
                    if (totalGestures > 0)
                    {
                        // Example with CellModifier 0.15, GestureModifier 0.5, one Gesture and two
                        // Cells: 0.5 * 0.85^(1+2-1) = 0.36125, so windup shrinks to about 36%.
                        cdr = GestureModifier.Value * Mathf.Pow((1f - CellModifier.Value), totalGestures + totalCells - 1);
                    }
                    else
                    {
                        // With no Gestures each Cell multiplies by 0.85: two Cells give 0.7225,
                        // and zero Cells give 1, which leaves windup unchanged.
                        cdr = Mathf.Pow((1f - CellModifier.Value), totalCells);
                    }
                    GoldGatFire.windUpDuration *= cdr;
                    if (EnableAS.Value)
                    {
                        // With attack speed 1.5 and AttackSpeedMod 1 the damage coefficient is
                        // multiplied by 1.5; attack speed 1 leaves it unchanged.
                        GoldGatFire.damageCoefficient *= 1f + ((self.body.attackSpeed - 1f) * AttackSpeedMod.Value);
                    }
                }
                // When Cell scaling is off, damage scaling still applies here, guarded by a body
                // null check rather than a master check.
                if (!EnableCell.Value && (self.body != null))
                {
                    if (EnableAS.Value)
                    {
                        GoldGatFire.damageCoefficient *= 1f + ((self.body.attackSpeed - 1f) * AttackSpeedMod.Value);
                    }
                }
            };

            On.EntityStates.GoldGat.GoldGatFire.OnExit += (orig, self) =>
            {
                // Restores the values saved when the counter last rose from 0, then decrements it
                // before the game's own exit runs.
                GoldGatFire.windUpDuration = oldWindUp;
                GoldGatFire.damageCoefficient = oldDamage;
                GoldGatFire.maxFireFrequency = oldMaxFire;
                firing--;
                orig(self);
            };

        }
    }
}
