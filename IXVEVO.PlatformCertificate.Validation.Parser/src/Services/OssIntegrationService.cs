/*
 * Obtains a platform certificate package for the local machine from a remote ordering service over
 * HTTPS. GetPlatformCertificatePackageAsync drives the flow: it resolves credentials (prompting
 * when needed), exchanges them for an access token, reads the serial and product numbers through
 * WMI, posts them as JSON and picks the matching entry from the reply. The HTTP wrapper built in
 * the constructor is shared by the token client and the certificate request, and its TLS callback
 * pins server chains to one root certificate. Most failures surface as OssApiException,
 * DeviceDataException or OssAuthenticationException.
 */
using IXVEVO.PlatformCertificate.Validation.Collector.Utilities.Services;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI.Services;
using IXVEVO.PlatformCertificate.Validation.Commons.Exceptions;
using IXVEVO.PlatformCertificate.Validation.OssClient.Services;
using IXVEVO.PlatformCertificate.Validation.Parser.Models;
using System.Net;
using System.Net.Http;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace IXVEVO.PlatformCertificate.Validation.Parser.Services;

/// <summary>
/// Service for integrating OSS authentication and user input functionality.
/// </summary>
public class OssIntegrationService : IOssIntegrationService
{
    private readonly IUserInput _userInput;
    private readonly IWmiService<Win32ComputerSystemProduct> _win32ComputerSystemProductService;
    private readonly IWmiService<Win32ComputerSystem> _win32ComputerSystemService;
    private readonly IOssAuthClientService _ossAuthClientService;
    private readonly IHttpClientWrapperService _httpClientWrapperService;

    /// <summary>
    /// Initializes a new instance of the <see cref="OssIntegrationService"/> class.
    /// </summary>
    /// <param name="userInput">Service for reading user input from console.</param>
    /// <param name="win32ComputerSystemProductService">Service for WMI computer system product operations.</param>
    /// <param name="win32ComputerSystemService">Service for WMI computer system operations.</param>
    /// <param name="ossAuthClientService">Service for OSS authentication operations.</param>
    /// <param name="httpClientWrapperService">Service for HTTP client operations.</param>
    /// <param name="rootCertificate">Optional X509Certificate2 to use for OSS root certificate validation. If null, defaults to a built-in DigiCert root certificate.</param>
    public OssIntegrationService(
        IUserInput? userInput = null,
        IWmiService<Win32ComputerSystemProduct>? win32ComputerSystemProductService = null,
        IWmiService<Win32ComputerSystem>? win32ComputerSystemService = null,
        IOssAuthClientService? ossAuthClientService = null,
        IHttpClientWrapperService? httpClientWrapperService = null,
        X509Certificate2? rootCertificate = null)
    {
        // Each dependency falls back to a concrete default when null, so a parameterless
        // construction works and tests can inject any subset.
        _userInput = userInput ?? new UserInput();
        _win32ComputerSystemProductService = win32ComputerSystemProductService ?? new Win32ComputerSystemProductService();
        _win32ComputerSystemService = win32ComputerSystemService ?? new Win32ComputerSystemService(new WmiHelper(), new WmiManagementObjectService());
        // rootCertificate is only used here: when a wrapper is injected,
        // CreateHttpClientWrapperService is not called and the root is ignored.
        _httpClientWrapperService = httpClientWrapperService ?? CreateHttpClientWrapperService(rootCertificate);
        // This must follow the wrapper assignment so that the default token client sends its
        // requests through the same pinned wrapper as PostCertificateRequestAsync.
        _ossAuthClientService = ossAuthClientService ?? new OssAuthClientService(_httpClientWrapperService);
    }

    /// <inheritdoc/>
    public (string clientId, string clientSecret) GetCredentials(string? clientId, string? clientSecret)
    {
        // Null arguments become empty strings so that the blank checks below treat null, empty and
        // whitespace alike.
        var clientIdVal = clientId ?? string.Empty;
        var clientSecretVal = clientSecret ?? string.Empty;
        // A blank client ID prompts for both values and discards any secret passed in, e.g. (null,
        // "s") prompts twice, while ("id", " ") prompts only for the secret and ("id", "s")
        // returns unchanged without prompting.
        if (string.IsNullOrWhiteSpace(clientIdVal))
        {
            Serilog.Log.Verbose("Secure Credential Handling");

            Console.Write("Enter your clientID: ");
            clientIdVal = _userInput.ReadLine();
            Console.Write("Enter your clientSecret: ");
            clientSecretVal = _userInput.ReadPassword();
        }
        else if (!string.IsNullOrWhiteSpace(clientIdVal) && string.IsNullOrWhiteSpace(clientSecretVal))
        {
            Serilog.Log.Verbose("Secure Credential Handling");

            Console.Write("Enter your clientSecret: ");
            clientSecretVal = _userInput.ReadPassword();
        }

        return (clientIdVal, clientSecretVal);
    }

