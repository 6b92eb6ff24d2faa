using System;
using System.Linq;
using System.Threading;
using ServoAPI;
using ServoAPI.app.models;
using ServoUI.app.views;
using ServoUI.app.views.Scope;
using Xunit;
using static ServoAPI.app.models.DataStructure;
using Status = ServoUI.app.views.Scope.SignalFilter.DataFilterStatus;
using Cond = ServoUI.app.views.Scope.TriggerUserControl.ConditionExpressionType;

namespace ServoTests
{
    /// <summary>The rules the scope's capture rests on: trigger filter, FFT, sample scaling, error names.</summary>
    public class ScopeRuleTests
    {
        /// <summary>
        /// Builds an enabled trigger. Duration is in seconds, while the tests pass millisecond
        /// times to ProcessData, so a duration of 1 after a trigger at 200 ends at 1200.
        /// </summary>
        static TriggerUserControl.TriggerInfo Trigger(Cond start, double startValue, Cond stop, double stopValue, int duration) => new TriggerUserControl.TriggerInfo
        {
            Enabled = true,
            StartConditionInfo = new TriggerUserControl.ConditionInfo { Type = start, Value = startValue },
            StopConditionInfo = new TriggerUserControl.ConditionInfo { Type = stop, Value = stopValue },
            Duration = duration,
        };

        [Fact]
        public void TriggerHidesSamplesUntilTheStartLevelThenEndsAfterTheDuration()
        {
            var filter = new SignalFilter(Trigger(Cond.Rise, 5, Cond.None, 0, 1));
            // Level 4 is below the rise level of 5, so the sample is hidden and no trigger has
            // happened yet.
            Assert.Equal(Status.FILTER_DATA_HIDE, filter.ProcessData(4, 100));
            Assert.Equal(Status.FILTER_DATA_SHOW, filter.ProcessData(5, 200));   // the triggering sample is shown
            Assert.Equal(Status.FILTER_DATA_SHOW, filter.ProcessData(-9, 1199)); // level no longer matters
            Assert.Equal(Status.FILTER_DATA_END, filter.ProcessData(0, 1200));   // 1 s after the trigger
            // Once ended, the filter stays ended whatever the level.
            Assert.Equal(Status.FILTER_DATA_END, filter.ProcessData(0, 1300));
        }

        [Fact]
        public void StopConditionWithoutStartEndsAtTheFallLevelAndOverridesTheDuration()
        {
            var filter = new SignalFilter(Trigger(Cond.None, 0, Cond.Fall, -5, 1));
            // With no start condition, samples are shown from the first one.
            Assert.Equal(Status.FILTER_DATA_SHOW, filter.ProcessData(0, 0));
            // At 5000 ms, well past the 1 s duration, the sample is still shown: a stop condition
            // replaces the duration as the end.
            Assert.Equal(Status.FILTER_DATA_SHOW, filter.ProcessData(-4, 5000));
            // -5 reaches the fall level, and that sample already ends the capture.
            Assert.Equal(Status.FILTER_DATA_END, filter.ProcessData(-5, 5001));
        }

        [Fact]
        public void FftPutsASineIntoItsBin()
        {
            // 50 Hz sampled at 8 kHz over 1024 points: bins are 7.8125 Hz apart, 6.4 bins in.
            var fft = new FFT();
            // Sets up for 2^10 = 1024 points, the length of the arrays given to run.
            fft.init(10);
            double[] re = Enumerable.Range(0, 1024).Select(i => 1000 * Math.Sin(2 * Math.PI * 50 * i / 8000)).ToArray(), im = new double[1024];
            // run transforms re and im in place, and the power of each bin is read from them
            // afterwards.
            fft.run(re, im, false);
            double[] power = re.Zip(im, (r, i) => r * r + i * i).ToArray();
            // 50 / 7.8125 = 6.4, so the peak lands in bin 6. Only the first 512 bins are searched,
            // because the upper half mirrors them.
            Assert.Equal(6, Array.IndexOf(power, power.Take(512).Max()));
            // A sine on a bin puts all its power there (and in its mirror): N/2 * amplitude.
            re = Enumerable.Range(0, 1024).Select(i => Math.Cos(2 * Math.PI * 8 * i / 1024)).ToArray();
            im = new double[1024];
            fft.run(re, im, false);
            // 1024 / 2 * amplitude 1 = 512.
            Assert.Equal(512, Math.Sqrt(re[8] * re[8] + im[8] * im[8]), 6);
            // The mirror bin is 1024 - 8 = 1016.
            Assert.Equal(512, Math.Sqrt(re[1016] * re[1016] + im[1016] * im[1016]), 6);
            // Every other bin is zero within rounding.
            Assert.All(Enumerable.Range(0, 1024).Where(k => k != 8 && k != 1016), k => Assert.True(Math.Abs(re[k]) + Math.Abs(im[k]) < 1e-6));
        }

