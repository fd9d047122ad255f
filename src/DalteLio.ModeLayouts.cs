/*
 * Applies the localized text set to the form's controls and lays out the display-mode panel, the
 * mode buttons, the field-of-view buttons and the embedded video window. ChangeControlTextName
 * copies strings from m_localized_strings onto labels, menu items and buttons, and hands the
 * navigator its own texts. Every *_mode_layout method first resizes panelDisplayMode through
 * change_diplay_mode_panel_size, which picks a row layout from the per-row setting and the number
 * of modes. Each one then gives the selected mode's button its focus icon and every other mode
 * button its normal icon. ShowEditVideoWindow sizes the video area from the camera's aspect ratio,
 * splits the leftover height between the upper and lower panels, and then calls
 * ChangeFOVEditButtonPosition so the buttons follow the new upper-panel height.
 */
using System;

using System.Drawing;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Net.Http;

using System.Windows.Forms.VisualStyles;
using System.IO.Compression;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Drawing.Text;

namespace DalteLio
{
    public partial class DalteLio : Form
    {
        #region LanguageJson

        /// <summary>
        /// Does nothing while m_localized_strings is null, so every control keeps whatever text it
        /// had before. Some strings feed several controls: control_panel_detect_name goes to two
        /// menu items, a label and a rounded button. Run it again whenever the string set changes,
        /// or only the controls touched since then will show the new language.
        /// </summary>
        private void ChangeControlTextName() {
            if (m_localized_strings != null) {
                // The window title, the app-name label and the tray icon tooltip all take
                // ap_display_name.
                this.Text = m_localized_strings.ap_display_name;

                labelAppName.Text = m_localized_strings.ap_display_name;
                notifyIcon.Text = m_localized_strings.ap_display_name;

                restorToolStripMenuItem.Text = m_localized_strings.system_tray_menu_restore_name;
                exitToolStripMenuItem.Text = m_localized_strings.system_tray_menu_exit_name;

                // These tray-menu items reuse the control-panel detect and tracking strings rather
                // than having their own.
                detectBodyToolStripMenuItem1.Text = m_localized_strings.control_panel_detect_name;
                autoTrackingToolStripMenuItem2.Text = m_localized_strings.control_panel_tracking_name;

                EditToolStripMenuItem.Text = m_localized_strings.menu_edit_name;
                ClearRectToolStripMenuItem.Text = m_localized_strings.menu_edit_remove_name;

                // Texts for the save and load region-of-interest menu items under Edit.
                SaveROItoolStripMenuItem.Text = m_localized_strings.menu_edit_save_roi;
                loadConfigurationToolStripMenuItem.Text = m_localized_strings.menu_edit_load_roi;

                AboutToolStripMenuItem.Text = m_localized_strings.menu_help_name;
                CheckUpdateToolStripMenuItem.Text = m_localized_strings.menu_help_update_name;
                aboutToolStripMenuItem1.Text = m_localized_strings.menu_help_about_name;
                issueReportToolStripMenuItem.Text = m_localized_strings.menu_help_report_name;
                manualToolStripMenuItem.Text = m_localized_strings.menu_help_manual_name;
                languageToolStripMenuItem.Text = m_localized_strings.menu_help_language_name;

                // Entries of the context menu for a single rectangle: tracking, pin, delete and
                // protect.
                autoTrackingToolStripMenuItem.Text = m_localized_strings.rect_menu_tracking_name;
                pinToolStripMenuItem.Text = m_localized_strings.rect_menu_pin_name;
                deleteToolStripMenuItem.Text = m_localized_strings.rect_menu_delete_name;
                toolStripMenuItemProtectarea.Text = m_localized_strings.rect_menu_protect_name;

                // A second detect/tracking menu pair that shares its strings with the pair set
                // above.
                detectBodyToolStripMenuItem.Text = m_localized_strings.control_panel_detect_name;
                autoTrackingToolStripMenuItem1.Text = m_localized_strings.control_panel_tracking_name;

                // Shares menu_edit_remove_name with ClearRectToolStripMenuItem, so both entries
                // always show the same text.
                removeAllROIsToolStripMenuItem.Text = m_localized_strings.menu_edit_remove_name;

                // Texts for the connection error panel and its retry button.
                labelConnectionError.Text = m_localized_strings.error_msg_not_find;
                buttonRetry.Text = m_localized_strings.button_retry_name;

                // labelAutoDetect and roundedButtonAutoDetect get the same string, as do
                // labelAutoTracking and roundedButtonAutoTracking.
                labelTools.Text = m_localized_strings.control_panel_name;
                labelAutoDetect.Text = m_localized_strings.control_panel_detect_name;
                labelImageMirror.Text = m_localized_strings.control_panel_mirror_name;
                labelProjection.Text = m_localized_strings.control_panel_projection_name;
                labelAutoTracking.Text = m_localized_strings.control_panel_tracking_name;

                roundedButtonAutoDetect.Text = m_localized_strings.control_panel_detect_name;
                roundedButtonAutoTracking.Text = m_localized_strings.control_panel_tracking_name;

                // setting_ignore_area_name is also used for labelEditingIgnoreArea further down,
                // so the button and that label stay in step.
                buttonIgnoreArea.Text = m_localized_strings.setting_ignore_area_name;

                labelDisplayMode.Text = m_localized_strings.display_panel_name;

                labelEffect.Text = m_localized_strings.effect_panel_name;
                // Effect-panel captions: exposure value, the flicker choice with its auto, 50 Hz
                // and 60 Hz buttons, lighting, 3DNR and gamma.
                labelEV.Text = m_localized_strings.effect_panel_ev_name;
                labelFlicker.Text = m_localized_strings.effect_panel_flicker_name;
                buttonAuto.Text = m_localized_strings.effect_panel_auto_name;
                button50HZ.Text = m_localized_strings.effect_panel_50hz_name;
                button60HZ.Text = m_localized_strings.effect_panel_60hz_name;
                labelLighting.Text = m_localized_strings.effect_panel_lighting_name;
                label3DNR.Text = m_localized_strings.effect_panel_3dnr_name;
                labelGamma.Text = m_localized_strings.effect_panel_gamma_name;

                // Stored in a field instead of on a control, so the new language appears only
                // where base_pos_string is read later.
                base_pos_string = m_localized_strings.button_baseposition_name;

                // The three field-of-view buttons that ShowBasePositionButton and
                // ShowFovButtonFor180Camera reposition.
                roundedButtonFOV2.Text = m_localized_strings.button_fov2_name;
                roundedButtonFOV3.Text = m_localized_strings.button_fov3_name;
                roundedButtonFOV1.Text = m_localized_strings.button_fov1_name;

                roundedButtonOK.Text = m_localized_strings.button_ok_name;
                roundedButtonCancel.Text = m_localized_strings.button_cancel_name;

                buttonNotification.Text = m_localized_strings.notification_text;

                labelEditingIgnoreArea.Text = m_localized_strings.setting_ignore_area_name;
                // The navigator's tooltip switch comes from json_handler_inst, not from the
                // language strings, so it is reapplied on every language change. SetControlTexts
                // then passes five strings in a fixed order, ending with font_style.
                m_form_navigator.EnableToolTips(json_handler_inst.GetEnableTooltips());
                m_form_navigator.SetControlTexts(m_localized_strings.ap_display_name, m_localized_strings.Navigator_panel_name, m_localized_strings.tips_larger_navigator, m_localized_strings.tips_smaller_navigator, m_localized_strings.font_style);
            }
        }
        #endregion

