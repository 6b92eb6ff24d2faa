/*
 * Runs a servo test page in one of two modes, chosen by radio buttons. Jog moves only while a
 * direction button is held down. Position runs a parameterised move, and a background thread polls
 * until the move finishes. Initialize must run first: it reads the drive's jog settings, which
 * gate later jog-setting sends and let ResetSettings restore them. The servo button toggles the
 * drive on and off for the current mode. Leaving the mode, disabling the page or going offline all
 * route through that toggle or reset the layout. _currentPositionState is shared between the UI
 * handlers and the polling thread and decides when polling ends.
 */
using static ServoUI.CommandManager;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using ServoAPI;
using static ServoAPI.app.models.DataStructure;
using ServoUI.Properties;

namespace ServoUI.app.views
{
    public partial class UC_TestMode : UserControl
    {
        internal enum TestModeType { JOG, POSITION }
        /// <summary>
        /// Tells JogRotate whether to start a move in a given direction or to stop.
        /// </summary>
        enum Rotation { START, STOP }

        /// <summary>
        /// Decides which enable and disable commands the servo button sends. It is switched only in
        /// PositionRadioButton_CheckedChanged, after any servo-off has run.
        /// </summary>
        private TestModeType _currentType = TestModeType.JOG;
        /// <summary>
        /// Flipped at the very end of btnServoOn_Click. An early return on invalid jog values
        /// leaves it unchanged.
        /// </summary>
        private bool _isServoOn = false;
        /// <summary>
        /// The drive's jog settings as read once by Initialize. IsSet blocks a second Initialize,
        /// enables ResetSettings and allows jog settings to be sent from tbParameters_Validated.
        /// </summary>
        private JOGRelatedInfo _orgSettings;
        /// <summary>
        /// Serializes jog start and stop commands so a stop cannot interleave with a start.
        /// </summary>
        private object _jogLock = new object();
        private bool _isSettingsChanged = true;
        /// <summary>
        /// Last accepted integer for each of the two jog boxes. It stays empty until Initialize
        /// succeeds, and tbParameters_Validated treats an empty map as not yet initialised.
        /// </summary>
        private Dictionary<TextBox, int> _parameterValue = new Dictionary<TextBox, int>();
        /// <summary>
        /// Holds only the most recent polling thread, because each rotate click creates a new one.
        /// </summary>
        private Thread _checkPositionStateThread;
        /// <summary>
        /// Written by the UI handlers and read by checkMotionState. DISTINVALID keeps the thread
        /// polling the drive, while STOP or NONE make it exit.
        /// </summary>
        private PositionState _currentPositionState = PositionState.NONE;
        /// <summary>
        /// The page's own state of position mode (not a drive command): off, servo on and idle,
        /// moving, stopped.
        /// </summary>
        private enum PositionState { NONE, HOLD, DISTINVALID, STOP }
        /// <summary>
        /// Command handle for position mode. It is null while the servo is off, set by
        /// EnablePositionMode at servo on or lazily at rotate, and cleared again at servo off.
        /// </summary>
        private UniqueCmdDataPacketBuilder _posCmdHdr = null;
        /// <summary>
        /// Resource manager keyed on the runtime type, used by RefreshLanguage.
        /// </summary>
        private System.ComponentModel.ComponentResourceManager _comResMgr;
        
        #region General Functions
        
        public UC_TestMode()
        {
            InitializeComponent();
            // Leaves the settings unread so that the first Initialize goes on to query the drive.
            _orgSettings.IsSet = false;
            _comResMgr = new System.ComponentModel.ComponentResourceManager(this.GetType());
        }

