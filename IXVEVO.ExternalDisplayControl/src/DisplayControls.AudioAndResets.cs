/*
 * Reads and writes a monitor's audio settings and runs its audio, brightness/contrast, color and
 * camera resets, for a monitor named by serial number. Most methods look the monitor up through
 * MonitorHelper and call CheckVCPFeaturesExists before reading its feature lists. The first listed
 * audio sub-feature, AudioRealtek or AudioSynaptec, picks the route: Synaptec goes through VCP
 * feature reads and writes, while Realtek uses _realtekHIDHandler unless the monitor also lists
 * the matching VCP feature. Speaker mute switches to the OS master mute in AudioHandler when a
 * USB-C input is selected. The monitor-based methods return false when the lookup fails.
 */
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalDisplayControl.Interfaces;
using IXVEVO.ExternalDisplayControl.Interfaces.Model;
using IXVEVO.ExternalDisplayControl.Interfaces.Model.Camera;
using IXVEVO.ExternalDisplayControl.Model;
using IXVEVO.ExternalDisplayControl.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Linq;

namespace IXVEVO.ExternalDisplayControl
{
    public partial class DisplayControls : IDisplayControls
    {
        /// <summary>
        /// Reports the microphone noise cancellation state as a VCP sub-function. Returns false
        /// with Default when the monitor is unknown, when it lists neither audio sub-feature, or
        /// when the Realtek read fails; on the Synaptec path the result and value come from
        /// MonitorHelper.
        /// </summary>
        public bool GetMicrophoneNoiseCancellation(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            bool isSuccess = false;
            // Preset so that paths which never reach a read hand back Default.
            vcpSubFunction = VCPSubFunction.Default;
            MonitorInfo mInfoObj = null;
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out mInfoObj))
            {
                CheckVCPFeaturesExists(mInfoObj);
                // Takes the first entry that is either audio sub-feature, so list order decides if
                // both appear. It is null when VCPSubFeatures is null or holds neither, and then
                // neither branch below runs.
                var vcpSubFeature = mInfoObj.VCPSubFeatures?.FirstOrDefault(feature => feature.SubFeature == VCPSubFunction.AudioRealtek || feature.SubFeature == VCPSubFunction.AudioSynaptec);
                _logger.WriteLog(EventLevel.Informational, "DisplayControls:GetMicrophoneNoiseCancellation, Serial Number-" + mInfoObj?.SerialNumber + " Manufacturer-" + vcpSubFeature?.SubFeatureName);
                if (vcpSubFeature?.SubFeature == VCPSubFunction.AudioSynaptec)
                {
                    isSuccess = MonitorHelper.Instance.GetNonContinuousVCPFeatureValue(serialNumber,
                                                                              VCPMasterFunction.MicrophoneNoiseCancellation,
                                                                              out vcpSubFunction);
                }
                else if (vcpSubFeature?.SubFeature == VCPSubFunction.AudioRealtek)
                {
                    bool isEnabled;
                    // The HID handler gives a plain bool, which is turned into the On/Off
                    // sub-function only on success; on failure the out value stays Default.
                    isSuccess = _realtekHIDHandler.GetNoiseCancellation(out isEnabled);
                    if (isSuccess)
                    {
                        vcpSubFunction = isEnabled ? VCPSubFunction.MicrophoneNoiseCancellationOn : VCPSubFunction.MicrophoneNoiseCancellationOff;
                    }
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// Uses the same audio sub-feature lookup and routing as the getter. It returns false
        /// without writing anything when the monitor is unknown or lists no audio sub-feature.
        /// </summary>
        public bool SetMicrophoneNoiseCancellation(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            bool isSuccess = false;
            if (MonitorHelperInstance.GetMonitorInfo(serialNumber, out MonitorInfo mInfoObj))
            {
                CheckVCPFeaturesExists(mInfoObj);
                var vcpSubFeature = mInfoObj?.VCPSubFeatures?.FirstOrDefault(feature => feature.SubFeature == VCPSubFunction.AudioRealtek || feature.SubFeature == VCPSubFunction.AudioSynaptec);
                _logger.WriteLog(EventLevel.Informational, "DisplayControls:GetMicrophoneNoiseCancellation, Serial Number-" + mInfoObj?.SerialNumber + " Manufacturer-" + vcpSubFeature?.SubFeatureName);
                if (vcpSubFeature?.SubFeature == VCPSubFunction.AudioSynaptec)
                {
                    // The caller's sub-function goes to the monitor unchanged.
                    isSuccess = MonitorHelperInstance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.MicrophoneNoiseCancellation, serialNumber, vcpSubFunction);
                }
                else if (vcpSubFeature?.SubFeature == VCPSubFunction.AudioRealtek)
                {
                    // Only MicrophoneNoiseCancellationOn enables; any other value, Default
                    // included, turns noise cancellation off on the Realtek path.
                    bool isEnabled = (vcpSubFunction == VCPSubFunction.MicrophoneNoiseCancellationOn);
                    isSuccess = _realtekHIDHandler.SetNoiseCancellation(isEnabled);
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// AI noise cancellation has no chip routing. The result and value come straight from a VCP
        /// read, and the setter below writes the same way.
        /// </summary>
        public bool GetAINoiseCancellation(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureValue(serialNumber,
                                                                          VCPMasterFunction.AINoiseCancellation,
                                                                          out vcpSubFunction);
        }

        public bool SetAINoiseCancellation(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.AINoiseCancellation, serialNumber, vcpSubFunction);
        }

        /// <summary>
        /// Microphone mode, like AI noise cancellation, is read here and written by
        /// SetMicrophoneMode directly as the VCP MicrophoneMode feature.
        /// </summary>
        public bool GetMicrophoneMode(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureValue(serialNumber,
                                                                          VCPMasterFunction.MicrophoneMode,
                                                                          out vcpSubFunction);
        }

        public bool SetMicrophoneMode(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.MicrophoneMode, serialNumber, vcpSubFunction);
        }

        /// <summary>
        /// VCP is used for Synaptec, and for Realtek monitors whose master feature list contains
        /// AudioPreset. Other Realtek monitors are queried over HID, and the preset is mapped to a
        /// VCP sub-function.
        /// </summary>
        public bool GetAudioPresetStatus(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            bool isSuccess = false;
            vcpSubFunction = VCPSubFunction.Default;

            MonitorInfo mInfoObj = null;
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out mInfoObj))
            {
                CheckVCPFeaturesExists(mInfoObj);
                var vcpSubFeature = mInfoObj.VCPSubFeatures?.FirstOrDefault(feature => feature.SubFeature == VCPSubFunction.AudioRealtek || feature.SubFeature == VCPSubFunction.AudioSynaptec);
                _logger.WriteLog(EventLevel.Informational, "DisplayControls:GetAudioPresetStatus, Serial Number-" + mInfoObj?.SerialNumber + " Manufacturer-" + vcpSubFeature?.SubFeatureName);
                // Unlike the other checks in this file, the Realtek test compares
                // FeatureDescription with the enum name text "AudioPreset" rather than
                // MasterFeature. string.Equals is ordinal and case-sensitive, so the description
                // must match exactly.
                if (vcpSubFeature?.SubFeature == VCPSubFunction.AudioSynaptec ||
                    (vcpSubFeature?.SubFeature == VCPSubFunction.AudioRealtek && mInfoObj.VCPMasterFeatures.Exists(x => x.FeatureDescription.Equals(VCPMasterFunction.AudioPreset.ToString()))))
                {
                    isSuccess = MonitorHelper.Instance.GetNonContinuousVCPFeatureValue(serialNumber, VCPMasterFunction.AudioPreset, out vcpSubFunction);
                }
                else if (vcpSubFeature?.SubFeature == VCPSubFunction.AudioRealtek)
                {
                    AudioPreset audioPreset;
                    // HID fallback for Realtek monitors without the VCP AudioPreset feature.
                    isSuccess = _realtekHIDHandler.GetAudioPreset(out audioPreset);
                    if (isSuccess)
                    {
                        switch (audioPreset)
                        {
                            case AudioPreset.Voice:
                                vcpSubFunction = VCPSubFunction.VoiceAudioPreset;
                                break;
                            case AudioPreset.Music:
                                vcpSubFunction = VCPSubFunction.MusicAudioPreset;
                                break;
                            case AudioPreset.Media:
                                vcpSubFunction = VCPSubFunction.MediaAudioPreset;
                                break;
                            // Every preset other than Voice, Music and Media, Movie included, is
                            // reported as MovieAudioPreset.
                            default:
                                vcpSubFunction = VCPSubFunction.MovieAudioPreset;
                                break;
                        }
                    }
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// Writes the audio preset, with the same routing as GetAudioPresetStatus.
        /// </summary>
        public bool SetAudioPresetStatus(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            bool isSuccess = false;
            // Only the HID path reads this, and the switch below always assigns it first.
            AudioPreset audioPreset = AudioPreset.Movie;
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo mInfoObj))
            {
                CheckVCPFeaturesExists(mInfoObj);
                var vcpSubFeature = mInfoObj?.VCPSubFeatures?.FirstOrDefault(feature => feature.SubFeature == VCPSubFunction.AudioRealtek || feature.SubFeature == VCPSubFunction.AudioSynaptec);
                _logger.WriteLog(EventLevel.Informational, "DisplayControls:GetAudioPresetStatus, Serial Number-" + mInfoObj?.SerialNumber + " Manufacturer-" + vcpSubFeature?.SubFeatureName);
                if (vcpSubFeature?.SubFeature == VCPSubFunction.AudioSynaptec ||
                    (vcpSubFeature?.SubFeature == VCPSubFunction.AudioRealtek && mInfoObj.VCPMasterFeatures.Exists(x => x.FeatureDescription.Equals(VCPMasterFunction.AudioPreset.ToString()))))
                {
                    // The VCP path forwards the caller's sub-function unchanged.
                    isSuccess = MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.AudioPreset,
                                                                                       serialNumber,
                                                                                       vcpSubFunction);
                }
                else if (vcpSubFeature?.SubFeature == VCPSubFunction.AudioRealtek)
                {
                    switch (vcpSubFunction)
                    {
                        case VCPSubFunction.VoiceAudioPreset:
                            audioPreset = AudioPreset.Voice;
                            break;
                        case VCPSubFunction.MusicAudioPreset:
                            audioPreset = AudioPreset.Music;
                            break;
                        case VCPSubFunction.MediaAudioPreset:
                            audioPreset = AudioPreset.Media;
                            break;
                        // Any other sub-function, such as Default, sends Movie. This matches the
                        // getter's default, so a Movie write reads back as MovieAudioPreset.
                        default:
                            audioPreset = AudioPreset.Movie;
                            break;
                    }
                    isSuccess = _realtekHIDHandler.SetAudioPreset(audioPreset);
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// Resets audio settings by chip. Realtek first gets the Music preset and noise
        /// cancellation Off, then VCP resets where listed; Synaptec gets only the VCP
        /// ResetAudioMenu. The returned value is the result of the last step that ran, or false if
        /// none ran.
        /// </summary>
        public bool ExecuteAudioReset(string serialNumber)
        {
            bool isSuccess = false;

            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo mInfoObj))
            {
                CheckVCPFeaturesExists(mInfoObj);
                var vcpSubFeature = mInfoObj?.VCPSubFeatures?.FirstOrDefault(feature => feature.SubFeature == VCPSubFunction.AudioRealtek || feature.SubFeature == VCPSubFunction.AudioSynaptec);
                if (vcpSubFeature != null)
                {
                    if (vcpSubFeature.SubFeature.Equals(VCPSubFunction.AudioRealtek))
                    {
                        // These go through the public setters, so each one repeats the monitor
                        // lookup and routing. Each assignment replaces the one before, so an
                        // earlier failed step is hidden by any later step.
                        isSuccess = this.SetAudioPresetStatus(serialNumber, VCPSubFunction.MusicAudioPreset);
                        isSuccess = this.SetMicrophoneNoiseCancellation(serialNumber, VCPSubFunction.MicrophoneNoiseCancellationOff);
                        // This reset depends on AudioSpeakerVolume being listed, which is a
                        // different feature from the Reset check below.
                        if (mInfoObj.VCPMasterFeatures.Exists(x => x.MasterFeature.Equals(VCPMasterFunction.AudioSpeakerVolume)))
                        {
                            isSuccess = MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.Reset,
                                                                                      serialNumber,
                                                                                      VCPSubFunction.ResetAudioMenu);
                        }
                    }
                }
                // && binds tighter than ||, so this reads as (Synaptec) or (Realtek and Reset
                // listed). A Realtek monitor that lists both AudioSpeakerVolume and Reset gets
                // ResetAudioMenu a second time here, and this result is the one returned.
                if (vcpSubFeature != null && vcpSubFeature.SubFeature.Equals(VCPSubFunction.AudioSynaptec) ||
                    ((vcpSubFeature?.SubFeature == VCPSubFunction.AudioRealtek && mInfoObj.VCPMasterFeatures.Exists(x => x.MasterFeature.Equals(VCPMasterFunction.Reset)))))
                {
                    isSuccess = MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.Reset,
                                                                              serialNumber,
                                                                              VCPSubFunction.ResetAudioMenu);
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// The helper's out value replaces the 0. It gives the upper bound for the continuous
        /// AudioSpeakerVolume values used by the two methods below.
        /// </summary>
        public bool GetMaximumSpeakerVolumeValue(string serialNumber, out int maximumVolumeValue)
        {
            maximumVolumeValue = 0;
            return MonitorHelper.Instance.GetVCPFeatureMaximumValue(serialNumber, VCPMasterFunction.AudioSpeakerVolume, out maximumVolumeValue);
        }

        /// <summary>
        /// Monitor speaker volume is a continuous VCP value, read and written as a raw integer with
        /// no range check in this class.
        /// </summary>
        public bool GetDisplaySpeakerVolume(string serialNumber, out int speakerVolume)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside GetDisplaySpeakerVolume : Getting Display volume using VCP code");
            return MonitorHelper.Instance.GetContinuousVCPFeatureValue(serialNumber, VCPMasterFunction.AudioSpeakerVolume, out speakerVolume);
        }

        public bool SetDisplaySpeakerVolume(string serialNumber, int value)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : Inside SetDisplaySpeakerVolume : Setting Display volume using VCP code");
            return MonitorHelper.Instance.SetContinuousVCPFeatureValue(VCPMasterFunction.AudioSpeakerVolume, serialNumber, value);
        }

