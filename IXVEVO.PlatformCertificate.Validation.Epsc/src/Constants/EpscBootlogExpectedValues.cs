using System;
using System.Collections.Generic;

namespace IXVEVO.PlatformCertificate.Validation.Epsc.Constants
{
    /// <summary>
    /// Expected field values for EPSC Bootlog Evidence tests
    /// </summary>
    internal static class EpscBootlogExpectedValues
    {
        /// <summary>
        /// Called only from static field initializers, which run in textual order.
        /// ValidHssPubKey2Hashes must stay above KnownPublicKeys, whose keys index into it. If it
        /// were moved below, it would still be null there and the type initializer would throw. Any
        /// exception here, such as one from a bad hex string, surfaces as
        /// TypeInitializationException on first use of the class, and no expected value can then be
        /// read. The BitConverter round trip in KnownPublicKeys gives back the same 96 uppercase
        /// hex digits that went in.
        /// </summary>
        private static byte[] HexToByteArray(string hex)
        {
            // Checked before sizing the array because Length / 2 truncates: "ABC" would give one
            // byte and silently drop the final "C". Null input throws NullReferenceException on
            // Length. An empty string passes and yields an empty array.
            if (hex.Length % 2 != 0)
                throw new ArgumentException("Hex string must have an even length", nameof(hex));
            // One byte per two hex digits. The 96-digit SHA-384 hashes become 48 bytes, the
            // 128-digit ROM and L0 hashes become 64 bytes, and "4BA5F0E9" becomes 4 bytes.
            byte[] bytes = new byte[hex.Length / 2];
            // Digits are read left to right and kept in that order, with no byte swapping: "9800"
            // gives { 0x98, 0x00 } and "2C01" gives { 0x2C, 0x01 }. Upper and lower case digits
            // both parse, and any other character throws FormatException. InvariantCulture keeps
            // parsing independent of the machine's culture.
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = byte.Parse(hex.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture);
            // The array goes straight into a static readonly field and is shared by every reader.
            // Readonly fixes only the reference, so writing into its elements would change the
            // expected value for all later checks.
            return bytes;
        }

        /// <summary>
        /// Known EPSC Claims Signing Cert HSS-PUBKEY2 hashes (SHA-384)
        /// </summary>
        internal static readonly IReadOnlyList<byte[]> ValidHssPubKey2Hashes = new[]
        {
            HexToByteArray("87C7E7FDE67656201822E77A42E73A4A7C73F52D386E3B83AD4491586E3B7D2498FB177F26FE48B9EBEE86903673AC8E"),
            HexToByteArray("D3072EFAE5E76398F5BAF41B6570D65F273607C2A3D2F5078FD736EA214397232E30C0029F67243ED607D85B570CADBB"),
            HexToByteArray("D7518E3F749F0DABE636E497C3D8ED7F6D7375AD18984BDBD874DC191E9F46015032725F36A21FF5B20C633F78A7C22A")
        };

        /// <summary>
        /// Known EpSC public keys indexed by key hash
        /// </summary>
        internal static readonly IReadOnlyDictionary<string, string> KnownPublicKeys =
            new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                // EPSC RSA-PUBKEY1: Hash: E105B01F256503B451D07520C972C50461058AC0B29B832158EEF5F64C28A57965DA4D43A1C1BE598966B7F505D83E25
                ["E105B01F256503B451D07520C972C50461058AC0B29B832158EEF5F64C28A57965DA4D43A1C1BE598966B7F505D83E25"] =
                    "0BD0E8D65E074E4FD50E5159391F7C3885770E4DDBE388CCB9411EADDB68E0B7023B556902F7896C955BE28C992CF8DC1E841C0F23B5122A9D7677A622F89E12B771C29A4335BD6D25A03B800A082B2EAD285CD284DA4A7E7DC763DD8F0405DD11F9A0191C9E09E9C28F70B87D65EC41F54FEC7DB3B5E5F73C32401295F03E35F6549ACE98649A541F8856B4834DA6B646AE3F3004426934089F4BCE115D39ABC5320078C77DB5CE5C891EC25495B813B9B2053B368E94003A3411ADD6C3F1C7C53535839B7CF7C957AE34F2B8540B1B2DF077FA9D0785C79D125C426FBD8EB01DA899D052E7D599256BBD0D99A4F75CF9FDC887A660C78F53FF71261D86BF1E789877E38BBB5263DC6585D256E51E899DDD3193B7CB260782FC028FA538AC65FDE28B895799ADD3D68A98DE6AC41014E923C89800914D89A4845DA2CD18E1C5DB04FA64F190615CC97C333EFF16ED90DA716F1BFA5417A177BBDFB82799B210FA1E64FBEDDACE6A6290B419B2731890E8FBFA5F135E08CADBBB6CA8B0D0D3D6",

