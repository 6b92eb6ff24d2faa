/*
 * Polls a servo drive for the chosen monitor signals on background threads and buffers scaled,
 * timestamped samples for the UI to fetch by time window. ResetChannel builds a
 * param_code-to-address map and per-address scaling entries in GlobalValues.ParameterProperty from
 * the monitor parameter table. SetTrend turns chosen channels into parallel setting and address
 * lists. StartTrend clears old data and starts two threads: TrendReadData sends trend requests,
 * and TrendProcessData drains each address's DataList into the shared signalData buffer.
 * GlobalValues.readSignal is the run flag both loops watch, and GetIntervalSignal reads signalData
 * under its lock, resuming where the last read stopped.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;

using ServoAPI.app;
using ServoAPI.app.models;
using static ServoAPI.app.models.DataStructure;
using ServoAPI.app.views;

namespace ServoAPI.app.controllers
{
    class Trend_Monitor_API
    {
        #region Member

        /// <summary>
        /// Every device request in this class goes through this single ServoCommunication instance.
        /// </summary>
        private ServoCommunication myCommunication = ServoCommunication.GetInst();

        /// <summary>
        /// Static, so it is shared by all instances; the processing thread appends and
        /// GetIntervalSignal reads, both while locking this list.
        /// </summary>
        private static List<Signal> signalData = new List<Signal>();
        /// <summary>
        /// Static callback target; StartTrend does nothing beyond clearing buffers while it is
        /// null.
        /// </summary>
        private static Trend_Monitor_Interface _UIinterface = null;
        /// <summary>
        /// Filled by ResetChannel; SetTrend looks channel names up here, so ResetChannel must run
        /// first.
        /// </summary>
        private Dictionary<string, int> _dictSignalAddress = new Dictionary<string, int>();
        /// <summary>
        /// Runs TrendReadData; a non-null value stops StartTrend from starting a second sender.
        /// </summary>
        private Thread TrendWrite;
        /// <summary>
        /// Runs TrendProcessData; StopTrend sets it back to null once the thread ends.
        /// </summary>
        private Thread TrendReceived;
        /// <summary>
        /// Index in signalData where the next realtime GetIntervalSignal scan begins; StartTrend
        /// and non-realtime queries reset it to 0.
        /// </summary>
        private int m_searchID; // this member will be used for processing signal downloaded data from device.
        /// <summary>
        /// Chosen by StartTrend: false sends one GET_TREND_VALUE per address, true sends one
        /// GET_TREND_VALUE2 for all addresses.
        /// </summary>
        private bool _isReadMultipleSignals;
        private bool disTrend = false;

        #endregion Member
        #region PROPERTIES
        /// <summary>
        /// When false, GetTrendParameters hides rows whose reserved column is "1".
        /// </summary>
        public bool EngineeringMode { private get; set; }
        #endregion

        #region SUBFUNCTION
        /// <summary>
        /// Base of the monitor address block; StartTrend tests offsets 0x34 to 0x42 from it, giving
        /// 0x2034 to 0x2042 for the 0x2000 base.
        /// </summary>
        private int _startAddr
        {
            get
            {
                return GlobalValues.ProductModel == DriveProductModel.ISA_8E ? 0x9000 : 0x2000;
            }
        }
        #endregion

        #region Method
        //read trend monitor from GUI 2015/9/24 
        public void Init()
        {
            EngineeringMode = false;
        }

        public void SetTrendMonitorCallback(Trend_Monitor_Interface UIinterface)
        {
            _UIinterface = UIinterface;
        }

        public void SetProduct(object productModel)
        {
        }
        ///<summary>
        ///Reset channels when communication port changed 20/1/2016
        ///</summary>
        public void ResetChannel()
        {
            // Rebuilds both lookups from scratch, so stale addresses and buffered DataList samples
            // from the previous port are dropped.
            _dictSignalAddress.Clear();
            GlobalValues.ParameterProperty = new Dictionary<int, PercentValueDotTick>();
            IEnumerable<DataRow> rows = DeviceInfoDatabase.SERVO_getMonitorParamTable().Rows.Cast<DataRow>();
            foreach (DataRow r in rows)
            {
                // Skips the first two characters and parses the next four as hex, so "0x2034"
                // gives 0x2034; a shorter string throws outside the try.
                int address = Convert.ToInt32(Convert.ToString(r["addr_mapped"]).Substring(2, 4), 16);
                // A duplicate param_code throws here, outside the try, and ends the rebuild.
                _dictSignalAddress.Add(Convert.ToString(r["param_code"]), address);
                // A leading "/" marks a divisor: "/10" stores 10 with isDiv true, while "0.1"
                // stores 0.1 as a multiplier.
                bool isDiv = r["unit_convert"].ToString().StartsWith("/");
                // A bad number or a duplicate address only shows a message box and leaves that row
                // without scaling; invariant culture keeps "0.1" parsing the same on any locale.
                try
                {
                    GlobalValues.ParameterProperty.Add(address, new PercentValueDotTick(
                        100, 0, isDiv ? Convert.ToDouble(r["unit_convert"].ToString().Substring(1), CultureInfo.InvariantCulture) : Convert.ToDouble(r["unit_convert"].ToString(), CultureInfo.InvariantCulture),
                        0, isDiv));
                }
                catch (System.Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.ToString());
                }
             }
        }

        /// <summary>
        /// Builds display strings as "code: brief [unit]", leaving out any part equal to "N/A", so
        /// brief "Speed" and unit "N/A" give "code: Speed".
        /// </summary>
        public List<string> GetTrendParameters()
        {
            List<string> list = new List<string>();
            try
            {
                IEnumerable<DataRow> rows = DeviceInfoDatabase.SERVO_getMonitorParamTable().Rows.Cast<DataRow>();
                foreach (DataRow r in rows)
                {
                    if (!(EngineeringMode == false && r["reserved"].ToString().Equals("1")))
                    {
                        string strParameter = Convert.ToString(r["param_code"]);
                        if (!Convert.ToString(r["brief"]).Equals("N/A"))
                        {
                            strParameter = strParameter + ": " + Convert.ToString(r["brief"]);
                        }
                        if (!Convert.ToString(r["unit"]).Equals("N/A"))
                        {
                            strParameter = strParameter + " [" + Convert.ToString(r["unit"]) + "]";
                        }
                        list.Add(strParameter);
                    }
                }
                // The sentinel always comes last; SetTrend skips channels carrying this exact
                // name.
                list.Add("No Signal Selected");
            }
            catch
            {
                // Any failure, such as a missing column, returns null rather than a partial list.
                return null;
            }
            return list;
        }

        /// <summary>
        /// Refills both lists in step, so entry i of Trend_signal_setting always matches address i
        /// of Trend_signal_parameter_addr, which the processing thread relies on. Any name other
        /// than the sentinel must be a key of _dictSignalAddress or the lookup throws.
        /// </summary>
        public void SetTrend(List<TrendChannel> signals)
        {
            GlobalValues.Trend_signal_setting.Clear();
            GlobalValues.Trend_signal_parameter_addr.Clear();
            for (int i = 0; i < signals.Count; i++)
            {
                if (!signals[i].ParameterName.Equals("No Signal Selected"))
                {
                    GlobalValues.Trend_signal_setting.Add(signals[i]);
                    GlobalValues.Trend_signal_parameter_addr.Add((ushort)_dictSignalAddress[signals[i].ParameterName]);
                }
            }
        }

        public void StartTrend(bool isMultiRead = false)
        {
            // Old samples are cleared and the scan index rewound, so the first GetIntervalSignal
            // sees only this run.
            lock (signalData) { signalData.Clear(); }
            m_searchID = 0;
            _isReadMultipleSignals = isMultiRead;
            // Without a callback no threads start and readSignal is left unchanged.
            if (_UIinterface == null)
            {
                return;
            }
            bool GetOscData = false;
            for (int i = 0; i < GlobalValues.Trend_signal_parameter_addr.Count; i++)
            {
                // The indexer throws for an address ResetChannel did not register; clearing drops
                // samples left from a previous run.
                GlobalValues.ParameterProperty[GlobalValues.Trend_signal_parameter_addr[i]].DataList.Clear();
                // If any selected address lies in the 0x34..0x42 offset range, SET_WORKING_VALUE
                // is sent once. With base 0x2000, address 0x2040 triggers it and 0x2033 does not,
                // and GetOscData keeps it from repeating.
                if (GetOscData == false && GlobalValues.Trend_signal_parameter_addr[i] >= (_startAddr + 0x34) && GlobalValues.Trend_signal_parameter_addr[i] <= (_startAddr + 0x42))
                {
                    myCommunication.issueIOCommand(ServoCommunication.CommandType.SET_WORKING_VALUE, new Object[] { 0x2032, 0x01 });
                    GetOscData = true;
                }
            }
            // Set before the threads start, because both loops end as soon as it is false.
            GlobalValues.readSignal = true;
            // A thread is created only when its field is null, so calling StartTrend again without
            // StopTrend keeps the running threads.
            if (TrendReceived == null)
            {
                TrendReceived = new Thread(TrendProcessData);
                TrendReceived.Name = "TrendReceivedThread";
                TrendReceived.Start();
            }
            if (TrendWrite == null)
            {
                TrendWrite = new Thread(TrendReadData);
                TrendWrite.Name = "TrendWriteThread";
                TrendWrite.Start();
            }
        }

        /// <summary>
        /// Blocks the caller, polling every 5 ms, until each loop notices the cleared flag and
        /// ends; the fields are then nulled so a later StartTrend makes fresh threads.
        /// </summary>
        public void StopTrend()
        {
            GlobalValues.readSignal = false;
            if (TrendWrite != null)
            {
                while (TrendWrite.IsAlive == true) { Thread.Sleep(5); }
                TrendWrite = null;
            }
            if (TrendReceived != null)
            {
                while (TrendReceived.IsAlive == true) { Thread.Sleep(5); }
                TrendReceived = null;
            }
        }

        private void TrendWriteThread()
        {
            while (GlobalValues.readSignal)
            {
                if (disTrend != true)
                {
                    for (int i = 0; i < GlobalValues.Trend_signal_parameter_addr.Count; i++)
                    {
                        myCommunication.issueIOCommand(ServoCommunication.CommandType.GET_TREND_VALUE, GlobalValues.Trend_signal_parameter_addr[i]);
                    }
                    disTrend = true;
                }
            }
        }

        private void TrendReceivedThread()
        {
            while (true)
            {
                if (disTrend == true)
                {
                    try
                    {
                        DateTime now = DateTime.Now;
                        for (int i = 0; i < GlobalValues.Trend_signal_setting.Count; i++)
                        {
                            int addr = GlobalValues.Trend_signal_parameter_addr[i];
                            if (GlobalValues.ParameterProperty.ContainsKey(addr) && GlobalValues.ParameterProperty[addr].is_valid)
                            {
                                double tmp_value = GlobalValues.ParameterProperty[addr].is_div ?
                                    GlobalValues.ParameterProperty[addr].value / GlobalValues.ParameterProperty[addr].dot :
                                    GlobalValues.ParameterProperty[addr].value * GlobalValues.ParameterProperty[addr].dot;

                                Signal signal_tmp = new Signal(GlobalValues.Trend_signal_setting[i].channelId, Convert.ToString(tmp_value, CultureInfo.InvariantCulture), now.Ticks, GlobalValues.ParameterProperty[addr].now_tick);
                                lock (signalData) { signalData.Add(signal_tmp); }
                            }
                        }
                        disTrend = false;
                        continue;
                    }
                    catch
                    {
                        continue;
                    }
                }
                if (GlobalValues.readSignal == false)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Only sends requests and never reads DataList itself. Single mode waits 3 ms between
        /// addresses. In multi mode a non-SUCCESS reply triggers a connection check, and a
        /// disconnect is reported through the callback.
        /// </summary>
        private void TrendReadData()
        {
            while (GlobalValues.readSignal)
            {
                if (!_isReadMultipleSignals)
                {
                    for (int i = 0; i < GlobalValues.Trend_signal_parameter_addr.Count; i++)
                    {
                        myCommunication.issueIOCommand(ServoCommunication.CommandType.GET_TREND_VALUE, GlobalValues.Trend_signal_parameter_addr[i]);
                        Thread.Sleep(3);
                    }
                }
                else
                {
                    ErrorCode retCode = (ErrorCode)myCommunication.issueIOCommand(ServoCommunication.CommandType.GET_TREND_VALUE2, GlobalValues.Trend_signal_parameter_addr.Cast<Object>().ToArray());
                    if (retCode != ErrorCode.SUCCESS)
                    {
                        bool isConnectOK = (bool)myCommunication.issueIOCommand(ServoCommunication.CommandType.CHECK_CONNECT, null);
                        if (_UIinterface != null && !isConnectOK)
                        {
                            _UIinterface.SetTrendMonitorResult(ErrorCodeType.SERIAL_PORT, (uint)SerialPortErrorCode.ERROR_DISCONNECTED);
                        }
                    }
                    Thread.Sleep(3);
                }
            }
        }

        /// <summary>
        /// do-while gives at least one pass even if readSignal is already false. Each pass takes at
        /// most the oldest DataList entry per selected address and scales it. A raw 1234 with
        /// divisor 10, or with multiplier 0.1, gives 123.4. The value is stored as an invariant
        /// string with the pass time and the entry's fetchTicks.
        /// </summary>
        private void TrendProcessData()
        {
            do
            {
                DateTime now = DateTime.Now;
                for (int i = 0; i < GlobalValues.Trend_signal_setting.Count; i++)
                {
                    int addr = GlobalValues.Trend_signal_parameter_addr[i];
                    if (GlobalValues.ParameterProperty.ContainsKey(addr) && GlobalValues.ParameterProperty[addr].DataList.Count != 0)
                    {
                        if (GlobalValues.ParameterProperty[addr].DataList[0].isValid)
                        {
                            double tmp_value = GlobalValues.ParameterProperty[addr].is_div ?
                                GlobalValues.ParameterProperty[addr].DataList[0].dataValue / GlobalValues.ParameterProperty[addr].dot :
                                GlobalValues.ParameterProperty[addr].DataList[0].dataValue * GlobalValues.ParameterProperty[addr].dot;

                            Signal signal_tmp = new Signal(GlobalValues.Trend_signal_setting[i].channelId, Convert.ToString(tmp_value, CultureInfo.InvariantCulture), now.Ticks, GlobalValues.ParameterProperty[addr].DataList[0].fetchTicks);
                            lock (signalData) { signalData.Add(signal_tmp); }
                        }
                        // Runs for invalid entries too, so they are dropped without adding a
                        // sample.
                        GlobalValues.ParameterProperty[addr].DataList.RemoveAt(0);
                    }
                }
            }
            while (GlobalValues.readSignal);
        }

        /// <summary>
        /// Returns samples whose datetime falls in [start, stop), scanning from m_searchID. For
        /// example, with 10 buffered samples and m_searchID 4 it scans 4..9 and leaves m_searchID
        /// at 10, so a sample skipped as outside the window is never revisited by later realtime
        /// calls. Passing is_realtime false rescans from 0.
        /// </summary>
        public List<TrendChannel> GetIntervalSignal(DateTime start, DateTime stop, bool is_realtime = true)
        {
            List<TrendChannel> fecthData = new List<TrendChannel>();
            fecthData.Clear();
            if (!is_realtime)
            {
                m_searchID = 0;
            }
            int i;
            lock (signalData)
            {
                for (i = m_searchID; i < signalData.Count; i++)
                {
                    if ((signalData[i].datetime >= start.Ticks) && (signalData[i].datetime < stop.Ticks))
                    {
                        TrendChannel tmp = new TrendChannel(signalData[i].channelId, null, Convert.ToDouble(signalData[i].value, CultureInfo.InvariantCulture), signalData[i].datetime, signalData[i].faketime);
                        fecthData.Add(tmp);
                    }
                }
                // After the loop i equals signalData.Count, the point where the next realtime scan
                // resumes.
                m_searchID = i;
            }
            return fecthData;
        }
        #endregion Method
    }
}
