/*
 * Recovers deleted music files from an iPod's FAT volume by reading raw sectors through IPodIO.
 * EnumDeletedFilesOpen must run first: it walks from the root cluster to IPOD_C~1, then MUSIC,
 * then every subdirectory whose name starts with F, and collects deleted MP3, M4A and M4P entries
 * into one DriveToFileEnumMapEntry. EnumDeletedFilesGo then hands those entries out one per call.
 * RestoreFile, DumpClusters and the Fetch methods look up that entry with a handle minus one. The
 * scan entry and the iteration counters are static, so every instance shares one scan result and
 * one iteration position.
 */
using System;
using System.Collections.Generic;
using System.Text;
using was.ipod.io;
using was.utilities;

namespace was.ipod.carve
{
    /// <summary>
    /// Raised from the scan loop once for each F directory, before that directory's cluster is
    /// read.
    /// </summary>
    public delegate void OnFileSearchProgressEventHandler(object sender, FileSearchProgressEventArgs fspea);

    /// <summary>
    /// Rererences to get progressto happen higher up on UI layer.
    /// </summary>
    public class FileSearchProgressEventArgs : System.EventArgs
    {
        /// <summary>
        /// The scan stores the count of directories searched so far here, not a sector number.
        /// </summary>
        public long CurrentSector;
        /// <summary>
        /// Holds the number of F directories collected for the scan, so CurrentSector runs from 1
        /// up to this value.
        /// </summary>
        public long TotalSectors;
      
        public FileSearchProgressEventArgs(long current, long total)
        {
            CurrentSector = current;
            TotalSectors = total;
        }
    }

    /// <summary>
    /// Dll to encapsulate the search and data presentation for filecarving.
    /// </summary>
    public class IPodFileCarve
    {
        /// <summary>
        /// Subscribers get the (searched, total) directory pair described on
        /// FileSearchProgressEventArgs.
        /// </summary>
        public event OnFileSearchProgressEventHandler OnFileSearchProgressEvent;
        /// <summary>
        /// Fires for each deleted entry with a matching extension, before the hidden-attribute
        /// check, so it also fires for entries that are never added to the list.
        /// </summary>
        public event EventHandler OnFileFoundEvent; 


        /// <summary>
        /// EnumDeletedFilesOpen clears this list and then adds one entry, so index 0 is the only
        /// slot a handle minus one can reach afterwards.
        /// </summary>
        private List<DriveToFileEnumMapEntry> _driveList;
        /// <summary>
        /// Eight name bytes plus three extension bytes of a FAT short directory entry.
        /// </summary>
        private static int SHORT_FILE_NAME_LENGTH = 11;

        /// <summary>
        /// Construct.
        /// </summary>
        public IPodFileCarve()
        {
            _driveList = new List<DriveToFileEnumMapEntry>();
        }

        /// <summary>
        /// Position of the next entry EnumDeletedFilesGo returns; it is reset to 0 after a scan and
        /// when iteration ends.
        /// </summary>
        private static int _fileCounter;
        /// <summary>
        /// Number of entries found by the last scan; EnumDeletedFilesGo stops when _fileCounter
        /// reaches it.
        /// </summary>
        private static int _totalFileCounter;
        /// <summary>
        /// Created on the first open only and reused afterwards, so later scans reuse the same
        /// IPodIO and refill the same FileList.
        /// </summary>
        private static DriveToFileEnumMapEntry _fileMapEntry;

        /// <summary>
        /// Passes the cluster range straight to the IPodIO of the entry at fileEnum - 1 and echoes
        /// the result to the console.
        /// </summary>
        public bool DumpClusters(int fileEnum, int start, int end, string destination)
        {
            DriveToFileEnumMapEntry mapEntry = _driveList[fileEnum - 1];
            bool b = mapEntry._ipodIO.DumpClusters(start,end,destination);
            Console.WriteLine("Dump : " + b);
            return b;
        }

