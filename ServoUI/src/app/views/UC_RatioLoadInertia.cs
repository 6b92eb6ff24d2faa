using System;
using System.Windows.Forms;
using static ServoAPI.app.models.DataStructure;

namespace ServoUI.app.views
{
    /// <summary>
    /// Shows the estimates of one-touch auto-tuning: load inertia ratio, response level, the two
    /// resonance frequencies with their notch filter depth and width, and the vibration frequency
    /// with its suppression gain. In fine tuning the Calculate button is shown; the ratio and the
    /// response level can then be edited, and Calculate hands the values to InfoCallbackFunc so
    /// the owner recomputes the gains from them.
    /// </summary>
    public class UC_RatioLoadInertia : UserControlBase
    {
        /// <summary>
        /// A value never read from the drive. The designer starts every estimate with it, and it
        /// is shown as "-".
        /// </summary>
        private const double NO_VALUE = 4294967295D;

        /// <summary>
        /// Response levels index the owner's 40-entry bandwidth table, so 1..40 are valid.
        /// </summary>
        private const int MIN_RESPONSE_LEVEL = 1;
        private const int MAX_RESPONSE_LEVEL = 40;

        public Action<OneTouchTuningParameters> InfoCallbackFunc;

        private double m_ratioOfLoadInertia = NO_VALUE;
        private int m_responseLevel = MIN_RESPONSE_LEVEL;
        private double m_resonanceFrequency = NO_VALUE;
        private double m_natchFilterDepth = NO_VALUE;
        private double m_natchFilterWidth = NO_VALUE;
        private double m_resonanceFrequency2 = NO_VALUE;
        private double m_natchFilterDepth2 = NO_VALUE;
        private double m_natchFilterWidth2 = NO_VALUE;
        private double m_vibrationFrequency = NO_VALUE;
        private double m_vibrationSuppressionGain = NO_VALUE;

        private System.Windows.Forms.Label labelRatio;
        private System.Windows.Forms.Label labelResponseLevel;
        private System.Windows.Forms.Label labelResonanceFrequency;
        private System.Windows.Forms.Label labelNatchFilterDepth;
        private System.Windows.Forms.Label labelNatchFilterWidth;
        private System.Windows.Forms.Label labelResonanceFrequency2;
        private System.Windows.Forms.Label labelNatchFilterDepth2;
        private System.Windows.Forms.Label labelNatchFilterWidth2;
        private System.Windows.Forms.Label labelVibrationFrequency;
        private System.Windows.Forms.Label labelVibrationSuppressionGain;
        private System.Windows.Forms.TextBox tbRatio;
        private System.Windows.Forms.TextBox tbResponseLevel;
        private System.Windows.Forms.TextBox tbResonanceFrequency;
        private System.Windows.Forms.TextBox tbNatchFilterDepth;
        private System.Windows.Forms.TextBox tbNatchFilterWidth;
        private System.Windows.Forms.TextBox tbResonanceFrequency2;
        private System.Windows.Forms.TextBox tbNatchFilterDepth2;
        private System.Windows.Forms.TextBox tbNatchFilterWidth2;
        private System.Windows.Forms.TextBox tbVibrationFrequency;
        private System.Windows.Forms.TextBox tbVibrationSuppressionGain;
        private System.Windows.Forms.Button btnCalculate;
        private System.ComponentModel.IContainer components = null;

        public UC_RatioLoadInertia()
        {
            InitializeComponent();
            SetButtonCalculateVisible(false);
            showValues();
        }

        /// <summary>
        /// Puts every stored estimate in its box; values never read show "-".
        /// </summary>
        private void showValues()
        {
            tbResponseLevel.Text = m_responseLevel.ToString();
            showValue(tbRatio, m_ratioOfLoadInertia);
            showValue(tbResonanceFrequency, m_resonanceFrequency);
            showValue(tbNatchFilterDepth, m_natchFilterDepth);
            showValue(tbNatchFilterWidth, m_natchFilterWidth);
            showValue(tbResonanceFrequency2, m_resonanceFrequency2);
            showValue(tbNatchFilterDepth2, m_natchFilterDepth2);
            showValue(tbNatchFilterWidth2, m_natchFilterWidth2);
            showValue(tbVibrationFrequency, m_vibrationFrequency);
            showValue(tbVibrationSuppressionGain, m_vibrationSuppressionGain);
        }

