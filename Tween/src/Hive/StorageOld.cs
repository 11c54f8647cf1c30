/*
 * Objects that write and read themselves through ISerializable are kept as named files in the
 * app's persistent data folder; Save overwrites, and Load reports failure instead of throwing.
 */
using System;
using System.IO;
using UnityEngine;

namespace Hive
{
    public interface ISerializable
    {
        void Serialize(BinaryWriter writer);
        void Deserialize(BinaryReader reader);
    }

    /// <summary>
    /// Keeps objects as binary files under Application.persistentDataPath.
    /// </summary>
    public static class StorageOld
    {
        public static void Save(ISerializable value, string fileName)
        {
            // File.Create replaces any existing file, and the using block closes it even if
            // Serialize throws.
            using (var writer = new BinaryWriter(File.Create(PathOf(fileName))))
            {
                value.Serialize(writer);
            }
        }

        public static bool FileExists(string fileName)
        {
            return File.Exists(PathOf(fileName));
        }

        /// <summary>
        /// False when the file is missing or its data cannot be read.
        /// </summary>
        public static bool Load(ISerializable value, string fileName)
        {
            // Any exception, a missing file or short data alike, becomes false; fields read before
            // the failure stay set in value.
            try
            {
                using (var reader = new BinaryReader(File.OpenRead(PathOf(fileName))))
                {
                    value.Deserialize(reader);
                }
                return true;
            }
            catch (Exception e)
            {
                Debug.LogWarning("Cannot read " + fileName + ": " + e.Message);
                return false;
            }
        }

        private static string PathOf(string fileName)
        {
            return Path.Combine(Application.persistentDataPath, fileName);
        }
    }
}
