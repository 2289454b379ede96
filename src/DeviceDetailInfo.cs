/*
 * Reads device settings over a command channel and keeps them in private fields, turning raw reply
 * bytes into real values. Each read method builds a fixed command with
 * GlobalVar.ArabicNumStrToHexValue, sends it through sendMOBUSCommand and decodes the payload
 * starting at index 3. For scaled quantities, the 16-bit register goes through
 * get_ushort_to_float_value with the matching nominal voltage, current, power or resistance, and
 * the result is then rounded by truncate_unnecessary_decimal. The nominal fields must be filled
 * before the protection, limit and detection reads run; otherwise every scaled value is computed
 * against a nominal of 0. Support flags decide which commands are sent, and two native
 * battery-simulation entry points are declared alongside.
 */
using System;
using System.Diagnostics;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Text;
using System.Timers;
using System.Threading;
using System.Net.Sockets;

namespace Battery_Simulator
{
    public partial class DeviceDetailInfo
    {
        /// <summary>
        /// Native entry point in eabs.dll, called with the cdecl convention. data is passed by
        /// reference, so the native side works on the caller's struct in place. results is
        /// marshalled as a pointer to its first element, so the caller must size the array for
        /// whatever the native side writes. The bool return is marshalled as a single byte (I1),
        /// not the default four-byte Win32 BOOL.
        /// </summary>
        [DllImport("eabs.dll", EntryPoint = "battery_simulation_calculate", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool battery_simulation_calculate(        
            Boolean init,
            ref data_t data,
            [MarshalAs(UnmanagedType.LPArray)] double[] results);

        /// <summary>
        /// Parameterless native call whose bool result is likewise marshalled as one byte, so it
        /// must match a one-byte boolean on the native side.
        /// </summary>
        [DllImport("eabs.dll", EntryPoint = "battery_simulation_dongle", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool battery_simulation_dongle();


        private My_Timer timer_battery_simu;
        /// <summary>
        /// Holds a data_t value, the same struct type that battery_simulation_calculate takes by
        /// reference.
        /// </summary>
        private data_t device_battery_simu_data;

        public int _index;
        private System.Timers.Timer Timer_SAS;
        private Stopwatch stopWatch_elapsed;
        private bool _IsShow;
        private bool _Enable;
        private bool _IsOpen;

        private int _ClassID;
        private int _ConnectType;

        // device system information
        private string _DeviceName;
        private string _Manufacturer;
        private string _ModelName;
        private string _SerialNumber;
        private int _multi_seq_rx_err_count;
        private string _FWVersion_HMI;
        private string _FWVersion_KE;
        private string _FWVersion_LT;
        private string _UserText;
        private string _COMPort;
        private string _DNSAddr;
        private string _HostName;
        private string _DomainName;
        private string _MAC;
        private RS232 mRS232;
        private SocketClient mSocketClient;
        private int _AccessMode;
        private bool _ConfigMode;
        private System.Timers.Timer timersTimer;

        private string _KeXyVersionFunctionGen;

        /// <summary>
        /// Resistance scale bases: _NominalResistanceMax is the nominal passed when decoding and
        /// rounding the R_MAX and R_MAX_SINK limits.
        /// </summary>
        private float _NominalResistanceMax;
        private float _NominalResistanceMin;

        /// <summary>
        /// Detection thresholds in real units, filled by device_read_detection after
        /// percent-to-real conversion and rounding; _UVD is also refreshed by refreshUdvStatus.
        /// </summary>
        private float _UVD;
        private float _OVD;
        private float _UCD;
        private float _OCD;
        private float _OPD;
        /// <summary>
        /// Detection adjust settings read as raw 16-bit values. The UCD, OCD and OPD ones are
        /// forced to 0 when the device reports more than 3, so they stay within 0..3; UVD and OVD
        /// are stored unchecked.
        /// </summary>
        private ushort _UVD_adjust;
        private ushort _OVD_adjust;
        private ushort _UCD_adjust;
        private ushort _OCD_adjust;
        private ushort _OPD_adjust;

        private bool _Operation_Mode;
        private bool _Voltage_Control_Speed;
        private bool _Master_Slave;
        private int _Master_Slave_Addr;
        private bool _Master_Slave_Share_Bus;
        private bool _Master_Slave_Enable;
        private ushort _Master_Slave_Init_Status;
        private ushort _Slave_Number;
        private uint _Slave_Detected;
        private int _Off_Master_Slave;
        private bool _OutputAfterPowerOn;
        private bool _OutputAfterPFAlarm;
        private bool _OutputAfterRemote;
        private int _Off_Master_Slave_original;
        private bool _Master_Slave_Bus_Termination;
        private bool _Master_Slave_Bus_Bias;


        /// <summary>
        /// Protection thresholds in real units from device_read_OXP; the _sink variants are read
        /// only when _IsPsbNegativeSupport is set.
        /// </summary>
        private float _OVP;
        private float _OCP;
        private float _OPP;

        private float _OCP_sink;
        private float _OPP_sink;

        private bool _Operation_Mode_sink;

        private float _UCD_sink;
        private float _OCD_sink;
        private float _OPD_sink;
        private ushort _UCD_adjust_sink;
        private ushort _OCD_adjust_sink;
        private ushort _OPD_adjust_sink;

        private int _ethernet_connect_timeout;
        private bool _VrefAnalog;

        /// <summary>
        /// Limits from device_read_limit. A failed read leaves the previous value in place, so
        /// these can mix fresh and older values.
        /// </summary>
        private float _Umin;
        private float _Umax;
        private float _Imin;
        private float _Imax;
        private float _Pmax;
        private float _Rmax;

        private float _Imin_sink;
        private float _Imax_sink;
        private float _Pmax_sink;
        private float _Rmax_sink;

        private bool _Output;

        /// <summary>
        /// Nominal ratings used as the scale base for every percent-coded register decoded in these
        /// methods; they must be set before any read that depends on them.
        /// </summary>
        private float _NominalVoltage;
        private float _NominalCurrent;
        private float _NominalPower;

        /// <summary>
        /// Decodes the 16-bit register at reply bytes 3 and 4 (high byte first) and converts it to
        /// a real value against the given nominal. For example, bytes 0x12 and 0x34 give 0x1234 =
        /// 4660, which is then passed with the nominal to GlobalVar.PercentValueToRealValue. A
        /// reply shorter than five bytes throws IndexOutOfRangeException, which each caller's catch
        /// absorbs.
        /// </summary>
        private float get_ushort_to_float_value(byte[] bytereceive, double nominal)
        {
            ushort tmp;

            byte[] arr_tmp = {0,0};
            arr_tmp[0] = bytereceive[3];            
            arr_tmp[1] = bytereceive[4];            
            
            // BitConverter reads in host byte order. Reversing the high-first pair makes a
            // little-endian host read {0x12,0x34} as 0x1234 rather than 0x3412.
            Array.Reverse(arr_tmp);
            tmp = BitConverter.ToUInt16(arr_tmp, 0);

            return (float)GlobalVar.PercentValueToRealValue(tmp, nominal);
        }
        /// <summary>
        /// Decodes a 32-bit unsigned value from reply bytes 3..6, most significant byte first. For
        /// example, 00 01 02 03 becomes 0x00010203 = 66051. The reply must hold at least seven
        /// bytes.
        /// </summary>
        private uint get_uint_value(byte[] bytereceive)
        {
            byte[] arr_tmp = { 0, 0, 0, 0 };
            arr_tmp[0] = bytereceive[3];
            arr_tmp[1] = bytereceive[4];
            arr_tmp[2] = bytereceive[5];
            arr_tmp[3] = bytereceive[6];
            
            Array.Reverse(arr_tmp);
            return BitConverter.ToUInt32(arr_tmp, 0);
        }
        /// <summary>
        /// Rounds a converted value to the number of decimals GlobalVar.get_decimal_point gives for
        /// this output type and nominal. For example, 12.3456 with 2 decimals becomes 12.35.
        /// Math.Round defaults to banker's rounding, so an exact midpoint goes to the even digit.
        /// </summary>
        private float truncate_unnecessary_decimal(float original, GlobalVar.Output_Type enSel, float flNom)
        {
            float result = 0;

            try
            {
                int Decimal_round = GlobalVar.get_decimal_point( enSel, flNom);
                // Math.Round throws if the digit count is outside 0..15. The catch then leaves
                // result at 0.
                result = (float)Math.Round(original, Decimal_round);
            }
            catch
            {
                // On any failure this method returns 0, and every caller stores that 0 straight
                // into its field, overwriting the converted value.
                Debug.WriteLine("### Device ### truncate_decimal_point() exception!");
            }

            return result;
        }
        /// <summary>
        /// Refreshes only the UVD threshold and its adjust setting, with no reply-error check. If
        /// the first read succeeds and the second throws, _UVD is updated and _UVD_adjust keeps its
        /// old value. Nothing is sent when detection is unsupported.
        /// </summary>
        public void refreshUdvStatus()
        {
            Byte[] command = null;
            Byte[] bytereceive = null;
                        
            try
            {
                if (_IsDetectionSupport)
                {
                    // UVD
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_UVD);
                    // The threshold is decoded against _NominalVoltage, so that nominal must
                    // already be known.
                    bytereceive = this.sendMOBUSCommand(command);
                    _UVD = get_ushort_to_float_value(bytereceive, _NominalVoltage);
                    _UVD = truncate_unnecessary_decimal(_UVD, GlobalVar.Output_Type.Voltage, _NominalVoltage);
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_UVD_ADJ);
                    bytereceive = this.sendMOBUSCommand(command);
                    _UVD_adjust = GlobalVar.get_ushort_value(bytereceive);
                }
            }
            catch
            {
                Debug.WriteLine("### Device ### refreshUdvStatus() exception!");
            };
        }
        /// <summary>
        /// Reads the network settings in a fixed order: IP address, port, subnet mask, gateway,
        /// DHCP, DNS, host name, domain name, and optionally the two port speeds. Everything runs
        /// in one try block, so the first short or failing reply stops every read after it. Fields
        /// already assigned keep their new values; the rest keep their old ones.
        /// </summary>
        private void device_read_TCPIP(bool support_connection_speed)
        {
            Byte[] command = null;
            Byte[] bytereceive;

            try
            {
                {
                    // IP Address
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_IP_ADDRESS);
                    bytereceive = this.sendMOBUSCommand(command);
                    _IPAddr = string.Format("{0}.{1}.{2}.{3}", bytereceive[3], bytereceive[4], bytereceive[5], bytereceive[6]);

                    // Port
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_PORT_NUMBER);
                    bytereceive = this.sendMOBUSCommand(command);
                    // Builds the port from two bytes, high first. For example, 0x01 and 0xF6 give
                    // (1 << 8) + 246 = 502.
                    _Port = bytereceive[3];
                    _Port <<= 8;
                    _Port += bytereceive[4];

                    // Subnet Mask
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_SUBNET_MASK);
                    bytereceive = this.sendMOBUSCommand(command);
                    _NetMask = string.Format("{0}.{1}.{2}.{3}\n", bytereceive[3], bytereceive[4], bytereceive[5], bytereceive[6]);

                    // Gateway
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_GATEWAY);
                    bytereceive = this.sendMOBUSCommand(command);
                    _Gateway = string.Format("{0}.{1}.{2}.{3}\n", bytereceive[3], bytereceive[4], bytereceive[5], bytereceive[6]);

                    // DHCP
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_DHCP);
                    bytereceive = this.sendMOBUSCommand(command);
                    // DHCP counts as enabled only when the flag byte is exactly 255; any other
                    // value, including 1, reads as disabled.
                    if (bytereceive[3] == 255)
                        _DHCP = true;
                    else
                        _DHCP = false;

