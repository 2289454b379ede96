/*
 * Holds the per-device settings, limits, identity and network fields of DeviceDetailInfo behind
 * get/set pairs, and adds routines that open, close and re-establish the device link and read from
 * it. Open picks RS232 or a socket by _ConnectType and, unless GlobalVar.update_is_open or
 * settings_is_open is set, starts a System.Timers.Timer whose Elapsed handler is OnTimedEvent;
 * Close, Disconnect_Event and disconnect_handler undo this. wait_device_ready and
 * connect_lost_device work through GlobalVar.mDeviceInfo by this device's _index to reopen the
 * link and poll until the device answers. read_nominal_value and send_text_string_command send
 * Modbus frames through sendMOBUSCommand, the first decoding three big-endian floats into the
 * nominal fields. device_check_ke_xy_version compares the KE firmware string with the version the
 * XY table feature needs and warns the user once.
 */
using System;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using ChartDirector;



namespace Battery_Simulator
{
        public partial class DeviceDetailInfo
        {
            /// <summary>
            /// Returns true when the KE firmware is at least the version held in
            /// _KeXyVersionFunctionGen, comparing the two as whole integers after separators are
            /// stripped. When the firmware is older it shows a MessageBox, but only the first time,
            /// because ke_xy_warning_is_showed stays set afterwards; later failing checks return
            /// false silently. Any exception, such as a null version string or text that is not all
            /// digits after stripping, is logged and gives false with no warning shown.
            /// </summary>
            private bool device_check_ke_xy_version()
            {
                try
                {
                    string ver1 = _FWVersion_KE;
                    string ver2 = _KeXyVersionFunctionGen;
                    bool ret = false;
                    // Example: a KE version "V2.01.05" becomes "20105" and a required "2.01.03"
                    // becomes "20103", so 20105 >= 20103 and the check passes. The comparison is
                    // between whole numbers, so it follows version order when both strings have
                    // the same digit layout.
                    ver1 = ver1.Replace(".", "");
                    ver1 = ver1.Replace("V", "");
                    // Only dots are removed from the required version, so it has to consist of
                    // digits and dots; a leading V there makes Int32.Parse throw and the catch
                    // returns false.
                    ver2 = ver2.Replace(".", "");
                    int v1 = Int32.Parse(ver1);
                    int v2 = Int32.Parse(ver2);
                    
                    if (v1 >= v2)
                        ret = true;
                    else
                    {
                        if (ke_xy_warning_is_showed == false)
                        {
                            // The message is the localized prefix, then " V", the required version
                            // and " !", so the version is shown with a V even though the stored
                            // threshold carries none.
                            string text = GlobalVar.language_fg_upgrade_ke_to_enable_xy_table + " V" + _KeXyVersionFunctionGen +" !";
                            MessageBox.Show(text);
                            // MessageBox.Show is modal and returns only when the user closes it,
                            // so the flag is set after the warning has been seen; nothing here
                            // clears it again.
                            ke_xy_warning_is_showed = true;
                        }
                        ret = false;
                    }

                    return ret;
                }
                catch
                {
                    System.Diagnostics.Debug.WriteLine("### Device ### device_check_ke_xy_version() exception!");
                    return false;
                }
            }

            /// <summary>
            /// Stores the flag as given; device_check_ke_xy_version does not read it and decides
            /// only from the two version strings.
            /// </summary>
            public void setIsXyTableFunctionGenSupport(bool b)
            {
                _IsXyTableFunctionGenSupport = b;
            }


            public Int32 getMinimumTimeFunctionGen()
            {
                return _MinimumTimeFunctionGen;
            }

            /// <summary>
            /// Stored without any range check; zero or a negative value is kept as given.
            /// </summary>
            public void setMinimumTimeFunctionGen(Int32 min)
            {
                _MinimumTimeFunctionGen = min;
            }

            /// <summary>
            /// The string set here is the threshold used by device_check_ke_xy_version and has to
            /// be digits separated by dots, such as "2.01.03", for that check to parse it.
            /// </summary>
            public void setKeXyVersionFunctionGen(string ver)
            {
                _KeXyVersionFunctionGen = ver;
            }

            public string getKeXyVersionFunctionGen()
            {
                return _KeXyVersionFunctionGen;
            }

            /// <summary>
            /// This and the following Is...Support pairs are plain flags; setting one changes no
            /// other flag and sends nothing to the device.
            /// </summary>
            public bool getIsFullFunctionGenSupport()
            {
                return _IsFullFunctionGenSupport;
            }

            public void setIsFullFunctionGenSupport(bool b)
            {
                _IsFullFunctionGenSupport = b;
            }

            public bool getIsSimpleFunctionGenSupport()
            {
                return _IsSimpleFunctionGenSupport;
            }

            public void setIsSimpleFunctionGenSupport(bool b)
            {
                _IsSimpleFunctionGenSupport = b;
            }

            public bool getIsPVFunctionGenSupport()
            {
                return _IsPVFunctionGenSupport;
            }

            public void setIsPVFunctionGenSupport(bool b)
            {
                _IsPVFunctionGenSupport = b;
            }

            public bool getIsMpptFunctionGenSupport()
            {
                return _IsMpptFunctionGenSupport;
            }

            public void setIsMpptFunctionGenSupport(bool b)
            {
                _IsMpptFunctionGenSupport = b;
            }

            public bool getIsFCFunctionGenSupport()
            {
                return _IsFCFunctionGenSupport;
            }

            public void setIsFCFunctionGenSupport(bool b)
            {
                _IsFCFunctionGenSupport = b;
            }

            public bool getIsBatSupplyFunctionGenSupport()
            {
                return _IsBatSupplyFunctionGenSupport;
            }

            public void setIsBatSupplyFunctionGenSupport(bool b)
            {
                _IsBatSupplyFunctionGenSupport = b;
            }

            public bool getIsBatLoadFunctionGenSupport()
            {
                return _IsBatLoadFunctionGenSupport;
            }