    /// <inheritdoc/>
    public async Task<string> AuthenticateWithUserCredentialsAsync(string? customUrl = null, string? clientId = null, string? clientSecret = null)
    {
        Serilog.Log.Verbose("Starting OSS authentication with user credentials");

        (string clientIdVal, string clientSecretVal) = GetCredentials(clientId, clientSecret);

        // customUrl goes to the token request as well as to PostCertificateRequestAsync, so the
        // same override value reaches both calls.
        var accessToken = await _ossAuthClientService.GetAccessTokenAsync(clientIdVal, clientSecretVal, customUrl);

        Serilog.Log.Verbose("Successfully completed OSS authentication");

        return accessToken;
    }

    /// <inheritdoc/>
    public OssDeviceData GetDeviceData()
    {
        // Both WMI queries run before either result is checked, so the product lookup failing is
        // reported even when the system lookup would also fail.
        var win32ComputerSystemProduct = _win32ComputerSystemProductService.GetData();
        var win32ComputerSystem = _win32ComputerSystemService.GetData();

        // Comparing with the Empty instances is how a failed WMI read is detected; each case
        // throws with its own label, the product check first.
        if (win32ComputerSystemProduct.Equals(Win32ComputerSystemProduct.Empty))
        {
            throw DeviceDataException.Win32DataUnavailable("computer system product");
        }

        if (win32ComputerSystem.Equals(Win32ComputerSystem.Empty))
        {
            throw DeviceDataException.Win32DataUnavailable("system info");
        }

        // The serial comes from the product's IdentifyingNumber and the product number from the
        // system SKU; null WMI values become empty strings rather than failing here.
        var deviceData = new OssDeviceData
        {
            SerialNumber = win32ComputerSystemProduct.IdentifyingNumber ?? string.Empty,
            ProductNumber = win32ComputerSystem.SystemSkuNumber ?? string.Empty,
        };

        return deviceData;
    }

    /// <inheritdoc/>
    public async Task<(string certificatePackage, OssDeviceData deviceData)?> GetPlatformCertificatePackageAsync(string? customUrl = null, string? clientId = null, string? clientSecret = null)
    {
        Serilog.Log.Verbose("Starting OSS API certificate package retrieval");

        // Order matters: the token is needed for the request, and device data is read only after
        // authentication succeeds, so a credential error is raised before any WMI query.
        var accessToken = await AuthenticateWithUserCredentialsAsync(customUrl, clientId, clientSecret);

        var deviceData = GetDeviceData();

        // Only this one device is sent and no purchase order is given, so the serial-based payload
        // is always built for this call.
        var ossResult = await PostCertificateRequestAsync(accessToken, new[] { deviceData }, customUrl);

        if (ossResult?.Data != null)
        {
            // Matching is exact and case-sensitive on both numbers, and entries with a blank
            // package are skipped; with several qualifying entries the first in response order
            // wins.
            var match = ossResult.Data.FirstOrDefault(d =>
                d.SerialNumber == deviceData.SerialNumber &&
                d.ProductNumber == deviceData.ProductNumber &&
                !string.IsNullOrWhiteSpace(d.CertificatePackage)
            );

            if (match != null)
            {
                Serilog.Log.Information("Found platform certificate package from OSS API for device {SerialNumber}", match.SerialNumber);
                return (match.CertificatePackage, deviceData);
            }
        }

        // Reached both when the response has no data array and when no entry qualifies, so either
        // case ends in CertificatePackageNotFound rather than a null result.
        Serilog.Log.Warning("Certificate package not found for device {SerialNumber} / {ProductNumber}", deviceData.SerialNumber, deviceData.ProductNumber);
        throw OssApiException.CertificatePackageNotFound(deviceData.SerialNumber, deviceData.ProductNumber);
    }

