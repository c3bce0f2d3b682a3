namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Calibrations
{
    using System;

    /// <summary>
    /// This structure holds the red, green and blue levels of an HDR color.
    /// </summary>
    public struct RGBHDR : IEquatable<RGBHDR>
    {
        /// <summary>
        /// Gets or sets the red level.
        /// </summary>
        public ushort R { get; set; }

        /// <summary>
        /// Gets or sets the green level.
        /// </summary>
        public ushort G { get; set; }

        /// <summary>
        /// Gets or sets the blue level.
        /// </summary>
        public ushort B { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RGBHDR"/> struct.
        /// </summary>
        /// <param name="Red">Indicates the red level.</param>
        /// <param name="Green">Indicates the green level.</param>
        /// <param name="Blue">Indicates the blue level.</param>
        public RGBHDR(ushort Red, ushort Green, ushort Blue)
        {
            this.R = Red;
            this.G = Green;
            this.B = Blue;
        }

        /// <summary>
        /// Equality compares R, G and B only.
        /// </summary>
        public static bool operator ==(RGBHDR left, RGBHDR right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(RGBHDR left, RGBHDR right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            if (obj is RGBHDR)
            {
                RGBHDR other = (RGBHDR)obj;
                return this.R == other.R && this.G == other.G && this.B == other.B;
            }

            return false;
        }

        public bool Equals(RGBHDR other)
        {
            return this.R == other.R && this.G == other.G && this.B == other.B;
        }

        public override int GetHashCode()
        {
            // Combines the three channels with multiply-and-add, so equal colors always give equal
            // hashes. The arithmetic wraps on overflow in the default unchecked context.
            int hashCode = -1520100960;
            hashCode = (hashCode * -1521134295) + this.R.GetHashCode();
            hashCode = (hashCode * -1521134295) + this.G.GetHashCode();
            hashCode = (hashCode * -1521134295) + this.B.GetHashCode();
            return hashCode;
        }
    }
}
