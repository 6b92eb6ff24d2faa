using System;
using System.Threading;
using System.Collections.Generic;
using ServoAPI.app.models;
using System.Timers;
using System.Data;
using System.Globalization;
using static ServoAPI.app.models.DataStructure;
using ServoAPI.app.views;

namespace ServoAPI.app.controllers
{
    class HighSpeedCommunication_API
    {
        #region variable

        private static List<Signal> signalData = new List<Signal>();
        private static int signalDataReadyCount = 0;
        /// <summary>
        /// The machine-analysis mode bits are static, so all instances share them. They are kept
        /// between calls, and each action changes them.
        /// </summary>
        private static byte MAData01 = 0;

        /// <summary>
        /// Channel ID array.
        /// </summary>
        private object[] m_arrayChannelID;

        /// <summary>
        /// scale of High Speed signals.
        /// </summary>
        private List<short> m_signalScaleList;

        /// <summary>
        /// ServoCommunication controller.
        /// </summary>
        private ServoCommunication myCommunication;

        /// <summary>
        /// Buffer Manager.
        /// </summary>
        private BufferManager m_bufferMgr;

        private byte m_NoSignalID = 0x1F;

        /// <summary>
        /// Base size of buffer space.
        /// </summary>
        private int m_bufferSize = 1048576;

        /// <summary>
        /// Thread for reading data.
        /// </summary>
        private Thread m_readerThread;

        /// <summary>
        /// Thread for writing data.
        /// </summary>
        private Thread m_writerThread;

        /// <summary>
        /// Flag of stop reading data.
        /// </summary>
        private bool m_readerStop = true;

        /// <summary>
        /// Flag of stop writing data.
        /// </summary>
        private bool m_writerStop = true;

        /// <summary>
        /// Timer of stop the reading if no data input in some time.
        /// </summary>
        private System.Timers.Timer m_stopTimer = new System.Timers.Timer();

        private int m_searchID;

        public DebugOutput m_UICallback { get; private set; }

        #endregion

        #region Function
        /// <summary>
        /// constructor
        /// </summary>
        public HighSpeedCommunication_API()
        {
            myCommunication = ServoCommunication.GetInst();
            m_bufferMgr = new BufferManager(m_bufferSize);
            m_bufferMgr.setInput(myCommunication.HighSpeedRead);

            // Every channel starts unselected, so only the channels that are set later are decoded
            // into samples.
            m_arrayChannelID = new object[3] { m_NoSignalID, m_NoSignalID, m_NoSignalID };
            /* Set timer */
            m_stopTimer.Interval = 500.0;
            // One-shot timer. After 500 ms with no bytes from the device, the reader is stopped.
            // The reader restarts the timer only while it is not already running.
            m_stopTimer.AutoReset = false;
            m_stopTimer.Elapsed += new ElapsedEventHandler(stopTimer_Tick);
        }

        /// <summary>
        /// Function of stopping reading
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void stopTimer_Tick(object sender, EventArgs e)
        {
            m_readerStop = true;
            Console.WriteLine("No data intput. So stop reader");
        }

        /// <summary>
        /// Set up callback functions.
        /// </summary>
        /// <param name="outFunc">Callback function.</param>
        public void SetUICallback(DebugOutput outFunc)
        {
            m_UICallback = outFunc;
        }

        /// <summary>
        /// stop communication.
        /// </summary>
        public void stopCommunication()
        {
            myCommunication.issueIOCommand(ServoCommunication.CommandType.SET_HIGH_SPEED_STOP, null);
        }

        #region GUI
        /// <summary>
        /// Set signal names of channels.
        /// </summary>
        /// <param name="signals"></param>
        public void setChannelInfo(List<TrendChannel> signals)
        {
            for (int i = 0; i < 3; i++)
            {
                // Clear every channel first, so a channel missing from signals stays unselected.
                m_arrayChannelID.SetValue(m_NoSignalID, i);
            }
            for (int i = 0; i < signals.Count; i++)
            {
                if (!signals[i].ParameterName.Equals("No Signal Selected"))
                {
                    // channelId is 1-based, and slot 0 of the array is channel 1.
                    m_arrayChannelID.SetValue(getSignalId(signals[i].ParameterName), signals[i].channelId - 1);
                }
            }
        }

