/*
 * Declares two option enums and a plain struct holding a timestamp, a purpose string, and byte
 * arrays Data and Meta1 through Meta4.
 */
using System;
using System.Security;

namespace IXVEVO.CMSLHelper
{
    public enum ErrorHandling
    {
        Fail = 0,
        LogAndContinue = 1,
    }

    public enum PrivilegeState
    {
        Enabled = 0,
        Disabled = 1,
    }

    public struct PortableFileFormat
    {
        public DateTime timestamp;
        public string purpose;
        public byte[] Data;
        public byte[] Meta1;
        public byte[] Meta2;
        public byte[] Meta3;
        public byte[] Meta4;
    }
}
