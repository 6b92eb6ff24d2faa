/*
 * Declares the high-speed communication contract. It covers checking support, listing signals and
 * assigning them to channels, setting the transmit rate, and starting or stopping the link. It
 * also covers fetching sampled channels between two times, reading and writing named or unique
 * parameters, and position-mode and JOG settings.
 */
using System;
using System.Collections.Generic;
using static ServoAPI.app.models.DataStructure;
using ServoAPI.app.views;

namespace ServoAPI.app.views
{
    public interface IHighSpeedCommunication
    {
        bool IsHscSupported();
        List<string> GetHSCSignalList(int signalCount = 0);
        void SetHSCSignalInfo(int chIndex, int signalNo);
        void ClearHSCSignalInfo();
        bool UpdateTransmitRate(Object type, Object baud, short interval, int samplingRate);
        bool StartHighSpeedCommunication();
        bool StopHighSpeedCommunication();
        /// <summary>
        /// Returns TrendChannel lists, the same sample type Trend_Monitor_API.GetIntervalSignal
        /// produces.
        /// </summary>
        List<TrendChannel> GetHSCIntervalSignal(DateTime start_time, DateTime stop_time);
        bool WriteHscParameter(string parameterName, Int32 value);
        bool ReadHscParameter(string parameterName, out Int32 value);
        ErrorCode WriteHscUniqueParameter(UniqueCommandType type, UInt16[] dataWrite);
        ErrorCode ReadHscUniqueParameter(UniqueCommandType type, byte quantity, out UInt16[] dataRead);
        ErrorCode GetHscPositionModeInfo(ref bool isCompleted);
        Dictionary<string, string> GetHscEditableParameters(bool onlyParameter);
        ErrorCode SetHscJOGInfo(UInt32 speed, UInt32 accDecTime);
    }
}
