/*
 * Renders a SceneGraph of primitives onto a Graphics. By default that Graphics is an owned 24bpp
 * bitmap, which is recreated when the requested size changes and otherwise cleared to BackColor.
 * RenderSceneGraph sorts the scene and walks it in order. 2D primitives are drawn at once through
 * graphics2d, while 3D primitives are only recorded into graphics3d's program. Epoch primitives
 * act as control instructions: they flush the recorded 3D work to device3d, set its viewport and
 * modes, paint the shadow scene in place, or ask the next flush to calculate bounds. Whatever 3D
 * work remains after the walk is flushed at the end.
 */
using System;
using System.Collections;
using System.Drawing;		// for drawing primitives
using Infragistics.UltraChart.Core;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Resources;


namespace Infragistics.UltraChart.Render
{	
	/// <summary>
	/// Summary description for ChartRender.
	/// </summary>
	public class ChartRender : IDisposable
	{				
		/// <summary>
		/// Passed to the 3D device when it is constructed.
		/// </summary>
		IChartComponent component;
		public FENNEBEXDevice3D device3d;
		FENNEBEXGraphics3D graphics3d;
		FENNEBEXGraphics2D graphics2d;		
		/// <summary>
		/// Owned bitmap that the three-argument RenderChart draws into; GetImage hands out clones
		/// of it.
		/// </summary>
		public Bitmap chartImage;
		/// <summary>
		/// Bound to chartImage; CreateChartBitmap disposes and recreates both together, so they
		/// always refer to the same bitmap.
		/// </summary>
		private Graphics localGraphics;

		/// <summary>
		/// This is the utility used by the VectorRenderEngine to provide a 3-Dimentional functional
		/// environment.
		/// </summary>
		public ChartRender( IChartComponent component )
		{
			this.component = component;
			// Starts at 500x500. Field initializers have already run, so this first clear uses
			// Transparent.
			CreateChartBitmap(500,500);
			graphics2d = new FENNEBEXGraphics2D();
			graphics3d = new FENNEBEXGraphics3D();
			device3d = new FENNEBEXDevice3D( this.component );
			// The device shares the same 2D drawing object that PaintPrimitive uses, so it draws
			// onto whatever Graphics RenderSceneGraph assigns to graphics2d.G.
			device3d.Graphics2D = this.graphics2d;
		}

		//--- Dispose                     ------------------------------------------
		
		public void Dispose()
		{
			if (chartImage!=null)
				chartImage.Dispose();

			if (graphics2d!=null) graphics2d.Dispose();
			if (graphics3d!=null) graphics3d.Dispose();

			// Whatever scene was assigned through ShadowScene is disposed here, so callers must
			// not use it after Dispose.
			if (this.oShadowScene != null) oShadowScene.Dispose();

			if (localGraphics!=null) localGraphics.Dispose();

		}

		private SceneGraph oShadowScene = null;

		//--- ShadowScene                 ------------------------------------------

		public SceneGraph ShadowScene
		{
			get { return oShadowScene; }
			set { oShadowScene = value; }
		}


		//--- RenderChart                 ------------------------------------------

		public void RenderChart( SceneGraph scene, int sceneWidth, int sceneHeight )
		{
			if ( scene == null )
				return;
						
			if (scene.Count == 0)
				return;

			// The bitmap is reallocated only on a size change. For example, 500x500 followed by
			// 800x600 creates a new bitmap, and a repeated 800x600 call just resets and clears the
			// existing one.
			if (chartImage.Width != sceneWidth || chartImage.Height != sceneHeight)
			{
				CreateChartBitmap(sceneWidth, sceneHeight);
			}
			else
			{
				// Drops any clip left on this reused Graphics by an earlier render before clearing
				// it.
				localGraphics.ResetClip();
				localGraphics.Clear(mBackColor);
			}

			RenderChart(scene, sceneWidth, sceneHeight, localGraphics);
		}

		//--- RenderChart                 ------------------------------------------

		public void RenderChart( SceneGraph scene, int sceneWidth, int sceneHeight, Graphics g)
		{
			if ( scene == null )
				return;
						
			if (scene.Count == 0)
				return;

			RenderSceneGraph( scene, g );	
		}

		/// <summary>
		/// Paints a primitive using the most appropraite renderer.
		/// </summary>
		/// <param name="p"></param>
		private void PaintPrimitive( Primitive p )
		{
			try
			{
				// The first matching type test wins. Types that match no test are skipped
				// silently. Every exception from a draw call is swallowed, so the rest of the
				// scene still paints. The 3D branches only append to graphics3d's program and show
				// nothing until the next flush.
				if( p is Line )
					graphics2d.Draw((Line)p);
				else if( p is Text3D )
					graphics3d.DrawString3D((Text3D)p);
				else if( p is Text )
					graphics2d.Draw((Text)p);
				else if( p is Box )
					graphics2d.Draw((Box)p);
				else if( p is Ellipse )
					graphics2d.Draw((Ellipse)p);
				else if( p is PointSet )
					graphics2d.Draw((PointSet)p);
				else if( p is Symbol )
					graphics2d.Draw((Symbol)p);
				else if( p is Polygon )
					graphics2d.Draw((Polygon)p);
				else if( p is Polyline )
					graphics2d.Draw((Polyline)p);
				else if( p is Wedge )
					graphics2d.Draw((Wedge)p);
				else if( p is Arc )
					graphics2d.Draw((Arc)p);
				else if( p is ChartImage )
					graphics2d.Draw((ChartImage)p);
				else if( p is GraphicsContext )
					graphics2d.Draw((GraphicsContext)p);
				else if( p is IFGOFF )
					graphics3d.DrawOFF((IFGOFF)p, (PrimitiveShape)p);
				else if( p is Sphere )
					graphics3d.FillSphere3D((Sphere)p);
				else if( p is Box3D )
					graphics3d.DrawBox3D((Box3D)p);
				else if( p is Line3D )
					graphics3d.DrawLine3D((Line3D)p);
				else if( p is Wedge3D )
					graphics3d.DrawWedge3D((Wedge3D)p);
				else if( p is Polyline3D )
					graphics3d.DrawPolyline3D((Polyline3D)p);
			
			}
			catch (ArgumentException)
			{
			}
			catch (Exception)
			{
			}
		}
		
