/*
 * Defines the data-carrying types and enums passed around the servo program, plus two static
 * helpers that turn objects into YAML text and back. YAML serializes any object with a fresh
 * serializer. The UserConnections and UserConfiguration constructors call it, so their settings
 * fields hold YAML text rather than objects; DeYAML reverses that and returns the first
 * deserialized element. Most nested classes only copy constructor arguments into public fields. A
 * few derive values or leave fields at defaults: FRAParameters splits a frequency into two 16-bit
 * halves, MotionParameters chains one constructor into another, and several enums rely on their
 * zero member as the default.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Yaml.Serialization;
using System.Data;

namespace ServoAPI.app.models
{
    public class DataStructure
    {
        /// <summary>
        /// Per-instance field; until assigned it holds default(ConnectStatus), which is 0,
        /// NoDefaultConnection.
        /// </summary>
        public ConnectStatus Connect_Status;
        
        /// <summary>
        /// Creates a new YamlSerializer on every call and returns the YAML text for obj; the
        /// UserConnections and UserConfiguration constructors both store their settings through
        /// this method.
        /// </summary>
        public static string YAML(object obj)
        {
            return new YamlSerializer().Serialize(obj);
        }

        /// <summary>
        /// Casts the deserializer's result to object[] and returns element 0. A result that is not
        /// an object array fails the cast with InvalidCastException, and an empty array throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static object DeYAML(string str)
        {
            var obj = (object[])new YamlSerializer().Deserialize(str);
            return obj[0];
        }

        /// <summary>
        /// Saved connection record whose connection settings are kept as YAML text; turning that
        /// text back into an object takes DeYAML. Timestamps are stored as given strings and are
        /// not parsed or checked.
        /// </summary>
        public class UserConnections
        {
            public string saved_name;
            public string connection_parameter;
            public bool default_connection;
            public int product_id;
            public string created_at;
            public string updated_at;
            public UserConnections(int product_id, string saved_name, object connection_parameter, bool default_connection, string created_at, string updated_at)
            {
                this.saved_name = saved_name;
                this.default_connection = default_connection;
                this.product_id = product_id;
                // Accepts any object but keeps only its YAML string, so later changes to the
                // passed object are not reflected in this field.
                this.connection_parameter = YAML(connection_parameter);
                this.created_at = created_at;
                this.updated_at = updated_at;
            }
        }

        /// <summary>
        /// Same pattern as UserConnections but with properties: configInfo is stored as YAML text,
        /// and the two date strings are kept unparsed.
        /// </summary>
        public class UserConfiguration
        {
            public string SavedName { get; set; }
            public string ConfigInfo { get; set; }
            public bool IsDefault { get; set; }
            public string DateCreated { get; set; }
            public string DateUpdated { get; set; }

            public UserConfiguration(string savedName, object configInfo, bool isDefaultSetting, string createdDate, string updatedDate)
            {
                this.SavedName = savedName;
                // Converts the configuration object to YAML here, so ConfigInfo always holds text
                // after construction.
                this.ConfigInfo = YAML(configInfo);
                this.IsDefault = isDefaultSetting;
                this.DateCreated = createdDate;
                this.DateUpdated = updatedDate;
            }
        } 

        /// <summary>
        /// Positional string array for COM port settings; readers must rely on the fixed index
        /// order built below.
        /// </summary>
        public class YamlComport
        {
            public string[] YamlObj;
            public YamlComport(string RS_Type, string ComPort, string BaudRate, string ExtraSetting, string StationNo)
            {
                // Index 0 is the literal tag "ComPort", then 1 RS type, 2 port, 3 baud rate, 4
                // extra setting, 5 station number, giving six strings in all.
                this.YamlObj = new string[]{ "ComPort", RS_Type, ComPort, BaudRate, ExtraSetting, StationNo};
            }
        }

        /// <summary>
        /// Two-element positional array: index 0 is the language and index 1 is the product model.
        /// </summary>
        public class YamlConfig
        {
            public string[] YamlObj;
            public YamlConfig(string language, string productModel)
            {
                this.YamlObj = new string[]{ language, productModel };
            }
        }

        /// <summary>
        /// One timed sample for a channel; both timestamps are longs and the constructor does not
        /// convert them.
        /// </summary>
        public class Signal
        {
            public int channelId;
            public string value;
            public long datetime;
            public long faketime;
            public Signal(int channel_id, string value, long datetime, long fetch_time)
            {
                this.channelId = channel_id;
                this.value = value;
                this.datetime = datetime;
                // The fetch_time argument is stored in faketime, so code reading the fetch time
                // must use that field.
                this.faketime = fetch_time;
            }
        }

        /// <summary>
        /// Pairs a parameter name with an integer working value.
        /// </summary>
        public class DataCell
        {
            public string ParameterName;
            public int WorkingValue;
            public DataCell(string parameter, int workingValue)
            {
                ParameterName = parameter;
                WorkingValue = workingValue;
            }
        }

        /// <summary>
        /// Parameter number and working value are both kept as strings; Result and OptionInfo are
        /// not set by the constructor.
        /// </summary>
        public class ParameterCell
        {
            public string No;
            public string Working_value;
            /// <summary>
            /// Until assigned, Result is default(ParameterWriteResult), which is 0, Error, so an
            /// unwritten cell reads as failed rather than successful.
            /// </summary>
            public ParameterWriteResult Result { get; set; }
            public object OptionInfo { get; set; }
            public ParameterCell(string No, string Working_value)
            {
                this.No = No;
                this.Working_value = Working_value;
            }
        }

        /// <summary>
        /// Group header plus its parameter entries; DataIsReady starts false and ParameterList is
        /// created empty with each instance, so it is never null on a new object.
        /// </summary>
        public class ParameterGroupInformation
        {
            public string GroupName { get; set; }
            public string GroupDescription { get; set; }
            public int StartAddress { get; set; }
            public int ParameterCount { get; set; }
            public bool DataIsReady { get; set; }

            public List<ParameterInformation> ParameterList = new List<ParameterInformation>();
           
            public class ParameterInformation
            {
                public string ParameterName { get; set; }
                public string ParameterMode { get; set; }
                public string Abbreviation { get; set; }
                public string Description { get; set; }
                public string ParameterUnit { get; set; }
                public bool DisplayHex { get; set; }
                public string WorkingValueRange { get; set; }
                public string DefaultValue { get; set; }
                public string ParameterAddress { get; set; }
            }
        }

        /// <summary>
        /// Category data with two constructors that initialise different fields; ParameterChanged
        /// is created by its field initializer, so it exists whichever constructor runs.
        /// </summary>
        public class ParameterCategoryInfo
        {
            public int CategoryId;
            public string CategoryName;
            public List<ParameterInfo> ParameterList;
            public List<int> ParameterValueList;
            public Dictionary<string, ParameterCell> ParameterChanged = new Dictionary<string, DataStructure.ParameterCell>();
            public Dictionary<string, string> UpdateParameterPair;
            public int ParameterNumbers;
            public object ErrorInfo;           
            /// <summary>
            /// Creates ParameterList, ParameterValueList and UpdateParameterPair empty;
            /// ParameterNumbers stays 0 and ErrorInfo stays null.
            /// </summary>
            public ParameterCategoryInfo(int categoryId, string categoryName)
            {
                CategoryId = categoryId;
                CategoryName = categoryName;
                ParameterList = new List<ParameterInfo>();
                ParameterValueList = new List<int>();
                UpdateParameterPair = new Dictionary<string, string>();
            }
  

            /// <summary>
            /// Sets only the name, the count and UpdateParameterPair. ParameterList and
            /// ParameterValueList stay null and CategoryId stays 0, so code using this form must
            /// assign or null-check the lists.
            /// </summary>
            public ParameterCategoryInfo(string groupName, int parameterNumbers)
            {
                CategoryName = groupName;
                ParameterNumbers = parameterNumbers;
                UpdateParameterPair = new Dictionary<string, string>();
            }

            /// <summary>
            /// Value type, so copies taken out of ParameterList are independent and editing a copy
            /// leaves the list entry unchanged. Max, Min and UnitConvert are strings that are not
            /// parsed here.
            /// </summary>
            public struct ParameterInfo
            {
                public string ParameterName;
                public string ParameterDescription;
                public string AbbrName;
                public string Mode;
                public string Unit;
                public string UnitConvert;
                public string Max;
                public string Min;
                public bool DisplayHex;
                public ParameterInfo(string name, string description, string abbr_name, string mode , string unit, string unit_convert, string max, string min, bool displayHex)
                {
                    ParameterName = name;
                    ParameterDescription = description;
                    AbbrName = abbr_name;
                    this.Mode = mode;
                    Unit = unit;
                    UnitConvert = unit_convert;
                    Max = max;
                    Min = min;
                    DisplayHex = displayHex;
                }
            }
        }
        
        /// <summary>
        /// One alarm definition; code, abbreviation, description and priority are strings, and the
        /// constructor leaves reserved null.
        /// </summary>
        public class AlarmTable
        {
            public string Alarm_Code;
            public string Alarm_Abbr;
            public string Alarm_Description;
            public object reserved;
            public string Alarm_Priority;
            public AlarmTable(string code, string abbr, string description, string alarm_priority)
            {
                this.Alarm_Code = code;
                this.Alarm_Abbr = abbr;
                this.Alarm_Description = description;
                this.Alarm_Priority = alarm_priority;
            }
        }

        /// <summary>
        /// Bundle of display data in which only ShowColumn and Data_Table are required. The
        /// optional arguments default to 0, null or false, so Alarm_lTable, Data_Table2 and
        /// DIO_W_lStatus may be null.
        /// </summary>
        public class ParameterTable
        {
            public List<string> ShowColumn;
            public DataTable Data_Table;
            public DataTable Data_Table2;
            public ulong Alarm_Value;
            public List<AlarmTable> Alarm_lTable;
            public List<bool> DIO_W_lStatus;
            public bool Refresh_Language;
            public ParameterTable(List<string> ShowColumn, DataTable Data_Table, ulong Alarm_Value = 0, List<AlarmTable> Alarm_lTable = null, DataTable Data_Table2 = null, 
                                  List<bool> DIO_W_lStatus = null, bool Refresh_Language = false)
            {
                this.ShowColumn = ShowColumn;
                this.Data_Table = Data_Table;
                this.Alarm_Value = Alarm_Value;
                this.Alarm_lTable = Alarm_lTable;
                this.Data_Table2 = Data_Table2;
                this.DIO_W_lStatus = DIO_W_lStatus;
                this.Refresh_Language = Refresh_Language;
            }
        }

        /// <summary>
        /// Trend sample for one channel; the two constructors fill different subsets of fields.
        /// </summary>
        public class TrendChannel
        {
            public int channelId;
            public string ParameterName;
            public double Value;
            public long lTime;
            public long fTime;
            /// <summary>
            /// Full form: ParameterName plus value and both times, each defaulting to 0 when
            /// omitted.
            /// </summary>
            public TrendChannel(int channel_id, string ParameterName, double Value = 0, long lTime = 0, long fTime = 0)
            {
                this.channelId = channel_id;
                this.ParameterName = ParameterName;
                this.Value = Value;
                this.lTime = lTime;
                this.fTime = fTime;
            }
            /// <summary>
            /// Short form: ParameterName stays null and lTime stays 0. For example, new
            /// TrendChannel(3, 1.5, 100) gives channelId 3, Value 1.5, fTime 100 and no name.
            /// </summary>
            public TrendChannel(int channel_id, double Value = 0, long fTime = 0)
            {
                this.channelId = channel_id;
                this.Value = Value;
                this.fTime = fTime;
            }
        }

        /// <summary>
        /// Holds a percent, value, dot and tick reading together with a list of raw samples;
        /// is_valid always starts false and now_tick starts 0.
        /// </summary>
        public class PercentValueDotTick
        {
            public double percent;
            public double value;
            public double dot;
            public long ticks;
            public long now_tick;
            public bool is_valid;
            public bool is_div;
            public List<DataStruct> DataList;

            /// <summary>
            /// Raw sample entry: a validity flag, an integer value and the ticks at which it was
            /// fetched.
            /// </summary>
            public struct DataStruct
            {
                public bool isValid;
                public int dataValue;
                public long fetchTicks;
            }

            public PercentValueDotTick(double percent, double value, double dot, long ticks, bool is_div)
            {
                this.percent = percent;
                this.value = value;
                this.dot = dot;
                this.ticks = ticks;
                this.is_valid = false;
                this.is_div = is_div;
                // DataList starts empty, never null, for each new instance.
                this.DataList = new List<DataStruct>();
            }
        }

        /// <summary>
        /// COM port selection together with the choices offered for each setting; the constructor
        /// does not check values against those lists.
        /// </summary>
        public class ComPort
        {
            public string PortType;
            public string PortNumber;
            public string BaudRate;
            public string ExtraSetting;
            public string StationNo;
            /// <summary>
            /// Only "RS-485" is offered as a port type.
            /// </summary>
            public List<string> PortType_List = new List<string> { "RS-485" };
            /// <summary>
            /// Starts empty; port numbers have to be added before it offers any choice.
            /// </summary>
            public List<string> PortNumber_List = new List<string>();
            /// <summary>
            /// Kept in this order, not sorted: 9600 is the first entry and the slower rates come
            /// after 115200.
            /// </summary>
            public List<string> BaudRate_List = new List<string> { "9600", "19200", "38400", "57600", "76800", "115200", "4800", "2400", "1200" };
            public List<string> ExtraSetting_List = new List<string> { "8N2R", "8N1R", "8E1R", "8O1R" };
            /// <summary>
            /// StationNo defaults to "1" when omitted.
            /// </summary>
            public ComPort(string PortType, string PortNumber, string BaudRate, string ExtraSetting, string StationNo = "1")
            {
                this.PortType = PortType;
                this.PortNumber = PortNumber;
                this.BaudRate = BaudRate;
                this.ExtraSetting = ExtraSetting;
                this.StationNo = StationNo;
            }            
        }

        /// <summary>
        /// Wraps a ComPort by reference, so changes made through either reference are seen by both.
        /// </summary>
        public class ConnectionOption
        {
            public ComPort myComPort;
            public ConnectionOption(ComPort imyComPort)
            {
                myComPort = imyComPort;
            }            
        }

        public class ConfigurationOption
        {
            public string Language { get; set; }
            public string Product { get; set; }
        }

        /// <summary>
        /// No constructor; DetectList stays null until assigned.
        /// </summary>
        public class DriveInfo
        {
            public String item;
            public string DetectResult;
            public List<string> DetectList;
        }

        /// <summary>
        /// Raw product identification bytes; each byte is meant to be cast to the enum named in its
        /// comment.
        /// </summary>
        public class DriveProductInfo
        {
            public byte Model;       // DriveProductModel
            public byte Motor;       // DriveProductMotor
            public byte Resolution;  // DriveProductResolution
            /// <summary>
            /// Byte-sized here, while DriveProductPower is int-backed, so reading it needs a cast
            /// between the two; a zero byte maps to Power_100W because that enum has no NONE
            /// member.
            /// </summary>
            public byte Power;       // DriveProductPower
            public byte Phase;       // DriveProductPhase
            public byte Res1;
            public byte Res2;
            public byte Res3;
            /// <summary>
            /// Bit set tested against DriveProductFunctionMask, for example (Function &amp;
            /// (int)DriveProductFunctionMask.MASK_BIT04_ETHERCAT) != 0.
            /// </summary>
            public int Function;
            public int SamplingFreq;
        }

        /// <summary>
        /// Motion settings with two constructors; isSettingsChanged is set by neither, so it starts
        /// false.
        /// </summary>
        public class MotionParameters
        {
            public uint speed;
            public uint accDecTime;
            public RotateDirection direction;
            public bool isSettingsChanged;
            public uint distance;
            public bool isGearValid;
            public bool isServoOn;
            public uint repeatTimes;
            public uint dwellTime;
            public bool isOneWayRepeat;
            public ushort settlingTime;

            /// <summary>
            /// Field initializer runs before either constructor body, so the ten-argument form
            /// keeps this true.
            /// </summary>
            public bool isServoOnSupported = true;

            /// <summary>
            /// A call with exactly these ten arguments binds here rather than to the overload
            /// below, because C# prefers the candidate that needs no omitted optional arguments;
            /// isServoOnSupported then stays true.
            /// </summary>
            public MotionParameters(uint speed, uint accDecTime, uint distance, RotateDirection direction,
                                    bool isGearValid, uint repeatTimes, uint dwellTime, bool isServoOn,
                                    bool isOneWayRepeat, ushort settlingTime)
            {
                this.speed = speed;
                this.accDecTime = accDecTime;
                this.distance = distance;
                this.direction = direction;
                this.isGearValid = isGearValid;
                this.isServoOn = isServoOn;
                this.repeatTimes = repeatTimes;
                this.dwellTime = dwellTime;
                this.isOneWayRepeat = isOneWayRepeat;
                this.settlingTime = settlingTime;
            }

            /// <summary>
            /// Calls with four to nine arguments, or with the eleventh supportServoOn flag, bind
            /// here. The first constructor runs through the this(...) chain, and then the servo-on
            /// support flag is overwritten.
            /// </summary>
            public MotionParameters(uint speed, uint accDecTime, uint distance, RotateDirection direction,
                                    bool isGearValid = false, uint repeatTimes = 0, uint dwellTime = 0, bool isServoOn = false,
                                    bool isOneWayRepeat = false, ushort settlingTime = 0, bool supportServoOn = true)
                :this(speed, accDecTime, distance, direction, isGearValid, repeatTimes, dwellTime, isServoOn, isOneWayRepeat, settlingTime)
            {
                this.isServoOnSupported = supportServoOn;
            }
        }

        /// <summary>
        /// Frequency-response settings; the 32-bit frequency is held as two 16-bit words.
        /// </summary>
        public class FRAParameters
        {
            public bool IsCurrentMode;
            public ushort Frequency_Hi;
            public ushort Frequency_Lo;
            public short Offset;
            public short Amplitude;
            public FRAParameters(uint frequency, short offset, short amplitude, bool isCurrentMode = false)
            {
                this.IsCurrentMode = isCurrentMode;
                // The upper 16 bits: for frequency 100000 (0x186A0), Frequency_Hi is 1.
                this.Frequency_Hi = (ushort)(frequency >> 16);
                // Shifting the uint left 16 bits drops the high half, and shifting back right
                // restores the low half, the same as frequency & 0xFFFF; for 100000 this gives
                // 0x86A0, 34464, since 1*65536+34464 = 100000.
                this.Frequency_Lo = (ushort)((frequency << 16) >> 16);
                this.Offset = offset;
                this.Amplitude = amplitude;
            }
        }

        /// <summary>
        /// Carries three independent min, max and current progress triples; nothing here keeps each
        /// value within its min and max.
        /// </summary>
        public class HighSpeedProgressEventArgs : EventArgs
        {
            public int progressValue0Min { get; set; }
            public int progressValue0Max { get; set; }
            public int progressValue0 { get; set; }

            public int progressValue1Min { get; set; }
            public int progressValue1Max { get; set; }
            public int progressValue1 { get; set; }

            public int progressValue2Min { get; set; }
            public int progressValue2Max { get; set; }
            public int progressValue2 { get; set; }
        }

        /// <summary>
        /// Four 16-bit settings copied as given; the range between the start and end frequencies is
        /// not checked.
        /// </summary>
        public class MachineAnalysisParameters
        {
            public ushort Duration;
            public ushort CurrentPercentage;
            public ushort StartFrequency;
            public ushort EndFrequency;

            public MachineAnalysisParameters(ushort duration, ushort currentPercentage, ushort startFrequency, ushort endFrequency)
            {
                Duration = duration;
                this.CurrentPercentage = currentPercentage;
                this.StartFrequency = startFrequency;
                this.EndFrequency = endFrequency;
            }
        }

        /// <summary>
        /// Result of a high-speed data or command exchange, with separate error codes for data and
        /// command.
        /// </summary>
        public class HscDataOutput
        {
            /// <summary>
            /// Int-backed, and SUCCESS is 0, so both error-code fields on a new instance read as
            /// SUCCESS until set.
            /// </summary>
            public enum ErrorType : int
            {
                SUCCESS = 0,
                ERROR_TIMEOUT = 1,
                ERROR_DATA_LENGTH_NOT_EXPECTED = 2,
                ERROR_NO_DATA = 3,
                ERROR_WRITE_FAIL = 4,
                ERROR_READ_FAIL = 5, 
                ERROR_HW_BUFFER_OVERFLOW = 6,
                ERROR_ARGUMENT_FAIL = 7,
                ERROR_UNKNOWN = 8
            }

            public ErrorType DataErrorCode;

            public ErrorType CmdErrorCode;

            public bool IsCommandOutExist;

            /// <summary>
            /// Flag that sits next to the 16-bit DataOutput and 32-bit Data32Output arrays; none of
            /// the arrays is allocated here.
            /// </summary>
            public bool IsData32;

            public short[] DataOutput;

            public int[] Data32Output;

            public byte[] RWCommandOut;

            public int[] ReadDataOut;

            public ushort[] UniqueCmdRDataOut;
            public bool IsProcessed;

        }
        /// <summary>
        /// Digital input and output state kept as parallel lists of function values, descriptions
        /// and statuses; nothing keeps the three lists on each side the same length.
        /// </summary>
        public class DigitalIOInfo
        {
            public int ActiveInputValue;
            public int ActiveOutputValue;
            public List<ushort> DiFuncValueList;
            public List<string> DiFuncDescList;
            public List<bool> DiStatusList;

            public List<ushort> DoFuncValueList;
            public List<string> DoFuncDescList;
            public List<bool> DoStatusList;

            /// <summary>
            /// Both active values start at 0 and all six lists start empty, never null.
            /// </summary>
            public DigitalIOInfo()
            {
                ActiveInputValue = 0;
                ActiveOutputValue = 0;
                DiFuncValueList = new List<ushort>();
                DiFuncDescList = new List<string>();
                DiStatusList = new List<bool>();

                DoFuncValueList = new List<ushort>();
                DoFuncDescList = new List<string>();
                DoStatusList = new List<bool>();

               
            }
        }

        /// <summary>
        /// One alarm history entry: a long time value and the ulong alarm value, the same width as
        /// ParameterTable.Alarm_Value.
        /// </summary>
        public class AlarmHistoryInfo
        {
            public long alarmTime;
            public ulong alarmValue;

            public AlarmHistoryInfo(long alarmTime, ulong alarmValue)
            {
                this.alarmTime = alarmTime;
                this.alarmValue = alarmValue;               
            }
        }

        /// <summary>
        /// No constructor, so every flag starts false and every ushort starts 0.
        /// </summary>
        public class OneTouchTuningParameters
        {
            public bool isStart;
            public bool isEstimating;
            public bool isCompleted;
            public bool isDistanceError;
            public bool isLowRigidity;

            public ushort RatioOfLoadInertia;
            public ushort ResponseLevel;
            public ushort ResonanceFrequency;
            public ushort ResonanceDepth;
            public ushort ResonanceWidth;

            public ushort ResonanceFrequency2;
            public ushort ResonanceDepth2;
            public ushort ResonanceWidth2;

            public ushort VibrationFrequency;
            public ushort VibrationSuppressionGain;
        }

        /// <summary>
        /// Value type with auto-properties; the address is a single byte.
        /// </summary>
        public struct HscParameters
        {
            public string Description { get; set; }
            public string Unit { get; set; }
            public byte Address { get; set; }

        }

        /// <summary>
        /// Byte-backed, the same width as DriveProductInfo.Model, so a raw byte casts directly; 0
        /// is NONE.
        /// </summary>
        public enum DriveProductModel : byte {
            NONE = 0x00,
            ISA_7 = 0x01,
            ISA_7X = 0x02,
            ISA_8E = 0x03,
            ASDB2 = 0x04,
            HCP = 0x05,
        }

        /// <summary>
        /// Byte-backed motor codes with 0 as NONE.
        /// </summary>
        public enum DriveProductMotor : byte {
            NONE = 0x00,
            SANKYO = 0x01,
            IMAN_IECO = 0x02,
            TECO_TAMAGAWA = 0x03,
            SERVOTRONIX_TAMAGAEA = 0x04,
            SERVOTRONIX_SERVOTRONIX = 0x05
        }

        /// <summary>
        /// Byte-backed resolution codes; 0 is NONE, and the others run from 1 to 3.
        /// </summary>
        public enum DriveProductResolution : byte {
            NONE = 0x00,
            Bit17 = 0x01,
            Bit20 = 0x02,
            Bit23 = 0x03
        }

        /// <summary>
        /// Int-backed and without a NONE member, so the default 0 is Power_100W.
        /// </summary>
        public enum DriveProductPower : int 
        {
            Power_100W = 0x00,
            Power_200W = 0x01,
            Power_400W = 0x02,
            Power_750W = 0x03,
            Power_1000W = 0x04,
            Power_1500W = 0x05,
            Power_2000W = 0x06
        }

        /// <summary>
        /// Byte-backed phase codes with 0 as NONE.
        /// </summary>
        public enum DriveProductPhase : byte {
            NONE = 0x00,
            SINGLE_THREE_PHASE = 0x01,
            SINGLE_PHASE = 0x02,
            THREE_PHASE = 0x03
        }

        /// <summary>
        /// Each member is a single bit, so several can be combined with | and tested with &amp;.
        /// MASK_BIT00_NONE is bit 0, value 1, not 0.
        /// </summary>
        public enum DriveProductFunctionMask : int
        {
            MASK_BIT00_NONE = 0x00000001,
            MASK_BIT01_MSC = 0x00000002,
            MASK_BIT02_ECAM = 0x00000004,
            MASK_BIT03_SERVO_TURRET = 0x00000008,
            MASK_BIT04_ETHERCAT = 0x00000010,
            MASK_BIT05_CLOSEDLOOP = 0x00000020
        }
        
        public enum ConnectMethod : int
        {
            Manual = 0, Auto = 1
        }
        
        /// <summary>
        /// 0 is NoDefaultConnection, the value an unset Connect_Status field holds.
        /// </summary>
        public enum ConnectStatus : int
        {
            NoDefaultConnection = 0,
            ConnectSuccess = 1,
            ConnectError = 2
        }

        /// <summary>
        /// Values 5 to 254 are unnamed; any unknown error uses 255.
        /// </summary>
        public enum ErrorMessage : int
        {
            NO_ERROR = 0,
            ERR_PORT_IS_CLOSED = 1,
            ERR_CMD = 2,
            ERR_ACCESS_DENIED = 3,
            ERR_TIMEOUT = 4,
            ERR_UNKNOWN = 255
        }

        /// <summary>
        /// Numbering starts at 1 and later members count up implicitly, so ParameterMaskOption is
        /// 15; default(DatabaseType), 0, has no name.
        /// </summary>
        public enum DatabaseType : int
        {
            Product = 1, 
            Control_Mode, 
            Language_Cid, 
            Groups, 
            Category, 
            Parameters, 
            Product_Paramaters, 
            Multilanguage_Strings, 
            Paramter_Options, 
            Alarm, 
            DI,
            DO, 
            Monitor,
            ParameterMask,
            ParameterMaskOption
        }

        public enum ParameterType : int
        {
            OverView = 0,
            AlarmMonitor=1,
            AlarmOnly=2,
            DigitalIO=3,
            MonitorInfo=4
        }

        /// <summary>
        /// ACTIVE is 0, so an unset MotionState reads as ACTIVE, not INACTIVE, which is 14.
        /// </summary>
        public enum MotionState : int
        {
            ACTIVE = 0,
            START = 1,
            ROTATE_UP = 2,
            ROTATE_DOWN = 3,
            PAUSE = 4,
            RESUME = 5,
            STOP = 6,
            FORCE_STOP = 7,
            SERVO_ON = 8,
            SERVO_OFF = 9,
            E_GEAR_ON = 10,
            E_GEAR_OFF = 11,
            START_LOW_RIGIDITY = 12,  
            START_NORMAL_RIGIDITY = 13,
            INACTIVE = 14
        }

        public enum DeviceType : int {
            SERVO = 0, SERVO_DEBUG = 1
        }

        public enum MotionParameterType : int
        {
            SPEED = 0, ACCTIME = 1, DECTIME = 2, SCURVE = 3
        }

        /// <summary>
        /// Error is 0, so default(ParameterWriteResult) is a failure value.
        /// </summary>
        public enum ParameterWriteResult : int
        {
            Error = 0, Error_OverRange = 1, Success=2
        }

        /// <summary>
        /// NONE is 0 and is the default for MotionParameters.direction when unset.
        /// </summary>
        public enum RotateDirection : int
        {
            NONE = 0, UP = 1, DOWN = 2
        }

        /// <summary>
        /// Short-backed rate selector; 0 turns updates off.
        /// </summary>
        public enum HscUpdateRate : short
        {
            Update_Off = 0,
            Update_HalfSampling = 1,
            Update_SamplingRate = 2,
            Update_DoubleSampling = 3
        }

        /// <summary>
        /// Short-backed; 0 keeps the default rate.
        /// </summary>
        public enum HscBaudRate : short
        {
            Baud_Default = 0,
            Baud_450k = 1,
            Baud_625k = 2
        }

        public enum MachineAnalysisActionType : int
        {
            RESET = 0,
            CLOSE_LOOP = 1,
            SERVO_ON = 2,
            UPDATE = 3,
            START = 4,
            STOP = 5,
        }

        public enum UniqueCommandType : int
        {
            JOG=0,
            POSITION=1,
            FRA=2,
            TIMEOUT=3,
            AUTO_TUNING=4,
            ECAM=5,
            MACHINE_ANALYSIS=6,
            MODEL_CODE=7,
            LUT_ACTION=8,
            SOFT_SENSOR=9,
            ALARM=10,
            POSITION_GAIN=11
        }

        /// <summary>
        /// Index of a group in the MSC page's parameter list (MSCForm adds PG, PH, PJ in that order).
        /// </summary>
        public enum ParameterCategory : int
        {
            /// <summary>
            /// No member has value 0, so the first group in that list has no name here and
            /// default(ParameterCategory) is unnamed.
            /// </summary>
            MSC_INSTRUCTION_PH = 1,
            MSC_INSTRUCTION_PJ = 2
        }

        /// <summary>
        /// Reads occupy 0 to 4 and writes 5 to 8; GET_ECAMINFO has no matching write member.
        /// </summary>
        public enum eCam_CMD : int
        {
            GET_PNTINFO = 0,
            GET_ECAMINFO = 1,
            GET_XEE_PNT_VALUE = 2,
            GET_YEE_PNT_VALUE = 3,
            GET_PNT_VALUE = 4,
            WRITE_PNTINFO = 5,
            WRITE_XEE_PNT_VALUE = 6,
            WRITE_YEE_PNT_VALUE = 7,
            WRITE_PNT_VALUE = 8
        }

        /// <summary>
        /// Plain and unique commands each have a read and a write value, 0 to 3.
        /// </summary>
        public enum CommandIOType : int
        {
            READ = 0,
            WRITE = 1,
            UNIQUE_READ = 2,
            UNIQUE_WRITE = 3
        }
    }
}
