/*
 * Shows a borderless progress dialog that downloads either a studio installer (update type 1) or a
 * firmware zip (type 2) and then launches it. GetDownloadLinkAndStart starts a worker thread,
 * which begins WebClient.DownloadFileAsync and blocks on a ManualResetEvent until a completion
 * handler sets it. Progress updates and close requests are marshaled to the UI thread with
 * BeginInvoke. Every failure path ends in CloseUpdateForm, which deletes leftovers and starts a
 * fresh worker up to five times while need_retry is true. Success or cancellation clears
 * need_retry, so that call closes the form instead.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace DalteLio
{
    public partial class FormUpdateProgress : Form
    {
        [DllImport("Gdi32.dll", EntryPoint = "CreateRoundRectRgn")]
        private static extern IntPtr CreateRoundRectRgn
        (
            int nLeftRect,     // x-coordinate of upper-left corner
            int nTopRect,      // y-coordinate of upper-left corner
            int nRightRect,    // x-coordinate of lower-right corner
            int nBottomRect,   // y-coordinate of lower-right corner
            int nWidthEllipse, // width of ellipse
            int nHeightEllipse // height of ellipse
        );

        public FormUpdateProgress(int type, string studio_link, string fw_link, string progress, string cancel ,string font)
        {
            this.update_type = type;
            this.studio_download_url = studio_link;
            this.fw_download_url = fw_link;
            // Controls exist only after InitializeComponent, so the texts and fonts below must be
            // set after it; the new fonts replace the designer's.
            InitializeComponent();
            downloading_text = progress;
            this.labelDownloading.Text = downloading_text + " 0%";
            this.roundedButtonCancel.Text = cancel;
            //update the display fonts
            this.labelDownloading.Font = new System.Drawing.Font(font, 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,  ((byte)(0)));
            this.roundedButtonCancel.Font = new System.Drawing.Font(font, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,  ((byte)(0)));;
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x80;  // Turn on WS_EX_TOOLWINDOW
                return cp;
            }
        }

        public void SetParentFormCenter(int x, int y)
        {
            // Centers the form on the given point. With x = 500, y = 400 and a 300 by 152 form,
            // the location becomes (350, 324).
            int widthStartPoint = x - (this.Width / 2);
            int heigthStartPoint = y - (this.Height / 2);
            this.Location = new Point(widthStartPoint, heigthStartPoint);
        }

        public void GetDownloadLinkAndStart()
        {
            // Each call starts its own foreground thread. A type other than 1 or 2 only logs, and
            // the form stays open with nothing running.
            if(this.update_type == 1)
            {
                System.Threading.Thread thread_download_studio = new System.Threading.Thread(new System.Threading.ThreadStart(DownloadStudio));
                thread_download_studio.Start();
            }
            else if(this.update_type == 2)
            {
                System.Threading.Thread thread_download_fw = new System.Threading.Thread(new System.Threading.ThreadStart(DownloadFW));
                thread_download_fw.Start();
            }
            else
            {
                DalteLio.static_inst.DebugPrint("Update type unsync, type = " + this.update_type.ToString());
            }
        }

        void DownloadStudio()
        {
            // Built on the worker thread because every completion and error path queues this
            // delegate to the UI thread.
            delegate_CloseUpdate = new delegate_(this.CloseUpdateForm);
            if (!string.IsNullOrEmpty(studio_download_url))
            {      
                // A retry's earlier client and wait handle are released before new ones are made.
                client?.Dispose();
                mr?.Dispose();
                // A fresh WebClient per attempt means the handlers added below are attached once
                // per client, so a retry does not fire them twice.
                client = new WebClient();
                mr = new ManualResetEvent(false);
                delegate_UpdateProgressbar = new delegate_with_int_val(UpdateProgressbar);
                try
                {
                    // Studio downloads go to the assembly-named _temp folder under AppData. If
                    // creating it throws, the same name under the Documents folder is tried, and
                    // use_document_path is set so OnDownloadStudioCompleted looks there.
                    string download_path = string.Format("{0}\\{1}_temp", Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), typeof(Program).Assembly.GetName().Name);
                    if (!Directory.Exists(download_path))
                    {
                        try
                        {
                            DirectoryInfo di = Directory.CreateDirectory(download_path);
                            Console.WriteLine("The directory was created successfully at {0}.", Directory.GetCreationTime(download_path));
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine("The process failed: {0}", e.ToString());
                            download_path = string.Format("{0}\\{1}_temp", Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), typeof(Program).Assembly.GetName().Name);
                            use_document_path = true;
                        }

                        //try document folder
                        if (!Directory.Exists(download_path)) { 
                            try
                            {
                                DirectoryInfo di = Directory.CreateDirectory(download_path);
                                Console.WriteLine("The directory was created successfully at {0}.", Directory.GetCreationTime(download_path));
                            }
                            catch (Exception e)
                            {
                                Console.WriteLine("The process failed: {0}", e.ToString());
                            }
                        }
                    }

                    if (Directory.Exists(download_path))
                    { 
                        mr.Reset();
                        client.DownloadProgressChanged += OnDownloadProgressChanged;
                        client.DownloadFileCompleted += OnDownloadStudioCompleted;
                        // Raised before the call so the Cancel button and the closing handler can
                        // reach CancelAsync; the completion handlers clear it.
                        downloading = true;
                        DalteLio.static_inst.SetIsDownloadingUpdate(downloading);
                        // The file name is not read back later: OnDownloadStudioCompleted looks
                        // for any single .exe in the folder.
                        client.DownloadFileAsync(new Uri(studio_download_url), download_path + "\\studio_installer.exe");
                        mr.WaitOne();
                    }
                }
                catch (Exception ex)
                {
                    // Any exception here, including a malformed URL rejected by the Uri
                    // constructor, is routed through CloseUpdateForm, which retries while
                    // need_retry is true.
                    mr.Set();
                    DalteLio.static_inst.DebugPrint("DownloadFileAsync exception caught." + ex.Message);
                    this.BeginInvoke(delegate_CloseUpdate);
                }
            }
            else
            {
                DalteLio.static_inst.DebugPrint("Get studio update link failed.");
                this.BeginInvoke(delegate_CloseUpdate);
            }
        }

        void DownloadFW()
        {
            delegate_CloseUpdate = new delegate_(this.CloseUpdateForm);
            if (!string.IsNullOrEmpty(fw_download_url))
            {
                // A retry's earlier client and wait handle are released before new ones are made.
                client?.Dispose();
                mr?.Dispose();
                client = new WebClient();
                mr = new ManualResetEvent(false);
                delegate_UpdateProgressbar = new delegate_with_int_val(UpdateProgressbar);
                try
                {
                    // Firmware goes to the assembly-named folder under AppData, which is not
                    // created here. If that folder is missing the Documents copy is used, and if
                    // both are missing the form is sent to CloseUpdateForm.
                    string download_path = string.Format("{0}\\{1}", Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), typeof(Program).Assembly.GetName().Name);
                    //using ApplicationData folder first, check if dir exists
                    if (!Directory.Exists(download_path))
                    {
                        //if not exists, use document folder
                        download_path = string.Format("{0}\\{1}", Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), typeof(Program).Assembly.GetName().Name);
                        use_document_path = true;
                    }

                    if (Directory.Exists(download_path))
                    { 
                        mr.Reset();
                        client.DownloadProgressChanged += OnDownloadProgressChanged;
                        client.DownloadFileCompleted += OnDownloadFWCompleted;
                        downloading = true;
                        DalteLio.static_inst.SetIsDownloadingUpdate(downloading);
                        // This zip path must match the one OnDownloadFWCompleted rebuilds from
                        // use_document_path; both must change together.
                        client.DownloadFileAsync(new Uri(fw_download_url), download_path + "\\update_package.zip");
                        mr.WaitOne();
                    }
                    else
                    {
                        this.BeginInvoke(delegate_CloseUpdate);
                    }
                }
                catch (Exception ex)
                {
                    mr.Set();
                    DalteLio.static_inst.DebugPrint("DownloadFileAsync exception caught." + ex.Message);
                    this.BeginInvoke(delegate_CloseUpdate);
                }
            }
            else
            {
                DalteLio.static_inst.DebugPrint("Get FW update link failed.");
                this.BeginInvoke(delegate_CloseUpdate);
            }
        }

        void OnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // The event arrives on a non-UI thread, so the value is marshaled with BeginInvoke.
            // ProgressPercentage runs from 0 to 100, which fits the bar's default range.
            this.BeginInvoke(delegate_UpdateProgressbar, e.ProgressPercentage);
        }

        void UpdateProgressbar(int percentage)
        {
            this.progressBar1.Value = percentage;
            // With percentage 42 the label shows the constructor's progress text followed by "
            // 42%".
            this.labelDownloading.Text = downloading_text + " " + percentage.ToString() + "%";
        }

        void CloseUpdateForm()
        {
            // Always runs on the UI thread through BeginInvoke. retry_count starts at 0 and rises
            // before each restart, so a failing download is tried six times in all: the first run
            // plus five retries, with the sixth failure closing the form.
            if (need_retry && retry_count < 5)
            {
                retry_count++;
                if (this.update_type == 1)
                {
                    // Both possible temp folders are removed so the next attempt starts empty and
                    // no old file upsets the single-.exe check in OnDownloadStudioCompleted.
                    // DownloadStudio then recreates the folder.
                    System.IO.DirectoryInfo di_temp_studio_appData = new System.IO.DirectoryInfo(string.Format("{0}\\{1}_temp\\", Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), typeof(Program).Assembly.GetName().Name));
                    if (di_temp_studio_appData.Exists)
                    {
                        di_temp_studio_appData.Delete(true);
                    }
                    System.IO.DirectoryInfo di_temp_studio_doc = new System.IO.DirectoryInfo(string.Format("{0}\\{1}_temp\\", Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), typeof(Program).Assembly.GetName().Name));
                    if (di_temp_studio_doc.Exists)
                    {
                        di_temp_studio_doc.Delete(true);
                    }

                    System.Threading.Thread thread_download_studio = new System.Threading.Thread(new System.Threading.ThreadStart(DownloadStudio));
                    thread_download_studio.Start();
                }
                else if (this.update_type == 2)
                {
                    //clean folder
                    System.IO.DirectoryInfo di_extract_fw_appData = new System.IO.DirectoryInfo(string.Format("{0}\\{1}\\update_package\\", Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), typeof(Program).Assembly.GetName().Name));
                    if (di_extract_fw_appData.Exists)
                    {
                        di_extract_fw_appData.Delete(true);
                    }
                    System.IO.DirectoryInfo di_extract_fw_doc = new System.IO.DirectoryInfo(string.Format("{0}\\{1}\\update_package\\", Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), typeof(Program).Assembly.GetName().Name));
                    if (di_extract_fw_doc.Exists)
                    {
                        di_extract_fw_doc.Delete(true);
                    }

                    // Only the extract folders are removed; the zip one level up is left alone and
                    // DownloadFW targets the same path again.
                    System.Threading.Thread thread_download_fw = new System.Threading.Thread(new System.Threading.ThreadStart(DownloadFW));
                    thread_download_fw.Start();
                }
                else
                {
                    // An unknown type has no worker to restart, so the form closes even while
                    // retries remain.
                    this.Close();
                }
            }
            else
            {
                this.Close();
            }
        }

        void OnDownloadStudioCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // Set first so the worker blocked in DownloadStudio can exit. downloading is cleared
            // before any close request so the spin loop in OnUpdateProgressClosing can end.
            mr.Set();
            downloading = false;
            DalteLio.static_inst.SetIsDownloadingUpdate(downloading);
            if (e.Cancelled)
            {
                // A cancel comes from the Cancel button or from closing the form. need_retry is
                // cleared so CloseUpdateForm closes instead of restarting, and if the form is
                // already closing no second close is queued.
                need_retry = false;
                if (!this.on_form_closing)
                    this.BeginInvoke(delegate_CloseUpdate);
            }
            else
            {
                if (e.Error != null)
                {
                    DalteLio.static_inst.DebugPrint("Download studio update package failed. " + e.Error.Message);
                    // A network or server error leaves need_retry true, so CloseUpdateForm cleans
                    // up and downloads again.
                    this.BeginInvoke(delegate_CloseUpdate);
                }
                else
                {
                    DalteLio.static_inst.DebugPrint("Download studio update package finished.");
                    
                    // Must pick the same folder DownloadStudio wrote to; use_document_path is the
                    // only link between them.
                    DirectoryInfo di_temp_studio = use_document_path ? 
                        new DirectoryInfo(string.Format("{0}\\{1}_temp", Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), typeof(Program).Assembly.GetName().Name)):
                        new DirectoryInfo(string.Format("{0}\\{1}_temp", Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), typeof(Program).Assembly.GetName().Name));
                    if (di_temp_studio.Exists)
                    {
                        string[] exe_files = Directory.GetFiles(di_temp_studio.FullName, "*.exe");
                        // Exactly one .exe is required. Zero or several count as a failure and
                        // take the retry path, which empties the folder first.
                        if (exe_files.Length == 0)
                        {
                            DalteLio.static_inst.DebugPrint("temp folder has no exe.");
                            this.BeginInvoke(delegate_CloseUpdate);
                        }
                        else if (exe_files.Length > 1)
                        {
                            DalteLio.static_inst.DebugPrint("temp folder has more than one exe.");
                            this.BeginInvoke(delegate_CloseUpdate);
                        }
                        else
                        {
                            // Cleared before the close request so CloseUpdateForm closes the form
                            // instead of downloading again. The main form is asked to close
                            // through its own delegate once the installer has started.
                            need_retry = false;
                            Process.Start(exe_files[0]);
                            DalteLio.static_inst.BeginInvoke(DalteLio.static_inst.delegate_close_main_form);
                            this.BeginInvoke(delegate_CloseUpdate);
                        }
                    }
                    else
                    {
                        DalteLio.static_inst.DebugPrint("temp folder not exists.");
                        this.BeginInvoke(delegate_CloseUpdate);
                    }
                }
            }
        }

        void OnDownloadFWCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // Same order as the studio handler: release the worker, clear downloading, then decide
            // between closing and retrying.
            mr.Set();
            downloading = false;
            DalteLio.static_inst.SetIsDownloadingUpdate(downloading);
            if (e.Cancelled)
            {
                need_retry = false;
                if (!this.on_form_closing)
                    this.BeginInvoke(delegate_CloseUpdate);
            }
            else
            {
                if (e.Error != null)
                {
                    DalteLio.static_inst.DebugPrint("Download FW update package failed. "+ e.Error.Message);
                    this.BeginInvoke(delegate_CloseUpdate);
                }
                else
                {
                    DalteLio.static_inst.DebugPrint("Download FW update package finished.");

                    //using document or app data folder?
                    string extract_path = use_document_path ? 
                        string.Format("{0}\\{1}\\update_package", Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), typeof(Program).Assembly.GetName().Name)
                        : string.Format("{0}\\{1}\\update_package", Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), typeof(Program).Assembly.GetName().Name);
                    //create a folder to extract zip; one left by an earlier update goes first, as
                    //at start
                    if (Directory.Exists(extract_path))
                    {
                        Directory.Delete(extract_path, true);
                    }
                    // Recreated after the delete so the extraction target exists and holds no
                    // files from an earlier package, which ExtractToDirectory would refuse to
                    // overwrite.
                    if (!Directory.Exists(extract_path))
                    {
                        Directory.CreateDirectory(extract_path);
                    }

                    string zip_path = use_document_path ? 
                       string.Format("{0}\\{1}\\update_package.zip", Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), typeof(Program).Assembly.GetName().Name)
                        : string.Format("{0}\\{1}\\update_package.zip", Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), typeof(Program).Assembly.GetName().Name);
                    
                    if (Directory.Exists(extract_path) && File.Exists(zip_path))
                    {
                        //extract zip file
                        ZipFile.ExtractToDirectory(zip_path, extract_path);
                        File.Delete(zip_path);

                        DalteLio.static_inst.DebugPrint("Unzip FW update package finished.");

                        // The search covers the whole assembly-named folder and its subfolders,
                        // not just update_package, so a FWUpdateChecker.exe anywhere below it
                        // counts. The same one-match rule as the studio handler applies.
                        string[] exe_files = Directory.GetFiles(use_document_path ? 
                            string.Format("{0}\\{1}\\", Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), typeof(Program).Assembly.GetName().Name):
                            string.Format("{0}\\{1}\\", Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), typeof(Program).Assembly.GetName().Name),
                            "FWUpdateChecker.exe", SearchOption.AllDirectories);
                        
                        if (exe_files.Length == 0)
                        {
                            DalteLio.static_inst.DebugPrint("Unzip folder has no exe.");
                            this.BeginInvoke(delegate_CloseUpdate);
                        }
                        else if (exe_files.Length > 1)
                        {
                            DalteLio.static_inst.DebugPrint("Unzip folder has more than one exe.");
                            this.BeginInvoke(delegate_CloseUpdate);
                        }
                        else
                        {
                            // As in the studio path, cleared before the close so the form closes
                            // instead of retrying once the checker has started.
                            need_retry = false;
                            Process.Start(exe_files[0]);
                            DalteLio.static_inst.BeginInvoke(DalteLio.static_inst.delegate_close_main_form);
                            this.BeginInvoke(delegate_CloseUpdate);
                        }                        
                    }
                    else
                    {
                        DalteLio.static_inst.DebugPrint("path or zip file not exists: extract_path " + extract_path + " zip_path" + zip_path);
                        this.BeginInvoke(delegate_CloseUpdate);
                    }
                }
            }
        }

        private void roundedButtonCancel_Click(object sender, EventArgs e) {
            // While a download runs, Cancel only requests cancellation and the completion handler
            // then closes the form. Otherwise the form closes at once.
            if (client != null && downloading)
            {
                client.CancelAsync();
            }
            else
            {
                this.Close();
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Fills the whole client area with the same color as the designer's BackColor, fully
            // opaque.
            Rectangle rc = new Rectangle(0, 0, this.ClientSize.Width, this.ClientSize.Height);

            using (SolidBrush brush = new SolidBrush(Color.FromArgb(255, 39, 40, 45)))
            {
                e.Graphics.FillRectangle(brush, rc);
            }
        }

        private void OnMouseEnterCancel(object sender, EventArgs e)
        {
            // The designer turns the button white on hover, so the text goes black to stay
            // readable and returns to white on leave.
            this.roundedButtonCancel.ForeColor = Color.Black;
        }

        private void OnMouseLeaveCancel(object sender, EventArgs e)
        {
            this.roundedButtonCancel.ForeColor = Color.White;
        }

        private void OnUpdateProgressClosing(object sender, FormClosingEventArgs e)
        {
            // Flagged first so a cancelled completion does not queue another close for a form that
            // is already closing.
            this.on_form_closing = true;
            if (client != null && downloading)
            {
                client.CancelAsync();
            }
            // Blocks the UI thread in 5 ms steps until a completion handler clears downloading.
            // This relies on that handler running on a thread other than the UI thread.
            while (downloading)
            {
               System.Threading.Thread.Sleep(5);
            }
        }

        /// <summary>
        /// Replaced with a new instance on every attempt; Dispose in the designer part releases the
        /// last one.
        /// </summary>
        private WebClient client = null;
        /// <summary>
        /// Held reset while a download runs; only the completion handlers and the exception paths
        /// set it.
        /// </summary>
        private System.Threading.ManualResetEvent mr = null;
        private bool downloading = false;
        private delegate void delegate_(); private delegate_ delegate_CloseUpdate = null;
        private delegate void delegate_with_int_val(int value); private delegate_with_int_val delegate_UpdateProgressbar = null;
        /// <summary>
        /// Counts the restarts made by CloseUpdateForm. It is never reset, so the five-retry limit
        /// covers the form's whole life.
        /// </summary>
        private int retry_count = 0;
        private int update_type = 0;    //1 = studio 2 = FW
        private bool on_form_closing = false;
        /// <summary>
        /// Starts true so failures retry; cleared by a cancel or once an update program has been
        /// launched.
        /// </summary>
        private bool need_retry = true;
        /// <summary>
        /// Set when the AppData location is unusable. Once set it stays set for later attempts and
        /// tells the completion handlers to use the Documents folder.
        /// </summary>
        private bool use_document_path = false;
        private string studio_download_url = "";
        private string fw_download_url = "";
        /// <summary>
        /// Progress text from the constructor, reused as the prefix of every percentage label.
        /// </summary>
        private string downloading_text = "";
    }
}