        /// <summary>
        /// Sets up search for deleted files for specific drive letter. Passes back the file enum
        /// used to identify what drive to search under.
        /// </summary>
        /// <param name="DriveLetter"></param>
        /// <param name="FileEnum"></param>
        /// <param name="WinHandle"></param>
        /// <returns></returns>
        public int EnumDeletedFilesOpen(string DriveLetter, out int FileEnum, int WinHandle)
        {
            // FileEnum is set twice here, but both values are replaced by the drive handle once
            // the drive opens.
            if (_fileMapEntry == null)
            {
                _fileMapEntry = new DriveToFileEnumMapEntry();
                _fileMapEntry.FileEnum = Convert.ToInt32(DriveLetter[0]);
                _fileMapEntry.DriveLetter = DriveLetter;
                _fileMapEntry.FileEnum = _driveList.Count;
            }
            // Clearing both lists and the total first means a rescan never adds entries on top of
            // an earlier result.
            _fileMapEntry.FileList.Clear();
            _driveList.Clear();
            _totalFileCounter = 0;
            // The list was just cleared, so this is 0, and 0 is the value the caller keeps if the
            // drive fails to open.
            FileEnum = _driveList.Count;
            int count = 0;

            if(_fileMapEntry._ipodIO.OpenLogicalDrive(DriveLetter))
            {
                // The caller gets the IPodIO handle back. The other methods subtract one from the
                // handle they are passed to index _driveList.
                _fileMapEntry.FileEnum = _fileMapEntry._ipodIO.Handle;
                FileEnum = _fileMapEntry._ipodIO.Handle;

                Int64 directoryCluster = 0;
                // Each lookup needs the previous result, and && stops at the first directory that
                // is not found. The second call reads directoryCluster as its source before the
                // out parameter overwrites it.
                if (_getDirectoryStartCluster(ref _fileMapEntry._ipodIO, _fileMapEntry._ipodIO.RootCluster, "IPOD_C~1   ", out directoryCluster)
                    &&
                    _getDirectoryStartCluster(ref _fileMapEntry._ipodIO, directoryCluster, "MUSIC      ", out directoryCluster))
                {
                    List<Int64> clusterList = new List<long>();

                    // Only the single cluster at each collected start cluster is read below. No
                    // further clusters of a directory are followed.
                    if (_scanForFDirectories(ref _fileMapEntry._ipodIO, directoryCluster, ref clusterList))
                    {
                        // Loop stride. With 512-byte sectors and a 32-byte entry size, count is
                        // 16.
                        count =
                          (int)(_fileMapEntry._ipodIO.BytesPerSector) / IPodIO.DIRECTORY_ENTRY_SIZE;
                        byte[] buff;
                        Int64 start;

                        buff = new byte[_fileMapEntry._ipodIO.BytesPerSector*_fileMapEntry._ipodIO.SectorsPerCluster];
                        int directoriesSearched = 0;
                        foreach (Int64 cluster in clusterList)
                        {
                            directoriesSearched++;
                            if (OnFileSearchProgressEvent != null)
                            {
                                OnFileSearchProgressEvent(this, new FileSearchProgressEventArgs(directoriesSearched, clusterList.Count));
                            }
                            // Reads one whole cluster: the first sector of the cluster, then
                            // SectorsPerCluster sectors.
                            start = _fileMapEntry._ipodIO.SectorFromCluster(cluster);
                            buff = _fileMapEntry._ipodIO.ReadSector(start, _fileMapEntry._ipodIO.SectorsPerCluster);
                            System.IO.MemoryStream stream = new System.IO.MemoryStream(buff);
                            System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
                            byte[] extensionBytes = new byte[3];
                            byte[] fileFileName = new byte[SHORT_FILE_NAME_LENGTH];
                            bool found = false;
                            // Each pass consumes exactly one directory entry from the reader. The
                            // matched branch reads 11+1+8+2+4+2+4 bytes, and the skip branch reads
                            // 11 plus the rest of the entry.
                            for (int counter = 0; counter <= buff.Length - count; counter += count)
                            {
                                found = false;
                                fileFileName = reader.ReadBytes(SHORT_FILE_NAME_LENGTH);
                                // The Length check covers ReadBytes returning a short or empty
                                // array once the reader passes the end of the buffer. A first byte
                                // of 229 (0xE5) is the FAT deleted marker.
                                if (fileFileName.Length > 0 && fileFileName[0] == 229)
                                {
                                    //229 is the flag that deleted and we now tests that it has one of the follwoing extensions
                                    extensionBytes = _getSubArray(ref fileFileName, 8, 3);

                                    // Bytes 8 to 10 of the entry are the extension. The comparison
                                    // is exact, so lowercase or space-padded extensions never
                                    // match.
                                    string extension = System.Text.Encoding.ASCII.GetString(extensionBytes);
                                    if (extension == "MP3" ||
                                         extension == "M4A" ||
                                         extension == "M4P")
                                    {
                                        //file deleted and we have the file extension, yipee. 
                                        if (OnFileFoundEvent != null)
                                        {
                                            OnFileFoundEvent(this, new EventArgs());
                                        }
                                        VolumeFileDetail fileDetail = new VolumeFileDetail();

                                        // Offset 11 of the entry is the attribute byte.
                                        fileDetail.FileAttributes = reader.ReadByte();
                                        // Bit value 2 is the FAT hidden attribute. Rewinding one
                                        // byte lets the skip below consume exactly the 21 bytes
                                        // left in this entry.
                                        if ((fileDetail.FileAttributes & 2) == 2)
                                        {
                                            reader.BaseStream.Position -= 1;
                                            //will fail at next itteration and skip the rest of entry len.
                                        }
                                        else
                                        {

                                            // Skips offsets 12 to 19 so the reader sits on the
                                            // high cluster word at offset 20.
                                            reader.ReadBytes(8);
                                            //get file start cluster high word
                                            UInt16 hc = reader.ReadUInt16();
                                            // The start cluster is high word times 65536 plus the
                                            // low word from offset 26. For example, hc 1 and lc 2
                                            // give 65538.
                                            fileDetail.FirstCluster = hc * 65536;

                                            //skip next 4
                                            reader.ReadBytes(4);

                                            //get file start cluster low word
                                            UInt16 lc = reader.ReadUInt16();
                                            fileDetail.FirstCluster += lc;
                                            // Offset 28 holds the 32-bit file size, which
                                            // completes the 32-byte entry.
                                            fileDetail.Size = reader.ReadInt32();

                                            // The ID equals the entry's index in FileList, which
                                            // lets RestoreFile use an ID directly as a list index.
                                            fileDetail.ID = _fileMapEntry.FileList.Count;
                                            // ASCII decoding turns the 229 marker byte into '?',
                                            // so restored names begin with that character unless
                                            // RemoveIllegalChars changes it.
                                            fileDetail.shortFileName = System.Text.Encoding.ASCII.GetString(fileFileName);
                                           
                                            Utilities.RemoveIllegalChars(ref fileDetail.shortFileName);

                                            // Splits the 11-character name into 8 + "." + 3. For
                                            // example, "?ONG    MP3" becomes "?ONG    .MP3", with
                                            // the padding spaces kept.
                                            fileDetail.shortFileName = fileDetail.shortFileName.Substring(0, 8) +
                                              "." + fileDetail.shortFileName.Substring(8, 3);
                                               
                                            _fileMapEntry.FileList.Add(fileDetail);
                                            found = true;
                                            // Skips the !found skip below, because this branch has
                                            // already consumed the whole entry.
                                            continue;
                                        }
                                    }
                                }
                                //if a match not made skip.
                                if (!found)
                                {
                                    // Advances past the rest of the entry after the 11 name bytes
                                    // already read.
                                    reader.ReadBytes(IPodIO.DIRECTORY_ENTRY_SIZE - SHORT_FILE_NAME_LENGTH);
                                }
                            }
                            reader.Close();

                        }
                        // Adds the full list count once after all directories are scanned, which
                        // is the limit EnumDeletedFilesGo iterates to.
                        _totalFileCounter += _fileMapEntry.FileList.Count;
                        _fileCounter = 0;
                    }
                }
                // The entry is added even when a directory lookup failed. In that case the method
                // still returns 0 with an empty file list.
                _driveList.Add(_fileMapEntry);
                return 0;
            }
            return -1;
        }

