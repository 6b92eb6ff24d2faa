/*
 * Connects to the servo drive, picks the product database and saves or loads user settings,
 * working between a configuration screen and the shared ServoCommunication instance and
 * DeviceInfoDatabase. GetDriveOption opens a port, manually or by auto-detection, and keeps the
 * method and ComPort in instance fields that SaveConnection reads later, so it has to run first.
 * GetProductList fills _listDbInfo, which SetProduct searches to switch databases, so the product
 * list must be loaded before a product is chosen. The static conn_comport carries the last port
 * used into DefaultConnectionExist. Saved configurations and connections are stored as YAML
 * strings and decoded into string arrays by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using ServoAPI.app.models;
using ServoAPI.app.views;
using static ServoAPI.app.models.DataStructure;

namespace ServoAPI.app.controllers
{
    internal class Configuration_API
    {
        /// <summary>
        /// Static, so a callback set on one instance is shared by every Configuration_API instance.
        /// </summary>
        static IConfiguration _UIinterface;
        ConnectMethod connect_method;
        object connect_data;
        /// <summary>
        /// Last port number chosen in GetDriveOption; when set, DefaultConnectionExist uses it in
        /// place of the saved port.
        /// </summary>
        public static string conn_comport;

        ServoCommunication myCommunication = ServoCommunication.GetInst();

        public void Init()
        {
        }

        public void SetConfigurationCallback(IConfiguration UIinterface)
        {
            _UIinterface = UIinterface;
        }

        public void SetDriveType(DeviceType driveType)
        {
            DeviceInfoDatabase.SetDatabaseType(driveType);
        }

        public ConnectStatus DefaultConnectionExist()
        {
            // Stays ConnectError unless a saved ComPort connection is tried, so a saved connection
            // of any other category returns ConnectError.
            var status = ConnectStatus.ConnectError;
            string[] ports = System.IO.Ports.SerialPort.GetPortNames();
            
            if (ports.Length == 0)
            {
                // With no serial ports on the machine, no saved connection is tried.
                return ConnectStatus.ConnectError;
            }
            string conn_method = DeviceInfoDatabase.getDefaultConnection();
            if (conn_method != null)
            {
                // The decoded array holds the category at index 0 and the port settings at indexes
                // 1 to 4; "1" is passed as the fifth ComPort value here.
                string[] connection_parameters = (string[])(DataStructure.DeYAML(conn_method));
                if (connection_parameters[0].Equals("ComPort"))
                {
                    var conn_data = new ComPort(connection_parameters[1], connection_parameters[2], connection_parameters[3], connection_parameters[4], "1");
                    if(conn_comport != null)
                    {
                        conn_data.PortNumber = conn_comport;
                    }
                    status = myCommunication.ManualConnect(ConnectMethod.Manual, conn_data);
                }
                return status;
            }
            return ConnectStatus.NoDefaultConnection;
        }
        /// <summary>
        /// Get configuration option
        /// </summary>
        /// <param name="connectmethod">auto or manual</param>
        /// <param name="connectdata">ComPort e.g. only when manual</param>
        /// <returns>list of driveinfo</returns>
        public List<DriveInfo> GetDriveOption(ConnectMethod connectmethod, object connectdata = null)
        {
            //Configuration에서 호출함. 
            if (connectmethod == ConnectMethod.Manual)
            {
                // Stored so SaveConnection knows a ComPort was used; when connectdata is null, the
                // ComPort kept from an earlier call is reconnected.
                connect_method = connectmethod;
                if (connectdata != null)
                {
                    ComPort con_info = (ComPort)connectdata;
                    this.connect_data = con_info;
                    conn_comport = con_info.PortNumber;
                }
                myCommunication.ManualConnect(connectmethod, connect_data);

            }
            else if (connectmethod == ConnectMethod.Auto)
            {
                var connect_info = myCommunication.AutoDetectComport();
                if (connect_info != null)
                {
                    // A detected port is recorded as Manual so that SaveConnection will save it
                    // like a port the user picked.
                    connect_method = ConnectMethod.Manual;
                    this.connect_data = connect_info;
                    conn_comport = connect_info.PortNumber;
                }
            }
            
            // Success is judged by whether the serial port is open, not by the return value of
            // ManualConnect.
            if (ServoCommunicationCore.SPort.IsOpen)
            {
                //Com port detected
                DriveInfo item1 = new DriveInfo();
                ComPort detectInfo = connect_data as ComPort;
                item1.item = "COM port";
                item1.DetectResult = detectInfo.PortNumber;
                item1.DetectList = new List<string> { detectInfo.BaudRate, detectInfo.ExtraSetting };

                List<DriveInfo> driveinfos = new List<DriveInfo>();
                driveinfos.Add(item1);
                // The port is closed again after it has been reported, so callers must reconnect
                // before talking to the drive.
                ServoCommunication.Disconnect();
                return driveinfos;
            }
            else if (GlobalValues.ErrorMessageID != 0)
            {
                DriveInfo item1 = new DriveInfo();
                item1.item = "ERROR";
                item1.DetectResult = GlobalValues.ErrorMessageString;
                return new List<DriveInfo>() { item1 };
            }
            else
            {
                // Null means no port opened and no error message was set.
                return null;
            }

        }

        /// <summary>
        /// change password of sqlite db if use multi-database
        /// </summary>
        public void ChangeDbPassword(string sw_version)
        {
            SqliteCore.SetDBPassword(sw_version);
        }

        public bool VerifyDbFiles(string version)
        {
            return SqliteCore.CheckDBVersionInfo(version);
        }

        public void CloseConnection()
        {
            ServoCommunication.Disconnect();
        }

        public bool CheckConnect(object sender = null)
        {
            return (bool)myCommunication.issueIOCommand(ServoCommunication.CommandType.CHECK_CONNECT);
        }

        public void SetLatencyTimerValue(int latency)
        {
            myCommunication.SetCurrentLatencyTimer(latency);
        }
        public class DBInfo
        {
            public string ProductName { get; set; }
            public string DatabaseName { get; set; }
            public string BaseDataBase { get; set; }
        }
        List<DBInfo> _listDbInfo = new List<DBInfo>();

        public List<string> GetProductList()
        {//configuration에서 호출함
            // Rebuilt on each call so SetProduct searches only the rows from this load.
            if (_listDbInfo.Count != 0)
            {
                _listDbInfo.Clear();
            }
            var list = new List<string>();
            DataTable productList = DeviceInfoDatabase.GetPatchDataTable(DatabaseType.Product);
            if (productList != null)
            {
                foreach (DataRow row in productList.Rows)
                {
                    // Only rows whose latest column is "0" are offered to the caller, but every
                    // row is recorded for SetProduct.
                    if (row["latest"].ToString() == "0")
                    {
                        list.Add(row["name"].ToString());
                    }

                    _listDbInfo.Add(new DBInfo
                    {
                        ProductName = row["name"].ToString(),
                        BaseDataBase = row["base_name"].ToString(),
                        DatabaseName = row["db_name"].ToString(),
                    });
                }
            }
            return list;
        }

        public bool SetProduct(string product)
        {//configuration에서 호출
            try
            {
                DriveProductModel prodModel;
                //ISA-711 has '-' on the model as ISA-711 but enum cannot has '-' on 
                if (Enum.TryParse(product.Replace('-', '_'), out prodModel)
                    && Enum.IsDefined(typeof(DriveProductModel), prodModel))
                {
                    GlobalValues.ProductModel = prodModel;
                }
                var x = _listDbInfo.Find(x_ => x_.ProductName.Equals(product));

                if (x != null)
                {
                    // The database switches only if GetProductList has already loaded a row with
                    // this exact name; an unknown name still returns true.
                    DeviceInfoDatabase.SetCurrentDBInfo(x.BaseDataBase, x.DatabaseName, "");
                }
                
                return true;
            }
            catch
            {
                // Any exception, such as a null product name, is reported as false.
                return false;
            }

        }

        public DriveProductInfo GetCurrentDriveInfo()
        {
            //configuration에서 호출
            DriveProductInfo result = null;
            result = (DriveProductInfo)myCommunication.issueIOCommand(ServoCommunication.CommandType.GET_PRODUCT_CODE);

            // A null product-code reply is treated as a possible ISA-7 drive and answered from the
            // PP-77 parameter pair instead.
            if (result == null)//if null, iSA-7 may be connected // model name check
            {
                result = GetISA7SeriesDriveInfo();
            }
            return result;
        }

        DriveProductInfo GetISA7SeriesDriveInfo()
        {
            DriveProductInfo result = null;
            //Config에서 GetDriveInfo로 호출됨

            SetProduct("ISA-7X");//database check

            // Takes the four characters from index 2 of the mapped address and reads them as
            // hexadecimal to get the parameter address.
            int addr = Convert.ToInt32(DeviceInfoDatabase.getAddrMapped("PP-77").Substring(2, 4), 16);

            // Reads two consecutive parameters starting at that address; anything other than two
            // values gives a null result.
            List<int> values = (List<int>)myCommunication.issueIOCommand(ServoCommunication.CommandType.READ_PARAMETERS, new object[] { addr, 2 });

            if (values != null && values.Count == 2)
            {
                result = new DriveProductInfo();
                // The first value packs eight 4-bit fields from the top down; for example
                // 0x21000000 gives Model 2 and Motor 1 with the rest 0, and then an 8000 sampling
                // rate.
                result.Model = (byte)((values[0] & 0xF0000000) >> 28);
                result.Motor = (byte)((values[0] & 0x0F000000) >> 24);
                result.Resolution = (byte)((values[0] & 0x00F00000) >> 20);
                result.Power = (byte)((values[0] & 0x000F0000) >> 16);
                result.Phase = (byte)((values[0] & 0x0000F000) >> 12);
                result.Res1 = (byte)((values[0] & 0x00000F00) >> 8);
                result.Res2 = (byte)((values[0] & 0x000000F0) >> 4);
                result.Res3 = (byte)(values[0] & 0x0000000F);
                result.Function = values[1];
                if (result.Model == 0x2)
                {
                    result.SamplingFreq = 8000;
                }
                else
                {
                    result.SamplingFreq = 10000;
                }
            }

            return result;
        }

        /// <summary>
        /// SystemError TimeoutFlag enable/disable
        /// </summary>
        /// <param name="enable"></param>
        public ErrorCode SetTimeoutFlag(bool enable)
        {
            //Configuration
            object[] parameter = { UniqueCommandType.TIMEOUT, enable ? 1 : 0 };
            // The enable flag is sent as 1 or 0 with the TIMEOUT motion value.
            return (ErrorCode)myCommunication.issueIOCommand(ServoCommunication.CommandType.SET_MOTION_VALUE, parameter);
        }

        public List<string> GetConfigurationSavedNames()
        {
            //Configuration에서 호출함. 
            List<string> names = new List<string>();

            foreach (DataRow row in DeviceInfoDatabase.getAllData(DeviceInfoDatabase.Table.CONFIGURATION).Rows)
            {
                // A cell that isn't a string, such as DBNull, is added as null.
                names.Add(row["saved_name"] as string);
            }

            return names;
        }

        public void SaveConfiguration(string savedName, string language, string productName)
        {
            //Configuration에서 호출함.
            YamlConfig yaml_cfg = new YamlConfig(language, productName);
            // Used as both the created and modified time of the record.
            string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:ffff");
            UserConfiguration cfg = new UserConfiguration(savedName, yaml_cfg.YamlObj, true, now, now);

            // When a default configuration exists, cfg is written as an update instead of a new
            // row, so only one record is kept.
            if (DeviceInfoDatabase.getDefaultConfiguration() != null)//있으면 덮어쓰기
            {
                DeviceInfoDatabase.updateData(DeviceInfoDatabase.Table.CONFIGURATION, cfg);
            }
            else//없으면 새로 만들기
            {
                DeviceInfoDatabase.createData(DeviceInfoDatabase.Table.CONFIGURATION, new List<UserConfiguration>() { cfg });
            }
        }

        public ConfigurationOption LoadUserConfiguration(string saved_name = null)
        {
            //Configuration에서 호출함
            //read configuration from configha db
            List<string> names = new List<string>();
            List<string> values = new List<string>();
            // With no name, the row flagged as default is loaded, matched by the text "True".
            if (saved_name == null)
            {
                names.Add("is_default");
                values.Add("True");
            }
            else
            {
                names.Add("saved_name");
                values.Add(saved_name);
            }

            DataTable table = DeviceInfoDatabase.findData(DeviceInfoDatabase.Table.CONFIGURATION, names, values);

            if (table.Rows.Count != 0)
            {
                // Only the first matching row is read; index 0 is the language and index 1 the
                // product.
                string[] config = DataStructure.DeYAML((string)table.Rows[0]["config_info"]) as string[];

                return new ConfigurationOption { Language = config[0], Product = config[1] };
            }

            return null;//default setting이 없음
        }

        public List<string> GetConnectionSavedName()
        {
            //Configuration에서 호출함
            List<string> names = new List<string>();

            foreach (DataRow row in DeviceInfoDatabase.getAllData(DeviceInfoDatabase.Table.CONNECTIONS).Rows)
            {
                names.Add(row["saved_name"] as string);
            }

            return names;
        }

        /// <summary>
        /// Saves only when GetDriveOption has set the method to Manual (including after
        /// auto-detection); otherwise nothing is written.
        /// </summary>
        public void SaveConnection(string saved_name)
        {
            //category = 0
            //Configuration에서 호출함.
            if (connect_method == ConnectMethod.Manual)
            {
                ComPort connection = (ComPort)this.connect_data;
                // The fifth stored value is the current servo station ID, which
                // LoadConnectionSetting reads back when present.
                YamlComport yaml_conn = new YamlComport(connection.PortType, connection.PortNumber, connection.BaudRate, connection.ExtraSetting, GlobalValues.ServoStationID.ToString());
                List<UserConnections> connections = new List<UserConnections>();
                string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:ffff");
                UserConnections conn = new UserConnections(0, saved_name, yaml_conn.YamlObj, true, now, now);
                connections.Add(conn);
                
                // An existing default connection is updated instead of a second one being created.
                if (DeviceInfoDatabase.getDefaultConnection() != null)
                {
                    DeviceInfoDatabase.updateData(DeviceInfoDatabase.Table.CONNECTIONS, conn);
                }
                else
                {
                    DeviceInfoDatabase.createData(DeviceInfoDatabase.Table.CONNECTIONS, connections);
                }
            }

        }

        public ConnectionOption LoadConnectionSetting(string saved_name)
        {
            //Configuration에서 호출함,
            ComPort conn = null;
            ConnectionOption result = null;
            List<string> names = new List<string>();
            List<string> values = new List<string>();
            names.Add("saved_name");
            values.Add(saved_name);
            DataTable table = DeviceInfoDatabase.findData(DeviceInfoDatabase.Table.CONNECTIONS, names, values);
            if (table.Rows.Count != 0)
            {
                string[] connection = (string[])DataStructure.DeYAML((string)table.Rows[0]["connection_parameters"]);
                string category = connection[0];
                if (category == "ComPort")
                {
                    // Six entries include the saved station value; older five-value records get
                    // "1" instead.
                    if (connection.Length == 6)
                    {
                        conn = new ComPort(connection[1], connection[2], connection[3], connection[4], connection[5]);
                    }
                    else
                    {
                        conn = new ComPort(connection[1], connection[2], connection[3], connection[4], "1");
                    }
                }

                // Returned even when the category isn't ComPort, with a null ComPort inside.
                result = new ConnectionOption(conn);
            }
            return result;            
        }
    }
}
