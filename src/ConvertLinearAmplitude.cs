using System;
using Keysight.Ccl.Api.UnitConversions;

namespace Keysight.SA.Data
{
    public class ConvertLinearAmplitude
    {
        /// <summary>
        /// Convert from volt to watt based on impedance.
        /// </summary>
        /// <param name="volt">The amplitude in volt.</param>
        /// <param name="impedance">The wave impedance in Ohm.</param>
        /// <returns>The amplitude in watt.</returns>
        public static double VoltToWatt(double volt, double impedance)
        {
            // P = V²/R. For example, 10 V into 50 Ω gives 2 W. An impedance of zero gives infinity
            // or NaN.
            return volt * volt / impedance;
        }

        /// <summary>
        /// Convert from watt to volt based on impedance.
        /// </summary>
        /// <param name="watt">The amplitude in watt.</param>
        /// <param name="impedance">The wave impedance in Ohm.</param>
        /// <returns>The amplitude in volt.</returns>
        public static double WattToVolt(double watt, double impedance)
        {
            // V = √(P·R). For example, 2 W at 50 Ω gives 10 V. A negative power gives NaN.
            return Math.Sqrt(watt * impedance);
        }

        /// <summary>
        /// Convert from volt to dB based on reference impedance.
        /// </summary>
        /// <param name="volt">The amplitude in volt.</param>
        /// <param name="impedance">The wave impedance in Ohm.</param>
        /// <param name="reference">The reference level in dB.</param>
        /// <returns>The amplitude in dB.</returns>
        public static double VoltToDb(double volt, double impedance, double reference)
        {
            double dbm = ConvertAmplitudeAndPower.VrmsToDbm(volt, impedance);
            // The reference is subtracted in dB. For example, 0 dBm with a reference of 3 gives
            // -3.
            return dbm - reference;
        }

        /// <summary>
        /// This is the inverse of VoltToDb: the reference is added back before converting dBm to
        /// volts.
        /// </summary>
        public static double DbToVolt(double db, double impedance, double reference)
        {
            double dbm = db + reference;
            return ConvertAmplitudeAndPower.DbmToVrms(dbm, impedance);
        }

        /// <summary>
        /// Convert from volt to amp based on impedance.
        /// </summary>
        /// <param name="volt">The amplitude in volt.</param>
        /// <param name="impedance">The wave impedance in Ohm.</param>
        /// <returns>The amplitude in amp.</returns>
        public static double VoltToAmpere(double volt, double impedance)
        {
            return volt / impedance;
        }

        /// <summary>
        /// Convert from amp to volt based on impedance.
        /// </summary>
        /// <param name="ampere">The amplitude in amp.</param>
        /// <param name="impedance">The wave impedance in Ohm.</param>
        /// <returns>The amplitude in volt.</returns>
        public static double AmpereToVolt(double ampere, double impedance)
        {
            return ampere * impedance;
        }

        public static double VoltToDbua(double volt, double impedance)
        {
            // dBµA is 60 dB above dBmA. For example, 1 mA is 0 dBmA, which is 60 dBµA.
            return VoltToDbma(volt, impedance) + 60d;
        }

        public static double DbuaToVolt(double dbua, double impedance)
        {
            return DbmaToVolt(dbua - 60d, impedance);
        }

        public static double VoltToDbma(double volt, double impedance)
        {
            // Current is V/R, expressed in dB relative to 1 mA. For example, 0.05 V at 50 Ω is 1
            // mA, which gives 60 + 20·log10(0.001) = 0.
            return 60d + 20d * Math.Log10(volt / impedance);
        }

        public static double DbmaToVolt(double dbma, double impedance)
        {
            // This removes the 60 dB offset to get dB relative to 1 A, then multiplies by the
            // impedance to get volts.
            double dba = dbma - 60d;
            return impedance * Math.Pow(10d, dba / 20d);
        }

        public static double DbmvToVolt(double dbmv)
        {
            // dBmV relative to volts: 60 dBmV = 10^(3 − 3) = 1 V.
            return Math.Pow(10d, dbmv / 20d - 3d);
        }

        public static double VoltToDbmv(double volt)
        {
            // For example, 1 V gives 60 dBmV. Zero volts gives negative infinity.
            return 60d + 20d * Math.Log10(volt);
        }

        public static double DbuvToVolt(double dbuv)
        {
            // dBµV is 60 dB above dBmV. For example, 120 dBµV is 1 V.
            return DbmvToVolt(dbuv - 60d);
        }

        public static double VoltToDbuv(double volt)
        {
            return VoltToDbmv(volt) + 60d;
        }
    }
}
