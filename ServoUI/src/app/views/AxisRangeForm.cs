/*
 * A dialog for editing a min/max pair, prefilled from the constructor and read back through
 * Minimum and Maximum, which parse the box text. Key handlers limit typing to digits, backspace,
 * minus and dot, and show an error icon per box when the text does not parse. OK takes two clicks:
 * the first valid click locks both boxes and gives the button the OK dialog result, so the next
 * click closes the dialog.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ServoUI.app.views
{
    public partial class AxisRangeForm : Form
    {
        public AxisRangeForm(string title, double min, double max)
        {
            InitializeComponent();

            this.Text = title;
            tbMinValue.Text = Convert.ToString(min);
            tbMaxValue.Text = Convert.ToString(max);
        }

        private void tbMinMaxValue_Validated(object sender, EventArgs e)
        {

        }

        private void tbMinMaxValue_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Chars 8, 45 and 46 are backspace, '-' and '.'. Every other non-digit is swallowed,
            // but these three may land anywhere, so text such as "1-2" can still be typed.
            if (e.KeyChar < '0' || e.KeyChar > '9')
            {
                if (e.KeyChar != (char)8 && e.KeyChar != (char)45 && e.KeyChar != (char)46)
                {
                    e.Handled = true;
                }
            }
        }

        private void tbMinMaxValue_MouseDown(object sender, MouseEventArgs e)
        {
            (sender as TextBox).SelectAll();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (tbMaxValue.Enabled == true && tbMinValue.Enabled == true)
            {
                string minStr = tbMinValue.Text;
                string maxStr = tbMaxValue.Text;
                double mindouble, maxDouble;

                if (!double.TryParse(minStr, out mindouble))
                {
                    pbMinError.Visible = true;
                    return;
                }

                if (!double.TryParse(maxStr, out maxDouble))
                {
                    pbMaxError.Visible = true;
                    return;
                }

                // The range must be strictly increasing: min 5 and max 5 flag both icons.
                if (mindouble >= maxDouble)
                {
                    pbMinError.Visible = true;
                    pbMaxError.Visible = true;
                    return;
                }

                pbMinError.Visible = false;
                pbMaxError.Visible = false;

                // Disabled boxes make later clicks skip validation and fix the values that Minimum
                // and Maximum read.
                tbMinValue.Enabled = false;
                tbMaxValue.Enabled = false;

                (sender as Button).Text = PageManager.GetInst().GetMultiLanguageString("STRING_OK");
                (sender as Button).BackColor = Color.Red;
                (sender as Button).DialogResult = DialogResult.OK;
            }
        }

        private void tbMinMaxValue_KeyUp(object sender, KeyEventArgs e)
        {
            bool valid = true;

            // 数值验证
            string strValue = (sender as TextBox).Text;

            // An empty box, a lone "-" or a lone "." count as partial entries and are not flagged.
            if (strValue == string.Empty || strValue == "-" || strValue == ".")
            {

            }
            else if (
                ((int)e.KeyCode >= 48 && (int)e.KeyCode <= 57) || 
                ((int)e.KeyCode >= 96 && (int)e.KeyCode <= 105) || 
                e.KeyCode == Keys.Back)
            {

            }
            else
            {
                double doubleValue = 0.0;
                if (double.TryParse(strValue, out doubleValue) == false)
                {
                    valid = false;
                }
            }

            if ((sender as TextBox).Name.Contains("Min"))
                pbMinError.Visible = (!valid);
            else
                pbMaxError.Visible = (!valid);

        }
    }
}
