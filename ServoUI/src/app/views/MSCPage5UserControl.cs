/*
 * Edits the MSC instructions listed on the left as MSC-01 to MSC-68, each stored as two
 * consecutive integer parameters: a packed command word and a data value. Initialize passes the PH
 * and PJ value lists to a background worker, which builds one eight-row list view per instruction
 * with an embedded editor for each bit field. When the worker finishes, the first instruction is
 * shown and the callback gets LOADED. Clicking the left list swaps in that instruction's view and
 * stores its index in the left list's Tag, which the editors' change handlers use to flag the
 * instruction as modified. Finalize packs flagged instructions into ParameterChanged cells, and
 * ParseResult reads their write results, clears flags on success and reports through the callback.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using ServoUI.Custom;
using static ServoAPI.app.models.DataStructure;

namespace ServoUI.app.views
{
    /// <summary>
    /// Page control: the left list selects an instruction, and the content panel hosts that
    /// instruction's list view of embedded editors.
    /// </summary>
    public class MSCPage5UserControl : UserControl, IMSCPage
    {
        /// <summary>
        /// Carries the PH and PJ value lists from Initialize to the background worker as its single
        /// argument.
        /// </summary>
        private class Parameters
        {
            public List<int> lPH;
            public List<int> lPJ;
        }

        /// <summary>
        /// Editor for bits 23-16 (the jump target). Its range is -2..68, where -1 and -2 stand for
        /// the raw bytes 0xA0 and 0xB0; Finalize and Refresh convert between the two forms.
        /// </summary>
        public class JumpNumericUpDown : NumericUpDown
        {
            /// <summary>
            /// Replaces the default numeric text with a hex-prefixed label, so the box never shows
            /// the raw signed value.
            /// </summary>
            protected override void UpdateEditText()
            {
                this.Text = getText((int)Value);
            }

            /// <summary>
            /// Builds the display text. For example, 12 gives "0x0C: MSC-12", -1 gives "0xA0: "
            /// plus a localized string, and 0 gives "0x00: " plus a localized string.
            /// </summary>
            private String getText(int index)
            {
                String retString = "0x";

                // The three special values get localized descriptions. Any other value shows its
                // byte in two hex digits, then its instruction number in two decimal digits.
                if (index == 0)
                    retString += String.Format("00: {0}", PageManager.GetInst().GetMultiLanguageString("STRING_MSC_INST_BIT16_23_0"));
                else if (index == -1)
                    retString += String.Format("A0: {0}", PageManager.GetInst().GetMultiLanguageString("STRING_MSC_INST_BIT16_23_A0"));
                else if (index == -2)
                    retString += String.Format("B0: {0}", PageManager.GetInst().GetMultiLanguageString("STRING_MSC_INST_BIT16_23_B0"));
                else
                    retString += (index.ToString("X2") + ": " + "MSC-" + index.ToString("D2"));

                return retString;
            }

            /// <summary>
            /// Re-applies the label so that a language change reaches text that is already
            /// displayed; RefreshLanguage calls this on every embedded editor.
            /// </summary>
            public override void Refresh()
            {
                this.Text = getText((int)Value);
                base.Refresh();
            }
        }

        /// <summary>
        /// Editor for bits 31-28. initializePage limits it to 0..1, and both values have localized
        /// labels.
        /// </summary>
        public class OverlapNumericUpDown : NumericUpDown
        {
            /// <summary>
            /// When getText finds no label (an empty string), the default numeric text is kept
            /// instead of a blank box.
            /// </summary>
            protected override void UpdateEditText()
            {
                String text = getText((int)Value);

                if (text.Equals(String.Empty))
                    base.UpdateEditText();
                else
                    this.Text = text;
            }

            /// <summary>
            /// Only 0 and 1 map to text. Any other value returns String.Empty, which tells
            /// UpdateEditText to fall back.
            /// </summary>
            private String getText(int index)
            {
                String retString = String.Empty;

                switch ((int)Value)
                {
                    case 0:
                        retString = String.Format("0: {0}", PageManager.GetInst().GetMultiLanguageString("STRING_MSC_INST_BIT28_31_0"));
                        break;
                    case 1:
                        retString = String.Format("1: {0}", PageManager.GetInst().GetMultiLanguageString("STRING_MSC_INST_BIT28_31_1"));
                        break;
                }

                return retString;
            }

            public override void Refresh()
            {
                this.Text = getText((int)Value);
                base.Refresh();
            }
        }

        /// <summary>
        /// Editor for bits 27-24 (the function code), range 0..8, each with a localized label. A
        /// change to its value also enables or disables the data value editor and sets its unit.
        /// </summary>
        public class FunctionNumericUpDown : NumericUpDown
        {
            protected override void UpdateEditText()
            {
                String text = getText((int)Value);

                if (text.Equals(String.Empty))
                    base.UpdateEditText();
                else
                    this.Text = text;
            }

            /// <summary>
            /// Values 0 through 8 each map to "n: " plus their localized string. Values outside the
            /// switch return String.Empty, so the plain number is shown.
            /// </summary>
            private String getText(int index)
            {
                String retString = String.Empty;

                switch ((int)Value)
                {
                    case 0:
                        retString = String.Format("0: {0}", PageManager.GetInst().GetMultiLanguageString("STRING_MSC_INST_BIT24_27_0"));
                        break;
                    case 1:
                        retString = String.Format("1: {0}", PageManager.GetInst().GetMultiLanguageString("STRING_MSC_INST_BIT24_27_1"));
                        break;
                    case 2:
                        retString = String.Format("2: {0}", PageManager.GetInst().GetMultiLanguageString("STRING_MSC_INST_BIT24_27_2"));
                        break;
                    case 3:
                        retString = String.Format("3: {0}", PageManager.GetInst().GetMultiLanguageString("STRING_MSC_INST_BIT24_27_3"));
                        break;
                    case 4:
                        retString = String.Format("4: {0}", PageManager.GetInst().GetMultiLanguageString("STRING_MSC_INST_BIT24_27_4"));
                        break;
                    case 5:
                        retString = String.Format("5: {0}", PageManager.GetInst().GetMultiLanguageString("STRING_MSC_INST_BIT24_27_5"));
                        break;
                    case 6:
                        retString = String.Format("6: {0}", PageManager.GetInst().GetMultiLanguageString("STRING_MSC_INST_BIT24_27_6"));
                        break;
                    case 7:
                        retString = String.Format("7: {0}", PageManager.GetInst().GetMultiLanguageString("STRING_MSC_INST_BIT24_27_7"));
                        break;
                    case 8:
                        retString = String.Format("8: {0}", PageManager.GetInst().GetMultiLanguageString("STRING_MSC_INST_BIT24_27_8"));
                        break;
                }

                return retString;
            }

            /// <summary>
            /// Re-applies the localized label after a language change.
            /// </summary>
            public override void Refresh()
            {
                this.Text = getText((int)Value);
                base.Refresh();
            }
        }

        /// <summary>
        /// Text box plus unit label for an instruction's data value, stored as the second parameter
        /// of each pair. Key filtering allows only an optional leading minus and digits, and
        /// validation reverts non-integers to the last accepted value.
        /// </summary>
        public class RotateSettingValue : UserControl
        {
            /// <summary>
            /// Last value that passed validation, restored when the text does not parse. It starts
            /// at 0, not at the value passed to the constructor.
            /// </summary>
            private int _defaultValue = 0;
            private TextBox _value = new TextBox();
            private Label _unit = new Label();
            /// <summary>
            /// Raised on every text change of the inner box, including programmatic ones. The page
            /// uses it to flag the selected instruction as modified.
            /// </summary>
            public EventHandler ValueChanged;
            

            /// <summary>
            /// The getter writes "0" into an empty box before converting, which itself raises
            /// ValueChanged. Convert.ToInt32 throws on text such as "-" or an out-of-range number,
            /// so Finalize wraps this read in try/catch.
            /// </summary>
            public int SettingValue     { get { if (_value.Text == null || _value.Text.Equals(String.Empty)) _value.Text = "0"; return Convert.ToInt32(_value.Text); } set { _value.Text = Convert.ToString(value); } }
            public String SettingUint   { get { return _unit.Text; } set { _unit.Text = value; } }

            /// <summary>
            /// Lays out the box at x 0 (100 px wide) with the unit label just to its right at x
            /// 102, then wires the input, validation and enable handlers.
            /// </summary>
            public RotateSettingValue(String workingValue, String unit)
            {
                _unit.Text = unit;
                _value.Location = new Point(0, 0);
                _value.Width = 100;
                _value.BorderStyle = BorderStyle.Fixed3D;
                _value.Font = new Font("Calibri", 8);
                _value.Text = workingValue;
                _unit.Location = new Point(102, 3);

                this.Controls.Add(_value);
                this.Controls.Add(_unit);

                // Keeps both children in step with the control's own font, which RefreshLanguage
                // and initializePage set.
                this.FontChanged += delegate (object sender, EventArgs e)
                {
                    _value.Font = this.Font;
                    _unit.Font = this.Font;
                };

                // Key filter: control keys such as Backspace pass through, digits and '-' are
                // checked by position, and every other character is rejected.
                _value.KeyPress += delegate (object sender, KeyPressEventArgs e)
                {
                    if (Char.IsControl(e.KeyChar))
                    {
                        e.Handled = false;
                    }
                    else if (Char.IsDigit(e.KeyChar))
                    {
                        // A digit is rejected only when the caret sits before an existing leading
                        // minus, unless the whole text is selected and about to be replaced. For
                        // example, in "-5" with the caret at 0, typing 3 is blocked.
                        if ((sender as TextBox).SelectionStart == 0 && (sender as TextBox).Text.StartsWith("-") && !((sender as TextBox).SelectionLength == (sender as TextBox).Text.Length))
                            e.Handled = true;
                        else
                            e.Handled = false;
                    }
                    else if (e.KeyChar == '-')
                    {
                        // A minus is accepted only when none is present and it would land at
                        // position 0, or when the whole text is selected and will be replaced.
                        if ((sender as TextBox).Text.StartsWith("-"))
                            e.Handled = true;
                        else if ((sender as TextBox).SelectionStart == 0 || (sender as TextBox).SelectionLength == (sender as TextBox).Text.Length)
                            e.Handled = false;
                        else
                            e.Handled = true;
                    }
                    else
                    {
                        e.Handled = true;
                    }
                };

                // After focus leaves the box, a non-integer brings up a message and restores the
                // last valid value. A valid integer is rewritten in canonical form, so "007"
                // becomes "7" and "-0" becomes "0".
                _value.Validated += new EventHandler(delegate (object sender, EventArgs e)
                {
                    int value = 0;

                    // The key filter still lets through text that does not parse, such as a lone
                    // "-" or a number beyond the int range; this branch handles those.
                    if (!int.TryParse(_value.Text, out value))
                    {
                        MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_INVALID_VALUE"));
                        _value.Text = _defaultValue.ToString();
                    }
                    else    // 정상 입력
                    {
                        _value.Text = value.ToString();
                        _defaultValue = value;
                    }
                });

                // Forwards text changes to the public ValueChanged field, if anyone has
                // subscribed.
                _value.TextChanged += delegate (object sender, EventArgs e)
                {
                    if (ValueChanged != null)
                        ValueChanged(sender, e);
                };

                // Disabling blanks the unit. It comes back only when the function editor's change
                // handler sets a unit again.
                this.EnabledChanged += new EventHandler(delegate (object sender, EventArgs e)
                {
                    if (!this.Enabled)
                        _unit.Text = String.Empty;
                });

                // An emptied box is turned into "0" when focus leaves, so SettingValue and the
                // parse step see a number.
                _value.LostFocus += new EventHandler(delegate (object sender, EventArgs e)
                {
                    if ((sender as TextBox).Text.Equals(string.Empty))
                    {
                        (sender as TextBox).Text = "0";
                    }
                });
            }
        }

        /// <summary>
        /// Editor for one 4-bit field (bits 15-12, 11-8, 7-4 or 3-0), range 0..15, shown as a
        /// single hex digit: 10 appears as "A" and 15 as "F".
        /// </summary>
        private class SpeedNumericUpDown : NumericUpDown
        {
            protected override void UpdateEditText()
            {
                this.Text = ((int)Value).ToString("X");
            }
        }

        /// <summary>
        /// Number of entries in the left list. The click handler also ignores clicks until this
        /// many instruction views have been built.
        /// </summary>
        private const int NMC_INSTRUCTION_COUNT = 68;
        /// <summary>
        /// Each instruction takes two consecutive parameters: the packed command word first, then
        /// the data value.
        /// </summary>
        private const int PARAM_UNIT_SIZE = 2;

        private Action<MscResponse, String> _callbackFunc;
        private ListViewEx InstructionListViewEx;
        private ColumnHeader columnHeader3;
        private BackgroundWorker bkInitInstructions;
        private Panel contentPanel;
        private Panel titlePanel;
        private Label titleLabel;
        /// <summary>
        /// One list view per instruction, in left-list order. Its Name ("PH-00", "PJ-02", ...)
        /// encodes the parameter group and the index of the first parameter, and its Tag is true
        /// while it has unsaved edits.
        /// </summary>
        private List<ListViewEx> instLvList = new List<ListViewEx>();
        /// <summary>
        /// Maps each instruction view to its eight editors in row order. Finalize and the handlers
        /// rely on this order: rows 0, 1 and 3 to 7 are NumericUpDown subclasses, and row 2 is the
        /// RotateSettingValue.
        /// </summary>
        private Dictionary<ListViewEx, List<Control>> _embeddedControlLookup = new Dictionary<ListViewEx, List<Control>>();
        /// <summary>
        /// True while the background build is running. SetReadOnly only records its flag during
        /// this time, and the completion handler applies it afterwards.
        /// </summary>
        private bool _isInContruction = true;
        /// <summary>
        /// Last read-only request, kept so it can be applied once construction ends.
        /// </summary>
        private bool _isReadOnly = false;
        private IContainer components = null;

        public MSCPage5UserControl()
        {
            InitializeComponent();

            initializeInstructions();
        }

        /// <summary>
        /// Fills the left list with MSC-01 to MSC-68 and places the title and content panels to its
        /// right. The left list is fixed at 88 px wide and the panels take the remaining width.
        /// </summary>
        private void initializeInstructions()
        {
            for (int i = 1; i <= NMC_INSTRUCTION_COUNT; i++)
            {
                InstructionListViewEx.Items.Add(String.Format("MSC-{0:00}", i)).Font = new Font("Calibri", 9, FontStyle.Regular);
            }

            InstructionListViewEx.Scrollable = true;
            InstructionListViewEx.Size = new Size(88, this.Height);
            titlePanel.Location = new Point(InstructionListViewEx.Right + 1, InstructionListViewEx.Top);
            titlePanel.Size = new Size(this.Width - InstructionListViewEx.Width - 1, 30);
            titleLabel.Text = String.Empty;
            contentPanel.Location = new Point(InstructionListViewEx.Right + 1, InstructionListViewEx.Top + titlePanel.Height);
            contentPanel.Size = new Size(this.Width - InstructionListViewEx.Width - 1, this.Height - titlePanel.Height);
        }

        /// <summary>
        /// Expects a List of ParameterCategoryInfo indexed by ParameterCategory. The instruction
        /// views are built asynchronously, so they are available only after
        /// bkInitInstructions_RunWorkerCompleted has run.
        /// </summary>
        public void Initialize(Object parametersInfo)
        {
            List<ParameterCategoryInfo> lParameterCategoryInfos = parametersInfo as List<ParameterCategoryInfo>;
            List<int> lPH = lParameterCategoryInfos[(int)ParameterCategory.MSC_INSTRUCTION_PH].ParameterValueList;
            List<int> lPJ = lParameterCategoryInfos[(int)ParameterCategory.MSC_INSTRUCTION_PJ].ParameterValueList;

            // BackgroundWorker.RunWorkerAsync throws if the worker is still busy from an earlier
            // call.
            bkInitInstructions.RunWorkerAsync(
                new Parameters()
                {
                    lPH = lPH,
                    lPJ = lPJ
                });
        }

        /// <summary>
        /// Packs every instruction flagged as modified into two ParameterChanged cells: the command
        /// word and the data value. Returns false as soon as a data value cannot be converted to an
        /// int; cells already written for earlier instructions stay in place.
        /// </summary>
        public bool Finalize(Object parametersInfo)
        {
            // Moves focus to the content panel first, so that an embedded editor holding focus can
            // lose it and run its focus-loss and validation handlers before its value is read.
            contentPanel.Focus();

            bool isEverythingFine = true;
            List<ParameterCategoryInfo> lParameterCategoryInfos = parametersInfo as List<ParameterCategoryInfo>;

            // A Tag of true is set by the editors' change handlers and cleared by ParseResult
            // after a successful write.
            for (int i = 0; i < instLvList.Count; i++)
            {
                if (instLvList[i].Tag != null && (bool)instLvList[i].Tag)
                {
                    List<Control> lEmbedded = _embeddedControlLookup[instLvList[i]];
                    // Fields are shifted into place: overlap at bits 31-28, function at 27-24,
                    // jump at 23-16, then four nibbles at 15-12, 11-8, 7-4 and 3-0.
                    int setting1 = int.Parse((lEmbedded[0] as NumericUpDown).Value.ToString()) << 28;
                    int setting2 = int.Parse((lEmbedded[1] as NumericUpDown).Value.ToString()) << 24;
                    int jmpVal = int.Parse((lEmbedded[3] as NumericUpDown).Value.ToString());
                    // Maps the jump editor back to its byte: -1 becomes 0xA0 and -2 becomes 0xB0,
                    // so -1 shifted by 16 gives 0x00A00000.
                    int jump = (jmpVal == -1 ? 0xA0 : jmpVal == -2 ? 0xB0 : jmpVal) << 16;
                    int setting3 = int.Parse((lEmbedded[4] as NumericUpDown).Value.ToString()) << 12;
                    int setting4 = int.Parse((lEmbedded[5] as NumericUpDown).Value.ToString()) << 8;
                    int setting5 = int.Parse((lEmbedded[6] as NumericUpDown).Value.ToString()) << 4;
                    int setting6 = int.Parse((lEmbedded[7] as NumericUpDown).Value.ToString());
                    // Example: overlap 1, function 2, jump -1 and nibbles 1, 2, 3, 4 give
                    // 0x10000000 + 0x02000000 + 0x00A00000 + 0x1234 = 0x12A01234, which is stored
                    // as its decimal string.
                    int setting = setting1 + setting2 + jump + setting3 + setting4 + setting5 + setting6;
                    int value = 0;
                    
                    // SettingValue throws on text such as "-", which aborts the whole pass with
                    // false.
                    try
                    {
                        value = (lEmbedded[2] as RotateSettingValue).SettingValue;
                    }
                    catch
                    {
                        return false;
                    }
                    // The group comes from the view's Name: "PH" selects the PH category and
                    // anything else selects PJ.
                    Dictionary<String, ParameterCell> lParam = instLvList[i].Name.Contains("PH") ? lParameterCategoryInfos[(int)ParameterCategory.MSC_INSTRUCTION_PH].ParameterChanged : lParameterCategoryInfos[(int)ParameterCategory.MSC_INSTRUCTION_PJ].ParameterChanged;
                    String paramGroup = instLvList[i].Name.Contains("PH") ? "PH-" : "PJ-";
                    // Characters 3-4 of "PH-04" give 4, so the command word goes to PH-04 and the
                    // data value to PH-05.
                    int paramIndex = int.Parse(instLvList[i].Name.Substring(3, 2));
                    String settingParamName = paramGroup + paramIndex.ToString("D2");
                    String valueParamName = paramGroup + (paramIndex + 1).ToString("D2");

                    // Both cells carry the instruction view as OptionInfo.
                    ParameterCell tpSetting = new ParameterCell(settingParamName, setting.ToString());
                    tpSetting.OptionInfo = instLvList[i];
                    ParameterCell tpValue = new ParameterCell(valueParamName, value.ToString());
                    tpValue.OptionInfo = instLvList[i];
                    lParam[settingParamName] = tpSetting;
                    lParam[valueParamName] = tpValue;
                }
            }

            return isEverythingFine;
        }

        /// <summary>
        /// Reloads every editor from the PH and PJ value lists, two values per instruction. Setting
        /// editor values raises their ValueChanged handlers, which flag the instruction currently
        /// selected in the left list.
        /// </summary>
        public void Refresh(Object parametersInfo)
        {
            System.Collections.Generic.List<ServoAPI.app.models.DataStructure.ParameterCategoryInfo> lParameterCategoryInfos = parametersInfo as System.Collections.Generic.List<ServoAPI.app.models.DataStructure.ParameterCategoryInfo>;
            System.Collections.Generic.List<int> lPHE = lParameterCategoryInfos[(int)ServoAPI.app.models.DataStructure.ParameterCategory.MSC_INSTRUCTION_PH].ParameterValueList;
            System.Collections.Generic.List<int> lPJE = lParameterCategoryInfos[(int)ServoAPI.app.models.DataStructure.ParameterCategory.MSC_INSTRUCTION_PJ].ParameterValueList;

            // Nothing is reloaded unless both lists are present.
            if (lPHE == null || lPJE == null)
                return;

            int setting = 0;
            int value = 0;
            System.Collections.Generic.List<int> lp = lPHE;
            int index = 0;

            for (int i = 0; i < instLvList.Count; i++)
            {
                // The first lPHE.Count / 2 instructions read from PH; after that the reader
                // switches to PJ at index 0. For example, with 100 PH values, views 0-49 read PH
                // and view 50 starts at PJ[0].
                if (lp != lPJE && i >= lPHE.Count / 2)
                {
                    lp = lPJE;
                    index = 0;
                }

                // Each instruction takes one command word and one data value. The command word is
                // split back into its fields in row order, with a jump byte of 0xA0 or 0xB0 shown
                // as -1 or -2.
                setting = lp[index++];
                value = lp[index++];

                (instLvList[i].GetEmbeddedControl(1, 0) as OverlapNumericUpDown).Value = (setting & 0xF0000000) >> 28;
                (instLvList[i].GetEmbeddedControl(1, 1) as FunctionNumericUpDown).Value = (setting & 0x0F000000) >> 24;
                (instLvList[i].GetEmbeddedControl(1, 2) as RotateSettingValue).SettingValue = value;
                (instLvList[i].GetEmbeddedControl(1, 3) as JumpNumericUpDown).Value = ((setting & 0xFF0000) >> 16) == 0xA0 ? -1 : ((setting & 0xFF0000) >> 16) == 0xB0 ? -2 : (setting & 0xFF0000) >> 16;
                (instLvList[i].GetEmbeddedControl(1, 4) as SpeedNumericUpDown).Value = (setting & 0x0000F000) >> 12;
                (instLvList[i].GetEmbeddedControl(1, 5) as SpeedNumericUpDown).Value = (setting & 0x00000F00) >> 8;
                (instLvList[i].GetEmbeddedControl(1, 6) as SpeedNumericUpDown).Value = (setting & 0x000000F0) >> 4;
                (instLvList[i].GetEmbeddedControl(1, 7) as SpeedNumericUpDown).Value = (setting & 0x0000000F);
            }
        }

        /// <summary>
        /// Called after a write attempt. For each modified instruction whose command cell is still
        /// in ParameterChanged, it checks both cells' Result, builds a failure list, removes the
        /// two cells, and clears the flag only on success.
        /// </summary>
        public void ParseResult(Object info, String option)
        {
            List<ParameterCategoryInfo> lParameterCategoryInfos = info as List<ParameterCategoryInfo>;
            String failList = String.Empty;
            bool isTransactionCompleted = false;

            for (int i = 0; i < instLvList.Count; i++)
            {
                if (instLvList[i].Tag != null && (bool)instLvList[i].Tag)
                {
                    Dictionary<String, ParameterCell> lParam = instLvList[i].Name.Contains("PH") ? lParameterCategoryInfos[(int)ParameterCategory.MSC_INSTRUCTION_PH].ParameterChanged : lParameterCategoryInfos[(int)ParameterCategory.MSC_INSTRUCTION_PJ].ParameterChanged;
                    String paramGroup = instLvList[i].Name.Contains("PH") ? "PH-" : "PJ-";
                    int paramIndex = int.Parse(instLvList[i].Name.Substring(3, 2));
                    String settingParamName = paramGroup + paramIndex.ToString("D2");
                    String valueParamName = paramGroup + (paramIndex + 1).ToString("D2");

                    // Only instructions sent in this write have their cell present. If none
                    // matches, no callback is made.
                    if (lParam.ContainsKey(settingParamName))
                    {
                        isTransactionCompleted = true;

                        // A failure in either of the pair marks the whole instruction as failed
                        // and keeps it flagged, so it is sent again by the next Finalize. The list
                        // grows like ": MSC-03, MSC-07".
                        if (lParam[settingParamName].Result != ParameterWriteResult.Success || lParam[valueParamName].Result != ParameterWriteResult.Success)
                        {
                            if (failList.Equals(String.Empty))
                                failList = ": ";
                            else
                                failList += ", ";
                            
                            failList += "MSC-" + (i + 1).ToString("D2");
                        }
                        else
                        {
                            // Success: the view is no longer treated as modified.
                            instLvList[i].Tag = false;
                        }

                        // The cells are removed whether or not the write succeeded, so a later
                        // ParseResult does not report them again.
                        lParam.Remove(settingParamName);
                        lParam.Remove(valueParamName);
                    }
                }
            }


            // The callback gets DONE with ": " plus the option when every cell succeeded, and
            // WRITE_FAIL with the collected instruction names otherwise.
            if (isTransactionCompleted)
            {
                if (failList.Equals(String.Empty))
                    _callbackFunc(MscResponse.DONE, ": " + option);
                else
                    _callbackFunc(MscResponse.WRITE_FAIL, failList);
            }
        }

        /// <summary>
        /// Builds one instruction view: two columns, eight labelled rows, and an editor embedded in
        /// column 1 of each row. Each editor starts from the field of the given command word, and
        /// the data value editor starts from the given value.
        /// </summary>
        private void initializePage(ListViewEx lv, int settings = 0, int value = 0)
        {
            Font defaultFont = new Font("Calibri", 9, FontStyle.Regular);

            lv.Dock = DockStyle.Fill;
            lv.GridLines = true;
            lv.View = View.Details;
            lv.Font = new Font("Calibri", 12);
            lv.HeaderStyle = ColumnHeaderStyle.None;
            lv.Columns.Add("Functions", 150);
            lv.Columns.Add("Settings");
            lv.HideSelection = true;
            // Column 1 takes the view's remaining width after the 150 px label column, minus 5 px.
            lv.Columns[1].Width = lv.Width - lv.Columns[0].Width - 5;

            List<Control> lControl = new List<Control>();

            // Each field is extracted with its mask and shift. For example, a command word of
            // 0x12A01234 gives overlap 1 here and function 2 next.
            byte value8 = (byte)((settings & 0xF0000000) >> 28);
            lControl.Add(new OverlapNumericUpDown()
                {
                    Font = defaultFont,
                    Maximum = 1,
                    Minimum = 0,
                    ReadOnly = false,
                    Value = value8,
                    TabIndex = 0
                }
            );

            value8 = (byte)((settings & 0x0F000000) >> 24);
            lControl.Add(new FunctionNumericUpDown()
                {
                    Font = defaultFont,
                    Maximum = 8,
                    Minimum = 0,
                    ReadOnly = false,
                    Value = value8,
                    TabIndex = 1
                }
            );
            (lControl[1] as FunctionNumericUpDown).ValueChanged += new EventHandler(MSCPage5UserControl_ValueChanged);
            // At this point value8 still holds the function code, so the data value editor starts
            // disabled when the function is 0.
            lControl.Add(new RotateSettingValue(value.ToString(), String.Empty)
                {
                    Font = defaultFont,
                    Enabled = value8 == 0 ? false : true,
                    TabIndex = 2
                }
            );

            value8 = (byte)((settings & 0x00FF0000) >> 16);
            // Raw jump bytes 0xA0 and 0xB0 become -1 and -2, which is why the jump editor's
            // minimum is -2.
            int signedValue8 = value8 == 0xA0 ? -1 : value8 == 0xB0 ? -2 : value8;
            lControl.Add(new JumpNumericUpDown()
            {
                Font = defaultFont,
                Maximum = 68,
                Minimum = -2,
                ReadOnly = false,
                Value = signedValue8,
                TabIndex = 3
            }
            );

            value8 = (byte)((settings & 0x0000F000) >> 12);
            lControl.Add(new SpeedNumericUpDown()
            {
                Font = defaultFont,
                Maximum = 15,
                Minimum = 0,
                ReadOnly = false,
                Value = value8,
                TabIndex = 4
            }
            );

            value8 = (byte)((settings & 0x00000F00) >> 8);
            lControl.Add(new SpeedNumericUpDown()
            {
                Font = defaultFont,
                Maximum = 15,
                Minimum = 0,
                ReadOnly = false,
                Value = value8,
                TabIndex = 5
            }
            );

            value8 = (byte)((settings & 0x000000F0) >> 4);
            lControl.Add(new SpeedNumericUpDown()
            {
                Font = defaultFont,
                Maximum = 15,
                Minimum = 0,
                ReadOnly = false,
                Value = value8,
                TabIndex = 6
            }
            );
            
            value8 = (byte)(settings & 0x0000000F);
            lControl.Add(new SpeedNumericUpDown()
            {
                Font = defaultFont,
                Maximum = 15,
                Minimum = 0,
                ReadOnly = false,
                Value = value8,
                TabIndex = 7
            }
            );

            // Change handlers are attached only after the initial values are set, so building a
            // view does not flag it. A later change flags the instruction selected in the left
            // list, whose index is in InstructionListViewEx.Tag, rather than this view.
            for (int j = 0; j < lControl.Count; j++)
            {
                if (lControl[j] is NumericUpDown)
                {
                    (lControl[j] as NumericUpDown).ValueChanged += new EventHandler(delegate(Object sender, EventArgs e)
                        {
                            instLvList[(int)InstructionListViewEx.Tag].Tag = true;
                        }
                    );
                }
                else if (lControl[j] is RotateSettingValue)
                {
                    (lControl[j] as RotateSettingValue).ValueChanged += new EventHandler(delegate(Object sender, EventArgs e)
                    {
                        instLvList[(int)InstructionListViewEx.Tag].Tag = true;
                    }
                    );
                }
            }

            // Row labels, in the same order as the editors; RefreshLanguage updates them by index.
            lv.Items.Add(new ListViewItem() { Text = PageManager.GetInst().GetMultiLanguageString("STRING_MSC_CMD_BIT_31_28"), Font = defaultFont });
            lv.Items.Add(new ListViewItem() { Text = PageManager.GetInst().GetMultiLanguageString("STRING_MSC_CMD_BIT_27_24"), Font = defaultFont });
            lv.Items.Add(new ListViewItem() { Text = PageManager.GetInst().GetMultiLanguageString("STRING_MSC_FUNCTION_DATA"), Font = defaultFont });
            lv.Items.Add(new ListViewItem() { Text = PageManager.GetInst().GetMultiLanguageString("STRING_MSC_CMD_BIT_23_16"), Font = defaultFont });
            lv.Items.Add(new ListViewItem() { Text = PageManager.GetInst().GetMultiLanguageString("STRING_MSC_CMD_BIT_15_12"), Font = defaultFont });
            lv.Items.Add(new ListViewItem() { Text = PageManager.GetInst().GetMultiLanguageString("STRING_MSC_CMD_BIT_11_08"), Font = defaultFont });
            lv.Items.Add(new ListViewItem() { Text = PageManager.GetInst().GetMultiLanguageString("STRING_MSC_CMD_BIT_07_04"), Font = defaultFont });
            lv.Items.Add(new ListViewItem() { Text = PageManager.GetInst().GetMultiLanguageString("STRING_MSC_CMD_BIT_03_00"), Font = defaultFont });

            // Editor j goes into column 1 of row j, which is the position Refresh reads back with
            // GetEmbeddedControl(1, j).
            for (int j = 0; j < lControl.Count; j++)
            {
                lv.AddEmbeddedControl(lControl[j], 1, j);
            }

            // The editors are registered under their view so that Finalize, RefreshLanguage,
            // SetReadOnly and the function handler can find them.
            _embeddedControlLookup.Add(lv, lControl);
        }

        /// <summary>
        /// Runs when a function editor changes. It finds the view whose editor list contains the
        /// sender and enables or disables that view's data value editor.
        /// </summary>
        private void MSCPage5UserControl_ValueChanged(object sender, EventArgs e)
        {
            int functionSettingValue = (int)((sender as FunctionNumericUpDown).Value);
            Control pRotateSettingValue = null;
            // Every view is searched, because the sender does not carry a link to its own view.
            foreach (List<Control> lOwnControls in _embeddedControlLookup.Values)
            {
                if (lOwnControls.Contains(sender as Control))
                    pRotateSettingValue = lOwnControls[2];
            }

            // A function code of 1 gives the unit "PPS", 2 gives "RPM", and any other non-zero
            // code gives "Pulse". Code 0 disables the editor, and its EnabledChanged handler then
            // blanks the unit.
            if (functionSettingValue != 0)
            {
                (pRotateSettingValue as RotateSettingValue).Enabled = true;


                if(functionSettingValue == 1)
                    (pRotateSettingValue as RotateSettingValue).SettingUint = "PPS";
                else if (functionSettingValue == 2)
                    (pRotateSettingValue as RotateSettingValue).SettingUint = "RPM";
                else if (functionSettingValue == 5)
                    (pRotateSettingValue as RotateSettingValue).SettingUint = "Pulse";
                else if (functionSettingValue == 6)
                    (pRotateSettingValue as RotateSettingValue).SettingUint = "Pulse";
                else
                    (pRotateSettingValue as RotateSettingValue).SettingUint = "Pulse";                    

            }
            else
            {
                (pRotateSettingValue as RotateSettingValue).Enabled = false;
            }
        }

        /// <summary>
        /// Builds one instruction view for each pair of values, PH first and then PJ. This order is
        /// the left-list order that Refresh and the click handler index into.
        /// </summary>
        private void bkInitInstructions_DoWork(object sender, DoWorkEventArgs e)
        {
            _isInContruction = true;
            Parameters p = e.Argument as Parameters;

            // The loop reads index i + 1, so each list needs an even count.
            if (p.lPH != null && p.lPJ != null)
            {
                for (int i = 0; i < p.lPH.Count; i += PARAM_UNIT_SIZE)
                {
                    setValues("PH", i, p.lPH[i], p.lPH[i + 1]);
                }
                for (int i = 0; i < p.lPJ.Count; i += PARAM_UNIT_SIZE)
                {
                    setValues("PJ", i, p.lPJ[i], p.lPJ[i + 1]);
                }
            }
            else
            {
                // Without both lists, 50 PH and 0x12 (18) PJ instructions are built with zero
                // values, which makes 68 views in total.
                for (int i = 0; i < 50; i++)
                {
                    setValues("PH", i * PARAM_UNIT_SIZE, 0, 0);
                    
                }
                for (int i = 0; i < 0x12; i++)
                {
                    setValues("PJ", i * PARAM_UNIT_SIZE, 0, 0);
                }
            }
        }

        /// <summary>
        /// paramIndex is the index of the instruction's first parameter (0, 2, 4, ...). It becomes
        /// the view's Name, from which Finalize and ParseResult derive the parameter names.
        /// </summary>
        private void setValues(String paramGroup, int paramIndex, int value1, int value2)
        {
            ListViewEx newLV = new ListViewEx();
            // The two-digit format is required: Finalize and ParseResult read the index from
            // characters 3-4 of this name.
            newLV.Name = paramGroup + "-" + paramIndex.ToString("D2");
            newLV.Tag = false;
            initializePage(newLV, value1, value2);
            instLvList.Add(newLV);
        }

        /// <summary>
        /// Runs after the build. It shows the first instruction, selects it in the left list,
        /// notifies the callback with LOADED, applies the current language, and then applies any
        /// read-only request made during the build.
        /// </summary>
        private void bkInitInstructions_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            instLvList[0].Size = contentPanel.ClientSize;
            instLvList[0].Columns[1].Width = contentPanel.ClientSize.Width - instLvList[0].Columns[0].Width - 6;
            titleLabel.Text = "MSC-01";
            contentPanel.Controls.Add(instLvList[0]);
            // The left list's Tag holds the selected index; the editors' change handlers use it to
            // flag the current instruction.
            InstructionListViewEx.Tag = 0;
            InstructionListViewEx.Items[0].BackColor = SystemColors.Highlight;

            if (_callbackFunc != null)
                _callbackFunc(MscResponse.LOADED, String.Empty);

            RefreshLanguage();

            // The flag is cleared before SetReadOnly so that the stored request is actually
            // applied this time.
            _isInContruction = false;

            SetReadOnly(_isReadOnly);
        }

        /// <summary>
        /// Selecting an instruction: the previous entry loses its highlight, and the chosen view
        /// replaces whatever the content panel held, resized to the panel.
        /// </summary>
        private void InstructionListViewEx_MouseClick(object sender, MouseEventArgs e)
        {
            // Clicks are ignored until all 68 views exist, because index i is used directly into
            // instLvList.
            if (instLvList.Count < NMC_INSTRUCTION_COUNT)
                return;

            ListViewHitTestInfo hit = InstructionListViewEx.HitTest(e.X, e.Y);
            int i = hit.Item.Index;

            // The previous index is taken from the Tag before it is overwritten below.
            if (InstructionListViewEx.Tag != null)
                InstructionListViewEx.Items[(int)InstructionListViewEx.Tag].BackColor = SystemColors.Window;
            InstructionListViewEx.Items[i].BackColor = SystemColors.Highlight;
            InstructionListViewEx.Tag = i;

            titleLabel.Text = String.Format("MSC-{0:00}", i + 1);
            // Only one instruction view is hosted at a time; the others are kept in instLvList.
            contentPanel.Controls.Clear();
            contentPanel.Controls.Add(instLvList[i]);
            contentPanel.Size = new Size(this.Width - InstructionListViewEx.Width - 1, this.Height - titlePanel.Height);
            instLvList[i].Width = contentPanel.ClientSize.Width - 1;
            instLvList[i].Columns[1].Width = instLvList[i].Width - instLvList[i].Columns[0].Width - 5;
        }

        /// <summary>
        /// Keeps the title and content panels filling the space right of the left list, and resizes
        /// the view currently shown.
        /// </summary>
        private void MSCPage5UserControl_SizeChanged(object sender, EventArgs e)
        {
            // Layout is skipped until the control has a parent.
            if (this.Parent == null)
                return;

            titlePanel.Width = this.Width - InstructionListViewEx.Width - 1;
            contentPanel.Size = new Size(this.Width - InstructionListViewEx.Width - 1, this.Height - titlePanel.Height);

            // The content panel may be empty before the build completes.
            if (contentPanel.Controls.Count != 0 && contentPanel.Controls[0] is ListViewEx)
            {
                ListViewEx pLV = contentPanel.Controls[0] as ListViewEx;
                pLV.Width = contentPanel.ClientSize.Width - 1;
                pLV.Columns[1].Width = pLV.Width - pLV.Columns[0].Width - 5;
            }
        }

        /// <summary>
        /// The callback receives LOADED after the build, and DONE or WRITE_FAIL from ParseResult.
        /// Each use checks for null except the ones in ParseResult.
        /// </summary>
        public void SetCallback(Action<MscResponse, String> callback)
        {
            this._callbackFunc = callback;
        }

        /// <summary>
        /// Re-reads every row label and re-applies fonts. The Refresh call on each editor makes the
        /// custom up-down controls rebuild their localized text.
        /// </summary>
        public void RefreshLanguage()
        {
            // Titles and list views use 12 pt in the control's font family, while items and
            // editors use the control's own font.
            Font titleFont = new Font(this.Font.Name, 12);

            titleLabel.Font = titleFont;
            contentPanel.Font = this.Font;

            for (int i = 0; i < instLvList.Count; i++)
            {
                ListViewEx lv = instLvList[i];

                lv.Font = titleFont;
                lv.Items[0].Text = PageManager.GetInst().GetMultiLanguageString("STRING_MSC_CMD_BIT_31_28");
                lv.Items[1].Text = PageManager.GetInst().GetMultiLanguageString("STRING_MSC_CMD_BIT_27_24");
                lv.Items[2].Text = PageManager.GetInst().GetMultiLanguageString("STRING_MSC_FUNCTION_DATA");
                lv.Items[3].Text = PageManager.GetInst().GetMultiLanguageString("STRING_MSC_CMD_BIT_23_16");
                lv.Items[4].Text = PageManager.GetInst().GetMultiLanguageString("STRING_MSC_CMD_BIT_15_12");
                lv.Items[5].Text = PageManager.GetInst().GetMultiLanguageString("STRING_MSC_CMD_BIT_11_08");
                lv.Items[6].Text = PageManager.GetInst().GetMultiLanguageString("STRING_MSC_CMD_BIT_07_04");
                lv.Items[7].Text = PageManager.GetInst().GetMultiLanguageString("STRING_MSC_CMD_BIT_03_00");

                foreach (ListViewItem lvi in lv.Items)
                    lvi.Font = this.Font;

                foreach (Control embeded in _embeddedControlLookup[lv])
                {
                    embeded.Font = this.Font;
                    embeded.Refresh();
                }
            }
        }
        
        /// <summary>
        /// Records the request and applies it to every editor once construction is over. Editable
        /// mode keeps the data value editor disabled wherever the function is 0.
        /// </summary>
        public void SetReadOnly(bool isReadOnly)
        {
            _isReadOnly = isReadOnly;

            // During the build the views are not all present yet; the completion handler calls
            // this again with the stored flag.
            if (_isInContruction)
                return;

            for (int i = 0; i < instLvList.Count; i++)
            {
                ListViewEx lvEx = instLvList[i];
                bool isRSVEnabled = true;

                // Relies on row order: the function editor (row 1) is visited before the data
                // value editor (row 2), so isRSVEnabled is already known when row 2 is reached.
                foreach (Control pControl in _embeddedControlLookup[lvEx])
                {
                    // A function of 0 only records that the data value editor must stay disabled.
                    // The function editor itself still falls through and is enabled or disabled
                    // normally.
                    if (pControl is FunctionNumericUpDown && (pControl as FunctionNumericUpDown).Value == 0)
                    {
                        isRSVEnabled = false;
                    }
                    else if (pControl is RotateSettingValue && !isReadOnly)
                    {
                        pControl.Enabled = isRSVEnabled;
                        continue;
                    }

                    // Read-only mode disables every editor, including the data value editor.
                    pControl.Enabled = !isReadOnly;
                }
            }
        }

        /// <summary>
        /// Disposes the designer components container, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the child controls, applies their layout from the resources, and wires the
        /// worker, click and size handlers; the size and positions are then recalculated in
        /// initializeInstructions.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MSCPage5UserControl));
            this.bkInitInstructions = new BackgroundWorker();
            this.contentPanel = new Panel();
            this.titlePanel = new Panel();
            this.titleLabel = new Label();
            this.InstructionListViewEx = new ListViewEx();
            this.columnHeader3 = new ColumnHeader();
            this.titlePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // bkInitInstructions
            // 
            this.bkInitInstructions.DoWork += new DoWorkEventHandler(this.bkInitInstructions_DoWork);
            this.bkInitInstructions.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.bkInitInstructions_RunWorkerCompleted);
            // 
            // contentPanel
            // 
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Name = "contentPanel";
            // 
            // titlePanel
            // 
            resources.ApplyResources(this.titlePanel, "titlePanel");
            this.titlePanel.BackColor = SystemColors.ActiveCaption;
            this.titlePanel.Controls.Add(this.titleLabel);
            this.titlePanel.Name = "titlePanel";
            // 
            // titleLabel
            // 
            resources.ApplyResources(this.titleLabel, "titleLabel");
            this.titleLabel.Name = "titleLabel";
            // 
            // InstructionListViewEx
            // 
            resources.ApplyResources(this.InstructionListViewEx, "InstructionListViewEx");
            this.InstructionListViewEx.Columns.AddRange(new ColumnHeader[] { this.columnHeader3 });
            this.InstructionListViewEx.FullRowSelect = true;
            this.InstructionListViewEx.GridLines = true;
            this.InstructionListViewEx.HeaderStyle = ColumnHeaderStyle.None;
            this.InstructionListViewEx.HideSelection = false;
            this.InstructionListViewEx.MultiSelect = false;
            this.InstructionListViewEx.Name = "InstructionListViewEx";
            this.InstructionListViewEx.UseCompatibleStateImageBehavior = false;
            this.InstructionListViewEx.View = View.Details;
            this.InstructionListViewEx.MouseClick += new MouseEventHandler(this.InstructionListViewEx_MouseClick);
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // MSCPage5UserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.titlePanel);
            this.Controls.Add(this.contentPanel);
            this.Controls.Add(this.InstructionListViewEx);
            this.Name = "MSCPage5UserControl";
            this.SizeChanged += new EventHandler(this.MSCPage5UserControl_SizeChanged);
            this.titlePanel.ResumeLayout(false);
            this.titlePanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
