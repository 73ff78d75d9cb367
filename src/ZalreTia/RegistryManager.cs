using Microsoft.Win32;
using UniLib;

namespace ZalreTia
{
    /// <summary>
    /// Settings stored as values of HKCU\Software\ZalreTia. Called from the UI thread and from
    /// tasks, so each access holds the lock.
    /// </summary>
    public class RegistryManager : Singleton<RegistryManager>
    {
        private const string KeyPath = @"Software\ZalreTia";
        private readonly object _lock = new object();

        public string GetString(string name, string defaultValue)
        {
            lock (_lock)
            {
                // CreateSubKey opens the key and creates it on first use, so reads never meet a
                // missing key. Each call opens and disposes its own handle.
                using (var key = Registry.CurrentUser.CreateSubKey(KeyPath))
                {
                    // A missing name returns defaultValue. A value of another kind comes back as
                    // its ToString text.
                    return key.GetValue(name, defaultValue)?.ToString();
                }
            }
        }

        public int GetInt(string name, int defaultValue)
        {
            lock (_lock)
            {
                using (var key = Registry.CurrentUser.CreateSubKey(KeyPath))
                {
                    // The value is parsed from its text whatever its kind. A DWord 7 reads as 7; a
                    // missing or non-numeric value gives defaultValue.
                    return int.TryParse(key.GetValue(name)?.ToString(), out var value) ? value : defaultValue;
                }
            }
        }

        public void SetString(string name, string value)
        {
            lock (_lock)
            {
                using (var key = Registry.CurrentUser.CreateSubKey(KeyPath))
                {
                    key.SetValue(name, value, RegistryValueKind.String);
                }
            }
        }

        public void SetInt(string name, int value)
        {
            lock (_lock)
            {
                using (var key = Registry.CurrentUser.CreateSubKey(KeyPath))
                {
                    key.SetValue(name, value, RegistryValueKind.DWord);
                }
            }
        }
    }
}
