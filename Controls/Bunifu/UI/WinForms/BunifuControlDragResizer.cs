using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Bunifu.UI.WinForms.Helpers;

namespace Bunifu.UI.WinForms
{
    #region "Control Drag and Resize Interface"
    /// <summary>
    /// Provides an easy-to-use interface for implementing drag and resize functions for controls in runtime.
    /// </summary>
    [ToolboxBitmap(typeof(FlowLayoutPanel))]
    [Category("Bunifu UI For Windows Forms")]
    [DefaultProperty("ControlAction")]
    [ToolboxItem(false)]
    [DebuggerStepThrough]
    [Description("Provides support for dragging and resizing of controls at runtime.")]
    #endregion
    public partial class BunifuControlDragResizer : Component
    {
        [Browsable(false)]
        public virtual bool MouseInLeftEdge { get; set; }

        [Browsable(false)]
        public virtual bool MouseInRightEdge { get; set; }

        [Browsable(false)]
        public virtual bool MouseInTopEdge { get; set; }

        [Browsable(false)]
        public virtual bool MouseInBottomEdge { get; set; }


        /// <summary>
        /// Determines the action to perform on the target control(s).
        /// </summary>
        public enum ControlActions
        {
            Drag,
            Resize,
            DragAndResize
        }

        [Category("Bunifu Properties")]
        [Description("Sets a value indicating whether dragging or resizing is enabled.")]
        public bool Enabled { get; set; } = true;

        [Category("Bunifu Properties")]
        [Description("Sets the action to be performed on the targeted controls.")]
        public virtual ControlActions ControlAction { get; set; } = ControlActions.Drag;

        private IContainer components = null;

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public BunifuControlDragResizer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// adds it to the specified container.
        /// </summary>
        /// <param name="container"></param>
        public BunifuControlDragResizer(IContainer container)
        {
            // The instance is added to the container before its own components are created, so the
            // container can dispose it with the form.
            container.Add(this);
            InitializeComponent();
        }


        /// <summary>
        /// Enables dragging or resizing of the specified control.
        /// Specify the action to perform using the ControlActions Enum.
        /// </summary>
        /// <param name="control"></param>
        public void DragResize(Control control)
        {
            // Any exception is swallowed, so a failure in mapping or in BeginAction leaves the
            // caller with no sign of it.
            try
            {
                // When Enabled is false, calls do nothing; controls already passed to BeginAction
                // are not touched here.
                if (Enabled)
                {
                    if (control != null)
                    {
                        // The mapping writes a single shared DragResizeManager.ControlAction, so
                        // the action chosen here applies to whatever DragResizeManager does with
                        // it, not to this control alone.
                        if (ControlAction == ControlActions.Resize)
                            DragResizeManager.ControlAction = DragResizeManager.ControlActions.Resize;

                        else if (ControlAction == ControlActions.Drag)
                            DragResizeManager.ControlAction = DragResizeManager.ControlActions.Move;

                        else if (ControlAction == ControlActions.DragAndResize)
                            DragResizeManager.ControlAction = DragResizeManager.ControlActions.MoveAndResize;

                        // This call is made once per control, so a list or container causes one
                        // BeginAction call for each control in it.
                        DragResizeManager.BeginAction(control);
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Enables dragging or resizing of a list of specified controls.
        /// </summary>
        /// <param name="controls"></param>
        public void DragResize(List<Control> controls)
        {
            try
            {
                if (Enabled)
                {
                    if (controls != null)
                    {
                        // A null entry in the list is skipped by the null check in the
                        // single-control overload.
                        foreach (Control control in controls)
                        {
                            DragResize(control);
                        }
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Enables dragging or resizing of all the controls in a specified parent container.
        /// </summary>
        /// <param name="container"></param>
        public void DragResizeAll(Control container)
        {
            try
            {
                if (Enabled)
                {
                    if (container != null)
                    {
                        // GetAllChildren is lazy: children are read from each control's Controls
                        // collection as the loop advances, and every nesting level is included,
                        // not just direct children.
                        foreach (Control control in GetAllChildren(container))
                        {
                            // GetAllChildren yields the root first, so this check keeps the
                            // container itself from being made draggable; only its nested
                            // descendants are passed on.
                            if (control != container) // Skip the parent container
                            {
                                DragResize(control);
                            }
                        }
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Dispose things when it's all done. Goodbye BunifuDragResizer!
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the internal container is disposed here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
