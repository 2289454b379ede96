using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using Infralution.Localization;

namespace Battery_Simulator
{
    public partial class Settings : Form
    {
        /// <summary>
        /// refresh the settings display
        /// </summary>
        private void refresh_setting_display()
        {
            //refresh general 
            try
            {
                //read all parameter
                GlobalVar.mDeviceInfo.read_all_device_status(device_index);
                //re load nominal value
                refresh_settings_nominal();

                //device info
                labDevice.Text = GlobalVar.get_header_device_info(device_index);
                labSpec.Text   = GlobalVar.get_header_device_spec(device_index);

                //user text //modbus
                txtUserText.Text = GlobalVar.mDeviceInfo.getUserText(device_index);
                save_original_setting_value();
                bool output_on = GlobalVar.mDeviceInfo.getOutputAfterPowerOn(device_index);
                if (output_on == false)
                    comboBox_Output_after_Pow_On.SelectedIndex = 0;
                else
                    comboBox_Output_after_Pow_On.SelectedIndex = 1;

                if (GlobalVar.mDeviceInfo.getOutputAfterPFAlarm(device_index))
                {
                    comboBox_Output_after_PF_alarm.SelectedIndex = 1;
                }
                else
                {
                    comboBox_Output_after_PF_alarm.SelectedIndex = 0;
                }

                if (GlobalVar.mDeviceInfo.getOutputAfterRemote(device_index))
                {
                    comboBox_Output_after_remote.SelectedIndex = 1;
                }
                else
                {
                    comboBox_Output_after_remote.SelectedIndex = 0;
                }

                //OVP
                textBox_OVP.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Voltage,
                                                                               settings_nominal_voltage,
                                                                               GlobalVar.mDeviceInfo.getOVP(device_index));
                //OCP
                textBox_OCP.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current,
                                                                               settings_nominal_current,
                                                                               GlobalVar.mDeviceInfo.getOCP(device_index));
                //OPP
                textBox_OPP.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Power,
                                                                              settings_nominal_power,
                                                                              GlobalVar.mDeviceInfo.getOPP(device_index));

