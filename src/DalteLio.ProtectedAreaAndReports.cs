/*
 * Part of the main window form that handles its secondary controls: it applies a font family to
 * the form's controls, lets arrow keys nudge the rectangle being edited, opens the report, manual
 * and logo web pages, shows the error, notification and protected-area editing screens, switches
 * the auto detect and auto tracking buttons, and saves ROI snapshots. Most handlers change
 * on-screen state and then pass the change to IVCCoreService_inst or m_WindowCreator. The auto
 * detect and tracking handlers share the flags m_auto_detect_tracking_enabled and
 * m_new_detect_layout_button_enable, which decide both what a click does and how hovering
 * recolours the buttons. FormVC_Shown runs after the form first appears and decides from a
 * registry value whether to post the notification prompt.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Globalization;
using Microsoft.Win32;


namespace DalteLio
{
    public partial class DalteLio : Form
    {
        /// <summary>
        /// Gives every listed label, button, combo box and menu item a new Font in the family named
        /// by font_style. The size is 9 pt, except buttonRetry, which gets 10 pt. The short
        /// Font(string, float) constructor used on a few lines also gives Regular style in points,
        /// so those lines match the long form. The trailing 0 in the long form is the GDI character
        /// set argument.
        /// </summary>
        private void ChangeFormsFont(string font_style)
        {
            labelDisplayMode.Font = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            labelEffect.Font      = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            labelEV.Font          = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            labelFlicker.Font     = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            labelLighting.Font    = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            label3DNR.Font        = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            labelGamma.Font       = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            button50HZ.Font       = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            button60HZ.Font       = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            buttonAuto.Font       = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));

            labelAppName.Font              = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            customComboBoxPresets.Font     = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            labelAutoTracking.Font         = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            labelImageMirror.Font          = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            labelProjection.Font           = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            labelAutoDetect.Font           = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            labelTools.Font                = new Font(font_style, 9F);
            buttonRetry.Font               = new Font(font_style, 10F);
            labelConnectionError.Font      = new Font(font_style, 9F);
            roundedButtonCancel.Font       = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            roundedButtonOK.Font           = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            roundedButtonFOV1.Font         = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            buttonNotification.Font        = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            roundedButtonFOV3.Font         = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            roundedButtonEditBasePosition.Font = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            roundedButtonFOV2.Font         = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            EditToolStripMenuItem.Font     = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            ClearRectToolStripMenuItem.Font= new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            AboutToolStripMenuItem.Font    = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            CheckUpdateToolStripMenuItem.Font = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));

            issueReportToolStripMenuItem.Font       = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            manualToolStripMenuItem.Font            = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            languageToolStripMenuItem.Font          = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            aboutToolStripMenuItem1.Font            = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            testOptionsToolStripMenuItem.Font       = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            autoTrackingToolStripMenuItem.Font      = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            pinToolStripMenuItem.Font               = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            deleteToolStripMenuItem.Font            = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            detectBodyToolStripMenuItem.Font        = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            autoTrackingToolStripMenuItem1.Font     = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            detectBodyToolStripMenuItem1.Font       = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            autoTrackingToolStripMenuItem2.Font     = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            removeAllROIsToolStripMenuItem.Font     = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            SaveROItoolStripMenuItem.Font           = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            loadConfigurationToolStripMenuItem.Font = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            restorToolStripMenuItem.Font            = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            exitToolStripMenuItem.Font              = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));

            roundedButtonAutoDetect.Font = new Font(font_style, 9F);
            roundedButtonAutoTracking.Font = new Font(font_style, 9F);

            buttonIgnoreArea.Font = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            labelEditingIgnoreArea.Font = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            toolStripMenuItemProtectarea.Font = new Font(font_style, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        }

        public void SetIsDownloadingUpdate(bool downloading)
        {
            // Only stores the flag; nothing in this method acts on it.
            m_downloading_update = downloading;
        }

        /// <summary>
        /// Runs before the focused control sees a key, so arrow keys can move the rectangle being
        /// edited instead of moving focus. Mode 1 turns this off completely. Each arrow moves the
        /// rectangle by 5 units and leaves width and height alone, with no clamping here. For
        /// example, Up on a rectangle at (100,40) gives (100,35). Every key that is not consumed
        /// goes to the base handler.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // The editing mode is read once per key press and used for every branch below.
            int currentMode = m_WindowCreator.GetEditngMode();
			if (currentMode != 1)
			{
	            // Filled by the getter below before they are used; the zero start values only
	            // matter if that getter leaves them unchanged.
	            int f_x = 0, f_y = 0, f_w = 0, f_h = 0;
	            // The && binds tighter than ||, so this branch runs for mode 0 in
	            // picture-in-picture display or for mode 2 in any display.
	            if ((currentMode == 0) && (m_currentDisplaymode == (int)cupola360_ControlCore.DisplayMode.ITEM_PIP) ||
	                currentMode == 2)
	            {
                    // Only the four arrow keys are matched; any other key falls out of the switch
                    // to the base call.
                    switch (keyData)
                    {
                        case Keys.Up:
                        case Keys.Down:
                        case Keys.Left:
                        case Keys.Right:
                            // Reads the current manual focus rectangle; only x or y is changed
                            // before it is written back.
                            GetFocusModeManualRect(ref f_x, ref f_y, ref f_w, ref f_h);
                            if (keyData == Keys.Up)
                            {
                                f_y -= 5;
                            }
                            else if (keyData == Keys.Down)
                            {
                                f_y += 5;
                            }
                            else if (keyData == Keys.Left)
                            {
                                f_x -= 5;
                            }
                            else if (keyData == Keys.Right)
                            {
                                f_x += 5;
                            }
                            // Returning true marks the arrow key as handled, so WinForms does not
                            // also use it for focus navigation.
                            SetFocusModeManualRect(f_x, f_y, f_w, f_h);
                            return true;
                    }
	            }
	            else if (currentMode == 3)
	            {
                    // In mode 3, Escape and Delete both remove the selection through the
                    // context-menu delete handler. They are checked before the arrow keys.
                    if (keyData == Keys.Escape || keyData == Keys.Delete)
                    {
                        deleteToolStripMenuItem_Click(this, new EventArgs());
                        return true;
                    }
                    switch (keyData)
                    {
                        case Keys.Up:
                        case Keys.Down:
                        case Keys.Left:
                        case Keys.Right:
                            // The same 5-unit nudge as above, applied to the rectangle being
                            // transformed instead of the manual focus rectangle.
                            GetTransformingRect(ref f_x, ref f_y, ref f_w, ref f_h);
                            if (keyData == Keys.Up)
                            {
                                f_y -= 5;
                            }
                            else if (keyData == Keys.Down)
                            {
                                f_y += 5;
                            }
                            else if (keyData == Keys.Left)
                            {
                                f_x -= 5;
                            }
                            else if (keyData == Keys.Right)
                            {
                                f_x += 5;
                            }
                            SetTransformingRect(f_x, f_y, f_w, f_h);
                            return true;
                    }
	            }
			}

            // Keys not consumed above, and every key in mode 1, keep their normal form behaviour.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Opens the report page returned by the API handler in the default browser, but only if
        /// IsWebLink accepts it. Otherwise it opens a fixed contact page.
        /// </summary>
        private void issueReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string link = Osc_api_handler_inst.GetReportPageLink();
            if (IsWebLink(link))
            {
                Process.Start(link);
            }
            else
                Process.Start(@"https://vendor.example/contact/");
        }

        /// <summary>
        /// Same pattern as the report item, but it falls back to the update link for the current
        /// culture from the JSON handler instead of a fixed page.
        /// </summary>
        private void manualToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string link = Osc_api_handler_inst.GetDocPageLink();
            if (IsWebLink(link))
            {
                Process.Start(link);
            }
            else
                Process.Start(json_handler_inst.GetUpdateLink(m_current_culture_name));
        }

        #region About, Error and Notification
        /// <summary>
        /// Shows the FormWer window only when m_show_wer_form is set. It is placed using this
        /// form's desktop position and size and opened modeless with this form as owner, so it does
        /// not block the main window.
        /// </summary>
        private void ShowWERForm()
        {
            if (m_show_wer_form)
            {
                string version = Application.ProductVersion;
                FormWer show_wer = new FormWer(m_resource_loader.icon_close, m_resource_loader.icon_close_focus, m_resource_loader.icon_app);
                show_wer.ChangeAboutFormPosition(DesktopLocation.X, DesktopLocation.Y, Width, Height);
                show_wer.Show(this);
            }
        }

        /// <summary>
        /// Shows the render error dialog at most once, since m_render_error_showed is never cleared
        /// in this method. The flag is set before the modal ShowDialog, so a second call made while
        /// the dialog is open returns at once. The dialog is centred on this form: Location
        /// (100,50) with size 800x600 gives a centre of (500,350).
        /// </summary>
        private void ShowRenderErrorNotify()
        {
            if (m_render_error_showed == false)
            {
                m_render_error_showed = true;
                FormRenderErrorNotify notify = new FormRenderErrorNotify(m_localized_strings.render_error_description, m_localized_strings.button_ok_name, m_localized_strings.font_style);
                notify.SetParentFormCenter(Location.X + Width / 2, Location.Y + Height / 2);
                notify.ShowDialog();
            }
        }
		#endregion

        /// <summary>
        /// Switches the window into protected (ignore) area editing. It ends any rectangle
        /// transform, shows OK and Cancel, hides the FOV buttons, options panel and base-position
        /// button, and cuts the context menu down to delete only. Then it sets the editing flag on
        /// the window creator and starts editing in the core service.
        /// </summary>
        private void buttonIgnoreArea_Click(object sender, EventArgs e)
        {
            EndTransformRect();

            ShowOKandCancel(true);
            ShowFovButtons(false);
            panelOptions.Hide();
            roundedButtonEditBasePosition.Hide();
            labelEditingIgnoreArea.Show();
            autoTrackingToolStripMenuItem.Visible = false;
            autoTrackingToolStripMenuItem1.Visible = false;
            autoTrackingToolStripMenuItem2.Visible = false;
            pinToolStripMenuItem.Visible = false;
            detectBodyToolStripMenuItem.Visible = false;
            detectBodyToolStripMenuItem1.Visible = false;
            deleteToolStripMenuItem.Visible = true;
            toolStripMenuItemProtectarea.Visible = false;
            m_enter_edit_ignore_mode = true;
            // The window creator is told about ignore-rect editing before the second
            // EndTransformRect and before the core service starts editing.
            m_WindowCreator.SetIsEditingIgnoreRect(m_enter_edit_ignore_mode);
            EndTransformRect();
            IVCCoreService_inst.StartIgnoreAreaEditing();
            IVCCoreService_inst.EnableEditWindowIgnoreIcon(false);

            // With the navigator open, the panel heights differ, so they are set back to the
            // stored values before the offsets that depend on them are recomputed.
            if (m_form_navigator.Visible)
            {
                m_form_navigator.Hide();
                panelMainUpper.Height = panelMainUpper_height;
                panelMainLower.Height = panelMainLower_height;
                // The context-menu offset is the total height of everything above the main
                // content. For example, 400 + 24 + 2 + 30 gives 456.
                m_context_menu_offset = panelMainUpper.Height + menuStrip.Height + panelTopBorder.Height + panelCaption.Height;
                // Places the editing label 5 px from the left, one button height plus 5 px above
                // the bottom of the upper panel. A 400 px panel with a 30 px button gives y = 365.
                labelEditingIgnoreArea.Location = new Point(5, panelMainUpper.Height - roundedButtonEditBasePosition.Height - 5);
            }
            // Layout is redone after the panels and controls have changed visibility and size.
            HandleNormalResizing();
        }

        /// <summary>
        /// Shows or hides the checkbox image and its label together, so they are never out of step.
        /// </summary>
        private void ShowProtectedAreaCheckBoxornot(bool show)
        {
            pictureBoxShowProtectedArea.Visible = show;
            labelShowProtectedArea.Visible = show;
        }

        /// <summary>
        /// The icon is chosen from the old flag value before the flag is flipped, so it ends up
        /// matching the new state: if drawing was on, the off icon is set and the flag becomes
        /// false. In top-down and 360 display modes, only the flag and the icon change and the core
        /// service is not told.
        /// </summary>
        private void pictureBoxShowProtectedArea_Click(object sender, EventArgs e)
        {
            if (m_draw_ignore_rect)
            {
                pictureBoxShowProtectedArea.Image = m_resource_loader.icon_checkbox_off;
            }
            else
            {
                pictureBoxShowProtectedArea.Image = m_resource_loader.icon_checkbox_on;
            }

            m_draw_ignore_rect = !m_draw_ignore_rect;
            if (m_currentDisplaymode != (int)cupola360_ControlCore.DisplayMode.ITEM_TOPDOWN && m_currentDisplaymode != (int)cupola360_ControlCore.DisplayMode.ITEM_360)
            {
                IVCCoreService_inst.DrawIgnoreRect(m_draw_ignore_rect);
            }
        }

        private void labelShowProtectedArea_Click(object sender, EventArgs e)
        {
            // Clicking the text toggles the same state as clicking the checkbox image.
            pictureBoxShowProtectedArea_Click(sender, e);
        }

        private void buttonIgnoreArea_MouseEnter(object sender, EventArgs e)
        {
            // Hover uses the accent colour for both background and border, so the flat border does
            // not show.
            buttonIgnoreArea.BackColor = m_button_color;
            buttonIgnoreArea.FlatAppearance.BorderColor = m_button_color;
        }

        private void buttonIgnoreArea_MouseLeave(object sender, EventArgs e)
        {
            // Sets the fixed gray (59,59,59) for both background and border when the pointer
            // leaves.
            buttonIgnoreArea.BackColor = Color.FromArgb(59, 59, 59);
            buttonIgnoreArea.FlatAppearance.BorderColor = Color.FromArgb(59, 59, 59);
        }

        /// <summary>
        /// Runs a single detection only when tracking is off and the new-detect buttons are
        /// enabled. The buttons are disabled before DetectOnce starts.
        /// </summary>
        private void roundedButtonAutoDetect_Click(object sender, EventArgs e)
        {
            if (!m_auto_detect_tracking_enabled && m_new_detect_layout_button_enable)
            {
                DisableNewDetectButtons();
                DetectOnce();
            }
        }

        /// <summary>
        /// Switches auto tracking on or off. The branch is chosen by m_auto_detect_enabled, while
        /// the flag that is flipped afterwards is m_auto_detect_tracking_enabled. The hover
        /// handlers and the detect button read that second flag. Both tracking menu items get a
        /// checkbox icon that matches the branch taken.
        /// </summary>
        private void roundedButtonAutoTracking_Click(object sender, EventArgs e)
        {
            if (m_new_detect_layout_button_enable)
            {
                if (m_auto_detect_enabled)//enable => disable
                {
                    // The scan animation is stopped before the core service disables tracking.
                    StopAutoDetectFaceScanAnimation();

                    IVCCoreService_inst.DisableAutoDetectTracking();

                    roundedButtonAutoDetect.FlatAppearance.MouseDownBackColor = m_button_color;
                    roundedButtonAutoDetect.FlatAppearance.MouseOverBackColor = m_button_color;
                    // These are the same idle grays (180 border, 216 text) that
                    // OnMouseLeaveNewDetect sets back.
                    roundedButtonAutoDetect.FlatAppearance.BorderColor = Color.FromArgb(180, 180, 180);
                    roundedButtonAutoDetect.ForeColor = Color.FromArgb(216, 216, 216);

                    autoTrackingToolStripMenuItem1.Image = m_resource_loader.icon_checkbox_off;
                    autoTrackingToolStripMenuItem2.Image = m_resource_loader.icon_checkbox_off;
                }
                else//disable => enable
                {
                    // Starts the scan animation, then enables tracking in the core service.
                    StartAutoDetectFaceScanAnimation();

                    IVCCoreService_inst.EnableAutoDetectTracking();

                    // While tracking runs, the detect button is drawn in dark grays, and its hover
                    // and press backgrounds are set to the dark (39,40,45). This makes it look
                    // inactive, which matches the click handler ignoring it while tracking is on.
                    roundedButtonAutoDetect.FlatAppearance.BorderColor = Color.FromArgb(64, 64, 64);
                    roundedButtonAutoDetect.ForeColor = Color.FromArgb(64, 64, 64);
                    roundedButtonAutoDetect.FlatAppearance.MouseDownBackColor = Color.FromArgb(39, 40, 45);
                    roundedButtonAutoDetect.FlatAppearance.MouseOverBackColor = Color.FromArgb(39, 40, 45);

                    roundedButtonAutoTracking.FlatAppearance.BorderColor = m_button_color;
                    roundedButtonAutoTracking.ForeColor = Color.Black;
                    
                    autoTrackingToolStripMenuItem1.Image = m_resource_loader.icon_checkbox_on;
                    autoTrackingToolStripMenuItem2.Image = m_resource_loader.icon_checkbox_on;
                }
                m_auto_detect_tracking_enabled = !m_auto_detect_tracking_enabled;
                // The window creator receives m_auto_detect_enabled, not the tracking flag that
                // was just flipped.
                m_WindowCreator.IsAutoDetectOn(m_auto_detect_enabled);
            }
        }

        /// <summary>
        /// Records the hover. The detect button is only highlighted while it can be used, meaning
        /// tracking is off and the buttons are enabled.
        /// </summary>
        private void OnMouseEnterNewDetect(object sender, EventArgs e)
        {
            m_mouse_enter_new_detect = true;
            if (!m_auto_detect_tracking_enabled && m_new_detect_layout_button_enable)
            {
                roundedButtonAutoDetect.FlatAppearance.BorderColor = m_button_color;
                roundedButtonAutoDetect.ForeColor = Color.FromArgb(39, 40, 45);
            }
        }

        private void OnMouseLeaveNewDetect(object sender, EventArgs e)
        {
            // Puts back the idle grays used elsewhere for the detect button, under the same
            // conditions as the enter handler.
            m_mouse_enter_new_detect = false;
            if (!m_auto_detect_tracking_enabled && m_new_detect_layout_button_enable)
            {
                roundedButtonAutoDetect.FlatAppearance.BorderColor = Color.FromArgb(180, 180, 180);
                roundedButtonAutoDetect.ForeColor = Color.FromArgb(216, 216, 216);
            }
        }

        /// <summary>
        /// With tracking off, hovering outlines the tracking button like the detect button. With
        /// tracking on, the hover and press backgrounds switch to the accent colour with black
        /// text, so the active button inverts under the pointer.
        /// </summary>
        private void OnMouseEnterNewTracking(object sender, EventArgs e)
        {
            m_mouse_enter_new_tracking = true;
            if (m_new_detect_layout_button_enable)
            {
                if (!m_auto_detect_tracking_enabled)
                {
                    roundedButtonAutoTracking.FlatAppearance.BorderColor = m_button_color;
                    roundedButtonAutoTracking.ForeColor = Color.FromArgb(39, 40, 45);
                }
                else
                {
                    roundedButtonAutoTracking.FlatAppearance.MouseDownBackColor = m_button_color;
                    roundedButtonAutoTracking.FlatAppearance.MouseOverBackColor = m_button_color;
                    roundedButtonAutoTracking.FlatAppearance.BorderColor = m_button_color;
                    roundedButtonAutoTracking.ForeColor = Color.Black;
                }                
            }
        }

        /// <summary>
        /// Reverses the enter handler. With tracking on, the button goes back to dark (39,40,45)
        /// backgrounds with accent-coloured border and text, which marks it as active.
        /// </summary>
        private void OnMouseLeaveNewTracking(object sender, EventArgs e)
        {
            m_mouse_enter_new_tracking = false;
            if (m_new_detect_layout_button_enable)
            {
                if (!m_auto_detect_tracking_enabled)
                {
                    roundedButtonAutoTracking.FlatAppearance.BorderColor = Color.FromArgb(180, 180, 180);
                    roundedButtonAutoTracking.ForeColor = Color.FromArgb(216, 216, 216);
                }
                else
                {
                    roundedButtonAutoTracking.FlatAppearance.MouseDownBackColor = Color.FromArgb(39, 40, 45);
                    roundedButtonAutoTracking.FlatAppearance.MouseOverBackColor = Color.FromArgb(39, 40, 45);
                    roundedButtonAutoTracking.FlatAppearance.BorderColor = m_button_color;
                    roundedButtonAutoTracking.ForeColor = m_button_color;
                }
            }
        }

        private void detectBodyToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // The second detect-body menu item uses the first item's handler, so both behave the
            // same.
            detectBodyToolStripMenuItem_Click(sender, e);
        }

        private void autoTrackingToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            // Forwards to the first menu variant's tracking handler.
            autoTrackingToolStripMenuItem1_Click(sender, e);
        }

        /// <summary>
        /// Runs once the form has first appeared. The firmware update prompt is posted with
        /// BeginInvoke, so it runs from the message loop after this handler returns, and only when
        /// direct_link is not set. The notification is shown when no time has been stored yet or
        /// when the stored time differs from the server's.
        /// </summary>
        private void FormVC_Shown(object sender, EventArgs e)
        {
            if (m_show_studio_update && !direct_link) 
            {
                this.BeginInvoke(delegate_show_fw_update, 1);
            }

            if (Osc_api_handler_inst.HasNotification())
            {
                // CreateSubKey opens the key or creates it if it is missing. The "" default sends
                // a missing value to the show-notification branch below.
                string latest_notify_date_time = (string)Registry.CurrentUser.CreateSubKey("Software\\PRILALOR\\" + typeof(Program).Assembly.GetName().Name).GetValue("latest_notification_date_time", "");

                DateTime registryDateTime = new DateTime();
                if (string.IsNullOrEmpty(latest_notify_date_time))
                {
                    this.BeginInvoke(delegate_show_notification);
                }
                else
                {
                    try
                    {
                        // The stored time is parsed with the en-US culture, not the user's
                        // culture, so the saved text always reads back the same way.
                        registryDateTime = DateTime.Parse(latest_notify_date_time, new CultureInfo("en-US"));
                        DateTime webDateTime = Osc_api_handler_inst.GetNotificationTime();
                        TimeSpan t1 = new TimeSpan(registryDateTime.Ticks);
                        TimeSpan t2 = new TimeSpan(webDateTime.Ticks);
                        // Duration makes the gap absolute, so an older or newer server time counts
                        // the same. The cast to int drops fractions: a 0.9 s gap counts as equal,
                        // and a 1.5 s gap posts the notification.
                        TimeSpan diff = t2.Subtract(t1).Duration();
                        if ((int)diff.TotalSeconds != 0 || string.IsNullOrEmpty(latest_notify_date_time))
                        {
                            this.BeginInvoke(delegate_show_notification);
                        }
                    }
                    catch (FormatException)
                    {
                        // A stored value that cannot be parsed is only logged, and no notification
                        // is posted on this start.
                        DebugPrint("Parse notification datetime got FormatException");
                    }
                }
            }
            // The tray icon is shown whatever happened with the update and notification checks.
            notifyIcon.Visible = true;
        }

        /// <summary>
        /// Shows the notification button and restarts its animation from the first frame by
        /// resetting the index before starting the timer.
        /// </summary>
        private void ShowNotification()
        {
            buttonNotification.Visible = true;
            // The edit button moves out from under the notification button it now stands beside.
            ChangeFOVEditButtonPosition();
            m_NotifyAnimation_idx = 0;
            m_NotifyAnimation_timer.Start();
        }

        /// <summary>
        /// Same link pattern as the report item: the logo link from the API handler if IsWebLink
        /// accepts it, otherwise a fixed home page.
        /// </summary>
        private void pictureBoxPoweredBy_Click(object sender, EventArgs e)
        {
            string link = Osc_api_handler_inst.GetLogoLink();
            if (IsWebLink(link))
            {
                Process.Start(link);
            }
            else
                Process.Start(@"https://vendor.example/");
        }

		#region Local Functions(built-in)
        private void buttonResetEffect_Click(object sender, EventArgs e)
        {
            // Only delegates to ResetEffect.
            ResetEffect();
        }
		#endregion

        #region SaveROI
        /// <summary>
        /// Asks the core service to save a snapshot of the current ROIs.
        /// </summary>
        private void SaveROItoolStripMenuItem_Click(object sender, EventArgs e)
        {
            IVCCoreService_inst.SaveROISanpshot();
        }

        private void SaveROItoolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // The second menu entry shares the first one's snapshot action.
            SaveROItoolStripMenuItem_Click(sender, e);
        }

        /// <summary>
        /// Passes the index to the JSON handler unchanged; no range check is done here.
        /// </summary>
        public void SetSaveROIIndex(int idx)
        {
            json_handler_inst.SetSelectedRecordROIs(idx);
        }
        #endregion
    }
}
