/*
 * Implements ILoggerAdapter with methods that ignore their arguments, so code that needs a logger
 * can run without output; since it holds no state, the one Instance can be shared by every caller.
 */
using System;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.Logging;

/// <summary>
/// Null-object logger adapter that discards all log output.
/// </summary>
public class NullLoggerAdapter : ILoggerAdapter
{
    /// <summary>Shared singleton instance.</summary>
    public static readonly ILoggerAdapter Instance = new NullLoggerAdapter();

    /// <summary>
    /// The private constructor makes Instance the only object of this type reachable outside the
    /// class.
    /// </summary>
    private NullLoggerAdapter()
    {
    }

    /// <inheritdoc />
    public void Information(string message) {}

    /// <inheritdoc />
    public void Information(string messageTemplate, params object[] propertyValues) {}

    /// <inheritdoc />
    public void Error(string message) {}

    /// <inheritdoc />
    public void Error(string messageTemplate, params object[] propertyValues) {}

    /// <inheritdoc />
    public void Error(Exception exception, string messageTemplate, params object[] propertyValues) {}

    /// <inheritdoc />
    public void Warning(string message) {}

    /// <inheritdoc />
    public void Warning(string messageTemplate, params object[] propertyValues) {}

    /// <inheritdoc />
    public void Debug(string message) {}

    /// <inheritdoc />
    public void Debug(string messageTemplate, params object[] propertyValues) {}
}