        #region Properties
        /// <summary>
        /// Shown in times; the owner passes the drive's tenths already scaled by 0.1.
        /// </summary>
        public double RatioOfLoadInertia
        {
            get { return m_ratioOfLoadInertia; }
            set { m_ratioOfLoadInertia = value; showValue(tbRatio, value); }
        }

        public int ResponseLevel
        {
            get { return m_responseLevel; }
            set { m_responseLevel = value; tbResponseLevel.Text = value.ToString(); }
        }

        public double ResonanceFrequency
        {
            get { return m_resonanceFrequency; }
            set { m_resonanceFrequency = value; showValue(tbResonanceFrequency, value); }
        }

        public double NatchFilterDepth
        {
            get { return m_natchFilterDepth; }
            set { m_natchFilterDepth = value; showValue(tbNatchFilterDepth, value); }
        }

        public double NatchFilterWidth
        {
            get { return m_natchFilterWidth; }
            set { m_natchFilterWidth = value; showValue(tbNatchFilterWidth, value); }
        }

        public double ResonanceFrequency2
        {
            get { return m_resonanceFrequency2; }
            set { m_resonanceFrequency2 = value; showValue(tbResonanceFrequency2, value); }
        }

        public double NatchFilterDepth2
        {
            get { return m_natchFilterDepth2; }
            set { m_natchFilterDepth2 = value; showValue(tbNatchFilterDepth2, value); }
        }

        public double NatchFilterWidth2
        {
            get { return m_natchFilterWidth2; }
            set { m_natchFilterWidth2 = value; showValue(tbNatchFilterWidth2, value); }
        }

        /// <summary>
        /// Shown in Hz; the owner passes the drive's tenths already scaled by 0.1.
        /// </summary>
        public double VibrationFrequency
        {
            get { return m_vibrationFrequency; }
            set { m_vibrationFrequency = value; showValue(tbVibrationFrequency, value); }
        }

        public double VibrationSuppressionGain
        {
            get { return m_vibrationSuppressionGain; }
            set { m_vibrationSuppressionGain = value; showValue(tbVibrationSuppressionGain, value); }
        }
        #endregion

        private void showValue(TextBox textBox, double value)
        {
            textBox.Text = (value >= NO_VALUE) ? "-" : Math.Round(value, 1).ToString();
        }

        /// <summary>
        /// The button is shown in fine tuning only, and so is the editing of the ratio and the
        /// response level; in one-touch tuning the drive fills every box.
        /// </summary>
        public void SetButtonCalculateVisible(bool isVisible)
        {
            btnCalculate.Visible = isVisible;
            tbRatio.ReadOnly = !isVisible;
            tbResponseLevel.ReadOnly = !isVisible;
        }

        /// <summary>
        /// Checks the two editable boxes and returns the estimates in the drive's units (ratio and
        /// vibration frequency in tenths), or null with a message when a box is not valid. Values
        /// never read stay 0.
        /// </summary>
        public OneTouchTuningParameters GetTuningParameters()
        {
            double ratio;
            int responseLevel;
            if (!double.TryParse(tbRatio.Text, out ratio) || ratio < 0 || ratio * 10 > ushort.MaxValue)
            {
                MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_INVALID_VALUE"));
                tbRatio.Focus();
                return null;
            }
            if (!int.TryParse(tbResponseLevel.Text, out responseLevel) ||
                responseLevel < MIN_RESPONSE_LEVEL || responseLevel > MAX_RESPONSE_LEVEL)
            {
                MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_INVALID_VALUE"));
                tbResponseLevel.Focus();
                return null;
            }

            m_ratioOfLoadInertia = ratio;
            m_responseLevel = responseLevel;

            OneTouchTuningParameters parameters = new OneTouchTuningParameters();
            parameters.isCompleted = true;
            parameters.RatioOfLoadInertia = (ushort)Math.Round(ratio * 10);
            parameters.ResponseLevel = (ushort)responseLevel;
            parameters.ResonanceFrequency = toDriveValue(m_resonanceFrequency, 1);
            parameters.ResonanceDepth = toDriveValue(m_natchFilterDepth, 1);
            parameters.ResonanceWidth = toDriveValue(m_natchFilterWidth, 1);
            parameters.ResonanceFrequency2 = toDriveValue(m_resonanceFrequency2, 1);
            parameters.ResonanceDepth2 = toDriveValue(m_natchFilterDepth2, 1);
            parameters.ResonanceWidth2 = toDriveValue(m_natchFilterWidth2, 1);
            parameters.VibrationFrequency = toDriveValue(m_vibrationFrequency, 10);
            parameters.VibrationSuppressionGain = toDriveValue(m_vibrationSuppressionGain, 1);
            return parameters;
        }

