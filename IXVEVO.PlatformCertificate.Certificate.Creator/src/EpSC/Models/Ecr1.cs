using System;
using System.Linq;
using IXVEVO.PlatformCertificate.Certificate.Creator.EpSC.Constants;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.EpSC.Models
{
    /// <summary>
    /// Represents the Ecr1 content
    /// </summary>
    public class Ecr1
    {
        /// <summary>
        /// Shared default instance with every array empty and every byte zero. Its settable arrays
        /// can be reassigned, which would affect every holder of it.
        /// </summary>
        public static readonly Ecr1 Empty = new();
        public byte[] Tag { get; init; } = Array.Empty<byte>();

        /// <summary>
        /// Gets or sets the size.
        /// </summary>
        /// <value>
        /// The size.
        /// </value>
        public byte[] Size { get; set; } = Array.Empty<byte>();

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        public byte Version { get; init; }

        /// <summary>
        /// Gets or sets the authentication configuration.
        /// </summary>
        /// <value>
        /// The authentication configuration.
        /// </value>
        public byte AuthConfig { get; set; }

        /// <summary>
        /// Gets the header version.
        /// </summary>
        /// <value>
        /// The header version.
        /// </value>
        public byte HeaderVersion { get; init; }

        /// <summary>
        /// Gets the reserved.
        /// </summary>
        /// <value>
        /// The reserved.
        /// </value>
        public byte[] Reserved { get; init; } = Array.Empty<byte>();

        /// <summary>
        /// Gets the device identifier certificate hash.
        /// </summary>
        /// <value>
        /// The device identifier certificate hash.
        /// </value>
        public byte[] DevIdCertHash { get; init; } = Array.Empty<byte>();

        /// <summary>
        /// Gets the l1 hash.
        /// </summary>
        /// <value>
        /// The l1 hash.
        /// </value>
        public byte[] L1Hash { get; init; } = Array.Empty<byte>();

        /// <summary>
        /// Gets or sets the RSA public key1 hash.
        /// </summary>
        /// <value>
        /// The RSA public key1 hash.
        /// </value>
        public byte[] RsaPubKey1Hash { get; set; } = Array.Empty<byte>();

        /// <summary>
        /// Gets or sets the RSA public key2 hash.
        /// </summary>
        /// <value>
        /// The RSA public key2 hash.
        /// </value>
        public byte[] RsaPubKey2Hash { get; set; } = Array.Empty<byte>();

        /// <summary>
        /// Gets or sets the HSS public key1 hash.
        /// </summary>
        /// <value>
        /// The HSS public key1 hash.
        /// </value>
        public byte[] HssPubKey1Hash { get; set; } = Array.Empty<byte>();

        /// <summary>
        /// Gets or sets the HSS public key2 hash.
        /// </summary>
        /// <value>
        /// The HSS public key2 hash.
        /// </value>
        public byte[] HssPubKey2Hash { get; set; } = Array.Empty<byte>();

        /// <summary>
        /// verify objects are equal, taking RsaPubKey1Hash, RsaPubKey2Hash, HssPubKey1Hash, and HssPubKey2Hash into account.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Strict comparison: the four RSA and HSS public key hashes must also match.
            return Equals(obj, false);
        }

        /// <summary>
        /// verify objects could be equal if you don't take RsaPubKey1Hash, RsaPubKey2Hash, HssPubKey1Hash, and HssPubKey2Hash into account.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="skipVerification"></param>
        /// <returns></returns>
        public bool Equals(object obj, bool skipVerification)
        {
            // Null or any other type returns false.
            if (obj is not Ecr1 x) return false;

            // When skipVerification is true, the four key hashes are ignored, so records that
            // differ only in signing keys still compare equal.
            if(!skipVerification)
                if (!RsaPubKey1Hash.SequenceEqual(x.RsaPubKey1Hash)
                    || !RsaPubKey2Hash.SequenceEqual(x.RsaPubKey2Hash)
                    || !HssPubKey1Hash.SequenceEqual(x.HssPubKey1Hash)
                    || !HssPubKey2Hash.SequenceEqual(x.HssPubKey2Hash))
                    return false;

            // Arrays are compared by content with SequenceEqual, so two distinct arrays holding
            // the same bytes match.
            return Version == x.Version
                   && AuthConfig == x.AuthConfig
                   && HeaderVersion == x.HeaderVersion
                   && Tag.SequenceEqual(x.Tag)
                   && Size.SequenceEqual(x.Size)
                   && Reserved.SequenceEqual(x.Reserved)
                   && DevIdCertHash.SequenceEqual(x.DevIdCertHash)
                   && L1Hash.SequenceEqual(x.L1Hash);
        }

        /// <summary>
        /// ver objetcs hash code
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Arrays are hashed by their contents, so equal-content arrays held in different
            // instances give the same code.
            var hash = new HashCode();
            hash.Add(Version);
            hash.Add(AuthConfig);
            hash.Add(HeaderVersion);
            hash.AddBytes(Tag);
            hash.AddBytes(Size);
            hash.AddBytes(Reserved);
            hash.AddBytes(DevIdCertHash);
            hash.AddBytes(L1Hash);
            hash.AddBytes(RsaPubKey1Hash);
            hash.AddBytes(RsaPubKey2Hash);
            hash.AddBytes(HssPubKey1Hash);
            hash.AddBytes(HssPubKey2Hash);
            return hash.ToHashCode();
        }
    }
}
