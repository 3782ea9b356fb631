using System;
using System.Runtime.InteropServices;

namespace was.vista
{
    /// <summary>
    /// Desktop Window Manager calls for extending the glass frame into a window.
    /// </summary>
    public class VistaApi
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct Margins
        {
            public int Left;
            public int Right;
            public int Top;
            public int Bottom;
        }

        [DllImport("dwmapi.dll")]
        public static extern int DwmIsCompositionEnabled(ref bool enabled);

        [DllImport("dwmapi.dll")]
        public static extern int DwmExtendFrameIntoClientArea(IntPtr hWnd, ref Margins margins);
    }
}