            public void setIsBatLoadFunctionGenSupport(bool b)
            {
                _IsBatLoadFunctionGenSupport = b;
            }

            public bool getIsResistanceSupport()
            {
                return _IsResistanceSupport;
            }

            public void setIsResistanceSupport(bool b)
            {
                _IsResistanceSupport = b;
            }

            public bool getIsMasterSlaveAdvanceSupport()
            {
                return _IsMasterSlaveAdvanceSupport;
            }

            public void setIsMasterSlaveAdvanceSupport(bool b)
            {
                _IsMasterSlaveAdvanceSupport = b;
            }


            public bool getIsResistanceActualSupport()
            {
                return _IsResistanceActualSupport;
            }

            public void setIsResistanceActualSupport(bool b)
            {
                _IsResistanceActualSupport = b;
            }


            public void setIsLimitSupport(bool b)
            {
                _IsLimitSupport = b;
            }


            public bool getIsMasterSlaveSupport()
            {
                return _IsMasterSlaveSupport;
            }

            public void setIsMasterSlaveSupport(bool b)
            {
                _IsMasterSlaveSupport = b;
            }

            /// <summary>
            /// Returns only the stored _Output field; setOutput below changes that field without
            /// sending any command to the device.
            /// </summary>
            public bool getOutput()
            {
                return _Output;
            }

            public void setOutput(bool b)
            {
                _Output = b;
            }

            public bool getSettings_is_open()
            {
                return settings_is_open;
            }

            /// <summary>
            /// Open and Close both test this flag together with GlobalVar.update_is_open, and the
            /// status timer is created or torn down only while both are false. Changing the flag
            /// between an Open and the matching Close therefore decides whether Close disposes the
            /// timer.
            /// </summary>
            public void setSettings_is_open(bool b)
            {
                settings_is_open = b;
            }

            public bool getSlaveCountChange()
            {
                return slave_count_change;
            }

            public void setSlaveCountChange(bool b)
            {
                slave_count_change = b;
            }


            public bool getOutputAfterPowerOn()
            {
                return _OutputAfterPowerOn;
            }

            public void setOutputAfterPowerOn(bool b)
            {
                _OutputAfterPowerOn = b;
            }

            public bool getVrefAnalog()
            {
                return _VrefAnalog;
            }

            public bool getAnalogRem()
            {
                return _AnalogRem;
            }

            public bool getAnalogRemAct()
            {
                return _AnalogRemAct;
            }

            public void setVrefAnalog(bool b)
            {
                _VrefAnalog = b;
            }

            public void setAnalogRem(bool b)
            {
                _AnalogRem = b;
            }

            public void setAnalogRemAct(bool b)
            {
                _AnalogRemAct = b;
            }

            public int getAnalogPin6()
            {
                return _AnalogPin6;
            }

            public void setAnalogPin6(int select)
            {
                _AnalogPin6 = select;
            }

            public int getAnalogPin14()
            {
                return _AnalogPin14;
            }

            public void setAnalogPin14(int select)
            {
                _AnalogPin14 = select;
            }

            public int getAnalogPin15()
            {
                return _AnalogPin15;
            }

            public void setAnalogPin15(int select)
            {
                _AnalogPin15 = select;
            }

            public int getAnalogPin_9_10()
            {
                return _AnalogPin_9_10;
            }

            public void setAnalogPin_9_10(int select)
            {
                _AnalogPin_9_10 = select;
            }

            /// <summary>
            /// The float limits here and their UInt16 _adjust counterparts further down are
            /// separate fields; setting one never updates the other, in the source or the sink
            /// variant.
            /// </summary>
            public float getUVD()
            {
                return _UVD;
            }

            public void setUVD(float vol)
            {
                _UVD = vol;
            }

            public float getOVD()
            {
                return _OVD;
            }

            public void setOVD(float vol)
            {
                _OVD = vol;
            }

            public float getUCD()
            {
                return _UCD;
            }

            public void setUCD(float current)
            {
                _UCD = current;
            }

            public float getUCD_sink()
            {
                return _UCD_sink;
            }

            public void setUCD_sink(float current)
            {
                _UCD_sink = current;
            }


            public float getOCD_sink()
            {
                return _OCD_sink;
            }

            public void setOCD_sink(float current)
            {
                _OCD_sink = current;
            }


            public float getOPD_sink()
            {
                return _OPD_sink;
            }

            public void setOPD_sink(float power)
            {
                _OPD_sink = power;
            }


            public UInt16 getUCD_adjust_sink()
            {
                return _UCD_adjust_sink;
            }

            public void setUCD_adjust_sink(UInt16 current)
            {
                _UCD_adjust_sink = current;
            }



            public UInt16 getOCD_adjust_sink()
            {
                return _OCD_adjust_sink;
            }

            public void setOCD_adjust_sink(UInt16 current)
            {
                _OCD_adjust_sink = current;
            }



            public UInt16 getOPD_adjust_sink()
            {
                return _OPD_adjust_sink;
            }

            public void setOPD_adjust_sink(UInt16 pow)
            {
                _OPD_adjust_sink = pow;
            }



            public float getOCD()
            {
                return _OCD;
            }

            public void setOCD(float current)
            {
                _OCD = current;
            }

            public float getOPD()
            {
                return _OPD;
            }

            public void setOPD(float power)
            {
                _OPD = power;
            }

            public UInt16 getUVD_adjust()
            {
                return _UVD_adjust;
            }

            public void setUVD_adjust(UInt16 vol)
            {
                _UVD_adjust = vol;
            }

            public UInt16 getOVD_adjust()
            {
                return _OVD_adjust;
            }

            public void setOVD_adjust(UInt16 vol)
            {
                _OVD_adjust = vol;
            }

            public UInt16 getUCD_adjust()
            {
                return _UCD_adjust;
            }

