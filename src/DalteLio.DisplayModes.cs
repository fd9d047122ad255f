/*
 * Switches the form between camera display modes, drives the three powerline flicker buttons,
 * collapses and expands option panels, and toggles body detection. Each display-mode handler
 * follows the same pattern. It returns early when the mode is already active, finishes any
 * rectangle transform, records the new mode in m_currentDisplaymode, and sets up the detect
 * buttons and the face-scan animation timer. It then re-positions the tool panel when OpenCL is on
 * and pushes the mode to IVCCoreService_inst and m_WindowCreator. The flicker handlers share
 * m_currentFlickerSetting: mouse-down first passes the preset index to ChangePresetItemToCustom, a
 * SetFlicker method recolors the buttons and stores the value, and set_powerline_level_to_device
 * saves it and, on LAN, sends it to the camera on a new thread.
 */
using Newtonsoft.Json;
using RoundedButton;
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using CustomComboBox;

namespace DalteLio
{
    public partial class DalteLio : Form
    {
        /// <summary>
        /// Enters manual focus mode. Like top-down and 360, it stops the face-scan animation and
        /// disables the new detect buttons instead of starting them, and it turns ignore-rectangle
        /// drawing off outright rather than following m_draw_ignore_rect.
        /// </summary>
        private void buttonFocusMode_Click(object sender, EventArgs e)
        {
            // Clicking the mode that is already active does nothing, so the timer, layout and core
            // service state are not reset by a repeated click.
            if (m_currentDisplaymode != (int)cupola360_ControlCore.DisplayMode.ITEM_FOCUS_MANUAL)
            {
                // A rectangle transform still in progress is closed before the mode value changes,
                // so it does not carry over into the new mode.
                if (m_rect_transforming) EndTransformRect();
                m_currentDisplaymode = (int)cupola360_ControlCore.DisplayMode.ITEM_FOCUS_MANUAL;
                HidePinOption(true);
                EnableAutoDetectButton();
                DisableNewDetectButtons();
                // The timer is stopped only if it is running. The picture box is then set to the
                // still default icon instead of whatever scan frame was last drawn, and the frame
                // index goes back to 0.
                if (m_auto_detect_enabled && m_auto_detect_scan_timer.Enabled)
                {
                    m_auto_detect_face_scan_idx = 0;
                    pictureBoxFaceScan.Image = m_resource_loader.icon_face_scan_default;
                    m_auto_detect_scan_timer.Stop();
                }
                // With OpenCL on, this mode uses the tall layout that shows the projection row.
                // Compared with the short layout, panel1 and the detect rows sit 32 pixels lower
                // (panel1 at y 82 instead of 50, auto tracking at 139 instead of 107). The
                // ignore-area row is only 10 lower (147 instead of 137), and the panel is 20
                // taller (194 instead of 174). Without OpenCL these positions are left as they
                // are.
                if (IVCCoreService_inst.GetOpenCLEnabled())
                {
                    panel1.Location = new Point(30, 82);
                    labelProjection.Visible = true;
                    buttonProjection.Visible = true;
                    pictureBoxFaceScan.Location = new Point(14, 101);
                    roundedButtonAutoDetect.Location = new Point(63, 98);
                    roundedButtonAutoTracking.Location = new Point(c_display_mode_panel_height_two_line_smaller, 98);
                    labelAutoDetect.Location = new Point(30, 106);
                    buttonAutoDetect.Location = new Point(223, 102);
                    pictureBoxLight.Location = new Point(5, 101);
                    pictureBoxAutoTracking.Location = new Point(30, 139);
                    labelAutoTracking.Location = new Point(57, 144);
                    buttonIgnoreArea.Location = new Point(31, 147);
                    pictureBoxShowProtectedArea.Location = new Point(184, 147);
                    labelShowProtectedArea.Location = new Point(211, 152);
                    panelToolsContent.Size = new Size(c_display_mode_panel_width, 194);
                }
                focus_mode_layout();
                // Manual focus, body fit and audio fit all use the same core display mode,
                // FocusMode; only the policy set at the end of each handler tells them apart.
                IVCCoreService_inst.SetDisplaymode(DisplayMode.FocusMode);
                IVCCoreService_inst.EnableDrawRect(true);
                IVCCoreService_inst.DrawIgnoreRect(false);
                m_WindowCreator.EnterPIPMode(false);
                m_WindowCreator.Enable180MoveIcon(false);
                // Passing true records manual focus and requests editing mode 2 from the window
                // creator, unless edit-base mode is active.
                EnterFocusManaulMode(true);
                IVCCoreService_inst.SetFocusModePolicy(FocusMode_Pattern.Focus_Manual);
            }
        }

