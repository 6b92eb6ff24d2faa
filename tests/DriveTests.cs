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
        public static readonly string Link = Environment.GetEnvironmentVariable("SERVO_TEST_PORT") ?? "/dev/ttyUSB9";
        readonly string pids, control;
        int commands;
        /// <summary>
        /// Built as the program's ServiceAPI.GetInst builds it (new DeviceService()); the UI
        /// project itself does not build yet.
        /// </summary>
        public readonly DeviceService Service;

        public DriveFixture()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "ServoUI.slnx"))) root = Path.GetDirectoryName(root.TrimEnd('/'));
            var start = Process.Start(new ProcessStartInfo("bash", $"\"{root}/stubs/drive/start-drive.sh\" {Link}") { RedirectStandardOutput = true, UseShellExecute = false });
            string exports = start.StandardOutput.ReadToEnd();
            start.WaitForExit();
            pids = Regex.Match(exports, "DRIVE_PIDS=\"([^\"]+)\"").Groups[1].Value;
            control = Regex.Match(exports, "DRIVE_CONTROL=(\\S+)").Groups[1].Value;
            Service = new DeviceService();
        }

        public ComPort Port => new ComPort("RS-485", Link, "38400", "8N2R");

        /// <summary>
        /// Sends a run-time command to the drive and waits until the drive has taken it.
        /// </summary>
        public void Command(string line)
        {
            File.AppendAllText(control, line + "\n");
            commands++;
            for (int i = 0, taken = 0; i < 300 && !(int.TryParse(File.ReadAllText(control + ".done"), out taken) && taken >= commands); i++) Thread.Sleep(10);
        }

        public void Dispose()
        {
            ServoCommunication.Disconnect();
            if (pids.Length != 0) Process.Start("kill", pids).WaitForExit();
            if (control.Length != 0) try { Thread.Sleep(100); Directory.Delete(Path.GetDirectoryName(control), true); } catch (IOException) { }
        }
    }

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

        object Io(Cmd command, params object[] args) => link.issueIOCommand(command, args);

        static void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 500 && !condition(); i++) Thread.Sleep(10);
        }

        [Fact]
        public void ConnectsByManualPortAndByAutoDetect()
        {
            ServoCommunication.Disconnect();
            Assert.Equal(DriveFixture.Link, service.GetDriveOption(ConnectMethod.Manual, drive.Port).Single().DetectResult);
            Assert.False(ServoCommunicationCore.SPort.IsOpen);

            GlobalValues.StopAutoDetect = false;
            var found = service.GetDriveOption(ConnectMethod.Auto).Single();
            Assert.Equal("COM port", found.item);
            Assert.Equal(DriveFixture.Link, found.DetectResult);
        }

        [Fact]
        public void ProductCodeIsDecoded()
        {
            var info = service.GetProductCode();
            Assert.Equal((byte)DriveProductModel.ISA_7X, info.Model);
            Assert.Equal((byte)DriveProductResolution.Bit17, info.Resolution);
            Assert.Equal((int)(DriveProductFunctionMask.MASK_BIT01_MSC | DriveProductFunctionMask.MASK_BIT02_ECAM), info.Function);
            Assert.Equal(8000, info.SamplingFreq);
        }

        [Fact]
        public void ParametersAreWrittenAndReadByAddress()
        {
            Assert.Equal(ParameterWriteResult.Success, Io(Cmd.SET_WORKING_VALUE, 0x0D10, -123456));
            Assert.Equal(-123456, Io(Cmd.GET_WORKING_VALUE, 0x0D10));
            // 70 values: more than one write frame and more than one read frame.
            int[] values = Enumerable.Range(0, 70).Select(i => i * 100003 - 3000000).ToArray();
            Assert.Equal(ParameterWriteResult.Success, Io(Cmd.WRITE_PARAMETERS, new object[] { 0x0D20 }.Concat(values.Cast<object>()).ToArray()));
            Assert.Equal(values, (List<int>)Io(Cmd.READ_PARAMETERS, 0x0D20, 70));
        }

        [Fact]
        public void AlarmBitsAreReadAsOneValue()
        {
            drive.Command("alarm 5 on");
            drive.Command("alarm 40 on");
            Assert.True((bool)Io(Cmd.GET_ALARM_VALUE, 0x2000));
            Assert.Equal((1UL << 40) | (1UL << 5), GlobalValues.AlarmValue);
            drive.Command("alarm 5 off");
            drive.Command("alarm 40 off");
            Assert.Equal(0UL, service.GetParameter(ParameterType.AlarmOnly, null).Alarm_Value);
        }

        [Fact]
        public void TrendFetchesLiveMonitorValues()
        {
            // What ResetChannel and SetTrend set up from the database: DC bus voltage (V) on channel 1.
            GlobalValues.ParameterProperty = new Dictionary<int, PercentValueDotTick> { [0x2010] = new PercentValueDotTick(100, 0, 1, 0, false) };
            GlobalValues.Trend_signal_setting.Clear();
            GlobalValues.Trend_signal_setting.Add(new TrendChannel(1, "DC bus"));
            GlobalValues.Trend_signal_parameter_addr.Clear();
            GlobalValues.Trend_signal_parameter_addr.Add(0x2010);
            DateTime start = DateTime.Now;
            service.StartTrend(true);
            Thread.Sleep(300);
            service.StopTrend();
            var samples = service.GetIntervalSignal(start, DateTime.Now);
            Assert.True(samples.Count > 10);
            Assert.All(samples, s => Assert.InRange(s.Value, 300, 320));
        }

        [Fact]
        public void HighSpeedCaptureStreamsAndRestoresTheLink()
        {
            service.ClearHSCSignalInfo();
            service.SetHSCSignalInfo(1, 5);  // DC bus voltage, 310 V with a 100 Hz ripple of 2 V
            service.SetHSCSignalInfo(2, 3);  // torque, scale 10
            service.UpdateTransmitRate(HscUpdateRate.Update_SamplingRate, HscBaudRate.Baud_450k, 20, 8000);
            Assert.True(service.StartHighSpeedCommunication());
            Thread.Sleep(400);
            Assert.True(service.StopHighSpeedCommunication());
            Thread.Sleep(200);
            var samples = service.GetHSCIntervalSignal(DateTime.MinValue, DateTime.MaxValue);
            var bus = samples.Where(s => s.channelId == 1).Select(s => s.Value).ToList();
            Assert.InRange(bus.Count, 2400, 4400);
            Assert.Equal(bus.Count, samples.Count(s => s.channelId == 2));
            Assert.Equal(new[] { 308.0, 312.0 }, new[] { bus.Min(), bus.Max() });
            Assert.Equal(38400, ServoCommunicationCore.SPort.BaudRate);
            Assert.True(service.CheckConnect());
        }

        [Fact]
        public void FraCaptureRunsOverTheV1Stream()
        {
            service.StartFRA(new FRAParameters(100000, 0, 100), 200);  // 100 Hz, amplitude 100, 200 ms
            Thread.Sleep(100);
            WaitFor(() => GlobalValues.HighSpeedCommStop);
            Thread.Sleep(100);
            service.StopFRA();
            var samples = service.GetHSIntervalSignal(DateTime.MinValue, DateTime.MaxValue);
            var command = samples.Where(s => s.channelId == 1).Select(s => s.Value).ToList();
            Assert.InRange(command.Count, 4000, 4300);  // (200 + 330) ms at 8 kHz
            Assert.InRange(command.Max(), 99, 100);
            Assert.Equal(command.Count, samples.Count(s => s.channelId == 2));
            Assert.True(service.CheckConnect());
        }

        [Fact]
        public void JogDrivesTheSpeedAndStops()
        {
            Assert.Equal(ErrorCode.SUCCESS, service.SetJOGPositionInfo(UniqueCommandType.JOG, MotionState.START));
            Assert.Equal(ErrorCode.SUCCESS, service.SetJOGPositionInfo(UniqueCommandType.JOG, MotionState.START, new MotionParameters(300, 200, 0, RotateDirection.UP)));
            Thread.Sleep(300);
            Assert.InRange((int)Io(Cmd.GET_WORKING_VALUE, 0x2004), 290, 310);  // PD-30 = 300 rpm
            Assert.Equal(ErrorCode.SUCCESS, service.SetJOGPositionInfo(UniqueCommandType.JOG, MotionState.FORCE_STOP));
            Thread.Sleep(300);
            Assert.Equal(0, Io(Cmd.GET_WORKING_VALUE, 0x2004));
        }

        [Fact]
        public void PositionMoveCompletesWithItsSettlingTime()
        {
            int before = (int)Io(Cmd.GET_WORKING_VALUE, 0x2008);
            var move = new MotionParameters(1000, 50, 20000, RotateDirection.UP);
            Assert.Equal(ErrorCode.SUCCESS, service.SetJOGPositionInfo(UniqueCommandType.POSITION, MotionState.START, move, true));
            Assert.False(service.CheckMotionIsCompleted(UniqueCommandType.POSITION));
            WaitFor(() => service.CheckMotionIsCompleted(UniqueCommandType.POSITION));
            bool completed = false;
            ushort settling = 999;
            Assert.True(service.GetPositionModeInfo(ref completed, ref settling));
            Assert.True(completed);
            Assert.InRange(settling, 0, 100);
            Assert.InRange((int)Io(Cmd.GET_WORKING_VALUE, 0x2008) - before, 19999, 20001);
            Assert.True(service.IsSONSupported());
        }

        [Fact]
        public void ECamCurvesAreWrittenReadAndTaken()
        {
            // 130 points: both curves go in more than one 240-byte chunk.
            byte[] y = Enumerable.Range(0, 520).Select(i => (byte)(i * 7)).ToArray();
            byte[] x = Enumerable.Range(0, 130).SelectMany(i => new[] { (byte)(i * 100 >> 8), (byte)(i * 100) }).ToArray();
            Assert.True(service.SeteCurve_Y(y));
            Assert.True(service.SeteCurve_X(x));
            Assert.Equal(y, service.GeteCurve_Y(130, 0xA000));
            Assert.Equal(x, service.GeteCurve_X(130));
            Assert.True(service.SeteCam_Flag(130, 1));
            ushort result = 0, points = 0;
            WaitFor(() => { service.CheckeCam_Process(out result, out points); return result != 0; });
            Assert.Equal(1, result);
            Assert.Equal(130, points);
        }

        [Fact]
        public void BadCrcSilenceAndExceptionRepliesAreReported()
        {
            drive.Command("crc");
            Assert.Null(service.GetParameter(ParameterType.AlarmOnly, null));
            Assert.Equal((int)ErrorMessage.ERR_CMD, GlobalValues.ErrorMessageID);
            drive.Command("silent");
            Assert.Null(service.GetParameter(ParameterType.AlarmOnly, null));
            Assert.Equal((int)ErrorMessage.ERR_TIMEOUT, GlobalValues.ErrorMessageID);
            drive.Command("except 3");
            Assert.Equal(ParameterWriteResult.Error_OverRange, Io(Cmd.SET_WORKING_VALUE, 0x0D10, 5));
            Assert.NotNull(service.GetParameter(ParameterType.AlarmOnly, null));
            Assert.Equal(0, GlobalValues.ErrorMessageID);

            ServoCommunication.Disconnect();
            drive.Command("silent");
            var error = service.GetDriveOption(ConnectMethod.Manual, drive.Port).Single();
            Assert.Equal("ERROR", error.item);
            Assert.Equal(GlobalValues.ErrorMessageString, error.DetectResult);
        }
    }
}
