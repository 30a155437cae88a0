/*
 * Gives static conversions between dBm and other amplitude and power units, each forwarding its
 * arguments unchanged to ConvertAmplitudeAndPower in the CCL unit-conversion library and returning
 * that result. Every method converts either to or from dBm, so a value moves between any two
 * listed units by chaining two calls through dBm. The dbg, dbuam, dbuvm and dbpt pairs all forward
 * to the dBuV routines, so for the same impedance they return the same numbers as DbuvToDbm and
 * DbmToDbuv. The dBpW and watt pairs take no impedance.
 */
namespace Keysight.SA.Data
{
    /// <summary>
    /// Holds no state, and each method is a single forwarding call, so changing a conversion here
    /// only changes which library routine is called.
    /// </summary>
    public sealed class ConvertNonlinearAmplitude
    {
        #region Constructors
        // Purposefully empty so no one can create.
        private ConvertNonlinearAmplitude() { }
        #endregion

        // ampere
        public static double DbmToAmpere(double dbm, double impedance)
        {
            return Keysight.Ccl.Api.UnitConversions.ConvertAmplitudeAndPower.DbmToAmpere(dbm, impedance);
        }
        // ampere
        public static double AmpereToDbm(double ampere, double impedance)
        {
            return Keysight.Ccl.Api.UnitConversions.ConvertAmplitudeAndPower.AmpereToDbm(ampere, impedance);
        }

        // dbg
        public static double DbgToDbm(double dbg, double impedance)
        {
            // Goes through the dBuV routine, so a dbg value is converted exactly as a dBuV value
            // at the same impedance would be.
            return Keysight.Ccl.Api.UnitConversions.ConvertAmplitudeAndPower.DbuvToDbm(dbg, impedance);
        }
        // dbg
        public static double DbmToDbg(double dbm, double impedance)
        {
            // Output is whatever DbmToDbuv gives, so it always equals DbmToDbuv for the same dbm
            // and impedance.
            return Keysight.Ccl.Api.UnitConversions.ConvertAmplitudeAndPower.DbmToDbuv(dbm, impedance);
        }

        // dbua
        public static double DbmToDbua(double dbm, double impedance)
        {
            return Keysight.Ccl.Api.UnitConversions.ConvertAmplitudeAndPower.DbmToDbua(dbm, impedance);
        }
        // dbua
        public static double DbuaToDbm(double dbua, double impedance)
        {
            return Keysight.Ccl.Api.UnitConversions.ConvertAmplitudeAndPower.DbuaToDbm(dbua, impedance);
        }

        // dbuam
        public static double DbuamToDbm(double dbuam, double impedance)
        {
            // Uses the same DbuvToDbm call as DbgToDbm and DbuvToDbm, so all three agree for
            // identical inputs.
            return Keysight.Ccl.Api.UnitConversions.ConvertAmplitudeAndPower.DbuvToDbm(dbuam, impedance);
        }
        // dbuam
        public static double DbmToDbuam(double dbm, double impedance)
        {
            return Keysight.Ccl.Api.UnitConversions.ConvertAmplitudeAndPower.DbmToDbuv(dbm, impedance);
        }

        // dbuv
        public static double DbuvToDbm(double dbuv, double impedance)
        {
            return Keysight.Ccl.Api.UnitConversions.ConvertAmplitudeAndPower.DbuvToDbm(dbuv, impedance);
        }
        // dbuv
        public static double DbmToDbuv(double dbm, double impedance)
        {
            return Keysight.Ccl.Api.UnitConversions.ConvertAmplitudeAndPower.DbmToDbuv(dbm, impedance);
        }

        // dbpw
        public static double DbpwToDbm(double dbpw)
        {
            // Both units are power levels, so the library call needs no impedance.
            return Keysight.Ccl.Api.UnitConversions.ConvertAmplitudeAndPower.DbpwToDbm(dbpw);
        }
        // dbpw
        public static double DbmToDbpw(double dbm)
        {
            return Keysight.Ccl.Api.UnitConversions.ConvertAmplitudeAndPower.DbmToDbpw(dbm);
        }

        // dbuvm
        public static double DbuvmToDbm(double dbuvm, double impedance)
        {
            // Also routed through the dBuV routine, like the dbg, dbuam and dbpt conversions.
            return Keysight.Ccl.Api.UnitConversions.ConvertAmplitudeAndPower.DbuvToDbm(dbuvm, impedance);
        }
        // dbuvm
        public static double DbmToDbuvm(double dbm, double impedance)
        {
            return Keysight.Ccl.Api.UnitConversions.ConvertAmplitudeAndPower.DbmToDbuv(dbm, impedance);
        }

        // dbma
        public static double DbmToDbma(double dbm, double impedance)
        {
            return Keysight.Ccl.Api.UnitConversions.ConvertAmplitudeAndPower.DbmToDbma(dbm, impedance);
        }
        // dbma
        public static double DbmaToDbm(double dbma, double impedance)
        {
            return Keysight.Ccl.Api.UnitConversions.ConvertAmplitudeAndPower.DbmaToDbm(dbma, impedance);
        }

        // dbmv
        public static double DbmvToDbm(double dbmv, double impedance)
        {
            return Keysight.Ccl.Api.UnitConversions.ConvertAmplitudeAndPower.DbmvToDbm(dbmv, impedance);
        }
        // dbmv
        public static double DbmToDbmv(double dbm, double impedance)
        {
            return Keysight.Ccl.Api.UnitConversions.ConvertAmplitudeAndPower.DbmToDbmv(dbm, impedance);
        }

        // dbpt
        public static double DbptToDbm(double dbpt, double impedance)
        {
            // The dbpt value is handled exactly like a dBuV value at the given impedance.
            return Keysight.Ccl.Api.UnitConversions.ConvertAmplitudeAndPower.DbuvToDbm(dbpt, impedance);
        }
        // dbpt
        public static double DbmToDbpt(double dbm, double impedance)
        {
            return Keysight.Ccl.Api.UnitConversions.ConvertAmplitudeAndPower.DbmToDbuv(dbm, impedance);
        }


        /// <summary>
        /// Treats the volt argument as an RMS voltage, which is what the forwarded VrmsToDbm call
        /// takes.
        /// </summary>
        public static double VoltToDbm(double volt, double impedance)
        {
            return Keysight.Ccl.Api.UnitConversions.ConvertAmplitudeAndPower.VrmsToDbm(volt, impedance);
        }
        /// <summary>
        /// Returns an RMS voltage through DbmToVrms, which makes it the inverse of VoltToDbm for
        /// the same impedance.
        /// </summary>
        public static double DbmToVolt(double dbm, double impedance)
        {
            return Keysight.Ccl.Api.UnitConversions.ConvertAmplitudeAndPower.DbmToVrms(dbm, impedance);
        }
        /// <summary>
        /// Watt and dBm are both power units, so this pair takes no impedance.
        /// </summary>
        public static double DbmToWatt(double dbm)
        {
            return Keysight.Ccl.Api.UnitConversions.ConvertAmplitudeAndPower.DbmToWatt(dbm);
        }
        public static double WattToDbm(double watt)
        {
            return Keysight.Ccl.Api.UnitConversions.ConvertAmplitudeAndPower.WattToDbm(watt);
        }
    }
}