        /// <summary>
        /// Body-fit mode shares FocusMode with manual focus but uses the BodyFit policy. Unlike
        /// manual focus, it enables the new detect buttons, restarts the face-scan animation and
        /// uses the short OpenCL layout.
        /// </summary>
        private void buttonDisplayModeBodyfit_Click(object sender, EventArgs e)
        {
            if (m_currentDisplaymode != (int)cupola360_ControlCore.DisplayMode.ITEM_BODY_FIT)
            {
                if (m_rect_transforming) EndTransformRect();
                m_currentDisplaymode = (int)cupola360_ControlCore.DisplayMode.ITEM_BODY_FIT;
                HidePinOption(true);
                IVCCoreService_inst.SetDisplaymode(DisplayMode.FocusMode);
                IVCCoreService_inst.EnableDrawRect(true);
                // The ignore rectangle follows the stored user choice m_draw_ignore_rect here,
                // unlike manual focus, which always turns it off.
                IVCCoreService_inst.DrawIgnoreRect(m_draw_ignore_rect);
                m_WindowCreator.Enable180MoveIcon(false);
                // Passing false clears the manual flag and requests editing mode 0, unless
                // edit-base mode is active.
                EnterFocusManaulMode(false);
                IVCCoreService_inst.SetFocusModePolicy(FocusMode_Pattern.Focus_BodyFit);
                bodyfit_mode_layout();

                EnableAutoDetectButton();
                EnableNewDetectButtons();

                // The timer is started only when auto detect is on and the timer is not already
                // running. Coming from a mode where it already runs therefore keeps the animation
                // going instead of restarting it from frame 0.
                if (m_auto_detect_enabled && !m_auto_detect_scan_timer.Enabled)
                {
                    m_auto_detect_face_scan_idx = 0;
                    // Frame 0 of icon_face_scan is shown right away, so the picture changes before
                    // the first timer tick.
                    pictureBoxFaceScan.Image = m_resource_loader.icon_face_scan[m_auto_detect_face_scan_idx];
                    m_auto_detect_scan_timer.Start();
                }
                if (IVCCoreService_inst.GetOpenCLEnabled())
                {
                    // Short OpenCL layout: the projection label and button are hidden and the rows
                    // below move up 32 pixels into the freed space (face scan at y 69 instead of
                    // 101), with a panel height of 174.
                    panel1.Location = new Point(30, 50);
                    labelProjection.Visible = false;
                    buttonProjection.Visible = false;
                    pictureBoxFaceScan.Location = new Point(14, 69);
                    roundedButtonAutoDetect.Location = new Point(63, 66);
                    roundedButtonAutoTracking.Location = new Point(c_display_mode_panel_height_two_line_smaller, 66);
                    labelAutoDetect.Location = new Point(30, 74);
                    buttonAutoDetect.Location = new Point(223, 70);
                    pictureBoxLight.Location = new Point(5, 69);
                    pictureBoxAutoTracking.Location = new Point(30, 107);
                    labelAutoTracking.Location = new Point(57, 112);
                    buttonIgnoreArea.Location = new Point(31, 137);
                    pictureBoxShowProtectedArea.Location = new Point(184, 137);
                    labelShowProtectedArea.Location = new Point(211, 142);
                    panelToolsContent.Size = new Size(c_display_mode_panel_width, 174);
                }
            }
        }

        /// <summary>
        /// Audio-fit mode follows the same steps as body fit. It differs only in the
        /// FocusMode_Pattern.Focus_AudioFit policy and the audiofit_mode_layout call.
        /// </summary>
        private void buttonDisplayModeAudiofit_Click(object sender, System.EventArgs e)
        {
            if (m_currentDisplaymode != (int)cupola360_ControlCore.DisplayMode.ITEM_AUDIO_FIT)
            {
                if (m_rect_transforming) EndTransformRect();
                m_currentDisplaymode = (int)cupola360_ControlCore.DisplayMode.ITEM_AUDIO_FIT;
                HidePinOption(true);
                IVCCoreService_inst.SetDisplaymode(DisplayMode.FocusMode);
                IVCCoreService_inst.EnableDrawRect(true);
                IVCCoreService_inst.DrawIgnoreRect(m_draw_ignore_rect);
                m_WindowCreator.Enable180MoveIcon(false);
                EnterFocusManaulMode(false);
                IVCCoreService_inst.SetFocusModePolicy(FocusMode_Pattern.Focus_AudioFit);
                audiofit_mode_layout();

                EnableAutoDetectButton();
                EnableNewDetectButtons();

                if (m_auto_detect_enabled && !m_auto_detect_scan_timer.Enabled)
                {
                    m_auto_detect_face_scan_idx = 0;
                    pictureBoxFaceScan.Image = m_resource_loader.icon_face_scan[m_auto_detect_face_scan_idx];
                    m_auto_detect_scan_timer.Start();
                }
                if (IVCCoreService_inst.GetOpenCLEnabled())
                {
                    panel1.Location = new Point(30, 50);
                    labelProjection.Visible = false;
                    buttonProjection.Visible = false;
                    pictureBoxFaceScan.Location = new Point(14, 69);
                    roundedButtonAutoDetect.Location = new Point(63, 66);
                    roundedButtonAutoTracking.Location = new Point(c_display_mode_panel_height_two_line_smaller, 66);
                    labelAutoDetect.Location = new Point(30, 74);
                    buttonAutoDetect.Location = new Point(223, 70);
                    pictureBoxLight.Location = new Point(5, 69);
                    pictureBoxAutoTracking.Location = new Point(30, 107);
                    labelAutoTracking.Location = new Point(57, 112);
                    buttonIgnoreArea.Location = new Point(31, 137);
                    pictureBoxShowProtectedArea.Location = new Point(184, 137);
                    labelShowProtectedArea.Location = new Point(211, 142);
                    panelToolsContent.Size = new Size(c_display_mode_panel_width, 174);
                }
            }
        }

