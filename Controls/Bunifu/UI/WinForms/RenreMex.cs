using Bunifu.Licensing;
using Bunifu.Licensing.LicenseProviders;
using Bunifu.Licensing.Options;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;
using Resources = RenreMex.Properties.Resources;

namespace Bunifu.UI.WinForms
{
    /// <summary>
    /// Add beautiful color blend transitons to your applications.
    /// </summary>
    [Description("Add beautiful color blend transitons to your applications.")]
    [ToolboxBitmap(typeof(ColorDialog))]
    [DefaultProperty(nameof(ColorArray))]
    [LicenseProvider(typeof(UIWinFormsLicenseProvider))]
    [Category("Bunifu UI For Windows Forms")]
    [DefaultEvent("ColorChanged")]
    [DebuggerStepThrough]
    [Designer(typeof(BunifuDesigner))]
    public class RenreMex : Component
    {

        #region Fields

        private bool _enableAutoTransitions;
        private bool _stopRequested;
        private int _progessValue;
        private Control _control;
        private Timer colorTimer;
        private int _loop = 0;
        private int _interval = 10;
        private int _currentColorIndex = 0;
        private Color _endcolor = Color.White;
        private Color _startcolor = Color.White;
        private Color[] colorArray = new Color[] { Color.Purple, Color.LightBlue, Color.Orange };

        #endregion Fields