        /// <summary>
        /// Set command and feedback ID for FRA mode.
        /// </summary>
        /// <param name="ch_cmd"></param>
        /// <param name="ch_fbk"></param>
        public void setFRAChannelInfo(short ch_cmd, short ch_fbk)
        {
            m_arrayChannelID.SetValue(ch_cmd, 0);
            m_arrayChannelID.SetValue(ch_fbk, 1);
            m_arrayChannelID.SetValue(m_NoSignalID, 2);
        }

        /// <summary>
        /// Set torque ID and WM ID for MA
        /// </summary>
        /// <param name="ch_torque"></param>
        /// <param name="ch_wm"></param>
        public void SetMachineAnalysisChannelInfo(short ch_torque, short ch_wm)
        {
            m_arrayChannelID.SetValue(ch_torque, 0);
            m_arrayChannelID.SetValue(ch_wm, 1);
            m_arrayChannelID.SetValue(m_NoSignalID, 2);
        }

        /// <summary>
        /// Set write mode to high speed signal
        /// </summary>
        /// <param name="ms_duration">Sample duration in ms unit</param>
        public bool setHighSpeed(int ms_duration)
        {
            // The flags, list and buffer indices are all reset before the start command. This
            // keeps bytes and samples from an earlier run out of the new one.
            GlobalValues.HighSpeedCommStop = false;
            HighSpeedCommunication_API.signalData.Clear();
            HighSpeedCommunication_API.signalDataReadyCount = 0;

            if ((ParameterWriteResult)(myCommunication.issueIOCommand
           (ServoCommunication.CommandType.SET_WORKING_VALUE, new object[] { 0x2020, ms_duration + 330 })) != ParameterWriteResult.Success)
            {
                return false;
            }

            // The scales must be known before the writer thread decodes its first frame. If the
            // read fails, a scale of 1 per channel is used.
            m_signalScaleList = (List<short>)myCommunication.issueIOCommand(ServoCommunication.CommandType.GET_HIGH_SPEED_SCALE, m_arrayChannelID);
            if (m_signalScaleList == null)
            {
                Console.WriteLine("Get scale of High Speed signal failed");
                m_signalScaleList = new List<short> { 1, 1, 1 };
            }

            // The stop flags are cleared before the threads start. Otherwise the loops would exit
            // at once.
            m_readerStop = false;
            m_writerStop = false;
            m_searchID = 0;
            // The read index is set to 0 and the write index to -1, an empty ring, before the
            // device begins sending.
            m_bufferMgr.resetBuffer();
            myCommunication.issueIOCommand(ServoCommunication.CommandType.SET_HIGH_SPEED_START, m_arrayChannelID);

            /* construct reader */
            m_readerThread = new Thread(readThreadProc);
            m_readerThread.Name = "readThreadProc";
            m_readerThread.Start();
            Console.WriteLine("readThreadProc start");

            /* construct writer */
            m_writerThread = new Thread(writeThreadProc);
            m_writerThread.Name = "writeThreadProc";
            m_writerThread.Start();
            Console.WriteLine("writeThreadProc start");

            return true;
        }

        /// <summary>
        /// Thread proc of reading high speed signals.
        /// </summary>
        public void readThreadProc()
        {
            while (!m_readerStop)
            {
                if ((m_bufferMgr.FillDataBuffer()) == 0)
                {
                    if (!m_stopTimer.Enabled)
                    {
                        // Any nonzero read stops the timer, so only an unbroken gap of 500 ms ends
                        // the session.
                        m_stopTimer.Start();
                    }
                }
                else
                {
                    if (m_stopTimer.Enabled)
                    {
                        m_stopTimer.Stop();
                    }
                }
            }

            // The shared stop flag is raised only after the device read is stopped, so a waiting
            // caller sees the link already closed.
            myCommunication.HighSpeedReadStop();
            GlobalValues.HighSpeedCommStop = true;

            Console.WriteLine("[High Speed] Read End");
        }

