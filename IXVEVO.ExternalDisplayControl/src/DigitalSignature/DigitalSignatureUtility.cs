/*
 * Decides whether an executable is signed by an accepted organization and is trusted by Windows.
 * CheckSignature first reads the file's embedded signer certificate and looks for an O attribute
 * in its subject that matches a name decoded by AsciiIntEncoder from SignatureConstants. Only if
 * that succeeds does it call WinVerifyTrust through CertificateManager. The trust call copies a
 * GUID and a WintrustData block into unmanaged memory, which UnmanagedPointer frees when disposed.
 * Every failure, whether an exception or a false result, is logged and reported as false.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Diagnostics.Tracing;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using IXVEVO.DesktopPartition.Interop.Structures;

using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.Interops;

namespace IXVEVO.ExternalDisplayControl.DigitalSignature
{
    internal static class AsciiIntEncoder
    {
        /// <summary>
        /// Turns a space-separated list of decimal integers into text, four characters per integer.
        /// Blank tokens are skipped. Zero and negative values are dropped. If any token fails to
        /// parse or overflows Int32, the whole result is an empty string.
        /// </summary>
        internal static string AsciiToIntegerValue(string input)
        {
            var inputAscIIStrings = new List<int>();
            foreach (var inputChar in input.Split(' '))
            {
                if (inputChar.Trim() == "")
                {
                    continue;
                }
                try
                {
                    var item = Convert.ToInt32(inputChar);
                    if (item > 0)
                    {
                        inputAscIIStrings.Add(item);
                    }
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }
            return GetString(inputAscIIStrings.ToArray());
        }

        /// <summary>
        /// Emits each integer's bytes from most to least significant, so 0x41424344 becomes "ABCD".
        /// Zero bytes become '\0' characters, which is why callers trim them.
        /// </summary>
        private static string GetString(int[] integers)
        {
            var resultString = "";
            foreach (int item in integers)
            {
                int shifter = 24;
                for (int i = 0; i < 4; i++)
                {
                    int mask = 0xFF;
                    mask = mask << shifter;
                    int charinInt = item & mask;
                    // The shift is arithmetic and can bring sign bits into the value; the & 0xFF
                    // on the next line keeps only the wanted byte.
                    charinInt = charinInt >> shifter;
                    resultString = resultString + ((char)(charinInt & 0xFF)).ToString();
                    shifter = shifter - 8;
                }
            }
            return resultString;
        }
    }

    public class DigitalSignatureChecker
    {
        private readonly ILogger _logger;

        public DigitalSignatureChecker(ILogger logger)
        {
            this._logger = logger;
        }

        /// <summary>
        /// It first verifies the subject and then Trust chains of an exe file as IXVEVO is the signer.
        /// </summary>
        /// <param name="exePath">It accepts exePath</param>
        /// <returns></returns>
        public bool CheckSignature(string exePath)
        {
            try
            {
                // The && operator short-circuits, so the trust check runs only after the subject
                // check has passed. The log message uses only the text after the last backslash of
                // the path.
                if (CheckCertificateSubject(exePath) && CertificateManager.IsTrusted(exePath))
                {
                    _logger.WriteLog(EventLevel.Informational, $"{exePath.Split('\\').Last()}  is signed by IXVEVO & is trusted.");
                    return true;
                }
            }
            catch (Exception ex)
            {
                // An exception from either check is logged, and control then falls through to the
                // failure log and a false result.
                _logger.LogException(ex);
            }

            _logger.WriteLog(EventLevel.Error, $"{exePath.Split('\\').Last()}  verification failed!");
            return false;
        }

        /// <summary>
        /// Verifies the subject of ex
        /// </summary>
        /// <param name="exe">Exe Path</param>
        /// <returns></returns>
        private bool CheckCertificateSubject(string exe)
        {
            try
            {
                // If the file has no readable embedded signature this throws, and the catch below
                // turns that into false.
                X509Certificate2 certificate = new X509Certificate2(X509Certificate.CreateFromSignedFile(exe));

                if (!string.IsNullOrEmpty(certificate.SubjectName.Name))
                {
                    // Parsing has to be defined because some OEMs might add additional attributes in the Subject as we have observed in the past.
                    var validOrganizations = new List<string>()
                                            {
                                                AsciiIntEncoder.AsciiToIntegerValue(SignatureConstants.HpIncCertified).TrimEnd('\0'),
                                                AsciiIntEncoder.AsciiToIntegerValue(SignatureConstants.GenesysCertified).TrimEnd('\0')
                                            };

                    // Splits on commas that have an even number of double quotes after them, so
                    // commas inside quoted values stay intact: CN=A, O="X, Inc.", C=US gives three
                    // parts.
                    var DnPBreakRgx = new Regex(",(?=\\s*(?:[^\"]*\"[^\"]*\")*[^\"]*$)", RegexOptions.Compiled);
                    string[] dNParts = DnPBreakRgx.Split(certificate.SubjectName.Name);
                    // The match is not anchored at the start, so a part with a leading space such
                    // as " O=X" still matches. Surrounding quotes are left out of Value, and
                    // trailing whitespace is dropped.
                    var subjectAttributePattern = new Regex("(?<Name>[A-Z]+)(?:\\s*=\\s*)(?:(?:\"(?<Value>.*?)\")|(?<Value>.*?))(?:\\s*$)", RegexOptions.Compiled);
                    // Decoded names that are empty are skipped, so a failed decode can never match
                    // an empty O value.
                    return dNParts.Select(a => subjectAttributePattern.Match(a)).Any(match => (match.Success && match.Groups["Name"].Value.Equals("O", StringComparison.Ordinal) && validOrganizations.Any(x => !string.IsNullOrEmpty(x) && x.Equals(match.Groups["Value"].Value, StringComparison.Ordinal))));
                }
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }

            _logger.WriteLog(EventLevel.Error, "Certificate subject verification failed!");

            return false;
        }
    }

    internal static class CertificateManager
    {
        /// <summary>
        /// Runs the verification with no window handle, then calls again with StateAction.Close to
        /// release the state of the first call. The close call must come after the verify call, and
        /// only the result of the first call is returned.
        /// </summary>
        private static uint WinVerifyTrust(string fileName) 
        {
            Guid wintrustActionGenericVerifyV2 = new Guid(SignatureConstants.SignatureGuid);
            uint result;
            // Guid.Empty means no known subject is allocated, and the file is identified by its
            // path alone.
            using (WintrustFileInfo wintrustFileInfo = new WintrustFileInfo(fileName, Guid.Empty))
            using (var guidPtr = new UnmanagedPointer(Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Guid))), AllocMethod.HGlobal))
            using (var wvtDataPtr = new UnmanagedPointer(Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WintrustData))), AllocMethod.HGlobal))
            {
                WintrustData wintrustData = new WintrustData(wintrustFileInfo);
                IntPtr pGuid = guidPtr;
                IntPtr pData = wvtDataPtr;
                Marshal.StructureToPtr(wintrustActionGenericVerifyV2, pGuid, true);
                Marshal.StructureToPtr(wintrustData, pData, true);
                result = WinApi.WinVerifyTrust(IntPtr.Zero, pGuid, pData);
                wintrustData.dwStateAction = StateAction.Close;
                pData = wvtDataPtr;
                Marshal.StructureToPtr(wintrustData, pData, true);
                WinApi.WinVerifyTrust(IntPtr.Zero, pGuid, pData);
            }
            return result;
        }

        /// <summary>
        /// A result of 0 from WinVerifyTrust means the signature verified and its chain is trusted;
        /// any other code counts as not trusted.
        /// </summary>
        internal static bool IsTrusted(string fileName)
        {
            return CertificateManager.WinVerifyTrust(fileName) == 0U;
        }
    }

    internal struct WintrustFileInfo : IDisposable
    {
        public uint CbStruct;

        [MarshalAs(UnmanagedType.LPTStr)]
        public string PcwszFilePath;

        public IntPtr HFile;

        public IntPtr PgKnownSubject;

        public WintrustFileInfo(string fileName, Guid subject)
        {
            // The size is the marshalled size of this struct, which the native call uses to read
            // the structure.
            CbStruct = (uint)Marshal.SizeOf(typeof(WintrustFileInfo));
            PcwszFilePath = fileName;
            // Unmanaged memory is allocated here only for a non-empty GUID, and only then does
            // Dispose free anything.
            if (subject != Guid.Empty)
            {
                PgKnownSubject = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Guid)));
                Marshal.StructureToPtr(subject, PgKnownSubject, true);
            }
            else
            {
                PgKnownSubject = IntPtr.Zero;
            }
            HFile = IntPtr.Zero;
        }

        public void Dispose()
        {
            this.Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            if (PgKnownSubject != IntPtr.Zero)
            {
                Marshal.DestroyStructure(PgKnownSubject, typeof(Guid));
                Marshal.FreeHGlobal(PgKnownSubject);
            }
        }
    }

    /// <summary>
    /// Owns one unmanaged block and frees it with the method it was allocated with. Dispose is the
    /// normal path, and the finalizer is a fallback.
    /// </summary>
    internal sealed class UnmanagedPointer : IDisposable
    {
        private IntPtr mPtr;

        private readonly AllocMethod allocMethod;

        internal UnmanagedPointer(IntPtr ptr, AllocMethod method)
        {
            allocMethod = method;
            mPtr = ptr;
        }

        ~UnmanagedPointer()
        {
            Dispose(false);
        }

        private void Dispose(bool disposing)
        {
            if (mPtr != IntPtr.Zero)
            {
                switch (allocMethod)
                {
                    case AllocMethod.HGlobal:
                        Marshal.FreeHGlobal(mPtr);
                        break;
                    case AllocMethod.CoTaskMem:
                        Marshal.FreeCoTaskMem(mPtr);
                        break;
                }
                // Setting the pointer to zero makes any later Dispose or finalizer call do
                // nothing, so the block is never freed twice.
                mPtr = IntPtr.Zero;
            }
            if (disposing)
            {
                // Only an explicit Dispose suppresses finalization; the finalizer path passes
                // false.
                GC.SuppressFinalize(this);
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Lets the wrapper be passed directly where an IntPtr is expected; the wrapper keeps
        /// ownership of the memory.
        /// </summary>
        public static implicit operator IntPtr(UnmanagedPointer ptr)
        {
            return ptr.mPtr;
        }
    }

    public class SignatureConstants
    {
        /// <summary>
        /// Parsed into a Guid in CertificateManager and passed as the action identifier to
        /// WinVerifyTrust.
        /// </summary>
        public const string SignatureGuid = "{00AAC56B-CD44-11d0-8CC2-00C04FC295EE}";

        /// <summary>
        /// A space-separated decimal list that AsciiIntEncoder turns into an organization name,
        /// which is compared against the certificate subject's O attribute.
        /// </summary>
        public const string HpIncCertified = "1329416272 541683299 771751936";

        // IXVEVO generally has multiple OEMs that certify their firmware on behalf of IXVEVO
        public const string GenesysCertified = "1329416005 1313166169 1394625615 1195983660 541675075 771751936";
    }
}
