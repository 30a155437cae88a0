using System;

namespace Keysight.SA.Data
{
	/// <summary>
	/// A static class that provides access to the default instance of EnumValueAttributeEntry.
	/// </summary>
	public static class EnumAttribCache
	{
		/// <summary>
		/// Provides the default instance of class that implements the <see cref="IEnumAttributeCache"/> interface and
		/// is based on the generic <see cref="EnumAttributeCache&lt;TValAttrEntryType&gt;"/> type.
		/// </summary>
		/// <typeparam name="TValAttrEntryType">The type of the object to cache (a class derived from <see cref="EnumValueAttributeEntry"/>).</typeparam>
		public static EnumAttributeCache<TValAttrEntryType> GetInstance<TValAttrEntryType>()
			where TValAttrEntryType : EnumValueAttributeEntry, new()
		{
			var cache = EnumAttributeCache<TValAttrEntryType>.Instance;
			// This check ensures that the first object type handled
			//  by this function will be the type of the default instance.
			//
			// It assumes (correctly) that the block of code in this method
			//  will not be executed multiple times.
			lock (_stateLock)
			{
				// Only the first cache requested through this method becomes the default; later
				// requests for other entry types leave it unchanged.
				if (_defaultInstance == null)
					_defaultInstance = cache;
			}
			return cache;
		}

		private static readonly Object _stateLock = new Object();

		private static IEnumAttributeCache _defaultInstance = null;

		/// <summary>
		/// Gets or sets the default instance of the underlying EnumAttributeCache&lt;TValAttrEntryType&gt; instance.
		/// </summary>
		public static IEnumAttributeCache DefaultInstance
		{
			get
			{
				lock (_stateLock)
				{
					// Without an earlier GetInstance call or assignment, the default falls back to
					// the cache of plain EnumValueAttributeEntry objects.
					if (_defaultInstance == null)
						_defaultInstance = EnumAttributeCache<EnumValueAttributeEntry>.Instance;

					return _defaultInstance;
				}
			}
			set
			{
				// Null is ignored, so the default instance can never be reset to null.
				if (value == null) return;
				lock (_stateLock)
					_defaultInstance = value;
			}
		}
	}
}
