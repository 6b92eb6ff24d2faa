using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using ServoAPI;
using ServoAPI.app.models;
using Xunit;
using static ServoAPI.app.models.DataStructure;

namespace ServoTests
{
    // Changes the process's current directory and APPDATA, so these tests run alone.
    [CollectionDefinition("Database", DisableParallelization = true)]
    public class DatabaseCollection { }

    // Each test starts from a fresh install, made as `ServoUI.exe install` does (Util.Install:
    // data folder, then DeviceService.EncryptDatabase on the SERVO device type that ServiceAPI sets),
    // in a working folder holding the .db files the build puts beside the program.
    [Collection("Database")]
    public class DatabaseTests : IDisposable
    {
        const string Version = "1.2.3.4";
        // SqliteCore reads APPDATA once, at its first use, which may come before these tests.
        static readonly string AppData = Environment.GetEnvironmentVariable("APPDATA") ?? Path.Combine(Path.GetTempPath(), "servo-appdata");
        static readonly string DataFolder;

        // SqliteCore takes the data folder from APPDATA once, before its first use. The native
        // SQLite library is mapped by a path relative to the current directory, so it is loaded here,
        // before the current directory moves.
        static DatabaseTests()
        {
            Environment.SetEnvironmentVariable("APPDATA", AppData);
            DataFolder = ServoUI.app.models.Util.GetOutputPath();
            using (var warmUp = new SQLiteConnection("Data Source=:memory:"))
                warmUp.Open();
        }

        readonly string _startDir = Directory.GetCurrentDirectory();
        readonly string _workDir = Path.Combine(Path.GetTempPath(), "servo-work-" + Guid.NewGuid().ToString("N"));
        readonly DeviceService _service = new DeviceService();

        public DatabaseTests()
        {
            Directory.CreateDirectory(_workDir);
            foreach (string db in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.db"))
                File.Copy(db, Path.Combine(_workDir, Path.GetFileName(db)));
            Directory.SetCurrentDirectory(_workDir);
            Directory.CreateDirectory(DataFolder);
            _service.SetDriveType(DeviceType.SERVO);
            _service.EncryptDatabase(Version);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(_startDir);
            Directory.Delete(_workDir, true);
            Directory.Delete(DataFolder, true);
            GlobalValues.ProductModel = DriveProductModel.NONE;
        }

        [Fact]
        public void InstallIsEncryptedAndPassesTheStartCheckUntilAFileIsMissingWithoutBackup()
        {
            Assert.True(_service.VerifyDatabaseFiles(Version));
            using (var plain = new SQLiteConnection("Data Source=" + Path.Combine(DataFolder, "SERVO.db")))
            {
                plain.Open();
                Assert.Throws<SQLiteException>(() => new SQLiteCommand("SELECT count(*) FROM parameters", plain).ExecuteScalar());
            }

            // A missing file is restored from ./backup; with no backup the check fails.
            string servo8 = Path.Combine(DataFolder, "SERVO8E.db");
            File.Delete(servo8);
            Assert.True(_service.VerifyDatabaseFiles(Version));
            Assert.True(File.Exists(servo8));
            File.Delete(servo8);
            Directory.Delete("backup", true);
            Assert.False(_service.VerifyDatabaseFiles(Version));
        }

        [Fact]
        public void ProductsParametersAndAlarmsReadFromTheInstalledFiles()
        {
            Assert.Equal(new[] { "ISA-7", "ISA-7X", "ISA-8E" }, _service.GetProductList());

            _service.SetCurrentProduct("ISA-7X");
            _service.InitTableColumn(new[] { "Group", "Parameter", "Abbr", "Description", "Value", "Unit", "Range", "Default" }.ToList());
            DataTable overview = _service.GetParameter(ParameterType.OverView, null, false).Data_Table;
            var pd = overview.Rows.Cast<DataRow>().Where(r => ((string)r[0]).StartsWith("PD ")).ToList();
            Assert.Equal(50, pd.Count);
            Assert.Contains(pd, r => (string)r[1] == "PD-06" && (string)r[3] == "Digital input source");
            Assert.Equal("0x030C", _service.getAddrMapped("PD-06"));
            bool refresh = false;
            Assert.Equal("Excessive position error", _service.ParseAlarmInfo(1UL << 7, ref refresh).Single().Alarm_Description);

            // The "8" model's file carries the alarm priority the code then reads.
            _service.SetCurrentProduct("ISA-8E");
            Assert.Equal("0x18CC", _service.getAddrMapped("PD.102"));
            AlarmTable alarm = _service.ParseAlarmInfo(1UL << 33, ref refresh).Single();
            Assert.Equal(new[] { "AL-033", "Control watchdog timeout", "1" }, new[] { alarm.Alarm_Code, alarm.Alarm_Description, alarm.Alarm_Priority });
        }

        [Fact]
        public void SavedConnectionAndConfigurationAreOverwrittenAndLoadedBack()
        {
            _service.SaveConfiguration("default", "ENGLISH", "ISA-7");
            _service.SaveConfiguration("default", "ENGLISH", "ISA-7X");
            _service.EncryptDatabase(Version); // a reinstall only extends USERDATA.db ("update")
            ConfigurationOption config = _service.LoadConfiguration();
            Assert.Equal(new[] { "ENGLISH", "ISA-7X" }, new[] { config.Language, config.Product });

            // The state a manual connect leaves behind (GetDriveOption), without opening a port.
            var worker = _service._configurationWorker;
            worker.GetType().GetField("connect_method", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(worker, ConnectMethod.Manual);
            var field = worker.GetType().GetField("connect_data", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            field.SetValue(worker, new ComPort("RS-485", "/dev/ttyUSB0", "38400", "8N2R"));
            _service.SaveConnection("123");
            field.SetValue(worker, new ComPort("RS-485", "/dev/ttyUSB1", "115200", "8N1R"));
            _service.SaveConnection("123");
            ComPort port = _service.LoadConnectionSetting("123").myComPort;
            Assert.Equal(new[] { "/dev/ttyUSB1", "115200", "8N1R", "1" }, new[] { port.PortNumber, port.BaudRate, port.ExtraSetting, port.StationNo });
            Assert.Single(_service.GetConnectionSavedName());
        }
    }
}
