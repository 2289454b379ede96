/*
 * Refreshes this device object's cached settings by sending a fixed sequence of read commands to
 * the instrument and storing each decoded reply in private fields. It also exposes those and other
 * run-state fields through plain getter and setter pairs. read_all_device_status builds each
 * request with GlobalVar.ArabicNumStrToHexValue and sends it through sendMOBUSCommand. It then
 * decodes the reply either as a flag, where 0xFF means set, or with the GlobalVar value helpers.
 * Support flags such as _IsEthernetSupport, _IsMasterSlaveAdvanceSupport, _IsAnybusSupport and
 * _IsGpibSupport decide which sections run, so they must be set through their setters before a
 * refresh. Each section logs and moves on when an exception is thrown, but from the resistance
 * section onward a failed reply check returns from the whole method and leaves every later field
 * at its previous value.
 */
using System;
using System.Diagnostics; 

namespace Battery_Simulator
{
    public partial class DeviceDetailInfo
    {
        /// <summary>
        /// Reads the device configuration in a fixed order: nominal values, operating status,
        /// output-after-power-on, OXP, alarm and remote-off flags, Ethernet timeout, TCP/IP,
        /// analog, limit, detection, master/slave, resistance, voltage control speed, anybus and
        /// GPIB. A field whose read fails keeps the value it had before the call, so after a
        /// partial failure the object holds a mix of fresh and older values. Callers can tell this
        /// only from the Debug output.
        /// </summary>
        public void read_all_device_status()
        {
            // Power on state
            read_nominal_value();

            // One request buffer is reused for every read and rebuilt from a GlobalVar command
            // constant before each send.
            byte[] command;
            // Each send overwrites this reply buffer, so a reply has to be fully decoded into its
            // field before the next command goes out.
            byte[] byteReceive;

            #region NEW RESISTOR CONTROL
            // This first block checks neither for null nor for the error code. A null or short
            // reply makes the indexing throw, the catch below logs it, and every read after that
            // point in the block is skipped. The method then continues with the TCP/IP read.
            try
            {
                //Operation Mode
                device_read_status_actual();
                /*Output After Power-On*/
                command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_OUTPUT_AFTER_PO);
                // The reply is indexed directly, so a null reply from sendMOBUSCommand surfaces
                // here as an exception rather than as a logged read error.
                byteReceive = sendMOBUSCommand(command);
                // This flag is decoded from byte 4 and with the opposite sense to the other flags:
                // 0xFF gives false, and any other value, 0x00 for example, gives true.
                if ((byte)0xFF == byteReceive[4])
                {
                    _OutputAfterPowerOn = false;
                }
                else
                {
                    _OutputAfterPowerOn = true;
                }


                /*OXP*/
                device_read_OXP();

                /*Output After PF*/
                command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_OUTPUT_PF_ALARM);
                // This reply is decoded from byte 3, which is the position every later flag read
                // in this method uses.
                byteReceive = sendMOBUSCommand(command);
                // 0xFF at index 3 gives true and every other value gives false, so a reply
                // carrying 0x01 there still reads as false.
                if ((byte)0xFF == byteReceive[3])
                {
                    _OutputAfterPFAlarm = true;
                }
                else
                {
                    _OutputAfterPFAlarm = false;
                }

                /*Power After RemoteOFF*/
                command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_POWER_AFTER_REMOTE_OFF);
                // The remote-off flag is read after the PF-alarm flag. If an earlier read in this
                // block threw, this one is never sent.
                byteReceive = sendMOBUSCommand(command);
                if ((byte)0xFF == byteReceive[3])
                {
                    _OutputAfterRemote = true;
                }
                else
                {
                    _OutputAfterRemote = false;
                }