        /// <summary>
        /// Grid mode. Unlike the focus variants, SetDisplaymode is called last here, after the
        /// layout, the editing mode and the window creator calls.
        /// </summary>
        private void buttonGridMode_Click(object sender, EventArgs e)
        {
            if (m_currentDisplaymode != (int)cupola360_ControlCore.DisplayMode.ITEM_GRID)
            {
                if (m_rect_transforming) EndTransformRect();
                m_currentDisplaymode = (int)cupola360_ControlCore.DisplayMode.ITEM_GRID;
                // Grid, PIP and speaker modes pass false to HidePinOption; every other mode
                // handler passes true.
                HidePinOption(false);
                EnableAutoDetectButton();
                EnableNewDetectButtons();

                if (m_auto_detect_enabled && !m_auto_detect_scan_timer.Enabled)
                {
                    m_auto_detect_face_scan_idx = 0;
                    pictureBoxFaceScan.Image = m_resource_loader.icon_face_scan[m_auto_detect_face_scan_idx];
                    m_auto_detect_scan_timer.Start();
                }
                if (IVCCoreService_inst.GetOpenCLEnabled())
                {
                    panel1.Location = new Point(30, 50);
                    labelProjection.Visible = false;
                    buttonProjection.Visible = false;
                    pictureBoxFaceScan.Location = new Point(14, 69);
                    roundedButtonAutoDetect.Location = new Point(63, 66);
                    roundedButtonAutoTracking.Location = new Point(c_display_mode_panel_height_two_line_smaller, 66);
                    labelAutoDetect.Location = new Point(30, 74);
                    buttonAutoDetect.Location = new Point(223, 70);
                    pictureBoxLight.Location = new Point(5, 69);
                    pictureBoxAutoTracking.Location = new Point(30, 107);
                    labelAutoTracking.Location = new Point(57, 112);
                    buttonIgnoreArea.Location = new Point(31, 137);
                    pictureBoxShowProtectedArea.Location = new Point(184, 137);
                    labelShowProtectedArea.Location = new Point(211, 142);
                    panelToolsContent.Size = new Size(c_display_mode_panel_width, 174);
                }

                grid_mode_layout();
                EnterFocusManaulMode(false);
                IVCCoreService_inst.EnableDrawRect(true);
                IVCCoreService_inst.DrawIgnoreRect(m_draw_ignore_rect);
                // Grid mode turns the window creator's PIP state off; the PIP and multi-PIP
                // handlers turn it on.
                m_WindowCreator.EnterPIPMode(false);
                m_WindowCreator.Enable180MoveIcon(false);

                IVCCoreService_inst.SetDisplaymode(DisplayMode.GridMode);
            }
        }


        /// <summary>
        /// PIP mode uses the tall OpenCL layout with the projection row visible, like manual focus
        /// and multi-PIP, and turns the window creator's PIP state on.
        /// </summary>
        private void buttonPipMode_Click(object sender, EventArgs e)
        {
            if (m_currentDisplaymode != (int)cupola360_ControlCore.DisplayMode.ITEM_PIP)
            {
                if (m_rect_transforming) EndTransformRect();
                m_currentDisplaymode = (int)cupola360_ControlCore.DisplayMode.ITEM_PIP;
                HidePinOption(false);
                EnableAutoDetectButton();
                EnableNewDetectButtons();

                if (m_auto_detect_enabled && !m_auto_detect_scan_timer.Enabled)
                {
                    m_auto_detect_face_scan_idx = 0;
                    pictureBoxFaceScan.Image = m_resource_loader.icon_face_scan[m_auto_detect_face_scan_idx];
                    m_auto_detect_scan_timer.Start();
                }
                if (IVCCoreService_inst.GetOpenCLEnabled())
                {
                    panel1.Location = new Point(30, 82);
                    labelProjection.Visible = true;
                    buttonProjection.Visible = true;
                    pictureBoxFaceScan.Location = new Point(14, 101);
                    roundedButtonAutoDetect.Location = new Point(63, 98);
                    roundedButtonAutoTracking.Location = new Point(c_display_mode_panel_height_two_line_smaller, 98);
                    labelAutoDetect.Location = new Point(30, 106);
                    buttonAutoDetect.Location = new Point(223, 102);
                    pictureBoxLight.Location = new Point(5, 101);
                    pictureBoxAutoTracking.Location = new Point(30, 139);
                    labelAutoTracking.Location = new Point(57, 144);
                    buttonIgnoreArea.Location = new Point(31, 147);
                    pictureBoxShowProtectedArea.Location = new Point(184, 147);
                    labelShowProtectedArea.Location = new Point(211, 152);
                    panelToolsContent.Size = new Size(c_display_mode_panel_width, 194);
                }

                pip_mode_layout();
                EnterFocusManaulMode(false);
                IVCCoreService_inst.EnableDrawRect(true);
                IVCCoreService_inst.DrawIgnoreRect(m_draw_ignore_rect);
                m_WindowCreator.EnterPIPMode(true);
                m_WindowCreator.Enable180MoveIcon(false);

                IVCCoreService_inst.SetDisplaymode(DisplayMode.PIPMode);
            }
        }

