/*
 * Shows a borderless, dark window that pages through four or five tutorial slide images read from
 * disk. The constructor picks a culture-specific asset folder or a default one, drops the slide
 * count to four when the fifth image is missing, then sets fonts and texts from the localized
 * strings. Both navigation handlers and the arrow-key override share slide_idx and total_slides,
 * and they swap the Prev, Next, Skip and start controls at either end of the range while the dot
 * row tracks the current index. Skip and the start button both write the "don't show again"
 * checkbox state to the current user's registry before the form closes.
 */
#region

using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

#endregion

namespace DalteLio
{
    public class FormTutorial : Form
    {
        /// <summary>
        /// These are static, so every new FormTutorial overwrites the loader and handler seen by
        /// all instances.
        /// </summary>
        public static ResourceLoader m_resource_loader;
        public static JSONHandler m_json_handler;

        /// <summary>
        /// Filled in the constructor, which may also overwrite its font_style when the requested
        /// font is not installed.
        /// </summary>
        private JSONHandler.StringLocalizations m_localized_strings;
        /// <summary>
        /// Flipped by the checkbox and its label, and written to the registry as 1 or 0 by
        /// close_tutorial.
        /// </summary>
        private bool no_show_again;
        /// <summary>
        /// One faded copy of the slide dot at 0.3 opacity, shared by every dot that is not the
        /// current one; it is null if SetImageOpacity failed.
        /// </summary>
        private Image non_focused_slide_dot;
        /// <summary>
        /// slide_idx starts at 0 and stays in 0..total_slides-1; total_slides starts at 5 and the
        /// constructor lowers it to 4 when the fifth image is absent.
        /// </summary>
        private int slide_idx,
            total_slides = 5;
        /// <summary>
        /// Always allocated with length 5 before the count can drop, so with four slides element 4
        /// stays null.
        /// </summary>
        public Image[] tutorial_pics;

        /// <summary>
        /// The constructor replaces this through changeButtonColor, and the hover handlers read the
        /// replaced value.
        /// </summary>
        private Color m_button_color = Color.FromArgb(126, 211, 33);
        private Color bg_color = Color.FromArgb(39, 40, 45);
        private IContainer components;

