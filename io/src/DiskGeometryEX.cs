/*
 * Managed mirrors of the records that IPodIO fills from IOCTL_DISK_GET_DRIVE_GEOMETRY_EX through
 * Marshal.PtrToStructure, so field order and field sizes set the layout and must not be reordered.
 */
using System;

enum MEDIA_TYPE
{
    Unknown,
    F5_1Pt2_512,
    F3_1Pt44_512,
    F3_2Pt88_512,
    F3_20Pt8_512,
    F3_720_512,
    F5_360_512,
    F5_320_512,
    F5_320_1024,
    F5_180_512,
    F5_160_512,
    RemovableMedia,
    FixedMedia,
    F3_120M_512,
    F3_640_512,
    F5_640_512,
    F5_720_512,
    F3_1Pt2_512,
    F3_1Pt23_1024,
    F5_1Pt23_1024,
    F3_128Mb_512,
    F3_230Mb_512,
    F8_256_128,
    F3_200Mb_512,
    F3_240M_512,
    F3_32M_512
}

internal struct DISK_GEOMETRY
{
    public Int64 Cylinders;
    /// <summary>
    /// The enum's default int underlying type makes this a 4-byte field.
    /// </summary>
    public MEDIA_TYPE MediaType;

    public UInt32 TracksPerCylinder;
    public UInt32 SectorsPerTrack;
    public UInt32 BytesPerSector;
}

internal struct DISK_GEOMETRY_EX
{
    public DISK_GEOMETRY Geometry;
    public Int64 DiskSize;
    /// <summary>
    /// Holds only the first byte of whatever data the driver returns after DiskSize.
    /// </summary>
    public byte Data;
}
