/*
 * A packed, byte-aligned sequential layout holding a 32-bit starting sector, a 16-bit sector count
 * and a 32-bit buffer address.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct ControlBlock
{
    private uint StartingSector;
    private ushort NumberOfSectors;
    private uint pBuffer;
}
