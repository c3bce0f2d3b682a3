/*
 * Builds the SWID tag XML text for a platform's reference integrity manifest. GenerateSwidTag
 * checks its inputs and derives one base file name from the entity name, model and version. It
 * hands that name to the Meta and Payload builders, so the local swidtag URI and the rimel file
 * path share it. The root SoftwareIdentity element gathers the Entity, Meta and Payload children,
 * and the result is written as a declaration line followed by unindented XML. Fixed values come
 * from SwidTagConstants, and the class keeps no state between calls.
 */
using System;
using System.Xml.Linq;
using IXVEVO.PlatformCertificate.RIM.Swid.Creator.Constants;

namespace IXVEVO.PlatformCertificate.RIM.Swid.Creator
{
    public static class SwidTagGenerator
    {
        /// <summary>
        /// Returns the full tag text, or throws ArgumentException before any XML is built when a
        /// required string or the size is invalid.
        /// </summary>
        public static string GenerateSwidTag(
            string platformModel,
            string version,
            string platformManufacturer,
            string payloadFilePath,
            string uuid,
            string rimelHash,
            long size)
        {
            // payloadFilePath is not checked here. Each of the other five strings must be
            // non-empty, so null and "" are rejected alike.
            if (string.IsNullOrEmpty(platformModel) ||
                string.IsNullOrEmpty(version) ||
                string.IsNullOrEmpty(platformManufacturer) ||
                string.IsNullOrEmpty(uuid) ||
                string.IsNullOrEmpty(rimelHash))
            {
                throw new ArgumentException("Platform model, version, manufacturer and uuid string must not be null or empty.");
            }

            // Zero is rejected as well as negative values, so the File element's size is at least
            // 1.
            if (size <= 0)
            {
                throw new ArgumentException("Size must be a positive value.");
            }

            string baseFileName = GenerateBaseFileName(platformModel, version);
            var rootElement = CreateSoftwareIdentityElement(
                platformModel,
                version,
                platformManufacturer,
                payloadFilePath,
                baseFileName,
                uuid,
                rimelHash,
                size);

            // The declaration carries version 1.0, UTF-8 encoding and standalone "no".
            var swidTagDocument = new XDocument(new XDeclaration("1.0", "UTF-8", "no"), rootElement);

            // XDocument.ToString leaves out the declaration, so it is prepended by hand.
            // DisableFormatting keeps the body on one line without indentation, and the line break
            // between the two parts follows the host platform.
            return swidTagDocument.Declaration + Environment.NewLine +
                   swidTagDocument.ToString(SaveOptions.DisableFormatting);
        }

        private static XElement CreateSoftwareIdentityElement(
            string platformModel,
            string version,
            string platformManufacturerStr,
            string payloadFilePath,
            string baseFileName,
            string uuid,
            string rimelHash,
            long size)
        {
            // The xmlns:ns2 attribute binds ns2 to the ISO namespace, so this element and its
            // ISO-namespace children are written with the ns2 prefix rather than a default
            // namespace. Plain attributes such as name and tagId stay unqualified, while lang goes
            // into the reserved xml namespace and prints as xml:lang.
            return new XElement(
                XName.Get(SwidTagConstants.ElementSoftwareIdentity, SwidTagConstants.NamespaceIso),
                new XAttribute(XNamespace.Xmlns + SwidTagConstants.PrefixNs2, SwidTagConstants.NamespaceIso),
                new XAttribute(SwidTagConstants.KeyCorpus, SwidTagConstants.DefaultCorpus),
                new XAttribute(SwidTagConstants.KeyName, platformModel),
                new XAttribute(SwidTagConstants.KeyPatch, SwidTagConstants.DefaultPatch),
                new XAttribute(SwidTagConstants.KeySupplemental, SwidTagConstants.DefaultSupplemental),
                new XAttribute(SwidTagConstants.KeyTagId, uuid),
                new XAttribute(SwidTagConstants.KeyTagVersion, SwidTagConstants.DefaultTagVersion),
                new XAttribute(SwidTagConstants.KeyVersion, version),
                new XAttribute(SwidTagConstants.KeyVersionScheme, SwidTagConstants.DefaultVersionScheme),
                new XAttribute(XNamespace.Xml + SwidTagConstants.KeyLang, SwidTagConstants.DefaultLang),
                CreateEntityElement(),
                CreateMetaElement(platformModel, version, platformManufacturerStr, baseFileName),
                CreatePayloadElement(baseFileName, rimelHash, size));
        }


        /// <summary>
        /// All attributes here are constants, so every generated tag names the same creator, regid
        /// and roles.
        /// </summary>
        private static XElement CreateEntityElement()
        {
            return new XElement(
                XName.Get(SwidTagConstants.ElementEntity, SwidTagConstants.NamespaceIso),
                new XAttribute(SwidTagConstants.KeyName, SwidTagConstants.DefaultEntityName),
                new XAttribute(SwidTagConstants.KeyRegId, SwidTagConstants.DefaultRegId),
                new XAttribute(SwidTagConstants.KeyRole, SwidTagConstants.DefaultRole));
        }

