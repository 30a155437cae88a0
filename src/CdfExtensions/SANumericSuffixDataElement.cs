/*
 * Numeric suffix data element that records whether its suffix counts from zero or from one, and
 * always reports a zero-based Index derived from the unlocked value.
 */
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Hooks;
using System;

namespace Keysight.SA.Data.CdfExtensions
{
	public class SANumericSuffixDataElement : HookNumericSuffixDataElement
	{
		public SANumericSuffixDataElement(bool isZeroBased, int maxConstraint, bool useMinimumAsDefault = false)
			: base(maxConstraint, isZeroBased)
		{
			_IsZeroBased = isZeroBased;
			UseMinimumAsDefault = useMinimumAsDefault;
		}

		public int Index
		{
			get
			{
				int index =
					Convert.ToInt32(this.HookGetUnlockedValue());
				if (!IsZeroBased)
				{
					// A one-based suffix is shifted down, so a stored value of 1 yields Index 0.
					--index;
				}

				return index;
			}
		}

		public bool IsZeroBased
		{
			get
			{
				return _IsZeroBased;
			}
		}

		private bool _IsZeroBased;
	}
}
