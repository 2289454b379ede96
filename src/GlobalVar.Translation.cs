/*
 * Loads every localized message and label string from the MessageStrings resource table into
 * static fields of the shared GlobalVar class, so other code can read display text without
 * touching the resource manager. It also picks the temperature unit string and limit values from a
 * Celsius/Fahrenheit flag, converts single values between the two scales, and checks a device's
 * connection type against its access mode. The language fields hold resource text only after
 * read_translation_strings has run, and the five temperature fields match the current unit only
 * after battery_simu_temperature_unit_reset has run for the flag's current value. Each method
 * catches its own exceptions and writes a debug line instead of passing the error to the caller.
 */
using System.Windows.Forms;

namespace Battery_Simulator
{
    partial class GlobalVar
    {
        //--- Save the translation strings for message purpose
        public static void read_translation_strings()
        {
            // All lookups share one try block, so an exception thrown partway leaves every field
            // after that point unassigned, while fields before it keep their new text. Keep this
            // in mind when adding strings: a key placed after a failing lookup would never be set.
            try
            {
                // GetString uses the thread's current UI culture and falls back to the neutral
                // resources when no matching satellite table exists. The UI culture must therefore
                // be set before this method runs, and the method must run again after a language
                // switch for the fields to follow it.
                var resManager = new System.Resources.ResourceManager("Battery_Simulator.MessageStrings", typeof(Battery_Simulator).Assembly);

                // BatterySimu
                language_bs_no_comport_is_found = resManager.GetString("StringBatSimuNoComportIsFound");
                language_bs_can_not_open_comport = resManager.GetString("StringBatSimuCanNotOpenComport");
                language_bs_can_not_read_comport = resManager.GetString("StringBatSimuCanNotReadComport");
                language_bs_can_not_connect_socket = resManager.GetString("StringBatSimuCanNotConnectSocket");
                language_bs_can_not_read_socket = resManager.GetString("StringBatSimuCanNotReadSocket");
                language_config_connect_attempt = resManager.GetString("StringConfigConnectAttempt");
                language_config_device_ping = resManager.GetString("StringConfigDevicePing");

                // General
                language_general_graph = resManager.GetString("StringGeneralGraph");
                language_general_battery_simu = resManager.GetString("StringGeneralBatterySimulator");
                language_general_v = resManager.GetString("StringGeneralV");
                language_general_w = resManager.GetString("StringGeneralW");
                language_general_on = resManager.GetString("StringGeneralOn");
                language_general_off = resManager.GetString("StringGeneralOff");
                language_general_uip = resManager.GetString("StringGeneralUIP");
                language_general_uir = resManager.GetString("StringGeneralUIR");
                language_general_master = resManager.GetString("StringGeneralMaster");
                language_general_slave = resManager.GetString("StringGeneralSlave");
                language_general_free = resManager.GetString("StringGeneralFree");
                language_general_local = resManager.GetString("StringGeneralLocal");
                language_general_lock = resManager.GetString("StringGeneralLock");
                language_general_rem_usb = resManager.GetString("StringGeneralRemUsb");
                language_general_rem_analog = resManager.GetString("StringGeneralRemAnalog");
                language_general_rem_eth = resManager.GetString("StringGeneralRemEth");
                language_general_rem_ms = resManager.GetString("StringGeneralRemMS");
                language_general_unknown = resManager.GetString("StringGeneralUnknown");
                language_general_none = resManager.GetString("StringGeneralNone");
                language_general_infinite = resManager.GetString("StringGeneralInfinite");
                language_general_user_text = resManager.GetString("StringGeneralUserText");
                language_general_current = resManager.GetString("StringGeneralCurrent");
                language_general_voltage = resManager.GetString("StringGeneralVoltage");
                language_general_power = resManager.GetString("StringGeneralPower");
                language_general_output = resManager.GetString("StringGeneralOutput");
                language_general_hour = resManager.GetString("StringGeneralHour");
                language_general_minute = resManager.GetString("StringGeneralMinute");
                language_general_second = resManager.GetString("StringGeneralSecond");
                language_general_milli_second = resManager.GetString("StringGeneralMilliSecond");
                language_general_seconds = resManager.GetString("StringGeneralSeconds");
                language_general_version = resManager.GetString("StringGeneralVersion");
                language_general_error_greater_limit_max = resManager.GetString("StringGeneralErrorGreaterLimitMax");
                language_general_error_smaller_limit_min = resManager.GetString("StringGeneralErrorSmallerLimitMin");
                language_general_limit_maximum = resManager.GetString("StringGeneralLimitMaximum");
                language_general_limit_minimum = resManager.GetString("StringGeneralLimitMinimum");
                // The source and sink markers are fixed literals rather than resource lookups, so
                // they read the same in every language and cannot be changed through the resource
                // file.
                language_general_source = "(PS)";
                language_general_sink = "(EL)";
                language_general_start = resManager.GetString("StringGeneralStart");
                language_general_stop = resManager.GetString("StringGeneralStop");
                language_general_pause = resManager.GetString("StringGeneralPause");
                language_general_next = resManager.GetString("StringGeneralNext");
                language_general_time = resManager.GetString("StringGeneralTime");
                language_general_repeat = resManager.GetString("StringGeneralRepeat");
                language_general_save_log = resManager.GetString("StringGeneralSaveLog");
                language_general_detect_disconnect = resManager.GetString("StringGeneralDetectDisconnect");
                language_general_detect_disconnect_short = resManager.GetString("StringGeneralDetectDisconnectShort");
                language_general_device_reply_cmd_error = resManager.GetString("StringGeneralDeviceReplyCmdError");
                language_general_energy = resManager.GetString("StringGeneralEnergy");
                language_general_efficiency = resManager.GetString("StringGeneralEfficiency");
                language_general_row = resManager.GetString("StringGeneralRow");
                language_general_column = resManager.GetString("StringGeneralColumn");
                language_general_value_error_in = resManager.GetString("StringGeneralValueErrorIn");
                language_general_from = resManager.GetString("StringGeneralFrom");
                language_general_to = resManager.GetString("StringGeneralTo");
                language_general_irradiation = resManager.GetString("StringGeneralIrradiation");
                language_general_cycles = resManager.GetString("StringGeneralCycles");
                language_general_ramp_up = resManager.GetString("StringGeneralRampUp");
                language_general_ramp_down = resManager.GetString("StringGeneralRampDown");
                language_general_dwell_high = resManager.GetString("StringGeneralDwellHigh");
                language_general_dwell_low = resManager.GetString("StringGeneralDwellLow");
                language_general_calculating = resManager.GetString("StringGeneralCalculating");
                language_general_error_value_out_of_range = resManager.GetString("StringGeneralErrorInputOutOfRange");
                language_general_temperature = resManager.GetString("StringGeneralTemperature");
                language_general_resistance = resManager.GetString("StringGeneralResistance");
                language_general_maximum = resManager.GetString("StringGeneralMaximum");
                language_general_minimum = resManager.GetString("StringGeneralMinimum");
                language_general_settings = resManager.GetString("StringGeneralSettings");

                // Graph
                language_graph_already_open = resManager.GetString("StringGraphAlreadyOpen");
                language_graph_no_data_to_save = resManager.GetString("StringGraphNoDataToSave");
                // Same key as language_general_temperature above, so both fields always hold
                // identical text.
                language_graph_temperature = resManager.GetString("StringGeneralTemperature");
                language_graph_stop_drawing_when_trigger = resManager.GetString("StringGraphStopDrawingWhenTrigger");
                language_graph_auto_scale_y = resManager.GetString("StringGraphAutoScaleY");
                language_graph_clear_plot = resManager.GetString("StringGraphClearPlot");
                language_graph_show_current_value = resManager.GetString("StringGraphShowCurrentValue");
                language_graph_black = resManager.GetString("StringGraphBlack");
                language_graph_white = resManager.GetString("StringGraphWhite");
                language_graph_select_back_color = resManager.GetString("StringGraphSelectBackColor");
                language_graph_select_plot_color = resManager.GetString("StringGraphSelectPlotColor");
                language_graph_actual_voltage = resManager.GetString("StringGraphActualVoltage");
                language_graph_actual_current = resManager.GetString("StringGraphActualCurrent");
                language_graph_actual_power = resManager.GetString("StringGraphActualPower");
                language_graph_select_plot_type = resManager.GetString("StringGraphSelectPlotType");
                language_graph_line = resManager.GetString("StringGraphLine");
                language_graph_dot = resManager.GetString("StringGraphDot");
                language_graph_curve_fit = resManager.GetString("StringGraphCurveFit");
                language_graph_stop_by_threshold = resManager.GetString("StringGraphStopByThreshold");
                // Reuses the General resistance key, matching language_general_resistance.
                language_graph_resistance = resManager.GetString("StringGeneralResistance");

                // Loaded from its own Main key without a group heading. Its position between the
                // graph and terminal groups has no effect on the result because each assignment is
                // independent.
                language_main_close_others = resManager.GetString("StringMainCloseOthers");

                // Terminal strings have no heading of their own. Each field takes the
                // Terminal-prefixed key whose name matches its own.
                language_terminal_enter_correct_data = resManager.GetString("StringTerminalEnterCorrectData");
                language_terminal_data_type_hex_ng = resManager.GetString("StringTerminalDataTypeHexNg");
                language_terminal_can_not_set_remote = resManager.GetString("StringTerminalCanNotSetRemote");
                language_terminal_remote_on = resManager.GetString("StringTerminalRemoteOn");
                language_terminal_remote_off = resManager.GetString("StringTerminalRemoteOff");
                language_terminal_onoff_disabled = resManager.GetString("StringTerminalOnOffDisabled");
                language_terminal_device_not_in_remote = resManager.GetString("StringTerminalDeviceNotInRemote");
                language_terminal_ack_alarm = resManager.GetString("StringTerminalAckAlarm");
                language_terminal_clear = resManager.GetString("StringTerminalClear");

                // Function Generator
                language_fg_running = resManager.GetString("StringFgRunning");
                language_fg_stopped = resManager.GetString("StringFgStopped");
                language_fg_greaterErr_voltage_nom = resManager.GetString("StringFgGreaterErr_Voltage_Nom");
                language_fg_greaterErr_current_nom = resManager.GetString("StringFgGreaterErr_Current_Nom");
                language_fg_greaterErr_power_nom = resManager.GetString("StringFgGreaterErr_Power_Nom");
                language_fg_greaterErr_voltage_nom102 = resManager.GetString("StringFgGreaterErr_Voltage_Nom102");
                language_fg_greaterErr_current_nom102 = resManager.GetString("StringFgGreaterErr_Current_Nom102");
                language_fg_greaterErr_power_nom102 = resManager.GetString("StringFgGreaterErr_Power_Nom102");
                language_fg_integerErr = resManager.GetString("StringFgIntegerErr");
                language_fg_load_config_err = resManager.GetString("StringFgLoadConfigErr");
                language_fg_load_setup_err = resManager.GetString("StringFgLoadSetupErr");
                language_fg_error_parameter = resManager.GetString("StringFgParameterErr");
                language_fg_select_device_then_config = resManager.GetString("StringFgSelectDeviceThenConfig");
                language_fg_error_stop_by_device = resManager.GetString("StringFgErrorStopByDevice");
                language_fg_please_stop_running = resManager.GetString("StringFgPleaseStopRunning");

                // Sequence mode
                language_seq_is_running = resManager.GetString("StringSeqIsRunning");
                // Field names and key names do not always match: this field reads StringSeqStop,
                // and the start and stop fields below read the StringSeqLog…Seq keys. Search by
                // key name, not field name, when tracing which text appears.
                language_seq_stopped = resManager.GetString("StringSeqStop");
                language_seq_log_and = resManager.GetString("StringSeqLogAnd");
                language_seq_start = resManager.GetString("StringSeqLogStartSeq");
                language_seq_stop = resManager.GetString("StringSeqLogStopSeq");
                language_seq_file_format_ng = resManager.GetString("StringSeqFileFormatNg");
                language_seq_close_seq_file = resManager.GetString("StringSeqCloseSeqFile");
                language_seq_select_seq_file = resManager.GetString("StringSeqSelectSeqFile");
                language_seq_quit_by_device_err = resManager.GetString("StringSeqQuitByDeviceErr");
                language_seq_check_device_status = resManager.GetString("StringSeqCheckDeviceStatus");
                language_seq_communicate_err = resManager.GetString("StringSeqCommunicateErr");
                language_seq_close_seq_file_before_option = resManager.GetString("StringSeqCloseSeqFileBeforeOption");
                language_seq_stop_by_max_file_num = resManager.GetString("StringSeqLogStopByMaxFileNum");
                language_seq_write_log_ng = resManager.GetString("StringSeqWriteLogNg");
                language_seq_close_log_file = resManager.GetString("StringSeqCloseLogFile");
                language_seq_select_log_file = resManager.GetString("StringSeqSelectLogFile");
                language_seq_log_file_not_define = resManager.GetString("StringSeqLogFileNotDefine");
                language_seq_row = resManager.GetString("StringSeqRow");
                language_seq_column_entry = resManager.GetString("StringSeqColumnEntry");
                language_seq_value_not_correct = resManager.GetString("StringSeqValueNotCorrect");
                language_seq_R_mode = resManager.GetString("StringSeqRMode");
                language_seq_R_set = resManager.GetString("StringSeqRSet");
                language_seq_time_smaller_than_minimum = resManager.GetString("StringSeqTimeSmallerThanMinimum");
                // The number in this key name is part of the key itself. Whatever duration the
                // text shows comes from the resource entry, not from any value in this method.
                language_seq_warning_200ms = resManager.GetString("StringSeqWarning200ms");
                language_seq_detect_err = resManager.GetString("StringSeqDetectError");
                language_seq_select_no_file = resManager.GetString("StringSeqSelectNoFile");
                language_seq_file_valid = resManager.GetString("StringSeqFileValid");
                language_seq_file_not_valid = resManager.GetString("StringSeqFileNotValid");
                language_seq_select_log_folder = resManager.GetString("StringSeqSelectLogFolder");

                // Log Mode
                language_log_is_running = resManager.GetString("StringLogIsRunning");
                language_log_stopped = resManager.GetString("StringLogStop");
                language_log_start = resManager.GetString("StringSeqLogStartLog");
                language_log_stop = resManager.GetString("StringSeqLogStopLog");
                language_log_quit_by_device_err = resManager.GetString("StringLogQuitByDeviceErr");
                language_log_detect_err = resManager.GetString("StringLogDetectError");
                language_log_communicate_err = resManager.GetString("StringLogCommunicateErr");

                // Settings
                language_settings_save_ng = resManager.GetString("StringSettingsSaveNg");
                language_settings_master_init_ok = resManager.GetString("StringSettingsMasterInitOk");
                language_settings_master_init_ng = resManager.GetString("StringSettingsMasterInitNg");
                language_settings_ovp = resManager.GetString("StringSettingsOVP");
                language_settings_ocp = resManager.GetString("StringSettingsOCP");
                language_settings_opp = resManager.GetString("StringSettingsOPP");
                language_settings_uvd = resManager.GetString("StringSettingsUVD");
                language_settings_ovd = resManager.GetString("StringSettingsOVD");
                language_settings_ucd = resManager.GetString("StringSettingsUCD");
                language_settings_ocd = resManager.GetString("StringSettingsOCD");
                language_settings_opd = resManager.GetString("StringSettingsOPD");
                language_settings_limit = resManager.GetString("StringSettingsLimit");

                // Initialization state messages are grouped here and are independent of the
                // earlier master init pair, which use different keys.
                language_settings_not_initialized = resManager.GetString("StringSettingsNotInitialized");
                language_settings_init_running = resManager.GetString("StringSettingsInitRunning");
                language_settings_not_identical_model = resManager.GetString("StringSettingsNotIdenticalModel");
                language_settings_init_fail = resManager.GetString("StringSettingsInitFail");
                language_settings_init_ok = resManager.GetString("StringSettingsInitOK");
                language_settings_unknown_state = resManager.GetString("StringSettingsUnknownState");
                language_settings_timeout_command_fail = resManager.GetString("StringSettingsTimeoutCommandFail");

                language_settings_can_not_open = resManager.GetString("StringSettingsCanNotOpen");

                language_settings_umin = resManager.GetString("StringSettingsUmin");
                language_settings_umax = resManager.GetString("StringSettingsUmax");
                language_settings_imin = resManager.GetString("StringSettingsImin");
                language_settings_imax = resManager.GetString("StringSettingsImax");
                language_settings_pmax = resManager.GetString("StringSettingsPmax");
                language_settings_rmax = resManager.GetString("StringSettingsRmax");
                language_settings_uset = resManager.GetString("StringSettingsUset");
                language_settings_iset = resManager.GetString("StringSettingsIset");
                language_settings_pset = resManager.GetString("StringSettingsPset");
                language_settings_rset = resManager.GetString("StringSettingsRset");

                language_settings_wrong_input = resManager.GetString("StringSettingsWrongInput");

                // Update-process strings begin here with no heading. Field and key spellings are
                // kept as they stand, so the key for language_update_remian_time must keep that
                // exact spelling in the resource file.
                language_update_file_err = resManager.GetString("StringUpdateFileErr");
                language_update_fw_ver_too_old = resManager.GetString("StringUpdateFwVerTooOld");
                language_update_click_browse = resManager.GetString("StringUpdateClickBrowse");
                language_update_ver_num_err_hmi = resManager.GetString("StringUpdateVerNumErrHmi");
                language_update_ver_num_err_ke = resManager.GetString("StringUpdateVerNumErrKe");
                language_update_ver_num_err_dr = resManager.GetString("StringUpdateVerNumErrDr");
                language_update_ask_lower_ver_hmi = resManager.GetString("StringUpdateAskLowerVerHmi");
                language_update_ask_lower_ver_ke = resManager.GetString("StringUpdateAskLowerVerKe");
                language_update_ask_lower_ver_dr = resManager.GetString("StringUpdateAskLowerVerDr");
                language_update_dr_is_not_possible = resManager.GetString("StringUpdateDrIsNotPossible");
                language_update_ke_hmi_is_not_possible = resManager.GetString("StringUpdateKeHmiIsNotPossible");
                language_update_dr_is_not_possible_ver16 = resManager.GetString("StringUpdateDrIsNotPossibleVer16");
                language_update_err_restart = resManager.GetString("StringUpdateErrRestart");
                language_update_complete = resManager.GetString("StringUpdateComplete");
                language_update_ask_older_ver = resManager.GetString("StringUpdateAskOlderVer");
                language_update_process_quit_hmi = resManager.GetString("StringUpdateProcessQuitHmi");
                language_update_process_err_restart = resManager.GetString("StringUpdateProcessErrRestart");
                language_update_unplug_usb = resManager.GetString("StringUpdateUnplugUsb");
                language_update_plug_usb = resManager.GetString("StringUpdatePlugUsb");
                language_update_in_progress = resManager.GetString("StringUpdateInProgress");
                language_update_remian_time = resManager.GetString("StringUpdateRemianTime");
                language_update_quit_by_calib_err = resManager.GetString("StringUpdateQuitByCalibErr");
                language_update_complete_need_calib = resManager.GetString("StringUpdateCompleteNeedCalib");
                language_update_do_not_remove_usb = resManager.GetString("StringUpdateDoNotRemoveUsb");
                language_update_do_not_remove_lan = resManager.GetString("StringUpdateDoNotRemoveLan");
                language_update_repeat_contact = resManager.GetString("StringUpdateRepeatContact");
                language_update_fail_ke = resManager.GetString("StringUpdateFailKe");
                language_update_fail_hmi = resManager.GetString("StringUpdateFailHmi");
                language_update_fail_dr = resManager.GetString("StringUpdateFailDr");
                language_update_err_calib_data_zero = resManager.GetString("StringUpdateErrCalibDataZero");
                language_update_err_calib_verify_ng = resManager.GetString("StringUpdateErrCalibVerifyNG");
                // The field names say comm while the keys say Com. The key spelling is the one
                // that must match the resource file.
                language_update_err_comm_check_connect = resManager.GetString("StringUpdateErrComCheckConnect");
                language_update_err_comm_timeout = resManager.GetString("StringUpdateErrComTimeout");
                language_update_err_download_calib_ng = resManager.GetString("StringUpdateErrDownloadCalibNG");
                language_update_err_local_or_lock = resManager.GetString("StringUpdateErrLocalOrLock");
                language_update_err_ready_timeout = resManager.GetString("StringUpdateErrReadyTimeout");
                language_update_err_calib_verify = resManager.GetString("StringUpdateErrCalibVerify");
                language_update_err_calib_read_zero = resManager.GetString("StringUpdateErrCalibReadZero");
                language_update_err_code = resManager.GetString("StringUpdateErrorCode");
                language_update_attention = resManager.GetString("StringUpdateAttention");
                language_update_notice_major_changes = resManager.GetString("StringUpdateNoticeMajorChanges");
                language_update_mode_status_ng = resManager.GetString("StringUpdateModeStatusNg");
                language_update_err_list_select_one = resManager.GetString("StringUpdateErrListSelectOne");
                language_update_ethernet_direct_connect = resManager.GetString("StringUpdateEthernetDirectConnect");
                language_update_wait_for_next = resManager.GetString("StringUpdateWaitNextUpdate");
                language_update_continue = resManager.GetString("StringUpdateContinue");

                // BatterySimu
                language_bs_not_connected = resManager.GetString("StringBSNotConnected");
                language_bs_charging = resManager.GetString("StringBatSimuCharging");
                language_bs_discharging = resManager.GetString("StringBatSimuDischarging");
                language_bs_idle = resManager.GetString("StringBatSimuIdle");
                language_bs_stop_by_soc = resManager.GetString("StringBatSimuStopBySoc");
                language_bs_not_psb_device = resManager.GetString("StringBatSimuNotPsbDevice");
                language_bs_license_not_valid = resManager.GetString("StringBatSimuLicenseNotValid");
                language_bs_init_fail = resManager.GetString("StringBatSimuInitFail");
                language_bs_stop_by_cutoff_lower = resManager.GetString("StringBatSimuStopByCutoffLower");
                language_bs_stop_by_cutoff_upper = resManager.GetString("StringBatSimuStopByCutoffUpper");
                language_bs_stop_by_cutoff_current = resManager.GetString("StringBatSimuStopByCutoffCurrent");
                language_bs_greaterErr_cutoff_lower_upper = resManager.GetString("StringBatSimuGreaterErrCutoffLowerUpper");
                language_bs_smallerErr_cutoff_upper_lower = resManager.GetString("StringBatSimuSmallerErrCutoffUpperLower");
                language_bs_greaterErr_cutoff_current = resManager.GetString("StringBatSimuGreaterErrCutoffCurrent");
                language_bs_no_device_connected = resManager.GetString("StringBatSimuNoDeviceIsConnected");
                language_bs_battery_soc = resManager.GetString("StringBatSimuBatterySoc");
                language_bs_simulation_state = resManager.GetString("StringBatSimuSimulationState");
                language_bs_lithium_battery = resManager.GetString("StringBatSimuLithiumBattery");
                language_bs_lead_acid_battery = resManager.GetString("StringBatSimuLeadAcidBattery");
                language_bs_stop_by_zero_current = resManager.GetString("StringBatSimuStopByZeroCurrent");
                language_bs_stop_by_device_error = resManager.GetString("StringBatSimuStopByDeviceError");
                language_bs_upper_cutoff_nominal_error = resManager.GetString("StringBatSimuCutoffUpperNominalError");
                language_bs_stop_by_max_charge_current = resManager.GetString("StringBatSimuStopByMaxChargeCurrent");
                language_bs_stop_by_max_discharge_current = resManager.GetString("StringBatSimuStopByMaxDischargeCurrent");
                language_bs_please_stop_first = resManager.GetString("StringBatSimuPleaseStopFirst");
                language_bs_stop_then_close = resManager.GetString("StringBatSimuPleaseStopThenClose");
                language_bs_greaterErr_soc_max = resManager.GetString("StringBatSimuGreaterErrSocMax");
                language_bs_greaterErr_capacity_max = resManager.GetString("StringBatSimuGreaterErrCapacityMax");
                language_bs_smallerErr_capacity_min = resManager.GetString("StringBatSimuSmallerErrCapacityMin");
                language_bs_type_not_support_by_dongle = resManager.GetString("StringBatSimuTypeNotSupportByDongle");
                language_bs_stop_by_max_temperature = resManager.GetString("StringBatSimuStopByMaxTemperature");
                language_bs_stop_by_min_temperature = resManager.GetString("StringBatSimuStopByMinTemperature");

            }
            catch
            {
                // Any failure, including a missing resource table, ends up here with no rethrow
                // and no return value. Debug.WriteLine is compiled only into builds that define
                // DEBUG, so release builds give no trace of the failure.
                System.Diagnostics.Debug.WriteLine("### Global ### read_translation_strings() exception!");
            }
        }

