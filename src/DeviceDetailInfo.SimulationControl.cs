/*
 * Runs two timer-driven test state machines for one device. The first is a battery simulation: it
 * reads the device's actual current, steps a battery model with it and writes the model's voltage
 * back. The second is a SAS run that steps through enabled static percentage and voltage settings
 * first and then enabled dynamic profile rows. Each machine keeps a state and event pair; the
 * public Start methods create a timer and set STOPPED with START_TEST, and every tick dispatches
 * on the pair to a handler that does one step and sets the pair for the next tick. The SAS path
 * runs check settings, then load setting, then device monitor, and loops back to load setting
 * until both lists are done; its tick and Stop_SAS share one lock. The DEBUG define keeps the
 * Debug.WriteLine trace calls compiled in for this file.
 */
#define DEBUG

using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Timers;
using System.IO.Ports;
using System.Management;
using Microsoft.Win32;

namespace Battery_Simulator
{
    public partial class DeviceDetailInfo
    {
        #region Functions for battery simulation
        /// <summary>
        /// Start device battery simulation handler
        /// </summary>
        private void battery_simu_start_test_handler()
        {
            try
            {
                Debug.WriteLine("### Device ### -------> Flow 1 : Start");
                // Runs on the first tick after Start_Battery_Simu and only switches the pair to
                // RUNNING with DEVICE_MONITOR, so the first simulation step happens on the
                // following tick.
                battery_simu_set_state_event(GlobalVar.StateBatterySimu.RUNNING, GlobalVar.EventBatterySimu.DEVICE_MONITOR);
            }
            catch
            {
                Debug.WriteLine("### Device ### battery_simu_start_test_handler() exception! device_index = {0}", _index);
            }
        }

        /// <summary>
        /// Stop device battery simulation handler
        /// </summary>
        private void battery_simu_stop_handler()
        {
            try
            {
                Debug.WriteLine("### Device ### -------> Flow 3 : Stop");

                // The timer is stopped before the pair changes, so no further ticks dispatch; the
                // new pair STOPPED with STOP_TEST would only be logged as an event error if
                // another tick arrived.
                device_stop_battery_simu();
                battery_simu_set_state_event(GlobalVar.StateBatterySimu.STOPPED, GlobalVar.EventBatterySimu.STOP_TEST);
            }
            catch
            {
                Debug.WriteLine("### Device ### battery_simu_stop_handler() exception! device_index = {0}", _index);
            }
        }

        /// <summary>
        /// Stop device battery simulation handler
        /// </summary>
        private void battery_simu_stop_by_error_handler()
        {
            try
            {
                Debug.WriteLine("### Device ### -------> Flow 4 : Stop by error");

                // Same teardown as the normal stop; only the recorded event differs,
                // STOP_BY_ERROR, so the final pair shows how the run ended.
                device_stop_battery_simu();
                battery_simu_set_state_event(GlobalVar.StateBatterySimu.STOPPED, GlobalVar.EventBatterySimu.STOP_BY_ERROR);
            }
            catch
            {
                Debug.WriteLine("### Device ### battery_simu_stop_by_error_handler() exception! device_index = {0}", _index);
            }
        }

        /// <summary>
        /// Device monitor handler (battery simulation)
        /// </summary>
        private void battery_simu_device_monitor_handler()
        {
            try
            {
                // A disabled device ends the run: the pair becomes RUNNING with STOP_BY_ERROR so
                // the next tick runs the error stop, and the message box holds this callback until
                // the user closes it.
                if (!_Enable)
                {
                    battery_simu_set_state_event(GlobalVar.StateBatterySimu.RUNNING, GlobalVar.EventBatterySimu.STOP_BY_ERROR);
                    Debug.WriteLine("### Device ### battery_simu_device_monitor_handler() detects disconnect! device_index = {0}", _index);
                    MessageBox.Show(GlobalVar.language_general_detect_disconnect_short);
                    return;
                }                

                // Refreshes _ActualCurrent from the device before the sign convention below is
                // applied to it.
                device_read_status_actual();
                // The model takes positive current as charge and negative as discharge; the
                // branches below map each device type's reading onto that, e.g. a PSB without sink
                // support reading 5.0 gives -5.0, a discharge.
                float actual_current = 0.0f;

                // positive current : charge
                // negative current : discharge
                if (_ModelName.Contains("EL")) // EL series
                    actual_current = _ActualCurrent; // positive value is charge
                else if(_IsPsbNegativeSupport) // PSB-72xxA with sink current
                {
                    // With sink support the sink-mode flag picks the sign, keeping the reading
                    // positive (charge) in sink mode and negating it (discharge) otherwise.
                    if(_Operation_Mode_sink)
                        actual_current = _ActualCurrent; // positive value is charge
                    else
                        actual_current = -_ActualCurrent; // negative value is discharge
                }
                else // PSB-72xxA without sink current
                    actual_current = -_ActualCurrent; // negative value is discharge
                
                // if user current
                if (device_battery_simu_user_current_enable)
                    actual_current = device_battery_simu_user_current;

                // When the user current is enabled it has already replaced the measured value
                // above, so the model runs on the user value whatever the device reports.
                device_battery_simu_data.inputs.current = actual_current;
                // init = false
                // data = device_battery_simu_data
                // results = device_battery_simu_results
                device_battery_simu_data.inputs.ambient_temperature = device_battery_simu_ambient_temp;
                // Zero current counts as charging, since only a strictly negative value clears the
                // flag.
                if (actual_current >= 0 )
                    device_battery_simu_charging = true;
                else
                    device_battery_simu_charging = false;

                // The model is stepped with init set to false, continuing from the state held in
                // device_battery_simu_data, and writes its outputs into
                // device_battery_simu_results.
                bool status = Battery_Simulator.battery_simulation_calculate(false, ref device_battery_simu_data, device_battery_simu_results);
                
                // Result slots are read by position: 0 state of charge, 1 voltage, 2 temperature,
                // 3 internal resistance, each narrowed to float.
                device_battery_simu_soc_from_dll = (float)device_battery_simu_results[0];
                device_battery_simu_voltage_from_dll = (float)device_battery_simu_results[1];
                device_battery_simu_temperature_from_dll = (float)device_battery_simu_results[2];
                device_battery_simu_internal_resistance_from_dll = (float) device_battery_simu_results[3];
                // Counts completed model steps; device_stop_battery_simu multiplies it by the
                // timer interval to report the total run time.
                device_battery_simu_calculation_counter++;

                // set new voltage
                byte[] MOBUS_frame = new byte[512];
                ushort channel_or_address = 0;
                channel_or_address = 500;
                // The model voltage is scaled against _NominalVoltage into the ushort form the
                // device takes, then written to register 500 in a write-single-registers frame.
                ushort u = GlobalVar.RealValueToPercentValue(device_battery_simu_voltage_from_dll, _NominalVoltage);
                int len = GlobalVar.mDeviceInfo.createMOBUSCommand(0, (int)GlobalVar.CtrlCode.WRITE_SINGLE_REGISTERS, channel_or_address, u, MOBUS_frame);
                // createMOBUSCommand fills the 512-byte scratch buffer and returns the frame
                // length; only those bytes are copied out and sent.
                byte[] cmd_in_array = new byte[len];
                Array.Copy(MOBUS_frame, 0, cmd_in_array, 0, len);
                byte[] reply_in_array = GlobalVar.mDeviceInfo.sendMOBUSCommand(_index, cmd_in_array);
                // A null reply or an error-code byte above 16 is only logged; the run continues
                // and a fresh voltage is written on the next tick.
                if (null == reply_in_array || reply_in_array[GlobalVar.MB_RET_Error_code_index] > 16)
                    Debug.WriteLine("### Device ### Battery simu set new voltage reply error!");
                
                bool status_output = true;
                if (_Output)
                    status_output = true;
                else
                    status_output = false;

                // When the device output is off the run ends through STOP_BY_ERROR on the next
                // tick; the voltage for this tick has already been written.
                if (false == status_output)
                {
                    battery_simu_set_state_event(GlobalVar.StateBatterySimu.RUNNING, GlobalVar.EventBatterySimu.STOP_BY_ERROR);
                    Debug.WriteLine("### Device ### battery_simu_device_monitor_handler() detect output off!");
                    return;
                }
            }
            catch
            {
                Debug.WriteLine("### Device ### battery_simu_device_monitor_handler() exception!");
                // Any exception in the step, from the model call or the frame handling, ends the
                // run the same way as a disconnect.
                battery_simu_set_state_event(GlobalVar.StateBatterySimu.RUNNING, GlobalVar.EventBatterySimu.STOP_BY_ERROR);
            }
        }

