using System.Drawing;
using System.Collections;
using Infragistics.UltraChart.Core.ColorModel;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Core.Primitives;

namespace Infragistics.UltraChart.Core.Layers
{
	/// <summary>
	/// restricted interface for classes populating a scenegraph. Usually concrete types
	/// would be LineChart,BarChart, PieChart
	/// </summary>
	public interface ILayer {

		void FillSceneGraph( SceneGraph scene );
		IColorModel ChartColorModel {
			get;
            set;
		}
		IChartData ChartData {
			get;
			set;
		}
		ChartCore ChartCore {
			get;
			set;
		}
		Rectangle OuterBound {
			get;
			set;
		}
        /// <summary>
        /// The layer is responsible for managing its internal state to make
        /// sure that the inner bounds returned are correct
        /// </summary>
        /// <returns></returns>
        Rectangle GetInnerBounds();
		string GetDataInvalidMessage();

        IChartComponent ChartComponent
        {
            get;
            set;
        }
        string LayerID { get; set; }
        bool Visible
        {
            get;
            set;
        }
        Hashtable Grid
        {
            get;
            set;
        }
    }

    /// <summary>
    /// specifies the format of the data that will be passed along with the axis for mapping
    /// ItemRowLabeling specifies that the mapping will be ordered against
    /// the row labels
    /// ItemColumnLabeling specifies that the mapping will be ordered against the
    /// column labels
    /// The consumer of this enum would have to cast the object it passes with this
    /// enum. ie, if NumericTimeData is specified,
    /// the consumer would pass in a Date[] and then cast it to an object
    /// </summary>
    public enum LinearAxisType {
        NumericData
        ,ItemRowLabeling
        ,ItemColumnLabeling
    }

    public enum SetLabelAxisType {
        GroupBySeries
        ,ContinuousData
        ,DateData
        ,SetDataAssociated
    }
}
