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
        /// A plain child window: the core paints it directly, so it is not double-buffered. Its
        /// paint, size and mouse messages go to the creator.
        /// </summary>
        class VideoWindow : Control
        {
            public NativeWindow creator;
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

            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                Focus();
                if (is_edit_window) creator.EditMouseDown(e);
                else if (e.Button == MouseButtons.Right) DalteLio.static_inst.OnMainWindowMouseRDown(e.X, e.Y);
                else if (e.Button == MouseButtons.Left) DalteLio.static_inst.OnMainWindowMouseLDown(e.X, e.Y);
            }

            protected override void OnMouseMove(MouseEventArgs e)
            {
                base.OnMouseMove(e);
                if (is_edit_window) creator.EditMouseMove(e);
                else DalteLio.static_inst.OnMainWindowMouseMove(e.X, e.Y);
            }

            protected override void OnMouseUp(MouseEventArgs e)
            {
                base.OnMouseUp(e);
                if (is_edit_window) creator.EditMouseUp(e);
                else if (e.Button == MouseButtons.Left) DalteLio.static_inst.OnMainWindowMouseLUp(e.X, e.Y);
            }

            protected override void OnMouseDoubleClick(MouseEventArgs e)
            {
                base.OnMouseDoubleClick(e);
                if (is_edit_window && e.Button == MouseButtons.Left) creator.EditDoubleClick(e);
            }

            protected override void OnMouseLeave(EventArgs e)
            {
                base.OnMouseLeave(e);
                if (is_edit_window) creator.ShowTips(null);
            }
        }

        /// <summary>
        /// What a left drag in the edit window does.
        /// </summary>
        enum Drag { None, Core, BasePosition, MoveIcon, FixedRect, MoveRect, ResizeRect }

        VideoWindow window;
        IntPtr handle;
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
        float base_position_offset;
        int crop_y_offset;
        Drag drag;
        Point drag_start;
        Rectangle drag_rect;
        string tips;

        /// <summary>
        /// Makes a child window of the given size inside the parent and returns its handle.
        /// </summary>
        public IntPtr create(IntPtr parent_hwnd, string name, int width, int height, bool visible, bool is_edit_window)
        {
            window = new VideoWindow { creator = this, Name = name, Size = new Size(width, height), BackColor = Color.Black, Visible = visible, is_edit_window = is_edit_window };
            Control.FromHandle(parent_hwnd).Controls.Add(window);
            window.BringToFront();
            handle = window.Handle;
            return handle;
        }

        /// <summary>
        /// The window behind a handle that create returned. Mono gives a window a new handle when
        /// it moves to another parent, as the navigator's does, where Windows keeps the handle.
        /// </summary>
        Control Window(IntPtr hwnd)
        {
            return hwnd == handle ? window : Control.FromHandle(hwnd);
        }

        public void ShowWindow(IntPtr hwnd, bool show)
        {
            Control window = Window(hwnd);
            if (window != null)
            {
                window.Visible = show;
            }
        }

        public void ChangeWindowPos(IntPtr hwnd, int x, int y, int width, int height, bool show)
        {
            Control window = Window(hwnd);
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
            crop_y_offset = (int)((height - width / 6) * crop_ratio);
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
        /// The base position offset in window pixels, where a base-position drag starts from. It
        /// is kept in frame pixels, so that it stays with the picture when the window is resized.
        /// </summary>
        public void SetCurrectBasePositionOffset(int offset) { base_position_offset = offset / size_ratio; }

        // The edit window's mouse, by editing mode: 0 draws rects through the core (in PIP mode a
        // drag on the fixed rect moves it), 1 drags the base position sideways, 2 moves the manual
        // focus rect, 3 moves or resizes the transformed rect, 4 draws nothing. The 180-degree move
        // icon is dragged up and down in any mode.

        Rectangle FrameToWindow(Rectangle r)
        {
            return new Rectangle((int)(r.X * size_ratio), (int)(r.Y * size_ratio), (int)(r.Width * size_ratio), (int)(r.Height * size_ratio));
        }

        Rectangle FixedRect()
        {
            int x = 0, y = 0, w = 0, h = 0;
            DalteLio.static_inst.GetFocusModeManualRect(ref x, ref y, ref w, ref h);
            return new Rectangle(x, y, w, h);
        }

        Rectangle TransformingRect()
        {
            int x = 0, y = 0, w = 0, h = 0;
            DalteLio.static_inst.GetTransformingRect(ref x, ref y, ref w, ref h);
            return new Rectangle(x, y, w, h);
        }

        /// <summary>
        /// The transformed rect where it shows, shifted by the base position.
        /// </summary>
        Rectangle ShownTransformingRect()
        {
            Rectangle r = FrameToWindow(TransformingRect());
            int width = Math.Max(1, window.ClientSize.Width);
            r.X = ((r.X + (int)(base_position_offset * size_ratio)) % width + width) % width;
            return r;
        }

        bool FixedRectEditable()
        {
            return !editing_ignore_rect && (editing_mode == 2 || (editing_mode == 0 && pip_mode));
        }

        Rectangle MoveIconRect()
        {
            int x = 0, y = 0, w = 0, h = 0;
            DalteLio.static_inst.GetViewMoveIconRect(ref x, ref y, ref w, ref h);
            return new Rectangle(x, y, w, h);
        }

        void EditMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                DalteLio.static_inst.OnSubWindowMouseRDown(e.X, e.Y, editing_mode != 4);
                return;
            }
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            drag_start = e.Location;
            if (move_icon_enabled && !is_360 && MoveIconRect().Contains(e.Location))
            {
                drag = Drag.MoveIcon;
                drag_rect = new Rectangle(0, crop_y_offset, 0, 0);
            }
            else if (editing_mode == 1)
            {
                drag = Drag.BasePosition;
            }
            else if (FixedRectEditable() && FrameToWindow(FixedRect()).Contains(e.Location))
            {
                drag = Drag.FixedRect;
                drag_rect = FixedRect();
            }
            else if (editing_mode == 3)
            {
                Rectangle shown = ShownTransformingRect();
                drag_rect = TransformingRect();
                if (new Rectangle(shown.Right - 10, shown.Bottom - 10, 20, 20).Contains(e.Location)) drag = Drag.ResizeRect;
                else if (shown.Contains(e.Location)) drag = Drag.MoveRect;
            }
            else if (editing_mode == 0)
            {
                drag = Drag.Core;
                DalteLio.static_inst.OnSubWindowMouseLDown(e.X, e.Y);
            }
        }

        void EditMouseMove(MouseEventArgs e)
        {
            int dx = (int)((e.X - drag_start.X) / size_ratio);
            int dy = (int)((e.Y - drag_start.Y) / size_ratio);
            int rect_offset = 0;
            switch (drag)
            {
                case Drag.None:
                    ShowTips(Hovered(e.Location));
                    break;
                case Drag.Core:
                    DalteLio.static_inst.OnSubWindowMouseMove(e.X, e.Y);
                    break;
                case Drag.BasePosition:
                    DalteLio.static_inst.OnEditBasePositionValueChanged((int)(base_position_offset * size_ratio) + e.X - drag_start.X, ref rect_offset);
                    break;
                case Drag.MoveIcon:
                    crop_y_offset = Math.Max(0, Math.Min(actual_video_size.Height - actual_video_size.Width / 6, drag_rect.Y + dy));
                    DalteLio.static_inst.Set180CropYoffset(crop_y_offset);
                    break;
                case Drag.FixedRect:
                    DalteLio.static_inst.SetFocusModeManualRect(
                        Math.Max(0, Math.Min(actual_video_size.Width - drag_rect.Width, drag_rect.X + dx)),
                        Math.Max(0, Math.Min(actual_video_size.Height - drag_rect.Height, drag_rect.Y + dy)), drag_rect.Width, drag_rect.Height);
                    break;
                case Drag.MoveRect:
                    DalteLio.static_inst.SetTransformingRect(drag_rect.X + dx,
                        Math.Max(0, Math.Min(actual_video_size.Height - drag_rect.Height, drag_rect.Y + dy)), drag_rect.Width, drag_rect.Height);
                    break;
                case Drag.ResizeRect:
                    DalteLio.static_inst.SetTransformingRect(drag_rect.X, drag_rect.Y,
                        Math.Max(rect_min_side_length, drag_rect.Width + dx), Math.Min(actual_video_size.Height - drag_rect.Y, Math.Max(rect_min_side_length, drag_rect.Height + dy)));
                    break;
            }
        }

        void EditMouseUp(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            if (drag == Drag.Core)
            {
                DalteLio.static_inst.OnSubWindowMouseLUp(e.X, e.Y);
            }
            else if (drag == Drag.BasePosition)
            {
                base_position_offset += (e.X - drag_start.X) / size_ratio;
            }
            drag = Drag.None;
        }

        void EditDoubleClick(MouseEventArgs e)
        {
            bool is_tracked = false, is_detect = false;
            int idx = 0;
            if ((editing_mode == 0 || editing_mode == 3) && !editing_ignore_rect &&
                DalteLio.static_inst.FindRectOnSubWindow(e.X, e.Y, ref is_tracked, ref is_detect, ref idx))
            {
                DalteLio.static_inst.StartTransform(is_tracked, idx);
            }
        }

        /// <summary>
        /// The tips for what is under the mouse: the fixed rect, the presenter, a detected rect.
        /// </summary>
        string Hovered(Point p)
        {
            if (editing_ignore_rect || editing_mode == 1 || editing_mode == 4)
            {
                return null;
            }
            if (FixedRectEditable() && FrameToWindow(FixedRect()).Contains(p))
            {
                return pip_mode ? "presenter" : "fixed";
            }
            bool is_tracked = false, is_detect = false;
            int idx = 0;
            if (DalteLio.static_inst.FindRectOnSubWindow(p.X, p.Y, ref is_tracked, ref is_detect, ref idx))
            {
                if (pip_mode && DalteLio.static_inst.IsPIPModePresenter(idx)) return "presenter";
                if (is_detect && auto_detect_on) return "detected";
            }
            return null;
        }

        void ShowTips(string what)
        {
            if (what == tips)
            {
                return;
            }
            tips = what;
            if (what == "fixed") DalteLio.static_inst.ShowFixedRectTips();
            else if (what == "presenter") DalteLio.static_inst.ShowPresenterRectTips();
            else if (what == "detected") DalteLio.static_inst.ShowDetectRectTips();
            else DalteLio.static_inst.HideMouseTips();
        }
    }
}
