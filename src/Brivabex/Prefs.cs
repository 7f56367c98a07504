/*
 * IPrefs implementation over Unity PlayerPrefs: ints and bools are stored as PlayerPrefs ints,
 * longs and strings as strings.
 */
using System.Globalization;
using UnityEngine;

namespace Brivabex
{
    public class Prefs : IPrefs
    {
        public Prefs(IJsonSerializer serializer)
        {
        }

        public void Save(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public void Save(string key, long value)
        {
            // PlayerPrefs has no 64-bit integer, so longs are stored as invariant-culture text.
            PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public void Save(string key, bool value)
        {
            // Stored as 1 or 0, readable back with GetInt.
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        public void Save(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        public int GetInt(string key)
        {
            return PlayerPrefs.GetInt(key);
        }

        public long GetLong(string key)
        {
            // A missing key, or a value not saved as a long, makes long.Parse throw; check HasKey
            // first.
            return long.Parse(PlayerPrefs.GetString(key), CultureInfo.InvariantCulture);
        }

        public string GetString(string key)
        {
            return PlayerPrefs.GetString(key);
        }

        public bool HasKey(string key)
        {
            return PlayerPrefs.HasKey(key);
        }

        public void DeleteKey(string key)
        {
            PlayerPrefs.DeleteKey(key);
        }
    }
}