            public void setUCD_adjust(UInt16 current)
            {
                _UCD_adjust = current;
            }

            public UInt16 getOCD_adjust()
            {
                return _OCD_adjust;
            }

            public void setOCD_adjust(UInt16 current)
            {
                _OCD_adjust = current;
            }

            public UInt16 getOPD_adjust()
            {
                return _OPD_adjust;
            }

            public void setOPD_adjust(UInt16 pow)
            {
                _OPD_adjust = pow;
            }




            public bool getMaster_Slave()
            {
                return _Master_Slave;
            }

            public void setMaster_Slave(bool master)
            {
                _Master_Slave = master;
            }


            public bool getOutputAfterPFAlarm()
            {
                return _OutputAfterPFAlarm;
            }

            public void setOutputAfterPFAlarm(bool on)
            {
                _OutputAfterPFAlarm = on;
            }

            public bool getOutputAfterRemote()
            {
                return _OutputAfterRemote;
            }

            public void setOutputAfterRemote(bool on)
            {
                _OutputAfterRemote = on;
            }


            public int getOff_Master_Slave()
            {
                return _Off_Master_Slave;
            }

            /// <summary>
            /// read_nominal_value treats the value 1 specially and sends GET_MASTER_TOTAL_V_A_W
            /// instead of GET_NOMINAL_V_A_W; every other value, zero included, selects the nominal
            /// command.
            /// </summary>
            public void setOff_Master_Slave(int mode)
            {
                _Off_Master_Slave = mode;
            }

            public int getMaster_Slave_Addr()
            {
                return _Master_Slave_Addr;
            }

            public void setMaster_Slave_Addr(int addr)
            {
                _Master_Slave_Addr = addr;
            }

            public bool getMaster_Slave_Enable()
            {
                return _Master_Slave_Enable;
            }

            public void setMaster_Slave_Enable(bool en)
            {
                _Master_Slave_Enable = en;
            }

            public bool getMaster_Slave_Bus_Termination()
            {
                return _Master_Slave_Bus_Termination;
            }

            public void setMaster_Slave_Bus_Termination(bool en)
            {
                _Master_Slave_Bus_Termination = en;
            }

            public bool getMaster_Slave_Bus_Bias()
            {
                return _Master_Slave_Bus_Bias;
            }

            public void setMaster_Slave_Bus_Bias(bool en)
            {
                _Master_Slave_Bus_Bias = en;
            }


            public bool getMaster_Slave_Share_Bus()
            {
                return _Master_Slave_Share_Bus;
            }

            public void setMaster_Slave_Share_Bus(bool share)
            {
                _Master_Slave_Share_Bus = share;
            }


            public UInt16 getMaster_Slave_Init_Status()
            {
                return _Master_Slave_Init_Status;
            }

            public void setMaster_Slave_Init_Status(UInt16 state)
            {
                _Master_Slave_Init_Status = state;
            }

            public UInt16 getSlave_Number()
            {
                return _Slave_Number;
            }

            public void setSlave_Number(UInt16 num)
            {
                _Slave_Number = num;
            }

            public UInt32 getSlave_Detected()
            {
                return _Slave_Detected;
            }

            public void setSlave_Detected(UInt32 num)
            {
                _Slave_Detected = num;
            }

            public bool getOperation_Mode()
            {
                return _Operation_Mode;
            }

            public void setOperation_Mode(bool mode)
            {
                _Operation_Mode = mode;
            }

            public bool getOperation_Mode_sink()
            {
                return _Operation_Mode_sink;
            }

            public void setOperation_Mode_sink(bool mode)
            {
                _Operation_Mode_sink = mode;
            }

            public bool get_Voltage_Control_Speed()
            {
                return _Voltage_Control_Speed;
            }

            public void set_Voltage_Control_Speed(bool mode)
            {
                _Voltage_Control_Speed = mode;
            }


            public float getOVP()
            {
                return _OVP;
            }

            public void setOVP(float vol)
            {
                _OVP = vol;
            }



            public int getEthernetConnectTimeout()
            {
                return _ethernet_connect_timeout;
            }

            /// <summary>
            /// Stored only; Open passes just _IPAddr and _Port to SocketClient.Connect and does not
            /// pass this value.
            /// </summary>
            public void setEthernetConnectTimeout(int timeout)
            {
                _ethernet_connect_timeout = timeout;
            }




            /// <summary>
            /// These minimum and maximum limits, like the setters below, hold whatever float they
            /// are given; nothing here checks that a minimum stays below its maximum or that values
            /// are positive.
            /// </summary>
            public float getUmin()
            {
                return _Umin;
            }

            public float getUmax()
            {
                return _Umax;
            }

            public float getImin()
            {
                return _Imin;
            }

            public float getImax()
            {
                return _Imax;
            }

            public float getPmax()
            {
                return _Pmax;
            }

            public float getRmax()
            {
                return _Rmax;
            }

            public float getImin_sink()
            {
                return _Imin_sink;
            }

            public float getImax_sink()
            {
                return _Imax_sink;
            }

            public float getPmax_sink()
            {
                return _Pmax_sink;
            }
            
            public float getRmax_sink()
            {
                return _Rmax_sink;
            }



            public void setUmin(float vol)
            {
                _Umin = vol;
            }

            public void setUmax(float vol)
            {
                _Umax = vol;
            }

            public void setImin(float current)
            {
                _Imin = current;
            }

            public void setImax(float current)
            {
                _Imax = current;
            }

            public void setPmax(float power)
            {
                _Pmax = power;
            }

            public void setRmax(float resis)
            {
                _Rmax = resis;
            }

            public void setImin_sink(float current)
            {
                _Imin_sink = current;
            }

            public void setImax_sink(float current)
            {
                _Imax_sink = current;
            }

            public void setPmax_sink(float power)
            {
                _Pmax_sink = power;
            }

            public void setRmax_sink(float resis)
            {
                _Rmax_sink = resis;
            }



