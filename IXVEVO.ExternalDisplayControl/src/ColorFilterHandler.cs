using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalDisplayControl.Interfaces;
using IXVEVO.ExternalDisplayControl.Model.ColorFilter;

namespace IXVEVO.ExternalDisplayControl
{
    /// <summary>
    /// Thin wrapper over ColorFilterApi; it holds no state, so every getter reads the current value
    /// from the API.
    /// </summary>
    public class ColorFilterHandler : IColorFilterHandler
    {
        public ColorFilterHandler()
        {

        }

        /// <summary>
        /// Gets the color filter feature status
        /// True - Enabled
        /// False - Disabled
        /// </summary>
        /// <returns></returns>
        public bool GetColorFilterStatus()
        {
            return ColorFilterApi.GetCBCEnableStatus();
        }

        /// <summary>
        /// Gets the color filter platform status
        /// </summary>
        /// <returns></returns>
        public Enumerations.ColorFilterPlatformStatus GetColorFilterPlatformStatus()
        {
            // The raw platform status is cast straight to the enum, so enum members must match the
            // values the API returns.
            return (Enumerations.ColorFilterPlatformStatus)ColorFilterApi.GetCBCPlatformStatus();
        }

        /// <summary>
        /// Gets the color filter strength
        /// </summary>
        /// <returns></returns>
        public int GetColorFilterStrength()
        {
            return (int)ColorFilterApi.GetFilterStrength();
        }

        /// <summary>
        /// Gets the color filter type
        /// </summary>
        /// <returns></returns>
        public ColorFilterType GetColorFilterType()
        {
            return (ColorFilterType)ColorFilterApi.GetCBType();
        }

        /// <summary>
        /// Sets the color filter feature status
        /// </summary>
        /// <param name="colorFilterEnableStatus"></param>
        public void SetColorFilterEnableStatus(bool colorFilterEnableStatus)
        {
            ColorFilterApi.SetCBCEnableStatus(colorFilterEnableStatus);
        }

        /// <summary>
        /// Sets the color filter strength
        /// </summary>
        /// <param name="filterStrength"></param>
        /// <returns></returns>
        public bool SetColorFilterStrength(int filterStrength)
        {
            // if strength passed is not in the range, no need to proceed
            if (filterStrength < 0 || filterStrength > 100)
            {
                // Strength outside 0 to 100 is rejected here without calling the API, leaving the
                // current strength unchanged.
                return false;
            }

            // The range check above makes this cast lossless, so a negative value never wraps to a
            // large unsigned strength.
            ColorFilterApi.SetFilterStrength((uint)filterStrength);
            return true;
        }

        /// <summary>
        /// sets the color filter type
        /// </summary>
        /// <param name="colorFilterType"></param>
        public void SetColorFilterType(ColorFilterType colorFilterType)
        {
            // The enum is narrowed to a byte, so ColorFilterType values must stay within 0 to 255
            // to reach the API unchanged.
            ColorFilterApi.SetCBType((byte)colorFilterType);
        }
    }
}
