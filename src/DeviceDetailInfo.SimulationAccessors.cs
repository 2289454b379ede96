/*
 * Stores the settings, state flags and results for two simulation features of a device: battery
 * simulation and EN 50530 SAS static and dynamic tests. It also holds the private routines that
 * push an EN 50530 SAS setup to the device over Modbus. Most members are plain getters and setters
 * over fields of this partial class, and the setup routines read those same fields, so values must
 * be set before en50530_sas_load_setup_to_device runs. Loading goes technology mode, input mode,
 * simulation mode, then one coil write, and it stops at the first failed write. Each of those
 * three stages refreshes en50530_sas_is_testing_static, which picks static or dynamic fields.
 * battery_simu_init copies the battery fields into a data_t and runs the first simulation
 * calculation.
 */
using System;
using System.Threading;
using System.Diagnostics;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.IO.Ports;
using ZylSerialPort;
using System.Management;
using ChartDirector;
namespace Battery_Simulator
{
    public partial class DeviceDetailInfo
    {      
        /// <summary>
        /// Settling and testing times are stored exactly as given; nothing in this file checks
        /// their range or converts their units.
        /// </summary>
        public void setEN50530SasStaticSettlingTime(int value) { en50530_sas_static_settling_time = value; }
        
        public int getEN50530SasStaticTestingTime() { return en50530_sas_static_testing_time; }
        public void setEN50530SasStaticTestingTime(int value) { en50530_sas_static_testing_time = value; }

        /// <summary>
        /// The elapsed and estimated second counters are separate stored ints. Nothing here derives
        /// one from another or clamps elapsed to estimated, so whatever advances a test run must
        /// keep all four consistent itself.
        /// </summary>
        public int getEN50530SasElapsedSecondsForCurrentTest() { return en50530_sas_elapsed_seconds_for_current_test; }
        public void setEN50530SasElapsedSecondsForCurrentTest(int value) { en50530_sas_elapsed_seconds_for_current_test = value; }

        public int getEN50530SasElapsedSecondsForAllTests() { return en50530_sas_elapsed_seconds_for_all_tests; }
        public void setEN50530SasElapsedSecondsForAllTests(int value) { en50530_sas_elapsed_seconds_for_all_tests = value; }

        public int getEN50530SasEstimatedSecondsForCurrentTest() { return en50530_sas_estimated_seconds_for_current_test; }
        public void setEN50530SasEstimatedSecondsForCurrentTest(int value) { en50530_sas_estimated_seconds_for_current_test = value; }

        public int getEN50530SasEstimatedSecondsForAllTests() { return en50530_sas_estimated_seconds_for_all_tests; }
        public void setEN50530SasEstimatedSecondsForAllTests(int value) { en50530_sas_estimated_seconds_for_all_tests = value; }
        
        /// <summary>
        /// In static mode, en50530_sas_send_cmd_by_input_mode sends this value as the current
        /// command. Changing it after setup has been loaded has no effect on the device until setup
        /// is loaded again.
        /// </summary>
        public float getEN50530SasStaticImp() { return en50530_sas_static_imp; }
        public void setEN50530SasStaticImp(float value) { en50530_sas_static_imp = value; }


        //----------------------------------------------------------------
        // battery simulation related
        //----------------------------------------------------------------
        public bool battery_simu_init()
        {
            // Any exception from building the data or running the calculation is caught and
            // reported as false. In that case device_battery_simu_init_ok keeps whatever value it
            // had before this call.
            try
            {
                // The ten configuration fields are read once, at the moment of this call. Setter
                // changes made afterwards do not reach device_battery_simu_data until
                // battery_simu_init runs again, so all battery setters must be called first.
                device_battery_simu_data = data_t.create(device_battery_simu_time, device_battery_simu_capacity_en, device_battery_simu_capacity, device_battery_simu_parallel_number, device_battery_simu_series_number, device_battery_simu_initial_temp, device_battery_simu_soc, device_battery_simu_type, device_battery_simu_internal_resistance_en, device_battery_simu_internal_resistance);
                Debug.WriteLine("### Device ### simu_time = {0}, parallel = {1}, series = {2}, initial_soc = {3}, initial_temp = {4},"
                    + " capacity_en = {5}, capacity = {6}, cell type = {7}, internal_r_en = {8}, internal_r = {9}",device_battery_simu_time, device_battery_simu_parallel_number, device_battery_simu_series_number, device_battery_simu_soc, device_battery_simu_initial_temp, device_battery_simu_capacity_en, device_battery_simu_capacity, device_battery_simu_type, device_battery_simu_internal_resistance_en, device_battery_simu_internal_resistance);
                // The leading true and the results object are passed to the same calculation
                // routine. The boolean it returns becomes both the stored init flag and this
                // method's return value, so callers can read either one.
                device_battery_simu_init_ok = Battery_Simulator.battery_simulation_calculate(true, ref device_battery_simu_data, device_battery_simu_results);
                Debug.WriteLine("### Device ### device_battery_simu_init_ok = {0}", device_battery_simu_init_ok);
                return device_battery_simu_init_ok;
            }
            catch
            {
                Debug.WriteLine("### Device ### battery_simu_init() exception!");
                return false;
            }
        }
        /// <summary>
        /// These battery configuration accessors only store values. They take effect only through
        /// the next battery_simu_init, which passes them into data_t.create.
        /// </summary>
        public int getBatterySimuCellType() { return device_battery_simu_type; }
        public void setBatterySimuCellType(int value) { device_battery_simu_type = value; }
        
        public int getBatterySimuSeriesNum() { return device_battery_simu_series_number; }
        public void setBatterySimuSeriesNum(int value) { device_battery_simu_series_number = value; }

        public int getBatterySimuParallelNum() { return device_battery_simu_parallel_number; }
        public void setBatterySimuParallelNum(int value) { device_battery_simu_parallel_number = value; }

