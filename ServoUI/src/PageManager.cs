/*
 * Keeps the registry of open UI pages, moves device data and notifications between the service
 * layer and those pages, and wraps device commands. addNewPage creates at most one form per
 * PageType, with rules about which pages may be open together, and registers it in two maps. A 500
 * ms timer posts a refresh to every registered form that has refresh mode. A background monitor
 * thread polls alarm and digital IO data and publishes alarm text through InfoCenter.
 * InformationChanged receives InfoCenter notifications, forwards them to the right forms, and
 * stops or restarts the monitor thread when the connection changes. Device calls pause the timer
 * and the monitor's polling, and take a per-operation lock from m_lockList.
 */
using ServoAPI;
using ServoAPI.app.models;
using static ServoAPI.app.models.DataStructure;
using ServoUI.app.views;
using ServoUI.app.views.Tool;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Timers;
using System.Windows.Forms;

namespace ServoUI
{
    /// <summary>
    /// GetInst returns the most recently constructed instance, because each constructor call
    /// overwrites the static field.
    /// </summary>
    public sealed class PageManager
    {
        #region Variable
        /// <summary>
        /// Selects what Process_dictWndFunc does to the form/handler map; GET_INSTANCE changes
        /// nothing and only returns the map.
        /// </summary>
        enum PROCESS_TYPE
        {
            ADD,
            REMOVE,
            GET_INSTANCE
        }
        /// <summary>
        /// Result of handleDisconnected: MonitorThreadFunc keeps polling on CONNECTED and returns
        /// on DISCONNECTED or RECONNECTING.
        /// </summary>
        private enum ConnectionStatus
        {
            CONNECTED,
            DISCONNECTED,
            RECONNECTING
        }

        public string EngineeringCode { get { return "23357403"; } }
        static PageManager _inst = null;
        IMainWindow _mainPage;
        WaitInProgressForm m_progressFrm = WaitInProgressForm.GetInstance();
        private ResourceManager m_resMgr = null;

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, which is why the tick
        /// reaches forms through BeginInvoke rather than by calling them directly.
        /// </summary>
        private System.Timers.Timer _timerMonitor = null;
        /// <summary>
        /// True while a MONITOR page is registered; it makes the monitor thread read the full
        /// AlarmMonitor table instead of AlarmOnly.
        /// </summary>
        bool m_isMonitorOn = false;
        /// <summary>
        /// True while an IO_MONITOR page is registered; it makes each monitor pass refresh
        /// m_digitalIOMonitorInfo.
        /// </summary>
        bool m_isIOMonitorOn = false;
        /// <summary>
        /// Latest alarm table written by the monitor thread and read by GetAlarmDataInfo from other
        /// threads; null after a failed read.
        /// </summary>
        ParameterTable ParameterAlarmMonitor = null;
        /// <summary>
        /// Last alarm word reported. It is reset to 0 on disconnect, on an empty alarm list and on
        /// restart, so an alarm still present after reconnection is reported again.
        /// </summary>
        ulong m_prevAlarmValue = 0;
        /// <summary>
        /// Loop condition of MonitorThreadFunc: StopMonitor sets it, while StartMonitor and
        /// resetConnectionInfo clear it before starting a thread.
        /// </summary>
        bool m_forceStopMonitor = false;
        /// <summary>
        /// Mirrors the timer: SetTimerState(false) sets it, and the monitor thread then skips its
        /// device reads but keeps looping.
        /// </summary>
        bool _pauseMonitor = true;

        /// <summary>
        /// Forms that get timer refreshes and broadcast notifications, each with the show handler
        /// given to addNewPage; only Process_dictWndFunc changes it, under m_lockList[0].
        /// </summary>
        Dictionary<BaseForm, EventHandler> _dictWndFunc;
        /// <summary>
        /// Holds at most one form per PageType, because addNewPage returns null for a type that is
        /// already present.
        /// </summary>
        Dictionary<PageType, BaseForm> _dictWindows;

        object _dictLock = new object();
        /// <summary>
        /// Copy of the AlarmMonitor data table, written by the monitor thread while a MONITOR page
        /// is open, or loaded on demand by GetMonitorDataInfo.
        /// </summary>
        DataTable _dtMonitor = null;

        Thread _monitorThread = null;

        /// <summary>
        /// Maps a language name to its font; SetCurrentLanguage must name a key added here before
        /// GetCurrentFont is called.
        /// </summary>
        Dictionary<string, Font> m_LanguagePair = null;
        string m_CurrentLanguage = null;

        DebugOutputForm m_debugOut = new DebugOutputForm();
        //store the info of the current digital IO status
        public DigitalIOInfo m_digitalIOMonitorInfo { get; private set; }
        //for waitOnBtn is clicked
        Thread _waitingThread = null;

        /// <summary>
        /// Each device operation locks its own slot, so concurrent calls of one operation run one
        /// at a time while different operations do not block each other; slot 0 guards
        /// _dictWndFunc.
        /// </summary>
        List<object> m_lockList;
        #endregion

        #region Initial and API basic program

        /// <summary>
        /// Publishes this object as the shared instance and then starts the timer, so refresh ticks
        /// can fire as soon as the constructor returns.
        /// </summary>
        public PageManager(IMainWindow mainWindow)
        {
            _mainPage = mainWindow;
            _inst = this;
            initialize();
        }

        /// <summary>
        /// Returns null when the main window's instance is not a Form, because of the as cast.
        /// </summary>
        public Form GetMainWindow()
        {
            return _mainPage.GetInstance() as Form;
        }

        /// <summary>
        /// Null until the first PageManager has been constructed.
        /// </summary>
        public static PageManager GetInst()
        {
            return _inst;
        }

