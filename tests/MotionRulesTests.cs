using System;
using System.Linq;
using System.Threading;
using ServoAPI;
using ServoAPI.app.models;
using ServoUI;
using ServoUI.app.models;
using Xunit;
using static ServoAPI.app.models.DataStructure;

namespace ServoTests
{
    /// <summary>
    /// The rules the motion and tuning pages rest on: the frequency response of a measured
    /// command/feedback pair, the words of a position command.
    /// </summary>
    public class MotionRulesTests
    {
        [Fact]
        public void FrequencyResponseGivesGainAndPhaseOfTheFeedback()
        {
            // Feedback = half the command, 45 degrees behind, at 64 Hz sampled at 8192 Hz (bin 64).
            int fs = 8192;
            double[] command = new double[fs], feedback = new double[fs];
            for (int i = 0; i < fs; i++)
            {
                command[i] = 100 * Math.Sin(2 * Math.PI * 64 * i / fs) + 20;
                feedback[i] = 50 * Math.Sin(2 * Math.PI * 64 * i / fs - Math.PI / 4) + 20;
            }
            FrequencyResponse.FRDataInfo result = default(FrequencyResponse.FRDataInfo);
            var done = new ManualResetEvent(false);
            new FrequencyResponse(r => { result = (FrequencyResponse.FRDataInfo)r; done.Set(); }).StartCalculateFreqResp(command, feedback, fs);
            Assert.True(done.WaitOne(5000));
            Assert.Equal(64, result.command.frequency, 3);
            Assert.Equal(-6.02, result.db, 2);
            Assert.Equal(-45, result.phase, 1);
        }

        [Fact]
        public void PositionPacketCarriesTheMoveHighWordFirstWithTheKeptFlags()
        {
            var move = CommandManager.CmdInst.InitCmdHandler(UniqueCommandType.POSITION, true);
            move.UpdateControlFlag(MotionState.SERVO_ON);
            move.UpdateControlFlag(MotionState.E_GEAR_ON);
            move.Distance = 0x00012345;
            move.RotationSpeed = 1000;
            move.AccTime = 50;
            move.RepeatTimes = 3;
            move.DwellTime = 2500;
            move.IsOneWayRepeat = true;
            move.UpdateControlFlag(MotionState.ROTATE_DOWN);
            // Enable 1, e-gear 2, down 8, servo on 0x100, servo-on supported 0x200.
            Assert.Equal(new ushort[] { 0x030B, 0x0001, 0x2345, 1000, 50, 3, 2500, 0, 1 }, move.GetCmdDataPacket());
            move.UpdateControlFlag(MotionState.INACTIVE);
            Assert.Equal(new ushort[] { 0x0200 }, move.GetCmdDataPacket(true));
        }
    }
}