        /// <summary>
        /// Resets every control to the servo-off jog layout, then reads speed, acceleration time,
        /// deceleration time and S-curve from the drive. Only speed and acceleration time are
        /// shown, in the two boxes. On failure IsSet stays false, so a later call can retry. The
        /// Add calls therefore run at most once and never meet a duplicate key.
        /// </summary>
        public ErrorCode Initialize()
        {
            if (_orgSettings.IsSet) return ErrorCode.SCOPE_ALREADY_INITIALIZED;
            
            _isServoOn = false;
            btnServoOn.Visible = true;
            btnServoOn.Image = Resources.Settings_NotConnect_48;
            btnJogRotateUp.Visible = true;
            btnJogRotateUp.Enabled = false;
            btnJogRotateDown.Visible = true;
            btnJogRotateDown.Enabled = false;
            PositionGroupBox.Enabled = false;
            btnPositionRotateDown.Visible = false;
            btnPositionRotateDown.Enabled = false;
            btnPositionRotateUp.Visible = false;
            btnPositionRotateUp.Enabled = false;
            btnPositionStop.Visible = false;
            btnPositionStop.Enabled = false;
            // Runs before the boxes are filled, so any text applied from resources is then
            // replaced by the values read from the drive.
            this.RefreshLanguage(this);
            if(ServiceAPI.GetInst().GetJogPositionInfo(ref _orgSettings.Speed, ref _orgSettings.AccTime, ref _orgSettings.DecTime, ref _orgSettings.SCurve))
            {
                _orgSettings.IsSet = true;
                tbMotorSpeed.Text = _orgSettings.Speed.ToString();
                tbAccDecTime.Text = _orgSettings.AccTime.ToString();
                _parameterValue.Add(tbMotorSpeed, _orgSettings.Speed);
                _parameterValue.Add(tbAccDecTime, _orgSettings.AccTime);

                return ErrorCode.SUCCESS;
            }
            else
            {
                return ErrorCode.SCOPE_INITIALIZATION_FAILED;
            }
            
        }
        
        public bool SaveCurrentSettings()
        {
            return true;
        }

        /// <summary>
        /// Writes back the four values read by Initialize, but only if they were read. It returns
        /// true either way.
        /// </summary>
        public bool ResetSettings()
        {
            if (_orgSettings.IsSet)
            {
                ServiceAPI.GetInst().SetParameterValue(MotionParameterType.SPEED, _orgSettings.Speed);
                ServiceAPI.GetInst().SetParameterValue(MotionParameterType.ACCTIME, _orgSettings.AccTime);
                ServiceAPI.GetInst().SetParameterValue(MotionParameterType.DECTIME, _orgSettings.DecTime);
                ServiceAPI.GetInst().SetParameterValue(MotionParameterType.SCURVE, _orgSettings.SCurve);
            }
            return true;
        }
        #endregion

        #region RadioButton Functions
        private void PositionRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Turning the servo off here, before _currentType changes, makes the disable command
            // match the mode being left. For example, going from Jog to Position sends DisableJOG,
            // not DisablePositionMode.
            if (_isServoOn) btnServoOn_Click(sender, null);
            // Only this radio button is wired to the handler, but it fires on both check and
            // uncheck. Selecting Jog therefore reaches the else branch.
            if ((sender as RadioButton).Checked)
            {
                _currentType = TestModeType.POSITION;
                PositionGroupBox.Enabled = true;
                btnPositionRotateUp.Visible = true;
                btnPositionRotateDown.Visible = true;
                btnPositionStop.Visible = true;
                btnJogRotateUp.Visible = false;
                btnJogRotateDown.Visible = false;
            }
            else
            {
                _currentType = TestModeType.JOG;
                PositionGroupBox.Enabled = false;
                btnPositionRotateUp.Visible = false;
                btnPositionRotateDown.Visible = false;
                btnPositionStop.Visible = false;
                btnJogRotateUp.Visible = true;
                btnJogRotateDown.Visible = true;
            }
        }

        #endregion

