/*
 * Holds a battery level, status and whether that status is known.
 */
namespace iRenew
{
    struct SBatteryInformation
    {
        public uint Level;
        public uint Status;
        public bool StatusKnown;
    }
}
