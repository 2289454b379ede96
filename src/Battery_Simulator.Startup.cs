/*
 * Opens and sets up the battery-simulator form, then keeps its settings in step with the connected
 * power device. On load it reads INI files, applies the UI language, checks the dongle licence and
 * battery type, and shows a modal Configuration dialog. How that dialog closed decides whether the
 * form opens a device, continues without one, or shuts itself. After a device opens, nominal
 * values read from the device info object set the input bounds, decimal places and protection
 * registers. Closing the form saves the configuration and releases the device, while the text-box
 * handlers send each edited value through battery_simu_set_user_input.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Infralution.Localization;
using System.Diagnostics;

namespace Battery_Simulator
{
    public partial class Battery_Simulator : System.Windows.Forms.Form
    {
        /// <summary>
        /// Reads nominal voltage, current and power for device_index and derives the 102 % and 110
        /// % values from them. It then sets the bounds and decimal places of the preset
        /// NumericUpDown controls. Startup calls it after the device is opened and before the
        /// cutoff current and the protection writes. Those later steps read
        /// battery_simu_nominal_current_110 and battery_simu_nominal_power_110, so this method must
        /// run first.
        /// </summary>
        private void battery_simu_refresh_device_general_parameters()
        {
            try
            {
                // Everything below is derived from these three nominal values. If a getter throws,
                // the catch at the end skips all the remaining steps and the fields keep their
                // earlier values.
                battery_simu_nominal_voltage = GlobalVar.mDeviceInfo.getNominalVoltage(device_index);
                battery_simu_nominal_current = GlobalVar.mDeviceInfo.getNominalCurrent(device_index);
                battery_simu_nominal_power = GlobalVar.mDeviceInfo.getNominalPower(device_index);
                // Percent margins are computed as value * factor / 100 in float. For example, a
                // nominal 80 V gives 81.6 V at 102 %, and a nominal 60 A gives 61.2 A at 102 % and
                // 66 A at 110 %.
                battery_simu_nominal_voltage_102 = (battery_simu_nominal_voltage * 102f) / 100f;
                battery_simu_nominal_current_102 = (battery_simu_nominal_current * 102f) / 100f;
                battery_simu_nominal_power_102 = (battery_simu_nominal_power * 102f) / 100f;
                // Only current and power get a 110 % value. The cutoff-current default in startup
                // and the OCP clamp use the current value, and the OPP write in
                // battery_simu_device_initialization uses the power value.
                battery_simu_nominal_current_110 = (battery_simu_nominal_current * 110f) / 100f;
                battery_simu_nominal_power_110 = (battery_simu_nominal_power * 110f) / 100f;
                // Resistance control phase 1
                battery_simu_resistance_support = GlobalVar.mDeviceInfo.getIsResistanceSupport(device_index);
                // Master Slave Advanced
                battery_simu_master_slave_adv_support = GlobalVar.mDeviceInfo.getIsMasterSlaveAdvanceSupport(device_index);
                // Configuration
                checkBox_battery_simu_load_config.Checked = GlobalVar.FENDAREX_LOAD_CONF_WHEN_START;

                // Limit settings
                Boolean isLimitSupport = GlobalVar.mDeviceInfo.getIsLimitSupport(device_index);
                
                // These start at zero so a device without limit support leaves nothing undefined.
                // Only the supported branch below reads them.
                float tmp_limit_umin = 0f;
                float tmp_limit_umax = 0f;
                float tmp_limit_imin_pos = 0f;
                float tmp_limit_imax_pos = 0f;
                float tmp_limit_pmax_pos = 0f;
                float tmp_limit_rmax_pos = 0f;

                if (isLimitSupport)
                {
                    // Source
                    tmp_limit_umin = GlobalVar.mDeviceInfo.getUmin(device_index);
                    tmp_limit_umax = GlobalVar.mDeviceInfo.getUmax(device_index);
                    tmp_limit_imin_pos = GlobalVar.mDeviceInfo.getImin(device_index);
                    tmp_limit_imax_pos = GlobalVar.mDeviceInfo.getImax(device_index);
                    tmp_limit_pmax_pos = GlobalVar.mDeviceInfo.getPmax(device_index);
                    tmp_limit_rmax_pos = GlobalVar.mDeviceInfo.getRmax(device_index);
                }

                // With limit support, the device's own source and sink limits become the control
                // bounds. The voltage control has one range covering both directions. Current has
                // separate source and sink controls, and power has only a Maximum per direction.
                if (isLimitSupport)
                {
                    // Sink
                    float tmp_limit_imin_neg = GlobalVar.mDeviceInfo.getImin_sink(device_index);
                    float tmp_limit_imax_neg = GlobalVar.mDeviceInfo.getImax_sink(device_index);
                    float tmp_limit_pmax_neg = GlobalVar.mDeviceInfo.getPmax_sink(device_index);
                    float tmp_limit_rmax_neg = GlobalVar.mDeviceInfo.getRmax_sink(device_index);

                    // Limit Control Phase 1: Show limits only
                    numericUpDown_preset_voltage_psb.Maximum = (decimal)tmp_limit_umax;
                    // Maximum is assigned before Minimum. WinForms NumericUpDown moves the other
                    // bound or the current Value when a new bound crosses it, so the order affects
                    // the final range. Casting a float that is out of the decimal range throws,
                    // which ends in the outer catch.
                    numericUpDown_preset_voltage_psb.Minimum = (decimal)tmp_limit_umin;

                    numericUpDown_preset_current_psb_source.Maximum = (decimal)tmp_limit_imax_pos;
                    numericUpDown_preset_current_psb_source.Minimum = (decimal)tmp_limit_imin_pos;
                    numericUpDown_preset_current_psb_sink.Maximum = (decimal)tmp_limit_imax_neg;
                    numericUpDown_preset_current_psb_sink.Minimum = (decimal)tmp_limit_imin_neg;

                    numericUpDown_preset_power_psb_source.Maximum = (decimal)tmp_limit_pmax_pos;
                    numericUpDown_preset_power_psb_sink.Maximum = (decimal)tmp_limit_pmax_neg;
                }
                else
                {
                    // Without limit support, only the maxima are set, to 102 % of nominal, and
                    // every Minimum keeps its designer value. Source and sink share the same
                    // current and power ceiling here.
                    numericUpDown_preset_voltage_psb.Maximum = (decimal)((battery_simu_nominal_voltage * 102f ) / 100f);
                    numericUpDown_preset_current_psb_source.Maximum = (decimal)((battery_simu_nominal_current * 102f) / 100f);
                    numericUpDown_preset_current_psb_sink.Maximum = (decimal)((battery_simu_nominal_current * 102f) / 100f);
                    numericUpDown_preset_power_psb_source.Maximum = (decimal)((battery_simu_nominal_power * 102f) / 100f);
                    numericUpDown_preset_power_psb_sink.Maximum = (decimal)((battery_simu_nominal_power * 102f) / 100f);
                }

                // Negative Voltage Support of the device
                battery_simu_psb_negative_support = GlobalVar.mDeviceInfo.getIsPsbNegativeSupport(device_index);

                // A device without negative (sink) support only triggers a message box. Setup
                // continues and the rest of the form still works with that device.
                if (!battery_simu_psb_negative_support)
                {
                    MessageBox.Show(GlobalVar.language_bs_not_psb_device);
                }

                // Resolution
                int device_resolution_voltage = GlobalVar.get_decimal_point(GlobalVar.Output_Type.Voltage, battery_simu_nominal_voltage);
                int device_resolution_current = GlobalVar.get_decimal_point(GlobalVar.Output_Type.Current, battery_simu_nominal_current);
                int device_resolution_power = GlobalVar.get_decimal_point(GlobalVar.Output_Type.Power, battery_simu_nominal_power);

                // Decimal places come from GlobalVar.get_decimal_point for each quantity's nominal
                // value. Source and sink controls of the same quantity always show the same
                // resolution.
                numericUpDown_preset_voltage_psb.DecimalPlaces = device_resolution_voltage;
                numericUpDown_preset_current_psb_source.DecimalPlaces = device_resolution_current;
                numericUpDown_preset_current_psb_sink.DecimalPlaces = device_resolution_current;
                numericUpDown_preset_power_psb_source.DecimalPlaces = device_resolution_power;
                numericUpDown_preset_power_psb_sink.DecimalPlaces = device_resolution_power;
            }
            catch
            {
                // The log text names a different method than this one. Any exception in the block
                // ends up here, and the controls may then be only partly configured.
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### battery_simu_refresh_device_parameters() exception!");
            }
        }

        /// <summary>
        /// Rewrites the texts built in code rather than by the resource-based localisation. These
        /// are the SOC label, the state label and the two battery-type combo box items. Startup
        /// calls it after read_translation_strings so the GlobalVar language strings are current.
        /// </summary>
        private void battery_simu_update_strings_for_language_change()
        {
            try
            {
                // The SOC value coming from the simulation library is formatted with the
                // Temperature output rule and a nominal of 0. That keeps the percentage digits the
                // same whatever the device is.
                string tmp_soc = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Temperature, 0f, battery_simu_soc_from_dll);
                label_battery_simu_current_soc_percent_number.Text = GlobalVar.language_bs_battery_soc + ": " + tmp_soc + " %";
                // The state text is always reset to "stopped" here, whatever the simulation is
                // actually doing.
                label_battery_simu_state.Text = GlobalVar.language_bs_simulation_state + ": " + GlobalVar.language_fg_stopped;
                // Items are replaced in place by index, so the combo box must already hold at
                // least two entries. Index 0 maps to battery type 1 and index 1 to type 2, as in
                // comboBox_battery_simu_type_SelectedIndexChanged.
                comboBox_battery_simu_type.Items[0] = GlobalVar.language_bs_lithium_battery;
                comboBox_battery_simu_type.Items[1] = GlobalVar.language_bs_lead_acid_battery;
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### battery_simu_update_strings_for_language_change() exception!");
            }
        }

        /// <summary>
        /// Runs when the startup Configuration dialog closes. In test mode it shows and enables the
        /// user-current controls, sets battery_simu_user_current_enable, and copies that flag into
        /// the shared device info so the graph form sees the same state.
        /// </summary>
        private void mConfiguration_FormClosed(Object sender, FormClosedEventArgs e)
        {
            try
            {
                if (GlobalVar.battery_simu_test_mode)
                {
                    checkBox_user_current.Visible = true;
                    checkBox_user_current.Enabled = true;
                    textBox_user_current.Visible = true;
                    textBox_user_current.Enabled = true;
                    // The local flag is set before it is pushed to mDeviceInfo, so the form and
                    // the device info always hold the same value.
                    battery_simu_user_current_enable = true;

                    // Update the global state for Graph Form level change: The DLL usr_cur_en is in effect
                    GlobalVar.mDeviceInfo.setBatterySimuUserCurrentEn(device_index, battery_simu_user_current_enable);

                }

            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### mConfiguration_FormClosed() exception!");
            }

        }

        /// <summary>
        /// Form Load runs the whole startup sequence in a fixed order. It reads the INI files, sets
        /// the language, checks the licence, shows the Configuration dialog, opens the device,
        /// refreshes parameters, optionally loads a saved config, refreshes the UI and initialises
        /// the device. Returning early leaves the later steps undone. Any exception goes to the
        /// catch, and the form stays open in whatever state it had reached.
        /// </summary>
        private void Battery_Simulator_Load(Object sender, EventArgs e)
        {
            try
            {
                // Construct an INIHelper instance for device_info
                iniReader_device = new INIHelper(GlobalVar.USER_PUBLIC_DOC + "\\device_info\\deviceclass.ini");
                // All key/value pairs of the CLASSES section fill GlobalVar.ClassId and
                // GlobalVar.ClassInfo. These two arrays are read by index together in the loops
                // below, so they are assumed to be the same length.
                iniReader_device.GetAllKeyValues("CLASSES", out GlobalVar.ClassId, out GlobalVar.ClassInfo);

                // Read ini file for BS use cases
                iniReader_ini = new INIHelper(GlobalVar.USER_PUBLIC_DOC + "\\device_info\\cmd.ini");
                // The load-on-start flag is true only when the INI value is exactly "1". Any other
                // text, including an empty value, gives false.
                GlobalVar.FENDAREX_LOAD_CONF_WHEN_START = iniReader_ini.Read("SETUP", "LOAD_WHEN_START").Equals("1");
                GlobalVar.FENDAREX_CONF_PATH = iniReader_ini.Read("SETUP", "CONFIG_PATH");

                //ClassId
                string sContent = null;
                string[] sInfo = new string[5];
                // Each ClassInfo entry is a semicolon-separated record. Field 0 becomes the class
                // name here and field 4 the support entry in the next loop. A record with fewer
                // than five fields throws IndexOutOfRangeException and aborts the whole Load
                // through the outer catch.
                GlobalVar.ClassInfo_Name = new string[GlobalVar.ClassId.Length];
                for (Int32 i = 0; i < GlobalVar.ClassId.Length; i++)
                {
                    sContent = GlobalVar.ClassInfo[i];
                    sInfo = sContent.Split(';');
                    GlobalVar.ClassInfo_Name[i] = sInfo[0];
                }


                //Classinfo_supported
                GlobalVar.ClassInfo_Support = new String[GlobalVar.ClassId.Length];
                for (Int32 i = 0; i < GlobalVar.ClassId.Length; i++)
                {
                    sContent = GlobalVar.ClassInfo[i];
                    sInfo = sContent.Split(';');
                    GlobalVar.ClassInfo_Support[i] = sInfo[4];
                }

                // Sets the number separator from main_config_format_us before any values are
                // parsed or formatted later in startup.
                GlobalVar.set_separator_symbol(GlobalVar.main_config_format_us);

                // Restore current language from .INI file
                try
                {
                    // A missing or non-numeric LANGUAGE entry makes Convert.ToInt32 throw. The
                    // inner catch then keeps whatever enumLanguage already held, so one bad INI
                    // value does not stop startup.
                    string language_str = iniReader_ini.Read("SETUP", "LANGUAGE");
                    GlobalVar.enumLanguage = Convert.ToInt32(language_str);
                }
                catch
                {
                    System.Diagnostics.Debug.WriteLine("### Bat Simu ### Read language setting exception!");
                }

                // The language index maps to a culture: 0 is En, 1 is zh-Hans, 2 is De and 3 is
                // Ru. Setting CultureManager.ApplicationUICulture relocalises the forms that use
                // the Infralution component.
                switch (GlobalVar.enumLanguage)
                {
                    case 0:
                        CultureManager.ApplicationUICulture = new System.Globalization.CultureInfo("En");
                        break;
                    case 1:
                        CultureManager.ApplicationUICulture = new System.Globalization.CultureInfo("zh-Hans");
                        break;
                    case 2:
                        CultureManager.ApplicationUICulture = new System.Globalization.CultureInfo("De");
                        break;
                    case 3:
                        CultureManager.ApplicationUICulture = new System.Globalization.CultureInfo("Ru");
                        break;
                    // Any other index falls back to English and logs an error, but enumLanguage
                    // itself is left unchanged.
                    default:
                        CultureManager.ApplicationUICulture = new System.Globalization.CultureInfo("En");
                        System.Diagnostics.Debug.WriteLine("### Bat Simu ### Language setting error!");
                        break;
                }

                // Read all EN, DE and CN string according to the language
                GlobalVar.read_translation_strings();

                // Detect Dongle and battery type storage
                battery_simu_detect_dongle_and_type();

                // Detect battery type and refresh UI mainly
                if (battery_simu_license_ok)
                    battery_simu_refresh_ui_and_settings_when_type_switching();

                // Call the first Configuration form
                mConfiguration = new Configuration(true);
                // The handler is attached before ShowDialog so that the test-mode controls are set
                // up when the dialog closes. ShowDialog blocks here until then.
                mConfiguration.FormClosed += new FormClosedEventHandler(mConfiguration_FormClosed);
                mConfiguration.ShowDialog();

                // GlobalVar.config_close_type, set by the dialog, picks one of three paths. The
                // PSB config close type is logged as demo and skips opening a device. Connect_OK
                // opens device_index. Any other value closes the form.
                if (GlobalVar.config_close_type == GlobalVar.PSB_CLOSE_TYPE_CONFIG) // demo. should init with demo device
                {
                    System.Diagnostics.Debug.WriteLine("### Bat Simu ### First open: BS should init with Demo");
                } 
                else if (GlobalVar.config_close_type == (int)GlobalVar.ConfigCloseType.Connect_OK) // create a new device
                {
                    // Should init with new device
                    System.Diagnostics.Debug.WriteLine("### Bat Simu ### First open: BS should init with new device");

                    // open device
                    Boolean open_device_ok = GlobalVar.mDeviceInfo.openDevice(device_index);

                    // If the open fails, the device handle is released and the form keeps running
                    // without it. The header labels are filled, timer1 is started, and Load
                    // returns before the parameter refresh and the device initialization.
                    if (!open_device_ok)
                    {
                        // fail to open device
                        GlobalVar.mDeviceInfo.closeDevice(device_index);
                        System.Diagnostics.Debug.WriteLine("### Bat Simu ### Can not open device!");
                        mConfiguration = null;
                        // The header labels are only written here when GlobalVar.device_connect_ok
                        // is false.
                        if (!GlobalVar.device_connect_ok)
                        {
                            // Device info on tool strip bar
                            labDevice.Text = GlobalVar.get_header_device_info(device_index);
                            labSpec.Text = GlobalVar.get_header_device_spec(device_index);
                        }

                        // Start main timer 1
                        timer1.Enabled = true;
                        // This return also skips the config-file load, the string refresh and the
                        // Stopwatch creation further down, so battery_simu_stopWatch stays
                        // unassigned on this path.
                        return;
                    }
                    // device open successfully
                    GlobalVar.mDeviceInfo.setIsShow(device_index, true);
                    // On success the device is marked as shown and the tabs are enabled. Then the
                    // full status, presets and actual values are read so that the refresh below
                    // works on current data.
                    tabControl_battery_simu.Enabled = true;

                    //Read all device status
                    GlobalVar.mDeviceInfo.read_all_device_status(device_index);

                    //Read preset and actual value from device
                    GlobalVar.mDeviceInfo.read_device_status_preset_actual(device_index);
                } 
                else 
                {
                    // Should end this software
                    System.Diagnostics.Debug.WriteLine("### Bat Simu ### First open: BS should close.");
                    // Close() from inside Load ends the form. The return matters because nothing
                    // after this point should run for a form that is closing.
                    Close();
                    return; // close this software
                }

                // Refresh device information and refresh settings
                battery_simu_refresh_device_general_parameters();

                // Start main timer 1
                timer1.Enabled = true;

                // The dialog reference is dropped only after the device work, once the dialog has
                // already closed.
                mConfiguration = null;

                battery_simu_initial_temp = GlobalVar.temperature_default;
                battery_simu_ambient_temp = GlobalVar.temperature_default;
                // The cutoff current defaults to 110 % of nominal. This relies on
                // battery_simu_refresh_device_general_parameters having just run. A config file
                // loaded next can override this and the temperature defaults.
                battery_simu_cutoff_current = battery_simu_nominal_current_110;

                // Load parameters from Configuration file
                if (GlobalVar.FENDAREX_CONF_PATH != "" && GlobalVar.FENDAREX_LOAD_CONF_WHEN_START)
                    battery_simu_config_load();

                // The decimal-separator fields are refreshed after the config load and before the
                // UI refresh, which then uses the current regional format.
                battery_simu_reset_decimal_format();

                // Update status according to the current language
                battery_simu_update_strings_for_language_change();
                battery_simu_refresh_ui_display();
                battery_simu_refresh_device_setting();
                this.Text = "DRASANEX Battery Simulator - V2.02";

                battery_simu_stopWatch = new Stopwatch();

                // Registers are written only when a device is connected, so demo or offline
                // sessions send no commands.
                if (GlobalVar.device_connect_ok)
                    battery_simu_device_initialization();

                update_logging_button_and_status();

                // Bring on/off button to front
                pictureBox_on_green.BringToFront();
                // Both status pictures are brought to the front. The red one is raised last, so it
                // ends up on top of the green one where they overlap.
                pictureBox_off_red.BringToFront();
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### Battery_Simulator_Load() exception!");
            }
        }

        /// <summary>
        /// Sets battery_simu_license_ok from the dongle check, with one retry. With a valid licence
        /// it then picks battery_simu_battery_type and enables or locks the type combo box
        /// according to what the dongle allows.
        /// </summary>
        private void battery_simu_detect_dongle_and_type()
        {
            try
            {
                // The first check can fail transiently. It is retried once after 50 ms, and a
                // message box appears only if both attempts fail.
                battery_simu_license_ok = battery_simulation_dongle();

                System.Diagnostics.Debug.WriteLine("### Bat Simu ### First: battery_simu_license_ok = {0}", battery_simu_license_ok);

                if (!battery_simu_license_ok)
                {
                    System.Threading.Thread.Sleep(50);
                    battery_simu_license_ok = battery_simulation_dongle();

                    System.Diagnostics.Debug.WriteLine("### Bat Simu ### Second: battery_simu_license_ok = {0}", battery_simu_license_ok);
                    if (!battery_simu_license_ok)
                        MessageBox.Show(GlobalVar.language_bs_license_not_valid);
                }



                if (battery_simu_license_ok)
                {
                    try
                    {
                        // If battery_available_types throws, the inner catch keeps the previous
                        // value of battery_simu_dongle_support_battery_type, and the switch below
                        // runs on that value.
                        battery_simu_dongle_support_battery_type = battery_available_types();
                    }
                    catch
                    {
                        System.Diagnostics.Debug.WriteLine("### Bat Simu ### !!! battery_available_types() exception !!!");
                    }

                    System.Diagnostics.Debug.WriteLine("### Bat Simu ### dongle_support_battery_type = {0}", battery_simu_dongle_support_battery_type);

                    // Dongle value 0 allows both types: type 1 is preselected and the user may
                    // change it. Values 1 and 2 fix the type to that value and lock the combo box.
                    // Any other value only logs an error and leaves the type and the combo box
                    // unchanged.
                    switch (battery_simu_dongle_support_battery_type)
                    {
                        case 0:
                            battery_simu_battery_type = 1;
                            comboBox_battery_simu_type.Enabled = true;
                            break;
                        case 1:
                        case 2:
                            battery_simu_battery_type = battery_simu_dongle_support_battery_type;
                            comboBox_battery_simu_type.Enabled = false;
                            break;
                        default:
                            System.Diagnostics.Debug.WriteLine("### Bat Simu ### dongle battery type error 1");
                            break;
                    }

                }
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### battery_simu_detect_dongle_and_type() exception!");
            }

        }

        /// <summary>
        /// Sets german_decimal_local, wrong_dot_local and right_dot_local from
        /// GlobalVar.is_it_german_decimal(). It is called in startup before the UI text is built.
        /// </summary>
        private void battery_simu_reset_decimal_format()
        {
            try
            {
                // Digital format check
                german_decimal_local = GlobalVar.is_it_german_decimal();
                // With a German-style format the comma is the right separator and the dot the
                // wrong one; otherwise it is the other way round. The two fields always hold
                // opposite characters.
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
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### battery_simu_reset_decimal_format() exception!");
            }


        }

        /// <summary>
        /// Puts the connected device into remote mode and turns the resistance mode off. It then
        /// writes source and sink current and power presets at nominal, the OCP from the cutoff
        /// current and the OPP at 110 % power. Each write is checked on its own, and a failure is
        /// only logged, so the later writes are still attempted.
        /// </summary>
        private void battery_simu_device_initialization()
        {
            Boolean b_ack = true;
            UInt16 percent_value = 0;

            try
            {
                battery_simu_set_remote_on();

                // Set preset to nominal and set protection
                battery_simu_set_UIR_enable(false);

                // The value is converted against the nominal with the nominal itself as input, so
                // the current preset is the full nominal value. The same percent value is written
                // to registers 501 and 499, which the log texts name as source and sink current.
                percent_value = GlobalVar.RealValueToPercentValue(battery_simu_nominal_current, battery_simu_nominal_current);
                b_ack = GlobalVar.write_single_register(device_index, percent_value, 501);
                if (!b_ack)
                    System.Diagnostics.Debug.WriteLine("### Bat Simu ### Send CMD MOD_ADDR_SET_CUR error!");
                b_ack = GlobalVar.write_single_register(device_index, percent_value, 499);
                if (!b_ack)
                    System.Diagnostics.Debug.WriteLine("### Bat Simu ### Send CMD MOD_ADDR_SET_CUR_SINK error!");

                // Power is handled the same way: a full-nominal percent value goes to registers
                // 502 and 498 for source and sink.
                percent_value = GlobalVar.RealValueToPercentValue(battery_simu_nominal_power, battery_simu_nominal_power);
                b_ack = GlobalVar.write_single_register(device_index, percent_value, 502);
                if (!b_ack)
                    System.Diagnostics.Debug.WriteLine("### Bat Simu ### Send CMD MOD_ADDR_SET_POW error!");
                b_ack = GlobalVar.write_single_register(device_index, percent_value, 498);
                if (!b_ack)
                    System.Diagnostics.Debug.WriteLine("### Bat Simu ### Send CMD MOD_ADDR_SET_POW_SINK error!");

                // The OCP write goes through the shared helper so the 110 % clamp also applies at
                // startup.
                battery_simu_set_cutoff_current_as_ocp();

                // OPP is written as 110 % of nominal power against the nominal. For example, a
                // nominal 3000 W gives 3300 W, and the same value goes to both source and sink
                // OPP.
                percent_value = GlobalVar.RealValueToPercentValue(battery_simu_nominal_power_110, battery_simu_nominal_power);
                b_ack = GlobalVar.write_single_register(device_index, percent_value, (ushort)ModbusMemoryLocation.MOD_ADDR_OPP);
                if (!b_ack)
                    System.Diagnostics.Debug.WriteLine("### Bat Simu ### Send CMD MOD_ADDR_OPP error!");
                b_ack = GlobalVar.write_single_register(device_index, percent_value, (ushort)ModbusMemoryLocation.MOD_ADDR_OPP_SINK);
                if (!b_ack)
                    System.Diagnostics.Debug.WriteLine("### Bat Simu ### Send CMD MOD_ADDR_OPP_SINK error!");
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### battery_simu_device_initialization() exception!");
            }
        }

        /// <summary>
        /// Writes battery_simu_cutoff_current as the over-current protection for both directions.
        /// It is called from battery_simu_device_initialization.
        /// </summary>
        private void battery_simu_set_cutoff_current_as_ocp()
        {
            Boolean b_ack = true;
            UInt16 percent_value = 0;
            // The working copy is clamped to battery_simu_nominal_current_110 before the write.
            // For example, with a 60 A nominal, a cutoff of 80 A is sent as 66 A, while 50 A is
            // sent unchanged. There is no lower bound, and the stored field itself is not changed.
            float ocp_value = battery_simu_cutoff_current;

            try
            {
                // limit ocp settings
                if (ocp_value > battery_simu_nominal_current_110)
                    ocp_value = battery_simu_nominal_current_110;

                // The clamped value is scaled against the unclamped nominal and the same register
                // value goes to OCP and OCP_SINK. Each write failure is logged on its own.
                percent_value = GlobalVar.RealValueToPercentValue(ocp_value, battery_simu_nominal_current);
                b_ack = GlobalVar.write_single_register(device_index, percent_value, (ushort)ModbusMemoryLocation.MOD_ADDR_OCP);
                if (!b_ack)
                    System.Diagnostics.Debug.WriteLine("### Bat Simu ### battery_simu_set_cutoff_current_as_ocp() CMD OCP error!");
                b_ack = GlobalVar.write_single_register(device_index, percent_value, (ushort)ModbusMemoryLocation.MOD_ADDR_OCP_SINK);
                if (!b_ack)
                    System.Diagnostics.Debug.WriteLine("### Bat Simu ### battery_simu_set_cutoff_current_as_ocp() CMD OCP sink error!");
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### battery_simu_set_cutoff_current_as_ocp() exception!");
            }
        }

        /// <summary>
        /// Switches the device's resistance operation mode through a single Modbus coil. It does
        /// nothing unless battery_simu_resistance_support was set by the parameter refresh.
        /// </summary>
        private void battery_simu_set_UIR_enable(Boolean enable)
        {
            UInt16 uir_en = 0;

            if (battery_simu_resistance_support)
            {
                // Uses the standard Modbus single-coil encoding, where 0xFF00 means on and 0x0000
                // means off.
                if (enable)
                    uir_en = 0xff00;
                else
                    uir_en = 0x0000;

                Boolean b_ack = GlobalVar.write_single_coil(device_index, uir_en, (ushort)ModbusMemoryLocation.MOD_ADDR_OPERATION_MODE);
                if (!b_ack)
                    System.Diagnostics.Debug.WriteLine("### Bat Simu ### battery_simu_set_UIR_enable() reply error!");
                else
                {
                    // battery_simu_op_mode changes only after an acknowledged write. A failed
                    // write leaves the stored mode as it was, so it still matches the last state
                    // the device confirmed.
                    if (enable)
                        battery_simu_op_mode = true;
                    else
                        battery_simu_op_mode = false;
                }
            }
        }

        /// <summary>
        /// Decides whether the form may close and releases the device. Demo mode and a missing
        /// connection exit at once, and a device opened through another interface is closed without
        /// saving. A running simulation cancels the close. Otherwise the configuration is saved
        /// when enabled, the device is closed and the graph window is closed.
        /// </summary>
        private void Battery_Simulator_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Safe check
                if (GlobalVar.boolDemoMode)
                    return;
                // These early returns let the form close without touching the device, the config
                // file or the graph form.
                if (!GlobalVar.device_connect_ok)
                    return;

                // In this case the device is only marked hidden and closed. The running check and
                // the configuration save are both skipped.
                if (device_already_open_by_other_interface)
                {
                    GlobalVar.mDeviceInfo.setIsShow(device_index, false);
                    GlobalVar.mDeviceInfo.closeDevice(device_index);
                    return;
                }

                // Setting e.Cancel keeps the form open, and the user has to stop the simulation
                // before trying again.
                if (battery_simu_is_running)
                {
                    MessageBox.Show(GlobalVar.language_bs_stop_then_close);
                    e.Cancel = true;
                    return;
                }

                // A disconnected device is only logged, and the close goes on to save the
                // configuration and release the handle.
                if (GlobalVar.mDeviceInfo.getDisconnect(device_index))
                {
                    System.Diagnostics.Debug.WriteLine("### Bat Simu ### Device is disconnected when closing winform!");
                }

                // Saving needs an existing config file and the load-on-start flag. Without either,
                // settings changed in this session are not written back.
                if (File.Exists(GlobalVar.FENDAREX_CONF_PATH) && GlobalVar.FENDAREX_LOAD_CONF_WHEN_START)
                {
                    battery_simu_write_config_path_to_cmd_ini();
                    battery_simu_write_setting_to_config_file();
                }

                // The device is hidden and closed before the graph form, so the graph does not
                // keep a shown device.
                GlobalVar.mDeviceInfo.setIsShow(device_index, false);
                GlobalVar.mDeviceInfo.closeDevice(device_index);

                if (my_Graph_Battery_Simu != null)
                    my_Graph_Battery_Simu.Close();
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### Bat Simu_FormClosing() exception!");
            }
        }

        /// <summary>
        /// Turns a user's combo box choice into battery_simu_battery_type and reapplies the
        /// defaults for that type, the UI and the device settings.
        /// </summary>
        private void comboBox_battery_simu_type_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Selection changes are ignored while timer1_first_tick is still set.
                if (timer1_first_tick)
                {
                    System.Diagnostics.Debug.WriteLine("### Bat Simu ### type_SelectedIndexChanged() timer1_first_tick is not done. Ignored!");
                    return;
                }
                // Type numbers are SelectedIndex + 1, so index 0 is type 1 and index 1 is type 2.
                // When the selection already matches the current type, the handler returns. The
                // log text links this to language changes, since those rewrite the combo box
                // items.
                if ((comboBox_battery_simu_type.SelectedIndex + 1) == battery_simu_battery_type)
                {
                    System.Diagnostics.Debug.WriteLine("### Bat Simu ### Index is the same. Maybe triggered by language changed. Ignored!");
                    return;
                }

                // The type is stored before the refresh because
                // battery_simu_reset_type_related_parameters picks its defaults from this field.
                battery_simu_battery_type = comboBox_battery_simu_type.SelectedIndex + 1;
                battery_simu_refresh_ui_and_settings_when_type_switching();
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### comboBox_battery_simu_type_SelectedIndexChanged() exception!");
            }
        }

        /// <summary>
        /// Runs the three type-switch steps in order. The type defaults are reset first, then the
        /// display and device settings are refreshed, so both see the new values.
        /// </summary>
        private void battery_simu_refresh_ui_and_settings_when_type_switching()
        {
            try
            {
                battery_simu_reset_type_related_parameters();
                battery_simu_refresh_ui_display();
                battery_simu_refresh_device_setting();
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### battery_simu_refresh_ui_and_settings_when_type_switching() exception!");
            }
        }

        /// <summary>
        /// Loads the default capacity, cutoff voltages, internal resistance and current maxima for
        /// battery_simu_battery_type. With a connected device it then warns when the upper cutoff
        /// voltage of the series string is above the device's nominal voltage.
        /// </summary>
        private void battery_simu_reset_type_related_parameters()
        {
            try
            {
                // Type 1 and type 2 each have a fixed set of defaults. Any other type logs an
                // error and keeps the previous values, and the voltage check below still runs on
                // them.
                switch (battery_simu_battery_type)
                {
                    case 1: // Lithium default value
                        battery_simu_capacity = 40000f;
                        battery_simu_cutoff_lower = 2.75f;
                        battery_simu_cutoff_upper = 4.20f;
                        battery_simu_internal_resistance = 1000f;
                        battery_simu_charge_current_max = 80f;
                        battery_simu_discharge_current_max = 200f;
                        break;
                    case 2: // Lead Acid default value
                        battery_simu_capacity = 70000f;
                        battery_simu_cutoff_lower = 10.50f;
                        battery_simu_cutoff_upper = 16.00f;
                        battery_simu_internal_resistance = 3000f;
                        battery_simu_charge_current_max = 30f;
                        battery_simu_discharge_current_max = 140f;
                        break;
                    default:
                        System.Diagnostics.Debug.WriteLine("### Bat Simu ### battery_simu_reset_type_related_parameters() type error!");
                        break;
                }

                // The check needs a real nominal voltage, so it runs only when a device is
                // connected.
                if (GlobalVar.device_connect_ok)
                {
                    // Voltage check
                    float max_charge_voltage_test = battery_simu_series_number * battery_simu_cutoff_upper;
                    // The string voltage is series count × upper cutoff. For example, 4 series at
                    // 4.20 V gives 16.8 V, which would trigger the warning against a 15 V nominal.
                    // The warning appears only when the upper cutoff is enabled, and the values
                    // are not changed.
                    if (battery_simu_cutoff_upper_enable && (max_charge_voltage_test > battery_simu_nominal_voltage))
                        MessageBox.Show(GlobalVar.language_bs_upper_cutoff_nominal_error);
                }
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Bat Simu ### battery_simu_reset_type_related_parameters() exception!");
            }
        }

        /// <summary>
        /// Allows only control keys, digits, '.', ',' and '-' in the initial-temperature box, which
        /// permits negative temperatures. Both separators are accepted because the decimal format
        /// depends on the region.
        /// </summary>
        private void textBox_battery_simu_initial_temp_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (!Char.IsControl(e.KeyChar) && !Char.IsDigit(e.KeyChar) && e.KeyChar != '.' && e.KeyChar != ',' && e.KeyChar != '-')
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Pressing Enter commits the initial temperature. SuppressKeyPress stops the Return
        /// character from reaching the text box.
        /// </summary>
        private void textBox_battery_simu_initial_temp_KeyDown(System.Object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                battery_simu_set_user_input(GlobalVar.BatterySimuUserInputType.Initial_temp);
            }
        }

        /// <summary>
        /// Leaving the box commits the value too. An Enter followed by leaving the box therefore
        /// calls battery_simu_set_user_input twice with the same input type.
        /// </summary>
        private void textBox_battery_simu_initial_temp_Leave(System.Object sender, System.EventArgs e)
        {
            battery_simu_set_user_input(GlobalVar.BatterySimuUserInputType.Initial_temp);
        }

        /// <summary>
        /// Enter commits the ambient temperature in the same way as the initial temperature. No
        /// KeyPress filter for this box is in this file.
        /// </summary>
        private void textBox_battery_simu_ambient_temp_KeyDown(System.Object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                battery_simu_set_user_input(GlobalVar.BatterySimuUserInputType.Ambient_temp);
            }
        }

        private void textBox_battery_simu_ambient_temp_Leave(System.Object sender, System.EventArgs e)
        {
            battery_simu_set_user_input(GlobalVar.BatterySimuUserInputType.Ambient_temp);
        }

        /// <summary>
        /// The time box accepts digits, control keys and either decimal separator, but no '-', so
        /// only non-negative times can be typed.
        /// </summary>
        private void textBox_battery_simu_time_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (!Char.IsControl(e.KeyChar) && !Char.IsDigit(e.KeyChar) && e.KeyChar != '.' && e.KeyChar != ',')
                e.Handled = true;
        }

        /// <summary>
        /// Enter commits the simulation time, and leaving the box does the same through the Leave
        /// handler below.
        /// </summary>
        private void textBox_battery_simu_time_KeyDown(System.Object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                battery_simu_set_user_input(GlobalVar.BatterySimuUserInputType.Simu_time);
            }
        }

        private void textBox_battery_simu_time_Leave(System.Object sender, System.EventArgs e)
        {
            battery_simu_set_user_input(GlobalVar.BatterySimuUserInputType.Simu_time);
        }

        /// <summary>
        /// Enter commits the internal resistance through the shared input routine, as the other
        /// boxes do.
        /// </summary>
        private void textBox_battery_simu_internal_resistance_KeyDown(System.Object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                battery_simu_set_user_input(GlobalVar.BatterySimuUserInputType.Internal_resistance);
            }
        }

        private void textBox_battery_simu_internal_resistance_Leave(System.Object sender, System.EventArgs e)
        {
            battery_simu_set_user_input(GlobalVar.BatterySimuUserInputType.Internal_resistance);
        }

        /// <summary>
        /// Internal resistance uses the same filter as the time box: digits, control keys, '.' and
        /// ','.
        /// </summary>
        private void textBox_battery_simu_internal_resistance_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (!Char.IsControl(e.KeyChar) && !Char.IsDigit(e.KeyChar) && e.KeyChar != '.' && e.KeyChar != ',')
                e.Handled = true;
        }

        /// <summary>
        /// Enter commits the series count. The series count also feeds the upper-cutoff voltage
        /// check done when the battery type changes.
        /// </summary>
        private void textBox_battery_simu_series_KeyDown(System.Object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                battery_simu_set_user_input(GlobalVar.BatterySimuUserInputType.Series);
            }
        }

        private void textBox_battery_simu_series_Leave(System.Object sender, System.EventArgs e)
        {
            battery_simu_set_user_input(GlobalVar.BatterySimuUserInputType.Series);
        }

        /// <summary>
        /// Enter commits the parallel count through battery_simu_set_user_input with the Parallels
        /// input type.
        /// </summary>
        private void textBox_battery_simu_parallels_KeyDown(System.Object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                battery_simu_set_user_input(GlobalVar.BatterySimuUserInputType.Parallels);
            }
        }

        private void textBox_battery_simu_parallels_Leave(System.Object sender, System.EventArgs e)
        {
            battery_simu_set_user_input(GlobalVar.BatterySimuUserInputType.Parallels);
        }

        /// <summary>
        /// Each pair of KeyDown and Leave handlers passes its own BatterySimuUserInputType. The
        /// single routine they call then chooses which value to parse and apply.
        /// </summary>
        private void textBox_battery_simu_cutoff_lower_KeyDown(System.Object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                battery_simu_set_user_input(GlobalVar.BatterySimuUserInputType.Cutoff_lower);
            }
        }

        private void textBox_battery_simu_cutoff_lower_Leave(System.Object sender, System.EventArgs e)
        {
            battery_simu_set_user_input(GlobalVar.BatterySimuUserInputType.Cutoff_lower);
        }

        /// <summary>
        /// Enter commits the upper cutoff voltage. battery_simu_reset_type_related_parameters sets
        /// its default per battery type.
        /// </summary>
        private void textBox_battery_simu_cutoff_upper_KeyDown(System.Object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                battery_simu_set_user_input(GlobalVar.BatterySimuUserInputType.Cutoff_upper);
            }
        }

        private void textBox_battery_simu_cutoff_upper_Leave(System.Object sender, System.EventArgs e)
        {
            battery_simu_set_user_input(GlobalVar.BatterySimuUserInputType.Cutoff_upper);
        }

        /// <summary>
        /// Enter commits the cutoff current. battery_simu_set_cutoff_current_as_ocp clamps this
        /// value to 110 % of nominal when it is sent as OCP.
        /// </summary>
        private void textBox_battery_simu_cutoff_current_KeyDown(System.Object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                battery_simu_set_user_input(GlobalVar.BatterySimuUserInputType.Cutoff_current);
            }
        }

        private void textBox_battery_simu_cutoff_current_Leave(System.Object sender, System.EventArgs e)
        {
            battery_simu_set_user_input(GlobalVar.BatterySimuUserInputType.Cutoff_current);
        }

        /// <summary>
        /// Enter commits the initial state of charge. Leaving the box commits it too.
        /// </summary>
        private void textBox_battery_simu_initial_soc_KeyDown(System.Object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                battery_simu_set_user_input(GlobalVar.BatterySimuUserInputType.Initial_soc);
            }
        }

        private void textBox_battery_simu_initial_soc_Leave(System.Object sender, System.EventArgs e)
        {
            battery_simu_set_user_input(GlobalVar.BatterySimuUserInputType.Initial_soc);
        }

        /// <summary>
        /// Enter commits the initial capacity through the shared input routine.
        /// </summary>
        private void textBox_battery_simu_initial_capacity_KeyDown(System.Object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                battery_simu_set_user_input(GlobalVar.BatterySimuUserInputType.Initial_capacity);
            }
        }

        /// <summary>
        /// Leaving the capacity box commits the value, which completes the Enter/Leave pair used by
        /// every input box in this file.
        /// </summary>
        private void textBox_battery_simu_initial_capacity_Leave(System.Object sender, System.EventArgs e)
        {
            battery_simu_set_user_input(GlobalVar.BatterySimuUserInputType.Initial_capacity);
        }
    }
}
