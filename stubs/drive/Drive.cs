// Stand-in for the servo drive (an ISA-7X class drive, station 1 by default; the control command
// "model" makes it an ISA-7 or ISA-8E instead), which is not to be had here. It answers the program's serial protocol on the drive end of a socat pseudo-terminal pair
// (start-drive.sh), computing every reply from the request and its own state: a sparse 16-bit
// register map, the alarm dwords, live monitor values and digital outputs (PD-31 from the DO functions, or
// forced while PD-44 = 6), the unique-command areas (JOG, POSITION,
// TIMEOUT, FRA, AUTO_TUNING, MACHINE_ANALYSIS, ECAM, MODEL_CODE), the eCAM curves in "EEPROM" at
// 0xA000 (Y) and 0xA800 (X), a motion model, and the V1 stream / V2 and V3 high-speed data from
// simple signal generators. Wire format: ServoCommunication.cs and ../shared/notes/protocol.md.
//
// Usage: mono Drive.exe <drive-pty> <control-file> [station]
// Run-time commands are lines appended to the control file (polled every 10 ms; the number of
// lines taken so far is written to <control-file>.done):
//   alarm <id 1..63> on|off    raise / clear an alarm bit
//   di <value>                 set the input pins (DI status, PD-32)
//   crc | silent | except <n>  the next request gets a reply with a bad CRC / no reply / exception n
//   power off|on               switched off (no replies at all) / on again
//   model 7|7X|8E              acts as that model from the next request: ISA-7 (no product-code
//                              command, PP-77 model 1, no new high-speed link, 10 kHz), ISA-7X (the
//                              default, 8 kHz) or ISA-8E (model 3, 16 kHz, monitor block at 0x9000,
//                              SERVO8E.db addresses, V3 32-bit packages); each keeps its own registers
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Numerics;
using System.Threading;

namespace StandInDrive
{
    class DriveException : Exception
    {
        public readonly byte Code;
        public DriveException(byte code) { Code = code; }
    }

    class Drive
    {
        const int PulsesPerRev = 10000, PP77 = 0x0C9A, PP78 = 0x0C9C;
        const int X_CURVE = 0xA800;
        // The model's register conventions (SetModel), named by the ISA-7X parameters; on the ISA-8E
        // PD30 is PA.200, PB03/PB04 the fixed 0x6808/0x680A, PD31/PD32 PD.103/PD.102, PA00 PA.000,
        // PD44 PA.016, PC01/PC10 PC.000/PC.100.
        int MonitorBase, SamplingRate, PD30, PB03, PB04, PD31, PA00, PD32, PD44, PC01, PC10, numDI, numDO;
        string model;
        int productCode, functionMask;
        readonly Dictionary<string, Dictionary<int, ushort>> maps = new Dictionary<string, Dictionary<int, ushort>>();

        readonly byte station;
        readonly object sync = new object();
        readonly Stopwatch clock = Stopwatch.StartNew();
        Dictionary<int, ushort> registers;
        // Unique-command areas by sub-code: JOG, POSITION, TIMEOUT, FRA, AUTO_TUNING, MACHINE_ANALYSIS, ECAM, MODEL_CODE.
        readonly ushort[][] unique = { new ushort[1], new ushort[9], new ushort[8], new ushort[7], new ushort[11], new ushort[5], new ushort[3], new ushort[4] };
        ulong alarms;
        string fault;
        bool off;
        public Action<byte[]> Send;

        // Motion model (pulses, rpm, ms).
        double cmdSpeed, fbSpeed, cmdPos, fbPos, torque, load;
        int legDir, legsLeft; double legTarget, legSpeed, settleStart = -1, dwellUntil = -1;
        bool paused;
        double tuneStart = -1, fraStart, maStart = -1, eCamStart = -1;

        // High-speed link: V2/V3 sample clock and the V1 stream.
        double hscRate, hscLast;
        int streamId;

        public Drive(byte station)
        {
            this.station = station;
            SetModel("7X");
        }

