/*
 * Wraps parsed platform certificate data for comparison. The system data is rebuilt as a
 * PlatformCertificateSystemDataView, which turns its component identifiers into component views,
 * while the validity and general data are carried over as they are.
 */
using System;
using IXVEVO.PlatformCertificate.Validation.Commons.Utilities;
using IXVEVO.PlatformCertificate.Validation.Collector.Certificate.Models;
using IXVEVO.PlatformCertificate.Commons.Models;

namespace IXVEVO.PlatformCertificate.Validation.Validator.Models.Views;

/// <summary>
/// Equality compares the three parts with NonEnumerableUtility.IsEqual, and GetHashCode hashes the
/// same three, so change both together.
/// </summary>
public sealed class PlatformCertificateDataView
{
    /// <summary>
    /// Takes the parsed certificate's parts; the system data is shown through its view.
    /// </summary>
    public PlatformCertificateDataView(IXVEVO.PlatformCertificate.Validation.Collector.Certificate.Models.PlatformCertificateData platformCertificateData)
    {
        // Null system data stays null instead of being wrapped, because the system data view's
        // constructor reads members of its argument. Equals then passes the null to IsEqual.
        PlatCertSystemData = platformCertificateData.PlatCertSystemData is null ? null : new PlatformCertificateSystemDataView(platformCertificateData.PlatCertSystemData);
        PlatCertValidity = platformCertificateData.PlatCertValidity;
        PlatformCertificateGeneralData = platformCertificateData.PlatformCertificateGeneralData;
    }

    public override bool Equals(object obj)
        => obj is PlatformCertificateDataView other &&
           NonEnumerableUtility.IsEqual(PlatCertSystemData, other.PlatCertSystemData) &&
           NonEnumerableUtility.IsEqual(PlatCertValidity, other.PlatCertValidity) &&
           NonEnumerableUtility.IsEqual(PlatformCertificateGeneralData, other.PlatformCertificateGeneralData);

    public override int GetHashCode()
    {
        var hashCode = new HashCode();
        // Adding the system data view uses its own GetHashCode, which folds in its component views
        // and properties through AddSequence.
        hashCode.Add(PlatCertSystemData);
        hashCode.Add(PlatCertValidity);
        hashCode.Add(PlatformCertificateGeneralData);
        return hashCode.ToHashCode();
    }

    public PlatformCertificateSystemDataView PlatCertSystemData { get; init; }

    public PlatformCertificateValidity PlatCertValidity { get; init; }

    public PlatformCertificateGeneralData PlatformCertificateGeneralData { get; init; }
}
