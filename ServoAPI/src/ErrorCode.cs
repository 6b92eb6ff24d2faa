/*
 * Result codes for drive operations come in three layers. ErrorCode holds generic flags in the low
 * bits, ErrorCodeType holds one category bit per subsystem from bit 16 up, and each subsystem enum
 * adds a small low bit to its category bit. The category and the detail can therefore be read back
 * from one uint.
 */
using System;

namespace ServoAPI
{
    /// <summary>
    /// Generic results use bits 0 to 3; SUCCESS is zero, so only it tests false against a nonzero
    /// mask.
    /// </summary>
    public enum ErrorCode : uint
    {
        /// <summary>
        /// Every enum here has SUCCESS equal to zero, so a raw zero counts as success whichever
        /// enum it is cast to.
        /// </summary>
        SUCCESS  = (UInt32)0,
        ERROR    = 1 << 0,
        ERROR_CMD_FAIL    = 1 << 1,
        ERROR_ARGUMENT_FAIL   = 1 << 2,
        ERROR_NO_EFFECT =1 << 3,
        /// <summary>
        /// Each generic code up to bit 13 uses its own single bit, which stays below the category
        /// bits that start at bit 16.
        /// </summary>
        PARAM_DATA_WRITE_FAILURE = 1 << 4,
        PARAM_ACC_TIME_UPDATE_FAIL = 1 << 5,
        ERROR_CHANGE_VALUE_FAIL = 1 << 6,
        ERROR_CHANGE_ACCTIME_FAIL = 1 << 7,
        ERROR_GET_STATUS_FAIL = 1 << 8,
        AMP_TCP_CONNECTION_DISCONNECTED = 1 << 9,
        TRANSPORT_COMM_FAIL = 1 << 10,
        ERROR_SERVO_ON_FIRST = 1 << 11,
        SCOPE_ALREADY_INITIALIZED = 1 << 12,
        /// <summary>
        /// The highest generic code is 1 &lt;&lt; 13, or 0x2000.
        /// </summary>
        SCOPE_INITIALIZATION_FAILED = 1 << 13
    }

    /// <summary>
    /// Category bits 16 to 27, kept above the low bits used by the specific codes below.
    /// </summary>
    public enum ErrorCodeType : uint
    {
        /// <summary>
        /// GENERIC is 0x10000, the lowest category bit.
        /// </summary>
        GENERIC     = 1 << 16,
        SERIAL_PORT = 1 << 17,
        PARAMETER   = 1 << 18,
        NORMAL_MONITOR = 1 << 19,
        HSC_MONITOR = 1 << 20,
        JOG         = 1 << 21,
        POSITION    = 1 << 22,
        DIO         = 1 << 23,
        MACHINE_ANALYSIS = 1 << 24,
        FRA = 1 << 25,
        AUTO_TUNING = 1 << 26,
        /// <summary>
        /// ECAM is 1 &lt;&lt; 27, or 0x8000000, the highest category bit.
        /// </summary>
        ECAM        = 1 << 27
    }

    /// <summary>
    /// SERIAL_PORT is 0x20000, so ERROR_WRITE_FAIL is 0x20008.
    /// </summary>
    public enum SerialPortErrorCode : uint
    {
        SUCCESS             = (UInt32)0,
        /// <summary>
        /// Each specific code is its category bit plus a low bit, e.g. ERROR_DISCONNECTED = 0x20000
        /// + 0x20 = 0x20020, so masking recovers the category.
        /// </summary>
        ERROR               = (uint)ErrorCodeType.SERIAL_PORT + 1,
        ERROR_CANNOT_ACCESS = (uint)ErrorCodeType.SERIAL_PORT + 2,
        ERROR_PORT_IS_CLOSED= (uint)ErrorCodeType.SERIAL_PORT + 4,
        ERROR_WRITE_FAIL    = (uint)ErrorCodeType.SERIAL_PORT + 8,
        ERROR_READ_FAIL     = (uint)ErrorCodeType.SERIAL_PORT + 0x10,
        ERROR_DISCONNECTED  = (uint)ErrorCodeType.SERIAL_PORT + 0x20      
    }

