/*
 * Lays out the main form's display-mode buttons in one of four arrangements and picks a font size
 * that fits a width. The three grid layouts (larger, normal, smaller) walk the same fixed sequence
 * of modes. Each shows and sizes the button for every mode enabled through json_handler_inst or
 * member flags and hides the rest. A cursor shared between them, m_display_mode_button_startpos_x
 * and _y, moves one step per placed button, and m_main_UI_displaymode_count counts them; a
 * per-layout line-break helper reads that count to start new rows, and the panel-resize call reads
 * it before the cursor is reset. The simple layout instead stacks one stored group of modes in a
 * column and steps between up to three groups using m_current_simple_display_mode_group, while
 * GetAdjustedFont stands apart and shrinks a font one point at a time until a string fits.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace DalteLio
{
    public partial class DalteLio : Form
    {
        #region Main UI Size change
        /// <summary>
        /// Large layout: 105x105 buttons starting at x = 29, one step of
        /// c_simple_UI_option_panel_width per shown button. m_main_UI_displaymode_count must start
        /// at 0 because the line-break helper reads it. The y start is expected to be set by the
        /// caller, or left at 15 by the previous run.
        /// </summary>
        private void ChangeDisplayModePosLarger()
        {
            // Only x is reset at the start; y keeps its incoming value. Each of the three grid
            // layouts ends by setting y back to 15, so switching from one layout to another still
            // begins on the top row.
            m_display_mode_button_startpos_x = 29;
            // The counter counts only buttons actually placed in this call. Hidden modes do not
            // advance it, so row breaks depend on how many modes are enabled, not on where a mode
            // sits in the fixed sequence.
            m_main_UI_displaymode_count = 0;

            // Grid compose takes precedence over group compose. Both share buttonComposeMode, so
            // at most one compose button is placed.
            if (json_handler_inst.GetEnableGridComposeMode())
            {
                DebugPrint("Enable grid compose mode");
                // Checking Visible first leaves an already shown button alone; only its position
                // and size are rewritten below, and the same pattern repeats for every mode.
                if (!buttonComposeMode.Visible)
                {
                    buttonComposeMode.Show();
                }

                // The flag is rewritten on every layout pass, so the compose variant always
                // follows the current configuration rather than the state left by an earlier call.
                m_is_group_compose_mode_enabled = false;

                // Each placed button takes the cursor's current position, and the cursor then
                // moves one step right. This place-then-advance order is why the break helper must
                // run before a button, not after it.
                buttonComposeMode.Location = new System.Drawing.Point(m_display_mode_button_startpos_x, m_display_mode_button_startpos_y);
                buttonComposeMode.Size = new System.Drawing.Size(105, 105);
                // Worked example: with compose and focus both enabled, compose sits at x = 29 and
                // focus at x = 29 + c_simple_UI_option_panel_width, both at the incoming y.
                m_display_mode_button_startpos_x += c_simple_UI_option_panel_width;
                m_main_UI_displaymode_count++;
            }
            else if (json_handler_inst.GetEnableGroupComposeMode())
            {
                DebugPrint("Enable group compose mode");
                if (!buttonComposeMode.Visible)
                {
                    buttonComposeMode.Show();
                }

                // Only the group variant swaps the compose icons to the auto images. The grid
                // branch leaves whatever images were assigned before.
                m_is_group_compose_mode_enabled = true;
                m_compose_mode_image_focus = m_resource_loader.icon_compose_auto_focus;
                m_compose_mode_image_normal = m_resource_loader.icon_compose_auto_normal;

                // Position, size and step are identical to the grid compose branch, so the two
                // compose variants occupy the same slot and differ only in the flag and icons.
                buttonComposeMode.Location = new System.Drawing.Point(m_display_mode_button_startpos_x, m_display_mode_button_startpos_y);
                buttonComposeMode.Size = new System.Drawing.Size(105, 105);
                m_display_mode_button_startpos_x += c_simple_UI_option_panel_width;
                m_main_UI_displaymode_count++;
            }
            else
            {
                // With neither compose variant enabled, nothing is placed or counted, so the next
                // enabled mode, usually focus, starts at x = 29.
                buttonComposeMode.Hide();
            }

            // No line-break check runs between compose and focus, so these two always share the
            // first row.
            if (json_handler_inst.GetEnableFocusMode())
            {
                if (!buttonFocusMode.Visible)
                {
                    buttonFocusMode.Show();
                }

                buttonFocusMode.Location = new System.Drawing.Point(m_display_mode_button_startpos_x, m_display_mode_button_startpos_y);
                buttonFocusMode.Size = new System.Drawing.Size(105, 105);
                m_display_mode_button_startpos_x += c_simple_UI_option_panel_width;
                m_main_UI_displaymode_count++;
            }
            else
            {
                buttonFocusMode.Hide();
            }

            // First break check of the large layout. SetNewLinePosIfNeededLarger reads the count
            // left after compose and focus and may move the cursor to a new row before bodyfit is
            // placed.
            SetNewLinePosIfNeededLarger();

            if (json_handler_inst.GetEnableBodyfitMode())
            {
                if (!buttonDisplayModeBodyfit.Visible)
                {
                    buttonDisplayModeBodyfit.Show();
                }

                buttonDisplayModeBodyfit.Location = new System.Drawing.Point(m_display_mode_button_startpos_x, m_display_mode_button_startpos_y);
                buttonDisplayModeBodyfit.Size = new System.Drawing.Size(105, 105);
                m_display_mode_button_startpos_x += c_simple_UI_option_panel_width;
                m_main_UI_displaymode_count++;
            }
            else
            {
                buttonDisplayModeBodyfit.Hide();
            }

            // A break check runs before each later mode whether or not the previous mode was
            // enabled. Breaks therefore happen only between buttons, and none runs after the last
            // mode.
            SetNewLinePosIfNeededLarger();
            // Audiofit needs both the config switch and m_beamforming_available, and topdown
            // further down needs m_is_360_fov. When a flag is false the button is hidden even if
            // the config enables it.
            if (json_handler_inst.GetEnableAudiofitMode() && m_beamforming_available)
            {
                if (!buttonDisplayModeAudiofit.Visible)
                {
                    buttonDisplayModeAudiofit.Show();
                }

                // When beamforming is unavailable this block is skipped and the count stays the
                // same, so grid mode takes the slot audiofit would have used.
                buttonDisplayModeAudiofit.Location = new System.Drawing.Point(m_display_mode_button_startpos_x, m_display_mode_button_startpos_y);
                buttonDisplayModeAudiofit.Size = new System.Drawing.Size(105, 105);
                m_display_mode_button_startpos_x += c_simple_UI_option_panel_width;
                m_main_UI_displaymode_count++;
            }
            else
            {
                buttonDisplayModeAudiofit.Hide();
            }
            SetNewLinePosIfNeededLarger();
            if (json_handler_inst.GetEnableGridMode())
            {
                if (!buttonGridMode.Visible)
                {
                    buttonGridMode.Show();
                }

                buttonGridMode.Location = new System.Drawing.Point(m_display_mode_button_startpos_x, m_display_mode_button_startpos_y);
                buttonGridMode.Size = new System.Drawing.Size(105, 105);
                m_display_mode_button_startpos_x += c_simple_UI_option_panel_width;
                m_main_UI_displaymode_count++;
            }
            else
            {
                buttonGridMode.Hide();
            }

            SetNewLinePosIfNeededLarger();
            // The presentation config switch controls buttonPipMode; this is one entry in the
            // sequence, not two.
            if (json_handler_inst.GetEnablePresentationMode())
            {
                if (!buttonPipMode.Visible)
                {
                    buttonPipMode.Show();
                }

                buttonPipMode.Location = new System.Drawing.Point(m_display_mode_button_startpos_x, m_display_mode_button_startpos_y);
                buttonPipMode.Size = new System.Drawing.Size(105, 105);
                m_display_mode_button_startpos_x += c_simple_UI_option_panel_width;
                m_main_UI_displaymode_count++;
            }
            else
            {
                buttonPipMode.Hide();
            }

            SetNewLinePosIfNeededLarger();
            // Speaker visibility comes from the two member flags, not from json_handler_inst.
            if (m_enable_speaker_mode || m_enable_single_speaker_mode)
            {
                if (!buttonSpeakerMode.Visible)
                {
                    buttonSpeakerMode.Show();
                }

                // Speaker mode is counted like any other mode, so enabling either speaker flag can
                // push topdown, panorama and multi-PIP onto a later row.
                buttonSpeakerMode.Location = new System.Drawing.Point(m_display_mode_button_startpos_x, m_display_mode_button_startpos_y);
                buttonSpeakerMode.Size = new System.Drawing.Size(105, 105);
                m_display_mode_button_startpos_x += c_simple_UI_option_panel_width;
                m_main_UI_displaymode_count++;
            }
            else
            {
                buttonSpeakerMode.Hide();
            }

            SetNewLinePosIfNeededLarger();
            if (json_handler_inst.GetEnableTopdownMode() && m_is_360_fov)
            {
                if (!buttonTopdownMode.Visible)
                {
                    buttonTopdownMode.Show();
                }

                // Topdown is placed only when the field of view flag is set. With it clear,
                // panorama moves up into topdown's slot.
                buttonTopdownMode.Location = new System.Drawing.Point(m_display_mode_button_startpos_x, m_display_mode_button_startpos_y);
                buttonTopdownMode.Size = new System.Drawing.Size(105, 105);
                m_display_mode_button_startpos_x += c_simple_UI_option_panel_width;
                m_main_UI_displaymode_count++;
            }
            else
            {
                buttonTopdownMode.Hide();
            }

            SetNewLinePosIfNeededLarger();
            // GetEnablePanoramaMode drives button360Mode.
            if (json_handler_inst.GetEnablePanoramaMode())
            {
                if (!button360Mode.Visible)
                {
                    button360Mode.Show();
                }

                button360Mode.Location = new System.Drawing.Point(m_display_mode_button_startpos_x, m_display_mode_button_startpos_y);
                button360Mode.Size = new System.Drawing.Size(105, 105);
                m_display_mode_button_startpos_x += c_simple_UI_option_panel_width;
                m_main_UI_displaymode_count++;
            }
            else
            {
                button360Mode.Hide();
            }

            SetNewLinePosIfNeededLarger();
            // Multi-PIP is the last mode in the sequence in all three grid layouts, so no break
            // check follows it and the count after this block is the final total.
            if (json_handler_inst.GetEnableMultiPIPMode())
            {
                if (!buttonMultiPIPMode.Visible)
                {
                    buttonMultiPIPMode.Show();
                }

                buttonMultiPIPMode.Location = new System.Drawing.Point(m_display_mode_button_startpos_x, m_display_mode_button_startpos_y);
                buttonMultiPIPMode.Size = new System.Drawing.Size(105, 105);
                m_display_mode_button_startpos_x += c_simple_UI_option_panel_width;
                m_main_UI_displaymode_count++;
            }
            else
            {
                buttonMultiPIPMode.Hide();
            }

            // The panel is resized while m_main_UI_displaymode_count still holds this run's count.
            // The start position is reset only afterwards, so the next layout starts at (29, 15).
            change_diplay_mode_panel_size_larger();

            m_display_mode_button_startpos_x = 29;
            m_display_mode_button_startpos_y = 15;
        }

        /// <summary>
        /// Second row for the normal layout. Its y equals the one-line panel height constant, so
        /// the second row starts where a one-row panel ends.
        /// </summary>
        private void SetSecondLineDisplayModePositionNormal()
        {
            // x = 30 is the same left margin ChangeDisplayModePosNormal starts from, so buttons on
            // every row line up in the same columns.
            m_display_mode_button_startpos_x = 30;
            m_display_mode_button_startpos_y = c_display_mode_panel_height_one_line_smaller;
        }

        private void SetThirdLineDisplayModePositionNormal()
        {
            // y = 169 is also the literal SetNewLinePosIfNeededNormal compares against. If only
            // one of them changed, the check would never match and x would reset to 30 on every
            // later check, stacking buttons in one slot.
            m_display_mode_button_startpos_x = 30;
            m_display_mode_button_startpos_y = 169;
        }

        /// <summary>
        /// Row breaks for the normal layout: 3 or more placed buttons move to the second row and 6
        /// or more to the third row at y = 169. The y check stops each row from restarting more
        /// than once, because restarting also resets x to 30.
        /// </summary>
        private void SetNewLinePosIfNeededNormal()
        {
            // The higher threshold is tested first, since a count of 6 also satisfies >= 3 and
            // would otherwise never reach the third row. Example: after six buttons the cursor
            // sits at x = 30 + 3*81 = 273 on the second row, and this moves it to (30, 169).
            if(m_main_UI_displaymode_count >= 6)
            {
                if(m_display_mode_button_startpos_y != 169)
                {
                    SetThirdLineDisplayModePositionNormal();
                }
            }
            else if (m_main_UI_displaymode_count >= 3)
            {
                // Example: the third button is placed at x = 192, leaving x = 273 and a count of
                // 3, so the cursor moves to (30, c_display_mode_panel_height_one_line_smaller).
                // Later checks with a count of 4 or 5 find y already equal and let x keep
                // advancing.
                if(m_display_mode_button_startpos_y != c_display_mode_panel_height_one_line_smaller)
                {
                    SetSecondLineDisplayModePositionNormal();
                }
            }
        }

        /// <summary>
        /// Normal layout: 62x62 buttons every 81 pixels from x = 30. With three buttons per row, x
        /// runs 30, 111, 192.
        /// </summary>
        private void ChangeDisplayModePosNormal()
        {
            // y is not set here; it keeps the 15 left by the end of the previous grid layout call
            // unless something else changed it.
            m_display_mode_button_startpos_x = 30;
            // Reset before any placement so the break helper's thresholds of 3 and 6 count only
            // this call's buttons.
            m_main_UI_displaymode_count = 0;

            if (json_handler_inst.GetEnableGridComposeMode())
            {
                DebugPrint("Enable grid compose mode");
                if (!buttonComposeMode.Visible)
                {
                    buttonComposeMode.Show();
                }

                m_is_group_compose_mode_enabled = false;

                buttonComposeMode.Location = new System.Drawing.Point(m_display_mode_button_startpos_x, m_display_mode_button_startpos_y);
                buttonComposeMode.Size = new System.Drawing.Size(62, 62);
                // The 81-pixel step leaves 19 pixels between neighbouring 62-pixel buttons.
                m_display_mode_button_startpos_x += 81;
                m_main_UI_displaymode_count++;
            }
            else if (json_handler_inst.GetEnableGroupComposeMode())
            {
                DebugPrint("Enable group compose mode");
                if (!buttonComposeMode.Visible)
                {
                    buttonComposeMode.Show();
                }

                m_is_group_compose_mode_enabled = true;
                m_compose_mode_image_focus = m_resource_loader.icon_compose_auto_focus;
                m_compose_mode_image_normal = m_resource_loader.icon_compose_auto_normal;

                buttonComposeMode.Location = new System.Drawing.Point(m_display_mode_button_startpos_x, m_display_mode_button_startpos_y);
                buttonComposeMode.Size = new System.Drawing.Size(62, 62);
                m_display_mode_button_startpos_x += 81;
                m_main_UI_displaymode_count++;
            }
            else
            {
                buttonComposeMode.Hide();
            }

            // The normal layout also runs a break check right after compose. The count here is at
            // most 1, below the first threshold of 3, so this call cannot move the cursor.
            SetNewLinePosIfNeededNormal();

            if (json_handler_inst.GetEnableFocusMode())
            {
                if (!buttonFocusMode.Visible)
                {
                    buttonFocusMode.Show();
                }

                buttonFocusMode.Location = new System.Drawing.Point(m_display_mode_button_startpos_x, m_display_mode_button_startpos_y);
                buttonFocusMode.Size = new System.Drawing.Size(62, 62);
                m_display_mode_button_startpos_x += 81;
                m_main_UI_displaymode_count++;
            }
            else
            {
                buttonFocusMode.Hide();
            }

            // The count is at most 2 here, so this check cannot move the cursor either.
            SetNewLinePosIfNeededNormal();
            if (json_handler_inst.GetEnableBodyfitMode())
            {
                if (!buttonDisplayModeBodyfit.Visible)
                {
                    buttonDisplayModeBodyfit.Show();
                }

                buttonDisplayModeBodyfit.Location = new System.Drawing.Point(m_display_mode_button_startpos_x, m_display_mode_button_startpos_y);
                buttonDisplayModeBodyfit.Size = new System.Drawing.Size(62, 62);
                m_display_mode_button_startpos_x += 81;
                m_main_UI_displaymode_count++;
            }
            else
            {
                buttonDisplayModeBodyfit.Hide();
            }

            // First check that can break a row: if compose, focus and bodyfit were all placed, the
            // count is 3 and audiofit starts the second row at x = 30.
            SetNewLinePosIfNeededNormal();
            if (json_handler_inst.GetEnableAudiofitMode() && m_beamforming_available)
            {
                if (!buttonDisplayModeAudiofit.Visible)
                {
                    buttonDisplayModeAudiofit.Show();
                }

                buttonDisplayModeAudiofit.Location = new System.Drawing.Point(m_display_mode_button_startpos_x, m_display_mode_button_startpos_y);
                buttonDisplayModeAudiofit.Size = new System.Drawing.Size(62, 62);
                m_display_mode_button_startpos_x += 81;
                m_main_UI_displaymode_count++;
            }
            else
            {
                buttonDisplayModeAudiofit.Hide();
            }

            // Example: with compose, focus, bodyfit and audiofit placed, audiofit was the first
            // button on row two, the count is 4, the cursor is at x = 111 and grid mode lands
            // there.
            SetNewLinePosIfNeededNormal();
            if (json_handler_inst.GetEnableGridMode())
            {
                if (!buttonGridMode.Visible)
                {
                    buttonGridMode.Show();
                }

                buttonGridMode.Location = new System.Drawing.Point(m_display_mode_button_startpos_x, m_display_mode_button_startpos_y);
                buttonGridMode.Size = new System.Drawing.Size(62, 62);
                m_display_mode_button_startpos_x += 81;
                m_main_UI_displaymode_count++;
            }
            else
            {
                buttonGridMode.Hide();
            }

            if (json_handler_inst.GetEnablePresentationMode())
            {
                // The presentation button is not preceded by the count-based check. Instead it
                // wraps when x has passed 192, the third slot. For example, after four buttons x
                // is 30 + 4*81 = 354, so it wraps. This jump resets x without checking the count,
                // so later buttons on the same row may overwrite it.
                if (m_display_mode_button_startpos_x > 192)
                {
                    SetSecondLineDisplayModePositionNormal();
                }

                if (!buttonPipMode.Visible)
                {
                    buttonPipMode.Show();
                }

                buttonPipMode.Location = new System.Drawing.Point(m_display_mode_button_startpos_x, m_display_mode_button_startpos_y);
                buttonPipMode.Size = new System.Drawing.Size(62, 62);
                m_display_mode_button_startpos_x += 81;
                m_main_UI_displaymode_count++;
            }
            else
            {
                buttonPipMode.Hide();
            }

            // The count-based check runs again after presentation. If presentation brought the
            // count to 6, speaker mode starts the third row at (30, 169).
            SetNewLinePosIfNeededNormal();
            if (m_enable_speaker_mode || m_enable_single_speaker_mode)
            {
                if (!buttonSpeakerMode.Visible)
                {
                    buttonSpeakerMode.Show();
                }

                buttonSpeakerMode.Location = new System.Drawing.Point(m_display_mode_button_startpos_x, m_display_mode_button_startpos_y);
                buttonSpeakerMode.Size = new System.Drawing.Size(62, 62);
                m_display_mode_button_startpos_x += 81;
                m_main_UI_displaymode_count++;
            }
            else
            {
                buttonSpeakerMode.Hide();
            }

            SetNewLinePosIfNeededNormal();
            if (json_handler_inst.GetEnableTopdownMode() && m_is_360_fov)
            {
                if (!buttonTopdownMode.Visible)
                {
                    buttonTopdownMode.Show();
                }

                buttonTopdownMode.Location = new System.Drawing.Point(m_display_mode_button_startpos_x, m_display_mode_button_startpos_y);
                buttonTopdownMode.Size = new System.Drawing.Size(62, 62);
                m_display_mode_button_startpos_x += 81;
                m_main_UI_displaymode_count++;
            }
            else
            {
                buttonTopdownMode.Hide();
            }

            // Example: nine enabled modes fill three rows of three; the ninth button lands at x =
            // 192 on the row at y = 169.
            SetNewLinePosIfNeededNormal();
            if (json_handler_inst.GetEnablePanoramaMode())
            {
                if (!button360Mode.Visible)
                {
                    button360Mode.Show();
                }

                button360Mode.Location = new System.Drawing.Point(m_display_mode_button_startpos_x, m_display_mode_button_startpos_y);
                button360Mode.Size = new System.Drawing.Size(62, 62);
                m_display_mode_button_startpos_x += 81;
                m_main_UI_displaymode_count++;
            }
            else
            {
                button360Mode.Hide();
            }

            SetNewLinePosIfNeededNormal();
            if (json_handler_inst.GetEnableMultiPIPMode())
            {
                if (!buttonMultiPIPMode.Visible)
                {
                    buttonMultiPIPMode.Show();
                }

                buttonMultiPIPMode.Location = new System.Drawing.Point(m_display_mode_button_startpos_x, m_display_mode_button_startpos_y);
                buttonMultiPIPMode.Size = new System.Drawing.Size(62, 62);
                m_display_mode_button_startpos_x += 81;
                m_main_UI_displaymode_count++;
            }
            else
            {
                buttonMultiPIPMode.Hide();
            }

            // The start resets to (30, 15) only after the panel resize, for the next call.
            change_diplay_mode_panel_size_normal();
            m_display_mode_button_startpos_x = 30;
            m_display_mode_button_startpos_y = 15;
        }

        /// <summary>
        /// Second-row start for the smaller layout. Rows are 71 pixels apart (15, 86, 157), leaving
        /// 15 pixels below each 56-pixel button.
        /// </summary>
        private void SetSecondLineDisplayModePositionSmaller()
        {
            m_display_mode_button_startpos_x = 15;
            m_display_mode_button_startpos_y = 86;
        }

        private void SetThirdLineDisplayModePositionSmaller()
        {
            m_display_mode_button_startpos_x = 15;
            // 157 is repeated as a literal in SetNewLinePosIfNeededSmaller. If only one changed,
            // the check would never match and every later check would reset x to 15.
            m_display_mode_button_startpos_y = 157;
        }

        /// <summary>
        /// Row breaks for the smaller layout: four buttons per row, with rows at y = 86 and y =
        /// 157. As in the normal layout, the y check keeps x from resetting more than once per row.
        /// </summary>
        private void SetNewLinePosIfNeededSmaller()
        {
            // Example: four buttons on the first row leave x = 15 + 4*66 = 279. At a count of 4
            // the cursor moves to (15, 86), and at a count of 8 to (15, 157).
            if (m_main_UI_displaymode_count >= 8)
            {
                if (m_display_mode_button_startpos_y != 157)
                {
                    SetThirdLineDisplayModePositionSmaller();
                }
            }
            else if (m_main_UI_displaymode_count >= 4)
            {
                // Once y is 86, checks with counts of 5 to 7 skip the reset, so x keeps advancing
                // along the second row.
                if (m_display_mode_button_startpos_y != 86)
                {
                    SetSecondLineDisplayModePositionSmaller();
            }
            }
        }
        /// <summary>
        /// Smaller layout: 56x56 buttons every 66 pixels from x = 15, so four per row fit from x =
        /// 15 to x = 213.
        /// </summary>
        private void ChangeDisplayModePosSmaller()
        {
            // As in the other grid layouts, y is not set here; only x and the counter restart.
            m_display_mode_button_startpos_x = 15;
            m_main_UI_displaymode_count = 0;

            if (json_handler_inst.GetEnableGridComposeMode())
            {
                DebugPrint("Enable grid compose mode");
                if (!buttonComposeMode.Visible)
                {
                    buttonComposeMode.Show();
                }

                m_is_group_compose_mode_enabled = false;

                buttonComposeMode.Location = new System.Drawing.Point(m_display_mode_button_startpos_x, m_display_mode_button_startpos_y);
                buttonComposeMode.Size = new System.Drawing.Size(56, 56);
                // The 66-pixel step leaves 10 pixels between neighbouring 56-pixel buttons.
                m_display_mode_button_startpos_x += 66;
                m_main_UI_displaymode_count++;
            }
            else if (json_handler_inst.GetEnableGroupComposeMode())
            {
                DebugPrint("Enable group compose mode");
                if (!buttonComposeMode.Visible)
                {
                    buttonComposeMode.Show();
                }

                m_is_group_compose_mode_enabled = true;
                m_compose_mode_image_focus = m_resource_loader.icon_compose_auto_focus;
                m_compose_mode_image_normal = m_resource_loader.icon_compose_auto_normal;

                buttonComposeMode.Location = new System.Drawing.Point(m_display_mode_button_startpos_x, m_display_mode_button_startpos_y);
                buttonComposeMode.Size = new System.Drawing.Size(56, 56);
                m_display_mode_button_startpos_x += 66;
                m_main_UI_displaymode_count++;
            }
            else
            {
                // Without a compose button, focus takes x = 15 and the first row holds focus plus
                // the next three enabled modes.
                buttonComposeMode.Hide();
            }

            // Focus has no line-break check before it, the same as in the large layout. Compose
            // and focus always share the first row.
            if (json_handler_inst.GetEnableFocusMode())
            {
                if (!buttonFocusMode.Visible)
                {
                    buttonFocusMode.Show();
                }

                buttonFocusMode.Location = new System.Drawing.Point(m_display_mode_button_startpos_x, m_display_mode_button_startpos_y);
                buttonFocusMode.Size = new System.Drawing.Size(56, 56);
                m_display_mode_button_startpos_x += 66;
                m_main_UI_displaymode_count++;
            }
            else
            {
                buttonFocusMode.Hide();
            }

            // First break check of the smaller layout. The count is at most 2 here, below the
            // threshold of 4, so it cannot move the cursor.
            SetNewLinePosIfNeededSmaller();
            if (json_handler_inst.GetEnableBodyfitMode())
            {
                if (!buttonDisplayModeBodyfit.Visible)
                {
                    buttonDisplayModeBodyfit.Show();
                }

                buttonDisplayModeBodyfit.Location = new System.Drawing.Point(m_display_mode_button_startpos_x, m_display_mode_button_startpos_y);
                buttonDisplayModeBodyfit.Size = new System.Drawing.Size(56, 56);
                m_display_mode_button_startpos_x += 66;
                m_main_UI_displaymode_count++;
            }
            else
            {
                buttonDisplayModeBodyfit.Hide();
            }

            // The count is at most 3 here, so this check cannot move the cursor either.
            SetNewLinePosIfNeededSmaller();
            if (json_handler_inst.GetEnableAudiofitMode() && m_beamforming_available)
            {
                if (!buttonDisplayModeAudiofit.Visible)
                {
                    buttonDisplayModeAudiofit.Show();
                }

                buttonDisplayModeAudiofit.Location = new System.Drawing.Point(m_display_mode_button_startpos_x, m_display_mode_button_startpos_y);
                buttonDisplayModeAudiofit.Size = new System.Drawing.Size(56, 56);
                m_display_mode_button_startpos_x += 66;
                m_main_UI_displaymode_count++;
            }
            else
            {
                buttonDisplayModeAudiofit.Hide();
            }

            // First check that can break a row: if compose, focus, bodyfit and audiofit were all
            // placed, the count is 4 and grid mode starts the second row at (15, 86).
            SetNewLinePosIfNeededSmaller();
            if (json_handler_inst.GetEnableGridMode())
            {
                if (!buttonGridMode.Visible)
                {
                    buttonGridMode.Show();
                }

                buttonGridMode.Location = new System.Drawing.Point(m_display_mode_button_startpos_x, m_display_mode_button_startpos_y);
                buttonGridMode.Size = new System.Drawing.Size(56, 56);
                m_display_mode_button_startpos_x += 66;
                m_main_UI_displaymode_count++;
            }
            else
            {
                buttonGridMode.Hide();
            }

            SetNewLinePosIfNeededSmaller();
            if (json_handler_inst.GetEnablePresentationMode())
            {
                if (!buttonPipMode.Visible)
                {
                    buttonPipMode.Show();
                }

                buttonPipMode.Location = new System.Drawing.Point(m_display_mode_button_startpos_x, m_display_mode_button_startpos_y);
                buttonPipMode.Size = new System.Drawing.Size(56, 56);
                m_display_mode_button_startpos_x += 66;
                m_main_UI_displaymode_count++;
            }
            else
            {
                buttonPipMode.Hide();
            }

            SetNewLinePosIfNeededSmaller();
            if (m_enable_speaker_mode || m_enable_single_speaker_mode)
            {
                if (!buttonSpeakerMode.Visible)
                {
                    buttonSpeakerMode.Show();
                }

                buttonSpeakerMode.Location = new System.Drawing.Point(m_display_mode_button_startpos_x, m_display_mode_button_startpos_y);
                buttonSpeakerMode.Size = new System.Drawing.Size(56, 56);
                m_display_mode_button_startpos_x += 66;
                m_main_UI_displaymode_count++;
            }
            else
            {
                buttonSpeakerMode.Hide();
            }

            SetNewLinePosIfNeededSmaller();
            if (json_handler_inst.GetEnableTopdownMode() && m_is_360_fov)
            {
                if (!buttonTopdownMode.Visible)
                {
                    buttonTopdownMode.Show();
                }

                buttonTopdownMode.Location = new System.Drawing.Point(m_display_mode_button_startpos_x, m_display_mode_button_startpos_y);
                buttonTopdownMode.Size = new System.Drawing.Size(56, 56);
                m_display_mode_button_startpos_x += 66;
                m_main_UI_displaymode_count++;
            }
            else
            {
                buttonTopdownMode.Hide();
            }

            // Example: with all ten modes enabled, rows hold four, four and two buttons, and
            // panorama and multi-PIP sit at x = 15 and x = 81 on the row at y = 157.
            SetNewLinePosIfNeededSmaller();
            if (json_handler_inst.GetEnablePanoramaMode())
            {
                if (!button360Mode.Visible)
                {
                    button360Mode.Show();
                }

                button360Mode.Location = new System.Drawing.Point(m_display_mode_button_startpos_x, m_display_mode_button_startpos_y);
                button360Mode.Size = new System.Drawing.Size(56, 56);
                m_display_mode_button_startpos_x += 66;
                m_main_UI_displaymode_count++;
            }
            else
            {
                button360Mode.Hide();
            }

            SetNewLinePosIfNeededSmaller();
            if (json_handler_inst.GetEnableMultiPIPMode())
            {
                if (!buttonMultiPIPMode.Visible)
                {
                    buttonMultiPIPMode.Show();
                }

                buttonMultiPIPMode.Location = new System.Drawing.Point(m_display_mode_button_startpos_x, m_display_mode_button_startpos_y);
                buttonMultiPIPMode.Size = new System.Drawing.Size(56, 56);
                m_display_mode_button_startpos_x += 66;
                m_main_UI_displaymode_count++;
            }
            else
            {
                buttonMultiPIPMode.Hide();
            }

            // The start resets to (15, 15) for the next call, after the panel is sized.
            change_diplay_mode_panel_size_smaller();
            m_display_mode_button_startpos_x = 15;
            m_display_mode_button_startpos_y = 15;
        }

        /// <summary>
        /// Hides every display-mode button, then shows only the modes in current_group, stacked
        /// from (5, 14) downwards 35 pixels apart, in list order. Each list entry advances the row,
        /// even a value matching no mode, which leaves a gap. An empty list leaves every button
        /// hidden.
        /// </summary>
        private void LocateDisplayModePosSimple(List<int> current_group)
        {
            // The simple layout uses its own cursor fields, so the grid layouts' cursor and
            // counter are left untouched.
            m_display_mode_button_startpos_x_simple = 5;
            m_display_mode_button_startpos_y_simple = 14;

            // Hiding before showing ensures that a button shown for a previous group does not stay
            // visible at its old position.
            if (buttonComposeMode.Visible)
            {
                buttonComposeMode.Hide();
            }

            if (buttonFocusMode.Visible)
            {
                buttonFocusMode.Hide();
            }

            if (buttonGridMode.Visible)
            {
                buttonGridMode.Hide();
            }

            if (buttonSpeakerMode.Visible)
            {
                buttonSpeakerMode.Hide();
            }

            if (buttonPipMode.Visible)
            {
                buttonPipMode.Hide();
            }

            if (buttonTopdownMode.Visible)
            {
                buttonTopdownMode.Hide();
            }

            if (button360Mode.Visible)
            {
                button360Mode.Hide();
            }

            if (buttonDisplayModeBodyfit.Visible)
            {
                buttonDisplayModeBodyfit.Hide();
            }

            if (buttonDisplayModeAudiofit.Visible)
            {
                buttonDisplayModeAudiofit.Hide();
            }

            if (buttonMultiPIPMode.Visible)
            {
                buttonMultiPIPMode.Hide();
            }

            // Each entry is tested against every mode constant, and the row step is applied once
            // per entry afterwards. Example: [ITEM_GRID, ITEM_PIP] puts grid at (5, 14) and PIP at
            // (5, 49), leaving the cursor at 84.
            foreach (int item in current_group)
            {
                if (item == (int)cupola360_ControlCore.DisplayMode.ITEM_COMPOSE)
                {
                    // Only Location is set. Buttons keep whatever size the last grid layout or
                    // other code gave them.
                    buttonComposeMode.Location = new System.Drawing.Point(m_display_mode_button_startpos_x_simple, m_display_mode_button_startpos_y_simple);
                    buttonComposeMode.Show();
                }

                if (item == (int)cupola360_ControlCore.DisplayMode.ITEM_FOCUS_MANUAL)
                {
                    buttonFocusMode.Location = new System.Drawing.Point(m_display_mode_button_startpos_x_simple, m_display_mode_button_startpos_y_simple);
                    buttonFocusMode.Show();
                }

                if (item == (int)cupola360_ControlCore.DisplayMode.ITEM_BODY_FIT)
                {
                    buttonDisplayModeBodyfit.Location = new System.Drawing.Point(m_display_mode_button_startpos_x_simple, m_display_mode_button_startpos_y_simple);
                    buttonDisplayModeBodyfit.Show();
                }

                if (item == (int)cupola360_ControlCore.DisplayMode.ITEM_AUDIO_FIT)
                {
                    buttonDisplayModeAudiofit.Location = new System.Drawing.Point(m_display_mode_button_startpos_x_simple, m_display_mode_button_startpos_y_simple);
                    buttonDisplayModeAudiofit.Show();
                }

                if (item == (int)cupola360_ControlCore.DisplayMode.ITEM_GRID)
                {
                    buttonGridMode.Location = new System.Drawing.Point(m_display_mode_button_startpos_x_simple, m_display_mode_button_startpos_y_simple);
                    buttonGridMode.Show();
                }

                if (item == (int)cupola360_ControlCore.DisplayMode.ITEM_PIP)
                {
                    buttonPipMode.Location = new System.Drawing.Point(m_display_mode_button_startpos_x_simple, m_display_mode_button_startpos_y_simple);
                    buttonPipMode.Show();
                }

                // ITEM_SPEAKTOR selects buttonSpeakerMode.
                if (item == (int)cupola360_ControlCore.DisplayMode.ITEM_SPEAKTOR)
                {
                    buttonSpeakerMode.Location = new System.Drawing.Point(m_display_mode_button_startpos_x_simple, m_display_mode_button_startpos_y_simple);
                    buttonSpeakerMode.Show();
                }

                if (item == (int)cupola360_ControlCore.DisplayMode.ITEM_TOPDOWN)
                {
                    buttonTopdownMode.Location = new System.Drawing.Point(m_display_mode_button_startpos_x_simple, m_display_mode_button_startpos_y_simple);
                    buttonTopdownMode.Show();
                }

                if (item == (int)cupola360_ControlCore.DisplayMode.ITEM_360)
                {
                    button360Mode.Location = new System.Drawing.Point(m_display_mode_button_startpos_x_simple, m_display_mode_button_startpos_y_simple);
                    button360Mode.Show();
                }

                if (item == (int)cupola360_ControlCore.DisplayMode.ITEM_MULTIPIP)
                {
                    buttonMultiPIPMode.Location = new System.Drawing.Point(m_display_mode_button_startpos_x_simple, m_display_mode_button_startpos_y_simple);
                    buttonMultiPIPMode.Show();
                }

                // If a mode appears twice, its button is moved to the later slot and the earlier
                // slot stays empty.
                m_display_mode_button_startpos_y_simple = m_display_mode_button_startpos_y_simple + 35;
            }
        }

        /// <summary>
        /// Scrolling layout that shows one group of up to three display-mode groups at a time. A
        /// scroll of 0 jumps to whichever group holds the current display mode, 1 moves one group
        /// up and 2 moves one group down. Any other value repositions nothing and only refreshes
        /// the scroll buttons.
        /// </summary>
        private void ChangeDisplayModePosSimple(int scroll)
        {
            int mode_count = m_enabled_display_mode_list.Count;

            if (scroll == 0)
            {
                // Read once so all three searches compare against the same value.
                int display_mode = m_currentDisplaymode;

                // The groups are searched in order, so a mode listed in more than one group opens
                // the first of them. If the current mode is in no group, the shown buttons and the
                // group index are left as they were.
                if (m_enabled_display_mode_group1.FindIndex(x => x == display_mode) != -1)
                {
                    LocateDisplayModePosSimple(m_enabled_display_mode_group1);
                    // The index is set only when the mode was found. It is the value that scroll 1
                    // and 2 step from and that the arrow logic below reads.
                    m_current_simple_display_mode_group = 1;
                }
                else if (m_enabled_display_mode_group2.FindIndex(x => x == display_mode) != -1)
                {
                    LocateDisplayModePosSimple(m_enabled_display_mode_group2);
                    m_current_simple_display_mode_group = 2;
                }
                else if (m_enabled_display_mode_group3.FindIndex(x => x == display_mode) != -1)
                {
                    LocateDisplayModePosSimple(m_enabled_display_mode_group3);
                    m_current_simple_display_mode_group = 3;
                }
            }
            else if (scroll == 1) // scroll up
            {
                // Scrolling up stops at group 1 and scrolling down stops at
                // m_enabled_display_mode_max_group, so extra presses past either end do nothing.
                if (m_current_simple_display_mode_group > 1)
                {
                    // The index changes before the layout call, so each branch shows the group the
                    // index now names. Example: from group 3, scroll up gives 2 and shows
                    // m_enabled_display_mode_group2.
                    m_current_simple_display_mode_group--;
                    if (m_current_simple_display_mode_group == 1)
                    {
                        LocateDisplayModePosSimple(m_enabled_display_mode_group1);
                    }
                    else if (m_current_simple_display_mode_group == 2)
                    {
                        LocateDisplayModePosSimple(m_enabled_display_mode_group2);
                    }
                    else if (m_current_simple_display_mode_group == 3)
                    {
                        LocateDisplayModePosSimple(m_enabled_display_mode_group3);
                    }
                }
            }
            else if (scroll == 2) // scroll down
            {
                // Example with m_enabled_display_mode_max_group = 2: from group 1 a scroll down
                // shows group 2. A second press finds 2 < 2 false and changes nothing.
                if (m_current_simple_display_mode_group < m_enabled_display_mode_max_group)
                {
                    m_current_simple_display_mode_group++;
                    // After an increment the value is at least 2, so this branch cannot be
                    // reached. The group-3 branch only shows buttons when the max group is 3 or
                    // more.
                    if (m_current_simple_display_mode_group == 1)
                    {
                        LocateDisplayModePosSimple(m_enabled_display_mode_group1);
                    }
                    else if (m_current_simple_display_mode_group == 2)
                    {
                        LocateDisplayModePosSimple(m_enabled_display_mode_group2);
                    }
                    else if (m_current_simple_display_mode_group == 3)
                    {
                        LocateDisplayModePosSimple(m_enabled_display_mode_group3);
                    }
                }
            }

            // At the first group only scroll-down shows, at the last only scroll-up, and between
            // them both.
            if (m_current_simple_display_mode_group <= 1)
            {
                // The <= 1 test comes first, so whenever the index is 1 this branch is taken,
                // whatever the maximum group is.
                buttonScrollUp.Hide();

                if (!buttonScrollDown.Visible)
                {
                    buttonScrollDown.Show();
                }
            }
            else if (m_current_simple_display_mode_group >= m_enabled_display_mode_max_group)
            {
                // Reached when the index is at or past the maximum group and above 1, so only the
                // up arrow stays.
                buttonScrollDown.Hide();

                if (!buttonScrollUp.Visible)
                {
                    buttonScrollUp.Show();
                }
            }
            else
            {
                // Example: index 2 with a maximum of 3 shows both arrows.
                if (!buttonScrollUp.Visible)
                {
                    buttonScrollUp.Show();
                }

                if (!buttonScrollDown.Visible)
                {
                    buttonScrollDown.Show();
                }
            }
        }
        /// <summary>
        /// Picks the largest whole-point size from maxFontSize down to minFontSize at which the
        /// measured string is strictly narrower than containerWidth. Each try creates a new Font,
        /// and the ones rejected are disposed here. If minFontSize is greater than maxFontSize
        /// the loop never runs, so testFont stays null and smallestOnFail returns null.
        /// </summary>
        public Font GetAdjustedFont(Graphics g, string graphicString, Font originalFont, int containerWidth, int maxFontSize, int minFontSize, bool smallestOnFail)
        {
            // Null until the first try, which is why both Dispose calls use the null-conditional
            // operator.
            Font testFont = null;
            // Sizes step by whole points because the counter is an int, even though Font accepts
            // fractional sizes. Example: max 12, min 8, container 100: if size 12 measures 110 and
            // 11 measures 101, both fail; 10 measures 92 and is returned, and the 12 and 11 fonts
            // have already been disposed.
            for (int adjustedSize = maxFontSize; adjustedSize >= minFontSize; adjustedSize--)
            {
                // A size that did not fit is released before the next one is tried.
                testFont?.Dispose();
                // Only Name and Style are taken from originalFont. This constructor measures size
                // in points, so originalFont's own Unit is not carried over.
                testFont = new Font(originalFont.Name, adjustedSize, originalFont.Style);
                // The width is measured with the given Graphics, so it depends on that object's
                // page unit and resolution and is compared with containerWidth in those units.
                SizeF adjustedSizeNew = g.MeasureString(graphicString, testFont);
                // The measured width is rounded to the nearest integer before comparing, so a
                // width of 99.4 counts as 99 and fits a 100-pixel container, while 99.5 rounds to
                // 100 and does not fit.
                if (containerWidth > Convert.ToInt32(adjustedSizeNew.Width))
                {
                    // The returned font is newly created and belongs to the caller, which must
                    // dispose it.
                    return testFont;
                }
            }

            // Nothing fit: testFont now holds the minFontSize font, which is still wider than the
            // container, and it is returned only when the caller asks for it. Otherwise the
            // caller's own font comes back.
            if (smallestOnFail)
            {
                // Returned even though it is too wide. It is the minFontSize font, or null when
                // the loop never ran.
                return testFont;
            }
            else
            {
                testFont?.Dispose();
                // The caller gets its own font back, so it should compare the result with
                // originalFont by reference before disposing it.
                return originalFont;
            }
        }
        #endregion Main UI MOde
    }
}
