using System;
using System.Collections.Generic;

namespace BriroZo
{
    public static class MathFunctions
    {
        /// <summary>
        /// Standard deviation of values weighted by weights, with total as the sum of weights the
        /// mean and spread are divided by. Values 1 and 3 with weights 1 and 1 and total 2 give 1.
        /// A total of 0 or less gives NaN.
        /// </summary>
        public static double Weighted_Std(List<double> values, List<double> weights, double total)
        {
            if (values.Count != weights.Count)
                throw new ArgumentException("Each value needs one weight.");
            if (total <= 0)
                return double.NaN;

            double mean = 0;
            for (int i = 0; i < values.Count; i++)
                mean += values[i] * weights[i];
            mean /= total;

            double variance = 0;
            for (int i = 0; i < values.Count; i++)
                variance += weights[i] * (values[i] - mean) * (values[i] - mean);
            return Math.Sqrt(variance / total);
        }
    }
}
