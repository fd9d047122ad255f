/*
 * Holds the program's runtime settings, display presets and UI strings in static fields, so every
 * JSONHandler instance shares them. Each one is loaded from JSON, and the settings and presets can
 * be written back. ReadCustomConfigFile reads the version key first and deserializes into the 1.0
 * or 1.1 shape. It then upgrades a 1.0 result into the 1.1 object, which all the config getters
 * and setters use. The readers try the given path, then a fixed file under the working directory's
 * customfiles folder. The two save methods only overwrite files that already exist. SetRecordRect
 * methods copy rectangles from the manual-focus or presentation lists and read the preset list, so
 * both should be loaded before those calls.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace DalteLio
{
    /// <summary>
    /// The class holds no instance state. Every field it reads or writes is static, so a value set
    /// through one instance is seen through all of them, and a later Read call replaces what
    /// earlier calls loaded.
    /// </summary>
    public class JSONHandler
    {
        /// <summary>
        /// One preset of image values. Presets are kept in the static preset_items list and
        /// deserialized from a JSON array. A key missing from the JSON keeps the initializer value
        /// here, because Json.NET constructs the object first and then sets only the members it
        /// finds.
        /// </summary>
        public class PresetItems
        {
            /// <summary>
            /// Matched by exact, case-sensitive equality in GetPresetByName, and against the
            /// literal "Custom" in SetNewCustomPresetValue.
            /// </summary>
            public string name = "";
            /// <summary>
            /// Overwritten in every preset at once by SetPresetsGammaValue.
            /// </summary>
            public int gamma_value = 5;
            public float ev_value = 0;
            /// <summary>
            /// Overwritten in every preset at once by SetPresetsFlickerValue.
            /// </summary>
            public int flickr_level = 0;
            public int lighting_value = 0;
            public int nr_value = 0;
        }
        /// <summary>
        /// One entry of the update_link list. GetUpdateLink matches name by substring rather than
        /// equality and returns link.
        /// </summary>
        public class UpdateLinkItems
        {
            public string name;
            public string link;
        }
        /// <summary>
        /// Rectangle shape of the 1.0 format: a corner point plus width and height. Only the 1.0 to
        /// 1.1 conversion in ReadCustomConfigFile reads it. With the defaults, the rectangle spans
        /// 0.25 to 0.75 on both axes.
        /// </summary>
        public class FocusRect
        {
            public float x = 0.25f;
            public float y = 0.25f;
            public float w = 0.5f;
            public float h = 0.5f;
        }
        /// <summary>
        /// Rectangle shape of the 1.1 format as four explicit corners. The conversion fills them in
        /// a fixed order: the origin, then the same y moved right by the width, then moved down by
        /// the height, then back to the origin's x. The defaults follow that order and make a
        /// square from 0.2 to 0.4 on both axes.
        /// </summary>
        public class Rect_points
        {
            public float x1 = 0.2f;
            public float y1 = 0.2f;
            public float x2 = 0.4f;
            public float y2 = 0.2f;
            public float x3 = 0.4f;
            public float y3 = 0.4f;
            public float x4 = 0.2f;
            public float y4 = 0.4f;
        }
        /// <summary>
        /// Shape of a version 1.0 settings file. It is used only as a deserialization target and a
        /// source for the upgrade in ReadCustomConfigFile. The accessors below never read it
        /// directly.
        /// </summary>
        public class CustomConfigs_V1_0
        {
            /// <summary>
            /// ReadCustomConfigFile does not trust this initializer. It reads the version key from
            /// the raw JSON before it picks which class to deserialize into.
            /// </summary>
            public float version = 1.0f;
            public int doa_pull_source = 0;
            public bool enable_statistics_doa = false;
            public int statistics_doa_threshold = 3;
            public int DOA_offset = 0;
            public bool enable_flip_doa = false;
            public int beamforming_tolerance = 15;
            public int beamforming_lasting_ms = 1000;
            public int speaker_lasting_ms = 1500;
            public bool Enable_system_tray = false;
            public bool grid_compose_mode = true;
            public bool group_compose_mode = false;
            public bool focus_mode = true;
            public bool body_fit_mode = true;
            public bool audio_fit_mode = true;
            public bool grid_mode = true;
            public int grid_mode_max_count = 4;
            public bool grid_mode_roi_merge = true;
            public bool presentation_mode = true;
            public int presentation_mode_presenter_size_level = 1;
            public bool speaker_mode = true;
            public bool single_speaker_mode = true;
            public bool is_single_speaker_mode = false;
            public bool topdown_mode = true;
            public bool panorama_mode = true;
            public int default_display_mode = 0;
            public int display_modes_per_row = 3;
            /// <summary>
            /// Has no initializer, so it stays null unless the JSON supplies it. The upgrade copies
            /// the list reference, not its items.
            /// </summary>
            public List<UpdateLinkItems> update_link;
            public int detect_interval = 500;
            public bool default_auto_detect = true;
            public float detect_conf_threshold = 0.6f;
            public float detect_overlap_ratio = 0.2f;
            public int detect_remove_threshold = 2;
            public int stable_roi_min = 20;
            public int stable_roi_max = 50;
            public int min_rect_side_length = 320;
            public int max_detect_rect_side_length = 800;
            public float face_enlarge_ratio = 1.4f;
            public int auto_fit_rect_width_pixels = 250;
            public int fov1_value = 256;
            public int fov2_value = 0;
            public int fov3_value = -256;
            public float max_stretch_ratio = 1.5f;
            public float video_pan_weight = 0.2f;
            public int transition_frame_count = 10;
            /// <summary>
            /// The camera arrays stay raw JSON tokens. GetCameraNames, GetCameraPids and
            /// GetCameraVids turn them into string arrays when asked.
            /// </summary>
            public Newtonsoft.Json.Linq.JArray camera_name;
            public Newtonsoft.Json.Linq.JArray camera_pid;
            public Newtonsoft.Json.Linq.JArray camera_vid;
            public int default_track_type = 2;
            public bool default_simple_ui = false;
            public int connect_retry_time = 20;
            public bool enable_button_tips = false;
            public bool default_large_navigator = false;
            public bool always_do_transition_in_speaker_mode = false;
            public float min_src_height_scale = 1.0f;
            public bool disable_auto_flicker = false;
            public bool enable_new_detect_layout = false;
            /// <summary>
            /// Null when the key is absent, which is why the upgrade checks for null before
            /// converting each FocusRect into Rect_points.
            /// </summary>
            public List<FocusRect> manual_focus_rect;
            public List<FocusRect> present_rect;
            public bool enable_tutorial = true;
        }
        /// <summary>
        /// Shape of a version 1.1 settings file and the live settings object behind every config
        /// accessor. It repeats the 1.0 fields, stores rectangles as Rect_points, and adds three
        /// saved ROI records plus a few extra flags.
        /// </summary>
        public class CustomConfigs_V1_1
        {
            public float version = 1.1f;
            public int doa_pull_source = 0;
            public bool enable_statistics_doa = false;
            public int statistics_doa_threshold = 3;
            public int DOA_offset = 0;
            public bool enable_flip_doa = false;
            public int beamforming_tolerance = 15;
            public int beamforming_lasting_ms = 1000;
            public int speaker_lasting_ms = 1500;
            public bool Enable_system_tray = false;
            public bool grid_compose_mode = true;
            public bool group_compose_mode = false;
            public bool focus_mode = true;
            public bool body_fit_mode = true;
            public bool audio_fit_mode = true;
            public bool grid_mode = true;
            public int grid_mode_max_count = 4;
            public bool grid_mode_roi_merge = true;
            public bool presentation_mode = true;
            public int presentation_mode_presenter_size_level = 1;
            public bool speaker_mode = true;
            public bool single_speaker_mode = true;
            public bool is_single_speaker_mode = false;
            /// <summary>
            /// Has no 1.0 counterpart. After an upgrade it keeps whatever custom_config_1_1 already
            /// held.
            /// </summary>
            public bool multi_pip_mode = false;
            public bool topdown_mode = true;
            public bool panorama_mode = true;
            public int default_display_mode = 0;
            public int display_modes_per_row = 3;
            public List<UpdateLinkItems> update_link;
            public int detect_interval = 500;
            public bool default_auto_detect = true;
            public float detect_conf_threshold = 0.6f;
            public float detect_overlap_ratio = 0.2f;
            public int detect_remove_threshold = 2;
            public int stable_roi_min = 20;
            public int stable_roi_max = 50;
            public int min_rect_side_length = 320;
            public int max_detect_rect_side_length = 800;
            public float face_enlarge_ratio = 1.4f;
            public int auto_fit_rect_width_pixels = 250;
            public int fov1_value = 256;
            public int fov2_value = 0;
            public int fov3_value = -256;
            public float max_stretch_ratio = 1.5f;
            public float video_pan_weight = 0.2f;
            public int transition_frame_count = 10;
            public Newtonsoft.Json.Linq.JArray camera_name;
            public Newtonsoft.Json.Linq.JArray camera_pid;
            public Newtonsoft.Json.Linq.JArray camera_vid;
            public int default_track_type = 2;
            public bool default_simple_ui = false;
            public int connect_retry_time = 20;
            public bool enable_button_tips = false;
            public bool default_large_navigator = false;
            public bool always_do_transition_in_speaker_mode = false;
            public float min_src_height_scale = 1.0f;
            public bool disable_auto_flicker = false;
            public bool enable_new_detect_layout = false;
            /// <summary>
            /// Starts as an empty list, not null. Json.NET by default fills an existing list
            /// instead of replacing it, so the empty initializer means items from the file are
            /// added without duplicates.
            /// </summary>
            public List<Rect_points> manual_focus_rect = new List<Rect_points>();
            public List<Rect_points> present_rect = new List<Rect_points>();
            public bool enable_tutorial = true;
            /// <summary>
            /// First of three saved ROI records. Each record has the same field set: rectangles,
            /// protected areas, fov, crop, base position, mirror, fixed rects, display mode,
            /// focused preset, tracking flag and a preset snapshot. Get/SetRecordRect1List read and
            /// write this one.
            /// </summary>
            public List<Rect_points> roi_record1 = new List<Rect_points> ();
            public List<Rect_points> ignore_roi_record1 = new List<Rect_points>();
            public int roi_record1_fov = 2;
            public float roi_record1_180_crop_y = 0.5f;
            public float roi_record1_base_pos = 0;
            public bool roi_record1_mirror = false;
            public List<Rect_points> roi_record1_fix_rect = new List<Rect_points>();
            public bool roi_record1_fix_rect_projection = false;
            public int roi_record1_displaymode = 0;
            public int roi_record1_focused_preset = 0;
            public bool roi_record1_do_tracking = false;
            /// <summary>
            /// Filled by SetRecordRect1List with a deep copy of the last preset, but only when that
            /// preset is the one selected.
            /// </summary>
            public PresetItems roi_record1_custom_values = new PresetItems();
            /// <summary>
            /// Second saved ROI record, with the same layout as the first. Get/SetRecordRect2List
            /// read and write it.
            /// </summary>
            public List<Rect_points> roi_record2 = new List<Rect_points>();
            public List<Rect_points> ignore_roi_record2 = new List<Rect_points>();
            public int roi_record2_fov = 2;
            public float roi_record2_180_crop_y = 0.5f;
            public float roi_record2_base_pos = 0;
            public bool roi_record2_mirror = false;
            public List<Rect_points> roi_record2_fix_rect = new List<Rect_points>();
            public bool roi_record2_fix_rect_projection = false;
            public int roi_record2_displaymode = 0;
            public int roi_record2_focused_preset = 0;
            public bool roi_record2_do_tracking = false;
            public PresetItems roi_record2_custom_values = new PresetItems();
            /// <summary>
            /// Third saved ROI record, with the same layout as the first. Get/SetRecordRect3List
            /// read and write it.
            /// </summary>
            public List<Rect_points> roi_record3 = new List<Rect_points>();
            public List<Rect_points> ignore_roi_record3 = new List<Rect_points>();
            public int roi_record3_fov = 2;
            public float roi_record3_180_crop_y = 0.5f;
            public float roi_record3_base_pos = 0;
            public bool roi_record3_mirror = false;
            public List<Rect_points> roi_record3_fix_rect = new List<Rect_points>();
            public bool roi_record3_fix_rect_projection = false;
            public int roi_record3_displaymode = 0;
            public int roi_record3_focused_preset = 0;
            public bool roi_record3_do_tracking = false;
            public PresetItems roi_record3_custom_values = new PresetItems();
            /// <summary>
            /// Set by SetSelectedRecordROIs without any range check, and reset to 0 by the upgrade.
            /// </summary>
            public int roi_record_index = 0;
            /// <summary>
            /// These last four flags are not in the 1.0 shape. An upgraded config keeps whatever
            /// values custom_config_1_1 held before.
            /// </summary>
            public bool enable_launch_detect = true;
            public bool fix_rect_projection = false;
            public bool enable_perspective_projection = true;
            public bool show_issue_report = true;
        }
        /// <summary>
        /// UI texts read from a localization JSON file. Each initializer is the text used when the
        /// file omits that key, or when no file is found and a fresh instance is created.
        /// </summary>
        public class StringLocalizations
        {
            public string font_style = "Yu Gothic UI";
            public string ap_display_name = "DalteLio";
            /// <summary>
            /// Has no initializer, so it is null unless the localization file provides it.
            /// </summary>
            public JArray presets_name;
            public string version_text = "Version";
            public string notification_text = "Notification";
            public string menu_quit = "Quit";
            public string menu_edit_name = "Edit";
            public string menu_edit_remove_name = "Clean all";
            public string menu_edit_load_roi = "Load configuration";
            public string menu_edit_save_roi = "Save configuration";
            public string menu_configuration_save_desc = "Save the default frame configuration of the control view.";
            public string menu_configuration_load_desc = "Load the default frame configuration of the control view.";
            public string menu_configuration_none = "None";
            public string menu_configuration_record1 = "Meeting room1";
            public string menu_configuration_record2 = "Meeting room2";
            public string menu_configuration_record3 = "Meeting room3";
            public string menu_help_name = "Help";
            public string menu_help_language_name = "Language";
            public string menu_restart_desc = "needs to be restarted for applying the change. Do you want to close now?";
            public string menu_preferences_name = "Preferences";
            public string menu_help_update_name = "Check update";
            public string menu_help_report_name = "Issue report";
            public string menu_help_manual_name = "Manual";
            public string menu_help_about_name = "About";
            public string menu_help_about_desc = "About DalteLio";

            public string rect_menu_tracking_name = "Auto tracking";
            public string rect_menu_pin_name = "Pin";
            public string rect_menu_delete_name = "Delete";
            public string rect_menu_protect_name = "Set protected area";

            public string system_tray_menu_restore_name = "Restore";
            public string system_tray_menu_exit_name = "Exit";
            public string connect_msg = "Connecting";
            public string error_msg_not_find = "Cannot find camera";
            public string error_msg_occupied = "Camera may be occupied...";
            public string msg_searching = "Searching Quatador Camera";
            public string button_retry_name = "Try again";
            public string Navigator_panel_name = "Navigator";
            public string control_panel_name = "Control";
            public string control_panel_detect_name = "Auto-detect";
            public string control_panel_tracking_name = "Face tracking";
            public string control_panel_mirror_name = "Image mirror";
            public string control_panel_projection_name = "Projection";
            public string display_panel_name = "Display";
            public string effect_panel_name = "Effect";
            public string effect_panel_3dnr_name = "3DNR";
            public string effect_panel_50hz_name = "50Hz";
            public string effect_panel_60hz_name = "60Hz";
            public string effect_panel_auto_name = "Auto";
            public string effect_panel_ev_name = "EV";
            public string effect_panel_flicker_name = "Flicker";
            public string effect_panel_gamma_name = "Gamma";
            public string effect_panel_lighting_name = "Lighting";
            public string button_baseposition_name = "Edit base position";
            public string button_fov1_name = "Up";
            public string button_fov2_name = "Center";
            public string button_fov3_name = "Down";
            public string button_ok_name = "OK";
            public string button_cancel_name = "Cancel";
            public string button_save_name = "Save";
            public string button_close_name = "Close";
            public string button_apply_name = "Apply";
            public string button_load_name = "Load";

            public string copyright_text = "©2020 Quatador Technology Inc. All rights reserved.";
            public string tips_grid_compose_mode = "Grid compose mode";
            public string tips_group_compose_mode = "Group compose mode";
            public string tips_focus_manual_mode = "Focus manual mode";
            public string tips_focus_body_fit_mode = "Focus body fit mode";
            public string tips_focus_audio_fit_mode = "Focus audio fit mode";
            public string tips_grid_mode = "Grid mode";
            public string tips_presentation_mode = "Presentation mode";
            public string tips_speaker_mode = "Speaker mode";
            public string tips_topdown_mode = "Topdown mode";
            public string tips_360_mode = "360 mode";
            public string tips_to_simple_ui = "Go to simple app";
            public string tips_to_general_ui = "Go to general app";
            public string tips_larger_navigator = "Larger navigator";
            public string tips_smaller_navigator = "Smaller navigator";

            public string tips_detected_rect = "Detected rect";
            public string fixed_rect_hint = "Major viewport";
            public string presentation_rect_hint = "Speaker view";

            public string update_latest_version_fw_name = "Latest version of firmware is available now.";
            public string update_latest_version_app_name = "Latest version of studio is available now.";
            public string update_no_ask_name = "Don't show again.";
            public string button_update_name = "Update now";
            public string update_page_name = "Go to the download page.";
            public string update_progress_name = "Downloading update…";
            public string app_version_latest_name = "Studio is up to date.";

            public string skip_name = "Skip";
            public string start_name = "Start";

            public string render_error_description = "It Seems your VGA driver is not installed properly, please close program and check it.";

            public string setting_ignore_area_name = "Protected area";
            public string setting_ignore_area_show = "Show";
        }

        /// <summary>
        /// Both start as default instances, so the getters return defaults even before
        /// ReadCustomConfigFile runs.
        /// </summary>
        static CustomConfigs_V1_0 custom_config_1_0 = new CustomConfigs_V1_0();
        static CustomConfigs_V1_1 custom_config_1_1 = new CustomConfigs_V1_1();
        /// <summary>
        /// Starts at 1.0 and decides whether the upgrade block at the end of ReadCustomConfigFile
        /// runs. On a first call with no file found, it is still 1.0, so the defaults are upgraded
        /// and the ROI records are seeded. After that it is 1.1, so a later call with no file
        /// leaves the new instance's ROI records empty.
        /// </summary>
        static float custom_config_version = 1.0f;
        /// <summary>
        /// Loads the settings from file_path, or from the fallback file when file_path does not
        /// exist. It then makes sure the 1.1 object is filled, upgrading from the 1.0 shape when
        /// the version read is 1.0 or lower.
        /// </summary>
        public void ReadCustomConfigFile(string file_path)
        {
            // The fallback path is built from the current working directory, not the executable's
            // folder, so it depends on where the process was started.
            string temp_file_path = string.Format("{0}\\customfiles\\Custom config.json", Directory.GetCurrentDirectory());
            // Preference order: the explicit path, then the fallback file, then a fresh default
            // 1.1 object.
            if (!System.IO.File.Exists(file_path))
            {
                if (System.IO.File.Exists(temp_file_path))
                {
                    using (StreamReader sr = new StreamReader(temp_file_path, Encoding.UTF8))
                    {
                        string s = sr.ReadToEnd();
                        // A first untyped parse exposes the version key so the right target class
                        // can be chosen before the typed deserialization of the same text.
                        JObject parsed = (JObject)JsonConvert.DeserializeObject(s);
                        custom_config_version = parsed["version"].Value<float>();
                        // A version of 1.1 goes straight into the 1.1 object. A version of 1.0 or
                        // lower fills only the 1.0 object and leaves the upgrade below to build
                        // the 1.1 one.
                        if (custom_config_version > 1.0f)
                        {
                            custom_config_1_1 = JsonConvert.DeserializeObject<CustomConfigs_V1_1>(s);
                        }
                        else
                        {
                            custom_config_1_0 = JsonConvert.DeserializeObject<CustomConfigs_V1_0>(s);
                        }
                    }
                }
                else
                {
                    // With no file at all, custom_config_version is left as it was, so whether the
                    // upgrade runs depends on an earlier call (see the field above).
                    custom_config_1_1 = new CustomConfigs_V1_1();
                }
            }
            else
            {
                // Same steps as the fallback branch, applied to the caller's path.
                using (StreamReader sr = new StreamReader(file_path, Encoding.UTF8))
                {
                    string s = sr.ReadToEnd();
                    JObject parsed = (JObject)JsonConvert.DeserializeObject(s);
                    custom_config_version = parsed["version"].Value<float>();
                    if (custom_config_version > 1.0f)
                    {
                        custom_config_1_1 = JsonConvert.DeserializeObject<CustomConfigs_V1_1>(s);
                    }
                    else
                    {
                        custom_config_1_0 = JsonConvert.DeserializeObject<CustomConfigs_V1_0>(s);
                    }
                }
            }
            // Upgrade step. It copies every shared scalar and list from the 1.0 object into the
            // existing 1.1 object, rebuilds the rectangle lists in corner form, and seeds the
            // three ROI records. Fields with no 1.0 counterpart keep their current values in
            // custom_config_1_1.
            if(custom_config_version <= 1.0f)
            {
                //Convert v1.0 to v1.1
                custom_config_version = 1.1f;
                // The version is set to 1.1 on both the static marker and the object, so a later
                // save writes a file that the next read loads directly without upgrading.
                custom_config_1_1.version = 1.1f;
                custom_config_1_1.doa_pull_source = custom_config_1_0.doa_pull_source;
                custom_config_1_1.enable_statistics_doa = custom_config_1_0.enable_statistics_doa;
                custom_config_1_1.statistics_doa_threshold = custom_config_1_0.statistics_doa_threshold;
                custom_config_1_1.DOA_offset = custom_config_1_0.DOA_offset;
                custom_config_1_1.enable_flip_doa = custom_config_1_0.enable_flip_doa;
                custom_config_1_1.beamforming_tolerance = custom_config_1_0.beamforming_tolerance;
                custom_config_1_1.beamforming_lasting_ms = custom_config_1_0.beamforming_lasting_ms;
                custom_config_1_1.speaker_lasting_ms = custom_config_1_0.speaker_lasting_ms;
                custom_config_1_1.Enable_system_tray = custom_config_1_0.Enable_system_tray;
                custom_config_1_1.grid_compose_mode = custom_config_1_0.grid_compose_mode;
                custom_config_1_1.group_compose_mode = custom_config_1_0.group_compose_mode;
                custom_config_1_1.focus_mode = custom_config_1_0.focus_mode;
                custom_config_1_1.body_fit_mode = custom_config_1_0.body_fit_mode;
                custom_config_1_1.audio_fit_mode = custom_config_1_0.audio_fit_mode;
                custom_config_1_1.grid_mode = custom_config_1_0.grid_mode;
                custom_config_1_1.grid_mode_max_count = custom_config_1_0.grid_mode_max_count;
                custom_config_1_1.grid_mode_roi_merge = custom_config_1_0.grid_mode_roi_merge;
                custom_config_1_1.presentation_mode = custom_config_1_0.presentation_mode;
                custom_config_1_1.presentation_mode_presenter_size_level = custom_config_1_0.presentation_mode_presenter_size_level;
                custom_config_1_1.speaker_mode = custom_config_1_0.speaker_mode;
                custom_config_1_1.single_speaker_mode = custom_config_1_0.single_speaker_mode;
                custom_config_1_1.is_single_speaker_mode = custom_config_1_0.is_single_speaker_mode;
                custom_config_1_1.topdown_mode = custom_config_1_0.topdown_mode;
                custom_config_1_1.panorama_mode = custom_config_1_0.panorama_mode;
                custom_config_1_1.default_display_mode = custom_config_1_0.default_display_mode;
                custom_config_1_1.display_modes_per_row = custom_config_1_0.display_modes_per_row;
                // Reference copy. The 1.1 object now shares the same list instance as the 1.0
                // object.
                custom_config_1_1.update_link = custom_config_1_0.update_link;
                custom_config_1_1.detect_interval = custom_config_1_0.detect_interval;
                custom_config_1_1.default_auto_detect = custom_config_1_0.default_auto_detect;
                custom_config_1_1.detect_conf_threshold = custom_config_1_0.detect_conf_threshold;
                custom_config_1_1.detect_overlap_ratio = custom_config_1_0.detect_overlap_ratio;
                custom_config_1_1.detect_remove_threshold = custom_config_1_0.detect_remove_threshold;
                custom_config_1_1.stable_roi_min = custom_config_1_0.stable_roi_min;
                custom_config_1_1.stable_roi_max = custom_config_1_0.stable_roi_max;
                custom_config_1_1.min_rect_side_length = custom_config_1_0.min_rect_side_length;
                custom_config_1_1.max_detect_rect_side_length = custom_config_1_0.max_detect_rect_side_length;
                custom_config_1_1.face_enlarge_ratio = custom_config_1_0.face_enlarge_ratio;
                custom_config_1_1.auto_fit_rect_width_pixels = custom_config_1_0.auto_fit_rect_width_pixels;
                custom_config_1_1.fov1_value = custom_config_1_0.fov1_value;
                custom_config_1_1.fov2_value = custom_config_1_0.fov2_value;
                custom_config_1_1.fov3_value = custom_config_1_0.fov3_value;
                custom_config_1_1.max_stretch_ratio = custom_config_1_0.max_stretch_ratio;
                custom_config_1_1.video_pan_weight = custom_config_1_0.video_pan_weight;
                custom_config_1_1.transition_frame_count = custom_config_1_0.transition_frame_count;
                // The JArray instances are shared, not cloned.
                custom_config_1_1.camera_name = custom_config_1_0.camera_name;
                custom_config_1_1.camera_pid = custom_config_1_0.camera_pid;
                custom_config_1_1.camera_vid = custom_config_1_0.camera_vid;
                custom_config_1_1.default_track_type = custom_config_1_0.default_track_type;
                custom_config_1_1.default_simple_ui = custom_config_1_0.default_simple_ui;
                custom_config_1_1.connect_retry_time = custom_config_1_0.connect_retry_time;
                custom_config_1_1.enable_button_tips = custom_config_1_0.enable_button_tips;
                custom_config_1_1.default_large_navigator = custom_config_1_0.default_large_navigator;
                custom_config_1_1.always_do_transition_in_speaker_mode = custom_config_1_0.always_do_transition_in_speaker_mode;
                custom_config_1_1.min_src_height_scale = custom_config_1_0.min_src_height_scale;
                custom_config_1_1.disable_auto_flicker = custom_config_1_0.disable_auto_flicker;
                custom_config_1_1.enable_new_detect_layout = custom_config_1_0.enable_new_detect_layout;
                custom_config_1_1.enable_tutorial = custom_config_1_0.enable_tutorial;
                // Replaced with a fresh list even when the 1.0 data has none, so the result is an
                // empty list rather than null.
                custom_config_1_1.manual_focus_rect = new List<Rect_points>();
                //Convert rects to new format
                if(custom_config_1_0.manual_focus_rect != null)
                {
                    // Each FocusRect becomes four corners. For example, x=0.1, y=0.2, w=0.3, h=0.4
                    // gives (0.1,0.2), (0.4,0.2), (0.4,0.6), (0.1,0.6).
                    for (int i = 0; i < custom_config_1_0.manual_focus_rect.Count; i++)
                    {
                        Rect_points r = new Rect_points();
                        r.x1 = custom_config_1_0.manual_focus_rect[i].x;
                        r.y1 = custom_config_1_0.manual_focus_rect[i].y;

                        r.x2 = r.x1 + custom_config_1_0.manual_focus_rect[i].w;
                        r.y2 = r.y1;

                        r.x3 = r.x1 + custom_config_1_0.manual_focus_rect[i].w;
                        r.y3 = r.y1 + custom_config_1_0.manual_focus_rect[i].h;

                        r.x4 = r.x1;
                        r.y4 = r.y1 + custom_config_1_0.manual_focus_rect[i].h;

                        custom_config_1_1.manual_focus_rect.Add(r);
                    }
                }
                // Same corner conversion as manual_focus_rect, applied to the presentation
                // rectangles.
                custom_config_1_1.present_rect = new List<Rect_points>();
                if (custom_config_1_0.present_rect != null)
                {
                    for (int i = 0; i < custom_config_1_0.present_rect.Count; i++)
                    {
                        Rect_points r = new Rect_points();
                        r.x1 = custom_config_1_0.present_rect[i].x;
                        r.y1 = custom_config_1_0.present_rect[i].y;

                        r.x2 = r.x1 + custom_config_1_0.present_rect[i].w;
                        r.y2 = r.y1;

                        r.x3 = r.x1 + custom_config_1_0.present_rect[i].w;
                        r.y3 = r.y1 + custom_config_1_0.present_rect[i].h;

                        r.x4 = r.x1;
                        r.y4 = r.y1 + custom_config_1_0.present_rect[i].h;

                        custom_config_1_1.present_rect.Add(r);
                    }
                }
                //create three ROI display mode record with default data
                Rect_points p;
                // Seeds record 1 with two rectangles. Each spans y from 0.06666 to 0.95555 and is
                // about 0.148 wide; for example, 0.45185 − 0.3037 = 0.14815. Every upgrade
                // discards any earlier contents of the record.
                custom_config_1_1.roi_record1 = new List<Rect_points>();
                p = new Rect_points();
                p.x1 = 0.3037f;
                p.y1 = 0.06666f;
                p.x2 = 0.45185f;
                p.y2 = 0.06666f;
                p.x3 = 0.45185f;
                p.y3 = 0.95555f;
                p.x4 = 0.3037f;
                p.y4 = 0.95555f;
                custom_config_1_1.roi_record1.Add(p);
                p = new Rect_points();
                p.x1 = 0.54814f;
                p.y1 = 0.06666f;
                p.x2 = 0.6963f;
                p.y2 = 0.06666f;
                p.x3 = 0.6963f;
                p.y3 = 0.95555f;
                p.x4 = 0.54814f;
                p.y4 = 0.95555f;
                custom_config_1_1.roi_record1.Add(p);
                // Only base position and fov are reset for the seeded record. Mirror, crop,
                // display mode and the other record fields keep their prior values.
                custom_config_1_1.roi_record1_base_pos = 0;
                custom_config_1_1.roi_record1_fov = 2;
                // Record 2 gets three rectangles with the same vertical span. Their x ranges are
                // 0.1815–0.33, 0.426–0.574 and 0.67–0.8185.
                custom_config_1_1.roi_record2 = new List<Rect_points>();
                p = new Rect_points();
                p.x1 = 0.1815f;
                p.y1 = 0.06666f;
                p.x2 = 0.33f;
                p.y2 = 0.06666f;
                p.x3 = 0.33f;
                p.y3 = 0.95555f;
                p.x4 = 0.1815f;
                p.y4 = 0.95555f;
                custom_config_1_1.roi_record2.Add(p);
                p = new Rect_points();
                p.x1 = 0.426f;
                p.y1 = 0.06666f;
                p.x2 = 0.574f;
                p.y2 = 0.06666f;
                p.x3 = 0.574f;
                p.y3 = 0.95555f;
                p.x4 = 0.426f;
                p.y4 = 0.95555f;
                custom_config_1_1.roi_record2.Add(p);
                p = new Rect_points();
                p.x1 = 0.67f;
                p.y1 = 0.06666f;
                p.x2 = 0.8185f;
                p.y2 = 0.06666f;
                p.x3 = 0.8185f;
                p.y3 = 0.95555f;
                p.x4 = 0.67f;
                p.y4 = 0.95555f;
                custom_config_1_1.roi_record2.Add(p);
                custom_config_1_1.roi_record2_base_pos = 0;
                custom_config_1_1.roi_record2_fov = 2;
                // Record 3 gets four rectangles. They are not listed in x order: the second one
                // (0.0555–0.2037) lies left of the first (0.5444–0.6926).
                custom_config_1_1.roi_record3 = new List<Rect_points>();
                p = new Rect_points();
                p.x1 = 0.5444f;
                p.y1 = 0.06666f;
                p.x2 = 0.6926f;
                p.y2 = 0.06666f;
                p.x3 = 0.6926f;
                p.y3 = 0.95555f;
                p.x4 = 0.5444f;
                p.y4 = 0.95555f;
                custom_config_1_1.roi_record3.Add(p);
                p = new Rect_points();
                p.x1 = 0.0555f;
                p.y1 = 0.06666f;
                p.x2 = 0.2037f;
                p.y2 = 0.06666f;
                p.x3 = 0.2037f;
                p.y3 = 0.95555f;
                p.x4 = 0.0555f;
                p.y4 = 0.95555f;
                custom_config_1_1.roi_record3.Add(p);
                p = new Rect_points();
                p.x1 = 0.3f;
                p.y1 = 0.06666f;
                p.x2 = 0.4481f;
                p.y2 = 0.06666f;
                p.x3 = 0.4481f;
                p.y3 = 0.95555f;
                p.x4 = 0.3f;
                p.y4 = 0.95555f;
                custom_config_1_1.roi_record3.Add(p);
                p = new Rect_points();
                p.x1 = 0.7888f;
                p.y1 = 0.06666f;
                p.x2 = 0.937f;
                p.y2 = 0.06666f;
                p.x3 = 0.937f;
                p.y3 = 0.95555f;
                p.x4 = 0.7888f;
                p.y4 = 0.95555f;
                custom_config_1_1.roi_record3.Add(p);
                custom_config_1_1.roi_record3_base_pos = 0;
                custom_config_1_1.roi_record3_fov = 2;
                // After an upgrade, record 1 is the selected record.
                custom_config_1_1.roi_record_index = 0;
            }
        }
        /// <summary>
        /// Writes the 1.1 settings object as JSON, using default serializer settings, so the output
        /// is not indented. If file_path does not exist, it returns without writing, so this can
        /// only overwrite a file that is already there.
        /// </summary>
        public void SaveCustomConfigFile(string file_path)
        {
            if (!System.IO.File.Exists(file_path))
            {
                return;
            }
            // CreateText truncates the existing file before writing.
            using (StreamWriter file = System.IO.File.CreateText(file_path))
            {
                JsonSerializer serializer = new JsonSerializer();
                serializer.Serialize(file, custom_config_1_1);
            }
        }
        public bool GetEnableSystemTray()
        {
            return custom_config_1_1.Enable_system_tray;
        }
        public bool GetEnableTutorial()
        {
            return custom_config_1_1.enable_tutorial;
        }
        /// <summary>
        /// Changes only the in-memory value. Nothing reaches disk until SaveCustomConfigFile is
        /// called.
        /// </summary>
        public void SetDOAoffset(int offset)
        {
            custom_config_1_1.DOA_offset = offset;
        }
        public int GetDOAoffset()
        {
            return custom_config_1_1.DOA_offset;
        }
        public bool GetEnableGridComposeMode()
        {
            return custom_config_1_1.grid_compose_mode;
        }
        public bool GetEnableGroupComposeMode()
        {
            return custom_config_1_1.group_compose_mode;
        }
        public bool GetEnableFocusMode()
        {
            return custom_config_1_1.focus_mode;
        }
        public bool GetEnableBodyfitMode()
        {
            return custom_config_1_1.body_fit_mode;
        }
        public bool GetEnableAudiofitMode()
        {
            return custom_config_1_1.audio_fit_mode;
        }
        public bool GetEnableGridMode()
        {
            return custom_config_1_1.grid_mode;
        }
        public bool GetEnablePresentationMode()
        {
            return custom_config_1_1.presentation_mode;
        }
        public bool GetEnableSpeakerMode()
        {
            return custom_config_1_1.speaker_mode;
        }
        public bool GetEnableSingleSpeakerMode()
        {
            return custom_config_1_1.single_speaker_mode;
        }
        /// <summary>
        /// These two accessors hold a runtime choice, unlike the neighbouring enable flags, which
        /// have no setter.
        /// </summary>
        public bool GetIsSingleSpeakerMode()
        {
            return custom_config_1_1.is_single_speaker_mode;
        }
        public void SetIsSingleSpeakerMode(bool value)
        {
            custom_config_1_1.is_single_speaker_mode = value;
        }
        public bool GetEnableTopdownMode()
        {
            return custom_config_1_1.topdown_mode;
        }
        public bool GetEnablePanoramaMode()
        {
            return custom_config_1_1.panorama_mode;
        }
        /// <summary>
        /// Present only in the 1.1 shape. After an upgrade it keeps its prior value, which is false
        /// in a fresh object.
        /// </summary>
        public bool GetEnableMultiPIPMode()
        {
            return custom_config_1_1.multi_pip_mode;
        }
        public int GetDisplayModeCountsPerRow()
        {
            return custom_config_1_1.display_modes_per_row;
        }
        public bool GetEnableNewDetectLayout()
        {
            return custom_config_1_1.enable_new_detect_layout;
        }
        public bool GetEnablePerspectiveProjection()
        {
            return custom_config_1_1.enable_perspective_projection;
        }
        /// <summary>
        /// Global fixed-rect projection flag. Each ROI record also has its own copy, set through
        /// SetRecordRect*List.
        /// </summary>
        public bool GetFixRectProjection()
        {
            return custom_config_1_1.fix_rect_projection;
        }
        public void SetFixRectProjection(bool enable)
        {
            custom_config_1_1.fix_rect_projection = enable;
        }
        /// <summary>
        /// Chooses a link for a culture name. A culture match wins over a "default" entry, and if
        /// neither exists a fixed fallback string is returned. Matching is by substring, so a
        /// culture of "en" also matches an entry named "en-US".
        /// </summary>
        public string GetUpdateLink(string culture_name)
        {
            // Find returns the first matching entry, so list order decides ties. Both lookups run
            // even when the culture lookup succeeds.
            UpdateLinkItems item_default = custom_config_1_1.update_link.Find(x => x.name.Contains("default"));
            UpdateLinkItems item_culture = custom_config_1_1.update_link.Find(x => x.name.Contains(culture_name));
            if(item_culture != null)
            {
                return item_culture.link;
            }
            else if(item_default != null)
            {
                return item_default.link;
            }
            return "https://downloads.example/";
        }
        public bool GetEnableLaunchDetect()
        {
            return custom_config_1_1.enable_launch_detect;
        }
        /// <summary>
        /// Returns 0 instead of failing when the list is null.
        /// </summary>
        public int GetGetManualFocusRectCount()
        {
            int count = 0;
            if(custom_config_1_1.manual_focus_rect != null)
            {
                count = custom_config_1_1.manual_focus_rect.Count;
            }
            return count;
        }
        /// <summary>
        /// Copies the corners of one manual-focus rectangle into the caller's variables. When idx
        /// is not below Count, nothing is written and the variables keep the values they had before
        /// the call. Callers must therefore start with sensible values; for example, idx 2 with a
        /// count of 2 leaves all eight unchanged.
        /// </summary>
        public void GetManualFocusRect(int idx, ref float x1, ref float y1, ref float x2, ref float y2, ref float x3, ref float y3, ref float x4, ref float y4)
        {
            if(custom_config_1_1.manual_focus_rect != null && idx < custom_config_1_1.manual_focus_rect.Count)
            {
                x1 = custom_config_1_1.manual_focus_rect[idx].x1;
                y1 = custom_config_1_1.manual_focus_rect[idx].y1;
                x2 = custom_config_1_1.manual_focus_rect[idx].x2;
                y2 = custom_config_1_1.manual_focus_rect[idx].y2;
                x3 = custom_config_1_1.manual_focus_rect[idx].x3;
                y3 = custom_config_1_1.manual_focus_rect[idx].y3;
                x4 = custom_config_1_1.manual_focus_rect[idx].x4;
                y4 = custom_config_1_1.manual_focus_rect[idx].y4;
            }
        }
        /// <summary>
        /// Overwrites the corners of an existing rectangle in place. It cannot add one: an idx at
        /// or past Count is ignored. Because the object is edited in place, anyone holding a
        /// reference to it sees the change.
        /// </summary>
        public void SetManualFocusRect(int idx, float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
        {
            if (custom_config_1_1.manual_focus_rect != null && idx < custom_config_1_1.manual_focus_rect.Count)
            {
                custom_config_1_1.manual_focus_rect[idx].x1 = x1;
                custom_config_1_1.manual_focus_rect[idx].y1 = y1;
                custom_config_1_1.manual_focus_rect[idx].x2 = x2;
                custom_config_1_1.manual_focus_rect[idx].y2 = y2;
                custom_config_1_1.manual_focus_rect[idx].x3 = x3;
                custom_config_1_1.manual_focus_rect[idx].y3 = y3;
                custom_config_1_1.manual_focus_rect[idx].x4 = x4;
                custom_config_1_1.manual_focus_rect[idx].y4 = y4;
            }
        }
        /// <summary>
        /// Returns 0 instead of failing when the list is null.
        /// </summary>
        public int GetPresentRectCount()
        {
            int count = 0;
            if (custom_config_1_1.present_rect != null)
            {
                count = custom_config_1_1.present_rect.Count;
            }
            return count;
        }
        /// <summary>
        /// Same rules as GetManualFocusRect, applied to the presentation rectangles: an index out
        /// of range leaves the ref arguments untouched.
        /// </summary>
        public void GetPresentRect(int idx, ref float x1, ref float y1, ref float x2, ref float y2, ref float x3, ref float y3, ref float x4, ref float y4)
        {
            if (custom_config_1_1.present_rect != null && idx < custom_config_1_1.present_rect.Count)
            {
                x1 = custom_config_1_1.present_rect[idx].x1;
                y1 = custom_config_1_1.present_rect[idx].y1;
                x2 = custom_config_1_1.present_rect[idx].x2;
                y2 = custom_config_1_1.present_rect[idx].y2;
                x3 = custom_config_1_1.present_rect[idx].x3;
                y3 = custom_config_1_1.present_rect[idx].y3;
                x4 = custom_config_1_1.present_rect[idx].x4;
                y4 = custom_config_1_1.present_rect[idx].y4;
            }
        }
        /// <summary>
        /// Same rules as SetManualFocusRect: it edits in place and ignores an index out of range.
        /// </summary>
        public void SetPresentRect(int idx, float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
        {
            if (custom_config_1_1.present_rect != null && idx < custom_config_1_1.present_rect.Count)
            {
                custom_config_1_1.present_rect[idx].x1 = x1;
                custom_config_1_1.present_rect[idx].y1 = y1;
                custom_config_1_1.present_rect[idx].x2 = x2;
                custom_config_1_1.present_rect[idx].y2 = y2;
                custom_config_1_1.present_rect[idx].x3 = x3;
                custom_config_1_1.present_rect[idx].y3 = y3;
                custom_config_1_1.present_rect[idx].x4 = x4;
                custom_config_1_1.present_rect[idx].y4 = y4;
            }
        }
        /// <summary>
        /// Index of the saved ROI record in use. Values are stored as given, with no range check.
        /// </summary>
        public int GetSelectedRecordROIs()
        {
            return custom_config_1_1.roi_record_index;
        }
        public void SetSelectedRecordROIs(int idx)
        {
            custom_config_1_1.roi_record_index = idx;
        }
        /// <summary>
        /// Hands out record 1's data. The lists and the PresetItems are returned as references to
        /// the stored objects, not copies, so a caller that edits them changes the live config and
        /// what the next save writes.
        /// </summary>
        public void GetRecordRect1List(ref List<Rect_points> rois, 
            ref List<Rect_points> ignore_rois,
            ref float base_pos,
            ref int fov, 
            ref bool mirror, 
            ref float y_crop_ratio,
            ref int display_mode,
            ref List<Rect_points> fix_rect,
            ref bool fix_rect_project,
            ref int preset_id,
            ref bool do_tracking,
            ref PresetItems preset_value)
        {
            base_pos = custom_config_1_1.roi_record1_base_pos;
            fov = custom_config_1_1.roi_record1_fov;
            mirror = custom_config_1_1.roi_record1_mirror;
            y_crop_ratio = custom_config_1_1.roi_record1_180_crop_y;
            rois = custom_config_1_1.roi_record1;
            ignore_rois = custom_config_1_1.ignore_roi_record1;
            display_mode = custom_config_1_1.roi_record1_displaymode;
            fix_rect = custom_config_1_1.roi_record1_fix_rect;
            fix_rect_project = custom_config_1_1.roi_record1_fix_rect_projection;
            preset_id = custom_config_1_1.roi_record1_focused_preset;
            do_tracking = custom_config_1_1.roi_record1_do_tracking;
            preset_value = custom_config_1_1.roi_record1_custom_values;
        }
        /// <summary>
        /// Stores record 1. rois and ignore_rois are kept by reference. fix_rect is not a
        /// parameter; it is rebuilt from the manual-focus or presentation list, depending on
        /// display_mode, and any other mode keeps the previous fix_rect. The preset snapshot
        /// changes only when the last preset is selected.
        /// </summary>
        public void SetRecordRect1List(List<Rect_points> rois,
            List<Rect_points> ignore_rois,
            float base_pos, 
            int fov, 
            bool mirror,
            float y_crop_ratio,
            int display_mode,
            bool fix_rect_project,
            int preset_id,
            bool do_tracking)
        {
            custom_config_1_1.roi_record1_base_pos = base_pos;
            custom_config_1_1.roi_record1_fov = fov;
            custom_config_1_1.roi_record1_mirror = mirror;
            custom_config_1_1.roi_record1_180_crop_y = y_crop_ratio;
            custom_config_1_1.roi_record1 = rois;
            custom_config_1_1.ignore_roi_record1 = ignore_rois;
            custom_config_1_1.roi_record1_displaymode = display_mode;
            // Manual focus mode: the record gets corner-by-corner copies of manual_focus_rect.
            // Later edits through SetManualFocusRect therefore do not change the record.
            if (custom_config_1_1.roi_record1_displaymode == (int)cupola360_ControlCore.DisplayMode.ITEM_FOCUS_MANUAL)
            {
                //Copy the fix_rect from manual_focus_rect
                custom_config_1_1.roi_record1_fix_rect = new List<Rect_points>();
                foreach(Rect_points r in custom_config_1_1.manual_focus_rect)
                {
                    Rect_points temp_r = new Rect_points();
                    temp_r.x1 = r.x1;
                    temp_r.x2 = r.x2;
                    temp_r.x3 = r.x3;
                    temp_r.x4 = r.x4;
                    temp_r.y1 = r.y1;
                    temp_r.y2 = r.y2;
                    temp_r.y3 = r.y3;
                    temp_r.y4 = r.y4;
                    custom_config_1_1.roi_record1_fix_rect.Add(temp_r);
                }
            }
            else if (custom_config_1_1.roi_record1_displaymode == (int)cupola360_ControlCore.DisplayMode.ITEM_PIP)
            {
                //Copy the fix_rect from present_rect
                custom_config_1_1.roi_record1_fix_rect = new List<Rect_points>();
                // PIP mode: the record gets copies of present_rect instead, for the same reason.
                foreach (Rect_points r in custom_config_1_1.present_rect)
                {
                    Rect_points temp_r = new Rect_points();
                    temp_r.x1 = r.x1;
                    temp_r.x2 = r.x2;
                    temp_r.x3 = r.x3;
                    temp_r.x4 = r.x4;
                    temp_r.y1 = r.y1;
                    temp_r.y2 = r.y2;
                    temp_r.y3 = r.y3;
                    temp_r.y4 = r.y4;
                    custom_config_1_1.roi_record1_fix_rect.Add(temp_r);
                }
            }
            custom_config_1_1.roi_record1_fix_rect_projection = fix_rect_project;
            custom_config_1_1.roi_record1_focused_preset = preset_id;
            custom_config_1_1.roi_record1_do_tracking = do_tracking;
            // Only the last entry of preset_items triggers a snapshot. For example, with 4
            // presets, preset_id 3 copies preset 3, and ids 0–2 leave roi_record1_custom_values
            // unchanged. preset_items must have been loaded by ReadPresets before this call.
            if (preset_id == (preset_items.Count - 1))
            {
                // Replace tells Json.NET to create new objects rather than populate ones that
                // already exist during the copy.
                JsonSerializerSettings serializer_settings = new JsonSerializerSettings()
                {
                    ObjectCreationHandling = ObjectCreationHandling.Replace,
                };
                // A serialize-then-deserialize round trip produces an independent PresetItems, so
                // later changes to the preset list do not alter the saved record.
                custom_config_1_1.roi_record1_custom_values = JsonConvert.DeserializeObject<PresetItems>(JsonConvert.SerializeObject(preset_items[preset_id]), serializer_settings);
            }
        }
        /// <summary>
        /// Same as GetRecordRect1List but for record 2: it returns references to the stored lists
        /// and preset object.
        /// </summary>
        public void GetRecordRect2List(ref List<Rect_points> rois,
            ref List<Rect_points> ignore_rois,
            ref float base_pos,
            ref int fov, 
            ref bool mirror, 
            ref float y_crop_ratio, 
            ref int display_mode,
            ref List<Rect_points> fix_rect,
            ref bool fix_rect_project,
            ref int preset_id,
            ref bool do_tracking,
            ref PresetItems preset_value)
        {
            base_pos = custom_config_1_1.roi_record2_base_pos;
            fov = custom_config_1_1.roi_record2_fov;
            mirror = custom_config_1_1.roi_record2_mirror;
            y_crop_ratio = custom_config_1_1.roi_record2_180_crop_y;
            rois = custom_config_1_1.roi_record2;
            ignore_rois = custom_config_1_1.ignore_roi_record2;
            display_mode = custom_config_1_1.roi_record2_displaymode;
            fix_rect = custom_config_1_1.roi_record2_fix_rect;
            fix_rect_project = custom_config_1_1.roi_record2_fix_rect_projection;
            preset_id = custom_config_1_1.roi_record2_focused_preset;
            do_tracking = custom_config_1_1.roi_record2_do_tracking;
            preset_value = custom_config_1_1.roi_record2_custom_values;
        }
        /// <summary>
        /// Same steps as SetRecordRect1List, applied to record 2's fields.
        /// </summary>
        public void SetRecordRect2List(List<Rect_points> rois,
            List<Rect_points> ignore_rois,
            float base_pos, 
            int fov, 
            bool mirror,
            float y_crop_ratio,
            int display_mode,
            bool fix_rect_project,
            int preset_id,
            bool do_tracking)
        {
            custom_config_1_1.roi_record2_base_pos = base_pos;
            custom_config_1_1.roi_record2_fov = fov;
            custom_config_1_1.roi_record2_mirror = mirror;
            custom_config_1_1.roi_record2_180_crop_y = y_crop_ratio;
            custom_config_1_1.roi_record2 = rois;
            custom_config_1_1.ignore_roi_record2 = ignore_rois;
            custom_config_1_1.roi_record2_displaymode = display_mode;
            // Copies of manual_focus_rect become record 2's fixed rectangles.
            if (custom_config_1_1.roi_record2_displaymode == (int)cupola360_ControlCore.DisplayMode.ITEM_FOCUS_MANUAL)
            {
                //Copy the fix_rect from manual_focus_rect
                custom_config_1_1.roi_record2_fix_rect = new List<Rect_points>();
                foreach (Rect_points r in custom_config_1_1.manual_focus_rect)
                {
                    Rect_points temp_r = new Rect_points();
                    temp_r.x1 = r.x1;
                    temp_r.x2 = r.x2;
                    temp_r.x3 = r.x3;
                    temp_r.x4 = r.x4;
                    temp_r.y1 = r.y1;
                    temp_r.y2 = r.y2;
                    temp_r.y3 = r.y3;
                    temp_r.y4 = r.y4;
                    custom_config_1_1.roi_record2_fix_rect.Add(temp_r);
                }
            }
            else if (custom_config_1_1.roi_record2_displaymode == (int)cupola360_ControlCore.DisplayMode.ITEM_PIP)
            {
                //Copy the fix_rect from present_rect
                custom_config_1_1.roi_record2_fix_rect = new List<Rect_points>();
                // PIP mode copies present_rect instead.
                foreach (Rect_points r in custom_config_1_1.present_rect)
                {
                    Rect_points temp_r = new Rect_points();
                    temp_r.x1 = r.x1;
                    temp_r.x2 = r.x2;
                    temp_r.x3 = r.x3;
                    temp_r.x4 = r.x4;
                    temp_r.y1 = r.y1;
                    temp_r.y2 = r.y2;
                    temp_r.y3 = r.y3;
                    temp_r.y4 = r.y4;
                    custom_config_1_1.roi_record2_fix_rect.Add(temp_r);
                }
            }
            custom_config_1_1.roi_record2_fix_rect_projection = fix_rect_project;
            custom_config_1_1.roi_record2_focused_preset = preset_id;
            custom_config_1_1.roi_record2_do_tracking = do_tracking;
            // Snapshots the last preset only when it is the one selected, as for record 1.
            if (preset_id == (preset_items.Count - 1))
            {
                JsonSerializerSettings serializer_settings = new JsonSerializerSettings()
                {
                    ObjectCreationHandling = ObjectCreationHandling.Replace,
                };
                custom_config_1_1.roi_record2_custom_values = JsonConvert.DeserializeObject<PresetItems>(JsonConvert.SerializeObject(preset_items[preset_id]), serializer_settings);
            }
        }
        /// <summary>
        /// Same as GetRecordRect1List but for record 3.
        /// </summary>
        public void GetRecordRect3List(ref List<Rect_points> rois,
            ref List<Rect_points> ignore_rois,
            ref float base_pos, 
            ref int fov, 
            ref bool mirror, 
            ref float y_crop_ratio, 
            ref int display_mode,
            ref List<Rect_points> fix_rect,
            ref bool fix_rect_project,
            ref int preset_id,
            ref bool do_tracking,
            ref PresetItems preset_value)
        {
            base_pos = custom_config_1_1.roi_record3_base_pos;
            fov = custom_config_1_1.roi_record3_fov;
            mirror = custom_config_1_1.roi_record3_mirror;
            y_crop_ratio = custom_config_1_1.roi_record3_180_crop_y;
            rois = custom_config_1_1.roi_record3;
            ignore_rois = custom_config_1_1.ignore_roi_record3;
            display_mode = custom_config_1_1.roi_record3_displaymode;
            fix_rect = custom_config_1_1.roi_record3_fix_rect;
            fix_rect_project = custom_config_1_1.roi_record3_fix_rect_projection;
            preset_id = custom_config_1_1.roi_record3_focused_preset;
            do_tracking = custom_config_1_1.roi_record3_do_tracking;
            preset_value = custom_config_1_1.roi_record3_custom_values;
        }
        /// <summary>
        /// Same steps as SetRecordRect1List, applied to record 3's fields.
        /// </summary>
        public void SetRecordRect3List(List<Rect_points> rois,
            List<Rect_points> ignore_rois,
            float base_pos,
            int fov, 
            bool mirror, 
            float y_crop_ratio,
            int display_mode,
            bool fix_rect_project,
            int preset_id,
            bool do_tracking)
        {
            custom_config_1_1.roi_record3_base_pos = base_pos;
            custom_config_1_1.roi_record3_fov = fov;
            custom_config_1_1.roi_record3_mirror = mirror;
            custom_config_1_1.roi_record3_180_crop_y = y_crop_ratio;
            custom_config_1_1.roi_record3 = rois;
            custom_config_1_1.ignore_roi_record3 = ignore_rois;
            custom_config_1_1.roi_record3_displaymode = display_mode;
            // Copies of manual_focus_rect become record 3's fixed rectangles.
            if (custom_config_1_1.roi_record3_displaymode == (int)cupola360_ControlCore.DisplayMode.ITEM_FOCUS_MANUAL)
            {
                //Copy the fix_rect from manual_focus_rect
                custom_config_1_1.roi_record3_fix_rect = new List<Rect_points>();
                foreach (Rect_points r in custom_config_1_1.manual_focus_rect)
                {
                    Rect_points temp_r = new Rect_points();
                    temp_r.x1 = r.x1;
                    temp_r.x2 = r.x2;
                    temp_r.x3 = r.x3;
                    temp_r.x4 = r.x4;
                    temp_r.y1 = r.y1;
                    temp_r.y2 = r.y2;
                    temp_r.y3 = r.y3;
                    temp_r.y4 = r.y4;
                    custom_config_1_1.roi_record3_fix_rect.Add(temp_r);
                }
            }
            else if (custom_config_1_1.roi_record3_displaymode == (int)cupola360_ControlCore.DisplayMode.ITEM_PIP)
            {
                //Copy the fix_rect from present_rect
                custom_config_1_1.roi_record3_fix_rect = new List<Rect_points>();
                // PIP mode copies present_rect instead.
                foreach (Rect_points r in custom_config_1_1.present_rect)
                {
                    Rect_points temp_r = new Rect_points();
                    temp_r.x1 = r.x1;
                    temp_r.x2 = r.x2;
                    temp_r.x3 = r.x3;
                    temp_r.x4 = r.x4;
                    temp_r.y1 = r.y1;
                    temp_r.y2 = r.y2;
                    temp_r.y3 = r.y3;
                    temp_r.y4 = r.y4;
                    custom_config_1_1.roi_record3_fix_rect.Add(temp_r);
                }
            }
            custom_config_1_1.roi_record3_fix_rect_projection = fix_rect_project;
            custom_config_1_1.roi_record3_focused_preset = preset_id;
            custom_config_1_1.roi_record3_do_tracking = do_tracking;
            // Snapshots the last preset only when it is the one selected, as for the other
            // records.
            if (preset_id == (preset_items.Count - 1))
            {
                JsonSerializerSettings serializer_settings = new JsonSerializerSettings()
                {
                    ObjectCreationHandling = ObjectCreationHandling.Replace,
                };
                custom_config_1_1.roi_record3_custom_values = JsonConvert.DeserializeObject<PresetItems>(JsonConvert.SerializeObject(preset_items[preset_id]), serializer_settings);
            }
        }
        /// <summary>
        /// Returns both bounds together. The setter below stores them as given, with no check that
        /// min is not greater than max.
        /// </summary>
        public void GetStableROIMinMax(ref int min, ref int max)
        {
            min = custom_config_1_1.stable_roi_min;
            max = custom_config_1_1.stable_roi_max;
        }
        public void SetStableROIMinMax(int min, int max)
        {
            custom_config_1_1.stable_roi_min = min;
            custom_config_1_1.stable_roi_max = max;
        }
        public int GetBeamformingLastingTime()
        {
            return custom_config_1_1.beamforming_lasting_ms;
        }
        public void SetBeamformingLastingTime(int ms)
        {
            custom_config_1_1.beamforming_lasting_ms = ms;
        }
        public int GetSpeakerLastingTime()
        {
            return custom_config_1_1.speaker_lasting_ms;
        }
        public void SetSpeakerLastingTime(int ms)
        {
            custom_config_1_1.speaker_lasting_ms = ms;
        }
        public int GetPresentationModeSizeLevel()
        {
            return custom_config_1_1.presentation_mode_presenter_size_level;
        }
        public void SetPresentationModeSizeLevel(int level)
        {
            custom_config_1_1.presentation_mode_presenter_size_level = level;
        }
        public int GetMinRectSideLength()
        {
            return custom_config_1_1.min_rect_side_length;
        }
        public void SetMinRectSideLength(int length)
        {
            custom_config_1_1.min_rect_side_length = length;
        }
        public int GetMaxDetetRectSideLength()
        {
            return custom_config_1_1.max_detect_rect_side_length;
        }
        public void SetMaxDetectRectSideLength(int length)
        {
            custom_config_1_1.max_detect_rect_side_length = length;
        }
        public float GetFaceEnlargeRatio()
        {
            return custom_config_1_1.face_enlarge_ratio;
        }
        public void SetFaceEnlargeRatio(float ratio)
        {
            custom_config_1_1.face_enlarge_ratio = ratio;
        }
        public int GetAutoFitRectWidthPixels()
        {
            return custom_config_1_1.auto_fit_rect_width_pixels;
        }
        public void SetAutoFitRectWidthPixels(int pixels)
        {
            custom_config_1_1.auto_fit_rect_width_pixels = pixels;
        }
        public int GetBeamFormingTolerance()
        {
            return custom_config_1_1.beamforming_tolerance;
        }
        public void SetBeamFormingTolerance(int tolerance)
        {
            custom_config_1_1.beamforming_tolerance = tolerance;
        }
        public int GetDetectInterval()
        {
            return custom_config_1_1.detect_interval;
        }
        public void SetDetectInterval(int ms)
        {
            custom_config_1_1.detect_interval = ms;
        }
        public float GetDetectConfThreshold()
        {
            return custom_config_1_1.detect_conf_threshold;
        }
        public void SetDetectConfThreshold(float ratio)
        {
            custom_config_1_1.detect_conf_threshold = ratio;
        }
        public float GetAutoDetectOverlapRatio()
        {
            return custom_config_1_1.detect_overlap_ratio;
        }
        public void SetAutoDetectOverlapRatio(float ratio)
        {
            custom_config_1_1.detect_overlap_ratio = ratio;
        }
        public int GetDetectRemoveThreshold()
        {
            return custom_config_1_1.detect_remove_threshold;
        }
        public void SetDetectRemoveThreshold(int times)
        {
            custom_config_1_1.detect_remove_threshold = times;
        }
        /// <summary>
        /// Three preset values, 256, 0 and −256 by default. Only the file can change them, since
        /// there is no setter.
        /// </summary>
        public void GetVFOVvalues(ref int fov1, ref int fov2, ref int fov3)
        {
            fov1 = custom_config_1_1.fov1_value;
            fov2 = custom_config_1_1.fov2_value;
            fov3 = custom_config_1_1.fov3_value;
        }
        public bool GetEnableDefaultAutoDetect()
        {
            return custom_config_1_1.default_auto_detect;
        }
        public void SetEnableDefaultAutoDetect(bool enable)
        {
            custom_config_1_1.default_auto_detect = enable;
        }
        public float GetMaxStretchRatio()
        {
            return custom_config_1_1.max_stretch_ratio;
        }
        public void SetMaxStretchRatio(float ratio)
        {
            custom_config_1_1.max_stretch_ratio = ratio;
        }
        /// <summary>
        /// Turns the JSON array into strings. When the key was absent, it returns a one-element
        /// array whose only entry is null, so callers get Length 1 rather than 0.
        /// </summary>
        public string[] GetCameraNames()
        {
            string[] ret = new string[1];
            if (custom_config_1_1.camera_name != null)
            {
                // Each token goes through Json.NET's explicit string conversion, in array order.
                ret = custom_config_1_1.camera_name.Select(jv => (string)jv).ToArray();
            }
            return ret;
        }
        /// <summary>
        /// Same conversion and null case as GetCameraNames.
        /// </summary>
        public string[] GetCameraPids()
        {
            string[] ret = new string[1];
            if (custom_config_1_1.camera_pid != null)
            {
                ret = custom_config_1_1.camera_pid.Select(jv => (string)jv).ToArray();
            }
            return ret;
        }
        /// <summary>
        /// Same conversion and null case as GetCameraNames.
        /// </summary>
        public string[] GetCameraVids()
        {
            string[] ret = new string[1];
            if (custom_config_1_1.camera_vid != null)
            {
                ret = custom_config_1_1.camera_vid.Select(jv => (string)jv).ToArray();
            }
            return ret;
        }
        public int GetDefaultDisplayMode()
        {
            return custom_config_1_1.default_display_mode;
        }
        public void SetDefaultDisplayMode(int mode)
        {
            custom_config_1_1.default_display_mode = mode;
        }
        public void SetDOAPullSource(int source)
        {
            custom_config_1_1.doa_pull_source = source;
        }
        public int GetDOAPullSource()
        {
            return custom_config_1_1.doa_pull_source;
        }
        public bool GetDefaultSimpleUI()
        {
            return custom_config_1_1.default_simple_ui;
        }
        public void SetDefaultTrackType(int type)
        {
            custom_config_1_1.default_track_type = type;
        }
        public int GetDefaultTrackType()
        {
            return custom_config_1_1.default_track_type;
        }
        public void SetAlwaysTransSpeakerMode(bool enable)
        {
            custom_config_1_1.always_do_transition_in_speaker_mode = enable;
        }
        public bool GetAlwaysTransSpeakerMode()
        {
            return custom_config_1_1.always_do_transition_in_speaker_mode;
        }
        public void SetMinSrcHeightScale(float value)
        {
            custom_config_1_1.min_src_height_scale = value;
        }
        public float GetMinSrcHeightScale()
        {
            return custom_config_1_1.min_src_height_scale;
        }
        public void SetEnableFlipDOA(bool enable)
        {
            custom_config_1_1.enable_flip_doa = enable;
        }
        public bool GetEnableFlipDOA()
        {
            return custom_config_1_1.enable_flip_doa;
        }
        public void SetGridModeROIMerge(bool enable)
        {
            custom_config_1_1.grid_mode_roi_merge = enable;
        }
        public bool GetGridModeROIMerge()
        {
            return custom_config_1_1.grid_mode_roi_merge;
        }
        public void SetEnableStatisticsVOA(bool enable)
        {
            custom_config_1_1.enable_statistics_doa = enable;
        }
        public bool GetEnableStatisticsVOA()
        {
            return custom_config_1_1.enable_statistics_doa;
        }
        public void SetStatisticsVOAThreshold(int value)
        {
            custom_config_1_1.statistics_doa_threshold = value;
        }
        public int GetStatisticsVOAThreshold()
        {
            return custom_config_1_1.statistics_doa_threshold;
        }
        public void SetVideoPanWeight(float value)
        {
            custom_config_1_1.video_pan_weight = value;
        }
        public float GetVideoPanWeight()
        {
            return custom_config_1_1.video_pan_weight;
        }
        public void SetTransitionFrameCount(int value)
        {
            custom_config_1_1.transition_frame_count = value;
        }
        public int GetTransitionFrameCount()
        {
            return custom_config_1_1.transition_frame_count;
        }
        public int GetGridModeMaxCount()
        {
            return custom_config_1_1.grid_mode_max_count;
        }
        public int GetConnectRetryTime()
        {
            return custom_config_1_1.connect_retry_time;
        }
        public bool GetEnableTooltips()
        {
            return custom_config_1_1.enable_button_tips;
        }
        public bool GetShowIssueReport()
        {
            return custom_config_1_1.show_issue_report;
        }
        public bool GetDefaultLargeNavigator()
        {
            return custom_config_1_1.default_large_navigator;
        }
        public void SetDefaultLargeNavigator(bool enable)
        {
            custom_config_1_1.default_large_navigator = enable;
        }
        public bool GetDisableAutoFlicker()
        {
            return custom_config_1_1.disable_auto_flicker;
        }

        /// <summary>
        /// Null until ReadPresets finds a file. The preset methods below iterate it directly, so
        /// they need a successful read first.
        /// </summary>
        static List<PresetItems> preset_items = null;
        /// <summary>
        /// Loads presets from file_path, or from the fallback file when file_path does not exist.
        /// When neither exists, preset_items keeps its previous value, which is null on the first
        /// call.
        /// </summary>
        public void ReadPresets(string file_path)
        {
            string temp_file_path = string.Format("{0}\\customfiles\\Presets.json", Directory.GetCurrentDirectory());
            if(!System.IO.File.Exists(file_path))
            {
                if(System.IO.File.Exists(temp_file_path))
                {
                    using (StreamReader sr = new StreamReader(temp_file_path, Encoding.UTF8))
                    {
                        string s = sr.ReadToEnd();
                        preset_items = JsonConvert.DeserializeObject<List<PresetItems>>(s);
                    }
                }
                // Returns here whether or not the fallback was read, so the explicit-path read
                // below runs only when file_path exists.
                return; //nothing to do
            }
            using (StreamReader sr = new StreamReader(file_path, Encoding.UTF8))
            {
                string s = sr.ReadToEnd();
                preset_items = JsonConvert.DeserializeObject<List<PresetItems>>(s);
            }
        }
        /// <summary>
        /// Writes the current preset list as JSON, but only over a file that already exists; a
        /// missing path is silently skipped.
        /// </summary>
        public void SavePresets(string file_path)
        {
            if (!System.IO.File.Exists(file_path))
            {
                return;
            }
            using (StreamWriter file = System.IO.File.CreateText(file_path))
            {
                JsonSerializer serializer = new JsonSerializer();
                serializer.Serialize(file, preset_items);
            }
        }
        /// <summary>
        /// Applies one flicker level to every preset, the Custom one included.
        /// </summary>
        public void SetPresetsFlickerValue(int level)
        {
            for(int i = 0; i < preset_items.Count; i ++)
            {
                preset_items[i].flickr_level = level;
            }
        }
        /// <summary>
        /// Applies one gamma value to every preset.
        /// </summary>
        public void SetPresetsGammaValue(int value)
        {
            for (int i = 0; i < preset_items.Count; i++)
            {
                preset_items[i].gamma_value = value;
            }
        }
        /// <summary>
        /// Puts the given object in place of the first preset named exactly "Custom". The object is
        /// stored by reference and its own name is not checked. If no preset has that name, the
        /// list is unchanged.
        /// </summary>
        public void SetNewCustomPresetValue(PresetItems item)
        {
            for (int i = 0; i < preset_items.Count; i++)
            {
                if(preset_items[i].name == "Custom")
                {
                    preset_items[i] = item;
                    break;
                }
            }
        }
        /// <summary>
        /// Returns the live list itself, so callers that change it change what SavePresets writes.
        /// </summary>
        public List<PresetItems> GetPresets()
        {
            return preset_items;
        }

        /// <summary>
        /// Finds the first preset whose name equals the given one, including case. On a match it
        /// returns true and sets preset to that shared object. Otherwise it returns false and
        /// leaves preset as it was.
        /// </summary>
        public bool GetPresetByName(string name, ref PresetItems preset)
        {
            bool ret = false;
            for(int i = 0; i < preset_items.Count; i ++)
            {
                if(preset_items[i].name == name)
                {
                    ret = true;
                    preset = preset_items[i];
                    break;
                }
            }
            return ret;
        }
        /// <summary>
        /// Null until ReadLocalizedStrings runs. After that it is never null, because the reader
        /// falls back to a default instance.
        /// </summary>
        static StringLocalizations string_localizations = null;
        /// <summary>
        /// Checks file_path first, then the fallback file, then falls back to built-in defaults. It
        /// returns true when either file was read and false only when the defaults were used.
        /// </summary>
        public bool ReadLocalizedStrings(string file_path)
        {
            string temp_file_path = string.Format("{0}\\customfiles\\Localization.json", Directory.GetCurrentDirectory());
            if (System.IO.File.Exists(file_path))
            {
                using (StreamReader sr = new StreamReader(file_path, Encoding.UTF8))
                {
                    string s = sr.ReadToEnd();
                    // Keys missing from the file keep the English initializers, since Json.NET
                    // only sets the members it finds.
                    string_localizations = JsonConvert.DeserializeObject<StringLocalizations>(s);
                }
                return true;
            }
            else if (System.IO.File.Exists(temp_file_path))
            {
                // Fallback file in the working directory, used when the given path does not exist.
                using (StreamReader sr = new StreamReader(temp_file_path, Encoding.UTF8))
                {
                    string s = sr.ReadToEnd();
                    string_localizations = JsonConvert.DeserializeObject<StringLocalizations>(s);
                }
                return true;
            }
            // No file was found, so every text comes from the field initializers.
            string_localizations = new StringLocalizations();
            return false;
        }
        /// <summary>
        /// Returns the shared instance. It is null if ReadLocalizedStrings has not run yet.
        /// </summary>
        public StringLocalizations GetLocalizedStrings()
        {
            return string_localizations;
        }

    }
}