        private static XElement CreateMetaElement(
            string platformModel,
            string version,
            string platformManufacturerStr,
            string baseFileName)
        {
            string pcUriLocalFileName = $"{baseFileName}.swidtag";
            string pcUriLocal = $"{SwidTagConstants.DefaultPcUriLocalPrefix}{pcUriLocalFileName}";
            // The n8060 and rim prefixes are declared on Meta itself, so the NIST product
            // attribute and the rim-qualified attributes below are written with those prefixes.
            // platformModel fills both product and platformModel, and version also serves as
            // firmwareVersion.
            return new XElement(
                XName.Get(SwidTagConstants.ElementMeta, SwidTagConstants.NamespaceIso),
                new XAttribute(XNamespace.Xmlns + SwidTagConstants.PrefixNist, SwidTagConstants.NamespaceNist),
                new XAttribute(XNamespace.Xmlns + SwidTagConstants.PrefixRim, SwidTagConstants.NamespaceRim),
                new XAttribute(XName.Get(SwidTagConstants.KeyProduct, SwidTagConstants.NamespaceNist), platformModel),
                new XAttribute(XName.Get(SwidTagConstants.KeyBindingSpec, SwidTagConstants.NamespaceRim), SwidTagConstants.DefaultBindingSpec),
                new XAttribute(XName.Get(SwidTagConstants.KeyBindingSpecVersion, SwidTagConstants.NamespaceRim), SwidTagConstants.DefaultBindingSpecVersion),
                new XAttribute(XName.Get(SwidTagConstants.KeyFirmwareManufacturerStr, SwidTagConstants.NamespaceRim), SwidTagConstants.DefaultEntityName),
                new XAttribute(XName.Get(SwidTagConstants.KeyFirmwareVersion, SwidTagConstants.NamespaceRim), version),
                new XAttribute(XName.Get(SwidTagConstants.KeyPcUriGlobal, SwidTagConstants.NamespaceRim), SwidTagConstants.DefaultPcUriGlobal),
                new XAttribute(XName.Get(SwidTagConstants.KeyPcUriLocal, SwidTagConstants.NamespaceRim), pcUriLocal),
                new XAttribute(XName.Get(SwidTagConstants.KeyPlatformManufacturerId, SwidTagConstants.NamespaceRim), SwidTagConstants.DefaultPlatformManufacturerId),
                new XAttribute(XName.Get(SwidTagConstants.KeyPlatformManufacturerStr, SwidTagConstants.NamespaceRim), platformManufacturerStr),
                new XAttribute(XName.Get(SwidTagConstants.KeyPlatformModel, SwidTagConstants.NamespaceRim), platformModel),
                new XAttribute(XName.Get(SwidTagConstants.KeyPayloadType, SwidTagConstants.NamespaceRim), SwidTagConstants.DefaultPayloadTypeValue));
        }


        /// <summary>
        /// The File element names the rimel under the rim manifest folder, using the same base name
        /// as Meta's local URI. It records the caller's hash and size unchanged.
        /// </summary>
        private static XElement CreatePayloadElement(string baseFileName, string fileHash, long size)
        {
            string rimFileName = $"{baseFileName}.rimel";
            string rimReferenceManifestInTagLib = $"{SwidTagConstants.DefaultRimelPathPrefix}{rimFileName}"; 
            XNamespace ns = SwidTagConstants.NamespaceIso;
            XNamespace sha256NS = SwidTagConstants.NamespaceSha256;
            XNamespace xsi = SwidTagConstants.NamespaceXsi;

            // xsi is declared on Directory, so both Directory's type and the nested File's type
            // print as xsi:type. The SHA256 prefix declared on File qualifies the hash attribute.
            return new XElement(ns + SwidTagConstants.ElementPayload,
                new XElement(ns + SwidTagConstants.ElementDirectory,
                    new XAttribute(XNamespace.Xmlns + SwidTagConstants.PrefixXsi, xsi),
                    new XAttribute(SwidTagConstants.KeyName, SwidTagConstants.DefaultDirectoryName),
                    new XAttribute(xsi + SwidTagConstants.KeyType, SwidTagConstants.DefaultDirectoryType),
                    new XElement(ns + SwidTagConstants.ElementFile,
                        new XAttribute(XNamespace.Xmlns + SwidTagConstants.PrefixSha256, sha256NS),
                        new XAttribute(XName.Get(SwidTagConstants.KeySupportRimFormat, SwidTagConstants.NamespaceRim), SwidTagConstants.DefaultSupportRimFormatValue),
                        new XAttribute(sha256NS + SwidTagConstants.KeyHash, fileHash),
                        new XAttribute(SwidTagConstants.KeyName, rimReferenceManifestInTagLib),
                        new XAttribute(SwidTagConstants.KeySize, size),
                        new XAttribute(xsi + SwidTagConstants.KeyType, SwidTagConstants.DefaultFileType)
                    )
                )
            );
        }

        /// <summary>
        /// Joins the entity name, model and version with dots, then removes spaces. Only the space
        /// character is removed, so tabs and other characters stay. Because the entity name ends in
        /// a period, that joint gets two dots: "IXVEVO Inc." with model "Elite Book" and version
        /// "1.0" yields "IXVEVOInc..EliteBook.1.0".
        /// </summary>
        private static string GenerateBaseFileName(string platformModel, string version)
        {
            string concat = $"{SwidTagConstants.DefaultEntityName}.{platformModel}.{version}";
            return concat.Replace(" ", "");
        }
    }
}
