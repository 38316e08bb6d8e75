using System;
using System.Collections;
using System.Drawing;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Core.Util;

namespace Infragistics.UltraChart.Core.Layers
{
	/// <summary>
	/// Creates a new instance of a BubbleLayer and fills it with bubbles (secondary part of the drawing).
	/// 
	/// Needs:
	///	list of data series
	/// array of colors (tied to data series)
	/// axes grids (to know whether we shoud be going right to left or up to down)
	/// 
	/// Output:
	///	needed SortedList of bubbles, each with a location, radius, and name
	/// </summary>
	/// <seealso cref="ChartLayer"/>
	/// <seealso cref="ArrayList"/>
	/// <seealso cref="Color"/>
	public class BubbleLayer : XYChartLayer
	{
		Infragistics.UltraChart.Resources.Appearance.ChartTextAppearance unmatchableChartTextAppearance;
		System.Collections.Queue labelQueue;
		protected NullHandling nullHandler = NullHandling.DontPlot;
		private ArrayList sortedKeys = null;
		private ArrayList sortedBubbles = null;

		public BubbleLayer(IChartComponent component, ChartCore core)
			: base(component, core)
		{
			unmatchableChartTextAppearance = new ChartTextAppearance(component, int.MinValue, 0, false, DefaultConstants.D_ChartTextFont, Color.Black, string.Empty, StringAlignment.Center, StringAlignment.Center, 0);
			labelQueue = new System.Collections.Queue();
		}

		public override ChartAppearance GetAppearance()
		{
			return component.GetChartAppearance(ChartAppearanceTypes.BubbleChart);
		}

		public override void SetupDataFilter()
		{
			base.SetupDataFilter();
		}


		#region validation methods
		protected override void ValidateDataForChart()
		{
			base.ValidateDataForChart();

			if( !this.ColorCueColumnIsValid() )
				this.dataIsValid = false;
		}

		/******************************************************************* 
		 * Function : DataInvalidMessage
		 * Purpose  : Return a message telling the user what makes the chart invalid
		 ******************************************************************/
		public override string GetDataInvalidMessage()
		{
			string sDataInvalid = SR.GetString("SR_9");
			if( !this.ColorCueColumnIsValid() )
				sDataInvalid = SR.GetString("SR_35");

			return sDataInvalid;
		}

		// returns the BubbleChartAppearance
		private BubbleChartAppearance GetBubbleAppearance()
		{
			AppearanceBase appBase = this.GetAppearance();
			return appBase as BubbleChartAppearance; 
		}

		private int GetRealColorCueColumn()
		{
			return ((IChartDataFilter)data).GetFilteredColumnNumber(GetBubbleAppearance().ColorCueColumn);
		}
		private bool ColorCueColumnIsValid()
		{
			return (GetBubbleAppearance().ColorCueColumn <= -1) 
				|| (GetRealColorCueColumn() > -1);
		}
		#endregion validation methods

		#region Scene Graph creation methods

		/// <summary>
		/// Draws a circle per row at its X and Y values, its area in proportion to the radius (Z)
		/// column and its colour from the colour cue column when one is set; the largest circles
		/// are drawn first so that smaller ones stay in sight.
		/// </summary>
		public override void FillSceneGraph(SceneGraph scene)
		{
			base.FillSceneGraph(scene);
			BubbleChartAppearance bca = this.GetBubbleAppearance();
			IChartDataFilter filter = (IChartDataFilter)data;
			int cx = filter.GetFilteredColumnNumber(bca.ColumnX);
			int cy = filter.GetFilteredColumnNumber(bca.ColumnY);
			int cz = filter.GetFilteredColumnNumber(bca.ColumnZ);
			int cue = bca.ColorCueColumn > -1 ? this.GetRealColorCueColumn() : cz;
			int rowCount = data.GetRowCount();

			IAdvanceAxis X = (IAdvanceAxis)Grid["X"];
			IAdvanceAxis Y = (IAdvanceAxis)Grid["Y"];
			X.MapMinimum = outerBounds.Left;
			X.MapMaximum = outerBounds.Right;
			Y.MapMinimum = outerBounds.Bottom;
			Y.MapMaximum = outerBounds.Top;
			X.Minimum = data.GetDataMinColumn(cx);
			X.Maximum = data.GetDataMaxColumn(cx);
			Y.Minimum = data.GetDataMinColumn(cy);
			Y.Maximum = data.GetDataMaxColumn(cy);

			double zMax = Math.Max(Math.Abs(data.GetDataMaxColumn(cz)), Math.Abs(data.GetDataMinColumn(cz)));
			double maxRadius = Math.Min(outerBounds.Width, outerBounds.Height) / 10.0;
			ChartSortType direction = ChartSortType.Descending;

			this.labelQueue = this.GetSortedChartTextQueue(bca.ChartText);
			ChartTextAppearance nextChartText = this.GetNextChartText(this.labelQueue);
			this.InitSortedBubbles(rowCount, direction);

			for (int row = 0; row < rowCount; row++)
			{
				double x = data.GetValue(row, cx);
				double y = data.GetValue(row, cy);
				double z = data.GetValue(row, cz);
				int radius = Math.Max(1, (int)(zMax > 0 ? maxRadius * Math.Sqrt(Math.Abs(z) / zMax) : maxRadius));
				Point center = new Point((int)X.Map(x), (int)Y.Map(y));

				Ellipse bubble = new Ellipse(center, radius);
				bubble.fillColor = colorModel.getFillColor(row, cue, data.GetValue(row, cue));
				bubble.drawColor = colorModel.getOutlineColor(row, cue, data.GetValue(row, cue));
				bubble.Row = row;
				bubble.Column = cz;
				bubble.Value = new object[] { x, y, z };
				bubble.Caps = PCaps.All;
				bubble.Chart = this.ChartCore.ChartType;
				bubble.Layer = this;
				bubble.Path = this.Path;

				this.AddToSceneGraph(scene, bubble, radius, center, ref nextChartText, direction);
			}
			this.ProcessDeferredPrimitives(scene);
		}


