// Stand-in for R2API, the game's modding API: its sound bank loader and submodule attribute.
using System;

namespace R2API
{
    public static class SoundAPI
    {
        public static class SoundBanks
        {
            public static void Add(byte[] bank) => Console.WriteLine("Sound bank of " + bank.Length + " bytes loaded");
        }
    }
}

namespace R2API.Utils
{
    public class R2APISubmoduleDependency : Attribute
    {
        public R2APISubmoduleDependency(params string[] submodules) { }
    }
}
