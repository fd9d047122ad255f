/*
 * Partial form code that applies image presets, handles update checks and tray actions, and runs
 * the base-position and ignore-area edit modes with their field-of-view buttons.
 * SetPresetsComboBoxItem loads the preset list, fills the combo box and queues the stored preset
 * index through BeginInvoke; ChangePresetSelection then selects it, and the combo box's selection
 * handler clamps the preset values, moves the sliders and sends the values to the video core. EV
 * and camera gamma either go into queues guarded by m_monitor or, for EV on a LAN connection, go
 * out on a new thread. Entering base-position editing saves the offset and FOV state, and the OK
 * and Cancel handlers either keep that state or restore it before the layout is resized again.
 */
namespace DalteLio
{
    using ZBobb;
    using CustomComboBox;
    using RoundedButton;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Net.NetworkInformation;
    using System.Threading;
    using Microsoft.Win32;
    using Newtonsoft.Json.Linq;
    using System.Net.Http;
    using System.IO.Compression;
    using XComponent.SliderBar;
    using Newtonsoft.Json;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Diagnostics;

    public partial class DalteLio : Form
    {
        /// <summary>
        /// Holds -1 until SetPresetsComboBoxItem sets it to the last list index. While it is -1, an
        /// empty selection (-1) also counts as the custom preset.
        /// </summary>
        static int m_preset_custom_id = -1;  //The id for preset "Custom"
        /// <summary>
        /// Set at the end of every selection change. When it equals the custom id and the new
        /// selection does not, the slider state is saved back into the custom preset first.
        /// </summary>
        static int m_previous_preset_id = -1;//The last custom preset

        /// <summary>
        /// Set to true at the end of each selection change and by ChangePresetSelection before it
        /// selects an index, so later selections apply their values.
        /// </summary>
        static bool m_apply_custom_value = false; //Forbid the initial trigger when start

        /// <summary>
        /// Recomputed as the sum of the upper panel, menu strip, top border and caption heights
        /// whenever the navigator is shown or hidden around the edit modes.
        /// </summary>
        static int m_context_menu_offset = 90; //The context menu offset to fit the panel height

        //Gamma in firmware or windows software
        static bool m_use_camera_gamma = false;

