/*
 * Serializable pair of serial and product numbers, mapped to camelCase member names through
 * data-contract attributes.
 */
using System.Runtime.Serialization;

namespace IXVEVO.PlatformCertificate.Validation.Parser.Models
{
    [DataContract]
    public class SerialInfo
    {
        [DataMember(Name = "serialNumber")]
        public string SerialNumber { get; set; }

        [DataMember(Name = "productNumber")]
        public string ProductNumber { get; set; }
    }
}
