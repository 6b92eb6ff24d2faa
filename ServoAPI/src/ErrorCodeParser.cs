/*
 * Turns a raw numeric error code and its category into a value of the enum that category uses.
 */
using System;

namespace ServoAPI
{
    public class ErrorCodeParser
    {
        /// <summary>
        /// Enum.ToObject does not check that errCode names a defined member, so GENERIC with 3
        /// yields an ErrorCode whose underlying value is 3, defined or not.
        /// </summary>
        public static object ParseErrorCode(ErrorCodeType type, uint errCode)
        {
            var errType = GetErrorCodeDefinition(type);

            return Enum.ToObject(errType, errCode);
        }

        #region Delegate for detecting error code type

        /// <summary>
        /// Public static delegate field, so the mapping can be replaced at run time.
        /// </summary>
        public static Func<ErrorCodeType, Type> GetErrorCodeDefinition = (type) =>
        {
            switch (type)
            {
                case ErrorCodeType.HSC_MONITOR:
                    // Type.GetType with a namespace-qualified name searches only this assembly and
                    // the core library, so each named enum must be defined here.
                    return Type.GetType("ServoAPI.HscErrorCode");
                case ErrorCodeType.SERIAL_PORT:
                    return Type.GetType("ServoAPI.SerialPortErrorCode");
                case ErrorCodeType.GENERIC:
                    return Type.GetType("ServoAPI.ErrorCode");

                case ErrorCodeType.AUTO_TUNING:
                    return Type.GetType("ServoAPI.AutoTuningErrorCode");
                case ErrorCodeType.NORMAL_MONITOR:
                    return Type.GetType("ServoAPI.NscErrorCode");

                case ErrorCodeType.ECAM:
                    return Type.GetType("ServoAPI.ECamErrorCode");
                case ErrorCodeType.DIO:
                    return Type.GetType("ServoAPI.DIOErrorCode");

                case ErrorCodeType.FRA:
                    return Type.GetType("ServoAPI.FRAErrorCode");
                case ErrorCodeType.MACHINE_ANALYSIS:
                    return Type.GetType("ServoAPI.MachineAnalysisErrorCode");

                case ErrorCodeType.JOG:
                    return Type.GetType("ServoAPI.JogErrorCode");
                case ErrorCodeType.POSITION:
                    return Type.GetType("ServoAPI.PositionErrorCode");
                case ErrorCodeType.PARAMETER:
                    return Type.GetType("ServoAPI.ParameterErrorCode");
                default:
                    break;
            }

            // Categories without a case fall back to the generic ErrorCode enum.
            return typeof(ErrorCode);
        };

        #endregion
    }
}
