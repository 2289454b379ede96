/*
 * Drives the simulator window's periodic data logging to a text file, along with form handlers for
 * tabs, battery-simulation start and stop, cutoff and input options, device settings, remote-mode
 * probing and temperature units. Logging starts in start_logging, which arms timer_logging. Each
 * tick checks device error, state and connection, then starts a worker thread that builds one
 * record, moves to a serially numbered file when the current one passes the line limit, and writes
 * the record, adding a header if the file is new. The file path, interval, overwrite flag and
 * stop-on-error flag are shared fields that their change handlers write to an INI file. The
 * interval is rounded to whole 100 ms steps with a 100 ms floor. Device access follows an open,
 * query, close order, and timer1 is paused while the settings dialog holds the device.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Infralution.Localization;
using System.Resources;
using System.Diagnostics;


namespace Battery_Simulator
{
    public partial class Battery_Simulator : Form
    {
        /// <summary>
        /// Truncates the log and rewrites only the header row, but only when the file exists and
        /// overwrite mode is on. In append mode an existing file is left untouched. A missing file
        /// is only reported, since logging_write_thread creates it with a header on the first
        /// record.
        /// </summary>
        private void write_a_time_header_to_logging_file()
        {
            try
            {
                if (File.Exists(logging_file_name) == true)
                {
                    if (logging_file_overwrite == true)
                    {
                        // clear all, overwrite
                        File.WriteAllText(logging_file_name, string.Empty);
                        // WriteAllText with an empty string leaves a zero-length file, so the
                        // appended header becomes its first line.
                        using (StreamWriter sw = File.AppendText(logging_file_name))
                        {
                            if (GlobalVar.temperature_unit_degree_c == true) sw.WriteLine(GlobalVar.logging_header_celsius);
                            else sw.WriteLine(GlobalVar.logging_header_fahrenheit);
                            sw.Close();
                        }
                    }
                }
                else
                {
                    System.Diagnostics.Debug.WriteLine("### Bat Simu ### Logging file does not exist!");
                }
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### write_a_time_header_to_logging_file() exception!");
            }
        }

        /// <summary>
        /// Recomputes the three logging buttons and the status label from timer_logging.Enabled and
        /// whether the file exists. While running, only the start button stays enabled, because it
        /// then acts as the stop toggle. When stopped, New is always available, while Start and
        /// View need an existing file. start_logging relies on the disabled start button to refuse
        /// logging without a file.
        /// </summary>
        private void update_logging_button_and_status()
        {
            try
            {
                bool startLogging_enabled = false;
                bool viewLog_enabled = false;
                bool newLog_enabled = false;

                if (timer_logging.Enabled == true)
                {
                    newLog_enabled = false;
                    startLogging_enabled = true;
                    viewLog_enabled = false;
                    label_logging.Text = GlobalVar.language_log_is_running;
                }
                else // stop
                {
                    newLog_enabled = true;
                    if (File.Exists(logging_file_name) == true)
                    {
                        startLogging_enabled = true;
                        viewLog_enabled = true;
                    }

                    label_logging.Text = GlobalVar.language_log_stopped;
                }

                button_log_new.Enabled = newLog_enabled;
                button_start_log.Enabled = startLogging_enabled;
                button_view_log.Enabled = viewLog_enabled;
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### update_logging_button_and_status() exception!");
            }
        }

        /// <summary>
        /// Turns off the timer first so no further ticks start worker threads, then restores the
        /// start label and refreshes the buttons. Worker threads that have already started still
        /// finish their write.
        /// </summary>
        private void stop_logging()
        {
            try
            {
                timer_logging.Enabled = false;

                button_start_log.Text = GlobalVar.language_log_start;
                update_logging_button_and_status();
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### stop_logging() exception!");
            }
        }

        /// <summary>
        /// Arms periodic logging. The guards run in order: already running (the button shows the
        /// stop label), no usable file (the button is disabled), interval below 100 ms. Only after
        /// all three pass are the interval and timer set, the button relabelled and the header step
        /// run.
        /// </summary>
        private void start_logging()
        {
            try
            {
                // check if the first time logging
                if (button_start_log.Text == GlobalVar.language_log_stop)
                {
                    System.Diagnostics.Debug.WriteLine("### Bat Simu ### Logging is already runnung!");
                    return;
                }

                if (button_start_log.Enabled == false)
                {
                    System.Diagnostics.Debug.WriteLine("### Bat Simu ### Logging file is not available!");
                    return;
                }

                // enable logging
                if (logging_interval < 100)
                {
                    // check_milisec_minimum raises an all-zero hour/minute/second interval to at
                    // least 100 ms. This guard still refuses to start, leaving the timer off, if
                    // logging_interval ends up lower.
                    System.Diagnostics.Debug.WriteLine("### Bat Simu ### Logging interval is smaller than minimum!");
                    return;
                }
                timer_logging.Interval = logging_interval;
                timer_logging.Enabled = true;
                button_start_log.Text = GlobalVar.language_log_stop;

                update_logging_button_and_status();
                // The header step runs after the buttons are refreshed. In overwrite mode it
                // empties the file before the first record below is written.
                write_a_time_header_to_logging_file();

                // write @ first time
                if (write_a_record_to_logging_file() == false)
                {
                    // The first record is written synchronously on this thread rather than by a
                    // worker. If it fails, stop_logging reverses the timer and button changes made
                    // above.
                    stop_logging();
                    return;
                }
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### start_logging() exception!");
            }
        }

        /// <summary>
        /// Thread entry for the error popup. The argument must be a boxed int, which is the device
        /// index passed by timer_logging_Tick; anything else makes the cast throw.
        /// </summary>
        private void show_log_error_message_thread(Object info)
        {
            int id = (int)info;
            GlobalVar.show_log_error_message(id);
        }

        // add serial number if line number > 65000
        private bool check_logging_file_line_number()
        {
            // write file name configuration
            INIHelper iniProcess = new INIHelper(ini_file_name);

            try
            {
                // Returns true to let the caller write and false to skip. It counts the current
                // file's lines. Past 65500 lines it asks for a serially numbered name, switches
                // logging_file_name to it and saves the new path to the INI file. If that file
                // does not exist yet, logging_write_thread creates it with a header. Any exception
                // also returns false, which drops that record without stopping the timer.
                int line_number = GlobalVar.get_file_line_number(logging_file_name);
                if (line_number > 65500) //excel 65535, so stop before it
                {
                    // create next file name
                    string new_logging_file_name = GlobalVar.create_logging_file_name_with_serial_num(logging_file_name);
                    // An empty name from the serial-number helper means no further file name can
                    // be made; returning false drops this record, and logging stops once.
                    if ("" == new_logging_file_name)
                    {
                        // This method runs on a logging worker thread, so the stop and message are
                        // posted to the UI thread with BeginInvoke and not awaited, and the worker
                        // returns false at once. The else branch shows the message without
                        // stopping the timer.
                        if (this.InvokeRequired)
                            this.BeginInvoke((MethodInvoker)delegate
                            {
                                if (timer_logging.Enabled == false) return;
                                stop_logging();
                                MessageBox.Show(GlobalVar.language_seq_stop_by_max_file_num);
                            });
                        else
                            MessageBox.Show(GlobalVar.language_seq_stop_by_max_file_num);
                        return false;
                    }

                    logging_file_name = new_logging_file_name;

                    // write it to logging.ini
                    iniProcess.Write(GlobalVar.LOG_INI_SEC, GlobalVar.LOG_INI_KEY_PATH, logging_file_name);
                }
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### check_logging_file_line_number() exception!");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Worker body started by timer_logging_Tick for each record. It builds the record line
        /// first, then runs the rotation check, then writes. The Object argument is not read. A
        /// false rotation result drops only this record.
        /// </summary>
        private void logging_write_thread(Object info)
        {
            string logging_record_line = "";
            logging_record_line = make_a_logging_record_line();

            // check if to change file name
            if (check_logging_file_line_number() == false)
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### logging_write_thread line number error!");
                return;
            }

            // update logging_file_name
            string logging_file_name_bak = logging_file_name;

            // The path is copied once after rotation, so every step below uses the same name even
            // if another thread changes logging_file_name meanwhile.
            try
            {
                // Create file if it is none exist
                if (!File.Exists(logging_file_name_bak))
                {
                    // File.Create returns an open FileStream, and disposing it releases the handle
                    // so the StreamWriter below can open the same path. That writer then fills the
                    // empty file with the header and this first record.
                    File.Create(logging_file_name_bak).Dispose();

                    using (TextWriter tw = new StreamWriter(logging_file_name_bak))
                    {
                        if (GlobalVar.temperature_unit_degree_c == true) tw.WriteLine(GlobalVar.logging_header_celsius);
                        else tw.WriteLine(GlobalVar.logging_header_fahrenheit);
                        tw.WriteLine(logging_record_line);
                        tw.Close();
                    }
                }
                else // append
                {
                    // AppendText opens the file for each record and closes it at the end of the
                    // using block, so no handle stays open between ticks. Any IO failure, such as
                    // a full disk or the file being in use, is caught below and drops only this
                    // record.
                    using (StreamWriter sw = File.AppendText(logging_file_name_bak))
                    {
                        sw.WriteLine(logging_record_line);
                        sw.Close();
                    }
                }
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### Fail to write logging file for disk full or other error 2!");
                return;
            }
        }

        /// <summary>
        /// Runs on each logging interval and checks in order. A search in progress turns only the
        /// timer off. A device error shows a popup and, with stop-on-error, writes one final record
        /// and stops, unless is_detection_error_without_alarm_set reports true. Masked device-state
        /// bits do the same under stop-on-error. A lost connection stops with a message and no
        /// record. Otherwise one record is written. Each record is written by a new thread, so file
        /// IO stays off the UI thread.
        /// </summary>
        private void timer_logging_Tick(object sender, EventArgs e)
        {
            try
            {
                if (GlobalVar.search_with_open_function == true)
                {
                    // Only the timer is turned off on this path; the start button label and the
                    // status label are not updated here.
                    timer_logging.Enabled = false;
                    return;
                }

                bool isDetectionErrorWithoutAlarmSet;

                // error
                if (GlobalVar.is_device_error(device_index) == true)
                {
                    // This is read only when a device error is present. When it is true, the
                    // stop-on-error branch is skipped and the tick goes on to the state,
                    // connection and normal-write steps.
                    isDetectionErrorWithoutAlarmSet = GlobalVar.is_detection_error_without_alarm_set(device_index);

                    // no popup when simulation is running
                    if (battery_simu_is_running == false)
                    {
                        // popup window to notice user
                        ParameterizedThreadStart ts = new ParameterizedThreadStart(show_log_error_message_thread);
                        Thread popup_msg = new Thread(ts);
                        // The popup runs on its own thread, so the tick returns without waiting
                        // for the message to be dismissed.
                        popup_msg.Start(device_index);
                    }

                    if (isDetectionErrorWithoutAlarmSet == false)
                    {
                        if (logging_stop_on_error == true)
                        {
                            // write a error record
                            ParameterizedThreadStart ts = new ParameterizedThreadStart(logging_write_thread);
                            Thread worker = new Thread(ts);
                            // The final record's worker is started before stop_logging turns the
                            // timer off. The write path does not check the timer, so that record
                            // is still written.
                            worker.Start(device_index);

                            System.Diagnostics.Debug.WriteLine("### Bat Simu ### Stop logging for error!");
                            stop_logging();
                            return;
                        }
                    }
                }

                // device state error bits => warning
                UInt32 status = GlobalVar.mDeviceInfo.getDeviceState(device_index);
                // Any set bit within the mask counts. Without stop-on-error the tick falls through
                // and the record is written normally.
                if ((status & 0x3FFF8000u) != 0)
                {
                    if (logging_stop_on_error == true)
                    {
                        // write a error record
                        ParameterizedThreadStart ts = new ParameterizedThreadStart(logging_write_thread);
                        Thread worker = new Thread(ts);
                        worker.Start(device_index);

                        System.Diagnostics.Debug.WriteLine("### Bat Simu ### Stop logging for error 2!");
                        stop_logging();
                        return;
                    }
                }

                // The disconnect check comes after the error checks, so under stop-on-error an
                // error record takes priority over the disconnect message.
                if (GlobalVar.mDeviceInfo.getDisconnect(device_index) == true)
                {
                    stop_logging();
                    MessageBox.Show(GlobalVar.language_log_communicate_err);
                    return;
                }

                // no error, normal => write a record for each interval
                ParameterizedThreadStart ts1 = new ParameterizedThreadStart(logging_write_thread);
                Thread worker1 = new Thread(ts1);
                worker1.Start(device_index);
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### timer_logging_Tick() exception!");
            }
        }

        /// <summary>
        /// Normalizes the interval fields and saves the total. A millisecond value that is not a
        /// multiple of 100 rounds to the nearest 100, with halves going up: 149 gives (199/100)*100
        /// = 100, and 150 gives 200. When hours, minutes and seconds are all zero, milliseconds are
        /// raised to at least 100. For example, 0:0:0 with 40 ms rounds to 0 and is then set to
        /// 100. With any larger unit nonzero, 0 ms is allowed.
        /// </summary>
        private void check_milisec_minimum()
        {
            try
            {
                if (logging_interval_ms % 100 != 0)
                {
                    System.Diagnostics.Debug.WriteLine("### Bat Simu ### Set it N x 100 ms!");

                    logging_interval_ms = ((logging_interval_ms + 50) / 100) * 100; //round to N x 100
                    // Setting the control's Value raises numericUpDown_ms_ValueChanged when the
                    // value changes, which re-enters this method. That nested pass sees a multiple
                    // of 100 and only recomputes and saves; this outer pass then does the same
                    // again.
                    numericUpDown_ms.Value = logging_interval_ms;
                }

                if ((logging_interval_hour == 0) && (logging_interval_min == 0) && (logging_interval_sec == 0))
                {
                    if (logging_interval_ms < 100) // check min range
                    {
                        numericUpDown_ms.Value = 100;
                        logging_interval_ms = 100;
                    }
                }

                // logging_interval is the value start_logging compares with 100 and loads into
                // timer_logging.Interval. It is saved to the INI file as a decimal string.
                logging_interval = GlobalVar.calculate_time_in_ms(logging_interval_hour, logging_interval_min, logging_interval_sec, logging_interval_ms);

                string interval_str = logging_interval.ToString();

                // write file name configuration
                INIHelper iniProcess = new INIHelper(ini_file_name);
                iniProcess.Write(GlobalVar.LOG_INI_SEC, GlobalVar.LOG_INI_KEY_INTERVAL, interval_str);

            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### check_milisec_minimum() exception!");
            }
        }

        /// <summary>
        /// Each of the four spinner handlers copies its value into the matching field and reruns
        /// the normalization, so after any change the saved total reflects all four fields.
        /// </summary>
        private void numericUpDown_hour_ValueChanged(object sender, EventArgs e)
        {
            logging_interval_hour = (int)numericUpDown_hour.Value;
            check_milisec_minimum();
        }

        private void numericUpDown_min_ValueChanged(object sender, EventArgs e)
        {
            logging_interval_min = (int)numericUpDown_min.Value;
            check_milisec_minimum();
        }

        private void numericUpDown_sec_ValueChanged(object sender, EventArgs e)
        {
            logging_interval_sec = (int)numericUpDown_sec.Value;
            check_milisec_minimum();
        }

        private void numericUpDown_ms_ValueChanged(object sender, EventArgs e)
        {
            logging_interval_ms = (int)numericUpDown_ms.Value;

            check_milisec_minimum();
        }

        /// <summary>
        /// Stored as "1" or "0" in the INI file. timer_logging_Tick reads the field on each tick,
        /// so a change applies to a running log from the next interval.
        /// </summary>
        private void checkBox_stop_log_on_error_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                logging_stop_on_error = checkBox_stop_log_on_error.Checked;

                string stop_log_err_str = "";

                if (logging_stop_on_error == true) stop_log_err_str = "1";
                else stop_log_err_str = "0";

                INIHelper iniProcess = new INIHelper(ini_file_name);
                iniProcess.Write(GlobalVar.LOG_INI_SEC, GlobalVar.LOG_INI_KEY_STOP_LOG_ON_ERR, stop_log_err_str);
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### checkBox_stop_log_on_error_CheckedChanged() exception!");
            }
        }

        /// <summary>
        /// The overwrite and append boxes are kept opposite. Setting the other box raises its
        /// CheckedChanged, which sets this one to the value it already has. The exchange ends there
        /// because CheckedChanged fires only on a real change. This handler is the one that writes
        /// the overwrite flag to the INI file.
        /// </summary>
        private void checkBox_log_overW_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
               // only one is choosen
                checkBox_log_attach.Checked = !checkBox_log_overW.Checked;

                // write to file name configuration
                logging_file_overwrite = checkBox_log_overW.Checked;

                string ow_str = "";
                if (logging_file_overwrite == true) ow_str = "1";
                else ow_str = "0";

                INIHelper iniProcess = new INIHelper(ini_file_name);
                iniProcess.Write(GlobalVar.LOG_INI_SEC, GlobalVar.LOG_INI_KEY_OVERWRITE, ow_str);

                Debug.WriteLine("### Bat Simu ### checkBox_log_overW_CheckedChanged()");
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### checkBox_log_overW_CheckedChanged() exception!");
            }
        }

        /// <summary>
        /// Only the field is updated here. When the assignment below flips the overwrite box, that
        /// box's handler runs and does the INI write.
        /// </summary>
        private void checkBox_log_attach_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // only one is choosen
                checkBox_log_overW.Checked = !checkBox_log_attach.Checked;

                // write file name configuration
                logging_file_overwrite = checkBox_log_overW.Checked;

                Debug.WriteLine("### Bat Simu ### checkBox_log_attach_CheckedChanged()");
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### checkBox_log_attach_CheckedChanged() exception!");
            }
        }

        /// <summary>
        /// Lets the user pick a new log file and starts it fresh. The dialog opens in the public
        /// documents folder when no file is set. It opens in the current file's folder with the
        /// name preselected when that file exists, or in that folder with no name when it does not.
        /// After OK, the chosen file is created or truncated and given only a header, even if it
        /// already held data. The start and view buttons then follow whether it exists, and the
        /// path is stored and saved.
        /// </summary>
        private void button_log_new_Click(object sender, EventArgs e)
        {
            try
            {
                if ("" == logging_file_name)
                {
                    // at first time
                    saveFileDialog_arbitrary.InitialDirectory = GlobalVar.USER_PUBLIC_DOC;
                    saveFileDialog_arbitrary.FileName = "";
                }
                else if (File.Exists(logging_file_name))
                {
                    saveFileDialog_arbitrary.InitialDirectory = System.IO.Path.GetDirectoryName(logging_file_name);
                    saveFileDialog_arbitrary.FileName = System.IO.Path.GetFileName(logging_file_name);
                }
                else
                {
                    saveFileDialog_arbitrary.InitialDirectory = System.IO.Path.GetDirectoryName(logging_file_name);
                    saveFileDialog_arbitrary.FileName = "";
                }


                if (saveFileDialog_arbitrary.ShowDialog() == DialogResult.OK)
                {
                    Stream fileStream;
                    // OpenFile creates the file if needed. The stream is closed at once because
                    // the writing is done below through File.Create and a StreamWriter.
                    if ((fileStream = saveFileDialog_arbitrary.OpenFile()) != null)
                    {
                        fileStream.Close();
                    }
                    else
                    {
                        System.Diagnostics.Debug.WriteLine("### Bat Simu ### Creaet log file error!");
                    }

                    // stream
                    File.Create(saveFileDialog_arbitrary.FileName).Dispose(); 

                    // add headers
                    using (TextWriter tw = new StreamWriter(saveFileDialog_arbitrary.FileName))
                    {
                        if (GlobalVar.temperature_unit_degree_c == true) tw.WriteLine(GlobalVar.logging_header_celsius);
                        else tw.WriteLine(GlobalVar.logging_header_fahrenheit);
                        tw.Close();
                    }

                    button_start_log.Enabled = File.Exists(saveFileDialog_arbitrary.FileName);
                    button_view_log.Enabled = button_start_log.Enabled;

                    set_logging_file_name(saveFileDialog_arbitrary.FileName);
                }
            }
            catch (Exception ex)
            {
                // Failures here are also shown to the user with the exception message, not only
                // written to debug output.
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### button_log_new_Click() exception!");
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Hands the stored path to Process.Start only when it is non-empty and the file exists;
        /// otherwise the user is prompted to select a log file.
        /// </summary>
        private void button_view_log_Click(object sender, EventArgs e)
        {
            try
            {
                if (("" != logging_file_name) && (File.Exists(logging_file_name)))
                    System.Diagnostics.Process.Start(logging_file_name);
                else
                    MessageBox.Show(GlobalVar.language_seq_select_log_file);
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### button_view_log_Click() exception!");
            }
        }

        /// <summary>
        /// Maps the selected tab page to battery_simu_feature_type, which
        /// Battery_Simulator_SizeChanged reads. Changes that arrive while timer1_first_tick is
        /// still set are ignored, so the type keeps its previous value. Selecting the Device tab
        /// also refreshes the input mode at once.
        /// </summary>
        private void tabControl_battery_simu_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (timer1_first_tick == true)
                {
                    // if tick same time, will be skipped
                    System.Diagnostics.Debug.WriteLine("### Bat Simu ### tabControl_SelectedIndexChanged() timer1_first_tick is not done. Ignored!");
                    return;
                }

                if (this.tabControl_battery_simu.SelectedTab == this.tabControl_battery_simu.TabPages[tabPage_name_battery_simu])
                {
                    battery_simu_feature_type = GlobalVar.BatterySimuFeatureType.Battery_Simu;
                    System.Diagnostics.Debug.WriteLine("### Bat Simu ### User selct BS");
                }
                else if (this.tabControl_battery_simu.SelectedTab == this.tabControl_battery_simu.TabPages[tabPage_name_device])
                {
                    battery_simu_feature_type = GlobalVar.BatterySimuFeatureType.Device;

                    battery_simu_set_input_mode_by_remote_and_status();

                    System.Diagnostics.Debug.WriteLine("### Bat Simu ### User selct device");
                }
                else if (this.tabControl_battery_simu.SelectedTab == this.tabControl_battery_simu.TabPages[tabPage_name_logging])
                {
                    battery_simu_feature_type = GlobalVar.BatterySimuFeatureType.Logging;
                    System.Diagnostics.Debug.WriteLine("### Bat Simu ### User selct Logging");
                }
                else
                {
                    System.Diagnostics.Debug.WriteLine("### Bat Simu ### SelectedIndexChanged() type error!");
                }
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### tabControl_battery_simu_SelectedIndexChanged() exception!");
            }
        }

        /// <summary>
        /// Start sequence: connection, then the license via battery_simulation_dongle, then the
        /// start command. Any failed step returns and leaves the UI stopped. Only a successful
        /// command switches the buttons to running, starts the stopwatch that the stop handler
        /// reads, and refreshes the input mode.
        /// </summary>
        private void battery_simu_start_handler()
        {
            try
            {
                if (GlobalVar.device_connect_ok == false)
                {
                    MessageBox.Show(GlobalVar.language_bs_no_device_connected);
                    return;
                }

                battery_simu_license_ok = battery_simulation_dongle();
                if (battery_simu_license_ok == false)
                {
                    MessageBox.Show(GlobalVar.language_bs_license_not_valid);
                    return;
                }

                bool run_ret = battery_simu_send_start_cmd_new();
                if (run_ret == true)
                {
                    battery_simu_set_start_stop_button_enable_and_image(false, true); // running
                    // Start resumes from whatever time the stopwatch holds. The stop handler
                    // resets it after reading, so each run is timed from zero.
                    battery_simu_stopWatch.Start();

                    battery_simu_set_input_mode_by_remote_and_status();
                }
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### battery_simu_start_handler() exception!");
            }
        }

        /// <summary>
        /// The UI is switched to the stopped state even when the stop command fails; the failure
        /// only goes to debug output.
        /// </summary>
        private void battery_simu_stop_handler()
        {
            try
            {
                bool run_ret = battery_simu_send_stop_cmd_new();
                if (run_ret == false)
                {
                    Debug.WriteLine("### Bat Simu ### battery_simu_stop_handler() error!!!");
                }

                battery_simu_set_start_stop_button_enable_and_image(true, false); // stop

                TimeSpan stopElapsed = battery_simu_stopWatch.Elapsed;
                // Prints four two-digit fields: days, hours, minutes and seconds. For example, 1
                // day 2 h 3 min 4 s prints as 01:02:03:04, and a day count of 100 or more prints
                // with more digits.
                string test_time = String.Format("{0:00}:{1:00}:{2:00}:{3:00}",
                        stopElapsed.Days, stopElapsed.Hours, stopElapsed.Minutes, stopElapsed.Seconds);
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### Total test time = " + test_time);
                
                battery_simu_stopWatch.Reset();

                battery_simu_refresh_terminal_ui_by_status();
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### battery_simu_stop_handler() exception!");
            }
        }

        private void _cultureManager_UICultureChanged(System.Globalization.CultureInfo newCulture)
        {
            UpdateLanguage();
        }

        private void UpdateLanguage() // for future use, letter translate dynamic
        {
            System.Globalization.CultureInfo currentCulture = Infralution.Localization.CultureManager.ApplicationUICulture;
        }

        // sizechanged() will be call before WindowState is changed
        private void Battery_Simulator_SizeChanged(System.Object sender, System.EventArgs e)
        {
            // Only a return to the Normal window state with the Device feature active refreshes
            // the input mode. The minimized and maximized branches do nothing.
            if (this.WindowState == FormWindowState.Minimized)
            {
            }

            if (this.WindowState == FormWindowState.Normal)
            {
                if (GlobalVar.BatterySimuFeatureType.Device == battery_simu_feature_type)
                    battery_simu_set_input_mode_by_remote_and_status();
            }
          
            if (this.WindowState == FormWindowState.Maximized)
            {
            }
        }

        /// <summary>
        /// Each cutoff checkbox copies its state into its enable field and enables or disables the
        /// matching text box. Nothing is sent to the device here.
        /// </summary>
        private void checkBox_battery_simu_cutoff_current_CheckedChanged(object sender, EventArgs e)
        {
            battery_simu_cutoff_current_enable = checkBox_battery_simu_cutoff_current.Checked;
            textBox_battery_simu_cutoff_current.Enabled = battery_simu_cutoff_current_enable;
        }

        private void checkBox_battery_simu_cutoff_lower_CheckedChanged(object sender, EventArgs e)
        {
            battery_simu_cutoff_lower_enable = checkBox_battery_simu_cutoff_lower.Checked;
            textBox_battery_simu_cutoff_lower.Enabled = battery_simu_cutoff_lower_enable;
        }

        private void checkBox_battery_simu_cutoff_upper_CheckedChanged(object sender, EventArgs e)
        {
            battery_simu_cutoff_upper_enable = checkBox_battery_simu_cutoff_upper.Checked;
            textBox_battery_simu_cutoff_upper.Enabled = battery_simu_cutoff_upper_enable;
            Debug.WriteLine("### Bat Simu ### cutoff_upper_enable = {0}", battery_simu_cutoff_upper_enable);
        }

        /// <summary>
        /// Pushes the flag to the device info object first. Turning it on forces the initial state:
        /// SOC is set to 100 and the initial temperature to the default for the current unit, both
        /// shown in their text boxes and the temperature also in the DLL label. Both boxes are then
        /// locked and the start and stop buttons disabled. Turning it off only unlocks the two
        /// boxes; the buttons are not re-enabled here.
        /// </summary>
        private void checkBox_battery_simu_internal_resistance_CheckedChanged(object sender, EventArgs e)
        {
            battery_simu_internal_resistance_enable = checkBox_battery_simu_internal_resistance.Checked;
            textBox_battery_simu_internal_resistance.Enabled = battery_simu_internal_resistance_enable;

            GlobalVar.mDeviceInfo.setBatterySimuInternalResistanceEn(device_index, battery_simu_internal_resistance_enable);

            if (battery_simu_internal_resistance_enable == true)
            {
                // 100% soc
                battery_simu_set_one_parameter(GlobalVar.BatterySimuUserInputType.Initial_soc, (float)100.0, 0); 
                string data_string = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Temperature, 0.0F, battery_simu_soc);
                textBox_battery_simu_initial_soc.Text = data_string;

                // 23, 73.4
                float default_temperature = 0;
                if (GlobalVar.temperature_unit_degree_c == true)
                {
                    default_temperature = GlobalVar.BATTERY_SIMU_TEMP_DEFAULT_C;
                }
                else
                {
                    default_temperature = GlobalVar.BATTERY_SIMU_TEMP_DEFAULT_F;
                }

                // The text boxes show the stored values that battery_simu_set_one_parameter leaves
                // in battery_simu_soc and battery_simu_initial_temp, not the literals passed in.
                battery_simu_set_one_parameter(GlobalVar.BatterySimuUserInputType.Initial_temp, default_temperature, 0);
                data_string = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Temperature, 0.0F, battery_simu_initial_temp);
                textBox_battery_simu_initial_temp.Text = data_string;
                label_battery_simu_dll_temperature_value.Text = data_string;

                textBox_battery_simu_initial_soc.Enabled = false;
                textBox_battery_simu_initial_temp.Enabled = false;
                battery_simu_set_start_stop_button_enable_and_image(false, false);
            }
            else
            {
                textBox_battery_simu_initial_soc.Enabled = true;
                textBox_battery_simu_initial_temp.Enabled = true;
            }
        }

        /// <summary>
        /// Enter commits the typed current at once. SuppressKeyPress also keeps the key from
        /// reaching KeyPress and the control.
        /// </summary>
        private void textBox_user_current_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.Handled = true;
                e.SuppressKeyPress = true; // suppress sound
                battery_simu_set_user_input(GlobalVar.BatterySimuUserInputType.User_current);
            }
        }

        /// <summary>
        /// The filter checks characters only, not their order or count, so text such as "1-2.3.4"
        /// can still be typed. Digits, '.', ',', '-' and control keys such as Backspace are let
        /// through.
        /// </summary>
        private void textBox_user_current_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsControl(e.KeyChar)
                && !Char.IsDigit(e.KeyChar)
                && (e.KeyChar != '.')
                && (e.KeyChar != ',')
                && (e.KeyChar != '-'))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Leaving the box commits the value the same way Enter does, so a focus change also
        /// applies an edited value.
        /// </summary>
        private void textBox_user_current_Leave(object sender, EventArgs e)
        {
            battery_simu_set_user_input(GlobalVar.BatterySimuUserInputType.User_current);
        }

        /// <summary>
        /// Keeps the form flag, the device info setting and the text box enablement in step.
        /// </summary>
        private void checkBox_user_current_CheckedChanged(object sender, EventArgs e)
        {
            battery_simu_user_current_enable = checkBox_user_current.Checked;
            GlobalVar.mDeviceInfo.setBatterySimuUserCurrentEn(device_index, battery_simu_user_current_enable);
            textBox_user_current.Enabled = battery_simu_user_current_enable;
        }

        /// <summary>
        /// Hands the device to the Settings dialog and refuses while a simulation runs. Otherwise
        /// timer1 is stopped and the device closed before the modal dialog, with 100 ms pauses
        /// around it, and the device is then reopened. On a failed reopen the device is closed
        /// again, and timer1 is restarted in both cases.
        /// </summary>
        private void button_settings_Click(object sender, EventArgs e)
        {
            try
            {
                if (battery_simu_is_running == true)
                {
                    System.Diagnostics.Debug.WriteLine("### Bat Simu ### Ignore settings while battery simulation is running!");
                    return;
                }

                timer1.Enabled = false;
                GlobalVar.mDeviceInfo.closeDevice(device_index);
                Thread.Sleep(100);

                mSettings = new Settings(device_index);

                // ShowDialog blocks until the dialog closes. The form is disposed right after
                // because closing a modally shown form does not dispose it.
                mSettings.ShowDialog();
                mSettings.Dispose();
                Thread.Sleep(100);

                if (GlobalVar.mDeviceInfo.openDevice(device_index) == false)
                {
                    GlobalVar.mDeviceInfo.closeDevice(device_index); // when connecting to master port, A330 will be false because of single mode
                    System.Diagnostics.Debug.WriteLine("### Bat Simu ### Settings open device error!");
                }

                timer1.Enabled = true;
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### button_settings_Click() exception!");
            }
        }

        private void button_update_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Looks up the device's class ID in GlobalVar.ClassId, skipping entries that do not parse
        /// as integers. On a match it sets the result to true and fills ClassInfo_HMI, ClassInfo_KE
        /// and ClassInfo_LT from fields 1, 2 and 3 of the ';'-separated ClassInfo entry, each split
        /// on ':'. The loop does not stop at a match, so a later matching entry overwrites the
        /// arrays.
        /// </summary>
        private bool IsDeviceSupported()
        {
            bool isSupport = false;

            try
            {
                int classId = GlobalVar.mDeviceInfo.getClassID(device_index);

                for (int i = 0; i < GlobalVar.ClassId.Length; i++)
                {
                    int x = 0;
                    string temp = null;
                    string[] tmp = new string[5];

                    if (Int32.TryParse(GlobalVar.ClassId[i], out x) == true)
                    {
                        if (classId == x)
                        {
                            isSupport = true;
                            temp = GlobalVar.ClassInfo[i];
                            tmp = temp.Split(';');

                            // Class info = HMI:UB,ST;KE:IQ,SX;LT:SL,IL;
                            GlobalVar.ClassInfo_HMI = tmp[1].Split(':');
                            GlobalVar.ClassInfo_KE = tmp[2].Split(':');
                            GlobalVar.ClassInfo_LT = tmp[3].Split(':');
                        }
                    }
                }
            }
            catch 
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### IsDeviceSupported() exception!");
            }

            return isSupport;
        }

        /// <summary>
        /// Opens the device, checks the master state and remote permission, and closes the device
        /// again. Each normal return after a successful open closes the device and clears IsShow.
        /// It returns true only when the device opened, was not blocked by the master check, and
        /// accepted remote mode. An exception returns false.
        /// </summary>
        private bool update_check_master_and_open()
        {
            try
            {
                if (GlobalVar.mDeviceInfo.openDevice(device_index) == false)
                {
                    GlobalVar.mDeviceInfo.closeDevice(device_index);
                    return false;
                }

                GlobalVar.mDeviceInfo.setIsShow(device_index, true);

                if (GlobalVar.mDeviceInfo.getIsMasterSlaveAdvanceSupport(device_index) == true)
                {
                    byte[] power_flag = null;
                    power_flag = GlobalVar.mDeviceInfo.sendMOBUSCommand(device_index, GlobalVar.GET_CONTROL);
                    // When both low bits of byte 4 are set (value 3), the update is refused with a
                    // message. A null reply makes the index throw, which the catch turns into
                    // false.
                    if (((power_flag[4]) & 0x03) == 3)
                    {
                        MessageBox.Show(GlobalVar.language_main_update_not_ok_by_master);
                        GlobalVar.mDeviceInfo.closeDevice(device_index);
                        GlobalVar.mDeviceInfo.setIsShow(device_index, false);
                        return false;
                    }
                }

                bool nAllowRemote = device_can_be_set_in_remote();
                GlobalVar.mDeviceInfo.closeDevice(device_index);
                GlobalVar.mDeviceInfo.setIsShow(device_index, false);

                if (nAllowRemote) return true;
                return false;
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### update_check_master_and_open() exception!");
                return false;
            }
        }

        // this function assume device is already open
        private bool device_can_be_set_in_remote()
        {
            // Expects the device to be open already. It sends REMOTE_ON and treats a null reply,
            // or an error code above 0x10, as refusal and shows a message. Otherwise REMOTE_OFF is
            // sent at once, and its reply is not checked. An exception also returns false.
            bool bAllowRemote = true;
            byte[] remote_recByte = null;

            //Make sure the terminal allows setting in remote mode.
            try
            {
                remote_recByte = GlobalVar.mDeviceInfo.sendMOBUSCommand(device_index, GlobalVar.REMOTE_ON);
                if ((null == remote_recByte) || (remote_recByte[GlobalVar.MB_RET_Error_code_index] > 0x10))
                {
                    MessageBox.Show(GlobalVar.language_terminal_can_not_set_remote);
                    bAllowRemote = false;
                }
                else //To recover the device to original status
                {
                    remote_recByte = GlobalVar.mDeviceInfo.sendMOBUSCommand(device_index, GlobalVar.REMOTE_OFF);
                }
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### device_can_be_set_in_remote() exception!");
                bAllowRemote = false;
            }

            return bAllowRemote;
        }

        // set/clear variables
        private void button_open_Click(object sender, EventArgs e)
        {
            // Selects an existing file to continue logging into. Unlike New, the file is not
            // truncated or given a header here. A header is added later only by the overwrite step
            // in start_logging, or when the file is missing at write time. The initial folder
            // follows the same three cases as button_log_new_Click.
            try
            {
                if ("" == logging_file_name)
                {
                    // at first time
                    openFileDialog_arbitrary.InitialDirectory = GlobalVar.USER_PUBLIC_DOC;
                    openFileDialog_arbitrary.FileName = "";
                }
                else if (File.Exists(logging_file_name))
                {
                    openFileDialog_arbitrary.InitialDirectory = System.IO.Path.GetDirectoryName(logging_file_name);
                    openFileDialog_arbitrary.FileName = System.IO.Path.GetFileName(logging_file_name);
                }
                else
                {
                    openFileDialog_arbitrary.InitialDirectory = System.IO.Path.GetDirectoryName(logging_file_name);
                    openFileDialog_arbitrary.FileName = "";
                }

                openFileDialog_arbitrary.FileName = "";
                if (openFileDialog_arbitrary.ShowDialog() == DialogResult.OK)
                {
                    button_start_log.Enabled = File.Exists(openFileDialog_arbitrary.FileName);
                    button_view_log.Enabled = button_start_log.Enabled;

                    // Start and view follow whether the chosen file exists. set_logging_file_name
                    // then stores and saves the path.
                    set_logging_file_name(openFileDialog_arbitrary.FileName);
                }
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### button_log_open_Click() exception!");
            }
        }

        /// <summary>
        /// The label shows only the file name, while the field holds the full path that the logging
        /// code reads and writes. The path is saved under the logging INI key through the
        /// iniReader_ini field rather than a new INIHelper.
        /// </summary>
        private void set_logging_file_name(string file_name)
        {
            label_log_file_name.Text = System.IO.Path.GetFileName(file_name);
            logging_file_name = file_name;

            // write file name configuration
            iniReader_ini.Write(GlobalVar.LOG_INI_SEC, GlobalVar.LOG_INI_KEY_PATH, logging_file_name);
        }

        /// <summary>
        /// The stored initial temperature is in the current UI unit. When the unit flag is
        /// Fahrenheit it is converted to Celsius before being sent, so the device info setter
        /// receives Celsius in both cases.
        /// </summary>
        private void battery_simu_temperature_set_dll_initial()
        {
            float dll_run_temperature = battery_simu_initial_temp;

            try
            {
                if (GlobalVar.temperature_unit_degree_c == false)
                    dll_run_temperature = GlobalVar.battery_simu_temperature_unit_convert_f_to_c(battery_simu_initial_temp);

                GlobalVar.mDeviceInfo.setBatterySimuInitialTemp(device_index, dll_run_temperature);
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### battery_simu_temperature_set_dll_initial() exception!");
            }
        }


        /// <summary>
        /// Applies the same conversion as battery_simu_temperature_set_dll_initial to the ambient
        /// temperature.
        /// </summary>
        private void battery_simu_temperature_set_dll_ambient()
        {
            float dll_run_temperature = battery_simu_ambient_temp;

            try
            {
                if (GlobalVar.temperature_unit_degree_c == false)
                    dll_run_temperature = GlobalVar.battery_simu_temperature_unit_convert_f_to_c(battery_simu_ambient_temp);

                GlobalVar.mDeviceInfo.setBatterySimuAmbientTemp(device_index, dll_run_temperature);
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### battery_simu_temperature_set_dll_ambient() exception!");
            }
        }

        /// <summary>
        /// Converts the three stored temperatures to match the unit flag, so it must run after the
        /// flag has been switched. A flag now set to Celsius means the stored values are still in
        /// Fahrenheit and are converted from F to C. Calling it twice for one switch would convert
        /// the values twice.
        /// </summary>
        private void battery_simu_temperature_conversion()
        {
            try
            {
                if (GlobalVar.temperature_unit_degree_c == true) // f to c
                {
                    battery_simu_initial_temp = GlobalVar.battery_simu_temperature_unit_convert_f_to_c(battery_simu_initial_temp);
                    battery_simu_ambient_temp = GlobalVar.battery_simu_temperature_unit_convert_f_to_c(battery_simu_ambient_temp);
                    battery_simu_temperature_from_dll = GlobalVar.battery_simu_temperature_unit_convert_f_to_c(battery_simu_temperature_from_dll);
                }
                else // c to f
                {
                    battery_simu_initial_temp = GlobalVar.battery_simu_temperature_unit_convert_c_to_f(battery_simu_initial_temp);
                    battery_simu_ambient_temp = GlobalVar.battery_simu_temperature_unit_convert_c_to_f(battery_simu_ambient_temp);
                    battery_simu_temperature_from_dll = GlobalVar.battery_simu_temperature_unit_convert_c_to_f(battery_simu_temperature_from_dll);
                }
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### battery_simu_temperature_conversion() exception!");
            }
        }

        /// <summary>
        /// The UI refresh for the detected type runs only when the dongle check leaves the license
        /// valid.
        /// </summary>
        private void button_refresh_Click(object sender, EventArgs e)
        {
            battery_simu_detect_dongle_and_type();

            if (battery_simu_license_ok == true)
            {
                battery_simu_refresh_ui_and_settings_when_type_switching();
            }
        }

        /// <summary>
        /// Standard form disposal: the designer's components container is disposed only on an
        /// explicit Dispose call, and the base Form then releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    } // class Battery_Simulator
} // namespace Battery_Simulator