        /// <summary>
        /// Thread proc of writing high speed signals.
        /// </summary>
        public void writeThreadProc()
        {
            List<short> tmpData = new List<short>();
            uint fakeTime = 0;

            while (!m_writerStop)
            {
                //Get avaliable space of buffer.
                int length = m_bufferMgr.getRealWriteSpace();
                if (length != 0)
                {
                    //Get avaliable buffer.
                    int index = 0;
                    int checkSum = 0;
                    int maxLen = 0;
                    if (m_bufferMgr.getData(ref index, length))
                    {
                        tmpData.Clear();

                        if (m_bufferMgr.ProcessBuffer(index, length, ref tmpData, ref maxLen))
                        {
                            // UI
                            if (m_UICallback != null)
                            {
                                m_UICallback(checkSum.ToString("X8"));
                            }

                            /* If maxLen == m_bufferMgr.DataBuffer.Length then next read index will be 0,
                             * otherwise, continue after the last processed packet
                             */
                            m_bufferMgr.WriteIndex = ((maxLen == m_bufferMgr.DataBuffer.Length) ? (-1) : (maxLen - 1));
                            int count = 0;
                            DateTime timeStamp = DateTime.Now;
                            /** Add into signalData list, one value per selected channel */
                            for (int i = 0; i < 3; ++i)
                            {
                                byte channelId = Convert.ToByte(m_arrayChannelID[i]);
                                // Raw values are divided by the per-channel scale read in
                                // setHighSpeed. With the fallback scale of 1, raw counts pass
                                // through unchanged. A raw value of 500 with a scale of 10 gives
                                // 50.0.
                                double signalValue = (double)(tmpData[i]) / (double)(m_signalScaleList[i]);
                                // Unselected channels are still decoded, so frame positions stay
                                // aligned, but they are not stored.
                                if (channelId != m_NoSignalID)
                                {
                                    // The channel number is 1-based. The last argument counts
                                    // samples since start multiplied by 1000, so the third frame
                                    // gets 2000.
                                    Signal tmpSignal = new Signal(i + 1, Convert.ToString(signalValue), timeStamp.Ticks, fakeTime * 1000);
                                    signalData.Add(tmpSignal);
                                    count++;
                                }
                            }
                            fakeTime++;
                            /* End add into signalData */

                            //This is a readyflag for getIntervalSignal function, to fetch signal data from thread to main.
                            signalDataReadyCount += count;
                        }
                        else
                        {
                            // The writer ends only after the reader has stopped and no new bytes
                            // arrived during the scan. Otherwise bytes still in the buffer would
                            // be dropped.
                            if (m_readerStop && m_bufferMgr.getRealWriteSpace() == length)
                            {
                                m_writerStop = true;
                            }
                        }
                    }
                }
                else
                {
                    // No unread data and no reader left, so nothing more can arrive.
                    if (m_readerStop)
                    {
                        m_writerStop = true;
                    }
                }
            }
            Console.WriteLine("[High Speed] Write End");
        }

        /// <summary>
        /// Get values of signal between [start, stop), time is in ticket unit.
        /// </summary>
        /// <param name="start">Start datetime</param>
        /// <param name="stop">End datetime</param>
        /// <returns>List of signal values</returns>
        public List<TrendChannel> GetIntervalSignal(DateTime start, DateTime stop, bool isRealTime = true)
        {
            List<TrendChannel> values = new List<TrendChannel>();
            values.Clear();

            bool bEntertime = false;
            if (!isRealTime)
            {
                m_searchID = 0;
            }
            int i = m_searchID;
            // Entries are appended in time order, so the search resumes at m_searchID and breaks
            // at the first entry at or after stop. A non-realtime query starts again from 0, so
            // earlier samples can be read again.
            for (; i < HighSpeedCommunication_API.signalDataReadyCount; ++i)
            {
                if (!bEntertime)
                {
                    if (HighSpeedCommunication_API.signalData[i].datetime >= start.Ticks)
                    {
                        bEntertime = true;
                        // Remember the first entry inside the window so the next realtime call
                        // starts near it.
                        m_searchID = i;
                    }
                }
                if (HighSpeedCommunication_API.signalData[i].datetime >= start.Ticks
                    && HighSpeedCommunication_API.signalData[i].datetime < stop.Ticks)
                {
                    TrendChannel tmpData = new TrendChannel(HighSpeedCommunication_API.signalData[i].channelId,
                        null, Convert.ToDouble(HighSpeedCommunication_API.signalData[i].value,
                        CultureInfo.CurrentCulture), HighSpeedCommunication_API.signalData[i].datetime,
                        HighSpeedCommunication_API.signalData[i].faketime);
                    values.Add(tmpData);
                }
                else if (HighSpeedCommunication_API.signalData[i].datetime >= stop.Ticks)
                {
                    break;

                }
            }
            // When the loop runs to the ready count, the next realtime call starts at the first
            // unread entry.
            m_searchID = i;
            return values;
        }

