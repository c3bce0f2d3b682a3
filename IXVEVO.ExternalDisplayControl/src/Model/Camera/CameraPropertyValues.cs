namespace IXVEVO.ExternalDisplayControl.Model.Camera
{
    /// <summary>
    /// Provides Maximum, Minimum and Current Value of the properies from the Camera.
    /// </summary>
    public class CameraPropertyValues 
    {
        /// <summary>
        /// Maximum value for the property.
        /// </summary>
        public int Maximum { get; set; }

        /// <summary>
        /// Minimum value for the property.
        /// </summary>
        public int Minimum { get; set; }

        /// <summary>
        /// Current value for the property.
        /// </summary>
        public int CurrentValue { get; set; }

        /// <summary>
        /// Stepping values for the property
        /// </summary>
        public int SteppingDelta { get; set; }

        /// <summary>
        /// Determines whether the property is auto or not.
        /// </summary>
        public bool IsAuto { get; set; }
    }
}
