using System;
using System.IO;
using System.Collections;
using System.Drawing;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Core.Util;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Core.Primitives;
namespace Infragistics.UltraChart.Core.Layers
{

	#region Pie3DLayer Class

	/// <summary>
	/// Basic classes for rendering pie charts.
	/// </summary>
	public class Pie3DLayer : ChartLayer3D
	{
		public int Orientation = 2; // 0=>x, 1=>y, 2=>z
		public float PieThickness = 20;
		public Color InnerColor = Color.AliceBlue;

		double totalVal = 0;

		int sliceCount = 0;
		ArrayList othersArrayList = new ArrayList();

		/// <summary>
		/// cumulative total calculated for slices that do not have individual legend items
		/// </summary>
		protected double othersCumulativeTotal = 0;


		#region Constructor

		public Pie3DLayer(Infragistics.UltraChart.Resources.IChartComponent component, ChartCore core) : base(component, core) 
		{
		}

		#endregion Constructors


		#region Pie3DLayer OVERRIDES

		public override Infragistics.UltraChart.Resources.Appearance.ChartAppearance GetAppearance()
		{
			return component.GetChartAppearance(ChartAppearanceTypes.Pie);
		}

		public override void SetData(IChartData data)
		{
			base.SetData(data);
			sliceCount = -1;
		}