        /// <summary>
        /// Multi-PIP mode matches PIP mode except that it passes true to HidePinOption and sends
        /// DisplayMode.MultiPIPMode to the core.
        /// </summary>
        private void buttonMultiPIPMode_Click(object sender, EventArgs e)
        {
            if (m_currentDisplaymode != (int)cupola360_ControlCore.DisplayMode.ITEM_MULTIPIP)
            {
                if (m_rect_transforming) EndTransformRect();
                m_currentDisplaymode = (int)cupola360_ControlCore.DisplayMode.ITEM_MULTIPIP;
                HidePinOption(true);
                EnableAutoDetectButton();
                EnableNewDetectButtons();

                if (m_auto_detect_enabled && !m_auto_detect_scan_timer.Enabled)
                {
                    m_auto_detect_face_scan_idx = 0;
                    pictureBoxFaceScan.Image = m_resource_loader.icon_face_scan[m_auto_detect_face_scan_idx];
                    m_auto_detect_scan_timer.Start();
                }
                if (IVCCoreService_inst.GetOpenCLEnabled())
                {
                    panel1.Location = new Point(30, 82);
                    labelProjection.Visible = true;
                    buttonProjection.Visible = true;
                    pictureBoxFaceScan.Location = new Point(14, 101);
                    roundedButtonAutoDetect.Location = new Point(63, 98);
                    roundedButtonAutoTracking.Location = new Point(c_display_mode_panel_height_two_line_smaller, 98);
                    labelAutoDetect.Location = new Point(30, 106);
                    buttonAutoDetect.Location = new Point(223, 102);
                    pictureBoxLight.Location = new Point(5, 101);
                    pictureBoxAutoTracking.Location = new Point(30, 139);
                    labelAutoTracking.Location = new Point(57, 144);
                    buttonIgnoreArea.Location = new Point(31, 147);
                    pictureBoxShowProtectedArea.Location = new Point(184, 147);
                    labelShowProtectedArea.Location = new Point(211, 152);
                    panelToolsContent.Size = new Size(c_display_mode_panel_width, 194);
                }

                multipip_mode_layout();
                EnterFocusManaulMode(false);
                IVCCoreService_inst.EnableDrawRect(true);
                IVCCoreService_inst.DrawIgnoreRect(m_draw_ignore_rect);
                m_WindowCreator.EnterPIPMode(true);
                m_WindowCreator.Enable180MoveIcon(false);

                IVCCoreService_inst.SetDisplaymode(DisplayMode.MultiPIPMode);
            }
        }

