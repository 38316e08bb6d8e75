using System;
using System.Drawing;
using Infragistics.UltraChart.Shared.Styles;

using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Core.Primitives;

using Infragistics.UltraChart.Core.Util;

using Infragistics.UltraChart.Data;

namespace Infragistics.UltraChart.Core.Layers
{
	/// <summary>
	/// Summary description for SetAxis3D.
	/// </summary>
	public class SetAxis3D : Axis3D
	{
		private double	m_WindowInterval;				// ItemCount on the Scroll Data
		private double	m_WindowMinimum, 				// scroll window
					    m_WindowMaximum;

		internal SetLabelAxisType axisType;
		internal double barLength, barWidth;

		public override Object Minimum 
		{ 
			get { return dataMin; }
			set 
			{
				dataMin = Double.Parse(value.ToString());
				CorrectWindowMinMax();
			}
		}	
		public override Object Maximum 
		{ 
			get { return dataMax; }
			set 
			{
				dataMax = Double.Parse(value.ToString());
				CorrectWindowMinMax();
			}
		}	
		public override Object WindowMinimum 
		{ 
			get { return m_WindowMinimum; }
			set 
			{
				m_WindowMinimum = Double.Parse(value.ToString());
				CorrectScrollScale();
			}
		}	
		public override Object WindowMaximum 
		{
			get { return m_WindowMaximum; } 
			set 
			{
				m_WindowMaximum = Double.Parse(value.ToString());
				CorrectScrollScale();
			}
		}	
		public override Object WindowInterval
		{ 
			get { return m_WindowInterval;}
			set 
			{
				m_WindowInterval = Double.Parse(value.ToString());
				if (m_WindowInterval > (double) WindowRange)
					m_WindowInterval = (double) WindowRange;
			}
		}
		public override Object WindowRange
		{
			get { return (m_WindowMaximum - m_WindowMinimum); }
		}
		public override Object TotalRange
		{
			get { return (dataMax - dataMin); }
		}
		public override double IntervalPercentageWindow
		{
			get { return (m_WindowInterval * 100.0) / (double) WindowRange; }
			set { m_WindowInterval = value * (double) WindowRange / 100.0; }
		}
		public override double IntervalPercentageTotal
		{
			get { return (m_WindowInterval * 100.0) / (double) TotalRange; }
			set { m_WindowInterval = value * (double) TotalRange / 100.0; }
		}
		public override void IntervalCountWindow(int n)
		{
			m_WindowInterval = (double) WindowRange / n;
		}
		public override void IntervalCountTotal(int n)
		{
			m_WindowInterval = (double) TotalRange / n;
		}
		public override void IntervalFit(double totalWidth, double itemWidth)
		{
			this.WindowInterval = (double) TotalRange * itemWidth / totalWidth;
		}

		private void CorrectScrollScale()
		{	// Calculate Scale and Scroll values for the scroll window
			m_Scale = (double) WindowRange/ (double) TotalRange;
			m_Scroll = ((1-m_Scale) * (double) TotalRange == 0) ? 0 : (m_WindowMinimum - dataMin) / ((1-m_Scale) * (double) TotalRange);
		}

		protected override void CorrectWindowMinMax()
		{	// Calculate scroll min/max for the scroll window
			m_WindowMinimum = dataMin + m_Scroll * (1-m_Scale) * (double) TotalRange;
			m_WindowMaximum = m_WindowMinimum + m_Scale * (double) TotalRange;
		}

		/// <summary>
		/// Maps the DataValue to the screen domain
		/// </summary>
		/// <param name="d_i"></param>
		/// <returns></returns>
		public override double Map(Object d_i)
		{
			double realData = Double.Parse(d_i.ToString());
			double returnValue = m_WindowMinimum;

			// if we find out the type of Ruler, calculate the mapVaue corresponding to the data item
			// by using different Algorithms.
			if(this.RulerType == NumericAxisType.Logarithmic)
			{
				returnValue = logmap(realData);;
			}
			else
			{
				returnValue = linear(realData);
			}

			return returnValue;
		}

		/// <summary>
		/// calculate the position parameter for a linear axis
		/// </summary>
		/// <param name="d_i"></param>
		/// <returns></returns>
		private double linear(double d_i)
		{   // Map Data Item to screen
			return MapMinimum + MapRange * (d_i - this.m_WindowMinimum) / (double)WindowRange;  
		}

