using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Bunifu.UI.WinForms
{
    /// <summary>
    /// The control classes that the browser's settings screen (WelroLio.FrmSettings) declares,
    /// each the plain Windows Forms control it stands on.
    /// </summary>
    public class BunifuLabel : Label
    {
    }

    public class BunifuSeparator : Label
    {
    }

    public class BunifuDropdown : ComboBox
    {
    }

    public class BunifuTextBox : TextBox
    {
    }

    public class MeldaTo : Button
    {
    }

    public class BunifuFormDock : Component
    {
        public event EventHandler<FormDraggingEventArgs> FormDragging;

        public class FormDraggingEventArgs : EventArgs
        {
        }
    }
}

namespace Bunifu.UI.WinForms.BunifuButton
{
    public class BunifuButton : Button
    {
    }

    public class BunifuButton2 : Button
    {
    }
}
