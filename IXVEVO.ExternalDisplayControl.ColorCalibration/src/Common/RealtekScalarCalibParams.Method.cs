/*
 * Defines the default verification patch set: 27 patterns, each with a name, three 8-bit RGB
 * values and a trailing flag. ResetCalibParams copies them into the working VerifyPattern list.
 */
using IXVEVO.ExternalDisplayControl.ColorCalibration.Calibrations;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Common
{
    internal static partial class RealtekScalarCalibParams
    {
        /// <summary>
        /// The order is six neutral steps from white 255 down to black, then eighteen named
        /// chromatic patches, then full blue, green and red. The last argument is 0 for the
        /// neutrals and the three full primaries, and 1 for the named patches. ResetCalibParams
        /// copies these entries into a new list, so adding or removing VerifyPattern items leaves
        /// this array as it is.
        /// </summary>
        public static Pattern[] Verify_SRGB = new[]
        {
            new Pattern("White 100",  255, 255, 255, 0),
            new Pattern("Gray 80",  230, 230, 230, 0),
            new Pattern("Gray 65",  209, 209, 209, 0),
            new Pattern("Gray 50",  186, 186, 186, 0),
            new Pattern("Gray 35",  158, 158, 158, 0),
            new Pattern("Black",    0,   0,   0, 0),
            new Pattern("Dark Skin",     115,  82,  66, 1),
            new Pattern("Light Skin",    194, 150, 130, 1),
            new Pattern("Blue Sky",      94, 122, 156, 1),
            new Pattern("Foliage",       89, 107, 66, 1),
            new Pattern("Blue Flower",  130, 128, 176, 1),
            new Pattern("Bluish Green",  99, 189, 168, 1),
            new Pattern("Orange",       217, 120,  41, 1),
            new Pattern("Purplish Blue", 74,  92, 163, 1),
            new Pattern("Moderate Red", 194,  84,  97, 1),
            new Pattern("Purple",        92,  61, 107, 1),
            new Pattern("Yellow Green", 158, 186,  64, 1),
            new Pattern("Orange Yellow", 230, 161,  46, 1),
            new Pattern("Blue",          51,  61, 150, 1),
            new Pattern("Green",         71, 148,  71, 1),
            new Pattern("Red",          176,  48,  59, 1),
            new Pattern("Yellow",       237, 199,  33, 1),
            new Pattern("Magenta",      186,  84, 145, 1),
            new Pattern("Cyan",           0, 133, 163, 1),
            new Pattern("Blue 100",       0,   0, 255, 0),
            new Pattern("Green 100",      0, 255,   0, 0),
            new Pattern("Red 100",      255,   0,   0, 0),
        };
    }
}