    /// <summary>
    /// Start the SAS device
    /// </summary>
    /// <returns></returns>
    public bool Start_SAS()
        {
            try
            {
                // Clears the error flag left by an earlier run before the record buffers and the
                // timer are set up.
                en50530_sas_stop_by_error = false;

                // Rebuilds every one of the 576000 record slots with a fresh object whose index is
                // its position plus one, so a new run never sees records from the previous one.
                for (uint i = 0; i < 576000; i++)
                {
                    en50530_sas_pv_record_data_array[i] = new FGPvRecordData();
                    en50530_sas_pv_record_data_array[i].index = i + 1;
                }

                // init efficiency
                for (int i = 0; i < 8; i++)
                    for (int j = 0; j < 3; j++)
                        en50530_sas_static_test_result_efficiency_array[i, j] = 999.999f;

                // The 8x3 static and 50-entry dynamic result arrays are filled with 999.999f, so
                // any entry this run does not reach keeps that fill value rather than a number
                // from an earlier run; the sizes match the 8 percentages, 3 voltage columns and 50
                // dynamic rows walked in en50530_sas_check_setting_handler.
                for (int i = 0; i < 50; i++)
                {
                    en50530_sas_dynamic_test_result_efficiency_array[i] = 999.999f;
                    en50530_sas_dynamic_test_result_energy_array[i] = 999.999f;
                }

                // A new System.Timers.Timer is created on each start; its Elapsed handler runs on
                // a thread-pool thread, which is why Timer_SAS_Event takes en50530_sas_lock.
                Timer_SAS = new System.Timers.Timer();
                Timer_SAS.Interval = (double) GlobalVar.timer_SAS_interval;
                Timer_SAS.Elapsed += new ElapsedEventHandler(Timer_SAS_Event);
                Timer_SAS.Enabled = true;

                // The stopwatch is only created here; en50530_sas_load_setting_handler starts it
                // for each test step and the monitor resets it when a step ends.
                stopWatch_elapsed = new System.Diagnostics.Stopwatch();

                en50530_sas_status_running = true;
                // STOPPED with START_TEST makes the first tick run en50530_sas_start_test_handler,
                // which moves on to CHECK_SETTING.
                en50530_sas_set_state_event(GlobalVar.StateSAS.STOPPED, GlobalVar.EventSAS.START_TEST);

                return true;
            }
            catch
            {
                Debug.WriteLine("### Device ### Start_SAS() exception! device_index = {0}", _index);

                // On failure the timer is disabled if it was created and the running flag is
                // cleared, so the caller sees false.
                if (null != Timer_SAS)
                    Timer_SAS.Enabled = false;

                en50530_sas_status_running = false;
                return false;
            }
        }