                // EPSC RSA-PUBKEY2: Hash: 2F112A22CD606F028D7AA7D39524A6DEF5E4E98A98F2AA5B3F40D06308A55299CA77F3082A06CEA37271433F864EFD53
                ["2F112A22CD606F028D7AA7D39524A6DEF5E4E98A98F2AA5B3F40D06308A55299CA77F3082A06CEA37271433F864EFD53"] =
                    "BF20F4D4F80069BD667E86CF7086BD78A242339E522E1A0807610B124DE18C247A65C0978E352E9E2DE9160F9FF96A826D97678BF905B21CF2B7D4082681DF55EEC357752D192ADA675F5C865652F269F6EDA5342331D4751F0248DE4B5D66986ACC5F7A5CBF4C672A7368EE4465A8FFE9DA8145DBE10531E169C882E1956566D4023FF71D717F3C60E6F8FAA8EFA6020DE59FCB8D8FBB96F50F4DBC9E1623499E0A2AA97445467FB813B85DDA3AA2DBC2347BBD332A00ADEA2E393E1937A48D072EEA7948E32CB522390B52587D635D6E8A3200DFF916C91F9BFE0E26C4394546B9ECEFAC104CDEF7A2E489D0EBF785383D2429DC27C0D2E7F24CB7A84DC98B4FC8A856E5875A0DA8EF244D04F0C358C7DE8A7C00C52C9995F89276A4ED154EBF883D6B0396793F0575FA7C5AC9C7F022BAD4D87B4E029F3D62249248DC0084AD31B6383A66A79430AB37634B345E84772DFD98E4D90D79BF2001EA9E1B48E090BEED0DB152E0BFB857F5298B01B1E0297004EFB4F57696C55D8EFA0083FFC8",

                // EPSC HSS-PUBKEY1: Hash: E2A77D099537FE741E0E7380938536A4953D54A44FC3328F9FD4F213D512F641B3D91C6DE08B880B85320DFC3FC8182E
                ["E2A77D099537FE741E0E7380938536A4953D54A44FC3328F9FD4F213D512F641B3D91C6DE08B880B85320DFC3FC8182E"] =
                    "0000000100000008000000021DB45CF413B5B401D8BBB4E0B9AB49F482A1B835AA26D61510877944765F60C8637EAE3444E13C5095D41A57AC2FBA3D",

                // EPSC Claims Signing Cert HSS-PUBKEY2: 87C7E7FDE67656201822E77A42E73A4A7C73F52D386E3B83AD4491586E3B7D2498FB177F26FE48B9EBEE86903673AC8E
                [BitConverter.ToString(ValidHssPubKey2Hashes[0]).Replace("-", "").ToUpper()] =
                    "000000010000000800000002080A80D5C70ECB0131E00DBDEF394AFCCC6182ACDE4687B9C723029F3264A45C6D08961BA83A40A8E6B39DEE2AFF2282",

                // EPSC Claims Signing Cert HSS-PUBKEY2: D3072EFAE5E76398F5BAF41B6570D65F273607C2A3D2F5078FD736EA214397232E30C0029F67243ED607D85B570CADBB
                [BitConverter.ToString(ValidHssPubKey2Hashes[1]).Replace("-", "").ToUpper()] =
                    "000000010000000800000002678E88CAF70663BC46E940838143B1F6BCCF58A4851A32DBE640C92D0BD0E43ADEA0B1B7FE1B6AC63BF00BF30C68CE29",

                // EPSC Claims Signing Cert HSS-PUBKEY2: D7518E3F749F0DABE636E497C3D8ED7F6D7375AD18984BDBD874DC191E9F46015032725F36A21FF5B20C633F78A7C22A
                [BitConverter.ToString(ValidHssPubKey2Hashes[2]).Replace("-", "").ToUpper()] =
                    "000000010000000800000002289CF666450F6E8BCE92A052A01C62A22A72C83860AC4147B29228EFFAD690B5A14C9A9B9A1116544DBFC87AB768BAE4",
            };

        /// <summary>
        /// Expected ECR0 field values based on EPSC documentation
        /// </summary>
        internal static class Ecr0
        {
            /// <summary>ECR0.version - ECR0 Version</summary>
            internal const byte Version = 0x00;
            
            /// <summary>ECR0.lifecycle - 102 = Development/Closed/VSM; 204 = Open; 153 = Closed/Secure/CM HSS</summary>
            internal const byte Lifecycle = 0x66;

            /// <summary>ECR0.tag - 4BA5F0E9</summary>
            internal static readonly byte[] Tag = HexToByteArray("4BA5F0E9");

            /// <summary>ECR0.size - Expected: 9800</summary>
            internal static readonly byte[] Size = HexToByteArray("9800");

