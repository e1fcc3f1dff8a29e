// Stand-in for the EasyTabs library, which no registry serves: a small working tab host, a window
// with a strip of tabs (each its content form's icon and text) above the selected tab's content
// form, with only the members the browser calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace EasyTabs
{
    public class TitleBarTab
    {
        public Form Content { get; set; }
    }

    public class TitleBarTabs : Form
    {
        private const int StripHeight = 28, TabWidth = 200;

        public List<TitleBarTab> Tabs { get; } = new List<TitleBarTab>();

        public TitleBarTabs()
        {
            DoubleBuffered = true;
            Padding = new Padding(0, StripHeight, 0, 0);
            Size = new Size(1000, 700);
        }

        protected override void OnLoad(EventArgs e)
        {
            ShowSelectedTab();
            base.OnLoad(e);
        }

        /// <summary>
        /// Every content form lives inside this window; the first tab is the selected one, shown
        /// below the strip.
        /// </summary>
        private void ShowSelectedTab()
        {
            for (int i = 0; i < Tabs.Count; i++)
            {
                Form content = Tabs[i].Content;
                if (content.Parent != this)
                {
                    content.TopLevel = false;
                    content.FormBorderStyle = FormBorderStyle.None;
                    content.Dock = DockStyle.Fill;
                    Controls.Add(content);
                }
                content.Visible = i == 0;
            }
            RedrawTabs();
        }

        /// <summary>
        /// There is no taskbar preview here: the strip draws each tab's icon from its content form.
        /// </summary>
        public void UpdateThumbnailPreviewIcon(TitleBarTab tab, Bitmap bitmap)
        {
        }

        public void RedrawTabs()
        {
            Invalidate(new Rectangle(0, 0, ClientSize.Width, StripHeight));
            Update();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            for (int i = 0; i < Tabs.Count; i++)
            {
                Form content = Tabs[i].Content;
                var tab = new Rectangle(i * TabWidth, 0, TabWidth, StripHeight);
                e.Graphics.FillRectangle(i == 0 ? SystemBrushes.Window : SystemBrushes.ControlDark, tab);
                if (content.Icon != null)
                    e.Graphics.DrawIcon(content.Icon, new Rectangle(tab.X + 6, 6, 16, 16));
                TextRenderer.DrawText(e.Graphics, content.Text, Font, new Rectangle(tab.X + 28, 0, TabWidth - 32, StripHeight), ForeColor,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
        }
    }
}
