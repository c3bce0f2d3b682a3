using System;
using System.Diagnostics.CodeAnalysis;

namespace IXVEVO.PlatformCertificate.Commons.Models
{
    /// <summary>
    /// This class represents the most important fields of an Platform Certificate for validating purposes.
    /// </summary>
    public class PlatformCertificateValidityData
    {
        /// <summary>
        /// This static attribute can be assigned to a PlatformCertificate when the validity data is absent.
        /// </summary>
        public static readonly PlatformCertificateValidityData Empty = new(null, null);

        /// <summary>
        /// Is a DateTime that represents the starting point when the platform certificate will be validated.
        /// </summary>
        public DateTime? NotBefore { get; init; }

        /// <summary>
        /// Is a DateTime that represents the ending point when the platform certificate will cease to be valid.
        /// </summary>
        public DateTime? NotAfter { get; init; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformCertificateValidityData"/> class.
        /// </summary>
        /// <param name="notBefore">Points out the starting point in which the Platform Certificate is considered valid.</param>
        /// <param name="notAfter">Points out the ending point in which the Platform Certificate ceases to be valid.</param>
        public PlatformCertificateValidityData(
            DateTime? notBefore = null,
            DateTime? notAfter = null
            )
        {
            // Either bound may be null; the shared Empty instance has both set to null.
            NotBefore = notBefore;
            NotAfter = notAfter;
        }

        /// <inheritdoc/>
        public override bool Equals(Object obj)
        {
            // Nullable comparison: two nulls are equal, and a null never equals a set date.
            // DateTime equality compares ticks only, not Kind.
            return obj is PlatformCertificateValidityData data &&
                   NotBefore == data.NotBefore &&
                   NotAfter == data.NotAfter;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return HashCode.Combine(NotBefore, NotAfter);
        }
    }
}
