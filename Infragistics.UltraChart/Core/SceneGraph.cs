/*
 * Holds chart primitives in insertion order and answers two queries: the primitive at a given row
 * and column, and the primitive under a point. Both searches descend into the child lists returned
 * by GetPrimitives before judging the parent. After Dispose the list is null, so no other member
 * may be used.
 */
using System;
using System.Collections;
using System.Drawing;
using Infragistics.UltraChart.Core.Primitives;

namespace Infragistics.UltraChart.Core
{
	/// <summary>
	/// essentially just a dynamic list
	/// </summary>
	public class SceneGraph : IEnumerable, IProvidePrimitives, IDisposable
	{
        #region Declarations
        private ArrayList primitiveList;
		#endregion Declarations

        public void Dispose()
        {
            if (this.primitiveList != null)
                this.primitiveList.Clear();
            this.primitiveList = null;
        }

		public SceneGraph ()
		{
			this.primitiveList = new ArrayList ();
		}

		public void Sort () 
		{
		}

		public Primitives.Primitive this [ int index ]
		{
			get
			{
				return (Primitives.Primitive) this.primitiveList[ index ] ;
			}
		}

		public virtual void Add ( Primitives.Primitive ob )
		{
			this.primitiveList.Add ( ob ) ;
		}

		public IEnumerator GetEnumerator()
		{
			return this.primitiveList.GetEnumerator() ;
		}

		public int Count 
		{
			get
			{
				return this.primitiveList.Count ;
			}
		}

		public virtual void Clear () 
		{
			this.primitiveList.Clear() ;
		}

		public Primitives.Primitive GetPrimitiveFromRowColumn ( int row , int column )
		{
			return RecursePrimitivesRowColumn( this.primitiveList , row , column ) ;
		}
		
		/// <summary>
		/// Negative row or column throws before searching. The type filter applies to the first
		/// match only: a match of another type returns null rather than resuming the search, and
		/// IsAssignableFrom lets subclasses pass.
		/// </summary>
		public Primitives.Primitive GetPrimitiveFromRowColumn ( int row , int column , Type primitiveType )
		{
			if ( row < 0 || column < 0 )
			{
				throw new ArgumentException( String.Format( SR.GetString("SR_29"), ( row < 0 ? row : column ), ( row < 0 ? "row" : "column" ) ) );
			}

			Primitives.Primitive foundPrimitive = RecursePrimitivesRowColumn( this.primitiveList , row , column ) ;

			if ( foundPrimitive != null && primitiveType != null )
			{
				if ( primitiveType.IsAssignableFrom( foundPrimitive.GetType() ) == true )
				{
					return foundPrimitive ;		//found one
				}
				else
				{
					return null;				//found one, but not of specificType
				}
			}
			else
				return foundPrimitive ;			//did not search for specificType
		}

		/// <summary>
		/// Depth-first in list order with children before their parent; only primitives carrying
		/// RandomAccessible can match, and non-Primitive entries are skipped.
		/// </summary>
		private Primitives.Primitive RecursePrimitivesRowColumn ( IList primitives , int row , int column )
		{
			for ( int i = 0 ; i < primitives.Count ; i++ )
			{
				Primitives.Primitive prim =  primitives[ i ]as Primitives.Primitive ;
				if ( prim != null )
				{
                    if (prim.GetPrimitives() != null)
					{
						Primitives.Primitive foundPrimitive = RecursePrimitivesRowColumn ( prim.GetPrimitives() , row , column ) ;
						if ( foundPrimitive != null )
						{
							return foundPrimitive ;
						}
					}
					if ( ( prim.Caps & Primitives.PrimitiveCaps.RandomAccessible ) > 0 && prim.Row == row && prim.Column == column ) 
					{
						return prim ;
					}
				}
			}
			return null ;
		}
		

		public Primitives.Primitive GetPrimitiveFromPoint ( Point point )
		{
			return RecursePrimitivesHitTest ( this.primitiveList , point );
		}

		private Primitives.Primitive RecursePrimitivesHitTest ( IList primitives , Point point ) 
		{
			// First pass checks only this level, in list order: a primitive whose Caps as an
			// integer exceeds 1023 and that contains the point wins without the Selectable check.
			for ( int j = 0 ; j < primitives.Count; j++ )
			{
				if ( primitives[ j ] != null && (int) ( (Primitives.Primitive) primitives[ j ] ).Caps > 1023 && ((Primitive) primitives[ j ] ).HitTest( point ) )
				{
					return (Primitives.Primitive) primitives[ j ] ;
				}
			}

			// Second pass walks backward, so later entries win; children are searched before their
			// parent, and the parent itself must be Selectable.
			for ( int i = primitives.Count - 1 ; i > -1 ; i-- )
			{
				if ( primitives[ i ] != null )
				{
					if ( ((Primitive) primitives[ i ] ).GetPrimitives() != null )
					{
						Primitives.Primitive primitive = RecursePrimitivesHitTest( ((Primitive) primitives[ i ] ).GetPrimitives() , point );
						if ( primitive != null )
						{
							return primitive;
						}
					}
					if ( ((Primitive) primitives[ i ] ).HitTest( point ) && ( ((Primitive) primitives[ i ] ).Caps & Primitives.PrimitiveCaps.Selectable ) > 0 ) 
					{
						return (Primitives.Primitive) primitives[ i ] ;
					}
				}
			}
			return null;
		}
	}
}
