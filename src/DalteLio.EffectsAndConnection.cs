/*
 * Handles the main form's image-effect controls and its camera connections. The EV, lighting,
 * 3DNR, gamma and flicker handlers turn slider and text-box input into core-service calls. EV and
 * camera-side gamma values go into queues guarded by m_monitor, and SetEVOnTrackbarValueChanged
 * drains them, forwarding only the newest value; lighting, 3DNR and software gamma are applied at
 * once. Connecting runs on worker threads: the UVC path waits for an online check, retries webcam
 * detection and connects, while the LAN path pings or probes for a camera and starts its live
 * preview. Both paths end in VCCoreSetting_init, which pushes tuning values, enables the video
 * windows and starts the timers. Closing either hides the form to the tray or joins the worker,
 * disconnects and saves settings.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Concurrent;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Drawing;
using System.Drawing.Imaging;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.Http;

namespace DalteLio
{
    public partial class DalteLio : Form
    {
        /// <summary>
        /// Switches the preset selector to the custom entry when an effect is edited while another
        /// preset is selected, as long as m_check_preset_name allows it. Callers read SelectedIndex
        /// before calling this, so the custom preset's stored value is written only when custom was
        /// already selected, not on the edit that causes the switch.
        /// </summary>
        private void ChangePresetItemToCustom(int curr_id)
        {
            if (curr_id != m_preset_custom_id && m_check_preset_name == true)
            {
                // The flag is lowered before the selection changes, so any code that reads it
                // while the selection is switching sees false.
                m_apply_custom_value = false;
                customComboBoxPresets.SelectedIndex = m_preset_custom_id; 
            }
        }

        /// <summary>
        /// Runs when the fold timer fires: the timer is stopped first so the fold happens once per
        /// start, then the same mouse-leave path used for the base area is reused.
        /// </summary>
        private void FoldBasePosition(object sender, EventArgs e)
        {
            m_fold_base_button_timer.Stop();
            OnMouseLeaveBase(this, new EventArgs());
        }

        /// <summary>
        /// Drains the EV and gamma queues under m_monitor and coalesces them. If the queue holds
        /// 0.10, 0.20 and 0.35, only 0.35 is sent and the queue is emptied, so a fast slider drag
        /// costs one core call per drain instead of one per step.
        /// </summary>
        private void SetEVOnTrackbarValueChanged(object sender, EventArgs e)
        {
            lock (m_monitor)
            {
                if ((m_ev_queued_value.Count() > 0) == true)
                {
                    float last_val = m_ev_queued_value.Last();
                    // In LAN mode the queued EV is discarded without being sent, because EV
                    // changes there go out through network_send_EV_value instead.
                    if (m_connected_to_LAN == false)
                    {
                        IVCCoreService_inst.SetEVValue(last_val);
                    }

                    m_ev_queued_value.Clear();
                }

                if ((m_gamma_queued_value.Count() > 0) == true)
                {
                    int last_val = m_gamma_queued_value.Last();
                    // Gamma values only reach this queue when m_use_camera_gamma is set; the
                    // software-gamma path calls SetGammaRatio directly instead.
                    if (m_connected_to_LAN == false)
                        IVCCoreService_inst.SetGammaValue(last_val);
                    m_gamma_queued_value.Clear();
                }
            }
        }

        /// <summary>
        /// Forwards the flicker setting only when it differs from the last value forwarded, so
        /// repeated calls with an unchanged m_currentFlickerSetting make no core call. The previous
        /// value is updated even in LAN mode, where nothing is sent.
        /// </summary>
        private void SetFlickerValue(object sender, EventArgs e)
        {
            if (m_previousFlickerSetting != m_currentFlickerSetting)
            {
                m_previousFlickerSetting = m_currentFlickerSetting;
                if (m_connected_to_LAN == false)
                    IVCCoreService_inst.SetPowerlineLevel(m_currentFlickerSetting);
            }
        }

        /// <summary>
        /// The slider works in hundredths of EV. For example, a slider value of 150 gives
        /// m_EV_value 150, a real EV of 1.50 and the text "1.50". The value is queued rather than
        /// applied, and a later drain of the queue sends it.
        /// </summary>
        private void trackBarEV_ValueChanged(object sender, decimal value)
        {
            int curr_id = customComboBoxPresets.SelectedIndex;

            m_EV_value = (int)value;
            float _actual_value = m_EV_value / 100.0f;
            if (curr_id == m_preset_custom_id)
                m_preset_list[m_preset_custom_id].ev_value = _actual_value;

            string _string_value = _actual_value.ToString("0.00");

            // The lock matches the one in the queue-draining method, so enqueueing here cannot
            // interleave with that method's read-and-clear.
            lock (m_monitor)
            {
                m_ev_queued_value.Enqueue(_actual_value);
            }

            alphaBlendTextBoxEV.Text = _string_value;
            ChangePresetItemToCustom(curr_id);
            return;
        }

        /// <summary>
        /// On mouse release in LAN mode, the current EV is sent on a new thread and the method
        /// returns before any local state is touched. Locally, it re-reads the slider's integer
        /// value and queues it again, so the final position is queued even if intermediate change
        /// events were coalesced.
        /// </summary>
        private void trackBarEV_ValueMouseUp(object sender, MouseEventArgs e)
        {
            int curr_id = customComboBoxPresets.SelectedIndex;
            if (m_connected_to_LAN == true)
            {
                Thread send_ev_value = new Thread(network_send_EV_value);
                send_ev_value.Start();
                return;
            }

            m_EV_value = trackBarEV.Value;
            float _actual_value = m_EV_value / 100.0f;
            if (curr_id == m_preset_custom_id)
                m_preset_list[m_preset_custom_id].ev_value = _actual_value;

            string _string_value = _actual_value.ToString("0.00");

            if (m_connected_to_LAN == false)
            {
                lock (m_monitor)
                {
                    m_ev_queued_value.Enqueue(_actual_value);
                }
            }

            alphaBlendTextBoxEV.Text = _string_value;
            ChangePresetItemToCustom(curr_id);
        }

        /// <summary>
        /// Applies a typed EV on Enter. Empty text becomes "0.0" with value 0, unparsable text
        /// becomes 0, and values are clamped to -2.0..2.0, with the clamped value written back as
        /// text. For example, "3.1" is clamped to 2.00, so m_EV_value becomes 200 and the slider is
        /// set to 200.
        /// </summary>
        void OnEVTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return) // enter key
            {
                int curr_id = customComboBoxPresets.SelectedIndex;
                ChangePresetItemToCustom(curr_id);

                float _actual_value = 0;
                if (alphaBlendTextBoxEV.Text == string.Empty)
                {
                    alphaBlendTextBoxEV.Text = "0.0";
                }
                else
                {
                    _actual_value = float.TryParse(alphaBlendTextBoxEV.Text, out _actual_value)
                    ? _actual_value : 0;

                    if (_actual_value >= 2.0f)
                    {
                        _actual_value = 2.0f;
                        alphaBlendTextBoxEV.Text = _actual_value.ToString("0.00");
                    }
                    else if (_actual_value <= -2.0f)
                    {
                        _actual_value = -2.0f;
                        alphaBlendTextBoxEV.Text = _actual_value.ToString("0.00");
                    }
                }

                // The float is converted back to the slider's hundredths scale; the cast
                // truncates, so 1.257 becomes 125.
                m_EV_value = (int)(_actual_value * 100.0f);
                trackBarEV.Value = m_EV_value;

                if (m_connected_to_LAN == false)
                {
                    lock (m_monitor)
                    {
                        m_ev_queued_value.Enqueue(_actual_value);
                    }
                }
                else
                {
                    // In LAN mode the typed value is not queued; the network sender runs on its
                    // own thread, so the UI thread does not wait for it.
                    Thread send_ev_value = new Thread(network_send_EV_value);
                    send_ev_value.Start();
                }
            }
        }

        /// <summary>
        /// Lighting is applied immediately rather than queued. A value of 0 turns lighting off, and
        /// any other value turns it on with a ratio of value/100, so 30 sends (true, 0.30).
        /// </summary>
        private void trackBarLighting_ValueChanged(object sender, decimal value)
        {
            int curr_id = customComboBoxPresets.SelectedIndex;
            alphaBlendTextBoxLighting.Text = value.ToString();

            bool enable_lighting = false;
            if (value != 0)
                enable_lighting = true;

            m_lighting_value = (int)value;
            if (curr_id == m_preset_custom_id)
                m_preset_list[m_preset_custom_id].lighting_value = m_lighting_value;

            float _actual_value = m_lighting_value / 100.0f;

            IVCCoreService_inst.SetLightRatio(enable_lighting, _actual_value);

            ChangePresetItemToCustom(curr_id);
        }

        /// <summary>
        /// Applies a typed lighting value on Enter. Empty text becomes "0" and unparsable text
        /// becomes 0, and the value is clamped to the slider's Minimum..Maximum before the slider,
        /// the field and the core are updated.
        /// </summary>
        void OnLightingTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return) // enter key
            {
                int curr_id = customComboBoxPresets.SelectedIndex;
                ChangePresetItemToCustom(curr_id);

                int _actual_value = 0;
                if (alphaBlendTextBoxLighting.Text == string.Empty)
                {
                    alphaBlendTextBoxLighting.Text = "0";
                }
                else
                {
                    _actual_value = int.TryParse(alphaBlendTextBoxLighting.Text, out _actual_value)
                    ? _actual_value : 0;

                    if (_actual_value >= (int)trackBarLighting.Maximum)
                    {
                        _actual_value = (int)trackBarLighting.Maximum;
                        alphaBlendTextBoxLighting.Text = _actual_value.ToString();
                    }
                    else if (_actual_value <= (int)trackBarLighting.Minimum)
                    {
                        _actual_value = (int)trackBarLighting.Minimum;
                        alphaBlendTextBoxLighting.Text = _actual_value.ToString();
                    }
                }

                trackBarLighting.Value = _actual_value;

                bool enable_lighting = false;
                if (_actual_value != 0)
                    enable_lighting = true;

                m_lighting_value = _actual_value;
                float _actual_lighting = m_lighting_value / 100.0f;

                IVCCoreService_inst.SetLightRatio(enable_lighting, _actual_lighting);
            }
        }

        /// <summary>
        /// The preset stores the raw slider value, but the core receives it divided by 20 with
        /// integer division. For example, 45 sends level 2 and 19 sends level 0, while enable stays
        /// true because the raw value is not zero.
        /// </summary>
        private void trackBar3DNR_ValueChanged(object sender, decimal value)
        {
            int curr_id = customComboBoxPresets.SelectedIndex;
            alphaBlendTextBox3DNR.Text = value.ToString();

            bool enable_nr = false;
            if (value != 0)
                enable_nr = true;

            m_denoise_value = ((int)value) / 20;
            if (curr_id == m_preset_custom_id)
                m_preset_list[m_preset_custom_id].nr_value = (int)value;

            IVCCoreService_inst.SetDenoiseLevel(enable_nr, m_denoise_value);

            ChangePresetItemToCustom(curr_id);
        }

        /// <summary>
        /// Applies a typed 3DNR value on Enter. It is clamped to the slider range and reduced by
        /// /20 in the same way as the slider handler.
        /// </summary>
        void On3DNRTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return) // enter key
            {
                int curr_id = customComboBoxPresets.SelectedIndex;
                ChangePresetItemToCustom(curr_id);

                int _actual_value = 0;
                if (alphaBlendTextBox3DNR.Text == string.Empty)
                {
                    alphaBlendTextBox3DNR.Text = "0";
                }
                else
                {
                    _actual_value = int.TryParse(alphaBlendTextBox3DNR.Text, out _actual_value)
                    ? _actual_value : 0;

                    if (_actual_value >= (int)trackBar3DNR.Maximum)
                    {
                        _actual_value = (int)trackBar3DNR.Maximum;
                        alphaBlendTextBox3DNR.Text = _actual_value.ToString();
                    }
                    else if (_actual_value <= (int)trackBar3DNR.Minimum)
                    {
                        _actual_value = (int)trackBar3DNR.Minimum;
                        alphaBlendTextBox3DNR.Text = _actual_value.ToString();
                    }
                }

                trackBar3DNR.Value = _actual_value;

                bool enable_nr = false;
                if (_actual_value != 0)
                    enable_nr = true;

                m_denoise_value = _actual_value / 20;

                IVCCoreService_inst.SetDenoiseLevel(enable_nr, m_denoise_value);
            }
        }

        /// <summary>
        /// The gamma value is saved to the presets JSON on every change. With camera gamma it is
        /// queued for the draining method; otherwise a software ratio of 1 - value*0.6/100 is
        /// applied at once. For example, 50 gives 1 - 0.30 = 0.70, 100 gives 0.40, and 0 gives 1.0
        /// with gamma disabled.
        /// </summary>
        private void trackBarGamma_ValueChanged(object sender, decimal value)
        {
            int curr_id = customComboBoxPresets.SelectedIndex;
            alphaBlendTextBoxGamma.Text = value.ToString();

            bool enable_gamma = false;
            if (value != 0)
                enable_gamma = true;

            m_gamma_value = (int)value;
            if (curr_id == m_preset_custom_id)
                m_preset_list[m_preset_custom_id].gamma_value = m_gamma_value;

            json_handler_inst.SetPresetsGammaValue(m_gamma_value);

            if (m_use_camera_gamma == true)
            {
                lock (m_monitor)
                {
                    m_gamma_queued_value.Enqueue(m_gamma_value);
                }
            }
            else
            {
                double _1d_value = m_gamma_value * 0.6;
                float _actual_value = (float)(1.0 - (_1d_value / 100.0));
                IVCCoreService_inst.SetGammaRatio(enable_gamma, _actual_value);
            }
            ChangePresetItemToCustom(curr_id);
        }

        /// <summary>
        /// Applies a typed gamma value on Enter. It is clamped to the slider range, saved to JSON,
        /// and then routed to the camera queue or to the software ratio, the same as the slider
        /// handler.
        /// </summary>
        void OnGammaTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return) // enter key
            {
                int curr_id = customComboBoxPresets.SelectedIndex;
                ChangePresetItemToCustom(curr_id);

                int _actual_value = 0;
                if (alphaBlendTextBoxGamma.Text == string.Empty)
                {
                    alphaBlendTextBoxGamma.Text = "0";
                }
                else
                {
                    _actual_value = int.TryParse(alphaBlendTextBoxGamma.Text, out _actual_value)
                    ? _actual_value : 0;

                    if (_actual_value >= (int)trackBarGamma.Maximum)
                    {
                        _actual_value = (int)trackBarGamma.Maximum;
                        alphaBlendTextBoxGamma.Text = _actual_value.ToString();
                    }
                    else if (_actual_value <= (int)trackBarGamma.Minimum)
                    {
                        _actual_value = (int)trackBarGamma.Minimum;
                        alphaBlendTextBoxGamma.Text = _actual_value.ToString();
                    }
                }

                trackBarGamma.Value = _actual_value;

                bool enable_gamma = false;
                if (_actual_value != 0)
                    enable_gamma = true;

                m_gamma_value = _actual_value;
                json_handler_inst.SetPresetsGammaValue(m_gamma_value);

                if (m_use_camera_gamma == true)
                {
                    lock (m_monitor)
                    {
                        m_gamma_queued_value.Enqueue(m_gamma_value);
                    }
                }
                else
                {
                    double _1d_value = m_gamma_value * 0.6;
                    float _actual_gamma = (float)(1.0 - (_1d_value / 100.0));
                    IVCCoreService_inst.SetGammaRatio(enable_gamma, _actual_gamma);
                }
            }
        }

        /// <summary>
        /// Toggles mirroring, swaps the switch image to match the new state, and passes the new
        /// flag to EnableMirror.
        /// </summary>
        private void buttonImageMirror_Click(object sender, EventArgs e)
        {
            if (m_enable_mirror == true)
            {
                buttonImageMirror.Image = m_resource_loader.image_switch_off;
                m_enable_mirror = false;
            }
            else
            {
                buttonImageMirror.Image = m_resource_loader.image_switch_on;
                m_enable_mirror = true;
            }

            EnableMirror(m_enable_mirror);
        }

        public void EnableDisplayVideo(bool enable)
        {
            DebugPrint("EnableDisplayVideo = " + enable.ToString());
            IVCCoreService_inst.EnableDisplayVideoWindow(enable);
        }

        /// <summary>
        /// Brings the core up after a successful UVC or LAN connection and runs on the connecting
        /// worker thread. It first pushes every stored tracking and detection parameter, and only
        /// then enables buttons, windows and video. UI work is posted with BeginInvoke because this
        /// is not the UI thread.
        /// </summary>
        private void VCCoreSetting_init()
        {
            if (IVCCoreService_inst == null)
                return;

            SetStableROITolerance(roi_min, roi_max);
            SetBeamformingHightlightTime(beamforming_ms);
            SetSpeakerLastingTime(speaker_ms);
            SetMinRectSideLength(min_rect_side_length);
            SetMaxDetectRectSideLength(max_detect_rect_side_length);
            SetRectWidthPixels(auto_fit_rect_width_pixels);
            SetVoiceAngleOffset(doa_offset);
            SetTrackerType(track_type);
            SetBeamformingPullSource(doa_pull_source);
            EnableROIAutoMerge(grid_mode_roi_merge);
            EnableAngleFlip(flip_doa);
            SetAngleTolerance(beamforming_tolerance);
            UpdateAutoDetectInterval(detect_interval);
            SetRectOverlapRatio(detect_overlap_ratio);
            SetDetectRectDirtyThreshold(detect_remove_threshold);
            SetStatisticsVOAThreshold(statistics_voa_threshold);
            EnableStatisticsVOA(enable_statistics_voa);
            EnableSpeakerModeAlwaysTransition(always_trans_speaker_mode);
            SetMinSrcHeightScale(min_src_height_scale);
            SetFaceEnlargeRatio(face_enalrge_ratio);
            SetEnlargeScaleLimit(max_stretch_ratio);
            SetDetectConfThreshold(detect_conf_threshold);
            SetVideoPanWeight(video_pan_weight);
            SetTransitionFrameCount(transition_frame_count);
            SetCameraVerticalFOV(m_FOV2_value);
            EnableTrackAllDetect(track_all);

            if (IVCCoreService_inst == null)
                return;

            // The buttons are enabled through BeginInvoke, so this call returns at once and the
            // enabling runs later on the UI thread.
            BeginInvoke(delegate_enable_buttons, true);
            // As after a disconnect, the default mode that the first frame sets is a change: a
            // reconnect in speaker mode does not switch to single speaker.
            m_currentDisplaymode = -1;
            SetComposeDisplay();
            BeginInvoke(delegate_set_preset_items);
            // The EV and flicker timers start last, so queued effect values are forwarded only
            // once the core has a connected camera.
            m_WindowCreator.Enable180MoveIcon(true);
            EnableDisplayVideo(true);
            IVCCoreService_inst.EnableEditVideoWindow(true);
            IVCCoreService_inst.SetMaxGridCount(json_handler_inst.GetGridModeMaxCount());
            m_form_navigator.ShowDisplayVideo(true);

            m_set_ev_timer.Start();
            m_set_flicker_timer.Start();
        }

        /// <summary>
        /// Worker-thread body for a UVC connect. The delegate_UVCEntry codes it posts are handled
        /// by UVCEntryUpdateUI on the UI thread. Each wait or retry loop also checks
        /// m_to_stop_uvc_entry_thread, so the form-closing Join does not hang.
        /// </summary>
        private void UVCEntry_proc()
        {
            if (m_enable_connect_checking == true)
            {
                DebugPrint("m_enable_connect_checking");
                // first test online return result; a closing form stops the wait
                while (m_got_online_notify_result == false && m_to_stop_uvc_entry_thread == false)
                {
                    DebugPrint("wait online notify return");
                    Thread.Sleep(500);
                }
                if (m_to_stop_uvc_entry_thread)
                {
                    DebugPrint("Break UVCEntry_proc.");
                    return;
                }
                bool camera_usable = false;
                // The camera is treated as unusable unless the check both returned a result and
                // set camera_usable; either failure ends the attempt with code 3.
                bool got_online_result = Osc_api_handler_inst.VersionCheckResult(ref camera_usable);
                DebugPrint("got_online_result = " + got_online_result.ToString() + " usable = " + camera_usable.ToString());
                if (!got_online_result || !camera_usable)
                {
                    this.BeginInvoke(delegate_UVCEntry, 3);
                    return;
                }
            }

            int camera_idx;
            bool conn_res = false;

            camera_idx = 0;
            string[] camera_names = json_handler_inst.GetCameraNames();
            string[] camera_pids = json_handler_inst.GetCameraPids();
            string[] camera_vids = json_handler_inst.GetCameraVids();

            // Registers the configured names, PIDs and VIDs with the core before any status check,
            // so CheckWebcamStatus can use them when it looks for a matching camera.
            for (int i = 0; i < camera_names.Length; ++i)
            {
                IVCCoreService_inst.AddCameraFriendlyName(camera_names[i]);
            }
            for (int i = 0; i < camera_pids.Length; ++i)
            {
                IVCCoreService_inst.AddCameraPid(camera_pids[i]);
            }
            for (int i = 0; i < camera_vids.Length; ++i)
            {
                IVCCoreService_inst.AddCameraVid(camera_vids[i]);
            }

            Camera_Status camera_status = Camera_Status.Unknown_Error;
            // A configured retry count of 0 or less falls back to 20 attempts, one second apart,
            // which is about 20 seconds before giving up.
            int retry_count = json_handler_inst.GetConnectRetryTime();
            if (retry_count <= 0)
                retry_count = 20;
            for (int i = 0; i < retry_count; ++i)
            {
                // While the stop flag or an update download is set, iterations pass without
                // checking or sleeping. The loop then finishes almost at once, and camera_status
                // keeps its last value.
                if (m_to_stop_uvc_entry_thread == false && m_downloading_update == false)
                {
                    camera_status = IVCCoreService_inst.CheckWebcamStatus(ref camera_idx);
                    if(camera_status == Camera_Status.Ready || camera_status == Camera_Status.Occupied)
                    {
                        break;
                    }
                    // Each failed attempt reports its index to the UI before the one-second pause.
                    this.BeginInvoke(delegate_UVCRetry, i);
                    Thread.Sleep(1000);
                }
            }

            if (m_to_stop_uvc_entry_thread)
            {
                DebugPrint("Break UVCEntry_proc.");
                return;
            }

            // Ready and Occupied are the only statuses that end the loop early. Any other final
            // status, including the initial Unknown_Error when no check ran, falls to the last
            // branch and posts code 3.
            if (camera_status == Camera_Status.Occupied)
            {
                this.BeginInvoke(delegate_UVCEntry, 4);
            }
            else if (camera_status == Camera_Status.Ready && IVCCoreService_inst!= null)
            {
                this.BeginInvoke(delegate_UVCEntry, 1);
                int cam_count = IVCCoreService_inst.GetAvalibleUVCCameraCounts();
                // A zero camera count or a negative index skips the connection, so conn_res stays
                // false and code 3 is posted.
                if (cam_count > 0 && camera_idx >= 0)
                {   
                    List<string> cameraNames = new List<string>();
                    for (int i = 0; i < cam_count; ++i)
                    {
                        string cameraName = IVCCoreService_inst.GetCameraNamebyIdx(i);
                        cameraNames.Add(cameraName);
                    }
                    m_form_backdoor.SetCameraList(cameraNames);
                    if (IVCCoreService_inst != null)
                    {
                        SetTrackerType(track_type);
                        SetDetectConfThreshold(detect_conf_threshold);
                        // The display and edit window handles are given to the core before
                        // ConnectToCameraUVC, so the connection has render targets from its first
                        // frame.
                        IVCCoreService_inst.SetDisplayVideoWindow(m_form_navigator.GetDisplayWindowRawHandle());
                        IVCCoreService_inst.SetEditVideoWindow(m_mainHwnd);
                        conn_res = IVCCoreService_inst.ConnectToCameraUVC(camera_idx);
                        if (conn_res)
                        {
                            m_connected_camera_name = IVCCoreService_inst.GetCameraNamebyIdx(camera_idx);
                            this.BeginInvoke(delegate_UVCEntry, 2);
                            VCCoreSetting_init();
                        }
                        // The online report starts on its own thread whether or not the connect
                        // succeeded, as long as the camera list was non-empty.
                        Thread client_online_proc = new Thread(() =>
                        {
                            Client_online(2);   // 2 is UVC
                        });
                        client_online_proc.Start();
                    }
                }
                if (conn_res == false)
                    this.BeginInvoke(delegate_UVCEntry, 3);
            }
            else
            {
                this.BeginInvoke(delegate_UVCEntry, 3);
            }
            DebugPrint("UVCEntry_proc finished.");
        }

        /// <summary>
        /// Declared async void and started on a new Thread. If the saved direct-mode address does
        /// not answer a ping, it awaits a network probe and posts code 2 to the UI. Otherwise it
        /// connects straight to the saved address.
        /// </summary>
        private async void LANEntry_proc()
        {
            // Pre-detect old Cupola360 camera in direct mode
            if (m_camera_finder.TryPingDirectModeCamera() == false)
            {
                await m_camera_finder.ProbeForCupola360Cameras();
                this.BeginInvoke(delegate_LANEntry, 2);
            }
            else
            {
                m_lan_camera_ip = Properties.Settings.Default.direct_mode_camera_address;
                LANEntry_connect();
            }
        }

        /// <summary>
        /// Connects to m_lan_camera_ip. It reads the camera's supported preview profile, sets that
        /// resolution, starts the live preview, gives the core the window handles and the 360-FOV
        /// flag, and then opens the core's LAN connection. An empty address skips all of this and
        /// posts code 5.
        /// </summary>
        private void LANEntry_connect()
        {
            this.BeginInvoke(delegate_LANEntry, 3);
            if (String.IsNullOrEmpty(m_lan_camera_ip) == false)
            {
                Osc_api_handler_inst.OSC_GetPreviewSupportProfile(m_lan_camera_ip);
                int resolution_width = 0, resolution_height = 0;
                bool camera_360_fov = false;
                Osc_api_handler_inst.GetSupportPreviewResolution(ref resolution_width, ref resolution_height, ref camera_360_fov);
                Osc_api_handler_inst.OSC_SetPreviewFormat(m_lan_camera_ip, resolution_width, resolution_height);
                Osc_api_handler_inst.OSC_GetLivePreview(m_lan_camera_ip);
                IVCCoreService_inst.SetDisplayVideoWindow(m_form_navigator.GetDisplayWindowRawHandle());
                IVCCoreService_inst.SetEditVideoWindow(m_mainHwnd);
                IVCCoreService_inst.SetIsLanCamera360FOV(camera_360_fov);   
                // The connection result is stored in m_connected_to_LAN. The effect handlers read
                // this flag to choose between local queues and network sending, so it is set
                // before VCCoreSetting_init starts the timers.
                m_connected_to_LAN = IVCCoreService_inst.ConnectToCameraLAN(m_lan_camera_ip, 8989);
                if (m_connected_to_LAN == true)
                {
                    this.BeginInvoke(delegate_LANEntry, 4);
                    VCCoreSetting_init();
                }
            }

            if (m_connected_to_LAN == false)
            {
                this.BeginInvoke(delegate_LANEntry, 5);
            }
        }
        /// <summary>
        /// Tears down any current LAN or UVC session before a new UVC attempt. It creates the edit
        /// window only once, since a non-zero m_mainHwnd means it already exists, and keeps it
        /// hidden until the connect finishes. The worker is stored in m_uvc_entry_thread so closing
        /// can join it.
        /// </summary>
        public void connect_UVC()
        {
            if (m_connected_to_LAN == true)
            {
                Osc_api_handler_inst.OSC_StopLivePreview(m_lan_camera_ip);
                m_connected_to_LAN = false;
            }

            IVCCoreService_inst.DisconnectToCameraUVC(false);
            IVCCoreService_inst.DisconnectToCameraLAN(false);
            this.BeginInvoke(delegate_show_wer_form);

            if (m_mainHwnd == IntPtr.Zero)
            {
                m_mainHwnd = m_WindowCreator.create(panelMainMiddle.Handle, "EditWindow", m_render_video_width, m_render_video_height, false, true);
            }
            m_WindowCreator.ShowWindow(m_mainHwnd, false);

            ThreadStart UVCEntry_Thread_Start = new ThreadStart(UVCEntry_proc);
            m_uvc_entry_thread = new Thread(UVCEntry_Thread_Start);
            m_uvc_entry_thread.Start();
        }
        

        private void buttonUVCEntry_Click(object sender, EventArgs e)
        {
            UVCEntryUpdateUI(1);
            connect_UVC();
        }

        /// <summary>
        /// Creates the edit window if needed, then runs LAN discovery on a new thread so the ping
        /// and probe do not block the UI.
        /// </summary>
        private void buttonLANEntry_Click(object sender, EventArgs e)
        {
            LANEntryUpdateUI(1);
            if (m_mainHwnd == IntPtr.Zero)
            {
                m_mainHwnd = m_WindowCreator.create(panelMainMiddle.Handle, "EditWindow", m_render_video_width, m_render_video_height, false, true);
            }
            Thread LANEntry_Thread = new Thread(LANEntry_proc);
            LANEntry_Thread.Start();
        }

        /// <summary>
        /// Setting m_true_exit before Close makes the closing handler take the full-exit path
        /// instead of hiding the form to the tray.
        /// </summary>
        void Delegate_close_this()
        {
            m_true_exit = true;
            Close();
        }

        /// <summary>
        /// Writes settings to a per-user registry key named after the assembly and to the JSON
        /// config files. Preset, mode and window values are saved only after a first frame has
        /// arrived. The custom config file and last_run_properly = 1 are written on every call.
        /// </summary>
        void SaveSettings() // set save values here
        {
            var sub = Registry.CurrentUser.CreateSubKey(String.Format("Software\\PRILALOR\\{0}", typeof(DalteLio).Assembly.GetName().Name));
            
            // save settings only when first frame arrived (already entered entry mode)
            if (m_first_frame_arrived == true)
            {
                // Save ev, lighting, denoise, gamma, flickr, of current preset.
                if (m_preset_list != null)
                {
                    // Update custom preset values here
                    if (customComboBoxPresets.SelectedIndex == m_preset_custom_id)
                    {
                        // When custom is selected, its entry is refreshed from the live controls
                        // before saving. EV is converted back from hundredths, so 125 is stored as
                        // 1.25.
                        m_preset_list[m_preset_custom_id].ev_value      = trackBarEV.Value / 100.0f;
                        m_preset_list[m_preset_custom_id].flickr_level  = m_currentFlickerSetting;
                        m_preset_list[m_preset_custom_id].lighting_value= trackBarLighting.Value;
                        m_preset_list[m_preset_custom_id].nr_value      = trackBar3DNR.Value;
                        m_preset_list[m_preset_custom_id].gamma_value   = m_gamma_value;
                    }

                    json_handler_inst.SetNewCustomPresetValue(m_preset_list[m_preset_custom_id]);
                    json_handler_inst.SavePresets(presets_path);
                }

                // Save default modes
                json_handler_inst.SetDefaultDisplayMode(m_currentDisplaymode);
                json_handler_inst.SetEnableDefaultAutoDetect(m_auto_detect_enabled);
                json_handler_inst.SetDefaultLargeNavigator(m_form_navigator.IsLargeNavigator());
                // Save single speaker mode
                json_handler_inst.SetIsSingleSpeakerMode(m_is_single_speaker_mode);
                // Save fix rect proj/preview
                json_handler_inst.SetFixRectProjection(m_yellow_rect_do_project);

                sub.SetValue("main_form_width", m_general_UI_width);
                sub.SetValue("main_form_height", m_general_UI_height);

                int curr_state = WindowState == FormWindowState.Maximized ? 1 : 0;
                sub.SetValue("main_form_maximized", curr_state);
                sub.SetValue("focus_preset_id", m_previous_preset_id);
                curr_state = m_auto_detect_tracking_enabled == true ? 1 : 0;
                sub.SetValue("auto_tracking", curr_state);
                // The preset id is written to the registry before it is reset to 0, so this reset
                // does not affect the saved value.
                m_previous_preset_id = 0;
            }
            json_handler_inst.SaveCustomConfigFile(custom_config_path);
            sub.SetValue("last_run_properly", 1);
        }

        /// <summary>
        /// A real exit happens when m_true_exit is set or the tray is disabled; otherwise the close
        /// is cancelled and the form is hidden. On exit, the stop flag is raised before Join so the
        /// UVC worker leaves its loops. Timers stop and the event callback is cleared before
        /// disconnecting, and settings are saved last.
        /// </summary>
        private void OnFormVCClosing(object sender, FormClosingEventArgs e)
        {
            if (m_true_exit == true || m_enable_system_tray == false)
            {
                DebugPrint("Exit DalteLio.");
                // Pre close
                m_to_stop_uvc_entry_thread = true;
                m_uvc_entry_thread.Join();
                DebugPrint("m_uvc_entry_thread finished.");
                Thread client_offline_proc = new Thread(Client_offline);
                client_offline_proc.Start();

                // close main timer
                m_set_ev_timer.Stop();
                m_set_flicker_timer.Stop();

                // Release osc
                if (m_connected_to_LAN == true)
                {
                    Osc_api_handler_inst.OSC_StopLivePreview(m_lan_camera_ip);
                }

                //remove event callback
                IVCCoreService_inst.SetEventCallbackPtr(null);

                // Close camera
                IVCCoreService_inst.DisconnectToCameraUVC(false);
                IVCCoreService_inst.DisconnectToCameraLAN(false);
                //save settings
                SaveSettings();
            }
            else
            {
                DebugPrint("Put to system tray.");
                e.Cancel = true;
                this.Hide();
            }
        }

        /// <summary>
        /// Clicking the label toggles the switch by calling the button's click handler.
        /// </summary>
        private void labelImageMirror_Click(object sender, EventArgs e)
        {
            // When the text is clicked also alter the switch state
            buttonImageMirror_Click(sender, e);
        }

        private void MouseEnterMDNSText(object sender, EventArgs e)
        {
            ((Label)sender).BackColor = Color.FromArgb(63, 63, 63);
        }

        private void MouseLeaveMDNSText(object sender, EventArgs e)
        {
            ((Label)sender).BackColor = Color.FromArgb(39, 40, 45);
        }

        /// <summary>
        /// Each discovered camera is shown as a label whose text is its name. Clicking one resolves
        /// that name to an IP and connects on a worker thread.
        /// </summary>
        private void MouseClickMDNSText(object sender, EventArgs e)
        {
            Label label = (Label)sender;
            m_lan_camera_ip = m_camera_finder.GetIPByName(label.Text);

            Thread LANEntry_Thread = new Thread(LANEntry_connect);
            LANEntry_Thread.Start();
        }

        /// <summary>
        /// Restores all effects to defaults. Flicker follows the core's default: 0 is auto, 1 is 50
        /// Hz and 2 is 60 Hz, and any other value leaves flicker unchanged. EV becomes 0 through
        /// the queue, or over the network in LAN mode. Lighting and 3DNR are switched off.
        /// </summary>
        private void ResetEffect()
        {
            int flicker_default_val = IVCCoreService_inst.GetFlickerDefaultValue();
            switch (flicker_default_val)
            {
                case 0:
                    SetFlickerAuto();
                    break;
                case 1:
                    SetFlicker50Hz();
                    break;
                case 2:
                    SetFlicker60Hz();
                    break;
            }

            // EV set to 0
            m_EV_value = 0;
            float _actual_value = m_EV_value / 100.0f;
            string _string_value = _actual_value.ToString("0.00");
            if (m_connected_to_LAN == false)
            {
                lock (m_monitor)
                {
                    m_ev_queued_value.Enqueue(_actual_value);
                }
            }
            else
            {
                Thread send_ev_value = new Thread(network_send_EV_value);
                send_ev_value.Start();
            }

            alphaBlendTextBoxEV.Text = _string_value;
            trackBarEV.Value = m_EV_value;

            float _actual_gamma = 0;
            // With camera gamma, the camera's default value is read, shown, saved to JSON and
            // queued. Without it, gamma becomes 0, which gives a software ratio of 1.0 with gamma
            // disabled.
            if (m_use_camera_gamma == true)
            {
                m_gamma_value = IVCCoreService_inst.GetGammaDefaultValue();
                alphaBlendTextBoxGamma.Text = m_gamma_value.ToString();
                json_handler_inst.SetPresetsGammaValue(m_gamma_value);
                if (m_use_camera_gamma == true)
                {
                    lock (m_monitor)
                    {
                        m_gamma_queued_value.Enqueue(m_gamma_value);
                    }
                }
            }
            else
            {
                alphaBlendTextBoxGamma.Text = "0";
                trackBarGamma.Value = 0;
                m_gamma_value = 0;
                _actual_gamma = (float)(1.0 - (m_gamma_value / 100.0));
                IVCCoreService_inst.SetGammaRatio(false, _actual_gamma);
            }

            // The slider is set after both branches, so it matches whichever gamma value was
            // chosen.
            trackBarGamma.Value = m_gamma_value;

            // Lighting set to 0
            alphaBlendTextBoxLighting.Text = "0";
            trackBarLighting.Value = 0;
            m_lighting_value = 0;
            _actual_gamma = m_lighting_value / 100.0f;
            IVCCoreService_inst.SetLightRatio(false, _actual_gamma);

            // 3DNR set to 0
            alphaBlendTextBox3DNR.Text = "0";
            trackBar3DNR.Value = 0;
            m_denoise_value = 0;
            IVCCoreService_inst.SetDenoiseLevel(false, m_denoise_value);
        }

        private void OnMouseEnterGridNumButtons(object sender, EventArgs e)
        {
            ((Button)sender).BackColor = Color.FromArgb(39, 40, 45);
        }

        // IVCCore API
        public void OnEditBasePositionValueChanged(int offset, ref int rect_offset)
        {
            // Converts a panel-pixel drag into video pixels. The ratio factors cancel, leaving
            // roughly the actual width divided by the panel width. For example, with a 3840-wide
            // video in a 960-wide panel the scale is 4, so an offset of 10 becomes -40, or 40 when
            // mirrored. The sign flips because the unmirrored image runs the other way.
            float scale_x = (float)(m_actual_width * m_video_ratio * (1.0 / m_video_ratio)) / panelMainMiddle.Width;
            
            if (m_enable_mirror == true)
            {
                offset = (int)(offset * scale_x);
            }
            else
            {
                offset = (int)(-offset * scale_x);
            }
            // Give our own offset to Circle Mode rectangle
            rect_offset = offset;
            m_current_base_position_offset = offset;
            IVCCoreService_inst.SetNewBasePositionOffset(m_current_base_position_offset);
        }

        public void GetFocusModeManualRect(ref int x, ref int y, ref int width, ref int height)
        {
            IVCCoreService_inst.GetFocusModeManualRect(ref x, ref y, ref width, ref height);
        }

        /// <summary>
        /// Clips the rectangle to the video frame, then stores it as four corners in 0..1 ratios,
        /// clockwise from top-left. For example, with a width of 1920, x 1800 and width 200, the
        /// width is clipped to 120, giving x_ratio 0.9375 and width_ratio 0.0625. Mirroring turns
        /// x_ratio into 1 - 0.9375 - 0.0625 = 0.
        /// </summary>
        public void SetFocusModeManualRect(int x, int y, int width, int height)
        {
            if (x + width > m_actual_width)
            {
                width = m_actual_width - x;
            }
            if (y + height > m_actual_height)
            {
                height = m_actual_height - y;
            }
            IVCCoreService_inst.SetFocusModeManualRect(x, y, width, height);
            float x_ratio = 0, 
                y_ratio = 0, 
                width_ratio = 0, 
                height_ratio = 0;
            x_ratio = x / (float)m_actual_width;
            y_ratio = y / (float)m_actual_height;
            width_ratio = width / (float)m_actual_width;
            height_ratio = height / (float)m_actual_height;
            if (x_ratio > 1)
            {
                x_ratio = 1.0f;
            }
            if (y_ratio > 1)
            {
                y_ratio = 1.0f;
            }
            if (width_ratio > 1)
            {
                width_ratio = 1.0f;
            }
            if (height_ratio > 1)
            {
                height_ratio = 1.0f;
            }
            if (m_enable_mirror == true)
            {
                x_ratio = 1.0f - x_ratio - width_ratio;
            }

            // Where the corners go depends on the display mode: manual focus and PIP save them to
            // JSON, multi-PIP keeps them in fields, and other modes skip storage after the core
            // call.
            if (m_currentDisplaymode == (int)cupola360_ControlCore.DisplayMode.ITEM_FOCUS_MANUAL)
            {
                json_handler_inst.SetManualFocusRect(0, x_ratio, y_ratio, x_ratio + width_ratio, y_ratio,
                    x_ratio + width_ratio, y_ratio + height_ratio, x_ratio, y_ratio + height_ratio);
            }
            else if (m_currentDisplaymode == (int)cupola360_ControlCore.DisplayMode.ITEM_PIP)
            {
                json_handler_inst.SetPresentRect(0, x_ratio, y_ratio, x_ratio + width_ratio, y_ratio,
                    x_ratio + width_ratio, y_ratio + height_ratio, x_ratio, y_ratio + height_ratio);
            }
            else if(m_currentDisplaymode == (int)cupola360_ControlCore.DisplayMode.ITEM_MULTIPIP)
            {
                m_multipip_rect_x1 = x_ratio;
                m_multipip_rect_y1 = y_ratio;
                m_multipip_rect_x2 = x_ratio + width_ratio;
                m_multipip_rect_y2 = y_ratio;
                m_multipip_rect_x3 = x_ratio + width_ratio;
                m_multipip_rect_y3 = y_ratio + height_ratio;
                m_multipip_rect_x4 = x_ratio;
                m_multipip_rect_y4 = y_ratio + height_ratio;
            }
        }

        public void GetViewMoveIconRect(ref int x, ref int y, ref int width, ref int height)
        {
            IVCCoreService_inst.GetViewMoveIconRect(ref x, ref y, ref width, ref height);
        }

        /// <summary>
        /// The offset is kept in m_180_crop_y_offset as well as sent to the core.
        /// </summary>
        public void Set180CropYoffset(int y)
        {
            m_180_crop_y_offset = y;
            IVCCoreService_inst.Set180VideoHeightOffset(y);
        }
        
        /// <summary>
        /// m_rect_transforming is raised before the core call and stays set even if the core
        /// returns false; EndTransformRect clears it.
        /// </summary>
        public bool StartTransformRect(bool is_tracked, int idx)
        {
            m_rect_transforming = true;
            return IVCCoreService_inst.StartTransformRect(is_tracked, idx);
        }

        public void EndTransformRect()
        {
            m_rect_transforming = false;
            IVCCoreService_inst.EndTransformRect();
        }

        // use this function to update rect
        public void GetTransformingRect(ref int x, ref int y, ref int width, ref int height)
        {
            IVCCoreService_inst.GetTransformingRect(ref x, ref y, ref width, ref height);
        }

        public void SetTransformingRect(int x, int y, int width, int height)
        {
            IVCCoreService_inst.SetTransformingRect(x, y, width, height);
        }

        public void SetCameraVerticalFOV(int value)
        {
            IVCCoreService_inst.SetCameraVerticalFOV(value);
        }
        /// <summary>
        /// The connection menu items reuse the entry buttons' handlers, so menu and button take the
        /// same path.
        /// </summary>
        private void LANToolStripMenuItem_Click(object sender, EventArgs e)
        {
            buttonLANEntry_Click(sender, e);
        }

        private void UVCToolStripMenuItem_Click(object sender, EventArgs e)
        {
            buttonUVCEntry_Click(sender, e);
        }

        private void DisconnectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            BacktoGeneralEntry();
        }

        private void ClearRectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            IVCCoreService_inst.ClearAllRects();
        }
    }
}
