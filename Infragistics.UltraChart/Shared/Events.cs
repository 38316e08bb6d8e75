using System;
using System.Drawing;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Shared.Styles;

namespace Infragistics.UltraChart.Shared.Events
{
	/// <summary>
	/// The data item behind a chart primitive: its row and column in the bound data, value and labels.
	/// </summary>
	public class ChartDataEventArgs : EventArgs
	{
		private int _DataRow;
		private int _DataColumn;
		private double _DataValue;
		private string _LayerID;
		private object _RowLabel;
		private object _ColumnLabel;

		public ChartDataEventArgs(int pDataRow, int pDataColumn, double pDataValue, string pLayerID, object pRowLabel, object pColumnLabel)
		{
			_DataRow = pDataRow;
			_DataColumn = pDataColumn;
			_DataValue = pDataValue;
			_LayerID = pLayerID;
			_RowLabel = pRowLabel;
			_ColumnLabel = pColumnLabel;
		}

		public int DataRow
		{
			get { return _DataRow; }
		}

		public int DataColumn
		{
			get { return _DataColumn; }
		}

		public double DataValue
		{
			get { return _DataValue; }
		}

		public string LayerID
		{
			get { return _LayerID; }
		}

		public object RowLabel
		{
			get { return _RowLabel; }
		}

		public object ColumnLabel
		{
			get { return _ColumnLabel; }
		}
	}

	/// <summary>
	/// The message drawn when the data cannot be charted; a handler may change its text and style.
	/// </summary>
	public class ChartDataInvalidEventArgs : EventArgs
	{
		private string _Text;
		private LabelStyle _LabelStyle;

		public ChartDataInvalidEventArgs(string pText, LabelStyle pLabelStyle)
		{
			_Text = pText;
			_LabelStyle = pLabelStyle;
		}

		public string Text
		{
			get { return _Text; }
			set { _Text = value; }
		}

		public LabelStyle LabelStyle
		{
			get { return _LabelStyle; }
			set { _LabelStyle = value; }
		}
	}

	public class ChartScrollScaleEventArgs : EventArgs
	{
		private double _OldValue;
		private double _NewValue;
		private Infragistics.Win.UltraWinChart.ScrollScaleEventType _EventType;
		private bool _Cancel = false;

		public ChartScrollScaleEventArgs(double pOldValue, double pNewValue, Infragistics.Win.UltraWinChart.ScrollScaleEventType pEventType)
		{
			_OldValue = pOldValue;
			_NewValue = pNewValue;
			_EventType = pEventType;
		}

		public double OldValue
		{
			get { return _OldValue; }
		}

		public double NewValue
		{
			get { return _NewValue; }
		}

		public Infragistics.Win.UltraWinChart.ScrollScaleEventType EventType
		{
			get { return _EventType; }
		}

		public bool Cancel
		{
			get { return _Cancel; }
			set { _Cancel = value; }
		}
	}

	public class ChartTransform3DEventArgs : EventArgs
	{
		private View3DAppearance _Transform;

		public ChartTransform3DEventArgs(View3DAppearance pTransform)
		{
			_Transform = pTransform;
		}

		public View3DAppearance Transform
		{
			get { return _Transform; }
		}
	}

	public class ChartBackColorChangedEventArgs : EventArgs
	{
		private Color _Color;

		public ChartBackColorChangedEventArgs(Color pColor)
		{
			_Color = pColor;
		}

		public Color Color
		{
			get { return _Color; }
		}
	}

	public class ChartBackgroundImageChangedEventArgs : EventArgs
	{
		private Image _Image;

		public ChartBackgroundImageChangedEventArgs(Image pImage)
		{
			_Image = pImage;
		}

		public Image Image
		{
			get { return _Image; }
		}
	}

	public delegate void ChartDataClickedEventHandler(object sender, ChartDataEventArgs e);
	public delegate void DataItemOverEventHandler(object sender, ChartDataEventArgs e);
	public delegate void DataItemOutEventHandler(object sender, ChartDataEventArgs e);
	public delegate void DrillDownEventHandler(object sender, ChartDataEventArgs e);
	public delegate void ChartScrollScaleEventHandler(object sender, ChartScrollScaleEventArgs e);
	public delegate void ChartDataInvalidEventHandler(object sender, ChartDataInvalidEventArgs e);
	public delegate void ChartTransform3DEventHandler(object sender, ChartTransform3DEventArgs e);
	public delegate void ChartTypeChangedEventHandler(object sender, EventArgs e);
	public delegate void InvalidDataEventHandler(object sender, string info);
}