        /// <summary>
        /// Finds the entry by a linear search on ID. It reads ceil(byteCount / BytesPerSector)
        /// consecutive sectors from the file's first cluster (1000 bytes with 512-byte sectors
        /// reads 2), keeps the first byteCount bytes and decodes them as UTF-7.
        /// </summary>
        public int FetchFileString(int hEnum, int Id, int byteCount, out string content) 
        {
            
            DriveToFileEnumMapEntry mapEntry = _driveList[hEnum - 1];
            foreach (VolumeFileDetail vDetail in mapEntry.FileList)
            {
                if (vDetail.ID == Id)
                {
                    uint sectorCount = (uint)System.Math.Ceiling((double)byteCount / (double)mapEntry._ipodIO.BytesPerSector);
                    long startSector = mapEntry._ipodIO.SectorFromCluster(vDetail.FirstCluster);
                    byte[] buffer = mapEntry._ipodIO.ReadSector(startSector, sectorCount);
                    byte[] bBuffer = new byte[byteCount];
                    for (int i = 0; i < byteCount; i++)
                        bBuffer[i] = buffer[i];


                    System.Text.UTF7Encoding utf7 = new System.Text.UTF7Encoding();
                    content =  utf7.GetString(bBuffer);

                     // Returns the number of decoded characters, which can differ from byteCount.
                     return content.Length; 
                }
            }
            content = "";
            return -1;      
        }
        /// <summary>
        /// Same read as FetchFileString, but it returns the raw bytes, or null when no entry has
        /// the ID.
        /// </summary>
        public byte[] FetchFileStringBytes(int hEnum, int Id, int byteCount, out string content)
        {
            DriveToFileEnumMapEntry mapEntry = _driveList[hEnum - 1];
            foreach (VolumeFileDetail vDetail in mapEntry.FileList)
            {
                if (vDetail.ID == Id)
                {
                    uint sectorCount = (uint)System.Math.Ceiling((double)byteCount / (double)mapEntry._ipodIO.BytesPerSector);
                    long startSector = mapEntry._ipodIO.SectorFromCluster(vDetail.FirstCluster);
                    byte[] buffer = mapEntry._ipodIO.ReadSector(startSector, sectorCount);
                    byte[] bBuffer = new byte[byteCount];
                    for (int i = 0; i < byteCount; i++)
                        bBuffer[i] = buffer[i];


                    System.Text.UTF7Encoding utf7 = new System.Text.UTF7Encoding();
                    content = utf7.GetString(bBuffer);

                    return bBuffer;
                }
            }
            content = "";
            return null;
        }
        /// <summary>
        /// Does the same as FetchFileString: the content string is filled and its character count
        /// is returned, not a byte count.
        /// </summary>
        public int FetchFileBytes(int hEnum, int Id, int byteCount, out string content)
        {
            DriveToFileEnumMapEntry mapEntry = _driveList[hEnum - 1];
            foreach (VolumeFileDetail vDetail in mapEntry.FileList)
            {
                if (vDetail.ID == Id)
                {
                    uint sectorCount = (uint)System.Math.Ceiling((double)byteCount / (double)mapEntry._ipodIO.BytesPerSector);
                    long startSector = mapEntry._ipodIO.SectorFromCluster(vDetail.FirstCluster);
                    byte[] buffer = mapEntry._ipodIO.ReadSector(startSector, sectorCount);
                    byte[] bBuffer = new byte[byteCount];
                    for (int i = 0; i < byteCount; i++)
                        bBuffer[i] = buffer[i];
                    

                    System.Text.UTF7Encoding utf7 = new System.Text.UTF7Encoding();
                    content =  utf7.GetString(bBuffer);

                    return content.Length;
                }
            }
            content = "";
            return -1;      
        }
        /// <summary>
        /// Upon getting a file enum to work with gets details of the files deleted.
        /// </summary>
        /// <param name="FileEnum"></param>
        /// <param name="Id"></param>
        /// <param name="FilePath"></param>
        /// <param name="FileName"></param>
        /// <param name="FileSize"></param>
        /// <param name="FileDate"></param>
        /// <param name="FileAttrs"></param>
        /// <returns></returns>
        public int EnumDeletedFilesGo(int FileEnum, out int Id, out string FilePath, out string FileName,
          out int FileSize, out int FileDate, out int FileAttrs)
        {
            // Every out value is set first so each early -1 return leaves defined results.
            // FilePath and FileDate are never filled in.
            Id = 0;
            FilePath = "";
            FileName = "";
            FileSize = 0;
            FileDate = 0;
            FileAttrs = 0;



            // Reaching the total ends iteration and resets the counter, so the next call starts
            // again from the first file.
            if (_fileCounter == _totalFileCounter)
            {
                _fileCounter = 0;
                return -1;//finnished
            }

            //drive list doesn't exist
            if (FileEnum == 0)
            {
                return -1;
            }
            //enum list is not there yet
            if (_driveList.Count < FileEnum )
            {
                return -1;
            }
            //no files founc
            if (_driveList[FileEnum - 1] .FileList.Count <= 0)
            {
                return -1;
            }
            //reader out of range
            if (_fileCounter < 0 || _fileCounter - 1 > _driveList[FileEnum - 1].FileList.Count ) 
            {
                return -1;
            }

            //populate all the volume file detail; unused resolved to be populated at restore point
            VolumeFileDetail fileDetail = _driveList[FileEnum - 1].FileList[_fileCounter];
            // The returned Id is the list index, which RestoreFile expects.
            Id = fileDetail.ID;
            FileName = fileDetail.shortFileName;
            FileSize = fileDetail.Size;
            FileAttrs = fileDetail.FileAttributes;

            // The static counter advances, so the next call returns the following file.
            _fileCounter++;

            return 0;
        }