        /// <summary>Acts as the model: its addresses, rates and product words, and its own registers
        /// (seeded when first chosen, kept while another model is acted).</summary>
        void SetModel(string name)
        {
            bool e8 = name == "8E";
            model = name;
            MonitorBase = e8 ? 0x9000 : 0x2000;
            SamplingRate = name == "7" ? 10000 : e8 ? 16000 : 8000;
            PD30 = e8 ? 0x0190 : 0x033C; PB03 = e8 ? 0x6808 : 0x0106; PB04 = e8 ? 0x680A : 0x0108; PA00 = 0x0000;
            PD31 = e8 ? 0x18CE : 0x033E; PD32 = e8 ? 0x18CC : 0x0340; PD44 = e8 ? 0x0020 : 0x0358;
            PC01 = e8 ? 0x1000 : 0x0202; PC10 = e8 ? 0x10C8 : 0x0214; numDI = e8 ? 6 : 9; numDO = e8 ? 3 : 6;
            // Model nibble (1 ISA-7, 2 ISA-7X, 3 ISA-8E), motor 1, 20/17/23 bit, 400 W, single/three phase.
            productCode = name == "7" ? 0x11221000 : e8 ? 0x31321000 : 0x21121000;
            functionMask = e8 ? 0x00000000 : 0x00000006;  // MSC and ECAM on the ISA-7 and 7X, neither on the ISA-8E
            hscRate = 0;
            if (maps.TryGetValue(name, out registers)) return;
            maps[name] = registers = new Dictionary<int, ushort>();
            if (!e8)
            {
                Set32(PP77, productCode);
                Set32(PP78, functionMask);
                Set32(0x0C84, 1);     // PP-66 MSC supported
            }
            Set32(e8 ? 0x1992 : 0x030C, 1);  // PD-06 / PD.201 software DI
            Set32(PD44, 6);           // PD-44 / PA.016 software DO
            Set32(PD30, 300);         // JOG speed (rpm)
            Set32(PB03, 200); Set32(PB04, 200);
            for (int i = 0; i < numDI; i++) Set32(PC01 + 2 * i, 0x100 + i + 1);  // PC-01..09 / PC.000..005 DI functions
            for (int i = 0; i < numDO; i++) Set32(PC10 + 2 * i, 0x100 + i + 1);  // PC-10..15 / PC.100..102 DO functions
        }

        double Now => clock.Elapsed.TotalMilliseconds;
        void Set32(int a, int v) { registers[a] = (ushort)v; registers[a + 1] = (ushort)(v >> 16); }
        int Get32(int a) => Reg(a) | Reg(a + 1) << 16;

        ushort Reg(int a)
        {
            int off = a - MonitorBase;
            if (off >= 0 && off < 0x18) { int v = Monitor(off & ~1); return (ushort)((off & 1) == 0 ? v : v >> 16); }
            // DO status: the outputs' own state, or the forced value written while PD-44 = 6 (software DO).
            if ((a == PD31 || a == PD31 + 1) && (Get32(PD44) != 6 || !registers.ContainsKey(a))) return (ushort)(a == PD31 ? Outputs() : 0);
            if (registers.TryGetValue(a, out ushort r)) return r;
            if (off >= 0 && off < 0x44) { int v = (int)(100 * Math.Sin(Now / 1000 * 2 * Math.PI / (1 + off / 8.0)) + off); return (ushort)((off & 1) == 0 ? v : v >> 16); }
            return 0;
        }

        /// <summary>DO status bits from the DO functions PC-10..PC-15 (low byte function, bit 8 logic):
        /// bit i = the function of DO i+1 is on, inverted when its logic bit is set, as GetDigitalIOInfo
        /// reads it. Functions: 1 servo ready, 2 servo on, 3 zero speed, 5 position reached, 7 alarm.</summary>
        int Outputs()
        {
            int bits = 0;
            for (int i = 0; i < numDO; i++)
            {
                int w = Get32(PC10 + 2 * i), f = w & 0xFF;
                bool on = f == 1 ? alarms == 0 : f == 2 ? InputOn(1) : f == 3 ? Math.Abs(fbSpeed) < 10
                    : f == 5 ? legDir == 0 && Math.Abs(cmdPos - fbPos) <= 1 : f == 7 && alarms != 0;
                if (on != ((w & 0x100) != 0)) bits |= 1 << i;
            }
            return bits;
        }

        /// <summary>Whether a DI pin (PC-01..PC-09) with this function is on in PD-32: logic (bits 8-11)
        /// 0 or 1 = on when the status bit equals it, higher = on when the bit is set.</summary>
        bool InputOn(int function)
        {
            int status = Get32(PD32);
            for (int i = 0; i < numDI; i++)
            {
                int w = Get32(PC01 + 2 * i), logic = w >> 8 & 0xF, bit = status >> i & 1;
                if ((w & 0xFF) == function && (logic <= 1 ? bit == logic : bit == 1)) return true;
            }
            return false;
        }

        int Monitor(int off)
        {
            switch (off)
            {
                case 0x00: return (int)(alarms >> 32);
                case 0x02: return (int)alarms;
                case 0x04: return (int)Math.Round(fbSpeed);
                case 0x06: return (int)Math.Round(cmdSpeed);
                case 0x08: return (int)Math.Round(fbPos);
                case 0x0A: return (int)Math.Round(cmdPos);
                case 0x0C: return (int)Math.Round(cmdPos - fbPos);
                case 0x0E: return (int)Math.Round(torque);
                case 0x10: return (int)Math.Round(DcBus(Now));
                case 0x12: return (int)Math.Round(load);
                case 0x14: return 0;
                default: return (int)Math.Round(35 + load / 5);
            }
        }

