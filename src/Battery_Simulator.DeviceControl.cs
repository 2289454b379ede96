using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using Infralution.Localization;
using System.Management;


namespace Battery_Simulator
{
    public partial class Battery_Simulator : Form
    {
        #region Local Functions

        /// <summary>
        /// Handles the on/off button. With an active fault that is set for detection, it
        /// acknowledges the alarm, and when the remote-sense bit is also set it sends a master-init
        /// coil write and opens the master-init dialog. Otherwise it reads the device status,
        /// refuses when the device is not in remote or is in remote-sense mode, and toggles the DC
        /// output against the cached output state.
        /// </summary>
        private void onoff_button_click_event()
        {
            try
            {
                // In demo mode or without a connection, nothing is sent and the button does
                // nothing.
                if (GlobalVar.boolDemoMode)
                    return;

                if (!GlobalVar.device_connect_ok)
                    return;

                bool master_init_ok = true;
                bool alarm_flag = false;

                // Status word taken from the cached device state, not a fresh read, so the fault
                // test depends on how recently the status was polled.
                uint device_status = GlobalVar.mDeviceInfo.getDeviceState(device_index);

                // Any bit inside this mask counts as a fault. A fault alone is not enough to take
                // the alarm branch: the alarm must also be set for detection on this device,
                // otherwise the code falls through to the normal output toggle.
                if ((device_status & 0x3FFF8000) != 0)	//fault condition exists
                {
                    if (GlobalVar.is_alarm_set_for_detection(device_index))
                        alarm_flag = true;

                }

                // The alarm path only acknowledges the alarm and re-initialises; it does not touch
                // the DC output, so the user must press the button again to switch it.
                if (alarm_flag)
                {
                    //--Send Acknowledge alarm command-------------------
                    byte[] byteReceive = GlobalVar.mDeviceInfo.sendMOBUSCommand(this.device_index, GlobalVar.ACK_ALARM);

                    // Tested on the status read before the acknowledge, so a bit cleared by the
                    // acknowledge itself does not change this decision.
                    if ((device_status & 0x20000000) != 0)	//for remote sense enable situation
                    {
                        //--Send ini Master Off command-------------------
                        ushort dataValue = 0xff00;
                        // Writes 0xFF00 to coil 850. A false result only logs, and the dialog and
                        // refresh below are skipped.
                        master_init_ok = GlobalVar.write_single_coil(this.device_index, dataValue, 850);

                        if (false == master_init_ok)	//problem with transaction
                        {
                            Debug.WriteLine("### " + GlobalVar.TAB_BATTERY_SIMU + " ### Master init cmd with error reply!");
                        }
                        else
                        {
                            // Modal dialog, so refresh_terminal_nominal_display runs only after
                            // the user closes it and the form is disposed right away.
                            Settings_Master_Init dialog_init = new Settings_Master_Init(this.device_index);
                            dialog_init.ShowDialog();
                            dialog_init.Dispose();

                            refresh_terminal_nominal_display();
                        }
                    }
                }
                else	//fault not exist
                {
                    // Output state comes from the cache read before GET_STATUS, and it alone picks
                    // whether OFF or ON is sent below.
                    bool output_on = GlobalVar.mDeviceInfo.getOutput(this.device_index);
                    byte[] byteReceive = null;

                    byteReceive = GlobalVar.mDeviceInfo.sendMOBUSCommand(this.device_index, GlobalVar.GET_STATUS);

                    // Replies are treated as failed when null or when the byte at the error-code
                    // index is above 0x10; the same rule is used by every command in this file.
                    // Here a failure is reported to the user as the device not being in remote.
                    if ((byteReceive == null) || (byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10))
                    {
                        Debug.WriteLine("### " + GlobalVar.TAB_BATTERY_SIMU + " ### GET_STATUS error!");

                        MessageBox.Show(GlobalVar.language_terminal_device_not_in_remote);

                        return;
                    }
                    else
                    {
                        // Bit 0x40 of that status byte marks remote-sense mode, in which switching
                        // the output from here is refused with a message. For example, a byte of
                        // 0x41 masks to 0x40 and takes this branch, while 0x01 masks to 0 and goes
                        // on to toggle.
                        if (0x40 == (byteReceive[GlobalVar.MB_RET_Name_three_lower_byte_index] & 0x40))	//01000000 - remote sense mode
                        {
                            MessageBox.Show(GlobalVar.language_terminal_onoff_disabled);

                            return;
                        }
                        else
                        {
                            // The reply to the ON/OFF command is not checked; the displayed state
                            // changes only when the status is next read.
                            if (output_on)
                                byteReceive = GlobalVar.mDeviceInfo.sendMOBUSCommand(this.device_index, GlobalVar.DC_OUTPUT_OFF);
                            else
                                byteReceive = GlobalVar.mDeviceInfo.sendMOBUSCommand(this.device_index, GlobalVar.DC_OUTPUT_ON);
                        }
                    }

                }
            }
            catch
            {
                // Any exception, such as an index outside a short reply, is swallowed and only
                // logged, so the click has no visible effect.
                Debug.WriteLine("### " + GlobalVar.TAB_BATTERY_SIMU + " ### onoff_button_click_event() exception!");
            }
        }

        /// <summary>
        /// Re-reads the full device status, updates the spec header, then reads presets and actual
        /// values and redraws them. The order matters because the spec label and the value text are
        /// built from the cached data these reads fill.
        /// </summary>
        private void refresh_terminal_nominal_display()
        {
            try
            {
                GlobalVar.mDeviceInfo.read_all_device_status(device_index);

                labSpec.Text = GlobalVar.get_header_device_spec(this.device_index);

                GlobalVar.mDeviceInfo.read_device_status_preset_actual(device_index);
                // Redraws preset fields only when remote is off; see
                // battery_simu_refresh_value_text.
                battery_simu_refresh_value_text();
            }
            catch
            {
                Debug.WriteLine("### " + GlobalVar.TAB_BATTERY_SIMU + " ### refresh_terminal_nominal_display() exception!");
            }
        }

