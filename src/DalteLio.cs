/*
 * Holds part of a camera control form. It pushes tuning values and source changes to the video
 * core in IVCCoreService_inst, and it lays out the display-mode buttons. Most setters follow the
 * same steps: log through DebugPrint, cache the value in a form field, forward it to the core, and
 * store it through json_handler_inst, though several skip the cache or the store. SetFile and
 * ConnectToNewCamera both drop the current source, make sure the edit window exists, bind the
 * display and edit windows to the core, connect, and post a status code to delegate_UVCEntry,
 * running VCCoreSetting_init on success. Many fields are static, so the core service, window
 * creator, edit-window handle and JSON handler are shared by every instance of the form.
 * ChangeDisplayModePos picks a layout from the per-row button count, and the "Larger" helpers move
 * the button start position down one row at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using Microsoft.Win32;
using System.Net.Sockets;
using System.Net.Http;
using Newtonsoft.Json;
using System.Linq;

namespace DalteLio
{
    public partial class DalteLio : System.Windows.Forms.Form
    {
        /// <summary>
        /// Opens a source given by file_name through the core's LAN connect call on port 8989. It
        /// first stops the UVC entry thread and waits for it to end, posts 1 to delegate_LANEntry,
        /// and binds the windows. It then posts 3 on failure or 2 on success to delegate_UVCEntry,
        /// and calls VCCoreSetting_init only on success.
        /// </summary>
        public void SetFile(string file_name)
        {
            DebugPrint("[backdoor] open file.");
            // The stop flag is set before Join, and Join blocks this call until m_uvc_entry_thread
            // has returned, so m_uvc_entry_thread must already have been created when SetFile
            // runs.
            m_to_stop_uvc_entry_thread = true;
            m_uvc_entry_thread.Join();
            // BeginInvoke queues the delegate on the form's UI thread and returns at once; the
            // value 1 is passed as the delegate's single int argument.
            BeginInvoke(this.delegate_LANEntry, (int)0x01);
            // The edit window is created only once and its handle is kept in the static
            // m_mainHwnd; IntPtr.Zero means no window exists yet.
            if (m_mainHwnd == IntPtr.Zero)
            {
                // Creates the window as a child of panelMainMiddle's handle, sized by the render
                // width and height; the two boolean flags are passed through as written.
                m_mainHwnd = m_WindowCreator.create(this.panelMainMiddle.Handle, "EditWindow", m_render_video_width, m_render_video_height, false, true);
            }

            // Both target windows are handed to the core before the connect call: the navigator's
            // display window and the edit window created above.
            IVCCoreService_inst.SetDisplayVideoWindow(m_form_navigator.GetDisplayWindowRawHandle());
            IVCCoreService_inst.SetEditVideoWindow(m_mainHwnd);

            // call the api
            if (IVCCoreService_inst.ConnectToCameraLAN(file_name, 8989) == false)
            {
                // On failure the path is logged and status 3 is posted; the early return skips
                // VCCoreSetting_init.
                DebugPrint("OpenFile failed, path: " + file_name);
                BeginInvoke(this.delegate_UVCEntry, 3);
                return;
            }

            // If SetFile runs on the UI thread, the queued status-2 handler runs only after this
            // method returns, which is after VCCoreSetting_init has finished.
            BeginInvoke(this.delegate_UVCEntry, 2);
            VCCoreSetting_init();
        }

        /// <summary>
        /// Forwards straight to the core; the value is neither cached in a field nor written to the
        /// JSON settings.
        /// </summary>
        public void SetWDRValue(bool enable, int value)
        {
            IVCCoreService_inst.SetWDRLevel(enable, value);
        }

        /// <summary>
        /// Forwards straight to the core with no caching or persistence.
        /// </summary>
        public void SetEnableShowScale(bool enable)
        {
            IVCCoreService_inst.EnableShowScaleFactor(enable);
        }

        /// <summary>
        /// Caches the pair in roi_min and roi_max, applies it to the core and stores it in the JSON
        /// settings; the pair is not checked, so min greater than max is passed on unchanged.
        /// </summary>
        public void SetStableROITolerance(int min, int max)
        {
            DebugPrint("[backdoor] SetStableROITolerance (" + min.ToString() + ", " + max.ToString() + ")");
            roi_min = min;
            roi_max = max;
            IVCCoreService_inst.SetStableROITolerance(min, max);
            json_handler_inst.SetStableROIMinMax(min, max);
        }

        /// <summary>
        /// Caches the value as beamforming_ms, applies it to the core's highlight time, and stores
        /// it as the beamforming lasting time in the JSON settings.
        /// </summary>
        public void SetBeamformingHightlightTime(int time_ms)
        {
            DebugPrint("[backdoor] SetBeamformingHightlightTime " + time_ms.ToString());
            beamforming_ms = time_ms;
            IVCCoreService_inst.SetBeamformingHightlightTime(time_ms);
            json_handler_inst.SetBeamformingLastingTime(time_ms);
        }

        /// <summary>
        /// Caches the value as speaker_ms; the core receives it as the speaker clear time and the
        /// JSON settings as the speaker lasting time.
        /// </summary>
        public void SetSpeakerLastingTime(int time_ms)
        {
            DebugPrint("[backdoor] SetSpeakerLastingTime " + time_ms.ToString());
            speaker_ms = time_ms;
            IVCCoreService_inst.SetSpeakerClearTime(time_ms);
            json_handler_inst.SetSpeakerLastingTime(time_ms);
        }

        /// <summary>
        /// Besides the field, core and JSON store, this setter also updates m_WindowCreator, so the
        /// edit window's rectangle minimum follows the same length.
        /// </summary>
        public void SetMinRectSideLength(int length)
        {
            DebugPrint("[backdoor] SetMinRectSideLength " + length.ToString());
            min_rect_side_length = length;
            IVCCoreService_inst.SetMinRectSideLength(length);
            json_handler_inst.SetMinRectSideLength(length);
            m_WindowCreator.UpdateRectMinSideLength(length);
        }

        /// <summary>
        /// Same pattern as SetMinRectSideLength, except that the window creator is not updated
        /// here.
        /// </summary>
        public void SetMaxDetectRectSideLength(int length)
        {
            DebugPrint("[backdoor] SetMaxDetectRectSideLength " + length.ToString());
            max_detect_rect_side_length = length;
            IVCCoreService_inst.SetMaxDetectRectSideLength(length);
            json_handler_inst.SetMaxDetectRectSideLength(length);
        }

        /// <summary>
        /// Only logs and forwards; merge and split are not cached or persisted, so they are not in
        /// the saved settings.
        /// </summary>
        public void SetROIGroupThreshold(int merge, int split)
        {
            DebugPrint("[backdoor] SetROIGroupThreshold " + merge.ToString() + " " + split.ToString());
            IVCCoreService_inst.SetROIGroupThreshold(merge, split);
        }

        /// <summary>
        /// The core takes an unsigned value, so the int is cast to uint; a negative input such as
        /// -1 reaches the core as 4294967295, while the field and JSON keep -1.
        /// </summary>
        public void SetRectWidthPixels(int pixels)
        {
            DebugPrint("[backdoor] SetRectWidthPixels " + pixels.ToString());
            auto_fit_rect_width_pixels = pixels;
            IVCCoreService_inst.SetFocusModeROIExtendPixel((uint)pixels);
            json_handler_inst.SetAutoFitRectWidthPixels(pixels);
        }

        /// <summary>
        /// The field doa_offset is assigned first, and that field is what the core and the JSON
        /// store receive.
        /// </summary>
        public void SetVoiceAngleOffset(int offset)
        {
            DebugPrint("[backdoor] SetVoiceAngleOffset " + offset.ToString());
            doa_offset = offset;
            IVCCoreService_inst.SetVoiceAngleOffset(doa_offset);
            json_handler_inst.SetDOAoffset(doa_offset);
        }

        /// <summary>
        /// Only logs and forwards to the core's default relayout size; the size is not cached or
        /// persisted.
        /// </summary>
        public void SetDefaultOutputSize(int width, int height)
        {
            DebugPrint("[backdoor] SetDefaultOutputSize (" + width.ToString() + ", " + height.ToString() + ")");
            IVCCoreService_inst.SetDefaultRelayoutSize(width, height);
        }

        /// <summary>
        /// Caches the type in track_type and stores it as the default track type in the JSON
        /// settings.
        /// </summary>
        public void SetTrackerType(int type)
        {
            DebugPrint("[backdoor] SetTrackerType " + type.ToString());
            track_type = type;
            IVCCoreService_inst.SetTrackerType(type);
            json_handler_inst.SetDefaultTrackType(type);
        }

        /// <summary>
        /// Caches the value in doa_pull_source; the core receives it as the VAD pull source and the
        /// JSON settings as the DOA pull source.
        /// </summary>
        public void SetBeamformingPullSource(int source)
        {
            DebugPrint("[backdoor] SetBeamformingPullSource " + source.ToString());
            doa_pull_source = source;
            IVCCoreService_inst.SetVADPullSource(source);
            json_handler_inst.SetDOAPullSource(source);
        }

        /// <summary>
        /// Forwards straight to the core without logging, caching or persistence.
        /// </summary>
        public void EnableDOALog(bool enable)
        {
            IVCCoreService_inst.EnableDOALog(enable);
        }

        /// <summary>
        /// Caches the flag in track_all and applies it to the core, but does not write it to the
        /// JSON settings.
        /// </summary>
        public void EnableTrackAllDetect(bool enable)
        {
            DebugPrint("[backdoor] EnableTrackAllDetect " + enable.ToString());
            track_all = enable;
            IVCCoreService_inst.TrackAllDetectObjects(track_all);
        }

        /// <summary>
        /// Forwards the interval straight to the core as the VAD pull interval, without caching or
        /// persistence.
        /// </summary>
        public void SetBeamformingPullInterval(int ms)
        {
            IVCCoreService_inst.SetVADPullInterval(ms);
        }

        /// <summary>
        /// The cached field grid_mode_roi_merge is what gets passed to both the core and the JSON
        /// store.
        /// </summary>
        public void EnableROIAutoMerge(bool enable)
        {
            DebugPrint("[backdoor] EnableROIAutoMerge " + enable.ToString());
            grid_mode_roi_merge = enable;
            IVCCoreService_inst.EnableGridModeROIAutoMerge(grid_mode_roi_merge);
            json_handler_inst.SetGridModeROIMerge(grid_mode_roi_merge);
        }

        /// <summary>
        /// The cached field flip_doa is what gets passed to both the core and the JSON store.
        /// </summary>
        public void EnableAngleFlip(bool enable)
        {
            DebugPrint("[backdoor] EnableAngleFlip " + enable.ToString());
            flip_doa = enable;
            IVCCoreService_inst.EnableFlipAngle(flip_doa);
            json_handler_inst.SetEnableFlipDOA(flip_doa);
        }

        /// <summary>
        /// Switches to the UVC camera at cam_idx. It stops any LAN preview, disconnects both source
        /// kinds, makes sure the edit window exists and is shown, rebinds the windows, and
        /// connects. Status 2 plus VCCoreSetting_init follow success, and status 3 follows failure,
        /// the same codes SetFile uses.
        /// </summary>
        public void ConnectToNewCamera(int cam_idx)
        {
            if (m_connected_to_LAN == true)
            {
                // The live preview is stopped at m_lan_camera_ip through the OSC handler, and the
                // flag is cleared so a later call does not stop it again.
                Osc_api_handler_inst.OSC_StopLivePreview(m_lan_camera_ip);
                m_connected_to_LAN = false;
            }

            // Both disconnects are called every time, whichever source is currently active.
            IVCCoreService_inst.DisconnectToCameraUVC(true);
            IVCCoreService_inst.DisconnectToCameraLAN(true);
            // The camera count returned here is not used by this method.
            IVCCoreService_inst.GetAvalibleUVCCameraCounts();

            // Unlike SetFile, an already created edit window is explicitly shown again with
            // ShowWindow before being rebound.
            if (m_mainHwnd == IntPtr.Zero)
            {
                m_mainHwnd = m_WindowCreator.create(this.panelMainMiddle.Handle, "EditWindow", m_render_video_width, m_render_video_height, false, true);
            }
            else
            {
                m_WindowCreator.ShowWindow(m_mainHwnd, true);
            }

            IVCCoreService_inst.SetDisplayVideoWindow(m_form_navigator.GetDisplayWindowRawHandle());
            IVCCoreService_inst.SetEditVideoWindow(m_mainHwnd);

            bool result = false;

            // connect to selected camera
            result = IVCCoreService_inst.ConnectToCameraUVC(cam_idx);
            // The two if blocks work as an if/else: success posts 2 and initialises the settings,
            // and failure posts 3 only.
            if (result)
            {
                BeginInvoke(this.delegate_UVCEntry, 2);
                VCCoreSetting_init();
            }
            if (!result)
            {
                BeginInvoke(this.delegate_UVCEntry, 3);
            }

            return;
        }

        /// <summary>
        /// Caches the angle as beamforming_tolerance, applies it to the core, and stores it as the
        /// beamforming tolerance in the JSON settings.
        /// </summary>
        public void SetAngleTolerance(int angle)
        {
            DebugPrint("[backdoor] SetAngleTolerance " + angle.ToString());
            beamforming_tolerance = angle;
            IVCCoreService_inst.SetAngleTolerance(angle);
            json_handler_inst.SetBeamFormingTolerance(angle);
        }

        /// <summary>
        /// Stores the interval, then calls EnableAutoDetect with the current m_auto_detect_enabled.
        /// This re-applies the existing on/off state with the new interval instead of toggling it.
        /// </summary>
        public void UpdateAutoDetectInterval(int interval)
        {
            DebugPrint("[backdoor] UpdateAutoDetectInterval " + interval.ToString());
            detect_interval = interval;
            json_handler_inst.SetDetectInterval(detect_interval);
            IVCCoreService_inst.EnableAutoDetect(m_auto_detect_enabled, detect_interval);
        }

        /// <summary>
        /// Caches the ratio as detect_overlap_ratio; the core receives it as the overlapping
        /// threshold for detection results.
        /// </summary>
        public void SetRectOverlapRatio(float ratio)
        {
            DebugPrint("[backdoor] SetRectOverlapRatio " + ratio.ToString());
            detect_overlap_ratio = ratio;
            IVCCoreService_inst.SetDetectResultOverlappingThreshold(ratio);
            json_handler_inst.SetAutoDetectOverlapRatio(ratio);
        }

        /// <summary>
        /// Caches the value as detect_remove_threshold; the core receives it as the dirty threshold
        /// for detections.
        /// </summary>
        public void SetDetectRectDirtyThreshold(int threshold)
        {
            DebugPrint("[backdoor] SetDetectRectDirtyThreshold " + threshold.ToString());
            detect_remove_threshold = threshold;
            IVCCoreService_inst.SetDetectDirtyThreshold(threshold);
            json_handler_inst.SetDetectRemoveThreshold(threshold);
        }

        /// <summary>
        /// Same pattern: field statistics_voa_threshold, then the core, then the JSON store.
        /// </summary>
        public void SetStatisticsVOAThreshold(int threshold)
        {
            DebugPrint("[backdoor] SetStatisticsVOAThreshold " + threshold.ToString());
            statistics_voa_threshold = threshold;
            IVCCoreService_inst.SetStatisticsVOAThreshold(statistics_voa_threshold);
            json_handler_inst.SetStatisticsVOAThreshold(statistics_voa_threshold);
        }

        /// <summary>
        /// Same pattern, using the cached enable_statistics_voa for both the core and JSON calls.
        /// </summary>
        public void EnableStatisticsVOA(bool enable)
        {
            DebugPrint("[backdoor] EnableStatisticsVOA " + enable.ToString());
            enable_statistics_voa = enable;
            IVCCoreService_inst.EnableStatisticsVOAInfo(enable_statistics_voa);
            json_handler_inst.SetEnableStatisticsVOA(enable_statistics_voa);
        }

        /// <summary>
        /// Caches the flag as always_trans_speaker_mode; the core receives it through
        /// SpeakerModeTransitionAlways.
        /// </summary>
        public void EnableSpeakerModeAlwaysTransition(bool enable)
        {
            DebugPrint("[backdoor] EnableSpeakerModeAlwaysTransition " + enable.ToString());
            always_trans_speaker_mode = enable;
            IVCCoreService_inst.SpeakerModeTransitionAlways(enable);
            json_handler_inst.SetAlwaysTransSpeakerMode(enable);
        }

        /// <summary>
        /// Float setter following the field, core and JSON pattern with min_src_height_scale.
        /// </summary>
        public void SetMinSrcHeightScale(float value)
        {
            DebugPrint("[backdoor] SetMinSrcHeightScale " + value.ToString());
            min_src_height_scale = value;
            IVCCoreService_inst.SetMinSrcHeightScale(value);
            json_handler_inst.SetMinSrcHeightScale(value);
        }

        /// <summary>
        /// Caches the value in face_enalrge_ratio, then applies and stores it.
        /// </summary>
        public void SetFaceEnlargeRatio(float value)
        {
            DebugPrint("[backdoor] SetFaceEnlargeRatio " + value.ToString());
            face_enalrge_ratio = value;
            IVCCoreService_inst.SetFaceEnlargeRatio(value);
            json_handler_inst.SetFaceEnlargeRatio(value);
        }

        /// <summary>
        /// Caches the scale as max_stretch_ratio; the JSON store records it as the maximum stretch
        /// ratio.
        /// </summary>
        public void SetEnlargeScaleLimit(float scale)
        {
            DebugPrint("[backdoor] SetEnlargeScaleLimit " + scale.ToString());
            max_stretch_ratio = scale;
            IVCCoreService_inst.SetEnlargeScaleLimit(scale);
            json_handler_inst.SetMaxStretchRatio(scale);
        }

        /// <summary>
        /// Caches the threshold in detect_conf_threshold, then applies and stores it.
        /// </summary>
        public void SetDetectConfThreshold(float threshold)
        {
            DebugPrint("[backdoor] SetDetectConfThreshold " + threshold.ToString());
            detect_conf_threshold = threshold;
            IVCCoreService_inst.SetDetectConfThreshold(threshold);
            json_handler_inst.SetDetectConfThreshold(threshold);
        }

        /// <summary>
        /// Caches the weight as video_pan_weight; the core receives it as its animation update
        /// weight.
        /// </summary>
        public void SetVideoPanWeight(float weight)
        {
            DebugPrint("[backdoor] SetVideoPanWeight " + weight.ToString());
            video_pan_weight = weight;
            IVCCoreService_inst.SetAnimationUpdateWeight(weight);
            json_handler_inst.SetVideoPanWeight(weight);
        }

        /// <summary>
        /// Caches the count as transition_frame_count; the core receives it as the transition
        /// animation frame number.
        /// </summary>
        public void SetTransitionFrameCount(int count)
        {
            DebugPrint("[backdoor] SetTransitionFrameCount " + count.ToString());
            transition_frame_count = count;
            IVCCoreService_inst.SetTransitionAnimationFrameNumber(count);
            json_handler_inst.SetTransitionFrameCount(count);
        }

        /// <summary>
        /// Caches the level as presenter_mode_presenter_size; the core receives it as the PIP-mode
        /// presenter size and the JSON store as the presentation-mode size level.
        /// </summary>
        public void SetPresenterModePresenterSize(int level)
        {
            DebugPrint("[backdoor] SetPresenterModePresenterSize " + level.ToString());
            presenter_mode_presenter_size = level;
            IVCCoreService_inst.SetPipModePresenterSize(level);
            json_handler_inst.SetPresentationModeSizeLevel(level);
        }

        /// <summary>
        /// Sets the force-enable flag, then applies the rule shared with ForceDisableDOA.
        /// Force-enable wins and turns beamforming on; otherwise force-disable turns it off; with
        /// both flags false, no call is made. For example, ForceEnableDOA(false) while the disable
        /// flag is false leaves the core's beamforming state as it was.
        /// </summary>
        public void ForceEnableDOA(bool enable)
        {
            m_force_enable_doa = enable;
            if(m_force_enable_doa)
            {
                IVCCoreService_inst.EnableBeamforming(true);
            }
            else
            {
                if(m_force_disable_doa)
                {
                    IVCCoreService_inst.EnableBeamforming(false);
                }
            }
        }

        /// <summary>
        /// The parameter named enable sets the force-disable flag. The decision is the same as in
        /// ForceEnableDOA, so ForceDisableDOA(true) while force-enable is still true still ends
        /// with EnableBeamforming(true).
        /// </summary>
        public void ForceDisableDOA(bool enable)
        {
            m_force_disable_doa = enable;
            if (m_force_enable_doa)
            {
                IVCCoreService_inst.EnableBeamforming(true);
            }
            else
            {
                if (m_force_disable_doa)
                {
                    IVCCoreService_inst.EnableBeamforming(false);
                }
            }
        }

        /// <summary>
        /// Delegate fields invoked through BeginInvoke so their handlers run on the UI thread; in
        /// this file, delegate_LANEntry receives 1 and delegate_UVCEntry receives 2 (connected) or
        /// 3 (failed).
        /// </summary>
        DalteLio.delegate_with_int_val delegate_LANEntry;
        DalteLio.delegate_with_int_val delegate_UVCEntry;
        DalteLio.delegate_with_int_val delegate_UVCRetry;
        /// <summary>
        /// Public, so code outside the class can invoke it, with two int arguments.
        /// </summary>
        public DalteLio.delegate_with_two_int_val delegate_update_output_resolution;
        DalteLio.delegate_with_int_val delegate_show_base_position_button;
        DalteLio.delegate_with_int_val delegate_show_fov_button_for_180;
        DalteLio.delegate_ delegate_enter_simple_UI;
        DalteLio.delegate_ delegate_leave_simple_UI;
        DalteLio.delegate_ delegate_default_large_navigator;
        DalteLio.delegate_ delegate_set_init_display_mode;
        DalteLio.delegate_ delegate_start_auto_detect_light_animation;
        DalteLio.delegate_ delegate_start_auto_detect_face_animation;
        DalteLio.delegate_ delegate_stop_auto_detect_face_animation;
        DalteLio.delegate_ delegate_show_wer_form;
        DalteLio.delegate_ delegate_show_notification;
        
        /// <summary>
        /// Public delegate_ field, so code outside this class can invoke the close handler.
        /// </summary>
        public DalteLio.delegate_ delegate_close_main_form;
        
        public DalteLio.delegate_ delegate_show_render_error_notify;
        public DalteLio.delegate_ delegate_show_save_roi;
        DalteLio.delegate_with_int_val delegate_set_roi_records;
        /// <summary>
        /// Takes a float argument; being public, it can be invoked from outside the class.
        /// </summary>
        public DalteLio.delegate_with_float delegate_show_edit_video_window;
        DalteLio.delegate_ delegate_set_preset_items;
        DalteLio.delegate_with_int_val delegate_show_fw_update;
        DalteLio.delegate_with_int_val delegate_change_preset_sel;
        DalteLio.delegate_with_bool delegate_enable_buttons;
        DalteLio.delegate_with_bool delegate_enable_mirror;
        /// <summary>
        /// These public fields carry display-mode, latency (long) and input/output frame-rate
        /// (float) updates into the form.
        /// </summary>
        public DalteLio.delegate_ delegate_update_display_mode;
        public DalteLio.delegate_with_long delegate_update_latency;
        public DalteLio.delegate_with_float delegate_update_input_fps;
        public DalteLio.delegate_with_float delegate_update_output_fps;
        DalteLio.delegate_with_bool delegate_show_protected_area_box;
        #region Variable Define
        //for backdoor =======================================
        private static CupolaCameraFinder m_camera_finder;
        //====================================================

        private const Int32 c_simple_UI_main_panel_width = 520;
        /// <summary>
        /// Fixed pixel widths; together with the main panel width above, they set the layout width
        /// used for the simple UI.
        /// </summary>
        private const Int32 c_simple_UI_option_panel_width = 120;

        private const Int32 c_display_mode_panel_width = 283;

        /// <summary>
        /// Panel heights for one to five button rows in the larger layout; each extra row adds 122
        /// pixels (141, 263, 385, 507, 629).
        /// </summary>
        private const Int32 c_display_mode_panel_height_one_line_larger = 141;
        private const Int32 c_display_mode_panel_height_two_line_larger = 263;
        private const Int32 c_display_mode_panel_height_three_line_larger = 385;
        private const Int32 c_display_mode_panel_height_four_line_larger = 507;
        private const Int32 c_display_mode_panel_height_five_line_larger = 629;

        /// <summary>
        /// Normal-layout heights for up to four rows, 77 pixels apart (96, 173, 250, 327).
        /// </summary>
        private const Int32 c_display_mode_panel_height_one_line_normal = 96;
        private const Int32 c_display_mode_panel_height_two_line_normal = 173;
        private const Int32 c_display_mode_panel_height_three_line_normal = 250;

        private const Int32 c_display_mode_panel_height_four_line_normal = 327;

        /// <summary>
        /// Smaller-layout heights for up to three rows, 71 pixels apart (92, 163, 234).
        /// </summary>
        private const Int32 c_display_mode_panel_height_one_line_smaller = 92;
        private const Int32 c_display_mode_panel_height_two_line_smaller = 163;
        private const Int32 c_display_mode_panel_height_three_line_smaller = 234;

        /// <summary>
        /// Static, so one image pair is shared by every instance of the form.
        /// </summary>
        private static System.Drawing.Image m_compose_mode_image_focus;
        private static System.Drawing.Image m_compose_mode_image_normal;


        private FormWindowState pre_window_state;

        //for mdns log
        private static System.Windows.Forms.Label[] mdns_labels;

        //for move the windows
        int last_x_offset;
        int last_y_offset;

        // For Windows Messages
        const int WM_SYSCOMMAND = 0x0112;
        /// <summary>
        /// Standard Win32 values: WM_SYSCOMMAND is the system-command message, and SC_MINIMIZE and
        /// SC_MAXIMIZE are its command codes in wParam.
        /// </summary>
        const int SC_MINIMIZE = 0xF020;
        const int SC_MAXIMIZE = 0xF030;
        /// <summary>
        /// WS_MINIMIZEBOX is a window-style bit and CS_DBLCLKS a window-class style bit that lets a
        /// window receive double-click messages.
        /// </summary>
        const int WS_MINIMIZEBOX = 0x20000;
        const int CS_DBLCLKS = 0x8;

        /// <summary>
        /// Static, so the window creator and the edit-window handle below are shared across form
        /// instances.
        /// </summary>
        private static NativeWindow m_WindowCreator;
        /// <summary>
        /// IntPtr.Zero means the edit window has not been created; SetFile and ConnectToNewCamera
        /// test for it before creating one.
        /// </summary>
        private static IntPtr m_mainHwnd;
        /// <summary>
        /// Every setter and DebugPrint dereference this instance, so it must be assigned before any
        /// of them is called.
        /// </summary>
        private static IVCCoreService IVCCoreService_inst;
        private static EventCallbackImpl EventCallbackImpl_inst;
        private static OSC_APIHandler Osc_api_handler_inst;

        /// <summary>
        /// Public static reference to a DalteLio instance, reachable from other classes without a
        /// form reference.
        /// </summary>
        public static DalteLio static_inst;

        public static ResourceLoader m_resource_loader;

        //for auto light correction
        private static int m_denoise_value;
        private static int m_gamma_value;
        private static int m_lighting_value;
        private static int m_EV_value;

        /// <summary>
        /// m_form_navigator supplies the display-window handle that both connection methods bind to
        /// the core.
        /// </summary>
        private static FormBackdoor m_form_backdoor;
        private static FormNavigator m_form_navigator;
        /// <summary>
        /// Public static; it persists the tuning values written by the setters and supplies the
        /// display-mode count per row.
        /// </summary>
        public static JSONHandler json_handler_inst;
        private static List<JSONHandler.PresetItems> m_preset_list;
        JSONHandler.StringLocalizations m_localized_strings;

        /// <summary>
        /// Windows Forms timers raise Tick on the UI thread that owns them.
        /// </summary>
        private static System.Windows.Forms.Timer m_NotifyAnimation_timer;
        private static System.Windows.Forms.Timer m_auto_detect_light_timer;
        private static System.Windows.Forms.Timer m_auto_detect_scan_timer;
        private static System.Windows.Forms.Timer m_set_ev_timer;
        private static System.Windows.Forms.Timer m_set_flicker_timer;
        private static System.Windows.Forms.Timer m_fold_base_button_timer;

        private DateTime m_start_time;
        private DateTime m_end_time;

        private DateTime m_resize_time;
        private DateTime m_face_animation_time;

        /// <summary>
        /// Queue&lt;T&gt; has no synchronisation of its own; m_monitor is a static object shared by
        /// every instance of the form.
        /// </summary>
        private static Queue<float> m_ev_queued_value;
        private static Queue<int> m_gamma_queued_value;
        private static object m_monitor;
        private static string m_current_culture_name;

        private Point PanelMouseDownLocation;

        /// <summary>
        /// SetFile signals this thread through m_to_stop_uvc_entry_thread and then waits for it
        /// with Join.
        /// </summary>
        private Thread m_uvc_entry_thread;
        private Boolean m_to_stop_uvc_entry_thread;

        private Boolean m_show_wer_form;
        private Boolean m_downloading_studio;
        private Boolean m_downloading_update;

        private Boolean m_enable_staging;
        private Boolean m_enable_connect_checking;
        private Boolean m_got_online_notify_result;
        private Boolean m_show_studio_update;

        private static System.Windows.Forms.ToolTip m_ToolTip;

        private float m_multipip_rect_x1;
        private float m_multipip_rect_y1;
        private float m_multipip_rect_y2;
        private float m_multipip_rect_x4;

        /// <summary>
        /// In the Windows Forms designer pattern this container holds non-control components so
        /// they can be disposed with the form.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Controls declared for the form's layout: mode buttons, effect sliders, menus, borders,
        /// caption and panels.
        /// </summary>
        private System.Windows.Forms.Button buttonComposeMode;
        private System.Windows.Forms.Label labelDisplayMode;
        private System.Windows.Forms.Label labelEffect;
        private System.Windows.Forms.Label labelEV;
        private System.Windows.Forms.Button buttonLessDisplay;
        private System.Windows.Forms.Button buttonLessEffect;
        private System.Windows.Forms.Label labelFlicker;
        private ZBobb.AlphaBlendTextBox alphaBlendTextBoxEV;
        private ZBobb.AlphaBlendTextBox alphaBlendTextBoxGamma;
        private ZBobb.AlphaBlendTextBox alphaBlendTextBox3DNR;
        private ZBobb.AlphaBlendTextBox alphaBlendTextBoxLighting;
        private System.Windows.Forms.Label labelLighting;
        private System.Windows.Forms.Label label3DNR;
        private System.Windows.Forms.Label labelGamma;
        private RoundedButton.RoundedButton buttonAuto;
        private RoundedButton.RoundedButton button60HZ;
        private RoundedButton.RoundedButton button50HZ;
        private XComponent.SliderBar.MACTrackBar trackBarLighting;
        private XComponent.SliderBar.MACTrackBar trackBar3DNR;
        private XComponent.SliderBar.MACTrackBar trackBarEV;
        private XComponent.SliderBar.MACTrackBar trackBarGamma;
        private System.Windows.Forms.ContextMenuStrip rectContextMenu;
        private System.Windows.Forms.ToolStripMenuItem autoTrackingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem EditToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ClearRectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem AboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CheckUpdateToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip globalContextMenu;
        private System.Windows.Forms.ToolStripMenuItem detectBodyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeAllROIsToolStripMenuItem;
        private System.Windows.Forms.Panel panelTopBorder;
        private System.Windows.Forms.Panel panelLeftBorder;
        private System.Windows.Forms.Panel panelRightBorder;
        private System.Windows.Forms.Panel panelBottomBorder;
        private System.Windows.Forms.Panel panelCaption;
        private System.Windows.Forms.Panel panelOptions;
        private System.Windows.Forms.Panel panelToolsContent;
        private System.Windows.Forms.Label topBorderToolsContent;
        private System.Windows.Forms.Label labelAutoDetect;
        private System.Windows.Forms.Panel panelToolsCaption;
        private System.Windows.Forms.Button buttonLessTools;
        private System.Windows.Forms.Label labelTools;
        private System.Windows.Forms.Label labelImageMirror;
        private System.Windows.Forms.Button buttonImageMirror;
        private System.Windows.Forms.Panel panelDisplayModeCaption;
        private System.Windows.Forms.Panel panelDisplaModeContent;
        private System.Windows.Forms.Panel panelDisplayMode;
        private System.Windows.Forms.Panel panelNavigatorContainer;
        private System.Windows.Forms.Label topBorderDisplayModeContent;
        private System.Windows.Forms.Panel panelEffectCaption;
        private System.Windows.Forms.Label topBorderCameraSettingCaption;
        private System.Windows.Forms.Panel panelEffectContent;
        private System.Windows.Forms.Label topBorderCameraSettingContent;
        private System.Windows.Forms.Panel panelOptionRemain;
        private System.Windows.Forms.Label topBorderOptionRemain;
        private System.Windows.Forms.Panel panelAdvancedSetting;
        private System.Windows.Forms.Panel panelConnectionError;
        private System.Windows.Forms.PictureBox pictureBoxUVC;
        private RoundedButton.RoundedButton buttonRetry;
        private System.Windows.Forms.Label labelConnectionError;
        private System.Windows.Forms.PictureBox pictureBoxConnectionError;
        private System.Windows.Forms.NotifyIcon notifyIcon;
        private System.Windows.Forms.ContextMenuStrip SystemTraycontextMenu;
        private System.Windows.Forms.ToolStripMenuItem restorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.Button buttonFocusMode;
        private System.Windows.Forms.Button buttonPipMode;
        private System.Windows.Forms.Button buttonGridMode;
        private System.Windows.Forms.Button buttonSpeakerMode;
        private System.Windows.Forms.Button buttonTopdownMode;
        private CustomComboBox.CustomComboBox customComboBoxPresets;
        private System.Windows.Forms.Panel panelPresets;
        private System.Windows.Forms.ToolStripMenuItem pinToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem testOptionsToolStripMenuItem;
        private System.Windows.Forms.Button buttonAutoDetect;
        private System.Windows.Forms.Panel panelMainUpper;
        private System.Windows.Forms.Panel panelMainLower;
        private RoundedButton.RoundedButton roundedButtonFOV3;
        private RoundedButton.RoundedButton roundedButtonEditBasePosition;
        private RoundedButton.RoundedButton roundedButtonFOV2;
        private RoundedButton.RoundedButton roundedButtonCancel;
        private RoundedButton.RoundedButton roundedButtonOK;
        private System.Windows.Forms.Panel panelMainMiddle;
        private System.Windows.Forms.Label topBorderNavigatorCaption;
        private System.Windows.Forms.PictureBox pictureBoxPoweredBy;
        private System.Windows.Forms.Button buttonNotification;
        private System.Windows.Forms.PictureBox pictureBoxLight;
        private System.Windows.Forms.PictureBox pictureBoxClose;
        private System.Windows.Forms.PictureBox pictureBoxMaximize;
        private System.Windows.Forms.PictureBox pictureBoxMinimize;
        private System.Windows.Forms.Label labelAppName;
        private System.Windows.Forms.PictureBox pictureBoxIcon;
        private System.Windows.Forms.Panel panelRTcorner;
        private System.Windows.Forms.Panel panelLeftTopCorner;
        private System.Windows.Forms.Panel panelLBcorner;
        private System.Windows.Forms.Panel panelRBcorner;
        private System.Windows.Forms.ToolStripMenuItem addTagToolStripMenuItem;
        private System.Windows.Forms.Button buttonScrollDown;
        private System.Windows.Forms.Button buttonScrollUp;
        private System.Windows.Forms.Button buttonDisplayModeAudiofit;
        private System.Windows.Forms.Button buttonDisplayModeBodyfit;
        private System.Windows.Forms.PictureBox pictureBoxSimpleUI;
        private RoundedButton.RoundedButton roundedButtonFOV1;
        private System.Windows.Forms.Button button360Mode;
        private System.Windows.Forms.PictureBox pictureBoxAutoTracking;
        private System.Windows.Forms.Label labelAutoTracking;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panelContainPoweredBy;
        private System.Windows.Forms.ToolStripMenuItem issueReportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem manualToolStripMenuItem;
        private System.Windows.Forms.PictureBox pictureBoxFaceScan;
        private RoundedButton.RoundedButton roundedButtonAutoTracking;
        private RoundedButton.RoundedButton roundedButtonAutoDetect;
        private System.Windows.Forms.ToolStripMenuItem autoTrackingToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem detectBodyToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem autoTrackingToolStripMenuItem2;
        private System.Windows.Forms.Button buttonResetEffect;
        private System.Windows.Forms.ToolStripMenuItem SaveROItoolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem loadConfigurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem languageToolStripMenuItem;
        private System.Windows.Forms.Label labelProjection;
        private System.Windows.Forms.Button buttonProjection;
        private System.Windows.Forms.Button buttonMultiPIPMode;
        private RoundedButton.RoundedButton buttonIgnoreArea;
        private System.Windows.Forms.Label labelShowProtectedArea;
        private System.Windows.Forms.PictureBox pictureBoxShowProtectedArea;
        private System.Windows.Forms.Label labelEditingIgnoreArea;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemProtectarea;
        #endregion

        /// <summary>
        /// Prefixes "[UI log] " and hands the text to the core's logger. A call from
        /// SetTrackerType(2) therefore logs "[UI log] [backdoor] SetTrackerType 2".
        /// </summary>
        public void DebugPrint(string log)
        {
            IVCCoreService_inst.LoggingHelper("[UI log] " + log);
        }

        #region Call this function to dynamically change position of display mode panel
        /// <summary>
        /// Picks a layout from the JSON per-row count: 2 gives Larger, 3 Normal, 4 Smaller, and any
        /// other value (such as 0 or 5) falls back to Normal.
        /// </summary>
        private void ChangeDisplayModePos()
        {
            Int32 count = json_handler_inst.GetDisplayModeCountsPerRow();
            switch (count)
            {
                case 2:
                    ChangeDisplayModePosLarger();
                    break;
                case 3:
                    ChangeDisplayModePosNormal();
                    break;
                case 4:
                    ChangeDisplayModePosSmaller();
                    break;
                default:
                    ChangeDisplayModePosNormal();
                    break;
            }
        }

        #region For Larger Panel
        /// <summary>
        /// In the larger layout every row starts at x 29, and the rows sit 120 pixels apart: y is
        /// 135, 255, 375 and 495 for rows two to five.
        /// </summary>
        private void SetSecondLineDisplayModePositionLarger()
        {
            m_display_mode_button_startpos_x = 29;
            m_display_mode_button_startpos_y = 135;
        }

        private void SetThirdLineDisplayModePositionLarger()
        {
            m_display_mode_button_startpos_x = 29;
            m_display_mode_button_startpos_y = 255;
        }

        private void SetFourthLineDisplayModePositionLarger()
        {
            m_display_mode_button_startpos_x = 29;
            m_display_mode_button_startpos_y = 375;
        }

        private void SetFifthLineDisplayModePositionLarger()
        {
            m_display_mode_button_startpos_x = 29;
            m_display_mode_button_startpos_y = 495;
        }

        /// <summary>
        /// Moves the start position to the row for the number of buttons already placed, at two per
        /// row: 2 or 3 gives row two, 4 or 5 row three, 6 or 7 row four, and 8 or more row five.
        /// Counts 0 and 1 change nothing. For example, a count of 5 gives y 255.
        /// </summary>
        private void SetNewLinePosIfNeededLarger()
        {
            if (m_main_UI_displaymode_count >= 8)
            {
                // The y check means x is reset to 29 only when the row actually changes; if y
                // already matches, any x a caller has moved along the current row is kept.
                if (m_display_mode_button_startpos_y != 495)
                {
                    SetFifthLineDisplayModePositionLarger();
                }                
            }
            else if (m_main_UI_displaymode_count >= 6)
            {
                if (m_display_mode_button_startpos_y != 375)
                {
                    SetFourthLineDisplayModePositionLarger();
                }                
            }
            else if (m_main_UI_displaymode_count >= 4)
            {
                if (m_display_mode_button_startpos_y != 255)
                {
                    SetThirdLineDisplayModePositionLarger();
                }
            }
            else if (m_main_UI_displaymode_count >= 2)
            {
                if (m_display_mode_button_startpos_y != 135)
                {
                    SetSecondLineDisplayModePositionLarger();
                }
            }
        }
        #endregion
        #endregion
    }
}
