/*
 * Holds the form's shared state as static fields: window layout sizes and border-resize flags,
 * display-mode button origins, flicker, FOV and base-position settings, the camera's identity
 * strings, detection and tracking tuning values, and switches for UI features. Because every field
 * is static, each is one value for the whole process, shared by every DalteLio instance and by all
 * partial-class code of the form. Only starting values are set here. Many start at zero, false or
 * an empty string, while a few have working defaults, such as the render size, the FOV presets,
 * the QoS level and the flicker setting.
 */
using System.Net.NetworkInformation;
using System.Windows.Forms;

namespace DalteLio {
    public partial class DalteLio : Form {

        /// <summary>
        /// All four start at 0, so any layout computed from them before they are assigned gets zero
        /// sizes.
        /// </summary>
        static int m_general_UI_main_panel_width = 0;
        static int m_general_UI_option_panel_width = 0;
        static int m_general_UI_width = 0;
        static int m_general_UI_height = 0;

        /// <summary>
        /// The _simple variants are the button origins used in the simple UI.
        /// </summary>
        static int m_display_mode_button_startpos_x = 30;
        static int m_display_mode_button_startpos_y = 15;
        static int m_display_mode_button_startpos_x_simple = 5;
        static int m_display_mode_button_startpos_y_simple = 14;

        static bool m_is_group_compose_mode_enabled = false;

        static string base_pos_string = "Edit base position";
        static bool m_is_panel_tool_visible = false;
        static bool m_is_panel_effect_visible = false;
        static int panelMainUpper_height = 0;
        static int panelMainLower_height = 0;

        /// <summary>
        /// There is one flag per window edge and corner, eight in all, and all of them start false.
        /// </summary>
        static bool resizing_left_top_border = false;
        static bool resizing_top_border = false;
        static bool resizing_right_top_border = false;
        static bool resizing_left_border = false;
        static bool resizing_right_border = false;
        static bool resizing_left_bottom_border = false;
        static bool resizing_bottom_border = false;
        static bool resizing_right_bottom_border = false;

        static int m_current_simple_display_mode_group = 1;

        static int m_main_UI_displaymode_count = 0;
        
        /// <summary>
        /// -1 means no display mode has been chosen yet.
        /// </summary>
        static int m_currentDisplaymode = -1;
        /// <summary>
        /// The enum value is cast to int so that it can be held and compared like the other int
        /// settings. m_previousFlickerSetting starts at 0, so the two differ at startup unless
        /// FLICKER_AUTO's underlying value is 0.
        /// </summary>
        static int m_currentFlickerSetting = (int)cupola360_ControlCore.FlickerLevel.FLICKER_AUTO;
        static int m_previousFlickerSetting = 0;
        /// <summary>
        /// The render size defaults to 996 by 503. With the default m_video_ratio of 0.25, that
        /// matches a video of 3984 by 2012 (996 / 0.25 and 503 / 0.25) until the ratio is
        /// recomputed.
        /// </summary>
        static int m_render_video_width = 996;
        static int m_render_video_height = 503;
        static bool m_enable_mirror = false;
        static bool m_connected_to_LAN = false;
        /// <summary>
        /// This starts as an empty string, and m_connected_to_LAN starts false alongside it.
        /// </summary>
        static string m_lan_camera_ip = "";
        static int m_actual_width = 0;
        static int m_actual_height = 0;
        static bool m_beamforming_available = false;
        static bool m_true_exit = false;
        static bool m_enable_speaker_mode = false;
        static bool m_enable_single_speaker_mode = false;
        static bool m_is_single_speaker_mode = false;
        static bool m_check_preset_name = true;
        static bool m_enable_system_tray = false;
        static bool m_rect_transforming = false;
        static bool m_auto_detect_enabled = false;
        static bool m_auto_detect_tracking_enabled = false;
        static bool m_enter_edit_base_mode = false;
        static bool m_is_manual_focus_mode = false;
        static bool m_is_360_fov = false;
        static bool m_is_vfov_adjustable = true;

        /// <summary>
        /// This is the ratio of render width to video width. InitFocusModeParam recomputes it.
        /// </summary>
        static float m_video_ratio = 0.25f;

