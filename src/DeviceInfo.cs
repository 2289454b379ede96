/*
 * Keeps an ordered list of DeviceDetailInfo entries and exposes their settings, readings and run
 * states through methods that take an entry's position in that list. Nearly every method compares
 * the position with the count and returns a fixed default, or does nothing, when it is too large;
 * otherwise it forwards to the entry. addDevice builds and appends an entry, filling its feature
 * flags from GlobalVar lookups by class id, and deleteDevice removes one and renumbers the rest.
 * An entry's disconnect disables it and raises onDisconnectEvent with its position. A separate
 * group assembles Modbus request frames into caller buffers, high byte first, and finishes each
 * one with GlobalVar.modbus_crc16.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;


namespace Battery_Simulator
{
    /// <summary>
    /// Callers name a device by its list position, so a position saved before deleteDevice may
    /// point at a different entry afterwards. The guards only test the upper bound. A negative
    /// position passes them and reaches the list indexer, which throws ArgumentOutOfRangeException
    /// instead of returning the default.
    /// </summary>
    public class DeviceInfo
    {
        /// <summary>
        /// Signature for onDisconnectEvent. The ProcessEventArgs built in Disconnect_Event carries
        /// only the list position of the entry that dropped.
        /// </summary>
        public delegate void DisconnectEventHandler(object sender, ProcessEventArgs e);
        /// <summary>
        /// Raised from Disconnect_Event after the entry has already been disabled. When nothing is
        /// subscribed, the notification is skipped.
        /// </summary>
        public event DisconnectEventHandler onDisconnectEvent;

        /// <summary>
        /// Signature for onUserTextchangeEvent. The args built in UserTextChange_Event carry the
        /// position and the new text together.
        /// </summary>
        public delegate void UserTextEventHandler(object sender, UserTextProcessEventArgs e);
        /// <summary>
        /// Raised by setUserText through UserTextChange_Event, and only after the text has been
        /// stored on an in-range entry.
        /// </summary>
        public event UserTextEventHandler onUserTextchangeEvent;

        /// <summary>
        /// List order defines the position that every public method takes. Each entry's _index must
        /// equal its position, because DisconnectEvent looks the entry up by _index. addDevice sets
        /// _index before appending, and deleteDevice renumbers the later entries to keep the two in
        /// step.
        /// </summary>
        List<DeviceDetailInfo> mDeviceDetail = new List<DeviceDetailInfo>();
        
        /// <summary>
        /// Valid positions run from 0 to this count minus one. addDevice and deleteDevice return
        /// the same value after they change the list.
        /// </summary>
        public int DeviceCount()
        {
            return mDeviceDetail.Count;
        }

        /// <summary>
        /// Empties the list and then starts a new empty one, so the next addDevice assigns _index 0
        /// again. Unlike deleteDevice, this does not detach the DisconnectEvent handler from the
        /// entries it drops.
        /// </summary>
        public void Clear()
        {
            mDeviceDetail.Clear();
            mDeviceDetail = null;
            mDeviceDetail = new List<DeviceDetailInfo>();
        }

        /// <summary>
        /// addDevice enables every new entry, and DisconnectEvent clears the flag. An out-of-range
        /// position reads as false, the same as a disabled device.
        /// </summary>
        public bool getEnable(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getEnable();
        }

        /// <summary>
        /// Like every setter in this class, this is ignored for a position past the end, and the
        /// caller gets no sign that nothing was stored.
        /// </summary>
        public void setEnable(int index, bool b)
        {
            if (index >= mDeviceDetail.Count())
                return ;

            mDeviceDetail[index].setEnable(b);
        }

        /// <summary>
        /// Class id stored by addDevice for entries that are not serial-only; the feature flags
        /// were derived from it at that time. Returns 0 when the position is out of range.
        /// </summary>
        public int getClassID(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getClassID();
        }

        /// <summary>
        /// Counter stored on the entry. Reads as 0 out of range, which looks the same as a counter
        /// that has not counted anything.
        /// </summary>
        public int getMultiSeqRxErrCount(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getMultiSeqRxErrCount();
        }

        /// <summary>
        /// Replaces the counter outright. This class never adds to it itself.
        /// </summary>
        public void setMultiSeqRxErrCount(int index, int count)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setMultiSeqRxErrCount(count);
        }

        /// <summary>
        /// Returns -1 for an out-of-range position. That keeps it apart from 0, which addDevice
        /// treats as the serial-only type, and from 1, the port-addressed type that still gets the
        /// full feature setup.
        /// </summary>
        public int getConnectType(int index)
        {
            if (index >= mDeviceDetail.Count())
                return -1;

            return mDeviceDetail[index].getConnectType();
        }

        /// <summary>
        /// Changes only the stored type. It does not move a value between the COM port and IP
        /// fields that addDevice filled according to the original type.
        /// </summary>
        public void setConnectType(int index, int connect_type)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setConnectionType(connect_type);
        }

        /// <summary>
        /// Set by addDevice when the connection type is 0 or 1. Other types leave it to the entry's
        /// own default. Empty string out of range.
        /// </summary>
        public string getCOMPort(int index)
        {
            if (index >= mDeviceDetail.Count())
                return "";

            return mDeviceDetail[index].getCOMPort();
        }

        /// <summary>
        /// Set by addDevice, together with GlobalVar.NetPort, for connection types other than 0 and
        /// 1. Empty string out of range.
        /// </summary>
        public string getIP(int index)
        {
            if (index >= mDeviceDetail.Count())
                return "";

            return mDeviceDetail[index].getIP();
        }

        /// <summary>
        /// DNS string stored through setDNS. Empty string out of range, the same as every string
        /// getter here.
        /// </summary>
        public string getDNS(int index)
        {
            if (index >= mDeviceDetail.Count())
                return "";

            return mDeviceDetail[index].getDNS();
        }

        /// <summary>
        /// Text given to addDevice or later to setUserText. An out-of-range position gives an empty
        /// string.
        /// </summary>
        public string getUserText(int index)
        {
            if (index >= mDeviceDetail.Count())
                return "";

            return mDeviceDetail[index].getUserText();
        }

        /// <summary>
        /// Host name and domain name are stored through setHostName and setDomainName further down.
        /// Both read back as empty strings out of range.
        /// </summary>
        public string getHostName(int index)
        {
            if (index >= mDeviceDetail.Count())
                return "";

            return mDeviceDetail[index].getHostName();
        }

        public string getDomainName(int index)
        {
            if (index >= mDeviceDetail.Count())
                return "";

            return mDeviceDetail[index].getDomainName();
        }

        /// <summary>
        /// MAC string kept on the entry. addDevice does not set it, so it holds whatever setMAC or
        /// the entry itself stored.
        /// </summary>
        public string getMAC(int index)
        {
            if (index >= mDeviceDetail.Count())
                return "";

            return mDeviceDetail[index].getMAC();
        }

        public void setMAC(int index, string mac)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setMAC(mac);
        }

        /// <summary>
        /// For serial-only entries addDevice stores the same name here and as the model name.
        /// </summary>
        public string getDeviceName(int index)
        {
            if (index >= mDeviceDetail.Count())
                return "";

            return mDeviceDetail[index].getDeviceName();
        }

        /// <summary>
        /// Reads the entry's open flag only. openDevice and closeDevice are the calls that act on
        /// the connection.
        /// </summary>
        public bool getIsOpen(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getIsOpen();
        }

        /// <summary>
        /// Manufacturer string passed into addDevice. Serial-only entries do not get one from
        /// addDevice.
        /// </summary>
        public string getManufacturer(int index)
        {
            if (index >= mDeviceDetail.Count())
                return "";

            return mDeviceDetail[index].getManufacturer();
        }

        /// <summary>
        /// The three firmware strings come from addDevice for entries that are not serial-only.
        /// Each getter returns an empty string out of range.
        /// </summary>
        public string getFWVersion_HMI(int index)
        {
            if (index >= mDeviceDetail.Count())
                return "";

            return mDeviceDetail[index].getFWVersion_HMI();
        }

        public string getFWVersion_KE(int index)
        {
            if (index >= mDeviceDetail.Count())
                return "";

            return mDeviceDetail[index].getFWVersion_KE();
        }

        public string getFWVersion_LT(int index)
        {
            if (index >= mDeviceDetail.Count())
                return "";

            return mDeviceDetail[index].getFWVersion_LT();
        }

        /// <summary>
        /// Overwrites the string that addDevice stored. The KE and LT setters below work the same
        /// way, and all three are ignored out of range.
        /// </summary>
        public void setFWVersion_HMI(int index, string ver)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setFWVersion_HMI(ver);
        }

        public void setFWVersion_KE(int index, string ver)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setFWVersion_KE(ver);
        }

        public void setFWVersion_LT(int index, string ver)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setFWVersion_LT(ver);
        }
        /// <summary>
        /// Opens the entry's connection and passes on its result. It returns false both for a
        /// failed open and for a position past the end.
        /// </summary>
        public bool openDevice(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;
            return mDeviceDetail[index].Open();
        }

        /// <summary>
        /// Closes the entry's connection. Nothing happens for an out-of-range position.
        /// </summary>
        public void closeDevice(int index)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].Close();
        }

        /// <summary>
        /// Display flag stored on the entry. getIsShow reads it back as false out of range.
        /// </summary>
        public void setIsShow(int index, bool b)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setIsShow(b);
        }

        public bool getIsShow(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;
            return mDeviceDetail[index].getIsShow();
        }

        /// <summary>
        /// For serial-only entries this returns the device name, because addDevice stores that name
        /// as the model name too.
        /// </summary>
        public string getModelName(int index)
        {
            if (index >= mDeviceDetail.Count())
                return "";
            return mDeviceDetail[index].getModelName();
        }

        /// <summary>
        /// Serial number passed into addDevice. Empty string out of range.
        /// </summary>
        public string getSerialNumber(int index)
        {
            if (index >= mDeviceDetail.Count())
                return "";
            return mDeviceDetail[index].getSerialNumber();
        }

        /// <summary>
        /// Converts the command text with GlobalVar.ArabicNumStrToHexValue before checking the
        /// position. So the conversion runs, and any exception it throws escapes, even for an
        /// out-of-range position. It then returns the entry's reply bytes, or null.
        /// </summary>
        public byte[] sendMOBUSCommand(int index, string cmd)
        {
            byte[] byteCmd = GlobalVar.ArabicNumStrToHexValue(cmd);
            if (index >= mDeviceDetail.Count())
                return null;

            return mDeviceDetail[index].sendMOBUSCommand(byteCmd);
        }

        /// <summary>
        /// Byte overload. It sends a frame as given, such as one built by the createMOBUSCommand
        /// methods below. Returns null out of range, so a caller must check for null before reading
        /// the reply.
        /// </summary>
        public byte[] sendMOBUSCommand(int index, byte[] Cmp_TxData)
        {
            if (index >= mDeviceDetail.Count())
                return null;

            return mDeviceDetail[index].sendMOBUSCommand(Cmp_TxData);
        }

        /// <summary>
        /// Passes the register number, text and register count through unchanged. Splitting the
        /// text into registers is left to the entry.
        /// </summary>
        public void send_text_string_command(int index, ushort reg_cmd_num, string str_text, int reg_num)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].send_text_string_command(reg_cmd_num, str_text, reg_num);
        }

        /// <summary>
        /// Asks the entry to read its nominal values. Nothing happens out of range.
        /// </summary>
        public void read_nominal_value(int index)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].read_nominal_value();
        }

        /// <summary>
        /// Runs the entry's wait_device_ready. For an out-of-range position it returns at once
        /// without waiting.
        /// </summary>
        public void wait_device_ready(int index)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].wait_device_ready();
        }

        /// <summary>
        /// Sends a text command through the entry and returns its reply. An empty string out of
        /// range looks the same as an empty reply.
        /// </summary>
        public string sendSCPICommand(int index, string cmd)
        {
            if (index >= mDeviceDetail.Count())
                return "";
            return mDeviceDetail[index].sendSCPICommand(cmd);
        }

        /// <summary>
        /// Index value held by the entry and changed through setIndex. Returns 0 out of range,
        /// which is also a valid position, so the result cannot signal failure.
        /// </summary>
        public int getIndex(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getIndex();
        }

        public void setIndex(int index, int i)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setIndex(i);
        }

        /// <summary>
        /// Active function number stored on the entry. Reads as 0 out of range.
        /// </summary>
        public int getActiveFunction(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getActiveFunction();
        }

        public void setActiveFunction(int index, int i)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setActiveFunction(i);
        }

        /// <summary>
        /// Forwards the DHCP choice to the entry. getDHCP, further down, reads it back through the
        /// entry's DHCP method.
        /// </summary>
        public void setDHCP(int index, bool b)
        {
            if (index >= mDeviceDetail.Count())
                return ;
            mDeviceDetail[index].setDHCP(b);
        }

        /// <summary>
        /// Switches the entry's output. getOutput, near the end, reads the state back as false out
        /// of range.
        /// </summary>
        public void setOutput(int index, bool b)
        {
            if (index >= mDeviceDetail.Count())
                return ;
            mDeviceDetail[index].setOutput(b);
        }

        /// <summary>
        /// Power-on output setting. Its getter below falls back to false.
        /// </summary>
        public void setOutputAfterPowerOn(int index, bool b)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setOutputAfterPowerOn(b);
        }

        public bool getOutputAfterPowerOn(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getOutputAfterPowerOn();
        }

        /// <summary>
        /// The feature flags in this run are filled by addDevice from
        /// GlobalVar.get_is_function_support for the class id. These setters overwrite that result,
        /// and the getters return false out of range. addDevice never sets them for entries added
        /// with connection type 0.
        /// </summary>
        public void setIsEthernetSupport(int index, bool b)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setIsEthernetSupport(b);
        }

        public bool getIsEthernetSupport(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getIsEthernetSupport();
        }

        /// <summary>
        /// Analog interface flag, one of the flags addDevice derives from the class id.
        /// </summary>
        public void setIsAnalogInterfaceSupport(int index, bool b)
        {
            if (index >= mDeviceDetail.Count())
                return ;
            mDeviceDetail[index].setIsAnalogInterfaceSupport(b);
        }

        public bool getIsAnalogInterfaceSupport(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getIsAnalogInterfaceSupport();
        }
        /// <summary>
        /// Limit flag. Its setter sits further down, after the resistance flags, and addDevice
        /// fills it from the class id.
        /// </summary>
        public bool getIsLimitSupport(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getIsLimitSupport();
        }

        /// <summary>
        /// Resistance flag. addDevice sets it from the first lookup it makes after storing the
        /// class id.
        /// </summary>
        public void setIsResistanceSupport(int index, bool b)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setIsResistanceSupport(b);
        }

        public bool getIsResistanceSupport(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getIsResistanceSupport();
        }

        /// <summary>
        /// XY table flag, set by addDevice after the other function generator flags.
        /// </summary>
        public void setIsXyTableFunctionGenSupport(int index, bool b)
        {
            if (index >= mDeviceDetail.Count())
                return ;
            mDeviceDetail[index].setIsXyTableFunctionGenSupport(b);
        }

        public bool getIsXyTableFunctionGenSupport(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getIsXyTableFunctionGenSupport();
        }
        /// <summary>
        /// Unlike the yes-or-no flags, this value comes from GlobalVar.get_fg_minimum_time when the
        /// entry is added. Its getter reads 0 out of range.
        /// </summary>
        public void setMinimumTimeFunctionGen(int index, int min)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setMinimumTimeFunctionGen(min);
        }

        public int getMinimumTimeFunctionGen(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getMinimumTimeFunctionGen();
        }

        /// <summary>
        /// Full and simple function generator flags are looked up separately. addDevice may set
        /// both, one or neither depending on the class id.
        /// </summary>
        public void setIsFullFunctionGenSupport(int index, bool b)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setIsFullFunctionGenSupport(b);
        }

        public bool getIsFullFunctionGenSupport(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getIsFullFunctionGenSupport();
        }

        public void setIsSimpleFunctionGenSupport(int index, bool b)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setIsSimpleFunctionGenSupport(b);
        }

        public bool getIsSimpleFunctionGenSupport(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getIsSimpleFunctionGenSupport();
        }

        /// <summary>
        /// PV flag from the class-id lookup; the setter overrides it.
        /// </summary>
        public void setIsPVFunctionGenSupport(int index, bool b)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setIsPVFunctionGenSupport(b);
        }

        public bool getIsPVFunctionGenSupport(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getIsPVFunctionGenSupport();
        }

        /// <summary>
        /// MPPT flag. addDevice looks it up after the Ethernet flag.
        /// </summary>
        public void setIsMpptFunctionGenSupport(int index, bool b)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setIsMpptFunctionGenSupport(b);
        }

        public bool getIsMpptFunctionGenSupport(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getIsMpptFunctionGenSupport();
        }

        /// <summary>
        /// FC flag, taken from the eFG_FCT2_FUNCTION lookup in addDevice.
        /// </summary>
        public void setIsFCFunctionGenSupport(int index, bool b)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setIsFCFunctionGenSupport(b);
        }

        public bool getIsFCFunctionGenSupport(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getIsFCFunctionGenSupport();
        }

        /// <summary>
        /// Battery supply and battery load flags come from two separate lookups in addDevice.
        /// </summary>
        public void setIsBatSupplyFunctionGenSupport(int index, bool b)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setIsBatSupplyFunctionGenSupport(b);
        }

        public bool getIsBatSupplyFunctionGenSupport(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getIsBatSupplyFunctionGenSupport();
        }

        public void setIsBatLoadFunctionGenSupport(int index, bool b)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setIsBatLoadFunctionGenSupport(b);
        }

        public bool getIsBatLoadFunctionGenSupport(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getIsBatLoadFunctionGenSupport();
        }


        /// <summary>
        /// Advance flag, looked up in addDevice right after the plain master/slave flag.
        /// </summary>
        public void setIsMasterSlaveAdvanceSupport(int index, bool b)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setIsMasterSlaveAdvanceSupport(b);
        }

        public bool getIsMasterSlaveAdvanceSupport(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getIsMasterSlaveAdvanceSupport();
        }


        /// <summary>
        /// Resistance actual flag, taken from the eMASTER_RESISTANCE_ACTUAL_FUNCTION lookup in
        /// addDevice.
        /// </summary>
        public void setIsResistanceActualSupport(int index, bool b)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setIsResistanceActualSupport(b);
        }

        public bool getIsResistanceActualSupport(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getIsResistanceActualSupport();
        }


        /// <summary>
        /// Setter for the limit flag whose getter appears earlier. Ignored out of range.
        /// </summary>
        public void setIsLimitSupport(int index, bool b)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setIsLimitSupport(b);
        }

        /// <summary>
        /// Plain master/slave flag. Its advance variant above is stored separately.
        /// </summary>
        public void setIsMasterSlaveSupport(int index, bool b)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setIsMasterSlaveSupport(b);
        }
        public bool getIsMasterSlaveSupport(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getIsMasterSlaveSupport();
        }

        /// <summary>
        /// In the analog settings, the boolean getters return false and the pin selectors return 0
        /// when the position is out of range.
        /// </summary>
        public void setVrefAnalog(int index, bool b)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setVrefAnalog(b);
        }

        /// <summary>
        /// setAnalogRem and setAnalogRemAct store two separate flags. getAnalogRem and
        /// getAnalogRemAct read them back further down.
        /// </summary>
        public void setAnalogRem(int index, bool b)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setAnalogRem(b);
        }
        public void setAnalogRemAct(int index, bool b)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setAnalogRemAct(b);
        }
        public bool getVrefAnalog(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;
            return mDeviceDetail[index].getVrefAnalog();
        }

        /// <summary>
        /// Pin selectors are plain integers stored on the entry. This class does not check their
        /// range.
        /// </summary>
        public int getAnalogPin6(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;
            return mDeviceDetail[index].getAnalogPin6();
        }

        public void setAnalogPin6(int index, int select)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setAnalogPin6(select);
        }

        public int getAnalogPin14(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;
            return mDeviceDetail[index].getAnalogPin14();
        }

        public void setAnalogPin14(int index, int select)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setAnalogPin14(select);
        }

        public int getAnalogPin15(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;
            return mDeviceDetail[index].getAnalogPin15();
        }

        public void setAnalogPin15(int index, int select)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setAnalogPin15(select);
        }

        /// <summary>
        /// The 9_10 selector is stored as one value, separate from the single-pin selectors above.
        /// </summary>
        public int getAnalogPin_9_10(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getAnalogPin_9_10();
        }

        public void setAnalogPin_9_10(int index, int select)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setAnalogPin_9_10(select);
        }

        public bool getAnalogRem(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getAnalogRem();
        }

        public bool getAnalogRemAct(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getAnalogRemAct();
        }

        /// <summary>
        /// Float values under these names read back as 0 out of range. That is also a possible
        /// stored value, so a zero result does not show whether the device exists.
        /// </summary>
        public void setUVD(int index, float vol)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setUVD(vol);
        }

        public float getUVD(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getUVD();
        }


        /// <summary>
        /// OVD pair, same pattern as UVD: store through the entry, 0 out of range.
        /// </summary>
        public void setOVD(int index, float vol)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setOVD(vol);
        }

        public float getOVD(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getOVD();
        }


        /// <summary>
        /// UCD and OCD carry current values, by their parameter name, and follow the same
        /// store-and-read pattern.
        /// </summary>
        public void setUCD(int index, float cur)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setUCD(cur);
        }

        public float getUCD(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getUCD();
        }

        public void setOCD(int index, float cur)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setOCD(cur);
        }

        public float getOCD(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getOCD();
        }

        /// <summary>
        /// OPD takes a power value, by its parameter name. Its getter falls back to 0.
        /// </summary>
        public void setOPD(int index, float pow)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setOPD(pow);
        }

        public float getOPD(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getOPD();
        }

        /// <summary>
        /// The _sink variants are stored on the entry separately from the plain ones above. Each
        /// has its own setter and getter.
        /// </summary>
        public void setUCD_sink(int index, float cur)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setUCD_sink(cur);
        }

        public float getUCD_sink(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getUCD_sink();
        }

        public void setOCD_sink(int index, float cur)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setOCD_sink(cur);
        }

        public float getOCD_sink(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getOCD_sink();
        }

        public void setOPD_sink(int index, float pow)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setOPD_sink(pow);
        }

        public float getOPD_sink(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getOPD_sink();
        }

        /// <summary>
        /// The adjust values are ushort, so they cannot be negative. The setters pass them as
        /// given, and the getters return 0 out of range.
        /// </summary>
        public void setUCD_adjust_sink(int index, ushort adjust)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setUCD_adjust_sink(adjust);
        }

        public ushort getUCD_adjust_sink(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getUCD_adjust_sink();
        }

        public void setOCD_adjust_sink(int index, ushort adjust)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setOCD_adjust_sink(adjust);
        }

        public ushort getOCD_adjust_sink(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getOCD_adjust_sink();
        }

        public void setOPD_adjust_sink(int index, ushort adjust)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setOPD_adjust_sink(adjust);
        }

        public ushort getOPD_adjust_sink(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getOPD_adjust_sink();
        }

        /// <summary>
        /// Plain adjust values for UVD through OPD are also ushort and are stored apart from the
        /// _sink adjust values.
        /// </summary>
        public void setUVD_adjust(int index, ushort adjust)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setUVD_adjust(adjust);
        }

        public ushort getUVD_adjust(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getUVD_adjust();
        }


        public void setOVD_adjust(int index, ushort adjust)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setOVD_adjust(adjust);
        }

        public ushort getOVD_adjust(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getOVD_adjust();
        }


        public void setUCD_adjust(int index, ushort adjust)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setUCD_adjust(adjust);
        }

        public ushort getUCD_adjust(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getUCD_adjust();
        }

        public void setOCD_adjust(int index, ushort adjust)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setOCD_adjust(adjust);
        }

        public ushort getOCD_adjust(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getOCD_adjust();
        }

        public void setOPD_adjust(int index, ushort adjust)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setOPD_adjust(adjust);
        }

        public ushort getOPD_adjust(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getOPD_adjust();
        }

        /// <summary>
        /// In the master/slave settings, boolean getters fall back to false and numeric ones to 0
        /// for a position past the end.
        /// </summary>
        public void setMaster_Slave(int index, bool master)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setMaster_Slave(master);
        }


        public bool getMaster_Slave(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getMaster_Slave();
        }

        /// <summary>
        /// Flag for output behaviour after the PF alarm. Its getter below falls back to false.
        /// </summary>
        public void setOutputAfterPFAlarm(int index, bool on)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setOutputAfterPFAlarm(on);
            
        }

        public bool getOutputAfterPFAlarm(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getOutputAfterPFAlarm();
        }

        /// <summary>
        /// Output-after-remote flag. Same pattern, false out of range.
        /// </summary>
        public void setOutputAfterRemote(int index, bool on)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setOutputAfterRemote(on);
        }

        public bool getOutputAfterRemote(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getOutputAfterRemote();
        }

        /// <summary>
        /// Detection flag, set by addDevice from the eDETECTION_FUNCTION lookup.
        /// </summary>
        public void setIsDetectionSupport(int index, bool b)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setIsDetectionSupport(b);
        }

        public bool getIsDetectionSupport(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getIsDetectionSupport();
        }

        /// <summary>
        /// OVP103 flag, one of the class-id lookups in addDevice.
        /// </summary>
        public void setIsOVP103Support(int index, bool b)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setIsOVP103Support(b);
        }

        public bool getIsOVP103Support(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getIsOVP103Support();
        }

        /// <summary>
        /// Anybus and GPIB flags come from two consecutive lookups in addDevice.
        /// </summary>
        public void setIsAnybusSupport(int index, bool b)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setIsAnybusSupport(b);
        }

        public bool getIsAnybusSupport(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getIsAnybusSupport();
        }

        public void setIsGpibSupport(int index, bool b)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setIsGpibSupport(b);
        }

        public bool getIsGpibSupport(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getIsGpibSupport();
        }

        /// <summary>
        /// Negative terminal flag, set by addDevice from the ePSB_NEGATIVE_FUNCTION lookup.
        /// </summary>
        public void setIsPsbNegativeSupport(int index, bool b)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setIsPsbNegativeSupport(b);
        }

        public bool getIsPsbNegativeSupport(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getIsPsbNegativeSupport();
        }

        /// <summary>
        /// Device10000 flag. addDevice also writes its lookup result to the debug output.
        /// </summary>
        public void setIsDevice10000Support(int index, bool b)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setIsDevice10000Support(b);
        }

        public bool getIsDevice10000Support(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getIsDevice10000Support();
        }

        /// <summary>
        /// Enable, bus termination, bus bias and share bus are four independent flags on the entry.
        /// </summary>
        public void setMaster_Slave_Enable(int index, bool en)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setMaster_Slave_Enable(en);
        }

        public bool getMaster_Slave_Enable(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getMaster_Slave_Enable();
        }

        public void setMaster_Slave_Bus_Termination(int index, bool en)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setMaster_Slave_Bus_Termination(en);
        }

        public bool getMaster_Slave_Bus_Termination(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getMaster_Slave_Bus_Termination();
        }

        public void setMaster_Slave_Bus_Bias(int index, bool en)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setMaster_Slave_Bus_Bias(en);
        }

        public bool getMaster_Slave_Bus_Bias(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getMaster_Slave_Bus_Bias();
        }

        public void setMaster_Slave_Share_Bus(int index, bool share)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setMaster_Slave_Share_Bus(share);
        }

        public bool getMaster_Slave_Share_Bus(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getMaster_Slave_Share_Bus();
        }

        /// <summary>
        /// Init status is a ushort and reads 0 out of range.
        /// </summary>
        public void setMaster_Slave_Init_Status(int index, ushort state)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setMaster_Slave_Init_Status(state);
        }

        public ushort getMaster_Slave_Init_Status(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getMaster_Slave_Init_Status();
        }

        /// <summary>
        /// Slave number as ushort. setSlave_Detected below takes a uint instead.
        /// </summary>
        public void setSlave_Number(int index, ushort num)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setSlave_Number(num);
        }

        public ushort getSlave_Number(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getSlave_Number();
        }

        /// <summary>
        /// Stored as uint. The getter returns 0 out of range, which also reads as nothing detected.
        /// </summary>
        public void setSlave_Detected(int index, uint num)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setSlave_Detected(num);
        }

        public uint getSlave_Detected(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getSlave_Detected();
        }

        /// <summary>
        /// Operation mode is a bool, kept apart from its _sink variant below.
        /// </summary>
        public void setOperation_Mode(int index, bool mode)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setOperation_Mode(mode);
        }

        public bool getOperation_Mode(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getOperation_Mode();
        }

        public void setOperation_Mode_sink(int index, bool mode)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setOperation_Mode_sink(mode);
        }

        public bool getOperation_Mode_sink(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getOperation_Mode_sink();
        }


        /// <summary>
        /// Voltage control speed is stored as a bool. Its getter falls back to false.
        /// </summary>
        public void set_Voltage_Control_Speed(int index, bool mode)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].set_Voltage_Control_Speed(mode);
        }

        public bool get_Voltage_Control_Speed(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].get_Voltage_Control_Speed();
        }

        /// <summary>
        /// Integer mode for switching master/slave off. 0 out of range.
        /// </summary>
        public void setOff_Master_Slave(int index, int mode)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setOff_Master_Slave(mode);
        }

        public int getOff_Master_Slave(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getOff_Master_Slave();
        }

        /// <summary>
        /// Flag stored on the entry for whether settings are open. This class does not open any
        /// window itself.
        /// </summary>
        public void setSettings_is_open(int index, bool open)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setSettings_is_open(open);
        }

        public bool getSettings_is_open(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getSettings_is_open();
        }

        /// <summary>
        /// Change marker stored on the entry. Whoever reads it must also reset it, because this
        /// class never clears it.
        /// </summary>
        public void setSlaveCountChange(int index, bool count_change)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setSlaveCountChange(count_change);
        }

        public bool getSlaveCountChange(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getSlaveCountChange();
        }

        /// <summary>
        /// Address stored as int. 0 out of range, which may also be a real address.
        /// </summary>
        public void setMaster_Slave_Addr(int index, int addr)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setMaster_Slave_Addr(addr);
        }

        public int getMaster_Slave_Addr(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getMaster_Slave_Addr();
        }

        /// <summary>
        /// The limit setters from here through setRmax_sink only store values through the entry.
        /// Their getters are grouped further down with getOVP.
        /// </summary>
        public void setOVP(int index, float vol)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setOVP(vol);
        }

        public void setUmin(int index, float vol)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setUmin(vol);
        }

        public void setUmax(int index, float vol)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setUmax(vol);
        }

        public void setImin(int index, float current)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setImin(current);
        }

        public void setImax(int index, float current)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setImax(current);
        }

        public void setPmax(int index, float power)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setPmax(power);
        }

        public void setRmax(int index, float resis)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setRmax(resis);
        }

        /// <summary>
        /// The sink limits for current, power and resistance are kept separately from the plain
        /// limits above.
        /// </summary>
        public void setImin_sink(int index, float current)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setImin_sink(current);
        }

        public void setImax_sink(int index, float current)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setImax_sink(current);
        }

        public void setPmax_sink(int index, float power)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setPmax_sink(power);
        }

        public void setRmax_sink(int index, float resis)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setRmax_sink(resis);
        }

        /// <summary>
        /// 0 out of range, the same fallback used by every float getter in this class.
        /// </summary>
        public float getOVP(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getOVP();
        }

        /// <summary>
        /// Ethernet connect timeout as an int. 0 out of range.
        /// </summary>
        public int getEthernetConnectTimeout(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEthernetConnectTimeout();
        }

        /// <summary>
        /// Ignored out of range. The timeout is passed as given, and nothing here checks it for
        /// zero or negative values.
        /// </summary>
        public void setEthernetConnectTimeout(int index, int timeout)
        {
            if (index >= mDeviceDetail.Count())
                return;
                mDeviceDetail[index].setEthernetConnectTimeout(timeout);
        }
        
        /// <summary>
        /// Getters for the values stored through setUmin to setRmax_sink. Each returns 0 out of
        /// range.
        /// </summary>
        public float getUmin(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getUmin();
        }

        public float getUmax(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getUmax();
        }

        public float getImin(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getImin();
        }

        public float getImax(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getImax();
        }

        public float getPmax(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getPmax();
        }

        public float getRmax(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getRmax();
        }

        public float getImin_sink(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getImin_sink();
        }

        public float getImax_sink(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getImax_sink();
        }

        public float getPmax_sink(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getPmax_sink();
        }

        public float getRmax_sink(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getRmax_sink();
        }

        /// <summary>
        /// OCP and its _sink variant are separate stored values, as are OPP and OPP_sink below.
        /// </summary>
        public void setOCP(int index, float cur)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setOCP(cur);
        }

        public float getOCP(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getOCP();
        }

        public void setOCP_sink(int index, float cur)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setOCP_sink(cur);
        }

        public float getOCP_sink(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getOCP_sink();
        }

        public void setOPP_sink(int index, float pow)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setOPP_sink(pow);
        }

        public float getOPP_sink(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getOPP_sink();
        }

        public void setOPP(int index, float pow)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setOPP(pow);
        }

        public float getOPP(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getOPP();
        }

        /// <summary>
        /// Stores the text on the entry, then raises onUserTextchangeEvent with the same position
        /// and text. An out-of-range position returns before either step, so no event fires.
        /// </summary>
        public void setUserText(int index, string s)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setUserText(s);

            UserTextChange_Event(index, s);     //tell ui change text before disconnect
        }

        /// <summary>
        /// Host name is only stored. Unlike setUserText, no event is raised.
        /// </summary>
        public void setHostName(int index, string s)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setHostName(s);
        }

        public void setDomainName(int index, string s)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setDomainName(s);
        }

        /// <summary>
        /// Port is stored as given. addDevice uses GlobalVar.NetPort instead of this setter.
        /// </summary>
        public void setPort(int index, int Port)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setPort(Port);
        }

        /// <summary>
        /// One-argument form. addDevice uses a two-argument form on the entry that also passes
        /// GlobalVar.NetPort.
        /// </summary>
        public void setIP(int index, string s)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setIP(s);
        }

        public void setDNS(int index, string s)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setDNS(s);
        }

        /// <summary>
        /// Net mask and gateway strings are stored as given. getNetMask and getGateway read them
        /// back near the Modbus builders.
        /// </summary>
        public void setNetMask(int index, string s)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setNetMask(s);
        }

        public void setGateway(int index, string s)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setGateway(s);
        }

        /// <summary>
        /// Nominal values are plain floats on the entry. Each getter falls back to 0.
        /// </summary>
        public void setNominalVoltage(int index, float f)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setNominalVoltage(f);
        }

        public float getNominalVoltage(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getNominalVoltage();
        }

        public float getNominalPower(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getNominalPower();
        }


        /// <summary>
        /// Actual current as the entry reports it. The _no_rounding getters further down read the
        /// entry's separate unrounded values.
        /// </summary>
        public float getActualCurrent(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getActualCurrent();
        }

        /// <summary>
        /// State word as uint. 0 out of range, so a caller cannot tell a missing device from a
        /// state with no bits set.
        /// </summary>
        public uint getDeviceState(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getDeviceState();
        }

        /// <summary>
        /// Second state word, same rules as getDeviceState.
        /// </summary>
        public uint getDeviceState2(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getDeviceState2();
        }

        /// <summary>
        /// Bookkeeping for a multi-device view: icon index, group number and name, and select and
        /// check marks. Numeric getters give 0, strings an empty string and flags false when out of
        /// range.
        /// </summary>
        public int getMultiDeviceIconIndex(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;
            return mDeviceDetail[index].getMultiDeviceIconIndex();
        }

        public void setMultiDeviceIconIndex(int index, int image_index)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setMultiDeviceIconIndex(image_index);
        }

        public int getMultiGroupNumber(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getMultiGroupNumber();
        }

        public void setMultiGroupNumber(int index, int number)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setMultiGroupNumber(number);
        }

        public string getMultiGroupName(int index)
        {
            if (index >= mDeviceDetail.Count())
                return "";
            return mDeviceDetail[index].getMultiGroupName();
        }

        public void setMultiGroupName(int index, string name)
        {
            if (index >= mDeviceDetail.Count())
                return;
            
            mDeviceDetail[index].setMultiGroupName(name);
        }

        /// <summary>
        /// Select and check are two separate flags on the entry.
        /// </summary>
        public bool getMultiSelect(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;
            return mDeviceDetail[index].getMultiSelect();
        }

        public void setMultiSelect(int index, bool select)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setMultiSelect(select);
        }

        public bool getMultiCheck(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;
            return mDeviceDetail[index].getMultiCheck();
        }

        public void setMultiCheck(int index, bool check)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setMultiCheck(check);
        }

        /// <summary>
        /// Takes a device position and returns the row that the entry recorded. The two numbers are
        /// independent, so a row index must not be used to index this list.
        /// </summary>
        public int getMultiRowIndex(int device_index)
        {
            if (device_index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[device_index].getMultiRowIndex();
        }

        public void setMultiRowIndex(int device_index, int row_index)
        {
            if (device_index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[device_index].setMultiRowIndex(row_index);
        }

 

       /// <summary>
       /// Actual power reading. 0 out of range.
       /// </summary>
       public float getActualPower(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getActualPower();
        }

        /// <summary>
        /// Stores nominal power. getNominalPower above reads it back.
        /// </summary>
        public void setNominalPower(int index, float f)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setNominalPower(f);
        }

        public void setNominalCurrent(int index, float f)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setNominalCurrent(f);
        }

        public float getNominalCurrent(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getNominalCurrent();
        }

        /// <summary>
        /// Resistance max and min are stored separately. Nothing here checks that min stays below
        /// max.
        /// </summary>
        public void setNominalResistanceMax(int index, float f)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setNominalResistanceMax(f);
        }

        public float getNominalResistanceMax(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getNominalResistanceMax();
        }


        public void setNominalResistanceMin(int index, float f)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setNominalResistanceMin(f);
        }

        public float getNominalResistanceMin(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getNominalResistanceMin();
        }

        /// <summary>
        /// AnyBus text fields pass through as given. Their getters return an empty string out of
        /// range.
        /// </summary>
        public void setAnyBusProfinetStationName(int index, string text)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setAnyBusProfinetStationName(text);
        }

        public string getAnyBusProfinetStationName(int index)
        {
            if (index >= mDeviceDetail.Count())
                return "";
            return mDeviceDetail[index].getAnyBusProfinetStationName();
        }

        public void setAnyBusUserDescription(int index, string text)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setAnyBusUserDescription(text);
        }

        public string getAnyBusUserDescription(int index)
        {
            if (index >= mDeviceDetail.Count())
                return "";
            return mDeviceDetail[index].getAnyBusUserDescription();
        }

        /// <summary>
        /// The date is handled as a plain string. This class neither parses nor checks it.
        /// </summary>
        public void setAnyBusUserInstallationDate(int index, string date)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setAnyBusUserInstallationDate(date);
        }

        public string getAnyBusUserInstallationDate(int index)
        {
            if (index >= mDeviceDetail.Count())
                return "";
            return mDeviceDetail[index].getAnyBusUserInstallationDate();
        }

        public void setAnyBusUserFunctionTag(int index, string tag)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setAnyBusUserFunctionTag(tag);
        }

        public string getAnyBusUserFunctionTag(int index)
        {
            if (index >= mDeviceDetail.Count())
                return "";
            return mDeviceDetail[index].getAnyBusUserFunctionTag();
        }

        public void setAnyBusUserLocationTag(int index, string tag)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setAnyBusUserLocationTag(tag);
        }

        public string getAnyBusUserLocationTag(int index)
        {
            if (index >= mDeviceDetail.Count())
                return "";
            return mDeviceDetail[index].getAnyBusUserLocationTag();
        }

        /// <summary>
        /// Per-port connection speeds are plain ints, one field for each port.
        /// </summary>
        public void setAnyBusConnectionSpeedPort1(int index, int speed)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setAnyBusConnectionSpeedPort1(speed);
        }

        public int getAnyBusConnectionSpeedPort1(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getAnyBusConnectionSpeedPort1();
        }

        public void setAnyBusConnectionSpeedPort2(int index, int speed)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setAnyBusConnectionSpeedPort2(speed);
        }

        public int getAnyBusConnectionSpeedPort2(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getAnyBusConnectionSpeedPort2();
        }


        /// <summary>
        /// GPIB address, Profibus id number and slave address are ushorts and read 0 out of range.
        /// </summary>
        public ushort getAnyBusGpibAddress(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;
            return mDeviceDetail[index].getAnyBusGpibAddress();
        }

        public void setAnyBusGpibAddress(int index, ushort address)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setAnyBusGpibAddress(address);
        }

        public ushort getAnyBusProfibusIdNumber(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;
            return mDeviceDetail[index].getAnyBusProfibusIdNumber();
        }

        public void setAnyBusProfibusIdNumber(int index, ushort num)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setAnyBusProfibusIdNumber(num);
        }

        public ushort getAnyBusSlaveAddress(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;
            return mDeviceDetail[index].getAnyBusSlaveAddress();
        }

        public void setAnyBusSlaveAddress(int index, ushort addr)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setAnyBusSlaveAddress(addr);
        }

        /// <summary>
        /// CAN cyclic read time values are ushorts: two limits, an actual, a set and a status. Each
        /// has its own field.
        /// </summary>
        public void setAnyBusCanCyclicReadTimeLimit1(int index, ushort limit)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setAnyBusCanCyclicReadTimeLimit1(limit);
        }

        public ushort getAnyBusCanCyclicReadTimeLimit1(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getAnyBusCanCyclicReadTimeLimit1();
        }

        public void setAnyBusCanCyclicReadTimeLimit2(int index, ushort limit)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setAnyBusCanCyclicReadTimeLimit2(limit);
        }

        public ushort getAnyBusCanCyclicReadTimeLimit2(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getAnyBusCanCyclicReadTimeLimit2();
        }

        public void setAnyBusCanCyclicReadTimeActual(int index, ushort actual)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setAnyBusCanCyclicReadTimeActual(actual);
        }

        public ushort getAnyBusCanCyclicReadTimeActual(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getAnyBusCanCyclicReadTimeActual();
        }

        public void setAnyBusCanCyclicReadTimeSet(int index, ushort set)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setAnyBusCanCyclicReadTimeSet(set);
        }

        public ushort getAnyBusCanCyclicReadTimeSet(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getAnyBusCanCyclicReadTimeSet();
        }

        public void setAnyBusCanCyclicReadTimeStatus(int index, ushort status)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setAnyBusCanCyclicReadTimeStatus(status);
        }

        public ushort getAnyBusCanCyclicReadTimeStatus(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getAnyBusCanCyclicReadTimeStatus();
        }

        /// <summary>
        /// CAN ids are stored as uint. 0 out of range, which may also be a real id.
        /// </summary>
        public void setAnyBusCanCyclicSend(int index, uint id)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setAnyBusCanCyclicSend(id);
        }

        public uint getAnyBusCanCyclicSend(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getAnyBusCanCyclicSend();
        }

        public void setAnyBusCanCyclicRead(int index, uint id)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setAnyBusCanCyclicRead(id);
        }

        public uint getAnyBusCanCyclicRead(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getAnyBusCanCyclicRead();
        }

        public void setAnyBusCanBroadcastId(int index, uint id)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setAnyBusCanBroadcastId(id);
        }

        public uint getAnyBusCanBroadcastId(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getAnyBusCanBroadcastId();
        }

        public void setAnyBusCanBaseId(int index, uint id)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setAnyBusCanBaseId(id);
        }

        public uint getAnyBusCanBaseId(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getAnyBusCanBaseId();
        }

        /// <summary>
        /// Data length setting stored as a bool.
        /// </summary>
        public void setAnyBusCanDataLen(int index, bool on)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setAnyBusCanDataLen(on);
        }

        public bool getAnyBusCanDataLen(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;
            return mDeviceDetail[index].getAnyBusCanDataLen();
        }

        /// <summary>
        /// Type, baud rate and timeout are ints. Each getter returns 0 out of range.
        /// </summary>
        public void setAnyBusType(int index, int type)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setAnyBusType(type);
        }

        public int getAnyBusType(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;
            return mDeviceDetail[index].getAnyBusType();
        }

        public void setAnyBusBaudrate(int index, int baud)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setAnyBusBaudrate(baud);
        }

        public int getAnyBusBaudrate(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;
            return mDeviceDetail[index].getAnyBusBaudrate();
        }

        public void setAnyBusConnectionTimeoutMs(int index, int ms)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setAnyBusConnectionTimeoutMs(ms);
        }

        public int getAnyBusConnectionTimeoutMs(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;
            return mDeviceDetail[index].getAnyBusConnectionTimeoutMs();
        }

        /// <summary>
        /// ID format and termination are bools. false out of range.
        /// </summary>
        public void setAnyBusCanIdFormat(int index, bool format)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setAnyBusCanIdFormat(format);
        }

        public bool getAnyBusCanIdFormat(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;
            return mDeviceDetail[index].getAnyBusCanIdFormat();
        }

        public void setAnyBusCanTermination(int index, bool on)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setAnyBusCanTermination(on);
        }

        public bool getAnyBusCanTermination(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;
            return mDeviceDetail[index].getAnyBusCanTermination();
        }



        /// <summary>
        /// Unrounded readings kept on the entry next to the rounded values that getActualVoltage
        /// and its siblings return.
        /// </summary>
        public float getActualVoltage_no_rounding(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getActualVoltage_no_rounding();
        }

        public float getActualCurrent_no_rounding(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getActualCurrent_no_rounding();
        }

        public float getActualPower_no_rounding(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getActualPower_no_rounding();
        }

        /// <summary>
        /// Rounded actual voltage. 0 out of range.
        /// </summary>
        public float getActualVoltage(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getActualVoltage();
        }

        /// <summary>
        /// Preset values are stored separately from the actual readings. Each returns 0 out of
        /// range.
        /// </summary>
        public float getPresetVoltage(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getPresetVoltage();
        }


        public float getPresetCurrent(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getPresetCurrent();
        }

        /// <summary>
        /// Sink presets for current, power and resistance, stored apart from the plain presets.
        /// </summary>
        public float getPresetCurrent_sink(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getPresetCurrent_sink();
        }

        public float getPresetPower_sink(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getPresetPower_sink();
        }

        public float getPresetResistance_sink(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getPresetResistance_sink();
        }

        public float getPresetPower(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getPresetPower();
        }


        public float getPresetResistance(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getPresetResistance();
        }

        /// <summary>
        /// Access mode as an int. 0 out of range.
        /// </summary>
        public int getAccessMode(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getAccessMode();
        }
            
        /// <summary>
        /// Config mode flag. false out of range.
        /// </summary>
        public bool getConfigMode(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getConfigMode();
        }

        /// <summary>
        /// Device mode as an int. 0 out of range.
        /// </summary>
        public int getDeviceMode(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getDeviceMode();
        }

        /// <summary>
        /// Passes on the entry's refresh result. false out of range, the same as a failed refresh.
        /// </summary>
        public bool refresh_nominal_for_master_slave(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;
            return mDeviceDetail[index].refresh_nominal_for_master_slave();
        }

        /// <summary>
        /// Returns true when the position is out of range. It is the only getter here whose
        /// fallback reports a problem instead of a neutral value.
        /// </summary>
        public bool getError(int index)
        {
            if (index >= mDeviceDetail.Count())
                return true;

            return mDeviceDetail[index].getError();
        }

        /// <summary>
        /// Has no position check, so a position equal to or past the count throws
        /// ArgumentOutOfRangeException from the list indexer instead of being ignored. Callers must
        /// pass a valid position.
        /// </summary>
        public void restore_necessary_settings(int index)
        {
            mDeviceDetail[index].restore_necessary_settings();
        }


        //------------------------------
        //modbus command
        //------------------------------
        public int createMOBUSCommand(byte addr, byte function_code, ushort Modbus_address, ushort data, byte[] cmdbuf)
        {
            // Builds address, function code, register address and one 16-bit value, which is 6
            // bytes before the checksum step. Example: addr 1, function 6, register 0x0100 and
            // data 0x0005 give 01 06 01 00 00 05, then GlobalVar.modbus_crc16 is called with 6.
            // cmdbuf must be long enough, because nothing here checks its size.
            int index = 0;

            cmdbuf[index] = addr;
            index++;

            cmdbuf[index] = function_code; //function code
            index++;

            // assign_UInt16 writes the high byte first and returns the next free position, which
            // is why each call reassigns index.
            index = assign_UInt16(cmdbuf, Modbus_address, index);
            index = assign_UInt16(cmdbuf, data, index);
            // The checksum helper receives the count of bytes written so far, and its return
            // replaces index as the length handed back to the caller.
            index = GlobalVar.modbus_crc16(cmdbuf, index);

            return index;
        }

        public int createMOBUSCommand_Preset_UIP(byte addr, byte function_code, ushort Modbus_address, ushort data_U, ushort data_I, ushort data_P, byte[] cmdbuf)
        {
            // Same header as createMOBUSCommand, followed by three 16-bit values in U, I, P order
            // with no count or length byte, so 10 bytes come before the checksum.
            int index = 0;

            cmdbuf[index] = addr;
            index++;

            cmdbuf[index] = function_code; //function code
            index++;

            index = assign_UInt16(cmdbuf, Modbus_address, index);
            index = assign_UInt16(cmdbuf, data_U, index);
            index = assign_UInt16(cmdbuf, data_I, index);
            index = assign_UInt16(cmdbuf, data_P, index);
            index = GlobalVar.modbus_crc16(cmdbuf, index);

            return index;
        }

        public int createMOBUSCommand_stringByte(byte addr, byte function_code, ushort Modbus_address, byte[] string_byte, byte[] cmdbuf, int reg_num)
        {
            // Copies exactly reg_num * 2 bytes from string_byte after the register address, with
            // no register count or length byte. If string_byte is shorter,
            // IndexOutOfRangeException escapes, because there is no try here.
            int index = 0;

            cmdbuf[index] = addr;
            index++;

            cmdbuf[index] = function_code; //function code
            index++;

            index = assign_UInt16(cmdbuf, Modbus_address, index);

            // Each register carries two bytes, so reg_num 3 copies string_byte bytes 0 to 5 into
            // cmdbuf positions 4 to 9.
            for (int i = 0; i < reg_num * 2; i++)
            {
                 cmdbuf[index] = string_byte[i];
                index++;
            }

            index = GlobalVar.modbus_crc16(cmdbuf, index);

            return index;
        }

        public int createModbusReadCommand(byte addr, byte function_code, ushort Modbus_address, ushort reg_len,byte[] cmdbuf)
        {
            // Read request made of the register address and then the register count, both high
            // byte first, giving 6 bytes before the checksum. Example: register 0x0010 and reg_len
            // 2 put 00 10 00 02 into positions 2 to 5.
            int index = 0;

            cmdbuf[index] = addr;
            index++;

            cmdbuf[index] = function_code; //function code
            index++;

            index = assign_UInt16(cmdbuf,Modbus_address, index);
            index = assign_UInt16(cmdbuf, reg_len, index);
            index = GlobalVar.modbus_crc16(cmdbuf, index);

            return index;
        }

        public int createMOBUSCommand_Int16_Data(byte addr, byte function_code, ushort Modbus_address, short data, byte[] cmdbuf)
        {
            // Same layout as createMOBUSCommand, but the value is signed. assign_Int16 writes its
            // two's-complement bytes, so -1 is sent as FF FF.
            int index = 0;

            cmdbuf[index] = addr;
            index++;

            cmdbuf[index] = function_code; //function code
            index++;

            index = assign_UInt16(cmdbuf, Modbus_address, index);
            index = assign_Int16(cmdbuf, data, index);
            index = GlobalVar.modbus_crc16(cmdbuf, index);

            return index;
        }

        public int createMOBUSCommand_0x10(byte addr, byte function_code, ushort Modbus_address, int length, ushort reg_num, uint data, byte[] cmdbuf)
        {
            // Writes one 32-bit value to several registers: address, function code, register
            // address, register count, a length byte from the caller and then four data bytes, 11
            // bytes before the checksum. Nothing here checks that length or reg_num matches the
            // four bytes written; keeping them consistent is up to the caller.
            int index = 0;

            try
            {
                cmdbuf[index] = addr;
                index++;

                cmdbuf[index] = function_code; //function code
                index++;

                index = assign_UInt16(cmdbuf, Modbus_address, index);
                index = assign_UInt16(cmdbuf, reg_num, index);

                // The byte cast keeps only the low 8 bits, so a length of 260 would be sent as 4.
                cmdbuf[index] = (byte)length;        //data length
                index++;

                // Written high byte first: 0x00010002 is sent as 00 01 00 02, filling two
                // registers.
                index = assign_UInt32(cmdbuf, data, index);
                index = GlobalVar.modbus_crc16(cmdbuf, index);
            }
            catch
            {
                // After the message, the method still returns the number of bytes written before
                // the failure, not 0 as the _U16 and _Float builders do.
                MessageBox.Show(GlobalVar.language_terminal_enter_correct_data);
            }

            return index;
        }


        public int createMOBUSCommand_0x10_pv_day_trend(uint data_index, ushort EorU, ushort TorI, uint time, byte[] cmdbuf)
        {
            // Fixed frame: address byte 0, function code 16, register 12010, six registers and a
            // length byte of 12, followed by data_index, EorU, TorI and time. The header is 7
            // bytes and the data is 4 + 2 + 2 + 4 = 12, so the checksum step receives 19.
            int index = 0;
            // Twelve data bytes: two 32-bit fields of two registers each, plus two 16-bit fields
            // of one register each.
            ushort reg_num = 6; //3+3
            try
            {
                 cmdbuf[index] = 0;
                index++;

                // 16 is the Modbus function code for writing multiple registers.
                cmdbuf[index] = 16; //function code
                index++;

                // 12010 is sent as 2E EA.
                index = assign_UInt16(cmdbuf, 12010, index);
                index = assign_UInt16(cmdbuf, reg_num, index);

                // reg_num * 2 = 12, which must match the twelve bytes written below.
                cmdbuf[index] = (byte)(reg_num*2);        //data length
                index++;

                index = assign_UInt32(cmdbuf, data_index, index);

                index = assign_UInt16(cmdbuf, EorU, index);
                index = assign_UInt16(cmdbuf, TorI, index);
                index = assign_UInt32(cmdbuf, time, index);

                index = GlobalVar.modbus_crc16(cmdbuf, index);
            }
            catch
            {
                Debug.WriteLine("### FuncGen ### createMOBUSCommand_0x10_pv_day_trend() exception!");
                // Returns 0 instead of a partial length, so a caller can tell that no frame was
                // built.
                return 0;
            }

            return index;
        }

        

        public int createMOBUSCommand_0x10_ASCII(byte addr, byte function_code, ushort Modbus_address, int length, ushort reg_num, string data_str, byte[] cmdbuf)
        {
            // Writes data_str after the multiple-register header as exactly reg_num * 2 bytes,
            // using Encoding.Default. Shorter encodings are padded with zero bytes and longer ones
            // are cut. Example: reg_num 3 and text AB give 41 42 00 00 00 00.
            int index = 0;

            try
            {
                cmdbuf[index] = addr;
                index++;

                cmdbuf[index] = function_code; //function code
                index++;

                index = assign_UInt16(cmdbuf, Modbus_address, index);
                index = assign_UInt16(cmdbuf, reg_num, index);

                cmdbuf[index] = (byte)length;        //data length
                index++;

                // Encoding.Default depends on the runtime and system settings, so text with
                // non-ASCII characters can encode to different bytes on different machines.
                byte[] ASCIIValues = null;
                ASCIIValues = Encoding.Default.GetBytes(data_str);
                for (int i = 0; i < reg_num*2; i++)
                {
                    // The limit is the encoded byte count, so multi-byte characters are sent whole.
                    if (i < ASCIIValues.Length)
                        cmdbuf[index] = ASCIIValues[i];
                    else
                        cmdbuf[index] = 0;
                    index++;
                }
                
                index = GlobalVar.modbus_crc16(cmdbuf, index);
            }
            catch
            {
                // As in createMOBUSCommand_0x10, a failure shows a message and returns the partial
                // byte count.
                MessageBox.Show(GlobalVar.language_terminal_enter_correct_data);
            }
            return index;
        }

        public int createMOBUSCommand_0x10_U16(byte addr, byte function_code, ushort Modbus_address, int length, ushort reg_num, string data_str, byte[] cmdbuf)
        {
            // Parses data_str as hexadecimal in groups of four characters, one group per register,
            // and writes the values high byte first after the multiple-register header. Groups
            // beyond reg_num are dropped and missing ones are sent as 0.
            int index = 0;
            try
            {
                int data_len = data_str.Length;
                // One more slot than there are full groups, which leaves room for a trailing short
                // group. For 8 characters that is 3 slots, of which 2 are used.
                int size = (data_len / 4)+1;

                string[] values = new string[size]; ;

                int offset = 4;
                int count = 0;

                // Steps four characters at a time and shortens the last piece, so 12345 splits
                // into 1234 and 5. An empty string leaves count at 0.
                for (int i = 0; i < data_len; i = i + offset)
                {
                    if (i + offset > data_len) offset = data_len - i;
                    values[count] = data_str.Substring(i, offset);
                    count++;
                }

                // Example with reg_num 3 and text 12345: values 0x1234, 0x0005 and a padded 0,
                // sent as 12 34 00 05 00 00.
                ushort[] hex_value = new ushort[reg_num];
                for (int i = 0; i < reg_num; i++)
                {
                    // Convert.ToUInt16 with base 16 throws FormatException on a non-hex character
                    // such as G, and that exception lands in the catch below.
                    if (i < count)
                        hex_value[i] = Convert.ToUInt16(values[i], 16);
                    else
                        hex_value[i] = 0;
                }

                cmdbuf[index] = addr;
                index++;

                cmdbuf[index] = function_code; //function code
                index++;

                index = assign_UInt16(cmdbuf, Modbus_address, index);
                index = assign_UInt16(cmdbuf, reg_num, index);

                cmdbuf[index] = (byte)length;        //data length
                index++;

                for (int i = 0; i < reg_num; i++)
                {
                    cmdbuf[index] = (byte)(hex_value[i] >> 8);
                    index++;
                    cmdbuf[index] = (byte)(hex_value[i]);
                    index++;
                }
                index = GlobalVar.modbus_crc16(cmdbuf, index);
            }
            catch
            {
                // Any failure, including a null data_str, bad hex or a short buffer, shows the
                // hex-format message and returns 0.
                MessageBox.Show(GlobalVar.language_terminal_data_type_hex_ng);
                return 0;
            }
            return index;
        }


        public int createMOBUSCommand_0x10_Float(byte addr, byte function_code, ushort Modbus_address, int length, ushort reg_num, byte[] data_array, byte[] cmdbuf, int data_array_len)
        {
            // Copies data_array_len * 4 bytes from data_array as they are, so the caller supplies
            // each 32-bit value already in the byte order the device expects. The length byte and
            // reg_num are also taken as given.
            int index = 0;

            try
            {
                cmdbuf[index] = addr; 
                index++;

                cmdbuf[index] = function_code; //function code
                index++;

                index = assign_UInt16(cmdbuf, Modbus_address, index);
                index = assign_UInt16(cmdbuf, reg_num, index);

                cmdbuf[index] = (byte)length;        //data length
                index++;

                // Example: data_array_len 2 copies 8 bytes, which fits a reg_num of 4 and a length
                // of 8.
                for(int i=0;i<data_array_len*4;i++)
                {
                    cmdbuf[index] = data_array[i];
                    index++;
                }
                
                index = GlobalVar.modbus_crc16(cmdbuf, index);
            }
            catch
            {
                MessageBox.Show(GlobalVar.language_terminal_enter_correct_data);
                // An array shorter than data_array_len * 4, or a cmdbuf that is too small, throws
                // inside the try, and the method returns 0 after the message.
                return 0;
            }
            return index;
        }

        public int createMOBUSCommand_update_0x10(byte addr, byte function_code, ushort Modbus_address, ushort number, byte[] data, byte[] cmdbuf)
        {
            // Writes number registers taken from data. Unlike the other multiple-register
            // builders, it derives the length byte itself as number * 2. It has no try, so a short
            // data or cmdbuf throws IndexOutOfRangeException to the caller.
            int index = 0;
            // The cast keeps the low 8 bits. number 100 gives 200, while number 128 gives 256,
            // which is stored as 0, and then no data bytes are copied.
            byte number_byte = (byte)(number*2);

            cmdbuf[index] = addr;
            index++;

            cmdbuf[index] = function_code; //function code
            index++;

            index = assign_UInt16(cmdbuf, Modbus_address, index);
            index = assign_UInt16(cmdbuf, number, index);

            cmdbuf[index] = number_byte;       //data length
            index++;

            // Loops over the byte count, not the register count, so the number of bytes copied
            // always equals the length byte sent.
            for (int i = 0; i < number_byte; i++)
            {
                cmdbuf[index] = data[i];
                index++;
            }
            index = GlobalVar.modbus_crc16(cmdbuf, index);

            return index;
        }

        /// <summary>
        /// Writes val high byte first at pos and pos + 1 and returns pos + 2, so 0x1234 becomes 12
        /// 34.
        /// </summary>
        private int assign_UInt16(byte[] buf, ushort val, int pos)
        {
            buf[pos] = (byte)(val >> 8);
            buf[pos + 1] = (byte)val ;
            return pos + 2;
        }

        /// <summary>
        /// Shifting a negative short keeps the sign bits, and the byte casts keep the low eight, so
        /// -2 becomes FF FE.
        /// </summary>
        private int assign_Int16(byte[] buf, short val, int pos)
        {
            buf[pos] = (byte)(val >> 8);
            buf[pos + 1] = (byte)val ;
            return pos + 2;
        }

        /// <summary>
        /// Masks out each byte and writes them most significant first, returning pos + 4, so
        /// 0x0A0B0C0D becomes 0A 0B 0C 0D.
        /// </summary>
        private int assign_UInt32(byte[] buf, uint val, int pos)
        {
            buf[pos] = (byte)((val & 0xFF000000) >> 24);
            buf[pos + 1] =(byte)((val & 0x00FF0000) >> 16);
            buf[pos + 2] =(byte)((val & 0x0000FF00) >> 8);
            buf[pos + 3] =(byte)(val & 0x000000FF); 
            return pos + 4;
        }
        /// <summary>
        /// Asks the entry to read its full status. Nothing happens out of range.
        /// </summary>
        public void read_all_device_status(int index)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].read_all_device_status();
        }

        /// <summary>
        /// Asks the entry to refresh its limits. The limit getters above then read whatever the
        /// entry stored.
        /// </summary>
        public void refreshDeviceLimit(int index)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].refreshDeviceLimit();
        }



        public string getNetMask(int index)
        {
            if (index >= mDeviceDetail.Count())
                return "";
            return mDeviceDetail[index].getNetMask();
        }

        /// <summary>
        /// Forwards to the entry's getGatewat. Empty string out of range.
        /// </summary>
        public string getGateway(int index)
        {
            if (index >= mDeviceDetail.Count())
                return "";
            return mDeviceDetail[index].getGatewat();
        }

        /// <summary>
        /// Port as stored on the entry. 0 out of range.
        /// </summary>
        public int getPort(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;
            return mDeviceDetail[index].getPort();
        }

        /// <summary>
        /// Reads the entry's DHCP method, the counterpart of setDHCP. false out of range.
        /// </summary>
        public bool getDHCP(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;
            return mDeviceDetail[index].DHCP();
        }

        /// <summary>
        /// Returns the entry's init result. false out of range, the same as a failed init.
        /// </summary>
        public bool battery_simu_init(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;
            return mDeviceDetail[index].battery_simu_init();
        }

        /// <summary>
        /// Run-state flags for sequence logging, the function generator and user files. They are
        /// plain stored flags and read back as false out of range.
        /// </summary>
        public bool getSeqLogIsRunning(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;
            return mDeviceDetail[index].getSeqLogIsRunning();
        }

        public void setSeqLogIsRunning(int index, bool b)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setSeqLogIsRunning(b);
        }

        public bool getFgIsRunning(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;
            return mDeviceDetail[index].getFgIsRunning();
        }

        public void setFgIsRunning(int index, bool b)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setFgIsRunning(b);
        }

        public bool getUserFileIsRunning(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;
            return mDeviceDetail[index].getUserFileIsRunning();
        }

        public void setUserFileIsRunning(int index, bool b)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setUserFileIsRunning(b);
        }

        /// <summary>
        /// Graph selection flag on the entry. false out of range.
        /// </summary>
        public bool get_graph_select(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;
            return mDeviceDetail[index].get_graph_select();
        }

        public void set_graph_select(int index, bool b)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].set_graph_select(b);
        }

        /// <summary>
        /// UDV error flag for the function generator, set and read like the run flags.
        /// </summary>
        public bool get_fg_udv_error(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;
            return mDeviceDetail[index].get_fg_udv_error();
        }

        public void set_fg_udv_error(int index, bool b)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].set_fg_udv_error(b);
        }

        /// <summary>
        /// Thread-running flag stored on the entry. This class only stores and reads it.
        /// </summary>
        public bool get_seq_thread_is_running(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;
            return mDeviceDetail[index].get_seq_thread_is_running();
        }

        public void set_seq_thread_is_running(int index, bool b)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].set_seq_thread_is_running(b);
        }

        /// <summary>
        /// MPPT run flag, same store-and-read pattern.
        /// </summary>
        public bool getFgMpptIsRunning(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;
            return mDeviceDetail[index].getFgMpptIsRunning();
        }

        public void setFgMpptIsRunning(int index, bool b)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setFgMpptIsRunning(b);
        }

        /// <summary>
        /// Double-precision accumulators on the entry. Getters give 0 out of range, and setters
        /// replace the stored value outright instead of adding to it.
        /// </summary>
        public double get_battery_dynamic_current_Wh(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;
            return mDeviceDetail[index].get_battery_dynamic_current_Wh();
        }

        public void set_battery_dynamic_current_Wh(int index, double value)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].set_battery_dynamic_current_Wh(value);
        }

        public double get_battery_dynamic_current_W_sum(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;
            return mDeviceDetail[index].get_battery_dynamic_current_W_sum();
        }

        public void set_battery_dynamic_current_W_sum(int index, double value)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].set_battery_dynamic_current_W_sum(value);
        }

        public double get_battery_dynamic_current_Ah(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;
            return mDeviceDetail[index].get_battery_dynamic_current_Ah();
        }

        public void set_battery_dynamic_current_Ah(int index, double value)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].set_battery_dynamic_current_Ah(value);
        }

        public double get_battery_dynamic_current_A_sum(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;
            return mDeviceDetail[index].get_battery_dynamic_current_A_sum();
        }

        public void set_battery_dynamic_current_A_sum(int index, double value)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].set_battery_dynamic_current_A_sum(value);
        }

        /// <summary>
        /// The static accumulators mirror the dynamic ones above but are stored in separate fields.
        /// </summary>
        public double get_battery_static_current_Wh(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;
            return mDeviceDetail[index].get_battery_static_current_Wh();
        }

        public void set_battery_static_current_Wh(int index, double value)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].set_battery_static_current_Wh(value);
        }

        public double get_battery_static_current_W_sum(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;
            return mDeviceDetail[index].get_battery_static_current_W_sum();
        }

        public void set_battery_static_current_W_sum(int index, double value)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].set_battery_static_current_W_sum(value);
        }

        public double get_battery_static_current_Ah(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;
            return mDeviceDetail[index].get_battery_static_current_Ah();
        }

        public void set_battery_static_current_Ah(int index, double value)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].set_battery_static_current_Ah(value);
        }

        public double get_battery_static_current_A_sum(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;
            return mDeviceDetail[index].get_battery_static_current_A_sum();
        }

        public void set_battery_static_current_A_sum(int index, double value)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].set_battery_static_current_A_sum(value);
        }

        /// <summary>
        /// PV power sum as a double. Replaced outright by its setter.
        /// </summary>
        public double get_fg_pv_sum_actual_power(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;
            return mDeviceDetail[index].get_fg_pv_sum_actual_power();
        }

        public void set_fg_pv_sum_actual_power(int index, double value)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].set_fg_pv_sum_actual_power(value);
        }

        /// <summary>
        /// Float values for mppt1, mppt2 and mppt4, each with a setter. 0 out of range.
        /// </summary>
        public float get_fg_mppt1_umpp(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;
            return mDeviceDetail[index].get_fg_mppt1_umpp();
        }

        public void set_fg_mppt1_umpp(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].set_fg_mppt1_umpp(value);
        }

        public float get_fg_mppt1_impp(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;
            return mDeviceDetail[index].get_fg_mppt1_impp();
        }

        public void set_fg_mppt1_impp(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].set_fg_mppt1_impp(value);
        }

        public float get_fg_mppt1_pmpp(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;
            return mDeviceDetail[index].get_fg_mppt1_pmpp();
        }

        public void set_fg_mppt1_pmpp(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].set_fg_mppt1_pmpp(value);
        }

        public float get_fg_mppt2_umpp(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;
            return mDeviceDetail[index].get_fg_mppt2_umpp();
        }

        public void set_fg_mppt2_umpp(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].set_fg_mppt2_umpp(value);
        }

        public float get_fg_mppt2_impp(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;
            return mDeviceDetail[index].get_fg_mppt2_impp();
        }

        public void set_fg_mppt2_impp(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].set_fg_mppt2_impp(value);
        }

        public float get_fg_mppt2_pmpp(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;
            return mDeviceDetail[index].get_fg_mppt2_pmpp();
        }

        public void set_fg_mppt2_pmpp(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].set_fg_mppt2_pmpp(value);
        }

        public float get_fg_mppt4_umpp(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;
            return mDeviceDetail[index].get_fg_mppt4_umpp();
        }

        public void set_fg_mppt4_umpp(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].set_fg_mppt4_umpp(value);
        }

        public float get_fg_mppt4_impp(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;
            return mDeviceDetail[index].get_fg_mppt4_impp();
        }

        public void set_fg_mppt4_impp(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].set_fg_mppt4_impp(value);
        }

        public float get_fg_mppt4_pmpp(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;
            return mDeviceDetail[index].get_fg_mppt4_pmpp();
        }

        public void set_fg_mppt4_pmpp(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].set_fg_mppt4_pmpp(value);
        }

        /// <summary>
        /// These three read values separate from the numbered mppt fields above and have no setters
        /// in this class.
        /// </summary>
        public float getMpptUmpp(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;
            return mDeviceDetail[index].getMpptUmpp();
        }

        public float getMpptImpp(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;
            return mDeviceDetail[index].getMpptImpp();
        }

        public float getMpptPmpp(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;
            return mDeviceDetail[index].getMpptPmpp();
        }

        /// <summary>
        /// Loading-command flag on the entry. false out of range.
        /// </summary>
        public bool getFgIsLoadingCmd(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;
            return mDeviceDetail[index].getFgIsLoadingCmd();
        }

        public void setFgIsLoadingCmd(int index, bool b)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setFgIsLoadingCmd(b);
        }

        /// <summary>
        /// Output state set through setOutput above. false out of range.
        /// </summary>
        public bool getOutput(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;
            return mDeviceDetail[index].getOutput();
        }

        /// <summary>
        /// Disconnect flag stored on the entry. It is separate from the enable flag that
        /// DisconnectEvent clears.
        /// </summary>
        public bool getDisconnect(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;
            return mDeviceDetail[index].getDisconnect();
        }

        public void setDisconnect(int index, bool b)
        {
            if (index >= mDeviceDetail.Count())
                return;
            mDeviceDetail[index].setDisconnect(b);
        }

        /// <summary>
        /// Creates an entry, appends it and returns the new count, which is the entry's position
        /// plus one, so 3 means position 2. conntype 0 takes a short path that stores only the
        /// port, name and enabled flag. Every other type also gets the class id, the feature flags,
        /// firmware and identity strings, and a DisconnectEvent subscription.
        /// </summary>
        public int addDevice(int conntype, int classid, string Manufacturer, string ModelName, string SerialNumber,
            string FWVersion_HMI, string FWVersion_KE, string FWVersion_LT, string UserText, string strDest, string DeviceName)
        {
            DeviceDetailInfo info = new DeviceDetailInfo();
            // _index is set to the position the entry will take after Add. DisconnectEvent later
            // uses it to find the entry, and deleteDevice keeps it current.
            info._index = mDeviceDetail.Count();
            // Stored before the branch, so both paths keep the connection type.
            info.setConnectionType(conntype);

            // Serial-only path. The device name doubles as the model name, and no DisconnectEvent
            // handler is attached, so such an entry never reaches onDisconnectEvent through this
            // class.
            if (conntype == 0)
            {
                info.setCOMPort(strDest);
                info.setDeviceName(DeviceName);
                info.setModelName(DeviceName);
                info.setEnable(true);
                mDeviceDetail.Add(info);
                // Returns early and skips the class id, feature flags, firmware and identity
                // strings.
                return mDeviceDetail.Count();
            }

            //else
            info.setClassID(classid);

            //Resistance
            bool b =GlobalVar.get_is_function_support((int)GlobalVar.e_Function_t.eRESISTANCE_FUNCTION, classid);
            // Each feature flag is one GlobalVar.get_is_function_support call with a function enum
            // and the class id. b is reused for every lookup, so each result must be stored before
            // the next call.
            info.setIsResistanceSupport(b);

            //Master& Slave DEF
            b = GlobalVar.get_is_function_support((int)GlobalVar.e_Function_t.eMASTER_SLAVE_FUNCTION, classid);
            info.setIsMasterSlaveSupport(b);

            b = GlobalVar.get_is_function_support((int)GlobalVar.e_Function_t.eMASTER_SLAVE_ADVANCE_FUNCTION, classid);
            info.setIsMasterSlaveAdvanceSupport(b);

            //Resistance Actual DEF
            b = GlobalVar.get_is_function_support((int)GlobalVar.e_Function_t.eMASTER_RESISTANCE_ACTUAL_FUNCTION, classid);
            info.setIsResistanceActualSupport(b);

            //Limit Byte
            b = GlobalVar.get_is_function_support((int)GlobalVar.e_Function_t.eLIMIT_FUNCTION, classid);
            info.setIsLimitSupport(b);

            //Detection
            b = GlobalVar.get_is_function_support((int)GlobalVar.e_Function_t.eDETECTION_FUNCTION, classid);
            info.setIsDetectionSupport(b);

            //Analog
            b = GlobalVar.get_is_function_support((int)GlobalVar.e_Function_t.eANALOG_FUNCTION, classid);
            info.setIsAnalogInterfaceSupport(b);

            //FuncGen
            b = GlobalVar.get_is_function_support((int)GlobalVar.e_Function_t.eFG_FULL_FUNCTION, classid);
            info.setIsFullFunctionGenSupport(b);
            
            b = GlobalVar.get_is_function_support((int)GlobalVar.e_Function_t.eFG_SIMPLE_FUNCTION, classid);
            info.setIsSimpleFunctionGenSupport(b);

            b = GlobalVar.get_is_function_support((int)GlobalVar.e_Function_t.eFG_PV_FUNCTION, classid);
            info.setIsPVFunctionGenSupport(b);

            b = GlobalVar.get_is_function_support((int)GlobalVar.e_Function_t.eFG_FCT2_FUNCTION, classid);
            info.setIsFCFunctionGenSupport(b);

            b = GlobalVar.get_is_function_support((int)GlobalVar.e_Function_t.eFG_BAT_SUPPLY_FUNCTION, classid);
            info.setIsBatSupplyFunctionGenSupport(b);

            b = GlobalVar.get_is_function_support((int)GlobalVar.e_Function_t.eFG_BAT_LOAD_FUNCTION, classid);
            info.setIsBatLoadFunctionGenSupport(b);

            b = GlobalVar.get_is_function_support((int)GlobalVar.e_Function_t.eFG_XY_TABLE_FUNCTION, classid);
            info.setIsXyTableFunctionGenSupport(b);

            // The minimum time comes from a separate GlobalVar call that returns a value rather
            // than a yes-or-no flag.
            info.setMinimumTimeFunctionGen(GlobalVar.get_fg_minimum_time((int)GlobalVar.e_Function_t.eFG_MINIMUM_TIME, classid));
            
            //Ethernet
            b = GlobalVar.get_is_function_support((int)GlobalVar.e_Function_t.eETHERNET_FUNCTION, classid);
            info.setIsEthernetSupport(b);

            //MPPT Function Gen
            b = GlobalVar.get_is_function_support((int)GlobalVar.e_Function_t.eFG_MPPT_FUNCTION, classid);
            info.setIsMpptFunctionGenSupport(b);

            //OVP 103V
            b = GlobalVar.get_is_function_support((int)GlobalVar.e_Function_t.eOVP_103_FUNCTION, classid);
            info.setIsOVP103Support(b);

            //Anybus
            b = GlobalVar.get_is_function_support((int)GlobalVar.e_Function_t.eANYBUS_FUNCTION, classid);
            info.setIsAnybusSupport(b);

            //GPIB
            b = GlobalVar.get_is_function_support((int)GlobalVar.e_Function_t.eGPIB_FUNCTION, classid);
            info.setIsGpibSupport(b);

            //PSB/PPS/PSI/PSE Negative Terminal
            b = GlobalVar.get_is_function_support((int)GlobalVar.e_Function_t.ePSB_NEGATIVE_FUNCTION, classid);
            info.setIsPsbNegativeSupport(b);

            // The KE XY version is likewise a value lookup, stored through
            // setKeXyVersionFunctionGen, which has no wrapper in this class.
            info.setKeXyVersionFunctionGen(GlobalVar.get_fg_ke_xy_version((int)GlobalVar.e_Function_t.eFG_KE_XY_VERSION, classid));

            b = GlobalVar.get_is_function_support((int)GlobalVar.e_Function_t.eDEVICE_10000, classid);
            info.setIsDevice10000Support(b);
            // Writes the lookup result to the debug output only.
            System.Diagnostics.Debug.WriteLine("### DeviceInfo ### Support device 10000 = {0}", b);


            // Identity strings are stored as given, with no check for null or empty values.
            info.setFWVersion_HMI(FWVersion_HMI);
            info.setFWVersion_KE(FWVersion_KE);
            info.setFWVersion_LT(FWVersion_LT);

            info.setManufacturer(Manufacturer);
            info.setSerialNumber(SerialNumber);
            info.setModelName(ModelName);
            info.setUserText(UserText);
            info.setDeviceName(DeviceName);

            // New entries start enabled. DisconnectEvent is what turns this off later.
            info.setEnable(true);

            // Routes the entry's disconnect to DisconnectEvent. deleteDevice detaches the same
            // method again.
            info.DisconnectEvent += new DeviceDetailInfo.EventHandler(DisconnectEvent);

            // Type 1 is addressed by port like type 0. Any other type is addressed by IP, with the
            // port taken from GlobalVar.NetPort rather than from the arguments.
            if (conntype == 1)
                info.setCOMPort(strDest);
            else
                info.setIP(strDest, GlobalVar.NetPort);

            
            // Added last, so the count taken before Add for _index equals the new position.
            mDeviceDetail.Add(info);
            return mDeviceDetail.Count();
        }

        /// <summary>
        /// Returns the remaining count, or 0 for an index past the end. Later entries move down one
        /// position, and their _index values follow. The deleted entry no longer reports disconnects.
        /// </summary>
        public int deleteDevice(int device_index)
        {
            try
            {
                if (device_index >= mDeviceDetail.Count())
                    return 0;

                // A new delegate made from the same method compares equal to the one added in
                // addDevice, so this removes it. For a serial-only entry none was added, and the
                // removal does nothing.
                mDeviceDetail[device_index].DisconnectEvent -= new DeviceDetailInfo.EventHandler(DisconnectEvent);
                mDeviceDetail.RemoveAt(device_index);
                // Entries after the removed one each move down one place. Deleting position 1 of
                // four makes the old positions 2 and 3 into 1 and 2, and their _index values are
                // set to match.
                for (int i = device_index; i < mDeviceDetail.Count(); i++)
                    mDeviceDetail[i]._index = i;
                return mDeviceDetail.Count();
            }
            catch
            {
                Debug.WriteLine("### DeviceInfo ### deleteDevice() exception!");
                // On an exception the method logs and returns 1 rather than the current count.
                return 1;
            }

        }

        /// <summary>
        /// Handler attached in addDevice. It uses the sender's _index as the list position, so it
        /// depends on deleteDevice keeping _index current. The entry is disabled before listeners
        /// are told, so getEnable already reads false inside onDisconnectEvent handlers.
        /// </summary>
        private void DisconnectEvent(object sender, System.EventArgs e)
        {
            mDeviceDetail[((DeviceDetailInfo)sender)._index].setEnable(false);

            Disconnect_Event(((DeviceDetailInfo)sender)._index);
        }

        /// <summary>
        /// Public, so callers can also raise the event directly. It builds the args only when
        /// someone is subscribed.
        /// </summary>
        public void UserTextChange_Event(int index, string s)
        {
            if (onUserTextchangeEvent != null)
            {
                UserTextProcessEventArgs eventargs = new UserTextProcessEventArgs(index, s);
                onUserTextchangeEvent(this, eventargs);
            }
        }

        /// <summary>
        /// Raises onDisconnectEvent with the position. Without a subscriber the call does nothing.
        /// In this class its caller is DisconnectEvent.
        /// </summary>
        public void Disconnect_Event(int index)
        {
            if (onDisconnectEvent != null)
            {
                ProcessEventArgs eventargs = new ProcessEventArgs(index);
                onDisconnectEvent(this, eventargs);

            }
        }

        /// <summary>
        /// The empty branch makes an out-of-range position a no-op, the same as the
        /// guard-and-return form used elsewhere.
        /// </summary>
        public void read_device_status_preset_actual(int index)
        {
            if (index >= mDeviceDetail.Count())
            {
            }
            else
                mDeviceDetail[index].read_device_status_preset_actual();
        }

        /// <summary>
        /// false for a position past the end, the same answer as a device that the entry finds
        /// missing.
        /// </summary>
        public bool detect_device_exist(int index)
        {
            if (index >= mDeviceDetail.Count())
            {
                return false;
            }
            return mDeviceDetail[index].detect_device_exist();
        }

        /// <summary>
        /// EN50530Sas settings and results are stored per entry. Integer and float getters give 0,
        /// string getters an empty string, flags false and arrays null when out of range.
        /// </summary>
        public int getEN50530SasStaticPvTech(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasStaticPvTech();
        }

        public void setEN50530SasStaticPvTech(int index, int value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasStaticPvTech(value);
        }

        /// <summary>
        /// The count and total count are read-only here. This class has no setters for them.
        /// </summary>
        public int getEN50530SasEfficiencyEverySecCount(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasEfficiencyEverySecCount();
        }

        public int getEN50530SasEfficiencyEverySecCountTotal(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasEfficiencyEverySecCountTotal();
        }

       
        /// <summary>
        /// Returns the entry's array, or null out of range, so callers must check for null before
        /// indexing.
        /// </summary>
        public float[] getEN50530SasEfficiencyEverySecArray(int index)
        {
            if (index >= mDeviceDetail.Count())
                return null;

            return mDeviceDetail[index].getEN50530SasEfficiencyEverySecArray();
        }

         public float[] getEN50530SasEnergyEverySecArray(int index)
        {
            if (index >= mDeviceDetail.Count())
                return null;

            return mDeviceDetail[index].getEN50530SasEnergyEverySecArray();
        }

        /// <summary>
        /// Record count, read-only here. 0 out of range.
        /// </summary>
        public int getEN50530SasPvRecordCount(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasPvRecordCount();
        }

        /// <summary>
        /// Settling and testing times are ints on the entry, each with its own setter.
        /// </summary>
        public int getEN50530SasStaticSettlingTime(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasStaticSettlingTime();
        }

        public void setEN50530SasStaticSettlingTime(int index, int value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasStaticSettlingTime(value);
        }

        public int getEN50530SasStaticTestingTime(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasStaticTestingTime();
        }

        public void setEN50530SasStaticTestingTime(int index, int value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasStaticTestingTime(value);
        }

        /// <summary>
        /// The static Imp and Ump values are floats, separate from the dynamic Imp and Ump further
        /// down.
        /// </summary>
        public float getEN50530SasStaticImp(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasStaticImp();
        }

        public void setEN50530SasStaticImp(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasStaticImp(value);
        }

        public float getEN50530SasStaticUmp(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasStaticUmp();
        }

        public void setEN50530SasStaticUmp(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasStaticUmp(value);
        }

        public float getEN50530SasIrradiation(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasIrradiation();
        }

        public void setEN50530SasIrradiation(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasIrradiation(value);
        }

        /// <summary>
        /// The static coefficients under these names each have a dynamic counterpart stored in its
        /// own field below.
        /// </summary>
        public float getEN50530SasStaticFfu(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasStaticFfu();
        }

        public void setEN50530SasStaticFfu(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasStaticFfu(value);
        }

        public float getEN50530SasStaticFfi(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasStaticFfi();
        }

        public void setEN50530SasStaticFfi(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasStaticFfi(value);
        }

        public float getEN50530SasStaticCu(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasStaticCu();
        }

        public void setEN50530SasStaticCu(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasStaticCu(value);
        }

        public float getEN50530SasStaticCr(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasStaticCr();
        }

        public void setEN50530SasStaticCr(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasStaticCr(value);
        }

        public float getEN50530SasStaticCg(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasStaticCg();
        }

        public void setEN50530SasStaticCg(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasStaticCg(value);
        }

        public float getEN50530SasStaticAlpha(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasStaticAlpha();
        }

        public void setEN50530SasStaticAlpha(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasStaticAlpha(value);
        }

        public float getEN50530SasStaticBeta(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasStaticBeta();
        }

        public void setEN50530SasStaticBeta(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasStaticBeta(value);
        }

        public float getEN50530SasDynamicFfu(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasDynamicFfu();
        }

        public void setEN50530SasDynamicFfu(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasDynamicFfu(value);
        }

        public float getEN50530SasDynamicFfi(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasDynamicFfi();
        }

        public void setEN50530SasDynamicFfi(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasDynamicFfi(value);
        }

        public float getEN50530SasDynamicCu(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasDynamicCu();
        }

        public void setEN50530SasDynamicCu(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasDynamicCu(value);
        }

        public float getEN50530SasDynamicCr(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasDynamicCr();
        }

        public void setEN50530SasDynamicCr(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasDynamicCr(value);
        }

        public float getEN50530SasDynamicCg(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasDynamicCg();
        }

        public void setEN50530SasDynamicCg(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasDynamicCg(value);
        }

        public float getEN50530SasDynamicAlpha(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasDynamicAlpha();
        }

        public void setEN50530SasDynamicAlpha(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasDynamicAlpha(value);
        }

        public float getEN50530SasDynamicBeta(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasDynamicBeta();
        }

        public void setEN50530SasDynamicBeta(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasDynamicBeta(value);
        }

        /// <summary>
        /// The UmpMax, UmpMin and UmpNom values each have a separate enable flag below. This class
        /// does not link a value to its flag.
        /// </summary>
        public float getEN50530SasStaticUmpMax(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasStaticUmpMax();
        }

        public void setEN50530SasStaticUmpMax(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasStaticUmpMax(value);
        }

        public float getEN50530SasStaticUmpMin(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasStaticUmpMin();
        }

        public void setEN50530SasStaticUmpMin(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasStaticUmpMin(value);
        }

        public float getEN50530SasStaticUmpNom(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasStaticUmpNom();
        }

        public void setEN50530SasStaticUmpNom(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasStaticUmpNom(value);
        }

        public bool getEN50530SasStaticEnableUmpMax(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getEN50530SasStaticEnableUmpMax();
        }

        public void setEN50530SasStaticEnableUmpMax(int index, bool value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasStaticEnableUmpMax(value);
        }

        public bool getEN50530SasStaticEnableUmpMin(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getEN50530SasStaticEnableUmpMin();
        }

        public void setEN50530SasStaticEnableUmpMin(int index, bool value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasStaticEnableUmpMin(value);
        }

        public bool getEN50530SasStaticEnableUmpNom(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getEN50530SasStaticEnableUmpNom();
        }

        public void setEN50530SasStaticEnableUmpNom(int index, bool value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasStaticEnableUmpNom(value);
        }

        /// <summary>
        /// Takes a second index into the entry's percentage settings. Only the device position is
        /// checked here; array_index is passed through for the entry to handle.
        /// </summary>
        public bool getEN50530SasStaticPercentageEnable(int index,int array_index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getEN50530SasStaticPercentageEnable(array_index);
        }

        public void setEN50530SasStaticPercentageEnable(int index, int array_index, bool value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasStaticPercentageEnable(array_index,value);
        }

        /// <summary>
        /// Per-row test settings. Only the device position is checked, and row_index goes to the
        /// entry unchanged.
        /// </summary>
        public bool getEN50530SasDynamicTestEnable(int index, int row_index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getEN50530SasDynamicTestEnable(row_index);
        }

        public void setEN50530SasDynamicTestEnable(int index, int row_index, bool value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasDynamicTestEnable(row_index, value);
        }

        public float getEN50530SasDynamicTestDuration(int index, int row_index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasDynamicTestDuration(row_index);
        }

        public void setEN50530SasDynamicTestDuration(int index, int row_index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasDynamicTestDuration(row_index, value);
        }

        public float getEN50530SasDynamicTestFrom(int index, int row_index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasDynamicTestFrom(row_index);
        }

        public void setEN50530SasDynamicTestFrom(int index, int row_index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasDynamicTestFrom(row_index, value);
        }

        /// <summary>
        /// Result lookup by row and column. Both are passed to the entry unchecked, and 0 comes
        /// back out of range.
        /// </summary>
        public float getEN50530SasStaticTestResultEfficiency(int index, int row_index,int column_index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasStaticTestResultEfficiency(row_index,column_index);
        }

        public void setEN50530SasStaticTestResultEfficiency(int index, int row_index, int column_index, float efficiency)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasStaticTestResultEfficiency(row_index, column_index, efficiency);
        }

        /// <summary>
        /// Dynamic results are stored per row: one efficiency and one energy value for each.
        /// </summary>
        public float getEN50530SasDynamicTestResultEfficiency(int index, int row_index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasDynamicTestResultEfficiency(row_index);
        }

        public void setEN50530SasDynamicTestResultEfficiency(int index, int row_index, float efficiency)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasDynamicTestResultEfficiency(row_index, efficiency);
        }

        public float getEN50530SasDynamicTestResultEnergy(int index, int row_index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasDynamicTestResultEnergy(row_index);
        }

        public void setEN50530SasDynamicTestResultEnergy(int index, int row_index, float energy)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasDynamicTestResultEnergy(row_index, energy);
        }

        public int getEN50530SasDynamicPvTech(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasDynamicPvTech();
        }

        public void setEN50530SasDynamicPvTech(int index, int value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasDynamicPvTech(value);
        }

        /// <summary>
        /// File name stored as a string. Empty string out of range.
        /// </summary>
        public string getEN50530SasDynamicSettingFile(int index)
        {
            if (index >= mDeviceDetail.Count())
                return "";

            return mDeviceDetail[index].getEN50530SasDynamicSettingFile();
        }

        public void setEN50530SasDynamicSettingFile(int index, string file_name)
        {
            if (index >= mDeviceDetail.Count())
                return ;

            mDeviceDetail[index].setEN50530SasDynamicSettingFile(file_name);
        }

        public int getEN50530SasDynamicSettlingTime(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasDynamicSettlingTime();
        }

        public void setEN50530SasDynamicSettlingTime(int index, int value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasDynamicSettlingTime(value);
        }

        public float getEN50530SasDynamicImp(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasDynamicImp();
        }

        public void setEN50530SasDynamicImp(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasDynamicImp(value);
        }

        public float getEN50530SasDynamicUmp(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasDynamicUmp();
        }

        public void setEN50530SasDynamicUmp(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasDynamicUmp(value);
        }

        /// <summary>
        /// Estimated and elapsed seconds are separate ints for the current test and for all tests.
        /// This class does not derive one from another.
        /// </summary>
        public int getEN50530SasEstimatedSecondsForCurrentTest(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasEstimatedSecondsForCurrentTest();
        }

        public void setEN50530SasEstimatedSecondsForCurrentTest(int index, int value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasEstimatedSecondsForCurrentTest(value);
        }
        
        public int getEN50530SasEstimatedSecondsForAllTests(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasEstimatedSecondsForAllTests();
        }

        public void setEN50530SasEstimatedSecondsForAllTests(int index, int value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasEstimatedSecondsForAllTests(value);
        }

        public int getEN50530SasElapsedSecondsForCurrentTest(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasElapsedSecondsForCurrentTest();
        }

        public void setEN50530SasElapsedSecondsForCurrentTest(int index, int value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasElapsedSecondsForCurrentTest(value);
        }

        public int getEN50530SasElapsedSecondsForAllTests(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasElapsedSecondsForAllTests();
        }

        public void setEN50530SasElapsedSecondsForAllTests(int index, int value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasElapsedSecondsForAllTests(value);
        }

        /// <summary>
        /// Running flag on the entry. Start_SAS and Stop_SAS below are the calls that start and
        /// stop the run.
        /// </summary>
        public bool getEN50530SasStatusRunning(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getEN50530SasStatusRunning();
        }

        public void setEN50530SasStatusRunning(int index, bool value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasStatusRunning(value);
        }

         /// <summary>
         /// Battery simulation running flag, separate from the EN50530Sas one above.
         /// </summary>
         public bool getBatterySimuStatusRunning(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getBatterySimuStatusRunning();
        }

        public void setBatterySimuStatusRunning(int index, bool value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setBatterySimuStatusRunning(value);
        }

        /// <summary>
        /// StopOnError has a setter below, but StopByError is read-only here.
        /// </summary>
        public bool getEN50530SasStopOnError(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getEN50530SasStopOnError();
        }

        public bool getEN50530SasStopByError(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getEN50530SasStopByError();
        }

        /// <summary>
        /// Flag that tells whether the static test is the one in progress, set and read through the
        /// entry.
        /// </summary>
        public bool getEN50530SasIsTestingStatic(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getEN50530SasIsTestingStatic();
        }

        public void setEN50530SasIsTestingStatic(int index, bool value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasIsTestingStatic(value);
        }

        public void setEN50530SasStopOnError(int index, bool value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasStopOnError(value);
        }

        public bool getEN50530SasSaveRawData(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getEN50530SasSaveRawData();
        }

        public void setEN50530SasSaveRawData(int index, bool value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasSaveRawData(value);
        }

        public bool getEN50530SasSameSettings(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getEN50530SasSameSettings();
        }

        public void setEN50530SasSameSettings(int index, bool value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasSameSettings(value);
        }

        /// <summary>
        /// Progress as an int. 0 out of range.
        /// </summary>
        public int getEN50530SasStatusProgress(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasStatusProgress();
        }

        public void setEN50530SasStatusProgress(int index, int value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasStatusProgress(value);
        }


        /// <summary>
        /// Measured results for voltage, current, power and energy, each with its own setter.
        /// </summary>
        public float getEN50530SasResultMeasureVoltage(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasResultMeasureVoltage();
        }

        public void setEN50530SasResultMeasureVoltage(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasResultMeasureVoltage(value);
        }

        public float getEN50530SasResultMeasureCurrent(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasResultMeasureCurrent();
        }

        public void setEN50530SasResultMeasureCurrent(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasResultMeasureCurrent(value);
        }

        public float getEN50530SasResultMeasurePower(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasResultMeasurePower();
        }

        public void setEN50530SasResultMeasurePower(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasResultMeasurePower(value);
        }

        public float getEN50530SasResultMeasureEnergy(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasResultMeasureEnergy();
        }

        public void setEN50530SasResultMeasureEnergy(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasResultMeasureEnergy(value);
        }

        /// <summary>
        /// Row index of the test in progress, read-only here.
        /// </summary>
        public int getEN50530SasCurrentTestingRowIndex(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasCurrentTestingRowIndex();
        }
       
        /// <summary>
        /// Calculated results, stored apart from the measured ones above.
        /// </summary>
        public float getEN50530SasResultCalculateVoltage(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasResultCalculateVoltage();
        }

        public void setEN50530SasResultCalculateVoltage(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasResultCalculateVoltage(value);
        }

        public float getEN50530SasResultCalculateCurrent(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasResultCalculateCurrent();
        }

        public void setEN50530SasResultCalculateCurrent(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasResultCalculateCurrent(value);
        }

        public float getEN50530SasResultCalculatePower(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasResultCalculatePower();
        }

        public void setEN50530SasResultCalculatePower(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasResultCalculatePower(value);
        }

        public float getEN50530SasResultCalculateEnergy(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasResultCalculateEnergy();
        }

        public void setEN50530SasResultCalculateEnergy(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasResultCalculateEnergy(value);
        }

        /// <summary>
        /// Efficiency value on the entry. 0 out of range.
        /// </summary>
        public float getEN50530SasEfficiency(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getEN50530SasEfficiency();
        }

        public void setEN50530SasEfficiency(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setEN50530SasEfficiency(value);
        }

        /// <summary>
        /// Passes on the entry's start result. false out of range, the same as a start that the
        /// entry reports as failed.
        /// </summary>
        public bool Start_SAS(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].Start_SAS();
        }

        /// <summary>
        /// Stops through the entry. Nothing happens out of range.
        /// </summary>
        public void Stop_SAS(int index)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].Stop_SAS();
        }

        /// <summary>
        /// Starts through the entry and returns its result. false out of range.
        /// </summary>
        public bool Start_Battery_Simu(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].Start_Battery_Simu();
        }

        /// <summary>
        /// Calls the entry's device_stop_battery_simu_from_ui, not a method named
        /// Stop_Battery_Simu.
        /// </summary>
        public void Stop_Battery_Simu(int index)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].device_stop_battery_simu_from_ui();
        }

        /// <summary>
        /// Cell type, series count and parallel count are plain ints. This class does not check
        /// them for zero or negative values.
        /// </summary>
        public int getBatterySimuCellType(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getBatterySimuCellType();
        }

        public void setBatterySimuCellType(int index, int value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setBatterySimuCellType(value);
        }

        public int getBatterySimuSeriesNum(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getBatterySimuSeriesNum();
        }

        public void setBatterySimuSeriesNum(int index, int value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setBatterySimuSeriesNum(value);
        }

        public int getBatterySimuParallelNum(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getBatterySimuParallelNum();
        }

        public void setBatterySimuParallelNum(int index, int value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setBatterySimuParallelNum(value);
        }

        /// <summary>
        /// SOC as set by the caller, kept apart from the FromDll value below.
        /// </summary>
        public float getBatterySimuSoc(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getBatterySimuSoc();
        }

        public void setBatterySimuSoc(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setBatterySimuSoc(value);
        }

        /// <summary>
        /// The FromDll values for SOC, voltage, temperature and internal resistance are stored in
        /// their own fields, separate from the user-set values of the same names.
        /// </summary>
        public float getBatterySimuSocFromDll(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getBatterySimuSocFromDll();
        }

        public void setBatterySimuSocFromDll(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setBatterySimuSocFromDll(value);
        }

        /// <summary>
        /// Calculation counter, replaced outright by its setter. 0 out of range.
        /// </summary>
        public int getBatterySimuCalculationCounter(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

           return mDeviceDetail[index].getBatterySimuCalculationCounter();
        }

        public void setBatterySimuCalculationCounter(int index, int value)
        {
            if (index >= mDeviceDetail.Count())
                return;

           mDeviceDetail[index].setBatterySimuCalculationCounter(value);
        }

        public float getBatterySimuVoltageFromDll(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getBatterySimuVoltageFromDll();
        }

        public void setBatterySimuVoltageFromDll(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setBatterySimuVoltageFromDll(value);
        }

        public float getBatterySimuTemperatureFromDll(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getBatterySimuTemperatureFromDll();
        }

        public void setBatterySimuTemperatureFromDll(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setBatterySimuTemperatureFromDll(value);
        }

        public float getBatterySimuInternalResistanceFromDll(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getBatterySimuInternalResistanceFromDll();
        }

        public void setBatterySimuInternalResistanceFromDll(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setBatterySimuInternalResistanceFromDll(value);
        }

        /// <summary>
        /// Enable flags for capacity, user current and internal resistance. Each is separate from
        /// the value it enables.
        /// </summary>
        public bool getBatterySimuCapacityEn(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getBatterySimuCapacityEn();
        }

        public void setBatterySimuCapacityEn(int index, bool value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setBatterySimuCapacityEn(value);
        }

        public bool getBatterySimuUserCurrentEn(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getBatterySimuUserCurrentEn();
        }

        public void setBatterySimuUserCurrentEn(int index, bool value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setBatterySimuUserCurrentEn(value);
        }

        public float getBatterySimuUserCurrent(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getBatterySimuUserCurrent();
        }

        public void setBatterySimuUserCurrent(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setBatterySimuUserCurrent(value);
        }

        public bool getBatterySimuInternalResistanceEn(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getBatterySimuInternalResistanceEn();
        }

        public void setBatterySimuInternalResistanceEn(int index, bool value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setBatterySimuInternalResistanceEn(value);
        }

        /// <summary>
        /// Charging flag. false out of range.
        /// </summary>
        public bool getBatterySimuCharging(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getBatterySimuCharging();
        }

        public void setBatterySimuCharging(int index, bool value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setBatterySimuCharging(value);
        }

        /// <summary>
        /// Hour, minute and second parts and a total are stored separately. This class does not
        /// combine the parts into the total; each one is forwarded to its own entry method.
        /// </summary>
        public bool getBatterySimuTimeLimitEn(int index)
        {
            if (index >= mDeviceDetail.Count())
                return false;

            return mDeviceDetail[index].getBatterySimuTimeLimitEn();
        }

        public void setBatterySimuTimeLimitEn(int index, bool value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setBatterySimuTimeLimitEn(value);
        }

        public int getBatterySimuTimeLimitHour(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getBatterySimuTimeLimitHour();
        }

        public void setBatterySimuTimeLimitHour(int index, int value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setBatterySimuTimeLimitHour(value);
        }

        public int getBatterySimuTimeLimitMin(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getBatterySimuTimeLimitMin();
        }

        public void setBatterySimuTimeLimitMin(int index, int value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setBatterySimuTimeLimitMin(value);
        }

        public int getBatterySimuTimeLimitSec(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getBatterySimuTimeLimitSec();
        }

        public void setBatterySimuTimeLimitSec(int index, int value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setBatterySimuTimeLimitSec(value);
        }

        public int getBatterySimuTimeLimitTotal(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getBatterySimuTimeLimitTotal();
        }

        public void setBatterySimuTimeLimitTotal(int index, int value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setBatterySimuTimeLimitTotal(value);
        }

        /// <summary>
        /// Capacity as a float. 0 out of range.
        /// </summary>
        public float getBatterySimuCapacity(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getBatterySimuCapacity();
        }
        
        public void setBatterySimuCapacity(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setBatterySimuCapacity(value);
        }

        /// <summary>
        /// Initial temperature, separate from the ambient temperature below.
        /// </summary>
        public float getBatterySimuInitialTemp(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getBatterySimuInitialTemp();
        }

        public void setBatterySimuInitialTemp(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setBatterySimuInitialTemp(value);
        }

        /// <summary>
        /// User-set internal resistance, separate from the FromDll value above.
        /// </summary>
        public float getBatterySimuInternalResistance(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getBatterySimuInternalResistance();
        }
        
        public void setBatterySimuInternalResistance(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setBatterySimuInternalResistance(value);
        }


        /// <summary>
        /// Simulation time as an int. 0 out of range.
        /// </summary>
        public int getBatterySimuTime(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getBatterySimuTime();
        }

        public void setBatterySimuTime(int index, int value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setBatterySimuTime(value);
        }

        /// <summary>
        /// Ambient temperature as a float. 0 out of range, which is also a valid temperature value.
        /// </summary>
        public float getBatterySimuAmbientTemp(int index)
        {
            if (index >= mDeviceDetail.Count())
                return 0;

            return mDeviceDetail[index].getBatterySimuAmbientTemp();
        }

        public void setBatterySimuAmbientTemp(int index, float value)
        {
            if (index >= mDeviceDetail.Count())
                return;

            mDeviceDetail[index].setBatterySimuAmbientTemp(value);
        }
    }
}
