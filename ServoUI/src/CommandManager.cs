/*
 * Sends servo motion commands (jog, position mode, the device timeout flag and auto-tuning) by
 * keeping one packet builder per command type in a static dictionary and writing that builder's
 * control words to the device. Each public method fetches or creates its builder through
 * GetUniqueCmdHandler, then calls ExecuteMotionCmd, which updates the builder's control flag and
 * sends the packet. GlobalValues.HighSpeedCommStop chooses between the ServiceAPI call and the
 * high-speed interface write. When enabling jog or position mode succeeds, the timeout flag is
 * also turned on. Disabling turns the flag off and drops the cached builder, so the next enable
 * starts from a new builder.
 */
using ServoAPI;
using ServoAPI.app.models;
using static ServoAPI.app.models.DataStructure;
using ServoAPI.app.views;
using ServoUI.app.views;
using System;
using System.Collections.Generic;


namespace ServoUI
{
    /// <summary>
    /// This is a task-orient class to handle most of motion commands (defined in Function Sheet).
    /// Each method has its own name as its function, and handles all the specific tasks like 
    /// timeout flag, HighSpeedCommStop condition and commandHandler's initialization.
    /// </summary>
    class CommandManager
    {        
        /// <summary>
        /// The three properties here and CommandParameter return the same static device service,
        /// each seen through a different interface; callers pick the view that has the call they
        /// need.
        /// </summary>
        public IConfiguration CommandConfig { get { return _deviceService; } }
        public IHighSpeedCommunication CommandHsc { get { return _deviceService; } }
        public DeviceService CommandAll { get { return _deviceService; } }

 
        /// <summary>
        /// The instance is created lazily on first access. The builder cache and device service are
        /// static, so they are shared whatever instance is used.
        /// </summary>
        public static CommandManager CmdInst
        {            
            get
            {
                if (_commandMgr == null)
                {
                    _commandMgr = new CommandManager();
                }
                return _commandMgr;
            }
        }

        /// <summary>
        /// Returns the cached builder for the type, creating one if the type is not yet cached. A
        /// POSITION builder is also rebuilt when the servo-on support setting no longer matches its
        /// SUPSON bit. For example, if the setting turns true while the cached builder's flag lacks
        /// bit 512, that builder is replaced by a new one whose flag starts at 512, and any
        /// distance or speed it held is lost.
        /// </summary>
        public UniqueCmdDataPacketBuilder GetUniqueCmdHandler(UniqueCommandType cmdType)
        {
            bool srvofSupport = (bool)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_SON_SUPPORTED);
            if (_uniqueCmdHandler.ContainsKey(cmdType))
            {
                // Only POSITION builders carry the SUPSON bit, so only they are checked against
                // the current setting.
                if ((cmdType == UniqueCommandType.POSITION)
                    && (_uniqueCmdHandler[cmdType].IsServoOnSupported != srvofSupport))
                {
                    _uniqueCmdHandler.Remove(cmdType);
                    _uniqueCmdHandler.Add(cmdType, InitCmdHandler(cmdType, srvofSupport));
                }
            }
            else
            {
                // The support setting is passed for every type, but the constructor uses it only
                // for POSITION.
                _uniqueCmdHandler.Add(cmdType, InitCmdHandler(cmdType, srvofSupport));
            }
            return _uniqueCmdHandler[cmdType];
        }

        /// <summary>
        /// Does nothing if no builder is cached for the type. The next GetUniqueCmdHandler call
        /// then builds a fresh one.
        /// </summary>
        public void RemoveUniqueCmdHandler(UniqueCommandType cmdType)
        {
            if (_uniqueCmdHandler.ContainsKey(cmdType))
            {
                _uniqueCmdHandler.Remove(cmdType);
            }
        }

        /// <summary>
        /// Always returns a new builder and does not touch the cache; GetUniqueCmdHandler is what
        /// stores it.
        /// </summary>
        public UniqueCmdDataPacketBuilder InitCmdHandler(UniqueCommandType cmdType, bool isServoOnSupported = false)
        {
            return new UniqueCmdDataPacketBuilder(cmdType, isServoOnSupported);
        }

