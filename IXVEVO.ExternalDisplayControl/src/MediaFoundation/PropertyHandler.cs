/*
 * Opens a video capture device as a Media Foundation source and reads and writes its controls
 * through the COM interfaces that source exposes. The standard camera-control and video-proc-amp
 * properties go through IAMCameraControl and IAMVideoProcAmp, and a face auto-exposure control
 * goes through IKsControl on an extension-unit property set. Each public method checks that its
 * interface field is non-null, turns the call's HRESULT into a bool or a PropertyValue, and logs
 * any exception instead of throwing it. The face AE methods first call GetXuNodeID to find the
 * extension-unit node and then address the property on that node. Dispose stops and shuts down the
 * source before releasing every COM reference.
 */
using System;
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.MediaFoundation.Enumerators;
using IXVEVO.ExternalDisplayControl.MediaFoundation.Interfaces;
using IXVEVO.ExternalDisplayControl.MediaFoundation.Model;
using IXVEVO.ExternalDisplayControl.Structures;
using MediaFoundation;
using System.Diagnostics.Tracing;
using System.Runtime.InteropServices;

namespace IXVEVO.ExternalDisplayControl.MediaFoundation
{
    /// <summary>
    /// Camera property handler is used to read and set the camera properties.
    /// </summary>
    public class PropertyHandler : IDisposable
    {
        /// <summary>
        /// Device path
        /// </summary>
        public readonly string? DevicePath;

        /// <summary>
        /// These interfaces come from casting the media source, so each one is null when the device
        /// does not expose it, and the matching methods then return false or an unavailable
        /// PropertyValue.
        /// </summary>
        private IAMCameraControl? _iAMCameraControl = null;
        private IAMVideoProcAmp? _iAMVideoProcAmp = null;
        private IKsControl? _ksControl = null;
        private IMFMediaSource? _mFMediaSource = null;
        /// <summary>
        /// Only the device-path constructor creates this releaser and sets _mFMediaSource; the
        /// object constructor leaves both null.
        /// </summary>
        private ComReleaser? _releaser = null;
        private readonly ILogger _logger;

        /// <summary>
        /// Constructor to initialize the media pipeline object.
        /// </summary>
        public PropertyHandler(string devicePath, ILogger logger)
        {
            // With a null path nothing is created, and every field, including _logger, keeps its
            // default.
            if (devicePath != null)
            {
                DevicePath = devicePath;
                _logger = logger;
                MF.CreateVideoDeviceSource(devicePath, out _mFMediaSource);
                // An 'as' cast on a COM object queries for the interface and yields null when it
                // is not supported, so any of these three may be null.
                _iAMCameraControl = _mFMediaSource as IAMCameraControl;
                _iAMVideoProcAmp = _mFMediaSource as IAMVideoProcAmp;
                _ksControl = _mFMediaSource as IKsControl;

                // The releaser tracks the source and the three cast interfaces so that Dispose can
                // release them together.
                _releaser = new ComReleaser();
                _releaser.Add(_mFMediaSource);
                _releaser.Add(_iAMCameraControl);
                _releaser.Add(_iAMVideoProcAmp);
                _releaser.Add(_ksControl);
            }
        }

        /// <summary>
        /// Constructor to initialize the media pipeline object.
        /// </summary>
        public PropertyHandler(object mFMediaSource, ILogger logger)
        {
            _logger = logger;
            // The object passed in is never stored as _mFMediaSource and DevicePath stays null, so
            // Dispose does not stop or shut it down. It does, however, final-release whichever of
            // these interfaces the object exposed.
            _iAMCameraControl = mFMediaSource as IAMCameraControl;
            _iAMVideoProcAmp = mFMediaSource as IAMVideoProcAmp;
            _ksControl = mFMediaSource as IKsControl;
        }

        #region Read & Write EVCam Camera Properties

        /// <summary> 
        /// Get the camera properties.
        /// </summary>  
        public bool GetCameraProperty(Enumerators.CameraControlProperty cameraControlProperty, out int value)
        {
            value = 0;
            bool ret = false;

            try
            {
                if (_iAMCameraControl != null)
                {
                    CameraControlFlags cameraControlFlags = CameraControlFlags.None;
                    // Only an HRESULT of exactly zero counts as success. The flags the device
                    // reports are discarded, and value stays 0 when the call fails or the
                    // interface is missing.
                    ret = _iAMCameraControl.Get(cameraControlProperty, ref value, ref cameraControlFlags) == 0 ? true : false;
                }
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }

            return ret;
        }