        #region Constructor and destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="RenreMex"/> class.
        /// </summary>
        public RenreMex()
        {
            InitializeComponent();

            var licenseType = ProductTypes.Standard;
            LicenseValidator.Validate(licenseType, typeof(RenreMex), this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenreMex"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public RenreMex(IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }

        #endregion Constructor and destructor

        #region Properties

        /// <summary>
        /// Gets or sets the start color.
        /// </summary>
        /// <value>
        /// The start color.
        /// </value>
        [Category("Bunifu Properties")]
        [Description("Sets the starting transition color.")]
        public Color StartColor
        {
            get => _startcolor;

            set
            {
                _startcolor = value;
                Refresh();
            }
        }

        /// <summary>
        /// Gets or sets the end color.
        /// </summary>
        /// <value>
        /// The end color.
        /// </value>
        [Category("Bunifu Properties")]
        [Description("Sets the ending transition color.")]
        public Color EndColor
        {
            get => _endcolor;

            set
            {
                _endcolor = value;
                Refresh();
            }
        }

        [Category("Bunifu Properties")]
        [Description("Sets the list of colors to be transitioned.")]
        public Color[] ColorArray
        {
            get => colorArray;

            set
            {
                // A copy: reversing it after each pass leaves the caller's array as it was.
                colorArray = (Color[])value?.Clone();
                Refresh();
            }
        }

        /// <summary>
        /// Gets or sets the interval.
        /// </summary>
        /// <value>
        /// The interval.
        /// </value>
        [Category("Bunifu Properties")]
        [Description("Sets the color transition interval or speed.")]
        public int Interval
        {
            get => _interval;

            set
            {
                _interval = value;
                colorTimer.Interval = value;
                Refresh();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [automatic transition].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [automatic transition]; otherwise, <c>false</c>.
        /// </value>
        [Category("Bunifu Properties")]
        [Description("Sets a value indicating whether automatic color transitions will be enabled.")]
        public bool AutoTransition
        {
            get
            {
                if (TransitionControl is null)
                {
                    colorTimer.Enabled = false;
                }

                return _enableAutoTransitions;
            }

            set
            {
                _enableAutoTransitions = value;
                _stopRequested = !value;
                colorTimer.Enabled = value;
                Refresh();
            }
        }

        /// <summary>
        /// Gets or sets the control.
        /// </summary>
        /// <value>
        /// The control.
        /// </value>
        [Category("Bunifu Properties")]
        [Description("Sets the control to apply transition.")]
        public Control TransitionControl
        {
            get => _control;

            set
            {
                _control = value;
                if (value is null)
                {
                    AutoTransition = false;
                }

                Refresh();
            }
        }

        /// <summary>
        /// Gets the Value value.
        /// </summary>
        /// <value>
        /// The Value value.
        /// </value>
        [Browsable(false)]
        public Color Value { get; private set; } = Color.White;


        /// <summary>
        /// Gets or sets the progess value.
        /// </summary>
        /// <value>
        /// The progess value.
        /// </value>
        [Browsable(false)]
        public int ProgessValue
        {
            get => _progessValue;

            set
            {
                _progessValue = value;
                Refresh();
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Refreshes this instance.
        /// </summary>
        public void Refresh()
        {
            var newColor = GetColorScale(ProgessValue, StartColor, EndColor);

            if (newColor == Value)
            {
                return;
            }

            Value = newColor;
        }

        /// <summary>
        /// Starts this instance.
        /// </summary>
        public void Start()
        {
            _stopRequested = false;
            colorTimer.Start();
        }

        /// <summary>
        /// Stops this instance.
        /// </summary>
        public void Stop()
        {
            _stopRequested = true;
            colorTimer.Stop();
        }

        /// <summary>
        /// Continues this instance.
        /// </summary>
        public void Continue()
        {
            _stopRequested = false;
            colorTimer.Start();
        }

        /// <summary>
        /// Gets the color scale.
        /// </summary>
        /// <param name="percentage">The percentage.</param>
        /// <param name="startColor">Color of the start.</param>
        /// <param name="endColor">Color of the end.</param>
        /// <returns></returns>
        public static Color GetColorScale(int percentage, Color startColor, Color endColor)
        {
            try
            {
                double r = startColor.R + ((endColor.R - startColor.R) * percentage * 0.01);
                int red = int.Parse(Math.Round(r, 0).ToString());
                double g = startColor.G + ((endColor.G - startColor.G) * percentage * 0.01);
                int green = int.Parse(Math.Round(g, 0).ToString());
                double b = startColor.B + ((endColor.B - startColor.B) * percentage * 0.01);
                int blue = int.Parse(Math.Round(b, 0).ToString());

                return Color.FromArgb(255, red, green, blue);
            }
            catch (Exception)
            {

                return startColor;
            }
        }

        /// <summary>
        /// Occurs when colors are changed.
        /// </summary>
        [Category("Bunifu Events")]
        [Description("Occurs when the colors are being transitioned.")]
        public virtual event EventHandler<ColorChangedEventArgs> ColorChanged;

        public class ColorChangedEventArgs : EventArgs
        {
            public Color CurrentColor { get; }
            public int TransitioningPercentage { get; }

            public ColorChangedEventArgs(Color color, int progress)
            {
                CurrentColor = color;
                TransitioningPercentage = progress;
            }
        }


        /// <summary>
        /// Occurs when [on value change].
        /// </summary>
        [Browsable(false)]
        public virtual event EventHandler OnValueChange;

        #endregion Methods

        #region Colors and Effects Processing

        /// <summary>
        /// Called when [timer tick].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnTimerTick(object sender, EventArgs e)
        {
            try
            {
                colorTimer.Enabled = false;

                if (_currentColorIndex < colorArray.Length - 1)
                {
                    TransitionControl.BackColor = GetColorScale(_loop, ColorArray[_currentColorIndex], ColorArray[_currentColorIndex + 1]);

                    if (_loop < 100)
                    {
                        _loop++;
                    }
                    else
                    {
                        _loop = 0;
                        _currentColorIndex++;
                    }

                    OnValueChange?.Invoke(this, new EventArgs());
                    ColorChanged?.Invoke(this, new ColorChangedEventArgs(TransitionControl.BackColor, _loop));
                }
                else
                {
                    _currentColorIndex = 0;
                    Array.Reverse(colorArray);
                }

                // A handler above may have called Stop or turned AutoTransition off.
                colorTimer.Enabled = !_stopRequested;
            }
            catch (Exception)
            { }
        }

        #endregion Colors and Effects Processing

        #region Designer Generated Code

        // Component overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components is object))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Required by the Component Designer
        private System.ComponentModel.IContainer components;

        // NOTE: The following procedure is required by the Component Designer
        // It can be modified using the Component Designer.
        // Do not modify it using the code editor.
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            colorTimer = new Timer(components);
            colorTimer.Tick += OnTimerTick;
        }

        #endregion Designer Generated Code

        #region Smart Tag

        /// <summary>
        /// Class BunifuDesigner.
        /// Implements the <see cref="ComponentDesigner" />
        /// </summary>
        /// <seealso cref="ComponentDesigner" />
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public class BunifuDesigner : ComponentDesigner
        {
            /// <summary>
            /// The action lists
            /// </summary>
            private DesignerActionListCollection actionLists;

            /// <summary>
            /// Initializes a new instance of the <see cref="BunifuDesigner"/> class.
            /// </summary>
            public BunifuDesigner() { }

            /// <summary>
            /// Gets the designer action list collection.
            /// </summary>
            /// <value>The action lists.</value>
            public override DesignerActionListCollection ActionLists
            {
                get
                {
                    if (actionLists == null)
                    {
                        actionLists = new DesignerActionListCollection()
                {
                    new BunifuComponentActionList(Component)
                };
                    }

                    return actionLists;
                }
            }
        }

        /// <summary>
        /// Class BunifuComponentActionList.
        /// Implements the <see cref="DesignerActionList" />
        /// </summary>
        /// <seealso cref="DesignerActionList" />
        public class BunifuComponentActionList : DesignerActionList
        {
            /// <summary>
            /// The bunifu component
            /// </summary>
            private RenreMex BunifuComponent;
            /// <summary>
            /// The designer action UI service
            /// </summary>
            private DesignerActionUIService designerActionUISvc = null;
            /// <summary>
            /// Initializes a new instance of the <see cref="BunifuComponentActionList" /> class.
            /// </summary>
            /// <param name="component">The component.</param>
            public BunifuComponentActionList(IComponent component) : base(component)
            {
                BunifuComponent = component as RenreMex;
                this.designerActionUISvc = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
                base.AutoShow = true;
            }

            /// <summary>
            /// Gets the property descriptor.
            /// </summary>
            /// <param name="component">The component.</param>
            /// <param name="propertyName">Name of the property.</param>
            /// <returns>PropertyDescriptor.</returns>
            internal static PropertyDescriptor GetPropertyDescriptor(IComponent component, string propertyName)
            {
                return TypeDescriptor.GetProperties(component)[propertyName];
            }

            /// <summary>
            /// Gets the designer host.
            /// </summary>
            /// <param name="component">The component.</param>
            /// <returns>IDesignerHost.</returns>
            internal static IDesignerHost GetDesignerHost(IComponent component)
            {
                return (IDesignerHost)component.Site.GetService(typeof(IDesignerHost));
            }

            /// <summary>
            /// Gets the change service.
            /// </summary>
            /// <param name="component">The component.</param>
            /// <returns>IComponentChangeService.</returns>
            internal static IComponentChangeService GetChangeService(IComponent component)
            {
                return (IComponentChangeService)component.Site.GetService(typeof(IComponentChangeService));
            }

            /// <summary>
            /// Sets the value.
            /// </summary>
            /// <param name="component">The component.</param>
            /// <param name="propertyName">Name of the property.</param>
            /// <param name="value">The value.</param>
            internal static void SetValue(IComponent component, string propertyName, object value)
            {
                PropertyDescriptor property =
                GetPropertyDescriptor(component, propertyName);

                var changeService = GetChangeService(component);
                var host = GetDesignerHost(component);

                var transaction = host.CreateTransaction();
                try
                {
                    changeService.OnComponentChanging(component, property);
                    property.SetValue(component, value);
                    changeService.OnComponentChanged(component, property, null, null);
                    transaction.Commit();
                    transaction = null;
                }
                finally
                {
                    if (transaction != null)
                        transaction.Cancel();
                }
            }

            /// <summary>
            /// Returns the collection of <see cref="T:System.ComponentModel.Design.DesignerActionItem" /> objects contained in the list.
            /// </summary>
            /// <returns>A <see cref="T:System.ComponentModel.Design.DesignerActionItemCollection" /> that contains the <see cref="T:System.ComponentModel.Design.DesignerActionItem" /> objects.</returns>
            public override DesignerActionItemCollection GetSortedActionItems()
            {
                var items = new DesignerActionItemCollection()
                {
                    new DesignerActionHeaderItem(Resources.TransitionControlHeaderText),
                    new DesignerActionHeaderItem(Resources.GeneralOptionsHeaderText),
                    new DesignerActionPropertyItem(nameof(AutoTransition), Resources.AutoTransitionOption, Resources.ControlHint,
                        GetPropertyDescriptor(Component, nameof(AutoTransition)).Description),
                    new DesignerActionPropertyItem(nameof(Interval), Resources.TransitionIntevalOption, Resources.ControlHint,
                        GetPropertyDescriptor(Component, nameof(Interval)).Description),
                    new DesignerActionPropertyItem(nameof(ColorArray), Resources.BlendColorsOption, Resources.ControlHint,
                        GetPropertyDescriptor(Component, nameof(ColorArray)).Description),
                    new DesignerActionPropertyItem(nameof(TransitionControl), Resources.ControlOption, Resources.ControlHint,
                        GetPropertyDescriptor(Component, nameof(TransitionControl)).Description),
                };
                return items;
            }

            /// <summary>
            /// Gets or sets a value indicating whether [automatic transition].
            /// </summary>
            /// <value><c>true</c> if [automatic transition]; otherwise, <c>false</c>.</value>
            public bool AutoTransition
            {
                get => BunifuComponent.AutoTransition;
                set => SetValue(BunifuComponent, nameof(AutoTransition), value);
            }

            /// <summary>
            /// Gets or sets the interval.
            /// </summary>
            /// <value>The interval.</value>
            public int Interval
            {
                get => BunifuComponent.Interval;
                set => SetValue(BunifuComponent, nameof(Interval), value);
            }
            /// <summary>
            /// Gets or sets the color array.
            /// </summary>
            /// <value>The color array.</value>
            public Color[] ColorArray
            {
                get => BunifuComponent.ColorArray;
                set => SetValue(BunifuComponent, nameof(ColorArray), value);
            }

            /// <summary>
            /// Gets or sets the transition control.
            /// </summary>
            /// <value>The transition control.</value>
            public Control TransitionControl
            {
                get => BunifuComponent.TransitionControl;
                set => SetValue(BunifuComponent, nameof(TransitionControl), value);
            }
        }

        #endregion Smart Tag

    }
}
