using System;
using System.Linq;
using System.Windows.Forms;
using SNMPQueryTool;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Needs the agent of tests/snmpd.conf on 127.0.0.1:16161, which tests/run starts.
    /// </summary>
    public class SnmpQueryToolTests
    {
        /// <summary>
        /// The error test also queries AgentPort + 1 and expects an error line there.
        /// </summary>
        private const int AgentPort = 16161;
        // The form ends its result lines with AppendLine.
        private static readonly string NewLine = Environment.NewLine;

        private static string Query(MainForm form, string version, int port, params string[] keys)
        {
            Ui.Field<ComboBox>(form, "comboBoxSNMPVersion").SelectedItem = version;
            Ui.Field<NumericUpDown>(form, "numericPort").Value = port;
            Ui.Field<TextBox>(form, "textBoxIP").Text = "127.0.0.1";
            CheckedListBox list = Ui.Field<CheckedListBox>(form, "checkedListBoxOID");
            for (int i = 0; i < list.Items.Count; i++)
                list.SetItemChecked(i, keys.Contains((string)list.Items[i]));
            TextBox results = Ui.Field<TextBox>(form, "textBoxResult");
            // Clearing first makes the returned text hold only this run's output.
            results.Clear();
            Button run = Ui.Field<Button>(form, "buttonRun");
            run.PerformClick();
            Ui.WaitFor(() => run.Enabled);
            return results.Text;
        }

        /// <summary>
        /// Adds the OID through the Custom OID box and returns the key it is listed under.
        /// </summary>
        private static string AddCustom(MainForm form, string oid)
        {
            CheckedListBox list = Ui.Field<CheckedListBox>(form, "checkedListBoxOID");
            Ui.Field<TextBox>(form, "textBoxCustomOID").Text = oid;
            Ui.Field<Button>(form, "buttonAddCustom").PerformClick();
            // The new key is taken to be the last item in the list.
            return (string)list.Items[list.Items.Count - 1];
        }

        private static void WithForm(Action<MainForm> body) => Ui.Run(() =>
        {
            using (var form = new MainForm())
            {
                form.Show();
                body(form);
            }
        });

        [Fact]
        public void RunQueryOverV2cDecodesEachValue()
        {
            WithForm(form =>
            {
                string text = Query(form, "SNMPv2c", AgentPort, "SysName", "SysUpTime", "SysServices", "SysObjectID", "IfDescr");
                // Each result line is the key padded to 20 characters, then ": " and the decoded
                // value.
                Assert.Contains("SysName             : test-agent" + NewLine, text);
                // The interface entries read the first interface's row, the loopback one here.
                Assert.Contains("IfDescr             : lo" + NewLine, text);
                // SysUpTime shows the raw tick count followed by a clock-style duration in
                // brackets.
                Assert.Matches(@"SysUpTime           : \d+ ticks \(\d\d:\d\d:\d\d", text);
                Assert.Contains("SysServices         : 72" + NewLine, text);
                // The last arc of the object identifier is matched loosely as any number.
                Assert.Matches(@"SysObjectID         : 1\.3\.6\.1\.4\.1\.8072\.3\.2\.\d+" + NewLine, text);
                Assert.Contains("=== Query Completed at", text);
            });
        }

        [Fact]
        public void AddPutsACustomOidInTheListAndItCanBeQueried()
        {
            WithForm(form =>
            {
                // The surrounding spaces are typed into the box as given; the query below confirms
                // the OID still resolves.
                string key = AddCustom(form, " 1.3.6.1.2.1.1.6.0 ");
                // Generated keys are Custom_ followed by eight lowercase hex digits, and the input
                // box must be empty after adding.
                Assert.Matches("^Custom_[0-9a-f]{8}$", key);
                Assert.Equal("", Ui.Field<TextBox>(form, "textBoxCustomOID").Text);
                Assert.Contains(key.PadRight(20) + ": lab-rack-7" + NewLine, Query(form, "SNMPv2c", AgentPort, key));
            });
        }

        [Fact]
        public void ErrorsEndInALineForTheKey()
        {
            WithForm(form =>
            {
                // SNMPv1 answers a column identifier without a row index with noSuchName.
                string column = AddCustom(form, "1.3.6.1.2.1.2.2.1.2");
                Assert.Contains(column.PadRight(20) + ": No response or SNMP error" + NewLine, Query(form, "SNMPv1", AgentPort, column));
                // SNMPv3 gives each selected key its own error line rather than failing the whole
                // run.
                string v3 = Query(form, "SNMPv3", AgentPort, "SysName", "SysLocation");
                Assert.Matches("SysName             : Error - .+" + NewLine, v3);
                Assert.Matches("SysLocation         : Error - .+" + NewLine, v3);
                // The port with no agent produces the same per-key error line.
                Assert.Matches("SysName             : Error - .+" + NewLine, Query(form, "SNMPv2c", AgentPort + 1, "SysName"));
            });
        }

        [Fact]
        public void SelectAllSelectNoneAndClearResults()
        {
            WithForm(form =>
            {
                CheckedListBox list = Ui.Field<CheckedListBox>(form, "checkedListBoxOID");
                // Select all must check every item, select none must uncheck them all, and
                // clearing must leave the result box empty.
                Ui.Field<Button>(form, "buttonSelectAll").PerformClick();
                Assert.Equal(list.Items.Count, list.CheckedItems.Count);
                Ui.Field<Button>(form, "buttonSelectNone").PerformClick();
                Assert.Empty(list.CheckedItems);
                TextBox results = Ui.Field<TextBox>(form, "textBoxResult");
                results.Text = "earlier results";
                Ui.Field<Button>(form, "buttonClearResults").PerformClick();
                Assert.Equal("", results.Text);
            });
        }
    }
}
