/*
 * Drives the main form through the App reflection helpers and checks what reaches the core, the
 * sliders, the text boxes and the files and registry written at close. Start resets the machine
 * and returns the form that every other helper acts on, so it comes first in each test, inside
 * App.Run. It can also seed Presets.json before the form loads. Sliders are set directly, text
 * boxes go through their key handlers, and preset changes need a short pump so the selection
 * handler has run before the sliders are read.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using XComponent.SliderBar;
using Xunit;

namespace DalteLio.Tests
{
    /// <summary>
    /// J10 effects and J11 presets, and the rules they rest on: the limits of the text boxes, the
    /// clamping of preset values, the Custom preset.
    /// </summary>
    public class EffectsTests
    {
        /// <summary>
        /// Both helpers look a form field up by name at run time, so a renamed control fails here
        /// and not at compile time.
        /// </summary>
        static MACTrackBar Slider(DalteLio main, string name) { return App.Get<MACTrackBar>(main, name); }
        static string Text(DalteLio main, string name) { return App.Get<Control>(main, name).Text; }

        /// <summary>
        /// Setting the text alone applies nothing: the value is taken only when the key handler
        /// sees Return, so the handler is called with that key right after the text changes.
        /// </summary>
        static void Enter(DalteLio main, string box, string handler, string text)
        {
            App.Get<Control>(main, box).Text = text;
            App.Call(main, handler, null, new KeyEventArgs(Keys.Return));
        }

        static DalteLio Start(string presets = null)
        {
            App.NewMachineWithoutTutorial();
            // The file is written after the machine reset and before App.Start, so the form reads
            // these presets on its first load and not the ones the reset leaves.
            if (presets != null) File.WriteAllText(Path.Combine(App.AppData, "Presets.json"), presets);
            return App.Start();
        }

        [Fact]
        public void Effect_controls_reach_the_core_and_reset_puts_them_back()
        {
            App.Run(() =>
            {
                DalteLio main = Start();
                Slider(main, "trackBarLighting").Value = 40;
                Slider(main, "trackBar3DNR").Value = 45;
                Slider(main, "trackBarGamma").Value = 50;
                // The EV slider counts hundredths: 150 reaches the core as SetEVValue(1.5) and
                // shows as "1.50". Lighting 40 reaches it as the ratio 0.4.
                Slider(main, "trackBarEV").Value = 150;
                App.Call(main, "OnMouseDownButton50Hz", null, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                App.Click(main, "buttonImageMirror_Click");
                App.Click(main, "buttonProjection_Click");
                // EV and flicker reach the core later than the other effects, so the test waits
                // for them before it checks the rest of the log.
                App.WaitFor(() => App.Logged("SetEVValue(1.5)") && App.Logged("SetPowerlineLevel(1)"), "the queued EV and flicker");
                Assert.True(App.Logged("SetLightRatio(True, 0.4)") && App.Logged("SetDenoiseLevel(True, 2)") && App.Logged("SetGammaRatio(True, 0.7)"));
                Assert.True(App.Logged("EnableMirror(True)") && App.Logged("EnableYellowRectProjection(True)"));
                Assert.Equal(new[] { "40", "45", "50", "1.50" }, new[] { Text(main, "alphaBlendTextBoxLighting"), Text(main, "alphaBlendTextBox3DNR"), Text(main, "alphaBlendTextBoxGamma"), Text(main, "alphaBlendTextBoxEV") });

                App.Click(main, "buttonResetEffect_Click");
                Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { "trackBarLighting", "trackBar3DNR", "trackBarGamma", "trackBarEV" }.Select(s => Slider(main, s).Value));
                Assert.Equal(0, App.Get<int>(main, "m_currentFlickerSetting"));
                // The log keeps every call, so only the last SetLightRatio line is read: after
                // reset, lighting is turned off with ratio 0.
                Assert.EndsWith("SetLightRatio(False, 0)", App.Log().Last(l => l.Contains("SetLightRatio")).Trim());
            });
        }

        [Fact]
        public void Text_boxes_clamp_to_the_slider_ranges_and_read_bad_text_as_zero()
        {
            App.Run(() =>
            {
                DalteLio main = Start();
                // 2.5 is over the EV range. It is clamped to the slider's 200, and the box is
                // rewritten as "2.00" from the clamped value.
                Enter(main, "alphaBlendTextBoxEV", "OnEVTextBoxKeyDown", "2.5");
                Assert.Equal(200, Slider(main, "trackBarEV").Value);
                Assert.Equal("2.00", Text(main, "alphaBlendTextBoxEV"));
                // The lower end is clamped the same way: -7 gives -200.
                Enter(main, "alphaBlendTextBoxEV", "OnEVTextBoxKeyDown", "-7");
                Assert.Equal(-200, Slider(main, "trackBarEV").Value);
                // Lighting stops at 100 and 3DNR at 0. Every box rewrites its text from the
                // clamped slider value.
                Enter(main, "alphaBlendTextBoxLighting", "OnLightingTextBoxKeyDown", "150");
                Assert.Equal(100, Slider(main, "trackBarLighting").Value);
                Assert.Equal("100", Text(main, "alphaBlendTextBoxLighting"));
                Enter(main, "alphaBlendTextBox3DNR", "On3DNRTextBoxKeyDown", "-3");
                Assert.Equal(0, Slider(main, "trackBar3DNR").Value);
                // Text that does not parse, and empty text, read as 0, and the box then shows "0".
                Enter(main, "alphaBlendTextBoxGamma", "OnGammaTextBoxKeyDown", "abc");
                Assert.Equal(0, Slider(main, "trackBarGamma").Value);
                Enter(main, "alphaBlendTextBoxLighting", "OnLightingTextBoxKeyDown", "");
                Assert.Equal("0", Text(main, "alphaBlendTextBoxLighting"));
            });
        }

        [Fact]
        public void A_preset_applies_its_clamped_values_and_custom_keeps_yours()
        {
            App.Run(() =>
            {
                // Standard carries no values, and Loud carries three that are out of range: EV 5
                // becomes 200, lighting 250 becomes 100, and nr -9 becomes 0. Custom is the last
                // entry, index 2.
                DalteLio main = Start("[{\"name\":\"Standard\"},{\"name\":\"Loud\",\"ev_value\":5,\"lighting_value\":250,\"nr_value\":-9},{\"name\":\"Custom\"}]");
                ComboBox presets = App.Get<ComboBox>(main, "customComboBoxPresets");
                presets.SelectedIndex = 1;
                // The pump lets the selection-changed handler run before the sliders are read.
                App.Pump(100);
                Assert.Equal(new[] { 200, 100, 0 }, new[] { "trackBarEV", "trackBarLighting", "trackBar3DNR" }.Select(s => Slider(main, s).Value));

                Slider(main, "trackBarLighting").Value = 55;
                // Moving a slider by hand switches the list to Custom, index 2, and Custom keeps
                // the value 55.
                Assert.Equal(2, presets.SelectedIndex);
                presets.SelectedIndex = 0;
                App.Pump(100);
                // Standard has no lighting value, so choosing it sets lighting to 0. Going back to
                // Custom then brings back the 55 it kept.
                Assert.Equal(0, Slider(main, "trackBarLighting").Value);
                presets.SelectedIndex = 2;
                App.Pump(100);
                Assert.Equal(55, Slider(main, "trackBarLighting").Value);

                App.Close(main);
                // Closing writes the Custom values into the last entry of Presets.json and stores
                // the chosen index under focus_preset_id in the registry.
                Assert.Equal(55, (int)JArray.Parse(File.ReadAllText(Path.Combine(App.AppData, "Presets.json"))).Last["lighting_value"]);
                Assert.Equal(2, App.Registry().GetValue("focus_preset_id"));

                // The next start shows the Custom values it applies, and keeps them at exit.
                main = App.Start();
                Assert.Equal(55, Slider(main, "trackBarLighting").Value);
                App.Close(main);
                Assert.Equal(55, (int)JArray.Parse(File.ReadAllText(Path.Combine(App.AppData, "Presets.json"))).Last["lighting_value"]);
            });
        }
    }
}
