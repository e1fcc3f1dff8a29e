/*
 * Adds the shape properties and the Windows Forms designer support. Setting AutoSizeHeight, Type
 * or IsCircle reruns the shape logic or repaints. The designer limits the resize grips and
 * supplies a smart-tag action list. Its property setters write through the component change
 * service inside a designer transaction, which is canceled if the write fails.
 * TypeDescriptionContext lets the Image property's own editor run from the smart tag by acting as
 * its context and editor service.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Security.Permissions;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace Bunifu.UI.WinForms
{
    public partial class MideTix
    {
        #region "Custom properties"

        [Category("Bunifu Properties")]
        [Description("Sets a value indicating whether the PictureBox will be autosized on resize.")]
        public virtual bool AutoSizeHeight
        {
            get { return _autoSizeHeight; }
            // ResizeControl runs on every set, even to false or to the same value, because it
            // depends only on Type.
            set
            {
                _autoSizeHeight = value;
                ResizeControl();
            }
        }

        [Category("Bunifu Properties")]
        [Description("Sets the control's border radius.")]
        public virtual int BorderRadius
        {
            get { return _borderRadius; }
            // Only repaints and does not run ResizeControl. For Circle or Square, the value
            // therefore stays until the next Type change recomputes it.
            set
            {
                _borderRadius = value;
                Refresh();
            }
        }

        [Category("Bunifu Properties")]
        [Description("Sets the control's shape.")]
        public virtual Types Type
        {
            get { return _type; }
            set
            {
                // ResizeControl sets the radius and height for the new type before Refresh paints
                // with them.
                _type = value;
                ResizeControl();
                Refresh();
            }
        }

        [Browsable(false)]
        public virtual bool IsCircle
        {
            get { return _isCircle; }
            // Only true sets the radius, to half the height, so a height of 80 gives 40. False
            // leaves the radius as it was.
            set
            {
                _isCircle = value;
                if (value)
                {
                    _borderRadius = Height / 2;
                }
                Refresh();
            }
        }

        #endregion

        [Browsable(false)]
        public virtual bool AllowFocused { get; set; }

        #region "Designer"

        /// <summary>
        /// Design-time behavior: the resize grips follow AutoSizeHeight, and the smart tag gets one
        /// action list. Callers must have full trust.
        /// </summary>
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public class BunifuDesigner : ControlDesigner
        {
            private DesignerActionListCollection _actionLists;

            public BunifuDesigner()
            {
                // Makes the designer's resize grips follow SelectionRules.
                AutoResizeHandles = true;
            }

            public override SelectionRules SelectionRules
            {
                get
                {
                    // With AutoSizeHeight on, only the left and right grips are offered, so the
                    // height cannot be dragged. Otherwise all four edges are sizable.
                    var control = (MideTix)this.Control;
                    bool autosize = control.AutoSizeHeight;
                    return autosize
                        ? SelectionRules.Moveable | SelectionRules.Visible | SelectionRules.LeftSizeable | SelectionRules.RightSizeable
                        : SelectionRules.Moveable | SelectionRules.Visible | SelectionRules.TopSizeable | SelectionRules.BottomSizeable | SelectionRules.LeftSizeable | SelectionRules.RightSizeable;
                }
            }

            public override DesignerActionListCollection ActionLists
            {
                get
                {
                    // Built once and reused each time the smart tag asks for it.
                    if (_actionLists == null)
                    {
                        _actionLists = new DesignerActionListCollection { new BunifuControlActionList(this.Component) };
                    }

                    return _actionLists;
                }
            }
        }

        #endregion

        #region " BUNIFU CONTROL ACTION LIST "

        /// <summary>
        /// Each property here wraps the control's own property, writes through SetValue so the
        /// designer records the change, and then refreshes the panel.
        /// </summary>
        public class BunifuControlActionList : DesignerActionList
        {
            private MideTix BunifuControl;
            DesignerActionUIService designerActionUISvc = null;

            public BunifuControlActionList(IComponent component) : base(component)
            {
                // as gives null for any other component type. The service is null when the site
                // does not provide it.
                BunifuControl = component as MideTix;
                designerActionUISvc = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;

                // Keeps the panel from opening by itself.
                AutoShow = false;
            }

            PropertyDescriptor GetPropertyByName(string propertyName)
            {
                var prop = TypeDescriptor.GetProperties(BunifuControl)[propertyName];
                // Unlike GetPropertyDescriptor, an unknown name throws here instead of returning
                // null.
                return prop == null ? throw new ArgumentException("Unknown property name", propertyName) : prop;
            }

            internal static PropertyDescriptor GetPropertyDescriptor(IComponent component, string propertyName)
            {
                return TypeDescriptor.GetProperties(component)[propertyName];
            }

            internal static IDesignerHost GetDesignerHost(IComponent component)
            {
                // Both service lookups need a component sited in a designer.
                return (IDesignerHost)component.Site.GetService(typeof(IDesignerHost));
            }

            internal static IComponentChangeService GetChangeService(IComponent component)
            {
                return (IComponentChangeService)component.Site.GetService(typeof(IComponentChangeService));
            }

            /// <summary>
            /// Wraps one property write in a designer transaction and brackets it with changing and
            /// changed notifications, so the host treats it as a designer edit.
            /// </summary>
            internal static void SetValue(IComponent component, string propertyName, object value)
            {
                var propertyDescriptor = GetPropertyDescriptor(component, propertyName);
                var changeService = GetChangeService(component);
                var host = GetDesignerHost(component);
                var trans = host.CreateTransaction();
                try
                {
                    changeService.OnComponentChanging(component, propertyDescriptor);
                    propertyDescriptor.SetValue(component, value);
                    changeService.OnComponentChanged(component, propertyDescriptor, null, null);
                    trans.Commit();
                    // Clearing trans marks success, so the finally block cancels only when a step
                    // before Commit threw.
                    trans = null;
                }
                finally
                {
                    trans?.Cancel();
                }
            }

            public override DesignerActionItemCollection GetSortedActionItems()
            {
                // The panel lists these items in this order. Each description comes from the
                // Description attribute of the matching control property.
                var items = new DesignerActionItemCollection
                {
                    new DesignerActionMethodItem(this, "", "", "", ""),
                    new DesignerActionHeaderItem(""),
                    new DesignerActionPropertyItem("Type", "Type", "", GetPropertyDescriptor(BunifuControl, "Type").Description),
                    new DesignerActionPropertyItem("SizeMode", "SizeMode", "", GetPropertyDescriptor(BunifuControl, "SizeMode").Description),
                    new DesignerActionPropertyItem("AutoSizeHeight", "AutoSizeHeight", "", GetPropertyDescriptor(BunifuControl, "AutoSizeHeight").Description),
                    new DesignerActionPropertyItem("BorderRadius", "BorderRadius", "", GetPropertyDescriptor(BunifuControl, "BorderRadius").Description),
                    new DesignerActionPropertyItem("Dock", "Dock", "", GetPropertyDescriptor(BunifuControl, "Dock").Description),
                };

                return items;
            }

            #region " Bunifu properties "

            public bool AutoSizeHeight
            {
                get { return BunifuControl.AutoSizeHeight; }
                set
                {
                    // Writes through SetValue rather than directly so the designer sees the
                    // change. The refresh then shows values changed as side effects.
                    SetValue(BunifuControl, "AutoSizeHeight", value);
                    designerActionUISvc.Refresh(BunifuControl);
                }
            }

            public int BorderRadius
            {
                get { return BunifuControl.BorderRadius; }
                set
                {
                    SetValue(BunifuControl, "BorderRadius", value);
                    designerActionUISvc.Refresh(BunifuControl);
                }
            }

            public Types Type
            {
                get { return BunifuControl.Type; }
                set
                {
                    // A Type change can alter BorderRadius and the height, and the refresh brings
                    // those into the panel.
                    SetValue(BunifuControl, "Type", value);
                    designerActionUISvc.Refresh(BunifuControl);
                }
            }

            public Image Image
            {
                get { return BunifuControl.Image; }
                set
                {
                    SetValue(BunifuControl, "Image", value);
                    designerActionUISvc.Refresh(BunifuControl);
                }
            }

            public DockStyle Dock
            {
                get { return BunifuControl.Dock; }
                set
                {
                    SetValue(BunifuControl, "Dock", value);
                    designerActionUISvc.Refresh(BunifuControl);
                }
            }

            public PictureBoxSizeMode SizeMode
            {
                get { return BunifuControl.SizeMode; }
                set
                {
                    SetValue(BunifuControl, "SizeMode", value);
                    designerActionUISvc.Refresh(BunifuControl);
                }
            }

            /// <summary>
            /// Opens the editor registered for the Image property, passing one
            /// TypeDescriptionContext as both context and service provider. Whatever value the
            /// editor returns is written straight to the control.
            /// </summary>
            public void ChooseImage()
            {
                var imageProp = GetPropertyByName("Image");
                var model = new TypeDescriptionContext(BunifuControl, imageProp);
                var designer = (UITypeEditor)imageProp.GetEditor((typeof(UITypeEditor)));

                imageProp.SetValue(BunifuControl,
                    designer.EditValue(model, model, BunifuControl.Image));
            }

            #endregion
        }

        /// <summary>
        /// Reports the control and the property being edited, answers requests for itself as
        /// context or editor service, and passes every other service request to the control's site.
        /// </summary>
        public class TypeDescriptionContext : ITypeDescriptorContext, IServiceProvider, IWindowsFormsEditorService
        {
            public TypeDescriptionContext(Control component, PropertyDescriptor property)
            {
                this.component = component;
                editingProperty = property;
            }

            public IContainer Container
            {
                get
                {
                    return component.Container;
                }
            }

            public object Instance
            {
                get
                {
                    return component;
                }
            }

            /// <summary>
            /// Raises only the changed notification, with no old or new value.
            /// </summary>
            public void OnComponentChanged()
            {
                var serv = (IComponentChangeService)GetService(typeof(IComponentChangeService));
                serv.OnComponentChanged(component, editingProperty, null, null);
            }

            /// <summary>
            /// Always allows the change and raises no changing notification.
            /// </summary>
            public bool OnComponentChanging()
            {
                return true;
            }

            public PropertyDescriptor PropertyDescriptor
            {
                get
                {
                    return editingProperty;
                }
            }

            public object GetService(Type serviceType)
            {
                // Returning this for these two types routes the editor's ShowDialog call here.
                if (!typeof(ITypeDescriptorContext).Equals(serviceType) &&
                    !typeof(IWindowsFormsEditorService).Equals(serviceType))
                    return component.Site.GetService(serviceType);
                else
                    return this;
            }

            /// <summary>
            /// Drop-down editors get no host: both drop-down calls do nothing.
            /// </summary>
            public void CloseDropDown()
            {
                // Ignore this.
            }

            public void DropDownControl(Control control)
            {
                // Ignore this.
            }

            DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
            {
                // Shows the editor's dialog through the designer's IUIService, found on the
                // control's site.
                var serv = (IUIService)GetService(typeof(IUIService));
                return serv.ShowDialog(dialog);
            }

            /// <summary>
            /// Both are set once, in the constructor.
            /// </summary>
            private Control component;
            private PropertyDescriptor editingProperty;
        }
        #endregion
    }
}
