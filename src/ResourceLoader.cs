/*
 * Holds every bitmap the user interface draws, loaded from PNG files under an assets folder into
 * public fields that other classes read directly. LoadResources must run before any field is read;
 * until then each field is null. Most controls have a normal and a focus image, and two animations
 * are kept as ordered arrays of frames. Program creates one instance in its startup timer tick and
 * passes it to the tutorial and main forms.
 */
using System.Drawing;

namespace DalteLio
{
    /// <summary>
    /// All fields are assigned only by LoadResources; calling it again replaces each field with a
    /// newly loaded Image.
    /// </summary>
    public class ResourceLoader
    {
        //object
        public Image image_switch_on;
        public Image image_switch_off;
        public Image image_studio_logo;
        public Image image_powered_by;
        //icon
        public Image icon_expand_more;
        public Image icon_expand_less;
        public Image icon_checkbox_on;
        public Image icon_checkbox_off;
        /// <summary>
        /// From here most icons come in _normal and _focus pairs for the same control; keep both
        /// members of a pair when adding or renaming one, since LoadResources fills them side by
        /// side.
        /// </summary>
        public Image icon_compose_normal;
        public Image icon_compose_focus;
        public Image icon_compose_auto_normal;
        public Image icon_compose_auto_focus;
        public Image icon_manualfit_normal;
        public Image icon_manualfit_focus;
        public Image icon_bodyfit_normal;
        public Image icon_bodyfit_focus;
        public Image icon_audiofit_normal;
        public Image icon_audiofit_focus;
        public Image icon_grid_normal;
        public Image icon_grid_focus;
        public Image icon_present_normal;
        public Image icon_present_focus;
        public Image icon_speaker_normal;
        public Image icon_speaker_focus;
        public Image icon_singlespeaker_normal;//Add Singlespeaker mode icon
        public Image icon_singlespeaker_focus;//Add Singlespeaker mode icon
        public Image icon_speaker_multiple_normal;
        public Image icon_speaker_multiple_focus;
        public Image icon_singlespeaker_multiple_normal;//Add Singlespeaker mode icon
        public Image icon_singlespeaker_multiple_focus;//Add Singlespeaker mode icon
        public Image icon_topdown_normal;
        public Image icon_topdown_focus;
        public Image icon_multipip_normal;
        public Image icon_multipip_focus;
        public Image icon_split_window;
        public Image icon_merge_window;
        public Image icon_chevron_right;
        public Image icon_base_position;
        public Image icon_uvc;
        public Image icon_error;
        public Image icon_notification_back;
        public Image icon_notification_bell;
        /// <summary>
        /// Twelve animation frames, index 0 from icon_notification0001.png through index 11 from
        /// icon_notification0012.png; the static icon_notification_bell is a separate image.
        /// </summary>
        public Image[] icon_notification_bell_active;
        public Image icon_light_on;
        public Image icon_light_off;        
        public Image icon_minimize;
        public Image icon_maximize;
        public Image icon_close;
        /// <summary>
        /// The _focus counterparts of the three window buttons above, in the same order.
        /// </summary>
        public Image icon_minimize_focus;
        public Image icon_maximize_focus;
        public Image icon_close_focus;
        public Image icon_app;
        public Image icon_add_tag;
        public Image icon_del_tag;
        public Image icon_close2;
        /// <summary>
        /// The full, enlarge and shrink variants are separate from icon_maximize, and each has its
        /// own normal and focus file.
        /// </summary>
        public Image icon_maximize_full_focus;
        public Image icon_maximize_full_normal;
        public Image icon_enlarge_focus;
        public Image icon_enlarge_normal;
        public Image icon_shrink_focus;
        public Image icon_shrink_normal;
        public Image icon_panorama_normal;
        public Image icon_panorama_focus;
        public Image icon_prev;
        public Image icon_next;
        public Image icon_slide_dot;
        /// <summary>
        /// Loaded on its own, not as frame 0 of icon_face_scan.
        /// </summary>
        public Image icon_face_scan_default;
        public Image icon_reset;
        /// <summary>
        /// Twenty-four frames in file order: icon_face_scan[i] comes from file number i+1, e.g.
        /// index 5 is icon_facescan0006.png and index 23 is icon_facescan0024.png.
        /// </summary>
        public Image[] icon_face_scan;
        public Image icon_language_select_normal;
        public Image icon_language_select_focus;
        public Image icon_save_roi_normal;
        public Image icon_save_roi_focus;
        public Image icon_close_box_normal;
        public Image icon_close_box_focus;
        public Image image_room_default;
        public Image icon_ignore_area;
        public Image icon_ignore_area_normal;