        /// <summary>
        /// Stop the SAS device
        /// </summary>
        public void Stop_SAS()
        {
            // Uses the same lock as Timer_SAS_Event, so teardown and a tick never interleave.
            lock (en50530_sas_lock)
            try
            {
                // With no timer, as before any successful Start_SAS or after an earlier Stop_SAS,
                // the method returns without writing to the device or touching the stopwatch.
                if (null == Timer_SAS)
                {
                    Debug.WriteLine("### Device ### Stop_SAS() null == Timer_SAS!! Device index = {0}", _index);
                    return;
                }

                // A running tick finishes before this point. The timer is disposed and set to null
                // before the PV start coil is cleared, so later ticks do not re-enable it.
                Timer_SAS.Enabled = false;
                Timer_SAS.Dispose();
                Timer_SAS = null;

                en50530_sas_status_running = false;

                // if SAS testing, then stop MOD_ADDR_PV_START
                ushort data = 0;
                // Writes 0 to coil 12000, the same coil en50530_sas_load_setting_handler sets to
                // 0xFF00 to start a step; a failed write is only logged.
                bool ret_val = device_write_single_coil(data, 12000);
                if (false == ret_val)
                {
                    Debug.WriteLine("### Device ### Stop_SAS() MOD_ADDR_PV_START cmd error! device_index = {0}", _index);
                }

                // Resetting the stopwatch before the refresh sets the current-step elapsed time to
                // 0, so overall progress is recomputed from the completed steps alone.
                stopWatch_elapsed.Reset();
                en50530_sas_refresh_time_elapsed();
            }
            catch
            {
                Debug.WriteLine("### Device ### Stop_SAS() exception! device_index = {0}", _index);

                if (null != Timer_SAS)
                    Timer_SAS.Enabled = false;

                en50530_sas_status_running = false;

                stopWatch_elapsed.Reset();
            }
        }

        /// <summary>
        /// Set event battery simulation start/stop state
        /// </summary>
        /// <param name="new_state"></param>
        /// <param name="new_event"></param>
        private void battery_simu_set_state_event(GlobalVar.StateBatterySimu new_state, GlobalVar.EventBatterySimu new_event)
        {
            // Only records the pair; nothing runs until the next tick reads it in
            // timer_battery_simu_callback, so a handler's chosen next step always takes effect one
            // tick later.
            battery_simu_start_stop_state = new_state;
            battery_simu_start_stop_event = new_event;
        }

        /// <summary>
        /// Battery simulation timer callback
        /// </summary>
        private void timer_battery_simu_callback()
        {
            try
            {
                // STOPPED accepts only START_TEST; RUNNING accepts STOP_TEST, STOP_BY_ERROR and
                // DEVICE_MONITOR; any other combination is logged and left unchanged, so the same
                // log repeats each tick until something sets a new pair.
                switch (battery_simu_start_stop_state)
                {
                    case GlobalVar.StateBatterySimu.STOPPED:
                        switch (battery_simu_start_stop_event)
                        {
                            case GlobalVar.EventBatterySimu.START_TEST:
                                battery_simu_start_test_handler();
                                break;
                            default:
                                Debug.WriteLine("### Device ### State STOPPED event error! device_index = {0}", _index);
                                break;
                        }
                        break;
                    case GlobalVar.StateBatterySimu.RUNNING:
                        switch (battery_simu_start_stop_event)
                        {
                            case GlobalVar.EventBatterySimu.STOP_TEST:
                                battery_simu_stop_handler();
                                break;
                            case GlobalVar.EventBatterySimu.STOP_BY_ERROR:
                                battery_simu_stop_by_error_handler();
                                break;
                            case GlobalVar.EventBatterySimu.DEVICE_MONITOR:
                                battery_simu_device_monitor_handler();
                                break;
                            default:
                                Debug.WriteLine("### Device ### State RUNNING event error! device_index = {0}", _index);
                                break;
                        }
                        break;
                    default:
                        Debug.WriteLine("### Device ### battery_simu_start_stop_state error! device_index = {0}", _index);
                        break;
                }
            }
            catch
            {
                Debug.WriteLine("### Device ### timer_battery_simu_callback() exception! device_index = {0}", _index);
            }
        }

        //start battery simulation        
        /// <summary>
        /// Start the battery simulation device
        /// </summary>
        /// <returns></returns>
        public bool Start_Battery_Simu()
        {
            try
            {
                // Both counters are cleared on each start, so the total reported by
                // device_stop_battery_simu covers only this run.
                device_battery_simu_calculation_counter = 0;
                device_battery_simu_calculation_total_ms = 0;

                My_Timer.ElapsedTimerDelegate timerDelegate =
                            new My_Timer.ElapsedTimerDelegate(timer_battery_simu_callback);
                // The timer calls timer_battery_simu_callback every device_battery_simu_time; the
                // callback does all device and model work, so this method only arms it.
                timer_battery_simu = new My_Timer(3, device_battery_simu_time, timerDelegate);
                timer_battery_simu.Start();

                battery_simu_status_running = true;
                // STOPPED with START_TEST makes the first dispatch run
                // battery_simu_start_test_handler.
                battery_simu_set_state_event(GlobalVar.StateBatterySimu.STOPPED, GlobalVar.EventBatterySimu.START_TEST);

                Debug.WriteLine("### Device ### Start_Battery_Simu() : timer interval = {0}", device_battery_simu_time);
                return true;
            }
            catch
            {
                Debug.WriteLine("### Device ### Start_Battery_Simu() exception! device_index = {0}", _index);

                if (null != timer_battery_simu)
                    timer_battery_simu.Stop();

                battery_simu_status_running = false;

                return false;
            }
        }

        /// <summary>
        /// Stop the battery simulation device
        /// </summary>
        private void device_stop_battery_simu()
        {
            try
            {
                // Total time is the interval times the completed steps, e.g. a 100 ms interval
                // after 250 steps gives 25000 ms; it is computed even when the timer is missing.
                device_battery_simu_calculation_total_ms = device_battery_simu_time * device_battery_simu_calculation_counter;
                Debug.WriteLine("### Device ### device_stop_battery_simu() : calculation counter = {0}, calculation_total_ms = {1}", device_battery_simu_calculation_counter, device_battery_simu_calculation_total_ms);

                if (null == timer_battery_simu)
                {
                    Debug.WriteLine("### Device ### device_stop_battery_simu() null == Timer_Battery_Simu!! Device index = {0}", _index);
                    return;
                }

                // Stopping the timer ends the callbacks; the caller sets the final state pair
                // afterwards.
                timer_battery_simu.Stop();
                battery_simu_status_running = false;
            }
            catch
            {
                Debug.WriteLine("### Device ### device_stop_battery_simu() exception! device_index = {0}", _index);
                if (null != timer_battery_simu)
                    timer_battery_simu.Stop();

                battery_simu_status_running = false;
            }
        }

