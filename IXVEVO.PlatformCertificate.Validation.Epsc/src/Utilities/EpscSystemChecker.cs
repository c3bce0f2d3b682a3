using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using IXVEVO.PlatformCertificate.Validation.Commons.Exceptions;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models;
using Serilog;

namespace IXVEVO.PlatformCertificate.Validation.Epsc.Utilities
{
    /// <summary>
    /// Static utility class for checking EpSC system requirements and compatibility.
    /// </summary>
    /// <remarks>
    /// Provides centralized methods for validating EpSC version compatibility
    /// using BIOS settings, with consistent error handling and logging.
    /// </remarks>
    public static class EpscSystemChecker
    {
        /// <summary>
        /// Checks if the system meets EpSC requirements by verifying the presence of EpSC Gen 5 BIOS settings.
        /// </summary>
        /// <param name="biosSettings">The collection of BIOS settings to check.</param>
        /// <returns>True if system is compatible, throws exception if not.</returns>
        /// <exception cref="ConfigurationErrorsException">Thrown when EpSC version is insufficient.</exception>
        public static bool CheckEpscVersion(ICollection<HpBiosSetting> biosSettings)
        {
            // Validate EpSC'24+ settings presence using BIOS settings
            var epscGen5Setting = biosSettings?.FirstOrDefault(s =>
                !string.IsNullOrEmpty(s.Name) && s.Name.Equals("IXVEVO EpSC Device ID Certificate", StringComparison.OrdinalIgnoreCase));

            // The presence of this BIOS setting, found by a case-insensitive name match, is the
            // only sign that the system is capable; its value is not read. A null settings
            // collection also ends up here.
            if (epscGen5Setting == null)
            {
                throw new ConfigurationErrorsException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.InvalidConfigurationError), "IXVEVO ESC Gen5 is required to run this command.").ToString());
            }

            Log.Verbose("IXVEVO ESC Gen5 system detected: system is capable.");
            // The method either returns true or throws, so callers never see false.
            return true;
        }
    }
}