        /// <summary>DC bus voltage at time t (ms): 310 V with a 100 Hz ripple.</summary>
        static double DcBus(double t) => 310 + 2 * Math.Sin(t / 1000 * 2 * Math.PI * 100);

        #region Control and faults

        public void Control(string line)
        {
            string[] w = line.Trim().Split(' ');
            lock (sync)
            {
                if (w[0] == "alarm" && w.Length == 3)
                {
                    ulong bit = 1UL << int.Parse(w[1]);
                    alarms = w[2] == "on" ? alarms | bit : alarms & ~bit;
                }
                else if (w[0] == "di" && w.Length == 2) Set32(PD32, int.Parse(w[1]));
                else if (w[0] == "crc" || w[0] == "silent" || w[0] == "except") fault = line.Trim();
                else if (w[0] == "power" && w.Length == 2) off = w[1] == "off";
                else if (w[0] == "model" && w.Length == 2 && (w[1] == "7" || w[1] == "7X" || w[1] == "8E")) SetModel(w[1]);
                else Console.WriteLine("control: unknown command '" + line + "'");
            }
        }

        static byte[] Crc(byte[] f)
        {
            int crc = 0xFFFF;
            for (int i = 0; i < f.Length - 2; i++)
            {
                crc ^= f[i];
                for (int j = 0; j < 8; j++) crc = (crc & 1) != 0 ? crc >> 1 ^ 0xA001 : crc >> 1;
            }
            f[f.Length - 2] = (byte)crc; f[f.Length - 1] = (byte)(crc >> 8);
            return f;
        }

        /// <summary>Answers one of each kind of read once at start, so that the first real requests
        /// do not wait for the JIT.</summary>
        public void WarmUp()
        {
            byte[][] reads = { new byte[] { 8, 0, 0, 0x55, 0xAA }, new byte[] { 3, 0x20, 0, 0, 0x44 }, new byte[] { 0x66, 3, 1, 0, 9 },
                               new byte[] { 0x66, 0x12, 1, 0x20, 0 }, new byte[] { 0x66, 0, 0, 1, 0, 0 }, new byte[] { 0x66, 0xA0, 1, 6 } };
            foreach (byte[] r in reads) Handle(Reply(r));
        }

        public static bool CrcOk(byte[] f)
        {
            byte[] c = Crc((byte[])f.Clone());
            return c[f.Length - 2] == f[f.Length - 2] && c[f.Length - 1] == f[f.Length - 1];
        }

        byte[] Reply(params byte[] body)
        {
            byte[] f = new byte[body.Length + 3];
            f[0] = station; body.CopyTo(f, 1);
            return Crc(f);
        }

        #endregion

        /// <summary>Answers one request (CRC already checked); null = no answer.</summary>
        public byte[] Handle(byte[] f)
        {
            // Like the real drive, it also answers 0x7F, the address every drive answers on the PC
            // link whatever its station (the program's default, and the only one of the "8" model).
            if (f[0] != station && f[0] != 0x7F) return null;
            lock (sync)
            {
                if (off) return null;
                string injected = fault; fault = null;
                if (injected == "silent") return null;
                byte[] reply;
                try
                {
                    if (injected != null && injected.StartsWith("except")) throw new DriveException(byte.Parse(injected.Substring(7)));
                    reply = Dispatch(f);
                }
                catch (DriveException e) { reply = Reply((byte)(f[1] | 0x80), e.Code); }
                reply[0] = f[0]; Crc(reply);
                if (injected == "crc") reply[reply.Length - 1] ^= 0x5A;
                return reply;
            }
        }

