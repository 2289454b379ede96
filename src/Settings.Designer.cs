namespace Battery_Simulator {
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Resources;
	using System.Windows.Forms;
	
	partial class Settings {
		private void enable_show_support_items_by_ini_data()
		{
			settings_ethernet_support = GlobalVar.mDeviceInfo.getIsEthernetSupport(device_index);
			settings_anybus_support = GlobalVar.mDeviceInfo.getIsAnybusSupport(device_index);
			
			if (settings_ethernet_support) support_ethernet_tcp = true;
		
			if (settings_anybus_support)
			{
				settings_anybus_type = GlobalVar.mDeviceInfo.getAnyBusType(device_index);
				bool enable_support_ethernet = false;
				
				if (anybus_type.PROFINET == settings_anybus_type) enable_support_ethernet = true;
				if (anybus_type.PN_SLAVE == settings_anybus_type) enable_support_ethernet = true;
				if (18 == settings_anybus_type) enable_support_ethernet = true;
				if (22 == settings_anybus_type) enable_support_ethernet = true;
				if (20 == settings_anybus_type) enable_support_ethernet = true;
				if (21 == settings_anybus_type) enable_support_ethernet = true;
				
				if (enable_support_ethernet)
				{
					support_ethernet_tcp = true;
					support_ethernet_connection_speed = true;
					Debug.WriteLine("### Settings ### Support ethernet tcp!");
				}
			}
			
			if (!support_ethernet_connection_speed)
			{
				comboBox_connection_speed_port1.Enabled = false;
				comboBox_connection_speed_port2.Enabled = false;
			}
		
			if (support_ethernet_tcp)
			{
				TextBox_IP_Addr_01.Validating += new System.ComponentModel.CancelEventHandler(IPAddress_Validating);
				TextBox_IP_Addr_02.Validating += new System.ComponentModel.CancelEventHandler(IPAddress_Validating);
				TextBox_IP_Addr_03.Validating += new System.ComponentModel.CancelEventHandler(IPAddress_Validating);
				TextBox_IP_Addr_04.Validating += new System.ComponentModel.CancelEventHandler(IPAddress_Validating);
				
				TextBox_Subnet_Mask_01.Validating += new System.ComponentModel.CancelEventHandler(IPAddress_Validating);
				TextBox_Subnet_Mask_02.Validating += new System.ComponentModel.CancelEventHandler(IPAddress_Validating);
				TextBox_Subnet_Mask_03.Validating += new System.ComponentModel.CancelEventHandler(IPAddress_Validating);
				TextBox_Subnet_Mask_04.Validating += new System.ComponentModel.CancelEventHandler(IPAddress_Validating);
				
				TextBox_Gateway_01.Validating += new System.ComponentModel.CancelEventHandler(IPAddress_Validating);
				TextBox_Gateway_02.Validating += new System.ComponentModel.CancelEventHandler(IPAddress_Validating);
				TextBox_Gateway_03.Validating += new System.ComponentModel.CancelEventHandler(IPAddress_Validating);
				TextBox_Gateway_04.Validating += new System.ComponentModel.CancelEventHandler(IPAddress_Validating);
				
				textBox_DNS_Addr_01.Validating += new System.ComponentModel.CancelEventHandler(IPAddress_Validating);
				textBox_DNS_Addr_02.Validating += new System.ComponentModel.CancelEventHandler(IPAddress_Validating);
				textBox_DNS_Addr_03.Validating += new System.ComponentModel.CancelEventHandler(IPAddress_Validating);
				textBox_DNS_Addr_04.Validating += new System.ComponentModel.CancelEventHandler(IPAddress_Validating);
			}
			else
			{
				settings_ethernet_configuration_enable = false;
				disable_ethernet_configuration();
			}
			
			
			settings_analog_interface_support = GlobalVar.mDeviceInfo.getIsAnalogInterfaceSupport(device_index);
			
			if (!settings_analog_interface_support)
			{
				comboBox_Analog_Interface.Enabled = false;
				comboBox_Analog_Interface_Rem.Enabled = false;
				comboBox_Analog_Interface_Rem_action.Enabled = false;
				comboBox_Analog_Interface_pin6.Enabled = false;
				comboBox_Analog_Interface_pin14.Enabled = false;
				comboBox_Analog_Interface_pin15.Enabled = false;
				comboBox_Analog_Interface_pin_9_10.Enabled = false;
			}
			else // default index
			{
				comboBox_Analog_Interface.SelectedIndex = 0;
				comboBox_Analog_Interface_Rem.SelectedIndex = 0;
				comboBox_Analog_Interface_Rem_action.SelectedIndex = 0;
				comboBox_Analog_Interface_pin6.SelectedIndex = 0;
				comboBox_Analog_Interface_pin14.SelectedIndex = 0;
				comboBox_Analog_Interface_pin15.SelectedIndex = 0;
				comboBox_Analog_Interface_pin_9_10.SelectedIndex = 0;
			}
			
			if (!settings_psb_negative_support)
			{
				label_Analog_Interface_pin_9_10.Enabled = false;
				label_Analog_Interface_pin_9_10.Visible = false;
				comboBox_Analog_Interface_pin_9_10.Enabled = false;
				comboBox_Analog_Interface_pin_9_10.Visible = false;
			}
			
			settings_limit_support = GlobalVar.mDeviceInfo.getIsLimitSupport(device_index);
			
			settings_resistance_support = GlobalVar.mDeviceInfo.getIsResistanceSupport(device_index);
			
			if (settings_limit_support)
			{
				textBox_Umin.Enabled = true;
				textBox_Umax.Enabled = true;
				textBox_Imin.Enabled = true;
				textBox_Imax.Enabled = true;
				textBox_Pmax.Enabled = true;
				
				if (settings_resistance_support)
				{
					textBox_Rmax.Enabled = true;
				}
				else
				{
					textBox_Rmax.Enabled = false;
				}
				
				if (settings_psb_negative_support)
				{
					textBox_Imin_sink.Enabled = true;
					textBox_Imax_sink.Enabled = true;
					textBox_Pmax_sink.Enabled = true;
				
					if (settings_resistance_support)
					{
						textBox_Rmax_sink.Enabled = true;
					}
					else
					{
						textBox_Rmax_sink.Enabled = false;
					}
				}
			}
			
			if (settings_resistance_support)
				comboBox_operation_mode.Enabled = true;
			else
				comboBox_operation_mode.Enabled = false;

			settings_bat_load_support = GlobalVar.mDeviceInfo.getIsBatLoadFunctionGenSupport(device_index);
			
			comboBox_voltage_controller.Enabled = settings_bat_load_support;
			
			Debug.WriteLine("### Settings ### settings_bat_load_support = {0}", settings_bat_load_support);
			
			
			settings_detection_support = GlobalVar.mDeviceInfo.getIsDetectionSupport(device_index);
			
			if (settings_detection_support)
			{
				textBox_UVD.Enabled = true;
				textBox_OVD.Enabled = true;
				textBox_UCD.Enabled = true;
				textBox_OCD.Enabled = true;
				textBox_OPD.Enabled = true;
				
				comboBox_UVD_adjust.Enabled = true;
				comboBox_OVD_adjust.Enabled = true;
				comboBox_UCD_adjust.Enabled = true;
				comboBox_OCD_adjust.Enabled = true;
				comboBox_OPD_adjust.Enabled = true;
				
				if (settings_psb_negative_support)
				{
					textBox_UCD_sink.Enabled = true;
					textBox_OCD_sink.Enabled = true;
					textBox_OPD_sink.Enabled = true;
			
					comboBox_UCD_adjust_sink.Enabled = true;
					comboBox_OCD_adjust_sink.Enabled = true;
					comboBox_OPD_adjust_sink.Enabled = true;
				}
			}
			
			settings_ovp_103_support = GlobalVar.mDeviceInfo.getIsOVP103Support(device_index);
			
			// hide support item
			if (settings_anybus_support)
			{
				settings_anybus_type = GlobalVar.mDeviceInfo.getAnyBusType(device_index);
				
				if (anybus_type.CAN != settings_anybus_type)
					tabControl1.TabPages.Remove(CAN_interface);
					
				if (anybus_type.RS232 != settings_anybus_type)
					tabControl1.TabPages.Remove(RS232_interface);
				
				if (anybus_type.PN_SLAVE != settings_anybus_type 
					&& anybus_type.PROFINET != settings_anybus_type)
					tabControl1.TabPages.Remove(Profinet_interface);
					
				if (anybus_type.CANOPEN != settings_anybus_type)
					tabControl1.TabPages.Remove(CANopen_interface);
					
				if (anybus_type.PROFIBUS != settings_anybus_type)
					tabControl1.TabPages.Remove(Profibus_interface);
			}
			else
			{
				tabControl1.TabPages.Remove(CAN_interface);
				tabControl1.TabPages.Remove(CANopen_interface);
				tabControl1.TabPages.Remove(RS232_interface);
				tabControl1.TabPages.Remove(Profinet_interface);
				tabControl1.TabPages.Remove(Profibus_interface);
			}
			
			settings_gpib_support = GlobalVar.mDeviceInfo.getIsGpibSupport(device_index);
			
			if (!settings_gpib_support)
				tabControl1.TabPages.Remove(GPIB_interface);
				
				
			settings_device_10000_support = GlobalVar.mDeviceInfo.getIsDevice10000Support(device_index);
			
			if (settings_device_10000_support)
			{
				label_bus_termination.Visible = true;
				label_bus_bias.Visible = true;
				comboBox_bus_termination.Visible = true;
				comboBox_bus_bias.Visible = true;
			
				label_bus_termination.Enabled = true;
				label_bus_bias.Enabled = true;
				comboBox_bus_termination.Enabled = true;
				comboBox_bus_bias.Enabled = true;
			}
		}
		
		private void save_original_setting_value()
		{
			IpAddress_original = GlobalVar.mDeviceInfo.getIP(device_index);
			SubNetMask_original = GlobalVar.mDeviceInfo.getNetMask(device_index);
			Gateway_original = GlobalVar.mDeviceInfo.getGateway(device_index);
			DNS_original = GlobalVar.mDeviceInfo.getDNS(device_index);
			DHCP_original = GlobalVar.mDeviceInfo.getDHCP(device_index);
			PortNumber_original = GlobalVar.mDeviceInfo.getPort(device_index);
			HostName_original = GlobalVar.mDeviceInfo.getHostName(device_index);
			DomainName_original = GlobalVar.mDeviceInfo.getDomainName(device_index);
			MAC_original = GlobalVar.mDeviceInfo.getMAC(device_index);
			ConnectTimeout_original = GlobalVar.mDeviceInfo.getEthernetConnectTimeout(device_index);
			
			AnalogRange_original = GlobalVar.mDeviceInfo.getVrefAnalog(device_index);
			AnalogRem_original = GlobalVar.mDeviceInfo.getAnalogRem(device_index);
			AnalogRemAct_original = GlobalVar.mDeviceInfo.getAnalogRemAct(device_index);
			AnalogPin6_original = GlobalVar.mDeviceInfo.getAnalogPin6(device_index);
			AnalogPin14_original = GlobalVar.mDeviceInfo.getAnalogPin14(device_index);
			AnalogPin15_original = GlobalVar.mDeviceInfo.getAnalogPin15(device_index);
			AnalogPin_9_10_original = GlobalVar.mDeviceInfo.getAnalogPin_9_10(device_index);
			
			MS_mode_original = GlobalVar.mDeviceInfo.getOff_Master_Slave(device_index);
			MS_ShareBus_mode_original = GlobalVar.mDeviceInfo.getMaster_Slave_Share_Bus(device_index);
			
			if (settings_device_10000_support)
			{
				MS_bus_termination_original = GlobalVar.mDeviceInfo.getMaster_Slave_Bus_Termination(device_index);
				MS_bus_bias_original = GlobalVar.mDeviceInfo.getMaster_Slave_Bus_Bias(device_index);
			}
			
			OVP_original = GlobalVar.mDeviceInfo.getOVP(device_index);
			OCP_original = GlobalVar.mDeviceInfo.getOCP(device_index);
			OPP_original = GlobalVar.mDeviceInfo.getOPP(device_index);
			OCP_sink_original = GlobalVar.mDeviceInfo.getOCP_sink(device_index);
			OPP_sink_original = GlobalVar.mDeviceInfo.getOPP_sink(device_index);
			
			UVD_original = GlobalVar.mDeviceInfo.getUVD(device_index);
			UVD_adjust_original = GlobalVar.mDeviceInfo.getUVD_adjust(device_index);
			OVD_original = GlobalVar.mDeviceInfo.getOVD(device_index);
			OVD_adjust_original = GlobalVar.mDeviceInfo.getOVD_adjust(device_index);
			UCD_original = GlobalVar.mDeviceInfo.getUCD(device_index);
			UCD_adjust_original = GlobalVar.mDeviceInfo.getUCD_adjust(device_index);
			OCD_original = GlobalVar.mDeviceInfo.getOCD(device_index);
			OCD_adjust_original = GlobalVar.mDeviceInfo.getOCD_adjust(device_index);
			OPD_original = GlobalVar.mDeviceInfo.getOPD(device_index);
			OPD_adjust_original = GlobalVar.mDeviceInfo.getOPD_adjust(device_index);
			
			UCD_sink_original = GlobalVar.mDeviceInfo.getUCD_sink(device_index);
			UCD_adjust_sink_original = GlobalVar.mDeviceInfo.getUCD_adjust_sink(device_index);
			OCD_sink_original = GlobalVar.mDeviceInfo.getOCD_sink(device_index);
			OCD_adjust_sink_original = GlobalVar.mDeviceInfo.getOCD_adjust_sink(device_index);
			OPD_sink_original = GlobalVar.mDeviceInfo.getOPD_sink(device_index);
			OPD_adjust_sink_original = GlobalVar.mDeviceInfo.getOPD_adjust_sink(device_index);
			
			Umin_original = GlobalVar.mDeviceInfo.getUmin(device_index);
			Umax_original = GlobalVar.mDeviceInfo.getUmax(device_index);
			Imin_original = GlobalVar.mDeviceInfo.getImin(device_index);
			Imax_original = GlobalVar.mDeviceInfo.getImax(device_index);
			Pmax_original = GlobalVar.mDeviceInfo.getPmax(device_index);
			Rmax_original = GlobalVar.mDeviceInfo.getRmax(device_index);
			
			Imin_sink_original = GlobalVar.mDeviceInfo.getImin_sink(device_index);
			Imax_sink_original = GlobalVar.mDeviceInfo.getImax_sink(device_index);
			Pmax_sink_original = GlobalVar.mDeviceInfo.getPmax_sink(device_index);
			Rmax_sink_original = GlobalVar.mDeviceInfo.getRmax_sink(device_index);
			
			OutputAfterPowerOn_original = GlobalVar.mDeviceInfo.getOutputAfterPowerOn(device_index);
			OutputAfterPFAlarm_original = GlobalVar.mDeviceInfo.getOutputAfterPFAlarm(device_index);
			OutputAfterRemote_original = GlobalVar.mDeviceInfo.getOutputAfterRemote(device_index);
			EnableRmode_original = GlobalVar.mDeviceInfo.getOperation_Mode(device_index);
			
			if (settings_bat_load_support)
				VoltageControlSpeed_original = GlobalVar.mDeviceInfo.get_Voltage_Control_Speed(device_index);
			
			UserText_original = GlobalVar.mDeviceInfo.getUserText(device_index);
			
			if (settings_anybus_support)
			{
				anybus_baudrate_original = GlobalVar.mDeviceInfo.getAnyBusBaudrate(device_index);
			
				anybus_can_id_format_original = GlobalVar.mDeviceInfo.getAnyBusCanIdFormat(device_index);
				anybus_can_termination_original = GlobalVar.mDeviceInfo.getAnyBusCanTermination(device_index);
				anybus_can_data_len_original = GlobalVar.mDeviceInfo.getAnyBusCanDataLen(device_index);
				anybus_can_base_id_original = GlobalVar.mDeviceInfo.getAnyBusCanBaseId(device_index);
				anybus_can_broadcast_id_original = GlobalVar.mDeviceInfo.getAnyBusCanBroadcastId(device_index);
				anybus_can_cyclic_read_original = GlobalVar.mDeviceInfo.getAnyBusCanCyclicRead(device_index);
				anybus_can_cyclic_send_original = GlobalVar.mDeviceInfo.getAnyBusCanCyclicSend(device_index);
				anybus_can_cyclic_read_time_status_original = GlobalVar.mDeviceInfo.getAnyBusCanCyclicReadTimeStatus(device_index);
				anybus_can_cyclic_read_time_set_original = GlobalVar.mDeviceInfo.getAnyBusCanCyclicReadTimeSet(device_index);
				anybus_can_cyclic_read_time_limit2_original = GlobalVar.mDeviceInfo.getAnyBusCanCyclicReadTimeLimit2(device_index);
				anybus_can_cyclic_read_time_limit1_original = GlobalVar.mDeviceInfo.getAnyBusCanCyclicReadTimeLimit1(device_index);
				anybus_can_cyclic_read_time_actual_original = GlobalVar.mDeviceInfo.getAnyBusCanCyclicReadTimeActual(device_index);
				anybus_connection_timeout_ms_original = GlobalVar.mDeviceInfo.getAnyBusConnectionTimeoutMs(device_index);
			
				anybus_user_function_tag_original = GlobalVar.mDeviceInfo.getAnyBusUserFunctionTag(device_index);
				anybus_user_location_tag_original = GlobalVar.mDeviceInfo.getAnyBusUserLocationTag(device_index);
				anybus_user_installation_date_original = GlobalVar.mDeviceInfo.getAnyBusUserInstallationDate(device_index);
				anybus_user_description_original = GlobalVar.mDeviceInfo.getAnyBusUserDescription(device_index);
				anybus_profinet_station_name_original = GlobalVar.mDeviceInfo.getAnyBusProfinetStationName(device_index);
				anybus_profibus_id_number_original = GlobalVar.mDeviceInfo.getAnyBusProfibusIdNumber(device_index);
				anybus_slave_address_original = GlobalVar.mDeviceInfo.getAnyBusSlaveAddress(device_index);
				
				anybus_connection_speed_port1_original = GlobalVar.mDeviceInfo.getAnyBusConnectionSpeedPort1(device_index);
				anybus_connection_speed_port2_original = GlobalVar.mDeviceInfo.getAnyBusConnectionSpeedPort2(device_index);
			}
			
			anybus_gpib_address_original = GlobalVar.mDeviceInfo.getAnyBusGpibAddress(device_index);
		}
	}
}
