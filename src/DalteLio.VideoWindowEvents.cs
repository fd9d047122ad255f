/*
 * Main-form handlers for video-core callbacks and for mouse and paint events from the main and sub
 * video windows. Core callbacks change the UI through BeginInvoke, which posts a delegate to the
 * form's thread and returns at once. InitFocusModeParam sets m_first_frame_arrived, and until then
 * every mouse handler ignores input. A right-click on the sub window stores the hit rect in static
 * fields, and the context-menu click handlers act on that stored rect.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Security.Principal;
using Microsoft.Win32;

namespace DalteLio
{
    public partial class DalteLio : Form
    {
        /// <summary>
        /// Delegate shapes used to post calls with arguments onto the form's thread through
        /// BeginInvoke.
        /// </summary>
        private delegate void delegate_with_int_val(int value);
        public delegate void delegate_();
        public delegate void delegate_with_float(float value);
        public delegate void delegate_with_bool(bool enable);
        public delegate void delegate_with_two_int_val(int value1, int value2);
        public delegate void delegate_with_long(long value);

        public void RectsGotChanged() {
        }

        /// <summary>
        /// In manual focus mode only the new detect layout reacts, stopping the face animation when
        /// tracking is off; in other modes the old layout starts the light animation and the new
        /// layout stops the face animation when tracking is off.
        /// </summary>
        public void OnAutoDetectDone()
        {
            if (m_currentDisplaymode == (int)cupola360_ControlCore.DisplayMode.ITEM_FOCUS_MANUAL)
            {
                if (m_new_detect_layout)
                {
                    if (!m_auto_detect_tracking_enabled)
                    {
                        this.BeginInvoke(delegate_stop_auto_detect_face_animation);
                    }
                }
            }
            else
            {
                if (!m_new_detect_layout)
                {
                    this.BeginInvoke(delegate_start_auto_detect_light_animation);
                }
                else
                {
                    if (!m_auto_detect_tracking_enabled)
                    {
                        this.BeginInvoke(delegate_stop_auto_detect_face_animation);
                    }

                }
            }
        }

        public void InitFocusModeParam() {
            // Set before the rects are placed, which opens the mouse handlers below to input.
            m_first_frame_arrived = true;
            IVCCoreService_inst.GetCurrentVideoWidthHeight(ref m_actual_width, ref m_actual_height);
            float manual_focus_l = 0;
            float manual_focus_t = 0;
            float manual_focus_r = 0;
            float manual_focus_b = 0;
            float present_rect_l = 0;
            float present_rect_t = 0;
            float present_rect_r = 0;
            float present_rect_b = 0;
            int value1 = 0;
            int value2 = 0;
            int value3 = 0;
            int value4 = 0;

            // The eight values are the manual focus rect's corners clockwise from the top-left,
            // so present_rect_b here is its bottom-left y, the bottom of the rect.
            json_handler_inst.GetManualFocusRect(0, ref manual_focus_l, ref manual_focus_t, ref manual_focus_r, ref manual_focus_b, ref present_rect_l, ref present_rect_t, ref present_rect_r, ref present_rect_b);

            //these 4 values are passed to IVCCoreService_inst for init places of new rect.
            //we want not to change the center position of original rect.
            value1 = (int)(manual_focus_l * m_actual_width);
            // The rect's corners arrive as fractions of the frame; multiplying by the actual size
            // gives pixels, and value4 uses the bottom-left y read into present_rect_b.
            value2 = (int)(manual_focus_t * m_actual_height);
            value3 = (int)((manual_focus_r - manual_focus_l) * m_actual_width);
            value4 = (int)((present_rect_b - manual_focus_t) * m_actual_height);
            if (value4 >= m_actual_height)
            {
                //== m_actual_height also has the same result.
                value4 = m_actual_height;
            }

            double circle_pos_x = value1 + 0.5 * value3;
            double circle_pos_y = value2 + 0.5 * value4;
            // The height is replaced by a 16:9 height taken from the width, and the position is
            // recentred on the saved centre. Example on 1920x1080 with l=0.25, t=0.25, r=0.75,
            // bottom=1.0: 480,270,960,810 becomes 480,405,960,540.
            value4 = (int)((value3 / 16.0f) * 9.0f);
            value1 = (int)(circle_pos_x - 0.5 * value3);
            value2 = (int)(circle_pos_y - 0.5 * value4);
            // The far edge is first shifted back inside the frame, the near edge is then pinned at
            // 0, and the size is finally capped at the frame size.
            if (value1 + value3 > m_actual_width) {
                value1 = (int)(m_actual_width - value3);
            }
            if (value1 < 0) {
                value1 = 0;
            }
            if (value3 > m_actual_width) {
                value3 = m_actual_width;
            }
            if (value2 + value4 > m_actual_height) {
                value2 = m_actual_height - value4;
            }
            if (value2 < 0) {
                value2 = 0;
            }
            if (value4 > m_actual_height) {
                value4 = m_actual_height;
            }

            IVCCoreService_inst.SetManualFocusRectInitPlace(value1, value2, value3, value4);

            json_handler_inst.GetPresentRect(0, ref manual_focus_l, ref manual_focus_t, ref manual_focus_r, ref manual_focus_b, ref present_rect_l, ref present_rect_t, ref present_rect_r, ref present_rect_b);

            //these 4 values are passed to IVCCoreService_inst for init places of new rect.
            //we want not to change the center position of original rect.
            value1 = (int)(manual_focus_l * m_actual_width);
            value2 = (int)(manual_focus_t * m_actual_height);
            value3 = (int)((manual_focus_r - manual_focus_l) * m_actual_width);
            value4 = (int)((present_rect_b - manual_focus_t) * m_actual_height);
            if (value4 >= m_actual_height) {
                //== m_actual_height also has the same result.
                value4 = m_actual_height;
            }

            double pip_circle_pos_x = value1 + 0.5 * value3;
            circle_pos_y = value2 + 0.5 * value4;
            // The same 16:9 reshaping and clamping, applied to the present rect.
            value4 = (int)((value3 / 16.0f) * 9.0f);
            value1 = (int)(pip_circle_pos_x - 0.5 * value3);
            value2 = (int)(circle_pos_y - 0.5 * value4);
            if (value1 + value3 > m_actual_width) {
                value1 = (int)(m_actual_width - value3);
            }
            if (value1 < 0) {
                value1 = 0;
            }
            if (value3 > m_actual_width) {
                value3 = m_actual_width;
            }
            if (value2 + value4 > m_actual_height) {
                value2 = m_actual_height - value4;
            }
            if (value2 < 0) {
                value2 = 0;
            }
            if (value4 > m_actual_height) {
                value4 = m_actual_height;
            }
            
            IVCCoreService_inst.SetPresentRectInitPlace(value1, value2, value3, value4);

            // The multi-present rect starts out covering the whole frame.
            IVCCoreService_inst.SetMultiPresentRectInitPlace(0, 0, m_actual_width, m_actual_height);
            
            float base_position_l = 0.0f;
            float base_position_t = 0.0f;
            int panorama_type = 2;
            bool mirror = false;

            float video_aspect_ratio = ((float)m_actual_width / (float)m_actual_height);
            m_render_video_width = panelMainMiddle.Width;
            // The render height keeps the video's aspect ratio at the panel's width; a 1920x1080
            // video in a 960-wide panel gives 540 and an m_video_ratio of 0.5.
            m_render_video_height = (int)(m_render_video_width / video_aspect_ratio);

            m_video_ratio = (float)m_render_video_width / (float)m_actual_width;
            // With base_position_l at 0 the offset first equals the full width, and the check
            // below folds that to 0, so a full-width shift counts as no shift.
            m_current_base_position_offset = m_actual_width - (int)(base_position_l * m_actual_width);
            if (m_current_base_position_offset == m_actual_width) {
                m_current_base_position_offset = 0;
            }
            IVCCoreService_inst.SetNewBasePositionOffset(m_current_base_position_offset);

            // Because m_video_ratio cancels, this reduces to the actual width divided by the panel
            // width. It converts the video-pixel offset into panel pixels, negated without the
            // mirror as OnEditBasePositionValueChanged reads it.
            float ratio = (float)((m_actual_width * m_video_ratio) * (1d / m_video_ratio)) / panelMainMiddle.Width;
            m_WindowCreator.SetCurrectBasePositionOffset((int)(m_current_base_position_offset / ratio) * (m_enable_mirror ? 1 : -1));
            

            m_is_360_fov = IVCCoreService_inst.GetIs360FOV();
            // Force-enable is checked before force-disable, and the core's answer is asked for
            // only when neither flag is set.
            if (m_force_enable_doa)
            {
                m_beamforming_available = true;
            }
            else if (m_force_disable_doa)
            {
                m_beamforming_available = false;
            }
            else
            {
                m_beamforming_available = IVCCoreService_inst.IsBeamformingAvailable();
            }
            m_is_vfov_adjustable = IVCCoreService_inst.GetIsVerticalFOVAdjustable();

            // A 360 field of view shows the base-position button and takes precedence over the 180
            // vertical-FOV button.
            if (m_is_360_fov) {
                DebugPrint("call delegate_show_base_position_button");
                this.BeginInvoke(delegate_show_base_position_button, panorama_type);
            }
            else if (m_is_vfov_adjustable) {
                DebugPrint("call delegate_show_fov_button_for_180");
                this.BeginInvoke(delegate_show_fov_button_for_180, panorama_type);
            }
            this.BeginInvoke(delegate_enable_mirror, mirror);
            if (m_beamforming_available) {
                IVCCoreService_inst.EnableBeamforming(true);
            }
            // These posts run on the form's thread in the order they are queued, so the edit
            // window is shown before the display mode is updated and set.
            this.BeginInvoke(delegate_show_edit_video_window, base_position_t);
            
            this.BeginInvoke(delegate_update_display_mode);

            this.BeginInvoke(delegate_set_init_display_mode);
            this.BeginInvoke(delegate_default_large_navigator);

            int selected_record_ROIs = json_handler_inst.GetSelectedRecordROIs();
            // A result of zero skips restoring ROI records.
            if (selected_record_ROIs != 0) {
                this.BeginInvoke(delegate_set_roi_records, selected_record_ROIs);
            }
        }

        public void OnUVCCameraErrorOccur() {
            this.BeginInvoke(delegate_UVCEntry, 3);
        }

        public void ChangeUIStateWithHWStatus(bool running) {
            if (running) {
                DebugPrint("EnterSimpleUI");
                this.BeginInvoke(delegate_enter_simple_UI);
            }
            else {
                DebugPrint("LeaveSimpleUI");
                this.BeginInvoke(delegate_leave_simple_UI);
            }
        }

        public void ShowProtectedAreaCheckbox(bool show) {
            this.BeginInvoke(delegate_show_protected_area_box, show);
        }

        public void OnMainWindowPaint() {
            IVCCoreService_inst.DisplayWindowRepaint();
        }

        public void OnMainWindowResize() {
            IVCCoreService_inst.DisplayWindowResize();
        }

        public void OnMainWindowMouseLDown(int x, int y) {
            // Input that arrives before InitFocusModeParam has run is dropped, and the same holds
            // in every mouse handler below.
            if (!m_first_frame_arrived) {
                return;
            }
            IVCCoreService_inst.DisplayWindowMouseLDown(x, y);
        }

        public void OnMainWindowMouseMove(int x, int y) {
            if (!m_first_frame_arrived) {
                return;
            }
            IVCCoreService_inst.DisplayWindowMouseMove(x, y);
        }

        public void OnMainWindowMouseLUp(int x, int y) {
            if (!m_first_frame_arrived) {
                return;
            }
            IVCCoreService_inst.DisplayWindowMouseLUp(x, y);
        }

        public void OnMainWindowMouseRDown(int x, int y) {
            if (!m_first_frame_arrived) {
                return;
            }
            // The menu is placed relative to the form, so panelMain's top is added to y while x is
            // used as given.
            int panelMainY = panelMain.Location.Y;

            globalContextMenu.Show(this, new Point(x, y + panelMainY));
        }

        public void OnSubWindowPaint() {
            IVCCoreService_inst.EditWindowRepaint();
        }

        public void OnSubWindowResize() {
            IVCCoreService_inst.EditWindowResize();
        }

        public void OnSubWindowMouseLDown(int x, int y) {
            if (!m_first_frame_arrived) {
                return;
            }
            IVCCoreService_inst.EditWindowMouseLDown(x, y);
        }

        public void OnSubWindowMouseMove(int x, int y) {
            if (!m_first_frame_arrived) {
                return;
            }
            IVCCoreService_inst.EditWindowMouseMove(x, y);
        }

        public void OnSubWindowMouseLUp(int x, int y) {
            if (!m_first_frame_arrived) {
                return;
            }
            IVCCoreService_inst.EditWindowMouseLUp(x, y);
        }

        /// <summary>
        /// These fields hold the rect found by the last right-click on the sub window; the menu
        /// click handlers and StartTransform read or set them, and being static they are shared by
        /// all instances.
        /// </summary>
        static bool found_rect_is_tracked = false;
        static bool found_rect_is_detect = false;
        static int found_rect_idx = 0;

        public void OnSubWindowMouseRDown(int x, int y, bool to_find) {
            if (!m_first_frame_arrived) {
                return;
            }
            bool found_rect = false;
            bool is_pinned = false;
            // Only the menu position is moved by m_context_menu_offset; the hit test uses the
            // unshifted y.
            int y2 = y + m_context_menu_offset;
            if (to_find) {
                // When to_find is false no hit test runs, the global menu is shown, and the static
                // fields keep the previous hit.
                found_rect = FindRectOnSubWindow(x, y, ref found_rect_is_tracked, ref found_rect_is_detect, ref found_rect_idx);
            }
            if (found_rect) {
                // Any running transform ends before a new one starts, and only untracked rects
                // begin transforming.
                EndTransformRect();
                if (!found_rect_is_tracked) {
                    //only ROI is transformable
                    StartTransformRect(found_rect_is_tracked, found_rect_idx);
                }
                is_pinned = IVCCoreService_inst.IsRectPinned(found_rect_idx);
                
                // In edit-base mode no menu is shown at all; in edit-ignore mode the rect menu
                // appears without its items being updated.
                if (!m_enter_edit_base_mode) {
                    if (!m_enter_edit_ignore_mode) {
                        // Auto-tracking and delete are hidden for a rect that is both detected and
                        // tracked while auto detect tracking is on.
                        if ((m_auto_detect_tracking_enabled) && (found_rect_is_detect) && (found_rect_is_tracked)) {
                            autoTrackingToolStripMenuItem.Visible = false;
                            deleteToolStripMenuItem.Visible = false;
                        }
                        else {
                            autoTrackingToolStripMenuItem.Visible = true;
                            deleteToolStripMenuItem.Visible = true;
                        }
                        if (found_rect_is_tracked) {
                            autoTrackingToolStripMenuItem.Image = m_resource_loader.icon_checkbox_on;
                        }
                        else {
                            autoTrackingToolStripMenuItem.Image = m_resource_loader.icon_checkbox_off;
                        }
                        if (is_pinned) {
                            pinToolStripMenuItem.Image = m_resource_loader.icon_checkbox_on;
                        }
                        else {
                            pinToolStripMenuItem.Image = m_resource_loader.icon_checkbox_off;
                        }
                    }
                    rectContextMenu.Show(this, new Point(x, y2));
                }
            }
            else {
                // Mode 3 is the mode StartTransform sets; a right-click on empty space ends the
                // transform and returns the editor to mode 0.
                if (m_WindowCreator.GetEditngMode() == 3) {
                    EndTransformRect();
                    m_WindowCreator.SetEditingMode(0, m_is_360_fov);
                }
                globalContextMenu.Show(this, new Point(x, y2));
            }
        }

        public bool FindRectOnSubWindow(int x, int y, ref bool is_tracked, ref bool is_detect, ref int rect_idx) {
            if (!m_first_frame_arrived) {
                return false;
            }
            // Top-down and 360 display modes never report a hit; in other modes the core fills the
            // three ref values.
            if ((m_currentDisplaymode == (int)cupola360_ControlCore.DisplayMode.ITEM_TOPDOWN) || (m_currentDisplaymode == (int)cupola360_ControlCore.DisplayMode.ITEM_360)) {
                return false;
            }

            return IVCCoreService_inst.EditWindowMouseRDown(x, y, ref is_tracked, ref is_detect, ref rect_idx);
        }

        public void StartTransform(bool is_tracking, int rect_id) {
            // Storing the id makes the later pin, delete and tracking actions target this rect.
            found_rect_idx = rect_id;
            EndTransformRect();
            StartTransformRect(is_tracking, rect_id);
            m_WindowCreator.SetEditingMode(3, m_is_360_fov);
        }

        private void autoTrackingToolStripMenuItem_Click(object sender, EventArgs e) {
            // Transform mode is left first, then the rect's current tracked state is passed to the
            // core together with its index.
            if (m_WindowCreator.GetEditngMode() == 3) {
                EndTransformRect();
                m_WindowCreator.SetEditingMode(0, m_is_360_fov);
            }
            ChangeRectTrackingProp(found_rect_is_tracked, found_rect_idx);
        }

        private void pinToolStripMenuItem_Click(object sender, EventArgs e) {
            PinRect(found_rect_idx);
        }

        private void transformToolStripMenuItem_Click(object sender, EventArgs e) {
            StartTransform(found_rect_is_tracked, found_rect_idx);
        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e) {
            if (m_WindowCreator.GetEditngMode() == 3) {
                EndTransformRect();
                m_WindowCreator.SetEditingMode(0, m_is_360_fov);
            }
            DeleteRect(found_rect_is_tracked, found_rect_idx);
        }

        private void detectBodyToolStripMenuItem_Click(object sender, EventArgs e) {
            if (!m_new_detect_layout) {
                DetectBody();
            }
            else {
                roundedButtonAutoDetect_Click(sender, e);
            }
        }

        private void toolStripMenuItemProtectarea_Click(object sender, EventArgs e) {
            if (m_WindowCreator.GetEditngMode() == 3) {
                EndTransformRect();
            }

            // The rect is registered as a protected area first and then removed from the rect
            // list.
            IVCCoreService_inst.SetRectAsProtectArea(found_rect_idx);
            DeleteRect(found_rect_is_tracked, found_rect_idx);
        }
        
        private void autoTrackingToolStripMenuItem1_Click(object sender, EventArgs e) {
            roundedButtonAutoTracking_Click(sender, e);

            // The flag is read after the button handler has run, so the colours follow whatever
            // state that handler left.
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

        private void removeAllROIsToolStripMenuItem_Click(object sender, EventArgs e) {
            ClearAllRects();
        }

        /// <summary>
        /// These wrappers forward straight to the core service, which owns the rect list and
        /// resolves each index.
        /// </summary>
        public void ChangeRectTrackingProp(bool is_tracked, int idx) {
            IVCCoreService_inst.ChangeRectTracked(is_tracked, idx);
        }

        public void PinRect(int idx) {
            IVCCoreService_inst.PinRect(idx);
        }

        public void DeleteRect(bool is_tracked, int idx) {
            IVCCoreService_inst.RemoveRect(is_tracked, idx);
        }

        public void ClearAllRects() {
            IVCCoreService_inst.ClearAllRects();
        }

        public bool IsPIPModePresenter(int idx) {
            return IVCCoreService_inst.IsRectFocusedInPIPMode(idx);
        }
    }
}