		private void InitSortedBubbles(int rowCount, ChartSortType direction)
		{
			//we are in overlay mode, and we need to sort, create new arraylist
			if (null != sortedBubbles)
			{
				sortedBubbles.Clear();
				sortedKeys.Clear();
			}

			if (ChartSortType.None != direction)
			{
				sortedBubbles = new ArrayList(rowCount);
				sortedKeys = new ArrayList(rowCount);
			}
			else
			{
				sortedBubbles = null;
				sortedKeys = null;
			}

		}


		/// <summary>
		/// Body of largeNumberOfBubblesWithSort for loop
		/// </summary>
		private void AddSortedBubble(PrimitiveShape bubble, double radius, 
			ref ChartTextAppearance nextChartText, Point textDrawPoint, 
			ChartSortType direction)
		{
			this.sortedBubbles.Add(bubble);
			RadiusKey rk = new RadiusKey(radius, sortedBubbles.Count-1, direction);
						
			BubbleChartAppearance bca = this.GetBubbleAppearance();
			for (int i=0; i<bca.ChartText.Count; i++)
			{
				//if the ChartTextAppearance matches the Row we are on
				if (bca.ChartText[i].Match(bubble.Row, bubble.Column) && bca.ChartText[i].Visible)
				{
					rk.Adornments.Enqueue(bca.ChartText[i]);
					rk.Adornments.Enqueue(textDrawPoint);
				}
			}

			sortedKeys.Add(rk);
		}// largeNumberOfBubblesWithSort for loop


		private void AddToSceneGraph(SceneGraph scene, PrimitiveShape bubble, 
			double radius, Point textDrawPoint, ref ChartTextAppearance nextChartText,
			ChartSortType direction)
		{
			if (ChartSortType.None == direction)
			{
				//we are drawing back to front
				scene.Add(bubble);

				BubbleChartAppearance bca = this.GetBubbleAppearance();

				for (int i=0; i<bca.ChartText.Count; i++)
				{
					//if the ChartTextAppearance matches the Row we are on
					if (bca.ChartText[i].Match(bubble.Row, bubble.Column) && bca.ChartText[i].Visible)
					{
						this.putText(bubble, scene, bca.ChartText[i], textDrawPoint);
					}
				} 
			}
			else 
			{
				//we are in overlay mode, and we need to sort
				AddSortedBubble(bubble, radius, ref nextChartText, textDrawPoint, direction);
			}
		}//addToSceneGraph

		/// <summary>
		/// If we are in overlay mode, our bubbles will have been sorted
		/// along with their text boxes. We simply draw all of them in this method
		/// </summary>
		private void ProcessDeferredPrimitives(SceneGraph scene)
		{
			ChartTextAppearance cta = unmatchableChartTextAppearance;
			
			Point textDrawPoint = new Point(0,0);

			if (null != sortedBubbles && sortedBubbles.Count > 0)
			{
				sortedKeys.Sort();
				
				int tpid;
				PrimitiveShape bubble;

				foreach(object o in sortedKeys)
				{
					try 
					{
						tpid = (o as RadiusKey).BubbleID;
						bubble = (PrimitiveShape) sortedBubbles[tpid];
					
						scene.Add(bubble);

						while ((o as RadiusKey).Adornments.Count >= 2)
						{
							try 
							{
								cta = (ChartTextAppearance) ((o as RadiusKey).Adornments.Dequeue());
								textDrawPoint = (Point) ((o as RadiusKey).Adornments.Dequeue());
								putText(bubble, scene, cta, textDrawPoint);
								
							}
							catch (System.InvalidCastException cast)
							{
								(o as RadiusKey).Adornments.Clear();
							}
						} //while Adornment queue has pairs...
					} 
					catch (InvalidCastException cast)
					{
					}
				} // foreach key		
			} // if we have sorted bubbles
		} // ProcessDeferredPrimitives
		
