/*
 * A packed, byte-aligned block of seven 32-bit register values in the order EBX, EDX, ECX, EAX,
 * EDI, ESI, then flags.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct DIOC_REGISTERS
{
    private UInt32 reg_EBX;
    private UInt32 reg_EDX;
    private UInt32 reg_ECX;
    private UInt32 reg_EAX;
    private UInt32 reg_EDI;
    private UInt32 reg_ESI;
    private UInt32 reg_Flags;
}