        public float getBatterySimuSoc() { return device_battery_simu_soc; }
        public void setBatterySimuSoc(float value) { device_battery_simu_soc = value; }

        /// <summary>
        /// The FromDll fields hold values that flow back from the simulation side, such as SOC,
        /// voltage, temperature and internal resistance. They are kept apart from the user-entered
        /// initial values so that the inputs are not overwritten by the results.
        /// </summary>
        public float getBatterySimuSocFromDll() { return device_battery_simu_soc_from_dll; }
        public void setBatterySimuSocFromDll(float value) { device_battery_simu_soc_from_dll = value; }

        /// <summary>
        /// The calculation counter is a plain stored int; this file never increments it itself.
        /// </summary>
        public int getBatterySimuCalculationCounter() { return device_battery_simu_calculation_counter; }
        public void setBatterySimuCalculationCounter(int value) { device_battery_simu_calculation_counter = value; }

        public float getBatterySimuVoltageFromDll() { return device_battery_simu_voltage_from_dll; }
        public void setBatterySimuVoltageFromDll(float value) { device_battery_simu_voltage_from_dll = value; }

        public float getBatterySimuTemperatureFromDll() { return device_battery_simu_temperature_from_dll; }
        public void setBatterySimuTemperatureFromDll(float value) { device_battery_simu_temperature_from_dll = value; }

        public float getBatterySimuInternalResistanceFromDll() { return device_battery_simu_internal_resistance_from_dll; }
        public void setBatterySimuInternalResistanceFromDll(float value) { device_battery_simu_internal_resistance_from_dll = value; }

        public bool getBatterySimuCapacityEn() { return device_battery_simu_capacity_en; }
        public void setBatterySimuCapacityEn(bool value) { device_battery_simu_capacity_en = value; }

        public bool getBatterySimuUserCurrentEn() { return device_battery_simu_user_current_enable; }
        public void setBatterySimuUserCurrentEn(bool value) { device_battery_simu_user_current_enable = value; }

        public float getBatterySimuUserCurrent() { return device_battery_simu_user_current; }
        /// <summary>
        /// Setting the user current also copies it into _ActualCurrent. Code that reads
        /// _ActualCurrent sees the user value at once, with no wait for a later calculation step.
        /// </summary>
        public void setBatterySimuUserCurrent(float value)
        {
            device_battery_simu_user_current = value;
            _ActualCurrent = value;
        }

        public bool getBatterySimuInternalResistanceEn() { return device_battery_simu_internal_resistance_en; }
        public void setBatterySimuInternalResistanceEn(bool value) { device_battery_simu_internal_resistance_en = value; }

        public bool getBatterySimuCharging() { return device_battery_simu_charging; }
        public void setBatterySimuCharging(bool value) { device_battery_simu_charging = value; }

        /// <summary>
        /// The time limit is held both as separate hour, minute and second fields and as a stored
        /// total. These setters do not recompute the total from the parts, so a caller changing one
        /// must update the other; for example, 1 h 2 min 3 s corresponds to a total of 3723 only if
        /// it was set that way.
        /// </summary>
        public bool getBatterySimuTimeLimitEn() { return device_battery_simu_time_limit_en; }
        public void setBatterySimuTimeLimitEn(bool value) { device_battery_simu_time_limit_en = value; }

        public int getBatterySimuTimeLimitHour() { return device_battery_simu_time_limit_hour; }
        public void setBatterySimuTimeLimitHour(int value) { device_battery_simu_time_limit_hour = value; }

        public int getBatterySimuTimeLimitMin() { return device_battery_simu_time_limit_min; }
        public void setBatterySimuTimeLimitMin(int value) { device_battery_simu_time_limit_min = value; }

        public int getBatterySimuTimeLimitSec() { return device_battery_simu_time_limit_sec; }
        public void setBatterySimuTimeLimitSec(int value) { device_battery_simu_time_limit_sec = value; }

        public int getBatterySimuTimeLimitTotal() { return device_battery_simu_time_limit_total; }
        public void setBatterySimuTimeLimitTotal(int value) { device_battery_simu_time_limit_total = value; }

        public float getBatterySimuCapacity() { return device_battery_simu_capacity; }
        public void setBatterySimuCapacity(float value) { device_battery_simu_capacity = value; }

        public float getBatterySimuInitialTemp() { return device_battery_simu_initial_temp; }
        public void setBatterySimuInitialTemp(float value) { device_battery_simu_initial_temp = value; }

        public float getBatterySimuInternalResistance() { return device_battery_simu_internal_resistance; }
        public void setBatterySimuInternalResistance(float value) { device_battery_simu_internal_resistance = value; }

        /// <summary>
        /// device_battery_simu_time is the first argument passed to data_t.create in
        /// battery_simu_init.
        /// </summary>
        public int getBatterySimuTime() { return device_battery_simu_time; }
        public void setBatterySimuTime(int value) { device_battery_simu_time = value; }

        /// <summary>
        /// The ambient temperature is not among the values passed to data_t.create in
        /// battery_simu_init; only the initial temperature is.
        /// </summary>
        public float getBatterySimuAmbientTemp() { return device_battery_simu_ambient_temp; }
        public void setBatterySimuAmbientTemp(float value) { device_battery_simu_ambient_temp = value; }

        //----------------------------------------------------------------------
        // EN 50530 SAS static
        //----------------------------------------------------------------------
        public float getEN50530SasStaticUmp() { return en50530_sas_static_ump; }
        /// <summary>
        /// In static mode, en50530_sas_send_cmd_by_input_mode overwrites this field with the ump of
        /// the current static setting entry. A value set here lasts only until setup is next
        /// loaded.
        /// </summary>
        public void setEN50530SasStaticUmp(float value) { en50530_sas_static_ump = value; }

