namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// Undocumented class
	/// </summary>
	internal class CustomizeDialogEx : CustomizeDialog
	{
		internal CustomizeDialogEx( Infragistics.Win.UltraWinToolbars.UltraToolbarsManager toolbarsManager, bool designMode ) : base( toolbarsManager, designMode )
		{
		}

		/// <summary>
		/// Always reports full trust, so the base dialog treats this instance as running with full
		/// trust.
		/// </summary>
		protected override bool IsFullTrust
		{
			get
			{
				// we force this to return true in inout to populate the built in tools
				return true;
			}
		}
	}
}