        #region Navigator

        /// <summary>
        /// Maps the buttons-per-row setting to a panel height: 2 selects the larger layout, 3 the
        /// normal one and 4 the smaller one. Any other value, including 0 or a negative number,
        /// falls back to normal.
        /// </summary>
        private void change_diplay_mode_panel_size() {
            switch (json_handler_inst.GetDisplayModeCountsPerRow()) {
                case 2: { change_diplay_mode_panel_size_larger(); break; }
                case 3: { change_diplay_mode_panel_size_normal(); break; }
                case 4: { change_diplay_mode_panel_size_smaller(); break; }
                default: { change_diplay_mode_panel_size_normal(); break; }
            }

        }

        /// <summary>
        /// Normal layout has three buttons per row. The count picks the height: up to 3 gives one
        /// line, up to 6 two, up to 9 three, and anything above 9 uses the four-line height. For
        /// example, 7 modes give the three-line height. Counts above 12 still get four lines.
        /// Nothing changes in the simple UI.
        /// </summary>
        private void change_diplay_mode_panel_size_normal() {
            if (!m_is_simple_UI) {
                // The 0 is always overwritten, because every branch of the chain below assigns a
                // height.
                int panel_height = 0;
                if (m_main_UI_displaymode_count <= 3) {
                    panel_height = c_display_mode_panel_height_one_line_normal;
                }
                else if (m_main_UI_displaymode_count <= 6) {
                    panel_height = c_display_mode_panel_height_two_line_normal;
                }
                else if (m_main_UI_displaymode_count <= 9) {
                    panel_height = c_display_mode_panel_height_three_line_normal; }
                else {
                    panel_height = c_display_mode_panel_height_four_line_normal; }
                // Only the height varies; the width is the same constant for all three layouts.
                panelDisplayMode.Size = new Size(c_display_mode_panel_width, panel_height);
            }
        }

