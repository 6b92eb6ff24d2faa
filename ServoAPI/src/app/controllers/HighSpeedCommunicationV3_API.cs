/*
 * Runs a high-speed session on top of HighSpeedCommunicationBase. Start clears the buffers, loads
 * the scales, tells the drive to stream the selected signals and launches a receiver thread that
 * turns each package into scaled, timestamped samples. With a nonzero duration, a one-shot timer
 * calls Stop after that many milliseconds; Stop halts the stream and waits for the thread to end.
 */
namespace ServoAPI.app.controllers
{
    using ServoAPI.app.models;
    using static ServoAPI.app.models.DataStructure;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Timers;

    internal class HighSpeedCommunicationV3_API : HighSpeedCommunicationBase
    {
        private Thread _dataReceiverThread;
        private bool _stopReceiverProc;

        private int _duration;
        private System.Timers.Timer _stopTimer = new System.Timers.Timer();

        internal HighSpeedCommunicationV3_API()
        {
            // AutoReset false makes the timer fire once per Start. The 500 ms set here is replaced
            // by the duration when one is given.
            _stopTimer.Interval = 500;
            _stopTimer.AutoReset = false;
            _stopTimer.Elapsed += new ElapsedEventHandler(this.stopTimer_Tick);
        }

        public void SetOutputDataDuration(int duration_msec)
        {
            _duration = duration_msec;
        }

        /// <summary>
        /// Elapsed is raised on a thread-pool thread, so Stop runs off the caller's thread.
        /// </summary>
        private void stopTimer_Tick(object sender, EventArgs e)
        {
            this.Stop();
        }

        internal override List<HscParameters> GetHscParameterList()
        {
            return DeviceInfoDatabase.GetHscParamTable();
        }

        internal override bool Start()
        {
            this.ResetDataBuffer();
            this.SetSignalScales();

            _stopReceiverProc = false;

            bool bRet = _communication.StartStopHighSpeedCommunication(true, this._channelSignalPair.Values.ToArray<object>());

            if (bRet)
            {
                _dataReceiverThread = new Thread(this.processDataProc);
                _dataReceiverThread.Name = "DataReceiverThread";
                _dataReceiverThread.Start();

                if (_duration != 0)
                {
                    GlobalValues.HighSpeedCommStop = false;

                    _stopTimer.Interval = _duration;
                    _stopTimer.Start();
                }
            }

            return bRet;
        }

        internal override bool Stop()
        {
            _stopTimer.Stop();
            _communication.StartStopHighSpeedCommunication(false, this._channelSignalPair.Values.ToArray<object>());

            this._stopReceiverProc = true;
            while (_dataReceiverThread.IsAlive)
            {
                Console.WriteLine("Wait the end of Thread _dataReceiverThread");
                Thread.Sleep(5);
            }

            // A duration applies to one session only. It is cleared here, so the next Start runs
            // until Stop is called, and HighSpeedCommStop marks the end of the session.
            if (_duration != 0)
            {
                GlobalValues.HighSpeedCommStop = true;
                _duration = 0; // Once
            }

            return true;
        }

        private void processDataProc()
        {
            int tempChCount = 0;
            int tempVarSize = 0;
            HscDataOutput hscData = null;

            while (_stopReceiverProc == false)
            {
                hscData = null;
                _communication.GetOnePackageData(ref hscData);

                // Missing or empty packages are skipped with a 5 ms pause.
                if ((hscData == null) || (hscData.Data32Output.Length == 0))
                {
                    Thread.Sleep(5);

                    continue;
                }

                tempChCount = hscData.Data32Output.Length;

                // Values come interleaved, one per channel in key order. tempVarSize counts frames
                // since Start; at SamplingRate 10000, frame n gets a faketime of n * 1000 ticks.
                for (int i = 0; i < tempChCount;)
                {
                    long TimeTick = DateTime.Now.Ticks;

                    int m = i;
                    foreach (int chIndex in this._channelSignalPair.Keys)
                    {
                        int scale = (this._channelScalePair[chIndex] == 0) ? 1 : this._channelScalePair[chIndex];
                        double chData = (double)hscData.Data32Output[m++] / scale;

                        Signal p = new Signal(chIndex, Convert.ToString(chData), TimeTick, (long)tempVarSize * (10000000 / this.SamplingRate));
                        this.accessSignalData(AccessSignalType.ADD, p);
                    }

                    ++tempVarSize;
                    i += this._channelSignalPair.Count;
                }

                // Marks the package as consumed once all of its samples are stored.
                hscData.IsProcessed = true;
            }
        }

    }
}
