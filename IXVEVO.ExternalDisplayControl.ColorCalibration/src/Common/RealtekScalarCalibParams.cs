/*
 * Holds the static state a calibration session shares: the working verification patterns, firmware
 * info and verification results. It also provides protocol helpers: a wrapping byte checksum, byte
 * packing for floats and 16-bit values, unmanaged struct marshaling, XYZ to Lvxy conversion and
 * RGB test-color selection from the gray ramp. StructureToPtr and PtrToStructure form a pair,
 * since only the second frees the memory the first allocates.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Calibrations;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Struct;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Common
{
    internal static partial class RealtekScalarCalibParams
    {
        public static List<Pattern> VerifyPattern;
        public static RealtekScalarCalibStructs FwInfo;

        public static List<VerifyOutputStruct> verifyResult;
        public static List<VerifyInputStruct> verifyMeasurment;

        public static ValidationData[] validationResult;
        public static int CommandLength;

        /// <summary>
        /// 47 ascending levels from 3 to 1023. GetRGBColor uses the last entry for full primaries
        /// and white, the first for black, and walks the rest downward for grays.
        /// </summary>
        internal static int[] grayPattern = [
                3, 7, 11, 15, 19, 23, 27, 31, 35, 39, 43, 47, 51, 55, 59, 63, 67, 71, 75, 79, 83, 87, 91, 95,
                99, 103, 179, 275, 387, 499, 595, 691, 787, 867, 931, 979, 983, 987,
                991, 995, 999, 1003, 1007, 1011, 1015, 1019, 1023];

        internal static byte CheckSumMode(byte[] buffer, int len)
        {
            // The byte accumulator wraps modulo 256, so 200 + 100 gives 44. Only the first len
            // bytes count, and len must not exceed buffer.Length.
            byte sum = 0;

            for (int i = 0; i < len; i++)
            {
                sum += buffer[i];
            }
            return sum;
        }

        public static IntPtr StructureToPtr<T>(T st)
        {
            // Allocates unmanaged memory that the caller then owns; pass the pointer to
            // PtrToStructure, which frees it.
            var ptr = Marshal.AllocHGlobal(Marshal.SizeOf(st!));
            Marshal.StructureToPtr(st!, ptr, false);
            return ptr;
        }

        /// <summary>
        /// Covert result Float to Byte
        /// </summary>
        internal static void ConvertFloatBytes(float value, out byte[] bytes)
        {
            bytes = BitConverter.GetBytes(value);

            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes);
            }
        }

        internal static void ConvertIntBytes(int value, out byte hbyte, out byte lbyte)
        {
            // Packs the low 16 bits high byte first, so 1023 gives 0x03 and 0xFF. Higher bits are
            // dropped, and ConvertBytesToInt rebuilds 1023 from the pair.
            hbyte = (byte)(value >> 8);
            lbyte = (byte)(value & 0xFF);
        }

        /// <summary>
        /// Reset Calibration Params
        /// </summary>
        internal static void ResetCalibParams()
        {
            VerifyPattern = [.. Verify_SRGB]; //Initialize VerifyPattern
            FwInfo = default;

        }

        /// <summary>
        /// Convert XYZ to LVxy
        /// </summary>
        internal static Lvxy XYZtoLxy(XYZ input)
        {
            // A zero XYZ total keeps this default: zero luminance at the D65 white point
            // chromaticity.
            Lvxy res = new() { Lv = 0, x = 0.3127F, y = 0.3290F };

            try
            {
                double sum = input.X + input.Y + input.Z;
                if (sum != 0)
                {
                    // Chromaticity is each component divided by the sum, so X = Y = Z = 1 gives x
                    // = y = 1/3 and Lv = 1.
                    res.x = (float)(input.X / sum);
                    res.y = (float)(input.Y / sum);
                    res.Lv = (float)input.Y;
                }
            }
            catch (Exception)
            {
            }

            return res;
        }

        /// <summary>
        /// Max comes before min. The value is limited to [min, max] as a double, then cast to int,
        /// which truncates toward zero: 1100.7 with max 1023 gives 1023, and 5.9 gives 5.
        /// </summary>
        public static int Clamp<T>(this T value, int max, int min) => (int)Math.Max(Math.Min(Convert.ToDouble(value), max), min);

        internal static void GetRGBColor(int index, int[] RGBColor)
        {
            // RGBColor needs at least three entries. Index 1 gives full red, 4 full green, 3 full
            // blue, 2 black at level 3 and 5 white at 1023.
            switch (index)
            {
                case 1:
                    RGBColor[0] = grayPattern[grayPattern.Length - 1];
                    RGBColor[1] = 0;
                    RGBColor[2] = 0;
                    break;
                case 4:
                    RGBColor[0] = 0;
                    RGBColor[1] = grayPattern[grayPattern.Length - 1];
                    RGBColor[2] = 0;
                    break;
                case 3:
                    RGBColor[0] = 0;
                    RGBColor[1] = 0;
                    RGBColor[2] = grayPattern[grayPattern.Length - 1];
                    break;
                case 2:
                    RGBColor[0] = grayPattern[0];
                    RGBColor[1] = grayPattern[0];
                    RGBColor[2] = grayPattern[0];
                    break;
                case 5:
                    RGBColor[0] = grayPattern[grayPattern.Length - 1];
                    RGBColor[1] = grayPattern[grayPattern.Length - 1];
                    RGBColor[2] = grayPattern[grayPattern.Length - 1];
                    break;
                default:
                    // Index 6 gives grayPattern[45] = 1019, and each higher index steps one level
                    // darker, down to index 50 giving 7. Index 0, negative indices and indices
                    // above 50 leave RGBColor unchanged.
                    if (index >= 6 && index - 6 < grayPattern.Length - 2)
                    {
                        RGBColor[0] = grayPattern[grayPattern.Length - 2 - (index - 6)];
                        RGBColor[1] = grayPattern[grayPattern.Length - 2 - (index - 6)];
                        RGBColor[2] = grayPattern[grayPattern.Length - 2 - (index - 6)];
                    }
                    break;
            }
        }
        public static void PtrToStructure<T>(ref T st, IntPtr ptr)
        {
            st = (T)Marshal.PtrToStructure(ptr, typeof(T))!;
            // The pointer is freed after reading, so it must come from AllocHGlobal, as
            // StructureToPtr returns, and must not be used again.
            Marshal.FreeHGlobal(ptr);
        }
        /// <summary>
        /// Float(byte[],StartIndex) 
        /// </summary>
        internal static float ConvertByteToFloat(byte[] bytes, int startIndex)
        {
            // If fewer than four bytes remain from startIndex, the method returns 0 instead of
            // throwing.
            if (startIndex + 4 > bytes.Length)
            {
                return 0;
            }
            byte[] floatBytes = new byte[4]; // byte(4) = Float
            for (int i = 0; i < 4; i++)
            {
                floatBytes[i] = bytes[startIndex + i];
            }

            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(floatBytes);
            }

            return BitConverter.ToSingle(floatBytes, 0);
        }

        public static int ConvertBytesToInt(byte Hbyte, byte Lbyte)
        {
            return (Hbyte << 8) | Lbyte;
        }
    }
}