        /// <summary>
        /// Larger layout has two buttons per row, so heights step every two modes. For example, 5
        /// modes need three lines, and any count above 8 is capped at the five-line height.
        /// </summary>
        private void change_diplay_mode_panel_size_larger() {
            if (!m_is_simple_UI) {
                int panel_height = 0;
                if (m_main_UI_displaymode_count <= 2) {
                    panel_height = c_display_mode_panel_height_one_line_larger;
                }
                else if (m_main_UI_displaymode_count <= 4) {
                    panel_height = c_display_mode_panel_height_two_line_larger;
                }
                else if (m_main_UI_displaymode_count <= 6) {
                    panel_height = c_display_mode_panel_height_three_line_larger;
                }
                else if (m_main_UI_displaymode_count <= 8) {
                    panel_height = c_display_mode_panel_height_four_line_larger;
                }
                else {
                    panel_height = c_display_mode_panel_height_five_line_larger;
                }
                panelDisplayMode.Size = new Size(c_display_mode_panel_width, panel_height);
            }
        }

        /// <summary>
        /// Smaller layout has four buttons per row. Up to 4 modes use one line, up to 8 use two,
        /// and everything above 8, say 9 or 20, uses the three-line height.
        /// </summary>
        private void change_diplay_mode_panel_size_smaller()
        {
            if (!m_is_simple_UI) {
                int panel_height = 0;
                if (m_main_UI_displaymode_count <= 4) {
                    panel_height = c_display_mode_panel_height_one_line_smaller;
                }
                else if (m_main_UI_displaymode_count <= 8) {
                    panel_height = c_display_mode_panel_height_two_line_smaller;
                }
                else {
                    panel_height = c_display_mode_panel_height_three_line_smaller;
                }
                panelDisplayMode.Size = new Size(c_display_mode_panel_width, panel_height);
            }

        }

        /// <summary>
        /// Highlights the compose mode. Its button's focus and normal images come from the
        /// m_compose_mode_image_* fields, while every other icon comes from m_resource_loader.
        /// Every sibling *_mode_layout follows the same pattern: resize the panel, then set one
        /// icon to focus and all the others to normal.
        /// </summary>
        private void compose_mode_layout() {
            change_diplay_mode_panel_size();

            buttonComposeMode.BackgroundImage = m_compose_mode_image_focus;
            buttonFocusMode.BackgroundImage = m_resource_loader.icon_manualfit_normal;
            buttonDisplayModeBodyfit.BackgroundImage = m_resource_loader.icon_bodyfit_normal;
            buttonDisplayModeAudiofit.BackgroundImage = m_resource_loader.icon_audiofit_normal;
            buttonGridMode.BackgroundImage = m_resource_loader.icon_grid_normal;
            buttonPipMode.BackgroundImage = m_resource_loader.icon_present_normal;
            // The speaker button's icon depends on two enable flags. With both set,
            // m_is_single_speaker_mode chooses between the single-speaker and speaker multiple
            // icons. With only speaker mode enabled, it shows the plain speaker icon. When speaker
            // mode is disabled, it shows the single-speaker icon whatever
            // m_enable_single_speaker_mode holds.
            if (m_enable_speaker_mode && m_enable_single_speaker_mode) {
                if (m_is_single_speaker_mode) {
                    buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_singlespeaker_multiple_normal;
                }
                else { buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_speaker_multiple_normal; }
            }
            else if (m_enable_speaker_mode) { buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_speaker_normal; }
            else { buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_singlespeaker_normal; }
            buttonTopdownMode.BackgroundImage = m_resource_loader.icon_topdown_normal;
            button360Mode.BackgroundImage = m_resource_loader.icon_panorama_normal;
            buttonMultiPIPMode.BackgroundImage = m_resource_loader.icon_multipip_normal;
        }

