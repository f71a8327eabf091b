// Stand-in for BepInEx, the game's mod loader: plugin attributes, config folder and files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace BepInEx
{
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string guid, string name, string version) { }
    }

    public class BepInDependency : Attribute
    {
        public enum DependencyFlags { HardDependency = 1 }
        public BepInDependency(string guid, DependencyFlags flags) { }
    }

    public class BaseUnityPlugin : UnityEngine.MonoBehaviour { }

    public static class Paths
    {
        public static string ConfigPath { get; set; } = Path.Combine("BepInEx", "config");
    }
}

namespace BepInEx.Configuration
{
    public class ConfigEntry<T>
    {
        public T Value { get; set; }
    }

    public class ConfigFile
    {
        string path;
        Dictionary<string, string> found = new Dictionary<string, string>();
        List<string[]> bound = new List<string[]>();

        public ConfigFile(string configPath, bool saveOnInit)
        {
            path = configPath.Replace('\\', Path.DirectorySeparatorChar);
            var section = "";
            foreach (var line in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
            {
                var pair = line.Split(new[] { '=' }, 2);
                if (line.StartsWith("["))
                {
                    section = line.Trim('[', ']', ' ');
                }
                else if (pair.Length == 2 && !line.StartsWith("#"))
                {
                    found[section + "\n" + pair[0].Trim()] = pair[1].Trim();
                }
            }
        }

        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description = null)
        {
            var entry = new ConfigEntry<T> { Value = defaultValue };
            if (found.TryGetValue(section + "\n" + key, out var text))
            {
                entry.Value = (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
            }
            var value = key + " = " + Convert.ToString(entry.Value, CultureInfo.InvariantCulture).ToLowerInvariant();
            bound.Add(new[] { section, description == null ? "" : "## " + description + "\n", value });
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, string.Concat(bound.GroupBy(b => b[0]).Select(s => "[" + s.Key + "]\n\n" + string.Concat(s.Select(b => b[1] + b[2] + "\n\n")))));
            return entry;
        }
    }
}