    /// <summary>
    /// NORMAL_MONITOR is 0x80000, so ERROR_CRC_ERROR is 0x80008.
    /// </summary>
    public enum NscErrorCode : uint
    {
        SUCCESS         = (UInt32)0,
        ERROR           = (uint)ErrorCodeType.NORMAL_MONITOR + 1,
        ERROR_TIMEOUT   = (uint)ErrorCodeType.NORMAL_MONITOR + 2,
        ERROR_NO_DATA   = (uint)ErrorCodeType.NORMAL_MONITOR + 4,
        ERROR_CRC_ERROR = (uint)ErrorCodeType.NORMAL_MONITOR + 8
    }

    /// <summary>
    /// HSC_MONITOR is 0x100000, and 16 is 0x10, so ERROR_WRONG_DATA is 0x100010.
    /// </summary>
    public enum HscErrorCode : uint
    {
        SUCCESS             = (UInt32)0,
        ERROR               = (uint)ErrorCodeType.HSC_MONITOR + 1,
        ERROR_BUFFER_OVERFLOW = (uint)ErrorCodeType.HSC_MONITOR + 2,
        ERROR_TIMEOUT       = (uint)ErrorCodeType.HSC_MONITOR + 4,
        ERROR_NO_DATA       = (uint)ErrorCodeType.HSC_MONITOR + 8,
        ERROR_WRONG_DATA    = (uint)ErrorCodeType.HSC_MONITOR + 16
    }

    /// <summary>
    /// PARAMETER is 0x40000, so ERROR_OUT_OF_RANGE is 0x40008.
    /// </summary>
    public enum ParameterErrorCode : uint
    {
        SUCCESS             = (UInt32)0,
        ERROR               = (uint)ErrorCodeType.PARAMETER + 1,
        ERROR_WRITE_FAIL    = (uint)ErrorCodeType.PARAMETER + 2,
        ERROR_READ_FAIL     = (uint)ErrorCodeType.PARAMETER + 4,
        ERROR_OUT_OF_RANGE  = (uint)ErrorCodeType.PARAMETER + 8
    }

    /// <summary>
    /// JOG is 0x200000, and 0x020 is 32, so ERROR_COMMAND_FAIL is 0x200020.
    /// </summary>
    public enum JogErrorCode : uint
    {
        SUCCESS             = (UInt32)0,
        ERROR               = (uint)ErrorCodeType.JOG + 1,
        ERROR_CANNOT_ACTIVE = (uint)ErrorCodeType.JOG + 2,
        ERROR_INITIALIZED   = (uint)ErrorCodeType.JOG + 4,   
        ERROR_WRITE_FAIL    = (uint)ErrorCodeType.JOG + 8,
        ERROR_READ_FAIL     = (uint)ErrorCodeType.JOG + 0x010,
        ERROR_COMMAND_FAIL  = (uint)ErrorCodeType.JOG + 0x020       
    }

    /// <summary>
    /// These low bits match JogErrorCode, so only the category bit tells them apart:
    /// ERROR_WRITE_FAIL is 0x400008 here but 0x200008 in JogErrorCode.
    /// </summary>
    public enum PositionErrorCode : uint
    {
        SUCCESS             = (UInt32)0,
        ERROR               = (uint)ErrorCodeType.POSITION + 1,
        ERROR_CANNOT_ACTIVE = (uint)ErrorCodeType.POSITION + 2,   
        ERROR_INITIALIZED   = (uint)ErrorCodeType.POSITION + 4,   
        ERROR_WRITE_FAIL    = (uint)ErrorCodeType.POSITION + 8,
        ERROR_READ_FAIL     = (uint)ErrorCodeType.POSITION + 0x010,
        ERROR_COMMAND_FAIL  = (uint)ErrorCodeType.POSITION + 0x020       
    }
    
}
