/*
 * Describes a single point marker in 3D space that can be hit-tested by its x and y only, and that
 * draws a ring around itself when highlighted.
 */
using Infragistics.UltraChart.Core;
using Infragistics.UltraChart.Core.Layers;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Shared.Styles;
using System.Drawing;

namespace Infragistics.UltraChart.Core.Primitives
{
	public class DataPoint3D : Primitive
	{
		public Vector3D point;
		public int hitTestRadius = 4;
		public DataPoint3D()
		{
			this.point = new Vector3D(0.0f,0.0f,0.0f);
		}

		public DataPoint3D(Vector3D p)
		{
			this.point = p;
		}

		public DataPoint3D(float x,float y,float z)
		{
			this.point = new Vector3D(x,y,z);
		}

		public bool HitTest(Vector3D point)
		{
			bool rtn = false;
			
			// Only primitives with the HitTest capability can report a hit; the test is an
			// inclusive square of side twice the radius, so with radius 4 a point at (10,20)
			// accepts (14,24) but not (15,20).
			if ( (Caps & PCaps.HitTest) > 0 )
				rtn = Primitive.InsideRectangle(new Rectangle((int)this.point.x - hitTestRadius,(int)this.point.y - hitTestRadius,hitTestRadius + hitTestRadius,hitTestRadius + hitTestRadius), new Point((int)point.x,(int)point.y));

			return rtn;
		}
        #region Autoscale
        // Implemented highlight method.
        // 
        public override void Highlight( SceneGraph scene, Color outlineColor, Color fillColor )
        {
            // Copying Path ties the highlight ring to this point's own path.
            Ellipse e = new Ellipse( new Point( (int)this.point.x, (int)this.point.y ), 10);
            e.fillColor = Color.Transparent;
            e.drawColor = outlineColor;
            e.PE.StrokeWidth = 3;
            e.Path = this.Path;
            scene.Add( e );
        }
        #endregion Autoscale
	}
}
