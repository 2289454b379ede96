/*
 * Keeps the battery-simulator form in step with one device, through settings loaded from an INI
 * file and a WinForms timer that polls the device. Settings are parsed into form fields, shown in
 * the controls by battery_simu_refresh_ui_display and pushed to the device by
 * battery_simu_refresh_device_setting. Each timer1 tick reads cached device status through
 * GlobalVar.mDeviceInfo. While a simulation runs, the tick also checks the library's SOC, voltage,
 * temperature and the current against alarm bits, cutoffs and limits, and stops on the first
 * breach. It then refreshes running and remote state and redraws only the UI parts whose value
 * differs from the matching *_previous field, which the tick updates last. Full redraws go through
 * battery_simu_refresh_terminal_ui_by_status, which runs on the first tick, on disconnect and when
 * remote access is found held elsewhere.
 */
using System;
using System.Windows.Forms;

namespace Battery_Simulator
{
    public partial class Battery_Simulator : Form
    {
        /// <summary>
        /// Returns false if any value fails to parse, if validation rejects the battery values, or
        /// if anything else throws. Otherwise it returns true after reading both the battery
        /// section and the logging section.
        /// </summary>
        private bool battery_simu_read_setting_from_config_file(string file_path_name)
        {
            /***************** Battery Simulator Setting ********************/
            string temp_string = "";
            // Holds only the result of battery_simu_check_config_input; every other exit returns a
            // literal.
            bool return_ok = true;

            try
            {
                // A new reader replaces iniReader_config on every call, so later reads elsewhere
                // use the file given here.
                iniReader_config = new INIHelper(file_path_name);

                //--- Battery Simu ---

                temp_string = iniReader_config.Read(GlobalVar.FG_INI_BATTERY_SIMU_SEC, GlobalVar.FG_INI_BATTERY_SIMU_KEY_CELL_TYPE);
                // An empty cell-type value skips the whole battery section, and those fields keep
                // their current values. The logging keys are still read.
                if ("" != temp_string)
                {
                    // int.Parse and float.Parse use the current culture and throw on empty or
                    // malformed text. The catch below then returns false, but fields assigned
                    // before the failing key stay changed. For example, a bad capacity value
                    // leaves the type, series, parallel, unit and SOC already overwritten.
                    battery_simu_battery_type = int.Parse(temp_string);

                    temp_string = iniReader_config.Read(GlobalVar.FG_INI_BATTERY_SIMU_SEC, GlobalVar.FG_INI_BATTERY_SIMU_KEY_SERIES);
                    battery_simu_series_number = int.Parse(temp_string);

                    temp_string = iniReader_config.Read(GlobalVar.FG_INI_BATTERY_SIMU_SEC, GlobalVar.FG_INI_BATTERY_SIMU_KEY_PARALLEL);
                    battery_simu_parallel_number = int.Parse(temp_string);

                    // Only the exact text "1" selects degrees C; any other value, including an
                    // empty one, selects the other unit. The reset runs right after, so it sees
                    // the new flag.
                    GlobalVar.temperature_unit_degree_c = iniReader_config.Read(GlobalVar.FG_INI_BATTERY_SIMU_SEC, GlobalVar.FG_INI_BATTERY_SIMU_KEY_TEMP_UNIT).Equals("1");
                    GlobalVar.battery_simu_temperature_unit_reset();

                    temp_string = iniReader_config.Read(GlobalVar.FG_INI_BATTERY_SIMU_SEC, GlobalVar.FG_INI_BATTERY_SIMU_KEY_SOC);
                    battery_simu_soc = float.Parse(temp_string);

                    temp_string = iniReader_config.Read(GlobalVar.FG_INI_BATTERY_SIMU_SEC, GlobalVar.FG_INI_BATTERY_SIMU_KEY_CAPACITY);
                    battery_simu_capacity = float.Parse(temp_string);

                    temp_string = iniReader_config.Read(GlobalVar.FG_INI_BATTERY_SIMU_SEC, GlobalVar.FG_INI_BATTERY_SIMU_KEY_INIT_TEMP);
                    battery_simu_initial_temp = float.Parse(temp_string);

                    // Like all the enable flags here, this is true only for "1".
                    battery_simu_internal_resistance_enable = iniReader_config.Read(GlobalVar.FG_INI_BATTERY_SIMU_SEC, GlobalVar.FG_INI_BATTERY_SIMU_KEY_INTERNAL_RESIS_EN).Equals("1");

                    temp_string = iniReader_config.Read(GlobalVar.FG_INI_BATTERY_SIMU_SEC, GlobalVar.FG_INI_BATTERY_SIMU_KEY_INTERNAL_RESIS);
                    battery_simu_internal_resistance = float.Parse(temp_string);

                    temp_string = iniReader_config.Read(GlobalVar.FG_INI_BATTERY_SIMU_SEC, GlobalVar.FG_INI_BATTERY_SIMU_KEY_AMBI_TEMP);
                    battery_simu_ambient_temp = float.Parse(temp_string);

                    battery_simu_cutoff_current_enable = iniReader_config.Read(GlobalVar.FG_INI_BATTERY_SIMU_SEC, GlobalVar.FG_INI_BATTERY_SIMU_KEY_CUTOFF_CURRENT_EN).Equals("1");
                    battery_simu_cutoff_lower_enable = iniReader_config.Read(GlobalVar.FG_INI_BATTERY_SIMU_SEC, GlobalVar.FG_INI_BATTERY_SIMU_KEY_CUTOFF_LOWER_EN).Equals("1");
                    battery_simu_cutoff_upper_enable = iniReader_config.Read(GlobalVar.FG_INI_BATTERY_SIMU_SEC, GlobalVar.FG_INI_BATTERY_SIMU_KEY_CUTOFF_UPPER_EN).Equals("1");

                    temp_string = iniReader_config.Read(GlobalVar.FG_INI_BATTERY_SIMU_SEC, GlobalVar.FG_INI_BATTERY_SIMU_KEY_CUTOFF_CURRENT);
                    battery_simu_cutoff_current = float.Parse(temp_string);

                    temp_string = iniReader_config.Read(GlobalVar.FG_INI_BATTERY_SIMU_SEC, GlobalVar.FG_INI_BATTERY_SIMU_KEY_CUTOFF_LOWER);
                    battery_simu_cutoff_lower = float.Parse(temp_string);

                    temp_string = iniReader_config.Read(GlobalVar.FG_INI_BATTERY_SIMU_SEC, GlobalVar.FG_INI_BATTERY_SIMU_KEY_CUTOFF_UPPER);
                    battery_simu_cutoff_upper = float.Parse(temp_string);

                    // Validation runs after every battery field is assigned. A rejection returns
                    // false before the logging keys are read, so the logging fields keep their old
                    // values while the battery fields hold the new, rejected ones.
                    return_ok = battery_simu_check_config_input();
                    if (!return_ok)
                        return false;
                }

                //--- Logging ---

                logging_file_name = iniReader_config.Read(GlobalVar.LOG_INI_SEC, GlobalVar.LOG_INI_KEY_PATH);

                string logging_interval_ms_string = iniReader_config.Read(GlobalVar.LOG_INI_SEC, GlobalVar.LOG_INI_KEY_INTERVAL);
                // When parsing fails, TryParse sets logging_interval to 0. Only a debug line
                // records it, and 0 is still passed on below.
                if (!int.TryParse(logging_interval_ms_string, out logging_interval))
                    System.Diagnostics.Debug.WriteLine("### Bat Simu ### Read log_interval error!");
                set_hour_min_sec_ms(logging_interval);

                // A single flag drives two check boxes in battery_simu_refresh_ui_display, where
                // the attach box is its inverse.
                logging_file_overwrite = iniReader_config.Read(GlobalVar.LOG_INI_SEC, GlobalVar.LOG_INI_KEY_OVERWRITE).Equals("1");

                logging_stop_on_error = iniReader_config.Read(GlobalVar.LOG_INI_SEC, GlobalVar.LOG_INI_KEY_STOP_LOG_ON_ERR).Equals("1");

                return true;
            }
            catch
            {
                // Any exception, from a parse or from the reader, ends up here as a false result.
                System.Diagnostics.Debug.WriteLine("### Bat Simu #### battery_simu_read_setting_from_config_file() exception!");
                return false;
            }
        }

