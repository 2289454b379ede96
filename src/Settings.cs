/*
 * Shows and edits the stored settings of one device, chosen by the index given to the constructor,
 * in a Windows Forms dialog with one tab per settings area. Settings_Load sets the locale's
 * decimal separators, caches the nominal ratings, hooks an owner-draw tab painter and shows the
 * device header. If the device reports negative (sink) support, it also reveals the sink fields.
 * In demo mode or without a connection it only applies the ini-based support items. Otherwise it
 * opens the device, requests remote control, fills the controls, then closes the device and closes
 * the dialog on any failure. The *_original fields start at defaults and are later read, for
 * example the connect timeout after the display refresh, to decide control state.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using ICSharpCode.SharpZipLib.Zip;

namespace Battery_Simulator
{
    public partial class Settings : Form
    {
        /// <summary>
        /// Index of the device that every GlobalVar and GlobalVar.mDeviceInfo call in this form
        /// addresses. Only the int constructor sets it, so a form built with the parameterless
        /// constructor works on device 0.
        /// </summary>
        private int device_index;
        /// <summary>
        /// Feature flags all start false. settings_psb_negative_support is assigned in
        /// Settings_Load from getIsPsbNegativeSupport and decides whether the sink-side protection,
        /// detection and limit controls become visible.
        /// </summary>
        bool settings_resistance_support = false;
        bool settings_master_slave_support = false;
        bool settings_master_slave_adv_support = false;
        bool settings_limit_support = false;
        bool settings_detection_support = false;
        bool settings_ethernet_support = false;
        bool settings_analog_interface_support = false;
        bool settings_ovp_103_support = false;
        bool settings_anybus_support = false;
        bool settings_gpib_support = false;
        bool settings_psb_negative_support = false;
        
        bool settings_bat_load_support = false;
        bool settings_device_10000_support = false;

        /// <summary>
        /// Integer kind of fieldbus module, defaulting to 0.
        /// </summary>
        int settings_anybus_type = 0;

        /// <summary>
        /// Designer-created controls, grouped by tab page: protection (OVP/OCP/OPP), detection
        /// (UVD/OVD/UCD/OCD/OPD, each with an adjust combo box), limits, Ethernet, master/slave,
        /// analog interface, the fieldbus pages and other options.
        /// </summary>
        private System.Windows.Forms.TextBox txtUserText;
        private System.Windows.Forms.ComboBox comboBox_OPD_adjust;
        private System.Windows.Forms.Label label_W_opd;
        private System.Windows.Forms.TextBox textBox_OPD;
        private System.Windows.Forms.Label label_OPD;
        private System.Windows.Forms.ComboBox comboBox_UCD_adjust;
        private System.Windows.Forms.Label label_A_ucd;
        private System.Windows.Forms.TextBox textBox_UCD;
        private System.Windows.Forms.Label label_UCD;
        private System.Windows.Forms.ComboBox comboBox_OCD_adjust;
        private System.Windows.Forms.Label label_A_ocd;
        private System.Windows.Forms.TextBox textBox_OCD;
        private System.Windows.Forms.Label label_OCD;
        private System.Windows.Forms.ComboBox comboBox_OVD_adjust;
        private System.Windows.Forms.Label label_V_ovd;
        private System.Windows.Forms.TextBox textBox_OVD;
        private System.Windows.Forms.Label label_OVD;
        private System.Windows.Forms.ComboBox comboBox_UVD_adjust;
        private System.Windows.Forms.Label label_V_uvd;
        private System.Windows.Forms.TextBox textBox_UVD;
        private System.Windows.Forms.Label label_UVD;
        private System.Windows.Forms.Label label_detection;
        private System.Windows.Forms.Label label_protection;
        private System.Windows.Forms.Label label_V_ovp;
        private System.Windows.Forms.TextBox textBox_OVP;
        private System.Windows.Forms.Label label_OVP;
        private System.Windows.Forms.TextBox textBox_OCP;
        private System.Windows.Forms.Label label_A_ocp;
        private System.Windows.Forms.Label label_OCP;
        private System.Windows.Forms.Label label_W_opp;
        private System.Windows.Forms.TextBox textBox_OPP;
        private System.Windows.Forms.Label label_OPP;
        private System.Windows.Forms.Button button_Cancel;
        private System.Windows.Forms.Button button_Save;
        private System.Windows.Forms.Panel panel_buttons;
        private System.Windows.Forms.Button button_Refresh;
        private System.Windows.Forms.Label labSpec;
        private System.Windows.Forms.Panel panel_device_info;
        private System.Windows.Forms.Label labDevice;
        /// <summary>
        /// Each IPv4 value is edited as four separate octet text boxes numbered 01 to 04, with dot
        /// labels between them. The subnet mask, gateway and DNS fields further down follow the
        /// same layout.
        /// </summary>
        private System.Windows.Forms.TextBox TextBox_IP_Addr_04;
        private System.Windows.Forms.Label label_IP_Adder;
        private System.Windows.Forms.TextBox TextBox_IP_Addr_01;
        private System.Windows.Forms.Label label_DHCP;
        private System.Windows.Forms.TextBox TextBox_IP_Addr_03;
        private System.Windows.Forms.CheckBox checkBox_DHCP_OnOff;
        private System.Windows.Forms.Label label_IP_Addr_dot1;
        private System.Windows.Forms.Label label_port;
        private System.Windows.Forms.TextBox TextBox_IP_Addr_02;
        private System.Windows.Forms.TextBox txtPort;
        private System.Windows.Forms.Label label_IP_Addr_dot2;
        private System.Windows.Forms.Label label_gateway;
        private System.Windows.Forms.Label label_IP_Addr_dot3;
        private System.Windows.Forms.TextBox TextBox_Gateway_03;
        private System.Windows.Forms.TextBox TextBox_Gateway_02;
        private System.Windows.Forms.Label label_Subnet_mask_dot3;
        private System.Windows.Forms.TextBox TextBox_Gateway_04;
        private System.Windows.Forms.TextBox TextBox_Subnet_Mask_01;
        private System.Windows.Forms.Label label_Gateway_Dot2;
        private System.Windows.Forms.Label label_Subnet_mask_dot1;
        private System.Windows.Forms.Label label_Gateway_Dot1;
        private System.Windows.Forms.Label label_Subnet_mask_dot2;
        private System.Windows.Forms.TextBox TextBox_Gateway_01;
        private System.Windows.Forms.TextBox TextBox_Subnet_Mask_04;
        private System.Windows.Forms.Label label_Gateway_Dot3;
        private System.Windows.Forms.TextBox TextBox_Subnet_Mask_02;
        private System.Windows.Forms.Label label_Subnet_mask;
        private System.Windows.Forms.TextBox TextBox_Subnet_Mask_03;
        private System.Windows.Forms.Label label_ethernet;
        /// <summary>
        /// Master/slave controls: address, share-bus mode, mode on/off, bus termination and bias,
        /// plus a status panel with nominal values and the detected slave count.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBox_MST_SLV_Addr;
        private System.Windows.Forms.ComboBox comboBox_share_bus_mode;
        private System.Windows.Forms.Label label_master_slave_address;
        private System.Windows.Forms.Label label_share_bus_mode;
        private System.Windows.Forms.Label label_MST_SLV;
        private System.Windows.Forms.Label label_other;
        private System.Windows.Forms.Label label_Output_after_Pow_On;
        private System.Windows.Forms.Label label_user_text;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage Ethernet_interface;
        private System.Windows.Forms.TabPage Master_Slave;
        private System.Windows.Forms.TabPage Protection;
        private System.Windows.Forms.TabPage Detection;
        private System.Windows.Forms.TabPage Limits;
        private System.Windows.Forms.TabPage Other;
        private System.Windows.Forms.TextBox textBox_MAC;
        private System.Windows.Forms.Label label_MAC_addr;
        private System.Windows.Forms.TextBox textBox_domain_name;
        private System.Windows.Forms.Label label_domain_name;
        private System.Windows.Forms.TextBox textBox_hostname;
        private System.Windows.Forms.Label label_hostname;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.TextBox textBox_DNS_Addr_02;
        private System.Windows.Forms.TextBox textBox_DNS_Addr_04;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.TextBox textBox_DNS_Addr_01;
        private System.Windows.Forms.TextBox textBox_DNS_Addr_03;
        private System.Windows.Forms.Label label_DNS_address;
        private System.Windows.Forms.Label label_O_rmax;
        private System.Windows.Forms.TextBox textBox_Rmax;
        private System.Windows.Forms.Label label_Rmax;
        private System.Windows.Forms.Label label_W_pmax;
        private System.Windows.Forms.TextBox textBox_Pmax;
        private System.Windows.Forms.Label label_Pmax;
        private System.Windows.Forms.Label label_A_imax;
        private System.Windows.Forms.TextBox textBox_Imax;
        private System.Windows.Forms.Label label_Imax;
        private System.Windows.Forms.Label label_A_imin;
        private System.Windows.Forms.TextBox textBox_Imin;
        private System.Windows.Forms.Label label_Imin;
        private System.Windows.Forms.Label label_V_umax;
        private System.Windows.Forms.TextBox textBox_Umax;
        private System.Windows.Forms.Label label_Umax;
        private System.Windows.Forms.Label label_V_umin;
        private System.Windows.Forms.TextBox textBox_Umin;
        private System.Windows.Forms.Label label_Umin;
        private System.Windows.Forms.Label label_limits;
        private System.Windows.Forms.ComboBox comboBox_master_slave_onoff;
        private System.Windows.Forms.Label label_master_slave_mode;
        private System.Windows.Forms.ComboBox comboBox_Output_after_PF_alarm;
        private System.Windows.Forms.Label label_Output_after_PF_alarm;
        private System.Windows.Forms.TabPage Analog_interface;
        private System.Windows.Forms.Label label_Analog;
        private System.Windows.Forms.ComboBox comboBox_Analog_Interface_Rem_action;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.ComboBox comboBox_Analog_Interface_Rem;
        private System.Windows.Forms.Label label_Analog_Interface_range_rem;
        private System.Windows.Forms.ComboBox comboBox_Analog_Interface;
        private System.Windows.Forms.Label label_Analog_Interface_range;
        private System.Windows.Forms.Panel panel_master_status;
        private System.Windows.Forms.Label label_nom_power;
        private System.Windows.Forms.Label label_nom_current;
        private System.Windows.Forms.Label label_nom_voltage;
        private System.Windows.Forms.Label label_slave_num;
        private System.Windows.Forms.Label label_master_init_state;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button button_init;
        private System.Windows.Forms.ComboBox comboBox_operation_mode;
        private System.Windows.Forms.Label label_enable_r_mode;
        private System.Windows.Forms.TextBox textBox_slave_detected;
        private System.Windows.Forms.Label label_connect_timeout;
        private System.Windows.Forms.TextBox TextBox_connect_tmeout;
        private System.Windows.Forms.ComboBox comboBox_Output_after_Pow_On;
        private System.Windows.Forms.ComboBox comboBox_voltage_controller;
        private System.Windows.Forms.Label label_voltage_controller;
        /// <summary>
        /// CAN page controls are split into ID, communication and timing group boxes. The
        /// btn_format_* buttons sit beside the four CAN ID text boxes.
        /// </summary>
        private System.Windows.Forms.TabPage CAN_interface;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBox_can_baudrate;
        private System.Windows.Forms.Label label_can_baudrate;
        private System.Windows.Forms.ComboBox comboBox_can_data_len;
        private System.Windows.Forms.Label label_can_cyclic_read_time_actual;
        private System.Windows.Forms.TextBox textBox_can_cyclic_read_time_actual;
        private System.Windows.Forms.Label label_can_cyclic_read_time_limit2;
        private System.Windows.Forms.TextBox textBox_can_cyclic_read_time_limit2;
        private System.Windows.Forms.Label label_can_cyclic_read_time_limit1;
        private System.Windows.Forms.TextBox textBox_can_cyclic_read_time_limit1;
        private System.Windows.Forms.Label label_can_cyclic_read_time_set;
        private System.Windows.Forms.TextBox textBox_can_cyclic_read_time_set;
        private System.Windows.Forms.Label label_can_cyclic_read_time_status;
        private System.Windows.Forms.TextBox textBox_can_cyclic_read_time_status;
        private System.Windows.Forms.Label label_can_cyclic_send_id;
        private System.Windows.Forms.TextBox textBox_can_cyclic_send;
        private System.Windows.Forms.Label label_can_cyclic_read_id;
        private System.Windows.Forms.TextBox textBox_can_cyclic_read;
        private System.Windows.Forms.Label label_can_data_len;
        private System.Windows.Forms.Label label_can_broadcast_id;
        private System.Windows.Forms.TextBox textBox_can_broadcast_id;
        private System.Windows.Forms.Label label_can_base_id;
        private System.Windows.Forms.TextBox textBox_can_base_id;
        private System.Windows.Forms.ComboBox comboBox_can_termination;
        private System.Windows.Forms.Label label_can_termination;
        private System.Windows.Forms.ComboBox comboBox_can_id_format;
        private System.Windows.Forms.Label label_can_id_format;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.GroupBox groupBox_can_communication;
        private System.Windows.Forms.GroupBox groupBox_can_timing;
        private System.Windows.Forms.GroupBox groupBox_can_id;
        private System.Windows.Forms.TabPage RS232_interface;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.ComboBox comboBox_rs232_baudrate;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.TabPage Profinet_interface;
        private System.Windows.Forms.TextBox textBox_profinet_function_tag;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.TextBox textBox_profinet_description;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.TextBox textBox_profinet_installation_date;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.TextBox textBox_profinet_location_tag;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.TextBox textBox_profinet_station_name;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.TextBox textBox_connection_timeout_ms;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.ComboBox comboBox_connection_speed_port2;
        private System.Windows.Forms.Label label43;
        private System.Windows.Forms.ComboBox comboBox_connection_speed_port1;
        private System.Windows.Forms.Label label42;
        private System.Windows.Forms.TabPage GPIB_interface;
        private System.Windows.Forms.TextBox textBox_gpib_address;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.TabPage CANopen_interface;
        private System.Windows.Forms.Label label45;
        private System.Windows.Forms.ComboBox comboBox_canopen_baudrate;
        private System.Windows.Forms.Label label46;
        private System.Windows.Forms.TabPage Profibus_interface;
        private System.Windows.Forms.TextBox textBox_profibus_slave_address;
        private System.Windows.Forms.Label label53;
        private System.Windows.Forms.TextBox textBox_profibus_id_number;
        private System.Windows.Forms.Label label51;
        private System.Windows.Forms.Label label47;
        private System.Windows.Forms.Label label48;
        private System.Windows.Forms.Label label49;
        private System.Windows.Forms.TextBox textBox_profibus_function_tag;
        private System.Windows.Forms.TextBox textBox_profibus_description;
        private System.Windows.Forms.Label label50;
        private System.Windows.Forms.Label label52;
        private System.Windows.Forms.TextBox textBox_profibus_installation_date;
        private System.Windows.Forms.TextBox textBox_profibus_location_tag;
        private System.Windows.Forms.TextBox textBox_canopen_slave_address;
        private System.Windows.Forms.Label label54;
        /// <summary>
        /// Sink-side counterparts of the OPP, OCP, UCD, OPD, OCD and Imin/Imax/Pmax/Rmax controls.
        /// Settings_Load makes them visible only when negative support is reported, and then
        /// relabels the matching source controls.
        /// </summary>
        private System.Windows.Forms.Label label_W_opp_sink;
        private System.Windows.Forms.Label label_OPP_sink;
        private System.Windows.Forms.TextBox textBox_OPP_sink;
        private System.Windows.Forms.Label label_A_ocp_sink;
        private System.Windows.Forms.Label label_OCP_sink;
        private System.Windows.Forms.TextBox textBox_OCP_sink;
        private System.Windows.Forms.ComboBox comboBox_UCD_adjust_sink;
        private System.Windows.Forms.Label label_A_ucd_sink;
        private System.Windows.Forms.TextBox textBox_UCD_sink;
        private System.Windows.Forms.Label label_UCD_sink;
        private System.Windows.Forms.ComboBox comboBox_OPD_adjust_sink;
        private System.Windows.Forms.Label label_W_opd_sink;
        private System.Windows.Forms.TextBox textBox_OPD_sink;
        private System.Windows.Forms.Label label_OPD_sink;
        private System.Windows.Forms.ComboBox comboBox_OCD_adjust_sink;
        private System.Windows.Forms.Label label_A_ocd_sink;
        private System.Windows.Forms.TextBox textBox_OCD_sink;
        private System.Windows.Forms.Label label_OCD_sink;
        private System.Windows.Forms.Label label_O_Rmax_sink;
        private System.Windows.Forms.TextBox textBox_Rmax_sink;
        private System.Windows.Forms.Label label_Rmax_sink;
        private System.Windows.Forms.Label label_W_Pmax_sink;
        private System.Windows.Forms.TextBox textBox_Pmax_sink;
        private System.Windows.Forms.Label label_Pmax_sink;
        private System.Windows.Forms.Label label_A_Imax_sink;
        private System.Windows.Forms.TextBox textBox_Imax_sink;
        private System.Windows.Forms.Label label_Imax_sink;
        private System.Windows.Forms.Label label_A_Imin_sink;
        private System.Windows.Forms.TextBox textBox_Imin_sink;
        private System.Windows.Forms.Label label_Imin_sink;
        private System.Windows.Forms.ComboBox comboBox_Output_after_remote;
        private System.Windows.Forms.Label label_Output_after_remote;
        private System.Windows.Forms.Button btn_format_can_base_id;
        private System.Windows.Forms.Button btn_format_can_broadcast_id;
        private System.Windows.Forms.Button btn_format_can_cyclic_read;
        private System.Windows.Forms.Button btn_format_can_cyclic_send;
        /// <summary>
        /// Analog interface pin assignment combo boxes, one each for pins 6, 14, 15 and the
        /// combined pins 9/10.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBox_Analog_Interface_pin14;
        private System.Windows.Forms.Label label_Analog_Interface_pin14;
        private System.Windows.Forms.ComboBox comboBox_Analog_Interface_pin6;
        private System.Windows.Forms.Label label_Analog_Interface_pin6;
        private System.Windows.Forms.ComboBox comboBox_Analog_Interface_pin15;
        private System.Windows.Forms.Label label_Analog_Interface_pin15;
        /// <summary>
        /// Deactivates the connect timeout. Settings_Load ticks it and disables the timeout box
        /// when ConnectTimeout_original is 0.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBox_timeout_deactivate;
        private System.Windows.Forms.ComboBox comboBox_Analog_Interface_pin_9_10;
        private System.Windows.Forms.Label label_Analog_Interface_pin_9_10;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label_bus_bias;
        private System.Windows.Forms.ComboBox comboBox_bus_bias;
        private System.Windows.Forms.Label label_bus_termination;
        private System.Windows.Forms.ComboBox comboBox_bus_termination;

        /// <summary>
        /// Starts true. Settings_Load clears it just before closing the form when the remote-on
        /// request fails or returns an error code above 16.
        /// </summary>
        bool ask_save_or_not = true;
        /// <summary>
        /// Remote state of the device captured before REMOTE_ON is sent, so it records the state
        /// from before the dialog took control rather than the state it forced.
        /// </summary>
        bool initial_remote_status = false; 

        /// <summary>
        /// Nominal ratings copied from mDeviceInfo by refresh_settings_nominal at the start of
        /// Settings_Load. They remain 0 until that call.
        /// </summary>
        float settings_nominal_voltage = 0.0f;
        float settings_nominal_current = 0.0f;
        float settings_nominal_power = 0.0f;
        float settings_nominal_resistance_max = 0.0f;
        float settings_nominal_resistance_min = 0.0f;

        /// <summary>
        /// Protection values stored per quantity as floats. The sink variants below exist for
        /// devices with negative support.
        /// </summary>
        float OVP_original = 0.0f;
        float OCP_original = 0.0f;
        float OPP_original = 0.0f;

        float OCP_sink_original = 0.0f;
        float OPP_sink_original = 0.0f;

        /// <summary>
        /// Ethernet values kept as whole strings, such as the full address, rather than as the four
        /// octet boxes used for editing.
        /// </summary>
        string IpAddress_original = "";
        string SubNetMask_original = "";
        string Gateway_original = "";
        string DNS_original = "";
        string HostName_original = "";
        string DomainName_original = "";
        string MAC_original = "";
        /// <summary>
        /// ConnectTimeout_original is checked in Settings_Load after refresh_setting_display. A
        /// value of 0 there disables the timeout text box and ticks checkBox_timeout_deactivate.
        /// </summary>
        int PortNumber_original = 0;
        bool DHCP_original = true;
        int ConnectTimeout_original = 0;
        /// <summary>
        /// Analog interface choices stored as booleans for the two-option combo boxes and as ints
        /// for the pin assignment combo boxes.
        /// </summary>
        bool AnalogRange_original = true;
        bool AnalogRem_original = true;
        bool AnalogRemAct_original = true;
        int AnalogPin6_original = 0;
        int AnalogPin14_original = 0;
        int AnalogPin15_original = 0;
        int AnalogPin_9_10_original = 0;

        /// <summary>
        /// Detection thresholds are floats, and each threshold has a separate UInt16 adjust value
        /// tied to its comboBox_*_adjust control.
        /// </summary>
        float UVD_original = 0.0f;
        float OVD_original = 0.0f;
        float UCD_original = 0.0f;
        float OCD_original = 0.0f;
        float OPD_original = 0.0f;
        UInt16 UVD_adjust_original = 0;
        UInt16 OVD_adjust_original = 0;
        UInt16 UCD_adjust_original = 0;
        UInt16 OCD_adjust_original = 0;
        UInt16 OPD_adjust_original = 0;

        /// <summary>
        /// Sink-side detection thresholds and adjust values, matching the sink detection controls
        /// that appear only with negative support.
        /// </summary>
        float UCD_sink_original = 0.0f;
        float OCD_sink_original = 0.0f;
        float OPD_sink_original = 0.0f;
        UInt16 UCD_adjust_sink_original = 0;
        UInt16 OCD_adjust_sink_original = 0;
        UInt16 OPD_adjust_sink_original = 0;
   

        /// <summary>
        /// Master/slave mode as an int, and share-bus mode, bus termination and bus bias as
        /// booleans.
        /// </summary>
        int MS_mode_original = 0;
        bool MS_ShareBus_mode_original = true;
        bool MS_bus_termination_original = false;
        bool MS_bus_bias_original = false;  

        /// <summary>
        /// Limit values for voltage, current, power and resistance. Sink current, power and
        /// resistance limits follow separately.
        /// </summary>
        float Umin_original = 0.0f;
        float Umax_original = 0.0f;
        float Imin_original = 0.0f;
        float Imax_original = 0.0f;
        float Pmax_original = 0.0f;
        float Rmax_original = 0.0f;

        float Imin_sink_original = 0.0f;
        float Imax_sink_original = 0.0f;
        float Pmax_sink_original = 0.0f;
        float Rmax_sink_original = 0.0f;

        /// <summary>
        /// Boolean states for output behaviour after power-on, after a power-fail alarm and after
        /// remote, plus the R-mode and voltage controller speed choices.
        /// </summary>
        bool OutputAfterPowerOn_original = true;
        bool OutputAfterPFAlarm_original = true;
        bool OutputAfterRemote_original = true;
        
        bool EnableRmode_original = true;
        bool VoltageControlSpeed_original = true;

        string UserText_original = "";

        /// <summary>
        /// CAN fieldbus values. The IDs are UInt32 and the cyclic read times are UInt16.
        /// </summary>
        int anybus_baudrate_original = 0;
        bool anybus_can_id_format_original = false;
        bool anybus_can_termination_original = false;
        bool anybus_can_data_len_original = false;
        UInt32 anybus_can_base_id_original = 0;
        UInt32 anybus_can_broadcast_id_original = 0;
        UInt32 anybus_can_cyclic_read_original = 0;
        UInt32 anybus_can_cyclic_send_original = 0;
        UInt16 anybus_can_cyclic_read_time_status_original = 0;
        UInt16 anybus_can_cyclic_read_time_set_original = 0;
        UInt16 anybus_can_cyclic_read_time_limit2_original = 0;
        UInt16 anybus_can_cyclic_read_time_limit1_original = 0;
        UInt16 anybus_can_cyclic_read_time_actual_original = 0;

        /// <summary>
        /// Per-ID format flags for the four CAN ID fields, each starting true. They pair with the
        /// btn_format_* buttons.
        /// </summary>
        bool can_format_base_id = true;
        bool can_format_broadcast_id = true;
        bool can_format_cyclic_read_base_id = true;
        bool can_format_cyclic_send_base_id = true;
       
        /// <summary>
        /// Values for the other fieldbus pages: connection timeout, Profinet/Profibus tags and
        /// description, Profibus ID and slave address, station name, port speeds and GPIB address.
        /// </summary>
        int anybus_connection_timeout_ms_original = 0;
        string anybus_user_function_tag_original = "";
        string anybus_user_location_tag_original = "";
        string anybus_user_installation_date_original = "";
        string anybus_user_description_original = "";
        UInt16 anybus_profibus_id_number_original = 0;
        UInt16 anybus_slave_address_original = 0;
        string anybus_profinet_station_name_original = "";
        int anybus_connection_speed_port1_original = 0;
        int anybus_connection_speed_port2_original = 0;
        UInt16 anybus_gpib_address_original = 0;

        bool support_ethernet_tcp = false;
        bool support_ethernet_connection_speed = false;
        /// <summary>
        /// Starts true. Settings_Load sets it false and calls disable_ethernet_configuration when
        /// getConnectType returns 2 for this device.
        /// </summary>
        bool settings_ethernet_configuration_enable = true;

        /// <summary>
        /// Two tooltip objects created along with the form, one for the protection fields and one
        /// for the detection fields.
        /// </summary>
        System.Windows.Forms.ToolTip tt_oxp = new System.Windows.Forms.ToolTip();
        System.Windows.Forms.ToolTip tt_xxd = new System.Windows.Forms.ToolTip();

        /// <summary>
        /// Decimal-separator state for this form. It defaults to German and empty strings until
        /// Settings_Load asks GlobalVar.is_it_german_decimal and fills both strings.
        /// </summary>
        bool german_decimal_local = true;
        string wrong_dot_local = "";
        string right_dot_local = "";

        /// <summary>
        /// Designer component container; it stays null unless the designer code assigns it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Used by the designer. It leaves device_index at 0.
        /// </summary>
        public Settings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// InitializeComponent runs before the index is stored, so any designer-triggered handlers
        /// that run during it still see device_index as 0.
        /// </summary>
        public Settings(int index)
        {
            InitializeComponent();

            // set current device index
            device_index = index;
        }  

        /// <summary>
        /// Owner-draw handler for the tab headers, attached in Settings_Load. The selected tab gets
        /// a LightSkyBlue fill with black text, and the others get the default background and
        /// e.ForeColor. Text is drawn in 14-pixel Calibri, left-aligned and vertically centred in
        /// the rectangle from GetTabRect. Any exception during painting is caught and only written
        /// to the debug output, so a failed paint leaves that tab blank instead of crashing the
        /// form.
        /// </summary>
        private void tabControl1_DrawItem(Object sender, System.Windows.Forms.DrawItemEventArgs e)
        { 
            try
            {
                Graphics g = e.Graphics;
                Brush _textBrush;
                // Page and bounds are looked up from e.Index. The text rectangle comes from
                // GetTabRect while the background uses e.Bounds.
                TabPage _tabPage = tabControl1.TabPages[e.Index];
                Rectangle _tabBounds = tabControl1.GetTabRect(e.Index);


                // State is compared for equality with Selected, so this branch runs only when
                // Selected is the sole flag set.
                if (e.State == System.Windows.Forms.DrawItemState.Selected)
                {
                    _textBrush = new SolidBrush(Color.Black);
                    g.FillRectangle(Brushes.LightSkyBlue, e.Bounds); //Background
                }
                else
                {
                    _textBrush = new System.Drawing.SolidBrush(e.ForeColor);
                    e.DrawBackground();
                }
                // GraphicsUnit.Pixel keeps the header text at 14 pixels regardless of the
                // point-to-pixel scale of the display.
                Font _tabFont = new Font("Calibri", 14, FontStyle.Regular, GraphicsUnit.Pixel);

                StringFormat _stringFlags = new StringFormat();
                _stringFlags.Alignment = StringAlignment.Near;
                _stringFlags.LineAlignment = StringAlignment.Center;

                // ClearType grid fitting applies only to this DrawString call on the supplied
                // Graphics.
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

                g.DrawString(_tabPage.Text, _tabFont, _textBrush, _tabBounds, new StringFormat(_stringFlags));
            }
            catch
            {
                // The swallowed exception is only logged, so painting continues for the other
                // tabs.
                Debug.WriteLine("### Settings ### tabControl1_DrawItem() exception!");
            }
        }

        /// <summary>
        /// Load handler that prepares the whole dialog. A common part runs first: separators, unit
        /// labels, nominal values, tab painting, device header, the open flag and the sink fields.
        /// It then branches on demo mode and connection state. Only the connected branch talks to
        /// the device: it opens it, checks the remote-on reply, fills the controls and closes it
        /// again. Any exception is caught and logged, and the form stays in whatever partial state
        /// it reached.
        /// </summary>
        private void Settings_Load(object sender, EventArgs e)
        {
            try
            {
                // Window title built from the localized "general settings" text and a fixed
                // version suffix.
                this.Text = "DRASANEX Battery Simulator - " + GlobalVar.language_general_settings + " - V2.02";

                // lokal laden
                german_decimal_local = GlobalVar.is_it_german_decimal();
                // Separator pair for number text: with a German decimal setting "." is the wrong
                // separator and "," the right one, and the pair is swapped otherwise.
                if (german_decimal_local)
                {
                    wrong_dot_local = ".";
                    right_dot_local = ",";
                }
                else 
                {
                    wrong_dot_local = ",";
                    right_dot_local = ".";
                }  
              
                // Unit labels for voltage and power take localized text. The current and
                // resistance unit labels are left as set by the designer.
                label_V_ovp.Text = GlobalVar.language_general_v;
                label_W_opp.Text = GlobalVar.language_general_w;
                label_V_uvd.Text = GlobalVar.language_general_v;
                label_V_ovd.Text = GlobalVar.language_general_v;
                label_W_opd.Text = GlobalVar.language_general_w;   
                label_V_umin.Text = GlobalVar.language_general_v;
                label_V_umax.Text = GlobalVar.language_general_v;
                label_W_pmax.Text = GlobalVar.language_general_w;

                // local load 
                refresh_settings_nominal();

                // 自绘Tabcontrol
                tabControl1.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.tabControl1_DrawItem); 

                // 显示设备信息
                labDevice.Text = GlobalVar.get_header_device_info(device_index);  // get device info from composite string  
                // Device name and specification come from GlobalVar helpers that extract them from
                // a composite header string for this index.
                labSpec.Text = GlobalVar.get_header_device_spec(device_index);     // get device spec from composite string

                // Marks the settings window as open for this device before any branch that may
                // close the form again.
                GlobalVar.mDeviceInfo.setSettings_is_open(device_index, true);

                // Queried in every mode, including demo and offline, so the sink fields depend
                // only on mDeviceInfo and not on a live connection.
                settings_psb_negative_support = GlobalVar.mDeviceInfo.getIsPsbNegativeSupport(device_index);

                // With negative support, each sink control row is shown and the source rows are
                // renamed. For example, label_OCP becomes "OCP " followed by the localized source
                // text, to tell it apart from the OCP sink row.
                if (settings_psb_negative_support)
                {
                    // Sink
                    label_OCP_sink.Visible = true;
                    label_OPP_sink.Visible = true;
                    textBox_OCP_sink.Visible = true;
                    textBox_OPP_sink.Visible = true;
                    label_A_ocp_sink.Visible = true;
                    label_W_opp_sink.Visible = true;

                    label_OCP.Text = "OCP " + GlobalVar.language_general_source;  // overwrite label
                    label_OPP.Text = "OPP " + GlobalVar.language_general_source;  // overwrite label

                    label_UCD_sink.Visible = true;
                    textBox_UCD_sink.Visible = true;
                    label_A_ucd_sink.Visible = true;
                    comboBox_UCD_adjust_sink.Visible = true;
                    label_OCD_sink.Visible = true;
                    textBox_OCD_sink.Visible = true;
                    label_A_ocd_sink.Visible = true;
                    comboBox_OCD_adjust_sink.Visible = true;
                    label_OPD_sink.Visible = true;
                    textBox_OPD_sink.Visible = true;
                    label_W_opd_sink.Visible = true;
                    comboBox_OPD_adjust_sink.Visible = true;
                    label_UCD.Text = "UCD " + GlobalVar.language_general_source;  // overwrite label
                    label_OCD.Text = "OCD " + GlobalVar.language_general_source;  // overwrite label
                    label_OPD.Text = "OPD " + GlobalVar.language_general_source;  // overwrite label

                    label_Imin_sink.Visible = true;
                    textBox_Imin_sink.Visible = true;
                    label_A_Imin_sink.Visible = true;
                    label_Imax_sink.Visible = true;
                    textBox_Imax_sink.Visible = true;
                    label_A_Imax_sink.Visible = true;
                    label_Pmax_sink.Visible = true;
                    textBox_Pmax_sink.Visible = true;
                    label_W_Pmax_sink.Visible = true;
                    label_Rmax_sink.Visible = true;
                    textBox_Rmax_sink.Visible = true;
                    label_O_Rmax_sink.Visible = true;

                    label_Imin.Text = "Imin " + GlobalVar.language_general_source;
                    label_Imax.Text = "Imax " + GlobalVar.language_general_source;
                    label_Pmax.Text = "Pmax " + GlobalVar.language_general_source;
                    label_Rmax.Text = "Rmax " + GlobalVar.language_general_source;
                }

                // Show support_items by ini-Data, if simulation mode
                if (GlobalVar.boolDemoMode == true)
                {                
                    // Demo mode does no device I/O. Only the support items derived from ini data
                    // are applied, and no device values are read.
                    enable_show_support_items_by_ini_data(); // ini

                }
                // Stop, when Device not connected
                else if (!GlobalVar.device_connect_ok)
                {
                    // Without a connection, the dialog still opens with the ini-based support
                    // items, but nothing is read from the device and the timeout validation
                    // handler is not attached here.
                    enable_show_support_items_by_ini_data(); // ini
                }
                else
                {
                    // If opening fails, closeDevice is still called before the form closes. The
                    // return stops the rest of the load from touching the device.
                    if (!GlobalVar.mDeviceInfo.openDevice(device_index))
                    {
                        GlobalVar.mDeviceInfo.closeDevice(device_index);
                        Close();
                        Debug.WriteLine("### Settings ### Can not open device! Close settings window!");
                        return;
                    }                 
                    // Read before REMOTE_ON is sent, so the previous remote state is kept and not
                    // the one the command creates.
                    initial_remote_status = GlobalVar.get_remote_on(device_index);

                    byte[] reply = null;
                    // Remote control is requested before any settings are read; the reply's second
                    // byte is checked below, so reply must hold at least two bytes whenever it is
                    // not null.
                    reply = GlobalVar.mDeviceInfo.sendMOBUSCommand(device_index, GlobalVar.REMOTE_ON);

                    // Failure covers both a missing reply and an error code byte above 16. For
                    // example, an error byte of 17 aborts the load, while 16 lets it continue. The
                    // device is then closed and the form shut without the save question flag.
                    if ((reply == null || reply[GlobalVar.MB_RET_Error_code_index] > 16))
                    {
                        MessageBox.Show(GlobalVar.language_settings_can_not_open);
                        ask_save_or_not = false;
                        GlobalVar.mDeviceInfo.closeDevice(device_index);
                        Close();
                        return;
                    }                 
                    // Support items are applied before refresh_setting_display fills in the
                    // values, and both run while the device is still open. The device is closed
                    // only afterwards.
                    enable_show_support_items_by_ini_data();
                    refresh_setting_display();

                    // The timeout validation handler is attached here, in the connected branch,
                    // after the box has been filled with the device value.
                    TextBox_connect_tmeout.Validating += new CancelEventHandler(timeout_Validating);
                    // The device is opened only for the duration of the load. After closing it,
                    // setIsShow marks this device as shown.
                    GlobalVar.mDeviceInfo.closeDevice(device_index);
                    GlobalVar.mDeviceInfo.setIsShow(device_index, true);

                    // For connect type 2, every Ethernet field, including the connect timeout, is
                    // disabled for editing.
                    if (GlobalVar.mDeviceInfo.getConnectType(device_index) == 2)
                    {
                        settings_ethernet_configuration_enable = false;
                        disable_ethernet_configuration();
                    }
                    // A stored timeout of 0 is shown as deactivated. This runs after the
                    // connect-type check, so on connect type 2 the box is already disabled and
                    // only the checkbox changes.
                    if (ConnectTimeout_original == 0)
                    {
                        TextBox_connect_tmeout.Enabled = false;
                        checkBox_timeout_deactivate.Checked = true;
                    }
                }
            }
            catch
            {
                // Any exception during loading is only logged, and the form stays open with
                // whatever controls were set before the failure.
                Debug.WriteLine("### Settings ### Settings_Load() exception!");
            }
        }



        /// <summary>
        /// Copies the five nominal ratings of this device from mDeviceInfo into the
        /// settings_nominal_* fields. Settings_Load calls it before choosing between demo, offline
        /// and connected, so the values are filled in every mode.
        /// </summary>
        private void refresh_settings_nominal()
        {
            settings_nominal_voltage = GlobalVar.mDeviceInfo.getNominalVoltage(device_index);
            settings_nominal_current = GlobalVar.mDeviceInfo.getNominalCurrent(device_index);
            settings_nominal_power = GlobalVar.mDeviceInfo.getNominalPower(device_index);
            settings_nominal_resistance_max = GlobalVar.mDeviceInfo.getNominalResistanceMax(device_index);
            settings_nominal_resistance_min = GlobalVar.mDeviceInfo.getNominalResistanceMin(device_index);
        }

        /// <summary>
        /// Turns off editing of the Ethernet page. The four address groups are disabled through
        /// enable_disable_all_address(false), and port, DHCP, hostname, domain name, connect
        /// timeout, MAC and both port speed combo boxes are disabled directly. It only changes
        /// Enabled and does not alter any displayed value.
        /// </summary>
        private void disable_ethernet_configuration()
        {
            enable_disable_all_address(false);
            txtPort.Enabled = false;
            checkBox_DHCP_OnOff.Enabled = false;
            textBox_hostname.Enabled = false;
            textBox_domain_name.Enabled = false;
            TextBox_connect_tmeout.Enabled = false;
            textBox_MAC.Enabled = false;
            comboBox_connection_speed_port1.Enabled = false;
            comboBox_connection_speed_port2.Enabled = false;
        }
    }
}
