/*
 * Runs DeviceService and ServoCommunication against a drive process on a pseudo-terminal link.
 * DriveFixture launches start-drive.sh once for the whole collection, reads the process ids and
 * control file path that the script prints, and kills those processes when the collection ends.
 * Each test constructor sets the product model and station ID. It opens the manual connection only
 * when the shared serial port is closed, so the open link carries from one test to the next. Tests
 * steer the drive by appending lines to the control file and waiting on its .done counter. They
 * then check the register values, frame splitting, error codes and connect results that the
 * service reports.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using ServoAPI;
using ServoAPI.app.models;
using Xunit;
using static ServoAPI.app.models.DataStructure;
using Cmd = ServoAPI.app.models.ServoCommunication.CommandType;

namespace ServoTests
{
    /// <summary>
    /// Starts socat and the stand-in drive (stubs/drive/start-drive.sh) on the test-only link
    /// /dev/ttyUSB9 (or $SERVO_TEST_PORT) and stops them afterwards. The test process needs the pty shim in LD_PRELOAD
    /// (build-and-test.sh sets it).
    /// </summary>
    public sealed class DriveFixture : IDisposable
    {
        /// <summary>
        /// Read once per process; the fixture's Port and every test use this same path.
        /// </summary>
        public static readonly string Link = Environment.GetEnvironmentVariable("SERVO_TEST_PORT") ?? "/dev/ttyUSB9";
        /// <summary>
        /// Both are parsed from the script's output. Each is empty when its pattern did not match,
        /// and Dispose checks for that.
        /// </summary>
        readonly string pids, control;
        /// <summary>
        /// Running count of lines sent. The drive's .done file must reach this count before Command
        /// returns.
        /// </summary>
        int commands;
        /// <summary>
        /// Built as the program's ServiceAPI.GetInst builds it (new DeviceService()).
        /// </summary>
        public readonly DeviceService Service;

        public DriveFixture()
        {
            // Walks up one parent folder at a time from the test binaries until it reaches the
            // folder holding ServoUI.slnx, where stubs/ sits.
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "ServoUI.slnx"))) root = Path.GetDirectoryName(root.TrimEnd('/'));
            // The script runs to completion. Its output carries shell-style assignments such as
            // DRIVE_PIDS="12 34", which the lines below pick out.
            var start = Process.Start(new ProcessStartInfo("bash", $"\"{root}/stubs/drive/start-drive.sh\" {Link}") { RedirectStandardOutput = true, UseShellExecute = false });
            string exports = start.StandardOutput.ReadToEnd();
            start.WaitForExit();
            // Group 1 is the quoted, space-separated pid list, which Dispose passes whole to kill.
            pids = Regex.Match(exports, "DRIVE_PIDS=\"([^\"]+)\"").Groups[1].Value;
            // Path of the command file; the drive writes the number of commands it has taken to
            // the same path plus .done.
            control = Regex.Match(exports, "DRIVE_CONTROL=(\\S+)").Groups[1].Value;
            Service = new DeviceService();
        }

        /// <summary>
        /// Builds a new ComPort on each read, with the settings every test connects with: 38400
        /// baud and 8N2R.
        /// </summary>
        public ComPort Port => new ComPort("RS-485", Link, "38400", "8N2R");

        /// <summary>
        /// Sends a run-time command to the drive and waits until the drive has taken it.
        /// </summary>
        public void Command(string line)
        {
            // Commands are appended as lines, so several sent in a row reach the drive in order.
            File.AppendAllText(control, line + "\n");
            commands++;
            // Polls every 10 ms for at most 300 rounds, about 3 s. For example, after the third
            // command it waits until .done holds 3 or more. When the limit passes it returns
            // silently, so a command the drive never took shows up only in a later assertion.
            for (int i = 0, taken = 0; i < 300 && !(int.TryParse(File.ReadAllText(control + ".done"), out taken) && taken >= commands); i++) Thread.Sleep(10);
        }

        public void Dispose()
        {
            // Closes the static serial link first, while the drive processes are still running.
            ServoCommunication.Disconnect();
            if (pids.Length != 0) Process.Start("kill", pids).WaitForExit();
            // The short sleep gives the killed processes time to let go of the control folder; an
            // IOException on delete is ignored.
            if (control.Length != 0) try { Thread.Sleep(100); Directory.Delete(Path.GetDirectoryName(control), true); } catch (IOException) { }
        }
    }

    /// <summary>
    /// All tests in this collection share one DriveFixture, and so one drive and one DeviceService,
    /// and they run one at a time.
    /// </summary>
    [CollectionDefinition("drive", DisableParallelization = true)]
    public class DriveCollection : ICollectionFixture<DriveFixture> { }

    /// <summary>
    /// DeviceService against the stand-in drive over the pseudo-terminal. Calls that need the
    /// database (parameter names) wait for it; these use addresses.
    /// </summary>
    [Collection("drive")]
    public class DriveTests
    {
        readonly DriveFixture drive;
        readonly DeviceService service;
        readonly ServoCommunication link = ServoCommunication.GetInst();

        /// <summary>
        /// xUnit builds a new DriveTests for each test, so these globals are set again before every
        /// test.
        /// </summary>
        public DriveTests(DriveFixture fixture)
        {
            drive = fixture;
            service = fixture.Service;
            GlobalValues.ProductModel = DriveProductModel.ISA_7X;
            GlobalValues.ServoStationID = 1;
            // What DefaultConnectionExist does with the saved connection (that needs the database).
            if (!ServoCommunicationCore.SPort.IsOpen)
                Assert.Equal(ConnectStatus.ConnectSuccess, link.ManualConnect(ConnectMethod.Manual, drive.Port));
        }

        /// <summary>
        /// Raw register access by address. The result is boxed, so callers cast it or compare it
        /// with a value of the expected type.
        /// </summary>
        object Io(Cmd command, params object[] args) => link.issueIOCommand(command, args);

        [Fact]
        public void ConnectsByManualPortAndByAutoDetect()
        {
            // The port is closed first so that GetDriveOption opens it itself; after a manual
            // probe the port is left closed.
            ServoCommunication.Disconnect();
            Assert.Equal(DriveFixture.Link, service.GetDriveOption(ConnectMethod.Manual, drive.Port).Single().DetectResult);
            Assert.False(ServoCommunicationCore.SPort.IsOpen);

            // Cleared so the auto scan runs. The scan must find exactly one answering device, the
            // test link.
            GlobalValues.StopAutoDetect = false;
            var found = service.GetDriveOption(ConnectMethod.Auto).Single();
            Assert.Equal("COM port", found.item);
            Assert.Equal(DriveFixture.Link, found.DetectResult);
        }

        [Fact]
        public void ParametersAreWrittenAndReadByAddress()
        {
            // A negative value round-trips, so the register keeps its sign.
            Assert.Equal(ParameterWriteResult.Success, Io(Cmd.SET_WORKING_VALUE, 0x0D10, -123456));
            Assert.Equal(-123456, Io(Cmd.GET_WORKING_VALUE, 0x0D10));
            // 70 values: more than one write frame and more than one read frame.
            int[] values = Enumerable.Range(0, 70).Select(i => i * 100003 - 3000000).ToArray();
            // The arguments are the start address followed by the 70 values, flattened into one
            // object array.
            Assert.Equal(ParameterWriteResult.Success, Io(Cmd.WRITE_PARAMETERS, new object[] { 0x0D20 }.Concat(values.Cast<object>()).ToArray()));
            // The values run from -3000000 upward in steps of 100003 (i = 69 gives 3900207),
            // covering both signs.
            Assert.Equal(values, (List<int>)Io(Cmd.READ_PARAMETERS, 0x0D20, 70));
        }

        [Fact]
        public void BadCrcSilenceAndExceptionRepliesAreReported()
        {
            // A reply with a bad CRC makes GetParameter return null and sets ERR_CMD.
            drive.Command("crc");
            Assert.Null(service.GetParameter(ParameterType.AlarmOnly, null));
            Assert.Equal((int)ErrorMessage.ERR_CMD, GlobalValues.ErrorMessageID);
            // No reply at all sets ERR_TIMEOUT instead.
            drive.Command("silent");
            Assert.Null(service.GetParameter(ParameterType.AlarmOnly, null));
            Assert.Equal((int)ErrorMessage.ERR_TIMEOUT, GlobalValues.ErrorMessageID);
            // An exception reply with code 3 maps to Error_OverRange. The next normal read
            // succeeds and resets ErrorMessageID to 0.
            drive.Command("except 3");
            Assert.Equal(ParameterWriteResult.Error_OverRange, Io(Cmd.SET_WORKING_VALUE, 0x0D10, 5));
            Assert.NotNull(service.GetParameter(ParameterType.AlarmOnly, null));
            Assert.Equal(0, GlobalValues.ErrorMessageID);

            // With the port closed and the drive silent, the manual probe gives one row: its item
            // is ERROR and its text is the current error message string.
            ServoCommunication.Disconnect();
            drive.Command("silent");
            var error = service.GetDriveOption(ConnectMethod.Manual, drive.Port).Single();
            Assert.Equal("ERROR", error.item);
            Assert.Equal(GlobalValues.ErrorMessageString, error.DetectResult);
        }
    }
}
