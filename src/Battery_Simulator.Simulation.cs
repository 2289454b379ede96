/*
 * Runs the battery-simulator tab of the main form. It reads each parameter text box and checks the
 * value against fixed limits, GlobalVar temperature limits or limits chosen by
 * battery_simu_battery_type. Each value is stored in a form field and, for most parameters, sent
 * to GlobalVar.mDeviceInfo for device_index. The box is then refilled from the field, so a
 * rejected entry shows the previous value again. Changing a simulation parameter greys out both
 * the start and stop buttons, and only a successful init re-enables start, so init has to follow
 * such an edit. The logging part starts or stops logging depending on timer_logging, builds record
 * lines from live device readings and simulation fields, and appends them to logging_file_name.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO.Ports;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Infralution.Localization;
using ICSharpCode.SharpZipLib.Zip;
using ChartDirector_BS;
using Timer = System.Windows.Forms.Timer;

namespace Battery_Simulator
{
    public partial class Battery_Simulator : Form
    {
        #region "User Input Battery Simulator"

        /// <summary>
        /// Reads the text box that belongs to type, parses it, checks it with
        /// battery_simu_check_user_input, stores it through battery_simu_set_one_parameter and
        /// writes the stored field back into the box. Because the box is refilled from the field
        /// and not from the typed text, a rejected value reverts on screen. For example, typing 150
        /// series cells fails the 1 to 100 check, nothing is stored, and the box shows the old
        /// count again. Any exception is swallowed and only written to the debug output.
        /// </summary>
        private void battery_simu_set_user_input(GlobalVar.BatterySimuUserInputType type)
        {
            string input_string = "";
            string input_string2 = "";
            // checked_ok starts true and is overwritten by the validator in every case except
            // User_current, which stores its value without validation.
            bool checked_ok = true;
            string string_local = "";
            float float_value = 0.0f;
            int int_value = 0;
            int int_value_local = 0;

            try
            {
                switch (type)
                {
                    case GlobalVar.BatterySimuUserInputType.Series:
                        input_string2 = textBox_battery_simu_series.Text;
                        // The locale separator swap runs before conversion, so a value typed with
                        // the other decimal mark still parses. For an integer field, a decimal
                        // value such as 3.5 still makes Convert.ToInt32 throw and ends up in the
                        // catch below.
                        input_string = input_string2.Replace(wrong_dot_local, right_dot_local);
                        try
                        {
                            int_value_local = Convert.ToInt32(input_string);
                        }
                        catch
                        {
                            // An integer parse failure shows a message and restores the box from
                            // the stored field. It returns before any state or button change.
                            MessageBox.Show(GlobalVar.language_fg_integerErr);
                            int_value_local = battery_simu_series_number;
                            textBox_battery_simu_series.Text = int_value_local.ToString();
                            return;
                        }
                        // Re-entering the current value returns early, so the start/stop buttons
                        // are not greyed out and no new init is needed.
                        if (int_value_local == battery_simu_series_number) return;
                        // The integer is widened to float only for the range check; the int itself
                        // is what gets stored.
                        checked_ok = battery_simu_check_user_input(type, (float)int_value_local);
                        if (checked_ok == true) battery_simu_set_one_parameter(type, 0.0f, int_value_local);
                        // Shows battery_simu_series_number, which holds the new count only if
                        // validation passed.
                        textBox_battery_simu_series.Text = battery_simu_series_number.ToString();
                        // Disabling both buttons makes the user press init again before starting,
                        // because only a successful init re-enables start.
                        battery_simu_set_start_stop_button_enable_and_image(false, false);
                        break;

                    // Same flow as Series, applied to the parallel count with the same 1 to 100
                    // range. Unlike Series, the validator does not cross-check this count against
                    // the upper cutoff voltage.
                    case GlobalVar.BatterySimuUserInputType.Parallels:
                        input_string2 = textBox_battery_simu_parallels.Text;
                        input_string = input_string2.Replace(wrong_dot_local, right_dot_local);
                        try
                        {
                            int_value_local = Convert.ToInt32(input_string);
                        }
                        catch
                        {
                            MessageBox.Show(GlobalVar.language_fg_integerErr);
                            // Restores the previous parallel count into the box so invalid text
                            // does not stay visible.
                            int_value_local = battery_simu_parallel_number;
                            textBox_battery_simu_parallels.Text = int_value_local.ToString();
                            return;
                        }
                        if (int_value_local == battery_simu_parallel_number) return;
                        checked_ok = battery_simu_check_user_input(type, (float)int_value_local);
                        if (checked_ok == true) battery_simu_set_one_parameter(type, 0.0f, int_value_local);
                        textBox_battery_simu_parallels.Text = battery_simu_parallel_number.ToString();
                        battery_simu_set_start_stop_button_enable_and_image(false, false);
                        break;

                    // The float cases differ from the integer ones on parse failure: no message
                    // box is shown, and the box is simply reset to the stored value formatted by
                    // get_string_with_right_digit_point.
                    case GlobalVar.BatterySimuUserInputType.Initial_temp:
                        input_string2 = textBox_battery_simu_initial_temp.Text;
                        input_string = input_string2.Replace(wrong_dot_local, right_dot_local);
                        try
                        {
                            float_value = (float)Convert.ToDouble(input_string);
                        }
                        catch
                        {
                            string_local = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Temperature, 0.0f, battery_simu_initial_temp);
                            textBox_battery_simu_initial_temp.Text = string_local;
                            return;
                        }
                        // Exact float equality with the stored value skips the update. Text that
                        // looks different but parses to the same float, such as 25.0 against 25,
                        // also returns here.
                        if (float_value == battery_simu_initial_temp) return;
                        checked_ok = battery_simu_check_user_input(type, float_value);
                        if (checked_ok == true)
                        {
                            // Stores the temperature and passes it on through
                            // battery_simu_temperature_set_dll_initial, which takes no arguments,
                            // so the field is set first.
                            battery_simu_set_one_parameter(type, float_value, 0);
                        }
                        string_local = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Temperature, 0.0f, battery_simu_initial_temp);
                        textBox_battery_simu_initial_temp.Text = string_local;
                        // Initial temperature also updates
                        // label_battery_simu_dll_temperature_value, so that label matches the new
                        // start condition before a run.
                        label_battery_simu_dll_temperature_value.Text = string_local;
                        battery_simu_set_start_stop_button_enable_and_image(false, false);
                        break;

                    // Ambient temperature follows the same path, but its upper limit in the
                    // validator is GlobalVar.temperature_max instead of temperature_max_ui. It
                    // does not touch the temperature label.
                    case GlobalVar.BatterySimuUserInputType.Ambient_temp:
                        input_string2 = textBox_battery_simu_ambient_temp.Text;
                        input_string = input_string2.Replace(wrong_dot_local, right_dot_local);
                        try
                        {
                            float_value = (float)Convert.ToDouble(input_string);
                        }
                        catch
                        {
                            string_local = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Temperature, 0.0f, battery_simu_ambient_temp);
                            textBox_battery_simu_ambient_temp.Text = string_local;
                            return;
                        }
                        if (float_value == battery_simu_ambient_temp) return;
                        checked_ok = battery_simu_check_user_input(type, float_value);
                        if (checked_ok == true)
                        {
                            battery_simu_set_one_parameter(type, float_value, 0);
                        }
                        string_local = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Temperature, 0.0f, battery_simu_ambient_temp);
                        textBox_battery_simu_ambient_temp.Text = string_local;
                        battery_simu_set_start_stop_button_enable_and_image(false, false);
                        break;

                    // Integer case handled like Series; the 10 to 200 range check happens in
                    // battery_simu_check_user_input.
                    case GlobalVar.BatterySimuUserInputType.Simu_time:
                        input_string2 = textBox_battery_simu_time.Text;
                        input_string = input_string2.Replace(wrong_dot_local, right_dot_local);
                        try
                        {
                            int_value = Convert.ToInt32(input_string);
                        }
                        catch
                        {
                            // As with the cell counts, an integer parse failure shows the integer
                            // error message and restores the stored time.
                            MessageBox.Show(GlobalVar.language_fg_integerErr);
                            int_value = battery_simu_time;
                            textBox_battery_simu_time.Text = int_value.ToString();
                            return;
                        }
                        if (int_value == battery_simu_time) return;
                        checked_ok = battery_simu_check_user_input(type, (float)int_value);
                        if (checked_ok == true) battery_simu_set_one_parameter(type, 0.0f, int_value);
                        // Reloads int_value from the field so the box shows the stored time,
                        // whether or not the new one was accepted.
                        int_value = battery_simu_time;
                        textBox_battery_simu_time.Text = int_value.ToString();
                        battery_simu_set_start_stop_button_enable_and_image(false, false);
                        break;

                    // Internal resistance is compared in micro-ohms by the validator. An accepted
                    // or reverted value is also written to
                    // label_battery_simu_dll_internal_resistance_value.
                    case GlobalVar.BatterySimuUserInputType.Internal_resistance:
                        input_string2 = textBox_battery_simu_internal_resistance.Text;
                        input_string = input_string2.Replace(wrong_dot_local, right_dot_local);
                        try
                        {
                            float_value = (float)Convert.ToDouble(input_string);
                        }
                        catch
                        {
                            string_local = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Resistance_Battery, 0.0f, battery_simu_internal_resistance);
                            textBox_battery_simu_internal_resistance.Text = string_local;
                            return;
                        }
                        if (float_value == battery_simu_internal_resistance) return;
                        checked_ok = battery_simu_check_user_input(type, float_value);
                        if (checked_ok == true)
                        {
                            battery_simu_set_one_parameter(type, float_value, 0);
                        }
                        string_local = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Resistance_Battery, 0.0f, battery_simu_internal_resistance);
                        textBox_battery_simu_internal_resistance.Text = string_local;
                        label_battery_simu_dll_internal_resistance_value.Text = string_local;
                        battery_simu_set_start_stop_button_enable_and_image(false, false);
                        break;

                    // SOC is entered in percent and formatted with the Temperature output type's
                    // digit rules. battery_simu_set_one_parameter turns it into a 0 to 1 fraction
                    // for the device.
                    case GlobalVar.BatterySimuUserInputType.Initial_soc:
                        input_string2 = textBox_battery_simu_initial_soc.Text;
                        input_string = input_string2.Replace(wrong_dot_local, right_dot_local);
                        try
                        {
                            float_value = (float)Convert.ToDouble(input_string);
                        }
                        catch
                        {
                            string_local = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Temperature, 0.0f, battery_simu_soc);
                            textBox_battery_simu_initial_soc.Text = string_local;
                            return;
                        }
                        // Unchanged SOC returns early, so the progress bar and SOC label are not
                        // refreshed by re-entering the same value.
                        if (float_value == battery_simu_soc) return;
                        checked_ok = battery_simu_check_user_input(type, float_value);
                        if (checked_ok == true)
                        {
                            battery_simu_set_one_parameter(type, float_value, 0);
                        }
                        string_local = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Temperature, 0.0f, battery_simu_soc);
                        textBox_battery_simu_initial_soc.Text = string_local;
                        battery_simu_set_start_stop_button_enable_and_image(false, false);
                        break;

                    // Capacity is entered in mAh and formatted with the Resistance_Battery digit
                    // rules. Storing it may also change the capacity-enable flag sent to the
                    // device.
                    case GlobalVar.BatterySimuUserInputType.Initial_capacity:
                        input_string2 = textBox_battery_simu_initial_capacity.Text;
                        input_string = input_string2.Replace(wrong_dot_local, right_dot_local);
                        try
                        {
                            float_value = (float)Convert.ToDouble(input_string);
                        }
                        catch
                        {
                            string_local = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Resistance_Battery, 0.0f, battery_simu_capacity);
                            textBox_battery_simu_initial_capacity.Text = string_local;
                            return;
                        }
                        if (float_value == battery_simu_capacity) return;
                        checked_ok = battery_simu_check_user_input(type, float_value);
                        if (checked_ok == true)
                        {
                            battery_simu_set_one_parameter(type, float_value, 0);
                        }
                        string_local = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Resistance_Battery, 0.0f, battery_simu_capacity);
                        textBox_battery_simu_initial_capacity.Text = string_local;
                        battery_simu_set_start_stop_button_enable_and_image(false, false);
                        break;

                    // The three cutoff cases have no unchanged-value shortcut and do not disable
                    // the start/stop buttons, so they can be edited without forcing a new init.
                    case GlobalVar.BatterySimuUserInputType.Cutoff_lower:
                        input_string2 = textBox_battery_simu_cutoff_lower.Text;
                        input_string = input_string2.Replace(wrong_dot_local, right_dot_local);
                        try
                        {
                            float_value = (float)Convert.ToDouble(input_string);
                        }
                        catch
                        {
                            // Voltage formatting gets battery_simu_nominal_voltage as its second
                            // argument. The same call is used for the parse-failure reset and for
                            // the normal refresh below.
                            string_local = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Voltage, battery_simu_nominal_voltage, battery_simu_cutoff_lower);
                            textBox_battery_simu_cutoff_lower.Text = string_local;
                            return;
                        }
                        // Both cutoff voltages are checked against the battery-type voltage window
                        // in battery_simu_check_cutoff_lower_upper.
                        checked_ok = battery_simu_check_user_input(type, float_value);
                        if (checked_ok == true)
                        {
                            battery_simu_set_one_parameter(type, float_value, 0);
                        }
                        string_local = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Voltage, battery_simu_nominal_voltage, battery_simu_cutoff_lower);
                        textBox_battery_simu_cutoff_lower.Text = string_local;
                        break;

                    case GlobalVar.BatterySimuUserInputType.Cutoff_upper:
                        input_string2 = textBox_battery_simu_cutoff_upper.Text;
                        input_string = input_string2.Replace(wrong_dot_local, right_dot_local);
                        try
                        {
                            float_value = (float)Convert.ToDouble(input_string);
                        }
                        catch
                        {
                            string_local = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Voltage, battery_simu_nominal_voltage, battery_simu_cutoff_upper);
                            textBox_battery_simu_cutoff_upper.Text = string_local;
                            return;
                        }
                        // The upper cutoff also goes through the series-count cross-check in the
                        // validator when battery_simu_cutoff_upper_enable is set.
                        checked_ok = battery_simu_check_user_input(type, float_value);
                        if (checked_ok == true)
                        {
                            battery_simu_set_one_parameter(type, float_value, 0);
                        }
                        string_local = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Voltage, battery_simu_nominal_voltage, battery_simu_cutoff_upper);
                        textBox_battery_simu_cutoff_upper.Text = string_local;
                        break;

                    case GlobalVar.BatterySimuUserInputType.Cutoff_current:
                        input_string2 = textBox_battery_simu_cutoff_current.Text;
                        input_string = input_string2.Replace(wrong_dot_local, right_dot_local);
                        try
                        {
                            float_value = (float)Convert.ToDouble(input_string);
                        }
                        catch
                        {
                            string_local = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current, battery_simu_nominal_current, battery_simu_cutoff_current);
                            textBox_battery_simu_cutoff_current.Text = string_local;
                            return;
                        }
                        // The cutoff current only has an upper bound in the validator,
                        // battery_simu_nominal_current_110.
                        checked_ok = battery_simu_check_user_input(type, float_value);
                        if (checked_ok == true)
                        {
                            battery_simu_set_one_parameter(type, float_value, 0);
                            // Only an accepted cutoff current reaches
                            // battery_simu_set_cutoff_current_as_ocp; a rejected one leaves both
                            // the field and that setting unchanged.
                            battery_simu_set_cutoff_current_as_ocp();
                        }
                        string_local = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current, battery_simu_nominal_current, battery_simu_cutoff_current);
                        textBox_battery_simu_cutoff_current.Text = string_local;
                        break;

                    // User current is the one case with neither range validation nor an
                    // unchanged-value check: every parsed value is stored and sent to the device.
                    case GlobalVar.BatterySimuUserInputType.User_current:
                        input_string2 = textBox_user_current.Text;
                        input_string = input_string2.Replace(wrong_dot_local, right_dot_local);
                        try
                        {
                            float_value = (float)Convert.ToDouble(input_string);
                        }
                        catch
                        {
                            string_local = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current, battery_simu_nominal_current, battery_simu_user_current);
                            textBox_user_current.Text = string_local;
                            return;
                        }
                        // Passes the parsed float straight through; value_i is ignored for this
                        // type.
                        battery_simu_set_one_parameter(type, float_value, 0);
                        string_local = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current, battery_simu_nominal_current, battery_simu_user_current);
                        textBox_user_current.Text = string_local;
                        break;

                    // Types without a text box here fall through to a debug message without
                    // changing any state.
                    default:
                        Debug.WriteLine("### Bat Simu ### battery_simu_set_user_input() error!");
                        break;
                }

            }
            catch
            {
                Debug.WriteLine("### Bat Simu ### battery_simu_set_user_input() exception!");
            }
        }

        /// <summary>
        /// Returns true if value is acceptable for type. Otherwise it shows a localized message box
        /// with the allowed range and returns false. Limits are fixed (1 to 100 cells, 10 to 200
        /// simulation time, 0 to 100 percent SOC), taken from GlobalVar temperature limits, or
        /// chosen by battery_simu_battery_type. Types with no case here, such as User_current, pass
        /// with only a debug message. An exception during the check counts as a rejection.
        /// </summary>
        private bool battery_simu_check_user_input(GlobalVar.BatterySimuUserInputType type, float value)
        {
            bool cutoff_lower_and_upper_ok = true;
            try
            {
                float Rmin, Rmax;
                float Cmin, Cmax;
                switch (type)
                {
                    case GlobalVar.BatterySimuUserInputType.Series:
                        if (value < 1 || value > 100)
                        {
                            // The message is built from localized maximum and minimum labels; only
                            // the numeric limits are fixed here.
                            string range_string = " " + GlobalVar.language_general_maximum + " = " + 100.0f.ToString() + ", " + GlobalVar.language_general_minimum + " = " + (1.0f).ToString();
                            string message = GlobalVar.language_general_error_value_out_of_range + " : " + range_string;
                            MessageBox.Show(message);
                            return false;
                        }
                        // When the upper cutoff is enabled, the new series count times
                        // battery_simu_cutoff_upper must not exceed battery_simu_nominal_voltage.
                        // For example, 4 times 4.2 gives 16.8, which is rejected if the nominal
                        // voltage is 14.0.
                        if (battery_simu_cutoff_upper_enable == true)
                        {
                            float max_cutoff_voltage_by_user_series = value * battery_simu_cutoff_upper;
                            if (max_cutoff_voltage_by_user_series > battery_simu_nominal_voltage)
                            {
                                MessageBox.Show(GlobalVar.language_bs_upper_cutoff_nominal_error);
                                return false;
                            }
                        }
                        break;

                    case GlobalVar.BatterySimuUserInputType.Parallels:
                        if (value < 1 || value > 100)
                        {
                            string range_string = " " + GlobalVar.language_general_maximum + " = " + 100.0f.ToString() + ", " + GlobalVar.language_general_minimum + " = " + (1.0f).ToString();
                            string message = GlobalVar.language_general_error_value_out_of_range + " : " + range_string;
                            MessageBox.Show(message);
                            return false;
                        }
                        break;

                    // Initial temperature uses temperature_max_ui as its ceiling. Both temperature
                    // cases share temperature_min and add temperature_unit_string to each limit in
                    // the message.
                    case GlobalVar.BatterySimuUserInputType.Initial_temp:
                        if (value < GlobalVar.temperature_min || value > GlobalVar.temperature_max_ui)
                        {
                            string range_string = " " + GlobalVar.language_general_maximum + " = " + GlobalVar.temperature_max_ui.ToString() + GlobalVar.temperature_unit_string + ", " + GlobalVar.language_general_minimum + " = " + GlobalVar.temperature_min.ToString() + GlobalVar.temperature_unit_string;
                            string message = GlobalVar.language_general_error_value_out_of_range + " : " + range_string;
                            MessageBox.Show(message);
                            return false;
                        }
                        break;

                    case GlobalVar.BatterySimuUserInputType.Ambient_temp:
                        if (value < GlobalVar.temperature_min || value > GlobalVar.temperature_max)
                        {
                            string range_string = " " + GlobalVar.language_general_maximum + " = " + GlobalVar.temperature_max.ToString() + GlobalVar.temperature_unit_string + ", " + GlobalVar.language_general_minimum + " = " + GlobalVar.temperature_min.ToString() + GlobalVar.temperature_unit_string;
                            string message = GlobalVar.language_general_error_value_out_of_range + " : " + range_string;
                            MessageBox.Show(message);
                            return false;
                        }
                        break;

                    case GlobalVar.BatterySimuUserInputType.Simu_time:
                        // Simulation time accepts 10 to 200 inclusive; the int was widened to
                        // float by the caller.
                        if (value < 10 || value > 200)
                        {
                            string range_string = " " + GlobalVar.language_general_maximum + " = " + (200).ToString() + ", " + GlobalVar.language_general_minimum + " = " + (10).ToString();
                            string message = GlobalVar.language_general_error_value_out_of_range + " : " + range_string;
                            MessageBox.Show(message);
                            return false;
                        }
                        break;

                    case GlobalVar.BatterySimuUserInputType.Internal_resistance:
                        // Rmin and Rmax start at zero, so an unknown battery type leaves a 0 to 0
                        // window and any nonzero resistance is rejected.
                        Rmin = 0.0f;
                        Rmax = 0.0f;
                        switch (battery_simu_battery_type)
                        {
                            case 1: Rmin = 1000.0f; Rmax = 2000.0f; break; // 0.001 ~ 0.002 Ohm
                            case 2: Rmin = 3000.0f; Rmax = 6000.0f; break; // 0.003 ~ 0.006 Ohm
                            default: Debug.WriteLine("### Bat Simu ### battery_simu_check_user_input() type error R!"); break;
                        }
                        // Both ends are inclusive, so for type 1 a value of exactly 1000 or 2000
                        // passes.
                        if (value < Rmin || value > Rmax)
                        {
                            string range_string = " " + GlobalVar.language_general_maximum + " = " + Rmax.ToString() + "μΩ, " + GlobalVar.language_general_minimum + " = " + Rmin.ToString() + "μΩ";
                            string message = GlobalVar.language_general_error_value_out_of_range + " : " + range_string;
                            MessageBox.Show(message);
                            return false;
                        }
                        break;

                    // Both cutoff voltage cases share the same battery-type window through the
                    // helper below.
                    case GlobalVar.BatterySimuUserInputType.Cutoff_lower:
                        cutoff_lower_and_upper_ok = battery_simu_check_cutoff_lower_upper(value);
                        if (cutoff_lower_and_upper_ok == false) return false;
                        break;

                    case GlobalVar.BatterySimuUserInputType.Cutoff_upper:
                        cutoff_lower_and_upper_ok = battery_simu_check_cutoff_lower_upper(value);
                        if (cutoff_lower_and_upper_ok == false) return false;
                        // Mirror of the Series check: the stored series count times the new upper
                        // cutoff must stay at or below the nominal voltage. Changing either the
                        // count or the cutoff triggers the check.
                        if (battery_simu_cutoff_upper_enable == true)
                        {
                            float max_cutoff_voltage_by_user = battery_simu_series_number * value;
                            if (max_cutoff_voltage_by_user > battery_simu_nominal_voltage)
                            {
                                MessageBox.Show(GlobalVar.language_bs_upper_cutoff_nominal_error);
                                return false;
                            }
                        }
                        break;

                    case GlobalVar.BatterySimuUserInputType.Cutoff_current:
                        // Only values above battery_simu_nominal_current_110 are rejected, and the
                        // message lists just the maximum in amperes.
                        if (value > battery_simu_nominal_current_110)
                        {
                            string range_string = " " + GlobalVar.language_general_maximum + " = " + battery_simu_nominal_current_110.ToString()+ "A";
                            string message = GlobalVar.language_general_error_value_out_of_range + " : " + range_string;
                            MessageBox.Show(message);
                            return false;
                        }
                        break;

                    case GlobalVar.BatterySimuUserInputType.Initial_soc:
                        // SOC is entered in percent, and only values from 0 to 100 are accepted here.
                        if (value < 0 || value > 100)
                        {
                            string range_string = " " + GlobalVar.language_general_maximum + " = " + 100.0f.ToString() + ", " + GlobalVar.language_general_minimum + " = " + (0.0f).ToString();
                            string message = GlobalVar.language_general_error_value_out_of_range + " : " + range_string;
                            MessageBox.Show(message);
                            return false;
                        }
                        break;

                    case GlobalVar.BatterySimuUserInputType.Initial_capacity:
                        // Capacity limits are in mAh. As with resistance, an unknown battery type
                        // leaves a zero window that rejects any positive capacity.
                        Cmin = 0.0f;
                        Cmax = 0.0f;
                        switch (battery_simu_battery_type)
                        {
                            case 1: Cmin = 20000.0f; Cmax = 80000.0f; break; // 20 ~ 80 Ah
                            case 2: Cmin = 35000.0f; Cmax = 140000.0f; break; // 35 ~ 140 Ah
                            default: Debug.WriteLine("### Bat Simu ### battery_simu_check_user_input() type error!"); break;
                        }
                        if (value < Cmin || value > Cmax)
                        {
                            string range_string = " " + GlobalVar.language_general_maximum + " = " + Cmax.ToString() + "mAh, " + GlobalVar.language_general_minimum + " = " + Cmin.ToString() + "mAh";
                            string message = GlobalVar.language_general_error_value_out_of_range + " : " + range_string;
                            MessageBox.Show(message);
                            return false;
                        }
                        break;

                    default:
                        Debug.WriteLine("### Bat Simu ### battery_simu_check_user_input() type error!");
                        break;
                }
                // Reached for accepted values and for types with no specific check.
                return true;
            }
            catch
            {
                Debug.WriteLine("### Bat Simu ### battery_simu_check_user_input() exception!");
                return false;
            }
        }

        /// <summary>
        /// Checks a lower or upper cutoff voltage against the window for battery_simu_battery_type.
        /// Type 1 accepts 2.75 to 4.2 V and type 2 accepts 10.5 to 16.0 V, both ends inclusive. An
        /// unknown type keeps Vmin and Vmax at zero, so only 0 V passes. Out-of-range values show
        /// the limits in a message box and return false, as does any exception.
        /// </summary>
        private bool battery_simu_check_cutoff_lower_upper(float cutoff_value)
        {
            try
            {
                float Vmin = 0.0f;
                float Vmax = 0.0f;
                switch (battery_simu_battery_type)
                {
                    case 1: Vmin = 2.75f; Vmax = 4.2f; break;
                    case 2: Vmin = 10.5f; Vmax = 16.0f; break;
                    default: Debug.WriteLine("### Bat Simu ### battery_simu_check_user_input() Cutoff_lower type error!"); break;
                }
                if (cutoff_value < Vmin || cutoff_value > Vmax)
                {
                    string range_string = " " + GlobalVar.language_general_maximum + " = " + Vmax.ToString() + "V, " + GlobalVar.language_general_minimum + " = " + Vmin.ToString() + "V";
                    string message = GlobalVar.language_general_error_value_out_of_range + " : " + range_string;
                    MessageBox.Show(message);
                    return false;
                }
                return true;
            }
            catch
            {
                Debug.WriteLine("### Bat Simu ### battery_simu_check_cutoff_lower_upper() exception!");
                return false;
            }
        }

        /// <summary>
        /// Stores an already validated value in its form field and, for most types, forwards it to
        /// GlobalVar.mDeviceInfo for device_index. value_i carries the integer parameters and
        /// value_f the float ones; the unused one is ignored. Exceptions are swallowed after a
        /// debug message, so a failing device call can leave the field updated but the device not.
        /// </summary>
        private void battery_simu_set_one_parameter(GlobalVar.BatterySimuUserInputType type, float value_f, int value_i)
        {
            try
            {
                switch (type)
                {
                    case GlobalVar.BatterySimuUserInputType.Series:
                        // The field is updated before the device call, so validation cross-checks
                        // that read battery_simu_series_number see the new count even if the call
                        // throws.
                        battery_simu_series_number = value_i;
                        GlobalVar.mDeviceInfo.setBatterySimuSeriesNum(device_index, battery_simu_series_number);
                        break;

                    case GlobalVar.BatterySimuUserInputType.Parallels:
                        battery_simu_parallel_number = value_i;
                        GlobalVar.mDeviceInfo.setBatterySimuParallelNum(device_index, battery_simu_parallel_number);
                        break;

                    case GlobalVar.BatterySimuUserInputType.Initial_temp:
                        battery_simu_initial_temp = value_f;
                        // Temperatures go through helper methods instead of straight to
                        // mDeviceInfo. Each helper takes no arguments, so the field is assigned
                        // first.
                        battery_simu_temperature_set_dll_initial();
                        break;

                    case GlobalVar.BatterySimuUserInputType.Ambient_temp:
                        battery_simu_ambient_temp = value_f;
                        battery_simu_temperature_set_dll_ambient();
                        break;

                    case GlobalVar.BatterySimuUserInputType.Simu_time:
                        battery_simu_time = value_i;
                        GlobalVar.mDeviceInfo.setBatterySimuTime(device_index, battery_simu_time);
                        break;

                    case GlobalVar.BatterySimuUserInputType.Internal_resistance:
                        battery_simu_internal_resistance = value_f;
                        GlobalVar.mDeviceInfo.setBatterySimuInternalResistance(device_index, battery_simu_internal_resistance);
                        break;

                    // The cutoff voltages are only stored on the form; this method does not send
                    // them to the device.
                    case GlobalVar.BatterySimuUserInputType.Cutoff_lower:
                        battery_simu_cutoff_lower = value_f;
                        break;

                    case GlobalVar.BatterySimuUserInputType.Cutoff_upper:
                        battery_simu_cutoff_upper = value_f;
                        break;

                    // Only the field is updated here; the caller separately calls
                    // battery_simu_set_cutoff_current_as_ocp.
                    case GlobalVar.BatterySimuUserInputType.Cutoff_current:
                        battery_simu_cutoff_current = value_f;
                        break;

                    case GlobalVar.BatterySimuUserInputType.User_current:
                        battery_simu_user_current = value_f;
                        GlobalVar.mDeviceInfo.setBatterySimuUserCurrent(device_index, battery_simu_user_current);
                        break;

                    // SOC is held in percent but sent as a fraction to both setBatterySimuSoc and
                    // setBatterySimuSocFromDll: 80 becomes 0.8.
                    case GlobalVar.BatterySimuUserInputType.Initial_soc:
                        battery_simu_soc = value_f;
                        GlobalVar.mDeviceInfo.setBatterySimuSoc(device_index, battery_simu_soc / 100.0f);
                        GlobalVar.mDeviceInfo.setBatterySimuSocFromDll(device_index, battery_simu_soc / 100.0f);
                        // The progress bar value is the percent times 100, rounded: 80 gives 8000
                        // and 33.333 gives 3333. A value outside the bar's Minimum to Maximum
                        // makes WinForms throw, which the catch below absorbs, and the SOC label
                        // is then left as it was.
                        double soc_double_number = Math.Round((double)(battery_simu_soc * 100.0f));
                        progressBar_battery_simu_current_soc.Value = (int)soc_double_number;
                        string soc_text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Temperature, 0.0f, battery_simu_soc);
                        // The label combines the localized SOC caption, the formatted percent and
                        // a percent sign.
                        label_battery_simu_current_soc_percent_number.Text = GlobalVar.language_bs_battery_soc + ": " + soc_text + " %";
                        break;

                    case GlobalVar.BatterySimuUserInputType.Initial_capacity:
                        battery_simu_capacity = value_f;
                        GlobalVar.mDeviceInfo.setBatterySimuCapacity(device_index, battery_simu_capacity);
                        // The enable flag is set true first and cleared only when the capacity
                        // equals the amount named in the comment for the battery type: 40000 mAh
                        // for type 1 or 70000 mAh for type 2. Any other value, or an unknown type,
                        // leaves it true.
                        battery_simu_capacity_enable = true;
                        switch (battery_simu_battery_type)
                        {
                            case 1:
                                if (battery_simu_capacity == 40000.0f) battery_simu_capacity_enable = false; // 40 Ah 
                                break;
                            case 2:
                                if (battery_simu_capacity == 70000.0f) battery_simu_capacity_enable = false; // 70 Ah 
                                break;
                            default: Debug.WriteLine("### Bat Simu ### numericUpDown_battery_simu_capacity_ValueChanged() type error!"); break;
                        }
                        // The flag is sent after the capacity itself, so the device receives both
                        // for the same device_index.
                        GlobalVar.mDeviceInfo.setBatterySimuCapacityEn(device_index, battery_simu_capacity_enable);
                        break;

                    default:
                        Debug.WriteLine("### Bat Simu ### battery_simu_set_one_parameter() type error!");
                        break;
                }

            }
            catch
            {
                Debug.WriteLine("### Bat Simu ### battery_simu_set_one_parameter() exception!");
            }
        }

        #endregion // END User Input Battery Simulator

        #region "Battery Simulator Control"

        /// <summary>
        /// Start click only delegates to battery_simu_start_handler. The picture button is enabled
        /// only after a successful init, and parameter edits disable it again.
        /// </summary>
        private void pictureBox_battery_simu_start_Click(object sender, EventArgs e)
        {
            try
            {
                battery_simu_start_handler();
            }
            catch
            {
                Debug.WriteLine("### Bat Simu ### pictureBox_battery_simu_start_Click() exception!");
            }
        }

        /// <summary>
        /// Stop click only delegates to battery_simu_stop_handler; exceptions end in the debug
        /// output.
        /// </summary>
        private void pictureBox_battery_simu_stop_Click(object sender, EventArgs e)
        {
            try
            {
                battery_simu_stop_handler();
            }
            catch
            {
                Debug.WriteLine("### Bat Simu ### pictureBox_battery_simu_stop_Click() exception!");
            }
        }

        /// <summary>
        /// Sets the Enabled state of the start and stop picture buttons and swaps their images:
        /// coloured versions when enabled, grey versions when disabled. Each flag is applied
        /// independently, so (true, false) enables start and greys out stop.
        /// </summary>
        private void battery_simu_set_start_stop_button_enable_and_image(bool start_enable, bool stop_enable)
        {
            // In demo mode or without a device connection it returns before touching the controls,
            // so the buttons keep their current state.
            if (GlobalVar.boolDemoMode == true) return;
            if (GlobalVar.device_connect_ok == false) return;
            try
            {
                if (start_enable == true)
                {
                    pictureBox_battery_simu_start.Enabled = true;
                    pictureBox_battery_simu_start.Image = global::Battery_Simulator.Properties.Resources.button_play_light_green_x48;
                }
                else
                {
                    pictureBox_battery_simu_start.Enabled = false;
                    pictureBox_battery_simu_start.Image = global::Battery_Simulator.Properties.Resources.button_play_grey_x48;
                }
                if (stop_enable == true)
                {
                    pictureBox_battery_simu_stop.Enabled = true;
                    pictureBox_battery_simu_stop.Image = global::Battery_Simulator.Properties.Resources.button_stop_light_red_x48;
                }
                else
                {
                    pictureBox_battery_simu_stop.Enabled = false;
                    pictureBox_battery_simu_stop.Image = global::Battery_Simulator.Properties.Resources.button_stop_solid_grey_x48;
                }
            }
            catch
            {
                Debug.WriteLine("### Bat Simu ### battery_simu_set_start_stop_button_enable_and_image() exception!");
            }
        }

        #endregion // END Battery Simulation Control

        #region "Initial"

        /// <summary>
        /// Re-sends the current SOC before calling mDeviceInfo.battery_simu_init. That refreshes
        /// the percent-to-fraction conversion, the progress bar and the label. On success only the
        /// start button is enabled; on failure a message is shown and the buttons keep their state.
        /// </summary>
        private void button_battery_simu_init_Click(object sender, EventArgs e)
        {
            try
            {
                battery_simu_set_one_parameter(GlobalVar.BatterySimuUserInputType.Initial_soc, battery_simu_soc, 0);
                // battery_simu_init_ok keeps the result of the last init attempt for this device.
                battery_simu_init_ok = GlobalVar.mDeviceInfo.battery_simu_init(device_index);
                if (battery_simu_init_ok == true)
                {
                    battery_simu_set_start_stop_button_enable_and_image(true, false);
                }
                else MessageBox.Show(GlobalVar.language_bs_init_fail);
            }
            catch
            {
                Debug.WriteLine("### Bat Simu ### button_battery_simu_init_Click() exception!");
            }
        }

        #endregion // END Initial

        #region "Logging"

        /// <summary>
        /// Toggles logging. The handler first checks demo mode, the connection, a detected
        /// disconnect, a locked or uncreatable log file and device errors. It then calls
        /// start_logging when timer_logging is stopped and stop_logging when it is running. The
        /// same checks gate both starting and stopping.
        /// </summary>
        private void button_start_log_Click(object sender, EventArgs e)
        {
            try
            {
                if (GlobalVar.boolDemoMode == true) return;
                if (GlobalVar.device_connect_ok == false) return;

                // A disconnect reported by mDeviceInfo stops the handler with a message before any
                // file work.
                if (GlobalVar.mDeviceInfo.getDisconnect(device_index) == true)
                {
                    MessageBox.Show(GlobalVar.language_general_detect_disconnect);
                    return;
                }

                /* Check log file */
                if (File.Exists(logging_file_name))
                {
                    // An existing file that GlobalVar.IsFileLocked reports as locked is refused,
                    // and the user is asked to close it first.
                    System.IO.FileInfo log_file = new System.IO.FileInfo(logging_file_name);
                    if (GlobalVar.IsFileLocked(log_file))
                    {
                        MessageBox.Show(GlobalVar.language_seq_close_log_file);
                        return;
                    }
                }
                else
                {
                    Debug.WriteLine("### Bat Simu ### Log file does not exist!");
                    // A missing file is created with a header line that matches the temperature
                    // unit, Celsius or Fahrenheit. If creation fails, the user is asked to select
                    // a log file.
                    try
                    {
                        // File.Create creates or truncates the file and is disposed at once so the
                        // StreamWriter can open it. The writer then replaces the contents with
                        // just the header.
                        File.Create(logging_file_name).Dispose();
                        using (TextWriter write_log_header = new StreamWriter(logging_file_name))
                        {
                            if (GlobalVar.temperature_unit_degree_c == true)
                                write_log_header.WriteLine(GlobalVar.logging_header_celsius);
                            else
                                write_log_header.WriteLine(GlobalVar.logging_header_fahrenheit);
                            write_log_header.Close();
                        }
                    }
                    catch
                    {
                        Debug.WriteLine("### Bat Simu ### Create log file again exception!");
                        MessageBox.Show(GlobalVar.language_seq_select_log_file);
                        return;
                    }
                }

                // Device errors block logging unless is_detection_error_without_alarm_set returns
                // true for this device.
                if (GlobalVar.is_device_error(device_index) == true)
                {
                    bool err_without_alarm_set = GlobalVar.is_detection_error_without_alarm_set(device_index);
                    if (err_without_alarm_set == false)
                    {
                        MessageBox.Show(GlobalVar.language_log_quit_by_device_err);
                        return;
                    }
                }

                // timer_logging.Enabled is what decides whether this click starts or stops
                // logging.
                if (timer_logging.Enabled == false) start_logging();
                else stop_logging();
            }
            catch
            {
                Debug.WriteLine("### Bat Simu ### button_start_log_Click() exception!");
            }
        }

        /// <summary>
        /// Builds one log line from the device's actual voltage, current and power, followed by
        /// SOC, temperature and internal resistance from the simulation fields. Then come output
        /// state, mode, error text, and date plus time. Fields are joined by
        /// GlobalVar.separate_symbol. On an exception the partly built line is returned, so a
        /// record can come out short.
        /// </summary>
        private string make_a_logging_record_line()
        {
            string record_line = "";
            string act_v = "";
            string act_i_pos = "";
            string act_p_pos = "";
            string act_v_s = "";
            string act_i_s_p = "";
            string act_p_s = "";
            string act_o = "";
            string datetime_line = "";
            string mode_line = "";
            string errors_line = "";
            string timestamp = "";
            string dev_soc = "";
            string dev_temp = "";
            string dev_internal_resistance = "";
            try
            {
                // The time is read first and the date only when the last field is appended.
                timestamp = GlobalVar.get_time();
                mode_line = GlobalVar.get_device_mode(device_index);
                errors_line = GlobalVar.get_device_error(device_index);
                // Output state is written as the localized on or off word, not as a boolean.
                bool output_on = GlobalVar.mDeviceInfo.getOutput(device_index);
                if (output_on == true) act_o = GlobalVar.language_general_on;
                else act_o = GlobalVar.language_general_off;
                // When battery_simu_psb_negative_support is set, current and power come from the
                // psb getters; otherwise the plain getters are used. Two sets of variables hold
                // the readings, but only one set is filled and written.
                if (battery_simu_psb_negative_support == true)
                {
                    act_v = GlobalVar.get_actual_voltage_string(device_index);
                    act_i_pos = GlobalVar.get_actual_current_psb_string(device_index);
                    act_p_pos = GlobalVar.get_actual_power_psb_string(device_index);
                }
                else
                {
                    act_v_s = GlobalVar.get_actual_voltage_string(device_index);
                    act_i_s_p = GlobalVar.get_actual_current_string(device_index);
                    act_p_s = GlobalVar.get_actual_power_string(device_index);
                }
                // When main_config_unit_show is false, the unit suffixes are removed so these
                // columns hold bare numbers. For example, the trailing A of a current string is
                // dropped.
                if (GlobalVar.main_config_unit_show == false)
                {
                    if (battery_simu_psb_negative_support == true)
                    {
                        act_v = act_v.Replace(GlobalVar.language_general_v, "");
                        act_i_pos = act_i_pos.Replace("A", "");
                        act_p_pos = act_p_pos.Replace(GlobalVar.language_general_w, "");
                    }
                    else
                    {
                        act_v_s = act_v_s.Replace(GlobalVar.language_general_v, "");
                        act_i_s_p = act_i_s_p.Replace("A", "");
                        act_p_s = act_p_s.Replace(GlobalVar.language_general_w, "");
                    }
                }

                // Decimal separators are replaced after the units are removed, so the numbers use
                // right_dot_local whatever the display formatting.
                if (battery_simu_psb_negative_support == true)
                {
                    act_v = act_v.Replace(wrong_dot_local, right_dot_local);
                    act_i_pos = act_i_pos.Replace(wrong_dot_local, right_dot_local);
                    act_p_pos = act_p_pos.Replace(wrong_dot_local, right_dot_local);
                }
                else
                {
                    act_v_s = act_v_s.Replace(wrong_dot_local, right_dot_local);
                    act_i_s_p = act_i_s_p.Replace(wrong_dot_local, right_dot_local);
                    act_p_s = act_p_s.Replace(wrong_dot_local, right_dot_local);
                }
                // SOC and temperature reuse the Temperature digit formatting and then get the same
                // separator swap.
                dev_soc = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Temperature, 0.0f, battery_simu_soc_from_dll);
                dev_soc = dev_soc.Replace(wrong_dot_local, right_dot_local);
                dev_temp = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Temperature, 0.0f, battery_simu_temperature_from_dll);
                dev_temp = dev_temp.Replace(wrong_dot_local, right_dot_local);
                // Resistance is cast to int, which truncates: 1500.9 becomes "1500". It needs no
                // separator swap.
                dev_internal_resistance = ((int)battery_simu_internal_resistance_from_dll).ToString();
                
                // Voltage, Current, Power
                if (battery_simu_psb_negative_support == true)
                {
                    record_line = record_line + (act_v) + GlobalVar.separate_symbol;
                    record_line = record_line + (act_i_pos) + GlobalVar.separate_symbol;
                    record_line = record_line + (act_p_pos) + GlobalVar.separate_symbol;
                }
                else
                {
                    record_line = record_line + (act_v_s) + GlobalVar.separate_symbol;
                    record_line = record_line + (act_i_s_p) + GlobalVar.separate_symbol;
                    record_line = record_line + (act_p_s) + GlobalVar.separate_symbol;
                }
                record_line = record_line + (dev_soc) + GlobalVar.separate_symbol;
                record_line = record_line + (dev_temp) + GlobalVar.separate_symbol;
                record_line = record_line + (dev_internal_resistance) + GlobalVar.separate_symbol;
                record_line = record_line + (act_o) + GlobalVar.separate_symbol;
                record_line = record_line + (mode_line) + GlobalVar.separate_symbol;
                record_line = record_line + (errors_line) + GlobalVar.separate_symbol;
                // Date and time form the last field, with no trailing separator.
                record_line = record_line + (GlobalVar.get_date() + " " + timestamp);

                return record_line;
            }
            catch
            {
                Debug.WriteLine("### Bat Simu ### make_a_logging_record_line() exception!");
                return record_line;
            }
        }

        /// <summary>
        /// Appends one record line to logging_file_name. It returns false only when
        /// check_logging_file_line_number reports false. Write failures go to the debug output and
        /// the method still returns true.
        /// </summary>
        private bool write_a_record_to_logging_file()
        {
            string record_line = "";
            // The record is built before the line-number check, so its readings are taken even
            // when the write is then refused.
            record_line = make_a_logging_record_line();

            if (check_logging_file_line_number() == false) return false;

            try
            {
                string checkFilePath = logging_file_name;

                // If the file has disappeared, it is recreated with only the header, so this
                // call's record is not written and the next call appends the first data line.
                if (!File.Exists(checkFilePath))
                {
                    File.Create(checkFilePath).Dispose();
                    using (TextWriter writer = new StreamWriter(checkFilePath))
                    {
                        // Uses the same header choice as button_start_log_Click, based on the
                        // temperature unit at the moment of recreation.
                        if (GlobalVar.temperature_unit_degree_c == true)
                            writer.WriteLine(GlobalVar.logging_header_celsius);
                        else
                            writer.WriteLine(GlobalVar.logging_header_fahrenheit);
                        writer.Close();
                    }
                }
                else
                {
                    // File.AppendText opens the file for appending, and the using block closes it
                    // after each record, so this method does not keep the file open between
                    // records.
                    using (StreamWriter sw = File.AppendText(checkFilePath))
                    {
                        sw.WriteLine(record_line);
                        sw.Close();
                    }
                }
            }
            catch
            {
                Debug.WriteLine("### Bat Simu ### Fail to write logging file for disk full or other error 1!");
            }
            // Reached both after a successful write and after a caught write failure.
            return true;
        }

        #endregion // End Logging
    }
}