        public void device_stop_battery_simu_from_ui()
        {
            try
            {
                // The UI only posts STOP_TEST; the stop itself runs on the next timer tick, so the
                // timer and the device are handled only from the callback.
                battery_simu_set_state_event(GlobalVar.StateBatterySimu.RUNNING, GlobalVar.EventBatterySimu.STOP_TEST);
            }
            catch
            {
                Debug.WriteLine("### Device ### device_stop_battery_simu_from_ui() exception!");
            }            
        }

        #endregion

        #region Functions for Europe Standard SAS
        /// <summary>
        /// Serializes Timer_SAS_Event with Stop_SAS so the timer cannot be disposed in the middle
        /// of a tick.
        /// </summary>
        private readonly object en50530_sas_lock = new object();

    private bool en50530_sas_set_op_mode(GlobalVar.FgMode mode, bool enable)
        {
            ushort MOBUS_addr;
            ushort data;
            string error_msg = "";
            try
            {
                // While _Operation_Mode is true, no coil is written and false is returned for
                // every mode.
                if (true == _Operation_Mode)
                {
                    Debug.WriteLine("### Device ### en50530_sas_set_op_mode() : Do not send CMD when device is in UIR mode! device_index = {0}", _index);
                    return false;
                }

                // Each mode maps to its own coil address; an unknown mode returns false before
                // anything is sent.
                switch (mode)
                {
                    case GlobalVar.FgMode.ARB_U:
                        MOBUS_addr = 851;
                        error_msg = GlobalVar.language_fg_can_not_set_u_i_mode;
                        break;
                    case GlobalVar.FgMode.ARB_I:
                        MOBUS_addr = 852;
                        error_msg = GlobalVar.language_fg_can_not_set_u_i_mode;
                        break;
                    case GlobalVar.FgMode.TABLE_UI:
                        MOBUS_addr = 854;
                        error_msg = GlobalVar.language_fg_can_not_set_ui_pv_mode;
                        break;
                    case GlobalVar.FgMode.TABLE_IU:
                        error_msg = GlobalVar.language_fg_can_not_set_ui_pv_mode;
                        MOBUS_addr = 855;
                        break;
                    case GlobalVar.FgMode.TABLE_PV:
                        MOBUS_addr = 426;
                        error_msg = GlobalVar.language_fg_can_not_set_ui_pv_mode;
                        break;
                    default:
                        Debug.WriteLine("### Device ### en50530_sas_set_op_mode() mode error! device_index = {0}", _index);
                        return false;
                }

                // 0xff << 8 gives 0xFF00 to turn the coil on and 0x0000 to turn it off, the same
                // two values this file uses for coil 12000.
                if (enable)
                    data = 0xff << 8;
                else
                    data = 0x00;
                return device_write_single_coil(data, MOBUS_addr);
            }
            catch
            {
                Debug.WriteLine("### Device ### en50530_sas_set_op_mode() exception! device_index = {0}", _index);
                return false;
            }
        }

        /// <summary>
        /// SAS timer callback (state machine)
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private void Timer_SAS_Event(Object source, ElapsedEventArgs e)
        {
            lock (en50530_sas_lock)
            try
            {
                // The timer stays disabled for the whole dispatch, so a slow handler, such as a
                // device exchange or an open message box, does not pile up ticks; it is re-enabled
                // at the end.
                Timer_SAS.Enabled = false;
				// STOPPED accepts only START_TEST; RUNNING accepts the stop, error-stop, monitor,
				// load and check events; other combinations are logged and left as they are.
				switch (en50530_sas_start_stop_state)
				{
					case GlobalVar.StateSAS.STOPPED:
						switch (en50530_sas_start_stop_event)
						{
							case GlobalVar.EventSAS.START_TEST:
								en50530_sas_start_test_handler();
								break;
							default:
								Debug.WriteLine("### Timer_SAS ### State STOPPED event error! device_index = {0}", _index);
								break;
						}
						break;
					case GlobalVar.StateSAS.RUNNING:
						switch (en50530_sas_start_stop_event)
						{
							case GlobalVar.EventSAS.STOP_TEST:
								en50530_sas_stop_handler();
								break;
							case GlobalVar.EventSAS.STOP_BY_ERROR:
								en50530_sas_stop_by_error_handler();
								break;
							case GlobalVar.EventSAS.DEVICE_MONITOR:
								en50530_sas_device_monitor_handler();
								break;
							case GlobalVar.EventSAS.LOAD_SETTING:
								// _FgIsLoadingCmd is true only while
								// en50530_sas_load_setting_handler sends its commands for the next
								// step.
								_FgIsLoadingCmd = true; // start sending cmd
								en50530_sas_load_setting_handler();
								_FgIsLoadingCmd = false; // end sending cmd
								break;
							case GlobalVar.EventSAS.CHECK_SETTING:
								en50530_sas_check_setting_handler();
								break;
							default:
								Debug.WriteLine("### Timer_SAS ### State RUNNING event error! device_index = {0}", _index);
								break;
						}
						break;
					default:
						Debug.WriteLine("### Timer_SAS ### SAS state error! device_index = {0}", _index);
						break;
				}
                // The timer is re-enabled only while Timer_SAS is non-null, since Stop_SAS nulls
                // it and a stopped run must not restart its ticks.
                if (null != Timer_SAS)
                    Timer_SAS.Enabled = true;
            }
            catch
            {
                Debug.WriteLine("### Timer_SAS ### Timer_SAS_Event() exception! device_index = {0}", _index);

                if (null != Timer_SAS)
                    Timer_SAS.Enabled = true;
            }
        }


