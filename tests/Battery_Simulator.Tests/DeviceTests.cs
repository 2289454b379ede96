using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PowerSupplyStandIn;
using Xunit;
using Device = PowerSupplyStandIn.PowerSupplyStandIn;

namespace Battery_Simulator.Tests
{
    /// <summary>
    /// Connecting to a power supply over LAN and USB and using the Device tab, against
    /// the stand-in device started in-process.
    /// </summary>
    public class DeviceTests
    {
        /// <summary>The stand-in on a free port (the system picks it, above 32767 here).</summary>
        private static Device NewDevice(int usbPort = -1)
        {
            // Port 0 lets the system choose the LAN port. UsbPort -1 starts no serial listener,
            // while 0 (as RunOverUsb passes) asks for one on a free port too. The serial number is
            // what the identification asserts compare against.
            return new Device(new PowerSupplyOptions { Port = 0, UsbPort = usbPort, SerialNumber = "87654321" });
        }

        private static string Text(Battery_Simulator main, string label)
        {
            // Reads the text a user sees in a control of the main window, found through Priv by
            // its private field name.
            return Priv.Get<Control>(main, label).Text;
        }

        [Fact]
        public void LanConnect_IdentifiesDeviceAndMainWindowPollsIt()
        {
            // Each test starts from freshly installed data files, since some tests edit them (the
            // device class list, for one).
            TestData.Install();
            using (var ps = NewDevice())
            {
                // The body gets the connected window and a DialogWatcher whose Messages list holds
                // the texts of message boxes shown meanwhile.
                MainWindow.Run(ps, (main, watcher) =>
                {
                    // A close type of 1 and connect type 2 mark a finished LAN connection; the USB
                    // test below expects connect type 1 for a COM link.
                    Assert.Equal(1, GlobalVar.config_close_type);
                    Assert.Equal(2, GlobalVar.mDeviceInfo.getConnectType(0));
                    Assert.Equal("PSB 9000", GlobalVar.mDeviceInfo.getModelName(0));
                    Assert.Equal("87654321", GlobalVar.mDeviceInfo.getSerialNumber(0));
                    Assert.Equal("V2.01", GlobalVar.mDeviceInfo.getFWVersion_HMI(0));
                    Assert.Equal(170f, GlobalVar.mDeviceInfo.getNominalCurrent(0));
                    // The header joins model, serial number and IP; the spec line joins nominal 80
                    // V, 170 A and 5000 W, with the voltage unit taken from the language strings.
                    Assert.Contains("PSB 9000 - 87654321 @127.0.0.1", GlobalVar.get_header_device_info(0));
                    Assert.Contains("80" + GlobalVar.language_general_v + " - 170A - 5000", GlobalVar.get_header_device_spec(0));
                    // opening the device takes remote over Ethernet
                    Assert.True(ps.RemoteOn);
                    Assert.True(Ui.WaitFor(() => Text(main, "label_Access") == GlobalVar.language_general_rem_eth));
                    Assert.Equal(GlobalVar.language_general_off, Text(main, "label_Mode"));

                    // RealValueToPercentValue(48, 80) gives 0x7AE1 (see the conversion test), so
                    // the window must show 48.00 once it has polled.
                    ps.SetRegister(Device.REG_SET_U, 0x7AE1);      // 48 V
                    ps.OutputOn = true;
                    // Polling runs on its own, so the labels are waited for rather than read once.
                    Assert.True(Ui.WaitFor(() => Text(main, "labActualVoltage_psb") == "48.00"
                        && Text(main, "labActualCurrent_psb") == "10.0" && Text(main, "label_Mode") == "CV"));
                    Assert.Equal(GlobalVar.language_general_none, Text(main, "label_Error"));
                    // Setting an alarm bit alone is enough for the next poll to replace "none"
                    // with the alarm's name.
                    ps.Alarms = Device.ALARM_OCP;
                    Assert.True(Ui.WaitFor(() => Text(main, "label_Error") == "OCP"));
                });
            }
        }

