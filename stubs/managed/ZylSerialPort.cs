// Stand-in for the ZylSoft serial port library (commercial, not served by any package
// registry). The program only asks it for the names of the serial ports; that is handed on to
// System.IO.Ports. The ZylSerialPort namespace is only named in using lines.
namespace ZylSoft.Serial
{
    public class SerialPort
    {
        public static string[] GetExistingCommPortNames()
        {
            return System.IO.Ports.SerialPort.GetPortNames();
        }
    }
}

namespace ZylSerialPort
{
}
