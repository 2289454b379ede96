/*
 * Checks that the language and temperature unit picked in Configuration are written to cmd.ini,
 * applied to the open main window and read back at the next start. It also checks that every
 * translated message resource holds all neutral keys. StartDemo starts the main window the way the
 * program does and answers Configuration with Demo. The UI tests run their starts inside one
 * Ui.Run and count Configuration dialogs, so they act only on the one opened from the menu. Global
 * language and unit state is reset afterwards, because it outlives the windows.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using Infralution.Localization;
using Xunit;

namespace Battery_Simulator.Tests
{
    public class LanguageTests
    {
        // Starts the main window as Main does; the first Configuration gets `configure` and then
        // Demo; `shown` runs once the main window is up, then the window is closed.
        private static void StartDemo(Action<Form> configure, Action<Battery_Simulator> shown)
        {
            // Any form other than Configuration is left unhandled. configure runs before Demo is
            // clicked, so its changes go in with that click.
            using (new DialogWatcher(form =>
            {
                if (!(form is Configuration)) return false;
                configure?.Invoke(form);
                Priv.Click(form, "button_demo");
                return true;
            }))
            {
                var main = new Battery_Simulator(0);
                main.Shown += (s, e) =>
                {
                    // The finally closes the window through its menu, so Application.Run returns
                    // even after a failed assertion.
                    try { shown(main); }
                    finally { Priv.Click(main, "closeToolStripMenuItem"); }
                };
                Application.Run(main);
            }
        }

        /// <summary>
        /// Puts the language back to English in memory only: culture, enum and re-read translation
        /// strings. cmd.ini is not touched, so a start after this still picks up the language
        /// stored in the file.
        /// </summary>
        private static void ResetToEnglish()
        {
            CultureManager.ApplicationUICulture = new CultureInfo("En");
            GlobalVar.enumLanguage = 0;
            GlobalVar.read_translation_strings();
        }

        [Fact]
        public void Language_ChosenInConfigurationIsKeptAndTranslatesNowAndAtNextStart()
        {
            string root = TestData.Install();
            // cmd.ini from the installed test data, read back to see what Configuration stored.
            var ini = new INIHelper(root + "\\device_info\\cmd.ini");
            try
            {
                Ui.Run(() =>
                {
                    StartDemo(form => Priv.Click(form, "checkBox_german"), main =>
                    {
                        // LANGUAGE is written as 2 for German, and the strings and the open window
                        // are German at once.
                        Assert.Equal("2", ini.Read("SETUP", "LANGUAGE"));
                        Assert.Equal("Spannung", GlobalVar.language_general_voltage);
                        Assert.Equal("Simulationsstatus: Gestoppt", Priv.Get<Label>(main, "label_battery_simu_state").Text);
                        Assert.Equal("Datei", Priv.Get<ToolStripMenuItem>(main, "fileToolStripMenuItem").Text);
                    });
                    // Only memory goes back to English, so the next start must bring German back
                    // from cmd.ini.
                    ResetToEnglish();
                    int configurations = 0;
                    string connectButton = null;
                    StartDemo(form =>
                    {
                        // The first Configuration, shown at start, is left alone. The second,
                        // opened from the menu, has its Connect text kept to prove it was still
                        // German, then Russian is ticked.
                        if (++configurations != 2) return;
                        connectButton = Priv.Get<Button>(form, "button_config_connect").Text;
                        Priv.Click(form, "checkBox_russia");
                    }, main =>
                    {
                        Assert.Equal("Simulationsstatus: Gestoppt", Priv.Get<Label>(main, "label_battery_simu_state").Text);
                        Assert.Equal("Datei", Priv.Get<ToolStripMenuItem>(main, "fileToolStripMenuItem").Text);
                        Assert.Equal("Batteriesimulation", Priv.Get<TabPage>(main, "tabPage_battery_simu").Text);
                        // Russian through the menu: the open window changes
                        Priv.Click(main, "configurationToolStripMenuItem");
                        Assert.Equal("Verbinden", connectButton);
                        Assert.Equal("Файл", Priv.Get<ToolStripMenuItem>(main, "fileToolStripMenuItem").Text);
                        Assert.Equal("Симуляция батареи", Priv.Get<TabPage>(main, "tabPage_battery_simu").Text);
                        Assert.Equal("Состояние симуляции: Остановлено", Priv.Get<Label>(main, "label_battery_simu_state").Text);
                    });
                });
            }
            finally
            {
                // Runs on the UI thread even when an assertion failed, so later tests start in
                // English.
                Ui.Run(ResetToEnglish);
            }
        }

        [Fact]
        public void TemperatureUnit_FahrenheitInConfigurationIsKeptAndConvertsStoredTemperatures()
        {
            string root = TestData.Install();
            var ini = new INIHelper(root + "\\device_info\\cmd.ini");
            Ui.Run(() =>
            {
                int configurations = 0;
                using (new DialogWatcher(form =>
                {
                    // Every Configuration is counted, but only the second, opened from the menu,
                    // is handled here: °F is ticked and Demo pressed. The first is left to
                    // StartDemo's watcher.
                    if (!(form is Configuration) || ++configurations != 2) return false;
                    Priv.Get<CheckBox>(form, "checkBox_degree_f").Checked = true;
                    Priv.Click(form, "button_demo");
                    return true;
                }))
                {
                    StartDemo(null, main =>
                    {
                        // At start the initial temperature is 23, in °C.
                        Assert.Equal(23f, Priv.Get<float>(main, "battery_simu_initial_temp"));
                        // The state a passed licence check with both battery types leaves.
                        Priv.Set(main, "battery_simu_license_ok", true);
                        Priv.Set(main, "battery_simu_battery_type", 1);
                        // Opening Configuration from the menu is what switches the unit.
                        Priv.Click(main, "configurationToolStripMenuItem");
                        Assert.Equal(2, configurations);
                        // TEMP_UNIT_C stored as 0 means Fahrenheit.
                        Assert.Equal("0", ini.Read("SETUP", "TEMP_UNIT_C"));
                        // 23 °C × 9 / 5 + 32 = 73.4 °F. This holds for the field, the ambient
                        // temperature and the text box, with precision 3 absorbing float rounding.
                        Assert.Equal(73.4f, Priv.Get<float>(main, "battery_simu_initial_temp"), 3);
                        Assert.Equal(73.4f, Priv.Get<float>(main, "battery_simu_ambient_temp"), 3);
                        Assert.Equal(73.4f, float.Parse(Priv.Get<TextBox>(main, "textBox_battery_simu_initial_temp").Text, CultureInfo.InvariantCulture), 3);
                        Assert.Equal("°F", Priv.Get<Label>(main, "label_battery_simu_ambient_temp_unit").Text);
                        // The limits convert too: 50 °C is 122 °F and -10 °C is 14 °F.
                        Assert.Equal(122f, GlobalVar.temperature_max);
                        Assert.Equal(14f, GlobalVar.temperature_min);
                    });
                }
            });
            // Restores °C and the values that depend on it, for the tests that follow.
            GlobalVar.temperature_unit_degree_c = true;
            GlobalVar.battery_simu_temperature_unit_reset();
        }

        [Fact]
        public void Satellites_HaveEveryMessageStringKey()
        {
            var rm = new ResourceManager("Battery_Simulator.MessageStrings", typeof(Battery_Simulator).Assembly);
            // tryParents false returns only a culture's own set, null when its satellite is
            // missing. Fallback to neutral strings therefore cannot hide absent keys.
            var neutral = rm.GetResourceSet(CultureInfo.InvariantCulture, true, false).Cast<DictionaryEntry>().Select(d => (string)d.Key).ToList();
            foreach (string culture in new[] { "zh-Hans", "De", "Ru" })
            {
                var translated = rm.GetResourceSet(new CultureInfo(culture), true, false);
                Assert.NotNull(translated);
                var keys = translated.Cast<DictionaryEntry>().Select(d => (string)d.Key);
                // Extra keys in a translation are allowed; only neutral keys missing from it fail.
                Assert.Empty(neutral.Except(keys));
            }
        }
    }
}
