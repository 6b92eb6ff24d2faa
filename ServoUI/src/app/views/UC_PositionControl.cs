/*
 * Runs a servo through two modes, auto-tuning and position, on one panel. SetControlMode picks the
 * mode and shows the matching controls. The start and rotate buttons check the text boxes, fill
 * one shared position command handler and send motion commands through CommandManager. Two
 * one-second timers then poll PageManager: one for tuning progress and one for position completion
 * and settling time. Both timers stop when the run ends, fails or is stopped, and
 * StatusCallbackFunc reports running as true and stopped as false to the owner.
 */
using ServoAPI;
using static ServoAPI.app.models.DataStructure;
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace ServoUI.app.views
{
    public partial class UC_PositionControl : UserControlBase
    {
        #region enum type
        public enum ItemStatus
        {
            ON = 0,
            OFF = 1,
            IGNORE = 2
        }
        /// <summary>
        /// Picks which group of controls SetControlItemsVisible changes.
        /// </summary>
        public enum ItemType
        {
            BTN_START,
            BTN_STOP,
            TB_REPEAT,
            CHK_SERVOON,
            CHK_ONEWAY
        }
        /// <summary>
        /// Only INIT_ONLINE_STATE changes the layout in SetLayoutState; the other states leave
        /// every control as it is.
        /// </summary>
        public enum LayoutState
        {
            INIT_ONLINE_STATE,
            INIT_OFFLINE_STATE,
            INIT_SERVO_ON_STATE,
            RUNNING_STATE,
            STOPPED_STATE
        }
        public enum ControlMode
        {
            Auto_Tuning,
            Position
        }
        public enum AutoTuningState
        {
            INACTIVE,
            RUNNING,
            COMPLETED,
            CANCELLED
        }
        #endregion
        /// <summary>
        /// Holds the latest tuning snapshot, read on each autoTuneTimer tick and again when a
        /// position run completes in auto-tuning mode; it is null when PageManager returned none.
        /// </summary>
        public OneTouchTuningParameters AutoTuningParameters { get; set; }
        /// <summary>
        /// Gets the tuning snapshot on every autoTuneTimer tick and on a completed tuning run; it
        /// is skipped when null.
        /// </summary>
        public Action<OneTouchTuningParameters> InfoCallbackFunc;
        /// <summary>
        /// Gets true when a start or rotate command has been sent and false when the run stops,
        /// completes, fails or servo-on is cleared.
        /// </summary>
        public Action<bool> StatusCallbackFunc;
        /// <summary>
        /// Starts as Auto_Tuning until SetControlMode is called; most handlers branch on it to pick
        /// which buttons to enable afterward.
        /// </summary>
        private ControlMode m_currentMode = ControlMode.Auto_Tuning;
        /// <summary>
        /// Stays null until btnStart_Click or chkServoOn_CheckedChanged fetches the POSITION
        /// handler; btnStop_Click, positionTimer_Tick, btnRotateUpDown_Click and autoTuneTimer_Tick
        /// all use the handler stored here.
        /// </summary>
        private CommandManager.UniqueCmdDataPacketBuilder _posCmdHdr = null;

        public UC_PositionControl()
        {
            InitializeComponent();
            // btnStart_Click passes true to StartAutoTuning only when index 1 is selected, so
            // index 0 means false.
            cbSystemType.SelectedIndex = 0;    // default is Linear mode
        }

        /// <summary>
        /// Only the online state is acted on here. It clears the settling-time text and, by mode,
        /// shows either start/stop with the direction box or the rotate buttons. Those start
        /// disabled until servo-on is checked.
        /// </summary>
        public void SetLayoutState(LayoutState state)
        {
            switch (state)
            {
                case LayoutState.INIT_OFFLINE_STATE:
                    break;
                case LayoutState.INIT_ONLINE_STATE:
                    chkGearInvalid.Visible = true;
                    lblSTValue.Text = string.Empty;
                    if (m_currentMode == ControlMode.Auto_Tuning)
                    {
                        btnStart.Visible = true;
                        btnStart.Enabled = true;
                        btnStop.Visible = true;
                        btnStop.Enabled = false;
                        chkMotorDirectionDown.Visible = true;
                        chkServoOn.Visible = false;
                        btnRotateUp.Visible = false;
                        btnRotateDown.Visible = false;
                        btnStop2.Visible = false;
                    }
                    else
                    {
                        btnStart.Visible = false;
                        btnStop.Visible = false;
                        chkMotorDirectionDown.Visible = false;
                        // The servo-on box appears only when the device settings allow servo-on;
                        // the value is cast straight to bool.
                        chkServoOn.Visible = (bool)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_SON_SUPPORTED);
                        // Setting Checked fires chkServoOn_CheckedChanged. If it was checked, that
                        // sends SERVO_OFF where allowed, stops positionTimer and reports false.
                        chkServoOn.Checked = false;
                        btnRotateUp.Visible = true;
                        btnRotateUp.Enabled = false;
                        btnRotateDown.Visible = true;
                        btnRotateDown.Enabled = false;
                        btnStop2.Visible = true;
                    }
                    break;
                case LayoutState.INIT_SERVO_ON_STATE:
                    break;
                case LayoutState.RUNNING_STATE:
                    break;
                case LayoutState.STOPPED_STATE:
                    break;
                default:
                    Console.WriteLine("SetLayoutState: No definition");
                    break;
            }
        }

        /// <summary>
        /// isVisible is ignored for BTN_START and BTN_STOP, which only use isEnabled. For
        /// CHK_SERVOON, isEnabled sets the Checked state instead of Enabled.
        /// </summary>
        public void SetControlItemsVisible(ItemType type, bool isVisible, bool isEnabled = true)
        {
            if (type == ItemType.BTN_START)
            {
                btnStart.Enabled = isEnabled;

                // The rotate buttons follow the start button only in position mode with servo-on
                // checked. For example, isEnabled true with servo-on unchecked still disables
                // them.
                if (m_currentMode == ControlMode.Position && chkServoOn.Checked && isEnabled)
                {
                    btnRotateUp.Enabled = true;
                    btnRotateDown.Enabled = true;
                }
                else
                {
                    btnRotateUp.Enabled = false;
                    btnRotateDown.Enabled = false;
                }
            }
            else if (type == ItemType.BTN_STOP)
            {
                btnStop.Enabled = isEnabled;
                btnStop2.Enabled = isEnabled;
            }
            else if (type == ItemType.TB_REPEAT)
            {
                repeatTextBox.Visible = isVisible;
                labelRepeat.Visible = isVisible;
                label1.Visible = isVisible;
            }
            else if (type == ItemType.CHK_SERVOON)
            {
                // Changing Checked here runs chkServoOn_CheckedChanged, so this call can send
                // SERVO_ON or SERVO_OFF.
                chkServoOn.Checked = isEnabled;
                if (m_currentMode == ControlMode.Position)
                {
                    chkServoOn.Visible = isVisible;
                    chkOneWayRepeat.Visible = isVisible;
                }
                else
                {
                    chkServoOn.Visible = false;
                    chkOneWayRepeat.Visible = false;
                }
            }
            else if (type == ItemType.CHK_ONEWAY)
            {
                // In auto-tuning mode the one-way box stays hidden whatever isVisible says.
                if(m_currentMode == ControlMode.Auto_Tuning) chkOneWayRepeat.Visible = false;
                else chkOneWayRepeat.Visible = isVisible;
            }
        }

        /// <summary>
        /// Writes the values into the boxes. The TextChanged handler then re-colours the speed and
        /// acc/dec boxes, and that colour gates btnStart_Click.
        /// </summary>
        public void SetCurrentValue(int distance, int motorSpeed, int accDecTime, int dwellTime, int repeatCount, bool isReversal)
        {
            distanceTextBox.Text = distance.ToString();
            motorSpeedTextBox.Text = motorSpeed.ToString();
            accDecTimeTextBox.Text = accDecTime.ToString();
            dwellTimeTextBox.Text = dwellTime.ToString();
            repeatTextBox.Text = repeatCount.ToString();
            chkMotorDirectionDown.Checked = isReversal;
        }

        /// <summary>
        /// Same as the overload above, and also sets whether the electronic-gear box is shown.
        /// </summary>
        public void SetCurrentValue(int distance, int motorSpeed, int accDecTime, int dwellTime, int repeatCount, bool isReversal, bool showElecGearValid)
        {
            chkGearInvalid.Visible = showElecGearValid;
            SetCurrentValue(distance, motorSpeed, accDecTime, dwellTime, repeatCount, isReversal);
        }

        /// <summary>
        /// Starts a run from the start button. The four boxes are checked in order and only the
        /// first failure is shown; nothing is sent then. On success it may start auto-tuning, then
        /// always sends a rotate command with the typed values.
        /// </summary>
        private void btnStart_Click(object sender, EventArgs e)
        {
            var retCode = ErrorCode.SUCCESS;
            var distance = (uint)0;
            var motorSpeed = (ushort)0;
            var accDecTime = (ushort) 0;
            // The repeat count sent from this button is fixed at 200; repeatTextBox is not read
            // here.
            var repeatCountInt = (ushort)200;
            var dwellTime = (ushort)0;

            // A yellow background comes from Content_TextChanged, so a speed below 200 is refused
            // here even though it parses.
            if (motorSpeedTextBox.BackColor == Color.Yellow || !ushort.TryParse(motorSpeedTextBox.Text, out motorSpeed))
            {
                MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_INVALID_SPEED"));
            }
            else if (accDecTimeTextBox.BackColor == Color.Yellow || !ushort.TryParse(accDecTimeTextBox.Text, out accDecTime))
            {
                MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_INVALID_ACC_DEC_TIME"));
            }
            else if (!uint.TryParse(distanceTextBox.Text, out distance))
            {
                MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_INVALID_DISTANCE"));
            }
            else if (!ushort.TryParse(dwellTimeTextBox.Text, out dwellTime))
            {
                MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_INVALID_DWELL_TIME"));
            }
            else
            {
                // Auto-Tunung mode
                if (m_currentMode == ControlMode.Auto_Tuning)
                {
                    // A failed tuning start is only logged, and the position command is still sent
                    // after it.
                    retCode = CommandManager.CmdInst.StartAutoTuning(cbSystemType.SelectedIndex == 1 ? true : false);
                    if (retCode != ErrorCode.SUCCESS)
                    {
                        Console.WriteLine("StartAutoTuning failed!");
                    }
                }
                // Position mode
                _posCmdHdr = CommandManager.CmdInst.GetUniqueCmdHandler(UniqueCommandType.POSITION);
                // Servo-on is sent first only when the device supports it; a failure is logged and
                // the run goes on.
                if ((bool)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_SON_SUPPORTED))
                {
                    retCode = CommandManager.CmdInst.ExecuteMotionCmd(_posCmdHdr, MotionState.SERVO_ON, true);
                    if (retCode != ErrorCode.SUCCESS)
                    {
                        Console.WriteLine("Cannot servo on");
                    }
                    // Waits 200 ms after servo-on before the rotate command, which blocks the UI
                    // thread meanwhile.
                    System.Threading.Thread.Sleep(200);
                }

                _posCmdHdr.Distance = distance;
                _posCmdHdr.RotationSpeed = motorSpeed;
                _posCmdHdr.AccTime = accDecTime;
                _posCmdHdr.RepeatTimes = repeatCountInt;
                _posCmdHdr.DwellTime = dwellTime;
                _posCmdHdr.IsOneWayRepeat = false;
                // The direction box chooses the direction: checked sends ROTATE_DOWN, unchecked
                // ROTATE_UP.
                retCode = CommandManager.CmdInst.ExecuteMotionCmd(_posCmdHdr,
                                                                  chkMotorDirectionDown.Checked ? MotionState.ROTATE_DOWN : MotionState.ROTATE_UP,
                                                                  true);
                if (retCode != ErrorCode.SUCCESS)
                {
                    Console.WriteLine("Cannot start position mode");
                }

                System.Threading.Thread.Sleep(200); // wait position controller objective

                // The buttons and timers switch to the running state even when the rotate command
                // returned an error, which is only logged.
                btnStart.Enabled = false;
                btnStop.Enabled = true;
                if (m_currentMode == ControlMode.Auto_Tuning)
                    autoTuneTimer.Start();
                positionTimer.Start();
                if (StatusCallbackFunc != null)
                    StatusCallbackFunc(true);
	        }
        }

        /// <summary>
        /// Sends STOP with the stored handler, then resets the controls for the current mode. In
        /// auto-tuning mode it also sends servo-off where supported and ends tuning. positionTimer
        /// is stopped in both modes.
        /// </summary>
        private void btnStop_Click(object sender, EventArgs e)
        {
            CommandManager.CmdInst.ExecuteMotionCmd(_posCmdHdr, MotionState.STOP, true);
            if (m_currentMode == ControlMode.Auto_Tuning)
            {
                if ((bool)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_SON_SUPPORTED))
                {
                    CommandManager.CmdInst.ExecuteMotionCmd(_posCmdHdr, MotionState.SERVO_OFF, true);
                    // Clearing the box runs chkServoOn_CheckedChanged, which may send SERVO_OFF a
                    // second time.
                    if (chkServoOn.Checked) chkServoOn.Checked = false;
                }
                CommandManager.CmdInst.StopAutoTuning();
                autoTuneTimer.Stop();
                btnStart.Enabled = true;
                btnStop.Enabled = false;
            }
            else
            {
                btnRotateUp.Enabled = true;
                btnRotateDown.Enabled = true;
                btnStop2.Enabled = false;
            }
            positionTimer.Stop();   // stop monitoring position mode completed
            if (StatusCallbackFunc != null)
                StatusCallbackFunc(false);
        } 

        /// <summary>
        /// Polls tuning progress each second while autoTuneTimer runs. A null snapshot ends the run
        /// quietly. A distance error stops motion and tuning, and shows a message.
        /// </summary>
        private void autoTuneTimer_Tick(object sender, EventArgs e)
        {
            AutoTuningParameters = PageManager.GetInst().GetAutoTuningInfo();
            if (AutoTuningParameters == null)
            {
                autoTuneTimer.Stop();
                positionTimer.Stop();
                if (StatusCallbackFunc != null)
                    StatusCallbackFunc(false);
                return;
            }

            // Completion is handled by positionTimer_Tick. Because this branch comes first, a
            // distance error is not checked once isCompleted is set.
            if (AutoTuningParameters.isCompleted)
            {
            }
            else if (AutoTuningParameters.isDistanceError)
            {
                autoTuneTimer.Stop();
                positionTimer.Stop();
                CommandManager.CmdInst.ExecuteMotionCmd(_posCmdHdr, MotionState.STOP, true);
                if (m_currentMode == ControlMode.Auto_Tuning
                    && (bool)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_SON_SUPPORTED))
                    CommandManager.CmdInst.ExecuteMotionCmd(_posCmdHdr, MotionState.SERVO_OFF, true);
                CommandManager.CmdInst.StopAutoTuning();
                MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_DISTANCE_TOO_SHORT"));
                if (StatusCallbackFunc != null)
                    StatusCallbackFunc(false);
            }
            // The callback still runs after a distance error, so the owner sees the snapshot that
            // ended the run.
            if(InfoCallbackFunc != null)
                InfoCallbackFunc(AutoTuningParameters);

        }

        /// <summary>
        /// Stores the mode that the other handlers branch on, then swaps between the start/stop set
        /// and the rotate set. The repeat box is shown only in position mode.
        /// </summary>
        public void SetControlMode(ControlMode mode)
        {
            m_currentMode = mode;
            // The status strip takes the panel's background colour in both modes.
            statusStrip1.BackColor = this.BackColor;
            if (mode == ControlMode.Auto_Tuning)
            {
                chkMotorDirectionDown.Visible = true;
                btnStart.Visible = true;
                btnStop.Visible = true;
                SetControlItemsVisible(ItemType.TB_REPEAT, false, false);
                lblSystemType.Visible = true;
                cbSystemType.Visible = true;
                btnRotateUp.Visible = false;
                btnRotateDown.Visible = false;
                btnStop2.Visible = false;
                chkOneWayRepeat.Visible = false;
                chkServoOn.Visible = false;

                statusStrip1.BackColor = this.BackColor;
            }
            else
            {
                chkMotorDirectionDown.Visible = false;
                btnStart.Visible = false;
                btnStop.Visible = false;
                SetControlItemsVisible(ItemType.TB_REPEAT, true, true);
                lblSystemType.Visible = false;
                cbSystemType.Visible = false;
                chkServoOn.Visible = (bool)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_SON_SUPPORTED);
                chkOneWayRepeat.Visible = true;
                btnRotateUp.Visible = true;
                btnRotateDown.Visible = true;
                btnStop2.Visible = true;
            }
        }

        /// <summary>
        /// Polls once a second for the end of a position run and shows the settling time. It skips
        /// the tick while HSC mode is on. On completion it stops itself, resets position mode and
        /// restores the buttons for the current mode.
        /// </summary>
        private void positionTimer_Tick(object sender, EventArgs e)
        {
            if (InfoCenter.GetInst().GetInfoStatus(NotificationInfoType.TYPE_HSC_MODE)) return;

            bool isCompleted = false;
            ushort ST = 0;
            // The result flag is not used; only isCompleted and ST drive what follows.
            bool result = PageManager.GetInst().GetPositionModeData(ref isCompleted, ref ST);
            _posCmdHdr.SettlingTime = ST;
            // Two ST values show fixed texts: 32767 uses STRING_OVER_BLANKING_AREA and 3000 uses
            // STRING_EXCEEDING_LIMITATION. Any other value, such as 45, shows "45 ms".
            lblSTValue.Text = (ST == 32767) ? PageManager.GetInst().GetMultiLanguageString("STRING_OVER_BLANKING_AREA")
                              : ((ST == 3000) ? PageManager.GetInst().GetMultiLanguageString("STRING_EXCEEDING_LIMITATION")
                              : ST.ToString() + " ms");
            if (isCompleted)
            {
                positionTimer.Stop();
                Console.WriteLine("Position mode completed. settling time: " + ST.ToString());
                CommandManager.CmdInst.ResetPositionMode();
                if (m_currentMode == ControlMode.Auto_Tuning)
                {
                    if ((bool)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_SON_SUPPORTED))
                    {
                        CommandManager.CmdInst.ExecuteMotionCmd(_posCmdHdr, MotionState.SERVO_OFF, true);
                        if (chkServoOn.Checked) chkServoOn.Checked = false;
                    }
                    // The tuning result is read again at completion. A missing or unfinished
                    // result stops tuning and shows the speed hint, and only a finished one is
                    // passed to InfoCallbackFunc.
                    AutoTuningParameters = PageManager.GetInst().GetAutoTuningInfo();

                    if (AutoTuningParameters == null || !AutoTuningParameters.isCompleted)
                    {
                        CommandManager.CmdInst.StopAutoTuning();
                        MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_RECOMMENDED_MOTOR_SPEED"));
                    }
                    else
                    {
                        if (InfoCallbackFunc != null) InfoCallbackFunc(AutoTuningParameters);
                    }
                    autoTuneTimer.Stop();
                    btnStart.Enabled = true;
                    btnStop.Enabled = false;
                }
                else
                {
                    btnRotateUp.Enabled = true;
                    btnRotateDown.Enabled = true;
                    btnStop2.Enabled = false;
                }
                if (StatusCallbackFunc != null) StatusCallbackFunc(false);
            }
        }

        /// <summary>
        /// Sends a position move from either rotate button. It checks speed, acc/dec, distance and
        /// dwell in that order and shows the first failure. Repeat count and one-way come from
        /// their own controls.
        /// </summary>
        private void btnRotateUpDown_Click(object sender, EventArgs e)
        {
            var distance = (uint)0;
            var motorSpeed = (ushort)0;
            var repeatTimes = (ushort)0;
            var accDecTime = (ushort)0;
            var dwellTime = (ushort)0;

            // This path parses only and does not check the yellow marking, so a speed of 150 is
            // accepted here.
            if (!ushort.TryParse(motorSpeedTextBox.Text, out motorSpeed))
            {
                MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_INVALID_SPEED"));
            }
            else if (!ushort.TryParse(accDecTimeTextBox.Text, out accDecTime))
            {
                MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_INVALID_ACC_DEC_TIME"));
            }
            else if (!uint.TryParse(distanceTextBox.Text, out distance))
            {
                MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_INVALID_DISTANCE"));
            }
            else if (!ushort.TryParse(dwellTimeTextBox.Text, out dwellTime))
            {
                MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_INVALID_DWELL_TIME"));
            }
            else
            {
                // An empty or invalid repeat box, such as "70000", is reset to "0" and sent as
                // zero repeats.
                if (!ushort.TryParse(repeatTextBox.Text, out repeatTimes))
                {
                    repeatTextBox.Text = "0";
                    repeatTimes = 0;
                }
                _posCmdHdr.RotationSpeed = motorSpeed;
                _posCmdHdr.AccTime = accDecTime;
                _posCmdHdr.Distance = distance;
                _posCmdHdr.DwellTime = dwellTime;
                _posCmdHdr.RepeatTimes = repeatTimes;
                _posCmdHdr.IsOneWayRepeat = chkOneWayRepeat.Checked;

               var ret = CommandManager.CmdInst.ExecuteMotionCmd(_posCmdHdr,
                                                                 (sender as Button).Name.Contains("Up") ? MotionState.ROTATE_UP : MotionState.ROTATE_DOWN, 
                                                                 true);

               // Only a successful send disables the rotate buttons and starts positionTimer; a
               // failure leaves the buttons as they were.
               if (ret != ErrorCode.SUCCESS)
               {
                   MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_FAIL"));
               }
               else
               {
                   btnRotateUp.Enabled = false;
                   btnRotateDown.Enabled = false;
                   btnStop2.Enabled = true;
                   positionTimer.Start();
                   if (StatusCallbackFunc != null)
                       StatusCallbackFunc(true);
               }
            }
        }

        /// <summary>
        /// Does nothing when the device lacks servo-on support. Otherwise it fetches the POSITION
        /// handler and sends SERVO_ON or SERVO_OFF, but only when the auto-tuning-mode setting is
        /// true. Code that sets Checked also reaches this handler.
        /// </summary>
        private void chkServoOn_CheckedChanged(object sender, EventArgs e)
        {
            if (!(bool)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_SON_SUPPORTED))
                return;

            _posCmdHdr = CommandManager.CmdInst.GetUniqueCmdHandler(UniqueCommandType.POSITION);
            if ((sender as CheckBox).Checked)
            {
                // The rotate buttons are enabled only when connected; checking the box while
                // offline leaves them unchanged.
                if (PageManager.GetInst().IsConnected())
                {
                    this.Cursor = Cursors.WaitCursor;
                    if((bool)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_AUTO_TUNING_MODE))
                        CommandManager.CmdInst.ExecuteMotionCmd(_posCmdHdr, MotionState.SERVO_ON, true);
                    else Console.WriteLine("UC position SERVO_ON no needed");
                    this.Cursor = Cursors.Default;
                    btnRotateUp.Enabled = true;
                    btnRotateDown.Enabled = true;
                }
            }
            else
            {
                if (PageManager.GetInst().IsConnected())
                {
                    this.Cursor = Cursors.WaitCursor;
                    if ((bool)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_AUTO_TUNING_MODE))
                        CommandManager.CmdInst.ExecuteMotionCmd(_posCmdHdr, MotionState.SERVO_OFF, true);
                    else Console.WriteLine("UC position SERVO_OFF no needed");
                    positionTimer.Stop();
                    this.Cursor = Cursors.Default;
                }
                // Unchecking always disables the rotate and stop buttons and reports false,
                // whether or not a device is connected.
                btnRotateUp.Enabled = false;
                btnRotateDown.Enabled = false;
                btnStop2.Enabled = false;
                if (StatusCallbackFunc != null)
                    StatusCallbackFunc(false);
            }
        }

        /// <summary>
        /// Marks out-of-range speed and acc/dec values, and btnStart_Click refuses boxes marked
        /// yellow. Empty text leaves the colours unchanged.
        /// </summary>
        private void Content_TextChanged(object sender, EventArgs e)
        {
            var textbox = sender as TextBox;
            string testValue = textbox.Text;
            if (!string.Equals(testValue, string.Empty))
            {
                int value = 0;
                if (int.TryParse(testValue, out value))
                {
                    // Speed 150 or acc/dec 250 turns the box yellow with red text; speed 200 or
                    // acc/dec 200 is accepted.
                    if ((textbox == motorSpeedTextBox && value < 200) ||
                       (textbox == accDecTimeTextBox && value > 200))
                    {
                        textbox.BackColor = Color.Yellow;
                        textbox.ForeColor = Color.Red;
                    }
                    else
                    {
                        textbox.BackColor = SystemColors.Window;
                        textbox.ForeColor = SystemColors.WindowText;
                    }
                }
                else
                {
                    // Text that does not parse as an int, such as a value past its range, turns
                    // the background yellow but leaves the text colour as it was.
                    textbox.BackColor = Color.Yellow;
                }
            }
        }

        /// <summary>
        /// Reloads the texts that the designer set from resources under the same keys.
        /// </summary>
        public override void RefreshLanguage()
        {
            base.RefreshLanguage();

            lblSettlingTime.Text = m_comResMgr.GetString("lblSettlingTime.Text");
            // The combo items are replaced in place, so the selected index and the value passed to
            // StartAutoTuning stay the same.
            cbSystemType.Items[0] = m_comResMgr.GetString("cbSystemType.Items");
            cbSystemType.Items[1] = m_comResMgr.GetString("cbSystemType.Items1");
        }

        /// <summary>
        /// Blanks the settling-time text shown by positionTimer_Tick.
        /// </summary>
        public void ResetSettlingTime()
        {
            lblSTValue.Text = string.Empty;
        }

        /// <summary>
        /// Shared by the distance, dwell, speed and acc/dec boxes. Digits and control keys such as
        /// Backspace go through, and every other key is dropped, so minus signs and decimal points
        /// cannot be typed.
        /// </summary>
        private void textBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (Char.IsDigit(e.KeyChar) || Char.IsControl(e.KeyChar))
                e.Handled = false;
            else
                e.Handled = true;
        }

        private void chkGearInvalid_CheckedChanged(object sender, EventArgs e)
        {
            // Checked sends E_GEAR_OFF and unchecked sends E_GEAR_ON, each time through a freshly
            // fetched POSITION handler.
            CommandManager.CmdInst.ExecuteMotionCmd(CommandManager.CmdInst.GetUniqueCmdHandler(UniqueCommandType.POSITION),
                                                    chkGearInvalid.Checked ? MotionState.E_GEAR_OFF : MotionState.E_GEAR_ON,
                                                    true);
        }

        // Apply the elec gear invalid setting again when enabled
        private void PositionModeEnabledChanged(object sender, EventArgs e)
        {
            // Only a checked gear box is re-sent. An unchecked box sends nothing, so E_GEAR_ON is
            // not repeated.
            if (this.Enabled)
            {
                if (chkGearInvalid.Checked)
                    CommandManager.CmdInst.ExecuteMotionCmd(CommandManager.CmdInst.GetUniqueCmdHandler(UniqueCommandType.POSITION), 
                                                            MotionState.E_GEAR_OFF, 
                                                            true);
            }
            else if(!this.Enabled && chkServoOn.Checked) 
            {
                // Clearing the box runs chkServoOn_CheckedChanged, which may send SERVO_OFF, stops
                // positionTimer and reports false.
                chkServoOn.Checked = false;
            }

        }
    }
}