        /// <summary>
        /// Copies the form fields into the controls inside one try. The first control that throws
        /// leaves every later control showing its old value.
        /// </summary>
        private void battery_simu_refresh_ui_display()
        {
            string str = "";

            try
            {
                // The cell type is 1-based and the combo index is 0-based, so type 1 selects index
                // 0. A value that maps outside the item range throws and ends the refresh early.
                comboBox_battery_simu_type.SelectedIndex = battery_simu_battery_type - 1;

                textBox_battery_simu_series.Text = battery_simu_series_number.ToString();

                textBox_battery_simu_parallels.Text = battery_simu_parallel_number.ToString();

                // SOC
                str = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Temperature, 0, battery_simu_soc);
                textBox_battery_simu_initial_soc.Text = str;

                // The bar value is the percent times 100, rounded; 42.37 gives 4237. A value
                // outside the bar's Minimum..Maximum throws ArgumentOutOfRangeException, which
                // skips the rest of the refresh.
                double percent_this = Math.Round(battery_simu_soc * 100);
                progressBar_battery_simu_current_soc.Value = (int)percent_this;
                label_battery_simu_current_soc_percent_number.Text = GlobalVar.language_bs_battery_soc + ": " + str + " %";

                // Capacity
                str = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Resistance_Battery, 0, battery_simu_capacity);
                textBox_battery_simu_initial_capacity.Text = str;

                // Temperature
                str = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Temperature, 0, battery_simu_initial_temp);
                textBox_battery_simu_initial_temp.Text = str;

                // Until a run reports a temperature from the library, the library temperature
                // label shows the initial temperature.
                label_battery_simu_dll_temperature_value.Text = str;

                // Internal Resistance
                checkBox_battery_simu_internal_resistance.Checked = battery_simu_internal_resistance_enable;

