/*
 * Drop-down panel for editing a rotation angle. The track bar runs from 0 to 360, and each scroll
 * writes its value into the text box. The close button asks editorService to close the drop-down,
 * so editorService must be assigned first.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Utilities.MeldaTo
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RotationEditor : Form
    {
        internal IWindowsFormsEditorService editorService;
        Button close_button;
        Label comment;
        public TextBox rotation_editor;
        public TrackBar rotator;
        private System.Windows.Forms.ToolTip toolTip1;
        public RotationEditor()
        {
            InitializeComponent();
            // Not top-level, so the form can be hosted as a drop-down control rather than shown as
            // its own window.
            TopLevel = false;
            rotation_editor.BackColor = this.BackColor;
        }
        object _barValue;
        public object BarValue
        {
            get => _barValue;
            internal set => _barValue = value;
        }
        void OnScroll(object sender, EventArgs e)
        {
            rotation_editor.Text = rotator.Value.ToString();
        }
        void OnClickClose(object sender, EventArgs e) => editorService.CloseDropDown();
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }
        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            close_button = new Button();
            comment = new Label();
            rotator = new TrackBar();
            this.rotation_editor = new TextBox();
            this.toolTip1 = new ToolTip(this.components);
            ((ISupportInitialize)rotator).BeginInit();
            SuspendLayout();
            // 
            // close_button
            // 
            close_button.BackColor = System.Drawing.Color.DodgerBlue;
            close_button.Cursor = System.Windows.Forms.Cursors.Arrow;
            close_button.Dock = System.Windows.Forms.DockStyle.Right;
            close_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            close_button.FlatAppearance.BorderColor = System.Drawing.Color.DodgerBlue;
            close_button.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            close_button.ForeColor = System.Drawing.Color.White;
            close_button.Location = new System.Drawing.Point(305, 0);
            close_button.Name = "close_button";
            close_button.Size = new System.Drawing.Size(44, 90);
            close_button.TabIndex = 8;
            close_button.Text = "X";
            close_button.UseVisualStyleBackColor = false;
            close_button.Click += new EventHandler(OnClickClose);
            // 
            // comment
            // 
            comment.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            comment.ForeColor = System.Drawing.Color.Gray;
            comment.Location = new Point(10, 38);
            comment.Name = "comment";
            comment.Size = new Size(281, 15);
            comment.TabIndex = 7;
            comment.Text = "";
            comment.TextAlign = ContentAlignment.MiddleCenter;
            comment.Font = new Font("Microsoft Sans Serif", 9F,FontStyle.Bold);
            // 
            // rotator
            // 
            rotator.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            rotator.Cursor = Cursors.Hand;
            rotator.Location = new Point(10, 9);
            rotator.Maximum = 360;
            rotator.Name = "rotator";
            rotator.Size = new Size(281, 45);
            rotator.TabIndex = 5;
            rotator.TickStyle = TickStyle.None;
            rotator.Scroll += new EventHandler(OnScroll);
            // 
            // rotation_editor
            // 
            this.rotation_editor.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.rotation_editor.BackColor = System.Drawing.SystemColors.Control;
            this.rotation_editor.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rotation_editor.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.rotation_editor.ForeColor = System.Drawing.Color.Black;
            this.rotation_editor.Location = new Point(10, 60);
            this.rotation_editor.Name = "rotation_editor";
            this.rotation_editor.Size = new Size(281, 22);
            this.rotation_editor.TabIndex = 6;
            this.rotation_editor.Text = "";
            this.rotation_editor.TextAlign = HorizontalAlignment.Center;
            toolTip1.SetToolTip(this.rotation_editor, "");
            // 
            // RotationEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new Size(349, 90);
            this.ControlBox = false;
            this.Controls.Add(this.close_button);
            this.Controls.Add(this.comment);
            this.Controls.Add(this.rotation_editor);
            this.Controls.Add(this.rotator);
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "";
            ((ISupportInitialize)rotator).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        private IContainer components = null;
    }
}
