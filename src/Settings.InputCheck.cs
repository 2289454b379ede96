/*
 * Checks the values entered on the Settings form against the device's nominal ratings and
 * interface limits, and handles saving, closing, refreshing, the DHCP toggle, key filtering,
 * tooltips and master/slave control states. check_user_input first calls
 * set_user_input_to_device_info, then reads every value back from GlobalVar.mDeviceInfo for
 * device_index. It checks them in a fixed order, shows a message for the first failure only and
 * returns false. button_Save_Click and Settings_FormClosing both validate before calling
 * save_the_settings, and each wraps device access in openDevice/closeDevice. The ask_save_or_not
 * and initial_remote_status fields and the settings_* support flags are state shared with the rest
 * of the partial Settings class and decide which steps run.
 */
using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Resources;
using System.Windows.Forms;
using System.Linq;
using Infralution.Localization;
using System.Diagnostics;

namespace Battery_Simulator
{
    public partial class Settings : Form
    {

        /// <summary>
        /// Returns true only when every enabled check passes. The support flags decide which groups
        /// run: protection limits always run, then detection, source and sink limits, Anybus and
        /// GPIB groups when supported. Each failing check shows one message and returns at once, so
        /// the user sees only the first problem. Equal values always pass, because every comparison
        /// is strict.
        /// </summary>
        private bool check_user_input()
        {
            // Any exception from the getters or the UI calls is caught below and turned into
            // false, so callers cannot tell an exception from invalid input.
            try
            {
                #region -------------------get from UI & check --------------------

                // Runs before any getter below is called; every check after this reads its values
                // from GlobalVar.mDeviceInfo for device_index, not from the controls.
                set_user_input_to_device_info();

                #endregion

                #region --------------------OXP setting limit check-----------------
                float nominal_v = settings_nominal_voltage;
                // The margins are worked out in float, so nothing is truncated. For a 60 V
                // nominal, the 102% bound is 60*102/100 = 61.2 and the 110% bound is 60*110/100 =
                // 66.
                float nominal_v_1_02 = ((nominal_v * 102) / 100);
                float nominal_v_1_10 = ((nominal_v * 110) / 100);

                float nominal_c = settings_nominal_current;
                float nominal_c_1_02 = ((nominal_c * 102) / 100);
                float nominal_c_1_10 = ((nominal_c * 110) / 100);

                float nominal_p = settings_nominal_power;
                float nominal_p_1_02 = ((nominal_p * 102) / 100);
                float nominal_p_1_10 = ((nominal_p * 110) / 100);

                // Resistance only gets the 2% margin; it takes part in the limit checks but not in
                // the protection checks.
                float nominal_r_max = settings_nominal_resistance_max;
                float nominal_r_max_1_02 = ((nominal_r_max * 102) / 100);

                // These protection settings are checked only against the 110% (or 103%) bounds,
                // never against each other.
                float setting_ovp = GlobalVar.mDeviceInfo.getOVP(device_index);
                float setting_ocp = GlobalVar.mDeviceInfo.getOCP(device_index);
                float setting_opp = GlobalVar.mDeviceInfo.getOPP(device_index);

                //souce mode - ovp最大值，是model额定 + 10%，如果有103% support则变为+3%
                float sorce_max_ovp = 0;
                // With 103% support the OVP ceiling tightens from 110% to 103% of nominal voltage;
                // for 60 V that is 61.8 instead of 66.
                if (settings_ovp_103_support == true)
                    sorce_max_ovp = settings_nominal_voltage * 103 / 100;
                else
                    sorce_max_ovp = nominal_v_1_10;

                //souce mode - ovp 最大值
                if (setting_ovp > sorce_max_ovp)
                {
                    // The computed limit is passed as the value argument, not the entered OVP. An
                    // OVP exactly equal to the ceiling passes.
                    GlobalVar.show_error_input_message(GlobalVar.language_settings_ovp, ">", GlobalVar.language_settings_ovp,
                        GlobalVar.language_settings_ovp, sorce_max_ovp.ToString());
                    return false;
                }
                //souce mode - ocp
                if (setting_ocp > nominal_c_1_10)
                {
                    // OCP has no 103% variant; it is always capped at 110% of nominal current.
                    GlobalVar.show_error_input_message(GlobalVar.language_settings_ocp, ">", GlobalVar.language_settings_ocp,
                        GlobalVar.language_settings_ocp, nominal_c_1_10.ToString());
                    return false;
                }
                //souce mode - opp
                if (setting_opp > nominal_p_1_10)
                {
                    // OPP is capped at 110% of nominal power, e.g. 1000 W nominal gives 1100.
                    GlobalVar.show_error_input_message(GlobalVar.language_settings_opp, ">", GlobalVar.language_settings_opp,
                        GlobalVar.language_settings_opp, nominal_p_1_10.ToString());
                    return false;
                }

                #endregion

                #region --------------------UXD OXD setting limit check-------------
                // The detection thresholds form an else-if chain, so at most one message is shown.
                // The order is the voltage pair, then the OVD cap, the current pair, the OCD cap
                // and finally the OPD cap.
                if (settings_detection_support == true)
                { 
                    //UXD OXD setting
                    float setting_uvd = GlobalVar.mDeviceInfo.getUVD(device_index);
                    float setting_ovd = GlobalVar.mDeviceInfo.getOVD(device_index);
                    float setting_ucd = GlobalVar.mDeviceInfo.getUCD(device_index);
                    float setting_ocd = GlobalVar.mDeviceInfo.getOCD(device_index);
                    float setting_opd = GlobalVar.mDeviceInfo.getOPD(device_index);

                    // The lower voltage threshold must not exceed the upper one; equal values
                    // (e.g. UVD = OVD = 50) are accepted.
                    if (setting_uvd > setting_ovd)
                    {
                        Debug.WriteLine("### Settings ### cur_UVD > cur_OVD error!");
                        GlobalVar.show_error_input_message(GlobalVar.language_settings_uvd, ">", GlobalVar.language_settings_ovd,
                            GlobalVar.language_settings_ovd, setting_ovd.ToString());
                        return false;
                    }
                    else if (setting_ovd < setting_uvd)
                    {
                        Debug.WriteLine("### Settings ### cur_OVD < cur_UVD error!");
                        GlobalVar.show_error_input_message(GlobalVar.language_settings_ovd, "<", GlobalVar.language_settings_uvd,
                            GlobalVar.language_settings_uvd, setting_uvd.ToString());
                        return false;
                    }
                    else if (setting_ovd > nominal_v_1_02)
                    {
                        Debug.WriteLine("### Settings ### cur_OVD > nomimal_V_102 error!");
                        GlobalVar.show_error_input_message(GlobalVar.language_settings_ovd, ">", GlobalVar.language_settings_ovd,
                            GlobalVar.language_settings_ovd, nominal_v_1_02.ToString());
                        return false;
                    }
                    else if (setting_ucd > setting_ocd)
                    {
                        Debug.WriteLine("### Settings ### cur_UCD > cur_OCD error!");
                        GlobalVar.show_error_input_message(GlobalVar.language_settings_ucd, ">", GlobalVar.language_settings_ocd,
                            GlobalVar.language_settings_ocd, setting_ocd.ToString());
                        return false;
                    }
                    else if (setting_ocd < setting_ucd)
                    {
                        Debug.WriteLine("### Settings ### cur_OCD < cur_UCD error!");
                        GlobalVar.show_error_input_message(GlobalVar.language_settings_ocd, "<", GlobalVar.language_settings_ucd,
                            GlobalVar.language_settings_ucd, setting_ucd.ToString());
                        return false;
                    }
                    else if (setting_ocd > nominal_c_1_02)
                    {
                        Debug.WriteLine("### Settings ### cur_OCD > nomimal_C_102 error!");
                        GlobalVar.show_error_input_message(GlobalVar.language_settings_ocd, ">", GlobalVar.language_settings_ocd,
                            GlobalVar.language_settings_ocd, nominal_c_1_02.ToString());
                        return false;
                    }
                    else if (setting_opd > nominal_p_1_02)
                    {
                        Debug.WriteLine("### Settings ### cur_OPD > nomimal_P_102 error!");
                        GlobalVar.show_error_input_message(GlobalVar.language_settings_opd, ">", GlobalVar.language_settings_opd,
                            GlobalVar.language_settings_opd, nominal_p_1_02.ToString());
                        return false;
                    }
                }
                #endregion

                #region --------------------setting limit check---------------------
                // For voltage and current, the minimum must not exceed either the maximum or the
                // preset. The maximum must be at least the preset and at most 102% of nominal.
                // Example with 60 V nominal: Umin 0, preset 48, Umax 61 passes; Umax 62 fails
                // against 61.2.
                if (settings_limit_support == true)
                {
                    //source mode
                    float setting_Umin = GlobalVar.mDeviceInfo.getUmin(device_index);
                    float setting_Umax = GlobalVar.mDeviceInfo.getUmax(device_index);
                    float setting_Imin = GlobalVar.mDeviceInfo.getImin(device_index);
                    float setting_Imax = GlobalVar.mDeviceInfo.getImax(device_index);
                    float setting_Pmax = GlobalVar.mDeviceInfo.getPmax(device_index);
                    float setting_Rmax = GlobalVar.mDeviceInfo.getRmax(device_index);

                    //裁决错误的时候需要显示的数值
                    float setting_preset_u = GlobalVar.mDeviceInfo.getPresetVoltage(device_index);
                    float setting_preset_i = GlobalVar.mDeviceInfo.getPresetCurrent(device_index);
                    float setting_preset_p = GlobalVar.mDeviceInfo.getPresetPower(device_index);
                    float setting_preset_r = GlobalVar.mDeviceInfo.getPresetResistance(device_index);

                    // A minimum above the maximum is reported with the preset wording, since both
                    // conditions share this one branch.
                    if (setting_Umin > setting_Umax || setting_Umin > setting_preset_u)
                    {
                        Debug.WriteLine("### Settings ### Umax Umin error 1!");
                        GlobalVar.show_error_input_message(GlobalVar.language_settings_umin, ">", GlobalVar.language_settings_uset,
                            GlobalVar.language_settings_uset, setting_preset_u.ToString());
                        return false;
                    }
                    else if (setting_Umax < setting_preset_u || setting_Umax < setting_Umin)
                    {
                        Debug.WriteLine("### Settings ### Umax Umin error 2!");
                        GlobalVar.show_error_input_message(GlobalVar.language_settings_umax, "<", GlobalVar.language_settings_uset,
                            GlobalVar.language_settings_uset, setting_preset_u.ToString());
                        return false;
                    }
                    else if (setting_Umax > nominal_v_1_02)
                    {
                        Debug.WriteLine("### Settings ### Umax nominal error!");
                        GlobalVar.show_error_input_message(GlobalVar.language_settings_umax, ">", GlobalVar.language_settings_umax,
                            GlobalVar.language_settings_umax, nominal_v_1_02.ToString());
                        return false;
                    }
                    else if (setting_Imin > setting_Imax || setting_Imin > setting_preset_i)
                    {
                        Debug.WriteLine("### Settings ### Imax Imin error 1!");
                        GlobalVar.show_error_input_message(GlobalVar.language_settings_imin, ">", GlobalVar.language_settings_iset,
                            GlobalVar.language_settings_iset, setting_preset_i.ToString());
                        return false;
                    }
                    else if (setting_Imax < setting_preset_i || setting_Imax < setting_Imin)
                    {
                        Debug.WriteLine("### Settings ### Imax Imin error 2!");
                        GlobalVar.show_error_input_message(GlobalVar.language_settings_imax, "<", GlobalVar.language_settings_iset,
                            GlobalVar.language_settings_iset, setting_preset_i.ToString());
                        return false;
                    }
                    else if (setting_Imax > nominal_c_1_02)
                    {
                        Debug.WriteLine("### Settings ### Imax nominal error!");
                        GlobalVar.show_error_input_message(GlobalVar.language_settings_imax, ">", GlobalVar.language_settings_imax,
                            GlobalVar.language_settings_imax, nominal_c_1_02.ToString());
                        return false;
                    }
                    else if (setting_Pmax < setting_preset_p)
                    {
                        Debug.WriteLine("### Settings ### Pmax preset error 1!");
                        GlobalVar.show_error_input_message(GlobalVar.language_settings_pmax, "<", GlobalVar.language_settings_pset,
                            GlobalVar.language_settings_pset, setting_preset_p.ToString());
                        return false;
                    }
                    else if (setting_Pmax > nominal_p_1_02)
                    {
                        Debug.WriteLine("### Settings ### Pmax nominal error!");
                        GlobalVar.show_error_input_message(GlobalVar.language_settings_pmax, ">", GlobalVar.language_settings_pmax,
                            GlobalVar.language_settings_pmax, nominal_p_1_02.ToString());
                        return false;
                    }
                    else if (setting_Rmax < setting_preset_r)
                    {
                        Debug.WriteLine("### Settings ### Rmax preset error!");
                        GlobalVar.show_error_input_message(GlobalVar.language_settings_rmax, "<", GlobalVar.language_settings_rset,
                            GlobalVar.language_settings_rset, setting_preset_r.ToString());
                        return false;
                    }
                    else if (setting_Rmax > nominal_r_max_1_02)
                    {
                        Debug.WriteLine("### Settings ### Rmax nominal error!");
                        GlobalVar.show_error_input_message(GlobalVar.language_settings_rmax, ">", GlobalVar.language_settings_rmax,
                            GlobalVar.language_settings_rmax, nominal_r_max_1_02.ToString());
                        return false;
                    }

                    //sink mode
                    if (settings_psb_negative_support == true)
                    {
                        // The sink limits are checked only after every source check passed, and
                        // only with negative support. They follow the same rules against the same
                        // nominal bounds, and reuse the source labels in their messages, so the
                        // message does not say the failing value was a sink limit.
                        float setting_Imin_sink = GlobalVar.mDeviceInfo.getImin_sink(device_index);
                        float setting_Imax_sink = GlobalVar.mDeviceInfo.getImax_sink(device_index);
                        float setting_Pmax_sink = GlobalVar.mDeviceInfo.getPmax_sink(device_index);
                        float setting_Rmax_sink = GlobalVar.mDeviceInfo.getRmax_sink(device_index);

                        float setting_preset_c_sink = GlobalVar.mDeviceInfo.getPresetCurrent_sink(device_index);
                        float setting_preset_p_sink = GlobalVar.mDeviceInfo.getPresetPower_sink(device_index);
                        float setting_preset_r_sink = GlobalVar.mDeviceInfo.getPresetResistance_sink(device_index);

                        // A sink minimum current above the sink maximum or the sink preset is
                        // reported with the preset as the value.
                        if (setting_Imin_sink > setting_Imax_sink || setting_Imin_sink > setting_preset_c_sink)
                        {
                            Debug.WriteLine("### Settings ### Imax_sink Imin_sink error 1!");
                            GlobalVar.show_error_input_message(GlobalVar.language_settings_imin, ">", GlobalVar.language_settings_iset,
                                GlobalVar.language_settings_iset, setting_preset_c_sink.ToString());
                            return false;
                        }
                        else if (setting_Imax_sink < setting_preset_c_sink || setting_Imax_sink < setting_Imin_sink)
                        {
                            Debug.WriteLine("### Settings ### Imax_sink Imin_sink error 2!");
                            GlobalVar.show_error_input_message(GlobalVar.language_settings_imax, "<", GlobalVar.language_settings_iset,
                                GlobalVar.language_settings_iset, setting_preset_c_sink.ToString());
                            return false;
                        }
                        else if (setting_Imax_sink > nominal_c_1_02)
                        {
                            Debug.WriteLine("### Settings ### Imax_sink nominal error!");
                            GlobalVar.show_error_input_message(GlobalVar.language_settings_imax, ">", GlobalVar.language_settings_imax,
                                GlobalVar.language_settings_imax, nominal_c_1_02.ToString());
                            return false;
                        }
                        else if (setting_Pmax_sink < setting_preset_p_sink)
                        {
                            Debug.WriteLine("### Settings ### Pmax_sink preset error 1!");
                            GlobalVar.show_error_input_message(GlobalVar.language_settings_pmax, "<", GlobalVar.language_settings_pset,
                                GlobalVar.language_settings_pset, setting_preset_p_sink.ToString());
                            return false;
                        }
                        else if (setting_Pmax_sink > nominal_p_1_02)
                        {
                            Debug.WriteLine("### Settings ### Pmax_sink nominal error!");
                            GlobalVar.show_error_input_message(GlobalVar.language_settings_pmax, ">", GlobalVar.language_settings_pmax,
                                GlobalVar.language_settings_pmax, nominal_p_1_02.ToString());
                            return false;
                        }
                        else if (setting_Rmax_sink < setting_preset_r_sink)
                        {
                            Debug.WriteLine("### Settings ### Rmax_sink preset error!");
                            GlobalVar.show_error_input_message(GlobalVar.language_settings_rmax, "<", GlobalVar.language_settings_rset,
                                GlobalVar.language_settings_rset, setting_preset_r_sink.ToString());
                            return false;
                        }
                        else if (setting_Rmax_sink > nominal_r_max_1_02)
                        {
                            Debug.WriteLine("### Settings ### Rmax_sink nominal error!");
                            GlobalVar.show_error_input_message(GlobalVar.language_settings_rmax, ">", GlobalVar.language_settings_rmax,
                                GlobalVar.language_settings_rmax, nominal_r_max_1_02.ToString());
                            return false;
                        }
                    }
                }
                #endregion

                #region -----------------------Anybus CAN-----------------------
                // Only the branch matching settings_anybus_type does anything, since each branch
                // compares the same field with a different type.
                if (settings_anybus_support == true)
                {
                    if (anybus_type.CAN == settings_anybus_type)
                    {
                        UInt32 Max_CAN_ID = 0;
                        // Format index 0 selects the 11-bit identifier range (max 2047). Any other
                        // index selects the 29-bit range (max 536870911).
                        if( 0 == comboBox_can_id_format.SelectedIndex)
                            Max_CAN_ID = 2047;
                        else
                            Max_CAN_ID = 536870911;

                        // The cyclic read times must lie between 20 and 5000 unless they are 0,
                        // which check_can_cyclic_read_time accepts without a range check.
                        UInt16 Max_Cyclic_Read_Time = 5000;
                        UInt16 Min_Cyclic_Read_Time = 20;

                        UInt32 CAN_Base_ID = GlobalVar.mDeviceInfo.getAnyBusCanBaseId(device_index);
                        UInt32 CAN_Broadcast_ID = GlobalVar.mDeviceInfo.getAnyBusCanBroadcastId(device_index);
                        UInt32 CAN_Cyclic_Read = GlobalVar.mDeviceInfo.getAnyBusCanCyclicRead(device_index);
                        UInt32 CAN_Cyclic_Send = GlobalVar.mDeviceInfo.getAnyBusCanCyclicSend(device_index);
                        UInt16 Cyclic_Read_Time_status = GlobalVar.mDeviceInfo.getAnyBusCanCyclicReadTimeStatus(device_index);
                        UInt16 Cyclic_Read_Time_set = GlobalVar.mDeviceInfo.getAnyBusCanCyclicReadTimeSet(device_index);
                        UInt16 Cyclic_Read_Time_limit2 = GlobalVar.mDeviceInfo.getAnyBusCanCyclicReadTimeLimit2(device_index);
                        UInt16 Cyclic_Read_Time_limit1 = GlobalVar.mDeviceInfo.getAnyBusCanCyclicReadTimeLimit1(device_index);
                        UInt16 Cyclic_Read_Time_actual = GlobalVar.mDeviceInfo.getAnyBusCanCyclicReadTimeActual(device_index);

                        // Each of the four configured IDs is checked on its own against the format
                        // maximum. Overlaps between the IDs they occupy are checked later in
                        // check_can_id_conflict.
                        if (CAN_Base_ID > Max_CAN_ID)
                        {
                            show_error_input_message_anybus("CAN Base ID", ">", Max_CAN_ID.ToString(), "CAN Base ID", CAN_Base_ID.ToString());
                            return false;
                        }
                        if (CAN_Broadcast_ID > Max_CAN_ID)
                        {
                            show_error_input_message_anybus("CAN Broadcast ID", ">", Max_CAN_ID.ToString(), "CAN Broadcast ID", CAN_Broadcast_ID.ToString());
                            return false;
                        }
                        if (CAN_Cyclic_Read > Max_CAN_ID)
                        {
                            show_error_input_message_anybus("CAN Cyclic Read", ">", Max_CAN_ID.ToString(), "CAN Cyclic Read", CAN_Cyclic_Read.ToString());
                            return false;
                        }
                        if (CAN_Cyclic_Send > Max_CAN_ID)
                        {
                            show_error_input_message_anybus("CAN Cyclic Send", ">", Max_CAN_ID.ToString(), "CAN Cyclic Send", CAN_Cyclic_Send.ToString());
                            return false;
                        }

                        // Each helper call shows its own message on failure, so this method only
                        // has to stop at the first false.
                        bool is_correct = true;
                        is_correct = check_can_cyclic_read_time(Cyclic_Read_Time_status, "CAN Cyclic Read Time Status", Max_Cyclic_Read_Time, Min_Cyclic_Read_Time);
                        if (is_correct == false) return false;

                        is_correct = check_can_cyclic_read_time(Cyclic_Read_Time_set, "CAN Cyclic Read Time Set", Max_Cyclic_Read_Time, Min_Cyclic_Read_Time);
                        if (is_correct == false) return false;

                        is_correct =  check_can_cyclic_read_time(Cyclic_Read_Time_limit2, "CAN Cyclic Read Time Limit2", Max_Cyclic_Read_Time, Min_Cyclic_Read_Time);
                        if (is_correct == false) return false;

                        is_correct =  check_can_cyclic_read_time(Cyclic_Read_Time_limit1, "CAN Cyclic Read Time Limit1", Max_Cyclic_Read_Time, Min_Cyclic_Read_Time);
                        if (is_correct == false) return false;

                        is_correct =  check_can_cyclic_read_time(Cyclic_Read_Time_actual, "CAN Cyclic Read Time Actual", Max_Cyclic_Read_Time, Min_Cyclic_Read_Time);
                        if (is_correct == false) return false;

                        // The conflict test runs last, after every range check. It reports only
                        // through Debug.WriteLine, so a conflict makes the method return false
                        // without any message box.
                        is_correct =  check_can_id_conflict();
                        if (is_correct == false) return false;
                    }
                    if (anybus_type.CANOPEN == settings_anybus_type)
                    {
                        // The CANopen slave address may be 0 to 127; being UInt16, it has no lower
                        // check.
                        UInt16 Max_CANopen_Address = 127;
                        UInt16 Slave_Address = GlobalVar.mDeviceInfo.getAnyBusSlaveAddress(device_index);

                        if (Slave_Address > Max_CANopen_Address)
                        {
                            show_error_input_message_anybus("Slave Address", ">", Max_CANopen_Address.ToString(), "Slave Address", Slave_Address.ToString());
                            return false;
                        }
                    }
                    if (anybus_type.RS232 == settings_anybus_type)
                    {
                        // The RS232 timeout must be between 5 and 65535 ms. It is read as int, so
                        // a value above 65535 fails the first check and 0 to 4 fail the second.
                        UInt16 Max_Connection_timeout_ms = 65535;
                        UInt16 Min_Connection_timeout_ms = 5;
                        int Connection_timeout_ms = GlobalVar.mDeviceInfo.getAnyBusConnectionTimeoutMs(device_index);

                        if (Connection_timeout_ms > Max_Connection_timeout_ms)
                        {
                            show_error_input_message_anybus("Connection timeout ms", ">", Max_Connection_timeout_ms.ToString(), "Connection timeout ms", Connection_timeout_ms.ToString());
                            return false;
                        }
                        if (Connection_timeout_ms < Min_Connection_timeout_ms)
                        {
                            show_error_input_message_anybus("Connection timeout ms", "<", Min_Connection_timeout_ms.ToString(), "Connection timeout ms", Connection_timeout_ms.ToString());
                            return false;
                        }
                    }
                    if (anybus_type.PROFIBUS == settings_anybus_type)
                    {
                        // The slave address must be 0 to 125, a narrower range than the CANopen branch
                        // uses.
                        UInt16 Max_Profibus_Address = 125;
                        UInt16 Slave_Address = GlobalVar.mDeviceInfo.getAnyBusSlaveAddress(device_index);

                        if (Slave_Address > Max_Profibus_Address)
                        {
                            show_error_input_message_anybus("Slave Address", ">", Max_Profibus_Address.ToString(), "Slave Address", Slave_Address.ToString());
                            return false;
                        }
                    }
                }
                #endregion

                #region -------------------------GPIB Address--------------------
                // The GPIB check is independent of Anybus support and runs even when the Anybus
                // block is skipped. The valid address range is 1 to 30, so 0 fails the lower
                // check.
                if (settings_gpib_support == true)
                {
                    UInt32 Max_Gpib_Add = 30;
                    UInt32 Min_Gpib_Add = 1;
                    UInt16 Gpib_Address = GlobalVar.mDeviceInfo.getAnyBusGpibAddress(device_index);

                    if (Gpib_Address > Max_Gpib_Add)
                    {
                        show_error_input_message_anybus("GPIB address", ">", Max_Gpib_Add.ToString(), "GPIB address", Gpib_Address.ToString());
                        return false;
                    }

                    if (Gpib_Address < Min_Gpib_Add)
                    {
                        show_error_input_message_anybus("GPIB address", "<", Min_Gpib_Add.ToString(), "GPIB address", Gpib_Address.ToString());
                        return false;
                    }
                }
                #endregion

                // Reaching this point means every enabled group passed.
                return true;
            }
            catch
            {
                // Exceptions show no message box; the caller only sees false.
                Debug.WriteLine("### Settings ### check_user_input() exception!");
                return false;
            }
        }


