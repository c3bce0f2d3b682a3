using IXVEVO.ExternalDisplayControl.ColorCalibration.Common;
using System;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Helper
{
    /// <summary>
    /// Singleton of GLCommandHelper.
    /// </summary>
    public sealed class GLCommandHelperInstance
    {
        /// <summary>
        /// Public, but all state is static, so instances add nothing; callers use the static
        /// members.
        /// </summary>
        public GLCommandHelperInstance() { }

        /// <summary>
        /// The factory reads MonitorScalarType only on the first access to GLCommandHelper. Set
        /// MonitorScalarType before that access; later changes are ignored until ResetHandler.
        /// </summary>
        private static Lazy<Interfaces.IGLCommandHelper> commandHelper = new Lazy<Interfaces.IGLCommandHelper>(() => { return GetCommandHelperInstance(); });
        /// <summary>
        /// Get or Set MonitorScalarType.
        /// </summary>
        public static Common.Enums.MonitorScalarTypes MonitorScalarType { get; set; }
        /// <summary>
        /// Gets the Singleton of GLCommandHelper.
        /// </summary>
        public static Interfaces.IGLCommandHelper GLCommandHelper { get { return commandHelper.Value; } }

        /// <summary>
        /// Method to get the command helper instance based on MonitorScalarType. Which is returned based on the instance created as per monitor scalar type.
        /// </summary>
        private static Interfaces.IGLCommandHelper GetCommandHelperInstance()
        {
            Interfaces.IGLCommandHelper helper = null;

            // Any other scalar type falls through and leaves the helper null, so GLCommandHelper
            // returns null.
            switch (MonitorScalarType)
            {
                case Common.Enums.MonitorScalarTypes.Realtek:
                    helper = new GLRealtekCommandHelper(CalibrationLogger.Instance.Logger);
                    break;
                case Common.Enums.MonitorScalarTypes.MediaTek:
                    helper = new GLCommandHelper(CalibrationLogger.Instance.Logger);
                    break;
            }

            return helper;
        }

        /// <summary>
        /// Set Singleton of GLCommandHelper instance which is HDR Specific.
        /// </summary>
        /// <param name="serialNumber">Monitor serial number.</param>
        /// <param name="snMatch">true if Serial number match.</param>
        /// <returns>true if monitor is identified/recognized.</returns>
        public static bool SetHdrCommandHelper(string serialNumber ,out bool snMatch)
        {
            snMatch = false;
            // Reading Value here forces the scalar-specific helper to be built first if nothing
            // has been built yet.
            if (commandHelper.Value is GLHDRCommandHelper)
            {
                return true;//Already HDR command helper is set.
            }

            // Replaces the lazy holder, so the HDR helper is used for every later GLCommandHelper
            // access until ResetHandler.
            commandHelper = new Lazy<Interfaces.IGLCommandHelper>(() => { return new GLHDRCommandHelper(); });
            // The result is Initialize's result. The HDR helper stays in place even when
            // Initialize returns false.
            return commandHelper.Value.Initialize(serialNumber, out snMatch);
        }

        /// <summary>
        /// Resets the command helper instance.
        /// </summary>
        public static void ResetHandler()
        {
            // The next access re-reads MonitorScalarType. This also drops a previously set HDR
            // helper.
            commandHelper = new Lazy<Interfaces.IGLCommandHelper>(() => { return GetCommandHelperInstance(); });
        }
    }
}