        #region Control Button Functions
        private void btnServoOn_Click(object sender, EventArgs e)
        {
            // Servo off: locks every move button and, in position mode, sends ACTIVE before
            // disabling position mode.
            if (_isServoOn)
            {
                btnServoOn.Image = Resources.Settings_NotConnect_48;
                btnJogRotateUp.Enabled = false;
                btnJogRotateDown.Enabled = false;
                btnPositionRotateDown.Enabled = false;
                btnPositionRotateUp.Enabled = false;
                btnPositionStop.Enabled = false;
                if (_currentType == TestModeType.JOG)
                {
                    CmdInst.DisableJOG(PageType.SCOPE);
                }
                else
                {
                    CmdInst.ExecuteMotionCmd(_posCmdHdr, ServoAPI.app.models.DataStructure.MotionState.ACTIVE, true);
                    CmdInst.DisablePositionMode(PageType.SCOPE);
                    _posCmdHdr = null;
                    // NONE makes a running checkMotionState loop exit at its next check, within
                    // about 800 ms, without sending ACTIVE again.
                    _currentPositionState = PositionState.NONE;
                }
            }
            else
            {
                // An empty box or a value above 65535 is refused before anything changes; the key
                // filter only blocks non-digit characters.
                ushort speed = 0, accDecTime = 0;
                if (_currentType == TestModeType.JOG && !(UInt16.TryParse(tbMotorSpeed.Text, out speed) && UInt16.TryParse(tbAccDecTime.Text, out accDecTime)))
                {
                    MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_INVALID_VALUE"));
                    return;
                }
                // Position mode is not validated here; its five fields are parsed when a rotate
                // button is pressed.
                btnServoOn.Image = Resources.Settings_Connect_48;
                btnJogRotateUp.Enabled = true;
                btnJogRotateDown.Enabled = true;
                btnPositionRotateDown.Enabled = true;
                btnPositionRotateUp.Enabled = true;
                // Stop stays disabled until a move actually starts.
                btnPositionStop.Enabled = false;
                if (_currentType == TestModeType.JOG)
                {
                    CmdInst.EnableJOG();
                    // Sends the parsed values right after enabling jog, so the drive runs with the
                    // boxes' current contents.
                    CmdInst.SetJogInfo(speed, accDecTime);
                }
                else
                {
                    _posCmdHdr = CmdInst.EnablePositionMode(PageType.SCOPE);
                    // SERVO_ON goes first. E_GEAR_OFF follows only when chkGearInvalid is checked,
                    // mirroring what chkGearInvalid_CheckedChanged sends later.
                    CmdInst.ExecuteMotionCmd(_posCmdHdr, ServoAPI.app.models.DataStructure.MotionState.SERVO_ON, true);
                    if (chkGearInvalid.Checked) CmdInst.ExecuteMotionCmd(_posCmdHdr, ServoAPI.app.models.DataStructure.MotionState.E_GEAR_OFF, true);
                    // HOLD marks servo on and idle, ready for a rotate command.
                    _currentPositionState = PositionState.HOLD;
                }
            }
            _isServoOn = !_isServoOn;
        }

        private void btnPositionRotateUpDown_Click(object sender, EventArgs e)
        {
            ushort accTime, speed, repeatTimes, dwellTime;
            uint distance;
            // The distance is parsed as uint and the other four as ushort. Any empty or
            // out-of-range box, such as a repeat of 70000, shows the message and sends nothing.
            if (!(UInt16.TryParse(tbAccDecTime.Text, out accTime) && UInt16.TryParse(tbMotorSpeed.Text, out speed) && UInt32.TryParse(tbDistance.Text, out distance) &&
                UInt16.TryParse(tbRepeat.Text, out repeatTimes) && UInt16.TryParse(tbDwellTime.Text, out dwellTime)))
            {
                MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_INVALID_VALUE"));
                return;
            }
            _checkPositionStateThread = new Thread(this.checkMotionState);
            _checkPositionStateThread.Name = "checkMotionState";

            // The sender is identified by Name. Only the pressed direction stays enabled until the
            // move ends or Stop is pressed.
            if ((sender as Button).Name.Equals(btnPositionRotateUp.Name)) btnPositionRotateDown.Enabled = false; else btnPositionRotateUp.Enabled = false;
            btnPositionStop.Enabled = true;

            // The handle normally comes from servo on; this fallback covers a null handle.
            if (_posCmdHdr == null) _posCmdHdr = CmdInst.GetUniqueCmdHandler(ServoAPI.app.models.DataStructure.UniqueCommandType.POSITION);
            _posCmdHdr.AccTime = accTime;
            _posCmdHdr.RotationSpeed = speed;
            _posCmdHdr.Distance = distance;
            _posCmdHdr.RepeatTimes = repeatTimes;
            _posCmdHdr.IsOneWayRepeat = chkOneWayRepeat.Checked;
            _posCmdHdr.DwellTime = dwellTime;

            CmdInst.ExecuteMotionCmd(_posCmdHdr, (sender as Button).Name.Equals(btnPositionRotateUp.Name) ? 
                ServoAPI.app.models.DataStructure.MotionState.ROTATE_UP : ServoAPI.app.models.DataStructure.MotionState.ROTATE_DOWN, true);
            // Set before the thread starts, so its first check queries the drive. A leftover STOP
            // from an earlier move would otherwise end polling at once.
            _currentPositionState = PositionState.DISTINVALID;
            _checkPositionStateThread.Start();
        }

        /// <summary>
        /// Sending STOP and setting STOP lets the polling thread exit without sending ACTIVE. It is
        /// also called with null arguments from TerminatePositionThread.
        /// </summary>
        private void btnPositionStop_Click(object sender, EventArgs e)
        {
            CmdInst.ExecuteMotionCmd(_posCmdHdr, ServoAPI.app.models.DataStructure.MotionState.STOP, true);
            _currentPositionState = PositionState.STOP;
            btnPositionRotateUp.Enabled = true;
            btnPositionRotateDown.Enabled = true;
            btnPositionStop.Enabled = false;
        }