        public FormTutorial(ResourceLoader loader, JSONHandler json_handler, string culture_name)
        {
            m_resource_loader = loader;
            m_json_handler = json_handler;

            // With culture_name "ja-JP" this gives <working dir>\assets\tutorial_ja-JP\; when that
            // folder is missing, the default ./assets/tutorial images are used.
            var current_path = $"{Directory.GetCurrentDirectory()}\\assets\\tutorial_{culture_name}\\";
            if (Directory.Exists(current_path))
            {
                tutorial_pics = new Image[total_slides];
                // The first four slides are required, and Image.FromFile throws if any is absent,
                // which aborts construction.
                tutorial_pics[0] = Image.FromFile(current_path + "img_tutorial_p01.jpg");
                tutorial_pics[1] = Image.FromFile(current_path + "img_tutorial_p02.jpg");
                tutorial_pics[2] = Image.FromFile(current_path + "img_tutorial_p03.jpg");
                tutorial_pics[3] = Image.FromFile(current_path + "img_tutorial_p04.jpg");

                // The fifth slide is optional: File.Exists is checked first, so a missing file
                // only sets total_slides to 4, and the handlers then stop at index 3.
                if (total_slides == 5)
                {
                    var check_path = current_path + "img_tutorial_p05.jpg";
                    if (File.Exists(check_path))
                    {
                        tutorial_pics[4] = Image.FromFile(check_path);
                    }
                    else
                    {
                        total_slides = 4;
                    }
                }
            }
            else
            {
                // The default folder follows the same rule: four images are required and the fifth
                // is optional.
                tutorial_pics = new Image[total_slides];
                tutorial_pics[0] = Image.FromFile("./assets/tutorial/img_tutorial_p01.jpg");
                tutorial_pics[1] = Image.FromFile("./assets/tutorial/img_tutorial_p02.jpg");
                tutorial_pics[2] = Image.FromFile("./assets/tutorial/img_tutorial_p03.jpg");
                tutorial_pics[3] = Image.FromFile("./assets/tutorial/img_tutorial_p04.jpg");

                if (total_slides == 5)
                {
                    var check_path = "./assets/tutorial/img_tutorial_p05.jpg";
                    if (File.Exists(check_path))
                    {
                        tutorial_pics[4] = Image.FromFile(check_path);
                    }
                    else
                    {
                        total_slides = 4;
                    }
                }
            }

            // The controls are null until InitializeComponent runs, so every control access below
            // must follow this call.
            InitializeComponent();

            // Replaces the icon set by the designer, preferring an .ico file in the working
            // directory and otherwise using the icon associated with the executable.
            var icon_path = "./icon_128pt.ico";
            if (File.Exists(icon_path))
            {
                Icon = new Icon(icon_path);
            }
            else
            {
                Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            }

            m_localized_strings = m_json_handler.GetLocalizedStrings();
            // A Font built from an unknown family falls back to Microsoft Sans Serif, so comparing
            // the resolved Name shows whether font_style is installed; the 9px probe font is
            // disposed right after.
            using (var font = new Font(m_localized_strings.font_style, 9f, FontStyle.Regular, GraphicsUnit.Pixel))
            {
                if (string.Compare("Microsoft Sans Serif", font.Name, StringComparison.InvariantCultureIgnoreCase) != 0)
                {
                    labelSkip.Font = new Font(m_localized_strings.font_style, 12f, FontStyle.Regular, GraphicsUnit.Point,
                        0);

                    roundedButtonOK.Font = new Font(m_localized_strings.font_style, 9f, FontStyle.Regular,
                        GraphicsUnit.Point, 0);

                    labelNoShow.Font = new Font(m_localized_strings.font_style, 9f, FontStyle.Regular,
                        GraphicsUnit.Point, 0);
                }
                else
                {
                    // When the font is not installed, the controls keep their designer fonts and
                    // font_style is set to the family the start button's designer font uses.
                    m_localized_strings.font_style = "Yu Gothic UI";
                }
            }
            // Sets the start button's border, hover, press and text colors to one value, which
            // ModifyForeColorOnMouseLeaveRoundedButtons restores later.
            changeButtonColor(255, 107, 0);

            non_focused_slide_dot = SetImageOpacity(m_resource_loader.icon_slide_dot, 0.3F);

            pictureBoxNoShow.BackgroundImage = m_resource_loader.icon_checkbox_off;

            pictureBoxPrev.BackgroundImage = m_resource_loader.icon_prev;
            pictureBoxNext.BackgroundImage = m_resource_loader.icon_next;

            // Dot 0 starts highlighted to match slide_idx 0; Prev starts hidden in the designer
            // for the same reason.
            pictureBoxDot0.BackgroundImage = m_resource_loader.icon_slide_dot;
            pictureBoxDot1.BackgroundImage = non_focused_slide_dot;
            pictureBoxDot2.BackgroundImage = non_focused_slide_dot;
            pictureBoxDot3.BackgroundImage = non_focused_slide_dot;
            pictureBoxDot4.BackgroundImage = non_focused_slide_dot;

            pictureBoxTutorialImg.Image = tutorial_pics[0];

            labelNoShow.Text = m_localized_strings.update_no_ask_name;

            roundedButtonOK.Text = m_localized_strings.start_name;
            labelSkip.Text = m_localized_strings.skip_name;

            // With four slides, the fifth dot is hidden and Next moves to x=435, the fifth dot's
            // x, so it stays just right of the last visible dot.
            if (total_slides == 4)
            {
                pictureBoxDot4.Hide();
                pictureBoxNext.Location = new Point(435, 463);
            }

            // Right-aligns Skip with a 22px margin. The label auto-sizes, so this must follow the
            // text assignment. For example, width 750 and a 36px label give x = 750 - 36 - 22 =
            // 692.
            labelSkip.Location = new Point(this.Width - labelSkip.Width - 22, 465);

            // Centers the label vertically on the checkbox: at y 463 with height 24 and a 12px
            // label, the label goes to 463 + 12 - 6 = 469.
            var locationY = pictureBoxNoShow.Location.Y + (pictureBoxNoShow.Height / 2) - (labelNoShow.Height / 2);
            labelNoShow.Location = new Point(labelNoShow.Location.X, locationY);
        }

