/*
 * Manages the main window's chrome and small animations: the reset to the "no connection" layout,
 * the notification bell, the light and face-scan icons, the auto-detect button colours, UI text
 * localization, and resizing the window by dragging its border panels and corners. The animation
 * methods are timer tick handlers. They step through frames held by m_resource_loader and stop
 * their own timer once a counter or flag says they are done. The resize handlers work in
 * Down/Move/Up triplets that share PanelMouseDownLocation, m_resize_time, last_x_offset,
 * last_y_offset and one resizing_* flag per edge or corner.
 */
using System;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Security.Cryptography;
using Microsoft.Win32;

namespace DalteLio
{
    public partial class DalteLio : Form
    {
        /// <summary>
        /// Returns the form to the general connection-error screen. It cancels any edit mode,
        /// centres the error panel in the middle area, re-splits the leftover height, hides the
        /// position and FOV buttons, and clears connection, preset, video and tracking state so the
        /// next connection starts from scratch.
        /// </summary>
        private void BacktoGeneralEntry()
        {
            if (WindowState == FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Normal;
            }

            // Edit mode is left through the same handler the Cancel button uses, so its cleanup
            // runs before the layout is rebuilt.
            if (m_enter_edit_base_mode || m_enter_edit_ignore_mode)
            {
                roundedButtonCancel_Click(this, new EventArgs());
            }

            // Back to general connection error entry
            panelConnectionError.Size = new Size(300, 168);
            if (!panelConnectionError.Visible)
            {
                panelConnectionError.Show();
            }

            ClearRectToolStripMenuItem.Enabled = false;
            // The middle area shrinks to the error panel's height, and all space that remains goes
            // to the upper and lower panels below.
            panelMainMiddle.Height = panelConnectionError.Height;

            // Worked example: panelMain 700 px and middle 168 px give space_height 532. Upper
            // becomes 266, and lower becomes 226 with the 40 px reserve or 266 without it. The
            // split is decided on the navigator's state before the split call further down.
            int space_height = panelMain.Height - panelMainMiddle.Height;
            if (!m_form_navigator.IsLargeNavigator() || !m_form_navigator.Visible) {
                panelMainUpper.Height = space_height / 2;
                // When hide_powered_by is false, 40 px are held back from the lower panel;
                // otherwise upper and lower share the space with nothing reserved.
                if (!hide_powered_by)
                {
                    panelMainLower.Height = space_height - panelMainUpper.Height - 40;
                }
                else
                {
                    panelMainLower.Height = space_height - panelMainUpper.Height;
                }
                // The computed heights are kept in fields so other layout code can restore them
                // later.
                panelMainUpper_height = panelMainUpper.Height;
                panelMainLower_height = panelMainLower.Height;
            }
            // The error panel is centred inside the middle panel with 2 px taken off each
            // dimension. For example, width 902 with a 300 px panel gives x = (902 - 2 - 300) / 2
            // = 300.
            int horizontal_center_diff = (panelMainMiddle.Width - 2 - panelConnectionError.Width) / 2;
            int vertical_center_diff = (panelMainMiddle.Height - 2 - panelConnectionError.Height) / 2;
            panelConnectionError.Location = new Point(horizontal_center_diff, vertical_center_diff);

            // Sum of the heights of everything above the middle area: upper panel, menu strip, top
            // border and caption. It is stored as the vertical offset used for context menus.
            m_context_menu_offset = panelMainUpper.Height + menuStrip.Height + panelTopBorder.Height + panelCaption.Height;

            if (roundedButtonEditBasePosition.Visible)
            {
                roundedButtonEditBasePosition.Hide();
            }
            if (roundedButtonFOV1.Visible)
            {
                roundedButtonFOV1.Hide();
            }
            if (roundedButtonFOV2.Visible)
            {
                roundedButtonFOV2.Hide();
            }
            if (roundedButtonFOV3.Visible)
            {
                roundedButtonFOV3.Hide();
            }

            // If the navigator is in its large form, its split handler is invoked directly to
            // collapse it.
            if (m_form_navigator.IsLargeNavigator())
            {
                m_form_navigator.buttonSplit_Click(this, new EventArgs());
            }

            DisposeMDNSLabels();

            customComboBoxPresets.Items.Clear();

            // An empty IP and a false connected flag mark the LAN connection as gone before
            // controls are disabled.
            m_lan_camera_ip = "";
            m_connected_to_LAN = false;
            EnableControls(false);

            // To clear frame video
            m_WindowCreator.ShowWindow(m_mainHwnd, false);

            // -1 matches no display mode, so SetComposeDisplay and later mode checks treat the
            // display as unset.
            m_currentDisplaymode = -1;

            SetComposeDisplay();
            m_first_frame_arrived = false;

            m_auto_detect_tracking_enabled = false;
            pictureBoxAutoTracking.BackgroundImage = m_resource_loader.icon_checkbox_off;

            m_form_navigator.ShowDisplayVideo(false);
        }

