/*
 * Marker primitive that tells scene consumers which drawing phase or mode follows, with each
 * static helper building one kind.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Resources.Appearance;

namespace Infragistics.UltraChart.Core.Primitives
{
	public class Epoch : Primitive
	{
		public EpochType type;
		public object Payload;

		public Epoch()
		{
			this.type = EpochType.None;
			this.Payload = null;
		}

		public static Epoch DeviceInit(Rectangle rect)
		{
			Epoch epoch = new Epoch();
			epoch.type = EpochType.DeviceInit;
			// The device rectangle is stored boxed in Payload, so readers must cast it back to
			// Rectangle.
			epoch.Payload = rect;
			
			return epoch;
		}
		
		public static Epoch ObjectWiseDrawing()
		{
			Epoch rtn = new Epoch();
			
			rtn.type = EpochType.ObjectWise;

			return rtn;
		}
		
		public static Epoch FaceWiseDrawing()
		{
			Epoch rtn = new Epoch();
			
			rtn.type = EpochType.FaceWise;

			return rtn;
		}

		public static Epoch DrawShadow()
		{
			Epoch rtn = new Epoch();
			
			rtn.type = EpochType.DrawShadow;
			
			return rtn;
		}

		public static Epoch CalculateBB()
		{
			Epoch rtn = new Epoch();

			rtn.type = EpochType.CalculateBB;
			
			return rtn;
		}

		/// <summary>
		/// Builds an epoch of any type without a payload.
		/// </summary>
		public static Epoch GetTypeOf(EpochType type)
		{
			Epoch rtn = new Epoch();
			
			rtn.type = type;
			
			return rtn;
		}
	}
}