        /// <summary>
        /// Sets the unit label and four limit values from temperature_unit_degree_c. Call it again
        /// after that flag changes, because nothing else here keeps the five fields in step with
        /// the flag.
        /// </summary>
        public static void battery_simu_temperature_unit_reset()
        {
            try
            {
                // Only true selects Celsius. Any other value of the flag falls through to the
                // Fahrenheit branch.
                if (temperature_unit_degree_c == true)
                {
                    temperature_unit_string = "°C";
                    // The Celsius upper limit is written as the literal 50, while the other values
                    // in both branches come from named constants. Through the conversion formula
                    // below, 50 °C equals 122 °F.
                    temperature_max = 50;
                    temperature_min = BATTERY_SIMU_TEMP_MIN_C;
                    temperature_default = BATTERY_SIMU_TEMP_DEFAULT_C;
                    temperature_max_ui = BATTERY_SIMU_TEMP_MAX_UI_C;
                }
                else  // fahrenheit
                {
                    // Fahrenheit branch: all four numeric values come from the _F constants, and
                    // the label switches to °F. Callers that show these limits to the user should
                    // read them after this reset, not keep earlier copies.
                    temperature_unit_string = "°F";
                    temperature_max = BATTERY_SIMU_TEMP_MAX_F;
                    temperature_min = BATTERY_SIMU_TEMP_MIN_F;
                    temperature_default = BATTERY_SIMU_TEMP_DEFAULT_F;
                    temperature_max_ui = BATTERY_SIMU_TEMP_MAX_UI_F;
                }
            }
            catch
            {
                // Plain assignments of constants reach this handler only through some unusual
                // runtime failure. In that case the fields may be left with a mix of old and new
                // unit values.
                System.Diagnostics.Debug.WriteLine("### Global ### battery_simu_temperature_unit_reset() exception!");
            }
        }