                    // DNS
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_DNS_ADDRESS);
                    bytereceive = this.sendMOBUSCommand(command);
                    _DNSAddr = string.Format("{0}.{1}.{2}.{3}\n", bytereceive[3], bytereceive[4], bytereceive[5], bytereceive[6]);

                    // Host Name
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_HOST_NAME);
                    bytereceive = this.sendMOBUSCommand(command);
                    // Text fields start at byte 3 and end before the first zero byte that
                    // GlobalVar.find_zero_byte_index reports. For example, a zero at index 8
                    // yields five UTF-8 bytes (3..7). An end index below 3 makes GetString throw,
                    // which skips the remaining reads.
                    int start_index = 3;
                    int end_index = GlobalVar.find_zero_byte_index(bytereceive);
                    _HostName = Encoding.UTF8.GetString(bytereceive, start_index, end_index-start_index);

                    // Domain Name
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_DOMAIN_NAME);
                    bytereceive = this.sendMOBUSCommand(command);
                    // start_index is reset because the domain name reply is parsed the same way as
                    // the host name, from its own byte 3.
                    start_index = 3;
                    end_index = GlobalVar.find_zero_byte_index(bytereceive);
                    _DomainName = Encoding.UTF8.GetString(bytereceive, start_index, end_index - start_index);

                    // The two speed registers are queried only when the caller says the interface
                    // supports them. This avoids sending commands the device would not answer.
                    if (support_connection_speed)
                    {
                        // TCP Connection Speed Port1                                    
                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_TCP_CONNECTION_SPEED_PORT1);
                        bytereceive = sendMOBUSCommand(command);
                        // Only byte 4, the low byte of the two-byte payload, is kept as the speed
                        // code; byte 3 is ignored.
                        this.anyBus_connection_speed_port1 = bytereceive[4];

                        // TCP Connection Speed Port2                                    
                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_TCP_CONNECTION_SPEED_PORT2);
                        bytereceive = sendMOBUSCommand(command);
                        this.anyBus_connection_speed_port2 = bytereceive[4];
                    }
                }
            }
            catch
            {
                Debug.WriteLine("### Device ### device_refresh_TCPIP() exception!");
            };
        }
        /// <summary>
        /// Reads the OVP, OCP and OPP protection thresholds, each scaled by its own nominal
        /// (voltage, current, power) and then rounded. The sink thresholds follow only with
        /// _IsPsbNegativeSupport. There is no per-reply error check: one try block covers all
        /// reads, so the first failure aborts the rest and leaves later fields unchanged.
        /// </summary>
        private void device_read_OXP()
        {
            Byte[] command = null;
            Byte[] bytereceive;

            try
            {
                {
                    // OVP
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_OVP);
                    bytereceive = sendMOBUSCommand(command);
                    _OVP = get_ushort_to_float_value(bytereceive, _NominalVoltage);
                    _OVP = truncate_unnecessary_decimal(_OVP, GlobalVar.Output_Type.Voltage, _NominalVoltage);

                    // OCP
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_OCP);
                    bytereceive = sendMOBUSCommand(command);
                    _OCP = get_ushort_to_float_value(bytereceive, _NominalCurrent);
                    _OCP = truncate_unnecessary_decimal(_OCP, GlobalVar.Output_Type.Current, _NominalCurrent);

                    // OPP
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_OPP);
                    bytereceive = sendMOBUSCommand(command);
                    _OPP = get_ushort_to_float_value(bytereceive, _NominalPower);
                    _OPP = truncate_unnecessary_decimal(_OPP, GlobalVar.Output_Type.Power, _NominalPower);

                    // Sink protections reuse the source nominals (_NominalCurrent and
                    // _NominalPower) as their scale base.
                    if (_IsPsbNegativeSupport)
                    {
                        // OCP_sink
                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_OCP_SINK);
                        bytereceive = sendMOBUSCommand(command);
                        _OCP_sink = get_ushort_to_float_value(bytereceive, _NominalCurrent);
                        _OCP_sink = truncate_unnecessary_decimal(_OCP_sink, GlobalVar.Output_Type.Current, _NominalCurrent);

                        // OPP_sink
                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_OPP_SINK);
                        bytereceive = sendMOBUSCommand(command);
                        _OPP_sink = get_ushort_to_float_value(bytereceive, _NominalPower);
                        _OPP_sink = truncate_unnecessary_decimal(_OPP_sink, GlobalVar.Output_Type.Power, _NominalPower);
                    }                    
                }
            }
            catch
            {
                Debug.WriteLine("### Device ### device_refresh_OXP() exception!");
            }
        }
        /// <summary>
        /// Reads the U/I/P limits, then R_MAX when resistance is supported, then the sink limits
        /// when negative operation is supported. It returns immediately without sending anything
        /// when limits are unsupported. Unlike device_read_OXP, each reply is checked separately,
        /// so one rejected reply only skips its own field and the next command is still sent.
        /// </summary>
        private void device_read_limit()
        {
            Byte[] command = null;
            Byte[] bytereceive = null;

            if (_IsLimitSupport == false)
                return;
            try
            {
                {
                    // U_MIN
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_LIMIT_U_MIN);
                    bytereceive = sendMOBUSCommand(command);
                    // A null byteReceive, or an error-code byte above 0x10 at
                    // GlobalVar.MB_RET_Error_code_index, logs a reply error and skips this field's
                    // update; otherwise the register is decoded and rounded. The same guard
                    // repeats for every limit below.
                    if (byteReceive == null ||
                        byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                    {
                        Debug.WriteLine("### Device ### device_refresh_limit(GET_U_MIN) reply error!");
                    }
                    else
                    {
                        // Minimum voltage limit, scaled by _NominalVoltage and rounded with
                        // voltage precision.
                        _Umin = get_ushort_to_float_value(bytereceive, _NominalVoltage);
                        _Umin = truncate_unnecessary_decimal(_Umin, GlobalVar.Output_Type.Voltage, _NominalVoltage);
                    }

                    // U_MAX
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_LIMIT_U_MAX);
                    bytereceive = sendMOBUSCommand(command);
                    if (byteReceive == null ||
                        byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                    {
                        Debug.WriteLine("### Device ### device_refresh_limit(GET_U_MAX) reply error!");
                    }
                    else
                    {
                        _Umax = get_ushort_to_float_value(bytereceive, _NominalVoltage);
                        _Umax = truncate_unnecessary_decimal(_Umax, GlobalVar.Output_Type.Voltage, _NominalVoltage);
                    }

                    // I_MIN
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_LIMIT_I_MIN);
                    bytereceive = sendMOBUSCommand(command);
                    if (byteReceive == null ||
                        byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                    {
                        Debug.WriteLine("### Device ### device_refresh_limit(GET_I_MIN) reply error!");
                    }
                    else
                    {
                        // Current limits use _NominalCurrent and current precision, so a different
                        // current nominal changes both the value and its decimal count.
                        _Imin = get_ushort_to_float_value(bytereceive, _NominalCurrent);
                        _Imin = truncate_unnecessary_decimal(_Imin, GlobalVar.Output_Type.Current, _NominalCurrent);
                    }

                    // I_MAX
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_LIMIT_I_MAX);
                    bytereceive = sendMOBUSCommand(command);
                    if (byteReceive == null ||
                        byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                    {
                        Debug.WriteLine("### Device ### device_refresh_limit(GET_I_MAX) reply error!");
                    }
                    else
                    {
                        _Imax = get_ushort_to_float_value(bytereceive, _NominalCurrent);
                        _Imax = truncate_unnecessary_decimal(_Imax, GlobalVar.Output_Type.Current, _NominalCurrent);
                    }

                    // P_MAX
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_LIMIT_P_MAX);
                    bytereceive = sendMOBUSCommand(command);
                    if (byteReceive == null ||
                        byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                    {
                        Debug.WriteLine("### Device ### device_refresh_limit(GET_P_MAX) reply error!");
                    }
                    else
                    {
                        // Power limit uses _NominalPower as its scale base and for its rounding
                        // precision.
                        _Pmax = get_ushort_to_float_value(bytereceive, _NominalPower);
                        _Pmax = truncate_unnecessary_decimal(_Pmax, GlobalVar.Output_Type.Power, _NominalPower);
                    }

                    // R_MAX is queried only on resistance-capable devices. It is scaled by
                    // _NominalResistanceMax, not by a voltage or current nominal.
                    if (_IsResistanceSupport)
                    {
                        // R_MAX
                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_LIMIT_R_MAX);
                        bytereceive = sendMOBUSCommand(command);
                        if (byteReceive == null ||
                            byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                        {
                            Debug.WriteLine("### Device ### device_refresh_limit(GET_R_MAX) reply error!");
                        }
                        else
                        {
                            _Rmax = get_ushort_to_float_value(bytereceive, _NominalResistanceMax);
                            _Rmax = truncate_unnecessary_decimal(_Rmax, GlobalVar.Output_Type.Resistance, _NominalResistanceMax);
                        }
                    }

                    // Sink limits are read only for devices with negative (sink) operation. They
                    // reuse the source nominals for current and power.
                    if (_IsPsbNegativeSupport)
                    {
                        // MinCurrentSink
                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_LIMIT_I_MIN_SINK);
                        bytereceive = sendMOBUSCommand(command);
                        if (byteReceive == null ||
                            byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                        {
                            Debug.WriteLine("### Device ### device_refresh_limit(GET_LIMIT_I_MIN_SINK) reply error!");
                        }
                        else
                        {
                            _Imin_sink = get_ushort_to_float_value(bytereceive, _NominalCurrent);
                            _Imin_sink = truncate_unnecessary_decimal(_Imin_sink, GlobalVar.Output_Type.Current, _NominalCurrent);
                        }

                        // MaxCurrentSink
                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_LIMIT_I_MAX_SINK);
                        bytereceive = sendMOBUSCommand(command);
                        if (byteReceive == null ||
                            byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                        {
                            Debug.WriteLine("### Device ### device_refresh_limit(GET_LIMIT_I_MAX_SINK) reply error!");
                        }
                        else
                        {
                            _Imax_sink = get_ushort_to_float_value(bytereceive, _NominalCurrent);
                            _Imax_sink = truncate_unnecessary_decimal(_Imax_sink, GlobalVar.Output_Type.Current, _NominalCurrent);
                        }

                        // MaxPowerSink
                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_LIMIT_P_MAX_SINK);
                        bytereceive = sendMOBUSCommand(command);
                        if (byteReceive == null ||
                            byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                        {
                            Debug.WriteLine("### Device ### device_refresh_limit(GET_LIMIT_P_MAX_SINK) reply error!");
                        }
                        else
                        {
                            _Pmax_sink = get_ushort_to_float_value(bytereceive, _NominalPower);
                            _Pmax_sink = truncate_unnecessary_decimal(_Pmax_sink, GlobalVar.Output_Type.Power, _NominalPower);
                        }

                        // The sink resistance limit needs both negative support and resistance
                        // support, hence the nested check.
                        if (_IsResistanceSupport)
                        {
                            // MaxResistanceSink
                            command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_LIMIT_R_MAX_SINK);
                            bytereceive = sendMOBUSCommand(command);
                            if (byteReceive == null ||
                                byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                            {
                                Debug.WriteLine("### Device ### device_refresh_limit(GET_LIMIT_R_MAX_SINK) reply error!");
                            }
                            else
                            {
                                _Rmax_sink = get_ushort_to_float_value(bytereceive, _NominalResistanceMax);
                                _Rmax_sink = truncate_unnecessary_decimal(_Rmax_sink, GlobalVar.Output_Type.Resistance, _NominalResistanceMax);
                            }
                        }
                    }
                }
            }
            catch
            {
                Debug.WriteLine("### Device ### device_refresh_limit() exception!");
            }
        }
        /// <summary>
        /// Reads the detection thresholds (UVD, OVD, UCD, OCD, OPD), then their adjust settings,
        /// then the sink variants when negative operation is supported. Each reply is guarded like
        /// in device_read_limit, so a rejected reply leaves its field unchanged and the sequence
        /// continues. The method returns at once when detection is unsupported.
        /// </summary>
        private void device_read_detection()
        {
            Byte[] command = null;
            Byte[] bytereceive = null;

            if (_IsDetectionSupport == false)
                return;

            try
            {
                // UVD
                command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_UVD);
                bytereceive = sendMOBUSCommand(command);
                // Same guard as the limit reads: a null reply or an error code above 0x10 skips
                // this field and the next command is still sent.
                if (byteReceive == null ||
                    byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                {
                    Debug.WriteLine("### Device ### device_refresh_detection(GET_UVD) reply error!");
                }
                else
                {
                    // UVD and OVD are voltages scaled by _NominalVoltage; UCD/OCD use current and
                    // OPD uses power below.
                    _UVD = get_ushort_to_float_value(bytereceive, _NominalVoltage);
                    _UVD = truncate_unnecessary_decimal(_UVD, GlobalVar.Output_Type.Voltage, _NominalVoltage);
                }

                // OVD
                command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_OVD);
                bytereceive = sendMOBUSCommand(command);
                if (byteReceive == null ||
                    byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                {
                    Debug.WriteLine("### Device ### device_refresh_detection(GET_OVD) reply error!");
                }
                else
                {
                    _OVD = get_ushort_to_float_value(bytereceive, _NominalVoltage);
                    _OVD = truncate_unnecessary_decimal(_OVD, GlobalVar.Output_Type.Voltage, _NominalVoltage);
                }

                // UCD
                command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_UCD);
                bytereceive = sendMOBUSCommand(command);
                if (byteReceive == null ||
                    byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                {
                    Debug.WriteLine("### Device ### device_refresh_detection(GET_UCD) reply error!");
                }
                else
                {
                    _UCD = get_ushort_to_float_value(bytereceive, _NominalCurrent);
                    _UCD = truncate_unnecessary_decimal(_UCD, GlobalVar.Output_Type.Current, _NominalCurrent);
                }

                // OCD
                command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_OCD);
                bytereceive = sendMOBUSCommand(command);
                if (byteReceive == null ||
                    byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                {
                    Debug.WriteLine("### Device ### device_refresh_detection(GET_OCD) reply error!");
                }
                else
                {
                    _OCD = get_ushort_to_float_value(bytereceive, _NominalCurrent);
                    _OCD = truncate_unnecessary_decimal(_OCD, GlobalVar.Output_Type.Current, _NominalCurrent);
                }

                // OPD
                command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_OPD);
                bytereceive = sendMOBUSCommand(command);
                if (byteReceive == null ||
                    byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                {
                    Debug.WriteLine("### Device ### device_refresh_detection(GET_OPD) reply error!");
                }
                else
                {
                    _OPD = get_ushort_to_float_value(bytereceive, _NominalPower);
                    _OPD = truncate_unnecessary_decimal(_OPD, GlobalVar.Output_Type.Power, _NominalPower);
                }

                // UVD_Adj
                command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_UVD_ADJ);
                // UVD and OVD adjust values are stored as read, with no range check.
                bytereceive = sendMOBUSCommand(command);
                if (byteReceive == null ||
                    byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                {
                    Debug.WriteLine("### Device ### device_refresh_detection(GET_UVD_ADJ) reply error!");
                }
                else
                    _UVD_adjust = GlobalVar.get_ushort_value(bytereceive);

                // OVD_Adj
                command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_OVD_ADJ);
                bytereceive = sendMOBUSCommand(command);
                if (byteReceive == null ||
                    byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                {
                    Debug.WriteLine("### Device ### device_refresh_detection(GET_OVD_ADJ) reply error!");
                }
                else
                    _OVD_adjust = GlobalVar.get_ushort_value(bytereceive);

                // UCD_Adj
                command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_UCD_ADJ);
                bytereceive = sendMOBUSCommand(command);
                if (byteReceive == null ||
                    byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                {
                    Debug.WriteLine("### Device ### device_refresh_detection(GET_UCD_ADJ) reply error!");
                }
                else
                {
                    _UCD_adjust = GlobalVar.get_ushort_value(bytereceive);
                    // Adjust values are expected in 0..3. Anything larger is logged and replaced
                    // by 0, so for example a reported 7 is stored as 0.
                    if(_UCD_adjust > 3)
                    {
                        Debug.WriteLine("### Device ### Read _UCD_adjust error!! _UCD_adjust = {0}", _UCD_adjust);
                        _UCD_adjust = 0;
                    }
                }
                // OCD_Adj
                command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_OCD_ADJ);
                bytereceive = sendMOBUSCommand(command);
                if (byteReceive == null ||
                    byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                {
                    Debug.WriteLine("### Device ### device_refresh_detection(GET_OCD_ADJ) reply error!");
                }
                else
                {
                    _OCD_adjust = GlobalVar.get_ushort_value(bytereceive);
                    if(_OCD_adjust > 3)
                    {
                        Debug.WriteLine("### Device ### Read _OCD_adjust error!! _OCD_adjust = {0}", _OCD_adjust);
                        _OCD_adjust = 0;
                    }
                }
                // OPD_Adj
                command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_OPD_ADJ);
                bytereceive = sendMOBUSCommand(command);
                if (byteReceive == null ||
                    byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                {
                    Debug.WriteLine("### Device ### device_refresh_detection(GET_OPD_ADJ) reply error!");
                }
                else
                {
                    _OPD_adjust = GlobalVar.get_ushort_value(bytereceive);
                    if(_OPD_adjust > 3)
                    {
                        Debug.WriteLine("### Device ### Read _OPD_adjust error!! _OPD_adjust = {0}", _OPD_adjust);
                        _OPD_adjust = 0;
                    }
                }
                
                // Sink detection values and their adjust settings are fetched only for
                // negative-capable devices. They follow the same scaling and the same 0..3 clamp
                // as the source side.
                if (_IsPsbNegativeSupport)
                {
                    // UCD_Sink
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_UCD_SINK);
                    bytereceive = sendMOBUSCommand(command);
                    if (byteReceive == null ||
                        byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                    {
                        Debug.WriteLine("### Device ### device_refresh_detection(GET_UCD_SINK) reply error!");
                    }
                    else
                    {
                        _UCD_sink = get_ushort_to_float_value(bytereceive, _NominalCurrent);
                        _UCD_sink = truncate_unnecessary_decimal(_UCD_sink, GlobalVar.Output_Type.Current, _NominalCurrent);
                    }

                    // OCD_Sink
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_OCD_SINK);
                    bytereceive = sendMOBUSCommand(command);
                    if (byteReceive == null ||
                        byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                    {
                        Debug.WriteLine("### Device ### device_refresh_detection(GET_OCD_SINK) reply error!");
                    }
                    else
                    {
                        _OCD_sink = get_ushort_to_float_value(bytereceive, _NominalCurrent);
                        _OCD_sink = truncate_unnecessary_decimal(_OCD_sink, GlobalVar.Output_Type.Current, _NominalCurrent);
                    }

                    // OPD_Sink
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_OPD_SINK);
                    bytereceive = sendMOBUSCommand(command);
                    if (byteReceive == null ||
                        byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                    {
                        Debug.WriteLine("### Device ### device_refresh_detection(GET_OPD_SINK) reply error!");
                    }
                    else
                    {
                        _OPD_sink = get_ushort_to_float_value(bytereceive, _NominalPower);
                        _OPD_sink = truncate_unnecessary_decimal(_OPD_sink, GlobalVar.Output_Type.Power, _NominalPower);
                    }

                    // UCD_Adj_Sink
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_UCD_ADJ_SINK);
                    bytereceive = sendMOBUSCommand(command);
                    if (byteReceive == null ||
                        byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                    {
                        Debug.WriteLine("### Device ### device_refresh_detection(GET_UCD_ADJ_SINK) reply error!");
                    }
                    else
                    {
                        // Sink adjust values get the same 0..3 clamp as the source ones;
                        // out-of-range reports become 0.
                        _UCD_adjust_sink = GlobalVar.get_ushort_value(bytereceive);
                        if (_UCD_adjust_sink > 3)
                        {
                            Debug.WriteLine("### Device ### Read _UCD_adjust_sink error!! _UCD_adjust_sink = {0}", _UCD_adjust_sink);
                            _UCD_adjust_sink = 0;
                        }
                    }

                    // OCD_Adj_Sink
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_OCD_ADJ_SINK);
                    bytereceive = sendMOBUSCommand(command);
                    if (byteReceive == null ||
                        byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                    {
                        Debug.WriteLine("### Device ### device_refresh_detection(GET_OCD_ADJ_SINK) reply error!");
                    }
                    else
                    {
                        _OCD_adjust_sink = GlobalVar.get_ushort_value(bytereceive);
                        if (_OCD_adjust_sink > 3)
                        {
                            Debug.WriteLine("### Device ### Read _OCD_adjust_sink error!! _OCD_adjust_sink = {0}", _OCD_adjust_sink);
                            _OCD_adjust_sink = 0;
                        }
                    }

                    // OPD_Adj_Sink
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_OPD_ADJ_SINK);
                    bytereceive = sendMOBUSCommand(command);
                    if (byteReceive == null ||
                        byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                    {
                        Debug.WriteLine("### Device ### device_refresh_detection(GET_OPD_ADJ_SINK) reply error!");
                    }
                    else
                    {
                        _OPD_adjust_sink = GlobalVar.get_ushort_value(bytereceive);
                        if (_OPD_adjust_sink > 3)
                        {
                            Debug.WriteLine("### Device ### Read _OPD_adjust_sink error!! _OPD_adjust_sink = {0}", _OPD_adjust_sink);
                            _OPD_adjust_sink = 0;
                        }
                    }
                }
            }
            catch
            {
                Debug.WriteLine("### Device ### device_refresh_detection() exception!");
            }

        }
        /// <summary>
        /// Reads the analog interface settings: reference selection, remote enable, remote active
        /// flag and pin configurations, plus pins 9/10 on negative-capable devices. It returns
        /// without sending anything when there is no analog interface. Each reply is guarded, so
        /// one rejected reply only leaves its own field unchanged.
        /// </summary>
        private void device_read_analog()
        {
            Byte[] command = null;
            Byte[] bytereceive = null;

            if (_IsAnalogInterfaceSupport == false)
                return;
            try
            {
                // VREF_ANALOG
                command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_VREF_ANALOG);
                // _VrefAnalog becomes true only when byte 3 is 0, so its polarity is opposite to
                // the 0xFF-means-true flags read next.
                bytereceive = sendMOBUSCommand(command);
                if (byteReceive == null ||
                    byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                {
                    Debug.WriteLine("### Device ### device_refresh_analog(GET_VREF_ANALOG) reply error!");
                }
                else
                    _VrefAnalog = bytereceive[3] == 0 ? true : false;
                
                // AnalogRem
                command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_ANALOG_REM);
                // Remote enable is true only for byte 0xFF; any other value, including 1, reads as
                // false.
                bytereceive = sendMOBUSCommand(command);
                if (byteReceive == null ||
                    byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                {
                    Debug.WriteLine("### Device ### device_refresh_analog(GET_ANALOG_REM) reply error!");
                }
                else
                    _AnalogRem = bytereceive[3] == 0xff ? true : false;

                // AnalogRemAct
                command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_ANALOG_REM_ACT);
                // The active remote state uses the same rule: only 0xFF means true.
                bytereceive = sendMOBUSCommand(command);
                if (byteReceive == null ||
                    byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                {
                    Debug.WriteLine("### Device ### device_refresh_analog(GET_ANALOG_REM_ACT) reply error!");
                }
                else
                    _AnalogRemAct = bytereceive[3] == 0xff ? true : false;

                // AnalogPin 14
                command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_ANALOG_PIN_14);
                // Pin settings are kept as raw 16-bit register values, with no scaling, rounding
                // or range check.
                bytereceive = sendMOBUSCommand(command);
                if (byteReceive == null ||
                    byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                {
                    Debug.WriteLine("### Device ### GET_ANALOG_PIN_14 error!");
                }
                else
                    _AnalogPin14 = GlobalVar.get_ushort_value(bytereceive);

                // AnalogPin 6
                command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_ANALOG_PIN_6);
                bytereceive = sendMOBUSCommand(command);
                if (byteReceive == null ||
                    byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                {
                    Debug.WriteLine("### Device ### GET_ANALOG_PIN_6 error!");
                }
                else
                    _AnalogPin6 = GlobalVar.get_ushort_value(bytereceive);

                // AnalogPin 15
                command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_ANALOG_PIN_15);
                bytereceive = sendMOBUSCommand(command);
                if (byteReceive == null ||
                    byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                {
                    Debug.WriteLine("### Device ### GET_ANALOG_PIN_15 error!");
                }
                else
                    _AnalogPin15 = GlobalVar.get_ushort_value(bytereceive);

                // The combined pin 9/10 setting is queried only on negative-capable devices, so it
                // keeps its previous value on other models.
                if (_IsPsbNegativeSupport)
                {
                    // AnalogPin 9 10
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_ANALOG_PIN_9_10);
                    bytereceive = sendMOBUSCommand(command);
                    if (byteReceive == null ||
                        byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                    {
                        Debug.WriteLine("### Device ### GET_ANALOG_PIN_9_10 reply error!");
                    }
                    else
                        _AnalogPin_9_10 = GlobalVar.get_ushort_value(bytereceive);
                }

            }
            catch
            {
                Debug.WriteLine("### Device ### device_refresh_analog() exception!");
            }
        }

        /// <summary>
        /// Handlers attach here to be told about a disconnect; none of the read methods above raise
        /// it.
        /// </summary>
        public event EventHandler DisconnectEvent;
    }
}
