/*
 * Defines the exception for configuration problems. It carries no error code, and its constructors
 * only forward the message, the inner exception or the serialization data to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace IXVEVO.PlatformCertificate.Validation.Commons.Exceptions
{
    [Serializable]
    public class ConfigurationException : Exception
    {
        public ConfigurationException(
            string message) : base(message)
        {
        }

        public ConfigurationException() { }

        public ConfigurationException(
            string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ConfigurationException(
            SerializationInfo info,
            StreamingContext context) : base(info, context)
        {
        }
    }
}
