/*
 * Builds SQL text for a device database file and a user-data file and runs it through SqliteCore.
 * The file used is picked from three static names: _dbFileName for product, parameter, alarm and
 * I/O tables, _dbUserData for connections, configuration and history, and _dbPatchedName for an
 * optional patch overlay. SetDatabaseType and then SetCurrentDBInfo set those names, so they must
 * run before the queries. Inserts write a row plus three multilanguage_strings rows, deletes clear
 * child rows and strings before the parent, and reads join strings for GlobalValues.LCID, with
 * parameter and mask readers merging in patch rows.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ServoAPI.app.models
{
    /// <summary>
    /// All members are static, so the three file names and the device type are shared by every
    /// caller in the process; a call to SetDatabaseType or SetCurrentDBInfo changes the file that
    /// every later query in the class reads or writes.
    /// </summary>
    class DeviceInfoDatabase
    {
        /// <summary>
        /// Device database file. Inserts, deletes and most reads of product, parameter, alarm, I/O
        /// and string tables go here. DBE_NewAlarmParamTable and getAlarmInfo also test this name
        /// for the characters 7 and 8, so the chosen file name changes which columns they use.
        /// </summary>
        private static string _dbFileName = "SERVO.db";
        /// <summary>
        /// User-data file for connections, configuration, alarm_history, signal_profiles and
        /// auto_tuning; SetCurrentDBInfo leaves it unchanged when it is passed an empty name.
        /// </summary>
        private static string _dbUserData = "USERDATA.db";
        /// <summary>
        /// Patch file name; empty means no patch. findAllParameter, getParameterOptionDescription,
        /// getParameterMaskDescription and GetPatchDataTable all test for empty before touching it,
        /// and SetDatabaseType does not reset it.
        /// </summary>
        private static string _dbPatchedName = string.Empty;
        /// <summary>
        /// Kept so that SetCurrentDBInfo and GetPatchDataTable can add the LOC_ prefix for any type
        /// other than SERVO.
        /// </summary>
        private static DataStructure.DeviceType _deviceType = DataStructure.DeviceType.SERVO;
        #region Enum Defines
        /// <summary>
        /// Picks the branch in createData, updateData, findData, getAllData, findLastData and
        /// deleteData. Each dispatcher handles a different subset; an unhandled value does nothing
        /// or yields null rather than throwing.
        /// </summary>
        public enum Table
        {
            PRODUCTS,
            PARAMETERS,
            PARAMETER_CATEGORIES,
            PARAMETER_GROUPS,
            PARAMETER_OPTIONS,
            CONNECTIONS,
            SIGNAL_VALUES,
            SIGNAL_PROFILE,
            ALARM_HISTORY,
            AUTO_TUNING,
            OSC_EDIT_PARAMETER,
            CONFIGURATION
        };

        #endregion

        /// <summary>
        /// Convert.ToString turns null or DBNull into an empty string, and each single quote is
        /// doubled so the value fits inside a quoted SQL literal: the text it's becomes it''s.
        /// Numbers and dates come out in their default string form for the current culture.
        /// </summary>
        private static string SqlText(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

        // Muliti device database update 
        public static void SetDatabaseType(DataStructure.DeviceType deviceType)
        {
            // Stored first so that later SetCurrentDBInfo and GetPatchDataTable calls know whether
            // to add the LOC_ prefix.
            _deviceType = deviceType;

            // Only SERVO keeps the plain names; every other device type gets the LOC_ files.
            if (deviceType == DataStructure.DeviceType.SERVO)
            {
                _dbFileName = "SERVO.db";
                _dbUserData = "USERDATA.db";
            }
            else
            {
                _dbFileName = "LOC_SERVO.db";
                _dbUserData = "LOC_USERDATA.db";
            }
        }
        /// <summary>
        /// Call after SetDatabaseType, because the prefix depends on the stored device type. For a
        /// non-SERVO type, dbName A.db becomes LOC_A.db. The patch name is cleared when dbPatched
        /// is exactly --, and an empty dbUserData leaves the current user-data file in place.
        /// </summary>
        public static void SetCurrentDBInfo(string dbName, string dbPatched, string dbUserData = "")
        {
            _dbFileName = (_deviceType == DataStructure.DeviceType.SERVO) ? dbName : "LOC_" + dbName;
            // Only the literal -- marks the absence of a patch; an empty string would give the
            // non-SERVO name LOC_ or, for SERVO, an empty name that the patch checks treat as no
            // patch.
            if (dbPatched != "--")
            {
                _dbPatchedName = (_deviceType == DataStructure.DeviceType.SERVO) ? dbPatched : "LOC_" + dbPatched;
            }
            else
            {
                _dbPatchedName = string.Empty;
            }
            // Without this check a default call would overwrite the user-data file with an empty
            // name or with a bare LOC_.
            if (dbUserData != "")
            {
                _dbUserData = (_deviceType == DataStructure.DeviceType.SERVO) ? dbUserData : "LOC_" + dbUserData;
            }
        }

        // Insert
        public static void createData(Table DataTableName, object Data)
        {
            // CONNECTIONS and CONFIGURATION expect a List of the matching structure and insert one
            // row per element; ALARM_HISTORY expects a single AlarmHistoryInfo. Passing any other
            // object for these tables throws InvalidCastException. The other table values are
            // accepted and ignored.
            switch (DataTableName)
            {
                case Table.CONNECTIONS:
                    List<ServoAPI.app.models.DataStructure.UserConnections> Connections = (List<ServoAPI.app.models.DataStructure.UserConnections>)Data;
                    for (int i = 0; i < Connections.Count; i++)
                    {
                        // Every element is passed the same list size as its second argument, so a
                        // list of three rows gives three statements, each passed 3.
                        InsertConnection(Connections[i], Connections.Count);
                    }
                    break;

                case Table.CONFIGURATION:
                    List<ServoAPI.app.models.DataStructure.UserConfiguration> Configuration = (List<ServoAPI.app.models.DataStructure.UserConfiguration>)Data;
                    for (int i = 0; i < Configuration.Count; i++)
                    {
                        // Same pattern as connections: with two configurations, each insert is
                        // passed 2.
                        InsertConfiguration(Configuration[i], Configuration.Count);
                    }
                    break;

                case Table.ALARM_HISTORY:
                    // A single alarm is one statement, so it is passed 1.
                    InsertAlarmHistory((ServoAPI.app.models.DataStructure.AlarmHistoryInfo)Data, 1);
                    break;

                // These tables are accepted but nothing is written to them.
                case Table.SIGNAL_VALUES:
                    break;

                case Table.SIGNAL_PROFILE:
                    break;

                case Table.AUTO_TUNING:
                    break;

                case Table.OSC_EDIT_PARAMETER:
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Writes one row to the user-data file. default_connection is concatenated without
        /// SqlText, so its default string form is stored; getDefaultConnection later matches the
        /// text True, so a default row is found only when this value prints exactly as True.
        /// </summary>
        private static void InsertConnection(object iData, int count)
        {
            DataStructure.UserConnections _userConnectionsData = (DataStructure.UserConnections)iData;

            SqliteCore.SQLiteInsertUpdateDelete("insert into connections (product_id,saved_name,connection_parameters,default_connection,created_at,updated_at) values ('"
                + SqlText(_userConnectionsData.product_id) + "','" + SqlText(_userConnectionsData.saved_name) + "','" + SqlText(_userConnectionsData.connection_parameter) + "',"
                + "'" + _userConnectionsData.default_connection + "','" + SqlText(_userConnectionsData.created_at) + "','" + SqlText(_userConnectionsData.updated_at) + "');", count, _dbUserData);

        }

        /// <summary>
        /// Same shape as InsertConnection for configuration. IsDefault is stored by its string form
        /// and getDefaultConfiguration and updateConfiguration match on the text True, so it must
        /// print exactly that for a default entry.
        /// </summary>
        private static void InsertConfiguration(object iData, int count)
        {
            DataStructure.UserConfiguration _userConfigurationData = (DataStructure.UserConfiguration)iData;
            SqliteCore.SQLiteInsertUpdateDelete("insert into configuration (saved_name, config_info, is_default, created_at, updated_at) values "
                + "('" + SqlText(_userConfigurationData.SavedName) + "','" + SqlText(_userConfigurationData.ConfigInfo) + "','" + _userConfigurationData.IsDefault + "','" + SqlText(_userConfigurationData.DateCreated) + "','" + SqlText(_userConfigurationData.DateUpdated) + "');", count, _dbUserData);
        }

        /// <summary>
        /// alarmValue goes into the alarm_code column, and alarm_time is the key that deleteData
        /// uses to remove a single entry.
        /// </summary>
        private static void InsertAlarmHistory(object iData, int count)
        {
            DataStructure.AlarmHistoryInfo _AlarmHistoryData = (DataStructure.AlarmHistoryInfo)iData;

            SqliteCore.SQLiteInsertUpdateDelete("insert into alarm_history (alarm_time, alarm_code)" +
                "values ('" + SqlText(_AlarmHistoryData.alarmTime) + "','" + SqlText(_AlarmHistoryData.alarmValue) + "');", count, _dbUserData);
        }

        /// <summary>
        /// For each input row, adds one parameters row and three multilanguage_strings rows, each
        /// string taken from the column named by its cid text. A null table does nothing. Every
        /// listed column must exist in the DataTable, or the row indexer throws before the first
        /// statement for that row.
        /// </summary>
        public static void DBE_NewParamsTable(DataTable iData)
        {
            if (iData != null)
            {
                for (int i = 0; i < iData.Rows.Count; i++)
                {
                    // parameter_group_id is parsed to int first, so a non-numeric value throws
                    // FormatException before anything is written for that row. The fourth argument
                    // here and in the string inserts is 4, matching the four statements issued per
                    // row.
                    SqliteCore.SQLiteInsertUpdateDelete("insert into parameters (parameter_group_id,parameter_group_code, abbr_name, category_id, mode, unit, unit_convert, addr_mapped) values ('" +
                    Convert.ToInt32(iData.Rows[i]["parameter_group_id"].ToString()) + "','" + SqlText(iData.Rows[i]["parameter_group_code"]) + "','" + SqlText(iData.Rows[i]["abbr_name"]) + "','" +
                    SqlText(iData.Rows[i]["category_id"]) + "','" + SqlText(iData.Rows[i]["mode"]) + "','" + SqlText(iData.Rows[i]["unit"]) + "','" +
                    SqlText(iData.Rows[i]["unit_convert"]) + "','" + SqlText(iData.Rows[i]["addr_mapped"]) + "');", 4, _dbFileName);

                    // The string rows take object_id from the caller's object_id column, not from
                    // the id the insert produced. findAllParameter joins parameter strings on
                    // object_id = p.id, so these must be equal for descriptions to show.
                    int objectid = Convert.ToInt32(iData.Rows[i]["object_id"]);
                    SqliteCore.SQLiteInsertUpdateDelete("insert into multilanguage_strings (cid,object_type,object_id,string_value) values ( '1033','parameters'," + objectid + ",'" +
                    SqlText(iData.Rows[i]["1033"]) + "');", 4, _dbFileName);
                    SqliteCore.SQLiteInsertUpdateDelete("insert into multilanguage_strings (cid,object_type,object_id,string_value) values ( '1028','parameters'," + objectid +
                    ",'" + SqlText(iData.Rows[i]["1028"]) + "');", 4, _dbFileName);
                    SqliteCore.SQLiteInsertUpdateDelete("insert into multilanguage_strings (cid,object_type,object_id,string_value) values ( '2052','parameters'," + objectid +
                    ",'" + SqlText(iData.Rows[i]["2052"]) + "');", 4, _dbFileName);
                }
            }
        }

        /// <summary>
        /// Adds one products row per input row with no string rows; DBE_deleteProductTable likewise
        /// removes no strings.
        /// </summary>
        public static void DBE_NewProductTable(DataTable iData)
        {
            if (iData != null)
            {
                for (int i = 0; i < iData.Rows.Count; i++)
                {
                    SqliteCore.SQLiteInsertUpdateDelete("insert into products (product,product_series) values (" +
                    "'" + SqlText(iData.Rows[i]["product"]) + "','" + SqlText(iData.Rows[i]["product_series"]) + "');", 1, _dbFileName);
                }
            }
        }

        /// <summary>
        /// group is bracketed because it is an SQL keyword. category_id and reserved are parsed to
        /// int and written unquoted, so a non-numeric value throws FormatException before the
        /// insert.
        /// </summary>
        public static void DBE_NewParamGroupsTable(DataTable iData)
        {
            if (iData != null)
            {
                string sqlCmd;
                for (int i = 0; i < iData.Rows.Count; i++)
                {
                    SqliteCore.SQLiteInsertUpdateDelete("insert into parameter_groups ([group],category_id,reserved)" +
                    " values ('" + SqlText(iData.Rows[i]["group"]) + "'," + Convert.ToInt32(iData.Rows[i]["category_id"].ToString()) + "," + Convert.ToInt32(iData.Rows[i]["reserved"].ToString()) + ");", 4, _dbFileName);

                    // The object_id of the three group strings is the row's category_id value,
                    // converted to int.
                    int objectid = Convert.ToInt32(iData.Rows[i]["category_id"]);
                    sqlCmd = "insert into multilanguage_strings (cid,object_type,object_id,string_value) values ( '1033','parameter_groups'," + objectid + ",'" + SqlText(iData.Rows[i]["1033"]) + "');";
                    SqliteCore.SQLiteInsertUpdateDelete(sqlCmd, 4, _dbFileName);
                    sqlCmd = "insert into multilanguage_strings (cid,object_type,object_id,string_value) values ( '1028','parameter_groups'," + objectid + ",'" + SqlText(iData.Rows[i]["1028"]) + "');";
                    SqliteCore.SQLiteInsertUpdateDelete(sqlCmd, 4, _dbFileName);
                    sqlCmd = "insert into multilanguage_strings (cid,object_type,object_id,string_value) values ( '2052','parameter_groups'," + objectid + ",'" + SqlText(iData.Rows[i]["2052"]) + "');";
                    SqliteCore.SQLiteInsertUpdateDelete(sqlCmd, 4, _dbFileName);
                }
            }
        }

        /// <summary>
        /// All three values are parsed to int and written unquoted; one statement per row, passed
        /// 1.
        /// </summary>
        public static void DBE_NewProdParamTable(DataTable iData)
        {
            if (iData != null)
            {
                for (int i = 0; i < iData.Rows.Count; i++)
                {
                    SqliteCore.SQLiteInsertUpdateDelete("insert into product_parameters (product_id,parameter_id,reserved) values (" +
                    Convert.ToInt32(iData.Rows[i]["product_id"].ToString()) + "," + Convert.ToInt32(iData.Rows[i]["parameter_id"].ToString()) + "," + Convert.ToInt32(iData.Rows[i]["reserved"].ToString()) + ");", 1, _dbFileName);
                }
            }
        }

        /// <summary>
        /// For each row, inserts the option, then reads the whole parameter_options table to get an
        /// id for the three strings. With n input rows the table is read n times, so large imports
        /// cost a full read per row.
        /// </summary>
        public static void DBE_NewParamOptionsTable(DataTable iData)
        {
            if (iData != null)
            {
                string sqlCmd;
                for (int i = 0; i < iData.Rows.Count; i++)
                {
                    SqliteCore.SQLiteInsertUpdateDelete("insert into parameter_options (product_parameter_id,option_value,default_value) values (" +
                    Convert.ToInt32(iData.Rows[i]["product_parameter_id"].ToString()) + ",'" + SqlText(iData.Rows[i]["option_value"]) + "','" + SqlText(iData.Rows[i]["default_value"]) + "');", 1, _dbFileName);

                    // The id of the final row returned is taken as the id of the row just
                    // inserted. If nothing comes back, 1 is used instead.
                    DataTable dataTable = SqliteCore.GetDataTable("SELECT * from parameter_options ", _dbFileName);
                    int objectid = 0;
                    if (dataTable.Rows.Count != 0)
                    {
                        objectid = Convert.ToInt32(dataTable.Rows[dataTable.Rows.Count - 1]["id"]);
                    }
                    else
                    {
                        objectid = 1;
                    }
                    sqlCmd = "insert into multilanguage_strings (cid,object_type,object_id,string_value) values ( '1033','parameter_options'," + objectid + ",'" + SqlText(iData.Rows[i]["1033"]) + "');";
                    // Each of the three string inserts is passed 3, matching the three string
                    // statements that follow the option insert.
                    SqliteCore.SQLiteInsertUpdateDelete(sqlCmd, 3, _dbFileName);
                    sqlCmd = "insert into multilanguage_strings (cid,object_type,object_id,string_value) values ( '1028','parameter_options'," + objectid + ",'" + SqlText(iData.Rows[i]["1028"]) + "');";
                    SqliteCore.SQLiteInsertUpdateDelete(sqlCmd, 3, _dbFileName);
                    sqlCmd = "insert into multilanguage_strings (cid,object_type,object_id,string_value) values ( '2052','parameter_options'," + objectid + ",'" + SqlText(iData.Rows[i]["2052"]) + "');";
                    SqliteCore.SQLiteInsertUpdateDelete(sqlCmd, 3, _dbFileName);
                }

            }
        }

        /// <summary>
        /// Same pattern as options: insert the monitor row, read the table back, and use the final
        /// row's id for the three strings. reserved is parsed to int but then written inside
        /// quotes.
        /// </summary>
        public static void DBE_NewMonitorParamTable(DataTable iData)
        {
            if (iData != null)
            {
                string sqlCmd;
                for (int i = 0; i < iData.Rows.Count; i++)
                {
                    SqliteCore.SQLiteInsertUpdateDelete("insert into monitor_parameters (param_code, unit,unit_convert, option_value, addr_mapped, reserved, brief) values " +
                    "('" + SqlText(iData.Rows[i]["param_code"]) + "','" + SqlText(iData.Rows[i]["unit"]) + "','" + SqlText(iData.Rows[i]["unit_convert"]) + "','" + SqlText(iData.Rows[i]["option_value"]) + "','" +
                    SqlText(iData.Rows[i]["addr_mapped"]) + "','" + Convert.ToInt32(iData.Rows[i]["reserved"].ToString()) + "','" + SqlText(iData.Rows[i]["brief"]) + "');", 1, _dbFileName);

                    // There is no empty-table check here, unlike DBE_NewParamOptionsTable; it
                    // relies on the insert just made to leave at least one row to read.
                    DataTable dataTable = SqliteCore.GetDataTable("SELECT * from monitor_parameters ", _dbFileName);
                    int last_index = dataTable.Rows.Count - 1;
                    int objectid = Convert.ToInt32(dataTable.Rows[last_index]["id"]);
                    sqlCmd = "insert into multilanguage_strings (cid,object_type,object_id,string_value) values ( '1033','monitor_parameters'," + objectid + ",'" + SqlText(iData.Rows[i]["1033"]) + "');";
                    SqliteCore.SQLiteInsertUpdateDelete(sqlCmd, 3, _dbFileName);
                    sqlCmd = "insert into multilanguage_strings (cid,object_type,object_id,string_value) values ( '1028','monitor_parameters'," + objectid + ",'" + SqlText(iData.Rows[i]["1028"]) + "');";
                    SqliteCore.SQLiteInsertUpdateDelete(sqlCmd, 3, _dbFileName);
                    sqlCmd = "insert into multilanguage_strings (cid,object_type,object_id,string_value) values ( '2052','monitor_parameters'," + objectid + ",'" + SqlText(iData.Rows[i]["2052"]) + "');";
                    SqliteCore.SQLiteInsertUpdateDelete(sqlCmd, 3, _dbFileName);
                }
            }
        }

        /// <summary>
        /// Adds one alarm_information row per input row and three string rows keyed to the id read
        /// back from the table. The insert's column list depends on the current device file name,
        /// so SetCurrentDBInfo must run first.
        /// </summary>
        public static void DBE_NewAlarmParamTable(DataTable iData)
        {
            if (iData != null)
            {
                string sqlCmd;
                for (int i = 0; i < iData.Rows.Count; i++)
                {
                    // A device file name containing the character 7 gets an insert without
                    // priority; any other name includes priority, and then the input table must
                    // have a priority column.
                    if (_dbFileName.Contains("7"))
                    {
                        sqlCmd = "insert into alarm_information (alarm_code, alarm_abbr, reserved) values " +
                                 "('" + SqlText(iData.Rows[i]["alarm_code"]) + "','" + SqlText(iData.Rows[i]["alarm_abbr"]) + "','" + Convert.ToInt32(iData.Rows[i]["reserved"].ToString()) + "');";
                    }
                    else
                    {
                        sqlCmd = "insert into alarm_information (alarm_code, alarm_abbr, priority, reserved) values " +
                                 "('" + SqlText(iData.Rows[i]["alarm_code"]) + "','" + SqlText(iData.Rows[i]["alarm_abbr"]) + "','" + SqlText(iData.Rows[i]["priority"]) + "','" + Convert.ToInt32(iData.Rows[i]["reserved"].ToString()) + "');";
                    }

                    SqliteCore.SQLiteInsertUpdateDelete(sqlCmd, 1, _dbFileName);

                    // The whole table is read back and the final row's id is used as the new
                    // alarm's id, as in the monitor import.
                    sqlCmd = "SELECT * from alarm_information ";
                    DataTable dataTable = SqliteCore.GetDataTable(sqlCmd, _dbFileName);

                    int last_index = dataTable.Rows.Count - 1;
                    int objectid = Convert.ToInt32(dataTable.Rows[last_index]["id"]);

                    sqlCmd = "insert into multilanguage_strings (cid,object_type,object_id,string_value) values ( '1033','alarm_information'," + objectid + ",'" + SqlText(iData.Rows[i]["1033"]) + "');";
                    SqliteCore.SQLiteInsertUpdateDelete(sqlCmd, 3, _dbFileName);
                    sqlCmd = "insert into multilanguage_strings (cid,object_type,object_id,string_value) values ( '1028','alarm_information'," + objectid + ",'" + SqlText(iData.Rows[i]["1028"]) + "');";
                    SqliteCore.SQLiteInsertUpdateDelete(sqlCmd, 3, _dbFileName);
                    sqlCmd = "insert into multilanguage_strings (cid,object_type,object_id,string_value) values ( '2052','alarm_information'," + objectid + ",'" + SqlText(iData.Rows[i]["2052"]) + "');";
                    SqliteCore.SQLiteInsertUpdateDelete(sqlCmd, 3, _dbFileName);
                }
            }
        }

        /// <summary>
        /// Digital-input import: inserts abbr and code, reads di_parameters back, and keys the
        /// three strings to the final row's id. SERVO_getDigitalInputTable joins on that id, so a
        /// string row with the wrong object_id drops its input from the lookup.
        /// </summary>
        public static void DBE_NewDiParamTable(DataTable iData)
        {
            if (iData != null)
            {
                string sqlCmd;
                for (int i = 0; i < iData.Rows.Count; i++)
                {
                    SqliteCore.SQLiteInsertUpdateDelete("insert into di_parameters (abbr, code) values " +
                    "('" + SqlText(iData.Rows[i]["abbr"]) + "','" + SqlText(iData.Rows[i]["code"]) + "');", 1, _dbFileName);

                    DataTable dataTable = SqliteCore.GetDataTable("SELECT * from di_parameters ", _dbFileName);
                    int last_index = dataTable.Rows.Count - 1;
                    int objectid = Convert.ToInt32(dataTable.Rows[last_index]["id"]);
                    sqlCmd = "insert into multilanguage_strings (cid,object_type,object_id,string_value) values ( '1033','di_parameters'," + objectid + ",'" + SqlText(iData.Rows[i]["1033"]) + "');";
                    SqliteCore.SQLiteInsertUpdateDelete(sqlCmd, 3, _dbFileName);
                    sqlCmd = "insert into multilanguage_strings (cid,object_type,object_id,string_value) values ( '1028','di_parameters'," + objectid + ",'" + SqlText(iData.Rows[i]["1028"]) + "');";
                    SqliteCore.SQLiteInsertUpdateDelete(sqlCmd, 3, _dbFileName);
                    sqlCmd = "insert into multilanguage_strings (cid,object_type,object_id,string_value) values ( '2052','di_parameters'," + objectid + ",'" + SqlText(iData.Rows[i]["2052"]) + "');";
                    SqliteCore.SQLiteInsertUpdateDelete(sqlCmd, 3, _dbFileName);
                }
            }
        }

        /// <summary>
        /// Digital-output import, identical in shape to DBE_NewDiParamTable but against
        /// do_parameters and the do_parameters object type.
        /// </summary>
        public static void DBE_NewDoParamTable(DataTable iData)
        {
            if (iData != null)
            {
                string sqlCmd;
                for (int i = 0; i < iData.Rows.Count; i++)
                {
                    SqliteCore.SQLiteInsertUpdateDelete("insert into do_parameters (abbr, code) values " +
                    "('" + SqlText(iData.Rows[i]["abbr"]) + "','" + SqlText(iData.Rows[i]["code"]) + "');", 1, _dbFileName);

                    DataTable dataTable = SqliteCore.GetDataTable("SELECT * from do_parameters ", _dbFileName);
                    int last_index = dataTable.Rows.Count - 1;
                    int objectid = Convert.ToInt32(dataTable.Rows[last_index]["id"]);
                    sqlCmd = "insert into multilanguage_strings (cid,object_type,object_id,string_value) values ( '1033','do_parameters'," + objectid + ",'" + SqlText(iData.Rows[i]["1033"]) + "');";
                    SqliteCore.SQLiteInsertUpdateDelete(sqlCmd, 3, _dbFileName);
                    sqlCmd = "insert into multilanguage_strings (cid,object_type,object_id,string_value) values ( '1028','do_parameters'," + objectid + ",'" + SqlText(iData.Rows[i]["1028"]) + "');";
                    SqliteCore.SQLiteInsertUpdateDelete(sqlCmd, 3, _dbFileName);
                    sqlCmd = "insert into multilanguage_strings (cid,object_type,object_id,string_value) values ( '2052','do_parameters'," + objectid + ",'" + SqlText(iData.Rows[i]["2052"]) + "');";
                    SqliteCore.SQLiteInsertUpdateDelete(sqlCmd, 3, _dbFileName);
                }
            }
        }

        /// <summary>
        /// Mask strings are keyed by the caller's mask_id column, not by the inserted row's id.
        /// getParameterMaskDescription joins on ms.object_id = pm.id, so mask_id must equal that
        /// id.
        /// </summary>
        public static void DBE_NewParametersMaskParamTable(DataTable iData)
        {
            if (iData != null)
            {
                for (int i = 0; i < iData.Rows.Count; i++)
                {
                    SqliteCore.SQLiteInsertUpdateDelete("insert into parameters_mask (ref_parameter_id, mask_value) values ('" + SqlText(iData.Rows[i]["ref_parameter_id"]) + "','" + SqlText(iData.Rows[i]["mask_value"]) + "');", 4, _dbFileName);
                    int objectId = Convert.ToInt32(iData.Rows[i]["mask_id"]);
                    SqliteCore.SQLiteInsertUpdateDelete("insert into multilanguage_strings (cid,object_type,object_id,string_value) values ( '1033','parameters_mask'," + objectId + ",'" + SqlText(iData.Rows[i]["1033"]) + "');", 4, _dbFileName);
                    SqliteCore.SQLiteInsertUpdateDelete("insert into multilanguage_strings (cid,object_type,object_id,string_value) values ( '1028','parameters_mask'," + objectId + ",'" + SqlText(iData.Rows[i]["1028"]) + "');", 4, _dbFileName);
                    SqliteCore.SQLiteInsertUpdateDelete("insert into multilanguage_strings (cid,object_type,object_id,string_value) values ( '2052','parameters_mask'," + objectId + ",'" + SqlText(iData.Rows[i]["2052"]) + "');", 4, _dbFileName);

                }
            }
        }

        /// <summary>
        /// Mask-option strings are keyed by the caller's mask_option_id column. The mask
        /// description join uses pmo.id, so the two must agree.
        /// </summary>
        public static void DBE_NewParametersMaskOptionsParamTable(DataTable iData)
        {
            if (iData != null)
            {
                for (int i = 0; i < iData.Rows.Count; i++)
                {
                    SqliteCore.SQLiteInsertUpdateDelete("insert into parameters_mask_options (ref_mask_id, option_value) values ('" + SqlText(iData.Rows[i]["ref_mask_id"]) + "','" + SqlText(iData.Rows[i]["option_value"]) + "');", 4, _dbFileName);
                    int objectId = Convert.ToInt32(iData.Rows[i]["mask_option_id"]);
                    SqliteCore.SQLiteInsertUpdateDelete("insert into multilanguage_strings (cid,object_type,object_id,string_value) values ( '1033','parameters_mask_options'," + objectId + ",'" + SqlText(iData.Rows[i]["1033"]) + "');", 4, _dbFileName);
                    SqliteCore.SQLiteInsertUpdateDelete("insert into multilanguage_strings (cid,object_type,object_id,string_value) values ( '1028','parameters_mask_options'," + objectId + ",'" + SqlText(iData.Rows[i]["1028"]) + "');", 4, _dbFileName);
                    SqliteCore.SQLiteInsertUpdateDelete("insert into multilanguage_strings (cid,object_type,object_id,string_value) values ( '2052','parameters_mask_options'," + objectId + ",'" + SqlText(iData.Rows[i]["2052"]) + "');", 4, _dbFileName);
                }
            }
        }

        /// <summary>
        /// Maps mode to an importer: 1 parameters, 2 products, 3 groups, 4 product_parameters, 5
        /// options, 6 monitor, 7 alarms, 8 digital inputs, 9 digital outputs, 10 masks, 11 mask
        /// options; any other mode does nothing. Modes 1 to 5 match DBE_deleteDataTable, but
        /// GetTableData uses its own numbering, where 2 is parameter_options.
        /// </summary>
        public static void DBE_AddNewDBData(int mode, DataTable iData)
        {
            switch (mode)
            {
                case 1:
                    DeviceInfoDatabase.DBE_NewParamsTable(iData);
                    break;

                case 2:
                    DeviceInfoDatabase.DBE_NewProductTable(iData);
                    break;

                case 3:
                    DeviceInfoDatabase.DBE_NewParamGroupsTable(iData);
                    break;

                case 4:
                    DeviceInfoDatabase.DBE_NewProdParamTable(iData);
                    break;

                case 5:
                    DeviceInfoDatabase.DBE_NewParamOptionsTable(iData);
                    break;

                case 6:
                    DeviceInfoDatabase.DBE_NewMonitorParamTable(iData);
                    break;

                case 7:
                    DeviceInfoDatabase.DBE_NewAlarmParamTable(iData);
                    break;

                case 8:
                    DeviceInfoDatabase.DBE_NewDiParamTable(iData);
                    break;

                case 9:
                    DeviceInfoDatabase.DBE_NewDoParamTable(iData);
                    break;
                case 10:
                    DeviceInfoDatabase.DBE_NewParametersMaskParamTable(iData);
                    break;
                case 11:
                    DeviceInfoDatabase.DBE_NewParametersMaskOptionsParamTable(iData);
                    break;
                default:
                    break;
            }
        }

        // Update
        public static string updateData(Table iDataTableName, object iData)
        {
            // Only CONNECTIONS and CONFIGURATION are updated; other tables are ignored without
            // error.
            switch (iDataTableName)
            {
                case Table.CONNECTIONS:
                    UpdateConnection(iData);
                    break;

                case Table.CONFIGURATION:
                    updateConfiguration(iData);
                    break;

                default:
                    break;
            }

            // The result is null in every case, so callers cannot tell whether a row changed.
            return null;
        }

        /// <summary>
        /// The where clause matches on default_connection, so every row whose flag prints the same
        /// as the given one is overwritten. With True that is the default connection; with any
        /// other value, all rows with that flag get identical values.
        /// </summary>
        private static void UpdateConnection(object iData)
        {
            DataStructure.UserConnections _userConnectionsData = (DataStructure.UserConnections)iData;

            SqliteCore.SQLiteInsertUpdateDelete("update connections set [product_id] = '" + SqlText(_userConnectionsData.product_id) + "'"
                           + ",[connection_parameters] = '" + SqlText(_userConnectionsData.connection_parameter) + "',[saved_name] = '" + SqlText(_userConnectionsData.saved_name) + "'"
                           + ",[created_at] = '" + SqlText(_userConnectionsData.created_at) + "',[updated_at] = '" + SqlText(_userConnectionsData.updated_at) + "'"
                           + " where [default_connection] = '" + _userConnectionsData.default_connection + "';", 1, _dbUserData);
        }

        /// <summary>
        /// Keyed on is_default like UpdateConnection: all configuration rows whose flag prints the
        /// same as IsDefault receive the new name, info and dates.
        /// </summary>
        private static void updateConfiguration(object iData)
        {
            DataStructure.UserConfiguration _userConfigData = (DataStructure.UserConfiguration)iData;

            SqliteCore.SQLiteInsertUpdateDelete("update configuration set [saved_name] = '" + SqlText(_userConfigData.SavedName) + "',[config_info] = '" + SqlText(_userConfigData.ConfigInfo) + "'" +
                ",[created_at] = '" + SqlText(_userConfigData.DateCreated) + "',[updated_at] = '" + SqlText(_userConfigData.DateUpdated) + "'" +
                " where [is_default] = '" + _userConfigData.IsDefault + "';", 1, _dbUserData);
        }

        // Select
        public static DataTable findData(Table iDataTableName, List<string> ColumnName, List<string> KeyWord)
        {
            DataTable Result = null;
            // ColumnName and KeyWord are paired by index. Tables without a case, such as
            // ALARM_HISTORY or SIGNAL_VALUES, return null.
            switch (iDataTableName)
            {
                case Table.CONNECTIONS:
                    Result = SelectConnection(ColumnName, KeyWord);
                    break;

                case Table.PRODUCTS:
                    Result = SelectProducts(ColumnName, KeyWord);
                    break;

                case Table.PARAMETERS:
                    Result = SelectParameters(ColumnName, KeyWord);
                    break;

                case Table.PARAMETER_GROUPS:
                    Result = SelectParameterGroups(ColumnName, KeyWord);
                    break;

                case Table.PARAMETER_OPTIONS:
                    Result = SelectParameterOption(ColumnName, KeyWord);
                    break;

                case Table.SIGNAL_PROFILE:
                    Result = SelectSignalProfile(ColumnName, KeyWord);
                    break;

                case Table.CONFIGURATION:
                    Result = SelectConfiguration(ColumnName, KeyWord);
                    break;

                default:
                    break;
            }

            // Null here means either an unhandled table or whatever the Select helper returned.
            return Result;
        }

        /// <summary>
        /// Reads every row of one table from the file that holds it. PRODUCTS and SIGNAL_VALUES
        /// have no case and return null.
        /// </summary>
        public static DataTable getAllData(Table iDataTableName)
        {
            DataTable Result = null;
            switch (iDataTableName)
            {
                case Table.CONNECTIONS:
                    Result = SqliteCore.GetDataTable("select * from connections", _dbUserData);
                    break;
                case Table.CONFIGURATION:
                    Result = SqliteCore.GetDataTable("select * from configuration", _dbUserData);
                    break;
                case Table.PARAMETERS:
                    Result = SqliteCore.GetDataTable("select * from parameters", _dbFileName);
                    break;
                case Table.PARAMETER_CATEGORIES:
                    Result = SqliteCore.GetDataTable("select * from parameter_category", _dbFileName);
                    break;
                case Table.PARAMETER_GROUPS:
                    Result = SqliteCore.GetDataTable("select * from parameter_groups", _dbFileName);
                    break;
                case Table.PARAMETER_OPTIONS:
                    Result = SqliteCore.GetDataTable("select * from parameter_options", _dbFileName);
                    break;
                case Table.SIGNAL_PROFILE:
                    Result = SqliteCore.GetDataTable("select * from signal_profiles", _dbUserData);
                    break;
                case Table.ALARM_HISTORY:
                    Result = SqliteCore.GetDataTable("select * from alarm_history", _dbUserData);
                    break;
                case Table.AUTO_TUNING:
                    Result = SqliteCore.GetDataTable("select * from auto_tuning", _dbUserData);
                    break;
                case Table.OSC_EDIT_PARAMETER:
                    Result = SqliteCore.GetDataTable("select * from osc_edit_parameter", _dbFileName);
                    break;
                default:
                    break;
            }
            return Result;
        }

        /// <summary>
        /// Returns the row with the highest id for PARAMETERS or CONNECTIONS. On an empty table
        /// max(id) is NULL, nothing matches, and an empty result comes back; other tables return
        /// null.
        /// </summary>
        public static DataTable findLastData(Table iDataTableName)
        {
            switch (iDataTableName)
            {
                case Table.PARAMETERS:
                    return SqliteCore.GetDataTable("SELECT * FROM parameters  where id = (select max(id) from parameters) ", _dbFileName);

                case Table.CONNECTIONS:
                    return SqliteCore.GetDataTable("SELECT * FROM connections  where id = (select max(id) from connections) ", _dbUserData);

                default:
                    return null;
            }

        }

        /// <summary>
        /// Builds column='value' terms joined by or. Columns [saved_name, id] with keywords [a, 3]
        /// give saved_name='a' or id='3'. Column names go into the SQL as given. KeyWord needs at
        /// least as many entries as ColumnName, or indexing throws, and an empty column list leaves
        /// nothing after where.
        /// </summary>
        private static DataTable SelectConnection(List<string> ColumnName, List<string> KeyWord)
        {
            string lSqlCmd = null;
            for (int i = 0; i < ColumnName.Count; i++)
            {
                lSqlCmd += (ColumnName[i] + "='" + SqlText(KeyWord[i]) + "'");
                if (i != ColumnName.Count - 1)
                {
                    lSqlCmd += " or ";
                }
            }
            return SqliteCore.GetDataTable("select * from connections where " + lSqlCmd + ";", _dbUserData);
        }

        /// <summary>
        /// Same as SelectConnection but terms are joined by and, so a product row must match every
        /// pair.
        /// </summary>
        private static DataTable SelectProducts(List<string> ColumnName, List<string> KeyWord)
        {
            string lSqlCmd = null;

            for (int i = 0; i < ColumnName.Count; i++)
            {
                lSqlCmd += (ColumnName[i] + "='" + SqlText(KeyWord[i]) + "'");
                if (i != ColumnName.Count - 1)
                {
                    lSqlCmd += " and ";
                }
            }
            return SqliteCore.GetDataTable("select * from products where " + lSqlCmd + ";", _dbFileName);
        }

        /// <summary>
        /// Matches parameters by substring with LIKE. The joiner is chosen before any padding: two
        /// or more columns give and when the first two names are equal and or when they differ; a
        /// single column keeps and.
        /// </summary>
        private static DataTable SelectParameters(List<string> ColumnName, List<string> KeyWord)
        {
            string lSqlCmd = null;
            string lSqlFind = " and ";
            //Find which seperator is being used
            if (ColumnName.Count > 1)
            {
                if (ColumnName[0] == ColumnName[1])
                {
                    lSqlFind = " and ";
                }
                else
                {
                    lSqlFind = " or ";
                }
            }

            // Pads the shorter list with copies of its first element and changes the caller's
            // lists. Columns [abbr_name, parameter_group_code] with keyword [P1] become keywords
            // [P1, P1], giving abbr_name LIKE '%P1%' or parameter_group_code LIKE '%P1%'.
            if (ColumnName.Count > KeyWord.Count)
            {
                for (int i = 0; i < ColumnName.Count - KeyWord.Count; i++)
                {
                    KeyWord.Add(KeyWord[0]);
                }
            }

            // Column [abbr_name] with keywords [a, b] becomes [abbr_name, abbr_name]; because the
            // joiner was set while there was one column, the query is abbr_name LIKE '%a%' and
            // abbr_name LIKE '%b%'.
            if (KeyWord.Count > ColumnName.Count)
            {
                for (int i = 0; i < KeyWord.Count - ColumnName.Count; i++)
                {
                    ColumnName.Add(ColumnName[0]);
                }
            }


            for (int i = 0; i < ColumnName.Count; i++)
            {
                lSqlCmd += (ColumnName[i] + " LIKE '%" + SqlText(KeyWord[i]) + "%'");
                if (i != ColumnName.Count - 1)
                {
                    lSqlCmd += lSqlFind;
                }
            }
            return SqliteCore.GetDataTable("select * from parameters where " + lSqlCmd + ";", _dbFileName);
        }

        /// <summary>
        /// Only the first column and keyword are used. The column is bracketed and the keyword is
        /// matched as a substring.
        /// </summary>
        private static DataTable SelectParameterGroups(List<string> ColumnName, List<string> KeyWord)
        {
            return SqliteCore.GetDataTable("select * from parameter_groups where [" + ColumnName[0] + "] LIKE '%" + SqlText(KeyWord[0]) + "%';", _dbFileName);
        }
        /// <summary>
        /// Same single-pair substring match as the group lookup, against parameter_options.
        /// </summary>
        private static DataTable SelectParameterOption(List<string> ColumnName, List<string> KeyWord)
        {
            return SqliteCore.GetDataTable("select * from parameter_options where [" + ColumnName[0] + "] LIKE '%" + SqlText(KeyWord[0]) + "%';", _dbFileName);
        }

        /// <summary>
        /// Exact match on the first pair only, read from the user-data file.
        /// </summary>
        private static DataTable SelectSignalProfile(List<string> ColumnName, List<string> KeyWord)
        {
            return SqliteCore.GetDataTable("select * from signal_profiles where " + ColumnName[0] + "='" + SqlText(KeyWord[0]) + "';", _dbUserData);
        }

        private static DataTable SelectSignalValue(List<string> ColumnName, List<string> KeyWord)
        {
            return SqliteCore.GetDataTable("select * from signal_values where " + ColumnName[0] + "='" + SqlText(KeyWord[0]) + "';", _dbUserData);
        }

        /// <summary>
        /// or-joined exact matches like SelectConnection, read from the user-data file.
        /// </summary>
        private static DataTable SelectConfiguration(List<string> ColumnName, List<string> KeyWord)
        {
            string lSqlCmd = null;
            for (int i = 0; i < ColumnName.Count; i++)
            {
                lSqlCmd += (ColumnName[i] + "='" + SqlText(KeyWord[i]) + "'");
                if (i != ColumnName.Count - 1)
                {
                    lSqlCmd += " or ";
                }
            }
            return SqliteCore.GetDataTable("select * from configuration where " + lSqlCmd + ";", _dbUserData);
        }

        // Delete
        public static void deleteData(Table iDataTableName, List<string> ColumnName, string KeyWord)
        {
            // Connections are deleted by saved_name, signal profiles by id, and alarm history by
            // alarm_time. SIGNAL_VALUES and unhandled tables do nothing.
            string sqlCmd = string.Empty;
            switch (iDataTableName)
            {
                case Table.CONNECTIONS:
                    sqlCmd = "delete from connections where saved_name = '" + SqlText(KeyWord) + "';";
                    SqliteCore.SQLiteInsertUpdateDelete(sqlCmd, 1, _dbUserData);
                    break;

                case Table.SIGNAL_PROFILE:
                    sqlCmd = "delete from signal_profiles where id = '" + SqlText(KeyWord) + "';";
                    SqliteCore.SQLiteInsertUpdateDelete(sqlCmd, 1, _dbUserData);
                    break;

                case Table.ALARM_HISTORY:
                    // An empty KeyWord clears the whole alarm history. A null KeyWord is not equal
                    // to empty, so it goes through SqlText and deletes only rows whose alarm_time
                    // is the empty text.
                    if (KeyWord != string.Empty)
                    {
                        sqlCmd = "delete from alarm_history where alarm_time = '" + SqlText(KeyWord) + "';";
                    }
                    else
                    {
                        sqlCmd = "delete from alarm_history;";
                    }
                    SqliteCore.SQLiteInsertUpdateDelete(sqlCmd, 1, _dbUserData);
                    break;

                case Table.SIGNAL_VALUES:
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// For each parameter, removes its product_parameters rows and their options first, then
        /// the parameter; its strings are removed after the loop. The input needs an id column. A
        /// null or empty table does nothing.
        /// </summary>
        public static void DBE_deleteParamsTable(DataTable iData)
        {
            if (iData != null && iData.Rows.Count > 0)
            {
                for (int i = 0; i < iData.Rows.Count; i++)
                {
                    DBE_deleteProdParamTable(SqliteCore.GetDataTable("SELECT pp.* FROM " +
                    " product_parameters pp WHERE pp.parameter_id = " + Convert.ToInt32(iData.Rows[i]["id"].ToString()), _dbFileName));
                    SqliteCore.SQLiteInsertUpdateDelete("delete from parameters where id = " + Convert.ToInt32(iData.Rows[i]["id"].ToString()) + ";", 1, _dbFileName);
                }
                DBE_deleteMultiStringsTable(3, iData);
            }
        }

        /// <summary>
        /// Deletes each product's product_parameters rows, with their options and option strings,
        /// before the product row itself.
        /// </summary>
        public static void DBE_deleteProductTable(DataTable iData)
        {
            if (iData != null && iData.Rows.Count > 0)
            {
                for (int i = 0; i < iData.Rows.Count; i++)
                {
                    DBE_deleteProdParamTable(SqliteCore.GetDataTable("SELECT pp.* FROM " +
                    " product_parameters pp WHERE pp.product_id = " + Convert.ToInt32(iData.Rows[i]["id"].ToString()), _dbFileName));
                    SqliteCore.SQLiteInsertUpdateDelete("delete from products where id = " + Convert.ToInt32(iData.Rows[i]["id"].ToString()) + ";", 1, _dbFileName);
                }
            }
        }
        /// <summary>
        /// Deleting a group first deletes every parameter in it, with their product links, options
        /// and strings, then the group row, then the group's strings.
        /// </summary>
        public static void DBE_deleteParamGroupTable(DataTable iData)
        {
            if (iData != null && iData.Rows.Count > 0)
            {
                for (int i = 0; i < iData.Rows.Count; i++)
                {
                    DBE_deleteParamsTable(SqliteCore.GetDataTable("SELECT p.* FROM " +
                    " parameters p WHERE p.parameter_group_id = " + Convert.ToInt32(iData.Rows[i]["id"].ToString()), _dbFileName));
                    SqliteCore.SQLiteInsertUpdateDelete("delete from parameter_groups where id = " + Convert.ToInt32(iData.Rows[i]["id"].ToString()) + ";", 1, _dbFileName);
                }
                DBE_deleteMultiStringsTable(2, iData);
            }
        }
        /// <summary>
        /// For each product_parameters row, deletes its options and their strings before the row
        /// itself, so no option keeps pointing at a removed link.
        /// </summary>
        public static void DBE_deleteProdParamTable(DataTable iData)
        {
            if (iData != null && iData.Rows.Count > 0)
            {
                for (int i = 0; i < iData.Rows.Count; i++)
                {
                    DataTable parameter_optionsTable = SqliteCore.GetDataTable("SELECT po.* FROM " +
                    " parameter_options po WHERE po.product_parameter_id = " + Convert.ToInt32(iData.Rows[i]["id"].ToString()), _dbFileName);
                    if (parameter_optionsTable != null && parameter_optionsTable.Rows.Count > 0)
                    {
                        DBE_deleteParamOptionsTable(parameter_optionsTable);
                    }
                    SqliteCore.SQLiteInsertUpdateDelete("delete from product_parameters where id = " + Convert.ToInt32(iData.Rows[i]["id"].ToString()) + ";", 1, _dbFileName);
                }
            }
        }
        /// <summary>
        /// Option strings are deleted before the option rows, and both are looked up by the option
        /// id.
        /// </summary>
        public static void DBE_deleteParamOptionsTable(DataTable iData)
        {
            if (iData != null && iData.Rows.Count > 0)
            {
                DBE_deleteMultiStringsTable(1, iData);
                for (int i = 0; i < iData.Rows.Count; i++)
                {
                    SqliteCore.SQLiteInsertUpdateDelete("delete from parameter_options where id = " + Convert.ToInt32(iData.Rows[i]["id"].ToString()) + ";", 1, _dbFileName);
                }
            }
        }
        /// <summary>
        /// Mode picks the object_type whose strings are removed: 1 parameter_options, 2
        /// parameter_groups, 3 parameters. Each input row's id is used as the object_id, and the
        /// matching string rows are deleted one statement per id.
        /// </summary>
        private static void DBE_deleteMultiStringsTable(int mode, DataTable iData)
        {
            string sqlCmd = null;
            if (iData != null)
            {
                for (int i = 0; i < iData.Rows.Count; i++)
                {
                    switch (mode)
                    {
                        case 1:
                            sqlCmd = "SELECT ms.* FROM " +
                            " multilanguage_strings ms WHERE ms.object_type = 'parameter_options' AND ms.object_id = " + Convert.ToInt32(iData.Rows[i]["id"].ToString());

                            break;
                        case 2:
                            sqlCmd = "SELECT ms.* FROM " +
                            " multilanguage_strings ms WHERE ms.object_type = 'parameter_groups' AND ms.object_id = " + Convert.ToInt32(iData.Rows[i]["id"].ToString());

                            break;
                        case 3:
                            sqlCmd = "SELECT ms.* FROM " +
                            " multilanguage_strings ms WHERE ms.object_type = 'parameters' AND ms.object_id = " + Convert.ToInt32(iData.Rows[i]["id"].ToString());

                            break;
                    }
                    DataTable multilanguage_stringsTable = SqliteCore.GetDataTable(sqlCmd, _dbFileName);

                    if (multilanguage_stringsTable != null)
                    {
                        for (int j = 0; j < multilanguage_stringsTable.Rows.Count; j++)
                        {
                            // sqlCmd is reused for the delete text; the switch rebuilds the select
                            // for the next input row.
                            sqlCmd = "delete from multilanguage_strings where id = " + Convert.ToInt32(multilanguage_stringsTable.Rows[j]["id"].ToString()) + ";";
                            SqliteCore.SQLiteInsertUpdateDelete(sqlCmd, 1, _dbFileName);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Mode numbering matches DBE_AddNewDBData for 1 to 5: parameters, products, groups,
        /// product_parameters, options. Other modes do nothing.
        /// </summary>
        public static void DBE_deleteDataTable(int mode, DataTable iData)
        {
            switch (mode)
            {
                case 1:
                    DeviceInfoDatabase.DBE_deleteParamsTable(iData);
                    break;

                case 2:
                    DeviceInfoDatabase.DBE_deleteProductTable(iData);
                    break;

                case 3:
                    DeviceInfoDatabase.DBE_deleteParamGroupTable(iData);
                    break;

                case 4:
                    DeviceInfoDatabase.DBE_deleteProdParamTable(iData);
                    break;

                case 5:
                    DeviceInfoDatabase.DBE_deleteParamOptionsTable(iData);
                    break;

                default:
                    break;
            }
        }


        /// <summary>
        /// Returns option_description from the first parameter, in parameter_group_id order, whose
        /// code contains the given text. Only parameters linked to product 1 with reserved 0 are
        /// included, and group, category, option and parameter strings are joined for
        /// GlobalValues.LCID. A search of 01 matches any code containing 01. With no match, Rows[0]
        /// throws.
        /// </summary>
        public static string GetOptionDescription(string parameter)
        {
            DataTable dataTable = SqliteCore.GetDataTable("SELECT * FROM" +
            "(SELECT p.* , pg.'group',ms.string_value group_description, pc.category_name, ms0.string_value category_description, po.product_parameter_id, po.option_value" +
            ", ms1.string_value option_description, ms2.string_value parameter_description FROM "
            + "parameters p "
            + "LEFT JOIN parameter_groups pg ON pg.id = p.parameter_group_id "
            + "LEFT JOIN multilanguage_strings ms ON ms.cid = '" + GlobalValues.LCID + "'" + " AND ms.object_type = 'parameter_groups' AND ms.object_id = pg.id "
            + "LEFT JOIN parameter_categories pc ON pc.id = pg.category_id "
            + "LEFT JOIN multilanguage_strings ms0 ON ms0.cid = '" + GlobalValues.LCID + "'" + " AND ms0.object_type = 'parameter_categories' AND ms0.object_id = pc.id "
            + "LEFT JOIN product_parameters pp ON pp.parameter_id = p.id "
            + "AND pp.product_id = " + "'" + "1" + "'" + " LEFT JOIN parameter_options po ON po.product_parameter_id = pp.id "
            + "LEFT JOIN multilanguage_strings ms1 ON ms1.cid = '" + GlobalValues.LCID + "'" + " AND ms1.object_type = 'parameter_options' AND ms1.object_id = po.id "
            + "LEFT JOIN multilanguage_strings ms2 ON ms2.cid = '" + GlobalValues.LCID + "'" + " AND ms2.object_type = 'parameters' AND ms2.object_id = p.id "
            + "WHERE p.id IN ( SELECT pp.parameter_id FROM product_parameters pp WHERE pp.product_id = "
            + "'" + "1" + "'" + " AND pp.reserved = 0 ) ORDER BY p.parameter_group_id ASC)pp WHERE pp.parameter_group_code LIKE" + " '%" + SqlText(parameter) + "%'", _dbFileName);

            // A DBNull description comes back as an empty string through Convert.ToString.
            return Convert.ToString(dataTable.Rows[0]["option_description"]);
        }
        /// <summary>
        /// Builds the full parameter list for product 1 with reserved 0 and parameter_group_id
        /// above 0. Option, default, group and parameter strings are joined for the current LCID.
        /// When a patch file is set, its rows are merged in by ref_base_id.
        /// </summary>
        public static DataTable findAllParameter()
        {
            DataTable dataTable = SqliteCore.GetDataTable("SELECT * FROM" +
            "(SELECT p.* , pg.'group',ms.string_value group_description, po.product_parameter_id, po.option_value" +
            ", po.default_value,ms1.string_value option_description, ms2.string_value parameter_description FROM "
            + "parameters p "
            + "LEFT JOIN parameter_groups pg ON pg.id = p.parameter_group_id "
            + "LEFT JOIN multilanguage_strings ms ON ms.cid = '" + GlobalValues.LCID + "'" + " AND ms.object_type = 'parameter_groups' AND ms.object_id = pg.id "
            + "LEFT JOIN product_parameters pp ON pp.parameter_id = p.id "
            + "AND pp.product_id = " + "'" + "1" + "'" + " LEFT JOIN parameter_options po ON po.product_parameter_id = pp.id "
            + "LEFT JOIN multilanguage_strings ms1 ON ms1.cid = '" + GlobalValues.LCID + "'" + " AND ms1.object_type = 'parameter_options' AND ms1.object_id = po.id "
            + "LEFT JOIN multilanguage_strings ms2 ON ms2.cid = '" + GlobalValues.LCID + "'" + " AND ms2.object_type = 'parameters' AND ms2.object_id = p.id "
            + "WHERE p.id IN ( SELECT pp.parameter_id FROM product_parameters pp WHERE pp.product_id = "
            + "'" + "1" + "'" + " AND pp.reserved = 0 ) ORDER BY p.parameter_group_id ASC)pp WHERE pp.parameter_group_id > 0", _dbFileName);

            //Add all parameters overwritten by Patched DB to existing parameters list
            if (_dbPatchedName != string.Empty)
            {
                DataTable dataTablePatched;
                string sqlCmd;
                string OptionValue = string.Empty;
                // Reads every option in the patch file, joined to the parameter with the same id
                // and to both description strings for the current LCID.
                sqlCmd = "SELECT p.*, po.option_value, po.option_value2, po.default_value, ms.string_value option_description," +
                        "ms1.string_value parameter_description FROM parameter_options po " +
                    "LEFT JOIN parameters p ON p.id = po.id " +
                    "LEFT JOIN multilanguage_strings ms ON ms.object_type = 'parameter_options' AND ms.object_id = po.id AND ms.cid = '" + GlobalValues.LCID + "' " +
                    "LEFT JOIN multilanguage_strings ms1 ON ms1.object_type = 'parameters' AND ms1.object_id = p.id AND ms1.cid = '" + GlobalValues.LCID + "'";

                dataTablePatched = SqliteCore.GetDataTable(sqlCmd, _dbPatchedName);

                foreach (DataRow row in dataTablePatched.Rows)
                {
                    // ref_base_id names the base parameter id that the patch row overrides; the
                    // DataTable Select finds the matching base row.
                    DataRow[] foundRows = dataTable.Select("id=" + row["ref_base_id"].ToString());

                    //Update data if its found
                    if (foundRows.Length != 0)
                    {
                        // Values and defaults always come from the patch, while descriptions are
                        // replaced only when the patch has text. A second option value is
                        // appended: 1 and 2 give 1 or 2.
                        foundRows[0]["option_value"] = row["option_value"];
                        if (row["option_value2"].ToString() != string.Empty)
                        {
                            foundRows[0]["option_value"] += " or " + row["option_value2"].ToString();
                        }
                        foundRows[0]["default_value"] = row["default_value"];
                        if (row["option_description"].ToString() != string.Empty)
                            foundRows[0]["option_description"] = row["option_description"];
                        if (row["parameter_description"].ToString() != string.Empty)
                            foundRows[0]["parameter_description"] = row["parameter_description"];
                    }
                    //Added last
                    else
                    {
                        // A patch row with no base match becomes a new row. Its group name and
                        // group description come from the base file by parameter_group_id, and
                        // that group must exist, since Rows[0] is read.
                        DataTable patchGroup = SqliteCore.GetDataTable("SELECT pg.'group', ms.string_value FROM parameter_groups pg LEFT JOIN multilanguage_strings ms ON ms.cid = '" + GlobalValues.LCID + "'" + " AND ms.object_type = 'parameter_groups' AND ms.object_id = pg.id WHERE pg.id = " + row["parameter_group_id"].ToString(), _dbFileName);

                        DataRow drNew = dataTable.NewRow();
                        int count = 0;
                        //looking for index of row
                        for (count = 0; count < dataTable.Rows.Count; count++)
                        {
                            if (Convert.ToInt32(dataTable.Rows[count]["id"].ToString()) > Convert.ToInt32(row["ref_base_id"].ToString()))
                            {
                                break;
                            }
                        }

                        drNew["id"] = row["ref_base_id"];
                        drNew["parameter_group_id"] = row["parameter_group_id"];
                        drNew["parameter_group_code"] = row["parameter_group_code"];
                        drNew["category_id"] = row["category_id"];
                        drNew["abbr_name"] = row["abbr_name"];
                        drNew["mode"] = row["mode"];
                        drNew["unit"] = row["unit"];
                        drNew["unit_convert"] = row["unit_convert"];
                        drNew["addr_mapped"] = row["addr_mapped"];
                        drNew["group"] = patchGroup.Rows[0]["group"];
                        drNew["group_description"] = patchGroup.Rows[0]["string_value"];
                        drNew["option_value"] = row["option_value"];
                        if (row["option_value2"].ToString() != string.Empty)
                        {
                            drNew["option_value"] += " or " + row["option_value2"].ToString();
                        }
                        drNew["default_value"] = row["default_value"];
                        drNew["option_description"] = row["option_description"];
                        drNew["parameter_description"] = row["parameter_description"];
                        // InsertAt with count equal to the row count adds the row at the end.
                        dataTable.Rows.InsertAt(drNew, count);
                    }
                }
            }
            return dataTable;
        }

        /// <summary>
        /// Returns addr_mapped for an exact code match, or an empty string on a null table, no
        /// rows, or a value that is not a string. The cast and Rows[0] failures are caught below.
        /// </summary>
        public static string getAddrMapped(string parameter_group_code)
        {
            DataTable dataTable = SqliteCore.GetDataTable("SELECT addr_mapped from parameters where parameter_group_code = '" + SqlText(parameter_group_code) + "'", _dbFileName);
            try
            {
                if (dataTable != null)
                {
                    return (string)dataTable.Rows[0][0];
                }
                else
                {
                    return string.Empty;
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns column index 3 of the first connection whose default_connection text is True,
        /// cast to string, or null when there is none.
        /// </summary>
        public static string getDefaultConnection()
        {
            DataTable dataTable = SqliteCore.GetDataTable("SELECT * From connections where default_connection = 'True'", _dbUserData);
            if (dataTable.Rows.Count != 0)
            {
                return (string)dataTable.Rows[0][3];
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Returns column index 2 of the first configuration whose is_default text is True, or null
        /// when none is marked.
        /// </summary>
        public static string getDefaultConfiguration()
        {
            DataTable dataTable = SqliteCore.GetDataTable("SELECT * From configuration where is_default = 'True'", _dbUserData);
            if (dataTable.Rows.Count != 0)
            {
                return (string)dataTable.Rows[0][2];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// alarm_id 0 returns null without a query. The join requires a string row in the given
        /// language, so an alarm without one returns an empty table. Only a device file name
        /// containing 8 also selects priority.
        /// </summary>
        public static DataTable getAlarmInfo(int alarm_id, string lcid)
        {
            if (alarm_id == 0)
                return null;
            string sqlCmd = string.Empty;
            if (_dbFileName.Contains("8"))
            {
                sqlCmd = "SELECT ai.alarm_code, ai.alarm_abbr, ai.priority, ms.string_value FROM alarm_information ai, multilanguage_strings ms WHERE ai.id = '" + alarm_id + "' AND ms.object_type='alarm_information' AND ms.object_id=ai.id AND ms.cid='" + SqlText(lcid) + "'";
            }
            else
            {
                sqlCmd = "SELECT ai.alarm_code, ai.alarm_abbr, ms.string_value FROM alarm_information ai, multilanguage_strings ms WHERE ai.id = '" + alarm_id + "' AND ms.object_type='alarm_information' AND ms.object_id=ai.id AND ms.cid='" + SqlText(lcid) + "'";
            }

            return SqliteCore.GetDataTable(sqlCmd, _dbFileName);
        }

        /// <summary>
        /// Reads a whole device table by number; 2 and 9 both read parameter_options. A mode
        /// outside 1 to 15 leaves the command null.
        /// </summary>
        public static DataTable GetTableData(int mode)
        {
            string sqlCmd = null;
            switch (mode)
            {
                case 1:
                    sqlCmd = "SELECT * from products";
                    break;
                case 2:
                    sqlCmd = "SELECT * from parameter_options ";
                    break;
                case 3:
                    sqlCmd = "SELECT * from language_cids";
                    break;
                case 4:
                    sqlCmd = "SELECT * from parameter_groups ";
                    break;
                case 5:
                    sqlCmd = "SELECT * from parameter_categories ";
                    break;
                case 6:
                    sqlCmd = "SELECT * from parameters ";
                    break;
                case 7:
                    sqlCmd = "SELECT * from product_parameters ";
                    break;
                case 8:
                    sqlCmd = "SELECT * from multilanguage_strings ";
                    break;
                case 9:
                    sqlCmd = "SELECT * from parameter_options ";
                    break;
                case 10:
                    sqlCmd = "SELECT * from alarm_information";
                    break;
                case 11:
                    sqlCmd = "SELECT * from di_parameters";
                    break;
                case 12:
                    sqlCmd = "SELECT * from do_parameters";
                    break;
                case 13:
                    sqlCmd = "SELECT * from monitor_parameters";
                    break;
                case 14:
                    sqlCmd = "SELECT * from parameters_mask";
                    break;
                case 15:
                    sqlCmd = "SELECT * from parameters_mask_options";
                    break;
                default:
                    break;
            }

            return SqliteCore.GetDataTable(sqlCmd, _dbFileName);
        }

        /// <summary>
        /// Enum form of the numbered overload, with the same table for each case; Control_Mode and
        /// Paramter_Options both read parameter_options.
        /// </summary>
        public static DataTable GetTableData(DataStructure.DatabaseType type)
        {
            string sqlCmd = null;
            switch (type)
            {
                case DataStructure.DatabaseType.Product:
                    sqlCmd = "SELECT * from products";
                    break;
                case DataStructure.DatabaseType.Control_Mode:
                    sqlCmd = "SELECT * from parameter_options ";
                    break;
                case DataStructure.DatabaseType.Language_Cid:
                    sqlCmd = "SELECT * from language_cids";
                    break;
                case DataStructure.DatabaseType.Groups:
                    sqlCmd = "SELECT * from parameter_groups ";
                    break;
                case DataStructure.DatabaseType.Category:
                    sqlCmd = "SELECT * from parameter_categories ";
                    break;
                case DataStructure.DatabaseType.Parameters:
                    sqlCmd = "SELECT * from parameters ";
                    break;
                case DataStructure.DatabaseType.Product_Paramaters:
                    sqlCmd = "SELECT * from product_parameters ";
                    break;
                case DataStructure.DatabaseType.Multilanguage_Strings:
                    sqlCmd = "SELECT * from multilanguage_strings ";
                    break;
                case DataStructure.DatabaseType.Paramter_Options:
                    sqlCmd = "SELECT * from parameter_options ";
                    break;
                case DataStructure.DatabaseType.Alarm:
                    sqlCmd = "SELECT * from alarm_information";
                    break;
                case DataStructure.DatabaseType.DI:
                    sqlCmd = "SELECT * from di_parameters";
                    break;
                case DataStructure.DatabaseType.DO:
                    sqlCmd = "SELECT * from do_parameters";
                    break;
                case DataStructure.DatabaseType.Monitor:
                    sqlCmd = "SELECT * from monitor_parameters";
                    break;
                case DataStructure.DatabaseType.ParameterMask:
                    sqlCmd = "SELECT * from parameters_mask";
                    break;
                case DataStructure.DatabaseType.ParameterMaskOption:
                    sqlCmd = "SELECT * from parameters_mask_options";
                    break;
                default:
                    break;
            }

            return SqliteCore.GetDataTable(sqlCmd, _dbFileName);
        }
        /// <summary>
        /// Products come from a fixed INFO.db, or LOC_INFO.db for non-SERVO types, whatever the
        /// current device file is. Parameters come from the patch file, or null when none is set.
        /// Other types leave both the command and the file name unset.
        /// </summary>
        public static DataTable GetPatchDataTable(DataStructure.DatabaseType type)
        {
            string sqlCmd = null;
            string dbFile = string.Empty;

            switch (type)
            {
                case DataStructure.DatabaseType.Product:
                    sqlCmd = "SELECT * FROM products";
                    dbFile = (_deviceType == DataStructure.DeviceType.SERVO) ? "INFO.db" : "LOC_INFO.db";
                    break;
                case DataStructure.DatabaseType.Parameters:
                    if (_dbPatchedName != string.Empty)
                    {
                        sqlCmd = "SELECT * FROM parameters";
                        dbFile = _dbPatchedName;
                    }
                    else
                    {
                        return null;
                    }
                    break;
                default:
                    break;
            }
            return SqliteCore.GetDataTable(sqlCmd, dbFile);
        }

        /// <summary>
        /// Inner join: a monitor parameter without a string in GlobalValues.LCID is left out. Rows
        /// come back in id order.
        /// </summary>
        public static DataTable SERVO_getMonitorParamTable()
        {
            return SqliteCore.GetDataTable("SELECT mp.id, mp.param_code, mp.unit, mp.unit_convert, mp.option_value ,mp.addr_mapped, mp.reserved, mp.brief, ms.string_value FROM monitor_parameters mp, multilanguage_strings ms WHERE ms.object_type='monitor_parameters'  AND mp.id=ms.object_id AND ms.cid='" + GlobalValues.LCID + "' ORDER BY mp.id ASC", _dbFileName);
        }

        /// <summary>
        /// Returns the inputs with the given code together with their strings in the current
        /// language, ordered by id.
        /// </summary>
        public static DataTable SERVO_getDigitalInputTable(string di_code)
        {
            return SqliteCore.GetDataTable("SELECT di.*, ms.string_value FROM di_parameters di, multilanguage_strings ms WHERE di.code = '" + SqlText(di_code) + "' AND ms.object_type='di_parameters' AND di.id = ms.object_id AND ms.cid = '" + GlobalValues.LCID + "' ORDER BY di.id ASC", _dbFileName);
        }

        /// <summary>
        /// Output counterpart of the code lookup, against do_parameters.
        /// </summary>
        public static DataTable SERVO_getDigitalOutputTable(string do_code)
        {
            return SqliteCore.GetDataTable("SELECT do.*, ms.string_value FROM do_parameters do, multilanguage_strings ms WHERE do.code = '" + SqlText(do_code) + "' AND ms.object_type='do_parameters' AND do.id = ms.object_id AND ms.cid = '" + GlobalValues.LCID + "' ORDER BY do.id ASC", _dbFileName);
        }

        /// <summary>
        /// Unless isMSC is true, only inputs with id up to 27 are returned; rows still need a
        /// string in the current language.
        /// </summary>
        public static DataTable SERVO_getDigitalInputTable(bool isMSC = false)
        {
            string sqlCmd = "SELECT di.*, ms.string_value FROM di_parameters di, multilanguage_strings ms WHERE ms.object_type='di_parameters' ";
            if (!isMSC)
            {
                sqlCmd = sqlCmd + "AND di.id <= 27 ";
            }
            sqlCmd = sqlCmd + "AND di.id = ms.object_id AND ms.cid = '" + GlobalValues.LCID + "' ORDER BY di.id ASC";
            return SqliteCore.GetDataTable(sqlCmd, _dbFileName);
        }

        /// <summary>
        /// Unless isMSC is true, only outputs with id up to 13 are returned.
        /// </summary>
        public static DataTable SERVO_getDigitalOutputTable(bool isMSC = false)
        {
            string sqlCmd = "SELECT do.*, ms.string_value FROM do_parameters do, multilanguage_strings ms WHERE ms.object_type='do_parameters' ";
            if (!isMSC)
            {
                sqlCmd = sqlCmd + "AND do.id <= 13 ";
            }
            sqlCmd = sqlCmd + "AND do.id = ms.object_id AND ms.cid = '" + GlobalValues.LCID + "' ORDER BY do.id ASC";
            return SqliteCore.GetDataTable(sqlCmd, _dbFileName);
        }

        /// <summary>
        /// Empties the eleven parameter, alarm, I/O and mask tables and every multilanguage_strings
        /// row of any object type. The second argument, 11, equals the statements issued here, a
        /// pairing seen throughout the class that should stay in step if one is added.
        /// </summary>
        public static void deleteAllParametersRelatedData()
        {
            string sqlCmd = string.Empty;
            SqliteCore.SQLiteInsertUpdateDelete("DELETE FROM parameters", 11, _dbFileName);
            SqliteCore.SQLiteInsertUpdateDelete("DELETE FROM parameter_options", 11, _dbFileName);
            SqliteCore.SQLiteInsertUpdateDelete("DELETE FROM parameter_groups", 11, _dbFileName);
            SqliteCore.SQLiteInsertUpdateDelete("DELETE FROM product_parameters", 11, _dbFileName);
            SqliteCore.SQLiteInsertUpdateDelete("DELETE FROM monitor_parameters", 11, _dbFileName);
            SqliteCore.SQLiteInsertUpdateDelete("DELETE FROM alarm_information", 11, _dbFileName);
            SqliteCore.SQLiteInsertUpdateDelete("DELETE FROM di_parameters", 11, _dbFileName);
            SqliteCore.SQLiteInsertUpdateDelete("DELETE FROM do_parameters", 11, _dbFileName);
            SqliteCore.SQLiteInsertUpdateDelete("DELETE FROM parameters_mask", 11, _dbFileName);
            SqliteCore.SQLiteInsertUpdateDelete("DELETE FROM parameters_mask_options", 11, _dbFileName);
            SqliteCore.SQLiteInsertUpdateDelete("DELETE FROM multilanguage_strings", 11, _dbFileName);
        }

        /// <summary>
        /// Unlike deleteAllParametersRelatedData, this keeps monitor, alarm and I/O tables and
        /// their strings, and removes strings only for the five parameter-related object types.
        /// </summary>
        public static void SERVO_deleteRelatedDataOfParameters()
        {
            string sqlCmd = string.Empty;
            SqliteCore.SQLiteInsertUpdateDelete("DELETE FROM parameters", 11, _dbFileName);
            SqliteCore.SQLiteInsertUpdateDelete("DELETE FROM parameter_options", 11, _dbFileName);
            SqliteCore.SQLiteInsertUpdateDelete("DELETE FROM parameter_groups", 11, _dbFileName);
            SqliteCore.SQLiteInsertUpdateDelete("DELETE FROM product_parameters", 11, _dbFileName);
            SqliteCore.SQLiteInsertUpdateDelete("DELETE FROM parameters_mask", 11, _dbFileName);
            SqliteCore.SQLiteInsertUpdateDelete("DELETE FROM parameters_mask_options", 11, _dbFileName);
            SqliteCore.SQLiteInsertUpdateDelete("DELETE FROM multilanguage_strings WHERE object_type='parameter_options'", 11, _dbFileName);
            SqliteCore.SQLiteInsertUpdateDelete("DELETE FROM multilanguage_strings WHERE object_type='parameters'", 11, _dbFileName);
            SqliteCore.SQLiteInsertUpdateDelete("DELETE FROM multilanguage_strings WHERE object_type='parameter_groups'", 11, _dbFileName);
            SqliteCore.SQLiteInsertUpdateDelete("DELETE FROM multilanguage_strings WHERE object_type='parameters_mask'", 11, _dbFileName);
            SqliteCore.SQLiteInsertUpdateDelete("DELETE FROM multilanguage_strings WHERE object_type='parameters_mask_options'", 11, _dbFileName);
        }

        /// <summary>
        /// Clears groups and their strings together; the 2 matches the two statements.
        /// </summary>
        public static void deleteGroupRelatedData()
        {
            string sqlCmd = string.Empty;
            SqliteCore.SQLiteInsertUpdateDelete("DELETE FROM parameter_groups", 2, _dbFileName);
            SqliteCore.SQLiteInsertUpdateDelete("DELETE FROM multilanguage_strings WHERE object_type='parameter_groups'", 2, _dbFileName);
        }

        /// <summary>
        /// Clears monitor rows and their strings so the next import does not leave strings pointing
        /// at removed ids.
        /// </summary>
        public static void deleteMonitorRelatedData()
        {
            string sqlCmd = string.Empty;
            SqliteCore.SQLiteInsertUpdateDelete("DELETE FROM monitor_parameters", 2, _dbFileName);
            SqliteCore.SQLiteInsertUpdateDelete("DELETE FROM multilanguage_strings WHERE object_type='monitor_parameters'", 2, _dbFileName);
        }

        /// <summary>
        /// Same pairing for alarm_information and its strings.
        /// </summary>
        public static void deleteAlarmRelatedData()
        {
            string sqlCmd = string.Empty;
            SqliteCore.SQLiteInsertUpdateDelete("DELETE FROM alarm_information", 2, _dbFileName);
            SqliteCore.SQLiteInsertUpdateDelete("DELETE FROM multilanguage_strings WHERE object_type='alarm_information'", 2, _dbFileName);
        }

        /// <summary>
        /// Same pairing for digital inputs.
        /// </summary>
        public static void deleteDigitalInputRelatedData()
        {
            string sqlCmd = string.Empty;
            SqliteCore.SQLiteInsertUpdateDelete("DELETE FROM di_parameters", 2, _dbFileName);
            SqliteCore.SQLiteInsertUpdateDelete("DELETE FROM multilanguage_strings WHERE object_type='di_parameters'", 2, _dbFileName);
        }

        /// <summary>
        /// Same pairing for digital outputs.
        /// </summary>
        public static void deleteDigitalOutputRelatedData()
        {
            string sqlCmd = string.Empty;
            SqliteCore.SQLiteInsertUpdateDelete("DELETE FROM do_parameters", 2, _dbFileName);
            SqliteCore.SQLiteInsertUpdateDelete("DELETE FROM multilanguage_strings WHERE object_type='do_parameters'", 2, _dbFileName);
        }
        /// <summary>
        /// Exact code match. Options join on po.product_parameter_id = pr.id and strings on pr.id,
        /// for the current LCID. Returns abbr_name, description, option_value and unit from the
        /// first row, and throws when nothing matches.
        /// </summary>
        public static string[] getParameterDescription(string parameter)
        {
            string sqlCmd = string.Empty;

            DataTable dataTable = SqliteCore.GetDataTable("SELECT pr.abbr_name, ms.string_value, po.option_value, pr.unit" +
            " From multilanguage_strings ms, parameters pr, parameter_options po" +
            " WHERE pr.parameter_group_code='" + SqlText(parameter) + "'" +
            " AND pr.id = po.product_parameter_id AND pr.id = ms.object_id AND ms.object_type='parameters' " +
            " AND ms.cid = '" + GlobalValues.LCID + "'", _dbFileName);

            string[] Description = new string[] { dataTable.Rows[0]["abbr_name"].ToString(), dataTable.Rows[0]["string_value"].ToString(), dataTable.Rows[0]["option_value"].ToString(), dataTable.Rows[0]["unit"].ToString() };

            return Description;
        }

        /// <summary>
        /// category_id is matched as a substring, so 1 also matches 10 and 21. Joins
        /// product_parameters on pp.id = p.id and options on po.product_parameter_id = p.id,
        /// keeping only reserved 0 rows with a string in the current language.
        /// </summary>
        public static DataTable getParametersByCategory(string category_id)
        {
            string sqlCmd = string.Empty;

            return SqliteCore.GetDataTable("SELECT p.parameter_group_code, ms.string_value, p.abbr_name, p.mode, p.unit, p.unit_convert, po.option_value" +
                                                " From parameters p, multilanguage_strings ms, product_parameters pp, parameter_options po" +
                                                " WHERE p.category_id LIKE '%" + SqlText(category_id) + "%'"
                                                + " AND ms.object_type='parameters' AND ms.object_id = p.id AND p.id = pp.id AND p.id = po.product_parameter_id "
                                                + " AND pp.reserved = 0 AND ms.cid='" + GlobalValues.LCID + "'", _dbFileName);
        }

        /// <summary>
        /// Runs the same query on the base file and, when set, the patch file. A non-empty patch
        /// description replaces the first base row's, so the base result must have a row whenever
        /// the patch does.
        /// </summary>
        public static DataTable getParameterOptionDescription(string parameter_name)
        {
            string sqlCmd = string.Empty;

            sqlCmd = "SELECT p.parameter_group_code, ms.string_value FROM parameters p LEFT JOIN parameter_options po ON p.id = po.id LEFT JOIN multilanguage_strings ms ON ms.object_type = 'parameter_options' AND ms.cid = '" + GlobalValues.LCID + "' AND ms.object_id = po.id WHERE p.parameter_group_code = '" + SqlText(parameter_name) + "'";
            DataTable dataTable = SqliteCore.GetDataTable(sqlCmd, _dbFileName);

            if (_dbPatchedName != string.Empty)
            {
                DataTable patchTable = SqliteCore.GetDataTable(sqlCmd, _dbPatchedName);
                if (patchTable != null && patchTable.Rows.Count != 0)
                {
                    if (patchTable.Rows[0]["string_value"].ToString() != string.Empty)
                    {
                        dataTable.Rows[0]["string_value"] = patchTable.Rows[0]["string_value"];
                    }
                }
            }

            return dataTable;
        }

        /// <summary>
        /// Base rows give one line per mask and option of the parameter, each with its mask and
        /// option strings in the current language.
        /// </summary>
        public static DataTable getParameterMaskDescription(string parameter_name)
        {
            string sqlCmd = string.Empty;

            sqlCmd = "SELECT p.parameter_group_code, pm.mask_value, pmo.option_value, ms.string_value mask_string, ms2.string_value options_string" +
                        " FROM parameters p" +
                        " LEFT JOIN parameters_mask pm ON pm.ref_parameter_id = p.id" +
                        " LEFT JOIN multilanguage_strings ms ON ms.object_type = 'parameters_mask' AND ms.cid = '" + GlobalValues.LCID + "' AND ms.object_id = pm.id" +
                        " LEFT JOIN parameters_mask_options pmo ON pmo.ref_mask_id = pm.id" +
                        " LEFT JOIN multilanguage_strings ms2 ON ms2.object_type = 'parameters_mask_options' AND ms2.cid = '" + GlobalValues.LCID + "' AND ms2.object_id = pmo.id" +
                        " WHERE p.parameter_group_code = '" + SqlText(parameter_name) + "'";
            DataTable dataTable = SqliteCore.GetDataTable(sqlCmd, _dbFileName);

            if (_dbPatchedName != string.Empty)
            {
                DataTable patchTable;
                // The patch query reads every mask option in the patch file, not only those of
                // parameter_name, and rows without both mask_value and option_value are skipped
                // below.
                patchTable = SqliteCore.GetDataTable("SELECT p.parameter_group_code, pm.mask_value, pmo.option_value, ms1.string_value mask_string, ms0.string_value options_string FROM parameters_mask_options pmo LEFT JOIN parameters_mask pm ON pmo.ref_mask_id = pm.id LEFT JOIN parameters p ON p.id = pm.ref_parameter_id LEFT JOIN multilanguage_strings ms0 ON ms0.object_type = 'parameters_mask_options' AND ms0.cid = '" + GlobalValues.LCID + "' AND ms0.object_id = pmo.id LEFT JOIN multilanguage_strings ms1 ON ms1.object_type = 'parameters_mask' AND ms1.cid = '" + GlobalValues.LCID + "' AND ms1.object_id = pm.id", _dbPatchedName);
                if (patchTable != null && patchTable.Rows.Count != 0)
                {
                    foreach (DataRow row in patchTable.Rows)
                    {
                        if ((row["mask_value"].ToString() != string.Empty) && (row["option_value"].ToString() != string.Empty))
                        {
                            // Matches on group code, mask value and option value together; only
                            // non-empty patch strings overwrite the base row.
                            string sqlFind = "parameter_group_code='" + row["parameter_group_code"].ToString() + "'";
                            sqlFind += " AND mask_value='" + row["mask_value"].ToString() + "'";
                            sqlFind += " AND option_value='" + row["option_value"].ToString() + "'";

                            DataRow[] foundRows = dataTable.Select(sqlFind);

                            if (foundRows.Length != 0)
                            {
                                //update existing row
                                if (row["mask_string"].ToString() != string.Empty)
                                {
                                    foundRows[0]["mask_string"] = row["mask_string"];
                                }
                                if (row["options_string"].ToString() != string.Empty)
                                {
                                    foundRows[0]["options_string"] = row["options_string"];
                                }
                            }
                            else
                            {
                                // add new row
                                int count = 0;
                                bool bFound = false;

                                //looking for index of row
                                for (count = 0; count < dataTable.Rows.Count; count++)
                                {
                                    if (dataTable.Rows[count]["mask_value"].ToString() == row["mask_value"].ToString())
                                    {
                                        bFound = true;
                                    }
                                    else if (bFound == true && dataTable.Rows[count]["mask_value"].ToString() != row["mask_value"].ToString())
                                    {
                                        break;
                                    }
                                }
                                //insert row only if the associated mask exist
                                if (bFound == true)
                                {
                                    DataRow drNew = dataTable.NewRow();
                                    drNew["parameter_group_code"] = row["parameter_group_code"];
                                    drNew["mask_value"] = row["mask_value"];
                                    drNew["option_value"] = row["option_value"];
                                    drNew["mask_string"] = row["mask_string"];
                                    drNew["options_string"] = row["options_string"];

                                    dataTable.Rows.InsertAt(drNew, count);
                                }
                            }
                        }
                    }
                }
            }

            return dataTable;
        }

        /// <summary>
        /// Any exception from the query returns null; a null table returns an empty list. address
        /// is parsed as hexadecimal, so 1A becomes 26, and a value above FF throws
        /// OverflowException, which this method does not catch.
        /// </summary>
        public static List<DataStructure.HscParameters> GetHscParamTable()
        {
            List<DataStructure.HscParameters> hscList = new List<DataStructure.HscParameters>();
            DataTable dataTable = null;
            string sqlCmd = "SELECT * FROM hsc_parameters";

            try
            {
                dataTable = SqliteCore.GetDataTable(sqlCmd, _dbFileName);
            }
            catch
            {
                return null;
            }

            if (dataTable != null)
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    DataStructure.HscParameters tmp = new DataStructure.HscParameters
                    {
                        Description = row["description"].ToString(),
                        Unit = row["unit"].ToString(),
                        Address = Convert.ToByte(row["address"].ToString(), 16)
                    };
                    hscList.Add(tmp);
                }
            }
            return hscList;
        }
    }
}
