/*
 * Starts a Python script that acts as a LAN camera and writes each command it receives to
 * commands.jsonl in a temp folder. One test then drives the form through discovery, connect, EV
 * and flicker over OSC, disconnect, the return to the USB camera, direct mode and a camera that
 * cannot be found. The program's Settings object is reached by reflection because the test changes
 * direct_mode_camera_address. The finally block puts that setting back and kills the script, so a
 * failed assertion leaves neither behind.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DalteLio.Tests
{
    /// <summary>
    /// J4 LAN camera: discovery, connect, OSC settings, disconnect, direct mode, not found.
    /// </summary>
    public class LanCameraTests
    {
        [Fact]
        public void The_lan_item_finds_the_camera_connects_to_it_and_the_usb_item_goes_back()
        {
            // Discovery is multicast: it runs only in the network namespace test.sh makes.
            if (Environment.GetEnvironmentVariable("DALTELIO_NETNS") != "1") return;
            string folder = Path.Combine(Path.GetTempPath(), "daltelio-camera-" + Guid.NewGuid().ToString("N"));
            string commands = Path.Combine(folder, "commands.jsonl");
            // The arguments are the address to use, the name the camera announces, and the folder
            // for the command log. UseShellExecute is false so python3 is started directly with
            // these arguments.
            Process camera = Process.Start(new ProcessStartInfo("python3", Path.GetFullPath(Path.Combine("..", "stubs", "lan_camera.py")) + " 127.0.0.1 Cupola360-Demo " + folder) { UseShellExecute = false });
            System.Configuration.SettingsBase settings = (System.Configuration.SettingsBase)App.Program.GetType("DalteLio.Properties.Settings").GetProperty("Default").GetValue(null);
            try
            {
                App.Run(() =>
                {
                    App.NewMachineWithoutTutorial();
                    DalteLio main = App.Start();
                    App.Click(main, "LANToolStripMenuItem_Click");
                    // mdns_labels stays null until discovery has results.
                    App.WaitFor(() => App.Get(main, "mdns_labels") != null, "the cameras found");
                    Label found = App.Get<Label[]>(main, "mdns_labels").Single();
                    Assert.Equal("Cupola360-Demo", found.Text);
                    // The found label is passed as the sender, which is how the handler knows
                    // which camera to connect to.
                    App.Call(main, "MouseClickMDNSText", found, EventArgs.Empty);
                    App.WaitFor(() => App.Get<bool>(main, "m_connected_to_LAN") && App.Get<bool>(main, "m_first_frame_arrived"), "the LAN connection");
                    App.Pump(500);
                    Assert.False(App.Get<Control>(main, "panelConnectionError").Visible);
                    // The commands log proves the preview format (960) and the live preview
                    // request were both sent after connecting.
                    Assert.Contains(File.ReadAllLines(commands), l => l.Contains("_fileFormatPreview\"") && l.Contains("\"960\""));
                    Assert.Contains(File.ReadAllLines(commands), l => l.Contains("camera.getLivePreview"));

                    // The camera reads a decimal point whatever the user's culture.
                    System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                    // de-DE writes decimals with a comma, so this culture shows whether EV goes
                    // out as "1.33" or as "1,33".
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                    // 133 hundredths is the 1.33 expected in the command. The mouse-up handler is
                    // what sends it.
                    App.Get<XComponent.SliderBar.MACTrackBar>(main, "trackBarEV").Value = 133;
                    App.Call(main, "trackBarEV_ValueMouseUp", null, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                    App.Call(main, "SetFlicker50Hz");
                    App.WaitFor(() => File.ReadAllText(commands).Contains("exposureCompensation\": \"1.33\"") && File.ReadAllText(commands).Contains("_antiflicker\": \"50\""), "EV and flicker over OSC");
                    System.Threading.Thread.CurrentThread.CurrentCulture = culture;

                    // Once the LAN camera is left, by Disconnect or for the USB camera, EV and
                    // flicker go to the core and nothing more goes over OSC.
                    App.Click(main, "DisconnectToolStripMenuItem_Click");
                    Assert.True(App.Get<Control>(main, "panelConnectionError").Visible);
                    Assert.False(App.Get<bool>(main, "m_connected_to_LAN"));
                    App.Click(main, "UVCToolStripMenuItem_Click");
                    // The log keeps every call, so the count tells the calls apart: one USB
                    // connect at start, and this second one after leaving the LAN camera.
                    App.WaitFor(() => App.Log().Count(l => l.Contains("ConnectToCameraUVC(0)")) == 2, "the USB camera again");

                    settings["direct_mode_camera_address"] = "127.0.0.1";
                    App.Click(main, "LANToolStripMenuItem_Click");
                    // With a direct-mode address set, the LAN item connects to it on port 8989
                    // without waiting for discovery.
                    App.WaitFor(() => App.Log().Any(l => l.Contains("ConnectToCameraLAN(127.0.0.1, 8989)")) && App.Get<bool>(main, "m_connected_to_LAN"), "the direct-mode camera");
                    App.Click(main, "UVCToolStripMenuItem_Click");
                    App.WaitFor(() => App.Log().Count(l => l.Contains("ConnectToCameraUVC(0)")) == 3, "the USB camera after the LAN camera");
                    // The number of commands is taken before the changes. An equal count
                    // afterwards shows that EV -50, that is -0.5, and 60 Hz, logged as powerline
                    // level 2, went only to the core.
                    int sent = File.ReadAllLines(commands).Length;
                    App.Get<XComponent.SliderBar.MACTrackBar>(main, "trackBarEV").Value = -50;
                    App.Call(main, "SetFlicker60Hz");
                    App.WaitFor(() => App.Logged("SetEVValue(-0.5)") && App.Logged("SetPowerlineLevel(2)"), "EV and flicker on the core");
                    Assert.Equal(sent, File.ReadAllLines(commands).Length);

                    camera.Kill();
                    settings["direct_mode_camera_address"] = "192.168.47.1";
                    App.Click(main, "LANToolStripMenuItem_Click");
                    // The script is dead and the address now points elsewhere, so the LAN item
                    // ends with the not-found message.
                    App.WaitFor(() => App.Get<Control>(main, "labelConnectionError").Text == "Cannot find camera", "the not-found error");
                });
            }
            finally
            {
                // The address is set back here even when an assertion above fails, because the
                // setting outlives the test.
                settings["direct_mode_camera_address"] = "192.168.47.1";
                if (!camera.HasExited) camera.Kill();
            }
        }
    }
}
