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
        [Fact]
        public void A_saved_room_comes_back_with_load_configuration()
        {
            App.Run(() =>
            {
                App.NewMachineWithoutTutorial(",\"default_auto_detect\":false");
                DalteLio main = App.Start();
                IVCCoreService core = App.Core(main);
                App.Drag(App.EditWindow(main), App.InWindow(main, 1000, 100), App.InWindow(main, 1500, 700));
                core.SetExistIgnoreRect(2500, 100, 500, 500);
                App.Click(main, "buttonImageMirror_Click");
                App.Click(main, "buttonGridMode_Click");
                App.Get<ComboBox>(main, "customComboBoxPresets").SelectedIndex = 1;

                App.WhenShown("FormSaveROIs", dialog =>
                {
                    App.Get<ComboBox>(dialog, "customComboBoxROIs").SelectedIndex = 1;
                    App.Get<Button>(dialog, "roundedButtonSave").PerformClick();
                });
                App.Click(main, "SaveROItoolStripMenuItem_Click");
                App.WaitFor(() => App.Open("FormSaveROIs") == null && App.Log().Any(l => l.Contains("SaveROISanpshot")), "the saved room");
                App.Pump(300);
                App.Close(main);
                JObject config = JObject.Parse(File.ReadAllText(Path.Combine(App.AppData, "Custom config.json")));
                Assert.Equal(4, (int)config["roi_record2_displaymode"]);
                Assert.True((bool)config["roi_record2_mirror"]);
                Assert.Equal(1, ((JArray)config["roi_record2"]).Count);

                main = App.Start();
                core = App.Core(main);
                App.Click(main, "removeAllROIsToolStripMenuItem_Click");
                App.WhenShown("FormLoadROIs", dialog =>
                {
                    App.Get<ComboBox>(dialog, "customComboBoxROIs").SelectedIndex = 2;
                    App.Get<Button>(dialog, "roundedButtonLoad").PerformClick();
                });
                App.Click(main, "loadConfigurationToolStripMenuItem_Click");
                Assert.Equal(4, App.Get<int>(main, "m_currentDisplaymode"));
                Assert.True(App.Get<bool>(main, "m_enable_mirror"));
                Assert.Equal(1, core.GetRectsCount());
                Assert.Equal(1, core.GetIgnoreRectsCount());
                int x = 0, y = 0, w = 0, h = 0;
                core.GetRectParam(0, ref x, ref y, ref w, ref h);
                Assert.InRange(w, 400, 600);
            });
        }
    }
}