        /// <summary>
        /// en50530_sas_send_cmd_by_simulation_mode overwrites the irradiation on every load. In
        /// static mode it comes from the setting percentage, and in dynamic mode from the starting
        /// value of the current row.
        /// </summary>
        public float getEN50530SasIrradiation() { return en50530_sas_irradiation; }
        public void setEN50530SasIrradiation(float value) { en50530_sas_irradiation = value; }

        /// <summary>
        /// These static PV coefficients are copied by en50530_sas_send_cmd_by_technology_mode when
        /// a static test is selected. They are written to the device only when the static pv tech
        /// is the custom mode.
        /// </summary>
        public float getEN50530SasStaticFfu() { return en50530_sas_static_ffu; }
        public void setEN50530SasStaticFfu(float value) { en50530_sas_static_ffu = value; }

        public float getEN50530SasStaticFfi() { return en50530_sas_static_ffi; }
        public void setEN50530SasStaticFfi(float value) { en50530_sas_static_ffi = value; }

        public float getEN50530SasStaticCu() { return en50530_sas_static_cu; }
        public void setEN50530SasStaticCu(float value) { en50530_sas_static_cu = value; }

        public float getEN50530SasStaticCr() { return en50530_sas_static_cr; }
        public void setEN50530SasStaticCr(float value) { en50530_sas_static_cr = value; }

        public float getEN50530SasStaticCg() { return en50530_sas_static_cg; }
        public void setEN50530SasStaticCg(float value) { en50530_sas_static_cg = value; }

        public float getEN50530SasStaticAlpha() { return en50530_sas_static_alpha; }
        public void setEN50530SasStaticAlpha(float value) { en50530_sas_static_alpha = value; }

        public float getEN50530SasStaticBeta() { return en50530_sas_static_beta; }
        public void setEN50530SasStaticBeta(float value) { en50530_sas_static_beta = value; }

        //----------------------------------------------------------------------
        // EN 50530 SAS dynamic
        //----------------------------------------------------------------------
        public float getEN50530SasDynamicFfu() { return en50530_sas_dynamic_ffu; }
        /// <summary>
        /// The dynamic coefficients play the same role as the static ones, but are chosen when
        /// en50530_sas_is_testing_static_or_dynamic reports a dynamic test. Like the static ones,
        /// they reach the device only in custom technology mode.
        /// </summary>
        public void setEN50530SasDynamicFfu(float value) { en50530_sas_dynamic_ffu = value; }

        public float getEN50530SasDynamicFfi() { return en50530_sas_dynamic_ffi; }
        public void setEN50530SasDynamicFfi(float value) { en50530_sas_dynamic_ffi = value; }

        public float getEN50530SasDynamicCu() { return en50530_sas_dynamic_cu; }
        public void setEN50530SasDynamicCu(float value) { en50530_sas_dynamic_cu = value; }

        public float getEN50530SasDynamicCr() { return en50530_sas_dynamic_cr; }
        public void setEN50530SasDynamicCr(float value) { en50530_sas_dynamic_cr = value; }

        public float getEN50530SasDynamicCg() { return en50530_sas_dynamic_cg; }
        public void setEN50530SasDynamicCg(float value) { en50530_sas_dynamic_cg = value; }

        public float getEN50530SasDynamicAlpha() { return en50530_sas_dynamic_alpha; }
        public void setEN50530SasDynamicAlpha(float value) { en50530_sas_dynamic_alpha = value; }

        public float getEN50530SasDynamicBeta() { return en50530_sas_dynamic_beta; }
        public void setEN50530SasDynamicBeta(float value) { en50530_sas_dynamic_beta = value; }

        //----------------------------------------------------------------------
        // EN 50530 SAS static pointwise
        //----------------------------------------------------------------------
        public float getEN50530SasStaticUmpMax() { return en50530_sas_static_ump_max; }
        /// <summary>
        /// The ump max, min and nominal values and their enable flags are stored only. No routine
        /// in this file reads them.
        /// </summary>
        public void setEN50530SasStaticUmpMax(float value) { en50530_sas_static_ump_max = value; }

        public float getEN50530SasStaticUmpMin() { return en50530_sas_static_ump_min; }
        public void setEN50530SasStaticUmpMin(float value) { en50530_sas_static_ump_min = value; }

        public float getEN50530SasStaticUmpNom() { return en50530_sas_static_ump_nom; }
        public void setEN50530SasStaticUmpNom(float value) { en50530_sas_static_ump_nom = value; }

        public bool getEN50530SasStaticEnableUmpMax() { return en50530_sas_static_enable_ump_max; }
        public void setEN50530SasStaticEnableUmpMax(bool value) { en50530_sas_static_enable_ump_max = value; }

        public bool getEN50530SasStaticEnableUmpMin() { return en50530_sas_static_enable_ump_min; }
        public void setEN50530SasStaticEnableUmpMin(bool value) { en50530_sas_static_enable_ump_min = value; }

        public bool getEN50530SasStaticEnableUmpNom() { return en50530_sas_static_enable_ump_nom; }
        public void setEN50530SasStaticEnableUmpNom(bool value) { en50530_sas_static_enable_ump_nom = value; }

        /// <summary>
        /// No bounds check is made here. An index outside the percentage enable array throws
        /// IndexOutOfRangeException to the caller, unlike the dynamic row accessors below, which
        /// guard the upper bound.
        /// </summary>
        public bool getEN50530SasStaticPercentageEnable(int array_index) { return en50530_sas_static_percentage_enable[array_index]; }
        public void setEN50530SasStaticPercentageEnable(int array_index, bool value) { en50530_sas_static_percentage_enable[array_index] = value; }

        //----------------------------------------------------------------------
        // EN 50530 SAS dynamic pointwise
        //----------------------------------------------------------------------
        public bool getEN50530SasDynamicTestEnable(int row_index)
        {
            // Row indexes of 50 and above are logged and answered with false instead of touching
            // the array. Smaller indexes go straight to the array access.
            if (row_index >= 50)
            {
                Debug.WriteLine("### Device ### getEN50530SasDynamicTestEnable() error! row_index = {0}", row_index);
                return false;
            }
            else return en50530_sas_dynamic_test_enable_array[row_index];
        }

