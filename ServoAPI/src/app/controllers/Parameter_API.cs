/*
 * Connects the UI layer to the servo drive. It looks up register addresses and metadata in
 * DeviceInfoDatabase by parameter name, turns the four hex digits after each address string's
 * two-character prefix into an integer, and sends reads and writes through the shared
 * ServoCommunication instance's issueIOCommand. GetParameter is the main read entry point: it
 * dispatches to helpers that fill the cached ParameterMonitor and ParameterAlarm fields and wraps
 * them in a ParameterTable. Digital I/O methods decode per-channel function words and packed
 * status bits, and encode the reverse when writing. Motion, tuning and eCam methods build command
 * words or byte transfers split into chunks. InitColumn must be called before any path that builds
 * tables from ColumnName.
 */
using System;
using System.Collections.Generic;
using System.Data;

using ServoAPI.app.models;
using static ServoAPI.app.models.DataStructure;

namespace ServoAPI.app.controllers
{
    /// <summary>
    /// Holds per-instance caches (ParameterMonitor, ParameterAlarm, ColumnName, orgLCID) that
    /// successive GetParameter calls reuse and overwrite, so repeated polls on one instance refresh
    /// the same tables rather than building new ones; _lock serialises the methods that change
    /// those caches while exchanging data with the drive.
    /// </summary>
    class Parameter_API
    {
        #region Private Variables

        /// <summary>
        /// Shared object from ServoCommunication.GetInst(); every drive exchange in this class goes
        /// through its issueIOCommand, whose object result is cast to whatever each command kind
        /// returns (int, bool, List&lt;int&gt;, byte[] and so on).
        /// </summary>
        ServoCommunication myCommunication = ServoCommunication.GetInst();

        /// <summary>
        /// A monitor of all parameters needed.
        /// </summary>
        private DataTable ParameterMonitor;
        /// <summary>
        /// The alarm table.
        /// </summary>
        private List<AlarmTable> ParameterAlarm;
        /// <summary>
        /// The column names.
        /// </summary>
        private List<string> ColumnName;

        /// <summary>
        /// Object for lock.
        /// </summary>
        private object _lock = new object();

        private DataTable ParameterReadAll = new DataTable();
        private DataTable ParameterChangeHistory = new DataTable();
        private DataTable ParameterModified = new DataTable();
        private DataTable ParameterAutoTune = new DataTable();

        /// <summary>
        /// The language used for the last alarm lookup.
        /// </summary>
        private string orgLCID = GlobalValues.LCID;

        #endregion

        #region User Interface
        
        public void Init()
        {
        }
        #endregion

        /// <summary>
        /// Get the parameter table by parameter type.
        /// </summary>
        /// <param name="Search_Keyword"> The search keyword. </param>
        /// <param name="parametertype"> The type of parameter. </param>
        /// <param name="connected"> Is application connected with servo or not? </param>
        /// <returns></returns>
        public ParameterTable GetParameter(ParameterType parametertype, string Search_Keyword=null, bool connected=true)
        {
            // Stays null for any ParameterType without a case below, so callers must handle a null
            // result; AlarmOnly and DigitalIO also give null when their reads fail.
            ParameterTable dataTable = null;
            ulong alarmValue = 0;
            bool forceRefresh = false;
            switch (parametertype)
            {
                case ParameterType.OverView:
                    // GetAllParameter returns null when the drive sends no values; the
                    // ParameterTable is still built around that null table, so consumers need to
                    // check the inner table as well as the wrapper.
                    dataTable = new ParameterTable(ColumnName, GetAllParameter(connected), 0, null, null, null, false);
                    break;
                case ParameterType.AlarmMonitor:
                    // Fills ParameterMonitor and ParameterAlarm in place and sets alarmValue and
                    // forceRefresh; if the helper returns early, alarmValue stays 0 and the
                    // monitor table holds either the previous poll's rows or a partial set.
                    GetAlarmMonitorParameter(ref alarmValue, ref forceRefresh);
                    dataTable = new ParameterTable(ColumnName, ParameterMonitor, alarmValue, ParameterAlarm, null, null, forceRefresh);
                    break;
                case ParameterType.AlarmOnly:
                    // This path reads only the alarm word, with no monitor block, and returns null
                    // when the alarm read command reports failure.
                    if (getAlarmInformation(ref alarmValue, ref forceRefresh))
                    {
                        dataTable = new ParameterTable(null, null, alarmValue, ParameterAlarm, null, null, forceRefresh);
                    }
                    else
                    {
                        dataTable = null;
                    }
                    break;

                case ParameterType.MonitorInfo:
                    // Rebuilds ParameterMonitor from the database alone, with '-' in the value
                    // column, so this path yields names, units and addresses without any drive
                    // I/O.
                    GetMonitorDBInfo();
                    dataTable = new ParameterTable(ColumnName, ParameterMonitor, 0, null, null, null, false);
                    break;
                case ParameterType.DigitalIO:
                    // Index 0 holds the input table and index 1 the output table;
                    // CheckDigitalIOWritable returns its two flags in the same input-then-output
                    // order and makes two more drive reads.
                    DataTable[] digitalIOTable = GetDigitalIOTable();
                    if (digitalIOTable != null)
                    {
                        dataTable = new ParameterTable(null, digitalIOTable[0], 0, null, digitalIOTable[1], CheckDigitalIOWritable(), false);
                    }
                    else
                    {
                        dataTable = null;
                    }
                    break;
            }
            return dataTable;
        }

        /// <summary>
        /// Initial the column name of the data table.
        /// </summary>
        /// <param name="ColumnName"> The column names. </param>
        public void InitColumn(List<string> ColumnName)
        {
            // Stores the caller's list by reference. InitialDataTable creates one string column
            // per entry, MappingParameter adds eight values per row and the monitor helpers add
            // five, so the list needs at least that many names for the path in use, or adding the
            // row throws.
            this.ColumnName = ColumnName;
        }

        /// <summary>
        /// Set up the tables.
        /// </summary>
        private void InitialDataTable(ref DataTable datatable)
        {
            // Replaces the caller's reference with a new table, which is why the parameter is
            // passed by ref; the old table object is not cleared, only dropped, so anyone still
            // holding it keeps the old rows.
            datatable = new DataTable();
            // Every column is typed string, so numeric values such as the scaled monitor readings
            // are converted to text when stored.
            foreach (string col in ColumnName)
            {
                datatable.Columns.Add(col, typeof(string));
            }
        }

        /// <summary>
        /// Set up the new ParameterTable by mapping the parameters read from the database.
        /// </summary>
        /// <param name="parametersDB"> The parameteres readed from database. </param>
        /// <param name="dataTable"> The parameters for display, mapped from parametersDB. </param>
        private bool MappingParameter( DataTable parametersDB, ref DataTable dataTable, bool isConnected = true)
        {
            // The lock stops this mapping, GetAlarmMonitorParameter and getAlarmInformation from
            // running their drive exchanges and cache updates at the same time on this instance.
            lock (_lock)
            {
                List<DataCell> values = null;
                if (isConnected)
                {
                    // A single GET_PARAMETERS exchange fetches working values for the whole
                    // database table. The reply is consumed in database row order, so a row whose
                    // code does not match the next value is skipped rather than matched out of
                    // order.
                    values = (List<DataCell>)myCommunication.issueIOCommand(ServoCommunication.CommandType.GET_PARAMETERS, parametersDB);
                    // An empty reply counts as failure; the caller's table then holds only its
                    // columns, and GetAllParameter turns this into a null result.
                    if (values.Count == 0)
                    {
                        return false;
                    }
                }
                // index points at the next unmatched entry of values and advances only when a row
                // is added, so a row missing from the drive's reply does not shift later values
                // onto the wrong rows.
                int index = 0;
                string[] tempStringValues;
                string unitMapping = "";
                string unit = "";
                string mode = "";
                string groupName = "";
                foreach (DataRow i in parametersDB.Rows)
                {
                    string parameterCode = Convert.ToString(i["parameter_group_code"]);
                    // Example: rows A, B, C with reply [A, C]. A matches index 0 and index becomes
                    // 1. B does not equal C, so B is skipped without advancing. C then matches
                    // index 1, the last value, and the method returns true.
                    if (isConnected && !parameterCode.Equals(values[index].ParameterName))
                    {
                        parameterCode = "";
                    }
                    else
                    {
                        groupName = Convert.ToString(i["group"]) + " " + Convert.ToString(i["group_description"]);
                        mode = Convert.ToString(i["mode"]);
                        // option_value is split on ':'. When connected, the second field is tested
                        // for "HEX" below, so each row's option_value then needs at least one ':'
                        // or indexing [1] throws.
                        tempStringValues = Convert.ToString(i["option_value"]).Split(':');
                        unitMapping = Convert.ToString(i["unit"]);
                        unit = Convert.ToString(i["unit_convert"]);

                        // unit_convert is prefixed to the unit only when it is neither "1" nor
                        // empty. For example, unit_convert "0.1" with unit "rpm" shows "0.1rpm",
                        // while "1" leaves "rpm".
                        if (!unit.Equals("1") && !unit.Equals(string.Empty))
                        {
                            unitMapping = unit + unitMapping;
                        }
                        string temp1 = string.Empty;
                        if (isConnected)
                        {
                            // Hex-flagged parameters show "0x" plus uppercase hex (working value
                            // 26 becomes "0x1A"); others show plain decimal "26". Offline, the
                            // value column stays empty.
                            temp1 = tempStringValues[1].Contains("HEX") ? "0x" + values[index].WorkingValue.ToString("X") : values[index].WorkingValue.ToString("D");
                        }
                        if (mode != string.Empty)
                        {
                            // Modes are shown in parentheses, with each comma opening a new group:
                            // mode "P,S" becomes " (P)(S)", appended to the parameter code.
                            mode = " (" + mode + ")";
                            mode = mode.Replace(",", ")(");
                        }
                        // With one or two ':' fields, the first field is shown. With three or
                        // more, the first field is joined to the second field minus its first
                        // three characters; fields "a", "HEXb", "c" give "ab".
                        string optionText = tempStringValues.Length <= 2 ? tempStringValues[0] : tempStringValues[0] + tempStringValues[1].Substring(3);
                        // Eight values per row in a fixed order: group, code with mode,
                        // abbreviation, description, working value, unit, option text and default.
                        // ColumnName must therefore list at least eight columns.
                        dataTable.Rows.Add(new object[] {
                            groupName,
                            Convert.ToString(i["parameter_group_code"]) + mode,
                            Convert.ToString(i["abbr_name"]),
                            Convert.ToString(i["parameter_description"]),
                            temp1,
                            unitMapping,
                            optionText,
                            Convert.ToString(i["default_value"])
                        });
                        if (isConnected)
                        {
                            // Once the last drive value has been matched, the method returns at
                            // once, so database rows after that point are not added.
                            if (index < values.Count - 1)
                            {
                                index++;
                            }
                            else
                                return true;
                        }                        
                    }
                }
                // Reached when the database rows run out first, or when offline; offline, every
                // row is added with an empty working value.
                return true;
            }
        }

