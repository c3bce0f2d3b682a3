/*
 * Holds a signature as two byte arrays, both empty by default; TpmService.Certify stores S first
 * and R second.
 */
using System;

namespace IXVEVO.PlatformCertificate.Validation.Collector.TPM.Models
{
    [Serializable]
    public class TbsSignature
    {
        public byte[] FirstSignaturePart { get; set; } = Array.Empty<byte>();
        public byte[] SecondSignaturePart { get; set; } = Array.Empty<byte>();
        public static readonly TbsSignature Empty = new TbsSignature();
    }
}