        /// <summary>
        /// An index of 50 or more is logged and the write is dropped without any signal to the
        /// caller, so the caller cannot tell whether the value was stored.
        /// </summary>
        public void setEN50530SasDynamicTestEnable(int row_index, bool value)
        {
            if (row_index >= 50)
                Debug.WriteLine("### Device ### setEN50530SasDynamicTestEnable() error! row_index = {0}", row_index);
            else en50530_sas_dynamic_test_enable_array[row_index] = value;
        }

        /// <summary>
        /// Out-of-range rows read as a duration of 0.0f, which cannot be told apart from a row that
        /// really holds zero.
        /// </summary>
        public float getEN50530SasDynamicTestDuration(int row_index)
        {
            if (row_index >= 50)
            {
                Debug.WriteLine("### Device ### getEN50530SasDynamicTestDuration() error! row_index = {0}", row_index);
                return 0.0f;
            }
            else return en50530_sas_dynamic_test_duration_array[row_index];
        }

        /// <summary>
        /// As with the enable flags, an index of 50 or more is only logged and the value is
        /// discarded.
        /// </summary>
        public void setEN50530SasDynamicTestDuration(int row_index, float value)
        {
            if (row_index >= 50)
                Debug.WriteLine("### Device ### setEN50530SasDynamicTestDuration() error! row_index = {0}", row_index);
            else en50530_sas_dynamic_test_duration_array[row_index] = value;
        }

        /// <summary>
        /// The from value of a row is the starting irradiation:
        /// en50530_sas_send_cmd_by_simulation_mode truncates it to int for the row selected by
        /// AllDynamicTestRowNumberList. For example, a stored 812.7 is sent as 812.
        /// </summary>
        public float getEN50530SasDynamicTestFrom(int row_index)
        {
            if (row_index >= 50)
            {
                Debug.WriteLine("### Device ### getEN50530SasDynamicTestFrom() error! row_index = {0}", row_index);
                return 0.0f;
            }
            return en50530_sas_dynamic_test_from_array[row_index];
        }

        /// <summary>
        /// Rows from 50 upward are logged and ignored, so that row never supplies a starting
        /// irradiation.
        /// </summary>
        public void setEN50530SasDynamicTestFrom(int row_index, float value)
        {
            if (row_index >= 50)
                Debug.WriteLine("### Device ### setEN50530SasDynamicTestFrom() error! row_index = {0}", row_index);
            else en50530_sas_dynamic_test_from_array[row_index] = value;
        }

        //----------------------------------------------------------------
        // getter and setter of test result
        //----------------------------------------------------------------
        public float getEN50530SasStaticTestResultEfficiency(int row_index, int column_index)
        {
            // Static results are addressed by row and column. Neither index is checked, so
            // out-of-range values throw IndexOutOfRangeException.
            return en50530_sas_static_test_result_efficiency_array[row_index, column_index];
        }

        public void setEN50530SasStaticTestResultEfficiency(int row_index, int column_index, float efficiency)
        {
            en50530_sas_static_test_result_efficiency_array[row_index, column_index] = efficiency;
        }

        /// <summary>
        /// The dynamic efficiency and energy results are kept per row. Unlike the dynamic settings
        /// accessors, these have no row guard.
        /// </summary>
        public float getEN50530SasDynamicTestResultEfficiency(int row_index)
        {
            return en50530_sas_dynamic_test_result_efficiency_array[row_index];
        }

        public void setEN50530SasDynamicTestResultEfficiency(int row_index, float efficiency)
        {
            en50530_sas_dynamic_test_result_efficiency_array[row_index] = efficiency;
        }

        public float getEN50530SasDynamicTestResultEnergy(int row_index)
        {
            return en50530_sas_dynamic_test_result_energy_array[row_index];
        }

        public void setEN50530SasDynamicTestResultEnergy(int row_index, float energy)
        {
            en50530_sas_dynamic_test_result_energy_array[row_index] = energy;
        }

        /// <summary>
        /// The dynamic pv tech selects, inside en50530_sas_send_cmd_by_technology_mode, whether
        /// custom coefficients are written or fixed presets are used.
        /// </summary>
        public int getEN50530SasDynamicPvTech() { return en50530_sas_dynamic_pv_tech; }
        public void setEN50530SasDynamicPvTech(int value) { en50530_sas_dynamic_pv_tech = value; }

        /// <summary>
        /// Only the file name is stored here; no file is opened or parsed in this file.
        /// </summary>
        public string getEN50530SasDynamicSettingFile() { return en50530_sas_dynamic_setting_csv_file_name; }
        public void setEN50530SasDynamicSettingFile(string file_name) { en50530_sas_dynamic_setting_csv_file_name = file_name; }

        public int getEN50530SasDynamicSettlingTime() { return en50530_sas_dynamic_settling_time; }
        public void setEN50530SasDynamicSettlingTime(int value) { en50530_sas_dynamic_settling_time = value; }

        /// <summary>
        /// The dynamic imp and ump are what en50530_sas_send_cmd_by_input_mode sends when a dynamic
        /// test is selected, scaled against the nominal current and voltage.
        /// </summary>
        public float getEN50530SasDynamicImp() { return en50530_sas_dynamic_imp; }
        public void setEN50530SasDynamicImp(float value) { en50530_sas_dynamic_imp = value; }

        public float getEN50530SasDynamicUmp() { return en50530_sas_dynamic_ump; }
        public void setEN50530SasDynamicUmp(float value) { en50530_sas_dynamic_ump = value; }

        /// <summary>
        /// The running flags for EN 50530 SAS and for battery simulation are separate fields.
        /// Setting one does not clear the other.
        /// </summary>
        public bool getEN50530SasStatusRunning() { return en50530_sas_status_running; }
        public void setEN50530SasStatusRunning(bool value) { en50530_sas_status_running = value; }

