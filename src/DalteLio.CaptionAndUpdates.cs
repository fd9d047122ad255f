/*
 * Reads and clamps the form's tuning values, handles update and notification prompts, and drives
 * the form's own caption bar, simple-UI toggle and QoS levels. SetBackdoorDefaultValues pulls each
 * value from json_handler_inst, forces it into a fixed range and passes the whole set to
 * m_form_backdoor in one call. Client_online and Client_offline report to Osc_api_handler_inst
 * through blocking calls. Client_online then checks registry flags before queuing update or
 * notification prompts onto the UI thread. ShowUpdateProgress sets m_downloading_studio, which
 * later stops Client_online from offering a firmware prompt. OnQoSDegrade and OnQoSUpgrade step
 * m_qos_level between 0 and 3, switching frame dropping and reinforcement detection on the core
 * service.
 */
using System;
using Newtonsoft.Json;
using RoundedButton;
using System.Windows.Forms;
using System.Drawing;
using System.Net.Http;
using System.Collections.Concurrent;
using System.Drawing.Drawing2D;

namespace DalteLio
{
    public partial class DalteLio : Form
    {
        #region Back Door Setting Default Values
        private void SetBackdoorDefaultValues()
        {
            // Both ROI bounds arrive by ref. An inverted pair is replaced with 20/50 before each
            // bound is clamped on its own. For example, 5 and 120 become 10 and 100, and 60 and 40
            // become 20 and 50.
            json_handler_inst.GetStableROIMinMax(ref roi_min, ref roi_max);
            if (roi_min > roi_max)
            {
                roi_min = 20;
                roi_max = 50;
            }
            if (roi_min < 10)
            {
                roi_min = 10;
            }
            if (roi_max > 100)
            {
                roi_max = 100;
            }

            // Clamped to 50..10000; for example, a stored 20 becomes 50.
            beamforming_ms = json_handler_inst.GetBeamformingLastingTime();
            if (beamforming_ms < 50)
            {
                beamforming_ms = 50;
            }
            if (beamforming_ms > 10000)
            {
                beamforming_ms = 10000;
            }

            // Clamped to 33..10000.
            speaker_ms = json_handler_inst.GetSpeakerLastingTime();
            if (speaker_ms < 33)
            {
                speaker_ms = 33;
            }
            if (speaker_ms > 10000)
            {
                speaker_ms = 10000;
            }

            // Only negative values are replaced, with 320. Zero and large values pass through
            // unchanged.
            min_rect_side_length = json_handler_inst.GetMinRectSideLength();
            if (min_rect_side_length < 0)
            {
                min_rect_side_length = 320;
            }

            // Same rule as the minimum side length: only a negative value is replaced, here with
            // 800, and there is no upper clamp.
            max_detect_rect_side_length = json_handler_inst.GetMaxDetetRectSideLength();
            if (max_detect_rect_side_length < 0)
            {
                max_detect_rect_side_length = 800;
            }

            // Clamped to 0..5 with an else-if, because a value below zero can't also be above
            // five.
            face_enalrge_ratio = json_handler_inst.GetFaceEnlargeRatio();
            if (face_enalrge_ratio < 0)
            {
                face_enalrge_ratio = 0;
            }
            else if (face_enalrge_ratio > 5)
            {
                face_enalrge_ratio = 5;
            }

            // Clamped to 10..500 pixels.
            auto_fit_rect_width_pixels = json_handler_inst.GetAutoFitRectWidthPixels();
            if (auto_fit_rect_width_pixels < 10)
            {
                auto_fit_rect_width_pixels = 10;
            }
            if (auto_fit_rect_width_pixels > 500)
            {
                auto_fit_rect_width_pixels = 500;
            }

            // Clamped to 0..45.
            beamforming_tolerance = json_handler_inst.GetBeamFormingTolerance();
            if (beamforming_tolerance < 0)
            {
                beamforming_tolerance = 0;
            }
            if (beamforming_tolerance > 45)
            {
                beamforming_tolerance = 45;
            }

            // Clamped to 100..10000.
            detect_interval = json_handler_inst.GetDetectInterval();
            if (detect_interval < 100)
            {
                detect_interval = 100;
            }
            if (detect_interval > 10000)
            {
                detect_interval = 10000;
            }

            // Confidence is kept in 0.1..1.0, so a stored 0 becomes 0.1.
            detect_conf_threshold = json_handler_inst.GetDetectConfThreshold();
            if (detect_conf_threshold < 0.1f)
            {
                detect_conf_threshold = 0.1f;
            }
            if (detect_conf_threshold > 1.0f)
            {
                detect_conf_threshold = 1.0f;
            }

            // Clamped to 0.0..1.0.
            detect_overlap_ratio = json_handler_inst.GetAutoDetectOverlapRatio();
            if (detect_overlap_ratio < 0.0f)
            {
                detect_overlap_ratio = 0.0f;
            }
            if (detect_overlap_ratio > 1.0f)
            {
                detect_overlap_ratio = 1.0f;
            }

            // Clamped to 0..10.
            detect_remove_threshold = json_handler_inst.GetDetectRemoveThreshold();
            if (detect_remove_threshold < 0)
            {
                detect_remove_threshold = 0;
            }
            if (detect_remove_threshold > 10)
            {
                detect_remove_threshold = 10;
            }

            // Clamped to 1..5, so the stored value can never be below 1.
            max_stretch_ratio = json_handler_inst.GetMaxStretchRatio();
            if (max_stretch_ratio < 1)
            {
                max_stretch_ratio = 1;
            }
            if (max_stretch_ratio > 5)
            {
                max_stretch_ratio = 5;
            }

            // Only 0 and 1 are accepted; any other value, such as 2 or -1, falls back to 0.
            doa_pull_source = json_handler_inst.GetDOAPullSource();
            if (doa_pull_source != 0 && doa_pull_source != 1)
            {
                doa_pull_source = 0;
            }

            // Only 1 and 2 are accepted; anything else, including 0, falls back to 1.
            track_type = json_handler_inst.GetDefaultTrackType();
            if (track_type != 1 && track_type != 2)
            {
                track_type = 1;
            }

            // Clamped to 3..200 frames.
            transition_frame_count = json_handler_inst.GetTransitionFrameCount();
            if (transition_frame_count < 3)
            {
                transition_frame_count = 3;
            }
            if (transition_frame_count > 200)
            {
                transition_frame_count = 200;
            }

            // Clamped to 0.01..1, so the weight is never zero.
            video_pan_weight = json_handler_inst.GetVideoPanWeight();
            if (video_pan_weight < 0.01f)
            {
                video_pan_weight = 0.01f;
            }
            if (video_pan_weight > 1)
            {
                video_pan_weight = 1;
            }

            // Clamped to 0.1..5.0.
            min_src_height_scale = json_handler_inst.GetMinSrcHeightScale();
            if (min_src_height_scale < 0.1f)
            {
                min_src_height_scale = 0.1f;
            }
            if (min_src_height_scale > 5.0f)
            {
                min_src_height_scale = 5.0f;
            }

            // Clamped to levels 1..3.
            presenter_mode_presenter_size = json_handler_inst.GetPresentationModeSizeLevel();
            if (presenter_mode_presenter_size < 1)
            {
                presenter_mode_presenter_size = 1;
            }
            if (presenter_mode_presenter_size > 3)
            {
                presenter_mode_presenter_size = 3;
            }

            // These six values are read as stored, with no range check, before being passed along.
            doa_offset = json_handler_inst.GetDOAoffset();
            flip_doa = json_handler_inst.GetEnableFlipDOA();
            grid_mode_roi_merge = json_handler_inst.GetGridModeROIMerge();
            enable_statistics_voa = json_handler_inst.GetEnableStatisticsVOA();
            statistics_voa_threshold = json_handler_inst.GetStatisticsVOAThreshold();
            always_trans_speaker_mode = json_handler_inst.GetAlwaysTransSpeakerMode();
            // Every value goes to m_form_backdoor in this one call, so it must run after all the
            // reads and clamps above. The argument order here must match SetDefaultValue's
            // parameter list.
            m_form_backdoor.SetDefaultValue(roi_min, roi_max, beamforming_ms, speaker_ms, min_rect_side_length, auto_fit_rect_width_pixels, beamforming_tolerance, detect_interval,
                                            detect_conf_threshold, detect_overlap_ratio, detect_remove_threshold, face_enalrge_ratio, max_stretch_ratio, doa_pull_source, track_type, doa_offset,
                                            flip_doa, enable_statistics_voa, statistics_voa_threshold, transition_frame_count, video_pan_weight, grid_mode_roi_merge,
                                            max_detect_rect_side_length, always_trans_speaker_mode, min_src_height_scale, presenter_mode_presenter_size);
        }

