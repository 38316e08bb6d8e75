#region Using directives
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Security.Permissions;
using System.Reflection;
using System.Data;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Soap;
using System.Runtime.Serialization.Formatters.Binary;

using Infragistics.Shared;

using Infragistics.Win;
using Infragistics.Win.UltraWinTabs;
using Infragistics.Win.UltraWinDock.Events;
using Infragistics.Win.UltraWinDock.Serialization;
using System.ComponentModel.Design.Serialization;
using Infragistics.Win.UltraWinDock.Design;

#endregion // Using directives
namespace Infragistics.Win.UltraWinDock
{
	/// <summary>
	/// A component that encapsulates the docking functionality provided by the Ultra Dock Suite.
	/// </summary>
	public partial class UltraDockManager : UltraComponentControlManagerBase, IUltraLicensedComponent, ISupportInitialize, ISerializable, IDeserializationCallback, IImageListProvider
    {
        #region Properties

        #region Public Properties
			

		#region HostControl

		/// <summary>
		/// Returns or sets the <see cref="ContainerControl"/> that hosts the docked panes.
		/// </summary>
        [DefaultValue(null) ]
        [Browsable(false)]
        public ContainerControl HostControl
        {
            get
            {
                return this.hostControl;
            }
            set
            {
                if (value == this.hostControl)
                    return;

                this.UninitializeComponent();

                if (null != this.hostControl)
                    DockingAreaManager.UnregisterDockingAreaParent(this.hostControl);

                this.hostControl = value;

                if (null != this.hostControl) 
                {
                    DockingAreaManager.RegisterDockingAreaParent(this.hostControl);

                    if (this.IsInitialized)
                        this.InitializeComponent();
                }
            }
        }

		#endregion //HostControl	

		#region CaptionButtonStyle

		/// <summary>
		/// Returns or sets the style of the buttons displayed in the pane captions.
		/// </summary>
		[LocalizedDescription("LD_UltraDockManager_P_CaptionButtonStyle")]
		[LocalizedCategory("LC_Appearance")]
		[DefaultValue(UIElementButtonStyle.Default)]
		public UIElementButtonStyle CaptionButtonStyle
		{
			get
			{
				return this.captionButtonStyle;
			} 
			set
			{
				if ( value == this.captionButtonStyle )
					return;

				if ( !Enum.IsDefined( typeof(UIElementButtonStyle), value ) )
					throw new System.ComponentModel.InvalidEnumArgumentException( "value", (int)value, typeof(UIElementButtonStyle) );

                this.captionButtonStyle = value;

                this.DirtyChildElements();

				this.NotifyPropChange( PropertyIds.CaptionButtonStyle );
			}
		}

		/// <summary>
		/// Returns the resolved style of the buttons displayed in the pane captions. (Read-only)
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UIElementButtonStyle CaptionButtonStyleResolved
		{
			get
			{
                UIElementButtonStyle style = this.captionButtonStyle;

                if (UIElementButtonStyle.Default == style)
                {
                    CaptionStyle captionStyle = this.CaptionStyleResolved;
					if ( captionStyle == CaptionStyle.Windows ||
                        captionStyle == CaptionStyle.VC6 )
					{
                        style = UIElementButtonStyle.ButtonSoft;
					}
                    else if (captionStyle == CaptionStyle.Office2003)
                    {
                        style = UIElementButtonStyle.Office2003BorderlessButton;
                    }
                    else if (captionStyle == CaptionStyle.VisualStudio2005)
                    {
                        style = UIElementButtonStyle.PopupSoft;	
                    }
					else
					{
                        style = UIElementButtonStyle.Popup;
					}
                }

                return DrawUtility.AdjustedButtonStyle(style, this.FlatMode);
			}
		}

		#endregion //CaptionButtonStyle

		#region HotTracking

		/// <summary>
		/// Returns or sets a value indicating if a <see cref="ControlPane"/> highlights its image when the mouse is hovered over it.
		/// </summary>
		[LocalizedDescription("LD_UltraDockManager_P_HotTracking")]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(true)]
		public bool HotTracking
		{
			get
			{
				return this.hotTracking;
			} 
			set
			{
				if ( this.hotTracking == value )
					return;

				this.hotTracking = value;

                if (this.hotTrackingPane != null && this.hotTrackingPane.Element != null)
                    this.hotTrackingPane.Element.Invalidate();

				this.NotifyPropChange( PropertyIds.HotTracking );
			}
		}

		#endregion //HotTracking

		#region DragWindowColor

