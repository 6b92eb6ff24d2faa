/*
 * Runs a frequency-response sweep and plots the gain and phase of each point. btnStart_Click reads
 * the inputs, builds a log-spaced frequency list and calls processFRANext. For each frequency,
 * processFRANext starts an FRA on the drive and a worker thread (calculateFRThread) that collects
 * command and feedback samples until high-speed communication stops. The worker then passes the
 * samples to FrequencyResponse, whose callback (resultCallback) stores, plots and optionally saves
 * the result before calling processFRANext again, so the sweep runs as a chain of callbacks.
 * processFRAEnd closes the chain: it saves the summary, stops the FRA, restarts monitoring and
 * re-enables the inputs.
 */
using LitGraph;
using ServoAPI.app.models;
using static ServoAPI.app.models.DataStructure;
using ServoUI.app.models;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace ServoUI.app.views
{
    #region ENUM TYPE
    #endregion ENUM TYPE

    #region STRUCT
    public partial class AnalyzerForm : BaseForm
    {
      #region Variable

        /// <summary>
        /// These two times bound the interval the worker reads. Each loop iteration turns the
        /// previous stop time into the new start time, so successive reads abut without gaps or
        /// overlap.
        /// </summary>
        DateTime m_dtRealStartTime;
        DateTime m_dtRealStopTime;
        List<double> m_cmdDataList;
        /// <summary>
        /// Hold the samples for the current frequency only: channel 1 goes to the command list and
        /// channel 2 to the feedback list. Both are cleared when each worker thread starts.
        /// </summary>
        List<double> m_fbkDataList;
        List<double> m_frequencyList = null;
        /// <summary>
        /// Index into m_frequencyList. It is set to -1 on start so that the first increment gives
        /// 0. It also drives the progress percentage and marks the first plotted point.
        /// </summary>
        int m_currentFrequencyIndex = 0;
        /// <summary>
        /// Parallel lists with one entry per result, in arrival order; saveFRA writes them row by
        /// row.
        /// </summary>
        List<double> m_fra_freq = null;
        List<double> m_fra_gain = null;
        List<double> m_fra_phase = null;
        /// <summary>
        /// Counts every frequency entered, including skipped duplicates; it is only printed when
        /// the sweep ends.
        /// </summary>
        short m_completedSteps = 0;
        /// <summary>
        /// Set by the Stop button but checked only in processFRANext, so the frequency in progress
        /// finishes before the sweep ends.
        /// </summary>
        bool m_stop = false;
        Thread m_calFrThread = null;
        FrequencyResponse m_freqResp = null;
        short m_speedOffset = 0;
        short m_speedAmplitude = 0;
        #endregion Variable

      #region Property
      #endregion Property

      #region Constructor & Destructor
      public AnalyzerForm(IMainWindow parent) : base(parent, PageType.FRA)
      {
        InitializeComponent();

        m_fra_freq = new List<double>();
        m_fra_gain = new List<double>();
        m_fra_phase = new List<double>();
        // Results computed by FrequencyResponse come back through resultCallback, which advances
        // the sweep.
        m_freqResp = new FrequencyResponse(resultCallback);

        if ((bool)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_DISCONNECTED)) btnStart.Enabled = false;
        if (InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_SAMPLING_FREQUENCY) != null)
        {
          tbSamplingRate.Text = InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_SAMPLING_FREQUENCY).ToString();
        }

        synchronizedPanesControl1.BaseParent = this;
        // Places the chart 1 px below the toolstrip, with a 2 px margin inside Panel2.
        synchronizedPanesControl1.Location = new Point(2, toolStrip1.Height+1);
        synchronizedPanesControl1.Size = new Size(splitContainer1.Panel2.Width - 4, splitContainer1.Panel2.Height - toolStrip1.Height - 2);

        // The panel has its size only once it is laid out (after the constructor, under Mono), so the
        // chart is sized again when the page is first shown.
        Shown += AnalyzerForm_Resize;
        synchronizedPanesControl1.Restore();
      }
      #endregion Constructor & Destructor
      #region Method
      #region Life Cycle
      /// <summary>
      /// Stretches the split container over the client area and resets the splitter to 225 px on
      /// every resize, so a user-moved splitter returns to that width. It then refits the chart
      /// with the same margins as the constructor.
      /// </summary>
      private void AnalyzerForm_Resize(object sender, EventArgs e)
      {
        splitContainer1.Size = ClientSize;
        splitContainer1.SplitterDistance = 225;

        synchronizedPanesControl1.Size = new Size(splitContainer1.Panel2.Width - 4, splitContainer1.Panel2.Height - toolStrip1.Height - 2);
      }
      #endregion Life Cycle

      #region Event Handler
      private void splitContainer1_SplitterMoved(object sender, SplitterEventArgs e)
      {
        // Sizes the chart to the whole of Panel2, without the toolstrip offset and margins that
        // the resize handler applies.
        synchronizedPanesControl1.Size = new Size(splitContainer1.Panel2.Width, splitContainer1.Panel2.Height);
      }
      #endregion Event Handler

      #region UI Event Handler
      #region button
      private void btnRun_Click(object sender, EventArgs e)
      {
      }
      #endregion button
      #endregion UI Event Handler

      #region Communication Event Handler
      /// <summary>
      /// Spaces frequencies evenly on a log scale. For example, start 10, end 1000 and 3 steps give
      /// logStep = ln(100)/2, which yields 10, 100 and 1000. A start of 0 becomes 0.1 to avoid
      /// ln(0). One step gives just the start frequency, and zero steps give an empty list, which
      /// makes the sweep end at once.
      /// </summary>
      private List<double> GetFrequencyList(short start_frequency, short end_frequency, short total_steps)
      {
        List<double> freqList = new List<double>();
        double startFrequency = start_frequency == 0 ? 0.1 : start_frequency;

        double logStep = total_steps > 1 ? (Math.Log(end_frequency / startFrequency) / (total_steps - 1)) : 0;
        for (int i = 0; i < total_steps; i++)
        {
          freqList.Add(startFrequency * (Math.Exp(logStep * i)));
        }

        return freqList;
      }
      #endregion Communication Event Handler

      #region Proccess Related
      private void btnStart_Click(object sender, EventArgs e)
      {
        // Both values must parse as short; otherwise a message is shown and no sweep state
        // changes.
        if (!short.TryParse(tbSpeedOffset.Text, out m_speedOffset) || !short.TryParse(tbSpeedAmplitude.Text, out m_speedAmplitude))
        {
          MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_INVALID_VALUE"));
          return;
        }
        m_currentFrequencyIndex = -1;
        m_completedSteps = 0;
        btnStart.Enabled = false;
        btnStop.Enabled = true;
        btnStop.BackColor = Color.Red;
        groupBox2.Enabled = false;
        groupBox1.Enabled = false;
        synchronizedPanesControl1.Clear();
        synchronizedPanesControl1.EnableZoom(false);
        // Monitoring pauses for the sweep; processFRAEnd restarts it.
        PageManager.GetInst().StopMonitor();
        m_stop = false;

        m_cmdDataList = new List<double>();
        m_fbkDataList = new List<double>();

        m_fra_freq.Clear();
        m_fra_gain.Clear();
        m_fra_phase.Clear();

        // The designer caps these inputs at 2000, 2000 and 1000, so they fit in a short.
        m_frequencyList = GetFrequencyList(Convert.ToInt16(nudStartFreq.Value), Convert.ToInt16(nudEndFreq.Value), Convert.ToInt16(nudTotalSteps.Value));
        processFRANext();
      }

      private void processFRANext()
      {
        m_currentFrequencyIndex++;
        // The sweep ends on disconnection, on a stop request or when the list runs out.
        if (PageManager.GetInst().IsConnected() == false || m_stop || m_currentFrequencyIndex >= m_frequencyList.Count)
        {
          processFRAEnd();
        }
        else
        {
          m_completedSteps++;
          double frequency = m_frequencyList[m_currentFrequencyIndex];

          // A frequency equal to the previous one is skipped by recursing, which happens when
          // logStep is 0. For example, start = end = 100 with 5 steps measures 100 Hz once and
          // then ends.
          if (m_currentFrequencyIndex != 0 && m_frequencyList[m_currentFrequencyIndex - 1] == frequency)
          {
            processFRANext();
          }
          else
          {
            // The frequency is sent in thousandths: 12.3456 Hz becomes 12346.
            FRAParameters fraParams = new FRAParameters((uint)Math.Round(frequency * 1000.0), m_speedOffset, m_speedAmplitude, false);

            // Measurement time in seconds: 5 s up to 1 Hz, then falling linearly to about 1 s at
            // 20 Hz (10 Hz gives 3.11 s, sent as 3110 ms), and 1 s above 20 Hz.
            double measureTime = frequency <= 1 ? 5 : frequency <= 20 ? ((-0.21 * frequency) + 5.21) : 1;
            ServiceAPI.GetInst().StartFRA(fraParams, (int)Math.Round(measureTime * 1000));
            // The first read window reaches back 2 s. Setting the stop time equal to the start
            // time makes the worker's first iteration read from that point up to now.
            m_dtRealStartTime = DateTime.Now.AddMilliseconds(-2000);
            m_dtRealStopTime = m_dtRealStartTime;
            m_calFrThread = new Thread(calculateFRThread);
            m_calFrThread.Start();
          }
        }
      }

      /// <summary>
      /// UI changes go through Invoke. The label text is appended to, so the last percentage stays
      /// visible before "Completed!" or "Cancelled!".
      /// </summary>
      private void processFRAEnd()
      {
        Console.WriteLine("### END FRA(" + m_completedSteps.ToString() + ")");

        if (chkSaveData.Checked)
        {
          saveFRA(tbFolderPath.Text);
          if(chkImage.Checked) saveImage(tbFolderPath.Text);
        }

        // StopFRA is skipped when the app runs in disconnected mode.
        if (!(bool)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_DISCONNECTED)) ServiceAPI.GetInst().StopFRA();

        PageManager.GetInst().StartMonitor();
        this.Invoke((MethodInvoker)delegate {
          if (m_stop || PageManager.GetInst().IsConnected() == false) lblProgress.Text += " Cancelled!";
          else lblProgress.Text += " Completed!";

          if(!(bool)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_DISCONNECTED)) btnStart.Enabled = true;
          btnStop.Enabled = false;
          btnStop.BackColor = Color.FromArgb(255, 240, 240, 240);
          lblWaiting.Visible = false;
          groupBox2.Enabled = true;
          groupBox1.Enabled = true;
        });

        synchronizedPanesControl1.EnableZoom(true);
      }

      private void resultCallback(object obj)
      {
        FrequencyResponse.FRDataInfo data = (FrequencyResponse.FRDataInfo)obj;
        // Wraps phase into the upper range: -200 becomes 160.
        if (data.phase < -180) data.phase += 360;

        m_fra_freq.Add(data.command.frequency);
        m_fra_gain.Add(data.db);
        m_fra_phase.Add(data.phase);

        this.Invoke((MethodInvoker)delegate {
          // Integer percentage: index 49 of 100 steps gives 50 %.
          lblProgress.Text = Convert.ToString((m_currentFrequencyIndex+1) * 100 / Convert.ToInt16(nudTotalSteps.Value)) + " %";
          progressBar1.Value = (m_currentFrequencyIndex + 1) * 100 / Convert.ToInt16(nudTotalSteps.Value);
        });

        if (chkSaveData.Checked)
        {
          // The file name uses the frequency rounded to 3 decimals: 12.34567 gives
          // cmd_fbk_12.346Hz.csv. It is written from the sample lists the worker filled for this
          // point.
          saveData(Math.Round(data.command.frequency * 1000) / 1000, tbFolderPath.Text);
        }

        // The last argument is true only for the first point of the sweep.
        synchronizedPanesControl1.drawPoint(new PointPair(data.command.frequency, data.db), new PointPair(data.command.frequency, data.phase), (m_currentFrequencyIndex == 0) ? true : false);

        // Starts the next frequency, or ends the sweep.
        processFRANext();
      }


      /// <summary>
      /// Polls the high-speed signal between the last stop time and now. When timestamps are equal
      /// it waits 100 ms. When nothing arrives it polls every 10 ms until
      /// GlobalValues.HighSpeedCommStop is set, then hands the collected arrays to
      /// FrequencyResponse once and exits. Channel ids other than 1 and 2 are ignored.
      /// </summary>
      private void calculateFRThread()
      {
        List<TrendChannel> listValues = null;
        bool bEnd = false;

        m_cmdDataList.Clear();
        m_fbkDataList.Clear();

        while (bEnd == false)
        {
          m_dtRealStartTime = m_dtRealStopTime;
          m_dtRealStopTime = DateTime.Now;

          // 샘플 시간 동일하지만 이것은 데이터가 중복되서 나옴
          if (m_dtRealStartTime == m_dtRealStopTime)
          {
            Thread.Sleep(100);
            continue;
          }
          listValues = ServiceAPI.GetInst().GetHSIntervalSignal(m_dtRealStartTime, m_dtRealStopTime);
          if(listValues.Count == 0)
          {
            if (GlobalValues.HighSpeedCommStop)
            {
              bEnd = true;
              m_freqResp.StartCalculateFreqResp(m_cmdDataList.ToArray(), m_fbkDataList.ToArray(), Convert.ToInt32(tbSamplingRate.Text));
              continue;
            }
            else
            {
              Thread.Sleep(10);
              continue;
            }
          }

          foreach (TrendChannel v in listValues)
          {
            if (v.channelId == 1) m_cmdDataList.Add(v.Value);
            else if (v.channelId == 2) m_fbkDataList.Add(v.Value);
          }
        }
      }


      private void btnStop_Click(object sender, EventArgs e)
      {
        // Only raises the flag; lblWaiting stays visible until processFRAEnd hides it.
        m_stop = true;
        lblWaiting.Visible = true;
      }
      #endregion Proccess Related

      #region saving files
      /// <summary>
      /// Overwrites FRA.csv in the chosen folder, adding a backslash separator if it is missing. IO
      /// errors are shown in a message box.
      /// </summary>
      private void saveFRA(string folderPath)
      {
        string savePath = folderPath;
        if (savePath.EndsWith("\\") == false) savePath += "\\";
        savePath += "FRA.csv";

        try
        {
          bool FileExists = File.Exists(savePath);
          using (StreamWriter sw = new StreamWriter(savePath))
          {
            if (sw != null)
            {
              string line = "Frequency, Gain, Phase";

              sw.WriteLine(line);

              for (int i = 0; i < m_fra_freq.Count; i++)
              {
                line = string.Empty;
                line = m_fra_freq[i].ToString() + "," + m_fra_gain[i].ToString() + "," + m_fra_phase[i].ToString();
                sw.WriteLine(line);
              }
              sw.Close();
            }
          }
        }
        catch (IOException ex)
        {
          MessageBox.Show(ex.ToString());
        }
      }

      /// <summary>
      /// Called only when both save checkboxes are ticked.
      /// </summary>
      private void saveImage(string folderPath)
      {
        string savePath = folderPath;
        if (savePath.EndsWith("\\") == false) savePath += "\\";
        savePath += "FRA.png";

        synchronizedPanesControl1.SaveImage(savePath);
      }

      private void saveData(double freqency, string folderPath)
      {
        string savePath = folderPath;
        if (savePath.EndsWith("\\") == false) savePath += "\\";
        savePath += ("cmd_fbk_" + freqency.ToString() + "Hz" + ".csv");

        try
        {
          using (StreamWriter sw = new StreamWriter(savePath))
          {
            if (sw != null)
            {
              string line = "command, feedback";

              sw.WriteLine(line);

              // Writes only as many rows as the shorter list: 500 command and 498 feedback samples
              // give 498 rows. Any exception is swallowed.
              int minDataCount = m_cmdDataList.Count - m_fbkDataList.Count > 0 ? m_fbkDataList.Count : m_cmdDataList.Count;
              for (int i = 0; i < minDataCount; i++ )
              {
                line = string.Empty;
                line = m_cmdDataList[i].ToString() + "," + m_fbkDataList[i].ToString();
                sw.WriteLine(line);
              }
              sw.Close();
            }
          }
        }
        catch
        {
        }
      }
      #endregion saving files
      private void chkSaveData_CheckedChanged(object sender, EventArgs e)
      {
        // The image option is available only while data saving is on.
        if ((sender as CheckBox).Checked) chkImage.Enabled = true;
        else chkImage.Enabled = false;
      }

      private void btnOpenAFolder_Click(object sender, EventArgs e)
      {
        FolderBrowserDialog folderDialog = new FolderBrowserDialog();
        folderDialog.SelectedPath = tbFolderPath.Text;
        if (folderDialog.ShowDialog() == DialogResult.OK)
        {
          tbFolderPath.Text = folderDialog.SelectedPath;
        }
      }

      private void AnalyzerForm_FormClosing(object sender, FormClosingEventArgs e)
      {
        PageManager.GetInst().DisableFRA();
      }
      /// <summary>
      /// A lost connection disables Start. High-speed-comm mode disables the input panel and
      /// toolbar while true. Leaving engineering mode closes the form. A product change reloads the
      /// sampling rate.
      /// </summary>
      public override void Notify(object sender, NotifyInfo info)
      {
        if (info.Type == NotificationInfoType.TYPE_CONNECTION)
        {
          if (!(bool)info.Data)
          {
            btnStart.Enabled = false;
          }
          else
          {
            btnStart.Enabled = true;
          }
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
          object obj = InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_SAMPLING_FREQUENCY);
          if (obj != null) tbSamplingRate.Text = obj.ToString();
        }
      }

      private void btnSetToDefault_Click(object sender, EventArgs e)
      {
        synchronizedPanesControl1.Restore();
      }

      private void btnClear_Click(object sender, EventArgs e)
      {
        synchronizedPanesControl1.Clear();
      }
      public override void RefreshLanguage()
      {
        // These items and containers are passed to the base RefreshLanguage to update their text.
        List<object> listLanguage = new List<object>(){ this,
                                                        btnSetToDefault, btnClear, btnStart, btnStop,
                                                        groupBox1, groupBox2, 
                                                        label1, label2, label3, label4, label7, 
                                                        chkImage, chkSaveData,
                                                        tbFolderPath
                                                      };

        List<System.Windows.Forms.Control> listControl = new List<System.Windows.Forms.Control>() { splitContainer1.Panel1,toolStrip1};

        RefreshLanguage(listLanguage, listControl);
      }
      public override void ControlMouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
      {
        base.ControlMouseClick(sender, e);

      }

      #endregion Method
    }
    #endregion STRUCT
}