        /// <summary>
        /// Speaker mode is the only mode handler that also acts when its mode is already active, so
        /// a repeated click can switch between single-speaker and normal speaker display.
        /// </summary>
        private void buttonSpeakerMode_Click(object sender, EventArgs e)
        {
            // The block runs when entering from another mode. It also runs when speaker mode is
            // already active and both m_enable_single_speaker_mode and m_enable_speaker_mode are
            // true; with either flag false, a repeated click does nothing.
            if (m_currentDisplaymode != (int)cupola360_ControlCore.DisplayMode.ITEM_SPEAKTOR ||
                (m_currentDisplaymode == (int)cupola360_ControlCore.DisplayMode.ITEM_SPEAKTOR &&
                m_enable_single_speaker_mode &&
                m_enable_speaker_mode))
            {
                if (m_rect_transforming) EndTransformRect();
                HidePinOption(false);
                EnableAutoDetectButton();
                EnableNewDetectButtons();

                if (m_auto_detect_enabled && !m_auto_detect_scan_timer.Enabled)
                {
                    m_auto_detect_face_scan_idx = 0;
                    pictureBoxFaceScan.Image = m_resource_loader.icon_face_scan[m_auto_detect_face_scan_idx];
                    m_auto_detect_scan_timer.Start();
                }
                if (IVCCoreService_inst.GetOpenCLEnabled())
                {
                    panel1.Location = new Point(30, 50);
                    labelProjection.Visible = false;
                    buttonProjection.Visible = false;
                    pictureBoxFaceScan.Location = new Point(14, 69);
                    roundedButtonAutoDetect.Location = new Point(63, 66);
                    roundedButtonAutoTracking.Location = new Point(c_display_mode_panel_height_two_line_smaller, 66);
                    labelAutoDetect.Location = new Point(30, 74);
                    buttonAutoDetect.Location = new Point(223, 70);
                    pictureBoxLight.Location = new Point(5, 69);
                    pictureBoxAutoTracking.Location = new Point(30, 107);
                    labelAutoTracking.Location = new Point(57, 112);
                    buttonIgnoreArea.Location = new Point(31, 137);
                    pictureBoxShowProtectedArea.Location = new Point(184, 137);
                    labelShowProtectedArea.Location = new Point(211, 142);
                    panelToolsContent.Size = new Size(c_display_mode_panel_width, 174);
                }

                // This test must read m_currentDisplaymode before it is overwritten below, or the
                // first entry from another mode would also flip the flag. Example: from grid the
                // mode is not speaker, so the flag keeps its old value. A second click with both
                // enable flags true flips it from false to true, and the core receives
                // SingleSpeakerMode.
                if (m_currentDisplaymode == (int)cupola360_ControlCore.DisplayMode.ITEM_SPEAKTOR && 
                    m_enable_single_speaker_mode && 
                    m_enable_speaker_mode)
                {
                    // Inverts the single-speaker flag.
                    m_is_single_speaker_mode = m_is_single_speaker_mode ? false : true;
                }

                m_currentDisplaymode = (int)cupola360_ControlCore.DisplayMode.ITEM_SPEAKTOR;

                speaker_mode_layout();
                EnterFocusManaulMode(false);
                IVCCoreService_inst.EnableDrawRect(true);
                IVCCoreService_inst.DrawIgnoreRect(m_draw_ignore_rect);
                m_WindowCreator.EnterPIPMode(false);
                // Speaker mode is the only mode that turns the 180 move icon on; every other mode
                // handler turns it off.
                m_WindowCreator.Enable180MoveIcon(true);

                // The stored single-speaker flag, whether just toggled or kept, picks which of the
                // two speaker display modes the core receives.
                if (m_is_single_speaker_mode) IVCCoreService_inst.SetDisplaymode(DisplayMode.SingleSpeakerMode);
                else IVCCoreService_inst.SetDisplaymode(DisplayMode.SpeakerMode);
            }
        }

        /// <summary>
        /// Top-down mode. Along with 360 mode, it is the only mode that turns rectangle drawing
        /// off, and it makes no DrawIgnoreRect call.
        /// </summary>
        private void buttonTopdownMode_Click(object sender, System.EventArgs e)
        {
            if (m_currentDisplaymode != (int)cupola360_ControlCore.DisplayMode.ITEM_TOPDOWN)
            {
                if (m_rect_transforming) EndTransformRect();
                m_currentDisplaymode = (int)cupola360_ControlCore.DisplayMode.ITEM_TOPDOWN;
                HidePinOption(true);
                EnableAutoDetectButton();
                DisableNewDetectButtons();

                if (m_auto_detect_enabled && m_auto_detect_scan_timer.Enabled)
                {
                    m_auto_detect_face_scan_idx = 0;
                    pictureBoxFaceScan.Image = m_resource_loader.icon_face_scan_default;
                    m_auto_detect_scan_timer.Stop();
                }
                if (IVCCoreService_inst.GetOpenCLEnabled())
                {
                    panel1.Location = new Point(30, 50);
                    labelProjection.Visible = false;
                    buttonProjection.Visible = false;
                    pictureBoxFaceScan.Location = new Point(14, 69);
                    roundedButtonAutoDetect.Location = new Point(63, 66);
                    roundedButtonAutoTracking.Location = new Point(c_display_mode_panel_height_two_line_smaller, 66);
                    labelAutoDetect.Location = new Point(30, 74);
                    buttonAutoDetect.Location = new Point(223, 70);
                    pictureBoxLight.Location = new Point(5, 69);
                    pictureBoxAutoTracking.Location = new Point(30, 107);
                    labelAutoTracking.Location = new Point(57, 112);
                    buttonIgnoreArea.Location = new Point(31, 137);
                    pictureBoxShowProtectedArea.Location = new Point(184, 137);
                    labelShowProtectedArea.Location = new Point(211, 142);
                    panelToolsContent.Size = new Size(c_display_mode_panel_width, 174);
                }

                topdown_mode_layout();
                EnterFocusManaulMode(false);
                // EnterFocusManaulMode(false) may have just requested editing mode 0. This call
                // comes after it and runs even in edit-base mode, so the last editing mode
                // requested here is 4 in both cases; the two calls must stay in this order.
                m_WindowCreator.SetEditingMode(4, m_is_360_fov);
                IVCCoreService_inst.EnableDrawRect(false);
                m_WindowCreator.EnterPIPMode(false);
                m_WindowCreator.Enable180MoveIcon(false);
                IVCCoreService_inst.SetDisplaymode(DisplayMode.TopdownMode);
            }
        }