        /// <summary>
        /// Converts one Celsius value to Fahrenheit using the standard linear formula. value_f
        /// starts at 0, and 0 is what the caller gets if the catch block runs.
        /// </summary>
        public static float battery_simu_temperature_unit_convert_c_to_f(float value_c)
        {
            float value_f = 0;
            try
            {
                // The integer literals are promoted to float, so 9 / 5 is not cut down by integer
                // division. Example: 25 °C gives 25 × 9 = 225, then 225 / 5 = 45, then 45 + 32 =
                // 77 °F. At −40 both scales meet, so −40 returns −40. NaN input propagates as NaN.
                value_f = (value_c * 9 / 5) + 32;
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Global ### battery_simu_temperature_unit_convert_c_to_f() exception!");
            }
            return value_f;
        }

        /// <summary>
        /// Converts one Fahrenheit value back to Celsius. It is the inverse of the method above, up
        /// to float rounding, so a round trip may differ from the start value in the last bits.
        /// </summary>
        public static float battery_simu_temperature_unit_convert_f_to_c(float value_f)
        {
            float value_c = 0;
            try
            {
                // The subtraction comes first because of the parentheses. Example: 77 °F gives 77
                // − 32 = 45, then 45 × 5 = 225, then 225 / 9 = 25 °C. Likewise 32 °F gives 0 °C
                // and 212 °F gives 100 °C.
                value_c = (value_f - 32) * 5 / 9;
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Global ### battery_simu_temperature_unit_convert_f_to_c() exception!");
            }
            return value_c;
        }

