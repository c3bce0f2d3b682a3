/*
 * Checks for an elevated session, then for each instance of the dock accessory WMI class builds a
 * SIAM put XML document and invokes the WMI put method on that instance. The document carries
 * either the new password alone or the current and new passwords as one comma-joined value,
 * depending on whether CurrentPassword was bound. Both passwords pass through Core, which turns
 * each SecureString into plain text, and are XML-escaped before insertion. A dock counts as done
 * only when the WMI ReturnValue is zero and the code attribute of the returned put_response_value
 * tag is "0"; otherwise an error record is written.
 */
using System;
using System.Management;
using System.Management.Automation;
using System.Security;
using System.Security.AccessControl;

namespace IXVEVO.Docks
{
    /// <summary>
    /// Sets the admin password on every dock instance, or changes it when CurrentPassword is given.
    /// </summary>
    [Cmdlet(VerbsCommon.Set, "HPDockAdminPassword", HelpUri = "https://docs.example/client-management/doc/set-hpdockadminpassword")]
    public class SetHPDockAdminPassword : PSCmdlet
    {
        /// <summary>
        /// Assigned in the constructor with this cmdlet; the default! initializer only quiets
        /// nullable analysis until then. ProcessRecord uses it for the admin check and for
        /// SecureString conversion.
        /// </summary>
        internal DockCore Core = default!;

        // Parameters
        [Parameter(Position = 0, Mandatory = true, HelpMessage = "Allows the IT administrator to specify the new admin password for the dock to use. Please make sure the password is at least 6 characters long and not more than 32 characters long.")]
        public SecureString AdminPassword { get; set; }

        /// <summary>
        /// Its presence selects the put_value name: null sends SetCredentials, non-null sends
        /// ChangeCredentials with both passwords.
        /// </summary>
        [Parameter(Position = 1, Mandatory = false, HelpMessage = "Allows the IT administrator to specify the current admin password for the dock if there is one set. If the dock currently has an admin password set and this parameter is not provided, the command will fail. Likewise, if a current password is provided but it is incorrect or there is no dock password set, the command will fail.")]
        public SecureString CurrentPassword { get; set; }

        public SetHPDockAdminPassword()
        {
            // Each cmdlet object gets its own DockCore bound to itself.
            Core = new DockCore(this);
        }

