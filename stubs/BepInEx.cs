// Stand-in for BepInEx, the game's mod loader: plugin attributes, config folder and files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace BepInEx
{
    public class BepInPlugin : Attribute
    {
        /// <summary>
        /// Keeps none of the GUID, name and version, whereas BepInEx's attribute exposes them as
        /// properties.
        /// </summary>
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
        string path, written = "", last;
        Dictionary<string, string> found = new Dictionary<string, string>();

        /// <summary>
        /// saveOnInit is ignored here; BepInEx saves the file on construction when it is true.
        /// </summary>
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
            // Writes only the "## " description line, without the setting type and default value
            // lines that BepInEx adds.
            written += (section == last ? "" : "[" + (last = section) + "]\n\n") + (description == null ? "" : "## " + description + "\n");
            written += key + " = " + Convert.ToString(entry.Value, CultureInfo.InvariantCulture).ToLowerInvariant() + "\n\n";
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, written);
            return entry;
        }
    }
}
