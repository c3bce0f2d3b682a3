/*
 * Builds the subject alternative name as a single directory name holding the platform model,
 * manufacturer, version, serial and a fixed manufacturer ID. FromDeviceComponentPlatform fills a
 * value list, and Build pairs each value with the OID at the same position, so the order of
 * AddValue calls must match the ElementOids list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using IXVEVO.PlatformCertificate.Certificate.Creator.Model.DeviceComponent;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.TCG.Extension
{
    [ExcludeFromCodeCoverage]
    internal class SubjectAlternativeNameFactory
    {
        /// <summary>
        /// Encoded as an OBJECT IDENTIFIER value rather than as text, because it is the last entry
        /// in the list.
        /// </summary>
        private const string PlatformManufacturerIdVal = "1.3.6.1.4.1.58515";
        private readonly List<string> _values;

        private static class ElementOids
        {
            public const string PlatformModel = "2.23.133.5.1.4";
            public const string PlatformManufacturerStr = "2.23.133.5.1.1";
            public const string PlatformVersion = "2.23.133.5.1.5";
            public const string PlatformSerial = "2.23.133.5.1.6";
            public const string PlatformManufacturerId = "2.23.133.5.1.2";
        }

        /// <summary>
        /// Each entry becomes its own relative distinguished name, a SET holding one SEQUENCE of
        /// OID and value.
        /// </summary>
        public GeneralNames Build()
        {
            //each object need to be compose of two parts as a set
            //part 1 is the oid identifist
            //part 2 is the value the oid mean
            var elementOids = new List<DerObjectIdentifier>()
            {
                new (ElementOids.PlatformModel),
                new (ElementOids.PlatformManufacturerStr),
                new (ElementOids.PlatformVersion),
                new (ElementOids.PlatformSerial),
                new (ElementOids.PlatformManufacturerId)
            };

            var asn1Elements = new Asn1EncodableVector();

            var i = 0;
            // All entries except the last are written as UTF8String; the loop leaves i at the last
            // index for the line below.
            for (; i < (elementOids.Count - 1); i++)
            {
                var derSet = CreateDerSetElement(elementOids[i], new DerUtf8String(_values[i]));
                asn1Elements.Add(derSet);
            }
            // The final value is parsed as an OID and wrapped in a SEQUENCE, so it must be a
            // dotted OID string or the DerObjectIdentifier constructor throws.
            var lastDerSet = CreateDerSetElement(elementOids[i], new DerSequence(new DerObjectIdentifier(_values[i])));
            asn1Elements.Add(lastDerSet);

            //create a general name at tag [4]  form of DirectoryName (2.23.133.2.17)
            return new GeneralNames(new GeneralName(new DerSequence(asn1Elements), GeneralName.DirectoryName));
        }

        [ExcludeFromCodeCoverage]
        private static DerSet CreateDerSetElement(DerObjectIdentifier oid, Asn1Encodable value)
        {
            Asn1EncodableVector seq = new Asn1EncodableVector();
            seq.Add(oid);
            seq.Add(value);
            return new DerSet(new DerSequence(seq));
        }

        [ExcludeFromCodeCoverage]
        private void AddValue(string name)
        {
            _values.Add(name);
        }

        public static SubjectAlternativeNameFactory FromDeviceComponentPlatform(Platform platform)
        {
            var san = Create();
            san.AddValue(platform.PlatformModel);
            san.AddValue(platform.PlatformManufacturerStr);
            san.AddValue(platform.PlatformVersion);

            // Only the serial is required; a null or empty serial throws before any further value
            // is added.
            if (String.IsNullOrEmpty(platform.PlatformSerial))
            {
                throw new NoNullAllowedException("PlatformSerial");
            }
            san.AddValue(platform.PlatformSerial);

            san.AddValue(PlatformManufacturerIdVal);
            return san;
        }

        /// <summary>
        /// Private, so instances come only from FromDeviceComponentPlatform, which keeps the value
        /// order fixed.
        /// </summary>
        private SubjectAlternativeNameFactory()
        {
            _values = new List<string>();
        }

        private static SubjectAlternativeNameFactory Create()
        {
            return new SubjectAlternativeNameFactory();
        }
    }
}
