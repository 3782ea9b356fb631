/*
 * Stores and reads the application's user settings as named values under a per-user registry key,
 * with one static getter and setter for each setting. Every accessor goes through readKeyValue or
 * setKeyValue, and each of those opens the key chain afresh through RegistryPreAmble and closes it
 * again, so no key handle is held between calls. Flags are stored as the integers 1 and 0, enum
 * choices as their member names, and sizes and positions as one integer value per coordinate. Each
 * getter supplies its own default when the value is absent, so a setting that was never written
 * reads as that default.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Win32;
using System.IO;
using System.Drawing;



namespace was.ipc.optionsengine
{
    /// <summary>
    /// The setter stores the member's name as a string and the getter parses it back
    /// case-insensitively, so renaming a member makes previously stored choices fall back to
    /// RECOPY.
    /// </summary>
    public enum ECopyMarkHandlingMethod { NOTDEFINDED, SKIP, 
                                     RECOPY, CLEARANDCOPY };
    /// <summary>
    /// Each member's name is itself the registry value name for that button's visibility flag, so
    /// renaming a member loses its stored setting.
    /// </summary>
    public enum EControlButtons { PLAY, NEXT, PC, ITUNES, BACKUP,
                            SEARCH, VIDEO, PHOTO, CALENDAR, CONTACTS, NOTES,
                            OPTIONS, HELP, FILES, UNKNOWN };


    /// <summary>
    /// All members are static and the constructor does nothing, so an instance carries no state.
    /// </summary>
    public class OptionsEngine
    {
        /// <summary>
        /// Both permission objects are created inside RegistryPreAmble and are overwritten on each
        /// call.
        /// </summary>
        static private System.Security.Permissions.RegistryPermission _regPermission;
        static private System.Security.Permissions.RegistryPermission _regPermission2;

        public OptionsEngine()
	    {

	    }


        /// <summary>
        /// Returns a writable key for HKCU\Software\BraroMex\ipodcopy, creating each level if it is
        /// absent. If either level cannot be opened or created, it falls back to HKCU\Software
        /// itself, so values would then be read and written there. Returns null if HKCU\Software
        /// cannot be opened.
        /// </summary>
        private static Microsoft.Win32.RegistryKey RegistryPreAmble()
        {
            // An exception outside the two inner blocks, such as the Software key failing to open,
            // ends in the null return below.
            try
            {
                _regPermission = new
                    System.Security.Permissions.RegistryPermission(
                    System.Security.Permissions.RegistryPermissionAccess.AllAccess,
                    "HKEY_CURRENT_USER\\Software");
                RegistryKey key = Registry.CurrentUser.OpenSubKey("Software", true);
                // The child names are collected so that existence can be tested before choosing
                // between CreateSubKey and a writable OpenSubKey.
                ArrayList subKeyNames = new ArrayList(key.GetSubKeyNames());
                Boolean found;
                try
                {
                    found = subKeyNames.Contains("BraroMex");
                    // The parent handle is kept so it can be closed once key points at the child,
                    // leaving only the newest handle open.
                    RegistryKey softwareKey = key;
                    if (!found)
                        key = key.CreateSubKey("BraroMex");
                    else
                        key = key.OpenSubKey("BraroMex", true);
                    softwareKey.Close();
                }
                catch (Exception)
                {
                    // A fresh Software handle is opened here because the earlier one may already
                    // have been closed.
                    key = Registry.CurrentUser.OpenSubKey("Software", true);
                    return key;
                }
                _regPermission2 = new
                    System.Security.Permissions.RegistryPermission(
                    System.Security.Permissions.RegistryPermissionAccess.AllAccess,
                    "HKEY_CURRENT_USER\\Software\\BraroMex");
                try
                {
                    // The list is reused for the child names of BraroMex, so it must be cleared
                    // before the new names are added.
                    subKeyNames.Clear();
                    subKeyNames.AddRange(key.GetSubKeyNames());
                    found = subKeyNames.Contains("ipodcopy");
                    RegistryKey companyKey = key;
                    if (!found)
                        key = key.CreateSubKey("ipodcopy");
                    else
                        key = key.OpenSubKey("ipodcopy", true);
                    companyKey.Close();
                }
                catch (Exception)
                {
                    key = Registry.CurrentUser.OpenSubKey("Software", true);
                    return key;
                }
                // On success the caller owns the returned key and must close it, as readKeyValue
                // and setKeyValue do.
                return key;
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Returns null when the value is missing or the key could not be opened, and every getter
        /// treats null as "use the default". The key is closed once read.
        /// </summary>
        public static object readKeyValue(string keyname)
	    {
            // Every read walks the whole open-or-create chain again, so each getter call reopens
            // the registry.
            RegistryKey parentKey = RegistryPreAmble();
            if (parentKey != null)
            {
                string[] keyNames = parentKey.GetValueNames();
                // The value name must match exactly under ordinary string equality before GetValue
                // is called; if no name matches, the key is closed and null is returned.
                foreach (string name in keyNames)
                {
                    if (name == keyname)
                    {
                        object value = parentKey.GetValue(keyname);
                        parentKey.Close();
                        return value;
                    }
                }
                parentKey.Close();
            }
            return null;
	    }

        /// <summary>
        /// If no key can be obtained, the write is silently dropped. The registry value kind
        /// follows the .NET type passed in, so ints become DWORDs and strings become string values,
        /// which is what the getters' casts expect.
        /// </summary>
        public static void setKeyValue(string keyname, object value)
        {
            RegistryKey parentKey = RegistryPreAmble();
            if (parentKey != null)
            {
                parentKey.SetValue(keyname, value);
                parentKey.Close();
            }
        }


        public static string TouchCopyTemporaryDirectoryPath
        {
            get
            {
                // The folder sits under local application data and is created on first access, so
                // callers always receive an existing directory.
                string s = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\tctemp";
                if (!Directory.Exists(s))
                    Directory.CreateDirectory(s);
                return s;
            }
        }

        public static void SetControlButtonVisible(EControlButtons button, bool show)
        {
            // For example, SetControlButtonVisible(EControlButtons.VIDEO, false) writes the value
            // VIDEO = 0.
            setKeyValue(button.ToString(), show ? 1 : 0);
        }

        public static bool GetControlButtonVisible(EControlButtons button)
        {
            object key = readKeyValue(button.ToString());
            if (key != null)
            {
                // Only a stored 1 counts as visible; any other integer hides the button, whereas
                // the other flags in this class treat any non-zero value as true.
                return ((int)key == 1);
            }
            return true;
        }


        public static string GetSavePath()
	    {
		    // The default is a folder on the desktop, and unlike the temporary path, no directory
		    // is created here.
		    string s = Environment.GetFolderPath(Environment.SpecialFolder.Desktop)+ @"\iPodContent";
		    object key = readKeyValue("SavePath");
		    if(key == null)
                return s;
            return (string)key;
        }


        /// <summary>
        /// Mounted is a counter rather than a boolean, and each call adds one: absent becomes 1,
        /// and 1 becomes 2.
        /// </summary>
        public static void SetMountedFlag()
        {
            object key = readKeyValue("Mounted");
            int i;
            if (key == null)
                i = 1;
            else
                i = (int)key + 1;
            setKeyValue("Mounted", i);
        }


        /// <summary>
        /// The decrement is clamped at zero, so 2 becomes 1 but 0 stays 0 instead of going to -1.
        /// </summary>
        public static void ClearMountedFlag()
        {
            object key = readKeyValue("Mounted");
            int i;
            if (key == null)
                i = 0;
            else
                i = (int)key - 1;
            if (i < 0)
                i = 0;
            setKeyValue("Mounted", i);
        }

        /// <summary>
        /// Returns the raw count, so any value above zero means at least one set has not yet been
        /// matched by a clear.
        /// </summary>
        public static int GetMountedFlag()
        {
            object key = readKeyValue("Mounted");
            if (key == null)
                return 0;
            return (int)key;
        }

        /// <summary>
        /// Writes 0 whatever the current count is; any exception is swallowed, leaving the old
        /// value in place.
        /// </summary>
        public static void ResetMountCount()
        {
            try
            {
                setKeyValue("Mounted", 0);
            }
            catch (Exception)
            {
            }
        }

        public static void SetMarkedHandling(ECopyMarkHandlingMethod markhandle)
	    {
            setKeyValue("HistoryHandle", markhandle.ToString());
	    }
        /// <summary>
        /// RECOPY is returned both when nothing is stored and when the stored text does not parse;
        /// a stored NOTDEFINDED is returned as it is.
        /// </summary>
        public static ECopyMarkHandlingMethod GetMarkedHandling()
	    {
		    object key = readKeyValue("HistoryHandle");
		    if(key == null)
			    return ECopyMarkHandlingMethod.RECOPY;
		    try
		    {
			    return(ECopyMarkHandlingMethod)Enum.Parse(
                    typeof(ECopyMarkHandlingMethod),(string)key, true);
		    }
		    catch(Exception)
		    {
			    return ECopyMarkHandlingMethod.RECOPY;
		    }
	    }


        public static bool GetIsDisplayingFilesInDetailView()
        {
            object key = readKeyValue("FileDetailView");
            if (key == null)
                return false;
            // Any non-zero integer reads as true, and the default is false.
            return ((int)key == 0) ? false : true;
        }


        public static void SetIsDisplayingFilesInDetailView(bool detailView)
        {
            setKeyValue("FileDetailView", detailView ? 1 : 0);
        }


        public static void SetIsAskingForCopyDestination(bool show)
        {
            setKeyValue("AskCopyDestination", show ? 1 : 0);
        }


        public static bool GetIsAskingForCopyDestination()
        {
            object key = readKeyValue("AskCopyDestination");
            // Defaults differ per setting: asking for a copy destination defaults to true.
            if (key == null)
                return true;
            return ((int)key == 0) ? false : true;
        }


        public static void SetDisplayMusicRecommendations(bool showRecommendations)
        {
            setKeyValue("ShowRecommendations", showRecommendations ? 1 : 0);
        }

        public static bool GetDisplayMusicRecommendations()
        {
            object key = readKeyValue("ShowRecommendations");
            // Recommendations stay hidden until this flag has been written as non-zero.
            if (key == null)
                return false;
            return ((int)key == 0) ? false : true;
        }


        public static bool GetIsBrowsingFilesFromMediaRoot()
        {
            object key = readKeyValue("FileMediaRoot");
            // Browsing from the media root defaults to true when nothing is stored.
            if (key == null)
                return true;
            return ((int)key == 0) ? false : true;
        }


        public static void SetIsBrowsingFilesFromMediaRoot(bool fromMediaRoot)
        {
            setKeyValue("FileMediaRoot", fromMediaRoot ? 1 : 0);
        }


        public static void setWindowSize(Size windowSize)
        {
            // Width and height are written as two separate values by two separate key openings.
            setKeyValue("windowSzX", windowSize.Width);
            setKeyValue("windowSzY", windowSize.Height);
        }


        /// <summary>
        /// Both coordinates must be present; if windowSzX is stored but windowSzY is not, the
        /// result is (0, 0), the same as having nothing stored.
        /// </summary>
        public static Size getWindowSize()
        {
            object keyX = readKeyValue("windowSzX");
            if (keyX == null)
                return new Size(0, 0);

            object keyY = readKeyValue("windowSzY");
            if (keyY == null)
                return new Size(0, 0);

            return new Size((int)keyX, (int)keyY);
        }


        public static void setWindowPosition(Point windowPosition)
        {
            setKeyValue("windowPtX", windowPosition.X);
            setKeyValue("windowPtY", windowPosition.Y);
        }


        /// <summary>
        /// (-1, -1) marks a position that was never saved, which keeps it distinct from a stored
        /// origin of (0, 0).
        /// </summary>
        public static Point getWindowPosition()
        {
            object keyX = readKeyValue("windowPtX");
            if (keyX == null)
                return new Point(-1, -1);

            object keyY = readKeyValue("windowPtY");
            if (keyY == null)
                return new Point(-1, -1);

            return new Point((int)keyX, (int)keyY);
        }


        public static void setHorizontalDividerPosition(int pos)
        {
            setKeyValue("horDivPos", pos);
        }


        /// <summary>
        /// Returns 0 when the divider position was never saved.
        /// </summary>
        public static int getHorizontalDividerPosition()
        {
            object key = readKeyValue("horDivPos");
            if (key == null)
                return 0;
            return (int)key;
        }


        public static void setVerticalDividerPosition(int pos)
        {
            setKeyValue("verDivPos", pos);
        }


        public static int getVerticalDividerPosition()
        {
            object key = readKeyValue("verDivPos");
            if (key == null)
                return 0;
            return (int)key;
        }


        public static void setShowAlbumArt(bool showArtwork)
        {
            setKeyValue("AlbumArt", showArtwork ? 1 : 0);
        }


        public static bool getShowAlbumArt()
        {
            object key = readKeyValue("AlbumArt");
            // Album art is shown by default.
            if (key == null)
                return true;
            return ((int)key == 0) ? false : true;
        }


        /// <summary>
        /// No setter exists in this class; the value is read as is, and `as string` yields null if
        /// the stored value is not a string.
        /// </summary>
        public static string getStoreURL()
        {
            object key = readKeyValue("storeURL");
            if (key == null)
                return null;
            return key as string;
        }


        public static void setDoNotShowMajorUpgradeNotifications(bool doNotShow)
        {
            setKeyValue("DoNotShowMUN", doNotShow ? 1 : 0);
        }


        public static bool getDoNotShowMajorUpgradeNotifications()
        {
            // Defaults to false, so major upgrade notifications are shown until the user opts out.
            object key = readKeyValue("DoNotShowMUN");
            if (key == null)
                return false;
            return ((int)key == 0) ? false : true;
        }
    }
}