        /// <summary>
        /// When direct_link is set, the download page opens at once. Otherwise a known new version
        /// takes the firmware/app update path, and if there is none a modal "latest version" dialog
        /// opens centred on this form.
        /// </summary>
        void CheckUpdateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!direct_link)
            {
                // The delegate is called through BeginInvoke, and the method returns so the
                // "latest version" dialog never shows next to the update prompt.
                if (Osc_api_handler_inst.GetHasNewVersion())
                {
                    BeginInvoke(delegate_show_fw_update, new object[] { 1 });
                    return;
                }

                string download_link = Osc_api_handler_inst.GetDownloadPageLink();
                // A link from the API that is not an absolute http/https URI is replaced by the
                // per-culture update link from the JSON settings.
                if(!IsWebLink(download_link))
                {
                    download_link = json_handler_inst.GetUpdateLink(m_current_culture_name);
                }

                FormLatestNotify formLatestNotify = new FormLatestNotify
                    (download_link, m_localized_strings.app_version_latest_name,
                    m_localized_strings.button_ok_name, m_localized_strings.update_page_name, m_localized_strings.font_style);
                formLatestNotify.SetParentFormCenter(Location.X + Width / 2, Location.Y + Height / 2);
                formLatestNotify.ShowDialog();
            }
            else
            {
                string download_link = Osc_api_handler_inst.GetDownloadPageLink();
                if (!IsWebLink(download_link))
                {
                    download_link = json_handler_inst.GetUpdateLink(m_current_culture_name);
                }
                // Hands the link to the shell, so it opens with the system's default handler for
                // that scheme.
                System.Diagnostics.Process.Start(download_link);
            }
        }

        /// <summary>
        /// Accepts only absolute URIs whose scheme is http or https. Null, relative text, a bare
        /// host without a scheme, and any other scheme all return false.
        /// </summary>
        private static bool IsWebLink(string link)
        {
            Uri uri;
            return Uri.TryCreate(link, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        /// <summary>
        /// Applies the preset at this index to the combo box and pushes its values straight to the
        /// video core; the selection change it makes moves the sliders.
        /// </summary>
        private void ChangePresetSelection(int focus_preset)
        {
            // A null list does nothing, and so does an index outside 0..Count-1, such as a stored
            // index left over from a longer preset list.
            if (m_preset_list != null)
            {
                int preset_index = focus_preset;

                if (preset_index >= 0 && preset_index <= m_preset_list.Count - 1)
                {
                    // The flag has to be raised before SelectedIndex is set, so the selection
                    // handler applies the preset even on the first change after startup.
                    m_apply_custom_value = true;
                    customComboBoxPresets.SelectedIndex = preset_index;

                    float ev_value = m_preset_list[preset_index].ev_value;
                    int flicker_level = m_preset_list[preset_index].flickr_level;
                    int lighting_value = m_preset_list[preset_index].lighting_value;
                    int gamma_value = m_preset_list[preset_index].gamma_value;
                    int nr_value = m_preset_list[preset_index].nr_value;
                    
                    // EV is clamped to [-2, 2], so 2.5 becomes 2. Flicker is clamped to 0..2, and
                    // lighting, gamma and NR to 0..100.
                    if (ev_value > 2) { ev_value = 2;}
                    else if (ev_value < -2) { ev_value = -2; }

                    if (flicker_level < 0) { flicker_level = 0; }
                    else if (flicker_level > 2) { flicker_level = 2; }

                    // When the settings disable auto flicker, an auto preset is switched to 50 Hz
                    // before it is applied.
                    if (json_handler_inst.GetDisableAutoFlicker() && flicker_level == (int)cupola360_ControlCore.FlickerLevel.FLICKER_AUTO)
                    {
                        flicker_level = (int)cupola360_ControlCore.FlickerLevel.FLICKER_50HZ;
                    }
                    
                    if (lighting_value > 100){lighting_value = 100;}
                    else if(lighting_value < 0){lighting_value = 0;}

                    if (gamma_value > 100) { gamma_value = 100; }
                    else if (gamma_value < 0) { gamma_value = 0; }

                    if (nr_value > 100) { nr_value = 100; }
                    else if (nr_value < 0) { nr_value = 0; }

                    switch (flicker_level)
                    {
                        case (int)cupola360_ControlCore.FlickerLevel.FLICKER_AUTO:
                            SetFlickerAuto();
                            break;
                        case (int)cupola360_ControlCore.FlickerLevel.FLICKER_50HZ:
                            SetFlicker50Hz();
                            break;
                        case (int)cupola360_ControlCore.FlickerLevel.FLICKER_60HZ:
                            SetFlicker60Hz();
                            break;
                    }

                    // Without a LAN connection, EV is queued under m_monitor for a consumer
                    // elsewhere. With one, each call starts a new thread running
                    // network_send_EV_value, and ev_value is not passed to that thread here.
                    if (m_connected_to_LAN == false)
                    {
                        lock (m_monitor)
                        {
                            m_ev_queued_value.Enqueue(ev_value);
                        }
                    }
                    else
                    {
                        Thread t = new Thread(new ThreadStart(
                        network_send_EV_value));
                        t.Start();
                    }

                    bool flag = false;

                    // A value of zero sends flag false, which turns the effect off. The ratio is
                    // value/100, so 75 gives 0.75.
                    if (lighting_value != 0) { flag = true; }
                    m_lighting_value = lighting_value;
                    float ratio = m_lighting_value / 100.0F;

                    IVCCoreService_inst.SetLightRatio(flag, ratio);

                    flag = false;

                    if (nr_value != 0) { flag = true; }
                    // Integer division maps 0..100 onto levels 0..5; for example, 45 becomes 2.
                    // The flag follows nr_value, so an nr_value of 10 sends flag true with level
                    // 0.
                    m_denoise_value = nr_value / 20;

                    IVCCoreService_inst.SetDenoiseLevel(flag, m_denoise_value);

                    flag = false;

                    if (gamma_value != 0) { flag = true; }
                    m_gamma_value = gamma_value;
                    // The gamma value is stored in the JSON handler before it is applied.
                    json_handler_inst.SetPresetsGammaValue(m_gamma_value);

                    if (m_use_camera_gamma == false)
                    {
                        // Formula ( R_out = R_in ^ (1 - m_gamma_value * 0.006) )
                        double range = m_gamma_value * 100.0 * 0.006;
                        // The ratio works out to 1 - gamma*0.006. Gamma 50 gives range 30 and
                        // ratio 0.7, gamma 100 gives 0.4, and gamma 0 gives 1 with flag false.
                        ratio = 1 - (float)range / 100.0F;

                        IVCCoreService_inst.SetGammaRatio(flag, ratio);
                    }
                    else
                    {
                        // With camera gamma, the raw 0..100 value is queued under m_monitor and no
                        // ratio is computed.
                        lock (m_monitor)
                        {
                            m_gamma_queued_value.Enqueue(m_gamma_value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Puts focus back on the form and repaints the options panel together with its child
        /// controls.
        /// </summary>
        private void optionPanelVisibleChanged(object sender, EventArgs e)
        {
            this.Focus();
            panelOptions.Invalidate(true);
        }
        /// <summary>
        /// Returns the error panel to its "searching" state and then tries the UVC connection
        /// again.
        /// </summary>
        private void buttonRetry_Click(object sender, EventArgs e)
        {
            pictureBoxConnectionError.Hide();
            buttonRetry.Hide();
            panelConnectionError.Size = new System.Drawing.Size(300, 115);
            labelConnectionError.ForeColor = System.Drawing.SystemColors.Control;
            labelConnectionError.Text = m_localized_strings.msg_searching;
            // Centres the label horizontally: a 300-wide panel and a 120-wide label give x = 90.
            // The label's width is read after its text is set.
            int pos = panelConnectionError.Width / 2 - labelConnectionError.Width / 2;
            labelConnectionError.Location = new System.Drawing.Point(pos, labelConnectionError.Location.Y);
            connect_UVC();
        }

        /// <summary>
        /// Called both from the tray menu and by double-clicking the notify icon.
        /// </summary>
        private void RestoreFormVC()
        {
            DebugPrint("Restore from system tray.");

            //Show window and set always on top
            base.Show();

            //Restore window size as original size
            WindowState = System.Windows.Forms.FormWindowState.Normal;
        }

        private void restorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RestoreFormVC();
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The flag is raised before Close so it is already set while the form closes.
            m_true_exit = true;

            Close();
        }

        private void notifyIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            RestoreFormVC();
        }

        /// <summary>
        /// These four methods pass latency, FPS and output resolution on to the diagnostics form.
        /// </summary>
        public void updateBackdoorLatancy(long ms)
        {
            m_form_backdoor.UpdateLatency(ms);
        }
        public void updateBackdoorInFPS(float fps)
        {
            m_form_backdoor.UpdateInFPS(fps);
        }
        public void updateBackdoorOutFPS(float fps)
        {
            m_form_backdoor.UpdateOutFPS(fps);
        }

        public void updateBackdoorOutputResolution(int width, int height)
        {
            m_form_backdoor.UpdateCurrentReolution(width, height);
        }

        /// <summary>
        /// m_check_preset_name stays false while this handler runs and is set back to true at the
        /// end.
        /// </summary>
        private void customComboBoxPresets_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_check_preset_name = false;

            int c_index = customComboBoxPresets.SelectedIndex;

            // The advanced settings panel and the reset button are shown only while the custom
            // preset is selected.
            if (c_index == m_preset_custom_id)
            {
                if (panelAdvancedSetting.Visible == false)
                {
                    panelAdvancedSetting.Show();
                }

                if (buttonResetEffect.Visible == false)
                {
                    buttonResetEffect.Show();
                }
            }
            else
            {
                if (panelAdvancedSetting.Visible == true)
                {
                    panelAdvancedSetting.Hide();
                }

                if (buttonResetEffect.Visible == true)
                {
                    buttonResetEffect.Hide();
                }
            }

            if (m_previous_preset_id == m_preset_custom_id && c_index != m_preset_custom_id)
            {
                // The EV slider holds hundredths, so 150 is saved as 1.5. Gamma comes from
                // m_gamma_value rather than from its slider.
                m_preset_list[m_preset_custom_id].ev_value = trackBarEV.Value / 100.0f;
                m_preset_list[m_preset_custom_id].flickr_level = m_currentFlickerSetting;
                m_preset_list[m_preset_custom_id].lighting_value = trackBarLighting.Value;
                m_preset_list[m_preset_custom_id].nr_value = trackBar3DNR.Value;
                m_preset_list[m_preset_custom_id].gamma_value = m_gamma_value;
            }

            // m_apply_custom_value is false until the first selection change has run, so the first
            // event only records the previous id and applies nothing, unless ChangePresetSelection
            // made it; a selection of -1 also passes this test.
            if (c_index <= m_preset_list.Count - 1 && m_apply_custom_value == true)
            {
                // The preset is clamped and adjusted the same way as in ChangePresetSelection.
                // After that, each slider is set to its target, and that assignment moves the
                // slider.
                float ev_value = m_preset_list[c_index].ev_value;
                int flicker_level = m_preset_list[c_index].flickr_level;
                int lighting_value = m_preset_list[c_index].lighting_value;
                int gamma_value = m_preset_list[c_index].gamma_value;
                int nr_value = m_preset_list[c_index].nr_value;
                if (ev_value > 2) { ev_value = 2; }
                else if (ev_value < -2) { ev_value = -2; }

                if (flicker_level < 0) { flicker_level = 0; }
                else if (flicker_level > 2) { flicker_level = 2; }

                if (json_handler_inst.GetDisableAutoFlicker() && flicker_level == (int)cupola360_ControlCore.FlickerLevel.FLICKER_AUTO)
                {
                    flicker_level = (int)cupola360_ControlCore.FlickerLevel.FLICKER_50HZ;
                }

                if (lighting_value > 100) { lighting_value = 100; }
                else if (lighting_value < 0) { lighting_value = 0; }

                if (gamma_value > 100) { gamma_value = 100; }
                else if (gamma_value < 0) { gamma_value = 0; }

                if (nr_value > 100) { nr_value = 100; }
                else if (nr_value < 0) { nr_value = 0; }

                switch (flicker_level)
                {
                    case (int)cupola360_ControlCore.FlickerLevel.FLICKER_AUTO:
                        SetFlickerAuto();
                        break;
                    case (int)cupola360_ControlCore.FlickerLevel.FLICKER_50HZ:
                        SetFlicker50Hz();
                        break;
                    case (int)cupola360_ControlCore.FlickerLevel.FLICKER_60HZ:
                        SetFlicker60Hz();
                        break;
                }

                // If the EV slider already holds the target, assigning the same value changes
                // nothing, so m_EV_value is set here directly. The cast truncates, so 0.333
                // becomes 33.
                if (trackBarEV.Value == (int)(ev_value * 100))
                {
                    m_EV_value = trackBarEV.Value;
                }

                trackBarEV.Value = (int)(ev_value * 100);

                if (m_connected_to_LAN == false)
                {
                    lock (m_monitor)
                    {
                        m_ev_queued_value.Enqueue(ev_value);
                    }
                }
                else
                {
                    Thread t = new Thread(new ThreadStart(
                    network_send_EV_value));
                    t.Start();
                }

                // When the slider already holds the target, its text box and the video core are
                // updated by hand. Otherwise the assignment below moves the slider. The same
                // pattern is used for NR and gamma.
                if (trackBarLighting.Value == lighting_value)
                {
                    alphaBlendTextBoxLighting.Text = lighting_value.ToString();

                    bool flag = false;

                    if (lighting_value != 0) { flag = true; }
                    m_lighting_value = lighting_value;
                    float ratio = m_lighting_value / 100.0F;

                    IVCCoreService_inst.SetLightRatio(flag, ratio);
                }
                trackBarLighting.Value = lighting_value;

                if (trackBar3DNR.Value == nr_value)
                {
                    alphaBlendTextBox3DNR.Text = nr_value.ToString();

                    bool flag = false;

                    if (nr_value != 0) { flag = true; }
                    // The same integer division applies here: NR 0..100 maps to denoise levels
                    // 0..5.
                    m_denoise_value = nr_value / 20;

                    IVCCoreService_inst.SetDenoiseLevel(flag, m_denoise_value);
                }
                trackBar3DNR.Value = nr_value;

                if (trackBarGamma.Value == gamma_value)
                {
                    alphaBlendTextBoxGamma.Text = gamma_value.ToString();

                    bool flag = false;

                    if (gamma_value != 0) { flag = true; }
                    m_gamma_value = gamma_value;

                    if (m_use_camera_gamma == false)
                    {
                        // Formula ( R_out = R_in ^ (1 - m_gamma_value * 0.006) )
                        double range = m_gamma_value * 100.0 * 0.006;
                        float ratio = 1 - (float)range / 100.0F;
                        IVCCoreService_inst.SetGammaRatio(flag, ratio);
                    }
                    else
                    {
                        lock (m_monitor)
                        {
                            m_gamma_queued_value.Enqueue(m_gamma_value);
                        }
                    }
                }
                trackBarGamma.Value = gamma_value;
            }

            m_check_preset_name = true;
            m_apply_custom_value = true;
            // The index is recorded so the next change can tell that it is leaving the custom
            // preset.
            m_previous_preset_id = c_index;
        }
        /// <summary>
        /// Rebuilds the preset combo box from the JSON presets and then restores the last selected
        /// preset.
        /// </summary>
        void SetPresetsComboBoxItem()
        {
            m_preset_list = json_handler_inst.GetPresets();

            if(m_preset_list != null)
            {
                string[] array = new string[0];

                if (m_localized_strings.presets_name != null)
                {
                    // Localized names are matched to presets by position. Any preset beyond the
                    // end of the localized array uses its own name.
                    array = m_localized_strings.presets_name.Select(jv => (string)jv).ToArray();
                }

                int default_flicker_value = IVCCoreService_inst.GetFlickerDefaultValue();
                int default_gamma_value = IVCCoreService_inst.GetGammaDefaultValue();

                // A reconnect fills the combo box again.
                customComboBoxPresets.Items.Clear();
                for (int i = 0; i < m_preset_list.Count; i++)
                {
                    // The core's defaults overwrite every preset's flicker and gamma, so these two
                    // values from the JSON presets are not used.
                    m_preset_list[i].flickr_level = default_flicker_value;
                    m_preset_list[i].gamma_value = default_gamma_value;

                    if (i <= array.Length - 1)
                    {
                        customComboBoxPresets.Items.Add(array[i]);
                    }
                    else
                    {
                        customComboBoxPresets.Items.Add(m_preset_list[i].name);
                    }
                }
                // The custom preset is taken to be the last entry in the list.
                m_preset_custom_id = m_preset_list.Count - 1;

                //Load last focus preset
                int last_preset = (int)Registry.CurrentUser.CreateSubKey(String.Format("Software\\PRILALOR\\{0}", typeof(Program).Assembly.GetName().Name)).GetValue("focus_preset_id", 0);
                // The call is deferred through BeginInvoke so the selection runs from the message
                // loop after this fill has finished.
                BeginInvoke(delegate_change_preset_sel, new object[] { last_preset });
            }
        }

        private void testOptionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_form_backdoor.Visible == false)
            {
                m_form_backdoor.Show();
            }
        }

        /// <summary>
        /// A click on the label does the same as the button: it runs DetectBody.
        /// </summary>
        private void labelAutoDetect_Click(object sender, EventArgs e)
        {
            buttonAutoDetect_Click(sender, e);
        }
        private void buttonAutoDetect_Click(object sender, EventArgs e)
        {
            DetectBody();
        }

        /// <summary>
        /// Enters base-position editing. The current offset is saved so Cancel can restore it, then
        /// the OK/Cancel and FOV buttons replace the options panel.
        /// </summary>
        private void roundedButtonEditBasePosition_Click(object sender, EventArgs e)
        {
            DebugPrint("Enter edit base position mode.");

            m_previous_base_position_offset = IVCCoreService_inst.GetNewBasePositionOffset();

            EndTransformRect();

            m_WindowCreator.SetEditingMode(1, m_is_360_fov);

            ShowOKandCancel(true);
            ShowFovButtons(true);

            panelOptions.Hide();

            m_enter_edit_base_mode = true;

            IVCCoreService_inst.EnableDrawRect(false);

            // A large visible navigator is hidden and the upper and lower panels go back to their
            // stored heights. The OK and Cancel handlers show it again.
            if (m_form_navigator.IsLargeNavigator() && m_form_navigator.Visible)
            {
                m_form_navigator.Hide();
                panelMainUpper.Height = panelMainUpper_height;
                panelMainLower.Height = panelMainLower_height;
                m_context_menu_offset = panelMainUpper.Height + menuStrip.Height + panelTopBorder.Height + panelCaption.Height;
                // The ignore-area label is placed 5 px from the left, with its top at the upper
                // panel's height minus the edit button's height minus 5.
                labelEditingIgnoreArea.Location = new System.Drawing.Point(5, panelMainUpper.Height - roundedButtonEditBasePosition.Height - 5);
            }

            roundedButtonEditBasePosition.Hide();

            HandleNormalResizing();

            if (m_is_360_fov)
            {
                IVCCoreService_inst.EnableDrawRefLine(true);
            }
        }

        /// <summary>
        /// Does nothing if FOV 1 is already active. Otherwise it applies the stored vertical FOV
        /// and draws button 1 in black with an accent border, and the others in white. ChangeToFOV2
        /// and ChangeToFOV3 do the same for their own buttons.
        /// </summary>
        private void ChangeToFOV1()
        {
            if (m_current_FOV_setting != 1)
            {
                m_current_FOV_setting = 1;
                SetCameraVerticalFOV(m_FOV1_value);
                roundedButtonFOV1.ForeColor = Color.Black;
                roundedButtonFOV1.FlatAppearance.BorderColor = m_button_color;
                roundedButtonFOV2.ForeColor = Color.White;
                roundedButtonFOV2.FlatAppearance.BorderColor = Color.White;
                roundedButtonFOV3.ForeColor = Color.White;
                roundedButtonFOV3.FlatAppearance.BorderColor = Color.White;
            }
        }

        private void ChangeToFOV2()
        {
            if (m_current_FOV_setting != 2)
            {
                m_current_FOV_setting = 2;
                SetCameraVerticalFOV(m_FOV2_value);
                roundedButtonFOV1.ForeColor = Color.White;
                roundedButtonFOV1.FlatAppearance.BorderColor = Color.White;
                roundedButtonFOV2.ForeColor = Color.Black;
                roundedButtonFOV2.FlatAppearance.BorderColor = m_button_color;
                roundedButtonFOV3.ForeColor = Color.White;
                roundedButtonFOV3.FlatAppearance.BorderColor = Color.White;
            }
        }

        private void ChangeToFOV3()
        {
            if (m_current_FOV_setting != 3)
            {
                m_current_FOV_setting = 3;
                SetCameraVerticalFOV(m_FOV3_value);
                roundedButtonFOV1.ForeColor = Color.White;
                roundedButtonFOV1.FlatAppearance.BorderColor = Color.White;
                roundedButtonFOV2.ForeColor = Color.White;
                roundedButtonFOV2.FlatAppearance.BorderColor = Color.White;
                roundedButtonFOV3.ForeColor = Color.Black;
                roundedButtonFOV3.FlatAppearance.BorderColor = m_button_color;
            }
        }

        /// <summary>
        /// Outside 360 FOV, changing the FOV also clears every rectangle. The FOV2 and FOV3 buttons
        /// work the same way.
        /// </summary>
        private void roundedButtonFOV1_Click(object sender, EventArgs e)
        {
            ChangeToFOV1();

            if (m_is_360_fov == false)
            {
                IVCCoreService_inst.ClearAllRects();
            }
        }

        private void roundedButtonFOV2_Click(object sender, EventArgs e)
        {
            ChangeToFOV2();

            if (m_is_360_fov == false)
            {
                IVCCoreService_inst.ClearAllRects();
            }
        }

        private void roundedButtonFOV3_Click(object sender, EventArgs e)
        {
            ChangeToFOV3();

            if (m_is_360_fov == false)
            {
                IVCCoreService_inst.ClearAllRects();
            }
        }

        /// <summary>
        /// Reverts base-position editing: the FOV that was in effect before editing and the saved
        /// offset are both put back.
        /// </summary>
        private void CancelBaseposition()
        {
            //Cancel button click
            if (m_current_FOV_setting != m_pre_FOV_setting)
            {
                // Any value of m_pre_FOV_setting other than 1, 2 or 3 leaves the current FOV as it
                // is.
                if (m_pre_FOV_setting == 1)
                {
                    ChangeToFOV1();
                }
                else if (m_pre_FOV_setting == 2)
                {
                    ChangeToFOV2();
                }
                else if (m_pre_FOV_setting == 3)
                {
                    ChangeToFOV3();
                }
            }

            IVCCoreService_inst.SetNewBasePositionOffset(m_previous_base_position_offset);
            m_current_base_position_offset = m_previous_base_position_offset;

            // m_video_ratio cancels out, so total_n equals m_actual_width and scaling maps camera
            // pixels to panel pixels; for width 3840 in a 960-wide panel the ratio is 4, and an
            // offset of 400 is drawn at 100, negated without the mirror.
            float total_n = m_actual_width * m_video_ratio * (1.0f / m_video_ratio);
            float scaling_ratio = total_n / panelMainMiddle.Width;

            m_WindowCreator.SetCurrectBasePositionOffset((int)(m_previous_base_position_offset / scaling_ratio) * (m_enable_mirror ? 1 : -1));
            m_enter_edit_base_mode = false;

            // The options panel comes back before the buttons hide: Mono moves only the visible
            // anchored controls when the panel narrows the window's middle again.
            panelOptions.Show();
            ShowOKandCancel(false);
            ShowFovButtons(false);

            // Rectangles are drawn again except in the top-down and 360 display modes.
            if (m_currentDisplaymode != (int)cupola360_ControlCore.DisplayMode.ITEM_TOPDOWN && m_currentDisplaymode != (int)cupola360_ControlCore.DisplayMode.ITEM_360)
            {
                IVCCoreService_inst.EnableDrawRect(true);
            }

            IVCCoreService_inst.EnableDrawRefLine(false);

            // The editing mode goes back to 0, or to 2 in manual focus mode.
            int focus_mode = 0;
            if (m_is_manual_focus_mode == true)
            {
                focus_mode = 2;
            }

            m_WindowCreator.SetEditingMode(focus_mode, m_is_360_fov);
            HandleNormalResizing();
        }

        /// <summary>
        /// Leaves ignore-area editing without keeping the changes (EndIgnoreAreaEditing(false)) and
        /// shows the menu items again that editing had hidden.
        /// </summary>
        private void CancelIgnoreEditMode()
        {
            autoTrackingToolStripMenuItem.Visible = true;
            autoTrackingToolStripMenuItem1.Visible = true;
            autoTrackingToolStripMenuItem2.Visible = true;
            pinToolStripMenuItem.Visible = true;
            detectBodyToolStripMenuItem.Visible = true;
            detectBodyToolStripMenuItem1.Visible = true;
            toolStripMenuItemProtectarea.Visible = true;
            m_enter_edit_ignore_mode = false;
            m_WindowCreator.SetIsEditingIgnoreRect(m_enter_edit_ignore_mode);
            IVCCoreService_inst.EndIgnoreAreaEditing(false);
            IVCCoreService_inst.EnableEditWindowIgnoreIcon(true);

            EndTransformRect();

            panelOptions.Show();
            ShowOKandCancel(false);
            // FOV buttons stay visible only when the FOV is not 360.
            ShowFovButtons(!m_is_360_fov);

            HandleNormalResizing();
        }

        private void roundedButtonCancel_Click(object sender, EventArgs e)
        {

            // A hidden navigator means edit mode had hidden it. It is shown again with 40 px upper
            // and lower panels, and the edit button and label go next to the notification button
            // when that button is visible, or 5 px from the left when it is not.
            if (m_form_navigator.Visible == false)
            {
                m_form_navigator.Show();
                panelMainUpper.Height = 40;
                panelMainLower.Height = 40;
                m_context_menu_offset = panelMainUpper.Height + menuStrip.Height + panelTopBorder.Height + panelCaption.Height;

                //Compatible to highlight tip
                if (buttonNotification.Visible)
                {
                    roundedButtonEditBasePosition.Location = new System.Drawing.Point(buttonNotification.Location.X + buttonNotification.Width + 5, buttonNotification.Location.Y + 5);
                    labelEditingIgnoreArea.Location = new System.Drawing.Point(buttonNotification.Location.X + buttonNotification.Width + 5, buttonNotification.Location.Y + 5);
                }
                else
                {
                    roundedButtonEditBasePosition.Location = new System.Drawing.Point(5, buttonNotification.Location.Y + 5);
                    labelEditingIgnoreArea.Location = new System.Drawing.Point(5, buttonNotification.Location.Y + 5);
                }
            }

            //Only available in partial and spherical FOV
            if (m_is_360_fov)
            {
                roundedButtonEditBasePosition.Show();
            }

            labelEditingIgnoreArea.Hide();

            // Base-position editing is checked first, so if both flags are set only that mode is
            // cancelled.
            if (m_enter_edit_base_mode)
            {
                CancelBaseposition();
            }
            else if(m_enter_edit_ignore_mode)
            {
                CancelIgnoreEditMode();
            }
        }

        /// <summary>
        /// Commits whichever edit mode is active, after the same navigator restore as Cancel.
        /// Unlike Cancel, it shows the edit button whether or not the FOV is 360.
        /// </summary>
        private void roundedButtonOK_Click(object sender, EventArgs e)
        {
            if (m_form_navigator.Visible == false)
            {
                m_form_navigator.Show();
                panelMainUpper.Height = 40;
                panelMainLower.Height = 40;
                m_context_menu_offset = panelMainUpper.Height + menuStrip.Height + panelTopBorder.Height + panelCaption.Height;

                //Compatible to highlight tip
                if (buttonNotification.Visible)
                {
                    roundedButtonEditBasePosition.Location = new System.Drawing.Point(buttonNotification.Location.X + buttonNotification.Width + 5, buttonNotification.Location.Y + 5);
                    labelEditingIgnoreArea.Location = new System.Drawing.Point(buttonNotification.Location.X + buttonNotification.Width + 5, buttonNotification.Location.Y + 5);
                }
                else
                {
                    roundedButtonEditBasePosition.Location = new System.Drawing.Point(5, buttonNotification.Location.Y + 5);
                    labelEditingIgnoreArea.Location = new System.Drawing.Point(5, buttonNotification.Location.Y + 5);
                }
            }

            roundedButtonEditBasePosition.Show();
            
            labelEditingIgnoreArea.Hide();

            panelOptions.Show();
            ShowOKandCancel(false);
            ShowFovButtons(!m_is_360_fov);

            if (m_enter_edit_ignore_mode)
            {
                autoTrackingToolStripMenuItem.Visible = true;
                autoTrackingToolStripMenuItem1.Visible = true;
                autoTrackingToolStripMenuItem2.Visible = true;
                pinToolStripMenuItem.Visible = true;
                detectBodyToolStripMenuItem.Visible = true;
                detectBodyToolStripMenuItem1.Visible = true;
                toolStripMenuItemProtectarea.Visible = true;

                m_enter_edit_ignore_mode = false;
                m_WindowCreator.SetIsEditingIgnoreRect(m_enter_edit_ignore_mode);
                // Passing true keeps the edited ignore area.
                IVCCoreService_inst.EndIgnoreAreaEditing(true);
                IVCCoreService_inst.EnableEditWindowIgnoreIcon(true);

                EndTransformRect();

                //Custom bg in spherical mode, ignore_rect has not ready in spherical mode
                if(m_currentDisplaymode == (int)cupola360_ControlCore.DisplayMode.ITEM_TOPDOWN || m_currentDisplaymode == (int)cupola360_ControlCore.DisplayMode.ITEM_360)
                {
                    IVCCoreService_inst.EnableDrawRect(false);
                }

                //Force enabling trackking mode when applying ignore rect in tracking mode
                roundedButtonAutoDetect_Click(sender, e);
            }
            else
            {
                DebugPrint("Apply base position editing.");

                // A changed FOV clears all rectangles, and the new FOV becomes the baseline for
                // the next Cancel.
                if (m_current_FOV_setting != m_pre_FOV_setting)
                {
                    IVCCoreService_inst.ClearAllRects();
                }
                m_pre_FOV_setting = m_current_FOV_setting;
                m_enter_edit_base_mode = false;

                if (m_currentDisplaymode != (int)cupola360_ControlCore.DisplayMode.ITEM_TOPDOWN && m_currentDisplaymode != (int)cupola360_ControlCore.DisplayMode.ITEM_360)
                {
                    IVCCoreService_inst.EnableDrawRect(true);
                }

                IVCCoreService_inst.EnableDrawRefLine(false);

                int focus_mode = 0;
                if (m_is_manual_focus_mode == true)
                {
                    focus_mode = 2;
                }

                // The top-down and 360 display modes use editing mode 4, which overrides the
                // manual-focus mode 2.
                if (m_currentDisplaymode == (int)cupola360_ControlCore.DisplayMode.ITEM_TOPDOWN || m_currentDisplaymode == (int)cupola360_ControlCore.DisplayMode.ITEM_360)
                {
                    focus_mode = 4;
                }

                m_WindowCreator.SetEditingMode(focus_mode, m_is_360_fov);
            }

            HandleNormalResizing();
        }

        /// <summary>
        /// On hover, the icon-only button widens from 30x30 to 140x30 and shows its label in a font
        /// fitted to the text. Leaving collapses it again.
        /// </summary>
        private void OnMouseEnterBase(object sender, EventArgs e)
        {
            roundedButtonEditBasePosition.Text = base_pos_string;
            roundedButtonEditBasePosition.Font = GetAdjustedFont(CreateGraphics(), base_pos_string, roundedButtonEditBasePosition.Font, 110, 9, 3, true);
            roundedButtonEditBasePosition.Size = new System.Drawing.Size(140, 30);
        }

        private void OnMouseLeaveBase(object sender, EventArgs e)
        {
            roundedButtonEditBasePosition.Text = "";
            roundedButtonEditBasePosition.Size = new System.Drawing.Size(30, 30);
        }

        /// <summary>
        /// The selected FOV button gets accent-coloured text and border, and the others are white.
        /// This is unlike ChangeToFOV, which uses black text. A setting other than 1..3 leaves the
        /// colours unchanged.
        /// </summary>
        private void OnMouseLeaveFOVButtons(object sender, EventArgs e)
        {
            if (m_current_FOV_setting == 1)
            {
                roundedButtonFOV1.ForeColor = m_button_color;
                roundedButtonFOV1.FlatAppearance.BorderColor = m_button_color;
                roundedButtonFOV2.ForeColor = Color.White;
                roundedButtonFOV2.FlatAppearance.BorderColor = Color.White;
                roundedButtonFOV3.ForeColor = Color.White;
                roundedButtonFOV3.FlatAppearance.BorderColor = Color.White;
            }
            else if(m_current_FOV_setting == 2)
            {
                roundedButtonFOV1.ForeColor = Color.White;
                roundedButtonFOV1.FlatAppearance.BorderColor = Color.White;
                roundedButtonFOV2.ForeColor = m_button_color;
                roundedButtonFOV2.FlatAppearance.BorderColor = m_button_color;
                roundedButtonFOV3.ForeColor = Color.White;
                roundedButtonFOV3.FlatAppearance.BorderColor = Color.White;
            }
            else if (m_current_FOV_setting == 3)
            {
                roundedButtonFOV1.ForeColor = Color.White;
                roundedButtonFOV1.FlatAppearance.BorderColor = Color.White;
                roundedButtonFOV2.ForeColor = Color.White;
                roundedButtonFOV2.FlatAppearance.BorderColor = Color.White;
                roundedButtonFOV3.ForeColor = m_button_color;
                roundedButtonFOV3.FlatAppearance.BorderColor = m_button_color;
            }
        }

        private void OnMouseEnterCancel(object sender, EventArgs e)
        {
            roundedButtonCancel.ForeColor = Color.Black;
        }

        private void OnMouseLeaveCancel(object sender, EventArgs e)
        {
            roundedButtonCancel.ForeColor = Color.White;
        }
        /// <summary>
        /// The sender must be a RoundedButton or the cast throws. On leave, only the text colour
        /// goes back to the accent, and the border keeps the accent colour set here.
        /// </summary>
        private void ModifyForeColorOnMouseEnterRoundedButtons(object sender, EventArgs e)
        {
            RoundedButton b = (RoundedButton)sender;
            b.ForeColor = Color.Black;
            b.FlatAppearance.BorderColor = m_button_color;
        }
   
        private void ModifyForeColorOnMouseLeaveRoundedButtons(object sender, EventArgs e)
        {
            RoundedButton b = (RoundedButton)sender;
            b.ForeColor = m_button_color;
        }

        private void OnNavigatorPanelSizeChanged(object sender, EventArgs e)
        {
            // Passes the container's new size to the navigator form.
            m_form_navigator.NavigatorPanelSizeChanged(panelNavigatorContainer.Width, panelNavigatorContainer.Height);
        }
    }
}
