using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Keysight.Ccl.Api.UI;

namespace Keysight.SA.Data
{
    /// <summary>
    /// Provides a static instance of  <see cref="EnumAttributeCache&lt;TEnumAttributeEntry&gt;"/> that holds a <see cref="Keysight.Ccl.Api.UI.GuiNameAttribute"/>,
    /// <see cref="Keysight.Ccl.Api.UI.ScpiNameAttribute"/>, and an instance of an instance of type <see cref="System.Enum"/>.
    /// </summary>
    public sealed class EnumAttributeCache<TValAttrEntryType> : IEnumAttributeCache
        where TValAttrEntryType : EnumValueAttributeEntry, new()
    {
        #region private fields
        /// <summary>
        /// Synchronizes access to the sole instance and to the cache.
        /// </summary>
        private static readonly object _stateLock = new Object();

        /// <summary>
        /// Provides a static instance of <see cref="EnumAttributeCache&lt;TEnumAttributeEntry&gt;"/> that caches instances of all enums used in SignalAnalyzer.Data.
        /// </summary>
        private static volatile EnumAttributeCache<TValAttrEntryType> _instance = null;

        /// <summary>
        /// The actual cache of enum types.
        /// </summary>
        private Dictionary<Type, EnumTypeEntry> _cachedEnums = new Dictionary<Type, EnumTypeEntry>();

        #endregion

        #region public properties
        /// <summary>
        /// Ensures a thread safe reference to <see cref="_instance">the sole object of EnumAttributeCache&lt;TEnumAttributeEntry&gt;</see>
        /// </summary>
        public static EnumAttributeCache<TValAttrEntryType> Instance
        {
            get
            {
                // The lock makes creation happen once; every access takes it even after the
                // instance exists.
                lock (_stateLock)
                {
                    if (_instance == null)
                        _instance = new EnumAttributeCache<TValAttrEntryType>();

                    return _instance;
                }
            }
        }
        #endregion

        #region public methods

        /// <summary>
        /// Returns a <see cref="System.Collections.Generic.IEnumerable&lt;T&gt;"/> object of 
        /// type <typeparamref name="TValAttrEntryType"/> representing all attribute entries of instances of type
        /// <paramref name="enumType"/>.
        /// </summary>
        /// <param name="enumType">The enum type to list value entries for.</param>
        public IEnumerable<TValAttrEntryType> GetValueEntries(Type enumType)
        {
            // nothing to do if nothing there
            if ((enumType == null) || (!enumType.IsEnum))
                return (new TValAttrEntryType[] { });

            IEnumerable<TValAttrEntryType> result = null;

            lock (_stateLock)
            {
                // make sure the enum type is cached
                if (!_cachedEnums.ContainsKey(enumType))
                    CacheEnumType(enumType);

                // Returns the cached list itself, so callers enumerating it share it with the
                // cache.
                result = _cachedEnums[enumType].GetValueEntries();
            }

            return result;
        }


        /// <summary>
        /// Returns a <see cref="System.Collections.Generic.IEnumerable&lt;T&gt;"/> object of 
        /// type <see cref="EnumValueAttributeEntry"/> representing all attribute entries of instances of type
        /// <paramref name="enumType"/>.
        /// </summary>
        /// <param name="enumType">The enum type to list value entries for.</param>
        public IEnumerable<EnumValueAttributeEntry> GetEnumValueEntries(Type enumType)
        {
            return this.GetValueEntries(enumType);
        }

        /// <summary>
        /// Returns an object of type <typeparamref name="TValAttrEntryType"/>.
        /// </summary>
        /// <param name="value">An instance of some enum type.</param>
        /// <returns>The "metadata" for that instance of an enum.</returns>
		public TValAttrEntryType GetValueEntry(Enum value)
        {
            var enumType = value.GetType();
            TValAttrEntryType result = default(TValAttrEntryType);

            lock (_stateLock)
            {
                // make sure the enum type is cached
                if (!_cachedEnums.ContainsKey(enumType))
                    CacheEnumType(enumType);

                // Values not defined in the enum get a fresh entry that is not added to the cache.
                result = _cachedEnums[enumType].GetValueEntry(value);
            }

            return result;
        }

        /// <summary>
        /// Returns an object of type <see cref="EnumValueAttributeEntry"/>.
        /// </summary>
        /// <param name="value">An instance of some enum type.</param>
        /// <returns>The "metadata" for that instance of an enum.</returns>
		public EnumValueAttributeEntry GetEnumValueEntry(Enum value)
        {
            return this.GetValueEntry(value);
        }

        /// <summary>
        /// Fills the cache with enumeration types in the given assembly.
        /// </summary>
        /// <param name="assembly">An <see cref="Assembly"/> object.</param>
        public void PreloadEnumTypes(Assembly assembly)
        {
            var enumTypeList = new List<Type>();
            // Only enum types defined in the assembly are cached; other types are skipped.
            foreach (var ti in assembly.DefinedTypes)
            {
                if (ti.IsEnum)
                    enumTypeList.Add(ti.AsType());
            }

            CacheEnumTypeList(enumTypeList);
        }

        /// <summary>
        /// Fills the cache with the given enumeration types.
        /// </summary>
        /// <param name="typeList">An IEnumerable of enumeration Types.</param>
        public void PreloadEnumTypes(IEnumerable<Type> typeList)
        {
            var enumTypeList = new List<Type>();

            // Each element must be a TypeInfo or the cast in this loop throws.
            foreach (TypeInfo ti in typeList)
            {
                if (ti.IsEnum)
                    enumTypeList.Add(ti.AsType());
            }

            CacheEnumTypeList(enumTypeList);
        }

        /// <summary>
        /// Gets the number of enum types cached by this object.
        /// </summary>
        public int Count
        {
            // Read without the lock, so the count may be stale while preloading runs.
            get { return _cachedEnums.Count; }
        }

        /// <summary>
        /// Provides the generic type of the entries cached by this instance.
        /// </summary>
        public Type ValueEntryType
        {
            get { return typeof(TValAttrEntryType); }
        }

        /// <summary>
        /// Clears the underlying cache.
        /// </summary>
        public void Clear()
        {
            lock (_stateLock)
                _cachedEnums.Clear();
        }
        #endregion

        #region private methods
        /// <summary>
        /// Empty default constructor. Temporarily serves as a default instance provider.
        /// </summary>
        private EnumAttributeCache()
        {
        }

        private class EnumTypeEntry
        {
            // performance optmization, cached bool values for type comparisons
            private bool _nativeTypeIsInt;
            private bool _nativeTypeIsUint;
            private bool _nativeTypeIsLong;
            private bool _nativeTypeIsUlong;

            /// <summary>
            /// this is the real cache it holds a list of enum values.
            /// </summary>
            private readonly List<TValAttrEntryType> _valueList = new List<TValAttrEntryType>();

            /// <summary>
            /// This object represents an enttry in the cache of enum types known to this object.
            /// </summary>
            /// <param name="enumType">The Type that represent the enum type.</param>
            public EnumTypeEntry(Type enumType)
            {
                this.EnumType = enumType;

                // if nothing to cache, return
                if ((enumType == null) || (!enumType.IsEnum))
                    return;

                #region determine the native (underlying) type of this enum
                // determine the underlying system type of enumType
                Type underlyingType = Enum.GetUnderlyingType(enumType);
                if (underlyingType == typeof(int))
                {
                    this._nativeTypeIsInt = true;
                }
                else if (underlyingType == typeof(uint))
                {
                    this._nativeTypeIsUint = true;
                }
                else if (underlyingType == typeof(Int64))
                {
                    this._nativeTypeIsLong = true;
                }
                else if (underlyingType == typeof(UInt64))
                {
                    this._nativeTypeIsUlong = true;
                }
                else
                {
                    // default value
                    this._nativeTypeIsInt = true;
                }
                #endregion

                // loop over enum values and store metadata in a list

                // iterate over enum values
                foreach (Enum v in Enum.GetValues(enumType))
                {
                    // Entries are built with the generic type, so a subclass can add its own
                    // per-value data in Initialize.
                    TValAttrEntryType newEntry = new TValAttrEntryType();
                    newEntry.Initialize(v);
                    _valueList.Add(newEntry);
                } // foreach value
            }

            /// <summary>
            /// Gets the Type for this enumeration type.
            /// </summary>
            public Type EnumType { get; private set; }

            #region methods
            /// <summary>
            /// Returns all the value entries cached by this object.
            /// </summary>
            /// <returns>An IEnumerable&lt;T&gt; object.</returns>
            public IEnumerable<TValAttrEntryType> GetValueEntries()
            {
                return _valueList;
            }

            /// <summary>
            /// Gets an entry from this object's underlying cache.
            /// </summary>
            /// <param name="value">The enum to retrieve an entry for.</param>
            public TValAttrEntryType GetValueEntry(Enum value)
            {
                TValAttrEntryType result = default(TValAttrEntryType);

                #region find the requested value
                // search for TEnumAttributeEntry item
                if (this._nativeTypeIsInt)
                {
                    int intValue = Convert.ToInt32(value);

                    // Now we have an int value, search for an entity with this value
                    //
                    // slower than a direct index but maintains simplicity in the code
                    foreach (TValAttrEntryType valueEntry in _valueList)
                    {
                        if (valueEntry.ValueAsInt == intValue)
                        {
                            result = valueEntry;
                            break;
                        }
                    } // for each entry
                }
                else if (this._nativeTypeIsUint)
                {
                    uint intValue = Convert.ToUInt32(value);
                    foreach (TValAttrEntryType valueEntry in _valueList)
                    {
                        if (Convert.ToUInt32(valueEntry.Value) == intValue)
                        {
                            result = valueEntry;
                            break;
                        }
                    } // for each entry
                }
                else if (this._nativeTypeIsLong)
                {
                    long intValue = Convert.ToInt64(value);
                    foreach (TValAttrEntryType valueEntry in _valueList)
                    {
                        if (Convert.ToInt64(valueEntry.Value) == intValue)
                        {
                            result = valueEntry;
                            break;
                        }
                    } // for each entry
                }
                else if (this._nativeTypeIsUlong)
                {
                    ulong intValue = Convert.ToUInt64(value);
                    foreach (TValAttrEntryType valueEntry in _valueList)
                    {
                        if (Convert.ToUInt64(valueEntry.Value) == intValue)
                        {
                            result = valueEntry;
                            break;
                        }
                    } // for each entry
                }
                #endregion

                // Undefined values still get an entry, so callers never receive null from this
                // method.
                if (result == null)
                {
                    // alas, the result is still null. Now we just create a new one.
                    result = new TValAttrEntryType();
                    result.Initialize(value);
                }

                return result;
            }

            public override string ToString()
            {
                return string.Format("{0}: count={1}", EnumType.Name, _valueList.Count);
            }

            #endregion
        }
        #endregion

        #region overrides
        public override string ToString()
        {
            return string.Format("EntryType={0}; Count={1}", ValueEntryType.Name, _cachedEnums.Count);
        }
        #endregion

        private void CacheEnumTypeList(List<Type> enumTypeList)
        {
            // short circuit operation by short list.
            //
            // Below some number of elements in the list it is not
            //  worth it the overhead to get more than the main thread to do the work.
            // But the number that I pick is through observation.
            //
            var numCores = Environment.ProcessorCount;
            // On machines with four or more processors the types are cached in parallel on half of
            // them. For example, 8 processors give 4 concurrent workers.
            if (numCores > 3)
            {
                var options = new ParallelOptions();
                options.MaxDegreeOfParallelism = (Environment.ProcessorCount / 2);
                Parallel.ForEach(enumTypeList, options, CacheEnumType);
            }
            else
            {
                foreach (var enumType in enumTypeList)
                    CacheEnumType(enumType);
            }
        }

        private void CacheEnumType(Type enumType)
        {
            // nothing to do if nothing there
            if ((enumType == null) || (!enumType.IsEnum))
                return;

            // Can only cache each enum type ONCE, EVER.
            lock (_stateLock)
            {
                if (this._cachedEnums.ContainsKey(enumType))
                    return;
            }

            // The entry is built outside the lock so reflection work on different types can run in
            // parallel.
            var typeEntry = new EnumTypeEntry(enumType);
            lock (_stateLock)
            {
                if (_cachedEnums.ContainsKey(enumType) == false)
                    _cachedEnums.Add(enumType, typeEntry);
            }
        }
    }
}