        /// <summary>
        /// According to what file enum and file id was passed attempt to restore the file information 
        /// from the drive.
        /// </summary>
        /// <param name="hFileEnum"></param>
        /// <param name="Id"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public int RestoreFile(int hFileEnum, int Id, string path)
        {
          
            //file number undefined
            if (hFileEnum == 0)
            {
                return -1;
            }
            //enum list is not there yet
            if (_driveList.Count < hFileEnum)
            {
                return -1;
            }
            //no files founc
            if (_driveList[hFileEnum - 1].FileList.Count <= 0)
            {
                return -1;
            }
            //reader outof range
            if (Id < 0 || Id >= _driveList[hFileEnum - 1].FileList.Count)
            {
                return -1;
            }

            DriveToFileEnumMapEntry mapEntry = _driveList[hFileEnum - 1];
            // Id is used directly as an index, which matches because the scan assigned each ID as
            // the list position.
            VolumeFileDetail fileDetail = mapEntry.FileList[Id];
            //size and start cluster come from the directory entry on disk
            if (fileDetail.Size < 0 || fileDetail.FirstCluster < 0)
            {
                return -1;
            }
            // Rounds the size up to whole sectors. For example, a size of 1300 with 512-byte
            // sectors gives 3.
            uint sectorCount = (uint)System.Math.Ceiling((double)fileDetail.Size / (double)mapEntry._ipodIO.BytesPerSector);
            int bytesWritten = 0;

            // The short name, including its space padding, becomes the file name under path.
            string filePath = path + "\\" + fileDetail.shortFileName;
            // Deleting first lets FileMode.CreateNew succeed instead of throwing when the file
            // already exists.
            if (System.IO.File.Exists(filePath))
                System.IO.File.Delete(filePath);
            System.IO.FileStream fs = null;
            try
            {

                fs = new System.IO.FileStream(filePath, System.IO.FileMode.CreateNew);
                byte[] bBuffer = new byte[mapEntry._ipodIO.BytesPerSector];
                System.IO.BinaryWriter bw = new System.IO.BinaryWriter(fs);
                // A zero size gives zero sectors, so an empty file is created.
                if (sectorCount > 0)
                {
                    long offest = mapEntry._ipodIO.SectorFromCluster(fileDetail.FirstCluster);
                    // Copies all but the last sector straight into fs, contiguous from the first
                    // cluster, without following any cluster chain. With 1300 bytes that is 2 ×
                    // 512 = 1024 bytes.
                    mapEntry._ipodIO.RecoverBytes(offest, (sectorCount - 1) * mapEntry._ipodIO.BytesPerSector, ref fs);
                    //write out 
                    bytesWritten = ((int)sectorCount - 1) * (int)mapEntry._ipodIO.BytesPerSector;
                    // The final sector is read on its own so that only the remaining bytes go out.
                    // Here 1300 - 1024 = 276 bytes.
                    bBuffer = mapEntry._ipodIO.ReadSector(offest + sectorCount - 1, 1);
                    bw.Write(bBuffer, 0, fileDetail.Size - bytesWritten);
                }
               
                bw.Close();
                fs.Close();
            }

            catch (Exception e)
            {
                // Any failure while creating or writing is reported as -1 after the stream is
                // closed. A partly written file is left on disk.
                Console.WriteLine("Failed writing file : " + e.ToString()) ;
                if (fs != null)
                    fs.Close();
                return -1;
            }
            return 0;
        }