        /// <summary>
        /// Start the EN50530 SAS test
        /// </summary>
        private void en50530_sas_start_test_handler()
        {
            try
            {
                // Starting does no device work; it moves to CHECK_SETTING so the setting lists are
                // built on the next tick.
                en50530_sas_set_state_event(GlobalVar.StateSAS.RUNNING, GlobalVar.EventSAS.CHECK_SETTING);
            }
            catch
            {
                Debug.WriteLine("### Device ### en50530_sas_start_test_handler() exception! device_index = {0}", _index);
            }
        }

        /// <summary>
        /// Check test settings
        /// </summary>
        private void en50530_sas_check_setting_handler()
        {
            try
            {
                // generate all static test settings (percentage and ump) list by expanding my_sas_static_test_setting combinations
                // eg.
                // [25%, 28%, 30%] x [Umax, Unom, Umin] = [25%Umax, 25%Unom, 25%Umin, 28%Umax, 28%Unom, 28%Umin, 30%Umax, 30%Unom, 30%Umin]
                // [35%, 36%   ] x [Umax, Unom      ] = [35%Umax, 35%Unom, 36%Umax, 36%Unom                                               ]
                int startup_percentage;
                int i;
                int sasstaticpercentindex_row_index;
                int sasstaticpercentindex_column_index;

                // Both lists and their cursors are rebuilt from the current settings on every
                // start, so each run uses the settings as they are at that moment.
                AllStaticTestSettingList.Clear();
                en50530_sas_static_test_setting_list_index = 0;

                // The outer loop covers 8 percentage rows and the inner order is Umax, Unom, Umin;
                // the cursor en50530_sas_static_test_setting_list_index walks the list in this
                // order, and the stored row and column match the 8x3 static result array.
                for (i = 0; i < 8; i++)
                {
                    sasstaticpercentindex_row_index = i;
                    // The percentage comes from the shared GlobalVar table at the same row, while
                    // the enable flag and the three voltages are per device.
                    startup_percentage = GlobalVar.multi_50530_sas_static_percentage_array[i];
                    if (en50530_sas_static_percentage_enable[i])
                    {
                        // Umax
                        if (en50530_sas_static_enable_ump_max)
                        {
                            sasstaticpercentindex_column_index = 0;
                            en50530_sas_static_add_setting(startup_percentage,en50530_sas_static_ump_max, sasstaticpercentindex_row_index, sasstaticpercentindex_column_index);
                        }
                        // Unom
                        if (en50530_sas_static_enable_ump_nom)
                        {
                            sasstaticpercentindex_column_index = 1;
                            en50530_sas_static_add_setting(startup_percentage, en50530_sas_static_ump_nom, sasstaticpercentindex_row_index, sasstaticpercentindex_column_index);
                        }
                        // Umin
                        if (en50530_sas_static_enable_ump_min)
                        {
                            sasstaticpercentindex_column_index = 2;
                            en50530_sas_static_add_setting(startup_percentage, en50530_sas_static_ump_min, sasstaticpercentindex_row_index, sasstaticpercentindex_column_index);
                        }
                    }
                }

                // generate all dynamic test settings list
                AllDynamicTestRowNumberList.Clear();
                en50530_sas_dynamic_test_row_number_list_index = 0;
                // Only the row numbers of enabled dynamic rows are kept, e.g. enabled rows 0, 3
                // and 7 give [0, 3, 7]; durations are later looked up through these numbers.
                for (i = 0; i < 50; i++)
                {
                    if (en50530_sas_dynamic_test_enable_array[i])
                    {
                        AllDynamicTestRowNumberList.Add(i);
                    }
                }

                // estimated time
                en50530_sas_estimated_seconds_for_all_tests = en50530_sas_calculate_estimated_time_for_all_tests();
                // The total estimate is fixed here for the whole run and the elapsed total starts
                // at 0; progress is measured against this estimate.
                en50530_sas_elapsed_seconds_for_all_tests = 0;

                // The next tick loads the first setting onto the device.
                en50530_sas_set_state_event(GlobalVar.StateSAS.RUNNING, GlobalVar.EventSAS.LOAD_SETTING);
            }
            catch
            {
                Debug.WriteLine("### Device ### en50530_sas_check_setting_handler() exception! device_index = {0}", _index);
            }
        }

        /// <summary>
        /// Refresh time elapsed
        /// </summary>
        private void en50530_sas_refresh_time_elapsed()
        {
            try
            {
                // Only the Hours, Minutes and Seconds parts are summed and fractions are dropped,
                // e.g. 1 h 2 min 3.7 s gives 3723 s.
                TimeSpan ts = stopWatch_elapsed.Elapsed;
                en50530_sas_elapsed_seconds_for_current_test = ts.Hours * 60 * 60;    // hour to sec
                en50530_sas_elapsed_seconds_for_current_test += ts.Minutes * 60;  // min to sec
                en50530_sas_elapsed_seconds_for_current_test += ts.Seconds;

                // Clamped so a step that runs past its estimate never counts for more than its own
                // length, which keeps progress from running ahead.
                if (en50530_sas_elapsed_seconds_for_current_test > en50530_sas_estimated_seconds_for_current_test)
                    en50530_sas_elapsed_seconds_for_current_test = en50530_sas_estimated_seconds_for_current_test;

                // Elapsed overall is each finished static step at full length plus the current
                // step, e.g. cursor 2 with 10 s settling and 50 s testing gives 120, plus 30 s
                // into the current step makes 150; in the dynamic phase the static cursor equals
                // the list count, so all static time is included.
                int test_time_for_curve_step = en50530_sas_static_settling_time + en50530_sas_static_testing_time;
                en50530_sas_elapsed_seconds_for_all_tests = en50530_sas_static_test_setting_list_index * test_time_for_curve_step + en50530_sas_elapsed_seconds_for_current_test;

                int dynamic_test_time = 0;
                // Adds the full durations of the dynamic rows already finished, which are those
                // before the dynamic cursor.
                for (int i = 0; i < en50530_sas_dynamic_test_row_number_list_index; i++)
                {
                    dynamic_test_time += (int) en50530_sas_dynamic_test_duration_array[AllDynamicTestRowNumberList[i]];
                }
                en50530_sas_elapsed_seconds_for_all_tests += dynamic_test_time;
                // Percent of the fixed total estimate, capped at 100 in case the elapsed sum
                // overshoots it.
                en50530_sas_status_progress = en50530_sas_elapsed_seconds_for_all_tests * 100 / en50530_sas_estimated_seconds_for_all_tests;
                if (en50530_sas_status_progress > 100)
                    en50530_sas_status_progress = 100;
            }
            catch
            {
                Debug.WriteLine("### Device ### en50530_sas_refresh_time_elapsed() exception! device_index = {0}", _index);
            }
        }

