// Stand-in for the power supply device. It listens on TCP and answers the raw Modbus-RTU frames
// (no Modbus-TCP header, address byte 00, CRC included) that the program's SocketClient and
// RS232 send, plus the one SCPI query the program reads an answer for. A serial link is stood in
// for with socat linking a pty to a listener (the stream may then arrive in fragments, so frames
// are cut by the length their function code implies).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace PowerSupplyStandIn
{
    /// <summary>The interface a connection stands for; it decides the remote access code.</summary>
    public enum LinkKind { Lan, Usb }

    public class PowerSupplyStandIn : IDisposable
    {
        // ---- register and coil addresses (decimal) used by the program ----
        public const ushort REG_CLASS = 0x0000;
        public const ushort REG_DEVICE_TYPE = 0x0001;
        public const ushort REG_MANUFACTURER = 0x0015;
        public const ushort REG_NOMINAL_U = 0x0079;
        public const ushort REG_NOMINAL_I = 0x007B;
        public const ushort REG_NOMINAL_P = 0x007D;
        public const ushort REG_NOMINAL_R_MAX = 0x007F;
        public const ushort REG_NOMINAL_R_MIN = 0x0081;
        public const ushort REG_ARTICLE = 0x0083;
        public const ushort REG_SERIAL = 0x0097;
        public const ushort REG_USER_TEXT = 0x00AB;
        public const ushort REG_FW_KE = 0x00BF;
        public const ushort REG_FW_HMI = 0x00D3;
        public const ushort REG_FW_LT = 0x00E7;
        public const int TEXT_REGS = 20;

        public const ushort REG_SET_P_SINK = 498;
        public const ushort REG_SET_I_SINK = 499;
        public const ushort REG_SET_U = 500;
        public const ushort REG_SET_I = 501;
        public const ushort REG_SET_P = 502;
        public const ushort REG_SET_R = 503;
        public const ushort REG_STATUS_HI = 505;            // 0x01F9: status bits 31..16
        public const ushort REG_STATUS_LO = 506;            // status bits 15..0
        public const ushort REG_ACT_U = 507;
        public const ushort REG_ACT_I = 508;
        public const ushort REG_ACT_P = 509;
        public const ushort REG_OVP = 550;
        public const ushort REG_OCP = 553;
        public const ushort REG_OPP = 556;
        public const ushort REG_OCP_SINK = 569;
        public const ushort REG_OPP_SINK = 570;
        public const ushort REG_MS_INIT_STATUS = 655;       // 0x028F: FFFF = master init done
        public const ushort REG_LIMIT_U_MAX = 9000;
        public const ushort REG_LIMIT_I_MAX = 9002;
        public const ushort REG_LIMIT_P_MAX = 9004;
        public const ushort REG_LIMIT_P_MAX_SINK = 9005;
        public const ushort REG_LIMIT_R_MAX = 9006;
        public const ushort REG_LIMIT_R_MAX_SINK = 9007;
        public const ushort REG_LIMIT_I_MAX_SINK = 9008;
        public const ushort REG_ANYBUS_TYPE = 0x2724;
        public const ushort REG_IP = 0x2906;
        public const ushort REG_SUBNET = 0x2908;
        public const ushort REG_GATEWAY = 0x290A;
        public const ushort REG_HOST_NAME = 0x290C;          // 27 regs
        public const ushort REG_DOMAIN_NAME = 0x2927;        // 27 regs
        public const ushort REG_DNS = 0x2942;
        public const ushort REG_CONNECTION_TIMEOUT = 0x2946;
        public const ushort REG_MAC = 0x2947;               // 3 regs
        public const ushort REG_PORT = 0x294C;
        public const ushort REG_ETH_TIMEOUT = 0x294D;

        public const ushort COIL_REMOTE = 402;
        public const ushort COIL_OUTPUT = 405;
        public const ushort COIL_ACK_ALARM = 411;
        public const ushort COIL_MASTER_INIT = 850;
        public const ushort COIL_MS_INIT = 654;             // 0x028E: the settings dialog's master init
        public const ushort COIL_MODBUS_ENABLE = 0x271A;
        public const ushort COIL_SCPI_ENABLE = 0x271B;

        /// <summary>Raw value of 100 % of nominal.</summary>
        public const ushort FULL_SCALE = 0xCCCC;

        // ---- status word bits ----
        public const uint STATUS_ACCESS_MASK = 0x1F;
        public const int ACCESS_FREE = 0;
        public const int ACCESS_USB = 3;
        public const int ACCESS_ETHERNET = 6;
        public const uint STATUS_OUTPUT_ON = 1u << 7;
        public const int STATUS_MODE_SHIFT = 9;             // bits 9-10: 0 CV, 1 CR, 2 CC, 3 CP
        public const int MODE_CV = 0, MODE_CC = 2, MODE_CP = 3;
        public const uint STATUS_SINK = 1u << 12;
        public const uint ALARM_OVP = 1u << 16;
        public const uint ALARM_OCP = 1u << 17;
        public const uint ALARM_OPP = 1u << 18;
        public const uint ALARM_OVD = 1u << 25;
        public const uint ALARM_MASK = 0x1FFF0000;

        private readonly object stateLock = new object();
        private readonly ushort[] registers = new ushort[65536];
        private readonly bool[] coils = new bool[65536];
        private bool outputOn;
        private bool remoteOn;
        private int accessMode = ACCESS_FREE;
        private uint alarms;
        private double loadCurrent;
        private DateTime masterInitDoneAt = DateTime.MinValue;

        private TcpListener lanListener;
        private TcpListener usbListener;
        private readonly List<Thread> threads = new List<Thread>();
        private readonly List<TcpClient> clients = new List<TcpClient>();
        private volatile bool running;
        private int connectionCount;

        public PowerSupplyOptions Options { get; private set; }
        /// <summary>LAN port actually listened on (valid after Start()).</summary>
        public int Port { get; private set; }
        /// <summary>USB-counted port actually listened on, or -1.</summary>
        public int UsbPort { get; private set; }
        /// <summary>Number of connections accepted so far.</summary>
        public int ConnectionCount { get { return connectionCount; } }
        /// <summary>Optional log sink (the console program writes it to stdout with --verbose).</summary>
        public Action<string> Log;

        public PowerSupplyStandIn(PowerSupplyOptions options)
        {
            Options = options ?? new PowerSupplyOptions();
            Port = -1;
            UsbPort = -1;
            loadCurrent = Options.LoadCurrent;
            InitRegisters();
        }

        // ======================= settings into the register map =======================

        private void InitRegisters()
        {
            PowerSupplyOptions o = Options;
            registers[REG_CLASS] = (ushort)o.ClassId;
            WriteText(REG_DEVICE_TYPE, TEXT_REGS, o.DeviceType);
            WriteText(REG_MANUFACTURER, TEXT_REGS, o.Manufacturer);
            WriteFloat(REG_NOMINAL_U, o.NominalVoltage);
            WriteFloat(REG_NOMINAL_I, o.NominalCurrent);
            WriteFloat(REG_NOMINAL_P, o.NominalPower);
            WriteFloat(REG_NOMINAL_R_MAX, o.NominalResistanceMax);
            WriteFloat(REG_NOMINAL_R_MIN, o.NominalResistanceMin);
            WriteText(REG_ARTICLE, TEXT_REGS, o.ArticleNumber);
            WriteText(REG_SERIAL, TEXT_REGS, o.SerialNumber);
            WriteText(REG_USER_TEXT, TEXT_REGS, o.UserText);
            WriteText(REG_FW_KE, TEXT_REGS, o.FirmwareKe);
            WriteText(REG_FW_HMI, TEXT_REGS, o.FirmwareHmi);
            WriteText(REG_FW_LT, TEXT_REGS, o.FirmwareLt);

            // set values: 0 V, full current and power (source and sink), full resistance
            registers[REG_SET_P_SINK] = FULL_SCALE;
            registers[REG_SET_I_SINK] = FULL_SCALE;
            registers[REG_SET_U] = 0;
            registers[REG_SET_I] = FULL_SCALE;
            registers[REG_SET_P] = FULL_SCALE;
            registers[REG_SET_R] = FULL_SCALE;

            // protection thresholds 110 % of nominal
            ushort p110 = (ushort)Math.Round(FULL_SCALE * 1.1);
            registers[REG_OVP] = p110;
            registers[REG_OCP] = p110;
            registers[REG_OPP] = p110;
            registers[REG_OCP_SINK] = p110;
            registers[REG_OPP_SINK] = p110;

            // adjustment limits: U/I/P/R max 100 %, minimums 0
            registers[REG_LIMIT_U_MAX] = FULL_SCALE;
            registers[REG_LIMIT_I_MAX] = FULL_SCALE;
            registers[REG_LIMIT_P_MAX] = FULL_SCALE;
            registers[REG_LIMIT_P_MAX_SINK] = FULL_SCALE;
            registers[REG_LIMIT_R_MAX] = FULL_SCALE;
            registers[REG_LIMIT_R_MAX_SINK] = FULL_SCALE;
            registers[REG_LIMIT_I_MAX_SINK] = FULL_SCALE;

            registers[REG_MS_INIT_STATUS] = 0xFFFF;
            registers[REG_ANYBUS_TYPE] = (ushort)o.AnybusType;

            // Ethernet settings (IP and port are filled from the listener in Start())
            WriteIp(REG_SUBNET, "255.255.255.0");
            WriteIp(REG_GATEWAY, "0.0.0.0");
            WriteIp(REG_DNS, "0.0.0.0");
            WriteText(REG_HOST_NAME, 27, "standin");
            WriteText(REG_DOMAIN_NAME, 27, "local");
            registers[REG_CONNECTION_TIMEOUT] = 5;
            registers[REG_ETH_TIMEOUT] = 5;
            WriteMac(o.Mac);
            WriteIp(REG_IP, o.ListenAddress);
            registers[REG_PORT] = (ushort)Math.Max(0, o.Port);

            coils[COIL_MODBUS_ENABLE] = o.ModbusEnabled;
            coils[COIL_SCPI_ENABLE] = true;
        }

        private void WriteText(ushort reg, int regCount, string text)
        {
            byte[] b = Encoding.ASCII.GetBytes(text ?? "");
            for (int i = 0; i < regCount; i++)
            {
                int k = 2 * i;
                byte hi = k < b.Length ? b[k] : (byte)0;
                byte lo = k + 1 < b.Length ? b[k + 1] : (byte)0;
                registers[(ushort)(reg + i)] = (ushort)((hi << 8) | lo);
            }
            // keep the field zero-terminated even when the text fills it
            if (b.Length >= regCount * 2)
                registers[(ushort)(reg + regCount - 1)] &= 0xFF00;
        }

        private void WriteFloat(ushort reg, float value)
        {
            byte[] b = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian) Array.Reverse(b);
            registers[reg] = (ushort)((b[0] << 8) | b[1]);
            registers[(ushort)(reg + 1)] = (ushort)((b[2] << 8) | b[3]);
        }

        private void WriteIp(ushort reg, string ip)
        {
            IPAddress a;
            byte[] b = IPAddress.TryParse(ip, out a) ? a.GetAddressBytes() : new byte[4];
            if (b.Length != 4) b = new byte[4];
            registers[reg] = (ushort)((b[0] << 8) | b[1]);
            registers[(ushort)(reg + 1)] = (ushort)((b[2] << 8) | b[3]);
        }

        private void WriteMac(string mac)
        {
            byte[] b = new byte[6];
            try
            {
                string[] p = mac.Split('-', ':');
                for (int i = 0; i < 6; i++) b[i] = Convert.ToByte(p[i], 16);
            }
            catch { }
            for (int i = 0; i < 3; i++)
                registers[(ushort)(REG_MAC + i)] = (ushort)((b[2 * i] << 8) | b[2 * i + 1]);
        }

        // ======================= state for tests =======================

        /// <summary>Load/charger current in A (positive = charger into the device, sink).</summary>
        public double LoadCurrent
        {
            get { lock (stateLock) return loadCurrent; }
            set { lock (stateLock) loadCurrent = value; }
        }

        public bool OutputOn
        {
            get { lock (stateLock) return outputOn; }
            set { lock (stateLock) { outputOn = value; coils[COIL_OUTPUT] = value; } }
        }

        public bool RemoteOn { get { lock (stateLock) return remoteOn; } }

        /// <summary>Access code in status bits 0-4 (0 free, 3 USB remote, 6 Ethernet remote).</summary>
        public int AccessMode { get { lock (stateLock) return accessMode; } }

        /// <summary>Latched alarm bits (16-28 of the status word); a test may set them.</summary>
        public uint Alarms
        {
            get { lock (stateLock) return alarms; }
            set { lock (stateLock) alarms = value & ALARM_MASK; }
        }

        public ushort GetRegister(ushort address) { lock (stateLock) return ReadRegister(address); }
        public void SetRegister(ushort address, ushort value) { lock (stateLock) registers[address] = value; }
        public bool GetCoil(ushort address) { lock (stateLock) return ReadCoil(address); }
        public void SetCoil(ushort address, bool value) { lock (stateLock) WriteCoil(address, value ? (ushort)0xFF00 : (ushort)0, LinkKind.Lan); }

        /// <summary>Status word as the program reads it from 0x01F9/0x01FA.</summary>
        public uint StatusWord { get { lock (stateLock) return Compute().Status; } }

        // ======================= the device model =======================

        private struct Snapshot
        {
            public uint Status;
            public double U, I;
            public ushort RawU, RawI, RawP;
        }

        private static ushort ToRaw(double value, double nominal)
        {
            if (nominal <= 0 || value <= 0) return 0;
            double r = Math.Round(value / nominal * FULL_SCALE);
            return r >= 0xFFFF ? (ushort)0xFFFF : (ushort)r;
        }

        private static double FromRaw(ushort raw, double nominal)
        {
            return nominal * raw / FULL_SCALE;
        }

        // caller holds stateLock
        private Snapshot Compute()
        {
            PowerSupplyOptions o = Options;
            Snapshot s = new Snapshot();
            uint status = (uint)accessMode & STATUS_ACCESS_MASK;
            if (outputOn)
            {
                double u = FromRaw(registers[REG_SET_U], o.NominalVoltage);
                bool sink = loadCurrent > 0;
                double want = Math.Abs(loadCurrent);
                double iLimit = FromRaw(registers[sink ? REG_SET_I_SINK : REG_SET_I], o.NominalCurrent);
                double pLimit = FromRaw(registers[sink ? REG_SET_P_SINK : REG_SET_P], o.NominalPower);
                int mode = MODE_CV;
                double i = want;
                if (i > iLimit) { i = iLimit; mode = MODE_CC; }
                if (u > 0 && u * i > pLimit) { i = pLimit / u; mode = MODE_CP; }
                if (i <= 0) sink = false;
                status |= STATUS_OUTPUT_ON;
                status |= (uint)mode << STATUS_MODE_SHIFT;
                if (sink) status |= STATUS_SINK;
                s.U = u;
                s.I = i;
                s.RawU = registers[REG_SET_U];
                s.RawI = ToRaw(i, o.NominalCurrent);
                s.RawP = ToRaw(u * i, o.NominalPower);
            }
            status |= alarms & ALARM_MASK;
            s.Status = status;
            return s;
        }

        // caller holds stateLock: trips the protections (output off, alarm latched)
        private void CheckProtection()
        {
            if (!outputOn) return;
            Snapshot s = Compute();
            bool sink = (s.Status & STATUS_SINK) != 0;
            uint trip = 0;
            if (registers[REG_SET_U] > registers[REG_OVP]) trip |= ALARM_OVP;
            if (s.RawI > registers[sink ? REG_OCP_SINK : REG_OCP]) trip |= ALARM_OCP;
            if (s.RawP > registers[sink ? REG_OPP_SINK : REG_OPP]) trip |= ALARM_OPP;
            if (trip != 0)
            {
                alarms |= trip;
                outputOn = false;
                coils[COIL_OUTPUT] = false;
            }
        }

        // caller holds stateLock
        private ushort ReadRegister(ushort address)
        {
            switch (address)
            {
                case REG_STATUS_HI: CheckProtection(); return (ushort)(Compute().Status >> 16);
                case REG_STATUS_LO: CheckProtection(); return (ushort)(Compute().Status & 0xFFFF);
                case REG_ACT_U: return Compute().RawU;
                case REG_ACT_I: return Compute().RawI;
                case REG_ACT_P: return Compute().RawP;
                case REG_MS_INIT_STATUS:
                    return DateTime.UtcNow >= masterInitDoneAt ? (ushort)0xFFFF : (ushort)0;
                case REG_PORT:
                    return Port > 0 ? (ushort)Port : registers[address];
                default:
                    return registers[address];
            }
        }

        // caller holds stateLock
        private bool ReadCoil(ushort address)
        {
            switch (address)
            {
                case COIL_REMOTE: return remoteOn;
                case COIL_OUTPUT: return outputOn;
                default: return coils[address];
            }
        }

        // caller holds stateLock
        private void WriteCoil(ushort address, ushort value, LinkKind link)
        {
            bool on = value != 0;     // FF00 = on; ENABLE_CONFIG writes 1F35, also kept as on
            switch (address)
            {
                case COIL_REMOTE:
                    remoteOn = on;
                    accessMode = on ? (link == LinkKind.Usb ? ACCESS_USB : ACCESS_ETHERNET) : ACCESS_FREE;
                    break;
                case COIL_OUTPUT:
                    // an unacknowledged protection alarm keeps the output off
                    outputOn = on && (alarms & (ALARM_OVP | ALARM_OCP | ALARM_OPP)) == 0;
                    coils[COIL_OUTPUT] = outputOn;
                    if (outputOn) CheckProtection();
                    return;
                case COIL_ACK_ALARM:
                    if (on) alarms = 0;
                    return;             // a command, not a state
                case COIL_MASTER_INIT:
                case COIL_MS_INIT:
                    if (on) masterInitDoneAt = DateTime.UtcNow.AddSeconds(1);
                    return;
            }
            coils[address] = on;
        }

        // ======================= Modbus frames =======================

        /// <summary>
        /// Length a request starting with these bytes has, or 0 when more bytes are needed to
        /// tell, or -1 for a function code the stand-in does not know.
        /// </summary>
        public static int ExpectedRequestLength(byte[] buf, int count)
        {
            if (count < 2) return 0;
            switch (buf[1])
            {
                case 0x01:
                case 0x03:
                case 0x05:
                case 0x06:
                    return 8;
                case 0x10:
                    if (count < 7) return 0;
                    return 7 + buf[6] + 2;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Answers one complete request frame (CRC included). Returns the reply (CRC included),
        /// exactly as long as the program's get_device_ack_len expects, or null for no reply.
        /// </summary>
        public byte[] ProcessModbusFrame(byte[] frame, LinkKind link)
        {
            if (frame == null || frame.Length < 4 || !ModbusCrc.Check(frame, frame.Length))
                return null;
            byte fc = frame[1];
            lock (stateLock)
            {
                if (!coils[COIL_MODBUS_ENABLE])
                    return null;
                if (frame.Length < 8)
                    return ErrorReply(frame[0], fc, 0x03);
                ushort addr = (ushort)((frame[2] << 8) | frame[3]);
                ushort val = (ushort)((frame[4] << 8) | frame[5]);
                switch (fc)
                {
                    case 0x01:
                    {
                        // the program reads one coil at a time and expects 2 data bytes per
                        // coil asked for: FF 00 (on) or 00 00 (off)
                        int n = frame[5];
                        if (n == 0 || addr + n > 65536) return ErrorReply(frame[0], fc, 0x02);
                        byte[] body = new byte[3 + 2 * n];
                        body[0] = frame[0]; body[1] = fc; body[2] = (byte)(2 * n);
                        for (int i = 0; i < n; i++)
                            if (ReadCoil((ushort)(addr + i))) body[3 + 2 * i] = 0xFF;
                        return ModbusCrc.Append(body, body.Length);
                    }
                    case 0x03:
                    {
                        int n = frame[5];
                        if (n == 0 || addr + n > 65536) return ErrorReply(frame[0], fc, 0x02);
                        byte[] body = new byte[3 + 2 * n];
                        body[0] = frame[0]; body[1] = fc; body[2] = (byte)(2 * n);
                        for (int i = 0; i < n; i++)
                        {
                            ushort r = ReadRegister((ushort)(addr + i));
                            body[3 + 2 * i] = (byte)(r >> 8);
                            body[4 + 2 * i] = (byte)r;
                        }
                        return ModbusCrc.Append(body, body.Length);
                    }
                    case 0x05:
                        WriteCoil(addr, val, link);
                        return Echo(frame);
                    case 0x06:
                        registers[addr] = val;
                        CheckProtection();
                        return Echo(frame);
                    case 0x10:
                    {
                        int n = val;
                        int bytes = frame.Length > 6 ? frame[6] : 0;
                        if (n == 0 || bytes < 2 * n || frame.Length < 7 + 2 * n + 2 || addr + n > 65536)
                            return ErrorReply(frame[0], fc, 0x03);
                        for (int i = 0; i < n; i++)
                            registers[(ushort)(addr + i)] = (ushort)((frame[7 + 2 * i] << 8) | frame[8 + 2 * i]);
                        CheckProtection();
                        return Echo(frame);
                    }
                    default:
                        return ErrorReply(frame[0], fc, 0x01);
                }
            }
        }

        private static byte[] Echo(byte[] frame)
        {
            return ModbusCrc.Append(frame, 6);
        }

        private static byte[] ErrorReply(byte address, byte fc, byte code)
        {
            return ModbusCrc.Append(new byte[] { address, (byte)(fc | 0x80), code }, 3);
        }

        /// <summary>Answers one SCPI line (without "\n"); null when the line gets no answer.</summary>
        public string ProcessScpiLine(string line)
        {
            string cmd = (line ?? "").Trim().ToUpperInvariant();
            lock (stateLock)
            {
                if (cmd.EndsWith("MODBUS:ENABLE?") || cmd.EndsWith("MODB:ENAB?"))
                    return coils[COIL_MODBUS_ENABLE] ? "ENABLE" : "DISABLE";
            }
            return null;            // other SCPI lines are ignored
        }

        // ======================= TCP =======================

        /// <summary>Starts listening; returns the LAN port (Options.Port, or a free one when 0).</summary>
        public int Start()
        {
            if (running) return Port;
            IPAddress ip = IPAddress.Parse(Options.ListenAddress);
            lanListener = new TcpListener(ip, Math.Max(0, Options.Port));
            lanListener.Start();
            Port = ((IPEndPoint)lanListener.LocalEndpoint).Port;
            if (Options.UsbPort >= 0)
            {
                usbListener = new TcpListener(ip, Options.UsbPort);
                usbListener.Start();
                UsbPort = ((IPEndPoint)usbListener.LocalEndpoint).Port;
            }
            lock (stateLock)
            {
                WriteIp(REG_IP, Options.ListenAddress);
                registers[REG_PORT] = (ushort)Port;
            }
            running = true;
            StartThread(() => AcceptLoop(lanListener, LinkKind.Lan), "lan-accept");
            if (usbListener != null)
                StartThread(() => AcceptLoop(usbListener, LinkKind.Usb), "usb-accept");
            return Port;
        }

        public void Stop()
        {
            if (!running) return;
            running = false;
            try { lanListener.Stop(); } catch { }
            try { if (usbListener != null) usbListener.Stop(); } catch { }
            lock (clients)
            {
                foreach (TcpClient c in clients)
                    try { c.Close(); } catch { }
                clients.Clear();
            }
            Thread[] ts;
            lock (threads) { ts = threads.ToArray(); threads.Clear(); }
            foreach (Thread t in ts)
                if (t != Thread.CurrentThread) t.Join(2000);
        }

        public void Dispose() { Stop(); }

        private void StartThread(ThreadStart body, string name)
        {
            Thread t = new Thread(body) { IsBackground = true, Name = "PowerSupply " + name };
            lock (threads) threads.Add(t);
            t.Start();
        }

        private void AcceptLoop(TcpListener listener, LinkKind link)
        {
            while (running)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch { if (!running) return; Thread.Sleep(50); continue; }
                Interlocked.Increment(ref connectionCount);
                client.NoDelay = true;
                lock (clients) clients.Add(client);
                Trace("connect " + link + " " + client.Client.RemoteEndPoint);
                StartThread(() => Serve(client, link), "client");
            }
        }

        private void Trace(string s)
        {
            Action<string> log = Log;
            if (log != null) try { log(s); } catch { }
        }

        private static string Hex(byte[] b, int n)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < n; i++) sb.Append(b[i].ToString("X2")).Append(' ');
            return sb.ToString().TrimEnd();
        }

        private void Serve(TcpClient client, LinkKind link)
        {
            byte[] buf = new byte[4096];
            int count = 0;
            byte[] rx = new byte[1024];
            NetworkStream stream;
            Socket sock = client.Client;
            try { stream = client.GetStream(); }
            catch { return; }
            DateTime lastData = DateTime.UtcNow;
            try
            {
                while (running)
                {
                    // Wait for data; a partial frame left alone for 500 ms is dropped (resync).
                    if (!sock.Poll(100000, SelectMode.SelectRead))
                    {
                        if (count > 0 && (DateTime.UtcNow - lastData).TotalMilliseconds > 500)
                        {
                            Trace("drop partial " + Hex(buf, count));
                            count = 0;
                        }
                        continue;
                    }
                    int n = stream.Read(rx, 0, rx.Length);
                    if (n <= 0) break;
                    lastData = DateTime.UtcNow;
                    if (count + n > buf.Length) count = 0;     // garbage overflow: resync
                    Array.Copy(rx, 0, buf, count, n);
                    count += n;
                    count = Consume(buf, count, stream, link);
                }
            }
            catch (Exception ex)
            {
                if (running) Trace("connection error: " + ex.Message);
            }
            finally
            {
                try { client.Close(); } catch { }
                lock (clients) clients.Remove(client);
                Trace("disconnect " + link);
            }
        }

        /// <summary>Handles every complete request in buf; returns the bytes left over.</summary>
        private int Consume(byte[] buf, int count, NetworkStream stream, LinkKind link)
        {
            while (count > 0)
            {
                int used;
                if (buf[0] == 0x00)
                {
                    int len = ExpectedRequestLength(buf, count);
                    if (len == 0 || (len > 0 && count < len)) return count;    // need more
                    if (len < 0)
                    {
                        // unknown function: error reply, length unknown, drop what is here
                        byte[] err = ErrorReply(buf[0], buf[1], 0x01);
                        Trace("unknown function " + Hex(buf, count));
                        stream.Write(err, 0, err.Length);
                        return 0;
                    }
                    byte[] frame = new byte[len];
                    Array.Copy(buf, frame, len);
                    used = len;
                    if (!ModbusCrc.Check(frame, len))
                    {
                        Trace("bad CRC " + Hex(buf, count));
                        return 0;                                        // resync
                    }
                    byte[] reply = ProcessModbusFrame(frame, link);
                    if (Options.Verbose)
                        Trace("rx " + Hex(frame, len) + (reply != null ? "  tx " + Hex(reply, reply.Length) : "  (no reply)"));
                    if (reply != null) stream.Write(reply, 0, reply.Length);
                }
                else if (count >= 4 && buf[0] == 0x53 && buf[1] == 0x74 && buf[2] == 0x6F && buf[3] == 0x70 &&
                         (count == 4 || buf[4] != (byte)'\n' && !char.IsLetter((char)buf[4])))
                {
                    used = 4;                // the update "Stop" frame: no reply
                }
                else
                {
                    int nl = Array.IndexOf(buf, (byte)'\n', 0, count);
                    if (nl < 0)
                    {
                        if (count > 1024) return 0;
                        return count;                                    // need more
                    }
                    string line = Encoding.ASCII.GetString(buf, 0, nl).TrimEnd('\r');
                    used = nl + 1;
                    string answer = ProcessScpiLine(line);
                    if (Options.Verbose)
                        Trace("scpi " + line + (answer != null ? "  -> " + answer : ""));
                    if (answer != null)
                    {
                        byte[] a = Encoding.ASCII.GetBytes(answer + "\n");
                        stream.Write(a, 0, a.Length);
                    }
                }
                Array.Copy(buf, used, buf, 0, count - used);
                count -= used;
            }
            return count;
        }
    }
}
