using System;
using System.Drawing;
using System.Windows.Forms;

namespace DalteLio
{
    /// <summary>
    /// Creates the video windows that the core draws into and keeps the editing state that
    /// decides what a mouse drag in them does. The edit window reports to the main window's
    /// OnSubWindow* callbacks, the navigator's display window to its OnMainWindow* callbacks.
    /// </summary>
    public class NativeWindow
    {
        /// <summary>
        /// A plain child window: the core paints it directly, so it is not double-buffered.
        /// </summary>
        class VideoWindow : Control
        {
            public bool is_edit_window;

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                if (is_edit_window) DalteLio.static_inst.OnSubWindowPaint();
                else DalteLio.static_inst.OnMainWindowPaint();
            }

            protected override void OnResize(EventArgs e)
            {
                base.OnResize(e);
                if (DalteLio.static_inst == null) return;
                if (is_edit_window) DalteLio.static_inst.OnSubWindowResize();
                else DalteLio.static_inst.OnMainWindowResize();
            }
        }

        VideoWindow window;
        float size_ratio = 1f;
        Size actual_video_size;
        float crop_ratio;
        int editing_mode;
        bool is_360;
        bool pip_mode;
        bool move_icon_enabled;
        bool editing_ignore_rect;
        bool auto_detect_on;
        int rect_min_side_length;
        int base_position_offset;

        /// <summary>
        /// Makes a child window of the given size inside the parent and returns its handle.
        /// </summary>
        public IntPtr create(IntPtr parent_hwnd, string name, int width, int height, bool visible, bool is_edit_window)
        {
            window = new VideoWindow { Name = name, Size = new Size(width, height), BackColor = Color.Black, Visible = visible, is_edit_window = is_edit_window };
            Control.FromHandle(parent_hwnd).Controls.Add(window);
            window.BringToFront();
            return window.Handle;
        }

        public void ShowWindow(IntPtr hwnd, bool show)
        {
            Control window = Control.FromHandle(hwnd);
            if (window != null)
            {
                window.Visible = show;
            }
        }

        public void ChangeWindowPos(IntPtr hwnd, int x, int y, int width, int height, bool show)
        {
            Control window = Control.FromHandle(hwnd);
            if (window != null)
            {
                window.SetBounds(x, y, width, height);
                window.Visible = show;
            }
        }

        /// <summary>
        /// Window pixels per frame pixel.
        /// </summary>
        public void SetSubWindowSizeRatio(float ratio) { size_ratio = ratio; }

        public void SetActualVideoSize(int width, int height, float crop_ratio)
        {
            actual_video_size = new Size(width, height);
            this.crop_ratio = crop_ratio;
        }

        /// <summary>
        /// 0 draws rects, 1 edits the base position, 2 moves the manual focus rect, 3 transforms a
        /// rect, 4 moves the fixed rect of the presentation modes.
        /// </summary>
        public void SetEditingMode(int mode, bool is_360)
        {
            editing_mode = mode;
            this.is_360 = is_360;
        }

        public int GetEditngMode() { return editing_mode; }

        public void EnterPIPMode(bool enter) { pip_mode = enter; }

        public void Enable180MoveIcon(bool enable) { move_icon_enabled = enable; }

        public void SetIsEditingIgnoreRect(bool editing) { editing_ignore_rect = editing; }

        public void IsAutoDetectOn(bool on) { auto_detect_on = on; }

        public void UpdateRectMinSideLength(int length) { rect_min_side_length = length; }

        /// <summary>
        /// The base position offset in window pixels, where a base-position drag starts from.
        /// </summary>
        public void SetCurrectBasePositionOffset(int offset) { base_position_offset = offset; }
    }
}
