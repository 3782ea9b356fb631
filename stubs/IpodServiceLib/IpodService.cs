// Stand-in for the player's device service (a COM server on Windows, IpodServiceLib), with the
// members the program calls. A player is connected when the environment setting IPOD_IMAGE names
// an existing disk image file; it is device 1. Mounting it makes it drive IPOD_DRIVE (E when
// unset), which the kernel32 stand-in (stubs/winstub) reads as that image.
using System;
using System.Collections.Generic;
using System.IO;

namespace IpodServiceLib
{
    public class ItunesServiceClass
    {
        private static readonly List<uint> _sessions = new List<uint>();
        private static uint _lastCookie;
        private uint _cookie;

        public void Login(uint flags, string client, object reserved, out uint cookie)
        {
            lock (_sessions)
            {
                _cookie = cookie = ++_lastCookie;
                _sessions.Add(cookie);
            }
        }

        /// <summary>Gives null for a cookie that is not logged in.</summary>
        public void GetItunesDevices(uint cookie, out ItunesDevices devices)
        {
            lock (_sessions)
            {
                devices = _sessions.Contains(cookie) ? new ItunesDevices() : null;
            }
        }

        public void Logout(uint flags)
        {
            lock (_sessions)
            {
                _sessions.Remove(_cookie);
            }
        }
    }

    public class ItunesDevices
    {
        private const int DEVICE = 1;
        private static readonly Dictionary<int, ItunesDevicePrefs> _preferences = new Dictionary<int, ItunesDevicePrefs>();
        private static bool _mounted;

        private static bool _connected(int device)
        {
            string image = Environment.GetEnvironmentVariable("IPOD_IMAGE");
            return device == DEVICE && !string.IsNullOrEmpty(image) && File.Exists(image);
        }

        public void FindFirstDevice(out int device)
        {
            device = _connected(DEVICE) ? DEVICE : 0;
        }

        public void RetainDevice(int device)
        {
        }

        public void GetPreferences(int device, out ItunesDevicePrefs prefs)
        {
            prefs = null;
            if (!_connected(device))
                return;
            lock (_preferences)
            {
                if (!_preferences.TryGetValue(device, out prefs))
                {
                    prefs = new ItunesDevicePrefs();
                    _preferences[device] = prefs;
                }
            }
        }

        public void Mount(int device)
        {
            if (_connected(device))
                _mounted = true;
        }

        public bool IsMounted(int device)
        {
            return _mounted && device == DEVICE;
        }

        public void GetDriveLetter(int device, out string driveLetter)
        {
            string drive = Environment.GetEnvironmentVariable("IPOD_DRIVE");
            driveLetter = IsMounted(device) ? (string.IsNullOrEmpty(drive) ? "E" : drive.Substring(0, 1)) : "";
        }

        public void ReleaseDevice(int device)
        {
            if (device == DEVICE)
                _mounted = false;
        }
    }

    public class ItunesDevicePrefs
    {
        public bool FireWireDiskUse { get; set; }
        public bool HomeAppAutoPlay { get; set; }
    }

    public class iPodManagerClass
    {
    }
}