        /// <summary>
        /// The maps are created before the timer starts because every tick enumerates _dictWndFunc;
        /// subscribing first routes connection changes to InformationChanged from the start.
        /// </summary>
        void initialize()
        {
            InfoCenter.GetInst().Notify += InformationChanged;

            m_lockList = new List<object>();
            // Creates slots 0 to 34; the highest index used is 34, in DisableMachineAnalysis.
            for (int i = 0; i < 35; i++)
            {
                m_lockList.Add(new object());
            }

            _dictWndFunc = new Dictionary<BaseForm, EventHandler>();
            _dictWindows = new Dictionary<PageType, BaseForm>();
            m_LanguagePair = new Dictionary<string, Font>();

            _timerMonitor = new System.Timers.Timer();
            //monitor per 0.5 second.
            _timerMonitor.Interval = 500;
            _timerMonitor.Elapsed += new ElapsedEventHandler(_timerMonitor_Tick);

            // Same pairing as SetTimerState(true): polling is unpaused together with starting the
            // timer.
            _pauseMonitor = false;
            _timerMonitor.Start();
        }

        /// <summary>
        /// Gives the monitor thread about 100 ms (10 waits of 10 ms) to end on its own, then aborts
        /// it if it is still running; a failed abort is only logged.
        /// </summary>
        public void terminateThread()
        {
            int abortDelay = 10;
            if (_monitorThread != null && _monitorThread.IsAlive)
            {
                // The post-decrement tests 10 down to 1, so the loop sleeps at most ten times.
                while (_monitorThread.IsAlive && abortDelay-- > 0)
                {
                    Thread.Sleep(10);
                }
                
                    try
                    {
                      
                        if(_monitorThread.IsAlive) _monitorThread.Abort();
                        else Console.WriteLine("thread is not alive 1");

                        
                    }
                    catch
                    {
                        Console.WriteLine("_monitorThread.Abort() fail!!");
                    }
              
            }
        }
        #endregion

        #region Page Manager
        /// <summary>
        /// Enum.TryParse also accepts numeric strings, and IsDefined rejects numbers that match no
        /// member; "99" parses but returns null unless 99 is a defined PageType.
        /// </summary>
        public BaseForm GetPage(string typeName)
        {
            PageType pt;
            if (Enum.TryParse(typeName, out pt))
            {
                if (Enum.IsDefined(typeof(PageType), pt)
                    && _dictWindows.ContainsKey(pt))
                    return _dictWindows[pt];
            }

            return null;
        }

        public List<BaseForm> GetPages()
        {
            // Returns a new list, so callers can close pages while they iterate over it.
            return _dictWindows.Values.ToList<BaseForm>();
        }

        /// <summary>
        /// Returns null for a type that already has a page, for a JOG/POSITION/AUTOTUNE conflict or
        /// for an unlisted type; otherwise it creates the form, registers it in both maps and
        /// stores showHandler without calling it.
        /// </summary>
        public BaseForm addNewPage(PageType type, EventHandler showHandler, bool refreshMode)
        {
            if (_dictWindows.ContainsKey(type))
                return null;

            BaseForm frm = null;
            switch (type)
            {
                case PageType.SETUP:
                    break;
                case PageType.PARAMETER:
                    frm = new OverviewForm(_mainPage);
                    break;
                case PageType.PARAMETER_CATEGORY:
                    frm = new ParameterCategoryForm(_mainPage);
                    break;
                case PageType.MONITOR:
                    frm = new MonitorDisplayAllForm(_mainPage);
                    // The monitor thread switches to the full AlarmMonitor read on its next pass.
                    m_isMonitorOn = true;
                    break;
                case PageType.ALARM:
                    frm = new AlarmForm(_mainPage);
                    break;
                case PageType.SCOPE:
                    frm = new OscilloscopeForm(_mainPage);
                    break;
                case PageType.IO:
                    frm = new DigitalIOForm(_mainPage);
                    break;
                case PageType.JOG:
                    // JOG, POSITION and AUTOTUNE exclude each other, so at most one of the three
                    // is registered at any time.
                    if (_dictWindows.ContainsKey(PageType.POSITION) || _dictWindows.ContainsKey(PageType.AUTOTUNE))
                        return null;
                    frm = new JOGForm(_mainPage);
                    break;
                case PageType.POSITION:
                    if (_dictWindows.ContainsKey(PageType.JOG) || _dictWindows.ContainsKey(PageType.AUTOTUNE))
                        return null;
                    frm = new PositionForm(_mainPage);
                    break;
                case PageType.FRA:
                    frm = new AnalyzerForm(_mainPage);
                    break;
                case PageType.IO_MONITOR:
                    frm = new MonitorIOForm(_mainPage);
                    m_isIOMonitorOn = true;
                    break;
                case PageType.AUTOTUNE:
                    if (_dictWindows.ContainsKey(PageType.JOG) || _dictWindows.ContainsKey(PageType.POSITION))
                        return null;
                    frm = new AutoTuneForm(_mainPage);
                    break;
                case PageType.ECAM:
                    frm = new ECamForm(_mainPage);
                    break;
                case PageType.REGENERATION:
                    frm = new RegenerationPowerCalculationForm(_mainPage);
                    break;
                case PageType.WAITING:
                    break;
                case PageType.MACHINE_ANALYSIS:
                    frm = new MachineAnalysisForm(_mainPage);
                    break;
                case PageType.MSC:
                    frm = new MSCForm(_mainPage);
                    break;
                // Types without a case are refused without being registered.
                default:
                    return null;
            }

            // The timer tick calls RefreshDelegate only on forms where this is true.
            frm.HasRefreshMode = refreshMode;
            // Turns off the automatic rescaling WinForms applies for font or DPI differences.
            frm.AutoScaleMode = AutoScaleMode.None;
            _dictWindows.Add(type, frm);
            // Registration here is what makes the form receive timer refreshes and the broadcast
            // notifications.
            Process_dictWndFunc(PROCESS_TYPE.ADD, frm, showHandler);

            return frm;
        }

        public bool IsPageExist(PageType type)
        {
            return _dictWindows.ContainsKey(type);
        }

