/*
 * Saves and restores room configurations, each holding ROI and ignore-zone rectangles, a base
 * position, FOV, mirror, crop offset, display mode and preset, in record slots 1 to 3 kept by
 * json_handler_inst. ShowSaveROI loads the stored snapshot and shifts it horizontally by the
 * core's base position offset. It draws the live rectangles on a preview, and after the user
 * confirms it writes normalized coordinates to the selected slot along with a per-slot snapshot
 * image. ApplyROISets reads the selected slot back and resets mirror, rectangles and offset before
 * replaying the record, largely by invoking the same click handlers the UI buttons use.
 * SetInitRoiRecords must set the slot index before ApplyROISets runs, and ApplyROISets does
 * nothing until the first frame has arrived. The remaining handlers open the about, load and
 * language dialogs and toggle yellow-rect projection.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DalteLio
{
    public partial class DalteLio : Form
    {
        #region SaveROIsFunctions

        /// <summary>
        /// Builds a preview from snapshot.jpg that is shifted to match the current base position
        /// and overlaid with the manual, ignore and fixed rectangles. On OK it stores the
        /// normalized rectangles in the selected record slot and saves the shifted, unmarked
        /// snapshot as saved_snapshotN.jpg in the same folder.
        /// </summary>
        private void ShowSaveROI()
        {
            // These lists collect the normalized corner points later handed to the JSON record;
            // they stay empty in manual focus mode.
            List<JSONHandler.Rect_points> roi_list = new List<JSONHandler.Rect_points>();
            List<JSONHandler.Rect_points> ignore_roi_list = new List<JSONHandler.Rect_points>();

            Bitmap org_image;
            Image image;

            string data = "";
            string filename = "";

            // The folder is the ApplicationData subfolder named after the assembly when the custom
            // config file exists. Otherwise it is the Personal subfolder of the same name, but
            // only when that directory exists; if not, data keeps its initial value.
            if (File.Exists(custom_config_path))
            {
                data = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + Path.DirectorySeparatorChar
                    + typeof(Program).Assembly.GetName().Name + Path.DirectorySeparatorChar;

            }
            else
            {
                if (Directory.Exists(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) +
                    "\\" + typeof(Program).Assembly.GetName().Name + "\\"))
                {
                    data = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + Path.DirectorySeparatorChar
                    + typeof(Program).Assembly.GetName().Name + Path.DirectorySeparatorChar;
                }
            }

            // snapshot.jpg in the chosen folder is the source image; without it only a debug
            // message is printed.
            filename = data + "snapshot.jpg";

            if (File.Exists(filename))
            {
                // The pixels are copied into a new Bitmap so the file lock that a path-built
                // Bitmap holds ends with the using block.
                using (var bmpTemp = new Bitmap(filename))
                {
                    org_image = new Bitmap(bmpTemp);
                }

                // A nonzero offset from the core means the view has been rotated horizontally, and
                // the snapshot is rotated the same way before anything is drawn on it.
                int current_base_position_offset = IVCCoreService_inst.GetNewBasePositionOffset();

                if (current_base_position_offset != 0)
                {
                    // The core offset o becomes width - o. The left piece is then columns [0, o)
                    // and the right piece is [o, width), so column o moves to x = 0. Example:
                    // width 1920 and o = 480 give 1440; columns 0-479 are drawn at x = 1440 and
                    // columns 480-1919 at x = 0.
                    current_base_position_offset = m_actual_width - current_base_position_offset;

                    Bitmap tempBitmap;

                    // A second copy is read from the file so the clones below are not cut from
                    // org_image, which is disposed and replaced at the end of this block.
                    using (var bmpTemp = new Bitmap(filename))
                    {
                        tempBitmap = new Bitmap(bmpTemp);
                    }

                    // Both crop rectangles use org_image.Width, so the split assumes the snapshot
                    // is m_actual_width pixels wide, the same width the offset was computed
                    // against.
                    Bitmap bitmap_left = tempBitmap.Clone(new Rectangle(0, 0, org_image.Width - current_base_position_offset, org_image.Height), org_image.PixelFormat);
                    Bitmap bitmap_right = tempBitmap.Clone(new Rectangle(org_image.Width - current_base_position_offset, 0, current_base_position_offset, org_image.Height), org_image.PixelFormat);

                    Bitmap bitmap = new Bitmap(org_image.Width, org_image.Height);

                    Graphics g = Graphics.FromImage(bitmap);
                    // The left piece goes to the right side and the right piece to x = 0, which
                    // produces the horizontal rotation.
                    g.DrawImage(bitmap_left, current_base_position_offset, 0, bitmap_left.Width, bitmap_left.Height);
                    g.DrawImage(bitmap_right, 0, 0, bitmap_right.Width, bitmap_right.Height);
                    g.Dispose();
                    bitmap_left.Dispose();
                    bitmap_right.Dispose();
                    tempBitmap.Dispose();
                    // From here on, org_image holds the rotated snapshot; it is the image saved on
                    // OK and the source of the drawing clone.
                    org_image.Dispose();

                    org_image = bitmap;
                }

                // Overlays are drawn on this clone only, so org_image stays free of rectangles and
                // mirroring.
                image = (Image)org_image.Clone();

                // In manual focus mode the manual rectangles and ignore zones are neither drawn
                // nor recorded, so both lists go to the record empty.
                if (m_currentDisplaymode != (int)cupola360_ControlCore.DisplayMode.ITEM_FOCUS_MANUAL)
                {
                    //draw current ROIs start
                    int current_manual_rect_cnt = IVCCoreService_inst.GetRectsCount();

                    // Only rectangles for which GetRectParam returns true are drawn and added to
                    // roi_list.
                    for (int ii = 0; ii < current_manual_rect_cnt; ii++)
                    {
                        int orig_x_start = 0;
                        int orig_y_start = 0;
                        int orig_x_width = 0;
                        int orig_y_height = 0;

                        if (IVCCoreService_inst.GetRectParam(ii, ref orig_x_start, ref orig_y_start, ref orig_x_width, ref orig_y_height))
                        {
                            // Rectangles are shifted by the same amount as the snapshot so they
                            // line up with it. With a 360 FOV an x past the right edge wraps
                            // around; otherwise the rectangle is pinned to the right edge.
                            // Example: width 1920, shift 1440 and x 600 give 2040, which wraps to
                            // 120, or becomes 1920 - width when the FOV is not 360.
                            orig_x_start += current_base_position_offset;
                            if (orig_x_start >= m_actual_width)
                            {
                                if (m_is_360_fov)
                                {
                                    orig_x_start %= m_actual_width;
                                }
                                else
                                {
                                    orig_x_start = (m_actual_width - (orig_x_width));
                                }
                            }

                            // A negative x wraps by adding the width with a 360 FOV and is clamped
                            // to 0 otherwise.
                            if (orig_x_start < 0)
                            {
                                if (m_is_360_fov)
                                {
                                    orig_x_start += m_actual_width;
                                }
                                else
                                {
                                    orig_x_start = 0;
                                }
                            }

                            // The outline is 30 pixels wide. A rectangle that still reaches past
                            // the right edge after wrapping is drawn in two parts by DrawLineInt.
                            DrawLineInt(ref image, orig_x_start, orig_y_start, orig_x_width, orig_y_height, 30, m_button_color);

                            // The corners are stored clockwise from the top-left, with x as a
                            // fraction of m_actual_width and y as a fraction of m_actual_height.
                            // x2 can exceed 1.0 for a wrapped rectangle. Example: x 1800, width
                            // 240 on 1920 gives x1 0.9375 and x2 1.0625.
                            JSONHandler.Rect_points tmp_rect_points = new JSONHandler.Rect_points();
                            tmp_rect_points.x1 = ((float)orig_x_start / (float)m_actual_width);
                            tmp_rect_points.y1 = orig_y_start / (float)m_actual_height;
                            tmp_rect_points.x2 = ((float)(orig_x_start + orig_x_width) / (float)m_actual_width);
                            tmp_rect_points.y2 = tmp_rect_points.y1;
                            tmp_rect_points.x3 = tmp_rect_points.x2;
                            tmp_rect_points.y3 = ((float)(orig_y_start + orig_y_height) / (float)m_actual_height);
                            tmp_rect_points.x4 = tmp_rect_points.x1;
                            tmp_rect_points.y4 = tmp_rect_points.y3;
                            roi_list.Add(tmp_rect_points);
                        }
                    }
                    //draw current ROIs end

                    //draw current ignore zone start
                    int current_ignore_zone_rect_cnt = IVCCoreService_inst.GetIgnoreRectsCount();

                    // Ignore zones go through the same shift, wrap and normalization as the manual
                    // rectangles, but use their own color and list.
                    for (int ii = 0; ii < current_ignore_zone_rect_cnt; ii++)
                    {
                        int orig_x_start = 0;
                        int orig_y_start = 0;
                        int orig_x_width = 0;
                        int orig_y_height = 0;

                        // Only ignore rectangles for which GetIgnoreRectParam returns true are
                        // drawn and recorded.
                        if (IVCCoreService_inst.GetIgnoreRectParam(ii, ref orig_x_start, ref orig_y_start, ref orig_x_width, ref orig_y_height))
                        {
                            orig_x_start += current_base_position_offset;

                            if (orig_x_start >= m_actual_width)
                            {
                                if (m_is_360_fov)
                                {
                                    orig_x_start %= m_actual_width;
                                }
                                else
                                {
                                    orig_x_start = (m_actual_width - (orig_x_width));
                                }
                            }

                            if (orig_x_start < 0)
                            {
                                if (m_is_360_fov)
                                {
                                    orig_x_start += m_actual_width;
                                }
                                else
                                {
                                    orig_x_start = 0;
                                }
                            }

                            DrawLineInt(ref image, orig_x_start, orig_y_start, orig_x_width, orig_y_height, 30, m_ignore_area_color);

                            JSONHandler.Rect_points tmp_rect_points = new JSONHandler.Rect_points();
                            tmp_rect_points.x1 = ((float)orig_x_start / (float)m_actual_width);
                            tmp_rect_points.y1 = orig_y_start / (float)m_actual_height;
                            tmp_rect_points.x2 = ((float)(orig_x_start + orig_x_width) / (float)m_actual_width);
                            tmp_rect_points.y2 = tmp_rect_points.y1;
                            tmp_rect_points.x3 = tmp_rect_points.x2;
                            tmp_rect_points.y3 = ((float)(orig_y_start + orig_y_height) / (float)m_actual_height);
                            tmp_rect_points.x4 = tmp_rect_points.x1;
                            tmp_rect_points.y4 = tmp_rect_points.y3;
                            ignore_roi_list.Add(tmp_rect_points);
                        }
                    }

                    //draw current ignore zone end
                }

                //draw fixed rect start
                if (m_currentDisplaymode == (int)cupola360_ControlCore.DisplayMode.ITEM_FOCUS_MANUAL || m_currentDisplaymode == (int)cupola360_ControlCore.DisplayMode.ITEM_PIP)
                {
                    // The fixed rectangle is drawn only in manual focus and PIP modes. It is not
                    // added to any list, so this method does not save it.
                    int fixed_x_start = 0;
                    int fixed_y_start = 0;
                    int fixed_x_width = 0;
                    int fixed_y_height = 0;
                    
                    IVCCoreService_inst.GetFocusModeManualRect(ref fixed_x_start, ref fixed_y_start, ref fixed_x_width, ref fixed_y_height);

                    int draw_x_start = fixed_x_start;

                    // With mirroring on, the fixed rectangle is drawn at its mirrored x so the
                    // flip below carries it back to where the core has it. Example: width 1920, x
                    // 100 and width 400 are drawn at 1420, which lands near x 100 after the flip.
                    if (m_enable_mirror)
                    {
                        draw_x_start = m_actual_width - draw_x_start - fixed_x_width;
                    }

                    // The fixed rectangle is drawn at its raw x, without the base position shift
                    // applied to the other rectangles.
                    DrawLineInt(ref image, draw_x_start, fixed_y_start, fixed_x_width, fixed_y_height, 30, m_fix_rect_color);
                }
                //draw fixed rect end

                if (m_enable_mirror)
                {
                    // Only the preview is flipped, including the manual and ignore overlays; the
                    // saved org_image is never mirrored.
                    image.RotateFlip(RotateFlipType.RotateNoneFlipX);
                }

                // The dialog receives the localized captions, the three record labels, the font,
                // the preview image and the close-box icons.
                FormSaveROIs formSaveROIs = new FormSaveROIs(m_localized_strings.menu_edit_save_roi, m_localized_strings.button_save_name, m_localized_strings.menu_configuration_save_desc
                                    , m_localized_strings.menu_configuration_record1, m_localized_strings.menu_configuration_record2, m_localized_strings.menu_configuration_record3, m_localized_strings.font_style
                                    , image, m_resource_loader.icon_close_box_normal, m_resource_loader.icon_close_box_focus);

                // The dialog is centered on this form's current center point.
                formSaveROIs.SetParentFormCenter(Location.X + this.Width / 2, Location.Y + this.Height / 2);

                // The record is written and the snapshot saved only when the dialog returns OK; on
                // any other result the images are just disposed.
                if (formSaveROIs.ShowDialog(this) == DialogResult.OK)
                {
                    // For a non-360 FOV the vertical crop offset is stored as a fraction of the
                    // free travel, height - width/6. Example: width 1920 gives a crop of 320; with
                    // height 960 and offset 320 the fraction is 320/640 = 0.5. An offset of 0 or
                    // less stores 0, and a 360 FOV stores 0.5. ApplyROISets reverses this.
                    int crop_height = m_actual_width / 6;

                    float crop_y_offset = 0.5f;

                    if (!m_is_360_fov)
                    {
                        if (m_180_crop_y_offset > 0)
                        {
                            crop_y_offset = (float)m_180_crop_y_offset / (m_actual_height - crop_height);
                        }
                        else
                        {
                            crop_y_offset = 0.0f;
                        }
                    }

                    // The slot number selects both the JSON setter and the snapshot file name. For
                    // a value other than 1 to 3, no record is written, but a snapshot is still
                    // saved under that number.
                    int current_ROI_selected = json_handler_inst.GetSelectedRecordROIs();

                    switch (current_ROI_selected)
                    {
                        case 1:
                            {
                                // The base position is stored as shifted offset / width. Example:
                                // core offset 480 on width 1920 was turned into 1440, which stores
                                // 0.75; ApplyROISets turns 0.75 back into 1920 - 1440 = 480. An
                                // unrotated view stores 0.
                                json_handler_inst.SetRecordRect1List(roi_list, ignore_roi_list, (((float)current_base_position_offset / (float)m_actual_width))
                                    , m_current_FOV_setting, m_enable_mirror, crop_y_offset, m_currentDisplaymode, m_yellow_rect_do_project, customComboBoxPresets.SelectedIndex, m_auto_detect_tracking_enabled);
                            }
                            break;
                        case 2:
                            {
                                json_handler_inst.SetRecordRect2List(roi_list, ignore_roi_list, (((float)current_base_position_offset / (float)m_actual_width))
                                    , m_current_FOV_setting, m_enable_mirror, crop_y_offset, m_currentDisplaymode, m_yellow_rect_do_project, customComboBoxPresets.SelectedIndex, m_auto_detect_tracking_enabled);
                            }
                            break;
                        case 3:
                            {
                                json_handler_inst.SetRecordRect3List(roi_list, ignore_roi_list, (((float)current_base_position_offset / (float)m_actual_width))
                                    , m_current_FOV_setting, m_enable_mirror, crop_y_offset, m_currentDisplaymode, m_yellow_rect_do_project, customComboBoxPresets.SelectedIndex, m_auto_detect_tracking_enabled);
                            }
                            break;
                    }

                    // Each slot has its own snapshot file next to snapshot.jpg, and any existing
                    // file for the slot is deleted before the new save.
                    string path = data + "saved_snapshot" + current_ROI_selected.ToString() + ".jpg";

                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }

                    // The saved image is the rotated snapshot without overlays or mirroring.
                    org_image.Save(path);

                }
                // The dialog and both images are disposed whether or not the user confirmed.
                formSaveROIs.Dispose();
                image.Dispose();
                org_image.Dispose();

            }
            else
            {
                // With no snapshot file, no dialog is shown and nothing is stored.
                DebugPrint("Snapshot did not exists.");
            }
        }

        /// <summary>
        /// Draws a rectangle outline directly onto the given image, using four lines or six when it
        /// overflows. When x + width passes the image's right edge, the top and bottom edges are
        /// split at the border and continue from x = 0, and the right edge is drawn at the wrapped
        /// end. Only horizontal overflow is handled this way; y and height are drawn as given.
        /// </summary>
        public void DrawLineInt(ref Image image, int x, int y, int width, int height, int pen_width, System.Drawing.Color brush_color)
        {
            // The pen is disposed after the Graphics block ends.
            Pen blackPen = new Pen(brush_color, pen_width);

            using (System.Drawing.Graphics graphics1 = System.Drawing.Graphics.FromImage(image))
            {
                // Example: image width 1920, x 1800 and width 240 overflow by 120. The top edge
                // runs 1800 to 1920 and then 0 to 120, and the right edge is drawn at x 120.
                if ((x + width) > image.Width)
                {
                    //Draw upper line

                    graphics1.DrawLine(blackPen, x, y, (image.Width), y);
                    // width - (image.Width - x) is the part that overflows past the edge, which
                    // becomes the end x of the wrapped segment.
                    graphics1.DrawLine(blackPen, 0, y, width - (image.Width - x), y);

                    //Draw left line

                    graphics1.DrawLine(blackPen, (x), (y + height), (x), (y));

                    //Draw right line

                    graphics1.DrawLine(blackPen, width - (image.Width - x), y, width - (image.Width - x), (y + height));

                    //Draw down line

                    graphics1.DrawLine(blackPen, x, (y + height), image.Width, (y + height));
                    graphics1.DrawLine(blackPen, 0, (y + height), width - (image.Width - x), (y + height));
                }
                else
                {
                    //Draw upper line

                    graphics1.DrawLine(blackPen, x, y, (x + width), y);

                    //Draw left line

                    graphics1.DrawLine(blackPen, (x), (y + height), (x), (y));

                    //Draw right line

                    graphics1.DrawLine(blackPen, (x + width), y, (x + width), (y + height));

                    //Draw down line

                    graphics1.DrawLine(blackPen, x, (y + height), (x + width), (y + height));
                }
            }
            blackPen.Dispose();
        }

        /// <summary>
        /// Fills the caller's lists and values from record slot 1, 2 or 3; any other id leaves
        /// every ref argument unchanged. Display mode, preset id, projection and tracking flags and
        /// the preset item are read into locals here and do not reach the caller.
        /// </summary>
        public void GetROIRecords(int id, ref List<JSONHandler.Rect_points> roi_list, ref List<JSONHandler.Rect_points> ignore_roi_list
            , ref float base_pos, ref int fov, ref bool mirror, ref float y_offset, ref List<JSONHandler.Rect_points> fix_rect_list)
        {
            List<JSONHandler.Rect_points> rotation_vector_list = new List<JSONHandler.Rect_points>();
            int display_mode = 0;
            int preset_id = 0;
            bool project_yellow_rect = false;
            bool enable_auto_detect_tracking = false;
            JSONHandler.PresetItems current_preset = new JSONHandler.PresetItems();

            switch (id)
            {
                case 1:
                    {
                        json_handler_inst.GetRecordRect1List(ref roi_list, ref ignore_roi_list, ref base_pos, ref fov, ref mirror, ref y_offset, ref display_mode, ref fix_rect_list, ref project_yellow_rect, ref preset_id, ref enable_auto_detect_tracking, ref current_preset);
                    }
                    break;
                case 2:
                    {
                        json_handler_inst.GetRecordRect2List(ref roi_list, ref ignore_roi_list, ref base_pos, ref fov, ref mirror, ref y_offset, ref display_mode, ref fix_rect_list, ref project_yellow_rect, ref preset_id, ref enable_auto_detect_tracking, ref current_preset);
                    }
                    break;
                case 3:
                    {
                        json_handler_inst.GetRecordRect3List(ref roi_list, ref ignore_roi_list, ref base_pos, ref fov, ref mirror, ref y_offset, ref display_mode, ref fix_rect_list, ref project_yellow_rect, ref preset_id, ref enable_auto_detect_tracking, ref current_preset);
                    }
                    break;
            }
        }

        /// <summary>
        /// The slot must be selected first, because ApplyROISets reads the selection back from
        /// json_handler_inst.
        /// </summary>
        private void SetInitRoiRecords(int idx)
        {
            SetSaveROIIndex(idx);
            ApplyROISets();
        }

        /// <summary>
        /// Replays the selected record onto the live view. It resets the state, switches the
        /// display mode, restores base offset, FOV, crop offset and rectangles, then re-applies
        /// mirror, tracking and the preset's image settings. If the slot is not 1 to 3, the
        /// defaults declared below are applied instead.
        /// </summary>
        public void ApplyROISets()
        {
            // Before the first frame nothing is applied, so a later call is needed for the record
            // to take effect.
            if (!m_first_frame_arrived)
            {
                return;
            }

            List<JSONHandler.Rect_points> org_rect_list = new List<JSONHandler.Rect_points>();
            List<JSONHandler.Rect_points> org_ignore_rect_list = new List<JSONHandler.Rect_points>();
            List<JSONHandler.Rect_points> fixed_rect_list = new List<JSONHandler.Rect_points>();

            int current_ROI_selected = json_handler_inst.GetSelectedRecordROIs();
            float base_pos = 0.0f;
            // These values are what gets applied when no record slot fills them: FOV setting 2, no
            // mirror, base 0 and crop 0.
            int fov_setting = 2;
            bool mirror_setting = false;
            float crop_y_offset = 0.0f;
            int display_mode = 0;
            int preset_id = 0;
            bool project_yellow_rect = false;
            bool enable_auto_detect_tracking = false;
            JSONHandler.PresetItems current_preset = new JSONHandler.PresetItems();

            // Mirror, rectangles and base offset are cleared in both the core and the window
            // creator, so the record's rectangles are added to a clean state. Mirror is turned
            // back on near the end only if the record has it.
            EnableMirror(mirror_setting);
            ClearAllRects();
            IVCCoreService_inst.SetNewBasePositionOffset(0);
            m_WindowCreator.SetCurrectBasePositionOffset(0);

            switch (current_ROI_selected)
            {
                case 1:
                    {
                        json_handler_inst.GetRecordRect1List(ref org_rect_list, ref org_ignore_rect_list, ref base_pos, ref fov_setting, ref mirror_setting, ref crop_y_offset, ref display_mode, ref fixed_rect_list, ref project_yellow_rect, ref preset_id, ref enable_auto_detect_tracking, ref current_preset);
                    }
                    break;
                case 2:
                    {
                        json_handler_inst.GetRecordRect2List(ref org_rect_list, ref org_ignore_rect_list, ref base_pos, ref fov_setting, ref mirror_setting, ref crop_y_offset, ref display_mode, ref fixed_rect_list, ref project_yellow_rect, ref preset_id, ref enable_auto_detect_tracking, ref current_preset);
                    }
                    break;
                case 3:
                    {
                        json_handler_inst.GetRecordRect3List(ref org_rect_list, ref org_ignore_rect_list, ref base_pos, ref fov_setting, ref mirror_setting, ref crop_y_offset, ref display_mode, ref fixed_rect_list, ref project_yellow_rect, ref preset_id, ref enable_auto_detect_tracking, ref current_preset);
                    }
                    break;
            }

            int target_x_start = 0;
            int target_y_start = 0;
            int target_x_width = 0;
            int target_y_height = 0;

            // In manual focus and PIP modes the record must hold at least one fixed rectangle,
            // because element 0 is read here.
            if (display_mode == (int)cupola360_ControlCore.DisplayMode.ITEM_FOCUS_MANUAL || display_mode == (int)cupola360_ControlCore.DisplayMode.ITEM_PIP)
            {
                target_x_start = (int)(fixed_rect_list[0].x1 * m_actual_width);
                target_y_start = (int)(fixed_rect_list[0].y1 * m_actual_height);
                target_x_width = (int)((fixed_rect_list[0].x2 - fixed_rect_list[0].x1) * m_actual_width);
                target_y_height = (int)((fixed_rect_list[0].y4 - fixed_rect_list[0].y1) * m_actual_height);

                if (target_y_height >= m_actual_height)
                {
                    target_y_height = m_actual_height;
                }

                // The center is kept while the height is recomputed as 16:9 of the width. Example:
                // x 400, width 640, y 200, height 300 give center (720, 350), new height 360 and y
                // 170.
                double zone_x_middle = target_x_start + (0.5 * target_x_width);
                double zone_y_middle = target_y_start + (0.5 * target_y_height);

                target_y_height = (int)((float)target_x_width / (float)16 * 9);

                target_x_start = (int)(zone_x_middle - (0.5 * target_x_width));
                target_y_start = (int)(zone_y_middle - (0.5 * target_y_height));

                // The rectangle is then pushed back inside the frame: first horizontally and then
                // vertically, with width and height capped at the frame size.
                if ((target_x_start + target_x_width) > m_actual_width)
                {
                    target_x_start = m_actual_width - target_x_width;
                }

                if (target_x_start < 0)
                {
                    target_x_start = 0;
                }

                if (target_x_width > m_actual_width)
                {
                    target_x_width = m_actual_width;
                }

                if ((target_y_start + target_y_height) > m_actual_height)
                {
                    target_y_start = m_actual_height - target_y_height;
                }

                if (target_y_start < 0)
                {
                    target_y_start = 0;
                }

                if (target_y_height > m_actual_height)
                {
                    target_y_height = m_actual_height;
                }
            }

            // Each mode is switched by calling the same click handler its UI button uses. For
            // manual focus and PIP, the initial rectangle is set in the core before the handler
            // runs.
            switch (display_mode)
            {
                case (int)cupola360_ControlCore.DisplayMode.ITEM_COMPOSE:
                    {
                        buttonComposeMode_Click(this, new EventArgs());

                    }
                    break;
                case (int)cupola360_ControlCore.DisplayMode.ITEM_FOCUS_MANUAL:
                    {
                        IVCCoreService_inst.SetManualFocusRectInitPlace(target_x_start, target_y_start, target_x_width, target_y_height);

                        buttonFocusMode_Click(this, new EventArgs());

                        // The projection handler toggles the flag, so it is called only when the
                        // current state differs from the record.
                        if (m_yellow_rect_do_project != project_yellow_rect)
                        {
                            buttonProjection_Click(this, new EventArgs());
                        }
                    }
                    break;
                case (int)cupola360_ControlCore.DisplayMode.ITEM_BODY_FIT:
                    {
                        buttonDisplayModeBodyfit_Click(this, new EventArgs());
                    }
                    break;
                case (int)cupola360_ControlCore.DisplayMode.ITEM_AUDIO_FIT:
                    {
                        buttonDisplayModeAudiofit_Click(this, new EventArgs());
                    }
                    break;
                case (int)cupola360_ControlCore.DisplayMode.ITEM_GRID:
                    {
                        buttonGridMode_Click(this, new EventArgs());
                    }
                    break;
                case (int)cupola360_ControlCore.DisplayMode.ITEM_PIP:
                    {
                        IVCCoreService_inst.SetPresentRectInitPlace(target_x_start, target_y_start, target_x_width, target_y_height);
                        buttonPipMode_Click(this, new EventArgs());

                        if (m_yellow_rect_do_project != project_yellow_rect)
                        {
                            buttonProjection_Click(this, new EventArgs());
                        }
                    }
                    break;
                case (int)cupola360_ControlCore.DisplayMode.ITEM_SPEAKTOR:
                    {
                        // Speaker mode already on is kept: a click there switches between single
                        // and multiple speakers.
                        if (m_currentDisplaymode != (int)cupola360_ControlCore.DisplayMode.ITEM_SPEAKTOR)
                        {
                            buttonSpeakerMode_Click(this, new EventArgs());
                        }
                    }
                    break;
                case (int)cupola360_ControlCore.DisplayMode.ITEM_TOPDOWN:
                    {
                        buttonTopdownMode_Click(this, new EventArgs());
                    }
                    break;
                case (int)cupola360_ControlCore.DisplayMode.ITEM_360:
                    {
                        button360Mode_Click(this, new EventArgs());
                    }
                    break;
                case (int)cupola360_ControlCore.DisplayMode.ITEM_MULTIPIP:
                    {
                        buttonMultiPIPMode_Click(this, new EventArgs());
                    }
                    break;
                default:
                    // An unrecognized display mode falls back to compose mode.
                    buttonComposeMode_Click(this, new EventArgs());
                    break;
            }

            // A record saved at base position 0 gives the full width, one whole turn, so 0 is
            // kept as it is at start.
            m_current_base_position_offset = m_actual_width - (int)(base_pos * m_actual_width);
            if (m_current_base_position_offset == m_actual_width)
            {
                m_current_base_position_offset = 0;
            }
            // Example: stored base 0.75 on width 1920 gives 1920 - 1440 = 480, the same offset
            // that was in use when the record was saved.
            IVCCoreService_inst.SetNewBasePositionOffset(m_current_base_position_offset);

            // The expression reduces to width / panel width for a nonzero m_video_ratio. It
            // converts the pixel offset into panel pixels, negated for the window creator.
            // Example: width 1920 and panel 960 give 2, so offset 480 becomes -240.
            float ratio2 = (float)((float)m_actual_width * m_video_ratio * (1.0 / m_video_ratio)) / (float)panelMainMiddle.Width;

            m_WindowCreator.SetCurrectBasePositionOffset((int)((float)m_current_base_position_offset / ratio2) * -1);

            // ChangeDefaultFOV is called only when the record's FOV differs from the current
            // setting.
            if (m_current_FOV_setting != fov_setting)
            {
                ChangeDefaultFOV(fov_setting);
            }

            if (!m_is_360_fov)
            {
                // This reverses the fraction stored by ShowSaveROI. Example: height 960, width
                // 1920 and fraction 0.5 give (960 - 320) * 0.5 = 320.
                int crop_height = m_actual_width / 6;

                m_180_crop_y_offset = (int)((float)(m_actual_height - crop_height) * crop_y_offset);

                IVCCoreService_inst.Set180VideoHeightOffset(m_180_crop_y_offset);
            }

            // Manual rectangles are converted back to pixels with their height capped at the
            // frame. x is clamped only for a non-360 FOV, so with a 360 FOV a rectangle saved
            // across the seam keeps an x2 beyond the edge. y is clamped in both cases.
            if (org_rect_list != null && org_rect_list.Count > 0)
            {
                target_x_start = 0;
                target_y_start = 0;
                target_x_width = 0;
                target_y_height = 0;

                for (int m = 0; m < org_rect_list.Count; m++)
                {
                    target_x_start = (int)(org_rect_list[m].x1 * m_actual_width);
                    target_y_start = (int)(org_rect_list[m].y1 * m_actual_height);
                    target_x_width = (int)((org_rect_list[m].x2 - org_rect_list[m].x1) * m_actual_width);
                    target_y_height = (int)((org_rect_list[m].y4 - org_rect_list[m].y1) * m_actual_height);

                    if (target_y_height >= m_actual_height)
                    {
                        target_y_height = m_actual_height;
                    }

                    if (!m_is_360_fov)
                    {
                        if (target_x_start < 0)
                        {
                            target_x_start = 0;
                        }

                        if ((target_x_start + target_x_width) > m_actual_width)
                        {
                            target_x_start = m_actual_width - target_x_width;
                        }
                    }

                    if (target_y_start < 0)
                    {
                        target_y_start = 0;
                    }

                    if ((target_y_start + target_y_height) > m_actual_height)
                    {
                        target_y_start = m_actual_height - target_y_height;
                    }

                    IVCCoreService_inst.AddDefaultManualRect(target_x_start, target_y_start, target_x_width, target_y_height);
                }
            }

            // Ignore zones are restored with the same conversion and clamping, but are handed to
            // the core with SetExistIgnoreRect.
            if (org_ignore_rect_list != null && org_ignore_rect_list.Count > 0)
            {
                target_x_start = 0;
                target_y_start = 0;
                target_x_width = 0;
                target_y_height = 0;

                for (int m = 0; m < org_ignore_rect_list.Count; m++)
                {
                    target_x_start = (int)(org_ignore_rect_list[m].x1 * m_actual_width);
                    target_y_start = (int)(org_ignore_rect_list[m].y1 * m_actual_height);
                    target_x_width = (int)((org_ignore_rect_list[m].x2 - org_ignore_rect_list[m].x1) * m_actual_width);
                    target_y_height = (int)((org_ignore_rect_list[m].y4 - org_ignore_rect_list[m].y1) * m_actual_height);

                    if (target_y_height >= m_actual_height)
                    {
                        target_y_height = m_actual_height;
                    }

                    if (!m_is_360_fov)
                    {
                        if (target_x_start < 0)
                        {
                            target_x_start = 0;
                        }

                        if ((target_x_start + target_x_width) > m_actual_width)
                        {
                            target_x_start = m_actual_width - target_x_width;
                        }
                    }

                    if (target_y_start < 0)
                    {
                        target_y_start = 0;
                    }

                    if ((target_y_start + target_y_height) > m_actual_height)
                    {
                        target_y_start = m_actual_height - target_y_height;
                    }

                    IVCCoreService_inst.SetExistIgnoreRect(target_x_start, target_y_start, target_x_width, target_y_height);
                }
            }

            // Mirror was reset to off at the start, so only a mirrored record needs a call here,
            // made after the rectangles are in place.
            if (mirror_setting)
            {
                EnableMirror(mirror_setting);
            }

            // The tracking handler toggles, so it is clicked only when the current state differs
            // from the record.
            if (m_auto_detect_tracking_enabled != enable_auto_detect_tracking)
            {
                roundedButtonAutoTracking_Click(this, new EventArgs());
            }

            // When the record uses the custom preset slot, its stored preset values replace that
            // slot's entry and m_apply_custom_value is set.
            if (m_preset_custom_id == preset_id)
            {
                m_preset_list[m_preset_custom_id] = current_preset;

                m_apply_custom_value = true;
            }

            // When the combo already shows the record's preset, the stored values are applied
            // below. Otherwise only the combo selection changes, and nothing below runs here.
            if (customComboBoxPresets.SelectedIndex == preset_id)
            {
                #region metter_update

                // Values are clamped before use: EV to -2..2, flicker level to 0..2, and lighting,
                // gamma and noise reduction to 0..100.
                float ev = m_preset_list[preset_id].ev_value;
                int flicker_level = m_preset_list[preset_id].flickr_level;
                int lighting_value = m_preset_list[preset_id].lighting_value;
                int gamma_value = m_preset_list[preset_id].gamma_value;
                int nr_value = m_preset_list[preset_id].nr_value;

                if (ev > 2.0f)
                {
                    ev = 2.0f;
                }
                else
                {
                    if (ev < -2.0f)
                    {
                        ev = -2.0f;
                    }
                }

                if (flicker_level < 0)
                {
                    flicker_level = 0;
                }
                else
                {
                    if (flicker_level > 2)
                    {
                        flicker_level = 2;
                    }
                }

                // When the JSON settings disable auto flicker, a stored auto level is replaced by
                // the disabled-auto level.
                if (json_handler_inst.GetDisableAutoFlicker() && flicker_level == (int)cupola360_ControlCore.FlickerLevel.FLICKER_AUTO)
                {
                    flicker_level = (int)cupola360_ControlCore.FlickerLevel.FLICKER_AUTO_DISABLE;
                }

                if (lighting_value > 100)
                {
                    lighting_value = 100;
                }
                else
                {
                    if (lighting_value < 0)
                    {
                        lighting_value = 0;
                    }
                }

                if (gamma_value > 100)
                {
                    gamma_value = 100;
                }
                else
                {
                    if (gamma_value < 0)
                    {
                        gamma_value = 0;
                    }
                }

                if (nr_value > 100)
                {
                    nr_value = 100;
                }
                else
                {
                    if (nr_value < 0)
                    {
                        nr_value = 0;
                    }
                }

                switch (flicker_level)
                {
                    case (int)cupola360_ControlCore.FlickerLevel.FLICKER_AUTO:
                        {
                            SetFlickerAuto();
                        }
                        break;
                    case (int)cupola360_ControlCore.FlickerLevel.FLICKER_50HZ:
                        {
                            SetFlicker50Hz();
                        }
                        break;
                    case (int)cupola360_ControlCore.FlickerLevel.FLICKER_60HZ:
                        {
                            SetFlicker60Hz();
                        }
                        break;
                }

                // The TrackBar raises ValueChanged only when Value actually changes, so an
                // unchanged value has its effect applied directly here. The same pattern is used
                // for lighting, noise reduction and gamma below. EV is stored times 100, so 1.5
                // becomes 150.
                if (trackBarEV.Value == (int)(ev * 100.0f))
                {
                    m_EV_value = trackBarEV.Value;
                }

                trackBarEV.Value = (int)(ev * 100.0f);

                // Without a LAN connection the EV is queued under m_monitor; with one, a new
                // thread runs network_send_EV_value.
                if (!m_connected_to_LAN)
                {
                    lock (m_monitor)
                    {
                        m_ev_queued_value.Enqueue(ev);
                    }
                }
                else
                {
                    System.Threading.Thread thread = new System.Threading.Thread(network_send_EV_value);
                    thread.Start();
                }

                if (trackBarLighting.Value == lighting_value)
                {
                    alphaBlendTextBoxLighting.Text = lighting_value.ToString();

                    bool enable = false;

                    // A value of 0 disables lighting, and the ratio is value / 100, so 40 gives
                    // 0.4.
                    if (lighting_value != 0)
                    {
                        enable = true;
                    }

                    m_lighting_value = lighting_value;

                    float ratio = (float)m_lighting_value / 100.0f;

                    IVCCoreService_inst.SetLightRatio(enable, ratio);
                }

                trackBarLighting.Value = lighting_value;

                if (trackBar3DNR.Value == nr_value)
                {
                    alphaBlendTextBox3DNR.Text = nr_value.ToString();

                    bool enable = false;

                    if (nr_value != 0)
                    {
                        enable = true;
                    }

                    // Integer division maps 0..100 onto levels 0..5; for example 45 gives 2 and
                    // 100 gives 5.
                    m_denoise_value = nr_value / 20;

                    IVCCoreService_inst.SetDenoiseLevel(enable, m_denoise_value);
                }

                trackBar3DNR.Value = nr_value;

                if (trackBarGamma.Value == gamma_value)
                {
                    alphaBlendTextBoxGamma.Text = gamma_value.ToString();

                    bool enable = false;

                    if (gamma_value != 0)
                    {
                        enable = true;
                    }

                    m_gamma_value = gamma_value;

                    // With camera gamma the value is queued under m_monitor. Otherwise the ratio
                    // is 1 - value * 0.6 / 100, so 50 gives 0.7 and 100 gives 0.4.
                    if (m_use_camera_gamma)
                    {
                        lock (m_monitor)
                        {
                            m_gamma_queued_value.Enqueue(m_gamma_value);
                        }
                    }
                    else
                    {
                        double calc = m_gamma_value * 0.6;

                        float ratio = (float)(1.0f - calc / 100.0f);

                        IVCCoreService_inst.SetGammaRatio(enable, ratio);
                    }
                }
                
                trackBarGamma.Value = gamma_value;

                #endregion metter_update
            }
            else
            {
                customComboBoxPresets.SelectedIndex = preset_id;
            }
        }

        #endregion SaveROIsFunctions

        #region MenuFunctions

        /// <summary>
        /// Opens the about window without blocking, passing the product version, the camera name
        /// and firmware, and whether a frame has arrived.
        /// </summary>
        private void aboutToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            FormAbout formAbout = new FormAbout(m_resource_loader.image_powered_by
                , m_resource_loader.image_studio_logo
                , m_resource_loader.icon_close, m_resource_loader.icon_close_focus
                , m_resource_loader.icon_app
                , Osc_api_handler_inst.GetAboutPageLink());


            String appVersion = Application.ProductVersion;

            formAbout.SetControlTexts(m_localized_strings.version_text, appVersion, m_localized_strings.menu_help_about_desc, m_localized_strings.ap_display_name, m_localized_strings.copyright_text, m_localized_strings.font_style, m_enable_staging, m_connected_camera_name + " " + camera_fw_version, m_first_frame_arrived);

            // The window is positioned from this form's desktop location and size.
            formAbout.ChangeAboutFormPosition(DesktopLocation.X, DesktopLocation.Y, this.Width, this.Height);
            formAbout.Show(this);
        }

        /// <summary>
        /// Picks the snapshot folder by the same rule as ShowSaveROI and opens the load dialog
        /// modally with the currently selected slot.
        /// </summary>
        private void loadConfigurationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            String data = "";

            if (File.Exists(custom_config_path))
            {
                data = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + Path.DirectorySeparatorChar
                    + typeof(Program).Assembly.GetName().Name + Path.DirectorySeparatorChar;
            }
            else
            {
                if (Directory.Exists(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) +
                    "\\" + typeof(Program).Assembly.GetName().Name + "\\"))
                {
                    data = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + Path.DirectorySeparatorChar
                    + typeof(Program).Assembly.GetName().Name + Path.DirectorySeparatorChar;
                }
            }

            FormLoadROIs formLoadROIs = new FormLoadROIs(m_localized_strings.menu_edit_load_roi, m_localized_strings.button_load_name, m_localized_strings.menu_configuration_load_desc
                , m_localized_strings.menu_configuration_none, m_localized_strings.menu_configuration_record1, m_localized_strings.menu_configuration_record2, m_localized_strings.menu_configuration_record3, m_localized_strings.font_style
                , m_resource_loader.icon_close_box_normal, m_resource_loader.icon_close_box_focus, m_resource_loader.image_room_default
                , json_handler_inst.GetSelectedRecordROIs(), data);
            formLoadROIs.SetParentFormCenter(Location.X + this.Width / 2, Location.Y + this.Height / 2);
            formLoadROIs.ShowDialog(this);
        }

        /// <summary>
        /// Opens the language dialog modally with the current culture name, centered on this form.
        /// </summary>
        private void languageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FormLanguage formLanguage = new FormLanguage(m_localized_strings.button_ok_name, m_localized_strings.menu_help_language_name, m_localized_strings.font_style, m_current_culture_name, m_resource_loader.icon_close_box_normal, m_resource_loader.icon_close_box_focus);

            formLanguage.SetParentFormCenter(Location.X + this.Width / 2, Location.Y + this.Height / 2);
            formLanguage.ShowDialog(this);
        }

        /// <summary>
        /// Flips the projection flag, swaps the switch image and informs the core; ApplyROISets
        /// depends on this toggle behavior.
        /// </summary>
        private void buttonProjection_Click(object sender, EventArgs e)
        {
            m_yellow_rect_do_project = !m_yellow_rect_do_project;

            if (m_yellow_rect_do_project)
            {
                buttonProjection.Image = m_resource_loader.image_switch_on;
            }
            else
            {
                buttonProjection.Image = m_resource_loader.image_switch_off;
            }

            IVCCoreService_inst.EnableYellowRectProjection(m_yellow_rect_do_project);
        }

        /// <summary>
        /// Clicking the label acts the same as clicking the switch.
        /// </summary>
        private void labelProjection_Click(object sender, EventArgs e)
        {
            buttonProjection_Click(sender, e);
        }

        /// <summary>
        /// Clicking a caption panel forwards to that section's collapse button; the two handlers
        /// below do the same for their sections.
        /// </summary>
        private void panelEffectCaption_Click(object sender, EventArgs e)
        {
            buttonLessEffect_Click(sender, e);
        }

        private void panelDisplayCaption_Click(object sender, EventArgs e)
        {
            buttonLessDiplay_Click(sender, e);
        }

        private void panelToolsCaption_Click(object sender, EventArgs e)
        {
            buttonLessTools_Click(sender, e);
        }
        #endregion MenuFunctions
        #region DisposeControls

        /// <summary> 
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置 Managed 資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            // notifyIcon is disposed only when disposing is true and the components container
            // exists.
            if (disposing && (components != null))
            {
                // Mono's NotifyIcon does not join the container it is made with, so it is disposed
                // here; left to its finalizer, it takes the tray icon down after the display closes.
                notifyIcon.Dispose();
                components.Dispose();
            }
            // The base form is disposed last, after the tray icon and the components.
            base.Dispose(disposing);
        }
        #endregion DisposeControls
    }
}
