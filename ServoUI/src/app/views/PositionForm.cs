/*
 * Runs position moves of the servo drive from one page. When the drive is connected and high-speed
 * capture is not enabled, the constructor switches the drive into position mode and fills the
 * speed and ramp boxes from it. A direction click parses the inputs into the shared command
 * packet, sends it, and starts a thread that polls in-position once a second. Pause, stop and
 * abort send further commands with the same packet and set m_currentState, which that thread reads
 * to decide whether to keep polling, wait or exit. Notifications about the connection, high-speed
 * capture and the product release or re-enable position mode and the controls. Closing the form
 * releases position mode and aborts the thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using ServoAPI;
using static ServoAPI.app.models.DataStructure;

using ServoUI.app.views;
using static ServoUI.CommandManager;

namespace ServoUI.app.views
{
    public class PositionForm : BaseForm
    {
        private Label label4;
        private TextBox accDecTimeTextBox;
        private Label label3;
        private Label label2;
        private TextBox motorSpeedTextBox;
        private Label label1;
        private Label label5;
        private TextBox distanceTextBox;
        private Label label6;
        private Button upButton;
        private Button downButton;
        private GroupBox settingsGroupBox;
        private Button pauseButton;
        private Button stopButton;
        private Button forceStopButton;
        private CheckBox chkElectronicGear;
        private GroupBox operateGroupBox;
        private GroupBox repeatGroupBox;
        private Label label8;
        private NumericUpDown repeatTimesNUD;
        private Label label7;
        private Label label9;
        private NumericUpDown dwellTimeNUD;
        private CheckBox cbRepeatTime;
        private CheckBox chkServoOn;
        private CheckBox chkOneWayRepeat;
        private IContainer components = null;

        /// <summary>
        /// Reads the checkbox directly, so the drive is only told about a change by the
        /// CheckedChanged handler, or by Notify when it sends the gear state again.
        /// </summary>
        private bool _isElectronicGearValid {
            get { return chkElectronicGear.Checked; }
        }
        private bool _isServoOn {
            get { return chkServoOn.Checked; }
        }
        private bool _isOneWayRepeat {
            get { return chkOneWayRepeat.Checked; }
        }
        /// <summary>
        /// Null until position mode is enabled or the handler is fetched on the first direction
        /// click. It is written by the UI thread and, for SettlingTime, by the polling thread.
        /// </summary>
        private UniqueCmdDataPacketBuilder _posCmdHdr = null;
        /// <summary>
        /// The direction of the last started move. Resume sends it again instead of asking which
        /// button was pressed.
        /// </summary>
        private MotionState _currentDirection = MotionState.ROTATE_UP;
        /// <summary>
        /// The page's own state of the move (not a drive command).
        /// </summary>
        private enum MoveState { STATE_IDLE, STATE_RUNNING, MOVE_PAUSE, MOVE_STOP, MOVE_ABORT }
        /// <summary>
        /// Written on the UI thread by the button handlers and read once a second by
        /// checkMotionState. RUNNING means poll, PAUSE means wait, and STOP or ABORT means exit the
        /// loop.
        /// </summary>
        private MoveState m_currentState = MoveState.STATE_IDLE;
        /// <summary>
        /// Each successful direction click replaces this with a new thread, so only the latest one
        /// can be aborted in FormClosing. IsBackground keeps its default of false, so this is a
        /// foreground thread.
        /// </summary>
        private Thread m_CheckStateThread = null;
        private Action ResetToDefault;

        public PositionForm(IMainWindow parent)
            : base(parent, PageType.POSITION)
        {
            InitializeComponent();
            // The delegate exists so the polling thread can run reset() on the UI thread through
            // Invoke. Touching controls directly from that thread raises a cross-thread error.
            ResetToDefault = this.reset;    // define delegate that have CrossThread issue

            // reset() enables the checkbox again when the servo-on setting is supported, so it
            // stays disabled only on the disconnected or high-speed path.
            chkServoOn.Enabled = false; // 關閉不讓使用者操作
            // 設定參數(旋轉法)
            if (PageManager.GetInst().IsConnected() &&
                !InfoCenter.GetInst().GetInfoStatus(NotificationInfoType.TYPE_HSC_MODE_ENABLED))
            {
                int speed = 0;
                int time = 0;
                // The drive's current speed and ramp time come back through the ref arguments and
                // are used to fill the text boxes.
                _posCmdHdr = CmdInst.EnablePositionMode(ref speed, ref time);
                // Marking position mode active here is what later lets FormClosing know it must
                // disable it again.
                InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_POSITION_MODE, true, PageType.NONE);
                motorSpeedTextBox.Text = Convert.ToString(speed);
                accDecTimeTextBox.Text = Convert.ToString(time);
                // Leaves the page idle: settings and direction buttons enabled, and pause, stop
                // and abort disabled until a move starts.
                reset();
            }
            else
            {
                // With no connection, or with high-speed capture enabled, every input group stays
                // disabled until Notify reports a reconnect or the end of high-speed mode.
                settingsGroupBox.Enabled = false;
                operateGroupBox.Enabled = false;
                cbRepeatTime.Enabled = false;
                repeatGroupBox.Enabled = false;
            }
            if (TargetDriveModel == DriveProductModel.HCP)
                chkElectronicGear.Visible = false;
            else
                chkElectronicGear.Visible = true;
        }

        // 方向按鈕(上,動)
        private void directionButton_Click(object sender, System.EventArgs e)
        {
            // This checks the running flag TYPE_HSC_MODE, not the TYPE_HSC_MODE_ENABLED flag the
            // constructor checks. The message is a fixed English string, not taken from the
            // language pack.
            if (InfoCenter.GetInst().GetInfoStatus(NotificationInfoType.TYPE_HSC_MODE)) 
            {
                MessageBox.Show("Ignore! High Speed Mode is Running");
                return;
            }

            UInt32 pulse = 0;
            UInt16 speed=0, time=0, cycleTime=0, stopTime=0;
            // Each field must parse as an unsigned integer. Empty, negative or oversized input
            // shows a message, and nothing is sent.
            if (!UInt16.TryParse(motorSpeedTextBox.Text, out speed))
            {
                MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_INVALID_SPEED"));
                return;
            }
            if (!UInt16.TryParse(accDecTimeTextBox.Text, out time))
            {
                MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_INVALID_ACC_DEC_TIME"));
                return;
            }
            // The distance is parsed as UInt32, so "70000" is rejected as a speed (UInt16 tops out
            // at 65535) but is accepted as a distance.
            if (!UInt32.TryParse(distanceTextBox.Text,out pulse))
            {
                MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_INVALID_DISTANCE"));
                return;
            }
            if (cbRepeatTime.Checked)
            {
                // The repeat count is capped at 9999 by the control, so the conversion to UInt16
                // cannot overflow. When repeat is unchecked, both the count and the dwell time
                // stay 0.
                cycleTime = Convert.ToUInt16(repeatTimesNUD.Value);
                // The dwell time is entered in seconds and sent in milliseconds, for example 2.5 s
                // becomes 2500. The control's maximum of 50 gives 50000, which still fits in
                // UInt16 (the limit is 65535).
                stopTime = (UInt16)(Convert.ToDouble(dwellTimeNUD.Value) * 1000);
            }

            // The handler is fetched here when the constructor skipped enabling position mode, for
            // example because the form opened while disconnected.
            if (_posCmdHdr == null) _posCmdHdr = CmdInst.GetUniqueCmdHandler(UniqueCommandType.POSITION);
            // Every field of the shared packet is overwritten on each start. Values from an
            // earlier move do not leak through, except SettlingTime, which only the polling thread
            // sets.
            _posCmdHdr.RotationSpeed = speed;
            _posCmdHdr.AccTime = time;
            _posCmdHdr.Distance = pulse;
            _posCmdHdr.RepeatTimes = cycleTime;
            _posCmdHdr.DwellTime = stopTime;
            // The one-way flag is sent even when repeat is unchecked, in which case the repeat
            // count goes out as 0.
            _posCmdHdr.IsOneWayRepeat = _isOneWayRepeat;
            // The direction comes from the control name, and only "upButton" contains "up".
            // Renaming either button changes the direction it sends.
            _currentDirection = (sender as Button).Name.Contains("up") ? MotionState.ROTATE_UP : MotionState.ROTATE_DOWN;

            // On failure nothing changes: the state stays as it was, no thread starts and the
            // direction buttons stay enabled.
            if(CmdInst.ExecuteMotionCmd(_posCmdHdr, _currentDirection) != ErrorCode.SUCCESS)
            {
                MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_FAIL"));
                return;
            }
            else
            {
                // The state must be RUNNING before the thread starts, or the thread would find an
                // idle state on its first pass and keep sleeping.
                m_currentState = MoveState.STATE_RUNNING;

                m_CheckStateThread = new Thread(this.checkMotionState);
                m_CheckStateThread.Name = "checkMotionState";
                m_CheckStateThread.Start();

                // While a move runs, only pause, stop and abort stay enabled.
                settingsGroupBox.Enabled = false;
                chkServoOn.Enabled = false;
                upButton.Enabled = false;
                downButton.Enabled = false;
                stopButton.Enabled = true;
                pauseButton.Enabled = true;
                forceStopButton.Enabled = true;
                cbRepeatTime.Enabled = false;
                repeatGroupBox.Enabled = false;
            }
        }

        // 執行/暫停按鈕
        private void pauseButton_Click(object sender, System.EventArgs e)
        {
            if (InfoCenter.GetInst().GetInfoStatus(NotificationInfoType.TYPE_HSC_MODE))
            {
                MessageBox.Show("Ignore! High Speed Mode is ON");
                return;
            }

            // 暫停
            if (pauseButton.Text.Equals(m_comResMgr.GetString("pauseButton.Text")))
            {
                // The mode is chosen by comparing the button text with the resource pause text.
                // Any other text, such as the resume string, means resume.
                if (CmdInst.ExecuteMotionCmd(_posCmdHdr, MotionState.PAUSE) != ErrorCode.SUCCESS)
                {
                    MessageBox.Show( PageManager.GetInst().GetMultiLanguageString("STRING_FAIL") );
                    return;
                }
                else
                {
                    // In MOVE_PAUSE the polling thread neither polls nor exits. It just sleeps a
                    // second at a time until the state changes.
                    m_currentState = MoveState.MOVE_PAUSE;
                    pauseButton.Text = PageManager.GetInst().GetMultiLanguageString("STRING_RESUME");
                }
            }
            // 執行
            else
            {
                // Resume resends the packet exactly as the last start built it. Settings typed
                // since then are not copied in, because only directionButton_Click writes them.
                if (CmdInst.ExecuteMotionCmd(_posCmdHdr, _currentDirection) != ErrorCode.SUCCESS)
                {
                    MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_FAIL"));
                    return;
                }
                else
                {
                    // Back to RUNNING, so the polling thread takes up the in-position check again
                    // on its next pass.
                    m_currentState = MoveState.STATE_RUNNING;
                    pauseButton.Text = m_comResMgr.GetString("pauseButton.Text");
                }
            }
        }

        // 停止按鈕
        private void stopButton_Click(object sender, System.EventArgs e)
        {
            if (InfoCenter.GetInst().GetInfoStatus(NotificationInfoType.TYPE_HSC_MODE))
            {
                MessageBox.Show("Ignore! High Speed Mode is ON");
                return;
            }

            // reset() runs before the STOP command and its result is not checked, so the controls
            // return to idle whatever the drive answers.
            reset();
            // Setting the state to MOVE_STOP makes the polling thread leave its loop on its next
            // pass, which happens within about one second.
            m_currentState = MoveState.MOVE_STOP;
            // Stop, pause and abort are enabled only after a successful start, so _posCmdHdr is
            // already set whenever this runs.
            CmdInst.ExecuteMotionCmd(_posCmdHdr, MotionState.STOP);
        }

        // 強制停止按鈕
        private void forceStopButton_Click(object sender, System.EventArgs e)
        {
            if (InfoCenter.GetInst().GetInfoStatus(NotificationInfoType.TYPE_HSC_MODE))
            {
                MessageBox.Show("Ignore! High Speed Mode is ON");
                return;
            }

            reset();
            // MOVE_ABORT ends the polling loop the same way MOVE_STOP does.
            m_currentState = MoveState.MOVE_ABORT;
            CmdInst.ExecuteMotionCmd(_posCmdHdr, MotionState.FORCE_STOP);
            // Unchecking servo-on fires chkServoOn_CheckedChanged, which sends SERVO_OFF when
            // servo-on is supported.
            chkServoOn.Checked = false; // disable SON
        }

        private void PositionForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Position mode is released only when this page had marked it active and the
            // connection is still up.
            if (PageManager.GetInst().IsConnected() && 
                InfoCenter.GetInst().GetInfoStatus(NotificationInfoType.TYPE_POSITION_MODE))
            {
                CmdInst.DisablePositionMode( PageType.POSITION);
                InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_POSITION_MODE, false, PageType.NONE);
            }

            // Aborting the thread stops it from calling Invoke on a form that is closing, also
            // after a disconnect, when it would otherwise poll forever.
            if (m_CheckStateThread != null && m_CheckStateThread.IsAlive)
                m_CheckStateThread.Abort();
        }

        public override void Notify(object sender, NotifyInfo info)
        {
            if (info.Type == NotificationInfoType.TYPE_CONNECTION)
            {
                if (!(bool)info.Data) // 斷線
                {
                    settingsGroupBox.Enabled = false;
                    operateGroupBox.Enabled = false;
                    cbRepeatTime.Enabled = false;
                    repeatGroupBox.Enabled = false;
                    chkServoOn.Enabled = false;

                    // This fires chkServoOn_CheckedChanged, which sends SERVO_OFF only if
                    // IsConnected still reports true at this point.
                    chkServoOn.Checked = false;
                    CmdInst.DisablePositionMode(PageType.POSITION);
                    InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_POSITION_MODE, false, PageType.NONE);
                }
                else // 連線
                {
                    // On reconnect, position mode is taken back only while high-speed capture is
                    // not enabled. Otherwise the page waits for the TYPE_HSC_MODE_ENABLED
                    // notification.
                    if (!InfoCenter.GetInst().GetInfoStatus(NotificationInfoType.TYPE_HSC_MODE_ENABLED))
                    {
                        reset();
                        // This overload fills no speed or ramp values, so the text boxes keep what
                        // they showed before the disconnect.
                        _posCmdHdr = CmdInst.EnablePositionMode(PageType.POSITION);
                        InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_POSITION_MODE, true, PageType.NONE);
                        // After reconnecting, the electronic gear state is sent again so the drive
                        // matches the checkbox.
                        if (_isElectronicGearValid)
                            CmdInst.ExecuteMotionCmd(_posCmdHdr, MotionState.E_GEAR_ON);
                        else
                            CmdInst.ExecuteMotionCmd(_posCmdHdr, MotionState.E_GEAR_OFF);
                    }
                }
            }
            else if (info.Type == NotificationInfoType.TYPE_FORCE_CLOSE)
            {
                // Close raises FormClosing, which releases position mode and aborts any polling
                // thread.
                Close();
            }
            else if (info.Type == NotificationInfoType.TYPE_HSC_MODE_ENABLED)
            {
                // While disconnected, the high-speed flag changes nothing here. The reconnect
                // branch handles the state instead.
                if (PageManager.GetInst().IsConnected())
                {
                    settingsGroupBox.Enabled = !(bool)info.Data;
                    cbRepeatTime.Enabled = !(bool)info.Data;
                    repeatGroupBox.Enabled = !(bool)info.Data;
                    chkServoOn.Enabled = !(bool)info.Data;

                    // HighSpeed Mode ON 取消高速週期
                    if ((bool)info.Data)
                    {   
                        // High-speed capture takes over the drive, so servo-on is cleared and
                        // position mode is released until capture ends.
                        chkServoOn.Checked = false;
                        // The operate group is only disabled here. When capture ends, reset()
                        // re-enables it according to servo-on.
                        operateGroupBox.Enabled = false;

                        CmdInst.DisablePositionMode(PageType.POSITION);
                        InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_POSITION_MODE, false, PageType.NONE);
                    }
                    // HighSpeed Mode OFF 啟用高速週期
                    else
                    {
                        _posCmdHdr = CmdInst.EnablePositionMode(PageType.POSITION);
                        InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_POSITION_MODE, true, PageType.NONE);
                        // Only E_GEAR_ON is sent here. An unchecked gear sends nothing, unlike the
                        // reconnect branch, which also sends E_GEAR_OFF.
                        if (_isElectronicGearValid)
                            CmdInst.ExecuteMotionCmd(_posCmdHdr, MotionState.E_GEAR_ON);
                        // When capture ends, the gear and servo-on choices are sent again before
                        // the controls are re-enabled.
                        if (_isServoOn)
                            CmdInst.ExecuteMotionCmd(_posCmdHdr, MotionState.SERVO_ON);
                        reset();
                    }
                }
            }
            else if (info.Type == NotificationInfoType.TYPE_PRODUCT_CHANGED)
            {
                // HCP drives hide the electronic gear option. The same check runs again when the
                // product changes.
                if (TargetDriveModel == DriveProductModel.HCP)
                    chkElectronicGear.Visible = false;
                else
                    chkElectronicGear.Visible = true;
            }
        }
        
        /// <summary>
        /// Called directly on the UI thread and, through ResetToDefault and Invoke, from the
        /// polling thread once the drive is in position.
        /// </summary>
        private void reset()
        {
            settingsGroupBox.Enabled = true;
            // The setting is unboxed straight to bool, so it must hold a boxed bool. A null or
            // other type throws here.
            if ((bool)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_SON_SUPPORTED)) 
            {
                chkServoOn.Enabled = true;
                // When servo-on is supported, moves are allowed only while servo-on is checked.
                // Without that support, the operate group is always enabled.
                operateGroupBox.Enabled = chkServoOn.Checked;
            }
            else 
            {
                chkServoOn.Enabled = false;
                operateGroupBox.Enabled = true;
            }
            upButton.Enabled = true;
            downButton.Enabled = true;
            pauseButton.Enabled = false;
            stopButton.Enabled = false;
            forceStopButton.Enabled = false;
            // Restoring the resource text makes the next pause click be taken as pause, not
            // resume.
            pauseButton.Text = m_comResMgr.GetString("pauseButton.Text");
            cbRepeatTime.Enabled = true;
            // Keeps the repeat group in step with its checkbox, as cbRepeatTime_CheckedChanged
            // does.
            repeatGroupBox.Enabled = cbRepeatTime.Checked;
        }

        /// <summary>
        /// Polls once a second on a background thread until the drive reports in-position, or until
        /// Stop or Abort changes m_currentState.
        /// </summary>
        private void checkMotionState()
        {
            while(true)
            {
                // Any state other than RUNNING, STOP or ABORT, such as a pause, falls through to
                // the one-second sleep without polling.
                if (m_currentState == MoveState.STATE_RUNNING)
                {
                    // While high-speed capture runs, the drive is not polled. The move is still
                    // treated as running, and the loop checks again every second.
                    if (InfoCenter.GetInst().GetInfoStatus(NotificationInfoType.TYPE_HSC_MODE))
                    {
                        Thread.Sleep(1000);
                        continue;
                    }

                    bool inPosition = false;
                    UInt16 settlingTime = 0;
                    // Both values come back through the ref arguments. settlingTime is only used
                    // when inPosition is true.
                    PageManager.GetInst().GetPositionModeData(ref inPosition, ref settlingTime);
                    
                    if (inPosition)
                    {
                        Console.WriteLine("position mode settlingtime= " + settlingTime.ToString());
                        // The settling time is kept on the shared packet, which the UI thread also
                        // uses for its commands.
                        _posCmdHdr.SettlingTime = settlingTime;

                        // Invoke blocks this thread until reset() has run on the UI thread. Only
                        // after that is position mode reset and the loop ended.
                        this.Invoke(ResetToDefault);    // cannot suddenly change form element attributes -> CrossThread problem
                        // Runs on this thread after the UI reset has finished. The break then ends
                        // the thread, so one move resets position mode once.
                        CmdInst.ResetPositionMode();
                        break;
                    }
                }
                else if (m_currentState == MoveState.MOVE_STOP ||
                         m_currentState == MoveState.MOVE_ABORT)
                    break;
                // Sleeping at the end of each pass sets the one-second polling rate and the delay
                // before Stop or Abort is noticed.
                Thread.Sleep(1000);
            }
        }

        private void cbRepeatTime_CheckedChanged(object sender, EventArgs e)
        {
            // Enables the repeat group exactly when the checkbox is checked.
            if ((sender as CheckBox).Checked)
                repeatGroupBox.Enabled = true;
            else
                repeatGroupBox.Enabled = false;
        }

        // This function will be called when Form Language changed.
        public override void RefreshLanguage()
        {
            // Controls listed here get their text reloaded when the language changes. Controls in
            // noNeedUpdateElement are skipped.
            List<object> orderList = new List<object>{
               this,                  
               cbRepeatTime,          
               downButton,            
               chkElectronicGear,     
               forceStopButton,       
               label1,                
               label3,                
               label5,                
               label7,                
               label8,                
               pauseButton,           
               settingsGroupBox,      
               stopButton,            
               upButton,
               chkOneWayRepeat
            };

            List<System.Windows.Forms.Control> noNeedUpdateElement = new List<Control>{
                this
            };

            // The base method reloads the texts of orderList and skips the controls in
            // noNeedUpdateElement.
            RefreshLanguage(orderList, noNeedUpdateElement);
        }

        public override void ControlMouseClick(object sender, MouseEventArgs e)
        {
            base.ControlMouseClick(sender, e);
        }

        /// <summary>
        /// Also fired by code that clears Checked, in abort, disconnect and high-speed start. The
        /// same checks then decide whether SERVO_OFF is sent.
        /// </summary>
        private void chkServoOn_CheckedChanged(object sender, EventArgs e)
        {
            // Without servo-on support, or without a connection, the box can change but the
            // operate group is left alone.
            if (!(bool)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_SON_SUPPORTED))
                return;

            if (!PageManager.GetInst().IsConnected())
                return;
            // _posCmdHdr is null when the form opened without a connection, so no enable command
            // can be sent until one exists.
            if (_posCmdHdr != null) CmdInst.ExecuteMotionCmd(_posCmdHdr, _isServoOn ? MotionState.SERVO_ON : MotionState.SERVO_OFF);
            // Direction buttons are reachable only while servo-on is checked, matching the rule in
            // reset().
            operateGroupBox.Enabled = _isServoOn;
        }

        private void chkElectronicGear_CheckedChanged(object sender, EventArgs e)
        {
            // Gear changes made while disconnected are not sent now. Notify sends the checkbox
            // state again after reconnecting.
            if (!PageManager.GetInst().IsConnected())
                return;
            // This sends the command even when _posCmdHdr is null, because only the connection
            // state is checked.
            CmdInst.ExecuteMotionCmd(_posCmdHdr, _isElectronicGearValid ? MotionState.E_GEAR_ON : MotionState.E_GEAR_OFF);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Both direction buttons share directionButton_Click. The dwell time
        /// ranges from 0 to 50 s in 0.5 s steps, and the repeat count from 0 to 9999, which are the
        /// limits the conversions in directionButton_Click rely on.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PositionForm));
            this.label4 = new Label();
            this.accDecTimeTextBox = new TextBox();
            this.label3 = new Label();
            this.label2 = new Label();
            this.motorSpeedTextBox = new TextBox();
            this.label1 = new Label();
            this.label5 = new Label();
            this.distanceTextBox = new TextBox();
            this.label6 = new Label();
            this.upButton = new Button();
            this.downButton = new Button();
            this.settingsGroupBox = new GroupBox();
            this.chkElectronicGear = new CheckBox();
            this.pauseButton = new Button();
            this.stopButton = new Button();
            this.forceStopButton = new Button();
            this.operateGroupBox = new GroupBox();
            this.repeatGroupBox = new GroupBox();
            this.chkOneWayRepeat = new CheckBox();
            this.label9 = new Label();
            this.dwellTimeNUD = new NumericUpDown();
            this.label8 = new Label();
            this.repeatTimesNUD = new NumericUpDown();
            this.label7 = new Label();
            this.cbRepeatTime = new CheckBox();
            this.chkServoOn = new CheckBox();
            this.settingsGroupBox.SuspendLayout();
            this.operateGroupBox.SuspendLayout();
            this.repeatGroupBox.SuspendLayout();
            ((ISupportInitialize)(this.dwellTimeNUD)).BeginInit();
            ((ISupportInitialize)(this.repeatTimesNUD)).BeginInit();
            this.SuspendLayout();
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // accDecTimeTextBox
            // 
            resources.ApplyResources(this.accDecTimeTextBox, "accDecTimeTextBox");
            this.accDecTimeTextBox.Name = "accDecTimeTextBox";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // motorSpeedTextBox
            // 
            resources.ApplyResources(this.motorSpeedTextBox, "motorSpeedTextBox");
            this.motorSpeedTextBox.Name = "motorSpeedTextBox";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // distanceTextBox
            // 
            resources.ApplyResources(this.distanceTextBox, "distanceTextBox");
            this.distanceTextBox.Name = "distanceTextBox";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // upButton
            // 
            resources.ApplyResources(this.upButton, "upButton");
            this.upButton.Name = "upButton";
            this.upButton.UseVisualStyleBackColor = true;
            this.upButton.Click += new EventHandler(this.directionButton_Click);
            // 
            // downButton
            // 
            resources.ApplyResources(this.downButton, "downButton");
            this.downButton.Name = "downButton";
            this.downButton.UseVisualStyleBackColor = true;
            this.downButton.Click += new EventHandler(this.directionButton_Click);
            // 
            // settingsGroupBox
            // 
            resources.ApplyResources(this.settingsGroupBox, "settingsGroupBox");
            this.settingsGroupBox.Controls.Add(this.chkElectronicGear);
            this.settingsGroupBox.Controls.Add(this.label6);
            this.settingsGroupBox.Controls.Add(this.label5);
            this.settingsGroupBox.Controls.Add(this.label4);
            this.settingsGroupBox.Controls.Add(this.distanceTextBox);
            this.settingsGroupBox.Controls.Add(this.label2);
            this.settingsGroupBox.Controls.Add(this.label3);
            this.settingsGroupBox.Controls.Add(this.label1);
            this.settingsGroupBox.Controls.Add(this.accDecTimeTextBox);
            this.settingsGroupBox.Controls.Add(this.motorSpeedTextBox);
            this.settingsGroupBox.Name = "settingsGroupBox";
            this.settingsGroupBox.TabStop = false;
            this.settingsGroupBox.MouseClick += new MouseEventHandler(this.ControlMouseClick);
            // 
            // chkElectronicGear
            // 
            resources.ApplyResources(this.chkElectronicGear, "chkElectronicGear");
            this.chkElectronicGear.Name = "chkElectronicGear";
            this.chkElectronicGear.UseVisualStyleBackColor = true;
            this.chkElectronicGear.CheckedChanged += new EventHandler(this.chkElectronicGear_CheckedChanged);
            // 
            // pauseButton
            // 
            resources.ApplyResources(this.pauseButton, "pauseButton");
            this.pauseButton.Name = "pauseButton";
            this.pauseButton.UseVisualStyleBackColor = true;
            this.pauseButton.Click += new EventHandler(this.pauseButton_Click);
            // 
            // stopButton
            // 
            resources.ApplyResources(this.stopButton, "stopButton");
            this.stopButton.Name = "stopButton";
            this.stopButton.UseVisualStyleBackColor = true;
            this.stopButton.Click += new EventHandler(this.stopButton_Click);
            // 
            // forceStopButton
            // 
            resources.ApplyResources(this.forceStopButton, "forceStopButton");
            this.forceStopButton.Name = "forceStopButton";
            this.forceStopButton.UseVisualStyleBackColor = true;
            this.forceStopButton.Click += new EventHandler(this.forceStopButton_Click);
            // 
            // operateGroupBox
            // 
            resources.ApplyResources(this.operateGroupBox, "operateGroupBox");
            this.operateGroupBox.Controls.Add(this.pauseButton);
            this.operateGroupBox.Controls.Add(this.upButton);
            this.operateGroupBox.Controls.Add(this.stopButton);
            this.operateGroupBox.Controls.Add(this.downButton);
            this.operateGroupBox.Controls.Add(this.forceStopButton);
            this.operateGroupBox.Name = "operateGroupBox";
            this.operateGroupBox.TabStop = false;
            this.operateGroupBox.MouseClick += new MouseEventHandler(this.ControlMouseClick);
            // 
            // repeatGroupBox
            // 
            resources.ApplyResources(this.repeatGroupBox, "repeatGroupBox");
            this.repeatGroupBox.Controls.Add(this.chkOneWayRepeat);
            this.repeatGroupBox.Controls.Add(this.label9);
            this.repeatGroupBox.Controls.Add(this.dwellTimeNUD);
            this.repeatGroupBox.Controls.Add(this.label8);
            this.repeatGroupBox.Controls.Add(this.repeatTimesNUD);
            this.repeatGroupBox.Controls.Add(this.label7);
            this.repeatGroupBox.Name = "repeatGroupBox";
            this.repeatGroupBox.TabStop = false;
            this.repeatGroupBox.MouseClick += new MouseEventHandler(this.ControlMouseClick);
            // 
            // chkOneWayRepeat
            // 
            resources.ApplyResources(this.chkOneWayRepeat, "chkOneWayRepeat");
            this.chkOneWayRepeat.Name = "chkOneWayRepeat";
            this.chkOneWayRepeat.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // dwellTimeNUD
            // 
            resources.ApplyResources(this.dwellTimeNUD, "dwellTimeNUD");
            this.dwellTimeNUD.DecimalPlaces = 1;
            this.dwellTimeNUD.Increment = 0.5m;
            this.dwellTimeNUD.Maximum = 50m;
            this.dwellTimeNUD.Name = "dwellTimeNUD";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // repeatTimesNUD
            // 
            resources.ApplyResources(this.repeatTimesNUD, "repeatTimesNUD");
            this.repeatTimesNUD.Maximum = 9999m;
            this.repeatTimesNUD.Name = "repeatTimesNUD";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // cbRepeatTime
            // 
            resources.ApplyResources(this.cbRepeatTime, "cbRepeatTime");
            this.cbRepeatTime.Name = "cbRepeatTime";
            this.cbRepeatTime.UseVisualStyleBackColor = true;
            this.cbRepeatTime.CheckedChanged += new EventHandler(this.cbRepeatTime_CheckedChanged);
            // 
            // chkServoOn
            // 
            resources.ApplyResources(this.chkServoOn, "chkServoOn");
            this.chkServoOn.Name = "chkServoOn";
            this.chkServoOn.UseVisualStyleBackColor = true;
            this.chkServoOn.CheckedChanged += new EventHandler(this.chkServoOn_CheckedChanged);
            // 
            // PositionForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.chkServoOn);
            this.Controls.Add(this.cbRepeatTime);
            this.Controls.Add(this.repeatGroupBox);
            this.Controls.Add(this.settingsGroupBox);
            this.Controls.Add(this.operateGroupBox);
            this.MaximizeBox = false;
            this.Name = "PositionForm";
            this.FormClosing += new FormClosingEventHandler(this.PositionForm_FormClosing);
            this.settingsGroupBox.ResumeLayout(false);
            this.settingsGroupBox.PerformLayout();
            this.operateGroupBox.ResumeLayout(false);
            this.repeatGroupBox.ResumeLayout(false);
            this.repeatGroupBox.PerformLayout();
            ((ISupportInitialize)(this.dwellTimeNUD)).EndInit();
            ((ISupportInitialize)(this.repeatTimesNUD)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