        [Fact]
        public void LanConnectAndSearch_TellTheDisplayVariantAndFindAHostAnsweringLast()
        {
            // a class 28 unit whose HMI hardware register holds the display marker is class 928;
            // the test's class list names both
            string ini = TestData.Install() + "/device_info/deviceclass.ini";
            // Copies the class 58 entry for class 28 and adds class 928 with a TFT model name but
            // the same fields after the first ';'. This way both classes are known when the unit
            // identifies.
            string psb = File.ReadAllLines(ini).First(l => l.StartsWith("58="));
            File.AppendAllLines(ini, new[] { "28=" + psb.Substring(3), "928=PSB 9000 TFT" + psb.Substring(psb.IndexOf(';')) });
            using (var ps = new Device(new PowerSupplyOptions { Port = 0, ClassId = 28, ListenAddress = "127.0.0.100" }))
            {
                ps.SetRegister(0x00FF, 0xA8A8);
                MainWindow.Run(ps, (main, watcher) => Assert.Equal(928, GlobalVar.mDeviceInfo.getClassID(0)));

                // the search pings 127.0.0.1 to .100, which all answer at once; the unit is last
                GlobalVar.SEARCH_START_IP = "127.0.0.1";
                GlobalVar.SEARCH_END_IP = ps.Options.ListenAddress;
                GlobalVar.search_with_open_function = false;
                // The search runs on the UI thread. clearDeviceInfo empties the list filled by the
                // earlier connect, so DeviceCount counts only what NETSearch finds.
                Ui.Run(() =>
                {
                    var searcher = new SearchForDevice();
                    searcher.clearDeviceInfo();
                    searcher.NETSearch();
                });
                // Exactly one device is found: the other addresses answer pings but host no
                // supply, and the one found still resolves to class 928.
                Assert.Equal(1, GlobalVar.mDeviceInfo.DeviceCount());
                Assert.Equal(ps.Options.ListenAddress, GlobalVar.mDeviceInfo.getIP(0));
                Assert.Equal(928, GlobalVar.mDeviceInfo.getClassID(0));
            }
        }

        [Fact]
        public void DeviceTab_RemoteOutputAlarmAndSetValuesWriteTheDeviceOnlyInRemote()
        {
            TestData.Install();
            using (var ps = NewDevice())
            {
                MainWindow.Run(ps, (main, watcher) =>
                {
                    // Once the Device tab is selected, the test waits for the window's own remote
                    // flag before typing values.
                    Priv.Get<TabControl>(main, "tabControl_battery_simu").SelectedTab = Priv.Get<TabPage>(main, "tabPage_device");
                    Func<bool> remote = () => Priv.Get<bool>(main, "battery_simu_remote_on");
                    Assert.True(Ui.WaitFor(remote));

                    // the five spinners, typed and entered, as fractions of nominal 80 V/170 A/5000 W
                    var entries = new[]
                    {
                        Tuple.Create("numericUpDown_preset_voltage_psb", "48", Device.REG_SET_U, (ushort)0x7AE1),
                        Tuple.Create("numericUpDown_preset_current_psb_source", "20", Device.REG_SET_I, (ushort)0x1818),
                        Tuple.Create("numericUpDown_preset_current_psb_sink", "85", Device.REG_SET_I_SINK, (ushort)0x6666),
                        Tuple.Create("numericUpDown_preset_power_psb_source", "2500", Device.REG_SET_P, (ushort)0x6666),
                        Tuple.Create("numericUpDown_preset_power_psb_sink", "1000", Device.REG_SET_P_SINK, (ushort)0x28F6),
                    };
                    // Each tuple holds the spinner field, the typed text, the register and the
                    // expected raw word. For example, 20 of 170 A is 20/170 × 52428 ≈ 6168 =
                    // 0x1818, and 1000 of 5000 W is 10485.6, rounded to 0x28F6.
                    foreach (var entry in entries)
                    {
                        var spinner = Priv.Get<NumericUpDown>(main, entry.Item1);
                        spinner.Text = entry.Item2;
                        // ValidateEditText commits the typed text as the Enter key would; the test
                        // expects the register to be written by the time the call returns.
                        Priv.Call(spinner, "ValidateEditText");
                        Assert.Equal(entry.Item4, ps.GetRegister(entry.Item3));
                    }

                    Priv.Click(main, "button_OnOff");
                    Assert.True(ps.OutputOn, "output on");
                    Assert.True(Ui.WaitFor(() => GlobalVar.mDeviceInfo.getOutput(0)), "output on seen");
                    Priv.Click(main, "button_OnOff");
                    Assert.False(ps.OutputOn, "output off");

                    // an alarm in the status makes the same button acknowledge it
                    ps.Alarms = Device.ALARM_OVP;
                    Assert.True(Ui.WaitFor(() => Text(main, "label_Error") == "OVP"), "OVP shown");
                    Priv.Click(main, "button_OnOff");
                    Assert.Equal(0u, ps.Alarms);
                    Assert.False(ps.OutputOn);

                    // After remote is released, the typed 10 V must not reach the device, so the
                    // register keeps 0x7AE1 from above.
                    Priv.Click(main, "button_remote");
                    Assert.False(ps.RemoteOn);
                    Assert.True(Ui.WaitFor(() => !remote()), "remote off seen");
                    var voltage = Priv.Get<NumericUpDown>(main, "numericUpDown_preset_voltage_psb");
                    voltage.Text = "10";
                    Priv.Call(voltage, "ValidateEditText");
                    Assert.Equal((ushort)0x7AE1, ps.GetRegister(Device.REG_SET_U));

                    // By the end of the test the watcher has seen exactly one message box, the
                    // license notice.
                    Priv.Click(main, "button_remote");
                    Assert.True(ps.RemoteOn);
                    Assert.Equal(new[] { GlobalVar.language_bs_license_not_valid }, watcher.Messages);
                });
            }
        }

