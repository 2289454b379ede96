/*
 * Moves the values edited in the settings dialog into the shared GlobalVar.mDeviceInfo store for
 * the device selected by device_index. set_user_input_to_device_info walks the dialog group by
 * group, and each group runs only when its settings_*_support flag is set. Combo box indexes
 * become booleans or raw numbers, and text becomes numbers. Decimal fields go through
 * textbox_set_device_value and CAN identifiers go through the get_current_can_* helpers, both of
 * which swallow their own conversion errors; the other direct conversions throw and stop the whole
 * pass. save_the_settings runs commit_settings_local while the button panel is disabled and
 * GlobalVar.settings_commit_busy is raised.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace Battery_Simulator
{
    public partial class Settings : Form
    {
        /// <summary>
        /// Parses one decimal text box, chosen by the type code, and stores it through the matching
        /// mDeviceInfo setter for device_index. Codes 0–2 and 14–15 are the protection fields, 3–7
        /// and 16–18 the detection fields, and 8–13 and 19–22 the limit fields; the case order in
        /// the switch is not numeric. A failed parse writes nothing, so mDeviceInfo keeps its
        /// previous value for that field.
        /// </summary>
        private void textbox_set_device_value(int type)
        {
            string str_convert = "";
            float value = 0;

            try
            {
                switch (type)
                {
                    case 0:
                        str_convert = textBox_OVP.Text.Replace(wrong_dot_local, right_dot_local);
                        // The double is narrowed to float before it is stored, so digits beyond
                        // float precision are lost; for example 0.1 is stored as the nearest
                        // float, about 0.100000001.
                        value = (float)Convert.ToDouble(str_convert);
                        GlobalVar.mDeviceInfo.setOVP(device_index, value);
                        	break;
                    case 1:
                        str_convert = textBox_OCP.Text.Replace(wrong_dot_local, right_dot_local);
                        value = (float)Convert.ToDouble(str_convert);
                        GlobalVar.mDeviceInfo.setOCP(device_index, value);
                        break;
                    case 2:
                        str_convert = textBox_OPP.Text.Replace(wrong_dot_local, right_dot_local);
                        value = (float)Convert.ToDouble(str_convert);
                        GlobalVar.mDeviceInfo.setOPP(device_index, value);
                        break;

                    // Cases 14 and 15 are listed next to 0–2 because they are the sink
                    // counterparts of the OCP and OPP fields, not because of their numeric order.
                    case 14:
                        str_convert = textBox_OCP_sink.Text.Replace(wrong_dot_local, right_dot_local);
                        value = (float)Convert.ToDouble(str_convert);
                        GlobalVar.mDeviceInfo.setOCP_sink(device_index, value);
                        break;
                    case 15:
                        str_convert = textBox_OPP_sink.Text.Replace(wrong_dot_local, right_dot_local);
                        value = (float)Convert.ToDouble(str_convert);
                        GlobalVar.mDeviceInfo.setOPP_sink(device_index, value);
                        break;

                    case 3:
                        str_convert = textBox_UVD.Text.Replace(wrong_dot_local, right_dot_local);
                        value = (float)Convert.ToDouble(str_convert);
                        GlobalVar.mDeviceInfo.setUVD(device_index, value);
                        break;
                    case 4:
                        str_convert = textBox_OVD.Text.Replace(wrong_dot_local, right_dot_local);
                        value = (float)Convert.ToDouble(str_convert);
                        GlobalVar.mDeviceInfo.setOVD(device_index, value);
                        break;
                    case 5:
                        str_convert = textBox_UCD.Text.Replace(wrong_dot_local, right_dot_local);
                        value = (float)Convert.ToDouble(str_convert);
                        GlobalVar.mDeviceInfo.setUCD(device_index, value);
                        break;
                    case 6:
                        str_convert = textBox_OCD.Text.Replace(wrong_dot_local, right_dot_local);
                        value = (float)Convert.ToDouble(str_convert);
                        GlobalVar.mDeviceInfo.setOCD(device_index, value);
                        break;
                    case 7:
                        str_convert = textBox_OPD.Text.Replace(wrong_dot_local, right_dot_local);
                        value = (float)Convert.ToDouble(str_convert);
                        GlobalVar.mDeviceInfo.setOPD(device_index, value);
                        break;

                    case 16:
                        str_convert = textBox_UCD_sink.Text.Replace(wrong_dot_local, right_dot_local);
                        value = (float)Convert.ToDouble(str_convert);
                        GlobalVar.mDeviceInfo.setUCD_sink(device_index, value);
                        break;
                    case 17:
                        str_convert = textBox_OCD_sink.Text.Replace(wrong_dot_local, right_dot_local);
                        value = (float)Convert.ToDouble(str_convert);
                        GlobalVar.mDeviceInfo.setOCD_sink(device_index, value);
                        break;
                    case 18:
                        str_convert = textBox_OPD_sink.Text.Replace(wrong_dot_local, right_dot_local);
                        value = (float)Convert.ToDouble(str_convert);
                        GlobalVar.mDeviceInfo.setOPD_sink(device_index, value);
                        break;

                    case 8:
                        str_convert = textBox_Umin.Text.Replace(wrong_dot_local, right_dot_local);
                        value = (float)Convert.ToDouble(str_convert);
                        GlobalVar.mDeviceInfo.setUmin(device_index, value);
                        break;
                    case 9:
                        str_convert = textBox_Umax.Text.Replace(wrong_dot_local, right_dot_local);
                        value = (float)Convert.ToDouble(str_convert);
                        GlobalVar.mDeviceInfo.setUmax(device_index, value);
                        break;

                    case 10:
                        str_convert = textBox_Imin.Text.Replace(wrong_dot_local, right_dot_local);
                        value = (float)Convert.ToDouble(str_convert);
                        GlobalVar.mDeviceInfo.setImin(device_index, value);
                        break;
                    case 11:
                        str_convert = textBox_Imax.Text.Replace(wrong_dot_local, right_dot_local);
                        value = (float)Convert.ToDouble(str_convert);
                        GlobalVar.mDeviceInfo.setImax(device_index, value);
                        break;

                    case 12:
                        str_convert = textBox_Pmax.Text.Replace(wrong_dot_local, right_dot_local);
                        value = (float)Convert.ToDouble(str_convert);
                        GlobalVar.mDeviceInfo.setPmax(device_index, value);
                        break;

                    case 13:
                        str_convert = textBox_Rmax.Text.Replace(wrong_dot_local, right_dot_local);
                        value = (float)Convert.ToDouble(str_convert);
                        GlobalVar.mDeviceInfo.setRmax(device_index, value);
                        break;

                    case 19:
                        str_convert = textBox_Imin_sink.Text.Replace(wrong_dot_local, right_dot_local);
                        value = (float)Convert.ToDouble(str_convert);
                        GlobalVar.mDeviceInfo.setImin_sink(device_index, value);
                        break;
                    case 20:
                        str_convert = textBox_Imax_sink.Text.Replace(wrong_dot_local, right_dot_local);
                        value = (float)Convert.ToDouble(str_convert);
                        GlobalVar.mDeviceInfo.setImax_sink(device_index, value);
                        break;
                    case 21:
                        str_convert = textBox_Pmax_sink.Text.Replace(wrong_dot_local, right_dot_local);
                        value = (float)Convert.ToDouble(str_convert);
                        GlobalVar.mDeviceInfo.setPmax_sink(device_index, value);
                        break;
                    case 22:
                        str_convert = textBox_Rmax_sink.Text.Replace(wrong_dot_local, right_dot_local);
                        value = (float)Convert.ToDouble(str_convert);
                        GlobalVar.mDeviceInfo.setRmax_sink(device_index, value);
                        break;

                    default:
                        // An unknown type code only logs; no setter is called and no exception is
                        // raised.
                        System.Diagnostics.Debug.WriteLine("### Settings ### Error textbox_set_device_value()");
                        break;
                }
            }
            catch
            {
                // Any parse failure, such as empty text, letters or a value too large for a
                // double, ends up here. The failing type code is logged and the caller continues
                // with its next call.
                System.Diagnostics.Debug.WriteLine("### Settings ### Convert exception : " + type);
            }
        }

        /// <summary>
        /// Copies every enabled settings group from the dialog into GlobalVar.mDeviceInfo for
        /// device_index, and writes the network port to cmd.ini. Everything runs in one try block,
        /// so the first exception that is not caught locally ends the method and is passed on, so
        /// that check_user_input refuses the save. Values written before that point stay written
        /// and all later groups are skipped. Calls to
        /// textbox_set_device_value and the get_current_can_* helpers catch their own exceptions,
        /// so they never abort the sequence.
        /// </summary>
        private void set_user_input_to_device_info() 
        {
            // A failing Convert on the connect timeout, the port, the CAN cyclic times or the
            // fieldbus addresses skips every group after it, including GPIB at the end, and the
            // save is refused.
            try
            {
                // Write to CMD.INI
                INIHelper iniFile = new INIHelper(GlobalVar.USER_PUBLIC_DOC + "\\device_info\\cmd.ini");

                // Ethernet
                iniFile.Write("SETUP", "PORT_NUMBER", this.txtPort.Text);
                
                //General settings

                GlobalVar.mDeviceInfo.setUserText(this.device_index, this.txtUserText.Text);

                // Holds the result of mapping comboBox_Output_after_Pow_On to a flag: index 0
                // gives false, and any other index gives true, including -1 when nothing is
                // selected.
                bool tmp_onoff;

                if (comboBox_Output_after_Pow_On.SelectedIndex == 0)
                    tmp_onoff = false;
                else
                    tmp_onoff = true;

                GlobalVar.mDeviceInfo.setOutputAfterPowerOn(this.device_index, tmp_onoff);

                // The same mapping is applied here and in the next block: index 0 means off, and
                // every other index means on.
                if (comboBox_Output_after_PF_alarm.SelectedIndex == 0)
                    GlobalVar.mDeviceInfo.setOutputAfterPFAlarm(this.device_index, false);
                else
                    GlobalVar.mDeviceInfo.setOutputAfterPFAlarm(this.device_index, true);

                if (comboBox_Output_after_remote.SelectedIndex == 0)
                    GlobalVar.mDeviceInfo.setOutputAfterRemote(this.device_index, false);
                else
                    GlobalVar.mDeviceInfo.setOutputAfterRemote(this.device_index, true);

                // The three protection fields are parsed first. A bad value in any of them is only
                // logged, and the rest of the method still runs.
                textbox_set_device_value(0);
                textbox_set_device_value(1);
                textbox_set_device_value(2);

                int timeout = Convert.ToInt32(TextBox_connect_tmeout.Text);
                GlobalVar.mDeviceInfo.setEthernetConnectTimeout(this.device_index, timeout);
                
                // Check support ethernet tcp or not
                if (support_ethernet_tcp == true)
                {
                    string temp_str;

                    temp_str = this.TextBox_IP_Addr_01.Text + "." +
                        this.TextBox_IP_Addr_02.Text + "." +
                        this.TextBox_IP_Addr_03.Text + "." +
                        this.TextBox_IP_Addr_04.Text;
                    GlobalVar.mDeviceInfo.setIP(this.device_index, temp_str);
                    // txtPort.Text was already written to cmd.ini before this point, without
                    // conversion.
                    GlobalVar.mDeviceInfo.setPort(this.device_index, Convert.ToInt32(this.txtPort.Text));

                    // Subnet mask, gateway and DNS below are joined the same way as the IP
                    // address.
                    temp_str = this.TextBox_Subnet_Mask_01.Text + "." +
                        this.TextBox_Subnet_Mask_02.Text + "." +
                        this.TextBox_Subnet_Mask_03.Text + "." +
                        this.TextBox_Subnet_Mask_04.Text;
                    GlobalVar.mDeviceInfo.setNetMask(this.device_index, temp_str);

                    temp_str = this.TextBox_Gateway_01.Text + "." +
                        this.TextBox_Gateway_02.Text + "." +
                        this.TextBox_Gateway_03.Text + "." +
                        this.TextBox_Gateway_04.Text;
                    GlobalVar.mDeviceInfo.setGateway(this.device_index, temp_str);

                    // DHCP is stored from the check box alongside the fixed addresses; both are
                    // written whatever the check box state.
                    GlobalVar.mDeviceInfo.setDHCP(this.device_index, this.checkBox_DHCP_OnOff.Checked);

                    temp_str = this.textBox_DNS_Addr_01.Text + "." +
                        this.textBox_DNS_Addr_02.Text + "." +
                        this.textBox_DNS_Addr_03.Text + "." +
                        this.textBox_DNS_Addr_04.Text;
                    GlobalVar.mDeviceInfo.setDNS(this.device_index, temp_str);

                    GlobalVar.mDeviceInfo.setHostName(this.device_index, this.textBox_hostname.Text);
                    GlobalVar.mDeviceInfo.setDomainName(this.device_index, this.textBox_domain_name.Text);

                    if (this.support_ethernet_connection_speed == true)
                    {
                        // The raw SelectedIndex is stored for each port, so -1 reaches the setter
                        // when no entry is selected.
                        GlobalVar.mDeviceInfo.setAnyBusConnectionSpeedPort1(this.device_index, this.comboBox_connection_speed_port1.SelectedIndex);
                        GlobalVar.mDeviceInfo.setAnyBusConnectionSpeedPort2(this.device_index, this.comboBox_connection_speed_port2.SelectedIndex);
                    }
                }

                // Analog Interface
                if (settings_analog_interface_support == true)
                {
                    // Unlike the combos above, only index 1 maps to true here. Index 0, any higher
                    // index, and -1 all map to false.
                    bool if_vref = (comboBox_Analog_Interface.SelectedIndex == 1 ? true : false);
                    GlobalVar.mDeviceInfo.setVrefAnalog(this.device_index, if_vref);

                    bool if_rem = (comboBox_Analog_Interface_Rem.SelectedIndex == 1 ? true : false);
                    GlobalVar.mDeviceInfo.setAnalogRem(this.device_index, if_rem);

                    bool if_act = (comboBox_Analog_Interface_Rem_action.SelectedIndex == 1 ? true : false);
                    GlobalVar.mDeviceInfo.setAnalogRemAct(this.device_index, if_act);

                    // Pin settings store the combo index itself, not a derived flag.
                    GlobalVar.mDeviceInfo.setAnalogPin6(this.device_index, this.comboBox_Analog_Interface_pin6.SelectedIndex);
                    GlobalVar.mDeviceInfo.setAnalogPin14(this.device_index, this.comboBox_Analog_Interface_pin14.SelectedIndex);
                    GlobalVar.mDeviceInfo.setAnalogPin15(this.device_index, this.comboBox_Analog_Interface_pin15.SelectedIndex);
                }

                // Detection settings

                if (settings_detection_support == true)
                {
                    // Detection thresholds 3–7 are parsed one by one. A bad text box leaves its
                    // own field unchanged and does not stop the others.
                    textbox_set_device_value(3);
                    textbox_set_device_value(4);
                    textbox_set_device_value(5);
                    textbox_set_device_value(6);
                    textbox_set_device_value(7);

                    // SelectedIndex is cast to ushort in an unchecked context, so an empty
                    // selection (-1) is stored as 65535.
                    GlobalVar.mDeviceInfo.setUVD_adjust(this.device_index, (ushort)this.comboBox_UVD_adjust.SelectedIndex);
                    GlobalVar.mDeviceInfo.setOVD_adjust(this.device_index, (ushort)this.comboBox_OVD_adjust.SelectedIndex);
                    GlobalVar.mDeviceInfo.setUCD_adjust(this.device_index, (ushort)this.comboBox_UCD_adjust.SelectedIndex);
                    GlobalVar.mDeviceInfo.setOCD_adjust(this.device_index, (ushort)this.comboBox_OCD_adjust.SelectedIndex);
                    GlobalVar.mDeviceInfo.setOPD_adjust(this.device_index, (ushort)this.comboBox_OPD_adjust.SelectedIndex);
                }

                // Master Slave Settings

                if (settings_master_slave_support == true)
                {
                    // The mapping is inverted here: index 0 means share bus true, and any other
                    // index means false.
                    if (this.comboBox_share_bus_mode.SelectedIndex == 0)
                        GlobalVar.mDeviceInfo.setMaster_Slave_Share_Bus(this.device_index, true);
                    else
                        GlobalVar.mDeviceInfo.setMaster_Slave_Share_Bus(this.device_index, false);
                }

                if (settings_master_slave_adv_support == true)
                {
                    // The address is one more than the combo index: the first entry (index 0)
                    // gives address 1, and an empty selection (-1) gives 0.
                    GlobalVar.mDeviceInfo.setMaster_Slave_Addr(this.device_index, this.comboBox_MST_SLV_Addr.SelectedIndex + 1);
                    // The same combo feeds two setters: its raw index goes to setOff_Master_Slave,
                    // and whether it is non-zero goes to setMaster_Slave_Enable.
                    GlobalVar.mDeviceInfo.setOff_Master_Slave(this.device_index, this.comboBox_master_slave_onoff.SelectedIndex);

                    if (this.comboBox_master_slave_onoff.SelectedIndex == 0)
                        GlobalVar.mDeviceInfo.setMaster_Slave_Enable(this.device_index, false);
                    else
                        GlobalVar.mDeviceInfo.setMaster_Slave_Enable(this.device_index, true);
                }

                //limits page
                if (settings_limit_support == true)
                {
                    // Limit fields 8–12 are written whenever limits are supported. Rmax (13) also
                    // needs settings_resistance_support, so both flags must be set for it.
                    textbox_set_device_value(8);
                    textbox_set_device_value(9);
                    textbox_set_device_value(10);
                    textbox_set_device_value(11);
                    textbox_set_device_value(12);
                    if (settings_resistance_support == true)
                        textbox_set_device_value(13);
                }

                //CC/CV/CR-LED mode
                if (settings_resistance_support == true)
                {
                    // Index 0 stores false and any other index stores true. This is gated by
                    // resistance support, not by a flag of its own.
                    if (this.comboBox_operation_mode.SelectedIndex == 0)
                        GlobalVar.mDeviceInfo.setOperation_Mode(this.device_index, false);
                    else
                        GlobalVar.mDeviceInfo.setOperation_Mode(this.device_index, true);
                }

                //Voltage controller
                if (settings_bat_load_support == true)
                {
                    // The voltage controller combo maps index 0 to false and everything else to
                    // true.
                    if (this.comboBox_voltage_controller.SelectedIndex == 0)
                        GlobalVar.mDeviceInfo.set_Voltage_Control_Speed(this.device_index, false);
                    else
                        GlobalVar.mDeviceInfo.set_Voltage_Control_Speed(this.device_index, true);
                }

                //Anybus
                if (settings_anybus_support == true)
                {
                    // Each bus type is tested with a separate if, not else-if, so only the block
                    // that matches settings_anybus_type writes anything. PROFINET and PN_SLAVE
                    // share one block.
                    if (anybus_type.CAN == this.settings_anybus_type)
                    {
                        GlobalVar.mDeviceInfo.setAnyBusBaudrate(this.device_index, this.comboBox_can_baudrate.SelectedIndex);

                        bool tmp_format;

                        if (this.comboBox_can_id_format.SelectedIndex == 0)
                            tmp_format = false;
                        else
                            tmp_format = true;
                        GlobalVar.mDeviceInfo.setAnyBusCanIdFormat(this.device_index, tmp_format);

                        // tmp_format is reused for termination and data length; both branches
                        // below overwrite it, so this reset does not change the result.
                        tmp_format = false;

                        if (this.comboBox_can_termination.SelectedIndex == 0)
                            tmp_format = false;
                        else
                            tmp_format = true;
                        GlobalVar.mDeviceInfo.setAnyBusCanTermination(this.device_index, tmp_format);

                        if (this.comboBox_can_data_len.SelectedIndex == 0)
                            tmp_format = false;
                        else
                            tmp_format = true;
                        GlobalVar.mDeviceInfo.setAnyBusCanDataLen(this.device_index, tmp_format);

                        // The four identifier helpers return 0 instead of throwing, so malformed
                        // identifier text stores 0 and the method carries on to the cyclic times.
                        GlobalVar.mDeviceInfo.setAnyBusCanBaseId(this.device_index, this.get_current_can_base_id());

                        GlobalVar.mDeviceInfo.setAnyBusCanBroadcastId(this.device_index, this.get_current_can_broadcast_id());

                        GlobalVar.mDeviceInfo.setAnyBusCanCyclicRead(this.device_index, this.get_current_can_cyclic_read_base_id());

                        GlobalVar.mDeviceInfo.setAnyBusCanCyclicSend(this.device_index, this.get_current_can_cyclic_send_base_id());

                        ushort cyclic_time;
                        // Each cyclic time must be a base-10 whole number from 0 to 65535. For
                        // example "100" is stored as 100, while "70000" throws OverflowException.
                        // They are written in the order status, set, limit2, limit1, actual, so a
                        // failure keeps the ones already written.
                        cyclic_time = Convert.ToUInt16(this.textBox_can_cyclic_read_time_status.Text, 10);
                        GlobalVar.mDeviceInfo.setAnyBusCanCyclicReadTimeStatus(this.device_index, cyclic_time);

                        cyclic_time = Convert.ToUInt16(this.textBox_can_cyclic_read_time_set.Text, 10);
                        GlobalVar.mDeviceInfo.setAnyBusCanCyclicReadTimeSet(this.device_index, cyclic_time);

                        cyclic_time = Convert.ToUInt16(this.textBox_can_cyclic_read_time_limit2.Text, 10);
                        GlobalVar.mDeviceInfo.setAnyBusCanCyclicReadTimeLimit2(this.device_index, cyclic_time);

                        cyclic_time = Convert.ToUInt16(this.textBox_can_cyclic_read_time_limit1.Text, 10);
                        GlobalVar.mDeviceInfo.setAnyBusCanCyclicReadTimeLimit1(this.device_index, cyclic_time);

                        cyclic_time = Convert.ToUInt16(this.textBox_can_cyclic_read_time_actual.Text, 10);
                        GlobalVar.mDeviceInfo.setAnyBusCanCyclicReadTimeActual(this.device_index, cyclic_time);
                    }

                    if (anybus_type.CANOPEN == this.settings_anybus_type)
                    {
                        // CANopen reuses setAnyBusBaudrate with its own combo index, then the
                        // slave address must parse as a ushort.
                        GlobalVar.mDeviceInfo.setAnyBusBaudrate(this.device_index, this.comboBox_canopen_baudrate.SelectedIndex);

                        ushort tmp_address = Convert.ToUInt16(this.textBox_canopen_slave_address.Text, 10);
                        GlobalVar.mDeviceInfo.setAnyBusSlaveAddress(this.device_index, tmp_address);
                    }

                    if (anybus_type.RS232 == this.settings_anybus_type)
                    {
                        // The RS232 timeout is parsed as a base-10 int; negative values parse and
                        // are passed on as they are.
                        GlobalVar.mDeviceInfo.setAnyBusBaudrate(this.device_index, this.comboBox_rs232_baudrate.SelectedIndex);
                        int tmp_timeout = Convert.ToInt32(this.textBox_connection_timeout_ms.Text, 10);
                        GlobalVar.mDeviceInfo.setAnyBusConnectionTimeoutMs(this.device_index, tmp_timeout);
                    }

                    if (anybus_type.PROFIBUS == this.settings_anybus_type)
                    {
                        // The four tag strings are stored as typed, with no length or format
                        // check. The PROFINET block below writes the same four setters from its
                        // own text boxes.
                        GlobalVar.mDeviceInfo.setAnyBusUserFunctionTag(this.device_index, this.textBox_profibus_function_tag.Text);
                        GlobalVar.mDeviceInfo.setAnyBusUserLocationTag(this.device_index, this.textBox_profibus_location_tag.Text);
                        GlobalVar.mDeviceInfo.setAnyBusUserInstallationDate(this.device_index, this.textBox_profibus_installation_date.Text);
                        GlobalVar.mDeviceInfo.setAnyBusUserDescription(this.device_index, this.textBox_profibus_description.Text);

                        // The ID number is parsed before the slave address; if it fails, the
                        // address is not written either.
                        ushort tmp_id = Convert.ToUInt16(this.textBox_profibus_id_number.Text, 10);
                        GlobalVar.mDeviceInfo.setAnyBusProfibusIdNumber(this.device_index, tmp_id);

                        ushort tmp_address = Convert.ToUInt16(this.textBox_profibus_slave_address.Text, 10);
                        GlobalVar.mDeviceInfo.setAnyBusSlaveAddress(this.device_index, tmp_address);
                    }

                    if (anybus_type.PROFINET == this.settings_anybus_type ||
                        anybus_type.PN_SLAVE == this.settings_anybus_type)
                    {
                        GlobalVar.mDeviceInfo.setAnyBusUserFunctionTag(this.device_index, this.textBox_profinet_function_tag.Text);
                        GlobalVar.mDeviceInfo.setAnyBusUserLocationTag(this.device_index, this.textBox_profinet_location_tag.Text);
                        GlobalVar.mDeviceInfo.setAnyBusUserInstallationDate(this.device_index, this.textBox_profinet_installation_date.Text);
                        GlobalVar.mDeviceInfo.setAnyBusUserDescription(this.device_index, this.textBox_profinet_description.Text);
                        GlobalVar.mDeviceInfo.setAnyBusProfinetStationName(this.device_index, this.textBox_profinet_station_name.Text);
                    }

                }

                // GPIB sits outside the anybus block, so it depends only on settings_gpib_support.
                if (settings_gpib_support == true)
                {
                    ushort tmp_gpib_address = Convert.ToUInt16(this.textBox_gpib_address.Text, 10);
                    GlobalVar.mDeviceInfo.setAnyBusGpibAddress(this.device_index, tmp_gpib_address);
                }
            }
            catch
            {
                // The bare throw rethrows the original exception with its stack trace after
                // logging.
                System.Diagnostics.Debug.WriteLine("### Settings ### set_user_input_to_device_info() exception!");
                throw;
            }
        }

        /// <summary>
        /// Reads the CAN base ID text as hex when can_format_base_id is set, otherwise as decimal.
        /// For example "0x1A0" becomes "1A0" and gives 416, and decimal "416" also gives 416.
        /// </summary>
        uint get_current_can_base_id() 
        {
            uint base_id = 0;

            try
            {
                if (this.can_format_base_id == true)
                {
                    string str=this.textBox_can_base_id.Text;
                    // Replace strips every "0X" or "0x" in the string, not only a leading one,
                    // before the base-16 parse.
                    str=str.Replace("0X", "");
                    str=str.Replace("0x", "");
                    base_id = Convert.ToUInt32(str, 16);
                }
                else
                    base_id = Convert.ToUInt32(this.textBox_can_base_id.Text, 10);

                return base_id;
            }

            catch
            {
                System.Diagnostics.Debug.WriteLine("### Settings ### get_current_can_base_id() exception!");
                // Convert throws before assigning, so base_id is still 0 here. Empty, non-numeric
                // or out-of-range text returns 0.
                return base_id;
            }
        }

        /// <summary>
        /// Same parsing rule as get_current_can_base_id, selected by can_format_broadcast_id,
        /// reading textBox_can_broadcast_id.
        /// </summary>
        uint get_current_can_broadcast_id()
        {
            uint can_id = 0;

            try
            {
                if (this.can_format_broadcast_id == true)
                {
                    string str = this.textBox_can_broadcast_id.Text;
                    str=str.Replace("0X", "");
                    str=str.Replace("0x", "");
                    can_id = Convert.ToUInt32(str, 16);
                }
                else
                    can_id = Convert.ToUInt32(this.textBox_can_broadcast_id.Text, 10);

                return can_id;
            }

            catch
            {
                System.Diagnostics.Debug.WriteLine("### Settings ### get_current_can_broadcast_id() exception!");
                // Returns 0 on any parse failure, so the caller never sees an exception.
                return can_id;
            }
        }

        /// <summary>
        /// Same hex-or-decimal parsing, selected by can_format_cyclic_read_base_id, applied to
        /// textBox_can_cyclic_read.
        /// </summary>
        uint get_current_can_cyclic_read_base_id()
        {
            uint can_id = 0;

            try
            {
                if (this.can_format_cyclic_read_base_id == true)
                {
                    string str = this.textBox_can_cyclic_read.Text;
                    str=str.Replace("0X", "");
                    str=str.Replace("0x", "");
                    can_id = Convert.ToUInt32(str, 16);
                }
                else
                    can_id = Convert.ToUInt32(this.textBox_can_cyclic_read.Text, 10);

                return can_id;
            }

            catch
            {
                System.Diagnostics.Debug.WriteLine("### Settings ### get_current_can_cyclic_read_base_id() exception!");
                return can_id;
            }
        }

        /// <summary>
        /// Same hex-or-decimal parsing, selected by can_format_cyclic_send_base_id, applied to
        /// textBox_can_cyclic_send. It returns 0 when the text cannot be parsed.
        /// </summary>
        uint get_current_can_cyclic_send_base_id()
        {
            uint can_id = 0;

            try
            {
                if (this.can_format_cyclic_send_base_id == true)
                {
                    string str = this.textBox_can_cyclic_send.Text;
                    str=str.Replace("0X", "");
                    str=str.Replace("0x", "");
                    can_id = Convert.ToUInt32(str, 16);
                }
                else
                    can_id = Convert.ToUInt32(this.textBox_can_cyclic_send.Text, 10);
     
                return can_id;
            }

            catch
            {
                System.Diagnostics.Debug.WriteLine("### Settings ### get_current_can_cyclic_send_base_id() exception!");
                return can_id;
            }   
        }

        /// <summary>
        /// Runs commit_settings_local with the button panel disabled and
        /// GlobalVar.settings_commit_busy set to true. Both are reset only when
        /// commit_settings_local returns normally.
        /// </summary>
        private void save_the_settings()
        {
            this.panel_buttons.Enabled = false;
            GlobalVar.settings_commit_busy = true;
            // Blocks the calling thread for 50 ms between raising the flag and starting the
            // commit. On the UI thread the form neither repaints nor takes input during that time.
            Thread.Sleep(50);

            commit_settings_local();

            // The flag is cleared before the panel is re-enabled, so the buttons come back only
            // after the busy state is gone.
            GlobalVar.settings_commit_busy = false;
            this.panel_buttons.Enabled = true;
       }

    }


}
