/*
 * Runs a high-speed monitoring session with a servo drive. Start reads a scale for each channel,
 * switches the connection to the chosen baud and update rate, and launches a reader thread and a
 * processor thread. The reader keeps fetching stream packets into a first-in, first-out list of
 * raw buffers. When a caller has posted a parameter read or write in the single shared request
 * slot, the reader sends that request along with the stream fetch. The processor splits each
 * buffer into frames of one value per channel, divides each value by its scale and appends
 * timestamped Signal entries, which GetIntervalSignal later hands out and removes. Stop restores
 * the saved connection settings and lets both threads end; it is called by the user, or by the
 * reader when a fetch fails.
 */
using System.Threading;
using System.Collections.Generic;
using ServoAPI.app.models;
using static ServoAPI.app.models.DataStructure;
using ServoAPI.app.views;
using System;
using System.Linq;

namespace ServoAPI.app.controllers
{
    internal class HighSpeedCommunicationV2_API
    {
        /// <summary>
        /// Builds a name-to-value map from every row of the OSC_EDIT_PARAMETER table. With
        /// onlyParameter true, no device I/O happens and each value is "0"; otherwise each value is
        /// the drive's working value, read by address. Dictionary.Add throws if the table holds the
        /// same param_name twice.
        /// </summary>
        public Dictionary<string, string> GetParameterList(bool onlyParameter = false)
        {
            var resultDatas = new Dictionary<string, string>();

            System.Data.DataTable oscEditParams = DeviceInfoDatabase.getAllData(DeviceInfoDatabase.Table.OSC_EDIT_PARAMETER);
            foreach (System.Data.DataRow row in oscEditParams.Rows)
            {
                string param_name = row["param_name"].ToString();
                // Characters 2 to 5 of the mapped address are taken as four hex digits. For
                // example, a mapped string starting "0x2001" yields "2001", which parses to 8193.
                string address_hex = DeviceInfoDatabase.getAddrMapped(param_name).Substring(2, 4);
                int address_dec = Convert.ToInt32(address_hex, 16);

                int value_decimal = 0;
                if (!onlyParameter)
                {
                    // The returned object is unboxed as int, so the command must yield an int for
                    // this address.
                    value_decimal = (int)_communication.issueIOCommand(ServoCommunication.CommandType.GET_WORKING_VALUE, address_dec);
                }
                resultDatas.Add(param_name, value_decimal.ToString());
            }

            return resultDatas;
        }
        /// <summary>
        /// _uiCallback is static, so the interface set here is the one that every instance reports
        /// stream errors to.
        /// </summary>
        public void SetUICallback(Trend_Monitor_Interface uiInterface)
        {
            _uiCallback = uiInterface;
        }

        internal HighSpeedCommunicationV2_API()
        {
        }

        // Check if the attaching driver is supported for new high speed communication or not
        internal bool IsHscSupported()
        {
            bool bRet = (bool)_communication.issueIOCommand(ServoCommunication.CommandType.CHECK_NEW_HIGH_SPEED_COMMUNICATION_SUPPORT, null);
            return bRet;
        }

        /// <summary>
        /// Returns totalSignalCount + 1 entries: index 0 is the "No Signal Selected" placeholder
        /// and index k+1 is "Signal kk" with two digits. For example, 3 gives the placeholder,
        /// Signal 00, Signal 01 and Signal 02.
        /// </summary>
        internal List<string> GetSignalList(int totalSignalCount)
        {
            List<string> osc_streams = new List<string>()
            {
                "No Signal Selected",
            };

            Func<int, string> getSignalName = (int x) => string.Format("Signal {0:d2}", x);

            for (int i = 0; i < totalSignalCount; ++i)
            {
                osc_streams.Add(getSignalName(i));
            }

            return osc_streams;
        }

        internal List<HscParameters> GetHscParameterList()
        {
            return DeviceInfoDatabase.GetHscParamTable();
        }

        /// <summary>
        /// Maps a display channel to a drive signal number; a second call for the same channel
        /// replaces the number. The cast to byte keeps only the low 8 bits, so 260 is stored as 4.
        /// The Keys and Values of the dictionary are enumerated in matching order, which pairs each
        /// channel with its signal, its scale and its position in a frame.
        /// </summary>
        internal void SetMonitorSignalInfo(int chIndex, int signalNo)
        {
            if (_channelSignalPair.Keys.Contains(chIndex) == true)
            {
                _channelSignalPair[chIndex] = (byte)signalNo;
            }
            else
            {
                _channelSignalPair.Add(chIndex, (byte)signalNo);
            }
        }