        [Fact]
        public void MenuConfiguration_WhileConnected_ClosesReopensAndReconnects()
        {
            TestData.Install();
            using (var ps = NewDevice())
            {
                MainWindow.Run(ps, (main, watcher) =>
                {
                    // Counts the links already made by the window's first connect, so only the new
                    // ones are compared.
                    int connections = ps.ConnectionCount;
                    // Cleared so that the assert below shows that the dialog set it again.
                    GlobalVar.config_close_type = 0;
                    // the watcher connects the dialog over LAN again
                    Priv.Click(main, "configurationToolStripMenuItem");
                    Assert.Equal(1, GlobalVar.config_close_type);
                    Assert.True(GlobalVar.device_connect_ok);
                    // one link to identify the device, one reopened for polling
                    Assert.Equal(connections + 2, ps.ConnectionCount);
                    ps.SetRegister(Device.REG_SET_U, 0x3333);      // 20 V
                    ps.OutputOn = true;
                    Assert.True(Ui.WaitFor(() => Text(main, "labActualVoltage_psb") == "20.00"));
                });
            }
        }

        // ---------------- USB/COM: the stand-in's serial listener behind a pty (socat) ----------------

        private static Process StartSocat(int port, string link)
        {
            var socat = Process.Start(new ProcessStartInfo("socat",
                "pty,link=" + link + ",raw,echo=0 tcp:127.0.0.1:" + port) { UseShellExecute = false });
            // Waits up to five seconds, in 50 ms steps, for the link to appear, then returns the
            // process either way.
            var end = DateTime.Now.AddSeconds(5);
            while (!File.Exists(link) && DateTime.Now < end)
                System.Threading.Thread.Sleep(50);
            return socat;
        }

        /// <summary>Ends socat by SIGTERM, so that it removes its link as a pulled USB cable would.</summary>
        private static void StopSocat(Process socat)
        {
            if (socat.HasExited) return;
            // kill with no signal named sends SIGTERM. If socat has not ended after three seconds,
            // Process.Kill ends it.
            Process.Start("kill", socat.Id.ToString()).WaitForExit();
            if (!socat.WaitForExit(3000)) socat.Kill();
        }

        /// <summary>
        /// The main window connected over USB/COM to the stand-in, through a pty that socat links
        /// to the stand-in's serial listener; body gets the device, socat and the window.
        /// </summary>
        private static void RunOverUsb(Action<Device, Process, string, Battery_Simulator, DialogWatcher> body)
        {
            TestData.Install();
            using (var ps = NewDevice(0))
            {
                // usbLink makes MainWindow.Run connect through the pty instead of over LAN.
                OverUsb(ps, (socat, link) =>
                    MainWindow.Run(ps, (main, watcher) => body(ps, socat, link, main, watcher), usbLink: link));
            }
        }

        /// <summary>
        /// Starts the stand-in and runs with a pty that socat links to its serial listener;
        /// socat is ended after.
        /// </summary>
        internal static void OverUsb(Device ps, Action<Process, string> run)
        {
            ps.Start();
            // The link name carries the process id, so runs in separate processes use separate
            // links.
            string link = "/dev/ttyUSB_bs" + Process.GetCurrentProcess().Id;
            var socat = StartSocat(ps.UsbPort, link);
            // The finally block ends socat even when the body fails, so no relay outlives the
            // test.
            try
            {
                run(socat, link);
            }
            finally { StopSocat(socat); }
        }

