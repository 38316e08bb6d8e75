/*
 * Bit-mask capabilities for primitives. HitTest, Skin, Tooltip and InteractionPrimitive are single
 * bits, and Outline, Fill, Interior, Middle, Begin, Centers and Lines each add one higher bit to
 * HitTest|Tooltip.
 */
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
		// the parts of a data primitive that can be hit, shown in tooltips and highlighted
		ToolTip = Tooltip,
		/// <summary>
		/// For example, Outline = 1|4|8 = 13, and Both = Outline|Fill = 13|21 = 29.
		/// </summary>
		Outline = HitTest | Tooltip | 8,
		Fill = HitTest | Tooltip | 16,
		Fills = Fill,
		Both = Outline | Fill,
		Interior = HitTest | Tooltip | 32,
		Middle = HitTest | Tooltip | 64,
		Begin = HitTest | Tooltip | 128,
		Centers = HitTest | Tooltip | 256,
		Lines = HitTest | Tooltip | 512,
		Auto = Centers,
		Chart = Lines,
		Round = Both,
		RoundShared = Interior,
		Outer = Outline,
		Outer_Top = Outer | Middle,
		Outer_Bottom = Outer | Begin,
		EdgeOnVisibile = Outline,
		FaceVisibility = Fill,
		VertexHolesEllipsePickOff = Interior,
		/// <summary>
		/// 1023 sets every bit from 1 up to 512, so All does not include InteractionPrimitive
		/// (1024).
		/// </summary>
		All = 1023,
	}
}