        internal void ClearSignalInfo()
        {
            // Removes every channel-signal pair; scales already stored in _channelScalePair are
            // kept.
            _channelSignalPair.Clear();
        }

        /// <summary>
        /// Only stores settings for the next Start, without sending anything to the drive, and
        /// always returns true. interval is passed with each stream fetch, and samplingRate sets
        /// the time spacing between samples.
        /// </summary>
        internal bool SetTransmitRate(HscUpdateRate updateRate, HscBaudRate baudRate, short interval = 50, int samplingRate = 10000)
        {
            _transmitRate = updateRate;
            _baudRate = baudRate;
            _interval = interval;
            _samplingRate = samplingRate;

            return true;
        }

        internal bool Start()
        {
            {
                // Asks the drive for one scale per selected signal, in the order of
                // _channelSignalPair.Values.
                var tmp = (List<UInt16>)_communication.issueIOCommand(ServoCommunication.CommandType.GET_HSC_SCALE, _channelSignalPair.Values.ToArray());

                int cnt = 0;
                foreach (int ch in _channelSignalPair.Keys)
                {
                    try
                    {
                        // The n-th scale goes to the n-th channel key. A null reply gives every
                        // channel scale 1. A reply shorter than the channel count throws on
                        // indexing, and the catch gives scale 1 to the remaining channels.
                        _channelScalePair[ch] = (tmp != null) ? tmp[cnt++] : 1;
                    }
                    catch
                    {
                        _channelScalePair[ch] = 1;
                    }
                }
            }

            // The current baud rate and buffer size are saved before anything changes, so Stop and
            // the failure path below can put them back.
            if (_communication.GetCurrentConnectionInfo(ref _orgBaudRate, ref _orgBufferSize) == false)
            {
                Console.WriteLine("[Start] Cannot get Org. baudrate and bufferSize");

                return false;
            }

            // If the drive refuses the new settings, the saved ones are restored and no threads
            // are started.
            if ((bool)_communication.issueIOCommand(ServoCommunication.CommandType.SET_CONNECTION_INFO, _baudRate, _transmitRate) == false)
            {
                Console.WriteLine("[Start] Cannot set connection info");

                _communication.issueIOCommand(ServoCommunication.CommandType.RESET_CONNECTION_INFO, _orgBaudRate, _orgBufferSize);

                return false;
            }

            startRecevingSignal();

            return true;
        }

        private void startRecevingSignal()
        {
            // Threads from an earlier run are stopped and waited for first, so they cannot see
            // the cleared flags and keep running.
            _stopReader = true;
            _readerThread?.Join();
            _processorThread?.Join();

            // Both flags are cleared only after the old threads have ended. HighSpeedCommStop
            // being false is also what lets Stop act again in the new session.
            GlobalValues.HighSpeedCommStop = false;
            _stopReader = false;

            // Samples and raw buffers from the last session are dropped, so the new session starts
            // on empty lists.
            _signalData.Clear();
            accessBufferList(BufferAccessType.CLEAR, null);

            _readerThread = new Thread(dataReaderThread);
            _readerThread.Name = "ReaderThread";
            _readerThread.Start();
            Console.WriteLine("ReaderThread start");


            _processorThread = new Thread(dataProcessorThread);
            _processorThread.Name = "ProcessorThread";
            _processorThread.Start();
            Console.WriteLine("ProcessorThread start");
        }

        /// <summary>
        /// Acts once per session. The first call raises both stop flags, restores the connection
        /// saved at Start and returns the device's answer; later calls return true without I/O. The
        /// reader leaves its loop on the flag, while the processor first drains the buffers that
        /// are left.
        /// </summary>
        internal bool Stop()
        {
            if (GlobalValues.HighSpeedCommStop == false)
            {
                _stopReader = true;
                GlobalValues.HighSpeedCommStop = true;

                return (bool)_communication.issueIOCommand(ServoCommunication.CommandType.RESET_CONNECTION_INFO, _orgBaudRate, _orgBufferSize);
            }

            return true;
        }