        public bool getBatterySimuStatusRunning() { return battery_simu_status_running; }
        public void setBatterySimuStatusRunning(bool value) { battery_simu_status_running = value; }

        public bool getEN50530SasStopByError() { return en50530_sas_stop_by_error; }

        /// <summary>
        /// Each en50530_sas_send_cmd_by_* routine reassigns this flag from
        /// en50530_sas_is_testing_static_or_dynamic. A value set through this setter is replaced as
        /// soon as setup is loaded.
        /// </summary>
        public bool getEN50530SasIsTestingStatic() { return en50530_sas_is_testing_static; }
        public void setEN50530SasIsTestingStatic(bool value) { en50530_sas_is_testing_static = value; }

        /// <summary>
        /// The stop-on-error option is a configuration flag, distinct from the stop-by-error state
        /// read just above.
        /// </summary>
        public bool getEN50530SasStopOnError() { return en50530_sas_stop_on_err; }
        public void setEN50530SasStopOnError(bool value) { en50530_sas_stop_on_err = value; }



        public bool getEN50530SasSaveRawData() { return en50530_sas_save_raw_data_enable; }
        public void setEN50530SasSaveRawData(bool value) { en50530_sas_save_raw_data_enable = value; }

        public bool getEN50530SasSameSettings() { return en50530_sas_same_settings; }
        public void setEN50530SasSameSettings(bool value) { en50530_sas_same_settings = value; }

        /// <summary>
        /// The progress value is stored as given, with no range check.
        /// </summary>
        public int getEN50530SasStatusProgress() { return en50530_sas_status_progress; }
        public void setEN50530SasStatusProgress(int value) { en50530_sas_status_progress = value; }

        /// <summary>
        /// Measured and calculated voltage, current, power and energy are stored side by side.
        /// Nothing here computes power from voltage and current, so each must be set explicitly.
        /// </summary>
        public float getEN50530SasResultMeasureVoltage() { return en50530_sas_result_measure_voltage; }
        public void setEN50530SasResultMeasureVoltage(float value) { en50530_sas_result_measure_voltage = value; }

        public float getEN50530SasResultMeasureCurrent() { return en50530_sas_result_measure_current; }
        public void setEN50530SasResultMeasureCurrent(float value) { en50530_sas_result_measure_current = value; }

        public float getEN50530SasResultMeasurePower() { return en50530_sas_result_measure_power; }
        public void setEN50530SasResultMeasurePower(float value) { en50530_sas_result_measure_power = value; }

        public float getEN50530SasResultMeasureEnergy() { return en50530_sas_result_measure_energy; }
        public void setEN50530SasResultMeasureEnergy(float value) { en50530_sas_result_measure_energy = value; }

        public float getEN50530SasResultCalculateVoltage() { return en50530_sas_result_calculate_voltage; }
        public void setEN50530SasResultCalculateVoltage(float value) { en50530_sas_result_calculate_voltage = value; }

        public float getEN50530SasResultCalculateCurrent() { return en50530_sas_result_calculate_current; }
        public void setEN50530SasResultCalculateCurrent(float value) { en50530_sas_result_calculate_current = value; }

        public float getEN50530SasResultCalculatePower() { return en50530_sas_result_calculate_power; }
        public void setEN50530SasResultCalculatePower(float value) { en50530_sas_result_calculate_power = value; }

        public float getEN50530SasResultCalculateEnergy() { return en50530_sas_result_calculate_energy; }
        public void setEN50530SasResultCalculateEnergy(float value) { en50530_sas_result_calculate_energy = value; }

        /// <summary>
        /// The efficiency result is stored directly; this file does not derive it from measured and
        /// calculated energy.
        /// </summary>
        public float getEN50530SasEfficiency() { return en50530_sas_result_efficiency; }
        public void setEN50530SasEfficiency(float value) { en50530_sas_result_efficiency = value; }

        //-------------------------------------------------------------
        // communication related
        //-------------------------------------------------------------
        private bool en50530_sas_load_setup_to_device()
        {
            // The order is fixed: technology first, then input levels, then simulation mode, and
            // only then the coil that starts recording. If any stage fails, the later ones are
            // skipped, so recording is never switched on over a half-written setup.
            bool bReturn = true;
            ushort writeMsgData = 0;
            
            try
            {
                // A false return is logged with _index to name the stage that failed, and the
                // whole load returns false.
                bReturn = en50530_sas_send_cmd_by_technology_mode();
                if (bReturn == false)
                {
                    Debug.WriteLine("### Device ### en50530_sas_send_cmd_by_technology_mode() error! device_index = {0}", _index);
                    return false;
                }

                bReturn = en50530_sas_send_cmd_by_input_mode();
                if (bReturn == false)
                {
                    Debug.WriteLine("### Device ### en50530_sas_send_cmd_by_input_mode() error! device_index = {0}", _index);
                    return false;
                }

                bReturn = en50530_sas_send_cmd_by_simulation_mode();
                if (bReturn == false)
                {
                    Debug.WriteLine("### Device ### en50530_sas_send_cmd_by_simulation_mode() error! device_index = {0}", _index);
                    return false;
                }

                // start recording
                writeMsgData = 0xFF00;
                // In Modbus single-coil writes, 0xFF00 means on and 0x0000 means off.
                bReturn = device_write_single_coil(writeMsgData, 12018);
                if (bReturn == false)
                {
                    Debug.WriteLine("### Device ### Activate recording error! device_index = {0}", _index);
                    return false;
                }

                return true;
            }
            catch
            {
                // Exceptions from any stage, including list or array indexing in the sub-routines
                // that do not catch their own, end up here as a plain false.
                Debug.WriteLine("### Device ### en50530_sas_load_setup_to_device() exception! device_index = {0}", _index);
                return false;
            }
        }

