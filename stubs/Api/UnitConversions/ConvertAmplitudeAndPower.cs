// Stand-in for the missing host framework (Keysight.Ccl): amplitude and power conversions.
using System;

namespace Keysight.Ccl.Api.UnitConversions
{
    /// <summary>
    /// Converts between dBm and other amplitude units. Voltages are RMS; R is the impedance in
    /// ohms, with P = V²/R = I²R and dBm = 10 log10(P / 1 mW).
    /// </summary>
    public static class ConvertAmplitudeAndPower
    {
        public static double WattToDbm(double watt) { return 10 * Math.Log10(watt) + 30; }

        public static double DbmToWatt(double dbm) { return Math.Pow(10, dbm / 10) / 1000; }

        public static double VrmsToDbm(double volt, double impedance) { return WattToDbm(volt * volt / impedance); }

        public static double DbmToVrms(double dbm, double impedance) { return Math.Sqrt(DbmToWatt(dbm) * impedance); }

        public static double AmpereToDbm(double ampere, double impedance) { return WattToDbm(ampere * ampere * impedance); }

        public static double DbmToAmpere(double dbm, double impedance) { return Math.Sqrt(DbmToWatt(dbm) / impedance); }

        public static double DbuvToDbm(double dbuv, double impedance) { return VrmsToDbm(Math.Pow(10, dbuv / 20) * 1e-6, impedance); }

        public static double DbmToDbuv(double dbm, double impedance) { return 20 * Math.Log10(DbmToVrms(dbm, impedance) / 1e-6); }

        public static double DbmvToDbm(double dbmv, double impedance) { return VrmsToDbm(Math.Pow(10, dbmv / 20) * 1e-3, impedance); }

        public static double DbmToDbmv(double dbm, double impedance) { return 20 * Math.Log10(DbmToVrms(dbm, impedance) / 1e-3); }

        public static double DbuaToDbm(double dbua, double impedance) { return AmpereToDbm(Math.Pow(10, dbua / 20) * 1e-6, impedance); }

        public static double DbmToDbua(double dbm, double impedance) { return 20 * Math.Log10(DbmToAmpere(dbm, impedance) / 1e-6); }

        public static double DbmaToDbm(double dbma, double impedance) { return AmpereToDbm(Math.Pow(10, dbma / 20) * 1e-3, impedance); }

        public static double DbmToDbma(double dbm, double impedance) { return 20 * Math.Log10(DbmToAmpere(dbm, impedance) / 1e-3); }

        public static double DbpwToDbm(double dbpw) { return dbpw - 90; }

        public static double DbmToDbpw(double dbm) { return dbm + 90; }
    }
}
