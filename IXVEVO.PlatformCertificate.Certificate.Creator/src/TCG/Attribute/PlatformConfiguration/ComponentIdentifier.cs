/*
 * Holds the identifying fields of one platform component and encodes them as a DER SEQUENCE in a
 * fixed order. Class, manufacturer and model come first, then optional fields with implicit tags
 * [0] to [5]. Instances cannot be changed after construction; WithComponentSerial gives a copy
 * that differs only in its serial, so a caller can put in a serial after the other fields are
 * known. ComponentClass is the only property readable outside the class, so callers can group or
 * filter identifiers by class without reaching the other fields.
 */
using Org.BouncyCastle.Asn1;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.TCG.Attribute.PlatformConfiguration
{
    /// <summary>
    /// Component Identifier
    /// </summary>
    /// <remarks>
    /// Source:
    /// [TCG-PLATFORM] - TCG Wrapper Specification for Trusted Platform Attributes, Ver 1.0, Revision 25, April 27, 2021
    /// https://trustedcomputinggroup.org/wp-content/uploads/TCG_Wrapper_Specification_v1-0_r25_27-April-2021-1.pdf
    /// </remarks>
    internal class ComponentIdentifier : Asn1Encodable
    {
        /// <summary>
        /// Instantiate a new ComponentIdentifier
        /// </summary>
        /// <param name="componentClass">[REQUIRED] Component Class</param>
        /// <param name="componentManufacturer">[REQUIRED] Component Manufacturer</param>
        /// <param name="componentModel">[REQUIRED] Component Model</param>
        /// <param name="componentSerial">[Optional] Component Serial</param>
        /// <param name="fieldReplaceable">[REQUIRED] Field Replaceable</param>
        /// <param name="componentRevision">[Optional] Component Revision</param>
        /// <param name="componentManufacturerId">[Optional] Component Manufacturer ID</param>
        /// <param name="componentPlatformCert">[Optional] Component Platform Cert. Identifier To a platform certificate described in BSI-PC for this component.</param>
        /// <param name="componentAddresses">[Optional] List of Component Addresses</param>
        internal ComponentIdentifier(ComponentClass componentClass, string componentManufacturer,
            string componentManufacturerId,
            string componentModel, string componentSerial, bool fieldReplaceable, string componentRevision,
            CertificateIdentifier componentPlatformCert, List<ComponentAddress> componentAddresses)
        {
            // Every argument is kept exactly as given and nothing is checked here; empty strings
            // and a null or empty address list are only handled when ToAsn1Object runs.
            ComponentClass = componentClass;
            ComponentManufacturer = componentManufacturer;
            ComponentManufacturerId = componentManufacturerId;
            ComponentModel = componentModel;
            ComponentSerial = componentSerial;
            FieldReplaceable = fieldReplaceable;
            ComponentRevision = componentRevision;
            ComponentPlatformCert = componentPlatformCert;
            ComponentAddresses = componentAddresses;
        }

        internal ComponentClass ComponentClass { get; }
        private string ComponentManufacturer { get; }
        private string ComponentManufacturerId { get; }
        private string ComponentModel { get; }
        private string ComponentSerial { get; } 
        private bool FieldReplaceable { get; }
        private string ComponentRevision { get; }
        private CertificateIdentifier ComponentPlatformCert { get; }
        private List<ComponentAddress> ComponentAddresses { get; }

        internal ComponentIdentifier WithComponentSerial(string componentSerial)
        {
            // Every other field, including the ComponentClass object and the address list, is
            // passed on unchanged, so the copy and the original share those same objects and a
            // change to the list shows in both.
            return new ComponentIdentifier(ComponentClass, ComponentManufacturer, ComponentManufacturerId, ComponentModel, componentSerial, FieldReplaceable, ComponentRevision, ComponentPlatformCert, ComponentAddresses);
        }
        
        /// <inheritdoc />
        public override Asn1Object ToAsn1Object()
        {
            // Create the vector and populate with the mandatory fields:
            //   componentClass ComponentClass,
            //   componentManufacturer UTF8String,
            //   componentModel UTF8String
            var asn1EncodableVector = new Asn1EncodableVector
            {
                ComponentClass.ToAsn1Object(), new DerUtf8String(ComponentManufacturer), 
                new DerUtf8String(ComponentModel)
            };

            // Optional strings are written only when non-null and non-empty, so an empty serial
            // leaves tag [0] out instead of encoding an empty UTF8String. The false argument makes
            // each tag implicit, so the tag replaces the UTF8String type in the encoding.
            if (!string.IsNullOrEmpty(ComponentSerial))
                asn1EncodableVector.Add(new DerTaggedObject(false, 0, new DerUtf8String(ComponentSerial)));
            
            if (!string.IsNullOrEmpty(ComponentRevision))
                asn1EncodableVector.Add(new DerTaggedObject(false, 1, new DerUtf8String(ComponentRevision)));
            
            if (!string.IsNullOrEmpty(ComponentManufacturerId))
                asn1EncodableVector.Add(new DerTaggedObject(false, 2, new DerUtf8String(ComponentManufacturerId)));

            // FieldReplaceable is the one tagged field that is always present: tag [3] carries
            // either TRUE or FALSE.
            asn1EncodableVector.Add(new DerTaggedObject
                (false, 3, FieldReplaceable ? DerBoolean.True : DerBoolean.False));
         
            // A null or empty list skips tag [4], but tag [5] must still be written, so this early
            // return repeats the platform-certificate step that follows the address block.
            if (ComponentAddresses is null || ComponentAddresses.Count <= 0)
            {
                if (ComponentPlatformCert != null)
                    asn1EncodableVector.Add(new DerTaggedObject(false, 5, ComponentPlatformCert));
                return new DerSequence(asn1EncodableVector);
            }
            
            var addressSequenceVector = new Asn1EncodableVector();
            foreach (var address in ComponentAddresses)
            {
                // An address is dropped only when both its type and value are empty; if just one
                // part is set, it is still encoded and holds only that part.
                if (string.IsNullOrEmpty(address.AddressType) && string.IsNullOrEmpty(address.AddressValue))
                {
                    continue;
                }
                addressSequenceVector.Add(address.ToAsn1Object());
            }

            // Tag [4] is written whenever the list has entries, even if every entry was skipped
            // above, and then holds an empty SEQUENCE. For example, two addresses where one is
            // fully empty give tag [4] with a single inner SEQUENCE.
            asn1EncodableVector.Add(new DerTaggedObject(false, 4, new DerSequence(addressSequenceVector)));

            // In both paths tag [5] comes after tag [4], so the tags stay in ascending order.
            if (ComponentPlatformCert != null)
                asn1EncodableVector.Add(new DerTaggedObject(false, 5, ComponentPlatformCert));

            return new DerSequence(asn1EncodableVector);
        }
    }
}