        private bool en50530_sas_send_cmd_by_simulation_mode()
        {
            bool bReturn = true;
            ushort writeMsgData = 0;

            try
            {
                // The static or dynamic choice is recomputed here rather than trusted from an
                // earlier stage, so this routine stays consistent even when it is called on its
                // own.
                en50530_sas_is_testing_static = en50530_sas_is_testing_static_or_dynamic();
                if (en50530_sas_is_testing_static == true)
                {
                    // 1. EN 50530 SAS simulation power set to static
                    writeMsgData = (ushort)GlobalVar.E_EN50530SIMULATIONMODE.EN50530_MODE_STATIC;
                    // Each register write returns false on the first failure. Later registers keep
                    // their previous values on the device.
                    bReturn = device_write_single_register(writeMsgData, 12001);
                    if (bReturn == false) return false;

                    // 2. Set Temperature 25'C
                    writeMsgData = GlobalVar.RealValueToUint16_FG_PV_T(25);
                    // Both branches send a fixed 25 through RealValueToUint16_FG_PV_T; the
                    // temperature is not taken from any setting field.
                    bReturn = device_write_single_register(writeMsgData, 12052);
                    if (bReturn == false) return false;

                    // 3. Set irradiation percentage
                    int en50530_sas_static_test_irradiation = AllStaticTestSettingList[en50530_sas_static_test_setting_list_index].percentage;
                    // The percentage is scaled to a 1000 base in int arithmetic. For example, 25
                    // gives 1000*25/100 = 250, and 100 gives 1000. Since 1000 times any int is a
                    // multiple of 100, the division never drops a remainder.
                    en50530_sas_irradiation = 1000 * en50530_sas_static_test_irradiation / 100;
                    writeMsgData = GlobalVar.RealValueToUint16_FG_PV_E(en50530_sas_irradiation);
                    bReturn = device_write_single_register(writeMsgData, 12053);
                    if (bReturn == false) return false;
                }
                else
                {
                    // 1. EN 50530 SAS simulation power set to dynamic
                    writeMsgData = (ushort)GlobalVar.E_EN50530SIMULATIONMODE.EN50530_MODE_DYNAMIC;
                    bReturn = device_write_single_register(writeMsgData, 12001);
                    if (bReturn == false) return false;

                    // 2. Set Temperature 25'C
                    writeMsgData = GlobalVar.RealValueToUint16_FG_PV_T(25);
                    bReturn = device_write_single_register(writeMsgData, 12052);
                    if (bReturn == false) return false;

                    // 3. Set initial irradiation
                    int en50530_sas_dynamic_test_row = AllDynamicTestRowNumberList[en50530_sas_dynamic_test_row_number_list_index];
                    en50530_sas_irradiation = (int)en50530_sas_dynamic_test_from_array[en50530_sas_dynamic_test_row];
                    writeMsgData = GlobalVar.RealValueToUint16_FG_PV_E(en50530_sas_irradiation);
                    bReturn = device_write_single_register(writeMsgData, 12053);
                    if (bReturn == false) return false;

                    // 4. IV Meter Run Singal
                    writeMsgData = 0xFF00;
                    // In dynamic mode, coil 12007 is switched on before the reset and enable steps
                    // on coil 12006.
                    bReturn = device_write_single_coil(writeMsgData, 12007);
                    if (bReturn == false) return false;

                    // 5. Reset EN50530 dynamic mode ET generation
                    writeMsgData = 0x0000;
                    // Writing off before on means the enable in the next step is always a fresh
                    // off-to-on transition, even if the coil was already on from a previous run.
                    bReturn = device_write_single_coil(writeMsgData, 12006);
                    if (bReturn == false) return false;

                    // 6. Enable EN50530 dynamic mode ET generation
                    writeMsgData = 0xFF00;
                    bReturn = device_write_single_coil(writeMsgData, 12006);
                    if (bReturn == false) return false;
                    // The thread blocks for 500 ms after enabling, before the next step is
                    // attempted.
                    Thread.Sleep(500); // waiting for dynamic mode ET generation

                    // 7. Send available day ET data and time to device
                    bReturn = en50530_sas_send_available_day_et_data_to_device();
                    if (bReturn == false) return false;
                }

                return true;
            }
            catch
            {
                Debug.WriteLine("### Device ### en50530_sas_send_cmd_by_simulation_mode() exception! device_index = {0}", _index);
                return false;
            }
        }

        private bool en50530_sas_send_available_day_et_data_to_device()
        {
            // The try block returns true straight away.
            try
            {
                
                return true;
            }
            catch
            {
                Debug.WriteLine("### Device ### en50530_sas_send_available_day_et_data_to_device() exception!");
                return false;
            }  
        }

        /// <summary>
        /// Writes one entry of day trend data (an index, two 16-bit values and a 32-bit time) with
        /// a Modbus function 0x10 command built by GlobalVar.mDeviceInfo.
        /// </summary>
        private bool en50530_sas_write_multiple_register_day_trend_index_data(UInt32 data_index, UInt16 EorU, UInt16 TorI, UInt32 time)
        {
            // The 1024-byte buffer is scratch space for the builder; the command's real length is
            // the value it returns.
            byte[] sendByteArray = new byte[1024];
            int retryCount = 0;
            int sendByteArrayLength = GlobalVar.mDeviceInfo.createMOBUSCommand_0x10_pv_day_trend(data_index, EorU, TorI, time, sendByteArray);
            // A zero length from the builder is treated as failure, before anything is sent.
            if (sendByteArrayLength == 0) return false;

            // send Modbus command
            byte[] send_byte_array_clone = new byte[sendByteArrayLength];
            // Only the used bytes are copied into an array of exact length, so sendMOBUSCommand
            // receives no trailing buffer bytes.
            Array.Copy(sendByteArray, 0, send_byte_array_clone, 0, sendByteArrayLength);
            byte[] receiveByteArray = sendMOBUSCommand(send_byte_array_clone);
            // A null reply, or a byte above 0x10 at MB_RET_Error_code_index, counts as a failed
            // write. Any other reply counts as success without further checks.
            if (receiveByteArray == null || receiveByteArray[GlobalVar.MB_RET_Error_code_index] > 0x10)
            {
                Debug.WriteLine("### Device ### Write day trend reply error!");
                // Up to 300 retries follow the first failure, for at most 301 sends in all. Each
                // retry waits 10 ms before sending, and a failed retry waits another 10 ms, so the
                // added delay can reach about 300 × 20 ms = 6 s plus send time.
                for (int ry = 0; ry < 300; ++ry)
                {
                    Thread.Sleep(10);
                    retryCount++;
                    receiveByteArray = sendMOBUSCommand(send_byte_array_clone);
                    if (receiveByteArray == null || receiveByteArray[GlobalVar.MB_RET_Error_code_index] > 0x10)
                    {
                        Debug.WriteLine("### Device ### Write day trend retry count = {0}, data_index = {1}", retryCount, data_index);
                        Thread.Sleep(10);
                        continue;
                    }
                    // The first good reply during the retries returns true. If all 300 retries
                    // fail, the method returns false.
                    return true;
                }
                return false;
            }
            return true;
        }
 