            public float getOCP()
            {
                return _OCP;
            }

            public void setOCP(float cur)
            {
                _OCP = cur;
            }

            public float getOCP_sink()
            {
                return _OCP_sink;
            }

            public void setOCP_sink(float cur)
            {
                _OCP_sink = cur;
            }

            public float getOPP_sink()
            {
                return _OPP_sink;
            }

            public void setOPP_sink(float power)
            {
                _OPP_sink = power;
            }


            public float getOPP()
            {
                return _OPP;
            }

            public void setOPP(float pow)
            {
                _OPP = pow;
            }

            /// <summary>
            /// The disconnect state is not a field of its own but the inverse of _Enable, so
            /// getDisconnect and getEnable always return opposite values, and setDisconnect(true),
            /// setEnable(false) and disconnect_handler all leave the same state.
            /// </summary>
            public bool getDisconnect()
            {
                return !_Enable;
            }

            public void setDisconnect(bool b)
            {
                _Enable = !b;
            }

            public void setIsShow(bool b)
            {
                _IsShow = b;
            }

            public bool getIsShow()
            {
                return _IsShow;
            }

            /// <summary>
            /// Acts only when a handler is attached to DisconnectEvent and the link is marked open;
            /// otherwise the call does nothing and the transport stays as it is. _IsOpen is cleared
            /// before Close, so a second call, for example from inside the handler, finds it false
            /// and neither closes nor raises the event again. The event is raised after Close, with
            /// null event arguments, so handlers see a device that is already closed.
            /// </summary>
            public void Disconnect_Event()
            {
                if (DisconnectEvent != null)
                {
                    if (_IsOpen == true)
                    {
                        _IsOpen = false;
                        Close();
                        DisconnectEvent(this, null);
                    }
                }
            }


            /// <summary>
            /// Writes the same _Enable field that setDisconnect writes inverted.
            /// </summary>
            public void setEnable(bool b)
            {
                _Enable = b;
            }
            public bool getEnable()
            {
                return _Enable;
            }

            /// <summary>
            /// wait_device_ready and connect_lost_device address this device through
            /// GlobalVar.mDeviceInfo by this index, so those calls act on whatever device is stored
            /// there under the same number.
            /// </summary>
            public void setIndex(int index)
            {
                _index = index;
            }

            public int getIndex()
            {
                return _index;
            }


            public void setDeviceName(string s)
            {
                _DeviceName = s;
            }

            public string getDeviceName()
            {
                return _DeviceName;
            }

            public void setClassID(int i)
            {
                _ClassID = i;
            }

            public int getClassID()
            {
                return _ClassID;
            }

            /// <summary>
            /// The counter is only stored and returned by this pair; none of the methods here
            /// increment or reset it.
            /// </summary>
            public void setMultiSeqRxErrCount(int count)
            {
                _multi_seq_rx_err_count = count;
            }

            public int getMultiSeqRxErrCount()
            {
                return _multi_seq_rx_err_count;
            }

            public void setActiveFunction(int i)
            {
                active_function = i;
            }

            public int getActiveFunction()
            {
                return active_function;
            }

            /// <summary>
            /// Open and Close read this as: 0 for no connection, where both return at once, 1 for
            /// RS232 using _COMPort, and any other value for Ethernet using _IPAddr and _Port.
            /// Change it only while closed, because Close picks the transport to shut by the
            /// current value and would skip the one that is actually open.
            /// </summary>
            public void setConnectionType(int i)
            {
                _ConnectType = i;
            }

            public int getConnectType()
            {
                return _ConnectType;
            }

            public void setManufacturer(string s)
            {
                _Manufacturer = s;
            }

            public string getManufacturer()
            {
                return _Manufacturer;
            }

            public void setModelName(string s)
            {
                _ModelName = s;
            }

            public string getModelName()
            {
                return _ModelName;
            }

            public void setSerialNumber(string s)
            {
                _SerialNumber = s;
            }

            public string getSerialNumber()
            {
                return _SerialNumber;
            }

            public void setFWVersion_HMI(string s)
            {
                _FWVersion_HMI = s;
            }

            /// <summary>
            /// device_check_ke_xy_version strips dots and the letter V from this string before
            /// parsing, so a form like "V2.01.05" parses; any other letter makes that check return
            /// false.
            /// </summary>
            public void setFWVersion_KE(string s)
            {
                _FWVersion_KE = s;
            }

            public void setFWVersion_LT(string s)
            {
                _FWVersion_LT = s;
            }

            public string getFWVersion_HMI()
            {
                return _FWVersion_HMI;
            }

            public string getFWVersion_KE()
            {
                return _FWVersion_KE;
            }

            public string getFWVersion_LT()
            {
                return _FWVersion_LT;
            }


            public void setUserText(string s)
            {
                _UserText = s;
            }

            public string getUserText()
            {
                return _UserText;
            }

            public string getHostName()
            {
                return _HostName;
            }

            public string getDomainName()
            {
                return _DomainName;
            }

            public string getMAC()
            {
                return _MAC;
            }

            /// <summary>
            /// The network identity strings are stored as given with no format check; of these,
            /// Open uses only _IPAddr, together with _Port.
            /// </summary>
            public void setMAC(string mac)
            {
                _MAC = mac;
            }

            public void setHostName(string s)
            {
                _HostName = s;
            }

            public void setDomainName(string s)
            {
                _DomainName = s;
            }

            /// <summary>
            /// Read by Open only when _ConnectType is 1, so a new port name takes effect on the
            /// next Open.
            /// </summary>
            public void setCOMPort(string s)
            {
                _COMPort = s;
            }

            public string getCOMPort()
            {
                return _COMPort;
            }

            /// <summary>
            /// Sets address and port together; the one-argument setIP and setPort change just one
            /// of them. Open reads both only when _ConnectType is neither 0 nor 1, so changes made
            /// while connected apply from the next Open.
            /// </summary>
            public void setIP(string s, int port)
            {
                _IPAddr = s;
                _Port = port;
            }