        /// <summary>
        /// Updates the handler's control flag for the action and, when immediately is true, sends
        /// the packet. It returns ERROR for a null handler. With immediately false only the
        /// flag changes and SUCCESS is returned.
        /// </summary>
        public ErrorCode ExecuteMotionCmd(UniqueCmdDataPacketBuilder cmdHandler, MotionState action, bool immediately=true)
        {
            if (cmdHandler == null)
            {
                Console.WriteLine("handler is null");
                return ErrorCode.ERROR;
            }

            // Stays SUCCESS when immediately is false, because nothing is sent in that case.
            ErrorCode ret = ErrorCode.SUCCESS;
            bool controlFlagOnly = false;
            if (cmdHandler.UniqueCmdType == UniqueCommandType.JOG
                    && action != MotionState.INACTIVE)
            {
                // Reading IsSettingsChanged clears it, so the jog speed and acceleration are
                // pushed once per change. They are sent only for JOG actions other than INACTIVE.
                if (cmdHandler.IsSettingsChanged)
                {
                    // The jog speed and acceleration go through the same transport choice as the
                    // packet below: the ServiceAPI call when HighSpeedCommStop is set, the
                    // high-speed interface otherwise.
                    if (GlobalValues.HighSpeedCommStop)
                        ServiceAPI.GetInst().SetJOGParameterInfo((uint)cmdHandler.RotationSpeed, (uint)cmdHandler.AccTime);
                    else ServiceAPI.GetInst().SetHscJOGInfo((uint)cmdHandler.RotationSpeed, (uint)cmdHandler.AccTime);

                    // Marks that device jog parameters were overwritten, so DisableJOG writes the
                    // saved defaults back.
                    cmdHandler.IsJogNeedRestored = true;
                }                
            }
            else if (cmdHandler.UniqueCmdType == UniqueCommandType.POSITION)
            {
                // Setting new distance to position mode
                switch (action)
                {
                    case MotionState.ROTATE_UP:
                    case MotionState.ROTATE_DOWN:
                    case MotionState.RESUME:
                    case MotionState.PAUSE:
                        break;
                    // ACTIVE, INACTIVE and the servo-on and e-gear toggles send a one-word packet
                    // carrying only the control flag, so distance and speed are not resent.
                    default:
                        controlFlagOnly = true;
                        break;
                }
            }
            else if (cmdHandler.UniqueCmdType == UniqueCommandType.AUTO_TUNING)
            {
                controlFlagOnly = true;
            }

            // The flag is updated even when the packet is not sent, so a later send with
            // immediately true carries this action's bits.
            cmdHandler.UpdateControlFlag(action);

            if (immediately)
            {
                // AUTO_TUNING and most POSITION actions get the one-word control packet. Other
                // types get their full data packet, which is one word for JOG and TIMEOUT.
                ushort[] cmdDataPacket = cmdHandler.GetCmdDataPacket(controlFlagOnly);

                if (GlobalValues.HighSpeedCommStop)
                    ret = ServiceAPI.GetInst().SetJOGPositionInfo(cmdHandler.UniqueCmdType, cmdDataPacket);
                else ret = CommandHsc.WriteHscUniqueParameter(cmdHandler.UniqueCmdType, cmdDataPacket); 
            }
            return ret;
        }

        /// <summary>
        /// Reads the current jog values into the ref arguments and records them as the restore set
        /// before enabling jog. Setting RotationSpeed and AccTime marks the settings changed, but
        /// SetJOGDefaultInfo then clears that mark, so the ACTIVE send below does not push the same
        /// values back to the device.
        /// </summary>
        public ErrorCode EnableJOG(ref int refSpeed, ref int refAccTime)
        {
            int currSpeed = 0, currAccTime = 0;
            
            UniqueCmdDataPacketBuilder cmdHandler = GetUniqueCmdHandler(UniqueCommandType.JOG);
            // When the read fails, the builder keeps its old values and currSpeed stays 0, which
            // leads to the SCURVE write below.
            if (CommandParameter.GetJogPositionInfo(ref refSpeed, ref refAccTime, ref currSpeed, ref currAccTime))
            {                
                cmdHandler.RotationSpeed = (ushort)refSpeed;
                cmdHandler.AccTime = (ushort)refAccTime;

                // All four values read here become the restore set that RestoreJOGDefaultInfo
                // copies back when jog is disabled.
                cmdHandler.SetJOGDefaultInfo((ushort)refSpeed, (ushort)refAccTime, (ushort)currSpeed, (ushort)currAccTime);
            }

            if (currSpeed == 0)
                CommandParameter.SetParameterValue(MotionParameterType.SCURVE, 1);

            // The timeout flag is turned on only when the enable command was accepted.
            ErrorCode ret = ExecuteMotionCmd(cmdHandler, MotionState.ACTIVE);
            if (ret == ErrorCode.SUCCESS)
                SetTimeoutFlag(true, PageType.JOG);
            return ret;

        }