        /// <summary>
        /// 360 mode follows the same steps as top-down. It differs only in panorama_mode_layout and
        /// sending DisplayMode.PanoramaMode to the core.
        /// </summary>
        private void button360Mode_Click(object sender, System.EventArgs e)
        {
            if (m_currentDisplaymode != (int)cupola360_ControlCore.DisplayMode.ITEM_360)
            {
                if (m_rect_transforming) EndTransformRect();
                m_currentDisplaymode = (int)cupola360_ControlCore.DisplayMode.ITEM_360;
                HidePinOption(true);
                EnableAutoDetectButton();
                DisableNewDetectButtons();

                if (m_auto_detect_enabled && m_auto_detect_scan_timer.Enabled)
                {
                    m_auto_detect_face_scan_idx = 0;
                    pictureBoxFaceScan.Image = m_resource_loader.icon_face_scan_default;
                    m_auto_detect_scan_timer.Stop();
                }
                if (IVCCoreService_inst.GetOpenCLEnabled())
                {
                    panel1.Location = new Point(30, 50);
                    labelProjection.Visible = false;
                    buttonProjection.Visible = false;
                    pictureBoxFaceScan.Location = new Point(14, 69);
                    roundedButtonAutoDetect.Location = new Point(63, 66);
                    roundedButtonAutoTracking.Location = new Point(c_display_mode_panel_height_two_line_smaller, 66);
                    labelAutoDetect.Location = new Point(30, 74);
                    buttonAutoDetect.Location = new Point(223, 70);
                    pictureBoxLight.Location = new Point(5, 69);
                    pictureBoxAutoTracking.Location = new Point(30, 107);
                    labelAutoTracking.Location = new Point(57, 112);
                    buttonIgnoreArea.Location = new Point(31, 137);
                    pictureBoxShowProtectedArea.Location = new Point(184, 137);
                    labelShowProtectedArea.Location = new Point(211, 142);
                    panelToolsContent.Size = new Size(c_display_mode_panel_width, 174);
                }

                panorama_mode_layout();
                EnterFocusManaulMode(false);
                m_WindowCreator.SetEditingMode(4, m_is_360_fov);
                IVCCoreService_inst.EnableDrawRect(false);
                m_WindowCreator.EnterPIPMode(false);
                m_WindowCreator.Enable180MoveIcon(false);
                IVCCoreService_inst.SetDisplaymode(DisplayMode.PanoramaMode);
            }
        }

        /// <summary>
        /// Maps the flag to editing mode 2 for manual focus and 0 otherwise. m_is_manual_focus_mode
        /// is always updated, but the window creator is only told when edit-base mode is off;
        /// otherwise it keeps its current editing mode.
        /// </summary>
        private void EnterFocusManaulMode(bool enter)
        {
            int manual_mode = enter ? 2 : 0;
            m_is_manual_focus_mode = enter;
            if (!m_enter_edit_base_mode) m_WindowCreator.SetEditingMode(manual_mode, m_is_360_fov);
        }

        /// <summary>
        /// Hover look for a powerline button: filled with m_button_color and black text. The sender
        /// must be a RoundedButton, or the cast throws InvalidCastException.
        /// </summary>
        private void OnMouseEnterPowerlineButtons(object sender, EventArgs e)
        {
            RoundedButton.RoundedButton button = (RoundedButton.RoundedButton)sender;
            button.FlatAppearance.BorderColor = m_button_color;
            button.BackColor = m_button_color;
            button.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
        }

        /// <summary>
        /// On mouse leave, the hovered button gets the unselected look: transparent fill with grey
        /// (216,216,216) border and text.
        /// </summary>
        private void OnMouseLeavePowerlineButtons(object sender, EventArgs e)
        {
            RoundedButton.RoundedButton button = (RoundedButton.RoundedButton)sender;
            button.BackColor = System.Drawing.Color.Transparent;
            button.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(216, 216, 216);
            button.ForeColor = System.Drawing.Color.FromArgb(216, 216, 216);

            // make default ui effect apply
            if (m_currentFlickerSetting == (int)cupola360_ControlCore.FlickerLevel.FLICKER_AUTO)
            {
                // The reset above also hits the selected button when it is the one being left, so
                // the button matching m_currentFlickerSetting gets its colored border and text
                // back; its fill stays transparent.
                buttonAuto.FlatAppearance.BorderColor = m_button_color;
                buttonAuto.ForeColor = m_button_color;
            }
            else if (m_currentFlickerSetting == (int)cupola360_ControlCore.FlickerLevel.FLICKER_50HZ)
            {
                button50HZ.FlatAppearance.BorderColor = m_button_color;
                button50HZ.ForeColor = m_button_color;
            }
            else if (m_currentFlickerSetting == (int)cupola360_ControlCore.FlickerLevel.FLICKER_60HZ)
            {
                button60HZ.FlatAppearance.BorderColor = m_button_color;
                button60HZ.ForeColor = m_button_color;
            }
        }

        /// <summary>
        /// After a click, the pressed button keeps the filled look with black text until the mouse
        /// leaves it.
        /// </summary>
        private void OnMouseUpPowerlineButtons(object sender, EventArgs e)
        {
            RoundedButton.RoundedButton button = (RoundedButton.RoundedButton)sender;
            button.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            button.BackColor = m_button_color;
        }

