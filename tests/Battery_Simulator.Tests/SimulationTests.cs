/*
 * Runs the battery model behind the main window, connected to a power supply object ps whose
 * set-voltage register, output state, load current and alarms the tests read and change. Each test
 * goes through RunConnected and clears the startup messages with Take. Apart from the
 * refused-licence test, each then sets the licensed state with AsLicensed, enters values with
 * Enter, presses Init and starts with StartBehindCheck. Model state is read back from
 * GlobalVar.mDeviceInfo for device 0, and Ui.WaitFor polling lets simulation steps run between
 * checks.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using PowerSupply = PowerSupplyStandIn.PowerSupplyStandIn;
using PowerSupplyOptions = PowerSupplyStandIn.PowerSupplyOptions;

namespace Battery_Simulator.Tests
{
    /// <summary>
    /// The battery model and the simulation: parameters, Init, Start/Stop, automatic stops,
    /// with the main window connected over LAN to the stand-in power supply and the real
    /// (stand-in) model library.
    /// </summary>
    public class SimulationTests
    {
        /// <summary>
        /// The main window connected over LAN to the stand-in, as MainWindow.Run joins them.
        /// </summary>
        private static void RunConnected(PowerSupply ps, Action<Battery_Simulator, DialogWatcher> body)
        {
            TestData.Install();
            MainWindow.Run(ps, (main, watcher) =>
            {
                // Each body runs only once the connection is up.
                Assert.True(GlobalVar.device_connect_ok);
                body(main, watcher);
            });
        }

        /// <summary>
        /// A negative load current is current out of the device, which the model treats as
        /// discharging, as the -50 A test shows. A positive value charges.
        /// </summary>
        private static PowerSupply NewStandIn(double loadCurrent = -10)
        {
            return new PowerSupply(new PowerSupplyOptions { Port = 0, LoadCurrent = loadCurrent });
        }

        private static string[] Take(DialogWatcher watcher)
        {
            // Snapshots and clears the list under one lock, so each call returns only the messages
            // since the previous Take.
            lock (watcher.Messages)
            {
                var list = watcher.Messages.ToArray();
                watcher.Messages.Clear();
                return list;
            }
        }

        /// <summary>
        /// Leaves the main window as the passed licence check with a dongle for all cell types
        /// would (battery_simu_detect_dongle_and_type, case 0) and runs the code that follows it
        /// at start.
        /// </summary>
        private static void AsLicensed(Battery_Simulator main)
        {
            Priv.Set(main, "battery_simu_license_ok", true);
            Priv.Set(main, "battery_simu_dongle_support_battery_type", 0);
            Priv.Set(main, "battery_simu_battery_type", 1);
            // Enabled as after the licence check, so choosing another cell type works (see the
            // CellType test).
            Priv.Get<ComboBox>(main, "comboBox_battery_simu_type").Enabled = true;
            Priv.Call(main, "battery_simu_refresh_ui_and_settings_when_type_switching");
        }

        /// <summary>Types a value into a Battery-tab box and leaves it, as a user does.</summary>
        private static void Enter(Battery_Simulator main, string box, string text)
        {
            Priv.Get<TextBox>(main, "textBox_battery_simu_" + box).Text = text;
            Priv.Call(main, "textBox_battery_simu_" + box + "_Leave", null, EventArgs.Empty);
        }

        private static bool StartEnabled(Battery_Simulator main)
        {
            return Priv.Get<PictureBox>(main, "pictureBox_battery_simu_start").Enabled;
        }

        private static bool StopEnabled(Battery_Simulator main)
        {
            return Priv.Get<PictureBox>(main, "pictureBox_battery_simu_stop").Enabled;
        }

        /// <summary>The start that follows the licence check in battery_simu_start_handler.</summary>
        private static void StartBehindCheck(Battery_Simulator main)
        {
            // The call returns whether the start command succeeded; false fails the test here.
            Assert.True((bool)Priv.Call(main, "battery_simu_send_start_cmd_new"));
        }

        /// <summary>
        /// Model calculation steps so far. Tests wait for a number of steps so that SOC and voltage
        /// have had time to move.
        /// </summary>
        private static int Steps() { return GlobalVar.mDeviceInfo.getBatterySimuCalculationCounter(0); }

        private static bool ModelRunning() { return GlobalVar.mDeviceInfo.getBatterySimuStatusRunning(0); }

        private static float ShownSoc(Battery_Simulator main)
        {
            // Parses the number between the last ": " and a trailing two-character unit. For "SOC:
            // 49.9 %", colon is 3, so the substring starts at 5 with length 11 − 3 − 4 = 4, giving
            // "49.9". Parsing uses the current culture.
            string text = Priv.Get<Label>(main, "label_battery_simu_current_soc_percent_number").Text;
            int colon = text.LastIndexOf(": ");
            return float.Parse(text.Substring(colon + 2, text.Length - colon - 4));
        }

        [Fact]
        public void Start_LicenceRefusedShowsMessageNoTypeToInitAndStartIsRefused()
        {
            using (var ps = NewStandIn())
            {
                RunConnected(ps, (main, watcher) =>
                {
                    // The licence refusal is already reported at start.
                    Assert.Contains(GlobalVar.language_bs_license_not_valid, Take(watcher));
                    // no licensed cell type: the model refuses Init with the code's message
                    Priv.Click(main, "button_battery_simu_init");
                    Assert.Equal(new[] { GlobalVar.language_bs_init_fail }, Take(watcher));
                    // and no capacity range to accept a value in
                    Enter(main, "initial_capacity", "50000");
                    Assert.StartsWith(GlobalVar.language_general_error_value_out_of_range, Take(watcher).Single());
                    // The start click goes through the licence check and is refused again. Nothing
                    // runs: the running flag, device output and model all stay off.
                    Priv.Call(main, "pictureBox_battery_simu_start_Click", null, EventArgs.Empty);
                    Assert.Equal(new[] { GlobalVar.language_bs_license_not_valid }, Take(watcher));
                    Assert.False(Priv.Get<bool>(main, "battery_simu_is_running"));
                    Assert.False(ps.OutputOn);
                    Assert.False(ModelRunning());
                });
            }
        }

        [Fact]
        public void Simulation_InitStartRunsModelOnDeviceCurrentWritesVoltageAndStops()
        {
            using (var ps = NewStandIn(-50))
            {
                RunConnected(ps, (main, watcher) =>
                {
                    Take(watcher);
                    AsLicensed(main);
                    // Start and Stop wait for a successful Init
                    Assert.False(StartEnabled(main));
                    Assert.False(StopEnabled(main));
                    // SOC 50 and capacity 20000 are accepted and Init gives no message. Only then
                    // is Start enabled, while Stop stays off until a run.
                    Enter(main, "initial_soc", "50");
                    Enter(main, "initial_capacity", "20000");
                    Priv.Click(main, "button_battery_simu_init");
                    Assert.Empty(Take(watcher));
                    Assert.True(StartEnabled(main));
                    Assert.False(StopEnabled(main));
                    // The model holds SOC as a fraction, so an entered 50 becomes 0.5.
                    Assert.Equal(0.5f, GlobalVar.mDeviceInfo.getBatterySimuSocFromDll(0));

                    StartBehindCheck(main);
                    // Starting turns the device output on.
                    Assert.True(ps.OutputOn);
                    // discharging (device current 50 A out): SOC falls, the pack voltage is written
                    Assert.True(Ui.WaitFor(() => Steps() >= 5 && ShownSoc(main) < 50f));
                    float soc1 = GlobalVar.mDeviceInfo.getBatterySimuSocFromDll(0);
                    ushort u1 = ps.GetRegister(PowerSupply.REG_SET_U);
                    Assert.False(GlobalVar.mDeviceInfo.getBatterySimuCharging(0));
                    // After a few steps at 50 A out, SOC has fallen below 0.5 by less than a
                    // hundredth.
                    Assert.InRange(soc1, 0.49f, 0.49999f);
                    // the model's pack voltage goes to the device as percent of its 80 V, and its
                    // internal resistance to the Battery tab
                    Assert.True(Ui.WaitFor(() => ps.GetRegister(PowerSupply.REG_SET_U) == GlobalVar.RealValueToPercentValue(GlobalVar.mDeviceInfo.getBatterySimuVoltageFromDll(0), 80)));
                    Assert.True(Ui.WaitFor(() => GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Resistance_Battery, 0, GlobalVar.mDeviceInfo.getBatterySimuInternalResistanceFromDll(0))
                        == Priv.Get<Label>(main, "label_battery_simu_dll_internal_resistance_value").Text));

                    // charging (50 A in): SOC rises, the voltage goes up
                    ps.LoadCurrent = 50;
                    // Counting from the current step ensures five new steps run at the charging
                    // current.
                    int steps = Steps();
                    Assert.True(Ui.WaitFor(() => Steps() >= steps + 5 && GlobalVar.mDeviceInfo.getBatterySimuCharging(0)));
                    // SOC rose above soc1 by more than float noise, and the set-voltage register
                    // rose with it.
                    Assert.True(GlobalVar.mDeviceInfo.getBatterySimuSocFromDll(0) > soc1 + 0.00005f);
                    Assert.True(ps.GetRegister(PowerSupply.REG_SET_U) > u1);
                    // The shown SOC is in percent, hence 100 × soc1.
                    Assert.True(Ui.WaitFor(() => ShownSoc(main) > 100 * soc1));

                    // Stop ends the model and the device output, and re-enables Start without any
                    // message.
                    Priv.Call(main, "pictureBox_battery_simu_stop_Click", null, EventArgs.Empty);
                    Assert.True(Ui.WaitFor(() => !ModelRunning()));
                    Assert.False(ps.OutputOn);
                    Assert.True(StartEnabled(main));
                    Assert.Empty(Take(watcher));
                });
            }
        }

        [Fact]
        public void Parameters_WrongValuesShowTheCodesMessageAndKeepTheStoredValue()
        {
            using (var ps = NewStandIn())
            {
                RunConnected(ps, (main, watcher) =>
                {
                    Take(watcher);
                    AsLicensed(main);
                    string range = GlobalVar.language_general_error_value_out_of_range;
                    // 0 series is out of range.
                    Enter(main, "series", "0");
                    Assert.StartsWith(range, Take(watcher).Single());
                    // 20 x 4.2 V upper cut-off is above the 80 V device
                    Enter(main, "series", "20");
                    Assert.Equal(new[] { GlobalVar.language_bs_upper_cutoff_nominal_error }, Take(watcher));
                    Enter(main, "series", "x");
                    // A non-integer gives its own message, and the box and model go back to the
                    // last accepted 1.
                    Assert.Equal(new[] { GlobalVar.language_fg_integerErr }, Take(watcher));
                    Assert.Equal("1", Priv.Get<TextBox>(main, "textBox_battery_simu_series").Text);
                    Assert.Equal(1, GlobalVar.mDeviceInfo.getBatterySimuSeriesNum(0));
                    // 4 × 4.2 V = 16.8 V fits under the 80 V device, so this is accepted.
                    Enter(main, "series", "4");
                    Assert.Empty(Take(watcher));
                    Assert.Equal(4, GlobalVar.mDeviceInfo.getBatterySimuSeriesNum(0));

                    // These nine entries are each out of range for the lithium cell type, giving
                    // one message apiece.
                    Enter(main, "parallels", "101");
                    Enter(main, "initial_soc", "101");
                    Enter(main, "initial_soc", "-5");
                    Enter(main, "initial_capacity", "90000");
                    Enter(main, "initial_temp", "46");
                    Enter(main, "time", "5");
                    Enter(main, "internal_resistance", "2500");
                    Enter(main, "cutoff_lower", "2.5");
                    Enter(main, "cutoff_upper", "4.3");
                    var messages = Take(watcher);
                    Assert.Equal(9, messages.Length);
                    Assert.All(messages, m => Assert.StartsWith(range, m));
                    // Refused entries leave the stored values in place: parallels 1, SOC, capacity
                    // 40000, time 100 and lower cut-off 2.75.
                    Assert.Equal(1, GlobalVar.mDeviceInfo.getBatterySimuParallelNum(0));
                    Assert.Equal(1f, GlobalVar.mDeviceInfo.getBatterySimuSoc(0));
                    Assert.Equal(40000f, GlobalVar.mDeviceInfo.getBatterySimuCapacity(0));
                    Assert.Equal(100, GlobalVar.mDeviceInfo.getBatterySimuTime(0));
                    Assert.Equal(2.75f, Priv.Get<float>(main, "battery_simu_cutoff_lower"));

                    // accepted values reach the model's data set; a change asks for a new Init
                    Enter(main, "time", "50");
                    Enter(main, "initial_temp", "30");
                    Enter(main, "initial_capacity", "60000");
                    Assert.Empty(Take(watcher));
                    Assert.Equal(50, GlobalVar.mDeviceInfo.getBatterySimuTime(0));
                    Assert.Equal(30f, GlobalVar.mDeviceInfo.getBatterySimuInitialTemp(0));
                    // The accepted capacity entry also sets the model's capacity-enable flag.
                    Assert.True(GlobalVar.mDeviceInfo.getBatterySimuCapacityEn(0));
                    Assert.False(StartEnabled(main));
                });
            }
        }

        [Fact]
        public void CellType_LeadAcidChoiceSetsItsDefaultsAndTheModelInitsWithIt()
        {
            using (var ps = NewStandIn())
            {
                RunConnected(ps, (main, watcher) =>
                {
                    Take(watcher);
                    AsLicensed(main);
                    // Combo index 1 selects cell type 2. The model's type follows at once,
                    // together with its lead-acid defaults.
                    Assert.Equal(1, GlobalVar.mDeviceInfo.getBatterySimuCellType(0));
                    Priv.Get<ComboBox>(main, "comboBox_battery_simu_type").SelectedIndex = 1;
                    Assert.Equal(2, GlobalVar.mDeviceInfo.getBatterySimuCellType(0));
                    Assert.Equal(70000f, GlobalVar.mDeviceInfo.getBatterySimuCapacity(0));
                    Assert.Equal(3000f, GlobalVar.mDeviceInfo.getBatterySimuInternalResistance(0));
                    Assert.Equal(10.5f, Priv.Get<float>(main, "battery_simu_cutoff_lower"));
                    Assert.Equal(30f, Priv.Get<float>(main, "battery_simu_charge_current_max"));
                    // the lead-acid ranges now apply
                    Enter(main, "internal_resistance", "2000");
                    Assert.StartsWith(GlobalVar.language_general_error_value_out_of_range, Take(watcher).Single());
                    // Init succeeds with the lead-acid defaults and enables Start.
                    Priv.Click(main, "button_battery_simu_init");
                    Assert.Empty(Take(watcher));
                    Assert.True(StartEnabled(main));
                });
            }
        }

        [Fact]
        public void AutomaticStops_SocZeroMaxChargeCurrentAndDeviceAlarmStopWithTheirMessages()
        {
            using (var ps = NewStandIn(-10))
            {
                RunConnected(ps, (main, watcher) =>
                {
                    Take(watcher);
                    AsLicensed(main);
                    // SOC 0 is accepted and Init succeeds, so the stop below comes from running,
                    // not from Init.
                    Enter(main, "initial_soc", "0");
                    Priv.Click(main, "button_battery_simu_init");
                    Assert.Empty(Take(watcher));

                    // discharging an empty pack
                    StartBehindCheck(main);
                    Assert.True(Ui.WaitFor(() => watcher.Messages.Count > 0));
                    // The message is the SOC stop text plus " 0 %!". Model, device output and
                    // running flag then all go off.
                    Assert.Equal(new[] { GlobalVar.language_bs_stop_by_soc + " 0 %!" }, Take(watcher));
                    Assert.True(Ui.WaitFor(() => !ModelRunning()));
                    Assert.False(ps.OutputOn);
                    Assert.False(Priv.Get<bool>(main, "battery_simu_is_running"));

                    // charging above the lithium cell's 80 A
                    ps.LoadCurrent = 100;
                    // Started again with no new Init, now charging at 100 A.
                    StartBehindCheck(main);
                    Assert.True(Ui.WaitFor(() => watcher.Messages.Count > 0));
                    // The message ends with the lithium limit as " : 80 A".
                    Assert.Equal(new[] { GlobalVar.language_bs_stop_by_max_charge_current + " : 80 A" }, Take(watcher));
                    Assert.True(Ui.WaitFor(() => !ModelRunning()));
                    Assert.False(ps.OutputOn);

                    // a device alarm: stopped, told, and acknowledged on the device
                    ps.LoadCurrent = 10;
                    // 10 A in stays under the limit, so the run continues until the alarm.
                    StartBehindCheck(main);
                    Assert.True(Ui.WaitFor(() => Steps() > 0));
                    // Setting the OVD alarm on the device stops the run with the device-error text
                    // followed by "OVD".
                    ps.Alarms = PowerSupply.ALARM_OVD;
                    Assert.True(Ui.WaitFor(() => watcher.Messages.Count > 0));
                    Assert.Equal(new[] { GlobalVar.language_bs_stop_by_device_error + " OVD" }, Take(watcher));
                    Assert.True(Ui.WaitFor(() => !ModelRunning()));
                    Assert.False(ps.OutputOn);
                    // Alarms read 0 again, showing the alarm was acknowledged on the device.
                    Assert.Equal(0u, ps.Alarms);
                });
            }
        }
    }
}