        /// <summary>
        /// Highlights the manual-fit button. Everything else, including the speaker icon choice,
        /// matches compose_mode_layout but uses normal images.
        /// </summary>
        private void focus_mode_layout() {
            change_diplay_mode_panel_size();

            buttonComposeMode.BackgroundImage = m_compose_mode_image_normal;
            buttonFocusMode.BackgroundImage = m_resource_loader.icon_manualfit_focus;
            buttonDisplayModeBodyfit.BackgroundImage = m_resource_loader.icon_bodyfit_normal;
            buttonDisplayModeAudiofit.BackgroundImage = m_resource_loader.icon_audiofit_normal;
            buttonGridMode.BackgroundImage = m_resource_loader.icon_grid_normal;
            buttonPipMode.BackgroundImage = m_resource_loader.icon_present_normal;
            if (m_enable_speaker_mode && m_enable_single_speaker_mode) {
                if (m_is_single_speaker_mode) {
                    buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_singlespeaker_multiple_normal;
                }
                else { buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_speaker_multiple_normal; }
            }
            else if (m_enable_speaker_mode) { buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_speaker_normal; }
            else { buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_singlespeaker_normal; }
            buttonTopdownMode.BackgroundImage = m_resource_loader.icon_topdown_normal;
            button360Mode.BackgroundImage = m_resource_loader.icon_panorama_normal;
            buttonMultiPIPMode.BackgroundImage = m_resource_loader.icon_multipip_normal;
        }

        /// <summary>
        /// Highlights the body-fit button and leaves every other mode button in its normal image.
        /// </summary>
        private void bodyfit_mode_layout() {
            change_diplay_mode_panel_size();

            buttonComposeMode.BackgroundImage = m_compose_mode_image_normal;
            buttonFocusMode.BackgroundImage = m_resource_loader.icon_manualfit_normal;
            buttonDisplayModeBodyfit.BackgroundImage = m_resource_loader.icon_bodyfit_focus;
            buttonDisplayModeAudiofit.BackgroundImage = m_resource_loader.icon_audiofit_normal;
            buttonGridMode.BackgroundImage = m_resource_loader.icon_grid_normal;
            buttonPipMode.BackgroundImage = m_resource_loader.icon_present_normal;
            if (m_enable_speaker_mode && m_enable_single_speaker_mode) {
                if (m_is_single_speaker_mode) {
                    buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_singlespeaker_multiple_normal;
                }
                else { buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_speaker_multiple_normal; }
            }
            else if (m_enable_speaker_mode) { buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_speaker_normal; }
            else { buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_singlespeaker_normal; }
            buttonTopdownMode.BackgroundImage = m_resource_loader.icon_topdown_normal;
            button360Mode.BackgroundImage = m_resource_loader.icon_panorama_normal;
            buttonMultiPIPMode.BackgroundImage = m_resource_loader.icon_multipip_normal;
        }

        /// <summary>
        /// Highlights the audio-fit button and leaves every other mode button in its normal image.
        /// </summary>
        private void audiofit_mode_layout() {
            change_diplay_mode_panel_size();

            buttonComposeMode.BackgroundImage = m_compose_mode_image_normal;
            buttonFocusMode.BackgroundImage = m_resource_loader.icon_manualfit_normal;
            buttonDisplayModeBodyfit.BackgroundImage = m_resource_loader.icon_bodyfit_normal;
            buttonDisplayModeAudiofit.BackgroundImage = m_resource_loader.icon_audiofit_focus;
            buttonGridMode.BackgroundImage = m_resource_loader.icon_grid_normal;
            buttonPipMode.BackgroundImage = m_resource_loader.icon_present_normal;
            if (m_enable_speaker_mode && m_enable_single_speaker_mode) {
                if (m_is_single_speaker_mode) {
                    buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_singlespeaker_multiple_normal;
                }
                else { buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_speaker_multiple_normal; }
            }
            else if (m_enable_speaker_mode) { buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_speaker_normal; }
            else { buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_singlespeaker_normal; }
            buttonTopdownMode.BackgroundImage = m_resource_loader.icon_topdown_normal;
            button360Mode.BackgroundImage = m_resource_loader.icon_panorama_normal;
            buttonMultiPIPMode.BackgroundImage = m_resource_loader.icon_multipip_normal;
        }

        /// <summary>
        /// Highlights the grid button; the speaker icon follows the same four-way choice in its
        /// normal form.
        /// </summary>
        private void grid_mode_layout() {
            change_diplay_mode_panel_size();

            buttonComposeMode.BackgroundImage = m_compose_mode_image_normal;
            buttonFocusMode.BackgroundImage = m_resource_loader.icon_manualfit_normal;
            buttonDisplayModeBodyfit.BackgroundImage = m_resource_loader.icon_bodyfit_normal;
            buttonDisplayModeAudiofit.BackgroundImage = m_resource_loader.icon_audiofit_normal;
            buttonGridMode.BackgroundImage = m_resource_loader.icon_grid_focus;
            buttonPipMode.BackgroundImage = m_resource_loader.icon_present_normal;
            if (m_enable_speaker_mode && m_enable_single_speaker_mode) {
                if (m_is_single_speaker_mode) {
                    buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_singlespeaker_multiple_normal;
                }
                else { buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_speaker_multiple_normal; }
            }
            else if (m_enable_speaker_mode) { buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_speaker_normal; }
            else { buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_singlespeaker_normal; }
            buttonTopdownMode.BackgroundImage = m_resource_loader.icon_topdown_normal;
            button360Mode.BackgroundImage = m_resource_loader.icon_panorama_normal;
            buttonMultiPIPMode.BackgroundImage = m_resource_loader.icon_multipip_normal;
        }

