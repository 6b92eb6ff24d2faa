/*
 * Imports servo data tables and writes them to the database. The user picks files on an
 * ImportFilePathSelection page, whose event runs parseFile; a shared ParameterParser is given
 * ShowListView as a callback, and each call adds one record to a tab page, starting a new page
 * when the record's group or type changes. The pages are kept in m_dictTabPage by import type and
 * in m_dictParametersTabPage by parameter group. The button handlers clear the matching data
 * through ServiceAPI, rebuild DataTables from the pages' ListViews and write them with
 * DBE_AddNewDBData. createGroupDB must run before createParametersDB, because it fills
 * m_dictGroupId; _isISA8 is read both while parsing and while writing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace ServoUI.app.views
{
    public partial class ImportForm : BaseForm
    {
        /// <summary>
        /// Path given to the constructor; it is read only by startParseFile.
        /// </summary>
        private string _filePath;
        /// <summary>
        /// Key of the page ShowListView is filling: a parameter group name for Parameters records,
        /// the enum name for other types. It stays empty until the first page is created.
        /// </summary>
        private string _currentPageId = string.Empty;
        private ImportTabPage _currentPage;

        /// <summary>
        /// Holds the chosen path for each import type in m_dictImportPath and raises
        /// FilePathCallbackEvent to start parsing.
        /// </summary>
        private ImportFilePathSelection m_selectionPage;

        /// <summary>
        /// Built with a null path, because parseFile passes each file's path to the individual
        /// Parse calls.
        /// </summary>
        private ParameterParser m_parser;

        // Imported Table's TabPage.
        private Dictionary<ImportType, TabPage> m_dictTabPage;
        /// <summary>
        /// One page per parameter group, keyed by group name. Each group's records must arrive
        /// together: if a group came back after another group, a second page would be made and Add
        /// would throw.
        /// </summary>
        private Dictionary<string, TabPage> m_dictParametersTabPage;

        /// <summary>
        /// Group code mapped to its 1-based category_id, rebuilt by createGroupDB and looked up per
        /// parameter in createParametersDB.
        /// </summary>
        private Dictionary<string, int> m_dictGroupId;
        /// <summary>
        /// Maps the same 1-based count to the text of column 1 of the Groups list.
        /// </summary>
        private Dictionary<int, string> m_dictGroupAddress;

        /// <summary>
        /// Mirrors ProductCheckBox. Parse calls read it when they run, so it must be set before a
        /// file is imported.
        /// </summary>
        private bool _isISA8 = false;
        
        /// <summary>
        /// Every button and the tab control start hidden; parseFile reveals them per imported type,
        /// and ShowListView reveals btnAllParameters.
        /// </summary>
        public ImportForm(Form parent, string i_filePath)
            : base(parent, PageType.IMPORT)
        {
            InitializeComponent();
            _filePath = i_filePath;

            importTabCtrl.Visible = false;
            btnAllParameters.Visible = false;
            btnParameters.Visible = false;
            btnMonitor.Visible = false;
            btnAlarm.Visible = false;
            btnDI.Visible = false;
            btnDO.Visible = false;
            btnParametersMask.Visible = false;

            m_selectionPage = new ImportFilePathSelection();
            m_selectionPage.Location = new Point(0, 0);
            Controls.Add(m_selectionPage);

            // Each file the selection page reports is parsed at once into tab pages.
            m_selectionPage.FilePathCallbackEvent += parseFile;

            m_parser = new ParameterParser(null, ShowListView);
            m_dictTabPage = new Dictionary<ImportType, TabPage>();
            m_dictParametersTabPage = new Dictionary<string, TabPage>();


        }

        /// <summary>
        /// Reads the path for the given type from the selection page; the indexer throws if no path
        /// was stored for that type. Groups gets no button of its own because group rows are
        /// written as part of the Parameters export.
        /// </summary>
        private void parseFile(ImportType type)
        {
            importTabCtrl.Visible = true;
            string path = m_selectionPage.m_dictImportPath[type];
            
            switch(type)
            {
                case ImportType.Parameters :
                    btnParameters.Visible = true;
                    m_parser.ParseParameter(path, _isISA8);
                    break;

                case ImportType.Groups :
                    m_parser.ParseGroup(path);
                    break;

                case ImportType.Alarm :
                    btnAlarm.Visible = true;
                    m_parser.ParseAlarm(path, _isISA8);
                    break; 

                case ImportType.DI:
                    btnDI.Visible = true;
                    m_parser.ParseDI(path);
                    break;

                case ImportType.DO:
                    btnDO.Visible = true;
                    m_parser.ParseDO(path);
                    break;

                case ImportType.Monitor:
                    btnMonitor.Visible = true;
                    m_parser.ParseMonitor(path);
                    break;

                case ImportType.ParametersMask:
                    btnParametersMask.Visible = true;
                    m_parser.ParseParametersMask(path);
                    break;
            }
        }

        public void startParseFile()
        {
            SuspendLayout();

            ParameterParser parser = new ParameterParser(_filePath, ShowListView);

            try
            {
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            ResumeLayout(false);
        }

        /// <summary>
        /// Adds one parsed record to the current page and creates a new page when the record
        /// belongs elsewhere. The returned value is always true.
        /// </summary>
        private bool ShowListView(ImportType type, object parameterInfo)
        {
            string name = Enum.GetName(typeof(ImportType), type);

            // Parameters records get one page per group. For example, records of groups P0, P0 and
            // P1 give page P0 with TabIndex 0 and page P1 with TabIndex 1.
            if (type == ImportType.Parameters)
            {
                ParametersInfo info = parameterInfo as ParametersInfo;
                if (_currentPageId == string.Empty || _currentPageId != info.group)
                {
                    int idx = 0;
                    // Pages are numbered one past the previous page, whatever its type, so indices
                    // run in creation order.
                    if (_currentPageId != string.Empty) idx = _currentPage.TabIndex + 1;

                    // Sized 3 pixels smaller than the client area, matching ImportForm_Resize.
                    _currentPage = new ImportTabPage(info.group, new Size(ClientSize.Width - 3, ClientSize.Height - 3), ImportType.Parameters, _isISA8);
                    _currentPage.TabIndex = idx;
                    _currentPageId = info.group;
                    importTabCtrl.Controls.Add(_currentPage);
                    m_dictParametersTabPage.Add(_currentPageId, _currentPage);

                    // is the Parameters TabPage added to the store?
                    if (!m_dictTabPage.ContainsKey(ImportType.Parameters))
                    {
                        m_dictTabPage.Add(ImportType.Parameters, _currentPage);
                    }
                }
            }
            else
            {
                // A non-parameter type gets a single page named after its enum value. Importing
                // the same type again after another page would call Add with an existing key and
                // throw.
                if (_currentPageId != name)
                {
                    int idx = 0;
                    if (_currentPageId != string.Empty) idx = _currentPage.TabIndex + 1;

                    _currentPage = new ImportTabPage(name, new Size(ClientSize.Width - 3, ClientSize.Height - 3), type, false);
                    _currentPage.TabIndex = idx;
                    _currentPageId = name;
                    importTabCtrl.Controls.Add(_currentPage);
                    m_dictTabPage.Add(type, _currentPage);
                }
            }

            _currentPage.AddItem(parameterInfo);

            //check all imported
            if (m_dictTabPage.Keys.Count >= 5 && m_dictTabPage.ContainsKey(ImportType.Groups)) btnAllParameters.Visible = true;

            return true;
        }

        private void ImportForm_Resize(object sender, EventArgs e)
        {
            // Keeps the tab control filling the client area, less 3 pixels, after each resize.
            importTabCtrl.Size = new Size(ClientSize.Width - 3, ClientSize.Height - 3);
        }

        /// <summary>
        /// Writes the Groups page as group rows. Each list item supplies the code (column 0), an
        /// address (column 1) and three texts (columns 2 to 4). category_id is the 1-based position
        /// in the list, so the third group gets 3.
        /// </summary>
        private void createGroupDB()
        {


            // Recreated on every call, so a second export starts numbering again from 1. A
            // duplicate group code makes Add throw.
            m_dictGroupId = new Dictionary<string,int>();
            m_dictGroupAddress = new Dictionary<int, string>();
            // The table fetched with id 4 supplies the row schema; the three text columns are
            // added to it because the schema does not carry them.
            DataTable table = ServiceAPI.GetInst().DBE_getTableData(4);
            table.Columns.Add("1033");
            table.Columns.Add("1028");
            table.Columns.Add("2052");

            // Throws if no Groups page exists; both callers reach this only once a Groups page is
            // present.
            ListView listView = ((m_dictTabPage[ImportType.Groups]) as ImportTabPage).ImportListView;

            int count = 0;

            foreach (ListViewItem item in listView.Items)
            {
                count++;
                DataRow row = table.NewRow();
                row["group"] = item.SubItems[0].Text;
                row["category_id"] = count;
                row["reserved"] = 0;
                row["1033"] = item.SubItems[2].Text;
                row["1028"] = item.SubItems[3].Text;
                row["2052"] = item.SubItems[4].Text;

                m_dictGroupId.Add(row["group"].ToString(), count);
                m_dictGroupAddress.Add(count, item.SubItems[1].Text);

                table.Rows.Add(row);
            }

            ServiceAPI.GetInst().DBE_AddNewDBData(3, table);
        }

        /// <summary>
        /// Writes every parameter group page, plus their option, product and mask rows. object_id
        /// numbers parameters from 1 across all groups and links the parameter, option, product and
        /// mask rows.
        /// </summary>
        private void createParametersDB()
        {
            DataTable tmpSchema = ServiceAPI.GetInst().DBE_getTableData(6);

            // product_id, parameter_id, reserved
            DataTable pcRange = ServiceAPI.GetInst().DBE_getTableData(7);

            // option_value, default_value
            DataTable pcOption = ServiceAPI.GetInst().DBE_getTableData(9);

            // mask_id, ref_parameter_id, mask_value
            DataTable pmTable = ServiceAPI.GetInst().DBE_getTableData(14);

            // mask_option_id, ref_mask_id, option_value
            DataTable pmoTable = ServiceAPI.GetInst().DBE_getTableData(15);

            // The mask list is optional. When present it is walked with the single cursor
            // mask_idx, in step with the parameters, so its entries must follow the same order as
            // the parameters.
            ListView mask = null;
            Int32 mask_idx = 0;
            if (m_dictTabPage.ContainsKey(ImportType.ParametersMask))
            {
                mask = ((m_dictTabPage[ImportType.ParametersMask]) as ImportTabPage).ImportListView;
            }

            // A fresh all-string table built from the column names of the table with id 6, plus
            // the three text columns and object_id.
            DataTable table = new DataTable();
            foreach (DataColumn item in tmpSchema.Columns)
            {
                table.Columns.Add(item.ColumnName, typeof(string));
            }

            table.Columns.Add("1033", typeof(string));
            table.Columns.Add("1028", typeof(string));
            table.Columns.Add("2052", typeof(string));

            table.Columns.Add("object_id", typeof(int));

            // The fetched tables keep only their schemas: rows are cleared and the extra columns
            // added before filling.
            pcRange.Rows.Clear();
            pcRange.Columns.Add("1033", typeof(string));
            pcRange.Columns.Add("1028", typeof(string));
            pcRange.Columns.Add("2052", typeof(string));

            pcOption.Rows.Clear();
            pcOption.Columns.Add("1033", typeof(string));
            pcOption.Columns.Add("1028", typeof(string));
            pcOption.Columns.Add("2052", typeof(string));

            pmTable.Rows.Clear();
            pmTable.Columns.Add("1033", typeof(string));
            pmTable.Columns.Add("1028", typeof(string));
            pmTable.Columns.Add("2052", typeof(string));
            pmTable.Columns.Add("mask_id", typeof(int));

            pmoTable.Rows.Clear();
            pmoTable.Columns.Add("1033", typeof(string));
            pmoTable.Columns.Add("1028", typeof(string));
            pmoTable.Columns.Add("2052", typeof(string));
            pmoTable.Columns.Add("mask_option_id", typeof(int));

            int object_id = 0;
            int mask_id = 0;
            int mask_option_id = 0;

            if (m_dictParametersTabPage.Count > 0)
            {
                Cursor.Current = Cursors.WaitCursor;
                foreach (Control cpgTabPage in m_dictParametersTabPage.Values)
                {
                    // Takes the page's first control as its list; if that is not a ListView, the
                    // group adds no rows, but the writes below still run.
                    ListView importListView = (((cpgTabPage as ImportTabPage)).Controls[0] as ListView);

                    if (importListView != null)
                    {
                        foreach (ListViewItem item in importListView.Items)
                        {
                            object_id++;

                            // Parameter code is group name, separator and item code, e.g. group P0
                            // and item 01 give P0-01, or P0.01 when _isISA8 is set.
                            string param_code_separ = _isISA8 ? "." : "-";
                            string param_code = cpgTabPage.Text + param_code_separ + item.SubItems[0].Text;

                            string path = string.Empty;
                            string path2 = string.Empty;
                            string path3 = string.Empty;

                            // A mask header matches when its column 0 equals this code. Its texts
                            // (columns 3 to 5) become this parameter's option texts. With no match
                            // the cursor does not move and the texts stay empty.
                            if (mask != null && mask_idx < mask.Items.Count && param_code.Equals(mask.Items[mask_idx].SubItems[0].Text))
                            {
                                path = mask.Items[mask_idx].SubItems[3].Text;
                                path2 = mask.Items[mask_idx].SubItems[4].Text;
                                path3 = mask.Items[mask_idx].SubItems[5].Text;

                                mask_idx++;

                                // Rows after the header with an empty column 0 are masks of this
                                // parameter, with the value in column 1. For example, rows ("",1),
                                // ("","",x), ("","",y), ("",2) give masks 1 and 2, and options x
                                // and y under mask 1.
                                while (mask_idx < mask.Items.Count && mask.Items[mask_idx].SubItems[0].Text.Equals(string.Empty))
                                {
                                    DataRow pmRow = pmTable.NewRow();
                                    pmRow["mask_id"] = ++mask_id;
                                    pmRow["ref_parameter_id"] = object_id;
                                    pmRow["mask_value"] = mask.Items[mask_idx].SubItems[1].Text;
                                    pmRow["1033"] = mask.Items[mask_idx].SubItems[3].Text;
                                    pmRow["1028"] = mask.Items[mask_idx].SubItems[4].Text;
                                    pmRow["2052"] = mask.Items[mask_idx].SubItems[5].Text;

                                    pmTable.Rows.Add(pmRow);

                                    mask_idx++;

                                    // Rows with both column 0 and column 1 empty are options of
                                    // the mask just added, so they refer to the current mask_id.
                                    while (mask_idx < mask.Items.Count && mask.Items[mask_idx].SubItems[0].Text.Equals(string.Empty) && mask.Items[mask_idx].SubItems[1].Text.Equals(string.Empty))
                                    {
                                        DataRow pmoRow = pmoTable.NewRow();
                                        pmoRow["mask_option_id"] = ++mask_option_id;
                                        pmoRow["ref_mask_id"] = mask_id;
                                        pmoRow["option_value"] = mask.Items[mask_idx].SubItems[2].Text;
                                        pmoRow["1033"] = mask.Items[mask_idx].SubItems[3].Text;
                                        pmoRow["1028"] = mask.Items[mask_idx].SubItems[4].Text;
                                        pmoRow["2052"] = mask.Items[mask_idx].SubItems[5].Text;

                                        pmoTable.Rows.Add(pmoRow);

                                        mask_idx++;
                                    }
                                }
                            }

                            DataRow row = table.NewRow();
                            // Throws if the tab's Text is not a group code that createGroupDB
                            // stored, so that method must have run first for the same data.
                            row["parameter_group_id"] = m_dictGroupId[cpgTabPage.Text];
                            row["parameter_group_code"] = param_code;
                            row["mode"] = item.SubItems[2].Text;
                            row["abbr_name"] = item.SubItems[3].Text;
                            row["1033"] = item.SubItems[4].Text;
                            row["1028"] = item.SubItems[5].Text;
                            row["2052"] = item.SubItems[6].Text;
                            row["addr_mapped"] = item.SubItems[7].Text;
                            row["unit_convert"] = item.SubItems[8].Text;
                            row["unit"] = item.SubItems[9].Text;
                            // Item columns: 1 reserved, 2 mode, 3 abbreviation, 4 to 6 texts, 7
                            // address, 8 unit conversion, 9 unit, 10 and 11 option and default
                            // values, 12 category.
                            row["category_id"] = item.SubItems[12].Text;
                            row["object_id"] = object_id;

                            table.Rows.Add(row);

                            DataRow prRow = pcOption.NewRow();
                            prRow["product_parameter_id"] = object_id.ToString();
                            prRow["option_value"] = item.SubItems[10].Text;
                            prRow["default_value"] = item.SubItems[11].Text;
                            prRow["1033"] = path;
                            prRow["1028"] = path2;
                            prRow["2052"] = path3;

                            pcOption.Rows.Add(prRow);

                            DataRow ppRow = pcRange.NewRow();
                            // Every parameter is linked to product id 1.
                            ppRow["product_id"] = 1;
                            ppRow["parameter_id"] = object_id;
                            ppRow["reserved"] = item.SubItems[1].Text;

                            pcRange.Rows.Add(ppRow);
                        }
                    }

                    Console.WriteLine("Adding " + cpgTabPage.Text);
                    // Parameter, option and product rows are written and cleared after each group
                    // page, so the tables hold one group at a time.
                    ServiceAPI.GetInst().DBE_AddNewDBData(1, table);
                    table.Rows.Clear();

                    // Lets the UI handle pending messages between writes; the wait cursor is set
                    // again afterwards, since message processing can reset Cursor.Current.
                    Application.DoEvents();
                    Cursor.Current = Cursors.WaitCursor;

                    Console.WriteLine("Adding parameter_option");
                    ServiceAPI.GetInst().DBE_AddNewDBData(5, pcOption);
                    pcOption.Clear();

                    Application.DoEvents();
                    Cursor.Current = Cursors.WaitCursor;

                    Console.WriteLine("Adding procut_parameter");
                    ServiceAPI.GetInst().DBE_AddNewDBData(4, pcRange);
                    pcRange.Clear();

                    Application.DoEvents();
                }

                // Mask and mask-option rows build up across all groups and are written once at the
                // end. With no parameter pages, nothing is written at all.
                Console.WriteLine("Adding parameters_mask");
                ServiceAPI.GetInst().DBE_AddNewDBData(10, pmTable);
                pmTable.Clear();

                Console.WriteLine("Adding parameters_mask_options");
                ServiceAPI.GetInst().DBE_AddNewDBData(11, pmoTable);
                pmoTable.Clear();

                Console.WriteLine("DONE");
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Writes the Monitor page. Column 0 is skipped and columns 1 to 10 map in order, using
        /// colIdx as a running index.
        /// </summary>
        private void createMonitorParametersDB()
        {
            if (!m_dictTabPage.ContainsKey(ImportType.Monitor))
            {
                MessageBox.Show("No Monitor table imported");
                return;
            }

            DataTable table2 = ServiceAPI.GetInst().DBE_getTableData(13);
            table2.Columns.Add("1033");
            table2.Columns.Add("1028");
            table2.Columns.Add("2052");

            ListView monitorListView = ((m_dictTabPage[ImportType.Monitor]) as ImportTabPage).ImportListView;

            foreach (ListViewItem item in monitorListView.Items)
            {

                Int32 colIdx = 1;

                DataRow row = table2.NewRow();
                // Convert.ToInt32 throws FormatException if this text is not an integer, which
                // stops the export partway.
                row["reserved"] = Convert.ToInt32(item.SubItems[colIdx++].Text);
                row["addr_mapped"] = item.SubItems[colIdx++].Text;
                row["param_code"] = item.SubItems[colIdx++].Text;
                row["brief"] = item.SubItems[colIdx++].Text;
                row["unit_convert"] = item.SubItems[colIdx++].Text;
                row["unit"] = item.SubItems[colIdx++].Text;
                row["option_value"] = item.SubItems[colIdx++].Text;
                row["1033"] = item.SubItems[colIdx++].Text;
                row["1028"] = item.SubItems[colIdx++].Text;
                row["2052"] = item.SubItems[colIdx++].Text;

                table2.Rows.Add(row);
            }

            ServiceAPI.GetInst().DBE_AddNewDBData(6, table2);
        }

        /// <summary>
        /// Writes the Alarm page: code, an integer reserved value, abbreviation and the texts in
        /// columns 4 to 6.
        /// </summary>
        private void createAlarmDB()
        {
            if (!m_dictTabPage.ContainsKey(ImportType.Alarm))
            {
                MessageBox.Show("No Alarm table imported");
                return;
            }

            DataTable table3 = ServiceAPI.GetInst().DBE_getTableData(10);
            table3.Columns.Add("1033");
            table3.Columns.Add("1028");
            table3.Columns.Add("2052");

            ListView AlarmListView = ((m_dictTabPage[ImportType.Alarm]) as ImportTabPage).ImportListView;

            foreach (ListViewItem item in AlarmListView.Items)
            {
                DataRow row = table3.NewRow();
                row["alarm_code"] = item.SubItems[0].Text;
                row["reserved"] = Convert.ToInt32(item.SubItems[1].Text);
                row["alarm_abbr"] = item.SubItems[2].Text;
                // Priority is set only for ISA-8; otherwise column 3 is skipped and the field
                // keeps the new row's default.
                if (_isISA8) row["priority"] = item.SubItems[3].Text;
                row["1033"] = item.SubItems[4].Text;
                row["1028"] = item.SubItems[5].Text;
                row["2052"] = item.SubItems[6].Text;
                table3.Rows.Add(row);
            }

            ServiceAPI.GetInst().DBE_AddNewDBData(7, table3);
        }

        /// <summary>
        /// Writes the DI page: abbreviation, code and three texts in columns 0 to 4.
        /// </summary>
        private void createDigitalInputDB()
        {
            if (!m_dictTabPage.ContainsKey(ImportType.DI))
            {
                MessageBox.Show("No DI table imported");
                return;
            }

            DataTable table4 = ServiceAPI.GetInst().DBE_getTableData(11);
            table4.Columns.Add("1033");
            table4.Columns.Add("1028");
            table4.Columns.Add("2052");

            ListView digitalListView = ((m_dictTabPage[ImportType.DI]) as ImportTabPage).ImportListView;

            foreach (ListViewItem item in digitalListView.Items)
            {
                DataRow row = table4.NewRow();
                row["abbr"] = item.SubItems[0].Text;
                row["code"] = item.SubItems[1].Text;
                row["1033"] = item.SubItems[2].Text;
                row["1028"] = item.SubItems[3].Text;
                row["2052"] = item.SubItems[4].Text;
                table4.Rows.Add(row);
            }

            ServiceAPI.GetInst().DBE_AddNewDBData(8, table4);
        }

        /// <summary>
        /// Writes the DO page with the same column layout as DI.
        /// </summary>
        private void createDigitalOutputDB()
        {
            if (!m_dictTabPage.ContainsKey(ImportType.DO))
            {
                MessageBox.Show("No DO table imported");
                return;
            }

            DataTable table5 = ServiceAPI.GetInst().DBE_getTableData(12);
            table5.Columns.Add("1033");
            table5.Columns.Add("1028");
            table5.Columns.Add("2052");

            ListView outputListView = ((m_dictTabPage[ImportType.DO]) as ImportTabPage).ImportListView;

            foreach (ListViewItem item in outputListView.Items)
            {
                DataRow row = table5.NewRow();
                row["abbr"] = item.SubItems[0].Text;
                row["code"] = item.SubItems[1].Text;
                row["1033"] = item.SubItems[2].Text;
                row["1028"] = item.SubItems[3].Text;
                row["2052"] = item.SubItems[4].Text;
                table5.Rows.Add(row);
            }

            ServiceAPI.GetInst().DBE_AddNewDBData(9, table5);
        }

        /// <summary>
        /// Groups must be present, because parameter rows look up their group ids. Existing
        /// parameter data is cleared, then groups are written before parameters so m_dictGroupId is
        /// filled.
        /// </summary>
        private void createParametersDBbutton_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            if (!m_dictTabPage.ContainsKey(ImportType.Groups))
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show("No Groups table imported");
                return;
            }

            ServiceAPI.GetInst().clearParametersRelatedData();
            createGroupDB();
            createParametersDB();

            Cursor.Current = Cursors.Default;
        }

        private void btnMonitor_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            // The clear runs before createMonitorParametersDB checks for a Monitor page, so stored
            // monitor data is cleared even when that check fails.
            ServiceAPI.GetInst().clearMonitorRelatedData();
            createMonitorParametersDB();

            Cursor.Current = Cursors.Default;
        }

        private void btnAlarm_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            ServiceAPI.GetInst().clearAlarmRelatedData();
            createAlarmDB();

            Cursor.Current = Cursors.Default;
        }

        private void btnDI_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            ServiceAPI.GetInst().clearDigitalInputRelatedData();
            createDigitalInputDB();

            Cursor.Current = Cursors.Default;
        }

        private void btnDO_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            ServiceAPI.GetInst().clearDigitalOutputRelatedData();
            createDigitalOutputDB();

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Clears all related data, then exports each type in turn. A missing type shows its own
        /// message and the rest still run. The button appears only once a Groups page exists, so
        /// createGroupDB has its page.
        /// </summary>
        private void btnAllParameters_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            ServiceAPI.GetInst().clearAllParametersRelatedData();

            Console.WriteLine("Create Parameters");
            createGroupDB();
            createParametersDB();

            Console.WriteLine("Create Monitor Parameters");
            createMonitorParametersDB();

            Console.WriteLine("Create Alarm Parameters");
            createAlarmDB();

            Console.WriteLine("Create DI Parameters");
            createDigitalInputDB();

            Console.WriteLine("Create DO Parameters");
            createDigitalOutputDB();

            Console.WriteLine("All Done!");

            Cursor.Current = Cursors.Default;
        }

        private void btnParametersMask_Click(object sender, EventArgs e)
        {

        }

        private void ProductCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Later imports and exports read this value; pages already parsed keep the mode they
            // were parsed with.
            _isISA8 = ProductCheckBox.Checked;
        }
    }
}
