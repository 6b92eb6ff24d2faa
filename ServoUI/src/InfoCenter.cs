/*
 * Queues notifications posted through SetInfo and delivers them on a background thread to the
 * Notify handler, or to SpecificNotify when a receiver page is named. SetInfo appends an item
 * under a lock; the processor thread polls the queue, takes a snapshot of unhandled items, records
 * the boolean state of tracked types, checks each type's switch, calls a handler and marks the
 * item handled. A clear pass then removes handled items. Settings live in a separate store with
 * its own lock, and storing a product name also sets the derived product model. Constructing the
 * instance seeds both stores and then starts the thread.
 */
using ServoAPI;
using ServoAPI.app.models;
using ServoUI.app.views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DriveProductModel = ServoAPI.app.models.DataStructure.DriveProductModel;

namespace ServoUI
{
    /// <summary>
    /// One shared instance is reached through GetInst; the queue, status table and settings are
    /// static, so every caller sees the same data.
    /// </summary>
    class InfoCenter 
    {
        private Thread _infoHandlerThread = null;
        /// <summary>
        /// Loop condition for the processor: Stop sets it and Start clears it. While it is set,
        /// SetInfo refuses new items.
        /// </summary>
        private bool _stopProcessorThread = false;
        /// <summary>
        /// Delivered items stay here, flagged IsHandled, until a clear pass removes them. Adds and
        /// clears happen under _lockQueue.
        /// </summary>
        private static List<DetailInfo> _infoQueue = new List<DetailInfo>();
        /// <summary>
        /// Last known on or off state of the nine types seeded in the constructor. When such an
        /// item is processed, its InfoData is stored here, and GetInfoStatus reads it.
        /// </summary>
        private static Dictionary<NotificationInfoType, bool> _dictSpecialInfo = new Dictionary<NotificationInfoType, bool>();
        /// <summary>
        /// Settings store seeded with defaults. SetSettingsValue writes to it under _lockSettings.
        /// </summary>
        private static Dictionary<SystemSettingsType, object> _dictSettingsValue = new Dictionary<SystemSettingsType, object>();
        private object _lockQueue = new object();
        private object _lockSettings = new object();
        /// <summary>
        /// Per-type delivery flags, all true at start. A false flag suppresses delivery of that
        /// type.
        /// </summary>
        private Dictionary<NotificationInfoType, bool> NotificationSwitch = new Dictionary<NotificationInfoType, bool>();

        /// <summary>
        /// One queued notification. An InfoReceiver of PageType.NONE means broadcast through
        /// Notify.
        /// </summary>
        private class DetailInfo
        {
            public bool IsHandled { get; set; }
            public object InfoSender { get; set; }
            public NotificationInfoType InfoType { get; set; }
            public object InfoData { get; set; }
            public PageType InfoReceiver { get; set; }
        }

        private static InfoCenter _inst = null;
        /// <summary>
        /// Both handlers run on the processor thread, not on the thread that called SetInfo.
        /// </summary>
        internal Action<object, NotificationInfoType, object> Notify;
        internal Action<object, PageType, NotificationInfoType, object> SpecificNotify;
        /// <summary>
        /// The static tables are filled by Add, and the thread is started last. As a result, the
        /// switches and status entries exist before the processor reads them.
        /// </summary>
        public InfoCenter()
        {
            _dictSpecialInfo.Add(NotificationInfoType.TYPE_CONNECTION, false);
            _dictSpecialInfo.Add(NotificationInfoType.TYPE_ENGINEERING, false);
            _dictSpecialInfo.Add(NotificationInfoType.TYPE_NSC_MODE, false);
            _dictSpecialInfo.Add(NotificationInfoType.TYPE_HSC_MODE, false);
            _dictSpecialInfo.Add(NotificationInfoType.TYPE_MSC_MODE, false);
            _dictSpecialInfo.Add(NotificationInfoType.TYPE_HSC_MODE_ENABLED, false);
            _dictSpecialInfo.Add(NotificationInfoType.TYPE_JOG_MODE, false);
            _dictSpecialInfo.Add(NotificationInfoType.TYPE_POSITION_MODE, false);
            _dictSpecialInfo.Add(NotificationInfoType.TYPE_OSC_TEST_MODE, false);

            _dictSettingsValue.Add(SystemSettingsType.TYPE_ENGINEERING_MODE, false);
            _dictSettingsValue.Add(SystemSettingsType.TYPE_TIMEOUT_FLAG, false);
            _dictSettingsValue.Add(SystemSettingsType.TYPE_HSC_SUPPORTED, false);
            _dictSettingsValue.Add(SystemSettingsType.TYPE_MSC_SUPPORTED, true);
            _dictSettingsValue.Add(SystemSettingsType.TYPE_SON_SUPPORTED, true);
            _dictSettingsValue.Add(SystemSettingsType.TYPE_MSIGNAL_SUPPORTED, false);
            _dictSettingsValue.Add(SystemSettingsType.TYPE_DISCONNECTED, true);
            _dictSettingsValue.Add(SystemSettingsType.TYPE_PRODUCT_MODEL, DriveProductModel.NONE);
            _dictSettingsValue.Add(SystemSettingsType.TYPE_AUTO_TUNING_MODE, false);
            _dictSettingsValue.Add(SystemSettingsType.TYPE_LANGUAGE, "ENGLISH");

            //Init。
            for (int i = 0; i < (int)NotificationInfoType.NUM_OF_NOTIFICATION; i++)
            {
                // Only the types before NUM_OF_NOTIFICATION get a switch; the processor checks the
                // value is below it before reading it, so later types never reach the indexer.
                NotificationSwitch.Add((NotificationInfoType)i, true);
            }

            Start();
        }

