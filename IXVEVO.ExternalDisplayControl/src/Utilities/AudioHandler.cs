/*
 * Reads and changes the volume and mute state of the default Windows playback endpoint through the
 * Core Audio COM interfaces. Every public getter and setter asks GetMasterVolumeObject for a fresh
 * IAudioEndpointVolume, makes one call on it and releases it in a finally block, so no COM object
 * is kept between calls. Volume crosses this class as a percentage and is converted to and from
 * the 0 to 1 scalar the endpoint uses.
 */
using System;

using IXVEVO.ExternalDisplayControl.Interfaces;
using IXVEVO.ExternalDisplayControl.Enumerations;
using System.Runtime.InteropServices;

namespace IXVEVO.ExternalDisplayControl.Utilities
{
    /// <summary>
    /// A handler class with helper methods to interact with all audio functions
    /// </summary>
    public class AudioHandler : IAudioHandler
    {
        /// <summary>
        /// Function to get the master volume
        /// </summary>
        /// <returns>double value corresponding to master vol value</returns>
        public double GetMasterVolume()
        {
            IAudioEndpointVolume masterVol = null;
            try
            {
                masterVol = GetMasterVolumeObject();
                // Without an endpoint object the method reports -1, a value outside the 0 to 100
                // range that real readings fall in.
                if (masterVol == null)
                    return -1;

                float level;
                masterVol.GetMasterVolumeLevelScalar(out level);
                // Scales the 0 to 1 scalar to percent and rounds to a whole number, with halves
                // going away from zero: 0.125 gives 12.5 and then 13, and 0.456 gives 46.
                return Math.Round((level * 100), 0, MidpointRounding.AwayFromZero);
            }
            finally
            {
                if (masterVol != null)
                {
                    Marshal.ReleaseComObject(masterVol);
                }
            }
        }

        public bool GetMasterVolumeMute()
        {
            IAudioEndpointVolume masterVol = null;
            try
            {
                masterVol = GetMasterVolumeObject();
                // Without an endpoint object the method reports not muted, which a caller cannot
                // tell apart from a real unmuted state.
                if (masterVol == null)
                    return false;
                bool isMasterVolMute;
                masterVol.GetMute(out isMasterVolMute);
                return isMasterVolMute;
            }
            finally
            {
                if (masterVol != null)
                {
                    Marshal.ReleaseComObject(masterVol);
                }
            }
        }

        /// <summary>
        /// Function to set the master volume
        /// </summary>
        /// <param name="newLevel">float of the new volume level in percent</param>
        public void SetMasterVolume(float newLevel)
        {
            IAudioEndpointVolume masterVol = null;
            try
            {
                masterVol = GetMasterVolumeObject();
                if (masterVol == null)
                    return;
                // newLevel is read as a percent, so 50 becomes the scalar 0.5. Guid.Empty gives
                // the change no event-context identifier.
                masterVol.SetMasterVolumeLevelScalar(newLevel / 100, Guid.Empty);
            }
            finally
            {
                if (masterVol != null)
                {
                    Marshal.ReleaseComObject(masterVol);
                }
            }
        }

        /// <summary>
        /// Function to set the master volume mute
        /// </summary>
        /// <param name="isMuted">bool value representing the mute state</param>
        public void SetMasterVolumeMute(bool isMuted)
        {
            IAudioEndpointVolume masterVol = null;
            try
            {
                masterVol = GetMasterVolumeObject();
                if (masterVol == null)
                    return;
                masterVol.SetMute(isMuted, Guid.Empty);
            }
            finally
            {
                if (masterVol != null)
                {
                    Marshal.ReleaseComObject(masterVol);
                }
            }
        }

        /// <summary>
        /// Function to get the master volume object
        /// </summary>
        /// <returns>IAudioEndpointVolume value correspdonsing to master vol value</returns>
        public IAudioEndpointVolume GetMasterVolumeObject()
        {
            IMMDeviceEnumerator deviceEnumerator = null;
            IMMDevice speakers = null;
            try
            {
                // Picks the default render endpoint in the multimedia role, which is the device
                // that plays ordinary audio output.
                deviceEnumerator = (IMMDeviceEnumerator)new MMDeviceEnumerator();
                deviceEnumerator.GetDefaultAudioEndpoint(EDataFlow.eRender, ERole.eMultimedia, out speakers);

                Guid IID_IAudioEndpointVolume = typeof(IAudioEndpointVolume).GUID;
                object o;
                // Activates IAudioEndpointVolume on that device, identified by the interface's
                // GUID. The caller owns the returned object and must release it, as the methods
                // above do.
                speakers.Activate(ref IID_IAudioEndpointVolume, 0, IntPtr.Zero, out o);
                return (IAudioEndpointVolume)o;
            }
            finally
            {
                // The enumerator and the device are only needed to get the volume interface, so
                // they are released here whether activation succeeded or threw.
                if (speakers != null)
                {
                    Marshal.ReleaseComObject(speakers);
                }
                if (deviceEnumerator != null)
                {
                    Marshal.ReleaseComObject(deviceEnumerator);
                }
            }
        }
    }
}
