using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PowerSupplyStandIn;
using Xunit;
using Device = PowerSupplyStandIn.PowerSupplyStandIn;

namespace Battery_Simulator.Tests
{
    /// <summary>
    /// The device settings dialog: opened from the Device tab of the main window that
    /// the Configuration dialog connected over LAN to the stand-in device.
    /// </summary>
    public class SettingsTests
    {
        // register and coil addresses the dialog reads and writes (ModbusMemoryLocation)
        const ushort OUTPUT_AFTER_PO = 0x0198, PF_ALARM = 0x0197, OPERATION_MODE = 0x0199, USER_TEXT = 0x00AB;
        const ushort VREF_ANALOG = 0x01A0, ANALOG_PIN6 = 0x01B9;
        const ushort OVP = 0x0226, OCP = 0x0229, OPP = 0x022C, OCP_SINK = 0x0239;
        const ushort UVD = 0x022F, UVD_ADJUST = 0x0230, OVD = 0x0231, OCD = 0x0235;
        const ushort MS_ROLE = 0x028A, MS_ADDRESS = 0x028B, MS_ENABLE = 0x028D;
        const ushort LIMIT_UMAX = 0x2328, LIMIT_IMIN = 0x232B, LIMIT_IMAX_SINK = 0x2330;
        /// <summary>
        /// The CAN constants name the start of each ID; the tests read and write the word at +1.
        /// </summary>
        const ushort ANYBUS_TYPE = 0x2724, CAN_BASE_ID = 0x29D0, CAN_BROADCAST_ID = 0x29D2, CAN_CYCLIC_READ = 0x29D6, CAN_CYCLIC_SEND = 0x29D8;

        /// <summary>Fresh data files, and the stand-in on a free port (and a serial listener if usb).</summary>
        private static Device NewDevice(bool usb = false)
        {
            TestData.Install();
            // UsbPort 0 adds a serial listener on a free port, and -1 leaves it out.
            return new Device(new PowerSupplyOptions { Port = 0, UsbPort = usb ? 0 : -1 });
        }

        /// <summary>Raw register value of a real value on the device's 80 V / 170 A / 5000 W scale.</summary>
        private static ushort Raw(double value, double nominal)
        {
            // Adding 0.5 before the cast rounds non-negative values to the nearest word. The
            // asserts compare words exactly, so the dialog's scaling must round the same way.
            return (ushort)(value * Device.FULL_SCALE / nominal + 0.5);
        }

        /// <summary>
        /// Clicks the Device tab's Settings button once per script; each script runs in the open
        /// Settings dialog once it is shown, as a user acting on it. Returns the message box texts.
        /// </summary>
        private static List<string> WithSettings(Device device, Func<Form, bool> others, params Action<Settings>[] scripts)
        {
            // A null usbLink makes the connection go over LAN.
            return WithSettings(device, others, null, scripts);
        }

