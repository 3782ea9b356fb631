using System;
using System.Diagnostics;
using System.IO;

namespace Tests
{
    /// <summary>
    /// The player disk image that stubs/make-ipod-image.sh makes, once a test run, and the
    /// environment setting that connects it to the device stand-ins as drive E.
    /// </summary>
    internal static class DeviceImage
    {
        private static string _folder;

        public static string Folder
        {
            get
            {
                if (_folder == null)
                {
                    string root = Path.GetDirectoryName(typeof(DeviceImage).Assembly.Location);
                    while (!File.Exists(Path.Combine(root, "stubs", "make-ipod-image.sh")))
                        root = Path.GetDirectoryName(root);
                    string folder = Path.Combine(Path.GetTempPath(), "ipod-image-" + Guid.NewGuid().ToString("N"));
                    Process make = Process.Start(new ProcessStartInfo("sh",
                        "\"" + Path.Combine(root, "stubs", "make-ipod-image.sh") + "\" \"" + folder + "\"") { UseShellExecute = false });
                    make.WaitForExit();
                    if (make.ExitCode != 0)
                        throw new InvalidOperationException("make-ipod-image.sh failed");
                    AppDomain.CurrentDomain.ProcessExit += delegate { Directory.Delete(folder, true); };
                    _folder = folder;
                }
                return _folder;
            }
        }

        public static string Image
        {
            get { return Path.Combine(Folder, "ipod.img"); }
        }

        /// <summary>The original of a deleted track, as copied onto the image.</summary>
        public static byte[] Track(string name)
        {
            return File.ReadAllBytes(Path.Combine(Folder, "tracks", name));
        }

        public static void Connect()
        {
            Environment.SetEnvironmentVariable("IPOD_IMAGE", Image);
        }

        public static void Disconnect()
        {
            Environment.SetEnvironmentVariable("IPOD_IMAGE", null);
        }
    }
}