        byte[] Dispatch(byte[] f)
        {
            int a = f[2] << 8 | f[3], n = f[4] << 8 | f[5];
            switch (f[1])
            {
                case 0x08:
                    if (a != 0 || n != 0x55AA) throw new DriveException(3);
                    return (byte[])f.Clone();
                case 0x03:
                    {
                        if (n < 1 || n > 125) throw new DriveException(3);
                        byte[] body = new byte[2 + 2 * n];
                        body[0] = 0x03; body[1] = (byte)(2 * n);
                        for (int i = 0; i < n; i++) { ushort r = Reg(a + i); body[2 + 2 * i] = (byte)(r >> 8); body[3 + 2 * i] = (byte)r; }
                        return Reply(body);
                    }
                case 0x10:
                    if (n < 1 || f[6] != 2 * n) throw new DriveException(3);
                    // PA-00 (control mode) has three modes, 0 position, 1 speed, 2 torque: others are refused.
                    if (a == PA00 && n == 2 && (uint)(f[7] << 8 | f[8] | f[9] << 24 | f[10] << 16) > 2) throw new DriveException(3);
                    for (int i = 0; i < n; i++) registers[a + i] = (ushort)(f[7 + 2 * i] << 8 | f[8 + 2 * i]);
                    if (a <= PD44 && PD44 < a + n) { registers.Remove(PD31); registers.Remove(PD31 + 1); }  // forcing starts afresh
                    return Reply(0x10, f[2], f[3], f[4], f[5]);
                case 0x12:
                    if (f[2] == 0x56)
                    {
                        byte[] body = { 0x12, 0x56, 0, 0, 0, 0, 0, 0 };
                        for (int i = 0; i < 3; i++) body[3 + 2 * i] = (byte)Scale(f[3 + i]);
                        return Reply(body);
                    }
                    if (f[2] != 0x34) throw new DriveException(1);
                    StartStream(f[3], f[4], f[5]);
                    return (byte[])f.Clone();
                case 0x66:
                    return Extended(f);
            }
            throw new DriveException(1);
        }

        byte[] Extended(byte[] f)
        {
            switch (f[2])
            {
                case 0x03:
                case 0x06:
                    {
                        ushort[] words = f[2] == 0x03 ? null : new ushort[f[5]];
                        for (int i = 0; words != null && i < words.Length; i++) words[i] = (ushort)(f[6 + 2 * i] << 8 | f[7 + 2 * i]);
                        words = UniqueAccess(f[3], f[4], f[5], words);
                        if (words == null) return Reply(0x66, 0x06, f[3], f[4], f[5]);
                        byte[] body = new byte[5 + 2 * words.Length];
                        body[0] = 0x66; body[1] = 0x03; body[2] = f[3]; body[3] = f[4]; body[4] = f[5];
                        for (int i = 0; i < words.Length; i++) { body[5 + 2 * i] = (byte)(words[i] >> 8); body[6 + 2 * i] = (byte)words[i]; }
                        return Reply(body);
                    }
                case 0x00:  // query: type 1 = high-speed link version, bit 0 = the new (V2/V3) link, not on the ISA-7
                    if ((f[3] << 8 | f[4]) != 1) throw new DriveException(2);
                    return Reply(0x66, 0x00, f[3], f[4], 0x00, (byte)(model == "7" ? 0 : 1));
                case 0x12:  // several 32-bit values at once
                    {
                        byte[] body = new byte[3 + 4 * f[3]];
                        body[0] = 0x66; body[1] = 0x12; body[2] = f[3];
                        for (int i = 0; i < f[3]; i++)
                        {
                            int addr = f[4 + 2 * i] << 8 | f[5 + 2 * i];
                            ushort lo = Reg(addr), hi = Reg(addr + 1);
                            body[3 + 4 * i] = (byte)(lo >> 8); body[4 + 4 * i] = (byte)lo; body[5 + 4 * i] = (byte)(hi >> 8); body[6 + 4 * i] = (byte)hi;
                        }
                        return Reply(body);
                    }
                case 0xA1:  // scales of the signals asked
                    {
                        byte[] body = new byte[3 + 2 * f[3]];
                        body[0] = 0x66; body[1] = 0xA1; body[2] = f[3];
                        for (int i = 0; i < f[3]; i++) body[4 + 2 * i] = (byte)Scale(f[4 + i]);
                        return Reply(body);
                    }
                case 0xC0:  // link setting (none on the ISA-7): address = baud code, data = update rate (0 off, 1 half, 2 full, 3 double)
                    {
                        if (model == "7") throw new DriveException(1);
                        int rate = f[6];
                        hscRate = rate == 0 ? 0 : SamplingRate * (rate == 1 ? 0.5 : rate == 2 ? 1 : 2);
                        hscLast = Now;
                        return (byte[])f.Clone();
                    }
                case 0xA0: case 0xA2: case 0xA3: case 0xB0: case 0xB3: case 0xB6:
                    if (model == "7") throw new DriveException(1);
                    return HscData(f);
            }
            throw new DriveException(1);
        }