                if (settings_psb_negative_support)
                {
                    //OCP SINK
                    textBox_OCP_sink.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current,
                                                                                         settings_nominal_current,
                                                                                         GlobalVar.mDeviceInfo.getOCP_sink(device_index));
                    //OPP SINK
                    textBox_OPP_sink.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Power,
                                                                                         settings_nominal_power,
                                                                                         GlobalVar.mDeviceInfo.getOPP_sink(device_index));
                }

                //ethernet connect timeout
                TextBox_connect_tmeout.Text = GlobalVar.mDeviceInfo.getEthernetConnectTimeout(device_index).ToString();
            }
            catch
            {
#if (DEBUG)
                System.Diagnostics.Debug.WriteLine("### Settings ### refresh_setting_display() general exception!");
#endif
            }

            //refresh ethernet
            try
            {
                if (this.support_ethernet_tcp)
                {
                    //IP
                    string[] IP_Split = GlobalVar.mDeviceInfo.getIP(device_index).Split('.');
                    TextBox_IP_Addr_01.Text = IP_Split[0];
                    TextBox_IP_Addr_02.Text = IP_Split[1];
                    TextBox_IP_Addr_03.Text = IP_Split[2];
                    TextBox_IP_Addr_04.Text = IP_Split[3];

                    //subnetmask
                    IP_Split = GlobalVar.mDeviceInfo.getNetMask(device_index).Split('.');
                    TextBox_Subnet_Mask_01.Text = IP_Split[0];
                    TextBox_Subnet_Mask_02.Text = IP_Split[1];
                    TextBox_Subnet_Mask_03.Text = IP_Split[2];
                    TextBox_Subnet_Mask_04.Text = IP_Split[3];

                    //gateway
                    IP_Split = GlobalVar.mDeviceInfo.getGateway(device_index).Split('.');
                    TextBox_Gateway_01.Text = IP_Split[0];
                    TextBox_Gateway_02.Text = IP_Split[1];
                    TextBox_Gateway_03.Text = IP_Split[2];
                    TextBox_Gateway_04.Text = IP_Split[3];

                    //port
                    txtPort.Text = GlobalVar.mDeviceInfo.getPort(device_index).ToString();

                    //DHCP
                    checkBox_DHCP_OnOff.Checked = GlobalVar.mDeviceInfo.getDHCP(device_index);

                    //DNS
                    IP_Split = GlobalVar.mDeviceInfo.getDNS(device_index).Split('.');
                    textBox_DNS_Addr_01.Text = IP_Split[0];
                    textBox_DNS_Addr_02.Text = IP_Split[1];
                    textBox_DNS_Addr_03.Text = IP_Split[2];
                    textBox_DNS_Addr_04.Text = IP_Split[3];

                    textBox_hostname.Text = GlobalVar.mDeviceInfo.getHostName(device_index); 
                    textBox_domain_name.Text = GlobalVar.mDeviceInfo.getDomainName(device_index);

                    textBox_MAC.Text = GlobalVar.mDeviceInfo.getMAC(device_index);

                    if (support_ethernet_connection_speed)
                    {
                        int idx;
                        int idx_port2;
                        idx = GlobalVar.mDeviceInfo.getAnyBusConnectionSpeedPort1(device_index);
                        idx_port2 = GlobalVar.mDeviceInfo.getAnyBusConnectionSpeedPort2(device_index);
                        if (idx > 4)
                        {
#if (DEBUG)
                            System.Diagnostics.Debug.WriteLine("### Settings ### connection_speed_port1 index error!");
#endif
                            idx = 0;
                        }

                        if (idx_port2 > 4)
                        {
#if (DEBUG)
                            System.Diagnostics.Debug.WriteLine("### Settings ### connection_speed_port2 index error!");
#endif
                            idx_port2 = 0;
                        }
                        comboBox_connection_speed_port1.SelectedIndex = idx;
                        comboBox_connection_speed_port2.SelectedIndex = idx_port2;
                    }
                }
            }
            catch
            {
#if (DEBUG)
                System.Diagnostics.Debug.WriteLine("### Settings ### refresh_setting_display() ethernet exception!");
#endif
            }

            try
            {
                if (settings_analog_interface_support)
                {
                    if (GlobalVar.mDeviceInfo.getVrefAnalog(device_index))
                        comboBox_Analog_Interface.SelectedIndex = 1;
                    else
                        comboBox_Analog_Interface.SelectedIndex = 0;

                    if (GlobalVar.mDeviceInfo.getAnalogRem(device_index))
                        comboBox_Analog_Interface_Rem.SelectedIndex = 1;
                    else
                        comboBox_Analog_Interface_Rem.SelectedIndex = 0;

                    if (GlobalVar.mDeviceInfo.getAnalogRemAct(device_index))
                        comboBox_Analog_Interface_Rem_action.SelectedIndex = 1;
                    else
                        comboBox_Analog_Interface_Rem_action.SelectedIndex = 0;

                    comboBox_Analog_Interface_pin6.SelectedIndex = GlobalVar.mDeviceInfo.getAnalogPin6(device_index);
                    comboBox_Analog_Interface_pin14.SelectedIndex = GlobalVar.mDeviceInfo.getAnalogPin14(device_index);
                    comboBox_Analog_Interface_pin15.SelectedIndex = GlobalVar.mDeviceInfo.getAnalogPin15(device_index);
                    comboBox_Analog_Interface_pin_9_10.SelectedIndex = GlobalVar.mDeviceInfo.getAnalogPin_9_10(device_index);
                }
            }
            catch
            {
#if (DEBUG)
                System.Diagnostics.Debug.WriteLine("### Settings ### refresh_setting_display() analogue interface exception!");
#endif
            }

            //refresh detection
            try
            {
                if (settings_detection_support)
                {
                    //UVD
                    textBox_UVD.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Voltage,
                                                                                   settings_nominal_voltage,
                                                                                   GlobalVar.mDeviceInfo.getUVD(device_index));

                    //OVD
                    textBox_OVD.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Voltage,
                                                                                   settings_nominal_voltage,
                                                                                   GlobalVar.mDeviceInfo.getOVD(device_index));

                    //UCD
                    textBox_UCD.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current,
                                                                                   settings_nominal_current,
                                                                                   GlobalVar.mDeviceInfo.getUCD(device_index));

                    //OCD
                    textBox_OCD.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current,
                                                                                   settings_nominal_current,
                                                                                   GlobalVar.mDeviceInfo.getOCD(device_index));

                    //OPD
                    textBox_OPD.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Power,
                                                                                   settings_nominal_power,
                                                                                   GlobalVar.mDeviceInfo.getOPD(device_index));

                    //UVD adjust
                    comboBox_UVD_adjust.SelectedIndex = (int)GlobalVar.mDeviceInfo.getUVD_adjust(device_index);

                    //OVD adjust
                    comboBox_OVD_adjust.SelectedIndex = (int)GlobalVar.mDeviceInfo.getOVD_adjust(device_index);

                    //UCD adjust
                    comboBox_UCD_adjust.SelectedIndex = (int)GlobalVar.mDeviceInfo.getUCD_adjust(device_index);

                    //OCD adjust
                    comboBox_OCD_adjust.SelectedIndex = (int)GlobalVar.mDeviceInfo.getOCD_adjust(device_index);

                    //OPD adjust
                    comboBox_OPD_adjust.SelectedIndex = (int)GlobalVar.mDeviceInfo.getOPD_adjust(device_index);

                    if (settings_psb_negative_support)
                    {
                        //UCD SINK
                        textBox_UCD_sink.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current,
                                                                                            settings_nominal_current,
                                                                                            GlobalVar.mDeviceInfo.getUCD_sink(device_index));

                        //OCD SINK
                        textBox_OCD_sink.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current,
                                                                                            settings_nominal_current,
                                                                                            GlobalVar.mDeviceInfo.getOCD_sink(device_index));

                        //OPD SINK
                        textBox_OPD_sink.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Power,
                                                                                            settings_nominal_power,
                                                                                            GlobalVar.mDeviceInfo.getOPD_sink(device_index));

                        //UCD adjust SINK
                        comboBox_UCD_adjust_sink.SelectedIndex = (int)GlobalVar.mDeviceInfo.getUCD_adjust_sink(device_index);

                        //OCD adjust SINK
                        comboBox_OCD_adjust_sink.SelectedIndex = (int)GlobalVar.mDeviceInfo.getOCD_adjust_sink(device_index);

                        //OPD adjust SINK
                        comboBox_OPD_adjust_sink.SelectedIndex = (int)GlobalVar.mDeviceInfo.getOPD_adjust_sink(device_index);
                    }
                }
            }
            catch
            {
#if (DEBUG)
                System.Diagnostics.Debug.WriteLine("### Settings ### refresh_setting_display() detection exception!");
#endif
            }

            //refresh master/slave
            try
            {
                settings_master_slave_support = GlobalVar.mDeviceInfo.getIsMasterSlaveSupport(device_index);
                settings_master_slave_adv_support = GlobalVar.mDeviceInfo.getIsMasterSlaveAdvanceSupport(device_index);
                int MST_SLV_MODE = GlobalVar.mDeviceInfo.getOff_Master_Slave(device_index);

                if (!settings_master_slave_adv_support && !settings_master_slave_support)
                {
                    set_master_slave_info_visible(true, true, true, false);
                    set_master_slave_info_enable(false, false, false);
                }
                else if (!settings_master_slave_adv_support && settings_master_slave_support)
                {
                    set_master_slave_info_visible(false, false, true, false);
                    set_master_slave_info_enable(false, false, true);
                }
                else if (settings_master_slave_adv_support)
                {
                    if (MST_SLV_MODE == 0)
                    {
                        set_master_slave_info_visible(true, false, false, false);
                        set_master_slave_info_enable(true, false, false);
                    }
                    else if (MST_SLV_MODE == 1)
                    {
                        set_master_slave_info_visible(true, false, false, true);
                        set_master_slave_info_enable(true, false, false);
                    }
                    else if (MST_SLV_MODE == 2)
                    {
                        set_master_slave_info_visible(true, true, false, false);
                        set_master_slave_info_enable(true, true, false);
                    }
                }

                if (settings_master_slave_support)
                {
                    if (GlobalVar.mDeviceInfo.getMaster_Slave_Share_Bus(device_index))
                        comboBox_share_bus_mode.SelectedIndex = 0;
                    else
                        comboBox_share_bus_mode.SelectedIndex = 1;
                }

                if (settings_master_slave_adv_support)
                {
                    int ms_addr_index = GlobalVar.mDeviceInfo.getMaster_Slave_Addr(device_index);
                    if (ms_addr_index != 0) ms_addr_index--;
                    comboBox_MST_SLV_Addr.SelectedIndex = ms_addr_index;

                    comboBox_master_slave_onoff.SelectedIndex = MST_SLV_MODE;
                    set_operation_mode_enable(MST_SLV_MODE);

                    label_master_init_state.Text = get_master_state_string();
                    if (0xFFFF == GlobalVar.mDeviceInfo.getMaster_Slave_Init_Status(device_index))
                    {
                        label_slave_num.Text = GlobalVar.mDeviceInfo.getSlave_Number(device_index).ToString();
                        label_nom_voltage.Text = settings_nominal_voltage.ToString() + " V";
                        label_nom_current.Text = settings_nominal_current.ToString() + " A";
                        label_nom_power.Text = settings_nominal_power.ToString() + " W";
                    }
                }

                if (settings_device_10000_support)
                {
                    int temp_MS_bus_termination = 0;
                    int temp_MS_bus_bias = 0;
                    if (MS_bus_termination_original)
                        temp_MS_bus_termination = 1;
                    if (MS_bus_bias_original)
                        temp_MS_bus_bias = 1;

                    comboBox_bus_termination.SelectedIndex = temp_MS_bus_termination;
                    comboBox_bus_bias.SelectedIndex = temp_MS_bus_bias;
                }
            }
            catch
            {
#if (DEBUG)
                System.Diagnostics.Debug.WriteLine("### Settings ### refresh_setting_display() master/slave exception!");
#endif
            }

            //refresh limit
            try
            {
                if (settings_limit_support)
                {
                    //Umin
                    textBox_Umin.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Voltage,
                                                                                    settings_nominal_voltage,
                                                                                    GlobalVar.mDeviceInfo.getUmin(device_index));
                    //Umax
                    textBox_Umax.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Voltage,
                                                                                   settings_nominal_voltage,
                                                                                   GlobalVar.mDeviceInfo.getUmax(device_index));

                    //Imin
                    textBox_Imin.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current,
                                                                                   settings_nominal_current,
                                                                                   GlobalVar.mDeviceInfo.getImin(device_index));
                    
                    //Imax
                    textBox_Imax.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current,
                                                                                   settings_nominal_current,
                                                                                   GlobalVar.mDeviceInfo.getImax(device_index));

                    //Pmax
                    textBox_Pmax.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Power,
                                                                                   settings_nominal_power,
                                                                                   GlobalVar.mDeviceInfo.getPmax(device_index));

                    if (settings_resistance_support)
                    {
                        //Rmax
                        textBox_Rmax.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Resistance,
                                                                                       settings_nominal_resistance_max,
                                                                                       GlobalVar.mDeviceInfo.getRmax(device_index));
                    }

                    if (settings_psb_negative_support)
                    {
                        //Imin SINK
                        textBox_Imin_sink.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current,
                                                                                            settings_nominal_current,
                                                                                            GlobalVar.mDeviceInfo.getImin_sink(device_index));
                        //Imax SINK
                        textBox_Imax_sink.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current,
                                                                                            settings_nominal_current,
                                                                                            GlobalVar.mDeviceInfo.getImax_sink(device_index));

                        //Pmax SINK
                        textBox_Pmax_sink.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Power,
                                                                                            settings_nominal_power,
                                                                                            GlobalVar.mDeviceInfo.getPmax_sink(device_index));

                        if (settings_resistance_support)
                        {
                            //Rmax
                            textBox_Rmax_sink.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Resistance,
                                                                                                settings_nominal_resistance_max,
                                                                                                GlobalVar.mDeviceInfo.getRmax_sink(device_index));
                        }
                    }
                }
            }
            catch
            {
#if (DEBUG)
                System.Diagnostics.Debug.WriteLine("### Settings ### refresh_setting_display() limit exception!");
#endif
            }

            //refresh resistance
            try
            {
                if (settings_resistance_support)
                {
                    if (GlobalVar.mDeviceInfo.getOperation_Mode(device_index))
                        comboBox_operation_mode.SelectedIndex = 1;
                    else
                        comboBox_operation_mode.SelectedIndex = 0;
                }
            }
            catch
            {
#if (DEBUG)
                System.Diagnostics.Debug.WriteLine("### Settings ### refresh_setting_display() resistance exception!");
#endif
            }

            //refresh battery load
            try
            {
                if (settings_bat_load_support)
                {
                    if (GlobalVar.mDeviceInfo.get_Voltage_Control_Speed(device_index))
                        comboBox_voltage_controller.SelectedIndex = 1;
                    else
                        comboBox_voltage_controller.SelectedIndex = 0;
                }
            }
            catch
            {
#if (DEBUG)
                System.Diagnostics.Debug.WriteLine("### Settings ### refresh_setting_display() get_Voltage_Control_Speed exception!");
#endif
            }

            if (settings_anybus_support)
            {
                //refresh Anybus CAN
                try
                {
                    if (anybus_type.CAN == settings_anybus_type)
                    {
                        comboBox_can_baudrate.SelectedIndex = GlobalVar.mDeviceInfo.getAnyBusBaudrate(device_index);

                        int temp_val = 0;

                        //ID format
                        if (!GlobalVar.mDeviceInfo.getAnyBusCanIdFormat(device_index))
                            temp_val = 0;
                        else
                            temp_val = 1;
                        comboBox_can_id_format.SelectedIndex = temp_val;

                        //can termination
                        if (!GlobalVar.mDeviceInfo.getAnyBusCanTermination(device_index))
                            temp_val = 0;
                        else
                            temp_val = 1;
                        comboBox_can_termination.SelectedIndex = temp_val;

                        //can data len
                        if (!GlobalVar.mDeviceInfo.getAnyBusCanDataLen(device_index))
                            temp_val = 0;
                        else
                            temp_val = 1;
                        comboBox_can_data_len.SelectedIndex = temp_val;

                        int id_len = 0;
                        //id format
                        if (comboBox_can_id_format.SelectedIndex == 0)
                            id_len = 4;
                        else
                            id_len = 9;

                        textBox_can_base_id.MaxLength = id_len;
                        textBox_can_broadcast_id.MaxLength = id_len;
                        textBox_can_cyclic_send.MaxLength = id_len;
                        textBox_can_cyclic_read.MaxLength = id_len;

                        //can base id
                        uint uint_value = GlobalVar.mDeviceInfo.getAnyBusCanBaseId(device_index);
                        textBox_can_base_id.Text = "0x" + uint_value.ToString("X");

                        //can broadcast id
                        uint_value = GlobalVar.mDeviceInfo.getAnyBusCanBroadcastId(device_index);
                        textBox_can_broadcast_id.Text = "0x" + uint_value.ToString("X");

                        //can cyclic read id
                        uint_value = GlobalVar.mDeviceInfo.getAnyBusCanCyclicRead(device_index);
                        textBox_can_cyclic_read.Text = "0x" + uint_value.ToString("X");

                        //can cyclic send id
                        uint_value = GlobalVar.mDeviceInfo.getAnyBusCanCyclicSend(device_index);
                        textBox_can_cyclic_send.Text = "0x" + uint_value.ToString("X");

                        //can cyclic read time status
                        ushort ushort_val = GlobalVar.mDeviceInfo.getAnyBusCanCyclicReadTimeStatus(device_index);
                        textBox_can_cyclic_read_time_status.Text = ushort_val.ToString();

                        //can cyclic read time set
                        ushort_val = GlobalVar.mDeviceInfo.getAnyBusCanCyclicReadTimeSet(device_index);
                        textBox_can_cyclic_read_time_set.Text = ushort_val.ToString();

                        //can cyclic read time limit 2
                        ushort_val = GlobalVar.mDeviceInfo.getAnyBusCanCyclicReadTimeLimit2(device_index);
                        textBox_can_cyclic_read_time_limit2.Text = ushort_val.ToString();

                        //can cyclic read time limit 1
                        ushort_val = GlobalVar.mDeviceInfo.getAnyBusCanCyclicReadTimeLimit1(device_index);
                        textBox_can_cyclic_read_time_limit1.Text = ushort_val.ToString();

                        //can cyclic read time actual
                        ushort_val = GlobalVar.mDeviceInfo.getAnyBusCanCyclicReadTimeActual(device_index);
                        textBox_can_cyclic_read_time_actual.Text = ushort_val.ToString();
                    }
                }
                catch
                {
#if (DEBUG)
                    System.Diagnostics.Debug.WriteLine("### Settings ### refresh_setting_display() anybus CAN exception!");
#endif
                }
                //refresh Anybus CANopen
                try
                {
                    if (anybus_type.CANOPEN == settings_anybus_type)
                    {
                        comboBox_canopen_baudrate.SelectedIndex = GlobalVar.mDeviceInfo.getAnyBusBaudrate(device_index);

                        //slave address
                        textBox_canopen_slave_address.Text = GlobalVar.mDeviceInfo.getAnyBusSlaveAddress(device_index).ToString();
                    }
                }
                catch
                {
#if (DEBUG)
                    System.Diagnostics.Debug.WriteLine("### Settings ### refresh_setting_display() anybus CANopen exception!");
#endif
                }

                //refresh Anybus RS232
                try
                {
                    if (anybus_type.RS232 == settings_anybus_type)
                    {
                        //baudrate
                        comboBox_rs232_baudrate.SelectedIndex = GlobalVar.mDeviceInfo.getAnyBusBaudrate(device_index);

                        //connention timeout
                        textBox_connection_timeout_ms.Text = GlobalVar.mDeviceInfo.getAnyBusConnectionTimeoutMs(device_index).ToString();
                    }
                }
                catch
                {
#if (DEBUG)
                    System.Diagnostics.Debug.WriteLine("### Settings ### refresh_setting_display() anybus RS232 exception!");
#endif
                }
                //refresh Anybus Profibus
                try
                {
                    if (anybus_type.PROFIBUS == settings_anybus_type)
                    {
                        //user function tag
                        textBox_profibus_function_tag.Text = GlobalVar.mDeviceInfo.getAnyBusUserFunctionTag(device_index);
                        //user location tag
                        textBox_profibus_location_tag.Text = GlobalVar.mDeviceInfo.getAnyBusUserLocationTag(device_index);
                        //user installation date
                        textBox_profibus_installation_date.Text = GlobalVar.mDeviceInfo.getAnyBusUserInstallationDate(device_index);
                        //user description
                        textBox_profibus_description.Text = GlobalVar.mDeviceInfo.getAnyBusUserDescription(device_index);
                        //profibus identification number
                        textBox_profibus_id_number.Text = GlobalVar.mDeviceInfo.getAnyBusProfibusIdNumber(device_index).ToString();
                        //profibus slave address
                        textBox_profibus_slave_address.Text = GlobalVar.mDeviceInfo.getAnyBusSlaveAddress(device_index).ToString();
                    }
                }
                catch
                {
#if (DEBUG)
                    System.Diagnostics.Debug.WriteLine("### Settings ### refresh_setting_display() anybus Profibus exception!");
#endif
                }

                //refresh Anybus Profinet    
                try
                {
                    if (anybus_type.PROFINET == settings_anybus_type || anybus_type.PN_SLAVE == settings_anybus_type)
                    {
                        //user function tag
                        textBox_profinet_function_tag.Text = GlobalVar.mDeviceInfo.getAnyBusUserFunctionTag(device_index);
                        //user location tag
                        textBox_profinet_location_tag.Text = GlobalVar.mDeviceInfo.getAnyBusUserLocationTag(device_index);
                        //user installation date
                        textBox_profinet_installation_date.Text = GlobalVar.mDeviceInfo.getAnyBusUserInstallationDate(device_index);
                        //user description
                        textBox_profinet_description.Text = GlobalVar.mDeviceInfo.getAnyBusUserDescription(device_index);
                        //station name
                        textBox_profinet_station_name.Text = GlobalVar.mDeviceInfo.getAnyBusProfinetStationName(device_index);
                    }
                }
                catch
                {
#if (DEBUG)
                    System.Diagnostics.Debug.WriteLine("### Settings ### refresh_setting_display() anybus Profinet exception!");
#endif
                }
            }

            if (settings_gpib_support)
            {
                //GPIB address
                textBox_gpib_address.Text = GlobalVar.mDeviceInfo.getAnyBusGpibAddress(device_index).ToString();
            }
            return;
        }

        /// <summary>
        /// get master state string
        /// </summary>
        /// <returns>master state string</returns>
        private string get_master_state_string()
        {
            string master_state_str = "";

            switch (GlobalVar.mDeviceInfo.getMaster_Slave_Init_Status(device_index))
            {
                case 0:
                    master_state_str = GlobalVar.language_settings_not_initialized;
                    break;
                case 1:
                    master_state_str = GlobalVar.language_settings_init_running;
                    break;
                case 0xFFFD:
                    master_state_str = GlobalVar.language_settings_not_identical_model;
                    break;
                case 0xFFFE:
                    master_state_str = GlobalVar.language_settings_init_fail;
                    break;
                case 0xFFFF:
                    master_state_str = GlobalVar.language_settings_init_ok;
                    break;
                default:
                    master_state_str = GlobalVar.language_settings_unknown_state;
                    break;
            }
            return master_state_str;
        }

        /// <summary>
        /// get detected slave string
        /// </summary>
        /// <returns>detected slave string</returns>
        private string get_detected_slave_string()
        {
            string detected_slave_str = "";
            try
            {
                uint detected_slave = GlobalVar.mDeviceInfo.getSlave_Detected(device_index);
                uint check_hex_value = 0;
                for (int i = 0; i < 15; i++)
                {
                    check_hex_value = (uint)(1 << i);
#if (DEBUG)
                    Debug.WriteLine("### Settings ### check_hex_value = {0:X}", check_hex_value);
#endif
                    if (check_hex_value == (detected_slave & check_hex_value))
                        detected_slave_str = detected_slave_str + (i + 1).ToString() + " ,";
                }
                //remove ","
                if (detected_slave_str != "")
                    detected_slave_str = detected_slave_str.Remove(detected_slave_str.Length - 1);
#if (DEBUG)
                Debug.WriteLine("### Settings ### detected_slave_str = " + detected_slave_str);
#endif
                return detected_slave_str;
            }
            catch
            {
#if (DEBUG)
                Debug.WriteLine("### Settings ### Remove comma exception!");
#endif
                return detected_slave_str;
            }
        }

        /// <summary>
        /// click cancel button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Cancel_Click(object sender, EventArgs e)
        {
            ask_save_or_not = false;
            this.Close();
        }

        /// <summary>
        /// check ip address validate
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IPAddress_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                var tb = sender as TextBox;
                if (tb != null)
                {
                    int address;
                    if (Int32.TryParse(tb.Text, out address))
                    {
                        if (address >= 0 && address <= 0xff) return;
                        if (address > 0xff)
                        {
                            tb.Text = "255";
                            return;
                        }
                    }
                }
                e.Cancel = true;
            }
            catch
            {
#if (DEBUG)
                Debug.WriteLine("### Settings ### IPAddress_Validating() exception!");
#endif
                return;
            }
        }

        /// <summary>
        /// IP Addr01 text change event --> IP Addr02 forcus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_IP_Addr_01_TextChanged(object sender, EventArgs e)
        {
            if (TextBox_IP_Addr_01.Text.Length == TextBox_IP_Addr_01.MaxLength)
            {
                TextBox_IP_Addr_02.Focus();
            }
        }

        /// <summary>
        /// IP Addr02 text change event --> IP Addr03 forcus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_IP_Addr_02_TextChanged(object sender, EventArgs e)
        {
            if (TextBox_IP_Addr_02.Text.Length == TextBox_IP_Addr_02.MaxLength)
            {
                TextBox_IP_Addr_03.Focus();
            }
        }

        /// <summary>
        /// IP Addr03 text change event --> IP Addr04 forcus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_IP_Addr_03_TextChanged(object sender, EventArgs e)
        {
            if (TextBox_IP_Addr_03.Text.Length == TextBox_IP_Addr_03.MaxLength)
            {
                TextBox_IP_Addr_04.Focus();
            }
        }

        /// <summary>
        /// Subnet_Mask_01 text change event --> Subnet_Mask_02 forcus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_Subnet_Mask_01_TextChanged(object sender, EventArgs e)
        {
            if (TextBox_Subnet_Mask_01.Text.Length == TextBox_Subnet_Mask_01.MaxLength)
            {
                TextBox_Subnet_Mask_02.Focus();
            }
        }

        /// <summary>
        /// Subnet_Mask_02 text change event --> Subnet_Mask_03 forcus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_Subnet_Mask_02_TextChanged(object sender, EventArgs e)
        {
            if (TextBox_Subnet_Mask_02.Text.Length == TextBox_Subnet_Mask_02.MaxLength)
            {
                TextBox_Subnet_Mask_03.Focus();
            }
        }

        /// <summary>
        /// Subnet_Mask_03 text change event --> Subnet_Mask_04 forcus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_Subnet_Mask_03_TextChanged(object sender, EventArgs e)
        {
            if (TextBox_Subnet_Mask_03.Text.Length == TextBox_Subnet_Mask_03.MaxLength)
            {
                TextBox_Subnet_Mask_04.Focus();
            }
        }

        /// <summary>
        /// TextBox_Gateway_01 text change event --> TextBox_Gateway_02 forcus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_Gateway_01_TextChanged(object sender, EventArgs e)
        {
            if (TextBox_Gateway_01.Text.Length == TextBox_Gateway_01.MaxLength)
            {
                TextBox_Gateway_02.Focus();
            }
        }

        /// <summary>
        /// TextBox_Gateway_02 text change event --> TextBox_Gateway_03 forcus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_Gateway_02_TextChanged(object sender, EventArgs e)
        {
            if (TextBox_Gateway_02.Text.Length == TextBox_Gateway_02.MaxLength)
            {
                TextBox_Gateway_03.Focus();
            }
        }

        /// <summary>
        /// TextBox_Gateway_03 text change event --> TextBox_Gateway_04 forcus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_Gateway_03_TextChanged(object sender, EventArgs e)
        {
            if (TextBox_Gateway_03.Text.Length == TextBox_Gateway_03.MaxLength)
            {
                TextBox_Gateway_04.Focus();
            }
        }

        /// <summary>
        /// textBox_DNS_Addr_01 text change event --> textBox_DNS_Addr_02 forcus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox_DNS_Addr_01_TextChanged(object sender, EventArgs e)
        {
            if (textBox_DNS_Addr_01.Text.Length == textBox_DNS_Addr_01.MaxLength)
            {
                textBox_DNS_Addr_02.Focus();
            }
        }

        /// <summary>
        /// textBox_DNS_Addr_02 text change event --> textBox_DNS_Addr_03 forcus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox_DNS_Addr_02_TextChanged(object sender, EventArgs e)
        {
            if (textBox_DNS_Addr_02.Text.Length == textBox_DNS_Addr_02.MaxLength)
            {
                textBox_DNS_Addr_03.Focus();
            }
        }

        /// <summary>
        /// textBox_DNS_Addr_03 text change event --> textBox_DNS_Addr_04 forcus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox_DNS_Addr_03_TextChanged(object sender, EventArgs e)
        {
            if (textBox_DNS_Addr_03.Text.Length == textBox_DNS_Addr_03.MaxLength)
            {
                textBox_DNS_Addr_04.Focus();
            }
        }

        /// <summary>
        /// Port Key Press Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtPort_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
                e.Handled = true;
        }
    }
}
