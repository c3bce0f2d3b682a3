// Start of the platform-certificate command-line program: configures the logger, parses the
// arguments with CommandLineService and hands them to ValidationManagerService.Execute.
using IXVEVO.PlatformCertificate.Validation.Commons.Configuration;
using IXVEVO.PlatformCertificate.Validation.Validator.Services;
using Serilog;

SharedConfiguration.ConfigureLogger(args.Any(a => a.TrimStart('-').Equals("Verbose", StringComparison.OrdinalIgnoreCase)));
try
{
    using var manager = new ValidationManagerService();
    manager.Execute(new CommandLineService().GetCommandLineData(args));
    return 0;
}
catch (Exception ex)
{
    Log.Error("{Message:l}", ex.Message);
    return 1;
}
finally
{
    Log.CloseAndFlush();
}
