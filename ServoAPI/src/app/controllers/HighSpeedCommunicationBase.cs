/*
 * Holds the shared state for high-speed monitoring of drive signals: which signal each channel
 * watches, each channel's scale factor, a queue of raw sample blocks and a list of timed samples.
 * Channels are set with SetMonitorSignalInfo, then SetSignalScales asks the drive for one scale
 * per channel in the same key order. Samples added through accessSignalData are drained in time
 * order by GetIntervalSignal, and raw blocks go through accessBufferList as a first-in, first-out
 * queue. Each of the two lists has its own lock, and the virtual Start, Stop and
 * GetHscParameterList defaults are for subclasses to override.
 */
using System;
using ServoAPI.app.models;
using static ServoAPI.app.models.DataStructure;
using System.Collections.Generic;
using System.Linq;

namespace ServoAPI.app.controllers
{
    /// <summary>
    /// Base class of High-Speed Communication
    /// this class has necessary data of screen(ISA-7)
    /// </summary>
    internal class HighSpeedCommunicationBase
    {
        protected ServoCommunication _communication = ServoCommunication.GetInst();
        /// <summary>
        /// for storing Channel and Signal pair
        /// </summary>
        protected Dictionary<int, object> _channelSignalPair = new Dictionary<int, object>(); //<channelNo, signalNo>

        /// <summary>
        /// for storing Channel and scale factor pair
        /// </summary>
        protected Dictionary<int, int> _channelScalePair = new Dictionary<int, int>();
        protected enum AccessSignalType
        {
            ADD,
            REMOVE
        };
        /// <summary>
        /// Range to drop from the front of the sample list; one instance is reused for every
        /// removal.
        /// </summary>
        protected class SignalRemoveInfo
        {
            public int Index { get; set; }
            public int Count { get; set; }
        }
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HighSpeedCommunicationBase()
        {
            
        }

        protected enum BufferAccessType
        {
            ADD,
            DELETE,
            CLEAR
        }
        /// <summary>
        /// Only one of the arrays is filled, depending on which constructor was used, so readers
        /// must check which is non-null.
        /// </summary>
        protected class DataList
        {
            public short[] data;
            public int[] data32;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="data">short array</param>
            public DataList(short[] data)
            {
                this.data = data;
            }
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="data">int array</param>
            public DataList(int[] data)
            {
                this.data32 = data;
            }
        }

        /// <summary>
        /// Get Signal, Sampling Rate, Scale factor
        /// </summary>
        /// <param name="chIndex"></param>
        /// <param name="signalNo"></param>
        internal virtual void SetMonitorSignalInfo(int chIndex, int signalNo)
        {
            //dictionary에 저장했다가 requestJob에서 4개(동시에 4개까지만 받도록) block 마다 signal_no까지 붙여서 전송한다.

            _channelSignalPair[chIndex] = (byte)signalNo;
            
        }
        
        System.Collections.Generic.List<DataList> _innerDataList = new System.Collections.Generic.List<DataList>();
        System.Collections.Generic.List<Signal> _signalData = new System.Collections.Generic.List<Signal>();
        SignalRemoveInfo _signalRemoveInfo = new SignalRemoveInfo();

        internal void ResetDataBuffer()
        {
            _innerDataList.Clear();
            _signalData.Clear();
            // Scales map one to one with channels in the current monitor set, so they are cleared
            // with the data; the channel-to-signal map itself is kept.
            _channelScalePair.Clear();//channel과 scale을 1:1로 맞추기 때문에 같이 clear함.           
        }

        internal void ClearSignalInfo()
        {
            _channelSignalPair.Clear();            
        }

