/*
 * Renders tuples of two to six booleans as strings of '0' and '1' characters, one per item in item
 * order, so a three-item tuple of (true, false, true) becomes "101".
 */
using System;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.Extensions;

public static class TupleExtensions
{
    /// <summary>
    /// Item1 becomes the leftmost character, e.g. (false, true) gives "01"; a null tuple throws a
    /// NullReferenceException when its items are read.
    /// </summary>
    public static string ToBitString(this Tuple<bool, bool> tupleValue)
    {
        return new string(new[]
        {
            tupleValue.Item1.BoolToBit(),
            tupleValue.Item2.BoolToBit()
        });
    }

    public static string ToBitString(this Tuple<bool, bool, bool> tupleValue)
    {
        return new string(new[]
        {
            tupleValue.Item1.BoolToBit(),
            tupleValue.Item2.BoolToBit(),
            tupleValue.Item3.BoolToBit()
        });
    }

    public static string ToBitString(this Tuple<bool, bool, bool, bool> tupleValue)
    {
        return new string(new[]
        {
            tupleValue.Item1.BoolToBit(),
            tupleValue.Item2.BoolToBit(),
            tupleValue.Item3.BoolToBit(),
            tupleValue.Item4.BoolToBit()
        });
    }

    public static string ToBitString(this Tuple<bool, bool, bool, bool, bool> tupleValue)
    {
        return new string(new[]
        {
            tupleValue.Item1.BoolToBit(),
            tupleValue.Item2.BoolToBit(),
            tupleValue.Item3.BoolToBit(),
            tupleValue.Item4.BoolToBit(),
            tupleValue.Item5.BoolToBit()
        });
    }

    public static string ToBitString(this Tuple<bool, bool, bool, bool, bool, bool> tupleValue)
    {
        return new string(new[]
        {
            tupleValue.Item1.BoolToBit(),
            tupleValue.Item2.BoolToBit(),
            tupleValue.Item3.BoolToBit(),
            tupleValue.Item4.BoolToBit(),
            tupleValue.Item5.BoolToBit(),
            tupleValue.Item6.BoolToBit()
        });
    }

    /// <summary>
    /// Shared by every overload so all of them map true to '1' and false to '0' the same way.
    /// </summary>
    private static char BoolToBit(this bool value)
    {
        return value ? '1' : '0';
    }
}