		/* vector graphics engine */
		public void RenderSceneGraph(SceneGraph scene, Graphics g)
		{
			// A null target is ignored just like a null scene, before any state is touched.
			if (scene == null || g == null)
				return;
			
			// For consistency we need to do AA here
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
		
			// presumes that all 3d primitives are below the initial
			// scene mode epoch
			// disambiguate if the primitives are 3d resolve.

			// sort the scene first
			scene.Sort();

			Primitive primitive;
			// gather one 3D branch and decode
		
			System.Collections.IEnumerator iter = scene.GetEnumerator();
			// The enumerator is reset before the first MoveNext, so the walk starts at the
			// beginning of the sorted scene.
			iter.Reset();

			// clear the 3d graphics environment
			device3d.init();
			graphics3d.init();
			graphics2d.G = g;

			while ( iter.MoveNext() )
			{
				primitive = (Primitive)iter.Current;

				// Epochs are never painted; the continue at the end of the switch skips
				// PaintPrimitive for them.
				if ( primitive is Epoch )
				{					
					// begin decoding epoch instructions					
					switch ( ( ( Epoch )primitive ).type )
					{
						// on a scene epoch, commit 3d for rendering and clear
						// maintain the 2D state of the instruction set
						case EpochType.SCENE:							

							// Flushes the 3D batch gathered since the last flush, then empties
							// both 3D stores for the next batch. Clearing calculateBB makes one
							// BOUNDS epoch apply to a single flush. 2D primitives drawn earlier in
							// the batch are already on g when the 3D batch is painted.
							device3d.Download( graphics3d );
							device3d.Paint(g, calculateBB);
							calculateBB = false;

							graphics3d.init();
							device3d.init();
							break;					
										
						case EpochType.VIEWPORT:
							// The payload must be a Rectangle; the cast is outside
							// PaintPrimitive's catch, so any other type throws out of this method.
							device3d.bounds = (System.Drawing.Rectangle)((Epoch)primitive).Payload;
							break;

						case EpochType.OBJECTWISE_SORTING_ON:
							device3d.ObjectWise = true;
							break;

						case EpochType.OBJECTWISE_SORTING_OFF:
							device3d.ObjectWise = false;
							break;

						case EpochType.FACE_CULLING_ON:
							device3d.FaceCulling = true;
							break;

						case EpochType.FACE_CULLING_OFF:
							device3d.FaceCulling = false;
							break;

						case EpochType.WIRE_FRAME_ON:
							device3d.WireFrame = true;
							break;

						case EpochType.WIRE_FRAME_OFF:
							device3d.WireFrame = false;
							break;

						case EpochType.POP_NEXT_SCENE:
							// The shadow scene is painted in place at this point in the walk and
							// is not sorted here, unlike scene.
							SceneGraph s = this.oShadowScene;

							if ( s != null )
							{
								// displays the shadow scene if one has been set
								foreach (Primitive p in s)
								{	
									PaintPrimitive(p);
								}
							}
							break;						

						case EpochType.BOUNDS:
							// Consumed by the next device3d.Paint call, whether that comes from a
							// SCENE epoch or the final flush.
							calculateBB = true;
							break;
						
							
					}
					continue;
				}				
				// paint the thing.
				PaintPrimitive(primitive);
			}

			// commit and release
			device3d.Download( graphics3d );
			device3d.Paint(g, calculateBB);
			calculateBB = false;
		}

		//--- GetImage                    ------------------------------------------

		public Bitmap GetImage()
		{
			// A clone lets the caller keep the image after CreateChartBitmap or Dispose frees
			// chartImage.
			return (Bitmap) chartImage.Clone();
		}

		//--- CreateChartBitmap           ------------------------------------------

		private void CreateChartBitmap(int width, int height)
		{
			if (chartImage!=null)
				chartImage.Dispose();

			if (localGraphics!=null)
				localGraphics.Dispose();

			// If either side is zero, both become 1. For example, a 300x0 request gives a 1x1
			// bitmap.
			if (width == 0 || height == 0)
			{
				width = 1;
				height=1;
			}
			chartImage = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			localGraphics = Graphics.FromImage(chartImage);
			localGraphics.Clear(mBackColor);
		}

		//--- BackColor                   ------------------------------------------

		public Color BackColor
		{
			get
			{
				return this.mBackColor;
			}
			set
			{
				this.mBackColor = value;
			}
		}

		/// <summary>
		/// Used when the bitmap is cleared; a change takes effect on the next clear.
		/// </summary>
		private Color mBackColor = Color.Transparent;
		/// <summary>
		/// Set by a BOUNDS epoch and reset after each device3d.Paint call.
		/// </summary>
		private bool calculateBB = false;

	}
}