    /// <inheritdoc/>
    public async Task<OssApiResponse> PostCertificateRequestAsync(string accessToken, IEnumerable<OssDeviceData> devices, string? customUrl = null, string? purchaseOrder = null)
    {
        // Declared outside the try so the catch blocks can name the endpoint; it stays empty if a
        // failure happens before the URL is built.
        var platformCertsUrl = string.Empty;
        try
        {
            Serilog.Log.Verbose("Starting OSS API certificate request");

            var ossUrl = "https://order-service.example";
            // A non-blank customUrl is used as the complete endpoint after trimming, not as a base
            // address; otherwise the fixed base has any trailing slash removed and the versioned
            // path appended.
            platformCertsUrl = string.IsNullOrWhiteSpace(customUrl) ? $"{ossUrl.TrimEnd('/')}/api/v1/platformCerts" : customUrl.Trim();

            // Headers are set on the shared wrapper rather than on this request, using the token
            // obtained by the caller.
            _httpClientWrapperService.AddHeader("Authorization", $"Bearer {accessToken}");
            _httpClientWrapperService.AddHeader("Accept", "application/json");

            OssRequestPayload payload;
            // A non-blank purchase order selects the PO payload and the devices sequence is then
            // not read at all; otherwise each device becomes one serial/product pair.
            if (!string.IsNullOrWhiteSpace(purchaseOrder))
            {
                payload = new PlatformCertRequestPO { PurchaseOrder = purchaseOrder };
            }
            else
            {
                // A null devices sequence makes Select throw ArgumentNullException, which the
                // catch filter lets through unwrapped because it derives from ArgumentException.
                payload = new PlatformCertRequestSerial { Serials = [.. devices.Select(d => new PlatformCertRequestSerials { SerialNumber = d.SerialNumber, ProductNumber = d.ProductNumber })] };
            }
            // Serializing with the runtime type rather than the abstract base writes the concrete
            // class's data members, e.g. {"serials":[{"productNumber":"P","serialNumber":"S"}]},
            // with member names taken from the DataMember attributes.
            var jsonSerializer = new DataContractJsonSerializer(payload.GetType());
            var jsonString = string.Empty;

            using (var ms = new MemoryStream())
            {
                jsonSerializer.WriteObject(ms, payload);
                jsonString = Encoding.UTF8.GetString(ms.ToArray());
            }

            var content = new StringContent(jsonString, Encoding.UTF8, "application/json");
            Serilog.Log.Verbose("Making request to {PlatformCertsUrl} with payload: {Payload}", platformCertsUrl, jsonString);
            var response = await _httpClientWrapperService.PostAsync(platformCertsUrl, content);
            // An empty or whitespace body is rejected before deserialization; the OssApiException
            // thrown here passes through the filtered catch below unchanged.
            if (string.IsNullOrWhiteSpace(response))
            {
                Serilog.Log.Warning("Empty response received from platform certificates API");
                throw OssApiException.EmptyResponse(platformCertsUrl);
            }

            var jsonDeserializer = new DataContractJsonSerializer(typeof(OssApiResponse));
            using var responseStream = new MemoryStream(Encoding.UTF8.GetBytes(response));
            // Members absent from the JSON stay null, so Data can be null and callers must check
            // it, as GetPlatformCertificatePackageAsync does.
            return (OssApiResponse)jsonDeserializer.ReadObject(responseStream);

        }
        catch (HttpRequestException httpEx)
        {
            // Transport failures such as connection errors are wrapped as ApiError with the
            // endpoint for context.
            Serilog.Log.Error("HTTP request failed while retrieving platform certificates from {Url}: {Message}", platformCertsUrl, httpEx.Message);
            throw OssApiException.ApiError(platformCertsUrl, httpEx);
        }
        catch (Exception ex) when (ex is not OssAuthenticationException and not DeviceDataException and not OssApiException and not ArgumentException)
        {
            Serilog.Log.Error("Unexpected error during OSS API certificate request: {Message}", ex.Message);
            throw OssApiException.UnexpectedError(string.IsNullOrEmpty(platformCertsUrl) ? "OSS API" : platformCertsUrl, ex);
        }
    }

