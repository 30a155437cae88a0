/*
 * A list value that views part of a buffer without copying it. It carries a lock object that
 * callers can share with whoever fills the buffer.
 */
using System;
using System.Collections;
using Keysight.Ccl.Api.UI;

namespace Keysight.SA.Hooks
{
    /// <summary>
    /// A list value that is a view on part of a buffer, which is not copied.
    /// </summary>
    public class HookSAListValue : ListValue
    {
        private readonly object _SyncRoot;

        public HookSAListValue(Array array, int offset, int length, object syncObject)
            : base(array, array == null ? typeof(object) : array.GetType().GetElementType(), offset, length)
        {
            // A null lock gets a private object, so SyncRoot is never null.
            _SyncRoot = syncObject ?? new object();
        }

        public HookSAListValue(IList array, Type elementType, int length, object syncObject)
            : base(array, elementType, 0, length)
        {
            _SyncRoot = syncObject ?? new object();
        }

        public object SyncRoot
        {
            get { return _SyncRoot; }
        }

        protected IList HookBuffer
        {
            get { return Buffer; }
        }

        protected int HookOffset
        {
            get { return Offset; }
        }
    }
}