        [Fact]
        public void UsbConnect_ThroughPty_IdentifiesOpensAndPollsDevice()
        {
            RunOverUsb((ps, socat, link, main, watcher) =>
            {
                Assert.Equal(1, GlobalVar.config_close_type);
                // Connect type 1 means USB/COM, and the COM port recorded is the pty link path
                // itself.
                Assert.Equal(1, GlobalVar.mDeviceInfo.getConnectType(0));
                Assert.Equal(link, GlobalVar.mDeviceInfo.getCOMPort(0));
                Assert.Equal("87654321", GlobalVar.mDeviceInfo.getSerialNumber(0));
                Assert.Equal(5000f, GlobalVar.mDeviceInfo.getNominalPower(0));
                Assert.Contains("@" + link, GlobalVar.get_header_device_info(0));
                Assert.Equal(Device.ACCESS_USB, ps.AccessMode);
                ps.SetRegister(Device.REG_SET_U, 0x7AE1);
                ps.OutputOn = true;
                Assert.True(Ui.WaitFor(() => Text(main, "labActualVoltage_psb") == "48.00"
                    && Text(main, "label_Access") == GlobalVar.language_general_rem_usb));
                Assert.Equal(new[] { GlobalVar.language_bs_license_not_valid }, watcher.Messages);
            });
        }

        [Fact]
        public void DeviceThatStopsAnswering_IsReportedAsDisconnected()
        {
            RunOverUsb((ps, socat, link, main, watcher) =>
            {
                // Waits until the window is connected and in USB remote before the link is cut.
                Assert.True(Ui.WaitFor(() => Text(main, "label_Access") == GlobalVar.language_general_rem_usb));
                // Stopping socat closes the pty, so later polls get no answer.
                StopSocat(socat);
                // The program must notice this by itself: it shows the disconnect message, clears
                // device_connect_ok, marks the device disconnected and disables the tabs.
                Assert.True(Ui.WaitFor(() => watcher.Messages.Contains(GlobalVar.language_general_detect_disconnect)));
                Assert.False(GlobalVar.device_connect_ok);
                Assert.True(GlobalVar.mDeviceInfo.getDisconnect(0));
                Assert.False(Priv.Get<TabControl>(main, "tabControl_battery_simu").Enabled);
            });
        }

        [Fact]
        public void Configuration_RefusesWrongIpFieldsAndPortAsTheCodeSays()
        {
            TestData.Install();
            Ui.Run(() =>
            {
                using (var watcher = new DialogWatcher())
                using (var config = new Configuration())
                {
                    config.Show();
                    // validate sets a box's text, raises its Validating event through
                    // OnValidating, and returns true when the event was not cancelled.
                    Func<string, string, bool> validate = (box, text) =>
                    {
                        var field = Priv.Get<TextBox>(config, box);
                        field.Text = text;
                        var e = new CancelEventArgs();
                        Priv.Call(field, "OnValidating", e);
                        return !e.Cancel;
                    };
                    // Empty and negative octets are refused, while 300 is accepted but clamped to
                    // 255.
                    Assert.False(validate("textBox_ip_from_1", ""));
                    Assert.False(validate("textBox_ip_from_2", "-1"));
                    Assert.True(validate("textBox_ip_from_3", "300"));
                    Assert.Equal("255", Priv.Get<TextBox>(config, "textBox_ip_from_3").Text);
                    Assert.True(validate("textBox_ip_from_4", "1"));

                    var port = Priv.Get<TextBox>(config, "textBox_port");
                    // On leaving the port box, 70000 is clamped to 65535 with an out-of-range
                    // message. Text that is not a number falls back to 5025 with no further
                    // message, as the single-message check below shows.
                    port.Text = "70000";
                    Priv.Call(config, "textBox_port_Leave", port, EventArgs.Empty);
                    Assert.True(Ui.WaitFor(() => watcher.Messages.Count == 1));
                    Assert.Equal("65535", port.Text);
                    Assert.Contains(GlobalVar.language_general_error_value_out_of_range, watcher.Messages[0]);
                    port.Text = "x";
                    Priv.Call(config, "textBox_port_Leave", port, EventArgs.Empty);
                    Assert.Equal("5025", port.Text);

                    // an empty port ends the connect before any link, without a message
                    port.Text = "";
                    // The 300 ms wait gives any message box time to appear. Afterwards only the
                    // earlier message exists, the close type stays 0 and the dialog is still open.
                    Priv.Click(config, "button_config_connect");
                    Ui.WaitFor(() => false, 300);
                    Assert.Single(watcher.Messages);
                    Assert.Equal(0, GlobalVar.config_close_type);
                    Assert.True(config.Visible);
                }
            });
        }

