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
            // The nearest opaque colour behind the box is what shows through.
            Color under = own_back_color;
            for (Control c = Parent; c != null; c = c.Parent)
            {
                if (c.BackColor.A == 255)
                {
                    under = c.BackColor;
                    break;
                }
            }
            base.BackColor = Color.FromArgb((own_back_color.R * back_alpha + under.R * (255 - back_alpha)) / 255,
                                            (own_back_color.G * back_alpha + under.G * (255 - back_alpha)) / 255,
                                            (own_back_color.B * back_alpha + under.B * (255 - back_alpha)) / 255);
        }
    }
}