        #endregion
        #region For Download App & FW
        /// <summary>
        /// Prefers the download page reported by Osc_api_handler_inst and falls back to the
        /// culture-specific link from the JSON config when that is null or empty. type is passed
        /// straight to the dialog; elsewhere in this file 1 is used for the app and 2 for firmware.
        /// </summary>
        private void ShowFWUpdateNotify(int type)
        {
            string download_link = Osc_api_handler_inst.GetDownloadPageLink();
            if (string.IsNullOrEmpty(download_link))
            {
                download_link = json_handler_inst.GetUpdateLink(m_current_culture_name);
            }
            FormUpdateNotify m_notification_window = new FormUpdateNotify(m_resource_loader.icon_checkbox_off, m_resource_loader.icon_checkbox_on, download_link, type, auto_download_update,
                                                     m_localized_strings.update_latest_version_app_name, m_localized_strings.update_latest_version_fw_name, m_localized_strings.update_no_ask_name,
                                                     m_localized_strings.button_cancel_name, m_localized_strings.button_update_name, m_localized_strings.update_page_name, m_localized_strings.font_style);
            // Passes the centre point of this form, for example Location (100,50) with size
            // 800x600 gives (500,350). The dialog can then position itself over the parent.
            m_notification_window.SetParentFormCenter(this.Location.X + this.Width / 2, this.Location.Y + this.Height / 2);
            m_notification_window.SetStudioVersion(Osc_api_handler_inst.GetNewStudioVersion());
            m_notification_window.SetFWVersion(Osc_api_handler_inst.GetNewFWVersion());
            // Shown modeless with this form as owner, so the caller doesn't block while the dialog
            // is open.
            m_notification_window.Show(this);
        }

