/*
 * Builds a WinForms window that reads chosen SNMP values from one agent, with one Get request per
 * value, and prints them in a text box. A dictionary maps display keys to OID strings. The
 * checklist shows those keys, and the Add button extends both the dictionary and the checklist
 * with custom OIDs. Run Query reads the inputs on the UI thread, passes the checked keys, a
 * UdpTarget and agent parameters to ProcessSNMPRequests on a worker task, and appends the returned
 * text after awaiting it. The run, Cancel and closing handlers share a CancellationTokenSource and
 * the isQueryRunning flag.
 */
using System;
using System.Text;
using System.Windows.Forms;
using SnmpSharpNet;
using System.Net; // Required for IPAddress
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Drawing;
using System.ComponentModel; // For Cancel property

namespace SNMPQueryTool
{
    /// <summary>
    /// Main window that holds both the OID map and all query state; every handler runs on the UI
    /// thread, and only ProcessSNMPRequests runs on a worker thread.
    /// </summary>
    public class MainForm : Form
    {
        // --- OID Dictionary ---
        private Dictionary<string, string> snmpOIDs = new Dictionary<string, string>();

        // --- UI Elements ---
        private CheckedListBox checkedListBoxOID = new CheckedListBox();
        private TextBox textBoxIP = new TextBox();
        private TextBox textBoxCommunity = new TextBox();
        private TextBox textBoxResult = new TextBox();
        private TextBox textBoxCustomOID = new TextBox();
        private Button buttonAddCustom = new Button();
        private ComboBox comboBoxSNMPVersion = new ComboBox();
        private NumericUpDown numericPort = new NumericUpDown();
        private Button buttonClearResults = new Button();
        private Button buttonSelectAll = new Button();
        private Button buttonSelectNone = new Button();
        private Button buttonCancel = new Button();
        private Button buttonRun = new Button();
        
        // --- Task Management ---
        private CancellationTokenSource? cancellationTokenSource;
        /// <summary>
        /// True from the start of a run until its finally block ends; OnFormClosing reads it to
        /// decide whether to ask before exiting.
        /// </summary>
        private volatile bool isQueryRunning = false;

        public MainForm()
        {
            InitializeOIDs();
            InitializeForm();
        }

        /// <summary>
        /// Replaces the dictionary with the built-in entries; it must run before InitializeForm,
        /// which fills the checklist from these keys.
        /// </summary>
        private void InitializeOIDs()
        {
            // Scalar values end in ".0", and the interface entries in the row index ".1" of the
            // first interface, so a plain get reads a value for each.
            snmpOIDs = new Dictionary<string, string>
            {
                { "SysDescr", "1.3.6.1.2.1.1.1.0" },
                { "SysName", "1.3.6.1.2.1.1.5.0" },
                { "SysUpTime", "1.3.6.1.2.1.1.3.0" },
                { "SysContact", "1.3.6.1.2.1.1.4.0" },
                { "SysLocation", "1.3.6.1.2.1.1.6.0" },
                { "SysServices", "1.3.6.1.2.1.1.7.0" },
                { "SysObjectID", "1.3.6.1.2.1.1.2.0" },
                { "IfNumber", "1.3.6.1.2.1.2.1.0" },
                { "IfDescr", "1.3.6.1.2.1.2.2.1.2.1" },
                { "IfType", "1.3.6.1.2.1.2.2.1.3.1" },
                { "IfMtu", "1.3.6.1.2.1.2.2.1.4.1" },
                { "IfSpeed", "1.3.6.1.2.1.2.2.1.5.1" },
                { "IfPhysAddress", "1.3.6.1.2.1.2.2.1.6.1" },
                { "IfAdminStatus", "1.3.6.1.2.1.2.2.1.7.1" },
                { "IfOperStatus", "1.3.6.1.2.1.2.2.1.8.1" },
                { "IfLastChange", "1.3.6.1.2.1.2.2.1.9.1" }
            };
        }

