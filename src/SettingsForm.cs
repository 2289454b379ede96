/*
 * Writes the device settings the user changed on this form to the device at device_index over
 * Modbus. Each control is compared with a matching field named with an "_original" suffix, and a
 * value is sent only when the two differ. Settings are handled in feature groups, in this order:
 * general, Ethernet, analog, limits, detection, master/slave, resistance mode, voltage controller,
 * Anybus module, GPIB and connect timeout. Most groups run only when their support flag is set,
 * and each has its own try/catch, so a failure in one group does not stop the groups after it.
 * Numeric texts are parsed, scaled against nominal values and written as registers; on/off choices
 * are written as coils.
 */
using System;
using System.Diagnostics;
using System.IO.Ports;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows.Forms;

namespace Battery_Simulator
{
    public partial class Settings : Form
    {
        /// <summary>
        /// Runs every group in one pass and returns nothing. It reads the "_original" fields but
        /// never updates them, so they keep the values they had before this call. It stops early at
        /// only one point: when the "Output after power ON" write fails. Every other failed write
        /// or parse is either logged to Debug or ignored, and the method carries on with the next
        /// setting or group.
        /// </summary>
        private void commit_settings_local()
        {
            // One scratch register value is reused by several blocks. Each block assigns it before
            // its own write, so a value from an earlier block is never sent by mistake.
            ushort shortvalue = 0;
            // Holds the result of the most recent write call and is overwritten by each later
            // write. Only the "Output after power ON" write and the connect-timeout write act on a
            // false value. Every other write's result is replaced by the next one.
            bool ret = true;

            // Covers the general group, which has no support flag: output after power on, user
            // text, OVP/OCP/OPP, the sink values, and the two output-behaviour coils. A parse
            // exception anywhere in here skips every setting below it in this group. Execution
            // then continues with the Ethernet group.
            try
            {
                //Get setting "Output after power ON"
                {
                    bool bvalue = true;
                    // Index 0 maps to false. Any other index, including -1 when nothing is
                    // selected, maps to true.
                    if (comboBox_Output_after_Pow_On.SelectedIndex == 0)
                        bvalue = false;
                    else
                        bvalue = true;

                    // The write happens only when the choice differs from
                    // OutputAfterPowerOn_original. Re-saving an unchanged form therefore sends
                    // nothing for this setting.
                    if (bvalue != OutputAfterPowerOn_original)
                    {
                        Debug.WriteLine("### Settings ### Output_after_Pow_On is different!");
                        shortvalue = 0;

                        // This setting is written as a holding register, not a coil. True sends
                        // 0xFFFE and false sends 0xFFFF, both to MOD_ADDR_LOCK_OUTPUT.
                        if (bvalue)
                            shortvalue = 0xFFFE;
                        else
                            shortvalue = 0xFFFF;

                        ret = GlobalVar.write_single_register(device_index, shortvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_LOCK_OUTPUT);
                        // This is the only write whose failure ends the whole method. After the
                        // message box closes, none of the later groups run. The user text and
                        // every setting after it stay as they were on the device.
                        if (!ret)
                        {
                            MessageBox.Show(GlobalVar.language_settings_save_ng);
                            return;
                        }
                    }
                }


                //Get setting "USERTEXT"
                {
                    // The check is a plain ordinal string comparison. A change in case or trailing
                    // spaces alone still counts as different and triggers a send.
                    if (txtUserText.Text != UserText_original)
                    {
                        Debug.WriteLine("### Settings ### UserText is different!");
                        // The text goes to send_text_string_command together with the register
                        // address and the USERTEXT_SIZE limit. This call returns nothing here, so
                        // a failed send is not reported by this method.
                        GlobalVar.mDeviceInfo.send_text_string_command(device_index, (ushort)ModbusMemoryLocation.MOD_ADDR_USERTEXT, txtUserText.Text, (ushort)Modbus.USERTEXT_SIZE);
                    }
                }


                //Get setting "OVP"
                string tempvalue = "";
                float floatvalue = 0.0F;

                tempvalue = textBox_OVP.Text.Replace(wrong_dot_local, right_dot_local);
                // The text is parsed as a double and then narrowed to float, and the float is what
                // gets compared. For example, "12.50000001" narrows to 12.5f. If OVP_original is
                // 12.5f, the two compare equal and nothing is written.
                floatvalue = (float)Convert.ToDouble(tempvalue);

                if (floatvalue != OVP_original)
                {
                    Debug.WriteLine("### Settings ### OVP is different!");
                    // The physical value is scaled against settings_nominal_voltage to get the
                    // register value. OCP below uses the nominal current and OPP the nominal
                    // power, so each protection is scaled by its own quantity.
                    ushort percentvalue = GlobalVar.RealValueToPercentValue(floatvalue, settings_nominal_voltage);
                    ret = GlobalVar.write_single_register(device_index, percentvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_OVP);
                }


                //Get setting "OCP"
                floatvalue = 0.0F;
                // OCP follows the same parse, compare and scale steps as OVP, but uses
                // textBox_OCP, OCP_original and settings_nominal_current.
                tempvalue = textBox_OCP.Text.Replace(wrong_dot_local, right_dot_local);
                floatvalue = (float)Convert.ToDouble(tempvalue);

                if (floatvalue != OCP_original)
                {
                    Debug.WriteLine("### Settings ### OCP is different!");
                    ushort percentvalue = GlobalVar.RealValueToPercentValue(floatvalue, settings_nominal_current);
                    ret = GlobalVar.write_single_register(device_index, percentvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_OCP);
                }


                //Get setting "OPP"
                floatvalue = 0.0F;
                // OPP follows the same steps, scaled by settings_nominal_power. Its target
                // register is MOD_ADDR_OPP.
                tempvalue = textBox_OPP.Text.Replace(wrong_dot_local, right_dot_local);
                floatvalue = (float)Convert.ToDouble(tempvalue);

                if (floatvalue != OPP_original)
                {
                    Debug.WriteLine("### Settings ### OPP is different!");
                    ushort percentvalue = GlobalVar.RealValueToPercentValue(floatvalue, settings_nominal_power);
                    ret = GlobalVar.write_single_register(device_index, percentvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_OPP);
                }

                //Get setting "OCP_sink"
                if (settings_psb_negative_support)
                {
                    // The sink OCP text box is read only when settings_psb_negative_support is
                    // set. Without that flag its contents are never parsed, so invalid text there
                    // cannot throw.
                    tempvalue = textBox_OCP_sink.Text.Replace(wrong_dot_local, right_dot_local);
                    float floatvalue2 = (float)Convert.ToDouble(tempvalue);

                    // floatvalue2 is scoped to this block, so the float compare against
                    // OCP_sink_original is independent of floatvalue above. The value is scaled by
                    // the nominal current, the same as the source-side OCP.
                    if (floatvalue2 != OCP_sink_original)
                    {
                        Debug.WriteLine("### Settings ### OCP_sink is different!");
                        ushort percentvalue = GlobalVar.RealValueToPercentValue(floatvalue2, settings_nominal_current);
                        ret = GlobalVar.write_single_register(device_index, percentvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_OCP_SINK);
                    }
                }

                //Get setting "OPP_sink"
                if (settings_psb_negative_support)
                {
                    // The sink OPP is scaled by settings_nominal_power and written to its own
                    // register, MOD_ADDR_OPP_SINK.
                    tempvalue = textBox_OPP_sink.Text.Replace(wrong_dot_local, right_dot_local);
                    float floatvalue2 = (float)Convert.ToDouble(tempvalue);

                    if (floatvalue2 != OPP_sink_original)
                    {
                        Debug.WriteLine("### Settings ### OPP_sink is different!");
                        ushort percentvalue = GlobalVar.RealValueToPercentValue(floatvalue2, settings_nominal_power);
                        ret = GlobalVar.write_single_register(device_index, percentvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_OPP_SINK);
                    }
                }


                //Get setting "Output after PF alarm"
                {
                    bool bvalue = true;
                    // Same index rule as power-on: index 0 means false, and any other index,
                    // including -1, means true.
                    if (comboBox_Output_after_PF_alarm.SelectedIndex == 0)
                        bvalue = false;
                    else
                        bvalue = true;

                    if (bvalue != OutputAfterPFAlarm_original)
                    {
                        Debug.WriteLine("### Settings ### output_after_pf_alarm is different!");
                        if (bvalue)
                            shortvalue = 0xFF00;
                        else
                            shortvalue = 0x0000;

                        // This uses the Modbus single-coil encoding, where 0xFF00 switches the
                        // coil on and 0x0000 switches it off. Unlike the power-on setting, a
                        // failed write here does not stop the method.
                        ret = GlobalVar.write_single_coil(device_index, shortvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_OUTPUT_BEHAVIOR_PF_ALARM);
                    }
                }


                //Get setting "Output after Remote"
                {
                    // The remote on/off behaviour follows the same index rule and coil encoding as
                    // the PF-alarm setting.
                    bool bvalue = true;
                    if (comboBox_Output_after_remote.SelectedIndex == 0)
                        bvalue = false;
                    else
                        bvalue = true;

                    if (bvalue != OutputAfterRemote_original)
                    {
                        Debug.WriteLine("### Settings ### output_after_remote is different!");
                        if (bvalue)
                            shortvalue = 0xFF00;
                        else
                            shortvalue = 0x0000;

                        //Write parameter and save to EEPROM
                        ret = GlobalVar.write_single_coil(device_index, shortvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_OUTPUT_BEHAVIOR_REMOTE_ON_OFF);
                    }
                }
            }
            catch
            {
                // The bare catch takes any exception from the general group, including
                // FormatException from a bad number. It writes one Debug line and then falls
                // through to the Ethernet group.
                Debug.WriteLine("### Settings ### commit_settings_local() exception! General CMD error!");
            }



            // The Ethernet group runs only when TCP support and Ethernet configuration are both
            // enabled. A parse exception inside it skips the rest of the group, such as the port,
            // names and speeds, but not the groups after it.
            if (support_ethernet_tcp == true && settings_ethernet_configuration_enable == true)
            {
                try
                {
                    //Get setting "DHCP_OnOff"
                    bool DHCP_OnOff = checkBox_DHCP_OnOff.Checked;
                    // DHCP is written only on a change. The checkbox's current state still decides
                    // below whether the static address fields are sent, even when DHCP itself was
                    // not changed.
                    if (DHCP_OnOff != DHCP_original)
                    {
                        Debug.WriteLine("### Settings ### DHCP is different!");
                        shortvalue = 0;

                        if (DHCP_OnOff)
                            shortvalue = 0xFF00;
                        else
                            shortvalue = 0x0000;

                        ret = GlobalVar.write_single_coil(device_index, shortvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_DHCP_ON_OFF);
                    }

                    // The address, mask, gateway and DNS fields are looked at only with DHCP off.
                    // With DHCP on, edits in those boxes are not sent, whatever they contain.
                    if (DHCP_OnOff == false)
                    {
                        //Get setting "IP address" and send to device
                        {
                            // The four octet boxes are joined with dots into "a.b.c.d" text. This
                            // string is compared with IpAddress_original as text, so "010" and
                            // "10" in the same position count as different.
                            string ipAddrTmp = TextBox_IP_Addr_01.Text + "." +
                                               TextBox_IP_Addr_02.Text + "." +
                                               TextBox_IP_Addr_03.Text + "." +
                                               TextBox_IP_Addr_04.Text;
                            if (ipAddrTmp != IpAddress_original)
                            {
                                Debug.WriteLine("### Settings ### IP address is different!");
                                // convert_address_string_to_uint32 turns the dotted text into one
                                // 32-bit value. write_multiple_register_data_uint32 then writes
                                // that value to the device.
                                uint ipUnit32Tmp = GlobalVar.convert_address_string_to_uint32(ipAddrTmp);
                                ret = GlobalVar.write_multiple_register_data_uint32(device_index, ipUnit32Tmp, (ushort)ModbusMemoryLocation.MOD_ADDR_IP_ADDR);
                            }
                        }

                        //Get setting "Subnet Mask" and send to device
                        {
                            // The subnet mask is built, compared and written the same way as the
                            // IP address, using SubNetMask_original and MOD_ADDR_SUBNET_MASK.
                            string maskAddrTmp = TextBox_Subnet_Mask_01.Text + "." +
                                                 TextBox_Subnet_Mask_02.Text + "." +
                                                 TextBox_Subnet_Mask_03.Text + "." +
                                                 TextBox_Subnet_Mask_04.Text;
                            if (maskAddrTmp != SubNetMask_original)
                            {
                                Debug.WriteLine("### Settings ### Subnet Mask is different!");
                                uint maskUnit32Tmp = GlobalVar.convert_address_string_to_uint32(maskAddrTmp);
                                ret = GlobalVar.write_multiple_register_data_uint32(device_index, maskUnit32Tmp, (ushort)ModbusMemoryLocation.MOD_ADDR_SUBNET_MASK);
                            }
                        }

                        //Get setting "Gateway" and send to device
                        {
                            // The gateway follows the same join, compare and 32-bit write as the
                            // IP address, against Gateway_original.
                            string gatewayAddrTmp = TextBox_Gateway_01.Text + "." +
                                                    TextBox_Gateway_02.Text + "." +
                                                    TextBox_Gateway_03.Text + "." +
                                                    TextBox_Gateway_04.Text;
                            if (gatewayAddrTmp != Gateway_original)
                            {
                                Debug.WriteLine("### Settings ### Gateway is different!");
                                uint gatewayUnit32Tmp = GlobalVar.convert_address_string_to_uint32(gatewayAddrTmp);
                                ret = GlobalVar.write_multiple_register_data_uint32(device_index, gatewayUnit32Tmp, (ushort)ModbusMemoryLocation.MOD_ADDR_GATEWAY);
                            }
                        }

                        //Get setting "DNS" and send to device
                        {
                            // The DNS address follows the same pattern, against DNS_original and
                            // MOD_ADDR_DNS.
                            string addrTmp = textBox_DNS_Addr_01.Text + "." +
                                                    textBox_DNS_Addr_02.Text + "." +
                                                    textBox_DNS_Addr_03.Text + "." +
                                                    textBox_DNS_Addr_04.Text;
                            if (addrTmp != DNS_original)
                            {
                                Debug.WriteLine("### Settings ### DNS is different!");
                                uint addr3Tmp = GlobalVar.convert_address_string_to_uint32(addrTmp);
                                ret = GlobalVar.write_multiple_register_data_uint32(device_index, addr3Tmp, (ushort)ModbusMemoryLocation.MOD_ADDR_DNS);
                            }
                        }
                    }

                    //Get setting "PORT" and send to device
                    {
                        //SOCKET_PORT
                        int portnumbertmp = Convert.ToInt32(txtPort.Text);
                        // Empty or non-numeric port text throws in Convert.ToInt32 on the line
                        // above. That skips the port, hostname, domain name and connection speeds.
                        // Out-of-range numbers do not throw; they reach the narrowing cast
                        // described below.
                        if (portnumbertmp != PortNumber_original)
                        {
                            Debug.WriteLine("### Settings ### Port number is different!");
                            // The cast keeps the low 16 bits. A negative value such as -1 becomes
                            // 65535.
                            ret = GlobalVar.write_single_register(device_index, (ushort)portnumbertmp, (ushort)ModbusMemoryLocation.MOD_ADDR_SOCKET_PORT);
                        }
                    }

                    //Get setting "HOSTNAME"
                    {
                        // The hostname is sent as a text string capped by HOSTNAME_SIZE, and only
                        // when it differs as text from HostName_original.
                        if (textBox_hostname.Text != HostName_original)
                        {
                            Debug.WriteLine("### Settings ### HostName is different!");
                            GlobalVar.mDeviceInfo.send_text_string_command(device_index, (ushort)ModbusMemoryLocation.MOD_ADDR_HOSTNAME, textBox_hostname.Text, (ushort)Modbus.HOSTNAME_SIZE);
                        }
                    }


                    //Get setting "DOMAINNAME"
                    {
                        // The domain name is sent the same way as the hostname, with
                        // DOMAINNAME_SIZE as its cap.
                        if (textBox_domain_name.Text != DomainName_original)
                        {
                            Debug.WriteLine("### Settings ### DomainName is different!");
                            GlobalVar.mDeviceInfo.send_text_string_command(device_index, (ushort)ModbusMemoryLocation.MOD_ADDR_DOMAINNAME, textBox_domain_name.Text, (ushort)Modbus.DOMAINNAME_SIZE);
                        }
                    }

                    // The two port speeds are handled only when support_ethernet_connection_speed
                    // is set. Otherwise the speed combo boxes are not read at all.
                    if (support_ethernet_connection_speed == true)
                    {
                        //Get setting "ETHERNET_BAUDRATE_PORT1" and send to device
                        {
                            // The selected index itself is the register value, so list position 2
                            // is written as 2. With nothing selected, -1 is cast to ushort and
                            // sent as 65535.
                            int connection_speed_port1_tmp = comboBox_connection_speed_port1.SelectedIndex;
                            if (connection_speed_port1_tmp != anybus_connection_speed_port1_original)
                            {
                                Debug.WriteLine("### Settings ### Connection speed port 1 is different!");
                                ret = GlobalVar.write_single_register(device_index, (ushort)connection_speed_port1_tmp, (ushort)ModbusMemoryLocation.MOD_ADDR_ETHERNET_BAUDRATE_PORT1);
                            }
                        }

                        //Get setting "ETHERNET_BAUDRATE_PORT2" and send to device
                        {
                            int connection_speed_port2_tmp = comboBox_connection_speed_port2.SelectedIndex;
                            if (connection_speed_port2_tmp != anybus_connection_speed_port2_original)
                            {
                                Debug.WriteLine("### Settings ### Connection speed port 2 is different!");
                                ret = GlobalVar.write_single_register(device_index, (ushort)connection_speed_port2_tmp, (ushort)ModbusMemoryLocation.MOD_ADDR_ETHERNET_BAUDRATE_PORT2);
                            }
                        }
                    }
                }
                catch
                {
                    Debug.WriteLine("### Settings ### commit_settings_local() exception! Ethernet CMD error!");
                }
            }



            // The analog interface group: the voltage range coil, two REM coils, and the pin
            // signal registers. Pin 9/10 is included only with negative-support devices.
            if (settings_analog_interface_support == true)
            {
                try
                {
                    //Get setting "EXT_VOLTAGE_SELECT" and send to device
                    {
                        ushort param = 0;
                        // Only index 1 counts as true. Index 0, -1, and any index above 1 all give
                        // false.
                        bool range = (comboBox_Analog_Interface.SelectedIndex == 1) ? true : false;
                        if (range != AnalogRange_original)
                        {
                            Debug.WriteLine("### Settings ### Analog Interface range is different!");
                            // The coil value runs the opposite way here. Index 1 (true) writes
                            // 0x0000, and every other index writes 0xFF00. Check this before
                            // reordering the combo box items.
                            if (range)
                                param = 0x0000;
                            else
                                param = 0xFF00;

                            ret = GlobalVar.write_single_coil(device_index, param, (ushort)ModbusMemoryLocation.MOD_ADDR_EXT_VOLTAGE_SELECT);
                        }
                    }

                    //Get setting "EXT_OPERATION_REM" and send to device
                    {
                        ushort param = 0;
                        // The REM coil uses the usual direction: index 1 writes 0xFF00, and any
                        // other index writes 0x0000.
                        bool range = (comboBox_Analog_Interface_Rem.SelectedIndex == 1) ? true : false;
                        if (range != AnalogRem_original)
                        {
                            Debug.WriteLine("### Settings ### Analog Interface range REM is different!");
                            if (range)
                                param = 0xFF00;
                            else
                                param = 0x0000;

                            ret = GlobalVar.write_single_coil(device_index, param, (ushort)ModbusMemoryLocation.MOD_ADDR_EXT_OPERATION_REM);
                        }
                    }

                    //Get setting "EXT_OPERATION_REM_ACT" and send to device
                    {
                        ushort param = 0;
                        // The REM action coil also uses the usual direction, decided by whether
                        // index 1 is selected.
                        bool range = (comboBox_Analog_Interface_Rem_action.SelectedIndex == 1) ? true : false;
                        if (range != AnalogRemAct_original)
                        {
                            Debug.WriteLine("### Settings ### Analog Interface range REM ACT is different!");
                            if (range)
                                param = 0xFF00;
                            else
                                param = 0x0000;

                            ret = GlobalVar.write_single_coil(device_index, param, (ushort)ModbusMemoryLocation.MOD_ADDR_EXT_OPERATION_REM_ACT);
                        }
                    }

                    //Get setting "MOD_ADDR_EXT_REF_MON_PIN6" and send to device
                    {
                        // Each pin's selected index is written as a register value after a ushort
                        // cast. An unselected combo box gives -1, which becomes 65535.
                        int analog_signal_pin6 = comboBox_Analog_Interface_pin6.SelectedIndex;
                        if (analog_signal_pin6 != AnalogPin6_original)
                        {
                            Debug.WriteLine("### Settings ### Analog Interface Pin6 is different!");
                            ret = GlobalVar.write_single_register(device_index, (ushort)analog_signal_pin6, (ushort)ModbusMemoryLocation.MOD_ADDR_EXT_REF_MON_PIN6);
                        }
                    }

                    //Get setting "MOD_ADDR_EXT_REF_MON_PIN14" and send to device
                    {
                        int analog_signal_pin14 = comboBox_Analog_Interface_pin14.SelectedIndex;
                        if (analog_signal_pin14 != AnalogPin14_original)
                        {
                            Debug.WriteLine("### Settings ### Analog Interface Pin14 is different!");
                            ret = GlobalVar.write_single_register(device_index, (ushort)analog_signal_pin14, (ushort)ModbusMemoryLocation.MOD_ADDR_EXT_REF_MON_PIN14);
                        }
                    }

                    //Get setting "MOD_ADDR_EXT_REF_MON_PIN15" and send to device
                    {
                        int analog_signal_pin15 = comboBox_Analog_Interface_pin15.SelectedIndex;
                        if (analog_signal_pin15 != AnalogPin15_original)
                        {
                            Debug.WriteLine("### Settings ### Analog Interface Pin15 is different!");
                            ret = GlobalVar.write_single_register(device_index, (ushort)analog_signal_pin15, (ushort)ModbusMemoryLocation.MOD_ADDR_EXT_REF_MON_PIN15);
                        }
                    }

                    //(PSB9000 3U) Get setting "MOD_ADDR_EXT_REF_MON_PIN_9_10 and send to device
                    if (settings_psb_negative_support)
                    {
                        // Pin 9/10 is read and written only when settings_psb_negative_support is
                        // true. Its combo box is ignored otherwise.
                        int analog_signal_pin_9_10 = comboBox_Analog_Interface_pin_9_10.SelectedIndex;
                        if (analog_signal_pin_9_10 != AnalogPin_9_10_original)
                        {
                            Debug.WriteLine("### Settings ### Analog Interface Pin_9_10 is different!");
                            ret = GlobalVar.write_single_register(device_index, (ushort)analog_signal_pin_9_10, (ushort)ModbusMemoryLocation.MOD_ADDR_EXT_REF_MON_PIN_9_10);
                        }
                    }
                }
                catch
                {
                    Debug.WriteLine("### Settings ### commit_settings_local() exception! Analog CMD error!");
                }
            }



            // The adjustment limits group: voltage, current and power minimums and maximums, plus
            // resistance and sink limits when those features exist. A parse failure in any text
            // box skips the limits after it in this group.
            if (settings_limit_support == true)
            {
                try
                {
                    // These locals are scoped to this group's try block and hide nothing from the
                    // general group, whose variables ended with that try block.
                    ushort percentvalue = 0;
                    string tempvalue = "";
                    float floatvalue = 0.0F;

                    //Get setting MOD_ADDR_LIMIT_UMIN and send to device
                    {
                        // Umin and Umax are scaled by settings_nominal_voltage. Imin and Imax use
                        // the nominal current, and Pmax uses the nominal power.
                        tempvalue = textBox_Umin.Text.Replace(wrong_dot_local, right_dot_local);
                        floatvalue = (float)Convert.ToDouble(tempvalue);

                        if (floatvalue != Umin_original)
                        {
                            Debug.WriteLine("### Settings ### Umin is different!");
                            percentvalue = GlobalVar.RealValueToPercentValue(floatvalue, settings_nominal_voltage);
                            ret = GlobalVar.write_single_register(device_index, percentvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_LIMIT_UMIN);
                        }
                    }

                    //Get setting MOD_ADDR_LIMIT_UMAX and send to device
                    {
                        tempvalue = textBox_Umax.Text.Replace(wrong_dot_local, right_dot_local);
                        floatvalue = (float)Convert.ToDouble(tempvalue);

                        if (floatvalue != Umax_original)
                        {
                            Debug.WriteLine("### Settings ### Umax is different!");
                            percentvalue = GlobalVar.RealValueToPercentValue(floatvalue, settings_nominal_voltage);
                            ret = GlobalVar.write_single_register(device_index, percentvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_LIMIT_UMAX);
                        }
                    }

                    //Get setting MOD_ADDR_LIMIT_IMIN and send to device
                    {
                        tempvalue = textBox_Imin.Text.Replace(wrong_dot_local, right_dot_local);
                        floatvalue = (float)Convert.ToDouble(tempvalue);

                        if (floatvalue != Imin_original)
                        {
                            Debug.WriteLine("### Settings ### Imin is different!");
                            percentvalue = GlobalVar.RealValueToPercentValue(floatvalue, settings_nominal_current);
                            ret = GlobalVar.write_single_register(device_index, percentvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_LIMIT_IMIN);
                        }
                    }

                    //Get setting MOD_ADDR_LIMIT_IMAX and send to device
                    {
                        tempvalue = textBox_Imax.Text.Replace(wrong_dot_local, right_dot_local);
                        floatvalue = (float)Convert.ToDouble(tempvalue);

                        if (floatvalue != Imax_original)
                        {
                            Debug.WriteLine("### Settings ### Imax is different!");
                            percentvalue = GlobalVar.RealValueToPercentValue(floatvalue, settings_nominal_current);
                            ret = GlobalVar.write_single_register(device_index, percentvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_LIMIT_IMAX);
                        }
                    }

                    //Get setting MOD_ADDR_LIMIT_PMAX and send to device
                    {
                        tempvalue = textBox_Pmax.Text.Replace(wrong_dot_local, right_dot_local);
                        floatvalue = (float)Convert.ToDouble(tempvalue);

                        if (floatvalue != Pmax_original)
                        {
                            Debug.WriteLine("### Settings ### Pmax is different!");
                            percentvalue = GlobalVar.RealValueToPercentValue(floatvalue, settings_nominal_power);
                            ret = GlobalVar.write_single_register(device_index, percentvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_LIMIT_PMAX);
                        }
                    }

                    //(PSB9000 3U) Get setting MOD_ADDR_LIMIT_RMAX and send to device
                    if (settings_resistance_support)
                    {
                        // Rmax is read only when resistance support is set. It is scaled against
                        // settings_nominal_resistance_max rather than a voltage or current.
                        tempvalue = textBox_Rmax.Text.Replace(wrong_dot_local, right_dot_local);
                        floatvalue = (float)Convert.ToDouble(tempvalue);

                        if (floatvalue != Rmax_original)
                        {
                            Debug.WriteLine("### Settings ### Rmax is different!");
                            percentvalue = GlobalVar.RealValueToPercentValue(floatvalue, settings_nominal_resistance_max);
                            ret = GlobalVar.write_single_register(device_index, percentvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_LIMIT_RMAX);
                        }
                    }

                    //Get setting MOD_ADDR_LIMIT_IMIN_SINK and send to device
                    if (settings_psb_negative_support)
                    {
                        // The sink limits need settings_psb_negative_support. Imin and Imax sink
                        // use the nominal current, and Pmax sink uses the nominal power.
                        tempvalue = textBox_Imin_sink.Text.Replace(wrong_dot_local, right_dot_local);
                        floatvalue = (float)Convert.ToDouble(tempvalue);

                        if (floatvalue != Imin_sink_original)
                        {
                            Debug.WriteLine("### Settings ### Imin_sink is different!");
                            percentvalue = GlobalVar.RealValueToPercentValue(floatvalue, settings_nominal_current);
                            ret = GlobalVar.write_single_register(device_index, percentvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_LIMIT_IMIN_SINK);
                        }
                    }

                    //Get setting MOD_ADDR_LIMIT_IMAX_SINK and send to device
                    if (settings_psb_negative_support)
                    {
                        tempvalue = textBox_Imax_sink.Text.Replace(wrong_dot_local, right_dot_local);
                        floatvalue = (float)Convert.ToDouble(tempvalue);

                        if (floatvalue != Imax_sink_original)
                        {
                            Debug.WriteLine("### Settings ### Imax_sink is different!");
                            percentvalue = GlobalVar.RealValueToPercentValue(floatvalue, settings_nominal_current);
                            ret = GlobalVar.write_single_register(device_index, percentvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_LIMIT_IMAX_SINK);
                        }
                    }

                    //Get setting MOD_ADDR_LIMIT_PMAX_SINK and send to device
                    if (settings_psb_negative_support)
                    {
                        tempvalue = textBox_Pmax_sink.Text.Replace(wrong_dot_local, right_dot_local);
                        floatvalue = (float)Convert.ToDouble(tempvalue);

                        if (floatvalue != Pmax_sink_original)
                        {
                            Debug.WriteLine("### Settings ### Pmax_sink is different!");
                            percentvalue = GlobalVar.RealValueToPercentValue(floatvalue, settings_nominal_power);
                            ret = GlobalVar.write_single_register(device_index, percentvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_LIMIT_PMAX_SINK);
                        }
                    }

                    //(PSB9000 3U) Get setting MOD_ADDR_LIMIT_RMAX_SINK and send to device
                    if (settings_psb_negative_support && settings_resistance_support)
                    {
                        // Rmax sink needs both the negative-support flag and the
                        // resistance-support flag. It uses the same resistance nominal as Rmax.
                        tempvalue = textBox_Rmax_sink.Text.Replace(wrong_dot_local, right_dot_local);
                        floatvalue = (float)Convert.ToDouble(tempvalue);

                        if (floatvalue != Rmax_sink_original)
                        {
                            Debug.WriteLine("### Settings ### Rmax_sink is different!");
                            percentvalue = GlobalVar.RealValueToPercentValue(floatvalue, settings_nominal_resistance_max);
                            ret = GlobalVar.write_single_register(device_index, percentvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_LIMIT_RMAX_SINK);
                        }
                    }
                }
                catch
                {
                    Debug.WriteLine("### Settings ### commit_settings_local() exception! Limit CMD error!");
                }
            }



            // The detection group: thresholds parsed from text and scaled like the limits, then
            // adjust options taken from combo box indexes, then sink variants on negative-support
            // devices.
            if (settings_detection_support == true)
            {
                try
                {
                    ushort percentvalue = 0;
                    string tempvalue = "";
                    float floatvalue = 0.0F;

                    //Get setting MOD_ADDR_UVD and send to device
                    {
                        // UVD and OVD are scaled by the nominal voltage, UCD and OCD by the
                        // nominal current, and OPD by the nominal power. Each is compared as a
                        // float with its "_original" value.
                        tempvalue = textBox_UVD.Text.Replace(wrong_dot_local, right_dot_local);
                        floatvalue = (float)Convert.ToDouble(tempvalue);

                        if (floatvalue != UVD_original)
                        {
                            Debug.WriteLine("### Settings ### UVD is different!");
                            percentvalue = GlobalVar.RealValueToPercentValue(floatvalue, settings_nominal_voltage);
                            ret = GlobalVar.write_single_register(device_index, percentvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_UVD);
                        }
                    }

                    //Get setting MOD_ADDR_OVD and send to device
                    {
                        tempvalue = textBox_OVD.Text.Replace(wrong_dot_local, right_dot_local);
                        floatvalue = (float)Convert.ToDouble(tempvalue);

                        if (floatvalue != OVD_original)
                        {
                            Debug.WriteLine("### Settings ### OVD is different!");
                            percentvalue = GlobalVar.RealValueToPercentValue(floatvalue, settings_nominal_voltage);
                            ret = GlobalVar.write_single_register(device_index, percentvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_OVD);
                        }
                    }

                    //Get setting MOD_ADDR_UCD and send to device
                    {
                        tempvalue = textBox_UCD.Text.Replace(wrong_dot_local, right_dot_local);
                        floatvalue = (float)Convert.ToDouble(tempvalue);

                        if (floatvalue != UCD_original)
                        {
                            Debug.WriteLine("### Settings ### UCD is different!");
                            percentvalue = GlobalVar.RealValueToPercentValue(floatvalue, settings_nominal_current);
                            ret = GlobalVar.write_single_register(device_index, percentvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_UCD);
                        }
                    }

                    //Get setting MOD_ADDR_OCD and send to device
                    {
                        tempvalue = textBox_OCD.Text.Replace(wrong_dot_local, right_dot_local);
                        floatvalue = (float)Convert.ToDouble(tempvalue);

                        if (floatvalue != OCD_original)
                        {
                            Debug.WriteLine("### Settings ### OCD is different!");
                            percentvalue = GlobalVar.RealValueToPercentValue(floatvalue, settings_nominal_current);
                            ret = GlobalVar.write_single_register(device_index, percentvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_OCD);
                        }
                    }

                    //Get setting MOD_ADDR_OPD and send to device
                    {
                        tempvalue = textBox_OPD.Text.Replace(wrong_dot_local, right_dot_local);
                        floatvalue = (float)Convert.ToDouble(tempvalue);

                        if (floatvalue != OPD_original)
                        {
                            Debug.WriteLine("### Settings ### OPD is different!");
                            percentvalue = GlobalVar.RealValueToPercentValue(floatvalue, settings_nominal_power);
                            ret = GlobalVar.write_single_register(device_index, percentvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_OPD);
                        }
                    }

                    //Get setting MOD_ADDR_UVD_ADJUST and send to device
                    {
                        ushort comboBoxIndex;

                        // The selected index is cast straight to ushort, so -1 (no selection)
                        // becomes 65535. Comparing that with UVD_adjust_original then counts as a
                        // change, and 65535 is written.
                        comboBoxIndex = (ushort)comboBox_UVD_adjust.SelectedIndex;
                        if (comboBoxIndex != UVD_adjust_original)
                        {
                            Debug.WriteLine("### Settings ### UVD adjust is different!");
                            ret = GlobalVar.write_single_register(device_index, comboBoxIndex, (ushort)ModbusMemoryLocation.MOD_ADDR_UVD_ADJUST);
                        }
                    }

                    //Get setting MOD_ADDR_OVD_ADJUST and send to device
                    {
                        ushort comboBoxIndex;

                        comboBoxIndex = (ushort)comboBox_OVD_adjust.SelectedIndex;
                        // The OVD adjust index is compared and written the same way as UVD adjust,
                        // to MOD_ADDR_OVD_ADJUST.
                        if (comboBoxIndex != OVD_adjust_original)
                        {
                            Debug.WriteLine("### Settings ### OVD adjust is different!");
                            ret = GlobalVar.write_single_register(device_index, comboBoxIndex, (ushort)ModbusMemoryLocation.MOD_ADDR_OVD_ADJUST);
                        }
                    }

                    //Get setting MOD_ADDR_UCD_ADJUST and send to device
                    {
                        ushort comboBoxIndex;

                        comboBoxIndex = (ushort)comboBox_UCD_adjust.SelectedIndex;
                        if (comboBoxIndex != UCD_adjust_original)
                        {
                            Debug.WriteLine("### Settings ### UCD adjust is different!");
                            ret = GlobalVar.write_single_register(device_index, comboBoxIndex, (ushort)ModbusMemoryLocation.MOD_ADDR_UCD_ADJUST);
                        }
                    }

                    //Get setting MOD_ADDR_OCD_ADJUST and send to device
                    {
                        ushort comboBoxIndex;

                        comboBoxIndex = (ushort)comboBox_OCD_adjust.SelectedIndex;
                        if (comboBoxIndex != OCD_adjust_original)
                        {
                            Debug.WriteLine("### Settings ### OCD adjust is different!");
                            ret = GlobalVar.write_single_register(device_index, comboBoxIndex, (ushort)ModbusMemoryLocation.MOD_ADDR_OCD_ADJUST);
                        }
                    }

                    //Get setting MOD_ADDR_OPD_ADJUST and send to device
                    {
                        ushort comboBoxIndex;

                        comboBoxIndex = (ushort)comboBox_OPD_adjust.SelectedIndex;
                        if (comboBoxIndex != OPD_adjust_original)
                        {
                            Debug.WriteLine("### Settings ### OPD adjust is different!");
                            ret = GlobalVar.write_single_register(device_index, comboBoxIndex, (ushort)ModbusMemoryLocation.MOD_ADDR_OPD_ADJUST);
                        }
                    }

                    //(PSB9000 3U) Get setting MOD_ADDR_UCD_SINK and send to device
                    if (settings_psb_negative_support)
                    {
                        // The sink detection thresholds exist only with negative support. UCD and
                        // OCD sink use the nominal current, and OPD sink uses the nominal power.
                        tempvalue = textBox_UCD_sink.Text.Replace(wrong_dot_local, right_dot_local);
                        floatvalue = (float)Convert.ToDouble(tempvalue);

                        if (floatvalue != UCD_sink_original)
                        {
                            Debug.WriteLine("### Settings ### UCD_sink is different!");
                            percentvalue = GlobalVar.RealValueToPercentValue(floatvalue, settings_nominal_current);
                            ret = GlobalVar.write_single_register(device_index, percentvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_UCD_SINK);
                        }
                    }

                    //(PSB9000 3U) Get setting MOD_ADDR_OCD_SINK and send to device
                    if (settings_psb_negative_support)
                    {
                        tempvalue = textBox_OCD_sink.Text.Replace(wrong_dot_local, right_dot_local);
                        floatvalue = (float)Convert.ToDouble(tempvalue);

                        if (floatvalue != OCD_sink_original)
                        {
                            Debug.WriteLine("### Settings ### OCD_sink is different!");
                            percentvalue = GlobalVar.RealValueToPercentValue(floatvalue, settings_nominal_current);
                            ret = GlobalVar.write_single_register(device_index, percentvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_OCD_SINK);
                        }
                    }

                    //(PSB9000 3U) Get setting MOD_ADDR_OPD_SINK and send to device
                    if (settings_psb_negative_support)
                    {
                        tempvalue = textBox_OPD_sink.Text.Replace(wrong_dot_local, right_dot_local);
                        floatvalue = (float)Convert.ToDouble(tempvalue);

                        if (floatvalue != OPD_sink_original)
                        {
                            Debug.WriteLine("### Settings ### OPD_sink is different!");
                            percentvalue = GlobalVar.RealValueToPercentValue(floatvalue, settings_nominal_power);
                            ret = GlobalVar.write_single_register(device_index, percentvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_OPD_SINK);
                        }
                    }

                    //(PSB9000 3U) Get setting MOD_ADDR_UCD_ADJUST_SINK and send to device
                    if (settings_psb_negative_support)
                    {
                        ushort comboBoxIndex;

                        // The sink adjust options use the same index-as-register-value rule as the
                        // source-side adjust options.
                        comboBoxIndex = (ushort)comboBox_UCD_adjust_sink.SelectedIndex;
                        if (comboBoxIndex != UCD_adjust_sink_original)
                        {
                            Debug.WriteLine("### Settings ### UCD adjust sink is different!");
                            ret = GlobalVar.write_single_register(device_index, comboBoxIndex, (ushort)ModbusMemoryLocation.MOD_ADDR_UCD_ADJUST_SINK);
                        }
                    }

                    //(PSB9000 3U) Get setting MOD_ADDR_OCD_ADJUST_SINK and send to device
                    if (settings_psb_negative_support)
                    {
                        ushort comboBoxIndex;

                        comboBoxIndex = (ushort)comboBox_OCD_adjust_sink.SelectedIndex;
                        if (comboBoxIndex != OCD_adjust_sink_original)
                        {
                            Debug.WriteLine("### Settings ### OCD adjust sink is different!");
                            ret = GlobalVar.write_single_register(device_index, comboBoxIndex, (ushort)ModbusMemoryLocation.MOD_ADDR_OCD_ADJUST_SINK);
                        }
                    }

                    //(PSB9000 3U) Get setting MOD_ADDR_OPD_ADJUST_SINK and send to device
                    if (settings_psb_negative_support)
                    {
                        ushort comboBoxIndex;

                        comboBoxIndex = (ushort)comboBox_OPD_adjust_sink.SelectedIndex;
                        if (comboBoxIndex != OPD_adjust_sink_original)
                        {
                            Debug.WriteLine("### Settings ### OPD adjust sink is different!");
                            ret = GlobalVar.write_single_register(device_index, comboBoxIndex, (ushort)ModbusMemoryLocation.MOD_ADDR_OPD_ADJUST_SINK);
                        }
                    }
                }
                catch
                {
                    Debug.WriteLine("### Settings ### commit_settings_local() exception! Detection CMD error!");
                }
            }



            // MOD_ADDR_MASTER_SLAVE_MODE
            // Master/slave func
            try
            {
                // Master/slave settings share one try block with the 10000 bus options that
                // follow. An exception in the mode handling therefore also skips bus termination
                // and bias.
                ushort ushortvalue = 0;
                // The mode index is 0 for single, 1 for master and 2 for slave. These are the only
                // values the branches below recognise.
                int comboBoxIndex = comboBox_master_slave_onoff.SelectedIndex;
                bool sharebus_mode = true;

                // Share bus mode is on for index 0 and off for any other index, including -1. This
                // is the reverse of the on/off combo boxes elsewhere, where index 0 means false.
                if (comboBox_share_bus_mode.SelectedIndex == 0)
                    sharebus_mode = true;
                else
                    sharebus_mode = false;

                // The slave address is the list position plus one. Index 0 gives address 1 and
                // index 30 gives address 31. No selection gives 0.
                int slave_addr = comboBox_MST_SLV_Addr.SelectedIndex + 1;


                // The advanced path handles mode changes and slave addresses. Otherwise, only the
                // share bus coil can be sent, and only when basic master/slave support is set.
                if (settings_master_slave_adv_support == true)
                {
                    //Only send command to device when mode changed!
                    if (comboBoxIndex != MS_mode_original)
                    {
                        // The writes below go in a fixed order: enable, then role, then the
                        // optional share bus setting, then init. The master init command comes
                        // last, after the other settings are in place.
                        Debug.WriteLine("### Settings ### Master/Slave mode is different!");
                        if (comboBoxIndex == 0)
                        {
                            // 0 -> single device

                            //Set master or slave
                            ushortvalue = 0;
                            // Single mode needs only the enable coil turned off. No role or
                            // address is written.
                            ret = GlobalVar.write_single_coil(device_index, ushortvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_MASTER_SLAVE_ENABLE);
                        }
                        else if (1 == comboBoxIndex)
                        {
                            // 1 -> Master (new)

                            //Set master
                            ushortvalue = 0xFF00;
                            ret = GlobalVar.write_single_coil(device_index, ushortvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_MASTER_SLAVE_ENABLE);

                            ushortvalue = 0xFF00; // Master dev ID no. is 1.
                            ret = GlobalVar.write_single_coil(device_index, ushortvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_MASTER_SLAVE_ROLE);

                            // The share bus coil is sent only when its combo box is visible and
                            // the mode differs from MS_ShareBus_mode_original. A hidden combo box
                            // blocks the write even if its index changed.
                            if ((comboBox_share_bus_mode.Visible == true) && (MS_ShareBus_mode_original != sharebus_mode))
                            {
                                Debug.WriteLine("### Device ### Send share bus CMD 1");

                                if (sharebus_mode == false)
                                    ushortvalue = 0x0000;
                                else
                                    ushortvalue = 0xFF00;

                                ret = GlobalVar.write_single_coil(device_index, ushortvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_MS_SHARE_BALANCE);
                            }

                            // Write master command
                            ushortvalue = 0xFF00;
                            // The init coil's result overwrites ret. The check below therefore
                            // reflects only this init write, not the enable or role writes before
                            // it.
                            ret = GlobalVar.write_single_coil(device_index, ushortvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_MASTER_SLAVE_INIT);

                            {
                                // On a failed init, only a Debug line is written and no dialog
                                // opens. The nominal values are still re-read below.
                                if (!ret)
                                {
                                    Debug.WriteLine("### Settings ### Master init cmd with error reply 1!");
                                }
                                else
                                {
                                    // Create new Master settings form.
                                    // Scans one min.
                                    // And finally adjust the max structure to the new number of device.
                                    Settings_Master_Init newMasterSetting = new Settings_Master_Init(device_index);
                                    // ShowDialog blocks this method until the master init dialog
                                    // closes. Dispose then releases the form, so the commit
                                    // resumes only after the dialog is finished.
                                    newMasterSetting.ShowDialog();
                                    newMasterSetting.Dispose();
                                }
                            }
                        }
                        else if (2 == comboBoxIndex)
                        {
                            // 2 -> Slave

                            //Set slave
                            ushortvalue = 0xFF00;
                            // Slave mode turns on the enable coil, sets the role coil to 0x0000,
                            // and then writes the slave address register.
                            ret = GlobalVar.write_single_coil(device_index, ushortvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_MASTER_SLAVE_ENABLE);

                            ushortvalue = 0x0000; // Slave
                            ret = GlobalVar.write_single_coil(device_index, ushortvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_MASTER_SLAVE_ROLE);

                            //Send "Slave address" (from 1 to 31)
                            ushortvalue = (ushort)slave_addr;
                            ret = GlobalVar.write_single_register(device_index, ushortvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_MASTER_SLAVE_ADDRESS);
                        }

                        // After device mode changed (single->master, etc),
                        // You have to rescan parameter using the function read_nominal_value().
                        // Because the nominal values of some modes are different.
                        GlobalVar.mDeviceInfo.read_nominal_value(device_index);
                    }
                    // The Master can be used as a slave, in this section, it changed slave id only.
                    else
                    {
                        // The slave address is written every time the form commits in slave mode
                        // with an unchanged mode. No comparison with an earlier address is made
                        // here.
                        if (2 == comboBoxIndex) // Only spcify slave id.
                        {
                            Debug.WriteLine("### Settings ### Slave mode! Send address command.");

                            //Send "Slave address" (from 1 to 31)
                            ushortvalue = (ushort)slave_addr;
                            ret = GlobalVar.write_single_register(device_index, ushortvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_MASTER_SLAVE_ADDRESS);
                        }

                        // Send Share Bus cmd.
                        if ((comboBox_share_bus_mode.Visible == true) && (MS_ShareBus_mode_original != sharebus_mode))
                        {
                            // Share bus is sent on this path under the same visibility and change
                            // conditions as in the master branch. It can therefore be sent without
                            // any mode change.
                            Debug.WriteLine("### Device ### Send share bus CMD 2");

                            if (sharebus_mode == false)
                                ushortvalue = 0x0000;
                            else
                                ushortvalue = 0xFF00;

                            ret = GlobalVar.write_single_coil(device_index, ushortvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_MS_SHARE_BALANCE);
                        }
                    }
                }
                else
                {
                    // Without advanced support, only the share bus coil can be written. The mode
                    // and address combo boxes are not acted on.
                    if (settings_master_slave_support == true)
                    {
                        // The inner try catches errors from the share bus write, so the 10000 bus
                        // options below still run if it fails.
                        try
                        {
                            if ((comboBox_share_bus_mode.Visible == true) && (MS_ShareBus_mode_original != sharebus_mode))
                            {
                                Debug.WriteLine("### Device ### Send share bus CMD 3");

                                if (sharebus_mode == false)
                                    ushortvalue = 0x0000;
                                else
                                    ushortvalue = 0xFF00;

                                ret = GlobalVar.write_single_coil(device_index, ushortvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_MS_SHARE_BALANCE);
                            }
                        }
                        catch
                        {
                            Debug.WriteLine("### Settings ### commit_settings_local() exception! MOD_ADDR_MASTER_SLAVE_MODE CMD error!");
                        }
                    }
                }

                // 10k bus termination
                // 10k bus bias
                if (settings_device_10000_support == true)
                {
                    // Termination and bias use the usual rule: index 0 is off, and any other
                    // index, including -1, is on. Each one is written as a coil only when it
                    // differs from its "_original" value.
                    bool bus_termination = true;
                    bool bus_bias = true;

                    if (comboBox_bus_termination.SelectedIndex == 0)
                        bus_termination = false;
                    else
                        bus_termination = true;

                    if (comboBox_bus_bias.SelectedIndex == 0)
                        bus_bias = false;
                    else
                        bus_bias = true;

                    if (bus_termination != MS_bus_termination_original)
                    {
                        // The termination coil is written as 0xFF00 for on and 0x0000 for off, to
                        // MOD_ADDR_MASTER_SLAVE_BUS_TERMINATION.
                        Debug.WriteLine("### Settings ### Master/Slave bus termination is different!");
                        if (bus_termination == true)
                            ushortvalue = 0xFF00;
                        else
                            ushortvalue = 0x0000;

                        ret = GlobalVar.write_single_coil(device_index, ushortvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_MASTER_SLAVE_BUS_TERMINATION);
                    }

                    if (bus_bias != MS_bus_bias_original)
                    {
                        // The bias coil is written with the same encoding as termination, to its
                        // own address.
                        Debug.WriteLine("### Settings ### Master/Slave bus bias is different!");
                        if (bus_bias == true)
                            ushortvalue = 0xFF00;
                        else
                            ushortvalue = 0x0000;

                        ret = GlobalVar.write_single_coil(device_index, ushortvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_MASTER_SLAVE_BUS_BIAS);
                    }
                }
            }
            catch
            {
                Debug.WriteLine("### Settings ### commit_settings_local() exception! Master/slave CMD error!");
            }


            //Resistance mode
            if (settings_resistance_support == true)
            {
                // Resistance mode is handled in its own try block, so errors in master/slave
                // handling do not skip it.
                try
                {
                    // Index 0 writes 0x0000 and any other index writes 0xFF00 to the operation
                    // mode coil. It is compared against EnableRmode_original.
                    bool enableRmode = false;
                    if (comboBox_operation_mode.SelectedIndex == 0)
                        enableRmode = false;
                    else
                        enableRmode = true;

                    if (enableRmode != EnableRmode_original)
                    {
                        //Switch to R-mode
                        ushort ushortvalue0 = 0;

                        if (enableRmode == false)
                            ushortvalue0 = 0x0000;
                        else
                            ushortvalue0 = 0xFF00;

                        // The operation mode coil is written only when the selection differs from
                        // EnableRmode_original.
                        ret = GlobalVar.write_single_coil(device_index, ushortvalue0, (ushort)ModbusMemoryLocation.MOD_ADDR_OPERATION_MODE);
                    }
                }
                catch
                {
                    Debug.WriteLine("### Settings ### commit_settings_local() exception! MOD_ADDR_OPERATION_MODE CMD!");
                }
            }


            if (settings_bat_load_support)
            {
                try
                {
                    // Index 0 is false and any other index is true. The coil is written only when
                    // this differs from VoltageControlSpeed_original.
                    bool biasControl = false;
                    if (comboBox_voltage_controller.SelectedIndex == 0)
                        biasControl = false;
                    else
                        biasControl = true;

                    if (biasControl != VoltageControlSpeed_original)
                    {
                        ushort ushortvalue0 = 0;

                        //Slow controller mode
                        if (biasControl == false)
                            ushortvalue0 = 0x0000;
                        //Fast bias mode
                        else
                            ushortvalue0 = 0xFF00;

                        ret = GlobalVar.write_single_coil(device_index, ushortvalue0, (ushort)ModbusMemoryLocation.MOD_ADDR_VOLTAGE_CONTROL_SPEED);
                    }
                }
                catch
                {
                    Debug.WriteLine("### Settings ### commit_settings_local() exception! MOD_ADDR_VOLTAGE_CONTROL_SPEED CMD!");
                }
            }


            // Anybus module
            if (settings_anybus_support == true)
            {
                // CAN
                if (anybus_type.CAN == settings_anybus_type)
                {
                    try
                    {
                        //MOD_ADDR_CAN_BAUT_RATE
                        {
                            // The baud-rate register is written with the selected index. CANopen
                            // and RS232 below write the same register and compare with the same
                            // anybus_baudrate_original.
                            int comboBoxIndex0 = comboBox_can_baudrate.SelectedIndex;
                            if (comboBoxIndex0 != anybus_baudrate_original)
                            {
                                //Send baudrate index (0: 1000K, 1: 800K, 2: 500K, 3: 250K, 4: 125K)
                                ret = GlobalVar.write_single_register(device_index, (ushort)comboBoxIndex0, (ushort)ModbusMemoryLocation.MOD_ADDR_CAN_BAUT_RATE);
                            }
                        }


                        //MOD_ADDR_CAN29BIT
                        {
                            ushort ushortvalue0 = 0;
                            bool bvalue = false;

                            // The boolean is set together with the coil value, because the
                            // comparison uses the boolean while the write uses the coil word.
                            if (comboBox_can_id_format.SelectedIndex == 0)
                            {
                                bvalue = false;
                                ushortvalue0 = 0x0000;
                            }
                            else
                            {
                                bvalue = true;
                                ushortvalue0 = 0xFF00;
                            }

                            // The ID format coil is sent only on a change. Index 0 means false and
                            // 0x0000; any other index means true and 0xFF00.
                            if (bvalue != anybus_can_id_format_original)
                                ret = GlobalVar.write_single_coil(device_index, ushortvalue0, (ushort)ModbusMemoryLocation.MOD_ADDR_CAN29BIT);
                        }


                        //MOD_ADDR_CAN_TERMINATOR
                        {
                            ushort ushortvalue0 = 0;
                            bool bvalue = false;

                            if (comboBox_can_termination.SelectedIndex == 0)
                            {
                                bvalue = false;
                                ushortvalue0 = 0x0000;
                            }
                            else
                            {
                                bvalue = true;
                                ushortvalue0 = 0xFF00;
                            }

                            // Termination follows the same boolean-plus-coil-word pattern as the
                            // ID format, with anybus_can_termination_original.
                            if (bvalue != anybus_can_termination_original)
                                ret = GlobalVar.write_single_coil(device_index, ushortvalue0, (ushort)ModbusMemoryLocation.MOD_ADDR_CAN_TERMINATOR);
                        }


                        //MOD_ADDR_CAN_DATA_LEN
                        {
                            ushort ushortvalue0 = 0;
                            bool bvalue = false;

                            if (comboBox_can_data_len.SelectedIndex == 0)
                            {
                                bvalue = false;
                                ushortvalue0 = 0x0000;
                            }
                            else
                            {
                                bvalue = true;
                                ushortvalue0 = 0xFF00;
                            }

                            // The data length coil uses the same pattern, compared with
                            // anybus_can_data_len_original.
                            if (bvalue != anybus_can_data_len_original)
                                ret = GlobalVar.write_single_coil(device_index, ushortvalue0, (ushort)ModbusMemoryLocation.MOD_ADDR_CAN_DATA_LEN);
                        }


                        //Get base ID
                        {
                            uint canIDvalue;

                            // get_current_can_base_id supplies the 32-bit ID, which is compared as
                            // an unsigned value with the stored original.
                            canIDvalue = get_current_can_base_id();

                            if (canIDvalue != anybus_can_base_id_original)
                            {
                                // The ID is written as one 32-bit value through
                                // write_multiple_register_data_uint32, not as a single register.
                                ret = GlobalVar.write_multiple_register_data_uint32(device_index, canIDvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_CAN_BASE_ID);
                            }
                        }


                        //Get broadcast ID
                        {
                            uint canIDvalue;

                            canIDvalue = get_current_can_broadcast_id();

                            if (canIDvalue != anybus_can_broadcast_id_original)
                            {
                                // The broadcast ID is compared with
                                // anybus_can_broadcast_id_original and written with the same
                                // 32-bit multiple-register call.
                                ret = GlobalVar.write_multiple_register_data_uint32(device_index, canIDvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_CAN_BROADCAST_ID);
                            }
                        }


                        //Get cyclic read base ID
                        {
                            uint canIDvalue;

                            canIDvalue = get_current_can_cyclic_read_base_id();

                            if (canIDvalue != anybus_can_cyclic_read_original)
                            {
                                // The cyclic read and cyclic send IDs follow the same 32-bit
                                // compare-and-write pattern, each with its own register.
                                ret = GlobalVar.write_multiple_register_data_uint32(device_index, canIDvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_CAN_CYC_READ_MONITOR_CMD_ID);
                            }
                        }


                        //Get cyclic send base ID
                        {
                            uint canIDvalue;

                            canIDvalue = get_current_can_cyclic_send_base_id();

                            if (canIDvalue != anybus_can_cyclic_send_original)
                            {
                                ret = GlobalVar.write_multiple_register_data_uint32(device_index, canIDvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_CAN_CYC_SEND_MONITOR_CMD_ID);
                            }
                        }


                        //Get cyclic read status
                        {
                            ushort ushortvalue0;

                            // Convert.ToUInt16 with base 10 throws on empty, non-numeric or
                            // out-of-range text. That skips the remaining cycle times in this
                            // block, and the catch logs only a generic CAN message.
                            ushortvalue0 = Convert.ToUInt16(textBox_can_cyclic_read_time_status.Text, 10);

                            if (ushortvalue0 != anybus_can_cyclic_read_time_status_original)
                            {
                                ret = GlobalVar.write_single_register(device_index, ushortvalue0, (ushort)ModbusMemoryLocation.MOD_ADDR_CAN_CYC_READ_MONITOR_STATUS_CYCLE_TIME);
                            }
                        }


                        //Get cyclic read set values
                        {
                            ushort ushortvalue0;

                            // The cycle time for set values is parsed, compared and written like
                            // the status cycle time, to
                            // MOD_ADDR_CAN_CYC_READ_MONITOR_VALUE_CYCLE_TIME.
                            ushortvalue0 = Convert.ToUInt16(textBox_can_cyclic_read_time_set.Text, 10);

                            if (ushortvalue0 != anybus_can_cyclic_read_time_set_original)
                            {
                                ret = GlobalVar.write_single_register(device_index, ushortvalue0, (ushort)ModbusMemoryLocation.MOD_ADDR_CAN_CYC_READ_MONITOR_VALUE_CYCLE_TIME);
                            }
                        }


                        //Get cyclic read limits 2
                        {
                            ushort ushortvalue0;

                            // The limit 2 cycle time uses the same base-10 parse and
                            // single-register write.
                            ushortvalue0 = Convert.ToUInt16(textBox_can_cyclic_read_time_limit2.Text, 10);

                            if (ushortvalue0 != anybus_can_cyclic_read_time_limit2_original)
                            {
                                ret = GlobalVar.write_single_register(device_index, ushortvalue0, (ushort)ModbusMemoryLocation.MOD_ADDR_CAN_CYC_READ_MONITOR_LIMIT2_CYCLE_TIME);
                            }
                        }


                        //Get cyclic read limits 1
                        {
                            ushort ushortvalue0;

                            // The limit 1 cycle time uses the same pattern, compared with
                            // anybus_can_cyclic_read_time_limit1_original.
                            ushortvalue0 = Convert.ToUInt16(textBox_can_cyclic_read_time_limit1.Text, 10);

                            if (ushortvalue0 != anybus_can_cyclic_read_time_limit1_original)
                            {
                                ret = GlobalVar.write_single_register(device_index, ushortvalue0, (ushort)ModbusMemoryLocation.MOD_ADDR_CAN_CYC_READ_MONITOR_LIMIT1_CYCLE_TIME);
                            }
                        }


                        //Get cyclic read actual values
                        {
                            ushort ushortvalue0;

                            // The cycle time for actual values uses the same pattern. It is the
                            // last setting in the CAN block.
                            ushortvalue0 = Convert.ToUInt16(textBox_can_cyclic_read_time_actual.Text, 10);

                            if (ushortvalue0 != anybus_can_cyclic_read_time_actual_original)
                            {
                                ret = GlobalVar.write_single_register(device_index, ushortvalue0, (ushort)ModbusMemoryLocation.MOD_ADDR_CAN_CYC_READ_MONITOR_ACTUAL_CYCLE_TIME);
                            }
                        }
                    }
                    catch
                    {
                        Debug.WriteLine("### Settings ### commit_settings_local() CAN exception!");
                    }
                }


                // CANopen
                if (anybus_type.CANOPEN == settings_anybus_type)
                {
                    try
                    {
                        //MOD_ADDR_CAN_BAUT_RATE
                        {
                            // The CANopen baud rate goes to the same register, with the same
                            // original, as CAN and RS232.
                            int comboBoxIndex0 = comboBox_canopen_baudrate.SelectedIndex;
                            if (comboBoxIndex0 != anybus_baudrate_original)
                            {
                                //Send baudrate index (0: 1000K, 1: 800K, 2: 500K, 3: 250K, 4: 125K)
                                ret = GlobalVar.write_single_register(device_index, (ushort)comboBoxIndex0, (ushort)ModbusMemoryLocation.MOD_ADDR_CAN_BAUT_RATE);
                            }
                        }


                        //MOD_ADDR_CANOPEN_ADDRESS
                        {
                            ushort ushortvalue0;

                            // The CANopen slave address is parsed in base 10 and compared with
                            // anybus_slave_address_original, the same field the Profibus address
                            // uses.
                            ushortvalue0 = Convert.ToUInt16(textBox_canopen_slave_address.Text, 10);

                            if (ushortvalue0 != anybus_slave_address_original)
                            {
                                // The CANopen address is written to MOD_ADDR_PROFIBUS_ADDRESS, the
                                // same register the Profibus block writes its slave address to.
                                ret = GlobalVar.write_single_register(device_index, ushortvalue0, (ushort)ModbusMemoryLocation.MOD_ADDR_PROFIBUS_ADDRESS);
                            }
                        }
                    }
                    catch
                    {
                        Debug.WriteLine("### Settings ### commit_settings_local() CANopen exception!");
                    }
                }


                // RS232
                if (anybus_type.RS232 == settings_anybus_type)
                {
                    try
                    {
                        //MOD_ADDR_CAN_BAUT_RATE
                        {
                            // For RS232, the selected index of its own combo box is written to the
                            // shared baud-rate register.
                            int comboBoxIndex0 = comboBox_rs232_baudrate.SelectedIndex;

                            if (comboBoxIndex0 != anybus_baudrate_original)
                            {
                                //Send baudrate index (0: 9600, 1: 19200, 2: 38400, 3: 57600, 4: 115200)
                                ret = GlobalVar.write_single_register(device_index, (ushort)comboBoxIndex0, (ushort)ModbusMemoryLocation.MOD_ADDR_CAN_BAUT_RATE);
                            }
                        }


                        //MOD_ADDR_SOCKET_TIMEOUT
                        {
                            int dvalue;

                            // The timeout is parsed as a base-10 int, then cast to ushort for the
                            // write. A value of 70000 therefore reaches the device as 4464, and -1
                            // as 65535.
                            dvalue = Convert.ToInt32(textBox_connection_timeout_ms.Text, 10);

                            if (dvalue != anybus_connection_timeout_ms_original)
                            {
                                // The timeout goes to MOD_ADDR_SOCKET_TIMEOUT, which is separate
                                // from the connect-timeout register written at the end of this
                                // method.
                                ret = GlobalVar.write_single_register(device_index, (ushort)dvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_SOCKET_TIMEOUT);
                            }
                        }
                    }
                    catch
                    {
                        Debug.WriteLine("### Settings ### commit_settings_local() RS232 exception!");
                    }
                }


                // Profibus
                if (anybus_type.PROFIBUS == settings_anybus_type)
                {
                    try
                    {
                        //MOD_ADDR_FUNCTION_TAG
                        {
                            // The Profibus function tag, location tag, installation date and
                            // description are sent as text strings, each capped by its own size,
                            // and only when they differ from the shared anybus_user_* originals.
                            string func_text = textBox_profibus_function_tag.Text;

                            if (func_text != anybus_user_function_tag_original)
                            {
                                Debug.WriteLine("### Settings ### Profibus Function tag is different!");
                                GlobalVar.mDeviceInfo.send_text_string_command(device_index, (ushort)ModbusMemoryLocation.MOD_ADDR_FUNCTION_TAG, func_text, (ushort)Modbus.USER_FUNCTION_TAG_SIZE);
                            }
                        }


                        //MOD_ADDR_LOCATION_TAG
                        {
                            string local_text = textBox_profibus_location_tag.Text;

                            if (local_text != anybus_user_location_tag_original)
                            {
                                Debug.WriteLine("### Settings ### Profibus Location tag is different!");
                                GlobalVar.mDeviceInfo.send_text_string_command(device_index, (ushort)ModbusMemoryLocation.MOD_ADDR_LOCATION_TAG, local_text, (ushort)Modbus.USER_LOCATION_TAG_SIZE);
                            }
                        }


                        //MOD_ADDR_INSTALLATION_DATE
                        {
                            string date_text = textBox_profibus_installation_date.Text;

                            if (date_text != anybus_user_installation_date_original)
                            {
                                Debug.WriteLine("### Settings ### Profibus Installation date is different!");
                                GlobalVar.mDeviceInfo.send_text_string_command(device_index, (ushort)ModbusMemoryLocation.MOD_ADDR_INSTALLATION_DATE, date_text, (ushort)Modbus.USER_INSTALLATION_DATE_SIZE);
                            }
                        }


                        //MOD_ADDR_DESCRIPTION
                        {
                            string desc_text = textBox_profibus_description.Text;

                            if (desc_text != anybus_user_description_original)
                            {
                                Debug.WriteLine("### Settings ### Profibus description is different!");
                                GlobalVar.mDeviceInfo.send_text_string_command(device_index, (ushort)ModbusMemoryLocation.MOD_ADDR_DESCRIPTION, desc_text, (ushort)Modbus.USER_DESCRIPTION_SIZE);
                            }
                        }


                        //MOD_ADDR_ID_NUMBER
                        {
                            ushort ushortvalue;

                            // The Profibus ID number is parsed as base-10 ushort. Bad text throws
                            // and skips the slave address below.
                            ushortvalue = Convert.ToUInt16(textBox_profibus_id_number.Text, 10);

                            if (ushortvalue != anybus_profibus_id_number_original)
                            {
                                ret = GlobalVar.write_single_register(device_index, ushortvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_ID_NUMBER);
                            }
                        }


                        //MOD_ADDR_PROFIBUS_ADDRESS
                        {
                            ushort ushortvalue;

                            // The slave address goes to MOD_ADDR_PROFIBUS_ADDRESS and is compared
                            // with the same original used by the CANopen block.
                            ushortvalue = Convert.ToUInt16(textBox_profibus_slave_address.Text, 10);

                            if (ushortvalue != anybus_slave_address_original)
                            {
                                ret = GlobalVar.write_single_register(device_index, ushortvalue, (ushort)ModbusMemoryLocation.MOD_ADDR_PROFIBUS_ADDRESS);
                            }
                        }
                    }
                    catch
                    {
                        Debug.WriteLine("### Settings ### commit_settings_local() Profibus exception!");
                    }
                }


                // Profinet
                if ((anybus_type.PROFINET == settings_anybus_type) || (anybus_type.PN_SLAVE == settings_anybus_type))
                {
                    try
                    {
                        //MOD_ADDR_FUNCTION_TAG
                        {
                            // The PROFINET and PN_SLAVE types share this block. The four user tags
                            // are compared with the same originals as in Profibus but read from
                            // the Profinet text boxes.
                            string func_text = textBox_profinet_function_tag.Text;

                            if (func_text != anybus_user_function_tag_original)
                            {
                                Debug.WriteLine("### Settings ### Function tag is different!");
                                GlobalVar.mDeviceInfo.send_text_string_command(device_index, (ushort)ModbusMemoryLocation.MOD_ADDR_FUNCTION_TAG, func_text, (ushort)Modbus.USER_FUNCTION_TAG_SIZE);
                            }
                        }


                        //MOD_ADDR_LOCATION_TAG
                        {
                            string local_text = textBox_profinet_location_tag.Text;

                            if (local_text != anybus_user_location_tag_original)
                            {
                                Debug.WriteLine("### Settings ### Location tag is different!");
                                GlobalVar.mDeviceInfo.send_text_string_command(device_index, (ushort)ModbusMemoryLocation.MOD_ADDR_LOCATION_TAG, local_text, (ushort)Modbus.USER_LOCATION_TAG_SIZE);
                            }
                        }


                        //MOD_ADDR_INSTALLATION_DATE
                        {
                            string date_text = textBox_profinet_installation_date.Text;

                            if (date_text != anybus_user_installation_date_original)
                            {
                                Debug.WriteLine("### Settings ### Installation date is different!");
                                GlobalVar.mDeviceInfo.send_text_string_command(device_index, (ushort)ModbusMemoryLocation.MOD_ADDR_INSTALLATION_DATE, date_text, (ushort)Modbus.USER_INSTALLATION_DATE_SIZE);
                            }
                        }


                        //MOD_ADDR_DESCRIPTION
                        {
                            string desc_text = textBox_profinet_description.Text;

                            if (desc_text != anybus_user_description_original)
                            {
                                Debug.WriteLine("### Settings ### description is different!");
                                GlobalVar.mDeviceInfo.send_text_string_command(device_index, (ushort)ModbusMemoryLocation.MOD_ADDR_DESCRIPTION, desc_text, (ushort)Modbus.USER_DESCRIPTION_SIZE);
                            }
                        }


                        //MOD_ADDR_PROFINET_STATION_NAME
                        {
                            // The station name is a text string capped by
                            // PROFINET_STATION_NAME_SIZE and sent only when it differs from
                            // anybus_profinet_station_name_original.
                            string name_text = textBox_profinet_station_name.Text;

                            if (name_text != anybus_profinet_station_name_original)
                            {
                                Debug.WriteLine("### Settings ### station name is different!");
                                GlobalVar.mDeviceInfo.send_text_string_command(device_index, (ushort)ModbusMemoryLocation.MOD_ADDR_PROFINET_STATION_NAME, name_text, (ushort)Modbus.PROFINET_STATION_NAME_SIZE);
                            }
                        }
                    }
                    catch
                    {
                        Debug.WriteLine("### Settings ### commit_settings_local() Profinet exception!");
                    }
                }
            }


            //GPIB
            if (settings_gpib_support == true)
            {
                try
                {
                    ushort gValue;

                    // The GPIB address is parsed in base 10 and written only on a change. Bad text
                    // throws, and the catch logs it.
                    gValue = Convert.ToUInt16(textBox_gpib_address.Text, 10);

                    if (gValue != anybus_gpib_address_original)
                    {
                        ret = GlobalVar.write_single_register(device_index, gValue, (ushort)ModbusMemoryLocation.MOD_ADDR_GPIB_ADDR);
                    }
                }
                catch
                {
                    Debug.WriteLine("### Settings ### commit_settings_local(MOD_ADDR_GPIB_ADDR) exception!");
                }
            }


            // MOD_ADDR_CONNECT_TIMEOUT
            {
                // The connect timeout runs on every commit, with no support flag. It has its own
                // try block, so earlier failures do not skip it.
                try
                {
                    // Convert.ToInt32 without a base uses the current culture. The later narrowing
                    // cast means 70000 is written as 4464 and -1 as 65535.
                    int gValueInt = Convert.ToInt32(TextBox_connect_tmeout.Text);

                    if (gValueInt != ConnectTimeout_original)
                    {
                        ushort gValue = (ushort)gValueInt;

                        Debug.WriteLine("### Settings ### Set SOCKET_TIMEOUT to {0}", gValue);
                        ret = GlobalVar.write_single_register(device_index, gValue, (ushort)ModbusMemoryLocation.MOD_ADDR_CONNECT_TIMEOUT);
                        // This is the second write that tells the user about a failure. Unlike the
                        // power-on write, it shows a message but does not end the method early,
                        // since it is already the last step.
                        if (!ret)
                            MessageBox.Show(GlobalVar.language_settings_timeout_command_fail);
                    }
                }
                catch
                {
                    Debug.WriteLine("### Settings ### commit_settings_local() exception! connection_timeout CMD error!");
                }
            }
        }
    }
}
