// Stand-in for Windows Phone's System.IO.IsolatedStorage.IsolatedStorageSettings: the app's key/value
// settings, kept in a file of the app's isolated store (IsolatedStorageFile is .NET's own).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace System.IO.IsolatedStorage
{
    public sealed class IsolatedStorageSettings
    {
        private const string FileName = "__ApplicationSettings";
        private static IsolatedStorageSettings applicationSettings;
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>Read from the store on first use after a launch.</summary>
        public static IsolatedStorageSettings ApplicationSettings
        {
            get
            {
                if (applicationSettings == null)
                {
                    applicationSettings = new IsolatedStorageSettings();
                    using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
                    {
                        if (store.FileExists(FileName))
                        {
                            using (StreamReader reader = new StreamReader(store.OpenFile(FileName, FileMode.Open)))
                            {
                                foreach (KeyValuePair<string, string> pair in JsonSerializer.Deserialize<Dictionary<string, string>>(reader.ReadToEnd()))
                                {
                                    applicationSettings.values.Add(pair.Key, pair.Value);
                                }
                            }
                        }
                    }
                }
                return applicationSettings;
            }
        }

        /// <summary>A missing key throws KeyNotFoundException.</summary>
        public object this[string key]
        {
            get { return values[key]; }
            set { values[key] = value; }
        }

        public void Add(string key, object value)
        {
            values.Add(key, value);
        }

        /// <summary>Values are kept as their text; the app stores only strings.</summary>
        public void Save()
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            using (StreamWriter writer = new StreamWriter(store.CreateFile(FileName)))
            {
                writer.Write(JsonSerializer.Serialize(values.ToDictionary(p => p.Key, p => Convert.ToString(p.Value))));
            }
        }

        /// <summary>The app has closed: the next launch reads the settings from the store again.</summary>
        internal static void Unload()
        {
            applicationSettings = null;
        }
    }
}