        /// <summary>
        /// Lazily creates the instance. Because the constructor calls Start, the first call also
        /// starts delivery.
        /// </summary>
        public static InfoCenter GetInst()
        {
            if (_inst == null)
                _inst = new InfoCenter();
            return _inst;
        }

        /// <summary>
        /// 啟動Info處理的thread。
        /// </summary>
        public void Start()
        {
            _stopProcessorThread = false;
            // Each Start creates a new thread. Stop only waits for the thread most recently stored
            // here.
            _infoHandlerThread = new Thread(new ThreadStart(infoQueueProcessor));
            _infoHandlerThread.Priority = ThreadPriority.AboveNormal;
            _infoHandlerThread.Start();
        }

        /// <summary>
        /// 終止Info處理的thread。
        /// </summary>
        public void Stop()
        {
            _stopProcessorThread = true;


            // Times are DateTime ticks of 100 ns each. For example, a TimeOut of 10,000,000 allows
            // one second before the thread is aborted.
            long start_time = DateTime.Now.Ticks, end_time = start_time;
            // The thread ends only after its current pass, which can include a 500 ms idle sleep.
            // This loop therefore polls every 10 ms until that happens or the timeout passes.
            while (_infoHandlerThread.IsAlive)
            {
                if (end_time - start_time > GlobalValues.TimeOut)
                {
                    _infoHandlerThread.Abort();
                    break;
                }
                Thread.Sleep(10);
                end_time = DateTime.Now.Ticks;
            }
            Console.WriteLine("InfoCenter stopped");
        }

        /// <summary>
        /// The indexer adds or overwrites the flag. The change applies to the next item processed,
        /// including items already queued.
        /// </summary>
        public void SetNotificationSwitch(NotificationInfoType type, bool isEnabled)
        {
            NotificationSwitch[type] = isEnabled;
            Console.WriteLine("SS Set Notification {0} to {1}", type, isEnabled);
        }

        /// <summary>
        /// Get the status of the specific type of information.
        /// </summary>
        /// <param name="type">The type of the information.</param>
        /// <returns>bool</returns>
        public bool GetInfoStatus(NotificationInfoType type)
        {
            // Types outside the nine seeded entries are logged and report false.
            if (!_dictSpecialInfo.ContainsKey(type))
            {
                Console.WriteLine(" ## No {0}", type);
                return false;
            }

            // The value reflects the last item the processor handled. A SetInfo call still waiting
            // in the queue is not visible yet.
            return _dictSpecialInfo[type];
        }

        //這個Thread啟動後，就去尋找info queue 上有沒有info data，
        //有的話把資訊傳給所有有事件註冊的form。
        private void infoQueueProcessor()
        {
            while (!_stopProcessorThread)
            {
                // An item posted while the queue is empty can wait up to half a second before
                // delivery.
                if (_infoQueue.Count == 0)
                    Thread.Sleep(500);
                else
                {
                    try
                    {
                        // Iterating over a copied list lets SetInfo append to the queue during
                        // delivery. Items added after the copy wait for the next pass.
                        List<DetailInfo> waitToHandleInfoQueue = _infoQueue.Where(x => x.IsHandled == false).ToList();
                        foreach (DetailInfo info in waitToHandleInfoQueue)
                        {
                            // For tracked types, InfoData must be a bool. A null or other value
                            // throws at the cast, and the item goes to the catch path without
                            // being delivered.
                            if (_dictSpecialInfo.ContainsKey(info.InfoType))
                            {
                                _dictSpecialInfo[info.InfoType] = (bool)info.InfoData;
                            }

                            // Types from NUM_OF_NOTIFICATION on have no switch and are not
                            // broadcast; only the two wait types below act on them.
                            if ((int)info.InfoType < (int)NotificationInfoType.NUM_OF_NOTIFICATION && NotificationSwitch[info.InfoType])
                            {
                                // A named receiver goes only to SpecificNotify, never to Notify.
                                if (info.InfoReceiver == PageType.NONE)
                                {
                                    // With no handler attached, the item is still marked handled
                                    // and is lost.
                                    if (Notify != null)
                                        Notify(info.InfoSender, info.InfoType, info.InfoData);
                                }
                                else
                                {
                                    if (SpecificNotify != null)
                                        SpecificNotify(info.InfoSender, info.InfoReceiver, info.InfoType, info.InfoData);
                                }
                            }
                            else
                            {
                                // This branch is reached both for types past NUM_OF_NOTIFICATION
                                // and for switched-off types. Only the two wait types act here;
                                // all others are ignored.
                                if (info.InfoType == NotificationInfoType.TYPE_WAIT_IN_PROGRESS)
                                    WaitInProgressForm.GetInstance().Start();
                                else if (info.InfoType == NotificationInfoType.TYPE_STOP_WAIT_IN_PROGRESS)
                                    WaitInProgressForm.GetInstance().Stop();
                            }

                            // Marked only after delivery; a throw drops this item and leaves later
                            // ones unhandled so they are delivered on the next pass.
                            info.IsHandled = true;
                        }
                        // Removes only items marked handled. Items queued during this pass remain
                        // for the next one.
                        processInfoQueue(InfoProcessType.Clear);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("InfoCenter exception!");
                        Console.WriteLine(ex.Message);
                        lock (_lockQueue)
                        {
                            // Items earlier in the snapshot are already marked handled, and the
                            // list keeps insertion order. So the first unhandled item is the one
                            // that threw, and marking it keeps it from failing again.
                            DetailInfo failedInfo = _infoQueue.FirstOrDefault(x => x.IsHandled == false);
                            if (failedInfo != null)
                                failedInfo.IsHandled = true;
                        }
                        processInfoQueue(InfoProcessType.Clear);
                    }
                }
            }
        }