    /// <summary>
    /// Creates an IHttpClientWrapperService instance with a custom certificate validation callback
    /// that uses the provided OSS root certificate.
    /// </summary>
    /// <param name="rootCertificate">X509Certificate2 to use for validation. If null, defaults to built-in certificate.</param>
    /// <returns>An IHttpClientWrapperService configured with OSS root certificate validation.</returns>
    /// <exception cref="OssApiException">Thrown when the OSS root certificate is unavailable or the service cannot be created.</exception>
    private static IHttpClientWrapperService CreateHttpClientWrapperService(X509Certificate2? rootCertificate)
    {
        try
        {
            // An explicit root takes precedence; only when none is given is the embedded
            // certificate decoded, and any problem there arrives as an OssApiException.
            X509Certificate2 ossRootCert = rootCertificate ?? LoadEmbeddedOssRootCertificate();

            if (ossRootCert == null)
            {
                Serilog.Log.Warning("No OSS root certificate available, creating HttpClientWrapperService without custom certificate validation");
                throw OssApiException.ApiError($"No OSS root certificate available, creating HttpClientWrapperService without custom certificate validation");
            }

            // The lambda captures ossRootCert, so every TLS handshake made through this handler is
            // checked against that same root; the null-forgiving operators pass nulls on, where
            // the validator checks them.
            var handler = new HttpClientHandler
            {
                ServerCertificateCustomValidationCallback = (requestMessage, cert, chain, errors) =>
                    ValidateCertificateWithCustomRoot(cert!, chain!, errors, ossRootCert)
            };

            return new HttpClientWrapperService(handler);
        }
        catch (OssApiException)
        {
            // Keeps specific errors from the root loading intact instead of rewrapping them in the
            // general handler below.
            throw; // Re-throw OssApiException as-is since we want to preserve it
        }
        catch (Exception ex)
        {
            throw OssApiException.ApiError("Failed to create HttpClientWrapperService with OSS root certificate", ex);
        }
    }

    /// <summary>
    /// Gets the embedded OSS root certificate.
    /// </summary>
    /// <returns>The embedded X509Certificate2.</returns>
    /// <exception cref="OssApiException">Thrown when the base64 string is invalid or certificate creation fails.</exception>
    private static X509Certificate2 LoadEmbeddedOssRootCertificate()
    {
        try
        {
            // The certificate is stored as a Base64 DER literal so the service needs no file or
            // certificate store to find its root.
            string ossRootCertBase64 = "MIIDjjCCAnagAwIBAgIQAzrx5qcRqaC7KGSxHQn65TANBgkqhkiG9w0BAQsFADBhMQswCQYDVQQGEwJVUzEVMBMGA1UEChMMRGlnaUNlcnQgSW5jMRkwFwYDVQQLExB3d3cuZGlnaWNlcnQuY29tMSAwHgYDVQQDExdEaWdpQ2VydCBHbG9iYWwgUm9vdCBHMjAeFw0xMzA4MDExMjAwMDBaFw0zODAxMTUxMjAwMDBaMGExCzAJBgNVBAYTAlVTMRUwEwYDVQQKEwxEaWdpQ2VydCBJbmMxGTAXBgNVBAsTEHd3dy5kaWdpY2VydC5jb20xIDAeBgNVBAMTF0RpZ2lDZXJ0IEdsb2JhbCBSb290IEcyMIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAuzfNNNx7a8myaJCtSnX/RrohCgiN9RlUyfuI2/Ou8jqJkTx65qsGGmvPrC3oXgkkRLpimn7Wo6h+4FR1IAWsULecYxpsMNzaHxmx1x7e/dfgy5SDN67sH0NO3Xss0r0upS/kqbitOtSZpLYl6ZtrAGCSYP9PIUkY92eQq2EGnI/yuum06ZIya7XzV+hdG82MHauVBJVJ8zUtluNJbd134/tJS7SsVQepj5WztCO7TG1F8PapspUwtP1MVYwnSlcUfIKdzXOS0xZKBgyMUNGPHgm+F6HmIcr9g+UQvIOlCsRnKPZzFBQ9RnbDhxSJITRNrw9FDKZJobq7nMWxM4MphQIDAQABo0IwQDAPBgNVHRMBAf8EBTADAQH/MA4GA1UdDwEB/wQEAwIBhjAdBgNVHQ4EFgQUTiJUIBiV5uNu5g/6+rkS7QYXjzkwDQYJKoZIhvcNAQELBQADggEBAGBnKJRvDkhj6zHd6mcY1Yl9PMWLSn/pvtsrF9+wX3N3KjITOYFnQoQj8kVnNeyIv/iPsGEMNKSuIEyExtv4NeF22d+mQrvHRAiGfzZ0JFrabA0UWTW98kndth/Jsw1HKj2ZL7tcu7XUIOGZX1NGFdtom/DzMNU+MeKNhJ7jitralj41E6Vf8PlwUHBHQRFXGU7Aj64GxJUTFy8bJZ918rGOmaFvE7FBcf6IKshPECBV1/MUReXgRPTqh5Uykw7+U0b6LJ3/iyK5S9kJRaTepLiaWN0bfVKfjllDiIGknibVb63dDcY3fe0Dkhvld1927jyNxF1WW6LZZm6zNTflMrY=";

            if (string.IsNullOrWhiteSpace(ossRootCertBase64))
            {
                throw OssApiException.ApiError("OSS root certificate not configured in RootCACertificates.OssRootCa");
            }

            // Convert raises FormatException for bad Base64 and the constructor raises
            // CryptographicException for bytes that are not a certificate; each is mapped to its
            // own message below.
            return new X509Certificate2(Convert.FromBase64String(ossRootCertBase64));
        }
        catch (OssApiException)
        {
            throw; // Re-throw OssApiException as-is since we want to preserve it
        }
        catch (FormatException ex)
        {
            throw OssApiException.ApiError("OSS root certificate is not in valid Base64 format", ex);
        }
        catch (System.Security.Cryptography.CryptographicException ex)
        {
            throw OssApiException.ApiError("Failed to create X509Certificate2 from OSS root certificate data", ex);
        }
        catch (Exception ex)
        {
            throw OssApiException.UnexpectedError("OSS root certificate loading", ex);
        }
    }

