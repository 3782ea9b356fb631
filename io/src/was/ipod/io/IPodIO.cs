/*
 * Reads raw sectors from a Windows volume opened by drive letter and interprets its FAT32 boot
 * sector. OpenLogicalDrive must be called first: it stores the device handle, the drive geometry
 * from DeviceIoControl and a BootRecord parsed from sector 0, and the reads and properties depend
 * on that state. Sector reads turn sector numbers into byte offsets with the geometry's
 * BytesPerSector, while cluster mapping uses the boot record's fields. DumpClusters combines the
 * two to copy a run of clusters to a file. The boot record properties return 0 until a boot sector
 * has been parsed.
 */
using System;
using System.Text;
using System.IO;
using System.Security;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace was.ipod.io
{
    [SuppressUnmanagedCodeSecurity]
    public class IPodIO
    {
        /// <summary>
        /// Size in bytes of one FAT directory entry.
        /// </summary>
        public static int DIRECTORY_ENTRY_SIZE = 32;

        /// <summary>
        /// Null until the first OpenLogicalDrive, then replaced on each call; a failed CreateFile
        /// leaves an invalid handle here, which makes _readBytes return null.
        /// </summary>
        private SafeFileHandle _deviceHandle;
        /// <summary>
        /// Its BytesPerSector, not the boot record's, scales sector numbers in ReadSector and
        /// RecoverBytes.
        /// </summary>
        private DISK_GEOMETRY_EX _diskGeometry;
        /// <summary>
        /// Null before any open; after a failed parse it is non-null but its fields stay zero.
        /// </summary>
        private BootRecord _bootRecord;
        public long DiskSize
        {
            get{return _diskGeometry.DiskSize;}
        }
        public long SectorCount
        {
            get 
            {
                if (_bootRecord != null)
                {
                    return _bootRecord.BPB_TotSec32;
                }
                return 0;
            }
        }
        public uint RootCluster
        {
            get
            {
                if (_bootRecord != null)
                {
                    return _bootRecord.BPB_RootClus;
                }
                return 0;
            }
        }
        /// <summary>
        /// Applies the SectorFromCluster formula to the root cluster: with RsvdSecCnt 32, FATSz32
        /// 1000, NumFATs 2 and RootClus 2 it gives 2000 + 32 + 0 = 2032. The sum is computed in
        /// uint before widening to long, so a RootClus below 2 wraps to a large value instead of
        /// going negative.
        /// </summary>
        public long RootDirectoryStartSector
        {
             get
            {
                if (_bootRecord == null)
                {
                    return 0;
                }
                return ((_bootRecord.BPB_FATSz32 * _bootRecord.BPB_NumFATs) ) +
                    _bootRecord.BPB_RsvdSecCnt + (_bootRecord.BPB_RootClus - 2) * _bootRecord.BPB_SecPerClus;
            }
        }
        public uint BytesPerSector
        {
            get 
            {
                if (_bootRecord != null)
                {
                    return _bootRecord.BPB_BytesPerSec;
                }
                return 0;
            }
        }
        public uint SectorsPerCluster
        {
            get
            {
                if (_bootRecord != null)
                {
                    return _bootRecord.BPB_SecPerClus;
                }
                return 0;
            }
        }
        /// <summary>
        /// Returns 1 whether or not a drive is open; it does not expose _deviceHandle.
        /// </summary>
        public int Handle
        {
            get { return 1; } 
        }

        /// <summary>
        /// Opens the volume \\.\X: for reading, closing any handle held before, then reads its
        /// geometry and boot sector. False when the volume cannot be opened or read.
        /// </summary>
        public bool OpenLogicalDrive(string driveLetter)
        {
            // Releases any handle from an earlier open so reopening does not keep two volume
            // handles.
            ClosePhysicalDrive();
            // The \\.\X: path opens the volume itself for raw reads, and FileShare.ReadWrite lets
            // the mounted file system keep reading and writing it.
            _deviceHandle = ExternalMethods.CreateFile(@"\\.\" + driveLetter + ":", FileAccess.Read, FileShare.ReadWrite,
                IntPtr.Zero, FileMode.Open, 0, IntPtr.Zero);
            if (_deviceHandle.IsInvalid)
            {
                return false;
            }

            // The geometry goes through an unmanaged buffer because DeviceIoControl writes to a
            // raw pointer of the given size.
            int size = Marshal.SizeOf(typeof(DISK_GEOMETRY_EX));
            IntPtr geometry = Marshal.AllocHGlobal(size);
            try
            {
                int read = 0;
                // On failure the method returns false with the handle still open, and the finally
                // block still frees the buffer.
                if (!ExternalMethods.DeviceIoControl(_deviceHandle, ExternalMethods.IOCTL_DISK_GET_DRIVE_GEOMETRY_EX,
                    IntPtr.Zero, 0, geometry, size, out read, IntPtr.Zero))
                {
                    return false;
                }
                _diskGeometry = (DISK_GEOMETRY_EX)Marshal.PtrToStructure(geometry, typeof(DISK_GEOMETRY_EX));
            }
            finally
            {
                Marshal.FreeHGlobal(geometry);
            }
            // Both parts must hold, so a boot sector that reads but holds a zero BytesPerSec still
            // counts as a failed open.
            return _readBootSectorParameters() && BytesPerSector > 0;
        }

        /// <summary>
        /// Does nothing if no device handle was ever set or it is already closed. The handle is
        /// marked invalid once closed, so Dispose does not close the same value again.
        /// </summary>
        public void ClosePhysicalDrive()
        {
            if (_deviceHandle != null && !_deviceHandle.IsClosed)
            {
                ExternalMethods.CloseHandle(_deviceHandle);                
                _deviceHandle.SetHandleAsInvalid();
                _deviceHandle.Dispose();
            }
        }

        /// <summary>
        /// Reads numberofbytes from the byte offset of the given sector and writes them at fs's
        /// current position. The writer is not closed, so fs stays open for the caller. A failed
        /// read gives null, and BinaryWriter.Write then throws ArgumentNullException.
        /// </summary>
        public void RecoverBytes(long startinglogicalsector, uint numberofbytes, ref FileStream fs)
        {
          BinaryWriter bw = new BinaryWriter(fs);
          bw.Write(_readBytes(startinglogicalsector * _diskGeometry.Geometry.BytesPerSector, (int)numberofbytes));
        }
        /// <summary>
        /// With 512-byte sectors, sector 10 and a count of 2 read 1024 bytes from byte offset 5120;
        /// the result is null when the read fails.
        /// </summary>
        public byte[] ReadSector(long startinglogicalsector, uint numberofsectors)
        {
            return _readBytes(startinglogicalsector * _diskGeometry.Geometry.BytesPerSector, (int)(_diskGeometry.Geometry.BytesPerSector * numberofsectors));
        }
        /// <summary>
        /// The int start limits this byte offset to below 2 GiB.
        /// </summary>
        private byte[] Read(int start,int length)
        {
            return _readBytes(start, length);
        }

        /// <summary>
        /// The start is a 64-bit byte offset; the length is an int, so one read stays below 2 GiB.
        /// </summary>
        private byte[] _readBytes(long start, int length)
        {
            // Null when no drive has been opened or the open failed, so every caller must check
            // for null.
            if (_deviceHandle == null || _deviceHandle.IsInvalid)
                return null;
                       
            // The number of bytes actually read is not compared with length, so a short read
            // returns the full-length array with a zero-filled tail.
            byte[] bytes = new byte[length];
            // Seeks from the start of the device, the offset split into its low and high 32 bits.
            int high = (int)(start >> 32);
            ExternalMethods.SetFilePointer(_deviceHandle, (int)start, ref high, ExternalMethods.FILE_BEGIN);            
            uint read = 0;
            if (ExternalMethods.ReadFile(_deviceHandle, bytes, (uint)length, out read, IntPtr.Zero))
            { 
                return bytes;
            }
            return null;
        }
        private bool _lockVolume(SafeFileHandle hDisk)
        {
            int read = 0;
            // Sends FSCTL_LOCK_VOLUME on the given handle and returns DeviceIoControl's result
            // directly.
            return ExternalMethods.DeviceIoControl(hDisk, ExternalMethods.FSCTL_LOCK_VOLUME, IntPtr.Zero, 0, IntPtr.Zero, 0, out read, IntPtr.Zero);
        }
        private bool _unlockVolume(SafeFileHandle hDisk)
        {
            int read = 0;
            return ExternalMethods.DeviceIoControl(hDisk, ExternalMethods.FSCTL_UNLOCK_VOLUME, IntPtr.Zero, 0, IntPtr.Zero, 0, out read, IntPtr.Zero);
        }

        /// <summary>
        /// Cluster 2, the first data cluster, maps to the first sector after the FATs, wherever the
        /// root directory starts. With RsvdSecCnt 32, FATSz32 1000, NumFATs 2 and SecPerClus 8,
        /// cluster 5 gives 3*8 + 2000 + 32 = 2056. Needs a parsed boot sector.
        /// </summary>
        public long SectorFromCluster(long ClusterNumber)
        {
            // Unlike the properties, this does not check _bootRecord for null, so calling it
            // before OpenLogicalDrive throws NullReferenceException.
            return ((ClusterNumber - 2) * this._bootRecord.BPB_SecPerClus +
                this._bootRecord.BPB_FATSz32* this._bootRecord.BPB_NumFATs + this._bootRecord.BPB_RsvdSecCnt);
        }

        /// <summary>
        /// Multi-byte BPB fields are little-endian, as BinaryReader reads them. If sector 0 cannot
        /// be read, the fields stay zero and this returns false.
        /// </summary>
        private bool _readBootSectorParameters()
        {
            try
            {
                // The record is created before the read so that after a failure the properties
                // return zeros rather than seeing null.
                _bootRecord = new BootRecord();
                // ReadSector scales by the geometry's BytesPerSector, so the geometry must already
                // be loaded, as OpenLogicalDrive ensures.
                byte[] bootsector = ReadSector(0, 1);
                if (bootsector != null)
                {                    
                    MemoryStream ms = new MemoryStream(bootsector);
                    BinaryReader br = new BinaryReader(ms);
                    byte[] jumpcode = br.ReadBytes(3); //jump code                                                            
                    // The OEM name occupies bytes 3 to 10.
                    _bootRecord.BS_OEMName = System.Text.Encoding.UTF8.GetString(br.ReadBytes(8));
                    // BytesPerSec at offset 11, SecPerClus at 13, RsvdSecCnt at 14 and NumFATs at
                    // 16.
                    _bootRecord.BPB_BytesPerSec = br.ReadUInt16();
                    _bootRecord.BPB_SecPerClus = br.ReadByte();
                    _bootRecord.BPB_RsvdSecCnt = br.ReadUInt16();
                    _bootRecord.BPB_NumFATs = br.ReadByte();
                    //unused fields
                    br.ReadBytes(15);
                    // TotSec32 at offset 32 and FATSz32 at 36 follow the 15 bytes skipped from
                    // offset 17.
                    _bootRecord.BPB_TotSec32 = br.ReadUInt32();
                    _bootRecord.BPB_FATSz32 = br.ReadUInt32();
                    // Skips ExtFlags and FSVer at offsets 40 to 43, so RootClus is read from
                    // offset 44.
                    br.ReadBytes(4);
                    _bootRecord.BPB_RootClus = br.ReadUInt32();
                    br.Close();                    
                }
                else
                {
                    return false;
                }
            }
            catch (System.Exception)
            {
                // A sector shorter than the 48 bytes parsed makes a ReadUInt16 or ReadUInt32
                // throw, which lands here and leaves some fields filled.
                return false;
            }
            return true;
        }
        /// <summary>
        /// Copies sectors from the first sector of cluster start through the first sector of
        /// cluster stop, inclusive. With SecPerClus 8, start 5 and stop 6 map to sectors 2056 and
        /// 2064, so 9 sectors are written.
        /// </summary>
        public bool DumpClusters(int start, int stop, string destination)
        {
            FileStream destinationfs = null;
            BinaryWriter destbw = null;
            try
            {                
                if (System.IO.File.Exists(destination))
                {
                    // Any existing file at destination is removed before a new one is created.
                    System.IO.File.Delete(destination);
                }                
                
                destinationfs = new System.IO.FileStream(destination, System.IO.FileMode.Create);
                destbw = new BinaryWriter(destinationfs);
                
                long currentsector = SectorFromCluster(start);
                long endsector = SectorFromCluster(stop);

                byte[] bytes = new byte[this.BytesPerSector];
                // The +1 makes endsector itself part of the copy.
                for (long currenttarget = currentsector; currenttarget < endsector+1; currenttarget++)
                {
                    // A failed read returns null, and Write(null) then throws, sending control to
                    // the catch with a partly written file left on disk.
                    bytes = ReadSector(currenttarget, 1);
                    destbw.Write(bytes);
                }
                
                destbw.Close();
                destinationfs.Close();
                return true;
            }
            catch (System.Exception e)
            {
                // The exception is only printed to the console; the caller sees false.
                System.Console.WriteLine(e.ToString());
                try
                {
                    // The closes are wrapped in their own try so that an error while closing
                    // cannot escape the method.
                    if (destinationfs != null && destbw != null)
                    {
                        destbw.Close();
                        destinationfs.Close();
                    }
                }
                catch (Exception)
                {
                }
                return false;
            }
        }
    }    
}