		/// <summary>
		/// Gives the current chart text queue from the collection. 
		/// </summary>
		/// <param name="collection"></param>
		/// <returns></returns>
		private Queue GetSortedChartTextQueue(ChartTextCollection collection)
		{
			Queue labelQueue;
			// since we only get ChartTextAppearance objects from a 
			// BubbleChartAppearance's ChartTextCollection > convert that collection
			// to an arraylist so that we may sort it.  Create a 
			// Queue from it, so that we preserve the semantics
			// of the code that already existed
			if (collection.Count > 0)
			{
				ArrayList ctaAL = new ArrayList(collection);
				ctaAL.Sort();
				labelQueue = new Queue(ctaAL);
			}
			else
				labelQueue = new Queue();
			
			return labelQueue;
		}

		private ChartTextAppearance GetNextChartText(Queue sortedChartTextQ)
		{
			ChartTextAppearance nextCTA = unmatchableChartTextAppearance;
			if (sortedChartTextQ.Count > 0)
			{
				try
				{
					nextCTA = sortedChartTextQ.Dequeue() as ChartTextAppearance;
				}
				catch(InvalidCastException cast)
				{
				}
									
				if (!nextCTA.Visible)
				{
					nextCTA = unmatchableChartTextAppearance;
					sortedChartTextQ.Clear();
				}
			}

			return nextCTA;
		}


		/// <summary>
		/// Adds Text box to primitive text. Bubble information is superfluous!
		/// </summary>
		/// <param name="primitiveShape"></param>
		/// <param name="scene"></param>
		/// <param name="chartTextAppearance"></param>
		/// <param name="textDrawPoint"></param>
		private void putText(PrimitiveShape primitiveShape, SceneGraph scene,
			ChartTextAppearance chartTextAppearance, System.Drawing.Point textDrawPoint)
		{	
			String labelString = chartTextAppearance.ItemFormatString;
			
			labelString = DrawBubbleSpecificToolTips(labelString, (object[])(primitiveShape.Value));

			String formattedString = LabelFormatter.replaceKeywords(this.Core.Environment, labelString);
			
			SizeF size = Platform.GetStringSizePixels(formattedString, chartTextAppearance.ChartTextFont);
			float measuredStringWidth = size.Width;
			float measuredStringHeight = size.Height;

			LabelStyle label = new LabelStyle();
			label.Font = chartTextAppearance.ChartTextFont;
			label.FontColor = chartTextAppearance.FontColor;
			label.VerticalAlign = chartTextAppearance.VerticalAlign;
			label.HorizontalAlign = chartTextAppearance.HorizontalAlign;

			Text t = new Text(textDrawPoint, formattedString, label);
			scene.Add(t);
		}
		#endregion Scene Graph creation methods

		#region Custom Tooltip Methods

		//make bubble specific variables available for use in custom tooltips
		private String DrawBubbleSpecificToolTips(String toolTipFormatString, object[] x)
		{
			//we expose each of X, Y, Z individually
			ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE_X] = x[0];
			ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE_Y] = x[1];
			ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE_RADIUS] = x[2];
			//for backwards compatibility, set the data_value to Z value also.
			ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = x[2];

			return toolTipFormatString;
		}
		#endregion Custom Tooltip variables


		/// <summary>
		/// Subclass of IComparable which allows us to sort by bubble radii
		/// in either ascending or descending order
		/// </summary>
		internal class RadiusKey : IComparable
		{
			
			#region Comparison methods
			
			private delegate int CompareDeleg(object other); // declaration
			private CompareDeleg doComparison;
			
			double myRadius;
			int myBubbleID;
			Queue myAdornments;
			
			private int ResultToCompare(double rawDifference)
			{
				if (0 < rawDifference)
					return 1;
				else if (0 > rawDifference)
					return -1;
				else
					return 0;
			}

			private int CompareDescending(Object other)
			{
				double rawDifference = 0;
				try 
				{
					rawDifference = (((RadiusKey)other).Radius-myRadius);
				}
				catch {}
				return ResultToCompare(rawDifference);
			}

			private int CompareAscending(Object other)
			{
				double rawDifference = 0;
				try 
				{
					rawDifference = (myRadius-((RadiusKey)other).Radius);				
				}
				catch{}
				return ResultToCompare(rawDifference);
			}

			public int CompareTo(Object other)
			{
				return doComparison(other);
			}
			#endregion Comparison methods

			internal int BubbleID
			{
				get	{ return myBubbleID; }
			}
			
			internal double Radius
			{
				get	{ return myRadius; }
			}

			internal Queue Adornments
			{
				get { return myAdornments; }
			}

			internal RadiusKey(double zValue, int indexOfBubble, ChartSortType sortDirection)
			{
				myRadius = zValue;
				myBubbleID = indexOfBubble;
				myAdornments = new Queue();
				switch(sortDirection)
				{
					case ChartSortType.Ascending:
						doComparison = new CompareDeleg(this.CompareAscending);
						break;
					case ChartSortType.Descending:
						doComparison = new CompareDeleg(this.CompareDescending);
						break;
					default:
						doComparison = new CompareDeleg(this.CompareDescending);
						break;
				} // switch(this.chartSortType)
			} // RadiusKey constructor

		} // class RadiusKey


	} // BubbleLayer






}
