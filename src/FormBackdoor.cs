/*
 * A Windows Forms panel of tuning controls for a tracking and beamforming pipeline. Every handler
 * forwards its value to the shared DalteLio.static_inst. SetDefaultValue loads the current
 * settings into the controls. Each text box waits for Return, then parses its text, clamps the
 * value, writes the cleaned text back and calls one setter. Groups of check boxes act as radio
 * groups by unchecking their siblings, and the WDR and DOA-offset sliders are mirrored by text
 * boxes. The owner pushes status values in through the Update methods and the camera list through
 * SetCameraList. Closing the window only hides it, so the same instance and its control state
 * persist.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using XComponent.SliderBar;

namespace DalteLio
{
    /// <summary>
    /// Hidden tuning window. Each edit is pushed straight to DalteLio.static_inst. Text
    /// boxes apply only on Enter, while check boxes and sliders apply as soon as they change.
    /// </summary>
    public class FormBackdoor : Form
    {
        /// <summary>
        /// Becomes true on the first VisibleChanged and is never reset. SetCameraList uses it to
        /// decide whether it must marshal through BeginInvoke or can fill the combo box directly.
        /// </summary>
        private bool _showed = false;
        private System.Windows.Forms.Button buttonOpenFile;
        private System.Windows.Forms.Label labelWDR;
        private XComponent.SliderBar.MACTrackBar macTrackBarWDR;
        private System.Windows.Forms.TextBox textBoxWDR;
        private System.Windows.Forms.Label labelEnableShowScale;
        private System.Windows.Forms.CheckBox checkBoxEnableShowScale;
        private System.Windows.Forms.Label labelEnableStableROI;
        private System.Windows.Forms.TextBox textBoxToleranceMin;
        private System.Windows.Forms.Label labelToleranceMax;
        private System.Windows.Forms.TextBox textBoxToleranceMax;
        private System.Windows.Forms.Label labelBeamformingTime;
        private System.Windows.Forms.TextBox textBeamformingTime;
        private System.Windows.Forms.Label labelMs;
        private System.Windows.Forms.TextBox textBoxMinRectRatio;
        private System.Windows.Forms.Label labelMinRectRatio;
        private System.Windows.Forms.Label labelPressEnterHint;
        private System.Windows.Forms.Label labelSetROIWidthScale;
        private System.Windows.Forms.TextBox textBoxROIWidthScale;
        private System.Windows.Forms.Label labelAngleOffset;
        private XComponent.SliderBar.MACTrackBar macTrackBarAngleOffset;
        private System.Windows.Forms.TextBox textBoxAngleOffset;
        private System.Windows.Forms.ComboBox comboBoxChooseCam;
        private System.Windows.Forms.Label labelChooseCam;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxSpeakerLastingTime;
        private System.Windows.Forms.Label labelSpeakerLastingtime;
        /// <summary>
        /// Parameterless delegate type used to pass UpdateCamList to BeginInvoke.
        /// </summary>
        private delegate void delegate_();
        /// <summary>
        /// Built once in the constructor and reused by every marshalled camera-list refresh.
        /// </summary>
        private delegate_ delegate_update_cam_list;
        private System.Windows.Forms.Label labelLatency;
        private System.Windows.Forms.Label labelLatencyValue;
        private System.Windows.Forms.Label labelToleranceAngle;
        private System.Windows.Forms.TextBox textToleranceAngle;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxAutoDetectInterval;
        private System.Windows.Forms.Label labelAutoDetectInterval;
        private System.Windows.Forms.Label labelWidth;
        private System.Windows.Forms.Label labelOutputResolution;
        private System.Windows.Forms.Label labelMultiply;
        private System.Windows.Forms.Label labelHeight;
        private System.Windows.Forms.Label labelDefaultOutputSize;
        private System.Windows.Forms.CheckBox checkBox1080p;
        private System.Windows.Forms.CheckBox checkBox720p;
        private System.Windows.Forms.CheckBox checkBox360p;
        private System.Windows.Forms.TextBox textBoxOverLapRatio;
        private System.Windows.Forms.Label labelOverlapRatio;
        private System.Windows.Forms.Label labelpercent;
        private System.Windows.Forms.Label labeltimes;
        private System.Windows.Forms.TextBox textBoxRemoveDetect;
        private System.Windows.Forms.Label labelEnlargeScaleLimit;
        private System.Windows.Forms.TextBox textBoxEnlargeScaleLimit;
        private System.Windows.Forms.GroupBox groupBoxSource;
        private System.Windows.Forms.GroupBox groupBoxDetect;
        private System.Windows.Forms.GroupBox groupBoxBeamForming;
        private System.Windows.Forms.TextBox textBoxPullInterval;
        private System.Windows.Forms.Label labelPullInterval;
        private System.Windows.Forms.CheckBox checkBoxPullSource2;
        private System.Windows.Forms.CheckBox checkBoxPullSource1;
        private System.Windows.Forms.GroupBox groupBoxLayoutParams;
        private System.Windows.Forms.CheckBox checkBoxROIMerge;
        private System.Windows.Forms.GroupBox groupBoxOutput;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox checkBoxFlipAngle;
        private System.Windows.Forms.Label labelOutFPS;
        private System.Windows.Forms.Label labelOutFPSValue;
        private System.Windows.Forms.Label labelInFPS;
        private System.Windows.Forms.Label labelInFPSValue;
        private System.Windows.Forms.CheckBox checkBoxTrackType1;
        private System.Windows.Forms.CheckBox checkBoxTrackType2;
        private CheckBox checkBoxPrintDOALog;
        private TextBox textBoxThreshold;
        private CheckBox checkBoxUseStatistics;
        private CheckBox checkBox4K;
        private System.Windows.Forms.CheckBox checkBoxSpeakerAlwaysTrans;
        private System.Windows.Forms.TextBox textBoxminsrcheight;
        private System.Windows.Forms.Label labelminsrcheight;
        private System.Windows.Forms.TextBox textBoxEnlargeFace;
        private System.Windows.Forms.Label labelFaceEnlargeRatio;
        private System.Windows.Forms.Label labelDetectConfThreshold;
        private System.Windows.Forms.TextBox textBoxDetectConfThreshold;
        private System.Windows.Forms.TextBox textBoxTransitionframe;
        private System.Windows.Forms.Label labelTransitionframe;
        private System.Windows.Forms.TextBox textBoxPanWeight;
        private System.Windows.Forms.Label labelPanWeight;
        private System.Windows.Forms.Label labelMaxDetectRectSideLength;
        private System.Windows.Forms.TextBox textBoxMaxDetectRectSideLength;
        private System.Windows.Forms.CheckBox checkBoxSpeakerSizeL;
        private System.Windows.Forms.CheckBox checkBoxSpeakerSizeM;
        private System.Windows.Forms.CheckBox checkBoxSpeakerSizeS;
        private System.Windows.Forms.Label labelPresenterSize;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox checkBoxForceDisableDOA;
        private System.Windows.Forms.CheckBox checkBoxForceEnableDOA;
        private System.Windows.Forms.Label labelsplit;
        private System.Windows.Forms.Label labelmerge;
        private System.Windows.Forms.TextBox textBoxsplit;
        private System.Windows.Forms.TextBox textBoxmerge;

        /// <summary>
        /// Builds the controls before creating the delegate. UpdateCamList touches
        /// comboBoxChooseCam, so the controls must exist before any refresh can run.
        /// </summary>
        public FormBackdoor()
        {
            InitializeComponent();
            delegate_update_cam_list = new delegate_(this.UpdateCamList);
        }
        /// <summary>
        /// Holds the list last passed to SetCameraList by reference, not as a copy. UpdateCamList
        /// reads it later, so the combo box shows the list's contents at refresh time, not at the
        /// time of the call.
        /// </summary>
        private List<string> _cam_list = new List<string>();

        /// <summary>
        /// Creates the controls, places them in five group boxes plus a few top-level controls, and
        /// attaches the event handlers. Boxes that start checked (720p, XMOS, grid_mode_roi_merge,
        /// Optical flow) get Checked set before their CheckedChanged handler is attached, so
        /// construction sends nothing to static_inst. Layout is suspended while children are added
        /// and resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonOpenFile = new System.Windows.Forms.Button();
            this.labelWDR = new System.Windows.Forms.Label();
            this.macTrackBarWDR = new XComponent.SliderBar.MACTrackBar();
            this.textBoxWDR = new System.Windows.Forms.TextBox();
            this.labelEnableShowScale = new System.Windows.Forms.Label();
            this.checkBoxEnableShowScale = new System.Windows.Forms.CheckBox();
            this.labelEnableStableROI = new System.Windows.Forms.Label();
            this.textBoxToleranceMin = new System.Windows.Forms.TextBox();
            this.labelToleranceMax = new System.Windows.Forms.Label();
            this.textBoxToleranceMax = new System.Windows.Forms.TextBox();
            this.labelBeamformingTime = new System.Windows.Forms.Label();
            this.textBeamformingTime = new System.Windows.Forms.TextBox();
            this.labelMs = new System.Windows.Forms.Label();
            this.textBoxMinRectRatio = new System.Windows.Forms.TextBox();
            this.labelMinRectRatio = new System.Windows.Forms.Label();
            this.labelPressEnterHint = new System.Windows.Forms.Label();
            this.labelSetROIWidthScale = new System.Windows.Forms.Label();
            this.textBoxROIWidthScale = new System.Windows.Forms.TextBox();
            this.labelAngleOffset = new System.Windows.Forms.Label();
            this.macTrackBarAngleOffset = new XComponent.SliderBar.MACTrackBar();
            this.textBoxAngleOffset = new System.Windows.Forms.TextBox();
            this.comboBoxChooseCam = new System.Windows.Forms.ComboBox();
            this.labelChooseCam = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxSpeakerLastingTime = new System.Windows.Forms.TextBox();
            this.labelSpeakerLastingtime = new System.Windows.Forms.Label();
            this.labelLatency = new System.Windows.Forms.Label();
            this.labelLatencyValue = new System.Windows.Forms.Label();
            this.labelToleranceAngle = new System.Windows.Forms.Label();
            this.textToleranceAngle = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxAutoDetectInterval = new System.Windows.Forms.TextBox();
            this.labelAutoDetectInterval = new System.Windows.Forms.Label();
            this.labelWidth = new System.Windows.Forms.Label();
            this.labelOutputResolution = new System.Windows.Forms.Label();
            this.labelMultiply = new System.Windows.Forms.Label();
            this.labelHeight = new System.Windows.Forms.Label();
            this.labelDefaultOutputSize = new System.Windows.Forms.Label();
            this.checkBox1080p = new System.Windows.Forms.CheckBox();
            this.checkBox720p = new System.Windows.Forms.CheckBox();
            this.checkBox360p = new System.Windows.Forms.CheckBox();
            this.textBoxOverLapRatio = new System.Windows.Forms.TextBox();
            this.labelOverlapRatio = new System.Windows.Forms.Label();
            this.labelpercent = new System.Windows.Forms.Label();
            this.labeltimes = new System.Windows.Forms.Label();
            this.textBoxRemoveDetect = new System.Windows.Forms.TextBox();
            this.labelRemoveDetect = new System.Windows.Forms.Label();
            this.labelEnlargeScaleLimit = new System.Windows.Forms.Label();
            this.textBoxEnlargeScaleLimit = new System.Windows.Forms.TextBox();
            this.groupBoxSource = new System.Windows.Forms.GroupBox();
            this.groupBoxDetect = new System.Windows.Forms.GroupBox();
            this.labelDetectConfThreshold = new System.Windows.Forms.Label();
            this.textBoxDetectConfThreshold = new System.Windows.Forms.TextBox();
            this.groupBoxBeamForming = new System.Windows.Forms.GroupBox();
            this.checkBoxForceDisableDOA = new System.Windows.Forms.CheckBox();
            this.checkBoxForceEnableDOA = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxThreshold = new System.Windows.Forms.TextBox();
            this.checkBoxUseStatistics = new System.Windows.Forms.CheckBox();
            this.checkBoxPrintDOALog = new System.Windows.Forms.CheckBox();
            this.checkBoxFlipAngle = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxPullInterval = new System.Windows.Forms.TextBox();
            this.labelPullInterval = new System.Windows.Forms.Label();
            this.checkBoxPullSource2 = new System.Windows.Forms.CheckBox();
            this.checkBoxPullSource1 = new System.Windows.Forms.CheckBox();
            this.groupBoxLayoutParams = new System.Windows.Forms.GroupBox();
            this.labelsplit = new System.Windows.Forms.Label();
            this.labelmerge = new System.Windows.Forms.Label();
            this.textBoxsplit = new System.Windows.Forms.TextBox();
            this.textBoxmerge = new System.Windows.Forms.TextBox();
            this.checkBoxSpeakerSizeL = new System.Windows.Forms.CheckBox();
            this.checkBoxSpeakerSizeM = new System.Windows.Forms.CheckBox();
            this.checkBoxSpeakerSizeS = new System.Windows.Forms.CheckBox();
            this.labelPresenterSize = new System.Windows.Forms.Label();
            this.labelMaxDetectRectSideLength = new System.Windows.Forms.Label();
            this.textBoxMaxDetectRectSideLength = new System.Windows.Forms.TextBox();
            this.textBoxTransitionframe = new System.Windows.Forms.TextBox();
            this.labelTransitionframe = new System.Windows.Forms.Label();
            this.textBoxPanWeight = new System.Windows.Forms.TextBox();
            this.labelPanWeight = new System.Windows.Forms.Label();
            this.textBoxEnlargeFace = new System.Windows.Forms.TextBox();
            this.labelFaceEnlargeRatio = new System.Windows.Forms.Label();
            this.textBoxminsrcheight = new System.Windows.Forms.TextBox();
            this.labelminsrcheight = new System.Windows.Forms.Label();
            this.checkBoxSpeakerAlwaysTrans = new System.Windows.Forms.CheckBox();
            this.checkBoxROIMerge = new System.Windows.Forms.CheckBox();
            this.groupBoxOutput = new System.Windows.Forms.GroupBox();
            this.checkBox4K = new System.Windows.Forms.CheckBox();
            this.labelOutFPS = new System.Windows.Forms.Label();
            this.labelOutFPSValue = new System.Windows.Forms.Label();
            this.labelInFPS = new System.Windows.Forms.Label();
            this.labelInFPSValue = new System.Windows.Forms.Label();
            this.checkBoxTrackType1 = new System.Windows.Forms.CheckBox();
            this.checkBoxTrackType2 = new System.Windows.Forms.CheckBox();
            this.groupBoxSource.SuspendLayout();
            this.groupBoxDetect.SuspendLayout();
            this.groupBoxBeamForming.SuspendLayout();
            this.groupBoxLayoutParams.SuspendLayout();
            this.groupBoxOutput.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOpenFile
            // 
            this.buttonOpenFile.Location = new System.Drawing.Point(6, 21);
            this.buttonOpenFile.Name = "buttonOpenFile";
            this.buttonOpenFile.Size = new System.Drawing.Size(75, 23);
            this.buttonOpenFile.TabIndex = 0;
            this.buttonOpenFile.Text = "File";
            this.buttonOpenFile.UseVisualStyleBackColor = true;
            this.buttonOpenFile.Click += new System.EventHandler(this.buttonOpenFile_Click);
            // 
            // labelWDR
            // 
            this.labelWDR.AutoSize = true;
            this.labelWDR.Location = new System.Drawing.Point(4, 137);
            this.labelWDR.Name = "labelWDR";
            this.labelWDR.Size = new System.Drawing.Size(33, 15);
            this.labelWDR.TabIndex = 1;
            this.labelWDR.Text = "WDR";
            // 
            // macTrackBarWDR
            // 
            this.macTrackBarWDR.BackColor = System.Drawing.Color.Transparent;
            this.macTrackBarWDR.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.macTrackBarWDR.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.macTrackBarWDR.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(125)))), ((int)(((byte)(123)))));
            this.macTrackBarWDR.IndentHeight = 6;
            this.macTrackBarWDR.Location = new System.Drawing.Point(6, 152);
            this.macTrackBarWDR.Maximum = 255;
            this.macTrackBarWDR.Minimum = 0;
            this.macTrackBarWDR.Name = "macTrackBarWDR";
            this.macTrackBarWDR.Size = new System.Drawing.Size(179, 24);
            this.macTrackBarWDR.TabIndex = 2;
            this.macTrackBarWDR.TextTickStyle = System.Windows.Forms.TickStyle.None;
            this.macTrackBarWDR.TickColor = System.Drawing.Color.FromArgb(((int)(((byte)(148)))), ((int)(((byte)(146)))), ((int)(((byte)(148)))));
            this.macTrackBarWDR.TickHeight = 4;
            this.macTrackBarWDR.TickStyle = System.Windows.Forms.TickStyle.None;
            this.macTrackBarWDR.TrackerColor = System.Drawing.Color.FromArgb(((int)(((byte)(24)))), ((int)(((byte)(130)))), ((int)(((byte)(198)))));
            this.macTrackBarWDR.TrackerSize = new System.Drawing.Size(12, 12);
            this.macTrackBarWDR.TrackLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(93)))), ((int)(((byte)(90)))));
            this.macTrackBarWDR.TrackLineHeight = 3;
            this.macTrackBarWDR.Value = 0;
            this.macTrackBarWDR.ValueChanged += new XComponent.SliderBar.ValueChangedHandler(this.macTrackBarWDR_ValueChanged);
            // 
            // textBoxWDR
            // 
            this.textBoxWDR.Location = new System.Drawing.Point(192, 150);
            this.textBoxWDR.Name = "textBoxWDR";
            this.textBoxWDR.Size = new System.Drawing.Size(22, 23);
            this.textBoxWDR.TabIndex = 3;
            this.textBoxWDR.Text = "0";
            this.textBoxWDR.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxWDR_KeyDown);
            // 
            // labelEnableShowScale
            // 
            this.labelEnableShowScale.Location = new System.Drawing.Point(28, 15);
            this.labelEnableShowScale.Name = "labelEnableShowScale";
            this.labelEnableShowScale.Size = new System.Drawing.Size(68, 17);
            this.labelEnableShowScale.TabIndex = 4;
            this.labelEnableShowScale.Text = "Show Scale";
            // 
            // checkBoxEnableShowScale
            // 
            this.checkBoxEnableShowScale.Location = new System.Drawing.Point(8, 16);
            this.checkBoxEnableShowScale.Name = "checkBoxEnableShowScale";
            this.checkBoxEnableShowScale.Size = new System.Drawing.Size(14, 14);
            this.checkBoxEnableShowScale.TabIndex = 5;
            this.checkBoxEnableShowScale.CheckStateChanged += new System.EventHandler(this.checkBoxEnableShowScale_CheckStateChanged);
            // 
            // labelEnableStableROI
            // 
            this.labelEnableStableROI.AutoSize = true;
            this.labelEnableStableROI.Location = new System.Drawing.Point(6, 35);
            this.labelEnableStableROI.Name = "labelEnableStableROI";
            this.labelEnableStableROI.Size = new System.Drawing.Size(82, 15);
            this.labelEnableStableROI.TabIndex = 6;
            this.labelEnableStableROI.Text = "stable_roi_min";
            // 
            // textBoxToleranceMin
            // 
            this.textBoxToleranceMin.Location = new System.Drawing.Point(88, 32);
            this.textBoxToleranceMin.Name = "textBoxToleranceMin";
            this.textBoxToleranceMin.Size = new System.Drawing.Size(24, 23);
            this.textBoxToleranceMin.TabIndex = 9;
            this.textBoxToleranceMin.Text = "20";
            this.textBoxToleranceMin.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxToleranceMin.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxToleranceMinMax_KeyDown);
            // 
            // labelToleranceMax
            // 
            this.labelToleranceMax.Location = new System.Drawing.Point(123, 35);
            this.labelToleranceMax.Name = "labelToleranceMax";
            this.labelToleranceMax.Size = new System.Drawing.Size(86, 19);
            this.labelToleranceMax.TabIndex = 10;
            this.labelToleranceMax.Text = "stable_roi_max";
            // 
            // textBoxToleranceMax
            // 
            this.textBoxToleranceMax.Location = new System.Drawing.Point(210, 33);
            this.textBoxToleranceMax.Name = "textBoxToleranceMax";
            this.textBoxToleranceMax.Size = new System.Drawing.Size(24, 23);
            this.textBoxToleranceMax.TabIndex = 11;
            this.textBoxToleranceMax.Text = "50";
            this.textBoxToleranceMax.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxToleranceMax.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxToleranceMinMax_KeyDown);
            // 
            // labelBeamformingTime
            // 
            this.labelBeamformingTime.AutoSize = true;
            this.labelBeamformingTime.Location = new System.Drawing.Point(6, 18);
            this.labelBeamformingTime.Name = "labelBeamformingTime";
            this.labelBeamformingTime.Size = new System.Drawing.Size(138, 15);
            this.labelBeamformingTime.TabIndex = 12;
            this.labelBeamformingTime.Text = "beamforming_lasting_ms";
            // 
            // textBeamformingTime
            // 
            this.textBeamformingTime.Location = new System.Drawing.Point(149, 15);
            this.textBeamformingTime.Name = "textBeamformingTime";
            this.textBeamformingTime.Size = new System.Drawing.Size(38, 23);
            this.textBeamformingTime.TabIndex = 13;
            this.textBeamformingTime.Text = "1000";
            this.textBeamformingTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBeamformingTime.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBeamformingTime_KeyDown);
            // 
            // labelMs
            // 
            this.labelMs.AutoSize = true;
            this.labelMs.Location = new System.Drawing.Point(191, 18);
            this.labelMs.Name = "labelMs";
            this.labelMs.Size = new System.Drawing.Size(22, 15);
            this.labelMs.TabIndex = 14;
            this.labelMs.Text = "ms";
            // 
            // textBoxMinRectRatio
            // 
            this.textBoxMinRectRatio.Location = new System.Drawing.Point(127, 55);
            this.textBoxMinRectRatio.Name = "textBoxMinRectRatio";
            this.textBoxMinRectRatio.Size = new System.Drawing.Size(38, 23);
            this.textBoxMinRectRatio.TabIndex = 16;
            this.textBoxMinRectRatio.Text = "320";
            this.textBoxMinRectRatio.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxMinRectRatio.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxMinRectRatio_KeyDown);
            // 
            // labelMinRectRatio
            // 
            this.labelMinRectRatio.AutoSize = true;
            this.labelMinRectRatio.Location = new System.Drawing.Point(6, 58);
            this.labelMinRectRatio.Name = "labelMinRectRatio";
            this.labelMinRectRatio.Size = new System.Drawing.Size(117, 15);
            this.labelMinRectRatio.TabIndex = 15;
            this.labelMinRectRatio.Text = "min_rect_side_length";
            // 
            // labelPressEnterHint
            // 
            this.labelPressEnterHint.AutoSize = true;
            this.labelPressEnterHint.Font = new System.Drawing.Font("Yu Gothic UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelPressEnterHint.Location = new System.Drawing.Point(12, 499);
            this.labelPressEnterHint.Name = "labelPressEnterHint";
            this.labelPressEnterHint.Size = new System.Drawing.Size(152, 15);
            this.labelPressEnterHint.TabIndex = 17;
            this.labelPressEnterHint.Text = "press enter to apply change";
            // 
            // labelSetROIWidthScale
            // 
            this.labelSetROIWidthScale.AutoSize = true;
            this.labelSetROIWidthScale.Location = new System.Drawing.Point(6, 104);
            this.labelSetROIWidthScale.Name = "labelSetROIWidthScale";
            this.labelSetROIWidthScale.Size = new System.Drawing.Size(142, 15);
            this.labelSetROIWidthScale.TabIndex = 18;
            this.labelSetROIWidthScale.Text = "auto_fit_rect_width_pixels";
            // 
            // textBoxROIWidthScale
            // 
            this.textBoxROIWidthScale.Location = new System.Drawing.Point(156, 102);
            this.textBoxROIWidthScale.Name = "textBoxROIWidthScale";
            this.textBoxROIWidthScale.Size = new System.Drawing.Size(30, 23);
            this.textBoxROIWidthScale.TabIndex = 19;
            this.textBoxROIWidthScale.Text = "2.0";
            this.textBoxROIWidthScale.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxROIWidthScale.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxROIWidthScale_KeyDown);
            // 
            // labelAngleOffset
            // 
            this.labelAngleOffset.AutoSize = true;
            this.labelAngleOffset.Location = new System.Drawing.Point(6, 64);
            this.labelAngleOffset.Name = "labelAngleOffset";
            this.labelAngleOffset.Size = new System.Drawing.Size(67, 15);
            this.labelAngleOffset.TabIndex = 20;
            this.labelAngleOffset.Text = "DOA_offset";
            // 
            // macTrackBarAngleOffset
            // 
            this.macTrackBarAngleOffset.BackColor = System.Drawing.Color.Transparent;
            this.macTrackBarAngleOffset.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.macTrackBarAngleOffset.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.macTrackBarAngleOffset.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(125)))), ((int)(((byte)(123)))));
            this.macTrackBarAngleOffset.IndentHeight = 6;
            this.macTrackBarAngleOffset.Location = new System.Drawing.Point(2, 79);
            this.macTrackBarAngleOffset.Maximum = 360;
            this.macTrackBarAngleOffset.Minimum = 0;
            this.macTrackBarAngleOffset.Name = "macTrackBarAngleOffset";
            this.macTrackBarAngleOffset.Size = new System.Drawing.Size(179, 24);
            this.macTrackBarAngleOffset.TabIndex = 21;
            this.macTrackBarAngleOffset.TextTickStyle = System.Windows.Forms.TickStyle.None;
            this.macTrackBarAngleOffset.TickColor = System.Drawing.Color.FromArgb(((int)(((byte)(148)))), ((int)(((byte)(146)))), ((int)(((byte)(148)))));
            this.macTrackBarAngleOffset.TickHeight = 4;
            this.macTrackBarAngleOffset.TickStyle = System.Windows.Forms.TickStyle.None;
            this.macTrackBarAngleOffset.TrackerColor = System.Drawing.Color.FromArgb(((int)(((byte)(24)))), ((int)(((byte)(130)))), ((int)(((byte)(198)))));
            this.macTrackBarAngleOffset.TrackerSize = new System.Drawing.Size(12, 12);
            this.macTrackBarAngleOffset.TrackLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(93)))), ((int)(((byte)(90)))));
            this.macTrackBarAngleOffset.TrackLineHeight = 3;
            this.macTrackBarAngleOffset.Value = 0;
            this.macTrackBarAngleOffset.ValueChanged += new XComponent.SliderBar.ValueChangedHandler(this.macTrackBarAngleOffset_ValueChanged);
            // 
            // textBoxAngleOffset
            // 
            this.textBoxAngleOffset.Location = new System.Drawing.Point(186, 79);
            this.textBoxAngleOffset.Name = "textBoxAngleOffset";
            this.textBoxAngleOffset.Size = new System.Drawing.Size(24, 23);
            this.textBoxAngleOffset.TabIndex = 22;
            this.textBoxAngleOffset.Text = "0";
            this.textBoxAngleOffset.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxAngleOffset.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxAngleOffset_KeyDown);
            // 
            // comboBoxChooseCam
            // 
            this.comboBoxChooseCam.FormattingEnabled = true;
            this.comboBoxChooseCam.Location = new System.Drawing.Point(7, 63);
            this.comboBoxChooseCam.Name = "comboBoxChooseCam";
            this.comboBoxChooseCam.Size = new System.Drawing.Size(143, 23);
            this.comboBoxChooseCam.TabIndex = 23;
            this.comboBoxChooseCam.SelectedIndexChanged += new System.EventHandler(this.comboBoxChooseCam_SelectedIndexChanged);
            // 
            // labelChooseCam
            // 
            this.labelChooseCam.AutoSize = true;
            this.labelChooseCam.Location = new System.Drawing.Point(6, 48);
            this.labelChooseCam.Name = "labelChooseCam";
            this.labelChooseCam.Size = new System.Drawing.Size(90, 15);
            this.labelChooseCam.TabIndex = 24;
            this.labelChooseCam.Text = "External camera";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(166, 42);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(22, 15);
            this.label1.TabIndex = 27;
            this.label1.Text = "ms";
            // 
            // textBoxSpeakerLastingTime
            // 
            this.textBoxSpeakerLastingTime.Location = new System.Drawing.Point(124, 39);
            this.textBoxSpeakerLastingTime.Name = "textBoxSpeakerLastingTime";
            this.textBoxSpeakerLastingTime.Size = new System.Drawing.Size(38, 23);
            this.textBoxSpeakerLastingTime.TabIndex = 26;
            this.textBoxSpeakerLastingTime.Text = "1500";
            this.textBoxSpeakerLastingTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxSpeakerLastingTime.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textSpeakerLastingTime_KeyDown);
            // 
            // labelSpeakerLastingtime
            // 
            this.labelSpeakerLastingtime.AutoSize = true;
            this.labelSpeakerLastingtime.Location = new System.Drawing.Point(6, 42);
            this.labelSpeakerLastingtime.Name = "labelSpeakerLastingtime";
            this.labelSpeakerLastingtime.Size = new System.Drawing.Size(107, 15);
            this.labelSpeakerLastingtime.TabIndex = 25;
            this.labelSpeakerLastingtime.Text = "speaker_lasting_ms";
            // 
            // labelLatency
            // 
            this.labelLatency.AutoSize = true;
            this.labelLatency.Location = new System.Drawing.Point(6, 102);
            this.labelLatency.Name = "labelLatency";
            this.labelLatency.Size = new System.Drawing.Size(51, 15);
            this.labelLatency.TabIndex = 28;
            this.labelLatency.Text = "Latency:";
            // 
            // labelLatencyValue
            // 
            this.labelLatencyValue.AutoSize = true;
            this.labelLatencyValue.Location = new System.Drawing.Point(63, 102);
            this.labelLatencyValue.Name = "labelLatencyValue";
            this.labelLatencyValue.Size = new System.Drawing.Size(13, 15);
            this.labelLatencyValue.TabIndex = 29;
            this.labelLatencyValue.Text = "0";
            // 
            // labelToleranceAngle
            // 
            this.labelToleranceAngle.AutoSize = true;
            this.labelToleranceAngle.Location = new System.Drawing.Point(5, 110);
            this.labelToleranceAngle.Name = "labelToleranceAngle";
            this.labelToleranceAngle.Size = new System.Drawing.Size(132, 15);
            this.labelToleranceAngle.TabIndex = 30;
            this.labelToleranceAngle.Text = "beamforming_tolerance";
            // 
            // textToleranceAngle
            // 
            this.textToleranceAngle.Location = new System.Drawing.Point(142, 106);
            this.textToleranceAngle.Name = "textToleranceAngle";
            this.textToleranceAngle.Size = new System.Drawing.Size(30, 23);
            this.textToleranceAngle.TabIndex = 31;
            this.textToleranceAngle.Text = "15";
            this.textToleranceAngle.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textToleranceAngle_KeyDown);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(134, 21);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(22, 15);
            this.label2.TabIndex = 34;
            this.label2.Text = "ms";
            // 
            // textBoxAutoDetectInterval
            // 
            this.textBoxAutoDetectInterval.Location = new System.Drawing.Point(92, 18);
            this.textBoxAutoDetectInterval.Name = "textBoxAutoDetectInterval";
            this.textBoxAutoDetectInterval.Size = new System.Drawing.Size(38, 23);
            this.textBoxAutoDetectInterval.TabIndex = 33;
            this.textBoxAutoDetectInterval.Text = "3000";
            this.textBoxAutoDetectInterval.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxAutoDetectInterval.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxAutoDetectInterval_KeyDown);
            // 
            // labelAutoDetectInterval
            // 
            this.labelAutoDetectInterval.AutoSize = true;
            this.labelAutoDetectInterval.Location = new System.Drawing.Point(6, 21);
            this.labelAutoDetectInterval.Name = "labelAutoDetectInterval";
            this.labelAutoDetectInterval.Size = new System.Drawing.Size(84, 15);
            this.labelAutoDetectInterval.TabIndex = 32;
            this.labelAutoDetectInterval.Text = "detect_interval";
            // 
            // labelWidth
            // 
            this.labelWidth.AutoSize = true;
            this.labelWidth.Location = new System.Drawing.Point(113, 18);
            this.labelWidth.Name = "labelWidth";
            this.labelWidth.Size = new System.Drawing.Size(13, 15);
            this.labelWidth.TabIndex = 36;
            this.labelWidth.Text = "0";
            // 
            // labelOutputResolution
            // 
            this.labelOutputResolution.AutoSize = true;
            this.labelOutputResolution.Location = new System.Drawing.Point(5, 18);
            this.labelOutputResolution.Name = "labelOutputResolution";
            this.labelOutputResolution.Size = new System.Drawing.Size(104, 15);
            this.labelOutputResolution.TabIndex = 35;
            this.labelOutputResolution.Text = "Output resolution:";
            // 
            // labelMultiply
            // 
            this.labelMultiply.AutoSize = true;
            this.labelMultiply.Location = new System.Drawing.Point(139, 18);
            this.labelMultiply.Name = "labelMultiply";
            this.labelMultiply.Size = new System.Drawing.Size(13, 15);
            this.labelMultiply.TabIndex = 37;
            this.labelMultiply.Text = "x";
            // 
            // labelHeight
            // 
            this.labelHeight.AutoSize = true;
            this.labelHeight.Location = new System.Drawing.Point(148, 18);
            this.labelHeight.Name = "labelHeight";
            this.labelHeight.Size = new System.Drawing.Size(13, 15);
            this.labelHeight.TabIndex = 38;
            this.labelHeight.Text = "0";
            // 
            // labelDefaultOutputSize
            // 
            this.labelDefaultOutputSize.AutoSize = true;
            this.labelDefaultOutputSize.Location = new System.Drawing.Point(5, 39);
            this.labelDefaultOutputSize.Name = "labelDefaultOutputSize";
            this.labelDefaultOutputSize.Size = new System.Drawing.Size(143, 15);
            this.labelDefaultOutputSize.TabIndex = 39;
            this.labelDefaultOutputSize.Text = "Default output resolution:";
            // 
            // checkBox1080p
            // 
            this.checkBox1080p.Location = new System.Drawing.Point(55, 58);
            this.checkBox1080p.Name = "checkBox1080p";
            this.checkBox1080p.Size = new System.Drawing.Size(62, 21);
            this.checkBox1080p.TabIndex = 41;
            this.checkBox1080p.Text = "1080p";
            this.checkBox1080p.CheckedChanged += new System.EventHandler(this.checkBox1080p_CheckedChanged);
            // 
            // checkBox720p
            // 
            this.checkBox720p.Checked = true;
            this.checkBox720p.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox720p.Location = new System.Drawing.Point(115, 58);
            this.checkBox720p.Name = "checkBox720p";
            this.checkBox720p.Size = new System.Drawing.Size(57, 21);
            this.checkBox720p.TabIndex = 43;
            this.checkBox720p.Text = "720p";
            this.checkBox720p.CheckedChanged += new System.EventHandler(this.checkBox720p_CheckedChanged);
            // 
            // checkBox360p
            // 
            this.checkBox360p.Location = new System.Drawing.Point(170, 58);
            this.checkBox360p.Name = "checkBox360p";
            this.checkBox360p.Size = new System.Drawing.Size(51, 21);
            this.checkBox360p.TabIndex = 45;
            this.checkBox360p.Text = "360p";
            this.checkBox360p.CheckedChanged += new System.EventHandler(this.checkBox360p_CheckedChanged);
            // 
            // textBoxOverLapRatio
            // 
            this.textBoxOverLapRatio.Location = new System.Drawing.Point(121, 46);
            this.textBoxOverLapRatio.Name = "textBoxOverLapRatio";
            this.textBoxOverLapRatio.Size = new System.Drawing.Size(38, 23);
            this.textBoxOverLapRatio.TabIndex = 47;
            this.textBoxOverLapRatio.Text = "50";
            this.textBoxOverLapRatio.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxOverLapRatio.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxOverlapRatio_KeyDown);
            // 
            // labelOverlapRatio
            // 
            this.labelOverlapRatio.AutoSize = true;
            this.labelOverlapRatio.Location = new System.Drawing.Point(6, 49);
            this.labelOverlapRatio.Name = "labelOverlapRatio";
            this.labelOverlapRatio.Size = new System.Drawing.Size(113, 15);
            this.labelOverlapRatio.TabIndex = 46;
            this.labelOverlapRatio.Text = "detect_overlap_ratio";
            // 
            // labelpercent
            // 
            this.labelpercent.AutoSize = true;
            this.labelpercent.Location = new System.Drawing.Point(164, 51);
            this.labelpercent.Name = "labelpercent";
            this.labelpercent.Size = new System.Drawing.Size(17, 15);
            this.labelpercent.TabIndex = 48;
            this.labelpercent.Text = "%";
            // 
            // labeltimes
            // 
            this.labeltimes.AutoSize = true;
            this.labeltimes.Location = new System.Drawing.Point(190, 79);
            this.labeltimes.Name = "labeltimes";
            this.labeltimes.Size = new System.Drawing.Size(35, 15);
            this.labeltimes.TabIndex = 54;
            this.labeltimes.Text = "times";
            // 
            // textBoxRemoveDetect
            // 
            this.textBoxRemoveDetect.Location = new System.Drawing.Point(148, 76);
            this.textBoxRemoveDetect.Name = "textBoxRemoveDetect";
            this.textBoxRemoveDetect.Size = new System.Drawing.Size(38, 23);
            this.textBoxRemoveDetect.TabIndex = 53;
            this.textBoxRemoveDetect.Text = "2";
            this.textBoxRemoveDetect.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxRemoveDetect.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxRemoveThreshold_KeyDown);
            // 
            // labelRemoveDetect
            // 
            this.labelRemoveDetect.AutoSize = true;
            this.labelRemoveDetect.Location = new System.Drawing.Point(6, 79);
            this.labelRemoveDetect.Name = "labelRemoveDetect";
            this.labelRemoveDetect.Size = new System.Drawing.Size(139, 15);
            this.labelRemoveDetect.TabIndex = 52;
            this.labelRemoveDetect.Text = "detect_remove_threshold";
            // 
            // labelEnlargeScaleLimit
            // 
            this.labelEnlargeScaleLimit.AutoSize = true;
            this.labelEnlargeScaleLimit.Location = new System.Drawing.Point(6, 123);
            this.labelEnlargeScaleLimit.Name = "labelEnlargeScaleLimit";
            this.labelEnlargeScaleLimit.Size = new System.Drawing.Size(99, 15);
            this.labelEnlargeScaleLimit.TabIndex = 56;
            this.labelEnlargeScaleLimit.Text = "max_stretch_ratio";
            // 
            // textBoxEnlargeScaleLimit
            // 
            this.textBoxEnlargeScaleLimit.Location = new System.Drawing.Point(113, 120);
            this.textBoxEnlargeScaleLimit.Name = "textBoxEnlargeScaleLimit";
            this.textBoxEnlargeScaleLimit.Size = new System.Drawing.Size(30, 23);
            this.textBoxEnlargeScaleLimit.TabIndex = 57;
            this.textBoxEnlargeScaleLimit.Text = "3.0";
            this.textBoxEnlargeScaleLimit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxEnlargeScaleLimit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxEnlargeScaleLimit_KeyDown);
            // 
            // groupBoxSource
            // 
            this.groupBoxSource.Controls.Add(this.buttonOpenFile);
            this.groupBoxSource.Controls.Add(this.comboBoxChooseCam);
            this.groupBoxSource.Controls.Add(this.labelChooseCam);
            this.groupBoxSource.Font = new System.Drawing.Font("Yu Gothic UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.groupBoxSource.Location = new System.Drawing.Point(12, 12);
            this.groupBoxSource.Name = "groupBoxSource";
            this.groupBoxSource.Size = new System.Drawing.Size(160, 93);
            this.groupBoxSource.TabIndex = 60;
            this.groupBoxSource.TabStop = false;
            this.groupBoxSource.Text = "Testing sources";
            // 
            // groupBoxDetect
            // 
            this.groupBoxDetect.Controls.Add(this.labelDetectConfThreshold);
            this.groupBoxDetect.Controls.Add(this.textBoxDetectConfThreshold);
            this.groupBoxDetect.Controls.Add(this.labelRemoveDetect);
            this.groupBoxDetect.Controls.Add(this.labelAutoDetectInterval);
            this.groupBoxDetect.Controls.Add(this.textBoxAutoDetectInterval);
            this.groupBoxDetect.Controls.Add(this.label2);
            this.groupBoxDetect.Controls.Add(this.labelOverlapRatio);
            this.groupBoxDetect.Controls.Add(this.textBoxOverLapRatio);
            this.groupBoxDetect.Controls.Add(this.labelpercent);
            this.groupBoxDetect.Controls.Add(this.labeltimes);
            this.groupBoxDetect.Controls.Add(this.textBoxRemoveDetect);
            this.groupBoxDetect.Font = new System.Drawing.Font("Yu Gothic UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.groupBoxDetect.Location = new System.Drawing.Point(12, 111);
            this.groupBoxDetect.Name = "groupBoxDetect";
            this.groupBoxDetect.Size = new System.Drawing.Size(296, 137);
            this.groupBoxDetect.TabIndex = 61;
            this.groupBoxDetect.TabStop = false;
            this.groupBoxDetect.Text = "Detect settings";
            // 
            // labelDetectConfThreshold
            // 
            this.labelDetectConfThreshold.AutoSize = true;
            this.labelDetectConfThreshold.Location = new System.Drawing.Point(6, 110);
            this.labelDetectConfThreshold.Name = "labelDetectConfThreshold";
            this.labelDetectConfThreshold.Size = new System.Drawing.Size(124, 15);
            this.labelDetectConfThreshold.TabIndex = 55;
            this.labelDetectConfThreshold.Text = "detect_conf_threshold";
            // 
            // textBoxDetectConfThreshold
            // 
            this.textBoxDetectConfThreshold.Location = new System.Drawing.Point(134, 107);
            this.textBoxDetectConfThreshold.Name = "textBoxDetectConfThreshold";
            this.textBoxDetectConfThreshold.Size = new System.Drawing.Size(38, 23);
            this.textBoxDetectConfThreshold.TabIndex = 56;
            this.textBoxDetectConfThreshold.Text = "0.6";
            this.textBoxDetectConfThreshold.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxDetectConfThreshold.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OntextBoxDetectConfThreshold_KeyDown);
            // 
            // groupBoxBeamForming
            // 
            this.groupBoxBeamForming.Controls.Add(this.checkBoxForceDisableDOA);
            this.groupBoxBeamForming.Controls.Add(this.checkBoxForceEnableDOA);
            this.groupBoxBeamForming.Controls.Add(this.label4);
            this.groupBoxBeamForming.Controls.Add(this.textBoxThreshold);
            this.groupBoxBeamForming.Controls.Add(this.checkBoxUseStatistics);
            this.groupBoxBeamForming.Controls.Add(this.checkBoxPrintDOALog);
            this.groupBoxBeamForming.Controls.Add(this.checkBoxFlipAngle);
            this.groupBoxBeamForming.Controls.Add(this.label3);
            this.groupBoxBeamForming.Controls.Add(this.textBoxPullInterval);
            this.groupBoxBeamForming.Controls.Add(this.labelPullInterval);
            this.groupBoxBeamForming.Controls.Add(this.checkBoxPullSource2);
            this.groupBoxBeamForming.Controls.Add(this.checkBoxPullSource1);
            this.groupBoxBeamForming.Controls.Add(this.labelSpeakerLastingtime);
            this.groupBoxBeamForming.Controls.Add(this.labelBeamformingTime);
            this.groupBoxBeamForming.Controls.Add(this.label1);
            this.groupBoxBeamForming.Controls.Add(this.labelAngleOffset);
            this.groupBoxBeamForming.Controls.Add(this.textBoxSpeakerLastingTime);
            this.groupBoxBeamForming.Controls.Add(this.macTrackBarAngleOffset);
            this.groupBoxBeamForming.Controls.Add(this.textBeamformingTime);
            this.groupBoxBeamForming.Controls.Add(this.labelMs);
            this.groupBoxBeamForming.Controls.Add(this.textBoxAngleOffset);
            this.groupBoxBeamForming.Controls.Add(this.textToleranceAngle);
            this.groupBoxBeamForming.Controls.Add(this.labelToleranceAngle);
            this.groupBoxBeamForming.Font = new System.Drawing.Font("Yu Gothic UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.groupBoxBeamForming.Location = new System.Drawing.Point(12, 254);
            this.groupBoxBeamForming.Name = "groupBoxBeamForming";
            this.groupBoxBeamForming.Size = new System.Drawing.Size(296, 217);
            this.groupBoxBeamForming.TabIndex = 62;
            this.groupBoxBeamForming.TabStop = false;
            this.groupBoxBeamForming.Text = "Beamforming settings";
            // 
            // checkBoxForceDisableDOA
            // 
            this.checkBoxForceDisableDOA.AutoSize = true;
            this.checkBoxForceDisableDOA.Location = new System.Drawing.Point(175, 135);
            this.checkBoxForceDisableDOA.Name = "checkBoxForceDisableDOA";
            this.checkBoxForceDisableDOA.Size = new System.Drawing.Size(123, 19);
            this.checkBoxForceDisableDOA.TabIndex = 69;
            this.checkBoxForceDisableDOA.Text = "Force disable DOA";
            this.checkBoxForceDisableDOA.UseVisualStyleBackColor = true;
            this.checkBoxForceDisableDOA.CheckedChanged += new System.EventHandler(this.checkBoxForceDisableDOA_CheckedChanged);
            // 
            // checkBoxForceEnableDOA
            // 
            this.checkBoxForceEnableDOA.AutoSize = true;
            this.checkBoxForceEnableDOA.Location = new System.Drawing.Point(175, 114);
            this.checkBoxForceEnableDOA.Name = "checkBoxForceEnableDOA";
            this.checkBoxForceEnableDOA.Size = new System.Drawing.Size(121, 19);
            this.checkBoxForceEnableDOA.TabIndex = 68;
            this.checkBoxForceEnableDOA.Text = "Force enable DOA";
            this.checkBoxForceEnableDOA.UseVisualStyleBackColor = true;
            this.checkBoxForceEnableDOA.CheckedChanged += new System.EventHandler(this.checkBoxForceEnableDOA_CheckedChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Yu Gothic UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label4.Location = new System.Drawing.Point(3, 150);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(132, 15);
            this.label4.TabIndex = 67;
            this.label4.Text = "statistics_doa_threshold";
            // 
            // textBoxThreshold
            // 
            this.textBoxThreshold.Location = new System.Drawing.Point(141, 146);
            this.textBoxThreshold.Name = "textBoxThreshold";
            this.textBoxThreshold.Size = new System.Drawing.Size(24, 23);
            this.textBoxThreshold.TabIndex = 40;
            this.textBoxThreshold.Text = "3";
            this.textBoxThreshold.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxThreshold.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDownTextboxThreshold);
            // 
            // checkBoxUseStatistics
            // 
            this.checkBoxUseStatistics.AutoSize = true;
            this.checkBoxUseStatistics.Location = new System.Drawing.Point(6, 131);
            this.checkBoxUseStatistics.Name = "checkBoxUseStatistics";
            this.checkBoxUseStatistics.Size = new System.Drawing.Size(136, 19);
            this.checkBoxUseStatistics.TabIndex = 39;
            this.checkBoxUseStatistics.Text = "enable_statistics_doa";
            this.checkBoxUseStatistics.UseVisualStyleBackColor = true;
            this.checkBoxUseStatistics.CheckedChanged += new System.EventHandler(this.checkBoxUseStatistics_CheckedChanged);
            // 
            // checkBoxPrintDOALog
            // 
            this.checkBoxPrintDOALog.AutoSize = true;
            this.checkBoxPrintDOALog.Location = new System.Drawing.Point(145, 169);
            this.checkBoxPrintDOALog.Name = "checkBoxPrintDOALog";
            this.checkBoxPrintDOALog.Size = new System.Drawing.Size(99, 19);
            this.checkBoxPrintDOALog.TabIndex = 38;
            this.checkBoxPrintDOALog.Text = "Print DOA log";
            this.checkBoxPrintDOALog.UseVisualStyleBackColor = true;
            this.checkBoxPrintDOALog.CheckedChanged += new System.EventHandler(this.checkBoxPrintDOALog_CheckedChanged);
            // 
            // checkBoxFlipAngle
            // 
            this.checkBoxFlipAngle.AutoSize = true;
            this.checkBoxFlipAngle.Location = new System.Drawing.Point(145, 191);
            this.checkBoxFlipAngle.Name = "checkBoxFlipAngle";
            this.checkBoxFlipAngle.Size = new System.Drawing.Size(108, 19);
            this.checkBoxFlipAngle.TabIndex = 37;
            this.checkBoxFlipAngle.Text = "enable_flip_doa";
            this.checkBoxFlipAngle.UseVisualStyleBackColor = true;
            this.checkBoxFlipAngle.CheckedChanged += new System.EventHandler(this.checkBoxFlipAngle_CheckedChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(114, 192);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(22, 15);
            this.label3.TabIndex = 36;
            this.label3.Text = "ms";
            // 
            // textBoxPullInterval
            // 
            this.textBoxPullInterval.Location = new System.Drawing.Point(80, 188);
            this.textBoxPullInterval.Name = "textBoxPullInterval";
            this.textBoxPullInterval.Size = new System.Drawing.Size(30, 23);
            this.textBoxPullInterval.TabIndex = 35;
            this.textBoxPullInterval.Text = "15";
            this.textBoxPullInterval.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textPullInterval_KeyDown);
            // 
            // labelPullInterval
            // 
            this.labelPullInterval.AutoSize = true;
            this.labelPullInterval.Location = new System.Drawing.Point(7, 192);
            this.labelPullInterval.Name = "labelPullInterval";
            this.labelPullInterval.Size = new System.Drawing.Size(69, 15);
            this.labelPullInterval.TabIndex = 34;
            this.labelPullInterval.Text = "Pull interval";
            // 
            // checkBoxPullSource2
            // 
            this.checkBoxPullSource2.AutoSize = true;
            this.checkBoxPullSource2.Location = new System.Drawing.Point(72, 172);
            this.checkBoxPullSource2.Name = "checkBoxPullSource2";
            this.checkBoxPullSource2.Size = new System.Drawing.Size(55, 19);
            this.checkBoxPullSource2.TabIndex = 33;
            this.checkBoxPullSource2.Text = "UART";
            this.checkBoxPullSource2.UseVisualStyleBackColor = true;
            this.checkBoxPullSource2.CheckedChanged += new System.EventHandler(this.PullSource2_CheckChanged);
            // 
            // checkBoxPullSource1
            // 
            this.checkBoxPullSource1.AutoSize = true;
            this.checkBoxPullSource1.Checked = true;
            this.checkBoxPullSource1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxPullSource1.Location = new System.Drawing.Point(9, 173);
            this.checkBoxPullSource1.Name = "checkBoxPullSource1";
            this.checkBoxPullSource1.Size = new System.Drawing.Size(59, 19);
            this.checkBoxPullSource1.TabIndex = 32;
            this.checkBoxPullSource1.Text = "XMOS";
            this.checkBoxPullSource1.UseVisualStyleBackColor = true;
            this.checkBoxPullSource1.CheckedChanged += new System.EventHandler(this.PullSource1_CheckChanged);
            // 
            // groupBoxLayoutParams
            // 
            this.groupBoxLayoutParams.Controls.Add(this.labelsplit);
            this.groupBoxLayoutParams.Controls.Add(this.labelmerge);
            this.groupBoxLayoutParams.Controls.Add(this.textBoxsplit);
            this.groupBoxLayoutParams.Controls.Add(this.textBoxmerge);
            this.groupBoxLayoutParams.Controls.Add(this.checkBoxSpeakerSizeL);
            this.groupBoxLayoutParams.Controls.Add(this.checkBoxSpeakerSizeM);
            this.groupBoxLayoutParams.Controls.Add(this.checkBoxSpeakerSizeS);
            this.groupBoxLayoutParams.Controls.Add(this.labelPresenterSize);
            this.groupBoxLayoutParams.Controls.Add(this.labelMaxDetectRectSideLength);
            this.groupBoxLayoutParams.Controls.Add(this.textBoxMaxDetectRectSideLength);
            this.groupBoxLayoutParams.Controls.Add(this.textBoxTransitionframe);
            this.groupBoxLayoutParams.Controls.Add(this.labelTransitionframe);
            this.groupBoxLayoutParams.Controls.Add(this.textBoxPanWeight);
            this.groupBoxLayoutParams.Controls.Add(this.labelPanWeight);
            this.groupBoxLayoutParams.Controls.Add(this.textBoxEnlargeFace);
            this.groupBoxLayoutParams.Controls.Add(this.labelFaceEnlargeRatio);
            this.groupBoxLayoutParams.Controls.Add(this.textBoxminsrcheight);
            this.groupBoxLayoutParams.Controls.Add(this.labelminsrcheight);
            this.groupBoxLayoutParams.Controls.Add(this.checkBoxSpeakerAlwaysTrans);
            this.groupBoxLayoutParams.Controls.Add(this.checkBoxROIMerge);
            this.groupBoxLayoutParams.Controls.Add(this.labelEnableShowScale);
            this.groupBoxLayoutParams.Controls.Add(this.labelToleranceMax);
            this.groupBoxLayoutParams.Controls.Add(this.labelEnableStableROI);
            this.groupBoxLayoutParams.Controls.Add(this.textBoxEnlargeScaleLimit);
            this.groupBoxLayoutParams.Controls.Add(this.textBoxToleranceMax);
            this.groupBoxLayoutParams.Controls.Add(this.labelEnlargeScaleLimit);
            this.groupBoxLayoutParams.Controls.Add(this.textBoxToleranceMin);
            this.groupBoxLayoutParams.Controls.Add(this.checkBoxEnableShowScale);
            this.groupBoxLayoutParams.Controls.Add(this.labelMinRectRatio);
            this.groupBoxLayoutParams.Controls.Add(this.textBoxMinRectRatio);
            this.groupBoxLayoutParams.Controls.Add(this.labelSetROIWidthScale);
            this.groupBoxLayoutParams.Controls.Add(this.textBoxROIWidthScale);
            this.groupBoxLayoutParams.Controls.Add(this.macTrackBarWDR);
            this.groupBoxLayoutParams.Controls.Add(this.labelWDR);
            this.groupBoxLayoutParams.Controls.Add(this.textBoxWDR);
            this.groupBoxLayoutParams.Font = new System.Drawing.Font("Yu Gothic UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.groupBoxLayoutParams.Location = new System.Drawing.Point(314, 12);
            this.groupBoxLayoutParams.Name = "groupBoxLayoutParams";
            this.groupBoxLayoutParams.Size = new System.Drawing.Size(234, 407);
            this.groupBoxLayoutParams.TabIndex = 63;
            this.groupBoxLayoutParams.TabStop = false;
            this.groupBoxLayoutParams.Text = "Layout parameters";
            // 
            // labelsplit
            // 
            this.labelsplit.Location = new System.Drawing.Point(108, 373);
            this.labelsplit.Name = "labelsplit";
            this.labelsplit.Size = new System.Drawing.Size(61, 19);
            this.labelsplit.TabIndex = 76;
            this.labelsplit.Text = "ROI split";
            // 
            // labelmerge
            // 
            this.labelmerge.AutoSize = true;
            this.labelmerge.Location = new System.Drawing.Point(7, 373);
            this.labelmerge.Name = "labelmerge";
            this.labelmerge.Size = new System.Drawing.Size(62, 15);
            this.labelmerge.TabIndex = 74;
            this.labelmerge.Text = "ROI merge";
            // 
            // textBoxsplit
            // 
            this.textBoxsplit.Location = new System.Drawing.Point(170, 371);
            this.textBoxsplit.Name = "textBoxsplit";
            this.textBoxsplit.Size = new System.Drawing.Size(24, 23);
            this.textBoxsplit.TabIndex = 77;
            this.textBoxsplit.Text = "200";
            this.textBoxsplit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxsplit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxmerge_KeyDown);
            // 
            // textBoxmerge
            // 
            this.textBoxmerge.Location = new System.Drawing.Point(71, 370);
            this.textBoxmerge.Name = "textBoxmerge";
            this.textBoxmerge.Size = new System.Drawing.Size(24, 23);
            this.textBoxmerge.TabIndex = 75;
            this.textBoxmerge.Text = "50";
            this.textBoxmerge.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxmerge.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxmerge_KeyDown);
            // 
            // checkBoxSpeakerSizeL
            // 
            this.checkBoxSpeakerSizeL.AutoSize = true;
            this.checkBoxSpeakerSizeL.Location = new System.Drawing.Point(99, 346);
            this.checkBoxSpeakerSizeL.Name = "checkBoxSpeakerSizeL";
            this.checkBoxSpeakerSizeL.Size = new System.Drawing.Size(32, 19);
            this.checkBoxSpeakerSizeL.TabIndex = 73;
            this.checkBoxSpeakerSizeL.Text = "L";
            this.checkBoxSpeakerSizeL.UseVisualStyleBackColor = true;
            this.checkBoxSpeakerSizeL.CheckedChanged += new System.EventHandler(this.checkBoxSpeakerSizeL_CheckedChanged);
            // 
            // checkBoxSpeakerSizeM
            // 
            this.checkBoxSpeakerSizeM.AutoSize = true;
            this.checkBoxSpeakerSizeM.Location = new System.Drawing.Point(54, 347);
            this.checkBoxSpeakerSizeM.Name = "checkBoxSpeakerSizeM";
            this.checkBoxSpeakerSizeM.Size = new System.Drawing.Size(37, 19);
            this.checkBoxSpeakerSizeM.TabIndex = 72;
            this.checkBoxSpeakerSizeM.Text = "M";
            this.checkBoxSpeakerSizeM.UseVisualStyleBackColor = true;
            this.checkBoxSpeakerSizeM.CheckedChanged += new System.EventHandler(this.checkBoxSpeakerSizeM_CheckedChanged);
            // 
            // checkBoxSpeakerSizeS
            // 
            this.checkBoxSpeakerSizeS.AutoSize = true;
            this.checkBoxSpeakerSizeS.Location = new System.Drawing.Point(8, 347);
            this.checkBoxSpeakerSizeS.Name = "checkBoxSpeakerSizeS";
            this.checkBoxSpeakerSizeS.Size = new System.Drawing.Size(32, 19);
            this.checkBoxSpeakerSizeS.TabIndex = 71;
            this.checkBoxSpeakerSizeS.Text = "S";
            this.checkBoxSpeakerSizeS.UseVisualStyleBackColor = true;
            this.checkBoxSpeakerSizeS.CheckedChanged += new System.EventHandler(this.checkBoxSpeakerSizeS_CheckedChanged);
            // 
            // labelPresenterSize
            // 
            this.labelPresenterSize.AutoSize = true;
            this.labelPresenterSize.Location = new System.Drawing.Point(7, 328);
            this.labelPresenterSize.Name = "labelPresenterSize";
            this.labelPresenterSize.Size = new System.Drawing.Size(215, 15);
            this.labelPresenterSize.TabIndex = 70;
            this.labelPresenterSize.Text = "presentation_mode_presenter_size_level";
            // 
            // labelMaxDetectRectSideLength
            // 
            this.labelMaxDetectRectSideLength.AutoSize = true;
            this.labelMaxDetectRectSideLength.Location = new System.Drawing.Point(6, 82);
            this.labelMaxDetectRectSideLength.Name = "labelMaxDetectRectSideLength";
            this.labelMaxDetectRectSideLength.Size = new System.Drawing.Size(157, 15);
            this.labelMaxDetectRectSideLength.TabIndex = 68;
            this.labelMaxDetectRectSideLength.Text = "max_detect_rect_side_length";
            // 
            // textBoxMaxDetectRectSideLength
            // 
            this.textBoxMaxDetectRectSideLength.Location = new System.Drawing.Point(171, 78);
            this.textBoxMaxDetectRectSideLength.Name = "textBoxMaxDetectRectSideLength";
            this.textBoxMaxDetectRectSideLength.Size = new System.Drawing.Size(38, 23);
            this.textBoxMaxDetectRectSideLength.TabIndex = 69;
            this.textBoxMaxDetectRectSideLength.Text = "800";
            this.textBoxMaxDetectRectSideLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxMaxDetectRectSideLength.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxMaxRectLength_KeyDown);
            // 
            // textBoxTransitionframe
            // 
            this.textBoxTransitionframe.Location = new System.Drawing.Point(135, 301);
            this.textBoxTransitionframe.Name = "textBoxTransitionframe";
            this.textBoxTransitionframe.Size = new System.Drawing.Size(30, 23);
            this.textBoxTransitionframe.TabIndex = 67;
            this.textBoxTransitionframe.Text = "10";
            this.textBoxTransitionframe.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxTransitionframe.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OntextBoxTransitionframe_Keydown);
            // 
            // labelTransitionframe
            // 
            this.labelTransitionframe.AutoSize = true;
            this.labelTransitionframe.Location = new System.Drawing.Point(7, 304);
            this.labelTransitionframe.Name = "labelTransitionframe";
            this.labelTransitionframe.Size = new System.Drawing.Size(128, 15);
            this.labelTransitionframe.TabIndex = 66;
            this.labelTransitionframe.Text = "transition_frame_count";
            // 
            // textBoxPanWeight
            // 
            this.textBoxPanWeight.Location = new System.Drawing.Point(114, 273);
            this.textBoxPanWeight.Name = "textBoxPanWeight";
            this.textBoxPanWeight.Size = new System.Drawing.Size(30, 23);
            this.textBoxPanWeight.TabIndex = 65;
            this.textBoxPanWeight.Text = "0.2";
            this.textBoxPanWeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxPanWeight.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OntextBoxPanWeight_Keydown);
            // 
            // labelPanWeight
            // 
            this.labelPanWeight.AutoSize = true;
            this.labelPanWeight.Location = new System.Drawing.Point(7, 276);
            this.labelPanWeight.Name = "labelPanWeight";
            this.labelPanWeight.Size = new System.Drawing.Size(102, 15);
            this.labelPanWeight.TabIndex = 64;
            this.labelPanWeight.Text = "video_pan_weight";
            // 
            // textBoxEnlargeFace
            // 
            this.textBoxEnlargeFace.Location = new System.Drawing.Point(111, 244);
            this.textBoxEnlargeFace.Name = "textBoxEnlargeFace";
            this.textBoxEnlargeFace.Size = new System.Drawing.Size(30, 23);
            this.textBoxEnlargeFace.TabIndex = 63;
            this.textBoxEnlargeFace.Text = "1.4";
            this.textBoxEnlargeFace.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxEnlargeFace.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OntextBoxEnlargeFace_KeyDown);
            // 
            // labelFaceEnlargeRatio
            // 
            this.labelFaceEnlargeRatio.AutoSize = true;
            this.labelFaceEnlargeRatio.Location = new System.Drawing.Point(7, 247);
            this.labelFaceEnlargeRatio.Name = "labelFaceEnlargeRatio";
            this.labelFaceEnlargeRatio.Size = new System.Drawing.Size(102, 15);
            this.labelFaceEnlargeRatio.TabIndex = 62;
            this.labelFaceEnlargeRatio.Text = "face_enlarge_ratio";
            // 
            // textBoxminsrcheight
            // 
            this.textBoxminsrcheight.Location = new System.Drawing.Point(125, 216);
            this.textBoxminsrcheight.Name = "textBoxminsrcheight";
            this.textBoxminsrcheight.Size = new System.Drawing.Size(30, 23);
            this.textBoxminsrcheight.TabIndex = 61;
            this.textBoxminsrcheight.Text = "1.0";
            this.textBoxminsrcheight.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxminsrcheight.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxminsrcheight_KeyDown);
            // 
            // labelminsrcheight
            // 
            this.labelminsrcheight.AutoSize = true;
            this.labelminsrcheight.Location = new System.Drawing.Point(7, 219);
            this.labelminsrcheight.Name = "labelminsrcheight";
            this.labelminsrcheight.Size = new System.Drawing.Size(117, 15);
            this.labelminsrcheight.TabIndex = 60;
            this.labelminsrcheight.Text = "min_src_height_scale";
            // 
            // checkBoxSpeakerAlwaysTrans
            // 
            this.checkBoxSpeakerAlwaysTrans.AutoSize = true;
            this.checkBoxSpeakerAlwaysTrans.Location = new System.Drawing.Point(6, 197);
            this.checkBoxSpeakerAlwaysTrans.Name = "checkBoxSpeakerAlwaysTrans";
            this.checkBoxSpeakerAlwaysTrans.Size = new System.Drawing.Size(230, 19);
            this.checkBoxSpeakerAlwaysTrans.TabIndex = 59;
            this.checkBoxSpeakerAlwaysTrans.Text = "always_do_transition_in_speaker_mode";
            this.checkBoxSpeakerAlwaysTrans.UseVisualStyleBackColor = true;
            this.checkBoxSpeakerAlwaysTrans.CheckedChanged += new System.EventHandler(this.checkBoxSpeakerAlwaysTrans_CheckedChanged);
            // 
            // checkBoxROIMerge
            // 
            this.checkBoxROIMerge.AutoSize = true;
            this.checkBoxROIMerge.Checked = true;
            this.checkBoxROIMerge.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxROIMerge.Location = new System.Drawing.Point(6, 177);
            this.checkBoxROIMerge.Name = "checkBoxROIMerge";
            this.checkBoxROIMerge.Size = new System.Drawing.Size(139, 19);
            this.checkBoxROIMerge.TabIndex = 58;
            this.checkBoxROIMerge.Text = "grid_mode_roi_merge";
            this.checkBoxROIMerge.UseVisualStyleBackColor = true;
            this.checkBoxROIMerge.CheckedChanged += new System.EventHandler(this.checkBoxROIMerge_CheckedChanged);
            // 
            // groupBoxOutput
            // 
            this.groupBoxOutput.Controls.Add(this.checkBox4K);
            this.groupBoxOutput.Controls.Add(this.labelOutFPS);
            this.groupBoxOutput.Controls.Add(this.labelOutFPSValue);
            this.groupBoxOutput.Controls.Add(this.labelInFPS);
            this.groupBoxOutput.Controls.Add(this.labelInFPSValue);
            this.groupBoxOutput.Controls.Add(this.labelOutputResolution);
            this.groupBoxOutput.Controls.Add(this.labelLatency);
            this.groupBoxOutput.Controls.Add(this.labelLatencyValue);
            this.groupBoxOutput.Controls.Add(this.labelWidth);
            this.groupBoxOutput.Controls.Add(this.labelMultiply);
            this.groupBoxOutput.Controls.Add(this.labelHeight);
            this.groupBoxOutput.Controls.Add(this.checkBox360p);
            this.groupBoxOutput.Controls.Add(this.labelDefaultOutputSize);
            this.groupBoxOutput.Controls.Add(this.checkBox720p);
            this.groupBoxOutput.Controls.Add(this.checkBox1080p);
            this.groupBoxOutput.Font = new System.Drawing.Font("Yu Gothic UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.groupBoxOutput.Location = new System.Drawing.Point(315, 423);
            this.groupBoxOutput.Name = "groupBoxOutput";
            this.groupBoxOutput.Size = new System.Drawing.Size(233, 125);
            this.groupBoxOutput.TabIndex = 64;
            this.groupBoxOutput.TabStop = false;
            this.groupBoxOutput.Text = "Output settings and Info";
            // 
            // checkBox4K
            // 
            this.checkBox4K.Location = new System.Drawing.Point(10, 58);
            this.checkBox4K.Name = "checkBox4K";
            this.checkBox4K.Size = new System.Drawing.Size(39, 21);
            this.checkBox4K.TabIndex = 50;
            this.checkBox4K.Text = "4K";
            this.checkBox4K.CheckedChanged += new System.EventHandler(this.checkBox4K_CheckedChanged);
            // 
            // labelOutFPS
            // 
            this.labelOutFPS.AutoSize = true;
            this.labelOutFPS.Location = new System.Drawing.Point(98, 81);
            this.labelOutFPS.Name = "labelOutFPS";
            this.labelOutFPS.Size = new System.Drawing.Size(70, 15);
            this.labelOutFPS.TabIndex = 48;
            this.labelOutFPS.Text = "Output FPS:";
            // 
            // labelOutFPSValue
            // 
            this.labelOutFPSValue.AutoSize = true;
            this.labelOutFPSValue.Location = new System.Drawing.Point(174, 81);
            this.labelOutFPSValue.Name = "labelOutFPSValue";
            this.labelOutFPSValue.Size = new System.Drawing.Size(13, 15);
            this.labelOutFPSValue.TabIndex = 49;
            this.labelOutFPSValue.Text = "0";
            // 
            // labelInFPS
            // 
            this.labelInFPS.AutoSize = true;
            this.labelInFPS.Location = new System.Drawing.Point(6, 81);
            this.labelInFPS.Name = "labelInFPS";
            this.labelInFPS.Size = new System.Drawing.Size(60, 15);
            this.labelInFPS.TabIndex = 46;
            this.labelInFPS.Text = "Input FPS:";
            // 
            // labelInFPSValue
            // 
            this.labelInFPSValue.AutoSize = true;
            this.labelInFPSValue.Location = new System.Drawing.Point(82, 81);
            this.labelInFPSValue.Name = "labelInFPSValue";
            this.labelInFPSValue.Size = new System.Drawing.Size(13, 15);
            this.labelInFPSValue.TabIndex = 47;
            this.labelInFPSValue.Text = "0";
            // 
            // checkBoxTrackType1
            // 
            this.checkBoxTrackType1.AutoSize = true;
            this.checkBoxTrackType1.Checked = true;
            this.checkBoxTrackType1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxTrackType1.Font = new System.Drawing.Font("Yu Gothic UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.checkBoxTrackType1.Location = new System.Drawing.Point(12, 477);
            this.checkBoxTrackType1.Name = "checkBoxTrackType1";
            this.checkBoxTrackType1.Size = new System.Drawing.Size(90, 19);
            this.checkBoxTrackType1.TabIndex = 65;
            this.checkBoxTrackType1.Text = "Optical flow";
            this.checkBoxTrackType1.UseVisualStyleBackColor = true;
            this.checkBoxTrackType1.CheckedChanged += new System.EventHandler(this.checkBoxTrackType1_CheckedChanged);
            // 
            // checkBoxTrackType2
            // 
            this.checkBoxTrackType2.AutoSize = true;
            this.checkBoxTrackType2.Font = new System.Drawing.Font("Yu Gothic UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.checkBoxTrackType2.Location = new System.Drawing.Point(102, 477);
            this.checkBoxTrackType2.Name = "checkBoxTrackType2";
            this.checkBoxTrackType2.Size = new System.Drawing.Size(84, 19);
            this.checkBoxTrackType2.TabIndex = 66;
            this.checkBoxTrackType2.Text = "Correlation";
            this.checkBoxTrackType2.UseVisualStyleBackColor = true;
            this.checkBoxTrackType2.CheckedChanged += new System.EventHandler(this.checkBoxTrackerType2_CheckedChanged);
            // 
            // FormBackdoor
            // 
            this.ClientSize = new System.Drawing.Size(553, 554);
            this.Controls.Add(this.checkBoxTrackType2);
            this.Controls.Add(this.checkBoxTrackType1);
            this.Controls.Add(this.groupBoxOutput);
            this.Controls.Add(this.groupBoxLayoutParams);
            this.Controls.Add(this.groupBoxBeamForming);
            this.Controls.Add(this.groupBoxDetect);
            this.Controls.Add(this.groupBoxSource);
            this.Controls.Add(this.labelPressEnterHint);
            this.Name = "FormBackdoor";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormBackdoorClosing);
            this.VisibleChanged += new System.EventHandler(this.OnVisibleChanged);
            this.groupBoxSource.ResumeLayout(false);
            this.groupBoxSource.PerformLayout();
            this.groupBoxDetect.ResumeLayout(false);
            this.groupBoxDetect.PerformLayout();
            this.groupBoxBeamForming.ResumeLayout(false);
            this.groupBoxBeamForming.PerformLayout();
            this.groupBoxLayoutParams.ResumeLayout(false);
            this.groupBoxLayoutParams.PerformLayout();
            this.groupBoxOutput.ResumeLayout(false);
            this.groupBoxOutput.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Copies the caller's current settings into the controls. Text boxes are only filled in
        /// here; their setters run only when the user presses Return. A check box whose state
        /// actually changes raises CheckedChanged, and that handler forwards the value to
        /// static_inst again. A box already in the requested state raises nothing. Floats are
        /// written with ToString in the current culture, which is the same culture float.TryParse
        /// reads them back with.
        /// </summary>
        public void SetDefaultValue(int roi_min, int roi_max, int beamforming_ms, int speaker_ms,
            int min_rect_side_length, float audio_fit_ratio, int beamforming_tolerance, int detect_ms,
            float conf_threshold, float overlap_ratio, int remove_threshold,
            float face_enlarge_ratio, float max_stretch_ratio, int pull_source, int track_type, int doa_offset,
            bool enable_flip,
            bool enable_statistics, int statistics_threshold, int transition_frame, float pan_weight, bool roi_merge,
            int max_detect_side_length, bool always_do_trans, float min_height_scale,int presenter_size)
        {
            textBoxToleranceMin.Text = roi_min.ToString();
            textBoxToleranceMax.Text = roi_max.ToString();
            textBeamformingTime.Text = beamforming_ms.ToString();
            textBoxSpeakerLastingTime.Text = speaker_ms.ToString();
            textBoxMinRectRatio.Text = min_rect_side_length.ToString();
            // Shows a float in a box whose Return handler parses an int. For example, "2.0" does
            // not parse as an int, so pressing Return there sends 250.
            textBoxROIWidthScale.Text = audio_fit_ratio.ToString();
            textToleranceAngle.Text = beamforming_tolerance.ToString();
            textBoxAutoDetectInterval.Text = detect_ms.ToString();
            // Converts the fraction to the percent the box edits, truncating toward zero. For
            // example, 0.5 becomes 50, and the Return handler divides by 100 to send 0.5 back.
            int percent = (int)(overlap_ratio * 100);
            textBoxOverLapRatio.Text = percent.ToString();
            textBoxRemoveDetect.Text = remove_threshold.ToString();
            textBoxEnlargeScaleLimit.Text = max_stretch_ratio.ToString();
            textBoxAngleOffset.Text = doa_offset.ToString();
            // Keeps the slider in step with the text box so both show the same offset.
            macTrackBarAngleOffset.Value = doa_offset;
            textBoxThreshold.Text = statistics_threshold.ToString();
            textBoxEnlargeFace.Text = face_enlarge_ratio.ToString();
            textBoxDetectConfThreshold.Text = conf_threshold.ToString();//0.6
            textBoxTransitionframe.Text = transition_frame.ToString();
            textBoxPanWeight.Text = pan_weight.ToString();
            textBoxMaxDetectRectSideLength.Text = max_detect_side_length.ToString();
            textBoxminsrcheight.Text= min_height_scale.ToString();
           
            // Any nonzero pull_source selects the second box, not just 1.
            if (pull_source == 0)//0:推xmos; 1:拉arm uart
            {
                checkBoxPullSource1.Checked = true;
                checkBoxPullSource2.Checked = false;
            }
            else
            {
                checkBoxPullSource1.Checked = false;
                checkBoxPullSource2.Checked = true;
            }
            // Any track_type other than 1 selects the second tracker box.
            if (track_type == 1)
            {
                checkBoxTrackType1.Checked = true;
                checkBoxTrackType2.Checked = false;
            }
            else
            {
                checkBoxTrackType1.Checked = false;
                checkBoxTrackType2.Checked = true;
            }
            // Values outside 1..3 leave all three size boxes as they were.
            if (presenter_size == 1)
            {
                checkBoxSpeakerSizeS.Checked = true;
                checkBoxSpeakerSizeM.Checked = false;
                checkBoxSpeakerSizeL.Checked = false;
            }
            else if(presenter_size == 2)
            {
                checkBoxSpeakerSizeS.Checked = false;
                checkBoxSpeakerSizeM.Checked = true;
                checkBoxSpeakerSizeL.Checked = false;
            }
            else if (presenter_size == 3)
            {
                checkBoxSpeakerSizeS.Checked = false;
                checkBoxSpeakerSizeM.Checked = false;
                checkBoxSpeakerSizeL.Checked = true;
            }
            checkBoxFlipAngle.Checked = enable_flip;//是否取反
            checkBoxUseStatistics.Checked = enable_statistics;
            checkBoxROIMerge.Checked = roi_merge;
            checkBoxSpeakerAlwaysTrans.Checked = always_do_trans;
        }

        /// <summary>
        /// Lets the user pick one h264 file. The path is forwarded only if it names an existing
        /// file. Cancelling leaves FileName empty, File.Exists returns false for it, and nothing is
        /// sent.
        /// </summary>
        private void buttonOpenFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Filter = "h264 (*.264;*.h264;)|*.264;*.h264";
            fileDialog.Multiselect = false;
            fileDialog.Title = "Choose...";
            fileDialog.ShowDialog();
            if (File.Exists(fileDialog.FileName))
            {
                DalteLio.static_inst.SetFile(fileDialog.FileName);
            }
        }

        /// <summary>
        /// Mirrors the slider into the text box and sends WDR as an on/off flag plus an inverted
        /// level. For example, slider 200 gives flag true and wdr 55. Slider 0 gives flag false and
        /// wdr 255.
        /// </summary>
        private void macTrackBarWDR_ValueChanged(object sender, decimal value)
        {
            textBoxWDR.Text = value.ToString();
            bool flag = false;
            if (value != 0)
            {
                flag = true;
            }
            // Inverts the slider so its right end maps to the smallest value sent. With the 0..255
            // range this stays within 0..255.
            int wdr = 255 - (int)value;
            DalteLio.static_inst.SetWDRValue(flag, wdr);
        }

        /// <summary>
        /// Applies typed WDR text on Return. It clamps to the slider's own Minimum and Maximum,
        /// moves the slider, then sends the same flag and inverted value as the slider handler.
        /// </summary>
        private void textBoxWDR_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                int value = 0;                
                // Empty text is reset to "0", and value keeps its initial 0, so WDR is sent as off
                // with level 255.
                if (textBoxWDR.Text == string.Empty)
                {
                    textBoxWDR.Text = "0";
                }
                else
                {
                    // Unparsable text becomes 0, which then hits the Minimum branch and rewrites
                    // the box to "0".
                    value = int.TryParse(textBoxWDR.Text, out value) ? value : 0;
                    if (value >= (int)macTrackBarWDR.Maximum)
                    {
                        value = (int)macTrackBarWDR.Maximum;
                        textBoxWDR.Text = value.ToString();
                    }
                    else if (value <= (int)macTrackBarWDR.Minimum)
                    {
                        value = (int)macTrackBarWDR.Minimum;
                        textBoxWDR.Text = value.ToString();
                    }
                }
                macTrackBarWDR.Value = value;
                bool flag = false;
                if (value != 0)
                {
                    flag = true;
                }
                int wdr = 255 - value;
                DalteLio.static_inst.SetWDRValue(flag, wdr);
            }
        }

        private void checkBoxEnableShowScale_CheckStateChanged(object sender, EventArgs e)
        {
            // Sends true only for the Checked state. Both Unchecked and Indeterminate send false.
            DalteLio.static_inst.SetEnableShowScale(checkBoxEnableShowScale.CheckState == CheckState.Checked);
        }

        /// <summary>
        /// Shared by the min and max boxes, so pressing Return in either one sends the pair
        /// together.
        /// </summary>
        private void textBoxToleranceMinMax_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Empty boxes are refilled with the designer defaults of 20 and 50 before parsing.
                if (textBoxToleranceMin.Text == string.Empty)
                {
                    textBoxToleranceMin.Text = "20";
                }
                if (textBoxToleranceMax.Text == string.Empty)
                {
                    textBoxToleranceMax.Text = "50";
                }
                int min;
                min = int.TryParse(textBoxToleranceMin.Text, out min) ? min : 0;
                int max;
                max = int.TryParse(textBoxToleranceMax.Text, out max) ? max : 0;
                // Only the lower bound of min and the upper bound of max are clamped. For example,
                // "5" and "120" become 10 and 100 and are sent. Unparsable max text becomes 0,
                // which fails the min <= max check.
                if (min < 10)
                {
                    min = 10;
                }
                if (max > 100)
                {
                    max = 100;
                }
                // A reversed pair is logged instead of sent. The clamped numbers are still written
                // back to both boxes below.
                if (min <= max)
                {
                    DalteLio.static_inst.SetStableROITolerance(min, max);
                }
                else
                {
                    DalteLio.static_inst.DebugPrint("SetStableROITolerance Invalid parameter: " + min.ToString() + ", " + max.ToString());
                }
                textBoxToleranceMin.Text = min.ToString();
                textBoxToleranceMax.Text = max.ToString();
            }
        }

        /// <summary>
        /// Applies the beamforming highlight time on Return, clamped to 50..10000 ms. Unparsable
        /// text becomes 0 and so ends up as 50.
        /// </summary>
        private void textBeamformingTime_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (textBeamformingTime.Text == string.Empty)
                {
                    textBeamformingTime.Text = "1000";
                }
                int time;
                time = int.TryParse(textBeamformingTime.Text, out time) ? time : 0;
                if (time < 50)
                {
                    time = 50;
                }
                if (time > 10000)
                {
                    time = 10000;
                }
                textBeamformingTime.Text = time.ToString();
                DalteLio.static_inst.SetBeamformingHightlightTime(time);
            }
        }

        /// <summary>
        /// Applies min_rect_side_length on Return. Unparsable or negative input falls back to 320.
        /// There is no upper bound, and 0 is accepted.
        /// </summary>
        private void textBoxMinRectRatio_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (textBoxMinRectRatio.Text == string.Empty)
                {
                    textBoxMinRectRatio.Text = "320";
                }
                int ratio;
                ratio = int.TryParse(textBoxMinRectRatio.Text, out ratio) ? ratio : 320;
                if (ratio < 0)
                {
                    ratio = 320;
                }
                textBoxMinRectRatio.Text = ratio.ToString();
                DalteLio.static_inst.SetMinRectSideLength(ratio);
            }
        }

        /// <summary>
        /// Applies the auto-fit rect width on Return as an integer clamped to 10..500. Empty or
        /// non-integer text, including decimals such as "2.0", becomes 250.
        /// </summary>
        private void textBoxROIWidthScale_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (textBoxROIWidthScale.Text == string.Empty)
                {
                    textBoxROIWidthScale.Text = "250";
                }
                int value;
                value = int.TryParse(textBoxROIWidthScale.Text, out value) ? value : 250;
                if (value < 10)
                {
                    value = 10;
                }
                if (value > 500)
                {
                    value = 500;
                }
                // The value is sent before the box is rewritten, so the text always shows what was
                // sent.
                DalteLio.static_inst.SetRectWidthPixels(value);
                textBoxROIWidthScale.Text = value.ToString();
            }
        }

        /// <summary>
        /// Applies a typed DOA offset on Return, clamped to 0..360. Unparsable text becomes 0. It
        /// sends the offset, then updates the text and moves the slider to match.
        /// </summary>
        private void textBoxAngleOffset_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (textBoxAngleOffset.Text == string.Empty)
                {
                    textBoxAngleOffset.Text = "0";
                }
                int value;
                value = int.TryParse(textBoxAngleOffset.Text, out value) ? value : 0;
                if (value < 0)
                {
                    value = 0;
                }
                if (value > 360)
                {
                    value = 360;
                }
                DalteLio.static_inst.SetVoiceAngleOffset(value);
                textBoxAngleOffset.Text = value.ToString();
                macTrackBarAngleOffset.Value = value;
            }
        }

        /// <summary>
        /// Sends the slider's DOA offset and mirrors it into the text box. The decimal is cast to
        /// int, which truncates any fractional part. The 0..360 clamp matches the range the slider
        /// was given.
        /// </summary>
        private void macTrackBarAngleOffset_ValueChanged(object sender, decimal value)
        {
            int angle = (int)value;
            if (angle < 0)
            {
                angle = 0;
            }
            else if (angle > 360)
            {
                angle = 360;
            }
            DalteLio.static_inst.SetVoiceAngleOffset(angle);
            textBoxAngleOffset.Text = angle.ToString();
        }

        /// <summary>
        /// Stores a new camera list and refreshes the combo box. Once the form has been shown, the
        /// refresh is queued on the UI thread with BeginInvoke, so this can be called from another
        /// thread. Before that, the refresh runs directly on the calling thread.
        /// </summary>
        public void SetCameraList(List<string> cam_list)
        {
            _cam_list = cam_list;
            if (_showed)
            {
                BeginInvoke(delegate_update_cam_list);
            }
            else
            {
                UpdateCamList();
            }
        }

        /// <summary>
        /// Rebuilds the combo box from _cam_list in list order. A combo-box index therefore equals
        /// the list index that ConnectToNewCamera receives.
        /// </summary>
        private void UpdateCamList()
        {
            comboBoxChooseCam.Items.Clear();
            foreach (string item in _cam_list)
            {
                comboBoxChooseCam.Items.Add(item);
            }
        }

        /// <summary>
        /// Forwards the raw SelectedIndex. It is -1 when nothing is selected.
        /// </summary>
        private void comboBoxChooseCam_SelectedIndexChanged(object sender, EventArgs e)
        {
            DalteLio.static_inst.ConnectToNewCamera(comboBoxChooseCam.SelectedIndex);
        }

        /// <summary>
        /// Applies speaker_lasting_ms on Return, clamped to 33..10000. Unparsable text falls back
        /// to the 10000 upper bound, not to the displayed default of 1500.
        /// </summary>
        private void textSpeakerLastingTime_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (textBoxSpeakerLastingTime.Text == string.Empty)
                {
                    textBoxSpeakerLastingTime.Text = "1500";
                }
                int time;
                time = int.TryParse(textBoxSpeakerLastingTime.Text, out time) ? time : 10000;
                if (time < 33)
                {
                    time = 33;
                }
                if (time > 10000)
                {
                    time = 10000;
                }
                textBoxSpeakerLastingTime.Text = time.ToString();
                DalteLio.static_inst.SetSpeakerLastingTime(time);
            }
        }

        /// <summary>
        /// Cancels the close and hides instead, so the form, its handle and its control values
        /// survive to be shown again.
        /// </summary>
        private void OnFormBackdoorClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = true;
            Hide();
        }

        /// <summary>
        /// This and the three status updaters below write straight to labels with no Invoke.
        /// Callers must already be on the UI thread.
        /// </summary>
        public void UpdateLatency(long ms)
        {
            labelLatencyValue.Text = ms.ToString();
        }

        public void UpdateInFPS(float fps)
        {
            labelInFPSValue.Text = fps.ToString();
        }

        public void UpdateOutFPS(float fps)
        {
            labelOutFPSValue.Text = fps.ToString();
        }

        public void UpdateCurrentReolution(int width, int height)
        {
            labelWidth.Text = width.ToString();
            labelHeight.Text = height.ToString();
        }

        /// <summary>
        /// Applies beamforming_tolerance on Return, clamped to 0..45. Unparsable text becomes 0.
        /// </summary>
        private void textToleranceAngle_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (textToleranceAngle.Text == string.Empty)
                {
                    textToleranceAngle.Text = "15";
                }
                int angle;
                angle = int.TryParse(textToleranceAngle.Text, out angle) ? angle : 0;
                if (angle < 0)
                {
                    angle = 0;
                }
                if (angle > 45)
                {
                    angle = 45;
                }
                textToleranceAngle.Text = angle.ToString();
                DalteLio.static_inst.SetAngleTolerance(angle);
            }
        }

        /// <summary>
        /// Applies detect_interval on Return, clamped to 0..10000 ms. An empty box is refilled with
        /// 200, not the designer's 3000. Unparsable text becomes 0.
        /// </summary>
        private void textBoxAutoDetectInterval_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (textBoxAutoDetectInterval.Text == string.Empty)
                {
                    textBoxAutoDetectInterval.Text = "200";
                }
                int interval;
                interval = int.TryParse(textBoxAutoDetectInterval.Text, out interval) ? interval : 0;
                if (interval < 0)
                {
                    interval = 0;
                }
                if (interval > 10000)
                {
                    interval = 10000;
                }
                textBoxAutoDetectInterval.Text = interval.ToString();
                DalteLio.static_inst.UpdateAutoDetectInterval(interval);
            }
        }

        /// <summary>
        /// The four resolution boxes form a radio group. Only the box that becomes checked sends a
        /// size. Unchecking the siblings raises their handlers, but those do nothing when
        /// unchecked, so each pick produces one SetDefaultOutputSize call. Clicking the checked box
        /// off leaves none checked and sends nothing.
        /// </summary>
        private void checkBox4K_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox4K.Checked)
            {
                DalteLio.static_inst.SetDefaultOutputSize(3840, 2160);
                checkBox1080p.Checked = false;
                checkBox720p.Checked = false;
                checkBox360p.Checked = false;
            }
        }

        private void checkBox1080p_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox1080p.Checked)
            {
                DalteLio.static_inst.SetDefaultOutputSize(1920, 1080);
                checkBox4K.Checked = false;
                checkBox720p.Checked = false;
                checkBox360p.Checked = false;
            }
        }

        private void checkBox720p_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox720p.Checked)
            {
                DalteLio.static_inst.SetDefaultOutputSize(1280, 720);
                checkBox4K.Checked = false;
                checkBox1080p.Checked = false;
                checkBox360p.Checked = false;
            }            
        }

        private void checkBox360p_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox360p.Checked)
            {
                DalteLio.static_inst.SetDefaultOutputSize(640, 360);
                checkBox4K.Checked = false;
                checkBox1080p.Checked = false;
                checkBox720p.Checked = false;
            }
        }

        /// <summary>
        /// Applies detect_overlap_ratio on Return. The box holds a percent clamped to 0..100, and
        /// the setter receives a fraction. For example, 75 sends 0.75 and 150 sends 1.0.
        /// </summary>
        private void textBoxOverlapRatio_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (textBoxOverLapRatio.Text == string.Empty)
                {
                    textBoxOverLapRatio.Text = "50";
                }
                int ratio;
                ratio = int.TryParse(textBoxOverLapRatio.Text, out ratio) ? ratio : 0;
                if (ratio < 0)
                {
                    ratio = 0;
                }
                if (ratio > 100)
                {
                    ratio = 100;
                }
                float f_ratio = (float)ratio / 100;
                textBoxOverLapRatio.Text = ratio.ToString();
                DalteLio.static_inst.SetRectOverlapRatio(f_ratio);
            }
        }

        /// <summary>
        /// Applies detect_remove_threshold on Return, clamped to 0..20. Unparsable text becomes 0.
        /// </summary>
        private void textBoxRemoveThreshold_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (textBoxRemoveDetect.Text == string.Empty)
                {
                    textBoxRemoveDetect.Text = "2";
                }
                int threshold;
                threshold = int.TryParse(textBoxRemoveDetect.Text, out threshold) ? threshold : 0;
                if (threshold < 0)
                {
                    threshold = 0;
                }
                if (threshold > 20)
                {
                    threshold = 20;
                }
                textBoxRemoveDetect.Text = threshold.ToString();
                DalteLio.static_inst.SetDetectRectDirtyThreshold(threshold);
            }
        }

        /// <summary>
        /// Applies max_stretch_ratio on Return, clamped to 1..5. An empty box is refilled with
        /// "5.0". Unparsable text becomes 0 and so ends up as 1.
        /// </summary>
        private void textBoxEnlargeScaleLimit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (textBoxEnlargeScaleLimit.Text == string.Empty)
                {
                    textBoxEnlargeScaleLimit.Text = "5.0";
                }
                float limit;
                limit = float.TryParse(textBoxEnlargeScaleLimit.Text, out limit) ? limit : 0;
                if (limit < 1)
                {
                    limit = 1;
                }
                if (limit > 5)
                {
                    limit = 5;
                }
                textBoxEnlargeScaleLimit.Text = limit.ToString();
                DalteLio.static_inst.SetEnlargeScaleLimit(limit);
            }
        }

        /// <summary>
        /// Applies the DOA pull interval on Return, clamped to 5..5000 ms, with 15 used for
        /// unparsable text.
        /// </summary>
        private void textPullInterval_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (textBoxPullInterval.Text == string.Empty)
                {
                    textBoxPullInterval.Text = "15";
                }
                int interval;
                interval = int.TryParse(textBoxPullInterval.Text, out interval) ? interval : 15;
                if (interval < 5)
                {
                    interval = 5;
                }
                if (interval > 5000)
                {
                    interval = 5000;
                }
                textBoxPullInterval.Text = interval.ToString();
                DalteLio.static_inst.SetBeamformingPullInterval(interval);
            }
        }

        /// <summary>
        /// The two pull-source boxes work as a radio pair. The first sends 0 and the second sends
        /// 1. Unchecking the other box triggers its handler, which does nothing when unchecked.
        /// Unchecking the active box leaves neither checked and sends nothing.
        /// </summary>
        private void PullSource1_CheckChanged(object sender, EventArgs e)
        {
            if (checkBoxPullSource1.Checked == true)
            {
                DalteLio.static_inst.SetBeamformingPullSource(0);
                checkBoxPullSource2.Checked = false;
            }
        }

        private void PullSource2_CheckChanged(object sender, EventArgs e)
        {
            if (checkBoxPullSource2.Checked == true)
            {
                DalteLio.static_inst.SetBeamformingPullSource(1);
                checkBoxPullSource1.Checked = false;
            }
        }

        /// <summary>
        /// Sends the new state on every change, both on and off.
        /// </summary>
        private void checkBoxROIMerge_CheckedChanged(object sender, EventArgs e)
        {
            DalteLio.static_inst.EnableROIAutoMerge(checkBoxROIMerge.Checked);
        }
        
        private void checkBoxFlipAngle_CheckedChanged(object sender, EventArgs e)
        {
            DalteLio.static_inst.EnableAngleFlip(checkBoxFlipAngle.Checked);
        }

        
        /// <summary>
        /// Same radio-pair pattern for the tracker. Optical flow sends 1 and Correlation sends 2.
        /// </summary>
        private void checkBoxTrackType1_CheckedChanged(object sender, EventArgs e)
        {
            if(checkBoxTrackType1.Checked == true)
            {
                DalteLio.static_inst.SetTrackerType(1);
                checkBoxTrackType2.Checked = false;
            }
        }

        private void checkBoxTrackerType2_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxTrackType2.Checked == true)
            {
                DalteLio.static_inst.SetTrackerType(2);
                checkBoxTrackType1.Checked = false;
            }
        }

        private void checkBoxPrintDOALog_CheckedChanged(object sender, EventArgs e)
        {
            DalteLio.static_inst.EnableDOALog(checkBoxPrintDOALog.Checked);
        }

        /// <summary>
        /// Class-level field used as the TryParse target, so it keeps the last value applied. It
        /// starts at 3, matching the box's default text.
        /// </summary>
        private int threshold = 3;
        /// <summary>
        /// Applies statistics_doa_threshold on Return. Negatives become 0 and there is no upper
        /// bound. Unparsable text gives 3.
        /// </summary>
        private void OnKeyDownTextboxThreshold(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (textBoxThreshold.Text == string.Empty)
                {
                    textBoxThreshold.Text = "3";
                }
                threshold = int.TryParse(textBoxThreshold.Text, out threshold) ? threshold : 3;
                if (threshold < 0)
                {
                    threshold = 0;
                }

                textBoxThreshold.Text = threshold.ToString();
                DalteLio.static_inst.SetStatisticsVOAThreshold(threshold);
            }
        }
        private void checkBoxUseStatistics_CheckedChanged(object sender, EventArgs e)
        {
            DalteLio.static_inst.EnableStatisticsVOA(checkBoxUseStatistics.Checked);
        }

        private void checkBoxSpeakerAlwaysTrans_CheckedChanged(object sender, EventArgs e)
        {
            DalteLio.static_inst.EnableSpeakerModeAlwaysTransition(checkBoxSpeakerAlwaysTrans.Checked);
        }

        /// <summary>
        /// Applies min_src_height_scale on Return, clamped to 0..20, with 1.0 used for unparsable
        /// text.
        /// </summary>
        private void textBoxminsrcheight_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (textBoxminsrcheight.Text == string.Empty)
                {
                    textBoxminsrcheight.Text = "1.0";
                }
                float min_src_height_scale;
                min_src_height_scale = float.TryParse(textBoxminsrcheight.Text, out min_src_height_scale) ? min_src_height_scale : 1.0f;
                if (min_src_height_scale < 0)
                {
                    min_src_height_scale = 0.0f;
                }
                if (min_src_height_scale > 20)
                {
                    min_src_height_scale = 20.0f;
                }

                textBoxminsrcheight.Text = min_src_height_scale.ToString();
                DalteLio.static_inst.SetMinSrcHeightScale(min_src_height_scale);
            }
        }

        /// <summary>
        /// Applies face_enlarge_ratio on Return, clamped to 0..5, with 1.4 used for unparsable
        /// text.
        /// </summary>
        private void OntextBoxEnlargeFace_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (textBoxEnlargeFace.Text == string.Empty)
                {
                    textBoxEnlargeFace.Text = "1.4";
                }
                float face_enlarge_ratio;
                face_enlarge_ratio = float.TryParse(textBoxEnlargeFace.Text, out face_enlarge_ratio) ? face_enlarge_ratio : 1.4f;
                if (face_enlarge_ratio < 0)
                {
                    face_enlarge_ratio = 0.0f;
                }
                if (face_enlarge_ratio > 5)
                {
                    face_enlarge_ratio = 5.0f;
                }

                textBoxEnlargeFace.Text = face_enlarge_ratio.ToString();
                DalteLio.static_inst.SetFaceEnlargeRatio(face_enlarge_ratio);
            }
        }

        /// <summary>
        /// Applies detect_conf_threshold on Return, clamped to 0.1..1. Unparsable text becomes 0
        /// and so ends up as 0.1.
        /// </summary>
        private void OntextBoxDetectConfThreshold_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (textBoxDetectConfThreshold.Text == string.Empty)
                {
                    textBoxDetectConfThreshold.Text = "0.6";
                }
                float conf_threshold;
                conf_threshold = float.TryParse(textBoxDetectConfThreshold.Text, out conf_threshold) ? conf_threshold : 0;
                if (conf_threshold < 0.1f)
                {
                    conf_threshold = 0.1f;
                }
                if (conf_threshold > 1)
                {
                    conf_threshold = 1;
                }

                textBoxDetectConfThreshold.Text = conf_threshold.ToString();
                DalteLio.static_inst.SetDetectConfThreshold(conf_threshold);

            }
        }

        /// <summary>
        /// Applies video_pan_weight on Return, clamped to 0.01..1. Empty or unparsable text gives
        /// 0.1, not the designer's 0.2.
        /// </summary>
        private void OntextBoxPanWeight_Keydown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (textBoxPanWeight.Text == string.Empty)
                {
                    textBoxPanWeight.Text = "0.1";
                }
                float pan_weight;
                pan_weight = float.TryParse(textBoxPanWeight.Text, out pan_weight) ? pan_weight : 0.1f;
                if (pan_weight < 0.01f)
                {
                    pan_weight = 0.01f;
                }
                if (pan_weight > 1)
                {
                    pan_weight = 1.0f;
                }

                textBoxPanWeight.Text = pan_weight.ToString();
                DalteLio.static_inst.SetVideoPanWeight(pan_weight);

            }
        }

        /// <summary>
        /// Applies transition_frame_count on Return, clamped to 3..200, with 10 used for unparsable
        /// text.
        /// </summary>
        private void OntextBoxTransitionframe_Keydown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (textBoxTransitionframe.Text == string.Empty)
                {
                    textBoxTransitionframe.Text = "10";
                }
                int transitionframe;
                transitionframe = int.TryParse(textBoxTransitionframe.Text, out transitionframe) ? transitionframe : 10;
                if (transitionframe < 3)
                {
                    transitionframe = 3;
                }
                if (transitionframe > 200)
                {
                    transitionframe = 200;
                }

                textBoxTransitionframe.Text = transitionframe.ToString();
                DalteLio.static_inst.SetTransitionFrameCount(transitionframe);

            }
        }

        /// <summary>
        /// Applies max_detect_rect_side_length on Return. Unparsable or negative input falls back
        /// to 800. There is no upper bound, and 0 is accepted.
        /// </summary>
        private void textBoxMaxRectLength_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (textBoxMaxDetectRectSideLength.Text == string.Empty)
                {
                    textBoxMaxDetectRectSideLength.Text = "800";
                }
                int maxRectLength;
                maxRectLength = int.TryParse(textBoxMaxDetectRectSideLength.Text, out maxRectLength) ? maxRectLength : 800;
                if (maxRectLength < 0)
                {
                    maxRectLength = 800;
                }

                textBoxMaxDetectRectSideLength.Text = maxRectLength.ToString();
                DalteLio.static_inst.SetMaxDetectRectSideLength(maxRectLength);
            }
        }

        /// <summary>
        /// The three presenter-size boxes form a radio group sending 1 (S), 2 (M) or 3 (L). Only
        /// the box that becomes checked calls the setter. Unchecking all of them sends nothing.
        /// </summary>
        private void checkBoxSpeakerSizeS_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxSpeakerSizeS.Checked == true)
            {
                DalteLio.static_inst.SetPresenterModePresenterSize(1);
                checkBoxSpeakerSizeM.Checked = false;
                checkBoxSpeakerSizeL.Checked = false;
            }
        }

        private void checkBoxSpeakerSizeM_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxSpeakerSizeM.Checked == true)
            {
                DalteLio.static_inst.SetPresenterModePresenterSize(2);
                checkBoxSpeakerSizeS.Checked = false;
                checkBoxSpeakerSizeL.Checked = false;
            }
        }

        private void checkBoxSpeakerSizeL_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxSpeakerSizeL.Checked == true)
            {
                DalteLio.static_inst.SetPresenterModePresenterSize(3);
                checkBoxSpeakerSizeS.Checked = false;
                checkBoxSpeakerSizeM.Checked = false;
            }
        }

        /// <summary>
        /// The two DOA force boxes are independent. Each sends its own flag, so both can be checked
        /// at once.
        /// </summary>
        private void checkBoxForceEnableDOA_CheckedChanged(object sender, EventArgs e)
        {
            DalteLio.static_inst.ForceEnableDOA(checkBoxForceEnableDOA.Checked);
        }

        private void checkBoxForceDisableDOA_CheckedChanged(object sender, EventArgs e)
        {
            DalteLio.static_inst.ForceDisableDOA(checkBoxForceDisableDOA.Checked);
        }
        /// <summary>
        /// VisibleChanged fires on hide as well as show. Any change marks the form as having been
        /// shown, and the flag stays set.
        /// </summary>
        private void OnVisibleChanged(object sender, EventArgs e)
        {
            _showed = true;
        }
        private System.Windows.Forms.Label labelRemoveDetect;

        /// <summary>
        /// Shared by the merge and split boxes, so Return in either sends both thresholds together.
        /// Empty boxes are refilled with 50 and 200, and unparsable text falls back to the same
        /// numbers. No range or ordering is enforced between the two values.
        /// </summary>
        private void textBoxmerge_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (textBoxmerge.Text == string.Empty)
                {
                    textBoxmerge.Text = "50";
                }
                if (textBoxsplit.Text == string.Empty)
                {
                    textBoxsplit.Text = "200";
                }
                int merge_threshold;
                merge_threshold = int.TryParse(textBoxmerge.Text, out merge_threshold) ? merge_threshold : 50;
                int split_threshold;
                split_threshold = int.TryParse(textBoxsplit.Text, out split_threshold) ? split_threshold : 200;


                textBoxmerge.Text = merge_threshold.ToString();
                textBoxsplit.Text = split_threshold.ToString();
                DalteLio.static_inst.SetROIGroupThreshold(merge_threshold, split_threshold);
            }
        }
    }
}