                //OT: Ethernet connection timeout
                command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_ETHERNET_CONNECT_TIMEOUT);
                byteReceive = sendMOBUSCommand(command);
                // The timeout is stored exactly as GlobalVar.get_ushort_value returns it, with no
                // range check or unit conversion here.
                _ethernet_connect_timeout = GlobalVar.get_ushort_value(byteReceive);





            }
            catch
            {
                // The log text names refreshDeviceStatus, so log searches for this block have to
                // use that string and not the method's own name.
                Debug.WriteLine("### Device ### refreshDeviceStatus() exception!");
            }
            #endregion NEW RESISTOR CONTROL
            /*ETHERNET CONNECTION*/

            if (_IsEthernetSupport) device_read_TCPIP(false);

            /*ANALOG CONTROL*/
            device_read_analog();

            /*limit &  fail action*/
            device_read_limit();

            /*Verify Detection*/
            device_read_detection();


            #region MASTER SLAVE REFRESH
            // With the advanced feature this block reads role, address, enable, share bus and init
            // status, and, when the init status is 0xFFFF, slave count and detected slaves. With
            // only basic support it reads just the share-bus flag. The termination and bias reads
            // depend on _IsDevice10000Support alone and run on either path. In this block a failed
            // reply is only logged and never ends the method.
            try
            {
                //master slave current/limit
                if (_IsMasterSlaveAdvanceSupport)
                {
                    #region Star
                    // Enable
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_MASTER_SLAVE);
                    // From here on, every checked read follows the same pattern: send, reject a
                    // bad reply, then decode byte 3 or a helper value into one field.
                    byteReceive = sendMOBUSCommand(command);
                    // A reply counts as failed when it is null or when its byte at
                    // MB_RET_Error_code_index is above 0x10. For example, 0x03 there passes and
                    // 0x83 fails. The null test comes first, so the index is never read on a null
                    // array.
                    if (null == byteReceive || byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                    {
                        // On failure _Master_Slave keeps its previous value, and the combined code
                        // derived below is then built from that older value.
                        Debug.WriteLine("### Device ### GET_MASTER_SLAVE = null!");
                    }
                    else
                    {
                        if ((byte)0xFF == byteReceive[3])
                        {
                            _Master_Slave = true;
                        }
                        else
                        {
                            _Master_Slave = false;
                        }
                    }

                    // Address read
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_MASTER_SLAVE_ADDR);
                    // The address read does not depend on the enable or role flags; it runs
                    // whenever the advanced feature is supported.
                    byteReceive = sendMOBUSCommand(command);
                    if (null == byteReceive || byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                    {
                        Debug.WriteLine("### Device ### GET_MASTER_SLAVE_ADDR = null!");
                    }
                    else
                    {
                        // The address is taken through GlobalVar.get_ushort_value, so it is an
                        // unsigned 16-bit value from 0 to 65535.
                        this._Master_Slave_Addr = GlobalVar.get_ushort_value(byteReceive);
                    }

                    // Enable read
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_MASTER_SLAVE_EN);
                    // The enable flag is read separately from the role flag above, and both feed
                    // the combined _Off_Master_Slave code.
                    byteReceive = sendMOBUSCommand(command);
                    if (null == byteReceive || byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                    {
                        Debug.WriteLine("### Device ### GET_MASTER_SLAVE_EN = null!");
                    }
                    else
                    {
                        if ((byte)0xFF == byteReceive[3])
                        {
                            _Master_Slave_Enable = true;
                        }
                        else
                        {
                            _Master_Slave_Enable = false;
                        }
                    }
                    // Both flags are folded into one code. When not enabled the code is 0 whatever
                    // _Master_Slave holds. When enabled with _Master_Slave true it is 1, and when
                    // enabled with _Master_Slave false it is 2. For example, enable 0xFF and role
                    // 0x00 give 2.
                    if (_Master_Slave_Enable)
                    {
                        if (_Master_Slave)
                        {
                            _Off_Master_Slave = 1;
                        }
                        else
                        {
                            _Off_Master_Slave = 2;
                        }
                    }
                    else
                    {
                        _Off_Master_Slave = 0;
                    }

                    // A copy of the freshly derived code is stored, so right after a refresh
                    // _Off_Master_Slave and _Off_Master_Slave_original are equal.
                    _Off_Master_Slave_original = _Off_Master_Slave;

                    #endregion

                    #region Advance
                    // The share-bus flag is read on the advanced path here and again on the basic
                    // path below; exactly one of the two runs per refresh.
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_MASTER_SLAVE_SHARE_BUS);
                    byteReceive = sendMOBUSCommand(command);
                    if (null == byteReceive || byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                    {
                        Debug.WriteLine("### Device ### GET_MASTER_SLAVE_SHARE_BUS = null!");
                    }
                    else
                    {
                        if ((byte)0xFF == byteReceive[3])
                        {
                            _Master_Slave_Share_Bus = true;
                        }
                        else
                        {
                            _Master_Slave_Share_Bus = false;
                        }
                    }

                    // Init status read
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_MASTER_SLAVE_INIT_STATUS);
                    // The init status is read as a 16-bit value and then compared against 0xFFFF
                    // as a whole, not decoded as a flag byte.
                    byteReceive = sendMOBUSCommand(command);
                    if (null == byteReceive || byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                    {
                        Debug.WriteLine("### Device ### GET_MASTER_SLAVE_INIT_STATUS = null!");
                    }
                    else
                    {
                        this._Master_Slave_Init_Status = GlobalVar.get_ushort_value(byteReceive);
                    }
                    // The count and detected-slave reads happen only when the init status equals
                    // 0xFFFF. Any other value skips them, and so does a failed init-status read
                    // that left an older value other than 0xFFFF. When skipped, _Slave_Number and
                    // _Slave_Detected keep their previous values.
                    if ((ushort)0xFFFF == _Master_Slave_Init_Status)
                    {
                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_MASTER_SLAVE_COUNT);
                        byteReceive = sendMOBUSCommand(command);
                        if (null == byteReceive || byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                        {
                            Debug.WriteLine("### Device ### GET_MASTER_SLAVE_COUNT = null!");
                        }
                        else
                        {
                            // The slave count is stored from GlobalVar.get_ushort_value without a
                            // range check.
                            this._Slave_Number = GlobalVar.get_ushort_value(byteReceive);
                        }
                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_MASTER_SLAVE_DETECTED);
                        byteReceive = sendMOBUSCommand(command);
                        if (null == byteReceive || byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                        {
                            Debug.WriteLine("### Device ### GET_MASTER_SLAVE_DETECTED = null!");
                        }
                        else
                        {
                            // This read uses this class's own get_uint_value rather than the
                            // GlobalVar helper used for the other multi-byte reads.
                            this._Slave_Detected = get_uint_value(byteReceive);
                        }
                        #endregion
                    }

                    // Nominal values are read a second time here, after the master/slave state has
                    // been stored, but only on the advanced path. On the other paths the read at
                    // the start of the method is the only one.
                    read_nominal_value();

                }
                else
                {
                    // The basic master/slave path: the only read here is the share-bus flag,
                    // decoded from byte 3 like the advanced path.
                    if (_IsMasterSlaveSupport)
                    {
                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_MASTER_SLAVE_SHARE_BUS);
                        byteReceive = sendMOBUSCommand(command);
                        if (null == byteReceive || byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                        {
                            Debug.WriteLine("### Device ### GET_MASTER_SLAVE_SHARE_BUS = null!");
                        }
                        else
                        {
                            if ((byte)0xFF == byteReceive[3])
                            {
                                _Master_Slave_Share_Bus = true;
                            }
                            else
                            {
                                _Master_Slave_Share_Bus = false;
                            }
                        }
                    }

                }
                // These two reads depend only on _IsDevice10000Support, so they run whether or not
                // any master/slave feature is supported.
                if (_IsDevice10000Support)
                {
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_MASTER_SLAVE_BUS_TERMINATION);
                    // Termination and bias each use the null or 0x10 error test, and a failure
                    // leaves the old flag and only logs.
                    byteReceive = sendMOBUSCommand(command);
                    if (null == byteReceive || byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                    {
                        Debug.WriteLine("### Device ### GET_MASTER_SLAVE_BUS_TERMINATION reply error!");
                    }
                    else
                    {
                        if ((byte)0xFF == byteReceive[3])
                        {
                            _Master_Slave_Bus_Termination = true;
                        }
                        else
                        {
                            _Master_Slave_Bus_Termination = false;
                        }
                    }

                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_MASTER_SLAVE_BUS_BIAS);
                    byteReceive = sendMOBUSCommand(command);
                    if (null == byteReceive || byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                    {
                        Debug.WriteLine("### Device ### GET_MASTER_SLAVE_BUS_BIAS reply error!");
                    }
                    else
                    {
                        if ((byte)0xFF == byteReceive[3])
                        {
                            _Master_Slave_Bus_Bias = true;
                        }
                        else
                        {
                            _Master_Slave_Bus_Bias = false;
                        }
                    }
                }

            }
            catch
            {
                // An exception anywhere in the master/slave block lands here. The rest of that
                // block is skipped, and the method carries on with the resistance section.
                Debug.WriteLine("### Device ### refreshDeviceStatus() exception with master/slave basic");
            }
            #endregion MASTER SLAVE REFRESH

            // From this point on, a failed reply check returns from the method, so voltage control
            // speed, anybus and GPIB are not read for that refresh. An exception is handled
            // differently: it is caught, and the next section still runs.
            try
            {
                if (_IsResistanceSupport)
                {
                    // The operation mode is read only when _IsResistanceSupport is set, and it is
                    // decoded from byte 3 like the other flags.
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_OPERATION_MODE);
                    byteReceive = sendMOBUSCommand(command);
                    if (null == byteReceive || byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                    {
                        // _COMPort and _IPAddr are concatenated directly; a null string
                        // contributes nothing to the concatenation, so the message still prints.
                        Debug.WriteLine("### Device ### refreshSetting(GlobalVar.GET_OPERATION_MODE) error! " + _COMPort + _IPAddr);
                        // Returning here skips every section below, even though they are
                        // independent of the operation mode.
                        return;
                    }
                    if ((byte)0xFF == byteReceive[3])
                    {
                        _Operation_Mode = true;
                    }
                    else
                    {
                        _Operation_Mode = false;
                    }
                }

            }
            catch
            {
                Debug.WriteLine("### Device ### refreshDeviceStatus() exception with resistance");
            }
            try
            {
                // This is gated by _IsResistanceActualSupport, a separate flag from the
                // _IsResistanceSupport that gates the operation mode read.
                if (_IsResistanceActualSupport)
                {

                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_VOLTAGE_CONTROL_SPEED);
                    byteReceive = sendMOBUSCommand(command);
                    if (null == byteReceive || byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                    {
                        Debug.WriteLine("### Device ### refreshSetting(_Voltage_Control_Speed) read error!" + _COMPort + _IPAddr);
                        // A failed read of this flag also ends the whole refresh, before any
                        // anybus or GPIB read.
                        return;
                    }
                    if ((byte)0xFF == byteReceive[3])
                    {
                        _Voltage_Control_Speed = true;
                    }
                    else
                    {
                        _Voltage_Control_Speed = false;
                    }

                }
            }
            catch
            {
                Debug.WriteLine("### Device ### refreshDeviceStatus() exception with _Voltage_Control_Speed");
            }
            // Each anybus sub-block tests anyBus_type itself and has its own catch. An exception
            // in one sub-block is logged and the next sub-block is still checked, while a failed
            // reply check returns from the method. PROFINET and PN_SLAVE share one sub-block and,
            // with the numeric codes below, also trigger the TCP/IP read.
            if (_IsAnybusSupport)
            {
                #region CAN
                try
                {
                    if (anybus_type.CAN == anyBus_type)
                    {
                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_ANYBUS_BAUDRATE);
                        byteReceive = sendMOBUSCommand(command);
                        if (byteReceive == null || byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                        {
                            Debug.WriteLine("### Device ### refreshSetting(CAN Baudrate) read error!" + _COMPort + _IPAddr);
                            return;
                        }
                        // The baud rate is kept as the single raw byte at index 4, with no mapping
                        // to a bit rate here. The CANopen, RS232 and PROFINET sub-blocks store it
                        // the same way.
                        anyBus_baudrate = byteReceive[4];

                        // The CAN flags that follow, ID format, termination and data length, are
                        // each decoded from byte 3, where 0xFF gives true.
                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_CAN_ID_FORMAT);
                        byteReceive = sendMOBUSCommand(command);
                        if (byteReceive == null || byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                        {
                            Debug.WriteLine("### Device ### refreshSetting(GET_CAN_ID_FORMAT) read error!" + _COMPort + _IPAddr);
                            return;
                        }
                        if ((byte)0xFF == byteReceive[3])
                        {
                            anyBus_can_id_format = true;
                        }
                        else
                        {
                            anyBus_can_id_format = false;
                        }

                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_CAN_TERMINATION);
                        byteReceive = sendMOBUSCommand(command);
                        if (byteReceive == null || byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                        {
                            Debug.WriteLine("### Device ### refreshSetting(GET_CAN_TERMINATION) read error!" + _COMPort + _IPAddr);
                            return;
                        }
                        if ((byte)0xFF == byteReceive[3])
                        {
                            anyBus_can_termination = true;
                        }
                        else
                        {
                            anyBus_can_termination = false;
                        }

                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_CAN_DATA_LEN);
                        byteReceive = sendMOBUSCommand(command);
                        if (byteReceive == null || byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                        {
                            Debug.WriteLine("### Device ### refreshSetting(GET_CAN_DATA_LEN) read error!" + _COMPort + _IPAddr);
                            return;
                        }
                        if ((byte)0xFF == byteReceive[3])
                        {
                            anyBus_can_data_len = true;
                        }
                        else
                        {
                            anyBus_can_data_len = false;
                        }

                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_CAN_BASE_ID);
                        byteReceive = sendMOBUSCommand(command);
                        if (byteReceive == null || byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                        {
                            Debug.WriteLine("### Device ### refreshSetting(GET_CAN_BASE_ID) read error!" + _COMPort + _IPAddr);
                            return;
                        }
                        // The base ID, broadcast ID and cyclic read/send values use
                        // GlobalVar.get_uint_value, so each is held as an unsigned 32-bit value.
                        anyBus_can_base_id = GlobalVar.get_uint_value(byteReceive);

                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_CAN_BROADCAST_ID);
                        byteReceive = sendMOBUSCommand(command);
                        if (byteReceive == null || byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                        {
                            Debug.WriteLine("### Device ### refreshSetting(GET_CAN_BROADCAST_ID) read error!" + _COMPort + _IPAddr);
                            return;
                        }
                        anyBus_can_broadcast_id = GlobalVar.get_uint_value(byteReceive);

                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_CAN_CYCLIC_READ);
                        byteReceive = sendMOBUSCommand(command);
                        if (byteReceive == null || byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                        {
                            Debug.WriteLine("### Device ### refreshSetting(GET_CAN_CYCLIC_READ) read error!" + _COMPort + _IPAddr);
                            return;
                        }
                        anyBus_can_cyclic_read = GlobalVar.get_uint_value(byteReceive);

                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_CAN_CYCLIC_SEND);
                        byteReceive = sendMOBUSCommand(command);
                        if (byteReceive == null || byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                        {
                            Debug.WriteLine("### Device ### refreshSetting(GET_CAN_CYCLIC_SEND) read error!" + _COMPort + _IPAddr);
                            return;
                        }
                        anyBus_can_cyclic_send = GlobalVar.get_uint_value(byteReceive);

                        // The cyclic read timing values are read in the order status, set, limit2,
                        // limit1, actual, each through get_ushort_value. A failure at any step
                        // returns and leaves the later ones unchanged.
                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_CAN_CYCLIC_READ_TIME_STATUS);
                        byteReceive = sendMOBUSCommand(command);
                        if (byteReceive == null || byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                        {
                            Debug.WriteLine("### Device ### refreshSetting(GET_CAN_CYCLIC_TIME_STATUS) read error!" + _COMPort + _IPAddr);
                            return;
                        }
                        anyBus_can_cyclic_read_time_status = GlobalVar.get_ushort_value(byteReceive);

                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_CAN_CYCLIC_READ_TIME_SET);
                        byteReceive = sendMOBUSCommand(command);
                        if (byteReceive == null || byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                        {
                            Debug.WriteLine("### Device ### refreshSetting(GET_CAN_CYCLIC_TIME_SET) read error!" + _COMPort + _IPAddr);
                            return;
                        }
                        anyBus_can_cyclic_read_time_set = GlobalVar.get_ushort_value(byteReceive);
                        // The value is logged in uppercase hex; for example, 500 is printed as
                        // 0x1F4.
                        Debug.WriteLine("### Device ### anyBus_can_cyclic_read_time_set = 0x{0:X}", anyBus_can_cyclic_read_time_set);

                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_CAN_CYCLIC_READ_TIME_LIMIT2);
                        byteReceive = sendMOBUSCommand(command);
                        if (byteReceive == null || byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                        {
                            Debug.WriteLine("### Device ### refreshSetting(GET_CAN_CYCLIC_TIME_LIMIT2) read error!" + _COMPort + _IPAddr);
                            return;
                        }
                        // Limit2 is read and stored before limit1, so if the limit1 read fails,
                        // limit2 is already fresh while limit1 keeps its old value.
                        anyBus_can_cyclic_read_time_limit2 = GlobalVar.get_ushort_value(byteReceive);

                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_CAN_CYCLIC_READ_TIME_LIMIT1);
                        byteReceive = sendMOBUSCommand(command);
                        if (byteReceive == null || byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                        {
                            Debug.WriteLine("### Device ### refreshSetting(GET_CAN_CYCLIC_TIME_LIMIT1) read error!" + _COMPort + _IPAddr);
                            return;
                        }
                        anyBus_can_cyclic_read_time_limit1 = GlobalVar.get_ushort_value(byteReceive);

                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_CAN_CYCLIC_READ_TIME_ACTUAL);
                        byteReceive = sendMOBUSCommand(command);
                        if (byteReceive == null || byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                        {
                            Debug.WriteLine("### Device ### refreshSetting(GET_CAN_CYCLIC_READ_TIME_ACTUAL) read error!" + _COMPort + _IPAddr);
                            return;
                        }
                        anyBus_can_cyclic_read_time_actual = GlobalVar.get_ushort_value(byteReceive);

                    }

                }
                catch
                {
                    Debug.WriteLine("### Device ### refreshDeviceStatus() CAN exception!");
                }
                #endregion
                #region CANopen
                try
                {
                    if (anybus_type.CANOPEN == anyBus_type)
                    {
                        // For CANopen only two values are read, the raw baud rate byte and the
                        // slave address.
                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_ANYBUS_BAUDRATE);
                        byteReceive = sendMOBUSCommand(command);
                        if (byteReceive == null || byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                        {
                            Debug.WriteLine("### Device ### refreshSetting(GET_ANYBUS_BAUDRATE) read error!" + _COMPort + _IPAddr);
                            return;
                        }
                        anyBus_baudrate = byteReceive[4];

                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_ANYBUS_SLAVE_ADDRESS);
                        byteReceive = sendMOBUSCommand(command);
                        if (byteReceive == null || byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                        {
                            Debug.WriteLine("### Device ### refreshSetting(GET_ANYBUS_SLAVE_ADDRESS) read error!" + _COMPort + _IPAddr);
                            return;
                        }
                        // The slave address is shared with the Profibus sub-block, which writes
                        // the same anyBus_slave_address field.
                        anyBus_slave_address = GlobalVar.get_ushort_value(byteReceive);
                        // Logged in decimal, unlike the hex-formatted values in the other
                        // sub-blocks.
                        Debug.WriteLine("### Device ### anyBus_slave_address = {0}", anyBus_slave_address);


                    }
                }
                catch
                {
                    Debug.WriteLine("### Device ### refreshDeviceStatus() CANopen exception!");
                }
                #endregion
                #region RS232
                try
                {
                    if (anybus_type.RS232 == anyBus_type)
                    {
                        // For RS232 the baud rate byte is read first and then the connection
                        // timeout, with the same failure handling as the CAN reads.
                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_ANYBUS_BAUDRATE);
                        byteReceive = sendMOBUSCommand(command);
                        if (byteReceive == null || byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                        {
                            Debug.WriteLine("### Device ### refreshSetting(RS232 Baudrate) read error!" + _COMPort + _IPAddr);
                            return;
                        }
                        anyBus_baudrate = byteReceive[4];

                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_CONNECTION_TIMEOUT_MS);
                        byteReceive = sendMOBUSCommand(command);
                        if (byteReceive == null || byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                        {
                            Debug.WriteLine("### Device ### refreshSetting(RS232 timeout) read error!" + _COMPort + _IPAddr);
                            return;
                        }
                        anyBus_connection_timeout_ms = GlobalVar.get_ushort_value(byteReceive);
                        // The timeout is logged in hex; for example, 1000 is printed as 0x3E8.
                        Debug.WriteLine("### Device ### anyBus_connection_timeout_ms = 0x{0:X}", anyBus_connection_timeout_ms);

                    }
                }
                catch
                {
                    Debug.WriteLine("### Device ### refreshDeviceStatus() RS232 exception!");
                }
                #endregion
                #region Profibus
                try
                {
                    if (anybus_type.PROFIBUS == anyBus_type)
                    {
                        // The four user text fields have no null or error-code check. Any
                        // exception from locating or decoding the text ends up in this sub-block's
                        // catch and skips the remaining Profibus reads.
                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_ANYBUS_USER_FUNCTION_TAG);
                        byteReceive = sendMOBUSCommand(command);
                        // The text starts at byte 3 of the reply and runs up to, but not
                        // including, the first zero byte found by GlobalVar.find_zero_byte_index.
                        int nStart = 3;
                        int nS = GlobalVar.find_zero_byte_index(byteReceive);
                        // For example, with the zero byte at index 9, bytes 3 to 8 are decoded as
                        // six UTF-8 bytes. If the index is below 3, the count is negative and
                        // GetString throws ArgumentOutOfRangeException, which the catch logs.
                        anyBus_user_function_tag = System.Text.Encoding.UTF8.GetString(byteReceive, nStart, nS - nStart);

                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_ANYBUS_USER_LOCATION_TAG);
                        byteReceive = sendMOBUSCommand(command);
                        nStart = 3;
                        nS = GlobalVar.find_zero_byte_index(byteReceive);
                        // The location tag is decoded the same way; nStart is reset to 3 for each
                        // string even though it never changes.
                        anyBus_user_location_tag = System.Text.Encoding.UTF8.GetString(byteReceive, nStart, nS - nStart);


                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_ANYBUS_USER_INSTALLATION_DATE);
                        byteReceive = sendMOBUSCommand(command);
                        nStart = 3;
                        nS = GlobalVar.find_zero_byte_index(byteReceive);
                        anyBus_user_installation_date = System.Text.Encoding.UTF8.GetString(byteReceive, nStart, nS - nStart);

                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_ANYBUS_USER_DESCRIPTION);
                        byteReceive = sendMOBUSCommand(command);
                        nStart = 3;
                        nS = GlobalVar.find_zero_byte_index(byteReceive);
                        anyBus_user_description = System.Text.Encoding.UTF8.GetString(byteReceive, nStart, nS - nStart);


                        // After the four strings, the ID number read goes back to the checked
                        // pattern, where a failed reply returns from the method.
                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_ANYBUS_PROFIBUS_ID_NUM);
                        byteReceive = sendMOBUSCommand(command);
                        if (byteReceive == null || byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                        {
                            Debug.WriteLine("### Device ### refreshSetting(GET_ANYBUS_PROFIBUS_ID_NUM) read error!" + _COMPort + _IPAddr);
                            return;
                        }
                        anyBus_profibus_id_number = GlobalVar.get_ushort_value(byteReceive);
                        // The ID number is logged in hex; for example, 4660 is printed as 0x1234.
                        Debug.WriteLine("### Device ### anyBus_profibus_id_number = 0x{0:X}", anyBus_profibus_id_number);

                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_ANYBUS_SLAVE_ADDRESS);
                        byteReceive = sendMOBUSCommand(command);
                        if (byteReceive == null || byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                        {
                            Debug.WriteLine("### Device ### refreshSetting(GET_ANYBUS_SLAVE_ADDRESS) read error!" + _COMPort + _IPAddr);
                            return;
                        }
                        // This writes the same anyBus_slave_address field as the CANopen
                        // sub-block.
                        anyBus_slave_address = GlobalVar.get_ushort_value(byteReceive);
                        Debug.WriteLine("### Device ### anyBus_slave_address = {0}", anyBus_slave_address);


                    }
                }
                catch
                {
                    // The log text says Profinet even though this catch belongs to the Profibus
                    // sub-block, so both sub-blocks produce the same message.
                    Debug.WriteLine("### Device ### refreshDeviceStatus() Profinet exception!");
                }
                #endregion
                #region Profinet
                try
                {
                    // PROFINET and PN_SLAVE share this sub-block, reading the same four user
                    // strings as Profibus plus the station name.
                    if ((anybus_type.PROFINET == anyBus_type) ||
                        (anybus_type.PN_SLAVE == anyBus_type))
                    {
                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_ANYBUS_USER_FUNCTION_TAG);
                        byteReceive = sendMOBUSCommand(command);
                        int nStart = 3;
                        int nS = GlobalVar.find_zero_byte_index(byteReceive);
                        anyBus_user_function_tag = System.Text.Encoding.UTF8.GetString(byteReceive, nStart, nS - nStart);

                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_ANYBUS_USER_LOCATION_TAG);
                        byteReceive = sendMOBUSCommand(command);
                        nStart = 3;
                        nS = GlobalVar.find_zero_byte_index(byteReceive);
                        anyBus_user_location_tag = System.Text.Encoding.UTF8.GetString(byteReceive, nStart, nS - nStart);


                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_ANYBUS_USER_INSTALLATION_DATE);
                        byteReceive = sendMOBUSCommand(command);
                        nStart = 3;
                        nS = GlobalVar.find_zero_byte_index(byteReceive);
                        anyBus_user_installation_date = System.Text.Encoding.UTF8.GetString(byteReceive, nStart, nS - nStart);

                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_ANYBUS_USER_DESCRIPTION);
                        byteReceive = sendMOBUSCommand(command);
                        nStart = 3;
                        nS = GlobalVar.find_zero_byte_index(byteReceive);
                        anyBus_user_description = System.Text.Encoding.UTF8.GetString(byteReceive, nStart, nS - nStart);

                        // The station name is decoded like the user tags, from byte 3 up to the
                        // first zero byte, with no reply check.
                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_PROFINET_STATION_NAME);
                        byteReceive = sendMOBUSCommand(command);
                        nStart = 3;
                        nS = GlobalVar.find_zero_byte_index(byteReceive);
                        anyBus_station_name = System.Text.Encoding.UTF8.GetString(byteReceive, nStart, nS - nStart);

                        // The baud rate is read last here, so a failure in any of the unchecked
                        // string reads above skips it through the catch.
                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_ANYBUS_BAUDRATE);
                        byteReceive = sendMOBUSCommand(command);
                        if (byteReceive == null || byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                        {
                            // The failure message reuses the CAN baud rate text, so log lines
                            // alone cannot tell this read from the CAN one.
                            Debug.WriteLine("### Device ### refreshSetting(CAN Baudrate) read error!" + _COMPort + _IPAddr);
                            return;
                        }
                        anyBus_baudrate = byteReceive[4];
                    }
                }
                catch
                {
                    Debug.WriteLine("### Device ### refreshDeviceStatus() Profinet exception!");
                }
                #endregion

                #region ethernet loading
                try
                {
                    // The numeric type codes 18, 22, 20 and 21, together with PROFINET and
                    // PN_SLAVE, select the anybus TCP/IP read, which is called with true, unlike
                    // the Ethernet read earlier in the method.
                    if ((18 == anyBus_type) ||
                        (22 == anyBus_type) ||
                        (20 == anyBus_type) ||
                        (21 == anyBus_type) ||
                        (anybus_type.PROFINET == anyBus_type) ||
                        (anybus_type.PN_SLAVE == anyBus_type))
                    {
                        device_read_TCPIP(true);
                    }
                }
                catch
                {
                    // An exception from device_read_TCPIP(true) is logged here, and the GPIB
                    // section still runs afterwards.
                    Debug.WriteLine("### Device ### refreshDeviceStatus() ANYBUS_TYPE_ETHERNET1 2 exception!");
                }


                #endregion
            }
            // GPIB is read last, so it is skipped whenever any earlier checked read returned from
            // the method.
            if (_IsGpibSupport)
            {
                try
                {
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_GPIB_ADDRESS);
                    byteReceive = sendMOBUSCommand(command);
                    if (byteReceive == null || byteReceive[GlobalVar.MB_RET_Error_code_index] > 0x10)
                    {
                        Debug.WriteLine("### Device ### refreshSetting(GET_GPIB_ADDRESS) read error!" + _COMPort + _IPAddr);
                        return;
                    }
                    // The GPIB address is stored in anyBus_gpib_address through get_ushort_value.
                    anyBus_gpib_address = GlobalVar.get_ushort_value(byteReceive);

                }
                catch
                {
                    Debug.WriteLine("### Device ### refreshDeviceStatus() GPIB exception!");
                }
            }

        }
        /// <summary>
        /// Runs only the limit read, without the rest of the status sequence, for callers that need
        /// limits alone.
        /// </summary>
        public void refreshDeviceLimit()
        {
            device_read_limit();
        }
        /// <summary>
        /// Turns bytes into lowercase two-digit hex, each followed by a dash, including after the
        /// last byte. For example, { 0x1A, 0x02 } gives "1a-02-". A null array throws at ba.Length.
        /// The initial capacity of Length*2 is smaller than the output of three characters per
        /// byte, so the builder grows as needed.
        /// </summary>
        private string ConvertHexByteArrayToString(byte[] ba)
        {
            System.Text.StringBuilder hex = new System.Text.StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
            {
                hex.AppendFormat("{0:x2}", b);
                hex.AppendFormat("-");
            }
            return hex.ToString();
        }

        #region Getter and Setter
        // ethernet config

        private string _IPAddr;
        /// <summary>
        /// _IPAddr is also appended to the error log lines in read_all_device_status.
        /// </summary>
        public string getIPAddr()
        {
            return this._IPAddr;
        }

        private string _Gateway;
        /// <summary>
        /// Returns _Gateway despite the spelling of the method name.
        /// </summary>
        public String getGatewat()
        {
            return this._Gateway;
        }
        private string _NetMask;
        public String getNetMask()
        {
            return this._NetMask;
        }

        private int _Port;
        public int getPort()
        {
            return this._Port;
        }

        private bool _DHCP;
        /// <summary>
        /// The getter for _DHCP uses the bare name DHCP rather than the get prefix; setDHCP below
        /// writes the same field.
        /// </summary>
        public bool DHCP()
        {
            return this._DHCP;
        }

        public void setDHCP(bool b)
        {
            this._DHCP = b;
        }


        /// <summary>
        /// This and the run-state flags below start false and change only through their own set
        /// methods; nothing in this file sets them.
        /// </summary>
        private bool _SeqLogIsRunning = false;

        public bool getSeqLogIsRunning()
        {
            return this._SeqLogIsRunning;
        }

        public void setSeqLogIsRunning(bool b)
        {
            this._SeqLogIsRunning = b;
        }



        /// <summary>
        /// Function generator run flag, paired with getFgIsRunning and setFgIsRunning.
        /// </summary>
        private bool _FgIsRunning = false;

        public bool getFgIsRunning()
        {
            return this._FgIsRunning;
        }

        public void setFgIsRunning(bool b)
        {
            this._FgIsRunning = b;
        }

        private bool _UserFileIsRunning = false;

        public bool getUserFileIsRunning()
        {
            return this._UserFileIsRunning;
        }

        public void setUserFileIsRunning(bool b)
        {
            this._UserFileIsRunning = b;
        }

        /// <summary>
        /// A plain bool with get_graph_select and set_graph_select accessors.
        /// </summary>
        private bool graph_select = false;

        public bool get_graph_select()
        {
            return this.graph_select;
        }

        public void set_graph_select(bool b)
        {
            this.graph_select = b;
        }

        /// <summary>
        /// Holds whatever value the last call to set_fg_udv_error gave it, false until then.
        /// </summary>
        private bool fg_udv_error = false;

        public bool get_fg_udv_error()
        {
            return this.fg_udv_error;
        }

        public void set_fg_udv_error(bool b)
        {
            this.fg_udv_error = b;
        }

        /// <summary>
        /// A separate flag from _SeqLogIsRunning; the two are stored and set independently.
        /// </summary>
        private bool _seq_thread_is_running = false;

        public bool get_seq_thread_is_running()
        {
            return this._seq_thread_is_running;
        }

        public void set_seq_thread_is_running(bool b)
        {
            this._seq_thread_is_running = b;
        }



        /// <summary>
        /// The MPPT function generator run flag is kept apart from _FgIsRunning, so both can be
        /// true at once.
        /// </summary>
        private bool _FgMpptIsRunning = false;

        public bool getFgMpptIsRunning()
        {
            return this._FgMpptIsRunning;
        }

        public void setFgMpptIsRunning(bool b)
        {
            this._FgMpptIsRunning = b;
        }




        //original dynamic curve's power in Wh
        private double battery_dynamic_current_Wh = 0;

        /// <summary>
        /// The battery accessors below store and return values as given, with no unit conversion
        /// between the Wh, W, Ah and A fields.
        /// </summary>
        public double get_battery_dynamic_current_Wh()
        {
            return this.battery_dynamic_current_Wh;
        }

        public void set_battery_dynamic_current_Wh(double value)
        {
            this.battery_dynamic_current_Wh = value;
        }

        //sum of dynamic curve's power in Watt
        private double battery_dynamic_current_W_sum = 0;

        /// <summary>
        /// The W_sum value is stored by its setter and is not recomputed from the other battery
        /// fields here.
        /// </summary>
        public double get_battery_dynamic_current_W_sum()
        {
            return this.battery_dynamic_current_W_sum;
        }

        public void set_battery_dynamic_current_W_sum(double value)
        {
            this.battery_dynamic_current_W_sum = value;
        }

        //original dynamic curve's power in Ah
        private double battery_dynamic_current_Ah = 0;

        public double get_battery_dynamic_current_Ah()
        {
            return this.battery_dynamic_current_Ah;
        }

        public void set_battery_dynamic_current_Ah(double value)
        {
            this.battery_dynamic_current_Ah = value;
        }

        //sum of dynamic curve's power in Ah
        private double battery_dynamic_current_A_sum = 0;

        public double get_battery_dynamic_current_A_sum()
        {
            return this.battery_dynamic_current_A_sum;
        }

        public void set_battery_dynamic_current_A_sum(double value)
        {
            this.battery_dynamic_current_A_sum = value;
        }

        //original static curve's power in Wh
        private double battery_static_current_Wh = 0;

        public double get_battery_static_current_Wh()
        {
            return this.battery_static_current_Wh;
        }

        public void set_battery_static_current_Wh(double value)
        {
            this.battery_static_current_Wh = value;
        }

        //sum of static curve's power in Watt
        private double battery_static_current_W_sum = 0;

        /// <summary>
        /// The static-curve fields mirror the dynamic-curve ones and are stored separately, so
        /// setting one never changes the other.
        /// </summary>
        public double get_battery_static_current_W_sum()
        {
            return this.battery_static_current_W_sum;
        }

        public void set_battery_static_current_W_sum(double value)
        {
            this.battery_static_current_W_sum = value;
        }

        //original static curve's power in Ah
        private double battery_static_current_Ah = 0;

        public double get_battery_static_current_Ah()
        {
            return this.battery_static_current_Ah;
        }

        public void set_battery_static_current_Ah(double value)
        {
            this.battery_static_current_Ah = value;
        }

        //sum of static curve's power in Ah
        private double battery_static_current_A_sum = 0;

        public double get_battery_static_current_A_sum()
        {
            return this.battery_static_current_A_sum;
        }

        public void set_battery_static_current_A_sum(double value)
        {
            this.battery_static_current_A_sum = value;
        }





        //sum of mppt curve's power in Watt
        private double fg_pv_sum_actual_power = 0;

        /// <summary>
        /// The PV sum is stored as a double and set only through set_fg_pv_sum_actual_power.
        /// </summary>
        public double get_fg_pv_sum_actual_power()
        {
            return this.fg_pv_sum_actual_power;
        }

        public void set_fg_pv_sum_actual_power(double value)
        {
            this.fg_pv_sum_actual_power = value;
        }

        /*MPPT 1 function gen*/
        private float fg_mppt1_umpp = 0.0f;

        /// <summary>
        /// Each MPPT curve index, 1, 2 and 4, has its own umpp, impp and pmpp triplet, each
        /// defaulting to 0.0f.
        /// </summary>
        public float get_fg_mppt1_umpp()
        {
            return this.fg_mppt1_umpp;
        }

        public void set_fg_mppt1_umpp(float value)
        {
            this.fg_mppt1_umpp = value;
        }

        private float fg_mppt1_impp = 0.0f;

        public float get_fg_mppt1_impp()
        {
            return this.fg_mppt1_impp;
        }

        public void set_fg_mppt1_impp(float value)
        {
            this.fg_mppt1_impp = value;
        }

        private float fg_mppt1_pmpp = 0.0f;

        public float get_fg_mppt1_pmpp()
        {
            return this.fg_mppt1_pmpp;
        }

        public void set_fg_mppt1_pmpp(float value)
        {
            this.fg_mppt1_pmpp = value;
        }

        /*MPPT 2 function gen*/
        private float fg_mppt2_umpp = 0.0f;

        /// <summary>
        /// The MPPT 2 triplet is independent of MPPT 1; a setter writes only its own field.
        /// </summary>
        public float get_fg_mppt2_umpp()
        {
            return this.fg_mppt2_umpp;
        }

        public void set_fg_mppt2_umpp(float value)
        {
            this.fg_mppt2_umpp = value;
        }

        private float fg_mppt2_impp = 0.0f;

        public float get_fg_mppt2_impp()
        {
            return this.fg_mppt2_impp;
        }

        public void set_fg_mppt2_impp(float value)
        {
            this.fg_mppt2_impp = value;
        }

        private float fg_mppt2_pmpp = 0.0f;

        public float get_fg_mppt2_pmpp()
        {
            return this.fg_mppt2_pmpp;
        }

        public void set_fg_mppt2_pmpp(float value)
        {
            this.fg_mppt2_pmpp = value;
        }

        /*MPPT 4 function gen*/
        private float fg_mppt4_umpp = 0.0f;

        /// <summary>
        /// The MPPT 4 triplet follows the same pattern, with plain float storage and no validation.
        /// </summary>
        public float get_fg_mppt4_umpp()
        {
            return this.fg_mppt4_umpp;
        }

        public void set_fg_mppt4_umpp(float value)
        {
            this.fg_mppt4_umpp = value;
        }

        private float fg_mppt4_impp = 0.0f;

        public float get_fg_mppt4_impp()
        {
            return this.fg_mppt4_impp;
        }

        public void set_fg_mppt4_impp(float value)
        {
            this.fg_mppt4_impp = value;
        }

        private float fg_mppt4_pmpp = 0.0f;

        public float get_fg_mppt4_pmpp()
        {
            return this.fg_mppt4_pmpp;
        }

        public void set_fg_mppt4_pmpp(float value)
        {
            this.fg_mppt4_pmpp = value;
        }

        /// <summary>
        /// Returns 0 whatever the fg_mppt fields hold. The per-index getters above are the ones
        /// that return the stored values.
        /// </summary>
        public float getMpptUmpp()
        {
            return (0);
        }

        /// <summary>
        /// Like getMpptUmpp, this returns the constant 0.
        /// </summary>
        public float getMpptImpp()
        {
            return (0);
        }

        /// <summary>
        /// Like getMpptUmpp, this returns the constant 0.
        /// </summary>
        public float getMpptPmpp()
        {
            return (0);
        }

        /// <summary>
        /// Starts false and changes only through setFgIsLoadingCmd.
        /// </summary>
        private bool _FgIsLoadingCmd = false;

        public bool getFgIsLoadingCmd()
        {
            return this._FgIsLoadingCmd;
        }

        public void setFgIsLoadingCmd(bool b)
        {
            this._FgIsLoadingCmd = b;
        }




        /// <summary>
        /// When true, read_all_device_status calls device_read_TCPIP(false) after its first block;
        /// when false, that read is skipped.
        /// </summary>
        private bool _IsEthernetSupport;

        public bool getIsEthernetSupport()
        {
            return this._IsEthernetSupport;
        }

        public void setIsEthernetSupport(bool b)
        {
            this._IsEthernetSupport = b;
        }

        /// <summary>
        /// read_all_device_status calls device_read_analog without checking this flag.
        /// </summary>
        private bool _IsAnalogInterfaceSupport;

        public bool getIsAnalogInterfaceSupport()
        {
            return this._IsAnalogInterfaceSupport;
        }
        /// <summary>
        /// This flag has a getter here only; read_all_device_status and refreshDeviceLimit call
        /// device_read_limit without checking it.
        /// </summary>
        private bool _IsLimitSupport;

        public bool getIsLimitSupport()
        {
            return this._IsLimitSupport;
        }
        public void setIsAnalogInterfaceSupport(bool b)
        {
            this._IsAnalogInterfaceSupport = b;
        }

        /// <summary>
        /// device_read_detection is called in read_all_device_status without checking this flag.
        /// </summary>
        private bool _IsDetectionSupport;

        public bool getIsDetectionSupport()
        {
            return this._IsDetectionSupport;
        }
        public void setIsDetectionSupport(bool b)
        {
            this._IsDetectionSupport = b;
        }

        private bool _IsOVP103Support;

        public bool getIsOVP103Support()
        {
            return this._IsOVP103Support;
        }
        public void setIsOVP103Support(bool b)
        {
            this._IsOVP103Support = b;
        }

        /// <summary>
        /// Gates every anybus sub-block in read_all_device_status; when false, none of the CAN,
        /// CANopen, RS232, Profibus, Profinet or anybus TCP/IP reads run.
        /// </summary>
        private bool _IsAnybusSupport;

        public bool getIsAnybusSupport()
        {
            return this._IsAnybusSupport;
        }

        public void setIsAnybusSupport(bool b)
        {
            this._IsAnybusSupport = b;
        }


        /// <summary>
        /// Gates the GPIB address read, which is the last step of read_all_device_status.
        /// </summary>
        private bool _IsGpibSupport;

        public bool getIsGpibSupport()
        {
            return this._IsGpibSupport;
        }

        public void setIsGpibSupport(bool b)
        {
            this._IsGpibSupport = b;
        }

        /// <summary>
        /// Plain flag with getter and setter; nothing in read_all_device_status checks it.
        /// </summary>
        private bool _IsPsbNegativeSupport;

        public bool getIsPsbNegativeSupport()
        {
            return this._IsPsbNegativeSupport;
        }

        public void setIsPsbNegativeSupport(bool b)
        {
            this._IsPsbNegativeSupport = b;
        }

        /// <summary>
        /// Defaults to false. When true, the bus termination and bias flags are read on every
        /// refresh, independently of the master/slave support flags.
        /// </summary>
        private bool _IsDevice10000Support = false;
        public bool getIsDevice10000Support()
        {
            return this._IsDevice10000Support;
        }
        public void setIsDevice10000Support(bool b)
        {
            this._IsDevice10000Support = b;
        }

        /*table function generate*/
        private bool _IsXyTableFunctionGenSupport = false;
        /// <summary>
        /// In demo mode this returns true without checking anything. Otherwise a false flag returns
        /// false directly, and a true flag returns the result of device_check_ke_xy_version, so the
        /// answer can depend on that check each time.
        /// </summary>
        public bool getIsXyTableFunctionGenSupport()
        {
            if (GlobalVar.boolDemoMode) return true;
            else if (false == this._IsXyTableFunctionGenSupport) return this._IsXyTableFunctionGenSupport;
            else return this.device_check_ke_xy_version();
        }
        #endregion
    }
}