        /// <summary>
        /// The Auto button is highlighted every time. The other two are greyed and the setting
        /// stored only when it actually changes. The device update still runs when Auto was already
        /// selected, so the value is saved and sent again.
        /// </summary>
        private void SetFlickerAuto()
        {
            buttonAuto.ForeColor = m_button_color;
            buttonAuto.FlatAppearance.BorderColor = m_button_color;
            if (m_currentFlickerSetting != (int)cupola360_ControlCore.FlickerLevel.FLICKER_AUTO)
            {
                m_currentFlickerSetting = (int)cupola360_ControlCore.FlickerLevel.FLICKER_AUTO;
                button50HZ.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(216, 216, 216);
                button50HZ.ForeColor = System.Drawing.Color.FromArgb(216, 216, 216);
                button60HZ.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(216, 216, 216);
                button60HZ.ForeColor = System.Drawing.Color.FromArgb(216, 216, 216);
            }

            set_powerline_level_to_device();
        }

        /// <summary>
        /// The current preset index is handed to ChangePresetItemToCustom before the flicker value
        /// changes. set_powerline_level_to_device later reads SelectedIndex again, so whatever that
        /// call does to the selection decides whether the custom preset entry is updated.
        /// </summary>
        private void OnMouseDownButtonAuto(object sender, MouseEventArgs e)
        {
            int current_preset_ui_index = customComboBoxPresets.SelectedIndex;
            ChangePresetItemToCustom(current_preset_ui_index);
            SetFlickerAuto();
        }


        /// <summary>
        /// Same as SetFlickerAuto for the 50 Hz button: it always highlights 50 Hz, and greys Auto
        /// and 60 Hz only on a change.
        /// </summary>
        private void SetFlicker50Hz()
        {
            button50HZ.ForeColor = m_button_color;
            button50HZ.FlatAppearance.BorderColor = m_button_color;
            if (m_currentFlickerSetting != (int)cupola360_ControlCore.FlickerLevel.FLICKER_50HZ)
            {
                m_currentFlickerSetting = (int)cupola360_ControlCore.FlickerLevel.FLICKER_50HZ;
                buttonAuto.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(216, 216, 216);
                buttonAuto.ForeColor = System.Drawing.Color.FromArgb(216, 216, 216);
                button60HZ.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(216, 216, 216);
                button60HZ.ForeColor = System.Drawing.Color.FromArgb(216, 216, 216);
            }

            set_powerline_level_to_device();
        }

        /// <summary>
        /// Mouse-down handler for 50 Hz; same order as the Auto handler, with the preset handled
        /// before the flicker value.
        /// </summary>
        private void OnMouseDownButton50Hz(object sender, MouseEventArgs e)
        {
            int current_preset_ui_index = customComboBoxPresets.SelectedIndex;
            ChangePresetItemToCustom(current_preset_ui_index);
            SetFlicker50Hz();
        }

        /// <summary>
        /// Same as SetFlickerAuto for the 60 Hz button: it always highlights 60 Hz, and greys Auto
        /// and 50 Hz only on a change.
        /// </summary>
        private void SetFlicker60Hz()
        {
            button60HZ.ForeColor = m_button_color;
            button60HZ.FlatAppearance.BorderColor = m_button_color;
            if (m_currentFlickerSetting != (int)cupola360_ControlCore.FlickerLevel.FLICKER_60HZ)
            {
                m_currentFlickerSetting = (int)cupola360_ControlCore.FlickerLevel.FLICKER_60HZ;
                buttonAuto.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(216, 216, 216);
                buttonAuto.ForeColor = System.Drawing.Color.FromArgb(216, 216, 216);
                button50HZ.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(216, 216, 216);
                button50HZ.ForeColor = System.Drawing.Color.FromArgb(216, 216, 216);
            }

            set_powerline_level_to_device();
        }

        /// <summary>
        /// Mouse-down handler for 60 Hz; same order as the Auto handler, with the preset handled
        /// before the flicker value.
        /// </summary>
        private void OnMouseDownButton60Hz(object sender, MouseEventArgs e)
        {
            int current_preset_ui_index = customComboBoxPresets.SelectedIndex;
            ChangePresetItemToCustom(current_preset_ui_index);
            SetFlicker60Hz();
        }

        private void set_powerline_level_to_device()
        {
            // The value is written into the preset list only when the custom preset is selected,
            // so the stored entries of the other presets are never changed here.
            if (customComboBoxPresets.SelectedIndex == m_preset_custom_id)
            {
                m_preset_list[m_preset_custom_id].flickr_level = m_currentFlickerSetting;
            }
            json_handler_inst.SetPresetsFlickerValue(m_currentFlickerSetting);

            // Each call starts a new thread for the OSC request, so the network call does not
            // block the UI thread. The threads are neither joined nor tracked.
            if (m_connected_to_LAN) // Communicate with Cupola360 module
            {
                // The thread reads m_currentFlickerSetting when it runs, not when it is created.
                // After quick successive clicks, several threads can therefore send the latest
                // value.
                Thread thread_set_flicker_level = new Thread(network_send_powerline_value);
                thread_set_flicker_level.Start();
            }
        }

