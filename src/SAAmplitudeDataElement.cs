/*
 * Wraps an amplitude with impedance and picks the inner element by internal unit: dBm yields the
 * dBm-based nonlinear element, and any other unit yields the volt-based linear one. Both share
 * this object's reference element and the impedance element's inner element. The internal unit
 * reaches the factory through a ParameterCache, first from the constructor and later from the
 * InternalUnit setter, which rebuilds the inner element and carries the enabled units across.
 */
using System;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Hooks;

namespace Keysight.SA.Data
{
    /// <summary>
    /// Provides storage where a value corresponds to a SCPI command that uses an amplitude.
    /// </summary>
    /// <remarks>
    /// Values in the InternalUnit are considered SCPI data, and are validated against any constraints.
    /// Any non-SCPI conversions are performed in calls to the ConvertTo method.
    /// </remarks>
    public class SAAmplitudeDataElement : SAQuantityWithImpedanceDataElement
    {
        private AntennaAmplitudeUnit _InternalUnit;
        /// <summary>
        /// Field initializers run before the base constructor, so this reference element already
        /// exists when the factory method is called, and each inner element built by this object
        /// gets this same instance.
        /// </summary>
        private DbmDataElement _Reference = new DbmDataElement(0.0, new RelativeAccuracy(10), null, null);

        public SAAmplitudeDataElement()
            : this(AntennaAmplitudeUnit.DecibelMilliwatt, new ParameterCache())
        {
        }

        /// <summary>
        /// Static because it runs inside the base-call arguments, where instance members are not
        /// yet usable; it returns the same cache with InternalUnit added.
        /// </summary>
        static private ParameterCache AddParameters(ParameterCache parameterCache, AntennaAmplitudeUnit internalUnit)
        {
            parameterCache.Add("InternalUnit", internalUnit);
            return parameterCache;
        }

        private SAAmplitudeDataElement(AntennaAmplitudeUnit internalUnit, ParameterCache parameterCache)
            : base(typeof(AntennaAmplitudeUnit), null, AddParameters(parameterCache, internalUnit))
        {
            // Assigned only after the base constructor returns, which is why the unit also travels
            // in the cache.
            _InternalUnit = internalUnit;
        }

        protected override DbmDataElement OnCreateInnerAmplitudeDataElement(double defaultValue, Type unitType,
            Accuracy accuracy, bool nanAllowed,
            NumericConstraint minConstraint, NumericConstraint maxConstraint,
            SAImpedanceDataElement impedanceDataElement,
            ParameterCache parameterCache)
        {
            // Reads InternalUnit from the cache; if the key is absent and this is not a first
            // creation, the cache falls back to this object's InternalUnit property.
            AntennaAmplitudeUnit internalUnit = (AntennaAmplitudeUnit)parameterCache.Extract(this, "InternalUnit");
            AmplitudeDataElementBase result;
            switch (internalUnit)
            {
                case AntennaAmplitudeUnit.DecibelMilliwatt:
                    result = new NonlinearAmplitudeDataElement(defaultValue, accuracy, nanAllowed, minConstraint,
                        maxConstraint, (impedanceDataElement == null) ? null : impedanceDataElement.InnerDataElement,
                        _Reference);
                    break;
                default:
                    result = new LinearAmplitudeDataElement(defaultValue, accuracy, nanAllowed, minConstraint,
                        maxConstraint, (impedanceDataElement == null) ? null : impedanceDataElement.InnerDataElement,
                        _Reference);
                    break;
            }
            // On a rebuild, the enabled units of the element being replaced are copied onto the
            // new one, so an enabled unit stays enabled after the internal unit changes.
            if (!parameterCache.IsFirstCreation)
            {
                result.CopyEnabledUnits(InnerDataElement);
            }
            return result;
        }

        public void EnableUnit(AntennaAmplitudeUnit unit, bool value)
        {
            InnerDataElement.EnableUnit(unit, value);
        }

        public bool IsUnitEnabled(AntennaAmplitudeUnit unit)
        {
            return InnerDataElement.IsUnitEnabled(unit);
        }


        new public AmplitudeDataElementBase InnerDataElement
        {
            get
            {
                return (AmplitudeDataElementBase)base.InnerDataElement;
            }
        }


        public AntennaAmplitudeUnit InternalUnit
        {
            get
            {
                return _InternalUnit;
            }
            set
            {
                if (_InternalUnit != value)
                {
                    // Only dBm and Volt are accepted; anything else throws before the inner
                    // element is touched.
                    switch (value)
                    {
                        case AntennaAmplitudeUnit.DecibelMilliwatt:
                        case AntennaAmplitudeUnit.Volt:
                            break;
                        default:
                            throw new ArgumentException(
                                "The internal unit of an AmplitudeParameter can only be set to dBm and Volts.");
                    }
                    ParameterCache pc = new ParameterCache();
                    pc.Add("InternalUnit", value);
                    CreateInnerDataElement(true, pc);
                    // Updated only after the rebuild returns, so if the rebuild throws, the old
                    // unit is still reported.
                    _InternalUnit = value;
                }
            }
        }

        public double Reference
        {
            get
            {
                return (double)HookSADataElement.HookGetUnlockedValue(_Reference);
            }
            set
            {
                HookSADataElement.StaticHookSetValue(_Reference, value);
            }
        }
    }
}