        /// <summary>Reads (data null) or writes a unique-command area; a write returns null.</summary>
        ushort[] UniqueAccess(int sub, int start, int qty, ushort[] data)
        {
            if (sub >= unique.Length || qty == 0 || start + qty > unique[sub].Length) throw new DriveException(2);
            ushort[] area = unique[sub];
            if (data == null)
            {
                if (sub == 4) Tuning();
                if (sub == 6) ECamStatus();
                // The product code command: the ISA-7 has none (the program then reads PP-77).
                if (sub == 7 && model == "7") throw new DriveException(2);
                if (sub == 7) area = new[] { (ushort)(productCode >> 16), (ushort)productCode, (ushort)(functionMask >> 16), (ushort)functionMask };
                ushort[] words = new ushort[qty];
                Array.Copy(area, start, words, 0, qty);
                if (sub == 1 && start == 0) words[0] |= 0x200;  // servo-on supported
                return words;
            }
            if (sub == 7) throw new DriveException(2);
            if (sub == 6 && start == 0 && qty == 2) { area[0] = data[0]; area[2] = 0; area[1] = 0; eCamStart = data[1] != 0 ? Now : -1; return null; }
            Array.Copy(data, 0, area, start, qty);
            switch (sub)
            {
                case 1: Position(); break;
                case 3: fraStart = Now; break;
                case 4: tuneStart = (data[0] & 1) != 0 ? Now : -1; break;
                case 5: if ((data[0] & 0x01) != 0) maStart = Now; else if ((data[0] & 0x08) != 0) maStart = -1; break;
            }
            return null;
        }

        #region Motion model

        public void Tick(double dt)
        {
            lock (sync)
            {
                double t = Now, v = Math.Abs(cmdSpeed), cmdBefore = cmdPos;
                ushort[] pos = unique[1];
                if (legDir != 0 && !paused && dwellUntil < 0 && settleStart < 0)
                {
                    // Trapezoidal leg in pulses: brake when the rest of the way needs it.
                    double vmax = legSpeed, acc = vmax * PulsesPerRev / 60000 / Math.Max(1, (int)pos[4]);
                    double vp = v * PulsesPerRev / 60000, rest = (legTarget - cmdPos) * legDir;
                    vp = rest <= vp * vp / (2 * acc) ? Math.Max(vp - acc * dt, 0.05) : Math.Min(vp + acc * dt, vmax * PulsesPerRev / 60000);
                    double step = Math.Min(vp * dt, rest);
                    cmdPos += legDir * step;
                    cmdSpeed = step >= rest ? 0 : legDir * vp * 60000 / PulsesPerRev;
                    if (step >= rest) settleStart = t;
                }
                else if (legDir == 0)
                {
                    // JOG: 1 enabled, 3 up, 5 down; acceleration from PB-03/PB-04 (ms to 3000 rpm).
                    double target = unique[0][0] == 3 ? Get32(PD30) : unique[0][0] == 5 ? -Get32(PD30) : 0;
                    double rate = 3000.0 / Math.Max(1, Get32(Math.Abs(target) > v ? PB03 : PB04)) * dt;
                    cmdSpeed += Math.Max(-rate, Math.Min(rate, target - cmdSpeed));
                    cmdPos += cmdSpeed * PulsesPerRev / 60000 * dt;
                }
                else cmdSpeed = 0;
                double before = fbPos, oldSpeed = fbSpeed;
                // Feedback follows the command with a 3 ms lag (exact for a command ramp within the tick).
                double slope = (cmdPos - cmdBefore) / dt;
                fbPos = cmdPos - slope * 3 + (before - cmdBefore + slope * 3) * Math.Exp(-dt / 3.0);
                fbSpeed = (fbPos - before) / dt * 60000 / PulsesPerRev;
                torque += ((fbSpeed - oldSpeed) / dt * 6 + Math.Sign(fbSpeed) * 3 - torque) * Math.Min(1, dt / 2);
                load += (Math.Abs(torque) - load) * dt / 5000;
                if (settleStart >= 0 && Math.Abs(cmdPos - fbPos) <= 1)
                {
                    pos[7] = (ushort)Math.Round(t - settleStart);
                    settleStart = -1;
                    if (--legsLeft <= 0) { legDir = 0; pos[0] |= 0x80; }
                    else { dwellUntil = t + pos[6]; if (pos[8] == 0) legDir = -legDir; legTarget = cmdPos + legDir * Distance(); }
                }
                if (dwellUntil >= 0 && t >= dwellUntil) dwellUntil = -1;
            }
        }

        double Distance() => (uint)(unique[1][1] << 16 | unique[1][2]);

        /// <summary>POSITION flag word: 1 En, 2 EGear, 4 Up, 8 Down, 0x10 Pause, 0x20 Stop, 0x40 Fstop.</summary>
        void Position()
        {
            ushort[] pos = unique[1];
            int flag = pos[0];
            paused = (flag & 0x10) != 0;
            if ((flag & 0x60) != 0 || (flag & 1) == 0) { legDir = 0; settleStart = dwellUntil = -1; return; }
            if ((flag & 0x0C) != 0 && legDir == 0)
            {
                legDir = (flag & 0x04) != 0 ? 1 : -1;
                legSpeed = Math.Max(1, (int)pos[3]);
                legsLeft = Math.Max(1, (int)pos[5]);
                legTarget = cmdPos + legDir * Distance();
                pos[0] &= 0xFF7F;
            }
        }

