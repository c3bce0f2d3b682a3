/*
 * Holds the range a device reports for one control property (minimum, maximum, step, default and
 * flags), together with whether a range was obtained at all.
 */
namespace IXVEVO.ExternalDisplayControl.MediaFoundation.Model
{
    public class PropertyValue
    {
        public int Min { get; private set; }
        public int Max { get; private set; }
        public int SteppingDelta { get; private set; }
        public int Default { get; private set; }
        public Enumerators.CameraControlFlags CameraControlFlags { get; private set; }
        public bool Available { get; private set; }

        /// <summary>
        /// Marks the property as unavailable, and every numeric field stays zero, so callers must
        /// check Available before reading the range.
        /// </summary>
        public PropertyValue()
        {
            Available = false;
        }

        public PropertyValue(int min, int max, int steppingDelta, int defaultValue)
        {
            Min = min;
            Max = max;
            SteppingDelta = steppingDelta;
            Default = defaultValue;
            Available = true;
        }

        /// <summary>
        /// Same as the four-value form but also keeps the reported flags; the other constructors
        /// leave CameraControlFlags at the enum's zero value.
        /// </summary>
        public PropertyValue(int min, int max, int steppingDelta, int defaultValue, Enumerators.CameraControlFlags cameraControlFlags)
        {
            Min = min;
            Max = max;
            SteppingDelta = steppingDelta;
            Default = defaultValue;
            CameraControlFlags = cameraControlFlags;
            Available = true;
        }
    }
}
