/*
 * Holds process-wide static settings and state: product model, trend channel lists, parameter
 * lookup, timeout, station ID, alarm and motion flags, and the last error. Every member is static,
 * so all callers read and write one shared copy.
 */
using System.Collections.Generic;
using System.Windows;

using static ServoAPI.app.models.DataStructure;

namespace ServoAPI.app.models
{
    public class GlobalValues
    {
        /// <summary>
        /// 為了要建立parameter是從option_code 或是直接抓取Codesys 的xml
        /// 是以codesys傳過來之值為主要的值，所以把他當成global values
        /// </summary>
        public static DriveProductModel ProductModel { get; set; }
        public static List<TrendChannel> Trend_signal_setting = new List<TrendChannel>();
        public static List<ushort> Trend_signal_parameter_addr = new List<ushort>();
        public static List<int> Trend_signal_parameter_id = new List<int>();
        /// <summary>
        /// Starts null and stays null until assigned, so a lookup before then must check for null
        /// first.
        /// </summary>
        public static Dictionary<int, PercentValueDotTick> ParameterProperty = null;
        public static int TimeOut = 5000000;
        public static bool readSignal = false;
        public static string LCID = "1033";
        public static byte ServoStationID = 1;
        public static bool StopAutoDetect = false;
        public static ulong AlarmValue = 0;
        public static bool MotionIsCompleted = true;
        static bool _highSpeedCommStop= true;
        /// <summary>
        /// The property only forwards to a private field that starts true, so the stop flag is set
        /// until a caller clears it.
        /// </summary>
        public static bool HighSpeedCommStop { get { return _highSpeedCommStop; } set { _highSpeedCommStop = value; } }
        public static int PeriodDisconnectDetection = 20; //20 ms
        public static int ErrorMessageID = 0;
        public static string ErrorMessageString = string.Empty;
    }
}
