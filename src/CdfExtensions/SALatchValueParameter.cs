/*
 * Binds a latch parameter to a nondecimal data element and checks, when it is constructed, that
 * the element's unlocked value holds exactly one UInt64.
 */
using System;

using Keysight.Ccl.Api.UI;
using Keysight.SA.Hooks;

namespace Keysight.SA.Data.CdfExtensions
{
	public class SALatchValueParameter : HookSALatchValueParameter
	{

		public SALatchValueParameter(NondecimalDataElement dataElement)
			: base(dataElement)
		{
			// Any other element type or a length other than 1 throws ArgumentException, so a
			// constructed instance always wraps a single UInt64.
			NondecimalValue nva = (NondecimalValue)HookSADataElement.HookGetUnlockedValue(dataElement);
			if (nva.ElementType != typeof(UInt64))
			{
				throw new ArgumentException("dataElement must be an array of UInt64 elements", "dataElement");
			}
			if (nva.Length != 1)
			{
				throw new ArgumentException("dataElement must be an array of one UInt64 element", "dataElement");
			}
		}

		/// <summary>
		/// The DataElement associated with this parameter.
		/// </summary>
		/// <value>The data element associated with this parameter.</value>
		public new NondecimalDataElement DataElement
		{
			get { return (NondecimalDataElement)base.DataElement; }
		}
    }
}