        /// <summary>
        /// Sends one protection preset to the device. It takes the value worked out by
        /// battery_simu_numericUpDown_event_handler, converts it to a percentage of the matching
        /// nominal value, and writes it as a single register. The field then shows either the
        /// accepted value or the device's stored preset. The focus_disable argument is not read.
        /// </summary>
        private void textbox_send_command(int type, bool focus_disable)
        {
            if (GlobalVar.boolDemoMode)
                return;

            if (!GlobalVar.device_connect_ok)
                return;

            // Scratch buffer of the maximum packet length; createMOBUSCommand fills its front and
            // reports how many bytes it used.
            byte[] byteCmd = new byte[GlobalVar.LEN_MODBUS_Command_Packet_Buffer];
            string strTemp = "";
            float float_nominal_value = 0;			//this is used to convert the value to the type function
            ushort ctrl_item = 0;

            //--First convert string to value when focus leave the textbox---------------------------
            switch (type)
            {
                case GlobalVar.PSB_PROTECTION_SET_U:
                    strTemp = battery_simu_numeric_next_value.ToString();
                    float_nominal_value = battery_simu_nominal_voltage;
                    ctrl_item = 500;
                    if ("" == strTemp)
                        numericUpDown_preset_voltage_psb.Text = "0";
                    break;
                case GlobalVar.PSB_PROTECTION_SET_I:
                    strTemp = battery_simu_numeric_next_value.ToString();
                    float_nominal_value = battery_simu_nominal_current;
                    ctrl_item = 501;
                    if ("" == strTemp)
                        numericUpDown_preset_current_psb_source.Text = "0";
                    break;
                case GlobalVar.PSB_PROTECTION_SET_I_SINK:
                    strTemp = battery_simu_numeric_next_value.ToString();
                    float_nominal_value = battery_simu_nominal_current;
                    ctrl_item = 499;
                    if ("" == strTemp)
                        numericUpDown_preset_current_psb_sink.Text = "0";
                    break;
                case GlobalVar.PSB_PROTECTION_SET_P:
                    strTemp = battery_simu_numeric_next_value.ToString();
                    float_nominal_value = battery_simu_nominal_power;
                    ctrl_item = 502;
                    if ("" == strTemp)
                        numericUpDown_preset_power_psb_source.Text = "0";
                    break;
                case GlobalVar.PSB_PROTECTION_SET_P_SINK:
                    strTemp = battery_simu_numeric_next_value.ToString();
                    float_nominal_value = battery_simu_nominal_power;
                    ctrl_item = 498;
                    if ("" == strTemp)
                        numericUpDown_preset_power_psb_sink.Text = "0";
                    break;
                // An unknown type restores whatever the device has stored for that type and sends
                // nothing.
                default:
                    Debug.WriteLine("### " + GlobalVar.TAB_BATTERY_SIMU + " ### textbox_send_command(PSB) type Error!");
                    show_original_preset_protection(type);
                    return;
            }

            strTemp = strTemp.Replace(wrong_dot_local, right_dot_local);			//the text in the textbox can be the WRONG local format from system

            if ("" == strTemp)
                strTemp = "0";

            float input_value = 0;

            //Convert string to real value
            try
            {
                // A parse failure restores the stored preset instead of leaving unparsed text in
                // the field.
                input_value = (float)Convert.ToDouble(strTemp);
            }
            catch
            {
                Debug.WriteLine("### " + GlobalVar.TAB_BATTERY_SIMU + " ### User enter value exception!");
                show_original_preset_protection(type);
                return;
            }

            //To check limit
            GlobalVar.check_limit_for_new_enter_value(type, input_value, this.device_index, this.battery_simu_psb_negative_support);

            //Convert value to percentage value of protection setting for sending command
            try
            {
                // Percentage is taken relative to the nominal value chosen in the switch, so the
                // same number gives different register values for current and power.
                ushort percent_value = GlobalVar.RealValueToPercentValue(input_value, float_nominal_value);
                int buffer_length = GlobalVar.mDeviceInfo.createMOBUSCommand(0, (int)GlobalVar.CtrlCode.WRITE_SINGLE_REGISTERS,
                                                            ctrl_item, percent_value, byteCmd);

                //Initial command byte array based on exact length used in createMOBUSCommand function
                byte[] modbus_cmd = new byte[buffer_length];

                // Only the bytes createMOBUSCommand actually wrote are copied into an exact-length
                // array, so the trailing unused part of the buffer is not sent.
                Array.Copy(byteCmd, 0, modbus_cmd, 0, buffer_length);

                //
                //To send and receive command..
                //
                byte[] byteReceive = GlobalVar.mDeviceInfo.sendMOBUSCommand(this.device_index, modbus_cmd);
				
                // With no reply at all, the field keeps whatever text it shows now; it is neither
                // restored nor reformatted.
                if (byteReceive == null)
                {
                    Debug.WriteLine("### " + GlobalVar.TAB_BATTERY_SIMU + " ### textbox_send_command() byteReceive = null!");
                    return;
                }
                else
                {
                    // A rejected write shows the device's stored value again, so the field does
                    // not display a preset the device refused.
                    if (byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                    {
                        show_original_preset_protection(type);
                    }
                    else
                    {
                        // Accepted writes are shown reformatted with the digit count for that
                        // output type, as in show_new_preset_protection.
                        show_new_preset_protection(type, input_value);
                    }
                }
            }
            catch
            {
                Debug.WriteLine("### " + GlobalVar.TAB_BATTERY_SIMU + " ### textbox_send_command() exception!");
            }
        }

        /// <summary>
        /// Puts the device's stored preset, read from the cached device data for device_index, back
        /// into the field for the given type. It is used after a rejected or unparseable entry.
        /// </summary>
        private void show_original_preset_protection(int type)
        {
            try
            {
                switch (type)
                {
                    case GlobalVar.PSB_PROTECTION_SET_U:
                        numericUpDown_preset_voltage_psb.Text = GlobalVar.get_preset_voltage_string(device_index);
                        break;
                    case GlobalVar.PSB_PROTECTION_SET_I:
                        numericUpDown_preset_current_psb_source.Text = GlobalVar.get_preset_current_string(device_index);
                        break;
                    case GlobalVar.PSB_PROTECTION_SET_I_SINK:
                        numericUpDown_preset_current_psb_sink.Text = GlobalVar.get_preset_current_psb_sink_string(device_index);
                        break;
                    case GlobalVar.PSB_PROTECTION_SET_P:
                        numericUpDown_preset_power_psb_source.Text = GlobalVar.get_preset_power_string(device_index);
                        break;
                    case GlobalVar.PSB_PROTECTION_SET_P_SINK:
                        numericUpDown_preset_power_psb_sink.Text = GlobalVar.get_preset_power_psb_sink_string(device_index);
                        break;
                    default:
                        Debug.WriteLine("### " + GlobalVar.TAB_BATTERY_SIMU + " ### show_original_preset_protection(PSB) type error!");
                        break;
                }
            }
            catch
            {
                Debug.WriteLine("### " + GlobalVar.TAB_BATTERY_SIMU + " ### show_original_preset_protection() exception!");
            }
        }

        /// <summary>
        /// Writes an accepted value into the field for the given type. The text is formatted
        /// through get_string_with_right_digit_point using the nominal value of that quantity, so
        /// the number of decimals matches how the device values are shown elsewhere.
        /// </summary>
        private void show_new_preset_protection(int type, float new_value)
        {
            try
            {
                string strTemp = "";

                switch (type)
                {
                    case GlobalVar.PSB_PROTECTION_SET_U:
                        strTemp = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Voltage, battery_simu_nominal_voltage, new_value);
                        numericUpDown_preset_voltage_psb.Text = strTemp;
                        break;
                    case GlobalVar.PSB_PROTECTION_SET_I:
                        strTemp = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current, battery_simu_nominal_current, new_value);
                        numericUpDown_preset_current_psb_source.Text = strTemp;
                        break;
                    case GlobalVar.PSB_PROTECTION_SET_I_SINK:
                        strTemp = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current, battery_simu_nominal_current, new_value);
                        numericUpDown_preset_current_psb_sink.Text = strTemp;
                        break;
                    case GlobalVar.PSB_PROTECTION_SET_P:
                        strTemp = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Power, battery_simu_nominal_power, new_value);
                        numericUpDown_preset_power_psb_source.Text = strTemp;
                        break;
                    case GlobalVar.PSB_PROTECTION_SET_P_SINK:
                        strTemp = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Power, battery_simu_nominal_power, new_value);
                        numericUpDown_preset_power_psb_sink.Text = strTemp;
                        break;
                    default:
                        Debug.WriteLine("### " + GlobalVar.TAB_BATTERY_SIMU + " ### show_new_preset_protection(PSB) error");
                        break;
                }
            }
            catch
            {
                Debug.WriteLine("### " + GlobalVar.TAB_BATTERY_SIMU + " ### show_new_preset_protection() exception!");
            }
        }

        /// <summary>
        /// Sends REMOTE_ON and reports success as true. A null reply, an error code above 0x10 or
        /// an exception all give false.
        /// </summary>
        private bool battery_simu_set_remote_on()
        {
            try
            {
                byte[] byteReceive = null;

                byteReceive = GlobalVar.mDeviceInfo.sendMOBUSCommand(device_index, GlobalVar.REMOTE_ON);

                if (byteReceive == null || byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                {
                    Debug.WriteLine("### " + GlobalVar.TAB_BATTERY_SIMU + " ### battery_simu_set_remote_on() reply error!");
                    return false;
                }

                return true;
            }
            catch
            {
                Debug.WriteLine("### " + GlobalVar.TAB_BATTERY_SIMU + " ### battery_simu_set_remote_on() exception!");
                return false;
            }
        }

        /// <summary>
        /// Starts the simulation. Remote must be on first, and if that fails the output is not
        /// switched. After a 100 ms pause it sends DC_OUTPUT_ON, and only on an accepted reply
        /// starts the device-side simulation and marks the form as running. A false return means
        /// nothing past the failed step was done.
        /// </summary>
        private bool battery_simu_send_start_cmd_new()
        {
            try
            {
                byte[] byteCmd = new byte[GlobalVar.LEN_MODBUS_Command_Packet_Buffer];

                //to set Remote ON
                if (!battery_simu_set_remote_on())
                    return false;

                // Pause between the remote and output commands before the output-on command is
                // sent.
                Thread.Sleep(100);

                //Send on command as DC_OUTPUT_ON
                byte[] byteReceive = GlobalVar.mDeviceInfo.sendMOBUSCommand(this.device_index, GlobalVar.DC_OUTPUT_ON);

                if (byteReceive == null || byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                {
                    Debug.WriteLine("### " + GlobalVar.TAB_BATTERY_SIMU + " ### Start: DC_OUTPUT_ON CMD reply error!");
                    return false;
                }

                // The simulation is started in the device object only after the output is
                // confirmed on, so a failed output command leaves battery_simu_is_running false.
                GlobalVar.mDeviceInfo.Start_Battery_Simu(this.device_index);

                battery_simu_is_running = true;

                //to redraw the label for simulation state
                label_battery_simu_state.Focus();

                return true;
            }
            catch
            {
                Debug.WriteLine("### " + GlobalVar.TAB_BATTERY_SIMU + " ### battery_simu_send_start_cmd_new() exception!");
                return false;
            }
        }

        /// <summary>
        /// Stops the simulation on a best-effort basis. Failures of the remote-on and DC_OUTPUT_OFF
        /// replies are only logged, and the device-side simulation is stopped and the running flag
        /// cleared anyway. The method returns true unless an exception occurs.
        /// </summary>
        private bool battery_simu_send_stop_cmd_new()
        {
            try
            {
                byte[] byteCmd = new byte[GlobalVar.LEN_MODBUS_Command_Packet_Buffer];

                //to set Remote ON
                if (!battery_simu_set_remote_on())
                    Debug.WriteLine("### " + GlobalVar.TAB_BATTERY_SIMU + " ### battery_simu_send_stop_cmd_new() reply error 1!");

                // Send off command as DC_OUTPUT_OFF
                byte[] byteReceive = GlobalVar.mDeviceInfo.sendMOBUSCommand(this.device_index, GlobalVar.DC_OUTPUT_OFF);

                if (byteReceive == null || byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                    Debug.WriteLine("### " + GlobalVar.TAB_BATTERY_SIMU + " ### battery_simu_send_stop_cmd_new() reply error 2!");

                // Reached even when the output-off reply failed, so the form can show stopped
                // while the output state is unconfirmed.
                GlobalVar.mDeviceInfo.Stop_Battery_Simu(this.device_index);

                //recover the PSB Terminal
                battery_simu_is_running = false;

                //to redraw the label for simulation state
                label_battery_simu_state.Focus();

                return true;
            }
            catch
            {
                Debug.WriteLine("### " + GlobalVar.TAB_BATTERY_SIMU + " ### battery_simu_send_stop_cmd_new() exception!");
                return false;
            }
        }

        /// <summary>
        /// Mirrors the load-config-at-start checkbox into the global flag and persists it as "1" or
        /// "0" under SETUP/LOAD_WHEN_START in cmd.ini in the public documents device_info folder.
        /// </summary>
        private void checkBox_battery_simu_load_config_CheckedChanged(object sender, EventArgs e)
        {
            string en = "";

            // The global flag changes before the file write, so if the write throws, the setting
            // holds for this session but is not saved.
            GlobalVar.FENDAREX_LOAD_CONF_WHEN_START = this.checkBox_battery_simu_load_config.Checked;

            if (GlobalVar.FENDAREX_LOAD_CONF_WHEN_START)
                en = "1";
            else
                en = "0";

            try
            {
                INIHelper wr = new INIHelper(GlobalVar.USER_PUBLIC_DOC + "\\device_info\\cmd.ini");
                wr.Write("SETUP", "LOAD_WHEN_START", en);
            }
            catch
            {
                Debug.WriteLine("### " + GlobalVar.TAB_BATTERY_SIMU + " ### checkBox_battery_simu_load_config_CheckedChanged() exception!");
            }
        }

        /// <summary>
        /// Opens at most one graph window per form. The reference stays set while the window is
        /// open, and the close event handler clears it so the graph can be opened again.
        /// </summary>
        private void pictureBox_graph_Click(object sender, EventArgs e)
        {
            try
            {
                if (my_Graph_Battery_Simu != null)
                    MessageBox.Show(GlobalVar.language_graph_already_open);
                else
                {
                    my_Graph_Battery_Simu = new Graph_Battery_Simu(this.device_index, this.battery_simu_battery_type);
                    // Without this subscription my_Graph_Battery_Simu would never be cleared and
                    // every later click would report the graph as already open.
                    my_Graph_Battery_Simu.CloseEvent += new Graph_Battery_Simu.CloseEventHandler(Graph_Battery_Simu_Close_Event);
                    my_Graph_Battery_Simu.Show();
                }
            }
            catch
            {
                Debug.WriteLine("### " + GlobalVar.TAB_BATTERY_SIMU + " ### pictureBox_graph_Click() exception!");
            }
        }

        /// <summary>
        /// Clears the graph reference when the graph window reports closing, which re-enables
        /// pictureBox_graph_Click and configurationToolStripMenuItem_Click.
        /// </summary>
        private void Graph_Battery_Simu_Close_Event(object sender, CloseEventArgs e)
        {
            bool graph_close = e.graph_close;
            this.my_Graph_Battery_Simu = null;
        }

        #endregion


        #region Device Control Functions

        /// <summary>
        /// Works out the next preset value after a change in one of the five preset fields and
        /// hands it to textbox_send_command. The control's Value is compared with the number parsed
        /// from its text. Value above the text is treated as Click_Up, below as Click_Down and
        /// equal as typed entry. The step comes from the digit at the caret, and the caret position
        /// is moved when the step carries into another digit.
        /// </summary>
        private void battery_simu_numericUpDown_event_handler(int type)
        {
            try
            {
                decimal increment;
                increment = 0;
                decimal newValue;
                newValue = 0;
                string strTemp = "";

                decimal enteredValue;
                enteredValue = 0;
                decimal curValue;
                curValue = 0;
                decimal maxValue;
                maxValue = 0;
                decimal minValue;
                minValue = 0;

                // Nothing is sent when the configuration dialog closed with the type that switches
                // to demo, or when remote is off.
                if (GlobalVar.PSB_CLOSE_TYPE_CONFIG == GlobalVar.config_close_type)
                    return;

                if (!battery_simu_remote_on)
                    return;

                switch (type)
                {
                    case GlobalVar.PSB_PROTECTION_SET_U:
                        strTemp = this.numericUpDown_preset_voltage_psb.Text;
                        curValue = this.numericUpDown_preset_voltage_psb.Value;
                        maxValue = this.numericUpDown_preset_voltage_psb.Maximum;
                        minValue = this.numericUpDown_preset_voltage_psb.Minimum;
                        break;
                    case GlobalVar.PSB_PROTECTION_SET_I:
                        strTemp = this.numericUpDown_preset_current_psb_source.Text;
                        curValue = this.numericUpDown_preset_current_psb_source.Value;
                        maxValue = this.numericUpDown_preset_current_psb_source.Maximum;
                        minValue = this.numericUpDown_preset_current_psb_source.Minimum;
                        break;
                    case GlobalVar.PSB_PROTECTION_SET_I_SINK:
                        strTemp = this.numericUpDown_preset_current_psb_sink.Text;
                        curValue = this.numericUpDown_preset_current_psb_sink.Value;
                        maxValue = this.numericUpDown_preset_current_psb_sink.Maximum;
                        minValue = this.numericUpDown_preset_current_psb_sink.Minimum;
                        break;
                    case GlobalVar.PSB_PROTECTION_SET_P:
                        strTemp = this.numericUpDown_preset_power_psb_source.Text;
                        curValue = this.numericUpDown_preset_power_psb_source.Value;
                        maxValue = this.numericUpDown_preset_power_psb_source.Maximum;
                        minValue = this.numericUpDown_preset_power_psb_source.Minimum;
                        break;
                    case GlobalVar.PSB_PROTECTION_SET_P_SINK:
                        strTemp = this.numericUpDown_preset_power_psb_sink.Text;
                        curValue = this.numericUpDown_preset_power_psb_sink.Value;
                        maxValue = this.numericUpDown_preset_power_psb_sink.Maximum;
                        minValue = this.numericUpDown_preset_power_psb_sink.Minimum;
                        break;
                    default:
                        Debug.WriteLine("### " + GlobalVar.TAB_BATTERY_SIMU + " ### battery_simu_numericUpDown_event_handler() type error psb");
                        break;
                }

                // If the text held the wrong separator it was typed, not stepped, so the event
                // type is forced to Enter_text further down regardless of how Value compares.
                bool wrongStatus = strTemp.Contains(wrong_dot_local);
                strTemp = strTemp.Replace(wrong_dot_local, right_dot_local);

                // Throws on unparseable text; the catch only logs, so the field keeps its text and
                // nothing is sent.
                enteredValue = Convert.ToDecimal(strTemp);

                if (!battery_simu_remote_on)
                {
                    switch (type)
                    {
                        case GlobalVar.PSB_PROTECTION_SET_U:
                            this.numericUpDown_preset_voltage_psb.Value = enteredValue;
                            break;
                        case GlobalVar.PSB_PROTECTION_SET_I:
                            this.numericUpDown_preset_current_psb_source.Value = enteredValue;
                            break;
                        case GlobalVar.PSB_PROTECTION_SET_I_SINK:
                            this.numericUpDown_preset_current_psb_sink.Value = enteredValue;
                            break;
                        case GlobalVar.PSB_PROTECTION_SET_P:
                            this.numericUpDown_preset_power_psb_source.Value = enteredValue;
                            break;
                        case GlobalVar.PSB_PROTECTION_SET_P_SINK:
                            this.numericUpDown_preset_power_psb_sink.Value = enteredValue;
                            break;
                        default:
                            Debug.WriteLine("### " + GlobalVar.TAB_BATTERY_SIMU + " ### battery_simu_numericUpDown_event_handler() type error 2 psb");
                            break;
                    }

                    return;
                }

                // Example: text "12.00" with Value 12.10 gives Click_Up, text "12.00" with Value
                // 11.90 gives Click_Down, and equal values mean the user typed the number.
                if (curValue > enteredValue)
                {
                    this.battery_simu_numeric_event_type = GlobalVar.Up_Down_Event_Type.Click_Up;
                }
                else if (curValue < enteredValue)
                {
                    this.battery_simu_numeric_event_type = GlobalVar.Up_Down_Event_Type.Click_Down;
                }
                else if (curValue == enteredValue)
                {
                    this.battery_simu_numeric_event_type = GlobalVar.Up_Down_Event_Type.Enter_text;
                }

                if (wrongStatus)
                {
                    this.battery_simu_numeric_event_type = GlobalVar.Up_Down_Event_Type.Enter_text;
                }

                if (this.battery_simu_numeric_event_type == GlobalVar.Up_Down_Event_Type.Click_Up)
                {
                    // Step size depends on which digit the caret sits at in the normalised text.
                    // If it returns 0.1 for "12.00", newValue becomes 12.10, capped at the
                    // control's Maximum.
                    increment = GlobalVar.numeric_get_up_down_increment(strTemp, this.battery_simu_numeric_caret_position);

                    newValue = enteredValue + increment;

                    if (newValue > maxValue)
                        newValue = maxValue;

                    // Stored in the shared field that textbox_send_command reads, so this must be
                    // set before that call.
                    this.battery_simu_numeric_next_value = newValue;

                    // When the increment adds a digit, for example 9.9 becoming 10.0, the caret
                    // moves right to stay on the same decimal place. It moves by 2 from position 0
                    // and by 1 otherwise.
                    bool up_ok = GlobalVar.numeric_up_down_digit_increase(enteredValue, newValue);

                    if (up_ok)
                    {
                        if (this.battery_simu_numeric_caret_position == 0)
                            this.battery_simu_numeric_caret_position += 2;
                        else
                            this.battery_simu_numeric_caret_position++;
                    }

                }
                else if (GlobalVar.Up_Down_Event_Type.Click_Down == this.battery_simu_numeric_event_type)
                {
                    increment = GlobalVar.numeric_get_up_down_increment(strTemp, this.battery_simu_numeric_caret_position);

                    // Mirror of the up case, clamped at the control's Minimum. With a 0.1 step,
                    // 0.05 would give -0.05 and is held at the minimum.
                    newValue = enteredValue - increment;

                    if (newValue < minValue)
                        newValue = minValue;

                    this.battery_simu_numeric_next_value = newValue;

                    // The caret is only moved back when it is not already at 0 and the decrease
                    // drops a digit, for example 10.0 becoming 9.9.
                    if (this.battery_simu_numeric_caret_position > 0)
                    {
                        bool down_ok = GlobalVar.numeric_up_down_digit_decrease(enteredValue, newValue);

                        //To move caret back
                        if (down_ok)
                            this.battery_simu_numeric_caret_position--;
                    }

                }
                else if (GlobalVar.Up_Down_Event_Type.Enter_text == this.battery_simu_numeric_event_type)
                {
                    // Typed values go to the device as entered; limit checking is done in
                    // textbox_send_command.
                    this.battery_simu_numeric_next_value = enteredValue;
                }

                textbox_send_command(type, true);
            }
            catch
            {
                Debug.WriteLine("### " + GlobalVar.TAB_BATTERY_SIMU + " ### battery_simu_numericUpDown_event_handler() exception!");
            }
        }

        /// <summary>
        /// Redraws actual values and all preset fields, even while remote is on.
        /// </summary>
        private void battery_simu_refresh_value_text_without_checking_remote()
        {
            battery_simu_refresh_actual_value_text();

            battery_simu_refresh_preset_value_text();
        }

        /// <summary>
        /// Actual values are redrawn every time, but preset fields only while remote is off. With
        /// remote on they change only through the edit path, so a poll does not overwrite a value
        /// the user is working on.
        /// </summary>
        private void battery_simu_refresh_value_text()
        {
            battery_simu_refresh_actual_value_text();

            if (!battery_simu_remote_on)
                battery_simu_refresh_preset_value_text();
        }

        /// <summary>
        /// Fills the actual voltage, current and power labels from cached device data. When
        /// battery_simu_user_current_enable is set, the current label shows
        /// battery_simu_user_current instead, formatted against the nominal current.
        /// </summary>
        private void battery_simu_refresh_actual_value_text()
        {
            try
            {
                this.labActualVoltage_psb.Text = GlobalVar.get_actual_voltage_string(device_index);
                this.labActualCurrent_psb.Text = GlobalVar.get_actual_current_psb_string(device_index);
                this.labActualPower_psb.Text = GlobalVar.get_actual_power_psb_string(device_index);

                if (this.battery_simu_user_current_enable)
                    this.labActualCurrent_psb.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current,
                                                    battery_simu_nominal_current, battery_simu_user_current);
            }
            catch
            {
                Debug.WriteLine("### " + GlobalVar.TAB_BATTERY_SIMU + " ### battery_simu_refresh_actual_value_text() exception!");
            }
        }

        /// <summary>
        /// Copies all five stored presets for device_index into the preset fields as formatted
        /// text.
        /// </summary>
        private void battery_simu_refresh_preset_value_text()
        {
            try
            {
                this.numericUpDown_preset_voltage_psb.Text = GlobalVar.get_preset_voltage_string(device_index);
                this.numericUpDown_preset_current_psb_source.Text = GlobalVar.get_preset_current_string(device_index);
                this.numericUpDown_preset_current_psb_sink.Text = GlobalVar.get_preset_current_psb_sink_string(device_index);
                this.numericUpDown_preset_power_psb_source.Text = GlobalVar.get_preset_power_string(device_index);
                this.numericUpDown_preset_power_psb_sink.Text = GlobalVar.get_preset_power_psb_sink_string(device_index);
            }
            catch
            {
                Debug.WriteLine("### " + GlobalVar.TAB_BATTERY_SIMU + " ### battery_simu_refresh_preset_value_text() exception!");
            }
        }

        /// <summary>
        /// ValueChanged handler for the voltage preset. It returns at once while the simulation
        /// runs. Like the other four handlers, it uses battery_simu_numeric_value_change_busy to
        /// ignore the ValueChanged events its own text updates raise. It saves the caret from the
        /// inner edit box, runs the shared handler and restores the caret, and it resets the busy
        /// flag in the catch so one failure does not block later edits.
        /// </summary>
        private void numericUpDown_preset_voltage_psb_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (battery_simu_is_running)
                    return;

                if (this.battery_simu_numeric_value_change_busy)
                    return;

                battery_simu_numeric_value_change_busy = true;

                NumericUpDown numDown = ((NumericUpDown)sender);
                TextBoxBase tb;
                // Controls[1] of a NumericUpDown is its text edit part, whose SelectionStart gives
                // the caret the step size is based on.
                tb = (TextBoxBase)numDown.Controls[1];

                this.battery_simu_numeric_caret_position = tb.SelectionStart;

                battery_simu_numericUpDown_event_handler(GlobalVar.PSB_PROTECTION_SET_U);

                // Puts the caret back at the position the shared handler may have moved, after the
                // field text has been rewritten.
                numDown.Select(this.battery_simu_numeric_caret_position, 0);

                this.battery_simu_numeric_value_change_busy = false;
            }
            catch
            {
                Debug.WriteLine("### " + GlobalVar.TAB_BATTERY_SIMU + " ### numericUpDown_preset_voltage_psb_ValueChanged() exception!");

                this.battery_simu_numeric_value_change_busy = false;
            }
        }

        /// <summary>
        /// Sink-current counterpart of the voltage handler, with the same busy flag and caret
        /// handling but without the running check.
        /// </summary>
        private void numericUpDown_preset_current_psb_sink_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (battery_simu_numeric_value_change_busy)
                    return;

                battery_simu_numeric_value_change_busy = true;

                NumericUpDown numDown = ((NumericUpDown)sender);
                TextBoxBase tb;
                tb = (TextBoxBase)numDown.Controls[1];

                this.battery_simu_numeric_caret_position = tb.SelectionStart;

                battery_simu_numericUpDown_event_handler(GlobalVar.PSB_PROTECTION_SET_I_SINK);

                numDown.Select(this.battery_simu_numeric_caret_position, 0);

                this.battery_simu_numeric_value_change_busy = false;
            }
            catch
            {
                Debug.WriteLine("### " + GlobalVar.TAB_BATTERY_SIMU + " ### numericUpDown_preset_current_psb_sink_ValueChanged() exception!");

                this.battery_simu_numeric_value_change_busy = false;
            }
        }

        /// <summary>
        /// Source-current counterpart of the voltage handler, with the same busy flag and caret
        /// handling but without the running check.
        /// </summary>
        private void numericUpDown_preset_current_psb_source_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (battery_simu_numeric_value_change_busy)
                    return;

                battery_simu_numeric_value_change_busy = true;

                NumericUpDown numDown = ((NumericUpDown)sender);
                TextBoxBase tb;
                tb = (TextBoxBase)numDown.Controls[1];

                this.battery_simu_numeric_caret_position = tb.SelectionStart;

                battery_simu_numericUpDown_event_handler(GlobalVar.PSB_PROTECTION_SET_I);

                numDown.Select(this.battery_simu_numeric_caret_position, 0);

                this.battery_simu_numeric_value_change_busy = false;
            }
            catch
            {
                Debug.WriteLine("### " + GlobalVar.TAB_BATTERY_SIMU + " ### numericUpDown_preset_current_psb_source_ValueChanged() exception!");

                this.battery_simu_numeric_value_change_busy = false;
            }
        }

        /// <summary>
        /// Sink-power counterpart of the voltage handler, with the same busy flag and caret
        /// handling but without the running check.
        /// </summary>
        private void numericUpDown_preset_power_psb_sink_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (battery_simu_numeric_value_change_busy)
                    return;

                battery_simu_numeric_value_change_busy = true;

                NumericUpDown numDown = ((NumericUpDown)sender);
                TextBoxBase tb;
                tb = (TextBoxBase)numDown.Controls[1];

                this.battery_simu_numeric_caret_position = tb.SelectionStart;

                battery_simu_numericUpDown_event_handler(GlobalVar.PSB_PROTECTION_SET_P_SINK);

                numDown.Select(this.battery_simu_numeric_caret_position, 0);

                this.battery_simu_numeric_value_change_busy = false;
            }
            catch
            {
                Debug.WriteLine("### " + GlobalVar.TAB_BATTERY_SIMU + " ### numericUpDown_preset_power_psb_sink_ValueChanged() exception!");

                this.battery_simu_numeric_value_change_busy = false;
            }
        }

        /// <summary>
        /// Source-power counterpart of the voltage handler, with the same busy flag and caret
        /// handling but without the running check.
        /// </summary>
        private void numericUpDown_preset_power_psb_source_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (battery_simu_numeric_value_change_busy)
                    return;

                battery_simu_numeric_value_change_busy = true;

                NumericUpDown numDown = ((NumericUpDown)sender);
                TextBoxBase tb;
                tb = (TextBoxBase)numDown.Controls[1];

                this.battery_simu_numeric_caret_position = tb.SelectionStart;

                battery_simu_numericUpDown_event_handler(GlobalVar.PSB_PROTECTION_SET_P);

                numDown.Select(this.battery_simu_numeric_caret_position, 0);

                this.battery_simu_numeric_value_change_busy = false;
            }
            catch
            {
                Debug.WriteLine("### " + GlobalVar.TAB_BATTERY_SIMU + " ### numericUpDown_preset_power_psb_source_ValueChanged() exception!");

                this.battery_simu_numeric_value_change_busy = false;
            }
        }

        /// <summary>
        /// Sets whether each preset field is editable and how it looks. All fields are editable
        /// only with remote on, and voltage is also locked while the simulation runs. Read-only
        /// fields keep coloured backgrounds with white text. Editable fields turn white with black
        /// text, except the voltage field, which keeps its coloured look while running.
        /// </summary>
        private void battery_simu_set_input_mode_by_remote_and_status()
        {
            try
            {
                bool editable_sink_source = this.battery_simu_remote_on;
                bool editable_vol = this.battery_simu_remote_on;

                // Voltage is the one preset locked during a run, matching the early return in its
                // ValueChanged handler.
                if (this.battery_simu_is_running)	//Only work when system is Stop
                    editable_vol = false;

                Color back_color_vol = Color.FromArgb(0, 77, 163);
                Color back_color_curr = Color.FromArgb(197, 0, 0);
                Color back_color_power = Color.FromArgb(0, 190, 66);		//Battery Power
                Color fore_color_blue = Color.White;
                Color fore_color_org = Color.White;

                if (this.battery_simu_remote_on)
                {
                    back_color_vol = Color.White;
                    back_color_curr = Color.White;
                    back_color_power = Color.White;
                    fore_color_blue = Color.Black;
                    fore_color_org = Color.Black;

                    if (this.battery_simu_is_running)
                    {
                        back_color_vol = Color.FromArgb(0, 77, 163);
                        fore_color_org = Color.White;
                    }
                }

                this.numericUpDown_preset_voltage_psb.ReadOnly = !editable_vol;
                this.numericUpDown_preset_current_psb_source.ReadOnly = !editable_sink_source;
                this.numericUpDown_preset_current_psb_sink.ReadOnly = !editable_sink_source;
                this.numericUpDown_preset_power_psb_source.ReadOnly = !editable_sink_source;
                this.numericUpDown_preset_power_psb_sink.ReadOnly = !editable_sink_source;

                // Controls[0] is the up-down button part, so hiding it removes the arrows from
                // fields that are not editable.
                this.numericUpDown_preset_voltage_psb.Controls[0].Visible = editable_vol;
                this.numericUpDown_preset_voltage_psb.Visible = false; //need this to refresh the color of up-down button
                this.numericUpDown_preset_voltage_psb.Visible = true;

                this.numericUpDown_preset_current_psb_source.Controls[0].Visible = editable_sink_source;
                this.numericUpDown_preset_current_psb_source.Visible = false; //need this to refresh the color of up-down button
                this.numericUpDown_preset_current_psb_source.Visible = true;

                this.numericUpDown_preset_current_psb_sink.Controls[0].Visible = editable_sink_source;
                this.numericUpDown_preset_current_psb_sink.Visible = false; //need this to refresh the color of up-down button
                this.numericUpDown_preset_current_psb_sink.Visible = true;

                this.numericUpDown_preset_power_psb_source.Controls[0].Visible = editable_sink_source;
                this.numericUpDown_preset_power_psb_source.Visible = false; //need this to refresh the color of up-down button
                this.numericUpDown_preset_power_psb_source.Visible = true;

                this.numericUpDown_preset_power_psb_sink.Controls[0].Visible = editable_sink_source;
                this.numericUpDown_preset_power_psb_sink.Visible = false; //need this to refresh the color of up-down button
                this.numericUpDown_preset_power_psb_sink.Visible = true;

                // Colours are applied after ReadOnly and the visibility toggle so the final look
                // reflects the current remote and running state.
                this.numericUpDown_preset_voltage_psb.BackColor = back_color_vol;
                this.numericUpDown_preset_current_psb_source.BackColor = back_color_curr;
                this.numericUpDown_preset_current_psb_sink.BackColor = back_color_curr;
                this.numericUpDown_preset_power_psb_source.BackColor = back_color_power;
                this.numericUpDown_preset_power_psb_sink.BackColor = back_color_power;

                this.numericUpDown_preset_voltage_psb.ForeColor = fore_color_org;	//need this since disable will use orignal forecolor
                this.numericUpDown_preset_current_psb_source.ForeColor = fore_color_blue;
                this.numericUpDown_preset_current_psb_sink.ForeColor = fore_color_blue;
                this.numericUpDown_preset_power_psb_source.ForeColor = fore_color_blue;
                this.numericUpDown_preset_power_psb_sink.ForeColor = fore_color_blue;
            }
            catch
            {
                Debug.WriteLine("### " + GlobalVar.TAB_BATTERY_SIMU + " ### battery_simu_set_input_mode_by_remote_and_status() exception!");
            }
        }

        /// <summary>
        /// Locks the remote button, config controls, the simulation tab page and the menu while the
        /// simulation runs, and unlocks them when it stops. On stop it also resets the state label
        /// text to stopped.
        /// </summary>
        private void battery_simu_enable_ui_items_by_running_and_remote_status()
        {
            try
            {
                if (battery_simu_is_running)
                {
                    this.button_remote.Enabled = false;
                    this.checkBox_battery_simu_load_config.Enabled = false;
                    this.button_battery_simu_save_config.Enabled = false;
                    this.button_battery_simu_load_config.Enabled = false;
                    this.tabControl_battery_simu.TabPages[tabPage_name_battery_simu].Enabled = false;
                    this.menuStrip_battery.Enabled = false;
                }
                else
                {
                    this.button_remote.Enabled = true;
                    this.checkBox_battery_simu_load_config.Enabled = true;
                    this.button_battery_simu_save_config.Enabled = true;
                    this.button_battery_simu_load_config.Enabled = true;
                    this.tabControl_battery_simu.TabPages[tabPage_name_battery_simu].Enabled = true;
                    label_battery_simu_state.Text = GlobalVar.language_bs_simulation_state + ": " +
                                                    GlobalVar.language_fg_stopped;
                    this.menuStrip_battery.Enabled = true;

                }
            }
            catch
            {
                Debug.WriteLine("### " + GlobalVar.TAB_BATTERY_SIMU + " ### battery_simu_enable_ui_items_by_running_and_remote_status() exception!");
            }
        }

        #endregion


        #region Config Dialog

        /// <summary>
        /// Closes the form through the normal Close path, so the form's closing handlers run.
        /// </summary>
        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Opens the help PDF from the public documents device_info folder with its associated
        /// program. A missing file is only logged, and errors while starting the process are
        /// swallowed.
        /// </summary>
        private void helpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                string help_file = GlobalVar.USER_PUBLIC_DOC + "\\device_info\\battery_simulator_help.pdf";

                if (File.Exists(help_file))
                    Process.Start(help_file);
                else
                    Debug.WriteLine("### " + GlobalVar.TAB_BATTERY_SIMU + " ### Help file does not exist!");
            }
            catch
            {
                Debug.WriteLine("### " + GlobalVar.TAB_BATTERY_SIMU + " ### helpToolStripMenuItem_Click() exception!");
            }
        }

        /// <summary>
        /// Shows the About dialog modally; the result is not used.
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            About mAbout = new About();
            DialogResult result = mAbout.ShowDialog();
        }

        /// <summary>
        /// Opens the configuration dialog. It is refused while a graph window is open, and the
        /// polling timer is paused and the device closed if the timer was running. A newly created
        /// dialog is followed by a reconnect and a full refresh of device parameters, formats,
        /// language strings and UI state. If the reopen fails, it returns early with only the
        /// headers refreshed. Reopening an existing dialog shows it without any reconnect or
        /// refresh.
        /// </summary>
        private void configurationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Timer state is captured first; the device is only closed when the timer was
                // running, but the timer is re-enabled on every path after a new dialog closes.
                bool tempEn = timer1.Enabled;
                // Saved so a change of temperature unit made in the dialog can trigger a
                // conversion afterwards.
                bool temp_unit = GlobalVar.temperature_unit_degree_c;

                if (my_Graph_Battery_Simu != null)
                {
                    MessageBox.Show(GlobalVar.language_main_close_others);
                    return;
                }

                if (tempEn)
                {
                    timer1.Enabled = false;
                    GlobalVar.mDeviceInfo.closeDevice(this.device_index);
                }

                if (mConfiguration != null)
                {
                    mConfiguration.ShowDialog();
                }
                else //mConfiguration == null
                {
                    // The start button's enabled state is saved because the refresh calls below
                    // may change it, and it is restored at the end.
                    bool button_battery_simu_start_en = this.pictureBox_battery_simu_start.Enabled;

                    mConfiguration = new Configuration(false);
                    mConfiguration.FormClosed += new FormClosedEventHandler(mConfiguration_FormClosed);
                    mConfiguration.ShowDialog();

                    // When the dialog closed with the demo type, the reconnect is skipped but the
                    // general refresh below still runs.
                    if (GlobalVar.PSB_CLOSE_TYPE_CONFIG == GlobalVar.config_close_type)
                    {
                        Debug.WriteLine("### " + GlobalVar.TAB_BATTERY_SIMU + " ### User config: BS should init with Demo");
                    }
                    else
                    {
                        Debug.WriteLine("### " + GlobalVar.TAB_BATTERY_SIMU + " ### User config: Connect_OK or Cancal");
                        //
                        //When configuration Close, reconnect device, refresh data
                        //
                        if (!GlobalVar.mDeviceInfo.openDevice(device_index))
                        {
                            GlobalVar.mDeviceInfo.closeDevice(device_index);
                            Debug.WriteLine("### " + GlobalVar.TAB_BATTERY_SIMU + " ### Can not open device!");

                            mConfiguration = null;

                            if (!GlobalVar.device_connect_ok)
                            {
                                labDevice.Text = GlobalVar.get_header_device_info(device_index);
                                labSpec.Text = GlobalVar.get_header_device_spec(device_index);
                            }
                            timer1.Enabled = true;
                            return;
                        }
                        else
                        {
                            // After a successful reopen the device is marked as shown and its
                            // status and presets are read, so the refreshes below work on fresh
                            // data.
                            GlobalVar.mDeviceInfo.setIsShow(device_index, true);

                            this.tabControl_battery_simu.Enabled = true;

                            GlobalVar.mDeviceInfo.read_all_device_status(device_index);
                            GlobalVar.mDeviceInfo.read_device_status_preset_actual(device_index);
                        }
                    }

                    // The refreshes run in this order: parameters from the device, temperature
                    // conversion and decimal format, language strings, then UI, settings and
                    // terminal state built from those.
                    battery_simu_refresh_device_general_parameters();

                    this.timer1.Enabled = true;

                    // Clearing the reference means the next menu click creates a fresh dialog and
                    // goes through the reconnect path again.
                    mConfiguration = null;

                    if (temp_unit != GlobalVar.temperature_unit_degree_c)
                        battery_simu_temperature_conversion();

                    battery_simu_reset_decimal_format();

                    battery_simu_update_strings_for_language_change();

                    battery_simu_refresh_ui_display();

                    battery_simu_refresh_device_setting();
                    battery_simu_refresh_terminal_ui_by_status();

                    // Log button text is rebuilt from the logging timer because the language
                    // refresh may have replaced it.
                    if (timer_logging.Enabled)
                        button_start_log.Text = GlobalVar.language_log_stop;
                    else
                        button_start_log.Text = GlobalVar.language_log_start;

                    this.pictureBox_battery_simu_start.Enabled = button_battery_simu_start_en;
                }

                // The window title is reset on every path that gets this far, including reopening
                // an existing dialog.
                this.Text = "DRASANEX Battery Simulator - V2.02";
            }
            catch
            {
                Debug.WriteLine("### " + GlobalVar.TAB_BATTERY_SIMU + " ### configurationToolStripMenuItem_Click() exception!");
            }
        }

        #endregion
    }
}
