using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RoundedButton;
using CustomComboBox;

namespace DalteLio
{
    partial class FormLoadROIs
    {
        private IContainer components = null;
        private RoundedButton.RoundedButton roundedButtonLoad;
        private CustomComboBox.CustomComboBox customComboBoxROIs;
        private Label labelDesc;
        private PictureBox pictureBoxPanImage;
        private Label labelLoadROIs;
        private PictureBox pictureBoxClose;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.roundedButtonLoad = new RoundedButton.RoundedButton();
            this.customComboBoxROIs = new CustomComboBox.CustomComboBox();
            this.labelDesc = new System.Windows.Forms.Label();
            this.pictureBoxPanImage = new System.Windows.Forms.PictureBox();
            this.labelLoadROIs = new System.Windows.Forms.Label();
            this.pictureBoxClose = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPanImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxClose)).BeginInit();
            this.SuspendLayout();
            // 
            // roundedButtonLoad
            // 
            this.roundedButtonLoad.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(40)))), ((int)(((byte)(45)))));
            this.roundedButtonLoad.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.roundedButtonLoad.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(126)))), ((int)(((byte)(211)))), ((int)(((byte)(33)))));
            this.roundedButtonLoad.FlatAppearance.BorderSize = 2;
            this.roundedButtonLoad.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(126)))), ((int)(((byte)(211)))), ((int)(((byte)(33)))));
            this.roundedButtonLoad.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(126)))), ((int)(((byte)(211)))), ((int)(((byte)(33)))));
            this.roundedButtonLoad.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.roundedButtonLoad.Font = new System.Drawing.Font("Yu Gothic UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.roundedButtonLoad.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(126)))), ((int)(((byte)(211)))), ((int)(((byte)(33)))));
            this.roundedButtonLoad.Location = new System.Drawing.Point(15, 206);
            this.roundedButtonLoad.Name = "roundedButtonLoad";
            this.roundedButtonLoad.Size = new System.Drawing.Size(270, 30);
            this.roundedButtonLoad.TabIndex = 78;
            this.roundedButtonLoad.Text = "Load";
            this.roundedButtonLoad.UseVisualStyleBackColor = false;
            this.roundedButtonLoad.Click += new System.EventHandler(this.roundedButtonOK_Click);
            this.roundedButtonLoad.MouseEnter += new System.EventHandler(this.OnMouseEnterOK);
            this.roundedButtonLoad.MouseLeave += new System.EventHandler(this.OnMouseLeaveOK);
            // 
            // customComboBoxROIs
            // 
            this.customComboBoxROIs.BackColor = System.Drawing.Color.FromArgb(38, 38, 38);
            this.customComboBoxROIs.ButtonColor = System.Drawing.Color.FromArgb(38, 38, 38);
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
            // labelLoadROIs
            // 
            this.labelLoadROIs.AutoSize = true;
            this.labelLoadROIs.Font = new System.Drawing.Font("Yu Gothic UI", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelLoadROIs.ForeColor = System.Drawing.SystemColors.Control;
            this.labelLoadROIs.Location = new System.Drawing.Point(71, 4);
            this.labelLoadROIs.Name = "labelLoadROIs";
            this.labelLoadROIs.Size = new System.Drawing.Size(176, 30);
            this.labelLoadROIs.TabIndex = 98;
            this.labelLoadROIs.Text = "Load ROIs layout";
            // 
            // pictureBoxClose
            // 
            this.pictureBoxClose.Location = new System.Drawing.Point(276, 0);
            this.pictureBoxClose.Name = "pictureBoxClose";
            this.pictureBoxClose.Size = new System.Drawing.Size(24, 24);
            this.pictureBoxClose.TabIndex = 107;
            this.pictureBoxClose.TabStop = false;
            this.pictureBoxClose.Click += new System.EventHandler(this.pictureBoxClose_Click);
            this.pictureBoxClose.MouseEnter += new System.EventHandler(this.OnMouseEnterClose);
            this.pictureBoxClose.MouseLeave += new System.EventHandler(this.OnMouseLeaveClose);
            // 
            // FormLoadROIs
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(40)))), ((int)(((byte)(45)))));
            this.ClientSize = new System.Drawing.Size(300, 245);
            this.Controls.Add(this.pictureBoxClose);
            this.Controls.Add(this.pictureBoxPanImage);
            this.Controls.Add(this.labelDesc);
            this.Controls.Add(this.customComboBoxROIs);
            this.Controls.Add(this.labelLoadROIs);
            this.Controls.Add(this.roundedButtonLoad);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FormLoadROIs";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "FormLoginInfo";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPanImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxClose)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
