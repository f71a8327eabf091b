// Stand-in for the game Risk of Rain 2 on Unity, with MonoMod's generated On hooks.
using System;
using System.Collections.Generic;
using RoR2;
using UnityEngine;

namespace UnityEngine
{
    public class MonoBehaviour { }

    public class GameObject
    {
        public string name;
    }

    public static class Mathf
    {
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
    }
}

namespace RoR2
{
    public class ItemDef { }

    public static class RoR2Content
    {
        public static class Items
        {
            public static ItemDef AutoCastEquipment = new ItemDef();
            public static ItemDef EquipmentMagazine = new ItemDef();
        }
    }

    public class Inventory
    {
        Dictionary<ItemDef, int> items = new Dictionary<ItemDef, int>();
        public int GetItemCount(ItemDef item) => items.TryGetValue(item, out var count) ? count : 0;
        public void GiveItem(ItemDef item, int count) => items[item] = GetItemCount(item) + count;
    }

    public class CharacterMaster
    {
        public Inventory inventory = new Inventory();
    }

    public class CharacterBody
    {
        public float attackSpeed = 1f;
    }

    public static class Util
    {
        /// <summary>
        /// Only prints the sound and object names; the game plays the sound through its audio
        /// engine.
        /// </summary>
        public static void PlaySound(string soundString, GameObject gameObject) => Console.WriteLine(soundString + " plays on " + gameObject.name);
    }
}

namespace EntityStates
{
    public class EntityState
    {
        public GameObject gameObject;
    }
}

namespace EntityStates.GoldGat
{
    public class BaseGoldGatState : EntityState
    {
        public CharacterMaster bodyMaster;
        public CharacterBody body;
    }

    public class GoldGatFire : BaseGoldGatState
    {
        public static float windUpDuration = 1f;
        public static float maxFireFrequency = 1f;
        public static float damageCoefficient = 1f;

        /// <summary>
        /// The orig handed to a hook is empty, so the game's own firing setup never runs here; with
        /// no hook set, nothing happens at all.
        /// </summary>
        public void OnEnter() => On.EntityStates.GoldGat.GoldGatFire.OnEnter?.Invoke(self => { }, this);
        public void OnExit() => On.EntityStates.GoldGat.GoldGatFire.OnExit?.Invoke(self => { }, this);
    }
}

namespace On.EntityStates.GoldGat
{
    using State = global::EntityStates.GoldGat.GoldGatFire;

    public static class GoldGatFire
    {
        public delegate void orig_OnEnter(State self);
        public delegate void hook_OnEnter(orig_OnEnter orig, State self);
        public delegate void orig_OnExit(State self);
        public delegate void hook_OnExit(orig_OnExit orig, State self);
        public static hook_OnEnter OnEnter;
        public static hook_OnExit OnExit;
    }
}
