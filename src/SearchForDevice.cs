/*
 * Finds instruments on serial ports and across a range of IPv4 addresses and records each one in
 * the shared GlobalVar.mDeviceInfo list. The network search first pings every address in the range
 * from a worker thread. The replying addresses collect in ping_ok_ip_list while the calling thread
 * blocks on an AutoResetEvent, which the last ping completion or a six-second timer releases. Each
 * replying address, and each serial port that opens, then goes through one Modbus query sequence:
 * class ID, firmware versions, text fields, display variant, master-slave state, rated values,
 * resistance range, MAC and bus-card type. A SCPI fallback can switch Modbus on after asking the
 * user. Values read after addDevice are written to the last entry in the list, so one device's
 * queries must finish before the next device is added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Threading;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Battery_Simulator
{
    /// <summary>
    /// Holds no device data of its own; results go into GlobalVar.mDeviceInfo. The fields only
    /// carry state between the ping thread, its callbacks, the timeout timer and the searching
    /// thread, plus the master-slave result of the device being queried.
    /// </summary>
    class SearchForDevice
    {
        //Ping
        System.Timers.Timer pingTimeoutTimer;
        /// <summary>
        /// Reset to false before each device is queried and set true only when that device reports
        /// a finished master-slave initialization. It then selects the total-value query and the
        /// slave-count read for that same device.
        /// </summary>
        bool master_init_ok = false;
        /// <summary>
        /// Number of pings started in the current scan; compared with total_RX_ping_count to tell
        /// when every ping has completed.
        /// </summary>
        int total_TX_ping_count = 0;
        /// <summary>
        /// Number of ping completions of any outcome, success or not; only changed inside the lock
        /// on ping_ok_ip_list.
        /// </summary>
        int total_RX_ping_count = 0;
        /// <summary>
        /// Set once the sending loop has ended, so that RX catching up with TX in the middle of
        /// sending is not taken as the end of the scan.
        /// </summary>
        bool ping_sending_done = false;
        /// <summary>
        /// Addresses that answered with IPStatus.Success, appended in completion order rather than
        /// address order. The same object is the lock that guards both counters and the sending
        /// flag.
        /// </summary>
        List<string> ping_ok_ip_list = new List<string>();
        /// <summary>
        /// Starts unsignaled. make_ping_ok_list blocks on it, and it is set by the last ping
        /// callback, by the sender when all replies arrived during sending, or by the timeout
        /// timer; a set releases one waiter and then resets itself.
        /// </summary>
        AutoResetEvent waiter = new AutoResetEvent(false);
        public SearchForDevice()
        {

        }
        public void clearDeviceInfo()
        {
            // The search methods only append to this list, so unless it is cleared, a new search
            // adds entries after those already listed.
            GlobalVar.mDeviceInfo.Clear();
        }
        /// <summary>
        /// Serial-port search. It adds entries for devices that answer on a port and, when
        /// search_with_open_function is false, placeholders for unopenable ports whose system name
        /// matches a supported device.
        /// </summary>
        public void USBSearch()
        {
            //USB搜索并添加USB设备
            findUSB();
        }
        /// <summary>
        /// Network search. It pings the configured range, then queries each address that replied
        /// over a socket.
        /// </summary>
        public void NETSearch()
        {
            //ETH搜索并添加ETH设备
            findNetwork();
        }
        
        /// <summary>
        /// Maps a numeric class ID to a display name by scanning GlobalVar.ClassId, parsing each
        /// entry as an integer and returning ClassInfo_Name at the first matching position. A class
        /// raised by 900 is looked up as its own number, so 28 and 928 need separate table entries
        /// to get names.
        /// </summary>
        private string get_device_name(int class_num)
        {
            string device_name = "";
            int class_num_int =0;
            for (int ii = 0; ii < GlobalVar.ClassId.Length; ii++)
            {

                // Entries that are not plain integers fail TryParse and are skipped instead of
                // throwing.
                if (Int32.TryParse(GlobalVar.ClassId[ii], out class_num_int))
                {
                    if (class_num_int == class_num)
                    {
                        device_name = GlobalVar.ClassInfo_Name[ii];
                        break;
                    }
                }
            }
            // A missing name is only logged; callers still receive the empty string and store it
            // as the device name.
            if (device_name == "")
                Debug.WriteLine("### ERROR ### get_device_name() error!");
            return device_name;
        }

        /// <summary>
        /// Reports whether a listed entry has the same serial number and the same model name. Both
        /// must match, so the same serial under a different model counts as a new device.
        /// </summary>
        private bool serial_already_exist(string current_serial, string current_name)
        {
            int index;
            string retrive_device_name;
            string retrive_serial_number;
            for (int ii = 0; ii < GlobalVar.mDeviceInfo.DeviceCount(); ii++)
            {
                // Each list position is translated through getIndex before the getters are called,
                // so the comparison uses the mapped entry.
                index = GlobalVar.mDeviceInfo.getIndex(ii);
                retrive_device_name = GlobalVar.mDeviceInfo.getModelName(index);
                retrive_serial_number = GlobalVar.mDeviceInfo.getSerialNumber(index);

                if (current_serial == retrive_serial_number  && current_name == retrive_device_name )
                    return true;
            }
            return false;
        }


        //for Ping multi-thread
        private void make_ping_ok_list()
        {
            // The pings are sent from their own thread so that the timer can be started and this
            // thread can block below while replies arrive.
            Thread pingThread = new Thread(pingThreadFunction);
            pingThread.Start();

            //for Network scan on Win7/Win8
            int TimeoutMilliseconds = 6000;              //6s = 200ms(sent) + 1000(arrive) * 5 + wait (5 * 200 or 4 * 200) (last ping_ok arrives and start timer and waiter will be released after 6 s)
            // Created anew on each scan. With AutoReset false it fires only once, and its handler
            // then also disables it.
            pingTimeoutTimer = new System.Timers.Timer(TimeoutMilliseconds);
            pingTimeoutTimer.Elapsed += new System.Timers.ElapsedEventHandler(PingTimeoutEvent);
            pingTimeoutTimer.AutoReset = false;
            pingTimeoutTimer.Enabled = true;

            // Whichever comes first releases this wait: the last ping callback, the sender's
            // end-of-send check, or the timer. Addresses whose reply has not arrived by then are
            // not in the list yet.
            waiter.WaitOne();           //Wait until all ping result arrive or timeout
        }


        //for Ping multi-thread
        private void pingThreadFunction()
        {
            // Only the last octet varies. The first three octets come from the start address, and
            // those of the end address are not read. Example: last octets 10 and 200 give 191
            // pings, to .10 through .200 of the start address's network.
            string[] IP_Address_ID_Start = GlobalVar.SEARCH_START_IP.Split('.');                    //Ex: start ip ID : 172.16.11.10
            string[] IP_Address_ID_End = GlobalVar.SEARCH_END_IP.Split('.');                       //Ex: end ip ID : 172.16.11.200

            // Counters, flag and list are reset before any ping of this scan is sent, so the
            // completion check starts from zero.
            total_TX_ping_count = 0;
            total_RX_ping_count = 0;
            ping_sending_done = false;
            ping_ok_ip_list.Clear();

            // Fixed 32-byte payload sent with every request.
            string data = "aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa"; //ping 32 bytes string
            byte[] buffer = Encoding.ASCII.GetBytes(data);
            // Per-ping timeout in milliseconds passed to SendAsync. It is well under the
            // six-second wait in make_ping_ok_list, so most pings complete before the timer fires.
            int timeout = 3000;
            // TTL of 64 with the don't-fragment flag set.
            PingOptions options = new PingOptions(64, true);

            try
            {
                // Convert.ToInt16 throws on a non-numeric octet; the catch below then ends
                // sending, while pings already started still complete. If the start octet is
                // greater than the end octet, no ping is sent and TX stays 0.
                for (int i = Convert.ToInt16(IP_Address_ID_Start[3]); i <= Convert.ToInt16(IP_Address_ID_End[3]); i++)
                {

                    total_TX_ping_count++;
                    // A separate Ping object is used for each address because one Ping instance
                    // cannot run a second asynchronous send while one is still pending.
                    Ping ping = new Ping();
                    ping.PingCompleted += new PingCompletedEventHandler(PingCompletedCallback);
                    string pingIP = IP_Address_ID_Start[0] + "." + IP_Address_ID_Start[1] + "." + IP_Address_ID_Start[2] + "." + i.ToString();
                    // The shared event goes in as the user state; the callback takes it back from
                    // e.UserState to signal completion.
                    ping.SendAsync(pingIP, timeout, buffer, options, waiter);
                    // With 10 ms between sends, a range of 191 addresses takes about two seconds
                    // just to start all pings.
                    Thread.Sleep(10);                           //防止Ping参数变化过快
                }
            }
            catch
            {
                // An exception stops sending early. TX then counts only the pings actually
                // started, so the completion check below still compares like with like.
                Debug.WriteLine("### Search ### Ping sender exception!");
            }

            // Replies that all came in while sending (or nothing sent) leave no callback to set
            // the event, so it is set here to avoid waiting the full timeout.
            lock (ping_ok_ip_list)
            {
                // Setting the flag and comparing the counters inside the lock the callbacks use
                // means exactly one side sees the final state. Either a later callback finds the
                // flag set, or this check finds RX already equal to TX. Example: with TX at 0 for
                // an empty range, the event is set right here.
                ping_sending_done = true;
                if (total_RX_ping_count == total_TX_ping_count)
                    waiter.Set();
            }
        }

        private void PingTimeoutEvent(Object source, System.Timers.ElapsedEventArgs e)     //Ping time out!
        {
            // Runs on a thread-pool thread once the six seconds pass. It releases the waiting
            // thread whatever the counters say, and the RX count in the log shows how many pings
            // had completed by then.
            Debug.WriteLine("### Search ### PingTimeoutEvent let main thread resume. total_RX_ping_count = {0}", total_RX_ping_count);
            waiter.Set();          //Ping start to timeout, notify main thread to set "main_init_alive" flag to false and for unlock re-search button
            pingTimeoutTimer.Enabled = false;
        }


        //for Ping multi-thread
        private void PingCompletedCallback(object sender, PingCompletedEventArgs e)
        {
            // Cancelled and failed pings are only logged; they still fall through to the counting
            // below so that RX can reach TX.
            if (e.Cancelled)
            {
                Debug.WriteLine("Ping canceled.");
            }

            if (e.Error != null)
            {
                Debug.WriteLine("Ping failed:");
                Debug.WriteLine(e.Error.ToString());
            }

            // The reply can be null when the send failed, so it is checked before its status is
            // read.
            PingReply reply = e.Reply;
            // Callbacks come on pool threads at the same time; the list and the count are shared.
            lock (ping_ok_ip_list)
            {
                if (reply != null)
                {
                    if (reply.Status == IPStatus.Success)
                    {
                        // Only successful replies are listed. Timeouts and unreachable results are
                        // counted but not added.
                        ping_ok_ip_list.Add(reply.Address.ToString());
                    }
                }

                // Every completion is counted, including failures and cancellations, so RX can
                // reach TX even when hosts are down. Only once every ping is sent does RX = TX
                // mean that all are in.
                total_RX_ping_count++;
                // The event is taken from UserState; it is the same waiter passed to SendAsync in
                // pingThreadFunction.
                if (ping_sending_done && total_RX_ping_count == total_TX_ping_count)
                {
                    ((AutoResetEvent)e.UserState).Set();
                }
            }
        }


        /// <summary>
        /// Queries every address collected by the ping scan. For each address it skips ones already
        /// open and enabled, connects on GlobalVar.NetPort, reads identity, versions and
        /// capabilities over Modbus, adds one entry and fills its later fields, then disconnects.
        /// Exceptions are caught per address, so one failing device does not end the scan, but an
        /// entry added before the failure stays in the list.
        /// </summary>
        private void findNetwork()
        {
            //SOCKET通讯搜索ETH设备
            byte[] R_MODBUS_DATA;
            byte[] R_Buffer;
            byte[] R_TempBuffer;
            float tempFloat = 0.0f;
            bool in_list_already = false;
            int in_list_index = 0;
            // Blocks until the ping scan ends, either when every ping has completed or after the
            // six-second timeout.
            make_ping_ok_list();
            // Callbacks that arrive during this pause can still append. The loop below rereads
            // Count on every pass, so addresses added later are still visited.
            GlobalVar.sleep_with_doevent(500, 50);          //Wait all ping result arrive!
            string[] IP_Address_ID_Start = GlobalVar.SEARCH_START_IP.Split('.');                    //Ex: start ip ID : 172.16.11.10
            string[] IP_Address_ID_End = GlobalVar.SEARCH_END_IP.Split('.');                       //Ex: end ip ID : 172.16.11.200
            int tempClassId = 0;
            int device_count = 0;
            for (int ii = 0; ii < ping_ok_ip_list.Count; ii++)
            {
                // Checked once per address, so closing the search form stops the scan between
                // devices, not in the middle of one device's queries.
                if (GlobalVar.search_form_closed_by_user)
                {
                    Debug.WriteLine("### Search ### Break ping OK loop");
                    return;
                }
                in_list_already = false;
                SocketClient socketClient_LAN;
                // Only when devices are already open: an address found in the list and enabled is
                // skipped, while one found but disabled is queried again and remembered through
                // in_list_already.
                if (GlobalVar.search_with_open_function)
                {
                    for (int search_IP_Index = 0; search_IP_Index < GlobalVar.listView_device_g.Items.Count-1; search_IP_Index++)
                    {
                        string IP_Address_ID_Combine = GlobalVar.mDeviceInfo.getIP(search_IP_Index);
                        if (IP_Address_ID_Combine == ping_ok_ip_list[ii])                         // Suppose device is a instrument
                        {
                            Debug.WriteLine("### Search ## This IP is already connected: " + ping_ok_ip_list[ii]);
                            in_list_already = true;
                            in_list_index = search_IP_Index;
                            break;
                        }
                    }

                    if (in_list_already)
                    {
                        if (GlobalVar.mDeviceInfo.getEnable(in_list_index))
                        {
                            Debug.WriteLine("### Search ## This IP is already open and device is connect well: " + ping_ok_ip_list[ii]);
                            continue;
                        }
                    }
                }
                socketClient_LAN = new SocketClient();
                // master_init_ok belongs to one device; resetting it here keeps the previous
                // address's master result from choosing the query for this one.
                master_init_ok = false;
                //try to connect this device (IP, port)                       
                try
                {
                    // A failed Connect is only logged, and nothing is added for that address.
                    if (socketClient_LAN.Connect(ping_ok_ip_list[ii], GlobalVar.NetPort))
                    {
                        Debug.WriteLine("### Search ### Socket connect success with " + ping_ok_ip_list[ii]);

                        string user_text = "";
                        string serial_number = "";
                        string model_name = "";
                        string fw_ver_hmi = "";
                        string fw_ver_ke = "";
                        string fw_ver_lt = "";
                        string manufacturer = "";

                        //Read ClassID first                        
                        R_MODBUS_DATA = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_DEVICE_CLASS);
                        // A null or empty reply to the class query is taken to mean Modbus is not
                        // answering. The block below then asks over SCPI on a new connection.
                        R_Buffer = socketClient_LAN.sendMOBUSCommand(R_MODBUS_DATA);
                        if (R_Buffer == null || R_Buffer.Length == 0)
                        {
                            Debug.WriteLine("### Search ### Disconnect (LAN)");
                            // The first connection is closed and a new one is opened, with 200 ms
                            // pauses around it, before the SCPI fallback query is sent.
                            socketClient_LAN.Disconnect();
                            Debug.WriteLine("### Search ### Wait 200 ms (LAN)");
                            GlobalVar.sleep_with_doevent(200, 50);
                            Debug.WriteLine("### Search ### Connect (LAN)");
                            socketClient_LAN = new SocketClient();
                            socketClient_LAN.Connect(ping_ok_ip_list[ii], GlobalVar.NetPort);
                            Debug.WriteLine("### Search ### Wait 200 ms (LAN)");
                            GlobalVar.sleep_with_doevent(200, 50);

                            string recv = "";                            
                            string command_string = "SYSTEM:COMMUNICATE:PROTOCOL:MODBUS:ENABLE?";
                            recv = socketClient_LAN.sendSCPICommand(command_string);
                            // An empty SCPI reply means the address answers ping and the port but
                            // gives no usable reply to either protocol, so it is dropped.
                            if ("" == recv)
                            {
                                //No response for this SCPI CMD
                                Debug.WriteLine("### Search ### Receive nothing for SCPI MODBUS:ENABLE? CMD! (LAN)");
                                socketClient_LAN.Disconnect();
                                continue;
                            }
                            // Only a reply containing DISABLE leads to the question. Any other
                            // reply, including one that reports Modbus enabled, goes to the else
                            // branch below and the address is skipped.
                            if (recv.Contains("DISABLE"))
                            {
                                //MODBUS is disable! Ask User!
                                string msg_str = GlobalVar.language_search_modbus_disable + " " + ping_ok_ip_list[ii];
                                msg_str += Environment.NewLine + GlobalVar.language_search_ask_modbus_enable;
                                // With YesNo buttons the result can only be Yes or No, so the two
                                // branches below cover every answer; Yes is the default button.
                                DialogResult modbus_setting_ask_result = MessageBox.Show(msg_str, "", MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                                if (modbus_setting_ask_result == DialogResult.Yes)
                                {
                                    Debug.WriteLine("### Search ### Disconnect (LAN)");
                                    // The connection is opened afresh again, and the lock on,
                                    // Modbus enable and lock off commands are then sent in that
                                    // order without their replies being examined.
                                    socketClient_LAN.Disconnect();
                                    Debug.WriteLine("### Search ### Wait 200 ms (LAN)");
                                    GlobalVar.sleep_with_doevent(200, 50);
                                    socketClient_LAN = new SocketClient();
                                    if (socketClient_LAN.Connect(ping_ok_ip_list[ii], GlobalVar.NetPort))
                                    {
                                        Debug.WriteLine("### Search ### Ethernet RE-connect OK");
                                        command_string = "SYST:LOCK ON";
                                        recv = socketClient_LAN.sendSCPICommand(command_string);
                                        command_string = "SYSTEM:COMMUNICATE:PROTOCOL:MODBUS ENABLE";
                                        recv = socketClient_LAN.sendSCPICommand(command_string);
                                        command_string = "SYST:LOCK OFF";
                                        recv = socketClient_LAN.sendSCPICommand(command_string);
                                        Debug.WriteLine("### Search ### User enables MODBUS protocol (LAN)");
                                    }
                                    else
                                    {
                                        Debug.WriteLine("### Search ### Ethernet RE-connect NG");
                                        // A failed reconnect skips the address without adding an
                                        // entry.
                                        continue;
                                    }
                                }
                                else if (modbus_setting_ask_result == DialogResult.No)
                                {
                                    socketClient_LAN.Disconnect();
                                    Debug.WriteLine("### Search ### User does not want to enables MODBUS protocol (LAN)");
                                    continue;
                                }
                            }
                            else
                            {
                                socketClient_LAN.Disconnect();
                                Debug.WriteLine("### Search ### No reply for MODBUS:ENABLE? CMD (LAN)");
                                continue;
                            }
                        }

                        //Try to Read ClassID again
                        R_MODBUS_DATA = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_DEVICE_CLASS);
                        // The class is read a second time in every case. A device that answered
                        // the first time is simply asked twice, and one just switched to Modbus
                        // gives its class here.
                        R_Buffer = socketClient_LAN.sendMOBUSCommand(R_MODBUS_DATA);

                        // No reply, or an error code above 0x10 at MB_RET_Error_code_index, falls
                        // back to class 0. Otherwise the class is the single byte at index 4, so
                        // only values up to 255 come from the device.
                        if (R_Buffer == null || R_Buffer[GlobalVar.MB_RET_Error_code_index] > 0x10)
                        {
                            Debug.WriteLine("### Search ### LAN GET_DEVICE_CLASS error! Set ID to 0!");
                            tempClassId = 0;         //Default!
                        }
                        else
                        {
                            tempClassId = R_Buffer[4];
                        }

                        //Read 0x1100 SW ver for HMI
                        R_MODBUS_DATA = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_FW_VER_HMI);
                        R_Buffer = socketClient_LAN.sendMOBUSCommand(R_MODBUS_DATA);

                        // A version is accepted only when byte 3 equals 0x56; it is then the five
                        // bytes starting at index 3. Otherwise the placeholder V0.00 is stored.
                        if (R_Buffer[3] != 0x56)
                        {
                            fw_ver_hmi = "V0.00";
                            Debug.WriteLine("### Search ### LAN Modbus HMI ver read error!");
                        }
                        else
                        {
                            fw_ver_hmi = System.Text.Encoding.UTF8.GetString(R_Buffer, 3, 5);
                        }

                        //Read 0x1100 SW ver for KE
                        if (0x29 != tempClassId)
                        {
                            // This read is skipped for class 0x29, which leaves fw_ver_ke as an
                            // empty string rather than V0.00.
                            R_MODBUS_DATA = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_FW_VER_KE);
                            R_Buffer = socketClient_LAN.sendMOBUSCommand(R_MODBUS_DATA);

                            if (R_Buffer[3] != 0x56)
                            {
                                fw_ver_ke = "V0.00";
                                Debug.WriteLine("### Search ### LAN Modbus KE ver read error!");
                            }
                            else
                            {
                                fw_ver_ke = System.Text.Encoding.UTF8.GetString(R_Buffer, 3, 5);
                            }
                        }


                        //Read 0x1100 SW ver for LT
                        R_MODBUS_DATA = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_FW_VER_LT);
                        R_Buffer = socketClient_LAN.sendMOBUSCommand(R_MODBUS_DATA);

                        // Same marker check as the HMI version. An accepted LT version is six or
                        // seven bytes from index 3, depending on whether byte 9 is zero, so a zero
                        // byte at 9 is never carried into the string.
                        if (R_Buffer[3] != 0x56)
                        {
                            fw_ver_lt = "V0.00";
                            Debug.WriteLine("### Search ### LAN Modbus LT ver read error!");
                        }
                        else
                        {
                            //On SPD3303C G6.04.01 has only 0561 on R_Buffer[9]. So need to check if it's zero.
                            if (R_Buffer[9] == 0)
                            {
                                fw_ver_lt = System.Text.Encoding.UTF8.GetString(R_Buffer, 3, 6);
                            }
                            else
                            {
                                fw_ver_lt = System.Text.Encoding.UTF8.GetString(R_Buffer, 3, 7);
                            }
                        }


                        //Read User text
                        R_MODBUS_DATA = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_USER_TEXT);
                        R_Buffer = socketClient_LAN.sendMOBUSCommand(R_MODBUS_DATA);

                        // Text replies start at index 3 and run up to the first zero byte that
                        // find_zero_byte_index reports, so the length is that index minus 3.
                        // Example: a zero at index 11 yields the eight bytes at 3 through 10. The
                        // same start offset is reused for the serial number, model and
                        // manufacturer.
                        int byte_start_offset = 3;
                        int check_zero_index = GlobalVar.find_zero_byte_index(R_Buffer);
                        user_text = System.Text.Encoding.UTF8.GetString(R_Buffer, byte_start_offset, check_zero_index - byte_start_offset);

                        //Read Serial number
                        R_MODBUS_DATA = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_SERIAL_NUM);
                        R_Buffer = socketClient_LAN.sendMOBUSCommand(R_MODBUS_DATA);

                        check_zero_index = GlobalVar.find_zero_byte_index(R_Buffer);
                        serial_number = System.Text.Encoding.UTF8.GetString(R_Buffer, byte_start_offset, check_zero_index - byte_start_offset);

                        //Read Device type name
                        R_MODBUS_DATA = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_DEVICE_TYPE);
                        R_Buffer = socketClient_LAN.sendMOBUSCommand(R_MODBUS_DATA);

                        check_zero_index = GlobalVar.find_zero_byte_index(R_Buffer);
                        model_name = System.Text.Encoding.UTF8.GetString(R_Buffer, byte_start_offset, check_zero_index - byte_start_offset);

                        //Read Manufacture name
                        R_MODBUS_DATA = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_MANUFACTURER);
                        R_Buffer = socketClient_LAN.sendMOBUSCommand(R_MODBUS_DATA);

                        check_zero_index = GlobalVar.find_zero_byte_index(R_Buffer);
                        manufacturer = System.Text.Encoding.UTF8.GetString(R_Buffer, byte_start_offset, check_zero_index - byte_start_offset);


                        // Only classes 0x1C, 0x26 and 0x2B are asked for the hardware version.
                        // When bytes 3 and 4 are both 0xA8, the class is raised by 900, which
                        // changes the name lookup and every capability check below. Example: 0x1C
                        // (28) becomes 928.
                        if ((0x1c == tempClassId) || (0x26 == tempClassId) || (0x2B == tempClassId))
                        {
                            //Read 0x1001 HW ver for UPD
                            R_MODBUS_DATA = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_HW_VER_HMI);
                            R_Buffer = socketClient_LAN.sendMOBUSCommand(R_MODBUS_DATA);

                            if (R_Buffer == null || R_Buffer[GlobalVar.MB_RET_Error_code_index] > 0x10)
                            {
                                Debug.WriteLine("### Search ### LAN Read GET_HW_VER_HMI error!");
                            }
                            else
                            {
                                if ((0xA8 == R_Buffer[3]) && (0xA8 == R_Buffer[4]))
                                {
                                    Debug.WriteLine("### Search ### LAN sees device is with TFT display");
                                    tempClassId += 900;
                                }
                            }
                        }
                        // The name is looked up after any +900 change, so the display variant gets
                        // its own table entry; an unknown class gives an empty name.
                        string tmep_device_name = get_device_name(tempClassId);
                        // A serial and model pair that is already listed is dropped, unless this
                        // address itself matched a disabled listed entry. In that case the search
                        // goes on and a further entry is added.
                        if (serial_already_exist(serial_number, model_name) && in_list_already==false)
                        {
                            socketClient_LAN.Disconnect();
                            continue;
                        }
                        // Type code 2 marks a network entry, where the serial path uses 1 and
                        // placeholders use 0. The IP address fills the argument position in which
                        // the serial path passes the COM port name.
                        device_count = GlobalVar.mDeviceInfo.addDevice(2, tempClassId, manufacturer, model_name, serial_number, fw_ver_hmi, fw_ver_ke, fw_ver_lt, user_text, ping_ok_ip_list[ii], tmep_device_name);
                        // Maps the new last position to itself, so that serial_already_exist's
                        // getIndex lookup finds this entry on later devices.
                        GlobalVar.mDeviceInfo.setIndex(GlobalVar.mDeviceInfo.DeviceCount() - 1, GlobalVar.mDeviceInfo.DeviceCount() - 1);

                        // Bit 0 of byte 4 of the GET_CONTROL reply sets the master-slave enable
                        // flag. Bits 0 and 1 both set lead to the master-slave query; a reply of
                        // 0xFF 0x00 leads to the init-status query, and 0xFF 0xFF there sets
                        // master_init_ok. Any other init status shows a message and leaves the
                        // flag false.
                        if (GlobalVar.get_is_function_support(GlobalVar.SDL3000FUN.MASTER_SLAVE, tempClassId))
                        {
                            //Check is this device support master-slave function
                            R_MODBUS_DATA = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_CONTROL);
                            R_Buffer = socketClient_LAN.sendMOBUSCommand(R_MODBUS_DATA);

                            if (0x01 == (R_Buffer[4] & 0x01))
                                GlobalVar.mDeviceInfo.setMaster_Slave_Enable(device_count - 1, true);

                            //check if support Master-Slave
                            if (0x03 == (R_Buffer[4] & 0x03))
                            {
                                R_MODBUS_DATA = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_MASTER_SLAVE);
                                R_Buffer = socketClient_LAN.sendMOBUSCommand(R_MODBUS_DATA);

                                if (R_Buffer[3] == 0xFF && R_Buffer[4] == 0x00)
                                {
                                    R_MODBUS_DATA = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_MASTER_SLAVE_INIT_STATUS);
                                    R_Buffer = socketClient_LAN.sendMOBUSCommand(R_MODBUS_DATA);

                                    if (R_Buffer[3] == 0xFF && R_Buffer[4] == 0xFF)
                                    {
                                        Debug.WriteLine("### Search ### Ethernet master initialization OK.");
                                        master_init_ok = true;
                                    }
                                    else
                                    {
                                        MessageBox.Show(GlobalVar.language_search_lan_master_init_ng, "", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                                        //end of ask init flow
                                    }

                                }

                            }

                        }
                        //Read useful rated value and get them
                        try
                        {
                            if (master_init_ok)
                                R_MODBUS_DATA = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_MASTER_TOTAL_V_A_W);     //for multi-device in parallel
                            else
                                R_MODBUS_DATA = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_NOMINAL_V_A_W);          //for single one to test

                            // The reply carries three 4-byte values starting at index 3: voltage,
                            // current and power in bytes 3 to 14.
                            R_Buffer = socketClient_LAN.sendMOBUSCommand(R_MODBUS_DATA);

                            R_TempBuffer = new byte[12];
                            for (int j = 0; j < 12; j++)
                            {
                                R_TempBuffer[j] = R_Buffer[3 + j];
                            }
                            var rated_voltage_array = new byte[4];
                            var rated_current_array = new byte[4];
                            var rated_power_array = new byte[4];
                            for (int j = 0; j < 4; j++)
                            {
                                rated_voltage_array[j] = R_TempBuffer[j];
                                rated_current_array[j] = R_TempBuffer[4 + j];
                                rated_power_array[j] = R_TempBuffer[8 + j];
                            }
                            // Each value arrives most significant byte first and is reversed
                            // before BitConverter.ToSingle, which reads in machine order on a
                            // little-endian machine. Example: 42 C8 00 00 reversed to 00 00 C8 42
                            // reads as 100.0.
                            Array.Reverse(rated_voltage_array);
                            tempFloat = System.BitConverter.ToSingle(rated_voltage_array, 0);
                            GlobalVar.mDeviceInfo.setNominalVoltage(GlobalVar.mDeviceInfo.DeviceCount() - 1, tempFloat);
                            Array.Reverse(rated_current_array);
                            tempFloat = System.BitConverter.ToSingle(rated_current_array, 0);
                            GlobalVar.mDeviceInfo.setNominalCurrent(GlobalVar.mDeviceInfo.DeviceCount() - 1, tempFloat);
                            Array.Reverse(rated_power_array);
                            tempFloat = System.BitConverter.ToSingle(rated_power_array, 0);
                            GlobalVar.mDeviceInfo.setNominalPower(GlobalVar.mDeviceInfo.DeviceCount() - 1, tempFloat);
                        }
                        catch
                        {
                            // A missing or short reply throws inside the copy loop. The catch lets
                            // the search go on to the resistance and MAC reads without setting the
                            // nominal values here.
                            Debug.WriteLine("### Search ### LAN refresh_nominal_value() exception!");
                        }

                        //check if support res function
                        if (GlobalVar.get_is_function_support(GlobalVar.SDL3000FUN.RES_MODE, tempClassId))
                        {

                            // Stays 0 unless master_init_ok was set for this device.
                            int slave_count = 0;
                            //check if it's master & slave mode, need to check slave_count
                            if (master_init_ok)
                            {
                                R_MODBUS_DATA = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_MASTER_SLAVE_COUNT);
                                R_Buffer = socketClient_LAN.sendMOBUSCommand(R_MODBUS_DATA);
                                slave_count = R_Buffer[4];
                                // The slave count is the byte at index 4. Values above 15 show a
                                // message and are capped at 15; here the count is then only
                                // logged.
                                if (slave_count > 15)
                                {
                                    MessageBox.Show(GlobalVar.language_search_lan_slave_count_ng);
                                    slave_count = 15;
                                }
                                Debug.WriteLine("### Search ### Ethernet slave count = {0}", slave_count);
                            }

                            //get rated res of Max and Min
                            R_MODBUS_DATA = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_NOMINAL_RESISTANCE_MAX_MIN);

                            // Maximum then minimum resistance, as two 4-byte values in bytes 3 to
                            // 10, converted like the rated values. No local catch surrounds this
                            // read, so a short reply goes to the per-address catch.
                            R_Buffer = socketClient_LAN.sendMOBUSCommand(R_MODBUS_DATA);                            
                            R_TempBuffer = new byte[8];
                            for (int j = 0; j < 8; j++)
                            {
                                R_TempBuffer[j] = R_Buffer[3 + j];
                            }
                            var rated_res_max_array = new byte[4];
                            var rated_res_min_array = new byte[4];
                            for (int j = 0; j < 4; j++)
                            {
                                rated_res_max_array[j] = R_TempBuffer[j];
                                rated_res_min_array[j] = R_TempBuffer[4 + j];
                            }
                            // Reversed before conversion for the same byte-order reason as the
                            // rated values.
                            Array.Reverse(rated_res_max_array);
                            tempFloat = System.BitConverter.ToSingle(rated_res_max_array, 0);
                            GlobalVar.mDeviceInfo.setNominalResistanceMax(GlobalVar.mDeviceInfo.DeviceCount() - 1, tempFloat);
                            Array.Reverse(rated_res_min_array);
                            tempFloat = System.BitConverter.ToSingle(rated_res_min_array, 0);
                            GlobalVar.mDeviceInfo.setNominalResistanceMin(GlobalVar.mDeviceInfo.DeviceCount() - 1, tempFloat);

                        }
                        //At end of function, read MAC
                        R_MODBUS_DATA = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_MAC);
                        // Six MAC bytes from index 3 are written as lowercase two-digit hex joined
                        // by dashes. The loop adds a dash after every byte, and the last one is
                        // removed. Example: bytes 0x0A and 0xFF start the string as 0a-ff-.
                        R_Buffer = socketClient_LAN.sendMOBUSCommand(R_MODBUS_DATA);

                        //byteArray to HEX string
                        byte[] R_MAC = new byte[6];
                        for (int j = 0; j < 6; j++)
                        {
                            R_MAC[j] = R_Buffer[3 + j];
                        }
                        StringBuilder sb = new StringBuilder(R_MAC.Length * 2);
                        foreach (byte b in R_MAC)
                        {
                            sb.AppendFormat("{0:x2}", b);
                            sb.AppendFormat("-");
                        }
                        string R_MAC_String = sb.ToString();
                        R_MAC_String = R_MAC_String.Remove(R_MAC_String.Length - 1); //Remove last char
                        GlobalVar.mDeviceInfo.setMAC(GlobalVar.mDeviceInfo.DeviceCount() - 1, R_MAC_String);

                        //Check for BE8510 Anybus card
                        if (GlobalVar.get_is_function_support(GlobalVar.SDL3000FUN.ANYBUS, tempClassId))
                        {
                            // The value 0xFF is stored whenever the read fails.
                            int ANY_TYPE = 0;
                            //check AnyBus card type!
                            R_MODBUS_DATA = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_ANYBUS_TYPE);
                            R_Buffer = socketClient_LAN.sendMOBUSCommand(R_MODBUS_DATA);
                            // No reply, or an error code above 0x10, stores 0xFF as the bus-card
                            // type; otherwise the byte at index 4 is stored.
                            if (R_Buffer == null || R_Buffer[GlobalVar.MB_RET_Error_code_index] > 0x10)
                            {
                                Debug.WriteLine("### Search ### LAN Read error for AnyBus type!");
                                ANY_TYPE = 0xFF;     //No anybus card!
                            }
                            else
                                ANY_TYPE = R_Buffer[4];

                            GlobalVar.mDeviceInfo.setAnyBusType(GlobalVar.mDeviceInfo.DeviceCount() - 1, ANY_TYPE);
                        }

                        // The socket is closed only after every query for this device has run; on
                        // an exception the catch below closes it instead.
                        socketClient_LAN.Disconnect();
                    }
                    else
                        Debug.WriteLine("### Search ### Socket connect fail with " + ping_ok_ip_list[ii]);
                }
                catch
                {
                    // Any exception from the connect through the last query lands here. The
                    // address is skipped, but an entry added before the failure remains with the
                    // fields set so far.
                    Debug.WriteLine("### Search ### findNetwork() exception!");
                    socketClient_LAN.Disconnect();
                }
            }
        }
        
        /// <summary>
        /// Returns the first entry of GlobalVar.Support_Device_Name that appears anywhere in the
        /// given system device name, so list order decides when one entry is contained in another.
        /// Null input or no match gives an empty string.
        /// </summary>
        private string is_it_our_device(string this_device_info)
        {
            int i = 0;
            if (this_device_info == null)
            {
                Debug.WriteLine("### Search ### this_device_info = null!");
                return "";
            }
            try
            {
                for (i = 0; i < GlobalVar.Support_Device_Name.Length; i++)
                {
                    if (this_device_info.Contains(GlobalVar.Support_Device_Name[i]))
                    {
                        String message = ("### Search ### It's our device : " + this_device_info);
                        Debug.WriteLine(message);
                        return GlobalVar.Support_Device_Name[i];                        
                    }
                }
            }
            catch
            {
                Debug.WriteLine("### Search ### is_it_our_device() exception!");
            }
            return "";
        }

        /// <summary>
        /// Takes an object so that it fits a ParameterizedThreadStart. The argument must be a
        /// string, or the cast throws.
        /// </summary>
        private void show_error_message_thread(object info)
        {
            String mesaage = (String)info;
            MessageBox.Show(mesaage);
        }

        /// <summary>
        /// Lists the COM ports, matches each one to its system device name through WMI, and queries
        /// every port that opens with the same Modbus sequence as findNetwork, retrying each
        /// firmware-version read once. Ports that cannot be opened are skipped or, when
        /// search_with_open_function is false, recorded as placeholders if their name matches a
        /// supported device. Each port is closed after its attempt, including after an exception.
        /// </summary>
        private void findUSB()
        {
            byte[] R_MODBUS_DATA;
            byte[] R_Buffer;
            byte[] R_TempBuffer;
            float tempFloat = 0.0f;
            bool in_list_already = false;
            int in_list_index = 0;
            int tempClassId = 0;
            // The port names are stored globally; all_device_info below is kept index-aligned with
            // this array.
            GlobalVar.COMPortList = System.IO.Ports.SerialPort.GetPortNames();
            if (GlobalVar.COMPortList.Length == 0)
            {
                Debug.WriteLine("### Search ### Find No Com Port!");
                return;
            }
            // Both arrays are sized by the port count; entries that no WMI name matches stay null.
            String[] all_device_info = new String[GlobalVar.COMPortList.Length];
            String[] wmi_port_names = new String[GlobalVar.COMPortList.Length];

            //Get device info 
            try
            {
                int ii = 0;
                // Queries Win32_PnPEntity for devices of the class given by this GUID. The
                // friendly Name of each device, ending in a port name in parentheses, is what
                // links it to an entry of COMPortList.
                using (var searcher = new System.Management.ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PnPEntity WHERE ClassGuid=\"{4d36e978-e325-11ce-bfc1-08002be10318}\""))
                {
                    //find out all COM port in this PC!
                    foreach (System.Management.ManagementObject device in searcher.Get())
                    {
                        // Names are collected in WMI enumeration order, which need not follow the
                        // order of COMPortList.
                        wmi_port_names[ii] = device["Name"].ToString();
                        ii = ii + 1;
                    }

                    int i, j;
                    // For each WMI name, the port whose name appears in parentheses is found, and
                    // the name is stored at that port's index. The parentheses keep COM1 from
                    // matching a name that ends in (COM10). Example: with ports COM3 and COM5, a
                    // name ending in (COM5) fills all_device_info[1].
                    for (i = 0; i < GlobalVar.COMPortList.Length; i++)
                    {
                        for (j = 0; j < GlobalVar.COMPortList.Length; j++)
                        {                            
                            String temp_COM;
                            temp_COM = "(" + GlobalVar.COMPortList[j] + ")";
                            if (wmi_port_names[i].Contains(temp_COM))
                            {                                                                                                       
                                all_device_info[j] = wmi_port_names[i];
                                break;
                            }
                        }
                    }
                }
            }
            catch
            {
                // After an exception, the entries not yet filled stay null. is_it_our_device
                // checks for null, and the Bluetooth test below has its own try.
                Debug.WriteLine("### Search ### Create all_device_info[] exception!");
            }

            for (int ii = 0; ii < GlobalVar.COMPortList.Length; ii++)
            {  
                // As in findNetwork, closing the search form stops the scan between ports.
                if (GlobalVar.search_form_closed_by_user)
                {
                    Debug.WriteLine("### Search ### Break USB search loop");
                    return;
                }
                in_list_already = false;
                // Same skip rule as the network search, keyed by COM port name: a port that is
                // listed and enabled is not touched.
                if (GlobalVar.search_with_open_function)
                {
                    for (int search_COM_index = 0; search_COM_index < GlobalVar.listView_device_g.Items.Count - 1; search_COM_index++ )
                    {
                        string curr_COM = GlobalVar.mDeviceInfo.getCOMPort(search_COM_index);
                        if (curr_COM == GlobalVar.COMPortList[ii])
                        {
                            Debug.WriteLine("### Search ## This USB port is already open: " + GlobalVar.COMPortList[ii]);
                            in_list_already = true;
                            in_list_index = search_COM_index;
                            break;
                        }
                    }

                    if (in_list_already)
                    {
                        if(GlobalVar.mDeviceInfo.getEnable(in_list_index) )
                        {
                            Debug.WriteLine("### Search ## This USB port is already open and device is connect well: " + GlobalVar.COMPortList[ii]);                            
                            continue; 
                        }                            
                    }
                }

                // Processes pending window messages before each port, so the form can repaint
                // between the blocking serial queries.
                System.Windows.Forms.Application.DoEvents();

                RS232 rs232 = new RS232();
                // When the port will not open and search_with_open_function is set, it is simply
                // skipped. Otherwise a port whose WMI name matches a supported device is listed as
                // a placeholder.
                if (rs232.open(GlobalVar.COMPortList[ii]) == false)
                {                    
                    Debug.WriteLine("### Search ## Can't open USB port: " + GlobalVar.COMPortList[ii]);  

                    if (GlobalVar.search_with_open_function)
                    {
                        rs232.close();
                        continue;
                    }                    
                        
                    String tmep_device_name = is_it_our_device(all_device_info[ii]);

                    if ("" != tmep_device_name)
                    {
                        // Placeholder entry: type 0, class 0 and "dummy" in each text field,
                        // carrying only the port name and the matched device name.
                        GlobalVar.mDeviceInfo.addDevice(0, 0, "dummy", "dummy", "dummy", "dummy", "dummy", "dummy", "dummy", GlobalVar.COMPortList[ii], tmep_device_name);
                    }
                    rs232.close(); 
                }
                else  // USB port device exists, then start modbus handshake .                    
                {
                    try
                    {
                        // Ports whose system name mentions Bluetooth are closed and skipped before
                        // any query. A null name throws here, and the catch lets that port be
                        // searched anyway.
                        if (all_device_info[ii].Contains("Bluetooth"))
                        {
                            Debug.WriteLine("### Search ### Ignore this bluetooth comport : " + all_device_info[ii]);
                            rs232.close();
                            continue;
                        }                            
                    }
                    catch
                    {
                        Debug.WriteLine("### Search ### Check bluetooth comport exception!");
                    }
                    Debug.WriteLine("Start to search : " + GlobalVar.COMPortList[ii]);                    
                    //at every search, default value reset to false!
                    master_init_ok = false;

                    try
                    {
                        //Read ClassID first
                        R_MODBUS_DATA = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_DEVICE_CLASS);
                        // As in findNetwork, a null or empty class reply triggers the SCPI check.
                        // Here the same open port is reused without reconnecting, and a null
                        // reply, rather than an empty string, ends the attempt.
                        R_Buffer = rs232.RS232sendMOBUSCommand(R_MODBUS_DATA);                        
                        if (R_Buffer == null || R_Buffer.Length == 0)
                        {
                            string recv = "";
                            string command_string = "SYSTEM:COMMUNICATE:PROTOCOL:MODBUS:ENABLE?";
                            recv = rs232.RS232sendSCPICommand(command_string);
                            if (null == recv)
                            {
                                //No response for this SCPI CMD
                                rs232.close();
                                continue;
                            }
                            // Only a reply containing DISABLE leads to the question; any other
                            // reply closes the port and skips it in the else branch.
                            if (recv.Contains("DISABLE"))
                            {
                                //MODBUS is disable! Ask User!
                                is_it_our_device(all_device_info[ii]);

                                Debug.WriteLine("### Search ### MODBUS is disabled!");
                                String msg_str = GlobalVar.language_search_modbus_disable + " " + GlobalVar.COMPortList[ii];
                                msg_str += Environment.NewLine + GlobalVar.language_search_ask_modbus_enable;
                                DialogResult modbus_setting_ask_result = MessageBox.Show(msg_str, "", MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                                // On Yes, the lock on, enable and lock off commands go over the
                                // same port, and the search carries straight on to the second
                                // class read. On No, the port is closed and skipped.
                                if (modbus_setting_ask_result == DialogResult.Yes)
                                {
                                    command_string = "SYST:LOCK ON";
                                    recv = rs232.RS232sendSCPICommand(command_string);
                                    command_string = "SYSTEM:COMMUNICATE:PROTOCOL:MODBUS ENABLE";
                                    recv = rs232.RS232sendSCPICommand(command_string);
                                    command_string = "SYST:LOCK OFF";
                                    recv = rs232.RS232sendSCPICommand(command_string);
                                    Debug.WriteLine("### Search ### User enables MODBUS protocol");
                                }
                                else if (modbus_setting_ask_result == DialogResult.No)
                                {
                                    rs232.close();
                                    Debug.WriteLine("### Search ### User does not want to enables MODBUS");
                                    continue;
                                }
                            }
                            else
                            {
                                rs232.close();
                                Debug.WriteLine("### Search ### No reply for MODBUS:ENABLE?");
                                continue;
                            }
                        }
                        String USB_user_text, USB_serial_number, USB_model_name, USB_fw_ver_hmi, USB_fw_ver_ke, USB_fw_ver_lt, USB_manufacturer;
                        //Read ClassID first
                        USB_user_text = "";
                        USB_serial_number = "";
                        USB_model_name = "";
                        USB_fw_ver_hmi = "";
                        USB_fw_ver_ke = "";
                        USB_fw_ver_lt = "";
                        USB_manufacturer = "";
                        R_MODBUS_DATA = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_DEVICE_CLASS);
                        // The class is read again in every case, as in the network search; this
                        // value sets tempClassId for all later checks.
                        R_Buffer = rs232.RS232sendMOBUSCommand(R_MODBUS_DATA);

                        if (R_Buffer == null || R_Buffer[GlobalVar.MB_RET_Error_code_index] > 0x10)
                        {
                            Debug.WriteLine("### Search ### USB GET_DEVICE_CLASS error! Set ID to 0!");
                            tempClassId = 0;         //Default!
                        }
                        else
                        {
                            tempClassId = R_Buffer[4];
                        }

                        // Each firmware read below is retried once after a one-second wait when
                        // byte 3 is not 0x56. The second result replaces the first, whether it
                        // succeeds or not.
                        bool retry_enable = false;
                        //Read 0x1100 SW ver for HMI
                        R_MODBUS_DATA = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_FW_VER_HMI);
                        R_Buffer = rs232.RS232sendMOBUSCommand(R_MODBUS_DATA);
                        if (R_Buffer[3] != 0x56)
                        {
                            USB_fw_ver_hmi = "V0.00";
                            Debug.WriteLine("### Search ### USB Modbus HMI ver read error 1!");
                            retry_enable = true;
                        }
                        else
                        {
                            USB_fw_ver_hmi = System.Text.Encoding.UTF8.GetString(R_Buffer, 3, 5);
                        }

                        //For some timing issue, maybe need to handle retry.
                        if (retry_enable)
                        {
                            Debug.WriteLine("### Search ### USB Modbus Read HMI ver again!");
                            GlobalVar.sleep_with_doevent(1000, 50);
                            R_MODBUS_DATA = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_FW_VER_HMI);
                            R_Buffer = rs232.RS232sendMOBUSCommand(R_MODBUS_DATA);
                            if (R_Buffer[3] != 0x56)
                            {
                                USB_fw_ver_hmi = "V0.00";
                                Debug.WriteLine("### Search ### USB Modbus HMI ver read error 2!");
                            }
                            else
                            {
                                USB_fw_ver_hmi = System.Text.Encoding.UTF8.GetString(R_Buffer, 3, 5);
                            }
                        }

                        //Read 0x1100 SW ver for KE
                        if (0x29 != tempClassId)
                        {
                            // retry_enable is cleared before each read, so that a failure on an
                            // earlier field does not force a retry here.
                            retry_enable = false;
                            R_MODBUS_DATA = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_FW_VER_KE);
                            R_Buffer = rs232.RS232sendMOBUSCommand(R_MODBUS_DATA);
                            if (R_Buffer[3] != 0x56)
                            {
                                USB_fw_ver_ke = "V0.00";
                                Debug.WriteLine("### Search ### USB Modbus KE ver read error!");
                                retry_enable = true;
                            }
                            else
                            {
                                USB_fw_ver_ke = System.Text.Encoding.UTF8.GetString(R_Buffer, 3, 5);
                            }
                            if (retry_enable)
                            {
                                Debug.WriteLine("### Search ### USB Modbus Read HMI ver again!");
                                GlobalVar.sleep_with_doevent(1000, 50);
                                R_MODBUS_DATA = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_FW_VER_KE);
                                R_Buffer = rs232.RS232sendMOBUSCommand(R_MODBUS_DATA);
                                if (R_Buffer[3] != 0x56)
                                {
                                    USB_fw_ver_ke = "V0.00";
                                    Debug.WriteLine("### Search ### USB Modbus KE ver read error!");
                                }
                                else
                                {
                                    USB_fw_ver_ke = System.Text.Encoding.UTF8.GetString(R_Buffer, 3, 5);
                                }
                            }
                        }

                        //Read 0x1100 SW ver for LT
                        retry_enable = false;                        
                        // The LT version keeps the six-or-seven-byte rule on both tries.
                        R_MODBUS_DATA = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_FW_VER_LT);
                        R_Buffer = rs232.RS232sendMOBUSCommand(R_MODBUS_DATA);
                        if (R_Buffer[3] != 0x56)
                        {
                            USB_fw_ver_lt = "V0.00";
                            Debug.WriteLine("### Search ### USB Modbus LT ver read error!");
                            retry_enable = true;
                        }
                        else
                        {                           
                            //On SPD3303C G6.04.01 has only 0561 on R_Buffer[9]. So need to check if it's zero.
                            if (R_Buffer[9] == 0)
                            {
                                USB_fw_ver_lt = System.Text.Encoding.UTF8.GetString(R_Buffer, 3, 6);
                            }
                            else
                            {
                                USB_fw_ver_lt = System.Text.Encoding.UTF8.GetString(R_Buffer, 3, 7);
                            }
                        }
                        // Only a failed first read reaches this retry; a successful one keeps its
                        // value.
                        if (retry_enable)
                        {
                            Debug.WriteLine("### Search ### USB Modbus Read LT ver again!");
                            GlobalVar.sleep_with_doevent(1000, 50); 
                            R_MODBUS_DATA = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_FW_VER_LT);
                            R_Buffer = rs232.RS232sendMOBUSCommand(R_MODBUS_DATA);
                            if (R_Buffer[3] != 0x56)
                            {
                                USB_fw_ver_lt = "V0.00";
                                Debug.WriteLine("### Search ### USB Modbus LT ver read error!");
                                
                            }
                            else
                            {                                                              
                                //On SPD3303C G6.04.01 has only 0561 on R_Buffer[9]. So need to check if it's zero.
                                if (R_Buffer[9] == 0)
                                {
                                    USB_fw_ver_lt = System.Text.Encoding.UTF8.GetString(R_Buffer, 3, 6);
                                }
                                else
                                {
                                    USB_fw_ver_lt = System.Text.Encoding.UTF8.GetString(R_Buffer, 3, 7);
                                }
                            }

                        }



                        //Read User text
                        R_MODBUS_DATA = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_USER_TEXT);
                        R_Buffer = rs232.RS232sendMOBUSCommand(R_MODBUS_DATA);

                        // Same zero-terminated layout as the network search: each field starts at
                        // index 3 and ends before the first zero byte.
                        int byte_start_offset = 3;
                        int check_zero_index = GlobalVar.find_zero_byte_index(R_Buffer);
                        USB_user_text = System.Text.Encoding.UTF8.GetString(R_Buffer, byte_start_offset, check_zero_index - byte_start_offset);
                        //Read Serial number
                        R_MODBUS_DATA = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_SERIAL_NUM);
                        R_Buffer = rs232.RS232sendMOBUSCommand(R_MODBUS_DATA);


                        check_zero_index = GlobalVar.find_zero_byte_index(R_Buffer);
                        USB_serial_number = System.Text.Encoding.UTF8.GetString(R_Buffer, byte_start_offset, check_zero_index - byte_start_offset);

                        //Read Device type name
                        R_MODBUS_DATA = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_DEVICE_TYPE);
                        R_Buffer = rs232.RS232sendMOBUSCommand(R_MODBUS_DATA);


                        check_zero_index = GlobalVar.find_zero_byte_index(R_Buffer);
                        USB_model_name = System.Text.Encoding.UTF8.GetString(R_Buffer, byte_start_offset, check_zero_index - byte_start_offset);

                        //Read Manufacture name
                        R_MODBUS_DATA = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_MANUFACTURER);
                        R_Buffer = rs232.RS232sendMOBUSCommand(R_MODBUS_DATA);


                        check_zero_index = GlobalVar.find_zero_byte_index(R_Buffer);
                        USB_manufacturer = System.Text.Encoding.UTF8.GetString(R_Buffer, byte_start_offset, check_zero_index - byte_start_offset);



                        // Same display-variant check as the network path.
                        if ( (0x1C == tempClassId) || (0x26 == tempClassId) || (0x2B == tempClassId) )
                        {
                        //Read 0x1001 HW ver for UPD
                        R_MODBUS_DATA = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_HW_VER_HMI);
                        // Same display-variant test as the network search: bytes 3 and 4 both 0xA8
                        // add 900 to the class.
                        R_Buffer = rs232.RS232sendMOBUSCommand(R_MODBUS_DATA);

                        if (R_Buffer == null || R_Buffer[GlobalVar.MB_RET_Error_code_index] > 0x10)
                        {
                            Debug.WriteLine("### Search ### USB Read GET_HW_VER_HMI error!");
                        }
                        else
                        {
                            if((0xA8 == R_Buffer[3]) && (0xA8 == R_Buffer[4]))
                            {
                                Debug.WriteLine("### Search ### USB sees device is with TFT display! Class ID + 900!" );
                                tempClassId += 900;
                            }
                        }
                        }

                        //At end of function, search found index from class ID
                        string tmep_device_name = get_device_name(tempClassId);

                        int device_count = 0;
                        // Type code 1 marks a serial entry, and the port name fills the position
                        // that holds the IP address in network entries. The count returned by
                        // addDevice is kept in device_count.
                        device_count = GlobalVar.mDeviceInfo.addDevice(1, tempClassId, USB_manufacturer, USB_model_name, USB_serial_number, USB_fw_ver_hmi, USB_fw_ver_ke, USB_fw_ver_lt, USB_user_text, GlobalVar.COMPortList[ii], tmep_device_name);

                        //MAINFUNC: check master-slave
                        if (GlobalVar.get_is_function_support(GlobalVar.SDL3000FUN.MASTER_SLAVE, tempClassId))
                        {
                            //Check is this device support master-slave function
                            R_MODBUS_DATA = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_CONTROL);
                            // Same master-slave steps as the network search: the enable bit, then
                            // both low bits, then the two status queries.
                            R_Buffer = rs232.RS232sendMOBUSCommand(R_MODBUS_DATA);
                            // The master-slave enable flag is written through device_count -
                            // 1, while the later writes use DeviceCount() - 1.
                            if (0x01 == (R_Buffer[4] & 0x01))
                            {
                                GlobalVar.mDeviceInfo.setMaster_Slave_Enable(device_count - 1, true);
                            }
                            //check if support Master-Slave
                            if (0x03 == (R_Buffer[4] & 0x03))
                            {
                                R_MODBUS_DATA = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_MASTER_SLAVE);
                                R_Buffer = rs232.RS232sendMOBUSCommand(R_MODBUS_DATA);
                                if (R_Buffer[3] == 0xFF && R_Buffer[4] == 0x00)
                                {
                                    R_MODBUS_DATA = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_MASTER_SLAVE_INIT_STATUS);
                                    R_Buffer = rs232.RS232sendMOBUSCommand(R_MODBUS_DATA);

                                    if (R_Buffer[3] == 0xFF && R_Buffer[4] == 0xFF)
                                    {
                                        master_init_ok = true;
                                    }
                                    else
                                    {
                                        MessageBox.Show(GlobalVar.language_search_master_init_ng, "", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                                        //end of ask init flow
                                    }

                                }
                            }
                        }

                        //Read useful rated value and get them
                        try
                        {
                            // master_init_ok here comes only from this port's own queries, since
                            // it was reset before the class read.
                            if (master_init_ok)
                                R_MODBUS_DATA = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_MASTER_TOTAL_V_A_W);     //for multi-device in parallel
                            else
                                R_MODBUS_DATA = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_NOMINAL_V_A_W);          //for single one to test
                            
                            R_Buffer = rs232.RS232sendMOBUSCommand(R_MODBUS_DATA);
                            
                                // Same layout as the network search: three 4-byte values from
                                // index 3, each reversed before conversion. A short reply throws
                                // and is caught just below, leaving the rated values unset here.
                                R_TempBuffer = new byte[12];
                                for (int j = 0; j < 12; j++)
                                {
                                    R_TempBuffer[j] = R_Buffer[3 + j];
                                }
                                var rated_voltage_array = new byte[4];
                                var rated_current_array = new byte[4];
                                var rated_power_array = new byte[4];
                                for (int j = 0; j < 4; j++)
                                {
                                    rated_voltage_array[j] = R_TempBuffer[j];
                                    rated_current_array[j] = R_TempBuffer[4 + j];
                                    rated_power_array[j] = R_TempBuffer[8 + j];
                                }
                                Array.Reverse(rated_voltage_array);
                                tempFloat = System.BitConverter.ToSingle(rated_voltage_array, 0);                                
                                GlobalVar.mDeviceInfo.setNominalVoltage(GlobalVar.mDeviceInfo.DeviceCount() - 1, tempFloat);
                                Array.Reverse(rated_current_array);
                                tempFloat = System.BitConverter.ToSingle(rated_current_array, 0);                                
                                GlobalVar.mDeviceInfo.setNominalCurrent(GlobalVar.mDeviceInfo.DeviceCount() - 1, tempFloat);
                                Array.Reverse(rated_power_array);
                                tempFloat = System.BitConverter.ToSingle(rated_power_array, 0);                                
                                GlobalVar.mDeviceInfo.setNominalPower(GlobalVar.mDeviceInfo.DeviceCount() - 1, tempFloat);
                        }
                        catch
                        {
                            // The search goes on to the resistance and MAC reads even when the
                            // rated values failed.
                            Debug.WriteLine("### Search ### USB refresh_nominal_value() exception!");
                        }
                        
                        //check if support resistor function
                        if (GlobalVar.get_is_function_support(GlobalVar.SDL3000FUN.RES_MODE, tempClassId ))
                        {
                            int slave_count = 0;
                            //check if it's master & slave mode, need to check slave_count
                            if (master_init_ok)
                            {
                                R_MODBUS_DATA = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_MASTER_SLAVE_COUNT);
                                R_Buffer = rs232.RS232sendMOBUSCommand(R_MODBUS_DATA);
                                // Capped at 15 with a message, as in the network search, and then
                                // only logged.
                                slave_count = R_Buffer[4];
                                if (slave_count > 15)
                                {
                                    MessageBox.Show(GlobalVar.language_search_rs232_slave_count_ng);
                                    slave_count = 15;
                                }
                                Debug.WriteLine("### Search ### RS232 slave count = {0}", slave_count);
                            }                         

                            //get rated res of Max and Min
                            R_MODBUS_DATA = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_NOMINAL_RESISTANCE_MAX_MIN);
                                                     
                            // Maximum then minimum resistance in bytes 3 to 10. This read is
                            // outside the inner try, so a short reply goes to the per-port catch.
                            R_Buffer = rs232.RS232sendMOBUSCommand(R_MODBUS_DATA);  
                            
                            R_TempBuffer = new byte[8];
                            for (int j = 0; j < 8; j++)
                            {
                                R_TempBuffer[j] = R_Buffer[3 + j];
                            }
                            var rated_res_max_array = new byte[4];
                            var rated_res_min_array = new byte[4];
                            for (int j = 0; j < 4; j++)
                            {
                                rated_res_max_array[j] = R_TempBuffer[j];
                                rated_res_min_array[j] = R_TempBuffer[4 + j];
                            }
                            Array.Reverse(rated_res_max_array);
                            tempFloat = System.BitConverter.ToSingle(rated_res_max_array, 0);
                            GlobalVar.mDeviceInfo.setNominalResistanceMax(GlobalVar.mDeviceInfo.DeviceCount() - 1, tempFloat);
                            Array.Reverse(rated_res_min_array);
                            tempFloat = System.BitConverter.ToSingle(rated_res_min_array, 0);
                            GlobalVar.mDeviceInfo.setNominalResistanceMin(GlobalVar.mDeviceInfo.DeviceCount() - 1, tempFloat);
                            
                        }
                        //At end of function, read MAC
                        
                        //extra check for 0x17 = 23 Socket (no MAC supported)
                        if (23 != GlobalVar.mDeviceInfo.getClassID(GlobalVar.mDeviceInfo.DeviceCount() - 1))
                        {

                            // The MAC is read only when the class stored in the last entry, the
                            // one just added, is not 23.
                            R_MODBUS_DATA = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_MAC);
                            R_Buffer = rs232.RS232sendMOBUSCommand(R_MODBUS_DATA);

                            //byteArray to HEX string
                            byte[] R_MAC = new byte[6];
                            for (int j = 0; j < 6; j++)
                            {
                                R_MAC[j] = R_Buffer[3 + j];
                            }
                            StringBuilder sb = new StringBuilder(R_MAC.Length * 2);
                            foreach (byte b in R_MAC)
                            {
                                sb.AppendFormat("{0:x2}", b);
                                sb.AppendFormat("-");
                            }
                            string R_MAC_String = sb.ToString();
                            // The trailing dash added after the sixth byte is dropped, leaving
                            // five separators.
                            R_MAC_String = R_MAC_String.Remove(R_MAC_String.Length - 1); //Remove last char
                            GlobalVar.mDeviceInfo.setMAC(GlobalVar.mDeviceInfo.DeviceCount() - 1, R_MAC_String);
                        }



                        //Check for BE8510 Anybus card
                        if (GlobalVar.get_is_function_support(GlobalVar.SDL3000FUN.ANYBUS, tempClassId))
                        {
                            int ANY_TYPE = 0;
                            //check AnyBus card type!
                            R_MODBUS_DATA = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_ANYBUS_TYPE);
                            R_Buffer = rs232.RS232sendMOBUSCommand(R_MODBUS_DATA);
                            // No reply, or an error code above 0x10, stores 0xFF; otherwise the
                            // byte at index 4 is stored as the bus-card type.
                            if (R_Buffer == null || R_Buffer[GlobalVar.MB_RET_Error_code_index] > 0x10)
                            {
                                Debug.WriteLine("### Search ### USB Read error for AnyBus type!");
                                ANY_TYPE = 0xFF;     //No anybus card!
                            }
                            else
                                ANY_TYPE = R_Buffer[4];

                            GlobalVar.mDeviceInfo.setAnyBusType(GlobalVar.mDeviceInfo.DeviceCount() - 1, ANY_TYPE);
                        }

                    }
                    catch
                    {
                        // An exception anywhere in this port's sequence is logged with the port
                        // name. An entry added before the failure stays in the list.
                        Debug.WriteLine("### Search ### findUSB() exception! " + GlobalVar.COMPortList[ii]);
                    }
                    // Outside the try, so the port is closed after every opened attempt that
                    // reaches this point, whether it succeeded or threw.
                    rs232.close();
                }
            }
        }

    }
}
