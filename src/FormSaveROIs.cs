/*
 * Lets the user pick one of three caller-named ROI layout slots and save to it, while showing a
 * preview image of the scene. The constructor fills the drop-down with the three names and selects
 * the first one. It also scales the preview to the image's aspect ratio and sets the close icon.
 * Save reports the chosen slot to DalteLio.static_inst.SetSaveROIIndex as a 1-based number and
 * closes. The close icon closes without reporting. Hover handlers swap the close icon between its
 * two images and recolour the Save button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace DalteLio
{
  public class FormSaveROIs : Form
  {
    /// <summary>
    /// Normal and hover images for the close icon, supplied by the constructor.
    /// </summary>
    private Image _close;
    private Image _close_focus;

    /// <summary>
    /// Font family and slot names; the constructor overwrites these initial values.
    /// </summary>
    private string _font = "Yu Gothic UI";
    private string _roi_1 = "Meeting room1";
    private string _roi_2 = "Meeting room2";
    private string _roi_3 = "Meeting room3";

    /// <summary>
    /// Accent colour set by changeButtonColor and used by the Save hover handlers.
    /// </summary>
    private Color m_button_color = Color.FromArgb(126, 211, 33);
    private System.ComponentModel.IContainer components;
    private RoundedButton.RoundedButton roundedButtonSave;

    private CustomComboBox.CustomComboBox customComboBoxROIs;
    private Label labelDesc;
    private PictureBox pictureBoxPanImage;
    private Label labelSaveROIs;
    private PictureBox pictureBoxClose;
    [DllImport("Gdi32.dll", EntryPoint = "CreateRoundRectRgn")]
    private static extern IntPtr CreateRoundRectRgn
    (
      int nLeftRect, // x-coordinate of upper-left corner
      int nTopRect, // y-coordinate of upper-left corner
      int nRightRect, // x-coordinate of lower-right corner
      int nBottomRect, // y-coordinate of lower-right corner
      int nWidthEllipse, // height of ellipse
      int nHeightEllipse // width of ellipse
    );

    public FormSaveROIs(string title, string save, string rois_desc, string roi_set1, string roi_set2, string roi_set3, string font, Image scene, Image close_normal, Image close_focus)
    {
      InitializeComponent();
      changeButtonColor(255, 107, 0);
      _font = font;

      _roi_1 = roi_set1;
      _roi_2 = roi_set2;
      _roi_3 = roi_set3;

      labelSaveROIs.Font = new System.Drawing.Font(font, 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      labelSaveROIs.Text = title;

      roundedButtonSave.Font = new System.Drawing.Font(font, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      roundedButtonSave.Text = save;

      labelDesc.Font = new System.Drawing.Font(font, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      labelDesc.Text = rois_desc;

      // Centres the title using the form Width (300 for this borderless form) and keeps its
      // designer Y; done after the title's text and font are set so its auto-sized width is final.
      labelSaveROIs.Location = new Point(this.Width / 2 - labelSaveROIs.Size.Width / 2, labelSaveROIs.Location.Y);

      customComboBoxROIs.Items.Add(_roi_1);
      customComboBoxROIs.Items.Add(_roi_2);
      customComboBoxROIs.Items.Add(_roi_3);
      // With a drop-down-list style and an index set here, Save always finds a selection, so the
      // slot passed on is 1 to 3.
      customComboBoxROIs.SelectedIndex = 0;

      // Keeps the box 270 wide and scales its height by the image's aspect ratio; a 1920x1080
      // scene gives 1080 / (1920 / 270) = 151.875, truncated to 151.
      pictureBoxPanImage.Height = (int)(scene.Height / ((float)scene.Width / (float)pictureBoxPanImage.Width));
      pictureBoxPanImage.Image = scene;

      _close = close_normal;
      _close_focus = close_focus;
      pictureBoxClose.Image = _close;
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

    public void SetParentFormCenter(int x, int y)
    {
      int dx = x - Width / 2;
      int dy = y - Height / 2;

      Location = new Point(dx, dy);
    }

    private void changeButtonColor(int r, int g, int b)
    {
      m_button_color = Color.FromArgb(r, g, b);

      roundedButtonSave.FlatAppearance.BorderColor = m_button_color;
      roundedButtonSave.FlatAppearance.MouseDownBackColor = m_button_color;
      roundedButtonSave.FlatAppearance.MouseOverBackColor = m_button_color;
      roundedButtonSave.ForeColor = m_button_color;
    }

    private void roundedButtonOK_Click(object sender, EventArgs e)
    {
      // Adds 1 so slots count from 1: the first entry reports 1, the third 3. The designer also
      // gives this button DialogResult.OK.
      DalteLio.static_inst.SetSaveROIIndex(customComboBoxROIs.SelectedIndex+1);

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
    /// Acts on roundedButtonSave directly, not on sender, since it is wired only to that button.
    /// </summary>
    private void OnMouseEnterOK(object sender, EventArgs e)
    {
      roundedButtonSave.ForeColor = Color.Black;
      roundedButtonSave.FlatAppearance.BorderColor = m_button_color;
    }

    private void OnMouseLeaveOK(object sender, EventArgs e)
    {
      roundedButtonSave.ForeColor = m_button_color;
    }

    private void customComboBoxSetting_SelectedIndexChanged(object sender, EventArgs e)
    {
 
    }

    /// <summary>
    /// Swaps in the focus image on enter; the leave handler restores the normal one.
    /// </summary>
    private void OnMouseEnterClose(object sender, EventArgs e)
    {
      pictureBoxClose.Image = _close_focus;
    }

    private void OnMouseLeaveClose(object sender, EventArgs e)
    {
      pictureBoxClose.Image = _close;
    }

    /// <summary>
    /// Closes without calling SetSaveROIIndex, so no slot is reported.
    /// </summary>
    private void pictureBoxClose_Click(object sender, EventArgs e)
    {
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
      this.roundedButtonSave = new RoundedButton.RoundedButton();
      this.customComboBoxROIs = new CustomComboBox.CustomComboBox();
      this.labelDesc = new System.Windows.Forms.Label();
      this.pictureBoxPanImage = new System.Windows.Forms.PictureBox();
      this.labelSaveROIs = new System.Windows.Forms.Label();
      this.pictureBoxClose = new System.Windows.Forms.PictureBox();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPanImage)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxClose)).BeginInit();
      this.SuspendLayout();
      // 
      // roundedButtonSave
      // 
      this.roundedButtonSave.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(40)))), ((int)(((byte)(45)))));
      this.roundedButtonSave.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.roundedButtonSave.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(126)))), ((int)(((byte)(211)))), ((int)(((byte)(33)))));
      this.roundedButtonSave.FlatAppearance.BorderSize = 2;
      this.roundedButtonSave.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(126)))), ((int)(((byte)(211)))), ((int)(((byte)(33)))));
      this.roundedButtonSave.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(126)))), ((int)(((byte)(211)))), ((int)(((byte)(33)))));
      this.roundedButtonSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.roundedButtonSave.Font = new System.Drawing.Font("Yu Gothic UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.roundedButtonSave.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(126)))), ((int)(((byte)(211)))), ((int)(((byte)(33)))));
      this.roundedButtonSave.Location = new System.Drawing.Point(15, 206);
      this.roundedButtonSave.Name = "roundedButtonSave";
      this.roundedButtonSave.Size = new System.Drawing.Size(270, 30);
      this.roundedButtonSave.TabIndex = 78;
      this.roundedButtonSave.Text = "Save";
      this.roundedButtonSave.UseVisualStyleBackColor = false;
      this.roundedButtonSave.Click += new System.EventHandler(this.roundedButtonOK_Click);
      this.roundedButtonSave.MouseEnter += new System.EventHandler(this.OnMouseEnterOK);
      this.roundedButtonSave.MouseLeave += new System.EventHandler(this.OnMouseLeaveOK);
      // 
      // customComboBoxROIs
      // 
      this.customComboBoxROIs.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(38)))), ((int)(((byte)(38)))));
      this.customComboBoxROIs.ButtonColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(38)))), ((int)(((byte)(38)))));
      this.customComboBoxROIs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.customComboBoxROIs.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.customComboBoxROIs.Font = new System.Drawing.Font("Yu Gothic UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      this.customComboBoxROIs.ForeColor = System.Drawing.SystemColors.Control;
      this.customComboBoxROIs.FormattingEnabled = true;
      this.customComboBoxROIs.Location = new System.Drawing.Point(15, 43);
      this.customComboBoxROIs.MaxDropDownItems = 10;
      this.customComboBoxROIs.Name = "customComboBoxROIs";
      this.customComboBoxROIs.Size = new System.Drawing.Size(270, 23);
      this.customComboBoxROIs.TabIndex = 99;
      this.customComboBoxROIs.SelectedIndexChanged += new System.EventHandler(this.customComboBoxSetting_SelectedIndexChanged);
      // 
      // labelDesc
      // 
      this.labelDesc.AutoSize = true;
      this.labelDesc.Font = new System.Drawing.Font("Yu Gothic UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      this.labelDesc.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(134)))), ((int)(((byte)(134)))), ((int)(((byte)(134)))));
      this.labelDesc.Location = new System.Drawing.Point(13, 74);
      this.labelDesc.MaximumSize = new System.Drawing.Size(260, 0);
      this.labelDesc.Name = "labelDesc";
      this.labelDesc.Size = new System.Drawing.Size(32, 15);
      this.labelDesc.TabIndex = 105;
      this.labelDesc.Text = "Desc";
      // 
      // pictureBoxPanImage
      // 
      this.pictureBoxPanImage.Location = new System.Drawing.Point(15, 110);
      this.pictureBoxPanImage.Name = "pictureBoxPanImage";
      this.pictureBoxPanImage.Size = new System.Drawing.Size(270, 45);
      this.pictureBoxPanImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.pictureBoxPanImage.TabIndex = 106;
      this.pictureBoxPanImage.TabStop = false;
      // 
      // labelSaveROIs
      // 
      this.labelSaveROIs.AutoSize = true;
      this.labelSaveROIs.Font = new System.Drawing.Font("Yu Gothic UI", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.labelSaveROIs.ForeColor = System.Drawing.SystemColors.Control;
      this.labelSaveROIs.Location = new System.Drawing.Point(71, 4);
      this.labelSaveROIs.Name = "labelSaveROIs";
      this.labelSaveROIs.Size = new System.Drawing.Size(173, 30);
      this.labelSaveROIs.TabIndex = 98;
      this.labelSaveROIs.Text = "Save ROIs layout";
      // 
      // pictureBoxClose
      // 
      this.pictureBoxClose.Location = new System.Drawing.Point(276, 0);
      this.pictureBoxClose.Name = "pictureBoxClose";
      this.pictureBoxClose.Size = new System.Drawing.Size(24, 24);
      this.pictureBoxClose.TabIndex = 108;
      this.pictureBoxClose.TabStop = false;
      this.pictureBoxClose.Click += new System.EventHandler(this.pictureBoxClose_Click);
      this.pictureBoxClose.MouseEnter += new System.EventHandler(this.OnMouseEnterClose);
      this.pictureBoxClose.MouseLeave += new System.EventHandler(this.OnMouseLeaveClose);
      // 
      // FormSaveROIs
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(40)))), ((int)(((byte)(45)))));
      this.ClientSize = new System.Drawing.Size(300, 245);
      this.Controls.Add(this.pictureBoxClose);
      this.Controls.Add(this.pictureBoxPanImage);
      this.Controls.Add(this.labelDesc);
      this.Controls.Add(this.customComboBoxROIs);
      this.Controls.Add(this.labelSaveROIs);
      this.Controls.Add(this.roundedButtonSave);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.Name = "FormSaveROIs";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.Text = "FormLoginInfo";
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPanImage)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxClose)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  }
}