        /// <summary>
        /// Calculate estimated time for all tests
        /// </summary>
        /// <returns>estimated time (second)</returns>
        private int en50530_sas_calculate_estimated_time_for_all_tests()
        {
            try
            {
                // static
                int test_time_for_curve_step = en50530_sas_static_settling_time + en50530_sas_static_testing_time;
                // Every static setting lasts settling plus testing time, e.g. 9 settings at 10 +
                // 50 s give 540 s; enabled dynamic rows of 120 s and 300 s raise the total to 960
                // s.
                int static_test_time = test_time_for_curve_step * AllStaticTestSettingList.Count;

                // dynamic
                int dynamic_test_time = 0;
                for (int i = 0; i < AllDynamicTestRowNumberList.Count; i++)
                {
                    dynamic_test_time += (int)en50530_sas_dynamic_test_duration_array[AllDynamicTestRowNumberList[i]];
                }

                static_test_time += dynamic_test_time;

                return static_test_time;
            }
            catch
            {
                Debug.WriteLine("### Device ### en50530_sas_calculate_estimated_time_for_all_tests() exception! device_index = {0}", _index);
                return 0;
            }
        }

        /// <summary>
        /// Calculate estimated time for current test
        /// </summary>
        /// <returns>estimated time for current test (second)</returns>
        private int en50530_sas_calculate_estimated_time_for_current_test()
        {
            try
            {
                int estimated_time = 0;
                // This also refreshes the shared en50530_sas_is_testing_static flag, which the
                // monitor and the step-advance code read.
                en50530_sas_is_testing_static = en50530_sas_is_testing_static_or_dynamic();
                if (en50530_sas_is_testing_static)
                {
                    // static
                    estimated_time = en50530_sas_static_settling_time + en50530_sas_static_testing_time;
                }
                else
                {
                    // In the dynamic phase the cursor indexes the list of enabled row numbers, and
                    // that row number then indexes the 50-entry duration array.
                    int row_number = AllDynamicTestRowNumberList[en50530_sas_dynamic_test_row_number_list_index];
                    estimated_time = (int)en50530_sas_dynamic_test_duration_array[row_number] ;
                }
                return estimated_time;
            }
            catch
            {
                Debug.WriteLine("### Device ### en50530_sas_calculate_estimated_time_for_current_test() exception! device_index = {0}" ,_index);
                return 0;
            }
        }

        /// <summary>
        /// Is testing static percentage or dynamic profile
        /// </summary>
        /// <returns>TRUE  : static test
        ///          FALSE : dynamic test</returns>
        private bool en50530_sas_is_testing_static_or_dynamic()
        {
            try
            {
                // Starts from the last known phase, so once both cursors have passed their lists
                // the previous answer is kept.
                bool is_static = en50530_sas_is_testing_static;

                // Static settings always run before dynamic rows; the dynamic phase is reported
                // only after the static cursor reaches the end of its list.
                if (en50530_sas_static_test_setting_list_index < AllStaticTestSettingList.Count)
                {
                    // static test
                    is_static = true;
                }
                else if (en50530_sas_dynamic_test_row_number_list_index < AllDynamicTestRowNumberList.Count)
                {
                    // dynamic test
                    is_static = false;
                }

                return is_static;
            }
            catch
            {
                Debug.WriteLine("### Device ### en50530_sas_running_static_or_dynamic() exception! device_index = {0}", _index);
                // Falls back to static on exception.
                return true;
            }
        }

        /// <summary>
        /// Add a static test setting to list
        /// </summary>
        /// <param name="this_percent"></param>
        /// <param name="this_ump"></param>
        /// <param name="row_index"></param>
        /// <param name="column_index"></param>
        private void en50530_sas_static_add_setting(int this_percent, float this_ump, int row_index, int column_index)
        {
            try
            {
                // The entry is a value type filled field by field without a constructor call, so
                // each Add stores its own copy.
                SasStaticPercentVoltIndex m_SasStaticPercentVoltIndex;
                m_SasStaticPercentVoltIndex.percentage = this_percent;
                m_SasStaticPercentVoltIndex.ump = this_ump;
                m_SasStaticPercentVoltIndex.row_index = row_index;
                m_SasStaticPercentVoltIndex.column_index = column_index;
                AllStaticTestSettingList.Add(m_SasStaticPercentVoltIndex);
            }
            catch
            {
                Debug.WriteLine("### Device ### en50530_sas_static_add_setting() exception! device_index = {0}", _index);
            }
        }

    private void en50530_sas_set_state_event(GlobalVar.StateSAS new_state, GlobalVar.EventSAS new_event)
        {
            // Like battery_simu_set_state_event, this only records the pair; Timer_SAS_Event acts
            // on it at the next tick.
            en50530_sas_start_stop_state = new_state;
            en50530_sas_start_stop_event = new_event;
        }        

