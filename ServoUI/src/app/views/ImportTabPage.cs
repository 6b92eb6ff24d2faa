using System;
using System.Drawing;
using System.Windows.Forms;

namespace ServoUI.app.views
{
    /// <summary>
    /// One tab of the import window: a details ListView with the rows parsed from one file kind
    /// (for parameters, one tab per group). ImportForm reads the rows back by sub-item index when
    /// it writes the database, so the column order of each kind below is fixed by those reads.
    /// </summary>
    public class ImportTabPage : TabPage
    {
        private ListView m_listView;
        private ImportType m_type;
        private bool m_isISA8;

        /// <summary>
        /// Column titles per kind, in the sub-item order ImportForm reads: LanguagePack keys, and
        /// the language ids of the description columns as they are.
        /// </summary>
        private static string[] parameterColumns = { "STRING_IMPORT_NO", "STRING_IMPORT_RESERVED", "STRING_IMPORT_MODE", "STRING_OVERVIEW_ABBR", "1033", "1028", "2052", "STRING_MONITOR_ADDRESS", "STRING_IMPORT_UNIT_CONVERT", "STRING_OVERVIEW_UNIT", "STRING_IMPORT_RANGE", "STRING_OVERVIEW_DEFAULT", "STRING_IMPORT_CATEGORY" };
        private static string[] groupColumns = { "STRING_OVERVIEW_GROUP", "STRING_MONITOR_ADDRESS", "1033", "1028", "2052" };
        private static string[] alarmColumns = { "STRING_IMPORT_CODE", "STRING_IMPORT_RESERVED", "STRING_IMPORT_DO_INDICATION", "STRING_IMPORT_PRIORITY", "1033", "1028", "2052" };
        private static string[] digitalIOColumns = { "STRING_OVERVIEW_ABBR", "STRING_IMPORT_CODE", "1033", "1028", "2052" };
        private static string[] monitorColumns = { "STRING_IMPORT_NAME", "STRING_IMPORT_RESERVED", "STRING_MONITOR_ADDRESS", "STRING_IMPORT_CODE", "STRING_IMPORT_BRIEF", "STRING_IMPORT_UNIT_CONVERT", "STRING_OVERVIEW_UNIT", "STRING_IMPORT_RANGE", "1033", "1028", "2052" };
        private static string[] maskColumns = { "STRING_OVERVIEW_PARAMETER", "STRING_IMPORT_MASK", "STRING_IMPORT_OPTION", "1033", "1028", "2052" };

        public ListView ImportListView
        {
            get { return m_listView; }
        }

        /// <summary>
        /// The ListView is the first control of the page; ImportForm reaches it as Controls[0] too.
        /// isISA8 selects the three-digit item numbers of the "Px.nnn" codes.
        /// </summary>
        public ImportTabPage(string name, Size size, ImportType type, bool isISA8)
        {
            Name = name;
            Text = name;
            Size = size;
            m_type = type;
            m_isISA8 = isISA8;

            m_listView = new ListView();
            m_listView.Name = "importListView";
            m_listView.View = View.Details;
            m_listView.FullRowSelect = true;
            m_listView.GridLines = true;
            m_listView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            m_listView.Dock = DockStyle.Fill;

            foreach (string column in getColumns(type))
            {
                m_listView.Columns.Add(column, LanguagePack.ResourceManager.GetString(column) ?? column, 80);
            }

            Controls.Add(m_listView);
        }

        private static string[] getColumns(ImportType type)
        {
            switch (type)
            {
                case ImportType.Parameters: return parameterColumns;
                case ImportType.Groups: return groupColumns;
                case ImportType.Alarm: return alarmColumns;
                case ImportType.DI:
                case ImportType.DO: return digitalIOColumns;
                case ImportType.Monitor: return monitorColumns;
                case ImportType.ParametersMask: return maskColumns;
                default: return new string[] { "STRING_IMPORT_NAME", "1033", "1028", "2052" };
            }
        }

        /// <summary>
        /// Adds the rows of one parsed record. The parser reuses its record object for the next
        /// row, so every value is copied into the ListView here. A mask becomes several rows: the
        /// mask row with the parameter code, one row per mask value with the first column empty,
        /// and below each of these one row per option with the first two columns empty.
        /// </summary>
        public void AddItem(object info)
        {
            ImportInfo importInfo = info as ImportInfo;
            if (importInfo == null)
                return;

            m_listView.BeginUpdate();
            switch (m_type)
            {
                case ImportType.Parameters:
                    {
                        ParametersInfo item = info as ParametersInfo;
                        string itemNo = m_isISA8 ? item.itemNo.ToString("D3") : item.itemNo.ToString("D2");
                        addRow(itemNo, item.isReserved ? "1" : "0", item.mode, item.abbrString,
                            item.description_1033, item.description_1028, item.description_2052,
                            "0x" + item.addr.ToString("X4"), item.unit_convert, item.unit,
                            item.isReserved ? string.Empty : item.valueRange, item.valueDefault, item.category);
                    }
                    break;
                case ImportType.Groups:
                    {
                        ParameterGroupInfo item = info as ParameterGroupInfo;
                        addRow(item.name, item.address, item.description_1033, item.description_1028, item.description_2052);
                    }
                    break;
                case ImportType.Alarm:
                    {
                        AlarmInfo item = info as AlarmInfo;
                        addRow(item.name, item.reserved.ToString(), item.indicationDO, item.priority,
                            item.description_1033, item.description_1028, item.description_2052);
                    }
                    break;
                case ImportType.DI:
                    {
                        DigitalInputInfo item = info as DigitalInputInfo;
                        addRow(item.name, item.diCode, item.description_1033, item.description_1028, item.description_2052);
                    }
                    break;
                case ImportType.DO:
                    {
                        DigitalOutputInfo item = info as DigitalOutputInfo;
                        addRow(item.name, item.doCode, item.description_1033, item.description_1028, item.description_2052);
                    }
                    break;
                case ImportType.Monitor:
                    {
                        MonitorInfo item = info as MonitorInfo;
                        addRow(item.name, item.reserved, item.address, item.abbr, item.brief, item.unitConvert,
                            item.unit, item.range, item.description_1033, item.description_1028, item.description_2052);
                    }
                    break;
                case ImportType.ParametersMask:
                    {
                        ParametersMask item = info as ParametersMask;
                        addRow(item.name, string.Empty, string.Empty, item.description_1033, item.description_1028, item.description_2052);
                        foreach (ParametersMaskDesc desc in item.ListMaskDesc)
                        {
                            addRow(string.Empty, desc.name, string.Empty, desc.description_1033, desc.description_1028, desc.description_2052);
                            foreach (ParametersMaskItemDesc option in desc.ListItemDesc)
                            {
                                addRow(string.Empty, string.Empty, option.name, option.description_1033, option.description_1028, option.description_2052);
                            }
                        }
                    }
                    break;
                default:
                    addRow(importInfo.name, importInfo.description_1033, importInfo.description_1028, importInfo.description_2052);
                    break;
            }
            m_listView.EndUpdate();
        }

        /// <summary>
        /// Null fields become empty text, so every row has one sub-item per column.
        /// </summary>
        private void addRow(params string[] values)
        {
            ListViewItem row = new ListViewItem(values[0] ?? string.Empty);
            for (int i = 1; i < values.Length; i++)
            {
                row.SubItems.Add(values[i] ?? string.Empty);
            }
            m_listView.Items.Add(row);
        }
    }
}
