/*
 * Adds a Clamp extension that bounds a double to the range min to max.
 */
using System;

namespace DALRITIX.Components
{
    public static class DoubleExtensions
    {
        public static double Clamp(this double self, double min, double max)
        {
            return Math.Min(max, Math.Max(self, min));
        }
    }
}