            public void setPort(int port)
            {
                _Port = port;
            }

            public void setNetMask(string s)
            {
                _NetMask = s;
            }

            public void setGateway(string s)
            {
                _Gateway = s;
            }

            public void setIP(string s)
            {
                _IPAddr = s;
            }

            public void setDNS(string s)
            {
                _DNSAddr = s;
            }

            public string getDNS()
            {
                return _DNSAddr;
            }

            public string getIP()
            {
                return _IPAddr;
            }

            /// <summary>
            /// read_nominal_value writes _NominalVoltage, _NominalCurrent and _NominalPower
            /// directly, so a successful read replaces what these setters stored, while a failed
            /// read leaves it untouched.
            /// </summary>
            public void setNominalVoltage(float f)
            {
                _NominalVoltage = f;
            }

            public float getNominalVoltage()
            {
                return _NominalVoltage;
            }

            public void setNominalPower(float f)
            {
                _NominalPower = f;
            }

            public float getNominalPower()
            {
                return _NominalPower;
            }

            public void setNominalCurrent(float f)
            {
                _NominalCurrent = f;
            }

            public float getNominalCurrent()
            {
                return _NominalCurrent;
            }

            /// <summary>
            /// The resistance bounds are not touched by read_nominal_value, which reads only
            /// voltage, current and power.
            /// </summary>
            public void setNominalResistanceMax(float f)
            {
                _NominalResistanceMax = f;
            }

            public float getNominalResistanceMax()
            {
                return _NominalResistanceMax;
            }

            public void setNominalResistanceMin(float f)
            {
                _NominalResistanceMin = f;
            }

            public float getNominalResistanceMin()
            {
                return _NominalResistanceMin;
            }


            /// <summary>
            /// The anyBus accessors from here on only store and return the value passed in; there
            /// is no range or format check and nothing is sent to the device.
            /// </summary>
            public void setAnyBusProfinetStationName(string text)
            {
                anyBus_station_name = text;
            }
            public string getAnyBusProfinetStationName()
            {
                return anyBus_station_name;
            }



            public void setAnyBusUserDescription(string text)
            {
                anyBus_user_description = text;
            }

            public string getAnyBusUserDescription()
            {
                return anyBus_user_description;
            }


            public void setAnyBusUserInstallationDate(string date)
            {
                anyBus_user_installation_date = date;
            }

            public string getAnyBusUserInstallationDate()
            {
                return anyBus_user_installation_date;
            }


            public void setAnyBusUserFunctionTag(string tag)
            {
                anyBus_user_function_tag = tag;
            }

            public string getAnyBusUserFunctionTag()
            {
                return anyBus_user_function_tag;
            }


            public void setAnyBusUserLocationTag(string tag)
            {
                anyBus_user_location_tag = tag;
            }

            public string getAnyBusUserLocationTag()
            {
                return anyBus_user_location_tag;
            }


            public int getAnyBusConnectionSpeedPort1()
            {
                return anyBus_connection_speed_port1;
            }


            public void setAnyBusConnectionSpeedPort1(Int32 speed)
            {
                anyBus_connection_speed_port1 = speed;
            }

            public int getAnyBusConnectionSpeedPort2()
            {
                return anyBus_connection_speed_port2;
            }


            public void setAnyBusConnectionSpeedPort2(Int32 speed)
            {
                anyBus_connection_speed_port2 = speed;
            }


            public void setAnyBusGpibAddress(UInt16 address)
            {
                anyBus_gpib_address = address;
            }

            public UInt16 getAnyBusGpibAddress()
            {
                return anyBus_gpib_address;
            }



            public void setAnyBusProfibusIdNumber(UInt16 num)
            {
                anyBus_profibus_id_number = num;
            }

            public UInt16 getAnyBusProfibusIdNumber()
            {
                return anyBus_profibus_id_number;
            }


            public void setAnyBusSlaveAddress(UInt16 addr)
            {
                anyBus_slave_address = addr;
            }

            public UInt16 getAnyBusSlaveAddress()
            {
                return anyBus_slave_address;
            }


            public void setAnyBusCanCyclicReadTimeLimit1(UInt16 limit)
            {
                anyBus_can_cyclic_read_time_limit1 = limit;
            }

            public UInt16 getAnyBusCanCyclicReadTimeLimit1()
            {
                return anyBus_can_cyclic_read_time_limit1;
            }


            public void setAnyBusCanCyclicReadTimeLimit2(UInt16 limit)
            {
                anyBus_can_cyclic_read_time_limit2 = limit;
            }

            public UInt16 getAnyBusCanCyclicReadTimeLimit2()
            {
                return anyBus_can_cyclic_read_time_limit2;
            }


            public void setAnyBusCanCyclicReadTimeActual(UInt16 actual)
            {
                anyBus_can_cyclic_read_time_actual = actual;
            }

            public UInt16 getAnyBusCanCyclicReadTimeActual()
            {
                return anyBus_can_cyclic_read_time_actual;
            }


            public void setAnyBusCanCyclicReadTimeSet(UInt16 set)
            {
                anyBus_can_cyclic_read_time_set = set;
            }

            public UInt16 getAnyBusCanCyclicReadTimeSet()
            {
                return anyBus_can_cyclic_read_time_set;
            }


            public void setAnyBusCanCyclicReadTimeStatus(UInt16 status)
            {
                anyBus_can_cyclic_read_time_status = status;
            }

            public UInt16 getAnyBusCanCyclicReadTimeStatus()
            {
                return anyBus_can_cyclic_read_time_status;
            }




            public void setAnyBusCanCyclicSend(UInt32 id)
            {
                anyBus_can_cyclic_send = id;
            }

            public UInt32 getAnyBusCanCyclicSend()
            {
                return anyBus_can_cyclic_send;
            }


