// Stand-in for the outside slider control XComponent.SliderBar.MACTrackBar, which no package
// registry serves: a horizontal slider with only the members this program calls, written from
// its callers.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace XComponent.SliderBar
{
    public delegate void ValueChangedHandler(object sender, decimal value);

    /// <summary>
    /// A horizontal slider. Minimum, Maximum and Value stay ordered; a click or drag on the track
    /// and the arrow keys move the value, and ValueChanged is raised each time it changes.
    /// </summary>
    public class MACTrackBar : Control
    {
        int minimum = 0;
        int maximum = 10;
        int value_ = 0;
        Color border_color = SystemColors.ActiveBorder;
        int indent_height = 6;
        TickStyle text_tick_style = TickStyle.None;
        TickStyle tick_style = TickStyle.None;
        Color tick_color = Color.Gray;
        int tick_height = 4;
        Color tracker_color = Color.LightGray;
        Size tracker_size = new Size(12, 12);
        Color track_line_color = Color.DimGray;
        int track_line_height = 2;

        public event ValueChangedHandler ValueChanged;

        public MACTrackBar()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
        }

        public int Minimum
        {
            get { return minimum; }
            set { SetRange(value, Math.Max(value, maximum)); }
        }

        public int Maximum
        {
            get { return maximum; }
            set { SetRange(Math.Min(value, minimum), value); }
        }

        public int Value
        {
            get { return value_; }
            set
            {
                int v = Math.Max(minimum, Math.Min(maximum, value));
                if (v == value_)
                {
                    return;
                }
                value_ = v;
                Invalidate();
                if (ValueChanged != null)
                {
                    ValueChanged(this, v);
                }
            }
        }

        public void SetRange(int min, int max)
        {
            minimum = min;
            maximum = Math.Max(min, max);
            Invalidate();
            Value = value_;
        }

        public Color BorderColor { get { return border_color; } set { border_color = value; Invalidate(); } }
        public int IndentHeight { get { return indent_height; } set { indent_height = value; Invalidate(); } }
        public TickStyle TextTickStyle { get { return text_tick_style; } set { text_tick_style = value; Invalidate(); } }
        public TickStyle TickStyle { get { return tick_style; } set { tick_style = value; Invalidate(); } }
        public Color TickColor { get { return tick_color; } set { tick_color = value; Invalidate(); } }
        public int TickHeight { get { return tick_height; } set { tick_height = value; Invalidate(); } }
        public Color TrackerColor { get { return tracker_color; } set { tracker_color = value; Invalidate(); } }
        public Size TrackerSize { get { return tracker_size; } set { tracker_size = value; Invalidate(); } }
        public Color TrackLineColor { get { return track_line_color; } set { track_line_color = value; Invalidate(); } }
        public int TrackLineHeight { get { return track_line_height; } set { track_line_height = value; Invalidate(); } }

        // The track runs between the indents, leaving half a tracker at each end.
        int TrackLeft { get { return indent_height + tracker_size.Width / 2; } }
        int TrackWidth { get { return Math.Max(1, Width - 2 * TrackLeft); } }

        int PositionOf(int value)
        {
            long range = Math.Max(1, (long)maximum - minimum);
            return TrackLeft + (int)(((long)value - minimum) * TrackWidth / range);
        }

        int ValueAt(int x)
        {
            double ratio = Math.Max(0.0, Math.Min(1.0, (x - TrackLeft) / (double)TrackWidth));
            return minimum + (int)Math.Round(ratio * ((long)maximum - minimum));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            int middle = Height / 2;
            using (SolidBrush line = new SolidBrush(track_line_color))
            {
                g.FillRectangle(line, TrackLeft, middle - track_line_height / 2, TrackWidth, Math.Max(1, track_line_height));
            }
            if (tick_style != TickStyle.None)
            {
                int range = maximum - minimum;
                int steps = range > 0 && range <= 20 ? range : 10;
                int gap = tracker_size.Height / 2 + 1;
                using (Pen pen = new Pen(tick_color))
                {
                    for (int i = 0; i <= steps; i++)
                    {
                        int x = TrackLeft + i * TrackWidth / steps;
                        if (tick_style == TickStyle.TopLeft || tick_style == TickStyle.Both)
                        {
                            g.DrawLine(pen, x, middle - gap - tick_height, x, middle - gap);
                        }
                        if (tick_style == TickStyle.BottomRight || tick_style == TickStyle.Both)
                        {
                            g.DrawLine(pen, x, middle + gap, x, middle + gap + tick_height);
                        }
                    }
                }
            }
            Rectangle tracker = new Rectangle(PositionOf(value_) - tracker_size.Width / 2, middle - tracker_size.Height / 2,
                                              tracker_size.Width - 1, tracker_size.Height - 1);
            using (SolidBrush fill = new SolidBrush(Enabled ? tracker_color : SystemColors.ControlDark))
            using (Pen outline = new Pen(border_color))
            {
                g.FillEllipse(fill, tracker);
                g.DrawEllipse(outline, tracker);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                Focus();
                Capture = true;
                Value = ValueAt(e.X);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (Capture && e.Button == MouseButtons.Left)
            {
                Value = ValueAt(e.X);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            Capture = false;
            base.OnMouseUp(e);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            Keys key = keyData & Keys.KeyCode;
            return key == Keys.Left || key == Keys.Right || key == Keys.Up || key == Keys.Down || base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Down)
            {
                Value = value_ - 1;
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Right || e.KeyCode == Keys.Up)
            {
                Value = value_ + 1;
                e.Handled = true;
            }
        }
    }
}