                str = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Resistance_Battery, 0, battery_simu_internal_resistance);
                textBox_battery_simu_internal_resistance.Text = str;
                label_battery_simu_dll_internal_resistance_value.Text = str; 

                // Ambient Temperature
                str = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Temperature, 0, battery_simu_ambient_temp);
                textBox_battery_simu_ambient_temp.Text = str;

                // Cutoff
                checkBox_battery_simu_cutoff_current.Checked = battery_simu_cutoff_current_enable;
                checkBox_battery_simu_cutoff_lower.Checked = battery_simu_cutoff_lower_enable;
                checkBox_battery_simu_cutoff_upper.Checked = battery_simu_cutoff_upper_enable;

                // Current
                str = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current, battery_simu_nominal_current, battery_simu_cutoff_current);
                textBox_battery_simu_cutoff_current.Text = str;

                // Lower
                str = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Voltage, battery_simu_nominal_voltage, battery_simu_cutoff_lower);
                textBox_battery_simu_cutoff_lower.Text = str;

                // Upper
                str = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Voltage, battery_simu_nominal_voltage, battery_simu_cutoff_upper);
                textBox_battery_simu_cutoff_upper.Text = str;

                // Logging
                label_log_file_name.Text = logging_file_name;

                // NumericUpDown.Value throws when the value is outside the control's
                // Minimum..Maximum, which also ends the refresh early.
                numericUpDown_hour.Value = logging_interval_hour;
                numericUpDown_min.Value = logging_interval_min;
                numericUpDown_sec.Value = logging_interval_sec;
                numericUpDown_ms.Value = logging_interval_ms;

                checkBox_stop_log_on_error.Checked = logging_stop_on_error;
                
                checkBox_log_overW.Checked = logging_file_overwrite;
                // The two boxes always show opposite states of the one overwrite flag.
                checkBox_log_attach.Checked = !logging_file_overwrite;

                //--- Update Logging Button Text ---
                update_logging_button_and_status();

                // All three unit labels take the same global string, so they follow the unit flag
                // read from the config.
                label_battery_simu_initial_temp_unit.Text = GlobalVar.temperature_unit_string;
                label_battery_simu_dll_temperature_unit.Text = GlobalVar.temperature_unit_string;
                label_battery_simu_ambient_temp_unit.Text = GlobalVar.temperature_unit_string;

                //--- Top Header ---
                labDevice.Text = GlobalVar.get_header_device_info(device_index);
                labSpec.Text = GlobalVar.get_header_device_spec(device_index);
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu #### battery_simu_refresh_ui_display() exception!");
            }
        }

        /// <summary>
        /// Pushes the form fields to the device entry at device_index. A throw skips every later
        /// setter, including both temperature helpers.
        /// </summary>
        private void battery_simu_refresh_device_setting()
        {
            try
            {
                GlobalVar.mDeviceInfo.setBatterySimuCellType(device_index, battery_simu_battery_type);
                GlobalVar.mDeviceInfo.setBatterySimuSeriesNum(device_index, battery_simu_series_number);
                GlobalVar.mDeviceInfo.setBatterySimuParallelNum(device_index, battery_simu_parallel_number);

                // Converts percent to a fraction, so 80 becomes 0.8. timer1_Tick multiplies the
                // library SOC by 100 to get percent back.
                GlobalVar.mDeviceInfo.setBatterySimuSoc(device_index, battery_simu_soc / 100);
                GlobalVar.mDeviceInfo.setBatterySimuCapacity(device_index, battery_simu_capacity);

                GlobalVar.mDeviceInfo.setBatterySimuInternalResistanceEn(device_index, battery_simu_internal_resistance_enable);
                GlobalVar.mDeviceInfo.setBatterySimuInternalResistance(device_index, battery_simu_internal_resistance);

                // Temperature
                battery_simu_temperature_set_dll_initial();

                battery_simu_temperature_set_dll_ambient();
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu #### battery_simu_refresh_device_setting() exception!");
            }
        }

        /// <summary>
        /// Runs once per timer interval. The first tick does one-off initialisation. After that,
        /// each tick runs the stop checks while a simulation is running, then updates status,
        /// redraws what changed and stores the *_previous values for the next tick.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            int access = 0;
            int this_counter = 0;

            string temp_str = "";

            try
            {
                // Fist Timer Tick ?
                if (timer1_first_tick)
                {
                    // The first-tick flag is cleared before any device call, so a throw in the
                    // status read below does not repeat this setup on the next tick.
                    labDevice.Focus();
                    timer1_first_tick = false;

                    if (GlobalVar.device_connect_ok)
                    {
                        // Fills the cached status that getAccessMode, getOperation_Mode and
                        // getDeviceState return below.
                        GlobalVar.mDeviceInfo.read_all_device_status(device_index);

                        access = GlobalVar.mDeviceInfo.getAccessMode(device_index);

                        // Access modes 0 and 1 mean remote is off, and any other value means
                        // remote is on. The same rule is repeated later in this tick, in
                        // battery_simu_refresh_running_status and in button_remote_Click.
                        if (access == 0 || access == 1)
                            battery_simu_remote_on = false;
                        else
                            battery_simu_remote_on = true;

                        battery_simu_op_mode = GlobalVar.mDeviceInfo.getOperation_Mode(device_index);
                        battery_simu_device_state = GlobalVar.mDeviceInfo.getDeviceState(device_index);
                    }

                    // UI Init.
                    battery_simu_refresh_terminal_ui_by_status();
                }

                // Returning here, before the timer is disabled, leaves the timer ticking but doing
                // nothing while there is no connection.
                if (!GlobalVar.device_connect_ok)
                    return;

                // The timer stays disabled for the rest of the tick. A message box opened below
                // cannot let another tick re-enter. Every path that returns before the re-enable
                // at the end leaves polling stopped; after a throw it starts again while connected.
                timer1.Enabled = false;

                // Detect Device Disconnect
                if (GlobalVar.mDeviceInfo.getDisconnect(device_index))
                {
                    // Device Disconnect
                    battery_simu_disconnect_handler();
                    // battery_simu_disconnect_handler has already cleared device_connect_ok, so
                    // even a restarted timer would stop at the connect check above.
                    return;
                }

                // Battery Simu
                if (battery_simu_is_running)
                {
                    // Read once per tick, before the SOC and current checks below branch on it and
                    // before battery_simu_set_battery_status_text shows it.
                    battery_simu_charging = GlobalVar.mDeviceInfo.getBatterySimuCharging(device_index);

                    // Actual Current
                    float this_actual_current = GlobalVar.mDeviceInfo.getActualCurrent(device_index);
                    // With the user override on, the cutoff-current and max-current checks below
                    // use the user value, not the measured one.
                    if (battery_simu_user_current_enable)
                        this_actual_current = battery_simu_user_current;


                    // UI Refresh
                    battery_simu_soc_from_dll = GlobalVar.mDeviceInfo.getBatterySimuSocFromDll(device_index) * 100;

                    // The library gives a fraction, scaled above to percent and here again by 100
                    // for the bar; 0.4237 becomes 42.37, then 4237. This matches the scaling in
                    // battery_simu_refresh_ui_display.
                    double percent_this = Math.Round(battery_simu_soc_from_dll * 100);
                    progressBar_battery_simu_current_soc.Value = (int)percent_this;


                    // This is the pack voltage, which is why the cell cutoffs below are multiplied
                    // by the series count.
                    battery_simu_voltage_from_dll = GlobalVar.mDeviceInfo.getBatterySimuVoltageFromDll(device_index);

                    // .dll in Degree-C
                    battery_simu_temperature_from_dll = GlobalVar.mDeviceInfo.getBatterySimuTemperatureFromDll(device_index);
                    // After conversion, the label and the max/min temperature checks below both
                    // use the display unit, and the stop messages print the current unit string.
                    if (!GlobalVar.temperature_unit_degree_c)
                        battery_simu_temperature_from_dll = GlobalVar.battery_simu_temperature_unit_convert_c_to_f(battery_simu_temperature_from_dll);

                    battery_simu_internal_resistance_from_dll = GlobalVar.mDeviceInfo.getBatterySimuInternalResistanceFromDll(device_index);

                    // UI
                    temp_str = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Temperature, 0, battery_simu_soc_from_dll);
                    label_battery_simu_current_soc_percent_number.Text = GlobalVar.language_bs_battery_soc + ": " + temp_str + " %";

                    temp_str = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Temperature, 0, battery_simu_temperature_from_dll);
                    label_battery_simu_dll_temperature_value.Text = temp_str;

                    temp_str = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Resistance_Battery, 0, battery_simu_internal_resistance_from_dll);
                    label_battery_simu_dll_internal_resistance_value.Text = temp_str;

                    // Finished one calculation in .dll ?
                    this_counter = GlobalVar.mDeviceInfo.getBatterySimuCalculationCounter(device_index);
                    // While the counter is 0, the values are shown but no alarm, cutoff or limit
                    // check runs.
                    if (this_counter != 0)
                    {
                        System.Diagnostics.Debug.WriteLine("### Bat Simu ### Current .dll SOC = {0}, V = {1}, R = {2}, T = {3}, A = {4}",
                            battery_simu_soc_from_dll, battery_simu_voltage_from_dll, battery_simu_internal_resistance_from_dll, battery_simu_temperature_from_dll, this_actual_current);

                        // Check Cutoff - Lower/Upper/Current
                        var exact_cutoff_lower = battery_simu_cutoff_lower * battery_simu_series_number;
                        var exact_cutoff_upper = battery_simu_cutoff_upper * battery_simu_series_number;
                        var exact_cutoff_current = battery_simu_cutoff_current * battery_simu_parallel_number;

                        // Error Check
                        string error_status = GlobalVar.get_device_error(device_index);

                        UInt32 device_stat = GlobalVar.mDeviceInfo.getDeviceState(device_index);

                        // Any bit in this mask counts as a device alarm. The else-if chain means
                        // at most one stop and one message box per tick, and the earlier
                        // conditions win.
                        if ((device_stat & 0x3FFF8000u) != 0)
                        {
                            // OVP is tested first, so it is the label shown when several alarm
                            // bits are set. If a mask bit is set but none of the named flags
                            // match, the label stays "UVD".
                            string str_label_Error = "UVD";

                            if ((device_stat & GlobalVar.STATE_ERR_OVP) != 0)
                                str_label_Error = "OVP";
                            else if ((device_stat & GlobalVar.STATE_ERR_OCP) != 0)
                                str_label_Error = "OCP";
                            else if ((device_stat & GlobalVar.STATE_ERR_OPP) != 0)
                                str_label_Error = "OPP";

                            else if ((device_stat & GlobalVar.STATE_ERR_UVD) != 0)
                                str_label_Error = "UVD";
                            else if ((device_stat & GlobalVar.STATE_ERR_OVD) != 0)
                                str_label_Error = "OVD";
                            else if ((device_stat & GlobalVar.STATE_ERR_UCD) != 0)
                                str_label_Error = "UCD";
                            else if ((device_stat & GlobalVar.STATE_ERR_OCD) != 0)
                                str_label_Error = "OCD";
                            else if ((device_stat & GlobalVar.STATE_ERR_OPD) != 0)
                                str_label_Error = "OPD";

                            // The stop runs before the modal box, so it is not delayed until the
                            // user closes the box. The timer stays off meanwhile.
                            battery_simu_stop_handler();
                            System.Diagnostics.Debug.WriteLine("### Bat Simu ### Stop simulation by OXX " + error_status);

                            MessageBox.Show(GlobalVar.language_bs_stop_by_device_error + " " + str_label_Error, "", MessageBoxButtons.OK, MessageBoxIcon.Error);

                            //--- Send ACK Alarm ---
                            byte[] data = GlobalVar.mDeviceInfo.sendMOBUSCommand(device_index, GlobalVar.ACK_ALARM);
                        }
                        // Device Alarm ?
                        else if (GlobalVar.language_general_none != error_status)
                        {
                            // Any error text other than the localized "none" string stops the run,
                            // even when no mask bit is set.
                            System.Diagnostics.Debug.WriteLine("### Bat Simu ### Stop simulation by device error " + error_status);

                            battery_simu_stop_handler();

                            MessageBox.Show(GlobalVar.language_bs_stop_by_device_error + " " + error_status, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else if (battery_simu_cutoff_lower_enable && battery_simu_voltage_from_dll <= exact_cutoff_lower)
                        {
                            // The lower cutoff is inclusive: a pack voltage of exactly 36.4 V, as
                            // in the example above, stops the run.
                            System.Diagnostics.Debug.WriteLine("### Bat Simu ### battery_simu_voltage_from_dll = {0}, exact_cutoff_lower = {1}", battery_simu_voltage_from_dll, exact_cutoff_lower);

                            battery_simu_stop_handler();

                            MessageBox.Show(GlobalVar.language_bs_stop_by_cutoff_lower + " : " + exact_cutoff_lower.ToString() + " " + GlobalVar.language_general_v);
                        }
                        else if (battery_simu_cutoff_upper_enable && battery_simu_voltage_from_dll >= exact_cutoff_upper)
                        {
                            // The upper cutoff is inclusive as well: the run stops once the
                            // voltage reaches the scaled limit.
                            System.Diagnostics.Debug.WriteLine("### Bat Simu ### battery_simu_voltage_from_dll = {0}, exact_cutoff_upper = {1}", battery_simu_voltage_from_dll, exact_cutoff_upper);

                            battery_simu_stop_handler();

                            MessageBox.Show(GlobalVar.language_bs_stop_by_cutoff_upper + " : " + exact_cutoff_upper.ToString() + " " + GlobalVar.language_general_v);
                        }
                        else if (battery_simu_cutoff_current_enable && this_actual_current >= exact_cutoff_current)
                        {
                            // This inclusive check uses this_actual_current, which may be the user
                            // override rather than the measured current.
                            System.Diagnostics.Debug.WriteLine("### Bat Simu ### this_actual_current = {0}, exact_cutoff_current = {1}", this_actual_current, exact_cutoff_current);

                            battery_simu_stop_handler();

                            MessageBox.Show(GlobalVar.language_bs_stop_by_cutoff_current + " : " + exact_cutoff_current.ToString() + " A");
                        }
                        else if (battery_simu_soc_from_dll <= 0 && !battery_simu_charging)
                        {
                            // An SOC at or below 0 stops the run only while discharging, so
                            // charging from empty continues.
                            battery_simu_stop_handler();

                            MessageBox.Show(GlobalVar.language_bs_stop_by_soc + " 0 %!");

                        }
                        else if (battery_simu_charging && this_actual_current > battery_simu_charge_current_max)
                        {
                            // The max charge and discharge limits are strict: a current equal to
                            // the maximum keeps running, unlike the inclusive cutoff check above.
                            System.Diagnostics.Debug.WriteLine("### Bat Simu ### actual current = {0}, charge current max = {1}", this_actual_current, battery_simu_charge_current_max);

                            battery_simu_stop_handler();

                            MessageBox.Show(GlobalVar.language_bs_stop_by_max_charge_current + " : " + battery_simu_charge_current_max.ToString() + " A");
                        }
                        else if (!battery_simu_charging && this_actual_current > battery_simu_discharge_current_max)
                        {
                            System.Diagnostics.Debug.WriteLine("### Bat Simu ### actual current = {0}, discharge current max = {1}", this_actual_current, battery_simu_discharge_current_max);

                            battery_simu_stop_handler();

                            MessageBox.Show(GlobalVar.language_bs_stop_by_max_discharge_current + " : " + battery_simu_discharge_current_max.ToString() + " A");
                        }
                        else if (battery_simu_temperature_from_dll > GlobalVar.temperature_max)
                        {
                            // Both temperature bounds are strict and are compared in the display
                            // unit chosen by the conversion above.
                            System.Diagnostics.Debug.WriteLine("### Bat Simu ### dll temp = {0}, max temp = {1}", battery_simu_temperature_from_dll, GlobalVar.temperature_max);

                            battery_simu_stop_handler();

                            MessageBox.Show(GlobalVar.language_bs_stop_by_max_temperature + " : " + GlobalVar.temperature_max.ToString() + GlobalVar.temperature_unit_string);
                        }
                        else if (battery_simu_temperature_from_dll < GlobalVar.temperature_min)
                        {
                            System.Diagnostics.Debug.WriteLine("### Bat Simu ### dll temp = {0}, min temp = {1}", battery_simu_temperature_from_dll, GlobalVar.temperature_min);

                            battery_simu_stop_handler();

                            MessageBox.Show(GlobalVar.language_bs_stop_by_min_temperature + " : " + GlobalVar.temperature_min.ToString() + GlobalVar.temperature_unit_string);
                        }
                    }
                }
                
                // Refresh Remote ON/OFF                
                battery_simu_refresh_running_status();

                // Recomputed with the same 0/1 rule after battery_simu_refresh_running_status, so
                // the compare below sees the latest mode.
                access = GlobalVar.mDeviceInfo.getAccessMode(device_index);

                if (access == 0 || access == 1)
                    battery_simu_remote_on = false;
                else
                    battery_simu_remote_on = true;

                if (battery_simu_remote_on)
                {
                    // Double check if connection changed by other interface.
                    if (!GlobalVar.check_connect_type_and_access_mode(device_index))
                    {
                        // If another interface has taken the connection, remote is treated as off
                        // and the whole terminal area is redrawn at once.
                        battery_simu_remote_on = false;
                        battery_simu_refresh_terminal_ui_by_status();
                    }
                }

                // Refresh UI-Item
                battery_simu_op_mode = GlobalVar.mDeviceInfo.getOperation_Mode(device_index);
                // Fresh values, so battery_simu_refresh_ui_by_status_change compares them with the
                // copies stored on the previous tick.
                battery_simu_device_state = GlobalVar.mDeviceInfo.getDeviceState(device_index);


                // Refresh UI when Mode, Status, Remote changed
                battery_simu_refresh_ui_by_status_change();

                // Make all UI display synchronously
                battery_simu_remote_on_previous = battery_simu_remote_on;
                // These copies must be stored after battery_simu_refresh_ui_by_status_change.
                // Storing them earlier would make every current-versus-previous comparison equal,
                // and no change would ever be redrawn.
                battery_simu_op_mode_previous = battery_simu_op_mode;
                battery_simu_device_state_previous = battery_simu_device_state;

                battery_simu_is_running_previous = battery_simu_is_running;

                battery_simu_ms_enable_previous = battery_simu_ms_enable;
                battery_simu_ms_mode_previous = battery_simu_ms_mode;

                // The timer is re-enabled only when the tick completes, so the message boxes above
                // could not let another tick run.
                timer1.Enabled = true;
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### timer1_Tick() exception!");

                // After a throw, polling restarts only while still connected. A throw after the
                // disconnect handler cleared the flag leaves the timer off.
                if (GlobalVar.device_connect_ok)
                    timer1.Enabled = true;
            }
        }

        /****************** I/O / Disconnect ******************/
        private void battery_simu_disconnect_handler()
        {
            try
            {
                // The flag is cleared first, so later ticks return at the connect check,
                // button_remote_Click does nothing, and battery_simu_refresh_ui_by_status_change
                // shows no second disconnect box.
                GlobalVar.device_connect_ok = false;

                // Disables the tab and both start/stop images before the terminal redraw below.
                tabControl_battery_simu.Enabled = false;
                pictureBox_battery_simu_start.Enabled = false;
                pictureBox_battery_simu_stop.Enabled = false;

                battery_simu_refresh_terminal_ui_by_status();

                label_Mode.Text = GlobalVar.language_general_off;

                MessageBox.Show(GlobalVar.language_general_detect_disconnect);
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### battery_simu_disconnect_handler() exception!");
            }
        }
        
        /****************** General Running Status update ******************/
        // Check Load On/Off
        private void battery_simu_refresh_running_status()
        {
            byte[] data = new byte[512];
            // It starts true and changes only while a run is active, so a stopped simulation never
            // triggers the stop below.
            bool device_still_running = true;

            try
            {
                // Device Disconnect Check !
                if (GlobalVar.mDeviceInfo.getDisconnect(device_index))
                {
                    // Clears both flags directly, without battery_simu_stop_handler. The
                    // running-to-stopped transition is then seen by
                    // battery_simu_refresh_ui_by_status_change.
                    battery_simu_is_running = false;
                    battery_simu_remote_on = false;

                    return;
                }

                //--- Read Load Remote Access Mode ---
                int access = GlobalVar.mDeviceInfo.getAccessMode(device_index);
                // The access label is rewritten on every call, whether or not the mode changed.
                label_Access.Text = GlobalVar.get_access_string(access);

                if (access == 0 || access == 1)
                    battery_simu_remote_on = false;
                else
                    battery_simu_remote_on = true;


                //--- Read Load mode ---
                battery_simu_op_mode = GlobalVar.mDeviceInfo.getOperation_Mode(device_index);

                battery_simu_device_state = GlobalVar.mDeviceInfo.getDeviceState(device_index);

                // Without master/slave support, both fields keep their last values and their
                // *_previous copies never differ.
                if (battery_simu_master_slave_adv_support)
                {
                    battery_simu_ms_enable = GlobalVar.mDeviceInfo.getMaster_Slave_Enable(device_index);

                    battery_simu_ms_mode = GlobalVar.mDeviceInfo.getMaster_Slave(device_index);
                }


                //--- Style ---
                if (battery_simu_is_running)
                {
                    // Status Read OK ?
                    device_still_running = GlobalVar.mDeviceInfo.getBatterySimuStatusRunning(device_index);

                    // Stop by load alarm, sync. manual stop on AP
                    if (!device_still_running)
                    {
                        // Error Handler - battery_simu_stop
                        System.Diagnostics.Debug.WriteLine("### Bat Simu ### battery_simu_refresh_running_status() detects device stop!");
                        // Keeps the form in sync when the device stops on its own. Unlike the stop
                        // checks in timer1_Tick, no message box is shown.
                        battery_simu_stop_handler();
                    }
                }

                return;
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### battery_simu_refresh_running_status() exception!");
            }
        }

        /// <summary>
        /// Redraws only what changed since the last tick, by comparing each current field with its
        /// *_previous copy. timer1_Tick refreshes those copies after this returns.
        /// </summary>
        private void battery_simu_refresh_ui_by_status_change()
        {
            try
            {
                //--- Disconnect Check ---
                // Device disconnected !
                if (GlobalVar.mDeviceInfo.getDisconnect(device_index))
                {
                    // Update UI items
                    battery_simu_refresh_terminal_ui_by_status();

                    // Shows Off for the mode once the device is gone.
                    label_Mode.Text = GlobalVar.language_general_off;

                    // The box appears only if the connect flag is still set.
                    if (GlobalVar.device_connect_ok)
                        MessageBox.Show(GlobalVar.language_general_detect_disconnect);

                    // No more display Remote ON/OFF
                }
                else
                {
                    //--- Remote Access Mode ---
                    int access = GlobalVar.mDeviceInfo.getAccessMode(device_index);
                    // The label text written here is compared below to detect another interface.
                    label_Access.Text = GlobalVar.get_access_string(access);
                 

                    //--- Remote ON/OFF ---
                    if (battery_simu_remote_on_previous != battery_simu_remote_on)
                    {
                        // The button names the action it will take: with remote on it offers
                        // remote off.
                        if (battery_simu_remote_on)
                            button_remote.Text = GlobalVar.language_terminal_remote_off;
                        else
                            button_remote.Text = GlobalVar.language_terminal_remote_on;

                        // A remote change refreshes both item enabling and input mode, while an
                        // op-mode change refreshes only the input mode.
                        battery_simu_enable_ui_items_by_running_and_remote_status();
                        battery_simu_set_input_mode_by_remote_and_status();

                    }

                    //--- CC-CV-CP ---
                    if (battery_simu_op_mode_previous != battery_simu_op_mode)
                    {
                        // True shows UIR and false shows UIP, the same mapping as in
                        // battery_simu_refresh_terminal_ui_by_status.
                        if (battery_simu_op_mode)
                            label_OP_Mode.Text = GlobalVar.language_general_uir;
                        else
                            label_OP_Mode.Text = GlobalVar.language_general_uip;

                        battery_simu_set_input_mode_by_remote_and_status();
                    }


                    // LEDs, mode and error labels are redrawn only when the state word changes.
                    if (battery_simu_device_state_previous != battery_simu_device_state)
                    {
                        // On/Off - Style
                        if ((battery_simu_device_state & 0x3FFF8000u) != 0)
                        {
                            // With an alarm bit set and the alarm configured for detection, the
                            // button becomes an alarm acknowledge and the LEDs are hidden. Any
                            // other state shows the normal LEDs.
                            if (GlobalVar.is_alarm_set_for_detection(device_index))
                                show_ack_alarm_without_led();
                            else
                                show_on_off_with_led();
                        }
                        else
                            show_on_off_with_led();

                        // Mode
                        label_Mode.Text = GlobalVar.get_device_mode(device_index);

                        // Alarm
                        label_Error.Text = GlobalVar.get_device_error(device_index);

                    }

                    //--- Check if device open by other interface ---
                    if (GlobalVar.mDeviceInfo.getConnectType(device_index) == 1)
                    {
                        // For connect type 1, the other-interface case is the access label reading
                        // the localized Ethernet remote text; for any other type, it is the USB
                        // remote text.
                        if (GlobalVar.language_general_rem_eth == label_Access.Text)
                            device_already_open_by_other_interface = true;
                        else
                            device_already_open_by_other_interface = false;
                    }
                    else
                    {
                        if (GlobalVar.language_general_rem_usb == label_Access.Text)
                            device_already_open_by_other_interface = true;
                        else
                            device_already_open_by_other_interface = false;
                    }

                    // Both buttons stay disabled while that case holds and are re-enabled on the
                    // first tick it does not.
                    button_remote.Enabled = !device_already_open_by_other_interface;
                    button_OnOff.Enabled = !device_already_open_by_other_interface;

                    //--- Load setpoint refresh for LAN/USB interaction ---
                    battery_simu_refresh_value_text();

                    //--- Master/Slave ---
                    if (battery_simu_master_slave_adv_support)
                    {
                        // Only available with master/slave support.
                        bool is_count_change = GlobalVar.mDeviceInfo.getSlaveCountChange(device_index);

                        if (is_count_change)
                        {
                            // Update N.V.C after lock ok
                            bool get_nvc_ok = GlobalVar.mDeviceInfo.refresh_nominal_for_master_slave(device_index);
                            // The flag is cleared only after a successful refresh, so a failed
                            // refresh is retried on every tick until it succeeds. The header spec
                            // is redrawn only then.
                            if (get_nvc_ok)
                            {
                                // clear flag
                                GlobalVar.mDeviceInfo.setSlaveCountChange(device_index, false);

                                // Top header V/A/W value
                                labSpec.Text = GlobalVar.get_header_device_spec(device_index);
                            }
                        }
                    }

                    //---  Master/Slave---
                    if (battery_simu_master_slave_adv_support)
                    {
                        // The master/slave label is redrawn only on change. Without support it is
                        // set to "N/A" on every tick.
                        if (battery_simu_ms_enable != battery_simu_ms_enable_previous
                        || battery_simu_ms_mode != battery_simu_ms_mode_previous)
                        {
                            if (battery_simu_ms_enable)
                            {
                                if (battery_simu_ms_mode)
                                    label_MS_Mode.Text = GlobalVar.language_general_master;   // "Master";
                                else
                                {
                                    // A slave shows its address after the localized slave text,
                                    // for example the slave text followed by " 3".
                                    int slave_id = GlobalVar.mDeviceInfo.getMaster_Slave_Addr(device_index);

                                    string id = slave_id.ToString();
                                    label_MS_Mode.Text = GlobalVar.language_general_slave + " " + id;       // Slave
                                }
                            }
                            else
                                label_MS_Mode.Text = GlobalVar.language_general_off;                    // Off
                        }
                    }
                    else
                        label_MS_Mode.Text = "N/A";


                    //--- Enable UI items ---
                    if (battery_simu_is_running_previous != battery_simu_is_running)
                    {
                        // Item enabling is refreshed only when the running flag flips.
                        battery_simu_enable_ui_items_by_running_and_remote_status();
                    }

                    if (battery_simu_is_running)
                    {
                        // Wraps the counter back to 0 when it reaches counter_max. With
                        // counter_max 5 it runs 1, 2, 3, 4, 0.
                        counter++;
                        if (counter == counter_max)
                            counter = 0;

                        // The status text is refreshed on every tick while running, not only on
                        // change.
                        battery_simu_set_battery_status_text();

                        // Preset Voltage for PSB not set by device.dll : async. change with SCADA
                        numericUpDown_preset_voltage_psb.Text = GlobalVar.get_preset_voltage_string(device_index);
                    }

                    // If Device Stop by alarm
                    if (battery_simu_is_running_previous
                    && !battery_simu_is_running)
                    {
                        // Start/Stop button - Enable
                        battery_simu_set_start_stop_button_enable_and_image(true, false);
                    }
                }
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### battery_simu_refresh_ui_by_status_change() exception!");
            }
        }

        /// <summary>
        /// Shows the simulation state from the charging flag and the measured current.
        /// </summary>
        private void battery_simu_set_battery_status_text()
        {
            string temp_state = "";

            // Actual Current
            float this_actual_current = GlobalVar.mDeviceInfo.getActualCurrent(device_index);

            // Uses the charging flag read in timer1_Tick's running branch.
            if (battery_simu_charging)
                temp_state = GlobalVar.language_bs_charging;
            else
                temp_state = GlobalVar.language_bs_discharging;

            // Idle wins only when the measured current is exactly 0 as a float. It reads the
            // device, not the user override, so any small nonzero reading shows charging or
            // discharging.
            if (0 == this_actual_current)
                temp_state = GlobalVar.language_bs_idle;

            label_battery_simu_state.Text = GlobalVar.language_bs_simulation_state + ": " + temp_state;
        }


        /// <summary>
        /// A full redraw of the terminal area that ignores the *_previous copies, used on the first
        /// tick, on disconnect and when remote access is lost.
        /// </summary>
        private void battery_simu_refresh_terminal_ui_by_status()
        {
            try
            {
                // Info - Function
                if (battery_simu_master_slave_adv_support)
                    label_MS_Mode.Text = GlobalVar.language_general_off; // Off
                else
                    label_MS_Mode.Text = "N/A";


                // Op mode true shows UIR, false shows UIP.
                if (battery_simu_op_mode)
                    label_OP_Mode.Text = GlobalVar.language_general_uir;         // UIR
                else
                    label_OP_Mode.Text = GlobalVar.language_general_uip;         // UIP

                // On/Off - Style
                show_on_off_with_led();

                // Mode
                label_Mode.Text = GlobalVar.get_device_mode(device_index);

                // Alarm
                label_Error.Text = GlobalVar.get_device_error(device_index);

                // Remote Access Mode
                int access = GlobalVar.mDeviceInfo.getAccessMode(device_index);
                // The local access value also decides below whether the remote button is enabled.
                label_Access.Text = GlobalVar.get_access_string(access);

                //--- Button Remote ON/OFF ---
                if (battery_simu_remote_on)
                    button_remote.Text = GlobalVar.language_terminal_remote_off;
                else
                    button_remote.Text = GlobalVar.language_terminal_remote_on;

                // Only access mode 1 disables the remote button. Mode 0 also means remote is off,
                // but the button stays usable.
                if (access == 1)
                    button_remote.Enabled = false;
                else
                    button_remote.Enabled = true;


                //--- UI Items ---
                button_OnOff.Enabled = battery_simu_remote_on;

                // On - Green LED
                pictureBox_on_green.Enabled = battery_simu_remote_on;

                // Off - Red LED
                pictureBox_off_red.Enabled = battery_simu_remote_on;

                // UI Items
                battery_simu_enable_ui_items_by_running_and_remote_status();

                // The input mode is set after item enabling, then the value texts are refreshed
                // without the remote check.
                battery_simu_set_input_mode_by_remote_and_status();

                battery_simu_refresh_value_text_without_checking_remote();
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### battery_simu_refresh_terminal_ui_by_status() exception!");
            }
        }

        /// <summary>
        /// Turns the on/off button into an alarm acknowledge and hides both LEDs. They stay hidden
        /// until show_on_off_with_led makes them visible again.
        /// </summary>
        private void show_ack_alarm_without_led()
        {
            try
            {
                button_OnOff.Text = GlobalVar.language_terminal_ack_alarm;

                pictureBox_on_green.Visible = false;
                pictureBox_off_red.Visible = false;
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### show_ack_alarm_without_led() exception!");
            }
        }

        // On/Off - Style A
        private void show_on_off_with_led()
        {
            try
            {
                // Undoes the hiding done by show_ack_alarm_without_led.
                pictureBox_on_green.Visible = true;
                pictureBox_off_red.Visible = true;

                // Device Mode: 1 = PV, 2 = CV/CC, 3 = CP/CV, 4 = Special (off)
                bool onoff = true;

                // Modes 0 to 3 count as on and mode 4 as off. Any other value is treated as on,
                // with a debug line.
                switch (GlobalVar.mDeviceInfo.getDeviceMode(device_index))
                {
                    case 0:
                    case 1:
                    case 2:
                    case 3:
                        onoff = true;
                        break;
                    case 4:
                        onoff = false;
                        break;
                    default:
                        onoff = true;
                        System.Diagnostics.Debug.WriteLine("### Bat Simu ### show_on_off_with_led() device_mode error!");
                        break;
                }

                // ON
                if (onoff)
                {
                    // The button names the opposite action: a device that is on offers "Off", and
                    // the green LED is lit.
                    button_OnOff.Text = GlobalVar.language_general_off;      // Off
                    pictureBox_off_red.Image = Properties.Resources.White1_Light_Icon;
                    pictureBox_on_green.Image = Properties.Resources.Green_Light_Icon;
                }
                else
                {
                    // A device that is off offers "On", and the red LED is lit.
                    button_OnOff.Text = GlobalVar.language_general_on;       // On
                    pictureBox_off_red.Image = Properties.Resources.Red_Light_Icon;
                    pictureBox_on_green.Image = Properties.Resources.White1_Light_Icon;
                }
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### show_on_off_with_led() exception!");
            }
        }


        /// <summary>
        /// Toggles remote access from the current access mode. The form is not updated here; the
        /// next timer tick reads the new access mode and redraws.
        /// </summary>
        private void button_remote_Click(object sender, EventArgs e)
        {
            try
            {
                // Demo mode
                if (GlobalVar.boolDemoMode)
                    return;

                // I/O - device_connect_ok
                if (!GlobalVar.device_connect_ok)
                    return;


                // Stays null if sendMOBUSCommand returns nothing, which the check at the end
                // treats as a failure.
                byte[] data = null;

                // Remote access cannot be switched during a run; the user is asked to stop first.
                if (battery_simu_is_running)
                {
                    MessageBox.Show(GlobalVar.language_bs_please_stop_first);
                    return;
                }

                int access = GlobalVar.mDeviceInfo.getAccessMode(device_index);


                bool remote_locked = true;

                if (access == 0 || access == 1)
                    remote_locked = false;
                else
                    remote_locked = true;

                // With access 0 or 1 (remote off), REMOTE_ON is sent; with any other mode,
                // REMOTE_OFF is sent.
                if (!remote_locked)
                    data = GlobalVar.mDeviceInfo.sendMOBUSCommand(device_index, GlobalVar.REMOTE_ON);
                else
                    data = GlobalVar.mDeviceInfo.sendMOBUSCommand(device_index, GlobalVar.REMOTE_OFF);


                // A null reply, or an error-code byte above 16, shows the cannot-set-remote
                // message.
                if (data == null || data[GlobalVar.MB_RET_Error_code_index] > 16)
                    MessageBox.Show(GlobalVar.language_terminal_can_not_set_remote);
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### button_remote_Click() exception!");
            }
        }

        private void button_OnOff_Click(object sender, EventArgs e)
        {
            // The button and both LED images share one handler, so clicking any of them behaves
            // the same.
            onoff_button_click_event();
        }

        private void pictureBox_on_green_Click(object sender, EventArgs e)
        {
            onoff_button_click_event();
        }

        private void pictureBox_off_red_Click(object sender, EventArgs e)
        {
            onoff_button_click_event();
        }
    }
}
