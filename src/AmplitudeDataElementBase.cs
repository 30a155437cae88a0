/*
 * Extends an amplitude data element with a per-instance set of disabled AntennaAmplitudeUnit
 * values that controls unit conversion. EnableUnit adds a unit to the set or removes it, and
 * IsUnitEnabled tests membership. CopyEnabledUnits replaces the set with a clone of another
 * element's set. ConvertFrom and ConvertTo call CheckUnit before the base conversion, so a
 * disabled unit raises an InvalidSuffix instrument exception and no conversion happens.
 */
using System.Collections;

namespace Keysight.SA.Data
{
  /// <summary>
  /// This class provides base implementation for our amplitude data element types.
  /// It provides the functionality needed to support disabling / enabling of units.  
  /// However, you'll want to inherit from one of the amplitude specific data element types.
  /// </summary>
  public class AmplitudeDataElementBase : Keysight.Ccl.Api.UI.DbmDataElement
  {

    /// <summary>
    /// Lists the disabled units rather than the enabled ones, so an empty list means every unit is
    /// enabled. EnableUnit checks Contains first, so no unit appears twice.
    /// </summary>
    private ArrayList _DisabledUnits = new ArrayList();

    protected AmplitudeDataElementBase(
            double defaultValue,
            System.Enum internalUnit,
            Keysight.Ccl.Api.UI.Accuracy accuracy,
            bool nanAllowed,
            Keysight.Ccl.Api.UI.NumericConstraint minConstraint,
            Keysight.Ccl.Api.UI.NumericConstraint maxConstraint,
            Keysight.Ccl.Api.UI.ImpedanceDataElement impedance,
            Keysight.Ccl.Api.UI.DbmDataElement reference)
            : base(defaultValue, internalUnit, accuracy, nanAllowed, minConstraint, maxConstraint, impedance, reference)
    {
    }


    public void EnableUnit(AntennaAmplitudeUnit unit, bool value)
    {
      if (value && _DisabledUnits.Contains(unit))
      {
        _DisabledUnits.Remove(unit);
      }
      else if (!value && !_DisabledUnits.Contains(unit))
      {
        _DisabledUnits.Add(unit);
      }
    }

    public bool IsUnitEnabled(AntennaAmplitudeUnit unit)
    {
      return !_DisabledUnits.Contains(unit);
    }

    public void CopyEnabledUnits(AmplitudeDataElementBase amplitudeDataElement)
    {
      // Clone gives this element its own list, so later EnableUnit calls on either element leave
      // the other unchanged.
      _DisabledUnits = (ArrayList)amplitudeDataElement._DisabledUnits.Clone();
    }


    protected void CheckUnit(AntennaAmplitudeUnit unit)
    {
      if (!IsUnitEnabled(unit))
      {
        throw new Keysight.Ccl.Api.InstrumentException(Keysight.Ccl.Api.ScpiStatusNumber.InvalidSuffix);
      }
    }


    public override double ConvertFrom(double value, System.Enum sourceUnit)
    {
      CheckUnit((AntennaAmplitudeUnit)sourceUnit);
      return base.ConvertFrom(value, sourceUnit);
    }

    public override double ConvertTo(double value, System.Enum targetUnit)
    {
      CheckUnit((AntennaAmplitudeUnit)targetUnit);
      return base.ConvertTo(value, targetUnit);
    }

  }
}
