/*
 * Base for read-only list views whose contents a subclass builds on demand. Every read member
 * calls CheckSnapshot first, which gives the subclass the chance to replace InnerList, and then
 * answers from that list. Every member that would change the collection throws
 * NotSupportedException. Both the generic and the non-generic IList and ICollection interfaces are
 * implemented, and most non-generic members pass through to the generic ones.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
using System.Runtime.InteropServices;


namespace PrivoTra.Core {

/// <summary>
/// Base class for readonly snapshot collection of objects.
/// </summary>
[DebuggerDisplay("Count = {Count}")]
[DebuggerTypeProxy(typeof(SnapshotCollectionProxy<>))]
[ComVisible(true)]
public abstract class SnapshotCollection<TValue>: IList, ICollection, IList<TValue>
                       where TValue: class {

    /// <summary>
    /// Null until the subclass first assigns InnerList in CheckSnapshot.
    /// </summary>
    IList<TValue> inner;
    
    /// <summary>
    /// Check (and update) the snapshot if needed. Called before any read access.
    /// </summary>
    protected abstract void CheckSnapshot();

    /// <summary>
    /// Inner list - subclasses collection based
    /// </summary>
    protected IList<TValue> InnerList {
        // Reading before any assignment throws InvalidOperationException, so a subclass must set
        // the list on its first CheckSnapshot.
        get { 
            if (inner == null)
                throw new InvalidOperationException(Properties.Resources.ExSnapshotNoInitialized);
            return inner;
        }
        set { 
            inner = value;
        }
    }
    
    /// <summary>
    /// Get an array
    /// </summary>
    /// <returns>Returns an array with copies of items in the snapshot</returns>
    public TValue[] ToArray() {
        // The array is new, but because TValue is a class, it holds the same object references as
        // the snapshot.
        CheckSnapshot();
        TValue[] array = new TValue[InnerList.Count];
        InnerList.CopyTo(array, 0);
        return array;
    }
    
    /// <summary>
    /// Get the index of the item in the snapshot.
    /// </summary>
    /// <param name="item">Requested item</param>
    /// <returns>Returns the index of the item. If the item not exist returns -1.
    /// </returns>
    public int IndexOf(TValue item) {
        CheckSnapshot();
        return InnerList.IndexOf(item);
    }

    /// <summary>
    /// Get the item in the snapshot
    /// </summary>
    /// <param name="index">Index of the item</param>
    /// <returns>Returns the item on the index</returns>
    public TValue this[int index] {
        // Index range checking is left to the inner list.
        get {
            CheckSnapshot();
            return InnerList[index];
        }
        // Writing through the indexer always throws, like every other mutator.
        set {
            throw new NotSupportedException(Properties.Resources.ExSnapshotNoSupported);
        }
    }
    
    void IList<TValue>.Insert(int index, TValue item) {
        throw new NotSupportedException(Properties.Resources.ExSnapshotNoSupported);
    }

    void IList<TValue>.RemoveAt(int index) {
        throw new NotSupportedException(Properties.Resources.ExSnapshotNoSupported);
    }

    
    /// <summary>
    /// Check if the item exists in the snapshot
    /// </summary>
    /// <param name="item">Requested item</param>
    /// <returns>Returns true if found</returns>
    public bool Contains(TValue item) {
        CheckSnapshot();
        return InnerList.Contains(item);
    }
    
    /// <summary>
    /// Copy the snapshot to array
    /// </summary>
    /// <param name="array">Target array</param>
    /// <param name="arrayIndex">Index of the target</param>
    public void CopyTo(TValue[] array, int arrayIndex) {
        CheckSnapshot();
        InnerList.CopyTo(array, arrayIndex);
    }

    /// <summary>
    /// Item count
    /// </summary>
    public int Count {
        get {
            CheckSnapshot();
            return InnerList.Count;
        }
    }

    /// <summary>
    /// Reports read-only because every mutating member throws.
    /// </summary>
    bool ICollection<TValue>.IsReadOnly {
        get {
            return true;
        }
    }

    void ICollection<TValue>.Add(TValue item) {
        throw new NotSupportedException(Properties.Resources.ExSnapshotNoSupported);
    }

    void ICollection<TValue>.Clear() {
        throw new NotSupportedException(Properties.Resources.ExSnapshotNoSupported);
    }

    bool ICollection<TValue>.Remove(TValue item) {
        throw new NotSupportedException(Properties.Resources.ExSnapshotNoSupported);
    }

    /// <summary>
    /// Return an enumerator in the snapshot
    /// </summary>
    public IEnumerator<TValue> GetEnumerator() {
        // The enumerator walks the list held at the time of this call.
        CheckSnapshot();
        return InnerList.GetEnumerator();
    }
    
    IEnumerator IEnumerable.GetEnumerator() {
        CheckSnapshot();
        return ((IEnumerable)InnerList).GetEnumerator();
    }

    int IList.Add(object value) {
        throw new NotSupportedException(Properties.Resources.ExSnapshotNoSupported);
    }

    void IList.Clear() {
        throw new NotSupportedException(Properties.Resources.ExSnapshotNoSupported);
    }

    /// <summary>
    /// The cast throws InvalidCastException for an object that is not a TValue, here and in
    /// IList.IndexOf, while null passes through unchanged.
    /// </summary>
    bool IList.Contains(object value) {
        CheckSnapshot();
        return Contains((TValue)value);
    }

    int IList.IndexOf(object value) {
        CheckSnapshot();
        return IndexOf((TValue)value);
    }

    void IList.Insert(int index, object value) {
        throw new NotSupportedException(Properties.Resources.ExSnapshotNoSupported);
    }

    /// <summary>
    /// Fixed size and read-only both hold because Add, Insert, Remove and Clear all throw.
    /// </summary>
    bool IList.IsFixedSize {
        get {
            return true;
        }
    }

    bool IList.IsReadOnly {
        get {
            return true;
        }
    }

    void IList.Remove(object value) {
        throw new NotSupportedException(Properties.Resources.ExSnapshotNoSupported);
    }

    void IList.RemoveAt(int index) {
        throw new NotSupportedException(Properties.Resources.ExSnapshotNoSupported);
    }

    object IList.this[int index] {
        get {
            CheckSnapshot();
            return this[index];
        }
        set {
            throw new NotSupportedException(Properties.Resources.ExSnapshotNoSupported);
        }
    }

    void ICollection.CopyTo(Array array, int index) {
        CheckSnapshot();
        ((ICollection)InnerList).CopyTo(array, index);
    }

    bool ICollection.IsSynchronized {
        get {
            return false;
        }
    }

    /// <summary>
    /// Returns the current inner list without calling CheckSnapshot. Before the first read it
    /// therefore throws, and the returned object changes whenever the subclass assigns a new list.
    /// </summary>
    object ICollection.SyncRoot {
        get {
            return InnerList;
        }
    }
}
}
