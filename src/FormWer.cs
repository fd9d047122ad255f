/*
 * Builds an error-report dialog with a custom caption bar, gradient background and recolored
 * buttons. Cancel or the close icon just closes it. OK stores the typed text, hides the form and
 * starts a worker thread. That thread packs the previous run's log and the newest minidump from
 * the user's documents folder into a temporary zip and posts it with the text as a multipart form
 * to the configured URL. It then deletes the zip.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

using System.Net;
using System.Threading;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;

namespace DalteLio
{
    public partial class FormWer : Form
    {
        /// <summary>
        /// Root under which the logs and the minidump subfolder are looked up by the assembly name.
        /// </summary>
        readonly string document_path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);


        /// <summary>
        /// Accent color for the OK button's border, hover background and text. The constructor
        /// replaces this designer green through changeButtonColor.
        /// </summary>
        private Color m_button_color = Color.FromArgb(126, 211, 33);
        // The description typed in, read on the UI thread for the upload thread.
        private string m_reason = "";

        public FormWer(
           Image close,
           Image close_focus,
           Image icon
           )
        {
            // The images are stored before InitializeComponent so the hover handlers and the
            // constructor's final lines can use them.
            _close = close;
            _close_focus = close_focus;
            InitializeComponent();

            // A relative path, so it is resolved against the current working directory. If the
            // file is absent, the executable's own icon is used instead of the resource icon set
            // by InitializeComponent.
            string ico_path = "./icon_128pt.ico";
            if (File.Exists(ico_path))
            {
                Icon = new Icon(ico_path);
            }
            else
            {
                Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            }

            changeButtonColor(0xff, 0x6b, 0x00); //ff6b00

            // Without ResizeRedraw, a resize would repaint only the newly exposed strip, leaving
            // the gradient stretched unevenly.
            SetStyle(ControlStyles.ResizeRedraw, true);

            pictureBoxClose.BackgroundImage = _close;
            pictureBoxIconSmall.BackgroundImage = icon;
        }

        /// <summary>
        /// Sets the three OK-button appearance colors together so normal text, hover fill and
        /// pressed fill stay the same hue. The hover handlers read m_button_color to restore it.
        /// </summary>
        private void changeButtonColor(int r, int g, int b)
        {
            m_button_color = Color.FromArgb(r, g, b);
            roundedButtonOK.FlatAppearance.BorderColor = m_button_color;
            roundedButtonOK.FlatAppearance.MouseDownBackColor = m_button_color;
            roundedButtonOK.FlatAppearance.MouseOverBackColor = m_button_color;
            roundedButtonOK.ForeColor = m_button_color;
        }

        /// <summary>
        /// Centers this form over another window's bounds. Example: left 100, width 800 and a
        /// 420-wide form give x = 100 + 400 - 210 = 290. The y value is derived the same way.
        /// </summary>
        public void ChangeAboutFormPosition(int main_form_left, int main_form_top, int main_form_width, int main_form_height)
        {
            int x = main_form_left + main_form_width / 2 - this.Width / 2;
            int y = main_form_top + main_form_height / 2 - this.Height / 2;

            Location = new Point(x, y);
        }



        //******************EVENT HANDLER******************
        private void roundedButtonOK_Click(object sender, EventArgs e)
        {
            // Hide rather than Close, so the form stays alive while the worker thread uploads.
            m_reason = alphaBlendTextBoxReason.Text;
            this.Hide();
            var fwThread = new Thread(new ThreadStart(ZIPfile_proc));
            fwThread.Start();
        }

        private void roundedButtonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }




        //******************MOUSE EVENTS******************
        private void OnMouseEnterCancel(object sender, EventArgs e) { roundedButtonCancel.ForeColor = Color.Black; }
        /// <summary>
        /// On hover the designer paints the cancel background white, so the text flips to black and
        /// back to white on leave.
        /// </summary>
        private void OnMouseLeaveCancel(object sender, EventArgs e) { roundedButtonCancel.ForeColor = Color.White; }
        /// <summary>
        /// Shared hover handler, currently wired only to OK. It turns the text black against the
        /// accent-colored hover fill.
        /// </summary>
        private void ModifyForeColorOnMouseEnterRoundedButtons(object sender, System.EventArgs e)
        {
            RoundedButton.RoundedButton btn = (RoundedButton.RoundedButton)sender;
            btn.ForeColor = Color.Black;
            btn.FlatAppearance.BorderColor = m_button_color;
        }
        private void ModifyForeColorOnMouseLeaveRoundedButtons(object sender, System.EventArgs e)
        {
            RoundedButton.RoundedButton btn = (RoundedButton.RoundedButton)sender;
            btn.ForeColor = m_button_color;
        }


        //******************PAINT EVENTS******************

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Paints a vertical gradient over the whole client area, from dark gray (36,36,36) at
            // the top to black at the bottom.
            Rectangle rect = new Rectangle(0, 0, this.ClientSize.Width, this.ClientSize.Height);
            using (LinearGradientBrush brush = new LinearGradientBrush(new System.Drawing.Point(0, this.ClientRectangle.Top), new System.Drawing.Point(0, this.ClientRectangle.Bottom), Color.FromArgb(255, 36, 36, 36), Color.FromArgb(255, 0x0, 0x0, 0x0)))
            {
                e.Graphics.FillRectangle(brush, rect);
            }

        }


        /// <summary>
        /// Returns false for a missing directory. Otherwise returns true if it holds any entry;
        /// subdirectories count too.
        /// </summary>
        private bool IsDirectoryHasFiles(string path)
        {
            bool found = false;

            found = Directory.Exists(path);
            if (found)
            {
                found = Directory.EnumerateFileSystemEntries(path).Any();
            }
            return found;
        }



        private async void ZIPfile_proc()
        {
            // Both folders are fixed under the documents root. For example, <documents>\<assembly
            // name> and <documents>\<assembly name>\minidump.
            var path = document_path + @"\" + typeof(Program).Assembly.GetName().Name;
            string minidump_folder = path + @"\minidump";

            // The minidump subfolder alone makes this true for the log folder, so logged is
            // re-derived below from whether a log was actually picked.
            bool logged = IsDirectoryHasFiles(path);
            bool dumped = IsDirectoryHasFiles(minidump_folder);

            FileInfo log_info = null;
            FileInfo dump_info = null;

            string log_filepath = "";
            string dump_filepath = "";

            if (logged)
            {
                var log_dir = new DirectoryInfo(path);
                // Logs are sorted newest first, so index 1 is the previous run's log (the newest
                // is this run's). Without one, no log is added.
                log_info = log_dir.GetFiles("*.log").OrderByDescending(f => f.LastWriteTime).ElementAtOrDefault(1);
                logged = log_info != null;
                log_filepath = path + @"\" + log_info?.Name;
            }

            if (dumped)
            {
                var dump_dir = new DirectoryInfo(minidump_folder);
                // Only the single most recently written file in the minidump folder is sent.
                dump_info = dump_dir.GetFiles().OrderByDescending(f => f.LastWriteTime).First();
                dump_filepath = minidump_folder + @"\" + dump_info.Name;
            }

            bool zipfile_valid = false;

            try
            {
                // Both entries are written inside this using block. zipfile_valid becomes true
                // only when neither entry throws.
                using (var fs = new FileStream(path + @"\" + "Error_report.zip", FileMode.OpenOrCreate))
                {
                    using (ZipArchive archive = new ZipArchive(fs, ZipArchiveMode.Update))
                    {
                        if (logged)
                        {
                            archive.CreateEntryFromFile(log_filepath, log_info.Name);
                            DalteLio.static_inst.DebugPrint("log compression done");
                        }

                        if (dumped)
                        {
                            archive.CreateEntryFromFile(dump_filepath, dump_info.Name);
                            DalteLio.static_inst.DebugPrint("dump compression done");
                        }

                        zipfile_valid = true;
                    }
                }
            }
            catch (Exception e)
            {
                DalteLio.static_inst.DebugPrint("New zip file failed.");
                DalteLio.static_inst.DebugPrint(e.Message);
            }

            if (zipfile_valid)
            {
                DalteLio.static_inst.DebugPrint("go send wer.");

                // The archive is read back after its streams are disposed, so the bytes include
                // the finished central directory.
                byte[] fileBytes = File.ReadAllBytes(path + @"\" + "Error_report.zip");
                Dictionary<string, string> dictionary = new Dictionary<string, string>();
                dictionary.Add("content", m_reason);
                // The upload name is the local time plus " error.zip", for example "2000-01-31
                // 13:05:09 error.zip".
                string file_name = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " error.zip";
                // Blocking on .Result keeps this worker thread waiting until the post returns or
                // fails, so the zip is not deleted while being sent.
                var result = UploadErrorReport(Properties.Settings.Default.report_upload_url, m_reason, file_name, fileBytes).Result;
                DalteLio.static_inst.DebugPrint("send wer finished, reuslt: " + result);
            }

            // The zip is removed whether or not the upload ran, and a failed delete is only
            // logged.
            if (File.Exists(path + @"\" + "Error_report.zip"))
            {
                try
                {
                    File.Delete(path + @"\" + "Error_report.zip");
                }
                catch (Exception e)
                {
                    DalteLio.static_inst.DebugPrint(e.Message);
                }
            }
            DalteLio.static_inst.DebugPrint("wer finished.");

        }

        /// <summary>
        /// Sends the text as field "content" and the bytes as file field "file" in one multipart
        /// POST. It returns the response body, or "failed." when the request throws. A new client
        /// is created and disposed per call.
        /// </summary>
        public async Task<string> UploadErrorReport(string url, string reason, string fileName, byte[] fileData)
        {
            using (HttpClient client = new HttpClient())
            {
                // This setting is process-wide, so it affects every later connection made through
                // ServicePointManager, not just this one.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                // The boundary is dashes plus the current tick count in hex, giving a fresh value
                // per request.
                using (var content = new MultipartFormDataContent("----------" + DateTime.Now.Ticks.ToString("x")))
                {
                    content.Add(new StringContent(reason), "content");
                    content.Add(new StreamContent(new MemoryStream(fileData)), "file", fileName);

                    try
                    {
                        using (var message = await client.PostAsync(url, content))
                        {
                            return await message.Content.ReadAsStringAsync();
                        }
                    }
                    catch (Exception e)
                    {
                        DalteLio.static_inst.DebugPrint(e.Message);
                        if (e.InnerException != null)
                        {
                            DalteLio.static_inst.DebugPrint(e.InnerException.Message);
                        }
                        return "failed.";
                    }
                }
            }
        }

        private void pictureBoxClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void PictureBoxCloseOnMouseEnter(object sender, EventArgs e)
        {
            // Swaps to the focus image while the pointer is over the close icon; the leave handler
            // restores the normal one.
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
                // The caption's e.X/e.Y are relative to the panel, which moves with the form, so
                // adding their change since mouse-down drags the window. Example: pressed at
                // (50,10), now at (55,12), so the form moves 5 right and 2 down.
                int x = Left + e.X - PanelMouseDownLocation.X;
                int y = Top + e.Y - PanelMouseDownLocation.Y;
                Left = x;
                Top = y;
            }
        }
        private void OnPanelCaptionMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Stores the grab point in panel coordinates; the move handler measures offsets
                // from it.
                PanelMouseDownLocation = e.Location;
            }
        }


    }
}
