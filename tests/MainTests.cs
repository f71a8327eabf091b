/*
 * Runs CrowdfunderFuel's Main against the stubs. A static constructor runs Awake once, with
 * console output captured and the config folder in a temp directory. Each test instance then
 * restores default settings, an empty log and gat values of 1. Fire enters a gold gat firing state
 * with the given items and attack speed, reads the gat's values while firing, then exits. The
 * tests check those readings, the log and the written config.
 */
using System;
using System.IO;
using BepInEx;
using CrowdfunderFuel;
using EntityStates.GoldGat;
using RoR2;
using UnityEngine;
using Xunit;

public class MainTests
{
    static StringWriter log = new StringWriter();
    static Main main = new Main();
    /// <summary>
    /// Only the folder goes to Paths.ConfigPath; the tests read and edit a file of this name inside
    /// it.
    /// </summary>
    static string file = Directory.CreateTempSubdirectory().FullName + "/CrowdfunderCDR.cfg";
    static string loaded;

    static MainTests()
    {
        Paths.ConfigPath = Path.GetDirectoryName(file);
        Console.SetOut(log);
        main.Awake();
        // Taken before any instance constructor clears the log or deletes the file, so it holds
        // Awake's sound bank message and the settings file as first written.
        loaded = log + File.ReadAllText(file);
    }

    public MainTests()
    {
        // With the file gone, the stub ConfigFile finds no saved values and binds defaults,
        // undoing changes an earlier test made to the shared static entries.
        File.Delete(file);
        main.InitializeConfig();
        log.GetStringBuilder().Clear();
        // These tuning values are shared statics, so every test starts them at 1.
        GoldGatFire.windUpDuration = GoldGatFire.maxFireFrequency = GoldGatFire.damageCoefficient = 1f;
    }

    static double[] Fire(int gestures, int cells, float attackSpeed, bool master = true)
    {
        var state = new GoldGatFire { gameObject = new GameObject { name = "Commando" }, body = new CharacterBody { attackSpeed = attackSpeed } };
        if (master)
        {
            state.bodyMaster = new CharacterMaster();
            state.bodyMaster.inventory.GiveItem(RoR2Content.Items.AutoCastEquipment, gestures);
            state.bodyMaster.inventory.GiveItem(RoR2Content.Items.EquipmentMagazine, cells);
        }
        state.OnEnter();
        // Read between OnEnter and OnExit, while the hook's changes are in place; windup is
        // rounded to five places so float products such as 0.85 compare exactly.
        var firing = new double[] { Math.Round(GoldGatFire.windUpDuration, 5), GoldGatFire.maxFireFrequency, GoldGatFire.damageCoefficient };
        state.OnExit();
        return firing;
    }

    [Fact]
    public void AwakeLoadsTheBankAndWritesTheDefaultSettings()
    {
        Assert.Contains("bytes loaded", loaded);
        foreach (var line in new[] { "scaling? = true", "Cell modifier = 0.15", "Gesture modifier = 0.5", "firerate modifier = 1", "duration modifier = 1", "Crowdfunder? = false", "on Crowdfunder = 1", "commentary? = false" })
        {
            Assert.Contains(line, loaded);
        }
    }

    [Fact]
    public void AnEditedSettingIsUsedOnTheNextLoad()
    {
        // Rewrites the saved line and reloads, so the next firing with one gesture, no cells and
        // attack speed 1 should use 0.2.
        File.WriteAllText(file, File.ReadAllText(file).Replace("Gesture modifier = 0.5", "Gesture modifier = 0.2"));
        main.InitializeConfig();
        Assert.Equal(0.2, Fire(1, 0, 1f)[0]);
    }

    [Fact]
    public void FiringScalesWindupAndFireRate()
    {
        Main.BaseWindup.Value = 2f;
        Main.MaxSpeed.Value = 3f;
        Assert.Equal(new[] { 0.85, 3, 1 }, Fire(1, 1, 2f));
    }

    [Fact]
    public void AttackSpeedScalesDamageWhenEnabled()
    {
        Main.EnableAS.Value = true;
        Main.AttackSpeedMod.Value = 0.5f;
        // Attack speed 1.5 with modifier 0.5 is expected to give damage 1.25.
        Assert.Equal(1.25, Fire(0, 0, 1.5f)[2]);
    }

    [Fact]
    public void WoolieSpeaksOnlyWhenEnabled()
    {
        Fire(0, 0, 1f);
        Assert.DoesNotContain("ExtremelyLow", log.ToString());
        Main.EnableWoolie.Value = true;
        Fire(0, 0, 1f);
        // The stub PlaySound prints "<sound> plays on <object>", which is what the log is searched
        // for.
        Assert.Contains("ExtremelyLow plays on Commando", log.ToString());
    }

    [Fact]
    public void StoppingPutsEverythingBack()
    {
        Main.EnableAS.Value = true;
        GoldGatFire.windUpDuration = 2f;
        GoldGatFire.maxFireFrequency = 3f;
        GoldGatFire.damageCoefficient = 4f;
        Main.BaseWindup.Value = 2f;
        // other has no game object, body or master; entering it before Fire and leaving it after
        // checks that overlapping firings end on the values set before the first began.
        var other = new GoldGatFire();
        other.OnEnter();
        Fire(2, 3, 2f);
        other.OnExit();
        Assert.Equal(new[] { 2f, 3f, 4f }, new[] { GoldGatFire.windUpDuration, GoldGatFire.maxFireFrequency, GoldGatFire.damageCoefficient });
    }

    [Theory]
    [InlineData(true, true, 2, 1, 0.36125, 2)]
    [InlineData(true, true, 0, 2, 0.7225, 2)]
    [InlineData(false, true, 2, 1, 1, 2)]
    [InlineData(true, false, 2, 1, 1, 1)]
    public void ItemsAndAttackSpeedScaleByBranch(bool windupScaling, bool master, int gestures, int cells, double windup, double damage)
    {
        Main.EnableCell.Value = windupScaling;
        Main.EnableAS.Value = true;
        var firing = Fire(gestures, cells, 2f, master);
        Assert.Equal(new[] { windup, damage }, new[] { firing[0], firing[2] });
    }
}
