/*
 * Switches a window between a full layout and a compact, always-on-top simple mode, and keeps the
 * layout fitted to the camera's aspect ratio. EnterSimpleUI and LeaveSimpleUI hide or restore
 * panels, swap the caption buttons and resize and place the form, while HandleNormalResizing
 * recomputes panel heights and the embedded video window whenever the normal layout changes size.
 * Both modes share m_is_simple_UI and m_should_be_simple_UI, so a mode change asked for while
 * minimized is deferred until the next resize. The rest drives connection status text, the LAN
 * camera list, control enabling and startup settings read from the registry.
 */
using CustomComboBox;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DalteLio
{
    public partial class DalteLio : Form
    {
        /// <summary>
        /// Builds the compact layout. When the form is minimized the request is only recorded in
        /// m_should_be_simple_UI, and HandleNormalResizing carries it out once the window is shown
        /// again.
        /// </summary>
        private void EnterSimpleUI()
        {
            // For handling enter simple UI immediately upon connecting to camera 
            if (m_is_simple_UI)
            {
                // An early return for the case already in simple mode, which also drops any
                // pending request so a later resize does not call this method again.
                m_should_be_simple_UI = false; // 如果已經在簡易模式，則將旗標設為false
                return;
            }

            // For handling enter simple UI immediately upon connecting to camera 
            if (WindowState == FormWindowState.Minimized)
            {
                m_should_be_simple_UI = true;
                return;
            }
            // From here the switch really happens, so the pending request is consumed.
            m_should_be_simple_UI = false; // 不再把攝影機設為初始化簡易模式

            if (m_enter_edit_base_mode || m_enter_edit_ignore_mode)             // 若是在編輯忽略區時，按下簡易模式，則將編輯忽略區功能取消
            {
                // Calls the cancel button's handler so the edit overlay is closed before the
                // panels it relies on are hidden.
                roundedButtonCancel_Click(this, new System.EventArgs());
            }
            // Detached while the layout is rebuilt so the many Size, Location and WindowState
            // changes below do not run HandleNormalResizing, which would overwrite the saved
            // full-layout sizes; it is attached again at the end.
            SizeChanged -= FormVC_SizeChanged;

            m_is_simple_UI = true;
            // Saved so LeaveSimpleUI can maximize the window again if it was maximized before.
            pre_window_state = WindowState;
            if (WindowState != FormWindowState.Normal)
            {
                WindowState = FormWindowState.Normal;
            }

            // Fixed extra space around the video: 50 px across for the option strip and 38 px down
            // for the caption.
            int down_caption_width = 50;
            int down_caption_height = 38;
            int render_width = 384;
            int render_height = 128;

            int main_min_width = render_width + down_caption_width;
            int main_min_height = render_height + down_caption_height;
            // The video width follows the camera aspect at a fixed height of 128. With a 1600x800
            // camera the ratio is 2.0, render_width is 256, and the minimum form size becomes 306
            // x 166. Without a known camera size the 384 x 128 default is kept.
            if (m_actual_width != 0 && m_actual_height != 0)
            {
                // Zoom out in simple UI
                float in_window_ratio = (float)m_actual_width / (float)m_actual_height;

                render_width = (int)(render_height * in_window_ratio);

                main_min_width = render_width + down_caption_width;
            }
            // The minimum size is set first so the next two Size assignments are not clamped by
            // the larger full-layout minimum.
            MinimumSize = new Size(main_min_width, main_min_height);
            Size = new Size(800, 450);
            Size = new Size(main_min_width, main_min_height);

            // Places the small window 100 px in from the right edge of the screen it is on, one
            // tenth of the working height down. On a primary screen with a 1920 x 1040 working
            // area and a 306 px wide form, x is 1514 and y is 104.
            int x = 0;
            int y = 0;
            Screen current_screen = Screen.FromControl(this);
            if (current_screen.Primary) // 此螢幕為主螢幕
            {
                x = current_screen.WorkingArea.Width - main_min_width - 100;
            }
            else if (current_screen.Bounds.X < 0) // 此螢幕位在主螢幕的左側
            {
                // For a screen left of the primary one, x starts at 0, so the form is placed so
                // that its right edge sits 100 px to the left of the primary screen's origin.
                x -= (main_min_width + 100);
            }
            else // 此螢幕為主螢幕旁的副螢幕 或 此螢幕位在主螢幕的右側
            {
                x = current_screen.Bounds.X + current_screen.WorkingArea.Width - main_min_width - 100;
            }
            y = current_screen.WorkingArea.Height / 10;
            // Bounds.Y is added only for a non-primary screen, because on the primary screen the
            // origin is already at y = 0.
            if (!current_screen.Primary)
            {
                y += current_screen.Bounds.Y;
            }
            Location = new Point(x, y);

            // The tools and effect content visibility is remembered here so LeaveSimpleUI shows
            // again only those that were open.
            m_is_panel_tool_visible = panelToolsContent.Visible;
            m_is_panel_effect_visible = panelEffectContent.Visible;
            panelMainUpper.Hide();
            panelMainLower.Hide();
            panelNavigatorContainer.Hide();
            panelToolsCaption.Hide();
            panelToolsContent.Hide();
            panelEffectCaption.Hide();
            panelDisplayModeCaption.Hide();
            // The display-mode buttons are the only option panel that stays visible in simple
            // mode, so their content is forced visible even if the user had collapsed it.
            if (!panelDisplaModeContent.Visible)
            {
                panelDisplaModeContent.Show();
            }
            panelEffectContent.Hide();
            panelOptionRemain.Hide();
            menuStrip.Hide();
            pictureBoxMaximize.Hide();
            if (panelContainPoweredBy.Visible)
            {
                panelContainPoweredBy.Hide();
            }

            // Adjust button position
            pictureBoxMinimize.Location = pictureBoxSimpleUI.Location;
            // The minimize button takes the simple-mode button's place, and that button moves into
            // the slot of the now hidden maximize button.
            pictureBoxSimpleUI.Location = pictureBoxMaximize.Location;

            // The scroll buttons page through the display-mode buttons, which no longer fit in the
            // 128 px high strip.
            buttonScrollUp.Show();
            buttonScrollDown.Show();

            // Main form layout
            panelMain.Size = new Size(render_width, render_height);
            panelMainMiddle.Size = new Size(render_width, render_height);

            // Options layout
            panelOptions.AutoScroll = false;
            // The option strip keeps its 40 px width and is as tall as the video; auto-scroll is
            // off because paging is done by the scroll buttons.
            panelOptions.Size = new Size(40, render_height);
            panelDisplayMode.Size = new Size(40, render_height);

            // Display mode buttons
            buttonComposeMode.Size = new Size(30, 30);
            buttonFocusMode.Size = new Size(30, 30);
            buttonGridMode.Size = new Size(30, 30);
            buttonSpeakerMode.Size = new Size(30, 30);
            buttonPipMode.Size = new Size(30, 30);
            buttonTopdownMode.Size = new Size(30, 30);
            button360Mode.Size = new Size(30, 30);
            buttonDisplayModeBodyfit.Size = new Size(30, 30);
            buttonDisplayModeAudiofit.Size = new Size(30, 30);
            buttonMultiPIPMode.Size = new Size(30, 30);

            // In simple mode the menu strip and the upper panel are hidden, so the context menu
            // offset is only the border plus the caption.
            m_context_menu_offset = panelTopBorder.Height + panelCaption.Height;

            // Update the tooltip
            if (json_handler_inst.GetEnableTooltips())
            {
                m_ToolTip.SetToolTip(pictureBoxSimpleUI, m_localized_strings.tips_to_general_ui);
            }

            // Update sub window
            if (m_mainHwnd != System.IntPtr.Zero)
            {
                // The video window is resized to the render area and is shown only when the
                // connection error panel is not covering it.
                bool is_error_panel_visible = panelConnectionError.Visible;

                // The scale between the rendered width and the camera's real width. For example
                // 256 / 1600 gives 0.16, which EnableMirror later uses to scale the base-position
                // offset.
                m_video_ratio = (float)render_width / (float)m_actual_width;
                m_WindowCreator.SetSubWindowSizeRatio(m_video_ratio);
                m_WindowCreator.ChangeWindowPos(m_mainHwnd, 0, 0, render_width, render_height, !is_error_panel_visible);
            }

            ChangeDisplayModePosSimple(0);

            // Checked again here because the cancel handler above may not have cleared base-edit
            // mode.
            if (m_enter_edit_base_mode)
            {
                CancelBaseposition();
            }

            SizeChanged += FormVC_SizeChanged;

            // The compact window stays above other windows until LeaveSimpleUI turns this off.
            TopMost = true;
            pictureBoxSimpleUI.Image = m_resource_loader.icon_enlarge_normal;
        }

        /// <summary>
        /// Restores the full layout from the sizes HandleNormalResizing recorded last, then re-runs
        /// the normal resize logic and keeps the window on its screen.
        /// </summary>
        private void LeaveSimpleUI()
        {
            // For handling leave simple UI immediately upon connecting to camera 
            if (WindowState == FormWindowState.Minimized)
            {
                // While minimized, only a pending switch into simple mode is cancelled; the
                // current mode is left as it is.
                m_should_be_simple_UI = false;
                return;
            }
            // Outside simple UI there is nothing to leave: the normal layout and window state stay.
            if (!m_is_simple_UI)
            {
                return;
            }

            // Detached for the same reason as in EnterSimpleUI. Here m_is_simple_UI is cleared
            // first, so any resize handled at this point would run HandleNormalResizing while the
            // panels are still hidden.
            SizeChanged -= FormVC_SizeChanged;

            m_is_simple_UI = false;

            // adjust the main form's minimum size and ui size
            MinimumSize = new Size(800, 450);

            Screen current_screen = Screen.FromControl(this);
            // If the saved size would not fit the current screen, both dimensions are shrunk to 50
            // px below the working area. With a 1920 x 1040 working area, a saved 1920 x 1000
            // becomes 1870 x 990.
            if (m_general_UI_width >= current_screen.WorkingArea.Width ||
                   m_general_UI_height >= current_screen.WorkingArea.Height)
            {
                m_general_UI_width = current_screen.WorkingArea.Width - 50;
                m_general_UI_height = current_screen.WorkingArea.Height - 50;
            }

            if (pre_window_state == FormWindowState.Maximized)
            {
                // MaximizedBounds is relative to the screen's origin, so the offsets turn the
                // working area into screen-relative coordinates, which places maximization clear
                // of a taskbar on the left or top.
                int x_offset = current_screen.WorkingArea.X - current_screen.Bounds.X;
                int y_offset = current_screen.WorkingArea.Y - current_screen.Bounds.Y;
                MaximizedBounds = new Rectangle(
                    x_offset,
                    y_offset,
                    current_screen.WorkingArea.Width,
                    current_screen.WorkingArea.Height
                    );

                // 避免表單被拉長後，按下還原結果表單長寬比不變問題，故需限制表單最大範圍，確保為此螢幕後才還原，
                MaximumSize = current_screen.WorkingArea.Size;
                WindowState = FormWindowState.Maximized;
                pictureBoxMaximize.Image = m_resource_loader.icon_maximize_full_normal;
            }
            else
            {
                pictureBoxMaximize.Image = m_resource_loader.icon_maximize;
            }

            // Main form layout
            panelMain.Width = m_general_UI_main_panel_width;
            panelMainMiddle.Width = m_general_UI_main_panel_width;

            // Options layout
            panelOptions.Width = m_general_UI_option_panel_width;
            // The option panel's width is restored before the form size so the display-mode panel
            // fits the wider layout.
            change_diplay_mode_panel_size();
            // Adjust main form size
            Size = new Size(m_general_UI_width, m_general_UI_height);

            panelMainUpper.Show();
            panelMainLower.Show();
            panelNavigatorContainer.Show();
            panelToolsCaption.Show();
            // Content panels come back only if they were open when simple mode was entered.
            if (m_is_panel_tool_visible)
            {
                panelToolsContent.Show();
            }
            panelEffectCaption.Show();
            panelDisplayModeCaption.Show();
            if (m_is_panel_effect_visible)
            {
                panelEffectContent.Show();
            }
            panelOptionRemain.Show();
            panelOptions.AutoScroll = true;
            menuStrip.Show();
            pictureBoxMaximize.Show();

            // Adjust button position
            pictureBoxSimpleUI.Location = new Point(pictureBoxMaximize.Location.X - 32, pictureBoxMaximize.Location.Y);
            pictureBoxMinimize.Location = new Point(pictureBoxSimpleUI.Location.X - 32, pictureBoxSimpleUI.Location.Y);

            buttonScrollUp.Hide();
            buttonScrollDown.Hide();

            // The powered-by panel comes back only when it is not configured to stay hidden.
            if (!panelContainPoweredBy.Visible && !hide_powered_by)
            {
                panelContainPoweredBy.Show();
            }


            // Adjust panel layout to main form
            HandleNormalResizing();

            // 調整顯示模式
            ChangeDisplayModePos();

            // Update the tooltip
            if (json_handler_inst.GetEnableTooltips())
            {
                m_ToolTip.SetToolTip(pictureBoxSimpleUI, m_localized_strings.tips_to_simple_ui);
            }

            SizeChanged += FormVC_SizeChanged;

            TopMost = false;
            pictureBoxSimpleUI.Image = m_resource_loader.icon_shrink_normal;

            // Runs last, once the final size is known, so the grown window is pulled back inside
            // the screen.
            AdjustNormalUILocation();
        }

        /// <summary>
        /// Moves the form so it lies within the screen it is on. On the primary screen the right
        /// edge is pulled back to the working width: a form at X = 1500 that is 800 px wide on a
        /// 1920 px wide area moves left by 380 to X = 1120. On a screen left of the primary one the
        /// form is placed so that it ends at x = 0. Each axis is then clamped so the form never
        /// starts before the screen's own left or top edge.
        /// </summary>
        private void AdjustNormalUILocation()
        {
            Screen current_screen = Screen.FromControl(this);
            int new_main_form_x = Location.X;
            int new_main_form_y = Location.Y;

            // adjust x
            if (current_screen.Primary)
            {
                if (Location.X + this.Width > current_screen.WorkingArea.Width)
                {
                    new_main_form_x -= (Location.X + this.Width - current_screen.WorkingArea.Width);
                }
            }
            else if (current_screen.Bounds.X < 0) // 此螢幕位在主螢幕的左側
            {
                if (Location.X + this.Width > 0)
                {
                    new_main_form_x = -this.Width;
                }
            }
            else // 此螢幕為主螢幕旁的副螢幕 或 此螢幕位在主螢幕的右側
            {
                if (Location.X + this.Width > current_screen.Bounds.X + current_screen.WorkingArea.Width)
                {
                    new_main_form_x = current_screen.Bounds.X + current_screen.WorkingArea.Width - this.Width;
                }
            }

            if (new_main_form_x < current_screen.Bounds.X)
            {
                new_main_form_x = current_screen.Bounds.X;
            }

            // adjust y
            if (current_screen.Primary)
            {
                if (Location.Y + this.Height > current_screen.WorkingArea.Height)
                {
                    new_main_form_y -= (Location.Y + this.Height - current_screen.WorkingArea.Height);
                }
            }
            else if (current_screen.Bounds.Y < 0)
            {
                if (Location.Y + this.Height > 0)
                {
                    new_main_form_y = -this.Height;
                }
            }
            else
            {
                if (Location.Y + this.Height > current_screen.Bounds.Y + current_screen.WorkingArea.Height)
                {
                    new_main_form_y = current_screen.Bounds.Y + current_screen.WorkingArea.Height - this.Height;
                }
            }

            if (new_main_form_y < current_screen.Bounds.Y)
            {
                new_main_form_y = current_screen.Bounds.Y;
            }
            Location = new Point(new_main_form_x, new_main_form_y);
        }

        /// <summary>
        /// Fits the normal layout to the current form size. The video height follows the panel
        /// width and the camera aspect, and the space left over is split between the upper and
        /// lower panels. The embedded video window and the navigator then get the new geometry.
        /// </summary>
        private void HandleNormalResizing()
        {
            if (m_is_simple_UI)
            {
                return;
            }

            // This is where a simple-mode request deferred while minimized is carried out.
            if (m_should_be_simple_UI && WindowState != FormWindowState.Minimized) // 攝影機連線成功後，應是迷你模式，則直接進入迷你模式
            {
                EnterSimpleUI();
                return;
            }

            // Zoom in normal UI

            if (m_actual_width != 0 && m_actual_height != 0)
            {
                float in_window_ratio = (float)m_actual_width / (float)m_actual_height;
                m_render_video_width = panelMainMiddle.Width;
                m_render_video_height = (int)((float)panelMainMiddle.Width / in_window_ratio);
                panelMainMiddle.Height = m_render_video_height;
            }

            // If the aspect-derived height does not fit the main panel, the middle panel falls
            // back to the error panel's height.
            if (panelMainMiddle.Height > panelMain.Height)
            {
                panelMainMiddle.Height = panelConnectionError.Height;
            }

            int upper_lower_panel_height = panelMain.Height - panelMainMiddle.Height;

            // The upper and lower heights are recomputed only when the large navigator is not
            // shown. Otherwise the heights set by MergeNavigatorToMainForm stay as they are.
            if (!m_form_navigator.IsLargeNavigator() || !m_form_navigator.Visible)
            {
                // With a 900 px main panel and a 600 px video, 300 px is left: 150 px go to the
                // upper panel and 110 px to the lower one, after taking 40 px off for the
                // navigator button and the powered-by area.
                panelMainUpper.Height = upper_lower_panel_height / 2;

                if (!hide_powered_by)
                {
                    panelMainLower.Height = upper_lower_panel_height - panelMainUpper.Height - 40; // navigator button + powered-by
                }
                else
                {
                    panelMainLower.Height = upper_lower_panel_height - panelMainUpper.Height; // navigator button
                }

                // Cached as the last normal-layout heights.
                panelMainUpper_height = panelMainUpper.Height;
                panelMainLower_height = panelMainLower.Height;
            }

            // Update sub window
            if (m_mainHwnd != System.IntPtr.Zero)
            {
                bool is_error_panel_visible = panelConnectionError.Visible;

                m_video_ratio = (float)m_render_video_width / (float)m_actual_width;
                m_WindowCreator.SetSubWindowSizeRatio(m_video_ratio);

                m_WindowCreator.ChangeWindowPos(m_mainHwnd, 0, 0, m_render_video_width, m_render_video_height, !is_error_panel_visible);
            }

            m_context_menu_offset = panelMainUpper.Height + menuStrip.Height + panelTopBorder.Height + panelCaption.Height;
            // Place error panel horizontal center, vertical center
            int errorPanelX = (panelMainMiddle.Width - 2 - panelConnectionError.Width) / 2;
            int errorPanelY = (panelMainMiddle.Height - 2 - panelConnectionError.Height) / 2;
            panelConnectionError.Location = new Point(errorPanelX, errorPanelY);
            ChangeFOVEditButtonPosition();


            // The navigator's offset is the window frame and title height (Height minus
            // ClientSize.Height) plus the menu, border and caption above the lower panel.
            int sub_window_offset = Height - ClientSize.Height + menuStrip.Height + panelTopBorder.Height + panelCaption.Height;

            // Sizes are recorded only in the Normal state, so LeaveSimpleUI restores a
            // restored-size window and not the maximized or minimized dimensions.
            if (WindowState == FormWindowState.Normal)
            {
                m_general_UI_main_panel_width = panelMain.Width;
                m_general_UI_option_panel_width = panelOptions.Width;
                m_general_UI_width = Width;
                m_general_UI_height = Height;
            }

            // The navigator gets the space under the video and the upper panel, less the
            // powered-by area unless that area is hidden.
            int lower_pnanel_height = panelMain.Height - panelMainMiddle.Height - panelMainUpper.Height - panelContainPoweredBy.Height;

            if (hide_powered_by)
            {
                lower_pnanel_height = panelMain.Height - panelMainMiddle.Height - panelMainUpper.Height;
            }

            m_form_navigator.UpdateFormVCDesktopLocationandSize(DesktopLocation.X, DesktopLocation.Y, panelMainLower.Width, lower_pnanel_height, sub_window_offset, false);
        }

        /// <summary>
        /// Used by the simple-mode button. The explicit resize makes sure the restored panels get
        /// fitted even though SizeChanged was detached during the switch.
        /// </summary>
        private void LeaveSimpleUIAndResizing()
        {
            // for pressing simple ui button
            LeaveSimpleUI();
            HandleNormalResizing();
            pictureBoxSimpleUI.Image = m_resource_loader.icon_shrink_normal;
        }

        /// <summary>
        /// Resizes in simple mode are ignored, because its layout is fixed when the mode is
        /// entered.
        /// </summary>
        private void FormVC_SizeChanged(object sender, EventArgs e)
        {
            if (!m_is_simple_UI)
            {
                HandleNormalResizing();
            }
        }

        public void ChangePanelNavigatorContainerHeight(int height)
        {
            panelNavigatorContainer.Height = height;
        }

        /// <summary>
        /// Simulates a click on the navigator's split button, which switches it to the large
        /// navigator, only when the setting asks for it and it is not already large.
        /// </summary>
        private void DefaultLargeNavigatorEnabled()
        {
            if (json_handler_inst.GetDefaultLargeNavigator() && !m_form_navigator.IsLargeNavigator())
            {
                m_form_navigator.buttonSplit_Click(this, new System.EventArgs());
            }
        }

        /// <summary>
        /// Moves the navigator form between two hosts: panelNavigatorContainer when merged and
        /// panelMainLower when split. Each branch removes it from the other host before adding it,
        /// so it has a single parent.
        /// </summary>
        public void MergeNavigatorToMainForm(bool to_merge)
        {
            if (to_merge)
            {
                DebugPrint("Merge navigator.");

                // A form must stop being top-level before it can be hosted inside a panel's
                // Controls. It is set only when it changes: Mono hides a form given the value it has.
                if (m_form_navigator.TopLevel) m_form_navigator.TopLevel = false;
                m_form_navigator.TopMost = false;
                panelMainLower.Controls.Remove(m_form_navigator);
                panelNavigatorContainer.Controls.Add(m_form_navigator);
              
                // Runs after the move so the panel heights and the FOV buttons fit the new host
                // before the navigator is told its size.
                HandleNormalResizing();
                ChangeFOVEditButtonPosition();

                m_form_navigator.MainLowerPanelSizeChanged(panelMainLower.Width, panelMainLower.Height);
            }
            else
            {
                DebugPrint("Split navigator.");

                // When split, the upper panel shrinks to a fixed 40 px and the lower panel takes
                // the remainder. With a 900 px main panel, a 600 px video and a 40 px powered-by
                // area the lower height is 220 px.
                panelMainUpper.Height = 40;

                int lower_pnanel_height = 0;
                if (!hide_powered_by)
                {
                    lower_pnanel_height = panelMain.Height - panelMainMiddle.Height - panelMainUpper.Height - panelContainPoweredBy.Height;
                    panelMainLower.Size = new Size(panelMainLower.Width, lower_pnanel_height);
                }
                else
                {
                    lower_pnanel_height = panelMain.Height - panelMainMiddle.Height - panelMainUpper.Height;
                    panelMainLower.Size = new Size(panelMainLower.Width, lower_pnanel_height);
                }

                m_context_menu_offset = panelMainUpper.Height + menuStrip.Height + panelTopBorder.Height + panelCaption.Height;

                // The edit button and the ignore-area label are placed 5 px right of the
                // notification button when it is shown, or at x = 5 when it is hidden.
                if (buttonNotification.Visible)
                {
                    roundedButtonEditBasePosition.Location = new Point(buttonNotification.Location.X + buttonNotification.Width + 5, buttonNotification.Location.Y + 5);
                    labelEditingIgnoreArea.Location = new Point(buttonNotification.Location.X + buttonNotification.Width + 5, buttonNotification.Location.Y + 5);
                }
                else
                {
                    roundedButtonEditBasePosition.Location = new Point(5, buttonNotification.Location.Y + 5);
                    labelEditingIgnoreArea.Location = new Point(5, buttonNotification.Location.Y + 5);
                }

                panelNavigatorContainer.Controls.Remove(m_form_navigator);
                panelMainLower.Controls.Add(m_form_navigator);

                m_form_navigator.MainLowerPanelSizeChanged(panelMainLower.Width, lower_pnanel_height);
            }
        }

        /// <summary>
        /// Appends one to three dots that cycle with the retry count: 0 gives one dot, 1 gives two,
        /// 2 gives three and 3 gives one again. A negative count gives a remainder of 0 or less, so
        /// no dots are added.
        /// </summary>
        private void UVCRetryUpdateUI(int retry_time)
        {
            labelConnectionError.Text = m_localized_strings.msg_searching;
            int num_dots = retry_time % 3;
            for (int index = 0; index < num_dots + 1; index++)
            {
                labelConnectionError.Text += ".";
            }
        }

        /// <summary>
        /// Steps 3 and 4 run the same teardown and error layout and differ only in the message.
        /// Steps other than 1 to 4 change nothing.
        /// </summary>
        private void UVCEntryUpdateUI(int step)
        {
            // Entry 
            if (step == 1) // enter UVC mode
            {
                labelConnectionError.ForeColor = Control.DefaultBackColor;

                labelConnectionError.Text = m_localized_strings.connect_msg;

                // Centers the label horizontally inside the connection error panel, keeping its
                // current y.
                int width = panelConnectionError.Width / 2 - labelConnectionError.Width / 2;
                labelConnectionError.Location = new Point(width, labelConnectionError.Location.Y);
            }
            else if (step == 2) // connected (show video)
            {
                DebugPrint("UVC connect succeeded");
                panelConnectionError.Hide();
            }
            else if (step == 3) // cannot find camera
            {
                DebugPrint("Cannot find camera...");
                // On failure the form leaves simple mode, saves its settings, hides the video
                // window and schedules a display-mode refresh before it shows the error.
                LeaveSimpleUI();
                SaveSettings();
                StopAutoDetectFaceScanAnimation();
                BacktoGeneralEntry();
                if (m_mainHwnd != System.IntPtr.Zero)
                {
                    m_WindowCreator.ShowWindow(m_mainHwnd, false);
                }
                BeginInvoke(delegate_update_display_mode);
                if (!buttonRetry.Visible)
                {
                    buttonRetry.Show();
                }
                labelConnectionError.ForeColor = Color.Red;
                labelConnectionError.Text = m_localized_strings.error_msg_not_find;
                // The label is centered across the panel, and its vertical center is lined up with
                // the icon's center. The icon is then placed 5 px left of the label: a 400 px
                // panel and a 200 px label give label x = 100, so a 24 px icon lands at x = 71.
                int x_offset = panelConnectionError.Width / 2 - labelConnectionError.Size.Width / 2;
                int y_offset = pictureBoxConnectionError.Location.Y + pictureBoxConnectionError.Height / 2 - labelConnectionError.Height / 2;
                labelConnectionError.Location = new Point(x_offset, y_offset);
                pictureBoxConnectionError.Location = new Point(labelConnectionError.Location.X - pictureBoxConnectionError.Width - 5, pictureBoxConnectionError.Location.Y);
                if (!pictureBoxConnectionError.Visible)
                {
                    pictureBoxConnectionError.Show();
                }

                // Disconnecting comes last, after the UI already shows the error state.
                IVCCoreService_inst.DisconnectToCameraUVC(true);
            }
            else if (step == 4) // camera maybe be occupied
            {
                DebugPrint("Camera may be occupied...");
                LeaveSimpleUI();
                SaveSettings();
                StopAutoDetectFaceScanAnimation();
                BacktoGeneralEntry();
                if (m_mainHwnd != System.IntPtr.Zero)
                {
                    m_WindowCreator.ShowWindow(m_mainHwnd, false);
                }
                BeginInvoke(delegate_update_display_mode);
                if (!buttonRetry.Visible)
                {
                    buttonRetry.Show();
                }
                labelConnectionError.ForeColor = Color.Red;
                labelConnectionError.Text = m_localized_strings.error_msg_occupied;
                int x_offset = panelConnectionError.Width / 2 - labelConnectionError.Size.Width / 2;
                int y_offset = pictureBoxConnectionError.Location.Y + pictureBoxConnectionError.Height / 2 - labelConnectionError.Height / 2;
                labelConnectionError.Location = new Point(x_offset, y_offset);
                pictureBoxConnectionError.Location = new Point(labelConnectionError.Location.X - pictureBoxConnectionError.Width - 5, pictureBoxConnectionError.Location.Y);
                if (!pictureBoxConnectionError.Visible)
                {
                    pictureBoxConnectionError.Show();
                }

                IVCCoreService_inst.DisconnectToCameraUVC(true);
            }
        }

        /// <summary>
        /// The step values are 1 = entering LAN mode, 2 = probe done, 3 = connecting, 4 =
        /// connected and 5 = failed. Step 2 lists the cameras found, or shows the not-found error.
        /// </summary>
        private void LANEntryUpdateUI(int step)
        {
            // Steps 1 and 3 share the waiting layout: the camera list is cleared and a centered
            // status text is shown. Only step 1 also drops a UVC connection and hides the retry
            // button and the error icon.
            if (step == 1 || step == 3) // enter LAN mode, or connect to the chosen camera
            {
                if (step == 1)
                {
                    IVCCoreService_inst.DisconnectToCameraUVC(false);
                    BacktoGeneralEntry();
                    buttonRetry.Hide();
                    pictureBoxConnectionError.Hide();
                }
                DisposeMDNSLabels();
                labelConnectionError.ForeColor = SystemColors.Control;
                labelConnectionError.Text = step == 1 ? m_localized_strings.msg_searching : m_localized_strings.connect_msg;
                labelConnectionError.Location = new Point(panelConnectionError.Width / 2 - labelConnectionError.Width / 2, labelConnectionError.Location.Y);
            }
            else if (step == 2) // probe done
            {
                // When the probe found no cameras, the method calls itself with step 5, so the
                // not-found error has a single code path.
                if (GenerateMDNSLabels())
                {
                    foreach (Label label in mdns_labels)
                    {
                        label.BringToFront();
                    }
                }
                else
                {
                    LANEntryUpdateUI(5);
                }
            }
            else if (step == 4) // connected (show video)
            {
                DebugPrint("LAN connect succeeded");
                panelConnectionError.Hide();
            }
            else if (step == 5) // cannot find or connect the camera
            {
                DebugPrint("Cannot find LAN camera...");
                labelConnectionError.ForeColor = Color.Red;
                labelConnectionError.Text = m_localized_strings.error_msg_not_find;
                labelConnectionError.Location = new Point(panelConnectionError.Width / 2 - labelConnectionError.Width / 2, labelConnectionError.Location.Y);
                pictureBoxConnectionError.Location = new Point(labelConnectionError.Location.X - pictureBoxConnectionError.Width - 5, pictureBoxConnectionError.Location.Y);
                pictureBoxConnectionError.Show();
                IVCCoreService_inst.DisconnectToCameraLAN(true);
            }
        }

        /// <summary>
        /// Builds up to five clickable labels from the names the camera finder reports and returns
        /// false when there are none. Labels are 45 px high and stacked from the form's top-left
        /// corner, so five names fill y = 0, 45, 90, 135 and 180. Point is a value type, so each
        /// label keeps its own copy of the running location.
        /// </summary>
        private bool GenerateMDNSLabels()
        {
            bool result = false;

            List<string> cuppola360_name_list = m_camera_finder.GetCupolaNameList();

            int total_size = cuppola360_name_list.Count;

            if (total_size > 0)
            {
                result = true;

                // Names past the fifth are not shown.
                if (total_size > 5)
                {
                    total_size = 5;
                }

                mdns_labels = new Label[total_size];
                Point location = new Point();
                location.X = 0;
                location.Y = 0;

                for (int i = 0; i < total_size; i++)
                {
                    mdns_labels[i] = new Label();
                    mdns_labels[i].Text = cuppola360_name_list[i];
                    mdns_labels[i].Location = location;
                    mdns_labels[i].Size = new Size(300, 45);
                    mdns_labels[i].BackColor = Color.FromArgb(39, 40, 45);
                    mdns_labels[i].Font = new Font(m_localized_strings.font_style, 12, FontStyle.Regular);
                    mdns_labels[i].ForeColor = Color.FromArgb(216, 216, 216);
                    mdns_labels[i].TextAlign = ContentAlignment.MiddleLeft;
                    mdns_labels[i].Image = m_resource_loader.icon_chevron_right;
                    mdns_labels[i].ImageAlign = ContentAlignment.MiddleRight;
                    mdns_labels[i].Padding = new Padding(10, 0, 0, 0);
                    mdns_labels[i].Click += MouseClickMDNSText;
                    mdns_labels[i].MouseEnter += MouseEnterMDNSText;
                    mdns_labels[i].MouseLeave += MouseLeaveMDNSText;
                    // The labels are added to the form itself and not to a panel; LANEntryUpdateUI
                    // brings them to the front so they are not covered.
                    this.Controls.Add(mdns_labels[i]);
                    location.Y += 45;
                }
            }

            return result;
        }

        /// <summary>
        /// Removes each label from the form before disposing it, so the form's Controls no longer
        /// holds disposed controls.
        /// </summary>
        private void DisposeMDNSLabels()
        {
            if (mdns_labels != null)
            {
                for (int i = 0; i < mdns_labels.Length; i++)
                {
                    this.Controls.Remove(mdns_labels[i]);
                    mdns_labels[i].Dispose();
                }
            }
        }

        /// <summary>
        /// Replaces the checkbox-style detect and tracking controls with rounded buttons, moves the
        /// related controls to fixed positions and sets the tracking menu checkboxes to off. Auto
        /// detect ends up switched off, and both the video window and the core service are told so.
        /// </summary>
        private void ChangeDetectLayout()
        {
            // hide origin layout
            buttonAutoDetect.Hide();
            labelAutoDetect.Hide();
            pictureBoxAutoTracking.Hide();
            labelAutoTracking.Hide();
            pictureBoxLight.Hide();

            roundedButtonAutoDetect.Show();
            roundedButtonAutoTracking.Show();

            pictureBoxFaceScan.Show();
            autoTrackingToolStripMenuItem1.Visible = true;
            autoTrackingToolStripMenuItem2.Visible = true;


            pictureBoxFaceScan.Location = new Point(14, 69);
            roundedButtonAutoDetect.Location = new Point(63, 66);
            roundedButtonAutoTracking.Location = new Point(c_display_mode_panel_height_two_line_smaller, 66);
            buttonIgnoreArea.Location = new Point(31, 137);

            pictureBoxShowProtectedArea.Location = new Point(184, 137);
            labelShowProtectedArea.Location = new Point(211, 142);

            autoTrackingToolStripMenuItem1.Image = m_resource_loader.icon_checkbox_off;
            autoTrackingToolStripMenuItem2.Image = m_resource_loader.icon_checkbox_off;
            buttonIgnoreArea.Image = m_resource_loader.icon_ignore_area;
            buttonIgnoreArea.ForeColor = SystemColors.Control;

            m_auto_detect_enabled = false;
            m_WindowCreator.IsAutoDetectOn(m_auto_detect_enabled);
            IVCCoreService_inst.EnableAutoDetect(m_auto_detect_enabled, detect_interval);
        }

        /// <summary>
        /// The example for the offset below: an offset of 100 at a video ratio of 0.16 is sent as
        /// 16 with mirroring on and as -16 with it off. The cast truncates before the sign is
        /// applied.
        /// </summary>
        private void EnableMirror(bool enable)
        {
            if (enable)
            {
                buttonImageMirror.Image = m_resource_loader.image_switch_on;
                m_enable_mirror = true;
            }
            else
            {
                buttonImageMirror.Image = m_resource_loader.image_switch_off;
                m_enable_mirror = false;
            }

            IVCCoreService_inst.EnableMirror(m_enable_mirror);
            // The edit window's base-position offset changes sign with the mirror, as
            // OnEditBasePositionValueChanged reads it, so that a drag goes on from the picture's place.
            m_WindowCreator.SetCurrectBasePositionOffset((int)(m_current_base_position_offset * m_video_ratio) * (m_enable_mirror ? 1 : -1));
        }

        /// <summary>
        /// Does nothing when the vertical FOV cannot be adjusted, so the FOV buttons stay as they
        /// are.
        /// </summary>
        private void ShowFovButtons(bool show)
        {
            if (m_is_vfov_adjustable)
            {
                if (show)
                {
                    roundedButtonFOV2.Show();
                    roundedButtonFOV3.Show();
                    roundedButtonFOV1.Show();

                }
                else
                {
                    roundedButtonFOV2.Hide();
                    roundedButtonFOV3.Hide();
                    roundedButtonFOV1.Hide();
                }
            }
        }

        /// <summary>
        /// Enables or disables the settings, tools, display, effect and context-menu controls
        /// together. The rounded detect and tracking buttons are greyed through their colors, and
        /// their enabled state is kept in m_new_detect_layout_button_enable.
        /// </summary>
        private void EnableControls(bool enable)
        {
            // Setting 區塊
            buttonAutoDetect.Enabled = enable;
            labelAutoDetect.Enabled = enable;
            buttonImageMirror.Enabled = enable;
            labelImageMirror.Enabled = enable;
            buttonProjection.Enabled = enable;
            labelProjection.Enabled = enable;

            // Tool 區塊
            buttonLessTools.Enabled = enable;
            pictureBoxAutoTracking.Enabled = enable;
            labelAutoTracking.Enabled = enable;
            buttonIgnoreArea.Enabled = enable;
            m_new_detect_layout_button_enable = enable;

            if (!enable)
            {
                roundedButtonAutoDetect.FlatAppearance.BorderColor = Color.FromArgb(64, 64, 64);
                roundedButtonAutoDetect.ForeColor = Color.FromArgb(64, 64, 64);
                roundedButtonAutoDetect.FlatAppearance.MouseDownBackColor = Color.FromArgb(39, 40, 45);
                roundedButtonAutoDetect.FlatAppearance.MouseOverBackColor = Color.FromArgb(39, 40, 45);

                roundedButtonAutoTracking.FlatAppearance.BorderColor = Color.FromArgb(64, 64, 64);
                roundedButtonAutoTracking.ForeColor = Color.FromArgb(64, 64, 64);
                roundedButtonAutoTracking.FlatAppearance.MouseDownBackColor = Color.FromArgb(39, 40, 45);
                roundedButtonAutoTracking.FlatAppearance.MouseOverBackColor = Color.FromArgb(39, 40, 45);

                buttonIgnoreArea.BackColor = Color.FromArgb(74, 74, 74);
                buttonIgnoreArea.FlatAppearance.BorderColor = Color.FromArgb(74, 74, 74);
                buttonIgnoreArea.ForeColor = SystemColors.AppWorkspace;
                // The disabled ignore-area icon is drawn at 30% opacity.
                buttonIgnoreArea.Image = SetImageOpacity(m_resource_loader.icon_ignore_area, 0.3F);
            }
            else
            {
                buttonIgnoreArea.BackColor = Color.FromArgb(59, 59, 59);
                buttonIgnoreArea.FlatAppearance.BorderColor = Color.FromArgb(59, 59, 59);
                buttonIgnoreArea.ForeColor = SystemColors.Control;
                buttonIgnoreArea.Image = m_resource_loader.icon_ignore_area;
            }

            // Display 區塊
            buttonLessDisplay.Enabled = enable;
            buttonComposeMode.Enabled = enable;
            buttonFocusMode.Enabled = enable;
            buttonDisplayModeBodyfit.Enabled = enable;
            buttonDisplayModeAudiofit.Enabled = enable;
            buttonGridMode.Enabled = enable;
            buttonPipMode.Enabled = enable;
            buttonSpeakerMode.Enabled = enable;
            buttonTopdownMode.Enabled = enable;

            // Effect 區塊
            buttonLessEffect.Enabled = enable;
            trackBarEV.Enabled = enable;
            alphaBlendTextBoxEV.Enabled = enable;
            button50HZ.Enabled = enable;
            button60HZ.Enabled = enable;
            buttonAuto.Enabled = enable;

            trackBar3DNR.Enabled = enable;
            alphaBlendTextBox3DNR.Enabled = enable;
            trackBarGamma.Enabled = enable;
            alphaBlendTextBoxGamma.Enabled = enable;
            trackBarLighting.Enabled = enable;
            alphaBlendTextBoxLighting.Enabled = enable;

            // Context menu 區塊
            ClearRectToolStripMenuItem.Enabled = enable;
            detectBodyToolStripMenuItem1.Enabled = enable;
            autoTrackingToolStripMenuItem2.Enabled = enable;
            ClearRectToolStripMenuItem.Enabled = enable;
            SaveROItoolStripMenuItem.Enabled = enable;

            if (enable) // Workaround for mis-update of textbox
            {
                alphaBlendTextBoxEV.Focus();
                alphaBlendTextBox3DNR.Focus();
                alphaBlendTextBoxGamma.Focus();
                alphaBlendTextBoxLighting.Focus();
                buttonComposeMode.Focus();
            }
            // 導覽器
            m_form_navigator.EnableControls(enable);


            // When controls are enabled, default auto detect is configured, it is not yet on and
            // the old layout is in use, body detection is started.
            if (!m_auto_detect_enabled && ((json_handler_inst.GetEnableDefaultAutoDetect()) & enable) && !m_new_detect_layout)
            {
                DetectBody();
            }

            // If default auto detect is off, tracking is forced off and its checkbox disabled,
            // which overrides the enable applied to those controls above.
            if (!json_handler_inst.GetEnableDefaultAutoDetect() & enable && !m_new_detect_layout)
            {
                pictureBoxAutoTracking.BackgroundImage = m_resource_loader.icon_checkbox_off;
                pictureBoxAutoTracking.Enabled = false;
                labelAutoTracking.Enabled = false;
                m_auto_detect_tracking_enabled = false;
                IVCCoreService_inst.DisableAutoDetectTracking();
            }
        }

        /// <summary>
        /// Reads startup options from a per-user registry key named after the assembly, creating
        /// the key if needed. The same key receives the crash marker and the running version.
        /// </summary>
        private void ChangeControlValuesbyRegistry()
        {
            RegistryKey registry = Registry.CurrentUser.CreateSubKey($"Software\\PRILALOR\\{typeof(Program).Assembly.GetName().Name}");

            // WER
            object obj = registry.GetValue("last_run_properly");
            // A stored value of 0 sets m_show_wer_form. The value is written as 0 for the current
            // run right after it is read.
            if (obj != null && (int)obj == 0)
            {
                m_show_wer_form = true;
            }
            registry.SetValue("last_run_properly", 0);

            // Activate backdoor
            if ((int)registry.GetValue("enable_backdoor", 0) == 1)
            {
                testOptionsToolStripMenuItem.Enabled = true;
                testOptionsToolStripMenuItem.Visible = true;
            }

            // Staging HTTP API
            if ((int)registry.GetValue("enable_test_http_api", 0) == 1)
            {
                m_enable_staging = true;
                Osc_api_handler_inst.Enable_Test_HTTP(m_enable_staging);
            }

            // Form window size
            int width = (int)registry.GetValue("main_form_width", 0);
            int height = (int)registry.GetValue("main_form_height", 0);
            // The window starts maximized when the stored flag is 1 or when both stored dimensions
            // are zero or below, as on a first run where neither value exists. Otherwise the
            // stored width and height are applied.
            if ((int)registry.GetValue("main_form_maximized", 0) == 1 || (width <= 0 && height <= 0))
            {
                // Maximized window
                Screen current_screen = Screen.FromControl(this);
                int x_offset = current_screen.WorkingArea.X - current_screen.Bounds.X;
                int y_offset = current_screen.WorkingArea.Y - current_screen.Bounds.Y;
                MaximizedBounds = new Rectangle(
                    x_offset,
                    y_offset,
                    current_screen.WorkingArea.Width,
                    current_screen.WorkingArea.Height
                    );

                // 避免表單被拉長後，按下還原結果表單長寬比不變問題，故需限制表單最大範圍
                MaximumSize = current_screen.WorkingArea.Size;
                WindowState = FormWindowState.Maximized;
            }
            else
            {
                Width = width;
                Height = height;
            }

            // Records the running product version in the same key.
            registry.SetValue("current_studio_ver", Application.ProductVersion);
        }
    }
}