		/// <summary>
		/// calculate the position parameter for a logarithmic axis
		/// </summary>
		/// <param name="d_i"></param>
		/// <returns></returns>
		private double logmap(double d_i)
		{
			// Logarithmic axis can handle values below zero.
			double tmpData = (d_i==0) ? 1 : Math.Log(
						Math.Abs(d_i),
						LogBase
						);		//OPTIMIZED
			return MapMinimum + MapRange * ((tmpData - Exponent_min) / Exponent_Range);  
		}

		/// <summary>
		/// Maps a the position parameter back to a Data value
		/// </summary>
		/// <param name="d_i"></param>
		/// <returns></returns>
		public override Object MapInverse(double d_i)
		{	// Map screen to Data
			Object returnObj;
			if(this.RulerType==NumericAxisType.Logarithmic)
			{
				returnObj = logmapInverse(d_i);
			}
			else // Default NumericAxisType.Linear
			{
				returnObj = linearInverse(d_i);
			}
			return returnObj;
		}

		/// <summary>
		/// calcuate the value of the data from the position parameter for linear axes.
		/// </summary>
		/// <param name="m_i"></param>
		/// <returns></returns>
		private double linearInverse(double m_i)
		{
			return m_WindowMinimum + (m_i - MapMinimum) *  (double)  WindowRange / MapRange;
		}

		/// <summary>
		/// calculate the value of the data form the position parameter for logarithmic axes
		/// </summary>
		/// <param name="d_i"></param>
		/// <returns></returns>
		private double logmapInverse(double d_i)
		{
			// Convert the position back to an exponent, then raise the log base to it.
			double tmpData = Exponent_min + Exponent_Range * ((d_i - MapMinimum) / MapRange);
			return Math.Pow(LogBase, tmpData);  
		}
		
