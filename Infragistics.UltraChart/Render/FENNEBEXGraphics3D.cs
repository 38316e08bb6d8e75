/*
 * Records 3D drawing as a flat instruction stream instead of drawing. Each call appends an
 * InstructionSet opcode and its operands to program. The object it refers to (primitive, color,
 * label or face) goes into dictionary, and that object's dictionary index is written into program.
 * AddVector3D and AddFace3D return positions inside program, and later records use those positions
 * as references: face vertex lists, and the face lists of DrawOFF records. program must therefore
 * only grow between init calls. segments gets one entry per wedge, mesh or polyline call, and init
 * clears all stores between batches.
 */
using System;
using System.Collections;
using System.Drawing;
using Infragistics.UltraChart.Core.Primitives;
namespace Infragistics.UltraChart.Render
{	
	/// <summary>
	/// Summary description for FENNEBEXGraphics3D.
	/// </summary>
	public class FENNEBEXGraphics3D : IDisposable
	{				
        /// <summary>
        /// Mixed list of opcodes, boxed floats and ints, and int arrays. Positions in it serve as
        /// vertex and face references, so entries must not be removed or reordered while a batch is
        /// built.
        /// </summary>
        public ArrayList program = new ArrayList();
		/// <summary>
		/// Side table of objects that program refers to by index.
		/// </summary>
		public ArrayList dictionary = new ArrayList();
		public ArrayList segments = new ArrayList();
		/// <summary>
		/// Counts appended records, including every vertex and face record that AddVector3D and
		/// AddFace3D add.
		/// </summary>
		public int TotalInstructions = 0;
		private ColorComparator compColor = new ColorComparator();
		private PolyLine3DComparator compPolyLine3D = new PolyLine3DComparator();
		private PointSet3DComparator compPointSet3D = new PointSet3DComparator();
        
		public FENNEBEXGraphics3D( )
		{	
					
		}

		public void Dispose( )
		{						
            // Clears the same three lists as init but leaves TotalInstructions unchanged.
            program.Clear( );
			dictionary.Clear( );
			segments.Clear( );
		}

		public void init( )
		{
			program.Clear( );
			dictionary.Clear( );
			segments.Clear( );
			TotalInstructions = 0;
		}
				
		/* takes the two end points of a line */
		public void DrawLine3D( Line3D line3DPrimitive )
		{
			// Record layout: opcode, x1, y1, z1, x2, y2, z2, then the dictionary index of the
			// Line3D.
			program.Add( InstructionSet.DeviceLine );
            program.Add( line3DPrimitive.p1.x );
            program.Add( line3DPrimitive.p1.y );
            program.Add( line3DPrimitive.p1.z );
            program.Add( line3DPrimitive.p2.x );
            program.Add( line3DPrimitive.p2.y );
            program.Add( line3DPrimitive.p2.z );
			TotalInstructions++;
			program.Add( dictionary.Count );
            dictionary.Add( line3DPrimitive );
        }
		
		/* takes 3D origin and radius of the Sphere */
		public void DrawSphere3D( float x, float y, float z, float r )
		{
			// Unlike the fill variants, this record carries no dictionary index.
			program.Add( InstructionSet.DeviceSphere );
			program.Add( x );
			program.Add( y );
			program.Add( z );
			program.Add( r );
			TotalInstructions++;
		}		

		/* takes 3D origin, radius of the Sphere and drawColor */
		public void FillSphere3D( float x, float y, float z, float r, Color c )
		{
			program.Add( InstructionSet.FillSphere );			
			program.Add( x );
			program.Add( y );
			program.Add( z );			
			TotalInstructions++;
			program.Add(r);		
			// ColorComparator returns 0 for equal colors and 1 otherwise. A negative search result
			// appends the color and records its new index; a non-negative one reuses the found
			// index. Layout: opcode, x, y, z, r, color index.
			int ptr = dictionary.BinarySearch( c, compColor );
			if ( ptr < 0 )
			{
				program.Add( dictionary.Count );
				dictionary.Add( c );
			}
			else
				program.Add( ptr );
		}

