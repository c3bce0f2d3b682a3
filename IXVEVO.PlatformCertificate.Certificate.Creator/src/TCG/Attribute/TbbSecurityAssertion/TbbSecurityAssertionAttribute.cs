/*
 * Encodes a TBB security assertion as a DER SEQUENCE. The version always comes first. Then come
 * the optional Common Criteria, FIPS level and measurement-root parts with implicit tags [0], [1]
 * and [2], and after them an ISO 9000 flag and URI as untagged values. The four tuple-typed
 * firmware and hardware values are accepted and stored, but none of them reaches the output.
 * Absent parts are simply left out, so a minimal instance encodes as a SEQUENCE holding one
 * INTEGER.
 */
using Org.BouncyCastle.Asn1;
using System;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.TCG.Attribute.TbbSecurityAssertion
{
    /// <summary>
    /// TBB Security Assertion Attribute
    /// </summary>
    /// <remarks>
    /// Source:
    /// [TCG-PLATFORM] - TCG Wrapper Specification for Trusted Platform Attributes, Ver 1.0, Revision 25, April 27, 2021
    /// https://trustedcomputinggroup.org/wp-content/uploads/TCG_Wrapper_Specification_v1-0_r25_27-April-2021-1.pdf
    /// </remarks>
    internal class TbbSecurityAssertionAttribute : Asn1Encodable
    {
        public TbbSecurityAssertionAttribute(int version, CommonCriteriaMeasures ccInfo, FipsLevel fipsLevel,
            MeasurementRootType? rtmType, Tuple<bool, bool> platformFwSignatureVerification,
            Tuple<bool, bool, bool> platformFirmwareUpdateCompliance,
            Tuple<bool, bool, bool, bool> firmwareCapabilities,
            Tuple<bool, bool, bool, bool, bool, bool> hardwareCapabilities,
            bool iso9000Certified,
            string iso9000Uri)
        {
            Version = version;
            CcInfo = ccInfo;
            FipsLevel = fipsLevel;
            RtmType = rtmType;
            PlatformFwSignatureVerification = platformFwSignatureVerification;
            PlatformFirmwareUpdateCompliance = platformFirmwareUpdateCompliance;
            FirmwareCapabilities = firmwareCapabilities;
            HardwareCapabilities = hardwareCapabilities;
            Iso9000Certified = iso9000Certified;
            Iso9000Uri = iso9000Uri;
        }

        private int Version { get; }
        private CommonCriteriaMeasures CcInfo { get; }
        private FipsLevel FipsLevel { get; }
        private MeasurementRootType? RtmType { get; }
        private Tuple<bool, bool> PlatformFwSignatureVerification { get; }
        private Tuple<bool, bool, bool> PlatformFirmwareUpdateCompliance { get; }
        private Tuple<bool, bool, bool, bool> FirmwareCapabilities { get; }
        private Tuple<bool, bool, bool, bool, bool, bool> HardwareCapabilities { get; }
        private bool Iso9000Certified { get; }
        private string Iso9000Uri { get; }

        public override Asn1Object ToAsn1Object()
        {
            // Whatever value Version holds, it is written as an INTEGER and is never left out.
            var asn1EncodableVector = new Asn1EncodableVector
            {
                Version != 1
                    ? new DerInteger(Version)
                    : new DerInteger(1) // Credential specification Version 1.0 mandates the version to be DEFAULT 1
            };

            if (CcInfo != null)
            {
                // The false argument makes the tag implicit, so tag [0] replaces the outer tag of
                // the measures' own encoding.
                asn1EncodableVector.Add(new DerTaggedObject(false, 0, CcInfo.ToAsn1Object()));
            }

            if (FipsLevel != null)
            {
                asn1EncodableVector.Add(new DerTaggedObject(false, 1, FipsLevel.ToAsn1Object()));
            }

            // RtmType is written as an ENUMERATED that holds the enum's integer value; a null
            // value leaves tag [2] out.
            if (RtmType != null)
            {
                asn1EncodableVector.Add(
                   new DerTaggedObject(false, 2, new DerEnumerated((int)RtmType)));
            }

            // Skip PlatformFwSignatureVerification

            // Skip PlatformFirmwareUpdateCompliance

            // Skip FirmwareCapabilities

            // Skip HardwareCapabilities

            if (Iso9000Certified)
            {
                // Only a true flag is written, as a bare BOOLEAN. A false flag adds nothing, so
                // the number of elements depends on this flag.
                asn1EncodableVector.Add(DerBoolean.True);
            }

            if (!string.IsNullOrEmpty(Iso9000Uri))
            {
                // When both the flag and the URI are present, the URI follows the TRUE element.
                // When only the URI is present, it comes directly after the last tagged part.
                asn1EncodableVector.Add(new DerIA5String(Iso9000Uri));
            }

            return new DerSequence(asn1EncodableVector);
        }
    }
}
