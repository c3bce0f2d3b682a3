/*
 * Models the ECR0 register record as separate fields and gives it value equality: two instances
 * are equal when every scalar field and the contents of every byte array match. A parsed record
 * and one built from constants can therefore be compared directly. GetHashCode feeds the same
 * eighteen properties into HashCode, so equal instances always get equal hashes. Lifecycle,
 * RomHash and Acr0L0bypass can be set after construction, while the rest are init-only. Empty is
 * one shared instance with empty arrays and zero bytes.
 */
using System;
using System.Linq;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.EpSC.Models
{
    /// <summary>
    /// Model repr of ECR0
    /// </summary>
    public class Ecr0
    {
        /// <summary>
        /// Empty
        /// </summary>
        public static readonly Ecr0 Empty = new();

        /// <summary>
        /// Tag
        /// </summary>
        public byte[] Tag { get; init; } = [];

        /// <summary>
        /// Size
        /// </summary>
        public byte[] Size { get; init; } = [];

        /// <summary>
        /// Version
        /// </summary>
        public byte Version { get; init; }

        /// <summary>
        /// Lifecycle
        /// </summary>
        public byte Lifecycle { get; set; }

        /// <summary>
        /// ROM hash
        /// </summary>
        public byte[] RomHash { get; set; } = [];

        /// <summary>
        /// L0 hash
        /// </summary>
        public byte[] L0Hash { get; init; } = [];

        /// <summary>
        /// ACR0 tag
        /// </summary>
        public byte[] Acr0Tag { get; init; } = [];

        /// <summary>
        /// ACR0 size
        /// </summary>
        public byte[] Acr0Size { get; init; } = [];

        /// <summary>
        /// AC0 version
        /// </summary>
        public byte Acr0Version { get; init; }

        /// <summary>
        /// ACR0_JTAG_ENABLE1
        /// </summary>
        public byte Acr0JtagEnable1 { get; init; }

        /// <summary>
        /// ACR0_JTAG_ENABLE2
        /// </summary>
        public byte Acr0JtagEnable2 { get; init; }

        /// <summary>
        /// ACR0_UDS_WRPROTECT
        /// </summary>
        public byte Acr0UdsWrProtect { get; init; }

        /// <summary>
        /// ACR0_UDV_WRPROTECT
        /// </summary>
        public byte Acr0UdvWrProtect { get; init; }

        /// <summary>
        /// ACR0_L0BYPASS
        /// </summary>
        public byte Acr0L0bypass { get; set; }

        /// <summary>
        /// ACR0_UDS_VALID
        /// </summary>
        public byte Acr0UdsValid { get; init; }

        /// <summary>
        /// ACR0_UDV_VALID
        /// </summary>
        public byte Acr0UdvValid { get; init; }

        /// <summary>
        /// ACR0_L0HMAC_VALID
        /// </summary>
        public byte Acr0L0hmacValid { get; init; }

        /// <summary>
        /// ACR0_TEST_INTERFACE
        /// </summary>
        public byte Acr0TestInterface { get; init; }

        /// <summary>
        /// Equalses the specified object.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns></returns>
        public override bool Equals(object? obj)
        {
            // Scalar bytes are compared first and the arrays afterwards by SequenceEqual, so both
            // length and order matter; a 63-byte RomHash never equals a 64-byte one. A null or
            // non-Ecr0 argument fails the type pattern and gives false.
            return obj is Ecr0 ecr &&
                   Version == ecr.Version &&
                   Lifecycle == ecr.Lifecycle &&
                   Acr0Version == ecr.Acr0Version &&
                   Acr0JtagEnable1 == ecr.Acr0JtagEnable1 &&
                   Acr0JtagEnable2 == ecr.Acr0JtagEnable2 &&
                   Acr0UdsWrProtect == ecr.Acr0UdsWrProtect &&
                   Acr0UdvWrProtect == ecr.Acr0UdvWrProtect &&
                   Acr0L0bypass == ecr.Acr0L0bypass &&
                   Acr0UdsValid == ecr.Acr0UdsValid &&
                   Acr0UdvValid == ecr.Acr0UdvValid &&
                   Acr0L0hmacValid == ecr.Acr0L0hmacValid &&
                   Acr0TestInterface == ecr.Acr0TestInterface &&
                   Tag.SequenceEqual(ecr.Tag) &&
                   Size.SequenceEqual(ecr.Size) &&
                   RomHash.SequenceEqual(ecr.RomHash) &&
                   L0Hash.SequenceEqual(ecr.L0Hash) &&
                   Acr0Tag.SequenceEqual(ecr.Acr0Tag) &&
                   Acr0Size.SequenceEqual(ecr.Acr0Size);
        }

        /// <summary>
        /// Gets the hash code.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Scalars are added one by one and arrays through AddBytes, which hashes their
            // contents rather than their references, consistent with Equals using SequenceEqual.
            var hashCode = new HashCode();
            hashCode.Add(Version);
            hashCode.Add(Lifecycle);
            hashCode.Add(Acr0Version);
            hashCode.Add(Acr0JtagEnable1);
            hashCode.Add(Acr0JtagEnable2);
            hashCode.Add(Acr0UdsWrProtect);
            hashCode.Add(Acr0UdvWrProtect);
            hashCode.Add(Acr0L0bypass);
            hashCode.Add(Acr0UdsValid);
            hashCode.Add(Acr0UdvValid);
            hashCode.Add(Acr0L0hmacValid);
            hashCode.Add(Acr0TestInterface);
            hashCode.AddBytes(Tag);
            hashCode.AddBytes(Size);
            hashCode.AddBytes(RomHash);
            hashCode.AddBytes(L0Hash);
            hashCode.AddBytes(Acr0Tag);
            hashCode.AddBytes(Acr0Size);
            // System.HashCode seeds its output randomly per process, so this value must not be
            // stored or compared across runs.
            return hashCode.ToHashCode();
        }
    }
}
