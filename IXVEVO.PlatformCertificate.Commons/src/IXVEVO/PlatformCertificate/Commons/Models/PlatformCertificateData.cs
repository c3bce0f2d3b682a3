using System;
using IXVEVO.PlatformCertificate.Commons.Utilities;

namespace IXVEVO.PlatformCertificate.Commons.Models
{
    /// <summary>
    /// This class represents the most important fields of an Platform Certificate.
    /// </summary>
    public class PlatformCertificateData
    {
        /// <summary>
        /// Is an <see cref="PlatformCertificateSystemData"/> object that contains important information about the system in which the platform certificate is installed.
        /// </summary>
        public PlatformCertificateSystemData SystemData { get; init; }

        /// <summary>
        /// Is an <see cref="PlatformCertificateValidityData"/> object that contains important information about the validity of a platform certificate.
        /// </summary>
        public PlatformCertificateValidityData ValidityData { get; init; }

        /// <summary>
        /// Is an <see cref="PlatformCertificateGeneralData"/> object that contains attributes that considers necessary to TCG Spec.
        /// </summary>
        public PlatformCertificateGeneralData GeneralData { get; init; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformCertificateData"/> class and its attributes.
        /// </summary>
        /// <param name="systemData">Is an object that contains important information about the system in which the platform certificate is installed.</param>
        /// <param name="validityData">Is an object that contains important information about the validity of a platform certificate.</param>
        /// <param name="generalData">Is an object that contains attributes that considers necessary to TCG Spec.</param>
        public PlatformCertificateData(
            PlatformCertificateSystemData systemData = null,
            PlatformCertificateValidityData validityData = null,
            PlatformCertificateGeneralData generalData = null
            )
        {
            // Any of the three parts may be null; equality and hashing both treat null as a value.
            SystemData = systemData;
            ValidityData = validityData;
            GeneralData = generalData;
        }

        /// <inheritdoc/>
        public override bool Equals(Object obj)
        {
            // Each part is compared with its own Equals, so classes that do not override it
            // compare by reference.
            if (!(obj is PlatformCertificateData pcd)) return false;
            if (!NonEnumerableUtility.IsEqual(SystemData, pcd.SystemData)) return false;
            if (!NonEnumerableUtility.IsEqual(ValidityData, pcd.ValidityData)) return false;
            if (!NonEnumerableUtility.IsEqual(GeneralData, pcd.GeneralData)) return false;
            return true;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // The same three properties as Equals are hashed, so equal instances give equal hash
            // codes as long as each part keeps that rule too.
            HashCode hashCode = new HashCode();
            hashCode.Add(SystemData);
            hashCode.Add(ValidityData);
            hashCode.Add(GeneralData);
            return hashCode.ToHashCode();
        }
    }
}