        private bool en50530_sas_send_cmd_by_input_mode()
        {
            bool bReturn = true;
            ushort writeMsgData = 0;

            try
            {
                // Coil 12017 is switched off before the ump and imp registers are written.
                writeMsgData = 0x0000;
                bReturn = device_write_single_coil(writeMsgData, 12017);
                if (bReturn == false) return false;

                float cmd_imp = 0.0f;
                float cmd_ump = 0.0f;
                // This sets the same shared flag as the other stages, so the input levels always
                // match the static or dynamic choice made by the technology stage.
                en50530_sas_is_testing_static = en50530_sas_is_testing_static_or_dynamic();
                if (en50530_sas_is_testing_static == true)
                {
                    // imp
                    cmd_imp = en50530_sas_static_imp;
                    // ump
                    cmd_ump = AllStaticTestSettingList[en50530_sas_static_test_setting_list_index].ump;
                    // The static ump from the setting list is also stored back into
                    // en50530_sas_static_ump, so getEN50530SasStaticUmp afterwards returns the
                    // value actually sent.
                    en50530_sas_static_ump = cmd_ump;
                }
                else
                {
                    // imp
                    cmd_imp = en50530_sas_dynamic_imp;
                    // ump
                    cmd_ump = en50530_sas_dynamic_ump;
                }

                // The voltage goes through RealValueToPercentValue together with _NominalVoltage,
                // and the current together with _NominalCurrent. The register values therefore
                // depend on the device ratings as well as on the set points.
                writeMsgData = GlobalVar.RealValueToPercentValue(cmd_ump, _NominalVoltage);
                bReturn = device_write_single_register(writeMsgData, 12050);
                if (bReturn == false) return false;

                writeMsgData = GlobalVar.RealValueToPercentValue(cmd_imp, _NominalCurrent);
                bReturn = device_write_single_register(writeMsgData, 12051);
                if (bReturn == false) return false;

                return true;
            }
            catch
            {
                Debug.WriteLine("### Device ### en50530_sas_send_cmd_by_input_mode() exception! device_index = {0}", _index);
                return false;
            }
        }

