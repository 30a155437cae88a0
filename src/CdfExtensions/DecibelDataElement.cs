/*
 * Data element fixed to the decibel unit, built with a caller-given default value and a relative
 * accuracy of ten.
 */
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Hooks;

namespace Keysight.SA.Data.CdfExtensions
{
	public class DecibelDataElement : FixedUnitDataElement
	{
		public DecibelDataElement(double defaultValue)
			: base(defaultValue, typeof(DecibelUnit), new RelativeAccuracy(10))
		{
		}
	}
}
