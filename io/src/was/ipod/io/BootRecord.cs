/*
 * Holds the FAT32 boot sector fields that IPodIO parses from sector 0 and then uses for its
 * cluster-to-sector arithmetic.
 */
using System;

namespace was.ipod.io
{
    public class BootRecord
    {
        public string BS_OEMName;

        public UInt16 BPB_BytesPerSec;
        public byte BPB_SecPerClus;
        public UInt16 BPB_RsvdSecCnt;
        public byte BPB_NumFATs;
        public UInt32 BPB_TotSec32;
        public UInt32 BPB_FATSz32;
        public UInt32 BPB_RootClus;
    }
}
