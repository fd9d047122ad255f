namespace DalteLio
{
    partial class FormUpdateProgress
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                client?.Dispose();
                mr?.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelDownloading = new System.Windows.Forms.Label();
            this.roundedButtonCancel = new RoundedButton.RoundedButton();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // labelDownloading
            // 
            this.labelDownloading.AutoSize = true;
            this.labelDownloading.BackColor = System.Drawing.Color.Transparent;
            this.labelDownloading.Font = new System.Drawing.Font("Yu Gothic UI", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelDownloading.ForeColor = System.Drawing.SystemColors.Control;
            this.labelDownloading.Location = new System.Drawing.Point(15, 20);
            this.labelDownloading.MaximumSize = new System.Drawing.Size(280, 0);
            this.labelDownloading.Name = "labelDownloading";
            this.labelDownloading.Size = new System.Drawing.Size(203, 25);
            this.labelDownloading.TabIndex = 0;
            this.labelDownloading.Text = "Downloading update…";
            // 
            // roundedButtonCancel
            // 
            this.roundedButtonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.roundedButtonCancel.BackColor = System.Drawing.Color.Black;
            this.roundedButtonCancel.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.roundedButtonCancel.FlatAppearance.BorderSize = 2;
            this.roundedButtonCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.roundedButtonCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.roundedButtonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.roundedButtonCancel.Font = new System.Drawing.Font("Yu Gothic UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.roundedButtonCancel.ForeColor = System.Drawing.Color.White;
            this.roundedButtonCancel.Location = new System.Drawing.Point(90, 107);
            this.roundedButtonCancel.Name = "roundedButtonCancel";
            this.roundedButtonCancel.Size = new System.Drawing.Size(120, 30);
            this.roundedButtonCancel.TabIndex = 79;
            this.roundedButtonCancel.Text = "Cancel";
            this.roundedButtonCancel.UseVisualStyleBackColor = false;
            this.roundedButtonCancel.Click += new System.EventHandler(this.roundedButtonCancel_Click);
            this.roundedButtonCancel.MouseEnter += new System.EventHandler(this.OnMouseEnterCancel);
            this.roundedButtonCancel.MouseLeave += new System.EventHandler(this.OnMouseLeaveCancel);
            // 
            // progressBar1
            // 
            this.progressBar1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(126)))), ((int)(((byte)(211)))), ((int)(((byte)(33)))));
            this.progressBar1.Location = new System.Drawing.Point(15, 80);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(270, 2);
            this.progressBar1.TabIndex = 81;
            // 
            // FormUpdateProgress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(40)))), ((int)(((byte)(45)))));
            this.ClientSize = new System.Drawing.Size(300, 152);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.roundedButtonCancel);
            this.Controls.Add(this.labelDownloading);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FormUpdateProgress";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "FormUpdateNotify";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnUpdateProgressClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelDownloading;
        private RoundedButton.RoundedButton roundedButtonCancel;
        private System.Windows.Forms.ProgressBar progressBar1;
    }
}
