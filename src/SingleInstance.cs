using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DalteLio
{
    /// <summary>
    /// Matches the Win32 window procedure signature, with pointer-sized parameters and result.
    /// </summary>
    delegate IntPtr WndProc(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

    /// <summary>
    /// Keeps one running copy of the program for each user. The first copy holds a lock on a file
    /// in the user's local application data folder; a later copy finds it held and asks the
    /// first copy's window to come forward.
    /// </summary>
    static class SingleInstance
    {
        public static readonly int WM_SHOWFIRSTINSTANCE = WinApi.RegisterWindowMessage("WM_SHOWFIRSTINSTANCE|" + Application.ProductName);
        static FileStream lock_file;

        public static bool Start()
        {
            try
            {
                string folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                Directory.CreateDirectory(folder);
                lock_file = new FileStream(Path.Combine(folder, Application.ProductName + ".lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                // The byte lock is what another process sees where FileShare is kept per process.
                lock_file.Lock(0, 1);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }

        public static void ShowFirstInstance()
        {
            WinApi.PostMessage((IntPtr)WinApi.HWND_BROADCAST, WM_SHOWFIRSTINSTANCE, IntPtr.Zero, IntPtr.Zero);
        }

        public static void Stop()
        {
            lock_file.Dispose();
        }
    }

    static class WinApi
    {
        public const int HWND_BROADCAST = 0xffff;

        [DllImport("user32.dll")]
        public static extern bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern int RegisterWindowMessage(string message);

        /// <summary>
        /// Restores the form behind the handle if it is minimized and makes it the active window.
        /// </summary>
        public static void ShowToFront(IntPtr hWnd)
        {
            Form form = (Form)Control.FromHandle(hWnd);
            if (form.WindowState == FormWindowState.Minimized)
            {
                form.WindowState = FormWindowState.Normal;
            }
            form.Activate();
        }
    }
}
