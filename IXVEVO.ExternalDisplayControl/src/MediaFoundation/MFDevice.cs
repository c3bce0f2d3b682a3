/*
 * Wraps one IMFActivate from device enumeration, together with its enumeration index, the media
 * profile index chosen for streaming, and its friendly name and symbolic link. The name and link
 * are read from the activator on first use and cached. GetDevicesOfCat builds the array, and
 * Dispose releases the activator.
 */
using MediaFoundation;
using System;
using System.Runtime.InteropServices;

namespace IXVEVO.ExternalDisplayControl.MediaFoundation
{
    public class MFDevice : IDisposable
    {
        public IMFActivate Activator
        {
            get { return _imfactivator; }
        }
        /// <summary>
        /// Stays 0 until MFController.GetSupportedMediaProfileIndex stores a matching index;
        /// SetStreaming selects the media type at this index.
        /// </summary>
        public int MediaProfileIndex { get; set; }
        public int Index { get; set; }
        public string Name
        {
            get
            {
                int size;
                if (_name == null)
                {
                    _imfactivator.GetAllocatedString(MFAttributesClsid.MF_DEVSOURCE_ATTRIBUTE_FRIENDLY_NAME, ref _name, out size);
                }
                return _name;
            }
        }

        public string DevicePath
        {
            get
            {
                int size;
                try
                {
                    // Read once and cached; a read that throws leaves an empty string, and with no
                    // activator the result is null. The path is lower-cased on every return.
                    if (string.IsNullOrEmpty(_devicePath))
                    {
                        _imfactivator?.GetAllocatedString(MFAttributesClsid.MF_DEVSOURCE_ATTRIBUTE_SOURCE_TYPE_VIDCAP_SYMBOLIC_LINK, ref _devicePath, out size);
                    }
                  

                }catch
                {
                    _devicePath = string.Empty;
                }
                return _devicePath?.ToLower();
            }
        }
        private string _name;
        private string _devicePath;
        private IMFActivate _imfactivator;

        public MFDevice() { }

        public MFDevice(IMFActivate activator, int index)
        {
            _imfactivator = activator;
            Index = index;
            _name = null;
            _devicePath = null;
        }

        public static MFDevice[] GetDevicesOfCat(Guid FilterCategory)
        {
            MFDevice[] array = null;
            HResult hr;
            IMFAttributes pAttributes;

            // A non-negative HResult means success. Each step runs only if the previous one
            // succeeded, so any failure returns null instead of an array, while zero devices give
            // an empty array.
            hr = MFExtern.MFCreateAttributes(out pAttributes, 1);
            if (hr >= 0)
            {
                hr = pAttributes.SetGUID(MFAttributesClsid.MF_DEVSOURCE_ATTRIBUTE_SOURCE_TYPE, FilterCategory);
            }
            if (hr >= 0)
            {
                IMFActivate[] pp;
                int count;
                hr = MFExtern.MFEnumDeviceSources(pAttributes, out pp, out count);
                if (hr >= 0)
                {
                    array = new MFDevice[count];
                    for (int i = 0; i < count; i++)
                    {
                        array[i] = new MFDevice(pp[i], i);
                    }
                }
            }
            // Only the attributes are released here; each activator is kept by its MFDevice and
            // released in that device's Dispose.
            if (pAttributes != null)
            {
                Marshal.ReleaseComObject(pAttributes);
            }


            return array;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
	/// <summary>
	/// Clears the cached name but keeps the cached path.
	/// </summary>
	protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_imfactivator != null)
                {
                    Marshal.ReleaseComObject(_imfactivator);
                    _imfactivator = null;
                }
                _name = null;
            }
        }
    }
}