        /// <summary> 
        /// Get the camera properties range.
        /// </summary>  
        public PropertyValue GetCameraPropertyRanges(Enumerators.CameraControlProperty cameraControlProperty)
        {
            PropertyValue propertyValue = new PropertyValue();
            try
            {
                if (_iAMCameraControl != null)
                {
                    int minValue = 0;
                    int maxValue = 0;
                    int steppingDelta = 0;
                    int defaultValue = 0;
                    CameraControlFlags cameraControlFlags = CameraControlFlags.None;

                    try
                    {
                        // GetRange writes the flags the device reports into this copy, and those
                        // are the flags stored in the result.
                        CameraControlFlags rangeFlags = cameraControlFlags;
                        if (_iAMCameraControl.GetRange(cameraControlProperty, ref minValue, ref maxValue, ref steppingDelta, ref defaultValue, ref rangeFlags) == 0)
                        {
                            propertyValue = new PropertyValue(minValue, maxValue, steppingDelta, defaultValue, rangeFlags);
                        }
                    }
                    catch (Exception)
                    {
                        // A throwing GetRange is treated as an unsupported property: the result is
                        // marked unavailable and the exception is not logged here. A non-zero
                        // HRESULT also leaves the unavailable value from the start of the method.
                        propertyValue = new PropertyValue(); // Not supported case
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }

            return propertyValue;
        }

        /// <summary> 
        /// Set the camera properties.
        /// </summary>  
        public bool SetCameraProperty(Enumerators.CameraControlProperty cameraControlProperty, int value)
        {
            bool ret = false;

            try
            {
                if (_iAMCameraControl != null)
                {
                    // Every write passes the Manual flag, so setting a value through this method
                    // always requests manual control of the property.
                    ret = _iAMCameraControl.Set(cameraControlProperty, value, CameraControlFlags.Manual) == 0 ? true : false;
                }
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }

            return ret;
        }

        #endregion

        #region Read & Write Video Properties

        /// <summary> 
        /// Get the video properties.
        /// </summary>  
        public bool GetVideoProperty(VideoProcAmpProperty videoProcAmpProperty, out int value)
        {
            value = 0;
            bool ret = false;

            try
            {
                if (_iAMVideoProcAmp != null)
                {
                    // The flags read here are thrown away; use the overload with an out
                    // VideoProcAmpFlags to see whether the property is in manual or automatic
                    // mode.
                    VideoProcAmpFlags cameraControlFlags = new VideoProcAmpFlags();
                    ret = _iAMVideoProcAmp.Get(videoProcAmpProperty, ref value, ref cameraControlFlags) == 0 ? true : false;
                }
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }

            return ret;
        }

        /// <summary> 
        /// Get the video properties.
        /// This method will give proper data of manual or Auto flag. 
        /// Badly providing properties is giving wrong value always in other method call.
        /// </summary>  
        public bool GetVideoProperty(VideoProcAmpProperty videoProcAmpProperty, out int value, out VideoProcAmpFlags procAmpFlags)
        {
            value = 0;
            procAmpFlags = new VideoProcAmpFlags();
            bool ret = false;

            try
            {
                if (_iAMVideoProcAmp != null)
                {
                    // Value and flags come back from one Get call, so the reported mode always
                    // matches the reported value.
                    ret = _iAMVideoProcAmp.Get(videoProcAmpProperty, ref value, ref procAmpFlags) == 0 ? true : false;
                }
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }

            return ret;
        }

        /// <summary> 
        /// Get the video properties range.
        /// </summary>  
        public PropertyValue GetVideoPropertyRanges(VideoProcAmpProperty videoProcAmpProperty)
        {
            PropertyValue propertyValue = new PropertyValue();
            try
            {
                if (_iAMVideoProcAmp != null)
                {
                    int minValue = 0;
                    int maxValue = 0;
                    int steppingDelta = 0;
                    int defaultValue = 0;
                    VideoProcAmpFlags cameraControlFlags = new VideoProcAmpFlags();

                    try
                    {
                        // As with camera controls, the reported range flags land in this copy and
                        // are the flags stored in the result.
                        VideoProcAmpFlags rangeFlags = cameraControlFlags;
                        if (_iAMVideoProcAmp.GetRange(videoProcAmpProperty, ref minValue, ref maxValue, ref steppingDelta, ref defaultValue, ref rangeFlags) == 0)
                        {
                            // The video flags are cast to CameraControlFlags so that both kinds of
                            // range can share PropertyValue; the numeric flag value is kept as is,
                            // not translated.
                            propertyValue = new PropertyValue(minValue, maxValue, steppingDelta, defaultValue, (CameraControlFlags)rangeFlags);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Unlike the camera-range version, this one logs the exception before
                        // returning the unavailable value.
                        propertyValue = new PropertyValue(); // Not supported case
                        _logger.LogException(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }

            return propertyValue;
        }

        /// <summary> 
        /// Set the video properties.
        /// </summary>  
        public bool SetVideoProperty(VideoProcAmpProperty videoProcAmpProperty, int value)
        {
            bool ret = false;
            try
            {
                if (_iAMVideoProcAmp != null)
                {
                    // Like SetCameraProperty, this overload always writes in manual mode.
                    ret = _iAMVideoProcAmp.Set(videoProcAmpProperty, value, VideoProcAmpFlags.Manual) == 0 ? true : false;
                }
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }

            return ret;
        }

        /// <summary> 
        /// Set the video properties.
        /// </summary>  
        public bool SetVideoProperty(VideoProcAmpProperty videoProcAmpProperty, int value, VideoProcAmpFlags procAmpFlags)
        {
            bool ret = false;
            try
            {
                if (_iAMVideoProcAmp != null)
                {
                    // The caller chooses the flags, for example to set the property back to
                    // automatic, and the value is passed through unchanged.
                    ret = _iAMVideoProcAmp.Set(videoProcAmpProperty, value, procAmpFlags) == 0 ? true : false;
                }
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }

            return ret;
        }

        #endregion

        #region Sunplus XU Properties 

        /// <summary>
        /// Property-set GUID used both to find the extension-unit node in GetXuNodeID and to
        /// address the face AE control in the Get and Set methods.
        /// </summary>
        public static readonly Guid SunplusIT_XU = new Guid(0x0FB885C3, 0x68C2, 0x4547, 0x90, 0xF7, 0x8F, 0x47, 0x57, 0x9D, 0x95, 0xFC);

        /// <summary>
        /// Get Sunplus Face AE Parameters
        /// </summary>
        /// <param name="currentStatus">Face AE current Status</param>
        public bool GetFaceAEStatus(out bool currentStatus)
        {
            _logger.WriteLog(EventLevel.Informational, "PropertyHandler::GetFaceAEStatus - Start");

            bool ret = false;
            currentStatus = false;

            try
            {
                if (_ksControl != null)
                {
                    byte targetValue = 0;
                    KSP_NODE ksp_Node = new KSP_NODE();
                    int ksDataSizeRead = 0;

                    // The node is looked up again on every call; nothing is cached between calls.
                    int result = GetXuNodeID(SunplusIT_XU, out int activeNodeId);
                    if (result >= 0)
                    {
                        // SetFaceAEStatus uses the same property Id, so the two methods read and
                        // write the same control, differing only in the GET or SET flag.
                        ksp_Node.Property = new KSPROPERTY()
                        {
                            Set = SunplusIT_XU,
                            Id = 7,

                            //Set the Get and Topology flag in the property for Get API Calls
                            Flags = KSPropertySupport.KSPROPERTY_TYPE_GET | KSPropertySupport.KSPROPERTY_TYPE_TOPOLOGY
                        };

                        ksp_Node.NodeId = activeNodeId;
                        // Marshal.SizeOf of a byte is 1, so a one-byte buffer is allocated and
                        // offered to the driver.
                        int targetValueSize = Marshal.SizeOf(targetValue);
                        IntPtr ksDataBuffer = Marshal.AllocHGlobal(targetValueSize);

                        // The property length is the size of the whole KSP_NODE rather than just
                        // the KSPROPERTY, so the call also covers the NodeId stored alongside it.
                        // Only a negative HRESULT counts as failure.
                        result = _ksControl.KsProperty(ref ksp_Node.Property, Marshal.SizeOf(ksp_Node), ksDataBuffer, targetValueSize, ref ksDataSizeRead);
                        if (result >= 0)
                        {
                            // A successful call that returns zero bytes is still reported as
                            // failure, and currentStatus stays false.
                            if (ksDataSizeRead > 0)
                            {
                                byte[] ksDataBytes = new byte[ksDataSizeRead];
                                Marshal.Copy(ksDataBuffer, ksDataBytes, 0, ksDataSizeRead);

                                _logger.WriteLog(EventLevel.Informational, $"PropertyHandler::GetFaceAEStatus - Return value is :{ksDataBytes[0]}");
                                // Only a first byte of exactly 1 means enabled; any other value,
                                // such as 0 or 2, gives false.
                                currentStatus = ksDataBytes[0] == 1 ? true : false;
                                ret = true;
                            }
                            else
                            {
                                _logger.WriteLog(EventLevel.Warning, $"PropertyHandler::GetFaceAEStatus - Return value is not expected:{ksDataSizeRead}");
                            }
                        }
                        else
                        {
                            _logger.WriteLog(EventLevel.Warning, $"PropertyHandler::GetFaceAEStatus - Failed to get the status HRESULT{result}");
                        }

                        // The unmanaged buffer is freed on both the success and failure paths of
                        // the KsProperty call.
                        Marshal.FreeHGlobal(ksDataBuffer);
                    }
                    else
                    {
                        _logger.WriteLog(EventLevel.Warning, $"PropertyHandler::GetFaceAEStatus - Failed to get the active node HRESULT{result}");
                    }
                }
                else
                {
                    _logger.WriteLog(EventLevel.Warning, "PropertyHandler::GetFaceAEStatus - ksControl instance null");
                }
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }

            _logger.WriteLog(EventLevel.Informational, "PropertyHandler::GetFaceAEStatus - End");

            return ret;
        }

        /// <summary>
        /// Set Sunplus Face AE Parameters
        /// </summary>
        /// <param name="status">Face AE status</param>
        public bool SetFaceAEStatus(bool status)
        {
            bool ret = false;

            try
            {
                _logger.WriteLog(EventLevel.Informational, "PropertyHandler::SetFaceAEStatus - Start");

                if (_ksControl != null)
                {
                    // The status is sent as a single byte: 1 for enabled, 0 for disabled.
                    byte inByteValue = 0;

                    if (status)
                    {
                        inByteValue = 1;
                    }

                    // The data length matches the one byte written to the buffer.
                    int targetValueSize = 1;
                    KSP_NODE ksp_Node = new KSP_NODE();
                    int ksDataSizeRead = 0;

                    int result = GetXuNodeID(SunplusIT_XU, out int activeNodeId);
                    if (result >= 0)
                    {
                        ksp_Node.Property = new KSPROPERTY()
                        {
                            Set = SunplusIT_XU,
                            Id = 7,

                            //Set the Set and Topology flag in the property
                            Flags = KSPropertySupport.KSPROPERTY_TYPE_SET | KSPropertySupport.KSPROPERTY_TYPE_TOPOLOGY
                        };

                        ksp_Node.NodeId = activeNodeId;

                        IntPtr ksDataBuffer = Marshal.AllocCoTaskMem(Marshal.SizeOf(inByteValue));
                        // Copies the byte into unmanaged memory so the driver can read it during
                        // the SET request.
                        Marshal.StructureToPtr(inByteValue, ksDataBuffer, true);

                        result = _ksControl.KsProperty(ref ksp_Node.Property, Marshal.SizeOf(ksp_Node), ksDataBuffer, targetValueSize, ref ksDataSizeRead);
                        // The buffer is freed right after the call, since only the HRESULT is used
                        // from here on.
                        Marshal.FreeCoTaskMem(ksDataBuffer);

                        // Any non-negative HRESULT counts as a successful update; nothing is read
                        // back to confirm the new value.
                        if (result >= 0)
                        {
                            ret = true;
                            _logger.WriteLog(EventLevel.Informational, $"PropertyHandler::SetFaceAEStatus - New Face AE status updated, Status:{inByteValue}");
                        }
                        else
                        {
                            _logger.WriteLog(EventLevel.Informational, $"PropertyHandler::SetFaceAEStatus - Failed to update the Face AE status:{inByteValue}");
                        }
                    }
                    else
                    {
                        _logger.WriteLog(EventLevel.Warning, $"PropertyHandler::SetFaceAEStatus - Failed to get the active node HRESULT{result}");
                    }
                }
                else
                {
                    _logger.WriteLog(EventLevel.Warning, "PropertyHandler::SetFaceAEStatus - ksControl instance null");
                }

                _logger.WriteLog(EventLevel.Informational, "PropertyHandler::SetFaceAEStatus - End");
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }

            return ret;
        }

        /// <summary>
        /// Get the NodeID based on the property
        /// </summary>
        /// <param name="guid">Property of the XU</param>
        /// <param name="nodeId">NodeID of the matching property</param>
        private int GetXuNodeID(Guid guid, out int nodeId)
        {
            _logger.WriteLog(EventLevel.Informational, "PropertyHandler::GetXuNodeID - Start");

            nodeId = 0;

            // Because the loop runs while iNodeId < 5, only nodes 1 through 4 are probed and node
            // 0 is never tried.
            int maxProperties = 5;
            int result = 0;
            KSP_NODE ksp_Node = new KSP_NODE();
            int ksDataSizeRead = 0;

            // This array is used only for its length: 64 bytes, which matches the 0x40 data length
            // passed to KsProperty.
            byte[] ksData = new byte[64];

            for (int iNodeId = 1; iNodeId < maxProperties; iNodeId++)
            {
                ksp_Node.Property = new KSPROPERTY()
                {
                    Set = guid,
                    Id = 0,

                    //Set the Get flag in the property
                    Flags = KSPropertySupport.KSPROPERTY_TYPE_GET | KSPropertySupport.KSPROPERTY_TYPE_TOPOLOGY
                };

                ksp_Node.NodeId = iNodeId;

                IntPtr ksp_NodePtr = Marshal.AllocHGlobal(ksData.Length);

                // The call is a probe for property Id 0 on the candidate node. The returned data
                // is freed unread; only whether the call succeeds matters.
                result = _ksControl.KsProperty(ref ksp_Node.Property, Marshal.SizeOf(ksp_Node), ksp_NodePtr, 0x40, ref ksDataSizeRead);
                Marshal.FreeHGlobal(ksp_NodePtr);
                // The first node that answers wins. For example, if node 1 fails and node 2
                // succeeds, nodeId is 2 and nodes 3 and 4 are never queried.
                if (result >= 0)
                {
                    nodeId = iNodeId;
                    _logger.WriteLog(EventLevel.Informational, $"PropertyHandler::GetXuNodeID - Active NodeID:{nodeId}");
                    break;
                }
                else if (iNodeId == maxProperties - 1)
                {
                    nodeId = -1;
                    _logger.WriteLog(EventLevel.Warning, "PropertyHandler::GetXuNodeID - Unable to find the node");
                }
            }

            _logger.WriteLog(EventLevel.Informational, "PropertyHandler::GetXuNodeID - End");
            // The method returns the HRESULT of the last probe, and callers test that value rather
            // than nodeId to decide whether a node was found.
            return result;
        }

        #endregion

        #region IDisposable Member

        public void Dispose()
        {
            // Finalization is suppressed because Dispose(true) has already released all the COM
            // references.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// When disposing is false nothing is released, so only an explicit Dispose call frees the
        /// COM objects.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    // The source is stopped and shut down before any reference is released, while
                    // its interfaces are still valid.
                    _mFMediaSource?.Stop();
                    _mFMediaSource?.Shutdown();

                    if (_releaser != null)
                    {
                        // The releaser is disposed first, and then each field is final-released
                        // directly.
                        _releaser.Dispose();
                    }
                    
                    if (_mFMediaSource != null)
                    {
                        Marshal.FinalReleaseComObject(_mFMediaSource);
                    }

                    if (_iAMCameraControl != null)
                    {
                        Marshal.FinalReleaseComObject(_iAMCameraControl);
                    }

                    if (_iAMVideoProcAmp != null)
                    {
                        Marshal.FinalReleaseComObject(_iAMVideoProcAmp);
                    }

                    if (_ksControl != null)
                    {
                        Marshal.FinalReleaseComObject(_ksControl);
                    }

                    // Clearing the fields makes a second Dispose call skip every step, because
                    // each release is guarded by a null check.
                    _mFMediaSource = null;
                    _iAMCameraControl = null;
                    _iAMVideoProcAmp = null;
                    _ksControl = null;
                    _releaser = null;
                }
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }
        }
        #endregion

    }
}
