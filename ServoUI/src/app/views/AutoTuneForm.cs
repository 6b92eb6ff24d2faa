/*
 * Drives the auto-tuning window, which shows one-touch tuning results and the drive parameters
 * they lead to. The constructor and Notify load the tuning info and current parameter values from
 * PageManager into three user controls. The position control then reports progress through the
 * ShowAutoTuningInfo and SetStatus callbacks. ShowAutoTuningInfo turns each report into estimated
 * parameter values with calculateParameters. setPageNum switches between the step-by-step layout
 * (Page1) and the position-mode layout (Page2). setAutoTuningStatus keeps the drive's position
 * mode in step with the TYPE_AUTO_TUNING_MODE setting when the form opens, closes, connects or
 * disconnects.
 */
using static ServoAPI.app.models.DataStructure;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ServoUI.app.views
{
    public partial class AutoTuneForm : BaseForm
    {
        /// <summary>
        /// Parameter codes for the current drive model, built lazily and cached. The list is
        /// rebuilt whenever TargetDriveModel differs from the model it was built for, so callers
        /// always get the codes for the model in effect at read time.
        /// </summary>
        List<string> _lTuningParameters
        {
            get
            {
                // The null test covers the first read. It also covers a first model that happens
                // to equal the initial NONE value.
                if (TargetDriveModel != _currentProductModel || _lCurrentTuningParameters == null)
                {
                    _currentProductModel = TargetDriveModel;
                    _lCurrentTuningParameters = initializeParameters();
                }
                return _lCurrentTuningParameters;
            }
        }

        /// <summary>
        /// Holds 40 ascending speed bandwidths, indexed by ResponseLevel - 1 in
        /// calculateParameters. Response level 1 maps to 5 and level 40 maps to 600.
        /// </summary>
        public List<int> AutoTuneBWList = new List<int>
        {
            5, 6, 8, 10, 13, 15, 18, 21, 24, 27, 30, 33, 36, 40, 45, 50, 55, 60, 70, 80, 100, 120, 140, 160, 180, 200, 220, 240, 260, 280, 310, 340, 370, 400, 430, 460, 490, 520, 550, 600
        };

        string _productName = string.Empty;
        /// <summary>
        /// Records the model the cached list was built for. It is compared against TargetDriveModel
        /// on every read of _lTuningParameters.
        /// </summary>
        DriveProductModel _currentProductModel = DriveProductModel.NONE;
        List<string> _lCurrentTuningParameters = null;
        /// <summary>
        /// Read by ShowAutoTuningInfo and SetStatus to decide which layout's controls to update.
        /// </summary>
        PageNum m_currentPage = PageNum.Page1;

        /// <summary>
        /// Page1 is reached through btnOneTouch and Page2 through btnFineTune, as wired in the
        /// designer.
        /// </summary>
        enum PageNum
        {
            Page1, Page2
        }

        public AutoTuneForm(IMainWindow parent) : base(parent, PageType.AUTOTUNE)
        {
            // Must run first because every later step touches the designer-created controls.
            InitializeComponent();

            // Reading _lTuningParameters here builds the list for the model in effect at
            // construction time.
            uC_AutoTuneParameters1.initializeListViewItem(_lTuningParameters);
            setPageNum(PageNum.Page1);
            // The position control calls back into this form with tuning reports and running
            // state. This lets the form update the other two controls and the page buttons.
            uC_PositionControl1.InfoCallbackFunc = ShowAutoTuningInfo;
            uC_PositionControl1.StatusCallbackFunc = SetStatus;
            uC_RatioLoadInertia1.InfoCallbackFunc = ShowAutoTuningInfo;
            resetUIStatus(InfoCenter.GetInst().GetInfoStatus(NotificationInfoType.TYPE_HSC_MODE_ENABLED));
        }

        /// <summary>
        /// Returns 16 parameter codes for ISA_8E and 16 for every other model. The order matches
        /// the keys calculateParameters produces for the same model.
        /// </summary>
        private List<string> initializeParameters()
        {
            List<string> lTuningParameters = null;

            if (TargetDriveModel == DriveProductModel.ISA_8E)
            {
                lTuningParameters = new List<string>
                {
                    "PB.101", "PB.119", "PB.120", "PB.121", "PB.122", "PB.123", "PB.124",
                    "PA.300", "PB.019", "PB.000", "PB.001", "PB.002", "PB.012", "PB.013",
                    "PB.110", "PB.111"
                };
            }
            else
            {
                lTuningParameters = new List<string>
                {
                    "PA-21", "PB-12", "PB-13", "PB-14", "PB-15",
                    "PB-18", "PB-19", "PB-20", "PB-24", "PB-26", "PB-28", "PB-35",
                    "PB-36", "PB-37", "PB-45", "PB-46"
                };
            }

            return lTuningParameters;
        }

        /// <summary>
        /// Enables or disables the three panels from connection and HSC state. When tuning info is
        /// available, it also loads current values, then configures the position control for the
        /// encoder resolution.
        /// </summary>
        private void resetUIStatus(bool isHSCMode)
        {
            // Stays true when offline or in HSC mode. It becomes false only when a connected,
            // non-HSC drive returns no tuning info.
            bool hasTuningInfo = true;
            // Auto-tuning is offered only when the drive is connected and HSC mode is off.
            if (PageManager.GetInst().IsConnected() && !isHSCMode)
            {
                OneTouchTuningParameters parameters = PageManager.GetInst().GetAutoTuningInfo();
                if (parameters == null)
                {
                    hasTuningInfo = false;
                    // The panels keep their prior Enabled state here. Only the start and stop
                    // items are changed before the message tells the user an update is needed.
                    uC_PositionControl1.SetControlItemsVisible(UC_PositionControl.ItemType.BTN_START, true, false);
                    uC_PositionControl1.SetControlItemsVisible(UC_PositionControl.ItemType.BTN_STOP, true, false);
                    MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_AUTO_TUNING_NEED_UPDATE"));
                }
                else
                {
                    uC_PositionControl1.Enabled = true;
                    uC_RatioLoadInertia1.Enabled = true;
                    uC_AutoTuneParameters1.Enabled = true;
                    // Enters position mode before reading parameters, but only if the stored
                    // setting says it is not already on.
                    setAutoTuningStatus(true);
                    Dictionary<string, double> parameterList = PageManager.GetInst().GetAutoTuneParamters(_lTuningParameters);

                    uC_AutoTuneParameters1.SetCurrentValue(parameterList);
                    // The ratio and vibration frequency are shown at one tenth of the drive value,
                    // so a raw ratio of 35 displays as 3.5. The other fields are shown unscaled.
                    uC_RatioLoadInertia1.RatioOfLoadInertia = parameters.RatioOfLoadInertia * 0.1;
                    uC_RatioLoadInertia1.ResponseLevel = parameters.ResponseLevel;
                    uC_RatioLoadInertia1.ResonanceFrequency = parameters.ResonanceFrequency;
                    uC_RatioLoadInertia1.NatchFilterDepth = parameters.ResonanceDepth;
                    uC_RatioLoadInertia1.NatchFilterWidth = parameters.ResonanceWidth;
                    uC_RatioLoadInertia1.ResonanceFrequency2 = parameters.ResonanceFrequency2;
                    uC_RatioLoadInertia1.NatchFilterDepth2 = parameters.ResonanceDepth2;
                    uC_RatioLoadInertia1.NatchFilterWidth2 = parameters.ResonanceWidth2;
                    uC_RatioLoadInertia1.VibrationFrequency = parameters.VibrationFrequency * 0.1;
                    uC_RatioLoadInertia1.VibrationSuppressionGain = parameters.VibrationSuppressionGain;
                }
            }
            else
            {
                uC_PositionControl1.Enabled = false;
                uC_RatioLoadInertia1.Enabled = false;
                uC_AutoTuneParameters1.Enabled = false;
                // Leaves position mode if the stored setting says it is on. This is a no-op when
                // offline.
                setAutoTuningStatus(false);

            }
            // isMSPro is true for every model except ISA_8E, including any model added later.
            bool isMSPro = (TargetDriveModel == DriveProductModel.ISA_8E ? false : true);
            int maxEncoderPulse = 0;

            // Maximum pulse is the encoder count per revolution times 10. For example, Bit20 gives
            // 1,048,576 * 10 = 10,485,760, Bit23 gives 83,886,080, and any other resolution falls
            // back to 2^17 * 10 = 1,310,720.
            DriveProductResolution encoder = (DriveProductResolution)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_ENCODER_RESOLUTION);
            if (encoder == DriveProductResolution.Bit20)
                maxEncoderPulse = (int)Math.Pow(2, 20) * 10;
            else if (encoder == DriveProductResolution.Bit23)
                maxEncoderPulse = (int)Math.Pow(2, 23) * 10;
            else
                maxEncoderPulse = (int)Math.Pow(2, 17) * 10;

            uC_PositionControl1.SetCurrentValue(maxEncoderPulse, 1000, 200, 1000, 0, false, isMSPro);
            uC_AutoTuneParameters1.SetButtonVisible(UC_AutoTuneParameters.ButtonType.WRITE_BUTTON, false);
            // The start button's last argument follows hasTuningInfo, while stop is always passed
            // false here.
            uC_PositionControl1.SetControlItemsVisible(UC_PositionControl.ItemType.BTN_START, true, hasTuningInfo);
            uC_PositionControl1.SetControlItemsVisible(UC_PositionControl.ItemType.BTN_STOP, true, false);
        }

        /// <summary>
        /// Stores the page and lays out the panels for it. Page1 places position control, ratio
        /// panel and parameter list side by side. Page2 moves the ratio panel to the left, then the
        /// parameter list, then the position control, and resizes the form to fit.
        /// </summary>
        private void setPageNum(PageNum pageNum)
        {
            m_currentPage = pageNum;
            switch (pageNum)
            {
                case PageNum.Page1:
                    // Disables the button for the page already shown, so only the other page can
                    // be selected.
                    btnOneTouch.Enabled = false;
                    btnFineTune.Enabled = true;
                    // Read before any resizing, so all three Page1 panels share the ratio panel's
                    // current height.
                    int posBottom = uC_RatioLoadInertia1.Height;

                    labelPositionStep.Visible = true;
                    labelPositionStep.Location = new Point(3, 61);
                    labelPositionStep.Text = "Step1";
                    uC_PositionControl1.Size = new Size(216, posBottom);
                    uC_PositionControl1.Location = new Point(7, 83);
                    uC_PositionControl1.BackColor = SystemColors.ActiveCaption;
                    uC_PositionControl1.SetControlMode(UC_PositionControl.ControlMode.Auto_Tuning);

                    labelRatioStep.Visible = true;
                    labelRatioStep.Location = new Point(226, 61);
                    labelRatioStep.Visible = false;
                    uC_RatioLoadInertia1.Size = new Size(386, posBottom);
                    uC_RatioLoadInertia1.Location = new Point(230, 83);
                    uC_RatioLoadInertia1.SetButtonCalculateVisible(false);
                    estimationProgressBar.Visible = true;

                    labelParameterStep.Visible = true;
                    labelParameterStep.Location = new Point(619, 61);
                    labelParameterStep.Text = "Step2";
                    uC_AutoTuneParameters1.Size = new Size(346, posBottom);
                    uC_AutoTuneParameters1.Location = new Point(623, 83);
                    uC_AutoTuneParameters1.ChangeMode();
                    emptyPanel.Visible = false;
                    // The form size is derived from the rightmost and tallest panels, plus a
                    // margin of 20 wide and 40 high.
                    Size = new Size(uC_AutoTuneParameters1.Right + 20, uC_RatioLoadInertia1.Bottom + 40);
                    break;
                case PageNum.Page2:
                    btnOneTouch.Enabled = true;
                    btnFineTune.Enabled = false;
                    labelRatioStep.Visible = false;
                    uC_RatioLoadInertia1.Location = new Point(7, 83);
                    uC_RatioLoadInertia1.SetButtonCalculateVisible(true);
                    labelParameterStep.Visible = false;
                    // Placed before the label and position control, because both are positioned
                    // from this panel's Right edge.
                    uC_AutoTuneParameters1.Location = new Point(uC_RatioLoadInertia1.Right + 5, uC_RatioLoadInertia1.Top);
                    uC_AutoTuneParameters1.ChangeMode();

                    labelPositionStep.Text = "Position Mode";
                    labelPositionStep.Location = new Point(uC_AutoTuneParameters1.Right + 1, uC_RatioLoadInertia1.Top - 20);
                    uC_PositionControl1.Location = new Point(uC_AutoTuneParameters1.Right + 5, uC_RatioLoadInertia1.Top);
                    uC_PositionControl1.Size = new Size(uC_PositionControl1.Width, uC_RatioLoadInertia1.Height);
                    uC_PositionControl1.BackColor = SystemColors.GradientActiveCaption;
                    uC_PositionControl1.SetControlMode(UC_PositionControl.ControlMode.Position);
                    estimationProgressBar.Visible = false;
                    // The position control is now the rightmost panel, so the form width follows
                    // its Right edge.
                    Size = new Size(uC_PositionControl1.Right + 22, uC_AutoTuneParameters1.Bottom + 40);
                    break;
            }
        }

        /// <summary>
        /// Handler for btnFineTune, which switches to the Page2 position-mode layout.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            setPageNum(PageNum.Page2);
            uC_PositionControl1.SetControlMode(UC_PositionControl.ControlMode.Position);
        }

        /// <summary>
        /// Handler for btnOneTouch, which returns to the Page1 auto-tuning layout.
        /// </summary>
        private void btnPrev_Click(object sender, EventArgs e)
        {
            setPageNum(PageNum.Page1);
            uC_PositionControl1.SetControlMode(UC_PositionControl.ControlMode.Auto_Tuning);
        }

        /// <summary>
        /// Callback from the position and ratio controls with a tuning report. On Page1 it updates
        /// the displayed results and the progress bar. On Page2 it only refreshes the estimated
        /// parameter values.
        /// </summary>
        public void ShowAutoTuningInfo(OneTouchTuningParameters parameters)
        {
            if (m_currentPage == PageNum.Page1)
            {
                uC_RatioLoadInertia1.RatioOfLoadInertia = parameters.RatioOfLoadInertia * 0.1;
                uC_RatioLoadInertia1.ResponseLevel = parameters.ResponseLevel;

                // The bar moves in phases: start holds 33 to 66, estimating holds 66 to 95, and
                // completion sets 100. Each non-completed report advances it by at most one.
                int progressValue = estimationProgressBar.Value;
                if (parameters.isCompleted)
                {
                    // Filter and vibration results are shown only on completion, while ratio and
                    // response level update on every report.
                    uC_RatioLoadInertia1.ResonanceFrequency = parameters.ResonanceFrequency;
                    uC_RatioLoadInertia1.NatchFilterDepth = parameters.ResonanceDepth;
                    uC_RatioLoadInertia1.NatchFilterWidth = parameters.ResonanceWidth;
                    uC_RatioLoadInertia1.ResonanceFrequency2 = parameters.ResonanceFrequency2;
                    uC_RatioLoadInertia1.NatchFilterDepth2 = parameters.ResonanceDepth2;
                    uC_RatioLoadInertia1.NatchFilterWidth2 = parameters.ResonanceWidth2;
                    uC_RatioLoadInertia1.VibrationFrequency = parameters.VibrationFrequency * 0.1;
                    uC_RatioLoadInertia1.VibrationSuppressionGain = parameters.VibrationSuppressionGain;

                    Dictionary<string, double> parameterList = calculateParameters(parameters);
                    uC_AutoTuneParameters1.SetEstimationValue(parameterList);
                    uC_AutoTuneParameters1.SetButtonVisible(UC_AutoTuneParameters.ButtonType.WRITE_BUTTON, true);
                    // Re-enables start and hides stop, so another run can begin without reopening
                    // the form.
                    uC_PositionControl1.SetControlItemsVisible(UC_PositionControl.ItemType.BTN_START, true, true);
                    uC_PositionControl1.SetControlItemsVisible(UC_PositionControl.ItemType.BTN_STOP, true, false);
                    progressValue = 100;
                }
                else if (parameters.isEstimating) 
                {
                    if (progressValue < 66)
                        progressValue = 66;
                    else if(progressValue < 95)
                        progressValue++;
                }
                else if (parameters.isStart)
                {
                    // A value of 100 from a finished run restarts at 33, so a new start does not
                    // keep the full bar. For example, 100 becomes 33, then 34 on the next report.
                    if (progressValue < 33 || progressValue >= 100)
                        progressValue = 33;
                    else if (progressValue < 66)
                        progressValue++;
                }
                // Written back even when no flag is set, which leaves the bar unchanged.
                estimationProgressBar.Value = progressValue;
            }
            else
            {
                // On Page2 the bar is hidden, so only the estimated values and the write button
                // are updated.
                Dictionary<string, double> parameterList = calculateParameters(parameters);
                uC_AutoTuneParameters1.SetEstimationValue(parameterList);
                uC_AutoTuneParameters1.SetButtonVisible(UC_AutoTuneParameters.ButtonType.WRITE_BUTTON, true);
            }
        }

        /// <summary>
        /// Maps a tuning report to parameter codes for the current model. The gains are derived
        /// from the speed bandwidth for the response level. ResponseLevel must be 1 to 40, or the
        /// list index throws ArgumentOutOfRangeException.
        /// </summary>
        private Dictionary<string, double> calculateParameters(OneTouchTuningParameters parameters)
        {
            // For example, ResponseLevel 10 reads index 9, which is 27.
            int speedBandWidth = AutoTuneBWList[parameters.ResponseLevel - 1];
            Dictionary<string, double> parameterList = new Dictionary<string, double>();
            if (TargetDriveModel == DriveProductModel.ISA_8E)
            {
                parameterList.Add("PB.101", parameters.ResponseLevel);
                parameterList.Add("PB.119", parameters.ResonanceFrequency);
                parameterList.Add("PB.120", parameters.ResonanceWidth);
                parameterList.Add("PB.121", parameters.ResonanceDepth);
                parameterList.Add("PB.122", parameters.ResonanceFrequency2);
                parameterList.Add("PB.123", parameters.ResonanceWidth2);
                parameterList.Add("PB.124", parameters.ResonanceDepth2);
                // With bandwidth 27, this is 50000 / (2π · 27 · 10) = 29.47, truncated to 29. The
                // gains that follow become 42, 169, 16 and 16.
                parameterList.Add("PA.300", Math.Truncate((50000.0/(2 * Math.PI* speedBandWidth * 10))));
                parameterList.Add("PB.019", 2500.0);
                parameterList.Add("PB.000", Math.Truncate(speedBandWidth * 0.25 * 2 * Math.PI));
                parameterList.Add("PB.001", Math.Truncate(2 * Math.PI * speedBandWidth));
                parameterList.Add("PB.002", Math.Truncate(0.1 * 2 * Math.PI * speedBandWidth));
                parameterList.Add("PB.012", Math.Truncate(0.1 * 2 * Math.PI * speedBandWidth));
                // The ratio and vibration frequency are added unscaled, unlike the one-tenth
                // values shown in the ratio panel.
                parameterList.Add("PB.013", parameters.RatioOfLoadInertia);
                parameterList.Add("PB.110", parameters.VibrationFrequency);
                parameterList.Add("PB.111", parameters.VibrationSuppressionGain);
            }
            else
            {
                parameterList.Add("PA-21", parameters.ResponseLevel);
                parameterList.Add("PB-12", parameters.ResonanceFrequency);
                parameterList.Add("PB-13", parameters.ResonanceDepth);
                parameterList.Add("PB-14", parameters.ResonanceFrequency2);
                parameterList.Add("PB-15", parameters.ResonanceDepth2);
                // The same formulas as the ISA_8E branch, under this model's parameter names.
                // Here width is written to PB-45/PB-46 after the other entries, not beside its
                // frequency.
                parameterList.Add("PB-18", Math.Truncate((50000.0/(2 * Math.PI* speedBandWidth * 10))));
                parameterList.Add("PB-19", 2500.0);
                parameterList.Add("PB-20", Math.Truncate(speedBandWidth * 0.25 * 2 * Math.PI));
                parameterList.Add("PB-24", Math.Truncate(2 * Math.PI * speedBandWidth));
                parameterList.Add("PB-26", Math.Truncate(0.1 * 2 * Math.PI * speedBandWidth));
                parameterList.Add("PB-28", Math.Truncate(0.1 * 2 * Math.PI * speedBandWidth));
                parameterList.Add("PB-35", parameters.RatioOfLoadInertia);
                parameterList.Add("PB-36", parameters.VibrationFrequency);
                parameterList.Add("PB-37", parameters.VibrationSuppressionGain);
                parameterList.Add("PB-45", parameters.ResonanceWidth);
                parameterList.Add("PB-46",parameters.ResonanceWidth2);
            }
            return parameterList;
        }

        /// <summary>
        /// Leaves position mode when the form closes, if the stored setting shows it is on.
        /// </summary>
        private void AutoTuneForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            setAutoTuningStatus(false);
        }
        /// <summary>
        /// Handles connection, force-close, HSC and product-change notifications. Connection events
        /// repeat most of resetUIStatus, but also set up the servo-on and one-way items and reset
        /// the progress bar.
        /// </summary>
        public override void Notify(object sender, NotifyInfo info)
        {
            if (info.Type == NotificationInfoType.TYPE_CONNECTION)
            {
                // HSC mode being on is treated like a disconnect, so the panels stay disabled
                // while it is active.
                if (!(bool)info.Data || InfoCenter.GetInst().GetInfoStatus(NotificationInfoType.TYPE_HSC_MODE_ENABLED)) // disconnected status
                {
                    uC_PositionControl1.Enabled = false;
                    uC_RatioLoadInertia1.Enabled = false;
                    uC_AutoTuneParameters1.Enabled = false;
                    uC_AutoTuneParameters1.SetButtonVisible(UC_AutoTuneParameters.ButtonType.WRITE_BUTTON, false);
                    uC_PositionControl1.SetControlItemsVisible(UC_PositionControl.ItemType.BTN_START, true, false);
                    uC_PositionControl1.SetControlItemsVisible(UC_PositionControl.ItemType.BTN_STOP, true, false);
                    setAutoTuningStatus(false);
                }
                else
                {
                    OneTouchTuningParameters parameters = PageManager.GetInst().GetAutoTuningInfo();
                    if (parameters == null)
                    {
                        uC_AutoTuneParameters1.SetButtonVisible(UC_AutoTuneParameters.ButtonType.WRITE_BUTTON, false);
                        uC_PositionControl1.SetControlItemsVisible(UC_PositionControl.ItemType.BTN_START, true, false);
                        uC_PositionControl1.SetControlItemsVisible(UC_PositionControl.ItemType.BTN_STOP, true, false);
                        MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_AUTO_TUNING_NEED_UPDATE"));
                    }
                    else
                    {
                        setAutoTuningStatus(true);
                        uC_PositionControl1.Enabled = true;
                        uC_RatioLoadInertia1.Enabled = true;
                        uC_AutoTuneParameters1.Enabled = true;
                        // The servo-on checkbox is shown only when the drive supports it.
                        if ((bool)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_SON_SUPPORTED))
                            uC_PositionControl1.SetControlItemsVisible(UC_PositionControl.ItemType.CHK_SERVOON, true, false);
                        else
                            uC_PositionControl1.SetControlItemsVisible(UC_PositionControl.ItemType.CHK_SERVOON, false, false);
                        uC_PositionControl1.SetControlItemsVisible(UC_PositionControl.ItemType.CHK_ONEWAY, true, true);
                        uC_PositionControl1.SetControlItemsVisible(UC_PositionControl.ItemType.BTN_START, true, true);
                        uC_PositionControl1.SetControlItemsVisible(UC_PositionControl.ItemType.BTN_STOP, true, false);
                        uC_PositionControl1.ResetSettlingTime(); 
                        Dictionary<string, double> parameterList = PageManager.GetInst().GetAutoTuneParamters(_lTuningParameters);

                        uC_AutoTuneParameters1.SetCurrentValue(parameterList);
                        uC_RatioLoadInertia1.RatioOfLoadInertia = parameters.RatioOfLoadInertia * 0.1;
                        uC_RatioLoadInertia1.ResponseLevel = parameters.ResponseLevel;
                        uC_RatioLoadInertia1.ResonanceFrequency = parameters.ResonanceFrequency;
                        uC_RatioLoadInertia1.NatchFilterDepth = parameters.ResonanceDepth;
                        uC_RatioLoadInertia1.NatchFilterWidth = parameters.ResonanceWidth;
                        uC_RatioLoadInertia1.ResonanceFrequency2 = parameters.ResonanceFrequency2;
                        uC_RatioLoadInertia1.NatchFilterDepth2 = parameters.ResonanceDepth2;
                        uC_RatioLoadInertia1.NatchFilterWidth2 = parameters.ResonanceWidth2;
                        uC_RatioLoadInertia1.VibrationFrequency = parameters.VibrationFrequency * 0.1;
                        uC_RatioLoadInertia1.VibrationSuppressionGain = parameters.VibrationSuppressionGain;

                        // Clears progress from any earlier session. SetStatus(false) re-enables
                        // the page-switch button for the current page.
                        estimationProgressBar.Value = 0;
                        SetStatus(false);
                    }
                }
            }
            else if (info.Type == NotificationInfoType.TYPE_FORCE_CLOSE)
            {
                // Closing raises FormClosing, which leaves position mode.
                Close();
            }
            else if (info.Type == NotificationInfoType.TYPE_HSC_MODE_ENABLED)
            {
                resetUIStatus((bool)info.Data);
            }
            else if (info.Type == NotificationInfoType.TYPE_PRODUCT_CHANGED)
            {
                // _lTuningParameters is read after base.Notify. Its getter rebuilds the list if
                // TargetDriveModel no longer matches the cached model.
                base.Notify(sender, info);

                uC_AutoTuneParameters1.initializeListViewItem(_lTuningParameters);
                // resetUIStatus is passed the current HSC setting.
                resetUIStatus(InfoCenter.GetInst().GetInfoStatus(NotificationInfoType.TYPE_HSC_MODE_ENABLED));
            }
        }

        /// <summary>
        /// Passes the form itself as both the object and control list to the base overload. Each
        /// user control then refreshes its own text.
        /// </summary>
        public override void RefreshLanguage()
        {
            var list1 = new List<object>() { this };
            var list2 = new List<Control>() { this };

            RefreshLanguage(list1, list2);
            uC_PositionControl1.RefreshLanguage();
            uC_AutoTuneParameters1.RefreshLanguage();
            uC_RatioLoadInertia1.RefreshLanguage();
        }

        /// <summary>
        /// While a run is active, disables the button that would leave the current page, so the
        /// layout cannot change mid-run. Enables that button again when the run stops.
        /// </summary>
        public void SetStatus(bool isRunning)
        {
            if (isRunning)
            {
                if (m_currentPage == PageNum.Page1)
                    btnFineTune.Enabled = false;
                else
                    btnOneTouch.Enabled = false;
            }
            else
            {
                if (m_currentPage == PageNum.Page1)
                    btnFineTune.Enabled = true;
                else
                    btnOneTouch.Enabled = true;
            }
        }

        /// <summary>
        /// Sends enable or disable only when the requested state differs from the stored
        /// TYPE_AUTO_TUNING_MODE. It then updates that setting so repeated calls send nothing.
        /// Offline, neither the drive nor the setting is touched.
        /// </summary>
        public void setAutoTuningStatus(bool isEnabled)
        {
            if (PageManager.GetInst().IsConnected())
            {
                bool isAutoMode = (bool)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_AUTO_TUNING_MODE);
                if (isEnabled && !isAutoMode)
                {
                    CommandManager.CmdInst.EnablePositionMode(PageType.AUTOTUNE);
                    InfoCenter.GetInst().SetSettingsValue(SystemSettingsType.TYPE_AUTO_TUNING_MODE, true);
                }
                else if(!isEnabled && isAutoMode)
                {
                    CommandManager.CmdInst.DisablePositionMode(PageType.AUTOTUNE);
                    InfoCenter.GetInst().SetSettingsValue(SystemSettingsType.TYPE_AUTO_TUNING_MODE, false);
                }
                else
                {
                    Console.WriteLine("Auto tuning status doesn't changed.");
                }
            }
            else
            {
                Console.WriteLine("Auto tuning status doesn't changed because of offline");
            }
        }
    }
}
