/*
 * Wraps three functions of the Windows TPM Base Services library, tbs.dll, behind
 * ITbsWrapperService so callers can be given a substitute. Each method passes its arguments
 * straight to the native call and returns the TbsResult unchanged. The context from
 * CreateTbsContextHandle is the handle the other two methods take, and CloseTbsContextHandle
 * releases it.
 */
using IXVEVO.PlatformCertificate.Validation.Collector.TPM.Constants;
using IXVEVO.PlatformCertificate.Validation.Collector.TPM.Models;

using System.Runtime.InteropServices;

namespace IXVEVO.PlatformCertificate.Validation.Collector.TPM.Services
{
    public class TbsWrapperService : ITbsWrapperService
    {
        public TbsResult CloseTbsContextHandle(nuint context)
        {
            return NativeMethods.TbsipContextClose(context);
        }

        public TbsResult CreateTbsContextHandle(ref TbsContextParams contextParams, ref nuint context)
        {
            return NativeMethods.TbsiContextCreate(ref contextParams, ref context);
        }

        /// <summary>
        /// outBufferSize goes in as the capacity of outBuffer and comes back as the number of bytes
        /// the call wrote.
        /// </summary>
        public TbsResult GetOwnerAuthorization(nuint context, TbsOwnerAuthType ownerAuthType, byte[] outBuffer, ref uint outBufferSize)
        {
            return NativeMethods.TbsiGetOwnerAuth(context, ownerAuthType, outBuffer, ref outBufferSize);
        }

        internal static class NativeMethods
        {

            [DllImport("tbs.dll", EntryPoint = "Tbsi_Context_Create", CharSet = CharSet.Unicode)]
            internal static extern TbsResult TbsiContextCreate(
            ref TbsContextParams contextParams, // Context parameters
            ref nuint context // Context of the TPM
            );

            [DllImport("tbs.dll", EntryPoint = "Tbsip_Context_Close", CharSet = CharSet.Unicode)]
            internal static extern TbsResult TbsipContextClose(nuint context);


            /// <summary>
            /// SizeParamIndex 3 points the marshaller at outBufferSize for the array length, and
            /// the U4 attribute passes the enum as a 32-bit unsigned value.
            /// </summary>
            [DllImport("tbs.dll", EntryPoint = "Tbsi_Get_OwnerAuth", CharSet = CharSet.Unicode)]
            internal static extern TbsResult TbsiGetOwnerAuth(
                    nuint context, // [in] TBS_HCONTEXT hContext
                    [In, MarshalAs(UnmanagedType.U4)]
                    TbsOwnerAuthType ownerAuthType, // [in] tpmOwnerAuth
                    [In, Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 3)] byte[] outBuffer, // [out] AuthValue
                    ref uint outBufferSize // [in, out] AuthValueSize
                    );

        }
    }
}