        // When Overall_Scope is displayed, JOG is enabled with previous values
        public ErrorCode EnableJOG()
        {
            // No parameters are read or stored, so the cached builder's current speed,
            // acceleration and restore set are used as they stand.
            UniqueCmdDataPacketBuilder cmdHandler = GetUniqueCmdHandler(UniqueCommandType.JOG);
            ErrorCode ret = ExecuteMotionCmd(cmdHandler, MotionState.ACTIVE);
            if (ret == ErrorCode.SUCCESS)
                SetTimeoutFlag(true, PageType.SCOPE);
            return ret;
        }

        /// <summary>
        /// Always returns SUCCESS, even if the disable command fails. The handler is dropped
        /// afterwards, so the next jog starts from a fresh handler without saved defaults.
        /// </summary>
        public ErrorCode DisableJOG(PageType pageID = PageType.JOG)
        {   
            // If no jog builder is cached, a fresh one is created here. Its restore set was never
            // recorded, so RestoreJOGDefaultInfo returns false and no parameters are written.
            UniqueCmdDataPacketBuilder cmdHandler = GetUniqueCmdHandler(UniqueCommandType.JOG);
            ExecuteMotionCmd(cmdHandler, MotionState.INACTIVE);

            // Restoring needs both a recorded restore set and a parameter push since then. Jog
            // values that were never sent to the device are not written back.
            if (cmdHandler.RestoreJOGDefaultInfo())
            {
                ServiceAPI.GetInst().SetParameterValue(MotionParameterType.SPEED, cmdHandler.RotationSpeed);
                ServiceAPI.GetInst().SetParameterValue(MotionParameterType.ACCTIME, cmdHandler.AccTime);
                ServiceAPI.GetInst().SetParameterValue(MotionParameterType.DECTIME, cmdHandler.DecTime);
                ServiceAPI.GetInst().SetParameterValue(MotionParameterType.SCURVE, cmdHandler.SCurve);


                cmdHandler.IsJogNeedRestored = false;
            }
            // Dropping the handler after restoring means the next jog call builds a new handler
            // and must read defaults again.
            RemoveUniqueCmdHandler(UniqueCommandType.JOG);
            SetTimeoutFlag(false, pageID);
            return ErrorCode.SUCCESS;
        }

        /// <summary>
        /// Only stores the values. They are sent, and flagged for restore, on the next JOG action
        /// other than INACTIVE.
        /// </summary>
        public ErrorCode SetJogInfo(int speed, int accDecTime)
        {
            UniqueCmdDataPacketBuilder cmdHandler = GetUniqueCmdHandler(UniqueCommandType.JOG);
            cmdHandler.RotationSpeed = (ushort)speed;
            cmdHandler.AccTime = (ushort)accDecTime;
            return ErrorCode.SUCCESS;
        }

        /// <summary>
        /// Only ROTATE_UP, ROTATE_DOWN and STOP are accepted; any other direction returns ERROR
        /// without sending anything.
        /// </summary>
        public ErrorCode JogRotate(MotionState direction)
        {
            ErrorCode ret = ErrorCode.ERROR;
            if (direction == MotionState.ROTATE_UP || direction == MotionState.ROTATE_DOWN || direction == MotionState.STOP)
            {
                UniqueCmdDataPacketBuilder cmdHandler = GetUniqueCmdHandler(UniqueCommandType.JOG);
                ret = ExecuteMotionCmd(cmdHandler, direction);
            }

            return ret;
        }

        /// <summary>
        /// Calling this creates a jog builder if none is cached; a new builder reports false.
        /// </summary>
        public bool IsJogRestoreNeeded()
        {
            UniqueCmdDataPacketBuilder cmdHandler = GetUniqueCmdHandler(UniqueCommandType.JOG);
            return cmdHandler.IsJogNeedRestored;
        }

