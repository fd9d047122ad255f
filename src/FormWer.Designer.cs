using System.Drawing;
using System.Windows.Forms;

namespace DalteLio
{
    partial class FormWer
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Drawing.Image _close;
        private System.Drawing.Image _close_focus;
        private System.Drawing.Point PanelMouseDownLocation;


        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormWer));
            alphaBlendTextBoxReason = new ZBobb.AlphaBlendTextBox();
            roundedButtonCancel = new RoundedButton.RoundedButton();
            roundedButtonOK = new RoundedButton.RoundedButton();
            labelReason = new System.Windows.Forms.Label();
            labelExplanation = new System.Windows.Forms.Label();
            panelCaption = new System.Windows.Forms.Panel();
            pictureBoxClose = new System.Windows.Forms.PictureBox();
            labelAppName = new System.Windows.Forms.Label();
            pictureBoxIconSmall = new System.Windows.Forms.PictureBox();
            panelCaption.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBoxClose).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBoxIconSmall).BeginInit();
            SuspendLayout();
            // 
            // alphaBlendTextBoxReason
            // 
            alphaBlendTextBoxReason.BackAlpha = 10;
            alphaBlendTextBoxReason.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            alphaBlendTextBoxReason.ForeColor = System.Drawing.SystemColors.Control;
            alphaBlendTextBoxReason.Location = new System.Drawing.Point(49, 96);
            alphaBlendTextBoxReason.MaxLength = 200;
            alphaBlendTextBoxReason.Multiline = true;
            alphaBlendTextBoxReason.Name = "alphaBlendTextBoxReason";
            alphaBlendTextBoxReason.Size = new System.Drawing.Size(318, 106);
            alphaBlendTextBoxReason.TabIndex = 0;
            // 
            // roundedButtonCancel
            // 
            roundedButtonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            roundedButtonCancel.BackColor = System.Drawing.Color.Black;
            roundedButtonCancel.FlatAppearance.BorderColor = System.Drawing.Color.White;
            roundedButtonCancel.FlatAppearance.BorderSize = 2;
            roundedButtonCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            roundedButtonCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            roundedButtonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            roundedButtonCancel.Font = new System.Drawing.Font("Yu Gothic UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            roundedButtonCancel.ForeColor = System.Drawing.Color.White;
            roundedButtonCancel.Location = new System.Drawing.Point(73, 208);
            roundedButtonCancel.Name = "roundedButtonCancel";
            roundedButtonCancel.Size = new System.Drawing.Size(120, 30);
            roundedButtonCancel.TabIndex = 77;
            roundedButtonCancel.Text = "Cancel";
            roundedButtonCancel.UseVisualStyleBackColor = false;
            roundedButtonCancel.Click += roundedButtonCancel_Click;
            roundedButtonCancel.MouseEnter += OnMouseEnterCancel;
            roundedButtonCancel.MouseLeave += OnMouseLeaveCancel;
            // 
            // roundedButtonOK
            // 
            roundedButtonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            roundedButtonOK.BackColor = System.Drawing.Color.Black;
            roundedButtonOK.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(126, 211, 33);
            roundedButtonOK.FlatAppearance.BorderSize = 2;
            roundedButtonOK.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(126, 211, 33);
            roundedButtonOK.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(126, 211, 33);
            roundedButtonOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            roundedButtonOK.Font = new System.Drawing.Font("Yu Gothic UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            roundedButtonOK.ForeColor = System.Drawing.Color.FromArgb(126, 211, 33);
            roundedButtonOK.Location = new System.Drawing.Point(218, 208);
            roundedButtonOK.Name = "roundedButtonOK";
            roundedButtonOK.Size = new System.Drawing.Size(120, 30);
            roundedButtonOK.TabIndex = 76;
            roundedButtonOK.Text = "OK";
            roundedButtonOK.UseVisualStyleBackColor = false;
            roundedButtonOK.Click += roundedButtonOK_Click;
            roundedButtonOK.MouseEnter += ModifyForeColorOnMouseEnterRoundedButtons;
            roundedButtonOK.MouseLeave += ModifyForeColorOnMouseLeaveRoundedButtons;
            // 
            // labelReason
            // 
            labelReason.AutoSize = true;
            labelReason.BackColor = System.Drawing.Color.Transparent;
            labelReason.Font = new System.Drawing.Font("Yu Gothic UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            labelReason.ForeColor = System.Drawing.SystemColors.Control;
            labelReason.Location = new System.Drawing.Point(49, 75);
            labelReason.Name = "labelReason";
            labelReason.Size = new System.Drawing.Size(94, 15);
            labelReason.TabIndex = 78;
            labelReason.Text = "What happened:";
            // 
            // labelExplanation
            // 
            labelExplanation.AutoSize = true;
            labelExplanation.BackColor = System.Drawing.Color.Transparent;
            labelExplanation.Font = new System.Drawing.Font("Yu Gothic UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            labelExplanation.ForeColor = System.Drawing.SystemColors.Control;
            labelExplanation.Location = new System.Drawing.Point(49, 38);
            labelExplanation.Name = "labelExplanation";
            labelExplanation.Size = new System.Drawing.Size(284, 30);
            labelExplanation.TabIndex = 79;
            labelExplanation.Text = "It seems the program did not work properly last time.\r\nWould you help us to improve the program?";
            // 
            // panelCaption
            // 
            panelCaption.BackColor = System.Drawing.Color.FromArgb(39, 40, 45);
            panelCaption.Controls.Add(pictureBoxClose);
            panelCaption.Controls.Add(labelAppName);
            panelCaption.Controls.Add(pictureBoxIconSmall);
            panelCaption.Dock = System.Windows.Forms.DockStyle.Top;
            panelCaption.Location = new System.Drawing.Point(0, 0);
            panelCaption.Name = "panelCaption";
            panelCaption.Size = new System.Drawing.Size(420, 28);
            panelCaption.TabIndex = 8;
            panelCaption.MouseDown += OnPanelCaptionMouseDown;
            panelCaption.MouseMove += OnPanelCaptionMouseMove;
            // 
            // pictureBoxClose
            // 
            pictureBoxClose.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            pictureBoxClose.Location = new System.Drawing.Point(390, 2);
            pictureBoxClose.Name = "pictureBoxClose";
            pictureBoxClose.Size = new System.Drawing.Size(24, 24);
            pictureBoxClose.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            pictureBoxClose.TabIndex = 9;
            pictureBoxClose.TabStop = false;
            pictureBoxClose.Click += pictureBoxClose_Click;
            pictureBoxClose.MouseEnter += PictureBoxCloseOnMouseEnter;
            pictureBoxClose.MouseLeave += PictureBoxCloseOnMouseLeave;
            // 
            // labelAppName
            // 
            labelAppName.AutoSize = true;
            labelAppName.Font = new System.Drawing.Font("Yu Gothic UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            labelAppName.ForeColor = System.Drawing.SystemColors.Control;
            labelAppName.Location = new System.Drawing.Point(33, 7);
            labelAppName.Name = "labelAppName";
            labelAppName.Size = new System.Drawing.Size(67, 15);
            labelAppName.TabIndex = 10;
            labelAppName.Text = "Error report";
            // 
            // pictureBoxIconSmall
            // 
            pictureBoxIconSmall.Location = new System.Drawing.Point(13, 7);
            pictureBoxIconSmall.Name = "pictureBoxIconSmall";
            pictureBoxIconSmall.Size = new System.Drawing.Size(16, 16);
            pictureBoxIconSmall.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            pictureBoxIconSmall.TabIndex = 0;
            pictureBoxIconSmall.TabStop = false;
            // 
            // FormWer
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(420, 253);
            Controls.Add(labelExplanation);
            Controls.Add(labelReason);
            Controls.Add(roundedButtonCancel);
            Controls.Add(roundedButtonOK);
            Controls.Add(alphaBlendTextBoxReason);
            Controls.Add(panelCaption);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Name = "FormWer";
            StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            Text = "Error report";
            TopMost = true;
            panelCaption.ResumeLayout(false);
            panelCaption.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBoxClose).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBoxIconSmall).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private ZBobb.AlphaBlendTextBox alphaBlendTextBoxReason;
        private RoundedButton.RoundedButton roundedButtonCancel;
        private RoundedButton.RoundedButton roundedButtonOK;
        private System.Windows.Forms.Label labelReason;
        private System.Windows.Forms.Label labelExplanation;
        private System.Windows.Forms.Panel panelCaption;
        private System.Windows.Forms.PictureBox pictureBoxClose;
        private System.Windows.Forms.Label labelAppName;
        private System.Windows.Forms.PictureBox pictureBoxIconSmall;
    }
}