        /// <summary>
        /// The guard keeps the index at 0 or above. Leaving the last slide always brings back Skip
        /// and Next and hides the start button, because only the last slide shows that button.
        /// </summary>
        private void pictureBoxPrev_Click(object sender, EventArgs e)
        {
            if (slide_idx > 0 && slide_idx <= total_slides - 1)
            {
                slide_idx--;
                if (slide_idx == 0)
                {
                    pictureBoxPrev.Hide();
                }

                if (!labelSkip.Visible)
                {
                    labelSkip.Show();
                }

                // Hide last slide buttons
                if (roundedButtonOK.Visible)
                {
                    roundedButtonOK.Hide();
                }

                // Unhide next page button
                if (!pictureBoxNext.Visible)
                {
                    pictureBoxNext.Show();
                }

                pictureBoxTutorialImg.Image = tutorial_pics[slide_idx];

                // Each case lights the dot of the new index and dims the one just left (index +
                // 1); going back can never land on index 4.
                switch (slide_idx)
                {
                    case 0:
                        pictureBoxDot0.BackgroundImage = m_resource_loader.icon_slide_dot;
                        pictureBoxDot1.BackgroundImage = non_focused_slide_dot;
                        break;
                    case 1:
                        pictureBoxDot1.BackgroundImage = m_resource_loader.icon_slide_dot;
                        pictureBoxDot2.BackgroundImage = non_focused_slide_dot;
                        break;
                    case 2:
                        pictureBoxDot2.BackgroundImage = m_resource_loader.icon_slide_dot;
                        pictureBoxDot3.BackgroundImage = non_focused_slide_dot;
                        break;
                    case 3:
                        pictureBoxDot3.BackgroundImage = m_resource_loader.icon_slide_dot;
                        pictureBoxDot4.BackgroundImage = non_focused_slide_dot;
                        break;
                }
            }
        }

        private void pictureBoxNext_Click(object sender, EventArgs e)
        {
            // The upper bound is total_slides - 1; with 5 slides the index can move up to 4, and
            // with 4 slides it stops at 3.
            if (slide_idx >= 0 && slide_idx < total_slides - 1)
            {
                slide_idx++;
                if (!pictureBoxPrev.Visible)
                {
                    pictureBoxPrev.Show();
                }

                // Last page
                if (slide_idx == total_slides - 1)
                {
                    pictureBoxNext.Hide();

                    if (labelSkip.Visible)
                    {
                        labelSkip.Hide();
                    }

                    if (!roundedButtonOK.Visible)
                    {
                        roundedButtonOK.Show();
                    }
                }

                pictureBoxTutorialImg.Image = tutorial_pics[slide_idx];

                // There is no case 0 because moving forward never lands on the first slide.
                switch (slide_idx)
                {
                    case 1:
                        pictureBoxDot1.BackgroundImage = m_resource_loader.icon_slide_dot;
                        pictureBoxDot0.BackgroundImage = non_focused_slide_dot;
                        break;
                    case 2:
                        pictureBoxDot2.BackgroundImage = m_resource_loader.icon_slide_dot;
                        pictureBoxDot1.BackgroundImage = non_focused_slide_dot;
                        break;
                    case 3:
                        pictureBoxDot3.BackgroundImage = m_resource_loader.icon_slide_dot;
                        pictureBoxDot2.BackgroundImage = non_focused_slide_dot;
                        break;
                    case 4:
                        pictureBoxDot4.BackgroundImage = m_resource_loader.icon_slide_dot;
                        pictureBoxDot3.BackgroundImage = non_focused_slide_dot;
                        break;
                }
            }
        }