		/* takes 3D origin, radius of the Sphere and drawColor */
		public void FillSphere3D( Sphere sphere )
		{
			program.Add( InstructionSet.FillSphere );			
			program.Add( sphere.pos.x );
			program.Add( sphere.pos.y );
			program.Add( sphere.pos.z );			
			TotalInstructions++;
			program.Add( sphere.radius );
			// The search is by drawColor, but on a miss the Sphere itself is stored, so that index
			// leads to the primitive rather than to a Color.
			int ptr = dictionary.BinarySearch( sphere.drawColor, compColor );
			if ( ptr < 0 )
			{
				program.Add( dictionary.Count );
				dictionary.Add( sphere );
			}
			else
				program.Add( ptr );
		}

		/* this function takes 3D a origin and an alpha-numeric string */
		public void DrawString3D( float x, float y, float z, string label )
		{				
			// simply add string to the string vector, and include the index of the vector in the ostruction
			program.Add( InstructionSet.DeviceLabel );
			// Layout: opcode, x, y, z, then the dictionary index of the label.
			program.Add( x );
			program.Add( y );
			program.Add( z );			
			program.Add( dictionary.Count );			
			dictionary.Add( label );
			TotalInstructions++;
		}
		/* this function takes 3D a origin and an alpha-numeric string */
		public void DrawString3D( Text3D text )
		{				
			// simply add string to the string vector, and include the index of the vector in the ostruction
			program.Add( InstructionSet.DeviceLabel );
			// Same layout as the string overload, but the dictionary holds the whole Text3D.
			program.Add( text.pos.x );
			program.Add( text.pos.y );
			program.Add( text.pos.z );			
			program.Add( dictionary.Count );			
			dictionary.Add( text );
			TotalInstructions++;
		}

		public void DrawWedge3D( Wedge3D pie )
		{		
			Segment segment = new Segment();
			// Angles are in degrees (getPartitionVector converts them), so the rim gets one vertex
			// about every 7 degrees.
			float tStep = 7.0f;					// triangulation step for unit circle
			int[][] vindex = new int[ 2 ][ ];
			float t = pie.EndAngle - pie.StartAngle;	// this is the difference between the starting and ending angles
			// Counts the centre, start, intermediate and end vertices. For a 30 degree span:
			// (int)(30/7) + 3 = 7, which is the centre, the start, start+7, +14, +21, +28 and the
			// end.
			int vertexCount = ( int )( t / tStep ) + 3;
			int vindex_count;
			float currentAngle;
			// Holds the vertex positions of both fans, and becomes the segment's Points.
			int[] triangulationPoints = new int[ vertexCount * 2 ];
			int p2dptr = 0;
			// Two cap faces followed by one band face per vertex.
			int[] face_index = new int[ 2 + vertexCount ];
			int count;
			int[] points;
			int i;
			int[] poly;

			/* generate triangles */		
			for ( count = 0; count < 2; count++ )
			{
				vindex_count = 0;
				vindex[ count ] = new int[ vertexCount ];

				switch( pie.Orientation )
				{
					case ( int ) OrientationType.YZ_PLANE:
						/* add central vertex */						
						triangulationPoints[ p2dptr++ ] = vindex[ count ][ vindex_count++ ] = AddVector3D( new Vector3D( pie.Center.x + count * pie.WedgeThickness, pie.Center.y, pie.Center.z ) );
					break;					
					case ( int ) OrientationType.XZ_PLANE:
						/* add central vertex */
						triangulationPoints[ p2dptr++ ] = vindex[ count ][ vindex_count++ ] = AddVector3D( new Vector3D( pie.Center.x, pie.Center.y + count * pie.WedgeThickness, pie.Center.z ) );
					break;					
					case ( int ) OrientationType.XY_PLANE:
						/* add central vertex */
						triangulationPoints[ p2dptr++ ] = vindex[ count ][ vindex_count++ ] = AddVector3D( new Vector3D( pie.Center.x, pie.Center.y, pie.Center.z + count * pie.WedgeThickness ) );
					break;
				}

				// add the 1st 3d point on outer arc
				triangulationPoints[ p2dptr++ ] = vindex[ count ][ vindex_count++ ] = AddVector3D( getPartitionVector( pie, count, pie.StartAngle ) );

				for ( currentAngle = pie.StartAngle + tStep; t > tStep && currentAngle <= pie.EndAngle; currentAngle += tStep )
				{
					triangulationPoints[ p2dptr++ ] = vindex[ count ][ vindex_count++ ] = AddVector3D( getPartitionVector( pie, count, currentAngle ) );
				}

				triangulationPoints[ p2dptr++ ] = vindex[ count ][ vindex_count++ ] = AddVector3D( getPartitionVector( pie, count, pie.EndAngle ) );
							
				// The first cap's vertex order is reversed, so its winding is opposite to the
				// second cap and the two caps face away from each other.
				if( count == 0 )
				{
					// swap the point order to generate a polygon
					// which faces in a direction perpendicular to
					// the plane on which the active face lies
					points = new int[vindex[ count ].Length];
					Array.Copy( vindex[ count ], points, vindex[ count ].Length );
					Array.Reverse( points );
					face_index[ count ] = AddFace3D( new Face( points, pie.fillColor,pie.drawColor ) );
				}				
				else
					face_index[ count ] = AddFace3D( new Face( vindex[ count ], pie.fillColor,pie.drawColor ) );
			}

			// generate band faces, link up the triangle fans
			for ( i = 0; i < vertexCount; i++ )
			{
				poly = new int[ 4 ];

				// create face, with vertex 0,1,2 or 0,1,3,2
				poly[ 3 ] = vindex[ 0 ][ i ];
				poly[ 2 ] = vindex[ 1 ][ i ];
				poly[ 1 ] = vindex[ 1 ][ ( i + 1 ) % vertexCount ];
				poly[ 0 ] = vindex[ 0 ][ ( i + 1 ) % vertexCount ];
				if ( i == 0 || ( i == vertexCount - 1 ) )
					face_index[ 2 + i ] = AddFace3D( new Face( poly, pie.InnerColor ) );
				else
					face_index[ 2 + i ] = AddFace3D( new Face( poly, pie.fillColor ) );
			}

			// Layout: opcode, face count, an array of the program positions of the face records,
			// then the dictionary index of the wedge, which the segment also keeps.
			program.Add( InstructionSet.DrawOFF );
			program.Add( face_index.Length );
			program.Add( face_index );			
			TotalInstructions++;
			program.Add( dictionary.Count );
			segment.DictEntry = dictionary.Count;

			segment.Points = triangulationPoints;
			segments.Add( segment );
			dictionary.Add( pie );
		}

