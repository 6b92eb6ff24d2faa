/*
 * Keeps a set of SQLite database files in an "ISA-Pro" folder under APPDATA in step with a
 * software version, and runs queries and writes against them. CheckDBVersionInfo decides whether
 * the installed files match the version and, if not, restores them from a local "backup" folder.
 * SetDBPassword installs or merges each shipped file listed in db_files, then snapshots the
 * install folder into "backup". Every database call opens its own connection through OpenConn,
 * where a "LOC_" prefix selects an unencrypted file relative to the working directory and any
 * other name selects an encrypted file in the install folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using System.Data;
using System.IO;


namespace ServoAPI.app.models
{
    class SqliteCore
    {
        /// <summary>
        /// Static lock taken by the table-creation, query and write methods; it guards
        /// SqlStringList, insertCount and the static signal connection across all threads.
        /// </summary>
        private static object oDBlock = new object();
        /// <summary>
        /// Built once in the type initializer; if APPDATA is not set, Path.Combine receives null
        /// and throws, so the first use of the class fails.
        /// </summary>
        private static String _dbInstallPath = Path.Combine(Environment.GetEnvironmentVariable("APPDATA"), "ISA-Pro");

        /// <summary>
        /// Statements queued by SQLiteInsertUpdateDelete; the list is cleared after each batch
        /// runs, whether the batch commits or fails.
        /// </summary>
        private static List<string> SqlStringList = new List<string>();
        /// <summary>
        /// Connection and open transaction shared by SQLiteHSpeedInsertUpdateDelete; InitSQLSignal
        /// must set both before that method is first called.
        /// </summary>
        private static SQLiteConnection siganl_icn = null;
        private static SQLiteTransaction signal_SqlTransaction = null;
        public int operator_count = 0;
        /// <summary>
        /// Number of statements run on the signal transaction since its last commit.
        /// </summary>
        private static int insertCount = 0;

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal, e.g. it's
        /// becomes it''s; null is returned unchanged.
        /// </summary>
        private static string SqlLiteral(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Wraps the name in double quotes and doubles any inner double quote, so my"tbl becomes
        /// "my""tbl" and is read as one identifier; null gives an empty quoted name.
        /// </summary>
        private static string SqlIdentifier(string name)
        {
            return "\"" + (name ?? "").Replace("\"", "\"\"") + "\"";
        }

        private static void creatBackupFiles()
        {
            //備份資料夾 backup
            string folder = "backup";

            // Only the files directly inside "backup" are deleted. Clearing them first matters
            // because the File.Copy below does not overwrite and would throw on a name that
            // already exists.
            if (Directory.Exists(folder))
            {
                foreach (string f in Directory.GetFiles(folder))
                {
                    File.Delete(f);
                }
            }
            else
            {
                Directory.CreateDirectory(folder);
            }

            foreach (string srcFilePath in Directory.GetFiles(_dbInstallPath))
            {
                string extension = Path.GetExtension(srcFilePath);
                // The extension test is case-sensitive, so a file ending in ".DB" is neither
                // backed up nor restored.
                if (extension != null && extension.Equals(".db"))
                {
                    File.Copy(srcFilePath, folder + "//" + Path.GetFileName(srcFilePath));
                }
            }
        }

        /// <summary>
        /// Returns false only when there is no "backup" folder. A file that fails to copy is logged
        /// to the console and skipped, and the method still returns true.
        /// </summary>
        private static bool recoverBackupFiles()
        {
            String folder = "backup";

            if (!Directory.Exists(folder))
            {
                return false;                
            }

            if (!Directory.Exists(_dbInstallPath))
            {
                Directory.CreateDirectory(_dbInstallPath);
            }

            foreach (string srcFilePath in Directory.GetFiles(folder))
            {
                string extension = Path.GetExtension(srcFilePath);
                if (extension != null && extension.Equals(".db"))
                {
                    string dstFilePath = _dbInstallPath + "//" + Path.GetFileName(srcFilePath);
                    try
                    {
                        if (File.Exists(dstFilePath))
                        {
                            File.Delete(dstFilePath);
                        }
                        File.Copy(srcFilePath, dstFilePath);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 檢查DB版本
        /// </summary>
        /// <param name="version"></param>
        /// <returns>
        /// true: 更新db;  false: 不須更新；
        /// </returns>
        public static bool CheckDBVersionInfo(String version)
        {
            // Returns true when no update is needed, or when one is needed and the backup folder
            // was restored. It returns false only when an update is needed and no backup folder
            // exists.
            bool isUpdate = false;
            if (!File.Exists(_dbInstallPath + "//INFO.db"))
            {
                isUpdate = true;
            }
            else
            {
                try
                {
                    // The checks run on a copy, INFO.bk, so INFO.db itself is never opened. The
                    // old copy is deleted first because File.Copy will not overwrite it.
                    if (File.Exists(_dbInstallPath + "//INFO.bk"))
                    {
                        File.Delete(_dbInstallPath + "//INFO.bk");
                    }

                    File.Copy(_dbInstallPath + "//INFO.db", _dbInstallPath + "//INFO.bk");

                    // No matching row means this version was never recorded. GetDataTable also
                    // returns an empty table when a query fails, so a failed query leads to an
                    // update as well.
                    DataTable info =  GetDataTable("SELECT * From install_info where sw_version = '" + SqlLiteral(version) + "'", "INFO.bk");

                    if (info.Rows.Count == 0)
                    {
                        isUpdate = true;
                    }                 
                    else
                    {
                        DataTable db_files = GetDataTable("SELECT * FROM db_files", "INFO.bk");
                        foreach (DataRow db_file_info in db_files.Rows)
                        {
                            string file_name = db_file_info["file_name"].ToString();

                            // Every file listed in db_files except INFO.db must already exist in
                            // the install folder; the first missing file marks the install for
                            // update and stops the scan.
                            if (!file_name.Equals("INFO.db"))
                            {                                
                                if (!File.Exists(_dbInstallPath + "\\" + file_name))
                                {
                                    isUpdate = true;
                                    break;
                                }
                            }                            
                        }                        
                    }

                    // Forces SQLite objects that are no longer referenced to be finalized, so that
                    // they release INFO.bk before it is deleted. A failed delete would land in the
                    // catch and mark the install for update.
                    GC.Collect();
                    GC.WaitForPendingFinalizers();

                    File.Delete(_dbInstallPath + "//INFO.bk");
                }
                catch (Exception ex)
                {
                    // Any failure while copying, querying or deleting is treated as needing an
                    // update.
                    Console.WriteLine(ex.Message);

                    isUpdate = true;
                }
            }
 
            if (isUpdate)
            {
                if (!recoverBackupFiles())
                {
                    return false;
                }
            }
            
            return true;

        }

        /// <summary>
        /// Writes to INFO.db in the working directory through the "LOC_" prefix. With count 1, the
        /// statement runs at once only if no other statements are already waiting in SqlStringList.
        /// </summary>
        private static void insertDBVersionInfo(String version)
        {
            String insertCmd = "insert into install_info (sw_version, date_time) values ('"
                + SqlLiteral(version) + "','"
                + DateTime.Now.ToString() + "');";
            SQLiteInsertUpdateDelete(insertCmd, 1, "LOC_INFO.db");
        }

        /// <summary>
        /// Records the version, then handles each file listed in the working-directory INFO.db. A
        /// file with install_type "replace" is always overwritten. Any other file is merged when
        /// present and copied when absent. Finally the install folder is copied into "backup".
        /// </summary>
        public static void SetDBPassword(String version)
        {
            insertDBVersionInfo(version);

            DataTable srcDBDetailInfo = GetDataTable("SELECT * FROM db_files", "LOC_INFO.db");
            foreach (DataRow single_db_info in srcDBDetailInfo.Rows)
            {
                string file_name = single_db_info["file_name"].ToString();
                string existed_file_path = _dbInstallPath + "\\" + file_name;
                // This compares the cell as an object; a DBNull or any value other than the text
                // "replace" counts as a merge type.
                bool isReplaceType = single_db_info["install_type"].Equals("replace") ? true : false;
                bool isFileExist = File.Exists(existed_file_path);

                if (isReplaceType)
                {
                    if (isFileExist)
                    {
                        File.Delete(existed_file_path);
                    }

                    ReplaceDBFile(file_name);
                }
                else
                {
                    if (isFileExist)
                    {
                        UpdateDBFile(file_name);
                    }
                    else
                    {
                        ReplaceDBFile(file_name); 
                    }
                }
            }

            //備份DB
            creatBackupFiles();
        }

        /// <summary>
        /// The first list comes from the shipped file in the working directory, the second from the
        /// installed file. CompareTable receives the installed list first, so tables only in the
        /// shipped file are created and shared tables are checked for missing columns.
        /// </summary>
        private static void UpdateDBFile(string srcFileName)
        {
            String get_db_table_name_cmd = "SELECT DISTINCT tbl_name from sqlite_master";
            DataTable old_db_list = GetDataTable(get_db_table_name_cmd, "LOC_" + srcFileName);
            DataTable new_db_list = GetDataTable(get_db_table_name_cmd, srcFileName);

            //比較是不是casade.db新有的資料table
            List<String>[] tableCompareList = CompareTable(new_db_list, old_db_list);
            List<string> createTableList = tableCompareList[0];
            List<string> alterTableList = tableCompareList[1];

            //資料表差異處理
            foreach (string tableName in createTableList)
            {
                // The CREATE statement is read from the shipped file and run against the installed
                // file. Rows[0] throws if no schema row has exactly that name.
                String tableSchemaSearchCmd = "select sql from sqlite_master where name = '" + SqlLiteral(tableName) + "'";
                DataTable tableStructure = GetDataTable(tableSchemaSearchCmd, "LOC_" + srcFileName);

                String tableCreateStr = tableStructure.Rows[0][0].ToString();

                CreateSQLiteTable(tableCreateStr, srcFileName);
            }

            //比較每個資料表欄位是否有差異
            foreach (string tableName in alterTableList)
            {
                String loc_column_struct = "PRAGMA table_info(" + SqlIdentifier(tableName) + ")";
                DataTable loc_tableStructure = GetDataTable(loc_column_struct, "LOC_" + srcFileName);
        
                String tableContentOldCommand = "SELECT * From " + SqlIdentifier(tableName);
                DataTable old_tb = GetDataTable(tableContentOldCommand, srcFileName);

                List<string> diff_fields = ComparaField(old_tb, loc_tableStructure);

                //欄位差異處理
                foreach (string input_field in diff_fields)
                {
                    // The new column has no declared type and takes no data, so existing rows hold
                    // NULL in it.
                    String updateFieldCmd = "Alter table " + SqlIdentifier(tableName) + " ADD " + SqlIdentifier(input_field);
                    SQLiteInsertUpdateDelete(updateFieldCmd, 1, srcFileName);
               }
            }
        }

        /// <summary>
        /// Copies the shipped file from the working directory into the install folder, overwriting
        /// any copy there, and then sets the database password on the copy so OpenConn can open it
        /// with that password afterwards.
        /// </summary>
        private static void ReplaceDBFile(string srcFileName)
        {
            SQLiteConnection oldSQLiteConnection = new SQLiteConnection();
            String newdbFilepath = _dbInstallPath + "\\" + srcFileName;
            string origindatabase = string.Format("Data Source=" + newdbFilepath + ";Version=3;New=False;Compress=True;");
           
            if (File.Exists(newdbFilepath))
            {
                File.Delete(newdbFilepath);
            }

            File.Copy(srcFileName, newdbFilepath);
            oldSQLiteConnection.ConnectionString = origindatabase;
            if (oldSQLiteConnection.State == ConnectionState.Open)
            {
                oldSQLiteConnection.Close();
            }
            oldSQLiteConnection.Open();
            oldSQLiteConnection.ChangePassword("DB_PASSWORD_PLACEHOLDER");
            oldSQLiteConnection.Close();
        }

        /// <summary>
        /// For each table name in the second table, looks for a matching name in the first. The
        /// result is [names missing from the first, names in both], and sqlite_sequence is left out
        /// of the second list.
        /// </summary>
        private static List<string>[] CompareTable(DataTable old_tb1, DataTable new_tb2_names)
        {
            List<string> createTableList = new List<string>();
            List<string> alterTableList = new List<string>();

            for (int j = 0; j < new_tb2_names.Rows.Count; ++j)
            {
                string t2name = Convert.ToString(new_tb2_names.Rows[j]["tbl_name"]);

                int hasCount = old_tb1.AsEnumerable().Where(c => c.Field<String>("tbl_name").Equals(t2name)).Count();

                if (hasCount <= 0) 
                {
                    
                    createTableList.Add(t2name);
                }
                else
                {
                    if(!t2name.Equals("sqlite_sequence"))
                    {
                       alterTableList.Add(t2name);
                    }
                }
            }
            return new List<string>[2]{createTableList, alterTableList};
        }

        private static List<string> ComparaField(DataTable old_tb, DataTable newfield)
        {
            List<string> alterFieldList = new List<string>();

            for (int j = 0; j < newfield.Rows.Count; ++j)
            {
                string t2name = Convert.ToString(newfield.Rows[j]["name"]);
                if (!old_tb.Columns.Contains(t2name))
                {
                    alterFieldList.Add(t2name);
                }
            }

            return alterFieldList;
        }

        /// <summary>
        /// Database_Name.Substring(0, 4) throws for names shorter than four characters. The caller
        /// owns the returned open connection and must close it.
        /// </summary>
        public static SQLiteConnection OpenConn(String Database_Name)
        {
            bool isDecrypt = false;
            String database = "";
            if (Database_Name.Substring(0, 4).Equals("LOC_"))
            {
                // For "LOC_x.db" the prefix is dropped and x.db is opened relative to the current
                // working directory, with no password.
                database = string.Format("Data Source=" + Database_Name.Substring(4, Database_Name.Length - 4) + ";Version=3;New=False;Compress=True;");
            }
            else
            {
                database = string.Format("Data Source=" + _dbInstallPath + "\\" + Database_Name + ";Version=3;New=False;Compress=True;");          
                isDecrypt = true;
            }

            SQLiteConnection oconn = new SQLiteConnection();
            oconn.ConnectionString = database;
            if (oconn.State == ConnectionState.Open)
            {
                oconn.Close();            
            }

            if (isDecrypt)
            {
                oconn.SetPassword("DB_PASSWORD_PLACEHOLDER");
            }

            oconn.Open();
            return oconn;
        }

        public static void ForceCloseConn(String database_name)
        {
            String database = "";
            if (database_name.Substring(0, 4).Equals("LOC_"))
                database = string.Format("Data Source=" + database_name.Substring(4, database_name.Length - 4) + ";Version=3;New=False;Compress=True;");
            else
                database = string.Format("Data Source=" + _dbInstallPath + "\\" + database_name + ";Version=3;New=False;Compress=True;");

            SQLiteConnection oconn = new SQLiteConnection();
            oconn.ConnectionString = database;
            if (oconn.State == ConnectionState.Open)
            {
                oconn.Close();               
            }
        }

        /// <summary>
        /// 新增sqlite table
        /// </summary>
        /// <param name="CreateTableString">新增字串</param>
        /// <param name="db"></param>
        public static void CreateSQLiteTable(string CreateTableString, String db)
        {
            // Runs the single statement inside its own transaction; on failure the transaction is
            // rolled back and the exception is passed up to the caller.
            lock (oDBlock)
            {
                SQLiteConnection oconn = OpenConn(db);
                using (SQLiteCommand comm = new SQLiteCommand(CreateTableString, oconn))
                {
                    SQLiteTransaction tran = oconn.BeginTransaction();
                    try
                    {
                        comm.Transaction = tran;
                        comm.ExecuteNonQuery();
                        tran.Commit();
                    }
                    catch (Exception ex)
                    {
                        tran.Rollback();
                        throw ex;
                    }
                }

                if (oconn.State == ConnectionState.Open)
                {
                    oconn.Close();
                }
            }
            
        }

        /// <summary>
        /// Queues the statement and runs the whole queue in one transaction only when its length
        /// equals count. For example, three calls with count 3 queue two statements and run all
        /// three on the third call. On failure the error is printed, the batch is dropped and
        /// nothing is thrown.
        /// </summary>
        public static void SQLiteInsertUpdateDelete(string SqlSelectString, int count, String db)
        {
            lock (oDBlock)
            {
                SqlStringList.Add(SqlSelectString);
                if (SqlStringList.Count == count)
                {
                    SQLiteConnection oconn = OpenConn(db);

                    try
                    {
                        SQLiteTransaction transaction = oconn.BeginTransaction();
                        for (int i = 0; i < count; i++)
                        {
                            SQLiteCommand cmd = new SQLiteCommand(SqlStringList[i], oconn);
                            cmd.ExecuteNonQuery();
                        }
                        transaction.Commit();
                        SqlStringList.Clear();
                    }
                    catch (Exception ee)
                    {
                        SqlStringList.Clear();
                        Console.WriteLine(ee);
                    }

                    if (oconn.State == ConnectionState.Open)
                    {
                        oconn.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first result table. On any error, including a statement that returns no rows
        /// set, it returns an empty DataTable with no columns, so callers see Rows.Count equal to
        /// 0.
        /// </summary>
        public static DataTable GetDataTable(String SQLiteString, String db)
        {
            DataTable dt = new DataTable();
            lock (oDBlock)
            {
                SQLiteConnection oconn = OpenConn(db);
                SQLiteDataAdapter oda = new SQLiteDataAdapter(SQLiteString, oconn);

                DataSet ds = new DataSet();
                ds.Clear();
                try
                {
                    oda.Fill(ds);
                    dt = ds.Tables[0];
                }
                catch
                {

                }
                

                if (oconn.State == ConnectionState.Open)
                {
                    oconn.Close();
                }
            }
            return dt;
        }

        /// <summary>
        /// Runs without taking the lock, and replaces any earlier signal connection and
        /// transaction.
        /// </summary>
        public static void InitSQLSignal(String db)
        {
            siganl_icn = OpenConn(db);
            signal_SqlTransaction = siganl_icn.BeginTransaction();
        }

      
        /// <summary>
        /// Runs each statement at once on the shared signal connection and commits once count
        /// statements have run. The counter goes up before the statement executes, and every
        /// exception is swallowed, so a failed statement still counts toward count.
        /// </summary>
        public static void SQLiteHSpeedInsertUpdateDelete(string SqlSelectString, int count, String db)
        {
            lock (oDBlock)
            {
                try
                {
                    insertCount++;

                    SQLiteCommand cmd = new SQLiteCommand(SqlSelectString, siganl_icn);
                    cmd.ExecuteNonQuery();

                    if (count == insertCount)
                    {
                        insertCount = 0;
                        signal_SqlTransaction.Commit();

                        siganl_icn = OpenConn(db);
                        signal_SqlTransaction = siganl_icn.BeginTransaction();
                        siganl_icn.Close();
                        signal_SqlTransaction = null;
                    }
                }
                catch
                {

                }
            }
        }
    }
}