        /// <summary>
        /// On success the builder is returned so the caller can set distance, speed and repeat
        /// values on it and send further actions. On failure the cached builder is dropped and null
        /// is returned, so the next attempt starts fresh.
        /// </summary>
        public UniqueCmdDataPacketBuilder EnablePositionMode(PageType pageID = PageType.POSITION)
        {
            UniqueCmdDataPacketBuilder cmdHandler = GetUniqueCmdHandler(UniqueCommandType.POSITION);
            if (ExecuteMotionCmd(cmdHandler, MotionState.ACTIVE) == ErrorCode.SUCCESS)
            {
                SetTimeoutFlag(true, pageID);
                return cmdHandler;
            }
            else {
                // Without this removal, a failed enable would leave a builder whose flag already
                // holds the Enable bit.
                RemoveUniqueCmdHandler(UniqueCommandType.POSITION);
                return null;
            }
        }

        /// <summary>
        /// The current speed and acceleration are read into the ref arguments only after position
        /// mode was enabled. The other two values read are not kept, and if enabling fails the ref
        /// arguments are left unchanged.
        /// </summary>
        public UniqueCmdDataPacketBuilder EnablePositionMode(ref int speed, ref int accDecTime)
        {
            UniqueCmdDataPacketBuilder retMode = EnablePositionMode(PageType.POSITION);

            if (retMode != null)
            {
                int posSpd=0, posAcc=0;
                CommandParameter.GetJogPositionInfo(ref speed, ref accDecTime, ref posSpd, ref posAcc);
            }
            return retMode;
        }

        /// <summary>
        /// INACTIVE sends a one-word packet holding only SUPSON (or 0). The timeout flag is cleared
        /// and the builder is dropped whatever the send result, and that result is returned.
        /// </summary>
        public ErrorCode DisablePositionMode(PageType pageID = PageType.POSITION)
        {
            ErrorCode ret = ErrorCode.ERROR;
            UniqueCmdDataPacketBuilder cmdHandler = CmdInst.GetUniqueCmdHandler(UniqueCommandType.POSITION);
            ret = ExecuteMotionCmd(cmdHandler, MotionState.INACTIVE);

            SetTimeoutFlag(false, pageID);
            RemoveUniqueCmdHandler(UniqueCommandType.POSITION);

            return ret;
        }

        /// <summary>
        /// Sending ACTIVE rebuilds the flag from Enable plus the kept SUPSON, SON and EGear bits,
        /// which clears any Up, Down, Pause or Stop bit.
        /// </summary>
        public void ResetPositionMode()
        {
            UniqueCmdDataPacketBuilder cmdHandler = GetUniqueCmdHandler(UniqueCommandType.POSITION);
            ExecuteMotionCmd(cmdHandler, MotionState.ACTIVE);
            
        }

        /// <summary>
        /// Sends only when the requested state differs from the stored TYPE_TIMEOUT_FLAG setting.
        /// The setting changes only after a successful send, so a failed send leaves it as it was
        /// and a later call tries again.
        /// </summary>
        public bool SetTimeoutFlag(bool isActive, PageType pageID = PageType.NONE)
        {
            // An unchanged state counts as success. For example, DisableTestMode calls DisableJOG
            // and then DisablePositionMode; after the first call clears the flag, the second
            // returns here without sending.
            if (isActive == (bool)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_TIMEOUT_FLAG))
                return true;  // No need to change timeout flag

            // The TIMEOUT builder is cached like the others, and its one-word packet carries only
            // 1 or 0.
            UniqueCmdDataPacketBuilder cmdHandler = GetUniqueCmdHandler(UniqueCommandType.TIMEOUT);
            
