/*
 * Shows one parameter in a dialog: a one-row list view with its short id, unit, range and default,
 * a value box, and an optional extra control placed above the value row. The value box normalises
 * the entry when it loses focus. The write button converts the text to decimal, asks for
 * confirmation, writes one ParameterCell through PageManager and, on success, reports back through
 * the callback given to SetCallback. Escape closes the dialog from the form and from each control
 * wired to its key handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using static ServoAPI.app.models.DataStructure;
using System.Globalization;


namespace ServoUI.app.views
{
    public partial class ParameterDetailForm : Form
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Passed back to the callback on a successful write. It must hold a boxed int, because
        /// writeButton_Click casts it with (int).
        /// </summary>
        private object _relatedInfo;
        private Control _contentControl = null;
        /// <summary>
        /// Must be set before a successful write, since writeButton_Click invokes it without a null
        /// check.
        /// </summary>
        public CallbackFunc _myCallbackFun;

        private bool _isValueHex;
        /// <summary>
        /// The value the dialog opened with. valueTextBox_Validated restores it when an entry does
        /// not parse.
        /// </summary>
        private string _orgValue;

        public ParameterDetailForm()
        {
            InitializeComponent();
        }

        public ParameterDetailForm(object relatedInfo, string parameterName, string unit, string valueRange, string defaultValue,
            string workingValue, System.Windows.Forms.Control extraInfoCtrl, bool isReadOnly, bool isHex)
        {
            InitializeComponent();
            _relatedInfo = relatedInfo;

            // A product name containing "8" selects a six-character id, any other name five; e.g.
            // "PB-05 Speed" gives "PB-05". parameterName must be at least that long, or Substring
            // throws. The resulting Text is also the key sent when writing.
            string product = (string)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_PRODUCT_NAME);
            if (product != null && product.Contains("8"))
                this.Text = parameterName.Substring(0, 6);
            else
                this.Text = parameterName.Substring(0, 5);

            ListViewItem item = new ListViewItem(this.Text, 1);
            item.SubItems.Add(unit);
            item.SubItems.Add(valueRange);
            item.SubItems.Add(defaultValue);
            listView1.Items.Add(item);
            valueTextBox.Text = workingValue;
            // A name containing "R-only" disables editing even when isReadOnly is false.
            if (parameterName.Contains("R-only"))
            {
                valueTextBox.Enabled = false;
                writeButton.Enabled = false;
            }
            else
            {
                valueTextBox.Enabled = !isReadOnly;
                writeButton.Enabled = !isReadOnly;
            }
            _orgValue = workingValue;
            _isValueHex = isHex;
            hexLabel.Visible = isHex;

            _contentControl = extraInfoCtrl;
            if (_contentControl != null)
            {
                // Fixed starting layout. ParameterDetailForm_Resize recomputes size and the rows
                // below it.
                _contentControl.Location = new Point(12, 74);
                _contentControl.Size = new Size(473, 167);
                // Lets Escape close the dialog while the extra control has focus.
                _contentControl.KeyDown += new KeyEventHandler(ParameterDetailForm_KeyDown);
                this.Controls.Add(_contentControl);
            }
        }

        public void SetCallback(CallbackFunc func)
        {
            _myCallbackFun = func;
        }

        /// <summary>
        /// Hex entries are converted before sending, e.g. "1F" becomes "31". Text that fails to
        /// parse is sent unchanged.
        /// </summary>
        private void writeButton_Click(object sender, EventArgs e)
        {
            if (valueTextBox.Text == string.Empty)
            {
                MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_EMPTY_VALUE"));
                return;
            }
            string theValue = valueTextBox.Text;

            // convert hex value to B10
            if (_isValueHex)
            {
                int theValue_B10 = 0;
                if (Int32.TryParse(theValue, System.Globalization.NumberStyles.HexNumber, null, out theValue_B10))
                    theValue = theValue_B10.ToString();
            }
            else
            {
                int theValue_B10 = 0;
                if (Int32.TryParse(theValue, out theValue_B10))
                    theValue = theValue_B10.ToString();
            }

            // Button2 makes No the default button, so pressing Enter on the confirmation cancels
            // the write.
            var cfm = MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_WRITE_TO_SERVO"),
                PageManager.GetInst().GetMultiLanguageString("STRING_CONFIRMATION"),
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            if (cfm != DialogResult.Yes) return;

            // Covers the synchronous SaveParameter call and is restored after the result message.
            Cursor.Current = Cursors.WaitCursor;
            ParameterCell cell = new ParameterCell(Text, theValue);
            List<ParameterCell> lstCell = new List<ParameterCell>();
            lstCell.Add(cell);
            ParameterWriteResult result = PageManager.GetInst().SaveParameter(lstCell);

            if (result != ParameterWriteResult.Success)
            {
                string msg = PageManager.GetInst().GetMultiLanguageString("STRING_FAIL_TO_WRITE") + " " + Text;
                MessageBox.Show(msg);
            }
            else
            {
                // The callback receives the box text as displayed, in hex form for hex values, not
                // the converted decimal sent to the servo.
                _myCallbackFun((int)_relatedInfo, valueTextBox.Text);
                MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_SUCCESS"));
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Runs when focus leaves the box. Hex "0x1f" becomes "1F", decimal "007" becomes "7", and
        /// unparsable text shows a message and reverts to _orgValue.
        /// </summary>
        private void valueTextBox_Validated(object sender, EventArgs e)
        {
            string theValue = valueTextBox.Text;

            int iValue = 0;
            if (_isValueHex)
            {
                // Only a lowercase "0x" is removed. HexNumber parsing does not accept any prefix,
                // so "0X1F" fails and reverts.
                if (theValue.StartsWith("0x")) theValue = theValue.Substring(2);
                if (!Int32.TryParse(theValue, NumberStyles.HexNumber, null, out iValue))
                {
                    MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_INVALID_VALUE"));
                    theValue = _orgValue;
                }
                else
                {
                    theValue = iValue.ToString("X");
                }
            }
            else
            {
                if (!Int32.TryParse(theValue, out iValue))
                {
                    MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_INVALID_VALUE"));
                    theValue = _orgValue;
                }
                else
                {
                    theValue = iValue.ToString();
                }
            }

            valueTextBox.Text = theValue;
        }

        private void valueTextBox_MouseDown(object sender, MouseEventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }

        /// <summary>
        /// Without an extra control the designer layout stays as is. Example: a 500-wide, 400-high
        /// client area gives a 480 by 280 control; with its top still at 74, its bottom is 354 and
        /// the label moves to 372.
        /// </summary>
        private void ParameterDetailForm_Resize(object sender, EventArgs e)
        {
            if (_contentControl != null)
            {
                _contentControl.Width = ClientRectangle.Width - 20;
                _contentControl.Height = ClientRectangle.Height - 120;
                valueLabel.Top = _contentControl.Bottom + 18;
                hexLabel.Top = _contentControl.Bottom + 18;
                valueTextBox.Top = _contentControl.Bottom + 15;
                writeButton.Top = _contentControl.Bottom + 10;
            }
        }

        private void valueTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Moving focus to the button raises Validated on the box, so the text is
                // normalised before any write.
                writeButton.Focus();
            }
            else if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }

        /// <summary>
        /// Shared by the form, the write button, the list view and the extra control.
        /// </summary>
        private void ParameterDetailForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
    }
}
