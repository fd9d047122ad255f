/*
 * A borderless dialog for choosing the display language, offering en-US plus every culture named
 * by a Localization_*.json file in the application's customfiles folder. The constructor applies
 * the caller's texts, font and close icons, then fills the combo box. _lang_table keeps culture
 * names in the same order as the combo box items, so the selected index maps straight to a culture
 * name. OK hands that culture to DalteLio.static_inst.ChangeFormTexts and closes the dialog; the
 * close icon closes it without applying anything.
 */
namespace DalteLio
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;

    public partial class FormLanguage : Form
    {
        #region API

        /// <summary>
        /// GDI call that returns a handle to a rectangle region with rounded corners, sized by the
        /// corner ellipse's width and height.
        /// </summary>
        [DllImport("Gdi32.dll")]
        private static extern IntPtr CreateRoundRectRgn    // 創建一個橢圓別的矩形?  
            (
                int nLeftRect,                             // x-coordinate of upper-left corner  
                int nTopRect,                              // y-coordinate of upper-left corner  
                int nRightRect,                            // x-coordinate of lower-right corner  
                int nBottomRect,                           // y-coordinate of lower-right corner  
                int nWidthEllipse,                         // width of ellipse  
                int nHeightEllipse);                       // height of ellipse  

        #endregion

        #region Private Members

        /// <summary>
        /// Accent colour of the OK button, which the constructor replaces; the hover handlers read
        /// it to restore the button's look.
        /// </summary>
        private Color m_button_color = Color.FromArgb(0x7E, 0xD3, 0x21);
        private string _font = "Yu Gothic UI";
        private Image _close_normal_icon;
        private Image _close_focus_icon;
        /// <summary>
        /// Culture names in combo box order: index 0 is always en-US, and the rest follow in the
        /// order the file scan added them.
        /// </summary>
        private List<string> _lang_table = new List<string>();
        /// <summary>
        /// Culture whose entry is preselected when the list is filled.
        /// </summary>
        private string _current_culture = "en-US";

        #endregion

        #region Constructor

        public FormLanguage(string ok, string languages, string font, string current_culture, Image close_normal, Image close_focus)
        {
            InitializeComponent();

            // Must run after InitializeComponent, because it recolours roundedButtonOK, which is
            // created there.
            changeButtonColor(0xFF, 0x6B, 0x00);

            _font = font;

            _close_normal_icon = close_normal;
            _close_focus_icon = close_focus;

            roundedButtonOK.Font = new System.Drawing.Font(font, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            roundedButtonOK.Text = ok;
            labelLanguage.Font = new System.Drawing.Font(font, 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            labelLanguage.Text = languages;
            // Centres the label horizontally, using its width after the new font and text have
            // resized it; for a width of 300 and a label width of 106, x = 150 - 53 = 97.
            labelLanguage.Location = new Point(Width / 2 - labelLanguage.Size.Width / 2, labelLanguage.Location.Y);

            pictureBoxClose.Image = _close_normal_icon;

            _current_culture = current_culture;

            SetComboBoxItem_language();
        }

        #endregion

        #region Protected Methods/Overrides

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams buffer_param = base.CreateParams;
                // Adds WS_EX_TOOLWINDOW to the window's extended style.
                buffer_param.ExStyle = buffer_param.ExStyle | 0x80;
                return buffer_param;
            }
        }

        #endregion

        #region Public Methods



        #endregion

        #region Private Methods

        /// <summary>
        /// Places the dialog so that its centre lands on (x, y); for (500, 400) and a 300x152
        /// window, Location becomes (350, 324).
        /// </summary>
        public void SetParentFormCenter(int x, int y) // Parent's center
        {
            int x_pos = x - Width / 2;
            int y_pos = y - Height / 2;
            Location = new Point(x_pos, y_pos);
        }
        private void changeButtonColor(int r, int g, int b)
        {
            // Saved in m_button_color so that OnMouseLeaveOK can restore the text colour.
            m_button_color = Color.FromArgb(r, g, b);
            roundedButtonOK.FlatAppearance.BorderColor = m_button_color;
            roundedButtonOK.FlatAppearance.MouseDownBackColor = m_button_color;
            roundedButtonOK.FlatAppearance.MouseOverBackColor = m_button_color;
            roundedButtonOK.ForeColor = m_button_color;
        }

        private void SetComboBoxItem_language()
        {
            customComboBoxSetting.Items.Clear();

            // Tracks the combo box index of the item just added, which matches that culture's
            // position in _lang_table.
            int current_index = 0;
            CultureInfo ci = new CultureInfo("en-US");
            customComboBoxSetting.Items.Add(ci.NativeName);
            _lang_table.Add("en-US");
            customComboBoxSetting.SelectedIndex = 0;
            // Directory.GetFiles throws if the customfiles folder does not exist.
            string[] strfiles = Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory + "customfiles", "*.json", SearchOption.TopDirectoryOnly);
            foreach (string file in strfiles)
            {
                string extract_filename = Path.GetFileName(file);
                if (extract_filename.Contains("Localization_"))
                {
                    // en-US is already entry 0, so its file is skipped to avoid a duplicate.
                    if (extract_filename.Contains("en-US"))
                        continue;

                    // "Localization_" is 13 characters long, so this reads the five that follow
                    // it; for Localization_ko-KR.json that is "ko-KR".
                    string culture_name = extract_filename.Substring(13, 5);
                    _lang_table.Add(culture_name);
                    ci = new CultureInfo(culture_name);
                    string native_name = ci.NativeName;
                    // Both Chinese cultures get fixed display names in place of
                    // CultureInfo.NativeName.
                    if (culture_name.Equals("zh-CN"))
                    {
                        native_name = "中文(简体)";
                    }
                    else if (culture_name.Equals("zh-TW"))
                    {
                        native_name = "中文(繁體)";
                    }
                    customComboBoxSetting.Items.Add(native_name);
                    current_index++;

                    // Selects the entry for the current culture; if none matches, en-US at index 0
                    // stays selected.
                    if (_current_culture.Equals(culture_name))
                    {
                        customComboBoxSetting.SelectedIndex = current_index;
                    }       
                }
            }        
        }

        private void roundedButtonOK_Click(object sender, EventArgs e)
        {
            // SelectedIndex is at least 0 here, because filling the list selects en-US and a
            // DropDownList offers no empty choice.
            DalteLio.static_inst.ChangeFormTexts(_lang_table[customComboBoxSetting.SelectedIndex]);

            Close();
        }

        protected override void OnPaintBackground(PaintEventArgs e) // Form's background
        {
            Rectangle client_rect = new Rectangle(0, 0, ClientSize.Width, ClientSize.Height);
            // The colour matches the designer's BackColor (39, 40, 45), painted over the full
            // client area.
            using (SolidBrush br = new SolidBrush(Color.FromArgb(0xFF, 0x27, 0x28, 0x2D)))
            {
                e.Graphics.FillRectangle(br, client_rect);
            }
        }

        private void OnMouseEnterOK(object sender, EventArgs e)
        {
            // Black text on hover shows up against the MouseOverBackColor fill, which is set to
            // m_button_color.
            RoundedButton.RoundedButton bt = (RoundedButton.RoundedButton)sender;
            bt.ForeColor = Color.Black;
            bt.FlatAppearance.BorderColor = m_button_color;
        }

        private void OnMouseLeaveOK(object sender, EventArgs e)
        {
            RoundedButton.RoundedButton bt = (RoundedButton.RoundedButton)sender;
            bt.ForeColor = m_button_color;
        }
        /// <summary>
        /// Hover variant with a white border and text, using the button field rather than the
        /// sender.
        /// </summary>
        private void OnMouseEnterOK_ROI(object sender, EventArgs e)
        {
            roundedButtonOK.FlatAppearance.BorderColor = Color.White;
            roundedButtonOK.ForeColor = Color.Black;
        }

        private void OnMouseLeaveOK_ROI(object sender, EventArgs e)
        {
            roundedButtonOK.ForeColor = Color.White;
        }
        private void pictureBoxClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void OnMouseEnterClose(object sender, EventArgs e)
        {
            pictureBoxClose.Image = _close_focus_icon;
        }

        private void OnMouseLeaveClose(object sender, EventArgs e)
        {
            pictureBoxClose.Image = _close_normal_icon;
        }


        /// <summary>
        /// Left empty: the selection is read only when OK is clicked.
        /// </summary>
        private void customComboBoxSetting_SelectedIndexChanged(object sender, EventArgs e)
        {
            
        }

        #endregion
    }
}
