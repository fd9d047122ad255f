/*
 * Shows a borderless dialog where the user picks one of three saved ROI layouts, or none, and sees
 * a preview of the choice. The constructor reads the region lists and mirror flag of sets 1 to 3
 * from DalteLio.static_inst once, applies the passed texts and font, and fills the combo box.
 * Setting the combo box's selected index runs the preview handler. That handler draws the chosen
 * set's rectangles onto either a saved snapshot JPEG or a copy of the default image. Pressing Load
 * passes the selected index to DalteLio.static_inst, applies the ROI sets and closes the form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.IO;

namespace DalteLio
{
    public partial class FormLoadROIs : Form
    {
        [DllImport("Gdi32.dll", EntryPoint = "CreateRoundRectRgn")]
        private static extern IntPtr CreateRoundRectRgn
        (
            int nLeftRect,            // x-coordinate of upper-left corner
            int nTopRect,             // y-coordinate of upper-left corner
            int nRightRect,           // x-coordinate of lower-right corner
            int nBottomRect,          // y-coordinate of lower-right corner
            int nWidthEllipse,        // width of ellipse
            int nHeightEllipse        // height of ellipse
        );

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Adds one extra extended-style bit with OR, so the styles from the base class
                // stay set.
                cp.ExStyle |= 0x80;
                return cp;
            }
        }


        /// <summary>
        /// These defaults are overwritten by the constructor arguments before the combo box is
        /// filled.
        /// </summary>
        private string _font = "Yu Gothic UI";
        private string _roi_none = "None";
        private string _roi_1 = "Meeting room1";
        private string _roi_2 = "Meeting room2";
        private string _roi_3 = "Meeting room3";
        /// <summary>
        /// _roi_default is the fallback preview when a set has no snapshot file; _roi_snapshot
        /// holds the bitmap currently shown for a set that has one.
        /// </summary>
        private Image _roi_default;
        private Image _roi_snapshot;
        /// <summary>
        /// Each numbered group (1, 2, 3) holds one saved set: drawn regions, ignore regions, fixed
        /// rectangles, base position, fov and mirror flag, all filled by GetROIRecords in the
        /// constructor.
        /// </summary>
        private List<JSONHandler.Rect_points> _roi_record1 = new List<JSONHandler.Rect_points>();
        private List<JSONHandler.Rect_points> _ignore_roi_record1 = new List<JSONHandler.Rect_points>();
        private List<JSONHandler.Rect_points> _fix_rect_roi_record1 = new List<JSONHandler.Rect_points>();
        private float _base_pos1;
        /// <summary>
        /// The value 2 is the starting value passed by ref to GetROIRecords and stays only if that
        /// call does not assign it.
        /// </summary>
        private int _fov1 = 2;
        private bool _mirror1;
        private List<JSONHandler.Rect_points> _roi_record2 = new List<JSONHandler.Rect_points>();
        private List<JSONHandler.Rect_points> _ignore_roi_record2 = new List<JSONHandler.Rect_points>();
        private List<JSONHandler.Rect_points> _fix_rect_roi_record2 = new List<JSONHandler.Rect_points>();
        private float _base_pos2;
        private int _fov2 = 2;
        private bool _mirror2;
        private List<JSONHandler.Rect_points> _roi_record3 = new List<JSONHandler.Rect_points>();
        private List<JSONHandler.Rect_points> _ignore_roi_record3 = new List<JSONHandler.Rect_points>();
        private List<JSONHandler.Rect_points> _fix_rect_roi_record3 = new List<JSONHandler.Rect_points>();
        private float _base_pos3;
        private int _fov3 = 2;
        private bool _mirror3;
        private Color m_button_color = Color.FromArgb(126, 211, 33);
        private int _default_roi_set = 0;
        private string _snapshot_path = "";

        /// <summary>
        /// Outline colors for ignore regions and fixed rectangles in the preview; normal regions
        /// use m_button_color instead.
        /// </summary>
        private Color m_ignore_area_color = Color.FromArgb(0, 0, 254);
        private Color m_fix_rect_color = Color.FromArgb(253, 254, 0);

        private Image _close;
        private Image _close_focus;

        public FormLoadROIs(string title, string load, string rois_desc,
            string roi_none, string roi_set1, string roi_set2, string roi_set3, 
            string font,
            Image close_normal, Image close_focus,
            Image roi_default, int default_roi_set, 
            string snapshot_path)
        {
            InitializeComponent();

            // This runs before the combo box selection below, so the preview outlines for normal
            // regions are drawn in this orange rather than the designer's green.
            changeButtonColor(255, 107, 0);

            _font = font;
            _roi_none = roi_none;
            _roi_1 = roi_set1;
            _roi_2 = roi_set2;
            _roi_3 = roi_set3;


            _roi_default = roi_default;
            // One throwaway variable receives that output from all three calls, so only the last
            // call's value would remain in it.
            float nonused = 0;

            // Loads the three sets before the combo box's SelectedIndex is set, because that
            // assignment fires the preview handler, which reads these fields and _snapshot_path.
            DalteLio.static_inst.GetROIRecords(1, ref _roi_record1, ref _ignore_roi_record1,
                ref _base_pos1, ref _fov1, ref _mirror1, ref nonused, ref _fix_rect_roi_record1);
            DalteLio.static_inst.GetROIRecords(2, ref _roi_record2, ref _ignore_roi_record2,
                ref _base_pos2, ref _fov2, ref _mirror2, ref nonused, ref _fix_rect_roi_record2);
            DalteLio.static_inst.GetROIRecords(3, ref _roi_record3, ref _ignore_roi_record3,
                ref _base_pos3, ref _fov3, ref _mirror3, ref nonused, ref _fix_rect_roi_record3);

            _default_roi_set = default_roi_set;
            _snapshot_path = snapshot_path;


            labelLoadROIs.Font = new Font(font, 15.75f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            labelLoadROIs.Text = title;

            roundedButtonLoad.Font = new Font(font, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            roundedButtonLoad.Text = load;

            labelDesc.Font = new Font(font, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            labelDesc.Text = rois_desc;
            // Centers the title using the label's width after its text and font change; for
            // example, with a form width of 300 and a label width of 176, X = 150 - 88 = 62.
            labelLoadROIs.Location = new Point(this.Width / 2 - labelLoadROIs.Size.Width / 2, labelLoadROIs.Location.Y);

            // The insertion order fixes the index meaning: 0 is none, and 1 to 3 are the record
            // groups the preview handler and SetSaveROIIndex use.
            customComboBoxROIs.Items.Add(_roi_none);
            customComboBoxROIs.Items.Add(_roi_1);
            customComboBoxROIs.Items.Add(_roi_2);
            customComboBoxROIs.Items.Add(_roi_3);
            // A default_roi_set outside 0 to 3 does not match any of the four items.
            customComboBoxROIs.SelectedIndex = _default_roi_set;


            _close = close_normal;
            _close_focus = close_focus;
            pictureBoxClose.Image = _close;
        }

        public void SetParentFormCenter(int x, int y)
        {
            // Integer division centers the form on the given point; for example, for (500, 400)
            // and a size of 300×245, the location is (350, 278).
            int nx = x - (this.Width / 2);
            int ny = y - (this.Height / 2);
            Location = new Point(nx, ny);
        }

        private void changeButtonColor(int r, int g, int b)
        {
            // Stores the color so the mouse handlers and preview drawing reuse it, then sets every
            // button color property that uses it.
            m_button_color = Color.FromArgb(r, g, b);

            roundedButtonLoad.FlatAppearance.BorderColor = m_button_color;
            roundedButtonLoad.FlatAppearance.MouseDownBackColor = m_button_color;
            roundedButtonLoad.FlatAppearance.MouseOverBackColor = m_button_color;
            roundedButtonLoad.ForeColor = m_button_color;
        }

        private void roundedButtonOK_Click(object sender, EventArgs e)
        {
            // The index is handed over before ApplyROISets runs; 0 passes the none choice.
            DalteLio.static_inst.SetSaveROIIndex(customComboBoxROIs.SelectedIndex);
            DalteLio.static_inst.ApplyROISets();
            Close();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Paints the whole client area in the same dark color as BackColor, so the base
            // background painting is not used.
            Rectangle f = new Rectangle(0, 0, this.ClientSize.Width, this.ClientSize.Height);

            using (Brush br = new SolidBrush(Color.FromArgb(255, 39, 40, 45)))
            {
                e.Graphics.FillRectangle(br, f);
            }
        }
        private void OnMouseEnterOK(object sender, EventArgs e)
        {
            // The hover background is m_button_color through FlatAppearance, so the text turns
            // black to stay readable; leaving the button restores the text color.
            roundedButtonLoad.ForeColor = Color.Black;
            roundedButtonLoad.FlatAppearance.BorderColor = m_button_color;
        }

        private void OnMouseLeaveOK(object sender, EventArgs e)
        {
            roundedButtonLoad.ForeColor = m_button_color;
        }

        /// <summary>
        /// Rebuilds the preview each time the selection changes. For index 0 the path and lists
        /// stay empty and the picture box is just hidden.
        /// </summary>
        private void customComboBoxSetting_SelectedIndexChanged(object sender, EventArgs e)
        {
            string path = "";
            bool mirror = false;
            List<JSONHandler.Rect_points> rois = new List<JSONHandler.Rect_points>();
            List<JSONHandler.Rect_points> ignore_rois = new List<JSONHandler.Rect_points>();
            List<JSONHandler.Rect_points> fix_rect_rois = new List<JSONHandler.Rect_points>();

            switch (customComboBoxROIs.SelectedIndex)
            {
                case 1:
                    // _snapshot_path is joined without a separator, so it must already end with
                    // one, for example "snaps/" + "saved_snapshot1.jpg".
                    path = _snapshot_path + "saved_snapshot1.jpg";
                    rois = _roi_record1;
                    ignore_rois = _ignore_roi_record1;
                    fix_rect_rois = _fix_rect_roi_record1;
                    mirror = _mirror1;
                    break;
                case 2:
                    path = _snapshot_path + "saved_snapshot2.jpg";
                    rois = _roi_record2;
                    ignore_rois = _ignore_roi_record2;
                    fix_rect_rois = _fix_rect_roi_record2;
                    mirror = _mirror2;
                    break;
                case 3:
                    path = _snapshot_path + "saved_snapshot3.jpg";
                    rois = _roi_record3;
                    ignore_rois = _ignore_roi_record3;
                    fix_rect_rois = _fix_rect_roi_record3;
                    mirror = _mirror3;
                    break;
            }

            if (customComboBoxROIs.SelectedIndex != 0)
            {
                if (System.IO.File.Exists(path))
                {
                    
                    // The file's bitmap is copied and disposed at once, so the file is not held
                    // open while the copy is shown.
                    using (Bitmap b = new Bitmap(path))
                    {
                        // The picture of the set shown before is released.
                        _roi_snapshot?.Dispose();
                        _roi_snapshot = new Bitmap(b);
                    }

                    if (rois != null)
                    {
                        for (int i = 0; i < rois.Count; i++)
                        {
                            // Stored coordinates are fractions of the image size, turned into
                            // pixel x, y, width and height by truncating casts; for example, on
                            // 640×480 with x1=0.25, x2=0.75, y1=0.1 and y4=0.5, this draws at
                            // (160, 48) with size 320×192. The width uses x2-x1, and the height
                            // uses y4-y1.
                            DalteLio.static_inst.DrawLineInt(ref _roi_snapshot, (int)(rois[i].x1 * _roi_snapshot.Width), (int)(rois[i].y1 * _roi_snapshot.Height), (int)((rois[i].x2 - rois[i].x1) * _roi_snapshot.Width), (int)((rois[i].y4 - rois[i].y1) * _roi_snapshot.Height), 30, m_button_color);
                        }
                    }

                    if (ignore_rois != null)
                    {
                        for (int i = 0; i < ignore_rois.Count; i++)
                        {
                            DalteLio.static_inst.DrawLineInt(ref _roi_snapshot, (int)(ignore_rois[i].x1 * _roi_snapshot.Width), (int)(ignore_rois[i].y1 * _roi_snapshot.Height), (int)((ignore_rois[i].x2 - ignore_rois[i].x1) * _roi_snapshot.Width), (int)((ignore_rois[i].y4 - ignore_rois[i].y1) * _roi_snapshot.Height), 30, m_ignore_area_color);
                        }
                    }

                    if (fix_rect_rois != null)
                    {
                        for (int i = 0; i < fix_rect_rois.Count; i++)
                        {
                            DalteLio.static_inst.DrawLineInt(ref _roi_snapshot, (int)(fix_rect_rois[i].x1 * _roi_snapshot.Width), (int)(fix_rect_rois[i].y1 * _roi_snapshot.Height), (int)((fix_rect_rois[i].x2 - fix_rect_rois[i].x1) * _roi_snapshot.Width), (int)((fix_rect_rois[i].y4 - fix_rect_rois[i].y1) * _roi_snapshot.Height), 30, m_fix_rect_color);
                        }
                    }

                    // Scales the height to keep the snapshot's aspect ratio at the fixed width;
                    // for example, 640×480 into width 270 gives 480 / (640/270) = 202.
                    pictureBoxPanImage.Height = (int)(_roi_snapshot.Height / ((float)_roi_snapshot.Width/ (float)pictureBoxPanImage.Width));
                    if (mirror)
                    {
                        // The flip happens after the outlines are drawn, so the rectangles are
                        // mirrored together with the picture.
                        _roi_snapshot.RotateFlip(RotateFlipType.RotateNoneFlipX);
                    }
                    pictureBoxPanImage.Image = _roi_snapshot;
                }
                else
                {
                    // Draws on a clone so the shared default image passed into the constructor
                    // stays unmarked between selections.
                    Image tmp = (Image)_roi_default.Clone();

                    if (rois != null)
                    {
                        for (int i = 0; i < rois.Count; i++)
                        {
                            // Only normal regions are outlined here, with width 1 instead of 30
                            // and no mirror flip.
                            DalteLio.static_inst.DrawLineInt(ref tmp, (int)(rois[i].x1 * tmp.Width), (int)(rois[i].y1 * tmp.Height), (int)((rois[i].x2 - rois[i].x1) * tmp.Width), (int)((rois[i].y4 - rois[i].y1) * tmp.Height), 1, m_button_color);
                        }
                    }

                    // Restores the designer height of 45, since a snapshot preview may have
                    // changed it.
                    pictureBoxPanImage.Height = 45;
                    pictureBoxPanImage.Image = tmp;
                }

                pictureBoxPanImage.Visible = true;
            }
            else
            {
                pictureBoxPanImage.Visible = false;
            }
        }

        private void pictureBoxClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void OnMouseEnterClose(object sender, EventArgs e)
        {
            // Swaps between the two close icons passed to the constructor while the pointer is
            // over the close box.
            pictureBoxClose.Image = _close_focus;
        }

        private void OnMouseLeaveClose(object sender, EventArgs e)
        {
            pictureBoxClose.Image = _close;
        }
    }
}