        /// <summary>One-touch tuning: estimates for 1.5 s, then reports what it found in the mechanics.</summary>
        void Tuning()
        {
            ushort[] w = unique[4];
            bool low = (w[0] & 0x40) != 0;
            w[0] &= 0x41;
            if (tuneStart < 0) return;
            if (Now - tuneStart < 1500) { w[0] |= 0x02; return; }
            // With the estimates taken the tuning move ends where it is (its leg completes).
            if ((w[0] & 0x04) == 0 && legDir != 0) { legsLeft = 1; legTarget = cmdPos; }
            w[0] |= 0x04;
            w[1] = 320;                                    // load inertia ratio (%)
            w[2] = (ushort)Math.Max(1, Math.Min(40, Math.Round(ResonanceHz / (low ? 40.0 : 20.0))));
            w[3] = (ushort)ResonanceHz;                    // resonance frequency (Hz)
            w[4] = (ushort)Math.Round(20 * Math.Log10(1 / (2 * ResonanceDamping)));  // depth (dB)
            w[5] = (ushort)Math.Round(2 * ResonanceDamping * ResonanceHz);          // width (Hz)
            w[9] = low ? (ushort)12 : (ushort)0;            // vibration frequency (Hz), low rigidity only
            w[10] = low ? (ushort)50 : (ushort)0;
        }

        /// <summary>ECAM words: 0 point count asked, 1 result (0 busy, 1 taken, 2 refused), 2 points or first bad point.</summary>
        void ECamStatus()
        {
            ushort[] w = unique[6];
            if (eCamStart < 0 || Now - eCamStart < 100) return;
            eCamStart = -1;
            w[1] = 1; w[2] = w[0];
            for (int i = 1; i < w[0]; i++)
                if ((short)Reg(X_CURVE + i) <= (short)Reg(X_CURVE + i - 1)) { w[1] = 2; w[2] = (ushort)(i + 1); break; }
        }

        #endregion

        #region Signals

        const double ResonanceHz = 620, AntiResonanceHz = 400, ResonanceDamping = 0.05;

        /// <summary>Speed loop (command to feedback speed) or mechanics (torque % to speed rpm).</summary>
        static Complex Response(double hz, bool mechanics)
        {
            Complex s = new Complex(0, 2 * Math.PI * Math.Max(hz, 0.01));
            if (!mechanics) { double wn = 2 * Math.PI * 150; return wn * wn / (s * s + 2 * 0.6 * wn * s + wn * wn); }
            double wa = 2 * Math.PI * AntiResonanceHz, wr = 2 * Math.PI * ResonanceHz;
            return 30000 / s * (s * s + 2 * ResonanceDamping * wa * s + wa * wa) / (wa * wa) * (wr * wr) / (s * s + 2 * ResonanceDamping * wr * s + wr * wr);
        }

        static int Scale(int id) => id == 3 ? 10 : 1;

        /// <summary>Signal id at time t (ms): 1/2 speed feedback/command (FRA command/feedback while FRA runs),
        /// 3 torque, 4/5 position error and DC bus (torque and speed while machine analysis runs), 25-28 FRA
        /// and machine-analysis pairs of the V3 link.</summary>
        double Signal(int id, double t)
        {
            ushort[] fra = unique[3], ma = unique[5];
            bool fraOn = fra[0] == 1 || fra[0] == 3, maOn = maStart >= 0 && t - maStart <= ma[1];
            switch (id)
            {
                case 1: case 2: case 25: case 26:
                    {
                        if (!fraOn) return id == 1 ? fbSpeed : id == 2 ? cmdSpeed : 0;
                        bool current = fra[0] == 3;
                        double hz = (fra[1] << 16 | fra[2]) / 1000.0, off = (short)fra[current ? 5 : 3], amp = (short)fra[current ? 6 : 4];
                        double phase = 2 * Math.PI * hz * (t - fraStart) / 1000;
                        if (id == 1 || id == 25) return off + amp * Math.Sin(phase);
                        Complex g = Response(hz, current);
                        return off * Response(0.01, current).Magnitude + amp * g.Magnitude * Math.Sin(phase + g.Phase);
                    }
                case 4: case 5: case 27: case 28:
                    {
                        // After the sweep (until the stop) the torque command and so the response are 0.
                        if (!maOn) return maStart < 0 && id == 4 ? cmdPos - fbPos : maStart < 0 && id == 5 ? DcBus(t) : 0;
                        // Linear sweep from the start to the end frequency over the duration (ms).
                        double T = Math.Max(1, (int)ma[1]) / 1000.0, x = (t - maStart) / 1000, f0 = ma[3], f1 = ma[4];
                        double phase = 2 * Math.PI * (f0 * x + (f1 - f0) * x * x / (2 * T)), amp = ma[2];
                        if (id == 4 || id == 27) return amp * Math.Sin(phase);
                        Complex h = Response(f0 + (f1 - f0) * x / T, true);
                        return amp * h.Magnitude * Math.Sin(phase + h.Phase);
                    }
                case 3: return torque;
            }
            return 0;
        }

