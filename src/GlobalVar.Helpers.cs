/*
 * Turns a delimited sequence file into row-aligned lists, either one shared set or one of four
 * numbered groups, and adds the helpers around that: time arithmetic, hex and address text
 * conversion, device header strings, numbered log file names, license bit checks and single Modbus
 * writes. Each sequence reader stores every row's fields as text while reading, closes the file,
 * and then parses those texts into numbers, on/off flags and millisecond intervals. The text lists
 * and number lists therefore line up by row index. All members are static and act on static lists
 * and settings of GlobalVar, so the multi-group reader clears its group through
 * multi_group_clear_sequence_data_list before appending. Many of the parsing helpers catch their
 * own exceptions, write a Debug line and return zero or an empty string instead of throwing.
 */
using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Net; 
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace Battery_Simulator
{
    internal partial class GlobalVar
    {
        /// <summary>
        /// Empties every numeric and text sequence list of one group, 1 to 4, so
        /// multi_group_make_sequence_data_list can append a new file from row 0. Any other number
        /// clears nothing and only writes a Debug line. The seq_file_with_R_gN flags are not
        /// touched, so whether the next read takes resistance columns still depends on them.
        /// </summary>
        public static void multi_group_clear_sequence_data_list(int group_number)
        {
            switch (group_number)
            {
                case 1:
                    list_seq_voltage_g1.Clear();
                    list_seq_current_g1.Clear();
                    list_seq_power_g1.Clear();
                    list_seq_output_g1.Clear();
                    list_seq_interval_ms_g1.Clear();
                    list_seq_resistance_g1.Clear();
                    list_seq_output_R_g1.Clear();

                    // The text lists are cleared as well, because the reader fills them by row
                    // index in step with the numeric lists.
                    list_seq_descript_str_g1.Clear();
                    list_seq_voltage_str_g1.Clear();
                    list_seq_current_str_g1.Clear();
                    list_seq_power_str_g1.Clear();
                    list_seq_output_str_g1.Clear();
                    list_seq_time_str_g1.Clear();
                    list_seq_resistance_str_g1.Clear();
                    list_seq_output_R_str_g1.Clear();
                    break;
                case 2:
                    list_seq_voltage_g2.Clear();
                    list_seq_current_g2.Clear();
                    list_seq_power_g2.Clear();
                    list_seq_output_g2.Clear();
                    list_seq_interval_ms_g2.Clear();
                    list_seq_resistance_g2.Clear();
                    list_seq_output_R_g2.Clear();

                    list_seq_descript_str_g2.Clear();
                    list_seq_voltage_str_g2.Clear();
                    list_seq_current_str_g2.Clear();
                    list_seq_power_str_g2.Clear();
                    list_seq_output_str_g2.Clear();
                    list_seq_time_str_g2.Clear();
                    list_seq_resistance_str_g2.Clear();
                    list_seq_output_R_str_g2.Clear();
                    break;
                case 3:
                    list_seq_voltage_g3.Clear();
                    list_seq_current_g3.Clear();
                    list_seq_power_g3.Clear();
                    list_seq_output_g3.Clear();
                    list_seq_interval_ms_g3.Clear();
                    list_seq_resistance_g3.Clear();
                    list_seq_output_R_g3.Clear();

                    list_seq_descript_str_g3.Clear();
                    list_seq_voltage_str_g3.Clear();
                    list_seq_current_str_g3.Clear();
                    list_seq_power_str_g3.Clear();
                    list_seq_output_str_g3.Clear();
                    list_seq_time_str_g3.Clear();
                    list_seq_resistance_str_g3.Clear();
                    list_seq_output_R_str_g3.Clear();
                    break;
                case 4:
                    list_seq_voltage_g4.Clear();
                    list_seq_current_g4.Clear();
                    list_seq_power_g4.Clear();
                    list_seq_output_g4.Clear();
                    list_seq_interval_ms_g4.Clear();
                    list_seq_resistance_g4.Clear();
                    list_seq_output_R_g4.Clear();

                    list_seq_descript_str_g4.Clear();
                    list_seq_voltage_str_g4.Clear();
                    list_seq_current_str_g4.Clear();
                    list_seq_power_str_g4.Clear();
                    list_seq_output_str_g4.Clear();
                    list_seq_time_str_g4.Clear();
                    list_seq_resistance_str_g4.Clear();
                    list_seq_output_R_str_g4.Clear();
                    break;
                default:
                    Debug.WriteLine("### Global ### multi_group_clear_sequence_data_list() error! group number = {0}", group_number);
                    break;
            }
        }
        /// <summary>
        /// Reads a sequence file into the shared, ungrouped lists and returns the number of data
        /// rows stored, or 0 when any number or time field fails to parse. Each row's fields are
        /// kept as text first and then converted in separate passes, one pass per kind of value. A
        /// file with only a header also returns 0, so the result alone does not tell an empty file
        /// from a parse failure.
        /// </summary>
        public static int make_sequence_data_list(string sequence_file_name)
        {
            // The decimal mark in the value fields is rewritten to the one is_it_german_decimal
            // asks for. True turns "." into ",", and false turns "," into ".". That way "1.5" and
            // "1,5" both reach float.Parse in the same form, and float.Parse reads them with the
            // current culture.
            bool germanDecimal = is_it_german_decimal();
            String old_decimal_string = "";
            String new_decimal_string = "";

            if (germanDecimal)
            {
                old_decimal_string = ".";
                new_decimal_string = ",";
            }
            else
            {
                old_decimal_string = ",";
                new_decimal_string = ".";
            }

            // Everything below only appends to the shared lists, so any reset has to happen here,
            // before the first row is read.
            clear_sequence_data_list();

            // The hour, minute, second and millisecond columns are kept apart as text until the
            // last pass turns them into one interval per row.
            List<string> list_hour = new List<string>();
            List<string> list_min = new List<string>();
            List<string> list_sec = new List<string>();
            List<string> list_ms = new List<string>();
            
            int lines = 0;

            // The file is opened outside the try, so a missing or locked file throws to the caller
            // instead of producing a 0 result.
            StreamReader myFile = new StreamReader(File.OpenRead(sequence_file_name));
            string line;

            float float_temp;
            int hour = 0;
            int min = 0;
            int sec = 0;
            int ms = 0;
            int interval_in_ms = 0;

            try
            {
                // The first line is read and dropped as a header.
                line = myFile.ReadLine();
                while (!myFile.EndOfStream)
                {
                    line = myFile.ReadLine();
                    // Every character of separate_symbol acts as a separator, and field 0 is never
                    // used. Field 1 is the description, 2 to 4 are voltage, current and power, 5
                    // is the output state, 6 to 9 are hours, minutes, seconds and milliseconds,
                    // and 10 and 11 are the R output state and resistance when seq_file_with_R is
                    // set. A row with too few fields throws, and reading stops at that row.
                    String[] tempStr = line.Split(separate_symbol.ToCharArray());

                    // Only the three value fields, and the resistance field below, get the decimal
                    // mark rewrite; the description and time fields are stored as read.
                    tempStr[2] = tempStr[2].Replace(old_decimal_string, new_decimal_string);
                    tempStr[3] = tempStr[3].Replace(old_decimal_string, new_decimal_string);
                    tempStr[4] = tempStr[4].Replace(old_decimal_string, new_decimal_string);
                    
                    list_seq_descript_str.Add(tempStr[1]);
                    list_seq_voltage_str.Add(tempStr[2]);
                    list_seq_current_str.Add(tempStr[3]);
                    list_seq_power_str.Add(tempStr[4]);
                    list_seq_output_str.Add(tempStr[5]);

                    // The display time joins the four time fields as "h:m:s,ms" with no padding,
                    // so fields 0, 1, 30 and 500 read "0:1:30,500".
                    String temp_time_str = tempStr[6] + ":" + tempStr[7] + ":" + tempStr[8] + "," + tempStr[9]; 
                    list_seq_time_str.Add(temp_time_str);

                    list_hour.Add(tempStr[6]);
                    list_min.Add(tempStr[7]);
                    list_sec.Add(tempStr[8]);
                    list_ms.Add(tempStr[9]);

                    // With seq_file_with_R a row also needs fields 10 and 11. If they are missing,
                    // the exception comes after the row's other columns were added but before
                    // lines++, so those lists hold one more entry than lines counts.
                    if (seq_file_with_R)
                    {
                        tempStr[11] = tempStr[11].Replace(old_decimal_string, new_decimal_string);
                        list_seq_output_R_str.Add(tempStr[10]);
                        list_seq_resistance_str.Add(tempStr[11]);
                    }

                    // lines counts only rows that got through every Add above, and all later
                    // passes loop up to this count.
                    lines++;
                }
            }
            catch
            {
                // A read or split failure stops reading but keeps the rows counted so far, and the
                // method goes on to parse them instead of returning.
                Debug.WriteLine("### Global ### make_sequence_data_list() readline exception!");
            }
            
            // Close runs whether or not the loop threw, since the catch does not leave the method.
            myFile.Close();

            float_temp = 0;
            // An empty voltage, current, power or resistance field becomes 0, and anything else
            // goes through float.Parse. One bad field, such as "abc" or "1.2.3", returns 0 at
            // once, leaving the numeric lists filled only for the earlier rows.
            for (int i = 0; i < lines; i++)
            {
                try
                {
                    if ("" == list_seq_voltage_str[i])
                    {
                        float_temp = 0;
                        list_seq_voltage.Add(float_temp);
                    }
                    else
                    {
                        float_temp = float.Parse(list_seq_voltage_str[i]);
                        list_seq_voltage.Add(float_temp);
                    }

                    if ("" == list_seq_current_str[i])
                    {
                        float_temp = 0;
                        list_seq_current.Add(float_temp);
                    }
                    else
                    {
                        float_temp = float.Parse(list_seq_current_str[i]);
                        list_seq_current.Add(float_temp);
                    }

                    if ("" == list_seq_power_str[i])
                    {
                        float_temp = 0;
                        list_seq_power.Add(float_temp);
                    }
                    else
                    {
                        float_temp = float.Parse(list_seq_power_str[i]);
                        list_seq_power.Add(float_temp);
                    }

                    // Resistance is parsed only when seq_file_with_R is set, so
                    // list_seq_resistance stays empty for files without the R columns.
                    if (seq_file_with_R)
                    {
                        if ("" == list_seq_resistance_str[i])
                        {
                            float_temp = 0;
                            list_seq_resistance.Add(float_temp);
                        }
                        else
                        {
                            float_temp = float.Parse(list_seq_resistance_str[i]);
                            list_seq_resistance.Add(float_temp);
                        }
                    }
                }
                catch
                {
                    Debug.WriteLine("### Global ### make_sequence_data_list() parcing exception!");
                    return 0;
                }
            }

            // Output flags compare the text exactly with "ON", case included, so "on", "On" or "
            // ON" all become false.
            for (int i = 0; i < lines; i++)
            {
                bool output = false;
                if ("ON" == list_seq_output_str[i])
                    output = true;
                else
                    output = false;

                list_seq_output.Add(output);
            }

            // The R output flags follow the same exact "ON" rule and are built only for files with
            // R columns.
            if (seq_file_with_R)
            {
                for (int i = 0; i < lines; i++)
                {
                    bool output = false;
                    if ("ON" == list_seq_output_R_str[i])
                        output = true;
                    else
                        output = false;

                    list_seq_output_R.Add(output);
                }
            }

            hour = 0;
            min = 0;
            sec = 0;
            ms = 0;
            interval_in_ms = 0;

            // Each row's four time fields are parsed as integers and combined by
            // calculate_time_in_ms; for example, 0, 1, 30 and 500 give 90,500. An empty or
            // non-numeric time field returns 0 without adding an interval for that row or any
            // later row.
            for (int i = 0; i < lines; i++)
            {
                try
                {
                    hour = int.Parse(list_hour[i]);
                    min = int.Parse(list_min[i]);
                    sec = int.Parse(list_sec[i]);
                    ms = int.Parse(list_ms[i]);
                    interval_in_ms = calculate_time_in_ms(hour, min, sec, ms);
                }
                catch
                {
                    Debug.WriteLine("### Global ### make_sequence_data_list() interval ms exception!");
                    return 0;
                }

                list_seq_interval_ms.Add(interval_in_ms);
            }
            
            return lines;
        }
        /// <summary>
        /// Uses the same file layout and decimal handling as make_sequence_data_list, but rows go
        /// into the lists of group 1 to 4. The R columns are governed by that group's
        /// seq_file_with_R_gN flag. Conversion runs as one pass per row rather than one pass per
        /// column, so a failure returns 0 with the earlier rows already stored in the group's
        /// numeric lists.
        /// </summary>
        public static int multi_group_make_sequence_data_list(string sequence_file_name, int group_number)
        {
            bool germanDecimal = is_it_german_decimal();
            String old_decimal_string = "";
            String new_decimal_string = "";

            if (germanDecimal)
            {
                old_decimal_string = ".";
                new_decimal_string = ",";
            }
            else
            {
                old_decimal_string = ",";
                new_decimal_string = ".";
            }
            
            // The group's lists are cleared before any row is appended, so loading a file again
            // does not stack its rows on the previous ones.
            multi_group_clear_sequence_data_list(group_number);

            List<string> list_hour = new List<string>();
            List<string> list_min = new List<string>();
            List<string> list_sec = new List<string>();
            List<string> list_ms = new List<string>();

            int lines = 0;

            StreamReader myFile = new StreamReader(File.OpenRead(sequence_file_name));
            string line;

            try
            {
                // The header line is skipped here too.
                line = myFile.ReadLine();
                while (!myFile.EndOfStream)
                {
                    line = myFile.ReadLine();
                    String[] tempStr = line.Split(separate_symbol.ToCharArray());

                    tempStr[2] = tempStr[2].Replace(old_decimal_string, new_decimal_string);
                    tempStr[3] = tempStr[3].Replace(old_decimal_string, new_decimal_string);
                    tempStr[4] = tempStr[4].Replace(old_decimal_string, new_decimal_string);

                    String temp_time_str = tempStr[6] + ":" + tempStr[7] + ":" + tempStr[8] + "," + tempStr[9];

                    // A group outside 1 to 4 stores no text, yet the time fields are still
                    // recorded and the row is still counted. The method then returns that row
                    // count even though nothing was kept.
                    switch (group_number)
                    {
                        case 1:
                            list_seq_descript_str_g1.Add(tempStr[1]);
                            list_seq_voltage_str_g1.Add(tempStr[2]);
                            list_seq_current_str_g1.Add(tempStr[3]);
                            list_seq_power_str_g1.Add(tempStr[4]);
                            list_seq_output_str_g1.Add(tempStr[5]);
                            list_seq_time_str_g1.Add(temp_time_str);
                           
                            break;
                        case 2:
                            list_seq_descript_str_g2.Add(tempStr[1]);
                            list_seq_voltage_str_g2.Add(tempStr[2]);
                            list_seq_current_str_g2.Add(tempStr[3]);
                            list_seq_power_str_g2.Add(tempStr[4]);
                            list_seq_output_str_g2.Add(tempStr[5]);
                            list_seq_time_str_g2.Add(temp_time_str);
                            break;
                        case 3:
                            list_seq_descript_str_g3.Add(tempStr[1]);
                            list_seq_voltage_str_g3.Add(tempStr[2]);
                            list_seq_current_str_g3.Add(tempStr[3]);
                            list_seq_power_str_g3.Add(tempStr[4]);
                            list_seq_output_str_g3.Add(tempStr[5]);
                            list_seq_time_str_g3.Add(temp_time_str);
                            break;
                        case 4:
                            list_seq_descript_str_g4.Add(tempStr[1]);
                            list_seq_voltage_str_g4.Add(tempStr[2]);
                            list_seq_current_str_g4.Add(tempStr[3]);
                            list_seq_power_str_g4.Add(tempStr[4]);
                            list_seq_output_str_g4.Add(tempStr[5]);
                            list_seq_time_str_g4.Add(temp_time_str);
                            break;
                        default:
                            Debug.WriteLine("### Multi Group ### multi_group_make_sequence_data_list() error! group number = {0}", group_number);
                            break;
                    }

                    list_hour.Add(tempStr[6]);
                    list_min.Add(tempStr[7]);
                    list_sec.Add(tempStr[8]);
                    list_ms.Add(tempStr[9]);
                    
                    // The resistance field is touched only for a group whose R flag is set, so
                    // files without fields 10 and 11 read fine for the other groups.
                    switch (group_number)
                    {
                        case 1:
                            if (seq_file_with_R_g1)
                            {
                                tempStr[11] = tempStr[11].Replace(old_decimal_string, new_decimal_string);
                                list_seq_output_R_str_g1.Add(tempStr[10]);
                                list_seq_resistance_str_g1.Add(tempStr[11]);
                            }
                            break;
                        case 2:
                            if (seq_file_with_R_g2)
                            {
                                tempStr[11] = tempStr[11].Replace(old_decimal_string, new_decimal_string);
                                list_seq_output_R_str_g2.Add(tempStr[10]);
                                list_seq_resistance_str_g2.Add(tempStr[11]);
                            }
                            break;
                        case 3:
                            if (seq_file_with_R_g3)
                            {
                                tempStr[11] = tempStr[11].Replace(old_decimal_string, new_decimal_string);
                                list_seq_output_R_str_g3.Add(tempStr[10]);
                                list_seq_resistance_str_g3.Add(tempStr[11]);
                            }
                            break;
                        case 4:
                            if (seq_file_with_R_g4)
                            {
                                tempStr[11] = tempStr[11].Replace(old_decimal_string, new_decimal_string);
                                list_seq_output_R_str_g4.Add(tempStr[10]);
                                list_seq_resistance_str_g4.Add(tempStr[11]);
                            }
                            break;
                        default:
                            Debug.WriteLine("### Multi Group ### multi_group_make_sequence_data_list() error 2! group number = {0}", group_number);
                            break;
                    }


                    // Rows that throw before this line are not counted. A failure in the R switch
                    // leaves that row's text columns in the group lists with no matching count.
                    lines++;
                }
            }
            catch
            {
                Debug.WriteLine("### Global ### make_sequence_data_list() readline exception!");
            }

            // The file is closed after the read loop whether or not the loop threw.
            myFile.Close();

            // These scratch values are reused across rows. resistance_str and output_R_str keep
            // their last value, but they are read only when the group's R flag is set, and in that
            // case they are reloaded on every row.
            string voltage_str = "";
            string current_str = "";
            string power_str = "";
            string output_str = "";

            float voltage = 0;
            float current = 0;
            float power = 0;

            bool output = false;

            string resistance_str="";
            float resistance = 0;
            
            string output_R_str = "";
            bool output_R = false;

            int hour = 0;
            int min = 0;
            int sec = 0;
            int ms = 0;
            int interval_in_ms = 0;

            // For each row the loop fetches the group's texts, turns empty fields into 0, parses
            // the rest with float.Parse, maps "ON" to true, builds the interval from the time
            // fields, and then appends everything to the group's numeric lists in the second
            // switch.
            for (int i = 0; i < lines; i++)
            {
                try
                {
                    switch (group_number)
                    {
                        case 1:
                            voltage_str = list_seq_voltage_str_g1[i];
                            current_str = list_seq_current_str_g1[i];
                            power_str = list_seq_power_str_g1[i];
                            output_str = list_seq_output_str_g1[i];
                            if (seq_file_with_R_g1)
                            {
                                resistance_str = list_seq_resistance_str_g1[i];
                                output_R_str = list_seq_output_R_str_g1[i];                                
                            }

                            break;
                        case 2:
                            voltage_str = list_seq_voltage_str_g2[i];
                            current_str = list_seq_current_str_g2[i];
                            power_str = list_seq_power_str_g2[i];
                            output_str = list_seq_output_str_g2[i];
                            if (seq_file_with_R_g2)
                            {
                                resistance_str = list_seq_resistance_str_g2[i];
                                output_R_str = list_seq_output_R_str_g2[i];
                            }

                            break;
                        case 3:
                            voltage_str = list_seq_voltage_str_g3[i];
                            current_str = list_seq_current_str_g3[i];
                            power_str = list_seq_power_str_g3[i];
                            output_str = list_seq_output_str_g3[i];
                            if (seq_file_with_R_g3)
                            {
                                resistance_str = list_seq_resistance_str_g3[i];
                                output_R_str = list_seq_output_R_str_g3[i];
                            }
                            break;
                        case 4:
                            voltage_str = list_seq_voltage_str_g4[i];
                            current_str = list_seq_current_str_g4[i];
                            power_str = list_seq_power_str_g4[i];
                            output_str = list_seq_output_str_g4[i];
                            if (seq_file_with_R_g4)
                            {
                                resistance_str = list_seq_resistance_str_g4[i];
                                output_R_str = list_seq_output_R_str_g4[i];
                            }
                            break;
                        // For an invalid group the strings keep their previous values, which are
                        // the initial empty strings on the first row. Parsing therefore goes on,
                        // but the second switch stores nothing.
                        default:
                            Debug.WriteLine("### Multi Group ### multi_group_make_sequence_data_list() error 3! group number = {0}", group_number);
                            break;
                    }

                    if ("" == voltage_str)
                        voltage = 0;
                    else
                        voltage = float.Parse(voltage_str);

                    if ("" == current_str)
                        current = 0;
                    else
                        current = float.Parse(current_str);


                    if ("" == power_str)
                        power = 0;
                    else
                        power = float.Parse(power_str);

                    if ("ON" == output_str)
                        output = true;
                    else
                        output = false;
                    
                    // Time fields are parsed here for every group, so a bad time field returns 0
                    // even when the row's values parsed.
                    hour = int.Parse(list_hour[i]);
                    min = int.Parse(list_min[i]);
                    sec = int.Parse(list_sec[i]);
                    ms = int.Parse(list_ms[i]);
                    interval_in_ms = calculate_time_in_ms(hour, min, sec, ms);

                    switch (group_number)
                    {
                        case 1:
                            list_seq_voltage_g1.Add(voltage);
                            list_seq_current_g1.Add(current);
                            list_seq_power_g1.Add(power);
                            list_seq_output_g1.Add(output);
                            if (seq_file_with_R_g1)
                            {
                                // Resistance is parsed only inside the group's branch, so an R
                                // field that cannot be parsed fails the row only when the group
                                // reads R columns.
                                if ("" == resistance_str)
                                    resistance = 0;
                                else
                                    resistance = float.Parse(resistance_str);

                                if ("ON" == output_R_str)
                                    output_R = true;
                                else
                                    output_R = false;

                                list_seq_resistance_g1.Add(resistance);
                                list_seq_output_R_g1.Add(output_R);
                            }

                            // The interval is added last in the branch. A resistance parse failure
                            // above therefore leaves this row with voltage, current, power and
                            // output entries but no interval.
                            list_seq_interval_ms_g1.Add(interval_in_ms);
                            break;
                        case 2:
                            list_seq_voltage_g2.Add(voltage);
                            list_seq_current_g2.Add(current);
                            list_seq_power_g2.Add(power);
                            list_seq_output_g2.Add(output);
                            if (seq_file_with_R_g2)
                            {
                                if ("" == resistance_str)
                                    resistance = 0;
                                else
                                    resistance = float.Parse(resistance_str);

                                if ("ON" == output_R_str)
                                    output_R = true;
                                else
                                    output_R = false;

                                list_seq_resistance_g2.Add(resistance);
                                list_seq_output_R_g2.Add(output_R);
                            }

                            list_seq_interval_ms_g2.Add(interval_in_ms);
                            break;
                        case 3:
                            list_seq_voltage_g3.Add(voltage);
                            list_seq_current_g3.Add(current);
                            list_seq_power_g3.Add(power);
                            list_seq_output_g3.Add(output);
                            if (seq_file_with_R_g3)
                            {
                                if ("" == resistance_str)
                                    resistance = 0;
                                else
                                    resistance = float.Parse(resistance_str);

                                if ("ON" == output_R_str)
                                    output_R = true;
                                else
                                    output_R = false;

                                list_seq_resistance_g3.Add(resistance);
                                list_seq_output_R_g3.Add(output_R);
                            }

                            list_seq_interval_ms_g3.Add(interval_in_ms);
                            break;
                        case 4:
                            list_seq_voltage_g4.Add(voltage);
                            list_seq_current_g4.Add(current);
                            list_seq_power_g4.Add(power);
                            list_seq_output_g4.Add(output);
                            if (seq_file_with_R_g4)
                            {
                                if ("" == resistance_str)
                                    resistance = 0;
                                else
                                    resistance = float.Parse(resistance_str);

                                if ("ON" == output_R_str)
                                    output_R = true;
                                else
                                    output_R = false;

                                list_seq_resistance_g4.Add(resistance);
                                list_seq_output_R_g4.Add(output_R);
                            }

                            list_seq_interval_ms_g4.Add(interval_in_ms);
                            break;
                        default:
                            Debug.WriteLine("### Multi Group ### multi_group_make_sequence_data_list() error 4! group number = {0}", group_number);
                            break;
                    }
                }
                catch
                {
                    // Any parse failure ends the method with 0. Whole and partial rows appended
                    // before it stay in the lists until the next clear.
                    Debug.WriteLine("### Global ### multi_group_make_sequence_data_list() parcing exception!");
                    return 0;
                }
            }
            
            return lines;
        }
        /// <summary>
        /// Combines hours, minutes, seconds and milliseconds into milliseconds without checking
        /// ranges, so 0 h 90 min is accepted as 5,400,000. For example, 1 h 2 min 3 s 4 ms gives
        /// 3,600,000 + 120,000 + 3,000 + 4 = 3,723,004. The sum is an int, which holds up to
        /// 2,147,483,647 ms, a little over 596 hours.
        /// </summary>
        public static int calculate_time_in_ms(int hour, int min, int sec, int ms)
        {
            int time_in_ms = 0;
            time_in_ms = hour * 60 * 60 * 1000;
            time_in_ms += min * 60 * 1000;
            time_in_ms += sec * 1000;
            time_in_ms += ms;

            return time_in_ms;
        }
        /// <summary>
        /// Example: 2 h 15 min gives 135.
        /// </summary>
        public static int calculate_time_in_minute(int hour, int min)
        {
            // Minutes are not limited to 0 to 59, so 1 h 75 min also gives 135.
            int time_in_minute = 0;
            time_in_minute = hour * 60;
            time_in_minute += min;

            return time_in_minute;
        }
        /// <summary>
        /// Uses the same sum as calculate_time_in_ms without the hour term, so 2 min 5 s 250 ms
        /// gives 125,250.
        /// </summary>
        public static int calculate_time_in_ms_without_hour(int min, int sec, int ms)
        {
            int time_in_ms = 0;
            time_in_ms += min * 60 * 1000;
            time_in_ms += sec * 1000;
            time_in_ms += ms;

            return time_in_ms;
        }
        /// <summary>
        /// Maps a numeric access mode to its text from the language_general_* strings. Codes 6 and
        /// 18 to 23 all share the language_general_rem_eth text. Codes 5, 7, 9 to 17 and any other
        /// value get language_general_unknown plus a Debug line.
        /// </summary>
        public static string get_access_string(int accessMode)
        {
            string access_mode_string = "";

            try
            {
                switch (accessMode)
                {
                    case 0:
                        access_mode_string = language_general_free;
                        break;
                    case 1:
                        access_mode_string = language_general_local;
                        break;
                    case 2:
                        access_mode_string = language_general_lock;
                        break;
                    case 3:
                        access_mode_string = language_general_rem_usb;
                        break;
                    case 4:
                        access_mode_string = language_general_rem_analog;
                        break;
                    case 6:
                    case 18:
                    case 19:
                    case 20:
                    case 21:
                    case 22:
                    case 23:
                        access_mode_string = language_general_rem_eth;
                        break;
                    case 8:
                        access_mode_string = language_general_rem_ms;
                        break;
                    default:
                        access_mode_string = language_general_unknown;
                        Debug.WriteLine("### Global ### Access mode error!");
                        break;
                }
            }
            catch
            {
                Debug.WriteLine("### Global ### get_access_string() exception!");
            }

            return access_mode_string;
        }
        /// <summary>
        /// Writes each character's code as uppercase hexadecimal without padding, each followed by
        /// a space, after removing newline characters. "Hi\n" gives "48 69 ", and a tab gives "9 ",
        /// so codes below 16 take a single digit. Carriage returns are kept. Null or empty input
        /// gives an empty string.
        /// </summary>
        public static string convert_string_to_ascii_hex(string input)
        {
            if (null == input || "" == input)
                return "";

            string temp_ascii_output="";

            try
            {
                input = input.Replace("\n", "");
                char[] ascii2hex = input.ToCharArray();

                foreach (char c in ascii2hex)
                {
                    // Convert.ToInt32 on a char gives its UTF-16 code, so characters above 255
                    // produce three or four digits.
                    int tmpValue = System.Convert.ToInt32(c);
                    string hexOutput = string.Format("{0:X}", tmpValue);
                    temp_ascii_output += hexOutput + " ";
                }
            }
            catch
            {
                Debug.WriteLine("### Global ### convert_string_to_ascii_hex() exception!");
            }

            return temp_ascii_output;
        }
        /// <summary>
        /// Drops a fixed 9 characters at the start and 6 at the end, then reads the rest as
        /// space-separated hex codes and builds one character per code. Input shorter than 15
        /// characters throws in Remove and gives an empty string. A token that is not valid hex
        /// stops decoding, and the method returns what was built so far.
        /// </summary>
        public static string convert_ascii_hex_to_string(string input)
        {
            string output_string = "";
            if (null == input || "" == input)
                return "";

            try
            {
                input = input.Remove(0, 9);
                input = input.Remove(input.Length - 6);
                string[] hexString = input.Split(' ');

                foreach (string s in hexString)
                {
                    int n = Convert.ToInt32(s, 16);
                    // Codes below 32 or from 127 up are replaced by the fixed code 46, so only
                    // codes 32 to 126 pass through unchanged.
                    if (n < 32 || n >= 127)
                        n = 46;
                    string tempStr = char.ConvertFromUtf32(n);
                    output_string = output_string + tempStr;
                }
            }
            catch
            {
                Debug.WriteLine("### Global ### convert_ascii_hex_to_string() exception!");
            }

            return output_string;
        }
        /// <summary>
        /// Finds the local Ethernet adapter that would be used to reach remote_ip_address and
        /// returns its name wrapped in double quotes. The adapter is found by matching the local
        /// address the system picks for that destination against each adapter's unicast addresses.
        /// </summary>
        public static string get_network_card_name(string remote_ip_address)
        {
            string networkCardName = "";

            try
            {
                // Connecting a UDP socket sends no data, but it makes the system choose the local
                // address it would route to this host, and LocalEndPoint then reports that
                // address.
                UdpClient c = new UdpClient(remote_ip_address, 1);
                IPAddress localAddress = ((IPEndPoint)c.Client.LocalEndPoint).Address;
                bool found = false;

                NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
                foreach (NetworkInterface n in networkInterfaces)
                {
                    IPInterfaceProperties ipProps = n.GetIPProperties();
                    UnicastIPAddressInformationCollection uniCast = ipProps.UnicastAddresses;

                    // found is tested at the top of the next pass, after that interface's
                    // properties were already read, so the loop stops one interface after the
                    // match.
                    if (found)
                    {
                        break;
                    }

                    int count = 0;
                    // Only interfaces of type Ethernet are compared, so a route through an adapter
                    // of any other type leaves the name empty.
                    if (n.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                    {
                        if (uniCast.Count > 0)
                        {
                            foreach (UnicastIPAddressInformation uni in uniCast)
                            {
                                count++;
                                if (uni.Address.Equals(localAddress))
                                {
                                    networkCardName = n.Name;
                                    found = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                // When no adapter matched, the result is just two quote characters. An exception
                // makes the catch return the name without quotes, which is empty unless the match
                // had already been made.
                networkCardName = "\"" + networkCardName + "\"";

                return networkCardName;
            }
            catch
            {
                Debug.WriteLine("### Global ### get_network_card_name() exception!");
                return networkCardName;
            }
        }
        /// <summary>
        /// Builds a header line as "model - serial @" followed by the COM port when getConnectType
        /// returns 1, or the IP for any other value. Then come " / ", the user text label, ": " and
        /// the text from get_user_text_for_app_header.
        /// </summary>
        public static string get_header_device_info(int device_index)
        {
            string model_serial = "";
            model_serial = mDeviceInfo.getModelName(device_index) + " - " + mDeviceInfo.getSerialNumber(device_index) + " @";
            if (mDeviceInfo.getConnectType(device_index) == 1)
            {
                model_serial += mDeviceInfo.getCOMPort(device_index);
            }
            else
            {
                model_serial += mDeviceInfo.getIP(device_index);
            }

            String user_text = get_user_text_for_app_header(device_index);
            model_serial = model_serial + " / " + language_general_user_text + ": " + user_text;

            return model_serial;
        }
        /// <summary>
        /// Returns the three firmware versions in one bracket, then a space, then nominal voltage,
        /// current and power in a second bracket, for example "[HMI: a - KE: b - DR: c] [60V - 10A
        /// - 600W]" when the unit strings are "V" and "W". The DR slot shows getFWVersion_LT. The
        /// current unit is fixed as "A", while the voltage and power units come from language
        /// strings.
        /// </summary>
        public static string get_header_device_spec(int device_index)
        {
            string device_spec = "";
            string fw_version = "[HMI: " 
                + mDeviceInfo.getFWVersion_HMI(device_index) 
                + " - KE: " 
                + mDeviceInfo.getFWVersion_KE(device_index) 
                + " - DR: " 
                + mDeviceInfo.getFWVersion_LT(device_index)
                +"] ";
            device_spec = "["
                + mDeviceInfo.getNominalVoltage(device_index).ToString() + language_general_v
                + " - "
                + mDeviceInfo.getNominalCurrent(device_index).ToString() + "A"
                + " - "
                + mDeviceInfo.getNominalPower(device_index).ToString() + language_general_w
                + "]";

            return fw_version+device_spec;
        }
        /// <summary>
        /// Formats a millisecond count as "hh:mm:ss,mmm" from the calculate_*_from_ms helpers; if
        /// they return 1, 2, 3 and 4, the text is "01:02:03,004". The "00" and "000" formats set
        /// only a minimum width, so an hour value of 123 prints all three digits.
        /// </summary>
        public static string convert_ms_to_time_string(int total_ms)
        {
            string time_string = "";

            int hour = calculate_hour_from_ms(total_ms);
            int minute = calculate_minute_from_ms(total_ms);
            int second = calculate_second_from_ms(total_ms);
            int ms = calculate_ms_from_ms(total_ms);
            time_string = hour.ToString("00") + ":" + minute.ToString("00") + ":" + second.ToString("00") + "," + ms.ToString("000");
                        
            return time_string;
        }
        /// <summary>
        /// Uses the same layout with a day field in front, "dd:hh:mm:ss,mmm". The hour comes from
        /// the same calculate_hour_from_ms used above, so how days and hours split depends on that
        /// helper.
        /// </summary>
        public static string convert_elapsed_ms_to_ddhhmmss(int total_ms)
        {
            string time_string = "";

            int day = calculate_day_from_ms(total_ms);
            int hour = calculate_hour_from_ms(total_ms);
            int minute = calculate_minute_from_ms(total_ms);
            int second = calculate_second_from_ms(total_ms);
            int ms = calculate_ms_from_ms(total_ms);

            time_string = day.ToString("00") + ":" + hour.ToString("00") + ":" + minute.ToString("00") + ":" + second.ToString("00") + "," + ms.ToString("000");

            return time_string;
        }
        /// <summary>
        /// Counts every line ReadLine returns, including the header, so a header plus 10 data rows
        /// gives 11. A last line without a line break still counts, and an empty file gives 0. A
        /// missing file throws to the caller, and the using block closes the reader either way.
        /// </summary>
        public static int get_file_line_number(string file_name)
        {
            int file_lines = 0;
            using (StreamReader readtext = File.OpenText(file_name))
            {
                while (readtext.ReadLine() != null)
                {
                    file_lines++;
                }
            }

            return file_lines;
        }
        /// <summary>
        /// Returns true for every device index.
        /// </summary>
        public static bool is_device_support_function_generator(int device_index)
        {
            return true;
        }
        /// <summary>
        /// Fills cmdbuf from index 0 and returns the length reported by modbus_crc16, which is
        /// handed index 6 after the two address and count words. For function 3, address 0x0100 and
        /// 2 registers, the bytes before the checksum are 00 03 01 00 00 02. cmdbuf must hold those
        /// 6 bytes plus whatever modbus_crc16 writes.
        /// </summary>
        public static int create_modbus_read_command(byte function_code, ushort Modbus_address, ushort reg_num, byte[] cmdbuf)
        {
            byte SLAVEADDRESS = 0;   // Slave address always 0x00
            /*  [ 1 byte Slave address ] [ 1 byte Function code ] [ 2 byte Start address ] [ 2 byte Number of points ] [ 2 byte Checksum ]  */
            /*      Read command will be 8 bytes                                                                                            */

            int index = 0;
            cmdbuf[index] = SLAVEADDRESS;
            index++;    // 1 byte Slave address

            cmdbuf[index] = function_code;
            index++;    // 1 byte function code

            index = assign_UInt16(cmdbuf, Modbus_address, index);   // 2 byte Start address
            index = assign_UInt16(cmdbuf, reg_num, index);          // 2 byte Number of points
            index = modbus_crc16(cmdbuf, index);                    // 2 byte CHKSUM
                        
            return index;
        }
        /// <summary>
        /// Writes val high byte first at pos and pos + 1 and returns pos + 2 so calls can chain.
        /// For example, 0x1234 at pos 2 stores 0x12 at 2 and 0x34 at 3 and returns 4.
        /// </summary>
        public static int assign_UInt16(byte[] buf, UInt16 val, int pos)
        {
            buf[pos + 0] = (byte)(val >> 8);
            buf[pos + 1] = (byte)val;
            return pos + 2;
        }
        /// <summary>
        /// The separator is set to a semicolon on every call, and both sequence readers split each
        /// row on each character of separate_symbol.
        /// </summary>
        public static void set_separator_symbol(Boolean US_Comma)
        {
            separate_symbol = ";";
        }
        /// <summary>
        /// Picks the next unused numbered log file name in the same folder. A name whose
        /// fourth-last character is "_" is treated as numbered: "run_007.x" gives base "run" and
        /// starts at 008, while "run.x" starts at "run_001". The extension always becomes
        /// logging_file_name_extension, and the folder is joined with a backslash.
        /// </summary>
        public static String create_logging_file_name_with_serial_num(String this_logging_file_name)
        {
            String dirName = Path.GetDirectoryName(this_logging_file_name);
            String fwm_file_name = Path.GetFileNameWithoutExtension(this_logging_file_name);
            String fwm_file_name_without_serial = fwm_file_name;
            String new_file_name = "";
            int serial_num = 1;

            String last_four_chars = fwm_file_name.Substring(Math.Max(0, fwm_file_name.Length - 4));
            String first_char = last_four_chars.Substring(0, 1);
            if ("_" == first_char)
            {
                String serial_string = fwm_file_name.Substring(Math.Max(0, fwm_file_name.Length - 3));
                int serial = 1;
                try
                {
                    // If the last three characters are not a number, as in "run_abc", the catch
                    // keeps serial 1 and the full name as base, giving "run_abc_001".
                    serial = Convert.ToInt32(serial_string) + 1;
                    fwm_file_name_without_serial = fwm_file_name.Remove(fwm_file_name.Length - 4);
                    serial_num = serial;
                }
                catch
                {
                    Debug.WriteLine("### Global ### create_logging_file_name_with_serial_num() exception! Set serial = 1");
                }
            }

            new_file_name = fwm_file_name_without_serial + "_" + serial_num.ToString("000") + logging_file_name_extension;
            String new_logging_file_name = dirName + "\\" + new_file_name;

            // Counts up while the name exists. Going past max_log_file_serial_num returns an empty
            // string, which callers have to treat as "no free name".
            while (File.Exists(new_logging_file_name))
            {
                serial_num++;

                if (serial_num > max_log_file_serial_num)
                {
                    new_logging_file_name = "";
                    return new_logging_file_name;
                }

                new_file_name = fwm_file_name_without_serial + "_" + serial_num.ToString("000") + logging_file_name_extension;
                new_logging_file_name = dirName + "\\" + new_file_name;
            }

            return new_logging_file_name;
        }
        /// <summary>
        /// Each license check needs license_valid and one bit of license_enabled_features: value 1
        /// for this method, 2 for is_license_support_fg and 4 for is_license_support_graph. With
        /// features set to 5, this method and is_license_support_graph return true and
        /// is_license_support_fg returns false.
        /// </summary>
        public static Boolean is_license_support_multi_control()
        {
            if (license_valid)
            {
                if ((license_enabled_features & 1) != 0)
                    return true;
            }
            return false;
        }
        public static Boolean is_license_support_fg()
        {
            if (license_valid)
                if ((license_enabled_features & 2) != 0)
                    return true;
            return false;
        }
        public static Boolean is_license_support_graph()
        {
            if (license_valid)
                if ((license_enabled_features & 4) != 0)
                    return true;
            return false;
        }
        /// <summary>
        /// Reads bytes 3 and 4 of a reply as one big-endian value. They are swapped before
        /// BitConverter, which uses the host byte order, so on a little-endian host the bytes 0x01,
        /// 0x02 give 258. The reply needs at least 5 bytes.
        /// </summary>
        public static ushort get_ushort_value(byte[] bytereceive)
        {
            byte[] u = new byte[2];
            u[0] = bytereceive[3];
            u[1] = bytereceive[4];
            Array.Reverse(u);
            return System.BitConverter.ToUInt16(u, 0);
        }
        /// <summary>
        /// Reads the same two bytes in the same order as a signed value, so 0xFF, 0xFE gives -2.
        /// </summary>
        public static short get_int16_value(byte[] bytereceive)
        {
            byte[] u = new byte[2];
            u[0] = bytereceive[3];
            u[1] = bytereceive[4];
            Array.Reverse(u);
            return System.BitConverter.ToInt16(u, 0);
        }
        public static UInt32 convert_address_string_to_uint32(string address)
        {
            try
            {
                string[] ip_address = address.Split('.');
                UInt32 ip_uint32 = (byte)(Convert.ToInt16(ip_address[0]));
                ip_uint32 <<= 8;
                ip_uint32 |= (byte)(Convert.ToInt16(ip_address[1]));
                ip_uint32 <<= 8;
                ip_uint32 |= (byte)(Convert.ToInt16(ip_address[2]));
                ip_uint32 <<= 8;
                ip_uint32 |= (byte)(Convert.ToInt16(ip_address[3]));

                return ip_uint32;
            }
            catch
            {
                Debug.WriteLine("### Global ### convert_address_string_to_uint32() exception!");
                return 0;
            }
        }
        /// <summary>
        /// Fills the first six bytes of input_array from dash-separated hex text such as
        /// "00-1A-2B-3C-4D-5E". On a bad part, the bytes before it are already written and the rest
        /// keep their old values. input_array needs at least 6 bytes.
        /// </summary>
        public static void convert_mac_string_to_array(string mac_string, byte[] input_array)
        {
            try
            {
                string[] mac_hex = mac_string.Split('-');
                input_array[0] = Convert.ToByte(mac_hex[0], 16);
                input_array[1] = Convert.ToByte(mac_hex[1], 16);
                input_array[2] = Convert.ToByte(mac_hex[2], 16);
                input_array[3] = Convert.ToByte(mac_hex[3], 16);
                input_array[4] = Convert.ToByte(mac_hex[4], 16);
                input_array[5] = Convert.ToByte(mac_hex[5], 16);
            }
            catch
            {
                Debug.WriteLine("### Global ### convert_mac_string_to_array() exception!");
            }
        }
        /// <summary>
        /// Removes "0x" or "0X" wherever they appear and parses the rest as hex, so "0x1F" gives
        /// 31. Text that is not hex, or that is above FFFF, gives 0, which cannot be told apart
        /// from "0".
        /// </summary>
        public static UInt16 convert_hex_string_to_uint16(string hex_string)
        {
            try
            {
                hex_string = hex_string.Replace("0x", "");
                hex_string = hex_string.Replace("0X", "");
                UInt16 hex_uint16 = Convert.ToUInt16(hex_string, 16); 
                return hex_uint16;
            }
            catch
            {
                Debug.WriteLine("### Global ### convert_hex_string_to_uint16() exception!");
                return 0;
            }
        }
        /// <summary>
        /// Reads bytes 3 to 6 as one big-endian 32-bit value; on a little-endian host, 00 01 00 00
        /// gives 65,536. The reply needs at least 7 bytes.
        /// </summary>
        public static UInt32 get_uint_value(byte[] bytereceive)
        {
            byte[] u = new byte[4];
            u[0] = bytereceive[3];
            u[1] = bytereceive[4];
            u[2] = bytereceive[5];
            u[3] = bytereceive[6];
            Array.Reverse(u);
            return System.BitConverter.ToUInt32(u, 0);
        }
        /// <summary>
        /// Copies the eleven values onto the matching arbitrary_para members one by one. phase
        /// takes a single value, while amplitude, frequency and offset each take a start and an end
        /// value.
        /// </summary>
        public static void set_arbitrary_para(FgArbitraryGraphPara arbitrary_para, double startAmp, double endAmp, double startFreq, double endFreq, double startOff, double endOff,
            double phase, double time, double seq_u, double seq_i, double seq_p)
        {
            arbitrary_para.startAmplitude = startAmp;
            arbitrary_para.endAmplitude = endAmp;
            arbitrary_para.startFrequency = startFreq;
            arbitrary_para.endFrequency = endFreq;
            arbitrary_para.phase = phase;
            arbitrary_para.startOffset = startOff;
            arbitrary_para.endOffset = endOff;
            arbitrary_para.time = time;
            arbitrary_para.sequence_u = seq_u;
            arbitrary_para.sequence_i = seq_i;
            arbitrary_para.sequence_p = seq_p;
        }
        /// <summary>
        /// Writes each byte as two lowercase hex digits plus a space, so {0x0A, 0xFF} gives "0a ff
        /// ". Unlike convert_string_to_ascii_hex, the digits here are padded and lowercase.
        /// </summary>
        public static string ByteArrayToString(byte[] ba)
        {
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach(byte b in ba)
                hex.AppendFormat("{0:x2} ", b);
            return hex.ToString();
        }

        /// <summary>
        /// Builds a write-single-coil command in a 1024-byte scratch buffer, copies out only the
        /// tmplen bytes that createMOBUSCommand reports, and sends it to the device at
        /// device_index. The write counts as failed when sendMOBUSCommand returns null or when the
        /// reply byte at MB_RET_Error_code_index is above 16.
        /// </summary>
        public static bool write_single_coil(int device_index, ushort data16, ushort modbus_addr)
        {
   
            byte[] tmpbuf = new byte[1024];
            int tmplen = mDeviceInfo.createMOBUSCommand(0, (int)CtrlCode.WRITE_SINGLE_COIL, modbus_addr, data16, tmpbuf);

            // The copy trims the command to its real length, so sendMOBUSCommand gets no trailing
            // scratch bytes.
            byte[] cmdbuf = new byte[tmplen];
            System.Array.Copy(tmpbuf, 0, cmdbuf, 0, tmplen);

            byte[] inputbuf = mDeviceInfo.sendMOBUSCommand(device_index, cmdbuf);

            // The null test comes first, so the error byte is read only from a reply that exists.
            if ((null == inputbuf) || inputbuf[MB_RET_Error_code_index] > 16)
            {
                Debug.WriteLine("### Global ### write_single_coil() reply error! Modbus address = {0}", modbus_addr);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Follows the same steps as write_single_coil using CtrlCode.WRITE_SINGLE_REGISTERS,
        /// carrying one 16-bit value.
        /// </summary>
        public static bool write_single_register(int device_index, ushort data16, ushort modbus_addr)
        {

            byte[] tmpbuf = new byte[1024];
            int tmplen = mDeviceInfo.createMOBUSCommand(0, (int)CtrlCode.WRITE_SINGLE_REGISTERS, modbus_addr, data16, tmpbuf);

            byte[] cmdbuf = new byte[tmplen];
            System.Array.Copy(tmpbuf, 0, cmdbuf, 0, tmplen);

            byte[] inputbuf = mDeviceInfo.sendMOBUSCommand(device_index, cmdbuf);

            if ((null == inputbuf) || inputbuf[MB_RET_Error_code_index] > 16)
            {
                Debug.WriteLine("### Global ### write_single_register() reply error! Modbus address = {0}", modbus_addr);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sends data32 through createMOBUSCommand_0x10 with CtrlCode.WRITE_MULTIPLE_REGISTERS,
        /// then judges the reply with the same null and error-byte test as the single writes.
        /// </summary>
        public static bool write_multiple_register_data_uint32(int device_index, UInt32 data32, ushort modbus_addr)
        {
            byte[] tmpbuf = new byte[1024];
            int tmplen = mDeviceInfo.createMOBUSCommand_0x10(0, (int)CtrlCode.WRITE_MULTIPLE_REGISTERS, modbus_addr, 4, 2, data32, tmpbuf);

            byte[] cmdbuf = new byte[tmplen];
            System.Array.Copy(tmpbuf, 0, cmdbuf, 0, tmplen);

            byte[] inputbuf = mDeviceInfo.sendMOBUSCommand(device_index, cmdbuf);

            if ((null == inputbuf) || inputbuf[MB_RET_Error_code_index] > 16)
            {
                Debug.WriteLine("### Global ### write_multiple_register_data_uint32() reply error! Modbus address = {0}", modbus_addr);
                return false;
            }

            return true;
        }
 
    }
}