        /// <summary>
        /// Lays out a two-by-two table: controls on the left (45%), results on the right (55%), and
        /// a 25-pixel status strip across both columns below. The left panel places controls by
        /// hand, moving yPos down 40 pixels per input row.
        /// </summary>
        private void InitializeForm()
        {
            this.Text = "SNMP Query Tool";
            this.Size = new Size(1000, 700);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimumSize = new Size(800, 500);
            // Removes any existing controls so the table is the form's only top-level child.
            this.Controls.Clear();

            // --- Main Layout Panel ---
            TableLayoutPanel mainLayout = new TableLayoutPanel
            {
                Dock = DockStyle.Fill,
                ColumnCount = 2,
                RowCount = 2,
                Padding = new Padding(10),
                CellBorderStyle = TableLayoutPanelCellBorderStyle.None
            };
            mainLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 45F)); // Left for controls
            mainLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 55F)); // Right for results
            mainLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));    // Top row for controls and results
            mainLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));    // Bottom row for status bar
            this.Controls.Add(mainLayout);

            // --- Left Panel (Controls) ---
            Panel leftPanel = new Panel { Dock = DockStyle.Fill, AutoScroll = true, Padding = new Padding(5) };
            mainLayout.Controls.Add(leftPanel, 0, 0);
            
            // --- Right Panel (Results) ---
            Panel rightPanel = new Panel { Dock = DockStyle.Fill, Padding = new Padding(5) };
            mainLayout.Controls.Add(rightPanel, 1, 0);
            
            // --- Status Bar ---
            StatusStrip statusStrip = new StatusStrip();
            ToolStripStatusLabel statusLabel = new ToolStripStatusLabel("Ready");
            statusStrip.Items.Add(statusLabel);
            // The column span must be set so the strip stretches under both panels instead of only
            // the left column.
            mainLayout.SetColumnSpan(statusStrip, 2);
            mainLayout.Controls.Add(statusStrip, 0, 1);

            // --- Left Panel Controls Layout (Manual for precision) ---
            int yPos = 10;
            // SNMP Version & Port
            Label lblVersion = new Label { Text = "SNMP Version:", Location = new Point(10, yPos), AutoSize = true };
            leftPanel.Controls.Add(lblVersion);
            comboBoxSNMPVersion.Location = new Point(120, yPos);
            comboBoxSNMPVersion.Width = 120;
            comboBoxSNMPVersion.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxSNMPVersion.Items.AddRange(new object[] { "SNMPv1", "SNMPv2c", "SNMPv3" });
            // Index 1 selects "SNMPv2c" as the default version.
            comboBoxSNMPVersion.SelectedIndex = 1;
            leftPanel.Controls.Add(comboBoxSNMPVersion);

            Label lblPort = new Label { Text = "Port:", Location = new Point(250, yPos), AutoSize = true };
            leftPanel.Controls.Add(lblPort);
            numericPort.Location = new Point(290, yPos);
            numericPort.Width = 60;
            numericPort.Minimum = 1;
            numericPort.Maximum = 65535;
            // 161 is the standard SNMP agent port; the 1–65535 range keeps the value a valid UDP
            // port.
            numericPort.Value = 161;
            leftPanel.Controls.Add(numericPort);

            yPos += 40;
            // Target IP
            Label lblTargetIP = new Label { Text = "Target IP:", Location = new Point(10, yPos), AutoSize = true };
            leftPanel.Controls.Add(lblTargetIP);
            textBoxIP.Location = new Point(120, yPos);
            textBoxIP.Width = 220;
            leftPanel.Controls.Add(textBoxIP);
            yPos += 40;

            // Community String
            Label lblCommunity = new Label { Text = "Community:", Location = new Point(10, yPos), AutoSize = true };
            leftPanel.Controls.Add(lblCommunity);
            textBoxCommunity.Location = new Point(120, yPos);
            textBoxCommunity.Width = 220;
            textBoxCommunity.Text = "public";
            leftPanel.Controls.Add(textBoxCommunity);
            yPos += 40;

            // Custom OID
            Label lblCustomOID = new Label { Text = "Custom OID:", Location = new Point(10, yPos), AutoSize = true };
            leftPanel.Controls.Add(lblCustomOID);
            textBoxCustomOID.Location = new Point(120, yPos);
            textBoxCustomOID.Width = 180;
            leftPanel.Controls.Add(textBoxCustomOID);

            buttonAddCustom.Text = "Add";
            buttonAddCustom.Location = new Point(310, yPos);
            buttonAddCustom.Size = new Size(50, 23);
            buttonAddCustom.Click += ButtonAddCustom_Click;
            leftPanel.Controls.Add(buttonAddCustom);
            yPos += 40;

            // OID Checklist Label
            Label lblOIDs = new Label { Text = "Select OIDs:", Location = new Point(10, yPos), AutoSize = true, Font = new Font("Segoe UI", 9, FontStyle.Bold) };
            leftPanel.Controls.Add(lblOIDs);
            yPos += 25;
            
            // OID Checklist & Buttons
            buttonSelectAll.Text = "Select All";
            // Placed 25 pixels up, on the same row as the "Select OIDs:" label, while Select None
            // sits level with the top of the list.
            buttonSelectAll.Location = new Point(250, yPos - 25);
            buttonSelectAll.Size = new Size(80, 23);
            buttonSelectAll.Click += ButtonSelectAll_Click;
            leftPanel.Controls.Add(buttonSelectAll);

            buttonSelectNone.Text = "Select None";
            buttonSelectNone.Location = new Point(250, yPos + 2);
            buttonSelectNone.Size = new Size(80, 23);
            buttonSelectNone.Click += ButtonSelectNone_Click;
            leftPanel.Controls.Add(buttonSelectNone);

            checkedListBoxOID.Location = new Point(10, yPos);
            checkedListBoxOID.Size = new Size(230, 200);
            checkedListBoxOID.CheckOnClick = true;
            var sortedOIDs = new List<string>(snmpOIDs.Keys);
            // The built-in keys are shown alphabetically; custom keys added later are appended to
            // the end of the list.
            sortedOIDs.Sort();
            checkedListBoxOID.Items.AddRange(sortedOIDs.ToArray());
            leftPanel.Controls.Add(checkedListBoxOID);
            // Moves down by the list's 200-pixel height plus a 10-pixel gap, so the action buttons
            // sit below the list.
            yPos += 210;

            // Action Buttons
            buttonRun.Text = "Run Query";
            buttonRun.Location = new Point(10, yPos);
            buttonRun.Size = new Size(100, 30);
            buttonRun.BackColor = Color.LightGreen;
            buttonRun.Click += ButtonRun_Click;
            leftPanel.Controls.Add(buttonRun);

            buttonCancel.Text = "Cancel";
            buttonCancel.Location = new Point(120, yPos);
            buttonCancel.Size = new Size(100, 30);
            buttonCancel.BackColor = Color.LightCoral;
            // Stays disabled until a run has passed input validation.
            buttonCancel.Enabled = false;
            buttonCancel.Click += ButtonCancel_Click;
            leftPanel.Controls.Add(buttonCancel);
            
            buttonClearResults.Text = "Clear Results";
            buttonClearResults.Location = new Point(230, yPos);
            buttonClearResults.Size = new Size(100, 30);
            buttonClearResults.Click += ButtonClearResults_Click;
            leftPanel.Controls.Add(buttonClearResults);
            
            // --- Right Panel Results ---
            Label resultLabel = new Label
            {
                Text = "Query Results:",
                Dock = DockStyle.Top,
                Height = 25,
                TextAlign = ContentAlignment.MiddleLeft,
                Font = new Font("Segoe UI", 10, FontStyle.Bold)
            };
            rightPanel.Controls.Add(resultLabel);
            
            // Results TextBox
            textBoxResult.Dock = DockStyle.Fill;
            textBoxResult.Multiline = true;
            textBoxResult.ScrollBars = ScrollBars.Both;
            textBoxResult.ReadOnly = true;
            textBoxResult.Font = new Font("Consolas", 9);
            rightPanel.Controls.Add(textBoxResult);
            // Docking lays out the front control last, so the box fills what the label leaves.
            textBoxResult.BringToFront();
        }

        // --- Event Handlers ---
        
        private void ButtonAddCustom_Click(object? sender, EventArgs e)
        {
            // Trimming means a blank or whitespace-only entry is ignored. Each non-empty entry
            // gets its own key, so adding the same OID twice creates two separate entries.
            string customOID = textBoxCustomOID.Text.Trim();
            if (!string.IsNullOrEmpty(customOID))
            {
                // Uses the first 8 characters of a new GUID, which gives a 15-character key shaped
                // like "Custom_xxxxxxxx" that is unlikely to clash with other keys.
                string customKey = "Custom_" + Guid.NewGuid().ToString().Substring(0, 8);
                // The dictionary and the checklist must both receive the key, because a run looks
                // up each checked item's text in snmpOIDs.
                snmpOIDs[customKey] = customOID;
                checkedListBoxOID.Items.Add(customKey);
                textBoxCustomOID.Clear();
            }
        }

        private void ButtonSelectAll_Click(object? sender, EventArgs e)
        {
            for (int i = 0; i < checkedListBoxOID.Items.Count; i++)
            {
                checkedListBoxOID.SetItemChecked(i, true);
            }
        }

        private void ButtonSelectNone_Click(object? sender, EventArgs e)
        {
            for (int i = 0; i < checkedListBoxOID.Items.Count; i++)
            {
                checkedListBoxOID.SetItemChecked(i, false);
            }
        }
        
        private void ButtonClearResults_Click(object? sender, EventArgs e)
        {
            textBoxResult.Clear();
        }
        
        private void ButtonCancel_Click(object? sender, EventArgs e)
        {
            // This only signals the token. A Get that is already waiting on the agent runs until
            // it returns or times out, and the worker checks the token after each request.
            cancellationTokenSource?.Cancel();
            isQueryRunning = false;
            buttonCancel.Enabled = false;
            textBoxResult.AppendText($"\r\n=== Query Cancelled by User ===\r\n");
        }
        
        /// <summary>
        /// Async void so it can await the worker. The code after the await resumes on the UI
        /// thread, so it can touch the text box directly. The "started" line is written before
        /// validation, so it appears even when the run stops early.
        /// </summary>
        private async void ButtonRun_Click(object? sender, EventArgs e)
        {
            // Reset cancellation token if a previous query is still running
            cancellationTokenSource?.Cancel();
            // Each run gets a new source, and the finally block disposes it and sets the field
            // back to null.
            cancellationTokenSource = new CancellationTokenSource();
            isQueryRunning = true;
            
            textBoxResult.AppendText($"=== SNMP Query Started at {DateTime.Now:HH:mm:ss} ===\r\n\r\n");

            // Variables are local to this method to prevent scope issues
            string targetIP = textBoxIP.Text.Trim();
            string community = textBoxCommunity.Text.Trim();
            int port = (int)numericPort.Value;
            // If no version is selected, it falls back to SNMPv2c, which is also the default in
            // the switch below.
            string version = comboBoxSNMPVersion.SelectedItem?.ToString() ?? "SNMPv2c";
            
            var selectedKeys = new List<string>();
            // CheckedIndices lists items in list order, so results print in checklist order, not
            // in the order the boxes were ticked.
            foreach (int index in checkedListBoxOID.CheckedIndices)
            {
                var item = checkedListBoxOID.Items[index];
                if (item != null)
                {
                    selectedKeys.Add(item.ToString()!);
                }
            }

            // This return comes before the try block, so the controls were never disabled and need
            // no restoring.
            if (string.IsNullOrWhiteSpace(targetIP) || string.IsNullOrWhiteSpace(community) || selectedKeys.Count == 0)
            {
                MessageBox.Show("Please enter IP, Community string, and select at least one OID.", "Input Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                isQueryRunning = false;
                return;
            }

            UdpTarget? target = null;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                SetControlsEnabled(false);
                buttonCancel.Enabled = true;

                // --- SNMP Target Setup ---
                if (!IPAddress.TryParse(targetIP, out IPAddress? ip) || ip == null)
                {
                    MessageBox.Show("Invalid IP address format.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Returning inside the try still runs the finally block, which re-enables the
                    // controls and disposes the token source.
                    return;
                }
                // The last two arguments set a 2000 ms timeout and one retry for each request.
                target = new UdpTarget(ip, port, 2000, 1);

                // Any string other than the three listed versions maps to version 2.
                SnmpVersion snmpVersion = version switch
                {
                    "SNMPv1" => SnmpVersion.Ver1,
                    "SNMPv2c" => SnmpVersion.Ver2,
                    "SNMPv3" => SnmpVersion.Ver3,
                    _ => SnmpVersion.Ver2
                };

                // The community string from the text box is passed as an OctetString.
                AgentParameters agentParams = new AgentParameters(snmpVersion, new OctetString(community));
                
                // --- Run SNMP Operations on a background thread ---
                var results = await Task.Run(() => ProcessSNMPRequests(target, agentParams, selectedKeys, cancellationTokenSource.Token));

                // When the run was cancelled, the partial results the worker collected are not
                // written; only the cancellation notice is.
                if (cancellationTokenSource.Token.IsCancellationRequested)
                {
                    textBoxResult.AppendText($"\r\n=== Query Cancelled ===\r\n");
                }
                else
                {
                    textBoxResult.AppendText(results.ToString());
                    textBoxResult.AppendText($"\r\n=== Query Completed at {DateTime.Now:HH:mm:ss} ===\r\n\r\n");
                }
            }
            catch (OperationCanceledException)
            {
                textBoxResult.AppendText($"\r\n=== Query Cancelled ===\r\n");
            }
            catch (Exception ex)
            {
                textBoxResult.AppendText($"\r\nError: {ex.Message}\r\n");
            }
            finally
            {
                // The steps run in order: close the socket, restore the cursor and controls, turn
                // off Cancel, clear the running flag, scroll to the end, then release the token
                // source.
                target?.Close();
                Cursor.Current = Cursors.Default;
                SetControlsEnabled(true);
                buttonCancel.Enabled = false;
                isQueryRunning = false;
                
                // Auto-scroll to bottom
                textBoxResult.SelectionStart = textBoxResult.Text.Length;
                textBoxResult.ScrollToCaret();
                
                // Clean up cancellation token
                cancellationTokenSource?.Dispose();
                cancellationTokenSource = null;
            }
        }
        
        /// <summary>
        /// Sends one Get at a time in selection order and adds one line per key. Keys are padded to
        /// 20 characters so the colons line up; for example, "SysName" (7 characters) gets 13
        /// spaces. Errors are caught for each key, so one failure does not stop the rest.
        /// </summary>
        private StringBuilder ProcessSNMPRequests(UdpTarget target, AgentParameters agentParams, List<string> selectedKeys, CancellationToken cancellationToken)
        {
            StringBuilder results = new StringBuilder();
            foreach (string key in selectedKeys)
            {
                // Checked both before and after each request, so at most one request runs after
                // cancellation is signalled.
                if (cancellationToken.IsCancellationRequested)
                {
                    results.AppendLine("=== Operation Cancelled ===");
                    break;
                }
                
                try
                {
                    // A key missing from the map, or mapped to an empty OID, is reported as "OID
                    // not found" and no request is sent.
                    if (snmpOIDs.TryGetValue(key, out string? oidString) && !string.IsNullOrEmpty(oidString))
                    {
                        Pdu request = new Pdu(PduType.Get);
                        request.VbList.Add(oidString);
                        
                        // Add timeout
                        target.Timeout = 2000; // 2 seconds
                        
                        // This call blocks the worker thread until the agent replies or the
                        // timeout and retry are used up.
                        SnmpPacket response = target.Request(request, agentParams);
                        
                        // ErrorStatus 0 means no error. The request holds one variable binding, so
                        // the value is read from index 0.
                        if (response != null && response.Pdu.ErrorStatus == 0)
                        {
                            AsnType raw = response.Pdu.VbList[0].Value;
                            string decoded = DecodeSNMPValue(raw);
                            results.AppendLine($"{key.PadRight(20)}: {decoded}");
                        }
                        else
                        {
                            results.AppendLine($"{key.PadRight(20)}: No response or SNMP error");
                        }
                    }
                    else
                    {
                        results.AppendLine($"{key.PadRight(20)}: OID not found");
                    }
                }
                catch (Exception ex)
                {
                    results.AppendLine($"{key.PadRight(20)}: Error - {ex.Message}");
                }
                
                // Check for cancellation between requests
                if (cancellationToken.IsCancellationRequested)
                {
                    results.AppendLine("=== Operation Cancelled ===");
                    break;
                }
            }
            return results;
        }

        /// <summary>
        /// Tests the SNMP types in turn and formats the first match. Any other type, or any
        /// exception while formatting, falls back to the value's own ToString.
        /// </summary>
        private string DecodeSNMPValue(AsnType raw)
        {
            try
            {
                if (raw is OctetString octetString) return octetString.ToString();
                // SNMP time ticks are hundredths of a second, so dividing by 100 gives seconds;
                // for example, 360000 ticks is 3600 seconds, shown as 01:00:00.
                if (raw is TimeTicks timeTicks) return $"{timeTicks.Value} ticks ({TimeSpan.FromSeconds(timeTicks.Value / 100.0)})";
                if (raw is Integer32 integer32) return integer32.Value.ToString();
                if (raw is Counter32 counter32) return counter32.Value.ToString();
                if (raw is Counter64 counter64) return counter64.Value.ToString();
                if (raw is Gauge32 gauge32) return gauge32.Value.ToString();
                if (raw is IpAddress ipAddress) return ipAddress.ToString();
                if (raw is Oid oid) return oid.ToString();
                return raw.ToString() ?? "null";
            }
            catch { return raw.ToString() ?? "null"; }
        }
        
        /// <summary>
        /// Turns every input and button on or off, except Cancel, which the run handler switches
        /// separately.
        /// </summary>
        private void SetControlsEnabled(bool enabled)
        {
            textBoxIP.Enabled = enabled;
            textBoxCommunity.Enabled = enabled;
            comboBoxSNMPVersion.Enabled = enabled;
            numericPort.Enabled = enabled;
            checkedListBoxOID.Enabled = enabled;
            textBoxCustomOID.Enabled = enabled;
            buttonAddCustom.Enabled = enabled;
            buttonSelectAll.Enabled = enabled;
            buttonSelectNone.Enabled = enabled;
            buttonClearResults.Enabled = enabled;
            buttonRun.Enabled = enabled;
        }
        
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Asks the user first only while a run is active.
            if (isQueryRunning)
            {
                var result = MessageBox.Show("A query is currently running. Do you want to cancel it and exit?", 
                    "Query in Progress", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                
                if (result == DialogResult.No)
                {
                    // Setting Cancel keeps the form open, and the running query continues.
                    e.Cancel = true;
                    return;
                }
                
                cancellationTokenSource?.Cancel();
            }
            
            // Disposes any remaining token source before the base closing logic runs.
            cancellationTokenSource?.Dispose();
            base.OnFormClosing(e);
        }
    }
}
