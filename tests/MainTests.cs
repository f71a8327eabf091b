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
    static string file = Directory.CreateTempSubdirectory().FullName + "/CrowdfunderCDR.cfg";
    static string loaded;

    static MainTests()
    {
        Paths.ConfigPath = Path.GetDirectoryName(file);
        Console.SetOut(log);
        main.Awake();
        loaded = log + File.ReadAllText(file);
    }

    public MainTests()
    {
        File.Delete(file);
        main.InitializeConfig();
        log.GetStringBuilder().Clear();
        GoldGatFire.windUpDuration = GoldGatFire.maxFireFrequency = GoldGatFire.damageCoefficient = 1f;
    }

    static double[] Fire(int gestures, int cells, float attackSpeed, bool master = true)
    {
        var state = new GoldGatFire { gameObject = new GameObject("Commando"), body = new CharacterBody { attackSpeed = attackSpeed } };
        if (master)
        {
            state.bodyMaster = new CharacterMaster();
            state.bodyMaster.inventory.GiveItem(RoR2Content.Items.AutoCastEquipment, gestures);
            state.bodyMaster.inventory.GiveItem(RoR2Content.Items.EquipmentMagazine, cells);
        }
        state.OnEnter();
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
}