        //id length = 11
        //n: 0~10
        private bool check_can_id_conflict()
        {
            // Builds the 11 IDs the CAN configuration occupies and compares every pair. The base
            // uses three consecutive IDs, broadcast one, cyclic send two and cyclic read five.
            // Example: base 256 and cyclic read 258 give 258 at indices 2 and 6, so the method
            // returns false.
            try
            {
                UInt32 CAN_ID_Length = 11;
                UInt32 CAN_Base_ID = GlobalVar.mDeviceInfo.getAnyBusCanBaseId(device_index);
                UInt32 CAN_Broadcast_ID = GlobalVar.mDeviceInfo.getAnyBusCanBroadcastId(device_index);
                UInt32 CAN_Cyclic_Read = GlobalVar.mDeviceInfo.getAnyBusCanCyclicRead(device_index);
                UInt32 CAN_Cyclic_Send = GlobalVar.mDeviceInfo.getAnyBusCanCyclicSend(device_index);

                // The caller has already capped each ID at 536870911 or less, so adding up to 4
                // cannot wrap the UInt32.
                UInt32[] ID_Array = new UInt32[CAN_ID_Length];
                ID_Array[0] = CAN_Base_ID;
                ID_Array[1] = CAN_Base_ID + 1;
                ID_Array[2] = CAN_Base_ID + 2;
                ID_Array[3] = CAN_Broadcast_ID;
                ID_Array[4] = CAN_Cyclic_Send;
                ID_Array[5] = CAN_Cyclic_Send + 1;
                ID_Array[6] = CAN_Cyclic_Read;
                ID_Array[7] = CAN_Cyclic_Read + 1;
                ID_Array[8] = CAN_Cyclic_Read + 2;
                ID_Array[9] = CAN_Cyclic_Read + 3;
                ID_Array[10] = CAN_Cyclic_Read + 4;

                // Only pairs with j > i are compared, which makes 55 comparisons for 11 entries.
                // The first equal pair ends the search.
                for (int i = 0; i < (int)CAN_ID_Length; i++)
                {
                    for (int j = i + 1; j < (int)CAN_ID_Length; j++)
                    {
                        if (ID_Array[i] == ID_Array[j])
                        {
                            // The conflicting ID and both indices go to the debug output only;
                            // nothing is shown to the user.
                            Debug.WriteLine("### Settings ### Conflict ID: {0}, i = {1}, j = {2}", ID_Array[i], i, j);
                            return false;
                        }
                    }
                }

                return true;
            }
            catch
            {
                // Any exception counts as a conflict.
                Debug.WriteLine("### Settings ### check_can_id_conflict() exception!");
                return false;
            }
        }
        /// <summary>
        /// Zero skips the range check and is accepted. Any other value must lie within [min, max],
        /// and the helper shows its own message before returning false. With min 20 and max 5000:
        /// 0, 20 and 5000 pass, 10 fails with "&lt;" and 5001 fails with "&gt;".
        /// </summary>
        private bool check_can_cyclic_read_time(UInt16 current_value, string what, UInt16 max, UInt16 min)
        {
            if (current_value != 0)
            {
                if (current_value > max)
                {
                    show_error_input_message_anybus(what, ">", max.ToString(), what, current_value.ToString());
                    return false;
                }
                if (current_value < min)
                {
                    show_error_input_message_anybus(what, "<", min.ToString(), what, current_value.ToString());
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Shows a three-line box: the localized wrong-input header, then "1st symbol 2nd", then
        /// "who = value". For example, the second line reads "CAN Base ID &gt; 2047" and the third
        /// "CAN Base ID = 3000". The labels passed in from this file are fixed English text.
        /// </summary>
        private void show_error_input_message_anybus(string message_1st, string message_symbol,
                    string message_2nd, string message_who, string message_value)
        {
            string text_message_compare = message_1st + " " + message_symbol + " " + message_2nd;
            string text_message_who = message_who + " = " + message_value;
            MessageBox.Show(GlobalVar.language_settings_wrong_input
                + System.Environment.NewLine + text_message_compare + System.Environment.NewLine + text_message_who);
        }
       
        
        
        /// <summary>
        /// The order of steps matters. Validation runs before the device is opened, so invalid
        /// input never opens it. ask_save_or_not is cleared before saving so that the FormClosing
        /// handler triggered by Close() does not prompt again. The device is closed before Close()
        /// because the closing handler opens it again itself.
        /// </summary>
        private void button_Save_Click(object sender, EventArgs e)
        {
            try
            {
                // In demo mode or without a connection, Save does nothing and the form stays open.
                if (GlobalVar.boolDemoMode == true) return;
                if (!GlobalVar.device_connect_ok) return;

                // A detected disconnect is reported to the user; the form stays open.
                if (GlobalVar.mDeviceInfo.getDisconnect(device_index))
                {
                    MessageBox.Show(GlobalVar.language_general_detect_disconnect);
                    return;
                }



                //check user input
                if (!check_user_input())
                {
                    Debug.WriteLine("### Settings ### Something is wrong with user input 1!");
                    return;
                }
                
                // closeDevice is still called when opening fails, and the form stays open.
                if (!GlobalVar.mDeviceInfo.openDevice(device_index))
                {
                    GlobalVar.mDeviceInfo.closeDevice(device_index);
                    Debug.WriteLine("### Settings ### Can not open device for save!");
                    return;
                }

                // With this cleared, the closing handler skips its save prompt.
                ask_save_or_not = false;
                save_the_settings();

                GlobalVar.mDeviceInfo.closeDevice(device_index);
                GlobalVar.sleep_with_doevent(200, 50);
                Close();
            }
            catch
            {
                Debug.WriteLine("### Settings ### button_Save_Click() exception!");
            }
        }

        /// <summary>
        /// Sets the Enabled state of all sixteen octet boxes: four each for IP address, subnet
        /// mask, gateway and DNS.
        /// </summary>
        private void enable_disable_all_address(bool enable)
        {
            this.TextBox_IP_Addr_01.Enabled = enable;
            this.TextBox_IP_Addr_02.Enabled = enable;
            this.TextBox_IP_Addr_03.Enabled = enable;
            this.TextBox_IP_Addr_04.Enabled = enable;

            this.TextBox_Subnet_Mask_01.Enabled = enable;
            this.TextBox_Subnet_Mask_02.Enabled = enable;
            this.TextBox_Subnet_Mask_03.Enabled = enable;
            this.TextBox_Subnet_Mask_04.Enabled = enable;

            this.TextBox_Gateway_01.Enabled = enable;
            this.TextBox_Gateway_02.Enabled = enable;
            this.TextBox_Gateway_03.Enabled = enable;
            this.TextBox_Gateway_04.Enabled = enable;

            this.textBox_DNS_Addr_01.Enabled = enable;
            this.textBox_DNS_Addr_02.Enabled = enable;
            this.textBox_DNS_Addr_03.Enabled = enable;
            this.textBox_DNS_Addr_04.Enabled = enable;
        }
        /// <summary>
        /// Writes the DHCP choice to the device info as soon as the box changes, not only on Save.
        /// The manual address boxes are disabled while DHCP is on and enabled while it is off.
        /// </summary>
        private void checkBox_DHCP_OnOff_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox_DHCP_OnOff.Checked == true)
            {
                GlobalVar.mDeviceInfo.setDHCP(device_index, true);
                enable_disable_all_address(false);
            }
            else
            {
                GlobalVar.mDeviceInfo.setDHCP(device_index, false);
                enable_disable_all_address(true);
            }
        }

        /// <summary>
        /// Runs on every close, including the Close() at the end of a save. It clears the
        /// settings-open mark first, then returns early if the device is not shown or cannot be
        /// opened. Otherwise it may prompt to save, restores remote off if the device was not
        /// remote at the start, and finally closes the device and resets the show and
        /// active-function state. e.Cancel is never set, so the form always closes.
        /// </summary>
        private void Settings_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (GlobalVar.boolDemoMode == true) return;
                if (!GlobalVar.device_connect_ok) return;

                // This runs before any early return, so the mark is cleared on every path past the
                // demo and connection guards.
                GlobalVar.mDeviceInfo.setSettings_is_open(device_index, false);
                
                //one sec thread has been done for detect failed...
                //can not use GlobalVar.mDeviceInfo.getDisconnect() here.
                if (!GlobalVar.mDeviceInfo.getIsShow(device_index))
                {
                    Debug.WriteLine("### Settings ### Device is not showed?!");
                    return;
                }
                            
                // When opening fails, the device is marked as not shown and given the same
                // active-function value as the normal exit at the end of this method.
                if (!GlobalVar.mDeviceInfo.openDevice(device_index))
                {
                    GlobalVar.mDeviceInfo.closeDevice(device_index);
                    //an device disappeared or initial time error can go here..
                    GlobalVar.mDeviceInfo.setIsShow(device_index, false);
                    GlobalVar.mDeviceInfo.setActiveFunction(device_index, 9999);
                    Debug.WriteLine("### Settings ### Can not open device for Settings_FormClosing()!");
                    return;
                }

                #region --------- save save or not ----------
                // Only true when the form is closed without pressing Save, since button_Save_Click
                // clears it first.
                if (ask_save_or_not == true)
                {
                    Settings_Save setting_save = new Settings_Save();
                    DialogResult save_result = setting_save.ShowDialog();
                    if (save_result == DialogResult.OK)
                    {
                        setting_save.Dispose();

                        // If validation fails here, the failure is only logged; the form still
                        // closes and the changes are not saved.
                        if (!check_user_input())
                            Debug.WriteLine("### Settings ### Something is wrong with user input 2!");
                        else
                            save_the_settings();
                    }
                }
                #endregion

                // Sends REMOTE_OFF only when initial_remote_status is false, so a device that was
                // already remote when the form opened is left that way.
                if (!initial_remote_status)
                {
                    GlobalVar.mDeviceInfo.sendMOBUSCommand(device_index, GlobalVar.REMOTE_OFF);
                }

                GlobalVar.mDeviceInfo.closeDevice(device_index);
                GlobalVar.mDeviceInfo.setIsShow(device_index, false);
                GlobalVar.mDeviceInfo.setActiveFunction(device_index, 9999);
            }
            catch
            {
                Debug.WriteLine("### Settings ### Settings_FormClosing() exception!");
            }
        }