        /// <summary>
        /// Both start at 2, so the previous and current FOV settings agree at startup.
        /// </summary>
        static int m_pre_FOV_setting = 2;
        static int m_current_FOV_setting = 2;
        /// <summary>
        /// FOV1 sits at the centre value 0, and FOV2 and FOV3 sit 256 below and 256 above it.
        /// </summary>
        static int m_FOV1_value = 0;
        /// <summary>
        /// These are the three FOV presets, stored as signed offsets around 0.
        /// m_current_FOV_setting starts at 2.
        /// </summary>
        static int m_FOV2_value = -256;
        static int m_FOV3_value = 256;
        static int m_180_crop_y_offset = 0;

        /// <summary>
        /// Both start at 0, so the previous and current base offsets agree until one of them is
        /// changed.
        /// </summary>
        static int m_previous_base_position_offset = 0;
        static int m_current_base_position_offset = 0;
        static bool m_is_simple_UI = false;
        static bool m_should_be_simple_UI = false;

        /// <summary>
        /// Stays false until InitFocusModeParam runs. Until then the mouse handlers and the rect
        /// lookup do nothing.
        /// </summary>
        static bool m_first_frame_arrived = false;

        static int m_NotifyAnimation_idx = 0;
        /// <summary>
        /// This starts at 9, while the scan index next to it starts at 0.
        /// </summary>
        static int m_auto_detect_light_times = 9;
        static int m_auto_detect_face_scan_idx = 0;

        /// <summary>
        /// The four camera identity strings all start empty.
        /// </summary>
        static string camera_fw_version = "";
        static string camera_vid = "";
        static string camera_pid = "";
        static string customer_name = "";

        /// <summary>
        /// These tuning values start at zero, and the ones below them start at 0, 0.0 or false
        /// unless another value is shown.
        /// </summary>
        static int roi_min = 0;
        static int roi_max = 0;
        static int beamforming_ms = 0;
        static int speaker_ms = 0;
        static int min_rect_side_length = 0;
        static int max_detect_rect_side_length = 0;
        static int auto_fit_rect_width_pixels = 0;
        static int beamforming_tolerance = 0;

        static int detect_interval = 0;

        static float detect_conf_threshold = 0.0f;
        static float detect_overlap_ratio = 0.0f;
        static int detect_remove_threshold = 0;
        static float max_stretch_ratio = 0.0f;

        static int track_type = 0;

        static int doa_pull_source = 0;
        static int doa_offset = 0;

        static bool grid_mode_roi_merge = true;

        static bool flip_doa = false;
        static bool track_all = false;

        static bool enable_statistics_voa = false;

        static bool hide_powered_by = false;

        static bool hide_update = false;

        static bool direct_link = false;

        static bool auto_download_update = true;

        static bool show_manual_tab = true;

        /// <summary>
        /// This starts at 3, unlike the other tuning values nearby, which start at zero.
        /// </summary>
        static int statistics_voa_threshold = 3;

        static float face_enalrge_ratio = 0.0f;

        static int transition_frame_count = 0;

        static float video_pan_weight = 0.0f;

        static bool always_trans_speaker_mode = false;

        static bool m_new_detect_layout = false;
        static bool m_new_detect_layout_button_enable = false;
        static bool m_mouse_enter_new_detect = false;
        static bool m_mouse_enter_new_tracking = false;

        static float min_src_height_scale = 0.0f;

        /// <summary>
        /// This starts at 1, not 0.
        /// </summary>
        static int presenter_mode_presenter_size = 1;
        static int m_enabled_display_mode_max_group = 0;
        /// <summary>
        /// This is the current quality level, lowered by OnQoSDegrade and raised by OnQoSUpgrade.
        /// </summary>
        static int m_qos_level = 3;
        /// <summary>
        /// This starts false. Being static, it keeps whatever value it is given for the rest of the
        /// process unless other code resets it.
        /// </summary>
        static bool m_render_error_showed = false;
        static bool m_yellow_rect_do_project = false;
        /// <summary>
        /// This starts true, while the ignore-edit flag after it starts false.
        /// </summary>
        static bool m_draw_ignore_rect = true;
        static bool m_enter_edit_ignore_mode = false;
        /// <summary>
        /// The force flags override the service's beamforming availability. Force-enable takes
        /// priority.
        /// </summary>
        static bool m_force_enable_doa = false;
        /// <summary>
        /// Both force flags start false, so by default the availability the service reports is what
        /// applies.
        /// </summary>
        static bool m_force_disable_doa = false;
    }
}
