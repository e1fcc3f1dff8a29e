namespace WelroLio
{
    partial class FrmSettings
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabBrowser = new System.Windows.Forms.TabPage();
            this.tabPersonalization = new System.Windows.Forms.TabPage();
            this.tabPrivacy = new System.Windows.Forms.TabPage();
            this.tabBehavior = new System.Windows.Forms.TabPage();
            this.tabAutofill = new System.Windows.Forms.TabPage();
            this.tabLanguages = new System.Windows.Forms.TabPage();
            this.tabAccessibility = new System.Windows.Forms.TabPage();
            this.btnBrowser = new Bunifu.UI.WinForms.BunifuButton.BunifuButton();
            this.btnAppearance = new Bunifu.UI.WinForms.BunifuButton.BunifuButton();
            this.btnPrivacy = new Bunifu.UI.WinForms.BunifuButton.BunifuButton();
            this.btnBehavior = new Bunifu.UI.WinForms.BunifuButton.BunifuButton();
            this.btnAutofill = new Bunifu.UI.WinForms.BunifuButton.BunifuButton();
            this.btnLanguages = new Bunifu.UI.WinForms.BunifuButton.BunifuButton();
            this.btnAccessibility = new Bunifu.UI.WinForms.BunifuButton.BunifuButton();
            this.bunifuLabel1 = new Bunifu.UI.WinForms.BunifuLabel();
            this.bunifuDropdown1 = new Bunifu.UI.WinForms.BunifuDropdown();
            this.bunifuLabel2 = new Bunifu.UI.WinForms.BunifuLabel();
            this.bunifuDropdown2 = new Bunifu.UI.WinForms.BunifuDropdown();
            this.bunifuLabel3 = new Bunifu.UI.WinForms.BunifuLabel();
            this.oblaTec23 = new Bunifu.UI.WinForms.OblaTec2();
            this.bunifuLabel4 = new Bunifu.UI.WinForms.BunifuLabel();
            this.bunifuButton22 = new Bunifu.UI.WinForms.BunifuButton.BunifuButton2();
            this.bunifuLabel5 = new Bunifu.UI.WinForms.BunifuLabel();
            this.oblaTec22 = new Bunifu.UI.WinForms.OblaTec2();
            this.bunifuLabel6 = new Bunifu.UI.WinForms.BunifuLabel();
            this.brataLio1 = new Bunifu.UI.WinForms.BrataLio();
            this.bunifuLabel7 = new Bunifu.UI.WinForms.BunifuLabel();
            this.brataLio2 = new Bunifu.UI.WinForms.BrataLio();
            this.bunifuTextBox1 = new Bunifu.UI.WinForms.BunifuTextBox();
            this.meldaTo1 = new Bunifu.UI.WinForms.MeldaTo();
            this.bunifuFormDock1 = new Bunifu.UI.WinForms.BunifuFormDock();
            this.tabControl1.SuspendLayout();
            this.tabBrowser.SuspendLayout();
            this.tabPersonalization.SuspendLayout();
            this.tabPrivacy.SuspendLayout();
            this.tabBehavior.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabBrowser);
            this.tabControl1.Controls.Add(this.tabPersonalization);
            this.tabControl1.Controls.Add(this.tabPrivacy);
            this.tabControl1.Controls.Add(this.tabBehavior);
            this.tabControl1.Controls.Add(this.tabAutofill);
            this.tabControl1.Controls.Add(this.tabLanguages);
            this.tabControl1.Controls.Add(this.tabAccessibility);
            this.tabControl1.Location = new System.Drawing.Point(164, 44);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(584, 424);
            this.tabControl1.TabIndex = 7;
            this.tabControl1.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.tabControl1_DrawItem);
            // 
            // tabBrowser
            // 
            this.tabBrowser.Controls.Add(this.bunifuLabel1);
            this.tabBrowser.Controls.Add(this.bunifuDropdown1);
            this.tabBrowser.Name = "tabBrowser";
            this.tabBrowser.Text = "Browser";
            // 
            // tabPersonalization
            // 
            this.tabPersonalization.Controls.Add(this.bunifuLabel2);
            this.tabPersonalization.Controls.Add(this.bunifuDropdown2);
            this.tabPersonalization.Controls.Add(this.bunifuLabel3);
            this.tabPersonalization.Controls.Add(this.oblaTec23);
            this.tabPersonalization.Name = "tabPersonalization";
            this.tabPersonalization.Text = "Appearance";
            // 
            // tabPrivacy
            // 
            this.tabPrivacy.Controls.Add(this.bunifuLabel4);
            this.tabPrivacy.Controls.Add(this.bunifuButton22);
            this.tabPrivacy.Name = "tabPrivacy";
            this.tabPrivacy.Text = "Privacy";
            // 
            // tabBehavior
            // 
            this.tabBehavior.Controls.Add(this.bunifuLabel5);
            this.tabBehavior.Controls.Add(this.oblaTec22);
            this.tabBehavior.Controls.Add(this.brataLio1);
            this.tabBehavior.Controls.Add(this.bunifuLabel6);
            this.tabBehavior.Controls.Add(this.brataLio2);
            this.tabBehavior.Controls.Add(this.bunifuLabel7);
            this.tabBehavior.Controls.Add(this.bunifuTextBox1);
            this.tabBehavior.Name = "tabBehavior";
            this.tabBehavior.Text = "Behavior";
            // 
            // tabAutofill
            // 
            this.tabAutofill.Name = "tabAutofill";
            this.tabAutofill.Text = "Autofill";
            // 
            // tabLanguages
            // 
            this.tabLanguages.Name = "tabLanguages";
            this.tabLanguages.Text = "Languages";
            // 
            // tabAccessibility
            // 
            this.tabAccessibility.Name = "tabAccessibility";
            this.tabAccessibility.Text = "Accessibility";
            // 
            // btnBrowser
            // 
            this.btnBrowser.Location = new System.Drawing.Point(12, 44);
            this.btnBrowser.Name = "btnBrowser";
            this.btnBrowser.Size = new System.Drawing.Size(140, 34);
            this.btnBrowser.TabIndex = 0;
            this.btnBrowser.Text = "Browser";
            this.btnBrowser.Click += new System.EventHandler(this.btnBrowser_Click_1);
            // 
            // btnAppearance
            // 
            this.btnAppearance.Location = new System.Drawing.Point(12, 84);
            this.btnAppearance.Name = "btnAppearance";
            this.btnAppearance.Size = new System.Drawing.Size(140, 34);
            this.btnAppearance.TabIndex = 1;
            this.btnAppearance.Text = "Appearance";
            this.btnAppearance.Click += new System.EventHandler(this.btnAppearance_Click);
            // 
            // btnPrivacy
            // 
            this.btnPrivacy.Location = new System.Drawing.Point(12, 124);
            this.btnPrivacy.Name = "btnPrivacy";
            this.btnPrivacy.Size = new System.Drawing.Size(140, 34);
            this.btnPrivacy.TabIndex = 2;
            this.btnPrivacy.Text = "Privacy";
            this.btnPrivacy.Click += new System.EventHandler(this.btnPrivacy_Click);
            // 
            // btnBehavior
            // 
            this.btnBehavior.Location = new System.Drawing.Point(12, 164);
            this.btnBehavior.Name = "btnBehavior";
            this.btnBehavior.Size = new System.Drawing.Size(140, 34);
            this.btnBehavior.TabIndex = 3;
            this.btnBehavior.Text = "Behavior";
            this.btnBehavior.Click += new System.EventHandler(this.btnBehavior_Click);
            // 
            // btnAutofill
            // 
            this.btnAutofill.Location = new System.Drawing.Point(12, 204);
            this.btnAutofill.Name = "btnAutofill";
            this.btnAutofill.Size = new System.Drawing.Size(140, 34);
            this.btnAutofill.TabIndex = 4;
            this.btnAutofill.Text = "Autofill";
            this.btnAutofill.Click += new System.EventHandler(this.btnAutofill_Click);
            // 
            // btnLanguages
            // 
            this.btnLanguages.Location = new System.Drawing.Point(12, 244);
            this.btnLanguages.Name = "btnLanguages";
            this.btnLanguages.Size = new System.Drawing.Size(140, 34);
            this.btnLanguages.TabIndex = 5;
            this.btnLanguages.Text = "Languages";
            this.btnLanguages.Click += new System.EventHandler(this.btnLanguages_Click);
            // 
            // btnAccessibility
            // 
            this.btnAccessibility.Location = new System.Drawing.Point(12, 284);
            this.btnAccessibility.Name = "btnAccessibility";
            this.btnAccessibility.Size = new System.Drawing.Size(140, 34);
            this.btnAccessibility.TabIndex = 6;
            this.btnAccessibility.Text = "Accessibility";
            this.btnAccessibility.Click += new System.EventHandler(this.btnAccessibility_Click);
            // 
            // bunifuLabel1
            // 
            this.bunifuLabel1.AutoSize = true;
            this.bunifuLabel1.Location = new System.Drawing.Point(20, 24);
            this.bunifuLabel1.Name = "bunifuLabel1";
            this.bunifuLabel1.Text = "Search engine";
            // 
            // bunifuDropdown1
            // 
            this.bunifuDropdown1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.bunifuDropdown1.Items.AddRange(new object[] { "Google", "Bing", "DuckDuckGo" });
            this.bunifuDropdown1.Location = new System.Drawing.Point(200, 20);
            this.bunifuDropdown1.Name = "bunifuDropdown1";
            this.bunifuDropdown1.Size = new System.Drawing.Size(200, 24);
            this.bunifuDropdown1.SelectedIndexChanged += new System.EventHandler(this.bunifuDropdown1_SelectedIndexChanged);
            this.bunifuDropdown1.SelectedValueChanged += new System.EventHandler(this.bunifuDropdown1_SelectedValueChanged);
            // 
            // bunifuLabel2
            // 
            this.bunifuLabel2.AutoSize = true;
            this.bunifuLabel2.Location = new System.Drawing.Point(20, 24);
            this.bunifuLabel2.Name = "bunifuLabel2";
            this.bunifuLabel2.Text = "Theme";
            // 
            // bunifuDropdown2
            // 
            this.bunifuDropdown2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.bunifuDropdown2.Items.AddRange(new object[] { "Match System", "Light", "Dark" });
            this.bunifuDropdown2.Location = new System.Drawing.Point(200, 20);
            this.bunifuDropdown2.Name = "bunifuDropdown2";
            this.bunifuDropdown2.Size = new System.Drawing.Size(200, 24);
            this.bunifuDropdown2.SelectedValueChanged += new System.EventHandler(this.bunifuDropdown2_SelectedValueChanged);
            // 
            // bunifuLabel3
            // 
            this.bunifuLabel3.AutoSize = true;
            this.bunifuLabel3.Location = new System.Drawing.Point(20, 64);
            this.bunifuLabel3.Name = "bunifuLabel3";
            this.bunifuLabel3.Text = "Round borders";
            // 
            // oblaTec23
            // 
            this.oblaTec23.Location = new System.Drawing.Point(200, 62);
            this.oblaTec23.Name = "oblaTec23";
            this.oblaTec23.CheckedChanged += new System.EventHandler(this.oblaTec23_CheckedChanged);
            // 
            // bunifuLabel4
            // 
            this.bunifuLabel4.AutoSize = true;
            this.bunifuLabel4.Location = new System.Drawing.Point(20, 24);
            this.bunifuLabel4.Name = "bunifuLabel4";
            this.bunifuLabel4.Text = "Proxy";
            // 
            // bunifuButton22
            // 
            this.bunifuButton22.Location = new System.Drawing.Point(200, 18);
            this.bunifuButton22.Name = "bunifuButton22";
            this.bunifuButton22.Size = new System.Drawing.Size(200, 28);
            this.bunifuButton22.Text = "Open proxy settings";
            this.bunifuButton22.Click += new System.EventHandler(this.bunifuButton22_Click);
            // 
            // bunifuLabel5
            // 
            this.bunifuLabel5.AutoSize = true;
            this.bunifuLabel5.Location = new System.Drawing.Point(20, 24);
            this.bunifuLabel5.Name = "bunifuLabel5";
            this.bunifuLabel5.Text = "Ruffle (Flash content)";
            // 
            // oblaTec22
            // 
            this.oblaTec22.Location = new System.Drawing.Point(200, 22);
            this.oblaTec22.Name = "oblaTec22";
            this.oblaTec22.CheckedChanged += new System.EventHandler(this.oblaTec22_CheckedChanged);
            // 
            // brataLio1
            // 
            this.brataLio1.Location = new System.Drawing.Point(200, 60);
            this.brataLio1.Name = "brataLio1";
            this.brataLio1.TextChanged += new System.EventHandler(this.bunifuTextBox1_TextChanged);
            // 
            // bunifuLabel6
            // 
            this.bunifuLabel6.AutoSize = true;
            this.bunifuLabel6.Location = new System.Drawing.Point(232, 64);
            this.bunifuLabel6.Name = "bunifuLabel6";
            this.bunifuLabel6.Text = "Default";
            // 
            // brataLio2
            // 
            this.brataLio2.Location = new System.Drawing.Point(200, 100);
            this.brataLio2.Name = "brataLio2";
            this.brataLio2.TextChanged += new System.EventHandler(this.bunifuTextBox1_TextChanged);
            // 
            // bunifuLabel7
            // 
            this.bunifuLabel7.AutoSize = true;
            this.bunifuLabel7.Location = new System.Drawing.Point(232, 104);
            this.bunifuLabel7.Name = "bunifuLabel7";
            this.bunifuLabel7.Text = "Custom";
            // 
            // bunifuTextBox1
            // 
            this.bunifuTextBox1.Location = new System.Drawing.Point(300, 100);
            this.bunifuTextBox1.Name = "bunifuTextBox1";
            this.bunifuTextBox1.Size = new System.Drawing.Size(240, 24);
            this.bunifuTextBox1.TextChanged += new System.EventHandler(this.bunifuTextBox1_TextChanged);
            // 
            // meldaTo1
            // 
            this.meldaTo1.Location = new System.Drawing.Point(712, 8);
            this.meldaTo1.Name = "meldaTo1";
            this.meldaTo1.Size = new System.Drawing.Size(36, 28);
            this.meldaTo1.Text = "X";
            this.meldaTo1.Click += new System.EventHandler(this.meldaTo1_Click);
            // 
            // bunifuFormDock1
            // 
            this.bunifuFormDock1.FormDragging += new System.EventHandler<Bunifu.UI.WinForms.BunifuFormDock.FormDraggingEventArgs>(this.bunifuFormDock1_FormDragging);
            // 
            // FrmSettings
            // 
            this.ClientSize = new System.Drawing.Size(760, 480);
            this.Controls.Add(this.meldaTo1);
            this.Controls.Add(this.btnBrowser);
            this.Controls.Add(this.btnAppearance);
            this.Controls.Add(this.btnPrivacy);
            this.Controls.Add(this.btnBehavior);
            this.Controls.Add(this.btnAutofill);
            this.Controls.Add(this.btnLanguages);
            this.Controls.Add(this.btnAccessibility);
            this.Controls.Add(this.tabControl1);
            this.Name = "FrmSettings";
            this.Text = "Settings";
            this.Load += new System.EventHandler(this.FrmSettings_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabBrowser.ResumeLayout(false);
            this.tabBrowser.PerformLayout();
            this.tabPersonalization.ResumeLayout(false);
            this.tabPersonalization.PerformLayout();
            this.tabPrivacy.ResumeLayout(false);
            this.tabPrivacy.PerformLayout();
            this.tabBehavior.ResumeLayout(false);
            this.tabBehavior.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
