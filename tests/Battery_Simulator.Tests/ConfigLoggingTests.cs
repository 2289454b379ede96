/*
 * Drives the Battery_Simulator window through MainWindow.Run and checks what reaches disk:
 * configuration files, the SETUP keys of device_info\cmd.ini and CSV log files, all under the root
 * that TestData.Install returns. Inside a run the tests read and set the window's non-public
 * fields and click its buttons through Priv, then compare the shown messages, in order, with
 * watcher.Messages. When a form whose type is named DialogForm appears, the second callback passes
 * a chosen path to FileDialogs.Accept; that is how save, open and new-log dialogs get their file.
 * Tests that pass a PowerSupply get a connected device, and the logging tests read its voltage and
 * current.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using PowerSupply = PowerSupplyStandIn.PowerSupplyStandIn;
using PowerSupplyOptions = PowerSupplyStandIn.PowerSupplyOptions;

namespace Battery_Simulator.Tests
{
    /// <summary>
    /// Battery configuration files (save, load, load at start) and the Logging tab. Loading
    /// begins behind the licence check: the test sets the state that a passed check leaves.
    /// </summary>
    public class ConfigLoggingTests
    {
        /// <summary>A type-1 configuration that the code's checks accept, with the given keys replaced.</summary>
        private static void WriteConfig(string path, params string[] replace)
        {
            // A replacement takes the place of the first template line whose key, the text before
            // '=', it starts with followed by '='. Including the '=' keeps "Cutoff_Lower=11" from
            // matching "Cutoff_Lower_Enable=1". Section headers and blank lines contain no '=' and
            // are never replaced. If two replacements share a key, the first one wins.
            var lines = new[]
            {
                "[Battery_Simu]", "Cell_Type=1", "Series=7", "Parallel=3", "Soc=60", "Capacity=30000",
                "Temperature_Unit=1", "Initial_Temperature=25", "Ambient_Temperature=20", "Simulation_Time=100",
                "Internal_Resistance_Enable=0", "Internal_Resistance=2000", "Cutoff_Current_Enable=1",
                "Cutoff_Lower_Enable=1", "Cutoff_Upper_Enable=0", "Cutoff_Current=50", "Cutoff_Lower=3",
                "Cutoff_Upper=4.1", "", "[Logging]", "Logging_Path=", "Logging_Interval_MS=1500",
                "Stop_Log_On_Error=0", "Logging_File_Overwrite=0", ""
            }.Select(l => replace.FirstOrDefault(r => l.Contains("=") && r.StartsWith(l.Split('=')[0] + "=")) ?? l);
            File.WriteAllLines(path, lines);
        }

        /// <summary>The state that a passed licence check leaves for the given dongle type.</summary>
        private static void PassLicence(Battery_Simulator main, int dongleType)
        {
            Priv.Set(main, "battery_simu_license_ok", true);
            Priv.Set(main, "battery_simu_dongle_support_battery_type", dongleType);
            // A dongle type of 0 still leaves battery type 1. Any other type is used as it is, so
            // 1 gives 1.
            Priv.Set(main, "battery_simu_battery_type", dongleType == 0 ? 1 : dongleType);
            // the start then shows the values, which a refused check's type leaves undone
            Priv.Call(main, "battery_simu_refresh_ui_display");
        }

        private static string CmdIni(string root, string key)
        {
            // The path is joined with a backslash, so it has the form root\device_info\cmd.ini.
            return new INIHelper(root + "\\device_info\\cmd.ini").Read("SETUP", key);
        }

        [Fact]
        public void SaveThenLoad_WritesBothSectionsRemembersPathAndReadsBackIntoFieldsAndDevice()
        {
            string root = TestData.Install();
            string file = Path.Combine(root, "battery.ini");
            // The form callback accepts whichever dialog this holds. It is set just before each
            // click so that the save click gets the save dialog and the load click gets the open
            // dialog.
            FileDialog pending = null;
            MainWindow.Run(null, (main, watcher) =>
            {
                // Dongle type 0 leaves battery type 1, which the saved file shows as Cell_Type 1.
                PassLicence(main, 0);
                Priv.Set(main, "battery_simu_series_number", 4);
                Priv.Set(main, "battery_simu_parallel_number", 2);
                Priv.Set(main, "battery_simu_soc", 80f);
                Priv.Set(main, "battery_simu_capacity", 50000f);
                Priv.Set(main, "battery_simu_cutoff_lower", 3f);
                Priv.Set(main, "logging_file_name", Path.Combine(root, "log.csv"));
                // Together with 300 ms below this gives the 2300 ms saved as Logging_Interval_MS.
                Priv.Get<NumericUpDown>(main, "numericUpDown_sec").Value = 2;
                Priv.Get<NumericUpDown>(main, "numericUpDown_ms").Value = 300;
                // Attach checked is saved as Logging_File_Overwrite=0, and stop on error unchecked
                // as Stop_Log_On_Error=0.
                Priv.Get<CheckBox>(main, "checkBox_log_attach").Checked = true;
                Priv.Get<CheckBox>(main, "checkBox_stop_log_on_error").Checked = false;

                pending = Priv.Get<FileDialog>(main, "saveFileDialog_config");
                Priv.Click(main, "button_battery_simu_save_config");

                string[] lines = File.ReadAllLines(file);
                Assert.Equal("[Battery_Simu]", lines[0]);
                // [Logging] at index 19 means 18 keys and a blank line come before it, the same
                // layout that WriteConfig writes.
                Assert.Equal("[Logging]", lines[19]);
                var ini = new INIHelper(file);
                Assert.Equal("1", ini.Read("Battery_Simu", "Cell_Type"));
                Assert.Equal("4", ini.Read("Battery_Simu", "Series"));
                Assert.Equal("50000", ini.Read("Battery_Simu", "Capacity"));
                Assert.Equal(Path.Combine(root, "log.csv"), ini.Read("Logging", "Logging_Path"));
                Assert.Equal("2300", ini.Read("Logging", "Logging_Interval_MS"));
                Assert.Equal("0", ini.Read("Logging", "Logging_File_Overwrite"));
                Assert.Equal("0", ini.Read("Logging", "Stop_Log_On_Error"));
                // Saving remembers the file in two places: the global path and CONFIG_PATH in
                // cmd.ini.
                Assert.Equal(file, GlobalVar.FENDAREX_CONF_PATH);
                Assert.Equal(file, CmdIni(root, "CONFIG_PATH"));

                // change everything, then load the saved file back
                Priv.Set(main, "battery_simu_series_number", 1);
                Priv.Set(main, "battery_simu_soc", 100f);
                Priv.Set(main, "logging_file_name", "");
                Priv.Get<NumericUpDown>(main, "numericUpDown_sec").Value = 0;
                // Overwrite is checked here, yet after loading the attach box is checked again
                // because the file says 0.
                Priv.Get<CheckBox>(main, "checkBox_log_overW").Checked = true;
                pending = Priv.Get<FileDialog>(main, "openFileDialog_config");
                Priv.Click(main, "button_battery_simu_load_config");

                Assert.Equal("4", Priv.Get<TextBox>(main, "textBox_battery_simu_series").Text);
                Assert.Equal("2", Priv.Get<TextBox>(main, "textBox_battery_simu_parallels").Text);
                // A SoC of 80 shows as 8000 on the bar, which is the percentage times 100.
                Assert.Equal(8000, Priv.Get<ProgressBar>(main, "progressBar_battery_simu_current_soc").Value);
                Assert.Equal(4, GlobalVar.mDeviceInfo.getBatterySimuSeriesNum(0));
                // The device holds SoC as a fraction, so 80 becomes 0.8. It is compared to 3
                // decimal places.
                Assert.Equal(0.8f, GlobalVar.mDeviceInfo.getBatterySimuSoc(0), 3);
                Assert.Equal(50000f, GlobalVar.mDeviceInfo.getBatterySimuCapacity(0));
                // The saved 2300 ms splits back into 2 seconds and 300 ms.
                Assert.Equal(2, Priv.Get<NumericUpDown>(main, "numericUpDown_sec").Value);
                Assert.Equal(300, Priv.Get<NumericUpDown>(main, "numericUpDown_ms").Value);
                Assert.True(Priv.Get<CheckBox>(main, "checkBox_log_attach").Checked);
                Assert.Equal(Path.Combine(root, "log.csv"), Priv.Get<string>(main, "logging_file_name"));
                // The only message is the licence one from the start, which happened before
                // PassLicence. Saving and loading add no message.
                Assert.Equal(new[] { GlobalVar.language_bs_license_not_valid }, watcher.Messages);
            }, form =>
            {
                if (form.GetType().Name == "DialogForm")
                    FileDialogs.Accept(pending, file);
                return false;
            });
        }

        [Fact]
        public void Load_MalformedOutOfRangeOrDongleRefusedFileGivesTheCodesMessageAndKeepsPath()
        {
            string root = TestData.Install();
            string bad = Path.Combine(root, "bad.ini"), range = Path.Combine(root, "range.ini"), lead = Path.Combine(root, "lead.ini");
            string negative = Path.Combine(root, "negative.ini");
            // The four files fail in different ways: a series count that is not a number, a series
            // count of 101, a negative SoC, and cell type 2 with values changed to go with it.
            WriteConfig(bad, "Series=seven");
            WriteConfig(range, "Series=101");
            WriteConfig(negative, "Soc=-5");
            WriteConfig(lead, "Cell_Type=2", "Capacity=50000", "Cutoff_Lower=11", "Cutoff_Upper=15");
            // Each loop pass sets this before clicking, so the dialog callback answers with the
            // file for that pass.
            string pick = null;
            MainWindow.Run(null, (main, watcher) =>
            {
                PassLicence(main, 1);
                // Clearing drops the start's licence message, so only the four loads are compared.
                watcher.Messages.Clear();
                foreach (string file in new[] { bad, range, negative, lead })
                {
                    pick = file;
                    Priv.Click(main, "button_battery_simu_load_config");
                }
                // The first three files each give the load error. The cell type 2 file gets
                // through the file checks and is refused only by the dongle type, which is 1 here.
                Assert.Equal(new[] { GlobalVar.language_fg_load_config_err, GlobalVar.language_fg_load_config_err,
                    GlobalVar.language_fg_load_config_err, GlobalVar.language_bs_type_not_support_by_dongle }, watcher.Messages);
                // None of the rejected files is remembered, either in the global path or in
                // cmd.ini.
                Assert.Equal("", GlobalVar.FENDAREX_CONF_PATH);
                Assert.Equal("", CmdIni(root, "CONFIG_PATH"));
                // The refused cell type never reaches the device.
                Assert.NotEqual(2, GlobalVar.mDeviceInfo.getBatterySimuCellType(0));
            }, form =>
            {
                if (form.GetType().Name == "DialogForm")
                    FileDialogs.Accept(Priv.Get<FileDialog>(Application.OpenForms.OfType<Battery_Simulator>().First(), "openFileDialog_config"), pick);
                return false;
            });
        }

        [Fact]
        public void LoadAtStart_NextStartReadsRememberedFileAsFarAsLicenceLetsAndCheckBoxWritesCmdIni()
        {
            string root = TestData.Install();
            string file = Path.Combine(root, "start.ini");
            WriteConfig(file);
            var cmd = new INIHelper(root + "\\device_info\\cmd.ini");
            // Both keys are written before the window starts, so the start finds the file and
            // loads it.
            cmd.Write("SETUP", "CONFIG_PATH", file);
            cmd.Write("SETUP", "LOAD_WHEN_START", "1");
            // A connected device is needed for the write-back on close that is checked after the
            // using block.
            using (var ps = new PowerSupply(new PowerSupplyOptions { Port = 0 }))
            {
                MainWindow.Run(ps, (main, watcher) =>
                {
                    // read, then refused by the dongle type check as the licence stand-in refuses
                    Assert.True(Priv.Get<bool>(main, "battery_simu_config_read_ok"));
                    // The licence message comes first, then the type refusal for the file's
                    // Cell_Type 1 under the licence state that the start leaves.
                    Assert.Equal(new[] { GlobalVar.language_bs_license_not_valid, GlobalVar.language_bs_type_not_support_by_dongle }, watcher.Messages);
                    // The file's values are read even though the type is refused: Series 7 and a
                    // logging interval of 1500 ms.
                    Assert.Equal(7, Priv.Get<int>(main, "battery_simu_series_number"));
                    Assert.Equal(1500, Priv.Get<int>(main, "logging_interval"));
                    var box = Priv.Get<CheckBox>(main, "checkBox_battery_simu_load_config");
                    Assert.True(box.Checked);
                    // Each change of the box writes LOAD_WHEN_START at once, 0 when cleared and 1
                    // when checked.
                    box.Checked = false;
                    Assert.Equal("0", CmdIni(root, "LOAD_WHEN_START"));
                    box.Checked = true;
                    Assert.Equal("1", CmdIni(root, "LOAD_WHEN_START"));
                });
            }
            // closing from a device writes the settings back into the remembered file, its own values kept
            var ini = new INIHelper(file);
            Assert.Equal("7", ini.Read("Battery_Simu", "Series"));
            // SoC is written back as the percentage 60, not the 0.6 fraction that the device
            // holds.
            Assert.Equal("60", ini.Read("Battery_Simu", "Soc"));
            Assert.Equal("25", ini.Read("Battery_Simu", "Initial_Temperature"));
            Assert.Equal("20", ini.Read("Battery_Simu", "Ambient_Temperature"));
            Assert.Equal("50", ini.Read("Battery_Simu", "Cutoff_Current"));
        }

        /// <summary>The stand-in with its output on at 40 V, sourcing 10 A.</summary>
        private static PowerSupply Supply()
        {
            var ps = new PowerSupply(new PowerSupplyOptions { Port = 0 });
            ps.SetRegister(PowerSupply.REG_SET_U, PowerSupply.FULL_SCALE / 2);
            // The output is switched on so that the device has a voltage and current for the
            // logging tests to read.
            ps.OutputOn = true;
            return ps;
        }

        private static string[] Records(string file)
        {
            // The first line is the header, so what remains are the data records.
            return File.ReadAllLines(file).Skip(1).ToArray();
        }

        [Fact]
        public void Logging_NewFileThenStartWritesOneRecordPerIntervalFromDeviceAndSimulationUntilStop()
        {
            string root = TestData.Install();
            string file = Path.Combine(root, "run.csv");
            using (var ps = Supply())
            {
                MainWindow.Run(ps, (main, watcher) =>
                {
                    Assert.True(GlobalVar.device_connect_ok);
                    // Tab index 2 selects the Logging tab.
                    Priv.Get<TabControl>(main, "tabControl_battery_simu").SelectedIndex = 2;
                    Priv.Click(main, "button_log_new");
                    // A new log file holds only the header for the current unit, Celsius here, and
                    // makes the start button usable.
                    Assert.Equal(new[] { GlobalVar.logging_header_celsius }, File.ReadAllLines(file));
                    Assert.True(Priv.Get<Button>(main, "button_start_log").Enabled);

                    Priv.Get<NumericUpDown>(main, "numericUpDown_ms").Value = 200;
                    // These simulation values are what the record shows in fields 3 to 5.
                    Priv.Set(main, "battery_simu_soc_from_dll", 55.5f);
                    Priv.Set(main, "battery_simu_temperature_from_dll", 30f);
                    Priv.Set(main, "battery_simu_internal_resistance_from_dll", 1234.7f);
                    Priv.Click(main, "button_start_log");
                    Assert.Equal(GlobalVar.language_log_is_running, Priv.Get<Label>(main, "label_logging").Text);
                    // The condition never becomes true, so each of these waits takes its full time
                    // while the timer keeps firing.
                    Ui.WaitFor(() => false, 1000);
                    // The second click on the same button stops logging.
                    Priv.Click(main, "button_start_log");
                    Ui.WaitFor(() => false, 300);
                    string[] records = Records(file);
                    Ui.WaitFor(() => false, 500);
                    // The count taken just after stopping does not grow in the next 500 ms, so no
                    // record is written after the stop.
                    Assert.Equal(records.Length, Records(file).Length);

                    // the first record at start, then one per 200 ms
                    Assert.InRange(records.Length, 4, 8);
                    string[] f = records[1].Split(';');
                    Assert.Equal(10, f.Length);
                    // Field 0 is 40 V and field 1 is 10 A, whose sign is not checked. Field 2 is
                    // the power, 40 × 10 = 400.
                    Assert.Equal(40.0, double.Parse(f[0], CultureInfo.InvariantCulture), 1);
                    Assert.Equal(10.0, Math.Abs(double.Parse(f[1], CultureInfo.InvariantCulture)), 1);
                    Assert.Equal(400.0, double.Parse(f[2], CultureInfo.InvariantCulture), 0);
                    // SoC 55.5 is written as "55.50" and the temperature as "30.00". Resistance
                    // 1234.7 is written as "1234", cut off rather than rounded to 1235, followed
                    // by the on text.
                    Assert.Equal(new[] { "55.50", "30.00", "1234", GlobalVar.language_general_on }, f.Skip(3).Take(4).ToArray());
                    var times = records.Select(r => DateTime.ParseExact(r.Split(';')[9], "dd.MM.yyyy HH:mm:ss.fff", CultureInfo.InvariantCulture)).ToArray();
                    // The gap between two records lies near the 200 ms interval.
                    Assert.InRange((times[2] - times[1]).TotalMilliseconds, 150, 400);
                    Assert.Equal(GlobalVar.language_log_stopped, Priv.Get<Label>(main, "label_logging").Text);
                    Assert.Equal(new[] { GlobalVar.language_bs_license_not_valid }, watcher.Messages);
                }, form =>
                {
                    if (form.GetType().Name == "DialogForm")
                        FileDialogs.Accept(Priv.Get<FileDialog>(Application.OpenForms.OfType<Battery_Simulator>().First(), "saveFileDialog_arbitrary"), file);
                    return false;
                });
            }
        }

        [Fact]
        public void Logging_NoFileMinimumIntervalOverwriteAppendAndStopOnError()
        {
            string root = TestData.Install();
            string file = Path.Combine(root, "rules.csv");
            using (var ps = Supply())
            {
                MainWindow.Run(ps, (main, watcher) =>
                {
                    Priv.Get<TabControl>(main, "tabControl_battery_simu").SelectedIndex = 2;
                    watcher.Messages.Clear();
                    // no log file chosen
                    Assert.False(Priv.Get<Button>(main, "button_start_log").Enabled);
                    Priv.Call(main, "button_start_log_Click", null, EventArgs.Empty);
                    Priv.Call(main, "button_view_log_Click", null, EventArgs.Empty);
                    Assert.Equal(new[] { GlobalVar.language_seq_select_log_file, GlobalVar.language_seq_select_log_file }, watcher.Messages);
                    Assert.False(Priv.Get<System.Windows.Forms.Timer>(main, "timer_logging").Enabled);

                    // N x 100 ms, at least 100 ms when hours, minutes and seconds are 0
                    var ms = Priv.Get<NumericUpDown>(main, "numericUpDown_ms");
                    var sec = Priv.Get<NumericUpDown>(main, "numericUpDown_sec");
                    // Each case is seconds, ms entered, ms kept and resulting interval. 40 is
                    // raised to the 100 minimum, 149 goes down to 100 and 150 goes up to 200,
                    // which is rounding to the nearest 100. With 1 second, 0 ms stays 0 and the
                    // interval is 1000.
                    foreach (var c in new[] { new[] { 0, 40, 100, 100 }, new[] { 0, 149, 100, 100 }, new[] { 0, 150, 200, 200 }, new[] { 1, 0, 0, 1000 } })
                    {
                        sec.Value = c[0];
                        ms.Value = c[1];
                        Assert.Equal(c[2], ms.Value);
                        Assert.Equal(c[3], Priv.Get<int>(main, "logging_interval"));
                    }
                    sec.Value = 0;
                    ms.Value = 100;

                    // a new file in Fahrenheit
                    GlobalVar.temperature_unit_degree_c = false;
                    Priv.Click(main, "button_log_new");
                    Assert.Equal(new[] { GlobalVar.logging_header_fahrenheit }, File.ReadAllLines(file));

                    // overwrite starts the file again, append keeps it
                    Priv.Click(main, "button_start_log");
                    Ui.WaitFor(() => false, 350);
                    Priv.Click(main, "button_start_log");
                    int first = Records(file).Length;
                    Priv.Click(main, "button_start_log");
                    Ui.WaitFor(() => false, 150);
                    Priv.Click(main, "button_start_log");
                    // The shorter 150 ms run started the file again, so it holds at least one
                    // record but fewer than the first run.
                    Assert.InRange(Records(file).Length, 1, first - 1);
                    Priv.Get<CheckBox>(main, "checkBox_log_attach").Checked = true;
                    int kept = Records(file).Length;
                    Priv.Click(main, "button_start_log");
                    Ui.WaitFor(() => false, 150);
                    Priv.Click(main, "button_start_log");
                    string[] lines = File.ReadAllLines(file);
                    // With attach checked the kept records stay and new ones follow the single
                    // header.
                    Assert.True(lines.Length > kept + 1);
                    // Appending does not write the header a second time.
                    Assert.Equal(1, lines.Count(l => l == GlobalVar.logging_header_fahrenheit));

                    // a device error with stop on error: one more record, then logging stops
                    Priv.Get<CheckBox>(main, "checkBox_stop_log_on_error").Checked = true;
                    Priv.Click(main, "button_start_log");
                    // An alarm set on the device while logging runs is the error that stop on
                    // error reacts to.
                    ps.Alarms = PowerSupply.ALARM_OVP;
                    Assert.True(Ui.WaitFor(() => !Priv.Get<System.Windows.Forms.Timer>(main, "timer_logging").Enabled, 3000));
                    int stopped = Records(file).Length;
                    Ui.WaitFor(() => false, 400);
                    // After the timer stops, no further records are written.
                    Assert.Equal(stopped, Records(file).Length);
                    Assert.Equal(GlobalVar.language_log_stopped, Priv.Get<Label>(main, "label_logging").Text);
                    // The error message can come after the timer stops, so it is waited for as
                    // well.
                    Assert.True(Ui.WaitFor(() => watcher.Messages.Any(m => m.StartsWith(GlobalVar.language_log_detect_err)), 3000));
                }, form =>
                {
                    if (form.GetType().Name == "DialogForm")
                        FileDialogs.Accept(Priv.Get<FileDialog>(Application.OpenForms.OfType<Battery_Simulator>().First(), "saveFileDialog_arbitrary"), file);
                    return false;
                });
            }
        }

        [Fact]
        public void Rollover_AfterLineLimitRecordsGoToNextNumberedFileAndNamesEndAtMax()
        {
            string root = TestData.Install();
            string log = Path.Combine(root, "long.csv");
            // A file that already has 65501 lines makes the next write switch to a new file.
            File.WriteAllLines(log, Enumerable.Repeat("x", 65501));
            MainWindow.Run(null, (main, watcher) =>
            {
                watcher.Messages.Clear();
                Priv.Set(main, "logging_file_name", log);
                // This call returns true but only moves to long_001. The full file keeps its 65501
                // lines.
                Assert.True((bool)Priv.Call(main, "write_a_record_to_logging_file"));
                string next = Path.Combine(root, "long_001.csv");
                Assert.Equal(next, Priv.Get<string>(main, "logging_file_name").Replace('\\', '/'));
                Assert.Equal(65501, File.ReadAllLines(log).Length);
                // the rolled file is created with the header; the next record goes into it
                Assert.True((bool)Priv.Call(main, "write_a_record_to_logging_file"));
                string[] lines = File.ReadAllLines(next);
                Assert.Equal(GlobalVar.logging_header_celsius, lines[0]);
                Assert.Equal(10, lines[1].Split(';').Length);

                // a numbered name counts on, skipping names in use, and ends after 999
                File.WriteAllText(Path.Combine(root, "long_006.csv"), "");
                // Starting from 005, the next number 006 is taken, so 007 is returned.
                Assert.Equal(Path.Combine(root, "long_007.csv"), GlobalVar.create_logging_file_name_with_serial_num(Path.Combine(root, "long_005.csv")).Replace('\\', '/'));
                File.WriteAllText(Path.Combine(root, "long_999.csv"), "");
                // Past 998 the only number left is 999, which exists, so the result is an empty
                // name.
                Assert.Equal("", GlobalVar.create_logging_file_name_with_serial_num(Path.Combine(root, "long_998.csv")));
                File.WriteAllLines(Path.Combine(root, "long_998.csv"), Enumerable.Repeat("x", 65501));
                Priv.Set(main, "logging_file_name", Path.Combine(root, "long_998.csv"));
                // A full file whose next name would pass 999 makes the write return false with the
                // max-file message.
                Assert.False((bool)Priv.Call(main, "write_a_record_to_logging_file"));
                Assert.Equal(new[] { GlobalVar.language_seq_stop_by_max_file_num }, watcher.Messages);

                // running logging that meets it stops, with the message once
                watcher.Messages.Clear();
                var timer = Priv.Get<System.Windows.Forms.Timer>(main, "timer_logging");
                timer.Interval = 100;
                timer.Enabled = true;
                // The timer fires on the same full 998 file and switches itself off.
                Assert.True(Ui.WaitFor(() => !timer.Enabled, 3000));
                Ui.WaitFor(() => false, 300);
                // Another 300 ms adds nothing, so the message was shown once.
                Assert.Equal(new[] { GlobalVar.language_seq_stop_by_max_file_num }, watcher.Messages);
            });
        }
    }
}