		/* takes vector3D static array */
		public void DrawPolygon3D( Vector3D[] vertices )
		{			
			// An empty array records nothing. This record has no dictionary entry.
			if ( vertices.Length > 0 )
			{
				program.Add( InstructionSet.DrawPolygon3D );
				program.Add( vertices.Length );
				for ( int i = 0; i < vertices.Length; i++ )
				{
					program.Add( vertices[ i ].x );
					program.Add( vertices[ i ].y );
					program.Add( vertices[ i ].z );
				}
				TotalInstructions++;
			}
		}

		/* takes vertices */
		public void FillPolygon3D( Vector3D[] vertices, Color c )
		{
			if ( vertices.Length > 0 )
			{
				program.Add( InstructionSet.FillPolygon3D );
				program.Add( vertices.Length );
				for ( int i = 0; i < vertices.Length; i++ )
				{
					program.Add( vertices[ i ].x );
					program.Add( vertices[ i ].y );
					program.Add( vertices[ i ].z );
				}				
				// Same color reuse as FillSphere3D, appended after the vertex coordinates.
				int ptr = dictionary.BinarySearch( c, compColor );
				if ( ptr < 0 )
				{
					program.Add( dictionary.Count );
					dictionary.Add( c );
				}
				else
					program.Add( ptr );
				TotalInstructions++;
			}
		}
		
		/* takes a polyline */
		public void DrawPolyline3D( Polyline3D polyLine ) 
		{
			// Layout: opcode, point count, x, y, z per point, then the dictionary index. segments
			// receives that plain int index rather than a Segment.
			if ( polyLine.points.Length > 0 )
			{
				program.Add( InstructionSet.DrawPolyline );
				program.Add( polyLine.points.Length );
				for ( int i = 0; i < polyLine.points.Length; i++ )
				{
					program.Add( polyLine.points[ i ].point.x );
					program.Add( polyLine.points[ i ].point.y );
					program.Add( polyLine.points[ i ].point.z );
				}
				TotalInstructions++;
				program.Add( dictionary.Count );
				segments.Add( dictionary.Count );
				dictionary.Add( polyLine );				
			}
		}
		
