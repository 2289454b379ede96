/*
 * Validates and formats the sink limit fields and CAN settings that the user types into this
 * Settings form. Each limit box has a Return-key handler and a Leave handler that both call one
 * check_user_input_* routine. That routine hands one or two field numbers to
 * textbox_set_device_value, reads the stored values back from GlobalVar.mDeviceInfo for
 * device_index, compares them with nominal limits or companion values, turns the box red or white,
 * and rewrites its text from the stored value. The CAN ID buttons flip per-box flags and convert
 * the text between decimal and 0x-prefixed hex, and the combo box sets how many characters those
 * ID boxes accept.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using ZylSerialPort;

namespace Battery_Simulator
{
    public partial class Settings : Form
    {
        /// <summary>
        /// Return in the CAN cyclic read time box commits the entry at once instead of waiting for
        /// focus to leave; other keys pass through untouched.
        /// </summary>
        private void textBox_can_cyclic_read_time_actual_KeyDown(object sender, KeyEventArgs e)
        {
            //User confirmed by pressing Return key
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;                           //So that key press sound has gone
                // SuppressKeyPress also stops the KeyPress event, so the Return character never
                // reaches the single-line box.
                e.SuppressKeyPress = true;
                check_user_input_can_cyclic_read_time_actual();
            }
        }

        /// <summary>
        /// Leaving the box runs the same check, so an entry is validated whether the user confirms
        /// with Return or just tabs away; pressing Return and then tabbing away runs it twice.
        /// </summary>
        private void textBox_can_cyclic_read_time_actual_Leave(object sender, EventArgs e)
        {
            check_user_input_can_cyclic_read_time_actual();
        }

        /// <summary>
        /// Parses the box as an unsigned 16-bit number, passes it to the device info for the
        /// current device_index, then colours the box: 0 and 20..5000 show white, any other value
        /// up to 65535 shows red.
        /// </summary>
        private void check_user_input_can_cyclic_read_time_actual()
        {
            try
            {
                UInt16 new_can_cyclic_read_time = Convert.ToUInt16(textBox_can_cyclic_read_time_actual.Text);
                // The value is stored before the range check, so a time such as 10 or 6000 is
                // still kept and only flagged red.
                GlobalVar.mDeviceInfo.setAnyBusCanCyclicReadTimeActual(device_index, new_can_cyclic_read_time);

                    // Zero takes its own branch and always shows white, even though it lies
                    // outside the 20 to 5000 window.
                    if (new_can_cyclic_read_time != 0)
                    {
                        // Example: 19 is red, 20 and 5000 are white, 5001 is red.
                        if ((new_can_cyclic_read_time > 5000) || (new_can_cyclic_read_time < 20))
                            textBox_can_cyclic_read_time_actual.BackColor = Color.Red;
                        else
                            textBox_can_cyclic_read_time_actual.BackColor = Color.White;
                    }
                    else
                        textBox_can_cyclic_read_time_actual.BackColor = Color.White;
            }
            catch
            {
                // Text with non-digits, a minus sign or a value above 65535 makes Convert.ToUInt16
                // throw, so nothing is stored and the box keeps its previous colour.
                Debug.WriteLine("### Settings ### check_user_input_can_cyclic_read_time_actual() exception!");
            }
        }

        /// <summary>
        /// Sets how many characters the user may type into the four CAN ID boxes to match the
        /// chosen frame format.
        /// </summary>
        private void comboBox_can_id_format_SelectedIndexChanged(object sender, EventArgs e)
        {
            int max_ids_length = 0;

            // Index 0 selects an 11-bit base ID; any other index selects a 29-bit extended ID,
            // which needs the longer limit.
            if (comboBox_can_id_format.SelectedIndex == 0)
                max_ids_length = 4;             //7FF    (length = 3 or 4)
            else
                max_ids_length = 9;             //0x7FF  (length = 5 or 9)

            // One limit is shared by all four boxes whether each shows hex or decimal; MaxLength
            // only limits typed input, so text written by code, such as by the Hex/Dec buttons, is
            // not cut to it.
            textBox_can_base_id.MaxLength = max_ids_length;
            textBox_can_broadcast_id.MaxLength = max_ids_length;
            textBox_can_cyclic_send.MaxLength = max_ids_length;
            textBox_can_cyclic_read.MaxLength = max_ids_length;
        }

        /// <summary>
        /// Hands field 14 to textbox_set_device_value, then reads the stored OCP sink value back
        /// and tests it against 110 % of the nominal current.
        /// </summary>
        private void check_user_input_OCP_sink()
        {
            try
            {
                textbox_set_device_value(14);

                // Example: a nominal 50 A gives 55 A; 55 stays white, 55.1 turns red.
                float nominal_I_110 = settings_nominal_current * 110.0f / 100.0f;
                float current_OCP_sink = GlobalVar.mDeviceInfo.getOCP_sink(device_index);

                // Only an upper bound is tested; no lower limit applies to this field here.
                if (current_OCP_sink > nominal_I_110)
                {
                    Debug.WriteLine("### Settings ### User enter wrong OCP_sink value! cur_OCP_sink = {0},  nomimal_C_110 = {1}", current_OCP_sink, nominal_I_110);
                    
                    textBox_OCP_sink.BackColor = Color.Red;
                }
                else
                {
                    textBox_OCP_sink.BackColor = Color.White;
                }

                // The box is rewritten from the stored value, not from the typed text, so it shows
                // what the device info holds, formatted with the nominal current passed as
                // reference.
                textBox_OCP_sink.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current, settings_nominal_current, current_OCP_sink);
            }
            catch
            {
                // If anything throws, the box keeps its colour and text as they were.
                Debug.WriteLine("### Settings ### check_user_input_OCP_sink() exception!");
            }
        }

        /// <summary>
        /// Same Return-to-commit pattern as the other limit boxes.
        /// </summary>
        private void textBox_OCP_sink_KeyDown(object sender, KeyEventArgs e)
        {
            //User confirmed by pressing Return key
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;                           //So that key press sound has gone
                e.SuppressKeyPress = true;
                check_user_input_OCP_sink();
            }
        }

        /// <summary>
        /// Tabbing out of the OCP sink box runs the same check as Return.
        /// </summary>
        private void textBox_OCP_sink_Leave(object sender, EventArgs e)
        {
            check_user_input_OCP_sink();
        }

        /// <summary>
        /// Power counterpart of the OCP sink check: field 15, with the ceiling at 110 % of the
        /// nominal power.
        /// </summary>
        private void check_user_input_OPP_sink()
        {
            try
            {
                textbox_set_device_value(15);

                // Example: a nominal 2000 W gives 2200 W, so 2300 is flagged red.
                float nominal_P_110 = settings_nominal_power * 110.0f / 100.0f;
                float current_OPP_sink = GlobalVar.mDeviceInfo.getOPP_sink(device_index);

                if (current_OPP_sink > nominal_P_110)
                {
                    Debug.WriteLine("### Settings ### User enter wrong OPP_sink value! cur_OPP_sink = {0},  nomimal_P_110 = {1}", current_OPP_sink, nominal_P_110);

                    textBox_OPP_sink.BackColor = Color.Red;
                }
                else
                {
                    textBox_OPP_sink.BackColor = Color.White;
                }

                // Formatted as power, with the nominal power as the reference value.
                textBox_OPP_sink.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Power, settings_nominal_power, current_OPP_sink);
            }
            catch
            {
                Debug.WriteLine("### Settings ### check_user_input_OPP_sink() exception!");
            }
        }

        private void textBox_OPP_sink_KeyDown(object sender, KeyEventArgs e)
        {
            //User confirmed by pressing Return key
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;                           //So that key press sound has gone
                e.SuppressKeyPress = true;
                check_user_input_OPP_sink();
            }
        }

        private void textBox_OPP_sink_Leave(object sender, EventArgs e)
        {
            check_user_input_OPP_sink();
        }

        /// <summary>
        /// Fields 16 and 17 are both handed over before comparing because UCD and OCD are judged
        /// against each other; the check uses whatever sits in both boxes at that moment.
        /// </summary>
        private void check_user_input_UCD_sink()
        {
            try
            {
                textbox_set_device_value(16);           //UCD
                textbox_set_device_value(17);           //OCD

                float current_UCD_sink = GlobalVar.mDeviceInfo.getUCD_sink(device_index);
                float current_OCD_sink = GlobalVar.mDeviceInfo.getOCD_sink(device_index);

                // Red when UCD exceeds OCD, e.g. UCD 8 with OCD 5; equal values such as 5 and 5
                // are accepted. Only the UCD box changes colour here, and the OCD box keeps its
                // colour until its own check runs.
                if (current_UCD_sink > current_OCD_sink || current_OCD_sink < current_UCD_sink)
                {
                    Debug.WriteLine("### Settings ### User enter wrong UCD_sink value! cur_UCD_sink = {0}, cur_OCD_sink = {1}", current_UCD_sink, current_OCD_sink);
                    
                    textBox_UCD_sink.BackColor = Color.Red;
                }
                else
                {
                    textBox_UCD_sink.BackColor = Color.White;
                }

                textBox_UCD_sink.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current, settings_nominal_current, current_UCD_sink);
            }
            catch
            {
                Debug.WriteLine("### Settings ### check_user_input_UCD_sink() exception!");
            }
        }

        /// <summary>
        /// Same paired update as the UCD check, with an added ceiling on OCD of 102 % of the
        /// nominal current.
        /// </summary>
        private void check_user_input_OCD_sink()
        {
            try
            {
                // Example: a nominal 50 A gives 51 A, so OCD 52 is red even when UCD lies below
                // it.
                float nominal_C_102 = settings_nominal_current * 102.0f / 100.0f;

                textbox_set_device_value(16);
                textbox_set_device_value(17);

                float current_UCD_sink = GlobalVar.mDeviceInfo.getUCD_sink(device_index);
                float current_OCD_sink = GlobalVar.mDeviceInfo.getOCD_sink(device_index);

                if (current_UCD_sink > current_OCD_sink || current_OCD_sink < current_UCD_sink || current_OCD_sink > nominal_C_102)
                {
                    Debug.WriteLine("### Settings ### User enter wrong OCD_sink value! cur_UCD_sink = {0}, cur_OCD_sink = {1}, nomimal_C_102 = {2}", current_UCD_sink, current_OCD_sink, nominal_C_102);
                    
                    textBox_OCD_sink.BackColor = Color.Red;
                }
                else
                {
                    textBox_OCD_sink.BackColor = Color.White;
                }

                // Only the OCD box is rewritten here; the UCD box text stays as typed until its
                // own check runs.
                textBox_OCD_sink.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current, settings_nominal_current, current_OCD_sink);
            }
            catch
            {
                Debug.WriteLine("### Settings ### check_user_input_OCD_sink() exception!");
            }
        }

        /// <summary>
        /// Single-field check: field 18 must not exceed 102 % of the nominal power, and it has no
        /// paired lower value.
        /// </summary>
        private void check_user_input_OPD_sink()
        {
            try
            {
                // Example: a nominal 1000 W gives 1020 W, so 1020 stays white and 1021 turns red.
                float nominal_P_102 = settings_nominal_power * 102.0f / 100.0f;
    
                textbox_set_device_value(18);

                float current_OPD_sink = GlobalVar.mDeviceInfo.getOPD_sink(device_index);
        
                if (current_OPD_sink > nominal_P_102)
                {
                    Debug.WriteLine("### Settings ### User enter wrong OPD_sink value! cur_OPD_sink = {0}, nomimal_P_102 = {1}", current_OPD_sink, nominal_P_102);

                    textBox_OPD_sink.BackColor = Color.Red;
                }
                else
                {
                    textBox_OPD_sink.BackColor = Color.White;
                }

                textBox_OPD_sink.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Power, settings_nominal_power, current_OPD_sink);
            }
            catch
            {
                Debug.WriteLine("### Settings ### check_user_input_OPD_sink() exception!");
            }
        }

        /// <summary>
        /// Return commits the UCD entry and runs its paired check.
        /// </summary>
        private void textBox_UCD_sink_KeyDown(object sender, KeyEventArgs e)
        {
            //User confirmed by pressing Return key
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;                           //So that key press sound has gone
                e.SuppressKeyPress = true;
                check_user_input_UCD_sink();
            }
        }

        private void textBox_UCD_sink_Leave(object sender, EventArgs e)
        {
            check_user_input_UCD_sink();
        }

        /// <summary>
        /// Return in the OCD box runs the OCD check, which also applies the 102 % ceiling.
        /// </summary>
        private void textBox_OCD_sink_KeyDown(object sender, KeyEventArgs e)
        {
            //User confirmed by pressing Return key
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;                           //So that key press sound has gone
                e.SuppressKeyPress = true;
                check_user_input_OCD_sink();
            }
        }

        private void textBox_OCD_sink_Leave(object sender, EventArgs e)
        {
            check_user_input_OCD_sink();
        }

        /// <summary>
        /// Return commits the OPD entry like the other limit boxes.
        /// </summary>
        private void textBox_OPD_sink_KeyDown(object sender, KeyEventArgs e)
        {
            //User confirmed by pressing Return key
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;                           //So that key press sound has gone
                e.SuppressKeyPress = true;
                check_user_input_OPD_sink();
            }
        }

        private void textBox_OPD_sink_Leave(object sender, EventArgs e)
        {
            check_user_input_OPD_sink();
        }

        /// <summary>
        /// Fields 19 and 20 are both handed over, since Imin is checked against Imax and against
        /// the preset sink current read from the device info.
        /// </summary>
        private void check_user_input_Imin_sink()
        {
            try
            {
                textbox_set_device_value(19);        //Imin_sink
                textbox_set_device_value(20);        //Imax_sink

                float current_Imin_sink = GlobalVar.mDeviceInfo.getImin_sink(device_index);
                float current_Imax_sink = GlobalVar.mDeviceInfo.getImax_sink(device_index);
                float current_preset_C_sink = GlobalVar.mDeviceInfo.getPresetCurrent_sink(device_index);

                // Example: Imin 10, Imax 20 and preset 5 is red because Imin exceeds the preset;
                // Imin 4 with the same other values is white.
                if (current_Imin_sink > current_Imax_sink || current_Imin_sink > current_preset_C_sink)
                {
                    Debug.WriteLine("### Settings ### User enter wrong Imin_sink value! cur_Imin_sink = {0}, cur_Imax_sink = {1}, cur_preset_C_sink = {2}", current_Imin_sink, current_Imax_sink, current_preset_C_sink);

                    textBox_Imin_sink.BackColor = Color.Red;
                }
                else
                {
                    textBox_Imin_sink.BackColor = Color.White;
                }

                textBox_Imin_sink.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current, settings_nominal_current, current_Imin_sink);
            }
            catch
            {
                Debug.WriteLine("### Settings ### check_user_input_Imin_sink() exception!");
            }
        }

        /// <summary>
        /// Imax must be at least the preset sink current and Imin, and at most 102 % of the nominal
        /// current.
        /// </summary>
        private void check_user_input_Imax_sink()
        {
            try
            {
                float nominal_C_102 = settings_nominal_current * 102.0f / 100.0f;

                textbox_set_device_value(19);        //Imin_sink
                textbox_set_device_value(20);        //Imax_sink

                float current_Imin_sink = GlobalVar.mDeviceInfo.getImin_sink(device_index);
                float current_Imax_sink = GlobalVar.mDeviceInfo.getImax_sink(device_index);
                float current_preset_C_sink = GlobalVar.mDeviceInfo.getPresetCurrent_sink(device_index);

                // Example: a nominal 40 A gives a ceiling of 40.8 A; Imax 30 with preset 35 is
                // red, while Imax 30 with preset 25 and Imin 10 is white.
                if (current_Imax_sink < current_preset_C_sink || current_Imax_sink < current_Imin_sink || current_Imax_sink > nominal_C_102)
                {
                    Debug.WriteLine("### Settings ### User enter wrong Imax_sink value! cur_Imin_sink = {0}, cur_Imax_sink = {1}, cur_preset_C_sink = {2}, nomimal_C_102 = {3}", current_Imin_sink, current_Imax_sink, current_preset_C_sink, nominal_C_102);

                    textBox_Imax_sink.BackColor = Color.Red;
                }
                else
                {
                    textBox_Imax_sink.BackColor = Color.White;
                }

                textBox_Imax_sink.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current, settings_nominal_current, current_Imax_sink);
            }
            catch
            {
                Debug.WriteLine("### Settings ### check_user_input_Imax_sink() exception!");
            }
        }

        /// <summary>
        /// Pmax (field 21) must be at least the preset sink power and at most 102 % of the nominal
        /// power; there is no minimum power field to compare against.
        /// </summary>
        private void check_user_input_Pmax_sink()
        {
            try
            {
                float nominal_P_102 = settings_nominal_power * 102.0f / 100.0f;

                textbox_set_device_value(21);        //Pmax_sink

                float current_Pmax_sink = GlobalVar.mDeviceInfo.getPmax_sink(device_index);
                float current_preset_P_sink = GlobalVar.mDeviceInfo.getPresetPower_sink(device_index);

                if (current_Pmax_sink < current_preset_P_sink || current_Pmax_sink > nominal_P_102)
                {
                    Debug.WriteLine("### Settings ### User enter wrong Pmax_sink value! cur_Pmax_sink = {0}, cur_preset_P_sink = {1}, nomimal_P_102 = {2}", current_Pmax_sink, current_preset_P_sink, nominal_P_102);

                    textBox_Pmax_sink.BackColor = Color.Red;
                }
                else
                {
                    textBox_Pmax_sink.BackColor = Color.White;
                }

                textBox_Pmax_sink.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Power, settings_nominal_power, current_Pmax_sink);
            }
            catch
            {
                Debug.WriteLine("### Settings ### check_user_input_Pmax_sink() exception!");
            }
        }

        /// <summary>
        /// Resistance counterpart of the Pmax check: field 22, measured against
        /// settings_nominal_resistance_max instead of a nominal current or power.
        /// </summary>
        private void check_user_input_Rmax_sink()
        {
            try
            {
                // Example: a maximum nominal resistance of 10 gives a ceiling of 10.2, so an Rmax
                // of 10.5 is red.
                float nominal_R_102 = settings_nominal_resistance_max * 102.0f / 100.0f;

                textbox_set_device_value(22);        //Rmax_sink
                
                float current_Rmax_sink = GlobalVar.mDeviceInfo.getRmax_sink(device_index);
                float current_preset_R_sink = GlobalVar.mDeviceInfo.getPresetResistance_sink(device_index);

                if (current_Rmax_sink < current_preset_R_sink || current_Rmax_sink > nominal_R_102)
                {
                    Debug.WriteLine("### Settings ### User enter wrong Rmax_sink value! cur_Rmax_sink = {0}, cur_preset_R_sink = {1}, nomimal_R_102 = {2}", current_Rmax_sink, current_preset_R_sink, nominal_R_102);

                    textBox_Rmax_sink.BackColor = Color.Red;
                }
                else
                {
                    textBox_Rmax_sink.BackColor = Color.White;
                }

                // Formatted as resistance, with the maximum nominal resistance passed as the
                // reference value.
                textBox_Rmax_sink.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Resistance, settings_nominal_resistance_max, current_Rmax_sink);
            }
            catch
            {
                Debug.WriteLine("### Settings ### check_user_input_Rmax_sink() exception!");
            }
        }

        /// <summary>
        /// Return in the Imin box checks Imin against both Imax and the preset current.
        /// </summary>
        private void textBox_Imin_sink_KeyDown(object sender, KeyEventArgs e)
        {
            //User confirmed by pressing Return key
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;                           //So that key press sound has gone
                e.SuppressKeyPress = true;
                check_user_input_Imin_sink();
            }
        }

        private void textBox_Imin_sink_Leave(object sender, EventArgs e)
        {
            check_user_input_Imin_sink();
        }

        /// <summary>
        /// Return in the Imax box runs the three-way Imax check.
        /// </summary>
        private void textBox_Imax_sink_KeyDown(object sender, KeyEventArgs e)
        {
            //User confirmed by pressing Return key
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;                           //So that key press sound has gone
                e.SuppressKeyPress = true;
                check_user_input_Imax_sink();
            }
        }

        private void textBox_Imax_sink_Leave(object sender, EventArgs e)
        {
            check_user_input_Imax_sink();
        }

        /// <summary>
        /// Return commits the Pmax entry.
        /// </summary>
        private void textBox_Pmax_sink_KeyDown(object sender, KeyEventArgs e)
        {
            //User confirmed by pressing Return key
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;                           //So that key press sound has gone
                e.SuppressKeyPress = true;
                check_user_input_Pmax_sink();
            }
        }

        private void textBox_Pmax_sink_Leave(object sender, EventArgs e)
        {
            check_user_input_Pmax_sink();
        }

        /// <summary>
        /// Return commits the Rmax entry.
        /// </summary>
        private void textBox_Rmax_sink_KeyDown(object sender, KeyEventArgs e)
        {
            //User confirmed by pressing Return key
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;                           //So that key press sound has gone
                e.SuppressKeyPress = true;
                check_user_input_Rmax_sink();
            }
        }

        /// <summary>
        /// Tabbing away from the Rmax box runs the same check as Return.
        /// </summary>
        private void textBox_Rmax_sink_Leave(object sender, EventArgs e)
        {
            check_user_input_Rmax_sink();
        }

        /// <summary>
        /// Each click flips can_format_base_id and converts the box text; true means the box now
        /// holds hex, and the button caption names the format the next click switches to.
        /// </summary>
        private void btn_format_can_base_id_Click(object sender, EventArgs e)
        {
            // Equivalent to negating the flag.
            if (can_format_base_id)
                can_format_base_id = false;
            else
                can_format_base_id = true;

            // format as hex
            if (can_format_base_id)
            {
                // Example: "2047" becomes "0x7FF".
                textBox_can_base_id.Text = convert_from_decimal_to_hex_string(textBox_can_base_id.Text);
                btn_format_can_base_id.Text = "Dec";
            }
            else    // format as decimal
            {
                // If conversion fails, the helper returns an empty string, so the box is cleared
                // while the flag and caption still switch.
                textBox_can_base_id.Text = convert_from_hex_to_decimal_string(textBox_can_base_id.Text);
                btn_format_can_base_id.Text = "Hex";
            }
        }

        /// <summary>
        /// Same toggle as the base ID button, applied to the broadcast ID box with its own flag.
        /// </summary>
        private void btn_format_can_broadcast_id_Click(object sender, EventArgs e)
        {
            if (can_format_broadcast_id)
                can_format_broadcast_id = false;
            else
                can_format_broadcast_id = true;

            // format as hex
            if (can_format_broadcast_id)
            {
                textBox_can_broadcast_id.Text = convert_from_decimal_to_hex_string(textBox_can_broadcast_id.Text);
                btn_format_can_broadcast_id.Text = "Dec";
            }
            else    // format as decimal
            {
                textBox_can_broadcast_id.Text = convert_from_hex_to_decimal_string(textBox_can_broadcast_id.Text);
                btn_format_can_broadcast_id.Text = "Hex";
            }
        }

        /// <summary>
        /// Same toggle for the cyclic read box, tracked by can_format_cyclic_read_base_id.
        /// </summary>
        private void btn_format_can_cyclic_read_Click(object sender, EventArgs e)
        {
            if (can_format_cyclic_read_base_id)
                can_format_cyclic_read_base_id = false;
            else
                can_format_cyclic_read_base_id = true;

            // format as hex
            if (can_format_cyclic_read_base_id)
            {
                textBox_can_cyclic_read.Text = convert_from_decimal_to_hex_string(textBox_can_cyclic_read.Text);
                btn_format_can_cyclic_read.Text = "Dec";
            }
            else    // format as decimal
            {
                textBox_can_cyclic_read.Text = convert_from_hex_to_decimal_string(textBox_can_cyclic_read.Text);
                btn_format_can_cyclic_read.Text = "Hex";
            }
        }

        /// <summary>
        /// Same toggle for the cyclic send box, tracked by can_format_cyclic_send_base_id.
        /// </summary>
        private void btn_format_can_cyclic_send_Click(object sender, EventArgs e)
        {
            if (can_format_cyclic_send_base_id)
                can_format_cyclic_send_base_id = false;
            else
                can_format_cyclic_send_base_id = true;

            // format as hex
            if (can_format_cyclic_send_base_id)
            {
                textBox_can_cyclic_send.Text = convert_from_decimal_to_hex_string(textBox_can_cyclic_send.Text);
                btn_format_can_cyclic_send.Text = "Dec";
            }
            else    // format as decimal
            {
                textBox_can_cyclic_send.Text = convert_from_hex_to_decimal_string(textBox_can_cyclic_send.Text);
                btn_format_can_cyclic_send.Text = "Hex";
            }
        }

        /// <summary>
        /// Removes every "0x" or "0X", parses the rest as base 16 into a 32-bit unsigned value and
        /// returns its decimal text; for example "0x7FF" gives "2047".
        /// </summary>
        private string convert_from_hex_to_decimal_string(string input_string)
        {
            string output_string = "";

            try
            {
                input_string = input_string.Replace("0x", "");
                input_string = input_string.Replace("0X", "");

                // Text that is not valid hex or exceeds 0xFFFFFFFF throws and ends in the catch.
                output_string = Convert.ToUInt32(input_string, 16).ToString();
                return output_string;
            }
            catch
            {
                Debug.WriteLine("### Settings ### convert_from_hex_to_decimal_string() exception!");
                // On failure the empty string is returned, so the caller replaces the box content
                // with nothing.
                return output_string;
            }
        }

        /// <summary>
        /// Parses base-10 text into a 32-bit unsigned value and returns uppercase hex with a "0x"
        /// prefix and no padding; for example "255" gives "0xFF" and "0" gives "0x0".
        /// </summary>
        private string convert_from_decimal_to_hex_string(string input_string)
        {
            string output_string = "";

            try
            {
                UInt32 input_num = Convert.ToUInt32(input_string, 10);
                output_string = @"0x" + input_num.ToString("X");
                return output_string;
            }
            catch
            {
                // Non-digits or values above 4294967295 land here, and the empty string is
                // returned.
                Debug.WriteLine("### Settings ### convert_from_decimal_to_hex_string() exception!");
                return output_string;
            }
        }

        /// <summary>
        /// Checking the box writes "0" into the connect timeout and locks it; clearing it writes
        /// "5" and unlocks it, so any timeout typed earlier is overwritten either way.
        /// </summary>
        private void checkBox_timeout_deactivate_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox_timeout_deactivate.Checked)
                TextBox_connect_tmeout.Text = "0";
            else
                TextBox_connect_tmeout.Text = "5";

            TextBox_connect_tmeout.Enabled = !checkBox_timeout_deactivate.Checked;
        }

        #region IDisposable Members
        /// <summary>
        /// When disposing is true, the designer's components container is released first; the Form
        /// base class then releases the form's own controls and resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Runs even when components is null, since the base class still owns the form's
            // resources.
            base.Dispose(disposing);
        }
        #endregion
    }
}