        /// <summary>
        /// type 1 is the app-start path that may offer an app update and notifications. type 2
        /// first refreshes camera_fw_version and may offer a firmware update.
        /// </summary>
        private void Client_online(int type)
        {
            if (type == 2)
            {
                camera_fw_version = IVCCoreService_inst.GetFWVersion();
            }
            camera_vid = IVCCoreService_inst.GetDeviceVendorID();
            camera_pid = IVCCoreService_inst.GetDeviceProductID();
            customer_name = IVCCoreService_inst.GetCustomerName();
            string result = "";
            DebugPrint("Send vid: " + camera_vid + " send pid: " + camera_pid + " customer_name: " + customer_name);
            // Each request is retried up to three times and stops at the first non-empty result.
            // `.Result` blocks this thread until each attempt completes. If all three attempts
            // fail, result stays empty and execution continues anyway.
            for (int i = 0; i < 3; i++)
            {
                result = Osc_api_handler_inst.Send_Online_notify(camera_fw_version, camera_vid, camera_pid, customer_name).Result;
                if (!string.IsNullOrEmpty(result))
                {
                    break;
                }
            }
            DebugPrint("Send_Online_notify reuslt: " + result);
            for (int i = 0; i < 3; i++)
            {
                result = Osc_api_handler_inst.Get_client_links(m_current_culture_name, customer_name).Result;
                if (!string.IsNullOrEmpty(result))
                {
                    break;
                }
            }
            DebugPrint("Get_client_links reuslt: " + result);
            // Set even when both requests returned nothing, so it marks that the attempt finished,
            // not that it succeeded.
            m_got_online_notify_result = true;

            if (Osc_api_handler_inst.GetHasNewVersion() && type == 1)
            {
                //already has new version
                Microsoft.Win32.RegistryKey no_ask_studio_key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(string.Format("Software\\PRILALOR\\{0}", typeof(Program).Assembly.GetName().Name));
                // The prompt is suppressed only when the no-ask flag is 1 and the stored version
                // equals the new one. For example, a flag of 1 with a stored "2.0" still prompts
                // when the new version is "2.1".
                int no_ask_studio = (int)no_ask_studio_key.GetValue("no_ask_update_studio", 0);
                string no_ask_studio_ver = (string)no_ask_studio_key.GetValue("no_ask_studio_ver", "");
                string new_studio_ver = Osc_api_handler_inst.GetNewStudioVersion();
                if (no_ask_studio != 1 || String.Compare(no_ask_studio_ver, new_studio_ver) != 0)
                {
                    m_show_studio_update = true;
                    // Prompts are queued only while the form is visible; when it isn't,
                    // m_show_studio_update has still been set above.
                    if (this.Visible == true)
                    {
                        if (m_show_studio_update && !direct_link)
                        {
                            // BeginInvoke posts the delegate to the form's UI thread and returns
                            // at once, so this method doesn't wait for the dialog.
                            this.BeginInvoke(this.delegate_show_fw_update, 1);
                        }
                        if (Osc_api_handler_inst.HasNotification())
                        {
                            // This value is written by buttonNotification_Click using the en-US
                            // culture, which is why it is parsed with the same culture below.
                            string lastest_notification_date_time = (string)no_ask_studio_key.GetValue("latest_notification_date_time", "");
                            DateTime lastest_notification_date_time_val = new DateTime();
                            // No stored time means no notification has been opened yet, so the
                            // notification is always shown.
                            if (string.IsNullOrEmpty(lastest_notification_date_time))
                            {
                                this.BeginInvoke(this.delegate_show_notification);
                            }
                            else
                            {
                                try
                                {
                                    lastest_notification_date_time_val = DateTime.Parse(lastest_notification_date_time, new System.Globalization.CultureInfo("en-US"));
                                    DateTime cur_notification_date_time_val = Osc_api_handler_inst.GetNotificationTime();
                                    TimeSpan ts1 = new TimeSpan(lastest_notification_date_time_val.Ticks);
                                    TimeSpan ts2 = new TimeSpan(cur_notification_date_time_val.Ticks);
                                    TimeSpan ts = ts2.Subtract(ts1).Duration();
                                    // The cast to int truncates, so times less than one second
                                    // apart count as the same notification. For example, a 0.6 s
                                    // gap gives 0 and nothing is shown, while a 1.2 s gap gives 1
                                    // and the notification is shown.
                                    if ((int)ts.TotalSeconds != 0 || string.IsNullOrEmpty(lastest_notification_date_time)) //Notes: If total seconds == 0 means the nofitificaion is the same as last one
                                    {
                                        this.BeginInvoke(this.delegate_show_notification);
                                    }
                                }
                                catch (System.FormatException)
                                {
                                    // A stored time that can't be parsed skips the notification
                                    // for this run and doesn't stop startup.
                                    DebugPrint("Parse notification datetime got FormatException");
                                }
                            }
                        }
                    }
                }
            }

            // m_downloading_studio is set by ShowUpdateProgress(1), so once an app download has
            // started, no firmware prompt is offered.
            if (Osc_api_handler_inst.GetHasNewFWVersion() && type == 2 && !m_downloading_studio)
            {
                Microsoft.Win32.RegistryKey no_ask_fw_key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(string.Format("Software\\PRILALOR\\{0}", typeof(Program).Assembly.GetName().Name));
                int no_ask_fw = (int)no_ask_fw_key.GetValue("no_ask_update_fw", 0);
                string no_ask_fw_ver = (string)no_ask_fw_key.GetValue("no_ask_fw_ver", "");
                string new_fw_ver = Osc_api_handler_inst.GetNewFWVersion();

                // Same suppression rule as the app update: the flag must be 1 and the stored
                // version must match exactly.
                if (no_ask_fw != 1 || String.Compare(no_ask_fw_ver, new_fw_ver) != 0)
                {
                    if (!direct_link)
                    {
                        this.BeginInvoke(this.delegate_show_fw_update, 2);
                    }
                }
            }
        }
        /// <summary>
        /// Reports how long the app ran, in whole seconds. Duration() makes the value non-negative
        /// whatever the subtraction order, and the cast truncates, so 125.9 s is sent as 125.
        /// </summary>
        private void Client_offline()
        {
            m_end_time = DateTime.Now;
            TimeSpan ts1 = new TimeSpan(m_start_time.Ticks);
            TimeSpan ts2 = new TimeSpan(m_end_time.Ticks);
            TimeSpan ts = ts1.Subtract(ts2).Duration();
            int execution_time = (int)ts.TotalSeconds;
            DebugPrint("total execution time = " + execution_time.ToString());
            // Blocks until the offline notification request finishes.
            string result = Osc_api_handler_inst.Send_Offline_notify(execution_time, camera_fw_version, camera_vid, camera_pid).Result;
            DebugPrint("Client_offline reuslt: " + result);
        }
        #endregion
        /// <summary>
        /// type 1 downloads the app and type 2 firmware; both links are passed in, and the dialog
        /// is given type to select between them.
        /// </summary>
        public void ShowUpdateProgress(int type)
        {
            if (type == 1)
            {
                m_downloading_studio = true; //avoid shows the notification of update FW when downloading app already
            }
            FormUpdateProgress m_notification_window = new FormUpdateProgress(type, Osc_api_handler_inst.GetNewStudioDownloadLink(),
                                                                                Osc_api_handler_inst.GetNewFWDownloadLink(), m_localized_strings.update_progress_name, 
                                                                                m_localized_strings.button_cancel_name, m_localized_strings.font_style);
            m_notification_window.SetParentFormCenter(this.Location.X + this.Width / 2, this.Location.Y + this.Height / 2);
            // The window is shown before the download starts, so it is on screen while
            // GetDownloadLinkAndStart runs.
            m_notification_window.Show(this);
            m_notification_window.GetDownloadLinkAndStart();
        }
        private void buttonNotification_Click(object sender, EventArgs e)
        {
            // The link is opened only if it parses as an absolute http or https URI. An empty,
            // relative or other-scheme link is ignored.
            string notification_link = Osc_api_handler_inst.GetNotificationLink();
            Uri notification_uri;
            if (!string.IsNullOrEmpty(notification_link)
                && Uri.TryCreate(notification_link, UriKind.Absolute, out notification_uri)
                && (notification_uri.Scheme == Uri.UriSchemeHttp || notification_uri.Scheme == Uri.UriSchemeHttps))
            {
                System.Diagnostics.Process.Start(notification_uri.AbsoluteUri);
                //store notification into registry
                Microsoft.Win32.RegistryKey notify_time_key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(string.Format("Software\\PRILALOR\\{0}", typeof(Program).Assembly.GetName().Name));
                // Saving the notification's time lets Client_online treat the same notification as
                // already seen on the next start.
                notify_time_key.SetValue("latest_notification_date_time", Osc_api_handler_inst.GetNotificationTime().ToString(new System.Globalization.CultureInfo("en-US")));
            }
            //disable the alert notify
            m_NotifyAnimation_idx = 0;
            // The bell animation is stopped and the icon reset on every click, even when there was
            // no valid link to open.
            if (m_NotifyAnimation_timer.Enabled)
            {
                m_NotifyAnimation_timer.Stop();
            }
            buttonNotification.Image = m_resource_loader.icon_notification_bell;
        }
        #region Exit or Resize or mouse events
        /// <summary>
        /// Drags the window by its caption panel, keeping the press point under the cursor. For
        /// example, Left 100, a press at X 30 and a move to X 45 give disX 145, so Left becomes
        /// 115.
        /// </summary>
        private void OnPanelCaptionMouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && this.WindowState == FormWindowState.Normal)
            {
                int disX = this.Left + e.X;
                int disY = this.Top + e.Y;
                this.Left = disX - PanelMouseDownLocation.X;
                this.Top = disY - PanelMouseDownLocation.Y;
            }
        }

        /// <summary>
        /// Stores the press point in panel coordinates for the move handler. Dragging is limited to
        /// the left button in normal state, so a maximized window can't be dragged.
        /// </summary>
        private void OnPanelCaptionMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && this.WindowState == FormWindowState.Normal)
            {
                this.PanelMouseDownLocation = e.Location;
            }
        }

        private void pictureBoxClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void pictureBoxMaximize_Click(object sender, EventArgs e)
        {
            // Restoring puts back the fixed normal size from m_general_UI_width and
            // m_general_UI_height, then re-places the window with AdjustNormalUILocation.
            if (this.WindowState == FormWindowState.Maximized)
            {
                pictureBoxMaximize.Image = m_resource_loader.icon_maximize;
                this.WindowState = FormWindowState.Normal;
                this.Size = new Size(m_general_UI_width, m_general_UI_height);
                AdjustNormalUILocation();
            }
            else
            {
                Screen current_screen = Screen.FromControl(this);
                // MaximizedBounds is relative to the screen, so only the working area's offset
                // from the screen edge is used. For example, a 40 px taskbar at the top gives y 40
                // and leaves the taskbar uncovered.
                int working_area_x_diff = current_screen.WorkingArea.X - current_screen.Bounds.X;
                int working_area_y_diff = current_screen.WorkingArea.Y - current_screen.Bounds.Y;
                this.MaximizedBounds = new Rectangle(working_area_x_diff, working_area_y_diff, current_screen.WorkingArea.Width, current_screen.WorkingArea.Height);
                this.MaximumSize = current_screen.WorkingArea.Size;

                this.WindowState = FormWindowState.Maximized;
                pictureBoxMaximize.Image = m_resource_loader.icon_maximize_full_normal;
                // Posting SC_MAXIMIZE sends the maximize through the window's system-command
                // handling, after WindowState has already been set.
                IntPtr intPtr = new IntPtr(SC_MAXIMIZE);
                WinApi.PostMessage(this.Handle, WM_SYSCOMMAND, intPtr, IntPtr.Zero);
            }
        }

        private void pictureBoxMinimize_Click(object sender, EventArgs e)
        {
            // Minimizing goes through a posted WM_SYSCOMMAND rather than setting WindowState.
            IntPtr intPtr = new IntPtr(SC_MINIMIZE);
            WinApi.PostMessage(this.Handle, WM_SYSCOMMAND, intPtr, IntPtr.Zero);
        }

        private void PictureBoxCloseOnMouseEnter(object sender, EventArgs e)
        {
            pictureBoxClose.Image = m_resource_loader.icon_close_focus;
        }

        private void PictureBoxCloseOnMouseLeave(object sender, EventArgs e)
        {
            pictureBoxClose.Image = m_resource_loader.icon_close;
        }

        /// <summary>
        /// The focused icon depends on state: the "full" variant is used only when maximized and
        /// not in simple UI. Otherwise the plain maximize icon is used.
        /// </summary>
        private void PictureBoxMaxOnMouseEnter(object sender, EventArgs e)
        {
            // Unless using simple-UI, the max button should preserved the FW behavior.
            if (!m_is_simple_UI && this.WindowState == FormWindowState.Maximized)
            {
                pictureBoxMaximize.Image = m_resource_loader.icon_maximize_full_focus;
            }
            else
            {
                pictureBoxMaximize.Image = m_resource_loader.icon_maximize_focus;
            }
        }

        private void PictureBoxMaxOnMouseLeave(object sender, EventArgs e)
        {
            // Resets the background to the caption colour before choosing the icon with the same
            // rule as on mouse enter.
            pictureBoxMaximize.BackColor = Color.FromArgb(39, 40, 45);
            // Unless using simple-UI, the max button should preserved the FW behavior.
            if (!m_is_simple_UI && this.WindowState == FormWindowState.Maximized)
            {
                pictureBoxMaximize.Image = m_resource_loader.icon_maximize_full_normal;
            }
            else
            {
                pictureBoxMaximize.Image = m_resource_loader.icon_maximize;
            }
        }

        private void PictureBoxMinOnMouseEnter(object sender, EventArgs e)
        {
            pictureBoxMinimize.Image = m_resource_loader.icon_minimize_focus;
        }

        private void PictureBoxMinOnMouseLeave(object sender, EventArgs e)
        {
            pictureBoxMinimize.Image = m_resource_loader.icon_minimize;
        }
        #endregion Exit or Resize or mouse events
        private void OnPanelMainLowerSizeChanged(object sender, EventArgs e)
        {
            // Forwards the lower panel's new size to m_form_navigator on every resize.
            m_form_navigator.MainLowerPanelSizeChanged(this.panelMainLower.Width, this.panelMainLower.Height);
        }

        private void buttonScrollUp_Click(object sender, EventArgs e)
        {
            // 1 scrolls the simple-UI mode list up and 2 scrolls it down.
            this.ChangeDisplayModePosSimple(1);
        }

        private void buttonScrollDown_Click(object sender, EventArgs e)
        {
            this.ChangeDisplayModePosSimple(2);
        }

        /// <summary>
        /// The cast assumes the sender is a Button; these handlers are used by the scroll buttons
        /// above.
        /// </summary>
        private void OnMouseEnterScrollbutton(object sender, EventArgs e)
        {
            ((Button)sender).BackColor = System.Drawing.Color.FromArgb(63, 63, 63);
        }

        private void OnMouseLeaveScrollbutton(object sender, EventArgs e)
        {
            ((Button)sender).BackColor = System.Drawing.Color.FromArgb(39, 40, 45);
        }
        #region Simple UI : ctrl commands are show only array of Icons
        /// <summary>
        /// Ignored until the first video frame has arrived, so the layout can't switch before video
        /// exists.
        /// </summary>
        private void pictureBoxSimpleUI_Click(object sender, EventArgs e)
        {
            if (m_first_frame_arrived == false)
            {
                return;
            }
            if (m_is_simple_UI == true)
            {
                DebugPrint("LeaveSimpleUI");
                this.LeaveSimpleUIAndResizing();
            }
            else
            {
                DebugPrint("EnterSimpleUI");
                this.EnterSimpleUI();
            }
        }

        /// <summary>
        /// In simple UI the icon offers enlarging; otherwise it offers shrinking.
        /// </summary>
        private void OnMouseEnterPictureBoxSimpleUI(object sender, EventArgs e)
        {
            if (m_is_simple_UI == true)
            {
                pictureBoxSimpleUI.Image = m_resource_loader.icon_enlarge_focus;
            }
            else
            {
                pictureBoxSimpleUI.Image = m_resource_loader.icon_shrink_focus;
            }
        }

        private void OnMouseLeavePictureBoxSimpleUI(object sender, EventArgs e)
        {
            if (m_is_simple_UI == true)
            {
                pictureBoxSimpleUI.Image = m_resource_loader.icon_enlarge_normal;
            }
            else
            {
                pictureBoxSimpleUI.Image = m_resource_loader.icon_shrink_normal;
            }
        }

        /// <summary>
        /// Does nothing when the localized strings aren't loaded yet or tooltips are turned off in
        /// the JSON config.
        /// </summary>
        private void AddButtonTips()
        {
            if (m_localized_strings != null)
            {
                bool tip_enable = json_handler_inst.GetEnableTooltips();
                if (tip_enable)
                {
                    // The compose button's tip follows the current compose mode, so this needs to
                    // run again after that mode changes.
                    if (m_is_group_compose_mode_enabled)
                    {
                        m_ToolTip.SetToolTip(this.buttonComposeMode, m_localized_strings.tips_group_compose_mode);
                    }
                    else
                    {
                        m_ToolTip.SetToolTip(this.buttonComposeMode, m_localized_strings.tips_grid_compose_mode);
                    }
                    m_ToolTip.SetToolTip(this.buttonDisplayModeBodyfit, m_localized_strings.tips_focus_body_fit_mode);
                    m_ToolTip.SetToolTip(this.buttonDisplayModeAudiofit, m_localized_strings.tips_focus_audio_fit_mode);
                    m_ToolTip.SetToolTip(this.buttonFocusMode, m_localized_strings.tips_focus_manual_mode);
                    m_ToolTip.SetToolTip(this.buttonGridMode, m_localized_strings.tips_grid_mode);
                    m_ToolTip.SetToolTip(this.buttonPipMode, m_localized_strings.tips_presentation_mode);
                    m_ToolTip.SetToolTip(this.buttonSpeakerMode, m_localized_strings.tips_speaker_mode);
                    m_ToolTip.SetToolTip(this.buttonTopdownMode, m_localized_strings.tips_topdown_mode);
                    m_ToolTip.SetToolTip(this.button360Mode, m_localized_strings.tips_360_mode);
                    m_ToolTip.SetToolTip(this.buttonDisplayModeBodyfit, m_localized_strings.tips_focus_body_fit_mode);
                    m_ToolTip.SetToolTip(this.buttonDisplayModeAudiofit, m_localized_strings.tips_focus_audio_fit_mode);
                    m_ToolTip.SetToolTip(this.pictureBoxSimpleUI, m_localized_strings.tips_to_simple_ui);

                }
            }
        }
        /// <summary>
        /// Moves 60 Hz into the 50 Hz slot and 50 Hz into the Auto slot, then hides Auto. The order
        /// matters: moving 50 Hz first would make both buttons land on the Auto position.
        /// </summary>
        private void HideAutoFlickerButton()
        {
            this.button60HZ.Location = this.button50HZ.Location;
            this.button50HZ.Location = this.buttonAuto.Location;
            this.buttonAuto.Hide();
        }
        #endregion Simple UI : ctrl commands are show only array of Icons

        #region Simple UI : Auto Tracking function
        /// <summary>
        /// The checkbox image and the core service are switched based on the current flag, and only
        /// then is the flag flipped.
        /// </summary>
        private void pictureBoxAutoTracking_Click(object sender, EventArgs e)
        {
            if (m_auto_detect_tracking_enabled)
            {
                pictureBoxAutoTracking.BackgroundImage = m_resource_loader.icon_checkbox_off;
                IVCCoreService_inst.DisableAutoDetectTracking();
            }
            else
            {
                pictureBoxAutoTracking.BackgroundImage = m_resource_loader.icon_checkbox_on;
                IVCCoreService_inst.EnableAutoDetectTracking();
            }
            m_auto_detect_tracking_enabled = !m_auto_detect_tracking_enabled;
        }

        /// <summary>
        /// Clicking the label behaves exactly like clicking its checkbox.
        /// </summary>
        private void labelAutoTracking_Click(object sender, EventArgs e)
        {
            this.pictureBoxAutoTracking_Click(sender, e);
        }
        #endregion Simple UI : Auto Tracking function

        #region QoS
        /// <summary>
        /// Lowers the level one step per call: 3 enables frame dropping with count 5; 2 turns off
        /// reinforcement detection; 1 sets the drop count to 2. At level 0, or any other value,
        /// nothing changes and false is returned.
        /// </summary>
        public bool OnQoSDegrade()
        {
            bool qos_performed = false;
            // For example, two calls starting at 3 leave level 1, with frame dropping on at count
            // 5 and reinforcement detection off.
            if (m_qos_level == 3)
            {
                IVCCoreService_inst.EnableFrameDrop(true);
                IVCCoreService_inst.SetFrameDropCount(5);
                m_qos_level = 2;
                qos_performed = true;
            }
            else if (m_qos_level == 2)
            {
                IVCCoreService_inst.EnableReinforcementDetect(false);
                m_qos_level = 1;
                qos_performed = true;
            }
            else if (m_qos_level == 1)
            {
                IVCCoreService_inst.EnableFrameDrop(true);
                IVCCoreService_inst.SetFrameDropCount(2);
                m_qos_level = 0;
                qos_performed = true;
            }
            return qos_performed;
        }

        /// <summary>
        /// Raises the level one step per call, largely reversing OnQoSDegrade: 0 turns
        /// reinforcement detection back on; 1 sets the drop count back to 5; 2 turns frame dropping
        /// off. At level 3, or any other value, false is returned.
        /// </summary>
        public bool OnQoSUpgrade()
        {
            bool qos_performed = false;
            if (m_qos_level == 0)
            {
                IVCCoreService_inst.EnableReinforcementDetect(true);
                m_qos_level = 1;
                qos_performed = true;
            }
            else if (m_qos_level == 1)
            {
                IVCCoreService_inst.EnableFrameDrop(true);
                IVCCoreService_inst.SetFrameDropCount(5);
                m_qos_level = 2;
                qos_performed = true;
            }
            else if (m_qos_level == 2)
            {
                IVCCoreService_inst.EnableFrameDrop(false);
                m_qos_level = 3;
                qos_performed = true;
            }
            return qos_performed;
        }
        #endregion
    }
}
