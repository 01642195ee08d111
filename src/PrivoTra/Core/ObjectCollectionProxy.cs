/*
 * Debugger views of the two collection bases: the debugger shows Items, the collection's contents
 * as an array, in place of the collection's fields.
 */
using System;
using System.Diagnostics;

namespace PrivoTra.Core {
    internal sealed class ObjectCollectionProxy<T> where T : class {
        private readonly ObjectCollection<T> collection;

        public ObjectCollectionProxy(ObjectCollection<T> collection) {
            if (collection == null)
                throw new ArgumentNullException("collection");
            this.collection = collection;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
        public T[] Items {
            get { return collection.ToArray(); }
        }
    }

    internal sealed class SnapshotCollectionProxy<T> where T : class {
        private readonly SnapshotCollection<T> collection;

        public SnapshotCollectionProxy(SnapshotCollection<T> collection) {
            if (collection == null)
                throw new ArgumentNullException("collection");
            this.collection = collection;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
        public T[] Items {
            get { return collection.ToArray(); }
        }
    }
}
