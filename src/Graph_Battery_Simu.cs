/*
 * Handles the user controls of the battery-simulator graph window: trigger text boxes, the
 * play/pause/stop images, the chart update interval spinners, saving recorded data to a text file,
 * and the chart context menu for colours, labels, plot styles and auto-scale. Trigger input is
 * filtered on each key press, then parsed and checked when the box loses focus, and either stored
 * or reverted. Almost every setting change is written to the ini file through
 * graph_write_user_setting_to_ini_file with its own GraphSettingType key, and visual changes end
 * with drawChart(winChartViewer1) so the chart shows them at once. dataRateTimer is the shared
 * running flag: its Enabled state decides button images, hover effects and whether saving is
 * allowed.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ChartDirector;

namespace Battery_Simulator
{
    public partial class Graph_Battery_Simu : Form
    {
        private void textBox_trigger_power_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only allow numbers for input
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && (e.KeyChar != '.') && (e.KeyChar != ','))
            {
                // Marking the event handled swallows the character, so it never reaches the text
                // box; both '.' and ',' pass so either decimal mark can be typed, and
                // textbox_set_trigger_value later swaps wrong_dot_local for right_dot_local before
                // parsing.
                e.Handled = true;
            }
        }

        private void textBox_trigger_power_Leave(object sender, EventArgs e)
        {
            // The power value is committed only when focus leaves the box, not on each key press,
            // so a half-typed number is never checked or saved.
            textbox_set_trigger_value(GlobalVar.Trigger_Type.Actual_Power);
        }

        // Set Trigger value from user input
        private void textbox_set_trigger_value(GlobalVar.Trigger_Type type)
        {
            string textbox_val = "";
            bool accepted = true;
            float val = 0;

            try
            {
                switch (type)
                {
                    case GlobalVar.Trigger_Type.Actual_Voltage: textbox_val = textBox_trigger_voltage.Text; break;
                    case GlobalVar.Trigger_Type.Actual_Current: textbox_val = textBox_trigger_current.Text; break;
                    case GlobalVar.Trigger_Type.Actual_Power: textbox_val = textBox_trigger_power.Text; break;
                    case GlobalVar.Trigger_Type.Soc: textbox_val = textBox_trigger_soc.Text; break;
                    case GlobalVar.Trigger_Type.Temperature: textbox_val = textBox_trigger_temperature.Text; break;
                    case GlobalVar.Trigger_Type.Resistance: textbox_val = textBox_trigger_resistance.Text; break;
                    default: Debug.WriteLine("### Graph ### Type Error 1"); break;
                }

                textbox_val = textbox_val.Replace(wrong_dot_local, right_dot_local);
                // Text such as "12.5" becomes 12.5f; empty or non-numeric text (e.g. "1.2.3",
                // which the key filter allows) throws here, skips every step below and leaves the
                // stored trigger and the typed text untouched.
                val = (float)Convert.ToDouble(textbox_val);

                switch (type)
                {
                    case GlobalVar.Trigger_Type.Actual_Voltage:
                        // The stored value and the ini file change only if
                        // graph_battery_simu_check_trigger accepts the value for this type.
                        accepted = graph_battery_simu_check_trigger(type, val);
                        if (accepted == true)
                        {
                            trigger_voltage_value = val;
                            graph_write_user_setting_to_ini_file(GraphSettingType.TRIGGER_VALUE_V);
                        }
                        // Runs whether or not the value was accepted, so a rejected entry is
                        // replaced by the previous stored value and the box always shows the value
                        // in force, formatted against graph_nominal_voltage.
                        textBox_trigger_voltage.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Voltage, graph_nominal_voltage, trigger_voltage_value);
                        break;
                    case GlobalVar.Trigger_Type.Actual_Current:
                        accepted = graph_battery_simu_check_trigger(type, val);
                        if (accepted == true)
                        {
                            trigger_current_value = val;
                            graph_write_user_setting_to_ini_file(GraphSettingType.TRIGGER_VALUE_A);
                        }
                        // Same accept-then-rewrite pattern as voltage, formatted against
                        // graph_nominal_current.
                        textBox_trigger_current.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current, graph_nominal_current, trigger_current_value);
                        break;
                    case GlobalVar.Trigger_Type.Actual_Power:
                        accepted = graph_battery_simu_check_trigger(type, val);
                        if (accepted == true)
                        {
                            trigger_power_value = val;
                            graph_write_user_setting_to_ini_file(GraphSettingType.TRIGGER_VALUE_W);
                        }
                        // Formatted against graph_nominal_power; a rejected power entry shows the
                        // last accepted power again.
                        textBox_trigger_power.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Power, graph_nominal_power, trigger_power_value);
                        break;
                    case GlobalVar.Trigger_Type.Soc:
                        accepted = graph_battery_simu_check_trigger(type, val);
                        if (accepted == true)
                        {
                            trigger_soc_value = val;
                            graph_write_user_setting_to_ini_file(GraphSettingType.TRIGGER_VALUE_SOC);
                        }
                        // SOC is shown with the Temperature output format and a nominal of 0, the
                        // same formatting the save routine uses for the SOC column.
                        textBox_trigger_soc.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Temperature, 0, trigger_soc_value);
                        break;
                    case GlobalVar.Trigger_Type.Temperature:
                        accepted = graph_battery_simu_check_trigger(type, val);
                        if (accepted == true)
                        {
                            trigger_temperature_value = val;
                            graph_write_user_setting_to_ini_file(GraphSettingType.TRIGGER_VALUE_TEMPERATURE);
                        }
                        // Temperature also passes 0 as the nominal value to the formatter.
                        textBox_trigger_temperature.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Temperature, 0, trigger_temperature_value);
                        break;
                    case GlobalVar.Trigger_Type.Resistance:
                        accepted = graph_battery_simu_check_trigger(type, val);
                        if (accepted == true)
                        {
                            trigger_resistance_value = val;
                            graph_write_user_setting_to_ini_file(GraphSettingType.TRIGGER_VALUE_RESISTANCE);
                        }
                        // Resistance on screen uses the Resistance_Battery format, while the saved
                        // file writes the resistance column with the Temperature format.
                        textBox_trigger_resistance.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Resistance_Battery, 0, trigger_resistance_value);
                        break;
                    default: Debug.WriteLine("### Graph ### Type Error 2"); break;
                }

                // Logs the parsed value even when it was rejected, so the log can show a number
                // that was not stored.
                Debug.WriteLine("### Graph ### Trigger type = {0}, value = {1}", (int)type, val);
            }
            catch
            {
                // Any exception in parsing, checking or writing the ini file ends here; the method
                // returns silently, leaving the box with whatever the user typed.
                Debug.WriteLine("### Graph ### textbox_set_trigger_value() exception!");
            }
        }

        // High level start/stop/pause handler
        private void set_button_enable_and_image()
        {
            // A running timer means acquisition is active: play is disabled, pause and stop are
            // enabled, and saving is blocked so the data lists are not written out while they are
            // in use.
            if (dataRateTimer.Enabled)
            {
                pictureBox_play.Enabled = false;
                pictureBox_play.Image = global::Battery_Simulator.Properties.Resources.button_play_grey_x48;

                pictureBox_pause.Enabled = true;
                pictureBox_pause.Image = global::Battery_Simulator.Properties.Resources.button_pause_light_black_x48;

                pictureBox_stop.Enabled = true;
                pictureBox_stop.Image = global::Battery_Simulator.Properties.Resources.button_stop_light_red_x48;

                button_save_data.Enabled = false;
            }
            else
            {
                // With the timer stopped, play is offered again and saving is allowed; pause and
                // stop are disabled and greyed in this branch whatever graph_state holds.
                pictureBox_play.Enabled = true;
                pictureBox_play.Image = global::Battery_Simulator.Properties.Resources.button_play_light_green_x48;

                pictureBox_pause.Enabled = false;
                pictureBox_pause.Image = global::Battery_Simulator.Properties.Resources.button_pause_grey_x48;

                pictureBox_stop.Enabled = false;
                pictureBox_stop.Image = global::Battery_Simulator.Properties.Resources.button_stop_solid_grey_x48;

                button_save_data.Enabled = true;
            }
        }

        private void pictureBox_play_Click(object sender, EventArgs e)
        {
            // The event is set before the handler runs because graph_start_stop_pause_handler
            // reads graph_event to decide what to do.
            graph_event = GraphEvent.USER_START;
            graph_start_stop_pause_handler();
            // Runs the data-rate callback once straight away rather than waiting for the first
            // timer tick, which could be a long interval away.
            graph_datarate_timer_call_back();
        }

        private void pictureBox_pause_Click(object sender, EventArgs e)
        {
            graph_event = GraphEvent.USER_PAUSE;
            // Only the event changes here; unlike play, no callback is run.
            graph_start_stop_pause_handler();
        }

        private void pictureBox_stop_Click(object sender, EventArgs e)
        {
            graph_event = GraphEvent.USER_STOP;
            // Stop goes through the same handler as play and pause, driven by graph_event.
            graph_start_stop_pause_handler();
        }
        
        /// <summary>
        /// Enables or disables the hour, minute, second and millisecond spinners together so the
        /// user cannot edit a custom interval while the fixed minimum is in force.
        /// </summary>
        private void enable_minimum_time(bool en)
        {
            numericUpDown_hour.Enabled = en;
            numericUpDown_min.Enabled = en;
            numericUpDown_sec.Enabled = en;
            numericUpDown_ms.Enabled = en;   
        }

        private void checkBox_minimum_CheckedChanged(object sender, EventArgs e)
        {
            // When the minimum mode is on, the spinners are locked and the timer uses
            // CHART_UPDATE_INTERVAL_MIN; when it is off, the timer returns to the spinner values,
            // which were kept unchanged meanwhile.
            minimum_interval_enable = checkBox_minimum.Checked;
            enable_minimum_time(!minimum_interval_enable);

            if (minimum_interval_enable) dataRateTimer.Interval = CHART_UPDATE_INTERVAL_MIN;
            else dataRateTimer.Interval = get_user_setup_interval();

            // Only the on/off flag is persisted here; the spinner values have their own keys.
            graph_write_user_setting_to_ini_file(GraphSettingType.INTERVAL_MIN_EN);
        }

        private int get_user_setup_interval()
        {
            // Combines the four stored interval fields, not the spinner controls, so the fields
            // must be updated before this is called.
            return GlobalVar.calculate_time_in_ms(chart_update_interval_hour, chart_update_interval_min, chart_update_interval_sec, chart_update_interval_ms);
        }

        /// <summary>
        /// Allows digits and control keys only, which keeps minus signs and decimal marks out of
        /// the whole-number interval spinners.
        /// </summary>
        private void numericUpDown_hour_KeyPress(object sender, KeyPressEventArgs e)
        {
            //Only allow Numbers input
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar)) e.Handled = true;
        }

        private void numericUpDown_hour_ValueChanged(object sender, EventArgs e)
        {
            // Order matters: store the field, clamp a zero interval, then set the timer from the
            // fields and persist.
            chart_update_interval_hour = (int)numericUpDown_hour.Value;
            check_interval_minimum();
            // dataRateTimer.Interval must be at least 1, so check_interval_minimum has to run
            // first to keep an all-zero interval from reaching it.
            dataRateTimer.Interval = get_user_setup_interval();
            graph_write_user_setting_to_ini_file(GraphSettingType.INTERVAL_HOUR);
        }

        private void numericUpDown_min_ValueChanged(object sender, EventArgs e)
        {
            // Same store, clamp, apply and persist sequence as the hour spinner.
            chart_update_interval_min = (int)numericUpDown_min.Value;
            check_interval_minimum();
            dataRateTimer.Interval = get_user_setup_interval();
            graph_write_user_setting_to_ini_file(GraphSettingType.INTERVAL_MINUTE);
        }

        private void numericUpDown_sec_ValueChanged(object sender, EventArgs e)
        {   
            // Same sequence for seconds; setting seconds back to 0 can trigger the millisecond
            // clamp if hours and minutes are also 0.
            chart_update_interval_sec = (int)numericUpDown_sec.Value;
            check_interval_minimum();
            dataRateTimer.Interval = get_user_setup_interval();
            graph_write_user_setting_to_ini_file(GraphSettingType.INTERVAL_SEC);
        }

        private void numericUpDown_ms_ValueChanged(object sender, EventArgs e)
        {
            // Same sequence for milliseconds; this is the field the minimum clamp may raise.
            chart_update_interval_ms = (int)numericUpDown_ms.Value;
            check_interval_minimum();
            dataRateTimer.Interval = get_user_setup_interval();
            graph_write_user_setting_to_ini_file(GraphSettingType.INTERVAL_MS);
        }

        /// <summary>
        /// Raises the millisecond field to CHART_UPDATE_INTERVAL_MIN when hours, minutes and
        /// seconds are all zero and the milliseconds are below it; e.g. with a minimum of 100 and 0
        /// h 0 m 0 s 20 ms, both the spinner and the field become 100, and with 1 s and 20 ms
        /// nothing changes.
        /// </summary>
        private void check_interval_minimum()
        {
            // Update chart for 100ms, if total time is 0
            if (chart_update_interval_hour == 0 && chart_update_interval_min == 0 && chart_update_interval_sec == 0)
            {
                if (chart_update_interval_ms < (CHART_UPDATE_INTERVAL_MIN))
                {
                    // Setting the spinner value raises numericUpDown_ms_ValueChanged again from
                    // inside this call; that nested run finds nothing to clamp, sets the interval
                    // and persists, and then the outer handler sets and persists the same value
                    // again.
                    numericUpDown_ms.Value = CHART_UPDATE_INTERVAL_MIN;
                    chart_update_interval_ms = CHART_UPDATE_INTERVAL_MIN;
                }
            }
        }

        private void pictureBox_play_MouseHover(object sender, EventArgs e)
        {
            // While running, play is disabled and grey, so hovering must not swap in a green
            // image.
            if (dataRateTimer.Enabled) return;
            pictureBox_play.Image = global::Battery_Simulator.Properties.Resources.button_play_solid_green_x48;
        }

        private void pictureBox_play_MouseLeave(object sender, EventArgs e)
        {
            // Restores the normal green image only in the stopped state, matching the image
            // set_button_enable_and_image uses there.
            if (dataRateTimer.Enabled) return;
            pictureBox_play.Image = global::Battery_Simulator.Properties.Resources.button_play_light_green_x48;
        }

        private void pictureBox_pause_MouseHover(object sender, EventArgs e)
        {
            // In the paused state the pause image is left as it is, so hovering does not change
            // it.
            if (GraphState.PAUSED == graph_state) return;

            // Pause has a hover effect only while the timer runs, the only state in which
            // set_button_enable_and_image enables it.
            if (!dataRateTimer.Enabled) return;
            pictureBox_pause.Image = global::Battery_Simulator.Properties.Resources.button_pause_black_x48;
        }

        private void pictureBox_pause_MouseLeave(object sender, EventArgs e)
        {
            if (GraphState.PAUSED == graph_state) return;

            if (!dataRateTimer.Enabled) return;
            pictureBox_pause.Image = global::Battery_Simulator.Properties.Resources.button_pause_light_black_x48;
        }

        private void pictureBox_stop_MouseHover(object sender, EventArgs e)
        {
            // The solid red stop image appears on hover while running or paused.
            if ((true == dataRateTimer.Enabled) || (GraphState.PAUSED == graph_state)) pictureBox_stop.Image = global::Battery_Simulator.Properties.Resources.button_stop_solid_red_x48;
        }

        private void pictureBox_stop_MouseLeave(object sender, EventArgs e)
        {
            // Restores the light red stop image under the same running-or-paused condition used on
            // hover.
            if ((true == dataRateTimer.Enabled) || (GraphState.PAUSED == graph_state)) pictureBox_stop.Image = global::Battery_Simulator.Properties.Resources.button_stop_light_red_x48;
        }

        private void button_save_data_Click(object sender, EventArgs e)
        {
            try
            {
                // The voltage list decides whether there is any data; when it is empty the user
                // gets a message and no dialog opens.
                if (list_actual_V.Count == 0)
                {
                    MessageBox.Show(GlobalVar.language_graph_no_data_to_save);
                    return;
                }

                // Starts the dialog in the public documents folder until a folder has been chosen
                // once, then in the last used folder.
                if ("" == graph_data_path) saveFileDialog_log.InitialDirectory = GlobalVar.USER_PUBLIC_DOC;
                else saveFileDialog_log.InitialDirectory = graph_data_path;
                // Clears the previous name so the dialog does not offer the last file again.
                saveFileDialog_log.FileName = "";

                if (saveFileDialog_log.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    Stream saveFile;
                    // Opening the chosen file through the dialog creates it or opens it, and it is
                    // closed at once because writing is done below by path.
                    if ((saveFile = saveFileDialog_log.OpenFile()) != null)
                    {
                        saveFile.Close();
                    }
                    else Debug.WriteLine("### SeqLog ### Create log file error!");

                    // Store user select folder path
                    graph_data_path = Path.GetDirectoryName(saveFileDialog_log.FileName);
                    // The folder is remembered and persisted before writing starts, so it is kept
                    // even if writing fails.
                    graph_write_user_setting_to_ini_file(GraphSettingType.DATA_PATH);

                    // Start to write file
                    File.Create(saveFileDialog_log.FileName).Dispose();
                    // File.Create above leaves an empty file (truncating any old one), and the
                    // StreamWriter opened on the same path overwrites from the start; if the write
                    // throws partway, the rows already written remain in the file.
                    using (TextWriter tw = new StreamWriter(saveFileDialog_log.FileName))
                    {
                        // The first line is the shared header from GlobalVar.graph_logging_header,
                        // so the column order below must match it.
                        tw.WriteLine(GlobalVar.graph_logging_header);
                        string line_string = "";

                        // Rows are indexed by the count of list_actual_V. The other five lists and
                        // timeStamps are read at the same index, so they must be at least as long.
                        // A shorter list throws, the catch below reports it, and the file is left
                        // holding only the rows written so far.
                        for (int i=0; i < list_actual_V.Count; i++)
                        {
                            line_string = "";
                            // Voltage, current and power are formatted against their nominal
                            // values, so the number of decimals follows the nominal value as on
                            // screen.
                            string data1 = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Voltage, graph_nominal_voltage, list_actual_V[i]);
                            string data2 = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current, graph_nominal_current, list_actual_A[i]);
                            string data3 = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Power, graph_nominal_power, list_actual_W[i]);
                            // SOC, temperature and resistance columns are all formatted with the
                            // Temperature output type and a nominal of 0.
                            string data4 = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Temperature, 0, list_soc[i]);
                            string data5 = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Temperature, 0, list_temperature[i]);
                            string data6 = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Temperature, 0, list_resistance[i]);

                            // Each value is formatted first and then its decimal mark is
                            // normalised.
                            data1 = data1.Replace(wrong_dot_local, right_dot_local);
                            data2 = data2.Replace(wrong_dot_local, right_dot_local);
                            data3 = data3.Replace(wrong_dot_local, right_dot_local);
                            data4 = data4.Replace(wrong_dot_local, right_dot_local);
                            data5 = data5.Replace(wrong_dot_local, right_dot_local);
                            data6 = data6.Replace(wrong_dot_local, right_dot_local);

                            // Each of the six values is followed by GlobalVar.separate_symbol, so
                            // the timestamp becomes the seventh field with no trailing separator.
                            line_string = line_string + data1 + GlobalVar.separate_symbol;
                            line_string = line_string + data2 + GlobalVar.separate_symbol;
                            line_string = line_string + data3 + GlobalVar.separate_symbol;
                            line_string = line_string + data4 + GlobalVar.separate_symbol;
                            line_string = line_string + data5 + GlobalVar.separate_symbol;
                            line_string = line_string + data6 + GlobalVar.separate_symbol;

                            // The time is written with hours, minutes, seconds and milliseconds,
                            // zero-padded, e.g. 09:05:03.007; the date part of the timestamp is
                            // not written.
                            line_string = line_string + timeStamps[i].ToString("HH:mm:ss.fff");

                            tw.WriteLine(line_string);
                        }

                        tw.Close();
                    }

                }
            }
            catch (Exception ex)
            {
                // Any I/O, access or indexing error during the save is shown to the user as its
                // message text.
                Debug.WriteLine("### Graph Dynamic ### button_save_data_Click() exception!");
                MessageBox.Show(ex.Message);
            }

        }

        private void item_background_black_Click(object sender, EventArgs e)
        {
            // Colours are held as 0xRRGGBB integers; a black background is paired with a white
            // timestamp colour so the time labels stay readable.
            graph_color_background = 0x000000;
            graph_color_time_stamp = 0xffffff;
            // The boolean is saved alongside the two colours under the one BACK_COLOR setting.
            graph_back_ground_white = false;

            graph_write_user_setting_to_ini_file(GraphSettingType.BACK_COLOR);
            drawChart(winChartViewer1);
        }

        private void item_background_white_Click(object sender, EventArgs e)
        {
            // The white theme mirrors the black one: white background, black timestamp text.
            graph_color_background = 0xffffff;
            graph_color_time_stamp = 0x000000;
            graph_back_ground_white = true;

            graph_write_user_setting_to_ini_file(GraphSettingType.BACK_COLOR);
            drawChart(winChartViewer1);
        }

        private void item_select_color_actual_V_Click(object sender, EventArgs e)
        {
            // The dialog opens on the checkbox's current text colour, because the checkbox label
            // doubles as the legend colour for that series.
            ColorDialog dialog_box = new ColorDialog();
            dialog_box.AllowFullOpen = true;
            dialog_box.ShowHelp = true;
            dialog_box.Color = checkBox_actual_voltage.ForeColor;

            if (dialog_box.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                checkBox_actual_voltage.ForeColor = dialog_box.Color;
                // The mask drops the .NET alpha byte and keeps only RGB, e.g. opaque red
                // 0xFFFF0000 becomes 0xFF0000; ChartDirector reads the top byte as transparency,
                // so keeping the 0xFF alpha would draw the line fully transparent.
                graph_color_actual_voltage = dialog_box.Color.ToArgb() & 0x00ffffff;
                graph_write_user_setting_to_ini_file(GraphSettingType.PLOT_COLOR_ACTUAL_V);
                drawChart(winChartViewer1);
            }
        }

        private void item_select_color_actual_A_Click(object sender, EventArgs e)
        {
            // Cancelling any of these colour dialogs leaves the colour, the ini file and the chart
            // unchanged.
            ColorDialog dialog_box = new ColorDialog();
            dialog_box.AllowFullOpen = true;
            dialog_box.ShowHelp = true;
            dialog_box.Color = checkBox_actual_current.ForeColor;

            if (dialog_box.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                checkBox_actual_current.ForeColor = dialog_box.Color;
                // Same alpha masking as the voltage colour, for the current series.
                graph_color_actual_current = dialog_box.Color.ToArgb() & 0x00ffffff;
                graph_write_user_setting_to_ini_file(GraphSettingType.PLOT_COLOR_ACTUAL_A);
                drawChart(winChartViewer1);
            }
        }

        private void item_select_color_actual_W_Click(object sender, EventArgs e)
        {
            ColorDialog dialog_box = new ColorDialog();
            dialog_box.AllowFullOpen = true;
            dialog_box.ShowHelp = true;
            dialog_box.Color = checkBox_actual_power.ForeColor;

            if (dialog_box.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                checkBox_actual_power.ForeColor = dialog_box.Color;
                // Same alpha masking, for the power series.
                graph_color_actual_power = dialog_box.Color.ToArgb() & 0x00ffffff;
                graph_write_user_setting_to_ini_file(GraphSettingType.PLOT_COLOR_ACTUAL_W);
                drawChart(winChartViewer1);
            }
        }

        private void item_select_color_soc_Click(object sender, EventArgs e)
        {
            ColorDialog dialog_box = new ColorDialog();
            dialog_box.AllowFullOpen = true;
            dialog_box.ShowHelp = true;
            dialog_box.Color = checkBox_soc.ForeColor;

            if (dialog_box.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                checkBox_soc.ForeColor = dialog_box.Color;
                // Same alpha masking, for the SOC series.
                graph_color_soc = dialog_box.Color.ToArgb() & 0x00ffffff;
                graph_write_user_setting_to_ini_file(GraphSettingType.PLOT_COLOR_SOC);
                drawChart(winChartViewer1);
            }
        }

        private void item_select_color_temperature_Click(object sender, EventArgs e)
        {
            ColorDialog dialog_box = new ColorDialog();
            dialog_box.AllowFullOpen = true;
            dialog_box.ShowHelp = true;
            dialog_box.Color = checkBox_temperature.ForeColor;

            if (dialog_box.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                checkBox_temperature.ForeColor = dialog_box.Color;
                // Same alpha masking, for the temperature series.
                graph_color_temperature = dialog_box.Color.ToArgb() & 0x00ffffff;
                graph_write_user_setting_to_ini_file(GraphSettingType.PLOT_COLOR_TEMPERATURE);
                drawChart(winChartViewer1);
            }
        }

        private void item_select_color_resistance_Click(object sender, EventArgs e)
        {
            ColorDialog dialog_box = new ColorDialog();
            dialog_box.AllowFullOpen = true;
            dialog_box.ShowHelp = true;
            dialog_box.Color = checkBox_resistance.ForeColor;

            if (dialog_box.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                checkBox_resistance.ForeColor = dialog_box.Color;
                // Same alpha masking, for the resistance series.
                graph_color_resistance = dialog_box.Color.ToArgb() & 0x00ffffff;
                graph_write_user_setting_to_ini_file(GraphSettingType.PLOT_COLOR_RESISTANCE);
                drawChart(winChartViewer1);
            }
        }

        private void item_auto_scale_y_Click(object sender, EventArgs e)
        {
            // Toggles auto-scaling of the Y axis, then saves the setting and redraws the chart
            // with the new scaling.
            if (graph_auto_scale_y == true) graph_auto_scale_y = false;
            else graph_auto_scale_y = true;

            graph_write_user_setting_to_ini_file(GraphSettingType.AUTO_SCALE_EN);
            drawChart(winChartViewer1);
        }

        private void item_clear_plot_Click(object sender, EventArgs e)
        {
            // Clears the recorded series through reset_graph_data and redraws; nothing is written
            // to the ini file, and saving afterwards finds an empty voltage list and reports no
            // data.
            reset_graph_data();
            drawChart(winChartViewer1);
        }

        private void item_show_label_actual_V_Click(object sender, EventArgs e)
        {
            // Each show-label item flips its own flag, persists it and redraws, so clicking twice
            // returns to the previous state.
            if (graph_show_label_actual_V == true) graph_show_label_actual_V = false;
            else graph_show_label_actual_V = true;

            graph_write_user_setting_to_ini_file(GraphSettingType.SHOW_LABEL_ACTUAL_V);
            drawChart(winChartViewer1);
        }

        private void item_show_label_actual_A_Click(object sender, EventArgs e)
        {
            // Same toggle, persist and redraw sequence for the current labels.
            if (graph_show_label_actual_A == true) graph_show_label_actual_A = false;
            else graph_show_label_actual_A = true;

            graph_write_user_setting_to_ini_file(GraphSettingType.SHOW_LABEL_ACTUAL_A);
            drawChart(winChartViewer1);
        }

        private void item_show_label_actual_W_Click(object sender, EventArgs e)
        {
            // Same toggle sequence for the power labels.
            if (graph_show_label_actual_W == true) graph_show_label_actual_W = false;
            else graph_show_label_actual_W = true;

            graph_write_user_setting_to_ini_file(GraphSettingType.SHOW_LABEL_ACTUAL_W);
            drawChart(winChartViewer1);
        }

        private void item_show_label_soc_Click(object sender, EventArgs e)
        {
            // Same toggle sequence for the SOC labels.
            if (graph_show_label_soc == true) graph_show_label_soc = false;
            else graph_show_label_soc = true;

            graph_write_user_setting_to_ini_file(GraphSettingType.SHOW_LABEL_SOC);
            drawChart(winChartViewer1);
        }

        private void item_show_label_temperature_Click(object sender, EventArgs e)
        {
            // Same toggle sequence for the temperature labels.
            if (graph_show_label_temperature == true) graph_show_label_temperature = false;
            else graph_show_label_temperature = true;

            graph_write_user_setting_to_ini_file(GraphSettingType.SHOW_LABEL_TEMPERATURE);
            drawChart(winChartViewer1);
        }

        private void item_show_label_resistance_Click(object sender, EventArgs e)
        {
            // Same toggle sequence for the resistance labels.
            if (graph_show_label_resistance == true) graph_show_label_resistance = false;
            else graph_show_label_resistance = true;

            graph_write_user_setting_to_ini_file(GraphSettingType.SHOW_LABEL_RESISTANCE);
            drawChart(winChartViewer1);
        }

        private void item_actual_V_line_Click(object sender, EventArgs e)
        {
            // Plot styles are stored as the int value of GraphPlotType; the line, dot and
            // curve-fit items of one series all write the same PLOT_TYPE setting key.
            graph_plot_type_actual_V = (int)GraphPlotType.LINE;
            graph_write_user_setting_to_ini_file(GraphSettingType.PLOT_TYPE_ACTUAL_V);
            drawChart(winChartViewer1);
        }

        private void item_actual_V_dot_Click(object sender, EventArgs e)
        {
            // The dot style replaces whichever style the voltage series had; there is one style
            // per series, not a combination.
            graph_plot_type_actual_V = (int)GraphPlotType.DOT;
            graph_write_user_setting_to_ini_file(GraphSettingType.PLOT_TYPE_ACTUAL_V);
            drawChart(winChartViewer1);
        }

        private void item_actual_V_curve_fit_Click(object sender, EventArgs e)
        {
            // Selects curve fitting for the voltage series; the choice takes effect at the redraw
            // below.
            graph_plot_type_actual_V = (int)GraphPlotType.CURVE_FIT;
            graph_write_user_setting_to_ini_file(GraphSettingType.PLOT_TYPE_ACTUAL_V);
            drawChart(winChartViewer1);
        }

        private void item_actual_A_line_Click(object sender, EventArgs e)
        {
            // The current series has its own style field and setting key, independent of voltage.
            graph_plot_type_actual_A = (int)GraphPlotType.LINE;
            graph_write_user_setting_to_ini_file(GraphSettingType.PLOT_TYPE_ACTUAL_A);
            drawChart(winChartViewer1);
        }

        private void item_actual_A_dot_Click(object sender, EventArgs e)
        {
            graph_plot_type_actual_A = (int)GraphPlotType.DOT;
            graph_write_user_setting_to_ini_file(GraphSettingType.PLOT_TYPE_ACTUAL_A);
            drawChart(winChartViewer1);
        }

        private void item_actual_A_curve_fit_Click(object sender, EventArgs e)
        {
            graph_plot_type_actual_A = (int)GraphPlotType.CURVE_FIT;
            graph_write_user_setting_to_ini_file(GraphSettingType.PLOT_TYPE_ACTUAL_A);
            drawChart(winChartViewer1);
        }

        private void item_actual_W_line_Click(object sender, EventArgs e)
        {
            // Same three-way style choice for the power series.
            graph_plot_type_actual_W = (int)GraphPlotType.LINE;
            graph_write_user_setting_to_ini_file(GraphSettingType.PLOT_TYPE_ACTUAL_W);
            drawChart(winChartViewer1);
        }

        private void item_actual_W_dot_Click(object sender, EventArgs e)
        {
            graph_plot_type_actual_W = (int)GraphPlotType.DOT;
            graph_write_user_setting_to_ini_file(GraphSettingType.PLOT_TYPE_ACTUAL_W);
            drawChart(winChartViewer1);
        }

        private void item_actual_W_curve_fit_Click(object sender, EventArgs e)
        {
            graph_plot_type_actual_W = (int)GraphPlotType.CURVE_FIT;
            graph_write_user_setting_to_ini_file(GraphSettingType.PLOT_TYPE_ACTUAL_W);
            drawChart(winChartViewer1);
        }

        private void item_soc_line_Click(object sender, EventArgs e)
        {
            // Same three-way style choice for the SOC series.
            graph_plot_type_soc = (int)GraphPlotType.LINE;
            graph_write_user_setting_to_ini_file(GraphSettingType.PLOT_TYPE_SOC);
            drawChart(winChartViewer1);
        }

        private void item_soc_dot_Click(object sender, EventArgs e)
        {
            graph_plot_type_soc = (int)GraphPlotType.DOT;
            graph_write_user_setting_to_ini_file(GraphSettingType.PLOT_TYPE_SOC);
            drawChart(winChartViewer1);
        }

        private void item_soc_curve_fit_Click(object sender, EventArgs e)
        {
            graph_plot_type_soc = (int)GraphPlotType.CURVE_FIT;
            graph_write_user_setting_to_ini_file(GraphSettingType.PLOT_TYPE_SOC);
            drawChart(winChartViewer1);
        }

        private void item_temperature_line_Click(object sender, EventArgs e)
        {
            // Same three-way style choice for the temperature series.
            graph_plot_type_temperature = (int)GraphPlotType.LINE;
            graph_write_user_setting_to_ini_file(GraphSettingType.PLOT_TYPE_TEMPERATURE);
            drawChart(winChartViewer1);
        }

        private void item_temperature_dot_Click(object sender, EventArgs e)
        {
            graph_plot_type_temperature = (int)GraphPlotType.DOT;
            graph_write_user_setting_to_ini_file(GraphSettingType.PLOT_TYPE_TEMPERATURE);
            drawChart(winChartViewer1);
        }

        private void item_temperature_curve_fit_Click(object sender, EventArgs e)
        {
            graph_plot_type_temperature = (int)GraphPlotType.CURVE_FIT;
            graph_write_user_setting_to_ini_file(GraphSettingType.PLOT_TYPE_TEMPERATURE);
            drawChart(winChartViewer1);
        }

        private void item_resistance_line_Click(object sender, EventArgs e)
        {
            // Same three-way style choice for the resistance series, ending like the others with a
            // persist and a redraw.
            graph_plot_type_resistance = (int)GraphPlotType.LINE;
            graph_write_user_setting_to_ini_file(GraphSettingType.PLOT_TYPE_RESISTANCE);
            drawChart(winChartViewer1);
        }

        private void item_resistance_dot_Click(object sender, EventArgs e)
        {
            graph_plot_type_resistance = (int)GraphPlotType.DOT;
            graph_write_user_setting_to_ini_file(GraphSettingType.PLOT_TYPE_RESISTANCE);
            drawChart(winChartViewer1);
        }

        private void item_resistance_curve_fit_Click(object sender, EventArgs e)
        {
            graph_plot_type_resistance = (int)GraphPlotType.CURVE_FIT;
            graph_write_user_setting_to_ini_file(GraphSettingType.PLOT_TYPE_RESISTANCE);
            drawChart(winChartViewer1);
        }

    }
}
