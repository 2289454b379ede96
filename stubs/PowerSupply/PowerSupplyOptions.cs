// Stand-in for the power supply device: its settings (identity, ratings, link, load current),
// taken from the command line or set by a test before Start().
using System;
using System.Globalization;
using System.Text;

namespace PowerSupplyStandIn
{
    public class PowerSupplyOptions
    {
        /// <summary>Address the listeners bind to and report in register 0x2906.</summary>
        public string ListenAddress = "127.0.0.1";
        /// <summary>Port of the LAN listener; 0 picks a free port (see PowerSupplyStandIn.Port).</summary>
        public int Port = 5025;
        /// <summary>
        /// Optional second listener whose connections count as the USB (serial) interface, for
        /// socat linking a pty to it. -1 = none, 0 = pick a free port.
        /// </summary>
        public int UsbPort = -1;

        public int ClassId = 58;
        public string DeviceType = "PSB 9000";
        public string Manufacturer = "Stand-in";
        public string SerialNumber = "12345678";
        public string ArticleNumber = "00000000";
        public string UserText = "Stand-in supply";
        public string FirmwareHmi = "V2.01";
        public string FirmwareKe = "V2.25";
        public string FirmwareLt = "V1.6.5";
        public string Mac = "02-00-00-00-00-01";

        public float NominalVoltage = 80f;
        public float NominalCurrent = 170f;
        public float NominalPower = 5000f;
        public float NominalResistanceMax = 12f;
        public float NominalResistanceMin = 0f;

        /// <summary>
        /// Current of the load or charger standing in for the battery, in A. Positive: a charger
        /// pushes current into the device (sink mode, the program counts it as charging);
        /// negative: a load draws current from it (source mode, discharging).
        /// </summary>
        public double LoadCurrent = -10.0;

        /// <summary>Value of the fieldbus type register 0x2724; 0 = no fieldbus card.</summary>
        public int AnybusType = 0;
        /// <summary>Modbus protocol enabled (coil 10010); when off, only SCPI text is answered.</summary>
        public bool ModbusEnabled = true;
        public bool Verbose = false;

        public static string Usage =
@"PowerSupply.exe - stand-in for the power supply device (raw Modbus-RTU over TCP)
Options (defaults in brackets):
  --port N            LAN listener port, 0 = free port [5025]
  --usb-port N        extra listener counted as USB/serial access (for socat) [none]
  --listen ADDR       bind address, reported in register 0x2906 [127.0.0.1]
  --current A         load current in A: >0 charger (sink, charge), <0 load (source, discharge) [-10]
  --class N           device class id [58]
  --type TEXT         device type text [PSB 9000]
  --nominal-u V [80]  --nominal-i A [170]  --nominal-p W [5000]
  --anybus N          fieldbus type register value [0 = none]
  --modbus-disabled   answer SCPI only (MODBUS:ENABLE? gives DISABLE)
  --verbose           log frames to stdout
  --help";

        public static PowerSupplyOptions Parse(string[] args)
        {
            var o = new PowerSupplyOptions();
            for (int i = 0; i < args.Length; i++)
            {
                string a = args[i];
                string key = a, val = null;
                int eq = a.IndexOf('=');
                if (a.StartsWith("--") && eq > 0) { key = a.Substring(0, eq); val = a.Substring(eq + 1); }
                Func<string> next = () =>
                {
                    if (val != null) return val;
                    if (i + 1 >= args.Length) throw new ArgumentException("missing value for " + key);
                    return args[++i];
                };
                switch (key.ToLowerInvariant())
                {
                    case "--port": o.Port = ParseInt(next()); break;
                    case "--usb-port": o.UsbPort = ParseInt(next()); break;
                    case "--listen": o.ListenAddress = next(); break;
                    case "--current": o.LoadCurrent = ParseDouble(next()); break;
                    case "--class": o.ClassId = ParseInt(next()); break;
                    case "--type": o.DeviceType = next(); break;
                    case "--nominal-u": o.NominalVoltage = (float)ParseDouble(next()); break;
                    case "--nominal-i": o.NominalCurrent = (float)ParseDouble(next()); break;
                    case "--nominal-p": o.NominalPower = (float)ParseDouble(next()); break;
                    case "--anybus": o.AnybusType = ParseInt(next()); break;
                    case "--modbus-disabled": o.ModbusEnabled = false; break;
                    case "--verbose": case "-v": o.Verbose = true; break;
                    default: throw new ArgumentException("unknown option " + a);
                }
            }
            return o;
        }

        static int ParseInt(string s)
        {
            return int.Parse(s, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        static double ParseDouble(string s)
        {
            return double.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }
}
