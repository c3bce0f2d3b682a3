/*
 * Opens a video capture device via Media Foundation, reads its frames asynchronously and raises
 * each one as a frozen WPF bitmap, converting to RGB24 first when the device delivers another
 * format. SetStreaming must run first: it sets up the reader, transform, output buffer and frame
 * size that OnReadSample uses, then requests the first sample. Each callback requests the next, so
 * streaming continues until a stop is requested, starting fails, or neither event has subscribers.
 * _lockObj keeps callbacks and Dispose from overlapping, and the COM objects from setup are
 * released together through a ComReleaser.
 */
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.MediaFoundation.Enumerators;
using IXVEVO.ExternalDisplayControl.MediaFoundation.Model;
using MediaFoundation;
using MediaFoundation.ReadWrite;
using MediaFoundation.Transform;
using System;
using System.Diagnostics.Tracing;
using System.Runtime.InteropServices;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace IXVEVO.ExternalDisplayControl.MediaFoundation
{
    public class MFCameraHandler : IMFSourceReaderCallback, IDisposable
    {        
        private readonly ILogger _logger;
        private IMFSourceReader _reader = null;
        /// <summary>
        /// Stays null when the selected media type is already RGB24; OnReadSample then reads each
        /// sample's buffer directly instead of going through the transform.
        /// </summary>
        private IMFTransform _transform = null;
        private int _frameWidth;
        private int _frameHeight;
        private readonly ComReleaser _releaser;
        /// <summary>
        /// A single output slot whose pSample points at the reusable output sample built in
        /// SetStreaming; ProcessOutput writes every converted frame into it.
        /// </summary>
        private global::MediaFoundation.Transform.MFTOutputDataBuffer[] _outSamples;
        /// <summary>
        /// The same reader object as _reader, cast to an interface whose ReadSample takes
        /// IntPtr.Zero for its output arguments, as the asynchronous mode requires.
        /// </summary>
        private global::MediaFoundation.Alt.IMFSourceReaderAsync _readerAsync = null;
        /// <summary>
        /// Memory buffer inside that output sample; ConsumeBuffer reads converted RGB24 frames from
        /// it after each successful ProcessOutput.
        /// </summary>
        private IMFMediaBuffer _outRgb24Buffer;
        /// <summary>
        /// Not held by the ComReleaser; Dispose stops it separately after releasing the rest.
        /// </summary>
        private IMFMediaSource _source = null;
        /// <summary>
        /// Taken by OnReadSample and Dispose so COM objects are not released while a frame is being
        /// processed.
        /// </summary>
        private readonly object _lockObj = new object();
        /// <summary>
        /// volatile because RequestStop writes it without taking _lockObj, while callbacks read it
        /// on another thread.
        /// </summary>
        private volatile bool _stopRequested = false;

        public event EventHandler<BitmapSource> OnNewFrameArrived;
        /// <summary>
        /// Raised with true once SetStreaming has requested the first sample, before any frame
        /// arrives, and with false when a callback reports that the hardware transform failed to
        /// start streaming.
        /// </summary>
        public event EventHandler<bool> OnCameraInitialized;

        public bool IsSmartCamOpen = false;
       
        /// <summary>
        /// Starts Media Foundation before anything else, since SetStreaming and the callbacks
        /// depend on it.
        /// </summary>
        public MFCameraHandler(ILogger logger)
        {
            _logger = logger;
            //Initialize Media Foundation      
            MF.Startup();    
            _releaser = new ComReleaser();
        }

        /// <summary>
        /// Each property method follows this shape: it opens a PropertyHandler for devicePath,
        /// makes one call and disposes the handler before returning the status, so no handler is
        /// kept between calls.
        /// </summary>
        public bool GetCameraProperty(CameraControlProperty cameraControlProperty, string devicePath, out int value)
        {
            value = 0;
            bool cameraPropertyStatus = false;
            using (PropertyHandler propertyHandler = new PropertyHandler(devicePath, _logger))
            {
                cameraPropertyStatus = propertyHandler.GetCameraProperty(cameraControlProperty, out value);
            }
            return cameraPropertyStatus;
        }

        public PropertyValue GetCameraPropertyRanges(CameraControlProperty cameraControlProperty, string devicePath)
        {
            PropertyValue propertyValue;
            using (PropertyHandler propertyHandler = new PropertyHandler(devicePath, _logger))
            {
                propertyValue = propertyHandler.GetCameraPropertyRanges(cameraControlProperty);
            }
            return propertyValue;
        }

        public bool SetCameraProperty(CameraControlProperty cameraControlProperty, int value, string devicePath)
        {
            bool status = false;

            using (PropertyHandler propertyHandler = new PropertyHandler(devicePath, _logger))
            {
                status = propertyHandler?.SetCameraProperty(cameraControlProperty, value) ?? false;                
            }
            return status;
        }

        public bool GetVideoProperty(VideoProcAmpProperty videoProcAmpProperty, string devicePath, out int value)
        {
            bool status = false;
            value = 0;
            using (PropertyHandler propertyHandler = new PropertyHandler(devicePath, _logger))
            {
                status = propertyHandler?.GetVideoProperty(videoProcAmpProperty, out value) ?? false;
            }
            return status;
        }

        public bool GetVideoProperty(VideoProcAmpProperty videoProcAmpProperty, string devicePath, out int value, out VideoProcAmpFlags videoProcAmpFlags)
        {
            bool status = false;
            value = 0;
            videoProcAmpFlags = VideoProcAmpFlags.None;
            using (PropertyHandler propertyHandler = new PropertyHandler(devicePath, _logger))
            {
                status = propertyHandler?.GetVideoProperty(videoProcAmpProperty,out value, out videoProcAmpFlags) ?? false;
            }
            return status;
        }

        public PropertyValue GetVideoPropertyRanges(VideoProcAmpProperty videoProcAmpProperty, string devicePath)
        {
            PropertyValue propertyValue;
            using (PropertyHandler propertyHandler = new PropertyHandler(devicePath, _logger))
            {
                propertyValue = propertyHandler.GetVideoPropertyRanges(videoProcAmpProperty);
            }
            return propertyValue;
        }

        public bool SetVideoProperty(VideoProcAmpProperty videoProcAmpProperty, int value, string devicePath)
        {
            bool status = false;
            using (PropertyHandler propertyHandler = new PropertyHandler(devicePath, _logger))
            {
                status = propertyHandler.SetVideoProperty(videoProcAmpProperty, value);
            }

            return status;
        }

        public bool SetVideoProperty(VideoProcAmpProperty videoProcAmpProperty, int value, VideoProcAmpFlags procAmpFlags, string devicePath)
        {
            bool status = false;
            using (PropertyHandler propertyHandler = new PropertyHandler(devicePath, _logger))
            {
                status = propertyHandler.SetVideoProperty(videoProcAmpProperty, value, procAmpFlags);
            }

            return status;
        }


        public bool GetFaceAEStatus(string devicePath,out bool currentStatus)
        {
            bool status = false;
            using (PropertyHandler propertyHandler = new PropertyHandler(devicePath, _logger))
            {
                status = propertyHandler.GetFaceAEStatus(out currentStatus);
            }

            return status;
        }
       
        public bool SetFaceAEStatus(bool status, string devicePath)
        {
            var result = false;
            using (PropertyHandler propertyHandler = new PropertyHandler(devicePath, _logger))
            {
                result = propertyHandler.SetFaceAEStatus(status);
            }

            return result;
        }

        public bool SetStreaming(MFDevice camera, int frameWidth, int frameHeight)
        {
            _logger.WriteLog(EventLevel.Informational, "MFCameraHandler : SetStreaming");
            bool streamingStatus = true;
            try
            {
                // Stored for OnReadSample, which sizes every bitmap with them; the RGB24 output
                // type below also takes its stride and sample size from them.
                _frameWidth = frameWidth;
                _frameHeight = frameHeight;
                MF.CreateVideoDeviceSource(camera.DevicePath, out _source);

                _source.CreatePresentationDescriptor(out var pd);
                _releaser.Add(pd);
                pd.GetStreamDescriptorByIndex(0, out var _, out var sd);
                _releaser.Add(sd);
                sd.GetMediaTypeHandler(out var typeHandler);
                _releaser.Add(typeHandler);
                // MediaProfileIndex is the index GetSupportedMediaProfileIndex stored on the
                // device. The type is fetched twice: mt is read only for its subtype, while type
                // becomes the device's current media type and the transform's input type.
                typeHandler.GetMediaTypeByIndex(camera.MediaProfileIndex, out var mt);
                typeHandler.GetMediaTypeByIndex(camera.MediaProfileIndex, out var type);
                typeHandler.SetCurrentMediaType(type);

                // Converters are disabled so the reader hands over the device's native format, and
                // registering this object as the async callback puts the reader in asynchronous
                // mode, delivering samples to OnReadSample.
                MF.CreateAttributes(2, out var attributes);
                attributes.SetUINT32(MFAttributesClsid.MF_READWRITE_DISABLE_CONVERTERS, 1);
                attributes.SetUnknown(MFAttributesClsid.MF_SOURCE_READER_ASYNC_CALLBACK, this);
                mt.GetGUID(MFAttributesClsid.MF_MT_SUBTYPE, out var subType);

                MF.CreateSourceReaderFromMediaSource(_source, attributes, out _reader);
                _readerAsync = (global::MediaFoundation.Alt.IMFSourceReaderAsync)_reader;
                if (_reader == null)
                {
                    _logger.WriteLog(EventLevel.Warning, "MFCameraHandler : SetStreaming : Failed to get media source reader object");
                    return false;
                }
                _releaser.Add(_reader);

                // bits holds the byte size of one RGB24 frame at 3 bytes per pixel; for 640×360
                // that is 691,200.
                int bits = frameWidth * frameHeight * 3;
                //no conversion needed, already in rgb24
                if (subType != MFMediaType.RGB24)
                {
                    //create color space converter
                    var convert = new VideoProcessorMFT();
                    _releaser.Add(convert);
                    _transform = (IMFTransform)convert;

                    var result = _transform.SetInputType(0, type, 0);
                    if (result != HResult.S_OK)
                    {
                        _logger.WriteLog(EventLevel.Warning, "MFCameraHandler : SetStreaming : SetInputType failed");
                    }

                    //set output type RGB24
                    IMFMediaType outputMediaType = MF.CreateMediaType();
                    _releaser.Add(outputMediaType);
                    // Copying the input type keeps its frame size and rate; only the subtype,
                    // stride and sample size are then changed to describe RGB24. Failed steps in
                    // this setup are only logged, and setup carries on.
                    result = type.CopyAllItems(outputMediaType);
                    if (result != HResult.S_OK)
                    {
                        _logger.WriteLog(EventLevel.Warning, "MFCameraHandler : SetStreaming : Media type copy failed");
                    }
                    result = outputMediaType.SetGUID(MFAttributesClsid.MF_MT_SUBTYPE, MFMediaType.RGB24);
                    if (result != HResult.S_OK)
                    {
                        _logger.WriteLog(EventLevel.Warning, "MFCameraHandler : SetStreaming : Set media type RGB24 failed");
                    }
                    // A stride of 3 × width bytes per row, 1,920 for width 640, the same stride
                    // ConsumeBuffer passes to WritePixels.
                    result = outputMediaType.SetUINT32(MFAttributesClsid.MF_MT_DEFAULT_STRIDE, (3 * frameWidth));
                    if (result != HResult.S_OK)
                    {
                        _logger.WriteLog(EventLevel.Warning, "MFCameraHandler : SetStreaming : Set MFAttributesClsid value:MF_MT_DEFAULT_STRIDE failed");
                    }

                    result = outputMediaType.SetUINT32(MFAttributesClsid.MF_MT_SAMPLE_SIZE, bits);
                    if (result != HResult.S_OK)
                    {
                        _logger.WriteLog(EventLevel.Warning, "MFCameraHandler : SetStreaming : Set MFAttributesClsid MFT sample size failed");
                    }
                    result = _transform.SetOutputType(0, outputMediaType, 0);
                    if (result != HResult.S_OK)
                    {
                        _logger.WriteLog(EventLevel.Warning, "MFCameraHandler : SetStreaming : Set output type failed");
                    }

                    // The caller supplies the output sample, so one sample and one buffer are
                    // created here and reused for every frame.
                    _outSamples = new MFTOutputDataBuffer[1];
                    _outSamples[0] = new MFTOutputDataBuffer();
                    var outputSample = MF.CreateSample();
                    _releaser.Add(outputSample);
                    _outRgb24Buffer = MF.CreateMemoryBuffer(bits);
                    _releaser.Add(_outRgb24Buffer);
                    outputSample.AddBuffer(_outRgb24Buffer);
                    _outSamples[0].pSample = Marshal.GetIUnknownForObject(outputSample);
                }
                //start streaming
                _readerAsync.ReadSample(unchecked((int)MF_SOURCE_READER.FirstVideoStream), 0, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
                // Only the first read is issued here; each OnReadSample call requests the next, so
                // this event means streaming was requested, not that a frame arrived.
                OnCameraInitialized?.Invoke(this, true);
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
                // Any failure during setup disposes the handler, releasing everything gathered so
                // far and stopping the source; the caller gets false.
                Dispose();
                streamingStatus = false;
            }
            return streamingStatus;
        }

        /// <summary>
        /// Copies one locked RGB24 frame into a new frozen bitmap and raises OnNewFrameArrived;
        /// Unlock sits in finally so every Lock is paired even when copying throws.
        /// </summary>
        private void ConsumeBuffer(IMFMediaBuffer buff, int frameWidth, int frameHeight)
        {
            IntPtr data;
            int maxLength, currentLength;

            buff.Lock(out data, out currentLength, out maxLength);
            try
            {
                _logger.WriteLog(EventLevel.Warning, "MFCameraHandler : ConsumeBuffer");
                // Bgr24 fits the buffer because Media Foundation's RGB24 stores each pixel as
                // blue, green, red bytes.
                var wirteableBitmap = new WriteableBitmap(frameWidth, frameHeight, 96.0f, 96.0f, PixelFormats.Bgr24, null);
                // The copy takes the buffer's capacity, maxLength, not currentLength; WritePixels
                // then reads 3 × frameWidth × frameHeight bytes from it, 691,200 for 640×360.
                byte[] bytes = new byte[maxLength];
                Marshal.Copy(data, bytes, 0, bytes.Length);
                wirteableBitmap.WritePixels(new System.Windows.Int32Rect(0, 0, frameWidth, frameHeight), bytes, 3 * frameWidth, 0);
                wirteableBitmap.Freeze();
                FrameCaptured(wirteableBitmap);
            }
            catch (ObjectDisposedException ex)
            {
                _logger.LogException(ex);
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }
            finally
            {
                buff.Unlock();
            }
        }
       
        private void FrameCaptured(BitmapSource e)
        {
            OnNewFrameArrived?.Invoke(this, e);
        }

        /// <summary>
        /// Asynchronous reader callback; it runs under _lockObj and ends by requesting the next
        /// sample, which is what keeps frames flowing.
        /// </summary>
        public HResult OnReadSample(HResult hrStatus, int dwStreamIndex, MF_SOURCE_READER_FLAG dwStreamFlags, long llTimestamp, IMFSample pSample)
        {
            var result = HResult.S_FALSE;
            lock (_lockObj)
            {
                // After a stop request the source is stopped and no further read is issued, ending
                // the chain.
                if (_stopRequested)
                {
                    try { _source?.Stop(); }
                    catch (Exception ex)
                    {
                        _logger.LogException(ex); 
                    }
                    return HResult.S_OK;
                }

                // With a transform, pending output is drained before the new sample goes in, so a
                // sample's converted output is collected on the following callback; the drain loop
                // ends once ProcessOutput stops succeeding. Without a transform, the sample is
                // flattened into one buffer and consumed directly.
                try
                {
                    // A hardware transform that cannot start streaming ends the chain here:
                    // subscribers get false and no new read is requested, while the finally block
                    // still releases the sample.
                    const int MF_E_HW_MFT_FAILED_START_STREAMING = unchecked((int)0xC00D3704);
                    if (hrStatus == unchecked((HResult)MF_E_HW_MFT_FAILED_START_STREAMING))
                    {
                        _logger.WriteLog(EventLevel.Warning, "Failed to start streaming");
                        OnCameraInitialized?.Invoke(this, false);
                        return hrStatus;
                    }

                    // When the camera already delivers RGB24 no transform exists, and the sample
                    // buffer is consumed directly.
                    if ((pSample != null) && (_transform != null))
                    {
                        //get output from transform
                        while (_transform.ProcessOutput(0, 1, _outSamples, out var status).Succeeded())
                        {
                            //send to consumer
                            ConsumeBuffer(_outRgb24Buffer, _frameWidth, _frameHeight);
                        }

                        //now input the sample into the transform
                        _transform.ProcessInput(0, pSample, 0);
                    }
                    else if (pSample != null)
                    {
                        // ConvertToContiguousBuffer gives a single buffer even for multi-buffer
                        // samples; that buffer is released right after consuming.
                        pSample.ConvertToContiguousBuffer(out var sampleBuffer);
                        try { ConsumeBuffer(sampleBuffer, _frameWidth, _frameHeight); }
                        finally { Marshal.ReleaseComObject(sampleBuffer); }
                    }
                }
                catch (Exception ex)
                {
                    _logger.LogException(ex);
                }
                finally
                {
                    // Runs on every path through the try, including the early return for a failed
                    // start, so each sample handled here is released once.
                    if (pSample != null)
                    {
                        Marshal.ReleaseComObject(pSample);
                    }
                }
                
                // Rechecked because RequestStop can set the flag without the lock during
                // processing. A new read is requested only while some event has a subscriber;
                // otherwise result stays S_FALSE and streaming stops.
                if (!_stopRequested)
                {
                    if ((this.OnCameraInitialized != null) || (this.OnNewFrameArrived != null))
                    {
                        result = _readerAsync.ReadSample(unchecked((int)MF_SOURCE_READER.FirstVideoStream), 0, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
                    }
                }
            }
            return result;
        }

        public HResult OnFlush(int dwStreamIndex)
        {
            return (HResult.S_OK);
        }

        public HResult OnEvent(int dwStreamIndex, IMFMediaEvent pEvent)
        {
            return (HResult.S_OK);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The stop flag is set under the lock, so a waiting callback takes the stop branch instead
        /// of touching released objects. The releaser frees the reader, transform and buffers
        /// before the source is stopped; exceptions are logged, not thrown.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {

            try
            {
                if (disposing)
                {
                    lock (_lockObj)
                    {
                        _stopRequested = true;
                        _releaser?.Dispose();
                        _source?.Stop();
                        _source = null;
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }
        }

        /// <summary>
        /// Only raises the flag; the next callback stops the source and skips the next read, while
        /// COM objects stay alive until Dispose.
        /// </summary>
        public void RequestStop()
        {
            _stopRequested = true;
        }
    }
}
