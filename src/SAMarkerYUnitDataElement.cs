using System;
namespace Keysight.SA.Data {
    /// <summary>
    /// Data element that can wraps a MarkerYUnit value.
    /// </summary>
    public class SAMarkerYUnitDataElement : SAEnumDataElement {
        private SAAmplitudeUnitDataElement _LinkedDataElement;

        /// <summary>
        /// Constructor.
        /// </summary>
        public SAMarkerYUnitDataElement() : base(MarkerYUnit.DecibelMilliwatt) {
        }

        private void LinkedDataElementValueChangedEventHandler(object sender, EventArgs e) {
            SAAmplitudeUnitDataElement unitDataElement = (SAAmplitudeUnitDataElement)sender;
            // While the unit is Delta, linked amplitude unit changes are ignored.
            if (!NoUnitTranslation) {
                this.Value = ToMarkerYUnit(unitDataElement.Value);
            }
        }

        /// <summary>
        /// Gets/sets the amplitude unit data element that controls the SAMarkerYUnitDataElement's
        /// value when NoUnitTranslation = false. This does nothing while NoUnitTranslation is true.
        /// </summary>
        public SAAmplitudeUnitDataElement LinkedDataElement {
            get {
                return _LinkedDataElement;
            }
            set {
                // Reassigning the same element does nothing, so the handler is never subscribed
                // twice.
                if (value != LinkedDataElement) {
                    if (LinkedDataElement != null) {
                        LinkedDataElement.ValueChanged -= LinkedDataElementValueChangedEventHandler;
                    }
                    _LinkedDataElement = value;
                    if (LinkedDataElement != null) {
                        LinkedDataElement.ValueChanged += LinkedDataElementValueChangedEventHandler;
                        if (!NoUnitTranslation) {
                            // Picks up the linked unit at once instead of waiting for its next
                            // change.
                            this.Value = ToMarkerYUnit(LinkedDataElement.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets/sets whether or not this object tracks the unit from its LinkedDataElement.
        /// </summary>
        public bool NoUnitTranslation {
            get {
                // The Delta value itself is the flag, so there is no separate state; setting Value
                // to Delta also turns translation off.
                return this.Value == MarkerYUnit.Delta;
            }
            set {
                if (value) {
                    this.Value = MarkerYUnit.Delta;
                } else {
                    if (LinkedDataElement == null) {
                        // With no linked element, leaving Delta falls back to dBm.
                        this.Value = MarkerYUnit.DecibelMilliwatt;
                    } else {
                        this.Value = ToMarkerYUnit(LinkedDataElement.Value);
                    }
                }
            }
        }

        private static AntennaAmplitudeUnit ToAntennaAmplitudeUnit(MarkerYUnit markerYUnit) {
            if (markerYUnit == MarkerYUnit.Delta) {
                throw new InvalidOperationException("Cannot convert MarkerYUnit.Delta to AntennaAmplitudeUnit.");
            }
            // Relies on MarkerYUnit and AntennaAmplitudeUnit sharing underlying numeric values for
            // every member except Delta.
            return (AntennaAmplitudeUnit)markerYUnit;
        }

        private static MarkerYUnit ToMarkerYUnit(AntennaAmplitudeUnit antennaAmplitudeUnit) {
            return (MarkerYUnit)antennaAmplitudeUnit;
        }

        /// <summary>
        /// Gets/sets the value with its native type.
        /// </summary>
        public MarkerYUnit Value
        {
            get {
                return (MarkerYUnit)ValueAsObject;
            }
            set {
                ValueAsObject = value;
            }
        }

        /// <summary>
        /// Gets the value locked with its native type.
        /// </summary>
        public MarkerYUnit ValueLocked {
            get {
                return (MarkerYUnit)ValueLockedAsObject;
            }
        }
    }
}
