using System;

namespace Infragistics.UltraChart.Core.Primitives
{
	[Serializable]
	public enum PCaps
	{
		None				=	0,
		HitTest				=   1,
		Skin				=	2,
		Tooltip				=	4,
		InteractionPrimitive = 1024,
	}
}
