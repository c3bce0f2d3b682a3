/*
 * Stores one named test color as three channel codes and a flag built from a byte.
 */
namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Common
{
    internal class Pattern
    {
        internal string name = string.Empty;
        int[] code;
        bool convert;

        public Pattern(string name, int red, int green, int blue, byte convert)
        {
            this.name = name;
            this.code = new[] { red, green, blue };
            // Any non-zero byte sets the flag.
            this.convert = convert == 0 ? false : true;
        }

        /// <summary>
        /// Channel 0 returns red, 1 returns green, and every other value returns blue.
        /// </summary>
        public int GetCode(byte channel)
        {
            if (channel == 0)
                return code[0];
            if (channel == 1)
                return code[1];
            return code[2];
        }

        public bool IsConvert()
        {
            return convert;
        }
    }
}
