using static ServoAPI.app.models.DataStructure;

namespace ServoAPI.app.views
{
    /// <summary>
    /// This interface provide function to read/write parameter
    /// </summary>
    public interface IParameterRW
    {

        /// <summary>
        /// Get Jog JOG/POSITION mode Information
        /// </summary>
        /// <param name="speed">JOG speed</param>
        /// <param name="accTime">JOG acceleration time</param>
        /// <param name="decTime">JOG decceleration time</param>
        /// <param name="sCurve">JOG SCurve</param>
        /// <returns>Get JOG/POSITION mode information success or fail</returns>
        bool GetJogPositionInfo(ref int speed, ref int accTime, ref int decTime, ref int sCurve);

        /// <summary>
        /// Set parameter value
        /// </summary>
        /// <param name="type">Parameter type</param>
        /// <param name="value">Parameter value</param>
        /// <returns>Set parameter success or fail</returns>
        bool SetParameterValue(MotionParameterType type, int value);


    }
}
