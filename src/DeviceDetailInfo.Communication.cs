/*
 * Polls and decodes a programmable power device over Modbus. Each request goes through
 * sendMOBUSCommand, over the serial link when _ConnectType is 1 and over the socket client
 * otherwise, and every reply is checked by check_ack_correct. The timer handler OnTimedEvent
 * pauses its timer and reads the preset block. It passes the data bytes to
 * refresh_preset_source_sink_value_by_rx_bytes, which splits them into per-quantity byte arrays
 * and converts each one through refresh_preset_source_sink_VAWR, and then it reads status and
 * actual values before re-enabling the timer. Repeated missed replies lead to a reachability check
 * through detect_device_exist. The flags _IsResistanceSupport and _IsPsbNegativeSupport choose
 * both the request and the reply layout, so those two choices must stay in step wherever they
 * appear.
 */
using System;

using System.Data;

using System.Linq;

using System.Text;

using System.Threading;

using System.Diagnostics;


using System.Windows.Forms;

using ZylSoft.Serial;




namespace Battery_Simulator

{
    public partial class DeviceDetailInfo

    {
        /// <summary>
        /// Decodes one preset quantity from its two-byte array, which must already hold the
        /// register high byte first. Array.Reverse works in place, so the array must be refilled
        /// before each call; a second call on the same bytes would decode the swapped value.
        /// Example on a little-endian host: bytes 0x12, 0x34 become 0x34, 0x12, and ToUInt16 gives
        /// 0x1234 (4660). That value is then scaled against the matching nominal and rounded to the
        /// digits for that output type.
        /// </summary>
        private void refresh_preset_source_sink_VAWR(GlobalVar.Preset_Source_Sink_VAWR type)
        {
            double value1 = 0;
            UInt16 value1_int = 0;
            switch (type)
            {
                case GlobalVar.Preset_Source_Sink_VAWR.Preset_Voltage_Source:
                    Array.Reverse(PVolArray);
                    value1_int = BitConverter.ToUInt16(PVolArray, 0);
                    value1 = GlobalVar.PercentValueToRealValue(value1_int, _NominalVoltage);
                    _PresetVoltage = GlobalVar.get_value_with_right_digit_point(GlobalVar.Output_Type.Voltage, _NominalVoltage, (float)value1);
                    break;
                case GlobalVar.Preset_Source_Sink_VAWR.Preset_Current_Source:
                    Array.Reverse(PCurArray);
                    value1_int = BitConverter.ToUInt16(PCurArray, 0);
                    value1 = GlobalVar.PercentValueToRealValue(value1_int, _NominalCurrent);
                    
                    _PresetCurrent = GlobalVar.get_value_with_right_digit_point(GlobalVar.Output_Type.Current, _NominalCurrent, (float)value1); 
                    break;
                case GlobalVar.Preset_Source_Sink_VAWR.Preset_Power_Source:
                    Array.Reverse(PPowArray);
                    value1_int = BitConverter.ToUInt16(PPowArray, 0);
                    value1 = GlobalVar.PercentValueToRealValue(value1_int, _NominalPower);

                    _PresetPower = GlobalVar.get_value_with_right_digit_point(GlobalVar.Output_Type.Power, _NominalPower, (float)value1);
                    break;
                // Resistance presets, both source and sink, are scaled against
                // _NominalResistanceMax.
                case GlobalVar.Preset_Source_Sink_VAWR.Preset_Resistance_Source:
                    Array.Reverse(PResArray);
                    value1_int = BitConverter.ToUInt16(PResArray, 0);
                    value1 = GlobalVar.PercentValueToRealValue(value1_int, _NominalResistanceMax);

                    _PresetResistance = GlobalVar.get_value_with_right_digit_point(GlobalVar.Output_Type.Resistance, _NominalResistanceMax, (float)value1);
                    break;
                // Sink cases write to the separate _sink fields, so source and sink presets of the
                // same quantity are kept apart.
                case GlobalVar.Preset_Source_Sink_VAWR.Preset_Power_Sink:
                    Array.Reverse(PresetPowSinkArray);
                    value1_int = BitConverter.ToUInt16(PresetPowSinkArray, 0);
                    value1 = GlobalVar.PercentValueToRealValue(value1_int, _NominalPower);

                    _PresetPower_sink = GlobalVar.get_value_with_right_digit_point(GlobalVar.Output_Type.Power, _NominalPower, (float)value1);
                    break;
                case GlobalVar.Preset_Source_Sink_VAWR.Preset_Current_Sink:
                    Array.Reverse(PresetCurSinkArray);
                    value1_int = BitConverter.ToUInt16(PresetCurSinkArray, 0);
                    value1 = GlobalVar.PercentValueToRealValue(value1_int, _NominalCurrent);

                    _PresetCurrent_sink = GlobalVar.get_value_with_right_digit_point(GlobalVar.Output_Type.Current, _NominalCurrent, (float)value1);
                    break;
                case GlobalVar.Preset_Source_Sink_VAWR.Preset_Resistance_Sink:
                    Array.Reverse(PresetResSinkArray);
                    value1_int = BitConverter.ToUInt16(PresetResSinkArray, 0);
                    value1 = GlobalVar.PercentValueToRealValue(value1_int, _NominalResistanceMax);

                    _PresetResistance_sink = GlobalVar.get_value_with_right_digit_point(GlobalVar.Output_Type.Resistance, _NominalResistanceMax, (float)value1);
                    break;
                // An unlisted type only logs a message; no preset field changes.
                default:
                    Debug.WriteLine("### Device ### set_preset_source_sink_VAWR() type error");
                    break;
            }
        }
        /// <summary>
        /// Splits the data bytes of a preset reply into the two-byte arrays and decodes each one.
        /// Temp1Array must hold at least 14 bytes when _IsPsbNegativeSupport is set, 8 when only
        /// _IsResistanceSupport is set, and 6 otherwise. Shorter input throws
        /// IndexOutOfRangeException, which every caller catches.
        /// </summary>
        private void refresh_preset_source_sink_value_by_rx_bytes(byte[] Temp1Array)
        {
            // Source/sink layout, 14 bytes in pairs: sink power, sink current, voltage, current,
            // power, resistance, and sink resistance last.
            if (_IsPsbNegativeSupport)
            {
                PresetPowSinkArray[0] = Temp1Array[0];
                PresetPowSinkArray[1] = Temp1Array[1];
                PresetCurSinkArray[0] = Temp1Array[2];
                PresetCurSinkArray[1] = Temp1Array[3];

                PVolArray[0] = Temp1Array[4];
                PVolArray[1] = Temp1Array[5];
                PCurArray[0] = Temp1Array[6];
                PCurArray[1] = Temp1Array[7];
                PPowArray[0] = Temp1Array[8];
                PPowArray[1] = Temp1Array[9];
                PResArray[0] = Temp1Array[10];
                PResArray[1] = Temp1Array[11];
                PresetResSinkArray[0] = Temp1Array[12];
                PresetResSinkArray[1] = Temp1Array[13];

                // Each decode runs once, after its array has been refilled above, as the in-place
                // reversal in refresh_preset_source_sink_VAWR requires; no sink voltage is
                // decoded.
                refresh_preset_source_sink_VAWR(GlobalVar.Preset_Source_Sink_VAWR.Preset_Voltage_Source);
                refresh_preset_source_sink_VAWR(GlobalVar.Preset_Source_Sink_VAWR.Preset_Current_Source);
                refresh_preset_source_sink_VAWR(GlobalVar.Preset_Source_Sink_VAWR.Preset_Power_Source);
                refresh_preset_source_sink_VAWR(GlobalVar.Preset_Source_Sink_VAWR.Preset_Resistance_Source);

                refresh_preset_source_sink_VAWR(GlobalVar.Preset_Source_Sink_VAWR.Preset_Current_Sink);
                refresh_preset_source_sink_VAWR(GlobalVar.Preset_Source_Sink_VAWR.Preset_Power_Sink);
                refresh_preset_source_sink_VAWR(GlobalVar.Preset_Source_Sink_VAWR.Preset_Resistance_Sink);
            }
            else
            {
                // Source-only layout: voltage, current and power, plus resistance in bytes 6 and 7
                // when resistance is supported.
                PVolArray[0] = Temp1Array[0];
                PVolArray[1] = Temp1Array[1];
                PCurArray[0] = Temp1Array[2];
                PCurArray[1] = Temp1Array[3];
                PPowArray[0] = Temp1Array[4];
                PPowArray[1] = Temp1Array[5];
                // Without resistance support, PResArray is neither refilled nor decoded, so
                // _PresetResistance keeps its earlier value.
                if (_IsResistanceSupport)
                {
                    PResArray[0] = Temp1Array[6];
                    PResArray[1] = Temp1Array[7];
                }

                refresh_preset_source_sink_VAWR(GlobalVar.Preset_Source_Sink_VAWR.Preset_Voltage_Source);
                refresh_preset_source_sink_VAWR(GlobalVar.Preset_Source_Sink_VAWR.Preset_Current_Source);
                refresh_preset_source_sink_VAWR(GlobalVar.Preset_Source_Sink_VAWR.Preset_Power_Source);
                if (_IsResistanceSupport)
                    refresh_preset_source_sink_VAWR(GlobalVar.Preset_Source_Sink_VAWR.Preset_Resistance_Source);
            }
        }
        /// <summary>
        /// Runs one polling cycle per timer tick. It turns the timer off while it works and turns
        /// it back on at most exits, so a slow serial or socket exchange cannot overlap the next
        /// tick. The order is: read the preset block, count missed reads toward a disconnect check,
        /// decode the presets, and read status and actual values. Then, unless a sequence or log is
        /// running, it reads control, mode and master/slave data.
        /// </summary>
        private void OnTimedEvent(Object source, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                if (timersTimer == null)
                {
                    Debug.WriteLine("### Device Timer ### null == timersTimer ! Ignore device status refresh!");
                    return;
                }
                // When _Enable is false, polling stops: the timer is switched off and this method
                // does not switch it back on. A completed cycle sets _Enable back to true on its
                // last line.
                if (!_Enable)
                {
                    timersTimer.Enabled = false;
                    return;
                }

                if (timersTimer == null)
                {
                    Debug.WriteLine("### Device Timer ### timer is closed 0.");
                    return;
                }
                // Turning the timer off here keeps ticks from re-entering while the Modbus
                // exchanges below are in progress.
                timersTimer.Enabled = false;
            }
            catch
            {
                // If pausing the timer throws, this tick is skipped, but the timer is turned back
                // on so polling continues.
                Debug.WriteLine("### Device Timer ### Start exception!" + _COMPort + _IPAddr);
                if (timersTimer == null)
                    Debug.WriteLine("### Device ### timer is closed 1.");
                else
                    timersTimer.Enabled = true;

                return;
            }

