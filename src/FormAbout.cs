/*
 * Shows a borderless About window with a dark gradient background, a caption panel that drags the
 * window, and a close image that swaps on hover. The constructor builds the controls from the
 * supplied images and stores the link. The caller then fills the labels through SetControlTexts,
 * which recentres them, and places the window with ChangeAboutFormPosition. Clicking the
 * powered-by image opens the stored link, or a fixed address when the link is empty; Escape or the
 * close image closes the window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Diagnostics;
using System.Drawing.Drawing2D;

namespace DalteLio
{
    internal class FormAbout : Form
    {
        private Label labelCopyRight;
        private PictureBox pictureBoxIcon;
        private Label labelProductName;
        private PictureBox pictureBoxPoweredBy;
        private Label labelVersion;
        private Label labelFWVersion;
        private Panel panelCaption;
        private PictureBox pictureBoxClose;
        private Label labelAppName;
        private PictureBox pictureBoxIconSmall;

        private Image _close;
        private Image _close_focus;
        /// <summary>
        /// Cursor position inside the caption panel, captured at a left-button press and used as
        /// the drag anchor by the move handler.
        /// </summary>
        private Point PanelMouseDownLocation;
        /// <summary>
        /// An empty value makes the powered-by click fall back to the fixed address.
        /// </summary>
        private string _cupola_link = "";

        public FormAbout(Image power_by, Image logo, Image close, Image close_focus, Image icon, string about_link)
        {
            _close = close;
            _close_focus = close_focus;
            InitializeComponent(power_by, logo, _close, icon);
            // Repaints the whole client area on resize so the gradient stretches instead of
            // leaving stale bands.
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            string path = "./icon_128pt.ico";
            _cupola_link = about_link;
            // Both branches run after InitializeComponent, so they replace the resource icon set
            // there; an icon file in the working directory takes precedence over the executable's
            // own icon.
            if (File.Exists(path))
            {
                this.Icon = new Icon(path);
                return;
            }
            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
        }

        /// <summary>
        /// Positions are fixed pixels on a 420-wide client area; SetControlTexts later recentres
        /// the text labels against that same width.
        /// </summary>
        private void InitializeComponent(Image power_by, Image logo, Image close, Image icon)
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormAbout));
            this.labelCopyRight = new Label();
            this.labelVersion = new Label();
            this.labelFWVersion = new Label();
            this.labelProductName = new Label();
            this.pictureBoxPoweredBy = new PictureBox();
            this.pictureBoxIcon = new PictureBox();
            this.panelCaption = new Panel();
            this.pictureBoxClose = new PictureBox();
            this.labelAppName = new Label();
            this.pictureBoxIconSmall = new PictureBox();
            ((ISupportInitialize)this.pictureBoxPoweredBy).BeginInit();
            ((ISupportInitialize)this.pictureBoxIcon).BeginInit();
            ((ISupportInitialize)this.pictureBoxIconSmall).BeginInit();
            this.SuspendLayout();
            this.panelCaption.SuspendLayout();

            this.labelCopyRight.AutoSize = true;
            this.labelCopyRight.BackColor = Color.Transparent;
            this.labelCopyRight.Font = new Font("Yu Gothic UI", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.labelCopyRight.ForeColor = SystemColors.ButtonFace;
            this.labelCopyRight.Location = new Point(69, 227);
            this.labelCopyRight.Name = "labelCopyRight";
            this.labelCopyRight.Size = new Size(286, 15);
            this.labelCopyRight.TabIndex = 3;
            this.labelCopyRight.Text = "©2020 Quatador Technology Inc. All rights reserved.";
   
            this.labelVersion.AutoSize = true;
            this.labelVersion.BackColor = Color.Transparent;
            this.labelVersion.Font = new Font("Yu Gothic UI", 10f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.labelVersion.ForeColor = SystemColors.ButtonFace;
            this.labelVersion.Location = new Point(167, 169);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new Size(75, 15);
            this.labelVersion.TabIndex = 4;
            this.labelVersion.Text = "Version: 1.0.0";

            this.labelFWVersion.AutoSize = true;
            this.labelFWVersion.BackColor = Color.Transparent;
            this.labelFWVersion.Font = new Font("Yu Gothic UI", 10f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.labelFWVersion.ForeColor = SystemColors.ButtonFace;
            this.labelFWVersion.Location = new Point(167, 194);
            this.labelFWVersion.Name = "labelFWVersion";
            this.labelFWVersion.Size = new Size(75, 15);
            this.labelFWVersion.TabIndex = 15;
            this.labelFWVersion.Text = "None";

            this.labelProductName.AutoSize = true;
            this.labelProductName.BackColor = Color.Transparent;
            this.labelProductName.Font = new Font("Yu Gothic UI", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelProductName.ForeColor = SystemColors.Control;
            this.labelProductName.Location = new Point(119, 132);
            this.labelProductName.Name = "labelProductName";
            this.labelProductName.Size = new Size(184, 30);
            this.labelProductName.TabIndex = 6;
            this.labelProductName.Text = "DalteLio";
            
            this.pictureBoxPoweredBy.BackColor = Color.Transparent;
            this.pictureBoxPoweredBy.BackgroundImage = power_by;
            this.pictureBoxPoweredBy.BackgroundImageLayout = ImageLayout.Stretch;
            this.pictureBoxPoweredBy.Location = new Point(100, 249);
            this.pictureBoxPoweredBy.Name = "pictureBoxPoweredBy";
            this.pictureBoxPoweredBy.Size = new Size(220, 26);
            this.pictureBoxPoweredBy.TabIndex = 7;
            this.pictureBoxPoweredBy.TabStop = false;
            this.pictureBoxPoweredBy.Cursor = Cursors.Hand;
            this.pictureBoxPoweredBy.Click += new EventHandler(pictureBoxPoweredBy_Click);

            this.pictureBoxIcon.BackColor = Color.Transparent;
            this.pictureBoxIcon.BackgroundImage = logo;
            this.pictureBoxIcon.BackgroundImageLayout = ImageLayout.Stretch;
            this.pictureBoxIcon.Location = new Point(174, 50);
            this.pictureBoxIcon.Name = "pictureBoxIcon";
            this.pictureBoxIcon.Size = new Size(72, 72);
            this.pictureBoxIcon.TabIndex = 5;
            this.pictureBoxIcon.TabStop = false;

            this.pictureBoxClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.pictureBoxClose.Location = new Point(390, 2);
            this.pictureBoxClose.Name = "pictureBoxClose";
            this.pictureBoxClose.Size = new Size(24, 24);
            this.pictureBoxClose.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBoxClose.TabIndex = 9;
            this.pictureBoxClose.BackgroundImage = close;
            this.pictureBoxClose.TabStop = false;
            this.pictureBoxClose.Click += new EventHandler(pictureBoxClose_Click);
            this.pictureBoxClose.MouseEnter += new EventHandler(PictureBoxCloseOnMouseEnter);
            this.pictureBoxClose.MouseLeave += new EventHandler(PictureBoxCloseOnMouseLeave);

            this.labelAppName.AutoSize = true;
            this.labelAppName.Font = new Font("Yu Gothic UI", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.labelAppName.ForeColor = SystemColors.Control;
            this.labelAppName.Location = new Point(33, 7);
            this.labelAppName.Name = "labelAppName";
            this.labelAppName.Size = new Size(99, 15);
            this.labelAppName.TabIndex = 10;

            this.pictureBoxIconSmall.Location = new Point(13, 7);
            this.pictureBoxIconSmall.Name = "pictureBoxIcon";
            this.pictureBoxIconSmall.BackgroundImage = icon;
            this.pictureBoxIconSmall.Size = new Size(16, 16);
            this.pictureBoxIconSmall.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBoxIconSmall.TabIndex = 0;
            this.pictureBoxIconSmall.TabStop = false;

            this.panelCaption.BackColor = Color.FromArgb(39, 40, 45);
            this.panelCaption.Controls.Add(this.pictureBoxClose);
            this.panelCaption.Controls.Add(this.labelAppName);
            this.panelCaption.Controls.Add(this.pictureBoxIconSmall);
            this.panelCaption.Dock = DockStyle.Top;
            this.panelCaption.Location = new Point(0, 0);
            this.panelCaption.Name = "panelCaption";
            this.panelCaption.Size = new Size(420, 28);
            this.panelCaption.TabIndex = 8;
            this.panelCaption.MouseDown += new MouseEventHandler(OnPanelCaptionMouseDown);
            this.panelCaption.MouseMove += new MouseEventHandler(OnPanelCaptionMouseMove);

            this.ClientSize = new Size(420, 313);
            this.Controls.Add(this.pictureBoxPoweredBy);
            this.Controls.Add(this.labelProductName);
            this.Controls.Add(this.pictureBoxIcon);
            this.Controls.Add(this.labelFWVersion);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.labelCopyRight);
            this.Controls.Add(this.panelCaption);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAbout";
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "About DalteLio";
            this.KeyDown += new KeyEventHandler(OnFormAbout_KeyDown);

            ((ISupportInitialize)this.pictureBoxPoweredBy).EndInit();
            ((ISupportInitialize)this.pictureBoxIcon).EndInit();
            ((ISupportInitialize)this.pictureBoxIconSmall).EndInit();
            this.panelCaption.ResumeLayout(false);
            this.panelCaption.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            Rectangle clientRect = new Rectangle(0, 0, ClientSize.Width, ClientSize.Height);

            // Both points have x = 0, so the colour changes only vertically, from dark grey at the
            // top to black at the bottom.
            LinearGradientBrush linearGradientBrush = new LinearGradientBrush(new Point(0, ClientRectangle.Top), new Point(0, ClientRectangle.Bottom),
                Color.FromArgb(255, 36, 36, 36), Color.FromArgb(255, 0,0,0));


            using (linearGradientBrush)
            {
                e.Graphics.FillRectangle(linearGradientBrush, clientRect);
            }
        }

        private void buttonCloseAbout_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The labels are AutoSize, so once the text and font are set, Size holds the new width
        /// used for centring; for example, a 184-wide label gets x = 210 - 92 = 118.
        /// </summary>
        public void SetControlTexts(string version_text, string version_number, string about_text, 
            string product_name, string copyright, string font, bool enable_staging, string camera_fw_version, bool connected)
        {
            this.labelAppName.Text = about_text;
            this.labelAppName.Font = new Font(font, 9f, FontStyle.Regular, GraphicsUnit.Point, 0);

            this.labelProductName.Text = product_name;
            this.labelProductName.Font = new Font(font, 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0);

            this.labelVersion.Text = version_text + ": " + version_number;
            if (enable_staging)
            {
                this.labelVersion.Text += " Staging";
            }

            this.labelFWVersion.Text = camera_fw_version;
            this.labelFWVersion.Font = new Font(font, 10f, FontStyle.Regular, GraphicsUnit.Point, 0);
            // The firmware line appears only when connected is true; its text is still updated
            // either way.
            this.labelFWVersion.Visible = connected;
            this.labelVersion.Font = new Font(font, 10f, FontStyle.Regular, GraphicsUnit.Point, 0);

            this.labelCopyRight.Text = copyright;
            this.labelCopyRight.Font = new Font(font, 9f, FontStyle.Regular, GraphicsUnit.Point, 0);

            this.labelProductName.Location = new Point(420 / 2 - this.labelProductName.Size.Width / 2, 132);
            this.labelVersion.Location = new Point(420 / 2 - this.labelVersion.Size.Width / 2, 169);
            this.labelFWVersion.Location = new Point(420 / 2 - this.labelFWVersion.Size.Width / 2, 194);
            this.labelCopyRight.Location = new Point(420 / 2 - this.labelCopyRight.Size.Width / 2, 227);
        }

        public void ChangeAboutFormPosition(int main_form_left, int main_form_top, int main_form_width, int main_form_height)
        {
            // Centres this window on the main form; with main left 100, width 800 and this width
            // 420, left = 100 + 400 - 210 = 290.
            int left = main_form_left + main_form_width / 2 - this.Width / 2;
            int top = main_form_top + main_form_height / 2 - this.Height / 2;
            this.Location = new Point(left, top);
        }

        private void OnFormAbout_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }

        private void pictureBoxClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void PictureBoxCloseOnMouseEnter(object sender, EventArgs e)
        {
            pictureBoxClose.Image = _close_focus;
        }

        private void PictureBoxCloseOnMouseLeave(object sender, EventArgs e)
        {
            pictureBoxClose.Image = _close;
        }

        private void OnPanelCaptionMouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // e.X is relative to the panel, so its offset from the press point is how far the
                // cursor moved, and shifting the form by that keeps the grabbed spot under the
                // cursor.
                int x = this.Left + e.X - PanelMouseDownLocation.X;
                int y = this.Top + e.Y - PanelMouseDownLocation.Y;
                this.Left = x;
                this.Top = y;
            }
        }

        private void OnPanelCaptionMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Only a left press sets the anchor, matching the left-button check in the move
                // handler.
                PanelMouseDownLocation = e.Location;
            }
        }

        private void pictureBoxPoweredBy_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(_cupola_link))
            {
                Process.Start(_cupola_link);
            }
            else
            {
                Process.Start("https://about-page.example/");
            }            
        }
    }
}
