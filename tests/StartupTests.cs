/*
 * Drives the DalteLio main window through start-up scenarios inside App.Run. Each test first
 * prepares a fresh machine, then starts the window and reads its private controls and fields by
 * name through App.Get. Camera presence and failure modes come from JSON given to App.SetCameras
 * before a start or a retry, and App.WaitFor polls a condition while the window works. The
 * settings test closes and starts again in one run, so the second start reads what the first
 * wrote. The second-launch test first runs real processes, then drives the single-instance type by
 * reflection.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DalteLio.Tests
{
    /// <summary>
    /// J1 start-up, J2 second launch, J3 USB camera connect and its errors, J26 settings kept.
    /// </summary>
    public class StartupTests
    {
        /// <summary>
        /// Reads the Text of a control found by name; used to compare the connection error label
        /// with its expected message.
        /// </summary>
        static string Text(DalteLio main, string control) { return App.Get<Control>(main, control).Text; }

        [Fact]
        public void First_start_shows_the_tutorial_then_the_connected_main_window()
        {
            App.Run(() =>
            {
                // Unlike the other tests, NewMachine leaves the tutorial to be shown, which
                // TutorialShown confirms on the next lines.
                App.NewMachine();
                DalteLio main = App.Start();

                Assert.True(App.TutorialShown);
                Assert.False(App.Get<Control>(main, "panelConnectionError").Visible);
                Assert.Equal(new[] { "Standard", "Bright", "Low light", "Custom" }, App.Get<ComboBox>(main, "customComboBoxPresets").Items.Cast<string>());
                Assert.Equal(0, App.Get<int>(main, "m_currentDisplaymode"));
                // The log must show camera index 0 being opened and the compose display mode being
                // set, alongside display mode 0 and the four presets in that order.
                string[] log = App.Log();
                Assert.Contains(log, l => l.Contains("ConnectToCameraUVC(0)"));
                Assert.Contains(log, l => l.Contains("SetDisplaymode(ComposeMode)"));
            });
        }

        [Fact]
        public void Missing_camera_shows_the_error_and_try_again_connects_once_it_is_plugged_in()
        {
            App.Run(() =>
            {
                // The fragment starts with a comma, so it joins the other keys of the settings
                // JSON; here it sets connect_retry_time to 2.
                App.NewMachineWithoutTutorial(",\"connect_retry_time\":2");
                // Called with no cameras, so none is present and the error panel with its retry
                // button is expected.
                App.SetCameras();
                DalteLio main = App.Start(false);
                App.WaitFor(() => App.Get<Control>(main, "buttonRetry").Visible, "the error");
                Assert.Equal("Cannot find camera", Text(main, "labelConnectionError"));

                // The camera is plugged in before the retry, so the retry finds it and
                // m_first_frame_arrived turns true.
                App.SetCameras(App.Camera);
                App.Click(main, "buttonRetry_Click");
                App.WaitFor(() => App.Get<bool>(main, "m_first_frame_arrived"), "the connection");
                Assert.False(App.Get<Control>(main, "panelConnectionError").Visible);
            });
        }

        [Fact]
        public void An_occupied_camera_and_a_lost_camera_lead_back_to_the_error_panel()
        {
            App.Run(() =>
            {
                App.NewMachineWithoutTutorial(",\"connect_retry_time\":2");
                // Swapping the closing brace appends a key to the camera JSON; occupied gives the
                // "may be occupied" message instead of the not-found one.
                App.SetCameras(App.Camera.Replace("}", ",\"occupied\":true}"));
                DalteLio main = App.Start(false);
                App.WaitFor(() => App.Get<Control>(main, "buttonRetry").Visible, "the error");
                Assert.Equal("Camera may be occupied...", Text(main, "labelConnectionError"));

                // With lost_after_seconds set to 1 the retry connects and gets a first frame, then
                // loses the camera. The test therefore waits for the frame and then for the retry
                // button again, ending on the not-found message.
                App.SetCameras(App.Camera.Replace("}", ",\"lost_after_seconds\":1}"));
                App.Click(main, "buttonRetry_Click");
                App.WaitFor(() => App.Get<bool>(main, "m_first_frame_arrived"), "the connection");
                App.WaitFor(() => App.Get<Control>(main, "buttonRetry").Visible, "the lost camera");
                Assert.Equal("Cannot find camera", Text(main, "labelConnectionError"));
            });
        }

        [Fact]
        public void Closing_saves_the_settings_and_the_next_start_reads_them_back()
        {
            App.Run(() =>
            {
                App.NewMachineWithoutTutorial();
                DalteLio main = App.Start();
                // Switching to grid mode gives the close something to save.
                App.Click(main, "buttonGridMode_Click");
                App.Close(main);

                // After the close, the registry holds last_run_properly 1, the custom config holds
                // display mode 4, and Custom is the last preset.
                Assert.Equal(1, App.Registry().GetValue("last_run_properly"));
                Assert.Equal(4, (int)JObject.Parse(File.ReadAllText(Path.Combine(App.AppData, "Custom config.json")))["default_display_mode"]);
                Assert.Equal("Custom", (string)JArray.Parse(File.ReadAllText(Path.Combine(App.AppData, "Presets.json"))).Last["name"]);

                // Second start in the same run: no tutorial, and display mode 4 comes back.
                main = App.Start();
                Assert.False(App.TutorialShown);
                Assert.Equal(4, App.Get<int>(main, "m_currentDisplaymode"));
            });
        }

        [Fact]
        public void A_second_launch_brings_the_first_window_forward_and_each_user_runs_a_copy()
        {
            // Two users, each with a home of their own, run a copy each.
            Process[] users = new Process[2];
            try
            {
                for (int i = 0; i < users.Length; i++)
                {
                    ProcessStartInfo user = new ProcessStartInfo("mono", "DalteLio.exe") { UseShellExecute = false };
                    // A unique temp folder per copy serves as HOME, so each copy has its own home.
                    user.EnvironmentVariables["HOME"] = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "daltelio-user-" + Guid.NewGuid().ToString("N"))).FullName;
                    users[i] = Process.Start(user);
                    // WaitForExit returning false means the copy is still running after five
                    // seconds, so the second copy is not turned away by the first.
                    Assert.False(users[i].WaitForExit(5000));
                }
            }
            finally
            {
                // Kills any copy still running, even when an assertion failed.
                foreach (Process user in users.Where(p => p != null && !p.HasExited)) user.Kill();
            }

            App.Run(() =>
            {
                App.NewMachineWithoutTutorial();
                DalteLio main = App.Start();
                Type single = App.Program.GetType("DalteLio.SingleInstance");
                // The first Start returns true and the second false while the first holds it; Stop
                // in the finally block releases it again.
                Assert.True((bool)single.GetMethod("Start").Invoke(null, null));
                try
                {
                    Assert.False((bool)single.GetMethod("Start").Invoke(null, null));
                    // Hiding the window first means that its becoming Visible within five seconds
                    // shows that ShowFirstInstance brought it forward.
                    main.Hide();
                    single.GetMethod("ShowFirstInstance").Invoke(null, null);
                    App.WaitFor(() => main.Visible, "the window to come forward", 5);
                }
                finally
                {
                    single.GetMethod("Stop").Invoke(null, null);
                }
            });
        }
    }
}
