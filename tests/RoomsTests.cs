/*
 * Saves rooms through the save dialog, then checks that they come back after a restart and through
 * the load dialog. It compares the config file, the snapshot image, the core's rects, the display
 * mode, mirror and preset. Param reads the first ROI or ignore rect from the core, and AssertNear
 * compares them within two pixels. Each dialog handler is registered with WhenShown before the
 * menu click that opens the dialog, because the dialog is modal and the click only returns once it
 * closes.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DalteLio.Tests
{
    /// <summary>
    /// J12 save configuration and J13 load configuration (rooms).
    /// </summary>
    public class RoomsTests
    {
        /// <summary>
        /// Rect 0 is always read: either the ignore area or the ROI, as the flag chooses.
        /// </summary>
        static Rectangle Param(IVCCoreService core, bool ignore)
        {
            int x = 0, y = 0, w = 0, h = 0;
            if (ignore) core.GetIgnoreRectParam(0, ref x, ref y, ref w, ref h);
            else core.GetRectParam(0, ref x, ref y, ref w, ref h);
            return new Rectangle(x, y, w, h);
        }

        /// <summary>
        /// The values come back after a save and a reload, so a small difference is allowed. Height
        /// is not compared.
        /// </summary>
        static void AssertNear(Rectangle expected, Rectangle actual)
        {
            Assert.InRange(actual.X, expected.X - 2, expected.X + 2);
            Assert.InRange(actual.Y, expected.Y - 2, expected.Y + 2);
            Assert.InRange(actual.Width, expected.Width - 2, expected.Width + 2);
        }

        [Fact]
        public void A_saved_room_comes_back_at_start_and_with_load_configuration()
        {
            App.Run(() =>
            {
                // The extra JSON is added to the new machine's config. It turns auto detect off,
                // so the only ROI is the one drawn below.
                App.NewMachineWithoutTutorial(",\"default_auto_detect\":false");
                DalteLio main = App.Start();
                IVCCoreService core = App.Core(main);
                Control window = App.EditWindow(main);
                // A drag in the edit window draws the ROI, given in panorama coordinates that
                // InWindow maps into the window.
                App.Drag(window, App.InWindow(main, 1000, 100), App.InWindow(main, 1500, 700));
                core.SetExistIgnoreRect(2500, 100, 500, 500);
                Rectangle rect = Param(core, false), area = Param(core, true);
                // Room 1 keeps the base position at 0.
                App.WhenShown("FormSaveROIs", dialog => App.Get<Button>(dialog, "roundedButtonSave").PerformClick());
                App.Click(main, "SaveROItoolStripMenuItem_Click");
                // The panorama is dragged to the right, so the base position turns backwards.
                App.Click(main, "roundedButtonEditBasePosition_Click");
                // This drags the panorama 60 pixels to the right inside the base position editor,
                // and OK confirms it.
                App.Drag(window, new Point(100, 50), new Point(160, 50));
                App.Click(main, "roundedButtonOK_Click");
                App.Click(main, "buttonImageMirror_Click");
                App.Click(main, "buttonSpeakerMode_Click");
                App.Get<ComboBox>(main, "customComboBoxPresets").SelectedIndex = 1;

                App.WhenShown("FormSaveROIs", dialog =>
                {
                    // Index 1 in the save dialog is room 2, as the roi_record2 keys checked below
                    // show.
                    App.Get<ComboBox>(dialog, "customComboBoxROIs").SelectedIndex = 1;
                    App.Get<Button>(dialog, "roundedButtonSave").PerformClick();
                });
                App.Click(main, "SaveROItoolStripMenuItem_Click");
                // The name SaveROISanpshot is matched exactly as it appears in the log.
                App.WaitFor(() => App.Open("FormSaveROIs") == null && App.Log().Any(l => l.Contains("SaveROISanpshot")), "the saved room");
                App.Pump(300);
                App.Close(main);
                JObject config = JObject.Parse(File.ReadAllText(Path.Combine(App.AppData, "Custom config.json")));
                // Speaker mode is stored as display mode 6.
                Assert.Equal(6, (int)config["roi_record2_displaymode"]);
                Assert.True((bool)config["roi_record2_mirror"]);
                Assert.Equal(1, ((JArray)config["roi_record2"]).Count);
                Assert.True(File.Exists(Path.Combine(App.AppData, "saved_snapshot2.jpg")));

                // The room comes back at the next start, in speaker mode (not single speaker),
                // with its preset, and its rects where they were drawn.
                main = App.Start();
                core = App.Core(main);
                // The room is applied some time after start, so the test waits until the core
                // holds the ignore rect.
                App.WaitFor(() => core.GetIgnoreRectsCount() == 1, "the room");
                Assert.EndsWith("SetDisplaymode(SpeakerMode)", App.Log().Last(l => l.Contains("SetDisplaymode")).Trim());
                Assert.Equal(1, App.Get<ComboBox>(main, "customComboBoxPresets").SelectedIndex);
                AssertNear(rect, Param(core, false));
                AssertNear(area, Param(core, true));

                // Removing every ROI and changing to compose mode first means that only loading
                // the room can bring them back.
                App.Click(main, "removeAllROIsToolStripMenuItem_Click");
                App.Click(main, "buttonComposeMode_Click");
                bool picture = false;
                App.WhenShown("FormLoadROIs", dialog =>
                {
                    // In the load dialog, index 2 brings back what the save dialog saved at index
                    // 1, as the checks below show. The snapshot is read inside the handler, while
                    // the dialog is still open.
                    App.Get<ComboBox>(dialog, "customComboBoxROIs").SelectedIndex = 2;
                    picture = App.Get<Image>(dialog, "_roi_snapshot") != null;
                    App.Get<Button>(dialog, "roundedButtonLoad").PerformClick();
                });
                App.Click(main, "loadConfigurationToolStripMenuItem_Click");
                Assert.True(picture);
                Assert.Equal(6, App.Get<int>(main, "m_currentDisplaymode"));
                Assert.True(App.Get<bool>(main, "m_enable_mirror"));
                Assert.Equal(1, App.Get<ComboBox>(main, "customComboBoxPresets").SelectedIndex);
                Assert.Equal(1, core.GetRectsCount());
                AssertNear(rect, Param(core, false));
                AssertNear(area, Param(core, true));

                // Room 1 comes back at base position 0, not one whole turn.
                App.WhenShown("FormLoadROIs", dialog =>
                {
                    // Index 1 here is room 1, which was saved before the base position was moved.
                    App.Get<ComboBox>(dialog, "customComboBoxROIs").SelectedIndex = 1;
                    App.Get<Button>(dialog, "roundedButtonLoad").PerformClick();
                });
                App.Click(main, "loadConfigurationToolStripMenuItem_Click");
                // Only the last offset logged counts. It must be 0, not one whole turn.
                Assert.EndsWith("SetNewBasePositionOffset(0)", App.Log().Last(l => l.Contains("SetNewBasePositionOffset")).Trim());
            });
        }
    }
}
