/*
 * Shows a borderless, always-on-top error notice with a wrapping message and one button, using
 * caller-supplied text and font family. The constructor recolours the button from green to orange.
 * It then re-centres the auto-sized label after that label's text and font are set. The caller
 * positions the form through SetParentFormCenter. Pressing the button posts
 * delegate_close_main_form to DalteLio.static_inst and closes the notice.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace DalteLio
{
  public class FormRenderErrorNotify : Form
  {
    /// <summary>
    /// Accent colour set by changeButtonColor and read by the leave handler to restore the button
    /// text.
    /// </summary>
    private Color m_button_color = Color.FromArgb(126, 211, 33);
    private System.ComponentModel.IContainer components;
      private Label labelLatest;
      private RoundedButton.RoundedButton roundedButtonOK;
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

      public FormRenderErrorNotify(string description, string ok, string font)
    {
      InitializeComponent();
      // Needs InitializeComponent to have created the button first.
      changeButtonColor(255, 107, 0);

      labelLatest.Text = description;
      roundedButtonOK.Text = ok;

      // Set before the centring below, since the auto-sized label's width depends on text and
      // font.
      labelLatest.Font = new System.Drawing.Font(font, 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      roundedButtonOK.Font = new System.Drawing.Font(font, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));

      // The label wraps at a 280-pixel maximum width, so x stays at 10 or more; a 277-pixel label
      // gives 150 - 138 = 12.
      labelLatest.Location = new Point(150 - labelLatest.Size.Width / 2, 10);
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
    /// Centres this 300x136 form on the given point, for example (800, 450) gives (650, 382).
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
      // BeginInvoke posts the delegate to the thread that owns static_inst and returns without
      // waiting, so the Close below is not held up by it.
      DalteLio.static_inst.BeginInvoke(DalteLio.static_inst.delegate_close_main_form);

      Close();
    }

    protected override void OnPaintBackground(PaintEventArgs e)
    {
      Rectangle r = new Rectangle(0, 0, ClientSize.Width, ClientSize.Height);
      using (SolidBrush brush = new SolidBrush(Color.FromArgb(255, 39, 40, 45)))
      {
        e.Graphics.FillRectangle(brush, r);
      }
    }

    /// <summary>
    /// Black text contrasts with the accent fill shown on hover; the leave handler restores
    /// m_button_color.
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
        this.SuspendLayout();
        // 
        // labelLatest
        // 
        this.labelLatest.AutoSize = true;
        this.labelLatest.BackColor = System.Drawing.Color.Transparent;
        this.labelLatest.Font = new System.Drawing.Font("Yu Gothic UI", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
        this.labelLatest.ForeColor = System.Drawing.SystemColors.Control;
        this.labelLatest.Location = new System.Drawing.Point(15, 10);
        this.labelLatest.MaximumSize = new System.Drawing.Size(280, 0);
        this.labelLatest.Name = "labelLatest";
        this.labelLatest.Size = new System.Drawing.Size(277, 75);
        this.labelLatest.TabIndex = 0;
        this.labelLatest.Text = "It Seems your VGA driver is not installed properly, please close program and check" +
    " it.";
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
        this.roundedButtonOK.Location = new System.Drawing.Point(85, 99);
        this.roundedButtonOK.Name = "roundedButtonOK";
        this.roundedButtonOK.Size = new System.Drawing.Size(120, 30);
        this.roundedButtonOK.TabIndex = 78;
        this.roundedButtonOK.Text = "OK";
        this.roundedButtonOK.UseVisualStyleBackColor = false;
        this.roundedButtonOK.Click += new System.EventHandler(this.roundedButtonOK_Click);
        this.roundedButtonOK.MouseEnter += new System.EventHandler(this.ModifyForeColorOnMouseEnterRoundedButtons);
        this.roundedButtonOK.MouseLeave += new System.EventHandler(this.ModifyForeColorOnMouseLeaveRoundedButtons);
        // 
        // FormRenderErrorNotify
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(40)))), ((int)(((byte)(45)))));
        this.ClientSize = new System.Drawing.Size(300, 136);
        this.Controls.Add(this.roundedButtonOK);
        this.Controls.Add(this.labelLatest);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
        this.Name = "FormRenderErrorNotify";
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = "FormUpdateNotify";
        this.TopMost = true;
        this.ResumeLayout(false);
        this.PerformLayout();

    }
    #endregion
  }
}