		public override void FillSceneGraph(SceneGraph scene)
		{
			base.FillSceneGraph(scene);

			DataAppearance da = (DataAppearance) component.GetChartAppearance(ChartAppearanceTypes.Data);
			double lowerBound = da.MinValue; 
			double upperBound = da.MaxValue; 
			bool useMinMaxBound = da.UseMinMax;


			totalVal = 0;
			PieChartAppearance pie = (PieChartAppearance) GetAppearance();
			PieThickness = pie.PieThickness;

			ColorAppearance ap = (ColorAppearance) component.GetChartAppearance(ChartAppearanceTypes.Color);
			if (ap.AlphaLevel < 230) 
			{
				scene.Add(Epoch.GetTypeOf(EpochType.FaceCullingOff));
				scene.Add(Epoch.GetTypeOf(EpochType.ObjectWise));
			} 
			else 
			{
				scene.Add(Epoch.GetTypeOf(EpochType.FaceCullingOn));
				scene.Add(Epoch.GetTypeOf(EpochType.FaceWise));
			}

			Point center = new Point(outerBounds.X+outerBounds.Width/2, outerBounds.Y+outerBounds.Height/2);
			sliceCount = 0;
			int dataColIndex = pie.ColumnIndex;

			int colCount = data.GetColumnCount();

			this.ChartCore.Environment["DATA_COLUMN"] = dataColIndex;

			IList brokenSlicesList = pie.GetOnlyExplicitlyBrokenSlices();

			IChartDataFilter filter = null;
			if(data is IChartDataFilter)
			{
				filter = (IChartDataFilter)data;
				int zz = filter.GetRawData().GetColumnCount();
				dataColIndex = filter.GetFilteredColumnNumber(pie.ColumnIndex);

				if(dataColIndex == -1)
				{
					dataColIndex = 0;
					pie.SetDataColumnIndex(dataColIndex);
				}
			}
			else if(data is ChartDemoData)
			{
				dataColIndex = DefaultConstants.D_PieChartDataColIndex;
			}

			int ItemCountPara = data.GetRowCount();
			
			double totalValue = 0;
			int i;
			for (i = 0; i < ItemCountPara; i++) 
			{
				totalValue += Math.Abs(data.GetValue(i, dataColIndex));
			}
			if(totalValue == 0)
			{
				AddTextLabelsToScene(scene, "0.0", pie, center, 0, 0);
				return;
			}

			totalVal = totalValue;

			string[] labelArray = new string[ItemCountPara];

			//label render location IS ALWAYS INSIDE for 3D Pie
            this.ChartCore.Environment["LABEL_RENDER_LOCATION"] = LabelRenderLocation.Inside;     

			for (i = 0; i < ItemCountPara; i++) 
			{
				
				this.ChartCore.Environment["DATA_ROW"] = i;
				this.ChartCore.Environment[DefaultConstants.ENV_ITEM_LABEL] = data.GetRowLabel(i);
				this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = data.GetValue(i, dataColIndex);
				this.ChartCore.Environment[DefaultConstants.ENV_PERCENT_VALUE] = Math.Abs(data.GetValue(i, dataColIndex))*100/totalValue;

				labelArray[i] = LabelFormatter.replaceKeywords(this.Core.Environment, pie.Labels.FormatString);
			}
	
			int hotSpotRadiusOffSet = 15;
			int exPanRadius         = 0;
			int radOffset           = exPanRadius+hotSpotRadiusOffSet;
			int radius              = (Math.Min(outerBounds.Width,outerBounds.Height)-radOffset)/2;                       
			radius = (radius*pie.RadiusFactor)/100;

			// angles for pie slices
			double startAngle = pie.StartAngle;

			double delTheta;
			int i1;
			bool isBrokenSlice = false;

            //determine if any one of the slice break parameters are set
			isBrokenSlice = pie.BreakAllSlices || pie.BreakOthersSlice || pie.BreakAlternatingSlices || brokenSlicesList != null && brokenSlicesList.Count > 0 ;
			
			double value = 0;

			int currentRow = 0;

			this.othersCumulativeTotal = 0;

			// create "others" holder arraylist
			this.othersArrayList.Clear();

            //add the slices
			for (i1 = 0; i1 < ItemCountPara; i1++)
			{
				//calculate the individual value
				value = data.GetValue(i1, dataColIndex);

				//track slice index
				int applicableBreakDataIndex = (filter!= null) ? filter.GetRealRowNumber(i1) : i1;

				//derive the percentage of the total
				double percent = (Math.Abs(value)*100/totalValue);

				//if the legend group has less that the specified "OthersPercent" then group this data together with the rest into an "Others"
				if( percent < pie.OthersCategoryPercent )
				{
					this.othersArrayList.Add(Math.Abs(value));
					this.othersCumulativeTotal = this.othersCumulativeTotal + Math.Abs(value);
					currentRow = i1;
					continue;
				}

                //calculate the next slice angle
				delTheta = startAngle + 180*Axis.dataToAngleLinear(0, totalValue, 0, 2*Math.PI, Math.Abs(value))/Math.PI;

				//if a slice is to be broken create a new epicenter whose thickness is reduced
				Point epiCenter = new Point(center.X, center.Y);
                int breakDistance = radius;

				if( isBrokenSlice)
					breakDistance = radius - (int)(pie.BreakDistancePercentage*(double)radius/100);


				if(pie.BreakAllSlices || (pie.BreakAlternatingSlices && i1%2==0) || (brokenSlicesList != null && brokenSlicesList.Count > 0 && 
                        brokenSlicesList.Contains(applicableBreakDataIndex))) 
				{
					epiCenter = Axis.angularToCartesianReverse(center, pie.BreakDistancePercentage,(delTheta+startAngle)*Math.PI/360);
				} 

				// compute offsets of vector3D corresponding to start point of epoch
				Vector3D s = new Vector3D();

				switch (Orientation)
				{
					case 0:
					case 1:
					case 2:
						s.x = epiCenter.X ;
						s.y = epiCenter.Y ;
						s.z = 0;
					break;
				}

                //get the slice fill and border colors
				Color fillColor = colorModel.getFillColor((int)i1, dataColIndex, value);

                //create the slice
				Wedge3D w = new Wedge3D(s, PieThickness, Orientation,(float)startAngle, (float)delTheta, breakDistance, fillColor, fillColor, 
					                colorModel.getOutlineColor((int)i1, dataColIndex, value)); 
				w.InnerColor = w.fillColor;

				w.Chart = ChartType.Pie;
				this.ChartCore.Environment["DATA_ROW"] = w.Row = i1;
				this.ChartCore.Environment["DATA_COLUMN"] = w.Column = dataColIndex;

				w.Caps = PCaps.Outline  | PCaps.Fill;
				w.Value = value;
				w.Layer = this;
				w.Path =  Path;

				if(useMinMaxBound)
				{
					if(lowerBound <= value && upperBound >= value)
                        scene.Add(w);
				}
				else
					scene.Add(w);   

				sliceCount++;

                //Always to be INSIDE for Pie
				this.ChartCore.Environment["LABEL_RENDER_LOCATION"] = LabelRenderLocation.Inside;

                // add text labels
				if(pie.Labels.Visible && pie.Labels.Format != PieLabelFormat.None) 
				{
					//determine the environment variables prior to the string formatting call
					this.ChartCore.Environment[DefaultConstants.ENV_ITEM_LABEL] = data.GetRowLabel(i1); 
					this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = value;
					w.Percent = this.ChartCore.Environment[DefaultConstants.ENV_PERCENT_VALUE] = percent;

					string text = LabelFormatter.replaceKeywords(this.Core.Environment, pie.Labels.FormatString);
					if(useMinMaxBound)
					{
						if(lowerBound <= value && upperBound >= value)
						{
							AddTextLabelsToScene(scene, text, pie, epiCenter, breakDistance, startAngle+delTheta);
						}
					}
					else
					{
							AddTextLabelsToScene(scene, text, pie, epiCenter, breakDistance, startAngle+delTheta);
					}
				}
				startAngle = delTheta;
			}

            //only need to break once for the "Others" slice
			if ( othersCumulativeTotal > 0 && pie.OthersCategoryPercent > 0)
			{
				double othersValuePercent = (Math.Abs(othersCumulativeTotal)*100/totalValue);
				delTheta = startAngle + 180*Axis.dataToAngleLinear(0, totalValue, 0, 2*Math.PI, Math.Abs(othersCumulativeTotal))/Math.PI;

				//if a slice is to be broken create a new epicenter whose thickness is reduced
				Point epiCenter = new Point(center.X, center.Y);
				int breakDistance = radius;
		
				if( isBrokenSlice )
					breakDistance = radius - (int)(pie.BreakDistancePercentage * (double)radius/100);

				if(pie.BreakAllSlices || pie.BreakOthersSlice) 
				{
					epiCenter = Axis.angularToCartesianReverse(center, pie.BreakDistancePercentage, (delTheta+startAngle)*Math.PI/360);
				}

				PointF txtPt = Axis.angularToCartesianReverse(epiCenter, breakDistance+20, startAngle+delTheta/2);

				//repeat for others slice
				Vector3D s1 = new Vector3D();
				switch (Orientation)
				{
					case 0:
					case 1:
					case 2:
						s1.x = epiCenter.X ;
						s1.y = epiCenter.Y ;
						s1.z = 0;
						break;
				}
			    
				Color fillColor = colorModel.getFillColor((int)currentRow, dataColIndex, value);

				Wedge3D wedge = new Wedge3D(s1, PieThickness, Orientation, (float)startAngle, (float)delTheta, breakDistance, fillColor, fillColor, 
					colorModel.getOutlineColor((int)currentRow, dataColIndex, value));
				wedge.Chart = ChartType.Pie;
				this.ChartCore.Environment["DATA_ROW"] = wedge.Row = ItemCountPara;//the separation
				this.ChartCore.Environment["DATA_COLUMN"] = wedge.Column = dataColIndex;
				this.ChartCore.Environment["ITEM_LABEL"] = pie.OthersCategoryText;

                wedge.Caps = PCaps.Outline  | PCaps.Fill;
				wedge.Value = othersCumulativeTotal;
				wedge.Layer = this;
				wedge.Path =  Path;

				if(useMinMaxBound)
				{
					if(lowerBound <= othersCumulativeTotal && upperBound >= othersCumulativeTotal)
                        scene.Add(wedge);
				}
				else
					scene.Add(wedge);   

				sliceCount++;

                //always to be INSIDE for Pie
				this.ChartCore.Environment["LABEL_RENDER_LOCATION"] = LabelRenderLocation.Inside;

				// add text labels
				if(pie.Labels.Visible && pie.Labels.Format != PieLabelFormat.None) 
				{
					//determine the environment variables prior to the string formatting call
					this.ChartCore.Environment[DefaultConstants.ENV_ITEM_LABEL] = pie.OthersCategoryText;
					this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = othersCumulativeTotal;
					wedge.Percent = this.ChartCore.Environment[DefaultConstants.ENV_PERCENT_VALUE] = othersValuePercent;

					string text = LabelFormatter.replaceKeywords(this.Core.Environment, pie.Labels.FormatString);
					if(text.Length < 1)
						text = SR.GetString("SR_19");
					if(useMinMaxBound)
					{
						if(lowerBound <= othersCumulativeTotal && upperBound >= othersCumulativeTotal)
						{
							AddTextLabelsToScene(scene, text, pie, epiCenter, breakDistance, startAngle+delTheta);
						}
					}
					else
					{
						AddTextLabelsToScene(scene, text, pie, epiCenter, breakDistance, startAngle+delTheta);
					}
				}
            	startAngle = delTheta;
			}

			Epoch epoch = Epoch.CalculateBB();
			epoch.Path = Path;
			scene.Add(epoch);

		}
		#endregion /* Pie3DLayer OVERRIDES */

