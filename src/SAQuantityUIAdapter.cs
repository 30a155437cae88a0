/*
 * Formats quantities that carry a unit. It builds the inner CCL adapter from the quantity element
 * plus a unit enum element and appends the unit's GUI name to the text. The unit comes from an
 * internal element created from the data element's InternalUnit, unless an external element is
 * bound, in which case that element is used. UnitChanged follows whichever unit element is
 * connected, and both rebinding and a unit-type change rebuild the inner adapter and move that
 * subscription. Disconnect drops all subscriptions, including the base one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;

using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;

using Keysight.SA.Hooks;

namespace Keysight.SA.Data
{
    public class SAQuantityUIAdapter : SANumericUIAdapter
    {
        private SAEnumDataElement _ExternalUnitDataElement;
        private SAEnumDataElement _InternalUnitDataElement;

        /// <summary>
        /// Subscribes to UnitTypeChanged only after the private constructor has built the adapter
        /// and wired the internal unit element.
        /// </summary>
        public SAQuantityUIAdapter(SAQuantityDataElement dataElement)
            : this(dataElement, new SAEnumDataElement(dataElement.InnerDataElement.InternalUnit))
        {
            dataElement.UnitTypeChanged += UnitTypeChangedEventHandler;
        }

        private static ParameterCache CreateParameterCache(SAEnumDataElement unitDataElement)
        {
            var parameterCache = new ParameterCache();
            parameterCache.Add("UnitDataElement", unitDataElement);
            return parameterCache;
        }

        /// <summary>
        /// The unit element travels in the cache because OnCreateInnerNumericUIAdapter reads it
        /// inside the base constructor, before this body stores it in _InternalUnitDataElement.
        /// </summary>
        private SAQuantityUIAdapter(SAQuantityDataElement dataElement, SAEnumDataElement unitDataElement)
            : base(dataElement, CreateParameterCache(unitDataElement))
        {
            _InternalUnitDataElement = unitDataElement;
            _InternalUnitDataElement.ValueChanged += UnitChangedEventHandler;
        }

        /// <summary>
        /// Maps each value of the unit enum to the same format code. ContainsKey skips enum members
        /// that share a numeric value, since equal boxed values compare equal and a second Add
        /// would throw.
        /// </summary>
        private static IDictionary<Enum, string> CreateDefaultFormats(Type enumType, string format)
        {
            var defaultFormats = new Dictionary<Enum, string>();
            foreach (Enum v in Enum.GetValues(enumType))
            {
                if (!defaultFormats.ContainsKey(v))
                    defaultFormats.Add(v, format);
            }
            return defaultFormats;
        }

        /// <summary>
        /// The enum type for the format table comes from the unit element's factory default value.
        /// </summary>
        protected override object OnCreateInnerNumericUIAdapter(DoubleDataElement innerDataElement, string format,
            CultureInfo cultureInfo, ParameterCache parameterCache)
        {
            var unitDataElement = (SAEnumDataElement)parameterCache.Extract(this, "UnitDataElement");
            return HookCreateNumericUIAdapter((QuantityDataElement)innerDataElement, unitDataElement.InnerDataElement,
                CreateDefaultFormats(unitDataElement.FactoryDefaultValue.GetType(), format), cultureInfo);
        }

        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
        public new SAQuantityDataElement DataElement
        {
            get { return (SAQuantityDataElement)base.DataElement; }
        }

        /// <summary>
        /// Throws while an external unit element is bound. Otherwise it builds a fresh internal
        /// element from the new InternalUnit and rebuilds the inner adapter with it. The handler is
        /// removed while the field still points to the old element, and only then is it attached to
        /// the new one.
        /// </summary>
        private void UnitTypeChangedEventHandler(object sender, EventArgs e)
        {
            // Can't change the unit type if the dataelement is bound by a sameway or crossway setting
            if (ExternalUnitDataElement != null)
                throw new InvalidOperationException(
                    "The InteralUnit on a data element cannot change when its UIAdapter is bound to an ExternalUnitDataElement.");

            var unitDataElement = new SAEnumDataElement(DataElement.InnerDataElement.InternalUnit);
            var parameterCache = new ParameterCache();
            parameterCache.Add("UnitDataElement", unitDataElement);
            CreateInnerUIAdapter(parameterCache);
            // The subscription moves from the old internal element to the new one.
            DisconnectUnitDataElement();
            _InternalUnitDataElement = unitDataElement;
            ConnectUnitDataElement();
        }

        public SAEnumDataElement ExternalUnitDataElement
        {
            [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
                get { return _ExternalUnitDataElement; }
            // Setting null falls back to the internal element. The inner adapter is rebuilt first,
            // the handler is moved from the element in use to the new one around the field change,
            // and UnitChanged is raised once for the rebinding.
            set
            {
                if (_ExternalUnitDataElement != value)
                {
                    var parameterCache = new ParameterCache();
                    parameterCache.Add("UnitDataElement", value == null ? _InternalUnitDataElement : value);
                    CreateInnerUIAdapter(parameterCache);
                    DisconnectUnitDataElement();
                    _ExternalUnitDataElement = value;
                    ConnectUnitDataElement();
                    UnitChangedEventHandler(UnitDataElement, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The internal element gets a normal subscription. An external element is subscribed
        /// through WeakEventManager, so its handler list does not keep this adapter alive.
        /// </summary>
        private void ConnectUnitDataElement()
        {
            if (_ExternalUnitDataElement == null)
            {
                _InternalUnitDataElement.ValueChanged += UnitChangedEventHandler;
            }
            else
            {
                WeakEventManager<SAEnumDataElement, EventArgs>.AddHandler(UnitDataElement, "ValueChanged",
                    new EventHandler<EventArgs>(UnitChangedEventHandler));
            }
        }

        /// <summary>
        /// Must mirror ConnectUnitDataElement and run before _ExternalUnitDataElement changes,
        /// because both the branch and UnitDataElement read that field.
        /// </summary>
        private void DisconnectUnitDataElement()
        {
            if (_ExternalUnitDataElement == null)
            {
                _InternalUnitDataElement.ValueChanged -= UnitChangedEventHandler;
            }
            else
            {
                WeakEventManager<SAEnumDataElement, EventArgs>.RemoveHandler(UnitDataElement, "ValueChanged",
                    new EventHandler<EventArgs>(UnitChangedEventHandler));
            }
        }

        protected override string PostProcessFormattedValue(string formattedValue)
        {
            var result = base.PostProcessFormattedValue(formattedValue);

            if (this.Format[0] != 'A' && this.Format[0] != 'I' && !SuppressUnitDisplay)
            {
                // Appends the unit string.
                var unitText = SANumericUIAdapter.GetGuiName(UnitDataElement.Value);
                result = string.Format("{0} {1}", result, unitText);
            }
            return result;
        }

        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
        public SAEnumDataElement InternalUnitDataElement
        {
            get { return _InternalUnitDataElement; }
        }

        /// <summary>
        /// Reads the unit from the inner adapter but writes it to UnitDataElement, whose
        /// ValueChanged then raises UnitChanged.
        /// </summary>
        public new Enum Unit
        {
            [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
                get { return HookGetUnit(InnerUIAdapter); }
            set
            {
                if (Unit != value)
                    UnitDataElement.Value = value;
            }
        }
        public event EventHandler UnitChanged;
        protected virtual void OnUnitChanged(EventArgs e)
        {
            if (UnitChanged != null) { UnitChanged(this, e); }
        }

        private void UnitChangedEventHandler(object sender, EventArgs e)
        {
            OnUnitChanged(e);
        }

        /// <summary>
        /// Returns the external element when one is bound, otherwise the internal one.
        /// </summary>
        public SAEnumDataElement UnitDataElement
        {
            get
            {
                return ExternalUnitDataElement == null ? InternalUnitDataElement : ExternalUnitDataElement;
            }
        }

        /// <summary>
        /// Removes the base subscription, the unit-type subscription and the unit ValueChanged
        /// subscription, so afterwards the adapter no longer reacts to its data or unit elements.
        /// </summary>
        internal override void Disconnect()
        {
            base.Disconnect();
            DataElement.UnitTypeChanged -= UnitTypeChangedEventHandler;
            DisconnectUnitDataElement();
        }
    }
}
