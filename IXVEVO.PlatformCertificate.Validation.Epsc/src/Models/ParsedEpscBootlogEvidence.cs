namespace IXVEVO.PlatformCertificate.Validation.Epsc.Models
{
    /// <summary>
    /// Represents the structure of IXVEVO EpSC bootlog evidence.
    /// Contains UUID, nonce for verification, and signed event data.
    /// </summary>
    public class ParsedEpscBootlogEvidence
    {
        /// <summary>
        /// Gets or sets the evidence datastream version number.
        /// </summary>
        public byte Version { get; set; }

        /// <summary>
        /// Gets or sets the ECR0 event data.
        /// </summary>
        public EpscEcr0Data Ecr0 { get; set; } = new();

        /// <summary>
        /// Gets or sets the ECR1 event data.
        /// </summary>
        public EpscEcr1Data Ecr1 { get; set; } = new();

        /// <summary>
        /// Gets or sets the nonce from evidence file.
        /// This can be the Nonce parameter in with GetEvidence or a preconstructed nonce.
        /// </summary>
        public byte[]? Nonce { get; set; }

        /// <summary>
        /// Gets or sets the attestation certificate digest (SHA-256 of the attestation certificate).
        /// </summary>
        public byte[] AttestationCertDigest { get; set; } = [];

        /// <summary>
        /// Gets or sets the UUID of the device generating the evidence.
        /// </summary>
        public string Uuid { get; set; } = string.Empty;

        /// <summary>
        /// The signature over the evidence.
        /// </summary>
        public byte[] Signature { get; set; } = [];

        /// <summary>
        /// The raw datastream containing all of the above evidence fields.
        /// </summary>
        public byte[] SignedData { get; set; } = [];

        /// <summary>
        /// The raw evidence extracted from the vendor-defined ACPI table.
        /// </summary>
        public byte[] RawData { get; set; } = [];
    }

    /// <summary>
    /// Represents ECR0 (Event Condition Record 0) data.
    /// Contains ACR0 policy states (security configuration), ROM measurements, and timestamp.
    /// </summary>
    public class EpscEcr0Data
    {
        /// <summary>
        /// ECR Version.
        /// </summary>
        public byte Version { get; set; }

        /// <summary>
        /// Lifecycle state of the device (1 = Pre-Production, 2 = Production).
        /// </summary>
        public byte Lifecycle { get; set; }

        /// <summary>
        /// 'A', 'C', 'R', '0'
        /// </summary>
        public byte[] Tag { get; set; } = [];

        /// <summary>
        /// 0x00, 0x00 (0x3C = 60)
        /// </summary>
        public byte[] Size { get; set; } = [];

        /// <summary>
        /// ROM hash (48 bytes in big-endian)
        /// </summary>
        public byte[] RomHash { get; set; } = [];
        
        /// <summary>
        /// Microcode layer L0 hash (48 bytes in big-endian)
        /// </summary>
        public byte[] L0Hash { get; set; } = [];
        
        /// <summary>
        /// 'A', 'C', 'R', '0'
        /// </summary>
        public byte[] Acr0Tag { get; set; } = [];

        /// <summary>
        /// 0x00, 0x00 (0x54 = 84)
        /// </summary>
        public byte[] Acr0Size { get; set; } = [];

        /// <summary>
        /// ACR0 version
        /// </summary>
        public byte Acr0Version { get; set; }
        
        /// <summary>
        /// ACR0 JTAG enable 1 flag
        /// </summary>
        public byte Acr0JtagEnable1 { get; set; }
        
        /// <summary>
        /// ACR0 JTAG enable 2 flag
        /// </summary>
        public byte Acr0JtagEnable2 { get; set; }
        
        /// <summary>
        /// ACR0 UDS write protect flag
        /// </summary>
        public byte Acr0UdsWrProtect { get; set; }
        
        /// <summary>
        /// ACR0 UDV write protect flag
        /// </summary>
        public byte Acr0UdvWrProtect { get; set; }
        
        /// <summary>
        /// ACR0 L0 bypass flag
        /// </summary>
        public byte Acr0L0Bypass { get; set; }
        
        /// <summary>
        /// ACR0 UDS valid flag
        /// </summary>
        public byte Acr0UdsValid { get; set; }
        
        /// <summary>
        /// ACR0 UDV valid flag
        /// </summary>
        public byte Acr0UdvValid { get; set; }
        
        /// <summary>
        /// ACR0 L0 HMAC valid flag
        /// </summary>
        public byte Acr0L0HmacValid { get; set; }
        
        /// <summary>
        /// ACR0 test interface flag
        /// </summary>
        public byte Acr0TestInterface { get; set; }
    }

    /// <summary>
    /// Represents ECR1 (Event Condition Record 1) data.
    /// Contains certificate chain information, key hashes, and ACR1 policy states (authentication configuration).
    /// </summary>
    public class EpscEcr1Data
    {
        /// <summary>
        /// ECR Version.
        /// </summary>
        public byte Version { get; set; }

        /// <summary>
        /// Authentication configuration flags.
        /// </summary>
        public byte AuthConfig { get; set; }

        /// <summary>
        /// 'A', 'C', 'R', '1'
        /// </summary>
        public byte[] Tag { get; set; } = [];

        /// <summary>
        /// 0x00, 0x00 (size of following ECR1 data from header version field to 0x60,9C, 0xDC, or 0xE8, based on header version)
        /// </summary>
        public byte[] Size { get; set; } = [];

        /// <summary>
        /// header version
        /// </summary>
        public byte HeaderVersion { get; set; }

        /// <summary>
        /// future proofing for optional ECR1 data (0xF7, 0xF7, 0xF7, 0xF7, 0xF7)
        /// </summary>
        public byte[] Reserved { get; set; } = [];

        /// <summary>
        /// DeviceID certificate hash (48 bytes in big-endian)
        /// </summary>
        public byte[] DevIdCertHash { get; set; } = [];

        /// <summary>
        /// Microcode layer L1 hash (48 bytes in big-endian)
        /// </summary>
        public byte[] L1Hash { get; set; } = [];

        /// <summary>
        /// RSA public key 1 hash (48 bytes in big-endian)
        /// </summary>
        public byte[] RsaPubKey1Hash { get; set; } = [];

        /// <summary>
        /// RSA public key 2 hash (48 bytes in big-endian)
        /// </summary>
        public byte[] RsaPubKey2Hash { get; set; } = [];

        /// <summary>
        /// HSS public key 1 hash (48 bytes in big-endian)
        /// </summary>
        public byte[] HssPubKey1Hash { get; set; } = [];

        /// <summary>
        /// HSS public key 2 hash (48 bytes in big-endian)
        /// </summary>
        public byte[] HssPubKey2Hash { get; set; } = [];
    }
}
