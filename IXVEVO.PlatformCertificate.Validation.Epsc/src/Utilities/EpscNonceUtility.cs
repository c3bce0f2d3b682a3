using System.Management.Automation;
using System.Security.Cryptography;
using System.Text;
using IXVEVO.PlatformCertificate.Validation.Commons.Exceptions;
using IXVEVO.PlatformCertificate.Validation.Epsc.Constants;

namespace IXVEVO.PlatformCertificate.Validation.Epsc.Utilities
{
    /// <summary>
    /// Utility class for handling EpSC nonce operations.
    /// </summary>
    public static class EpscNonceUtility
    {
        /// <summary>
        /// Validates the provided nonce parameter or generates a cryptographically secure random nonce.
        /// </summary>
        /// <param name="providedNonce">The nonce parameter value from command line (may be null).</param>
        /// <param name="wasExplicitlyProvided">Whether the nonce parameter was explicitly provided by the user.</param>
        /// <returns>Valid 32-byte nonce (either validated or generated).</returns>
        /// <exception cref="ParameterBindingException">Thrown when nonce is invalid.</exception>
        public static byte[] ValidateAndProcessNonce(byte[] providedNonce, bool wasExplicitlyProvided)
        {
            // A null nonce is treated as not provided, even if the flag is set, and a fresh one is
            // generated.
            if (wasExplicitlyProvided && providedNonce != null)
            {
                // Any explicit value that is not exactly 32 bytes is rejected; it is never padded
                // or truncated.
                if (providedNonce.Length != EpscCertificateConstants.RequiredNonceSize)
                {
                    var error = new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.InvalidParameterValue), "The Nonce parameter must be exactly 32 bytes. Please provide a valid 32-byte array and try again.");
                    throw new ParameterBindingException(error.ToString());
                }
                return providedNonce;
            }

            return GenerateRandomNonce();
        }

        private static byte[] GenerateRandomNonce()
        {
            // This uses a cryptographic RNG so the challenge cannot be predicted and old evidence
            // cannot be replayed as fresh.
            using (var rng = RandomNumberGenerator.Create())
            {
                var randomNonce = new byte[EpscCertificateConstants.RequiredNonceSize];
                rng.GetBytes(randomNonce);
                return randomNonce;
            }
        }
    }
}
