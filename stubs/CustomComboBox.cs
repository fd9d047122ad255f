// Stand-in for the outside control CustomComboBox.CustomComboBox, which no package registry
// serves: a ComboBox whose drop-down button is drawn in ButtonColor.
using System.Drawing;
using System.Windows.Forms;

namespace CustomComboBox
{
    public class CustomComboBox : ComboBox
    {
        const int WM_PAINT = 0x000F;
        Color button_color = SystemColors.Control;

        public Color ButtonColor
        {
            get { return button_color; }
            set { button_color = value; Invalidate(); }
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == WM_PAINT)
            {
                // Paints over the button that the base control drew, with an arrow in ForeColor.
                int width = SystemInformation.VerticalScrollBarWidth;
                Rectangle button = new Rectangle(ClientSize.Width - width, 0, width, ClientSize.Height);
                using (Graphics g = CreateGraphics())
                using (SolidBrush back = new SolidBrush(button_color))
                using (SolidBrush arrow = new SolidBrush(ForeColor))
                {
                    g.FillRectangle(back, button);
                    int cx = button.Left + button.Width / 2, cy = button.Top + button.Height / 2;
                    g.FillPolygon(arrow, new[] { new Point(cx - 4, cy - 2), new Point(cx + 4, cy - 2), new Point(cx, cy + 3) });
                }
            }
        }
    }
}