        /// <summary>
        /// Clears the monitor flag that belongs to the page, then removes it from both maps; types
        /// or forms that are not registered are ignored.
        /// </summary>
        public void removePage(PageType type, BaseForm form)
        {
            System.Threading.Thread.Sleep(100);
            if (type == PageType.MONITOR)
                m_isMonitorOn = false;
            else if (type == PageType.IO_MONITOR)
                m_isIOMonitorOn = false;

            if (_dictWindows.ContainsKey(type))
                _dictWindows.Remove(type);

            Process_dictWndFunc(PROCESS_TYPE.REMOVE, form);
        }
        #endregion

        #region Monitor

        /// <summary>
        /// Reads the disconnected flag from InfoCenter settings; the unboxing cast requires the
        /// stored value to be a bool.
        /// </summary>
        public bool IsConnected()
        {
            return !(bool)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_DISCONNECTED);
        }

        /// <summary>
        /// Ties _pauseMonitor to the timer, so a pause also idles the monitor thread's reads;
        /// device wrappers call false before their command and true after it.
        /// </summary>
        public void SetTimerState(bool startStop)
        {
            if (startStop)
            {
                _pauseMonitor = false;
                _timerMonitor.Start();
            }
            else
            {
                _pauseMonitor = true;
                _timerMonitor.Stop();
            }
        }

        /// <summary>
        /// Sets the stop flag and blocks the caller, polling every 100 ms; the thread checks the
        /// flag only between passes, so the wait can last for a whole pass of device reads.
        /// </summary>
        public void StopMonitor()
        {
            if (_monitorThread != null && _monitorThread.IsAlive)
            {
                m_forceStopMonitor = true;
                while (_monitorThread.IsAlive)
                {
                    System.Threading.Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// Does nothing while disconnected or while a monitor thread is still running.
        /// </summary>
        public void StartMonitor()
        {
            if (!IsConnected())
                return;

            if (_monitorThread != null && _monitorThread.IsAlive)
            {
                Console.WriteLine("Thread is alive already");
            }
            else
            {
                m_forceStopMonitor = false;
                _monitorThread = new Thread(MonitorThreadFunc);
                _monitorThread.Name = "MonitorThreadFunc";
                _monitorThread.Start();
            }
        }
        /// <summary>
        /// True during one polling pass; the disconnect handling in InformationChanged waits for it
        /// to drop before ending the thread.
        /// </summary>
        bool monitorIsProcessing = false;
        private void _timerMonitor_Tick(object sender, EventArgs e)
        {

            // The tick does nothing while disconnected.
            if (!IsConnected())
                return;


                // BeginInvoke queues RefreshDelegate on each form's UI thread without waiting; any
                // exception ends that tick early, and the next tick runs 500 ms later.
                try
                {
                    foreach (BaseForm frm in _dictWndFunc.Keys)
                    {
                        if (frm.HasRefreshMode)
                        {
                            frm.BeginInvoke(frm.RefreshDelegate);
                        }
                    }
                }
                catch
                {
                }


        }

        /// <summary>
        /// Runs until the stop flag is set. Each unpaused pass reads alarm data, publishes or
        /// clears the alarm text and optionally reads IO info, with 100 ms of sleep between passes.
        /// It returns on disconnect or when handleDisconnected reports a lost link.
        /// </summary>
        public void MonitorThreadFunc()
        {
            Console.WriteLine("Enter MonitorThreadFunc");
            monitorIsProcessing = false;
            while (!m_forceStopMonitor)
            {

                if (!IsConnected())
                {
                    // Clearing the previous value lets the same alarm be reported again after a
                    // reconnect.
                    Console.WriteLine("Leave MonitorThreadFunc [Disconnected]");
                    m_prevAlarmValue = 0;
                    return;
                }

                if (!_pauseMonitor)
                {
                    monitorIsProcessing = true;
                    // Without a MONITOR page each pass first waits 500 ms, so a pass then takes at
                    // least 600 ms including the trailing sleep.
                    if (m_isMonitorOn)
                    {
                        ParameterAlarmMonitor = GetParameter(ParameterType.AlarmMonitor);
                        if (ParameterAlarmMonitor != null)
                            _dtMonitor = ParameterAlarmMonitor.Data_Table.Copy();
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(500);
                        ParameterAlarmMonitor = GetParameter(ParameterType.AlarmOnly);
                    }

                    // Three outcomes: a non-empty list updates the alarm text, a null table
                    // triggers the connection check, and an empty list clears the text.
                    if (ParameterAlarmMonitor != null && ParameterAlarmMonitor.Alarm_lTable != null && ParameterAlarmMonitor.Alarm_lTable.Count != 0)
                    {
                        #region Detect any new alarm
                        // Example: the word changes from 0 to a non-zero value, so a history entry
                        // is stamped with the current ticks and the text is published. A change to
                        // 0 with a non-empty list publishes text but adds no history entry.
                        if (m_prevAlarmValue != ParameterAlarmMonitor.Alarm_Value)
                        {
                            m_prevAlarmValue = ParameterAlarmMonitor.Alarm_Value;
                            if (m_prevAlarmValue != 0)
                            {
                                AddAlarmHistoryInfo(new AlarmHistoryInfo(DateTime.Now.Ticks, m_prevAlarmValue));
                            }


                            string systemCode = string.Empty;
                            // Shows the priority when it is non-empty, otherwise the code, for the
                            // first entry only, with the entry count appended; code "A1",
                            // description "X" and 2 entries give "[A1] X (2)".
                            if (ParameterAlarmMonitor.Alarm_lTable[0].Alarm_Priority.Equals(string.Empty))
                                systemCode = ParameterAlarmMonitor.Alarm_lTable[0].Alarm_Code;
                            else
                                systemCode = ParameterAlarmMonitor.Alarm_lTable[0].Alarm_Priority;

                            string info = @"[" + systemCode + "] " + ParameterAlarmMonitor.Alarm_lTable[0].Alarm_Description +
                                " (" + ParameterAlarmMonitor.Alarm_lTable.Count + ")";
                            InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_ALARM, info, PageType.NONE);

                        }
                        else
                        {
                            // The alarm word is unchanged, but a language refresh republishes the
                            // same alarm text; GetAlarmDataInfo clears this flag, so this
                            // republish runs only if the thread sees the flag before a caller
                            // consumes it.
                            if (ParameterAlarmMonitor.Refresh_Language)
                            {
                                string systemCode = string.Empty;
                                if (ParameterAlarmMonitor.Alarm_lTable[0].Alarm_Priority.Equals(string.Empty))
                                    systemCode = ParameterAlarmMonitor.Alarm_lTable[0].Alarm_Code;
                                else
                                    systemCode = ParameterAlarmMonitor.Alarm_lTable[0].Alarm_Priority;

                                string info = @"[" + systemCode + "] " + ParameterAlarmMonitor.Alarm_lTable[0].Alarm_Description +
                                    " (" + ParameterAlarmMonitor.Alarm_lTable.Count + ")";
                                InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_ALARM, info, PageType.NONE);

                            }
                        }
                        #endregion
                    }
                    else if (ParameterAlarmMonitor == null)
                    {
                        // A null table means the read failed; the thread ends unless
                        // handleDisconnected finds that the connection still answers.
                        ConnectionStatus status = handleDisconnected();
                        if (status == ConnectionStatus.DISCONNECTED || status == ConnectionStatus.RECONNECTING)
                        {
                            monitorIsProcessing = false;
                            return;
                        }
                    }
                    else
                    {
                        // An empty alarm list clears the alarm text and resets the previous value,
                        // so the next alarm counts as new.
                        InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_ALARM, string.Empty, PageType.NONE);
                        m_prevAlarmValue = 0;
                    }

                    #region Digital I/O Monitor
                    if (m_isIOMonitorOn)
                    {
                        // Stored for forms that read m_digitalIOMonitorInfo instead of querying
                        // the device themselves.
                        m_digitalIOMonitorInfo = ServiceAPI.GetInst().GetDigitalIOInfo();
                    }
                    #endregion

                     monitorIsProcessing = false;
                }

                // Also runs while paused, so a paused thread checks its flags about ten times a
                // second.
                System.Threading.Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Reads the last error from the command layer. On a TCP disconnect or a transport failure
        /// it shows the message box, which blocks this thread until dismissed, then marks the link
        /// disconnected and returns DISCONNECTED. Otherwise it probes the link: a failed probe
        /// marks it disconnected, sends TYPE_RECONNECT and returns RECONNECTING; a successful one
        /// returns CONNECTED.
        /// </summary>
        private ConnectionStatus handleDisconnected()
        {
            //check whether the TCP is disconnected or fail (will pop-up message box)
            int errorCode = 0;
            string errorStr = string.Empty;
            CommandManager.CmdInst.CommandAll.GetErrorMessage(ref errorCode, ref errorStr);

            if (errorCode == (int)ErrorCode.AMP_TCP_CONNECTION_DISCONNECTED ||
                errorCode == (int)ErrorCode.TRANSPORT_COMM_FAIL)
            {
                MessageBox.Show(errorStr);
                InfoCenter.GetInst().SetSettingsValue(SystemSettingsType.TYPE_DISCONNECTED, true);

                InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_CONNECTION, false, PageType.NONE);

                return ConnectionStatus.DISCONNECTED;


            }
            else
            {
                //no response, try to reconnect
                if (!CommandManager.CmdInst.CommandConfig.CheckConnect(this))
                {
                    InfoCenter.GetInst().SetSettingsValue(SystemSettingsType.TYPE_DISCONNECTED, true);
                    InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_RECONNECT, true, PageType.NONE);
                    return ConnectionStatus.RECONNECTING;
                }

                return ConnectionStatus.CONNECTED;
            }
        }