            ErrorCode ret = ExecuteMotionCmd(cmdHandler, (isActive ? MotionState.ACTIVE : MotionState.INACTIVE));
            if (ret == ErrorCode.SUCCESS)
            {
                Console.WriteLine(string.Format("CMC Set Timeout Flag {0} by {1}", isActive, pageID));
                InfoCenter.GetInst().SetSettingsValue(SystemSettingsType.TYPE_TIMEOUT_FLAG, isActive);
                return true;
            }
            else
            {
                Console.WriteLine("Set Timeout flag: fail");
                return false;
            }
        }

        /// <summary>
        /// The control word is 0x41 for low rigidity and 0x01 otherwise. Only that word is sent,
        /// although the auto-tuning data packet is eleven words long.
        /// </summary>
        public ErrorCode StartAutoTuning(bool isLowRigidity)
        {
            UniqueCmdDataPacketBuilder cmdHandler = GetUniqueCmdHandler(UniqueCommandType.AUTO_TUNING);
            return ExecuteMotionCmd(cmdHandler, (isLowRigidity ? MotionState.START_LOW_RIGIDITY : MotionState.START_NORMAL_RIGIDITY));
        }
        
        /// <summary>
        /// The stop word keeps bit 0x40 if the last start was low rigidity, so it is 0x40 after a
        /// low-rigidity start and 0 otherwise.
        /// </summary>
        public ErrorCode StopAutoTuning()
        {
            UniqueCmdDataPacketBuilder cmdHandler = GetUniqueCmdHandler(UniqueCommandType.AUTO_TUNING);
            return ExecuteMotionCmd(cmdHandler, MotionState.STOP);   
        }
        
        /// <summary>
        /// The page id comes from the sender when it is a BaseForm and is NONE otherwise; it is
        /// passed along with the timeout changes. Jog and position mode are both disabled even if
        /// only one was active, and SUCCESS is returned whatever the sends gave.
        /// </summary>
        public ErrorCode DisableTestMode(object sender)
        {
            PageType pageID = sender is BaseForm ? (sender as BaseForm).PageTypeID : PageType.NONE;

            DisableJOG(pageID);
            DisablePositionMode(pageID);
            
            // Reports to InfoCenter that the test mode is now off, with the sender as the source.
            InfoCenter.GetInst().SetInfo(sender, NotificationInfoType.TYPE_OSC_TEST_MODE, false);

            return ErrorCode.SUCCESS;
        }

        public IParameterRW CommandParameter { get { return _deviceService; } }

        private static CommandManager _commandMgr = null;       
        /// <summary>
        /// Set once when the type is initialised. Every property and command here sends through
        /// this one service object.
        /// </summary>
        private static DeviceService _deviceService = ServiceAPI.GetInst();
        /// <summary>
        /// One builder per command type, shared by every caller. Enable methods fill it and disable
        /// methods empty it.
        /// </summary>
        private static Dictionary<UniqueCommandType, UniqueCmdDataPacketBuilder> _uniqueCmdHandler = new Dictionary<UniqueCommandType,UniqueCmdDataPacketBuilder>();


        /// <summary>
        /// Holds one command's control flag and parameter values and lays them out as word packets.
        /// Each send's packet is built from the flag that UpdateControlFlag left, so the flag
        /// update must come before GetCmdDataPacket.
        /// </summary>
        public class UniqueCmdDataPacketBuilder
        {
            /// <summary>
            /// Bit values for the jog control word. UpdateControlFlag ORs them together.
            /// </summary>
            private enum JogModeControl : ushort
            {
                Disable = 0,
                Enable = 1,
                Up = 2,
                Down = 4
            }

            /// <summary>
            /// Bit values for the position control word. Each name is a separate bit, from 1 up to
            /// 512.
            /// </summary>
            private enum PositionModeControl : ushort
            {
                Disable = 0,
                Enable = 1,
                EGear = 2,
                Up = 4,
                Down = 8,
                Pause = 16,
                Stop = 32,
                Fstop = 64,
                Compl = 128,
                SON = 256,
                SUPSON = 512
            }

            private UniqueCommandType _cmdType;
            private ushort _controlFlag = 0;
            private ushort _speed=0;
            private ushort _accTime=0;
            private ushort _decTime=0;
            private ushort _sCurve=0;
            private uint _distance=0;
            private ushort _repeatTimes=0;
            private ushort _dwellTime=0;
            private ushort _settlingTime = 0;
            private ushort _isOneWayRepeat=0;
            /// <summary>
            /// Set when a restore set is recorded and cleared once it is restored, so each recorded
            /// set is restored at most once.
            /// </summary>
            private bool _jogDefaultSet = false;
            private ushort _jogOrgSpeed = 0;
            private ushort _jogOrgAccTime = 0;
            private ushort _jogOrgDecTime = 0;
            private ushort _jogOrgSCurve = 0;
            private bool _isJogInfoWritten = false;

            /// <summary>
            /// Allocated by the constructor at the length that the lookup gives for the type, and
            /// reused for every send.
            /// </summary>
            private ushort[] _cmdDataPacket = null;
            /// <summary>
            /// A separate one-word buffer used when only the control flag is sent, so the full
            /// packet's other words stay as they are.
            /// </summary>
            private ushort[] _cmdControlPacket = new ushort[1];

            /// <summary>
            /// Words per data packet for each type. The constructor reads this through the
            /// dictionary indexer, so a type missing from it throws KeyNotFoundException.
            /// </summary>
            private Dictionary<UniqueCommandType, int> _dataPacketLenLookUp = new Dictionary<UniqueCommandType, int>(){
                {UniqueCommandType.JOG,1},
                {UniqueCommandType.POSITION, 9},
                {UniqueCommandType.TIMEOUT, 1},
                {UniqueCommandType.LUT_ACTION, 7},
                {UniqueCommandType.AUTO_TUNING, 11},
                {UniqueCommandType.SOFT_SENSOR, 5},
                {UniqueCommandType.ALARM, 3},
                {UniqueCommandType.POSITION_GAIN, 8}
            };

            private bool _isSettingsChanged = false;

            public UniqueCmdDataPacketBuilder(UniqueCommandType type)
            {
                _cmdType = type;
                // Types outside the switch in GetCmdDataPacket keep this zero-filled array as
                // their packet.
                _cmdDataPacket = new ushort[_dataPacketLenLookUp[type]];

            }

            /// <summary>
            /// Only a POSITION builder with servo-on support starts with the SUPSON bit (512);
            /// every other builder starts with flag 0.
            /// </summary>
            public UniqueCmdDataPacketBuilder(UniqueCommandType type, bool isServoOnSupported) : this(type)
            {
                if (type == UniqueCommandType.POSITION & isServoOnSupported)
                    _controlFlag = (ushort)PositionModeControl.SUPSON;
            }

            public UniqueCommandType UniqueCmdType { get { return _cmdType; } }
            public uint Distance { set { _distance = value; } }

            /// <summary>
            /// Only RotationSpeed and AccTime mark the settings changed; the other setters do not,
            /// so only these two trigger the jog parameter push.
            /// </summary>
            public ushort RotationSpeed { get { return _speed; } set { _speed = value; _isSettingsChanged = true; } }
            public ushort AccTime { get { return _accTime; } set { _accTime = value; _isSettingsChanged = true; } }
            public ushort DecTime { get { return _decTime; } }
            public ushort SCurve { get { return _sCurve; } }
            public ushort RepeatTimes { set { _repeatTimes = value; } }
            public ushort DwellTime { set { _dwellTime = value; } }
            public ushort SettlingTime { set { _settlingTime = value; } }
            public bool IsOneWayRepeat { set { _isOneWayRepeat = value ? (ushort)1 : (ushort)0; } }
            /// <summary>
            /// These three read single bits of the current flag. UpdateControlFlag reads them
            /// before rebuilding, so they report the state left by the previous action.
            /// </summary>
            public bool IsServoOnSupported { get { return (_controlFlag & (ushort)PositionModeControl.SUPSON) == (ushort)PositionModeControl.SUPSON; } }
            public bool IsServoOn { get { return (_controlFlag & (ushort)PositionModeControl.SON) == (ushort)PositionModeControl.SON; } }
            public bool IsEGearRatioOn { get { return (_controlFlag & (ushort)PositionModeControl.EGear) == (ushort)PositionModeControl.EGear; } }

            /// <summary>
            /// Returns true at most once per change: the first read resets the mark, and later
            /// reads give false until RotationSpeed or AccTime is set again.
            /// </summary>
            public bool IsSettingsChanged { get { if (_isSettingsChanged) { _isSettingsChanged = false; return true; } else return false; } }
            public bool IsJogNeedRestored { get { return _isJogInfoWritten; } set { _isJogInfoWritten = value; } }
            /// <summary>
            /// Reads the 0x40 bit that the auto-tuning start and stop words set.
            /// </summary>
            public bool IsLowRigidity { get { return (_controlFlag & 0x40)== 0x40; }}

            /// <summary>
            /// Maps an action to this builder's control bits. How it does so depends on the command
            /// type, and actions a type does not handle either log a message or leave the flag
            /// unchanged.
            /// </summary>
            public void UpdateControlFlag(MotionState action)
            {
                switch (_cmdType)
                {
                    // Each jog action replaces the whole flag. For example, ROTATE_UP gives 1|2 = 3,
                    // ROTATE_DOWN gives 1|4 = 5, and STOP falls back to 1.
                    case UniqueCommandType.JOG:
                        switch (action)
                        {
                            case MotionState.ACTIVE:
                                _controlFlag = (ushort)JogModeControl.Enable;
                                break;
                            case MotionState.ROTATE_UP:
                                _controlFlag = (ushort)JogModeControl.Enable;
                                _controlFlag |= (ushort)JogModeControl.Up;
                                break;
                            case MotionState.ROTATE_DOWN:
                                _controlFlag = (ushort)JogModeControl.Enable;
                                _controlFlag |= (ushort)JogModeControl.Down;
                                break;
                            case MotionState.STOP:
                                _controlFlag = (ushort)JogModeControl.Enable;
                                break;
                            case MotionState.INACTIVE:
                                _controlFlag = (ushort)JogModeControl.Disable;
                                break;
                            default:
                                Console.WriteLine("Cannot handle this action:" + action);
                                break;
                        }
                        break;
                    case UniqueCommandType.POSITION:
                        // The flag is rebuilt from Enable or Disable on each call. SUPSON is
                        // always kept, while SON and EGear are carried over only when the action
                        // is not INACTIVE.
                        ushort _tmpControlFlag= (action == MotionState.INACTIVE ? (ushort)PositionModeControl.Disable : (ushort)PositionModeControl.Enable);

                        // Example: with servo-on support, the servo on and ROTATE_UP, the flag
                        // becomes 1|512|256|4 = 773. A following PAUSE gives 1|512|256|16 = 785,
                        // dropping Up, while INACTIVE gives 0|512 = 512.
                        if (IsServoOnSupported)
                            _tmpControlFlag |= (ushort)PositionModeControl.SUPSON;

                        if (IsServoOn && action != MotionState.INACTIVE)
                            _tmpControlFlag |= (ushort)PositionModeControl.SON;

                        if (IsEGearRatioOn && action != MotionState.INACTIVE)
                            _tmpControlFlag |= (ushort)PositionModeControl.EGear;

                        switch (action)
                        {
                            case MotionState.ACTIVE:
                            case MotionState.INACTIVE:
                                break;
                            case MotionState.E_GEAR_ON:
                                _tmpControlFlag |= (ushort)PositionModeControl.EGear;
                                break;
                            case MotionState.E_GEAR_OFF:
                                // 0xFFFD has every bit set except bit 1 (value 2). For example, 3
                                // becomes 1.
                                _tmpControlFlag &= 0xFFFD;    // Remove EGEAR flag
                                break;
                            case MotionState.SERVO_ON:
                                _tmpControlFlag |= (ushort)PositionModeControl.SON;
                                break;
                            case MotionState.SERVO_OFF:
                                // 0xFEFF has every bit set except bit 8 (value 256). For example,
                                // 1|256|512 = 769 becomes 513.
                                _tmpControlFlag &= 0xFEFF;    // Remove SON flag
                                break;
                            case MotionState.PAUSE:
                                _tmpControlFlag |= (ushort)PositionModeControl.Pause;
                                break;
                            case MotionState.ROTATE_UP:
                                _tmpControlFlag |= (ushort)PositionModeControl.Up;
                                break;
                            case MotionState.ROTATE_DOWN:
                                _tmpControlFlag |= (ushort)PositionModeControl.Down;
                                break;
                            case MotionState.STOP:
                                _tmpControlFlag |= (ushort)PositionModeControl.Stop;
                                break;
                            case MotionState.FORCE_STOP:
                                _tmpControlFlag |= (ushort)PositionModeControl.Fstop;
                                break;
                            default:
                                Console.WriteLine("Cannot handle this action:" + action);
                                break;
                        }
                        // The flag is replaced even for an unhandled action. Those actions keep
                        // only the Enable, SUPSON, SON and EGear bits.
                        _controlFlag = _tmpControlFlag;
                        break;
                    // Actions other than ACTIVE and INACTIVE leave the timeout flag unchanged.
                    case UniqueCommandType.TIMEOUT:
                        // Timeout flag is handled independently.
                        switch (action)
                        {
                            case MotionState.ACTIVE:
                                _controlFlag = (ushort)PositionModeControl.Enable;
                                break;
                            case MotionState.INACTIVE:
                                _controlFlag = (ushort)PositionModeControl.Disable;
                                break;
                        }
                        break;
                    case UniqueCommandType.AUTO_TUNING:
                        switch (action)
                        {
                            case MotionState.START_LOW_RIGIDITY:
                                // Other actions leave the auto-tuning flag unchanged.
                                _controlFlag = 0x41;
                                break;
                            case MotionState.START_NORMAL_RIGIDITY:
                                _controlFlag = 0x01;
                                break;
                            case MotionState.STOP:
                                if (IsLowRigidity)
                                    _controlFlag = 0x40;
                                else _controlFlag = 0;
                                break;
                        }
                        break;                    
                }
            }

            /// <summary>
            /// Writes the current fields into the chosen buffer and returns that buffer itself, so
            /// a later call overwrites the contents a caller still holds.
            /// </summary>
            public ushort[] GetCmdDataPacket(bool onlyControlFlag=false)
            {
                // Used with true, POSITION fills only word 0 of the one-word buffer. The nine-word
                // buffer keeps whatever was written on its last full send.
                ushort[] cmdPkt = (onlyControlFlag ? _cmdControlPacket : _cmdDataPacket);
                switch (_cmdType)
                {
                    case UniqueCommandType.JOG:
                    case UniqueCommandType.TIMEOUT:
                        cmdPkt.SetValue((ushort)_controlFlag, 0);
                        break;
                    case UniqueCommandType.POSITION:
                        cmdPkt.SetValue((ushort)_controlFlag, 0);
                        if (!onlyControlFlag)
                        {
                            // The 32-bit distance is split high word first. For example, 70000
                            // (0x00011170) gives word 1 = 1 and word 2 = 0x1170 = 4464.
                            cmdPkt.SetValue((ushort)(_distance >> 16), 1);
                            cmdPkt.SetValue((ushort)(_distance & 0xFFFF), 2);
                            cmdPkt.SetValue(_speed, 3);
                            cmdPkt.SetValue(_accTime, 4);
                            cmdPkt.SetValue(_repeatTimes, 5);
                            cmdPkt.SetValue(_dwellTime, 6);
                            cmdPkt.SetValue(_settlingTime, 7);
                            cmdPkt.SetValue(_isOneWayRepeat, 8);
                        }
                        break;
                    case UniqueCommandType.AUTO_TUNING:
                        cmdPkt.SetValue((ushort)_controlFlag, 0);
                        break;
                }
                // Types other than JOG, TIMEOUT, POSITION and AUTO_TUNING fall through the switch
                // with their buffer unchanged.
                return cmdPkt;
            }

            /// <summary>
            /// Records the jog values to restore later and clears both the changed mark and the
            /// written mark. Values set before this call are therefore not pushed and not treated
            /// as needing a restore.
            /// </summary>
            public void SetJOGDefaultInfo(ushort speed, ushort accTime, ushort decTime, ushort scurve)
            {
                _isSettingsChanged = false;
                _isJogInfoWritten = false;       // Mark this flag as default, let ExecuteMotionCmd() call update otherwise a lot of modification needed.
                _jogDefaultSet = true;
                _jogOrgSpeed = speed;
                _jogOrgAccTime = accTime;
                _jogOrgDecTime = decTime;
                _jogOrgSCurve = scurve;
            }

            public bool RestoreJOGDefaultInfo()
            {
                // Returns false if no restore set was recorded or no parameter push has happened
                // since. When it returns true, the fields hold the recorded values and the restore
                // set is used up.
                if (_jogDefaultSet && _isJogInfoWritten)
                {
                    _speed = _jogOrgSpeed;
                    _accTime = _jogOrgAccTime;
                    _decTime = _jogOrgDecTime;
                    _sCurve = _jogOrgSCurve;
                    _jogDefaultSet = false;
                    return true;
                }
                else
                {
                    return false;
                }
            }

        }
    }
}
