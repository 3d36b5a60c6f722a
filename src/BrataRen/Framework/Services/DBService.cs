using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace BrataRen.Framework.Services {
    /// <summary>
    /// Values by key, kept across runs in a JSON file under Application.persistentDataPath. A set
    /// with save writes the file; without it the value lasts until the next save.
    /// </summary>
    public class DBService : IService {
        private Dictionary<string, string> values;
        private string path;

        public void Awake() {
            path = PathExtension.Combine(Application.persistentDataPath, "db.json");
            values = File.Exists(path)
                ? Json.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
                : new Dictionary<string, string>();
        }

        public void Start() { }

        public int GetInt(string key, int defaultValue) {
            return values.TryGetValue(key, out string value) ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
        }

        public void SetInt(string key, int value, bool save) {
            Set(key, value.ToString(CultureInfo.InvariantCulture), save);
        }

        public bool GetBool(string key, bool defaultValue) {
            return values.TryGetValue(key, out string value) ? bool.Parse(value) : defaultValue;
        }

        public void SetBool(string key, bool value, bool save) {
            Set(key, value.ToString(), save);
        }

        public string GetString(string key, string defaultValue) {
            return values.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public void SetString(string key, string value, bool save) {
            Set(key, value, save);
        }

        private void Set(string key, string value, bool save) {
            values[key] = value;
            if (save) {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, Json.Serialize(values));
            }
        }

        public void Destroy() { }
    }
}