		// convert radian to degree
		public double RadianToDegree(double theta)
		{
			double result = theta*180/Math.PI;

			while(result > 360) 
			{
				result-=360;
			}
			while(result < 0) 
			{
				result+=360;
			}
			return result;
		}

		// convert degree to radian
		public double DegreeToRadian(double degree)
		{
			return degree/180*Math.PI;
		}

		// Add text outlabels for a pie chart slice
		protected void AddTextLabelsToScene(SceneGraph scene, string labelStr, PieChartAppearance pieApp, Point center, int radius, double theta)
		{
			SizeF drawSize = Platform.GetStringSizePixels(labelStr, pieApp.Labels.Font);
			drawSize.Width += 2;
			drawSize.Height += 2;

			int drawBoxRadius = (int)Math.Sqrt(((drawSize.Width/2.0)*(drawSize.Width/2.0))+((drawSize.Height/2.0)*(drawSize.Height/2.0)));// half the width of the label

			//distance between the label and the pie chart radius
            int labelOffset = 10;

            //get the center of the label
			Point labelPoint = Axis.angularToCartesianReverse(center, radius+labelOffset+drawBoxRadius+30, theta*Math.PI/360);

			Rectangle box = new Rectangle(new Point((int)(labelPoint.X-drawSize.Width), (int)(labelPoint.Y-drawSize.Height)), drawSize.ToSize());
			LabelStyle is1 = new LabelStyle();

			is1.Font = pieApp.Labels.Font;
			is1.FontColor = pieApp.Labels.FontColor;
			is1.HorizontalAlign = StringAlignment.Center;
			is1.VerticalAlign = StringAlignment.Center;

            //we can use the environment Z valud to control Z order
			Vector3D v = new Vector3D(labelPoint.X, labelPoint.Y, 0);
			Text3D Label3d = new Text3D(v, labelStr, is1);

            //Add the Label leaders if they are enables
            //solid lines from the gravity center of the slice to the middle of the label's maximum radius
			if (pieApp.Labels.LeaderLinesVisible)  
			{
				Point gravityCenter = Axis.angularToCartesianReverse(center, radius/2, theta*Math.PI/360);
				Point sliceMiddle  = Axis.angularToCartesianReverse(center, radius+labelOffset+drawBoxRadius, theta*Math.PI/360);
				LineStyle lineStyle = new LineStyle();
				lineStyle.DrawStyle = pieApp.Labels.LeaderDrawStyle;
				lineStyle.EndStyle = pieApp.Labels.LeaderEndStyle; 
				Vector3D v1 = new Vector3D(gravityCenter.X, gravityCenter.Y, 1);
				Vector3D v2 = new Vector3D(sliceMiddle.X, sliceMiddle.Y, 1);
				Line3D line = new Line3D(v1, v2, lineStyle);
				line.PE.StrokeWidth = pieApp.Labels.LeaderLineThickness;
				line.Path = Path;
				scene.Add(line);
			}
			
            //add the border around the label
			Box b = new Box(new Rectangle(0,0,0,0), new LineStyle(LineCapStyle.None, LineCapStyle.None, pieApp.Labels.BorderDrawStyle));
			b.drawColor = pieApp.Labels.BorderColor;
			b.PE.StrokeWidth = pieApp.Labels.BorderThickness;
			b.fillColor = pieApp.Labels.FillColor;
			if(pieApp.Labels.BorderThickness == 0)
				b.drawColor = pieApp.Labels.FillColor;
			Label3d.Envelope = b;
			Label3d.Path = Path;
			scene.Add(Label3d);
		}

		/// <summary>
		/// get slice count
		/// </summary>
		/// <returns></returns>
		public int GetSliceCount()
		{
			return this.sliceCount;
		}

		/// <summary>
		/// get cumulative total of "Others" slice
		/// </summary>
		/// <returns></returns>
		public double GetOthersValue()
		{
			return othersCumulativeTotal ;
		}



		#region "Pasted overrides"

		public override string GetDataInvalidMessage()
		{
			return SR.GetString("SR_6");
		}

		public ArrayList GetOthersListValue()
		{
			return othersArrayList;
		}

		#endregion
	}//Pie3DLayer
	#endregion//Pie3DLayer Class
}
