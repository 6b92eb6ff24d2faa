using System;
using System.Linq;
using System.Threading;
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
    }
}
