using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ServoUI.app.views
{
    /// <summary>
    /// Offline calculator for the energy a decelerating load returns to the drive and the
    /// regeneration power that follows from it. Nothing is read from or sent to the drive.
    /// </summary>
    public partial class RegenerationPowerCalculationForm : BaseForm
    {
        /// <summary>
        /// The input that failed its check, NONE when all are valid.
        /// </summary>
        public enum InputError
        {
            NONE,
            MOTOR_INERTIA,
            LOAD_INERTIA,
            SPEED,
            DECELERATION_TIME,
            CYCLE_TIME
        }

        public RegenerationPowerCalculationForm(IMainWindow parent)
            : base(parent, PageType.REGENERATION)
        {
            InitializeComponent();

            if (PageManager.GetInst() != null)
                this.Font = PageManager.GetInst().GetCurrentFont();
        }

        /// <summary>
        /// Inertias in kg·cm² (10^-4 kg·m²), speed in rpm, deceleration time in ms and cycle time
        /// in s. The rotating energy E = 1/2 J w^2 (J) is returned during the deceleration, so the
        /// power while decelerating is E / deceleration time and the average over the cycle is
        /// E / cycle time (W). The motor inertia and the speed must be above 0, the load inertia 0
        /// or more, and the cycle must be at least as long as the deceleration.
        /// </summary>
        public static InputError Calculate(double motorInertia, double loadInertia, double speed,
            double decelerationTime, double cycleTime,
            out double energy, out double decelerationPower, out double averagePower)
        {
            energy = 0;
            decelerationPower = 0;
            averagePower = 0;

            if (!(motorInertia > 0)) return InputError.MOTOR_INERTIA;
            if (!(loadInertia >= 0)) return InputError.LOAD_INERTIA;
            if (!(speed > 0)) return InputError.SPEED;
            if (!(decelerationTime > 0)) return InputError.DECELERATION_TIME;
            if (!(cycleTime > 0) || cycleTime * 1000.0 < decelerationTime) return InputError.CYCLE_TIME;

            double inertia = (motorInertia + loadInertia) * 1e-4;
            double angularSpeed = 2 * Math.PI * speed / 60.0;

            energy = 0.5 * inertia * angularSpeed * angularSpeed;
            decelerationPower = energy / (decelerationTime / 1000.0);
            averagePower = energy / cycleTime;
            return InputError.NONE;
        }

        private static bool readValue(TextBox textBox, out double value)
        {
            return double.TryParse(textBox.Text.Trim(), out value);
        }

        private void btnCalculate_Click(object sender, EventArgs e)
        {
            double motorInertia, loadInertia, speed, decelerationTime, cycleTime;
            InputError error = InputError.NONE;

            // A box that holds no number fails like a value out of its range.
            if (!readValue(tbMotorInertia, out motorInertia)) error = InputError.MOTOR_INERTIA;
            else if (!readValue(tbLoadInertia, out loadInertia)) error = InputError.LOAD_INERTIA;
            else if (!readValue(tbSpeed, out speed)) error = InputError.SPEED;
            else if (!readValue(tbDecelerationTime, out decelerationTime)) error = InputError.DECELERATION_TIME;
            else if (!readValue(tbCycleTime, out cycleTime)) error = InputError.CYCLE_TIME;
            else
            {
                double energy, decelerationPower, averagePower;
                error = Calculate(motorInertia, loadInertia, speed, decelerationTime, cycleTime,
                    out energy, out decelerationPower, out averagePower);
                if (error == InputError.NONE)
                {
                    lblEnergyValue.Text = energy.ToString("0.###");
                    lblDecelerationPowerValue.Text = decelerationPower.ToString("0.###");
                    lblAveragePowerValue.Text = averagePower.ToString("0.###");
                    return;
                }
            }

            lblEnergyValue.Text = "-";
            lblDecelerationPowerValue.Text = "-";
            lblAveragePowerValue.Text = "-";

            TextBox[] boxes = { null, tbMotorInertia, tbLoadInertia, tbSpeed, tbDecelerationTime, tbCycleTime };
            MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_INVALID_VALUE"));
            boxes[(int)error].Focus();
            boxes[(int)error].SelectAll();
        }

        public override void RefreshLanguage()
        {
            List<object> controlList = new List<object>()
            {
                this,
                groupBoxInput, groupBoxResult,
                lblMotorInertia, lblLoadInertia, lblSpeed, lblDecelerationTime, lblCycleTime,
                lblEnergy, lblDecelerationPower, lblAveragePower,
                btnCalculate
            };
            List<Control> controlListText = new List<Control>() { this };

            RefreshLanguage(controlList, controlListText);
        }
    }
}