		/// <summary>
		/// check to see if an item is in the visible window.
		/// </summary>
		/// <param name="d_i"></param>
		/// <returns></returns>
		public override bool ItemVisible(Object d_i)
		{
			double realData = Double.Parse(d_i.ToString());
			return (realData >= m_WindowMinimum  &&  realData <= m_WindowMaximum);
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="component"></param>
		/// <param name="core"></param>
		/// <param name="axisNumber"></param>
		/// <param name="AxisTypePara"></param>
        public SetAxis3D(Infragistics.UltraChart.Resources.IChartComponent component, ChartCore core, AxisNumber axisNumber, SetLabelAxisType AxisTypePara) : base(component, core, axisNumber)
		{
			axisType	= AxisTypePara;
		}

		/// <summary>
		/// populate layers in the scene graph
		/// </summary>
		/// <param name="scene"></param>
		public override void FillSceneGraph(SceneGraph scene) //Predominantly used for horizontal axis
		{
			
			base.FillSceneGraph(scene);

			// set start and end points of axis
			Vector3D minMaxAxis = Vector3D.sub(this.endPoint, this.startPoint);
			int maxValue = (int) minMaxAxis.length();

			Vector3D step = minMaxAxis.normalize();
			
			//Calculate barWidth and barLength usign the setDataItemWidth function.
			if((this.Core.ChartType) == ChartType.Bar || (this.Core.ChartType) == ChartType.ChartOfAccounts)  // bar is rotated for barChart
			{
				barWidth = Axis.setDataItemWidth(this.data.GetColumnCount(), this.data.GetColumnCount(), 0, 0, maxValue);
			} 
			else 
			{
				barWidth = Axis.setDataItemWidth(this.data.GetColumnCount(), this.data.GetRowCount(), 0, 0, maxValue);
			}
			barLength = Axis.setDataItemWidth(data.GetRowCount(), data.GetRowCount(), 0, 0, maxValue);

			//itemIndex is used as the index for setting the DataItems along the axis.
			//It is set ot either Row index or Col index depending on x or z-axis. 

			for(int i = 0; i < ItemCount; ++i)
			{
				int itemIndex ;
				itemIndex= Axis.setDataItemLinear(ItemCount-1, ItemCount, 0, 0, maxValue, i);

				// Fix for the X-Axis for a bar chart and setLabelAxisType[data] = true;
				if(this.axisNumber == AxisNumber.X_Axis && axisType == SetLabelAxisType.SetDataAssociated)	// if axisType is setDataAssociated && Xaxis
				{
					itemIndex = Axis.setDataItemLinear(data.GetColumnCount(), 1, 0, 0, maxValue, i) ;
				}
				else if (this.axisNumber == AxisNumber.Y_Axis && axisType == SetLabelAxisType.SetDataAssociated) 
				{ 
					itemIndex = Axis.setDataItemLinear(ItemCount, ItemCount, 0, 0, maxValue, i);
				}
				//This involves the Case for Pie Chart.
				else if (this.axisNumber == AxisNumber.Z_Axis && axisType == SetLabelAxisType.SetDataAssociated)
				{	//the ItemCount = row, set row as items along Z-Axis
					itemIndex = Axis.setDataItemLinear(ItemCount, ItemCount, 0, 0, maxValue, i);
				}
				else if (this.axisNumber == AxisNumber.Y_Axis)
				{
					if((this.Core.ChartType) == ChartType.Bar || (this.Core.ChartType) == ChartType.ChartOfAccounts)
					{
						itemIndex = Axis.setDataItemLinear(ItemCount, ItemCount, 0, 0, maxValue, i);
					}
				}
				
				//Calculate the vector3D point where strokes should be drawn.
				Vector3D ptl = Vector3D.add(this.startPoint, Vector3D.scale(itemIndex, step));

				//if yAxis and SetLabelAxisType is SetDataAssociated, the Z offsets to proper position.
				if(this.axisNumber== AxisNumber.Y_Axis && axisType==SetLabelAxisType.SetDataAssociated)
				{
					if((this.Core.ChartType) != ChartType.Bar && (this.Core.ChartType) != ChartType.ChartOfAccounts)
					{
						ptl.z = ptl.z + ((float)this.barLength / 2);
					}
				}
				//if yAxis SetLabelAxisType is SetDataAssociated, set the y position properly.
				if(this.axisNumber == AxisNumber.Y_Axis)
				{
					if((this.Core.ChartType) == ChartType.Bar || (this.Core.ChartType) == ChartType.ChartOfAccounts)
					{
						ptl.y = ptl.y + ((float)this.barWidth / 2);
					}
				}
				//if axis is Xaxis sets Xposition properly.
				if(this.axisNumber==AxisNumber.X_Axis && axisType==SetLabelAxisType.SetDataAssociated)
				{
					ptl.x = ptl.x + ((float)this.barWidth / 2);
				}
				//Set Z value properly for PieChart
				if(this.axisNumber == AxisNumber.Z_Axis && axisType == SetLabelAxisType.SetDataAssociated)
				{	// set z value
					ptl.z = ptl.z + ((float)this.barLength / 2);
				}

				//Draw grid-lines etc. if axis visible is set.
				// If Major grid lines visible call drawSpan()
				if((this.drawingStyle & AxisStyle.MajorGridLineVisible) >0)
				{	
					//Calls drawSpan() to draw the grid-lines, then we draw our ticks lines here.	
					this.drawSpan(scene, ptl);
				}

				//Set the data-tick/joint properly..
				Object studentLabel = null;

                //There is no string label specified for the tick. The default tick will be
				//an Index value incremented ic sequence. These indexes will be set as their stroke tick names.
				if(strLabels==null)
				{	// show numbers instead.						
					studentLabel = i.ToString("#0.0");	
					studentLabel = data.GetColumnLabel(i);
				}
				else if(i < strLabels.Length)
				{	// the data string for the strokes is specified, use it.
					studentLabel = strLabels[i];
				}

				String formattedLabel;
                //Call drawLabel to draw Strokes and their names..
				if((this.drawingStyle & AxisStyle.MajorLabelVisible)>0)
				{	
					this.ChartCore.Environment[DefaultConstants.ENV_ITEM_LABEL] = studentLabel;
					this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = (double) i;
					this.ChartCore.Environment["LABEL_RENDER_LOCATION"] = LabelRenderLocation.AxisMajorLabel;

					formattedLabel = LabelFormatter.replaceKeywords(this.Core.Environment, this.itemLabelFormat);

					drawLabel(scene, ptl, formattedLabel);
				}

				Color bucket = Color.FromArgb(this.majorGridLineColor.A, this.majorGridLineColor.R, this.majorGridLineColor.G, this.majorGridLineColor.B);

				// Draw tiny balls as the tick marks on axis only if specified
				if((this.drawingStyle & AxisStyle.AxisLineVisible) > 0) 
				{
					Sphere dot = new Sphere(ptl, (float)(this.lineThickness + 2), bucket, bucket);
					dot.Path =  Path;
					scene.Add(dot);
				}
			}


		}
	}
}
