/*
 * A list wrapper that sends every change through overridable hooks so that subclasses can react.
 * Inserts call OnInserted after the item is in place. Removals call OnDeleting while the item is
 * still in the list and OnDeleted after it is gone. Replacing an element through the indexer runs
 * a removal and then an insert at the same index. The non-generic IList members pass through to
 * the same methods, so the hooks fire whichever interface a caller uses.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace PrivoTra.Core
{
	[DebuggerTypeProxy(typeof(ObjectCollectionProxy<>))]
	[DebuggerDisplay("Count = {Count}")]
	[ComVisible(true)]
	public abstract class ObjectCollection<TValue> : IList, ICollection, IList<TValue> where TValue : class
	{
		protected virtual void OnInserted( int index, TValue item )
		{
		}

		protected virtual void OnDeleting( int index, TValue item )
		{
		}

		protected virtual void OnDeleted( TValue item )
		{
		}

		private List<TValue> InnerList
		{
			get
			{
				return this.inner;
			}
		}

		public TValue[] ToArray()
		{
			return this.InnerList.ToArray();
		}

		/// <summary>
		/// Records the old count first, so that after the whole batch is appended OnInserted runs
		/// once per new element with its final index. For example, adding 3 items to a list of 2
		/// fires indices 2, 3 and 4.
		/// </summary>
		public void AddRange(IEnumerable<TValue> e)
		{
			int index = this.Count;
			this.InnerList.AddRange( e );
			for ( ; index < this.Count; index++ )
				this.OnInserted( index, this.InnerList[ index ] );
		}

		public int IndexOf( TValue item )
		{
			return this.InnerList.IndexOf( item );
		}

		public void Insert( int index, TValue item )
		{
			this.InnerList.Insert( index, item );
			this.OnInserted( index, item );
		}

		public void RemoveAt( int index )
		{
			TValue item = this.InnerList[ index ];
			this.OnDeleting( index, item );
			this.InnerList.RemoveAt( index );
			this.OnDeleted( item );
		}

		public TValue this[ int index ]
		{
			get
			{
				return this.InnerList[ index ];
			}
			set
			{
				TValue old = this.InnerList[ index ];
				// Assigning the same instance does nothing, so an item that stays in place is not
				// detached and reinserted.
				if ( !object.ReferenceEquals( old, value ) )
				{
					this.OnDeleting( index, old );
					this.InnerList[ index ] = value;
					this.OnDeleted( old );
					this.OnInserted( index, value );
				}
			}
		}

		public void Add( TValue item )
		{
			this.InnerList.Add( item );
			this.OnInserted( this.Count - 1, item );
		}

		/// <summary>
		/// OnDeleting runs from the last index down to the first while the old list is still
		/// current. The field is then swapped to a fresh list before any OnDeleted call, so
		/// OnDeleted handlers see an empty collection.
		/// </summary>
		public void Clear()
		{
			List<TValue> oldList = this.InnerList;
			int index = Count;
			while ( --index >= 0 )
				this.OnDeleting( index, oldList[ index ] );
			this.inner = new List<TValue>();
			foreach ( TValue value in oldList )
				this.OnDeleted( value );
		}

		public bool Contains( TValue item )
		{
			return this.InnerList.Contains( item );
		}

		public void CopyTo(TValue[] array, int arrayIndex)
		{
			this.InnerList.CopyTo( array, arrayIndex );
		}

		public int Count
		{
			get
			{
				return this.InnerList.Count;
			}
		}

		bool ICollection<TValue>.IsReadOnly
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Only the first match found by IndexOf is removed. When the item is absent, no hook runs
		/// and the method returns false.
		/// </summary>
		public bool Remove( TValue item )
		{
			int index = this.InnerList.IndexOf( item );
			if ( index < 0 )
				return false;
			this.OnDeleting( index, item );
			this.InnerList.RemoveAt( index );
			this.OnDeleted( item );
			return true;
		}

		public IEnumerator<TValue> GetEnumerator()
		{
			return this.InnerList.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return ( (IEnumerable)this.InnerList ).GetEnumerator();
		}

		/// <summary>
		/// The cast is unchecked, so a value of another type throws InvalidCastException. The
		/// returned index is where Add placed the item, at the end.
		/// </summary>
		int IList.Add( object value )
		{
			this.Add( (TValue)value );
			return this.Count - 1;
		}

		bool IList.Contains( object value )
		{
			return this.Contains( (TValue)value );
		}

		int IList.IndexOf( object value )
		{
			return this.IndexOf( (TValue)value );
		}

		void IList.Insert( int index, object value )
		{
			this.Insert( index, (TValue)value );
		}

		bool IList.IsFixedSize
		{
			get
			{
				return false;
			}
		}

		bool IList.IsReadOnly
		{
			get
			{
				return false;
			}
		}

		void IList.Remove( object value )
		{
			this.Remove( (TValue)value );
		}

		void IList.RemoveAt( int index )
		{
			this.RemoveAt( index );
		}

		object IList.this[ int index ]
		{
			get
			{
				return this[ index ];
			}
			set
			{
				this[ index ] = (TValue)value;
			}
		}

		void ICollection.CopyTo( Array array, int index )
		{
			( (ICollection)this.InnerList ).CopyTo( array, index );
		}

		bool ICollection.IsSynchronized
		{
			get
			{
				return false;
			}
		}

		object ICollection.SyncRoot
		{
			get
			{
				return this.InnerList;
			}
		}

		private List<TValue> inner = new List<TValue>();
	}
}