        /// <summary>
        /// Returns a new bitmap of the same size with every pixel's alpha scaled by opacity (0 =
        /// transparent, 1 = unchanged). The caller owns and must dispose the result. Any exception
        /// while drawing yields null instead of throwing, and callers such as
        /// AutoDetectLightAnimation then assign that null directly.
        /// </summary>
        private Image SetImageOpacity(Image image, float opacity)
        {
            try
            {
                Bitmap bmp = new Bitmap(image.Width, image.Height);
                using (Graphics gfx = Graphics.FromImage(bmp))
                {
                    System.Drawing.Imaging.ColorMatrix matrix = new System.Drawing.Imaging.ColorMatrix();
                    // In a ColorMatrix, Matrix33 is the alpha-to-alpha factor. The rest is the
                    // identity matrix, so only transparency changes.
                    matrix.Matrix33 = opacity;
                    System.Drawing.Imaging.ImageAttributes attributes = new System.Drawing.Imaging.ImageAttributes();
                    attributes.SetColorMatrix(matrix, System.Drawing.Imaging.ColorMatrixFlag.Default, System.Drawing.Imaging.ColorAdjustType.Bitmap);
                    // The whole source image is drawn onto the whole target, so no scaling happens
                    // because both have the same size.
                    gfx.DrawImage(image, new Rectangle(0, 0, bmp.Width, bmp.Height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
                    attributes.Dispose();
                }
                return bmp;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Tick handler for the bell icon. It shows the frame at m_NotifyAnimation_idx and then
        /// advances the index modulo 12, so it cycles through frames 0 to 11 and the frame table
        /// must hold at least 12 entries.
        /// </summary>
        private void NotifyAnimation(object sender, EventArgs e)
        {
            buttonNotification.Image = m_resource_loader.icon_notification_bell_active[m_NotifyAnimation_idx];
            m_NotifyAnimation_idx++;
            m_NotifyAnimation_idx %= 12;
        }

        /// <summary>
        /// Starts the light fade only when its timer is idle. A second call while it runs does not
        /// reset the countdown. The icon starts fully on and the countdown starts at 9, so the tick
        /// handler fades it in 10 ticks.
        /// </summary>
        private void StartAutoDetectLightAnimation()
        {
            if (!m_auto_detect_light_timer.Enabled)
            {
                pictureBoxLight.BackgroundImage = m_resource_loader.icon_light_on;
                m_auto_detect_light_times = 9;
                m_auto_detect_light_timer.Start();
            }
        }

        /// <summary>
        /// Starts the face-scan spinner if it is not already running, then clears old detection
        /// results and turns detection on. These steps run on every call, so calling this again
        /// while running re-enables detection and restarts the one-second minimum display time.
        /// </summary>
        private void StartAutoDetectFaceScanAnimation()
        {
            if (!m_auto_detect_scan_timer.Enabled)
            {
                m_auto_detect_face_scan_idx = 0;
                pictureBoxFaceScan.Image = m_resource_loader.icon_face_scan[m_auto_detect_face_scan_idx];
                m_auto_detect_scan_timer.Start();
            }
            // Previous results are cleared before detection is enabled, so stale rectangles are
            // not reported by the new pass.
            IVCCoreService_inst.ClearPrevDetectResults();
            m_auto_detect_enabled = true;
            IVCCoreService_inst.EnableAutoDetect(m_auto_detect_enabled, detect_interval); // Enable
            // Start time read by AutoDetectFaceScanAnimation: the spinner keeps turning for at
            // least one second from here even if detection is stopped sooner.
            m_face_animation_time = DateTime.Now;
        }

        /// <summary>
        /// Only turns detection off. The scan timer keeps running, and AutoDetectFaceScanAnimation
        /// stops it after it sees the flag cleared and the one-second minimum has passed.
        /// </summary>
        private void StopAutoDetectFaceScanAnimation()
        {
            m_auto_detect_enabled = false;
            IVCCoreService_inst.EnableAutoDetect(m_auto_detect_enabled, detect_interval); // Disable
        }

        /// <summary>
        /// Tick handler for the light fade. Each tick replaces the icon with a copy of the "on"
        /// image at (count × 0.1) opacity and decrements the count. When the count reaches 0, it
        /// shows the "off" icon and stops the timer.
        /// </summary>
        private void AutoDetectLightAnimation(object sender, EventArgs e)
        {
            // The faded copy of the previous tick is released once it is replaced.
            Image faded = pictureBoxLight.BackgroundImage;
            // Last tick: the faded copy from the previous tick is disposed, and the shared "off"
            // image from the resource loader takes its place.
            if (m_auto_detect_light_times == 0)
            {
                pictureBoxLight.BackgroundImage = m_resource_loader.icon_light_off;
                faded?.Dispose();
                m_auto_detect_light_timer.Stop();
                return;
            }
            // Trace from StartAutoDetectLightAnimation: counts 9, 8, …, 1 give opacities 0.9 down
            // to 0.1 over nine ticks, and the tenth tick finds 0 and switches to the "off" icon.
            pictureBoxLight.BackgroundImage = SetImageOpacity(m_resource_loader.icon_light_on, m_auto_detect_light_times * 0.1f);
            // On the first tick the previous image is the shared "on" icon from the resource
            // loader, which must not be disposed. Only the per-tick copies made by SetImageOpacity
            // are released.
            if (faded != m_resource_loader.icon_light_on)
            {
                faded?.Dispose();
            }
            m_auto_detect_light_times--;
        }

        /// <summary>
        /// Puts the Auto Detect and Auto Tracking buttons into their active look, guarded by
        /// m_new_detect_layout_button_enable so repeated calls do nothing until
        /// DisableNewDetectButtons clears it. Hover and press back colours become m_button_color.
        /// Border and text colours depend on whether the mouse is over each button and whether
        /// tracking is on.
        /// </summary>
        private void EnableNewDetectButtons()
        {
            if (!m_new_detect_layout_button_enable)
            {
                m_new_detect_layout_button_enable = true;
                roundedButtonAutoDetect.FlatAppearance.MouseDownBackColor = m_button_color;
                roundedButtonAutoDetect.FlatAppearance.MouseOverBackColor = m_button_color;
                roundedButtonAutoTracking.FlatAppearance.MouseDownBackColor = m_button_color;
                roundedButtonAutoTracking.FlatAppearance.MouseOverBackColor = m_button_color;
                // Auto Detect: with the mouse outside, it gets grey border and text, but only
                // while tracking is off; if tracking is on, its colours are left unchanged. With
                // the mouse over it, it gets the button colour border and dark text.
                if (!m_mouse_enter_new_detect)
                {
                    if (!m_auto_detect_tracking_enabled)
                    {
                        roundedButtonAutoDetect.FlatAppearance.BorderColor = Color.FromArgb(180, 180, 180);
                        roundedButtonAutoDetect.ForeColor = Color.FromArgb(216, 216, 216);
                    }
                }
                else
                {
                    roundedButtonAutoDetect.FlatAppearance.BorderColor = m_button_color;
                    roundedButtonAutoDetect.ForeColor = Color.FromArgb(39, 40, 45);
                }
                // Auto Tracking: an enabled tracking state wins over hover and shows the button
                // colour for border and text. A disabled state without hover shows grey, and hover
                // without tracking shows the button colour border with dark text.
                if (!m_mouse_enter_new_tracking || m_auto_detect_tracking_enabled)
                {
                    if (m_auto_detect_tracking_enabled)
                    {
                        roundedButtonAutoTracking.FlatAppearance.BorderColor = m_button_color;
                        roundedButtonAutoTracking.ForeColor = m_button_color;
                    }
                    else
                    {
                        roundedButtonAutoTracking.FlatAppearance.BorderColor = Color.FromArgb(180, 180, 180);
                        roundedButtonAutoTracking.ForeColor = Color.FromArgb(216, 216, 216);
                    }
                }
                else
                {
                    roundedButtonAutoTracking.FlatAppearance.BorderColor = m_button_color;
                    roundedButtonAutoTracking.ForeColor = Color.FromArgb(39, 40, 45);
                }
            }
        }

        /// <summary>
        /// Reverse of EnableNewDetectButtons, guarded by the same flag. Both buttons get dark grey
        /// border and text, and their hover and press back colours are set to 39,40,45 so pointing
        /// at them no longer lights them with m_button_color.
        /// </summary>
        private void DisableNewDetectButtons()
        {
            if (m_new_detect_layout_button_enable)
            {
                m_new_detect_layout_button_enable = false;
                roundedButtonAutoDetect.FlatAppearance.BorderColor = Color.FromArgb(64, 64, 64);
                roundedButtonAutoDetect.ForeColor = Color.FromArgb(64, 64, 64);
                roundedButtonAutoDetect.FlatAppearance.MouseDownBackColor = Color.FromArgb(39, 40, 45);
                roundedButtonAutoDetect.FlatAppearance.MouseOverBackColor = Color.FromArgb(39, 40, 45);
                roundedButtonAutoTracking.FlatAppearance.BorderColor = Color.FromArgb(64, 64, 64);
                roundedButtonAutoTracking.ForeColor = Color.FromArgb(64, 64, 64);
                roundedButtonAutoTracking.FlatAppearance.MouseDownBackColor = Color.FromArgb(39, 40, 45);
                roundedButtonAutoTracking.FlatAppearance.MouseOverBackColor = Color.FromArgb(39, 40, 45);
            }
        }

        /// <summary>
        /// Tick handler for the face-scan spinner. While detection is on, or within one second of
        /// the last start, it advances one of 24 frames. Once detection is off and at least 1000 ms
        /// have passed since m_face_animation_time, it shows the default icon, stops the timer and,
        /// outside three display modes, re-enables the detect buttons.
        /// </summary>
        private void AutoDetectFaceScanAnimation(object sender, EventArgs e)
        {
            if (!m_auto_detect_enabled)
            {
                TimeSpan time_now1 = new TimeSpan(m_face_animation_time.Ticks);
                TimeSpan time_now2 = new TimeSpan(DateTime.Now.Ticks);
                // Duration gives the absolute difference, so the result is non-negative whichever
                // time is later.
                TimeSpan time_diff = time_now1.Subtract(time_now2).Duration();

                // Example: start at t=0, stop at t=300 ms. Ticks keep animating until one runs at
                // or after t=1000 ms. A stop at t=5 s ends on the very next tick.
                if (time_diff.TotalMilliseconds >= 1000)
                {
                    m_auto_detect_face_scan_idx = 0;
                    pictureBoxFaceScan.Image = m_resource_loader.icon_face_scan_default;
                    m_auto_detect_scan_timer.Stop();
                    // In manual focus, top-down and 360 display modes, the detect buttons are left
                    // in whatever state they have rather than being re-enabled here.
                    if (m_currentDisplaymode != (int)cupola360_ControlCore.DisplayMode.ITEM_FOCUS_MANUAL && m_currentDisplaymode != (int)cupola360_ControlCore.DisplayMode.ITEM_TOPDOWN && m_currentDisplaymode != (int)cupola360_ControlCore.DisplayMode.ITEM_360)
                    {
                        EnableNewDetectButtons();
                    }
                    return;
                }
            }
            // The index stays within 0 to 23. Frames run 1, 2, …, 23, 0, 1, …, so icon_face_scan
            // needs at least 24 entries, and frame 0 is the one StartAutoDetectFaceScanAnimation
            // shows first.
            if (m_auto_detect_face_scan_idx % 24 == 0)
            {
                m_auto_detect_face_scan_idx = 0;
            }
            m_auto_detect_face_scan_idx++;
            m_auto_detect_face_scan_idx %= 24;
            pictureBoxFaceScan.Image = m_resource_loader.icon_face_scan[m_auto_detect_face_scan_idx];
        }


        /// <summary>
        /// Loads the localization JSON for culture_name and, only if it reads successfully, applies
        /// its strings and font, rebuilds the preset list, and saves the preset index and culture
        /// under a per-user registry key named after the program's assembly. A failed read leaves
        /// texts, font and registry untouched.
        /// </summary>
        public void ChangeFormTexts(string culture_name)
        {
            // The file is expected beside the executable, for example "<exe
            // dir>\customfiles\Localization_ja-JP.json" for culture_name "ja-JP".
            string json_filename = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\customfiles\\Localization_" + culture_name + ".json";

            if (json_handler_inst.ReadLocalizedStrings(json_filename))
            {
                RegistryKey prilalorKey = Registry.CurrentUser.CreateSubKey(string.Format("Software\\PRILALOR\\{0}", typeof(Program).Assembly.GetName().Name));

                DebugPrint("ChangeFormTexts with " + culture_name);
                m_current_culture_name = culture_name;
                m_localized_strings = json_handler_inst.GetLocalizedStrings();
                // The 9 px font is built only to check the family name. When the requested family
                // is not installed, System.Drawing substitutes Microsoft Sans Serif, so that name
                // here means the localized font is missing.
                using (Font font = new Font(m_localized_strings.font_style, 9, FontStyle.Regular, GraphicsUnit.Pixel))
                {
                    // The forms are refont-ed only when the requested family really exists.
                    // Otherwise font_style is overwritten in the loaded strings and
                    // ChangeFormsFont is not called.
                    if (string.Compare("Microsoft Sans Serif", font.Name, StringComparison.InvariantCultureIgnoreCase) != 0)
                    {
                        ChangeFormsFont(m_localized_strings.font_style);
                    }
                    else
                    {
                        DebugPrint("Assigned font doesn't exist in this platform: " + m_localized_strings.font_style);
                        m_localized_strings.font_style = "Yu Gothic UI";
                    }
                }
                ChangeControlTextName();
                labelConnectionError.Text = m_localized_strings.msg_searching;
                AddButtonTips();
                // The selection is read before the combo box is cleared, because clearing loses
                // it. -1 (nothing selected) is stored as is.
                int focus_preset_id = customComboBoxPresets.SelectedIndex; // Keep current preset index
                prilalorKey.SetValue("focus_preset_id", focus_preset_id);

                // Both the items and any child controls of the combo box are removed so
                // SetPresetsComboBoxItem can rebuild it with the new language's text.
                customComboBoxPresets.Items.Clear();
                customComboBoxPresets.Controls.Clear();

                SetPresetsComboBoxItem();

                // The culture is saved last, only after a successful load, so the stored culture
                // always names a file that was read.
                prilalorKey.SetValue("culture_name", culture_name);
            }
        }


        /// <summary>
        /// Called on mouse-down of a border or corner. It records the press point in the sender
        /// control's coordinates, and every later offset is measured from it. It also stamps
        /// m_resize_time so the first move is throttled too.
        /// </summary>
        private void StartResizeBorder(Point location) // Start timer to restrict speed of resizing border
        {
            PanelMouseDownLocation = location;
            m_resize_time = DateTime.Now;
        }

        /// <summary>
        /// Milliseconds since m_resize_time, always non-negative because of Duration. The move
        /// handlers compare it with 33 so the window is resized at most about 30 times a second.
        /// </summary>
        private int GetResizeIntervalMs()
        {
            TimeSpan time_now1 = new TimeSpan(m_resize_time.Ticks);
            TimeSpan time_now2 = new TimeSpan(DateTime.Now.Ticks);
            TimeSpan time_diff = time_now1.Subtract(time_now2).Duration();
            return (int)time_diff.TotalMilliseconds;
        }

        /// <summary>
        /// Left-button press on the right border arms right-edge resizing. Other buttons are
        /// ignored.
        /// </summary>
        private void OnMouseDownRightborder(object sender, MouseEventArgs e)
        {
            // In simple UI mode every border and corner handler returns at once, so the window
            // cannot be resized by dragging.
            if (m_is_simple_UI)
            {
                return;
            }

            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                StartResizeBorder(e.Location);
                resizing_right_border = true;
            }
        }

        private void OnMouseMoveRightborder(object sender, MouseEventArgs e)
        {
            if (m_is_simple_UI)
            {
                return;
            }

            if (e.Button == System.Windows.Forms.MouseButtons.Left && resizing_right_border)
            {
                // Horizontal distance of the pointer from the press point inside the border
                // control; positive means dragged right.
                int x_offset = e.X - PanelMouseDownLocation.X;
                int resize_interval_ms = GetResizeIntervalMs();

                // Resizes only when the pointer has moved, the offset differs from the one last
                // applied, and at least 33 ms have passed since the last resize.
                if (x_offset != 0 && last_x_offset != x_offset && resize_interval_ms >= 33/*30fps*/)
                {
                    // Example: width 800 and offset +20 give 820. With a 600 px minimum, an offset
                    // of -250 gives 550, which is clamped to 600.
                    int x_width = this.Width + x_offset;

                    if (x_width >= this.MinimumSize.Width)
                    {
                        this.Width = x_width;
                    }
                    else
                    {
                        this.Width = this.MinimumSize.Width;
                    }

                    last_x_offset = x_offset;
                    m_resize_time = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Release applies any remaining offset once without the time throttle, then resets
        /// last_x_offset and disarms the right edge so later moves are ignored.
        /// </summary>
        private void OnMouseUpRightborder(object sender, MouseEventArgs e)
        {
            if (m_is_simple_UI)
            {
                return;
            }

            if (e.Button == System.Windows.Forms.MouseButtons.Left && resizing_right_border)
            {
                int x_offset = e.X - PanelMouseDownLocation.X;

                if (x_offset != 0)
                {
                    int x_width = this.Width + x_offset;

                    if (x_width >= this.MinimumSize.Width)
                    {
                        this.Width = x_width;
                    }
                    else
                    {
                        this.Width = this.MinimumSize.Width;
                    }
                }

                // Resetting to 0 means the next drag's first non-zero offset always counts as a
                // change.
                last_x_offset = 0;
                resizing_right_border = false;
            }
        }

        private void OnMouseDownTopborder(object sender, MouseEventArgs e)
        {
            if (m_is_simple_UI)
            {
                return;
            }

            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                StartResizeBorder(e.Location);
                resizing_top_border = true;
            }
        }

        /// <summary>
        /// Dragging the top edge keeps the bottom fixed: Top moves by the offset and Height changes
        /// by its negative.
        /// </summary>
        private void OnMouseMoveTopborder(object sender, MouseEventArgs e)
        {
            if (m_is_simple_UI)
            {
                return;
            }

            if (e.Button == System.Windows.Forms.MouseButtons.Left && resizing_top_border)
            {
                int y_offset = e.Y - PanelMouseDownLocation.Y;
                int resize_interval_ms = GetResizeIntervalMs();

                if (y_offset != 0 && last_y_offset != y_offset && resize_interval_ms >= 33/*30fps*/)
                {
                    // Example: Top 100, Height 500, offset -20 give Top 80, Height 520. An offset
                    // of +30 gives Top 130, Height 470.
                    int y_loc = this.Top + y_offset;
                    int y_height = this.Height - y_offset;

                    if (y_height >= this.MinimumSize.Height)
                    {
                        this.Top = y_loc;
                        this.Height = y_height;
                        last_y_offset = y_offset;
                    }
                    else
                    {
                        // When the new height would fall below the minimum, only Height is set to
                        // the minimum and Top is left where it is. last_y_offset is not updated in
                        // this branch.
                        this.Height = this.MinimumSize.Height;
                    }
                    m_resize_time = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Release on the top edge uses the same move-and-shrink rule as the move handler,
        /// unthrottled, then clears the offset and the flag.
        /// </summary>
        private void OnMouseUpTopborder(object sender, MouseEventArgs e)
        {
            if (m_is_simple_UI)
            {
                return;
            }

            if (e.Button == System.Windows.Forms.MouseButtons.Left && resizing_top_border)
            {
                int y_offset = e.Y - PanelMouseDownLocation.Y;

                if (y_offset != 0)
                {
                    int y_loc = this.Top + y_offset;
                    int y_height = this.Height - y_offset;

                    if (y_height >= this.MinimumSize.Height)
                    {
                        this.Top = y_loc;
                        this.Height = y_height;
                        last_y_offset = y_offset;
                    }
                    else
                    {
                        this.Height = this.MinimumSize.Height;
                    }
                }

                last_y_offset = 0;
                resizing_top_border = false;
            }
        }

        private void OnMouseDownLeftborder(object sender, MouseEventArgs e)
        {
            if (m_is_simple_UI)
            {
                return;
            }

            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                StartResizeBorder(e.Location);
                resizing_left_border = true;
            }
        }

        /// <summary>
        /// Dragging the left edge keeps the right edge fixed: Left moves by the offset and Width
        /// changes by its negative.
        /// </summary>
        private void OnMouseMoveLeftborder(object sender, MouseEventArgs e)
        {
            if (m_is_simple_UI)
            {
                return;
            }

            if (e.Button == System.Windows.Forms.MouseButtons.Left && resizing_left_border)
            {
                int x_offset = e.X - PanelMouseDownLocation.X;
                int resize_interval_ms = GetResizeIntervalMs();

                if (x_offset != 0 && last_x_offset != x_offset && resize_interval_ms >= 33/*30fps*/)
                {
                    int x_loc = this.Left + x_offset;
                    int x_width = this.Width - x_offset;

                    // This check uses a strict comparison, so a width exactly equal to the minimum
                    // goes to the clamp branch.
                    if (x_width > this.MinimumSize.Width)
                    {
                        this.Left = x_loc;
                        this.Width = x_width;
                        last_x_offset = x_offset;
                    }
                    else
                    {
                        // Clamping pins the right edge. Example: Left 200, Width 620 (Right 820),
                        // minimum 600, offset +40 → Left 220, Width 600, keeping Right at 820.
                        this.Left = this.Right - this.MinimumSize.Width;
                        this.Width = this.MinimumSize.Width;
                    }
                    m_resize_time = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Release on the left edge applies the final offset without throttling, then clears
        /// last_x_offset and the flag.
        /// </summary>
        private void OnMouseUpLeftborder(object sender, MouseEventArgs e)
        {
            if (m_is_simple_UI)
            {
                return;
            }

            if (e.Button == System.Windows.Forms.MouseButtons.Left && resizing_left_border)
            {
                int x_offset = e.X - PanelMouseDownLocation.X;

                if (x_offset != 0)
                {
                    int x_loc = this.Left + x_offset;
                    int x_width = this.Width - x_offset;

                    if (x_width > this.MinimumSize.Width)
                    {
                        this.Left = x_loc;
                        this.Width = x_width;
                        last_x_offset = x_offset;
                    }
                    else
                    {
                        this.Left = this.Right - this.MinimumSize.Width;
                        this.Width = this.MinimumSize.Width;
                    }
                }

                last_x_offset = 0;
                resizing_left_border = false;
            }
        }

        private void OnMouseDownBottomborder(object sender, MouseEventArgs e)
        {
            if (m_is_simple_UI)
            {
                return;
            }

            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                StartResizeBorder(e.Location);
                resizing_bottom_border = true;
            }
        }

        /// <summary>
        /// Dragging the bottom edge changes only Height; Top is never touched. Example: Height 500
        /// and offset +25 give 525.
        /// </summary>
        private void OnMouseMoveBottomborder(object sender, MouseEventArgs e)
        {
            if (m_is_simple_UI)
            {
                return;
            }

            if (e.Button == System.Windows.Forms.MouseButtons.Left && resizing_bottom_border)
            {
                int y_offset = e.Y - PanelMouseDownLocation.Y;
                int resize_interval_ms = GetResizeIntervalMs();

                if (y_offset != 0 && last_y_offset != y_offset && resize_interval_ms >= 33/*30fps*/)
                {
                    int y_height = this.Height + y_offset;

                    if (y_height >= this.MinimumSize.Height)
                    {
                        this.Height = y_height;
                        last_y_offset = y_offset;
                    }
                    else
                    {
                        this.Height = this.MinimumSize.Height;
                    }
                    m_resize_time = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Release on the bottom edge applies the last offset unthrottled, clamped to the minimum
        /// height, then disarms.
        /// </summary>
        private void OnMouseUpBottomborder(object sender, MouseEventArgs e)
        {
            if (m_is_simple_UI)
            {
                return;
            }

            if (e.Button == System.Windows.Forms.MouseButtons.Left && resizing_bottom_border)
            {
                int y_offset = e.Y - PanelMouseDownLocation.Y;

                if (y_offset != 0)
                {
                    int y_height = this.Height + y_offset;

                    if (y_height >= this.MinimumSize.Height)
                    {
                        this.Height = y_height;
                        last_y_offset = y_offset;
                    }
                    else
                    {
                        this.Height = this.MinimumSize.Height;
                    }
                }

                last_y_offset = 0;
                resizing_bottom_border = false;
            }
        }

        private void OnMouseDownLTcorner(object sender, MouseEventArgs e)
        {
            if (m_is_simple_UI)
            {
                return;
            }

            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                StartResizeBorder(e.Location);
                resizing_left_top_border = true;
            }
        }

        /// <summary>
        /// Top-left corner: combines the left-edge and top-edge rules, so both Left and Top move
        /// while the bottom-right corner stays fixed. Either axis changing is enough to trigger a
        /// resize.
        /// </summary>
        private void OnMouseMoveLTcorner(object sender, MouseEventArgs e)
        {
            if (m_is_simple_UI)
            {
                return;
            }

            if (e.Button == System.Windows.Forms.MouseButtons.Left && resizing_left_top_border)
            {
                int x_offset = e.X - PanelMouseDownLocation.X;
                int y_offset = e.Y - PanelMouseDownLocation.Y;
                int resize_interval_ms = GetResizeIntervalMs();

                // Movement on either axis passes this test. The 33 ms throttle is then checked
                // once for both axes together.
                if ((x_offset != 0 && last_x_offset != x_offset) || (y_offset != 0 && last_y_offset != y_offset))
                {
                    if (resize_interval_ms >= 33/*30fps*/)
                    {
                        int y_loc = this.Top + y_offset;
                        int x_loc = this.Left + x_offset;
                        int y_height = this.Height - y_offset;
                        int x_width = this.Width - x_offset;

                        if (x_width > this.MinimumSize.Width)
                        {
                            last_x_offset = x_offset;
                        }
                        else
                        {
                            // Horizontal clamp keeps the right edge, for example Right 820 with a
                            // 600 minimum gives x_loc 220.
                            x_loc = this.Right - this.MinimumSize.Width;
                            x_width = this.MinimumSize.Width;
                        }

                        if (y_height > this.MinimumSize.Height)
                        {
                            last_y_offset = y_offset;
                        }
                        else
                        {
                            // Vertical clamp keeps the bottom edge in the same way, using Bottom
                            // minus the minimum height.
                            y_loc = this.Bottom - this.MinimumSize.Height;
                            y_height = this.MinimumSize.Height;
                        }
                        // Location and Size are computed from the same pre-change Left, Top, Right
                        // and Bottom, then applied one after the other.
                        this.Location = new Point(x_loc, y_loc);
                        this.Size = new Size(x_width, y_height);
                        m_resize_time = DateTime.Now;
                    }
                }
            }
        }

        /// <summary>
        /// Release applies the final corner offset with the same clamping but no throttle, then
        /// resets both offsets and the flag.
        /// </summary>
        private void OnMouseUpLTcorner(object sender, MouseEventArgs e)
        {
            if (m_is_simple_UI)
            {
                return;
            }

            if (e.Button == System.Windows.Forms.MouseButtons.Left && resizing_left_top_border)
            {
                int x_offset = e.X - PanelMouseDownLocation.X;
                int y_offset = e.Y - PanelMouseDownLocation.Y;

                if (x_offset != 0 || y_offset != 0)
                {
                    int y_loc = this.Top + y_offset;
                    int x_loc = this.Left + x_offset;
                    int y_height = this.Height - y_offset;
                    int x_width = this.Width - x_offset;

                    if (x_width > this.MinimumSize.Width)
                    {
                        last_x_offset = x_offset;
                    }
                    else
                    {
                        x_loc = this.Right - this.MinimumSize.Width;
                        x_width = this.MinimumSize.Width;
                    }

                    if (y_height > this.MinimumSize.Height)
                    {
                        last_y_offset = y_offset;
                    }
                    else
                    {
                        y_loc = this.Bottom - this.MinimumSize.Height;
                        y_height = this.MinimumSize.Height;
                    }
                    this.Location = new Point(x_loc, y_loc);
                    this.Size = new Size(x_width, y_height);
                }
                last_x_offset = 0;
                last_y_offset = 0;
                resizing_left_top_border = false;
            }
        }

        private void OnMouseDownRTcorner(object sender, MouseEventArgs e)
        {
            if (m_is_simple_UI)
            {
                return;
            }

            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                StartResizeBorder(e.Location);
                resizing_right_top_border = true;
            }
        }

        /// <summary>
        /// Top-right corner: the top edge moves as in the top-border handler while the width grows
        /// or shrinks to the right, so Left and Bottom stay fixed.
        /// </summary>
        private void OnMouseMoveRTcorner(object sender, MouseEventArgs e)
        {
            if (m_is_simple_UI)
            {
                return;
            }

            if (e.Button == System.Windows.Forms.MouseButtons.Left && resizing_right_top_border)
            {
                int x_offset = e.X - PanelMouseDownLocation.X;
                int y_offset = e.Y - PanelMouseDownLocation.Y;
                int resize_interval_ms = GetResizeIntervalMs();

                if ((x_offset != 0 && last_x_offset != x_offset) || (y_offset != 0 && last_y_offset != y_offset))
                {
                    if (resize_interval_ms >= 33/*30fps*/)
                    {
                        int y_loc = this.Top + y_offset;
                        int y_height = this.Height - y_offset;
                        int x_width = this.Width + x_offset;

                        if (x_width >= this.MinimumSize.Width)
                        {
                            last_x_offset = x_offset;
                        }
                        else
                        {
                            x_width = this.MinimumSize.Width;
                        }

                        if (y_height >= this.MinimumSize.Height)
                        {
                            last_y_offset = y_offset;
                        }
                        else
                        {
                            // When the height would drop below the minimum, Top is kept as it is
                            // and only the height is set to the minimum.
                            y_loc = this.Top;
                            y_height = this.MinimumSize.Height;
                        }
                        this.Top = y_loc;
                        this.Size = new Size(x_width, y_height);
                        m_resize_time = DateTime.Now;
                    }
                }
            }
        }

        /// <summary>
        /// Release of the top-right corner uses the same rules as its move handler without the
        /// throttle, then clears state.
        /// </summary>
        private void OnMouseUpRTcorner(object sender, MouseEventArgs e)
        {
            if (m_is_simple_UI)
            {
                return;
            }

            if (e.Button == System.Windows.Forms.MouseButtons.Left && resizing_right_top_border)
            {
                int x_offset = e.X - PanelMouseDownLocation.X;
                int y_offset = e.Y - PanelMouseDownLocation.Y;

                if (x_offset != 0 || y_offset != 0)
                {
                    int y_loc = this.Top + y_offset;
                    int y_height = this.Height - y_offset;
                    int x_width = this.Width + x_offset;

                    if (x_width >= this.MinimumSize.Width)
                    {
                        last_x_offset = x_offset;
                    }
                    else
                    {
                        x_width = this.MinimumSize.Width;
                    }

                    if (y_height >= this.MinimumSize.Height)
                    {
                        last_y_offset = y_offset;
                    }
                    else
                    {
                        y_loc = this.Top;
                        y_height = this.MinimumSize.Height;
                    }
                    this.Top = y_loc;
                    this.Size = new Size(x_width, y_height);
                }
                last_x_offset = 0;
                last_y_offset = 0;
                resizing_right_top_border = false;
            }
        }

        private void OnMouseDownLBcorner(object sender, MouseEventArgs e)
        {
            if (m_is_simple_UI)
            {
                return;
            }

            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                StartResizeBorder(e.Location);
                resizing_left_bottom_border = true;
            }
        }

        /// <summary>
        /// Bottom-left corner: the left edge moves as in the left-border handler while Height grows
        /// downward, so Right and Top stay fixed.
        /// </summary>
        private void OnMouseMoveLBcorner(object sender, MouseEventArgs e)
        {
            if (m_is_simple_UI)
            {
                return;
            }

            if (e.Button == System.Windows.Forms.MouseButtons.Left && resizing_left_bottom_border)
            {
                int x_offset = e.X - PanelMouseDownLocation.X;
                int y_offset = e.Y - PanelMouseDownLocation.Y;
                int resize_interval_ms = GetResizeIntervalMs();

                if ((x_offset != 0 && last_x_offset != x_offset) || (y_offset != 0 && last_y_offset != y_offset))
                {
                    if (resize_interval_ms >= 33/*30fps*/)
                    {
                        int x_loc = this.Left + x_offset;
                        int y_height = this.Height + y_offset;
                        int x_width = this.Width - x_offset;

                        if (x_width > this.MinimumSize.Width)
                        {
                            last_x_offset = x_offset;
                        }
                        else
                        {
                            x_loc = this.Right - this.MinimumSize.Width;
                            x_width = this.MinimumSize.Width;
                        }

                        if (y_height > this.MinimumSize.Height)
                        {
                            last_y_offset = y_offset;
                        }
                        else
                        {
                            y_height = this.MinimumSize.Height;
                        }
                        // x_loc was computed from Right before Size changed, so setting Left after
                        // Size still puts the right edge where it was.
                        this.Size = new Size(x_width, y_height);
                        this.Left = x_loc;
                        m_resize_time = DateTime.Now;
                    }
                }
            }
        }

        /// <summary>
        /// Release of the bottom-left corner applies the final offset with the same clamping, then
        /// resets both offsets and the flag.
        /// </summary>
        private void OnMouseUpLBcorner(object sender, MouseEventArgs e)
        {
            if (m_is_simple_UI)
            {
                return;
            }

            if (e.Button == System.Windows.Forms.MouseButtons.Left && resizing_left_bottom_border)
            {
                int x_offset = e.X - PanelMouseDownLocation.X;
                int y_offset = e.Y - PanelMouseDownLocation.Y;

                if (x_offset != 0 || y_offset != 0)
                {
                    int x_loc = this.Left + x_offset;
                    int y_height = this.Height + y_offset;
                    int x_width = this.Width - x_offset;

                    if (x_width > this.MinimumSize.Width)
                    {
                        last_x_offset = x_offset;
                    }
                    else
                    {
                        x_loc = this.Right - this.MinimumSize.Width;
                        x_width = this.MinimumSize.Width;
                    }

                    if (y_height > this.MinimumSize.Height)
                    {
                        last_y_offset = y_offset;
                    }
                    else
                    {
                        y_height = this.MinimumSize.Height;
                    }
                    this.Size = new Size(x_width, y_height);
                    this.Left = x_loc;
                }
                last_x_offset = 0;
                last_y_offset = 0;
                resizing_left_bottom_border = false;
            }
        }

        private void OnMouseDownRBcorner(object sender, MouseEventArgs e)
        {
            if (m_is_simple_UI)
            {
                return;
            }

            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                StartResizeBorder(e.Location);
                resizing_right_bottom_border = true;
            }
        }

        /// <summary>
        /// Bottom-right corner: only Size changes, with each axis clamped to the minimum on its
        /// own. Example: 800×500 with offsets +10/-600 and minimum 600×400 gives 810×400.
        /// </summary>
        private void OnMouseMoveRBcorner(object sender, MouseEventArgs e)
        {
            if (m_is_simple_UI)
            {
                return;
            }

            if (e.Button == System.Windows.Forms.MouseButtons.Left && resizing_right_bottom_border)
            {
                int x_offset = e.X - PanelMouseDownLocation.X;
                int y_offset = e.Y - PanelMouseDownLocation.Y;
                int resize_interval_ms = GetResizeIntervalMs();

                if ((x_offset != 0 && last_x_offset != x_offset) || (y_offset != 0 && last_y_offset != y_offset))
                {
                    if (resize_interval_ms >= 33/*30fps*/)
                    {
                        int y_height = this.Height + y_offset;
                        int x_width = this.Width + x_offset;

                        if (x_width >= this.MinimumSize.Width) 
                        {
                            last_x_offset = x_offset;
                        }
                        else
                        {
                            x_width = this.MinimumSize.Width;
                        }

                        if (y_height >= this.MinimumSize.Height)
                        {
                            last_y_offset = y_offset;
                        }
                        else
                        {
                            y_height = this.MinimumSize.Height;
                        }
                        this.Size = new Size(x_width, y_height);
                        m_resize_time = DateTime.Now;
                    }
                }
            }
        }

        /// <summary>
        /// Release of the bottom-right corner applies the final offsets unthrottled, then disarms
        /// the corner.
        /// </summary>
        private void OnMouseUpRBcorner(object sender, MouseEventArgs e)
        {
            if (m_is_simple_UI)
            {
                return;
            }

            if (e.Button == System.Windows.Forms.MouseButtons.Left && resizing_right_bottom_border)
            {
                int x_offset = e.X - PanelMouseDownLocation.X;
                int y_offset = e.Y - PanelMouseDownLocation.Y;

                if (x_offset != 0 || y_offset != 0)
                {
                    int y_height = this.Height + y_offset;
                    int x_width = this.Width + x_offset;

                    if (x_width >= this.MinimumSize.Width)
                    {
                        last_x_offset = x_offset;
                    }
                    else
                    {
                        x_width = this.MinimumSize.Width;
                    }

                    if (y_height >= this.MinimumSize.Height)
                    {
                        last_y_offset = y_offset;
                    }
                    else
                    {
                        y_height = this.MinimumSize.Height;
                    }
                    this.Size = new Size(x_width, y_height);
                }
                last_x_offset = 0;
                last_y_offset = 0;
                resizing_right_bottom_border = false;
            }
        }


        /// <summary>
        /// Shows message near the pointer. The screen cursor position is offset 12 px right and
        /// down so the tip does not sit under the cursor, then converted to this form's client
        /// coordinates for mouse_tips.
        /// </summary>
        private void ShowTipsOnMousePosition(string message)
        {
            Point ptMouse = Cursor.Position;
            ptMouse.X += 12;
            ptMouse.Y += 12;

            mouse_tips.Show(message, this, this.PointToClient(ptMouse));
        }

        /// <summary>
        /// The following three helpers differ only in which localized string they show at the
        /// pointer.
        /// </summary>
        public void ShowDetectRectTips()
        {
            ShowTipsOnMousePosition(m_localized_strings.tips_detected_rect);
        }

        public void ShowFixedRectTips()
        {
            ShowTipsOnMousePosition(m_localized_strings.fixed_rect_hint);
        }

        public void ShowPresenterRectTips()
        {
            ShowTipsOnMousePosition(m_localized_strings.presentation_rect_hint);
        }

        /// <summary>
        /// Hides whatever tip mouse_tips is showing for this form.
        /// </summary>
        public void HideMouseTips()
        {
            mouse_tips.Hide(this);
        }


        /// <summary>
        /// Intercepts SingleInstance.WM_SHOWFIRSTINSTANCE to bring this window forward. Every
        /// message, including that one, still goes to base.WndProc so normal form handling is kept.
        /// </summary>
        [System.Security.Permissions.SecurityPermission
        (System.Security.Permissions.SecurityAction.LinkDemand,
        Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message message)
        {
            if (message.Msg == SingleInstance.WM_SHOWFIRSTINSTANCE)
            {
                ShowWindow();
            }

            base.WndProc(ref message);
        }

        /// <summary>
        /// Makes the form visible and then asks WinApi.ShowToFront to raise it by handle. Show must
        /// come first so there is a visible window to raise.
        /// </summary>
        public void ShowWindow()
        {
            this.Show();
            WinApi.ShowToFront(this.Handle);
        }

        /// <summary>
        /// Adjusts the window creation parameters before the handle is made, so these flags take
        /// effect only when the handle is created.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams handleparam = base.CreateParams;
                // OR-ing keeps every style the base class set and adds WS_MINIMIZEBOX on top.
                handleparam.Style |= WS_MINIMIZEBOX;
                handleparam.ClassStyle |= 8; // CS_DBLCLKS
                return handleparam;
            }
        }
    }
}
