// Stand-in for the power supply device: command-line entry. Starts the listener(s) and runs
// until Ctrl+C or SIGTERM.
using System;
using System.Threading;

namespace PowerSupplyStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            PowerSupplyOptions options;
            try
            {
                foreach (string a in args)
                    if (a == "--help" || a == "-h" || a == "/?") { Console.WriteLine(PowerSupplyOptions.Usage); return 0; }
                options = PowerSupplyOptions.Parse(args);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                Console.Error.WriteLine(PowerSupplyOptions.Usage);
                return 2;
            }

            var device = new PowerSupplyStandIn(options);
            device.Log = s => Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + s);
            try
            {
                device.Start();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("cannot listen: " + ex.Message);
                return 1;
            }
            Console.WriteLine("power supply stand-in: class {0} \"{1}\", {2} V / {3} A / {4} W, load current {5} A",
                options.ClassId, options.DeviceType, options.NominalVoltage, options.NominalCurrent,
                options.NominalPower, options.LoadCurrent);
            Console.WriteLine("listening on {0}:{1} (LAN){2}", options.ListenAddress, device.Port,
                device.UsbPort >= 0 ? string.Format(", {0}:{1} (USB)", options.ListenAddress, device.UsbPort) : "");

            var quit = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
            quit.WaitOne();
            device.Stop();
            return 0;
        }
    }
}
