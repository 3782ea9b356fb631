/*
 * Logs into an iTunes service object, gets its devices object and takes the first device handle,
 * then retains that device on a worker thread with a 10-second limit. Before changing the device's
 * FireWire disk-use and home-app auto-play preferences, it saves their original values. Mount and
 * UnMount read the OptionsEngine mounted flag to decide whether to mount, or to restore
 * preferences and release. Every field apart from the cookie is static and shared by all
 * instances, so Initialise must succeed before Mount or UnMount can reach the device.
 */
using System;
using IpodServiceLib;
using System.Threading;
using was.ipc.optionsengine;
using was.iRenew.mdextract;


namespace iRenew
{
    public class IPServiceController
    {

        /// <summary>
        /// Filled by Login and passed to GetItunesDevices.
        /// </summary>
        private uint pdwCookie;
        /// <summary>
        /// Set only after Initialise completes without an exception, and never reset in this class.
        /// </summary>
        public static bool IsAvailable;
        private static ItunesServiceClass itsc = null;
        private static ItunesDevices itdvs;
        /// <summary>
        /// Initialise retains the device only when this is positive, but later calls use it without
        /// checking.
        /// </summary>
        private static int pDevHandle;
        /// <summary>
        /// Both saved in Initialise and assigned back in UnMount.
        /// </summary>
        private static bool _origialHomeAppAutoPlay;
        private static bool _originalFirewireMode;

        public IPServiceController()
        {
            
            // The new object goes into a static field, so each instance replaces the previous one.
            ipmc = new iPodManagerClass();           
        }
        public Boolean Initialise()
        {
            try
            {
                itsc = new ItunesServiceClass();                
                //Login to iTunes Service
                itsc.Login(1024u, "iTunes", null, out pdwCookie);

                //Get pointer to ItunesDevices
                itsc.GetItunesDevices(pdwCookie, out itdvs);
                // Without a devices object there is no device to act on, so setup fails here.
                if (itdvs == null)
                    return false;
                itdvs.FindFirstDevice(out pDevHandle);
                if (pDevHandle > 0)
                {
                    // The retain call runs on its own thread so its wait can be bounded: after
                    // 10000 ms the thread is aborted and setup carries on regardless.
                    Thread retainThread = new Thread(_devRetain);
                    retainThread.Start();

                    if (!retainThread.Join(10000))
                    {
                        Console.WriteLine("IPServiceController : Cannot retain Device");
                        retainThread.Abort();
                    }                    
                }
                ItunesDevicePrefs prefs;
                itdvs.GetPreferences(pDevHandle, out prefs);
                if (prefs != null)
                {
                    _originalFirewireMode = prefs.FireWireDiskUse;
                    _origialHomeAppAutoPlay = prefs.HomeAppAutoPlay;
                    prefs.HomeAppAutoPlay = false;
                    prefs.FireWireDiskUse = true;

                }

                // Any exception above goes to the catch, so a failed setup returns false and
                // leaves this unchanged.
                IsAvailable = true;
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }

        void _devRetain()
        {
            itdvs.RetainDevice(pDevHandle);            
        }
        public string Mount()
        {
            try
            {
                // Same bounded-thread pattern as retaining; the drive letter is still read after a
                // timeout.
                Thread mountThread = new Thread(_devMountThread);

                    mountThread.Start();
                    if (!mountThread.Join(10000))
                    {
                        Console.WriteLine("IPServiceController : Unable to Mount Device");
                        mountThread.Abort();
                    }
                string driveletter;
                itdvs.GetDriveLetter(pDevHandle, out driveletter);
                return driveletter;
                
            }
            catch (Exception)
            {
                
            }
            // Reached only after an exception, with an empty string standing for no drive.
            return "";

        }
        void _devMountThread()
        {
            // A nonzero flag skips the mount, so Mount then only reads the drive letter.
            if (OptionsEngine.GetMountedFlag() == 0)
            {
                itdvs.Mount(pDevHandle);
            }
        }
        public void UnMount()
        {
            // Cleared before the null check, so this also runs when Initialise never succeeded.
            OptionsEngine.ClearMountedFlag();
            try
            {
                if (itsc != null && itdvs != null)
                {

                        if (OptionsEngine.GetMountedFlag() == 0)
                        {
                            if (itdvs.IsMounted(pDevHandle))
                            {
                                ItunesDevicePrefs prefs;
                                itdvs.GetPreferences(pDevHandle, out prefs);
                                if (prefs != null)
                                {
                                    prefs.FireWireDiskUse = _originalFirewireMode;
                                    prefs.HomeAppAutoPlay = _origialHomeAppAutoPlay;

                                }

                                Thread releaseThread = new Thread(_devRelease);
                                releaseThread.Start();
                                if (!releaseThread.Join(10000))
                                {
                                    Console.WriteLine("IPServiceController : Unable to unmount device");
                                    releaseThread.Abort();
                                }
                            }
                        }
                        // Logout happens whenever both objects exist, even if no release was
                        // attempted.
                        itsc.Logout(1024u);
                    
                }
            }
            catch (Exception e)
            {
                // Errors are printed to the console and not rethrown.
                System.Console.WriteLine(e.ToString());
            }
        }
        void _devRelease()
        {
            itdvs.ReleaseDevice(pDevHandle);
        }

        static iPodManagerClass ipmc = null;

        //////////////////////////////////////////////////////////////////////////////////
        // NAME: IncrementMountCount()
        // PURPOSE: sets the mounted flag to indicate files are being accessed on the
        //		drive (so not to unmount the drive)
        //////////////////////////////////////////////////////////////////////////////////
        public static void IncrementMountCount()
        {
            // While this flag is nonzero, Mount skips mounting and UnMount skips restoring
            // preferences and releasing.
            OptionsEngine.SetMountedFlag();
        }
 
        
        
    }

}
