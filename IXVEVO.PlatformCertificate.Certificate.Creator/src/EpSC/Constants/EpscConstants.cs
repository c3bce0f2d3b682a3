/*
 * Holds fixed EpSC values as compile-time constants: an error message template and, grouped by
 * record, tags, sizes, version and flag bytes, and hash strings. Strings hold hexadecimal text,
 * while the byte[] fields of Ecr1 hold raw bytes, so one side must be converted before comparing.
 * EcrAditionalConstants holds other values for fields that also appear in the Ecr0 and Ecr1
 * groups.
 */
using System;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.EpSC.Constants
{
    public static class EpscConstants
    {
        /// <summary>
        /// A message template with one named placeholder, {Error}, in the form taken by the
        /// template overloads of ILoggerAdapter.
        /// </summary>
        public const string EpscErrorMessage = "Failed to add EpSC information: {Error}";

        public static class Ecr0Constants
        {
            public const string Tag = "4BA5F0E9";
            public const string Size = "9800";
            public const byte Version = 0x00;
            /// <summary>
            /// A separate constant from EcrAditionalConstants.Ecr0Lifecycle, which is 0x06.
            /// </summary>
            public const byte Lifecycle = 0x66;
            /// <summary>
            /// Differs from RomHashQs1 in EcrAditionalConstants; the two strings are separate
            /// constants.
            /// </summary>
            public const string RomHashQs2 = "932CCF627DAFE67A8A9C3442838DF4646A8B9314690CCBCFD77346437ACE74EE01476D9B67225C5DBA5B49FB2008824E78371D6F8A1C869AD559827B43902447";
            public const string L0Hash = "98D5D0EB69D238D93DAF65D4CECE3513FE7B359E2197712220C152C31E399D721FBB39B100FF4614F5DE2475397C2211D3A88B8A487B05EDDE88EC4FD3202F84";
            /// <summary>
            /// Acr0 has its own tag, size and version constants alongside those of Ecr0.
            /// </summary>
            public const string Acr0Tag = "495A5D7E";
            public const string Acr0Size = "1000";
            public const byte Acr0Version = 0x00;
            public const byte Acr0JtagEnable1 = 0x66;
            public const byte Acr0JtagEnable2 = 0x06;
            public const byte Acr0UdsWrProtect = 0x0F;
            public const byte Acr0UdvWrProtect = 0xFF;
            public const byte Acr0L0bypass = 0xF0;
            /// <summary>
            /// Three fields share 0x3A but are separate constants, so each can change without the
            /// others.
            /// </summary>
            public const byte Acr0UdsValid = 0x3A;
            public const byte Acr0UdvValid = 0x3A;
            public const byte Acr0L0hmacValid = 0x3A;
            public const byte Acr0TestInterface = 0x66;
        }

        public static class Ecr1Constants
        {
            public const string Tag = "5C363539";
            public const string Size = "2C01";
            public const byte Version = 0x00;
            /// <summary>
            /// A separate constant from EcrAditionalConstants.Ecr1AuthConfig, which is 0x01.
            /// </summary>
            public const byte AuthConfig = 0x03;
            public const byte HeaderVersion = 0x01;
            /// <summary>
            /// Reserved is hex text, whereas Version and HeaderVersion are single bytes.
            /// </summary>
            public const string Reserved = "000000";
            /// <summary>
            /// Differs from EcrAditionalConstants.Ecr1RsaPubKey1Hash.
            /// </summary>
            public const string RsaPubKey1Hash = "E105B01F256503B451D07520C972C50461058AC0B29B832158EEF5F64C28A57965DA4D43A1C1BE598966B7F505D83E25";
            public const string RsaPubKey2Hash = "2F112A22CD606F028D7AA7D39524A6DEF5E4E98A98F2AA5B3F40D06308A55299CA77F3082A06CEA37271433F864EFD53";
            public const string HssPubKey1Hash = "E2A77D099537FE741E0E7380938536A4953D54A44FC3328F9FD4F213D512F641B3D91C6DE08B880B85320DFC3FC8182E";
            public const string HssPubKey2Hash = "87C7E7FDE67656201822E77A42E73A4A7C73F52D386E3B83AD4491586E3B7D2498FB177F26FE48B9EBEE86903673AC8E";
            /// <summary>
            /// HssPubKey2Hash and hssL2Prod0 hold identical text but are separate constants, so
            /// editing one leaves the other unchanged.
            /// </summary>
            public const string hssL2Prod0 = "87C7E7FDE67656201822E77A42E73A4A7C73F52D386E3B83AD4491586E3B7D2498FB177F26FE48B9EBEE86903673AC8E";
            public const string hssL2Prod1 = "D3072EFAE5E76398F5BAF41B6570D65F273607C2A3D2F5078FD736EA214397232E30C0029F67243ED607D85B570CADBB";
            public const string hssL2Prod2 = "D7518E3F749F0DABE636E497C3D8ED7F6D7375AD18984BDBD874DC191E9F46015032725F36A21FF5B20C633F78A7C22A";
            public const string Size2 = "CC00";
        }

        /// <summary>
        /// Each field repeats a field name from the groups above with an Ecr0 or Ecr1 prefix, or
        /// pairs with one by a Qs1 or Test suffix, and holds a different value.
        /// </summary>
        public static class EcrAditionalConstants
        {
            public const byte Ecr0Lifecycle = 0x06;
            public const string RomHashQs1 =
                "FE561A3E5C5B4B7F73D22D9394C2471B5D7E458E84EA37CC28384DBC7233CE9704F5DF568DAC068BAA8C126DBC5DD56D1FE67DEF85D2E00F27233D6CCB9CF393";
            public const string Ecr1RsaPubKey1Hash =
                "5FD0BC630AA8B4E263FF9D2CEF153EDF2B177E2F20131AFA46AB4B187D3D8A13BA6975CCF00D559EC9D602B5252D11C4";
            public const byte Ecr1AuthConfig = 0x01;
            public const string Ecr1HssL2Test0 =
                "B530DC39613EBD0B3FA0AF73666D989BB1979384D5FC309A8A4F0C009F3D0AF2D1DFEE84AE151929606B2E57B5842909";
            public const string Ecr1HssL2Test1 =
                "20C7D5196975D428E5314AE4B0E5DAF28D94EB57B02A5E133C24E68C11E32D6596F3D3371CFE9E058B8C80CB59381F0E";
            public const string Ecr1HssL2Test2 =
                "A4301DDA69FDD168B291390731B345AF6E59C9BFE860A47D999050B0955392E8C2F0712D70D6123D08E0CCBE134D75D3";
        }
    }
}