        /// <summary>As above, connected over USB/COM through usbLink when one is given.</summary>
        private static List<string> WithSettings(Device device, Func<Form, bool> others, string usbLink, Action<Settings>[] scripts)
        {
            var messages = new List<string>();
            // next picks the scripts in the order their dialogs appear; failure keeps an exception
            // thrown by a script.
            int next = 0;
            Exception failure = null;
            MainWindow.Run(device, (main, watcher) =>
            {
                Priv.Get<TabControl>(main, "tabControl_battery_simu").SelectedTab = Priv.Get<TabPage>(main, "tabPage_device");
                // Each click opens one Settings dialog, which the form handler below pairs with
                // the next script.
                foreach (var _ in scripts)
                    Priv.Click(main, "button_settings");
                // The list is copied under its own lock, since the watcher is the one adding to
                // it.
                lock (watcher.Messages)
                    messages.AddRange(watcher.Messages);
            }, form =>
            {
                // The handler is called for each form the watcher sees, and returns true for the
                // forms it takes over.
                if (form is Settings settings)
                {
                    var script = scripts[next++];
                    // BeginInvoke queues the script on the dialog's thread, so it runs after the
                    // dialog has finished opening rather than inside this callback.
                    Action run = () => settings.BeginInvoke(new Action(() =>
                    {
                        try { script(settings); }
                        catch (Exception ex) { failure = ex; settings.Dispose(); }
                    }));
                    // the watcher may see the dialog visible while it loads, or only once shown
                    // (Mono's Form.shown_raised)
                    if ((bool)typeof(Form).GetField("shown_raised", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(settings)) run();
                    else settings.Shown += (s, e) => run();
                    return true;
                }
                // With no handler given, other forms are left to the watcher.
                return others != null && others(form);
            }, usbLink);
            if (failure != null)
                throw new Exception(failure.Message, failure);
            // Every script must have found its dialog.
            Assert.Equal(scripts.Length, next);
            return messages;
        }

        /// <summary>
        /// These helpers read or set text boxes and combo boxes of the dialog by their private
        /// field names.
        /// </summary>
        private static string Text(Settings s, string box) { return Priv.Get<TextBox>(s, box).Text; }
        private static void Type(Settings s, string box, string text) { Priv.Get<TextBox>(s, box).Text = text; }
        private static ComboBox Combo(Settings s, string name) { return Priv.Get<ComboBox>(s, name); }

        [Fact]
        public void Open_ReadsTheDeviceIntoTheTabsAndRefreshReadsAgain()
        {
            var device = NewDevice();
            // Raw words for the dialog to read back as text, such as 10 of 80 V for UVD.
            device.SetRegister(UVD, Raw(10, 80));
            device.SetRegister(OVD, Raw(70, 80));
            device.SetRegister(LIMIT_UMAX, Raw(78, 80));
            // 0xFFFF must show as index 0; the USB test writes index 1 as 0xFFFE.
            device.SetRegister(OUTPUT_AFTER_PO, 0xFFFF);
            device.SetRegister(ANALOG_PIN6, 2);
            // Enable on with role off must show master-slave index 2, and address 4 shows as index
            // 3.
            device.SetCoil(MS_ENABLE, true);
            device.SetCoil(MS_ROLE, false);
            device.SetRegister(MS_ADDRESS, 4);
            var seen = new Dictionary<string, object>();
            using (device)
            {
                WithSettings(device, null, s =>
                {
                    seen["device"] = Priv.Get<Label>(s, "labDevice").Text;
                    seen["ovp"] = Text(s, "textBox_OVP");
                    seen["ocp sink"] = Text(s, "textBox_OCP_sink");
                    seen["uvd"] = Text(s, "textBox_UVD");
                    seen["ovd"] = Text(s, "textBox_OVD");
                    seen["umax"] = Text(s, "textBox_Umax");
                    seen["host"] = Text(s, "textBox_hostname");
                    seen["port"] = Text(s, "txtPort");
                    seen["user text"] = Text(s, "txtUserText");
                    seen["output after power on"] = Combo(s, "comboBox_Output_after_Pow_On").SelectedIndex;
                    seen["pin6"] = Combo(s, "comboBox_Analog_Interface_pin6").SelectedIndex;
                    seen["master-slave"] = Combo(s, "comboBox_master_slave_onoff").SelectedIndex;
                    seen["slave address"] = Combo(s, "comboBox_MST_SLV_Addr").SelectedIndex;
                    // The register is changed on the device while the dialog is open; Refresh must
                    // read it again, giving 85.00.
                    device.SetRegister(OVP, Raw(85, 80));
                    Priv.Click(s, "button_Refresh");
                    seen["ovp after refresh"] = Text(s, "textBox_OVP");
                    // Cancel closes the dialog without saving.
                    Priv.Click(s, "button_Cancel");
                });
                Assert.Contains("PSB 9000", (string)seen["device"]);
                // Voltages show two decimals and currents one, following the nominal values.
                Assert.Equal("88.00", seen["ovp"]);
                Assert.Equal("187.0", seen["ocp sink"]);
                Assert.Equal("10.00", seen["uvd"]);
                Assert.Equal("70.00", seen["ovd"]);
                Assert.Equal("78.00", seen["umax"]);
                Assert.Equal("standin", seen["host"]);
                Assert.Equal(device.Port.ToString(), seen["port"]);
                Assert.Equal("Stand-in supply", seen["user text"]);
                Assert.Equal(0, seen["output after power on"]);
                Assert.Equal(2, seen["pin6"]);
                Assert.Equal(2, seen["master-slave"]);
                Assert.Equal(3, seen["slave address"]);
                Assert.Equal("85.00", seen["ovp after refresh"]);
            }
        }

        [Fact]
        public void Save_OverUsb_WritesTheChangedValuesOnlyAndKeepsThePortForTheNextConnect()
        {
            var device = NewDevice(usb: true);
            // Set beforehand, so the 0xFFFE asserted below can only come from the save.
            device.SetRegister(OUTPUT_AFTER_PO, 0xFFFF);
            string ovp = null, text = null, nextPort = null;
            using (device)
            {
                // Connects over USB through OverUsb's pty, with two dialogs in turn: one that
                // edits and saves, and one that reads back.
                DeviceTests.OverUsb(device, (socat, link) =>
                    WithSettings(device, null, link, new Action<Settings>[] { s =>
                {
                    // the Ethernet fields can be edited over USB
                    Type(s, "txtPort", "5030");
                    // a value changed on the device while the dialog is open and not edited here
                    device.SetRegister(LIMIT_IMIN, Raw(20, 170));
                    // Each typed value is scaled by its own nominal: OVP and the voltage
                    // detections by 80 V, the currents and OCD by 170 A, and OPP by 5000 W, as the
                    // Raw asserts below show.
                    Type(s, "textBox_OVP", "85");
                    Type(s, "textBox_OCP", "180");
                    Type(s, "textBox_OPP", "5200");
                    Type(s, "textBox_OCP_sink", "175");
                    Type(s, "textBox_Umax", "78");
                    Type(s, "textBox_Imax_sink", "171");
                    Type(s, "textBox_UVD", "5");
                    Type(s, "textBox_OVD", "70");
                    Type(s, "textBox_OCD", "100");
                    // Combo indexes map to words or coils on saving: index 2 gives UVD adjust 2,
                    // and analog index 0 sets the VREF coil. Pin 6 index 1 gives 1, master-slave
                    // index 2 sets enable with role off, and address index 5 writes address 6.
                    Combo(s, "comboBox_UVD_adjust").SelectedIndex = 2;
                    Combo(s, "comboBox_Analog_Interface").SelectedIndex = 0;
                    Combo(s, "comboBox_Analog_Interface_pin6").SelectedIndex = 1;
                    Combo(s, "comboBox_master_slave_onoff").SelectedIndex = 2;
                    Combo(s, "comboBox_MST_SLV_Addr").SelectedIndex = 5;
                    // Index 1 writes 0xFFFE after power on; for PF alarm and operation mode, index
                    // 1 sets their coils.
                    Combo(s, "comboBox_Output_after_Pow_On").SelectedIndex = 1;
                    Combo(s, "comboBox_Output_after_PF_alarm").SelectedIndex = 1;
                    Combo(s, "comboBox_operation_mode").SelectedIndex = 1;
                    Type(s, "txtUserText", "Bench 7");
                    Priv.Click(s, "button_Save");
                }, s =>
                {
                    // opened again, the dialog reads the saved values back
                    ovp = Text(s, "textBox_OVP");
                    text = Text(s, "txtUserText");
                    Priv.Click(s, "button_Cancel");
                } }));
                // the Configuration dialog opened next offers the saved port
                Ui.Run(() =>
                {
                    using (var config = new Configuration())
                    {
                        config.Show();
                        nextPort = Priv.Get<TextBox>(config, "textBox_port").Text;
                    }
                });
                Assert.Equal(Raw(85, 80), device.GetRegister(OVP));
                Assert.Equal(Raw(180, 170), device.GetRegister(OCP));
                Assert.Equal(Raw(5200, 5000), device.GetRegister(OPP));
                Assert.Equal(Raw(175, 170), device.GetRegister(OCP_SINK));
                Assert.Equal(Raw(78, 80), device.GetRegister(LIMIT_UMAX));
                Assert.Equal(Raw(171, 170), device.GetRegister(LIMIT_IMAX_SINK));
                // LIMIT_IMIN keeps the device's own change, showing that Save skipped the field
                // the user left alone.
                Assert.Equal(Raw(20, 170), device.GetRegister(LIMIT_IMIN));
                Assert.Equal(Raw(5, 80), device.GetRegister(UVD));
                Assert.Equal(Raw(70, 80), device.GetRegister(OVD));
                Assert.Equal(Raw(100, 170), device.GetRegister(OCD));
                Assert.Equal(2, device.GetRegister(UVD_ADJUST));
                Assert.True(device.GetCoil(VREF_ANALOG));
                Assert.Equal(1, device.GetRegister(ANALOG_PIN6));
                Assert.True(device.GetCoil(MS_ENABLE));
                Assert.False(device.GetCoil(MS_ROLE));
                Assert.Equal(6, device.GetRegister(MS_ADDRESS));
                Assert.Equal(0xFFFE, device.GetRegister(OUTPUT_AFTER_PO));
                Assert.True(device.GetCoil(PF_ALARM));
                Assert.True(device.GetCoil(OPERATION_MODE));
                // The user text is packed two characters to a word, the first in the high byte.
                Assert.Equal((ushort)(('B' << 8) | 'e'), device.GetRegister(USER_TEXT));

                Assert.Equal("85.00", ovp);
                Assert.Equal("Bench 7", text);
                Assert.Equal("5030", nextPort);
            }
        }

        [Fact]
        public void OutOfRange_IsMarkedRedAndRefusedOnSave_CancelWritesNothing()
        {
            var device = NewDevice();
            // Kept, to prove that neither the refused Save nor Cancel writes the register.
            ushort ovp = device.GetRegister(OVP);
            Color colour = Color.Empty;
            bool openAfterSave = false;
            List<string> messages;
            using (device)
            {
                messages = WithSettings(device, null, s =>
                {
                    var box = Priv.Get<TextBox>(s, "textBox_OVP");
                    // 95 V is beyond the OVP range of an 80 V unit; leaving the box must colour it
                    // red.
                    box.Text = "95";
                    Priv.Call(s, "textBox_OVP_Leave", box, EventArgs.Empty);
                    colour = box.BackColor;
                    // Save is refused: the dialog stays open and a message starting with the
                    // wrong-input text names the limit 88.
                    Priv.Click(s, "button_Save");
                    openAfterSave = s.Visible;
                    Priv.Click(s, "button_Cancel");
                });
                Assert.Equal(Color.Red, colour);
                Assert.True(openAfterSave);
                Assert.Contains(messages, m => m.StartsWith(GlobalVar.language_settings_wrong_input) && m.Contains("88"));
                Assert.Equal(ovp, device.GetRegister(OVP));
            }
        }

        [Fact]
        public void CloseBox_AsksThroughSettingsSaveAndSavesOnYes()
        {
            var device = NewDevice();
            bool asked = false;
            using (device)
            {
                // Closing with a pending change must bring up Settings_Save; the handler answers
                // yes, so the change must be written.
                WithSettings(device, form =>
                {
                    if (!(form is Settings_Save)) return false;
                    asked = true;
                    Priv.Click(form, "button_yes");
                    return true;
                }, s =>
                {
                    Type(s, "textBox_OVP", "85");
                    // Close goes through the close box path rather than the Save button.
                    s.Close();
                });
                Assert.True(asked);
                Assert.Equal(Raw(85, 80), device.GetRegister(OVP));
            }
        }

        [Fact]
        public void MasterInit_FromSaveAsMasterAndFromInitButton_PollsUntilDone()
        {
            var device = NewDevice();
            int initDialogs = 0;
            List<string> messages;
            using (device)
            {
                messages = WithSettings(device, form =>
                {
                    // Each init dialog is only counted and taken over, not clicked.
                    if (!(form is Settings_Master_Init)) return false;
                    initDialogs++;
                    return true;
                }, s =>
                {
                    // Index 1 makes the unit master, with both coils on as asserted below.
                    Combo(s, "comboBox_master_slave_onoff").SelectedIndex = 1;
                    Priv.Click(s, "button_Save");
                }, s =>
                {
                    // now a master: its status panel offers the init button
                    Priv.Get<TabControl>(s, "tabControl1").SelectedTab = Priv.Get<TabPage>(s, "Master_Slave");
                    Priv.Click(s, "button_init");
                    Priv.Click(s, "button_Cancel");
                });
                Assert.True(device.GetCoil(MS_ENABLE));
                Assert.True(device.GetCoil(MS_ROLE));
            }
            // Asserted after disposal from values captured inside: one init comes from saving as
            // master, one from the button, and each ends with an OK message.
            Assert.Equal(2, initDialogs);
            Assert.Equal(2, messages.FindAll(m => m == GlobalVar.language_settings_master_init_ok).Count);
        }

        [Fact]
        public void Save_RefusesValuesAgainstEachOtherAndTheRatings()
        {
            var device = NewDevice();
            ushort uvd = device.GetRegister(UVD), ovp = device.GetRegister(OVP);
            var refused = new List<string>();
            using (device)
            {
                WithSettings(device, null, s =>
                {
                    // each entry breaks one rule; the others hold the values read
                    var cases = new[]
                    {
                        new[] { "TextBox_connect_tmeout", "", "textBox_OVP", "85" },  // no connect timeout
                        new[] { "textBox_UVD", "50", "textBox_OVD", "40" },     // UVD above OVD
                        new[] { "textBox_OVD", "82", "textBox_UVD", "0" },      // OVD above 102 % of 80 V
                        new[] { "textBox_Umax", "81.7", "textBox_Umin", "0" },  // Umax above 102 %
                        new[] { "textBox_Imax", "160", "textBox_Imin", "0" },   // Imax below the set current 170 A
                        new[] { "textBox_Pmax", "5101", "textBox_Imin", "0" },  // Pmax above 102 % of 5000 W
                    };
                    foreach (var c in cases)
                    {
                        // Both fields are remembered, set and saved. The case is recorded by name
                        // if the dialog stayed open, or with " saved" if it closed, so an accepted
                        // case shows up in the list compare. Then the read values are restored.
                        string[] before = { Text(s, c[0]), Text(s, c[2]) };
                        Type(s, c[0], c[1]);
                        Type(s, c[2], c[3]);
                        Priv.Click(s, "button_Save");
                        refused.Add(s.Visible ? c[0] : c[0] + " saved");
                        Type(s, c[0], before[0]);
                        Type(s, c[2], before[1]);
                    }
                    // 1.02 × 80 = 81.6 is allowed while 81.7 above was not; likewise 1.02 × 5000 =
                    // 5100, so 5101 W is refused.
                    Type(s, "textBox_Umax", "81.6");   // 102 % itself is allowed
                    Priv.Click(s, "button_Save");
                });
                Assert.Equal(new[] { "TextBox_connect_tmeout", "textBox_UVD", "textBox_OVD", "textBox_Umax", "textBox_Imax", "textBox_Pmax" }, refused);
                // UVD and OVP were restored to the values read, so the final Save leaves them
                // untouched.
                Assert.Equal(uvd, device.GetRegister(UVD));
                Assert.Equal(ovp, device.GetRegister(OVP));
                Assert.Equal(Raw(81.6, 80), device.GetRegister(LIMIT_UMAX));
            }
        }

        [Fact]
        public void FieldbusCan_ReadsTheCardAndSavesTheChangedIdOnly()
        {
            var device = NewDevice();
            // a test asks for a CAN card: the class's fieldbus flag and the card type register
            string ini = GlobalVar.USER_PUBLIC_DOC + "/device_info/deviceclass.ini";
            // In class 58's line, the fifth ';' field is a ':' list of function flags; the ANYBUS
            // entry is set to 1.
            string[] lines = System.IO.File.ReadAllLines(ini);
            for (int i = 0; i < lines.Length; i++)
            {
                if (!lines[i].StartsWith("58=")) continue;
                string[] fields = lines[i].Split(';');
                string[] flags = fields[4].Split(':');
                flags[(int)GlobalVar.e_Function_t.eANYBUS_FUNCTION] = "1";
                fields[4] = string.Join(":", flags);
                lines[i] = string.Join(";", fields);
            }
            System.IO.File.WriteAllLines(ini, lines);
            // Sets the card type register to the value the test uses for a CAN card, which
            // together with the flag brings up the CAN tab.
            device.SetRegister(ANYBUS_TYPE, 25);
            // Each ID is placed in the word after its base address.
            device.SetRegister(CAN_BASE_ID + 1, 0x100);
            device.SetRegister(CAN_BROADCAST_ID + 1, 0x200);
            device.SetRegister(CAN_CYCLIC_READ + 1, 0x300);
            device.SetRegister(CAN_CYCLIC_SEND + 1, 0x400);
            string baseId = null;
            bool canTab = false;
            using (device)
            {
                WithSettings(device, null, s =>
                {
                    // The CAN tab is only present when the class flag and the card type both allow
                    // it.
                    canTab = Priv.Get<TabControl>(s, "tabControl1").TabPages.Contains(Priv.Get<TabPage>(s, "CAN_interface"));
                    baseId = Text(s, "textBox_can_base_id");
                    // the broadcast ID changes on the device meanwhile; it is not edited here
                    device.SetRegister(CAN_BROADCAST_ID + 1, 0x250);
                    // The base ID is shown and typed in hex.
                    Type(s, "textBox_can_base_id", "0x110");
                    Priv.Click(s, "button_Save");
                });
                Assert.True(canTab);
                Assert.Equal("0x100", baseId);
                // Only the edited base ID is written; the broadcast ID keeps the device's own
                // change to 0x250.
                Assert.Equal(0x110, device.GetRegister(CAN_BASE_ID + 1));
                Assert.Equal(0x250, device.GetRegister(CAN_BROADCAST_ID + 1));
            }
        }
    }
}
