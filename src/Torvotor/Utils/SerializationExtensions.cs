/*
 * Stores objects in PlayerPrefs as JSON text through System.Text.Json, with fields included
 * alongside properties.
 */
using System;
using System.Text.Json;
using UnityEngine;

namespace Torvotor.Utils
{
    /// <summary>
    /// Saves an object's public fields to PlayerPrefs under a key, and reads them back.
    /// </summary>
    public static class SerializationExtensions
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T LoadFromPlayerPrefs<T>(string key) where T : class
        {
            if (!PlayerPrefs.HasKey(key))
            {
                return null;
            }
            try
            {
                // A missing key and text that fails to deserialize to T both give null, so callers
                // cannot tell them apart.
                return JsonSerializer.Deserialize<T>(PlayerPrefs.GetString(key), options);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public static void SaveToPlayerPrefs(this object value, string key)
        {
            // Serializing by runtime type saves a subclass's extra fields too; PlayerPrefs.Save
            // writes to disk at once.
            PlayerPrefs.SetString(key, JsonSerializer.Serialize(value, value.GetType(), options));
            PlayerPrefs.Save();
        }
    }
}
