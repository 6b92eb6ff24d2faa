/*
 * Gives one front end over a servo drive's configuration, high-speed capture, parameter and
 * trend-monitor services by forwarding each call to one of six worker objects created with the
 * instance. Many capture, FRA and machine-analysis calls branch on the static
 * GlobalValues.ProductModel. ISA_8E drives use the V3 worker, and other models use the V2 or V1
 * worker, while FRA and machine-analysis settings stay on the V1 worker in both cases. Error text,
 * station ID, language and auto-detect flags live in static GlobalValues fields rather than in the
 * instance. The service makes itself the callback target of the configuration, V2 and trend
 * workers, and relays trend results to ResultCallback.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.IO;

namespace ServoAPI
{
    using ServoAPI.app.views;

    using ServoAPI.app.models;
    using static ServoAPI.app.models.DataStructure;
    using ServoAPI.app.controllers;

    /// <summary>
    /// Each instance owns its own workers, but product model, station ID, language, auto-detect and
    /// error state sit in static GlobalValues, so two instances share them.
    /// </summary>
    public class DeviceService : IConfiguration, IHighSpeedCommunication, IParameterRW, Trend_Monitor_Interface
    {
        /// <summary>
        /// Handles drive discovery, connection checks, saved connection and user settings, product
        /// selection, dongle latency and database file operations for this service.
        /// </summary>
        internal Configuration_API _configurationWorker = new Configuration_API();

        /// <summary>
        /// Oldest capture worker: besides the deprecated high-speed monitor, it holds FRA and
        /// machine-analysis settings for every product model and runs the capture itself on
        /// non-ISA_8E drives.
        /// </summary>
        internal HighSpeedCommunication_API _hscV1Worker = new HighSpeedCommunication_API();
        /// <summary>
        /// Capture worker for non-ISA_8E drives; it is also the only path for HSC parameter and
        /// unique-command reads and writes and for the HSC support check, whatever the model.
        /// </summary>
        internal HighSpeedCommunicationV2_API _hscV2Worker = new HighSpeedCommunicationV2_API();
        /// <summary>
        /// Capture worker for ISA_8E drives; FRA and machine analysis reuse it by assigning fixed
        /// signal numbers to its channels 1 and 2.
        /// </summary>
        internal HighSpeedCommunicationV3_API _hscV3Worker = new HighSpeedCommunicationV3_API();

        /// <summary>
        /// Backs the parameter table, digital IO, alarm history, JOG and position, auto-tuning and
        /// eCam calls.
        /// </summary>
        internal Parameter_API _parameterWorker = new Parameter_API();

        /// <summary>
        /// Backs the periodic trend monitor; this service attaches itself as its callback only
        /// between StartTrend and StopTrend.
        /// </summary>
        internal Trend_Monitor_API _trendMonitorWorker = new Trend_Monitor_API();


        #region Generic Services

        /// <summary>
        /// DeviceService constructor
        /// </summary>
        public DeviceService()
        {
            // Field initializers have already created every worker before this body runs.
            // Configuration is set up first, then the trend monitor, then parameters, and both
            // callback-taking workers start with no callback.
            this.InitConfiguration();
            this.InitSignal();
            this.InitParameter();
        }

        /// <summary>
        /// Encrypt the ECMD.ddf file
        /// </summary>
        /// <param name="version"></param>
        public void EncryptDatabase(string version)
        {
            // The version string goes to the configuration worker unchanged; this method adds no
            // check or result.
            _configurationWorker.ChangeDbPassword(version);
        }

        /// <summary>
        /// Verify the ESMD.ddf and ECED.ddf files are encrypted correctly or not
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        public bool VerifyDatabaseFiles(string version)
        {
            return _configurationWorker.VerifyDbFiles(version);
        }

        /// <summary>
        /// Get the last error message ID and description
        /// </summary>
        /// <param name="errMsgID"></param>
        /// <param name="errMsgString"></param>
        public void GetErrorMessage(ref int errMsgID, ref string errMsgString)
        {
            // Both values come from static GlobalValues, so this reports the last error stored in
            // those fields by any code, not only by this instance; the incoming ref values are
            // overwritten without being read.
            errMsgID = GlobalValues.ErrorMessageID;
            errMsgString = GlobalValues.ErrorMessageString;
        }

        /// <summary>
        /// Init Configuration
        /// </summary>
        public void InitConfiguration()
        {
            _configurationWorker.Init();
            // Starts with no callback; GetDriveOption attaches this service only when a drive scan
            // is requested.
            _configurationWorker.SetConfigurationCallback(null);
        }

        /// <summary>
        /// Set Drive Type
        /// </summary>
        public void SetDriveType(object driveType)
        {
            // driveType must hold a boxed DeviceType value; null throws NullReferenceException and
            // a boxed value of an unrelated type throws InvalidCastException at the unboxing cast.
            _configurationWorker.SetDriveType((DeviceType)driveType);
        }

        /// <summary>
        /// Get Drive Option
        /// </summary>
        /// <param name="connectmethod"></param>
        /// <returns></returns>
        public List<DriveInfo> GetDriveOption(ConnectMethod connectmethod, object connectdata = null)
        {
            // Registers this service as configuration callback before scanning, and the
            // registration stays in place after the method returns, until InitConfiguration clears
            // it again.
            _configurationWorker.SetConfigurationCallback(this);
            return _configurationWorker.GetDriveOption(connectmethod, connectdata);
        }

        /// <summary>
        /// Check there is a connection is open or not.
        /// </summary>
        /// <returns>connection exist or not</returns>
        public ConnectStatus DefaultConnectionExist()
        {
            return _configurationWorker.DefaultConnectionExist();
        }

        /// <summary>
        /// CloseConnection
        /// </summary>
        public void CloseConnection()
        {
             _configurationWorker.CloseConnection();
        }

        /// <summary>
        /// CheckConnect
        /// </summary>
        /// <returns></returns>
        public bool CheckConnect(object sender = null)
        {
            // startTick and stopTick are DateTime ticks of 100 ns each, so 10,000 ticks make one
            // millisecond; diffTickMs holds elapsed ticks, and only the limit and log line apply
            // that factor.
            long startTick = DateTime.Now.Ticks;
            long stopTick = DateTime.Now.Ticks;
            long diffTickMs = 0;
            // Polls while the serial port stays open and fewer than PeriodDisconnectDetection
            // milliseconds have passed; a period of 500 gives a limit of 5,000,000 ticks. If the
            // port is already closed, the worker is never asked and false is returned at once.
            while (ServoCommunicationCore.SPort.IsOpen && (diffTickMs < (GlobalValues.PeriodDisconnectDetection * 10000)))
            {
                // Success on any attempt ends the wait immediately with true.
                if (_configurationWorker.CheckConnect(sender))
                {
                    return true;
                }

                stopTick = DateTime.Now.Ticks;

                // When the later clock reading is smaller than the start, the distance from the
                // start up to DateTime.MaxValue is added. That sum is far beyond any timeout
                // limit, so the loop ends on the next check instead of running on a negative
                // difference.
                if (stopTick < startTick)
                {
                    diffTickMs = ((DateTime.MaxValue.Ticks - startTick) + stopTick);
                }
                else
                {
                    diffTickMs = (stopTick - startTick);
                }

                // Logs elapsed milliseconds to the console after each failed attempt.
                Console.WriteLine("## CheckConnect: {0}", diffTickMs / 10000);

                // Pauses about 3 ms between probes, so the number of attempts is roughly the
                // period divided by 3 ms plus the time each probe takes.
                Thread.Sleep(3);
            }

            // Reached when the port closes or the period expires without a successful probe.
            return false;
        }

        /// <summary>
        /// Configuration-ConnectOption: Save connect parameter option
        /// </summary>
        public void SaveConnection(string saved_name)
        {
            _configurationWorker.SaveConnection(saved_name);
        }

        /// <summary>
        /// Get ConnectionSavedNameList
        /// </summary>
        /// <returns></returns>
        public List<string> GetConnectionSavedName()
        {
            return _configurationWorker.GetConnectionSavedName();
        }

        /// <summary>
        /// Load Connection parameters
        /// </summary>
        /// <param name="saved_name"></param>
        public ConnectionOption LoadConnectionSetting(string saved_name)
        {
            return _configurationWorker.LoadConnectionSetting(saved_name);
        }


        /// <summary>
        /// Configuration-ConnectOption: Save user setting option
        /// </summary>
        public void SaveConfiguration(string savedName, string lang, string prodModel)
        {
            _configurationWorker.SaveConfiguration(savedName, lang, prodModel);
        }

        /// <summary>
        /// Configuration-ConnectOption: Load user setting option
        /// </summary>
        public ConfigurationOption LoadConfiguration(string savedName = null)
        {
            // savedName defaults to null and is passed through unchanged to the configuration
            // worker's user-settings loader.
            return _configurationWorker.LoadUserConfiguration(savedName);
        }

        /// <summary>
        /// Set latency timer of dongle
        /// </summary>
        /// <param name="latency"></param>
        public void SetLatencyTimerOfDongle(int latency)
        {
            _configurationWorker.SetLatencyTimerValue(latency);
        }

        /// <summary>
        /// Get Product List
        /// </summary>
        /// <returns></returns>
        public List<string> GetProductList()
        {
            return _configurationWorker.GetProductList();
        }

        /// <summary>
        /// Config-SetCurrentProduct
        /// </summary>
        /// <param name="product"></param>
        public void SetCurrentProduct(string product)
        {
            _configurationWorker.SetProduct(product);
        }

        /// <summary>
        /// Get ProductCode
        /// </summary>
        /// <returns></returns>
        public DriveProductInfo GetProductCode()
        {
            return _configurationWorker.GetCurrentDriveInfo();
        }

        /// <summary>
        /// SetTimeOut
        /// </summary>
        /// <param name="isTurnOn"></param>
        public ErrorCode SetTimeoutFlag(bool isTurnOn)
        {
            // The worker's ErrorCode is returned as is, unlike the HSC methods below that collapse
            // worker status to SUCCESS or ERROR.
            return _configurationWorker.SetTimeoutFlag(isTurnOn);
        }

        /// <summary>
        /// Set Language ID
        /// </summary>
        /// <param name="LCID"></param>
        public void SetLanguageID(string LCID)
        {
            // Stored in the static GlobalValues.LCID, so the change is seen by every reader of
            // that field, not only this instance.
            GlobalValues.LCID = LCID;
        }

        /// <summary>
        /// Set drive station ID
        /// </summary>
        /// <param name="stationID"></param>
        public void SetDriveStationID(byte stationID)
        {
            // Stored in the static GlobalValues.ServoStationID rather than in this instance or in
            // a worker.
            GlobalValues.ServoStationID = stationID;
        }

        public void StartStopAutoDetection(bool isStop)
        {
            // Passing true sets StopAutoDetect and false clears it; the name of the parameter, not
            // of the method, gives the direction.
            GlobalValues.StopAutoDetect = isStop;
        }

        /// <summary>
        /// Check current drive supports HSC or not
        /// </summary>
        /// <returns></returns>
        public bool IsHscSupported()
        {
            // Always asks the V2 worker, even when the product model is ISA_8E and capture itself
            // runs on V3.
            return this._hscV2Worker.IsHscSupported();
        }

        #endregion

        #region High Speed Communication

        public List<string> GetHSCSignalList(int signalCount = 0)
        {
            // The list always comes from the V3 worker, whatever the product model; a null list is
            // passed back as null rather than as an empty list.
            var parameters = this._hscV3Worker.GetHscParameterList();
            if (parameters == null)
                return null;

            List<string> signalList = new List<string>();
            foreach (var info in parameters)
            {
                // Each entry starts with the address in two-digit upper-case hex and the
                // description; address 10 with description Torque becomes "[0A] Torque".
                var text = String.Format("[{0}] {1}", info.Address.ToString("X2"), info.Description);
                // A unit of "-" is left off; any other unit is appended, so unit Nm gives "[0A]
                // Torque [Nm]".
                if(!info.Unit.Equals("-"))
                {
                    text += String.Format(" [{0}]", info.Unit);
                }

                signalList.Add(text);
            }
            return signalList;
        }

        public void SetHSCSignalInfo(int chIndex, int signalNo)
        {
            // chIndex and signalNo go unchanged to the V3 worker for ISA_8E and to the V2 worker
            // for every other model.
            if (GlobalValues.ProductModel == DriveProductModel.ISA_8E)
            {
                this._hscV3Worker.SetMonitorSignalInfo(chIndex, signalNo);
            }
            else
            {
                this._hscV2Worker.SetMonitorSignalInfo(chIndex, signalNo);
            }
        }

        public void ClearHSCSignalInfo()
        {
            // Clears only the worker matching the current model; the other worker's signal
            // settings are not touched.
            if (GlobalValues.ProductModel == DriveProductModel.ISA_8E)
            {
                this._hscV3Worker.ClearSignalInfo();
            }
            else
            {
                this._hscV2Worker.ClearSignalInfo();
            }
        }

        public bool UpdateTransmitRate(object type, object baud, Int16 interval, int samplingRate)
        {
            // For ISA_8E only samplingRate is used and type, baud and interval are ignored; other
            // models pass all four to the V2 worker.
            if (GlobalValues.ProductModel == DriveProductModel.ISA_8E)
            {
                this._hscV3Worker.SamplingRate = samplingRate;
            }
            else
            {
                // type and baud must hold boxed HscUpdateRate and HscBaudRate values for these
                // unboxing casts to succeed.
                this._hscV2Worker.SetTransmitRate((HscUpdateRate)type, (HscBaudRate)baud, interval, samplingRate);
            }

            // Both paths return true, so the result carries no success information.
            return true;
        }


        /// <summary>
        /// Start High Speed Communication
        /// </summary>
        /// <returns></returns>
        public bool StartHighSpeedCommunication()
        {
            // The V3 path starts without a UI callback; the V2 path attaches this service as
            // callback before starting.
            if (GlobalValues.ProductModel == DriveProductModel.ISA_8E)
            {
                return this._hscV3Worker.Start();
            }
            else
            {
                this._hscV2Worker.SetUICallback(this);
                return this._hscV2Worker.Start();
            }
        }

        /// <summary>
        /// Stop High Speed Communication
        /// </summary>
        /// <returns></returns>
        public bool StopHighSpeedCommunication()
        {
            if (GlobalValues.ProductModel == DriveProductModel.ISA_8E)
            {
                return this._hscV3Worker.Stop();
            }
            else
            {
                // The callback is cleared before stopping, undoing the registration made by
                // StartHighSpeedCommunication; the V3 path registered none.
                this._hscV2Worker.SetUICallback(null);
                return this._hscV2Worker.Stop();
            }
        }

        /// <summary>
        /// Get High Speed Communication parameters
        /// </summary>
        public List<TrendChannel> GetHSCIntervalSignal(DateTime start_time, DateTime stop_time)
        {
            // Reads from the same worker that StartHighSpeedCommunication used for this model;
            // GetHSIntervalSignal uses V1 instead of V2 for non-ISA_8E drives.
            if (GlobalValues.ProductModel == DriveProductModel.ISA_8E)
            {
                return this._hscV3Worker.GetIntervalSignal(start_time, stop_time);
            }
            else
            {
                return this._hscV2Worker.GetIntervalSignal(start_time, stop_time);
            }
        }

        /// <summary>
        /// Write HSC Parameter via Modbus over ASCII
        /// </summary>
        /// <param name="parameterName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool WriteHscParameter(string parameterName, int value)
        {
            // Always goes through the V2 worker, whatever the model; parameterName is a drive
            // parameter name such as the PD-30 used by SetHscJOGInfo.
            var ioType = CommandIOType.WRITE;
            // value is passed by ref, so the worker may change the local copy, but the caller's
            // argument was passed by value and is unaffected.
            var state = this._hscV2Worker.ReadWriteParameter(parameterName, ref value, ioType);

            return (state == HscDataOutput.ErrorType.SUCCESS)? true: false;
        }

        /// <summary>
        /// Read HSC Parameter via Modbus over ASCII
        /// </summary>
        /// <param name="parameterName"></param>
        /// <returns></returns>
        public bool ReadHscParameter(string parameterName, out int value)
        {
            // value is zero whenever the method returns false, so callers must check the returned
            // flag before using it.
            value = 0;
            int res = 0;
            var ioType = CommandIOType.READ;
            // Reads into a separate local so the out value is assigned only after a successful
            // read.
            var state = this._hscV2Worker.ReadWriteParameter(parameterName, ref res, ioType);

            if (state == HscDataOutput.ErrorType.SUCCESS)
                value = res;
            else
                return false;

            return true;
        }

        /// <summary>
        /// Write HSC unique parameter
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public ErrorCode WriteHscUniqueParameter(UniqueCommandType type, ushort[] dataWrite)
        {
            // The word count sent as quantity is dataWrite.Length cast to byte; a null array
            // throws NullReferenceException here before the worker is reached.
            var ioType = CommandIOType.UNIQUE_WRITE;

            var state = this._hscV2Worker.ReadWriteUniqueParameter(type, (byte)dataWrite.Length, ref dataWrite, ioType);
            // Any worker status other than SUCCESS collapses to the generic ERROR code, and the
            // specific HSC error is not returned.
            return (state == HscDataOutput.ErrorType.SUCCESS) ? ErrorCode.SUCCESS : ErrorCode.ERROR;
        }

        /// <summary>
        /// Read HSC unique parameter
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public ErrorCode ReadHscUniqueParameter(UniqueCommandType type, byte quantity, out ushort[] dataRead)
        {
            // dataRead starts null and is filled through the ref argument by the V2 worker; after
            // a failed read it can still be null.
            dataRead = null;
            var ioType = CommandIOType.UNIQUE_READ;

            var state = this._hscV2Worker.ReadWriteUniqueParameter(type, quantity, ref dataRead, ioType);
            return (state == HscDataOutput.ErrorType.SUCCESS) ? ErrorCode.SUCCESS : ErrorCode.ERROR;
        }

        /// <summary>
        /// Get Unique Command Flag
        /// </summary>
        /// <param name="isCompleted"></param>
        /// <returns></returns>
        public ErrorCode GetHscPositionModeInfo(ref bool isCompleted)
        {
            ushort[] dataValue;
            // Reads one word of the POSITION unique command through ReadHscUniqueParameter, and so
            // through the V2 worker.
            ErrorCode state = this.ReadHscUniqueParameter(UniqueCommandType.POSITION, 1, out dataValue);
            if (dataValue != null && state == ErrorCode.SUCCESS)
            {
                // Bit 7 of the first word marks completion: 0x0085 gives true, 0x0005 gives false.
                isCompleted = ((dataValue[0] & 0x80) == 0x80) ? true : false;
            }
            else
            {
                // A successful read that returns no array still yields SUCCESS here, with
                // isCompleted false; a failed read yields ERROR and false.
                isCompleted = false;
            }

            return state;
        }

        /// <summary>
        /// Get .ddf paraameter list
        /// </summary>
        /// <param name="onlyParameter"></param>
        /// <returns></returns>
        public Dictionary<string, string> GetHscEditableParameters(bool onlyParameter)
        {
            // Comes from the V2 worker regardless of product model.
            return _hscV2Worker.GetParameterList(onlyParameter);
        }

        /// <summary>
        /// Set Jog info
        /// </summary>
        /// <param name="speed"></param>
        /// <param name="accDecTime"></param>
        /// <returns></returns>
        public ErrorCode SetHscJOGInfo(uint speed, uint accDecTime)
        {
            ErrorCode ret_state = ErrorCode.SUCCESS;
            // Speed goes to PD-30 first; if that write fails, PB-03 and PB-04 are not written and
            // the data-write failure code is returned.
            if (!this.WriteHscParameter("PD-30", (int)speed))
                ret_state = ErrorCode.PARAM_DATA_WRITE_FAILURE;
            else
            {
                // The same time is written to both PB-03 and PB-04; both writes are attempted even
                // if the first fails, and either failure yields PARAM_ACC_TIME_UPDATE_FAIL.
                if(!this.WriteHscParameter("PB-03", (int)accDecTime))
                    ret_state = ErrorCode.PARAM_ACC_TIME_UPDATE_FAIL;
                if(!this.WriteHscParameter("PB-04", (int)accDecTime))
                    ret_state = ErrorCode.PARAM_ACC_TIME_UPDATE_FAIL;
            }

            return ret_state;
        }

        #endregion
        #region High Speed Communication(DEPRECATED)

        public List<string> GetHighSpeedSignalNames()
        {
            return _hscV1Worker.GetSignalNames();
        }


        /// <summary>
        /// Set Trend Monitor Signal
        /// </summary>
        /// <param name="signals"></param>
        public void SetHighSpeedChannel(List<TrendChannel> signals)
        {
            this._hscV1Worker.setChannelInfo(signals);
        }

        public void StartHighSpeedMonitor(int duration)
        {
            // duration is scaled by 1000 before setHighSpeed, which elsewhere receives ms_duration
            // directly, so 5 here has the same effect as passing 5000 to StartFRA.
            this._hscV1Worker.setHighSpeed(duration * 1000);
        }

        public void StopHighSpeedMonitor()
        {
            this._hscV1Worker.stopCommunication();
        }

        #endregion
        #region FRA

        public void StartFRA(FRAParameters parameters, int ms_duration)
        {
            // Non-ISA_8E drives capture on V1 FRA channels 1 and 2 with V1's own high-speed run;
            // ISA_8E drives capture through V3 instead.
            if (GlobalValues.ProductModel != DriveProductModel.ISA_8E)
            {
                this._hscV1Worker.setFRAChannelInfo(1, 2);
                this._hscV1Worker.setFRAInfo(true, parameters);
                this._hscV1Worker.setHighSpeed(ms_duration);
            }
            else
            {
                // V3 channels 1 and 2 are pointed at fixed signal numbers 25 and 26, and the
                // duration is set, all before Start is called.
                this._hscV3Worker.SetMonitorSignalInfo(1, 25);
                this._hscV3Worker.SetMonitorSignalInfo(2, 26);
                // The FRA parameters are stored on the V1 worker on both paths, which is where
                // StopFRA clears them.
                this._hscV1Worker.setFRAInfo(true, parameters);
                this._hscV3Worker.SetOutputDataDuration(ms_duration);
                this._hscV3Worker.Start();
            }
        }

        public void StopFRA()
        {
            // Clears the FRA settings on the V1 worker only; no call is made here to V3 or to stop
            // a running capture.
            this._hscV1Worker.setFRAInfo(false, null);
        }

        #endregion

        #region Machine Analysis

        public void ResetMachineAnalysisParam()
        {
            // RESET, CLOSE_LOOP, SERVO_ON, UPDATE, START and STOP always go to the V1 worker,
            // whatever the model; only channel setup and the capture run differ by model.
            this._hscV1Worker.SetMachineAnalysisInfo(MachineAnalysisActionType.RESET, null);
        }

        public void SetMachineAnalysisClosedLoop()
        {
            this._hscV1Worker.SetMachineAnalysisInfo(MachineAnalysisActionType.CLOSE_LOOP, null);
        }

        public void SetMachineAnalysisServoOn()
        {
            this._hscV1Worker.SetMachineAnalysisInfo(MachineAnalysisActionType.SERVO_ON, null);
        }

        public void UpdateMachineAnalysis(MachineAnalysisParameters parameters)
        {
            if (GlobalValues.ProductModel != DriveProductModel.ISA_8E)
            {
                // Non-ISA_8E drives use V1 machine-analysis channels 4 and 5.
                this._hscV1Worker.SetMachineAnalysisChannelInfo(4, 5);                
            }
            else
            {
                // ISA_8E points V3 channels 1 and 2 at fixed signals 27 and 28.
                this._hscV3Worker.SetMonitorSignalInfo(1, 27);
                this._hscV3Worker.SetMonitorSignalInfo(2, 28);
            }

            // The parameters are stored on V1 after channel setup in both cases.
            this._hscV1Worker.SetMachineAnalysisInfo(MachineAnalysisActionType.UPDATE, parameters);
        }

        public void StartMachineAnalysis(int ms_duration)
        {
            // Channel choices come from the last UpdateMachineAnalysis call; this method sets none
            // and only sends START and begins the capture.
            this._hscV1Worker.SetMachineAnalysisInfo(MachineAnalysisActionType.START, null);
            if (GlobalValues.ProductModel != DriveProductModel.ISA_8E)
            {
                this._hscV1Worker.setHighSpeed(ms_duration);
            }
            else
            {
                this._hscV3Worker.SetOutputDataDuration(ms_duration);
                this._hscV3Worker.Start();
            }
        }

        public void StopMachineAnalysis()
        {
            // Like StopFRA, only V1 receives STOP; nothing is sent to V3 here.
            this._hscV1Worker.SetMachineAnalysisInfo(MachineAnalysisActionType.STOP, null);
        }

        #endregion
        #region Common Monitor

        /// <summary>
        /// Get signal from specified interval
        /// </summary>
        /// <param name="start"></param>
        /// <param name="stop"></param>
        /// <returns></returns>
        public List<TrendChannel> GetHSIntervalSignal(DateTime start, DateTime stop)
        {
            List<TrendChannel> result = null;

            // Uses V1 rather than V2 for non-ISA_8E, the same worker FRA and machine analysis
            // capture with on those drives.
            if (GlobalValues.ProductModel != DriveProductModel.ISA_8E)
            {
                result = _hscV1Worker.GetIntervalSignal(start, stop, true);
            }
            else
            {
                result = _hscV3Worker.GetIntervalSignal(start, stop);
            }

            return result;
        }

        #endregion

        #region Parameter

        /// <summary>
        /// Register Delegator of RefreshParameterList
        /// </summary>
        /// <param name="callbackFunc"></param>
        public void SetUICallback(DebugOutput callbackFunc)
        {
            // On ISA_8E the callback is not registered on any worker; only V1 takes a UI callback
            // here.
            if (GlobalValues.ProductModel != DriveProductModel.ISA_8E)
            {
                this._hscV1Worker.SetUICallback(callbackFunc);
            }
        }

        /// <summary>
        /// Init Parameter Controller
        /// </summary>
        public void InitParameter()
        {
            _parameterWorker.Init();
        }

        /// <summary>
        /// Init useful column of parameter table
        /// </summary>
        /// <param name="ColumnName"></param>
        public void InitTableColumn(List<string> ColumnName)
        {
            _parameterWorker.InitColumn(ColumnName);
        }

        /// <summary>
        /// Get Table Parameter by type
        /// </summary>
        /// <param name="parametertype"></param>
        /// <param name="Search_Keyword"></param>
        /// <param name="connected"></param>
        /// <returns></returns>
        public ParameterTable GetParameter(ParameterType parametertype, string Search_Keyword, bool connected = true)
        {
            return _parameterWorker.GetParameter(parametertype, Search_Keyword, connected);
        }

        public void GetNumberOfDIOPin(out int numDI, out int numDO)
        {
            this._parameterWorker.GetDIOCount(out numDI, out numDO);
        }

        public void GetDIOStatusParameter(out string DIParamName, out string DOParamName)
        {
            this._parameterWorker.GetDIOStatusParameter(out DIParamName, out DOParamName);
        }

        /// <summary>
        /// Get parameter name list of DI status
        /// </summary>
        /// <returns></returns>
        public string[] GetAllDIParameters(bool isMSC = false)
        {
            // Index 0 selects the DI parameter names and 1 selects DO, as GetAllDOParameters
            // shows.
            return this._parameterWorker.GetDIOParameterInfo(0, isMSC);
        }

        public string[] GetAllDOParameters(bool isMSC = false)
        {
            return this._parameterWorker.GetDIOParameterInfo(1, isMSC);
        }

        /// <summary>
        /// Add new Row Data into Datatable
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="Table"></param>
        public void DBE_AddNewDBData(int mode, System.Data.DataTable Table)
        {
            _parameterWorker.DBE_AddNewDBData(mode, Table);

        }

        /// <summary>
        /// Delete one Datatable
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="Table"></param>
        public void DBE_deleteDataTable(int mode, System.Data.DataTable Table)
        {
            _parameterWorker.DBE_deleteDataTable(mode, Table);
        }

        /// <summary>
        /// Get Table Data by type
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        public System.Data.DataTable DBE_getTableData(int mode)
        {
            return _parameterWorker.GetTableData(mode);
        }

        public string getAddrMapped(string parameter_group_code)
        {
            return _parameterWorker.getAddrMapped(parameter_group_code);
        }

        /// <summary>
        /// Clear all parameter related data tables
        /// </summary>
        public void clearAllParametersRelatedData()
        {
            _parameterWorker.clearAllParametersRelatedData();
        }

        /// <summary>
        /// Clear parameter data
        /// </summary>
        public void clearParametersRelatedData()
        {
            _parameterWorker.clearParametersRelatedData();
        }

        /// <summary>
        /// Clear monitor data
        /// </summary>
        public void clearMonitorRelatedData()
        {
            _parameterWorker.clearMonitorRelatedData();
        }

        /// <summary>
        /// Clear alarm data
        /// </summary>
        public void clearAlarmRelatedData()
        {
            _parameterWorker.clearAlarmRelatedData();
        }

        /// <summary>
        /// Clear digital input data
        /// </summary>
        public void clearDigitalInputRelatedData()
        {
            _parameterWorker.clearDigitalInputRelatedData();
        }

        /// <summary>
        /// Clear digital output data
        /// </summary>
        public void clearDigitalOutputRelatedData()
        {
            _parameterWorker.clearDigitalOutputRelatedData();
        }

        /// <summary>
        /// Save parameter into drive
        /// </summary>
        /// <param name="Parameter_Cells"></param>
        public ParameterWriteResult SaveParameter(List<ParameterCell> Parameter_Cells)
        {
            return _parameterWorker.SaveParameter(Parameter_Cells);
        }

        /// <summary>
        /// Change DigitalIO write mode to positive or negative
        /// </summary>
        /// <param name="isDI"></param>
        /// <param name="turnOn"></param>
        /// <returns></returns>
        public bool ChangeDigitalIOWriteMode(bool isDI, bool turnOn)
        {
            return _parameterWorker.ChangeDigitalIOWriteMode(isDI, turnOn);
        }

        /// <summary>
        /// Mask digital input or output
        /// </summary>
        /// <param name="isDI"></param>
        /// <param name="onOffList"></param>
        /// <returns></returns>
        public bool WriteDigitalIOParameter(bool isDI, List<string> onOffList)
        {
            return _parameterWorker.WriteDigitalIOParameter(isDI, onOffList);
        }

        /// <summary>
        /// Get Digital IO Information
        /// </summary>
        /// <returns></returns>
        public DigitalIOInfo GetDigitalIOInfo()
        {
            return _parameterWorker.GetDigitalIOInfo();
        }

        /// <summary>
        /// Turn Servo On or Off
        /// </summary>
        /// <param name="turnOn"></param>
        public bool TurnServoOnOff(bool turnOn)
        {
            return _parameterWorker.TurnServoOnOff(turnOn);
        }

        public bool GetJogPositionInfo(ref int speed, ref int accTime, ref int decTime, ref int sCurve)
        {
            return _parameterWorker.getJOGPositionInfo(ref speed, ref accTime, ref decTime, ref sCurve);
        }

        public ErrorCode SetJOGParameterInfo(uint speed, uint accDecTime)
        {
            return _parameterWorker.SetJOGInfo(speed, accDecTime);
        }

        public void SetAutoTuningInfo(bool isStart, bool isLowRigidity)
        {
            _parameterWorker.SetAutoTuningInfo(isStart, isLowRigidity);
        }

        public OneTouchTuningParameters GetAutoTuningInfo()
        {
            return _parameterWorker.GetAutoTuningInfo();
        }

        public ushort GetPositionModeFlag()
        {
            // Reads the same flag word that IsSONSupported tests.
            return this._parameterWorker.GetUniqueCommandFlag(0x01, 0);
        }

        public ushort GetTimeoutFlag()
        {
            return this._parameterWorker.GetUniqueCommandFlag(0x02, 4);
        }

        /// <summary>
        /// Get SON flag of current POS drive.
        /// </summary>
        /// <returns></returns>
        public bool IsSONSupported()
        {
            var flag = this._parameterWorker.GetUniqueCommandFlag(0x01, 0);
            // Bit 9 (0x0200) of that word indicates SON support: 0x0280 gives true, 0x0080 gives
            // false.
            if ((flag & (ushort)0x0200) == 0x0200)
                return true;
            else
                return false;
        }

        public bool GetPositionModeInfo(ref bool isCompleted, ref ushort settlingTime)
        {
            return this._parameterWorker.GetPositionModeInfo(ref isCompleted, ref settlingTime);
        }

        public bool SetParameterValue(MotionParameterType type, int value)
        {
            return this._parameterWorker.SetParameterValue(type, value);
        }

        public bool CheckMotionIsCompleted(UniqueCommandType type)
        {
            return this._parameterWorker.checkMotionIsCompleted(type);
        }

        public ErrorCode SetJOGPositionInfo(UniqueCommandType type, MotionState state,
            MotionParameters parameters = null, bool isSupportServoOn = false)
        {
            return this._parameterWorker.setJOGPositionInfo(type, state, parameters, isSupportServoOn);
        }

        public ErrorCode SetJOGPositionInfo(UniqueCommandType type, ushort[] dataArray)
        {
            return this._parameterWorker.setJOGPositionInfo(type, dataArray);
        }

        public void AddAlarmHistoryInfo(AlarmHistoryInfo info)
        {
            this._parameterWorker.SaveAlarmHistory(info);
        }

        public List<AlarmHistoryInfo> GetAlarmHistoryList()
        {
            return this._parameterWorker.GetAlarmHistoryList();
        }

        /// <summary>
        /// using alarmCode to calculate the alarm code and alarm value.
        /// </summary>
        /// <param name="alarmValue"></param>
        /// <param name="forceRefresh"></param>
        /// <returns></returns>
        public List<AlarmTable> ParseAlarmInfo(ulong alarmValue, ref bool forceRefresh)
        {
            return this._parameterWorker.parseAlarmInformation(alarmValue, ref forceRefresh);
        }

        public void DeleteAlarmInfo(long alarmTime)
        {
            this._parameterWorker.DeleteAlarmHistory(alarmTime);
        }

        public void DeleteAllAlarmInfo()
        {
            this._parameterWorker.DeleteAllAlarmHistory();
        }

        public Dictionary<string, double> GetAutoTuneParameter(List<string> paramList)
        {
            return this._parameterWorker.GetAutoTuneParameter(paramList);
        }

        public bool IsMSCSupported()
        {
            return this._parameterWorker.CheckMSCSupported();
        }

        /// <summary>
        /// Write parameters
        /// </summary>
        /// <param name="firstParameterName"></param>
        /// <param name="dataArray"></param>
        /// <returns></returns>
        public ParameterWriteResult WriteParameters(string firstParameterName, int[] dataArray)
        {
            return this._parameterWorker.WriteParameters(firstParameterName, dataArray);
        }

        public string[] GetParameterDescription(string parameterName)
        {
            return this._parameterWorker.GetParameterDescription(parameterName);
        }

        public List<ParameterCategoryInfo> GetParameterCategories()
        {
            return this._parameterWorker.GetParameterCategoriesInfo();
        }

        public void CompleteParameterCategoriesInfo(List<ParameterCategoryInfo> infoList)
        {
            this._parameterWorker.CompleteParameterCategoriesInfo(infoList);
        }

        public void CompleteParameterGroupInfo(List<ParameterCategoryInfo> infoList)
        {
            this._parameterWorker.CompleteParameterGroupInfo(infoList);
        }

        public bool IsMultipleSignalsReadSupported()
        {
            return this._parameterWorker.IsMultipleSignalsRead();
        }

        #region ## For ParameterChangedInfoForm

        public void GetParameterDescription(string parameter, out System.Data.DataTable optionDescription, out System.Data.DataTable maskDescription)
        {
            this._parameterWorker.GetParameterOptionDescription(parameter, out optionDescription, out maskDescription);
        }

        #endregion

        #endregion

        #region ## For eCam Engine
        /// <summary>
        /// Get eDrive Error Point Number
        /// </summary>
        public byte[] GeteCam_PntNum()
        {
            // Every eCam method forwards its arguments unchanged to the parameter worker; byte
            // arrays are neither copied nor checked at this level.
            return this._parameterWorker.GeteCam_PntNum();
        }
        /// <summary>
        /// Get eCam Curve of Y axis
        /// </summary>
        public byte[] GeteCam_EEY(ushort _datalen, ushort _eeAddress)
        {
            return this._parameterWorker.GeteCam_EEY(_datalen, _eeAddress);
        }
        /// <summary>
        /// Get eCam Curve of X axis
        /// </summary>
        public byte[] GeteCam_EEX(ushort _datalen, ushort _eeAddress)
        {
            return this._parameterWorker.GeteCam_EEX(_datalen, _eeAddress);
        }
        /// <summary>
        /// Get Finall Generate Curve (Y axis) for Enging
        /// </summary>
        public byte[] GeteCurve_Y(ushort _num, ushort _eeAddress)
        {
            return this._parameterWorker.GeteCurve_Y(_num, _eeAddress);
        }
        /// <summary>
        /// Get Finall Generate Curve (X axis) for Engine
        /// </summary>
        public byte[] GeteCurve_X(ushort _num)
        {
            return this._parameterWorker.GeteCurve_X(_num);
        }
        /// <summary>
        /// Send eCurve(Y) data to eDrive
        /// </summary>
        public bool SeteCurve_Y(byte[] data)
        {
           return this._parameterWorker.SeteCurve_Y(data);
        }
        /// <summary>
        /// Send eCurve(X) data to eDrive
        /// </summary>
        public bool SeteCurve_X(byte[] data)
        {
            return this._parameterWorker.SeteCurve_X(data);
        }
        /// <summary>
        /// Send eCam Flag
        /// </summary>
        public bool SeteCam_Flag(ushort _datalen, byte _flag)
        {
            return this._parameterWorker.SeteCam_Flag(_datalen, _flag);
        }
        /// <summary>
        /// Check eCam Process is Complete
        /// </summary>
        public void CheckeCam_Process(out ushort _result, out ushort _pnum)
        {
            this._parameterWorker.CheckeCam_Process(out _result, out _pnum);
        }
        #endregion

        #region Trend Monitor

        /// <summary>
        /// Init TrendMonitor
        /// </summary>
        public void InitSignal()
        {
            // The trend worker starts with no callback; StartTrend attaches this service.
            _trendMonitorWorker.Init();
            _trendMonitorWorker.SetTrendMonitorCallback(null);
        }

        /// <summary>
        /// Read all parameters that are able to monitor
        /// </summary>
        /// <returns></returns>
        public List<string> GetTrendParameters()
        {
            return _trendMonitorWorker.GetTrendParameters();
        }

        /// <summary>
        /// Reset trend monitor parameters
        /// </summary>
        public void ResetChannel()
        {
            _trendMonitorWorker.ResetChannel();
        }

        /// <summary>
        /// Start the trend monitor
        /// </summary>
        public void StartTrend(bool isMultiRead = false)
        {
            // Attaches this service before starting, so the worker has a callback target before
            // the run begins.
            _trendMonitorWorker.SetTrendMonitorCallback(this);
            _trendMonitorWorker.StartTrend(isMultiRead);
        }

        /// <summary>
        /// Terminate the trend monitor
        /// </summary>
        public void StopTrend()
        {
            // Detaches before stopping, so the worker no longer refers to this service once it is
            // stopped.
            _trendMonitorWorker.SetTrendMonitorCallback(null);
            _trendMonitorWorker.StopTrend();
        }

        /// <summary>
        /// Set signal into trend monitor
        /// </summary>
        /// <param name="signals"></param>
        public void SetTrend(List<TrendChannel> signals)
        {
            _trendMonitorWorker.SetTrend(signals);
        }

        /// <summary>
        /// Set engineering mode signals
        /// </summary>
        public void SetEngineeringMode(bool enable)
        {
            _trendMonitorWorker.EngineeringMode = enable;
        }

        /// <summary>
        /// IUpdateUIInterface: SetTrendMonitorCallback
        /// </summary>
        /// <param name="callbackFunc"></param>
        public void SetTrendMonitorCallback(Action<ErrorCodeType, uint> callbackFunc)
        {
            // Stores the handler that SetTrendMonitorResult forwards to; passing null turns
            // forwarding off.
            this.ResultCallback = callbackFunc;
        }

        /// <summary>
        /// IUpdateUIInterface: trendMonitor for result of getting trend monotor
        /// </summary>
        /// <param name="type"></param>
        /// <param name="errcode"></param>
        public void SetTrendMonitorResult(ErrorCodeType type, uint errcode)
        {
            // With no handler set, results are dropped without error.
            if (this.ResultCallback != null)
            {
                this.ResultCallback(type, errcode);
            }
        }

        /// <summary>
        /// Public field, so callers can also assign or replace it directly without calling
        /// SetTrendMonitorCallback.
        /// </summary>
        public Action<ErrorCodeType, uint> ResultCallback;

        /// <summary>
        /// Get signal from specified interval
        /// </summary>
        /// <param name="start"></param>
        /// <param name="stop"></param>
        /// <returns></returns>
        public List<TrendChannel> GetIntervalSignal(DateTime start, DateTime stop)
        {
            // Reads from the trend worker, not an HSC worker; high-speed captures are read through
            // GetHSIntervalSignal or GetHSCIntervalSignal.
            return _trendMonitorWorker.GetIntervalSignal(start, stop, true);
        }
        #endregion
    }
}
