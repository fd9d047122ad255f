/*
 * Services starts an HTTP service that announces the given latest version and writes what it
 * receives under Services.Folder. Dispose stops it after every test. The tests start the program
 * through App, wait for its start-up version check and open forms from the menu. They watch
 * Application.OpenForms, the registry and the service's files. One test calls OSC_APIHandler
 * directly without the form. Dialogs that block are handled by WhenShown callbacks that are
 * registered before the click.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DalteLio.Tests
{
    /// <summary>
    /// J16 update check and download, J17 notification, J18 links, J19 error report, against the
    /// services stand-in.
    /// </summary>
    public class ServicesTests : System.IDisposable
    {
        /// <summary>
        /// xUnit calls Dispose even when a test fails, so the service never carries over into the
        /// next test.
        /// </summary>
        public void Dispose() { Services.Stop(); }

        /// <summary>
        /// The studio update prompt; a firmware one may show beside it.
        /// </summary>
        static Form StudioPrompt()
        {
            // _type 1 picks the studio prompt. Visible leaves out a prompt that is hidden or
            // closing.
            return Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "FormUpdateNotify" && f.Visible && App.Get<int>(f, "_type") == 1);
        }

        // Inside the tests the program's ProductVersion is the test runner's, 2.9.3.
        const string Newer = "9.1.0";

        [Fact]
        public void Check_update_offers_a_newer_studio_keeps_dont_show_again_and_update_now_runs_the_download()
        {
            App.Run(() =>
            {
                Services.Start(Newer);
                App.NewMachineWithoutTutorial();
                DalteLio main = App.Start();
                // The menu check needs the start-up check's result, so the test waits for that
                // first.
                App.WaitFor(() => App.Get<bool>(main, "m_got_online_notify_result"), "the version check");
                App.Click(main, "CheckUpdateToolStripMenuItem_Click");
                App.WaitFor(() => StudioPrompt() != null, "the update prompt");
                App.Call(StudioPrompt(), "buttonDontNotify_Click", null, System.EventArgs.Empty);
                App.Call(StudioPrompt(), "roundedButtonCancel_Click", null, System.EventArgs.Empty);
                // Don't-notify followed by Cancel stores the flag and the version that was
                // skipped.
                Assert.Equal(1, App.Registry().GetValue("no_ask_update_studio"));
                Assert.Equal(Newer, App.Registry().GetValue("no_ask_studio_ver"));
                App.Close(main);

                main = App.Start();
                App.WaitFor(() => App.Get<bool>(main, "m_got_online_notify_result"), "the version check");
                // After a restart the skipped version does not come up on its own, but checking
                // from the menu still shows it.
                Assert.False(App.Get<bool>(main, "m_show_studio_update"));
                App.Click(main, "CheckUpdateToolStripMenuItem_Click");
                App.WaitFor(() => StudioPrompt() != null, "the update prompt");
                App.Call(StudioPrompt(), "roundedButtonOK_Click", null, System.EventArgs.Empty);
                // OK downloads and runs the installer, and the main form closes. The service
                // writes what it launched to started.txt. The wait can take up to 30 seconds.
                App.WaitFor(() => main.IsDisposed && File.Exists(Path.Combine(Services.Folder, "started.txt")), "the installer", 30);
                Assert.Contains("studio_installer.exe", File.ReadAllText(Path.Combine(Services.Folder, "started.txt")));

                Services.Start("1.0.0");
                main = App.Start();
                App.WaitFor(() => App.Get<bool>(main, "m_got_online_notify_result"), "the version check");
                string link = null;
                // The handler registered before the click reads the link and closes the modal
                // notice, so the click can return.
                App.WhenShown("FormLatestNotify", notice => { link = App.Get<string>(notice, "_update_link"); notice.Close(); });
                App.Click(main, "CheckUpdateToolStripMenuItem_Click");
                Assert.Equal("https://downloads.example/studio", link);
            });
        }

        [Fact]
        public void A_newer_notification_shows_the_bell_with_its_link()
        {
            App.Run(() =>
            {
                // The service answers once the large navigator has taken its place at start.
                Services.Stop();
                // The service is stopped during start, so the start-up check finds nothing. Only
                // the later Client_online call meets the service with a newer version.
                App.NewMachineWithoutTutorial(",\"default_large_navigator\":true");
                DalteLio main = App.Start();
                Services.Start(Newer);
                // Client_online runs off the UI thread, so WaitFor can keep pumping messages while
                // the call waits for the service.
                System.Threading.Tasks.Task.Run(() => App.Call(main, "Client_online", 1));
                App.WaitFor(() => App.Get<Control>(main, "buttonNotification").Visible, "the bell");
                Assert.True(App.Get<Timer>(main, "m_NotifyAnimation_timer").Enabled);
                // Above the large navigator, the edit button stands beside the bell, not under it.
                Assert.False(App.Get<Control>(main, "roundedButtonEditBasePosition").Bounds.IntersectsWith(App.Get<Control>(main, "buttonNotification").Bounds));
                Assert.Equal("https://vendor.example/news/studio-1.1", App.Get<OSC_APIHandler>(main, "Osc_api_handler_inst").GetNotificationLink());
            });
        }

        [Fact]
        public void Links_come_from_the_service_in_the_language_asked_and_the_version_check_keeps_the_firmware_answer_and_fails_when_it_is_down()
        {
            Services.Start(Newer);
            OSC_APIHandler links = new OSC_APIHandler();
            // The start-up check without a firmware version does not undo the camera's answer.
            links.Send_Online_notify("1.0.0", "2E7E", "0360", "").Wait();
            Assert.True(links.GetHasNewFWVersion());
            links.Send_Online_notify("", "2E7E", "0360", "").Wait();
            Assert.True(links.GetHasNewFWVersion());
            // The language code comes back lower-case in the manual link. The second argument is
            // added to the contact link as the customer.
            Assert.NotEqual("", links.Get_client_links("zh-TW", "").Result);
            Assert.Equal("https://vendor.example/zh-tw/manual/", links.GetDocPageLink());
            Assert.NotEqual("", links.Get_client_links("zh-TW", "Acme").Result);
            Assert.Equal("https://vendor.example/zh-tw/contact/?customer=Acme", links.GetReportPageLink());
            Services.Stop();
            // Once the service is down, the version check returns an empty string instead of
            // failing.
            Assert.Equal("", links.Send_Online_notify("1.0.0", "2E7E", "0360", "").Result);
        }

        [Fact]
        public void After_a_bad_last_run_the_error_report_uploads_the_previous_log()
        {
            App.Run(() =>
            {
                Services.Start("1.0.0");
                App.NewMachineWithoutTutorial();
                string reports = Path.Combine(Services.Folder, "reports");
                // With no earlier log, the report goes without one.
                App.Registry().SetValue("last_run_properly", 0);
                DalteLio first = App.Start();
                // Every log but the newest, which belongs to this run, is deleted, so there is no
                // earlier log to send.
                foreach (FileInfo log in new DirectoryInfo(App.Documents).GetFiles("*.log").OrderByDescending(f => f.LastWriteTime).Skip(1)) log.Delete();
                App.WaitFor(() => App.Open("FormWer") != null, "the error report");
                App.Call(App.Open("FormWer"), "roundedButtonOK_Click", null, System.EventArgs.Empty);
                App.WaitFor(() => Directory.Exists(reports) && Directory.GetFiles(reports, "*.zip").Any(), "the upload", 30);
                // The first upload is deleted, so the single zip below can only come from the
                // second report.
                foreach (string zip in Directory.GetFiles(reports, "*.zip")) File.Delete(zip);
                App.Close(first);
                // The flag is set again after the close, so the next start also sees a bad last
                // run.
                App.Registry().SetValue("last_run_properly", 0);
                // The newest log is now the first run's, which is the previous log for the next
                // start.
                string previous = new DirectoryInfo(App.Documents).GetFiles("*.log").OrderByDescending(f => f.LastWriteTime).First().Name;

                App.Start();
                App.WaitFor(() => App.Open("FormWer") != null, "the error report");
                // The text typed in stands out from what shows through the box.
                Control reason = App.Get<Control>(App.Open("FormWer"), "alphaBlendTextBoxReason");
                // The text colour must be more than half the brightness scale lighter than the
                // back colour.
                Assert.True(reason.ForeColor.GetBrightness() - reason.BackColor.GetBrightness() > 0.5f);
                App.Call(App.Open("FormWer"), "roundedButtonOK_Click", null, System.EventArgs.Empty);
                App.WaitFor(() => Directory.Exists(reports) && Directory.GetFiles(reports, "*.zip").Any(), "the upload", 30);
                using (ZipArchive zip = ZipFile.OpenRead(Directory.GetFiles(reports, "*.zip").Single()))
                {
                    // The uploaded zip must contain the earlier run's log under its own file name.
                    Assert.Contains(zip.Entries, e => e.Name == previous);
                }
            });
        }
    }
}
