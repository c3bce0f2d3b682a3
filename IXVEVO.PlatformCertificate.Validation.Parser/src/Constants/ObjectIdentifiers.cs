namespace IXVEVO.PlatformCertificate.Validation.Parser.Constants
{
    /// <summary>
    /// Object Identifier (OID) Ref: http://oid-info.com/
    /// </summary>
    public static class ObjectIdentifiers
    {
        // Registration Procedures: http://oid-info.com/assignments.htm

        #region Assigned by joint ISO/ITU-T for their use, and further standards
        public const string JointIsoItuT = "2";

        #region Assigned by joint ISO/ITU-T for use by itself in deriving new OIDs
        /// <summary>
        /// http://oid-info.com/get/2.5
        /// </summary>
        public const string Ds = JointIsoItuT + ".5";

        /// <summary>
        /// http://oid-info.com/get/2.5.29
        /// </summary>
        public const string CertificateExtension = Ds + ".29";

        /// <summary>
        /// http://oid-info.com/get/2.5.29.14
        /// </summary>
        public const string SubjectKeyIdentifier = CertificateExtension + ".14";

        /// <summary>
        /// http://oid-info.com/get/2.5.29.17
        /// </summary>
        public const string SubjectAlternativeName = CertificateExtension + ".17";

        /// <summary>
        /// http://oid-info.com/get/2.5.29.31
        /// </summary>
        public const string CrlDistributionPoints = CertificateExtension + ".31";

        /// <summary>
        /// http://oid-info.com/get/2.5.29.32
        /// </summary>
        public const string CertificatePolicies = CertificateExtension + ".32";

        /// <summary>
        /// http://oid-info.com/get/2.5.29.35
        /// </summary>
        public const string AuthorityKeyIdentifier = CertificateExtension + ".35";
        #endregion
        #endregion

        #region Assigned by ISO for its own use and further assignments
        /// <summary>
        /// http://oid-info.com/get/1
        /// </summary>
        public const string Iso = "1";

        #region Arc for International Organizations
        /// <summary>
        /// http://oid-info.com/get/1.3
        /// </summary>
        public const string IdentifierOrganization = Iso + ".3";

        #region Arc for US Department of Defense
        /// <summary>
        /// http://oid-info.com/get/1.3.6
        /// </summary>
        public const string Dod = IdentifierOrganization + ".6";

        #region Arc for Internet
        /// <summary>
        /// http://oid-info.com/get/1.3.6.1
        /// </summary>
        public const string Internet = Dod + ".1";

        #region Arc for security
        /// <summary>
        /// http://oid-info.com/get/1.3.6.1.5
        /// </summary>
        public const string Security = Internet + ".5";

        #region Arc for security mechanisms
        /// <summary>
        /// http://oid-info.com/get/1.3.6.1.5.5
        /// </summary>
        public const string Mechanisms = Security + ".5";
        #endregion

        #region Arc for Public Key Infrastructure (X.509)
        /// <summary>
        /// http://oid-info.com/get/1.3.6.1.5.5.7
        /// </summary>
        public const string Pkix = Mechanisms + ".7";

        /// <summary>
        /// http://oid-info.com/get/1.3.6.1.5.5.7.1
        /// </summary>
        public const string Pe = Pkix + ".1";

        /// <summary>
        /// http://oid-info.com/get/1.3.6.1.5.5.7.1.1
        /// </summary>
        public const string AuthorityInfoAccess = Pe + ".1";
        #endregion
        #endregion
        #endregion
        #endregion
        #endregion
        #endregion
    }
}
