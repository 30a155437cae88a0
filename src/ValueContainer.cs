/*
 * Holds one object supplied at construction and exposes it read-only; the reference cannot be
 * replaced afterwards.
 */
namespace Keysight.SA.Data
{
    public class ValueContainer
    {
        private object _InnerValue;

        public ValueContainer(object initialInnerValue)
        {
            _InnerValue = initialInnerValue;
        }

        public object InnerValue
        {
            get
            {
                return _InnerValue;
            }
        }
    }
}
