/// <summary>
/// various Windows messages used in this class.
/// </summary>
public enum WindowMessages : int
{
    /// <summary>
    /// Sent when the user selects a command item from the system menu.
    /// </summary>
    wmSysCommand = 0x112
}
