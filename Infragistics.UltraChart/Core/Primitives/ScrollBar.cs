/*
 * Turns a scroll bar's end points and settings into scene primitives, with Scale as the scroller's
 * share of the track and Scroll as its place along it. FillSceneGraph is the entry point: a bar
 * built as 3D becomes Box3D and Line3D primitives along the p1-p2 axis, and otherwise boxes are
 * laid out in 2D with images from the shared static skin. A second 2D layout draws plain boxes and
 * polygon arrows with the ArrowPE, PlusPE and ScrollPE paint elements. Each box marked for hit
 * testing also gets a Path that extends this bar's Path.
 */
namespace Infragistics.UltraChart.Core.Primitives
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
    using Infragistics.UltraChart.Shared.Styles;
   using Infragistics.UltraChart.Resources.Appearance;

    /// <summary>
    /// Primitive representing a scroll bar.
    /// </summary>
	public class ScrollBar : PrimitiveShape
	{
      /// <summary>
      /// Shared by all ScrollBar instances and created once by InitSkin; the skinned 2D layout
      /// picks its box images from Elements by index, 0 through 9.
      /// </summary>
      public static Infragistics.UltraChart.Resources.ASkin sbskin;
      /// <summary>
      /// In the primitive layout ArrowPE paints the end buttons and triangles, PlusPE the plus and
      /// minus glyphs and the minus button, and ScrollPE the scroller.
      /// </summary>
      PaintElement _ArrowPE;
      PaintElement _PlusPE;
      PaintElement _ScrollPE;
      /// <summary>
      /// End points of the bar; the 2D layouts read only x and y, while the 3D layout runs its axis
      /// from _p1 to _p2.
      /// </summary>
      Vector3D _p1;
      Vector3D _p2;
      int _Cursor;
      bool _Enabled;
      float _LargeChange;
      float _SmallChange;
      float _Maximum;
      float _Minimum;
      bool _Visible;
      /// <summary>
      /// True lays the 2D bar out vertically, Thickness wide and as tall as the y distance between
      /// the ends; false lays it out horizontally.
      /// </summary>
      bool _Orientation;
      int _Thickness;
      /// <summary>
      /// _Scale is the share of the track the scroller covers and _Scroll moves it along the rest;
      /// Scroll 0 and 1 put it against opposite track ends, with vertical skinned bars placing 0 at
      /// the bottom.
      /// </summary>
      float _Scale;
      float _Scroll;
      /// <summary>
      /// Offsets across the 3D axis that give the boxes their extent, set through Width and Height.
      /// </summary>
      Vector3D w;
      Vector3D h;
      bool dimension = false;

		/// <summary>
		/// Defaults give a horizontal bar 15 pixels thick whose scroller covers 40 percent of the
		/// track at its midpoint; the 0.4 assignment to _Scale is the one that remains.
		/// </summary>
		public ScrollBar(bool ThreeD)
		{
         dimension = ThreeD;
			_p1 = new Vector3D();
         _p2 = new Vector3D();

         _Visible = true;
         _Enabled = true;
         _Scale = 1.0f;

         _Minimum = 0.0f;
         _Maximum = 10.0f;
         _SmallChange = 1.0f;
         _LargeChange = 2.0f;
         _Thickness = 15;
         _Scale = 0.4f;
         _Scroll = 0.5f;

         InitSkin();
		}

      /// <summary>
      /// Builds the skin from the bitmap resource only while sbskin is null, so later bars reuse
      /// it.
      /// </summary>
      private void InitSkin()
      {
         // initialize the skin if it does not exist already
         if(sbskin == null)
         {
            sbskin = new Infragistics.UltraChart.Resources.ScrollBarSkin(
               SR.GetBitmap("GR_BW"));
         }  
      }

      public PaintElement ArrowPE { get { return _ArrowPE; } set { _ArrowPE = value; } }
      public PaintElement PlusPE { get { return _PlusPE; } set { _PlusPE = value; } }
      public PaintElement ScrollPE { get { return _ScrollPE; } set { _ScrollPE = value; } }

		public Vector3D P1 { get { return _p1; } set { _p1 = value; } }
		public Vector3D P2 { get { return _p2; } set { _p2 = value; } }
		public int Cursor { get { return _Cursor; } set { _Cursor = value; } }
		public bool Enabled { get { return _Enabled; } set { _Enabled = value; } }
		public float LargeChange { get { return _LargeChange; } set { _LargeChange = value; } }
		public float SmallChange { get { return _SmallChange; } set { _SmallChange = value; } }
      public float Maximum { get { return _Maximum; } set { _Maximum = value; } }
		public float Minimum { get { return _Minimum; } set { _Minimum = value; } }
		public bool Visible { get { return _Visible; } set { _Visible = value; } }

		public bool Orientation { get { return _Orientation; } set { _Orientation = value; } }
		public int Thickness { get { return _Thickness; } set { _Thickness = value; } }
		public float Scale { get { return _Scale; } set { _Scale = value; } }
		public float Scroll { get { return _Scroll; } set { _Scroll = value; } }

		/// <summary>
		/// A 3D bar goes to FillSceneGraph3D; a 2D bar first makes sure the skin exists, then uses
		/// the skinned layout.
		/// </summary>
		public void FillSceneGraph(SceneGraph scene)
		{
			if (dimension)  
				this.FillSceneGraph3D (scene); 
			else 
         { InitSkin(); this.FillSceneGraph2D0 (scene); }
		}

      // FillSceneGraph2D0 - Draws a  2D scroll bar using resource files.
		void FillSceneGraph2D0 (SceneGraph scene)
		{  
			if (!_Visible)
				return;

			// get the drawing rectangle
			Rectangle sbRect  = new Rectangle (0,0,0,0);
			sbRect.X = (int) ((_p1.x < _p2.x) ? _p1.x : _p2.x);
			sbRect.Y = (int) ((_p1.y < _p2.y) ? _p1.y : _p2.y);
         if(_Orientation)
         {
            sbRect.Width = _Thickness;
            sbRect.Height = (int) Math.Abs (_p1.y - _p2.y);
         }
         else
         {
            sbRect.Width = (int) Math.Abs (_p1.x - _p2.x);
            sbRect.Height = _Thickness;
         }

			// the box sizes
			int boxWidth =_Thickness;
			int boxHeight =_Thickness;
			// Each end button is Thickness long unless two would not fit; then it takes half the
			// length. Example: a horizontal bar 20 wide and 15 thick gets 10-pixel buttons.
			if (_Orientation)
			{
				if (boxHeight*2 > sbRect.Height)
					boxHeight = sbRect.Height / 2;
			}
			else
			{
				if (boxWidth*2 > sbRect.Width)
					boxWidth = sbRect.Width / 2;
			}

			//calculate the scroll area (scroller plus background)
			
			// the top left box bounds
			Box tlBox = new Box (new Point (sbRect.X,sbRect.Y),boxWidth,_Thickness);

			// the bottom right box bounds
			Box brBox = new Box (
				new Point
				(
					(_Orientation)? sbRect.X:sbRect.X+boxWidth, 
					(_Orientation)? sbRect.Y+boxHeight:sbRect.Y
				),
				boxWidth,
				boxHeight
				);			

         // From the start end the skinned layout places the plus box, the minus box and tsBox, one
         // button length each, while bsBox sits flush with the far end; the scroller moves between
         // tsBox and bsBox.
         Box tsBox = new Box (
            new Point
            (
               (_Orientation)? sbRect.X:sbRect.X+ 2 * boxWidth,
               (_Orientation)? sbRect.Y + 2 * boxHeight:sbRect.Y
            ),
            boxWidth,
            boxHeight
            );

         Box bsBox = new Box (
            new Point
            (
               (_Orientation)? sbRect.X :  sbRect.Right - boxWidth,
               (_Orientation)? sbRect.Bottom - boxHeight : sbRect.Y
            ),
            boxWidth,
            boxHeight
            );

         // Paths identify each part; on vertical bars the far-end bsBox is named BoxTopLeft and
         // tsBox BoxBottomRight, the reverse of the horizontal naming.
         tlBox.Path = Path + ".Scale.Plus";
         brBox.Path = Path + ".Scale.Minus";
         if(_Orientation)
         {
            bsBox.Path = Path + ".Scroll.BoxTopLeft";
            tsBox.Path = Path + ".Scroll.BoxBottomRight";
         }
         else
         {
            tsBox.Path = Path + ".Scroll.BoxTopLeft";
            bsBox.Path = Path + ".Scroll.BoxBottomRight";
         }

         tlBox.Caps = tsBox.Caps = 
            brBox.Caps = bsBox.Caps = PCaps.HitTest | PCaps.Tooltip | PCaps.Skin;
         
         tlBox.Layer = brBox.Layer = tsBox.Layer = bsBox.Layer = this.Layer;

         tlBox.PE = brBox.PE = bsBox.PE = tsBox.PE = _ScrollPE;

         // Skin indices: 8 and 9 for plus and minus, 0 and 1 for a vertical bar's arrows, 2 and 3
         // for a horizontal one's; 4/5 and 6/7 below split the same way.
         tlBox.SE = sbskin.Elements[8];
			brBox.SE = sbskin.Elements[9];
			tsBox.SE = sbskin.Elements[_Orientation? 0 : 2];
			bsBox.SE = sbskin.Elements[_Orientation? 1 : 3];
        
			scene.Add (tlBox);
			scene.Add (brBox);			
			scene.Add (tsBox);			
			scene.Add (bsBox);


         // adjust the bounds of the scroll bar
         Rectangle barRect = sbRect;
         Point    drawPosition = new Point(sbRect.X, sbRect.Y);
         int      hw = _Thickness; 
         if(_Orientation)
         {
            if(hw*2 > barRect.Height)
               hw = barRect.Height/2;
            // The track is the height less 2*(Thickness+hw), measured up from the bottom. Example:
            // height 200, Thickness 15, Scale 0.4: track 140, scroller 56; Scroll 0 gives
            // drawPosition.Y 99 and a scroller from 129 to 185, just above the end box, while
            // Scroll 1 gives 45 to 101.
            barRect.Height = (int) (_Scale * (sbRect.Height - 2*(_Thickness + hw)));
            drawPosition.Y = (int)(sbRect.Y + sbRect.Height - barRect.Height - (_Thickness + hw) - (_Thickness + (1.0f - _Scale) * _Scroll * (sbRect.Height - 2 * (_Thickness + hw))));
            barRect.Y      = drawPosition.Y + hw*2;         
         }
         else
         {
            if(hw*2 > barRect.Width)
               hw = barRect.Width/2;
            barRect.Width = (int) (_Scale * (sbRect.Width - 2 *( _Thickness + hw)));
            // The same track measured from the left. Example: width 200, Thickness 15, Scale 0.4,
            // Scroll 0.5: track 140, drawPosition.X = 15 + 0.6*0.5*140 = 57, so the scroller spans
            // 87 to 143.
            drawPosition.X = (int) (sbRect.X + _Thickness + (1.0f-_Scale) * _Scroll * (sbRect.Width - 2*(_Thickness + hw)));
            barRect.X      = drawPosition.X + hw*2;         
         }


			// if bounds are not defined, don't render this scroll bar
			if ((barRect.Width>2) && (barRect.Height>2))
			{
				// draw scroll box
				Box scBox = new Box (barRect);
            scBox.SE = sbskin.Elements[_Orientation? 4 : 5 ];
				scBox.Caps = PCaps.HitTest | PCaps.Tooltip | PCaps.Skin;
				scBox.Path = Path + ".Scroll.Scroller";
				scBox.Layer = Layer;
            scBox.PE = _ScrollPE;
				scene.Add (scBox);
			}

            //the first scroll bar
            Rectangle t1Rect = new Rectangle(
                (_Orientation) ? tsBox.rect.Left : tsBox.rect.Right,
                (_Orientation) ? tsBox.rect.Bottom : tsBox.rect.Top,
                (_Orientation) ? tsBox.rect.Width : barRect.Left - tsBox.rect.Right,
                (_Orientation) ? barRect.Top - tsBox.rect.Bottom : tsBox.rect.Height);
			// if bounds are not defined, don't render this scroll bar
            if ((t1Rect.Width > 2) && (t1Rect.Height > 2))
			{
				// draw scroll box
                Box scBox = new Box(t1Rect);
                // Background from tsBox's far edge to the scroller's near edge; it vanishes when
                // the scroller sits against tsBox.
                scBox.SE = sbskin.Elements[_Orientation ? 6 : 7];
				scBox.Layer = Layer;
				scBox.Path = Path + ".Scroll.Background";
				// add it to the scene
				scene.Add (scBox);
			}

			// the second scroll bar
         Rectangle t2Rect = new Rectangle(
            (_Orientation) ? barRect.Left:barRect.Right,
            (_Orientation) ? barRect.Bottom:barRect.Top,
            (_Orientation) ? barRect.Width: bsBox.rect.Left-barRect.Right,
            (_Orientation) ? bsBox.rect.Top-barRect.Bottom:barRect.Height);

			// if bounds are not defined, don't render this scroll bar
         if ((t2Rect.Width>2) && (t2Rect.Height>2))
			{
				// draw scroll box
				Box scBox = new Box (t2Rect);
            scBox.SE = sbskin.Elements[_Orientation? 6 : 7];
				scBox.Layer = Layer;
				scBox.Path = Path + ".Scroll.Background";
				// add it to the scene
				scene.Add (scBox);
			}

		}
      // FillSceneGraph2D2 - Uses currently defined primitives instead of skin elements.
		void FillSceneGraph2D2 (SceneGraph scene)
		{  
			// Primitive-drawn 2D layout: FillSb adds background and arrow buttons, then the
			// scroller and, when room allows, plus and minus buttons that travel with it.
			if (!_Visible)
				return;

			// get the drawing rectangle
			Rectangle sbRect  = new Rectangle (0,0,0,0);
			sbRect.X = (int) ((_p1.x < _p2.x) ? _p1.x : _p2.x);
			sbRect.Y = (int) ((_p1.y < _p2.y) ? _p1.y : _p2.y);
         if(_Orientation)
         {
            sbRect.Width = _Thickness;
            sbRect.Height = (int) Math.Abs (_p1.y - _p2.y);
         }
         else
         {
            sbRect.Width = (int) Math.Abs (_p1.x - _p2.x);
            sbRect.Height = _Thickness;
         }

			//calculate the scroll area (scroller plus background)

         FillSb (sbRect, scene, "Scroll", drawColor);

         System.Drawing.Rectangle barRect = sbRect;
         Point    drawPosition = new Point(sbRect.X, sbRect.Y);
         int      hw = _Thickness; 
         if(_Orientation)
         {
            if(hw*2 > barRect.Height)
               hw = barRect.Height/2;
            barRect.Height = (int) (_Scale * (sbRect.Height - 2*(_Thickness + hw)));
            // Here position grows from the top for vertical bars too, and the travel term uses
            // height less 2*Thickness instead of the track length.
            drawPosition.Y = (int)(sbRect.Y  + _Thickness + (1.0f - _Scale) * _Scroll * (sbRect.Height - 2*(_Thickness)));
            barRect.Y      = drawPosition.Y + hw*2;         
         }
         else
         {
            if(hw*2 > barRect.Width)
               hw = barRect.Width/2;
            barRect.Width = (int) (_Scale * (sbRect.Width - 2 *( _Thickness + hw)));
            drawPosition.X = (int) (sbRect.X + _Thickness + (1.0f-_Scale) * _Scroll * (sbRect.Width - 2*(_Thickness)));
            barRect.X      = drawPosition.X + hw*2;         
         }

         if ((barRect.Width>2) && (barRect.Height>2))
         {
            // draw scroll box
            Box scBox = new Box (barRect);
            scBox.PE = _ScrollPE;
				scBox.Caps = PCaps.HitTest | PCaps.Tooltip | PCaps.Skin;
				scBox.Path = Path + ".Scroll.Scroller";
				scBox.Layer = Layer;
				scene.Add (scBox);
         }

         // Drawn only when hw exceeds 2 pixels. They start at drawPosition, 2*hw before the
         // scroller, so they move with it: tlBox holds the plus glyph, brBox one hw further the
         // minus glyph.
         if(hw > 2)
         {
            Box tlBox, plusBox, minusBox, brBox, brMinus;
            if(_Orientation)
            {
               tlBox = new Box(drawPosition, _Thickness, hw);
               // The plus glyph is two bars from the plus table: entries 0 to 3 give a bar narrow
               // in x and tall in y, entries 4 to 7 one wide in x and short in y, both scaled to
               // the button.
               plusBox = new Box(new Point((int)(drawPosition.X + _Thickness * plus[0]), (int)(drawPosition.Y + hw * plus[1])), (int)(_Thickness * plus[2]), (int)(hw * plus[3]));
               minusBox = new Box(new Point((int)(drawPosition.X + _Thickness * plus[4]), (int)(drawPosition.Y + hw * plus[5])), (int)(_Thickness * plus[6]), (int)(hw * plus[7]));
               brBox = new Box(new Point(drawPosition.X, drawPosition.Y + hw), _Thickness, hw);
               // The minus glyph reuses only the bar lying across the scroll direction, offset by
               // hw into brBox.
               brMinus = new Box(new Point((int)(drawPosition.X + _Thickness * plus[4]), (int)(drawPosition.Y + hw + hw * plus[5])), (int)(_Thickness * plus[6]), (int)(hw * plus[7]));
   
               }
            else
            {
               tlBox = new Box(drawPosition, hw, _Thickness);
               plusBox = new Box(new Point((int)(drawPosition.X + hw * plus[0]), (int)(drawPosition.Y + _Thickness * plus[1])), (int)(hw * plus[2]), (int)(_Thickness * plus[3]));
               minusBox = new Box(new Point((int)(drawPosition.X + hw * plus[4]), (int)(drawPosition.Y + _Thickness * plus[5])), (int)(hw * plus[6]), (int)(_Thickness * plus[7]));
               brBox = new Box(new Point(drawPosition.X + hw, drawPosition.Y), hw, _Thickness);
               brMinus = new Box(new Point((int)(drawPosition.X + hw + hw * plus[0]), (int)(drawPosition.Y + _Thickness * plus[1])), (int)(hw * plus[2]), (int)(_Thickness * plus[3]));
            }

            tlBox.Path = Path + ".Scale.Plus";
            brBox.Path = Path + ".Scale.Minus";

            // no special stroking and filling options needed for these two buttons
            tlBox.Caps = brBox.Caps = PCaps.HitTest | PCaps.Tooltip | PCaps.Skin;

            plusBox.PE = _PlusPE;
            minusBox.PE = _PlusPE;
            brMinus.PE = _PlusPE;
            brBox.PE = _PlusPE;

            tlBox.Layer = plusBox.Layer = minusBox.Layer = brBox.Layer = brMinus.Layer = Layer;

            scene.Add (tlBox);
            scene.Add(plusBox);
            scene.Add(minusBox);
            scene.Add(brBox);
            scene.Add(brMinus);
         }

		}

      /// <summary>
      /// Covers rect with a background in this bar's own PE, then adds an ArrowPE button at each
      /// end holding a triangle in color; Paths are built from prefix.
      /// </summary>
      private void FillSb(Rectangle rect, SceneGraph scene, string prefix, Color color)
      {
         Box b = new Box(rect);
         b.Path = Path + "." + prefix + ".Background";
         b.PE = PE;
         scene.Add(b);

         int boxWidth = Thickness;
         int boxHeight = Thickness;
         if (_Orientation)
         {
            if (boxHeight * 2 > rect.Height)
               boxHeight = rect.Height / 2;
         }
         else
         {
            if (boxWidth * 2 > rect.Width)
               boxWidth = rect.Width / 2;
         }

         //calculate the scroll area (scroller plus background)

         // the top left box bounds
         Box tlBox = new Box(new Point(rect.X, rect.Y), boxWidth, Thickness);

         // the bottom right box bounds
         Box brBox = new Box(
            new Point
            (
               (_Orientation) ? rect.X : rect.Right - boxWidth,
               (_Orientation) ? rect.Bottom - boxHeight : rect.Y
            ),
            boxWidth,
            boxHeight
            );

         tlBox.Path = Path + "." + prefix + ".BoxTopLeft";
         brBox.Path = Path + "." + prefix + ".BoxBottomRight";
         tlBox.PE = brBox.PE = _ArrowPE;
         tlBox.Caps = brBox.Caps =
          PCaps.HitTest | PCaps.Tooltip | PCaps.Skin;
         
         tlBox.Layer = brBox.Layer = this.Layer;
         
         scene.Add(tlBox);
         scene.Add(brBox);			
         // Arrow directions pick arrowMult rows: the start button gets 3 (up) or 2 (left), the end
         // button 1 (down) or 0 (right).
         Primitive arrow = GetArrow(tlBox.rect, (Orientation ? 3 : 2));
         arrow.Path = tlBox.Path + ".ArrowTriangle1";
         arrow.drawColor = color;
         arrow.PE = _ArrowPE;
         arrow.Layer = Layer;
         scene.Add(arrow);
         arrow = GetArrow(brBox.rect, (Orientation ? 1 : 0));
         arrow.Path = brBox.Path + ".ArrowTriangle2";
         arrow.drawColor = color;
         arrow.PE = _ArrowPE;
         arrow.Layer = Layer;
         scene.Add(arrow);
      }

      /// <summary>
      /// Maps the chosen row's three points onto rect as a polygon; dir % 4 keeps the row in range
      /// and each row holds x, y for three points. Example: dir 0 on a 15-pixel square at (10, 20)
      /// puts the tip at (23, 27).
      /// </summary>
      Primitive GetArrow(Rectangle rect, int dir)
      {
         Primitive p = null;
         Point[] xys = new Point[3];

         for(int i = 0; i < 3; i++)
         {
            xys[i].X = (int)(rect.X + arrowMult[(dir % 4) * 6 + 2 * i] * rect.Width);
            xys[i].Y = (int)(rect.Y + arrowMult[(dir % 4) * 6 + 2 * i + 1] * rect.Height);
         }
         p = new Polygon(xys);
         return p;
      }
      // mappings of points in a 1,1 sized rect
      float[] arrowMult = new float[]{
         0.1f, 0.1f,
         0.9f, 0.5f,
         0.1f, 0.9f,

         0.1f, 0.1f,
         0.9f, 0.1f,
         0.5f, 0.9f,

         0.1f, 0.5f,
         0.9f, 0.1f,
         0.9f, 0.9f,

         0.5f, 0.1f,
         0.1f, 0.9f,
         0.9f, 0.9f
         };
     

      float[] plus = new float[]{
         0.35f, 0.1f,
         0.30f, 0.8f,

         0.1f, 0.35f,
         0.8f, 0.3f
         };

		public Vector3D Width { get { return w; } set { w = value; } }
		public Vector3D Height { get { return h; } set { h = value; } }
			
		/// <summary>
		/// Places a box at each end of the p1-p2 axis, a scroller box between them, and two lines
		/// joining the scroller to the end boxes.
		/// </summary>
		void FillSceneGraph3D (SceneGraph scene)
		{
			Vector3D n = Vector3D.sub(_p2, _p1);
			float length = Vector3D.len(n);
			n = n.normalize();
			Vector3D x;

			Vector3D wO2 = Vector3D.scale(0.5f, w);
			Vector3D hO2 = Vector3D.scale(0.5f, h);
		
			// x is one button length along the unit axis; removing two leaves the track between
			// the end boxes.
			x = Vector3D.scale(Thickness, n);
			length -= 2.0f * (x.length());
			
         Vector3D tlPos = Vector3D.add(_p1, x);
         tlPos = Vector3D.add(tlPos, h);
         tlPos = Vector3D.add(tlPos, w);

         Vector3D brPos = Vector3D.add(_p2, w);
         brPos = Vector3D.add(brPos, h);

			// draw the box
         Box3D tlBox = new Box3D(_p1, tlPos, System.Drawing.Color.Yellow, System.Drawing.Color.Purple);
			tlBox.Caps = PCaps.HitTest | PCaps.Tooltip | PCaps.Skin;

         Box3D brBox = new Box3D(Vector3D.sub(_p2, x), brPos, System.Drawing.Color.Yellow, System.Drawing.Color.Purple);
			brBox.Caps = PCaps.HitTest | PCaps.Tooltip | PCaps.Skin;

			brBox.Layer = tlBox.Layer = Layer;


			tlBox.Path = Path + ".Scroll.BoxTopLeft";
			brBox.Path = Path + ".Scroll.BoxBottomRight";

			scene.Add(tlBox);
			scene.Add(brBox);

			// Example: ends 100 apart on x, Thickness 15, Scale 0.4, Scroll 0.5: track 70,
			// scroller from 15 + 70*0.5*0.6 = 36 to 36 + 28 = 64; Scroll 1 ends it at 85, where
			// the end box starts.
			Vector3D scrollPos = Vector3D.scale(length  * Scroll * (1.0f - Scale), n);
			scrollPos = Vector3D.add(_p1, scrollPos);
			scrollPos = Vector3D.add(x, scrollPos);

         // tlh and sch are the centres of the start box's inner face and the scroller's near face,
         // so this line draws the track before the scroller.
         Vector3D tlh = Vector3D.sub (tlPos, wO2);
         tlh = Vector3D.sub (tlh, hO2);

         Vector3D sch = Vector3D.add (scrollPos, wO2);
         sch = Vector3D.add (sch, hO2);
         Line3D sbLine = new Line3D( tlh, sch );
         sbLine.PE.StrokeWidth = 3;
			scene.Add(sbLine);
			
			Vector3D scrollMultU = Vector3D.scale(length * (float)Scale, n);
			scrollMultU = Vector3D.add(scrollPos, scrollMultU);
			
			scrollMultU = Vector3D.add(scrollMultU, w);
			scrollMultU = Vector3D.add(scrollMultU, h);

			Box3D sbScroll = new Box3D(scrollPos, scrollMultU,	
				System.Drawing.Color.Red,
				System.Drawing.Color.Purple
				);
			sbScroll.Path = Path + ".Scroll.Scroller";
			sbScroll.Caps = PCaps.HitTest | PCaps.Tooltip | PCaps.Skin;
			sbScroll.Layer = Layer;
			scene.Add (sbScroll);
         Vector3D srh = Vector3D.sub (scrollMultU, wO2);
         srh = Vector3D.sub (srh, hO2);
         
         Vector3D shh = Vector3D.sub (_p2, x);
         shh = Vector3D.add ( shh, wO2);
         shh = Vector3D.add ( shh, hO2);
         Line3D sbParabola = new Line3D( srh, shh );
         sbParabola.PE.StrokeWidth = 3;
			scene.Add(sbParabola);
	
		} 

	}
}
