/*
 * The constructor copies each value's name and data into _saved before deleting it, Get reads a
 * single value as stored, and Dispose deletes whatever the test wrote before writing the saved
 * values back.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace Tests
{
    /// <summary>
    /// Moves the values under HKCU\Software\BraroMex\ipodcopy aside for a test, so that it starts
    /// with none, and puts them back afterwards.
    /// </summary>
    internal sealed class RegistryValues : IDisposable
    {
        private const string KEY = @"Software\BraroMex\ipodcopy";
        private readonly Dictionary<string, object> _saved = new Dictionary<string, object>();

        public RegistryValues()
        {
            // CreateSubKey opens the key, or creates it when it does not exist, so the class works
            // on a machine that has never had the key.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KEY))
            {
                foreach (string name in key.GetValueNames())
                {
                    // The data is kept as the object GetValue returns, and in Dispose SetValue
                    // picks the registry kind from that object's type.
                    _saved[name] = key.GetValue(name);
                    key.DeleteValue(name);
                }
            }
        }

        public static object Get(string name)
        {
            // GetValue returns null when the value does not exist, which the tests assert for
            // unset values.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KEY))
                return key.GetValue(name);
        }

        public void Dispose()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KEY))
            {
                // Deleting first removes values the test added that were not there before;
                // overwriting with the saved values alone would leave them behind.
                foreach (string name in key.GetValueNames())
                    key.DeleteValue(name);
                foreach (KeyValuePair<string, object> value in _saved)
                    key.SetValue(value.Key, value.Value);
            }
        }
    }
}
