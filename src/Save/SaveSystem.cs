/*
 * Persists any serializable object as a Base64 text file under the application's persistent data
 * folder, and reads it back. SaveData and LoadData each build the same surrogate selector, with
 * handlers for Unity's Vector3 and Quaternion, so what one writes the other can read. Each method
 * declares a local function that captures that selector, and calls it only after the surrogates
 * are registered. File paths join the save folder, the given name and the .dss extension.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using DominoStars.Utils;
using UnityEngine;

/// <summary>
/// Saves and loads data using binary on file system.
/// </summary>
namespace DominoStars.Save
{
    public static class SaveSystem
    {
        // File path.
        private static string SavePath => Application.persistentDataPath + "/Saves/";

        // File type for serialized data.
        private const string FileType = ".dss";

        public static void SaveData<T>(T data, string fileName)
        {
            // Binary formatter selector, to use additional surrogates.
            SurrogateSelector ss = new SurrogateSelector();

            // We save serialized data to file when invoked.
            void Save(string path)
            {
                // With fileName "save" the target is the persistent data path followed by
                // /Saves/save.dss; an existing file is overwritten.
                using (StreamWriter writer = new StreamWriter(path + fileName + FileType))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.SurrogateSelector = ss;
                    MemoryStream ms = new MemoryStream();
                    bf.Serialize(ms, data);
                    // Base64 turns the binary bytes into a single line of text, which LoadData
                    // decodes before deserializing.
                    string serializedData = Convert.ToBase64String(ms.ToArray());
                    writer.WriteLine(serializedData);
                }
            }
            
            Vector3SerializationSurrogate vector3SS = new Vector3SerializationSurrogate();
            ss.AddSurrogate(typeof(Vector3), new StreamingContext(StreamingContextStates.All), vector3SS);
            QuaternionSerializationSurrogate quaternionSS = new QuaternionSerializationSurrogate();
            ss.AddSurrogate(typeof(Quaternion), new StreamingContext(StreamingContextStates.All), quaternionSS);

            // Creates the Saves folder if it is missing, so the writer cannot fail on a first
            // save.
            Directory.CreateDirectory(SavePath);
            Save(SavePath);
        }

        public static T LoadData<T>(string fileName)
        {
            T dataToReturn;
            SurrogateSelector ss = new SurrogateSelector();

            void Load(string path)
            {
                using (StreamReader reader = new StreamReader(path + fileName + FileType))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.SurrogateSelector = ss;
                    // Only deserialization is guarded below; a missing file or invalid Base64 text
                    // throws from here to the caller, so SaveExists can be checked first.
                    MemoryStream ms = new MemoryStream(Convert.FromBase64String(reader.ReadToEnd()));

                    try
                    {
                        dataToReturn = (T) bf.Deserialize(ms);
                        return;
                    }
                    catch
                    {
                        // A stream that cannot be cast to T yields default(T), which is null for
                        // reference types.
                        dataToReturn = default;
                        return;
                    }
                }
            }

            Vector3SerializationSurrogate vector3SS = new Vector3SerializationSurrogate();
            ss.AddSurrogate(typeof(Vector3), new StreamingContext(StreamingContextStates.All), vector3SS);
            QuaternionSerializationSurrogate quaternionSS = new QuaternionSerializationSurrogate();
            ss.AddSurrogate(typeof(Quaternion), new StreamingContext(StreamingContextStates.All), quaternionSS);

            Directory.CreateDirectory(SavePath);
            Load(SavePath);
            return dataToReturn;
        }

        public static bool SaveExists(string fileName)
        {
            return File.Exists(SavePath + fileName + FileType);
        }
    }
}
