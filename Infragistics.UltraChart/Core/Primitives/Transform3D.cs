namespace Infragistics.UltraChart.Core.Primitives
{
	using System.Drawing.Drawing2D;
	using Infragistics.UltraChart.Core.Util;

    /// <summary>
    /// Primitive representing a matrix transformation.
    /// </summary>
	public class Transform3D : Primitive
	{
		public Matrix3D xform;

		public Transform3D(Matrix3D matrix)
		{
			// The matrix is stored without any check, and a null value is accepted.
			xform = matrix;
		}
	}
}
