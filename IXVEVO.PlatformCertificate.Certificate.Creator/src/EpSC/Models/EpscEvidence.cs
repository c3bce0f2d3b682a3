using System;
using System.Linq;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.EpSC.Models
{
    /// <summary>
    /// Model repr of EPSC evidence
    /// </summary>
    public class EpscEvidence
    {
        /// <summary>
        /// Empty
        /// </summary>
        public static readonly EpscEvidence Empty = new();

        /// <summary>
        /// Version
        /// </summary>
        public byte Version { get; init; }

        /// <summary>
        /// ECR0 as byte array
        /// </summary>
        public byte[] Ecr0Raw { get; init; } = [];

        /// <summary>
        /// ECR1 as byte array
        /// </summary>
        public byte[] Ecr1Raw { get; init; } = [];

        /// <summary>
        /// Nonce
        /// </summary>
        public byte[] Nonce { get; init; } = [];

        /// <summary>
        /// Attestation cert digest
        /// </summary>
        public byte[] AttestationCertDigest { get; init; } = [];

        /// <summary>
        /// Uuid
        /// </summary>
        public byte[] Uuid { get; init; } = [];

        /// <summary>
        /// Signature
        /// </summary>
        public byte[] Signature { get; init; } = [];

        /// <summary>
        /// Equalses the specified object.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns></returns>
        public override bool Equals(object? obj)
        {
            return obj is EpscEvidence evidence &&
                   Version == evidence.Version &&
                   Ecr0Raw.SequenceEqual(evidence.Ecr0Raw) &&
                   Ecr1Raw.SequenceEqual(evidence.Ecr1Raw) &&
                   Nonce.SequenceEqual(evidence.Nonce) &&
                   AttestationCertDigest.SequenceEqual(evidence.AttestationCertDigest) &&
                   Uuid.SequenceEqual(evidence.Uuid) &&
                   Signature.SequenceEqual(evidence.Signature);
        }

        /// <summary>
        /// Gets the hash code.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            var hashCode = new HashCode();
            hashCode.Add(Version.GetHashCode());
            hashCode.AddBytes(Ecr0Raw);
            hashCode.AddBytes(Ecr1Raw);
            hashCode.AddBytes(Nonce);
            hashCode.AddBytes(AttestationCertDigest);
            hashCode.AddBytes(Uuid);
            hashCode.AddBytes(Signature);
            return hashCode.ToHashCode();
        }
    }
}
