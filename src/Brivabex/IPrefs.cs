/*
 * Key-value persistence contract for ints, longs, bools and strings; bools have no getter of their
 * own, and Prefs stores them as ints.
 */
namespace Brivabex
{
    public interface IPrefs
    {
        void Save(string key, int value);
        void Save(string key, long value);
        void Save(string key, bool value);
        void Save(string key, string value);
        int GetInt(string key);
        long GetLong(string key);
        string GetString(string key);
        bool HasKey(string key);
        void DeleteKey(string key);
    }
}