        [Fact]
        public void ModbusFrames_CrcReplyLengthAndAcknowledgeChecks()
        {
            // CRC appended low byte first (frame seen on the wire: 00 03 01 F9 00 05 55 D5)
            byte[] frame = { 0x00, 0x03, 0x01, 0xF9, 0x00, 0x05, 0, 0 };
            // modbus_crc16 writes the CRC after the first 6 bytes, low byte first, and returns the
            // frame's full length of 8.
            Assert.Equal(8, GlobalVar.modbus_crc16(frame, 6));
            Assert.Equal(new byte[] { 0x55, 0xD5 }, frame.Skip(6).ToArray());

            // expected reply lengths: reads 5 + 2 per register/coil, writes 8
            Assert.Equal(15, GlobalVar.get_device_ack_len(frame));
            // The five-register read above expects 5 + 2 × 5 = 15. This one-coil read (function
            // 0x01) expects 5 + 2 = 7, the REMOTE_ON write expects 8, and null gives 0.
            Assert.Equal(7, GlobalVar.get_device_ack_len(new byte[] { 0x00, 0x01, 0x01, 0x92, 0x00, 0x01 }));
            Assert.Equal(8, GlobalVar.get_device_ack_len(GlobalVar.ArabicNumStrToHexValue(GlobalVar.REMOTE_ON)));
            Assert.Equal(0, GlobalVar.get_device_ack_len(null));

            var device = new DeviceDetailInfo();
            // check_ack_correct is private, so it is called through Priv with two label strings
            // and the sent and received frames.
            Func<byte[], byte[], bool> accepted = (tx, rx) => (bool)Priv.Call(device, "check_ack_correct", " ", " ", tx, rx);
            // A single-register write (0x06) to 0x01F4 is only accepted with its exact echo.
            byte[] write = Crc(0x00, 0x06, 0x01, 0xF4, 0x7A, 0xE1);
            Assert.True(accepted(write, write));
            Assert.False(accepted(write, Crc(0x00, 0x06, 0x01, 0xF4, 0x7A, 0xE2)));       // other echo
            byte[] bad = (byte[])write.Clone();
            // Flipping one bit of the CRC's high byte must make the reply fail.
            bad[7] ^= 1;
            Assert.False(accepted(write, bad));                                             // CRC
            // Function 0x86 is 0x06 with the error bit 0x80 set; the check accepts such an
            // exception reply.
            Assert.True(accepted(write, Crc(0x00, 0x86, 0x07)));                            // error reply passed on
            byte[] read = Crc(0x00, 0x03, 0x00, 0x00, 0x00, 0x01);
            // A one-register read must come back with byte count 2 and two data bytes; a byte
            // count of 4 is refused.
            Assert.True(accepted(read, Crc(0x00, 0x03, 0x02, 0x00, 0x3A)));
            Assert.False(accepted(read, Crc(0x00, 0x03, 0x04, 0x00, 0x3A, 0x00, 0x00)));   // byte count
            Assert.False(accepted(read, null));
        }

        private static byte[] Crc(params byte[] body)
        {
            // Copies the body into a frame two bytes longer and lets modbus_crc16 fill in the last
            // two bytes.
            byte[] frame = new byte[body.Length + 2];
            Array.Copy(body, frame, body.Length);
            GlobalVar.modbus_crc16(frame, body.Length);
            return frame;
        }