        /// <summary>
        /// Returns whether the connection type and access mode recorded for device_index form an
        /// accepted pair. Both values are fetched from mDeviceInfo and compared only against the
        /// integer literals below.
        /// </summary>
        public static bool check_connect_type_and_access_mode(int device_index)
        {
            // ret starts true and only the two known connection types can set it false. Any other
            // connection type, including 0 or a negative value, passes the check whatever its
            // access mode is.
            bool ret = true;

            // Both lookups happen before the switch, so every call queries mDeviceInfo twice, even
            // for connection types the switch ignores.
            int connect_type = mDeviceInfo.getConnectType(device_index);
            int access_mode = mDeviceInfo.getAccessMode(device_index);

            switch (connect_type)
            {
                // Connection type 1 accepts exactly one access mode, 3. Example: type 1 with mode
                // 6 returns false, even though mode 6 is accepted for type 2.
                case 1:
                    // com must be function
                    if (3 != access_mode)
                    {
                        ret = false;
                    }
                    break;
                // Connection type 2 accepts the seven modes 6, 18, 19, 20, 21, 22 and 23, and
                // rejects every other value. Example: type 2 with mode 3 returns false. The order
                // of the tests does not affect the result, because each matching branch sets the
                // same true value.
                case 2:
                    // tcpip must be one of the scpi access modes
                    if (6 == access_mode)
                    {
                        ret = true;
                    }
                    else if (20 == access_mode)
                    {
                        ret = true;
                    }
                    else if (21 == access_mode)
                    {
                        ret = true;
                    }
                    else if (18 == access_mode)
                    {
                        ret = true;
                    }
                    else if (22 == access_mode)
                    {
                        ret = true;
                    }
                    else if (19 == access_mode)
                    {
                        ret = true;
                    }
                    else if (23 == access_mode)
                    {
                        ret = true;
                    }
                    else
                    {
                        // Reached for any type 2 access mode outside the seven accepted values,
                        // including 0 and negative numbers.
                        ret = false;
                    }
                    break;
            }

            // Callers get a single bool with no reason attached. To learn why a pair was rejected,
            // they must read the connection type and access mode themselves.
            return ret;
        } // end of member function check_connect_type_and_access_mode
    } // end of class
} // end of namespace