		/// <summary>
		/// Returns or sets the color of the drag window used when the <see cref="DragWindowStyle"/> is TranslucentFilled and the Opacity
		/// is less than 1.
		/// </summary>
		[LocalizedDescription("LD_UltraDockManager_P_DragWindowColor")]
		[LocalizedCategory("LC_Appearance")]
		public Color DragWindowColor
		{
			get
			{
				return this.dragWindowColor;
			} 
			set
			{
				if ( this.dragWindowColor == value )
					return;

				this.dragWindowColor = value;

				this.NotifyPropChange( PropertyIds.DragWindowColor );
			}
		}

		/// <summary>
		/// Returns true if the DragWindowColor should be serialized
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeDragWindowColor()
		{
			return this.dragWindowColor != DragWindowColorDefault;
		}

		/// <summary>
		/// Resets the DragWindowColor to its default value.
		/// </summary>
		[ EditorBrowsable(EditorBrowsableState.Never) ]
		public void ResetDragWindowColor()
		{
			this.DragWindowColor = DragWindowColorDefault;
		}

		#endregion //DragWindowColor

		#region DragWindowOpacity

		/// <summary>
		/// Gets/sets the opacity of the drag window when the <see cref="DragWindowStyle"/> is TranslucentOutline or TranslucentFilled
		/// </summary>
		/// <remarks>
		/// <p class="body">The opacity is a double from 0-1. A value of 1 results in a completely opaque drag window
		/// and a value of 0 results in a completely transparent drag window. Some intermediate value, such as the default of 0.5, gives a translucent drag window.</p>
		/// <p class="note"><b>Note:</b> Drag windows are not supported on some systems. If the drag window is not supported, this
		/// setting will have no effect.</p>
		/// </remarks>
		/// <seealso cref="DragWindowStyle"/>
		/// <seealso cref="DragWindowColor"/>
		[LocalizedDescription("LD_UltraDockManager_P_DragWindowOpacity")]
		[LocalizedCategory("LC_Appearance")]
		[DefaultValue(0.5)]
		public double DragWindowOpacity
		{
			get
			{
				return this.dragWindowOpacity;
			} 
			set
			{
                if (this.dragWindowOpacity == value)
                    return;

                if (double.IsNaN(value) || 
                    value == double.NegativeInfinity ||
                    value == double.PositiveInfinity ||
                    value < 0.0 ||
                    value > 1.0)
                    throw new ArgumentOutOfRangeException("value", value, SR.GetString("LE_V2_Exception_70"));

				this.dragWindowOpacity = value;

				this.NotifyPropChange( PropertyIds.DragWindowOpacity );
			}
		}

		#endregion //DragWindowOpacity

		#region CaptionButtonAlignment

		/// <summary>
		/// Returns or sets where the caption buttons will be drawn in the caption header.
		/// </summary>
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_UltraDockManager_P_CaptionButtonAlignment")]
		[DefaultValue( CaptionButtonAlignment.Far )]
		public CaptionButtonAlignment CaptionButtonAlignment
		{
			get
			{
				return this.captionButtonAlignment;
			} 
			set
			{
				if ( this.captionButtonAlignment == value )
					return;

				if ( !Enum.IsDefined( typeof(CaptionButtonAlignment), value ) )
					throw new System.ComponentModel.InvalidEnumArgumentException( "value", (int)value, typeof(CaptionButtonAlignment) );

                this.captionButtonAlignment = value;

				this.InvalidatePaneControls( true, false, true );

				this.NotifyPropChange( PropertyIds.CaptionButtonAlignment );
			}
		}

		#endregion //CaptionButtonAlignment

		#region ShowDisabledButtons

		/// <summary>
		/// Returns or sets whether windows may display disabled buttons in their caption area
		/// </summary>
		[LocalizedDescription("LD_UltraDockManager_P_ShowDisabledButtons")]
		[LocalizedCategory("LC_Appearance")]
		[DefaultValue(true)]
		public bool ShowDisabledButtons
		{
			get
			{
				return this.showDisabledButtons;
			} 
			set
			{
				if ( this.showDisabledButtons == value )
					return;

				this.showDisabledButtons = value;

                this.DirtyChildElements();

				this.NotifyPropChange( PropertyIds.ShowDisabledButtons );
			}
		}

		#endregion //ShowDisabledButtons

		#region IsLayoutSuspended

		/// <summary>
		/// Returns true if layout of the DockablePane objects is temporarily suspended.
		/// </summary>
		[Browsable(false)]
        public bool IsLayoutSuspended
		{
			get { return this.layoutSuspendCount > 0; }
		}

		#endregion //IsLayoutSuspended

		#region LastEnteredElement