        internal void SetSignalScales()
        {
            // The scale request is tried up to five times while the reply is null.
            int tryNum = 5;
            List<ushort> scale = null;
            while (scale == null && tryNum != 0)
            {                
                 scale =(List<ushort>)_communication.issueIOCommand(ServoCommunication.CommandType.GET_HSC_SCALE, _channelSignalPair.Values.ToArray());                
                tryNum--;
            }
  
            int scaleCounter = 0;

            // Scales are assigned in dictionary key order; if the reply has fewer entries than
            // channels, the index error is caught and the factor is 1, so with three channels and
            // two scales the third channel gets 1.
            foreach (int key in _channelSignalPair.Keys)//항상 channel 개수와 scale 개수 같도록
            {
                try
                {
                    _channelScalePair[key] = scale != null ? scale[scaleCounter++] : 1;
                }
                catch
                {
                    _channelScalePair[key] = 1;
                    continue;
                }
            }
        }

        protected void accessSignalData(AccessSignalType type, object info)
        {
            lock (_lockSignalAccess)
            {
                if (type == AccessSignalType.ADD)
                {
                    _signalData.Add(info as Signal);
                }
                else
                {
                    // Removal is by index and count, so the range must still match the list when
                    // it is taken.
                    _signalData.RemoveRange((info as SignalRemoveInfo).Index, (info as SignalRemoveInfo).Count);
                }
            }
        }

        /// <summary>
        /// get signal within the interval
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="stopTime"></param>
        /// <returns></returns>
        internal List<TrendChannel> GetIntervalSignal(DateTime startTime, DateTime stopTime)
        {
            List<TrendChannel> res = new List<TrendChannel>();
            int len = _signalData.Count;
            int removeCnt = 0;
            for (int i = 0; i < len; i++)
            {
                // Samples are read from the front until the first one at or after stopTime, so the
                // collected ones always form a prefix; for datetimes 10, 20 and 30 with a stop of
                // 25, two samples are returned.
                if (_signalData[i].datetime < stopTime.Ticks)
                {
                    // Each value is parsed with the current culture it was formatted with, and
                    // faketime is carried over as the chart time.
                    TrendChannel signal = new TrendChannel(_signalData[i].channelId, Convert.ToDouble(_signalData[i].value, System.Globalization.CultureInfo.CurrentCulture), _signalData[i].faketime);
                    res.Add(signal);
                    removeCnt++;
                }
                else if (_signalData[i].datetime >= stopTime.Ticks)
                {
                    break;
                }
            }

            // That prefix is then removed, so every sample is returned only once.
            if (removeCnt != 0)
            {
                _signalRemoveInfo.Index = 0;
                _signalRemoveInfo.Count = removeCnt;
                accessSignalData(AccessSignalType.REMOVE, _signalRemoveInfo);
            }

            return res;
        }

        /// <summary>
        /// sampling rate
        /// certain fixed position of rotary drive(ISA-1X) // timer interval
        /// </summary>
        internal int SamplingRate { get => _samplingRate; set => _samplingRate = value; }
        /// <summary>
        /// Default sampling rate until a caller sets it.
        /// </summary>
        private int _samplingRate = 16000;

        private object _lockSignalAccess = new object(); //thread참조에 의한 acces violation방지
        private object _lockObj = new object(); //thread참조에 의한 acces violation방지

        protected bool accessBufferList(BufferAccessType type, DataList data)
        {
            bool res = false;

            lock (_lockObj)
            {
                if (type == BufferAccessType.ADD)
                {
                    // ADD always succeeds and appends the block to the end of the queue.
                    _innerDataList.Add(data);
                    res = true;
                }
                else if (type == BufferAccessType.DELETE)
                {
                    if (_innerDataList.Count != 0)
                    {
                        // The oldest block's arrays are released before it is removed from the
                        // front.
                        _innerDataList[0].data = null;
                        _innerDataList[0].data32 = null;
                        _innerDataList.RemoveAt(0);
                        res = true;
                    }
                    else
                    {
                        System.Console.WriteLine("[accessBufferList] no data");
                        res = false;
                    }
                }
                else
                {
                    // CLEAR empties the queue but returns false.
                    _innerDataList.Clear();
                }
            }
            return res;
        }

        internal virtual List<HscParameters> GetHscParameterList()
        {
            return null;
        }

        internal virtual bool Start()
        {
            return true;
        }

        internal virtual bool Stop()
        {
            return true;
        }
        
    }
}