            public void setAnyBusCanCyclicRead(UInt32 id)
            {
                anyBus_can_cyclic_read = id;
            }

            public UInt32 getAnyBusCanCyclicRead()
            {
                return anyBus_can_cyclic_read;
            }


            public void setAnyBusCanBroadcastId(UInt32 id)
            {
                anyBus_can_broadcast_id = id;
            }

            public UInt32 getAnyBusCanBroadcastId()
            {
                return anyBus_can_broadcast_id;
            }


            public void setAnyBusCanBaseId(UInt32 base_id)
            {
                anyBus_can_base_id = base_id;
            }

            public UInt32 getAnyBusCanBaseId()
            {
                return anyBus_can_base_id;
            }



            public bool getAnyBusCanDataLen()
            {
                return anyBus_can_data_len;
            }

            public void setAnyBusCanDataLen(bool on)
            {
                anyBus_can_data_len = on;
            }


            public void setAnyBusType(Int32 type)
            {
                anyBus_type = type;
            }

            public Int32 getAnyBusType()
            {
                return anyBus_type;
            }


            public void setAnyBusBaudrate(Int32 baud)
            {
                anyBus_baudrate = baud;
            }

            public Int32 getAnyBusBaudrate()
            {
                return anyBus_baudrate;
            }

            public void setAnyBusConnectionTimeoutMs(Int32 ms)
            {
                anyBus_connection_timeout_ms = ms;
            }

            public Int32 getAnyBusConnectionTimeoutMs()
            {
                return anyBus_connection_timeout_ms;
            }

            public void setAnyBusCanIdFormat(bool format)
            {
                anyBus_can_id_format = format;
            }

            public bool getAnyBusCanIdFormat()
            {
                return anyBus_can_id_format;
            }

            public void setAnyBusCanTermination(bool on)
            {
                anyBus_can_termination = on;
            }

            public bool getAnyBusCanTermination()
            {
                return anyBus_can_termination;
            }




            public float getActualCurrent()
            {
                return _ActualCurrent;
            }


            /// <summary>
            /// disconnect_handler resets both state words to 0 when the link drops, so 0 is what
            /// callers read after a disconnect until new status arrives.
            /// </summary>
            public uint getDeviceState()
            {
                return _DeviceState;
            }




            public uint getDeviceState2()
            {
                return _DeviceState2;
            }




            public int getMultiDeviceIconIndex()
            {
                return multi_device_icon_index;
            }

            public void setMultiDeviceIconIndex(int index)
            {
                multi_device_icon_index = index;
            }


            public int getMultiGroupNumber()
            {
                return multi_group_number;
            }

            public void setMultiGroupNumber(int number)
            {
                multi_group_number = number;
            }


            public string getMultiGroupName()
            {
                return multi_group_name;
            }

            public void setMultiGroupName(string name)
            {
                multi_group_name = name;
            }


            public bool getMultiSelect()
            {
                return multi_select;
            }

            public void setMultiSelect(bool select)
            {
                multi_select = select;
            }


            public bool getMultiCheck()
            {
                return multi_check;
            }

            public void setMultiCheck(bool check)
            {
                multi_check = check;
            }



            public int getMultiRowIndex()
            {
                return multi_row_index;
            }

            public void setMultiRowIndex(int index)
            {
                multi_row_index = index;
            }


            /// <summary>
            /// The _no_rounding getters and the plain getters below return separate fields; nothing
            /// is computed here, and which value a caller sees depends only on the getter chosen.
            /// </summary>
            public float getActualVoltage_no_rounding()
            {
                return _ActualVoltage_no_rounding;
            }

            public float getActualCurrent_no_rounding()
            {
                return _ActualCurrent_no_rounding;
            }

            public float getActualPower_no_rounding()
            {
                return _ActualPower_no_rounding;
            }

            public float getActualVoltage()
            {
                return _ActualVoltage;
            }

            public float getActualPower()
            {
                return _ActualPower;
            }

            public float getPresetVoltage()
            {
                return _PresetVoltage;
            }

            public float getPresetCurrent()
            {
                return _PresetCurrent;
            }

            public float getPresetCurrent_sink()
            {
                return _PresetCurrent_sink;
            }

            public float getPresetPower_sink()
            {
                return _PresetPower_sink;
            }

            public float getPresetResistance_sink()
            {
                return _PresetResistance_sink;
            }

            public float getPresetPower()
            {
                return _PresetPower;
            }

            public float getPresetResistance()
            {
                return _PresetResistance;
            }

            public int getAccessMode()
            {
                return _AccessMode;
            }

            public bool getConfigMode()
            {
                return _ConfigMode;
            }

            public int getDeviceMode()
            {
                return _DeviceMode;
            }

            public bool getError()
            {
                return _boolError;
            }


            private UInt32 convert_address_string_to_uint32(string address)
            {
                try
                {
                    UInt32 ipV = 0;
                    string[] ipAddrList = address.Split('.');

                    ipV = (byte)Convert.ToInt16(ipAddrList[0]) ;
                    // Shifting left by 8 before each OR moves the earlier parts up one byte, so
                    // after three shifts the first part sits in bits 24 to 31.
                    ipV <<= 8;
                    ipV |= (byte)Convert.ToInt16(ipAddrList[1]);

                    ipV <<= 8;
                    ipV |= (byte)Convert.ToInt16(ipAddrList[2]);

                    ipV <<= 8;
                    ipV |= (byte)Convert.ToInt16(ipAddrList[3]);

                    return ipV;
                }
                catch
                {
                    System.Diagnostics.Debug.WriteLine("### Device ### convert_address_string_to_uint32() exception!");
                    return 0;
                }
            }