    /// <summary>
    /// Custom certificate validation callback that validates certificates against the provided root certificate.
    /// </summary>
    /// <param name="certificate">The server certificate being validated.</param>
    /// <param name="chain">The certificate chain being built.</param>
    /// <param name="sslPolicyErrors">The SSL policy errors.</param>
    /// <param name="rootCertificate">The X509Certificate2 to use for validation.</param>
    /// <returns>True if the certificate is valid, false otherwise.</returns>
    private static bool ValidateCertificateWithCustomRoot(X509Certificate2 certificate, X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors, X509Certificate2 rootCertificate)
    {
        // The handler may pass nulls through the null-forgiving call site, so a missing
        // certificate or chain is treated as a rejection rather than throwing.
        if (certificate == null || chain == null)
        {
            Serilog.Log.Warning("Certificate validation failed: certificate or chain is null");
            return false;
        }

        Serilog.Log.Verbose("Validating certificate for {Subject} with SSL policy errors: {Errors}",
            certificate.Subject, sslPolicyErrors);

        // Accept certificates with no SSL policy errors
        if (sslPolicyErrors == System.Net.Security.SslPolicyErrors.None)
        {
            // A server that the operating system already trusts, with a matching host name, is
            // accepted without consulting the pinned root.
            return true;
        }

        // Check if this is only a chain validation issue (untrusted root)
        if (sslPolicyErrors == System.Net.Security.SslPolicyErrors.RemoteCertificateChainErrors)
        {
            Serilog.Log.Verbose("Attempting validation with custom OSS root certificate");
            // Create a custom chain policy with the provided root certificate
            chain.ChainPolicy.ExtraStore.Add(rootCertificate);
            // The chain supplied by the handler is reconfigured in place: the pinned root is added
            // as an extra candidate, revocation is not checked, and an untrusted root is allowed
            // so Build can succeed when the root is absent from the system store.
            chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
            chain.ChainPolicy.VerificationFlags = X509VerificationFlags.AllowUnknownCertificateAuthority;

            // Build the chain with the custom root
            bool isValid = chain.Build(certificate);

            // Additional validation: ensure the chain terminates with our custom root certificate
            if (isValid && chain.ChainElements.Count > 0)
            {
                // AllowUnknownCertificateAuthority would accept any untrusted root, so the last
                // element is compared by thumbprint to require that the chain ends at the pinned
                // certificate; a chain ending at another root returns false.
                var chainRoot = chain.ChainElements[chain.ChainElements.Count - 1].Certificate;
                bool chainTerminatesWithCustomRoot = chainRoot.Thumbprint.Equals(rootCertificate.Thumbprint, StringComparison.OrdinalIgnoreCase);

                if (chainTerminatesWithCustomRoot)
                {
                    Serilog.Log.Verbose("Certificate validation successful with custom OSS root certificate");
                }
                else
                {
                    Serilog.Log.Warning("Certificate chain does not end with expected OSS root certificate");
                }

                return chainTerminatesWithCustomRoot;
            }
            else
            {
                Serilog.Log.Warning("Certificate chain validation failed even with custom OSS root certificate");
            }
        }
        else
        {
            // For other SSL policy errors (name mismatch, etc.), we don't accept them
            Serilog.Log.Warning("Certificate validation failed with non-chain-related SSL errors: {Errors}", sslPolicyErrors);
        }

        // Reached when Build fails, when the chain is empty, or when errors other than a chain
        // error alone were reported.
        return false;
    }
}