        /// <summary>
        /// Runs off the UI thread. Polls every 800 ms until the drive reports the move done, then
        /// sends ACTIVE (move bits cleared); it also exits when Stop or servo off set STOP or NONE.
        /// </summary>
        private void checkMotionState()
        {
            while(true)
            {
                // Only DISTINVALID queries the drive. Any other state, such as HOLD, just sleeps
                // and loops.
                if(_currentPositionState == PositionState.DISTINVALID)
                {
                    bool isOK = false;
                    // isOK is filled through the ref argument and becomes true once the move is
                    // reported done.
                    PageManager.GetInst().GetPositionModeData2(ref isOK);
                    if(isOK)
                    {
                        CmdInst.ExecuteMotionCmd(_posCmdHdr, ServoAPI.app.models.DataStructure.MotionState.ACTIVE, true);
                        break;
                    }
                }
                else if(_currentPositionState == PositionState.STOP ||
                        _currentPositionState == PositionState.NONE)
                {
                    break;
                }
                Thread.Sleep(800);
            }
            try
            {
                // Control properties must be set on the UI thread, so the button reset is
                // marshalled with Invoke. It runs after every exit from the loop, including exits
                // caused by Stop or servo off.
                this.Invoke((MethodInvoker)delegate
                {
                    btnPositionRotateUp.Enabled = true;
                    btnPositionRotateDown.Enabled = true;
                    btnPositionStop.Enabled = false;
                });
            }
            catch
            {
                Console.WriteLine("something wrong. (or form is closed)");
            }
        }

        public void TerminatePositionThread()
        {
            // Acts only when the latest polling thread is still running. It stops the move through
            // the Stop handler and does not wait for the thread to end.
            if (_checkPositionStateThread != null && _checkPositionStateThread.IsAlive)
            {
                btnPositionStop_Click(null, null);
            }
        }
        
        /// <summary>
        /// With START it sends the given direction. With STOP it sends STOP, and if the drive does
        /// not return SUCCESS it disables jog entirely.
        /// </summary>
        private void JogRotate(Rotation action, ServoAPI.app.models.DataStructure.MotionState direction)
        {
            lock(_jogLock)
            {
                if (action == Rotation.START)
                {
                    CmdInst.JogRotate(direction);
                }
                else
                {
                    if (CmdInst.JogRotate(ServoAPI.app.models.DataStructure.MotionState.STOP) != ErrorCode.SUCCESS)
                        CmdInst.DisableJOG(PageType.SCOPE);
                }
            }
        }
        
        /// <summary>
        /// The move runs only while the button is held down. The opposite direction is disabled so
        /// only one move runs, and mouse up re-enables it.
        /// </summary>
        private void btnJogRotateUpDown_MouseDown(object sender, MouseEventArgs e)
        {
            if ((sender as Button).Name.Equals(btnJogRotateUp.Name))
            {
                btnJogRotateDown.Enabled = false;
                JogRotate(Rotation.START, ServoAPI.app.models.DataStructure.MotionState.ROTATE_UP);
            }
            else
            {
                btnJogRotateUp.Enabled = false;
                JogRotate(Rotation.START, ServoAPI.app.models.DataStructure.MotionState.ROTATE_DOWN);
            }
        }

