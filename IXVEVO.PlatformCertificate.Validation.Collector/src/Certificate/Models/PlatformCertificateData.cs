/*
 * Holds the three parts gathered for a platform certificate: system data, validity window and
 * general data. Each part is optional and is set once, either in the constructor or by init.
 * Equality and hashing are computed over all three parts, so two holders built from matching parts
 * compare equal.
 */
using IXVEVO.PlatformCertificate.Commons.Models;
using IXVEVO.PlatformCertificate.Validation.Commons.Utilities;

namespace IXVEVO.PlatformCertificate.Validation.Collector.Certificate.Models;

public class PlatformCertificateData
{
    public PlatformCertificateData(
      PlatformCertificateSystemData? platCertSystemData = null,
      PlatformCertificateValidity? platCertValidity = null,
      PlatformCertificateGeneralData? platformCertificateGeneralData = null)
    {
        PlatCertSystemData = platCertSystemData;
        PlatCertValidity = platCertValidity;

        PlatformCertificateGeneralData = platformCertificateGeneralData;
    }

    public PlatformCertificateSystemData? PlatCertSystemData { get; init; }

    public PlatformCertificateValidity? PlatCertValidity { get; init; }

    public PlatformCertificateGeneralData? PlatformCertificateGeneralData { get; init; }

    public override bool Equals(object? obj)
    {
      // Each part is compared through NonEnumerableUtility.IsEqual rather than by reference.
      return obj is PlatformCertificateData data &&
               NonEnumerableUtility.IsEqual(PlatCertSystemData, data.PlatCertSystemData) &&
               NonEnumerableUtility.IsEqual(PlatCertValidity, data.PlatCertValidity) &&
               NonEnumerableUtility.IsEqual(PlatformCertificateGeneralData, data.PlatformCertificateGeneralData);
    }

    public override int GetHashCode()
    {
      // HashCode.Add accepts null parts and uses each part's own GetHashCode. A part type that
      // changes how it compares must change its hashing to match, or equal holders could hash
      // differently.
      HashCode hashCode = new HashCode();
      hashCode.Add(PlatCertSystemData);
      hashCode.Add(PlatCertValidity);
      hashCode.Add(PlatformCertificateGeneralData);
      return hashCode.ToHashCode();
    }
}
