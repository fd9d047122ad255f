/*
 * Shows a borderless notice with a message, an OK button and a link that opens an update address,
 * using text and a font family that the caller supplies. The constructor recolours the button,
 * then re-centres the auto-sized controls within the 300-pixel-wide client area. Because the start
 * position is manual, the caller places the form with SetParentFormCenter. m_button_color is
 * shared by changeButtonColor and the hover handlers. Either the button or the link closes the
 * form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace DalteLio
{
  public class FormLatestNotify : Form
  {
    /// <summary>
    /// Accent colour read by the hover handlers to restore the button; the constructor replaces
    /// this initial green through changeButtonColor.
    /// </summary>
    private Color m_button_color = Color.FromArgb(126, 211, 33);
    private System.ComponentModel.IContainer components;
    private Label labelLatest;
    /// <summary>
    /// Address started by the link click; set once in the constructor.
    /// </summary>
    private string _update_link;
    
    private RoundedButton.RoundedButton roundedButtonOK;
    private LinkLabel linkLabelDownload;
    [DllImport("Gdi32.dll", EntryPoint = "CreateRoundRectRgn")]
    private static extern IntPtr CreateRoundRectRgn
    (
        int nLeftRect,     // x-coordinate of upper-left corner
        int nTopRect,      // y-coordinate of upper-left corner
        int nRightRect,    // x-coordinate of lower-right corner
        int nBottomRect,   // y-coordinate of lower-right corner
        int nWidthEllipse, // height of ellipse
        int nHeightEllipse // width of ellipse
    );

    public FormLatestNotify(string update_link, string description, string ok, string go_update_page, string font)
    {
      InitializeComponent();
      // Must follow InitializeComponent, which creates the button and gives it designer green;
      // this overrides those colours with orange.
      changeButtonColor(255, 107, 0);

      _update_link = update_link;

      labelLatest.Text = description;
      roundedButtonOK.Text = ok;

      linkLabelDownload.Text = go_update_page;

      // Fonts are set before the centring below because the labels auto-size, so their widths are
      // final only once text and font are in place.
      labelLatest.Font = new System.Drawing.Font(font, 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      roundedButtonOK.Font = new System.Drawing.Font(font, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      linkLabelDownload.Font = new System.Drawing.Font(font, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));

      // 150 is half the 300-pixel client width; a 179-pixel-wide label lands at x = 150 - 89 = 61.
      labelLatest.Location = new Point(150 - labelLatest.Size.Width / 2, 20);
      linkLabelDownload.Location = new Point(150 - linkLabelDownload.Size.Width / 2, 103);
    }

    protected override CreateParams CreateParams
    {
      get
      {
        CreateParams cp = base.CreateParams;
        cp.ExStyle |= 0x80; // Turn on WS_EX_TOOLWINDOW
        return cp;
      }
    }

    /// <summary>
    /// Centres this form on the given point; with the 300x136 borderless size, (800, 450) gives a
    /// location of (650, 382).
    /// </summary>
    public void SetParentFormCenter(int x, int y)
    {
      int dx = x - Width / 2;
      int dy = y - Height / 2;

      Location = new Point(dx, dy);
    }

    private void changeButtonColor(int r, int g, int b)
    {
      m_button_color = Color.FromArgb(r, g, b);

      roundedButtonOK.FlatAppearance.BorderColor = m_button_color;
      roundedButtonOK.FlatAppearance.MouseDownBackColor = m_button_color;
      roundedButtonOK.FlatAppearance.MouseOverBackColor = m_button_color;
      roundedButtonOK.ForeColor = m_button_color;
    }

    private void roundedButtonOK_Click(object sender, EventArgs e)
    {
      Close();
    }

    /// <summary>
    /// Fills the whole client area with the same opaque colour as the designer BackColor.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
      Rectangle r = new Rectangle(0, 0, ClientSize.Width, ClientSize.Height);
      using (SolidBrush brush = new SolidBrush(Color.FromArgb(255, 39, 40, 45)))
      {
        e.Graphics.FillRectangle(brush, r);
      }
    }

    /// <summary>
    /// Black text stays readable over the accent fill from MouseOverBackColor; the leave handler
    /// puts the text back to m_button_color.
    /// </summary>
    private void ModifyForeColorOnMouseEnterRoundedButtons(object sender, EventArgs e)
    {
      RoundedButton.RoundedButton p = (RoundedButton.RoundedButton)sender;

      p.ForeColor = Color.Black;
      p.FlatAppearance.BorderColor = m_button_color;
    }

    private void ModifyForeColorOnMouseLeaveRoundedButtons(object sender, EventArgs e)
    {
      RoundedButton.RoundedButton p = (RoundedButton.RoundedButton)sender;
      p.ForeColor = m_button_color;
    }

    /// <summary>
    /// Starts the stored update address, then closes this notice.
    /// </summary>
    private void linkLabelDownload_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      System.Diagnostics.Process.Start(_update_link);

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

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.labelLatest = new System.Windows.Forms.Label();
      this.roundedButtonOK = new RoundedButton.RoundedButton();
      this.linkLabelDownload = new System.Windows.Forms.LinkLabel();
      this.SuspendLayout();
      // 
      // labelLatest
      // 
      this.labelLatest.AutoSize = true;
      this.labelLatest.BackColor = System.Drawing.Color.Transparent;
      this.labelLatest.Font = new System.Drawing.Font("Yu Gothic UI", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      this.labelLatest.ForeColor = System.Drawing.SystemColors.Control;
      this.labelLatest.Location = new System.Drawing.Point(61, 20);
      this.labelLatest.Name = "labelLatest";
      this.labelLatest.Size = new System.Drawing.Size(179, 25);
      this.labelLatest.TabIndex = 0;
      this.labelLatest.Text = "Studio is up to date.";
      // 
      // roundedButtonOK
      // 
      this.roundedButtonOK.BackColor = System.Drawing.Color.Black;
      this.roundedButtonOK.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(126)))), ((int)(((byte)(211)))), ((int)(((byte)(33)))));
      this.roundedButtonOK.FlatAppearance.BorderSize = 2;
      this.roundedButtonOK.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(126)))), ((int)(((byte)(211)))), ((int)(((byte)(33)))));
      this.roundedButtonOK.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(126)))), ((int)(((byte)(211)))), ((int)(((byte)(33)))));
      this.roundedButtonOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.roundedButtonOK.Font = new System.Drawing.Font("Yu Gothic UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.roundedButtonOK.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(126)))), ((int)(((byte)(211)))), ((int)(((byte)(33)))));
      this.roundedButtonOK.Location = new System.Drawing.Point(86, 74);
      this.roundedButtonOK.Name = "roundedButtonOK";
      this.roundedButtonOK.Size = new System.Drawing.Size(120, 30);
      this.roundedButtonOK.TabIndex = 78;
      this.roundedButtonOK.Text = "OK";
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
      this.linkLabelDownload.Location = new System.Drawing.Point(85, 114);
      this.linkLabelDownload.Name = "linkLabelDownload";
      this.linkLabelDownload.Size = new System.Drawing.Size(125, 12);
      this.linkLabelDownload.TabIndex = 80;
      this.linkLabelDownload.TabStop = true;
      this.linkLabelDownload.Text = "Go to the download page.";
      this.linkLabelDownload.VisitedLinkColor = System.Drawing.SystemColors.AppWorkspace;
      this.linkLabelDownload.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelDownload_LinkClicked);
      // 
      // FormLatestNotify
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(40)))), ((int)(((byte)(45)))));
      this.ClientSize = new System.Drawing.Size(300, 136);
      this.Controls.Add(this.linkLabelDownload);
      this.Controls.Add(this.roundedButtonOK);
      this.Controls.Add(this.labelLatest);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.Name = "FormLatestNotify";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.Text = "FormUpdateNotify";
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  }
}
