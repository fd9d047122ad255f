/*
 * Builds and configures the main window: it reads the GPU flag and saved options from the current
 * user's registry, picks a config folder, creates the core video service and its event callback,
 * binds UI delegates, and applies JSON-configured fonts, icons, timers, slider ranges and menu
 * visibility. The constructor ends by starting Client_online(1) on a new thread. SetInitDisplay
 * runs later through delegate_set_init_display_mode. It collects the enabled display modes, clicks
 * the configured default mode, groups the mode icons, and restores detect or tracking state. The
 * compose-mode click handler switches the core service into compose or two-group display.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace DalteLio
{
    public partial class DalteLio : System.Windows.Forms.Form
    {
        /// <summary>
        /// Path under AppData\&lt;assembly name&gt;. If this file exists, the constructor uses that
        /// folder as the core service's config folder instead of the Documents folder.
        /// </summary>
        string custom_config_path = string.Format("{0}\\{1}\\Custom config.json", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), typeof(Program).Assembly.GetName().Name);
        /// <summary>
        /// Presets file in the same AppData folder. The constructor passes it to
        /// json_handler_inst.ReadPresets.
        /// </summary>
        string presets_path = string.Format("{0}\\{1}\\Presets.json", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), typeof(Program).Assembly.GetName().Name);

        /// <summary>
        /// Ids (0–9) of the enabled display modes, in the fixed order SetInitDisplay adds them. It
        /// is cleared and rebuilt each time SetInitDisplay runs.
        /// </summary>
        List<int> m_enabled_display_mode_list = new List<int>();
        /// <summary>
        /// The first three ids of m_enabled_display_mode_list. Groups 2 and 3 take the next three
        /// each, so at most nine ids are placed in a group.
        /// </summary>
        List<int> m_enabled_display_mode_group1 = new List<int>();
        List<int> m_enabled_display_mode_group2 = new List<int>();
        List<int> m_enabled_display_mode_group3 = new List<int>();
        ToolTip mouse_tips = new ToolTip();

        /// <summary>
        /// Accent colour for button borders, text and hover backgrounds. The constructor replaces
        /// this value with (0xFF, 0x6B, 0x00) through changeButtonColor.
        /// </summary>
        Color m_button_color = Color.FromArgb(0x7E, 0xD3, 0x21);
        Color m_ignore_area_color = Color.FromArgb(0x0, 0x0, 0xFE);
        Color m_fix_rect_color = Color.FromArgb(0xFD, 0xFE, 0x0);

        string m_connected_camera_name = "";
        float m_multipip_rect_x2 = 1f;
        float m_multipip_rect_x3 = 1f;
        float m_multipip_rect_y3 = 1f;
        float m_multipip_rect_y4 = 1f;

        /// <summary>
        /// Setup order matters here. The core service and its callback are created before the
        /// delegates, and the delegates before InitializeComponent. The controls must exist before
        /// the icons, fonts and colours are applied, and the connection thread starts last.
        /// </summary>
        public DalteLio(ResourceLoader loader, JSONHandler json_handler, string culture_name)
        {
            RegistryKey registryKey = Registry.CurrentUser.CreateSubKey(string.Format("Software\\PRILALOR\\{0}", typeof(Program).Assembly.GetName().Name));
            // Defaults to 1 when the value is absent. Any positive value lets the core service use
            // perspective projection, but only if the JSON config also enables it.
            int use_gpu = (int)registryKey.GetValue("use_gpu", (int)1);
            m_resource_loader = loader;
            m_start_time = DateTime.Now;
            m_resize_time = DateTime.Now;
            json_handler_inst = json_handler;
            m_WindowCreator = new NativeWindow();

            // The config folder stays empty when neither the AppData custom config file nor the
            // Documents\<assembly name> folder exists. In that case the empty string is passed to
            // IVCCoreService.
            string json_path = "";
            if (File.Exists(custom_config_path))
            {
                json_path = string.Format("{0}\\{1}\\", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), typeof(Program).Assembly.GetName().Name);
            }
            else if (Directory.Exists(string.Format("{0}\\{1}\\", Environment.GetFolderPath(Environment.SpecialFolder.Personal), typeof(Program).Assembly.GetName().Name)))
            {
                json_path = string.Format("{0}\\{1}\\", Environment.GetFolderPath(Environment.SpecialFolder.Personal), typeof(Program).Assembly.GetName().Name);
            }

            // The third argument is true only when both the registry GPU flag is positive and the
            // JSON perspective-projection option is on.
            IVCCoreService_inst = new IVCCoreService(typeof(Program).Assembly.GetName().Name, json_path, (use_gpu > 0) && json_handler_inst.GetEnablePerspectiveProjection());
            EventCallbackImpl_inst = new EventCallbackImpl();
            Osc_api_handler_inst = new OSC_APIHandler();
            // The callback object is registered right after the service is constructed, before any
            // other call on the service.
            IVCCoreService_inst.SetEventCallbackPtr(EventCallbackImpl_inst);
            // Stores this form in static_inst so code that holds only the static field can reach
            // this instance.
            static_inst = this;
            // Each delegate is bound once to a UI update method of this form and kept in a field
            // for later use.
            delegate_LANEntry = new delegate_with_int_val(LANEntryUpdateUI);
            delegate_UVCEntry = new delegate_with_int_val(UVCEntryUpdateUI);
            delegate_UVCRetry = new delegate_with_int_val(UVCRetryUpdateUI);
            delegate_enable_buttons = new delegate_with_bool(EnableControls);
            delegate_enable_mirror = new delegate_with_bool(EnableMirror);
            delegate_update_latency = new delegate_with_long(updateBackdoorLatancy);
            delegate_update_display_mode = new delegate_(ChangeDisplayModePos);
            delegate_show_edit_video_window = new delegate_with_float(ShowEditVideoWindow);
            delegate_show_base_position_button = new delegate_with_int_val(ShowBasePositionButton);
            delegate_show_fov_button_for_180 = new delegate_with_int_val(ShowFovButtonFor180Camera);
            delegate_update_output_resolution = new delegate_with_two_int_val(updateBackdoorOutputResolution);
            delegate_enter_simple_UI = new delegate_(EnterSimpleUI);
            delegate_default_large_navigator = new delegate_(DefaultLargeNavigatorEnabled);
            delegate_leave_simple_UI = new delegate_(LeaveSimpleUIAndResizing);
            delegate_set_init_display_mode = new delegate_(SetInitDisplay);
            delegate_start_auto_detect_light_animation = new delegate_(StartAutoDetectLightAnimation);
            delegate_start_auto_detect_face_animation = new delegate_(StartAutoDetectFaceScanAnimation);
            delegate_stop_auto_detect_face_animation = new delegate_(StopAutoDetectFaceScanAnimation);
            delegate_update_input_fps = new delegate_with_float(updateBackdoorInFPS);
            delegate_update_output_fps = new delegate_with_float(updateBackdoorOutFPS);
            delegate_show_fw_update = new delegate_with_int_val(ShowFWUpdateNotify);
            delegate_change_preset_sel = new delegate_with_int_val(ChangePresetSelection);
            delegate_close_main_form = new delegate_(Delegate_close_this);
            delegate_show_wer_form = new delegate_(ShowWERForm);
            delegate_show_render_error_notify = new delegate_(ShowRenderErrorNotify);
            delegate_show_save_roi = new delegate_(ShowSaveROI);
            delegate_show_notification = new delegate_(ShowNotification);
            delegate_set_preset_items = new delegate_(SetPresetsComboBoxItem);
            delegate_show_protected_area_box = new delegate_with_bool(ShowProtectedAreaCheckBoxornot);
            delegate_set_roi_records = new delegate_with_int_val(SetInitRoiRecords);

            m_camera_finder = new CupolaCameraFinder();
            m_form_backdoor = new FormBackdoor();
            m_form_navigator = new FormNavigator(m_resource_loader.icon_split_window, m_resource_loader.icon_merge_window, m_resource_loader.icon_expand_more, m_resource_loader.icon_expand_less);
            // Writes back whether OpenCL is actually enabled. If the GPU path could not be used,
            // the next launch reads 0 and asks the core service for no perspective projection.
            registryKey.SetValue("use_gpu", IVCCoreService_inst.GetOpenCLEnabled() ? 1 : 0);
            InitializeComponent();
            string ico_path = "./icon_128pt.ico";
            // Prefers an icon file in the working directory. Otherwise it takes the icon embedded
            // in the executable, for both the window and the tray icon.
            if (File.Exists(ico_path))
            {
                this.Icon = new Icon(ico_path);
                this.notifyIcon.Icon = new Icon(ico_path);
            }
            else
            {
                this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
                this.notifyIcon.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            }
            // Applies the orange accent (0xFF, 0x6B, 0x00) to the buttons that InitializeComponent
            // just created.
            changeButtonColor(0xFF, 0x6B, 0x00);
            menuStrip.Renderer = new BrowserMenuRenderer();
            rectContextMenu.Renderer = new ToolStripProfessionalRenderer(new submenuColorTable());
            globalContextMenu.Renderer = new ToolStripProfessionalRenderer(new submenuColorTable());
            m_ToolTip = new ToolTip();

            // Horizontal scrolling is turned off before AutoScroll is enabled, so the options
            // panel scrolls only vertically.
            panelOptions.HorizontalScroll.Enabled = false;
            panelOptions.HorizontalScroll.Visible = false;
            panelOptions.HorizontalScroll.Maximum = 0;
            panelOptions.AutoScroll = true;

            m_current_culture_name = culture_name;
            DebugPrint("current studio version: " + Application.ProductVersion);
            DebugPrint("current system language: " + m_current_culture_name);
            m_localized_strings = json_handler_inst.GetLocalizedStrings();
            // When a font family is missing, the Font constructor substitutes the platform default
            // sans-serif font. A name equal to that default therefore means the configured font is
            // absent. In that case only the stored font name is replaced and the forms' fonts are
            // left unchanged; otherwise the configured font is applied to the forms.
            using (Font myFont = new Font(m_localized_strings.font_style, 9, FontStyle.Regular, GraphicsUnit.Pixel))
            {
                if (string.Compare("Microsoft Sans Serif", myFont.Name, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    DebugPrint("Assigned font doesn't exist in this platform: " + m_localized_strings.font_style);
                    m_localized_strings.font_style = "Yu Gothic UI";
                }
                else
                {
                    ChangeFormsFont(m_localized_strings.font_style);
                }
            }
            // Pushes the direction-of-arrival offset from JSON to the core service before any
            // display mode is selected.
            IVCCoreService_inst.SetVoiceAngleOffset(json_handler_inst.GetDOAoffset());
            m_enable_system_tray = json_handler_inst.GetEnableSystemTray();
            // Fills the three vertical-FOV fields through ref parameters.
            json_handler_inst.GetVFOVvalues(ref m_FOV1_value, ref m_FOV2_value, ref m_FOV3_value);
            json_handler_inst.ReadPresets(presets_path);
            m_enable_speaker_mode = json_handler_inst.GetEnableSpeakerMode();
            m_enable_single_speaker_mode = json_handler_inst.GetEnableSingleSpeakerMode();
            m_is_single_speaker_mode = json_handler_inst.GetIsSingleSpeakerMode();
            //if speaker mode is not enabled while single speaker mode is enabled
            //set the single speaker mode is enabled at first
            if (m_enable_speaker_mode == false && m_enable_single_speaker_mode == true)
            {
                m_is_single_speaker_mode = true;
            }

            // ChangeDisplayModePos, ChangeControlTextName and SetBackdoorDefaultValues run after
            // the localized strings and mode flags are loaded.
            ChangeDisplayModePos();
            ChangeControlTextName();
            SetBackdoorDefaultValues();

            m_compose_mode_image_focus = m_resource_loader.icon_compose_focus;
            m_compose_mode_image_normal = m_resource_loader.icon_compose_normal;

            // Tick handlers are attached here. Only the EV and flicker timers are enabled now; the
            // fold timer starts at the end of SetInitDisplay.
            m_NotifyAnimation_timer = new System.Windows.Forms.Timer();
            m_NotifyAnimation_timer.Interval = 83; // 12fps
            m_NotifyAnimation_timer.Tick += new EventHandler(NotifyAnimation);

            m_auto_detect_light_timer = new System.Windows.Forms.Timer();
            m_auto_detect_light_timer.Interval = 10; // 100fps 
            m_auto_detect_light_timer.Tick += new EventHandler(AutoDetectLightAnimation);

            m_auto_detect_scan_timer = new System.Windows.Forms.Timer();
            m_auto_detect_scan_timer.Interval = 41; // 24fps
            m_auto_detect_scan_timer.Tick += new EventHandler(AutoDetectFaceScanAnimation);

            // Ticks every second from construction on, calling SetEVOnTrackbarValueChanged.
            m_set_ev_timer = new System.Windows.Forms.Timer();
            m_set_ev_timer.Interval = 1000; // 1 sec
            m_set_ev_timer.Tick += new EventHandler(SetEVOnTrackbarValueChanged);
            m_set_ev_timer.Enabled = true;

            m_set_flicker_timer = new System.Windows.Forms.Timer();
            m_set_flicker_timer.Interval = 1000; // 1 sec
            m_set_flicker_timer.Tick += new EventHandler(SetFlickerValue);
            m_set_flicker_timer.Enabled = true;

            // After 3000 ms the tick calls FoldBasePosition.
            m_fold_base_button_timer = new System.Windows.Forms.Timer();
            m_fold_base_button_timer.Interval = 3000;
            m_fold_base_button_timer.Tick += new EventHandler(FoldBasePosition);

            // Queues for EV and gamma values. m_monitor is a separate lock object created
            // alongside them.
            m_ev_queued_value = new Queue<float>();
            m_gamma_queued_value = new Queue<int>();
            m_monitor = new object();

            // Tooltips appear after 1 s, stay 1 s, reappear after 0.5 s, and show without fading.
            mouse_tips.AutoPopDelay = 1000; // 1 s
            mouse_tips.InitialDelay = 1000; // 1 s
            mouse_tips.ReshowDelay = 500; // 0.5 s
            mouse_tips.UseFading = false;

            buttonComposeMode.BackgroundImage = m_compose_mode_image_normal;
            buttonFocusMode.BackgroundImage = m_resource_loader.icon_manualfit_normal;
            buttonGridMode.BackgroundImage = m_resource_loader.icon_grid_normal;
            buttonPipMode.BackgroundImage = m_resource_loader.icon_present_normal;
            // The speaker button icon depends on the two enable flags. Both on gives a
            // multiple-mode icon chosen by m_is_single_speaker_mode. Only speaker mode on gives
            // the speaker icon. Otherwise the single-speaker icon is used.
            if (m_enable_speaker_mode && m_enable_single_speaker_mode)
            {
                if (m_is_single_speaker_mode == true)
                {
                    buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_singlespeaker_multiple_normal;
                }
                else
                {
                    buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_speaker_multiple_normal;
                }
            }
            else if (m_enable_speaker_mode)
            {
                buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_speaker_normal;
            }
            else
            {
                buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_singlespeaker_normal;
            }
            buttonMultiPIPMode.BackgroundImage = m_resource_loader.icon_multipip_normal;
            buttonTopdownMode.BackgroundImage = m_resource_loader.icon_topdown_normal;
            button360Mode.BackgroundImage = m_resource_loader.icon_panorama_normal;
            //set the default status of Meter Auto Detect button
            buttonAutoDetect.Image = m_resource_loader.image_switch_off;
            // set default status of Mirror on / off button
            buttonImageMirror.Image = m_resource_loader.image_switch_off;
            // set default status of Projection on / off button
            m_yellow_rect_do_project = json_handler_inst.GetFixRectProjection();
            if (m_yellow_rect_do_project)
            {
                buttonProjection.Image = m_resource_loader.image_switch_on;
                IVCCoreService_inst.EnableYellowRectProjection(m_yellow_rect_do_project);
            }
            else
            {
                buttonProjection.Image = m_resource_loader.image_switch_off;
            }
            pictureBoxUVC.Image = m_resource_loader.icon_uvc;
            pictureBoxConnectionError.Image = m_resource_loader.icon_error;
            roundedButtonEditBasePosition.Image = m_resource_loader.icon_base_position;
            // The powered-by image is drawn at 50% opacity and the ignore-area button image at
            // 30%, both through SetImageOpacity.
            pictureBoxPoweredBy.BackgroundImage = SetImageOpacity(m_resource_loader.image_powered_by, 0.5F);
            buttonNotification.BackgroundImage = m_resource_loader.icon_notification_back;
            buttonNotification.Image = m_resource_loader.icon_notification_bell;
            pictureBoxLight.BackgroundImage = m_resource_loader.icon_light_off;
            pictureBoxClose.Image = m_resource_loader.icon_close;
            pictureBoxMaximize.Image = m_resource_loader.icon_maximize;
            pictureBoxMinimize.Image = m_resource_loader.icon_minimize;
            pictureBoxSimpleUI.Image = m_resource_loader.icon_shrink_normal;
            pictureBoxIcon.BackgroundImage = m_resource_loader.icon_app;
            buttonScrollUp.Image = m_resource_loader.icon_expand_less;
            buttonScrollDown.Image = m_resource_loader.icon_expand_more;
            pictureBoxFaceScan.Image = m_resource_loader.icon_face_scan_default;
            buttonIgnoreArea.Image = SetImageOpacity(m_resource_loader.icon_ignore_area, 0.3F);
            labelEditingIgnoreArea.Image = m_resource_loader.icon_ignore_area_normal;
            pictureBoxShowProtectedArea.Image = m_resource_loader.icon_checkbox_on;
            buttonResetEffect.Image = m_resource_loader.icon_reset;
            buttonDisplayModeBodyfit.BackgroundImage = m_resource_loader.icon_bodyfit_normal;
            buttonDisplayModeAudiofit.BackgroundImage = m_resource_loader.icon_audiofit_normal;
            pictureBoxAutoTracking.BackgroundImage = m_resource_loader.icon_checkbox_off;

            labelConnectionError.ForeColor = SystemColors.Control;
            labelConnectionError.Text = m_localized_strings.msg_searching;
            // Centres the label horizontally in its panel. Example: a panel 400 px wide and a
            // label 120 px wide give x = 200 − 60 = 140. The Y position is kept.
            int labelConnectionErrorXCoord = panelConnectionError.Width / 2 - (labelConnectionError.Width / 2);
            labelConnectionError.Location = new Point(labelConnectionErrorXCoord, labelConnectionError.Location.Y);

            // EV spans −200..200. Gamma uses 0..100 unless m_use_camera_gamma is true, in which
            // case it uses 2..10.
            trackBarEV.SetRange(-200, 200);
            trackBarLighting.SetRange(0, 100);
            trackBar3DNR.SetRange(0, 100);
            if (m_use_camera_gamma != true)
            {
                trackBarGamma.SetRange(0, 100);
            }
            else
            {
                trackBarGamma.SetRange(2, 10);
            }
            if (hide_powered_by)
            {
                panelContainPoweredBy.Hide();
            }
            // hide_update hides both the update and issue-report items. The JSON issue-report flag
            // can also hide the report item, but neither branch makes it visible.
            if (hide_update)
            {
                CheckUpdateToolStripMenuItem.Visible = false;
                issueReportToolStripMenuItem.Visible = false;
            }
            if (!json_handler_inst.GetShowIssueReport())
            {
                issueReportToolStripMenuItem.Visible = json_handler_inst.GetShowIssueReport();
            }
            // The navigator is merged into the main form before it is shown.
            MergeNavigatorToMainForm(true);
            m_form_navigator.Show();
            AddButtonTips();

            // disable automatic flicker
            if (json_handler_inst.GetDisableAutoFlicker())
            {
                HideAutoFlickerButton();
            }

            // change detect layout
            m_new_detect_layout = json_handler_inst.GetEnableNewDetectLayout();
            if (m_new_detect_layout)
            {
                ChangeDetectLayout();
            }


            // set languageToolStripMenuItem visible
            int language_file_count = 0;
            // Counts the JSON files directly in the customfiles folder under the app base
            // directory whose names contain "Localization" but not "en-US". Two such files give 2
            // and leave the language menu visible; one or none hides it.
            foreach (string fileName in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory + "customfiles", "*.json", SearchOption.TopDirectoryOnly))
            {
                string file_short_name = Path.GetFileName(fileName);

                if (file_short_name.Contains("Localization") && !file_short_name.Contains("en-US"))
                {
                    language_file_count++;
                }
            }

            if (language_file_count <= 1)
            {
                languageToolStripMenuItem.Visible = false;
            }

            // Registry-stored control values are applied next. All controls are then disabled
            // until they are enabled again through EnableControls.
            ChangeControlValuesbyRegistry();
            EnableControls(false);
            if (show_manual_tab)
            {
                manualToolStripMenuItem.Visible = true;
            }

            // Height minus ClientSize.Height is the window frame (title bar and borders). Adding
            // the menu strip height gives the offset the navigator needs to line up with
            // panelMainLower.
            int window_height = this.Height - this.ClientSize.Height + menuStrip.Height;
            m_form_navigator.UpdateFormVCDesktopLocationandSize(this.DesktopLocation.X, this.DesktopLocation.Y, panelMainLower.Width, panelMainLower.Height, window_height, false);

            buttonLessEffect.Image = m_resource_loader.icon_expand_more;
            buttonLessTools.Image = m_resource_loader.icon_expand_more;

            // Client_online(1) runs on a new thread, so the constructor returns without waiting
            // for it.
            Thread thd = new Thread(() => Client_online(1));
            thd.Start();

        }

        #region edit button colors when RGB is customized
        /// <summary>
        /// Stores the colour in m_button_color. Retry, OK and FOV2 get it on border, pressed, hover
        /// and text. FOV1, FOV3, AutoTracking and AutoDetect get it only on pressed and hover
        /// backgrounds.
        /// </summary>
        private void changeButtonColor(int r, int g, int b)
        {
            m_button_color = Color.FromArgb(r, g, b);
            buttonRetry.FlatAppearance.BorderColor = m_button_color;
            buttonRetry.FlatAppearance.MouseDownBackColor = m_button_color;
            buttonRetry.FlatAppearance.MouseOverBackColor = m_button_color;
            buttonRetry.ForeColor = m_button_color;

            roundedButtonOK.FlatAppearance.BorderColor = m_button_color;
            roundedButtonOK.FlatAppearance.MouseDownBackColor = m_button_color;
            roundedButtonOK.FlatAppearance.MouseOverBackColor = m_button_color;
            roundedButtonOK.ForeColor = m_button_color;

            roundedButtonFOV1.FlatAppearance.MouseDownBackColor = m_button_color;
            roundedButtonFOV1.FlatAppearance.MouseOverBackColor = m_button_color;

            roundedButtonFOV2.FlatAppearance.BorderColor = m_button_color;
            roundedButtonFOV2.FlatAppearance.MouseDownBackColor = m_button_color;
            roundedButtonFOV2.FlatAppearance.MouseOverBackColor = m_button_color;
            roundedButtonFOV2.ForeColor = m_button_color;

            roundedButtonFOV3.FlatAppearance.MouseDownBackColor = m_button_color;
            roundedButtonFOV3.FlatAppearance.MouseOverBackColor = m_button_color;

            roundedButtonAutoTracking.FlatAppearance.MouseDownBackColor = m_button_color;
            roundedButtonAutoTracking.FlatAppearance.MouseOverBackColor = m_button_color;

            roundedButtonAutoDetect.FlatAppearance.MouseDownBackColor = m_button_color;
            roundedButtonAutoDetect.FlatAppearance.MouseOverBackColor = m_button_color;
        }
        #endregion

        /// <summary>
        /// Rebuilds the enabled-mode list with fixed ids: 0 compose, 1 focus, 2 bodyfit, 3
        /// audiofit, 4 grid, 5 pip, 6 speaker, 7 topdown, 8 panorama, 9 multipip. It clicks the
        /// button of the configured default mode when that mode is enabled. Otherwise it clicks the
        /// first enabled mode in that same order, and if no mode is enabled, none is clicked.
        /// </summary>
        private void SetInitDisplay()
        {
            // set default display mode
            int default_display_mode = json_handler_inst.GetDefaultDisplayMode();

            // check if display mode is enabled
            bool compose_mode_enable = json_handler_inst.GetEnableGridComposeMode() || json_handler_inst.GetEnableGroupComposeMode();
            // Compose counts as enabled when either grid-compose or group-compose is on. Topdown
            // also needs m_is_360_fov, audiofit needs m_beamforming_available, and speaker needs
            // either speaker flag.
            bool focus_mode_enable = json_handler_inst.GetEnableFocusMode();
            bool grid_mode_enable = json_handler_inst.GetEnableGridMode();
            bool pip_mode_enable = json_handler_inst.GetEnablePresentationMode();
            bool speaker_mode_enable = m_enable_speaker_mode || m_enable_single_speaker_mode;
            bool topdown_mode_enable = json_handler_inst.GetEnableTopdownMode() && m_is_360_fov;
            bool panorama_mode_enable = json_handler_inst.GetEnablePanoramaMode();
            bool bodyfit_mode_enable = json_handler_inst.GetEnableBodyfitMode();
            bool audiofit_mode_enable = json_handler_inst.GetEnableAudiofitMode() && m_beamforming_available;
            bool multipip_mode_enable = json_handler_inst.GetEnableMultiPIPMode();



            // clear the list
            m_enabled_display_mode_list.Clear();
            // The max group count is reset with the lists and set again by the grouping loop
            // below.
            m_enabled_display_mode_max_group = 0;
            m_enabled_display_mode_group1.Clear();
            m_enabled_display_mode_group2.Clear();
            m_enabled_display_mode_group3.Clear();
            // Records whether the configured default matched an enabled mode. If it stays false,
            // the fallback chain below picks a mode.
            bool is_default_mode_selected = false;

            if (compose_mode_enable)
            {
                m_enabled_display_mode_list.Add(0);
                if (default_display_mode == (int)cupola360_ControlCore.DisplayMode.ITEM_COMPOSE)
                {
                    buttonComposeMode_Click(this, new EventArgs());
                    is_default_mode_selected = true;
                }
            }
            if (focus_mode_enable)
            {
                m_enabled_display_mode_list.Add(1);
                if (default_display_mode == (int)cupola360_ControlCore.DisplayMode.ITEM_FOCUS_MANUAL)
                {
                    buttonFocusMode_Click(this, new EventArgs());
                    is_default_mode_selected = true;
                }
            }
            if (bodyfit_mode_enable)
            {
                m_enabled_display_mode_list.Add(2);
                if (default_display_mode == (int)cupola360_ControlCore.DisplayMode.ITEM_BODY_FIT)
                {
                    buttonDisplayModeBodyfit_Click(this, new EventArgs());
                    is_default_mode_selected = true;
                }
            }
            if (audiofit_mode_enable)
            {
                m_enabled_display_mode_list.Add(3);
                if (default_display_mode == (int)cupola360_ControlCore.DisplayMode.ITEM_AUDIO_FIT)
                {
                    buttonDisplayModeAudiofit_Click(this, new EventArgs());
                    is_default_mode_selected = true;
                }
            }
            if (grid_mode_enable)
            {
                m_enabled_display_mode_list.Add(4);
                if (default_display_mode == (int)cupola360_ControlCore.DisplayMode.ITEM_GRID)
                {
                    buttonGridMode_Click(this, new EventArgs());
                    is_default_mode_selected = true;
                }
            }
            if (pip_mode_enable)
            {
                m_enabled_display_mode_list.Add(5);
                if (default_display_mode == (int)cupola360_ControlCore.DisplayMode.ITEM_PIP)
                {
                    buttonPipMode_Click(this, new EventArgs());
                    is_default_mode_selected = true;
                }
            }
            if (speaker_mode_enable)
            {
                m_enabled_display_mode_list.Add(6);
                if (default_display_mode == (int)cupola360_ControlCore.DisplayMode.ITEM_SPEAKTOR)
                {
                    buttonSpeakerMode_Click(this, new EventArgs());
                    is_default_mode_selected = true;
                }
            }
            if (topdown_mode_enable)
            {
                m_enabled_display_mode_list.Add(7);
                if (default_display_mode == (int)cupola360_ControlCore.DisplayMode.ITEM_TOPDOWN)
                {
                    buttonTopdownMode_Click(this, new EventArgs());
                    is_default_mode_selected = true;
                }
            }
            if (panorama_mode_enable)
            {
                m_enabled_display_mode_list.Add(8);
                if (default_display_mode == (int)cupola360_ControlCore.DisplayMode.ITEM_360)
                {
                    button360Mode_Click(this, new EventArgs());
                    is_default_mode_selected = true;
                }
            }
            if (multipip_mode_enable)
            {
                m_enabled_display_mode_list.Add(9);
                if (default_display_mode == (int)cupola360_ControlCore.DisplayMode.ITEM_MULTIPIP)
                {
                    buttonMultiPIPMode_Click(this, new EventArgs());
                    is_default_mode_selected = true;
                }
            }

            // Fallback used when the configured default names a mode that is disabled here.
            // Example: a default of topdown without a 360 FOV, with compose disabled and focus
            // enabled, clicks focus mode.
            if (!is_default_mode_selected)
            {
                if (compose_mode_enable)
                    buttonComposeMode_Click(this, new EventArgs());
                else if (focus_mode_enable)
                    buttonFocusMode_Click(this, new EventArgs());
                else if (bodyfit_mode_enable)
                    buttonDisplayModeBodyfit_Click(this, new EventArgs());
                else if (audiofit_mode_enable)
                    buttonDisplayModeAudiofit_Click(this, new EventArgs());
                else if (grid_mode_enable)
                    buttonGridMode_Click(this, new EventArgs());
                else if (pip_mode_enable)
                    buttonPipMode_Click(this, new EventArgs());
                else if (speaker_mode_enable)
                    buttonSpeakerMode_Click(this, new EventArgs());
                else if (topdown_mode_enable)
                    buttonTopdownMode_Click(this, new EventArgs());
                else if (panorama_mode_enable)
                    button360Mode_Click(this, new EventArgs());
                else if (multipip_mode_enable)
                    buttonMultiPIPMode_Click(this, new EventArgs());
            }

            // separate display mode group of icons
            foreach (int id in m_enabled_display_mode_list)
            {
                // Fills the groups three at a time in list order. Example: ids [0,1,2,4,5,6,8]
                // give group1 {0,1,2}, group2 {4,5,6}, group3 {8}, and
                // m_enabled_display_mode_max_group = 3.
                if (m_enabled_display_mode_group1.Count < 3)
                {
                    m_enabled_display_mode_group1.Add(id);
                    m_enabled_display_mode_max_group = 1;
                }
                else if (m_enabled_display_mode_group2.Count < 3)
                {
                    m_enabled_display_mode_group2.Add(id);
                    m_enabled_display_mode_max_group = 2;
                }
                else if (m_enabled_display_mode_group3.Count < 3)
                {
                    m_enabled_display_mode_group3.Add(id);
                    m_enabled_display_mode_max_group = 3;
                }
            }

            // open simple UI before initializing to change smaller sized video image
            if (json_handler_inst.GetDefaultSimpleUI())
            {
                // Simple UI is entered after the mode is chosen. The shrink button then shows the
                // enlarge icon.
                EnterSimpleUI();
                // change simple UI button image to enlarge
                pictureBoxSimpleUI.Image = m_resource_loader.icon_enlarge_normal;
            }

            //check default status of Auto Tracking button from registry
            RegistryKey registryKey = Registry.CurrentUser.CreateSubKey(string.Format("Software\\PRILALOR\\{0}", typeof(Program).Assembly.GetName().Name));
            // Reads the saved auto-tracking state, which defaults to 0 when absent.
            int auto_tracking_status_reg = (int)registryKey.GetValue("auto_tracking", 0);
            // New layout: saved tracking of 1 with the new layout button enabled turns tracking
            // on. Otherwise the launch-detect option turns auto detect on. If neither applies,
            // both buttons get grey border and text but keep the accent for press and hover.
            if (m_new_detect_layout)
            {
                if ((auto_tracking_status_reg == 1) && m_new_detect_layout_button_enable)
                {
                    roundedButtonAutoTracking_Click(this, new EventArgs());
                    roundedButtonAutoTracking.ForeColor = m_button_color;
                }
                else if (json_handler_inst.GetEnableLaunchDetect())
                {
                    roundedButtonAutoDetect_Click(this, new EventArgs());
                }
                else
                {
                    roundedButtonAutoDetect.FlatAppearance.BorderColor = Color.FromArgb(0xB4, 0xB4, 0xB4);
                    roundedButtonAutoDetect.ForeColor = Color.FromArgb(0xD8, 0xD8, 0xD8);
                    roundedButtonAutoDetect.FlatAppearance.MouseDownBackColor = m_button_color;
                    roundedButtonAutoDetect.FlatAppearance.MouseOverBackColor = m_button_color;
                    roundedButtonAutoTracking.FlatAppearance.BorderColor = Color.FromArgb(0xB4, 0xB4, 0xB4);
                    roundedButtonAutoTracking.ForeColor = Color.FromArgb(0xD8, 0xD8, 0xD8);
                    roundedButtonAutoTracking.FlatAppearance.MouseDownBackColor = m_button_color;
                    roundedButtonAutoTracking.FlatAppearance.MouseOverBackColor = m_button_color;
                }
            }
            else
            {
                // Old layout: both the default-auto-detect option and a saved value of 1 are
                // needed to click the tracking checkbox.
                if (json_handler_inst.GetEnableDefaultAutoDetect() && (auto_tracking_status_reg == 1))
                {
                    pictureBoxAutoTracking_Click(this, new EventArgs());
                }
            }

            // close tools and effects
            buttonLessTools_Click(this, new EventArgs());
            // Both sections are collapsed by calling their toggle handlers. Base-panel mouse-enter
            // handling runs once, and then the 3 s fold timer starts.
            buttonLessEffect_Click(this, new EventArgs());
            //to hide edit button replace Mouse_Enter event with panel instead of each control
            OnMouseEnterBase(this, new EventArgs());
            m_fold_base_button_timer.Start();
        }

        /// <summary>
        /// A true group-compose flag selects the core's two-group mode; otherwise plain compose
        /// mode is used.
        /// </summary>
        private void SetComposeDisplay()
        {
            if (m_is_group_compose_mode_enabled)
            {
                IVCCoreService_inst.SetDisplaymode(DisplayMode.TwoGroupMode);
            }
            else
            {
                IVCCoreService_inst.SetDisplaymode(DisplayMode.ComposeMode);
            }
        }
        #region Display mode buttons
        /// <summary>
        /// Does nothing when compose mode is already current, so repeated clicks and
        /// SetInitDisplay's call do not rebuild the layout twice.
        /// </summary>
        void buttonComposeMode_Click(object sender, EventArgs e)
        {
            if (m_currentDisplaymode != (int)cupola360_ControlCore.DisplayMode.ITEM_COMPOSE)
            {
                // Any rectangle transform in progress is ended before the mode changes.
                if (m_rect_transforming)
                {
                    EndTransformRect();
                }
                // The current mode is set before the layout, manual-fit and button updates that
                // follow.
                m_currentDisplaymode = (int)cupola360_ControlCore.DisplayMode.ITEM_COMPOSE;
                HidePinOption(m_is_group_compose_mode_enabled);

                // create new layout for compose mode
                compose_mode_layout();

                // when hide display pin is not checked, disable manual fit in compose mode
                EnterFocusManaulMode(false);

                EnableAutoDetectButton();

                // enable rectangle on video view
                IVCCoreService_inst.EnableDrawRect(true);
                EnableNewDetectButtons();
                // Restarts the face-scan animation from frame 0 only when auto detect is on and
                // the scan timer is not already running.
                if (m_auto_detect_enabled == true && m_auto_detect_scan_timer.Enabled == false)
                {
                    m_auto_detect_face_scan_idx = 0;
                    pictureBoxFaceScan.Image = m_resource_loader.icon_face_scan[m_auto_detect_face_scan_idx];
                    m_auto_detect_scan_timer.Start();
                }

                // With OpenCL enabled, the projection switch is hidden and the detect and
                // ignore-area controls move to fixed positions. The tools panel is then resized to
                // a height of 174.
                if (IVCCoreService_inst.GetOpenCLEnabled())
                {
                    panel1.Location = new Point(30, 50);
                    labelProjection.Visible = false;
                    buttonProjection.Visible = false;
                    pictureBoxFaceScan.Location = new Point(14, 69);
                    roundedButtonAutoDetect.Location = new Point(63, 66);
                    roundedButtonAutoTracking.Location = new Point(c_display_mode_panel_height_two_line_smaller, 66);
                    labelAutoDetect.Location = new Point(30, 74);
                    buttonAutoDetect.Location = new Point(183 + 40, 70);
                    pictureBoxLight.Location = new Point(5, 69);
                    pictureBoxAutoTracking.Location = new Point(30, 107);
                    labelAutoTracking.Location = new Point(57, 112);
                    buttonIgnoreArea.Location = new Point(31, 137);
                    pictureBoxShowProtectedArea.Location = new Point(139 + 45, 137);
                    labelShowProtectedArea.Location = new Point(166 + 45, 142);
                    panelToolsContent.Size = new Size(c_display_mode_panel_width, 174);
                }

                // Reapplies the current ignore-rectangle setting after the compose layout is
                // built.
                IVCCoreService_inst.DrawIgnoreRect(m_draw_ignore_rect);

                // turn off single window mode in new window mode
                m_WindowCreator.EnterPIPMode(false);
                // allow 180 move icon drawn
                m_WindowCreator.Enable180MoveIcon(true);

                // The core display mode is set last, after the layout, rectangle drawing and
                // window-mode changes.
                SetComposeDisplay();
            }
        }
        #endregion
    }
}
