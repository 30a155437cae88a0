// Stand-in for the missing host framework (Keysight.Ccl): an element holding a value of one enum type.
using System;
using System.Collections.Generic;

namespace Keysight.Ccl.Api.UI
{
    /// <summary>
    /// Holds a value of the enum type of its default. A value whose disable-group member is
    /// disabled is refused with that group's message and number.
    /// </summary>
    public class EnumDataElement : DataElement, IScpiEnum
    {
        private readonly Dictionary<Enum, AsynchronousDisableGroupMember> _Members = new Dictionary<Enum, AsynchronousDisableGroupMember>();

        /// <param name="defaultValue">The starting value; its type is the element's enum type.</param>
        /// <param name="isInternal">True for elements the host keeps to itself (not shown in a user interface).</param>
        public EnumDataElement(Enum defaultValue, bool isInternal)
            : base(defaultValue)
        {
            if (defaultValue == null)
                throw new ArgumentNullException("defaultValue");
            EnumType = defaultValue.GetType();
        }

        public Type EnumType { get; private set; }

        /// <summary>The member that disable groups use to switch a value off; the same one each time.</summary>
        public AsynchronousDisableGroupMember GetDisableGroupMember(Enum value)
        {
            value = ToEnum(value);
            lock (_Members)
            {
                AsynchronousDisableGroupMember member;
                if (!_Members.TryGetValue(value, out member))
                {
                    member = new AsynchronousDisableGroupMember(value);
                    _Members.Add(value, member);
                }
                return member;
            }
        }

        private bool IsEnabled(Enum value)
        {
            AsynchronousDisableGroupMember member;
            lock (_Members)
            {
                _Members.TryGetValue(ToEnum(value), out member);
            }
            return member == null || !member.Disabled;
        }

        public override object Constrain(object value)
        {
            Enum enumValue = ToEnum(value);
            AsynchronousDisableGroupMember member;
            lock (_Members)
            {
                _Members.TryGetValue(enumValue, out member);
            }
            DisableGroup group = member == null ? null : member.DisablingGroup;
            if (group != null)
            {
                string message = group.GetCustomStatusMessage(System.Globalization.CultureInfo.InvariantCulture);
                throw new InstrumentException(group.DisabledErrorNumber, null, string.IsNullOrEmpty(message) ? null : message);
            }
            return enumValue;
        }

        public override bool IsWithinConstraints(object value)
        {
            return IsEnabled(ToEnum(value));
        }

        private Enum ToEnum(object value)
        {
            if (value == null)
                throw new ArgumentException("An enum value cannot be null.");
            if (value.GetType() == EnumType)
                return (Enum)value;
            if (value is Enum || value is string || !(value is IConvertible))
                throw new ArgumentException(string.Format("The value '{0}' is not a {1}.", value, EnumType.Name));
            return (Enum)Enum.ToObject(EnumType, value);
        }
    }
}