        protected override void ProcessRecord()
        {
            // Runs before any WMI access; throwing from ProcessRecord makes PowerShell stop the
            // command with a terminating error.
            if (!Core.IsAdministrator())
            {
                throw new PrivilegeNotHeldException("elevated administrator");
            }

            // No connected-dock query runs first, so an empty instance list finishes silently with
            // no output.
            ManagementClass managementClass = new ManagementClass("root/IXVEVO/InstrumentedServices/v1", "hp_dockaccessory", null);

            // The loop body sends one put call per instance, each with a freshly built document.
            foreach (ManagementObject managementObject in managementClass.GetInstances())
            {
                // This prefix leaves si:values open, so exactly one put_value is appended by the
                // branch below and the closing append completes the document.
                string xml = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><si:put xmlns:si=\"http://frameworks.hp.com/siam\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:schemaLocation=\"http://frameworks.hp.com/siam siam.xsd\"><si:security><si:blob></si:blob></si:security><si:header/><si:values>";

                // SetCredentials applies when no password is set yet; ChangeCredentials sends
                // "current,new" joined by a comma.
                if (CurrentPassword == null)
                {
                    // SecurityElement.Escape turns <, >, &, " and ' into entities, so a password
                    // such as a&b is sent as a&amp;b and the document stays well-formed.
                    xml += "\r\n\r\n    <si:put_value name=\"SetCredentials\">" + SecurityElement.Escape(Core.SecureStringToString(AdminPassword)) + "</si:put_value>";
                }
                else
                {
                    WriteVerbose("Current password provided, attempting to change password.");
                    // A comma inside either password would leave the "current,new" pair ambiguous
                    // to the receiver.
                    xml += "\r\n\r\n    <si:put_value name=\"ChangeCredentials\">" + SecurityElement.Escape(Core.SecureStringToString(CurrentPassword)) + "," + SecurityElement.Escape(Core.SecureStringToString(AdminPassword)) + "</si:put_value>";
                }

                // Closes the values and put elements opened in the prefix.
                xml += "\r\n\r\n</si:values></si:put>";

                // The parameter object comes from the class definition and is filled only with
                // xmlDocument before the call.
                ManagementBaseObject inParams = managementClass.GetMethodParameters("put");
                inParams["xmlDocument"] = xml;
                // Passing null uses default invocation options.
                ManagementBaseObject outParams = managementObject.InvokeMethod("put", inParams, null);

                // This is the WMI method's own status; the SIAM code in the response is checked
                // only when it is zero.
                int ret = (int)outParams["ReturnValue"];
                // May be null; the regex below matches against an empty string in that case.
                string xmlOut = (string)outParams["xmlResponse"];

                WriteVerbose(string.Format("ReturnValue:{0}", ret));
                WriteVerbose("xmlResponse:" + xmlOut);

                // Any failure returns at once, so later docks keep their old password.
                if (ret != 0)
                {
                    // Non-terminating error with no target object; the return ends the loop.
                    WriteError(new ErrorRecord(new Exception(String.Format("Failed to set dock password. Return value: {0}", ret)), "SetDockPasswordError", ErrorCategory.InvalidOperation, null));
                    return;
                }
                else
                {
                    // Parse the SIAM status on its own without depending on global error collections (for PS 5.1 compatibility)
                    string? responseStatus = null;
                    string? responseInfo = null;

                    // Finds the first put_response_value start or self-closing tag, with any
                    // namespace prefix and any case. For example, <si:put_response_value code="0"
                    // info=""/> matches whole, and only that tag's attributes are read.
                    var responseMatch = System.Text.RegularExpressions.Regex.Match(
                        xmlOut ?? string.Empty,
                        "<(?:\\w+:)?put_response_value\\b[^>]*/?>",
                        System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                    // With no such tag both values stay null, and the check below reports
                    // code=unknown; info=none.
                    if (responseMatch.Success)
                    {
                        var responseTag = responseMatch.Value;

                        // The value needs at least one character, so code="" leaves the status
                        // null.
                        var codeMatch = System.Text.RegularExpressions.Regex.Match(
                            responseTag,
                            "\\bcode=\"([^\"]+)\"",
                            System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                        if (codeMatch.Success)
                        {
                            responseStatus = codeMatch.Groups[1].Value;
                        }

                        // Unlike code, an empty info="" matches and is reported as an empty string
                        // rather than "none".
                        var infoMatch = System.Text.RegularExpressions.Regex.Match(
                            responseTag,
                            "\\binfo=\"([^\"]*)\"",
                            System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                        if (infoMatch.Success)
                        {
                            responseInfo = infoMatch.Groups[1].Value;
                        }
                    }

                    // Success needs a code attribute of exactly "0"; a response without one fails.
                    if (!string.Equals(responseStatus, "0", System.StringComparison.Ordinal))
                    {
                        // The message substitutes "unknown" or "none" for an attribute that was
                        // not found.
                        WriteError(new ErrorRecord(
                            new Exception("Failed to set dock password. code=" + (responseStatus ?? "unknown") + "; info=" + (responseInfo ?? "none")),
                            "SetDockPasswordError",
                            ErrorCategory.InvalidOperation,
                            null));
                        return;
                    }
                    else
                    {
                        // Colours the host console around the WriteObject call; the emitted string
                        // itself carries no colour.
                        System.Console.ForegroundColor = ConsoleColor.Cyan;
                        // One success string is written per dock that passes both checks.
                        WriteObject("Set password successfully.");
                        System.Console.ResetColor();
                    }
                }
            }
        }
    }
}