        public DataTable GetMonitorDataInfo(bool forceUpdate = false)
        {
            // Loads from MonitorInfo when nothing is cached or forceUpdate is set; otherwise
            // returns whatever the monitor thread copied last.
            if (_dtMonitor == null | forceUpdate)
            {
                _dtMonitor = GetMonitorDBInfo();
            }

            return _dtMonitor;
        }

        /// <summary>
        /// db file
        /// </summary>
        /// <returns></returns>
        public DataTable GetMonitorDBInfo()
        {

            // Returns a copy of the table, so callers can change it without touching the parameter
            // object.
            ParameterTable paraTable = ServiceAPI.GetInst().GetParameter(ParameterType.MonitorInfo, null, true);

            if (paraTable != null)
            {
                DataTable dtTable = paraTable.Data_Table.Copy();
                return dtTable;
            }

            return null;
        }

        /// <summary>
        /// current alarm data
        /// </summary>
        /// <returns></returns>
        public List<AlarmTable> GetAlarmDataInfo(ref ulong alarmValue, ref bool refreshLang)
        {
            // Also consumes the language-refresh flag: the first caller after a refresh gets
            // refreshLang true and clears it. On a null table refreshLang is left as it was passed
            // in.
            if (ParameterAlarmMonitor != null)
            {
                alarmValue = ParameterAlarmMonitor.Alarm_Value;
                refreshLang = ParameterAlarmMonitor.Refresh_Language;
                if (ParameterAlarmMonitor.Refresh_Language)
                    ParameterAlarmMonitor.Refresh_Language = false;
                return ParameterAlarmMonitor.Alarm_lTable;
            }
            else
            {
                alarmValue = 0;
                return null;
            }
        }

        /// <summary>
        /// add alarm infomation
        /// </summary>
        /// <param name="info"></param>
        public void AddAlarmHistoryInfo(AlarmHistoryInfo info)
        {
            ServiceAPI.GetInst().AddAlarmHistoryInfo(info);
        }

        public List<AlarmHistoryInfo> GetAlarmHistoryList()
        {
            return ServiceAPI.GetInst().GetAlarmHistoryList();
        }

        public List<AlarmTable> ParseAlarmInfo(ulong alarmValue, ref bool bRefresh)
        {
            return ServiceAPI.GetInst().ParseAlarmInfo(alarmValue, ref bRefresh);
        }

