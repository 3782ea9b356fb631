/*
 * P/Invoke declarations and Win32 constants that IPodIO uses to open a volume by path, query its
 * geometry, lock it, seek and read raw bytes through a SafeFileHandle.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using System.IO;

namespace was.ipod.io
{
    public class ExternalMethods
    {
        /// <summary>
        /// CreateFile flag values; IPodIO.OpenLogicalDrive passes 0 for the flags, so neither is
        /// applied there.
        /// </summary>
        public const int FILE_FLAG_NO_BUFFERING = 0x20000000;
        public const int FILE_FLAG_SEQUENTIAL_SCAN = 0x08000000;

        /// <summary>
        /// Volume lock and unlock control codes, sent with no input or output buffers by IPodIO's
        /// _lockVolume and _unlockVolume.
        /// </summary>
        public const int FSCTL_LOCK_VOLUME = 0x00090018;
        public const int FSCTL_UNLOCK_VOLUME = 0x0009001c;

        /// <summary>
        /// Control code whose output buffer receives a DISK_GEOMETRY_EX record.
        /// </summary>
        public const int IOCTL_DISK_GET_DRIVE_GEOMETRY_EX = 0x700A0;
        /// <summary>
        /// A static field rather than a constant, holding the all-ones handle value that CreateFile
        /// returns on failure.
        /// </summary>
        public static uint INVALID_HANDLE_VALUE = 0xffffffff;

        /// <summary>
        /// Move method that makes SetFilePointer measure the distance from the start of the file or
        /// device.
        /// </summary>
        public const uint FILE_BEGIN = 0;

        /// <summary>
        /// The three enums are passed as their raw 32-bit values, not translated; on failure the
        /// returned SafeFileHandle has IsInvalid set.
        /// </summary>
        [DllImport("Kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern SafeFileHandle CreateFile(string fileName,
        [MarshalAs(UnmanagedType.U4)] FileAccess fileAccess,
        [MarshalAs(UnmanagedType.U4)] FileShare fileShare,
        IntPtr securityAttributes,
        [MarshalAs(UnmanagedType.U4)] FileMode creationDisposition,
        int flags, IntPtr template);

        /// <summary>
        /// ExactSpelling binds to the export named exactly DeviceIoControl, and lpBytesReturned
        /// reports how many bytes the driver wrote to the output buffer.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto, ExactSpelling = true)]
        internal static extern bool DeviceIoControl(
                SafeFileHandle hDevice,
                int dwIoControlCode,
                IntPtr lpInBuffer,
                int nInBufferSize,
                IntPtr lpOutBuffer,
                int nOutBufferSize,
                out int lpBytesReturned,
                IntPtr lpOverlapped);

        /// <summary>
        /// Returns the low 32 bits of the new position; the distance is 64-bit, its high 32 bits
        /// passed in and the new position's high 32 bits passed back in lpDistanceToMoveHigh.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = false)]
        internal static extern uint SetFilePointer(
            SafeFileHandle hFile,
            int lDistanceToMove,
            ref int lpDistanceToMoveHigh,
            uint dwMoveMethod);

        /// <summary>
        /// Without SetLastError the Win32 error code of a failure is not kept for
        /// Marshal.GetLastWin32Error, so callers only see the false result.
        /// </summary>
        [DllImport("kernel32.dll")]
        internal static extern bool ReadFile(
            SafeFileHandle hFile,
            byte[] lpBuffer,
            uint nNumberOfBytesToRead,
            out uint lpNumberOfBytesRead,
            IntPtr lpOverlapped);

        /// <summary>
        /// Passing IntPtr.Zero as lpDistanceToMoveHigh makes Win32 treat the distance as a signed
        /// 32-bit value, which limits the seek to about 2 GiB either way.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = false)]
        internal static extern uint SetFilePointer(
            IntPtr hFile,
            int lDistanceToMove,
            IntPtr lpDistanceToMoveHigh,
            uint dwMoveMethod);

        /// <summary>
        /// The Win32 BOOL result is declared as uint, so success is any nonzero value.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = false)]
        internal static extern uint CloseHandle(
            SafeFileHandle hFile);
    }
}