        private void pictureBoxNoShow_Click(object sender, EventArgs e)
        {
            // The image is chosen from the old value before the flag flips, so the picture shown
            // always matches the new value.
            if (no_show_again)
            {
                pictureBoxNoShow.BackgroundImage = m_resource_loader.icon_checkbox_off;
            }
            else
            {
                pictureBoxNoShow.BackgroundImage = m_resource_loader.icon_checkbox_on;
            }

            no_show_again = !no_show_again;
        }

        private void labelNoShow_Click(object sender, EventArgs e)
        {
            // Forwards to the checkbox handler so clicking the text also toggles the setting.
            pictureBoxNoShow_Click(sender, e);
        }

        private void labelSkip_Click(object sender, EventArgs e)
        {
            close_tutorial();
        }

        private void roundedButtonOK_Click(object sender, EventArgs e)
        {
            close_tutorial();
        }

        // Widget UI Related -- START //
        private void changeButtonColor(int r, int g, int b)
        {
            // Stored so the mouse-leave handler can restore the text color; the hover and press
            // backgrounds use the same color, which is why the enter handler turns the text black.
            m_button_color = Color.FromArgb(r, g, b);
            roundedButtonOK.FlatAppearance.BorderColor = m_button_color;
            roundedButtonOK.FlatAppearance.MouseDownBackColor = m_button_color;
            roundedButtonOK.FlatAppearance.MouseOverBackColor = m_button_color;
            roundedButtonOK.ForeColor = m_button_color;
        }

        /* Button EventHandler: Mouse Enter */
        private void ModifyForeColorOnMouseEnterRoundedButtons(object sender, EventArgs e)
        {
            // The cast throws for any sender that is not a RoundedButton; in the designer only
            // roundedButtonOK is wired to these handlers.
            var b = (RoundedButton.RoundedButton) sender;

            b.ForeColor = Color.Black;
            b.FlatAppearance.BorderColor = m_button_color;
        }

        /* Button EventHandler: Mouse Leave */
        private void ModifyForeColorOnMouseLeaveRoundedButtons(object sender, EventArgs e)
        {
            var b = (RoundedButton.RoundedButton)sender;
            // Only the text color is restored here; the border keeps the color the enter handler
            // gave it, which is the same value.
            b.ForeColor = m_button_color;
        }
        // Widget UI Related -- END //

        private void close_tutorial()
        {
            // CreateSubKey opens the key if it exists and creates it otherwise; the path includes
            // the running assembly's name, and the int is stored as a DWORD.
            var reg_key = Registry.CurrentUser.CreateSubKey($@"Software\PRILALOR\{typeof(Program).Assembly.GetName().Name}");
            reg_key.SetValue("no_show_tutorial_again", no_show_again ? 1 : 0);

            Close();
        }