        public bool setFRAInfo(bool is_cmd_start, FRAParameters parameters)
        {
            // Starting needs parameters. A stop request may pass null.
            if (is_cmd_start && parameters == null)
                return false;

            object[] sendData;

            // When parameters is null, only the 0x00 code is sent. Otherwise offset and amplitude
            // go in slots 4 and 5, or in slots 6 and 7 in current mode, and the unused pair is 0.
            sendData = (parameters != null) ? ((!parameters.IsCurrentMode) ? 
                (new object[8] { UniqueCommandType.FRA, 0x01, parameters.Frequency_Hi, parameters.Frequency_Lo, parameters.Offset, parameters.Amplitude, 0, 0 }) :
                (new object[8] { UniqueCommandType.FRA, 0x03, parameters.Frequency_Hi, parameters.Frequency_Lo, 0, 0, parameters.Offset, parameters.Amplitude })) :
                (new object[2] { UniqueCommandType.FRA, 0x00 });

            myCommunication.issueIOCommand(ServoCommunication.CommandType.SET_MOTION_VALUE, sendData);
            return true;
        }

        public bool SetMachineAnalysisInfo(MachineAnalysisActionType type, MachineAnalysisParameters parameters)
        {
            object[] sendData = null;

            switch (type)
            {
                // RESET and CLOSE_LOOP only set the stored bits. Nothing is sent until a later
                // action.
                case MachineAnalysisActionType.RESET:
                    MAData01 = 0x00;
                    return true;

                case MachineAnalysisActionType.CLOSE_LOOP:
                    MAData01 = 0x10;
                    return true;

                case MachineAnalysisActionType.SERVO_ON:
                    MAData01 |= 0x04;

                    sendData = new object[2] { UniqueCommandType.MACHINE_ANALYSIS, MAData01 };
                    break;

                case MachineAnalysisActionType.UPDATE:
                    MAData01 |= 0x02;
                    // The mask keeps bits 0x10, 0x04 and 0x02 and clears 0x01 and 0x08. For
                    // example, 0x15 becomes 0x17 after the OR and 0x16 after the mask.
                    MAData01 &= 0x16;

                    sendData = new object[6] { UniqueCommandType.MACHINE_ANALYSIS, MAData01,
                            parameters.Duration, parameters.CurrentPercentage, parameters.StartFrequency,
                            parameters.EndFrequency };
                    break;

                case MachineAnalysisActionType.START:
                    MAData01 |= 0x01;
                    // The mask keeps bits 0x10, 0x04 and 0x01 and clears 0x02 and 0x08. For
                    // example, 0x16 becomes 0x17 after the OR and 0x15 after the mask.
                    MAData01 &= 0x15;

                    sendData = new object[2] { UniqueCommandType.MACHINE_ANALYSIS, MAData01 };
                    break;

                case MachineAnalysisActionType.STOP:
                    // STOP replaces all bits rather than adding to them.
                    MAData01 = 0x08;

                    sendData = new object[2] { UniqueCommandType.MACHINE_ANALYSIS, MAData01 };
                    break;
            }

            myCommunication.issueIOCommand(ServoCommunication.CommandType.SET_MOTION_VALUE, sendData);
            return true;
        }

        public List<string> GetSignalNames()
        {
            List<string> signalNames = new List<string> { "No Signal Selected" };
            for (int i = 0; i < 32; ++i)
            {
                signalNames.Add(String.Format("Signal {0:d2}", i));
            }
            return signalNames;
        }

