/*
 * Formats a size for display: a value equal to ByteSize(0) becomes "0GB".
 */
using System;
using Optimizer;

namespace PCOptimizer.Converters
{
    static class ConvertUtil
    {
        internal static string ByteSizeToString(object value)
        {
            return value.Equals(new ByteSize(0L)) ? "0GB" : value.ToString();
        }
    }
}
