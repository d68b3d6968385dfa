/*
 * Writes a List<T> as XML to folder/name in the app's isolated store and reads it back with the
 * same serializer, so LoadList returns what SaveList stored when both use the same folder, name
 * and T.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;

namespace MusicPlayer
{
    /// <summary>
    /// Keeps a list in a file of a folder in the app's isolated store.
    /// </summary>
    public static class IsoStoreHelper
    {
        public static void SaveList<T>(string folder, string name, List<T> list)
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                store.CreateDirectory(folder);
                // CreateFile truncates an existing file, so each save replaces the whole earlier
                // list.
                using (IsolatedStorageFileStream stream = store.CreateFile(folder + "/" + name))
                {
                    new XmlSerializer(typeof(List<T>)).Serialize(stream, list);
                }
            }
        }

        /// <summary>
        /// An empty list when nothing was saved.
        /// </summary>
        public static List<T> LoadList<T>(string folder, string name)
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (!store.FileExists(folder + "/" + name))
                {
                    return new List<T>();
                }
                using (IsolatedStorageFileStream stream = store.OpenFile(folder + "/" + name, FileMode.Open))
                {
                    // Content that isn't a serialized List<T> makes Deserialize throw
                    // InvalidOperationException, which reaches the caller.
                    return (List<T>)new XmlSerializer(typeof(List<T>)).Deserialize(stream);
                }
            }
        }
    }
}