            /// <summary>ECR0.romHash - Security/Lifecycle Exception Handler Unit → RomHashB2 → Evidence Claims → romHash</summary>
            internal static readonly byte[] RomHashB2 = HexToByteArray("932CCF627DAFE67A8A9C3442838DF4646A8B9314690CCBCFD77346437ACE74EE01476D9B67225C5DBA5B49FB2008824E78371D6F8A1C869AD559827B43902447");
            
            /// <summary>
            /// A second ECR0.romHash reference value beside RomHashB2. Both are 64 bytes, so only
            /// the content, not the length, tells them apart.
            /// </summary>
            internal static readonly byte[] RomHashB1 = HexToByteArray("FE561A3E5C5B4B7F73D22D9394C2471B5D7E458E84EA37CC28384DBC7233CE9704F5DF568DAC068BAA8C126DBC5DD56D1FE67DEF85D2E00F27233D6CCB9CF393");

            /// <summary>ECR0.L0Hash - Security/Lifecycle Exception Handler Unit → L0Hash → Evidence Claims → bootloader_hash</summary>
            internal static readonly byte[] L0Hash = HexToByteArray("98D5D0EB69D238D93DAF65D4CECE3513FE7B359E2197712220C152C31E399D721FBB39B100FF4614F5DE2475397C2211D3A88B8A487B05EDDE88EC4FD3202F84");
        }

        /// <summary>
        /// Expected ACR0 field values based on EPSC documentation
        /// </summary>
        internal static class Acr0
        {
            /// <summary>ACR0.version - ACR0 Version</summary>
            internal const byte Version = 0x00;
            
            /// <summary>ACR0.tag - 495A5D7E</summary>
            internal static readonly byte[] Tag = HexToByteArray("495A5D7E");

            /// <summary>ACR0.size - Expected: 1000</summary>
            internal static readonly byte[] Size = HexToByteArray("1000");

            /// <summary>ACR0.jtagEnable1</summary>
            internal const byte JtagEnable1 = 0x66;

            /// <summary>ACR0.jtagEnable2</summary>
            internal const byte JtagEnable2 = 0x06;

            /// <summary>ACR0.udsWrProtect - UDS Write Protect</summary>
            internal const byte UdsWrProtect = 0x0F;

            /// <summary>ACR0.udvWrProtect - UDV Write Protect</summary>
            internal const byte UdvWrProtect = 0xFF;

            /// <summary>ACR0.L0bypass - L0 Bypass</summary>
            internal const byte L0Bypass = 0xF0;

            /// <summary>ACR0.udsValid - UDSValid set to be valid</summary>
            internal const byte UdsValid = 0x3A;

            /// <summary>ACR0.udvValid - UDV Valid set to be valid</summary>
            internal const byte UdvValid = 0x3A;

            /// <summary>ACR0.L0hmacValid - L0 hmac valid</summary>
            internal const byte L0HmacValid = 0x3A;

            /// <summary>ACR0.testInterface</summary>
            internal const byte TestInterface = 0x66;
        }

        /// <summary>
        /// Expected ECR1 field values based on EPSC documentation
        /// </summary>
        internal static class Ecr1
        {
            /// <summary>ECR1.version - ECR1 version</summary>
            internal const byte Version = 0x00;

            /// <summary>ECR1.tag - ECR1 Tag</summary>
            internal static readonly byte[] Tag = HexToByteArray("5C363539");

            /// <summary>ECR1.size - Expected: 2C01</summary>
            internal static readonly byte[] Size = HexToByteArray("2C01");

            /// <summary>ECR1.authConfig - 00 HMAC config, 03 Digital Sig Config</summary>
            internal const byte AuthConfig = 0x03;

            /// <summary>ECR1.headerVersion - ECR1 Header version</summary>
            internal const byte HeaderVersion = 0x01;

            /// <summary>ECR1.Reserved</summary>
            internal static readonly byte[] Reserved = HexToByteArray("000000");

            /// <summary>ECR1.rsaPubKey1Hash - Assurance Unit → RSAPubKey1 → SHA384 → Hash</summary>
            internal static readonly byte[] RsaPubKey1Hash = HexToByteArray("E105B01F256503B451D07520C972C50461058AC0B29B832158EEF5F64C28A57965DA4D43A1C1BE598966B7F505D83E25");

            /// <summary>ECR1.rsaPubKey2Hash - Assurance Unit → RSAPubKey2 → SHA384 → Hash</summary>
            internal static readonly byte[] RsaPubKey2Hash = HexToByteArray("2F112A22CD606F028D7AA7D39524A6DEF5E4E98A98F2AA5B3F40D06308A55299CA77F3082A06CEA37271433F864EFD53");

            /// <summary>ECR1.hssPubKey1Hash - Assurance Unit → hssPubKey1 → SHA384 → Hash</summary>
            internal static readonly byte[] HssPubKey1Hash = HexToByteArray("E2A77D099537FE741E0E7380938536A4953D54A44FC3328F9FD4F213D512F641B3D91C6DE08B880B85320DFC3FC8182E");
        }
    }
}
