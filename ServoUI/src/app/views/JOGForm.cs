/*
 * Drives a servo's jog mode from a WinForms page. The Enabled state of groupBox1 is the switch:
 * the constructor, Notify (connection and HSC-mode changes) and the EnabledChanged handler keep
 * the drive's jog mode in step with it, and each publishes TYPE_JOG_MODE through InfoCenter.
 * Pressing an arrow button, or an LButton/RButton key event, starts a rotation, and releasing it
 * sends STOP; button_lock makes each start or stop one step. Edits to the speed and ramp-time
 * boxes go to the drive on Validated. Closing the form while connected leaves jog mode.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ServoUI.Properties;
using ServoUI.app.models;
using ServoAPI;
using ServoAPI.app.models;
using ServoUI.app;
using ServoAPI.app;

namespace ServoUI.app.views
{
    /// <summary>
    /// Jog page. Jog mode follows groupBox1.Enabled through EnabledJOGChanged.
    /// </summary>
    public class JOGForm : BaseForm
    {
        /// <summary>
        /// Only START is tested in RotateButton_Action, so any other value acts as STOP.
        /// </summary>
        private enum Rotation { START = 0, STOP }
        private Label label1;
        private TextBox motorSpeedTextBox;
        private Label label2;
        private Label label3;
        private TextBox accDecTimeTextBox;
        private Label label4;
        private CheckBox SrvForceOnCheckBox;
        private Button upButton;
        private Button downButton;
        private Label label5;
        private Label label6;
        private GroupBox groupBox1;
        private IContainer components = null;

        /// <summary>
        /// Both properties parse on every read and throw FormatException unless their box holds an
        /// integer.
        /// </summary>
        private int _speed { get { return int.Parse(motorSpeedTextBox.Text); } }
        private int _accDecTime
        {
            get
            {
                return int.Parse(accDecTimeTextBox.Text);
            }
        }
        /// <summary>
        /// Held by RotateButton_Action so the button Enabled changes and the JogRotate command for
        /// one press or release happen as one unit.
        /// </summary>
        private object button_lock = new object();

        /// <summary>
        /// The base form is given PageType.JOG. The connection and HSC-mode states decide whether
        /// the page opens with jog active or disabled.
        /// </summary>
        public JOGForm(IMainWindow parent)
            : base(parent, PageType.JOG)
        {
            InitializeComponent();

            // groupBox1 starts enabled, so setting it true raises no EnabledChanged, and EnableJOG
            // is called here directly. Setting it false does raise EnabledChanged, which runs
            // DisableJOG.
            if (PageManager.GetInst().IsConnected() && !InfoCenter.GetInst().GetInfoStatus(NotificationInfoType.TYPE_HSC_MODE_ENABLED))
            {
                groupBox1.Enabled = true;
                // The result is handled the same way as in EnabledJOGChanged.
                var result = EnableJOG();
                // ERROR_SERVO_ON_FIRST leaves the jog-mode flag as it was. Any other failure
                // clears it.
                if (result == ErrorCode.SUCCESS)
                {
                    InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_JOG_MODE, true);
                }
                else if(result != ErrorCode.ERROR_SERVO_ON_FIRST)
                {
                    InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_JOG_MODE, false);
                }
            }
            else
            {
                groupBox1.Enabled = false;
            }
        }

        /// <summary>
        /// The drive command is sent first. Only on SUCCESS are both arrow buttons enabled and the
        /// boxes filled with the values the drive returned.
        /// </summary>
        private ErrorCode EnableJOG()
        {
            int speed = 0;
            int accDecTime = 0;
            // The drive fills speed and ramp time through the ref arguments. On any result other
            // than SUCCESS the boxes keep their old text.
            var err = (ErrorCode)CommandManager.CmdInst.EnableJOG(ref speed, ref accDecTime);
            // Any drive code other than SUCCESS is passed up as plain ERROR.
            if (err != ErrorCode.SUCCESS)
                return ErrorCode.ERROR;

            // By this point the drive command has already been sent. An exception while updating
            // the controls is logged to the console and reported as ERROR.
            try
            {
                //允许旋转
                upButton.Enabled = true;
                downButton.Enabled = true;
                // The decimal text written here, for example 300 giving "300", is what the
                // Validated handlers parse back.
                motorSpeedTextBox.Text = Convert.ToString(speed);
                accDecTimeTextBox.Text = Convert.ToString(accDecTime);
            }
            catch
            {
                System.Console.WriteLine("EnableJOG Exception");
                return ErrorCode.ERROR;
            }

            return ErrorCode.SUCCESS;
        }

        /// <summary>
        /// Sends the disable command for the JOG page and, if a restore is pending, shows a wait
        /// indicator around it. The jog-mode flag is then cleared whatever the command did.
        /// </summary>
        private void DisableJOG()
        {
            bool needWaitInProg = CommandManager.CmdInst.IsJogRestoreNeeded();
            // The wait indicator is shown only while a restore is pending. It sits at a third of
            // Left+Right, e.g. 0 and 600 give x=200.
            if (needWaitInProg)
                PageManager.GetInst().StartWaitInProgress(new Point((Left + Right) / 3, (Top + Bottom) / 2));

            // The disable call sits between Start and Stop so the indicator covers its whole run.
            // The indicator's y is the midpoint of Top and Bottom, so 0 and 400 give 200.
            CommandManager.CmdInst.DisableJOG(PageType.JOG);

            if (needWaitInProg)
                PageManager.GetInst().StopWaitInProgress();

            // DisableJOG's return value is not read, so the flag is cleared in every case.
            InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_JOG_MODE, false);
        }
        
        /// <summary>
        /// Shared by both arrow buttons. Only the left mouse button starts a rotation.
        /// </summary>
        private void RotateButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // A press is ignored while either button is disabled, that is while a rotation is
                // running.
                if (upButton.Enabled && downButton.Enabled)
                {
                    RotateButton_Action(Rotation.START, sender);
                }
            }
        }

        /// <summary>
        /// Shared by both arrow buttons. A left release stops the rotation whether or not its press
        /// started one.
        /// </summary>
        private void RotateButton_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                RotateButton_Action(Rotation.STOP, sender);
            }
        }

        private void RotateButton_Action(Rotation action, object sender)
        {
            // START disables the opposite button so only one direction can run until STOP. Name
            // "upButton" rotates CW, and any other name rotates CCW.
            lock (button_lock)
            {
                if (action == Rotation.START)
                {
                    // The match is case-sensitive. "downButton" has no "up" in it, so it takes the
                    // else branch.
                    if ((sender as Button).Name.Contains("up"))
                    {
                        downButton.Enabled = false;
                        // The pressed button itself stays enabled. Because the opposite button is
                        // disabled, the guard in RotateButton_MouseDown rejects further presses
                        // until STOP.
                        CommandManager.CmdInst.JogRotate(ServoAPI.app.models.DataStructure.MotionState.ROTATE_UP);
                    }
                    else
                    {
                        upButton.Enabled = false;
                        CommandManager.CmdInst.JogRotate(ServoAPI.app.models.DataStructure.MotionState.ROTATE_DOWN);
                    }
                }
                else
                {
                    // STOP is always sent, even if nothing started, and then both buttons are
                    // re-enabled.
                    CommandManager.CmdInst.JogRotate(ServoAPI.app.models.DataStructure.MotionState.STOP);
                    upButton.Enabled = true;
                    downButton.Enabled = true;
                }
            }
        }

        private void SrvForceOnCheckBox_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// DisableJOG runs only while connected. When disconnected, closing sends no drive command.
        /// </summary>
        private void JOGForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (PageManager.GetInst().IsConnected())
                DisableJOG();
        }

        /// <summary>
        /// This sends the jog info only if the other box also holds an integer. The same holds the
        /// other way round below.
        /// </summary>
        private void motorSpeedTextBox_Validated(object sender, EventArgs e)
        {
            int speed = 0;
            int accDecTime = 0;
            // TryParse fails on empty text, decimals and values outside the int range. For
            // example, "12.5" shows the invalid-speed message and sends nothing.
            if (!int.TryParse(motorSpeedTextBox.Text, out speed))
                MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_INVALID_SPEED"));
            else if (int.TryParse(accDecTimeTextBox.Text, out accDecTime))
                CommandManager.CmdInst.SetJogInfo(speed, accDecTime);
        }

        private void accDecTimeTextBox_Validated(object sender, EventArgs e)
        {
            int speed = 0;
            int accDecTime = 0;
            // A valid time with an invalid speed sends nothing and shows no message here. The
            // speed box shows its own message on its own Validated.
            if (!int.TryParse(accDecTimeTextBox.Text, out accDecTime))
                MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_INVALID_ACC_DEC_TIME"));
            else if (int.TryParse(motorSpeedTextBox.Text, out speed))
                CommandManager.CmdInst.SetJogInfo(speed, accDecTime);
        }

        /// <summary>
        /// Notification types other than the three handled here are ignored.
        /// </summary>
        public override void Notify(object sender, NotifyInfo info)
        {
            if (info.Type == NotificationInfoType.TYPE_CONNECTION)
            {
                if ((bool)info.Data == false)
                {
                    // Through EnabledJOGChanged, this runs DisableJOG and clears the jog-mode
                    // flag.
                    groupBox1.Enabled = false;
                }
                else
                {
                    // Any change of Enabled here also switches jog mode through EnabledJOGChanged.
                    groupBox1.Enabled = InfoCenter.GetInst().GetInfoStatus(NotificationInfoType.TYPE_HSC_MODE_ENABLED) ? false : true;
                }
            }
            else if (info.Type == NotificationInfoType.TYPE_HSC_MODE_ENABLED)
            {
                // An HSC change only re-enables the controls while the disconnected setting is
                // false.
                if (!(bool)(InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_DISCONNECTED)))
                {
                    // HSC mode turning on disables the box and leaves jog mode. HSC mode turning
                    // off re-enters jog mode.
                    groupBox1.Enabled = !(bool)info.Data;
                }
                else
                {
                    groupBox1.Enabled = false;
                }
            }
            else if (info.Type == NotificationInfoType.TYPE_FORCE_CLOSE)
            {
                // Close raises FormClosing, so JOGForm_FormClosing leaves jog mode if still
                // connected.
                Close();
            }
        }

        public override void RefreshLanguage()
        {
            // label2, label4, the text boxes and the buttons are not listed, so they are not
            // passed to the base refresh.
            List<object> ctrinfo_list = new List<object>() {this, label1, label3, label5, label6, SrvForceOnCheckBox};
            List<Control> ctrl_list = new List<Control> { this };
            RefreshLanguage(ctrinfo_list, ctrl_list);
        }

        public override void ControlMouseClick(object sender, MouseEventArgs e)
        {
            base.ControlMouseClick(sender, e);
            upButton.Focus();
        }

        private void JOGForm_KeyDown(object sender, KeyEventArgs e)
        {
            // LButton and RButton are the mouse-button key codes. Other keys do nothing.
            if (e.KeyCode == Keys.RButton || e.KeyCode == Keys.LButton)
            {
                Button button = (e.KeyCode == Keys.LButton)? upButton : downButton;

                if (upButton.Enabled && downButton.Enabled)
                {
                    // Unlike a mouse press, this disables the pressed button too, so both stay
                    // disabled until KeyUp. LButton maps to up and RButton to down.
                    button.Enabled = false;
                    RotateButton_Action(Rotation.START, button);
                }
            }
        }

        private void JOGForm_KeyUp(object sender, KeyEventArgs e)
        {
            // Writes a console trace on every KeyUp, whatever the key.
            System.Console.WriteLine("KeyUp");
            if (e.KeyCode == Keys.RButton || e.KeyCode == Keys.LButton)
            {
                Button button = (e.KeyCode == Keys.LButton) ? upButton : downButton;

                // Unlike KeyDown, no Enabled check is made here, so each matching KeyUp sends
                // STOP. STOP then re-enables both buttons.
                button.Enabled = true;
                RotateButton_Action(Rotation.STOP, button);
            }
        }
        /// <summary>
        /// Runs on every change of groupBox1.Enabled: true enables jog and false disables it.
        /// </summary>
        private void EnabledJOGChanged(object sender, EventArgs e)
        {
            // The handler is wired only to groupBox1.EnabledChanged, so the type check passes for
            // that box alone.
            if (sender is GroupBox)
            {
                if ((sender as GroupBox).Enabled)
                {
                    // SUCCESS sets the jog-mode flag. ERROR_SERVO_ON_FIRST leaves it alone. Any
                    // other result clears it.
                    var result = EnableJOG();
                    if (result == ErrorCode.SUCCESS)
                        InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_JOG_MODE, true);
                    else if (result != ErrorCode.ERROR_SERVO_ON_FIRST)
                        InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_JOG_MODE, false);
                }
                else
                {
                    DisableJOG();
                }

            }
        }

        /// <summary>
        /// Disposes the designer container if one exists, then lets the base form release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Must run before the constructor reads groupBox1 or PageManager state, because every
        /// control field is null until here. Layout and text come from resources. The Validated,
        /// mouse, EnabledChanged, FormClosing and key handlers wired here carry all of the page's
        /// behavior.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(JOGForm));
            this.label1 = new Label();
            this.motorSpeedTextBox = new TextBox();
            this.label2 = new Label();
            this.label3 = new Label();
            this.accDecTimeTextBox = new TextBox();
            this.label4 = new Label();
            this.SrvForceOnCheckBox = new CheckBox();
            this.downButton = new Button();
            this.upButton = new Button();
            this.label5 = new Label();
            this.label6 = new Label();
            this.groupBox1 = new GroupBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // motorSpeedTextBox
            // 
            resources.ApplyResources(this.motorSpeedTextBox, "motorSpeedTextBox");
            this.motorSpeedTextBox.Name = "motorSpeedTextBox";
            this.motorSpeedTextBox.Validated += new EventHandler(this.motorSpeedTextBox_Validated);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // accDecTimeTextBox
            // 
            resources.ApplyResources(this.accDecTimeTextBox, "accDecTimeTextBox");
            this.accDecTimeTextBox.Name = "accDecTimeTextBox";
            this.accDecTimeTextBox.Validated += new EventHandler(this.accDecTimeTextBox_Validated);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // SrvForceOnCheckBox
            // 
            resources.ApplyResources(this.SrvForceOnCheckBox, "SrvForceOnCheckBox");
            this.SrvForceOnCheckBox.Name = "SrvForceOnCheckBox";
            this.SrvForceOnCheckBox.UseVisualStyleBackColor = true;
            this.SrvForceOnCheckBox.CheckedChanged += new EventHandler(this.SrvForceOnCheckBox_CheckedChanged);
            // 
            // downButton
            // 
            resources.ApplyResources(this.downButton, "downButton");
            this.downButton.Image = Resources.JOG_Down;
            this.downButton.Name = "downButton";
            this.downButton.UseVisualStyleBackColor = true;
            this.downButton.MouseDown += new MouseEventHandler(this.RotateButton_MouseDown);
            this.downButton.MouseUp += new MouseEventHandler(this.RotateButton_MouseUp);
            // 
            // upButton
            // 
            resources.ApplyResources(this.upButton, "upButton");
            this.upButton.Image = Resources.JOG_Up;
            this.upButton.Name = "upButton";
            this.upButton.UseVisualStyleBackColor = true;
            this.upButton.MouseDown += new MouseEventHandler(this.RotateButton_MouseDown);
            this.upButton.MouseUp += new MouseEventHandler(this.RotateButton_MouseUp);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.motorSpeedTextBox);
            this.groupBox1.Controls.Add(this.downButton);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.upButton);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.SrvForceOnCheckBox);
            this.groupBox1.Controls.Add(this.accDecTimeTextBox);
            this.groupBox1.Controls.Add(this.label4);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            this.groupBox1.MouseClick += new MouseEventHandler(this.ControlMouseClick);
            this.groupBox1.EnabledChanged += new EventHandler(this.EnabledJOGChanged);
            // 
            // JOGForm
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.groupBox1);
            this.MaximizeBox = false;
            this.Name = "JOGForm";
            this.FormClosing += new FormClosingEventHandler(this.JOGForm_FormClosing);
            this.KeyDown += new KeyEventHandler(this.JOGForm_KeyDown);
            this.KeyUp += new KeyEventHandler(this.JOGForm_KeyUp);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