        #region Read/Write Parameter/Command
        /// <summary>
        /// A single request slot shared by one caller and the reader thread. The caller fills the
        /// fields and sets issueCmd last. The reader carries out the request, writes value,
        /// valueArray and result, clears issueCmd and sets isDone last, which ends the caller's
        /// wait.
        /// </summary>
        class HscReadWrite
        {
            public CommandIOType ioType = CommandIOType.WRITE;
            public byte subFunctionCode = 0;

            public bool issueCmd = false;
            public bool isDone = false;

            public short address;
            public int value;
            public byte quantity;
            public ushort[] valueArray;

            public HscDataOutput.ErrorType result;
        }
        HscReadWrite _rwCmd = new HscReadWrite();
        /// <summary>
        /// Since there is only one _rwCmd, _rwLock lets just one caller at a time own the slot.
        /// </summary>
        object _rwLock = new object();

        /// <summary>
        /// Accepts only READ and WRITE. For READ, dataValue receives the drive's value on success
        /// and keeps its input otherwise; for WRITE it is the value sent. Returns the command
        /// result from the reader, or ERROR_TIMEOUT.
        /// </summary>
        internal HscDataOutput.ErrorType ReadWriteParameter(string parameterName, ref int dataValue, CommandIOType ioType)
        {
            if (ioType != CommandIOType.READ && ioType != CommandIOType.WRITE)
            {
                return HscDataOutput.ErrorType.ERROR_ARGUMENT_FAIL;
            }


            lock (_rwLock)
            {
                string strAddr = DeviceInfoDatabase.getAddrMapped(parameterName).Substring(2, 4);
                short addr = Convert.ToInt16(strAddr, 16);

                _rwCmd.ioType = ioType;
                _rwCmd.isDone = false;
                _rwCmd.address = addr;
                _rwCmd.value = dataValue;
                // issueCmd is set after the other fields, so the reader never sees a half-filled
                // request.
                _rwCmd.issueCmd = true;

                long startTick = DateTime.Now.Ticks;

                while (!_rwCmd.isDone)
                {
                    // A tick is 100 ns, so TimeOut * 10 ticks equals TimeOut microseconds; for
                    // example, TimeOut 1000000 waits one second.
                    if (DateTime.Now.Ticks - startTick > GlobalValues.TimeOut * 10)
                    {
                        lock (_rwCmd)
                        {
                            // A request the reader finished meanwhile keeps its own result.
                            if (_rwCmd.isDone)
                            {
                                break;
                            }
                            _rwCmd.issueCmd = false;
                        }
                        Console.WriteLine("[HSC ReadWriteParameter] Timeout!");
                        // On timeout the request is withdrawn, so the reader will not carry it
                        // out later.
                        _rwCmd.result = HscDataOutput.ErrorType.ERROR_TIMEOUT;

                        break;
                    }
                    else
                    {
                        if (ioType == CommandIOType.READ)
                        {
                            Console.WriteLine(string.Format("Read address 0x{0:X}: Waiting", addr));
                        }
                        else
                        {
                            Console.WriteLine(string.Format("Write {0} to address 0x{1:X}: Waiting", dataValue, addr));
                        }
                    }

                    // Polls every 10 ms and logs a waiting line on each pass.
                    Thread.Sleep(10);
                }

                // isDone is checked together with result, because after a timeout the result was
                // set here rather than by the reader.
                if (_rwCmd.isDone && _rwCmd.result == HscDataOutput.ErrorType.SUCCESS) // READ / WRITE OK
                {
                    if (ioType == CommandIOType.READ)
                    {
                        dataValue = _rwCmd.value;
                        Console.WriteLine(string.Format("Read address 0x{0:X}, result={1} : Done", addr, dataValue));
                    }
                    else
                    {
                        Console.WriteLine(string.Format("Write {0} to address 0x{1:X}: Done", dataValue, addr));
                    }
                }
                else // READ / WRITE Fail
                {
                    Console.WriteLine("[HSC ReadWriteParameter] R/W fail");
                } 

                return _rwCmd.result;
            }
        }

