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
		CalculateBB
	}
}
