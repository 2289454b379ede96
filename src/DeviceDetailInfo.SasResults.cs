/*
 * Keeps the per-device settings and live state for this device panel, and reads and evaluates the
 * results of a SAS test run on the device. The efficiency calculation asks the device over Modbus
 * how many PV records it holds. It then fetches each new record by writing its sequence number to
 * a register and reading the record back, converts the raw values with the device's nominal
 * ratings, and stores them in a large record array. From records past the settling time it adds up
 * measured and MPP energy to give an efficiency. The raw-data export writes the stored records to
 * a semicolon-separated file, and the two stop handlers call Stop_SAS before setting the state.
 * The record count, the next-record index and the current static or dynamic list position are
 * shared between calls, so each calculation continues from where the previous one stopped.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace Battery_Simulator
{
    public partial class DeviceDetailInfo
    {
        /// <summary>
        /// Nested delegate with the same signature as System.EventHandler; inside this class the
        /// bare name EventHandler means this type, not the System one.
        /// </summary>
        public delegate void EventHandler(object sender, EventArgs e);        

        private bool _IsResistanceSupport = false;

        private bool _IsMasterSlaveSupport = false;
        private bool _IsMasterSlaveAdvanceSupport = false;
        private bool _IsResistanceActualSupport = false;
        
        private bool _IsFullFunctionGenSupport = false;
        private bool _IsSimpleFunctionGenSupport = false;
        private bool _IsPVFunctionGenSupport = false;
        private bool _IsFCFunctionGenSupport = false;
        private bool _IsBatSupplyFunctionGenSupport = false;
        private bool _IsBatLoadFunctionGenSupport = false;
        private int  _MinimumTimeFunctionGen = 0;
        private bool _IsMpptFunctionGenSupport = false;

        float _PresetResistance = 0;

        private bool _AnalogRem = false;
        private bool _AnalogRemAct = false;
        private int _AnalogPin6 = 0;
        private int _AnalogPin14 = 0;
        private int _AnalogPin15 = 0;

        private int _AnalogPin_9_10 = 0;

        private float _ActualVoltage = 0;
        private float _ActualCurrent = 0;
        private float _PresetVoltage = 0;
        private float _PresetCurrent = 0;
        private float _PresetPower = 0;
        private float _ActualPower = 0;
        private float _PresetCurrent_sink = 0;
        private float _PresetPower_sink = 0;
        private float _PresetResistance_sink = 0;

        /// <summary>
        /// Unrounded counterparts of the actual values above, kept beside the rounded ones.
        /// </summary>
        private float _ActualVoltage_no_rounding = 0;
        private float _ActualCurrent_no_rounding = 0;
        private float _ActualPower_no_rounding = 0;

        private uint _DeviceState = 0;
        private uint _DeviceState2 = 0;

        bool battery_simu_status_running = false;
        double[] device_battery_simu_results = new double[1024];
        bool device_battery_simu_init_ok = false;
        int device_battery_simu_type = 0xff;
        int device_battery_simu_series_number = 1;
        int device_battery_simu_parallel_number = 1;
        bool device_battery_simu_capacity_en = false;
        float device_battery_simu_capacity = 40000; //by default, 40Ah, 40000mAh
        float device_battery_simu_initial_temp = 23;
        float device_battery_simu_ambient_temp = 23;
        int device_battery_simu_time = 100; // default: 100ms
        bool device_battery_simu_internal_resistance_en = false;
        float device_battery_simu_internal_resistance = 1000; //default: 1000mohm
        bool device_battery_simu_time_limit_en = false;
        int device_battery_simu_time_limit_hour = 0;
        int device_battery_simu_time_limit_min = 0;
        int device_battery_simu_time_limit_sec = 0;
        int device_battery_simu_time_limit_total = 0;
        GlobalVar.EventBatterySimu battery_simu_start_stop_event = GlobalVar.EventBatterySimu.START_TEST;
        GlobalVar.StateBatterySimu battery_simu_start_stop_state = GlobalVar.StateBatterySimu.STOPPED;

        //All of the following are results calculating by battery simu
        float device_battery_simu_soc = 1.0f;
        int device_battery_simu_calculation_counter = 0;
        float device_battery_simu_calculation_total_ms = 0;
        bool device_battery_simu_charging = false;

        // These are just temporary value to be displayed
        float device_battery_simu_soc_from_dll = 1.0f;
        float device_battery_simu_voltage_from_dll = 0.0f;
        float device_battery_simu_temperature_from_dll = 23.0f;
        float device_battery_simu_internal_resistance_from_dll = 1000.0f;
        bool device_battery_simu_user_current_enable = false;
        float device_battery_simu_user_current = 0.0f;

        /// <summary>
        /// Refreshed from en50530_sas_is_testing_static_or_dynamic() by the calculation and by the
        /// raw-data export. getEN50530SasCurrentTestingRowIndex reads whatever value was last
        /// stored here and does not refresh it.
        /// </summary>
        bool en50530_sas_is_testing_static = true;

        /// <summary>
        /// One slot per device record, stored at slot sequence number minus one, so record 1 goes
        /// into slot 0. At the 0.1 s record period, 576000 slots cover 57600 s of recording.
        /// </summary>
        FGPvRecordData[] en50530_sas_pv_record_data_array = new FGPvRecordData[576000]; //from 0 to 575999
        /// <summary>
        /// Overwritten on every calculation with the count the device reports. It is cut back to
        /// the last good record if a read fails, and the raw-data export uses it as its end bound.
        /// </summary>
        int en50530_sas_pv_record_count = 0;
        /// <summary>
        /// Sequence number of the first record not yet read. Device records are numbered from 1, so
        /// this starts at 1 and is set to count + 1 after each completed pass.
        /// </summary>
        int en50530_sas_pv_record_next_index = 1;
        /// <summary>
        /// Record period in seconds. Power times this period divided by 3600 gives watt-hours per
        /// record.
        /// </summary>
        float en50530_sas_record_generating_period = 0.1f; //100ms
        bool en50530_sas_stop_on_err = false;
        bool en50530_sas_save_raw_data_enable = false;
        bool en50530_sas_same_settings = false;
        float en50530_sas_irradiation = 0;

        /// <summary>
        /// Sized one entry per second of the record array: 576000 records / 10 records per second =
        /// 57600 entries. Filled in step with en50530_sas_efficiency_every_sec_count.
        /// </summary>
        float[] en50530_sas_energy_every_sec_array = new float[57600]; //from 0 to 57599
        float[] en50530_sas_efficiency_every_sec_array = new float[57600];

        /// <summary>
        /// Shared fill position for both per-second arrays. It grows by one for every slot index
        /// that is a multiple of 10, and by one more when a test completes.
        /// </summary>
        int en50530_sas_efficiency_every_sec_count = 0;

        int en50530_sas_calculation_trigger_count = 0;

        //static test
        int en50530_sas_static_pv_tech = 0;
        /// <summary>
        /// Seconds of records skipped at the start of a static test; times 10 it gives the first
        /// slot used.
        /// </summary>
        int en50530_sas_static_settling_time = 300;
        int en50530_sas_static_testing_time = 600;
        float en50530_sas_static_imp = 0;
        float en50530_sas_static_ump = 0;
        float en50530_sas_static_ump_max = 0;
        float en50530_sas_static_ump_min = 0;
        float en50530_sas_static_ump_nom = 0;
        bool en50530_sas_static_enable_ump_max = false;
        bool en50530_sas_static_enable_ump_min = false;
        bool en50530_sas_static_enable_ump_nom = false;
        /// <summary>
        /// Eight entries, matching the eight rows of
        /// en50530_sas_static_test_result_efficiency_array.
        /// </summary>
        bool[] en50530_sas_static_percentage_enable = new bool[8];
        float en50530_sas_static_ffu = 1.0f;
        float en50530_sas_static_ffi = 1.0f;
        float en50530_sas_static_cu = 0.08593f;
        float en50530_sas_static_cr = 0.0001088f;
        float en50530_sas_static_cg = 0.002514f;
        float en50530_sas_static_alpha = 0.0004f;
        float en50530_sas_static_beta = -0.004f;
        /// <summary>
        /// Static test points in run order. en50530_sas_static_test_setting_list_index selects the
        /// current one, whose row_index and column_index address the 8x3 result array.
        /// </summary>
        System.Collections.Generic.List<SasStaticPercentVoltIndex> AllStaticTestSettingList = new System.Collections.Generic.List<SasStaticPercentVoltIndex>();
        int en50530_sas_static_test_setting_list_index = 0;

        //dynamic test
        int en50530_sas_dynamic_pv_tech = 0;
        /// <summary>
        /// Seconds of records skipped at the start of a dynamic test, converted to a slot index the
        /// same way as the static settling time.
        /// </summary>
        int en50530_sas_dynamic_settling_time = 300;
        float en50530_sas_dynamic_imp = 0;
        float en50530_sas_dynamic_ump = 0;
        float en50530_sas_dynamic_ffu = 1.0f;
        float en50530_sas_dynamic_ffi = 1.0f;
        float en50530_sas_dynamic_cu = 0.08593f;
        float en50530_sas_dynamic_cr = 0.0001088f;
        float en50530_sas_dynamic_cg = 0.002514f;
        float en50530_sas_dynamic_alpha = 0.0004f;
        float en50530_sas_dynamic_beta = -0.004f;
        /// <summary>
        /// Per-row dynamic settings, at most 50 rows. The dynamic result arrays use the same row
        /// numbering.
        /// </summary>
        bool[] en50530_sas_dynamic_test_enable_array = new bool[50]; //50 is max row number
        float[] en50530_sas_dynamic_test_duration_array = new float[50]; //50 is max row number
        float[] en50530_sas_dynamic_test_from_array = new float[50]; //50 is max row number
        /// <summary>
        /// Row numbers to run, in order. en50530_sas_dynamic_test_row_number_list_index selects the
        /// current one, which indexes the 50-entry dynamic result arrays.
        /// </summary>
        System.Collections.Generic.List<int> AllDynamicTestRowNumberList = new System.Collections.Generic.List<int>();
        int en50530_sas_dynamic_test_row_number_list_index = 0;
        string en50530_sas_dynamic_setting_csv_file_name = "";

        int en50530_sas_estimated_seconds_for_current_test = 0;
        int en50530_sas_elapsed_seconds_for_current_test = 0;

        bool en50530_sas_status_running = false;
        int en50530_sas_status_progress = 0;

        int en50530_sas_estimated_seconds_for_all_tests = 0;
        int en50530_sas_elapsed_seconds_for_all_tests = 0;

        /// <summary>
        /// Set only by the stop-by-error handler below, after the state has already been set.
        /// </summary>
        bool en50530_sas_stop_by_error = false;

        /// <summary>
        /// Measured values (from the record fields named ist) and calculated values (from the
        /// fields named mpp) of the last record read. Energy and efficiency add up across calls.
        /// </summary>
        float en50530_sas_result_measure_voltage = 0;
        float en50530_sas_result_measure_current = 0;
        float en50530_sas_result_measure_power = 0;
        float en50530_sas_result_measure_energy = 0;
        float en50530_sas_result_calculate_voltage = 0;
        float en50530_sas_result_calculate_current = 0;
        float en50530_sas_result_calculate_power = 0;
        float en50530_sas_result_calculate_energy = 0;
        float en50530_sas_result_efficiency = 0;
        /// <summary>
        /// Final efficiency for each static test point, addressed by the row and column of its
        /// SasStaticPercentVoltIndex entry.
        /// </summary>
        float[,] en50530_sas_static_test_result_efficiency_array = new float[8, 3];
        float[] en50530_sas_dynamic_test_result_efficiency_array = new float[50];
        float[] en50530_sas_dynamic_test_result_energy_array = new float[50];

        GlobalVar.EventSAS en50530_sas_start_stop_event = GlobalVar.EventSAS.START_TEST;
        GlobalVar.StateSAS en50530_sas_start_stop_state = GlobalVar.StateSAS.STOPPED;

        int _DeviceMode = 0;

        bool _boolError = false;
        int checkLiveCount = 0;

        bool settings_is_open = false;

        byte[] byteReceive = null;

        int previous_slave_count = 0;
        bool slave_count_change = false;

        int active_function = 9999;

        int multi_device_icon_index = 0;
        int multi_group_number = 0;
        string multi_group_name = "";
        bool multi_select = false; //to indicate part of this device is in selected state in multimode
        bool multi_check = false; //to indicate checkbox for this device is checked

        int multi_row_index = 0; //to show which row index this device is displayed in multimode

       
        int anyBus_type = 255;
        int anyBus_baudrate = 3;
        bool anyBus_can_id_format = false;
        bool anyBus_can_termination = false;
        bool anyBus_can_data_len = false;
        uint anyBus_can_base_id = 0;
        uint anyBus_can_broadcast_id = 0;
        uint anyBus_can_cyclic_read = 0;
        uint anyBus_can_cyclic_send = 0;
        ushort anyBus_can_cyclic_read_time_status = 0;
        ushort anyBus_can_cyclic_read_time_set = 0;
        ushort anyBus_can_cyclic_read_time_limit1 = 0;
        ushort anyBus_can_cyclic_read_time_limit2 = 0;
        ushort anyBus_can_cyclic_read_time_actual = 0;
        int anyBus_connection_timeout_ms = 5; //default is 5ms
        string anyBus_user_function_tag = "";
        string anyBus_user_location_tag = "";
        string anyBus_user_installation_date = "";
        string anyBus_user_description = "";
        string anyBus_station_name = "";
        ushort anyBus_profibus_id_number = 0;
        ushort anyBus_slave_address = 0;
        int anyBus_connection_speed_port1 = 0;
        int anyBus_connection_speed_port2 = 0;
        ushort anyBus_gpib_address = 0;

        bool ke_xy_warning_is_showed = false;

        byte[] TempArray4 = new byte[4]; //for general usage
        byte[] TempArray10 = new byte[10]; //for general usage
        byte[] StatusArray = new byte[4];
        byte[] AVolArray = new byte[2];
        byte[] ACurArray = new byte[2];
        byte[] APowArray = new byte[2];
        byte[] PVolArray = new byte[2];
        byte[] PCurArray = new byte[2];
        byte[] PPowArray = new byte[2];
        byte[] PResArray = new byte[2];
        byte[] PresetPowSinkArray = new byte[2];
        byte[] PresetCurSinkArray = new byte[2];
        byte[] PresetResSinkArray = new byte[2];

        /// <summary>
        /// One static test point. The percentage goes into the raw-data file name, and row_index
        /// and column_index place its efficiency in
        /// en50530_sas_static_test_result_efficiency_array.
        /// </summary>
        private struct SasStaticPercentVoltIndex
        {
            public int percentage;
            public float ump;
            public int row_index;
            public int column_index;
        };

        /// <summary>
        /// Reads all records added since the last call and adds them to the running energy and
        /// efficiency. If the count query fails, it sets STOP_BY_ERROR, shows a message and
        /// returns. It also returns early when there are no records, no new records, or nothing yet
        /// past the settling time. When test_complete is true, the final efficiency (and, for a
        /// dynamic test, the energy) goes into the result array for the current static point or
        /// dynamic row.
        /// </summary>
        private void en50530_sas_efficiency_calculation(Boolean test_complete)
        {
            try
            {
                byte[] sendByte = null;
                byte[] recv = null;
                byte[] pvRecordArray = null;

                int i_pv_rec_index = 0;
                int pv_rec_sequence_num = 0;
                Boolean ret = true;
                Boolean fail_max_retry = false;

                ushort RawP_mpp = 0;
                ushort RawI_mpp = 0;
                ushort RawU_mpp = 0;
                ushort RawP_ist = 0;
                ushort RawI_ist = 0;
                ushort RawU_ist = 0;

                double P_mpp_no_rounding = 0;
                double I_mpp_no_rounding = 0;
                double U_mpp_no_rounding = 0;
                double P_ist_no_rounding = 0;
                double I_ist_no_rounding = 0;
                double U_ist_no_rounding = 0;

                float P_mpp_value = 0;
                float I_mpp_value = 0;
                float U_mpp_value = 0;
                float P_ist_value = 0;
                float I_ist_value = 0;
                float U_ist_value = 0;

                int pv_iv_calculate_interval = 0;

                // First asks for the number of records the device currently holds.
                sendByte = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_FG_PV_RECORD_COUNT);
                recv = sendMOBUSCommand(sendByte);
                // As in every exchange here, a null reply or an error-code byte above 0x10 counts
                // as a failed command.
                if ((recv == null) || (recv[GlobalVar.MB_RET_Error_code_index] > 0x10))
                {
                    System.Diagnostics.Debug.WriteLine("### Device ### en50530_sas_efficiency_calculation() GET_FG_PV_RECORD_COUNT CMD error! device_index = {0}", _index);
                    en50530_sas_set_state_event(GlobalVar.StateSAS.RUNNING, GlobalVar.EventSAS.STOP_BY_ERROR);
                    MessageBox.Show(GlobalVar.language_general_device_reply_cmd_error);
                    return;
                }

                byte[] record_count_bytes = new byte[4];
                // The count is four bytes starting at offset 3 of the reply. They are sent most
                // significant byte first, so they are reversed before BitConverter reads them on a
                // little-endian host.
                Array.Copy(recv, 3, record_count_bytes, 0, 4);
                Array.Reverse(record_count_bytes);
                this.en50530_sas_pv_record_count = BitConverter.ToInt32(record_count_bytes, 0);
                System.Diagnostics.Debug.WriteLine("### Device ### en50530_sas_pv_record_count = {0}, en50530_sas_pv_record_next_index= {1}", en50530_sas_pv_record_count, en50530_sas_pv_record_next_index);
                // A device with no records leaves every result and index unchanged.
                if(en50530_sas_pv_record_count == 0)
                {
                    System.Diagnostics.Debug.WriteLine("### Device ### There is no pv record data in device! device_index = {0}", _index);
                    return;
                }

                // next_index above count means nothing new has been recorded since the previous
                // call.
                if(en50530_sas_pv_record_next_index > en50530_sas_pv_record_count)
                {
                    System.Diagnostics.Debug.WriteLine("### Device ### There is no new pv record to read! device_index = {0}", _index);
                    return;
                }

                // Holds the 16 data bytes of one record.
                pvRecordArray = new byte[16];
                for (int i = en50530_sas_pv_record_next_index; i <= en50530_sas_pv_record_count; i++)
                {
                    // The sleeps cost at least 20 ms per record on top of two round trips. For
                    // example, 600 new records add at least 12 s of delay to one call.
                    Thread.Sleep(10);
                    i_pv_rec_index = i;
                    // Selects which record the next data read returns by writing its sequence
                    // number as a 32-bit value.
                    ret = device_write_multiple_register_data_uint32((uint)i_pv_rec_index, (ushort)GlobalVar.SystemRegister.FG_PV_SEQUENCE_NUMBER);
                    if(ret == false) //fail means communication error
                    {
                        //before retry, let's check if this CMD really sent ok but just no enough time to get a reply, and try to get reply once again
                        for (int retry_count = 0; retry_count < 50; retry_count++)
                        {
                            if (49 == retry_count) //exceed max re-try
                            {
                                System.Diagnostics.Debug.WriteLine("### Device ### !!! Set record index retry more than {0} times!", 50);
                                en50530_sas_set_state_event(GlobalVar.StateSAS.RUNNING, GlobalVar.EventSAS.STOP_BY_ERROR);
                                MessageBox.Show(GlobalVar.language_general_device_reply_cmd_error);
                                return;
                            }

                            System.Diagnostics.Debug.WriteLine("### Device ### Delay then set record index again, retry_count = {0}", retry_count);
                            Thread.Sleep(10);
                            ret = device_write_multiple_register_data_uint32((uint)i_pv_rec_index, (ushort)GlobalVar.SystemRegister.FG_PV_SEQUENCE_NUMBER);
                            if (ret == false) //repeat until get one reply or exceed retry limit
                            {
                                continue;
                            }

                            break;
                        }
                    }

                    Thread.Sleep(10);
                    // Reads the record selected above.
                    sendByte = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_FG_PV_RECORD_DATA);
                    recv = sendMOBUSCommand(sendByte);
                    if ((recv == null) || (recv[GlobalVar.MB_RET_Error_code_index] > 0x10))
                    {
                        //before retry, let's check if this CMD really sent ok but just no enough time to get a reply, and try to get reply once again
                        for (int retry_count = 0; retry_count < 50; retry_count++)
                        {
                            if (49 == retry_count) //exceed max re-try
                            {
                                System.Diagnostics.Debug.WriteLine("### Device ### !!! Read entry retry more than {0} times!", 50);
                                fail_max_retry = true;
                                break;
                            }

                            Thread.Sleep(10);
                            recv = sendMOBUSCommand(sendByte);
                            if ((recv == null) || (recv[GlobalVar.MB_RET_Error_code_index] > 0x10)) //repeat until get one reply or exceed retry limit
                            {
                                continue;
                            }

                            // Reply bytes 3..18 are reversed as one block, which puts the four
                            // bytes sent first at offsets 12..15 as a little-endian sequence
                            // number.
                            Array.Copy(recv, 3, pvRecordArray, 0, 16);
                            Array.Reverse(pvRecordArray);
                            pv_rec_sequence_num = BitConverter.ToInt32(pvRecordArray, 12);
                            if (i_pv_rec_index == pv_rec_sequence_num)
                            {
                                break;
                            }
                        }
                    }

                    // The count is cut back to the last good record, so the energy pass below uses
                    // only records read so far. The next_index update then points at the failed
                    // record, so it is requested first next time.
                    if(fail_max_retry)
                    {
                        // give up now, and recalculate based on records already gotton
                        en50530_sas_pv_record_count = i_pv_rec_index - 1;
                        System.Diagnostics.Debug.WriteLine("### Device ### Only read {0} OK records", en50530_sas_pv_record_count);
                        break;
                    }

                    //record raw data gotton
                    pvRecordArray = new byte[16];
                    // After the whole 16-byte block is reversed, both byte order and field order
                    // are flipped. The reply therefore sends sequence number, U_ist, I_ist, P_ist,
                    // U_mpp, I_mpp, P_mpp in that order, each most significant byte first.
                    Array.Copy(recv, 3, pvRecordArray, 0, 16);
                    Array.Reverse(pvRecordArray);
                    RawP_mpp = BitConverter.ToUInt16(pvRecordArray, 0);
                    RawI_mpp = BitConverter.ToUInt16(pvRecordArray, 2);
                    RawU_mpp = BitConverter.ToUInt16(pvRecordArray, 4);
                    RawP_ist = BitConverter.ToUInt16(pvRecordArray, 6);
                    RawI_ist = BitConverter.ToUInt16(pvRecordArray, 8);
                    RawU_ist = BitConverter.ToUInt16(pvRecordArray, 10);
                    pv_rec_sequence_num = BitConverter.ToInt32(pvRecordArray, 12);

                    //start calculate each record

                    U_ist_no_rounding = GlobalVar.PercentValueToRealValue(RawU_ist, _NominalVoltage);
                    U_ist_value = GlobalVar.get_value_with_right_digit_point(GlobalVar.Output_Type.Voltage, _NominalVoltage, (float)U_ist_no_rounding);
                    I_ist_no_rounding = GlobalVar.PercentValueToRealValue(RawI_ist, _NominalCurrent);
                    I_ist_value = GlobalVar.get_value_with_right_digit_point(GlobalVar.Output_Type.Current, _NominalCurrent, (float)I_ist_no_rounding);
                    P_ist_no_rounding = GlobalVar.PercentValueToRealValue(RawP_ist, _NominalPower);
                    P_ist_value = GlobalVar.get_value_with_right_digit_point(GlobalVar.Output_Type.Power, _NominalPower, (float)P_ist_no_rounding);

                    U_mpp_no_rounding = GlobalVar.PercentValueToRealValue(RawU_mpp, _NominalVoltage);
                    U_mpp_value = GlobalVar.get_value_with_right_digit_point(GlobalVar.Output_Type.Voltage, _NominalVoltage, (float)U_mpp_no_rounding);
                    I_mpp_no_rounding = GlobalVar.PercentValueToRealValue(RawI_mpp, _NominalCurrent);
                    I_mpp_value = GlobalVar.get_value_with_right_digit_point(GlobalVar.Output_Type.Current, _NominalCurrent, (float)I_mpp_no_rounding);
                    P_mpp_no_rounding = GlobalVar.PercentValueToRealValue(RawP_mpp, _NominalPower);
                    P_mpp_value = GlobalVar.get_value_with_right_digit_point(GlobalVar.Output_Type.Power, _NominalPower, (float)P_mpp_no_rounding);

                    //---------[Start]save pv measurement based on index ----------
                    en50530_sas_pv_record_data_array[i_pv_rec_index - 1].index = (uint)i_pv_rec_index;

                    en50530_sas_pv_record_data_array[i_pv_rec_index - 1].U_ist = U_ist_value;
                    en50530_sas_pv_record_data_array[i_pv_rec_index - 1].I_ist = I_ist_value;
                    en50530_sas_pv_record_data_array[i_pv_rec_index - 1].P_ist = P_ist_value;
                    en50530_sas_pv_record_data_array[i_pv_rec_index - 1].U_mpp = U_mpp_value;
                    en50530_sas_pv_record_data_array[i_pv_rec_index - 1].I_mpp = I_mpp_value;
                    en50530_sas_pv_record_data_array[i_pv_rec_index - 1].P_mpp = P_mpp_value;
                    //---------[End]save pv measurement based on index ----------
                }

                // These take the values of the last record handled in this call. If the very first
                // record failed its retries, they are set to the zero initial values.
                en50530_sas_result_measure_voltage = U_ist_value;
                en50530_sas_result_measure_current = I_ist_value;
                en50530_sas_result_measure_power = P_ist_value;
                en50530_sas_result_calculate_voltage = U_mpp_value;
                en50530_sas_result_calculate_current = I_mpp_value;
                en50530_sas_result_calculate_power = P_mpp_value;

                en50530_sas_is_testing_static = en50530_sas_is_testing_static_or_dynamic();
                pv_iv_calculate_interval = 10; //every second, or 10 records
                int calculation_trigger_count = 0;
                int record_start_index = 0;
                // Settling seconds times 10 records per second gives the first slot counted. With
                // the default 300 s, slots 0..2999 are skipped.
                if (en50530_sas_is_testing_static) record_start_index = en50530_sas_static_settling_time * 10; //e.g., 500, means skip rec[0:499]
                else record_start_index = en50530_sas_dynamic_settling_time * 10;
                // Returns before next_index is advanced, so every record read in this call is
                // fetched from the device again on the next call. A test_complete call that lands
                // here stores no final result.
                if(record_start_index >= en50530_sas_pv_record_count) //if testing time is too short, then pv record data may have not yet reached record_start_index
                {
                    System.Diagnostics.Debug.WriteLine("### Device ### @@@@@@@ Ignore calculation for (record_start_index >= en50530_sas_pv_record_count) ! record_start_index = {0}", record_start_index);
                    return;
                }

                // Walks only the zero-based slots filled in this call, from next_index - 1 to
                // count - 1.
                for (int i = en50530_sas_pv_record_next_index - 1; i <= (en50530_sas_pv_record_count - 1); i++)
                {
                    if(i < record_start_index) //consider rec[0:499] are not effective due to settling time
                    {
                        continue;
                    }

                    // Each record adds power times 0.1 s / 3600 watt-hours. For example, a 500 W
                    // record adds about 0.0139 Wh. While calculated energy is still 0, the float
                    // division gives NaN or infinity instead of throwing.
                    en50530_sas_result_measure_energy += ((en50530_sas_pv_record_data_array[i].P_ist * en50530_sas_record_generating_period) / 3600.0f);
                    en50530_sas_result_calculate_energy += ((en50530_sas_pv_record_data_array[i].P_mpp * en50530_sas_record_generating_period) / 3600.0f);
                    en50530_sas_result_efficiency = (en50530_sas_result_measure_energy * 100.0f) / en50530_sas_result_calculate_energy;

                    //add these update here, so users can get updated information each X seconds
                    calculation_trigger_count = i % pv_iv_calculate_interval;
                    if (calculation_trigger_count == 0)
                    {
                        en50530_sas_energy_every_sec_array[en50530_sas_efficiency_every_sec_count] = en50530_sas_result_measure_energy;
                        en50530_sas_efficiency_every_sec_array[en50530_sas_efficiency_every_sec_count] = en50530_sas_result_efficiency;
                        en50530_sas_efficiency_every_sec_count++;
                    }
                }

                //finally ccalculate finished
                if (test_complete)
                {
                    System.Diagnostics.Debug.WriteLine("### Device ### Total read {0} OK records", en50530_sas_pv_record_count);
                    System.Diagnostics.Debug.WriteLine("### Device ### @@@@@@@ Test complete! last index = {0}, energy = {1}, efficiency = {2}", en50530_sas_efficiency_every_sec_count, en50530_sas_result_measure_energy, en50530_sas_result_efficiency);
                    en50530_sas_energy_every_sec_array[en50530_sas_efficiency_every_sec_count] = en50530_sas_result_measure_energy;
                    en50530_sas_efficiency_every_sec_array[en50530_sas_efficiency_every_sec_count] = en50530_sas_result_efficiency;
                    en50530_sas_efficiency_every_sec_count++;

                    if(en50530_sas_is_testing_static)
                    {
                        // The current static point's row and column say where its efficiency goes
                        // in the 8x3 array.
                        int row_index = AllStaticTestSettingList[en50530_sas_static_test_setting_list_index].row_index;
                        int column_index = AllStaticTestSettingList[en50530_sas_static_test_setting_list_index].column_index;
                        en50530_sas_static_test_result_efficiency_array[row_index, column_index] = en50530_sas_result_efficiency;
                    }
                    else
                    {
                        // For a dynamic test the current row number indexes both the efficiency
                        // and the energy result arrays.
                        int row_index = AllDynamicTestRowNumberList[en50530_sas_dynamic_test_row_number_list_index];
                        en50530_sas_dynamic_test_result_efficiency_array[row_index] = en50530_sas_result_efficiency;
                        en50530_sas_dynamic_test_result_energy_array[row_index] = en50530_sas_result_measure_energy;
                    }
                }

                //update record index 
                en50530_sas_pv_record_next_index = en50530_sas_pv_record_count + 1;
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Device ### en50530_sas_efficiency_calculation() exception! device_index = {0}", _index);
            }
        }

        /// <summary>
        /// Writes the records stored so far, starting after the settling window, to a new file
        /// under the public documents function_gen folder. The file name carries the static
        /// percentage or dynamic row number and a timestamp. It relies on
        /// en50530_sas_pv_record_count and the record array that the efficiency calculation filled.
        /// </summary>
        void en50530_sas_save_raw_data()
        {
            try
            {
                string note = "";
                en50530_sas_is_testing_static = en50530_sas_is_testing_static_or_dynamic();
                if (en50530_sas_is_testing_static)
                {
                    SasStaticPercentVoltIndex temp = AllStaticTestSettingList[en50530_sas_static_test_setting_list_index];
                    string str1 = temp.percentage.ToString();
                    note = "Static_Percent" + str1;
                }
                else
                {
                    string str1 = AllDynamicTestRowNumberList[en50530_sas_dynamic_test_row_number_list_index].ToString();
                    note = "Dynamic_Index" + str1;
                }

                DateTime dt = DateTime.Now;
                // Timestamp pattern is day, month, year, underscore, then 24-hour time, which
                // keeps each export's file name unique to the second.
                string dtString = string.Format("{0:ddMMyyyy_HHmmss}", dt);
                String filePath = GlobalVar.USER_PUBLIC_DOC + "\\function_gen\\SAS_Raw_" + note + "_" + dtString + ".csv";
                // Creates the file, or truncates an existing one, and releases its handle before
                // the StreamWriter below opens the same path.
                System.IO.File.Create(filePath).Dispose();

                float P_ist = 0;
                float I_ist = 0;
                float U_ist = 0;
                float P_mpp = 0;
                float I_mpp = 0;
                float U_mpp = 0;
                string lineToWrite = "";
                string U_ist_write_string = "";
                string I_ist_write_string = "";
                string P_ist_write_string = "";
                string U_mpp_write_string = "";
                string I_mpp_write_string = "";
                string P_mpp_write_string = "";

                using (System.IO.TextWriter tw = new System.IO.StreamWriter(filePath))
                {
                    int start_index = 0;
                    // Uses the same start slot as the efficiency calculation, settling seconds
                    // times 10.
                    if (en50530_sas_is_testing_static) start_index = en50530_sas_static_settling_time * 10; //e.g., 500, means skip rec[0:499]
                    else start_index = en50530_sas_dynamic_settling_time * 10;

                    // The columns interleave measured and MPP values per quantity, which differs
                    // from the order of the record fields.
                    tw.WriteLine("Index;u_ist;u_mpp;i_ist;i_mpp;p_ist;p_mpp");
                    // If the start slot is at or past the record count, the file holds only the
                    // header line.
                    for (int i = start_index; i < en50530_sas_pv_record_count; i++)
                    {
                        U_ist = en50530_sas_pv_record_data_array[i].U_ist;
                        U_ist_write_string = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Voltage, _NominalVoltage, U_ist);
                        I_ist = en50530_sas_pv_record_data_array[i].I_ist;
                        I_ist_write_string = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current, _NominalCurrent, I_ist);
                        P_ist = en50530_sas_pv_record_data_array[i].P_ist;
                        P_ist_write_string = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Power, _NominalPower, P_ist);
                        U_mpp = en50530_sas_pv_record_data_array[i].U_mpp;
                        U_mpp_write_string = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Voltage, _NominalVoltage, U_mpp);
                        I_mpp = en50530_sas_pv_record_data_array[i].I_mpp;
                        I_mpp_write_string = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current, _NominalCurrent, I_mpp);
                        P_mpp = en50530_sas_pv_record_data_array[i].P_mpp;
                        P_mpp_write_string = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Power, _NominalPower, P_mpp);

                        // Unit suffixes are added only when the global unit-display setting is on,
                        // so the same data can be exported with or without units.
                        if (GlobalVar.main_config_unit_show)
                        {
                            U_ist_write_string += GlobalVar.language_general_v;
                            U_mpp_write_string += GlobalVar.language_general_v;

                            I_ist_write_string += "A";
                            I_mpp_write_string += "A";

                            P_ist_write_string += GlobalVar.language_general_w;
                            P_mpp_write_string += GlobalVar.language_general_w;
                        }

                        // The first column is the zero-based slot, which is the device sequence
                        // number minus one.
                        lineToWrite = i.ToString() + ";" + U_ist_write_string + ";" + U_mpp_write_string + ";" + I_ist_write_string + ";" + I_mpp_write_string + ";" + P_ist_write_string + ";" + P_mpp_write_string;
                        tw.WriteLine(lineToWrite);
                    }

                    tw.Close();
                }
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Device ### en50530_sas_save_raw_data() exception! device_index = {0}", _index);
            }
        }

        /// <summary>
        /// Stops the SAS run on the device, then records STOPPED with STOP_TEST. If Stop_SAS
        /// throws, the state is left unchanged and the exception is only logged.
        /// </summary>
        void en50530_sas_stop_handler()
        {
            try
            {
                Stop_SAS();
                en50530_sas_set_state_event(GlobalVar.StateSAS.STOPPED, GlobalVar.EventSAS.STOP_TEST);
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Device ### en50530_sas_stop_handler() exception! device_index = {0}", _index);
            }
        }

        /// <summary>
        /// Same as the normal stop, but records STOP_BY_ERROR and raises en50530_sas_stop_by_error.
        /// Both are skipped if Stop_SAS throws.
        /// </summary>
        void en50530_sas_stop_by_error_handler()
        {
            try
            {
                Stop_SAS();
                en50530_sas_set_state_event(GlobalVar.StateSAS.STOPPED, GlobalVar.EventSAS.STOP_BY_ERROR);
                en50530_sas_stop_by_error = true;
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Device ### en50530_sas_stop_by_error_handler() exception! device_index = {0}", _index);
            }
        }

        /// <summary>
        /// Builds a write-single-coil frame in a 1024-byte scratch buffer and sends only the used
        /// bytes. Returns true only for a non-null reply whose error-code byte is at most 0x10; any
        /// exception also returns false.
        /// </summary>
        bool device_write_single_coil(ushort data16, ushort modbus_addr)
        {
            try
            {
                byte[] createData = new byte[1024];
                int wPDUActualLength = GlobalVar.mDeviceInfo.createMOBUSCommand(0, (int)GlobalVar.CtrlCode.WRITE_SINGLE_COIL, modbus_addr, data16, createData);
                byte[] sendByte = new byte[wPDUActualLength];
                Array.Copy(createData, 0, sendByte, 0, wPDUActualLength);
                byte[] recv = sendMOBUSCommand(sendByte);
                if ((recv == null) || (recv[GlobalVar.MB_RET_Error_code_index] > 0x10))
                {
                    System.Diagnostics.Debug.WriteLine("### Device ### device_write_single_coil() reply error! Modbus address = {0}", modbus_addr);
                    return false;
                }
                return true;
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Device ### device_write_single_coil() exception! device_index = {0}", _index);
                return false;
            }
        }

        /// <summary>
        /// Same pattern as the coil write, for a single 16-bit register.
        /// </summary>
        bool device_write_single_register(ushort data16, ushort modbus_addr)
        {
            try
            {
                byte[] createData = new byte[1024];
                int wPDUActualLength = GlobalVar.mDeviceInfo.createMOBUSCommand(0, (int)GlobalVar.CtrlCode.WRITE_SINGLE_REGISTERS, modbus_addr, data16, createData);
                byte[] sendByte = new byte[wPDUActualLength];
                Array.Copy(createData, 0, sendByte, 0, wPDUActualLength);
                byte[] recv = sendMOBUSCommand(sendByte);
                if ((recv == null) || (recv[GlobalVar.MB_RET_Error_code_index] > 0x10))
                {
                    System.Diagnostics.Debug.WriteLine("### Device ### device_write_single_register() reply error! Modbus address = {0}", modbus_addr);
                    return false;
                }
                return true;
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Device ### device_write_single_register() exception! device_index = {0}", _index);
                return false;
            }
        }

        /// <summary>
        /// Writes a 32-bit value, which spans two 16-bit Modbus registers. The efficiency
        /// calculation uses it to select a record, and treats false as a communication failure to
        /// retry.
        /// </summary>
        bool device_write_multiple_register_data_uint32(uint data32, ushort modbus_addr)
        {
            try
            {
                byte[] createData = new byte[1024];
                int wPDUActualLength = GlobalVar.mDeviceInfo.createMOBUSCommand_0x10(0, (int)GlobalVar.CtrlCode.WRITE_MULTIPLE_REGISTERS, modbus_addr, 4, 2, data32, createData);
                byte[] sendByte = new byte[wPDUActualLength];
                Array.Copy(createData, 0, sendByte, 0, wPDUActualLength);
                byte[] recv = sendMOBUSCommand(sendByte);
                if ((recv == null) || (recv[GlobalVar.MB_RET_Error_code_index] > 0x10))
                {
                    System.Diagnostics.Debug.WriteLine("### Device ### device_write_multiple_register_data_uint32() reply error! Modbus address = {0}", modbus_addr);
                    return false;
                }
                return true;
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Device ### device_write_multiple_register_data_uint32() exception! device_index = {0}", _index);
                return false;
            }
        }

        /// <summary>
        /// Returns the result-array row of the current test point: the static point's row_index, or
        /// the dynamic row number. It throws ArgumentOutOfRangeException if the matching list is
        /// empty or its index is past the end.
        /// </summary>
        public int getEN50530SasCurrentTestingRowIndex()
        {
            int row_index = 0;

            if (en50530_sas_is_testing_static)
            {
                row_index = AllStaticTestSettingList[en50530_sas_static_test_setting_list_index].row_index;
            }
            else
            {
                row_index = AllDynamicTestRowNumberList[en50530_sas_dynamic_test_row_number_list_index];
            }

            return row_index;
        }
    }

    /// <summary>
    /// Carries a single index with an event. The setter is internal, so only this assembly can
    /// change it after construction.
    /// </summary>
    public class ProcessEventArgs : EventArgs
    {
        public ProcessEventArgs(int Index)
        {
            this.Index = Index;
        }
        public int Index
        {
            get;
            internal set;
        }
    }

    /// <summary>
    /// Carries an index and a text string with an event; as with ProcessEventArgs, both setters are
    /// internal to this assembly.
    /// </summary>
    public class UserTextProcessEventArgs : EventArgs
    {
        public UserTextProcessEventArgs(int index, string usertext)
        {
            this.index = index;
            this.usertext = usertext;
        }
        public int index
        {
            get;
            internal set;
        }

        public string usertext
        {
            get;
            internal set;
        }
    }
}
