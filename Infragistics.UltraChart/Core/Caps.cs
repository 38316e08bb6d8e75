namespace Infragistics.UltraChart.Core.Primitives
{
	/// <summary>Capability of a primitive that keeps firing while the mouse holds it down.</summary>
	public sealed class Caps
	{
		private Caps() {}

		public const PCaps Repeater = (PCaps)2048;
	}

	/// <summary>Capabilities by which a polygon is selected (hit) by a point inside it.</summary>
	public sealed class SelectionCaps
	{
		private SelectionCaps() {}

		public const PCaps ValueSelect = PCaps.HitTest;
	}

	/// <summary>Capabilities the scene graph looks for when it finds primitives by point or by row and column.</summary>
	public sealed class PrimitiveCaps
	{
		private PrimitiveCaps() {}

		public const PCaps RandomAccessible = PCaps.HitTest;
		public const PCaps Selectable = PCaps.HitTest;
	}
}
