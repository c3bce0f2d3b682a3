using System;
using System.Runtime.InteropServices;

namespace IXVEVO.ExternalDisplayControl.DigitalSignature
{
    /// <summary>
    /// The WINTRUST_DATA passed to WinVerifyTrust for one file, verified without UI and with
    /// revocation checks off. cbStruct must hold the marshalled size.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct WintrustData
    {
        public uint cbStruct;
        public IntPtr pPolicyCallbackData;
        public IntPtr pSIPClientData;
        public UiChoice dwUIChoice;
        public RevocationCheckFlags fdwRevocationChecks;
        public UnionChoice dwUnionChoice;
        public IntPtr pFile;
        public StateAction dwStateAction;
        public IntPtr hWVTStateData;
        public IntPtr pwszURLReference;
        public uint dwProvFlags;
        public UiContext dwUIContext;
        public IntPtr pSignatureSettings;

        /// <summary>
        /// The file info is copied to unmanaged memory that WinVerifyTrust reads through pFile, in
        /// both the verify and the close call; the small block is not freed.
        /// </summary>
        public WintrustData(WintrustFileInfo fileInfo)
        {
            cbStruct = (uint)Marshal.SizeOf(typeof(WintrustData));
            pPolicyCallbackData = IntPtr.Zero;
            pSIPClientData = IntPtr.Zero;
            dwUIChoice = UiChoice.NoUi;
            fdwRevocationChecks = RevocationCheckFlags.None;
            dwUnionChoice = UnionChoice.File;
            pFile = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WintrustFileInfo)));
            Marshal.StructureToPtr(fileInfo, pFile, false);
            dwStateAction = StateAction.Verify;
            hWVTStateData = IntPtr.Zero;
            pwszURLReference = IntPtr.Zero;
            dwProvFlags = 0;
            dwUIContext = UiContext.Execute;
            pSignatureSettings = IntPtr.Zero;
        }
    }
}