        #region Unique Commands
        /// <summary>
        /// Uses the same handshake as ReadWriteParameter, but accepts only UNIQUE_READ and
        /// UNIQUE_WRITE. The default ioType READ is rejected at once, so callers pass a unique type
        /// explicitly.
        /// </summary>
        internal HscDataOutput.ErrorType ReadWriteUniqueParameter(UniqueCommandType type, byte quantity, ref ushort[] data, CommandIOType ioType = CommandIOType.READ)
        {
            if (ioType != CommandIOType.UNIQUE_READ && ioType != CommandIOType.UNIQUE_WRITE)
            {
                return HscDataOutput.ErrorType.ERROR_ARGUMENT_FAIL;
            }


            lock (_rwLock)
            {
                _rwCmd.ioType = ioType;
                // TIMEOUT maps to sub-function 0x02, POSITION to 0x01, and any other type to 0.
                _rwCmd.subFunctionCode = type == UniqueCommandType.TIMEOUT ? (byte)0x02 : (type == UniqueCommandType.POSITION ? (byte)0x01 : (byte)0);
                // For UNIQUE_WRITE, data is sent along with quantity. On UNIQUE_READ success, data
                // is replaced by the array the reader received.
                _rwCmd.valueArray = data;
                _rwCmd.quantity = quantity;
                _rwCmd.isDone = false;
                _rwCmd.issueCmd = true;

                long startTick = DateTime.Now.Ticks;

                while (!_rwCmd.isDone)
                {
                    if (DateTime.Now.Ticks - startTick > GlobalValues.TimeOut * 10)
                    {
                        lock (_rwCmd)
                        {
                            // A request the reader finished meanwhile keeps its own result.
                            if (_rwCmd.isDone)
                            {
                                break;
                            }
                            _rwCmd.issueCmd = false;
                        }
                        Console.WriteLine("[HSC ReadWriteUniqueParameter] Timeout!");
                        _rwCmd.result = HscDataOutput.ErrorType.ERROR_TIMEOUT;

                        break;
                    }
                    else
                    {
                        if (ioType == CommandIOType.UNIQUE_READ)
                        {
                            Console.WriteLine(string.Format("Read unique cmd: {0}: Waiting", type.ToString()));
                        }
                        else
                        {
                            Console.WriteLine(string.Format("Write unique cmd: {0}: Waiting", type.ToString()));
                        }
                    }

                    Thread.Sleep(30);
                }

                if (_rwCmd.isDone && _rwCmd.result == HscDataOutput.ErrorType.SUCCESS) // READ / WRITE OK
                {
                    if (ioType == CommandIOType.UNIQUE_READ)
                    {
                        // Element 0 is logged, so a successful read is expected to return at least
                        // one value.
                        Console.WriteLine(string.Format("Read unique cmd: {0}: Done. value={1:X}", type.ToString(), _rwCmd.valueArray[0]));
                        data = _rwCmd.valueArray;
                    }
                    else
                    {
                        Console.WriteLine(string.Format("Write unique cmd: {0}: Done", type.ToString()));
                    }
                }
                else // READ / WRITE Fail
                {
                    Console.WriteLine("[HSC ReadWriteUniqueParameter] R/W fail");
                }

                return _rwCmd.result;
            }
        }
        #endregion
        #endregion

