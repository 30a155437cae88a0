// Stand-in for the missing host framework (Keysight.Ccl): list values and the elements that hold them.
using System;
using System.Collections;
using System.Text;

namespace Keysight.Ccl.Api.UI
{
    /// <summary>
    /// A list of values of one element type, a view on part of a buffer. Two lists are equal when
    /// their element types and items are.
    /// </summary>
    public class ListValue
    {
        private readonly IList _Buffer;
        private readonly int _Offset;

        public ListValue(Array values)
            : this(values, values == null ? typeof(object) : values.GetType().GetElementType(), 0, values == null ? 0 : values.Length)
        {
        }

        protected ListValue(IList buffer, Type elementType, int offset, int length)
        {
            if (length < 0 || offset < 0 || (buffer == null ? length > 0 : offset + length > buffer.Count))
                throw new ArgumentOutOfRangeException("length");
            _Buffer = buffer;
            _Offset = offset;
            ElementType = elementType;
            Length = length;
        }

        public Type ElementType { get; private set; }

        public int Length { get; private set; }

        public object this[int index]
        {
            get
            {
                if (index < 0 || index >= Length)
                    throw new ArgumentOutOfRangeException("index");
                return _Buffer[_Offset + index];
            }
        }

        protected IList Buffer
        {
            get { return _Buffer; }
        }

        protected int Offset
        {
            get { return _Offset; }
        }

        /// <summary>A new array of the element type holding the items.</summary>
        public Array ToArray()
        {
            Array result = Array.CreateInstance(ElementType, Length);
            for (int i = 0; i < Length; i++)
                result.SetValue(this[i], i);
            return result;
        }

        public override bool Equals(object obj)
        {
            ListValue other = obj as ListValue;
            if (other == null || other.ElementType != ElementType || other.Length != Length)
                return false;
            for (int i = 0; i < Length; i++)
            {
                if (!Equals(this[i], other[i]))
                    return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            int hash = ElementType.GetHashCode() ^ Length;
            for (int i = 0; i < Length; i++)
                hash = hash * 31 + (this[i] == null ? 0 : this[i].GetHashCode());
            return hash;
        }

        public static bool operator ==(ListValue left, ListValue right)
        {
            return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
        }

        public static bool operator !=(ListValue left, ListValue right)
        {
            return !(left == right);
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            for (int i = 0; i < Length; i++)
            {
                if (i > 0)
                    sb.Append(',');
                sb.Append(Convert.ToString(this[i], System.Globalization.CultureInfo.InvariantCulture));
            }
            return sb.ToString();
        }
    }

    /// <summary>A list of one integer value that SCPI writes in non-decimal form.</summary>
    public class NondecimalValue : ListValue, IScpiNondecimalValue
    {
        public NondecimalValue(ValueType value)
            : base(new object[] { value }, value.GetType(), 0, 1)
        {
        }
    }

    /// <summary>
    /// Holds a list whose element type is that of its default. Every constrained value passes
    /// through PostConstrain, which may refuse it.
    /// </summary>
    public class ListDataElement : DataElement
    {
        public ListDataElement(ListValue defaultValue)
            : base(defaultValue)
        {
        }

        public Type ElementType
        {
            get { return ((ListValue)FactoryDefaultValue).ElementType; }
        }

        public override object Constrain(object value)
        {
            ListValue list = value as ListValue;
            if (list == null)
                throw new ArgumentException("The value must be a list.");
            if (list.ElementType != ElementType)
                throw new ArgumentException(string.Format("The list must hold {0} values.", ElementType.Name));
            PostConstrain(list, SessionId.Current);
            return list;
        }

        /// <summary>Runs after the list is constrained; an exception refuses the list.</summary>
        protected virtual void PostConstrain(object value, SessionId sessionId)
        {
        }
    }

    /// <summary>Holds a non-decimal value.</summary>
    public class NondecimalDataElement : DataElement
    {
        public NondecimalDataElement(IScpiNondecimalValue defaultValue)
            : base(defaultValue)
        {
        }

        public override object Constrain(object value)
        {
            NondecimalValue nondecimal = value as NondecimalValue;
            if (nondecimal == null || nondecimal.Length != 1)
                throw new ArgumentException("The value must be one non-decimal number.");
            return nondecimal;
        }
    }
}