        /// <summary>
        /// Only digits and control keys such as Backspace reach the octet box; setting Handled
        /// swallows every other key, including '.'.
        /// </summary>
        private void TextBox_IP_Addr_01_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar)) e.Handled = true;
        }
        
        
        private void button_Refresh_Click(object sender, EventArgs e)
        {
            try
            {
                if (GlobalVar.boolDemoMode == true) return;
                if (!GlobalVar.device_connect_ok) return;

                if (GlobalVar.mDeviceInfo.getDisconnect(device_index))
                {
                    MessageBox.Show(GlobalVar.language_general_detect_disconnect);
                    return;
                }
                
                if (!GlobalVar.mDeviceInfo.openDevice(device_index))
                {
                    GlobalVar.mDeviceInfo.closeDevice(device_index);
                    Debug.WriteLine("### Settings ### Can not open device for refresh!");
                    return;
                }

                refresh_setting_display();
                GlobalVar.mDeviceInfo.closeDevice(device_index);
            }
            catch
            {
                Debug.WriteLine("### Settings ### button_Refresh_Click() exception!");
            }
        }

        /// <summary>
        /// Digits, control keys and both '.' and ',' are allowed, so either decimal separator can
        /// be typed; '-' is blocked, so a sign cannot be typed.
        /// </summary>
        private void textBox_OVP_KeyPress(object sender, KeyPressEventArgs e)
        {
             if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && (e.KeyChar != '.') && (e.KeyChar != ','))
             {
                 e.Handled = true;
             }
        }

        /// <summary>
        /// Same filter as the OVP box: digits, control keys, '.' and ','.
        /// </summary>
        private void textBox_UVD_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && (e.KeyChar != '.') && (e.KeyChar != ','))
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Same digits-only filter as the IP octet boxes.
        /// </summary>
        private void textBox_DNS_Addr_01_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar)) e.Handled = true;
        }
        /// <summary>
        /// Same decimal filter as the OVP and UVD boxes.
        /// </summary>
        private void textBox_Umin_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && (e.KeyChar != '.') && (e.KeyChar != ','))
            {
                e.Handled = true;
            }
        }

        private void comboBox_master_slave_onoff_SelectedValueChanged(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Protection labels use the tt_oxp tooltip and detection labels use tt_xxd. Each shows the
        /// localized name anchored to its own label.
        /// </summary>
        private void label_OVP_MouseHover(object sender, EventArgs e)
        {
            tt_oxp.Show(GlobalVar.language_settings_ovp, this.label_OVP);  
        }
        private void label_OCP_MouseHover(object sender, EventArgs e)
        {
            tt_oxp.Show(GlobalVar.language_settings_ocp, this.label_OCP);
        }
        private void label_OPP_MouseHover(object sender, EventArgs e)
        {
            tt_oxp.Show(GlobalVar.language_settings_opp, this.label_OPP);
        }


        /// <summary>
        /// The detection-label tooltips all go through tt_xxd, separate from the protection
        /// tooltip.
        /// </summary>
        private void label_UVD_MouseHover(object sender, EventArgs e)
        {
            tt_xxd.Show(GlobalVar.language_settings_uvd, this.label_UVD);
        }
        private void label_OVD_MouseHover(object sender, EventArgs e)
        {
            tt_xxd.Show(GlobalVar.language_settings_ovd, this.label_OVD);
        }
        private void label_UCD_MouseHover(object sender, EventArgs e)
        {
            tt_xxd.Show(GlobalVar.language_settings_ucd, this.label_UCD);
        }
        private void label_OCD_MouseHover(object sender, EventArgs e)
        {
            tt_xxd.Show(GlobalVar.language_settings_ocd, this.label_OCD);
        }
        private void label_OPD_MouseHover(object sender, EventArgs e)
        {
            tt_xxd.Show(GlobalVar.language_settings_opd, this.label_OPD);
        }

        /// <summary>
        /// The four flags map in order to the mode combo, the slave address combo, the share-bus
        /// combo and the master status panel.
        /// </summary>
        private void set_master_slave_info_visible(bool ms_mode, bool slave_addr, bool share_bus, bool ms_panel)
        {
            comboBox_master_slave_onoff.Visible = ms_mode;
            comboBox_MST_SLV_Addr.Visible = slave_addr;
            comboBox_share_bus_mode.Visible = share_bus;
            panel_master_status.Visible = ms_panel;
        }
        /// <summary>
        /// The master status panel has no Enabled flag here; only the three combos are switched.
        /// </summary>
        private void set_master_slave_info_enable(bool ms_mode, bool slave_addr, bool share_bus)
        {
            comboBox_master_slave_onoff.Enabled = ms_mode;
            comboBox_MST_SLV_Addr.Enabled = slave_addr;
            comboBox_share_bus_mode.Enabled = share_bus;
        }

        /// <summary>
        /// Without resistance support, the operation mode is locked at index 0. With support, it is
        /// enabled only when MS_mode is 0; any other mode locks it and forces index 0.
        /// </summary>
        private void set_operation_mode_enable(int MS_mode)
        {
            if (settings_resistance_support == false)
            {
                comboBox_operation_mode.Enabled = false;
                comboBox_operation_mode.SelectedIndex = 0;
            }
            else
            {
                if (MS_mode == 0)
                {
                    comboBox_operation_mode.Enabled = true;
                }
                else
                {
                    comboBox_operation_mode.Enabled = false;
                    comboBox_operation_mode.SelectedIndex = 0;
                }
            }
        }


        /// <summary>
        /// Picks which master/slave controls are visible and enabled from two inputs: the device's
        /// stored status (0, 1 or 2) and the combo's selected index. There are two tables, chosen
        /// by the support flags. If neither flag combination matches, only the operation mode state
        /// changes.
        /// </summary>
        private void comboBox_master_slave_onoff_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                int ms_status = GlobalVar.mDeviceInfo.getOff_Master_Slave(device_index);
                // Passes the newly selected index, not the stored status, so the operation mode
                // follows the user's choice immediately.
                set_operation_mode_enable(comboBox_master_slave_onoff.SelectedIndex);
                

                
                // In this table the share-bus combo is never shown, and selection 2 always shows
                // the slave address box.
                if (settings_master_slave_adv_support == true && settings_master_slave_support == false)
                {
                    #region ************ Only_1_level ************

                    // Statuses 0 and 2 produce the same control states for every selection in this
                    // table.
                    if (0 == ms_status)
                    {
                        if (1 == comboBox_master_slave_onoff.SelectedIndex)
                        {
                            set_master_slave_info_visible(true, false, false, false);
                            set_master_slave_info_enable(true, false, false);
                        }
                        else if (2 == comboBox_master_slave_onoff.SelectedIndex)
                        {
                            set_master_slave_info_visible(true, true, false, false);
                            set_master_slave_info_enable(true, true, false);
                        }
                        else if (0 == comboBox_master_slave_onoff.SelectedIndex)
                        {
                            set_master_slave_info_visible(true, false, false, false);
                            set_master_slave_info_enable(true, false, false);
                        }
                    }
                    else if (2 ==  ms_status)
                    {
                        if (1 == comboBox_master_slave_onoff.SelectedIndex)
                        {
                            set_master_slave_info_visible(true, false, false, false);
                            set_master_slave_info_enable(true, false, false);
                        }
                        else if (0 == comboBox_master_slave_onoff.SelectedIndex)
                        {
                            set_master_slave_info_visible(true, false, false, false);
                            set_master_slave_info_enable(true, false, false);
                        }
                        else if (2 == comboBox_master_slave_onoff.SelectedIndex)
                        {
                            set_master_slave_info_visible(true, true, false, false);
                            set_master_slave_info_enable(true, true, false);
                        }

                    }
                    else if (1 == ms_status)
                    {
                        if (2 == comboBox_master_slave_onoff.SelectedIndex)
                        {
                            set_master_slave_info_visible(true, true, false, false);
                            set_master_slave_info_enable(true, true, false);
                        }
                        else if (0 == comboBox_master_slave_onoff.SelectedIndex)
                        {
                            set_master_slave_info_visible(true, false, false, false);
                            set_master_slave_info_enable(true, false, false);
                        }
                        else if (1 == comboBox_master_slave_onoff.SelectedIndex)
                        {
                            // The only case in this table that shows the master status panel: both
                            // the stored status and the selection are 1.
                            set_master_slave_info_visible(true, false, false, true);
                            set_master_slave_info_enable(true, false, false);
                        }
                    }
            
                    #endregion
                }
                else if (settings_master_slave_support == true
                    && settings_master_slave_adv_support == true)
                {
                    #region ************ two level: master & slave ************
                                     
                    // In this table, selection 1 also shows and enables the share-bus combo;
                    // selection 2 still shows the slave address box.
                    if (0 == ms_status)
                    {
                        if (1 == comboBox_master_slave_onoff.SelectedIndex)
                        {
                            set_master_slave_info_visible(true, false, true, false);
                            set_master_slave_info_enable(true, false, true);
                            // When switching to selection 1 from status 0 or 2, the share-bus
                            // choice is reset to index 0.
                            comboBox_share_bus_mode.SelectedIndex = 0;
                        }
                        else if (2 == comboBox_master_slave_onoff.SelectedIndex)
                        {
                            set_master_slave_info_visible(true, true, false, false);
                            set_master_slave_info_enable(true, true, false);
                        }
                        else if (0 == comboBox_master_slave_onoff.SelectedIndex)
                        {
                            set_master_slave_info_visible(true, false, false, false);
                            set_master_slave_info_enable(true, false, false);
                        }
                    }
                    else if (2 ==  ms_status)
                    {
                        if (1 == comboBox_master_slave_onoff.SelectedIndex)
                        {
                            set_master_slave_info_visible(true, false, true, false);
                            set_master_slave_info_enable(true, false, true);
                            comboBox_share_bus_mode.SelectedIndex = 0;
                        }
                        else if (0 == comboBox_master_slave_onoff.SelectedIndex)
                        {
                            set_master_slave_info_visible(true, false, false, false);
                            set_master_slave_info_enable(true, false, false);
                        }
                        else if (2 == comboBox_master_slave_onoff.SelectedIndex)
                        {
                            set_master_slave_info_visible(true, true, false, false);
                            set_master_slave_info_enable(true, true, false);
                        }

                    }
                    else if (1 == ms_status)
                    {
                        if (2 == comboBox_master_slave_onoff.SelectedIndex)
                        {
                            set_master_slave_info_visible(true, true, false, false);
                            set_master_slave_info_enable(true, true, false);
                        }
                        else if (0 == comboBox_master_slave_onoff.SelectedIndex)
                        {
                            set_master_slave_info_visible(true, false, false, false);
                            set_master_slave_info_enable(true, false, false);
                        }
                        else if (1 == comboBox_master_slave_onoff.SelectedIndex)
                        {
                            // When the status is already 1, the panel and share-bus combo are
                            // shown without resetting the share-bus index, so the device's
                            // existing choice is kept.
                            set_master_slave_info_visible(true, false, true, true);
                            set_master_slave_info_enable(true, false, true);
                        }
                    }
                    #endregion
                }
                
            }
            catch
            {
                // Exceptions are only logged, so the controls may be left partly updated.
                Debug.WriteLine("### Settings ### comboBox_master_slave_onoff_SelectedIndexChanged() exception!");
            }
        }


    }
}
