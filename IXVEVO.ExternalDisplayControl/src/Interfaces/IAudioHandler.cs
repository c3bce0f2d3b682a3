namespace IXVEVO.ExternalDisplayControl.Interfaces
{
    /// <summary>
    /// The system's master volume and mute (AudioHandler).
    /// </summary>
    public interface IAudioHandler
    {
        double GetMasterVolume();
        bool GetMasterVolumeMute();
        void SetMasterVolume(float newLevel);
        void SetMasterVolumeMute(bool isMuted);
    }
}
