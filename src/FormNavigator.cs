/*
 * Hosts a native display window inside a borderless form that switches between a docked small
 * preview and a large detached view fitted to 16:9 inside the main panel. The mode flag, the
 * native window, its creator and the last reported main and navigator panel sizes are static, so
 * every instance shares them and each constructor replaces them. The owner reports size changes
 * through the public resize methods, and each resize is passed on to the native window through
 * ChangeWindowPos. The split and hide buttons and a close request call back into
 * DalteLio.static_inst to resize the container, merge or detach the form and switch video.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DalteLio
{
    class FormNavigator : Form
    {
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormNavigator));
            this.panelNavigator = new System.Windows.Forms.Panel();
            this.buttonHideDisplay = new System.Windows.Forms.Button();
            this.buttonSplit = new System.Windows.Forms.PictureBox();
            this.labelNavigator = new System.Windows.Forms.Label();
            this.panelDisplayWindow = new System.Windows.Forms.Panel();
            this.panelNavigator.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.buttonSplit)).BeginInit();
            this.SuspendLayout();
            // 
            // panelNavigator
            // 
            this.panelNavigator.BackColor = System.Drawing.Color.FromArgb(39, 40, 45);
            this.panelNavigator.Controls.Add(this.buttonHideDisplay);
            this.panelNavigator.Controls.Add(this.buttonSplit);
            this.panelNavigator.Controls.Add(this.labelNavigator);
            this.panelNavigator.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelNavigator.Location = new System.Drawing.Point(0, 0);
            this.panelNavigator.Name = "panelNavigator";
            this.panelNavigator.Size = new System.Drawing.Size(default_form_width, 30);
            this.panelNavigator.TabIndex = 0;
            this.panelNavigator.Click += new System.EventHandler(this.panelNavigator_Click);
            this.panelNavigator.MouseDown += new MouseEventHandler(this.OnNavigatorMouseDown);
            this.panelNavigator.MouseMove += new MouseEventHandler(this.OnNavigatorMouseMove);
            this.panelNavigator.MouseUp += new MouseEventHandler(this.OnNavigatorMouseUp);
            // 
            // buttonHideDisplay
            // 
            this.buttonHideDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonHideDisplay.FlatAppearance.BorderSize = 0;
            this.buttonHideDisplay.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.buttonHideDisplay.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.buttonHideDisplay.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonHideDisplay.Location = new System.Drawing.Point(255, 2);
            this.buttonHideDisplay.Name = "buttonHideDisplay";
            this.buttonHideDisplay.Size = new System.Drawing.Size(24, 24);
            this.buttonHideDisplay.TabIndex = 2;
            this.buttonHideDisplay.UseVisualStyleBackColor = true;
            this.buttonHideDisplay.Click += new System.EventHandler(this.buttonHideDisplay_Click);
            // 
            // buttonSplit
            // 
            this.buttonSplit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSplit.Location = new System.Drawing.Point(227, 2);
            this.buttonSplit.Name = "buttonSplit";
            this.buttonSplit.Size = new System.Drawing.Size(24, 24);
            this.buttonSplit.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.buttonSplit.TabIndex = 1;
            this.buttonSplit.TabStop = false;
            this.buttonSplit.Click += new System.EventHandler(this.buttonSplit_Click);
            // 
            // labelNavigator
            // 
            this.labelNavigator.AutoSize = true;
            this.labelNavigator.Font = new System.Drawing.Font("Yu Gothic UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelNavigator.ForeColor = System.Drawing.SystemColors.Control;
            this.labelNavigator.Location = new System.Drawing.Point(8, 8);
            this.labelNavigator.Name = "labelNavigator";
            this.labelNavigator.Size = new System.Drawing.Size(59, 15);
            this.labelNavigator.TabIndex = 0;
            this.labelNavigator.Text = "Navigator";
            // 
            // panelDisplayWindow
            // 
            this.panelDisplayWindow.BackColor = System.Drawing.Color.Transparent;
            this.panelDisplayWindow.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelDisplayWindow.Location = new System.Drawing.Point(0, 30);
            this.panelDisplayWindow.Name = "panelDisplayWindow";
            this.panelDisplayWindow.Size = new System.Drawing.Size(283, 161);
            this.panelDisplayWindow.TabIndex = 1;
            // 
            // FormNavigator
            // 
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(default_form_width, default_form_height);
            this.Controls.Add(this.panelDisplayWindow);
            this.Controls.Add(this.panelNavigator);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormNavigator";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnDisplayFormClosing);
            this.panelNavigator.ResumeLayout(false);
            this.panelNavigator.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.buttonSplit)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Creates the display window in the constructor and repositions it on each resize; those
        /// calls are skipped while m_DisplayHwnd is zero.
        /// </summary>
        private static NativeWindow m_DisplayWindowCreator;
        /// <summary>
        /// True while docked as the small preview; buttonSplit_Click flips it, OnDisplayFormClosing
        /// sets it back, and the resize methods choose their branch from it.
        /// </summary>
        private static bool small_preview = true;
        private static IntPtr m_DisplayHwnd;
        /// <summary>
        /// Last navigator panel width reported by the owner; the docked form takes this width on
        /// each return to docked mode. It starts equal to default_form_width.
        /// </summary>
        private static int parent_form_navigator_panel_width = 283;
        /// <summary>
        /// Last main panel size reported by the owner, stored even while docked so that switching
        /// to the large view can fit 16:9 at once.
        /// </summary>
        private static int parent_form_main_panel_width = 997;
        private static int parent_form_main_panel_height = 95;
        const int WM_SIZING = 532;
        const int WMSZ_LEFT = 1;
        const int WMSZ_RIGHT = 2;
        const int WMSZ_TOP = 3;
        private System.Windows.Forms.Panel panelNavigator;
        private System.Windows.Forms.Label labelNavigator;
        private System.Windows.Forms.Panel panelDisplayWindow;
        private System.Windows.Forms.PictureBox buttonSplit;
        private System.Windows.Forms.Button buttonHideDisplay;
        const int WMSZ_BOTTOM = 6;

        /// <summary>
        /// Client point of the last left-button press on the header, set in OnNavigatorMouseDown.
        /// </summary>
        Point PanelMouseDownLocation;

        /// <summary>
        /// The docked layout is a 30 pixel header over a 161 pixel display panel, 191 pixels
        /// together, which is the container height used when the display is shown.
        /// </summary>
        const int default_form_width = 283;
        const int default_form_height = 190;

        System.Drawing.Image icon_split_window;
        System.Drawing.Image icon_merge_window;
        System.Drawing.Image icon_expand_more;
        System.Drawing.Image icon_expand_less;

        string tooltip_larger_navigator;
        string tooltip_smaller_navigator;

        /// <summary>
        /// Off by default: tooltips are attached only if EnableToolTips(true) runs before
        /// SetControlTexts or a mode switch.
        /// </summary>
        bool enable_tool_tips = false;
        private static ToolTip m_ToolTip;

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x80;
                return cp;
            }
        }

        /// <summary>
        /// InitializeComponent must run before the native window is created, since creation needs
        /// the handle and size of panelDisplayWindow; the form starts docked with the split icon
        /// and the collapse icon.
        /// </summary>
        public FormNavigator(Image split, Image merge, Image expand_more, Image expand_less)
        {
            icon_split_window = split;
            icon_merge_window = merge;
            icon_expand_more = expand_more;
            icon_expand_less = expand_less;

            InitializeComponent();

            buttonSplit.Image = icon_split_window;
            buttonHideDisplay.Image = icon_expand_less;

            m_DisplayWindowCreator = new NativeWindow();
            m_ToolTip = new ToolTip();

            // Create the display window in the translucent panel
            m_DisplayHwnd = m_DisplayWindowCreator.create(panelDisplayWindow.Handle, "DisplayWindow", panelDisplayWindow.Width, panelDisplayWindow.Height, false, false);
        }

        public void EnableToolTips(bool enable)
        {
            enable_tool_tips = enable;
        }

        /// <summary>
        /// Builds the caption from both names, applies the given font family at 9 points to the
        /// header label, and keeps both tooltip texts for buttonSplit_Click; the larger-navigator
        /// tooltip is installed here whatever the current mode.
        /// </summary>
        public void SetControlTexts(string ap_name,string navigator,string tooltip_larger,string tooltip_smaller,string font)
        {
            this.Text = ap_name + " " + navigator;
            labelNavigator.Text = navigator;
            labelNavigator.Font = new Font(font, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            tooltip_larger_navigator = tooltip_larger;
            tooltip_smaller_navigator = tooltip_smaller;
            if (enable_tool_tips) {
                m_ToolTip.SetToolTip(buttonSplit, tooltip_larger_navigator);
            }
        }

        /// <summary>
        /// Shows or hides the native window at the current form width and display panel height;
        /// does nothing before a display handle exists.
        /// </summary>
        public void ShowDisplayVideo(bool show) {
            if (m_DisplayHwnd != IntPtr.Zero)
            {
                m_DisplayWindowCreator.ChangeWindowPos(m_DisplayHwnd, 0, 1, this.Width, panelDisplayWindow.Height, show);
            }
        }

        public void EnableControls(bool enable)
        {
            buttonHideDisplay.Enabled = enable;
            buttonSplit.Enabled = enable;
        }

        /// <summary>
        /// Stores w and h, and refits and recentres the form only in the large view; while docked,
        /// the stored size waits for the next switch.
        /// </summary>
        public void UpdateFormVCDesktopLocationandSize(int x, int y, int w, int h, int top_offset,bool move_location) {
            parent_form_main_panel_height = h;
            parent_form_main_panel_width = w;
            if (!small_preview)
            {
                int vc_display_w = 0;
                int vc_display_h = 0;
                // Comparing w*9 with h*16 tells whether the panel is wider than 16:9. With 997 by
                // 95, 8973 > 1520, so the height bounds it: width = (95-31)/9*16 = 7*16 = 112,
                // since integer division truncates before multiplying and widths snap to multiples
                // of 16. With 800 by 600 the width bounds it: height = 800/16*9 = 450.
                if (parent_form_main_panel_width * 9 > parent_form_main_panel_height * 16) {
                    vc_display_h = parent_form_main_panel_height;
                    vc_display_w = (vc_display_h-31) / 9 * 16;
                }
                else {
                    vc_display_w = parent_form_main_panel_width;
                    vc_display_h = vc_display_w/16*9;
                }
                this.Size = new System.Drawing.Size(vc_display_w, vc_display_h);
                // The display panel gets the form height less 31 pixels, leaving room for the
                // header.
                panelDisplayWindow.Size = new System.Drawing.Size(vc_display_w, vc_display_h-31);

                if (m_DisplayHwnd != IntPtr.Zero)
                {
                    m_DisplayWindowCreator.ChangeWindowPos(m_DisplayHwnd, 0, 1, this.Width, panelDisplayWindow.Height, true);
                }
                // Centres the form in the main panel, one pixel down: 997 by 95 with a 112 by 95
                // form gives (442, 1); 800 by 600 with an 800 by 450 form gives (0, 76).
                int desktop_x = (parent_form_main_panel_width - vc_display_w) / 2;
                int desktop_y = (parent_form_main_panel_height - vc_display_h) / 2 + 1;
                Location = new Point(desktop_x, desktop_y);
            }
        }

        public IntPtr GetDisplayWindowRawHandle() {
            return m_DisplayHwnd;
        }

        public bool IsLargeNavigator() {
            return !small_preview;
        }

        /// <summary>
        /// Stores the new width and applies it at once only when docked; in the large view it waits
        /// until buttonSplit_Click returns to docked.
        /// </summary>
        public void NavigatorPanelSizeChanged(int width, int height) {
            parent_form_navigator_panel_width = width;
            if (small_preview)
            {
                this.Width = parent_form_navigator_panel_width;
                if (m_DisplayHwnd != IntPtr.Zero)
                {
                    m_DisplayWindowCreator.ChangeWindowPos(m_DisplayHwnd, 0, 1, this.Width, panelDisplayWindow.Height, true);
                }
            }
        }

        /// <summary>
        /// Same refit as UpdateFormVCDesktopLocationandSize: size to 16:9, resize the display panel
        /// and native window, then centre; while docked only the sizes are stored.
        /// </summary>
        public void MainLowerPanelSizeChanged(int width, int height)
        {
            parent_form_main_panel_height = height;
            parent_form_main_panel_width = width;
            if (!small_preview)
            {
                int vc_display_w = 0;
                int vc_display_h = 0;
                if (parent_form_main_panel_width * 9 > parent_form_main_panel_height * 16)
                {
                    vc_display_h = parent_form_main_panel_height;
                    vc_display_w = (vc_display_h - 31) / 9 * 16;
                }
                else
                {
                    vc_display_w = parent_form_main_panel_width;
                    vc_display_h = vc_display_w / 16 * 9;
                }
                this.Size = new System.Drawing.Size(vc_display_w, vc_display_h);
                panelDisplayWindow.Size = new System.Drawing.Size(vc_display_w, vc_display_h - 31);

                if (m_DisplayHwnd != IntPtr.Zero)
                {
                    m_DisplayWindowCreator.ChangeWindowPos(m_DisplayHwnd, 0, 1, this.Width, panelDisplayWindow.Height, true);
                }
                int desktop_x = (parent_form_main_panel_width - vc_display_w) / 2;
                int desktop_y = (parent_form_main_panel_height - vc_display_h) / 2 + 1;
                Location = new Point(desktop_x, desktop_y);
            }
        }

        /// <summary>
        /// Records where a left-button press landed on the header; other buttons leave the stored
        /// point as it was.
        /// </summary>
        void OnNavigatorMouseDown(System.Object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
                PanelMouseDownLocation = e.Location;
        }

        void OnNavigatorMouseMove(System.Object sender, MouseEventArgs e)
        {
         
        }
        /// <summary>
        /// small_preview is flipped first and the branch follows the old value, so each click swaps
        /// modes.
        /// </summary>
        public void buttonSplit_Click(System.Object sender, EventArgs e)
        {
            bool was_small_preview = small_preview;
            small_preview = !small_preview;
            if (was_small_preview)
            {
                // Docked to large: the container collapses to 0, the form is detached, and
                // buttonSplit takes the hide button's slot since the hide button is hidden in this
                // mode.
                DalteLio.static_inst.ChangePanelNavigatorContainerHeight(0);
                DalteLio.static_inst.MergeNavigatorToMainForm(false);
                buttonSplit.Location = buttonHideDisplay.Location;

                int vc_display_w = 0;
                int vc_display_h = 0;
                if (parent_form_main_panel_width * 9 > parent_form_main_panel_height * 16)
                {
                    vc_display_h = parent_form_main_panel_height;
                    vc_display_w = (vc_display_h - 31) / 9 * 16;
                }
                else
                {
                    vc_display_w = parent_form_main_panel_width;
                    vc_display_h = vc_display_w / 16 * 9;
                }
                this.Size = new System.Drawing.Size(vc_display_w, vc_display_h);
                panelDisplayWindow.Size = new System.Drawing.Size(vc_display_w, vc_display_h - 31);

                if (m_DisplayHwnd != IntPtr.Zero)
                {
                    m_DisplayWindowCreator.ChangeWindowPos(m_DisplayHwnd, 0, 1, this.Width, panelDisplayWindow.Height, true);
                }

                buttonSplit.Image = icon_merge_window;
                buttonHideDisplay.Hide();
                // A display collapsed while docked is shown again and video re-enabled, so the
                // large view always starts with video showing.
                if (!panelDisplayWindow.Visible) {
                    buttonHideDisplay.Image = icon_expand_less;
                    panelDisplayWindow.Show();
                    DalteLio.static_inst.EnableDisplayVideo(true);
                }
                int desktop_x = (parent_form_main_panel_width-vc_display_w)/2;
                int desktop_y = (parent_form_main_panel_height - vc_display_h) / 2+1;
                Location = new Point(desktop_x, desktop_y);
                if (enable_tool_tips) {
                    m_ToolTip.SetToolTip(buttonSplit, tooltip_smaller_navigator);
                }
            }
            else {
                // The hide button shows before the form shrinks: Mono moves only visible controls
                // with their anchors.
                buttonHideDisplay.Show();
                // Large to docked: restores the 191 pixel container, reattaches the form and puts
                // back the docked sizes, then takes the stored navigator panel width.
                DalteLio.static_inst.ChangePanelNavigatorContainerHeight(191);
                DalteLio.static_inst.MergeNavigatorToMainForm(true);
                this.Size = new System.Drawing.Size(default_form_width, default_form_height);
                panelDisplayWindow.Size = new System.Drawing.Size(default_form_width, 161);
                // 28 pixels left of the 24 pixel hide button leaves a 4 pixel gap, matching the
                // designer layout (227 against 255).
                buttonSplit.Location = new Point(buttonHideDisplay.Location.X - 28, buttonHideDisplay.Location.Y);
                this.Width = parent_form_navigator_panel_width;
                if (m_DisplayHwnd != IntPtr.Zero)
                {
                    m_DisplayWindowCreator.ChangeWindowPos(m_DisplayHwnd, 0, 1, this.Width, panelDisplayWindow.Height, true);
                }
                buttonSplit.Image = icon_split_window;
                buttonHideDisplay.Image = icon_expand_less;
                Location = new Point(0, 1);
                if (enable_tool_tips) {
                    m_ToolTip.SetToolTip(buttonSplit, tooltip_larger_navigator);
                }
            }
        }

        /// <summary>
        /// Collapses or expands the display in the docked view: hidden gives a 30 pixel container,
        /// the header alone, and stops video; shown gives 191 and restarts it.
        /// </summary>
        void buttonHideDisplay_Click(System.Object sender, EventArgs e)
        {
            if (panelDisplayWindow.Visible)
            {
                buttonHideDisplay.Image = icon_expand_more;
                panelDisplayWindow.Visible = false;
                DalteLio.static_inst.ChangePanelNavigatorContainerHeight(30);
                DalteLio.static_inst.EnableDisplayVideo(false);
            }
            else {
                buttonHideDisplay.Image = icon_expand_less;
                panelDisplayWindow.Visible = true;
                DalteLio.static_inst.ChangePanelNavigatorContainerHeight(191);
                DalteLio.static_inst.EnableDisplayVideo(true);
            }
        }

        /// <summary>
        /// Cancels the close so the form survives, and turns the request into a return to docked
        /// mode with the display collapsed, the same end state as the split button's merge branch
        /// followed by the hide button.
        /// </summary>
        private void OnDisplayFormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = true;
            // A hidden form is shown again so it is back in view after the close request.
            if (!this.Visible) {
                Show();
            }
            DalteLio.static_inst.ChangePanelNavigatorContainerHeight(30);
            DalteLio.static_inst.MergeNavigatorToMainForm(true);
            buttonSplit.Location = new Point(buttonHideDisplay.Location.X - 28, buttonHideDisplay.Location.Y);
            // The docked sizes come back as when merging, so expanding later shows the docked
            // display.
            this.Size = new System.Drawing.Size(default_form_width, default_form_height);
            panelDisplayWindow.Size = new System.Drawing.Size(default_form_width, 161);
            this.Width = parent_form_navigator_panel_width;
            if (m_DisplayHwnd != IntPtr.Zero)
            {
                m_DisplayWindowCreator.ChangeWindowPos(m_DisplayHwnd, 0, 1, this.Width, panelDisplayWindow.Height, true);
            }
            buttonSplit.Image = icon_split_window;
            buttonHideDisplay.Show();
            buttonHideDisplay.Image = icon_expand_more;
            panelDisplayWindow.Visible = false;
            DalteLio.static_inst.EnableDisplayVideo(false);
            Location = new Point(0, 1);
            // Set last so that later calls see docked mode, even when the close came from the
            // large view.
            small_preview = true;
        }

        void OnNavigatorMouseUp(System.Object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Clicking anywhere on the header toggles the display, the same as the hide button, which
        /// only the docked navigator has: the large one always shows video.
        /// </summary>
        private void panelNavigator_Click(object sender, EventArgs e)
        {
            if (small_preview)
            {
                buttonHideDisplay_Click(sender, e);
            }
        }
    }
}