		/* takes a point set */
		public void DrawPointSet3D( PointSet3D pointset3d ) 
		{
			// Same layout as DrawPolyline3D, but nothing is added to segments.
			if ( pointset3d.points.Length > 0 )
			{
				program.Add( InstructionSet.DrawPointSet );
				program.Add( pointset3d.points.Length );
				for ( int i = 0; i < pointset3d.points.Length; i++ )
				{
					program.Add( pointset3d.points[ i ].point.x );
					program.Add( pointset3d.points[ i ].point.y );
					program.Add( pointset3d.points[ i ].point.z );
				}
				TotalInstructions++;
				program.Add( dictionary.Count );
				dictionary.Add( pointset3d );
			}
		}

		/* takes a box */
		public void DrawGravityBox( Box3D box ) 
		{
			// Only p1 goes into program; the rest of the box is reached through its dictionary
			// entry.
			program.Add( InstructionSet.DrawGravityBox );
			program.Add( box.p1.x );
			program.Add( box.p1.y );
			program.Add( box.p1.z );
			program.Add( dictionary.Count );
			dictionary.Add( box );			
			TotalInstructions++;
		}

		/* takes an object file and the primitive it belongs to */
		public void DrawOFF( IFGOFF off, PrimitiveShape prim )
		{						
			int i;
			Segment segment = new Segment();
        
			// Start and End bracket the instruction counts taken by this mesh's vertex and face
			// records.
			segment.Start = TotalInstructions;
			ArrayList vertexIndex = new ArrayList();
		
			// add vector3d set only once
			int[] index = new int[ off.nverts ];
			// Each OFF vertex is added once. index maps an OFF-local vertex number to its program
			// position; for example, vertex 2 stored at position 15 makes faces that list 2 refer
			// to 15.
			for ( i = 0; i < off.nverts; i++ )
			{
				index[ i ] = AddVector3D( off[ i ] );
			}			
						
			// face index bank using unique indices from the vector3D set
			int[] face_index = new int[ off.face.Length ];
			for ( int j = 0; j < off.face.Length; j++ )
			{
				// extract the references to vertex from vertex set indices from IFGOFF Object file
				int[] loopIndex = new int[ off.face[ j ].index.Length ];
				for ( int k = 0; k < off.face[ j ].index.Length; k++ )
				{
					loopIndex[ k ] = index[ off.face[ j ].index[ k ] ];
				}
				// Shared vertices appear once per face that uses them, so Points can contain
				// repeats.
				vertexIndex.AddRange( loopIndex );
				face_index[ j ] = AddFace3D( new Face( loopIndex, off.face[ j ].color, off.face[ j ].edgeColor ) );
			}

			segment.End = TotalInstructions;
			program.Add( InstructionSet.DrawOFF );
			program.Add( face_index.Length );			
			program.Add( face_index );			
			TotalInstructions++;
			program.Add( dictionary.Count );
			segment.DictEntry = dictionary.Count;

			segment.Points = (int[])vertexIndex.ToArray( typeof( int ) );
		
			// Either branch adds exactly one entry, so there is one segments entry per DrawOFF
			// call. A real Segment is kept only when the primitive's Caps include Faces.
			if ( ((int)prim.Caps & (int)hitme.Faces) > 0 )
			{
				segments.Add( segment );
			}
			else
			
			{
				segments.Add( null );
			}
		
			dictionary.Add( prim );		
		}

		/* takes vector array set and color set and returns the point in the scene where the face was added */
		public int AddFace3D( Face face )
		{
			// Returns the position of the DrawFace3D opcode itself. Layout: opcode, then the
			// dictionary index of the Face.
			int retval = program.Count;;
			program.Add( InstructionSet.DrawFace3D );
			program.Add( dictionary.Count );
			dictionary.Add( face );
			TotalInstructions++;

			return retval;
		}
	
		/* takes x-y-z */
		public int AddVector3D( Vector3D vector3d )
		{
			program.Add( InstructionSet.Vector3D );
			// Returns the position just after the opcode, where x is stored. For example, with 10
			// entries already in program, the opcode lands at 10, the method returns 11, and x, y
			// and z fill positions 11 to 13.
			int i = program.Count;
			program.Add( vector3d.x );
			program.Add( vector3d.y );
			program.Add( vector3d.z );
			TotalInstructions++;
			return i;
		}
		
