/*
 * Provides static helpers on the shared GlobalVar partial class for talking to devices over Modbus
 * and for presenting their data. Command strings are turned into byte frames by
 * ArabicNumStrToHexValue and sent through mDeviceInfo.sendMOBUSCommand, and the status and alarm
 * checks read byte 4 of the reply. Register values are scaled to and from real units around the
 * full-scale count 52428, and results are formatted with a digit count chosen by
 * get_decimal_point. Other helpers read the colon-separated rows of ClassId and ClassInfo_Support,
 * write logs under USER_PUBLIC_DOC, extract zip archives, format times and clear the sequence
 * lists held in shared static fields.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;
using System.Security.Cryptography;
using System.Net.NetworkInformation;
using System.Management;

namespace Battery_Simulator
{
    internal partial class GlobalVar
    {
        /// <summary>
        /// Fills the first 35 entries of calib_data_type_uint16, so the array must hold at least 35
        /// elements. Index 0 is true, and from index 1 on the flags repeat in groups of five as
        /// false, false, true, true, true, with the last group cut to four (indices 31 to 34).
        /// </summary>
        public static void set_calib_data_type()
        {
            calib_data_type_uint16[0] = true;
            calib_data_type_uint16[1] = false;
            calib_data_type_uint16[2] = false;
            calib_data_type_uint16[3] = true;
            calib_data_type_uint16[4] = true;
            calib_data_type_uint16[5] = true;
            calib_data_type_uint16[6] = false;
            calib_data_type_uint16[7] = false;
            calib_data_type_uint16[8] = true;
            calib_data_type_uint16[9] = true;
            calib_data_type_uint16[10] = true;
            calib_data_type_uint16[11] = false;
            calib_data_type_uint16[12] = false;
            calib_data_type_uint16[13] = true;
            calib_data_type_uint16[14] = true;
            calib_data_type_uint16[15] = true;
            calib_data_type_uint16[16] = false;
            calib_data_type_uint16[17] = false;
            calib_data_type_uint16[18] = true;
            calib_data_type_uint16[19] = true;
            calib_data_type_uint16[20] = true;
            calib_data_type_uint16[21] = false;
            calib_data_type_uint16[22] = false;
            calib_data_type_uint16[23] = true;
            calib_data_type_uint16[24] = true;
            calib_data_type_uint16[25] = true;
            calib_data_type_uint16[26] = false;
            calib_data_type_uint16[27] = false;
            calib_data_type_uint16[28] = true;
            calib_data_type_uint16[29] = true;
            calib_data_type_uint16[30] = true;
            calib_data_type_uint16[31] = false;
            calib_data_type_uint16[32] = false;
            calib_data_type_uint16[33] = true;
            calib_data_type_uint16[34] = true;
        }

        /// <summary>
        /// Returns a 1-based position in list_device_icon_name, or 0 when no icon name matches, so
        /// callers can keep 0 for "no image".
        /// </summary>
        public static int get_image_index_by_class_id(int class_id)
        {
            int val = 0;
            string device_class_str = class_id.ToString();
            for (int i = 0; i < list_device_icon_name.Count; i++)
            {
                // This is a substring test on the decimal text. For class_id 5 and names
                // ["icon_15", "icon_5"], the first entry already contains "5", so the result is 1,
                // not 2.
                if (list_device_icon_name[i].Contains(device_class_str))
                {
                    val = i + 1;
                    break;
                }
            }
            return val;
        }

        /// <summary>
        /// Computes the standard Modbus RTU CRC-16 (start value 0xFFFF, reflected polynomial
        /// 0xA001) over the first len bytes and writes it into the buffer just after them. The
        /// array must therefore have room for len + 2 bytes. The return value is the frame length
        /// including the CRC.
        /// </summary>
        public static int modbus_crc16(byte[] data, int len)
        {
            int i, j;
            ushort crc = 0xFFFF;
            ushort polynomial = 0xA001;

            for (i = 0; i < len; i++)
            {
                // Each data byte is folded into the low byte of the CRC, and then eight shift
                // steps run. Each step applies the polynomial only when the bit shifted out is 1.
                crc ^= data[i];
                for (j = 0; j < 8; j++)
                {
                    if ((crc & 1) != 0)
                        crc = (ushort)((crc >> 1) ^ polynomial);
                    else
                        crc = (ushort)(crc >> 1);
                }
            }
            // Modbus sends the CRC low byte first, so the low byte goes to data[len] and the high
            // byte to data[len + 1].
            data[len] = (byte)crc;
            data[len + 1] = (byte)(crc >> 8);
            return len + 2;
        }

        /// <summary>
        /// Scales a register count to a real value, with 52428 standing for exactly the nominal
        /// value. For example, 26214 with a nominal of 80 gives 80 * 26214 / 52428 = 40.
        /// </summary>
        public static double PercentValueToRealValue(ushort aPercentValue, double aNominalDeviceValue)
        {
            return aNominalDeviceValue * ((double)aPercentValue / 52428);
        }

        /// <summary>
        /// Probes the current culture by parsing "3,24". Where the comma is a group separator, the
        /// text parses as 324 and the method returns false. Where the comma is the decimal
        /// separator, it parses as 3.24 and the method returns true.
        /// </summary>
        public static bool is_it_german_decimal()
        {
            try
            {
                if ((double)324 == Convert.ToDouble("3,24"))
                    return false;
                else
                    return true;
            }
            catch
            {
                Debug.WriteLine("### Global ### is_it_german_decimal() exception!");
                return true;
            }
        }

        /// <summary>
        /// Inverse of PercentValueToRealValue, rounding to the nearest count. A nominal of 0
        /// returns 0 instead of dividing by zero.
        /// </summary>
        public static ushort RealValueToPercentValue(double aRealValue, double aNominalDeviceValue)
        {
            // Check for zero division
            if (aNominalDeviceValue == 0)
            {
                Debug.WriteLine("### Global ### Nominal value = 0!!");
                return (ushort)0;
            }
            else
            {
                // The ceiling is 125 % of nominal, which maps to 52428 * 1.25 = 65535. For
                // example, with a nominal of 80 the ceiling is 100: a real value of 100 converts
                // to 65535, and anything above it returns 0xFFFF directly.
                double abs_nom = aNominalDeviceValue * 125 / 100;
                if (aRealValue > abs_nom)
                    return (ushort)0xFFFF;
                else
                {
                    // Adding 0.5 before the truncating cast rounds to the nearest count. For
                    // example, 40 with a nominal of 80 gives 26214 + 0.5, which truncates to
                    // 26214.
                    ushort conv_real = (ushort)(aRealValue * 52428 / aNominalDeviceValue + 0.5);
                    return conv_real;
                }
            }
        }

        /// <summary>
        /// Scales irradiance linearly so that EN_50530_E_MAX maps to 52428. Larger values are
        /// clamped to 52428 rather than exceeding full scale.
        /// </summary>
        public static ushort RealValueToUint16_FG_PV_E(double aRealValue)
        {
            double maximum_irradiance = EN_50530_E_MAX;
            if (aRealValue > maximum_irradiance)
                return 52428;
            else
            {
                ushort conv_real = (ushort)(aRealValue * 52428 / maximum_irradiance + 0.5);
                return conv_real;
            }
        }

        /// <summary>
        /// Maps temperature to counts on a 120-degree span offset by 40. For example, 80 °C gives
        /// (80 + 40) * 52428 / 120 = 52428. Values above 80 are clamped to 52428, and values below
        /// EN_50530_T_LOW return 0.
        /// </summary>
        public static ushort RealValueToUint16_FG_PV_T(double aRealValue)
        {
            //Temperature
            double maximum_temp = 80;//°C
            double minimum_temp = EN_50530_T_LOW;//°C
            if (aRealValue > maximum_temp)
                return 52428;
            else if (aRealValue < minimum_temp)
                return 0;
            else
            {
                // Worked example: 20 °C gives (60 * 52428 / 120) + 0.5 = 26214.5, which truncates
                // to 26214.
                ushort convert_real = (ushort)((((aRealValue + 40) * 52428) / 120) + 0.5);
                return convert_real;
            }
        }

        /// <summary>
        /// Reverse of the irradiance scaling for display. Counts at or above 52428 return
        /// EN_50530_E_MAX; below that, the count is multiplied by EN_50530_E_MAX and divided by
        /// EN_50530_RAMP_TIME_MAX.
        /// </summary>
        public static float Uint16ToFloat_FG_PV_E(ushort Value)
        {
            float irradiance = 0;
            if (Value >= 52428)
                return EN_50530_E_MAX;
            else
            {
                irradiance = EN_50530_E_MAX * Value / EN_50530_RAMP_TIME_MAX;
                return irradiance;
            }
        }

        /// <summary>
        /// Reverse of the temperature scaling. Counts at or above 52428 return 80. Otherwise the
        /// 120-degree span is scaled by the count over EN_50530_RAMP_TIME_MAX, and EN_50530_T_LOW
        /// is added as the offset.
        /// </summary>
        public static float Uint16ToFloat_FG_PV_T(ushort Value)
        {
            float MAX_T = 80;
            float Minimum_T = EN_50530_T_LOW;
            float temperature = 0;
            float abs_t = 120;
            if (Value >= 52428)
                return MAX_T;
            else
            {
                temperature = abs_t * Value / EN_50530_RAMP_TIME_MAX;
                temperature = temperature + Minimum_T;
                return temperature;
            }
        }

        /// <summary>
        /// Maps 0..100 onto 0..52428 with rounding, for example 50 to 26214. Values above 100 are
        /// clamped to 52428.
        /// </summary>
        public static ushort RealValueToPercentValue_100(double aRealValue)
        {
            double maximum_value = 100;
            if (aRealValue > maximum_value)
                return 52428;
            else
            {
                ushort conv_real = (ushort)(aRealValue * 52428 / maximum_value + 0.5);
                return conv_real;
            }
        }

        /// <summary>
        /// Turns a space-separated hex command such as "01 03 00 10" into the bytes {0x01, 0x03,
        /// 0x00, 0x10}. These frames are what the status and alarm helpers below pass to
        /// sendMOBUSCommand.
        /// </summary>
        public static byte[] ArabicNumStrToHexValue(string aModBus_String)
        {
            try
            {
                // The output array is sized by the token count, so any bytes after an early stop
                // stay 0.
                string[] sInput = aModBus_String.Split(' ');
                byte[] bOutput = new byte[sInput.Length];
                int value = 0;
                int i = 0;
                foreach (string s in sInput)
                {
                    // Parsing stops at the first empty token. "01  03" splits into "01", "", "03",
                    // which yields {0x01, 0x00, 0x00}.
                    if ("" == s)
                    {
                        break;
                    }
                    // Each token is parsed as a 16-bit hex number and then cut to its low byte, so
                    // "1FF" becomes 0xFF.
                    value = Convert.ToInt16(s, 16);
                    bOutput[i++] = (byte)value;
                }
                return bOutput;
            }
            catch
            {
                // On bad input, such as a non-hex token or a null string, the caller gets a single
                // zero byte rather than an exception.
                Debug.WriteLine("### Global ### ArabicNumStrToHexValue() exception!");
                byte[] bOutput = new byte[1];
                return bOutput;
            }
        }

        /// <summary>
        /// Runs the same parse as ArabicNumStrToHexValue but keeps only the outcome. It returns
        /// true when every token up to the first empty one is valid hex that fits Int16 parsing.
        /// </summary>
        public static bool ArabicNumStrToHexValue_User_File_check_cmd_correct(string aModBus_String)
        {
            try
            {
                string[] sInput = aModBus_String.Split(' ');
                byte[] bOutput = new byte[sInput.Length];
                int value = 0;
                int i = 0;
                foreach (string s in sInput)
                {
                    if ("" == s)
                    {
                        break;
                    }
                    value = Convert.ToInt16(s, 16);
                    bOutput[i++] = (byte)value;
                }
                return true;
            }
            catch
            {
                Debug.WriteLine("### Global ### ArabicNumStrToHexValue_User_File_check_cmd_correct() exception!");
                return false;
            }
        }

        /// <summary>
        /// Reads a packed hex string two characters at a time, so "0A1B" becomes {0x0A, 0x1B}. An
        /// odd-length string makes the final Substring call throw, because no catch is present
        /// here.
        /// </summary>
        public static byte[] HexStringToByteArray(string hexString)
        {
            byte[] bytes = new byte[hexString.Length / 2];
            for (int i = 0; i < hexString.Length; i += 2)
            {
                bytes[i / 2] = Convert.ToByte(hexString.Substring(i, 2), 16);
            }
            return bytes;
        }

        /// <summary>
        /// Finds the ClassInfo_Support row whose ClassId entry parses to device_class_number, and
        /// returns true when field support_index of its colon-separated text is exactly "1".
        /// ClassId entries that are not numeric are skipped. No match returns false.
        /// </summary>
        public static bool get_is_function_support(int support_index, int device_class_number)
        {
            try
            {
                bool val = false;
                string support_info_str;
                int input_class_id;
                support_info_str = "";
                input_class_id = 0;
                for (int i = 0; i < ClassId.Length; i++)
                {
                    if (Int32.TryParse(ClassId[i], out input_class_id))
                    {
                        if (input_class_id == device_class_number)
                        {
                            support_info_str = ClassInfo_Support[i];
                            string[] device_support_info_str = support_info_str.Split(':');
                            // An index past the last field throws inside the try block and ends up
                            // returning false.
                            if (device_support_info_str[support_index] == "1")
                                val = true;
                            break;
                        }
                    }
                }
                return val;
            }
            catch
            {
                Debug.WriteLine("### Global ### get_is_function_support() exception!");
                return false;
            }
        }

        /// <summary>
        /// Reads an integer minimum time from field support_index of the matching class row. The
        /// result is 0 when no row matches or the field is not a valid integer.
        /// </summary>
        public static int get_fg_minimum_time(int support_index, int device_class_number)
        {
            // The decimal mark in the field is first swapped to the one the current culture uses,
            // based on is_it_german_decimal. Because the value is then parsed as an integer, any
            // text that still contains a mark fails the parse and returns 0.
            bool is_it_german_format = is_it_german_decimal();
            string old_char, new_char;
            if (is_it_german_format)
            {
                old_char = ".";
                new_char = ",";
            }
            else
            {
                old_char = ",";
                new_char = ".";
            }
            string support_info_str = "";
            int minimum_time = 0;
            int input_class_id = 0;
            for (int i = 0; i < ClassId.Length; i++)
            {
                if (Int32.TryParse(ClassId[i], out input_class_id))
                {
                    if (input_class_id == device_class_number)
                    {
                        support_info_str = ClassInfo_Support[i];
                        string[] device_support_info_str = support_info_str.Split(':');
                        string output_string = "";
                        string raw_string = device_support_info_str[support_index];
                        output_string = raw_string.Replace(old_char, new_char);

                        // A bad field returns 0 at once. There is no try block here, so an
                        // out-of-range support_index throws to the caller.
                        if (!Int32.TryParse(output_string, out minimum_time))
                        {
                            Debug.WriteLine("### Global ### Minimum time error in deviceclass.ini!");
                            return 0;
                        }
                        break;
                    }
                }
            }
            return minimum_time;
        }

        /// <summary>
        /// Returns field support_index of the matching class row as raw text, or "" when no row
        /// matches or the index is out of range.
        /// </summary>
        public static string get_fg_ke_xy_version(int support_index, int device_class_number)
        {
            string support_info_str;
            string output_string;
            int input_class_id;
            support_info_str = "";
            output_string = "";
            input_class_id = 0;
            try
            {
                for (int i = 0; i < ClassId.Length; i++)
                {
                    if (Int32.TryParse(ClassId[i], out input_class_id))
                    {
                        if (input_class_id == device_class_number)
                        {
                            support_info_str = ClassInfo_Support[i];
                            string[] device_support_info_str = support_info_str.Split(':');
                            output_string = device_support_info_str[support_index];
                            break;
                        }
                    }
                }
                return output_string;
            }
            catch
            {
                Debug.WriteLine("### Global ### get_fg_ke_xy_version() exception!");
                return output_string;
            }
        }

        /// <summary>
        /// Seconds elapsed since UTC midnight, in the range 0 to 86399. The value falls back to 0
        /// at midnight, so differences taken across midnight come out negative.
        /// </summary>
        public static int get_systime_second()
        {
            TimeSpan span_time = DateTime.UtcNow.TimeOfDay;
            double total_second = span_time.TotalSeconds;
            return (int)total_second;
        }

        /// <summary>
        /// Prefixes language_update_remian_time to a h:mm:ss rendering of the duration. For
        /// example, 3725 seconds becomes "…: 1:02:05".
        /// </summary>
        public static string FormatDurationSeconds(int seconds)
        {
            TimeSpan t = TimeSpan.FromSeconds(seconds);
            string answer = "";
            // The h specifier shows only the hours part of the TimeSpan, so whole days are
            // dropped: 90000 seconds displays as 1:00:00.
            answer = language_update_remian_time + ": " + string.Format("{0:h\\:mm\\:ss}", t);
            return answer;
        }

        /// <summary>
        /// Picks a display precision from the size of flNom for each output type. The returned
        /// Global_Digit_Point member is used as a fraction-digit count by the rounding and
        /// formatting helpers below.
        /// </summary>
        public static int get_decimal_point(GlobalVar.Output_Type enSel, float flNom)
        {
            // The float is truncated to a whole number before comparison, so a nominal of 2.9 is
            // tested as 2.
            uint uiX100 = (uint)flNom;
            switch (enSel)
            {
                // For voltage, a nominal of 80 falls under 300 and gets decimal_2, 500 gets
                // decimal_1, and 3000 or more gets decimal_0.
                case GlobalVar.Output_Type.Voltage:
                    if (uiX100 < 300)
                        return (int)Global_Digit_Point.decimal_2;
                    else if (uiX100 < 3000)
                        return (int)Global_Digit_Point.decimal_1;
                    else
                        return (int)Global_Digit_Point.decimal_0;
                // For current, a nominal of 25 gets decimal_3, 60 gets decimal_2, 1000 gets
                // decimal_1, and 3000 or more gets decimal_0.
                case GlobalVar.Output_Type.Current:
                    if (uiX100 < 30)
                        return (int)Global_Digit_Point.decimal_3;
                    else if (uiX100 < 100)
                        return (int)Global_Digit_Point.decimal_2;
                    else if (uiX100 < 3000)
                        return (int)Global_Digit_Point.decimal_1;
                    else
                        return (int)Global_Digit_Point.decimal_0;
                case GlobalVar.Output_Type.Power:
                    if (uiX100 < 500)
                        return (int)Global_Digit_Point.decimal_2;
                    else if (uiX100 < 1000)
                        return (int)Global_Digit_Point.decimal_1;
                    else
                        return (int)Global_Digit_Point.decimal_0;
                case GlobalVar.Output_Type.Resistance:
                    if (uiX100 < 20)
                        return (int)Global_Digit_Point.decimal_3;
                    else if (uiX100 < 1000)
                        return (int)Global_Digit_Point.decimal_2;
                    else
                        return (int)Global_Digit_Point.decimal_1;
                // For actual resistance, the thresholds step down by one digit for each tenfold
                // increase, from decimal_4 below 10 to decimal_0 at 10000 and above.
                case GlobalVar.Output_Type.Resistance_Actual:
                    if (uiX100 < 10)
                        return (int)Global_Digit_Point.decimal_4;
                    else if (uiX100 < 100)
                        return (int)Global_Digit_Point.decimal_3;
                    else if (uiX100 < 1000)
                        return (int)Global_Digit_Point.decimal_2;
                    else if (uiX100 < 10000)
                        return (int)Global_Digit_Point.decimal_1;
                    else
                        return (int)Global_Digit_Point.decimal_0;
                // Temperature, energy and battery resistance use a fixed precision whatever the
                // nominal value is.
                case GlobalVar.Output_Type.Temperature:
                    return (int)Global_Digit_Point.decimal_2;
                case GlobalVar.Output_Type.Energy:
                    return (int)Global_Digit_Point.decimal_2;
                case GlobalVar.Output_Type.Resistance_Battery:
                    return (int)Global_Digit_Point.decimal_1;
                default:
                    return (int)Global_Digit_Point.decimal_0;
            }
        }

        /// <summary>
        /// Rounds flValue to the digit count chosen from the nominal value. Math.Round with a digit
        /// count rounds midpoints to even, and an out-of-range count throws and returns 0.
        /// </summary>
        public static float get_value_with_right_digit_point(GlobalVar.Output_Type enSel, float flNom, float flValue)
        {
            try
            {
                float out_value = 0;
                int digit_point = GlobalVar.get_decimal_point(enSel, flNom);
                double rounded_float = Math.Round(flValue, digit_point);
                out_value = (float)rounded_float;
                return out_value;
            }
            catch
            {
                Debug.WriteLine("### Global ### get_value_with_right_digit_point() exception!");
                return 0;
            }
        }

        /// <summary>
        /// Formats flValue as fixed-point text with the chosen number of fraction digits, and
        /// returns "" if formatting throws.
        /// </summary>
        public static string get_string_with_right_digit_point(GlobalVar.Output_Type enSel, float flNom, float flValue)
        {
            int digit_point = 0;
            try
            {
                // For the two resistance types, the precision follows the value itself rather than
                // the nominal, so a small measured resistance still shows enough digits.
                if (GlobalVar.Output_Type.Resistance_Actual == enSel)
                    digit_point = get_decimal_point(enSel, flValue);
                else if (GlobalVar.Output_Type.Resistance_Battery == enSel)
                    digit_point = get_decimal_point(enSel, flValue);
                else
                    digit_point = get_decimal_point(enSel, flNom);
                // A format such as "f2" pads or rounds to exactly that many digits and uses the
                // current culture's decimal mark.
                string rounded_float_with_string = "f" + digit_point.ToString();
                string output_value = flValue.ToString(rounded_float_with_string);
                return output_value;
            }
            catch
            {
                Debug.WriteLine("### Global ### get_string_with_right_digit_point() exception!");
                return "";
            }
        }

        /// <summary>
        /// Same fixed-point formatting as above, with the digit count supplied by the caller.
        /// </summary>
        public static string get_string_with_specific_decimal_point(int decimal_point, float flValue)
        {
            try
            {
                string rounded_float_with_string = "f" + decimal_point.ToString();
                string output_value = flValue.ToString(rounded_float_with_string);
                return output_value;
            }
            catch
            {
                Debug.WriteLine("### Global ### get_string_with_specific_decimal_point() exception!");
                return "";
            }
        }

        /// <summary>
        /// Appends one TX line and one RX line for each call to a response-error log, with each
        /// frame shown as dash-separated hex. Any failure is only traced to debug output.
        /// </summary>
        public static void write_error_cmd_to_log(string tx_time, string rx_time, string device_name, byte[] tx_data, byte[] rx_data)
        {
            try
            {
                // The device_info folder must already exist, because only the file is created
                // here; otherwise the exception is swallowed and nothing is logged.
                string RESPONSE_ERROR_FILE = USER_PUBLIC_DOC + "\\device_info\\response_error" + ".txt";
                string tx_string = "";
                string rx_string = "";
                if (tx_data == null)
                    tx_string = "NULL";
                else
                    tx_string = BitConverter.ToString(tx_data);
                if (rx_data == null)
                    rx_string = "NULL";
                else
                    rx_string = BitConverter.ToString(rx_data);
                string raw_data_str = "";
                // A new file is created and written directly. An existing file takes the same two
                // lines through File.AppendText, so earlier entries are kept.
                if (!File.Exists(RESPONSE_ERROR_FILE))
                {
                    File.Create(RESPONSE_ERROR_FILE).Dispose();
                    using (TextWriter tw = new StreamWriter(RESPONSE_ERROR_FILE))
                    {
                        if (tx_data == null)
                            raw_data_str = tx_time + " " + device_name + " TX --> NULL";
                        else
                            raw_data_str = tx_time + " " + device_name + " TX --> " + tx_string;
                        tw.WriteLine(raw_data_str);
                        if (rx_data == null)
                            raw_data_str = rx_time + " " + device_name + " RX <-- NULL";
                        else
                            raw_data_str = rx_time + " " + device_name + " RX <-- " + rx_string;
                        tw.WriteLine(raw_data_str);
                        tw.Close();
                    }
                }
                else
                {
                    using (StreamWriter tw = File.AppendText(RESPONSE_ERROR_FILE))
                    {
                        if (tx_data == null)
                            raw_data_str = tx_time + " " + device_name + " TX --> NULL";
                        else
                            raw_data_str = tx_time + " " + device_name + " TX --> " + tx_string;
                        tw.WriteLine(raw_data_str);

                        if (rx_data == null)
                            raw_data_str = rx_time + " " + device_name + " RX <-- NULL";
                        else
                            raw_data_str = rx_time + " " + device_name + " RX <-- " + rx_string;
                        tw.WriteLine(raw_data_str);
                        tw.Close();
                    }
                }
            }
            catch
            {
                Debug.WriteLine("### Global ### write_error_cmd_to_log() exception!");
            }
        }

        /// <summary>
        /// Maps the device's mode code to a short label. The off mode uses the localized
        /// language_general_off text, and an unknown code returns "" after a debug trace.
        /// </summary>
        public static string get_device_mode(int device_index)
        {
            string device_mode = "";
            switch (mDeviceInfo.getDeviceMode(device_index))
            {
                case (int)MODE_T.MODE_CV:
                    device_mode = "CV";
                    break;
                case (int)MODE_T.MODE_CR:
                    device_mode = "CR";
                    break;
                case (int)MODE_T.MODE_CC:
                    device_mode = "CC";
                    break;
                case (int)MODE_T.MODE_CP:
                    device_mode = "CP";
                    break;
                case (int)MODE_T.MODE_OFF:
                    device_mode = language_general_off;
                    break;
                default:
                    Debug.WriteLine("### Global ### device_mode error!");
                    break;
            }
            return device_mode;
        }

        /// <summary>
        /// For each detection fault bit that is set, this reads the matching alarm-adjust register
        /// and looks at byte 4 of the reply. The reply must have at least 5 bytes or the indexing
        /// throws. be_set starts as true and is cleared when any checked alarm register does not
        /// read Set, so the method returns true only when every set detection fault has its alarm.
        /// </summary>
        public static bool is_alarm_set_for_detection(int device_index)
        {
            int adjust_value = 0;
            bool be_set = true;
            byte[] tx_byte = null;
            byte[] rx_byte = null;
            string error_type_str = "";
            uint device_state = mDeviceInfo.getDeviceState(device_index);
            // Devices that support negative output check the sink error bit first, because it
            // decides which register set the current and power alarms are read from.
            bool is_source_sink_both = mDeviceInfo.getIsPsbNegativeSupport(device_index);
            bool is_fg_sink = false;

            if (is_source_sink_both)
            {
                if ((device_state & STATE_ERR_SINK) != 0)
                {
                    Debug.WriteLine("### Global ### PSB sink error!");
                    is_fg_sink = true;
                }

                if ((device_state & STATE_ERR_UVD) != 0)
                {
                    error_type_str = "UVD";
                    tx_byte = GlobalVar.ArabicNumStrToHexValue(GET_UVD_ADJ);
                    rx_byte = mDeviceInfo.sendMOBUSCommand(device_index, tx_byte);
                    // Byte 4 of the reply is compared with DETECTION_ALARM_ON_OFF_T.Set. A reply
                    // shorter than 5 bytes throws out of this method, because nothing here catches
                    // it.
                    adjust_value = rx_byte[4];
                    if (adjust_value != (int)DETECTION_ALARM_ON_OFF_T.Set)
                        be_set = false;
                }

                if ((device_state & STATE_ERR_OVD) != 0)
                {
                    error_type_str = "OVD";
                    tx_byte = GlobalVar.ArabicNumStrToHexValue(GET_OVD_ADJ);
                    rx_byte = mDeviceInfo.sendMOBUSCommand(device_index, tx_byte);
                    adjust_value = rx_byte[4];
                    if (adjust_value != (int)DETECTION_ALARM_ON_OFF_T.Set)
                        be_set = false;
                }
                if ((device_state & STATE_ERR_UCD) != 0)
                {
                    error_type_str = "UCD";
                    // While the sink error bit is set, the UCD, OCD and OPD alarms are read
                    // through the _SINK commands; otherwise the ordinary ones are used.
                    if (is_fg_sink)
                        tx_byte = GlobalVar.ArabicNumStrToHexValue(GET_UCD_ADJ_SINK);
                    else
                        tx_byte = GlobalVar.ArabicNumStrToHexValue(GET_UCD_ADJ);
                    rx_byte = mDeviceInfo.sendMOBUSCommand(device_index, tx_byte);
                    adjust_value = rx_byte[4];
                    if (adjust_value != (int)DETECTION_ALARM_ON_OFF_T.Set)
                        be_set = false;
                }
                if ((device_state & STATE_ERR_OCD) != 0)
                {
                    error_type_str = "OCD";
                    if (is_fg_sink)
                        tx_byte = GlobalVar.ArabicNumStrToHexValue(GET_OCD_ADJ_SINK);
                    else
                        tx_byte = GlobalVar.ArabicNumStrToHexValue(GET_OCD_ADJ);
                    rx_byte = mDeviceInfo.sendMOBUSCommand(device_index, tx_byte);
                    adjust_value = rx_byte[4];
                    if (adjust_value != (int)DETECTION_ALARM_ON_OFF_T.Set)
                        be_set = false;
                }
                if ((device_state & STATE_ERR_OPD) != 0)
                {
                    error_type_str = "OPD";
                    if (is_fg_sink)
                        tx_byte = GlobalVar.ArabicNumStrToHexValue(GET_OPD_ADJ_SINK);
                    else
                        tx_byte = GlobalVar.ArabicNumStrToHexValue(GET_OPD_ADJ);
                    rx_byte = mDeviceInfo.sendMOBUSCommand(device_index, tx_byte);
                    adjust_value = rx_byte[4];
                    if (adjust_value != (int)DETECTION_ALARM_ON_OFF_T.Set)
                        be_set = false;
                }
            }
            else
            {
                // Devices without negative support always read the ordinary adjust registers, in
                // the same UVD, OVD, UCD, OCD, OPD order.
                if ((device_state & STATE_ERR_UVD) != 0)
                {
                    error_type_str = "UVD";
                    tx_byte = GlobalVar.ArabicNumStrToHexValue(GET_UVD_ADJ);
                    rx_byte = mDeviceInfo.sendMOBUSCommand(device_index, tx_byte);
                    adjust_value = rx_byte[4];
                    if (adjust_value != (int)DETECTION_ALARM_ON_OFF_T.Set)
                        be_set = false;
                }

                if ((device_state & STATE_ERR_OVD) != 0)
                {
                    error_type_str = "OVD";
                    tx_byte = GlobalVar.ArabicNumStrToHexValue(GET_OVD_ADJ);
                    rx_byte = mDeviceInfo.sendMOBUSCommand(device_index, tx_byte);
                    adjust_value = rx_byte[4];
                    if (adjust_value != (int)DETECTION_ALARM_ON_OFF_T.Set)
                        be_set = false;
                }
                if ((device_state & STATE_ERR_UCD) != 0)
                {
                    error_type_str = "UCD";
                    tx_byte = GlobalVar.ArabicNumStrToHexValue(GET_UCD_ADJ);
                    rx_byte = mDeviceInfo.sendMOBUSCommand(device_index, tx_byte);
                    adjust_value = rx_byte[4];
                    if (adjust_value != (int)DETECTION_ALARM_ON_OFF_T.Set)
                        be_set = false;
                }
                if ((device_state & STATE_ERR_OCD) != 0)
                {
                    error_type_str = "OCD";
                    tx_byte = GlobalVar.ArabicNumStrToHexValue(GET_OCD_ADJ);
                    rx_byte = mDeviceInfo.sendMOBUSCommand(device_index, tx_byte);
                    adjust_value = rx_byte[4];
                    if (adjust_value != (int)DETECTION_ALARM_ON_OFF_T.Set)
                        be_set = false;
                }
                if ((device_state & STATE_ERR_OPD) != 0)
                {
                    error_type_str = "OPD";
                    tx_byte = GlobalVar.ArabicNumStrToHexValue(GET_OPD_ADJ);
                    rx_byte = mDeviceInfo.sendMOBUSCommand(device_index, tx_byte);
                    adjust_value = rx_byte[4];
                    if (adjust_value != (int)DETECTION_ALARM_ON_OFF_T.Set)
                        be_set = false;
                }
            }
            // error_type_str holds the last set bit examined, so the message names that type,
            // which need not be the one whose alarm was off.
            if (!be_set)
            {
                string debug_words = "### Global ### " + error_type_str + " without alarm!";
                Debug.WriteLine(debug_words);
            }
            return be_set;
        }

        /// <summary>
        /// Builds one error label from the device state, in three passes where each later pass can
        /// overwrite the earlier one. The result is "none" text only when no bit in any pass
        /// applies.
        /// </summary>
        public static string get_device_error(int device_index)
        {
            string device_error = "";
            int adjust_value = 0;
            byte[] tx_byte = null;
            byte[] rx_byte = null;
            uint device_state = mDeviceInfo.getDeviceState(device_index);
            // First pass: the first set bit in this order wins, and all three power-fail bits map
            // to "PF". For example, OVP together with OT gives "OVP".
            if ((device_state & STATE_ERR_OVP) != 0)
                device_error = "OVP";
            else if ((device_state & STATE_ERR_OCP) != 0)
                device_error = "OCP";
            else if ((device_state & STATE_ERR_OPP) != 0)
                device_error = "OPP";
            else if ((device_state & STATE_ERR_OT) != 0)
                device_error = "OT";
            else if ((device_state & STATE_ERR_PF1) != 0)
                device_error = "PF";
            else if ((device_state & STATE_ERR_PF2) != 0)
                device_error = "PF";
            else if ((device_state & STATE_ERR_PF3) != 0)
                device_error = "PF";
            else if ((device_state & STATE_ERR_UVD) != 0)
                device_error = "UVD";
            else if ((device_state & STATE_ERR_OVD) != 0)
                device_error = "OVD";
            else if ((device_state & STATE_ERR_UCD) != 0)
                device_error = "UCD";
            else if ((device_state & STATE_ERR_OCD) != 0)
                device_error = "OCD";
            else if ((device_state & STATE_ERR_OPD) != 0)
                device_error = "OPD";
            else if ((device_state & STATE_ERR_MSS) != 0)
                device_error = "MSS";
            else
                device_error = language_general_none;

            // Second pass: on devices with the 10000 capability, bit 0 of the second state word
            // gives "FOVP" and bit 1 gives "SF", replacing any label from the first pass.
            bool is_device_10000 = mDeviceInfo.getIsDevice10000Support(device_index);
            if (is_device_10000)
            {
                uint device_state2 = mDeviceInfo.getDeviceState2(device_index);
                if ((device_state2 & 1) != 0)
                    device_error = "FOVP";
                else if ((device_state2 & 2) != 0)
                    device_error = "SF";
            }
            // Third pass: each set detection bit whose adjust register reads Set overwrites the
            // label, and later checks win. OVP plus OVD with its alarm Set yields "OVD". These
            // reads use the ordinary, non-sink commands and need replies of at least 5 bytes.
            if ((device_state & STATE_ERR_UVD) != 0)
            {
                tx_byte = GlobalVar.ArabicNumStrToHexValue(GET_UVD_ADJ);
                rx_byte = mDeviceInfo.sendMOBUSCommand(device_index, tx_byte);
                adjust_value = rx_byte[4];
                if (adjust_value == (int)DETECTION_ALARM_ON_OFF_T.Set)
                    device_error = "UVD";
            }

            if ((device_state & STATE_ERR_OVD) != 0)
            {
                tx_byte = GlobalVar.ArabicNumStrToHexValue(GET_OVD_ADJ);
                rx_byte = mDeviceInfo.sendMOBUSCommand(device_index, tx_byte);
                adjust_value = rx_byte[4];
                if (adjust_value == (int)DETECTION_ALARM_ON_OFF_T.Set)
                    device_error = "OVD";
            }
            if ((device_state & STATE_ERR_UCD) != 0)
            {
                tx_byte = GlobalVar.ArabicNumStrToHexValue(GET_UCD_ADJ);
                rx_byte = mDeviceInfo.sendMOBUSCommand(device_index, tx_byte);
                adjust_value = rx_byte[4];
                if (adjust_value == (int)DETECTION_ALARM_ON_OFF_T.Set)
                    device_error = "UCD";
            }
            if ((device_state & STATE_ERR_OCD) != 0)
            {
                tx_byte = GlobalVar.ArabicNumStrToHexValue(GET_OCD_ADJ);
                rx_byte = mDeviceInfo.sendMOBUSCommand(device_index, tx_byte);
                adjust_value = rx_byte[4];
                if (adjust_value == (int)DETECTION_ALARM_ON_OFF_T.Set)
                    device_error = "OCD";
            }
            if ((device_state & STATE_ERR_OPD) != 0)
            {
                tx_byte = GlobalVar.ArabicNumStrToHexValue(GET_OPD_ADJ);
                rx_byte = mDeviceInfo.sendMOBUSCommand(device_index, tx_byte);
                adjust_value = rx_byte[4];
                if (adjust_value == (int)DETECTION_ALARM_ON_OFF_T.Set)
                    device_error = "OPD";
            }
            return device_error;
        }

        /// <summary>
        /// Returns true as soon as any error bit in the first state word is set. The second state
        /// word is read only when none are set and the device has the 10000 capability.
        /// </summary>
        public static bool is_device_error(int device_index)
        {
            uint device_state = mDeviceInfo.getDeviceState(device_index);
            if ((device_state & STATE_ERR_OVP) != 0)
                return true;
            else if ((device_state & STATE_ERR_OCP) != 0)
                return true;
            else if ((device_state & STATE_ERR_OPP) != 0)
                return true;
            else if ((device_state & STATE_ERR_OT) != 0)
                return true;
            else if ((device_state & STATE_ERR_PF1) != 0)
                return true;
            else if ((device_state & STATE_ERR_PF2) != 0)
                return true;
            else if ((device_state & STATE_ERR_PF3) != 0)
                return true;
            else if ((device_state & STATE_ERR_UVD) != 0)
                return true;
            else if ((device_state & STATE_ERR_OVD) != 0)
                return true;
            else if ((device_state & STATE_ERR_UCD) != 0)
                return true;
            else if ((device_state & STATE_ERR_OCD) != 0)
                return true;
            else if ((device_state & STATE_ERR_OPD) != 0) //Over Powe
                return true;
            else if ((device_state & STATE_ERR_MSS) != 0)
                return true;
            else
            {
                bool is_device_10000 = mDeviceInfo.getIsDevice10000Support(device_index);
                if (is_device_10000)
                {
                    uint device_state2 = mDeviceInfo.getDeviceState2(device_index);
                    if ((device_state2 & 1) != 0)
                        return true;
                    else if ((device_state2 & 2) != 0)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Looks only at the first detection bit set, in the order UVD, OVD, UCD, OCD, OPD, and
        /// compares the adjust value cached in mDeviceInfo without a Modbus read. With UVD Set and
        /// OVD unset, both bits active, the result is false because OVD is never reached.
        /// </summary>
        public static bool is_detection_error_without_alarm_set(int device_index)
        {
            uint device_state = mDeviceInfo.getDeviceState(device_index);
            if ((device_state & STATE_ERR_UVD) != 0)
            {
                if (mDeviceInfo.getUVD_adjust(device_index) != (int)DETECTION_ALARM_ON_OFF_T.Set)
                    return true;
            }
            else if ((device_state & STATE_ERR_OVD) != 0)
            {
                if (mDeviceInfo.getOVD_adjust(device_index) != (int)DETECTION_ALARM_ON_OFF_T.Set)
                    return true;
            }
            else if ((device_state & STATE_ERR_UCD) != 0)
            {
                if (mDeviceInfo.getUCD_adjust(device_index) != (int)DETECTION_ALARM_ON_OFF_T.Set)
                    return true;
            }
            else if ((device_state & STATE_ERR_OCD) != 0)
            {
                if (mDeviceInfo.getOCD_adjust(device_index) != (int)DETECTION_ALARM_ON_OFF_T.Set)
                    return true;
            }
            else if ((device_state & STATE_ERR_OPD) != 0)
            {
                if (mDeviceInfo.getOPD_adjust(device_index) != (int)DETECTION_ALARM_ON_OFF_T.Set)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Local date as day.month.year with literal dots, for example 05.03.2024.
        /// </summary>
        public static string get_date()
        {
            string TimeMessage = "";
            DateTime dtNow = DateTime.Now;    // get local time
            TimeMessage = String.Format("{0:dd.MM.yyyy}", dtNow);

            return TimeMessage;
        }

        /// <summary>
        /// Local time to the millisecond. In .NET format strings the ':' is replaced by the current
        /// culture's time separator.
        /// </summary>
        public static string get_time()
        {
            string TimeMessage = "";
            DateTime dtNow = DateTime.Now;    // get local time
            TimeMessage = String.Format("{0:HH:mm:ss.fff}", dtNow);

            return TimeMessage;
        }

        /// <summary>
        /// Local date and time to the second, in the same day.month.year order as get_date.
        /// </summary>
        public static string get_date_time()
        {
            string TimeMessage = "";
            DateTime dtNow = DateTime.Now;    // get local time
            TimeMessage = String.Format("{0:dd.MM.yyyy HH:mm:ss}", dtNow);

            return TimeMessage;
        }

        /// <summary>
        /// These helpers split a millisecond count into display parts. For 90061001 ms they give
        /// day 1, hour 25, minute 1, second 1 and ms 1. Hours are a running total, not taken modulo
        /// 24, so the hour part never wraps into days.
        /// </summary>
        public static int calculate_day_from_ms(int total_ms)
        {
            int num_p_day = total_ms / 1000 / 60 / 60 / 24;
            return num_p_day;
        }

        public static int calculate_hour_from_ms(int total_ms)
        {
            int num_p_hour = total_ms / 1000 / 60 / 60;
            return num_p_hour;
        }

        public static int calculate_minute_from_ms(int total_ms)
        {
            // Minutes are reduced modulo 60, unlike the hour helper.
            int num_p_min = total_ms / 1000 / 60 % 60;
            return num_p_min;
        }

        public static int calculate_second_from_ms(int total_ms)
        {
            int num_p_sec = (total_ms / 1000) % 60;
            return num_p_sec;
        }

        public static int calculate_ms_from_ms(int total_ms)
        {
            int num_p_ms = total_ms % 1000;
            return num_p_ms;
        }

        /// <summary>
        /// Counts the devices whose show flag is set, out of all devices known to mDeviceInfo.
        /// </summary>
        public static int get_show_device_number()
        {
            int num_of_show_device = 0;
            for (int i = 0; i < mDeviceInfo.DeviceCount(); i++)
            {
                if (mDeviceInfo.getIsShow(i))
                    num_of_show_device++;
            }
            return num_of_show_device;
        }

        /// <summary>
        /// Searches a reply for its first zero byte, starting after the three header bytes at
        /// indices 0 to 2. Without a zero, it returns Length - 2, the position where the two CRC
        /// bytes of a Modbus frame begin.
        /// </summary>
        public static int find_zero_byte_index(byte[] rx_byte)
        {
            int response_begin_index = 3;
            int zero_index = 3;

            try
            {
                for (int i = response_begin_index; i < rx_byte.Length; i++)
                {
                    if (rx_byte[i] == 0)
                    {
                        zero_index = i;
                        return zero_index;
                    }
                }
            }
            catch
            {
                Debug.WriteLine("### Global ### find_zero_byte_index() exception!");
            }
            Debug.WriteLine("### Global ### Can not find 0 index!");
            return (rx_byte.Length - 2);
        }

        /// <summary>
        /// Extracts every file entry of a zip into outFolder, creating subfolders and overwriting
        /// existing files. It returns false after showing language_update_file_err when the archive
        /// or an entry cannot be opened. Write errors during extraction are not caught here and
        /// reach the caller after the finally block closes the archive.
        /// </summary>
        public static bool ExtractZipFile(string archiveFilenameIn, string password, string outFolder)
        {
            ZipFile zf = null;
            try
            {
                FileStream fs = File.OpenRead(archiveFilenameIn);
                try
                {
                    zf = new ZipFile(fs);
                }
                catch
                {
                    // Opening the archive failed, so zf is still null, the close step is skipped,
                    // and the finally block has nothing to close.
                    Debug.WriteLine("### Global ### ExtractZipFile() exception 1! Please select correct file!");
                    MessageBox.Show(language_update_file_err);
                    if (zf != null)
                    {
                        zf.IsStreamOwner = true;
                        zf.Close();
                    }
                    return false;
                }
                // A password is applied only when non-empty; encrypted entries without one fail at
                // GetInputStream.
                if (!String.IsNullOrEmpty(password))
                    zf.Password = password;

                foreach (ZipEntry zipEntry in zf)
                {
                    // Pumps the UI message loop between entries so the window stays responsive
                    // during long extractions.
                    Application.DoEvents();

                    if (!zipEntry.IsFile)
                    {
                        continue;
                    }

                    String entryFileName = zipEntry.Name;
                    // Entries whose combined path resolves outside outFolder, such as "..\x.txt",
                    // are skipped with a debug trace rather than written.
                    if (!IsPathInsideFolder(outFolder, Path.Combine(outFolder, entryFileName)))
                    {
                        Debug.WriteLine("### Global ### ExtractZipFile() entry outside target folder skipped: " + entryFileName);
                        continue;
                    }
                    Stream zipStream;
                    // The buffer only sets the chunk size for StreamUtils.Copy; entries of any
                    // length are copied in FG_TABLE_REG_TOTAL_SIZE pieces.
                    byte[] buffer = new byte[FG_TABLE_REG_TOTAL_SIZE];
                    try
                    {
                        zipStream = zf.GetInputStream(zipEntry);
                    }
                    catch
                    {
                        Debug.WriteLine("### Global ### ExtractZipFile() exception 2! Please select correct file!");
                        MessageBox.Show(language_update_file_err);
                        if (zf != null)
                        {
                            zf.IsStreamOwner = true;
                            zf.Close();
                        }
                        return false;
                    }
                    String fullZipToPath = Path.Combine(outFolder, entryFileName);
                    string directoryName = Path.GetDirectoryName(fullZipToPath);
                    // Entry names that include folders get their directory tree created before the
                    // file is written.
                    if (directoryName.Length > 0)
                        Directory.CreateDirectory(directoryName);

                    using (FileStream streamWriter = File.Create(fullZipToPath))
                    {
                        StreamUtils.Copy(zipStream, streamWriter, buffer);
                    }
                }
            }
            finally
            {
                // Setting IsStreamOwner makes Close dispose the underlying FileStream as well.
                // This runs on the early false returns too.
                if (zf != null)
                {
                    zf.IsStreamOwner = true;
                    zf.Close();
                }
            }
            return true;
        }

        /// <summary>
        /// Resolves both paths to absolute form and tests the prefix ignoring case. An empty folder
        /// means the current directory.
        /// </summary>
        private static bool IsPathInsideFolder(string folder, string path)
        {
            string baseFull = Path.GetFullPath(String.IsNullOrEmpty(folder) ? "." : folder);
            // The trailing separator keeps a sibling such as "C:\out2\a" from passing as inside
            // "C:\out".
            if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
                baseFull += Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Appends a record of serial number, model, timestamp and result lines to update_log.txt.
        /// update_log_header is written only when the file is first created, and file errors are
        /// swallowed.
        /// </summary>
        public static void write_update_result_to_file(int device_index, string update_result)
        {
            string[] update_result_array = null;
            // Every character of separate_symbol acts as a separator, and each piece becomes its
            // own line. This split and the device lookups run before the try block, so a null
            // result string throws to the caller.
            update_result_array = update_result.Split(separate_symbol.ToCharArray());
            string serial_number = mDeviceInfo.getSerialNumber(device_index);
            string model_name = mDeviceInfo.getModelName(device_index);
            try
            {
                string RETORE_FILE = USER_PUBLIC_DOC + "\\update" + "\\update_log.txt";
                if (!File.Exists(RETORE_FILE))
                {
                    File.Create(RETORE_FILE).Dispose();
                    using (TextWriter tw = new StreamWriter(RETORE_FILE))
                    {
                        tw.WriteLine(update_log_header);
                        tw.WriteLine("");
                        tw.WriteLine("Date and time: " + GlobalVar.get_date_time());
                        tw.WriteLine("Serial number: " + serial_number);
                        tw.WriteLine("Model name: " + model_name);
                        for (int i = 0; i < update_result_array.Length; i++)
                            tw.WriteLine(update_result_array[i]);
                        tw.Close();
                    }
                }
                else
                {
                    using (StreamWriter tw = File.AppendText(RETORE_FILE))
                    {
                        tw.WriteLine("");
                        tw.WriteLine("Date and Time: " + GlobalVar.get_date_time());
                        tw.WriteLine("Serial number: " + serial_number);
                        tw.WriteLine("Model name: " + model_name);
                        for (int i = 0; i < update_result_array.Length; i++)
                            tw.WriteLine(update_result_array[i]);
                        tw.Close();
                    }
                }
            }
            catch
            {
                Debug.WriteLine("### Global ### write_update_result_to_file() exception!");
            }
        }

        /// <summary>
        /// Recursively deletes the Update_files folder under USER_PUBLIC_DOC if it exists. A
        /// failure such as a file still in use is only traced.
        /// </summary>
        public static void delete_all_update_files()
        {
            string backup_path = USER_PUBLIC_DOC + "\\Update_files";
            if (Directory.Exists(backup_path))
            {
                try
                {
                    System.IO.Directory.Delete(backup_path, true);
                }
                catch (Exception e)
                {
                    Debug.WriteLine("### Global ### exception! Delete failed: {0}", e.Message);
                }
            }
        }

        /// <summary>
        /// Sleeps in check_interval slices and pumps UI messages after each one, so the total is
        /// rounded up to whole slices. For example, 1000 ms with 300 ms slices runs 4 times, for
        /// 1200 ms. check_interval must be positive, or the loop never ends.
        /// </summary>
        public static void sleep_with_doevent(int total_ms, int check_interval)
        {
            int milliseconds_left = total_ms;

            while (milliseconds_left > 0)
            {
                milliseconds_left -= check_interval;

                System.Threading.Thread.Sleep(check_interval);
                System.Windows.Forms.Application.DoEvents();
            }
        }

        /// <summary>
        /// Returns the device's user text cut to its first 25 characters for the window header.
        /// </summary>
        public static string get_user_text_for_app_header(int device_index)
        {
            int max_output_length = 25;
            string output_str = "";
            try
            {
                output_str = mDeviceInfo.getUserText(device_index);
                if (output_str.Length > max_output_length)
                    output_str = output_str.Substring(0, max_output_length);
                return output_str;
            }
            catch
            {
                Debug.WriteLine("### Global ### get_user_text_for_app_header() exception!");
                return output_str;
            }
        }

        /// <summary>
        /// Predicts the reply length of a Modbus request. For read functions 1 and 3, the result is
        /// 3 header bytes plus two bytes per requested register plus 2 CRC bytes. Any other
        /// function is assumed to get an 8-byte echo reply.
        /// </summary>
        public static int get_device_ack_len(byte[] tx_data)
        {
            int expect_ack_len = 0;
            if (tx_data == null)
            {
                Debug.WriteLine("### Global ### tx_data == null!");
                return 0;
            }
            if ((tx_data[1] == 1) ||
                (tx_data[1] == 3))
            {
                // Only byte 5, the low byte of the quantity field, is used. "01 03 00 10 00 04 …"
                // gives 4 * 2 + 3 + 2 = 13.
                int reg_num_int = tx_data[5] * 2;
                expect_ack_len = reg_num_int + 3 + 2;
            }
            else
                expect_ack_len = 8;

            return expect_ack_len;
        }

        /// <summary>
        /// Reads the actual status and reports on when the low five bits of the selected status
        /// byte match one of the listed codes. Any failure, including a short reply, returns false.
        /// </summary>
        public static bool get_remote_on(int device_index)
        {
            bool on = false;
            int temp_mode = 0;
            int status_first = 0;
            int status_last = 0;
            byte[] reply = null;
            byte[] temp_rx_byte = new byte[10];
            byte[] status_temp_rx_byte = new byte[4];
            try
            {
                reply = mDeviceInfo.sendMOBUSCommand(device_index, GlobalVar.GET_STATUS_ACTUAL);
                status_first = 10;
                temp_mode = 5;
                status_last = status_first + temp_mode;
                // The reply must carry at least 13 bytes, because 10 data bytes are copied
                // starting after the 3-byte header.
                for (int i = 0; i < status_first; ++i)
                    temp_rx_byte[i] = reply[3 + i];
                for (int i = 0; i < 4; ++i)
                    status_temp_rx_byte[i] = temp_rx_byte[i];
                // Reversing the first four data bytes puts reply[6], the last of them, at index 0,
                // which is the byte whose low five bits are masked next.
                Array.Reverse(status_temp_rx_byte);
                temp_mode = status_temp_rx_byte[0] & 0x1F;
                switch (temp_mode)
                {
                    case 0x03:
                    case 0x06:
                    case 0x12:
                    case 0x13:
                    case 0x14:
                    case 0x15:
                    case 0x16:
                    case 0x17:
                        on = true;
                        break;
                    default:
                        on = false;
                        break;
                }
                return on;
            }
            catch
            {
                Debug.WriteLine("### Global ### get_remote_on() exception!");
                return on;
            }
        }

        /// <summary>
        /// Integer percentage, truncated: 1 of 3 gives 33. A target of 0 throws
        /// DivideByZeroException to the caller.
        /// </summary>
        public static int sequencing_calculate_progress_percent(int current, int target)
        {
            int progress_percent = 0;
            progress_percent = current * 100 / target;
            return progress_percent;
        }

        /// <summary>
        /// Probes the file by opening it for exclusive read access. Any IOException counts as
        /// locked, and a missing file also counts because FileNotFoundException is an IOException.
        /// </summary>
        public static bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;
            try
            {
                // FileShare.None fails while any other handle is open. Errors that are not
                // IOExceptions, such as access denied, are not caught here.
                stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
            }
            catch (IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                //or does not exist (has already been processed)
                Debug.WriteLine("### SeqLog ### Sequencing file is open! Exception!");
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            //file is not locked
            return false;
        }

        /// <summary>
        /// Empties all fifteen sequence lists, both the numeric values and their text forms, so a
        /// new sequence starts with every list at the same length of zero.
        /// </summary>
        public static void clear_sequence_data_list()
        {
            list_seq_voltage.Clear();
            list_seq_current.Clear();
            list_seq_power.Clear();
            list_seq_output.Clear();
            list_seq_interval_ms.Clear();
            list_seq_resistance.Clear();
            list_seq_output_R.Clear();
            list_seq_descript_str.Clear();
            list_seq_voltage_str.Clear();
            list_seq_current_str.Clear();
            list_seq_power_str.Clear();
            list_seq_output_str.Clear();
            list_seq_time_str.Clear();
            list_seq_resistance_str.Clear();
            list_seq_output_R_str.Clear();
        }
    }
}
