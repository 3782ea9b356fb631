using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

/// <summary>
/// A window's system menu, taken from user32, to which items can be appended.
/// </summary>
public class SystemMenu
{
    [DllImport("user32.dll")]
    private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    private static extern bool AppendMenu(IntPtr hMenu, ItemFlags uFlags, int uIDNewItem, string lpNewItem);

    private IntPtr m_SysMenu;

    private SystemMenu(IntPtr sysMenu)
    {
        m_SysMenu = sysMenu;
    }

    /// <summary>
    /// Throws NoSystemMenuException when the form's window has no system menu.
    /// </summary>
    public static SystemMenu FromForm(Form form)
    {
        IntPtr sysMenu = GetSystemMenu(form.Handle, false);
        if (sysMenu == IntPtr.Zero)
        {
            throw new NoSystemMenuException();
        }
        return new SystemMenu(sysMenu);
    }

    public bool AppendSeparator()
    {
        return AppendMenu(m_SysMenu, ItemFlags.mfSeparator, 0, "");
    }

    /// <summary>
    /// The id comes back as the WParam of a WM_SYSCOMMAND message when the item is chosen.
    /// </summary>
    public bool AppendMenu(int id, string text)
    {
        return AppendMenu(m_SysMenu, ItemFlags.mfString, id, text);
    }
}
