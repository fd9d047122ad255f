/*
 * Shows a borderless dark dialog that offers an app update (type 1) or a firmware update (type 2),
 * with caller-supplied texts, font and checkbox images. The constructor builds the controls, then
 * restyles and re-centres them. The caller should pass the version with SetStudioVersion or
 * SetFWVersion, place the form with SetParentFormCenter, and show it. Cancel and OK both save the
 * "don't show again" choice and that version to the current user's registry. OK then either starts
 * the in-app download or opens the update link.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;

namespace DalteLio
{
    /// <summary>
    /// The tick box is a flat image button whose picture is swapped between the two supplied
    /// images.
    /// </summary>
    public class FormUpdateNotify : Form
    {
        /// <summary>
        /// Starts false and flips on each click of the tick box or its label; it is saved as 1 or
        /// 0.
        /// </summary>
        bool no_ask_update_again;
        bool auto_download_update;
        private Image _check_off;
        private Image _check_on;
        private string _update_link;
        private string _fw_version;
        private string _studio_version;
        private int _type = 1; // 1: app update, 2: firmware update
        private Color m_button_color = Color.FromArgb(126, 211, 33);

        private IContainer components;
        private Label label1;
        private Button buttonDontNotify;
        private Label label3;
        private RoundedButton.RoundedButton roundedButtonCancel;
        private RoundedButton.RoundedButton roundedButtonOK;
        private LinkLabel linkLabelDownload;

        public FormUpdateNotify(Image check_off, Image check_on, string update_link, int type, bool auto_download, string update_app, string update_fw, string no_ask, string cancel, string update, string go_update_page, string font)
        {
            // Must run first, because every later line touches the controls it creates.
            InitializeComponent();

            // Replaces the designer's accent colour in m_button_color, which the hover handlers
            // reuse.
            changeButtonColor(255, 107, 0);

            auto_download_update = auto_download;
            _check_off = check_off;
            _check_on = check_on;
            _update_link = update_link;
            _type = type;
            // With auto-download on, the link row stays visible as a second way to reach the page.
            // Otherwise the form shrinks to 152 px tall from its 176 px client height, which
            // mostly cuts off the link row at y=148.
            if (auto_download_update && (!linkLabelDownload.Visible))
            {
                linkLabelDownload.Show();
            }
            else
            {
                Height = 152;
            }
            if (_type == 1)
            {
                label1.Text = update_app;
            }
            else if (_type == 2)
            {
                label1.Text = update_fw;
            }
            label3.Text = no_ask;
            roundedButtonCancel.Text = cancel;
            roundedButtonOK.Text = update;
            linkLabelDownload.Text = go_update_page;

            // Fonts are rebuilt with the caller's family at the designer's sizes, so AutoSize
            // widths change before the centring below.
            label1.Font = new Font(font, 14.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            label3.Font = new Font(font, 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            roundedButtonCancel.Font = new Font(font, 9, FontStyle.Regular, GraphicsUnit.Point, 0);
            roundedButtonOK.Font = new Font(font, 9, FontStyle.Regular, GraphicsUnit.Point, 0);
            linkLabelDownload.Font = new Font(font, 9, FontStyle.Regular, GraphicsUnit.Point, 0);

            // 150 is half the 300 px client width, so this centres the label horizontally; a 253
            // px wide label gives x = 150 - 126 = 24.
            label1.Location = new Point(150 - label1.Size.Width / 2, 20);
            linkLabelDownload.Location = new Point(150 - linkLabelDownload.Size.Width / 2, 148);
            buttonDontNotify.BackgroundImage = _check_off;
        }

        /// <summary>
        /// WinForms reads this when it creates the window handle, so the extra extended style is
        /// set from creation.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                var cp = base.CreateParams;
                cp.ExStyle |= 0x80;//ws_ex_toolwindow
                return cp;
            }
        }

        [DllImport("Gdi32.dll")]
        private static extern IntPtr CreateRoundRectRgn
        (
            int nLeftRect,    // x-coordinate of upper-left corner
            int nTopRect,     // y-coordinate of upper-left corner
            int nRightRect,   // x-coordinate of lower-right corner
            int nBottomRect,  // y-coordinate of lower-right corner
            int nWidthEllipse,    // width of ellipse
            int nHeightEllipse    // height of ellipse
        );

        public void SetFWVersion(string fw_version)
        {
            _fw_version = fw_version;
        }

        public void SetStudioVersion(string studio_version)
        {
            _studio_version = studio_version;
        }

        /// <summary>
        /// Centres this form on a given point, such as the middle of the parent; with width 300,
        /// height 176 and point (800, 450), Location becomes (650, 362). StartPosition is Manual,
        /// so this Location is kept.
        /// </summary>
        public void SetParentFormCenter(int x, int y)
        {
            int x1 = x - this.Width / 2;
            int y1 = y - this.Height / 2;
            this.Location = new System.Drawing.Point(x1, y1);
        }

        private void changeButtonColor(int r, int g, int b)
        {
            // Also sets the OK text and border, so the button looks the same before any hover.
            m_button_color = Color.FromArgb(r, g, b);
            roundedButtonOK.FlatAppearance.BorderColor = m_button_color;
            roundedButtonOK.FlatAppearance.MouseDownBackColor = m_button_color;
            roundedButtonOK.FlatAppearance.MouseOverBackColor = m_button_color;
            roundedButtonOK.ForeColor = m_button_color;
        }

        /// <summary>
        /// Lets a click on the caption toggle the box as well.
        /// </summary>
        private void label3_Click(object sender, EventArgs e)
        {
            buttonDontNotify_Click(sender, e);
        }

        private void buttonDontNotify_Click(object sender, EventArgs e)
        {
            no_ask_update_again = !no_ask_update_again;
            if (no_ask_update_again)
            {
                buttonDontNotify.BackgroundImage = _check_on;
            }
            else
            {
                buttonDontNotify.BackgroundImage = _check_off;
            }
        }

        private void roundedButtonCancel_Click(object sender, EventArgs e)
        {
            // CreateSubKey opens the key under HKEY_CURRENT_USER named after the Program assembly,
            // creating it if needed. Type 1 writes the studio values and type 2 the firmware
            // values; for any other type nothing is written.
            RegistryKey registryKey = Registry.CurrentUser.CreateSubKey(string.Format(@"Software\PRILALOR\{0}", typeof(Program).Assembly.GetName().Name));
            if (_type == 1)
            {
                registryKey.SetValue("no_ask_update_studio", no_ask_update_again ? 1 : 0);
                // Saves the version set earlier through SetStudioVersion alongside the flag.
                registryKey.SetValue("no_ask_studio_ver", _studio_version);

            }
            else if (_type == 2)
            {
                registryKey.SetValue("no_ask_update_fw", no_ask_update_again ? 1 : 0);
                registryKey.SetValue("no_ask_fw_ver", _fw_version);
            }
            Close();
        }

        /// <summary>
        /// Saves the same values as Cancel, then starts the update.
        /// </summary>
        private void roundedButtonOK_Click(object sender, EventArgs e)
        {
            RegistryKey registryKey = Registry.CurrentUser.CreateSubKey(string.Format(@"Software\PRILALOR\{0}", typeof(Program).Assembly.GetName().Name));
            if (_type == 1)
            {
                registryKey.SetValue("no_ask_update_studio", no_ask_update_again ? 1 : 0);
                registryKey.SetValue("no_ask_studio_ver", _studio_version);

            }
            else if (_type == 2)
            {
                registryKey.SetValue("no_ask_update_fw", no_ask_update_again ? 1 : 0);
                registryKey.SetValue("no_ask_fw_ver", _fw_version);
            }
            if (auto_download_update)
            {
                // With auto-download, the update type is passed on to DalteLio.static_inst;
                // otherwise the link opens through the shell.
                DalteLio.static_inst.ShowUpdateProgress(_type);
            }
            else
            {
                Process.Start(_update_link);
            }
            Close();
        }

        /// <summary>
        /// Fills the whole client area with an opaque dark colour instead of the default background
        /// painting.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            Rectangle r = new Rectangle(0, 0, this.ClientSize.Width, this.ClientSize.Height);
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(255, 39, 40, 45)))
            { e.Graphics.FillRectangle(brush, r); }
        }

        private void OnMouseEnterCancel(object sender, EventArgs e)
        {
            roundedButtonCancel.ForeColor = Color.Black;
        }

        private void OnMouseLeaveCancel(object sender, EventArgs e)
        {
            roundedButtonCancel.ForeColor = Color.White;
        }

        /// <summary>
        /// On hover, the hover back colour is the accent, so the text turns black to stay readable
        /// and the border is set to the accent too.
        /// </summary>
        private void ModifyForeColorOnMouseEnterRoundedButtons(object sender, EventArgs e)
        {
            RoundedButton.RoundedButton btn = (RoundedButton.RoundedButton)sender;
            btn.ForeColor = Color.Black;
            btn.FlatAppearance.BorderColor = m_button_color;
        }

        private void ModifyForeColorOnMouseLeaveRoundedButtons(object sender, EventArgs e)
        {
            RoundedButton.RoundedButton btn = (RoundedButton.RoundedButton)sender;
            // Restores the accent text colour; the border keeps the accent set on enter.
            btn.ForeColor = m_button_color;
        }

        private void linkLabelDownload_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the link even when auto-download is on, giving a manual route.
            Process.Start(_update_link);
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the design-time layout; the constructor then overrides texts, fonts, label
        /// positions and the OK colours.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.buttonDontNotify = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.roundedButtonCancel = new RoundedButton.RoundedButton();
            this.roundedButtonOK = new RoundedButton.RoundedButton();
            this.linkLabelDownload = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Yu Gothic UI", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label1.ForeColor = System.Drawing.SystemColors.Control;
            this.label1.Location = new System.Drawing.Point(21, 20);
            this.label1.MaximumSize = new System.Drawing.Size(280, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(253, 50);
            this.label1.TabIndex = 0;
            this.label1.Text = "Latest version of firmware is available now.";
            // 
            // buttonDontNotify
            // 
            this.buttonDontNotify.FlatAppearance.BorderSize = 0;
            this.buttonDontNotify.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonDontNotify.Location = new System.Drawing.Point(14, 78);
            this.buttonDontNotify.Name = "buttonDontNotify";
            this.buttonDontNotify.Size = new System.Drawing.Size(24, 24);
            this.buttonDontNotify.TabIndex = 2;
            this.buttonDontNotify.UseVisualStyleBackColor = true;
            this.buttonDontNotify.Click += new System.EventHandler(this.buttonDontNotify_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("Yu Gothic UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label3.ForeColor = System.Drawing.SystemColors.Control;
            this.label3.Location = new System.Drawing.Point(44, 80);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(112, 17);
            this.label3.TabIndex = 3;
            this.label3.Text = "Don't show again.";
            this.label3.Click += new System.EventHandler(this.label3_Click);
            // 
            // roundedButtonCancel
            // 
            this.roundedButtonCancel.BackColor = System.Drawing.Color.Black;
            this.roundedButtonCancel.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.roundedButtonCancel.FlatAppearance.BorderSize = 2;
            this.roundedButtonCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.roundedButtonCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.roundedButtonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.roundedButtonCancel.Font = new System.Drawing.Font("Yu Gothic UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.roundedButtonCancel.ForeColor = System.Drawing.Color.White;
            this.roundedButtonCancel.Location = new System.Drawing.Point(15, 107);
            this.roundedButtonCancel.Name = "roundedButtonCancel";
            this.roundedButtonCancel.Size = new System.Drawing.Size(120, 30);
            this.roundedButtonCancel.TabIndex = 79;
            this.roundedButtonCancel.Text = "Cancel";
            this.roundedButtonCancel.UseVisualStyleBackColor = false;
            this.roundedButtonCancel.Click += new System.EventHandler(this.roundedButtonCancel_Click);
            this.roundedButtonCancel.MouseEnter += new System.EventHandler(this.OnMouseEnterCancel);
            this.roundedButtonCancel.MouseLeave += new System.EventHandler(this.OnMouseLeaveCancel);
            // 
            // roundedButtonOK
            // 
            this.roundedButtonOK.BackColor = System.Drawing.Color.Black;
            this.roundedButtonOK.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(126, 211, 33);
            this.roundedButtonOK.FlatAppearance.BorderSize = 2;
            this.roundedButtonOK.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(126, 211, 33);
            this.roundedButtonOK.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(126, 211, 33);
            this.roundedButtonOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.roundedButtonOK.Font = new System.Drawing.Font("Yu Gothic UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.roundedButtonOK.ForeColor = System.Drawing.Color.FromArgb(126, 211, 33);
            this.roundedButtonOK.Location = new System.Drawing.Point(158, 107);
            this.roundedButtonOK.Name = "roundedButtonOK";
            this.roundedButtonOK.Size = new System.Drawing.Size(120, 30);
            this.roundedButtonOK.TabIndex = 78;
            this.roundedButtonOK.Text = "Update now";
            this.roundedButtonOK.UseVisualStyleBackColor = false;
            this.roundedButtonOK.Click += new System.EventHandler(this.roundedButtonOK_Click);
            this.roundedButtonOK.MouseEnter += new System.EventHandler(this.ModifyForeColorOnMouseEnterRoundedButtons);
            this.roundedButtonOK.MouseLeave += new System.EventHandler(this.ModifyForeColorOnMouseLeaveRoundedButtons);
            // 
            // linkLabelDownload
            // 
            this.linkLabelDownload.ActiveLinkColor = System.Drawing.SystemColors.AppWorkspace;
            this.linkLabelDownload.AutoSize = true;
            this.linkLabelDownload.DisabledLinkColor = System.Drawing.SystemColors.AppWorkspace;
            this.linkLabelDownload.ForeColor = System.Drawing.SystemColors.AppWorkspace;
            this.linkLabelDownload.LinkColor = System.Drawing.SystemColors.AppWorkspace;
            this.linkLabelDownload.Location = new System.Drawing.Point(85, 148);
            this.linkLabelDownload.Name = "linkLabelDownload";
            this.linkLabelDownload.Size = new System.Drawing.Size(125, 12);
            this.linkLabelDownload.TabIndex = 80;
            this.linkLabelDownload.TabStop = true;
            this.linkLabelDownload.Text = "Go to the download page.";
            this.linkLabelDownload.Visible = false;
            this.linkLabelDownload.VisitedLinkColor = System.Drawing.SystemColors.AppWorkspace;
            this.linkLabelDownload.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelDownload_LinkClicked);
            // 
            // FormUpdateNotify
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(39, 40, 45);
            this.ClientSize = new System.Drawing.Size(300, 176);
            this.Controls.Add(this.linkLabelDownload);
            this.Controls.Add(this.roundedButtonCancel);
            this.Controls.Add(this.roundedButtonOK);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.buttonDontNotify);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FormUpdateNotify";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "FormUpdateNotify";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
