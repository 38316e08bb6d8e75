/*
 * Serializable enum of rendering epoch markers. The upper-case members are aliases that share the
 * values of the first ten names.
 */
using System;

namespace Infragistics.UltraChart.Core.Primitives
{
	[Serializable]
	public enum EpochType
	{
		None,
		DeviceInit,
		ObjectWise,
		FaceWise,
		FaceCullingOn,
		FaceCullingOff,
		WireframeOn,
		WireframeOff,
		DrawShadow,
		CalculateBB,
		// the names the renderer decodes
		SCENE = None,
		/// <summary>
		/// Because aliases share values, Enum.ToString may return either name for a value, so
		/// compare values rather than names.
		/// </summary>
		VIEWPORT = DeviceInit,
		OBJECTWISE_SORTING_ON = ObjectWise,
		OBJECTWISE_SORTING_OFF = FaceWise,
		FACE_CULLING_ON = FaceCullingOn,
		FACE_CULLING_OFF = FaceCullingOff,
		WIRE_FRAME_ON = WireframeOn,
		WIRE_FRAME_OFF = WireframeOff,
		POP_NEXT_SCENE = DrawShadow,
		BOUNDS = CalculateBB
	}
}