        enum InfoProcessType { Add, Get, Clear }

        /// <summary>
        /// Runs on the caller's thread and only enqueues the item. A language change is stored as a
        /// setting at once, so it can be read before the notification is delivered.
        /// </summary>
        internal void SetInfo(object sender, NotificationInfoType infoType, Object infoData = null,PageType receiverID = PageType.NONE)
        {
            if (_stopProcessorThread)
                Console.WriteLine("IC Cannot SetInfo becuase of InfoCenter stopped.");
            else
            {
                if(infoType == NotificationInfoType.TYPE_LANGUAGE)
                    SetSettingsValue(SystemSettingsType.TYPE_LANGUAGE, infoData);

                processInfoQueue(InfoProcessType.Add,new DetailInfo() { IsHandled = false, InfoSender = sender, InfoReceiver = receiverID, InfoType = infoType, InfoData = infoData });

                if (receiverID != PageType.NONE)
                {
                    Console.WriteLine("[{0}] to [{1}] {2} : {3}", sender, receiverID, infoType, infoData);
                }
                else
                {
                    // An empty-string alarm is still queued and delivered; it is only left out of
                    // the log.
                    if (infoType == NotificationInfoType.TYPE_ALARM && string.Empty.Equals(infoData))
                        return;
                    Console.WriteLine("[{0}] {1} : {2}", sender, infoType, infoData);
                }
            }
        }

        /// <summary>
        /// Add appends a non-null item. Any other type removes the handled items.
        /// </summary>
        private void processInfoQueue(InfoProcessType type, DetailInfo info = null)
        {
            lock (_lockQueue)
            {
                if (type == InfoProcessType.Add)
                {
                    if (info != null)
                        _infoQueue.Add(info);
                }
                else
                {
                    if (_infoQueue.Count > 0)
                        _infoQueue.RemoveAll(x => x.IsHandled == true);
                }
            }
        }

        /// <summary>
        /// Adds the key if it is missing, otherwise overwrites it. The whole update, including the
        /// derived model, happens under _lockSettings.
        /// </summary>
        public void SetSettingsValue(SystemSettingsType type, object settings_value)
        {
            lock (_lockSettings)
            {
                if (_dictSettingsValue.ContainsKey(type))
                {
                    _dictSettingsValue[type] = settings_value;
                }
                else
                {
                    _dictSettingsValue.Add(type, settings_value);
                }
                // The product name also sets the derived model, e.g. "ISA-7X" gives ISA_7X; any
                // unknown name gives NONE. A null value throws at ToString after the name is
                // already stored.
                if (type == SystemSettingsType.TYPE_PRODUCT_NAME)
                {
                    // string.Equals is ordinal and case-sensitive, so "isa-7" gives NONE.
                    DriveProductModel model_enum =
                          (settings_value.ToString().Equals("ISA-8E"))
                            ? DriveProductModel.ISA_8E
                            : (settings_value.ToString().Equals("ISA-7")) ? DriveProductModel.ISA_7
                            : (settings_value.ToString().Equals("ISA-7X")) ? DriveProductModel.ISA_7X : DriveProductModel.NONE;
                    _dictSettingsValue[SystemSettingsType.TYPE_PRODUCT_MODEL] = model_enum;

                }
                Console.WriteLine("SS {0} : {1}", type, settings_value);
            }
        }

        /// <summary>
        /// Returns the stored object boxed, or null for a key that was never set, so callers must
        /// cast. For example, TYPE_PRODUCT_MODEL holds a DriveProductModel.
        /// </summary>
        public object GetSettingsValue(SystemSettingsType type)
        {
            if (_dictSettingsValue.ContainsKey(type))
                return _dictSettingsValue[type];

            return null;
        }
    }
}
