/*
 * Loads stored preferences into the settings window's controls when the form loads, and writes
 * each later change straight back through Config as a string key and value. A row of side buttons
 * switches the tab control by setting its selected index. The tab headers are painted by hand in a
 * flat grey style, with an optional icon. Toggle states are stored as bool.ToString() text and
 * read back by comparing with "True", so the writer and the reader must keep the same spelling.
 * Other handlers open the Windows proxy settings page, close the form, or set the brataLio pair
 * when the text box is edited.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using Bunifu.UI.WinForms;
using CefSharp;
using System.Runtime;
using System.Diagnostics;

namespace WelroLio
{
    public partial class FrmSettings : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabBrowser;
        private Bunifu.UI.WinForms.BunifuLabel bunifuLabel1;
        private System.Windows.Forms.TabPage tabPrivacy;
        private Bunifu.UI.WinForms.BunifuLabel bunifuLabel2;
        private Bunifu.UI.WinForms.BunifuFormDock bunifuFormDock1;
        private Bunifu.UI.WinForms.BunifuLabel bunifuLabel3;
        private System.Windows.Forms.TabPage tabPersonalization;
        private Bunifu.UI.WinForms.BunifuDropdown bunifuDropdown1;
        private Bunifu.UI.WinForms.BunifuLabel bunifuLabel6;
        private Bunifu.UI.WinForms.BunifuLabel bunifuLabel5;
        private Bunifu.UI.WinForms.BunifuLabel bunifuLabel8;
        private Bunifu.UI.WinForms.BunifuDropdown bunifuDropdown2;
        private Bunifu.UI.WinForms.BunifuLabel bunifuLabel9;
        private Bunifu.UI.WinForms.BunifuLabel bunifuLabel4;
        private Bunifu.UI.WinForms.BunifuButton.BunifuButton2 bunifuButton21;
        private Bunifu.UI.WinForms.BunifuButton.BunifuButton2 bunifuButton22;
        private Bunifu.UI.WinForms.BunifuLabel bunifuLabel7;
        private Bunifu.UI.WinForms.BrataLio brataLio2;
        private Bunifu.UI.WinForms.BrataLio brataLio1;
        private Bunifu.UI.WinForms.BunifuDropdown bunifuDropdown5;
        private Bunifu.UI.WinForms.BunifuLabel bunifuLabel11;
        private Bunifu.UI.WinForms.BunifuDropdown bunifuDropdown4;
        private Bunifu.UI.WinForms.OblaTec2 oblaTec22;
        private Bunifu.UI.WinForms.OblaTec2 oblaTec21;
        private Bunifu.UI.WinForms.BunifuLabel bunifuLabel10;
        private Bunifu.UI.WinForms.BunifuDropdown bunifuDropdown6;
        private Bunifu.UI.WinForms.BunifuLabel bunifuLabel12;
        /// <summary>
        /// Declared internal rather than private, so other code in this assembly can reach this
        /// text box; its TextChanged handler below sets the brataLio pair.
        /// </summary>
        internal Bunifu.UI.WinForms.BunifuTextBox bunifuTextBox1;
        private System.Windows.Forms.TabPage tabBehavior;
        private System.Windows.Forms.PictureBox pictureBox1;
        private Bunifu.UI.WinForms.MideTix mideTix1;
        private Bunifu.UI.WinForms.BunifuLabel bunifuLabel13;
        private Bunifu.UI.WinForms.MeldaTo meldaTo1;
        private Bunifu.UI.WinForms.BunifuSeparator bunifuSeparator1;
        private Bunifu.UI.WinForms.BunifuSeparator bunifuSeparator2;
        private Bunifu.UI.WinForms.BunifuLabel bunifuLabel15;
        private Bunifu.UI.WinForms.BunifuLabel bunifuLabel16;
        private Bunifu.UI.WinForms.BunifuSeparator bunifuSeparator5;
        private Bunifu.UI.WinForms.BunifuSeparator bunifuSeparator4;
        private Bunifu.UI.WinForms.BunifuLabel bunifuLabel17;
        private Bunifu.UI.WinForms.BunifuSeparator bunifuSeparator3;
        private Bunifu.UI.WinForms.BunifuLabel bunifuLabel18;
        private Bunifu.UI.WinForms.BunifuSeparator bunifuSeparator6;
        private System.Windows.Forms.TabPage tabAutofill;
        private System.Windows.Forms.TabPage tabLanguages;
        private System.Windows.Forms.TabPage tabAccessibility;
        private Bunifu.UI.WinForms.BunifuLabel bunifuLabel19;
        private Bunifu.UI.WinForms.BunifuSeparator bunifuSeparator7;
        private Bunifu.UI.WinForms.BunifuLabel bunifuLabel20;
        private Bunifu.UI.WinForms.BunifuSeparator bunifuSeparator8;
        private Bunifu.UI.WinForms.BunifuLabel bunifuLabel21;
        private Bunifu.UI.WinForms.BunifuSeparator bunifuSeparator9;
        private Bunifu.UI.WinForms.BunifuDropdown bunifuDropdown10;
        private Bunifu.UI.WinForms.BunifuLabel bunifuLabel25;
        private Bunifu.UI.WinForms.BunifuDropdown bunifuDropdown9;
        private Bunifu.UI.WinForms.BunifuLabel bunifuLabel24;
        private Bunifu.UI.WinForms.BunifuDropdown bunifuDropdown8;
        private Bunifu.UI.WinForms.BunifuLabel bunifuLabel23;
        private Bunifu.UI.WinForms.BunifuLabel bunifuLabel22;
        private Bunifu.UI.WinForms.BunifuSeparator bunifuSeparator10;
        private Bunifu.UI.WinForms.BunifuButton.BunifuButton btnBrowser;
        private Bunifu.UI.WinForms.BunifuButton.BunifuButton btnAccessibility;
        private Bunifu.UI.WinForms.BunifuButton.BunifuButton btnLanguages;
        private Bunifu.UI.WinForms.BunifuButton.BunifuButton btnAutofill;
        private Bunifu.UI.WinForms.BunifuButton.BunifuButton btnBehavior;
        private Bunifu.UI.WinForms.BunifuButton.BunifuButton btnPrivacy;
        private Bunifu.UI.WinForms.BunifuButton.BunifuButton btnAppearance;
        private Bunifu.UI.WinForms.OblaTec2 oblaTec23;

        public FrmSettings()
        {
            InitializeComponent();
            // Owner drawing is what makes the tab control raise DrawItem, so the custom painting
            // in tabControl1_DrawItem depends on this line; the fixed size mode with a 34-pixel
            // item height gives that handler a constant header height for its icon and text
            // layout.
            this.tabControl1.DrawMode = TabDrawMode.OwnerDrawFixed;
            this.tabControl1.Padding = new System.Drawing.Point(15, 8);
            this.tabControl1.Appearance = TabAppearance.FlatButtons;
            this.tabControl1.ItemSize = new Size(0, 34);
            this.tabControl1.SizeMode = TabSizeMode.Fixed;
        }

        /// <summary>
        /// Paints one tab header per call: a light grey fill, then the page's icon if it has one,
        /// then its text centred in the space right of the icon slot, all clipped to e.Bounds.
        /// </summary>
        private void tabControl1_DrawItem(object sender, DrawItemEventArgs e)
        {
            TabControl s = (TabControl)sender;
            TabPage tab = s.TabPages[e.Index];

            // Background
            using (var brush = new SolidBrush(Color.FromArgb(224, 224, 224)))
            {
                // The fill covers the whole header, so nothing of the default tab look shows
                // beneath the icon and text.
                e.Graphics.FillRectangle(brush, e.Bounds);
            }

            // Icon
            if (tab.ImageIndex >= 0)
            {
                // Any page with a non-negative ImageIndex requires the tab control's ImageList to
                // be set and to hold that index, or this lookup fails during painting.
                var image = s.ImageList.Images[tab.ImageIndex];
                // A 6-pixel inset places the 20x20 icon inside the 34-pixel-high header, leaving 8
                // pixels below it.
                var area = new Rectangle(e.Bounds.X + 6, e.Bounds.Y + 6, 20, 20);
                e.Graphics.DrawImage(image, area);
            }

            // Text
            using (var textBrush = new SolidBrush(Color.Black))
            {
                // The font and format are created and disposed on every paint of every tab, so no
                // drawing object outlives the call.
                using var font = new System.Drawing.Font("Segoe UI", 9F, FontStyle.Regular);
                using var format = new StringFormat
                {
                    Alignment = StringAlignment.Center,
                    LineAlignment = StringAlignment.Center
                };
                // The 28-pixel offset reserves the icon slot even on pages without an image; for a
                // header at X=100 with Width=120 the text is centred in X=128 to 220, a width of
                // 92.
                var textArea = new Rectangle(e.Bounds.X + 28, e.Bounds.Y, e.Bounds.Width - 28, e.Bounds.Height);
                e.Graphics.DrawString(tab.Text, font, textBrush, textArea, format);
            }
        }


        private void bunifuDropdown1_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void bunifuButton22_Click(object sender, EventArgs e)
        {
            // Hands the Windows ms-settings URI for the network proxy page to Process.Start, so
            // proxy changes happen in the system settings and not in this form.
            Process.Start("ms-settings:network-proxy");
        }
        private void meldaTo1_Click(object sender, EventArgs e)
        {
            // Clicking meldaTo1 closes the settings window; every change has already been written
            // by its own handler, so closing saves nothing further.
            this.Close();
        }

        private void bunifuTextBox1_TextChanged(object sender, EventArgs e)
        {
            // Any edit to bunifuTextBox1, even clearing it, checks brataLio2 and unchecks
            // brataLio1.
            brataLio2.Checked = true;
            brataLio1.Checked = false;
        }

        private void btnBrowser_Click_1(object sender, EventArgs e)
        {
            // Each side button maps to a fixed page index from 0 to 6, so the order of pages in
            // tabControl1 must match these numbers; reordering the pages would send the buttons to
            // the wrong page.
            tabControl1.SelectedIndex = 0;
        }

        private void btnAppearance_Click(object sender, EventArgs e)
        {
            tabControl1.SelectedIndex = 1;
        }

        private void btnPrivacy_Click(object sender, EventArgs e)
        {
            tabControl1.SelectedIndex = 2;
        }

        private void btnBehavior_Click(object sender, EventArgs e)
        {
            tabControl1.SelectedIndex = 3;
        }

        private void btnAutofill_Click(object sender, EventArgs e)
        {
            tabControl1.SelectedIndex = 4;
        }

        private void btnLanguages_Click(object sender, EventArgs e)
        {
            tabControl1.SelectedIndex = 5;
        }

        private void btnAccessibility_Click(object sender, EventArgs e)
        {
            tabControl1.SelectedIndex = 6;
        }

        private void oblaTec22_CheckedChanged(object sender, EventArgs e)
        {
            // bool.ToString() writes "True" or "False", and FrmSettings_Load compares against
            // exactly that text.
            Config.SetEntry("RuffleActive", oblaTec22.Checked.ToString());
        }

        private void FrmSettings_Load(object sender, EventArgs e)
        {
            // The comparison is exact and case-sensitive: a stored "True" turns the toggle on, and
            // any other text, such as "False" or "true", leaves it off. The second argument is the
            // value given when the key is read, here "True".
            oblaTec22.Checked = Config.GetEntry("RuffleActive", "True") == "True";
            // The dropdowns are restored by setting their Text to the stored string, with "Google"
            // and "Match System" as the values passed in.
            bunifuDropdown1.Text = Config.GetEntry("SearchEngine", "Google");
            bunifuDropdown2.Text = Config.GetEntry("Theme", "Match System");
            oblaTec23.Checked = Config.GetEntry("RoundBorders", "True") == "True";
        }

        private void bunifuDropdown1_SelectedValueChanged(object sender, EventArgs e)
        {
            // The dropdown's visible text is stored as-is, so the saved value is the item's
            // display string and not its position in the list.
            Config.SetEntry("SearchEngine", bunifuDropdown1.Text);
        }

        private void bunifuFormDock1_FormDragging(object sender, Bunifu.UI.WinForms.BunifuFormDock.FormDraggingEventArgs e)
        {

        }

        private void bunifuDropdown2_SelectedValueChanged(object sender, EventArgs e)
        {
            // Stored under "Theme" in the same text form that FrmSettings_Load assigns back to
            // bunifuDropdown2.Text.
            Config.SetEntry("Theme", bunifuDropdown2.Text);
        }

        private void oblaTec23_CheckedChanged(object sender, EventArgs e)
        {
            // Saved in the same "True" or "False" form that the load step compares against.
            Config.SetEntry("RoundBorders", oblaTec23.Checked.ToString());
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is only non-null when the designer created components that need disposal,
            // so the check prevents a null call during disposal.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
