using System;

namespace DalteLio
{
    /// <summary>
    /// Matches the Win32 window procedure signature, with pointer-sized parameters and result.
    /// </summary>
    delegate IntPtr WndProc(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);
}