        /// <summary>
        /// Reads each file in sequence with Image.FromFile. A missing file throws
        /// FileNotFoundException and a file GDI+ cannot decode throws OutOfMemoryException; either
        /// stops the method, so fields after that file stay null while earlier ones are set.
        /// Image.FromFile keeps each file open until its Image is disposed, so the asset files stay
        /// locked while the application holds them.
        /// </summary>
        public void LoadResources()
        {
            // The ./assets paths resolve against the process's current directory, the same base
            // Program uses for the localization files, so launching from another working directory
            // makes the first load throw.
            image_switch_on = Image.FromFile(@"./assets/switch_on.png");
            image_switch_off = Image.FromFile(@"./assets/switch_off.png");
            image_studio_logo = Image.FromFile(@"./assets/studio_logo.png");
            image_powered_by = Image.FromFile(@"./assets/powered_by_cupola360.png");
            icon_expand_more = Image.FromFile(@"./assets/icon_expand_more.png");
            icon_expand_less = Image.FromFile(@"./assets/icon_expand_less.png");
            icon_checkbox_on = Image.FromFile(@"./assets/icon_checkbox_on.png");
            icon_checkbox_off = Image.FromFile(@"./assets/icon_checkbox_off.png");
            icon_compose_normal = Image.FromFile(@"./assets/icon_composemode_normal.png");
            icon_compose_focus = Image.FromFile(@"./assets/icon_composemode_focus.png");
            icon_compose_auto_normal = Image.FromFile(@"./assets/icon_composeauto_normal.png");
            icon_compose_auto_focus = Image.FromFile(@"./assets/icon_composeauto_focus.png");
            icon_manualfit_normal = Image.FromFile(@"./assets/icon_manualfit_normal.png");
            icon_manualfit_focus = Image.FromFile(@"./assets/icon_manualfit_focus.png");
            icon_bodyfit_normal = Image.FromFile(@"./assets/icon_bodyfit_normal.png");
            icon_bodyfit_focus = Image.FromFile(@"./assets/icon_bodyfit_focus.png");
            icon_audiofit_normal = Image.FromFile(@"./assets/icon_audiofit_normal.png");
            icon_audiofit_focus = Image.FromFile(@"./assets/icon_audiofit_focus.png");
            icon_grid_normal = Image.FromFile(@"./assets/icon_gridmode_normal.png");
            icon_grid_focus = Image.FromFile(@"./assets/icon_gridmode_focus.png");
            // Several field names differ from their files; here icon_present loads the
            // presentationmode images, so search by file name when replacing art.
            icon_present_normal = Image.FromFile(@"./assets/icon_presentationmode_normal.png");
            icon_present_focus = Image.FromFile(@"./assets/icon_presentationmode_focus.png");
            icon_speaker_normal = Image.FromFile(@"./assets/icon_speakermode_normal.png");
            icon_speaker_focus = Image.FromFile(@"./assets/icon_speakermode_focus.png");
            // The icon_singlespeaker fields read the singleview files, for both the single and the
            // multiple variants.
            icon_singlespeaker_normal=Image.FromFile(@"./assets/icon_singleview_normal.png");//single speaker model mode icon
            icon_singlespeaker_focus=Image.FromFile(@"./assets/icon_singleview_focus.png");
            icon_speaker_multiple_normal = Image.FromFile(@"./assets/icon_speakermode_multiple_normal.png");
            icon_speaker_multiple_focus = Image.FromFile(@"./assets/icon_speakermode_multiple_focus.png");
            icon_singlespeaker_multiple_normal = Image.FromFile(@"./assets/icon_singleview_multiple_normal.png");//single speaker model mode icon
            icon_singlespeaker_multiple_focus = Image.FromFile(@"./assets/icon_singleview_multiple_focus.png");
            icon_topdown_normal = Image.FromFile(@"./assets/icon_topdownmode_normal.png");
            icon_topdown_focus = Image.FromFile(@"./assets/icon_topdownmode_focus.png");
            icon_multipip_normal = Image.FromFile(@"./assets/icon_multipip_normal.png");
            icon_multipip_focus = Image.FromFile(@"./assets/icon_multipip_focus.png");
            icon_split_window = Image.FromFile(@"./assets/icon_splitwindow.png");
            icon_merge_window = Image.FromFile(@"./assets/icon_mergewindow.png");
            // Some files lack the icon_ prefix, such as chevron_right.png and slide_dot.png; each
            // path must match the name on disk exactly.
            icon_chevron_right = Image.FromFile(@"./assets/chevron_right.png");
            icon_base_position = Image.FromFile(@"./assets/icon_editposition.png");
            icon_uvc = Image.FromFile(@"./assets/icon_uvc.png");
            icon_error = Image.FromFile(@"./assets/icon_error.png");
            icon_notification_back = Image.FromFile(@"./assets/btn_notification_normal.png");
            icon_notification_bell = Image.FromFile(@"./assets/icon_notification.png");
            // The array literal keeps frame order equal to file number; adding a frame means
            // adding a file and a line here, and the array length follows.
            icon_notification_bell_active = new Image[] {
                Image.FromFile(@"./assets/icon_notification/icon_notification0001.png"),
                Image.FromFile(@"./assets/icon_notification/icon_notification0002.png"),
                Image.FromFile(@"./assets/icon_notification/icon_notification0003.png"),
                Image.FromFile(@"./assets/icon_notification/icon_notification0004.png"),
                Image.FromFile(@"./assets/icon_notification/icon_notification0005.png"),
                Image.FromFile(@"./assets/icon_notification/icon_notification0006.png"),
                Image.FromFile(@"./assets/icon_notification/icon_notification0007.png"),
                Image.FromFile(@"./assets/icon_notification/icon_notification0008.png"),
                Image.FromFile(@"./assets/icon_notification/icon_notification0009.png"),
                Image.FromFile(@"./assets/icon_notification/icon_notification0010.png"),
                Image.FromFile(@"./assets/icon_notification/icon_notification0011.png"),
                Image.FromFile(@"./assets/icon_notification/icon_notification0012.png")
            };            
            // The face-scan default sits in the same icon_facescan folder as the frames but is not
            // part of the array.
            icon_face_scan_default = Image.FromFile(@"./assets/icon_facescan/icon_facescan_default.png");
            // Length is 24, so a frame index taken modulo icon_face_scan.Length stays in range,
            // e.g. 25 % 24 gives 1, which is icon_facescan0002.png.
            icon_face_scan = new Image[] {
                Image.FromFile(@"./assets/icon_facescan/icon_facescan0001.png"),
                Image.FromFile(@"./assets/icon_facescan/icon_facescan0002.png"),
                Image.FromFile(@"./assets/icon_facescan/icon_facescan0003.png"),
                Image.FromFile(@"./assets/icon_facescan/icon_facescan0004.png"),
                Image.FromFile(@"./assets/icon_facescan/icon_facescan0005.png"),
                Image.FromFile(@"./assets/icon_facescan/icon_facescan0006.png"),
                Image.FromFile(@"./assets/icon_facescan/icon_facescan0007.png"),
                Image.FromFile(@"./assets/icon_facescan/icon_facescan0008.png"),
                Image.FromFile(@"./assets/icon_facescan/icon_facescan0009.png"),
                Image.FromFile(@"./assets/icon_facescan/icon_facescan0010.png"),
                Image.FromFile(@"./assets/icon_facescan/icon_facescan0011.png"),
                Image.FromFile(@"./assets/icon_facescan/icon_facescan0012.png"),
                Image.FromFile(@"./assets/icon_facescan/icon_facescan0013.png"),
                Image.FromFile(@"./assets/icon_facescan/icon_facescan0014.png"),
                Image.FromFile(@"./assets/icon_facescan/icon_facescan0015.png"),
                Image.FromFile(@"./assets/icon_facescan/icon_facescan0016.png"),
                Image.FromFile(@"./assets/icon_facescan/icon_facescan0017.png"),
                Image.FromFile(@"./assets/icon_facescan/icon_facescan0018.png"),
                Image.FromFile(@"./assets/icon_facescan/icon_facescan0019.png"),
                Image.FromFile(@"./assets/icon_facescan/icon_facescan0020.png"),
                Image.FromFile(@"./assets/icon_facescan/icon_facescan0021.png"),
                Image.FromFile(@"./assets/icon_facescan/icon_facescan0022.png"),
                Image.FromFile(@"./assets/icon_facescan/icon_facescan0023.png"),
                Image.FromFile(@"./assets/icon_facescan/icon_facescan0024.png"),
            };
            // Window-control icons follow, each with a _focus counterpart loaded from a file
            // ending in _focus.
            icon_light_on = Image.FromFile(@"./assets/icon_light_on.png");
            icon_light_off = Image.FromFile(@"./assets/icon_light_off.png");
            icon_minimize = Image.FromFile(@"./assets/icon_window_minimize.png");
            // icon_maximize loads icon_window_zoom.png, and its focus form loads
            // icon_window_zoom_focus.png.
            icon_maximize = Image.FromFile(@"./assets/icon_window_zoom.png");
            icon_close = Image.FromFile(@"./assets/icon_window_close.png");
            icon_minimize_focus = Image.FromFile(@"./assets/icon_window_minimize_focus.png");
            icon_maximize_focus = Image.FromFile(@"./assets/icon_window_zoom_focus.png");
            icon_close_focus = Image.FromFile(@"./assets/icon_window_close_focus.png");
            // icon_app comes from icon_16pt.png, the only file here named by size.
            icon_app = Image.FromFile(@"./assets/icon_16pt.png");
            icon_add_tag = Image.FromFile(@"./assets/icon_add_normal.png");
            icon_del_tag = Image.FromFile(@"./assets/icon_del_tag.png");
            // icon_close2 reads icon_close_window.png, a different file from icon_close's
            // icon_window_close.png.
            icon_close2 = Image.FromFile(@"./assets/icon_close_window.png");
            icon_maximize_full_focus = Image.FromFile(@"./assets/icon_window_full_focus.png");
            icon_maximize_full_normal = Image.FromFile(@"./assets/icon_window_full_normal.png");
            icon_enlarge_focus = Image.FromFile(@"./assets/icon_window_enlarge_focus.png");
            icon_enlarge_normal = Image.FromFile(@"./assets/icon_window_enlarge_normal.png");
            icon_shrink_focus = Image.FromFile(@"./assets/icon_window_shrink_focus.png");
            icon_shrink_normal = Image.FromFile(@"./assets/icon_window_shrink_normal.png");
            // The panorama icons read the 360mode files.
            icon_panorama_normal = Image.FromFile(@"./assets/icon_360mode_normal.png");
            icon_panorama_focus = Image.FromFile(@"./assets/icon_360mode_focus.png");
            icon_prev = Image.FromFile(@"./assets/icon_pre_white.png");
            icon_next = Image.FromFile(@"./assets/icon_next_white.png");
            icon_slide_dot = Image.FromFile(@"./assets/slide_dot.png");
            // This file name uses a hyphen where the others use underscores.
            icon_reset = Image.FromFile(@"./assets/icon-reset.png");
            icon_language_select_normal = Image.FromFile(@"./assets/icon_language_normal.png");
            icon_language_select_focus = Image.FromFile(@"./assets/icon_language_focus.png");
            // The save-ROI pair reads icon_rois_normal and icon_rois_focus.
            icon_save_roi_normal = Image.FromFile(@"./assets/icon_rois_normal.png");
            icon_save_roi_focus = Image.FromFile(@"./assets/icon_rois_focus.png");
            icon_close_box_normal = Image.FromFile(@"./assets/icon_closemsgbox_normal.png");
            icon_close_box_focus = Image.FromFile(@"./assets/icon_closemsgbox_focus.png");
            // image_room_default is the only image_ field loaded after the icons; the other image_
            // fields load first.
            image_room_default = Image.FromFile(@"./assets/img_room_default.png");
            icon_ignore_area = Image.FromFile(@"./assets/icon_ignore_area.png");
            // Last load; once it returns without throwing, every field in the class is non-null.
            icon_ignore_area_normal = Image.FromFile(@"./assets/icon_ignore_area_normal.png");

        }
    }
}
