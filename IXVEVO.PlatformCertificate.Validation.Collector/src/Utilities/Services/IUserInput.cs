/*
 * Reads a line or a password from the user; either result may be null.
 */
namespace IXVEVO.PlatformCertificate.Validation.Collector.Utilities.Services;

public interface IUserInput
{
    string? ReadLine();

    string? ReadPassword();
}
