/*
 * Lets the user enter a minimum and maximum for one channel's axis and confirm them with two OK
 * clicks. SetInitialInfo fills and unlocks the boxes. The first OK validates and locks them, and
 * the second sets AxisRangeResult to OK and hides the control. Cancel sets the result to Cancel
 * and hides it. Callers read Minimum and Maximum once the result is OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace ServoUI.app.views.Scope
{
    public partial class AxisRangeUserControl : UserControl
    {
        public double Maximum {
            get { return double.Parse(tbMaxValue.Text); }
        }

        public double Minimum {
            get { return double.Parse(tbMinValue.Text); }
        }

        public int ChannelIndex { get; set; }

        public AxisRangeUserControl()
        {
            InitializeComponent();
            
        }

        /// <summary>
        /// Call before each showing: it restores the button and label texts and colors that the
        /// first OK click changed, and it unlocks the boxes.
        /// </summary>
        public void SetInitialInfo(string title, int channelIdx, double min, double max)
        {
            this.Text = title;
            this.ChannelIndex = channelIdx;
            tbMinValue.Text = Convert.ToString(min);
            tbMaxValue.Text = Convert.ToString(max);
            tbMinValue.Enabled = true;
            tbMaxValue.Enabled = true;
            ComponentResourceManager resources = new ComponentResourceManager(this.GetType());
            this.btnOK.Text = resources.GetString("btnOK.Text");
            this.btnOK.BackColor = Color.DarkSeaGreen;
            this.btnCancel.Text = resources.GetString("btnCancel.Text");
            this.btnCancel.BackColor = Color.DarkSeaGreen;
            this.label1.Text = resources.GetString("label1.Text");
            this.label2.Text = resources.GetString("label2.Text");

            this.AxisRangeResult = DialogResult.None;
        }
        
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Enabled boxes mean a first click that validates; disabled boxes mean the values were
            // already accepted and this click confirms them.
            if(this.tbMaxValue.Enabled == true && this.tbMinValue.Enabled == true) {
                string minStr = tbMinValue.Text;
                string maxStr = tbMaxValue.Text;
              
                double minvalue;
                if(!(double.TryParse(minStr, out minvalue))) {
                    this.pbMinError.Visible = true;
                    return;
                }
                double maxvalue;
                if(!(double.TryParse(maxStr, out maxvalue))) {
                    this.pbMaxError.Visible = true;
                    return;
                }

                // Equal values fail too, and both icons are marked.
                if(minvalue >= maxvalue) {
                    this.pbMinError.Visible = true;
                    this.pbMaxError.Visible = true;
                    return;
                }

                this.pbMinError.Visible = false;
                this.pbMaxError.Visible = false;

                // Disabling the boxes routes the next click to the else branch, which copies the
                // OK result set here.
                this.tbMinValue.Enabled = false;
                this.tbMaxValue.Enabled = false;

                (sender as Button).Text = PageManager.GetInst().GetMultiLanguageString("STRING_OK");

                (sender as Button).BackColor = Color.Red;
                (sender as Button).DialogResult = DialogResult.OK;
                
            } else {
                this.AxisRangeResult = (sender as Button).DialogResult;
                this.Hide();
            }
        }


        private void tbMinMaxValue_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {

            bool bValidTextBox = true;
            string currTextBox = (sender as TextBox).Text;


            // The check is skipped while the caret is at the start or the text is empty, a lone
            // minus or a lone point, since these are partial entries.
            if(!(((sender as TextBox).SelectionStart == 0) ||
               (currTextBox == string.Empty) ||
               (currTextBox == "-") ||
               (currTextBox == "."))) {

                // Top-row and keypad digit keys and Backspace keep the text counted as valid and
                // clear the icon; any other key causes the whole text to be parsed.
                if(!((e.KeyValue >= 48 &&
                  e.KeyValue <= 57) ||
                  (e.KeyValue >= 96 &&
                  e.KeyValue <= 105) ||
                  e.KeyCode == System.Windows.Forms.Keys.Back)) {

                    double tempVal = 0;
                    if(!double.TryParse(currTextBox, out tempVal))
                        bValidTextBox = false;
                }
            }

            // tbMinValue drives pbMinError by its Name; the other box drives pbMaxError.
            if((sender as TextBox).Name.Contains("Min")) this.pbMinError.Visible = !bValidTextBox;
            else this.pbMaxError.Visible = !bValidTextBox;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.AxisRangeResult = (sender as Button).DialogResult;
            this.Hide();
        }

        public DialogResult AxisRangeResult { get; set; }
    }
}
