namespace Infragistics.UltraChart.Core
{
    /// <summary>
    /// interface exposed by classes creating positional mapping from
    /// data velues to the clipwindow.
    /// The end points of the mapped window are members of the interface
    /// </summary>
    public interface IMapWindow
    {
		/// <summary>
		/// Takes a generic object from custom data feild as input and maps the
		/// appropriate integer coord to the object.  This coord will be
		/// relative to the clip window passed in
		/// Please NOTE that this interface allows arbitrary objects
		/// and not neccessarily double arguments (as in the axes)
		/// </summary>
		double Map(object d_i);

		/// <summary>
		/// Goes from a mapped coordinate back to a data object, the reverse of Map.
		/// </summary>
		object MapInverse(double m_i);

        /// <summary>
        /// Takes the same object argument as Map, not a double.
        /// </summary>
        bool ItemVisible(object d_i);
		
		/// <summary>
		/// The difference between MapBase and MapClipBounds are simple:
		/// MapClipBounds simply provide the Least and the Greatest coords to
		/// map the most extreme data items to.  This minimum and maximum
		/// is used as the bounds through which the items will be interpolated
		/// between.  Therefore, typically, MapMinimum might be an index to
		/// ClipBounds.X1, and MapMaximum might be ClipBounds.X0 (if the borders
		/// we were mapping into were reversed)
		/// (MapMaximum must be less than or equal to MapMinimum)
		/// In as much as all the scenegraph classes creating primitives or
		/// faces requires Coordinates to be integers, this is just an
		/// intermediate type
		/// </summary>
		double MapMinimum { get; set; }
		double MapMaximum { get; set; }
        /// <summary>
        /// Read-only, so it can only follow MapMinimum and MapMaximum and never be set out of step
        /// with them.
        /// </summary>
        double MapRange { get; }

    }
}
