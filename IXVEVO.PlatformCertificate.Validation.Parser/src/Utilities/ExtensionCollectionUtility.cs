/*
 * Adds a First extension for X509ExtensionCollection that checks its arguments and returns the
 * first extension matching a predicate, logging at Verbose level before each exception it throws.
 */
using Serilog;
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace IXVEVO.PlatformCertificate.Validation.Parser.Utilities
{
    internal static class ExtensionCollectionUtility
    {
        public static X509Extension First(this X509ExtensionCollection source, Func<X509Extension, bool> predicate)
        {
            if (source == null)
            {
                Log.Verbose("Argument source is null.");
                throw new ArgumentNullException(nameof(source));
            }

            if (predicate == null)
            {
                Log.Verbose("Argument predicate is null.");
                throw new ArgumentNullException(nameof(predicate));
            }

            try
            {
                // OfType gives LINQ a typed sequence; when nothing matches, LINQ's First throws
                // InvalidOperationException, which is logged and rethrown with its original stack
                // trace.
                return source.OfType<X509Extension>().First(predicate);
            }
            catch (InvalidOperationException)
            {
                Log.Verbose("No element satisfies the condition in predicate.");
                throw;
            }
        }
    }
}