        private static ushort toDriveValue(double value, double scale)
        {
            if (value >= NO_VALUE || value < 0)
                return 0;
            return (ushort)Math.Min(ushort.MaxValue, Math.Round(value * scale));
        }

        private void btnCalculate_Click(object sender, EventArgs e)
        {
            OneTouchTuningParameters parameters = GetTuningParameters();
            if (parameters != null && InfoCallbackFunc != null)
                InfoCallbackFunc(parameters);
        }

        public override void RefreshLanguage()
        {
            // The base reads Text and Location of every label and the button; the text boxes keep
            // their values.
            base.RefreshLanguage();
        }

        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UC_RatioLoadInertia));
            this.labelRatio = new System.Windows.Forms.Label();
            this.labelResponseLevel = new System.Windows.Forms.Label();
            this.labelResonanceFrequency = new System.Windows.Forms.Label();
            this.labelNatchFilterDepth = new System.Windows.Forms.Label();
            this.labelNatchFilterWidth = new System.Windows.Forms.Label();
            this.labelResonanceFrequency2 = new System.Windows.Forms.Label();
            this.labelNatchFilterDepth2 = new System.Windows.Forms.Label();
            this.labelNatchFilterWidth2 = new System.Windows.Forms.Label();
            this.labelVibrationFrequency = new System.Windows.Forms.Label();
            this.labelVibrationSuppressionGain = new System.Windows.Forms.Label();
            this.tbRatio = new System.Windows.Forms.TextBox();
            this.tbResponseLevel = new System.Windows.Forms.TextBox();
            this.tbResonanceFrequency = new System.Windows.Forms.TextBox();
            this.tbNatchFilterDepth = new System.Windows.Forms.TextBox();
            this.tbNatchFilterWidth = new System.Windows.Forms.TextBox();
            this.tbResonanceFrequency2 = new System.Windows.Forms.TextBox();
            this.tbNatchFilterDepth2 = new System.Windows.Forms.TextBox();
            this.tbNatchFilterWidth2 = new System.Windows.Forms.TextBox();
            this.tbVibrationFrequency = new System.Windows.Forms.TextBox();
            this.tbVibrationSuppressionGain = new System.Windows.Forms.TextBox();
            this.btnCalculate = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labels
            // 
            resources.ApplyResources(this.labelRatio, "labelRatio");
            this.labelRatio.Name = "labelRatio";
            resources.ApplyResources(this.labelResponseLevel, "labelResponseLevel");
            this.labelResponseLevel.Name = "labelResponseLevel";
            resources.ApplyResources(this.labelResonanceFrequency, "labelResonanceFrequency");
            this.labelResonanceFrequency.Name = "labelResonanceFrequency";
            resources.ApplyResources(this.labelNatchFilterDepth, "labelNatchFilterDepth");
            this.labelNatchFilterDepth.Name = "labelNatchFilterDepth";
            resources.ApplyResources(this.labelNatchFilterWidth, "labelNatchFilterWidth");
            this.labelNatchFilterWidth.Name = "labelNatchFilterWidth";
            resources.ApplyResources(this.labelResonanceFrequency2, "labelResonanceFrequency2");
            this.labelResonanceFrequency2.Name = "labelResonanceFrequency2";
            resources.ApplyResources(this.labelNatchFilterDepth2, "labelNatchFilterDepth2");
            this.labelNatchFilterDepth2.Name = "labelNatchFilterDepth2";
            resources.ApplyResources(this.labelNatchFilterWidth2, "labelNatchFilterWidth2");
            this.labelNatchFilterWidth2.Name = "labelNatchFilterWidth2";
            resources.ApplyResources(this.labelVibrationFrequency, "labelVibrationFrequency");
            this.labelVibrationFrequency.Name = "labelVibrationFrequency";
            resources.ApplyResources(this.labelVibrationSuppressionGain, "labelVibrationSuppressionGain");
            this.labelVibrationSuppressionGain.Name = "labelVibrationSuppressionGain";
            // 
            // text boxes
            // 
            resources.ApplyResources(this.tbRatio, "tbRatio");
            this.tbRatio.Name = "tbRatio";
            resources.ApplyResources(this.tbResponseLevel, "tbResponseLevel");
            this.tbResponseLevel.Name = "tbResponseLevel";
            resources.ApplyResources(this.tbResonanceFrequency, "tbResonanceFrequency");
            this.tbResonanceFrequency.Name = "tbResonanceFrequency";
            this.tbResonanceFrequency.ReadOnly = true;
            resources.ApplyResources(this.tbNatchFilterDepth, "tbNatchFilterDepth");
            this.tbNatchFilterDepth.Name = "tbNatchFilterDepth";
            this.tbNatchFilterDepth.ReadOnly = true;
            resources.ApplyResources(this.tbNatchFilterWidth, "tbNatchFilterWidth");
            this.tbNatchFilterWidth.Name = "tbNatchFilterWidth";
            this.tbNatchFilterWidth.ReadOnly = true;
            resources.ApplyResources(this.tbResonanceFrequency2, "tbResonanceFrequency2");
            this.tbResonanceFrequency2.Name = "tbResonanceFrequency2";
            this.tbResonanceFrequency2.ReadOnly = true;
            resources.ApplyResources(this.tbNatchFilterDepth2, "tbNatchFilterDepth2");
            this.tbNatchFilterDepth2.Name = "tbNatchFilterDepth2";
            this.tbNatchFilterDepth2.ReadOnly = true;
            resources.ApplyResources(this.tbNatchFilterWidth2, "tbNatchFilterWidth2");
            this.tbNatchFilterWidth2.Name = "tbNatchFilterWidth2";
            this.tbNatchFilterWidth2.ReadOnly = true;
            resources.ApplyResources(this.tbVibrationFrequency, "tbVibrationFrequency");
            this.tbVibrationFrequency.Name = "tbVibrationFrequency";
            this.tbVibrationFrequency.ReadOnly = true;
            resources.ApplyResources(this.tbVibrationSuppressionGain, "tbVibrationSuppressionGain");
            this.tbVibrationSuppressionGain.Name = "tbVibrationSuppressionGain";
            this.tbVibrationSuppressionGain.ReadOnly = true;
            // 
            // btnCalculate
            // 
            resources.ApplyResources(this.btnCalculate, "btnCalculate");
            this.btnCalculate.Name = "btnCalculate";
            this.btnCalculate.UseVisualStyleBackColor = true;
            this.btnCalculate.Click += new System.EventHandler(this.btnCalculate_Click);
            // 
            // UC_RatioLoadInertia
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelRatio);
            this.Controls.Add(this.tbRatio);
            this.Controls.Add(this.labelResponseLevel);
            this.Controls.Add(this.tbResponseLevel);
            this.Controls.Add(this.labelResonanceFrequency);
            this.Controls.Add(this.tbResonanceFrequency);
            this.Controls.Add(this.labelNatchFilterDepth);
            this.Controls.Add(this.tbNatchFilterDepth);
            this.Controls.Add(this.labelNatchFilterWidth);
            this.Controls.Add(this.tbNatchFilterWidth);
            this.Controls.Add(this.labelResonanceFrequency2);
            this.Controls.Add(this.tbResonanceFrequency2);
            this.Controls.Add(this.labelNatchFilterDepth2);
            this.Controls.Add(this.tbNatchFilterDepth2);
            this.Controls.Add(this.labelNatchFilterWidth2);
            this.Controls.Add(this.tbNatchFilterWidth2);
            this.Controls.Add(this.labelVibrationFrequency);
            this.Controls.Add(this.tbVibrationFrequency);
            this.Controls.Add(this.labelVibrationSuppressionGain);
            this.Controls.Add(this.tbVibrationSuppressionGain);
            this.Controls.Add(this.btnCalculate);
            this.Name = "UC_RatioLoadInertia";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
