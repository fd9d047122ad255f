using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace DalteLio
{
    class FormStartPage : Form
    {
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormStartPage));
            this.pictureBoxLaunchScreen = new System.Windows.Forms.PictureBox();
            this.pictureBoxPowerdby = new System.Windows.Forms.PictureBox();
            this.labelVersion = new System.Windows.Forms.Label();
            this.labelCopyRight = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLaunchScreen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPowerdby)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxLaunchScreen
            // 
            this.pictureBoxLaunchScreen.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBoxLaunchScreen.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxLaunchScreen.Name = "pictureBoxLaunchScreen";
            this.pictureBoxLaunchScreen.Size = new System.Drawing.Size(750, 450);
            this.pictureBoxLaunchScreen.TabIndex = 0;
            this.pictureBoxLaunchScreen.TabStop = false;
            // 
            // pictureBoxPowerdby
            // 
            this.pictureBoxPowerdby.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxPowerdby.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBoxPowerdby.Location = new System.Drawing.Point(20, 465);
            this.pictureBoxPowerdby.Name = "pictureBoxPowerdby";
            this.pictureBoxPowerdby.Size = new System.Drawing.Size(180, 21);
            this.pictureBoxPowerdby.TabIndex = 1;
            this.pictureBoxPowerdby.TabStop = false;
            // 
            // labelVersion
            // 
            this.labelVersion.AutoSize = true;
            this.labelVersion.BackColor = System.Drawing.Color.Transparent;
            this.labelVersion.Font = new System.Drawing.Font("Yu Gothic UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelVersion.ForeColor = System.Drawing.SystemColors.Control;
            this.labelVersion.Location = new System.Drawing.Point(632, 20);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new System.Drawing.Size(44, 13);
            this.labelVersion.TabIndex = 2;
            this.labelVersion.Text = "Version: " + Application.ProductVersion;
            // 
            // labelCopyRight
            // 
            this.labelCopyRight.AutoSize = true;
            this.labelCopyRight.BackColor = System.Drawing.Color.Transparent;
            this.labelCopyRight.Font = new System.Drawing.Font("Yu Gothic UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelCopyRight.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.labelCopyRight.Location = new System.Drawing.Point(452, 469);
            this.labelCopyRight.Name = "labelCopyRight";
            this.labelCopyRight.Size = new System.Drawing.Size(266, 13);
            this.labelCopyRight.TabIndex = 4;
            this.labelCopyRight.Text = "©2020 Quatador Technology Inc. All rights reserved.";
            // 
            // FormStartPage
            // 
            this.ClientSize = new System.Drawing.Size(750, 500);
            this.Controls.Add(this.labelCopyRight);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.pictureBoxPowerdby);
            this.Controls.Add(this.pictureBoxLaunchScreen);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormStartPage";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLaunchScreen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPowerdby)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private PictureBox pictureBoxPowerdby;
        private Label labelVersion;
        private Label labelCopyRight;
        private PictureBox pictureBoxLaunchScreen;
        /// <summary>
        /// Image.FromFile throws if an asset file is missing, so the assets folder must sit under
        /// the working directory; the icon falls back to the executable's associated icon when
        /// icon_128pt.ico is absent.
        /// </summary>
        public FormStartPage(JSONHandler json_handler)
        {
            InitializeComponent();
            string icon_path = "./icon_128pt.ico";
            if (System.IO.File.Exists(icon_path))
            {
                Icon = new Icon(icon_path);
            }
            else
            {
                Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            }
            m_json_handler = json_handler;
            pictureBoxLaunchScreen.Image = Image.FromFile("./assets/launch_screen.jpg");
            if (use_dark_logo)
            {
                pictureBoxPowerdby.BackgroundImage = Image.FromFile("./assets/powered_by_quatador_dark.png");
                labelCopyRight.ForeColor = Color.FromArgb(54, 54, 54);
            }
            else {
                pictureBoxPowerdby.BackgroundImage = Image.FromFile("./assets/powered_by_quatador.png");
            }

            m_localized_strings = m_json_handler.GetLocalizedStrings();
            labelCopyRight.Text = m_localized_strings.copyright_text;
            labelVersion.Text = m_localized_strings.version_text + " " + Application.ProductVersion;

            // Reparenting the label to the picture box lets its transparent background show the
            // launch image; its location is then measured from the picture box, which is as wide
            // as the form.
            labelVersion.Parent = pictureBoxLaunchScreen;
            labelVersion.Font = new Font(m_localized_strings.font_style, 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            labelCopyRight.Font = new Font(m_localized_strings.font_style, 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            labelVersion.Location = new System.Drawing.Point(this.Width - labelVersion.Width-5, 20);
            labelCopyRight.Location = new System.Drawing.Point(this.Width - labelCopyRight.Width-20, 469);
        }


        /// <summary>
        /// Static, so each new start page replaces the handler for all instances.
        /// </summary>
        public static JSONHandler m_json_handler;

        private JSONHandler.StringLocalizations m_localized_strings;
        private bool use_dark_logo = false;
        Color bg_color = System.Drawing.Color.FromArgb(39, 40, 45);

        [DllImport("Gdi32.dll", EntryPoint = "CreateRoundRectRgn")]
        private static extern IntPtr CreateRoundRectRgn
        (
            int nLeftRect,     
            int nTopRect,      
            int nRightRect,     
            int nBottomRect,     
            int nWidthEllipse,        
            int nHeightEllipse   
        );
        /// <summary>
        /// Fills the whole client area with bg_color in place of the default background paint.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            Rectangle gradientRectangle = new Rectangle(0, 0, ClientSize.Width, ClientSize.Height);
            using (SolidBrush solidfillbrush = new SolidBrush(bg_color))
            {
                e.Graphics.FillRectangle(solidfillbrush, gradientRectangle);
            }
        }
    }
}
