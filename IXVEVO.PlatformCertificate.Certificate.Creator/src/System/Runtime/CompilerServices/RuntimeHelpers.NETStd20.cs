/*
 * Supplies the helper that array range slicing such as array[1..3] compiles to, copying the
 * selected span into a new array.
 */
using System;

namespace System.Runtime.CompilerServices
{
    internal static class RuntimeHelpers
    {
        public static T[] GetSubArray<T>(T[] array, Range range)
        {
            if (array == null)
            {
                throw new ArgumentNullException(nameof(array));
            }

            (int offset, int length) = range.GetOffsetAndLength(array.Length);

            // If the array's runtime element type is more derived than T, the copy is created with
            // that runtime type so it keeps the same array type.
            if (default(T) == null && typeof(T[]) != array.GetType())
            {
                T[] dest = (T[])Array.CreateInstance(array.GetType().GetElementType(), length);
                Array.Copy(array, offset, dest, 0, length);
                return dest;
            }
            else
            {
                if (length == 0)
                    return Array.Empty<T>();

                T[] dest = new T[length];
                Array.Copy(array, offset, dest, 0, length);
                return dest;
            }
        }
    }
}