        #region Support Methods
        /// <summary>
        /// Reads one cluster and finds the 11-character name anywhere in it, not only at entry
        /// boundaries. It then returns the start cluster stored in that entry.
        /// </summary>
        private bool _getDirectoryStartCluster(ref IPodIO ipodIO, Int64 sourceCluster, string directoryShortName, out Int64 cluster)
        {
            // The name must be padded to exactly 11 characters, such as "MUSIC      ", to match
            // the raw entry bytes.
            if (directoryShortName.Length != SHORT_FILE_NAME_LENGTH)
            {
                cluster = 0;
                return false;
            }
            Int64 directorystartCluster;

            Int64 clusterToExamine;

            clusterToExamine = ipodIO.SectorFromCluster(sourceCluster);

            byte[] buff;
            buff = ipodIO.ReadSector(clusterToExamine, ipodIO.SectorsPerCluster);
            string stringVer;

            // ASCII maps each byte to one character, so the index found in the string equals the
            // byte offset in buff.
            stringVer = System.Text.Encoding.ASCII.GetString(buff);
            int val = stringVer.IndexOf(directoryShortName);

            if (val < 0)
            {
                cluster = 0;
                return false;
            }
            System.IO.MemoryStream filestream = new System.IO.MemoryStream(buff);
            System.IO.BinaryReader reader = new System.IO.BinaryReader(filestream);

            // Positions the reader just after the name, at offset 11 of the matched entry.
            reader.BaseStream.Position = val + directoryShortName.Length;

            // Skips offsets 11 to 19 to reach the high cluster word at 20.
            reader.ReadBytes(9);

            UInt16 hc = reader.ReadUInt16();

            // For example, hc 0x0001 shifted left 16 plus lc 0x0005 gives 65541.
            directorystartCluster = hc << 16;
            //skip next 4
            reader.ReadBytes(4);

            UInt16 lc = reader.ReadUInt16();

            directorystartCluster += lc;

            reader.Close();
            cluster = directorystartCluster;
            return true;
        }

