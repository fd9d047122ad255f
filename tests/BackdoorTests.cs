/*
 * Drives the Test options window through the App helpers: each test starts a fresh machine with
 * the backdoor flag in the registry, opens the window from the main form's menu, then types into
 * its text boxes or clicks its check boxes. Results are read from the log, where each expected
 * core call must appear as text. The first test also reads Custom config.json in App.AppData once
 * the main form has closed. The second test feeds empty, unparsable, too large and too small
 * values and a reversed range.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DalteLio.Tests
{
    /// <summary>
    /// J24 the Test options window.
    /// </summary>
    public class BackdoorTests
    {
        /// <summary>
        /// config_changes is a JSON fragment with a leading comma. The backdoor flag is written
        /// after the machine is prepared and before App.Start, and the menu item must be Available
        /// before its handler is clicked.
        /// </summary>
        static DalteLio Start_with_test_options(string config_changes = "")
        {
            App.NewMachineWithoutTutorial(config_changes);
            App.Registry().SetValue("enable_backdoor", 1);
            DalteLio main = App.Start();
            Assert.True(App.Get<ToolStripMenuItem>(main, "testOptionsToolStripMenuItem").Available);
            App.Click(main, "testOptionsToolStripMenuItem_Click");
            return main;
        }

        /// <summary>
        /// The text is applied by sending Return through the protected OnKeyDown, as pressing Enter
        /// in the box would; the resulting core call is then looked for in the log.
        /// </summary>
        static void Enter(Form backdoor, string box, string text)
        {
            TextBox control = App.Get<TextBox>(backdoor, box);
            control.Text = text;
            App.Call(control, "OnKeyDown", new KeyEventArgs(Keys.Return));
        }

        [Fact]
        public void Each_setting_reaches_the_core_the_saved_ones_are_kept_and_the_sources_and_labels_work()
        {
            App.Run(() =>
            {
                DalteLio main = Start_with_test_options(",\"default_display_mode\":6");
                Form backdoor = App.Open("FormBackdoor");
                Assert.Equal("33", App.Get<Label>(backdoor, "labelLatencyValue").Text);
                Assert.Equal("30", App.Get<Label>(backdoor, "labelInFPSValue").Text);
                Assert.Equal("30", App.Get<Label>(backdoor, "labelOutFPSValue").Text);

                // Text box, text, the core call it makes, and the Custom config.json key it is saved under.
                App.Get<TextBox>(backdoor, "textBoxToleranceMax").Text = "70";
                // The maximum and split boxes get text without Return, yet their values appear in
                // other boxes' calls: SetStableROITolerance(30, 70) pairs the minimum with the 70
                // above, and SetROIGroupThreshold(60, 250) pairs the merge value with this 250.
                App.Get<TextBox>(backdoor, "textBoxsplit").Text = "250";
                // Each row holds the box, its text, the expected call and the saved key; a null
                // key means the value is not checked in the file under that key. The overlap row
                // is one of these: 40 is logged as 0.4 and checked separately under
                // detect_overlap_ratio.
                string[][] boxes =
                {
                    new[] { "textBoxToleranceMin", "30", "SetStableROITolerance(30, 70)", "stable_roi_min" },
                    new[] { "textBeamformingTime", "900", "SetBeamformingHightlightTime(900)", "beamforming_lasting_ms" },
                    new[] { "textBoxMinRectRatio", "300", "SetMinRectSideLength(300)", "min_rect_side_length" },
                    new[] { "textBoxROIWidthScale", "200", "SetFocusModeROIExtendPixel(200)", "auto_fit_rect_width_pixels" },
                    new[] { "textBoxAngleOffset", "90", "SetVoiceAngleOffset(90)", "DOA_offset" },
                    new[] { "textBoxSpeakerLastingTime", "2000", "SetSpeakerClearTime(2000)", "speaker_lasting_ms" },
                    new[] { "textToleranceAngle", "20", "SetAngleTolerance(20)", "beamforming_tolerance" },
                    new[] { "textBoxAutoDetectInterval", "1500", "EnableAutoDetect(True, 1500)", "detect_interval" },
                    new[] { "textBoxOverLapRatio", "40", "SetDetectResultOverlappingThreshold(0.4)", null },
                    new[] { "textBoxRemoveDetect", "5", "SetDetectDirtyThreshold(5)", "detect_remove_threshold" },
                    new[] { "textBoxEnlargeScaleLimit", "3", "SetEnlargeScaleLimit(3)", "max_stretch_ratio" },
                    new[] { "textBoxDetectConfThreshold", "0.7", "SetDetectConfThreshold(0.7)", "detect_conf_threshold" },
                    new[] { "textBoxThreshold", "4", "SetStatisticsVOAThreshold(4)", "statistics_doa_threshold" },
                    new[] { "textBoxMaxDetectRectSideLength", "700", "SetMaxDetectRectSideLength(700)", "max_detect_rect_side_length" },
                    new[] { "textBoxTransitionframe", "20", "SetTransitionAnimationFrameNumber(20)", "transition_frame_count" },
                    new[] { "textBoxPanWeight", "0.2", "SetAnimationUpdateWeight(0.2)", "video_pan_weight" },
                    new[] { "textBoxEnlargeFace", "1.5", "SetFaceEnlargeRatio(1.5)", "face_enlarge_ratio" },
                    new[] { "textBoxminsrcheight", "2", "SetMinSrcHeightScale(2)", "min_src_height_scale" },
                    new[] { "textBoxPullInterval", "30", "SetVADPullInterval(30)", null },
                    new[] { "textBoxmerge", "60", "SetROIGroupThreshold(60, 250)", null },
                    new[] { "textBoxWDR", "55", "SetWDRLevel(True, 200)", null },
                };
                foreach (string[] box in boxes)
                {
                    Enter(backdoor, box[0], box[1]);
                    Assert.True(App.Logged(box[2]), box[2]);
                }
                // Check box, the core call a click on it makes, and its key.
                string[][] checks =
                {
                    new[] { "checkBoxPullSource2", "SetVADPullSource(1)", "doa_pull_source", "1" },
                    new[] { "checkBoxTrackType1", "SetTrackerType(1)", "default_track_type", "1" },
                    new[] { "checkBoxSpeakerSizeL", "SetPipModePresenterSize(3)", "presentation_mode_presenter_size_level", "3" },
                    new[] { "checkBoxROIMerge", "EnableGridModeROIAutoMerge(False)", "grid_mode_roi_merge", "false" },
                    new[] { "checkBoxFlipAngle", "EnableFlipAngle(True)", "enable_flip_doa", "true" },
                    new[] { "checkBoxUseStatistics", "EnableStatisticsVOAInfo(True)", "enable_statistics_doa", "true" },
                    new[] { "checkBoxSpeakerAlwaysTrans", "SpeakerModeTransitionAlways(True)", "always_do_transition_in_speaker_mode", "true" },
                    new[] { "checkBoxEnableShowScale", "EnableShowScaleFactor(True)", null },
                    new[] { "checkBoxPrintDOALog", "EnableDOALog(True)", null },
                    new[] { "checkBoxForceEnableDOA", "EnableBeamforming(True)", null },
                    new[] { "checkBox360p", "SetDefaultRelayoutSize(640, 360)", null },
                };
                // Rows with a key hold the box, the call, the key and the expected JSON value.
                // Rows with a null key hold three entries and are skipped when the file is
                // checked, so their index 3 is never read. Each box gets exactly one click, so
                // each expected argument is the state that one click leaves.
                foreach (string[] check in checks)
                {
                    App.Call(App.Get<CheckBox>(backdoor, check[0]), "OnClick", EventArgs.Empty);
                    Assert.True(App.Logged(check[1]), check[1]);
                }

                // File source: a recorded stream chosen in the open dialog.
                string clip = Path.Combine(Path.GetTempPath(), "daltelio-test-" + Guid.NewGuid().ToString("N") + ".h264");
                // The clip path is unique through a GUID; the file is created empty, and its exact
                // path must reach ConnectToCameraLAN.
                File.WriteAllText(clip, "");
                // Registered before buttonOpenFile is clicked, since the dialog opens inside that
                // click.
                App.WhenShown("DialogForm", dialog =>
                {
                    Control[] controls = All(dialog);
                    // The exact-type test skips classes derived from ComboBox, and the DropDown
                    // style skips drop-down lists, leaving the editable box for the path; First
                    // throws, failing the test, if no such box is found.
                    controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = clip;
                    controls.OfType<Button>().First(b => b.Text == "Open").PerformClick();
                });
                App.Get<Button>(backdoor, "buttonOpenFile").PerformClick();
                Assert.True(App.Logged("ConnectToCameraLAN(" + clip + ", 8989)"));
                App.Pump(300);
                App.WaitFor(() => !App.Get<Control>(main, "panelConnectionError").Visible, "the file's video");
                // Log counts here and below cover the whole run since start, so each total
                // includes lines written before the new source was chosen.
                App.WaitFor(() => App.Log().Count(l => l.EndsWith("[core] SetDisplaymode(SpeakerMode)")) == 2, "the file's default mode");

                // External camera list: the USB cameras found at start; the new output size shows.
                ComboBox cameras = App.Get<ComboBox>(backdoor, "comboBoxChooseCam");
                // Selecting the first camera connects through ConnectToCameraUVC(0), and the size
                // labels then show the 640 by 360 set earlier by checkBox360p.
                Assert.Equal("Quatador 360 Camera", cameras.Items[0]);
                cameras.SelectedIndex = 0;
                App.WaitFor(() => App.Log().Count(l => l.EndsWith("[core] ConnectToCameraUVC(0)")) == 2, "the camera");
                App.WaitFor(() => App.Get<Label>(backdoor, "labelWidth").Text == "640" && App.Get<Label>(backdoor, "labelHeight").Text == "360", "the new output size");
                // The new camera fills the preset list again and starts in the default speaker mode,
                // not in single speaker mode.
                App.WaitFor(() => App.Log().Count(l => l.Contains("[core] SetDisplaymode(S")) == 3, "the camera's default mode");
                Assert.Equal(4, App.Get<ComboBox>(main, "customComboBoxPresets").Items.Count);
                Assert.EndsWith("SetDisplaymode(SpeakerMode)", App.Log().Last(l => l.Contains("SetDisplaymode")).Trim());

                App.Close(main);
                // The file is read only after App.Close, by which time the saved values are
                // expected to be in it.
                JObject config = JObject.Parse(File.ReadAllText(Path.Combine(App.AppData, "Custom config.json")));
                foreach (string[] box in boxes.Where(b => b[3] != null))
                {
                    // Each text is parsed as a double and compared to the saved number to three
                    // decimals, so "0.7" matches 0.7 and "900" matches an integer 900.
                    Assert.Equal(double.Parse(box[1]), (double)config[box[3]], 3);
                }
                // stable_roi_max holds the 70 typed without Return, and detect_overlap_ratio holds
                // the 40 that was entered, saved as 0.4.
                Assert.Equal(70, (int)config["stable_roi_max"]);
                Assert.Equal(0.4, (double)config["detect_overlap_ratio"], 3);
                foreach (string[] check in checks.Where(c => c[2] != null))
                {
                    // DeepEquals also compares token types, so an expected 1 or true matches only
                    // a saved integer or boolean, not a string.
                    Assert.True(JToken.DeepEquals(JToken.Parse(check[3]), config[check[2]]), check[2] + " is " + config[check[2]]);
                }
            });
        }

        /// <summary>
        /// Depth-first: each control is listed before its own children, at every nesting level.
        /// </summary>
        static Control[] All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c))).ToArray();
        }

        [Fact]
        public void The_text_boxes_fill_in_defaults_fall_back_on_bad_text_clamp_and_refuse_a_reversed_range()
        {
            App.Run(() =>
            {
                DalteLio main = Start_with_test_options();
                Form backdoor = App.Open("FormBackdoor");

                // The logged arguments show each rule: an empty interval gives 200, the unparsable
                // "often" gives 0, and 20000 is cut to 10000, which is also written back into the
                // box.
                Enter(backdoor, "textBoxAutoDetectInterval", "");
                Assert.True(App.Logged("EnableAutoDetect(True, 200)"));
                Enter(backdoor, "textBoxAutoDetectInterval", "often");
                Assert.True(App.Logged("EnableAutoDetect(True, 0)"));
                Enter(backdoor, "textBoxAutoDetectInterval", "20000");
                Assert.True(App.Logged("EnableAutoDetect(True, 10000)"));
                Assert.Equal("10000", App.Get<TextBox>(backdoor, "textBoxAutoDetectInterval").Text);
                // This box falls back differently: the unparsable "long" gives 10000, and 5 is
                // raised to 33.
                Enter(backdoor, "textBoxSpeakerLastingTime", "long");
                Assert.True(App.Logged("SetSpeakerClearTime(10000)"));
                Enter(backdoor, "textBoxSpeakerLastingTime", "5");
                Assert.True(App.Logged("SetSpeakerClearTime(33)"));

                // With the maximum at 40, a minimum of 5 is raised to 10, while 60 is refused: no
                // call with 60, 40 is made, and an Invalid parameter line naming both values is
                // logged instead.
                App.Get<TextBox>(backdoor, "textBoxToleranceMax").Text = "40";
                Enter(backdoor, "textBoxToleranceMin", "5");
                Assert.True(App.Logged("SetStableROITolerance(10, 40)"));
                Enter(backdoor, "textBoxToleranceMin", "60");
                Assert.False(App.Logged("SetStableROITolerance(60, 40)"));
                Assert.Contains(App.Log(), l => l.Contains("SetStableROITolerance Invalid parameter: 60, 40"));
            });
        }
    }
}
