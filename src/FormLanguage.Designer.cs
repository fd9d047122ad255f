namespace DalteLio
{
    using System.Windows.Forms;
    using System.Drawing;

    public partial class FormLanguage : Form
    {
        #region Private Members

        private System.ComponentModel.IContainer components = null;

        private RoundedButton.RoundedButton roundedButtonOK;
        private PictureBox pictureBoxClose;
        private Label labelLanguage;
        private CustomComboBox.CustomComboBox customComboBoxSetting;

        #endregion

        #region Public Methods/Overrides

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// 디자이너 지원에 필요한 메서드입니다.
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마세요.
        /// </summary>
        private void InitializeComponent()
        {
            this.roundedButtonOK = new RoundedButton.RoundedButton();
            this.pictureBoxClose = new System.Windows.Forms.PictureBox();
            this.labelLanguage = new System.Windows.Forms.Label();
            this.customComboBoxSetting = new CustomComboBox.CustomComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxClose)).BeginInit();
            this.SuspendLayout();
            // 
            // roundedButtonOK
            // 
            this.roundedButtonOK.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(40)))), ((int)(((byte)(45)))));
            this.roundedButtonOK.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(126)))), ((int)(((byte)(211)))), ((int)(((byte)(33)))));
            this.roundedButtonOK.FlatAppearance.BorderSize = 2;
            this.roundedButtonOK.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(126)))), ((int)(((byte)(211)))), ((int)(((byte)(33)))));
            this.roundedButtonOK.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(126)))), ((int)(((byte)(211)))), ((int)(((byte)(33)))));
            this.roundedButtonOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.roundedButtonOK.Font = new System.Drawing.Font("Yu Gothic UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.roundedButtonOK.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(126)))), ((int)(((byte)(211)))), ((int)(((byte)(33)))));
            this.roundedButtonOK.Location = new System.Drawing.Point(15, 107);
            this.roundedButtonOK.Name = "roundedButtonOK";
            this.roundedButtonOK.Size = new System.Drawing.Size(270, 30);
            this.roundedButtonOK.TabIndex = 78;
            this.roundedButtonOK.Text = "OK";
            this.roundedButtonOK.UseVisualStyleBackColor = false;
            this.roundedButtonOK.Click += new System.EventHandler(this.roundedButtonOK_Click);
            this.roundedButtonOK.MouseEnter += new System.EventHandler(this.OnMouseEnterOK);
            this.roundedButtonOK.MouseLeave += new System.EventHandler(this.OnMouseLeaveOK);
            // 
            // pictureBoxClose
            // 
            this.pictureBoxClose.Location = new System.Drawing.Point(276, 0);
            this.pictureBoxClose.Name = "pictureBoxClose";
            this.pictureBoxClose.Size = new System.Drawing.Size(24, 24);
            this.pictureBoxClose.TabIndex = 88;
            this.pictureBoxClose.TabStop = false;
            this.pictureBoxClose.Click += new System.EventHandler(this.pictureBoxClose_Click);
            this.pictureBoxClose.MouseEnter += new System.EventHandler(this.OnMouseEnterClose);
            this.pictureBoxClose.MouseLeave += new System.EventHandler(this.OnMouseLeaveClose);
            // 
            // labelLanguage
            // 
            this.labelLanguage.AutoSize = true;
            this.labelLanguage.Font = new System.Drawing.Font("Yu Gothic UI", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelLanguage.ForeColor = System.Drawing.SystemColors.Control;
            this.labelLanguage.Location = new System.Drawing.Point(105, 15);
            this.labelLanguage.Name = "labelLanguage";
            this.labelLanguage.Size = new System.Drawing.Size(106, 30);
            this.labelLanguage.TabIndex = 98;
            this.labelLanguage.Text = "Language";
            // 
            // customComboBoxSetting
            // 
            this.customComboBoxSetting.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(38)))), ((int)(((byte)(38)))));
            this.customComboBoxSetting.ButtonColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(38)))), ((int)(((byte)(38)))));
            this.customComboBoxSetting.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.customComboBoxSetting.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.customComboBoxSetting.Font = new System.Drawing.Font("Yu Gothic UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.customComboBoxSetting.ForeColor = System.Drawing.SystemColors.Control;
            this.customComboBoxSetting.FormattingEnabled = true;
            this.customComboBoxSetting.Location = new System.Drawing.Point(15, 65);
            this.customComboBoxSetting.MaxDropDownItems = 10;
            this.customComboBoxSetting.Name = "customComboBoxSetting";
            this.customComboBoxSetting.Size = new System.Drawing.Size(270, 23);
            this.customComboBoxSetting.TabIndex = 99;
            this.customComboBoxSetting.SelectedIndexChanged += new System.EventHandler(this.customComboBoxSetting_SelectedIndexChanged);
            // 
            // FormLanguage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(40)))), ((int)(((byte)(45)))));
            this.ClientSize = new System.Drawing.Size(300, 152);
            this.Controls.Add(this.customComboBoxSetting);
            this.Controls.Add(this.labelLanguage);
            this.Controls.Add(this.pictureBoxClose);
            this.Controls.Add(this.roundedButtonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FormSetting";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "FormLoginInfo";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxClose)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