            /// <summary>
            /// Builds and sends a Modbus write-multiple-registers frame, function 0x10, that writes
            /// str_text into reg_num registers starting at reg_cmd_num. The text is encoded with
            /// Encoding.Default and cut or zero-padded to exactly reg_num*2 bytes, two per
            /// register. Example: reg_num 4 and "ABC" give byte count 8 and data 41 42 43 00 00 00
            /// 00 00 after the seven header bytes, 15 bytes before the checksum. The reply of
            /// sendMOBUSCommand is not examined.
            /// </summary>
            public void send_text_string_command(UInt16 reg_cmd_num, string str_text, int reg_num)
            {
                byte[] array = new byte[512];
                byte[] array_ascii = null;
                byte[] array_command = null;

                int index = 0;

                array[index++] = 0; //Slave address
                array[index++] = 0x10; //Command number

                // Register address and register count go out high byte first, as Modbus frames
                // require; for example 0x1234 is sent as 0x12 then 0x34.
                array[index++] = (byte)(reg_cmd_num >> 8);
                array[index++] = (byte)(reg_cmd_num & 0x0ff);

                array[index++] = (byte)(reg_num >> 8);
                array[index++] = (byte)(reg_num & 0x0ff);

                // The byte count is a single byte holding reg_num*2, so reg_num has to stay at or
                // below 127 for it to equal the number of data bytes the loop writes.
                array[index++] = (byte)(reg_num * 2);

                array_ascii = System.Text.Encoding.Default.GetBytes(str_text);


                for (int i = 0; i < (reg_num * 2); i++)
                {
                    // This compares against the encoded byte count, so a character that
                    // Encoding.Default turns into more than one byte is sent whole.
                    if (i < array_ascii.Length)
                        array[index++] = array_ascii[i];
                    else
                        array[index++] = 0;
                }


                // The return value of modbus_crc16 replaces index and becomes the frame length, so
                // the copy below trims the 512-byte buffer to exactly that many bytes.
                index = GlobalVar.modbus_crc16(array, index);

                array_command = new byte[index];

                System.Array.Copy(array, 0, array_command, 0, index);

                sendMOBUSCommand(array_command);


            }


            public void restore_necessary_settings()
            {
            }


            /// <summary>
            /// Waits for a restarting device: a fixed 5000 ms pause through sleep_with_doevent, one
            /// reconnect attempt, then GET_DEVICE_CLASS requests until one returns non-null. After
            /// the first request up to ten retries follow, each after a 1000 ms pause, so polling
            /// gives up after roughly 15 s plus request time. Success or failure is not reported to
            /// the caller, and exceptions are only logged.
            /// </summary>
            public void wait_device_ready()
            {
                GlobalVar.sleep_with_doevent(5000, 50);
                connect_lost_device();

                byte[] receive=null;
                // test_count is decremented after each retry and the loop breaks at 0, so at most
                // eleven requests go out in total, the first one included.
                byte  test_count=10;

                try
                {
                    // The request goes through GlobalVar.mDeviceInfo with this device's _index
                    // rather than through this object's own sendMOBUSCommand.
                    receive = GlobalVar.mDeviceInfo.sendMOBUSCommand(_index, GlobalVar.GET_DEVICE_CLASS);

                    while (receive==null)
                    {
                        System.Diagnostics.Debug.WriteLine("### Device ### wait_device_ready() read null, count left = {0}", test_count);
                        GlobalVar.sleep_with_doevent(1000, 50);
                        receive = GlobalVar.mDeviceInfo.sendMOBUSCommand(_index, GlobalVar.GET_DEVICE_CLASS);

                        test_count--;

                        if (test_count == 0)
                            break;
                    }

                }
                catch
                {
                    System.Diagnostics.Debug.WriteLine("### Device ### wait_device_ready() exception!");
                }
            }



            /// <summary>
            /// Reopens the link only when GlobalVar.mDeviceInfo reports this index as disconnected;
            /// a device reported as connected is left alone. After openDevice succeeds the device
            /// is marked connected again; when it fails the disconnect mark stays and only a debug
            /// line is written, so the caller gets no result from here.
            /// </summary>
            private void connect_lost_device()
            {
                try
                {
                    bool disconnect;

                    disconnect = GlobalVar.mDeviceInfo.getDisconnect(_index);

                    if (disconnect == false)
                    {
                        System.Diagnostics.Debug.WriteLine("### Device ### Device is connected!");
                        return;
                    }

                    if (GlobalVar.mDeviceInfo.openDevice(_index) != true)
                    {
                        System.Diagnostics.Debug.WriteLine("### Device ### Connect fail!");
                    }
                    else
                    {
                        GlobalVar.mDeviceInfo.setDisconnect(_index, false); //Net work is ready, need to restor
                        System.Diagnostics.Debug.WriteLine("### Device ### Connect success!");
                    }



                }
                catch
                {
                    System.Diagnostics.Debug.WriteLine("### Device ### connect_lost_device() exception!");
                }
            }


            /// <summary>
            /// Reads nominal voltage, current and power in one request and stores them as floats.
            /// The reply carries three 4-byte big-endian floats starting at byte 3, after the slave
            /// address, function code and byte count of a Modbus read reply. The three fields are
            /// assigned only after all twelve bytes have been copied, so a short reply throws
            /// during copying and leaves all three unchanged.
            /// </summary>
            public void read_nominal_value()
            {
                try
                {
                    byte[] command = null;
                    byte[] receive = null;


                    // Both commands are text constants turned into bytes by
                    // ArabicNumStrToHexValue, and their replies are parsed identically below.
                    if (1==_Off_Master_Slave)
                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_MASTER_TOTAL_V_A_W);
                    else
                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_NOMINAL_V_A_W);

                    receive = sendMOBUSCommand(command);


                    // The guard reads the byteReceive field and treats a value above 16 at
                    // MB_RET_Error_code_index as an error; in that case the method logs and
                    // returns with the nominal fields unchanged.
                    if ((byteReceive == null) || (byteReceive[GlobalVar.MB_RET_Error_code_index] > 16))
                    {
                        System.Diagnostics.Debug.WriteLine("### Device ### refresh_nominal_value() read error!");
                        return;
                    }

