/*
 * Drives the main form through the App helpers to check display modes, field of view and base
 * position, protected areas, auto detection and tracking, and rect editing. Each test prepares a
 * fresh machine, sometimes with a JSON config fragment, then starts the app. It calls event
 * handlers by name and sends mouse drags and keys to the edit window. It then reads private fields
 * through App.Get, the core through App.Core, the creator's editing mode, and the core calls
 * written to the log.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DalteLio.Tests
{
    /// <summary>
    /// J5 display modes, J6 FOV and base position, J7 protected areas, J8 auto detect and
    /// tracking, J9 rects in the edit window.
    /// </summary>
    public class EditingTests
    {
        /// <summary>
        /// Last throws when no log line holds the call, which fails the test instead of returning
        /// null.
        /// </summary>
        static string LastLine(string call) { return App.Log().Last(l => l.Contains("[core] " + call)); }

        /// <summary>
        /// Reads the manual focus rect through four ref outputs and packs them into a Rectangle, so
        /// moves can be compared on whole rects.
        /// </summary>
        static Rectangle Fixed(DalteLio main)
        {
            int x = 0, y = 0, w = 0, h = 0;
            main.GetFocusModeManualRect(ref x, ref y, ref w, ref h);
            return new Rectangle(x, y, w, h);
        }

        [Fact]
        public void Each_mode_button_selects_its_mode_and_a_disabled_mode_is_not_offered()
        {
            App.Run(() =>
            {
                // This fragment turns grid_mode off and multi_pip_mode on; the enabled list must
                // then lack 4 and hold 9, the value the MultiPIP button sets below.
                App.NewMachineWithoutTutorial(",\"grid_mode\":false,\"multi_pip_mode\":true");
                DalteLio main = App.Start();
                Assert.DoesNotContain(4, App.Get<List<int>>(main, "m_enabled_display_mode_list"));
                Assert.Contains(9, App.Get<List<int>>(main, "m_enabled_display_mode_list"));

                // Each tuple holds the click handler, the expected m_currentDisplaymode, the mode
                // name in the logged SetDisplaymode call, and the creator's editing mode. For
                // example, the Focus button must give 1, SetDisplaymode(FocusMode) and editing
                // mode 2. Compose comes last, so the form ends in editing mode 0.
                foreach (var mode in new[] { ("buttonFocusMode_Click", 1, "FocusMode", 2), ("buttonPipMode_Click", 5, "PIPMode", 0),
                                             ("buttonTopdownMode_Click", 7, "TopdownMode", 4), ("buttonMultiPIPMode_Click", 9, "MultiPIPMode", 0),
                                             ("buttonComposeMode_Click", 0, "ComposeMode", 0) })
                {
                    App.Click(main, mode.Item1);
                    Assert.Equal(mode.Item2, App.Get<int>(main, "m_currentDisplaymode"));
                    Assert.EndsWith("SetDisplaymode(" + mode.Item3 + ")", LastLine("SetDisplaymode").Trim());
                    Assert.Equal(mode.Item4, App.Creator(main).GetEditngMode());
                }

                // The core runs OpenCL, so focus mode offers the projection switch.
                App.Click(main, "buttonFocusMode_Click");
                Assert.True(App.Get<Control>(main, "buttonProjection").Visible);
                App.Click(main, "buttonProjection_Click");
                Assert.True(App.Logged("EnableYellowRectProjection(True)"));
            });
        }

        [Fact]
        public void Fov_buttons_reach_the_camera_and_a_base_position_drag_is_kept_by_ok_and_undone_by_cancel()
        {
            App.Run(() =>
            {
                App.NewMachineWithoutTutorial();
                // Replace inserts the extra keys before every closing brace of App.Camera, so this
                // works only while that text holds one flat object.
                App.SetCameras(App.Camera.Replace("}", ",\"fov_360\":false,\"vertical_fov_adjustable\":true}"));
                DalteLio main = App.Start();
                Assert.True(App.Get<Control>(main, "roundedButtonFOV3").Visible);
                App.Click(main, "roundedButtonFOV3_Click");
                Assert.EndsWith("SetCameraVerticalFOV(-256)", LastLine("SetCameraVerticalFOV").Trim());
                App.Close(main);

                App.SetCameras(App.Camera.Replace("}", ",\"vertical_fov_adjustable\":true}"));
                main = App.Start();
                Control window = App.EditWindow(main);
                App.Click(main, "roundedButtonEditBasePosition_Click");
                // Base position editing is editing mode 1; Cancel puts both the offset and the
                // mode back to 0.
                Assert.Equal(1, App.Creator(main).GetEditngMode());
                // The FOV1 button's place is kept so the next entry can check that a cancelled
                // edit left it where it was.
                Point fov = App.Get<Control>(main, "roundedButtonFOV1").Location;
                App.Drag(window, new Point(100, 50), new Point(160, 50));
                Assert.NotEqual(0, App.Core(main).GetNewBasePositionOffset());
                App.Click(main, "roundedButtonCancel_Click");
                Assert.Equal(0, App.Core(main).GetNewBasePositionOffset());
                Assert.Equal(0, App.Creator(main).GetEditngMode());

                App.Click(main, "roundedButtonEditBasePosition_Click");
                Assert.Equal(fov, App.Get<Control>(main, "roundedButtonFOV1").Location);
                App.Drag(window, new Point(100, 50), new Point(160, 50));
                // The offset is read before OK and compared after it, so OK must keep the dragged
                // value, where Cancel above reset it to 0.
                int offset = App.Core(main).GetNewBasePositionOffset();
                App.Click(main, "roundedButtonOK_Click");
                Assert.NotEqual(0, offset);
                Assert.Equal(offset, App.Core(main).GetNewBasePositionOffset());

                // A drag goes on from the picture's place after Cancel, and after the mirror
                // turns the picture: 10 px move the offset by 10 px of the frame, the way the
                // picture is shown.
                App.Click(main, "roundedButtonEditBasePosition_Click");
                App.Drag(window, new Point(100, 50), new Point(160, 50));
                App.Click(main, "roundedButtonCancel_Click");
                // The first pass runs before the mirror and expects a rightward drag to lower the
                // offset; after buttonImageMirror_Click the same drag must raise it. ratio turns
                // window pixels into pixels of a 3840-wide frame. With a 1280-pixel client area it
                // is 3, so a 10-pixel drag must move the offset by 25 to 35; the 9-to-11 span and
                // the extra 2 allow for rounding. The offset is updated each pass, so the second
                // pass measures from the first one's result.
                foreach (int side in new[] { -1, 1 })
                {
                    App.Click(main, "roundedButtonEditBasePosition_Click");
                    float ratio = 3840f / window.ClientSize.Width;
                    App.Drag(window, new Point(100, 50), new Point(110, 50));
                    Assert.InRange(side * (App.Core(main).GetNewBasePositionOffset() - offset), 9 * ratio - 2, 11 * ratio + 2);
                    offset = App.Core(main).GetNewBasePositionOffset();
                    App.Click(main, "roundedButtonOK_Click");
                    App.Click(main, "buttonImageMirror_Click");
                }
            });
        }

        [Fact]
        public void Protected_areas_are_drawn_kept_or_dropped_shown_and_made_from_a_rect()
        {
            App.Run(() =>
            {
                // Auto detection is off, so only the rects drawn by the test exist.
                App.NewMachineWithoutTutorial(",\"default_auto_detect\":false");
                DalteLio main = App.Start();
                Control window = App.EditWindow(main);
                Assert.False(App.Get<Control>(main, "pictureBoxShowProtectedArea").Visible);

                App.Click(main, "buttonIgnoreArea_Click");
                // The OK button's place is kept to check that it appears at the same spot the next
                // time protected area editing starts.
                Point ok = App.Get<Control>(main, "roundedButtonOK").Location;
                App.Drag(window, App.InWindow(main, 100, 100), App.InWindow(main, 700, 700));
                App.Click(main, "roundedButtonOK_Click");
                // OK turns the drawn area into one ignore rect; the picture box that shows
                // protected areas is checked only after 200 ms of pumped messages.
                Assert.Equal(1, App.Core(main).GetIgnoreRectsCount());
                App.Pump(200);
                Assert.True(App.Get<Control>(main, "pictureBoxShowProtectedArea").Visible);

                // Clicking the picture box turns drawing of the areas off.
                App.Click(main, "pictureBoxShowProtectedArea_Click");
                Assert.EndsWith("DrawIgnoreRect(False)", LastLine("DrawIgnoreRect").Trim());

                App.Click(main, "buttonIgnoreArea_Click");
                Assert.Equal(ok, App.Get<Control>(main, "roundedButtonOK").Location);
                // An area drawn and then cancelled is not kept, so the count stays at 1.
                App.Drag(window, App.InWindow(main, 1000, 100), App.InWindow(main, 1600, 700));
                App.Click(main, "roundedButtonCancel_Click");
                Assert.Equal(1, App.Core(main).GetIgnoreRectsCount());

                // Outside protected area editing, a drag draws an ordinary rect; the protect area
                // item on its right-click menu turns it into a protected area, giving one more
                // ignore rect and one fewer rect.
                App.Drag(window, App.InWindow(main, 2000, 100), App.InWindow(main, 2600, 700));
                int rects = App.Core(main).GetRectsCount();
                App.Mouse(window, "MouseDown", MouseButtons.Right, App.InWindow(main, 2300, 400));
                App.Click(main, "toolStripMenuItemProtectarea_Click");
                Assert.Equal(2, App.Core(main).GetIgnoreRectsCount());
                Assert.Equal(rects - 1, App.Core(main).GetRectsCount());
            });
        }

        [Fact]
        public void Auto_detect_finds_the_faces_outside_protected_areas_and_auto_tracking_tracks_them()
        {
            App.Run(() =>
            {
                App.NewMachineWithoutTutorial();
                DalteLio main = App.Start();
                App.WaitFor(() => App.Core(main).GetRectsCount() == 2, "the detected faces");
                // The auto tracking picture box must not overlap the protected area button.
                Assert.False(App.Get<Control>(main, "pictureBoxAutoTracking").Bounds.IntersectsWith(App.Get<Control>(main, "buttonIgnoreArea").Bounds));

                // Once auto tracking is on, the face at 600, 400 must lie in a rect that is both
                // tracked and detected, which FindRectOnSubWindow reports through its ref outputs.
                App.Click(main, "pictureBoxAutoTracking_Click");
                bool tracked = false, detected = false;
                int idx = -1;
                Point face = App.InWindow(main, 600, 400);
                Assert.True(main.FindRectOnSubWindow(face.X, face.Y, ref tracked, ref detected, ref idx));
                Assert.True(tracked && detected);

                // Turning auto detection off logs False with interval 500. Clearing all rects and
                // then setting a protected area 400 wide from x 1600 leaves just one of the two
                // faces for body detection to find.
                App.Click(main, "buttonAutoDetect_Click");
                Assert.EndsWith("EnableAutoDetect(False, 500)", LastLine("EnableAutoDetect").Trim());
                App.Click(main, "removeAllROIsToolStripMenuItem_Click");
                App.Core(main).SetExistIgnoreRect(1600, 0, 400, 960);
                App.Click(main, "detectBodyToolStripMenuItem_Click");
                App.WaitFor(() => App.Core(main).GetRectsCount() == 1, "the face outside the protected area");
            });
        }

        [Fact]
        public void Rects_are_drawn_and_edited_from_their_menus_the_mouse_and_the_keys()
        {
            App.Run(() =>
            {
                App.NewMachineWithoutTutorial(",\"default_auto_detect\":false");
                DalteLio main = App.Start();
                Control window = App.EditWindow(main);
                IVCCoreService core = App.Core(main);

                // A right-click inside the drawn rect opens the rect menu, and one on empty space
                // opens the global menu, whose remove-all item clears every rect.
                App.Drag(window, App.InWindow(main, 1000, 100), App.InWindow(main, 1500, 700));
                Assert.Equal(1, core.GetRectsCount());
                App.Mouse(window, "MouseDown", MouseButtons.Right, App.InWindow(main, 1200, 400));
                Assert.True(App.Get<ContextMenuStrip>(main, "rectContextMenu").Visible);
                App.Click(main, "pinToolStripMenuItem_Click");
                Assert.True(core.IsRectPinned(0));
                App.Click(main, "autoTrackingToolStripMenuItem_Click");
                App.Mouse(window, "MouseDown", MouseButtons.Right, App.InWindow(main, 3000, 400));
                Assert.True(App.Get<ContextMenuStrip>(main, "globalContextMenu").Visible);
                App.Click(main, "removeAllROIsToolStripMenuItem_Click");
                Assert.Equal(0, core.GetRectsCount());

                App.Drag(window, App.InWindow(main, 1000, 100), App.InWindow(main, 1500, 700));
                // A double-click with a click count of 2 inside a rect enters editing mode 3, in
                // which the Right key moves the rect 5 to the right.
                App.Mouse(window, "MouseDoubleClick", MouseButtons.Left, App.InWindow(main, 1200, 400), 2);
                Assert.Equal(3, App.Creator(main).GetEditngMode());
                int x = 0, y = 0, w = 0, h = 0;
                main.GetTransformingRect(ref x, ref y, ref w, ref h);
                App.Key(main, Keys.Right);
                int x2 = 0;
                main.GetTransformingRect(ref x2, ref y, ref w, ref h);
                Assert.Equal(x + 5, x2);
                // A right-click on empty space ends the transform, and a new rect can be drawn.
                App.Mouse(window, "MouseDown", MouseButtons.Right, App.InWindow(main, 3000, 400));
                // The global menu opened by the right-click is closed before the next drag.
                App.Get<ContextMenuStrip>(main, "globalContextMenu").Close();
                Assert.Equal(0, App.Creator(main).GetEditngMode());
                App.Drag(window, App.InWindow(main, 2000, 100), App.InWindow(main, 2500, 700));
                Assert.Equal(2, core.GetRectsCount());
                // Escape during a transform deletes the rect being transformed and ends the
                // transform, so one of the two rects stays.
                App.Mouse(window, "MouseDoubleClick", MouseButtons.Left, App.InWindow(main, 1200, 400), 2);
                App.Key(main, Keys.Escape);
                Assert.Equal(1, core.GetRectsCount());
                Assert.Equal(0, App.Creator(main).GetEditngMode());

                // In focus mode the Down key moves the manual rect 5 down, and a drag that starts
                // 10 and 15 inside its corner must move it to the right.
                App.Click(main, "buttonFocusMode_Click");
                Rectangle before = Fixed(main);
                App.Key(main, Keys.Down);
                Assert.Equal(before.Y + 5, Fixed(main).Y);
                Point inside = App.InWindow(main, before.X + 10, before.Y + 15);
                App.Drag(window, inside, new Point(inside.X + 20, inside.Y));
                Assert.True(Fixed(main).X > before.X);
            });
        }
    }
}