        /// <summary>
        /// Matrix33 scales the alpha channel while the rest of the matrix stays identity, so 0.3
        /// turns a fully opaque pixel (alpha 255) into one of about alpha 76. Any exception returns
        /// null instead.
        /// </summary>
        private Image SetImageOpacity(Image image, float opacity)
        {
            try
            {
                var bmp = new Bitmap(image.Width, image.Height);
                using (var gfx = Graphics.FromImage(bmp))
                {
                    var matrix = new ColorMatrix();
                    matrix.Matrix33 = opacity;
                    var attributes = new ImageAttributes();
                    attributes.SetColorMatrix(matrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                    gfx.DrawImage(image, new Rectangle(0, 0, bmp.Width, bmp.Height), 0, 0, image.Width, image.Height,
                        GraphicsUnit.Pixel, attributes);
                }

                return bmp;
            }
            catch (Exception)
            {
                return null;
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Only bare arrow keys are consumed and routed to the navigation handlers; returning
            // true stops focus from moving, and keys with modifiers fall through to the base
            // handler.
            if (keyData == Keys.Left || keyData == Keys.Right)
            {
                if (keyData == Keys.Left)
                {
                    pictureBoxPrev_Click(this, new EventArgs());
                }
                else if (keyData == Keys.Right)
                {
                    pictureBoxNext_Click(this, new EventArgs());
                }

                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        //
        // 摘要:
        //     Creates a rounded rectangle region.
        //
        // 參數:
        //   nLeftRect:
        //     Specifies the x-coordinate of the upper-left corner of the region, in device
        //     units.
        //
        //   nTopRect:
        //     Specifies the y-coordinate of the upper-left corner of the region, in device
        //     units.
        //
        //   nRightRect:
        //     Specifies the x-coordinate of the lower-right corner of the region, in device
        //     units.
        //
        //   nBottomRect:
        //     Specifies the y-coordinate of the lower-right corner of the region, in device
        //     units.
        //
        //   nWidthEllipse:
        //     Specifies the width of the ellipse used to create the rounded corners.
        //
        //   nHeightEllipse:
        //     Specifies the height of the ellipse used to create the rounded corners.
        //
        // 傳回值:
        //     The handle to the new region.
        [DllImport("Gdi32.dll")]
        private static extern IntPtr CreateRoundRectRgn(int nLeftRect, int nTopRect, int nRightRect, int nBottomRect,
            int nWidthEllipse, int nHeightEllipse);

        /// <summary>
        /// Fills the whole client area with bg_color without calling the base method, so no system
        /// background is painted under the controls.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            var rect = new Rectangle(0, 0, ClientSize.Width, ClientSize.Height);
            using (var brush = new SolidBrush(bg_color))
            {
                e.Graphics.FillRectangle(brush, rect);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The slide images came from Image.FromFile and belong to this form; the null check
            // covers the empty fifth element.
            if (disposing)
            {
                // The slides loaded from files are released with the form.
                foreach (Image pic in tutorial_pics) pic?.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTutorial));
            this.pictureBoxTutorialImg = new System.Windows.Forms.PictureBox();
            this.pictureBoxPrev = new System.Windows.Forms.PictureBox();
            this.pictureBoxNext = new System.Windows.Forms.PictureBox();
            this.labelNoShow = new System.Windows.Forms.Label();
            this.pictureBoxNoShow = new System.Windows.Forms.PictureBox();
            this.labelSkip = new System.Windows.Forms.Label();
            this.pictureBoxDot0 = new System.Windows.Forms.PictureBox();
            this.pictureBoxDot1 = new System.Windows.Forms.PictureBox();
            this.pictureBoxDot2 = new System.Windows.Forms.PictureBox();
            this.pictureBoxDot3 = new System.Windows.Forms.PictureBox();
            this.pictureBoxDot4 = new System.Windows.Forms.PictureBox();
            this.roundedButtonOK = new RoundedButton.RoundedButton();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTutorialImg)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPrev)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxNext)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxNoShow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDot0)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDot1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDot2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDot3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDot4)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxTutorialImg
            // 
            this.pictureBoxTutorialImg.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxTutorialImg.Name = "pictureBoxTutorialImg";
            this.pictureBoxTutorialImg.Size = new System.Drawing.Size(750, 450);
            this.pictureBoxTutorialImg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxTutorialImg.TabIndex = 0;
            this.pictureBoxTutorialImg.TabStop = false;
            // 
            // pictureBoxPrev
            // 
            this.pictureBoxPrev.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxPrev.Location = new System.Drawing.Point(259, 463);
            this.pictureBoxPrev.Name = "pictureBoxPrev";
            this.pictureBoxPrev.Size = new System.Drawing.Size(24, 24);
            this.pictureBoxPrev.TabIndex = 2;
            this.pictureBoxPrev.TabStop = false;
            this.pictureBoxPrev.Visible = false;
            this.pictureBoxPrev.Click += new System.EventHandler(this.pictureBoxPrev_Click);
            // 
            // pictureBoxNext
            // 
            this.pictureBoxNext.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxNext.Location = new System.Drawing.Point(467, 463);
            this.pictureBoxNext.Name = "pictureBoxNext";
            this.pictureBoxNext.Size = new System.Drawing.Size(24, 24);
            this.pictureBoxNext.TabIndex = 3;
            this.pictureBoxNext.TabStop = false;
            this.pictureBoxNext.Click += new System.EventHandler(this.pictureBoxNext_Click);
            // 
            // labelNoShow
            // 
            this.labelNoShow.AutoSize = true;
            this.labelNoShow.BackColor = System.Drawing.Color.Transparent;
            this.labelNoShow.ForeColor = System.Drawing.SystemColors.Control;
            this.labelNoShow.Location = new System.Drawing.Point(42, 467);
            this.labelNoShow.Name = "labelNoShow";
            this.labelNoShow.Size = new System.Drawing.Size(85, 12);
            this.labelNoShow.TabIndex = 5;
            this.labelNoShow.Text = "Don\'t show again";
            this.labelNoShow.Click += new System.EventHandler(this.labelNoShow_Click);
            // 
            // pictureBoxNoShow
            // 
            this.pictureBoxNoShow.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxNoShow.Location = new System.Drawing.Point(13, 463);
            this.pictureBoxNoShow.Name = "pictureBoxNoShow";
            this.pictureBoxNoShow.Size = new System.Drawing.Size(24, 24);
            this.pictureBoxNoShow.TabIndex = 6;
            this.pictureBoxNoShow.TabStop = false;
            this.pictureBoxNoShow.Click += new System.EventHandler(this.pictureBoxNoShow_Click);
            // 
            // labelSkip
            // 
            this.labelSkip.AutoSize = true;
            this.labelSkip.BackColor = System.Drawing.Color.Transparent;
            this.labelSkip.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelSkip.Font = new System.Drawing.Font("PMingLiU", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.labelSkip.ForeColor = System.Drawing.SystemColors.Control;
            this.labelSkip.Location = new System.Drawing.Point(684, 460);
            this.labelSkip.Name = "labelSkip";
            this.labelSkip.Size = new System.Drawing.Size(36, 16);
            this.labelSkip.TabIndex = 7;
            this.labelSkip.Text = "Skip";
            this.labelSkip.Click += new System.EventHandler(this.labelSkip_Click);
            // 
            // pictureBoxDot0
            // 
            this.pictureBoxDot0.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxDot0.Location = new System.Drawing.Point(307, 471);
            this.pictureBoxDot0.Name = "pictureBoxDot0";
            this.pictureBoxDot0.Size = new System.Drawing.Size(8, 8);
            this.pictureBoxDot0.TabIndex = 8;
            this.pictureBoxDot0.TabStop = false;
            // 
            // pictureBoxDot1
            // 
            this.pictureBoxDot1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxDot1.Location = new System.Drawing.Point(339, 471);
            this.pictureBoxDot1.Name = "pictureBoxDot1";
            this.pictureBoxDot1.Size = new System.Drawing.Size(8, 8);
            this.pictureBoxDot1.TabIndex = 9;
            this.pictureBoxDot1.TabStop = false;
            // 
            // pictureBoxDot2
            // 
            this.pictureBoxDot2.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxDot2.Location = new System.Drawing.Point(371, 471);
            this.pictureBoxDot2.Name = "pictureBoxDot2";
            this.pictureBoxDot2.Size = new System.Drawing.Size(8, 8);
            this.pictureBoxDot2.TabIndex = 10;
            this.pictureBoxDot2.TabStop = false;
            // 
            // pictureBoxDot3
            // 
            this.pictureBoxDot3.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxDot3.Location = new System.Drawing.Point(403, 471);
            this.pictureBoxDot3.Name = "pictureBoxDot3";
            this.pictureBoxDot3.Size = new System.Drawing.Size(8, 8);
            this.pictureBoxDot3.TabIndex = 11;
            this.pictureBoxDot3.TabStop = false;
            // 
            // pictureBoxDot4
            // 
            this.pictureBoxDot4.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxDot4.Location = new System.Drawing.Point(435, 471);
            this.pictureBoxDot4.Name = "pictureBoxDot4";
            this.pictureBoxDot4.Size = new System.Drawing.Size(8, 8);
            this.pictureBoxDot4.TabIndex = 12;
            this.pictureBoxDot4.TabStop = false;
            // 
            // roundedButtonOK
            // 
            this.roundedButtonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.roundedButtonOK.BackColor = System.Drawing.Color.Black;
            this.roundedButtonOK.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(126)))), ((int)(((byte)(211)))), ((int)(((byte)(33)))));
            this.roundedButtonOK.FlatAppearance.BorderSize = 2;
            this.roundedButtonOK.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(126)))), ((int)(((byte)(211)))), ((int)(((byte)(33)))));
            this.roundedButtonOK.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(126)))), ((int)(((byte)(211)))), ((int)(((byte)(33)))));
            this.roundedButtonOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.roundedButtonOK.Font = new System.Drawing.Font("Yu Gothic UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.roundedButtonOK.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(126)))), ((int)(((byte)(211)))), ((int)(((byte)(33)))));
            this.roundedButtonOK.Location = new System.Drawing.Point(645, 460);
            this.roundedButtonOK.Name = "roundedButtonOK";
            this.roundedButtonOK.Size = new System.Drawing.Size(90, 30);
            this.roundedButtonOK.TabIndex = 75;
            this.roundedButtonOK.Text = "OK";
            this.roundedButtonOK.UseVisualStyleBackColor = false;
            this.roundedButtonOK.Visible = false;
            this.roundedButtonOK.Click += new System.EventHandler(this.roundedButtonOK_Click);
            this.roundedButtonOK.MouseEnter += new System.EventHandler(this.ModifyForeColorOnMouseEnterRoundedButtons);
            this.roundedButtonOK.MouseLeave += new System.EventHandler(this.ModifyForeColorOnMouseLeaveRoundedButtons);
            // 
            // FormTutorial
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(750, 500);
            this.Controls.Add(this.roundedButtonOK);
            this.Controls.Add(this.pictureBoxDot4);
            this.Controls.Add(this.pictureBoxDot3);
            this.Controls.Add(this.pictureBoxDot2);
            this.Controls.Add(this.pictureBoxDot1);
            this.Controls.Add(this.pictureBoxDot0);
            this.Controls.Add(this.labelSkip);
            this.Controls.Add(this.pictureBoxNoShow);
            this.Controls.Add(this.labelNoShow);
            this.Controls.Add(this.pictureBoxNext);
            this.Controls.Add(this.pictureBoxPrev);
            this.Controls.Add(this.pictureBoxTutorialImg);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormTutorial";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTutorialImg)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPrev)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxNext)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxNoShow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDot0)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDot1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDot2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDot3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDot4)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// These controls are created in InitializeComponent, and the constructor's layout
        /// arithmetic relies on their designer positions and sizes.
        /// </summary>
        private PictureBox pictureBoxTutorialImg;
        private PictureBox pictureBoxPrev;
        private PictureBox pictureBoxNext;
        private Label labelNoShow;
        private PictureBox pictureBoxNoShow;
        private Label labelSkip;
        private PictureBox pictureBoxDot0;
        private PictureBox pictureBoxDot1;
        private PictureBox pictureBoxDot2;
        private PictureBox pictureBoxDot3;
        private PictureBox pictureBoxDot4;
        private RoundedButton.RoundedButton roundedButtonOK;
    }
}