		/// <summary>
		/// Returns the element that was entered during the last showing of a tooltip.
		/// </summary>
		[Browsable(false)]
		public UIElement LastEnteredElement
		{
			get { return lastEnteredElement; }
		}

		#endregion LastEnteredElement

		#region AnimationSpeed

		/// <summary>
		/// Returns or sets the AnimationSpeed for auto-hide animations.
		/// </summary>
		/// <remarks>
		/// <p class="body">This setting controls how quickly animations will proceed, given that animations are enabled using the <see cref="AnimationEnabled"/> property.</p>
		/// <p class="body">If animations are disabled using the <b>AnimationEnabled</b> property, this property has no meaning.</p>
		/// </remarks>
		/// <seealso cref="UltraDockManager.AnimationEnabled"/>
		[LocalizedDescription("LD_UltraDockManager_P_AnimationSpeed")]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(AnimationSpeed.StandardSpeed)]
		public AnimationSpeed AnimationSpeed
		{
			get
			{
				return this.animationSpeed;
			} 
			set
			{
                if (this.animationSpeed == value)
                    return;

				if (false == Enum.IsDefined(typeof(AnimationSpeed), value ) )
					throw new InvalidEnumArgumentException("value", (int)value, typeof(AnimationSpeed) );

				this.animationSpeed = value;
				
				this.NotifyPropChange( PropertyIds.AnimationSpeed );
			}
		}

		#endregion //AnimationSpeed

		#region AnimationEnabled

		/// <summary>
		/// Returns or sets whether animations will be enabled when entering and leaving AutoHide mode.
		/// </summary>
		/// <seealso cref="UltraDockManager.AnimationSpeed"/>
		[LocalizedDescription("LD_UltraDockManager_P_AnimationEnabled")]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(true)]
		public bool AnimationEnabled
		{
			get
			{
				return this.animationEnabled;
			} 
			set
			{
				if ( this.animationEnabled == value )
					return;

				this.animationEnabled = value;
				
				this.NotifyPropChange( PropertyIds.AnimationEnabled );
			}
		}

		#endregion //AnimationEnabled

		#region WindowStyle

		/// <summary>
		/// Returns or sets the default style used by panes, splitters, unpinned tabs, and captions.
		/// </summary>
		/// <seealso cref="CaptionStyle"/>
		[LocalizedDescription("LD_UltraDockManager_P_WindowStyle")]
		[LocalizedCategory("LC_Appearance")]
		[DefaultValue(WindowStyle.VSNet)]
		public WindowStyle WindowStyle
		{
			get
			{
				return this.windowStyle;
			} 
			set
			{
                if (this.windowStyle == value)
                    return;

				this.windowStyle = value;

                // defer changes until initialized
				if ( !this.IsInitializing )
				{
					this.InvalidatePaneControls( true, false, true );
					this.DirtyTabManagers(Utilities.GetTabChangeType(PropertyIds.WindowStyle));
				}

				this.NotifyPropChange( PropertyIds.WindowStyle );
			}
		}

		#endregion //WindowStyle

		#region CaptionStyle

		/// <summary>
		/// Returns or sets the CaptionStyle used by the control panes.
		/// </summary>
		/// <remarks>
		/// <p class="body">Specifying the <b>Default</b> value will cause the caption style to be determined by the <see cref="WindowStyle"/> property.</p>
		/// </remarks>
		/// <seealso cref="WindowStyle"/>
        [LocalizedDescription("LD_UltraDockManager_P_CaptionStyle")]
		[LocalizedCategory("LC_Appearance")]
		[DefaultValue(CaptionStyle.Default)]
		public CaptionStyle CaptionStyle
		{
			get
			{
				return this.captionStyle;
			} 
			set
			{
				if ( this.captionStyle == value )
					return;

				this.captionStyle = value;

				if ( !this.IsInitializing )
				{
					this.InvalidatePaneControls( true, false, true );
					this.DirtyTabManagers(Utilities.GetTabChangeType(PropertyIds.CaptionStyle));
				}

				this.NotifyPropChange( PropertyIds.CaptionStyle );
			}
		}

		/// <summary>
		/// Returns the translated value of the CaptionStyle property if it is 'Default'. (Read-Only)
		/// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CaptionStyle CaptionStyleResolved
		{
			get
			{
                // if a value is specified for captionstyle, it overrides windowstyle
                if (this.captionStyle != CaptionStyle.Default)
                    return this.captionStyle;

                switch (this.WindowStyle)
				{
					case( WindowStyle.VSNet ):		return CaptionStyle.VSNet;
					case( WindowStyle.VC6 ):		return CaptionStyle.VC6;
					case( WindowStyle.Windows ):	return CaptionStyle.Windows;
					case( WindowStyle.Office2003):	return CaptionStyle.Office2003;
                    case (WindowStyle.VisualStudio2005): return CaptionStyle.VisualStudio2005;
                    default:
                        return CaptionStyle.VSNet;
				}
			}
		}

        internal bool IsVCStyleCaption
        {
            get
            {
                CaptionStyle style = this.CaptionStyleResolved;

                return style == CaptionStyle.VC6;
            }
        }
		#endregion //CaptionStyle

		#region ImageTransparentColor

		/// <summary>
		/// Gets/sets the color which is considered transparent when a pane image is drawn.
		/// </summary>
		/// <remarks>
		/// <p class="body">All pixels in a <see cref="ControlPane.Image"/> that are the solid color specified by the ImageTransparentColor are not drawn.</p>
		/// </remarks>
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_UltraDockManager_P_ImageTransparentColor")]
		public Color ImageTransparentColor
		{
			get
			{
				return this.imageTransparentColor;
			}
			set
			{
				if (this.imageTransparentColor == value) return;
				this.imageTransparentColor = value;

                this.DirtyChildElements();

				this.NotifyPropChange(PropertyIds.ImageTransparentColor);
			}
		}

		/// <summary>
		/// Returns true if the ImageTransparentColor should be serialized.
		/// </summary>
		protected bool ShouldSerializeImageTransparentColor()
		{
			return this.ImageTransparentColor != Color.Transparent;
		}

		/// <summary>
		/// Resets the ImageTransparentColor to its default value.
		/// </summary>
		public void ResetImageTransparentColor()
		{
			this.ImageTransparentColor = Color.Transparent;
		}

		#endregion //ImageTransparentColor

		#region AllowDrop

		/// <summary>
		/// Gets or sets a value indicating whether drag and drop is allowed within the manager.
		/// </summary>
		[LocalizedDescription("LD_UltraDockManager_P_AllowDrop")]
		[LocalizedCategory("LC_DragDrop")]
		[DefaultValue(true)]
		public bool AllowDrop
		{
			get 
			{
				return this.allowDrop;
			}
			set
			{
				if ( this.allowDrop != value )
				{
					this.allowDrop = value;
					this.InitializeAllowDrop( value );
					this.NotifyPropChange( PropertyIds.AllowDrop );
				}
			}
		}

		#endregion //AllowDrop

		#region CanCreateMdiChildForms

		/// <summary>
		/// Returns true if the host of the DockManager is an MDIParent. (Read-Only)
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool CanCreateMdiChildForms
		{
			get
			{
				return this.HostControl is Form && ((Form)this.HostControl).IsMdiContainer;
			}
		}

		#endregion //CanCreateMdiChildForms

		#region CompressUnpinnedTabs

		/// <summary>
		/// Gets or sets if the widths of unpinned tabs are 'compressed' by not having tab text.
		/// </summary>
		/// <seealso cref="UnpinnedTabStyle"/>
		[LocalizedDescription("LD_UltraDockManager_P_CompressUnpinnedTabs")]
		[LocalizedCategory("LC_Appearance")]
		[DefaultValue(true)]
		public bool CompressUnpinnedTabs
		{
			get
			{
				return this.compressUnpinnedTabs;
			} 
			set
			{
				if ( this.compressUnpinnedTabs == value )
					return;

				this.compressUnpinnedTabs = value;

				if ( !this.IsInitializing )
				{
					this.DirtyUnpinnedTabManagers(Utilities.GetTabChangeType(PropertyIds.CompressUnpinnedTabs));
					this.InvalidateUnpinnedTabAreas( true, true );
				}

				this.NotifyPropChange( PropertyIds.CompressUnpinnedTabs );
			}
		}
		#endregion //CompressUnpinnedTabs

		#region UnpinnedTabStyle

		/// <summary>
		/// Gets or sets the appearance of unpinned tabs.
		/// </summary>
		/// <remarks>
		/// <p class="body">Specify Default for this value to display unpinned tabs with the UltraFlat style.</p>
		/// </remarks>
		/// <seealso cref="CompressUnpinnedTabs"/>
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_UltraDockManager_P_UnpinnedTabStyle")]
		[DefaultValue(TabStyle.Default)]
		public TabStyle UnpinnedTabStyle
		{
			get
			{
				return this.unpinnedTabStyle;
			}
			set
			{
				if ( this.unpinnedTabStyle == value )
					return;

				if ( !Enum.IsDefined( typeof(TabStyle), value ) )
					throw new System.ComponentModel.InvalidEnumArgumentException( "value", (int)value, typeof(TabStyle) );

                this.unpinnedTabStyle = value;

				if ( !this.IsInitializing )
				{
					this.DirtyUnpinnedTabManagers(Utilities.GetTabChangeType(PropertyIds.UnpinnedTabStyle));
					this.InvalidateUnpinnedTabAreas( true, true );
				}

				this.NotifyPropChange( PropertyIds.UnpinnedTabStyle );

			}
		}

		/// <summary>
		/// Returns the translated value from UnpinnedTabStyle. (Read-Only)
		///</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TabStyle UnpinnedTabStyleResolved
		{
			get
			{
				TabStyle resolvedValue = this.unpinnedTabStyle;

				// if set to Default, use UltraFlat
				resolvedValue = TabStyle.Default == resolvedValue ? TabStyle.UltraFlat : resolvedValue;

				return resolvedValue;
			}
		}

		#endregion //UnpinnedTabStyle

		#region UnpinnedTabHoverAction

        /// <summary>
        /// Returns or sets the action to take when the pointer is moved over an unpinned tab
        /// </summary>
		/// <remarks>
		/// <p class="body">This property controls the behavior when the pointer is moved over an unpinned tab. </p>
        /// <p class="body">If set to <b>NormalDisplay</b>, the <see cref="DockableControlPane"/> that corresponds
        /// to the unpinned tab will be displayed normally. When that occurs, all other unpinned control
        /// panes for that tab group will be hidden until the user clicks on one of the other unpinned
        /// tabs.</p>
        /// <p class="body">If set to <b>Flyout</b>, the <see cref="DockableControlPane"/> that corresponds
        /// to the unpinned tab will appear to animate the opening of the pane if animations are enabled and
        /// the pane is immediately activated meaning the user can begin interacting with the pane without
        /// first having to click on it.</p>
		/// </remarks>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraDockManager_P_UnpinnedTabHoverAction")]
		[DefaultValue(UnpinnedTabHoverAction.Flyout)]
		public UnpinnedTabHoverAction UnpinnedTabHoverAction
		{
			get
			{
				return this.unpinnedTabHoverAction;
			}
			set
			{
				if ( this.unpinnedTabHoverAction == value )
					return;

				if ( !Enum.IsDefined( typeof(UnpinnedTabHoverAction), value ) )
					throw new System.ComponentModel.InvalidEnumArgumentException( "value", (int)value, typeof(UnpinnedTabHoverAction) );

                this.unpinnedTabHoverAction = value;

                this.NotifyPropChange(PropertyIds.UnpinnedTabHoverAction);
			}
		}

        #endregion //UnpinnedTabHoverAction	
    
        #region LayoutStyle

		/// <summary>
		/// Returns or sets a value indicating how the resizing and movement of panes is executed.
		/// </summary>
		/// <remarks>
		/// <p class="body">If the style is set to <b>Standard</b>, the panes will move away and resize to create
		/// room for the pane being dragged. If set to <b>Overlapping</b>, the panes will remain stationary and
		/// be overlapped by the floating pane being dragged.</p>
		/// </remarks>
		[LocalizedDescription("LD_UltraDockManager_P_LayoutStyle")]
		[LocalizedCategory("LC_Layout")]
		[DefaultValue(DockAreaLayoutStyle.Standard)]
		public DockAreaLayoutStyle LayoutStyle
		{
			get
			{
				return this.layoutStyle;
			} 
			set
			{
				if ( this.layoutStyle == value )
					return;

				if ( !Enum.IsDefined( typeof(DockAreaLayoutStyle), value ) )
					throw new System.ComponentModel.InvalidEnumArgumentException( "value", (int)value, typeof(DockAreaLayoutStyle) );

				this.layoutStyle = value;

                if (false == this.IsInitializing)
                    this.VerifyFillPane(true);

				this.NotifyPropChange( PropertyIds.LayoutStyle );
			}
		}

		#endregion //LayoutStyle	
    
		#endregion Public Properties

        #region Internal Properties

        internal static bool AreLayeredWindowsSupported
        {
            get { return areLayeredWindowsSupported; }
        }

        internal bool IsDesignMode
        {
            get
            {
                return this.DesignMode;
            }
        }

        internal DragManager DragManager
        {
            get 
            {
                if (dragManager == null)
                    dragManager = new DragManager();

                return dragManager;
            }
        }

        internal bool HideFloatingWindowsAtDesignTime
        {
            get
            {
                return hideFloatingWindows;
            }
            set
            {
                if (false == this.IsDesignMode)
                    return;

                if (hideFloatingWindows == value)
                    return;

                hideFloatingWindows = value;
                
                // when set to false, just make visible 
                this.ResetFloatingWindowVisibility(!value);
            }
        }

        internal bool IsLoadingFromStream
        {
            get { return this.isLoadingFromStream; }
        }

        internal bool IsSerializing
        {
            get { return this.isSerializing; }
            set { this.isSerializing = value; }
        }

        internal Infragistics.Win.MicrosoftColorTable MSColors
        {
            get
            {
                switch (this.WindowStyle)
                {
                    case WindowStyle.Office2003:
                        return Office2003ColorTable.Colors;

                    case WindowStyle.VisualStudio2005:
                        return VisualStudio2005ColorTable.Colors;

                    default:
                        return Office2003ColorTable.Colors;
                }
            }
        }

        protected SubObjectPropChangeEventHandler SubObjectPropChangeHandler
        {
            get
            {
                if (this.subObjectPropChangeHandler == null)
                    this.subObjectPropChangeHandler = new SubObjectPropChangeEventHandler(this.OnSubObjectPropChanged);

                return this.subObjectPropChangeHandler;
            }
        }
        #endregion Internal Properties

        #endregion //Properties

        #region Methods

        #region Deserialization of layout

		#region LoadFromBinary

		/// <summary>
		/// Deserializes the layout of dockable panes from a stream in binary format.
		/// </summary>
		/// <param name="stream">The stream holding the state being loaded.</param>
		public void LoadFromBinary(Stream stream)
		{
			this.Load(stream, false);
		}

		/// <summary>
		/// Deserializes the layout of dockable panes from a file in binary format.
		/// </summary>
		/// <param name="filename">The name of the file.</param>
		public void LoadFromBinary(string filename)
		{
			FileStream stream = new FileStream(filename, FileMode.Open, FileAccess.Read);
			
			try
			{
				this.Load(stream, false);
			}
			finally
			{
				stream.Close();
			}
		}

		#endregion //LoadFromBinary			
    
		#region LoadFromXML

		/// <summary>
		/// Deserializes the layout of dockable panes from a stream in XML format.
		/// </summary>
		/// <param name="stream">The name of the stream.</param>
		public void LoadFromXML(Stream stream)
		{
			this.Load(stream, true);
		}

		/// <summary>
		/// Deserializes the layout of dockable panes from a file in XML format.
		/// </summary>
		/// <param name="filename">The name of the file.</param>
		public void LoadFromXML(string filename)
		{
			FileStream stream = new FileStream(filename, FileMode.Open, FileAccess.Read);
			
			try
			{
				this.Load(stream, true);
			}
			finally
			{
				stream.Close();
			}
		}

		#endregion //LoadFromXML		
	
		#region Load

		private void Load(Stream stream, bool xml)
		{
			if (this.AutoHideControl != null && this.AutoHideControl.FlyoutPane != null)
				this.AutoHideControl.HideFlyoutPane(false);
		
			this.IncrementPanesCollectionVersion();

		    IFormatter formatter = this.GetFormatter(xml);
			
            formatter.Binder = new Infragistics.Win.UltraWinDock.Serialization.Binder();
			UltraDockManager source = formatter.Deserialize(stream) as UltraDockManager;

			this.isLoadingFromStream = true;

            bool isRedrawDisabled = false;

            if (!this.IsDesignMode && this.HostControl != null && this.HostControl.IsHandleCreated)
                isRedrawDisabled = NativeWindowMethods.SetRedraw(this.HostControl, false, false);

            int oldLayoutSuspendCount = this.layoutSuspendCount;

            // disable layout suspensions if any
            this.layoutSuspendCount = 0;

			try
			{
				this.InitializeFrom( source );

				if (null != this.HostControl)
				{
					this.InvalidateAutoHideControl(true, false);
					this.InvalidateUnpinnedTabAreas(true, false);
					this.InvalidatePaneControls(true, false, true);
				
					if (this.serializedUnpinnedInfo != null)
					{
						foreach (UnpinnedTabAreaInfo info in this.serializedUnpinnedInfo)
						{
							UnpinnedTabArea tabArea = info != null 
								? this.GetTabArea( info.TabAreaSide ) 
								: null;

							if (tabArea != null)
								tabArea.TabGroups.SortGroupsAndItems( info );
						}

						this.serializedUnpinnedInfo = null;
					}
				}

				this.VerifyFillPane(true);
				this.CheckDragDropAllowed();
				this.InvalidateUnpinnedTabAreas(true, true);
			}
			finally
			{
				this.isLoadingFromStream = false;
                this.NotifyDesignEnvironmentOfChange();

                DockAreaPaneEnumerator dockAreaPanes = this.DockAreas.GetEnumerator(); 

                while (dockAreaPanes.MoveNext())
                {
                    DockAreaPane dockAreaPane = dockAreaPanes.Current;

                    if ( dockAreaPane.IsVisible && dockAreaPane.Container != null )
                        dockAreaPane.Container.SynchronizePaneDisplaySize();
                }

                this.layoutSuspendCount = oldLayoutSuspendCount;
            }

            if (false == this.IsDesignMode && this.isHostFormActive && this.hookedHostControlForm != null)
            {
                if (this.hookedHostControlForm.IsMdiChild)
                {
                    if (this.hookedHostFormParent != null && this.hookedHostFormParent.ActiveMdiChild == this.hookedHostControlForm && this.hookedHostControlForm.CanSelect)
                        this.hookedHostFormParent.BringToFront();
                }
                else if (this.hookedHostControlForm.CanSelect)
                    this.hookedHostControlForm.BringToFront();
            }

            // restore redraw
            if (isRedrawDisabled)
                NativeWindowMethods.SetRedraw(this.HostControl, true, true);
		}

		#endregion //Load	
	
		#region GetFormatter

		private IFormatter GetFormatter(bool xml)
		{
			if ( xml )
			{
                SoapFormatter xmlFormatter = new SoapFormatter();

				xmlFormatter.AssemblyFormat = FormatterAssemblyStyle.Simple;

				return xmlFormatter;
			}

			BinaryFormatter formatter = new BinaryFormatter();
			formatter.AssemblyFormat = FormatterAssemblyStyle.Simple;

			return formatter;
		}

		#endregion //GetFormatter	
    
        #region InitializeFrom

        protected virtual void InitializeFrom(UltraDockManager source)
		{
            this.UninitializeComponent();

            this.initializing = true;

            // first initialize the sub-collection objects so we don't have to
            // resync the controls when it is done in the InitializeComponent
            //
            if (this.appearances != null)
                this.appearances.SubObjectPropChanged -= this.SubObjectPropChangeHandler;

            if (source.appearances != null)
                source.appearances.SubObjectPropChanged -= source.SubObjectPropChangeHandler;

            this.appearances = source.appearances; 

            if (this.appearances != null)
            {
                this.appearances.Initialize(this);
                this.appearances.SubObjectPropChanged += this.SubObjectPropChangeHandler;
            }
 
			if ( this.controlPanes != null )
				this.controlPanes.SubObjectPropChanged -= this.SubObjectPropChangeHandler;

			if ( source.controlPanes != null )
				source.controlPanes.SubObjectPropChanged -= source.SubObjectPropChangeHandler;
			
            this.controlPanes = source.controlPanes;
			
            if ( this.controlPanes != null )
				this.controlPanes.SubObjectPropChanged += this.SubObjectPropChangeHandler; 
			
            if ( this.ShouldSerializeDefaultPaneSettings() || source.ShouldSerializeDefaultPaneSettings() )
	            this.DefaultPaneSettings.InitializeFrom( source.defaultPaneSettings );

			if ( this.ShouldSerializeDefaultGroupSettings() || source.ShouldSerializeDefaultGroupSettings() )
				this.DefaultGroupSettings.InitializeFrom( source.defaultGroupSettings );

			if ( this.dockAreas != null )
				this.dockAreas.SubObjectPropChanged -= this.SubObjectPropChangeHandler;

			if ( source.dockAreas != null )
				source.dockAreas.SubObjectPropChanged -= source.SubObjectPropChangeHandler;
			
            this.dockAreas = source.dockAreas;
			
            if ( this.dockAreas != null )
				this.dockAreas.SubObjectPropChanged += this.SubObjectPropChangeHandler;
            
            if (this.splitterBarAppearanceHolder != null)
                this.splitterBarAppearanceHolder.SubObjectPropChanged -= this.SubObjectPropChangeHandler;

            if (source.splitterBarAppearanceHolder != null)
                source.splitterBarAppearanceHolder.SubObjectPropChanged -= source.SubObjectPropChangeHandler;

            this.splitterBarAppearanceHolder = source.splitterBarAppearanceHolder;

            if (this.splitterBarAppearanceHolder != null)
                this.splitterBarAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;

            if (this.unpinnedTabAreaAppearanceHolder != null)
                this.unpinnedTabAreaAppearanceHolder.SubObjectPropChanged -= this.SubObjectPropChangeHandler;

            if (source.unpinnedTabAreaAppearanceHolder != null)
                source.unpinnedTabAreaAppearanceHolder.SubObjectPropChanged -= source.SubObjectPropChangeHandler;

            this.unpinnedTabAreaAppearanceHolder = source.unpinnedTabAreaAppearanceHolder;

            if (this.unpinnedTabAreaAppearanceHolder != null)
                this.unpinnedTabAreaAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;

            this.autoHideDelay				= source.autoHideDelay;

            this.borderStyleSplitterBars	= source.borderStyleSplitterBars;
            this.borderStyleUnpinnedTabArea	= source.borderStyleUnpinnedTabArea;
            this.dragWindowStyle			= source.dragWindowStyle;
            this.imageSizeCaption			= source.imageSizeCaption;
            this.imageSizeTab				= source.imageSizeTab;
            this.scaleImages				= source.scaleImages;
            this.showPinButton				= source.showPinButton;
            this.showCloseButton			= source.showCloseButton;
            this.showMaximizeButton			= source.showMaximizeButton;
            this.showMinimizeButton			= source.showMinimizeButton;
            this.showFloatingWindows		= source.showFloatingWindows;
            this.showToolTips				= source.showToolTips;
            this.showUnpinnedTabAreas		= source.showUnpinnedTabAreas;
            this.splitterBarWidth			= source.splitterBarWidth;
            this.useDefaultContextMenus		= source.useDefaultContextMenus;
            this.captionButtonStyle			= source.captionButtonStyle;
            this.hotTracking				= source.hotTracking;
            this.dragWindowColor			= source.dragWindowColor;
			this.dragWindowOpacity			= source.dragWindowOpacity;
			this.captionButtonAlignment   = source.captionButtonAlignment;
			this.showDisabledButtons		= source.showDisabledButtons;
			this.animationEnabled			= source.animationEnabled;
			this.animationSpeed				= source.animationSpeed;
			this.windowStyle					= source.windowStyle;
			this.captionStyle					= source.captionStyle;
			this.imageTransparentColor	= source.imageTransparentColor;
			this.allowDrop						= source.allowDrop;

			bool oldInitializing = this.initializing;

			// preset the initializing flag so objects coming off of the
			// control pane collection get initialized properly below
			//
			this.initializing = true;
						
			this.SupportThemes = source.SupportThemes;

            this.AlphaBlendMode = source.AlphaBlendMode;
            this.FlatMode = source.FlatMode;

            this.Cursor = source.Cursor;
			
            this.compressUnpinnedTabs	= source.compressUnpinnedTabs;
            this.unpinnedTabStyle		= source.unpinnedTabStyle;
			this.unpinnedTabHoverAction = source.unpinnedTabHoverAction;
			this.layoutStyle				= source.layoutStyle;
			this.serializedUnpinnedInfo	= source.serializedUnpinnedInfo;

			this.showMenuButton           = source.showMenuButton;

            this.initializing = oldInitializing;

			// reinitialize the component
			//
			this.InitializeComponent();
		}

    
		#endregion //InitializeFrom	
	
		#endregion //Deserialization of layout

		#region Serialization of layout

		#region SaveAsBinary

		/// <summary>
		/// Serializes the layout of dockable panes to a stream in binary format.
		/// </summary>
		/// <param name="stream">The stream where working configuration is to be stored</param>
		public void SaveAsBinary(Stream stream)
		{
			this.Save(stream, false);
		}


		/// <summary>
		/// Serializes the layout of dockable panes to a file in binary format.
		/// </summary>
		/// <param name="filename">The name of the file.</param>
		public void SaveAsBinary(string filename)
		{
			FileStream stream = new FileStream(filename, FileMode.Create, FileAccess.Write);
			
			try
			{
				this.Save(stream, false);
			}
			finally
			{
				stream.Close();
			}
		}

		#endregion //SaveAsBinary	
    
		#region SaveAsXML

		#region Save

		private void Save(Stream stream, bool xml)
		{
			if (stream == null )
				throw new ArgumentNullException("stream", SR.GetString("LE_V2_Exception_44"));

			IFormatter	formatter = this.GetFormatter(xml);

			formatter.Serialize( stream, this );

		}

		#endregion //Save

		/// <summary>
		/// Serializes the layout of dockable panes to a stream in XML format.
		/// </summary>
		/// <param name="stream">The stream where working configuration is to be stored.</param>
		public void SaveAsXML(Stream stream)
		{
			this.Save( stream, true );
		}

		#endregion //SaveAsXML	
    
		#endregion //Serialization of layout

        #endregion //Methods
    }
}