        [Fact]
        public void AReportedErrorCodeIsNamedByTheEnumOfItsCategory()
        {
            // The code goes in as a plain uint and comes back as the enum value of the category it
            // was parsed under.
            Assert.Equal(HscErrorCode.ERROR_TIMEOUT, ErrorCodeParser.ParseErrorCode(ErrorCodeType.HSC_MONITOR, (uint)HscErrorCode.ERROR_TIMEOUT));
            Assert.Equal(JogErrorCode.ERROR_WRITE_FAIL, ErrorCodeParser.ParseErrorCode(ErrorCodeType.JOG, (uint)JogErrorCode.ERROR_WRITE_FAIL));
        }
    }

    /// <summary>High-speed samples arrive as raw integers and are divided by the scale the drive gives for the signal.</summary>
    [Collection("drive")]
    public class ScopeSampleScaleTests
    {
        readonly DeviceService service;

        public ScopeSampleScaleTests(DriveFixture fixture)
        {
            service = fixture.Service;
            // The model and station are globals, so they are set before any command is sent.
            GlobalValues.ProductModel = DriveProductModel.ISA_7X;
            GlobalValues.ServoStationID = 1;
            // The port is static and shared by the collection's tests, so only the first test
            // connects.
            if (!ServoCommunicationCore.SPort.IsOpen)
                Assert.Equal(ConnectStatus.ConnectSuccess, ServoCommunication.GetInst().ManualConnect(ConnectMethod.Manual, fixture.Port));
        }

        [Fact]
        public void TorqueSamplesAreDividedByTheirScale()
        {
            // At a steady JOG speed the stand-in's torque is 3 %, sent as 30 (scale 10).
            Assert.Equal(ErrorCode.SUCCESS, service.SetJOGPositionInfo(UniqueCommandType.JOG, MotionState.START, new MotionParameters(300, 50, 0, RotateDirection.UP)));
            // Gives the 300 rpm jog time to reach steady speed before sampling starts.
            Thread.Sleep(600);
            // Clears earlier channel choices before setting channel 1 to signal 3 and channel 2 to
            // signal 1.
            service.ClearHSCSignalInfo();
            // Channel 1 is checked below against the 3 % torque, and channel 2 against the 300 rpm
            // jog speed.
            service.SetHSCSignalInfo(1, 3);
            service.SetHSCSignalInfo(2, 1);
            service.UpdateTransmitRate(HscUpdateRate.Update_SamplingRate, HscBaudRate.Baud_450k, 20, 8000);
            Assert.True(service.StartHighSpeedCommunication());
            // Samples for about 300 ms.
            Thread.Sleep(300);
            service.StopHighSpeedCommunication();
            // The motor is force-stopped only after the high-speed stream has stopped.
            service.SetJOGPositionInfo(UniqueCommandType.JOG, MotionState.FORCE_STOP);
            Thread.Sleep(200);
            // The widest time window returns every stored sample.
            var samples = service.GetHSCIntervalSignal(DateTime.MinValue, DateTime.MaxValue);
            Assert.All(samples.Where(s => s.channelId == 1), s => Assert.InRange(s.Value, 2.5, 3.5));
            Assert.All(samples.Where(s => s.channelId == 2), s => Assert.InRange(s.Value, 290, 310));
            // Assert.All passes on an empty set, so this assert is what makes the range checks
            // above mean anything.
            Assert.NotEmpty(samples);
        }
    }
}