        int Raw(int id, double t) => (int)Math.Round(Signal(id, t) * Scale(id));

        /// <summary>One poll of the V2/V3 sample buffer: id 66 sub status frames(2) width cmdStatus
        /// cmdLength, samples (big-endian), command bytes, CRC.</summary>
        byte[] HscData(byte[] f)
        {
            int k = f[3], width = f[2] == 0xA2 ? 4 : 2, status = 0, cmdStatus = 0;
            double now = Now;
            int frames = hscRate == 0 ? 0 : (int)((now - hscLast) * hscRate / 1000);
            if (frames > 4096) { status = 6; frames = 0; hscLast = now; }
            var cmd = new List<byte>();
            int c = 4 + k;
            try
            {
                if (f[2] == 0xA3 || f[2] == 0xB0)
                {
                    int addr = f[c] << 8 | f[c + 1];
                    if (f[2] == 0xB0) for (int i = 0; i < f[c + 3]; i++) registers[addr + i] = (ushort)(f[c + 5 + 2 * i] << 8 | f[c + 6 + 2 * i]);
                    else for (int i = 0; i < f[c + 3]; i++) { ushort r = Reg(addr + i); cmd.Add((byte)(r >> 8)); cmd.Add((byte)r); }
                }
                else if (f[2] == 0xB3 || f[2] == 0xB6)
                {
                    ushort[] data = f[2] == 0xB3 ? null : new ushort[f[c + 2]];
                    for (int i = 0; data != null && i < data.Length; i++) data[i] = (ushort)(f[c + 3 + 2 * i] << 8 | f[c + 4 + 2 * i]);
                    ushort[] words = UniqueAccess(f[c], f[c + 1], f[c + 2], data);
                    if (words != null) foreach (ushort w in words) { cmd.Add((byte)(w >> 8)); cmd.Add((byte)w); }
                }
            }
            catch (DriveException) { cmdStatus = f[2] == 0xA3 || f[2] == 0xB3 ? 5 : 4; cmd.Clear(); }
            byte[] body = new byte[8 + frames * k * width + cmd.Count];
            body[0] = 0x66; body[1] = f[2]; body[2] = (byte)status; body[3] = (byte)(frames >> 8); body[4] = (byte)frames;
            body[5] = (byte)width; body[6] = (byte)cmdStatus; body[7] = (byte)cmd.Count;
            int p = 8;
            for (int fr = 0; fr < frames; fr++, hscLast += 1000 / hscRate)
                for (int i = 0; i < k; i++)
                {
                    int v = Raw(f[4 + i], hscLast);
                    if (width == 4) { body[p++] = (byte)(v >> 24); body[p++] = (byte)(v >> 16); }
                    else v = Math.Max(short.MinValue, Math.Min(short.MaxValue, v));
                    body[p++] = (byte)(v >> 8); body[p++] = (byte)v;
                }
            cmd.CopyTo(body, p);
            return Reply(body);
        }

        /// <summary>V1: after the acknowledgement, 8-byte frames (55 AA, three int16) at the sampling
        /// rate for the duration in 0x2020 (ms); 1F 1F 1F stops.</summary>
        void StartStream(byte s0, byte s1, byte s2)
        {
            int id = ++streamId;  // a newer start or a stop ends the running stream
            if (s0 == 0x1F && s1 == 0x1F && s2 == 0x1F) return;
            double start = Now + 2, duration = Get32(0x2020);
            byte[] ids = { s0, s1, s2 };
            new Thread(() =>
            {
                for (long sent = 0; ;)
                {
                    Thread.Sleep(5);
                    byte[] chunk;
                    lock (sync)
                    {
                        if (id != streamId) break;
                        double now = Math.Min(Now, start + duration);
                        long due = (long)((now - start) * SamplingRate / 1000);
                        if (due <= sent && now >= start + duration) break;
                        chunk = new byte[Math.Max(0, due - sent) * 8];
                        for (int p = 0; sent < due; sent++)
                        {
                            chunk[p++] = 0x55; chunk[p++] = 0xAA;
                            foreach (byte id in ids)
                            {
                                int v = id == 0x1F ? 0 : Math.Max(short.MinValue, Math.Min(short.MaxValue, Raw(id, start + sent * 1000.0 / SamplingRate)));
                                chunk[p++] = (byte)(v >> 8); chunk[p++] = (byte)v;
                            }
                        }
                    }
                    if (chunk.Length > 0) Send(chunk);
                }
            }) { IsBackground = true }.Start();
        }

