/*
 * Static helpers on the shared GlobalVar class that sit between the UI and the devices reached
 * through mDeviceInfo. Two builders frame Modbus Write Multiple Registers requests and judge the
 * reply. Several message helpers show MessageBox dialogs about disconnects, logged errors and
 * out-of-limit input. A series of getters read nominal, preset and actual values for a device
 * index and format them through get_string_with_right_digit_point, falling back to an empty string
 * or "N/A" when any call throws. Other helpers turn a float into its raw 32-bit pattern, classify
 * access modes and user files, look up the HMI flash flag in the class tables, and compute up-down
 * step sizes from a caret position.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace Battery_Simulator
{
    partial class GlobalVar
    {
       /// <summary>
       /// Sends a Modbus function 0x10 (Write Multiple Registers) request that carries str_text as
       /// a fixed-width field of reg_num registers, which is reg_num*2 bytes. It returns true
       /// unless no reply arrives or the reply's error-code byte exceeds 0x10.
       /// </summary>
       public static bool write_multiple_register_string(int device_index, ushort modbus_addr, string str_text, int reg_num)   // reg_num means reserved 40 registers. DO NOT input str length, but modbus reg number!!!!!!
       {
           // The 512-byte scratch buffer holds the frame before it is trimmed, so the 7 header
           // bytes, reg_num*2 data bytes and the check value must all fit in it. For example, 40
           // registers need 7 + 80 bytes plus the check value.
           byte[] buffer = new byte[512];
           byte[] byte_contents = null;
           int buff_index = 0;

           // Frame layout is: unit address byte (0 here), function code 0x10, start address high
           // then low, register count high then low, then the data byte count.
           buffer[buff_index++] = 0;
           buffer[buff_index++] = 0x10;
           buffer[buff_index++] = (byte)(modbus_addr >> 8);
           buffer[buff_index++] = (byte)(modbus_addr & 0xFF);
           buffer[buff_index++] = (byte)(reg_num >> 8);
           buffer[buff_index++] = (byte)(reg_num & 0xFF);

           // The byte-count field is a single byte, so it holds reg_num*2 modulo 256; for example,
           // 40 registers give 80 (0x50).
           buffer[buff_index++] = (byte)(reg_num * 2);

           // Encoding.Default depends on the platform and system settings, so the encoded length
           // can differ from str_text.Length when the text is not plain ASCII.
           byte_contents = System.Text.Encoding.Default.GetBytes(str_text);
           // Exactly reg_num*2 data bytes are always written, and text that encodes to more bytes
           // than that is cut off. For example, "ABC" with reg_num 2 gives 41 42 43 00.
           for (int i = 0; i < reg_num*2; i++)
           {
               // The bound is the encoded byte count, byte_contents.Length. Positions at or
               // beyond the encoded length are filled with 0 so the device sees a zero-terminated,
               // fixed-width field.
               if (i < byte_contents.Length)
                   buffer[buff_index++] = byte_contents[i];
               else
                   buffer[buff_index++] = 0;
           }

           // modbus_crc16 receives the filled length, and its return value becomes the length of
           // the frame copied out, so nothing may be written into buffer after this call.
           buff_index = modbus_crc16(buffer, buff_index);

           byte[] buffer_send;
           buffer_send = new byte[buff_index];
           Array.Copy(buffer, 0, buffer_send, 0, buff_index);
           // Only the first buff_index bytes are copied and sent, so the unused tail of the
           // scratch buffer never reaches sendMOBUSCommand.
           byte[] reply = mDeviceInfo.sendMOBUSCommand(device_index, buffer_send);
           // A null reply or a byte at MB_RET_Error_code_index above 0x10 counts as failure, and
           // any value up to 0x10 counts as success.
           if (reply == null || reply[MB_RET_Error_code_index] > 0x10)
           {
               System.Diagnostics.Debug.WriteLine("### Global ### write_multiple_register_string() reply error! Modbus address = {0}", modbus_addr);

               return false;
           }
           else
               return true;
       }

       /// <summary>
       /// Uses the same frame and reply check as write_multiple_register_string, but the data bytes
       /// come from input_array unchanged. input_array must hold at least reg_num*2 bytes or the
       /// copy loop throws IndexOutOfRangeException, and any extra bytes are ignored.
       /// </summary>
       public static bool write_multiple_register_array(int device_index, ushort modbus_addr, byte[] input_array, int reg_num)   // reg_num means reserved 40 registers. DO NOT input str length, but modbus reg number!!!!!!
       {
           byte[] buffer = new byte[512];
           int buff_index = 0;

           buffer[buff_index++] = 0;
           buffer[buff_index++] = 0x10;
           buffer[buff_index++] = (byte)(modbus_addr >> 8);
           buffer[buff_index++] = (byte)(modbus_addr & 0xFF);
           buffer[buff_index++] = (byte)(reg_num >> 8);
           buffer[buff_index++] = (byte)(reg_num & 0xFF);

           buffer[buff_index++] = (byte)(reg_num * 2);

           for (int i = 0; i < reg_num * 2; i++)
           {
               buffer[buff_index++] = input_array[i];
           }

           buff_index = modbus_crc16(buffer, buff_index);

           byte[] buffer_send;
           buffer_send = new byte[buff_index];
           Array.Copy(buffer, 0, buffer_send, 0, buff_index);
           byte[] reply = mDeviceInfo.sendMOBUSCommand(device_index, buffer_send);
           if (reply == null || reply[MB_RET_Error_code_index] > 0x10)
           {
               System.Diagnostics.Debug.WriteLine("### Global ### write_multiple_register_array() reply error! Modbus address = {0}", modbus_addr);

               return false;
           }
           else
               return true;
       }

       /// <summary>
       /// Returns the IEEE 754 bit pattern of this_data as a uint by reassembling the BitConverter
       /// bytes from index 3 down to 0. On a little-endian host, 1.0f yields bytes 00 00 80 3F and
       /// the result 0x3F800000, the same value en50530_sas_convert_float_to_uint32 produces.
       /// </summary>
       public static uint convert_float_to_uint32(float this_data)
       {
           uint tmp_int = 0;
           byte[] tmp_float_bytes = BitConverter.GetBytes(this_data);
           tmp_int = tmp_float_bytes[3];
           tmp_int <<= 8;
           tmp_int += tmp_float_bytes[2];
           tmp_int <<= 8;
           tmp_int += tmp_float_bytes[1];
           tmp_int <<= 8;
           tmp_int += tmp_float_bytes[0];
           return tmp_int;
       }

       /// <summary>
       /// Takes an object so it can serve as a single-argument thread entry such as
       /// ParameterizedThreadStart, and info must be a boxed int device index or the cast throws
       /// InvalidCastException. The dialog blocks the calling thread until the user closes it.
       /// </summary>
       public static void show_disconnect_message_thread(object info)
       {
           int index = (int)info;
           string str_1 = language_general_detect_disconnect_short + "\n";
           string str_2 = "";
           string device_name = mDeviceInfo.getDeviceName(index);
           string userText = mDeviceInfo.getUserText(index);
           // User text longer than 15 characters is cut to its first 14, while text of exactly 15
           // is kept whole; a 20-character text therefore shows 14.
           if (userText.Length > 15)
               userText = userText.Substring(0, 14);
           string connectText = "";
           // Connect type 1 shows the COM port, and every other value shows the IP address.
           if (mDeviceInfo.getConnectType(index) == 1)
           {
               connectText = mDeviceInfo.getCOMPort(index);
           }
           else
           {
               connectText = mDeviceInfo.getIP(index);
           }
           str_2 = device_name + ", " + userText + ", " + connectText;
           MessageBox.Show(str_1 + str_2);
       }

       /// <summary>
       /// Shows the device's logged error in a dialog and, after the user closes it, sends
       /// REMOTE_ON and then ACK_ALARM to the same device. Calls made while a dialog from this
       /// method is open return at once.
       /// </summary>
       public static void show_log_error_message(int device_index)
       {
           if (seq_log_error_message_is_show)
               return;

           string err = get_device_error(device_index);

           string str_1 = language_log_detect_err + " " + err + "\n";
           string str_2 = "";
           string device_name = mDeviceInfo.getDeviceName(device_index);
           string userText = mDeviceInfo.getUserText(device_index);
           if (userText.Length > 15)
               userText = userText.Substring(0, 14);
           string connectText = "";
           if (mDeviceInfo.getConnectType(device_index) == 1)
           {
               connectText = mDeviceInfo.getCOMPort(device_index);
           }
           else
           {
               connectText = mDeviceInfo.getIP(device_index);
           }
           str_2 = device_name + ", " + userText + ", " + connectText;

           // The flag is set before MessageBox.Show blocks, so a call arriving meanwhile returns
           // at the top instead of stacking a second dialog; the flag is cleared only after both
           // commands have been sent.
           seq_log_error_message_is_show = true;
           MessageBox.Show(str_1 + str_2);
           // The two commands are sent in this order, only after the dialog has been dismissed,
           // and their replies are not checked.
           mDeviceInfo.sendMOBUSCommand(device_index, GlobalVar.REMOTE_ON);
           mDeviceInfo.sendMOBUSCommand(device_index, GlobalVar.ACK_ALARM);
           seq_log_error_message_is_show = false;
       }

       /// <summary>
       /// Builds a three-line message. The first line is the wrong-input heading. The second joins
       /// message_1st, message_symbol and message_2nd with spaces, followed by the limit word. The
       /// third reads as message_who, the limit word, " = ", then message_value.
       /// </summary>
       public static void show_error_input_message(string message_1st, string message_symbol, string message_2nd, string message_who, string message_value)
       {
           string str_1 = message_1st + " " + message_symbol + " " + message_2nd + " " + language_settings_limit;
           string str_2 = message_who + " " + language_settings_limit + " = " + message_value;

           MessageBox.Show(language_settings_wrong_input + System.Environment.NewLine + str_1 + System.Environment.NewLine + str_2);
       }

       /// <summary>
       /// Shows the wrong-input heading, then info, then "max_min = limit_value unit". For example,
       /// unit "A" and limit "10" give a last line ending in "= 10 A".
       /// </summary>
       public static void show_message_for_input_error_against_limit(string unit, string limit_value, string max_min, string info)
       {
           string str_1 = info;
           string str_2 = max_min + " = " + limit_value + " " + unit;

           MessageBox.Show(language_settings_wrong_input + System.Environment.NewLine + str_1 + System.Environment.NewLine + str_2);
       }

       /// <summary>
       /// Checks new_value against the device's stored limits for the quantity chosen by type, and
       /// only informs the user. It shows a dialog for each violated bound but returns nothing,
       /// does not clamp the value, and does not stop the caller from using it. Devices whose
       /// limit-support flag is false are not checked at all.
       /// </summary>
       public static void check_limit_for_new_enter_value(int type, float new_value, int device_index, bool psb_negative_support)
       {
           bool isSupport = mDeviceInfo.getIsLimitSupport(device_index);
           if (!isSupport)
               return;

           float u_min, u_max, i_min, i_max;
           float p_max;

           float i_min_sink;
           float i_max_sink;
           float p_max_sink;
           float r_max_sink;
           
           // Every source and sink limit is read before type is inspected, so each call queries
           // mDeviceInfo for all nine values.
           u_min = mDeviceInfo.getUmin(device_index);
           u_max = mDeviceInfo.getUmax(device_index);
           i_min = mDeviceInfo.getImin(device_index);
           i_max = mDeviceInfo.getImax(device_index);
           p_max = mDeviceInfo.getPmax(device_index);

           i_min_sink = mDeviceInfo.getImin_sink(device_index);
           i_max_sink = mDeviceInfo.getImax_sink(device_index);
           p_max_sink = mDeviceInfo.getPmax_sink(device_index);
           r_max_sink = mDeviceInfo.getRmax_sink(device_index);

           switch (type)
           {
               // Minimum and maximum are tested separately, so a value below the minimum shows
               // only the minimum dialog. For example, u_min 0, u_max 80 and new_value 85 show the
               // maximum dialog with 80 in volts.
               case PSB_PROTECTION_SET_U:
                   if (u_min > new_value)
                   {
                       show_message_for_input_error_against_limit(language_general_v, u_min.ToString(), language_general_limit_minimum, language_general_error_smaller_limit_min);
                   }
                   if (u_max < new_value)
                   {
                       show_message_for_input_error_against_limit(language_general_v, u_max.ToString(), language_general_limit_maximum, language_general_error_greater_limit_max);
                   }
                   break;
               case PSB_PROTECTION_SET_I:
                   if (i_min > new_value)
                   {
                       show_message_for_input_error_against_limit("A", i_min.ToString(), language_general_limit_minimum, language_general_error_smaller_limit_min);
                   }
                   if (i_max < new_value)
                   {
                       show_message_for_input_error_against_limit("A", i_max.ToString(), language_general_limit_maximum, language_general_error_greater_limit_max);
                   }
                   break; 
               // The power cases check only an upper bound, so a negative power passes without a
               // message.
               case PSB_PROTECTION_SET_P:
                   if (p_max < new_value)
                   {
                       show_message_for_input_error_against_limit(language_general_w, p_max.ToString(), language_general_limit_maximum, language_general_error_greater_limit_max);
                   }
                   break;
               case PSB_PROTECTION_SET_I_SINK:
                   if (i_min_sink > new_value)
                   {
                       show_message_for_input_error_against_limit("A", i_min_sink.ToString(), language_general_limit_minimum, language_general_error_smaller_limit_min);
                   }
                   if (i_max_sink < new_value)
                   {
                       show_message_for_input_error_against_limit("A", i_max_sink.ToString(), language_general_limit_maximum, language_general_error_greater_limit_max);
                   }
                   break;
               case PSB_PROTECTION_SET_P_SINK:
                   if (p_max_sink < new_value)
                   {
                       show_message_for_input_error_against_limit(language_general_w, p_max_sink.ToString(), language_general_limit_maximum, language_general_error_greater_limit_max);
                   }
                   break; 
               // An unknown type only writes a debug line, and no dialog is shown.
               default:
                   System.Diagnostics.Debug.WriteLine("### Global ### check_limit_for_new_enter_value(PSB) type error");
                   break;
            }
       }

       /// <summary>
       /// Returns true only for access-mode codes 3, 6 and 18 through 23. Codes 0, 1, 2, 4 and 8,
       /// any unlisted code, and an exception from getAccessMode all give false; the last two also
       /// write a debug line.
       /// </summary>
       public static bool is_device_in_remote_usb_or_lan(int device_index)
       {
           bool remote_usb_or_lan = false;
           try
           {
               int accessMode = mDeviceInfo.getAccessMode(device_index);
               switch (accessMode)
               {
                   case 0:
                   case 1:
                   case 2:
                   case 4:
                   case 8:
                       {
                           remote_usb_or_lan = false;
                           break;
                       }
                   case 3:
                   case 6:
                   case 18:
                   case 19:
                   case 20:
                   case 21:
                   case 22:
                   case 23:
                       {
                           remote_usb_or_lan = true;
                           break;
                       }
                   default:
                       {
                           System.Diagnostics.Debug.WriteLine("### Global ### is_device_in_remote_usb_or_lan() accessMode error!");
                           remote_usb_or_lan = false;
                           break;
                       }
               }
               return remote_usb_or_lan;
           }
           catch
           {
               System.Diagnostics.Debug.WriteLine("### Global ### is_device_in_remote_usb_or_lan() exception!");
               return remote_usb_or_lan;
           }
       }

       /// <summary>
       /// Validates up to four function-generator times. The time picked by index must be non-zero
       /// and at most 6000000, and the sum of all four must also stay at or below 6000000. Each
       /// failure shows a dialog and returns false.
       /// </summary>
       public static bool fg_check_time_for_EL3000B_ms(double time1, double time2, double time3, double time4, int index)    // index used, if other time is enough. like in list mode.
       {
           double tmp_i = 0;

           // An index outside 1 to 4 leaves tmp_i at 0, so the call always fails with the
           // non-zero-time message.
           if (1 == index)
               tmp_i = time1;
           if (2 == index)
               tmp_i = time2;
           if (3 == index)
               tmp_i = time3;
           if (4 == index)
               tmp_i = time4;

           double max_time = 6000000;
           if (0 == tmp_i)
           {
               MessageBox.Show(language_fg_enter_non0_time);
               return false;
           }
           else if (tmp_i > max_time)
           {
               MessageBox.Show("Time is greater than maximum!");
               return false;
           }
           else
           {
               // The sum covers all four times regardless of index. For example, 1000, 2000, 0, 0
               // with index 1 passes, while 5000000 and 2000000 with index 1 fail on the total of
               // 7000000.
               double time_sum = time1 + time2 + time3 + time4;

               if (time_sum > max_time)
               {
                   MessageBox.Show("Total Time is greater than maximum!");
                   return false;
               }
               else
                   return true;
           }
       }

       /*
        * 字符转换函数，不能自动把其他字符转成char8编码对应的汉字！！！
                任意字符尽可能表现为ASCII编码，换句话说: 无论你输任何字符，他们在char8编码中都表现为ASCII编码，
                并且ascii范围的字符始终是ascii的样子。性质非常类似于utf8。
                不足为奇的是，iso88591与windows1252在大部分地区是相同的。
                如果生成的数据可见字符不是全英文，则显示乱码；如果是全英文则显示全英文。这也导致我们之前文件读写部分用的特别困难。
                所以说我们要用转换函数指定数据类型为char8。
        */
       public static string ASCII8ToString(byte[] ASCIIData)
       {
           // Latin-1 maps each byte 0 to 255 to the character with the same code, so every byte
           // becomes exactly one character and none is replaced. Byte 0x41 gives "A" and 0xE9
           // gives "é".
           Encoding latin1 = Encoding.GetEncoding("iso-8859-1");
           return latin1.GetString(ASCIIData);
       }

       /// <summary>
       /// Classifies a user file by its first relevant line. It returns 0 when that line's first
       /// ';'-separated field starts with '0', and 1 for any other first character, an empty file,
       /// or an empty first line. It returns 99 after showing an error dialog if parsing throws.
       /// </summary>
       public static int is_it_SCPI_user_file(string file_name)
       {
           int file_state = 1;
           // The file is opened outside the try block, so a missing or locked file throws to the
           // caller instead of producing 99.
           StreamReader reader = new StreamReader(System.IO.File.OpenRead(file_name));
           try
           {
               while (!reader.EndOfStream)
               {
                   string tmp_read = reader.ReadLine();
                   // An empty line ends the scan with file_state still at its initial 1.
                   if (tmp_read == "")
                   {
                       System.Diagnostics.Debug.WriteLine("### Global ### is_it_SCPI_user_file() Read empty line, break!");
                       break;
                   }

                   string[] tmp_read_line_array = tmp_read.Split(';');
                   string line_string = tmp_read_line_array[0];
                   // Lines whose first field contains WAIT anywhere are skipped, so a file that
                   // starts with WAIT lines is classified by its first non-WAIT line.
                   if (line_string.Contains("WAIT"))
                   {
                       continue;
                   }
                   else
                   {
                       // An empty first field, such as a line starting with ';', makes
                       // line_string[0] throw and leads to the 99 path.
                       string line_type = line_string[0].ToString();
                       if ("0" == line_type)  //Seq
                       {
                           file_state = 0;
                       }
                       else
                       {
                           file_state = 1;
                       }
                       break;
                   }
               }//whileloop

               // The reader is closed on both the normal path and the exception path before
               // returning.
               reader.Close();
               return file_state;
           }
           catch
           {
               System.Diagnostics.Debug.WriteLine("### Global ### is_it_SCPI_user_file() Parsing user file exception!");

               MessageBox.Show(language_terminal_user_file_error);

               reader.Close();
               return 99;
           }
       }

       /// <summary>
       /// Looks up the device's class ID in the parallel ClassId and ClassInfo tables. It stores
       /// field 1 of the matching ClassInfo entry, split on ':', into the shared
       /// GlobalVar.ClassInfo_HMI, and returns true when element 3 of that array is "1".
       /// </summary>
       public static bool is_it_HMI_external_flash(int device_index)
       {
           int tmp_id = mDeviceInfo.getClassID(device_index);
           // The loop does not stop at a match, so the last matching entry wins, and entries that
           // do not parse as int are skipped. If nothing matches, ClassInfo_HMI keeps whatever an
           // earlier call or other code left in it.
           for (int i = 0; i < GlobalVar.ClassId.Length; i++)
           {
               int cid;
               string tmp_cinfo = null;
               string[] tmp_read_line_array = new string[5];
               if (int.TryParse(GlobalVar.ClassId[i], out cid))
               {
                   if (tmp_id == cid)  //if this index is equal to Table:Id (for example, PS288 )
                   {
                       tmp_cinfo = GlobalVar.ClassInfo[i];
                       tmp_read_line_array = tmp_cinfo.Split(';');
                       // Example: the entry "x;a:b:c:1" yields ClassInfo_HMI = {a, b, c, 1} and a
                       // true result.
                       GlobalVar.ClassInfo_HMI = tmp_read_line_array[1].Split(':');
                   }
               }
           }
           // Element 3 must exist; a shorter or unset ClassInfo_HMI throws here, and this method
           // has no catch.
           string is_ext_flash = GlobalVar.ClassInfo_HMI[3];
           if ("1" == is_ext_flash)
           {
               System.Diagnostics.Debug.WriteLine("### Global ### It is External Flash for HMI!");
               return true;
           }
           else
               return false;
       }

       /// <summary>
       /// Detects a value gaining characters in its string form; for example, 9 to 10 goes from 1
       /// to 2 characters and gives true. Every character of decimal.ToString under the current
       /// culture counts, including the sign, the separator and trailing zeros kept by the
       /// decimal's scale.
       /// </summary>
       public static bool numeric_up_down_digit_increase(decimal previous_value, decimal next_value)
       {
           string str1 = next_value.ToString();
           string str2 = previous_value.ToString();
           int len1 = str1.Length;
           int len2 = str2.Length;

           if (len1 > len2)
               return true;
           else
               return false;
       }

       /// <summary>
       /// Mirrors the increase check, returning true when next_value's string is shorter (for
       /// example, 10 to 9). Both values are also written to the debug output.
       /// </summary>
       public static bool numeric_up_down_digit_decrease(decimal previous_value, decimal next_value)
       {
           string str1 = next_value.ToString();
           string str2 = previous_value.ToString();
           int len1 = str1.Length;
           int len2 = str2.Length;

           System.Diagnostics.Debug.WriteLine("### Global ### previous_value = {0}, next_value = {1}", previous_value, next_value);

           if (len1 < len2)
               return true;
           else
               return false;
       }

       /// <summary>
       /// Returns the up-down step as a power of ten chosen by the caret position in value_text, so
       /// that the digit just left of the caret is the one that changes. value_text must parse as a
       /// decimal under the current culture, or Convert.ToDecimal throws before any step is
       /// computed.
       /// </summary>
       public static decimal numeric_get_up_down_increment(string value_text, int terminal_caret_position)
       {
           decimal dec_1 = decimal.One;
           int pow = 0;
           decimal dec_10 = 10;
           decimal value_current = Convert.ToDecimal(value_text);

           int len_of_value_text = value_text.Length;
           string str_1 = value_text;
           string dot = ".";
           // A comma, if present, replaces the dot as the separator, so text containing both is
           // split at the comma.
           bool is_dot_support = str_1.Contains(dot);   // For Europe Device like PS's input.

           string dot2 = ",";
           bool is_dot_support2 = str_1.Contains(dot2);
           if (is_dot_support2) {
               dot = dot2;
               is_dot_support = is_dot_support2;
           }

           if (is_dot_support)
           {
               int dot_index = str_1.IndexOf(dot);
               // A caret at 0 or 1 steps the leading digit; "12.34" has dot_index 2, which gives
               // pow 1 and a step of 10.
               if (terminal_caret_position == 0 || 1 == terminal_caret_position)
               {
                   pow = dot_index - 1;
                   dec_10 = 10;
               }
               else if(terminal_caret_position > dot_index)
               {
                   // A caret right of the separator steps a fractional digit with factor 0.1,
                   // since new decimal(1,0,0,false,1) is 1 scaled by 10^-1. For "12.34", caret 4
                   // gives 0.1 and caret 5 gives 0.01, while caret 3, just after the separator,
                   // gives pow 0 and a step of 1.
                   pow = terminal_caret_position - dot_index - 1;
                   dec_10 = new decimal(1, 0, 0, false, 1);
               }
               else if (terminal_caret_position < dot_index)
               {
                   // A caret left of the separator steps a whole-number digit; for "123.4", caret
                   // 2 gives pow 1 and a step of 10, the tens digit.
                   pow = dot_index - terminal_caret_position;
                   dec_10 = 10;
               }
               else
               {
                   // A caret exactly at the separator steps the units digit; for example, "12.34"
                   // with caret 2 gives 1.
                   pow = 0;
                   dec_10 = decimal.One;
               }
           }
           else
           {
               if (terminal_caret_position == 0 || 1 == terminal_caret_position)         //number of integral part
               {
                   // Without a separator, a caret at 0 or 1 steps the leading digit; "1234" gives
                   // pow 3 and a step of 1000.
                   pow = len_of_value_text - 1;
                   dec_10 = 10;
               }
               else if (terminal_caret_position > len_of_value_text)
               {
                   // A caret past the end leaves pow at 0, so after the debug line the step falls
                   // back to 1.
                   System.Diagnostics.Debug.WriteLine("### Global ### terminal_get_up_down_increment() error!");
               }
               else if (terminal_caret_position < len_of_value_text)
               {
                   // For example, "1234" with caret 2 gives pow 2 and a step of 100, while caret 4
                   // (at the end) takes the next branch and gives 1.
                   pow = len_of_value_text - terminal_caret_position;
                   dec_10 = 10;
               }
               else
               {
                   pow = 0;
                   dec_10 = decimal.One;
               }
           }
           // The step is dec_10 raised to pow by repeated multiplication starting from 1, so pow 0
           // returns 1.
           for (int pow_index = 0; pow_index < pow; pow_index++)
                dec_1 *= dec_10;

           return dec_1;
       }

       /// <summary>
       /// Returns true when the device lacks resistance support or getOperation_Mode is false, and
       /// false only when both are true. This is the same pair of conditions under which the preset
       /// resistance getters show a value instead of N/A.
       /// </summary>
       public static bool resistance_not_support_or_UIP(int device_index)
       {
           bool isResistanceSupport = mDeviceInfo.getIsResistanceSupport(device_index);
           bool stateOfOperationMode = mDeviceInfo.getOperation_Mode(device_index);

           if (!isResistanceSupport)
               return true;

           if (!stateOfOperationMode)
               return true;

           return false;
       }

       /// <summary>
       /// Gives the float's raw 32-bit pattern in host byte order by copying the four BitConverter
       /// bytes and reading them back with BitConverter.ToUInt32; 1.0f gives 0x3F800000 on a
       /// little-endian host. Any exception yields 0.
       /// </summary>
       public static uint en50530_sas_convert_float_to_uint32(float this_float)
       {
           try
           {
               uint tmp_int = 0;
               byte[] bytes = new byte[4];
               int datalen = 4;
               byte[] tmp_float = BitConverter.GetBytes(this_float);

               for (int datai = 0; datai < datalen; datai++)
                   bytes[datai] = tmp_float[datai];

               tmp_int = BitConverter.ToUInt32(bytes, 0);
               return tmp_int;
           }
           catch
           {
               System.Diagnostics.Debug.WriteLine("### Global ### en50530_sas_convert_float_to_uint32() exception!");
               return 0;
           }
       }

       /// <summary>
       /// Formats the sink preset current by passing the nominal current alongside it to
       /// get_string_with_right_digit_point; any exception returns the empty string.
       /// </summary>
       public static string get_preset_current_psb_sink_string(int device_index)
       {
           string str = "";

           try
           {
               float nominalCurrent = mDeviceInfo.getNominalCurrent(device_index);
               str = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current,
                                                                            nominalCurrent,
                                                                            mDeviceInfo.getPresetCurrent_sink(device_index));

               return str;
           }
           catch
           {
               System.Diagnostics.Debug.WriteLine("### Global ### get_preset_current_psb_sink_string() exception!");
               return str;
           }
       }


       /// <summary>
       /// In sink mode the actual current is negated before formatting, so 5 A read back is
       /// formatted as -5; otherwise the value is formatted as read.
       /// </summary>
       public static string get_actual_current_psb_string(int device_index)
       {
           string str = "";

           try
           {
               bool stateOfOperationMode_sink = mDeviceInfo.getOperation_Mode_sink(device_index);
               float nominalCurrent = mDeviceInfo.getNominalCurrent(device_index);
               if (stateOfOperationMode_sink)   // show actual value as minus value, when superimposed sink ! 2018.01.12
               {
                   float tmp_sink_Iact = mDeviceInfo.getActualCurrent(device_index) * (-1);
                   str = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current,
                                                                                nominalCurrent,
                                                                                tmp_sink_Iact);
               }
               else
               {
                   str = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current,
                                                                                nominalCurrent,
                                                                                mDeviceInfo.getActualCurrent(device_index));
               }

               return str;
           }
           catch
           {
               System.Diagnostics.Debug.WriteLine("### Global ### get_actual_current_psb_string() exception!");
               return str;
           }
       }

       /// <summary>
       /// Follows the same pattern as the sink preset current getter, using the nominal power, the
       /// sink preset power and Output_Type.Power.
       /// </summary>
       public static string get_preset_power_psb_sink_string(int device_index)
       {
           string str = "";

           try
           {
               float nominalPower = mDeviceInfo.getNominalPower(device_index);
               str = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Power,
                                                                            nominalPower,
                                                                            mDeviceInfo.getPresetPower_sink(device_index));

               return str;
           }
           catch
           {
               System.Diagnostics.Debug.WriteLine("### Global ### get_preset_power_psb_sink_string() exception!");
               return str;
           }
       }

       /// <summary>
       /// Negates the actual power in sink mode like get_actual_current_psb_string, so 300 W read
       /// back is formatted as -300.
       /// </summary>
       public static string get_actual_power_psb_string(int device_index)
       {
           string str = "";

           try
           {
               bool stateOfOperationMode_sink = mDeviceInfo.getOperation_Mode_sink(device_index);
               float nominalPower = mDeviceInfo.getNominalPower(device_index);
               if (stateOfOperationMode_sink)   // show actual value as minus value, when superimposed sink ! 2018.01.12
               {
                   float tmp_sink_Pact = mDeviceInfo.getActualPower(device_index) * (-1);
                   str = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Power,
                                                                                nominalPower,
                                                                                tmp_sink_Pact);
               }
               else
               {
                   str = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Power,
                                                                                nominalPower,
                                                                                mDeviceInfo.getActualPower(device_index));
               }

               return str;
           }
           catch
           {
               System.Diagnostics.Debug.WriteLine("### Global ### get_actual_power_psb_string() exception!");
               return str;
           }
       }

       /// <summary>
       /// Returns "N/A" unless the device supports resistance and getOperation_Mode is true; only
       /// then is the sink preset resistance formatted against the maximum nominal resistance. An
       /// exception also leaves "N/A".
       /// </summary>
       public static string get_preset_resistance_psb_sink_string(int device_index)
       {
           string str = "N/A";
           try
           {
               bool isResistanceSupport = mDeviceInfo.getIsResistanceSupport(device_index);
               float nominalResistanceMax = mDeviceInfo.getNominalResistanceMax(device_index);
               if (isResistanceSupport)
               {
                   if (mDeviceInfo.getOperation_Mode(device_index))
                   {
                       str = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Resistance,
                                                                                nominalResistanceMax,
                                                                                mDeviceInfo.getPresetResistance_sink(device_index));
                   }
               }

               return str;
           }
           catch
           {
               System.Diagnostics.Debug.WriteLine("### Global ### get_preset_resistance_psb_sink_string() exception!");
               return str;
           }
       }

        // 仅根据当前功能工作在恒阻模式时设定出多大的阻值，以及当前的电压与电流，计算出实际的阻值。  如果当前功能不是恒阻模式，显示N/A.
       public static string get_actual_resistance_psb_string(int device_index)
       {
           // Support here comes from getIsResistanceActualSupport rather than the preset support
           // flag, and zero actual current shows "∞" without formatting. Otherwise the result is
           // the difference between actual and preset voltage divided by the current, or plain V/I
           // when the preset voltage is 0 or lies on the other side of the actual voltage.
           string str = "N/A";
           try
           {
               bool isResistanceSupport = mDeviceInfo.getIsResistanceActualSupport(device_index);
               float nominalResistanceMax = mDeviceInfo.getNominalResistanceMax(device_index);
               if (isResistanceSupport)
               {
                   if (mDeviceInfo.getOperation_Mode(device_index))
                   {
                       float actualVoltage = mDeviceInfo.getActualVoltage(device_index);
                       float presetVoltage = mDeviceInfo.getPresetVoltage(device_index);
                       float actualCurrent = mDeviceInfo.getActualCurrent(device_index);
                       float actualResistance = (float)0.0;
                       if (0 == actualCurrent)
                           str = "∞";
                       else
                       {
                           bool stateOfOperationMode_sink = mDeviceInfo.getOperation_Mode_sink(device_index);
                           if (stateOfOperationMode_sink)   // real resistance in superimposed sink mode
                           {
                               // Sink mode uses the rise above the preset: actual 48 V, preset 40
                               // V and 2 A give (48 - 40) / 2 = 4. With an actual 38 V below the
                               // preset, it falls back to 38 / 2 = 19.
                               if (0 != presetVoltage && presetVoltage <= actualVoltage)
                                   actualResistance = (actualVoltage - presetVoltage) / actualCurrent;
                               else
                                   actualResistance = actualVoltage / actualCurrent;
                           }
                           else
                           {
                               // Source mode uses the drop below the preset: preset 50 V, actual
                               // 48 V and 2 A give (50 - 48) / 2 = 1, and equal voltages give 0.
                               if (0 != presetVoltage && actualVoltage <= presetVoltage)
                                   actualResistance = (presetVoltage - actualVoltage) / actualCurrent;
                               else
                                   actualResistance = actualVoltage / actualCurrent;
                           }

                           // The result is formatted with Output_Type.Resistance_Actual, whereas
                           // get_actual_resistance_string uses Output_Type.Resistance.
                           str = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Resistance_Actual,
                                                       nominalResistanceMax,
                                                       actualResistance);
                       }
                   }
               }

               return str;
           }
           catch
           {
               System.Diagnostics.Debug.WriteLine("### Global ### get_actual_resistance_psb_string() exception!");
               return str;
           }
       }

       /// <summary>
       /// The plain source-side getters from here on share one pattern: read the nominal rating,
       /// pass it with the preset or actual value to get_string_with_right_digit_point, and return
       /// the empty string if any call throws.
       /// </summary>
       public static string get_preset_voltage_string(int device_index)
       {
           string str = "";

           try
           {
               float nominalVoltage = mDeviceInfo.getNominalVoltage(device_index);
               str = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Voltage,
                                                                            nominalVoltage,
                                                                            mDeviceInfo.getPresetVoltage(device_index));

               return str;
           }
           catch
           {
               System.Diagnostics.Debug.WriteLine("### Global ### get_preset_voltage_string() exception!");
               return str;
           }
       }

       public static string get_actual_voltage_string(int device_index)
       {
           string str = "";

           try
           {
               float nominalVoltage = mDeviceInfo.getNominalVoltage(device_index);
               str = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Voltage,
                                                                            nominalVoltage,
                                                                            mDeviceInfo.getActualVoltage(device_index));

               return str;
           }
           catch
           {
               System.Diagnostics.Debug.WriteLine("### Global ### get_actual_voltage_string() exception!");
               return str;
           }
       }

       public static string get_preset_current_string(int device_index)
       {
           string str = "";

           try
           {
               float nominalCurrent = mDeviceInfo.getNominalCurrent(device_index);
               str = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current,
                                                                            nominalCurrent,
                                                                            mDeviceInfo.getPresetCurrent(device_index));

               return str;
           }
           catch
           {
               System.Diagnostics.Debug.WriteLine("### Global ### get_preset_current_string() exception!");
               return str;
           }
       }

       /// <summary>
       /// Unlike get_actual_current_psb_string, this never negates the value, whatever the sink
       /// mode.
       /// </summary>
       public static string get_actual_current_string(int device_index)
       {
           string str = "";

           try
           {
               float nominalCurrent = mDeviceInfo.getNominalCurrent(device_index);
               str = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current,
                                                                            nominalCurrent,
                                                                            mDeviceInfo.getActualCurrent(device_index));

               return str;
           }
           catch
           {
               System.Diagnostics.Debug.WriteLine("### Global ### get_actual_current_string() exception!");
               return str;
           }
       }

       public static string get_preset_power_string(int device_index)
       {
           string str = "";

           try
           {
               float nominalPower = mDeviceInfo.getNominalPower(device_index);
               str = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Power,
                                                                            nominalPower,
                                                                            mDeviceInfo.getPresetPower(device_index));

               return str;
           }
           catch
           {
               System.Diagnostics.Debug.WriteLine("### Global ### get_preset_power_string() exception!");
               return str;
           }
       }

       /// <summary>
       /// This is also not negated in sink mode, in contrast to get_actual_power_psb_string.
       /// </summary>
       public static string get_actual_power_string(int device_index)
       {
           string str = "";

           try
           {
               float nominalPower = mDeviceInfo.getNominalPower(device_index);
               str = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Power,
                                                                            nominalPower,
                                                                            mDeviceInfo.getActualPower(device_index));

               return str;
           }
           catch
           {
               System.Diagnostics.Debug.WriteLine("### Global ### get_actual_power_string() exception!");
               return str;
           }
       }

       /// <summary>
       /// Uses the same N/A rule as get_preset_resistance_psb_sink_string, but formats the source
       /// preset resistance from getPresetResistance.
       /// </summary>
       public static string get_preset_resistance_string(int device_index)
       {
           string str = "N/A";
           try
           {
               bool isResistanceSupport = mDeviceInfo.getIsResistanceSupport(device_index);
               float nominalResistanceMax = mDeviceInfo.getNominalResistanceMax(device_index);
               if (isResistanceSupport)
               {
                   if (mDeviceInfo.getOperation_Mode(device_index))
                   {
                       str = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Resistance,
                                                                                nominalResistanceMax,
                                                                                mDeviceInfo.getPresetResistance(device_index));
                   }
               }

               return str;
           }
           catch
           {
               System.Diagnostics.Debug.WriteLine("### Global ### get_preset_resistance_string() exception!");
               return str;
           }
       }

        // 仅根据当前功能工作在恒阻模式时设定出多大的阻值，以及当前的电压与电流，计算出实际的阻值。  如果当前功能不是恒阻模式，显示N/A.
       public static string get_actual_resistance_string(int device_index)
       {
           // Computes plain V/I with no preset-voltage correction, so 24 V at 3 A gives 8. Zero
           // current shows "∞", and a false actual-resistance support flag or a false operation
           // mode leaves "N/A".
           string str = "N/A";
           try
           {
               bool isResistanceSupport = mDeviceInfo.getIsResistanceActualSupport(device_index);
               float nominalResistanceMax = mDeviceInfo.getNominalResistanceMax(device_index);
               if (isResistanceSupport)
               {
                   if (mDeviceInfo.getOperation_Mode(device_index))
                   {
                       float actualVoltage = mDeviceInfo.getActualVoltage(device_index);
                       float actualCurrent = mDeviceInfo.getActualCurrent(device_index);
                       if (0 == actualCurrent)
                           str = "∞";
                       else
                       {
                           float actualResistance = (float)0.0;
                           actualResistance = actualVoltage / actualCurrent;

                           str = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Resistance,
                                                       nominalResistanceMax,
                                                       actualResistance);
                       }
                   }
               }

               return str;
           }
           catch
           {
               System.Diagnostics.Debug.WriteLine("### Global ### get_actual_resistance_string() exception!");
               return str;
           }
       }
    }
}