        // Should be called in a thread.
        // It will read data LOOP in this function.
        private void dataReaderThread()
        {
            // Each pass makes exactly one device exchange: a posted request if one is waiting,
            // otherwise a plain stream fetch. Both kinds return stream data, so monitoring
            // continues while parameters are read or written.
            while (_stopReader == false)
            {
                if (_rwCmd.issueCmd)
                {
                    // The slot is held while the request runs, so a caller that gives up
                    // waiting can withdraw it only before or after, never midway.
                    lock (_rwCmd)
                    {
                    // Checked again under the lock, because a caller that timed out may have
                    // withdrawn the request between the first check and taking the lock.
                    if (!_rwCmd.issueCmd)
                    {
                        continue;
                    }
                    HscDataOutput result = null;
                    if (_rwCmd.ioType == CommandIOType.READ)
                    {
                        result = (HscDataOutput)_communication.issueIOCommand(ServoCommunication.CommandType.GET_HSC_DATA_WITH_READ_COMMAND,
                                                                                    _channelSignalPair.Values.ToArray(), _rwCmd.address);
                    }
                    else if (_rwCmd.ioType == CommandIOType.WRITE)
                    {
                        result = (HscDataOutput)_communication.issueIOCommand(ServoCommunication.CommandType.GET_HSC_DATA_WITH_WRITE_COMMAND,
                                                                                    _channelSignalPair.Values.ToArray(), _rwCmd.address, _rwCmd.value);
                    }
                    else if (_rwCmd.ioType == CommandIOType.UNIQUE_READ)
                    {
                        result = (HscDataOutput)_communication.issueIOCommand(ServoCommunication.CommandType.GET_HSC_DATA_WITH_READ_UNIQUE_COMMAND,
                                                                                    _channelSignalPair.Values.ToArray(), _rwCmd.subFunctionCode, _rwCmd.quantity);
                    }
                    else // CommandIOType.UNIQUE_WRITE
                    {
                        result = (HscDataOutput)_communication.issueIOCommand(ServoCommunication.CommandType.GET_HSC_DATA_WITH_WRITE_UNIQUE_COMMAND,
                                                                                    _channelSignalPair.Values.ToArray(), _rwCmd.subFunctionCode, _rwCmd.quantity, _rwCmd.valueArray);
                    }

                    // DataErrorCode covers the stream part of the reply and CmdErrorCode the
                    // request part. Read values are copied back and stream data is buffered only
                    // when the stream part succeeded, but the request's result is passed back
                    // either way.
                    if (result.DataErrorCode == HscDataOutput.ErrorType.SUCCESS)
                    {
                        if (_rwCmd.ioType == CommandIOType.READ)
                        {
                            _rwCmd.value = result.ReadDataOut[0];
                        }
                        else if (_rwCmd.ioType == CommandIOType.UNIQUE_READ)
                        {
                            _rwCmd.valueArray = result.UniqueCmdRDataOut;
                        }

                        // Each packet carries either 32-bit or 16-bit values. The DataList
                        // constructor fills the matching field, and the processor tells the two
                        // apart by which field is null.
                        if (result.IsData32)
                        {
                            accessBufferList(BufferAccessType.ADD, new DataList(result.Data32Output));
                        }
                        else
                        {
                            accessBufferList(BufferAccessType.ADD, new DataList(result.DataOutput));
                        }
                    }

                    _rwCmd.result = result.CmdErrorCode;
                    // isDone is set after result and issueCmd, so a caller that sees it finds the
                    // reply complete.
                    _rwCmd.issueCmd = false;

                    _rwCmd.isDone = true;
                    }
                }
                else
                {
                    // A plain fetch that passes _interval, with the signal numbers in the order of
                    // _channelSignalPair.Values.
                    HscDataOutput result = (HscDataOutput)_communication.issueIOCommand(
                                                            ServoCommunication.CommandType.GET_HSC_DATA,
                                                            _channelSignalPair.Values.ToArray(), _interval);

                    if (result.DataErrorCode == HscDataOutput.ErrorType.SUCCESS)
                    {
                        if (result.IsData32)
                        {
                            accessBufferList(BufferAccessType.ADD, new DataList(result.Data32Output));
                        }
                        else
                        {
                            accessBufferList(BufferAccessType.ADD, new DataList(result.DataOutput));
                        }
                    }
                    else
                    {
                        // Each listed data error is passed to the UI with its own code; any other
                        // error is not reported.
                        if (_uiCallback != null)
                        {
                            switch (result.DataErrorCode)
                            {
                                case HscDataOutput.ErrorType.ERROR_TIMEOUT:
                                    {
                                        _uiCallback.SetTrendMonitorResult(ErrorCodeType.HSC_MONITOR, 0x00100004u);
                                    }
                                    break;
                                case HscDataOutput.ErrorType.ERROR_HW_BUFFER_OVERFLOW:
                                    {
                                        _uiCallback.SetTrendMonitorResult(ErrorCodeType.HSC_MONITOR, 0x00100002u);
                                    }
                                    break;
                                case HscDataOutput.ErrorType.ERROR_DATA_LENGTH_NOT_EXPECTED:
                                    {
                                        _uiCallback.SetTrendMonitorResult(ErrorCodeType.HSC_MONITOR, 0x00100010u);
                                    }
                                    break;
                                case HscDataOutput.ErrorType.ERROR_NO_DATA:
                                    {
                                        _uiCallback.SetTrendMonitorResult(ErrorCodeType.HSC_MONITOR, 0x00100008u);
                                    }
                                    break;
                                case HscDataOutput.ErrorType.ERROR_WRITE_FAIL:
                                case HscDataOutput.ErrorType.ERROR_READ_FAIL:
                                    {
                                        _uiCallback.SetTrendMonitorResult(ErrorCodeType.SERIAL_PORT, 0x00020001u);
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }

                        // Any failed fetch ends the session. Stop raises _stopReader, so this loop
                        // exits after the current pass, and the connection is restored.
                        Stop();
                    }
                }
            }
        }

        // Should be called in a thread.
        // It should process data-buffer LOOP in this function.
        private void dataProcessorThread()
        {
            // timeIndex counts frames from the thread's start and sets each sample's faketime.
            uint timeIndex = 0;
            // Channels are taken once, matching the scales read at Start.
            int[] channels = _channelSignalPair.Keys.ToArray();
            // The loop ends only when the buffer list is empty and _stopReader is set, so buffers
            // queued before Stop are still processed.
            while (true)
            {
                if (_innerDataList.Count != 0)
                {
                    short[] data = null;
                    int[] data32 = null;
                    int tmp = 0;
                    bool bData32 = false;
                    try
                    {
                        // A buffer built by the 16-bit constructor has data set; otherwise its
                        // 32-bit array is used.
                        bData32 = _innerDataList[0].data == null;
                        if (bData32)
                        {
                            data32 = _innerDataList[0].data32;
                            tmp = data32.Length;
                        }
                        else
                        {
                            data = _innerDataList[0].data;
                            tmp = data.Length;
                        }
                    }
                    catch (Exception err)
                    {
                        Console.WriteLine(err.Message);

                        // If reading the head buffer fails, the buffer is not removed and the loop
                        // tries it again.
                        continue;
                    }

                    // Values are interleaved one per channel per frame, in channel order. For
                    // example, 3 channels and 12 values give 4 frames: i runs 0, 3, 6, 9 and
                    // timeIndex grows by 4. Every sample in a frame shares the same wall-clock
                    // tick t.
                    for (int i = 0; i < tmp;)
                    {
                        long t = DateTime.Now.Ticks;

                        int m = i;
                        // A frame is added whole, so the drawing side never takes half of one.
                        lock (_lockSignalAccess)
                        foreach (int realCh in channels)
                        {
                            // A scale of 0 is treated as 1, so the division never fails. For
                            // example, raw 1500 with scale 10 gives 150.
                            int scale = (_channelScalePair[realCh] == 0) ? 1 : _channelScalePair[realCh];
                            double chData = 0;
                            if (bData32)
                            {
                                chData = (double)data32[m++] / scale;
                            }
                            else
                            {
                                chData = (double)data[m++] / scale;
                            }

                            // faketime is counted in 100 ns ticks. At _samplingRate 10000, each
                            // frame adds 10000000 / 10000 = 1000 ticks (100 µs). With
                            // Update_HalfSampling the rate is halved, which gives 2000 ticks per
                            // frame.
                            Signal p = new Signal(realCh, Convert.ToString(chData),
                                t, (_transmitRate == HscUpdateRate.Update_HalfSampling) ? (timeIndex) * (10000000 / (_samplingRate / 2)) : (timeIndex) * (10000000 / _samplingRate));

                            accessSignalData(AccessSignalType.ADD, p);
                        }

                        ++timeIndex;

                        i += channels.Length;
                    }

                    // The head buffer is removed only after all of its frames are stored.
                    accessBufferList(BufferAccessType.DELETE, null);
                }
                else
                {
                    if (_stopReader)
                    {
                        break;
                    }
                    else
                    {
                        Thread.Sleep(3);
                    }
                }
            }
        }

        /// <summary>
        /// Hands out, oldest first, every stored sample whose wall-clock tick is before stopTime,
        /// and removes those samples, so each sample is returned only once. Only the count is read
        /// under the lock; samples added afterwards are left for the next call.
        /// </summary>
        internal List<TrendChannel> GetIntervalSignal(DateTime startTime, DateTime stopTime)
        {
            var wave_cs = new List<TrendChannel>();

            int totalCount;
            lock (_lockSignalAccess) totalCount = _signalData.Count;
            int removeCount = 0;
            for (int i = 0; i < totalCount; ++i)
            {
                // One thread appends samples in time order, so the first sample at or after
                // stopTime ends the scan.
                if (_signalData[i].datetime < stopTime.Ticks)
                {
                    // The value was formatted with the current culture and is parsed with the
                    // same culture.
                    TrendChannel ch = new TrendChannel(_signalData[i].channelId, Convert.ToDouble(_signalData[i].value, System.Globalization.CultureInfo.CurrentCulture),
                        _signalData[i].faketime);

                    wave_cs.Add(ch);
                    removeCount++;
                }
                else if (_signalData[i].datetime >= stopTime.Ticks)
                {
                    break;
                }
            }

            // The returned samples are exactly the first removeCount entries, so they are removed
            // as one range starting at index 0.
            if (removeCount != 0)
            {
                _signalRemoveInfo.Index = 0;
                _signalRemoveInfo.Count = removeCount;
                accessSignalData(AccessSignalType.REMOVE, _signalRemoveInfo);
            }

            return wave_cs;
        }

        private object _lockSignalAccess = new object();
        /// <summary>
        /// Every addition to and removal from _signalData passes through here under
        /// _lockSignalAccess. info is a Signal for ADD and a SignalRemoveInfo for REMOVE.
        /// </summary>
        private void accessSignalData(AccessSignalType type, object info)
        {
            lock (_lockSignalAccess)
            {
                if (type == AccessSignalType.ADD)
                {
                    _signalData.Add(info as Signal);
                }
                else // REMOVE
                {
                    SignalRemoveInfo i = info as SignalRemoveInfo;
                    _signalData.RemoveRange(i.Index, i.Count);
                }
            }
        }

        private object _lockObj = new object();
        /// <summary>
        /// The first-in, first-out list of raw packets between reader and processor. ADD appends,
        /// DELETE drops the oldest packet after clearing its arrays, and CLEAR empties the list.
        /// Returns true only for a successful ADD or DELETE; DELETE on an empty list logs a message
        /// and returns false.
        /// </summary>
        private bool accessBufferList(BufferAccessType type, DataList data)
        {
            bool bRet = false;
            lock (_lockObj)
            {
                if (type == BufferAccessType.ADD)
                {
                    _innerDataList.Add(data);
                    bRet = true;
                }
                else if (type == BufferAccessType.DELETE)
                {
                    if (_innerDataList.Count != 0)
                    {
                        _innerDataList[0].data = null;
                        _innerDataList[0].data32 = null;
                        _innerDataList.RemoveAt(0);
                        bRet = true;
                    }
                    else
                    {
                        Console.WriteLine("[accessBufferList] no data");
                        bRet = false;
                    }
                }
                else // CLEAR
                {
                    _innerDataList.Clear();
                }
            }

            return bRet;
        }

        #region Local Defines and Variables
        enum BufferAccessType
        {
            ADD = 0,
            DELETE,
            CLEAR,
        }

        enum AccessSignalType
        {
            ADD = 0,
            REMOVE,
        }

        class SignalRemoveInfo
        {
            public int Index { get; set; } = 0;
            public int Count { get; set; } = 0;
        }

        /// <summary>
        /// Holds one packet. Exactly one of data and data32 is set, depending on which constructor
        /// was used.
        /// </summary>
        class DataList
        {
            public short[] data = null;
            public int[] data32 = null;

            public DataList(short[] data)
            {
                this.data = data;
            }

            public DataList(int[] data)
            {
                this.data32 = data;
            }
        }

        HscUpdateRate _transmitRate;
        HscBaudRate _baudRate;
        int _orgBaudRate = 0;
        int _orgBufferSize = 0;

        /// <summary>
        /// Values are the bytes stored by SetMonitorSignalInfo; they are sent to the drive as an
        /// object array.
        /// </summary>
        Dictionary<int, object> _channelSignalPair = new Dictionary<int, object>(); // <chIndex, SignalNo>
        Dictionary<int, int> _channelScalePair = new Dictionary<int, int>(); // <chIndex, Scale>
        short _interval = 50; // [msec]
        int _samplingRate = 10000; // [2.5us~]


        /// <summary>
        /// Set by Stop and at the start of startRecevingSignal. It ends the reader at once and the
        /// processor once its buffers are empty.
        /// </summary>
        private bool _stopReader = false;
        private Thread _readerThread;
        private Thread _processorThread;

        private ServoCommunication _communication = ServoCommunication.GetInst();
        private static Trend_Monitor_Interface _uiCallback = null;

        private List<ServoAPI.app.models.DataStructure.Signal> _signalData = new List<ServoAPI.app.models.DataStructure.Signal>();
        private List<DataList> _innerDataList = new List<DataList>();

        private SignalRemoveInfo _signalRemoveInfo = new SignalRemoveInfo();
        #endregion
    }
}