        /// <summary>
        /// Runs on the worker thread; with no camera IP (null or empty), nothing is sent.
        /// </summary>
        private void network_send_powerline_value()
        {
            if (!string.IsNullOrEmpty(m_lan_camera_ip))
            {
                Osc_api_handler_inst.OSC_SetFlickerLevel(m_lan_camera_ip, m_currentFlickerSetting);
            }
        }

        /// <summary>
        /// Toggles the tools panel and swaps the arrow icon to match: icon_expand_more while the
        /// panel is hidden, icon_expand_less while it is shown.
        /// </summary>
        private void buttonLessTools_Click(object sender, EventArgs e)
        {
            if (panelToolsContent.Visible)
            {
                buttonLessTools.Image = m_resource_loader.icon_expand_more;
                panelToolsContent.Visible = false;
            }
            else
            {
                buttonLessTools.Image = m_resource_loader.icon_expand_less;
                panelToolsContent.Visible = true;
            }

            // Focus moves to the form itself. Invalidate(true) then repaints panelOptions together
            // with its child controls after the visibility change.
            this.Focus();
            panelOptions.Invalidate(true);
        }

        /// <summary>
        /// Same toggle as the tools panel, applied to the display-mode panel and its arrow button.
        /// </summary>
        private void buttonLessDiplay_Click(object sender, EventArgs e)
        {
            if (panelDisplaModeContent.Visible)
            {
                buttonLessDisplay.Image = m_resource_loader.icon_expand_more;
                panelDisplaModeContent.Visible = false;
            }
            else
            {
                buttonLessDisplay.Image = m_resource_loader.icon_expand_less;
                panelDisplaModeContent.Visible = true;
            }

            this.Focus();
            panelOptions.Invalidate(true);
        }

        /// <summary>
        /// Same toggle as the tools panel, applied to the effect panel and its arrow button.
        /// </summary>
        private void buttonLessEffect_Click(object sender, EventArgs e)
        {
            if (panelEffectContent.Visible)
            {
                buttonLessEffect.Image = m_resource_loader.icon_expand_more;
                panelEffectContent.Visible = false;
            }
            else
            {
                buttonLessEffect.Image = m_resource_loader.icon_expand_less;
                panelEffectContent.Visible = true;
            }

            this.Focus();
            panelOptions.Invalidate(true);
        }

        /// <summary>
        /// Flips auto detection and keeps the switch image, both menu checkboxes and the
        /// auto-tracking controls in step. Turning it off disables tracking in the core but leaves
        /// m_auto_detect_tracking_enabled unchanged, so turning detection back on re-enables
        /// tracking only if that flag is still set.
        /// </summary>
        public void DetectBody()
        {
            if (m_auto_detect_enabled)
            {
                buttonAutoDetect.Image = m_resource_loader.image_switch_off;
                detectBodyToolStripMenuItem.Image = m_resource_loader.icon_checkbox_off;
                detectBodyToolStripMenuItem1.Image = m_resource_loader.icon_checkbox_off;
                m_auto_detect_enabled = false;
                pictureBoxAutoTracking.Enabled = false;
                labelAutoTracking.Enabled = false;

                IVCCoreService_inst.DisableAutoDetectTracking();
            }
            else
            {
                buttonAutoDetect.Image = m_resource_loader.image_switch_on;
                detectBodyToolStripMenuItem.Image = m_resource_loader.icon_checkbox_on;
                detectBodyToolStripMenuItem1.Image = m_resource_loader.icon_checkbox_on;
                m_auto_detect_enabled = true;
                pictureBoxAutoTracking.Enabled = true;
                labelAutoTracking.Enabled = true;

                if (m_auto_detect_tracking_enabled)
                {
                    IVCCoreService_inst.EnableAutoDetectTracking();
                }
            }

            // After either branch, the window creator and the core both receive the new state; the
            // core also gets detect_interval.
            m_WindowCreator.IsAutoDetectOn(m_auto_detect_enabled);
            IVCCoreService_inst.EnableAutoDetect(m_auto_detect_enabled, detect_interval);
        }

        public void DetectOnce()
        {
            // BeginInvoke queues the animation delegate on the form's UI thread and returns at
            // once, so this can be called from another thread once the form's handle exists.
            this.BeginInvoke(delegate_start_auto_detect_face_animation);
        }

        private void network_send_EV_value()
        {
            if (!string.IsNullOrEmpty(m_lan_camera_ip))
            {
                // The cast applies to m_EV_value before the division, so the result keeps its
                // fraction: 150 gives 1.5 and -50 gives -0.5, where integer division would give 1
                // and 0.
                float ev_value = (float)m_EV_value / 100;
                Osc_api_handler_inst.OSC_SetEVValue(m_lan_camera_ip, ev_value);
            }
        }
    }
}
