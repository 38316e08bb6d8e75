using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinToolbars.Design
{
	/// <summary>
	/// What customizes a toolbars manager (the customize dialog, the in-place customizer of the designer): the manager
	/// tells it about drags and selections, the dialogs about the tools they add.
	/// </summary>
	public interface IToolbarCustomizer
	{
		void OnEnterCustomizeMode( UltraToolbarsManager managerBeingDesigned );
		void OnExitCustomizeMode();
		void SetCapture( bool capture );
		void DragItemStart( DragItemType itemType );
		void DragItemEnd( DragItemType itemType );
		void CloseToolContextMenus();
		void DisplayToolContextMenu( ToolBase tool, Point pt );
		void DisplayNewToolContextMenu( NewToolPlaceHolderTool placeHolder, Point screenPt );
		void OnExistingToolsInserted( ToolsCollectionBase destination );
		void OnNewToolAdded( ToolBase tool );
		void OnNewCustomizeToolSelected( ToolBase tool, Point mousePoint );
		void OnToolbarClicked( UltraToolbar toolbar );
		object SelectedObject { get; }
		bool ShouldDisplayNewToolPlaceHolder { get; }
		DialogResult ShowDialog( Form form );
	}

	/// <summary>
	/// The place at the end of a toolbar or menu where a new tool is added while customizing in the designer.
	/// </summary>
	[Serializable]
	public class NewToolPlaceHolderTool : ToolBase
	{
		public NewToolPlaceHolderTool( ToolsCollectionBase tools ) : base( "new_tool_placeholder" )
		{
			this.SetParentCollection( tools );
		}
	}

	/// <summary>A tool in a list of the customize dialogs (or a separator before a group).</summary>
	public class ToolWrapper
	{
		private ToolBase tool;
		private bool isSeparator;
		internal bool ShowKey;

		public ToolWrapper( ToolBase tool, bool isSeparator )
		{
			this.tool = tool;
			this.isSeparator = isSeparator;
		}

		public ToolBase Tool { get { return this.tool; } }

		public bool IsSeparator { get { return this.isSeparator; } }

		public override string ToString()
		{
			if ( this.isSeparator )
				return string.Empty;

			string caption = this.tool.SharedProps.CustomizerCaption.Length > 0 ? this.tool.SharedProps.CustomizerCaption : this.tool.CaptionResolved.Replace( "&", string.Empty );
			return this.ShowKey ? string.Format( "{0} ({1})", caption, this.tool.Key ) : caption;
		}
	}

	/// <summary>A category in a list of the customize dialogs (or all categories).</summary>
	public class CategoryWrapper
	{
		private string category;

		public CategoryWrapper( string category )
		{
			this.category = category;
		}

		/// <summary>The category; null for all categories.</summary>
		public string Category { get { return this.category; } }

		public override string ToString()
		{
			if ( this.category == null )
				return SR.GetString( "CustomizeAllCommandsLiteral" );

			return this.category.Length == 0 ? SR.GetString( "CustomizeEmptyCategoryLiteral" ) : this.category;
		}
	}

	/// <summary>A tool type in a list of the customize dialogs (null: all types).</summary>
	public class ToolTypeWrapper
	{
		private string name;
		private Type toolType;

		public ToolTypeWrapper( string name, Type toolType )
		{
			this.name = name;
			this.toolType = toolType;
		}

		public Type ToolType { get { return this.toolType; } }

		public override string ToString()
		{
			return this.name;
		}
	}

	/// <summary>
	/// The designer of the toolbars manager: its verbs customize the toolbars in place, edit the popup menus and import
	/// tools from a saved layout.
	/// </summary>
	public class UltraToolbarsManagerDesigner : Infragistics.Win.Design.UltraComponentDesigner
	{
		private InPlaceCustomizer customizer;
		private DesignerVerbCollection verbs;

		internal InPlaceCustomizer Customizer
		{
			get
			{
				if ( this.customizer == null || this.customizer.IsDisposed )
					this.customizer = new InPlaceCustomizer( this );

				return this.customizer;
			}
		}

		private UltraToolbarsManager Manager { get { return (UltraToolbarsManager)this.Component; } }

		public override DesignerVerbCollection Verbs
		{
			get
			{
				if ( this.verbs == null )
				{
					this.verbs = new DesignerVerbCollection();
					this.verbs.Add( new DesignerVerb( SR.GetString( "DesignerVerb_Customize" ), delegate
					{
						if ( this.Manager.Customizing && this.Manager.CustomizeDialog == this.customizer )
							this.customizer.ExitCustomizeMode();
						else
							this.Customizer.EnterCustomizeMode();
					} ) );
					this.verbs.Add( new DesignerVerb( SR.GetString( "DesignerVerb_EditMenus" ), delegate
					{
						using ( Form form = new Form() )
						{
							form.Text = SR.GetString( "DesignerVerb_EditMenus" ).Replace( "...", string.Empty );
							form.ClientSize = new Size( 600, 420 );
							PopupMenuDesignerControl control = new PopupMenuDesignerControl( this.Customizer, this.Manager );
							control.Dock = DockStyle.Fill;
							form.Controls.Add( control );
							DesignerUtilities.ShowDialog( this.Manager, form, true );
						}
					} ) );
					this.verbs.Add( new DesignerVerb( SR.GetString( "DesignerVerb_ImportTools" ), delegate
					{
						using ( ImportToolsDialog dialog = new ImportToolsDialog( this.Manager ) )
							DesignerUtilities.ShowDialog( this.Manager, dialog, true );
					} ) );
				}

				return this.verbs;
			}
		}

		protected override void Dispose( bool disposing )
		{
			if ( disposing && this.customizer != null )
				this.customizer.Dispose();

			base.Dispose( disposing );
		}
	}
}
