/*
 * Turns each row of a jagged array of doubles into one Wolfram Language assignment line, numbering
 * the series from 1 after the given name; the time and clustering variants only forward their
 * data, the latter under the fixed name "error".
 */
using System;
using System.Globalization;

namespace PredictionWithClustering
{
    partial class DataWritter
    {
        // One Wolfram Language line a series: <name><k> = {v1, v2, ...};
        private String[] getWolframOutput(double[][] values, String name)
        {
            String[] result = new String[values.Length];
            // Invariant culture keeps the dot as the decimal mark, and replacing E with *^ turns
            // 1E-05 into 1*^-05, Wolfram's exponent notation.
            for (int k = 0; k < values.Length; k++)
                result[k] = name + (k + 1) + " = {"
                    + String.Join(", ", Array.ConvertAll(values[k], v => v.ToString(CultureInfo.InvariantCulture).Replace("E", "*^"))) + "};";
            return result;
        }

        private String[] getWolframOutputTime(double[][] values, String name)
        {
            return getWolframOutput(values, name);
        }

        // accuracy error, then distance 1, 2, 3 and further
        private String[] getWolframOutputClustering(double[][] values)
        {
            return getWolframOutput(values, "error");
        }
    }
}
