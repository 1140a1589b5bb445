using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TalsaVia.Tests
{
    public class Form1Tests
    {
        private const string ECom = "VendorName='TORBERA TALRIRIX GmbH' MVCIFriendlyName='eCOM'";

        [Fact]
        public void MainWindowShowsItsFourTabsAndIcon()
        {
            // The tab titles and icon need no library, so an empty path is enough here.
            FormDriver.Run("", d =>
            {
                Assert.Equal(new[] { "Connection test", "Performance test", "Log messages", "DoIP" },
                    d.Control<TabControl>("mainTabControl").TabPages.Cast<TabPage>().Select(p => p.Text));
                Assert.NotNull(d.Form.Icon);
            });
        }

        [Fact]
        public void ModuleListComesFromTheLibraryAndFillsTheResources()
        {
            FormDriver.Run(FormDriver.StandInLibrary, d =>
            {
                // Choosing another module refills the resource box, whose selection changes from
                // the ECOM_ entry to the XENTRYCONNECT_ one. The empty log shows that neither step
                // reported a failure.
                string xentryConnect = "VendorName='TORBERA TALRIRIX GmbH' MVCIFriendlyName='XentryConnect'";
                Assert.Equal(new[] { ECom, "VendorName='TORBERA TALRIRIX GmbH' MVCIFriendlyName='SDconnect'", xentryConnect },
                    d.Control<ComboBox>("ModuleNameCbx").Items.Cast<string>());
                Assert.Equal(ECom, d.Control<ComboBox>("ModuleNameCbx").SelectedItem);
                Assert.Equal("ECOM_UDS_ON_CAN1_HS", d.Control<ComboBox>("ResourceCbx").SelectedItem);
                d.Control<ComboBox>("ModuleNameCbx").SelectedItem = xentryConnect;
                Assert.Equal("XENTRYCONNECT_UDS_ON_CAN1_HS", d.Control<ComboBox>("ResourceCbx").SelectedItem);
                Assert.Equal("", d.Log);
            });
        }

        [Fact]
        public void ConnectionTestTicksAndTimesAllRowsEachRun()
        {
            FormDriver.Run(FormDriver.StandInLibrary, d =>
            {
                d.Control<ComboBox>("ResourceCbx").SelectedItem = "ECOM_KWP2000_ON_CAN2_HS";
                // Running twice shows that a second run ticks and times every row again, starting
                // from the state the first run left behind.
                for (int run = 0; run < 2; run++)
                {
                    StartConnectionTest(d);
                    Assert.All(d.Ticks("ConnectionTestList"), Assert.True);
                    // The pattern needs some text, then ":: ", then a number with exactly three
                    // decimals, then " ms". For example, a row ending in ":: 4.120 ms" passes, and
                    // one ending in ":: 4.12 ms" does not.
                    Assert.All(d.Rows("ConnectionTestList"), row => Assert.Matches(@"^.+:: \d+\.\d{3} ms$", row));
                }
                Assert.Equal("", d.Log);
            });
        }

        [Fact]
        public void ConnectionTestWithAFileThatIsNoLibraryStopsAtTheFirstRow()
        {
            // GetTempFileName creates an empty file. Writing plain text into it gives a file that
            // exists but cannot be loaded, which Windows reports as error 193,
            // ERROR_BAD_EXE_FORMAT.
            string notALibrary = Path.GetTempFileName();
            File.WriteAllText(notALibrary, "not a D-PDU API library");
            FormDriver.Run(notALibrary, d =>
            {
                StartConnectionTest(d);
                // Even the first row, which did run, stays unticked, so a failed step is timed but
                // never ticked.
                Assert.All(d.Ticks("ConnectionTestList"), Assert.False);
                Assert.Contains("::", d.Rows("ConnectionTestList")[0]);
                // Only the first row gets its timing suffix, which shows the run stopped after its
                // first step.
                Assert.DoesNotContain("::", d.Rows("ConnectionTestList")[1]);
                Assert.Contains("Load D-PDU API library '" + notALibrary + "' (Win32 error 193) failed", d.Log);
            });
        }

        [Theory]
        [InlineData("PerfSyncTestBtn")]
        [InlineData("PerfAsyncTestBtn")]
        [InlineData("PerfCyclicTestBtn")]
        public void PerformanceTestExchangesEveryCycleWithTheEcu(string button)
        {
            FormDriver.Run(FormDriver.StandInLibrary, d =>
            {
                // With this expected response every cycle matches, so the error count is 0. The
                // next test leaves the box at its default and gets 100 errors from 100 cycles.
                d.Control<TextBox>("PerfResponseMsgTbx").Text = "0x5A 0x86";
                RunPerformanceTest(d, button, 100);
                Assert.All(d.Ticks("PerfTestList"), Assert.True);
                Assert.Equal("|| Do Performance Test, Errors: 0", d.Rows("PerfTestList")[1]);
                Assert.Matches(@"^\|\| Time: \d+\.\d{3} ms$", d.Rows("PerfTestList")[2]);
                Assert.Equal("", d.Log);
            });
        }

        [Fact]
        public void PerformanceTestCountsEveryResponseThatIsNotTheExpectedOne()
        {
            FormDriver.Run(FormDriver.StandInLibrary, d =>
            {
                RunPerformanceTest(d, "PerfAsyncTestBtn", 100);
                // Row 1 is the error-count row, and it alone is unticked when any cycle failed.
                Assert.Equal(new[] { true, false, true, true }, d.Ticks("PerfTestList"));
                Assert.Equal("|| Do Performance Test, Errors: 100", d.Rows("PerfTestList")[1]);
            });
        }

        [Fact]
        public void StopEndsALongPerformanceTestAndGivesTheButtonsBack()
        {
            FormDriver.Run(FormDriver.StandInLibrary, d =>
            {
                d.SelectTab("PerfTab");
                // 100000 cycles keep the test running long enough for the second click to stop it
                // part way through.
                d.Control<NumericUpDown>("PerfCyclesUpDn").Value = 100000;
                d.Click("PerfSyncTestBtn");
                Assert.Equal("Stop sync test", d.Control<Button>("PerfSyncTestBtn").Text);
                // Waiting for the first tick ensures the run has really started before Stop is
                // clicked.
                FormDriver.WaitUntil(() => d.Ticks("PerfTestList")[0]);
                d.Click("PerfSyncTestBtn");
                FormDriver.WaitUntil(() => d.Control<Button>("PerfSyncTestBtn").Text == "Sync test");
                Assert.True(d.Control<Button>("PerfAsyncTestBtn").Enabled && d.Control<Button>("PerfCyclicTestBtn").Enabled);
                Assert.True(d.Ticks("PerfTestList")[3]);
                // No expected response is set here, so each finished cycle counts as an error. A
                // count above zero therefore shows that cycles ran before the stop.
                Assert.True(int.Parse(d.Rows("PerfTestList")[1].Split(' ').Last()) > 0);
            });
        }

        [Fact]
        public void EnableEthernetSwitchesThePinOnAndOffAndClosingReleasesTheLibrary()
        {
            FormDriver.Run(FormDriver.StandInLibrary, d =>
            {
                d.SelectTab("enableEthernetTapPage");
                CheckBox enable = d.Control<CheckBox>("enableEthernetCheckBox");
                enable.Checked = true;
                Assert.True(enable.Checked);
                enable.Checked = false;
                // Switching off and then on again checks that the pin can be enabled a second
                // time.
                enable.Checked = true;
                Assert.True(enable.Checked);
                Assert.Equal("", d.Log);
                d.Form.Close();
                var module1 = typeof(Form1).Assembly.GetType("Module1");
                // Module1 is in the global namespace, so GetType takes its bare name.
                // g_constructed must read false once closing the window has released the library.
                Assert.False((bool)module1.GetField("g_constructed", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null));
            });
        }

        [Fact]
        public void EnableEthernetWithoutAUsableLibraryUnticksAndLogsWhy()
        {
            FormDriver.Run("/nonexistent/pduapi.dll", d =>
            {
                d.SelectTab("enableEthernetTapPage");
                d.Control<CheckBox>("enableEthernetCheckBox").Checked = true;
                Assert.False(d.Control<CheckBox>("enableEthernetCheckBox").Checked);
                // 126 is ERROR_MOD_NOT_FOUND, the Win32 code for a library file that is missing.
                Assert.Contains("Load D-PDU API library '/nonexistent/pduapi.dll' (Win32 error 126) failed", d.Log);
            });
        }

        private static void StartConnectionTest(FormDriver d)
        {
            d.Click("StartBtn");
            // The button reads "Start" again only once the run has ended, so the rows can be read
            // after this returns.
            FormDriver.WaitUntil(() => d.Control<Button>("StartBtn").Text == "Start");
        }

        private static void RunPerformanceTest(FormDriver d, string button, int cycles)
        {
            d.SelectTab("PerfTab");
            d.Control<NumericUpDown>("PerfCyclesUpDn").Value = cycles;
            d.Click(button);
            // The idle label, such as "Sync test", ends in " test", but so does the running label
            // "Stop sync test". The StartsWith check tells the two apart.
            FormDriver.WaitUntil(() => d.Control<Button>(button).Text.EndsWith(" test") && !d.Control<Button>(button).Text.StartsWith("Stop"));
        }
    }
}
