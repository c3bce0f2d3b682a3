/*
 * Creates EdidReader, EdidParser and CapabilityParser objects that share one static logger, which
 * starts as FileLogger.FileLoggerInstance and can be replaced through Initialize.
 */
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.CapabilityString;
using IXVEVO.ExternalDisplayControl.Edid;

namespace IXVEVO.ExternalDisplayControl.Factory
{
    internal static class CreatorFactory
    {
        public static ILogger loggerInstance;

        static CreatorFactory()
        {
            loggerInstance = FileLogger.FileLoggerInstance;
        }

        public static void Initialize(ILogger instance)
        {
            loggerInstance = instance;
        }

        public static EdidReader EdidReaderInstance
        {
            // Each property read builds a new object, so a logger set by Initialize reaches only
            // objects created after that call.
            get { return new EdidReader(loggerInstance); }
        }

        public static EdidParser EdidParserInstance
        {
            get { return new EdidParser(loggerInstance); }
        }

        public static CapabilityParser CapabilityParserInstance
        {
            get { return new CapabilityParser(loggerInstance); }
        }
    }
}
