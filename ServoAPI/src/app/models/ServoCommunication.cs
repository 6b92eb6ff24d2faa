/*
 * Runs the request/reply protocol with the servo drive over the shared static SPort and also
 * carries three high-speed sample paths. Public calls arrive through issueIOCommand, which picks a
 * case by CommandType and builds a packet with the base class's builders. It then sends it through
 * readRegisters, readUnique, writeUnique, getHscData or transact directly, and each of these ends
 * in transact. Every transaction takes _ioLock, and the _streaming flag makes transact refuse to
 * run while the V1 stream owns the port. The V3 poller thread fills _packages, which
 * GetOnePackageData hands out. ManualConnect or AutoDetectComport must leave the port open before
 * any command can succeed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Ports;
using System.Threading;
using static ServoAPI.app.models.DataStructure;

namespace ServoAPI.app.models
{
    /// <summary>
    /// The serial link to the servo drive. Every command is one request/reply transaction on the
    /// shared port, run under a single lock because the UI thread, the trend thread and the
    /// high-speed threads all call in. Replies are checked (length, CRC, station, function and
    /// sub-code, exception replies) and unboxed into the type each caller casts to. A failure sets
    /// GlobalValues.ErrorMessageID / ErrorMessageString; a good reply clears them.
    /// </summary>
    internal class ServoCommunication : ServoCommunicationCore
    {
        /// <summary>
        /// Each member selects one case of issueIOCommand; the comments below give the args array
        /// it expects and the object it returns.
        /// </summary>
        public enum CommandType
        {
            /// <summary>
            /// No args; returns bool, true when the probe packet comes back byte for byte.
            /// </summary>
            CHECK_CONNECT,
            /// <summary>
            /// No args; returns DriveProductInfo, or null when the model-code read fails.
            /// </summary>
            GET_PRODUCT_CODE,
            /// <summary>
            /// Args (address, count); returns List&lt;int&gt; of 32-bit values, or null.
            /// </summary>
            READ_PARAMETERS,
            /// <summary>
            /// Args (address, value, value, ...); returns ParameterWriteResult for the first
            /// failing block, or Success.
            /// </summary>
            WRITE_PARAMETERS,
            /// <summary>
            /// Args (DataTable with addr_mapped and parameter_group_code columns); returns
            /// List&lt;DataCell&gt; for the rows read before any failure.
            /// </summary>
            GET_PARAMETERS,
            /// <summary>
            /// Args (address); returns int, with 0 on failure as well.
            /// </summary>
            GET_WORKING_VALUE,
            /// <summary>
            /// Args (address, value); returns ParameterWriteResult.
            /// </summary>
            SET_WORKING_VALUE,
            /// <summary>
            /// Args (address); returns bool and leaves the 64 alarm bits in
            /// GlobalValues.AlarmValue.
            /// </summary>
            GET_ALARM_VALUE,
            /// <summary>
            /// Args (address); returns bool and appends one sample to that address's trend list.
            /// </summary>
            GET_TREND_VALUE,
            /// <summary>
            /// Args (address, address, ...); returns ErrorCode and appends one sample per address.
            /// </summary>
            GET_TREND_VALUE2,
            CHECK_MULTIPLE_SIGNALS_SUPPORT,
            CHECK_NEW_HIGH_SPEED_COMMUNICATION_SUPPORT,
            GET_HSC_SCALE,
            SET_CONNECTION_INFO,
            RESET_CONNECTION_INFO,
            /// <summary>
            /// Args (signal numbers as object[], poll interval in ms); returns HscDataOutput.
            /// </summary>
            GET_HSC_DATA,
            GET_HSC_DATA_WITH_READ_COMMAND,
            GET_HSC_DATA_WITH_WRITE_COMMAND,
            GET_HSC_DATA_WITH_READ_UNIQUE_COMMAND,
            GET_HSC_DATA_WITH_WRITE_UNIQUE_COMMAND,
            /// <summary>
            /// Args (three bytes passed to the start packet); returns bool and, on success, hands
            /// the port to the V1 stream.
            /// </summary>
            SET_HIGH_SPEED_START,
            SET_HIGH_SPEED_STOP,
            GET_HIGH_SPEED_SCALE,
            SET_MOTION_VALUE,
            SET_MOTION_VALUE2,
            CHECK_MOTION_STATE,
            GET_AUTO_TUNING_DATA,
            GET_UNIQUE_COMMAND_FLAG,
            GET_POSITION_DATA,
            /// <summary>
            /// Builds a request and returns it without sending anything; GET_ECAM_VALUE sends it.
            /// </summary>
            SET_ECAM_VALUE,
            SET_ECAM_WRITE,
            /// <summary>
            /// Args (unused, reply length, request bytes); returns the reply data, or null.
            /// </summary>
            GET_ECAM_VALUE
        }

        #region Protocol constants

        /// <summary>
        /// Sub-code and start word of each unique-command area (function 0x66, sub-functions 0x03
        /// read / 0x06 write). JOG, POSITION, TIMEOUT and ECAM are fixed by their callers; FRA,
        /// AUTO_TUNING, MACHINE_ANALYSIS and MODEL_CODE take the free codes in between.
        /// </summary>
        private static readonly Dictionary<UniqueCommandType, byte[]> _uniqueArea = new Dictionary<UniqueCommandType, byte[]>
        {
            { UniqueCommandType.JOG, new byte[] { 0x00, 0 } },
            { UniqueCommandType.POSITION, new byte[] { 0x01, 0 } },
            { UniqueCommandType.TIMEOUT, new byte[] { 0x02, 4 } },
            { UniqueCommandType.FRA, new byte[] { 0x03, 0 } },
            { UniqueCommandType.AUTO_TUNING, new byte[] { 0x04, 0 } },
            { UniqueCommandType.MACHINE_ANALYSIS, new byte[] { 0x05, 0 } },
            { UniqueCommandType.ECAM, new byte[] { 0x06, 0 } },
            { UniqueCommandType.MODEL_CODE, new byte[] { 0x07, 0 } },
        };

        // High-speed (0x66) sub-functions. A0/A2 poll the sample buffer with 16/32-bit samples; A3,
        // B0, B3 and B6 poll it and carry one register read/write or unique read/write; A1 reads the
        // scales; C0 sets the link (start address = HscBaudRate, data = HscUpdateRate).
        private const byte HSC_DATA16 = 0xA0, HSC_SCALE = 0xA1, HSC_DATA32 = 0xA2, HSC_READ = 0xA3, HSC_WRITE = 0xB0,
                           HSC_UNIQUE_READ = 0xB3, HSC_UNIQUE_WRITE = 0xB6, HSC_CONNECTION = 0xC0;
        // Query (0x66 0x00) type whose answer has bit 0 set when the drive has the new high-speed link.
        private const short QUERY_HSC_VERSION = 0x0001;
        /// <summary>
        /// readRegisters splits larger reads into blocks of this many registers; 300 registers go
        /// out as 124, 124 and 52. GET_PARAMETERS caps each run at half this, 62 parameters.
        /// </summary>
        private const int MAX_READ_REGISTERS = 124;
        /// <summary>
        /// WRITE_PARAMETERS sends this many 32-bit values per packet; 150 values go as 60, 60 and
        /// 30 at address, address+120 and address+240, because each value spans two registers.
        /// </summary>
        private const int MAX_WRITE_VALUES = 60;

        #endregion

        /// <summary>
        /// The one instance, created lazily by GetInst under _instLock.
        /// </summary>
        private static ServoCommunication _inst = null;
        private static readonly object _instLock = new object();
        /// <summary>
        /// Held for the whole of every transaction on SPort.
        /// </summary>
        private static readonly object _ioLock = new object();
        /// <summary>
        /// True while the V1 stream owns the port (from its start until HighSpeedReadStop).
        /// </summary>
        private static volatile bool _streaming = false;

        /// <summary>
        /// Time of the last V2 poll, read and updated by waitHscInterval and reset by
        /// SET_CONNECTION_INFO.
        /// </summary>
        private DateTime _lastHscPoll = DateTime.MinValue;
        /// <summary>
        /// Spacing between V2 polls in ms; only GET_HSC_DATA sets it, and the command-carrying
        /// polls reuse the last value.
        /// </summary>
        private short _hscInterval = 0;

        /// <summary>
        /// The V3 poller thread, or null when none runs; only stopPoller clears it.
        /// </summary>
        private Thread _pollerThread;
        /// <summary>
        /// Starts true so that no poller is running; pollerProc checks it once per loop.
        /// </summary>
        private volatile bool _pollerStop = true;
        /// <summary>
        /// Signal numbers the poller puts in each request, set before the thread starts.
        /// </summary>
        private object[] _pollerSignals;
        /// <summary>
        /// Packages shared by the poller thread and GetOnePackageData; every access locks the list
        /// itself.
        /// </summary>
        private readonly List<HscDataOutput> _packages = new List<HscDataOutput>();

        /// <summary>
        /// Private so the only instance comes from GetInst.
        /// </summary>
        private ServoCommunication()
        {
        }

        /// <summary>
        /// The lock makes two threads that call in first still get the same instance.
        /// </summary>
        public static ServoCommunication GetInst()
        {
            lock (_instLock)
            {
                if (_inst == null)
                {
                    _inst = new ServoCommunication();
                }
                return _inst;
            }
        }

        #region Connection

        /// <summary>
        /// Also the first step of every connection attempt in openAndProbe, so it must leave the
        /// port closed and no stream or poller running.
        /// </summary>
        public static void Disconnect()
        {
            // Runs before taking _ioLock: the poller takes _ioLock in each transaction, so joining
            // it while holding the lock could wait on a thread that is itself waiting for the
            // lock.
            GetInst().stopPoller();
            lock (_ioLock)
            {
                // Cleared so transactions on a reopened port are not refused as if the stream
                // still held it.
                _streaming = false;
                try
                {
                    if (SPort.IsOpen)
                    {
                        SPort.Close();
                    }
                }
                catch (Exception ex)
                {
                    // A failure to close is only logged; the GlobalValues error state is left as
                    // it was.
                    Console.WriteLine("[ServoCommunication] Close: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Opens the given ComPort and probes the drive. Success leaves the port open.
        /// </summary>
        public ConnectStatus ManualConnect(ConnectMethod connectMethod, object comPort)
        {
            // Anything that is not a ComPort, including null, is rejected before the current port
            // is touched.
            ComPort port = comPort as ComPort;
            if (port == null)
            {
                setError(ErrorMessage.ERR_PORT_IS_CLOSED, "No serial port given");
                return ConnectStatus.ConnectError;
            }
            bool opened;
            // Whether the port opened does not matter here; either failure gives ConnectError,
            // with the reason in GlobalValues.
            return openAndProbe(port, out opened) ? ConnectStatus.ConnectSuccess : ConnectStatus.ConnectError;
        }

        /// <summary>
        /// Tries every port, baud rate and framing until the drive answers the probe; the port of a
        /// hit is left open. Returns null when nothing answers or GlobalValues.StopAutoDetect is set.
        /// </summary>
        public ComPort AutoDetectComport()
        {
            // Used only for its candidate lists; the nulls are never opened.
            ComPort options = new ComPort(null, null, null, null);
            foreach (string portName in SerialPort.GetPortNames())
            {
                foreach (string baudRate in options.BaudRate_List)
                {
                    // Starts true so an empty framing list does not look like an unopenable port
                    // and skip the rest of the baud rates.
                    bool opened = true;
                    foreach (string extraSetting in options.ExtraSetting_List)
                    {
                        // Checked before each attempt, so a stop request takes effect within one
                        // probe.
                        if (GlobalValues.StopAutoDetect)
                        {
                            Disconnect();
                            return null;
                        }
                        // Uses the first port type and the current station number for every
                        // candidate.
                        ComPort candidate = new ComPort(options.PortType_List[0], portName, baudRate, extraSetting, GlobalValues.ServoStationID.ToString());
                        if (openAndProbe(candidate, out opened))
                        {
                            return candidate;
                        }
                        // The port itself would not open, so trying its other framings is
                        // pointless.
                        if (!opened)
                        {
                            break;
                        }
                    }
                    // A port that cannot be opened is left for the next one.
                    if (!opened)
                    {
                        // Leaves the baud loop too, moving on to the next port name.
                        break;
                    }
                }
            }
            // Every candidate was tried without an echo; the last failed probe has already closed
            // the port.
            return null;
        }

        /// <summary>
        /// opened reports whether SPort.Open succeeded, so auto-detect can tell an unopenable port
        /// from one that opened but gave no echo.
        /// </summary>
        private bool openAndProbe(ComPort port, out bool opened)
        {
            opened = false;
            // Closes any current port first; SerialPort does not allow PortName to change while
            // the port is open.
            Disconnect();
            try
            {
                lock (_ioLock)
                {
                    SPort.PortName = port.PortNumber;
                    // A baud string that is not a number throws here, and the catch below records
                    // it as ERR_UNKNOWN.
                    SPort.BaudRate = int.Parse(port.BaudRate);
                    // "8N2R": data bits, parity N/E/O, stop bits, R = RTU framing.
                    string framing = port.ExtraSetting ?? "8N2R";
                    // The first character is the data-bit count; '8' gives 8.
                    SPort.DataBits = framing[0] - '0';
                    // Any letter other than E or O gives no parity.
                    SPort.Parity = framing[1] == 'E' ? Parity.Even : (framing[1] == 'O' ? Parity.Odd : Parity.None);
                    // Any character other than '1' gives two stop bits; the fourth character is
                    // not read.
                    SPort.StopBits = framing[2] == '1' ? StopBits.One : StopBits.Two;
                    // Reads get their own timeout per call in readExact, so only the write timeout
                    // is set here.
                    SPort.WriteTimeout = 1000;
                    SPort.Open();
                    opened = true;
                }
                // Called after the lock is released; transact takes _ioLock itself.
                if (checkConnect())
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                setError(ex);
            }
            // Reached on a failed probe or an exception, and closes the port even when it opened.
            Disconnect();
            return false;
        }

        /// <summary>
        /// Sets the latency timer of a USB serial adapter; a port without one (a pseudo-terminal or
        /// a native port) is left as it is.
        /// </summary>
        public void SetCurrentLatencyTimer(int latency)
        {
            try
            {
                // Takes the device's file name from the port name; "/dev/ttyUSB0" gives
                // ".../devices/ttyUSB0/latency_timer".
                string path = "/sys/bus/usb-serial/devices/" + Path.GetFileName(SPort.PortName) + "/latency_timer";
                // The attribute only exists for USB serial devices, so other ports are skipped
                // without an error.
                if (File.Exists(path))
                {
                    File.WriteAllText(path, latency.ToString());
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("[ServoCommunication] Latency timer: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns the live baud rate and buffer size, the two values RESET_CONNECTION_INFO takes
        /// as arguments to restore. The result tells whether the port is open, and it is read
        /// without _ioLock.
        /// </summary>
        public bool GetCurrentConnectionInfo(ref int baudRate, ref int bufferSize)
        {
            baudRate = SPort.BaudRate;
            bufferSize = SPort.ReadBufferSize;
            return SPort.IsOpen;
        }

        #endregion

        #region Transactions

        /// <summary>
        /// Every failure path records its reason here; callers read GlobalValues instead of
        /// catching exceptions.
        /// </summary>
        private static void setError(ErrorMessage id, string text)
        {
            GlobalValues.ErrorMessageID = (int)id;
            GlobalValues.ErrorMessageString = text;
        }

        /// <summary>
        /// TimeoutException is tested first. ObjectDisposedException derives from
        /// InvalidOperationException, so using a disposed port is reported as a closed port.
        /// </summary>
        private static void setError(Exception ex)
        {
            ErrorMessage id = ex is TimeoutException ? ErrorMessage.ERR_TIMEOUT : ex is UnauthorizedAccessException ? ErrorMessage.ERR_ACCESS_DENIED :
                              ex is InvalidOperationException ? ErrorMessage.ERR_PORT_IS_CLOSED : ErrorMessage.ERR_UNKNOWN;
            setError(id, ex is TimeoutException ? "No answer from the drive" : ex.Message);
        }

        /// <summary>
        /// Called only after a fully checked reply, or where a refusal counts as an answer rather
        /// than a failure.
        /// </summary>
        private static void clearError()
        {
            GlobalValues.ErrorMessageID = (int)ErrorMessage.NO_ERROR;
            GlobalValues.ErrorMessageString = string.Empty;
        }

        /// <summary>
        /// For replies of fixed length: the whole reply is read as the head, and an exception reply
        /// still returns null.
        /// </summary>
        private byte[] transact(byte[] request, int replyLength)
        {
            byte exceptionCode;
            return transact(request, replyLength, h => replyLength, out exceptionCode);
        }

        /// <summary>
        /// Sends one request and reads its reply. headLength bytes are read first and
        /// replyLength(head) gives the whole length; a function byte with bit 0x80 marks a 5-byte
        /// exception reply, whose code comes back in exceptionCode. Null on any failure.
        /// </summary>
        private byte[] transact(byte[] request, int headLength, Func<byte[], int> replyLength, out byte exceptionCode)
        {
            // Stays 0 unless a well-formed exception reply arrives, so callers can tell a refusal
            // from a timeout or a garbled reply.
            exceptionCode = 0;
            lock (_ioLock)
            {
                // Checked under the lock so a concurrent Disconnect cannot close the port between
                // this test and the write.
                if (!SPort.IsOpen)
                {
                    setError(ErrorMessage.ERR_PORT_IS_CLOSED, "The serial port is closed");
                    return null;
                }
                // While the V1 stream owns the port, its frames would be read as this reply, so no
                // transaction runs.
                if (_streaming)
                {
                    setError(ErrorMessage.ERR_CMD, "The high-speed stream is running");
                    return null;
                }
                try
                {
                    // Drops stale bytes, such as the late reply to an earlier timed-out request,
                    // which would otherwise be read as this reply.
                    SPort.DiscardInBuffer();
                    SPort.Write(request, 0, request.Length);

                    // A short per-command bound from the baud rate; GlobalValues.TimeOut (us) caps it.
                    int bytes = request.Length + headLength;
                    // For an 8-byte request and 8-byte head at 9600 baud: 16 * 22000 / 9600 = 36,
                    // so 236 ms unless TimeOut / 1000 is smaller. A TimeOut under 1000 gives 0,
                    // and the first read then times out at once.
                    DateTime deadline = DateTime.Now.AddMilliseconds(Math.Min(200 + bytes * 22000 / SPort.BaudRate, GlobalValues.TimeOut / 1000));
                    // Always at least 5 bytes, so an exception reply fits even when the caller's
                    // head is shorter.
                    byte[] head = new byte[Math.Max(headLength, 5)];
                    // Five bytes come first because an exception reply is only five bytes long;
                    // reading a longer head would wait for bytes that never come.
                    readExact(head, 0, 5, deadline);
                    byte[] reply;
                    // The drive sets bit 0x80 of the function byte in an exception reply.
                    if ((head[1] & 0x80) != 0)
                    {
                        reply = new byte[5];
                        Array.Copy(head, reply, 5);
                    }
                    else
                    {
                        // Finishes the head the caller's length function needs; with a head of 5
                        // bytes or less nothing more is read.
                        readExact(head, 5, head.Length - 5, deadline);
                        int total = replyLength(head);
                        // The deadline grows with the reply length, so long high-speed replies get
                        // more time than the head alone was given.
                        deadline = deadline.AddMilliseconds(total * 22000 / SPort.BaudRate);
                        reply = new byte[total];
                        // When the computed length is shorter than the head, the extra bytes
                        // already read are dropped.
                        Array.Copy(head, reply, Math.Min(head.Length, total));
                        if (total > head.Length)
                        {
                            readExact(reply, head.Length, total - head.Length, deadline);
                        }
                    }

                    // The CRC is checked over the whole reply before any field is trusted,
                    // exception replies included.
                    if (!CheckCRC(reply))
                    {
                        setError(ErrorMessage.ERR_CMD, "CRC error in the reply");
                        return null;
                    }
                    // The function byte is compared with bit 0x80 masked, so an exception reply to
                    // this request still matches.
                    if (reply[0] != GlobalValues.ServoStationID || (reply[1] & 0x7F) != request[1])
                    {
                        setError(ErrorMessage.ERR_CMD, "Reply from another station or command");
                        return null;
                    }
                    // A 5-byte reply here is the exception reply built above; its third byte is
                    // the drive's exception code.
                    if (reply.Length == 5)
                    {
                        exceptionCode = reply[2];
                        setError(ErrorMessage.ERR_CMD, string.Format("The drive refused the command (exception {0:X2})", exceptionCode));
                        return null;
                    }
                    // Extended commands echo their sub-function, unique commands also their area.
                    if (request[1] == 0x66 && (reply[2] != request[2] || ((request[2] == 0x03 || request[2] == 0x06) && reply[3] != request[3])))
                    {
                        setError(ErrorMessage.ERR_CMD, "Reply to another sub-command");
                        return null;
                    }
                    // A good reply clears any error left by an earlier call.
                    clearError();
                    return reply;
                }
                catch (Exception ex)
                {
                    // Catches the TimeoutException thrown by readExact as well as port errors; all
                    // of them end in null.
                    setError(ex);
                }
                return null;
            }
        }

        /// <summary>
        /// Loops because SerialPort.Read may return fewer bytes than asked. Each pass sets
        /// ReadTimeout to the time left, so the whole read ends by the deadline; Read itself throws
        /// TimeoutException when nothing arrives in that time.
        /// </summary>
        private static void readExact(byte[] buffer, int offset, int count, DateTime deadline)
        {
            while (count > 0)
            {
                int left = (int)(deadline - DateTime.Now).TotalMilliseconds;
                if (left <= 0)
                {
                    throw new TimeoutException();
                }
                SPort.ReadTimeout = left;
                int n = SPort.Read(buffer, offset, count);
                offset += n;
                count -= n;
            }
        }

        /// <summary>
        /// The drive must echo the probe exactly; the reply is read at the probe's length and
        /// compared via Base64 strings as a byte-by-byte equality test.
        /// </summary>
        private bool checkConnect()
        {
            byte[] probe = GetDetectPacket(GlobalValues.ServoStationID);
            byte[] reply = transact(probe, probe.Length);
            return reply != null && Convert.ToBase64String(reply) == Convert.ToBase64String(probe);
        }

        /// <summary>
        /// Reads quantity 16-bit registers (function 0x03) in blocks; null on failure.
        /// </summary>
        private ushort[] readRegisters(int address, int quantity)
        {
            // Each block's reply is station, function, byte count, 2n data bytes and a 2-byte CRC,
            // hence 5 + 2n.
            ushort[] registers = new ushort[quantity];
            for (int done = 0; done < quantity;)
            {
                int n = Math.Min(MAX_READ_REGISTERS, quantity - done);
                byte[] reply = transact(GetServoReadPacket(GlobalValues.ServoStationID, (short)(address + done), (short)n), 5 + 2 * n);
                if (reply == null)
                {
                    return null;
                }
                // A reply that passed CRC but carries a different count would misplace words, so
                // it is refused.
                if (reply[2] != 2 * n)
                {
                    setError(ErrorMessage.ERR_CMD, "Unexpected byte count in the reply");
                    return null;
                }
                for (int i = 0; i < n; i++)
                {
                    // Registers are big-endian: bytes 0x12 0x34 give 0x1234.
                    registers[done + i] = (ushort)(reply[3 + 2 * i] << 8 | reply[4 + 2 * i]);
                }
                // If a later block fails, the whole read returns null even though earlier blocks
                // succeeded.
                done += n;
            }
            return registers;
        }

        /// <summary>
        /// Reads count 32-bit parameters, each two registers with the low word first.
        /// </summary>
        private List<int> readParameters(int address, int count)
        {
            // Each parameter is two registers, so count parameters read count * 2 registers from
            // address upward.
            ushort[] registers = readRegisters(address, count * 2);
            if (registers == null)
            {
                return null;
            }
            List<int> values = new List<int>();
            for (int i = 0; i < count; i++)
            {
                // Registers 0x5678 then 0x1234 give 0x12345678; a high word of 0xFFFF gives a
                // negative int.
                values.Add(registers[2 * i] | registers[2 * i + 1] << 16);
            }
            return values;
        }

        private ParameterWriteResult writeResult(byte[] request)
        {
            byte exceptionCode;
            byte[] reply = transact(request, 8, h => 8, out exceptionCode);
            // Success needs the reply to echo request bytes 2, 3 and 5; any other reply, including
            // a timeout, is an error.
            if (reply != null && reply[2] == request[2] && reply[3] == request[3] && reply[5] == request[5])
            {
                return ParameterWriteResult.Success;
            }
            // Exception 03 (illegal data value) means the value is outside the parameter's range.
            return exceptionCode == 0x03 ? ParameterWriteResult.Error_OverRange : ParameterWriteResult.Error;
        }

        private ushort[] readUnique(byte subCode, byte start, byte quantity, out byte exceptionCode)
        {
            // The reply carries 6 header bytes, quantity words and a 2-byte CRC; transact has
            // already checked that the sub-code in byte 3 matches.
            byte[] reply = transact(GetServoUniqueCmdReadPacket(GlobalValues.ServoStationID, subCode, start, quantity), 8 + 2 * quantity,
                h => 8 + 2 * quantity, out exceptionCode);
            // The echoed start word and quantity must match the request, or the words would belong
            // to another area.
            if (reply == null || reply[4] != start || reply[5] != quantity)
            {
                return null;
            }
            ushort[] words = new ushort[quantity];
            for (int i = 0; i < quantity; i++)
            {
                // Words are big-endian from byte 6.
                words[i] = (ushort)(reply[6 + 2 * i] << 8 | reply[7 + 2 * i]);
            }
            return words;
        }

        /// <summary>
        /// Takes the sub-code and start word from _uniqueArea; a type missing from the table throws
        /// KeyNotFoundException.
        /// </summary>
        private ushort[] readUnique(UniqueCommandType type, byte quantity)
        {
            byte exceptionCode;
            return readUnique(_uniqueArea[type][0], _uniqueArea[type][1], quantity, out exceptionCode);
        }

        private ErrorCode writeUnique(UniqueCommandType type, ushort[] data)
        {
            // The word count goes into one byte of the packet, so it must be 1 to 255.
            if (data == null || data.Length == 0 || data.Length > 255)
            {
                return ErrorCode.ERROR_ARGUMENT_FAIL;
            }
            byte[] area = _uniqueArea[type];
            byte[] reply = transact(GetServoUniqueCmdWritePacket(GlobalValues.ServoStationID, area[0], area[1], (byte)data.Length, data), 8);
            // Success needs the reply to echo the start word and the word count.
            return (reply != null && reply[4] == area[1] && reply[5] == data.Length) ? ErrorCode.SUCCESS : ErrorCode.ERROR_CMD_FAIL;
        }

        /// <summary>
        /// Converts through long and keeps the low 16 bits: -1 gives 0xFFFF, and 70000 gives 4464.
        /// </summary>
        private static ushort toWord(object value)
        {
            return unchecked((ushort)Convert.ToInt64(value));
        }

        /// <summary>
        /// Appends one timestamped sample to the trend list of that address; an address without a
        /// property entry, or a null property map, drops the sample silently.
        /// </summary>
        private static void addTrendSample(ushort address, bool isValid, int value)
        {
            var properties = GlobalValues.ParameterProperty;
            PercentValueDotTick property;
            if (properties != null && properties.TryGetValue(address, out property))
            {
                property.DataList.Add(new PercentValueDotTick.DataStruct { isValid = isValid, dataValue = value, fetchTicks = DateTime.Now.Ticks });
            }
        }

        #endregion

        #region High-speed communication

        private bool writeHscConnection(HscBaudRate baudRate, HscUpdateRate updateRate)
        {
            // The start-address field carries the baud code and the data field the update rate.
            byte[] request = GetHighSpeedWritePacket(GlobalValues.ServoStationID, HSC_CONNECTION, (ushort)baudRate, (ushort)updateRate);
            return transact(request, request.Length) != null;
        }

        /// <summary>
        /// One poll of the drive's sample buffer, optionally carrying a register or unique command.
        /// Reply: id 66 sub status frames(2) width cmdStatus cmdLength, frames x signals samples of
        /// width bytes (big-endian), cmdLength command bytes, CRC.
        /// </summary>
        private HscDataOutput getHscData(byte[] request, int signalCount)
        {
            // The empty arrays keep both outputs non-null on every failure path. IsCommandOutExist
            // is true for every sub-function other than the two plain polls.
            HscDataOutput output = new HscDataOutput { DataOutput = new short[0], Data32Output = new int[0], IsCommandOutExist = request[2] != HSC_DATA16 && request[2] != HSC_DATA32 };
            byte exceptionCode;
            // Head bytes 4-5 are the frame count, 6 the sample width, 8 the command length; 10
            // frames of 3 signals at width 2 with 4 command bytes give 9 + 60 + 4 + 2 = 75.
            byte[] reply = transact(request, 9, h => 9 + (h[4] << 8 | h[5]) * signalCount * h[6] + h[8] + 2, out exceptionCode);
            if (reply == null)
            {
                // An exception reply maps to ERROR_UNKNOWN, a timeout to ERROR_TIMEOUT, and any
                // other failure to ERROR_READ_FAIL; the command result gets the same code.
                output.DataErrorCode = exceptionCode != 0 ? HscDataOutput.ErrorType.ERROR_UNKNOWN :
                    (GlobalValues.ErrorMessageID == (int)ErrorMessage.ERR_TIMEOUT ? HscDataOutput.ErrorType.ERROR_TIMEOUT : HscDataOutput.ErrorType.ERROR_READ_FAIL);
                output.CmdErrorCode = output.DataErrorCode;
                return output;
            }
            int frames = reply[4] << 8 | reply[5], width = reply[6], index = 9;
            // The drive's status bytes are cast straight to ErrorType, so their values must match
            // its members.
            output.DataErrorCode = (HscDataOutput.ErrorType)reply[3];
            output.CmdErrorCode = (HscDataOutput.ErrorType)reply[7];
            output.IsData32 = width == 4;
            // Only 2- and 4-byte samples are decoded; any other width leaves both sample arrays
            // empty.
            if (width != 2 && width != 4)
            {
                output.DataErrorCode = HscDataOutput.ErrorType.ERROR_DATA_LENGTH_NOT_EXPECTED;
                return output;
            }
            int samples = frames * signalCount;
            // Only the array for the reply's width gets the samples; the other stays empty.
            output.DataOutput = new short[output.IsData32 ? 0 : samples];
            output.Data32Output = new int[output.IsData32 ? samples : 0];
            // Samples are frame by frame, each frame holding one sample per signal in request
            // order.
            for (int i = 0; i < samples; i++, index += width)
            {
                if (output.IsData32)
                {
                    output.Data32Output[i] = reply[index] << 24 | reply[index + 1] << 16 | reply[index + 2] << 8 | reply[index + 3];
                }
                else
                {
                    // A 16-bit sample is signed: bytes 0xFF 0xFE give -2.
                    output.DataOutput[i] = (short)(reply[index] << 8 | reply[index + 1]);
                }
            }
            // The command bytes follow the last sample and come back raw whatever the
            // sub-function.
            output.RWCommandOut = new byte[reply[8]];
            Array.Copy(reply, index, output.RWCommandOut, 0, reply[8]);
            if (request[2] == HSC_READ && reply[8] >= 4)
            {
                // Two big-endian words, low word first: bytes 56 78 12 34 give 0x12345678. Fewer
                // than 4 command bytes leaves ReadDataOut unset.
                output.ReadDataOut = new int[] { (reply[index] << 8 | reply[index + 1]) | (reply[index + 2] << 8 | reply[index + 3]) << 16 };
            }
            else if (request[2] == HSC_UNIQUE_READ)
            {
                // An odd command length drops its last byte.
                output.UniqueCmdRDataOut = new ushort[reply[8] / 2];
                for (int i = 0; i < output.UniqueCmdRDataOut.Length; i++)
                {
                    output.UniqueCmdRDataOut[i] = (ushort)(reply[index + 2 * i] << 8 | reply[index + 2 * i + 1]);
                }
            }
            return output;
        }

        /// <summary>
        /// Spaces the polls of the V2 reader, which loops without sleeping, by its interval.
        /// </summary>
        private void waitHscInterval()
        {
            // With a 50 ms interval and the last poll 20 ms ago, it sleeps 30 ms; an interval of 0
            // or less never sleeps.
            int wait = _hscInterval - (int)(DateTime.Now - _lastHscPoll).TotalMilliseconds;
            if (wait > 0)
            {
                // The cap keeps a clock that moved backwards from giving a sleep longer than one
                // interval.
                Thread.Sleep(Math.Min(wait, _hscInterval));
            }
            // Taken after the sleep, so the spacing runs from the start of one poll to the start
            // of the next.
            _lastHscPoll = DateTime.Now;
        }

        /// <summary>
        /// The V1 stream's data source (HSRead): raw bytes as they arrive, 0 when none came.
        /// </summary>
        public int HighSpeedRead(byte[] readBuffer, int bufferOffset, int maxLength)
        {
            // Without a stream it sleeps 10 ms and returns 0, so a reader calling in a loop does
            // not spin.
            if (!_streaming)
            {
                Thread.Sleep(10);
                return 0;
            }
            try
            {
                // Reads outside _ioLock; transact refuses to run while _streaming is set, so no
                // transaction competes for these bytes.
                SPort.ReadTimeout = 20;
                return SPort.Read(readBuffer, bufferOffset, maxLength);
            }
            catch (TimeoutException)
            {
                // No bytes within 20 ms is normal between frames and is reported as 0, not as an
                // error.
                return 0;
            }
            catch (Exception ex)
            {
                Console.WriteLine("[ServoCommunication] HighSpeedRead: " + ex.Message);
                Thread.Sleep(10);
                return 0;
            }
        }

        /// <summary>
        /// Ends the V1 stream's hold on the port and drops what is left of it.
        /// </summary>
        public void HighSpeedReadStop()
        {
            // Taken so no transaction can start between the buffer discard and the flag being
            // cleared.
            lock (_ioLock)
            {
                try
                {
                    if (SPort.IsOpen)
                    {
                        // Drops stream frames still in the buffer so they are not read as the
                        // reply to the next transaction.
                        SPort.DiscardInBuffer();
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("[ServoCommunication] HighSpeedReadStop: " + ex.Message);
                }
                _streaming = false;
            }
        }

        /// <summary>
        /// V3: starts or stops a poller thread that collects 32-bit sample packages for
        /// GetOnePackageData.
        /// </summary>
        public bool StartStopHighSpeedCommunication(bool isStart, object[] signalNos)
        {
            // Any running poller is stopped first, so there is never more than one.
            stopPoller();
            if (!isStart)
            {
                // Stopping sends the update-off setting and returns whether the drive acknowledged
                // it.
                return writeHscConnection(HscBaudRate.Baud_Default, HscUpdateRate.Update_Off);
            }
            // No signals, or a refused start setting, starts no thread.
            if (signalNos == null || signalNos.Length == 0 || !writeHscConnection(HscBaudRate.Baud_Default, HscUpdateRate.Update_SamplingRate))
            {
                return false;
            }
            // Packages from an earlier run are dropped before the new poller adds any.
            lock (_packages)
            {
                _packages.Clear();
            }
            // The signals and the stop flag are set before Start, so the new thread sees them on
            // its first loop.
            _pollerSignals = signalNos;
            _pollerStop = false;
            // A background thread does not keep the process alive if stopPoller is never called.
            _pollerThread = new Thread(pollerProc) { Name = "HscPollerThread", IsBackground = true };
            _pollerThread.Start();
            return true;
        }

        private void pollerProc()
        {
            while (!_pollerStop)
            {
                // Polls about every 20 ms plus the transaction time.
                Thread.Sleep(20);
                HscDataOutput package = getHscData(GetHighSpeedReadPacket(GlobalValues.ServoStationID, HSC_DATA32, _pollerSignals), _pollerSignals.Length);
                // Failed and empty polls are dropped; only good packages reach GetOnePackageData.
                if (package.DataErrorCode == HscDataOutput.ErrorType.SUCCESS && package.Data32Output.Length != 0)
                {
                    lock (_packages)
                    {
                        _packages.Add(package);
                    }
                }
            }
        }

        private void stopPoller()
        {
            // The poller sees the flag at its next loop check, after any sleep and transaction in
            // progress.
            _pollerStop = true;
            // Skips the join when called on the poller thread itself, where Join would never
            // return.
            if (_pollerThread != null && _pollerThread != Thread.CurrentThread)
            {
                _pollerThread.Join();
            }
            _pollerThread = null;
        }

        /// <summary>
        /// Hands out the oldest package not yet marked IsProcessed, or null.
        /// </summary>
        public void GetOnePackageData(ref HscDataOutput package)
        {
            lock (_packages)
            {
                // A caller consumes a package by setting IsProcessed; until then the same package
                // comes back on every call.
                _packages.RemoveAll(p => p.IsProcessed);
                package = _packages.Count != 0 ? _packages[0] : null;
            }
        }

        #endregion

        /// <summary>
        /// Runs one command; see CommandType for the arguments and the type returned.
        /// </summary>
        public object issueIOCommand(CommandType command, params object[] args)
        {
            // Read once so every packet in this call carries the same station number.
            byte station = GlobalValues.ServoStationID;
            byte exceptionCode;
            switch (command)
            {
                case CommandType.CHECK_CONNECT:
                    return checkConnect();

                case CommandType.GET_PRODUCT_CODE:
                    {
                        // Reads four words from start word 0 of the model-code area.
                        ushort[] words = readUnique(_uniqueArea[UniqueCommandType.MODEL_CODE][0], 0, 4, out exceptionCode);
                        if (words == null)
                        {
                            // A drive without the command refuses it; the caller then reads PP-77.
                            if (exceptionCode == 0x01 || exceptionCode == 0x02)
                            {
                                // Exceptions 01 and 02 mean the drive lacks the command, so the
                                // error state is cleared before returning null.
                                clearError();
                            }
                            return null;
                        }
                        // The first word is the high half: words 0x1234 and 0x5678 give
                        // 0x12345678.
                        int code = words[0] << 16 | words[1];
                        // Each field is one nibble from high to low; code 0x12345678 gives Model
                        // 1, Motor 2, Resolution 3 and so on down to Res3 8.
                        DriveProductInfo info = new DriveProductInfo
                        {
                            Model = (byte)((code >> 28) & 0xF),
                            Motor = (byte)((code >> 24) & 0xF),
                            Resolution = (byte)((code >> 20) & 0xF),
                            Power = (byte)((code >> 16) & 0xF),
                            Phase = (byte)((code >> 12) & 0xF),
                            Res1 = (byte)((code >> 8) & 0xF),
                            Res2 = (byte)((code >> 4) & 0xF),
                            Res3 = (byte)(code & 0xF),
                            Function = words[2] << 16 | words[3],
                        };
                        // Two models have their own sampling frequency; every other model gets
                        // 10000.
                        info.SamplingFreq = info.Model == (byte)DriveProductModel.ISA_7X ? 8000 : (info.Model == (byte)DriveProductModel.ISA_8E ? 16000 : 10000);
                        return info;
                    }

                case CommandType.READ_PARAMETERS:
                    return readParameters(Convert.ToInt32(args[0]), Convert.ToInt32(args[1]));

                case CommandType.WRITE_PARAMETERS:
                    {
                        int address = Convert.ToInt32(args[0]);
                        List<int> values = new List<int>();
                        for (int i = 1; i < args.Length; i++)
                        {
                            // Converts through long and keeps the low 32 bits, so 0xFFFFFFFF given
                            // as a uint or long is sent as -1.
                            values.Add(unchecked((int)Convert.ToInt64(args[i])));
                        }
                        ParameterWriteResult result = ParameterWriteResult.Success;
                        // Stops at the first failing block; earlier blocks stay written in the
                        // drive.
                        for (int i = 0; i < values.Count && result == ParameterWriteResult.Success; i += MAX_WRITE_VALUES)
                        {
                            List<int> block = values.GetRange(i, Math.Min(MAX_WRITE_VALUES, values.Count - i));
                            result = writeResult(GetServoMultiWritePacket(station, (short)(address + 2 * i), block));
                        }
                        return result;
                    }

                case CommandType.GET_PARAMETERS:
                    {
                        // Runs of consecutive parameters are read as one block each, in row order.
                        List<DataCell> cells = new List<DataCell>();
                        DataRowCollection rows = ((DataTable)args[0]).Rows;
                        for (int first = 0; first < rows.Count;)
                        {
                            // Characters 2 to 5 of addr_mapped are parsed as hex, so "0x2010"
                            // gives 0x2010.
                            int address = Convert.ToInt32(rows[first]["addr_mapped"].ToString().Substring(2, 4), 16);
                            int count = 1;
                            // A run grows while the next row's address is two registers higher.
                            // Rows at 0x2000, 0x2002, 0x2004 and 0x2010 give one read of three
                            // parameters and one of one.
                            while (first + count < rows.Count && count < MAX_READ_REGISTERS / 2
                                && Convert.ToInt32(rows[first + count]["addr_mapped"].ToString().Substring(2, 4), 16) == address + 2 * count)
                            {
                                count++;
                            }
                            List<int> values = readParameters(address, count);
                            if (values == null)
                            {
                                // A failed read ends the loop; the cells read so far are returned
                                // and the error stays in GlobalValues.
                                break;
                            }
                            for (int i = 0; i < count; i++)
                            {
                                cells.Add(new DataCell(rows[first + i]["parameter_group_code"].ToString(), values[i]));
                            }
                            first += count;
                        }
                        return cells;
                    }

                case CommandType.GET_WORKING_VALUE:
                    {
                        List<int> values = readParameters(Convert.ToInt32(args[0]), 1);
                        // Failure returns 0, which only the GlobalValues error state tells apart
                        // from a real zero.
                        return values != null ? values[0] : 0;
                    }

                case CommandType.SET_WORKING_VALUE:
                    return writeResult(GetServoWritePacket(station, (short)Convert.ToInt32(args[0]), unchecked((int)Convert.ToInt64(args[1]))));

                case CommandType.GET_ALARM_VALUE:
                    {
                        // Dword A (high half of the 64 alarm bits) at +0, dword B (low half) at +2.
                        List<int> values = readParameters(Convert.ToInt32(args[0]), 2);
                        if (values == null)
                        {
                            return false;
                        }
                        // The uint casts stop sign extension; values[0] = -1 fills the top 32 bits
                        // with ones and leaves the low half to values[1].
                        GlobalValues.AlarmValue = (ulong)(uint)values[0] << 32 | (uint)values[1];
                        return true;
                    }

                case CommandType.GET_TREND_VALUE:
                    {
                        ushort address = Convert.ToUInt16(args[0]);
                        List<int> values = readParameters(address, 1);
                        // A failed read still appends a sample, marked invalid with value 0.
                        addTrendSample(address, values != null, values != null ? values[0] : 0);
                        return values != null;
                    }

                case CommandType.GET_TREND_VALUE2:
                case CommandType.CHECK_MULTIPLE_SIGNALS_SUPPORT:
                    {
                        bool isCheck = command == CommandType.CHECK_MULTIPLE_SIGNALS_SUPPORT;
                        // The support check reads one fixed address chosen by the product model;
                        // the trend read converts each argument to an address.
                        ushort[] addresses = isCheck ? new ushort[] { (ushort)(GlobalValues.ProductModel == DriveProductModel.ISA_8E ? 0x9000 : 0x2000) }
                                                     : Array.ConvertAll(args, a => Convert.ToUInt16(a));
                        // Reply: id 66 12 n, n values of two registers (low word first), CRC.
                        byte[] reply = transact(GetServoMultiSignals_R_Packet(station, addresses), 4, h => 6 + 4 * addresses.Length, out exceptionCode);
                        // The count in byte 3 must equal the number of addresses asked for.
                        bool isValid = reply != null && reply[3] == addresses.Length;
                        if (isCheck)
                        {
                            // A refusal means the feature is absent, which is the answer sought,
                            // so it is not left as an error.
                            if (exceptionCode != 0)
                            {
                                clearError();
                            }
                            return isValid;
                        }
                        for (int i = 0; i < addresses.Length; i++)
                        {
                            // Two big-endian words per value, low word first, as in
                            // readParameters.
                            int value = isValid ? (reply[4 + 4 * i] << 8 | reply[5 + 4 * i]) | (reply[6 + 4 * i] << 8 | reply[7 + 4 * i]) << 16 : 0;
                            addTrendSample(addresses[i], isValid, value);
                        }
                        return isValid ? ErrorCode.SUCCESS : ErrorCode.ERROR_CMD_FAIL;
                    }

                case CommandType.CHECK_NEW_HIGH_SPEED_COMMUNICATION_SUPPORT:
                    {
                        byte[] reply = transact(GetServoQuery_R_Packet(station, QUERY_HSC_VERSION, 0), 9, h => 9, out exceptionCode);
                        // A refusal counts as no support, so the error state is cleared.
                        if (exceptionCode != 0)
                        {
                            clearError();
                        }
                        return reply != null && (reply[6] & 0x01) != 0;
                    }

                case CommandType.GET_HSC_SCALE:
                    {
                        // The arguments are the signal numbers; the reply carries one 16-bit scale
                        // each from byte 4, so its length is 6 + 2n.
                        byte[] reply = transact(GetHighSpeedReadPacket(station, HSC_SCALE, args), 6 + 2 * args.Length);
                        if (reply == null)
                        {
                            return null;
                        }
                        List<ushort> scales = new List<ushort>();
                        for (int i = 0; i < args.Length; i++)
                        {
                            scales.Add((ushort)(reply[4 + 2 * i] << 8 | reply[5 + 2 * i]));
                        }
                        return scales;
                    }

                case CommandType.SET_CONNECTION_INFO:
                    {
                        HscBaudRate baudRate = (HscBaudRate)Convert.ToInt16(args[0]);
                        if (!writeHscConnection(baudRate, (HscUpdateRate)Convert.ToInt16(args[1])))
                        {
                            return false;
                        }
                        // Reset so the first V2 poll after the link change waits a full interval.
                        _lastHscPoll = DateTime.Now;
                        if (baudRate != HscBaudRate.Baud_Default)
                        {
                            // The drive gets the command at the old rate, and only then does the
                            // port switch: Baud_450k gives 450000, any other non-default code
                            // 625000.
                            SPort.BaudRate = baudRate == HscBaudRate.Baud_450k ? 450000 : 625000;
                        }
                        return true;
                    }

                case CommandType.RESET_CONNECTION_INFO:
                    {
                        // Sent at whatever rate the port has now, before that rate is restored.
                        bool isReset = writeHscConnection(HscBaudRate.Baud_Default, HscUpdateRate.Update_Off);
                        int baudRate = Convert.ToInt32(args[0]), bufferSize = Convert.ToInt32(args[1]);
                        // Held so no transaction runs while the rate changes.
                        lock (_ioLock)
                        {
                            if (baudRate > 0 && SPort.BaudRate != baudRate)
                            {
                                SPort.BaudRate = baudRate;
                            }
                            // The buffer size can only change while the port is closed.
                            if (bufferSize > 0 && !SPort.IsOpen)
                            {
                                // On an open port the requested size is ignored without an error.
                                SPort.ReadBufferSize = bufferSize;
                            }
                        }
                        return isReset;
                    }

                case CommandType.GET_HSC_DATA:
                    {
                        object[] signals = (object[])args[0];
                        // Stores the interval that the command-carrying polls below reuse.
                        _hscInterval = Convert.ToInt16(args[1]);
                        waitHscInterval();
                        return getHscData(GetHighSpeedReadPacket(station, HSC_DATA16, signals), signals.Length);
                    }

                case CommandType.GET_HSC_DATA_WITH_READ_COMMAND:
                case CommandType.GET_HSC_DATA_WITH_WRITE_COMMAND:
                    {
                        object[] signals = (object[])args[0];
                        bool isRead = command == CommandType.GET_HSC_DATA_WITH_READ_COMMAND;
                        // Args are (signals, address, value for a write); the command covers two
                        // registers, one 32-bit value.
                        int[] data = isRead ? null : new int[] { Convert.ToInt32(args[2]) };
                        waitHscInterval();
                        return getHscData(GetHighSpeedReadWithRWParameterPacket(station, isRead ? HSC_READ : HSC_WRITE, signals, Convert.ToInt16(args[1]), 2, data), signals.Length);
                    }

                case CommandType.GET_HSC_DATA_WITH_READ_UNIQUE_COMMAND:
                case CommandType.GET_HSC_DATA_WITH_WRITE_UNIQUE_COMMAND:
                    {
                        object[] signals = (object[])args[0];
                        bool isRead = command == CommandType.GET_HSC_DATA_WITH_READ_UNIQUE_COMMAND;
                        // Args are (signals, sub-code, start word, words for a write); each ushort
                        // is sent with the same bits as a short.
                        short[] data = isRead ? null : Array.ConvertAll((ushort[])args[3], w => unchecked((short)w));
                        waitHscInterval();
                        return getHscData(GetHighSpeedReadWithRWUniqueParameterPacket(station, isRead ? HSC_UNIQUE_READ : HSC_UNIQUE_WRITE, signals,
                            Convert.ToByte(args[1]), Convert.ToByte(args[2]), data), signals.Length);
                    }

                case CommandType.SET_HIGH_SPEED_START:
                case CommandType.SET_HIGH_SPEED_STOP:
                    {
                        bool isStart = command == CommandType.SET_HIGH_SPEED_START;
                        byte[] request = isStart ? GetServoHighSpeed_W_Packet(station, Convert.ToByte(args[0]), Convert.ToByte(args[1]), Convert.ToByte(args[2]))
                                                 : GetServoHighSpeed_W_Packet(station);
                        // While streaming, transact would refuse, so the stop packet is written
                        // directly and its acknowledgement arrives through the stream reader.
                        if (!isStart && _streaming)
                        {
                            // The stream owns the reply path: its reader takes the acknowledgement.
                            lock (_ioLock)
                            {
                                SPort.Write(request, 0, request.Length);
                            }
                            // _streaming stays set until the reader calls HighSpeedReadStop.
                            return true;
                        }
                        // The drive acknowledges with an echo, then streams 8-byte frames until the
                        // duration in 0x2020 has passed.
                        if (transact(request, request.Length) == null)
                        {
                            return false;
                        }
                        // Set only after the acknowledgement, so a refused start never blocks
                        // later transactions.
                        _streaming = isStart;
                        return true;
                    }

                case CommandType.GET_HIGH_SPEED_SCALE:
                    {
                        // Reply: id 12 56, three 16-bit scales, CRC.
                        byte[] reply = transact(GetServoHighSpeed_R_Packet(station, Convert.ToByte(args[0]), Convert.ToByte(args[1]), Convert.ToByte(args[2])), 11);
                        // Byte 2 must be 0x56, as the reply format above gives it.
                        if (reply == null || reply[2] != 0x56)
                        {
                            return null;
                        }
                        return new List<short> { (short)(reply[3] << 8 | reply[4]), (short)(reply[5] << 8 | reply[6]), (short)(reply[7] << 8 | reply[8]) };
                    }

                case CommandType.SET_MOTION_VALUE:
                    {
                        // Args are the area type then the words; with only the type, data is empty
                        // and writeUnique returns ERROR_ARGUMENT_FAIL.
                        ushort[] data = new ushort[args.Length - 1];
                        for (int i = 1; i < args.Length; i++)
                        {
                            data[i - 1] = toWord(args[i]);
                        }
                        return writeUnique((UniqueCommandType)args[0], data);
                    }

                case CommandType.SET_MOTION_VALUE2:
                    return writeUnique((UniqueCommandType)args[0], (ushort[])args[1]);

                case CommandType.CHECK_MOTION_STATE:
                    {
                        ushort[] words = readUnique(UniqueCommandType.POSITION, 1);
                        if (words == null)
                        {
                            return false;
                        }
                        // Bit 0x80 of the first POSITION word marks the motion as complete; the
                        // command's own result only says whether the read worked.
                        GlobalValues.MotionIsCompleted = (words[0] & 0x80) == 0x80;
                        return true;
                    }

                case CommandType.GET_AUTO_TUNING_DATA:
                    {
                        ushort[] w = readUnique(UniqueCommandType.AUTO_TUNING, 11);
                        if (w == null)
                        {
                            return null;
                        }
                        // Flag word: 0x01 started, 0x02 estimating, 0x04 completed, 0x08 distance
                        // error, 0x40 low rigidity; then the results in field order.
                        return new OneTouchTuningParameters
                        {
                            isStart = (w[0] & 0x01) != 0,
                            isEstimating = (w[0] & 0x02) != 0,
                            isCompleted = (w[0] & 0x04) != 0,
                            isDistanceError = (w[0] & 0x08) != 0,
                            isLowRigidity = (w[0] & 0x40) != 0,
                            RatioOfLoadInertia = w[1],
                            ResponseLevel = w[2],
                            ResonanceFrequency = w[3],
                            ResonanceDepth = w[4],
                            ResonanceWidth = w[5],
                            ResonanceFrequency2 = w[6],
                            ResonanceDepth2 = w[7],
                            ResonanceWidth2 = w[8],
                            VibrationFrequency = w[9],
                            VibrationSuppressionGain = w[10],
                        };
                    }

                case CommandType.GET_UNIQUE_COMMAND_FLAG:
                    {
                        ushort[] words = readUnique(Convert.ToByte(args[0]), Convert.ToByte(args[1]), 1, out exceptionCode);
                        // Args are (sub-code, start word); failure returns 0, like a clear flag.
                        return words != null ? words[0] : (ushort)0;
                    }

                case CommandType.GET_POSITION_DATA:
                    // Returns the nine POSITION words, or null.
                    return readUnique(UniqueCommandType.POSITION, 9);

                case CommandType.SET_ECAM_VALUE:
                    {
                        eCam_CMD eCamCommand = (eCam_CMD)args[0];
                        // Only the packet is built here; nothing goes to the drive until
                        // GET_ECAM_VALUE sends it.
                        if (eCamCommand == eCam_CMD.GET_PNTINFO || eCamCommand == eCam_CMD.GET_ECAMINFO)
                        {
                            return GetEComINFO_Packet(station);
                        }
                        return GetEComPnt_Packet(station, Convert.ToUInt16(args[1]), Convert.ToUInt16(args[2]));
                    }

                case CommandType.SET_ECAM_WRITE:
                    {
                        // The point-info write takes args[1] and args[3]; any other write takes
                        // args[1], args[2] and the bytes in args[4].
                        if ((eCam_CMD)args[0] == eCam_CMD.WRITE_PNTINFO)
                        {
                            return WriteComINFO_Packet(station, Convert.ToUInt16(args[1]), Convert.ToByte(args[3]));
                        }
                        return WriteEComPnt_Packet(station, Convert.ToUInt16(args[1]), Convert.ToUInt16(args[2]), (byte[])args[4]);
                    }

                case CommandType.GET_ECAM_VALUE:
                    {
                        byte[] request = (byte[])args[2];
                        // args[1] is the caller's full reply length, read in one piece.
                        byte[] reply = transact(request, Convert.ToInt32(args[1]));
                        if (reply == null)
                        {
                            return null;
                        }
                        // A read gives its data without the header (6 bytes for 0x66, 3 for 0x03)
                        // and the CRC; a write gives the whole acknowledgement.
                        int header = request[1] == 0x66 && request[2] == 0x03 ? 6 : (request[1] == 0x03 ? 3 : 0);
                        if (header == 0)
                        {
                            return reply;
                        }
                        byte[] data = new byte[reply.Length - header - 2];
                        Array.Copy(reply, header, data, 0, data.Length);
                        return data;
                    }
            }
            // Every CommandType member has a case, so only a value cast from outside the enum
            // reaches here.
            throw new ArgumentException("Unknown command " + command);
        }
    }
}