        [Fact]
        public void ValuesAndPercentOfNominal_ConvertBothWays()
        {
            // 100 % of nominal is 0xCCCC = 52428, so 48 of 80 V is 0.6 × 52428 = 31456.8, rounded
            // to 31457. 0xFFFF is exactly 125 %, so 101 of 80 V (126 %) is clamped there. A
            // nominal of 0 gives 0.
            Assert.Equal((ushort)31457, GlobalVar.RealValueToPercentValue(48, 80));
            Assert.Equal((ushort)0xCCCC, GlobalVar.RealValueToPercentValue(80, 80));
            Assert.Equal((ushort)0xFFFF, GlobalVar.RealValueToPercentValue(101, 80));   // above 125 %
            Assert.Equal((ushort)0, GlobalVar.RealValueToPercentValue(5, 0));
            // 26214 is half of 52428, so half of 60 is 30.
            Assert.Equal(30.0, GlobalVar.PercentValueToRealValue(26214, 60), 6);
            Assert.Equal(170.0, GlobalVar.PercentValueToRealValue(0xCCCC, 170), 6);
            // shown with the digits the nominal value gives
            Assert.Equal("85.00", GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Voltage, 80, 85));
            // The number of decimals follows the nominal: 80 V gives two, 170 A gives one, and
            // 5000 W none.
            Assert.Equal("187.0", GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current, 170, 187));
            Assert.Equal("5500", GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Power, 5000, 5500));
            Assert.Equal(0x0A000001u, GlobalVar.convert_address_string_to_uint32("10.0.0.1"));
        }

        [Fact]
        public void StatusWord_DecodesAccessOutputModeSinkAndAlarms()
        {
            TestData.Install();
            using (var ps = NewDevice())
            {
                MainWindow.Run(ps, (main, watcher) =>
                {
                    // read performs one poll by hand, so each step is checked right after it
                    // instead of being waited for.
                    Action read = () => GlobalVar.mDeviceInfo.read_device_status_preset_actual(0);
                    ps.SetRegister(Device.REG_SET_U, 0x7AE1);
                    ps.OutputOn = true;
                    read();
                    Assert.Equal(Device.ACCESS_ETHERNET, GlobalVar.mDeviceInfo.getAccessMode(0));
                    Assert.True(GlobalVar.mDeviceInfo.getOutput(0));
                    Assert.Equal("CV", GlobalVar.get_device_mode(0));
                    Assert.Equal(48f, GlobalVar.mDeviceInfo.getActualVoltage(0));

                    // 0x0C0C = 3084, and 3084/52428 × 170 = 10 A. Since the load asks for more,
                    // the mode must read CC and the actual current the limit.
                    ps.SetRegister(Device.REG_SET_I, 0x0C0C);      // a 10 A limit, the load wants 30 A
                    ps.LoadCurrent = -30;
                    read();
                    Assert.Equal("CC", GlobalVar.get_device_mode(0));
                    Assert.Equal(10f, GlobalVar.mDeviceInfo.getActualCurrent(0));

                    // A positive load current feeds the supply, which must set the STATE_ERR_SINK
                    // bit.
                    ps.LoadCurrent = 5;                             // a charger: sink
                    read();
                    Assert.NotEqual(0u, GlobalVar.mDeviceInfo.getDeviceState(0) & GlobalVar.STATE_ERR_SINK);

                    // Both alarm bits are copied into the state word; with both set, OPP is the
                    // alarm named.
                    ps.Alarms = Device.ALARM_OPP | Device.ALARM_OVD;
                    read();
                    uint state = GlobalVar.mDeviceInfo.getDeviceState(0);
                    Assert.Equal(GlobalVar.STATE_ERR_OPP | GlobalVar.STATE_ERR_OVD, state & Device.ALARM_MASK);
                    Assert.Equal("OPP", GlobalVar.get_device_error(0));

                    // a detection fault is an alarm to acknowledge only when its alarm is set
                    ps.Alarms = Device.ALARM_OVD;
                    // No poll runs between setting the adjust register and the second check, so
                    // is_alarm_set_for_detection must learn the setting from the device itself.
                    read();
                    Assert.False(GlobalVar.is_alarm_set_for_detection(0));
                    ps.SetRegister((ushort)ModbusMemoryLocation.MOD_ADDR_OVD_ADJUST, (ushort)GlobalVar.DETECTION_ALARM_ON_OFF_T.Set);
                    Assert.True(GlobalVar.is_alarm_set_for_detection(0));

                    // With alarms cleared and output off, the next poll must report output off and
                    // the mode as off.
                    ps.Alarms = 0;
                    ps.OutputOn = false;
                    read();
                    Assert.False(GlobalVar.mDeviceInfo.getOutput(0));
                    Assert.Equal(GlobalVar.language_general_off, GlobalVar.get_device_mode(0));
                });
            }
        }
    }
}