        public void DeleleteAlarmInfo(long alarmTime)
        {
            ServiceAPI.GetInst().DeleteAlarmInfo(alarmTime);
        }

        public void DeleteAllAlarmInfo()
        {
            ServiceAPI.GetInst().DeleteAllAlarmInfo();
        }
        #endregion

        #region System Function
        /// <summary>
        /// The only place _dictWndFunc is changed. Adding a form that is already present throws an
        /// ArgumentException from Dictionary.Add, and removing an unknown form is ignored. It
        /// returns the live map, so reads made after the lock is released are not protected.
        /// </summary>
        Dictionary<BaseForm, EventHandler> Process_dictWndFunc(
            PROCESS_TYPE type,
            BaseForm form = null,
            EventHandler handler = null)
        {
            lock (m_lockList[0])
            {
                switch (type)
                {
                    case PROCESS_TYPE.ADD:
                        _dictWndFunc.Add(form, handler);
                        break;
                    case PROCESS_TYPE.REMOVE:
                        if (_dictWndFunc.ContainsKey(form))
                            _dictWndFunc.Remove(form);
                        break;
                    case PROCESS_TYPE.GET_INSTANCE:
                        break;
                }
                return _dictWndFunc;
            }
        }

        public ParameterTable GetOverviewParameter()
        {
            // The third argument follows the connection state here, while the other reads in this
            // class pass true.
            return ServiceAPI.GetInst().GetParameter(ParameterType.OverView, null, IsConnected());
        }

        public ParameterTable GetDigitalIOParameter()
        {
            return ServiceAPI.GetInst().GetParameter(ParameterType.DigitalIO, null, true);
        }

        /// <summary>
        /// Returns null when flagged disconnected or when the connection probe fails; slot 1 makes
        /// the monitor thread's reads and other callers of this method take turns.
        /// </summary>
        public ParameterTable GetParameter(ParameterType parametertype)
        {
            ParameterTable paraTable = null;
            if ((bool)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_DISCONNECTED))
                return null;