        /// <summary>
        /// writeMsgData is 32 bits wide for the coefficient writes, and writeMsgData16 is 16 bits
        /// wide for the single-register technology code.
        /// </summary>
        private bool en50530_sas_send_cmd_by_technology_mode()
        {
            bool bReturn = true;
            UInt32 writeMsgData = 0;
            ushort writeMsgData16 = 0;
            int en50530_sas_temp_pv_tech = 0;

            float en50530_sas_temp_ffu = 0;
            float en50530_sas_temp_ffi = 0;
            float en50530_sas_temp_cu = 0;
            float en50530_sas_temp_cr = 0;
            float en50530_sas_temp_cg = 0;
            float en50530_sas_temp_alpha = 0;
            float en50530_sas_temp_beta = 0;

            try
            {
                // decide using static or dynamic pv_tech
                en50530_sas_is_testing_static = en50530_sas_is_testing_static_or_dynamic();
                // The static or dynamic choice decides which seven coefficients and which pv tech
                // code are copied into locals. Everything after this point works only on the
                // copies, so the stored fields are never changed by the presets below.
                if (en50530_sas_is_testing_static == true)
                {
                    // static
                    en50530_sas_temp_pv_tech = en50530_sas_static_pv_tech;
                    en50530_sas_temp_ffu = en50530_sas_static_ffu;
                    en50530_sas_temp_ffi = en50530_sas_static_ffi;
                    en50530_sas_temp_cu = en50530_sas_static_cu;
                    en50530_sas_temp_cr = en50530_sas_static_cr;
                    en50530_sas_temp_cg = en50530_sas_static_cg;
                    en50530_sas_temp_alpha = en50530_sas_static_alpha;
                    en50530_sas_temp_beta = en50530_sas_static_beta;
                }
                else
                {
                    // dynamic
                    en50530_sas_temp_pv_tech = en50530_sas_dynamic_pv_tech;
                    en50530_sas_temp_ffu = en50530_sas_dynamic_ffu;
                    en50530_sas_temp_ffi = en50530_sas_dynamic_ffi;
                    en50530_sas_temp_cu = en50530_sas_dynamic_cu;
                    en50530_sas_temp_cr = en50530_sas_dynamic_cr;
                    en50530_sas_temp_cg = en50530_sas_dynamic_cg;
                    en50530_sas_temp_alpha = en50530_sas_dynamic_alpha;
                    en50530_sas_temp_beta = en50530_sas_dynamic_beta;
                }

                // set pv_tech default value
                switch (en50530_sas_temp_pv_tech)
                {
                    // Custom mode keeps the coefficients copied from the selected fields
                    // unchanged.
                    case (int)GlobalVar.E_EN50530TECHMODE.EN50530_MODE_CUSTOM:
                        // no default setting for custom, just sending commands to device directly
                        break;
                    // CDTE and CIS replace every copied coefficient with fixed preset constants,
                    // whatever the user stored in the fields.
                    case (int)GlobalVar.E_EN50530TECHMODE.EN50530_MODE_CDTE:
                        en50530_sas_temp_ffu = 0.72f;
                        en50530_sas_temp_ffi = 0.8f;
                        en50530_sas_temp_cu = 0.08419f;
                        en50530_sas_temp_cr = 0.00014760f;
                        en50530_sas_temp_cg = 0.001252f;
                        en50530_sas_temp_alpha = 0.0002f;
                        en50530_sas_temp_beta = -0.0020f;
                        break;
                    case (int)GlobalVar.E_EN50530TECHMODE.EN50530_MODE_CIS:
                        en50530_sas_temp_ffu = 0.8f;
                        en50530_sas_temp_ffi = 0.9f;
                        en50530_sas_temp_cu = 0.08593f;
                        en50530_sas_temp_cr = 0.00010880f;
                        en50530_sas_temp_cg = 0.002514f;
                        en50530_sas_temp_alpha = 0.0004f;
                        en50530_sas_temp_beta = -0.0040f;
                        break;
                    // An unknown pv tech code is only logged. The code is still written to
                    // register 12016, and the copied coefficients stay unchanged.
                    default:
                        Debug.WriteLine("### Multi FG ### fg_din_en_50530_technology_mode error! device_index = {0}", _index);
                        break;
                }

                // A. Send EN50530 SAS Pv Technology
                writeMsgData16 = (ushort)en50530_sas_temp_pv_tech;
                // The technology code is sent in every mode, before any coefficient, so the device
                // knows the mode before it receives custom values.
                bReturn = device_write_single_register(writeMsgData16, 12016);
                if (bReturn == false) return false;

                // B. Custom values of FFu, FFil, Cu, Cr, Cg, Alpha, Beta are converted: REAL -> UI32
                //    Only available when mode is EN50530_MODE_CUSTOM
                if (en50530_sas_temp_pv_tech == (int)GlobalVar.E_EN50530TECHMODE.EN50530_MODE_CUSTOM)
                {
                    // FFu
                    writeMsgData = GlobalVar.en50530_sas_convert_float_to_uint32(en50530_sas_temp_ffu);
                    bReturn = device_write_multiple_register_data_uint32(writeMsgData, 12034);
                    if (bReturn == false) return false;

                    // FFil
                    writeMsgData = GlobalVar.en50530_sas_convert_float_to_uint32(en50530_sas_temp_ffi);
                    // The write order is FFu, FFi, Alpha, Beta, Cu, Cr, Cg, which is not the order
                    // the locals are declared in. It matches the rising register addresses, so any
                    // new coefficient needs its own pair of addresses.
                    bReturn = device_write_multiple_register_data_uint32(writeMsgData, 12036);
                    if (bReturn == false) return false;

                    // Alpha
                    writeMsgData = GlobalVar.en50530_sas_convert_float_to_uint32(en50530_sas_temp_alpha);
                    bReturn = device_write_multiple_register_data_uint32(writeMsgData, 12038);
                    if (bReturn == false) return false;

                    // Beta
                    writeMsgData = GlobalVar.en50530_sas_convert_float_to_uint32(en50530_sas_temp_beta);
                    bReturn = device_write_multiple_register_data_uint32(writeMsgData, 12040);
                    if (bReturn == false) return false;

                    // Cu
                    writeMsgData = GlobalVar.en50530_sas_convert_float_to_uint32(en50530_sas_temp_cu);
                    bReturn = device_write_multiple_register_data_uint32(writeMsgData, 12042);
                    if (bReturn == false) return false;

                    // Cr
                    writeMsgData = GlobalVar.en50530_sas_convert_float_to_uint32(en50530_sas_temp_cr);
                    bReturn = device_write_multiple_register_data_uint32(writeMsgData, 12044);
                    if (bReturn == false) return false;

                    // Cg
                    writeMsgData = GlobalVar.en50530_sas_convert_float_to_uint32(en50530_sas_temp_cg);
                    bReturn = device_write_multiple_register_data_uint32(writeMsgData, 12046);
                    // If a coefficient write fails, the coefficients before it are already on the
                    // device and the ones after it are not sent.
                    if (bReturn == false) return false;
                }

                return true;
            }
            catch
            {
                Debug.WriteLine("### Device ### en50530_sas_send_cmd_by_technology_mode() exception! device_index = {0}", _index);
                return false;
            }
        }

        /// <summary>
        /// Switches off five FG modes in turn: ARB_U, ARB_I, TABLE_UI, TABLE_IU and TABLE_PV. It
        /// stops at the first mode that fails, leaving the remaining modes untouched.
        /// </summary>
        private bool en50530_sas_set_all_mode_off()
        {
            bool bReturn = true;

            // This method has no try/catch of its own, so an exception from
            // en50530_sas_set_op_mode reaches the caller instead of becoming false.
            bReturn = en50530_sas_set_op_mode(GlobalVar.FgMode.ARB_U, false);
            if (bReturn == false) return false;

            bReturn = en50530_sas_set_op_mode(GlobalVar.FgMode.ARB_I, false);
            if (bReturn == false) return false;

            bReturn = en50530_sas_set_op_mode(GlobalVar.FgMode.TABLE_UI, false);
            if (bReturn == false) return false;

            bReturn = en50530_sas_set_op_mode(GlobalVar.FgMode.TABLE_IU, false);
            if (bReturn == false) return false;

            bReturn = en50530_sas_set_op_mode(GlobalVar.FgMode.TABLE_PV, false);
            if (bReturn == false) return false;

            // True is returned only after all five mode-off calls have succeeded.
            return true;
        }
    }
}
