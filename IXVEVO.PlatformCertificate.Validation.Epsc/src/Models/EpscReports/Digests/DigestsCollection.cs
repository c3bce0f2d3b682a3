/*
 * Describes the digest section of a report as eight named slots, two holding SHA-512 values and
 * six SHA-384. Each slot is created with a fixed display name and an empty digest, so code filling
 * the report sets only the digest and the result. JSON output orders each entry's fields as name,
 * result, digest, then public key.
 */
namespace IXVEVO.PlatformCertificate.Validation.Epsc.Models.EpscReports.Digests
{
    /// <summary>
    /// Report models for digest checks.
    /// </summary>
    public class DigestsCollection
    {
        /// <summary>
        /// The Name set here is the label written into the report; replacing the whole object with
        /// a new instance loses it unless the new one sets Name too.
        /// </summary>
        public DigestInfoSha512 Rom { get; set; } = new()
        {
            Name = "IXVEVO Epsc ROM"
        };

        public DigestInfoSha512 SoftRom { get; set; } = new()
        {
            Name = "IXVEVO Epsc Soft ROM"
        };

        public DigestInfoSha384 DeviceIdCert { get; set; } = new()
        {
            Name = "IXVEVO Epsc Device ID Certificate"
        };

        public DigestInfoSha384 Firmware { get; set; } = new()
        {
            Name = "IXVEVO Epsc Firmware"
        };

        public DigestInfoSha384 RootRsaKey { get; set; } = new()
        {
            Name = "Root RSA key used to validate RSA firmware signing key"
        };

        public DigestInfoSha384 FwRsaKey { get; set; } = new()
        {
            Name = "RSA key used to validate EpSC Firmware and BIOS"
        };

        public DigestInfoSha384 RootHssKey { get; set; } = new()
        {
            Name = "Root HSS key used to validate HSS firmware signing key"
        };

        public DigestInfoSha384 FwHssKey { get; set; } = new()
        {
            Name = "HSS key used to validate Epsc Firmware and BIOS"
        };
    }

    /// <summary>
    /// SHA-512 digest report model.
    /// </summary>
    public class DigestInfoSha512
    {
        [System.Text.Json.Serialization.JsonPropertyOrder(0)]
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// Nullable so that a check that has not been run is omitted from the JSON instead of being
        /// reported as false.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyOrder(1)]
        [System.Text.Json.Serialization.JsonIgnore(Condition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull)]
        public bool? TestPassed { get; set; }

        [System.Text.Json.Serialization.JsonPropertyOrder(2)]
        public string Sha512Digest { get; set; } = string.Empty;
    }

    /// <summary>
    /// SHA-384 digest report model.
    /// </summary>
    public class DigestInfoSha384
    {
        [System.Text.Json.Serialization.JsonPropertyOrder(0)]
        public string Name { get; set; } = string.Empty;

        [System.Text.Json.Serialization.JsonPropertyOrder(1)]
        [System.Text.Json.Serialization.JsonIgnore(Condition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull)]
        public bool? TestPassed { get; set; }

        [System.Text.Json.Serialization.JsonPropertyOrder(2)]
        public string Sha384Digest { get; set; } = string.Empty;

        /// <summary>
        /// Left out of the JSON while null, so digest entries without a key carry no PublicKey
        /// field.
        /// </summary>
        [System.Text.Json.Serialization.JsonIgnore(Condition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull)]
        [System.Text.Json.Serialization.JsonPropertyOrder(3)]
        public string? PublicKey { get; set; }
    }
}