        /// <summary>
        /// Get the info of parameters associated to Monitor Function.
        /// </summary>
        private void GetMonitorDBInfo()
        {
            // Created on first use and then reused, so both monitor paths refresh the same table
            // object.
            if (ParameterMonitor == null)
            {
                InitialDataTable(ref ParameterMonitor);
            }
            DataTable parametersInfo = DeviceInfoDatabase.SERVO_getMonitorParamTable();
            // With no monitor rows in the database, the method returns before clearing, so
            // ParameterMonitor keeps whatever the previous call put in it.
            if (parametersInfo == null || parametersInfo.Rows.Count == 0)
            {
                return;
            }

            ParameterMonitor.Rows.Clear();

            foreach (DataRow parameterInfo in parametersInfo.Rows)
            {
                // Only rows whose reserved field is exactly "0" are listed; any other value,
                // including empty, hides the row.
                if ((parameterInfo["reserved"].ToString()).Equals("0"))
                {
                    double unitConverter = Convert.ToDouble(parameterInfo["unit_convert"].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                    // Five values per row: code, text, unit, a '-' placeholder where the
                    // alarm-monitor path puts the scaled reading, and the mapped address.
                    ParameterMonitor.Rows.Add(new object[] {
                                    parameterInfo["param_code"].ToString(),
                                    parameterInfo["string_value"].ToString(),
                                    parameterInfo["unit"].ToString(),
                                    "-",
                                    parameterInfo["addr_mapped"].ToString(),
                                });
                }
            }
        }

        /// <summary>
        /// Get info of parameters associated to Alarm Monitor Function.
        /// </summary>
        private void GetAlarmMonitorParameter(ref ulong alarmValue, ref bool forceRefresh)
        {
            // Start of the block read below; the choice of base depends only on
            // GlobalValues.ProductModel, and getAlarmInformation uses the same rule.
            int alarmAddr = GlobalValues.ProductModel == DriveProductModel.ISA_8E ? 36864 : 8192; //0x90_00 for ISA_8E & 0x20_00
            lock (_lock)
            {
                if (ParameterMonitor == null)
                {
                    InitialDataTable(ref ParameterMonitor);
                }

                DataTable parametersInfo = DeviceInfoDatabase.SERVO_getMonitorParamTable();
                if (parametersInfo == null || parametersInfo.Rows.Count == 0)
                {
                    return;
                }

                //Assume the alarm parameter is the last record of the table and contignuous with others.
                int tableCount = parametersInfo.Rows.Count;
                // The four hex digits after the two-character prefix give the last row's address,
                // so "0x2010" gives 8208; the string must be at least six characters long or
                // Substring throws.
                int dataAddr = Convert.ToInt32(parametersInfo.Rows[tableCount - 1]["addr_mapped"].ToString().Substring(2, 4), 16);
                // Addresses step by two per value here. With base 8192 and last address 8208, the
                // block holds (8208 - 8192) / 2 = 8 words at indices 0 to 7, not including the
                // last row.
                int dataLen = (dataAddr - alarmAddr) / 2;

                // One block read from the alarm base. The last row's own value is fetched
                // separately below and appended, so its index (8 in the example) lines up with the
                // address arithmetic.
                List<int> inData = (List<int>)myCommunication.issueIOCommand(ServoCommunication.CommandType.READ_PARAMETERS, alarmAddr, dataLen);
                if (inData == null)
                {
                    return;
                }
                // A null or short reply ends the method before ParameterAlarm or the table are
                // touched, so both keep their previous content and alarmValue stays as the caller
                // passed it.
                if (inData.Count != dataLen)
                {
                    return;
                }
                inData.Add((int)myCommunication.issueIOCommand(ServoCommunication.CommandType.GET_WORKING_VALUE, dataAddr));
                // dataLen now counts the appended value too, giving 9 usable indices in the
                // example.
                dataLen++;

                // The first two words make up the 64-bit alarm mask, high word first. For example,
                // words 0x0001 and 0x0004 give 0x0000000100000004. The low word is taken unsigned,
                // so alarm 31 does not spill into the high half.
                alarmValue = ((ulong)inData[0] << 32) + (ulong)(uint)inData[1];

                // Alarm rows are rebuilt on every successful poll; forceRefresh changes only when
                // the alarm value is nonzero, as parseAlarmInformation shows.
                ParameterAlarm = parseAlarmInformation(alarmValue, ref forceRefresh);

                int tableIndex = 2;
                //Clear old data.
                ParameterMonitor.Rows.Clear();

                foreach (DataRow parameterInfo in parametersInfo.Rows)
                {
                    // Each row's index is its address offset from the base, halved: address 0x2004
                    // gives (8196 - 8192) / 2 = 2. Rows need not be sorted, but they must lie
                    // inside the block.
                    tableIndex = (Convert.ToInt32((parameterInfo["addr_mapped"].ToString().Substring(2, 4)), 16) - alarmAddr) / 2;
                    // A row beyond the values read ends the method; rows already added stay in the
                    // table and later rows are dropped.
                    if (tableIndex + 1 > dataLen)
                    {
                        return;
                    }
                    if ((parameterInfo["reserved"].ToString()).Equals("0"))
                    {
                        // unit_convert is parsed with the invariant culture, so "0.1" from the
                        // database reads the same whatever the system locale.
                        double unitConverter = Convert.ToDouble(parameterInfo["unit_convert"].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                        // The raw word is scaled by unit_convert (123 with 0.1 gives 12.3) and
                        // stored in the fourth column, which GetMonitorDBInfo fills with '-'.
                        ParameterMonitor.Rows.Add(new object[] {
                                    parameterInfo["param_code"].ToString(),
                                    parameterInfo["string_value"].ToString(),
                                    parameterInfo["unit"].ToString(),
                                    inData[tableIndex] * unitConverter,
                                    parameterInfo["addr_mapped"].ToString(),
                                });
                    }
                }
            }
        }

        /// <summary>
        /// Get parameter values for auto tune function.
        /// </summary>
        /// <param name="paramList">Abbreviated parameter name list</param>
        /// <returns></returns>
        public Dictionary<string, double> GetAutoTuneParameter(List<string> paramList)
        {
            // Null or empty input returns null, not an empty dictionary.
            if (paramList == null || paramList.Count == 0)
            {
                return null;
            }

            Dictionary<string, double> parameters = new Dictionary<string, double>();

            foreach (string paraName in paramList)
            {
                // Each name is looked up and read in its own exchange, so N names cost N drive
                // reads; each address string needs at least six characters.
                int dataAddr = Convert.ToInt32(DeviceInfoDatabase.getAddrMapped(paraName).Substring(2, 4), 16);
                int dataValue = (int)myCommunication.issueIOCommand(ServoCommunication.CommandType.GET_WORKING_VALUE, dataAddr);
                // The int reading is stored as a double without scaling; Dictionary.Add throws if
                // the list repeats a name.
                parameters.Add(paraName, dataValue);
            }
            return parameters;
        }

        // GetAllParameters - Get and set up ParameterTable (called by GetParameter)
        /// <summary>
        /// Get and set up ParameterTable
        /// </summary>
        /// <returns></returns>
        private DataTable GetAllParameter(bool isConnected = true)
        {
            // Every call maps all parameter rows from the database into a new table; the cached
            // ParameterMonitor is not used here.
            DataTable allParametersData = DeviceInfoDatabase.findAllParameter();

            DataTable dataTable = null;

            InitialDataTable(ref dataTable);

            // A failed mapping yields null, which GetParameter passes through inside its
            // ParameterTable.
            if(!MappingParameter(allParametersData, ref dataTable, isConnected))
            {
                return null;
            }

            return dataTable;
        }

        public DataTable GetTableData(int mode)
        {
            return DeviceInfoDatabase.GetTableData(mode);
        }

        public void DBE_AddNewDBData(int mode, DataTable Table)
        {
            DeviceInfoDatabase.DBE_AddNewDBData(mode, Table);
        }
        public void DBE_deleteDataTable(int mode, DataTable Table)
        {
            DeviceInfoDatabase.DBE_deleteDataTable(mode, Table);
        }

        /// <summary>
        /// These clear methods only forward to DeviceInfoDatabase; they do no drive I/O and change
        /// no state held by this class.
        /// </summary>
        public void clearAllParametersRelatedData()
        {
            DeviceInfoDatabase.deleteAllParametersRelatedData();
        }
        public void clearParametersRelatedData()
        {
            DeviceInfoDatabase.SERVO_deleteRelatedDataOfParameters();
        }

        public void clearMonitorRelatedData()
        {
            DeviceInfoDatabase.deleteMonitorRelatedData();
        }

        public void clearAlarmRelatedData()
        {
            DeviceInfoDatabase.deleteAlarmRelatedData();
        }

        public void clearDigitalInputRelatedData()
        {
            DeviceInfoDatabase.deleteDigitalInputRelatedData();
        }

        public void clearDigitalOutputRelatedData()
        {
            DeviceInfoDatabase.deleteDigitalOutputRelatedData();
        }

        /// <summary>
        /// Get the parameter address value of the input parameter.
        /// </summary>
        /// <param name="parameter_group_code">Input parameter group code.</param>
        /// <returns></returns>
        public string getAddrMapped(string parameter_group_code)
        {
            return DeviceInfoDatabase.getAddrMapped(parameter_group_code);
        }

        /// <summary>
        /// Get the alarm information.
        /// </summary>
        public bool getAlarmInformation(ref ulong alarm_value, ref bool forceRefresh)
        {
            int alarmAddr = GlobalValues.ProductModel == DriveProductModel.ISA_8E ? 36864 : 8192; //0x90_00 for ISA_8E & 0x20_00
            lock (_lock)
            {
                // The command's bool reply gates the update; on success, the value is then read
                // from GlobalValues.AlarmValue rather than from the reply.
                if ((bool)myCommunication.issueIOCommand(ServoCommunication.CommandType.GET_ALARM_VALUE,alarmAddr))
                {
                    alarm_value = GlobalValues.AlarmValue;
                    // ParameterAlarm is replaced under the lock; it is the same field the
                    // AlarmMonitor path fills.
                    ParameterAlarm = parseAlarmInformation(GlobalValues.AlarmValue, ref forceRefresh);
                    return true;
                }
            }
            // On failure, alarm_value and ParameterAlarm are left unchanged.
            return false;
        }

        public List<AlarmTable> parseAlarmInformation(ulong alarmValue, ref bool forceRefresh)
        {
            // This local list shadows the field of the same name; storing it is left to the
            // caller.
            List<AlarmTable> ParameterAlarm = new List<AlarmTable>();
            // A zero alarm value returns an empty list, leaves forceRefresh as the caller set it,
            // and does not update orgLCID.
            if (alarmValue != 0)
            {
                string newLCID = GlobalValues.LCID;
                // forceRefresh becomes true only on the first nonzero poll after GlobalValues.LCID
                // changes, because orgLCID is updated at once. A language switch therefore yields
                // one true, then false on the following polls.
                if (newLCID != orgLCID)
                {
                    forceRefresh = true;
                    orgLCID = newLCID;
                }
                else
                {
                    forceRefresh = false;
                }
                // Bits 1 to 63 are tested; bit 0 is not. For example, 0x0000000100000004 has bits
                // 2 and 32 set and looks up alarms 2 and 32 in the current language.
                for (int i = 1; i < 64; i++)
                {
                    if ((alarmValue >> i & 1) != 0)
                    {
                        DataTable alarmInfo = DeviceInfoDatabase.getAlarmInfo(i, orgLCID);
                        // A set bit with no database row for the current language adds nothing, so
                        // the list can be shorter than the number of set bits.
                        if (alarmInfo.Rows.Count != 0)
                        {
                            string name_descr = string.Empty;
                            // Only ISA_8E rows supply a priority; other models get an empty
                            // priority string.
                            if (GlobalValues.ProductModel == DriveProductModel.ISA_8E)
                            {
                                ParameterAlarm.Add(new AlarmTable(alarmInfo.Rows[0]["alarm_code"].ToString(), alarmInfo.Rows[0]["alarm_abbr"].ToString(), alarmInfo.Rows[0]["string_value"].ToString(), alarmInfo.Rows[0]["priority"].ToString()));
                            }
                            else
                            {
                                ParameterAlarm.Add(new AlarmTable(alarmInfo.Rows[0]["alarm_code"].ToString(), alarmInfo.Rows[0]["alarm_abbr"].ToString(), alarmInfo.Rows[0]["string_value"].ToString(), string.Empty));
                            }
                        }
                    }
                }
            }
            return ParameterAlarm;
        }

        /// <summary>
        /// Save alarm history to the database.
        /// </summary>
        /// <param name="alarmHistory"> Data to save. </param>
        public void SaveAlarmHistory(AlarmHistoryInfo alarmHistory)
        {
            DeviceInfoDatabase.createData(DeviceInfoDatabase.Table.ALARM_HISTORY, alarmHistory);
        }

        /// <summary>
        /// Retrieve historical alarms from database
        /// </summary>
        /// <returns> List of alarms </returns>
        public List<AlarmHistoryInfo> GetAlarmHistoryList()
        {
            DataTable result = DeviceInfoDatabase.getAllData(DeviceInfoDatabase.Table.ALARM_HISTORY);
            // A null table gives null, while an empty table gives an empty list.
            if (result != null)
            {
                List<AlarmHistoryInfo> alarmHistories = new List<AlarmHistoryInfo>();

                for (int i = 0; i < result.Rows.Count; i++)
                {
                    // alarm_time is read as a 64-bit integer and alarm_code as an unsigned 64-bit
                    // value, the same width as the ulong alarm word, so both columns must hold
                    // numbers Convert can parse.
                    alarmHistories.Add(new AlarmHistoryInfo(Convert.ToInt64(result.Rows[i]["alarm_time"]), Convert.ToUInt64(result.Rows[i]["alarm_code"])));
                }
                return alarmHistories;
            }
            else
            {
                return null;
            }
        }

        public void DeleteAlarmHistory(long alarm_time)
        {
            // Rows are selected by the time value passed as text.
            DeviceInfoDatabase.deleteData(DeviceInfoDatabase.Table.ALARM_HISTORY, null, alarm_time.ToString());
        }

        public void DeleteAllAlarmHistory()
        {
            DeviceInfoDatabase.deleteData(DeviceInfoDatabase.Table.ALARM_HISTORY, null, string.Empty);
        }

        /// <summary>
        /// Get the description of the parameter.
        /// </summary>
        /// <param name="parameter">Input parameter</param>
        /// <returns></returns>
        public string[] GetParameterDescription(string parameter)
        {
            return DeviceInfoDatabase.getParameterDescription(parameter);
        }

        /// <summary>
        /// Write parameter values to Servo.
        /// </summary>
        /// <param name="Parameter_Cells"> The parameters waiting to write to Servo. </param>
        /// <returns> The result of write operation. </returns>
        public ParameterWriteResult SaveParameter(List<ParameterCell> Parameter_Cells)
        {
            // Starts as Error, so an empty list, or an exception on the first write, returns
            // Error.
            ParameterWriteResult result = ParameterWriteResult.Error;
            // Cells are written one at a time in list order, each in its own exchange, and each
            // cell's Result records its own outcome.
            for (int i = 0; i < Parameter_Cells.Count; i++)
            {
                // The address lookup sits outside the try, so a bad or short address string
                // propagates to the caller instead of ending the loop.
                int dataAddr = Convert.ToInt32((DeviceInfoDatabase.getAddrMapped(Parameter_Cells[i].No).Substring(2, 4)), 16);
                try
                {
                    // Working_value goes through Convert.ToInt32 inside the try, so a non-numeric
                    // value ends the loop the same way a communication exception does.
                    result = (ParameterWriteResult)myCommunication.issueIOCommand(ServoCommunication.CommandType.SET_WORKING_VALUE, dataAddr, Convert.ToInt32(Parameter_Cells[i].Working_value));
                    Parameter_Cells[i].Result = result;
                }
                catch
                {
                    // Any exception stops further writes; cells after it keep their previous
                    // Result, and the method returns the last result obtained.
                    break;
                }
            }
            // Only the latest result is returned, so an earlier failure followed by a success
            // reads as success; each cell's Result gives the outcome per parameter.
            return result;
        }


        /// <summary>
        /// Get numbers of DI/DO from servo.
        /// </summary>
        /// <param name="numDI"></param>
        /// <param name="numDO"></param>
        public void GetDIOCount(out int numDI, out int numDO)
        {
            // The same counts are repeated in GetDigitalIOTable, WriteDigitalIOParameter and
            // GetDigitalIOInfo; changing one without the others would misalign the channel loops.
            numDI = GlobalValues.ProductModel == DriveProductModel.ISA_8E ? 6 : 9;
            numDO = GlobalValues.ProductModel == DriveProductModel.ISA_8E ? 3 : 6;
        }

        /// <summary>
        /// Get Parameter name.
        /// </summary>
        /// <param name="DIParamName"></param>
        /// <param name="DOParamName"></param>
        public void GetDIOStatusParameter(out string DIParamName, out string DOParamName)
        {
            // These are the parameter names that the digital I/O methods read the packed status
            // bits from.
            DIParamName = GlobalValues.ProductModel == DriveProductModel.ISA_8E ? "PD.102" : "PD-32";
            DOParamName = GlobalValues.ProductModel == DriveProductModel.ISA_8E ? "PD.103" : "PD-31";
        }

        /// <summary>
        /// Get digital input function info (abbr, code, name) by function code.
        /// </summary>
        /// <param name="code"></param>
        public string[] GetDIParameterInfo(int code)
        {
            // Function codes are looked up as "0x" plus two uppercase hex digits, so 10 becomes
            // "0x0A"; the callers here pass the low byte of the function word.
            DataTable i_name = DeviceInfoDatabase.SERVO_getDigitalInputTable("0x" + code.ToString("X2"));
            if (i_name != null && i_name.Rows.Count != 0)
            {
                // The order is abbr, code, text; GetDigitalIOTable and GetDigitalIOInfo index this
                // array by those positions.
                return new string[] { i_name.Rows[0]["abbr"].ToString(), i_name.Rows[0]["code"].ToString(), i_name.Rows[0]["string_value"].ToString() };
            }
            // Null marks an unknown function code, which callers show as Unknown or '-'.
            return null;
        }

        /// <summary>
        /// Get digital output function info (abbr, code, name) by function code.
        /// </summary>
        /// <param name="code"></param>
        public string[] GetDOParameterInfo(int code)
        {
            DataTable i_name = DeviceInfoDatabase.SERVO_getDigitalOutputTable("0x" + code.ToString("X2"));
            if (i_name != null && i_name.Rows.Count != 0)
            {
                return new string[] { i_name.Rows[0]["abbr"].ToString(), i_name.Rows[0]["code"].ToString(), i_name.Rows[0]["string_value"].ToString() };
            }
            return null;
        }

        /// <summary>
        /// Get DIO abbr, code, name from database.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string[] GetDIOParameterInfo(int type, bool isMSC = false)
        {
            DataTable table;
            // type 0 selects inputs; any other value selects outputs.
            if (type == 0)
            {
                table = DeviceInfoDatabase.SERVO_getDigitalInputTable(isMSC);
            }
            else
            {
                table = DeviceInfoDatabase.SERVO_getDigitalOutputTable(isMSC);
            }
            if (table != null)
            {
                // Each entry reads "code: [abbr] text", one per database row, in table order.
                string[] functionInfomation = new string[table.Rows.Count];
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    functionInfomation[i] = table.Rows[i]["code"].ToString() + ": [" + table.Rows[i]["abbr"].ToString() + "] " + table.Rows[i]["string_value"].ToString();
                }
                return functionInfomation;
            }
            return null;
        }

        private bool IsSWDigitalInputWritable()
        {
            // Writable only when the working value is exactly 1, the value
            // ChangeDigitalIOWriteMode writes to turn input writing on.
            int dataAddr = Convert.ToInt32((DeviceInfoDatabase.getAddrMapped(GlobalValues.ProductModel == DriveProductModel.ISA_8E ? "PD.201" : "PD-06").Substring(2, 4)), 16);
            int result = (int)myCommunication.issueIOCommand(ServoCommunication.CommandType.GET_WORKING_VALUE, dataAddr);
            if (result == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private bool IsSWDigitalOutputWritable()
        {
            int dataAddr = Convert.ToInt32((DeviceInfoDatabase.getAddrMapped(GlobalValues.ProductModel == DriveProductModel.ISA_8E ? "PA.016" : "PD-44").Substring(2, 4)), 16);
            int result = (int)myCommunication.issueIOCommand(ServoCommunication.CommandType.GET_WORKING_VALUE, dataAddr);
            // Only exactly 6 counts, so 0x106 (262), which ChangeDigitalIOWriteMode writes to turn
            // output writing off, reads as not writable.
            if (result == 6)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private List<bool> CheckDigitalIOWritable()
        {
            // Input flag first, then output flag; each call makes two drive reads.
            return new List<bool>() { IsSWDigitalInputWritable(), IsSWDigitalOutputWritable() };
        }

        /// <summary>
        /// Get DI DO digital inputl/output datatable
        /// </summary>
        /// <returns></returns>
        public DataTable[] GetDigitalIOTable()
        {
            string statusParameterName = string.Empty;
            List<int> diParameterValues = new List<int>();
            List<int> doParameterValues = new List<int>();

            string DIStatusParameterName = GlobalValues.ProductModel == DriveProductModel.ISA_8E ? "PD.102" : "PD-32";
            string DOStatusParameterName = GlobalValues.ProductModel == DriveProductModel.ISA_8E ? "PD.103" : "PD-31";
            string DIFunctionParameterName = GlobalValues.ProductModel == DriveProductModel.ISA_8E ? "PC.000" : "PC-01";
            string DOFunctionParameterName = GlobalValues.ProductModel == DriveProductModel.ISA_8E ? "PC.100" : "PC-10";
            int numDI = GlobalValues.ProductModel == DriveProductModel.ISA_8E ? 6 : 9;
            int numDO = GlobalValues.ProductModel == DriveProductModel.ISA_8E ? 3 : 6;
            int dataAddr = 0;
            int diValue = 0;
            int doValue = 0;
            DataTable inTable = new DataTable();
            inTable.Columns.Add("Digital Input");
            inTable.Columns.Add("Status");
            inTable.Columns.Add("Parameter Value");
            DataTable outTable = new DataTable();
            outTable.Columns.Add("Digital Output");
            outTable.Columns.Add("Status");
            outTable.Columns.Add("Parameter Value");
            // Four reads follow: the input status word, the output status word, then a block of
            // numDI function values starting at the first input function parameter and a block of
            // numDO starting at the first output one.
            dataAddr = Convert.ToInt32((DeviceInfoDatabase.getAddrMapped(DIStatusParameterName).Substring(2, 4)), 16);
            diValue = (int)myCommunication.issueIOCommand(ServoCommunication.CommandType.GET_WORKING_VALUE, dataAddr);
            dataAddr = Convert.ToInt32((DeviceInfoDatabase.getAddrMapped(DOStatusParameterName).Substring(2, 4)), 16);
            doValue = (int)myCommunication.issueIOCommand(ServoCommunication.CommandType.GET_WORKING_VALUE, dataAddr);
            dataAddr = Convert.ToInt32((DeviceInfoDatabase.getAddrMapped(DIFunctionParameterName).Substring(2, 4)), 16);
            diParameterValues = (List<int>)myCommunication.issueIOCommand(ServoCommunication.CommandType.READ_PARAMETERS, dataAddr, numDI);
            dataAddr = Convert.ToInt32((DeviceInfoDatabase.getAddrMapped(DOFunctionParameterName).Substring(2, 4)), 16);
            doParameterValues = (List<int>)myCommunication.issueIOCommand(ServoCommunication.CommandType.READ_PARAMETERS, dataAddr, numDO);

            // A failed block read leaves that group's table with columns only; the other group is
            // still filled.
            if (diParameterValues != null)
            {
                int temp;
                uint tempLogic;
                string diFunctionName;
                for (int i = 1; i <= numDI; i++)
                {
                    // The low byte is the function code and bits 8 to 11 are the logic setting, so
                    // 0x0102 gives code 0x02 and logic 1.
                    temp = diParameterValues[i - 1] & 255;
                    tempLogic = (uint)(diParameterValues[i - 1] & 3840) >> 8;
                    string[] diInfo = GetDIParameterInfo(temp);//information = {abbr, code, name};
                    string status = string.Empty;
                    // For logic 0 or 1, the channel shows On when its status bit equals the logic
                    // value, so logic 0 reads a cleared bit as On; any other logic value shows On
                    // for a set bit.
                    if (tempLogic == 0 || tempLogic == 1)
                    {
                        if ((diValue & (int)1) == tempLogic)
                            status = "On";
                        else
                            status = "Off";
                    }
                    else
                    {
                        if ((diValue & (int)1) == 1)
                            status = "On";
                        else
                            status = "Off";
                    }
                    diValue = diValue >> 1;//Using diValue to determine DI signal is on/off, right shift one bit to get the next DI signal status

                    diFunctionName = string.Empty;
                    if (diInfo != null)
                    {
                        // Produces labels such as "DI3(0x02): [abbr] text", using the code as
                        // stored in the database; unknown codes show the masked hex code and
                        // "Unknown".
                        diFunctionName = "DI" + i.ToString() + "(" + diInfo[1] + "): [" + diInfo[0] + "] " + diInfo[2];
                    }
                    else
                    {
                        diFunctionName = "DI" + i.ToString() + "(0x" + temp.ToString("X2") + "):Unknown";
                    }
                    // The raw function word, logic bits included, goes in the third column.
                    inTable.Rows.Add(new object[] {
                        diFunctionName,
                        status,
                        diParameterValues[i - 1]});
                }
            }
            if (doParameterValues != null)
            {
                int temp;
                uint tempLogic;
                string doFunctionName;
                for (int i = 1; i <= numDO; i++)
                {
                    temp = doParameterValues[i - 1] & 255;
                    // Outputs have a single logic bit at bit 8, unlike the four-bit field of
                    // inputs.
                    tempLogic = (uint)(doParameterValues[i - 1] & 256) >> 8;
                    string[] doInfo = GetDOParameterInfo(temp);//information = {abbr, code, name};
                    string status = string.Empty;
                    // An output shows Off when its status bit equals the logic bit: logic 0 with
                    // bit 1 shows On, and logic 1 with bit 1 shows Off.
                    if ((doValue & (int)1) == tempLogic)
                    {
                        status = "Off";
                    }
                    else
                    {
                        status = "On";
                    }

                    doValue = doValue >> 1;//Using doValue to determine DO signal is on/off, right shift one bit to get the next DO signal status
                    doFunctionName = string.Empty;
                    if (doInfo != null)
                    {
                        doFunctionName = "DO" + i.ToString() + "(" + doInfo[1] + "): [" + doInfo[0] + "] " + doInfo[2];
                    }
                    else
                    {
                        doFunctionName = "DO" + i.ToString() + "(0x" + temp.ToString("X2") + "):Unknown";
                    }
                    outTable.Rows.Add(new object[] {
                        doFunctionName,
                        status,
                        doParameterValues[i - 1]});
                }
            }

            // Always returns two tables, inputs first, even when a block read failed.
            return new DataTable[] { inTable, outTable };
        }

       

        /// <summary>
        /// Write DI/O on or off
        /// </summary>
        /// <param name="isDI"></param>
        /// <param name="onOffList"></param>
        /// <returns></returns>
        public bool WriteDigitalIOParameter(bool isDI, List<string> onOffList)
        {
            int dataAddr = 0;

            string DIStatusParameterName = GlobalValues.ProductModel == DriveProductModel.ISA_8E ? "PD.102" : "PD-32";
            string DOStatusParameterName = GlobalValues.ProductModel == DriveProductModel.ISA_8E ? "PD.103" : "PD-31";
            string DIFunctionParameterName = GlobalValues.ProductModel == DriveProductModel.ISA_8E ? "PC.000" : "PC-01";
            string DOFunctionParameterName = GlobalValues.ProductModel == DriveProductModel.ISA_8E ? "PC.100" : "PC-10";
            int numDI = GlobalValues.ProductModel == DriveProductModel.ISA_8E ? 6 : 9;
            int numDO = GlobalValues.ProductModel == DriveProductModel.ISA_8E ? 3 : 6;
            // The status word is rebuilt from the current function words and onOffList. onOffList
            // must hold at least numDI or numDO entries in channel order, each compared
            // case-sensitively with "On" and "Off".
            if (isDI)
            {
                dataAddr = Convert.ToInt32((DeviceInfoDatabase.getAddrMapped(DIFunctionParameterName).Substring(2, 4)), 16);
                List<int> diParameterValues = (List<int>)myCommunication.issueIOCommand(ServoCommunication.CommandType.READ_PARAMETERS, dataAddr, numDI);
                if (diParameterValues != null)
                {
                    int setValue = 0;
                    // Channels are visited from highest to lowest, shifting left between them, so
                    // onOffList[0] ends up in bit 0; this matches the read side, where DI1 is bit
                    // 0.
                    for (int i = numDI - 1; i >= 0; i--)
                    {
                        // A masked logic of 0x000 or 0x100 covers logic 0 and 1, the same cases
                        // the read side tests. The bit is set when the read rule would show the
                        // requested state: logic 1 with "On", or logic 0 with "Off".
                        if ((diParameterValues[i] & 3840) <= 256)//Logic Change
                        {
                            if ((diParameterValues[i] & 256) != 0)
                            {
                                if (onOffList[i].Equals("On"))
                                {
                                    setValue++;
                                }
                            }
                            else
                            {
                                if (onOffList[i].Equals("Off"))
                                {
                                    setValue++;
                                }
                            }
                        }
                        else
                        {
                            // For other logic values, a set bit means On, mirroring the read side.
                            if(onOffList[i].Equals("On"))
                            {
                                setValue++;
                            }
                        }
                        if(i != 0)
                        {
                            setValue <<= 1;
                        }
                    }
                    dataAddr = Convert.ToInt32((DeviceInfoDatabase.getAddrMapped(DIStatusParameterName).Substring(2, 4)), 16);
                    // True only on Success; a failed read or any other write result falls through
                    // to false.
                    if ((ParameterWriteResult)myCommunication.issueIOCommand(ServoCommunication.CommandType.SET_WORKING_VALUE, dataAddr, setValue) == ParameterWriteResult.Success)
                    {
                        return true;
                    }
                }
            }
            else
            {
                dataAddr = Convert.ToInt32((DeviceInfoDatabase.getAddrMapped(DOFunctionParameterName).Substring(2, 4)), 16);
                List<int> doParameterValues = (List<int>)myCommunication.issueIOCommand(ServoCommunication.CommandType.READ_PARAMETERS, dataAddr, numDO);
                if (doParameterValues != null)
                {
                    int setValue = 0;
                    // Example with three outputs, logic 0 on each, and onOffList On, Off, On: i=2
                    // sets 1 and shifts to 2, i=1 adds nothing and shifts to 4, i=0 adds 1, so 5
                    // is written.
                    for (int i = numDO - 1; i >= 0; i--)
                    {
                        // A set logic bit inverts the meaning: "Off" sets the status bit, and
                        // GetDigitalIOTable then reads logic 1 with bit 1 as Off.
                        if ((doParameterValues[i] & 256) != 0)//Logic Change
                        {
                            if (onOffList[i].Equals("Off"))
                            {
                                setValue++;
                            }
                        }
                        else
                        {
                            if (onOffList[i].Equals("On"))
                            {
                                setValue++;
                            }
                        }

                        if(i != 0)
                        {
                            setValue <<= 1;
                        }
                    }
                    dataAddr = Convert.ToInt32((DeviceInfoDatabase.getAddrMapped(DOStatusParameterName).Substring(2, 4)), 16);
                    if ((ParameterWriteResult)myCommunication.issueIOCommand(ServoCommunication.CommandType.SET_WORKING_VALUE, dataAddr, setValue) == ParameterWriteResult.Success)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool ChangeDigitalIOWriteMode(bool isDI, bool setOn)
        {
            ParameterWriteResult result = ParameterWriteResult.Error;
            // These variables hold the parameters the two writable checks read, not the status
            // parameters that other methods keep in variables of the same names.
            string DIStatusParameterName = GlobalValues.ProductModel == DriveProductModel.ISA_8E ? "PD.201" : "PD-06";
            string DOStatusParameterName = GlobalValues.ProductModel == DriveProductModel.ISA_8E ? "PA.016" : "PD-44";
            if (isDI)
            {
                int dataAddr = Convert.ToInt32((DeviceInfoDatabase.getAddrMapped(DIStatusParameterName).Substring(2, 4)), 16);
                if (setOn)
                {
                    // 1 turns input writing on and 0 turns it off; IsSWDigitalInputWritable tests
                    // for exactly 1.
                    result = (ParameterWriteResult)myCommunication.issueIOCommand(ServoCommunication.CommandType.SET_WORKING_VALUE, dataAddr, 1);
                }
                else
                {
                    result = (ParameterWriteResult)myCommunication.issueIOCommand(ServoCommunication.CommandType.SET_WORKING_VALUE, dataAddr, 0);
                }
            }
            else
            {
                int dataAddr = Convert.ToInt32((DeviceInfoDatabase.getAddrMapped(DOStatusParameterName).Substring(2, 4)), 16);
                if (setOn)
                {
                    // 6 turns output writing on; 0x106 keeps 6 in the low byte but is not equal to
                    // 6, so IsSWDigitalOutputWritable reports false after it.
                    result = (ParameterWriteResult)myCommunication.issueIOCommand(ServoCommunication.CommandType.SET_WORKING_VALUE, dataAddr, 6);
                }
                else
                {
                    result = (ParameterWriteResult)myCommunication.issueIOCommand(ServoCommunication.CommandType.SET_WORKING_VALUE, dataAddr, 0x106);
                }
            }
            // Any result other than Success, including the initial Error, gives false.
            if (result == ParameterWriteResult.Success)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Makes the same reads and decoding as GetDigitalIOTable, returned as lists parallel by
        /// channel (status flag, raw function word, description) instead of display strings; a
        /// change to the bit rules belongs in both methods.
        /// </summary>
        public DigitalIOInfo GetDigitalIOInfo()
        {
            DigitalIOInfo digitalIOInfo = new DigitalIOInfo();
            string DIStatusParameterName = GlobalValues.ProductModel == DriveProductModel.ISA_8E ? "PD.102" : "PD-32";
            string DOStatusParameterName = GlobalValues.ProductModel == DriveProductModel.ISA_8E ? "PD.103" : "PD-31";
            string DIFunctionParameterName = GlobalValues.ProductModel == DriveProductModel.ISA_8E ? "PC.000" : "PC-01";
            string DOFunctionParameterName = GlobalValues.ProductModel == DriveProductModel.ISA_8E ? "PC.100" : "PC-10";
            int numDI = GlobalValues.ProductModel == DriveProductModel.ISA_8E ? 6 : 9;
            int numDO = GlobalValues.ProductModel == DriveProductModel.ISA_8E ? 3 : 6;
            List<int> diParameterValues = new List<int>();
            List<int> doParameterValues = new List<int>();
            string statusParameterName = string.Empty;

            int dataAddr = 0;
            dataAddr = Convert.ToInt32((DeviceInfoDatabase.getAddrMapped(DIStatusParameterName).Substring(2, 4)), 16);
            // The raw status words are kept on the result; the local copies below are shifted, not
            // these fields.
            digitalIOInfo.ActiveInputValue = (int)myCommunication.issueIOCommand(ServoCommunication.CommandType.GET_WORKING_VALUE, dataAddr);
            dataAddr = Convert.ToInt32((DeviceInfoDatabase.getAddrMapped(DOStatusParameterName).Substring(2, 4)), 16);
            digitalIOInfo.ActiveOutputValue = (int)myCommunication.issueIOCommand(ServoCommunication.CommandType.GET_WORKING_VALUE, dataAddr);
            dataAddr = Convert.ToInt32((DeviceInfoDatabase.getAddrMapped(DIFunctionParameterName).Substring(2, 4)), 16);
            diParameterValues = (List<int>)myCommunication.issueIOCommand(ServoCommunication.CommandType.READ_PARAMETERS, dataAddr, numDI);
            dataAddr = Convert.ToInt32((DeviceInfoDatabase.getAddrMapped(DOFunctionParameterName).Substring(2, 4)), 16);
            doParameterValues = (List<int>)myCommunication.issueIOCommand(ServoCommunication.CommandType.READ_PARAMETERS, dataAddr, numDO);

            if (diParameterValues != null)
            {
                int temp;
                uint tempLogic;
                int diValue = digitalIOInfo.ActiveInputValue;
                for (int i = 1; i <= numDI; i++)
                {
                    // The function word is truncated to 16 bits and kept whole, logic bits
                    // included.
                    digitalIOInfo.DiFuncValueList.Add((ushort)diParameterValues[i - 1]);
                    temp = diParameterValues[i - 1] & 255;
                    tempLogic = (uint)(diParameterValues[i - 1] & 3840) >> 8;
                    string[] diInfo = GetDIParameterInfo(temp);//information = {abbr, code, name};
                    // True means On under the same rule as GetDigitalIOTable's status column.
                    if (tempLogic == 0 || tempLogic == 1)
                    {
                        if ((diValue & (int)1) == tempLogic)
                            digitalIOInfo.DiStatusList.Add(true);
                        else
                            digitalIOInfo.DiStatusList.Add(false);
                    }
                    else
                    {
                        if ((diValue & (int)1) == 1)
                            digitalIOInfo.DiStatusList.Add(true);
                        else
                            digitalIOInfo.DiStatusList.Add(false);
                    }
                    diValue = diValue >> 1;//Using diValue to determine DI signal is on/off, right shift one bit to get the next DI signal status

                    string diFunctionName = string.Empty;
                    if (diInfo != null)
                    {
                        // The description is "abbr: text", or "-" for an unknown code, so the
                        // lists stay aligned by channel.
                        digitalIOInfo.DiFuncDescList.Add(diInfo[0] + ": " + diInfo[2]);
                    }
                    else
                    {
                        digitalIOInfo.DiFuncDescList.Add("-");
                    }
                }
            }
            if (doParameterValues != null)
            {
                int temp;
                uint tempLogic;
                int doValue = digitalIOInfo.ActiveOutputValue;
                for (int i = 1; i <= numDO; i++)
                {
                    digitalIOInfo.DoFuncValueList.Add((ushort)doParameterValues[i - 1]);
                    temp = doParameterValues[i - 1] & 255;
                    tempLogic = (uint)(doParameterValues[i - 1] & 256) >> 8;
                    string[] doInfo = GetDOParameterInfo(temp);
                    // False here corresponds to Off in GetDigitalIOTable: the status bit equals
                    // the logic bit.
                    if ((doValue & (int)1) == tempLogic)
                    {
                        digitalIOInfo.DoStatusList.Add(false);
                    }
                    else
                    {
                        digitalIOInfo.DoStatusList.Add(true);
                    }

                    doValue = doValue >> 1;

                    string doFunctionName = string.Empty;
                    if (doInfo != null)
                    {
                        digitalIOInfo.DoFuncDescList.Add(doInfo[0] + ": " + doInfo[2]);
                    }
                    else
                    {
                        digitalIOInfo.DoFuncDescList.Add("-");
                    }
                }
            }
            return digitalIOInfo;
        }

        public bool TurnServoOnOff(bool turnOn)
        {
            // ISA_8E reports success without any drive exchange.
            if (GlobalValues.ProductModel == DriveProductModel.ISA_8E)
            {
                return true;
            }

            // Reads the first input function word, where GetDigitalIOTable's input block starts on
            // this model, then the input status word.
            int dataAddr = Convert.ToInt32((DeviceInfoDatabase.getAddrMapped("PC-01").Substring(2, 4)), 16);
            int oriValue = (int)myCommunication.issueIOCommand(ServoCommunication.CommandType.GET_WORKING_VALUE, dataAddr);

            dataAddr = Convert.ToInt32((DeviceInfoDatabase.getAddrMapped("PD-32").Substring(2, 4)), 16);
            int newValue = (int)myCommunication.issueIOCommand(ServoCommunication.CommandType.GET_WORKING_VALUE, dataAddr);

            // Bit 8 of the function word is compared with status bit 0; only bit 8 is used, not
            // the four-bit logic field. Equal values mean the first input is On. A write happens
            // only when the request differs: with logic 1, bit 0 clear and turnOn, the values
            // differ, so bit 0 is flipped to 1.
            if ((!turnOn && (oriValue & 256) >> 8 == (newValue & 1)) || (turnOn && (oriValue & 256) >> 8 != (newValue & 1)))
            {
                // Subtracting or adding 1 flips bit 0 alone and leaves the other channels' bits
                // unchanged.
                if ((newValue & 1) == 1)
                {
                    newValue--;
                }
                else
                {
                    newValue++;
                }
                if ((ParameterWriteResult)myCommunication.issueIOCommand(ServoCommunication.CommandType.SET_WORKING_VALUE, dataAddr, newValue) == ParameterWriteResult.Success)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // Already in the requested state, so nothing is written.
                return true;
            }
        }

        /// <summary>
        /// Get parameter speed, acceleration time, deceleration time and scurve value.
        /// </summary>
        /// <param name="speed"></param>
        /// <param name="accTime"></param>
        /// <param name="decTime"></param>
        /// <param name="sCurve"></param>
        /// <returns></returns>
        public bool getJOGPositionInfo(ref int speed, ref int accTime, ref int decTime, ref int sCurve)
        {
            int dataAddr = 0;
            // ISA_8E looks up speed through PA.200 and uses the fixed addresses 0x6808, 0x680A and
            // 0x680C, two apart, for the rest; other models look up PD-30, PB-03, PB-04 and PB-05.
            if (GlobalValues.ProductModel != DriveProductModel.ISA_8E)
            {
                dataAddr = Convert.ToInt32(DeviceInfoDatabase.getAddrMapped("PD-30").Substring(2, 4), 16);
            }
            else
            {
                dataAddr = Convert.ToInt32(DeviceInfoDatabase.getAddrMapped("PA.200").Substring(2, 4), 16);
            }
            // Each of the four values takes its own exchange; the method returns true unless an
            // exception propagates.
            speed = (int)myCommunication.issueIOCommand(ServoCommunication.CommandType.GET_WORKING_VALUE, dataAddr);

            if (GlobalValues.ProductModel != DriveProductModel.ISA_8E)
            {
                dataAddr = Convert.ToInt32(DeviceInfoDatabase.getAddrMapped("PB-03").Substring(2, 4), 16);
            }
            else
            {
                dataAddr = 0x6808;
            }
            accTime = (int)myCommunication.issueIOCommand(ServoCommunication.CommandType.GET_WORKING_VALUE, dataAddr);

            if (GlobalValues.ProductModel != DriveProductModel.ISA_8E)
            {
                dataAddr = Convert.ToInt32(DeviceInfoDatabase.getAddrMapped("PB-04").Substring(2, 4), 16);
            }
            else
            {
                dataAddr = 0x680a;
            }
            decTime = (int)myCommunication.issueIOCommand(ServoCommunication.CommandType.GET_WORKING_VALUE, dataAddr);

            if (GlobalValues.ProductModel != DriveProductModel.ISA_8E)
            {
                dataAddr = Convert.ToInt32(DeviceInfoDatabase.getAddrMapped("PB-05").Substring(2, 4), 16);
            }
            else
            {
                dataAddr = 0x680C;
            }
            sCurve = (int)myCommunication.issueIOCommand(ServoCommunication.CommandType.GET_WORKING_VALUE, dataAddr);
            return true;
        }

        /// <summary>
        /// Set speed, acceleration and deceleration time.
        /// </summary>
        /// <param name="speed"></param>
        /// <param name="accDecTime"></param>
        /// <returns></returns>
        public ErrorCode SetJOGInfo(uint speed, uint accDecTime)
        {
            ErrorCode errorResult = ErrorCode.SUCCESS;
            int dataAddr = 0;
            if (GlobalValues.ProductModel != DriveProductModel.ISA_8E)
            {
                dataAddr = Convert.ToInt32(DeviceInfoDatabase.getAddrMapped("PD-30").Substring(2, 4), 16);
            }
            else
            {
                // On ISA_8E, speed goes to the fixed address 0x190, as in SetParameterValue.
                dataAddr = 0x190;
            }
            // A failed speed write returns ERROR_CHANGE_VALUE_FAIL at once, without touching the
            // ramp times.
            if (ParameterWriteResult.Success != (ParameterWriteResult)myCommunication.issueIOCommand(ServoCommunication.CommandType.SET_WORKING_VALUE, dataAddr, speed))
            {
                errorResult = ErrorCode.ERROR_CHANGE_VALUE_FAIL;
            }
            else
            {
                if (GlobalValues.ProductModel != DriveProductModel.ISA_8E)
                {
                    dataAddr = Convert.ToInt32(DeviceInfoDatabase.getAddrMapped("PB-03").Substring(2, 4), 16);
                }
                else
                {
                    dataAddr = 0x6808;
                }
                // One value sets both ramps: first at the acceleration address, then at that
                // address plus 2. On ISA_8E, 0x6808 plus 2 is 0x680A; on other models it is the
                // PB-03 address plus 2, not a lookup of PB-04.
                if (ParameterWriteResult.Success != (ParameterWriteResult)myCommunication.issueIOCommand(ServoCommunication.CommandType.SET_WORKING_VALUE, dataAddr, accDecTime))
                {
                    errorResult = ErrorCode.ERROR_CHANGE_ACCTIME_FAIL;
                }
                // Both ramp writes are attempted even if the first fails, and either failure
                // reports the same ERROR_CHANGE_ACCTIME_FAIL.
                if (ParameterWriteResult.Success != (ParameterWriteResult)myCommunication.issueIOCommand(ServoCommunication.CommandType.SET_WORKING_VALUE, dataAddr + 2, accDecTime))
                {
                    errorResult = ErrorCode.ERROR_CHANGE_ACCTIME_FAIL;
                }
            }
            return errorResult;
        }

        /// <summary>
        /// Check if motion is completed.
        /// </summary>
        /// <returns></returns>
        public bool checkMotionIsCompleted(UniqueCommandType type)
        {
            // Only POSITION can report completion; JOG and other types give false.
            if (type == UniqueCommandType.POSITION)
            {
                // Both the command's bool reply and GlobalValues.MotionIsCompleted must be true;
                // the flag is read only after the command succeeds.
                if ((bool)myCommunication.issueIOCommand(ServoCommunication.CommandType.CHECK_MOTION_STATE, null))
                {
                    if (GlobalValues.MotionIsCompleted)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Set parameters of manual jog operation.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="dataArray"></param>
        /// <returns></returns>
        public ErrorCode setJOGPositionInfo(UniqueCommandType type, ushort[] dataArray)
        {
            // A null array returns ERROR_ARGUMENT_FAIL with no exchange; otherwise the words go to
            // SET_MOTION_VALUE2 unchanged.
            if (dataArray == null)
            {
                return ErrorCode.ERROR_ARGUMENT_FAIL;
            }
            return (ErrorCode)myCommunication.issueIOCommand(ServoCommunication.CommandType.SET_MOTION_VALUE2, type, dataArray);
        }

        /// <summary>
        /// Set command flags for JOG and POSITION motion.
        /// </summary>
        /// <param name="type">motion type</param>
        /// <param name="state">motion state</param>
        /// <returns></returns>
        public ErrorCode setJOGPositionInfo(UniqueCommandType type, MotionState state, MotionParameters parameters = null, bool isSupportServoOn = false)
        {
            ErrorCode result = ErrorCode.SUCCESS;
            switch (type)
            {
                case UniqueCommandType.JOG:
                    switch (state)
                    {
                        case MotionState.START:
                            if (parameters != null)
                            {
                                // Speed and ramp are rewritten only when marked as changed. Their
                                // result is kept and a direction failure is ORed into it, so both
                                // errors can appear together.
                                if (parameters.isSettingsChanged)
                                {
                                    result = SetJOGInfo(parameters.speed, parameters.accDecTime);
                                }
        
                                // UP sends 0x0003; any other direction sends 0x0005.
                                ushort moveDirection = parameters.direction == RotateDirection.UP ? (ushort)0x0003 : (ushort)0x0005;

                                if ((ErrorCode)myCommunication.issueIOCommand(ServoCommunication.CommandType.SET_MOTION_VALUE, UniqueCommandType.JOG, moveDirection) != ErrorCode.SUCCESS)
                                {
                                    result |= ErrorCode.ERROR_GET_STATUS_FAIL;
                                }
                            }
                            else
                            {
                                // Without parameters, START sends 0x0001, the same word STOP
                                // sends.
                                if ((ErrorCode)myCommunication.issueIOCommand(ServoCommunication.CommandType.SET_MOTION_VALUE, UniqueCommandType.JOG, 0x0001) != ErrorCode.SUCCESS)
                                {
                                    result = ErrorCode.ERROR_GET_STATUS_FAIL;
                                }
                            }
                            break;
                        case MotionState.STOP:
                            result = (ErrorCode)myCommunication.issueIOCommand(ServoCommunication.CommandType.SET_MOTION_VALUE, UniqueCommandType.JOG, 0x0001); //Active
                            // Any reply other than success becomes ERROR_GET_STATUS_FAIL, so the
                            // exact code is lost.
                            if (result != ErrorCode.SUCCESS)
                            {
                                result = ErrorCode.ERROR_GET_STATUS_FAIL;
                            }
                            break;
                        case MotionState.FORCE_STOP:
                            // Sends two words in sequence, 0x0001 then 0x0000, and ORs both
                            // results, so a failure in either is kept.
                            result = (ErrorCode)myCommunication.issueIOCommand(ServoCommunication.CommandType.SET_MOTION_VALUE, UniqueCommandType.JOG, 0x0001);
                            result |= (ErrorCode)myCommunication.issueIOCommand(ServoCommunication.CommandType.SET_MOTION_VALUE, UniqueCommandType.JOG, 0x0000);
                            break;
                        default:
                            result = ErrorCode.ERROR;
                            break;
                    }
                    break;
                case UniqueCommandType.POSITION:
                    object[] dataArray = null;
                    // isSupportServoOn sets 0x200 and parameters.isServoOn adds 0x100; the state
                    // bits are added after the frame is built.
                    ushort data1 = isSupportServoOn ? (ushort)0x200 : (ushort)0x0000;
                    if (parameters != null)
                    {
                        data1 = (ushort)(data1 | (parameters.isServoOn ? 0x100 : 0x0000));
                        // Full POSITION frame: type, a placeholder for the command word, distance
                        // split into high and low 16 bits (0x00012345 gives 0x0001 and 0x2345),
                        // then speed, ramp, repeat count and dwell as ushort, then settling time
                        // and the one-way flag as given.
                        dataArray = new object[] { UniqueCommandType.POSITION, 0x0000, (ushort)((parameters.distance & 0xFFFF0000) >> 16), (ushort)(parameters.distance & 0x0000FFFF), (ushort)parameters.speed, (ushort)parameters.accDecTime, (ushort)parameters.repeatTimes, (ushort)parameters.dwellTime, parameters.settlingTime, (parameters.isOneWayRepeat ? 1 : 0) };
                    }
                    else
                    {
                        // Without parameters, only the type and the command word are sent.
                        dataArray = new object[] { UniqueCommandType.POSITION, data1 };
                    }
                    // START, PAUSE, STOP and FORCE_STOP read fields of parameters, so those states
                    // need a non-null parameters argument.
                    switch (state)
                    {
                        case MotionState.ACTIVE:
                            data1 |= 0x0001;
                            break;
                        case MotionState.INACTIVE:
                            data1 |= 0x0000;
                            break;
                        case MotionState.START:
                            data1 |= 0x0001;
                            data1 += (ushort)(parameters.isGearValid ? 0x2 : 0x0);
                            // Example with support on, servo-on false, gear valid and UP: 0x200 |
                            // 0x1 = 0x201, plus 0x2 = 0x203, plus 0x4 = 0x207.
                            data1 += (ushort)(parameters.direction == RotateDirection.UP ? 0x4 : 0x8);
                            break;
                        case MotionState.PAUSE:
                            data1 |= 0x0011;
                            data1 += (ushort)(parameters.isGearValid ? 0x2 : 0x0);
                            break;
                        case MotionState.STOP:
                            data1 |= 0x0021;
                            data1 += (ushort)(parameters.isGearValid ? 0x2 : 0x0);
                            break;
                        case MotionState.FORCE_STOP:
                            data1 |= 0x0041;
                            data1 += (ushort)(parameters.isGearValid ? 0x2 : 0x0);
                            break;
                        case MotionState.SERVO_ON:
                            data1 |= 0x0101;
                            break;
                        case MotionState.SERVO_OFF:
                            data1 |= 0x0001;
                            break;
                    }
                    // The finished word replaces slot 1 after the switch, so the value placed
                    // there when the frame was built is not the one sent.
                    dataArray.SetValue(data1, 1);
                    result = (ErrorCode)myCommunication.issueIOCommand(ServoCommunication.CommandType.SET_MOTION_VALUE, dataArray);
                    break;
                default:
                    result = ErrorCode.ERROR;
                    break;
            }
            return result;
        }

        
        /// <summary>
        /// Set command flags of one touch tuning.
        /// </summary>
        /// <param name="isStartFlagOn">Is auto tuning start flag on?</param>
        /// <param name="isLowRigidity">Is auto tuning low rigidity mode applied?</param>
        /// <returns></returns>
        public bool SetAutoTuningInfo(bool isStartFlagOn, bool isLowRigidity = false)
        {
            // Bit 0 carries the start flag and bit 6 (0x0040) the low-rigidity flag, so both true
            // gives 0x0041.
            ushort data1 = isStartFlagOn ? (ushort)0x0001 : (ushort)0x0000;
            data1 = (ushort)(data1 | (isLowRigidity ? 0x0040 : 0x0000));
            object[] dataArray = new object[] { UniqueCommandType.AUTO_TUNING, data1 };
            // The command's result is not examined; the method returns true whenever nothing
            // throws.
            myCommunication.issueIOCommand(ServoCommunication.CommandType.SET_MOTION_VALUE,dataArray);
            return true;
        }

        /// <summary>
        /// Get flags of one touch tuning and tuning result.
        /// </summary>
        /// <returns></returns>
        public OneTouchTuningParameters GetAutoTuningInfo()
        {
            return (OneTouchTuningParameters)myCommunication.issueIOCommand(ServoCommunication.CommandType.GET_AUTO_TUNING_DATA, null);
        }

        /// <summary>
        /// Get value of command flag of uniquecommand. Used for signal test function.
        /// </summary>
        /// <param name="subCode">uniquecommand sub code</param>
        /// <param name="startAddr">start address</param>
        public ushort GetUniqueCommandFlag(byte subCode, byte startAddr)
        {
            return (ushort)myCommunication.issueIOCommand(ServoCommunication.CommandType.GET_UNIQUE_COMMAND_FLAG, subCode, startAddr);
        }

        /// <summary>
        /// Get position mode info.
        /// </summary>
        /// <param name="isCompleted"></param>
        /// <param name="settlingTime"></param>
        /// <returns></returns>
        public bool GetPositionModeInfo(ref bool isCompleted, ref ushort settlingTime)
        {
            // A null reply returns false and leaves both ref arguments as passed.
            ushort[] dataArray = (ushort[])myCommunication.issueIOCommand(ServoCommunication.CommandType.GET_POSITION_DATA, null);
            if (dataArray == null)
            {
                return false;
            }
            // Bit 7 of word 0 gives completion: 0x0085 counts as complete and 0x0005 does not.
            // Word 7 is the settling time, so the reply needs at least eight words.
            isCompleted = (dataArray[0] & 0x80) == 0x80 ? true : false;
            settlingTime = dataArray[7];
            return true;
        }

        /// <summary>
        /// Change parameter values(speed, acc/dec time, s-curve) in manual jog operation.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="value">new value</param>
        /// <returns></returns>
        public bool SetParameterValue(MotionParameterType type, int value)
        {
            int dataAddr = 0;
            // The addresses match those used per model by getJOGPositionInfo and SetJOGInfo, so
            // the three methods stay consistent only if they are changed together.
            switch (type)
            {
                case MotionParameterType.SPEED:
                    if (GlobalValues.ProductModel != DriveProductModel.ISA_8E)
                    {
                        dataAddr = Convert.ToInt32(DeviceInfoDatabase.getAddrMapped("PD-30").Substring(2, 4), 16);
                    }
                    else
                    {
                        dataAddr = 0x0190;
                    }
                    break;
                case MotionParameterType.ACCTIME:
                    if (GlobalValues.ProductModel != DriveProductModel.ISA_8E)
                    {
                        dataAddr = Convert.ToInt32(DeviceInfoDatabase.getAddrMapped("PB-03").Substring(2, 4), 16);
                    }
                    else
                    {
                        dataAddr = 0x6808;
                    }
                    break;
                case MotionParameterType.DECTIME:
                    if (GlobalValues.ProductModel != DriveProductModel.ISA_8E)
                    {
                        dataAddr = Convert.ToInt32(DeviceInfoDatabase.getAddrMapped("PB-04").Substring(2, 4), 16);
                    }
                    else
                    {
                        dataAddr = 0x680A;
                    }
                    break;
                case MotionParameterType.SCURVE:
                    if (GlobalValues.ProductModel != DriveProductModel.ISA_8E)
                    {
                        dataAddr = Convert.ToInt32(DeviceInfoDatabase.getAddrMapped("PB-05").Substring(2, 4), 16);
                    }
                    else
                    {
                        dataAddr = 0x680C;
                    }
                    break;

            }
            // True only when the write reports Success.
            if ((ParameterWriteResult)myCommunication.issueIOCommand(ServoCommunication.CommandType.SET_WORKING_VALUE, dataAddr, value) == ParameterWriteResult.Success)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Get MSC_SUPPORT value.
        /// </summary>
        /// <returns></returns>
        public bool CheckMSCSupported()
        {
            // ISA_8E returns false with no exchange; other models read PP-66 and report support
            // only for a value of exactly 1.
            if (GlobalValues.ProductModel != DriveProductModel.ISA_8E)
            {
                string dataAddrString = DeviceInfoDatabase.getAddrMapped("PP-66");
                int dataAddr = Convert.ToInt32(dataAddrString.Substring(2, 4), 16);
                if ((int)myCommunication.issueIOCommand(ServoCommunication.CommandType.GET_WORKING_VALUE, dataAddr) == 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        public ParameterWriteResult WriteParameters(string firstParameterName, int[] dataArray)
        {
            string dataAddrString = DeviceInfoDatabase.getAddrMapped(firstParameterName);
            int dataAddr = Convert.ToInt32(dataAddrString.Substring(2, 4), 16);
            // The frame is the start address followed by the values, so {5, 7} becomes {address,
            // 5, 7}.
            object[] inputArray = new object[dataArray.Length + 1];
            inputArray[0] = dataAddr;
            dataArray.CopyTo(inputArray, 1);
            return (ParameterWriteResult)myCommunication.issueIOCommand(ServoCommunication.CommandType.WRITE_PARAMETERS, inputArray);
        }

        /// <summary>
        /// Get all parameter categories info.
        /// </summary>
        /// <returns></returns>
        public List<ParameterCategoryInfo> GetParameterCategoriesInfo()
        {
            ParameterCategoryInfo categoryInfo;
            ParameterCategoryInfo.ParameterInfo parameterInfo;
            string[] tempStrings;
            string optionValue;
            string valueDescription;
            string bitMaskDescription;
            bool isHex;
            DataTable temp = DeviceInfoDatabase.getAllData(DeviceInfoDatabase.Table.PARAMETER_CATEGORIES);
            List<ParameterCategoryInfo> infoList = new List<ParameterCategoryInfo>();
            // A null category table returns an empty list, not null.
            if (temp != null)
            {
                for (int i = 0; i < temp.Rows.Count; i++)
                {
                    categoryInfo = new ParameterCategoryInfo(Convert.ToInt32(temp.Rows[i]["id"]), temp.Rows[i]["category"].ToString());
                    // Parameters are fetched by the numeric category id as text; a category with
                    // no parameter table is still added, with an empty list.
                    DataTable parametersTemp = DeviceInfoDatabase.getParametersByCategory(categoryInfo.CategoryId.ToString());
                    if (parametersTemp != null)
                    {
                        for (int j = 0; j < parametersTemp.Rows.Count; j++)
                        {
                            optionValue = parametersTemp.Rows[j]["option_value"].ToString();
                            // Any "NA" in option_value leaves both descriptions empty; otherwise
                            // the text must split on "..." into at least two parts, or indexing
                            // [1] throws.
                            if (optionValue.Contains("NA"))
                            {
                                bitMaskDescription = string.Empty;
                                valueDescription = string.Empty;
                            }
                            else
                            {
                                tempStrings = optionValue.Split(new string[] { "..." }, StringSplitOptions.RemoveEmptyEntries);
                                // Example: for 0~5 in quotes, then "...", then [15:HEX, the value
                                // description is 0~5 and the mask description is 15.
                                valueDescription = tempStrings[0].Substring(1, tempStrings[0].Length - 2);//abc->"abc"->abc
                                bitMaskDescription = tempStrings[1].Substring(1, tempStrings[1].IndexOf(':') - 1);//129:12->129
                            }
                            // isHex compares everything after the first ':' in the whole string
                            // with "HEX", so the example is hex, but a value description
                            // containing ':' makes it false; with no ':' at all, the whole string
                            // is compared.
                            isHex = optionValue.Substring(optionValue.IndexOf(':') + 1).Equals("HEX") ? true : false;
                            parameterInfo = new ParameterCategoryInfo.ParameterInfo(parametersTemp.Rows[j]["parameter_group_code"].ToString(),
                                parametersTemp.Rows[j]["string_value"].ToString(),
                                parametersTemp.Rows[j]["abbr_name"].ToString(),
                                parametersTemp.Rows[j]["mode"].ToString(),
                                parametersTemp.Rows[j]["unit"].ToString(),
                                parametersTemp.Rows[j]["unit_convert"].ToString(),
                                bitMaskDescription,
                                valueDescription,
                                isHex);
                            categoryInfo.ParameterList.Add(parameterInfo);
                        }
                    }
                    infoList.Add(categoryInfo);
                }
            }
            return infoList;
        }

        /// <summary>
        /// Complete categories info list.
        /// </summary>
        /// <param name="infoList"></param>
        public void CompleteParameterCategoriesInfo(List<ParameterCategoryInfo> infoList)
        {
            foreach (ParameterCategoryInfo parameterCategoryInfo in infoList)
            {
                // Values are re-read on each call, one exchange per parameter in ParameterList
                // order, so ParameterValueList[k] belongs to ParameterList[k].
                parameterCategoryInfo.ParameterValueList.Clear();
                foreach (ParameterCategoryInfo.ParameterInfo parameter in parameterCategoryInfo.ParameterList)
                {
                    int dataAddr = Convert.ToInt32((DeviceInfoDatabase.getAddrMapped(parameter.ParameterName).Substring(2, 4)), 16);
                    parameterCategoryInfo.ParameterValueList.Add((int)myCommunication.issueIOCommand(ServoCommunication.CommandType.GET_WORKING_VALUE, dataAddr));
                }
            }
        }

        /// <summary>
        /// Complete categories info list with 'Read Multiple Parameters' function.
        /// </summary>
        /// <param name="infoList"></param>
        public void CompleteParameterGroupInfo(List<ParameterCategoryInfo> infoList)
        {
            foreach (ParameterCategoryInfo parameterCategoryInfo in infoList)
            {
                // One block read per category, starting at the parameter named CategoryName plus
                // "-00" (category "PA" starts at "PA-00") and reading ParameterNumbers values; the
                // list object is replaced rather than filled.
                int dataAddr = Convert.ToInt32((DeviceInfoDatabase.getAddrMapped(parameterCategoryInfo.CategoryName + "-00").Substring(2, 4)), 16);
                parameterCategoryInfo.ParameterValueList = (List<int>)myCommunication.issueIOCommand(ServoCommunication.CommandType.READ_PARAMETERS, dataAddr, parameterCategoryInfo.ParameterNumbers);
            }
        }

        /// <summary>
        /// Check if "Read Multiple Parameters" function supported.
        /// </summary>
        /// <returns></returns>
        public bool IsMultipleSignalsRead()
        {
            return (bool)myCommunication.issueIOCommand(ServoCommunication.CommandType.CHECK_MULTIPLE_SIGNALS_SUPPORT, null);
        }

        /// <summary>
        /// Get parameter bitmask and value description.
        /// </summary>
        /// <param name="parameter"></param>
        /// <param name="optionDescription"></param>
        /// <param name="maskDescription"></param>
        public void GetParameterOptionDescription(string parameter, out DataTable optionDescription, out DataTable maskDescription)
        {
            optionDescription = DeviceInfoDatabase.getParameterOptionDescription(parameter);
            maskDescription = DeviceInfoDatabase.getParameterMaskDescription(parameter);
        }

        /// <summary>
        /// Returns the raw 14-byte reply; CheckeCam_Process sends the same pair of commands and
        /// decodes bytes 2 to 5.
        /// </summary>
        public byte[] GeteCam_PntNum()
        {
            byte[] RecvData = null;

            try
            {
                // eCam reads take two steps: SET_ECAM_VALUE returns a byte reply, which is passed
                // to GET_ECAM_VALUE along with the expected response length, 14 here. An exception
                // in either step gives null.
                RecvData = (byte[])myCommunication.issueIOCommand(ServoCommunication.CommandType.SET_ECAM_VALUE, eCam_CMD.GET_PNTINFO, 0, 0);
                byte[] result = (byte[])myCommunication.issueIOCommand(ServoCommunication.CommandType.GET_ECAM_VALUE, eCam_CMD.GET_PNTINFO, 14, RecvData);
                return result;
            }
            catch
            {
                return null;
            }
        }

        public byte[] GeteCam_EEY(ushort _datalen, ushort _eeAddress)
        {
            byte[] RecvData = null;

            try
            {
                RecvData = (byte[])myCommunication.issueIOCommand(ServoCommunication.CommandType.SET_ECAM_VALUE, eCam_CMD.GET_YEE_PNT_VALUE, _datalen, _eeAddress);

                // The expected length is two bytes per requested word plus five, so 120 words
                // expect 245 bytes.
                byte[] result = (byte[])myCommunication.issueIOCommand(ServoCommunication.CommandType.GET_ECAM_VALUE, eCam_CMD.GET_YEE_PNT_VALUE, _datalen * 2 + 5, RecvData);
                return result;
            }
            catch
            {
                return null;
            }
        }

        public byte[] GeteCam_EEX(ushort _datalen, ushort _eeAddress)
        {
            byte[] RecvData = null;

            try
            {
                RecvData = (byte[])myCommunication.issueIOCommand(ServoCommunication.CommandType.SET_ECAM_VALUE, eCam_CMD.GET_XEE_PNT_VALUE, _datalen, _eeAddress);

                // Same framing as GeteCam_EEY, with the X command code.
                byte[] result = (byte[])myCommunication.issueIOCommand(ServoCommunication.CommandType.GET_ECAM_VALUE, eCam_CMD.GET_XEE_PNT_VALUE, _datalen * 2 + 5, RecvData);
                return result;
            }
            catch
            {
                return null;
            }
        }

        public byte[] WriteCam_EEY(ushort _datalen, ushort _eeAddress, byte[] data)
        {
            byte[] RecvData = null;

            try
            {
                // Writes pass null for the flag argument and the data buffer last; the
                // confirmation reply is expected to be 8 bytes.
                RecvData = (byte[])myCommunication.issueIOCommand(ServoCommunication.CommandType.SET_ECAM_WRITE, eCam_CMD.WRITE_YEE_PNT_VALUE, _datalen, _eeAddress, null, data);

                byte[] result = (byte[])myCommunication.issueIOCommand(ServoCommunication.CommandType.GET_ECAM_VALUE, eCam_CMD.WRITE_YEE_PNT_VALUE, 8, RecvData);
                return result;
            }
            catch
            {
                return null;
            }
        }

        public byte[] WriteCam_EEX(ushort _datalen, ushort _eeAddress, byte[] data)
        {
            byte[] RecvData = null;

            try
            {
                RecvData = (byte[])myCommunication.issueIOCommand(ServoCommunication.CommandType.SET_ECAM_WRITE, eCam_CMD.WRITE_XEE_PNT_VALUE, _datalen, _eeAddress, null, data);

                byte[] result = (byte[])myCommunication.issueIOCommand(ServoCommunication.CommandType.GET_ECAM_VALUE, eCam_CMD.WRITE_XEE_PNT_VALUE, 8, RecvData);
                return result;
            }
            catch
            {
                return null;
            }
        }

        public byte[] GeteCurve_Y(ushort _num, ushort _eeAddress)
        {
            // The buffer holds _num points of four bytes each, read as _num * 2 words of two
            // bytes.
            byte[] RecvData = new byte[_num * 4];
            ushort eeAddress = _eeAddress;

            try
            {
                int dataLen = _num * 2;
                // Reads at most 120 words (240 bytes) per exchange and advances the address by
                // 120. For example, _num 100 gives 200 words: 120 at _eeAddress, then 80 at
                // _eeAddress + 120, for 240 + 160 = 400 bytes.
                for (int position = 0; dataLen > 0; )
                {
                    if (dataLen <= 120)
                    {
                        byte[] result = GeteCam_EEY(Convert.ToUInt16(dataLen.ToString()), eeAddress);

						// One failed chunk discards everything read so far and returns null.
						if (result == null)
							return null;

                        // Only the first dataLen * 2 bytes of the reply are copied, taken from its
                        // start.
                        Array.Copy(result, 0, RecvData, position, dataLen * 2);
                        position += dataLen * 2;
                        dataLen = 0;
                    }
                    else
                    {
                        byte[] result = GeteCam_EEY(120, eeAddress);

						if (result == null)
							return null;

                        Array.Copy(result, 0, RecvData, position, 240);
                        position += 240;
                        dataLen -= 120;
                        eeAddress += 120;
                    }
                }
                return RecvData;
            }

            catch
            {
                return null;
            }
        }

        /// <summary>
        /// X points are two bytes each and reads always start at 0xA800; _num 150 reads 120 words,
        /// then 30, for 300 bytes in total.
        /// </summary>
        public byte[] GeteCurve_X(ushort _num)
        {
            byte[] RecvData = new byte[_num * 2];
            ushort eeAddress = 0xA800;

            try
            {
                int dataLen = _num;
                for (int position = 0; dataLen > 0; )
                {
                    if (dataLen <= 120)
                    {
                        byte[] result = GeteCam_EEX(Convert.ToUInt16(dataLen.ToString()), eeAddress);

						if (result == null)
							return null;

                        Array.Copy(result, 0, RecvData, position, dataLen * 2);
                        position += dataLen * 2;
                        dataLen = 0;
                    }
                    else
                    {
                        byte[] result = GeteCam_EEX(120, eeAddress);

						if (result == null)
							return null;

                        Array.Copy(result, 0, RecvData, position, 240);
                        position += 240;
                        dataLen -= 120;
                        eeAddress += 120;
                    }
                }
                return RecvData;
            }
            catch
            {
                return null;
            }
        }

        public bool SeteCurve_Y(byte[] data)
        {
            // Y curve writes start at 0xA000, while GeteCurve_Y reads from the caller's
            // _eeAddress.
            ushort eeAddress = 0xA000;
            // A single 240-byte buffer is reused; clearing it first means a short final chunk is
            // padded with zeros.
            byte[] bufferData = new byte[240];
            int Length = data.Length;
            for (int position = 0; Length > 0; )
            {
                // The final chunk passes its byte count as _datalen, while full chunks pass 240.
                // For example, 300 bytes write 240 at 0xA000, then 60 at 0xA000 + 120.
                if (Length <= 240)
                {
                    Array.Clear(bufferData,0,240);
                    Array.Copy(data, position, bufferData, 0, Length);
                    // A null reply for any chunk stops at once with false; chunks already written
                    // stay written.
                    if (WriteCam_EEY(Convert.ToUInt16(Length.ToString()), eeAddress, bufferData) == null)
                    {
                        return false;
                    }
                    position += Length;
                    Length = 0;
                }
                else
                {
                    Array.Clear(bufferData, 0, 240);
                    Array.Copy(data, position, bufferData, 0, 240);
                    if (WriteCam_EEY(240, eeAddress,bufferData) == null)
                    {
                        return false;
                    }
                    position += 240;
                    Length -= 240;
                    // 240 bytes are 120 registers, as for X and for the reads.
                    eeAddress += 120;
                }
            }
            return true;
        }

        public bool SeteCurve_X(byte[] data)
        {
            // Same chunking as SeteCurve_Y, starting at 0xA800, the address GeteCurve_X reads
            // from.
            ushort eeAddress = 0xA800;
            byte[] bufferData = new byte[240];
            int Length = data.Length;
            for (int position = 0; Length > 0; )
            {
                if (Length <= 240)
                {
                    Array.Clear(bufferData, 0, 240);
                    Array.Copy(data, position, bufferData, 0, Length);
                    if (WriteCam_EEX(Convert.ToUInt16(Length.ToString()), eeAddress, bufferData) == null)
                    {
                        return false;
                    }
                    position += Length;
                    Length = 0;
                }
                else
                {
                    Array.Clear(bufferData, 0, 240);
                    Array.Copy(data, position, bufferData, 0, 240);
                    if (WriteCam_EEX(240, eeAddress, bufferData) == null)
                    {
                        return false;
                    }
                    position += 240;
                    Length -= 240;
                    eeAddress += 120;
                }
            }
            return true;
        }

        public bool SeteCam_Flag(ushort _datalen, byte _flag)
        {
            byte[] RecvData = null;

            try    
            {
                // The flag write passes null for the address and the data; any non-null 8-byte
                // confirmation counts as success.
                RecvData = (byte[])myCommunication.issueIOCommand(ServoCommunication.CommandType.SET_ECAM_WRITE, eCam_CMD.WRITE_PNTINFO, _datalen, null, _flag, null);

                byte[] result = (byte[])myCommunication.issueIOCommand(ServoCommunication.CommandType.GET_ECAM_VALUE, eCam_CMD.WRITE_PNTINFO, 8, RecvData);

                if (result != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        public void CheckeCam_Process(out ushort _result,out ushort _pnum)
        {
            byte[] RecvData = null;

            try
            {
                RecvData = (byte[])myCommunication.issueIOCommand(ServoCommunication.CommandType.SET_ECAM_VALUE, eCam_CMD.GET_PNTINFO, 0, 0);

                byte[] result = (byte[])myCommunication.issueIOCommand(ServoCommunication.CommandType.GET_ECAM_VALUE, eCam_CMD.GET_PNTINFO, 14, RecvData);

                // Bytes 2-3 and 4-5 of the reply are read big-endian, so 0x01 and 0x2C give 300.
                _result = Convert.ToUInt16((result[2] << 8) + (result[3] & 0xFF));
                _pnum = Convert.ToUInt16((result[4] << 8) + (result[5] & 0xFF));
            }
            catch
            {
                // 0xFFFF in both outputs signals that the exchange threw, which includes a null
                // reply, since indexing null throws here.
                _result = 0xFFFF;
                _pnum = 0xFFFF;
            }
        }
    }
}