        #endregion
    }

    static class Program
    {
        /// <summary>Request length from its first bytes: -1 = need more, 0 = not a request.</summary>
        static int FrameLength(byte[] b, int n)
        {
            if (n < 4) return -1;
            int k = b[3];
            switch (b[1])
            {
                case 0x03: case 0x08: case 0x12: return 8;
                case 0x10: return n < 7 ? -1 : 9 + b[6];
                case 0x66:
                    switch (b[2])
                    {
                        case 0x03: return 8;
                        case 0x06: return n < 6 ? -1 : 8 + 2 * b[5];
                        case 0x00: case 0xC0: return 9;
                        case 0x12: return 6 + 2 * k;
                        case 0xA0: case 0xA1: case 0xA2: return 6 + k;
                        case 0xA3: return 10 + k;
                        case 0xB0: return n < 8 + k ? -1 : 11 + k + 2 * b[7 + k];
                        case 0xB3: return 9 + k;
                        case 0xB6: return n < 7 + k ? -1 : 9 + k + 2 * b[6 + k];
                    }
                    break;
            }
            return 0;
        }

        static int Main(string[] args)
        {
            if (args.Length < 2) { Console.Error.WriteLine("usage: Drive.exe <drive-pty> <control-file> [station]"); return 2; }
            var drive = new Drive(args.Length > 2 ? byte.Parse(args[2]) : (byte)1);
            var input = new FileStream(args[0], FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
            var output = new FileStream(args[0], FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
            var writeLock = new object();
            drive.Send = bytes => { lock (writeLock) { output.Write(bytes, 0, bytes.Length); output.Flush(); } };

            new Thread(() =>
            {
                var sw = Stopwatch.StartNew();
                for (double last = 0; ; Thread.Sleep(1))
                {
                    double now = sw.Elapsed.TotalMilliseconds;
                    if (now > last) drive.Tick(now - last);
                    last = now;
                }
            }) { IsBackground = true }.Start();

            drive.WarmUp();
            string control = args[1];
            File.WriteAllText(control + ".done", "0");
            new Thread(() =>
            {
                long offset = 0; int taken = 0;
                for (; ; Thread.Sleep(10))
                {
                    if (!File.Exists(control) || new FileInfo(control).Length <= offset) continue;
                    string text;
                    using (var s = new FileStream(control, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        s.Seek(offset, SeekOrigin.Begin);
                        text = new StreamReader(s).ReadToEnd();
                    }
                    int end = text.LastIndexOf('\n') + 1;
                    offset += System.Text.Encoding.UTF8.GetByteCount(text.Substring(0, end));
                    foreach (string line in text.Substring(0, end).Split('\n'))
                        if (line.Trim().Length > 0) { drive.Control(line); taken++; }
                    File.WriteAllText(control + ".done", taken.ToString());
                }
            }) { IsBackground = true }.Start();

            Console.WriteLine("stand-in drive on " + args[0]);
            byte[] buf = new byte[8192];
            int have = 0;
            DateTime lastByte = DateTime.Now;
            while (true)
            {
                int r = input.Read(buf, have, buf.Length - have);
                if (r <= 0) { Thread.Sleep(5); continue; }
                // A pause of more than 100 ms ends an unfinished request.
                if (have > 0 && (DateTime.Now - lastByte).TotalMilliseconds > 100) { Array.Copy(buf, have, buf, 0, r); have = 0; }
                have += r;
                lastByte = DateTime.Now;
                while (have > 0)
                {
                    int len = FrameLength(buf, have);
                    if (len < 0 || (len > 0 && len > have && len <= buf.Length)) break;
                    byte[] frame = null;
                    if (len > 0 && len <= have) { frame = new byte[len]; Array.Copy(buf, frame, len); }
                    bool ok = frame != null && Drive.CrcOk(frame);
                    int used = ok ? len : 1;  // resynchronise one byte at a time
                    Array.Copy(buf, used, buf, 0, have - used);
                    have -= used;
                    if (ok)
                    {
                        byte[] reply = drive.Handle(frame);
                        if (reply != null) drive.Send(reply);
                    }
                }
            }
        }
    }
}
