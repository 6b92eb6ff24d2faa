using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using HscBaudRate = ServoAPI.app.models.DataStructure.HscBaudRate;
using HscUpdateRate = ServoAPI.app.models.DataStructure.HscUpdateRate;

namespace ServoUI.app.views.Scope
{
    /// <summary>
    /// The scope's signal page. It picks the capture mode (normal trend or high-speed capture, with
    /// the high-speed transfer settings) and, for each screen channel, the signal, its colour, its
    /// Y range (AxisRangeForm) and its position (DirectionMoveArrows); one more pair of arrows
    /// moves the time axis. The signals come from DeviceService: the trend parameters in normal
    /// mode, the high-speed signal list in high-speed mode.
    /// </summary>
    public class SignalSelectionPageControl : UserControl
    {
        private const string NoSignal = "No Signal Selected";
        private const int RowHeight = 30;
        private static readonly Color[] DefaultColors = { Color.Yellow, Color.Cyan, Color.Magenta, Color.Lime, Color.Orange, Color.White };
        // The transfer settings in the order of the two combos' items (RefreshRateTexts).
        private static readonly HscBaudRate[] BaudRates = { HscBaudRate.Baud_Default, HscBaudRate.Baud_450k, HscBaudRate.Baud_625k };
        private static readonly HscUpdateRate[] UpdateRates = { HscUpdateRate.Update_HalfSampling, HscUpdateRate.Update_SamplingRate, HscUpdateRate.Update_DoubleSampling };

        /// <summary>Raised whenever a channel's check, signal or colour changes, and when the mode changes.</summary>
        public event EventHandler<SignalInfoChangedEventArgs> SignalInfoChanged;
        /// <summary>Raised when the mode or a high-speed transfer setting changes.</summary>
        public event EventHandler<SignalFeatureChangedEventArgs> SignalFeatureChanged;
        /// <summary>Raised with the channel number (1-based, as the sender) when a new Y range is confirmed.</summary>
        public event EventHandler<SignalScaleRangeChangedEventArgs> SignalScaleRangeChanged;
        /// <summary>Raised for a press of an arrow: the first arrow moves up (left on the time axis).</summary>
        public event EventHandler<SignalPositionChangedEventArgs> SignalPositionChanged;

        /// <summary>The setup control holding this page; it supplies a channel's current Y range.</summary>
        public ScopeSetupControl InstParent { private get; set; }

