/*
 * Holds one display colorspace preset (primaries, luminance, name, gamma and preset number) and
 * gives it and its Primary points member-wise equality. Callers must run InitializePrimaries
 * before SetPrimaries, because Primaries starts null on a default struct. Both types hash every
 * value to one constant, so equal values always share a hash code.
 */
using System;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.ColorPrimary
{
    public struct ColorspaceData : IEquatable<ColorspaceData>
    {
        /// <summary>
        /// Null until InitializePrimaries gives it four slots.
        /// </summary>
        internal Primary[] Primaries;
        internal int Luminance;
        internal string PresetName;
        internal double Gamma;
        public byte PresetNumber { get; set; }
        public bool NeedPresetUpdate { get; set; }

        public override bool Equals(object obj)
        {
            return obj is ColorspaceData data && 
                Primaries == data.Primaries && 
                Luminance == data.Luminance && 
                PresetName == data.PresetName && 
                Gamma == data.Gamma && 
                PresetNumber == data.PresetNumber && 
                NeedPresetUpdate == data.NeedPresetUpdate;
        }

        public static bool operator == (ColorspaceData left, ColorspaceData right)
        {
            return left.Equals(right);
        }

        public static bool operator != (ColorspaceData left, ColorspaceData right)
        {
            return !(left == right);
        }
        public bool Equals(ColorspaceData other)
        {
            return Primaries == other.Primaries && 
                Luminance == other.Luminance && 
                PresetName == other.PresetName && 
                Gamma == other.Gamma && 
                PresetNumber == other.PresetNumber && 
                NeedPresetUpdate == other.NeedPresetUpdate;
        }

        public override int GetHashCode()
        {
            // One constant for every value keeps the hash consistent with Equals, whatever the
            // fields hold.
            return 1497676497;
        }

        public void InitializePrimaries()
        {
            // Replaces any earlier array, so primaries set before this call are lost; slots 0 to 3
            // start as default Primary values.
            Primaries = new Primary[4];
        }
        public void SetPrimaries(int index)
        {
            // Needs InitializePrimaries first: a null array throws NullReferenceException, and an
            // index outside 0 to 3 throws IndexOutOfRangeException. The slot is reset to x = 0, y
            // = 0.
            Primaries[index] = new Primary();
        }
    }

    public struct Primary : IEquatable<Primary>
    {
        public double x;
        public double y;
        public override bool Equals(object obj)
        {
            return obj is Primary primary && x == primary.x && y == primary.y;
        }

        public static bool operator == (Primary left, Primary right)
        {
            return left.Equals(right);
        }
        public static bool operator != (Primary left, Primary right)
        {
            return !(left == right);
        }
        public bool Equals(Primary other)
        {
            return x == other.x && y == other.y;
        }

        public override int GetHashCode()
        {
            return 1502939027;
        }
    }
}