        private void btnJogRotateUpDown_MouseUp(object sender, MouseEventArgs e)
        {
            JogRotate(Rotation.STOP, ServoAPI.app.models.DataStructure.MotionState.STOP);
            if ((sender as Button).Name.Equals(btnJogRotateUp.Name))
            {
                btnJogRotateDown.Enabled = true;
            }
            else
            {
                btnJogRotateUp.Enabled = true;
            }
        }
        #endregion
        #region Delegate Functions
        private void tbParameters_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Digits and control keys such as Backspace pass through; every other key press is
            // discarded.
            if (Char.IsDigit(e.KeyChar) || Char.IsControl(e.KeyChar)) e.Handled = false;
            else e.Handled = true;
        }

        /// <summary>
        /// Resends the jog settings when the edited value differs from the stored one, which then
        /// takes it, or when it cannot be compared at all; nothing is sent before Initialize has
        /// read the settings (the boxes are still empty, and Mono validates every box when the
        /// scope closes) or while either box holds no number.
        /// </summary>
        private void tbParameters_Validated(object sender, EventArgs e)
        {
            TextBox ctrl = sender as TextBox;
            int val = 0;
            // Only the speed and accDecTime boxes raise Validated, so the lookup always finds its
            // key once the map has been filled.
            if (_parameterValue.Count != 0 && int.TryParse(ctrl.Text, out val))
            {
                // For example, with 100 stored and 150 typed the setting counts as changed, 150 is
                // stored and SetJogInfo is sent. Validating 150 again sends nothing.
                if (val != _parameterValue[ctrl]) _isSettingsChanged = true;
                else _isSettingsChanged = false;
                _parameterValue[ctrl] = val;
            }
            else
            {
                _isSettingsChanged = true;
            }

            int speed = 0, accDecTime = 0;
            // Both boxes must parse, because the two values are always sent together. This happens
            // even while the servo is off.
            if(_isSettingsChanged && _orgSettings.IsSet && int.TryParse(tbMotorSpeed.Text, out speed) && int.TryParse(tbAccDecTime.Text, out accDecTime))
            {
                CmdInst.SetJogInfo(speed, accDecTime);
            }
        }
        #endregion

        /// <summary>
        /// Depth-first, children before parents, so controls inside PositionGroupBox are reached
        /// too. Resources are applied to the descendants of ctrl, not to ctrl itself, using the
        /// current UI culture.
        /// </summary>
        public void RefreshLanguage(Control ctrl)
        {
            foreach (Control control in ctrl.Controls)
            {
                RefreshLanguage(control);
                _comResMgr.ApplyResources(control, control.Name, System.Threading.Thread.CurrentThread.CurrentUICulture);
            }
        }

        /// <summary>
        /// On enable, it restores the layout for the current mode with the servo-off image. On
        /// disable, an active servo is switched off first so the drive is not left running.
        /// </summary>
        private void UC_TestMode_EnabledChanged(object sender, EventArgs e)
        {
            if(this.Enabled)
            {
                btnServoOn.Enabled = true;
                btnServoOn.Image = Resources.Settings_NotConnect_48;
                if (_currentType == TestModeType.JOG)
                {
                    PositionGroupBox.Enabled = false;
                    btnPositionRotateUp.Visible = false;
                    btnPositionRotateDown.Visible = false;
                    btnPositionStop.Visible = false;
                    btnJogRotateUp.Visible = true;
                    btnJogRotateDown.Visible = true;
                }
                else
                {
                    PositionGroupBox.Enabled = true;
                    btnPositionRotateUp.Visible = true;
                    btnPositionRotateDown.Visible = true;
                    btnPositionStop.Visible = true;
                    btnJogRotateUp.Visible = false;
                    btnJogRotateDown.Visible = false;
                }
            }
            else
            {
                if (_isServoOn) btnServoOn_Click(null, null);
            }
        }
        
        /// <summary>
        /// Resets flags and layout without sending any drive command. _isServoOn is cleared first,
        /// so the radio change below does not send any disable commands.
        /// </summary>
        public void SetDisplayOffline()
        {
            _isServoOn = false;
            btnServoOn.Visible = true;
            btnServoOn.Image = Resources.Settings_NotConnect_48;
            // If Position was checked, this unchecks it and runs
            // PositionRadioButton_CheckedChanged's jog branch.
            JogRadioButton.Checked = true;
            btnJogRotateUp.Visible = true;
            btnJogRotateUp.Enabled = false;
            btnJogRotateDown.Visible = true;
            btnJogRotateDown.Enabled = false;
            PositionGroupBox.Enabled = false;
            btnPositionRotateDown.Visible = false;
            btnPositionRotateDown.Enabled = false;
            btnPositionRotateUp.Visible = false;
            btnPositionRotateUp.Enabled = false;
            btnPositionStop.Visible = false;
            btnPositionStop.Enabled = false;
        }

        /// <summary>
        /// Applies a change to the gear option at once, and only while in position mode.
        /// </summary>
        private void chkGearInvalid_CheckedChanged(object sender, EventArgs e)
        {
            if (_currentType == TestModeType.POSITION)
            {
                CmdInst.ExecuteMotionCmd(_posCmdHdr, chkGearInvalid.Checked ? 
                    ServoAPI.app.models.DataStructure.MotionState.E_GEAR_OFF : ServoAPI.app.models.DataStructure.MotionState.E_GEAR_ON, true);
            }
        }
    }
}