        /// <summary>
        /// Load new setting to device
        /// </summary>
        private void en50530_sas_load_setting_handler()
        {
            byte[] HexValue = null;
            byte[] reply = null;
            bool ret_val = true;
            try
            {
                // turn on remote mode
                HexValue = GlobalVar.ArabicNumStrToHexValue(GlobalVar.REMOTE_ON);
                reply = sendMOBUSCommand(HexValue);
                // Failures of remote-on and output-off are only logged; loading carries on to the
                // mode and setup steps.
                if (null == byteReceive || byteReceive[GlobalVar.MB_RET_Error_code_index] > 16)
                {
                    Debug.WriteLine("### Device ### en50530_sas_load_new_handler(REMOTE_ON) reply error! device_index = {0}", _index);
                }

                // turn off DC output
                if (_Output)
                {
                    // The output is switched off only when _Output shows it is on, before the
                    // modes are cleared and the setup is loaded.
                    HexValue = GlobalVar.ArabicNumStrToHexValue(GlobalVar.DC_OUTPUT_OFF);
                    reply = sendMOBUSCommand(HexValue);
                }
                if (null == byteReceive || byteReceive[GlobalVar.MB_RET_Error_code_index] > 16)
                {
                    Debug.WriteLine("### Device ### en50530_sas_load_new_handler(DC_OUTPUT_OFF) reply error! device_index = {0}", _index);
                }

                // set mode off: ARB, OUTPUT TRIM, TABLE UI, TABLE PV
                ret_val = en50530_sas_set_all_mode_off();
                // A failure to clear the modes is logged but does not end the run; only the setup
                // load and the PV start write below do that.
                if (false == ret_val)
                {
                    Debug.WriteLine("### Device ### en50530_sas_set_all_mode_off() error! device_index = {0}", _index);
                }

                // set setup to table UI and table PV
                ret_val = en50530_sas_load_setup_to_device();
                // A failed setup load ends the run: STOP_BY_ERROR is set, and the message box
                // holds this tick, still inside the timer lock, until it is dismissed.
                if (false == ret_val)
                {
                    Debug.WriteLine("### Device ### en50530_sas_load_setup_to_device() error! device_index = {0}", _index);
                    en50530_sas_set_state_event(GlobalVar.StateSAS.RUNNING, GlobalVar.EventSAS.STOP_BY_ERROR);
                    MessageBox.Show(GlobalVar.language_fg_load_setup_err);
                    return;
                }             

                // set PV start state to 1
                ushort MOBUS_addr = 12000;
                // 0xFF00 on coil 12000 starts the step on the device; the monitor reads this coil
                // back and treats 0xff as still running.
                ushort data = 0xff << 8;
                ret_val = device_write_single_coil(data, MOBUS_addr);
                if (false == ret_val)
                {
                    Debug.WriteLine("### Device ### en50530_sas_load_setting_handler() MOD_ADDR_PV_START error! device_index = {0}", _index);
                    en50530_sas_set_state_event(GlobalVar.StateSAS.RUNNING, GlobalVar.EventSAS.STOP_BY_ERROR);
                    MessageBox.Show(GlobalVar.language_general_device_reply_cmd_error);
                    return;
                }

                // start elapsed timer
                stopWatch_elapsed.Start();

                // estimated time for current test
                en50530_sas_estimated_seconds_for_current_test = en50530_sas_calculate_estimated_time_for_current_test();

                // calculate
                en50530_sas_result_measure_energy = 0;
                // Energy and efficiency accumulators are zeroed for each step, so every setting or
                // profile gets its own result.
                en50530_sas_result_calculate_energy = 0;
                en50530_sas_result_efficiency = 0;
                en50530_sas_efficiency_every_sec_count = 0;

                // monitor index
                en50530_sas_pv_record_next_index = 1;

                // count monitor time (500ms)
                en50530_sas_calculation_trigger_count = 0;

                // Monitoring starts on the next tick; from then on each tick refreshes the time,
                // reads the PV start coil and checks for the end of the step.
                en50530_sas_set_state_event(GlobalVar.StateSAS.RUNNING, GlobalVar.EventSAS.DEVICE_MONITOR);
            }
            catch
            {
                Debug.WriteLine("### Device ### en50530_sas_load_new_handler() exception! device_index = {0}", _index);
            }
        }