        /// <summary>
        /// Get Signal ID
        /// </summary>
        /// <param name="signal_name"></param>
        /// <returns></returns>
        private byte getSignalId(string signal_name)
        {
            var signalId = byte.MaxValue;
            // Characters 7 and 8 hold the two-digit number from GetSignalNames, so "Signal 05"
            // gives 5. Text that does not parse gives the no-signal ID.
            return byte.TryParse(signal_name.Substring(7, 2), out signalId) ? signalId : m_NoSignalID;
        }

        #endregion
        #endregion

        public class BufferManager
        {
            /// <summary>
            /// Data source.
            /// </summary>
            private HSRead ReadData;

            /// <summary>
            /// Read index of buffer.
            /// </summary>
            private int _read_index;

            /// <summary>
            /// Write index of buffer.
            /// </summary>
            private int _write_index;

            private object readLock = new object();
            private object writeLock = new object();

            /// <summary>
            /// Buffer storing SignalGroup.
            /// </summary>
            public byte[] DataBuffer { get; set; }

            /// <summary>
            /// Read Index
            /// </summary>
            public int ReadIndex
            {
                get
                {
                    return _read_index;
                }
                set
                {
                    lock (readLock)
                    {
                        _read_index = value;
                    }
                }
            }

            /// <summary>
            /// Write index
            /// </summary>
            public int WriteIndex
            {
                get
                {
                    return _write_index;
                }
                set
                {
                    lock (writeLock)
                    {
                        _write_index = value;
                    }
                }
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="bufferSize"></param>
            public BufferManager(int bufferSize)
            {
                DataBuffer = new byte[bufferSize];
                resetBuffer();
            }

            /// <summary>
            /// Reset indices of buffer.
            /// </summary>
            /// <returns></returns>
            public bool resetBuffer()
            {
                if (DataBuffer != null)
                {
                    ReadIndex = 0;
                    WriteIndex = -1;
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Set callback function.
            /// </summary>
            /// <param name="reader">Call back function.</param>
            public void setInput(HSRead reader)
            {
                ReadData = reader;
            }

            /// <summary>
            /// Get buffer size.
            /// </summary>
            /// <returns></returns>
            public int getBufferSize()
            {
                return (DataBuffer == null) ? 0 : DataBuffer.Length;
            }

            /// <summary>
            /// Get space having data.
            /// </summary>
            /// <returns></returns>
            public int getAvaliableReadSpace()
            {
                // Free room the device may fill in one contiguous block. It runs from ReadIndex
                // either up to WriteIndex or up to the end of the array, and the wrap to 0 happens
                // on a later call. For example, with a read index of 1000 and a write index of -1,
                // it gives 1048576 - 1000.
                int length = (ReadIndex <= WriteIndex) ? (WriteIndex - ReadIndex) : (DataBuffer.Length - ReadIndex);
                return (length > 0 ? length : 0);
            }

            /// <summary>
            /// Get space that is empty.
            /// </summary>
            /// <returns></returns>
            public int getAvaliableWriteSpace()
            {
                int length = (ReadIndex <= WriteIndex) ? (DataBuffer.Length - WriteIndex - 1) : (ReadIndex - WriteIndex - 1);
                return (length > 0 ? length : 0);
            }

            /// <summary>
            /// Get realy space.
            /// </summary>
            /// <returns></returns>
            public int getRealWriteSpace()
            {
                int writeIdx = WriteIndex;
                int readIdx = ReadIndex;
                // Count the filled bytes not yet decoded. They lie between WriteIndex (the last
                // consumed byte, or -1 for none) and ReadIndex (the next byte to fill). For
                // example, with a read index of 100 and a write index of -1, this gives 100. With
                // a length of 1048576, a write index of 1048570 and a read index of 10, it gives 5
                // + 10 = 15.
                int length = (readIdx > writeIdx) ? (readIdx - writeIdx - 1) : (DataBuffer.Length - writeIdx - 1 + readIdx);
                return length;
            }

            /// <summary>
            /// Fill buffer with callback function.
            /// </summary>
            /// <returns></returns>
            public int FillDataBuffer()
            {
                int tmpLength = getAvaliableReadSpace();
                int count = 0;
                if (tmpLength > 0)
                {
                    count = ReadData(DataBuffer, ReadIndex, tmpLength);
                    if (count > 0)
                    {
                        // Only the reader thread advances ReadIndex, and only the writer thread
                        // sets WriteIndex. Each side reads the other's index without a lock.
                        ReadIndex += count;
                    }
                    if (ReadIndex >= DataBuffer.Length)
                    {
                        ReadIndex = 0;
                    }

                }
                else
                {
                    Console.WriteLine("Buffer full!");
                }
                return count;
            }

            /// <summary>
            /// Get writable buffer space.
            /// </summary>
            /// <param name="targetIndex">[Output]Start Index.</param>
            /// <param name="dataLength">[Input]Length.</param>
            /// <returns>True:existed.</returns>
            public bool getData(ref int targetIndex, int dataLength)
            {
                if (dataLength <= 0)
                {
                    return false;
                }
                targetIndex = WriteIndex + 1;
                return true;
            }

            /// <summary>
            /// Process received data.
            /// </summary>
            /// <param name="index">Start index</param>
            /// <param name="maxLen">Max length of buffer</param>
            /// <param name="listValue">Output data</param>
            /// <param name="nextIndex">Index of next read buffer</param>
            /// <returns></returns>
            public bool ProcessBuffer(int index, int maxLen, ref List<Int16> listValue, ref int nextIndex)
            {
                // Scan one byte at a time for the 0x55 0xAA header. Only the first valid frame is
                // decoded. The loop ends once fewer than 8 unread bytes remain, so a partial frame
                // is left for a later pass.
                for (/* int index */; maxLen >= 8; --maxLen, ++index)
                {
                    if (GetPacketValue(index, ref listValue, ref nextIndex))
                    {
                        return true;
                    }
                }

                return false;
            }

            /// <summary>
            /// Check two bytes if both '55' 'AA'.
            /// </summary>
            /// <param name="index">Start index</param>
            /// <param name="listValue">Three signals, 6 bytes in total</param>
            /// <param name="nextIndex">Index of next read buffer</param>
            /// <returns></returns>
			private bool GetPacketValue(int index, ref List<Int16> listValue, ref int nextIndex)
			{
				// Build one 8-byte frame: 0x55, 0xAA, then three big-endian Int16 values. When the
				// frame runs past the buffer end, it is copied into packet with wrap-around.
				// nextIndex then points just after the frame, in the wrapped part. For example,
				// with a length of 1048576 and an index of 1048574, bytes 0 to 5 are taken and
				// nextIndex is 6.
				var packet = new Byte[8];
				if (index + 8 > DataBuffer.Length)
				{
					var i = index;
					for (int j = 0; j < 8; j++)
					{
						if (i >= DataBuffer.Length) { i -= DataBuffer.Length; }
						packet[j] = DataBuffer[i++];
					}

					if (packet[0] == 0x55 && packet[1] == 0xAA)
					{
						//Start from head of buffer.
						nextIndex = i;
						listValue.Add((Int16)(packet[2] << 8 | packet[3]));
						listValue.Add((Int16)(packet[4] << 8 | packet[5]));
						listValue.Add((Int16)(packet[6] << 8 | packet[7]));

						return true;
					}

					return false;
				}
				else
				{
					if (DataBuffer[index] == 0x55 && DataBuffer[index + 1] == 0xAA)
					{
						nextIndex = index + 8;
						listValue.Add((Int16)(DataBuffer[index + 2] << 8 | DataBuffer[index + 3]));
						listValue.Add((Int16)(DataBuffer[index + 4] << 8 | DataBuffer[index + 5]));
						listValue.Add((Int16)(DataBuffer[index + 6] << 8 | DataBuffer[index + 7]));

						return true;
					}

					return false;
				}
			}

            /// <summary>
            /// Move index of buffer forward.
            /// </summary>
            /// <param name="dataLength">Distance to move.</param>
            /// <returns>False:WriteIndex outof buffer.</returns>
            public bool moveWriteIndex(int dataLength)
            {
                WriteIndex += dataLength;
                // The write index wraps to -1 when it reaches the final slot, so the next consumed
                // position is 0.
                if (WriteIndex >= (DataBuffer.Length - 1))
                {
                    WriteIndex = -1;
                }
                return true;
            }
        }
    }
}