        private readonly RadioButton rbNormal = new RadioButton { AutoSize = true, Checked = true };
        private readonly RadioButton rbHighSpeed = new RadioButton { AutoSize = true };
        private readonly ComboBox cbBaudRate = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 120 };
        private readonly ComboBox cbUpdateRate = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 170 };
        private readonly NumericUpDown nudInterval = new NumericUpDown { Minimum = 1, Maximum = short.MaxValue, Value = 50, Width = 70 };
        private readonly Label lblInterval = new Label { AutoSize = true };
        private readonly Label lblSamplingRate = new Label { AutoSize = true };
        private readonly Label lblTimeAxis = new Label { AutoSize = true };
        private readonly DirectionMoveArrows m_timeArrows = new DirectionMoveArrows(true) { Size = new Size(102, 28) };
        private readonly List<CheckBox> m_chkChannel = new List<CheckBox>();
        private readonly List<ComboBox> m_cbSignal = new List<ComboBox>();
        private readonly List<Button> m_btnColor = new List<Button>();
        private readonly List<Label> m_lblScale = new List<Label>();
        private readonly List<Button> m_btnRange = new List<Button>();
        /// <summary>True while the lists are refilled, so that no change event is raised for each step.</summary>
        private bool m_isLoading;

        public SignalSelectionPageControl()
        {
            int y = 4;
            Controls.Add(Place(rbNormal, 4, y));
            Controls.Add(Place(rbHighSpeed, 120, y));
            // The high-speed transfer settings on a row of their own, under the mode.
            y += RowHeight;
            Controls.Add(Place(cbBaudRate, 70, y));
            Controls.Add(Place(cbUpdateRate, 200, y));
            Controls.Add(Place(lblInterval, 380, y + 4));
            Controls.Add(Place(nudInterval, 480, y));
            RefreshRateTexts();
            cbBaudRate.SelectedIndex = 0;
            cbUpdateRate.SelectedIndex = Array.IndexOf(UpdateRates, HscUpdateRate.Update_SamplingRate);
            rbHighSpeed.CheckedChanged += (s, e) => ModeChanged();
            cbBaudRate.SelectedIndexChanged += (s, e) => RaiseFeatureChanged();
            cbUpdateRate.SelectedIndexChanged += (s, e) => RaiseFeatureChanged();
            nudInterval.ValueChanged += (s, e) => RaiseFeatureChanged();

            for (int ch = 0; ch < UIConfiguration.MaxChannelNumberOnScreen; ch++)
            {
                y += RowHeight;
                int channel = ch;
                CheckBox chk = new CheckBox { AutoSize = true, Text = "CH" + (ch + 1) };
                ComboBox cb = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 240 };
                Button color = new Button { Size = new Size(40, 23), FlatStyle = FlatStyle.Flat, BackColor = DefaultColors[ch % DefaultColors.Length] };
                Label scale = new Label { AutoSize = true, Text = "-" };
                Button range = new Button { Size = new Size(70, 23) };
                DirectionMoveArrows arrows = new DirectionMoveArrows() { Size = new Size(102, 28) };
                chk.CheckedChanged += (s, e) => RaiseInfoChanged();
                cb.SelectedIndexChanged += (s, e) => RaiseInfoChanged();
                color.Click += (s, e) => PickColor(channel);
                range.Click += (s, e) => EditRange(channel);
                arrows.ButtonClick += (s, e) => RaisePositionChanged(channel + 1, false, s == arrows.Button1);
                Controls.Add(Place(chk, 4, y + 3));
                Controls.Add(Place(cb, 70, y));
                Controls.Add(Place(color, 318, y));
                Controls.Add(Place(scale, 366, y + 4));
                Controls.Add(Place(range, 430, y));
                Controls.Add(Place(arrows, 506, y - 2));
                m_chkChannel.Add(chk);
                m_cbSignal.Add(cb);
                m_btnColor.Add(color);
                m_lblScale.Add(scale);
                m_btnRange.Add(range);
            }
            y += RowHeight;
            Controls.Add(Place(lblTimeAxis, 4, y + 4));
            Controls.Add(Place(m_timeArrows, 506, y - 2));
            Controls.Add(Place(lblSamplingRate, 70, y + 4));
            m_timeArrows.ButtonClick += (s, e) => RaisePositionChanged(0, true, s == m_timeArrows.Button1);
            Size = new Size(620, y + RowHeight + 4);
            RefreshLanguage();
        }

        private static Control Place(Control c, int x, int y)
        {
            c.Location = new Point(x, y);
            return c;
        }

        /// <summary>
        /// Fills the signal lists for the current mode, checks that high-speed capture is
        /// available and reports the (empty) selection and the capture settings.
        /// </summary>
        public void initialize()
        {
            LoadSignals();
            ValidateSettings();
            RaiseFeatureChanged();
            RaiseInfoChanged();
        }

        public void RefreshLanguage()
        {
            PageManager pm = PageManager.GetInst();
            Font = pm.GetCurrentFont();
            rbNormal.Text = pm.GetMultiLanguageString("STRING_NORMAL_SPEED");
            rbHighSpeed.Text = pm.GetMultiLanguageString("STRING_HIGH_SPEED_COMMUNICATION");
            lblInterval.Text = pm.GetMultiLanguageString("STRING_HSC_INTERVAL");
            lblTimeAxis.Text = pm.GetMultiLanguageString("STRING_CURSOR_TIME");
            foreach (Button range in m_btnRange)
                range.Text = pm.GetMultiLanguageString("STRING_RANGE");
            RefreshRateTexts();
        }

        /// <summary>Names the transfer settings in the current language; the choices stay.</summary>
        private void RefreshRateTexts()
        {
            PageManager pm = PageManager.GetInst();
            string[][] texts = { new[] { pm.GetMultiLanguageString("STRING_OVERVIEW_DEFAULT"), "450 kbps", "625 kbps" },
                new[] { pm.GetMultiLanguageString("STRING_HSC_UPDATE_HALF"), pm.GetMultiLanguageString("STRING_HSC_UPDATE_SAMPLING"), pm.GetMultiLanguageString("STRING_HSC_UPDATE_DOUBLE") } };
            ComboBox[] boxes = { cbBaudRate, cbUpdateRate };
            m_isLoading = true;
            for (int i = 0; i < boxes.Length; i++)
            {
                int index = boxes[i].SelectedIndex;
                boxes[i].Items.Clear();
                boxes[i].Items.AddRange(texts[i]);
                boxes[i].SelectedIndex = index;
            }
            m_isLoading = false;
        }

        public void SetSamplingRate(int samplingRate)
        {
            lblSamplingRate.Text = string.Format("{0} Hz", samplingRate);
        }

        /// <summary>Shows the scale of channel slot ch (0-based), such as "x1000", or "-" for none.</summary>
        public void UpdateScale(int ch, string scale)
        {
            if (ch >= 0 && ch < m_lblScale.Count)
                m_lblScale[ch].Text = scale;
        }

        /// <summary>
        /// High-speed capture is offered only while the drive supports it; without it the page
        /// goes back to normal mode.
        /// </summary>
        public void ValidateSettings()
        {
            bool supported = InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_HSC_SUPPORTED) is bool b && b;
            rbHighSpeed.Enabled = supported;
            cbBaudRate.Enabled = cbUpdateRate.Enabled = nudInterval.Enabled = supported && rbHighSpeed.Checked;
            if (!supported && rbHighSpeed.Checked)
                rbNormal.Checked = true;
        }

        /// <summary>The signal lists can differ in engineering mode, so they are read again.</summary>
        public void EngineeringModeChanged()
        {
            LoadSignals();
            RaiseInfoChanged();
        }

        private void ModeChanged()
        {
            cbBaudRate.Enabled = cbUpdateRate.Enabled = nudInterval.Enabled = rbHighSpeed.Checked;
            LoadSignals();
            RaiseFeatureChanged();
            RaiseInfoChanged();
        }

        /// <summary>
        /// Refills every channel's list for the mode, "No Signal Selected" first, keeping a
        /// channel's signal when the new list has it.
        /// </summary>
        private void LoadSignals()
        {
            List<string> signals = (rbHighSpeed.Checked ? ServiceAPI.GetInst().GetHSCSignalList() : ServiceAPI.GetInst().GetTrendParameters()) ?? new List<string>();
            signals.Remove(NoSignal);
            signals.Insert(0, NoSignal);
            m_isLoading = true;
            foreach (ComboBox cb in m_cbSignal)
            {
                object old = cb.SelectedItem;
                cb.Items.Clear();
                cb.Items.AddRange(signals.ToArray());
                cb.SelectedItem = old != null && signals.Contains((string)old) ? old : NoSignal;
            }
            m_isLoading = false;
        }

        private void RaiseInfoChanged()
        {
            if (m_isLoading)
                return;
            SignalInfoChangedEventArgs e = new SignalInfoChangedEventArgs
            {
                HighSpeed = rbHighSpeed.Checked,
                lSignalChecked = new List<bool>(),
                lSignalName = new List<string>(),
                lSignalColor = new List<Color>(),
                lHiSpdSignalAddress = new List<byte>(),
            };
            for (int ch = 0; ch < m_cbSignal.Count; ch++)
            {
                string name = m_cbSignal[ch].SelectedItem as string ?? NoSignal;
                e.lSignalChecked.Add(m_chkChannel[ch].Checked);
                e.lSignalName.Add(name);
                e.lSignalColor.Add(m_btnColor[ch].BackColor);
                e.lHiSpdSignalAddress.Add(SignalAddress(name));
            }
            SignalInfoChanged?.Invoke(this, e);
        }

        /// <summary>The address of a high-speed signal, from its "[1A] name" text; 0 for other names.</summary>
        private static byte SignalAddress(string name)
        {
            int end = name.IndexOf(']');
            byte address;
            if (name.StartsWith("[") && end > 1 && byte.TryParse(name.Substring(1, end - 1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out address))
                return address;
            return 0;
        }

        private void RaiseFeatureChanged()
        {
            if (m_isLoading)
                return;
            SignalFeatureChanged?.Invoke(this, new SignalFeatureChangedEventArgs
            {
                HighSpeed = rbHighSpeed.Checked,
                HscBaudRate = BaudRates[cbBaudRate.SelectedIndex],
                HscUpdateRate = UpdateRates[cbUpdateRate.SelectedIndex],
                HscGetDataInterval = (short)nudInterval.Value,
            });
        }

        private void RaisePositionChanged(int channelNo, bool isXAxis, bool isMoveUp)
        {
            SignalPositionChanged?.Invoke(this, new SignalPositionChangedEventArgs { ChannelNo = channelNo, IsXAxis = isXAxis, isMoveUp = isMoveUp });
        }

        private void PickColor(int ch)
        {
            using (ColorDialog dlg = new ColorDialog { Color = m_btnColor[ch].BackColor })
            {
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;
                m_btnColor[ch].BackColor = dlg.Color;
                RaiseInfoChanged();
            }
        }

        /// <summary>Asks for a new Y range, starting from the channel's current one.</summary>
        private void EditRange(int ch)
        {
            ScopeSetupControl.YAxisRange current = InstParent?.GetScaleRange(ch + 1);
            using (AxisRangeForm form = new AxisRangeForm(m_chkChannel[ch].Text, current?.Minimum ?? 0, current?.Maximum ?? 0))
            {
                if (form.ShowDialog(this) == DialogResult.OK)
                    SignalScaleRangeChanged?.Invoke(ch + 1, new SignalScaleRangeChangedEventArgs { Minimum = form.Minimum, Maximum = form.Maximum });
            }
        }
    }
}
