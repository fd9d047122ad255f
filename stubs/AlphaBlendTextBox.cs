// Stand-in for the outside control ZBobb.AlphaBlendTextBox, which no package registry serves: a
// TextBox whose BackAlpha sets how much of the background behind it shows through.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZBobb
{
    public class AlphaBlendTextBox : TextBox
    {
        int back_alpha = 255;
        Color own_back_color = SystemColors.Window;

        /// <summary>
        /// 255 shows the text box's own BackColor, 0 shows only the colour behind it.
        /// </summary>
        public int BackAlpha
        {
            get { return back_alpha; }
            set { back_alpha = Math.Max(0, Math.Min(255, value)); Blend(); }
        }

        public override Color BackColor
        {
            get { return base.BackColor; }
            set { own_back_color = value; Blend(); }
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            Blend();
        }

        protected override void OnParentBackColorChanged(EventArgs e)
        {
            base.OnParentBackColorChanged(e);
            Blend();
        }

        void Blend()
        {
            // What the parent paints behind the middle of the box shows through.
            Color under = own_back_color;
            if (Parent != null)
            {
                using (Bitmap behind = new Bitmap(1, 1))
                using (Graphics g = Graphics.FromImage(behind))
                {
                    g.TranslateTransform(-(Left + Width / 2), -(Top + Height / 2));
                    InvokePaintBackground(Parent, new PaintEventArgs(g, Parent.ClientRectangle));
                    under = behind.GetPixel(0, 0);
                }
            }
            base.BackColor = Color.FromArgb((own_back_color.R * back_alpha + under.R * (255 - back_alpha)) / 255,
                                            (own_back_color.G * back_alpha + under.G * (255 - back_alpha)) / 255,
                                            (own_back_color.B * back_alpha + under.B * (255 - back_alpha)) / 255);
        }
    }
}
