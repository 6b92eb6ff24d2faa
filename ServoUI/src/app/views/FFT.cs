using System;

namespace ServoUI.app.views
{
    /// <summary>
    /// In-place radix-2 FFT on separate real and imaginary arrays. init must be called first to set
    /// the size.
    /// </summary>
    class FFT
    {
        const double PI = 3.1415926535897932;

        unsafe int IP, IP_old;											    /* Array 사이즈를 지정하기위한 LOG값									      */
        unsafe uint FFT_N,
               FFT_DATA_END;							/* FFT에서 실제 연산하는 Data 개수															  */


        /// <summary>
        /// FFT_N starts at 1 and doubles log2N times, so FFT_N = 2^log2N, the length of the arrays
        /// the callers pass. For example, init(3) gives FFT_N 8 and IP 4.
        /// </summary>
        public bool init(uint log2N)
        {
            IP_old = IP;
            FFT_N = 1;

            for (int i = 0; i < log2N; i++)
                FFT_N *= 2;

            IP = (int)FFT_N / 2;
            FFT_DATA_END = FFT_N;

            return true;
        }

        /// <summary>
        /// Overwrites both arrays in place. With IFFT_flag false, the butterflies index 0 to FFT_N
        /// - 1. With true, FFT_DATA_END is added to every butterfly index.
        /// </summary>
        public bool run(double[] FFT_real, double[] FFT_image, bool IFFT_flag)
        {
            unsafe
            {
                double[] FFT_Store;
                double dSinTheta, dCosTheta, dSin2Theta, dImageValue, dRealValue;
                int i, j, a, n, er;
                int IP_Value, L, B2;
                int SinFlag = 0;
                // Holds IP + 1 entries, both ends, 0 and IP, set. The butterflies compute each
                // factor from j and L below.
                FFT_Store = new double[IP + 1];

                FFT_Store[0] = 0;
                FFT_Store[IP] = 0;

                dCosTheta = Math.Cos(2 * PI / FFT_N);
                dSinTheta = -Math.Sin(2 * PI / FFT_N);

                dSin2Theta = -Math.Sin(2 * PI * 2 / FFT_N);

                int nSinValue;
                nSinValue = 3;

                for (i = 1; i < IP; i++)
                {
                    // Entry IP/2 is one. At IP/4, SinFlag switches, and later writes go to the
                    // mirrored index IP - i while nSinValue steps back down.
                    if (i == IP / 2)
                    {
                        FFT_Store[i] = 1;
                    }
                    else if (i == IP / 4)
                    {
                        FFT_Store[i] = 0;
                        SinFlag = 1;
                    }
                    else
                    {
                        if (SinFlag == 0)
                        {
                            FFT_Store[i] = Math.Sin(nSinValue * PI / FFT_N);
                            nSinValue += 2;
                        }
                        else
                        {
                            nSinValue -= 2;
                            FFT_Store[IP - i] = Math.Sin(nSinValue * PI / FFT_N);
                        }
                    }
                }

                FFT_Store[IP] = 0;    /* FFT_N/2 = IP => index : 0 ~ IP */

                /*Flip*/
                for (i = j = 0; i < FFT_N - 1; ++i)
                {
                    // Swapping only when i < j moves each pair once, since a second swap would
                    // undo the first.
                    if (i < j)
                    {
                        dRealValue = FFT_real[i];
                        dImageValue = FFT_image[i];
                        FFT_real[i] = FFT_real[j];
                        FFT_real[j] = dRealValue;
                        FFT_image[i] = FFT_image[j];
                        FFT_image[j] = dImageValue;
                    }

                    // j steps through the bit-reversed order of i.
                    for (a = IP; (j & a) != 0; a >>= 1) j ^= a;
                    j |= a;
                }
                /*Flip*/

                /*FFT Part*/
                if (FFT_N == 2)
                {
                    dRealValue = FFT_real[1];
                    dImageValue = FFT_image[1];
                    FFT_real[1] = FFT_real[0] - dRealValue;
                    FFT_real[0] = FFT_real[0] + dRealValue;
                    FFT_image[1] = FFT_image[0] - dImageValue;
                    FFT_image[0] = FFT_image[0] + dImageValue;
                }
                else
                {
                    // L is the span of one butterfly group and doubles each stage, up to FFT_N.
                    // Indices i and i + L/2 form a pair.
                    L = 2;
                    for (n = 1; n != FFT_N; L <<= 1, n <<= 1)
                    {
                        IP_Value = IP >> n;

                        for (j = 0; j < L / 2; j++)
                        {
                            if (j == 0)
                            { B2 = 0; }
                            else if (j == L / 2 / 2)
                            { B2 = L / 2; }
                            else if (j == L / 2 / 4)
                            { B2 = L / 4; }
                            else if (j == L / 2 / 4 + L / 2 / 2)
                            { B2 = L / 2 + L / 4; }
                            else
                            { B2 = (j << 1) * IP_Value % IP; }
                            // The factor of pair j in a group of span L is e^(-2πi·j/L).
                            dCosTheta = Math.Cos(2 * PI * j / L);
                            dSinTheta = -Math.Sin(2 * PI * j / L);

                            // er is 0 or 1 and shifts every index by FFT_DATA_END.
                            if (IFFT_flag == true)
                            {
                                er = 1;
                            }
                            else
                            {
                                er = 0;
                            }

                            for (a = 0; a < FFT_N; a += L)
                            {
                                i = a + j;
                                // Multiplies the lower element by the complex factor (dCosTheta,
                                // dSinTheta).
                                dRealValue = FFT_real[er * FFT_DATA_END + i + L / 2] * dCosTheta - FFT_image[er * FFT_DATA_END + i + L / 2] * dSinTheta;
                                dImageValue = FFT_real[er * FFT_DATA_END + i + L / 2] * dSinTheta + FFT_image[er * FFT_DATA_END + i + L / 2] * dCosTheta;
                                // The lower element must be written before the upper one, because
                                // both results use the old upper value.
                                FFT_real[er * FFT_DATA_END + i + L / 2] = FFT_real[er * FFT_DATA_END + i] - dRealValue;
                                FFT_image[er * FFT_DATA_END + i + L / 2] = FFT_image[er * FFT_DATA_END + i] - dImageValue;
                                FFT_real[er * FFT_DATA_END + i] = FFT_real[er * FFT_DATA_END + i] + dRealValue;
                                FFT_image[er * FFT_DATA_END + i] = FFT_image[er * FFT_DATA_END + i] + dImageValue;
                            }
                        }
                    }
                }
            }

            return true;
        }
    }
}