		/* takes 2 points */
		public void DrawBox3D( Box3D box )
		{
			// Gravity boxes use the short DrawGravityBox record. All other boxes become a box mesh
			// recorded through DrawOFF.
			if ( box.gravityBox )
			{
				DrawGravityBox( box );
				return;
			}
			
			IFGOFF off = IFGOFF.Box( box.p1, box.p2, box.fillColor, box.drawColor );

			// Copies the box's metadata onto the mesh. DrawOFF still stores the box itself in
			// dictionary and checks the box's Caps.
			off.Caps = box.Caps;
			off.Row = box.Row;
			off.Column = box.Column;
			off.Value = box.Value;
			off.drawColor = box.drawColor;
			off.fillColor = box.fillColor;
			
			DrawOFF( off, box );
		}
					
		/// <summary>
		/// j is 0 or 1 and offsets the point by WedgeThickness along the plane's normal. For
		/// example, with XY_PLANE, radius 10, angle 90, j 1 and thickness 2, the point is (cx+10,
		/// cy, cz+2).
		/// </summary>
		private Vector3D getPartitionVector( Wedge3D pie, int j, float currentAngle )
		{
			Vector3D point = new Vector3D();

			switch( pie.Orientation )
			{
				// j determines which plane is to be used
				// to compute the wedge boundaries

				case (int)OrientationType.YZ_PLANE:
					point.x = pie.Center.x + j * pie.WedgeThickness;
					point.y = pie.Center.y + (float)( pie.Radius * Math.Sin( Math.PI * currentAngle / 180 ) );
					point.z = pie.Center.z + (float)( pie.Radius * Math.Cos( Math.PI * currentAngle / 180 ) );
					break;
				case (int)OrientationType.XZ_PLANE:
					point.x = pie.Center.x + (float)( pie.Radius * Math.Cos( Math.PI * currentAngle / 180 ) );
					point.y = pie.Center.y + j * pie.WedgeThickness;
					point.z = pie.Center.z + (float)( pie.Radius * Math.Sin( Math.PI * currentAngle / 180 ) );
					break;
				case (int)OrientationType.XY_PLANE:
					point.x = pie.Center.x + (float)( pie.Radius * Math.Sin( Math.PI * currentAngle / 180 ) );
					point.y = pie.Center.y + (float)( pie.Radius * Math.Cos( Math.PI * currentAngle / 180 ) );
					point.z = pie.Center.z + j * pie.WedgeThickness;
				break;
			}

			return point;
		}
	}

	/// <summary>
	/// Returns 0 only when both arguments are equal Colors, otherwise 1. It tests equality and
	/// gives no ordering.
	/// </summary>
	public class ColorComparator : IComparer
	{
		public int Compare(object obj1, object obj2)
		{
			if( obj1 is Color & obj2 is Color )
			{
				if ( !( ( Color ) obj1 ).Equals( obj2 ) )
					return 1;
				return 0;
			}
			return 1;
		}
	}

	public class PolyLine3DComparator : IComparer
	{
		public int Compare(object obj1, object obj2)
		{
			// The first argument is cast to Color, so a non-Color throws InvalidCastException.
			// Otherwise it returns 0 for equal values and 1 for anything else.
			if (!((Color)obj1).Equals(obj2))
				return 1;
			return 0;
		}
	}

	public class PointSet3DComparator : IComparer
	{
		public int Compare(object obj1, object obj2)
		{
			// Same behaviour as PolyLine3DComparator: casts the first argument to Color and
			// returns 0 only on equality.
			if (!((Color)obj1).Equals(obj2))
				return 1;
			return 0;
		}
	}

    /// <summary>
    /// Links one recorded shape to its dictionary entry and to the program positions of its
    /// vertices; DrawOFF also fills Start and End.
    /// </summary>
    public class Segment
    {
        public int DictEntry = 0;
		public int[] Points;		
        public float zValue;
        public int Start = 0;
        public int End = 0;
        public bool Hitme = true;
		public Segment()
		{			
			DictEntry = 0;
			Points = null;
		}

		public Segment( int dictionaryEntry, int[] points )
		{
			DictEntry = dictionaryEntry;
			Points = points;
		}
	}
}