        /// <summary>
        /// Reads the OS master volume through AudioHandler and converts it to int. Success only
        /// means the result is not negative, so a negative value reports failure but is still
        /// returned in speakerVolume.
        /// </summary>
        public bool GetSystemVolume(out int speakerVolume)
        {
            _logger.WriteLog(EventLevel.Informational, $"Inside DisplayControls : GetSystemVolume");
            speakerVolume = Convert.ToInt32(AudioHandler.GetMasterVolume());
            _logger.WriteLog(EventLevel.Informational, $"Inside DisplayControls : GetSystemVolume : {speakerVolume}");
            return (speakerVolume >= 0);
        }

        public void SetSystemVolume(int volumeValue)
        {
            _logger.WriteLog(EventLevel.Informational, "DisplayControls : SetSystemVolume");
            // No range check here; the integer is converted to float and passed to AudioHandler as
            // is.
            AudioHandler.SetMasterVolume(Convert.ToSingle(volumeValue));
            _logger.WriteLog(EventLevel.Informational, $"DisplayControls : SetSystemVolume : System speaker volume {volumeValue} set is done through API");
        }

        /// <summary>
        /// Reads mute state only for monitors listing AudioMuteOrScreenBlank, and otherwise returns
        /// false and unmuted. With a USB-C or Thunderbolt 4 input selected, the OS master mute is
        /// reported. Other inputs use the monitor's VCP value.
        /// </summary>
        public bool GetSpeakerMuteStatus(string serialNumber, out bool speakerMuteStatus)
        {
            bool isSuccess = false;
            speakerMuteStatus = false;
            _logger.WriteLog(EventLevel.Informational, $"Inside DisplayControls : GetSpeakerMuteStatus");
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo mInfoObj))
            {
                CheckVCPFeaturesExists(mInfoObj);
                if (mInfoObj.VCPMasterFeatures.Exists(x => x.MasterFeature == VCPMasterFunction.AudioMuteOrScreenBlank))
                {
                    // The bool result of the input read is ignored. The USB-C test below uses
                    // whatever sub-function the helper put out.
                    MonitorHelper.Instance.GetNonContinuousVCPFeatureValue(serialNumber, VCPMasterFunction.InputSelect, out VCPSubFunction vcpSubInputSelectFunction);
                    // These four input values count as USB-C. SetSpeakerMute repeats the same
                    // list, so a new USB-C input must be added in both places.
                    if (vcpSubInputSelectFunction == VCPSubFunction.InputSelectUSBC1 || vcpSubInputSelectFunction == VCPSubFunction.InputSelectUSBC2 ||
                        vcpSubInputSelectFunction == VCPSubFunction.InputSelectUSBC1VideoThunderbolt4 || vcpSubInputSelectFunction == VCPSubFunction.InputSelectUSBC2VideoThunderbolt4)
                    {
                        _logger.WriteLog(EventLevel.Informational, $"DisplayControls::GetSpeakerMuteStatus : Setting Speaker mute status through system master volume as type C input selected");
                        speakerMuteStatus = AudioHandler.GetMasterVolumeMute();
                        _logger.WriteLog(EventLevel.Informational, $"DisplayControls::GetSpeakerMuteStatus : Speaker mute status is set through API. Mute status = {speakerMuteStatus}");
                        // The OS mute read gives no failure signal here, so this path always
                        // reports success.
                        isSuccess = true;
                    }
                    else
                    {
                        // Read as a continuous value, while SetSpeakerMute writes a non-continuous
                        // sub-function. The comparison below links the two by casting the enum to
                        // int.
                        isSuccess = MonitorHelper.Instance.GetContinuousVCPFeatureValue(serialNumber, VCPMasterFunction.AudioMuteOrScreenBlank, out int mValue);
                        // Muted only when the raw continuous value equals the enum value of
                        // AudioMuteMuteAudio. Any other value, including 0 after a failed
                        // read, reads as unmuted.
                        speakerMuteStatus = (mValue == (int)VCPSubFunction.AudioMuteMuteAudio);
                        _logger.WriteLog(EventLevel.Informational, $"DisplayControls::GetSpeakerMuteStatus : Speaker mute status is set through VCP invocation. Status = {isSuccess}, mValue = {mValue} and speakerMuteStatus = {speakerMuteStatus}");
                    }
                }
            }

            _logger.WriteLog(EventLevel.Informational, $"Exit DisplayControls : GetSpeakerMuteStatus");
            return isSuccess;
        }

        /// <summary>
        /// Writes mute with the same input-based routing as GetSpeakerMuteStatus. Nothing is
        /// written, and false is returned, when the monitor is unknown or lacks
        /// AudioMuteOrScreenBlank.
        /// </summary>
        public bool SetSpeakerMute(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            bool isSuccess = false;
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo mInfoObj))
            {
                CheckVCPFeaturesExists(mInfoObj);
                if (mInfoObj.VCPMasterFeatures.Exists(x => x.MasterFeature == VCPMasterFunction.AudioMuteOrScreenBlank))
                {
                    MonitorHelper.Instance.GetNonContinuousVCPFeatureValue(serialNumber, VCPMasterFunction.InputSelect, out VCPSubFunction vcpSubInputSelectFunction);
                    if (vcpSubInputSelectFunction == VCPSubFunction.InputSelectUSBC1 || vcpSubInputSelectFunction == VCPSubFunction.InputSelectUSBC2 ||
                        vcpSubInputSelectFunction == VCPSubFunction.InputSelectUSBC1VideoThunderbolt4 || vcpSubInputSelectFunction == VCPSubFunction.InputSelectUSBC2VideoThunderbolt4)
                    {
                        _logger.WriteLog(EventLevel.Informational, $"Inside DisplayControls : GetSpeakerVolume : Setting Speaker volume through system master volume as type C input selected");
                        // Only AudioMuteMuteAudio mutes the OS output; any other sub-function
                        // unmutes it.
                        bool enable = (vcpSubFunction == VCPSubFunction.AudioMuteMuteAudio);
                        AudioHandler.SetMasterVolumeMute(enable);
                        _logger.WriteLog(EventLevel.Informational, $"Inside DisplayControls : GetSpeakerVolume : Speaker volume set is done through API");
                        // Success is set without any result from AudioHandler.
                        isSuccess = true;
                    }
                    else
                    {
                        // For non-USB-C inputs, the caller's sub-function is written to
                        // AudioMuteOrScreenBlank unchanged.
                        isSuccess = MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.AudioMuteOrScreenBlank, serialNumber, vcpSubFunction);
                        _logger.WriteLog(EventLevel.Informational, $"Inside DisplayControls : GetSpeakerVolume : Speaker volume set is done through VCP invocation");
                    }
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// Prefers the dedicated RestoreLuminanceContrastDefaults feature, written with Enable. It
        /// falls back to the general Reset feature with ResetBrightnessMenu only when the dedicated
        /// one is not listed. Returns false when the monitor is unknown or lists neither.
        /// </summary>
        public bool ExecuteBrightnessContrastReset(string serialNumber)
        {
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo mInfoObj))
            {
                if (mInfoObj.VCPMasterFeatures.Exists(x => x.MasterFeature.Equals(VCPMasterFunction.RestoreLuminanceContrastDefaults)))
                {
                    return MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.RestoreLuminanceContrastDefaults,
                        serialNumber,
                        VCPSubFunction.Enable);
                }
                else if(mInfoObj.VCPMasterFeatures.Exists(x => x.MasterFeature.Equals(VCPMasterFunction.Reset)))
                {
                    return MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.Reset,
                                                                              serialNumber,
                                                                              VCPSubFunction.ResetBrightnessMenu);
                }
            }
            return false;
        }

        /// <summary>
        /// Same pattern as the brightness reset: RestoreFactoryColorDefaults with Enable first,
        /// otherwise Reset with the ResetSettingsMenu sub-function, otherwise false.
        /// </summary>
        public bool ExecuteColorReset(string serialNumber)
        {
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo mInfoObj))
            {
                if (mInfoObj.VCPMasterFeatures.Exists(x => x.MasterFeature.Equals(VCPMasterFunction.RestoreFactoryColorDefaults)))
                {
                    return MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.RestoreFactoryColorDefaults,
                        serialNumber,
                        VCPSubFunction.Enable);
                }
                else if(mInfoObj.VCPMasterFeatures.Exists(x => x.MasterFeature.Equals(VCPMasterFunction.Reset)))
                {
                    return MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.Reset,
                                                                              serialNumber,
                                                                              VCPSubFunction.ResetSettingsMenu);
                }
            }
            return false;
        }

        /// <summary>
        /// Disables enhance light for the monitor before resetting the camera by device ID, and
        /// either handler may be null. The enhance light result is not used. A null CameraHandler
        /// yields false through GetValueOrDefault.
        /// </summary>
        public bool ExecuteCameraReset(string serialNumber, string cameraDeviceID)
        {
            EnhanceLightHandler?.DisableEnhanceLight(serialNumber);
            return (CameraHandler?.ExecuteCameraReset(cameraDeviceID)).GetValueOrDefault();
        }
    }
}