        /// <summary>
        /// Highlights the button whose icons are named present.
        /// </summary>
        private void pip_mode_layout() {
            change_diplay_mode_panel_size();

            buttonComposeMode.BackgroundImage = m_compose_mode_image_normal;
            buttonFocusMode.BackgroundImage = m_resource_loader.icon_manualfit_normal;
            buttonDisplayModeBodyfit.BackgroundImage = m_resource_loader.icon_bodyfit_normal;
            buttonDisplayModeAudiofit.BackgroundImage = m_resource_loader.icon_audiofit_normal;
            buttonGridMode.BackgroundImage = m_resource_loader.icon_grid_normal;
            buttonPipMode.BackgroundImage = m_resource_loader.icon_present_focus;
            if (m_enable_speaker_mode && m_enable_single_speaker_mode) {
                if (m_is_single_speaker_mode) {
                    buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_singlespeaker_multiple_normal;
                }
                else { buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_speaker_multiple_normal; }
            }
            else if (m_enable_speaker_mode) { buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_speaker_normal; }
            else { buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_singlespeaker_normal; }
            buttonTopdownMode.BackgroundImage = m_resource_loader.icon_topdown_normal;
            button360Mode.BackgroundImage = m_resource_loader.icon_panorama_normal;
            buttonMultiPIPMode.BackgroundImage = m_resource_loader.icon_multipip_normal;
        }

        /// <summary>
        /// The only layout where the speaker button takes a focus image. It keeps the same four-way
        /// choice as the others, with each branch using the focus variant of its icon.
        /// </summary>
        private void speaker_mode_layout() {
            change_diplay_mode_panel_size();

            buttonComposeMode.BackgroundImage = m_compose_mode_image_normal;
            buttonFocusMode.BackgroundImage = m_resource_loader.icon_manualfit_normal;
            buttonDisplayModeBodyfit.BackgroundImage = m_resource_loader.icon_bodyfit_normal;
            buttonDisplayModeAudiofit.BackgroundImage = m_resource_loader.icon_audiofit_normal;
            buttonGridMode.BackgroundImage = m_resource_loader.icon_grid_normal;
            buttonPipMode.BackgroundImage = m_resource_loader.icon_present_normal;
            if (m_enable_speaker_mode && m_enable_single_speaker_mode) {
                if (m_is_single_speaker_mode) {
                    buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_singlespeaker_multiple_focus;
                }
                else { buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_speaker_multiple_focus; }
            }
            else if (m_enable_speaker_mode) { buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_speaker_focus; }
            else { buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_singlespeaker_focus; }
            buttonTopdownMode.BackgroundImage = m_resource_loader.icon_topdown_normal;
            button360Mode.BackgroundImage = m_resource_loader.icon_panorama_normal;
            buttonMultiPIPMode.BackgroundImage = m_resource_loader.icon_multipip_normal;
        }

        /// <summary>
        /// Highlights the top-down button and sets every other mode button, including compose, to
        /// its normal image.
        /// </summary>
        private void topdown_mode_layout() {
            change_diplay_mode_panel_size();

            buttonComposeMode.BackgroundImage = m_compose_mode_image_normal;
            buttonFocusMode.BackgroundImage = m_resource_loader.icon_manualfit_normal;
            buttonDisplayModeBodyfit.BackgroundImage = m_resource_loader.icon_bodyfit_normal;
            buttonDisplayModeAudiofit.BackgroundImage = m_resource_loader.icon_audiofit_normal;
            buttonGridMode.BackgroundImage = m_resource_loader.icon_grid_normal;
            buttonPipMode.BackgroundImage = m_resource_loader.icon_present_normal;
            if (m_enable_speaker_mode && m_enable_single_speaker_mode) {
                if (m_is_single_speaker_mode) {
                    buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_singlespeaker_multiple_normal;
                }
                else { buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_speaker_multiple_normal; }
            }
            else if (m_enable_speaker_mode) { buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_speaker_normal; }
            else { buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_singlespeaker_normal; }
            buttonTopdownMode.BackgroundImage = m_resource_loader.icon_topdown_focus;
            button360Mode.BackgroundImage = m_resource_loader.icon_panorama_normal;
            buttonMultiPIPMode.BackgroundImage = m_resource_loader.icon_multipip_normal;
        }

