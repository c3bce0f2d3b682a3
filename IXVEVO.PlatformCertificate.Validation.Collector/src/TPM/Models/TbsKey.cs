/*
 * Pairs a TPM key's public area with the handle used to reach it; Empty is a shared default.
 */
using Tpm2Lib;

namespace IXVEVO.PlatformCertificate.Validation.Collector.TPM.Models
{
    public class TbsKey
    {
        public TpmPublic PublicKey { get; set; } = new TpmPublic();
        public TpmHandle PrivateKey { get; set; } = new TpmHandle();
        public static readonly TbsKey Empty = new TbsKey();
    }
}
