/*
 * Validates and stores the limit and communication settings typed into the settings form, and
 * starts a master/slave init on the connected device. Each protection or limit text box has a
 * Leave handler and an Enter-key handler that call one check_user_input_* method. That method
 * passes the field's index to textbox_set_device_value, reads the value back from
 * GlobalVar.mDeviceInfo, colours the box red or white by comparing it with the nominal ratings and
 * related limits, and rewrites the text in the display format. The CAN fields store their value in
 * mDeviceInfo first and then check its range. Every check catches its own exceptions and only logs
 * them, so a bad entry never leaves the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO.Ports;

namespace Battery_Simulator
{
    public partial class Settings : Form
    {
        /// <summary>
        /// Sends the master/slave init command, then shows the init dialog and reloads the form.
        /// The device must be opened before the coil write and closed afterwards, and this handler
        /// does both around its own work.
        /// </summary>
        private void button_init_Click(object sender, EventArgs e)
        {
            try
            {
                // No device traffic happens in demo mode or without a working connection, so the
                // click does nothing in those states.
                if (GlobalVar.boolDemoMode) return;
                if (!GlobalVar.device_connect_ok) return;

                // If opening fails, closeDevice is still called on the same index before
                // returning, and the init command is not sent.
                if (!GlobalVar.mDeviceInfo.openDevice(device_index))
                {
                    GlobalVar.mDeviceInfo.closeDevice(device_index);
                    Debug.WriteLine("### Settings ### Can not open device for refresh!");
                    return;
                }

                // 0xFF00 is the Modbus "on" value for a write-single-coil request, so this sets
                // the coil at the init address. A false reply only logs and skips the dialog.
                bool tr_response = GlobalVar.write_single_coil(device_index, 0xFF00, (ushort)ModbusMemoryLocation.MOD_ADDR_MASTER_SLAVE_INIT);   // write single coil
                if (!tr_response)
                {
                    Debug.WriteLine("### Settings ### Master init cmd with error reply 2!");
                }
                else // else for error reply 2
                {

                    // The dialog is modal, so the refresh below runs only after the user closes
                    // it. Dispose is needed because a form shown with ShowDialog is not disposed
                    // when it closes.
                    Settings_Master_Init mSFC = new Settings_Master_Init(device_index);
                    mSFC.ShowDialog();
                    mSFC.Dispose();

                    // Redraws the settings from the device, so the form shows whatever the init
                    // dialog changed.
                    refresh_setting_display();

                }  // else for error reply 2


                // Reached on both the error-reply path and the success path, so a device that
                // opened is closed either way unless an exception jumps to the catch.
                GlobalVar.mDeviceInfo.closeDevice(device_index);

            }
            catch
            {
                Debug.WriteLine("### Settings ### button_init_Click() exception!");
                return;
            }
        }

        /// <summary>
        /// Checks the over-voltage protection entry against the nominal voltage.
        /// textbox_set_device_value(0) runs first, so the check and the redisplay use the value
        /// getOVP returns after that call, not the raw text.
        /// </summary>
        private void check_user_input_OVP()
        {
            try
            {
                textbox_set_device_value(0);

                // OVP 110% limited, added v2.0.2
                float nomimal_V_110 = settings_nominal_voltage * 110.0f / 100.0f;
                float cur_OVP = GlobalVar.mDeviceInfo.getOVP(device_index);
                // The ceiling depends on a capability flag. With nominal 60 V it is 60 * 103 / 100
                // = 61.8 V when settings_ovp_103_support is set and 66 V otherwise.
                float OVP_limit = 0;
                if (settings_ovp_103_support)
                    OVP_limit = settings_nominal_voltage * 103.0f / 100.0f;
                else
                    OVP_limit = nomimal_V_110; // no 103% support

                // The test is strict, so a value exactly at the limit is accepted and the box
                // turns white. With nominal 60 V and no 103% support, 66.0 passes and 66.1 turns
                // red.
                if (cur_OVP > OVP_limit)
                {
                    Debug.WriteLine("### Settings ### User enter wrong OVP value! cur_OVP = {0},  this_OVP_limit = {1}", cur_OVP, OVP_limit);
                    textBox_OVP.BackColor = Color.Red;
                }
                else
                {
                    textBox_OVP.BackColor = Color.White;
                }

                // The text is always rewritten from the stored value, even when it is out of
                // range, so the user sees the value as formatted for the nominal voltage's digit
                // layout.
                textBox_OVP.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Voltage, settings_nominal_voltage, cur_OVP);

            }
            catch
            {
                Debug.WriteLine("### Settings ### check_user_input_OVP() exception!");
            }
        }

        /// <summary>
        /// Same flow as the OVP check with index 1, but the ceiling is always 110% of nominal
        /// current, with no 103% variant.
        /// </summary>
        private void check_user_input_OCP()
        {
            try
            {
                textbox_set_device_value(1);

                // OCP 110% limited, added v2.0.2
                float nomimal_C_110 = settings_nominal_current * 110.0f / 100.0f;
                float cur_OCP = GlobalVar.mDeviceInfo.getOCP(device_index);

                // Example: nominal 40 A gives 44 A, so 44.0 is white and 44.5 is red.
                if (cur_OCP > nomimal_C_110)
                {
                    Debug.WriteLine("### Settings ### User enter wrong OCP value! cur_OCP = {0},  nomimal_C_110 = {1}", cur_OCP, nomimal_C_110);
                    textBox_OCP.BackColor = Color.Red;
                }
                else
                {
                    textBox_OCP.BackColor = Color.White;
                }

                textBox_OCP.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current, settings_nominal_current, cur_OCP);

            }
            catch
            {
                Debug.WriteLine("### Settings ### check_user_input_OCP() exception!");
            }
        }

        /// <summary>
        /// Same flow with index 2 for over-power protection, capped at 110% of nominal power.
        /// </summary>
        private void check_user_input_OPP()
        {
            try
            {
                textbox_set_device_value(2);

                // OPP 110% limited, added v2.0.2
                float nomimal_P_110 = settings_nominal_power * 110.0f / 100.0f;
                float cur_OPP = GlobalVar.mDeviceInfo.getOPP(device_index);

                // Example: nominal 1000 W gives a ceiling of 1100 W, and 1100.5 W turns the box
                // red.
                if (cur_OPP > nomimal_P_110)
                {
                    Debug.WriteLine("### Settings ### User enter wrong OPP value! cur_OPP = {0},  nomimal_P_110 = {1}", cur_OPP, nomimal_P_110);
                    textBox_OPP.BackColor = Color.Red;
                }
                else
                {
                    textBox_OPP.BackColor = Color.White;
                }

                textBox_OPP.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Power, settings_nominal_power, cur_OPP);

            }
            catch
            {
                Debug.WriteLine("### Settings ### check_user_input_OPP() exception!");
            }
        }


        /// <summary>
        /// Leaving the box and pressing Enter in it run the same check, so a value is checked
        /// whether the user tabs away or confirms.
        /// </summary>
        private void textBox_OVP_Leave(object sender, EventArgs e)
        {
            check_user_input_OVP();
        }

        /// <summary>
        /// Enter is marked handled and its KeyPress is suppressed, so the key does not reach the
        /// box as a character and the value is checked in place without moving focus.
        /// </summary>
        private void textBox_OVP_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                check_user_input_OVP();
            }
        }

        private void textBox_OCP_Leave(object sender, EventArgs e)
        {
            check_user_input_OCP();
        }

        private void textBox_OCP_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                check_user_input_OCP();
            }
        }

        private void textBox_OPP_Leave(object sender, EventArgs e)
        {
            check_user_input_OPP();
        }

        private void textBox_OPP_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                check_user_input_OPP();
            }

        }


        /// <summary>
        /// Under-voltage and over-voltage limits are checked as a pair, so both boxes (indexes 3
        /// and 4) are stored before either value is read back.
        /// </summary>
        private void check_user_input_UVD()
        {
            try
            {
                textbox_set_device_value(3);
                textbox_set_device_value(4);
                float cur_UVD = GlobalVar.mDeviceInfo.getUVD(device_index);
                float cur_OVD = GlobalVar.mDeviceInfo.getOVD(device_index);
                // Only the ordering of the pair is tested here, with no nominal cap for the lower
                // bound. UVD 10 with OVD 8 is red, and UVD equal to OVD is white.
                if ((cur_UVD > cur_OVD) || (cur_OVD < cur_UVD))
                {
                    Debug.WriteLine("### Settings ### User enter wrong UVD value! cur_UVD = {0}, cur_OVD = {1}",
                        cur_UVD, cur_OVD);
                    textBox_UVD.BackColor = Color.Red;
                }
                else
                {
                    textBox_UVD.BackColor = Color.White;
                }

                textBox_UVD.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Voltage, 
                    settings_nominal_voltage, cur_UVD);
            }
            catch
            {
                Debug.WriteLine("### Settings ### check_user_input_UVD() exception!");
            }
        }

        /// <summary>
        /// Checks the upper voltage limit against both its partner and a 102% nominal cap. Example:
        /// nominal 60 V gives 61.2 V, so OVD 61.5 turns red even when UVD is lower.
        /// </summary>
        private void check_user_input_OVD()
        {
            try
            {
                float nomimal_V_102 = settings_nominal_voltage * 102.0f / 100.0f;
                // Both partner fields are stored again so the comparison sees the current text of
                // both boxes, whichever one the user just left.
                textbox_set_device_value(3);
                textbox_set_device_value(4);
                float cur_UVD = GlobalVar.mDeviceInfo.getUVD(device_index);
                float cur_OVD = GlobalVar.mDeviceInfo.getOVD(device_index);
                if ((cur_UVD > cur_OVD) || (cur_OVD < cur_UVD)
                    || (cur_OVD > nomimal_V_102) )
                {
                    Debug.WriteLine("### Settings ### User enter wrong OVD value! cur_UVD = {0}, cur_OVD = {1}, nomimal_V_102 = {2}",
                        cur_UVD, cur_OVD, nomimal_V_102);
                    textBox_OVD.BackColor = Color.Red;
                }
                else
                {
                    textBox_OVD.BackColor = Color.White;
                }

                textBox_OVD.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Voltage, 
                    settings_nominal_voltage, cur_OVD);
            }
            catch
            {
                Debug.WriteLine("### Settings ### check_user_input_OVD() exception!");
            }
        }

        /// <summary>
        /// Lower current limit, the same pair check as UVD but on indexes 5 and 6. Only the
        /// UCD-above-OCD ordering decides the colour, and the two percentage values computed above
        /// take no part in it.
        /// </summary>
        private void check_user_input_UCD()
        {
            try
            {
                float nomimal_C_102 = settings_nominal_current * 102.0f / 100.0f;
                float nomimal_C_110 = settings_nominal_current * 110.0f / 100.0f;
                textbox_set_device_value(5);
                textbox_set_device_value(6);


                // Both values are read after both boxes are stored, so editing one box can change
                // the colour only of the box being checked, not of its partner.
                float cur_UCD = GlobalVar.mDeviceInfo.getUCD(device_index);
                float cur_OCD = GlobalVar.mDeviceInfo.getOCD(device_index);
                if ((cur_UCD > cur_OCD) || (cur_OCD < cur_UCD))
                {
                    Debug.WriteLine("### Settings ### User enter wrong UCD value! cur_UCD = {0}, cur_OCD = {1}",
                        cur_UCD, cur_OCD);
                    textBox_UCD.BackColor = Color.Red;
                }
                else
                {
                    textBox_UCD.BackColor = Color.White;
                }

                textBox_UCD.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current, 
                    settings_nominal_current, cur_UCD);
            }
            catch
            {
                Debug.WriteLine("### Settings ### check_user_input_UCD() exception!");
            }
        }

        /// <summary>
        /// Upper current limit: red when below UCD or above 102% of nominal current. Example:
        /// nominal 40 A gives 40.8 A, so OCD 41 is red.
        /// </summary>
        private void check_user_input_OCD()
        {
            try
            {
                float nomimal_C_102 = settings_nominal_current * 102.0f / 100.0f;
                float nomimal_C_110 = settings_nominal_current * 110.0f / 100.0f;
                textbox_set_device_value(5);
                textbox_set_device_value(6);

                float cur_UCD = GlobalVar.mDeviceInfo.getUCD(device_index);
                float cur_OCD = GlobalVar.mDeviceInfo.getOCD(device_index);
                if ((cur_UCD > cur_OCD) || (cur_OCD < cur_UCD)
                     || (cur_OCD > nomimal_C_102))
                {
                    Debug.WriteLine("### Settings ### User enter wrong OCD value! cur_UCD = {0}, cur_OCD = {1}, nomimal_C_102 = {2}",
                        cur_UCD, cur_OCD, nomimal_C_102);
                    textBox_OCD.BackColor = Color.Red;
                }
                else
                {
                    textBox_OCD.BackColor = Color.White;
                }

                textBox_OCD.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current, 
                    settings_nominal_current, cur_OCD);
            }
            catch
            {
                Debug.WriteLine("### Settings ### check_user_input_OCD() exception!");
            }
        }

        /// <summary>
        /// Single-field check on index 7 with no partner. The only rule is the 102% power cap, for
        /// example 1020 W when nominal is 1000 W.
        /// </summary>
        private void check_user_input_OPD()
        {
            try
            {
                float nomimal_P_102 = settings_nominal_power * 102.0f / 100.0f;
                textbox_set_device_value(7);
                float cur_OPD = GlobalVar.mDeviceInfo.getOPD(device_index);
                if (cur_OPD > nomimal_P_102)
                {
                    Debug.WriteLine("### Settings ### User enter wrong OPD value! cur_OPD = {0}, nomimal_P_102 = {1}",
                        cur_OPD, nomimal_P_102);
                    textBox_OPD.BackColor = Color.Red;
                }
                else
                {
                    textBox_OPD.BackColor = Color.White;
                }

                textBox_OPD.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Power, 
                    settings_nominal_power, cur_OPD);
            }
            catch
            {
                Debug.WriteLine("### Settings ### check_user_input_OPD() exception!");
            }
        }


        /// <summary>
        /// The Leave and Enter pairs below follow the same pattern as the protection boxes, one
        /// pair per limit field, each calling its own check.
        /// </summary>
        private void textBox_UVD_Leave(object sender, EventArgs e)
        {
            check_user_input_UVD();
        }

        private void textBox_UVD_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                check_user_input_UVD();
            }

        }

        private void textBox_OVD_Leave(object sender, EventArgs e)
        {
            check_user_input_OVD();
        }

        private void textBox_OVD_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                check_user_input_OVD();
            }

        }

        private void textBox_UCD_Leave(object sender, EventArgs e)
        {
            check_user_input_UCD();
        }

        private void textBox_UCD_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                check_user_input_UCD();
            }

        }

        private void textBox_OCD_Leave(object sender, EventArgs e)
        {
            check_user_input_OCD();
        }

        private void textBox_OCD_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                check_user_input_OCD();
            }

        }

        private void textBox_OPD_Leave(object sender, EventArgs e)
        {
            check_user_input_OPD();
        }

        private void textBox_OPD_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                check_user_input_OPD();
            }

        }

        /// <summary>
        /// The minimum voltage must not exceed the maximum voltage or the preset voltage. Indexes 8
        /// and 9 store the min/max pair, and the preset is read as it already stands on the device
        /// info.
        /// </summary>
        private void check_user_input_Umin()
        {
            try
            {
                textbox_set_device_value(8);
                textbox_set_device_value(9);
                float cur_Umin = GlobalVar.mDeviceInfo.getUmin(device_index);
                float cur_Umax = GlobalVar.mDeviceInfo.getUmax(device_index);
                float cur_preset_V = GlobalVar.mDeviceInfo.getPresetVoltage(device_index);
                // Example: Umin 12 with Umax 50 and preset 10 is red because it is above the
                // preset, even though it is below Umax.
                if ((cur_Umin > cur_Umax) || (cur_Umin > cur_preset_V))
                {
                    Debug.WriteLine("### Settings ### User enter wrong Umin value! cur_Umin = {0}, cur_Umax = {1}, cur_preset_V = {2}",
                        cur_Umin, cur_Umax, cur_preset_V);
                    textBox_Umin.BackColor = Color.Red;
                }
                else
                {
                    textBox_Umin.BackColor = Color.White;
                }

                textBox_Umin.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Voltage, 
                    settings_nominal_voltage, cur_Umin);
            }
            catch
            {
                Debug.WriteLine("### Settings ### check_user_input_Umin() exception!");
            }
        }

        /// <summary>
        /// The maximum voltage must be at least the preset and Umin, and at most 102% of nominal.
        /// Example: nominal 60 V, preset 48, Umin 0: 47 is red, 50 is white and 61.3 is red.
        /// </summary>
        private void check_user_input_Umax()
        {
            try
            {
                float nomimal_V_102 = settings_nominal_voltage * 102.0f / 100.0f;
                textbox_set_device_value(8);
                textbox_set_device_value(9);
                float cur_Umin = GlobalVar.mDeviceInfo.getUmin(device_index);
                float cur_Umax = GlobalVar.mDeviceInfo.getUmax(device_index);
                float cur_preset_V = GlobalVar.mDeviceInfo.getPresetVoltage(device_index);
                if ((cur_Umax < cur_preset_V) || (cur_Umax < cur_Umin)
                    || (cur_Umax > nomimal_V_102))
                {
                    Debug.WriteLine("### Settings ### User enter wrong Umax value! cur_Umin = {0}, cur_Umax = {1}, cur_preset_V = {2}, nomimal_V_102 = {3}",
                         cur_Umin, cur_Umax, cur_preset_V, nomimal_V_102);
                    textBox_Umax.BackColor = Color.Red;
                }
                else
                {
                    textBox_Umax.BackColor = Color.White;
                }

                textBox_Umax.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Voltage, 
                    settings_nominal_voltage, cur_Umax);
            }
            catch
            {
                Debug.WriteLine("### Settings ### check_user_input_Umax() exception!");
            }
        }

        /// <summary>
        /// Current counterpart of the Umin check on indexes 10 and 11, compared with Imax and the
        /// preset current.
        /// </summary>
        private void check_user_input_Imin()
        {
            try
            {
                textbox_set_device_value(10);
                textbox_set_device_value(11);
                float cur_Imin = GlobalVar.mDeviceInfo.getImin(device_index);
                float cur_Imax = GlobalVar.mDeviceInfo.getImax(device_index);
                float cur_preset_C = GlobalVar.mDeviceInfo.getPresetCurrent(device_index);
                if ((cur_Imin > cur_Imax) || (cur_Imin > cur_preset_C))
                {
                    Debug.WriteLine("### Settings ### User enter wrong Imin value! cur_Imin = {0}, cur_Imax = {1}, cur_preset_C = {2}",
                        cur_Imin, cur_Imax, cur_preset_C);
                    textBox_Imin.BackColor = Color.Red;
                }
                else
                {
                    textBox_Imin.BackColor = Color.White;
                }

                textBox_Imin.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current, 
                    settings_nominal_current, cur_Imin);
            }
            catch
            {
                Debug.WriteLine("### Settings ### check_user_input_Imin() exception!");
            }
        }

        /// <summary>
        /// Current counterpart of the Umax check. Example: nominal 40 A, preset 20 A: Imax 19 is
        /// red, 30 is white and 40.9 is red because the cap is 40.8.
        /// </summary>
        private void check_user_input_Imax()
        {
            try
            {
                float nomimal_C_102 = settings_nominal_current * 102.0f / 100.0f;
                textbox_set_device_value(10);
                textbox_set_device_value(11);
                float cur_Imin = GlobalVar.mDeviceInfo.getImin(device_index);
                float cur_Imax = GlobalVar.mDeviceInfo.getImax(device_index);
                float cur_preset_C = GlobalVar.mDeviceInfo.getPresetCurrent(device_index);
                if ((cur_Imax < cur_preset_C) || (cur_Imax < cur_Imin) 
                    || (cur_Imax > nomimal_C_102))
                {
                    Debug.WriteLine("### Settings ### User enter wrong Imax value! cur_Imin = {0}, cur_Imax = {1}, cur_preset_C = {2}, nomimal_C_102 = {3}",
                        cur_Imin, cur_Imax, cur_preset_C, nomimal_C_102);
                    textBox_Imax.BackColor = Color.Red;
                }
                else
                {
                    textBox_Imax.BackColor = Color.White;
                }

                textBox_Imax.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current, 
                    settings_nominal_current, cur_Imax);
            }
            catch
            {
                Debug.WriteLine("### Settings ### check_user_input_Imax() exception!");
            }
        }

        /// <summary>
        /// Power has only a maximum (index 12). It must lie between the preset power and 102% of
        /// nominal power, both ends inclusive.
        /// </summary>
        private void check_user_input_Pmax()
        {
            try
            {
                float nomimal_P_102 = settings_nominal_power * 102.0f / 100.0f;
                textbox_set_device_value(12);
                float cur_Pmax = GlobalVar.mDeviceInfo.getPmax(device_index);
                float cur_preset_P = GlobalVar.mDeviceInfo.getPresetPower(device_index);
                // Example: nominal 1000 W and preset 500 W: 499 is red, 1020 is white and 1021 is
                // red.
                if ((cur_Pmax < cur_preset_P) || (cur_Pmax > nomimal_P_102) )
                {
                    Debug.WriteLine("### Settings ### User enter wrong Pmax value! cur_Pmax = {0}, cur_preset_P = {1}, nomimal_P_102 = {2}",
                        cur_Pmax, cur_preset_P, nomimal_P_102);
                    textBox_Pmax.BackColor = Color.Red;
                }
                else
                {
                    textBox_Pmax.BackColor = Color.White;
                }

                textBox_Pmax.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Power, 
                    settings_nominal_power, cur_Pmax);
            }
            catch
            {
                Debug.WriteLine("### Settings ### check_user_input_Pmax() exception!");
            }
        }

        /// <summary>
        /// Resistance maximum on index 13, capped at 102% of settings_nominal_resistance_max and
        /// not allowed below the preset resistance.
        /// </summary>
        private void check_user_input_Rmax()
        {
            try
            {
                float nomimal_R_102 = settings_nominal_resistance_max * 102.0f / 100.0f;
                textbox_set_device_value(13);
                float cur_Rmax = GlobalVar.mDeviceInfo.getRmax(device_index);
                float cur_preset_R = GlobalVar.mDeviceInfo.getPresetResistance(device_index);
                // Example: settings_nominal_resistance_max 100 and preset 30: 29 is red, 102 is
                // white and 102.5 is red.
                if ((cur_Rmax < cur_preset_R) || (cur_Rmax > nomimal_R_102) )
                {
                    Debug.WriteLine("### Settings ### User enter wrong Rmax value! cur_Rmax = {0}, cur_preset_R = {1}, nomimal_R_102 = {2}",
                        cur_Rmax, cur_preset_R, nomimal_R_102);
                    textBox_Rmax.BackColor = Color.Red;
                }
                else
                {
                    textBox_Rmax.BackColor = Color.White;
                }

                textBox_Rmax.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Resistance,
                    settings_nominal_resistance_max, cur_Rmax);
            }
            catch
            {
                Debug.WriteLine("### Settings ### check_user_input_Rmax() exception!");
            }
        }


        /// <summary>
        /// The min/max and Pmax/Rmax boxes use the same Leave and Enter handlers as above, so
        /// either way of confirming runs the check.
        /// </summary>
        private void textBox_Umin_Leave(object sender, EventArgs e)
        {
            check_user_input_Umin();
        }

        private void textBox_Umin_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                check_user_input_Umin();
            }
        }

        private void textBox_Umax_Leave(object sender, EventArgs e)
        {
            check_user_input_Umax();
        }

        private void textBox_Umax_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                check_user_input_Umax();
            }
        }

        private void textBox_Imin_Leave(object sender, EventArgs e)
        {
            check_user_input_Imin();
        }

        private void textBox_Imin_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                check_user_input_Imin();
            }
        }

        private void textBox_Imax_Leave(object sender, EventArgs e)
        {
            check_user_input_Imax();
        }

        private void textBox_Imax_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                check_user_input_Imax();
            }
        }

        private void textBox_Pmax_Leave(object sender, EventArgs e)
        {
            check_user_input_Pmax();
        }

        private void textBox_Pmax_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                check_user_input_Pmax();
            }
        }

        private void textBox_Rmax_Leave(object sender, EventArgs e)
        {
            check_user_input_Rmax();
        }

        private void textBox_Rmax_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                check_user_input_Rmax();
            }
        }

        // 20190424 changed callback number limitation to 65535!!!
        private void timeout_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Runs before focus leaves a timeout box. Values from 5 to 65535 pass, out-of-range
            // integers are clamped to the nearest bound, and anything else cancels validation.
            try
            {
                // Used only when the sender is a TextBox. Any other sender falls through to the
                // cancel below.
                TextBox tb = sender as TextBox;
                if (tb != null)
                {
                    // Confirm that the text is an int.
                    int value;
                    // int.TryParse rejects empty text, letters and numbers beyond the int range,
                    // so "abc" or "99999999999" keeps focus in the box instead of being clamped.
                    if (int.TryParse(tb.Text, out value))
                    {
                        // Both bounds are inclusive: 5 and 65535 are accepted as typed.
                        if ((value >= 5) && (value <= 65535)) //20190424 changed upper limit from 255 to 65535
                            return; // fine
                        // Clamping rewrites the text and returns without cancelling, so 70000
                        // becomes "65535" and focus moves on.
                        if (value > 65535)
                        {
                            tb.Text = "65535";
                            return;
                        }
                        // Zero and negative numbers are clamped too, so "-3" or "0" becomes "5".
                        if (value < 5)
                        {
                            tb.Text = "5";
                            return;
                        }
                    }
                }
                // If we reach here, there's a problem with the text.
                // Cancel the event and select the text to be corrected by the user.
                e.Cancel = true;
            }
            catch
            {
                Debug.WriteLine("### Settings ### timeout_Validating() exception!");
            }
        }

        private void comboBox_Output_after_Pow_On_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The CAN ID boxes follow the same Enter and Leave pattern, each calling a check that
        /// stores the ID and then colours the box.
        /// </summary>
        private void textBox_can_base_id_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                check_user_input_can_base_id();
            }
        }

        /// <summary>
        /// Letters are let through as well as digits, so the box can take non-decimal text. Control
        /// characters pass so that backspace and clipboard keys keep working.
        /// </summary>
        private void textBox_can_base_id_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsLetterOrDigit(e.KeyChar)
                                        && !Char.IsControl(e.KeyChar)) e.Handled = true;
        }

        private void textBox_can_base_id_Leave(object sender, EventArgs e)
        {
            check_user_input_can_base_id();
        }

        /// <summary>
        /// The ID is parsed by get_current_can_base_id and stored in mDeviceInfo before the range
        /// check, so an out-of-range ID is stored and only marked red.
        /// </summary>
        private void check_user_input_can_base_id()
        {
            try
            {
                UInt32 this_can_id = get_current_can_base_id();
                GlobalVar.mDeviceInfo.setAnyBusCanBaseId(device_index, this_can_id);

                UInt32 can_id_max = 0;
                // Combo index 0 selects the 11-bit format, whose largest ID is 0x7FF (2047). Any
                // other index allows 29-bit IDs up to 0x1FFFFFFF. Example: 0x800 is red in 11-bit
                // mode and white in 29-bit mode.
                if (comboBox_can_id_format.SelectedIndex == 0) can_id_max = 0x7ff;
                else can_id_max = 0x1fffffff; // 11 bit or 29 bit

                // The ceiling is inclusive: 0x7FF itself is white in 11-bit mode.
                if (this_can_id > can_id_max)
                {
                    textBox_can_base_id.BackColor = Color.Red;
                }
                else
                {
                    textBox_can_base_id.BackColor = Color.White;
                }

            }
            catch
            {
                Debug.WriteLine("### Settings ### check_user_input_can_base_id() exception!");
            }
        }

        /// <summary>
        /// Same store-then-check flow for the broadcast ID, using the same format combo for its
        /// ceiling.
        /// </summary>
        private void textBox_can_broadcast_id_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                check_user_input_can_broadcast_id();
            }
        }

        /// <summary>
        /// This box, unlike the base ID box, takes only digits, the two decimal separators and
        /// control keys, so letters are dropped as they are typed.
        /// </summary>
        private void textBox_can_broadcast_id_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsControl(e.KeyChar) && !Char.IsDigit(e.KeyChar) && e.KeyChar != '.' && e.KeyChar != ',') e.Handled = true;
        }

        private void textBox_can_broadcast_id_Leave(object sender, EventArgs e)
        {
            check_user_input_can_broadcast_id();
        }

        /// <summary>
        /// The broadcast ID is stored through setAnyBusCanBroadcastId before it is compared with
        /// the 11-bit or 29-bit ceiling.
        /// </summary>
        private void check_user_input_can_broadcast_id()
        {
            try
            {
                UInt32 this_can_id = get_current_can_broadcast_id();
                GlobalVar.mDeviceInfo.setAnyBusCanBroadcastId(device_index, this_can_id);

                UInt32 can_id_max = 0;
                if (comboBox_can_id_format.SelectedIndex == 0) can_id_max = 0x7ff;
                else can_id_max = 0x1fffffff; // 11 bit or 29 bit

                if (this_can_id > can_id_max) textBox_can_broadcast_id.BackColor = Color.Red;
                else textBox_can_broadcast_id.BackColor = Color.White;

            }
            catch
            {
                Debug.WriteLine("### Settings ### check_user_input_can_broadcast_id() exception!");
            }
        }

        /// <summary>
        /// Enter and Leave both store and check the cyclic-read ID.
        /// </summary>
        private void textBox_can_cyclic_read_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                check_user_input_can_cyclic_read();
            }
        }

        /// <summary>
        /// The key filter matches the broadcast box: digits, '.', ',' and control keys.
        /// </summary>
        private void textBox_can_cyclic_read_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsControl(e.KeyChar) && !Char.IsDigit(e.KeyChar) && e.KeyChar != '.' && e.KeyChar != ',') e.Handled = true;
        }

        private void textBox_can_cyclic_read_Leave(object sender, EventArgs e)
        {
            check_user_input_can_cyclic_read();
        }

        /// <summary>
        /// The cyclic-read ID is stored first, then coloured against 0x7FF or 0x1FFFFFFF as chosen
        /// by the format combo.
        /// </summary>
        private void check_user_input_can_cyclic_read()
        {
            try
            {
                UInt32 this_can_id = get_current_can_cyclic_read_base_id();
                GlobalVar.mDeviceInfo.setAnyBusCanCyclicRead(device_index, this_can_id);

                UInt32 can_id_max = 0;
                if (comboBox_can_id_format.SelectedIndex == 0) can_id_max = 0x7ff;
                else can_id_max = 0x1fffffff; // 11 bit or 29 bit

                if (this_can_id > can_id_max) textBox_can_cyclic_read.BackColor = Color.Red;
                else textBox_can_cyclic_read.BackColor = Color.White;

            }
            catch
            {
                Debug.WriteLine("### Settings ### check_user_input_can_cyclic_read() exception!");
            }
        }

        /// <summary>
        /// Enter and Leave both store and check the cyclic-send ID.
        /// </summary>
        private void textBox_can_cyclic_send_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                check_user_input_can_cyclic_send();
            }
        }

        /// <summary>
        /// Same key filter as the other numeric CAN ID boxes.
        /// </summary>
        private void textBox_can_cyclic_send_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsControl(e.KeyChar) && !Char.IsDigit(e.KeyChar) && e.KeyChar != '.' && e.KeyChar != ',') e.Handled = true;
        }

        private void textBox_can_cyclic_send_Leave(object sender, EventArgs e)
        {
            check_user_input_can_cyclic_send();
        }

        /// <summary>
        /// Stored through setAnyBusCanCyclicSend and then range-checked like the other IDs, so
        /// changing the format combo affects the colour only on the next check.
        /// </summary>
        private void check_user_input_can_cyclic_send()
        {
            try
            {
                UInt32 this_can_id = get_current_can_cyclic_send_base_id();
                GlobalVar.mDeviceInfo.setAnyBusCanCyclicSend(device_index, this_can_id);

                UInt32 can_id_max = 0;
                if (comboBox_can_id_format.SelectedIndex == 0) can_id_max = 0x7ff;
                else can_id_max = 0x1fffffff; // 11 bit or 29 bit

                if (this_can_id > can_id_max) textBox_can_cyclic_send.BackColor = Color.Red;
                else textBox_can_cyclic_send.BackColor = Color.White;

            }
            catch
            {
                Debug.WriteLine("### Settings ### check_user_input_can_cyclic_send() exception!");
            }
        }

        /// <summary>
        /// The cyclic timing boxes below share one pattern: parse to UInt16, store, then colour by
        /// range.
        /// </summary>
        private void textBox_can_cyclic_read_time_status_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                check_user_input_can_cyclic_read_time_status();
            }
        }

        /// <summary>
        /// Only digits and control keys are accepted, so no sign or separator can be typed here.
        /// </summary>
        private void textBox_can_cyclic_read_time_status_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsDigit(e.KeyChar) && !Char.IsControl(e.KeyChar)) e.Handled = true;
        }

        private void textBox_can_cyclic_read_time_status_Leave(object sender, EventArgs e)
        {
            check_user_input_can_cyclic_read_time_status();
        }

        /// <summary>
        /// Convert.ToUInt16 throws on empty text or values above 65535. The catch then only logs,
        /// so nothing is stored and the colour stays as it was.
        /// </summary>
        private void check_user_input_can_cyclic_read_time_status()
        {
            try
            {
                UInt16 this_value = Convert.ToUInt16(textBox_can_cyclic_read_time_status.Text);
                GlobalVar.mDeviceInfo.setAnyBusCanCyclicReadTimeStatus(device_index, this_value);

                // Zero is always shown as valid. Any other value must lie between 20 and 5000
                // inclusive, so 19 and 5001 are red while 0, 20 and 5000 are white.
                if (this_value != 0)
                {
                    if (this_value > 5000 || this_value < 20) textBox_can_cyclic_read_time_status.BackColor = Color.Red;
                    else textBox_can_cyclic_read_time_status.BackColor = Color.White;
                }
                else textBox_can_cyclic_read_time_status.BackColor = Color.White;
            }
            catch
            {
                Debug.WriteLine("### Settings ### check_user_input_can_cyclic_read_time_status() exception!");
            }
        }

        /// <summary>
        /// Enter and Leave run the same check for the time-set box.
        /// </summary>
        private void textBox_can_cyclic_read_time_set_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                check_user_input_can_cyclic_read_time_set();
            }
        }

        private void textBox_can_cyclic_read_time_set_Leave(object sender, EventArgs e)
        {
            check_user_input_can_cyclic_read_time_set();
        }

        /// <summary>
        /// Same parse, store and 0-or-20..5000 rule as the status time. This box has no KeyPress
        /// filter in this file, so non-digit text reaches Convert and ends in the catch.
        /// </summary>
        private void check_user_input_can_cyclic_read_time_set()
        {
            try
            {
                UInt16 this_value = Convert.ToUInt16(textBox_can_cyclic_read_time_set.Text);
                GlobalVar.mDeviceInfo.setAnyBusCanCyclicReadTimeSet(device_index, this_value);

                if (this_value != 0)
                {
                    if (this_value > 5000 || this_value < 20) textBox_can_cyclic_read_time_set.BackColor = Color.Red;
                    else textBox_can_cyclic_read_time_set.BackColor = Color.White;
                }
                else textBox_can_cyclic_read_time_set.BackColor = Color.White;
            }
            catch
            {
                Debug.WriteLine("### Settings ### check_user_input_can_cyclic_read_time_set() exception!");
            }
        }

        /// <summary>
        /// Enter and Leave run the same check for the first limit time.
        /// </summary>
        private void textBox_can_cyclic_read_time_limit1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                check_user_input_can_cyclic_read_time_limit1();
            }
        }

        private void textBox_can_cyclic_read_time_limit1_Leave(object sender, EventArgs e)
        {
            check_user_input_can_cyclic_read_time_limit1();
        }

        /// <summary>
        /// Stored through setAnyBusCanCyclicReadTimeLimit1 before the check. Example: "15" is
        /// stored and then shown red, and "0" is stored and shown white.
        /// </summary>
        private void check_user_input_can_cyclic_read_time_limit1()
        {
            try
            {
                UInt16 this_value = Convert.ToUInt16(textBox_can_cyclic_read_time_limit1.Text);
                GlobalVar.mDeviceInfo.setAnyBusCanCyclicReadTimeLimit1(device_index, this_value);

                if (this_value != 0)
                {
                    if (this_value > 5000 || this_value < 20) textBox_can_cyclic_read_time_limit1.BackColor = Color.Red;
                    else textBox_can_cyclic_read_time_limit1.BackColor = Color.White;
                }
                else textBox_can_cyclic_read_time_limit1.BackColor = Color.White;
            }
            catch
            {
                Debug.WriteLine("### Settings ### check_user_input_can_cyclic_read_time_limit1() exception!");
            }
        }

        /// <summary>
        /// Enter and Leave run the same check for the second limit time.
        /// </summary>
        private void textBox_can_cyclic_read_time_limit2_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                check_user_input_can_cyclic_read_time_limit2();
            }
        }

        private void textBox_can_cyclic_read_time_limit2_Leave(object sender, EventArgs e)
        {
            check_user_input_can_cyclic_read_time_limit2();
        }

        /// <summary>
        /// Identical rule to limit 1 but stored through setAnyBusCanCyclicReadTimeLimit2. Text over
        /// 65535 never reaches the store because Convert throws first.
        /// </summary>
        private void check_user_input_can_cyclic_read_time_limit2()
        {
            try
            {
                UInt16 this_value = Convert.ToUInt16(textBox_can_cyclic_read_time_limit2.Text);
                GlobalVar.mDeviceInfo.setAnyBusCanCyclicReadTimeLimit2(device_index, this_value);

                if (this_value != 0)
                {
                    if (this_value > 5000 || this_value < 20) textBox_can_cyclic_read_time_limit2.BackColor = Color.Red;
                    else textBox_can_cyclic_read_time_limit2.BackColor = Color.White;
                }
                else textBox_can_cyclic_read_time_limit2.BackColor = Color.White;
            }
            catch
            {
                Debug.WriteLine("### Settings ### check_user_input_can_cyclic_read_time_limit2() exception!");
            }
        }
    }
}