        /// <summary>
        /// Highlights button360Mode, using the panorama focus icon.
        /// </summary>
        private void panorama_mode_layout() {
            change_diplay_mode_panel_size();

            buttonComposeMode.BackgroundImage = m_compose_mode_image_normal;
            buttonFocusMode.BackgroundImage = m_resource_loader.icon_manualfit_normal;
            buttonDisplayModeBodyfit.BackgroundImage = m_resource_loader.icon_bodyfit_normal;
            buttonDisplayModeAudiofit.BackgroundImage = m_resource_loader.icon_audiofit_normal;
            buttonGridMode.BackgroundImage = m_resource_loader.icon_grid_normal;
            buttonPipMode.BackgroundImage = m_resource_loader.icon_present_normal;
            if (m_enable_speaker_mode && m_enable_single_speaker_mode) {
                if (m_is_single_speaker_mode) {
                    buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_singlespeaker_multiple_normal;
                }
                else { buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_speaker_multiple_normal; }
            }
            else if (m_enable_speaker_mode) { buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_speaker_normal; }
            else { buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_singlespeaker_normal; }
            buttonTopdownMode.BackgroundImage = m_resource_loader.icon_topdown_normal;
            button360Mode.BackgroundImage = m_resource_loader.icon_panorama_focus;
            buttonMultiPIPMode.BackgroundImage = m_resource_loader.icon_multipip_normal;
        }

        /// <summary>
        /// Highlights the multi picture-in-picture button; this is the last of the mode layouts.
        /// </summary>
        private void multipip_mode_layout() {
            change_diplay_mode_panel_size();

            buttonComposeMode.BackgroundImage = m_compose_mode_image_normal;
            buttonFocusMode.BackgroundImage = m_resource_loader.icon_manualfit_normal;
            buttonDisplayModeBodyfit.BackgroundImage = m_resource_loader.icon_bodyfit_normal;
            buttonDisplayModeAudiofit.BackgroundImage = m_resource_loader.icon_audiofit_normal;
            buttonGridMode.BackgroundImage = m_resource_loader.icon_grid_normal;
            buttonPipMode.BackgroundImage = m_resource_loader.icon_present_normal;
            if (m_enable_speaker_mode && m_enable_single_speaker_mode) {
                if (m_is_single_speaker_mode) {
                    buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_singlespeaker_multiple_normal;
                }
                else { buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_speaker_multiple_normal; }
            }
            else if (m_enable_speaker_mode) { buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_speaker_normal; }
            else { buttonSpeakerMode.BackgroundImage = m_resource_loader.icon_singlespeaker_normal; }
            buttonTopdownMode.BackgroundImage = m_resource_loader.icon_topdown_normal;
            button360Mode.BackgroundImage = m_resource_loader.icon_panorama_normal;
            buttonMultiPIPMode.BackgroundImage = m_resource_loader.icon_multipip_focus;
        }

        #endregion

        #region Main_page

        /// <summary>
        /// Passing true hides the pin entry in the rectangle context menu, and false shows it
        /// again.
        /// </summary>
        private void HidePinOption(bool to_hide)
        {
            pinToolStripMenuItem.Visible = !to_hide;
        }

