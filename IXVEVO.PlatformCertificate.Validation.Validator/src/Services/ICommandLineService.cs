using IXVEVO.PlatformCertificate.Validation.Validator.Models;

namespace IXVEVO.PlatformCertificate.Validation.Validator.Services;

/// <summary>
/// Service for parsing command-line arguments
/// </summary>
public interface ICommandLineService
{
    /// <summary>
    /// Parses command-line arguments and returns structured data
    /// </summary>
    /// <param name="args">Command-line arguments to parse</param>
    /// <returns>Parsed command-line data</returns>
    CommandLineData GetCommandLineData(string[] args);
}