        /// <summary>
        /// Collects the start cluster of every entry in one directory cluster whose name starts
        /// with F in either case. It always returns true.
        /// </summary>
        private bool _scanForFDirectories(ref IPodIO ipodIO, Int64 sourceCluster, ref List<Int64> clusterList)
        {

            Int64 clusterToExamine;

            clusterToExamine = ipodIO.SectorFromCluster(sourceCluster);

            byte[] buff;
            buff = ipodIO.ReadSector(clusterToExamine, ipodIO.SectorsPerCluster);

            int count = (int)(ipodIO.BytesPerSector) / IPodIO.DIRECTORY_ENTRY_SIZE;

            System.IO.MemoryStream filestream = new System.IO.MemoryStream(buff);
            System.IO.BinaryReader reader = new System.IO.BinaryReader(filestream);
            for (int counter = 0; counter <= buff.Length - count ; counter += count)
            {
                string entryName = System.Text.Encoding.ASCII.GetString(reader.ReadBytes(SHORT_FILE_NAME_LENGTH));
                    bool found = false;
                // A deleted entry starts with byte 229, which ASCII decodes as '?', so deleted
                // entries never match here.
                if (entryName.ToUpper().StartsWith("F"))
                {
                    Int64 fPathStartDirectory;

                    // Skips to offset 20, the high word of the start cluster.
                    reader.ReadBytes(9);
                    
                    //get directory start cluster high part
                    UInt16 hc = reader.ReadUInt16();
                    fPathStartDirectory = hc<<16 ;

                    //skip next 4
                    reader.ReadBytes(4);

                    //get directory start cluster low part
                    UInt16 lc = reader.ReadUInt16();
                    fPathStartDirectory += lc;

                    clusterList.Add(fPathStartDirectory);
                    found = true;
                    // Skips the size field so that this branch also consumes exactly 32 bytes.
                    reader.ReadBytes(4);
                }
                //if match not  made skip directory entry length - the bytes already read of directory short name.
                if (!found)
                {
                    // Advances the reader to the start of the next entry.
                    reader.ReadBytes(IPodIO.DIRECTORY_ENTRY_SIZE - SHORT_FILE_NAME_LENGTH);
                }

            }

            reader.Close();
            return true;
        }

