/*
 * Enum parameter over the antenna amplitude units, used as the selectable unit of an amplitude
 * parameter. dB starts disabled, copies are made as fresh instances rather than member clones, and
 * SCPI sees it as a unit parameter.
 */
using UnitParameter = Keysight.Ccl.Api.UI.Scpi.UnitParameter;

namespace Keysight.SA.Data {
	public class AmplitudeUnitParameter : EnumParameter<AntennaAmplitudeUnit>, IAmplitudeUnitParameter {
		public AmplitudeUnitParameter(EnumDisplayNameDelegate displayNameGetMethod = null)
			: base(new SAAmplitudeUnitDataElement(), true, displayNameGetMethod) {
			// by default, we don't support dB
			this.Members[AntennaAmplitudeUnit.Decibel].Enabled = false;
		}

		protected override bool CanCloneMembers {
			get { return false; }
		}

		/// <summary>
		/// The copy goes through the same constructor, so dB starts disabled in it too;
		/// autoGenerateMembers is not used.
		/// </summary>
		protected override EnumParameter CreateSimilar(bool autoGenerateMembers, EnumDisplayNameDelegate displayNameGetMethod) {
			return new AmplitudeUnitParameter(displayNameGetMethod);
		}

		/// <summary>
		/// Gets the data element that is the subject of this parameter.
		/// </summary>
		public new SAAmplitudeUnitDataElement DataElement {
			get {
				return (SAAmplitudeUnitDataElement)base.DataElement;
			}
		}

		protected override Keysight.Ccl.Api.UI.Scpi.ScpiParameter OnCreateScpiParameter() {
			return new UnitParameter((Keysight.Ccl.Api.UI.IScpiEnum)this.DataElement.InnerDataElement);
		}
	}
}