            lock (m_lockList[1])
            {
                if (CommandManager.CmdInst.CommandConfig.CheckConnect(null))
                {
                    paraTable = ServiceAPI.GetInst().GetParameter(parametertype, null, true);
                }
            }
            return paraTable;
        }

        public ParameterWriteResult SaveParameter(List<ParameterCell> cells)
        {
            // Returns Error without touching the device while disconnected; otherwise polling is
            // paused around the write.
            ParameterWriteResult result = ParameterWriteResult.Error;
            if (!(bool)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_DISCONNECTED))
            {
                SetTimerState(false);
                lock (m_lockList[2])
                {
                    result = ServiceAPI.GetInst().SaveParameter(cells);
                }
                SetTimerState(true);
            }
            return result;
        }

        /// <summary>
        /// Returns false while disconnected; otherwise polling is paused around the call.
        /// </summary>
        public bool ChangeDigitalIOWriteMode(bool isDI, bool turnOn)
        {
            bool result = false;
            if (IsConnected())
            {
                SetTimerState(false);
                lock (m_lockList[3])
                {
                    result = ServiceAPI.GetInst().ChangeDigitalIOWriteMode(isDI, turnOn);
                }
                SetTimerState(true);
            }
            return result;
        }

        public bool WriteDigitalIOParameter(bool isDI, List<string> onOffList)
        {
            bool result = false;
            if (IsConnected())
            {
                SetTimerState(false);
                lock (m_lockList[4])
                {
                    result = ServiceAPI.GetInst().WriteDigitalIOParameter(isDI, onOffList);
                }
                SetTimerState(true);
            }
            return result;
        }

        /// <summary>
        /// Same pause-and-lock pattern as the other writes; returns false while disconnected.
        /// </summary>
        public bool TurnServoOnOff(bool turnOn)
        {
            bool result = false;
            if (IsConnected())
            {
                SetTimerState(false);
                lock (m_lockList[5])
                {
                    result = ServiceAPI.GetInst().TurnServoOnOff(turnOn);
                }
                SetTimerState(true);
            }
            return result;
        }



        /// <summary>
        /// Does nothing while disconnected.
        /// </summary>
        public void SetAutoTuningInfo(
            bool isStartFlagOn,
            bool isLowRigidity)
        {
            if (IsConnected())
            {
                SetTimerState(false);
                lock (m_lockList[8])
                {
                    ServiceAPI.GetInst().SetAutoTuningInfo(isStartFlagOn, isLowRigidity);
                }
                SetTimerState(true);
            }
            
        }

        /// <summary>
        /// Runs with no connection check, pausing polling around the read.
        /// </summary>
        public OneTouchTuningParameters GetAutoTuningInfo()
        {
            OneTouchTuningParameters info = null;
            SetTimerState(false);
            lock (m_lockList[9])
            {
                info = ServiceAPI.GetInst().GetAutoTuningInfo();
            }
            SetTimerState(true);
            return info;
        }

        /// <summary>
        /// With high-speed communication running, only isCompleted is filled; settlingTime is left
        /// as passed and the method returns false.
        /// </summary>
        public bool GetPositionModeData(ref bool isCompleted, ref ushort settlingTime)
        {
            if (!IsConnected())
                return false;

            bool result = false;
            SetTimerState(false);
            lock (m_lockList[10])
            {
                if (GlobalValues.HighSpeedCommStop)
                    result = ServiceAPI.GetInst().GetPositionModeInfo(ref isCompleted, ref settlingTime);
                else
                {
                    ServiceAPI.GetInst().GetHscPositionModeInfo(ref isCompleted);

                }

            }
            SetTimerState(true);
            return result;

        }

        /// <summary>
        /// Runs with no pause, lock or connection check; the normal path maps the bool result to
        /// SUCCESS or ERROR, and the high-speed path returns its ErrorCode directly.
        /// </summary>
        public ErrorCode GetPositionModeData2(ref bool isCompleted)
        {
            if (GlobalValues.HighSpeedCommStop)
            {
                ushort settlingTime = 0;
                if (ServiceAPI.GetInst().GetPositionModeInfo(ref isCompleted, ref settlingTime))
                    return ErrorCode.SUCCESS;
                else
                    return ErrorCode.ERROR;

            }
            else
            {
                return ServiceAPI.GetInst().GetHscPositionModeInfo(ref isCompleted);

            }
        }



        #endregion

        #region Observer
        //sender: who sent this notification
        public void InformationChanged(object sender, NotificationInfoType type, object info)
        {
            // Control.Invoke is synchronous, so the notifying thread waits while each target form
            // handles the notification on its UI thread.
            switch (type)
            {
                case NotificationInfoType.TYPE_CONNECTION:
                    // Every registered form hears about the connection change before the monitor
                    // thread is stopped or restarted.
                    foreach (BaseForm frm in _dictWndFunc.Keys)
                    {
                        //update monitor display immediately
                        frm.Invoke(frm.NotifyDelegate, sender, new NotifyInfo(NotificationInfoType.TYPE_CONNECTION, info));
                    }

                    if ((bool)info == false)
                    {
                        if (type == NotificationInfoType.TYPE_CONNECTION)
                        {
                            // Waits for the current polling pass to finish before terminateThread
                            // gives the thread about 100 ms to end and then aborts it.
                            while (monitorIsProcessing)
                            {
                                Thread.Sleep(100);
                                Console.WriteLine("monitorIsProcessing");
                            }

                            terminateThread();
                        }
                    }
                    else
                    {
                        // A true value restarts the monitor thread, provided the disconnected flag
                        // has been cleared.
                        resetConnectionInfo();
                    }
                    break;
                case NotificationInfoType.TYPE_RECONNECT:
                    // A reconnect attempt reaches the forms as TYPE_CONNECTION with the inverted
                    // value, so they show the link as down while it is retried.
                    if ((bool)info == true)
                    {
                        foreach (BaseForm frm in _dictWndFunc.Keys)
                        {
                            frm.Invoke(frm.NotifyDelegate, sender, new NotifyInfo(NotificationInfoType.TYPE_CONNECTION, !(bool)info));
                        }
                    }
                    break;
                // Engineering mode goes only to the scope, parameter, FRA and machine analysis
                // pages, each one only if it is open.
                case NotificationInfoType.TYPE_ENGINEERING:
                    if (_dictWindows.ContainsKey(PageType.SCOPE))
                        _dictWindows[PageType.SCOPE].Invoke(_dictWindows[PageType.SCOPE].NotifyDelegate, sender, new NotifyInfo(type, info));

                    if (_dictWindows.ContainsKey(PageType.PARAMETER))
                        _dictWindows[PageType.PARAMETER].Invoke(_dictWindows[PageType.PARAMETER].NotifyDelegate, sender, new NotifyInfo(type, info));

                    if (_dictWindows.ContainsKey(PageType.FRA))
                        _dictWindows[PageType.FRA].Invoke(_dictWindows[PageType.FRA].NotifyDelegate, sender, new NotifyInfo(type, info));

                    if (_dictWindows.ContainsKey(PageType.MACHINE_ANALYSIS))
                        _dictWindows[PageType.MACHINE_ANALYSIS].Invoke(_dictWindows[PageType.MACHINE_ANALYSIS].NotifyDelegate, sender, new NotifyInfo(type, info));

                    break;
                case NotificationInfoType.TYPE_MSC_MODE:
                    if (_dictWindows.ContainsKey(PageType.PARAMETER))
                        _dictWindows[PageType.PARAMETER].Invoke(_dictWindows[PageType.PARAMETER].NotifyDelegate, sender, new NotifyInfo(type, info));
                    break;
                // Both communication-mode changes go to every registered form except the sender.
                case NotificationInfoType.TYPE_NSC_MODE:
                case NotificationInfoType.TYPE_HSC_MODE:
                    foreach (BaseForm frm in _dictWndFunc.Keys)
                    {
                        if (!frm.Equals(sender))
                            frm.Invoke(frm.NotifyDelegate, sender, new NotifyInfo(type, info));
                    }
                    break;
                case NotificationInfoType.TYPE_OSC_TEST_MODE:
                    // The scope page is skipped when it is the sender; the autotune page is always
                    // notified.
                    if (_dictWindows.ContainsKey(PageType.SCOPE) && !sender.Equals(_dictWindows[PageType.SCOPE]))
                        _dictWindows[PageType.SCOPE].Invoke(_dictWindows[PageType.SCOPE].NotifyDelegate, sender, new NotifyInfo(type, info));

                    if (_dictWindows.ContainsKey(PageType.AUTOTUNE))
                        _dictWindows[PageType.AUTOTUNE].Invoke(_dictWindows[PageType.AUTOTUNE].NotifyDelegate, sender, new NotifyInfo(type, info));
                    break;
                case NotificationInfoType.TYPE_WAIT_IN_PROGRESS:
                    // The info object must be a Point here, or the unboxing cast throws.
                    StartWaitInProgress((Point)info);
                    break;
                case NotificationInfoType.TYPE_STOP_WAIT_IN_PROGRESS:
                    StopWaitInProgress();
                    break;
                case NotificationInfoType.TYPE_FORCE_CLOSE:
                    // info carries the PageType of the page to close, and only that page is
                    // notified.
                    if (_dictWindows.ContainsKey((PageType)info))
                        _dictWindows[(PageType)info].Invoke(_dictWindows[(PageType)info].NotifyDelegate, sender, new NotifyInfo(type, info));
                    break;
                case NotificationInfoType.TYPE_PRODUCT_CHANGED:
                    // Iterates _dictWindows rather than _dictWndFunc; addNewPage puts each form
                    // into both maps.
                    foreach (BaseForm frm in _dictWindows.Values)
                    {
                        frm.Invoke(frm.NotifyDelegate, sender, new NotifyInfo(type, info));
                    }
                    break;
                case NotificationInfoType.TYPE_HSC_MODE_ENABLED:
                    if (_dictWindows.ContainsKey(PageType.JOG))
                        _dictWindows[PageType.JOG].Invoke(_dictWindows[PageType.JOG].NotifyDelegate, sender, new NotifyInfo(type, info));

                    if (_dictWindows.ContainsKey(PageType.POSITION))
                        _dictWindows[PageType.POSITION].Invoke(_dictWindows[PageType.POSITION].NotifyDelegate, sender, new NotifyInfo(type, info));

                    if (_dictWindows.ContainsKey(PageType.AUTOTUNE))
                        _dictWindows[PageType.AUTOTUNE].Invoke(_dictWindows[PageType.AUTOTUNE].NotifyDelegate, sender, new NotifyInfo(type, info));
                    break;

                // The monitor thread sends TYPE_ALARM through InfoCenter itself; this class takes
                // no action on alarm or language notifications.
                case NotificationInfoType.TYPE_ALARM:
                    break;

                case NotificationInfoType.TYPE_LANGUAGE:
                    break;

            }
        }

        #endregion

        #region Connection Command
        /// <summary>
        /// Only while the link is not flagged disconnected: clears the alarm state and stop flag,
        /// aborts any running monitor thread and starts a fresh one.
        /// </summary>
        private void resetConnectionInfo()
        {
            if (!(bool)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_DISCONNECTED))
            {
                m_prevAlarmValue = 0;
                m_forceStopMonitor = false;
                if (_monitorThread != null && _monitorThread.IsAlive)
                    _monitorThread.Abort();

                _monitorThread = new Thread(MonitorThreadFunc);
                _monitorThread.Name = "MonitorThreadFunc";
                _monitorThread.Start();
            }
            else
            {
                Console.WriteLine("[resetConnectionInfo] Disconnected");
            }
        }

        public void DisableDIOWriteMode()
        {
            // Runs only while an IO page is open and connected; the servo is turned off before the
            // DI and DO write modes are switched off.
            if (_dictWindows.ContainsKey(PageType.IO) && IsConnected())
            {
                SetTimerState(false);
                lock (m_lockList[13])
                {
                    ServiceAPI.GetInst().TurnServoOnOff(false);
                    ServiceAPI.GetInst().ChangeDigitalIOWriteMode(true, false);
                    ServiceAPI.GetInst().ChangeDigitalIOWriteMode(false, false);
                }
                SetTimerState(true);
            }
        }

        public void DisableFRA()
        {
            if (_dictWindows.ContainsKey(PageType.FRA) && IsConnected())
            {
                SetTimerState(false);
                lock (m_lockList[17])
                {
                    ServiceAPI.GetInst().StopFRA();
                }
                SetTimerState(true);
            }
        }

        /// <summary>
        /// Has no connection check; it stops each mode whose InfoCenter status is on: normal trend,
        /// high-speed communication and oscilloscope test mode.
        /// </summary>
        public void CloseOscilloscopePage()
        {
            if (_dictWindows.ContainsKey(PageType.SCOPE))
            {
                SetTimerState(false);
                lock (m_lockList[19])
                {
                    if (InfoCenter.GetInst().GetInfoStatus(NotificationInfoType.TYPE_NSC_MODE))
                        ServiceAPI.GetInst().StopTrend();

                    if (InfoCenter.GetInst().GetInfoStatus(NotificationInfoType.TYPE_HSC_MODE))
                        CommandManager.CmdInst.CommandHsc.StopHighSpeedCommunication();

                    if (InfoCenter.GetInst().GetInfoStatus(NotificationInfoType.TYPE_OSC_TEST_MODE))
                        CommandManager.CmdInst.DisableTestMode(this);
                }
                SetTimerState(true);
            }
        }

        public void DisableMachineAnalysis()
        {
            // Uses slot 34, the last one created in initialize.
            if (_dictWindows.ContainsKey(PageType.MACHINE_ANALYSIS) && IsConnected())
            {
                SetTimerState(false);
                lock (m_lockList[34])
                {
                    ServiceAPI.GetInst().StopMachineAnalysis();
                }
                SetTimerState(true);
            }
        }

        /// <summary>
        /// Reads IO info on demand, unlike m_digitalIOMonitorInfo, which the monitor thread fills;
        /// there is no connection check.
        /// </summary>
        public DigitalIOInfo GetDigitalIOInfo()
        {
            SetTimerState(false);
            DigitalIOInfo info;
            lock (m_lockList[20])
            {
                info = ServiceAPI.GetInst().GetDigitalIOInfo();
            }
            SetTimerState(true);
            return info;
        }

        public Dictionary<string, double> GetAutoTuneParamters(List<string> paramList)
        {
            // A direct pass-through with no pause, lock or connection check.
            return ServiceAPI.GetInst().GetAutoTuneParameter(paramList);
        }

        public void StartWaitInProgress(Point location)
        {
            // The form gets its own thread and message loop, so it keeps painting while the
            // calling thread is busy; the 10 ms sleep gives that thread time to start.
            _waitingThread = new Thread(() => StartWaitingBlock(location));
            _waitingThread.Start();
            Thread.Sleep(10);
        }

        /// <summary>
        /// Application.Run blocks this thread until the form closes or the thread is aborted.
        /// </summary>
        public void StartWaitingBlock(Point location)
        {
            // Disposed when StopWaitInProgress aborts the loop, so its window goes too (Mono keeps
            // the windows of an ended thread).
            using (WaitingForm form = new WaitingForm() { StartPosition = FormStartPosition.CenterScreen, Location = location })
                Application.Run(form);
        }

        /// <summary>
        /// Requires StartWaitInProgress to have run. It blocks until the waiting thread has ended
        /// (an aborted thread ends as Aborted on .NET, as Stopped on Mono).
        /// </summary>
        public void StopWaitInProgress()
        {
            _waitingThread.Abort();
            while (_waitingThread.IsAlive)
            {
                Thread.Sleep(10);
            }
        }
        #endregion

        #region multi-language support
        /// <summary>
        /// return the string of asking string id.
        /// </summary>
        /// <param name="stringId"></param>
        /// <returns></returns>
        public string GetMultiLanguageString(string stringId)
        {
            if (m_resMgr == null)
            {
                // Loads the LanguagePack resources embedded in this assembly the first time a
                // string is requested.
                m_resMgr = new ResourceManager("ServoUI.LanguagePack", Assembly.GetExecutingAssembly());

                if (m_resMgr == null)
                    return null;
            }

            // Lookup uses the calling thread's CurrentUICulture, falls back to the neutral
            // resources, and returns null for an unknown id.
            return m_resMgr.GetString(stringId);
        }

        public void AddLanguage(string langName, string fontName, float fontSize)
        {
            // Dictionary.Add throws when the language name has already been added.
            m_LanguagePair.Add(langName, new Font(fontName, fontSize));
        }

        public Font GetCurrentFont()
        {
            // Throws when no language has been set (null key) or when the current one was never
            // added.
            return m_LanguagePair[m_CurrentLanguage];
        }

        public void SetCurrentLanguage(string langName)
        {
            m_CurrentLanguage = langName;
        }
        #endregion


        #region commands called by GUI

        public string[] GetAllDIParameters(bool isMSC = false)
        {
            return ServiceAPI.GetInst().GetAllDIParameters(isMSC);
        }

        public string[] GetAllDOParameters(bool isMSC = false)
        {
            return ServiceAPI.GetInst().GetAllDOParameters(isMSC);
        }


        public ParameterWriteResult WriteParameters(string firstParameterName, int[] dataArray)
        {
            return ServiceAPI.GetInst().WriteParameters(firstParameterName, dataArray);
        }

        public string[] GetParameterDescription(string parameterName)
        {
            return ServiceAPI.GetInst().GetParameterDescription(parameterName);
        }

        public List<ParameterCategoryInfo> GetParameterCategoryInfo()
        {

            return ServiceAPI.GetInst().GetParameterCategories();


        }

        public void GetWorkingValueOfParameterCategory(List<ParameterCategoryInfo> infoList)
        {
            // Leaves the list untouched while disconnected.
            if (IsConnected())
                ServiceAPI.GetInst().CompleteParameterCategoriesInfo(infoList);
        }

        public void GetWorkingValueOfParameterGroup(List<ParameterCategoryInfo> infoList)
        {
            // Same connection rule as the category version.
            if (IsConnected())
                ServiceAPI.GetInst().CompleteParameterGroupInfo(infoList);
        }

        public void GetParameterDetailDescription(string parameterName, out DataTable parameterDescription, out DataTable parameterMask)
        {
            ServiceAPI.GetInst().GetParameterDescription(parameterName, out parameterDescription, out parameterMask);
        }

        #endregion

        #region eCam
        public byte[] GeteCam_PntNum()
        {
            // Each eCam call has its own lock slot, 27 to 33, and a return inside a lock releases
            // it; a disconnected call returns null or false.
            if (IsConnected())
            {
                lock (m_lockList[27])
                {
                    return ServiceAPI.GetInst().GeteCam_PntNum();
                }
            }

            return null;
        }

        public byte[] GeteCurve_Y(ushort _num, ushort _eeAddress)
        {
            if (IsConnected())
            {
                lock (m_lockList[28])
                {
                    return ServiceAPI.GetInst().GeteCurve_Y(_num, _eeAddress);
                }

            }

            return null;
        }

        public byte[] GeteCurve_X(ushort _num)
        {
            if (IsConnected())
            {
                lock (m_lockList[29])
                {
                    return ServiceAPI.GetInst().GeteCurve_X(_num);
                }
            }

            return null;
        }

        public bool SeteCurve_Y(byte[] data)
        {
            if (IsConnected())
            {
                lock (m_lockList[30])
                {
                    return ServiceAPI.GetInst().SeteCurve_Y(data);
                }
            }

            return false;
        }

        public bool SeteCurve_X(byte[] data)
        {
            if (IsConnected())
            {
                lock (m_lockList[31])
                {
                    return ServiceAPI.GetInst().SeteCurve_X(data);
                }
            }

            return false;
        }

        public bool SeteCam_Flag(ushort _datalen, byte _flag)
        {
            if (IsConnected())
            {
                lock (m_lockList[32])
                {
                    return ServiceAPI.GetInst().SeteCam_Flag(_datalen, _flag);
                }
            }

            return false;
        }

        public void CheckeCam_Process(out ushort _result, out ushort _pnum)
        {
            // Both outputs start at ushort.MaxValue (65535), which is what callers see while
            // disconnected.
            _result = ushort.MaxValue;
            _pnum = ushort.MaxValue;
            if (IsConnected())
            {
                lock (m_lockList[33])
                {
                    ServiceAPI.GetInst().CheckeCam_Process(out _result,out _pnum);
                }

            }
        }
        #endregion

        /// <summary>
        /// Picks the PDF by exact UI culture name: "zh-TW" and "zh-Hans" get their own files, and
        /// anything else, "zh-CN" included, gets the English one. The folder is "help" under the
        /// current working directory.
        /// </summary>
        public bool LaunchChm()
        {
            string helpFile;
            string path = Path.Combine(Directory.GetCurrentDirectory(), "help");

            switch (Thread.CurrentThread.CurrentUICulture.Name)
            {
                case "zh-TW":
                    helpFile = Path.Combine(path, "LorvezaServoStudioUserManual_TW.pdf");
                    break;
                case "zh-Hans":
                    helpFile = Path.Combine(path, "LorvezaServoStudioUserManual_Hans.pdf");
                    break;
                default:
                    helpFile = Path.Combine(path, "LorvezaServoStudioUserManual_EN.pdf");
                    break;
            }

            // While any process named "hh" is running, the method returns false without opening
            // the file.
            Process[] pp = Process.GetProcessesByName("hh");

            if (File.Exists(helpFile) && pp.Length == 0)
            {
                // Opens the file with the main window as the parent control and returns true; a
                // missing file returns false.
                Help.ShowHelp(_mainPage.GetInstance() as Control, helpFile);
                return true;
            }
            return false;
        }
    }
}