            byte[] txBytes1 = null;
            byte[] rxBytes1 = null;
            int ack_byte_len = 0;
            int start_index = 0;
            int end_index = 0;
            try
            {
                // The request is chosen by capability; _IsPsbNegativeSupport is checked last, so
                // it overrides the resistance choice.
                if (_IsResistanceSupport)
                    txBytes1 = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_PRESET_ALL_RESIS);
                else
                    txBytes1 = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_PRESET_ALL);
                
                if(_IsPsbNegativeSupport)
                    txBytes1 = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_SOURCE_SINK_PSB);

                // sendMOBUSCommand returns null both when no reply arrives and when the reply
                // fails check_ack_correct, so both count as a missed read.
                rxBytes1 = sendMOBUSCommand(txBytes1);

                if(rxBytes1 == null)
                {
                    Debug.WriteLine("### Device Timer ### Read Preset : null == bytereceive!" + _COMPort + " " + _IPAddr);
                    Debug.WriteLine("### Device Timer ### checkLiveCount = {0}", checkLiveCount);

                    // checkLiveCount counts consecutive missed reads, and any good reply resets it
                    // to zero below. Example: with a threshold of 3, the first two misses only
                    // re-enable the timer, and the third triggers the existence check.
                    checkLiveCount++;
                    if(checkLiveCount >= GlobalVar.disconnect_count_threshold)
                    {
                        // If the device is absent, disconnect_handler takes over. If it is still
                        // reachable, the link is closed, left idle for 200 ms, reopened, and the
                        // timer is re-enabled.
                        if (!detect_device_exist())
                        {
                            disconnect_handler();
                        }
                        else
                        {
                            Debug.WriteLine("### Device Timer ### False alarm for disconnect by device with index {0}!" + _COMPort + " " + _IPAddr, _index);
                            checkLiveCount = 0;
                            Debug.WriteLine("### Device Timer ### ------------> Close()");
                            Close();
                            Thread.Sleep(200);

                            Debug.WriteLine("### Device Timer ### ------------> Open()");
                            Open();
                            Debug.WriteLine("### Device Timer ### ------------> Reset Done!");
                            timersTimer.Enabled = true;
                        }
                        // Once the threshold is reached, whichever branch ran, the device is asked
                        // over SCPI whether its Modbus protocol is enabled. A reply containing
                        // DISABLE turns polling off, because every read in this handler uses
                        // Modbus.
                        string rt_val = "";
                        string sCmd = "SYSTEM:COMMUNICATE:PROTOCOL:MODBUS:ENABLE?";
                        // _ConnectType 1 sends through the serial object, and any other value uses
                        // the socket client, the same split as in sendMOBUSCommand.
                        if (_ConnectType == 1)
                            rt_val = mRS232.RS232sendSCPICommand(sCmd);
                        else
                            rt_val = mSocketClient.sendSCPICommand(sCmd);

                        if (rt_val.Contains("DISABLE"))
                        {
                            Debug.WriteLine("### Device Timer ### Close device timer for Modbus protocol is disabled!");
                            timersTimer.Enabled = false;
                            checkLiveCount = 0;
                        }
                    }
                    else
                        timersTimer.Enabled = true;

                    return;
                }
                else
                {
                    checkLiveCount = 0;
                }

                // Data byte counts per layout: 6 for three registers, 8 with resistance, and 14
                // with source/sink support. The PSB check again comes last, so it wins.
                int byte_cnt = 0;
                if (_IsResistanceSupport)
                    byte_cnt = 8;
                else
                    byte_cnt = 6;

                if (_IsPsbNegativeSupport)
                    byte_cnt = 14;

                byte[] temp1Array = new byte[byte_cnt];
                
                start_index = 5;
                end_index = byte_cnt + start_index;

                // Reply data starts at index 3, after the slave address, function code and byte
                // count of a Modbus read response. A reply shorter than byte_cnt + 3 bytes makes
                // this copy throw, and the catch below logs it and re-enables the timer.
                for (int i = 0; i < byte_cnt; i++)
                    temp1Array[i] = rxBytes1[3 + i];

                refresh_preset_source_sink_value_by_rx_bytes(temp1Array);
                
            }
            catch
            {
                Debug.WriteLine("### Device Timer ### Read Preset All exception!" + _COMPort + _IPAddr);

                if (timersTimer == null)
                    Debug.WriteLine("### Device Timer ### timer is closed 2.");
                else
                    timersTimer.Enabled = true;

                return;
            }
            // Status and actual values are read on every tick that got a good preset reply;
            // device_read_status_actual catches its own exceptions.
            device_read_status_actual();

            // While a sequence or log is running, either in multi-device mode or on this device,
            // the control and master/slave reads are skipped, so those ticks send fewer requests.
            if (GlobalVar.seq_or_log_running_in_multi == true)
            {

            }
            else
            {
                if (_SeqLogIsRunning)
                {
                }
                else
                {
                    try
                    {
                        // GET_CONTROL is sent only when at least one of the two flags that use its
                        // bits is set.
                        if ((_IsResistanceSupport == true) || (_IsMasterSlaveAdvanceSupport == true))
                        {
                            txBytes1 = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_CONTROL);
                            rxBytes1 = sendMOBUSCommand(txBytes1);
                            // The error-byte test is needed because check_ack_correct lets Modbus
                            // exception replies through as non-null.
                            if ((rxBytes1 == null) || (rxBytes1[GlobalVar.MB_RET_Error_code_index] > 0x10))
                            {
                                Debug.WriteLine("### Device ### Timer GET_CONTROL reply error!");
                            }
                            else
                            {
                                if (_IsResistanceSupport == true)
                                {
                                    // Bit 0x80 of reply byte 5 sets _Operation_Mode; all other
                                    // bits are ignored.
                                    if (0x80 == (rxBytes1[5] & 0x80))
                                        _Operation_Mode = true;
                                    else
                                        _Operation_Mode = false;
                                }
                                if (_IsMasterSlaveAdvanceSupport == true)
                                {
                                    // In reply byte 4, bit 0x01 marks master/slave as enabled, and
                                    // bits 0x03 both set mark this unit as master. For example,
                                    // 0x03 gives enabled and master, and 0x01 gives enabled only.
                                    if (0x01 == (rxBytes1[4] & 0x01))
                                        _Master_Slave_Enable = true;
                                    if (0x03 == (rxBytes1[4] & 0x03))
                                        _Master_Slave = true;
                                    else
                                        _Master_Slave = false;
                                    // The master/slave address is read only when this unit is both
                                    // enabled and master.
                                    if ((_Master_Slave_Enable == true) && (_Master_Slave == true))
                                    {
                                        txBytes1 = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_MASTER_SLAVE_ADDR);
                                        rxBytes1 = sendMOBUSCommand(txBytes1);
                                        if ((rxBytes1 == null) || (rxBytes1[GlobalVar.MB_RET_Error_code_index] > 0x10))
                                        {
                                            Debug.WriteLine("### Device ### Timer GET_MASTER_SLAVE_ADDR reply error!");
                                        }
                                        else
                                            _Master_Slave_Addr = GlobalVar.get_ushort_value(rxBytes1);
                                    }
                                    // The slave count from reply byte 4 is compared with the value
                                    // from the previous tick. Any difference sets
                                    // slave_count_change to true, and this method never sets it
                                    // back to false.
                                    int slave_count = 0;
                                    txBytes1 = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_MASTER_SLAVE_COUNT);
                                    rxBytes1 = sendMOBUSCommand(txBytes1);
                                    // A null reply makes this line throw, which ends the block in
                                    // the catch below.
                                    slave_count = rxBytes1[4];
                                    if (previous_slave_count != slave_count)
                                    {
                                        slave_count_change = true;
                                    }
                                    previous_slave_count = slave_count;
                                }
                            }
                        }
                    }
                    catch
                    {
                        Debug.WriteLine("### Device Timer ### timer read _Operation_Mode exception!");
                    }
                }
            }
            // Re-enables the timer at the end of every completed cycle, including one in which the
            // optional reads failed.
            try
            {
                if (timersTimer == null)
                    Debug.WriteLine("### Device Timer ### timer is closed 6.");
                else
                    timersTimer.Enabled = true;
            }
            catch
            {
                Debug.WriteLine("### Device Timer ### ------------> timer exception!");
            }
            _Enable = true;
        }
        /// <summary>
        /// Re-reads nominal values for master/slave operation: first read_nominal_value, then the
        /// slave count, then the resistance maximum and minimum. It returns true even when an
        /// exception was caught and the later values were not updated.
        /// </summary>
        public bool refresh_nominal_for_master_slave() // refresh for master slave
        {
            byte[] txBytes1 = null;
            byte[] rxBytes1 = null;

            byte[] temp1Array = null;
            float value1 = 0;
            try
            {
                bool receive_ok = true;
                read_nominal_value();

                int slave_count = 0;
                if (receive_ok)
                {
                    txBytes1 = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_MASTER_SLAVE_COUNT);
                    rxBytes1 = sendMOBUSCommand(txBytes1);
                    slave_count = rxBytes1[4];
                    // A count above 15 is reported to the user and clamped; for example, a
                    // reported 20 becomes 15.
                    if (slave_count > 15)
                    {
                        MessageBox.Show(GlobalVar.language_search_rs232_slave_count_ng);
                        slave_count = 15;
                    }
                    Debug.WriteLine("### Device ### RS232 slave count = {0}", slave_count);
                }

                // The reply carries eight data bytes from index 3: the maximum resistance as a
                // four-byte float, high byte first, followed by the minimum.
                txBytes1 = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_NOMINAL_RESISTANCE_MAX_MIN);
                rxBytes1 = sendMOBUSCommand(txBytes1);
                temp1Array = new byte[8];
                for (int i = 0; i < 8; i++)
                    temp1Array[i] = rxBytes1[3 + i];

                byte[] res_max_bytes = new byte[4];
                byte[] res_min_bytes = new byte[4];
                for (int i = 0; i < 4; i++)
                    res_max_bytes[i] = temp1Array[i];
                for (int i = 0; i < 4; i++)
                    res_min_bytes[i] = temp1Array[4 + i];

                // Reversing puts the high-byte-first float into the order BitConverter.ToSingle
                // reads on a little-endian host. For example, wire bytes 0x41, 0x20, 0x00, 0x00
                // decode to 10.0.
                Array.Reverse(res_max_bytes);
                value1 = BitConverter.ToSingle(res_max_bytes, 0);
                _NominalResistanceMax = value1; // R
                Debug.WriteLine("### Device ### _NominalResistanceMax = {0}", value1);

                Array.Reverse(res_min_bytes);
                value1 = BitConverter.ToSingle(res_min_bytes, 0);
                _NominalResistanceMin = value1;  // R
                Debug.WriteLine("### Device ### _NominalResistanceMin = {0}", value1);



            }
            catch
            {
                Debug.WriteLine("### Device ### read_and_set_nominal_values() exception!");
            }
            return true;
        }

        /// <summary>
        /// Sends one Modbus frame and returns the reply only when check_ack_correct accepts it;
        /// transport exceptions and rejected replies both come back as null. The result is also
        /// left in the shared byteReceive field, which each call overwrites.
        /// </summary>
        public byte[] sendMOBUSCommand(byte[] Cmp_TxData)
        {
            if (_ConnectType == 1)
            {
                try
                {
                    try
                    {
                        byteReceive = mRS232.RS232sendMOBUSCommand(Cmp_TxData);
                    }
                    catch
                    {
                        byteReceive = null;
                        Debug.WriteLine("### Device ### mRS232.RS232sendMOBUSCommand() exception!");
                    }
                }
                finally
                {

                }
            }
            else
            {
                try
                {
                    try
                    {
                        byteReceive = mSocketClient.sendMOBUSCommand(Cmp_TxData);
                    }
                    catch
                    {
                        byteReceive = null;
                        Debug.WriteLine("### Device ### mSocketClient.RS232sendMOBUSCommand() exception!");
                    }
                }
                finally
                {

                }
            }
            // Validation runs for both transports, after any exception has already set the reply
            // to null.
            if(!check_ack_correct(" ", " ", Cmp_TxData, byteReceive))
                byteReceive = null;

            return byteReceive;
        }

        /// <summary>
        /// Treats the frame as a Modbus exception reply when the byte at MB_RET_Error_code_index is
        /// above 0x10. In that case it logs the exception code from byte 2 and returns false;
        /// otherwise it returns true. rx_data must be long enough for both indexes.
        /// </summary>
        private bool check_error_response(byte[] rx_data)
        {
            if(rx_data[GlobalVar.MB_RET_Error_code_index] > 0x10) // error
            {
                UInt32 error_code = rx_data[2];
                switch (error_code)
                {
                    case 1: // Wrong function code
                        Debug.WriteLine("### Device ### Wrong Function Code!");
                        break;
                    case 2: // Invalid register address
                        Debug.WriteLine("### Device ### Invalid Register Address!");
                        break;
                    case 3: // Wrong data
                        Debug.WriteLine("### Device ### Wrong Data!");
                        break;
                    case 4: // Command could not be executed
                        Debug.WriteLine("### Device ### Command could not be executed!");
                        break;
                    case 5: // CRC16 checksum is wrong
                        Debug.WriteLine("### Device ### The CRC16 checksum is wrong!");
                        break;
                    case 7: // Access to a certain register is not allowed
                        Debug.WriteLine("### Device ### Access to a certain register is not allowed!");
                        break;
                    case 0x17: // Local lock is enabled
                        Debug.WriteLine("### Device ### Device is in local state!");
                        break;
                    default:
                        Debug.WriteLine("### Device ### Unknown Error! error_code = {0}", error_code);
                        break;
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// Decides whether a reply matches its request. It rejects null or empty replies, then
        /// checks the trailing two-byte CRC, then applies rules by the request's function code.
        /// Writes (0x05, 0x06, 0x10) must echo the request's first six bytes. Reads (0x01, 0x03)
        /// must match the slave address and function code and report a byte count of twice the
        /// requested register count. Any other function code is rejected.
        /// </summary>
        private bool check_ack_correct(string tx_time, string rx_time, byte[] tx_data, byte[] rx_data)
        {
            string str = "";
            if (tx_data == null)
            {
                str = "### Device ### tx_data is null with " + _COMPort + " " + _IPAddr;
                Debug.WriteLine(str);
                return false;
            }
            if (rx_data == null)
            {
                str = "### Device ### rx_data is null with " + _COMPort + " " + _IPAddr;
                Debug.WriteLine(str);
                Debug.WriteLine("### Device ### CMD reg address = {0:X} {1:X}", tx_data[2], tx_data[3]);
                return false;
            }
            if (rx_data.Length == 0)
            {
                str = "### Device ### Ack 0 bytes with " + _COMPort + " " + _IPAddr;
                Debug.WriteLine(str);
                return false;
            }
            // The scratch buffer is 512 bytes, so a reply longer than 514 bytes makes Array.Copy
            // throw and the catch rejects it. A one-byte reply gives a negative copy length and is
            // rejected the same way.
            byte[] ack_temp_array = new byte[512];
            int crc_ack = 0;
            int no_crc_length = rx_data.Length - 2;
            try
            {
                Array.Copy(rx_data, ack_temp_array, no_crc_length);
                // GlobalVar.modbus_crc16 runs over the reply without its last two bytes. The
                // reply's two trailing bytes are then compared with the bytes at the same
                // positions in the scratch buffer, and any difference rejects the reply.
                crc_ack = GlobalVar.modbus_crc16(ack_temp_array, no_crc_length);
                if ((rx_data[no_crc_length] != ack_temp_array[no_crc_length])
                    || (rx_data[no_crc_length + 1] != ack_temp_array[no_crc_length + 1]))
                {
                    Debug.WriteLine("### Device ### Checksum error!");
                    return false;
                }
            }
            catch
            {
                Debug.WriteLine("### Device ### Checksum exception!");
                return false;
            }

            if ((tx_data[1] == 0x05) || (tx_data[1] == 0x06)
                || (tx_data[1] == 0x10)) // Write CMD
            {
                // A Modbus exception reply to a write is logged with the register address from
                // request bytes 2 and 3 and then accepted. The caller therefore receives the
                // exception frame and must test the error byte itself.
                if (!check_error_response(rx_data))
                {
                    Debug.WriteLine("-------> WRITE error reg address = {0:X} {1:X}, index = {2}", tx_data[2], tx_data[3], _index);
                    return true;
                }

                // A good write reply echoes the slave address, function code, register address and
                // value or quantity, which are the request's first six bytes. For example, the
                // 0x06 request 01 06 00 10 00 05 needs a reply starting with those same six bytes.
                byte[] temp1_tx_array = new byte[6];
                byte[] temp1_rx_array = new byte[6];
                Array.Copy(tx_data, temp1_tx_array, 6);
                Array.Copy(rx_data, temp1_rx_array, 6);
                if (!temp1_tx_array.SequenceEqual(temp1_rx_array))
                {
                    Debug.WriteLine("### Device ### Write Ack Error!");
                    return false;
                }
            }
            else if ((tx_data[1] == 0x01) || (tx_data[1] == 0x03)) // Read CMD
            {
                // As with writes, an exception reply to a read is logged and returned as accepted,
                // so the callers' error-byte checks are what reject it.
                if (!check_error_response(rx_data))
                {
                    Debug.WriteLine("-------> READ error reg address = {0:X} {1:X}, index = {2}", tx_data[2], tx_data[3], _index);
                    return true;
                }
                if ((tx_data[0] != rx_data[0]) || (tx_data[1] != rx_data[1]))
                {
                    Debug.WriteLine("### Device ### Read CMD header bytes error!");
                    return false;
                }

                // Request byte 5 is the low byte of the register quantity, and each register is
                // two bytes. For example, reading 4 registers expects a byte count of 8 in reply
                // byte 2.
                int data_length = tx_data[5] * 2;
                int ack_data_length = rx_data[2];
                if (data_length != ack_data_length)
                {
                    Debug.WriteLine("### Device ### Read CMD ack length error!");
                    return false;
                }

            }
            else
            {
                Debug.WriteLine("### Device ### Modbus TX CMD function code error!");
                return false;
            }

            return true;
        }
        /// <summary>
        /// Sends an SCPI text command over the transport chosen by _ConnectType and returns its
        /// reply. It returns an empty string when that transport object is null; exceptions from
        /// the transport pass to the caller.
        /// </summary>
        public string sendSCPICommand(string cmd)
        {
            string str_value = "";
            try
            {
                if (_ConnectType == 1)
                {
                    if (mRS232 != null)
                    {
                        str_value = mRS232.RS232sendSCPICommand(cmd);
                    }
                }
                else
                {
                    if (mSocketClient != null)
                    {
                        str_value = mSocketClient.sendSCPICommand(cmd);
                    }
                }
            }
            finally
            {

            }
            return str_value;
        }
        /// <summary>
        /// Performs one pass of the timer's read sequence: the preset block, then status and actual
        /// values, then over-protection settings through device_read_OXP. Unlike the timer, it
        /// rejects any reply whose length is not exactly byte_cnt + 5 (three header bytes plus two
        /// CRC bytes). It does not touch checkLiveCount or the timer.
        /// </summary>
        public void read_device_status_preset_actual()
        {
            byte[] txBytes1 = null;
            if (_IsResistanceSupport)
                txBytes1 = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_PRESET_ALL_RESIS);
            else
                txBytes1 = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_PRESET_ALL);
            
            if(_IsPsbNegativeSupport)
                txBytes1 = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_SOURCE_SINK_PSB);

            byte[] rxBytes1 = sendMOBUSCommand(txBytes1);
            // Exception replies are rejected here by the error byte, because sendMOBUSCommand can
            // return them.
            if ((rxBytes1 == null) || (rxBytes1[GlobalVar.MB_RET_Error_code_index] > 0x10))
            {
                Debug.WriteLine("### Device ### read_device_status_preset_actual(GET_PRESET_ALL) read error! " + _COMPort + " " + _IPAddr);
                return;
            }
            int byte_cnt = 0;
            if (_IsResistanceSupport)
                byte_cnt = 8;
            else
                byte_cnt = 6;

            if (_IsPsbNegativeSupport)
                byte_cnt = 14;

            byte[] temp1Array = new byte[byte_cnt];

            int start_index = 5;
            int end_index = byte_cnt + start_index;

            // Exact length check: for example, with resistance support, 8 data bytes need a
            // 13-byte reply. A mismatch returns before the status read.
            if (rxBytes1.Length != (end_index))
            {
                Debug.WriteLine("### Device ### Read Preset : ack_byte_len != bytereceive.Length! " + _COMPort + _IPAddr);
                return;
            }

            try
            {
                for (int i = 0; i < byte_cnt; i++)
                {
                    temp1Array[i] = rxBytes1[3 + i];
                }
                refresh_preset_source_sink_value_by_rx_bytes(temp1Array);
            }
            catch
            {
                Debug.WriteLine("### Device ### Read Preset All exception!" + _COMPort + _IPAddr);
            }

            device_read_status_actual();
            try
            {
                device_read_OXP();
            }
            catch
            {
                Debug.WriteLine("### Device ### Read Over Protection exception!" + _COMPort + " " + _IPAddr);
            }
        }

        /// <summary>
        /// Performs the same preset and status read as read_device_status_preset_actual, but
        /// without the over-protection read.
        /// </summary>
        public void battery_simu_read_device_status_preset_actual()
        {
            byte[] txBytes1 = null;
            if (_IsResistanceSupport)
                txBytes1 = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_PRESET_ALL_RESIS);
            else
                txBytes1 = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_PRESET_ALL);

            if (_IsPsbNegativeSupport)
                txBytes1 = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_SOURCE_SINK_PSB);

            byte[] rxBytes1 = sendMOBUSCommand(txBytes1);
            if ((rxBytes1 == null) || (rxBytes1[GlobalVar.MB_RET_Error_code_index] > 0x10))
            {
                Debug.WriteLine("### Device ### battery_simu_read_device_status_preset_actual() read error! " + _COMPort + " " + _IPAddr);
                return;
            }
            int byte_cnt = 0;
            if (_IsResistanceSupport)
                byte_cnt = 8;
            else
                byte_cnt = 6;

            if (_IsPsbNegativeSupport)
                byte_cnt = 14;

            byte[] temp1Array = new byte[byte_cnt];

            int start_index = 5;
            int end_index = byte_cnt + start_index;

            if (rxBytes1.Length != (end_index))
            {
                Debug.WriteLine("### Device ### battery_simu_read_device_status_preset_actual() : ack_byte_len != bytereceive.Length! " + _COMPort + _IPAddr);
                return;
            }

            try
            {
                for (int i = 0; i < byte_cnt; i++)
                    temp1Array[i] = rxBytes1[3 + i];

                refresh_preset_source_sink_value_by_rx_bytes(temp1Array);
            }
            catch
            {
                Debug.WriteLine("### Device ### Read Preset All exception!" + _COMPort + _IPAddr);
            }

            device_read_status_actual();
        }

        /// <summary>
        /// Reads and decodes only the preset block, with the same request choice and exact-length
        /// rule as the other preset readers. It does not read status, and every failure ends in a
        /// log line.
        /// </summary>
        private void device_read_preset_values()
        {
            byte[] txBytes1 = null;
            try
            {
                if (_IsResistanceSupport)
                    txBytes1 = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_PRESET_ALL_RESIS);
                else
                    txBytes1 = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_PRESET_ALL);
                
                if (_IsPsbNegativeSupport)
                    txBytes1 = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_SOURCE_SINK_PSB);

                byte[] rxBytes1 = sendMOBUSCommand(txBytes1);
                
                if ((rxBytes1 == null) || (rxBytes1[GlobalVar.MB_RET_Error_code_index] > 0x10))
                {
                    Debug.WriteLine("### Device ### device_read_preset_values() read error! ");
                    return;
                }
                int byte_cnt = 0;
                if (_IsResistanceSupport)
                    byte_cnt = 8;
                else
                    byte_cnt = 6;

                if (_IsPsbNegativeSupport)
                    byte_cnt = 14;

                byte[] temp1Array = new byte[byte_cnt];
                
                int start_index = 5;
                int end_index = byte_cnt + start_index;

                if (rxBytes1.Length != (end_index))
                {
                    Debug.WriteLine("### Device ### device_read_preset_values() : ack_byte_len != bytereceive.Length! ");
                    return;
                }
                for (int i = 0; i < byte_cnt; i++)
                    temp1Array[i] = rxBytes1[3 + i];

                refresh_preset_source_sink_value_by_rx_bytes(temp1Array);
            }
            catch
            {
                Debug.WriteLine("### Device ### device_read_preset_values() exception!");
            }
        }
        /// <summary>
        /// Reads the status/actual block: ten data bytes, a four-byte status word followed by
        /// actual voltage, current and power as two-byte registers. On devices with
        /// _IsDevice10000Support it also reads a second four-byte status word. A failed first read
        /// only logs, and the second read is still attempted.
        /// </summary>
        public void device_read_status_actual()
        {
            byte[] txBytes1 = null;
            byte[] rxBytes1 = null;
            int ack_byte_len = 0;
            int start_index = 0;
            int end_index = 0;
            try
            {
                txBytes1 = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_STATUS_ACTUAL);
                rxBytes1 = sendMOBUSCommand(txBytes1);
                if ((rxBytes1 == null) || (rxBytes1[GlobalVar.MB_RET_Error_code_index] > 0x10))
                {
                    Debug.WriteLine("### Device ### device_read_status_actual() GET_STATUS_ACTUAL reply error!");
                }
                else
                {
                    // ack_byte_len of 10 is the data size of the GET_STATUS_ACTUAL reply, copied
                    // from index 3, after the Modbus header.
                    ack_byte_len = 10;
                    start_index = 5;
                    end_index = ack_byte_len + start_index;
                    for (int i = 0; i < ack_byte_len; i++)
                    {
                        TempArray10[i] = rxBytes1[3 + i];
                    }
                    // ack_byte_len - 6 selects the four status bytes.
                    for (int i = 0; i < (ack_byte_len - 6); i++)
                    {
                        StatusArray[i] = TempArray10[i];
                    }
                    AVolArray[0] = TempArray10[4];
                    AVolArray[1] = TempArray10[5];
                    ACurArray[0] = TempArray10[6];
                    ACurArray[1] = TempArray10[7];
                    APowArray[0] = TempArray10[8];
                    APowArray[1] = TempArray10[9];

                    // With StatusArray holding four bytes, reversing puts the last status byte
                    // received at index 0, and stemp reassembles the word in received order.
                    // Example: received 01 02 03 84 gives stemp 0x01020384. Then 0x84 gives access
                    // mode 0x04 and output on, 0x03 masked with 0x06 gives 0x02 (CR mode), and
                    // 0x02 sets _boolError.
                    Array.Reverse(StatusArray);
                    UInt32 stemp = 0;
                    stemp += ((UInt32)StatusArray[3] << 24);
                    stemp += ((UInt32)StatusArray[2] << 16);
                    stemp += ((UInt32)StatusArray[1] << 8);
                    stemp += (StatusArray[0]);
                    _DeviceState = stemp;

                    _AccessMode = StatusArray[0] & 0x1F;
                    if ((StatusArray[0] & 0x20) != 0)
                        _ConfigMode = true;
                    else
                        _ConfigMode = false;

                    if ((StatusArray[0] & 0x80) != 0)
                        _Output = true;
                    else
                        _Output = false;

                    // Bits 0x06 of StatusArray[1] select the regulation mode: 0x00 is CV, 0x02 is
                    // CR, 0x04 is CC and 0x06 is CP.
                    byte tmp = (byte)(StatusArray[1] & 0x06);
                    if (tmp == 0x00)
                        _DeviceMode = (int)GlobalVar.MODE_T.MODE_CV;
                    else if (tmp == 0x02)
                        _DeviceMode = (int)GlobalVar.MODE_T.MODE_CR;
                    else if (tmp == 0x04)
                        _DeviceMode = (int)GlobalVar.MODE_T.MODE_CC;
                    else if (tmp == 0x06)
                        _DeviceMode = (int)GlobalVar.MODE_T.MODE_CP;
                    // When output is off, MODE_OFF replaces the decoded mode, so the regulation
                    // mode shows only while output is on.
                    if (((StatusArray[0] & 0x80) == 0))
                    {
                        _DeviceMode = (int)GlobalVar.MODE_T.MODE_OFF;
                    }
                    if (StatusArray[2] != 0)
                        _boolError = true;
                    else
                        _boolError = false;

                    // Bit 0x10 of the same byte sets _Operation_Mode_sink, but only on source/sink
                    // devices; other devices keep the previous value.
                    if (_IsPsbNegativeSupport)
                    {
                        if ((StatusArray[1] & 0x10) != 0)
                            _Operation_Mode_sink = true;
                        else
                            _Operation_Mode_sink = false;
                    }

                    // Actual values use the same high-byte-first decoding as the presets. Each is
                    // kept unrounded in its _no_rounding field and rounded to the output type's
                    // digits in its main field.
                    UInt16 VALUE = 0;
                    Array.Reverse(AVolArray);
                    VALUE = BitConverter.ToUInt16(AVolArray, 0);
                    _ActualVoltage_no_rounding = (float)GlobalVar.PercentValueToRealValue(VALUE, Convert.ToDouble(_NominalVoltage));
                    
                    _ActualVoltage = _ActualVoltage_no_rounding;
                    _ActualVoltage = GlobalVar.get_value_with_right_digit_point(GlobalVar.Output_Type.Voltage, _NominalVoltage, _ActualVoltage);
                    
                    Array.Reverse(ACurArray);
                    VALUE = BitConverter.ToUInt16(ACurArray, 0);
                    _ActualCurrent_no_rounding = (float)GlobalVar.PercentValueToRealValue(VALUE, Convert.ToDouble(_NominalCurrent));
                    _ActualCurrent = _ActualCurrent_no_rounding;
                    _ActualCurrent = GlobalVar.get_value_with_right_digit_point(GlobalVar.Output_Type.Current, _NominalCurrent, _ActualCurrent);
                    
                    // When the user current override is enabled, _ActualCurrent reports
                    // device_battery_simu_user_current, while _ActualCurrent_no_rounding still
                    // holds the measured value.
                    if(device_battery_simu_user_current_enable)
                        _ActualCurrent = device_battery_simu_user_current;

                    Array.Reverse(APowArray);
                    VALUE = BitConverter.ToUInt16(APowArray, 0);
                    _ActualPower_no_rounding = (float)GlobalVar.PercentValueToRealValue(VALUE, Convert.ToDouble(_NominalPower));

                    _ActualPower = _ActualPower_no_rounding;
                    _ActualPower = GlobalVar.get_value_with_right_digit_point(GlobalVar.Output_Type.Power, _NominalPower, _ActualPower);
                }
                
                // The second status word is assembled the same way into _DeviceState2; a failed
                // read returns without changing it.
                if (_IsDevice10000Support)
                {
                    txBytes1 = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_STATUS2);
                    rxBytes1 = sendMOBUSCommand(txBytes1);
                    if ((rxBytes1 == null) || (rxBytes1[GlobalVar.MB_RET_Error_code_index] > 0x10))
                    {
                        Debug.WriteLine("### Device ### refreshDeviceStatus() GET_STATUS2 reply error!");
                        return;
                    }

                    ack_byte_len = 4;
                    start_index = 5;
                    end_index = ack_byte_len + start_index;
                    for (int i = 0; i < ack_byte_len; i++)
                    {
                        TempArray4[i] = rxBytes1[3 + i];
                    }
                    for (int i = 0; i < ack_byte_len; i++)
                    {
                        StatusArray[i] = TempArray4[i];
                    }
                    Array.Reverse(StatusArray);
                    UInt32 etemp = 0;
                    etemp += ((UInt32)StatusArray[3] << 24);
                    etemp += ((UInt32)StatusArray[2] << 16);
                    etemp += ((UInt32)StatusArray[1] << 8);
                    etemp += (StatusArray[0]);
                    _DeviceState2 = etemp;
                }

            }
            catch
            {
                Debug.WriteLine("### Device ### device_read_status_actual() exception!");
            }
        }
        /// <summary>
        /// Checks whether the device is still reachable. For _ConnectType 2 it pings _IPAddr with a
        /// 32-byte ASCII payload, no fragmentation and a 100 ms timeout, and tries a second time
        /// before reporting false. For any other type it closes the link, lists the system's serial
        /// ports, and reopens the link when a name contains _COMPort; if none matches, the link
        /// stays closed. Any exception yields false.
        /// </summary>
        public bool detect_device_exist()
        {
            bool bool_exist = false;
            try
            {
                if (2 == _ConnectType)
                {
                    // socket
                    System.Net.NetworkInformation.Ping _ping = new System.Net.NetworkInformation.Ping();//ping
                    System.Net.NetworkInformation.PingOptions option = new System.Net.NetworkInformation.PingOptions();
                    
                    option.DontFragment = true;
                    string data = "aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa";
                    byte[] payload = System.Text.Encoding.ASCII.GetBytes(data);
                    int timeout = 100;
                    
                    System.Net.NetworkInformation.PingReply reply = _ping.Send(_IPAddr, timeout, payload, option);
                    if (reply.Status == System.Net.NetworkInformation.IPStatus.Success)
                    {
                        bool_exist = true;
                    }
                    else
                    {
                        Debug.WriteLine("### Device ### Ping fail once with " + _IPAddr);

                        reply = _ping.Send(_IPAddr, timeout, payload, option);

                        if (reply.Status == System.Net.NetworkInformation.IPStatus.Success)
                        {
                            bool_exist = true;
                        }
                        else
                        {
                            Debug.WriteLine("### Device ### Ping fail twice with " + _IPAddr);
                            bool_exist = false;
                        }
                    }
                }
                else
                { 
                    Close();

                    string[] _comPortNames = SerialPort.GetExistingCommPortNames();
                    for (int i = 0; i < _comPortNames.Length; i++)
                    {
                        Debug.WriteLine("### Device ### Check comport: " + _comPortNames[i]);
                        // The match is a substring test, so a stored COM1 also matches COM10, and
                        // Open() runs once for each matching name.
                        if (_comPortNames[i].Contains(_COMPort))
                        {
                            bool_exist = true;
                            Open();
                        }
                    }
                }
                Debug.WriteLine("### Device ### device_exist = {0} ", bool_exist);
                return bool_exist;
            }
            catch
            {
                Debug.WriteLine("### Device ### detect_device_exist() exception!");
                return false;
            }
        }
        /// <summary>
        /// These getters return the fields directly. The array getters hand out the arrays
        /// themselves, so anything a caller writes into them changes this object's data.
        /// </summary>
        public int getEN50530SasStaticPvTech()
        {
            return en50530_sas_static_pv_tech;
        }

        public void setEN50530SasStaticPvTech(int value)
        {
            en50530_sas_static_pv_tech = value;
        }

        public int getEN50530SasEfficiencyEverySecCount()
        {
            return en50530_sas_efficiency_every_sec_count;
        }

        /// <summary>
        /// Returns en50530_sas_estimated_seconds_for_current_test under the name of a total count.
        /// </summary>
        public int getEN50530SasEfficiencyEverySecCountTotal()
        {
            return en50530_sas_estimated_seconds_for_current_test;
        }

        public float[] getEN50530SasEfficiencyEverySecArray()
        {
            return en50530_sas_efficiency_every_sec_array;
        }

        public float[] getEN50530SasEnergyEverySecArray()
        {
            return en50530_sas_energy_every_sec_array;
        }

        public int getEN50530SasPvRecordCount()
        {
            return en50530_sas_pv_record_count;
        }

        public int getEN50530SasStaticSettlingTime()
        {
            return en50530_sas_static_settling_time;
        }        
    }

}
