/*
 * Shows one radio-button row per PG00 option inside a ListViewEx and maps the checked row to a
 * setting value through _valueLookupTable, whose keys are row indices and whose values are hex
 * option digits. Initialize builds the rows and selects the working value taken from the first
 * category's first value; Finalize compares the checked value with _previousValue and, on a
 * difference, records a "PG-00" change in that category. ParseResult reports DONE through the
 * callback set by SetCallback and removes the recorded change.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using static ServoAPI.app.models.DataStructure;
using ServoUI.app;
using ServoUI.Properties;
using ServoUI.Custom;

namespace ServoUI.app.views
{
    public partial class MSCPage1UserControl : UserControl, IMSCPage
    {
        /// <summary>
        /// Each member's value is its row index; the last three characters of its name fill the
        /// second column, e.g. PG00_102 shows "102", and "STRING_" plus the name is its language
        /// key.
        /// </summary>
        public enum PG00
        {   // Option = StingTable, Value = Message_Index
            PG00_000 = 0,
            PG00_001 = 1,
            PG00_002 = 2,
            PG00_012 = 3,
            PG00_102 = 4,
            PG00_112 = 5,
            PG00_003 = 6,
            PG00_013 = 7,
            PG00_103 = 8,
            PG00_113 = 9,
            PG00_004 = 10
        };

        private Action<MscResponse, String> _callback;

        /// <summary>
        /// Last loaded or recorded value; Finalize records a change only when the checked value
        /// differs from it.
        /// </summary>
        private int _previousValue = 0;

        // Key = Message_Index, Value = Setting value (option digits as hex)
        private Dictionary<int, int> _valueLookupTable = new Dictionary<int, int>()
        {
            {0,   0x000},  {1,   0x001},   {2,   0x002},   {3,   0x012},   {4,   0x102},   {5,   0x112},
            {6,   0x003},  {7,   0x013},   {8,   0x103},   {9,   0x113},   {10,  0x004}
        };

        public MSCPage1UserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reverse lookup against the hex table values, so 0x102 (258) selects row 4; returns false
        /// and leaves the selection unchanged when no entry matches.
        /// </summary>
        public bool SetSettingsValue(int value)
        {
            // e.g) value = 0, 1, 102
            foreach (var key in _valueLookupTable.Keys)
            {
                if (_valueLookupTable[key] == value)
                {
                    (listViewEx1.GetEmbeddedControl(0, key) as RadioButton).Checked = true;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the table value of the first checked row; with no row checked it returns 0, the
        /// same value as row 0.
        /// </summary>
        public int GetSettingsValue()
        {
            // select gropu and e.g) PG00_00, PG00_001, PG00_01
            for (int i = 0; i < listViewEx1.Items.Count; i++)
            {
                RadioButton radio = listViewEx1.GetEmbeddedControl(0, i) as RadioButton;
                if (radio.Checked)
                {
                    return _valueLookupTable[i];
                }
            }
            // error case
            return 0;
        }

        // ##1. Initialize components with working value
        public void Initialize(Object info)
        {
            // copy parameter
            if (info == null) return;
            var list = info as List<ParameterCategoryInfo>;
            var value = list[0].ParameterValueList;

            // initialize adds a new set of rows on each call.
            if (value != null) initialize(value[0]);
            else initialize(0);       //expecting valid list
        }

       
        // ##2. check Error , check Changed
        public bool Finalize(Object info)
        {
            // Always returns true, so this page never blocks a save; a changed value is stored as
            // a decimal string, e.g. row 4 gives "258".
            int newValue = GetSettingsValue();
            if (_previousValue != newValue)
            {
                _previousValue = newValue;
                var list = info as List<ParameterCategoryInfo>;
                list[0].ErrorInfo = MscResponse.EMPTY;
                list[0].ParameterChanged["PG-00"] = new ParameterCell("PG-00", newValue.ToString());
            }
            return true;
        }

        public void Refresh(Object parametersInfo)
        {
            var list = parametersInfo as List<ParameterCategoryInfo>;
            var value = list[0].ParameterValueList;

            // A null value list selects the row for 0; _previousValue is not updated here.
            SetSettingsValue((value != null) ? value[0] : 0);
        }

        public void ParseResult(Object info, String option)
        {
            var list = info as List<ParameterCategoryInfo>;

            // SetCallback must have run first, because _callback is invoked without a null check;
            // removing the key keeps the next save from resending it.
            if (list[0].ParameterChanged.ContainsKey("PG-00"))
            {
                _callback(MscResponse.DONE, ": " + option);
                list[0].ParameterChanged.Remove("PG-00");
            }
        }

        private void initialize(int value = 0)
        {
            _previousValue = value;
            foreach (int index in Enum.GetValues(typeof(PG00)))
            {
                string option = Enum.GetName(typeof(PG00), index);

                ListViewItem item = listViewEx1.Items.Add("");
                RadioButton radio = new RadioButton()
                {
                    Name = option,
                    // ID, need to be renewed for Language change
                    Tag = _valueLookupTable[index],
                };

                // The radio sits in column 0 of row index, which GetEmbeddedControl(0, row) relies
                // on elsewhere.
                listViewEx1.AddEmbeddedControl(radio, 0, index);

                item.SubItems.Add(option.Substring(5, 3));
                item.SubItems.Add(PageManager.GetInst().GetMultiLanguageString("STRING_" + option));
            }

            // Falls back to the first row when the value matches no table entry.
            if (!SetSettingsValue(value))
                (listViewEx1.GetEmbeddedControl(0, 0) as RadioButton).Checked = true;

            MSCPage1UserControl_Resize(null, null);
        }

        private void listViewEx1_SizeChanged(object sender, EventArgs e)
        {
            // depend on your RadioButton Size
            listViewEx1.Columns[0].Width = 15;
            listViewEx1.Columns[1].Width = 50;
            // Columns 0 and 1 stay fixed and column 2 takes the rest, e.g. a client width of 515
            // leaves 450.
            listViewEx1.Columns[2].Width = (listViewEx1.ClientSize.Width - 15 - 50);
        }

        private void listViewEx1_MouseClick(object sender, MouseEventArgs e)
        {
            ListViewHitTestInfo hit = listViewEx1.HitTest(e.X, e.Y);
            if (hit.Item == null)
                return;
            int idx = hit.Item.Index;

            // depends on EmbeddedControl index
            RadioButton radio = listViewEx1.GetEmbeddedControl(0, idx) as RadioButton;
            // A click anywhere on a row checks that row's radio, not only a click on the radio
            // itself.
            radio.Checked = true;
        }
        
        private void MSCPage1UserControl_Resize(object sender, EventArgs e)
        {
            
        }

        public void SetCallback(Action<MscResponse, String> callback)
        {
            _callback = callback;
        }

        public void RefreshLanguage()
        {
            foreach (int index in Enum.GetValues(typeof(PG00)))
            {
                String option = Enum.GetName(typeof(PG00), index);
                // Relies on each row index equalling its PG00 value, as built in initialize.
                listViewEx1.Items[index].SubItems[2].Text = PageManager.GetInst().GetMultiLanguageString("STRING_" + option);
            }
        }

        public void SetReadOnly(bool isReadOnly)
        {
            // Disabling the whole list blocks both radio clicks and row clicks.
            listViewEx1.Enabled = !isReadOnly;
        }
    }
}