        /// <summary>
        /// Device monitor
        /// </summary>
        private void en50530_sas_device_monitor_handler()
        {
            try
            {
                // Elapsed time is refreshed first, so the end-of-step comparison below uses this
                // tick's value.
                en50530_sas_refresh_time_elapsed();
                // status starts true, so a failed coil read leaves the step running rather than
                // treating it as stopped.
                bool status = true;

                if (!_Enable)
                {
                    en50530_sas_set_state_event(GlobalVar.StateSAS.RUNNING, GlobalVar.EventSAS.STOP_BY_ERROR);
                    Debug.WriteLine("### Device ### en50530_sas_device_monitor_handler() detects disconnect! device_index = {0}", _index);
                    MessageBox.Show(GlobalVar.language_general_detect_disconnect_short);
                    return;
                }                                

                // get PV start status
                // SAS testing
                byte[] MOBUS_frame = new byte[512];
                ushort channel_or_address = 0;
                ushort len_or_value = 1;
                channel_or_address = 12000;
                // Builds a one-item read at address 12000 with function code 1 in the scratch
                // buffer; only the returned length is sent.
                int len = GlobalVar.mDeviceInfo.createMOBUSCommand(0, 1, channel_or_address, len_or_value, MOBUS_frame);
                byte[] cmd_in_array = new byte[len];
                Array.Copy(MOBUS_frame, 0, cmd_in_array, 0, len);
                byte[] reply_in_array = sendMOBUSCommand(cmd_in_array);
                if (null == reply_in_array || reply_in_array[GlobalVar.MB_RET_Error_code_index] > 16)
                {
                    Debug.WriteLine("### Device ### en50530_sas_device_monitor_handler() MOD_ADDR_PV_START CMD error! device_index = {0}", _index);
                }
                else
                {
                    // Byte 3 of the reply holds the coil state; 0xff means the device still has
                    // the step running, and any other value means it has stopped.
                    if (0xff == reply_in_array[3])
                        status = true;
                    else
                        status = false;
                }

                #region Efficiency calculations
                // calc every 500ms
                if (4 == en50530_sas_calculation_trigger_count)
                {
                    // The count runs 0, 1, 2, 3 and triggers at 4, so the running efficiency is
                    // calculated on every fifth monitor tick.
                    en50530_sas_calculation_trigger_count = 0;
                    en50530_sas_efficiency_calculation(false);
                }
                else
                    en50530_sas_calculation_trigger_count++;
                #endregion

                // is the current test testing static percentage or dynamic profile
                en50530_sas_is_testing_static = en50530_sas_is_testing_static_or_dynamic();

                // The phase decides what a cleared coil means: in a static step it is an error,
                // because this code drives the timed end; in a dynamic step it is the normal end
                // of the profile.
                if (en50530_sas_is_testing_static)                
                {
                    // static test
                    if (false == status)
                    {
                        en50530_sas_set_state_event(GlobalVar.StateSAS.RUNNING, GlobalVar.EventSAS.STOP_BY_ERROR);
                        Debug.WriteLine("### Device ### en50530_sas_device_monitor_handler() PV status error! device_index = {0}", _index);
                        MessageBox.Show(GlobalVar.language_fg_error_stop_by_device);
                        return;
                    }

                    // A static step ends when its clamped elapsed time reaches settling plus
                    // testing time; then the coil is cleared, the stopwatch is reset and the next
                    // step is chosen.
                    if(en50530_sas_elapsed_seconds_for_current_test >= en50530_sas_estimated_seconds_for_current_test)
                    {
                        // turn off test
                        ushort MOBUS_addr = 12000;
                        ushort data = 0x00;
                        bool ret_val = device_write_single_coil(data, MOBUS_addr);
                        if (false == ret_val)
                            Debug.WriteLine("### Device ### en50530_sas_device_monitor_handler() MOD_ADDR_PV_START cmd error! device_index = {0}", _index);

                        // check if stop testing or test more (next row)
                        stopWatch_elapsed.Reset();
                        en50530_sas_check_if_more_test_to_do();
                    }                    
                }
                else
                {
                    // dynamic test
                    if (false == status)
                    {
                        // end of dynamic test
                        stopWatch_elapsed.Reset();
                        // The return skips the irradiation read for a profile that has already
                        // ended.
                        en50530_sas_check_if_more_test_to_do();
                        return;
                    }

                    // get irradiation
                    byte[] get_irrad_in_array = null, get_irrad_in_array_reply = null, get_irrad_in_array_res = null;
                    // Irradiation is read on each tick of a dynamic profile; a failed read keeps
                    // the previous en50530_sas_irradiation value.
                    get_irrad_in_array = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_FG_PV_IRRADIATION);
                    get_irrad_in_array_reply = GlobalVar.mDeviceInfo.sendMOBUSCommand(_index,get_irrad_in_array);
                    if(null == get_irrad_in_array_reply || get_irrad_in_array_reply[GlobalVar.MB_RET_Error_code_index] > 16)
                    {
                    }
                    else
                    {
                        get_irrad_in_array_res = new byte[2];
                        get_irrad_in_array_res[0] = get_irrad_in_array_reply[3];
                        get_irrad_in_array_res[1] = get_irrad_in_array_reply[4];
                        // Bytes 3 and 4 are swapped before BitConverter, e.g. 0x01 0x2C becomes
                        // 0x2C 0x01, which a little-endian host reads as 0x012C = 300.
                        Array.Reverse(get_irrad_in_array_res);
                        ushort temp_irradiation = BitConverter.ToUInt16(get_irrad_in_array_res, 0);
                        en50530_sas_irradiation = GlobalVar.Uint16ToFloat_FG_PV_E(temp_irradiation);
                    }
                }
            }
            catch
            {
                Debug.WriteLine("### Device ### en50530_sas_device_monitor_handler() exception! device_index = {0}", _index);
            }
        }

        /// <summary>
        /// Check if more test to do
        /// </summary>
        private void en50530_sas_check_if_more_test_to_do()
        {
            // Raw data is saved and the final efficiency is calculated before the cursor moves, so
            // both still refer to the step that just ended.
            try
            {
				//save records
				if (en50530_sas_save_raw_data_enable)
					en50530_sas_save_raw_data();

                // calculate result efficiency
                en50530_sas_efficiency_calculation(true);

                // is the current test testing static percentage or dynamic profile
                en50530_sas_is_testing_static = en50530_sas_is_testing_static_or_dynamic();

                // go to next row
                if (en50530_sas_is_testing_static)
                    en50530_sas_static_test_setting_list_index++;
                else
                    en50530_sas_dynamic_test_row_number_list_index++;

                // The run stops only when both cursors are past their lists; e.g. with 2 static
                // settings and 1 dynamic row, static goes 0 to 1 and 1 to 2 (LOAD_SETTING each
                // time), then dynamic goes 0 to 1, which gives STOP_TEST.
                if (en50530_sas_static_test_setting_list_index >= AllStaticTestSettingList.Count 
                    && en50530_sas_dynamic_test_row_number_list_index >= AllDynamicTestRowNumberList.Count)
                {
                    // all test (static and dynamic) finished -> STOP
                    en50530_sas_set_state_event(GlobalVar.StateSAS.RUNNING, GlobalVar.EventSAS.STOP_TEST);
                }
                else
                {
                    // setting not reaching the end yet -> do next one
                    en50530_sas_set_state_event(GlobalVar.StateSAS.RUNNING, GlobalVar.EventSAS.LOAD_SETTING);
                }
            }
            catch
            {
                Debug.WriteLine("### Device ### en50530_sas_check_if_more_test_to_do() exception! device_index = {0}", _index);
            }
        }

        #endregion
    }
}
