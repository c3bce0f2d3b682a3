using System;
using System.Collections;
using System.Collections.Generic;
using IXVEVO.PlatformCertificate.Commons.Utilities;
using IXVEVO.PlatformCertificate.TCG.Commons.Models.Attribute;
using IXVEVO.PlatformCertificate.TCG.Commons.Models.Sequence;
using Org.BouncyCastle.Asn1;

namespace IXVEVO.PlatformCertificate.Commons.Models
{
    /// <summary>
    /// Class that contains important information about the system in which the platform certificate is installed.
    /// </summary>
    public class PlatformCertificateSystemData : Asn1Encodable
    {
        /// <summary>
        /// Is an <see cref="PlatformManufacturerStrAttribute"/> object that contains platform certificate manufacturer.
        /// </summary>
        public PlatformManufacturerStrAttribute PlatformManufacturer { get; init; }

        /// <summary>
        /// Is an <see cref="PlatformModelAttribute"/> object that contains platform certificate model.
        /// </summary>
        public PlatformModelAttribute PlatformModel { get; init; }

        /// <summary>
        /// Is an <see cref="PlatformVersionAttribute"/> object that contains platform certificate version.
        /// </summary>
        public PlatformVersionAttribute PlatformVersion { get; init; }

        /// <summary>
        /// Is an <see cref="PlatformSerialAttribute"/> object that contains platform certificate serial number.
        /// </summary>
        public PlatformSerialAttribute PlatformSerial { get; init; }

        /// <summary>
        /// Is an <see cref="AllComponentIdentifiers"/> object that contains attributes that considers necessary to TCG Spec.
        /// </summary>
        public AllComponentIdentifiers AllComponentIdentifiers { get; init; }

        /// <summary>
        /// Is a collection of <see cref="PlatformProperties"/> object collection that contains attributes that considers necessary to TCG Spec.
        /// </summary>
        public ICollection<Properties> PlatformProperties { get; init; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformCertificateSystemData"/> class.
        /// </summary>
        /// <param name="platformManufacturer">Platform Certificate Manufacturer</param>
        /// <param name="platformModel">Platform Certificate Model</param>
        /// <param name="platformVersion">Platform Certificate Revision Version</param>
        /// <param name="platformSerial">Platform Certificate Serial Number.</param>
        /// <param name="allComponentIdentifiers">All Component Identifiers attribute that considers necessary to TCG Spec.</param>
        /// <param name="platformProperties">Platform Properties attribute that considers necessary to TCG Spec.</param>
        public PlatformCertificateSystemData(
            PlatformManufacturerStrAttribute platformManufacturer = null,
            PlatformModelAttribute platformModel = null,
            PlatformVersionAttribute platformVersion = null,
            PlatformSerialAttribute platformSerial = null,
            AllComponentIdentifiers allComponentIdentifiers = null,
            ICollection<Properties> platformProperties = null)
        {
            // Every field is optional and is stored as given, with no copy of the properties
            // collection.
            PlatformManufacturer = platformManufacturer;
            PlatformModel = platformModel;
            PlatformVersion = platformVersion;
            PlatformSerial = platformSerial;
            AllComponentIdentifiers = allComponentIdentifiers;
            PlatformProperties = platformProperties;
        }

        /// <inheritdoc/>
        public override Asn1Object ToAsn1Object()
        {
            // Encoding order is manufacturer, model, version, serial, component identifiers,
            // properties. Absent fields are dropped without a marker, so element positions depend
            // on which fields are set.
            Asn1EncodableVector vector = new Asn1EncodableVector();

            if (PlatformManufacturer != null)
                vector.Add(PlatformManufacturer.ToAsn1Object());

            if (PlatformModel != null)
                vector.Add(PlatformModel.ToAsn1Object());

            if (PlatformVersion != null)
                vector.Add(PlatformVersion.ToAsn1Object());

            if (PlatformSerial != null)
                vector.Add(PlatformSerial.ToAsn1Object());

            if (AllComponentIdentifiers != null)
                vector.Add(AllComponentIdentifiers.ToAsn1Object());

            // An empty properties collection is treated like null and adds nothing, rather than
            // adding an empty sequence.
            if (PlatformProperties != null && PlatformProperties.Count > 0)
                vector.Add(PlatformPropertiesToDerSequence(PlatformProperties));

            return new DerSequence(vector);
        }

        /// <summary>
        /// Converts the collection <see cref="PlatformProperties"/> object collection to a DER sequence.
        /// </summary>
        /// <param name="platformProperties">The collection of attributes that considers necessary to TCG Spec</param>
        /// <returns>The plaform properties as a DER sequence.</returns>
        private static DerSequence PlatformPropertiesToDerSequence(ICollection<Properties> platformProperties)
        {
            // Properties are encoded in the collection's enumeration order.
            Asn1EncodableVector vectorProperties = new Asn1EncodableVector();
            foreach (Properties sequence in platformProperties)
            {
                vectorProperties.Add(sequence.ToAsn1Object());
            }
            return new DerSequence(vectorProperties);
        }
    }
}
