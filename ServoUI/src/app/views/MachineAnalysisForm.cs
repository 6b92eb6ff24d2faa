using LitGraph;
using ServoAPI.app.models;
using static ServoAPI.app.models.DataStructure;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace ServoUI.app.views
{
    /// <summary>
    /// Machine analysis (engineering mode): the drive sweeps a torque command from the start to
    /// the end frequency for the given duration while the high-speed channels carry torque
    /// (channel 1) and motor speed (channel 2). The response speed/torque is then computed at
    /// log-spaced frequencies and plotted as gain and phase, as the FRA page plots its sweep.
    /// </summary>
    public partial class MachineAnalysisForm : BaseForm
    {
        /// <summary>
        /// Number of log-spaced frequencies the response is computed at.
        /// </summary>
        private const int RESPONSE_POINTS = 100;

        private DateTime m_dtRealStartTime;
        private DateTime m_dtRealStopTime;
        private List<double> m_torqueList = new List<double>();
        private List<double> m_speedList = new List<double>();
        private bool m_stop = false;
        private bool m_isRunning = false;
        private Thread m_captureThread = null;

        public MachineAnalysisForm(IMainWindow parent)
            : base(parent, PageType.MACHINE_ANALYSIS)
        {
            InitializeComponent();

            if ((bool)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_DISCONNECTED)) btnStart.Enabled = false;
            btnStop.Enabled = false;
            showSamplingRate();

            synchronizedPanesControl1.BaseParent = this;
            synchronizedPanesControl1.Location = new Point(2, toolStrip1.Height + 1);
            synchronizedPanesControl1.Size = new Size(splitContainer1.Panel2.Width - 4, splitContainer1.Panel2.Height - toolStrip1.Height - 2);
            // The panel has its size only once it is laid out (after the constructor, under Mono), so the
            // chart is sized again when the page is first shown.
            Shown += MachineAnalysisForm_Resize;
            synchronizedPanesControl1.Restore();
        }

        private void showSamplingRate()
        {
            object rate = InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_SAMPLING_FREQUENCY);
            if (rate != null) tbSamplingRate.Text = rate.ToString();
        }

        #region Calculation
        /// <summary>
        /// Log-spaced frequencies from start to end, both included.
        /// </summary>
        public static List<double> GetFrequencyList(double startFrequency, double endFrequency, int points)
        {
            List<double> freqList = new List<double>();
            double logStep = points > 1 ? Math.Log(endFrequency / startFrequency) / (points - 1) : 0;
            for (int i = 0; i < points; i++)
                freqList.Add(startFrequency * Math.Exp(logStep * i));
            return freqList;
        }

        /// <summary>
        /// Estimates the response speed/torque at each frequency from the Fourier sums of the two
        /// signals (mean removed) at that frequency: gain in dB is 20·log10(|S|/|T|) and phase the
        /// angle of S/T in degrees within (-180, 180]. Frequencies where the torque carries no
        /// energy are left out. Both signals are cut to the shorter one.
        /// </summary>
        public static void CalculateResponse(double[] torque, double[] speed, int samplingRate, List<double> frequencies,
            PointPairList gainList, PointPairList phaseList)
        {
            int n = Math.Min(torque.Length, speed.Length);
            if (n == 0 || samplingRate <= 0)
                return;

            double torqueMean = 0, speedMean = 0;
            for (int i = 0; i < n; i++)
            {
                torqueMean += torque[i];
                speedMean += speed[i];
            }
            torqueMean /= n;
            speedMean /= n;

            foreach (double frequency in frequencies)
            {
                // The rotation e^(-jwk) is stepped by multiplication instead of calling Sin and
                // Cos for every sample.
                double w = 2 * Math.PI * frequency / samplingRate;
                double stepCos = Math.Cos(w), stepSin = -Math.Sin(w);
                double rotCos = 1, rotSin = 0;
                double tRe = 0, tIm = 0, sRe = 0, sIm = 0;
                for (int i = 0; i < n; i++)
                {
                    double t = torque[i] - torqueMean;
                    double s = speed[i] - speedMean;
                    tRe += t * rotCos; tIm += t * rotSin;
                    sRe += s * rotCos; sIm += s * rotSin;

                    double nextCos = rotCos * stepCos - rotSin * stepSin;
                    rotSin = rotCos * stepSin + rotSin * stepCos;
                    rotCos = nextCos;
                }

                double torqueMag = Math.Sqrt(tRe * tRe + tIm * tIm);
                double speedMag = Math.Sqrt(sRe * sRe + sIm * sIm);
                if (torqueMag < 1e-12 || speedMag < 1e-12)
                    continue;

                double phase = (Math.Atan2(sIm, sRe) - Math.Atan2(tIm, tRe)) * 180.0 / Math.PI;
                while (phase > 180) phase -= 360;
                while (phase <= -180) phase += 360;

                gainList.Add(frequency, 20 * Math.Log10(speedMag / torqueMag));
                phaseList.Add(frequency, phase);
            }
        }
        #endregion

        #region Process
        private void btnStart_Click(object sender, EventArgs e)
        {
            int samplingRate;
            if (!int.TryParse(tbSamplingRate.Text, out samplingRate) || samplingRate <= 0 ||
                nudEndFreq.Value <= nudStartFreq.Value || (double)nudEndFreq.Value > samplingRate / 2.0)
            {
                // The sweep must rise and stay below half the sampling rate to be seen in the
                // captured signals.
                MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_INVALID_VALUE"));
                return;
            }

            ushort duration = (ushort)nudDuration.Value;
            MachineAnalysisParameters parameters = new MachineAnalysisParameters(duration, (ushort)nudCurrent.Value,
                (ushort)nudStartFreq.Value, (ushort)nudEndFreq.Value);

            m_stop = false;
            m_isRunning = true;
            setRunningState(true);
            lblProgress.Text = PageManager.GetInst().GetMultiLanguageString("STRING_START");
            progressBar1.Value = 0;
            synchronizedPanesControl1.Clear();
            synchronizedPanesControl1.EnableZoom(false);
            PageManager.GetInst().StopMonitor();

            m_torqueList.Clear();
            m_speedList.Clear();

            // Reset, then the loop and servo choices, then the sweep settings; START last.
            ServiceAPI.GetInst().ResetMachineAnalysisParam();
            if (chkClosedLoop.Checked) ServiceAPI.GetInst().SetMachineAnalysisClosedLoop();
            if (chkServoOn.Checked) ServiceAPI.GetInst().SetMachineAnalysisServoOn();
            ServiceAPI.GetInst().UpdateMachineAnalysis(parameters);
            ServiceAPI.GetInst().StartMachineAnalysis(duration);

            // The first read window reaches 2 s back so samples logged before Start returned are
            // kept, as on the FRA page.
            m_dtRealStartTime = DateTime.Now.AddMilliseconds(-2000);
            m_dtRealStopTime = m_dtRealStartTime;
            int durationMs = duration;
            List<double> frequencies = GetFrequencyList((double)nudStartFreq.Value, (double)nudEndFreq.Value, RESPONSE_POINTS);
            m_captureThread = new Thread(() => captureThread(durationMs, samplingRate, frequencies));
            m_captureThread.IsBackground = true;
            m_captureThread.Start();
        }

        /// <summary>
        /// Reads the high-speed signal in consecutive slices until the stream has stopped, sorting
        /// channel 1 into torque and channel 2 into speed, then computes the response off the UI
        /// thread and hands it to processEnd.
        /// </summary>
        private void captureThread(int durationMs, int samplingRate, List<double> frequencies)
        {
            DateTime startTime = DateTime.Now;
            bool stopSent = false;

            while (true)
            {
                if (m_stop && !stopSent)
                {
                    ServiceAPI.GetInst().StopMachineAnalysis();
                    stopSent = true;
                }

                m_dtRealStartTime = m_dtRealStopTime;
                m_dtRealStopTime = DateTime.Now;
                if (m_dtRealStartTime == m_dtRealStopTime)
                {
                    Thread.Sleep(100);
                    continue;
                }

                List<TrendChannel> listValues = ServiceAPI.GetInst().GetHSIntervalSignal(m_dtRealStartTime, m_dtRealStopTime);
                if (listValues == null || listValues.Count == 0)
                {
                    // The stream also counts as ended 10 s after the sweep should have finished.
                    if (GlobalValues.HighSpeedCommStop || !PageManager.GetInst().IsConnected() ||
                        (DateTime.Now - startTime).TotalMilliseconds > durationMs + 10000)
                        break;
                    Thread.Sleep(10);
                    continue;
                }

                foreach (TrendChannel v in listValues)
                {
                    if (v.channelId == 1) m_torqueList.Add(v.Value);
                    else if (v.channelId == 2) m_speedList.Add(v.Value);
                }

                int progress = Math.Min(99, (int)((DateTime.Now - startTime).TotalMilliseconds * 100 / Math.Max(1, durationMs)));
                invokeIfOpen(delegate { progressBar1.Value = progress; lblProgress.Text = progress + " %"; });
            }

            PointPairList gainList = new PointPairList();
            PointPairList phaseList = new PointPairList();
            if (!m_stop)
                CalculateResponse(m_torqueList.ToArray(), m_speedList.ToArray(), samplingRate, frequencies, gainList, phaseList);

            // The drive and the monitor are put back here, so this happens even when the page
            // was closed during the sweep.
            bool isConnected = PageManager.GetInst().IsConnected();
            if (isConnected && !stopSent) ServiceAPI.GetInst().StopMachineAnalysis();
            PageManager.GetInst().StartMonitor();

            invokeIfOpen(delegate { processEnd(gainList, phaseList, isConnected); });
        }

        /// <summary>
        /// Runs the action on the UI thread unless the page is already closed.
        /// </summary>
        private void invokeIfOpen(MethodInvoker action)
        {
            try
            {
                if (!IsDisposed && IsHandleCreated)
                    BeginInvoke(action);
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// Shows the result. A sweep that was stopped, lost its connection or gave no response
        /// shows why instead.
        /// </summary>
        private void processEnd(PointPairList gainList, PointPairList phaseList, bool isConnected)
        {
            if (gainList.Count > 0)
            {
                synchronizedPanesControl1.Clear();
                synchronizedPanesControl1.drawCurve(gainList, phaseList);
                progressBar1.Value = 100;
                lblProgress.Text = "100 % " + PageManager.GetInst().GetMultiLanguageString("STRING_DONE");
            }
            else if (m_stop || !isConnected)
            {
                lblProgress.Text = PageManager.GetInst().GetMultiLanguageString("STRING_STOP");
            }
            else
            {
                lblProgress.Text = PageManager.GetInst().GetMultiLanguageString("STRING_ERROR_NO_DATA");
            }

            m_isRunning = false;
            setRunningState(false);
            btnStart.Enabled = isConnected;
            synchronizedPanesControl1.EnableZoom(true);
        }

        private void setRunningState(bool isRunning)
        {
            btnStart.Enabled = !isRunning;
            btnStop.Enabled = isRunning;
            btnStop.BackColor = isRunning ? Color.Red : SystemColors.Control;
            groupBox1.Enabled = !isRunning;
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            m_stop = true;
            btnStop.Enabled = false;
        }
        #endregion

        private void MachineAnalysisForm_Resize(object sender, EventArgs e)
        {
            splitContainer1.Size = ClientSize;
            synchronizedPanesControl1.Size = new Size(splitContainer1.Panel2.Width - 4, splitContainer1.Panel2.Height - toolStrip1.Height - 2);
        }

        private void MachineAnalysisForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            m_stop = true;
            PageManager.GetInst().DisableMachineAnalysis();
        }

        private void btnSetToDefault_Click(object sender, EventArgs e)
        {
            synchronizedPanesControl1.Restore();
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            synchronizedPanesControl1.Clear();
        }

        public override void Notify(object sender, NotifyInfo info)
        {
            if (info.Type == NotificationInfoType.TYPE_CONNECTION)
            {
                btnStart.Enabled = (bool)info.Data && !m_isRunning;
            }
            else if (info.Type == NotificationInfoType.TYPE_HSC_MODE)
            {
                splitContainer1.Panel1.Enabled = !(bool)info.Data;
                toolStrip1.Enabled = !(bool)info.Data;
            }
            else if (info.Type == NotificationInfoType.TYPE_ENGINEERING)
            {
                if (!(bool)info.Data) Close();
            }
            else if (info.Type == NotificationInfoType.TYPE_PRODUCT_CHANGED)
            {
                showSamplingRate();
            }
        }

        public override void RefreshLanguage()
        {
            List<object> listLanguage = new List<object>()
            {
                this,
                btnSetToDefault, btnClear, btnStart, btnStop,
                groupBox1,
                lblStartFreq, lblEndFreq, lblCurrent, lblDuration, lblSamplingRate,
                chkClosedLoop, chkServoOn
            };
            List<Control> listControl = new List<Control>() { splitContainer1.Panel1, toolStrip1 };

            RefreshLanguage(listLanguage, listControl);
        }

        public override void ControlMouseClick(object sender, MouseEventArgs e)
        {
            base.ControlMouseClick(sender, e);
        }
    }
}
