/*
 * Carries three EpSC byte payloads, each starting as an empty array rather than null.
 */
using System;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.EpSC.Models
{
    /// <summary>
    /// Represents the EpSC class.
    /// </summary>
    public class EpscFiles
    {
        /// <summary>
        /// One shared instance with settable properties, so a change made through it is seen by
        /// every user of Empty.
        /// </summary>
        public static readonly EpscFiles Empty = new();
        public byte[] EcrBootlog { get; set; } = Array.Empty<byte>();
        public byte[] EpscDevId { get; set; } = Array.Empty<byte>();
        public byte[] EpcsEvidence { get; set; } = Array.Empty<byte>();
    }
}
