using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;

namespace Keysight.SA.Data
{

    /// <summary>
    /// public interface for functions specific to attributes.
    /// </summary>
    public interface IEnumAttributeCache
    {
        /// <summary>
        /// Gets the count of all the types loaded in the global enum cache.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Provided for unit test purpose only. Clears cached enumeration.
        /// </summary>
        void Clear();

        /// <summary>
        /// returns the Type for EnumValueAttributeEntry. This is required for generic class solution.
        /// </summary>
        Type ValueEntryType { get; }

        /// <summary>
        /// Builds a map for attribute entries belonging to a particular enumeration.
        /// </summary>
        /// <param name="enumType">enumValue for which attribute entries needed</param>
        /// <returns>IEnumerable collection of all valueattributeEntries for enumType</returns>
        IEnumerable<EnumValueAttributeEntry> GetEnumValueEntries(Type enumType);


        /// <summary>
        /// Returns EnumValue attribute entry associated with this enum value.
        /// If no entry created called processes the enum type.
        /// </summary>
        /// <param name="value">enum value whose entry is required</param>
        /// <returns>valueattribute entry</returns>
        EnumValueAttributeEntry GetEnumValueEntry(Enum value);

        /// <summary>
        /// Dynamic: If already loaded, this function returns immediately, else it is added to the list of loaded types.
        /// </summary>
        void PreloadEnumTypes(Assembly assembly);

        /// <summary>
        /// This overload takes an explicit type list in place of scanning an assembly.
        /// </summary>
        void PreloadEnumTypes(IEnumerable<Type> typeList);
    }
}
