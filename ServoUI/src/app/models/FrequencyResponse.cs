/*
 * Measures how a feedback signal follows a command signal at one frequency, on a BackgroundWorker.
 * StartCalculateFreqResp packs both arrays and the sampling rate into CalculationArgs and starts
 * the worker; the worker finds the strongest FFT bin of the command once its mean is removed,
 * reads the feedback at that same bin, and turns the two into gain in dB and phase in degrees. The
 * completed handler passes the FRDataInfo to the constructor's callback. RunWorkerAsync throws
 * InvalidOperationException while the worker is busy, so a new start must wait for the callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ServoUI.app.views;
using System.ComponentModel;

namespace ServoUI.app.models
{
    public class FrequencyResponse // 계산 모델
    {
        private FFT m_FFTConverter;
        private BackgroundWorker m_bwCalculation;
        FraCallbackFunc m_resultCallback;
        public FrequencyResponse(FraCallbackFunc callbackFunc)
        {
            m_resultCallback = callbackFunc;
            m_FFTConverter = new FFT();

            m_bwCalculation = new BackgroundWorker();
            m_bwCalculation.WorkerReportsProgress = false;
            m_bwCalculation.WorkerSupportsCancellation = false;
            m_bwCalculation.DoWork += new DoWorkEventHandler(bwCalculation_DoWork);
            m_bwCalculation.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwCalculation_RunWorkerCompleted);
        }

        private void bwCalculation_DoWork(object sender, DoWorkEventArgs e)
        {
            CalculationArgs args = e.Argument as CalculationArgs;
            FRDataInfo result = new FRDataInfo();

            result.command = FindMaxFFTValue(args.v_command, args.frequency, -1);
            // 명령 & 피드백의 Index를 동일하게 적용
            result.feedback = FindMaxFFTValue(args.v_feedback, args.frequency, result.command.v_index_max);

            // Gain is 20·log10 of feedback over command magnitude; a ratio of 0.5 gives about
            // -6.02 dB, and a zero command magnitude makes it infinite or NaN.
            result.db = 20 * Math.Log(result.feedback.v_mag / result.command.v_mag, 10);
            // Phase is kept between -360 and 0 degrees: when the feedback angle is not below the
            // command angle, 2π is taken off first. For command 0.5 rad and feedback 0.2 rad the
            // result is about -17.2°; swapped, it is 0.3 - 2π rad, about -342.8°.
            result.phase = result.feedback.v_angle < result.command.v_angle ? (result.feedback.v_angle - result.command.v_angle) * 360.0 / (2 * Math.PI) : (result.feedback.v_angle - result.command.v_angle - 2 * Math.PI) * 360.0 / (2 * Math.PI);

            e.Result = result;
        }

        private void bwCalculation_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // If the worker was started on a UI thread, this handler, and so the callback, runs on
            // that thread.
            if (m_resultCallback != null) m_resultCallback((FRDataInfo)e.Result);
        }

        public uint GetLogN(int numData)
        {
            // Rounds up to the next power-of-two exponent: 1000 samples give ceil(9.97) = 10, so
            // FindMaxFFTValue pads to 1024 points.
            return (uint)Math.Ceiling(Math.Log(numData, 2));
        }

        public void StartCalculateFreqResp(double[] v_command_array, double[] v_feedback_array, int frequency)
        {
            CalculationArgs args = new CalculationArgs(v_command_array, v_feedback_array, frequency);
            m_bwCalculation.RunWorkerAsync(args);
        }

        /// <summary>
        /// Copies the samples into a zero-padded array of 2^GetLogN length, so the caller's array
        /// is not changed, and an empty array returns a DataInfo with every field zero. A
        /// non-negative index_max must be below half the padded size or the Freq lookup throws
        /// IndexOutOfRangeException; the command's index fits the feedback when both arrays pad to
        /// the same size.
        /// </summary>
        public DataInfo FindMaxFFTValue(double[] valueArray, int freq, int index_max = -1)
        {//가장 큰 값 찾기
            int FFT_data_length;
            FFT_data_length = valueArray.Count();
            DataInfo retVal = new DataInfo();

            if (FFT_data_length != 0)
            {
                uint FFT_logN = GetLogN(FFT_data_length);
                double Freq_RT, V_Command_DC_Value, MAG, indexMax;

                int size = (int)Math.Pow(2, FFT_logN);

                double[] Freq = new double[size / 2];
                double[] V_Command = new double[size];
                double[] Command_real = new double[size];
                double[] Command_image = new double[size];
                double[] FFT_Result = new double[size];
                double[] V_Mag = new double[size / 2];
                double[] V_Angle = new double[size / 2];

                valueArray.CopyTo(Command_real, 0);

                V_Command_DC_Value = 0;

                for (int i = 0; i < FFT_data_length; i++)
                {
                    V_Command_DC_Value += valueArray[i];
                }

                V_Command_DC_Value = V_Command_DC_Value / FFT_data_length;

                // Only the first n entries get the mean, leaving the padding zero; subtracting
                // this array's spectrum below takes the mean's share out of each bin used, so bin
                // 0 ends near zero.
                for (int i = 0; i < FFT_data_length; i++)
                {
                    V_Command[i] = V_Command_DC_Value;
                }

                // run transforms the two arrays it is given in place, and init is called before
                // each run to set its size.
                m_FFTConverter.init(FFT_logN);
                m_FFTConverter.run(Command_real, Command_image, false);

                m_FFTConverter.init(FFT_logN);
                m_FFTConverter.run(V_Command, FFT_Result, false);

                indexMax = 0;

                if (index_max < 0)
                {
                    for (int _FFTPoint = 0; _FFTPoint < size / 2; _FFTPoint++)
                    {
                        Command_real[_FFTPoint] = Command_real[_FFTPoint] - V_Command[_FFTPoint];
                        Command_image[_FFTPoint] = Command_image[_FFTPoint] - FFT_Result[_FFTPoint];

                        // Bin to hertz: bin 10 of 1024 points sampled at 1000 Hz is 10·1000/1024 ≈
                        // 9.77 Hz.
                        Freq[_FFTPoint] = (double)_FFTPoint * (double)freq / size;

                        V_Mag[_FFTPoint] = Math.Sqrt((Command_real[_FFTPoint] * Command_real[_FFTPoint]
                                                + Command_image[_FFTPoint] * Command_image[_FFTPoint]));

                        // 가장 큰 값을 찾음
                        if (V_Mag[_FFTPoint] > V_Mag[(int)indexMax])
                        {
                            // Only a strictly larger magnitude moves the index, which starts at
                            // bin 0, so ties keep the lowest bin.
                            indexMax = _FFTPoint;
                        }
                    }
                }
                else
                {
                    indexMax = index_max;

                    Command_real[(int)indexMax] = Command_real[(int)indexMax] - V_Command[(int)indexMax];
                    Command_image[(int)indexMax] = Command_image[(int)indexMax] - FFT_Result[(int)indexMax];

                    Freq[(int)indexMax] = (double)indexMax * (double)freq / size;

                    V_Mag[(int)indexMax] = Math.Sqrt((Command_real[(int)indexMax] * Command_real[(int)indexMax]
                                            + Command_image[(int)indexMax] * Command_image[(int)indexMax]));
                }

                Freq_RT = Freq[(int)indexMax];
                MAG = V_Mag[(int)indexMax];

                retVal.frequency = Freq_RT;
                retVal.v_mag = MAG;
                retVal.v_angle = Math.Atan2(Command_image[(int)indexMax], Command_real[(int)indexMax]);
                retVal.v_index_max = (int)indexMax;
            }

            return retVal;
        }

        private class CalculationArgs
        {
            public double[] v_command;
            public double[] v_feedback;
            public int frequency;

            public CalculationArgs(double[] command, double[] feedback, int frequency)
            {
                v_command = command;
                v_feedback = feedback;
                this.frequency = frequency;
            }
        }

        public struct DataInfo
        {
            public double frequency, v_mag, v_angle;
            public int v_index_max;
        }

        public struct FRDataInfo
        {
            public bool bReady;
            public DataInfo command;
            public DataInfo feedback;
            public double db, phase;
        }
    }
}