        /// <summary>
        /// In manual focus, top-down and 360 display modes, auto detect and the tracking controls
        /// are all disabled. In any other mode, auto detect is enabled, and the tracking picture
        /// box and label are enabled only while m_auto_detect_enabled is set, so tracking can never
        /// be turned on here without detection.
        /// </summary>
        private void EnableAutoDetectButton() {
            if (m_currentDisplaymode == (int)cupola360_ControlCore.DisplayMode.ITEM_FOCUS_MANUAL ||
                m_currentDisplaymode == (int)cupola360_ControlCore.DisplayMode.ITEM_TOPDOWN ||
                m_currentDisplaymode == (int)cupola360_ControlCore.DisplayMode.ITEM_360)
            {
                buttonAutoDetect.Enabled = false;
                pictureBoxAutoTracking.Enabled = false;
                labelAutoTracking.Enabled = false;
            }
            else {
                buttonAutoDetect.Enabled = true;
                if (m_auto_detect_enabled) {
                    pictureBoxAutoTracking.Enabled = true;
                    labelAutoTracking.Enabled = true;
                }
                else {
                    pictureBoxAutoTracking.Enabled = false;
                    labelAutoTracking.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Shows or hides the OK and Cancel pair together, so one is never visible without the
        /// other.
        /// </summary>
        private void ShowOKandCancel(bool show)
        {
            if (show){
                roundedButtonCancel.Show();
                roundedButtonOK.Show();
            }
            else{
                roundedButtonCancel.Hide();
                roundedButtonOK.Hide();
            }
        }

        /// <summary>
        /// If FOV3's right edge reaches or passes the upper panel's width, the three FOV buttons
        /// are packed right to left with 6-pixel gaps. For example, with a panel width of 600 and
        /// each button 80 wide, FOV3 moves to x=514, FOV2 to 428 and FOV1 to 342. This path shows
        /// the edit base-position button but does not call Show on the FOV buttons.
        /// </summary>
        private void ShowBasePositionButton(int fov)
        {
            DebugPrint("Show base position control.");

            if (roundedButtonFOV3.Width + roundedButtonFOV3.Location.X >= panelMainUpper.Width) {
                int new_x = panelMainUpper.Width - roundedButtonFOV3.Width - 6;
                roundedButtonFOV3.Location = new Point(new_x, roundedButtonFOV3.Location.Y);
                new_x = new_x - roundedButtonFOV2.Width - 6;
                roundedButtonFOV2.Location = new Point(new_x, roundedButtonFOV2.Location.Y);
                new_x = new_x - roundedButtonFOV1.Width - 6;
                roundedButtonFOV1.Location = new Point(new_x, roundedButtonFOV1.Location.Y);
            }

            if (!roundedButtonEditBasePosition.Visible) {
                roundedButtonEditBasePosition.Show();
            }
            ChangeDefaultFOV(fov);
        }

        /// <summary>
        /// Uses the same right-edge repacking as ShowBasePositionButton. It then shows all three
        /// FOV buttons and hides the base-position editor, the reverse of what
        /// ShowBasePositionButton does with that button.
        /// </summary>
        private void ShowFovButtonFor180Camera(int fov)
        {
            DebugPrint("Show fov buttons for 180 camera.");
    
            if (roundedButtonFOV3.Width + roundedButtonFOV3.Location.X >= panelMainUpper.Width) {
                int new_x = panelMainUpper.Width - roundedButtonFOV3.Width - 6;
                roundedButtonFOV3.Location = new Point(new_x, roundedButtonFOV3.Location.Y);
                new_x = new_x - roundedButtonFOV2.Width - 6;
                roundedButtonFOV2.Location = new Point(new_x, roundedButtonFOV2.Location.Y);
                new_x = new_x - roundedButtonFOV1.Width - 6;
                roundedButtonFOV1.Location = new Point(new_x, roundedButtonFOV1.Location.Y);
            }

            roundedButtonFOV2.Show();
            roundedButtonFOV3.Show();
            roundedButtonFOV1.Show();
            if (roundedButtonEditBasePosition.Visible) {
                roundedButtonEditBasePosition.Hide();
            }
            ChangeDefaultFOV(fov);
        }

        /// <summary>
        /// Records fov in m_pre_FOV_setting before the switch, so an unsupported value such as 0 or
        /// 4 is still stored even though no FOV change happens and no button is recoloured.
        /// Supported values call the matching ChangeToFOV method and then paint that button's text
        /// with m_button_color. The other two buttons' colours are not reset here.
        /// </summary>
        private void ChangeDefaultFOV(int fov)
        {
            m_pre_FOV_setting = fov;
            switch (fov)
            {
                case 1:
                    {
                        ChangeToFOV1();
                        roundedButtonFOV1.ForeColor = m_button_color;
                        break;
                    }
                case 2:
                    {
                        ChangeToFOV2();
                        roundedButtonFOV2.ForeColor = m_button_color;
                        break;
                    }
                case 3:
                    {
                        ChangeToFOV3();
                        roundedButtonFOV3.ForeColor = m_button_color;
                        break;
                    }
                default: return;
            }
        }

        /// <summary>
        /// Uses 80 pixels of upper-panel height as the threshold. In a shorter panel, the edit
        /// button sits 5 pixels to the right of the notification button, or at x=5 when that button
        /// is hidden, and 5 pixels below the notification button's top.
        /// </summary>
        private void ChangeFOVEditButtonPosition() {
            // adjust position because main panel is adjustable
            if (panelMainUpper.Height < 80) {
                if (buttonNotification.Visible) {
                    roundedButtonEditBasePosition.Location = new Point(buttonNotification.Location.X + buttonNotification.Width + 5, buttonNotification.Location.Y + 5);
                }
                else {
                    roundedButtonEditBasePosition.Location = new Point(5, buttonNotification.Location.Y + 5);
                }
            }
            else {
                // Only the X of 5 survives this line, because the next line replaces the Y with a
                // bottom-aligned value 5 pixels above the panel's lower edge.
                roundedButtonEditBasePosition.Location = new Point(5, 65);
                roundedButtonEditBasePosition.Location = new Point(roundedButtonEditBasePosition.Location.X, panelMainUpper.Height - roundedButtonEditBasePosition.Height - 5);
            }

            // Uses the bottom-aligned Y whichever branch ran. In the short-panel case the label
            // can therefore end up at a different height from the edit button, even though it
            // takes the button's X.
            labelEditingIgnoreArea.Location = new Point(roundedButtonEditBasePosition.Location.X, panelMainUpper.Height - roundedButtonEditBasePosition.Height - 5);

            // Keeps each FOV button's X, which the repacking above may have set, and aligns it 8
            // pixels above the upper panel's bottom edge.
            roundedButtonFOV2.Location = new Point(roundedButtonFOV2.Location.X, panelMainUpper.Height - roundedButtonFOV2.Height - 8);
            roundedButtonFOV3.Location = new Point(roundedButtonFOV3.Location.X, panelMainUpper.Height - roundedButtonFOV3.Height - 8);
            roundedButtonFOV1.Location = new Point(roundedButtonFOV1.Location.X, panelMainUpper.Height - roundedButtonFOV1.Height - 8);

            // OK and Cancel are fixed 15 pixels from the top whatever the panel height.
            roundedButtonCancel.Location = new Point(roundedButtonCancel.Location.X, 15);
            roundedButtonOK.Location = new Point(roundedButtonOK.Location.X, 15);
        }

        /// <summary>
        /// Hides the connection error panel even when there is no video window. All sizing is
        /// skipped while m_mainHwnd is zero.
        /// </summary>
        private void ShowEditVideoWindow(float crop_ratio)
        {
            if (panelConnectionError.Visible) {
                panelConnectionError.Hide();
            }
            if (m_mainHwnd != IntPtr.Zero) {
                m_WindowCreator.ShowWindow(m_mainHwnd, true);
                // Needs a nonzero m_actual_width and m_actual_height. Float division by zero does
                // not throw but yields a ratio that makes the height cast below meaningless. For
                // example, a 1920x1080 source in an 800-wide panel gives a ratio of about 1.778
                // and a render height of 450.
                float actual_ratio = (float)m_actual_width / (float)m_actual_height;
                m_render_video_width = panelMainMiddle.Width;
                m_render_video_height = (int)((float)m_render_video_width / actual_ratio);
                panelMainMiddle.Height = m_render_video_height;

                // Splits the leftover height using integer division and reserves 40 pixels below
                // the lower panel. For example, a 700-high panelMain with a 450-high video leaves
                // 250, so the upper panel gets 125 and the lower panel gets 85.
                int remain_height = panelMain.Height - m_render_video_height;
                panelMainUpper.Height = remain_height / 2;
                panelMainLower.Height = remain_height - panelMainUpper.Height - 40;
                panelMainUpper_height = panelMainUpper.Height;
                panelMainLower_height = panelMainLower.Height;

                m_WindowCreator.SetActualVideoSize(m_actual_width, m_actual_height, crop_ratio);
                // The crop height is one sixth of the source width. The offset scales the
                // remaining height by crop_ratio, truncates it and bumps odd results up by one.
                // For example, width 1800 and height 1002 with ratio 0.5 give 702 * 0.5 = 351,
                // which becomes 352. A negative odd result moves toward zero instead.
                int crop_height = m_actual_width / 6;
                m_180_crop_y_offset = (int)((m_actual_height - (crop_height)) * crop_ratio);
                if (m_180_crop_y_offset % 2 != 0) { m_180_crop_y_offset++; }

                // Converts source pixels to screen pixels, for example 800 / 1920 ≈ 0.417. It must
                // be computed after m_render_video_width is updated above.
                m_video_ratio = (float)m_render_video_width / (float)m_actual_width;
                m_WindowCreator.SetSubWindowSizeRatio(m_video_ratio);
                m_WindowCreator.ChangeWindowPos(m_mainHwnd, 0, 0, m_render_video_width, m_render_video_height, true);

                // Sums the new upper-panel height with the menu strip, top border and caption
                // heights. It has to come after panelMainUpper.Height is set above, or it would
                // use the old height.
                m_context_menu_offset = panelMainUpper.Height + menuStrip.Height + panelTopBorder.Height + panelCaption.Height;

                // adjust position because main panel is adjustable
                ChangeFOVEditButtonPosition();
            }
        }
        #endregion
    }

}
