/*
 * Gathers one policy identifier and any number of qualifiers, then turns them into a single
 * BouncyCastle PolicyInformation. Callers set the identifier and add qualifiers in the order they
 * should appear, then call Build.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.TCG.Extension
{
    [ExcludeFromCodeCoverage]
    internal class PolicyInformationFactory
    {
        private readonly List<PolicyQualifierInfo> _qualifiers; 
        private DerObjectIdentifier _oid;

        public PolicyInformationFactory()
        {
            _oid = null;
            _qualifiers = new List<PolicyQualifierInfo>();
        }
        internal void PolicyIdentifier(DerObjectIdentifier oid)
        {
            // A second call replaces the earlier identifier; qualifiers already added are kept.
            this._oid = oid;
        }

        internal void AddQualifier(string type, Asn1Encodable value)
        {
            // The type string is parsed as a dotted OID, so the qualifier kind is fixed here
            // rather than in Build.
            _qualifiers.Add(new PolicyQualifierInfo(new DerObjectIdentifier(type),
                value));
        }


        /// <summary>
        /// All qualifiers go into one SEQUENCE in the order they were added; with none, the
        /// sequence is empty.
        /// </summary>
        internal PolicyInformation Build()
        {
            return new PolicyInformation(_oid, new DerSequence(_qualifiers.ToArray()));
        }

    }
}
