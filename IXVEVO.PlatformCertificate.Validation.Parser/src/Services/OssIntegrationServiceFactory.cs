namespace IXVEVO.PlatformCertificate.Validation.Parser.Services;

/// <summary>
/// Provides a thread-safe, lazily initialized singleton instance of IOssIntegrationService.
/// </summary>
public static class OssIntegrationServiceFactory
{
    private static IOssIntegrationService? _instance;
    private static readonly object _lock = new object();
    private static bool _isInitialized = false;

    /// <summary>
    /// Gets the singleton instance of IOssIntegrationService.
    /// </summary>
    /// <returns>The singleton instance of IOssIntegrationService.</returns>
    /// <exception cref="Commons.Exceptions.OssApiException">Thrown if the instance cannot be created.</exception>
    public static IOssIntegrationService GetInstance()
    {
        // Double-checked locking: the first check avoids taking the lock once an instance exists,
        // and the second stops two threads from both creating one.
        if (_instance != null)
            return _instance;

        lock (_lock)
        {
            if (_instance != null)
                return _instance;

            try
            {
                // Nothing reads this flag; it is only set here and cleared by Reset.
                if (!_isInitialized)
                {
                    _isInitialized = true;
                }

                // All defaults are used, so this instance also pins the built-in root certificate.
                _instance = new OssIntegrationService(
                    userInput: null,
                    win32ComputerSystemProductService: null,
                    win32ComputerSystemService: null,
                    ossAuthClientService: null,
                    httpClientWrapperService: null
                    );
                return _instance;
            }
            catch (Exception ex)
            {
                Serilog.Log.Warning("Failed to load OSS root certificate, using default configuration: {Message}", ex.Message);
                throw Commons.Exceptions.OssApiException.ApiError("Unexpected error occurred while creating OssIntegrationService instance", ex);
            }
        }
    }

    /// <summary>
    /// Resets the singleton instance. Primarily intended for testing scenarios.
    /// </summary>
    public static void Reset()
    {
        // Reset takes the same lock, so it cannot clear the instance while another thread is
        // creating it.
        lock (_lock)
        {
            _instance = null;
            _isInitialized = false;
        }
    }
}
