using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ServoUI.Custom
{
    /// <summary>
    /// TextBox Extending class
    /// </summary>
    public class TextBoxEx : TextBox
    {
        #region values
        /// <summary>
        /// Text Box Type
        /// </summary>
        public enum TextBoxType
        {
            TYPE_NONE = 0,
            TYPE_INT32,
            TYPE_UINT32,
            TYPE_DOUBLE,
        }

        /// <summary>
        /// Invalid String
        /// </summary>
        private string _invalidString = "---";
        public string InvalidString
        {
            set { _invalidString = value; }
            get { return _invalidString; }
        }

        /// <summary>
        /// User input type
        /// </summary>
        private TextBoxType _type = TextBoxType.TYPE_NONE;
        public TextBoxType UserInputType
        {
            set
            {
                setType(value);
            }
            get { return _type; }
        }

        Dictionary<TextBoxType, KeyPressEventHandler> m_dictTypeHandlerPair;

		// String for ESC process
		string m_orgString;

        // mouse selection state
        private bool m_bCaptureStart = false;
        private int m_startIndex = 0;
        private int m_lastIndexPosX = 0;

        #endregion

        #region constructor

        /// <summary>
        /// Text Box constructor
        /// </summary>
        public TextBoxEx()
            : base()
        {
			// create pair between type and key press event handler
			m_dictTypeHandlerPair = new Dictionary<TextBoxType, KeyPressEventHandler>();
			// These entries are used only to detach the previous type's handler in setType, so
			// every filtering type needs one.
			m_dictTypeHandlerPair.Add(TextBoxType.TYPE_INT32, new KeyPressEventHandler(handleInputInt32));
			m_dictTypeHandlerPair.Add(TextBoxType.TYPE_UINT32, new KeyPressEventHandler(handleInputUInt32));
			m_dictTypeHandlerPair.Add(TextBoxType.TYPE_DOUBLE, new KeyPressEventHandler(handleInputDouble));

            // focus hiding is disabled
            this.HideSelection = false;

            // copy string text for ESC process
            this.Enter += delegate(object sender, EventArgs e)
            {
                // The caret goes to the end, and the text is saved here for Escape to restore.
                this.Select(this.Text.Length, 0);
				m_orgString = this.Text;
            };
            

            // validation handler
            this.Validated += delegate(object sender, EventArgs e)
            {
                // for int/uint/double
                if (_type != TextBoxType.TYPE_NONE)
                {
                    // Every numeric type is checked as a double, so an Int32 field holding "1.5"
                    // stays "1.5". Rewriting the text normalises it, e.g. "007" becomes "7". Text
                    // that fails to parse, including empty text, becomes InvalidString.
                    double value = 0.0;
                    // validation check
                    if (double.TryParse((sender as TextBox).Text, out value))
                    {
                        (sender as TextBox).Text = value.ToString();
					}
					// invalid string set
                    else
                    {
                        (sender as TextBox).Text = _invalidString;
                    }
                }
            };

            // handle mouseDown event
            // store start index and enable capture
            this.MouseDown += delegate(object sender, MouseEventArgs e)
            {
                if (e.Button == MouseButtons.Left)
                {
                    // get the index of last character
                    m_lastIndexPosX = this.GetPositionFromCharIndex(this.TextLength - 1).X;
                    // if the last character position is left to mouse press point
                    if (e.X > m_lastIndexPosX)
                        // set selection to total text length
                        this.Select(this.TextLength, 0);
                    else
                        // default behavior
                        this.Select(this.GetCharIndexFromPosition(e.Location), 0);

                    m_startIndex = this.SelectionStart;
                    m_bCaptureStart = true;
                }
            };
            // handle mouse move event
            // store end index and recalculate start and length values
            this.MouseMove += delegate(object sender, MouseEventArgs e)
            {
                if (m_bCaptureStart && e.Button == MouseButtons.Left)
                {
                    int endIndex = 0;
                    // if mouse position is right to last character of text
                    if (e.X > m_lastIndexPosX)
                        endIndex = this.TextLength;
                    // if mouse position is left to first pos
                    else if (e.X < 0)
                        endIndex = 0;
                    // default process
                    else
                        endIndex = this.GetCharIndexFromPosition(e.Location);

                    // recalculate startIndex & length
                    if (m_startIndex < endIndex)
                        this.Select(m_startIndex, endIndex - m_startIndex);
                    else
                        this.Select(endIndex, m_startIndex - endIndex);
                }
            };
            this.MouseUp += delegate(object sender, MouseEventArgs e)
            {
                if (m_bCaptureStart && e.Button == MouseButtons.Left)
                {
                    m_bCaptureStart = false;
                    m_startIndex = 0;
                }
            };

            this.KeyDown += delegate(object sender, KeyEventArgs e)
            {
                // With an empty selection the key falls through to the default TextBox handling.
                if (e.Control && e.KeyCode == Keys.C)
                {
                    if (this.SelectedText != String.Empty)
                    {
                        System.Windows.Forms.Clipboard.SetText(this.SelectedText);
                        e.SuppressKeyPress = true;
                    }
                }
                else if (e.Control && e.KeyCode == Keys.V)
                {
                    // Pasted text does not pass through the KeyPress filters and is checked only
                    // on validation. It is inserted at the caret, and the selected text is kept.
                    if (Clipboard.ContainsText(TextDataFormat.Text))
                    {
                        string textToPaste = Clipboard.GetText();
                        int index = this.SelectionStart;
                        this.Text = this.Text.Insert(index, textToPaste);                        
                        // Assigning Text moves the caret, so it is put back after the pasted text.
                        this.SelectionStart = index + textToPaste.Length ;
                        e.SuppressKeyPress = true;
                    }
                }
                else if (e.Control && e.KeyCode == Keys.X)
                {
                    if (this.SelectedText != String.Empty)
                    {
                        System.Windows.Forms.Clipboard.SetText(this.SelectedText);
                        int index = this.SelectionStart;
                        // The selection is removed and the caret stays where the selection began.
                        this.Text = this.Text.Remove(index, this.SelectedText.Length);
                        this.SelectionStart = index;
                        e.SuppressKeyPress = true;
                    }
                }
                else if (e.KeyCode == Keys.Escape)
                {
					this.Text = m_orgString;
				}
            };
		}

        #endregion

        #region internal function

        /// <summary>
        /// Set Text Box value type.
        /// Handling functions will be registered.
        /// </summary>
        /// <param name="type"></param>
        private void setType(TextBoxType type)
        {
            // remove handler of previous type
            if (_type != TextBoxType.TYPE_NONE)
            {
                // Removal works because a delegate built from the same instance and method
                // compares equal to the one added below. Re-setting the same type therefore never
                // stacks two handlers.
                this.KeyPress -= m_dictTypeHandlerPair[_type];
            }

            _type = type;

            switch (type)
            {
                case TextBoxType.TYPE_INT32:
                    this.KeyPress += new KeyPressEventHandler(handleInputInt32);
                    break;
                case TextBoxType.TYPE_UINT32:
                    this.KeyPress += new KeyPressEventHandler(handleInputUInt32);
					break;
				case TextBoxType.TYPE_DOUBLE:
					this.KeyPress += new KeyPressEventHandler(handleInputDouble);
					break;
			}
		}

		private void handleInputInt32(object sender, KeyPressEventArgs e)
		{
			// TYPE : Int32 Input handler
			// Except for [0 ~ 9] && {-}, Other chars are not allowed
			if (e.KeyChar < 0x30 || e.KeyChar > 0x39)
			{
				// Backspace is always let through.
				if (e.KeyChar != (char)Keys.Back)
				{
					// minus sign
					if (e.KeyChar == '-')
					{
						// if cursor is at first position
						if ((sender as TextBox).SelectionStart == 0)
						{
							// insert '-' in front of current text
							// if converting is succeed, then return; else do default handling
							int value = 0;
							// '-' is accepted only at position 0, and only when the field is empty
							// or the result still parses. "12" becomes "-12", while "-5" would
							// become "--5" and is rejected.
							if ((sender as TextBox).Text.Length == 0 ||
								int.TryParse("-" + (sender as TextBox).Text, out value))
								return;
						}
					}

					// invalid char
					e.Handled = true;
				}
			}
		}
        private void handleInputUInt32(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // TYPE : UInt32 Input handler
            // Except for [0 ~ 9], Other chars are not allowed
            if (e.KeyChar < 0x30 || e.KeyChar > 0x39)
            {
                // Only digits and Backspace pass, so no sign can be typed here.
                if (e.KeyChar != (char)Keys.Back)
                {
                    // invalid char
                    e.Handled = true;
                }
            }
        }
		private void handleInputDouble(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// TYPE : Double Input handler
			// Except for [0 ~ 9] && {.} && {-}, Other chars are not allowed
			if (e.KeyChar < 0x30 || e.KeyChar > 0x39)
			{
				// '.' passes at any position and any number of times. A malformed number is caught
				// only by the Validated handler.
				if (e.KeyChar != (char)Keys.Back && e.KeyChar != '.')
				{
					double value = 0.0;
					// minus sign
					if (e.KeyChar == '-')
					{
						// if cursor is at first position
						if ((sender as TextBox).SelectionStart == 0)
						{
							// insert '-' in front of current text
							// if converting is succeed, then return; else do default handling
							if ((sender as TextBox).Text.Length == 0 ||
								double.TryParse("-" + (sender as TextBox).Text, out value))
								return;
						}
					}

					// invalid char
					e.Handled = true;
				}
			}
		}

		#endregion


		#region external fucntions
		/// <summary>
		/// Returns a boxed int, uint or double matching UserInputType. It returns null for
		/// TYPE_NONE or unparsable text, e.g. "---" or "1.5" in an Int32 field.
		/// </summary>
		public object GetResult()
		{
			object value = null;

			switch (_type)
			{
				case TextBoxType.TYPE_INT32:
					int intValue = 0;
					if (int.TryParse(this.Text, out intValue))
						value = intValue;
					break;
				case TextBoxType.TYPE_UINT32:
					uint uintValue = 0;
					if (uint.TryParse(this.Text, out uintValue))
						value = uintValue;
					break;
				case TextBoxType.TYPE_DOUBLE:
					double doubleValue = 0.0;
					if (double.TryParse(this.Text, out doubleValue))
						value = doubleValue;
					break;
			}
			return value;
		}
		#endregion
	}
}