                    Byte[] receive_temp = new Byte[12];
                    Byte[] data_byte_nominal_v = new byte[4];
                    Byte[] data_byte_nominal_a = new byte[4];
                    Byte[] data_byte_nominal_w = new byte[4];

                    // Offset 3 skips the reply header; bytes 3 to 6 hold voltage, 7 to 10 current
                    // and 11 to 14 power.
                    for (int i = 0; i < 12; i++)
                        receive_temp[i] = receive[3 + i];

                    for (int i = 0; i < 4; i++)
                        data_byte_nominal_v[i] = receive_temp[0 + i];

                    for (int i = 0; i < 4; i++)
                        data_byte_nominal_a[i] = receive_temp[4 + i];

                    for (int i = 0; i < 4; i++)
                        data_byte_nominal_w[i] = receive_temp[8 + i];


                    // Reversing turns the big-endian wire order into the little-endian order
                    // BitConverter.ToSingle expects on a little-endian host. Example: 42 C8 00 00
                    // becomes 00 00 C8 42, which reads as 100.0.
                    Array.Reverse(data_byte_nominal_v);
                    _NominalVoltage = BitConverter.ToSingle(data_byte_nominal_v, 0);


                    Array.Reverse(data_byte_nominal_a);
                    _NominalCurrent = BitConverter.ToSingle(data_byte_nominal_a, 0);


                    Array.Reverse(data_byte_nominal_w);
                    _NominalPower = BitConverter.ToSingle(data_byte_nominal_w, 0);



                }
                catch
                {
                    System.Diagnostics.Debug.WriteLine("### Device ### refresh_nominal_value() exception!");
                }
            }


            /// <summary>
            /// Opens the transport chosen by _ConnectType and, on success, starts the status timer
            /// and sets _IsOpen. Type 0 returns false at once without touching any state. A failed
            /// open drops the new transport object and clears _IsOpen, so a later Close finds
            /// nothing to close. Each call creates a fresh RS232 or SocketClient object.
            /// </summary>
            public bool Open()
            {
                bool ret = true;


                if (_ConnectType == 0)
                {
                    return false;
                }
                else
                {
                    if (_ConnectType == 1) //RS232
                    {
                        mRS232 = new RS232();
                        ret = mRS232.open(_COMPort);
                    }
                    else//Ethernet
                    {
                        mSocketClient = new SocketClient();
                        ret = mSocketClient.Connect(_IPAddr, _Port);
                    }

                    if (ret != true)
                    {
                        _IsOpen = false;

                        if (_ConnectType == 1) //RS232
                        {
                            mRS232 = null;
                            System.Diagnostics.Debug.WriteLine("### Device ### RS232 open() error");
                        }
                        else
                        {
                            mSocketClient = null;
                            System.Diagnostics.Debug.WriteLine("### Device ### Ethernet open() error");
                        }
                    }
                    else
                    {
                        // The status timer starts only when neither GlobalVar.update_is_open nor
                        // settings_is_open is set; otherwise the link is open but OnTimedEvent
                        // does not run. No SynchronizingObject is set, so System.Timers.Timer
                        // raises Elapsed on a thread-pool thread every status_refresh_interval
                        // milliseconds, apart from the UI thread.
                        if ((GlobalVar.update_is_open == false) && (settings_is_open == false))
                        {
                            timersTimer = new System.Timers.Timer();
                            timersTimer.Interval = GlobalVar.status_refresh_interval;
                            timersTimer.Elapsed += new ElapsedEventHandler(OnTimedEvent);
                            timersTimer.Enabled = true;
                        }

                        // Set after the timer step, so true means the transport connected; it does
                        // not mean the timer is running.
                        _IsOpen = true;
                    }

                    return ret;
                }


            }


            /// <summary>
            /// Stops the status timer, closes whichever transport _ConnectType names and clears
            /// _IsOpen. Type 0 returns without changing anything. The transport objects and the
            /// timer are null-checked, so calling Close twice or after a failed Open does no more
            /// than clear _IsOpen again.
            /// </summary>
            public void Close()
            {
                if (_ConnectType == 0)
                {
                    return;
                }
                else
                {
                    // Uses the same two flags as Open, so the timer is disposed only under the
                    // condition it was created under; a timer started while both flags were clear
                    // keeps running if either flag is set by the time Close runs.
                    if ((GlobalVar.update_is_open == false) && (settings_is_open == false))
                    {
                        if (timersTimer != null)
                        {
                            timersTimer.Enabled = false;
                            timersTimer.Dispose();
                            timersTimer = null;
                        }
                    }

                    // The pause sits between stopping the timer and closing the port; disabling or
                    // disposing a System.Timers.Timer does not wait for an Elapsed handler that is
                    // already running.
                    Thread.Sleep(10);

                    if (_ConnectType == 1) //RS232
                    {
                        if (mRS232 != null)
                        {
                            mRS232.close();
                            mRS232 = null;
                        }
                    }
                    else
                    {
                        if (mSocketClient != null)
                        {
                            mSocketClient.Disconnect();
                            mSocketClient = null;
                        }
                    }
                    _IsOpen = false;
                }
            }


            /// <summary>
            /// True only between a successful Open and the next Close, Disconnect_Event or
            /// disconnect_handler, each of which clears it.
            /// </summary>
            public bool getIsOpen()
            {
                return _IsOpen;
            }


            /// <summary>
            /// Handles a lost link: closes the transport and timer, then marks the device disabled,
            /// which getDisconnect reports as true, and zeroes both state words and checkLiveCount
            /// so status and live counting start from zero once the link is back.
            /// </summary>
            private void disconnect_handler()
            {
                Close();

                System.Diagnostics.Debug.WriteLine("### Device ### Close port of device with index {0} for disconnected!"+ _IPAddr, _index);

                _Enable = false;

                _DeviceState = 0;
                _DeviceState2 = 0;
                checkLiveCount = 0;
            }

        }

}
