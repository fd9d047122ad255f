/*
 * Checks the main window's language, about box, render error notice, simple UI and navigator, tray
 * and window chrome by starting DalteLio inside App.Run and invoking its private event handlers by
 * name through App.Click or App.Call. Dialogs are handled either by callbacks registered with
 * App.WhenShown before the action that opens them, or fetched afterwards with App.Open. Several
 * tests close and start again in one run, so the second start shows what the first kept. The tray
 * and chrome tests call App.WaitForOnlineChecks before the window is ended.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace DalteLio.Tests
{
    /// <summary>
    /// J14 language, J15 about, J20 render error notice, J21 simple UI and navigator, J22 system
    /// tray, J23 window chrome.
    /// </summary>
    public class WindowTests
    {
        [Fact]
        public void A_chosen_language_changes_the_texts_and_is_kept_for_the_next_start()
        {
            App.Run(() =>
            {
                App.NewMachineWithoutTutorial();
                DalteLio main = App.Start();
                // Registered before the menu click that opens the dialog; the callback picks the
                // traditional Chinese entry and confirms with OK.
                App.WhenShown("FormLanguage", dialog =>
                {
                    ComboBox languages = App.Get<ComboBox>(dialog, "customComboBoxSetting");
                    languages.SelectedIndex = languages.Items.IndexOf("中文(繁體)");
                    App.Call(dialog, "roundedButtonOK_Click", dialog, System.EventArgs.Empty);
                });
                App.Click(main, "languageToolStripMenuItem_Click");
                // The menu and preset texts are now translated, and zh-TW is stored under
                // culture_name.
                Assert.Equal("編輯", App.Get<ToolStripMenuItem>(main, "EditToolStripMenuItem").Text);
                Assert.Equal("標準", App.Get<ComboBox>(main, "customComboBoxPresets").Items[0]);
                Assert.Equal("zh-TW", App.Registry().GetValue("culture_name"));
                App.Close(main);

                // The restart reads the kept culture, so the menu is translated again without the
                // dialog.
                main = App.Start();
                Assert.Equal("編輯", App.Get<ToolStripMenuItem>(main, "EditToolStripMenuItem").Text);
            });
        }

        [Fact]
        public void About_shows_the_version_and_the_camera_name_and_firmware()
        {
            App.Run(() =>
            {
                App.NewMachineWithoutTutorial();
                DalteLio main = App.Start();
                App.Click(main, "aboutToolStripMenuItem1_Click");
                Form about = App.Open("FormAbout");
                // The version label is built from Application.ProductVersion; the firmware label
                // must be visible and name the camera with its firmware.
                Assert.Equal("Version: " + Application.ProductVersion, App.Get<Label>(about, "labelVersion").Text);
                Assert.Equal("Quatador 360 Camera 1.0.0", App.Get<Label>(about, "labelFWVersion").Text);
                Assert.True(App.Get<Label>(about, "labelFWVersion").Visible);
            });
        }

        [Fact]
        public void The_render_error_notice_closes_the_program_on_OK()
        {
            App.Run(() =>
            {
                App.NewMachineWithoutTutorial();
                // Inserting renderer_error before the "faces" key adds it to the camera JSON.
                App.SetCameras(App.Camera.Replace("\"faces\"", "\"renderer_error\":true,\"faces\""));
                bool shown = false;
                // Presses OK on the notice as soon as it appears; shown records that it did.
                App.WhenShown("FormRenderErrorNotify", notice =>
                {
                    shown = true;
                    App.Get<Button>(notice, "roundedButtonOK").PerformClick();
                });
                DalteLio main = App.Start(false);
                // OK disposes the main window, and last_run_properly is still set to 1 on this
                // path.
                App.WaitFor(() => main.IsDisposed, "the program to close");
                Assert.True(shown);
                Assert.Equal(1, App.Registry().GetValue("last_run_properly"));
            });
        }

        [Fact]
        public void Simple_UI_and_the_navigator_switch_and_come_back()
        {
            App.Run(() =>
            {
                App.NewMachineWithoutTutorial();
                DalteLio main = App.Start();
                // Each click toggles m_is_simple_UI, first on and then off.
                App.Click(main, "pictureBoxSimpleUI_Click");
                Assert.True(App.Get<bool>(main, "m_is_simple_UI"));
                App.Click(main, "pictureBoxSimpleUI_Click");
                Assert.False(App.Get<bool>(main, "m_is_simple_UI"));

                FormNavigator navigator = App.Get<FormNavigator>(main, "m_form_navigator");
                Control container = App.Get<Control>(main, "panelNavigatorContainer");
                // Split enlarges the navigator and moves it from panelNavigatorContainer into
                // panelMainLower.
                navigator.buttonSplit_Click(null, System.EventArgs.Empty);
                Assert.True(navigator.IsLargeNavigator());
                Assert.Same(App.Get<Control>(main, "panelMainLower"), navigator.Parent);
                // The navigator's video window follows it into the large size.
                Control video = App.Get<Control>(App.Get<NativeWindow>(navigator, "m_DisplayWindowCreator"), "window");
                Assert.True(video.Visible);
                Assert.Equal(navigator.Width, video.Width);
                // A click on its header leaves the large navigator as it is.
                int height = container.Height;
                // In the large state a header click must not change the container height.
                App.Call(navigator, "panelNavigator_Click", null, System.EventArgs.Empty);
                Assert.Equal(height, container.Height);
                // Closed while large, it docks, and expanding shows the docked display.
                navigator.Close();
                App.Call(navigator, "buttonHideDisplay_Click", null, System.EventArgs.Empty);
                Assert.Equal(191, container.Height);
                Assert.Equal(161, App.Get<Control>(navigator, "panelDisplayWindow").Height);
                Assert.Equal(190, navigator.Height);
                // Two split clicks leave the navigator small and back in its container, with the
                // hide button within 10 pixels of its right edge.
                navigator.buttonSplit_Click(null, System.EventArgs.Empty);
                navigator.buttonSplit_Click(null, System.EventArgs.Empty);
                Assert.False(navigator.IsLargeNavigator());
                Assert.Same(container, navigator.Parent);
                Assert.InRange(App.Get<Control>(navigator, "buttonHideDisplay").Right, navigator.Width - 10, navigator.Width);
                // Hide-display toggles the container between 30 and 191; 191 minus 30 equals the
                // 161 of the display panel.
                App.Call(navigator, "buttonHideDisplay_Click", null, System.EventArgs.Empty);
                Assert.Equal(30, container.Height);
                App.Call(navigator, "buttonHideDisplay_Click", null, System.EventArgs.Empty);
                Assert.Equal(191, container.Height);
                App.Close(main);

                // A running virtual camera driver puts the window into simple UI by itself.
                App.SetCameras(App.Camera.Replace("\"faces\"", "\"virtual_driver_running\":true,\"faces\""));
                main = App.Start();
                // Polled rather than asserted at once, because the switch to simple UI is awaited
                // after Start.
                App.WaitFor(() => App.Get<bool>(main, "m_is_simple_UI"), "simple UI");
            });
        }

        [Fact]
        public void The_tray_hides_and_restores_the_window_and_Exit_ends_it()
        {
            App.Run(() =>
            {
                // With Enable_system_tray on, Close hides the window instead of disposing it;
                // Pump(200) lets the close be processed before the checks.
                App.NewMachineWithoutTutorial(",\"Enable_system_tray\":true");
                DalteLio main = App.Start();
                main.Close();
                App.Pump(200);
                Assert.False(main.IsDisposed);
                Assert.False(main.Visible);
                // Restore shows the window again, and only Exit disposes it.
                App.Click(main, "restorToolStripMenuItem_Click");
                Assert.True(main.Visible);
                App.WaitForOnlineChecks();
                App.Click(main, "exitToolStripMenuItem_Click");
                Assert.True(main.IsDisposed);
            });
        }

        [Fact]
        public void The_window_moves_resizes_maximizes_collapses_a_section_and_closes()
        {
            App.Run(() =>
            {
                App.NewMachineWithoutTutorial();
                // The start reads the stored width and height, giving a Normal window of 1000 by
                // 700.
                App.Registry().SetValue("main_form_width", 1000);
                App.Registry().SetValue("main_form_height", 700);
                DalteLio main = App.Start();
                Assert.Equal(FormWindowState.Normal, main.WindowState);
                Assert.Equal(new Size(1000, 700), main.Size);

                Point location = main.Location;
                Control caption = App.Get<Control>(main, "panelCaption");
                // Down at (100,10) and moving to (150,30) on the caption moves the window by 50
                // and 20.
                App.Call(main, "OnPanelCaptionMouseDown", caption, new MouseEventArgs(MouseButtons.Left, 1, 100, 10, 0));
                App.Call(main, "OnPanelCaptionMouseMove", caption, new MouseEventArgs(MouseButtons.Left, 0, 150, 30, 0));
                Assert.Equal(new Point(location.X + 50, location.Y + 20), main.Location);

                Control corner = App.Get<Control>(main, "panelRBcorner");
                // Down at (5,5), then a move to (105,65), is a drag of 100 by 60, so 1000 by 700
                // becomes 1100 by 760.
                App.Call(main, "OnMouseDownRBcorner", corner, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                App.Pump(50);
                App.Call(main, "OnMouseMoveRBcorner", corner, new MouseEventArgs(MouseButtons.Left, 0, 105, 65, 0));
                // The corner moved with the window, so the button comes up where it went down.
                App.Call(main, "OnMouseUpRBcorner", corner, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                Assert.Equal(new Size(1100, 760), main.Size);
                // The panels follow the window: the close button stays at its right edge.
                Control close = App.Get<Control>(main, "pictureBoxClose");
                // The close button's parent spans the whole client width, and the button sits
                // within 40 pixels of its right edge.
                Assert.Equal(main.ClientSize.Width, close.Parent.Width);
                Assert.InRange(close.Right, main.ClientSize.Width - 40, main.ClientSize.Width);

                Control effects = App.Get<Control>(main, "panelEffectContent");
                // Each click toggles the effect panel, hiding and then showing it.
                App.Click(main, "buttonLessEffect_Click");
                Assert.False(effects.Visible);
                App.Click(main, "buttonLessEffect_Click");
                Assert.True(effects.Visible);

                // Minimize and maximize go through the window manager that test.sh runs.
                App.Click(main, "pictureBoxMinimize_Click");
                App.WaitFor(() => main.WindowState == FormWindowState.Minimized, "the window to minimize");
                // Back to Normal, the window must regain the 1100 by 760 from the resize.
                main.WindowState = FormWindowState.Normal;
                App.WaitFor(() => main.Size == new Size(1100, 760), "the window to come back");
                App.Click(main, "pictureBoxMaximize_Click");
                // Maximizing fills the working area of the window's screen.
                App.WaitFor(() => main.Size == Screen.FromControl(main).WorkingArea.Size, "the window to maximize");

                App.WaitForOnlineChecks();
                // Without the tray setting, the close button disposes the window.
                App.Click(main, "pictureBoxClose_Click");
                Assert.True(main.IsDisposed);
            });
        }
    }
}
