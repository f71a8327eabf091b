// The game's part: loads the plugin, fires Crowdfunder for a survivor with the items given.
using System;
using System.Globalization;
using EntityStates.GoldGat;
using RoR2;
using UnityEngine;

// Runs the plugin's setup, builds a Commando firing state from the command-line counts and attack
// speed, and prints the gat's windup, fire frequency and damage before, during and after firing.
new CrowdfunderFuel.Main().Awake();
// args[2] is the attack speed, parsed invariantly so a decimal point works in any locale.
var survivor = new GoldGatFire
{
    gameObject = new GameObject { name = "Commando" },
    bodyMaster = new CharacterMaster(),
    body = new CharacterBody { attackSpeed = float.Parse(args[2], CultureInfo.InvariantCulture) }
};
// args[0] is the gesture count and args[1] the cell count.
survivor.bodyMaster.inventory.GiveItem(RoR2Content.Items.AutoCastEquipment, int.Parse(args[0]));
survivor.bodyMaster.inventory.GiveItem(RoR2Content.Items.EquipmentMagazine, int.Parse(args[1]));
Print("Before firing");
survivor.OnEnter();
Print("While firing");
survivor.OnExit();
Print("After firing");

void Print(string when)
{
    Console.WriteLine($"{when}: windup {GoldGatFire.windUpDuration}, fire frequency {GoldGatFire.maxFireFrequency}, damage {GoldGatFire.damageCoefficient}");
}