        /// <summary>
        /// Copies length bytes from start. It returns null when the range runs past the array, but
        /// start + length equal to the length is allowed, as with bytes 8 to 10 of an 11-byte name.
        /// </summary>
        private byte[] _getSubArray(ref byte[] source, int start, int length)
        {
            if (start > source.Length)
            {
                return null;
            }
            if (start + length > source.Length)
            {
                return null;
            }
            byte[] tmp = new byte[length];
            int curPos = 0;
            for (int counter = start; counter < start + length; counter++)
            {
                tmp.SetValue(source.GetValue(counter), curPos++);
            }
            return tmp;
        }
        #endregion

        #region UnsupportedMethods

        /// <summary>
        /// Drive enumeration is not supported: the enum is always 0 and the result is -1.
        /// </summary>
        public int EnumDrivesOpen(out int driveEnum) { driveEnum = 0; return -1; }
        public void EnumDrivesClose(int hFileEnum) { }
        /// <summary>
        /// Calling this throws, so callers must not close a scan through it.
        /// </summary>
        public void EnumDeletedFilesClose(int hFileEnum) { throw new Exception("The method or operation is not implemented."); }
        #endregion

       

    }

    #region Support Classes
    /// <summary>
    /// Holds one scanned drive: its own IPodIO reader and the deleted files found on it.
    /// </summary>
    class DriveToFileEnumMapEntry
    {
        public string DriveLetter;
        public int FileEnum;
        /// <summary>
        /// The scan opens the drive through this reader, and the restore and fetch calls read raw
        /// sectors through it later.
        /// </summary>
        public IPodIO _ipodIO;
        public List<VolumeFileDetail> FileList;
        public DriveToFileEnumMapEntry()
        {
            _ipodIO = new IPodIO();
            FileList = new List<VolumeFileDetail>();
        }
    }
    #endregion
}
