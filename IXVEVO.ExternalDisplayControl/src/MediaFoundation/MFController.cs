/*
 * Static Media Foundation helpers: enumerating video capture devices, choosing a device media
 * profile, and creating or releasing a COM object. GetSupportedMediaProfileIndex opens the device
 * briefly and tests each media type of its first stream with TryMediaType against 640×360, 30 fps,
 * YUY2. It stores the first matching index on the MFDevice for SetStreaming to select.
 */
using IXVEVO.ExternalControl.Log;
using MediaFoundation;
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace IXVEVO.ExternalDisplayControl.MediaFoundation
{
    public static class MFController
    {
        public static MFDevice[] GetDevices()
        {
            return MFDevice.GetDevicesOfCat(CLSID.MF_DEVSOURCE_ATTRIBUTE_SOURCE_TYPE_VIDCAP_GUID);
        }

        public static object CoCreateInstance(System.Guid clsid)
        {
            // Resolves the COM type registered for clsid and creates it through Activator, which
            // performs COM activation.
            return Activator.CreateInstance(Type.GetTypeFromCLSID(clsid));
        }

        public static bool GetSupportedMediaProfileIndex(MFDevice mfDevice, ILogger logger)
        {
            bool returnValue = false;
            using (ComReleaser releaser = new ComReleaser())
            {
                MF.CreateVideoDeviceSource(mfDevice.DevicePath, out IMFMediaSource _source);
                releaser.Add(_source);
                _source.CreatePresentationDescriptor(out var pd);
                releaser.Add(pd);
                pd.GetStreamDescriptorCount(out var sd_count);
                pd.GetStreamDescriptorByIndex(0, out var _, out var sd);
                releaser.Add(sd);
                sd.GetMediaTypeHandler(out var typeHandler);
                releaser.Add(typeHandler);
                typeHandler.GetMediaTypeCount(out var count);
                // Stops at the first match; with no match, MediaProfileIndex is left unchanged and
                // false is returned.
                for (int i = 0; i < count; i++)
                {
                    typeHandler.GetMediaTypeByIndex(i, out var mt);
                    if (TryMediaType(mt,640,360,30, "[YUY2]",logger) == HResult.S_OK)
                    {
                        // Success, nothing more to do
                        mfDevice.MediaProfileIndex = i;
                        returnValue = true;
                        break;
                    }

                }
                // The temporary source is shut down before the releaser drops its COM references.
                _source.Shutdown();
            }
            return returnValue;
           
        }

        private static HResult TryMediaType(IMFMediaType mediaType, int fWidth, int fHeight,int fps, string name,ILogger logger)
        {
            try
            {
                // Frame size packs the width in the high 32 bits and the height in the low 32, so
                // 640×360 reads as 0x0000028000000168; frame rate packs numerator over denominator
                // the same way.
                mediaType.GetUINT64(MFAttributesClsid.MF_MT_FRAME_SIZE, out var res);
                mediaType.GetUINT64(MFAttributesClsid.MF_MT_FRAME_RATE, out var fr);
                mediaType.GetGUID(MFAttributesClsid.MF_MT_SUBTYPE, out var subtype);
                uint Width = (uint)(res >> 32);
                uint Height = (uint)(res & 0xffffffff);
                uint Nume = (uint)(fr >> 32);
                uint Deno = (uint)(fr & 0xffffffff);
                logger?.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, $"MFController:MediaType Info from Camera:{Width}x{Height}@Framerate:{Nume/Deno} Type:{GetTypeName(subtype)}");
                
                // The rate is compared by integer division, so 30000/1001 gives 29 and does not
                // match 30. A zero denominator throws, and the catch then returns S_FALSE, as it
                // does for any missing attribute.
                if (Width == fWidth &&
                   Height == fHeight &&
                   (Nume/Deno)   == fps &&
                   GetTypeName(subtype) == name
                   )
                {
                    logger?.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, $"MFController:MediaType set to Camera : {Width}x{Height}@Frame rate: {Nume/Deno} Type:{GetTypeName(subtype)}");
                    return HResult.S_OK;
                }
            }
            catch(Exception ex)
            {
                logger?.LogException(ex);
            }

            return HResult.S_FALSE;
        }

        /// <summary>
        /// Finds the public static Guid field of MFMediaType equal to subType and returns its name
        /// in brackets, such as "[YUY2]", or null when none matches.
        /// </summary>
        private static string GetTypeName(Guid subType)
        {
            var fields = typeof(MFMediaType).GetFields(BindingFlags.Public | BindingFlags.Static);
            foreach (var fld in fields)
            {
                if (fld.FieldType == typeof(Guid) && ((Guid)fld.GetValue(null)) == subType)
                {
                    return "[" + fld.Name + "]";
                }
            }

            return null;
        }

        /// <summary>
        /// Takes the reference by ref so the caller's variable is cleared after release; null is
        /// ignored.
        /// </summary>
        public static void ReleaseInstance<T>(ref T com) where T : class
        {
            if (com != null)
            {
                Marshal.ReleaseComObject(com);
                com = null;

            }
        }
    }
}
