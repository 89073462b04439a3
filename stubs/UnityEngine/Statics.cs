// Plain stand-in for the Unity engine that lets the project's code run: Time, Input, Debug, Application, SystemInfo, PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public static float time => (float)Engine.time;
        public static float deltaTime => Engine.deltaTime;
        public static float smoothDeltaTime => Engine.smoothDeltaTime;
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
    }

    public static class Input
    {
        static readonly Dictionary<string, KeyCode> s_Names = new Dictionary<string, KeyCode>
        {
            ["enter"] = KeyCode.KeypadEnter, ["return"] = KeyCode.Return, ["tab"] = KeyCode.Tab,
            ["space"] = KeyCode.Space, ["escape"] = KeyCode.Escape, ["backspace"] = KeyCode.Backspace,
            ["delete"] = KeyCode.Delete, ["up"] = KeyCode.UpArrow, ["down"] = KeyCode.DownArrow,
            ["left"] = KeyCode.LeftArrow, ["right"] = KeyCode.RightArrow,
        };

        public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);

        public static bool GetKeyDown(string name)
        {
            if (s_Names.TryGetValue(name, out KeyCode key)) return GetKeyDown(key);
            if (name.Length == 1 && char.IsLetterOrDigit(name[0]))
                return GetKeyDown(char.IsDigit(name[0]) ? KeyCode.Alpha0 + (name[0] - '0') : (KeyCode)char.ToLowerInvariant(name[0]));
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(Format(message));
        public static void LogError(object message) => Console.WriteLine("Error: " + Format(message));
        static string Format(object message) => message is null ? "Null" : message.ToString();
    }

    public static class Application
    {
        /// <summary>
        /// The value is fixed, whereas Unity returns the version set in the player settings.
        /// </summary>
        public static string version => "1.0";
        /// <summary>
        /// The value is only stored; in Unity it decides whether the player keeps running without
        /// focus.
        /// </summary>
        public static bool runInBackground { get; set; }
        public static void Quit() => Engine.Quit();
    }

    public static class SystemInfo
    {
        static string s_Id;

        // A stable id for this machine: a hash of /etc/machine-id, or of the host name.
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (s_Id != null) return s_Id;
                string seed = "";
                try { seed = File.ReadAllText("/etc/machine-id").Trim(); } catch (Exception) { }
                if (seed.Length == 0) seed = Environment.MachineName;
                return s_Id = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(seed))).ToLowerInvariant();
            }
        }
    }

    // Kept in EngineHost.PrefsPath, one "s|i TAB key TAB value" line per key; read on first use, written by Save (and Application.Quit).
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;

        static Dictionary<string, object> Values => s_Values ?? (s_Values = Load());

        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => Values[key] = value ?? "";
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void Save()
        {
            if (s_Values is null) return;
            var sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in s_Values)
                sb.Append(kv.Value is int ? "i" : "s").Append('\t').Append(Escape(kv.Key)).Append('\t')
                  .Append(Escape(Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture))).Append('\n');
            string path = EngineHost.PrefsPath;
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(path, sb.ToString());
        }

        internal static void Forget() => s_Values = null;

        static Dictionary<string, object> Load()
        {
            var values = new Dictionary<string, object>();
            string path = EngineHost.PrefsPath;
            if (!File.Exists(path)) return values;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] f = line.Split('\t');
                if (f.Length != 3) continue;
                string key = Unescape(f[1]), value = Unescape(f[2]);
                if (f[0] == "i" && int.TryParse(value, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out int n)) values[key] = n;
                else if (f[0] == "s") values[key] = value;
            }
            return values;
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        static string Unescape(string s)
        {
            var sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
    }
}
