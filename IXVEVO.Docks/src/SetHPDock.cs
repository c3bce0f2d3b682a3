/*
 * Changes dock settings over WMI from a PowerShell command. ProcessRecord first checks for
 * administrator rights, then reads every dock's current properties through Core. For each dock it
 * finds the WMI instance with the same serial number and, when an admin password is given, sends a
 * separate authentication put. It then builds a single SIAM put document with one put_value per
 * supplied parameter and invokes put once. Each request is judged on two levels: the WMI
 * ReturnValue, then the code attribute of the first put_response_value tag in the XML response.
 * Unset parameters stay null and add nothing, so only what was asked for is sent.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Management.Automation;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.AccessControl;

namespace IXVEVO.Docks
{
    /// <summary>
    /// Applies settings to each connected dock through the provider's SIAM "put" method, optionally
    /// authenticating with the admin password first.
    /// </summary>
    [Cmdlet(VerbsCommon.Set, "HPDock", HelpUri = "https://docs.example/client-management/doc/set-hpdock")]
    public class SetHPDock : PSCmdlet
    {
        /// <summary>
        /// Built in the constructor with this cmdlet passed in. ProcessRecord uses it for the
        /// administrator check, for the dock query and for converting AdminPassword to text. The
        /// default! initializer only silences the nullable warning until the constructor runs.
        /// </summary>
        internal DockCore Core = default!;

        // Parameters
        [Parameter(Position = 0, Mandatory = false, HelpMessage = "Allows the IT adminstrator to specify one of the following values for WlanCapability: DisableAll, WiFiOnly, or EnableAll.")]
        [ValidateSet("DisableAll", "WiFiOnly", "EnableAll")]
        public string WlanCapability { get; set; }

        /// <summary>
        /// Has no ValidateSet, so any text is accepted. It is escaped before it goes into the XML.
        /// </summary>
        [Parameter(Position = 1, Mandatory = false, HelpMessage = "Allows the IT administrator to specify a string value for the Wifi SSID.")]
        public string WifiSSID { get; set; }

        /// <summary>
        /// Stays a SecureString until the WifiPassword step of ProcessRecord turns it into text for
        /// the request.
        /// </summary>
        [Parameter(Position = 2, Mandatory = false, HelpMessage = "Allows the IT administrator to specify a SecureString value for the Wifi Password.")]
        public SecureString WifiPassword { get; set; }

        /// <summary>
        /// Like the other Enable/Disable switches, this is sent as the payload word true or false,
        /// not as the parameter word.
        /// </summary>
        [Parameter(Position = 3, Mandatory = false, HelpMessage = "Allows the IT administrator to disable or enable Bluetooth. Valid values are Disable and Enable.")]
        [ValidateSet("Disable", "Enable")]
        public string Bluetooth { get; set; }

        /// <summary>
        /// The current value is read from the InstaDockEnable property of the dock query.
        /// </summary>
        [Parameter(Position = 4, Mandatory = false, HelpMessage = "Allows the IT administrator to disable or enable QuickConnect. Valid values are Disable and Enable.")]
        [ValidateSet("Disable", "Enable")]
        public string QuickConnect { get; set; }

        /// <summary>
        /// Sent in lowercase under "InstaDock Distance". The current value comes from
        /// InstaDockDistance.
        /// </summary>
        [Parameter(Position = 5, Mandatory = false, HelpMessage = "Allows the IT administrator to specify a value for QuickConnectProximity. Valid values are Near and Far.")]
        [ValidateSet("Near", "Far")]
        public string QuickConnectProximity { get; set; }

        /// <summary>
        /// Read from the LEDBaseEnable property. An N/A there stops only this value from being
        /// sent.
        /// </summary>
        [Parameter(Position = 6, Mandatory = false, HelpMessage = "Allows the IT administrator to disable or enable LEDBaseLight. Valid values are Disable and Enable.")]
        [ValidateSet("Disable", "Enable")]
        public string LEDBaseLight { get; set; }

        /// <summary>
        /// Read from the LEDPowerEnable property and sent under "LED Power Enable".
        /// </summary>
        [Parameter(Position = 7, Mandatory = false, HelpMessage = "Allows the IT administrator to disable or enable LEDPowerLight. Valid values are Disable and Enable.")]
        [ValidateSet("Disable", "Enable")]
        public string LEDPowerLight { get; set; }

        /// <summary>
        /// Compared with the serial number each dock reports, as an exact, case-sensitive match.
        /// </summary>
        [Parameter(Position = 8, Mandatory = false, HelpMessage = "Allows the IT administrator to specify a dock by its SerialNumber to set properties for that specific dock instead of the currently connected dock.")]
        public string SerialNumber { get; set; }

        /// <summary>
        /// When given, an authentication put is sent before the settings and every later value
        /// carries flag 1. When absent, values carry flag 0.
        /// </summary>
        [Parameter(Position = 9, Mandatory = false, HelpMessage = "Allows the IT administrator to specify the admin password used to authenticate.")]
        public SecureString AdminPassword { get; set; }

        /// <summary>
        /// Core is created here with this instance, so it is ready before PowerShell calls
        /// ProcessRecord.
        /// </summary>
        public SetHPDock()
        {
            Core = new DockCore(this);
        }

        /// <summary>
        /// No parameter takes pipeline input, so this normally runs once per call. The privilege
        /// exception is the only error thrown; all other failures go through WriteError as
        /// non-terminating errors.
        /// </summary>
        protected override void ProcessRecord()
        {
            // Throwing ends the command before any dock is read, unlike the WriteError calls
            // below, which let execution continue.
            if (!Core.IsAdministrator())
            {
                throw new PrivilegeNotHeldException("elevated administrator");
            }

            // Properties are read once up front, so the "N/A" checks below use values as they were
            // before any change.
            List<PSObject> result = Core.GetHPDock(false);

            // An empty list is not treated as an error. The command ends with only a verbose
            // message, and nothing reaches the error stream.
            if (result.Count == 0)
            {
                WriteVerbose("No dock found. Please make sure the dock is properly connected and powered on.");
                return;
            }

            // Each PSObject holds the values read above. The loop filters docks by SerialNumber
            // and pairs each object with its live WMI instance.
            foreach (var obj in result)
            {
                // Each dock starts from a fresh XML header, so values built for one dock never
                // carry into the next.
                string xml = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><si:put xmlns:si=\"http://frameworks.hp.com/siam\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:schemaLocation=\"http://frameworks.hp.com/siam siam.xsd\"><si:security><si:blob></si:blob></si:security><si:header/><si:values>";

                // The try covers one dock's whole run, from reading its serial number to the final
                // put.
                try
                {
                    // This is the serial number of the dock listed above; with -SerialNumber only
                    // that dock is set.
                    string serialNumber = obj.Properties["SerialNumber"].Value.ToString();
                    // The parameter SerialNumber and the local serialNumber differ only in case.
                    // With no parameter, every dock passes. For example, -SerialNumber ABC123
                    // against docks ABC123 and XYZ789 sets only ABC123.
                    if (SerialNumber != null && !serialNumber.Equals(SerialNumber))
                    {
                        // The dock is skipped without any message, so a serial number that matches
                        // no dock ends the command with no output.
                        continue;
                    }

                    // A new ManagementClass is created for each dock that passes the filter, and
                    // its instances are enumerated again. The class object also supplies the
                    // parameter shape for put.
                    ManagementClass managementClass = new ManagementClass("root/IXVEVO/InstrumentedServices/v1", "hp_dockaccessory", null);

                    // Instances are matched by serial number so each put goes to the dock whose
                    // properties were read.
                    foreach (ManagementObject managementObject in managementClass.GetInstances())
                    {
                        // If the instance has no SerialNumber, ToString throws and the dock goes
                        // to the catch. If no instance matches, nothing is sent or written for
                        // this dock. If several instances share the serial number, each one gets
                        // its own requests.
                        if (managementObject["SerialNumber"].ToString().Equals(serialNumber))
                        {
                            WriteVerbose("Found matching dock instance based on SerialNumber");

                            // Every value sent is prefixed with this flag; it becomes "1" only
                            // after authentication succeeds, e.g. "1, Enable_All".
                            string authenticatedFlag = "0";

                            // Authenticate using AdminPassword
                            if (AdminPassword != null)
                            {
                                WriteVerbose("Admin password provided, attempting to authenticate");

                                // Authentication is its own put request, sent before any setting.
                                xml += "\r\n\r\n    <si:put_value name=\"Authenticate\">" + SecurityElement.Escape(Core.SecureStringToString(AdminPassword)) + "</si:put_value>";

                                // The document is closed right after the Authenticate value, so
                                // this request carries no settings.
                                xml += "\r\n\r\n</si:values></si:put>";


                                // Parameters are taken from the class, but the method is invoked
                                // on the matched instance, so the request goes to that dock.
                                ManagementBaseObject inParams = managementClass.GetMethodParameters("put");
                                inParams["xmlDocument"] = xml;
                                ManagementBaseObject outParams = managementObject.InvokeMethod("put", inParams, null);

                                // The cast expects ReturnValue to arrive as a boxed int. Any other
                                // type throws and is handled by the catch for this dock. A null
                                // xmlResponse simply becomes a null string.
                                int ret = (int)outParams["ReturnValue"];
                                string xmlOut = (string)outParams["xmlResponse"];

                                WriteVerbose(string.Format("ReturnValue:{0}", ret));
                                WriteVerbose("xmlResponse:" + xmlOut);

                                // A nonzero WMI return value stops the whole command, skipping any
                                // remaining docks.
                                if (ret != 0)
                                {
                                    WriteError(new ErrorRecord(new Exception(String.Format("Failed to authenticate using AdminPassword. Return value: {0}", ret)), "SetDockError", ErrorCategory.InvalidOperation, null));
                                    return;
                                }

                                // Parse the SIAM status on its own without depending on global error collections (for PS 5.1 compatibility)
                                string? responseStatus = null;
                                string? responseInfo = null;

                                // The status is read with regexes rather than an XML parser; only
                                // the first put_response_value tag counts, with or without a
                                // namespace prefix.
                                var responseMatch = System.Text.RegularExpressions.Regex.Match(
                                    xmlOut ?? string.Empty,
                                    "<(?:\\w+:)?put_response_value\\b[^>]*/?>",
                                    System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                                // Example: <si:put_response_value name="Authenticate" code="0"
                                // info="OK"/> matches as one tag. Code and info are then read only
                                // from inside that tag, so attributes on any later tag are never
                                // seen.
                                if (responseMatch.Success)
                                {
                                    var responseTag = responseMatch.Value;

                                    // [^"]+ needs at least one character. So code="" leaves
                                    // responseStatus null, which the check below treats as failure
                                    // and reports as "unknown".
                                    var codeMatch = System.Text.RegularExpressions.Regex.Match(
                                        responseTag,
                                        "\\bcode=\"([^\"]+)\"",
                                        System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                                    if (codeMatch.Success)
                                    {
                                        responseStatus = codeMatch.Groups[1].Value;
                                    }

                                    // [^"]* allows an empty value. So info="" gives an empty
                                    // string, not null, and the message then shows "info=" with
                                    // nothing after it.
                                    var infoMatch = System.Text.RegularExpressions.Regex.Match(
                                        responseTag,
                                        "\\binfo=\"([^\"]*)\"",
                                        System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                                    if (infoMatch.Success)
                                    {
                                        responseInfo = infoMatch.Groups[1].Value;
                                    }
                                }

                                // A missing code attribute counts as failure, since only an exact
                                // "0" passes.
                                if (!string.Equals(responseStatus, "0", System.StringComparison.Ordinal))
                                {
                                    // Example: code="5" with no info attribute produces the
                                    // message "Failed to authenticate using AdminPassword. code=5;
                                    // info=none".
                                    WriteError(new ErrorRecord(
                                        new Exception("Failed to authenticate using AdminPassword. code=" + (responseStatus ?? "unknown") + "; info=" + (responseInfo ?? "none")),
                                        "SetDockError",
                                        ErrorCategory.InvalidOperation,
                                        null));
                                    // This return skips the settings for this dock and for every
                                    // dock after it, not just the rest of this one.
                                    return;
                                }

                                // The console color changes only the host's display; the string
                                // itself still goes to the pipeline.
                                System.Console.ForegroundColor = ConsoleColor.Cyan;
                                WriteObject("Authenticated successfully.");
                                System.Console.ResetColor();

                                // authenticatedFlag is declared per matched instance, so a
                                // successful login here affects only the values sent to this dock.
                                authenticatedFlag = "1"; // After authentication, we are authenticated.

                                // Start a new XML for setting properties (overwrite the previous one)
                                xml = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><si:put xmlns:si=\"http://frameworks.hp.com/siam\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:schemaLocation=\"http://frameworks.hp.com/siam siam.xsd\"><si:security><si:blob></si:blob></si:security><si:header/><si:values>";
                            }
                            else
                            {
                                // The settings request is still sent. Its values carry flag 0, and
                                // success is judged by the response code as usual.
                                WriteVerbose("No admin password provided, attempting to set properties without authentication");
                            }

                            // Set WlanCapability
                            if (WlanCapability != null)
                            {
                                // Only the queried value is compared with "N/A". The requested
                                // value is never compared with the current one, so a setting that
                                // is already in place is still sent.
                                string currentWlanCapability = obj.Properties["WlanCapability"].Value.ToString();
                                WriteVerbose("Current WlanCapability value: " + currentWlanCapability);

                                // "N/A" from the query marks a feature the dock does not support;
                                // an error is written but the other settings still go ahead.
                                if (currentWlanCapability.Equals("N/A"))
                                {
                                    WriteError(new ErrorRecord(new Exception("WlanCapability cannot be set because it is not supported"), "SetExtendedFeatures", ErrorCategory.InvalidOperation, null));
                                }
                                else if (WlanCapability.Equals("EnableAll"))
                                {
                                    WriteVerbose("Setting WlanCapability to EnableAll");
                                    xml += "\r\n\r\n    <si:put_value name=\"WLAN Capability\">" + authenticatedFlag + ", Enable_All</si:put_value>";
                                }
                                else if (WlanCapability.Equals("WiFiOnly"))
                                {
                                    WriteVerbose("Setting WlanCapability to WiFiOnly");
                                    // Parameter and payload spellings differ: WiFiOnly is sent as
                                    // WiFi_Only, and the text becomes "0, WiFi_Only" when no admin
                                    // password was given.
                                    xml += "\r\n\r\n    <si:put_value name=\"WLAN Capability\">" + authenticatedFlag + ", WiFi_Only</si:put_value>";
                                }
                                else if (WlanCapability.Equals("DisableAll"))
                                {
                                    WriteVerbose("Setting WlanCapability to DisableAll");
                                    xml += "\r\n\r\n    <si:put_value name=\"WLAN Capability\">" + authenticatedFlag + ", Disable_All</si:put_value>";
                                }
                                else
                                {
                                    // ValidateSet ignores case by default. A value such as
                                    // "enableall" passes parameter binding but matches none of the
                                    // case-sensitive Equals checks above, and lands here.
                                    WriteError(new ErrorRecord(new Exception("Invalid value for WlanCapability: " + WlanCapability + ". Valid values are DisableAll, WiFiOnly, or EnableAll."), "SetExtendedFeatures", ErrorCategory.InvalidArgument, null));
                                }
                            }

                            // Set WifiSSID
                            if (WifiSSID != null)
                            {
                                string currentWifiSSID = obj.Properties["RouterSSID"].Value.ToString();
                                WriteVerbose("Current WifiSSID value: " + currentWifiSSID);


                                if (currentWifiSSID.Equals("N/A"))
                                {
                                    WriteError(new ErrorRecord(new Exception("WifiSSID cannot be set because it is not supported"), "SetExtendedFeatures", ErrorCategory.InvalidOperation, null));
                                }
                                else
                                {
                                    // The SSID is not checked for length or content here; whatever
                                    // was passed is sent after escaping.
                                    WriteVerbose("Setting WifiSSID");
                                    // Characters such as '<' or '&' in the SSID are escaped so
                                    // they stay text in the document.
                                    xml += "\r\n\r\n    <si:put_value name=\"Router SSID\">" + authenticatedFlag + ", " + SecurityElement.Escape(WifiSSID) + "</si:put_value>";
                                }
                            }

                            // Set WifiPassword
                            if (WifiPassword != null)
                            {
                                string currentWifiPasswordSet = obj.Properties["RouterSSID"].Value.ToString();
                                WriteVerbose("Current WifiPasswordSet value: " + currentWifiPasswordSet);

                                if (currentWifiPasswordSet.Equals("N/A"))
                                {
                                    WriteError(new ErrorRecord(new Exception("WifiPassword cannot be set because it is not supported"), "SetExtendedFeatures", ErrorCategory.InvalidOperation, null));
                                }
                                else
                                {
                                    WriteVerbose("Setting WifiPassword");

                                    string value = string.Empty;
                                    // valuePtr starts at IntPtr.Zero so the finally block can run
                                    // whether or not the allocation happened.
                                    IntPtr valuePtr = IntPtr.Zero;
                                    try
                                    {
                                        // The password is copied into unmanaged memory that the
                                        // finally block zeroes, though the managed string copy
                                        // remains.
                                        valuePtr = Marshal.SecureStringToGlobalAllocUnicode(WifiPassword);
                                        value = Marshal.PtrToStringUni(valuePtr);
                                        // Escape turns markup characters into entities; for
                                        // example, a password a&b is written into the document as
                                        // a&amp;b.
                                        xml += "\r\n\r\n    <si:put_value name=\"Router Password\">" + authenticatedFlag + ", " + SecurityElement.Escape(value) + "</si:put_value>";
                                    }
                                    catch (Exception ex)
                                    {
                                        // When conversion fails, only a verbose message is written
                                        // and the password is left out of the request.
                                        WriteVerbose("Error converting SecureString to string: " + ex.Message);
                                    }
                                    finally
                                    {
                                        // Zeroing an IntPtr.Zero pointer does nothing, so this is
                                        // harmless when conversion failed before allocation.
                                        Marshal.ZeroFreeGlobalAllocUnicode(valuePtr);
                                    }
                                }
                            }

                            // Set Bluetooth
                            if (Bluetooth != null)
                            {
                                // The current value comes from BluetoothEnable. The request sends
                                // a payload such as "0, false" to disable without authentication.
                                string currentBluetooth = obj.Properties["BluetoothEnable"].Value.ToString();
                                WriteVerbose("Current Bluetooth value: " + currentBluetooth);

                                if (currentBluetooth.Equals("N/A"))
                                {
                                    WriteError(new ErrorRecord(new Exception("Bluetooth cannot be set because it is not supported"), "SetExtendedFeatures", ErrorCategory.InvalidOperation, null));
                                }
                                else if (Bluetooth.Equals("Enable"))
                                {
                                    WriteVerbose("Setting BluetoothEnable to enable");
                                    xml += "\r\n\r\n    <si:put_value name=\"Bluetooth Enable\">" + authenticatedFlag + ", true</si:put_value>";
                                }
                                else if (Bluetooth.Equals("Disable"))
                                {
                                    WriteVerbose("Setting BluetoothEnable to disable");
                                    xml += "\r\n\r\n    <si:put_value name=\"Bluetooth Enable\">" + authenticatedFlag + ", false</si:put_value>";
                                }
                                else
                                {
                                    WriteError(new ErrorRecord(new Exception("Invalid value for Bluetooth: " + Bluetooth + ". Valid values are Enable or Disable."), "SetExtendedFeatures", ErrorCategory.InvalidArgument, null));
                                }
                            }

                            // Set QuickConnect
                            if (QuickConnect != null)
                            {
                                string currentQuickConnect = obj.Properties["InstaDockEnable"].Value.ToString();
                                WriteVerbose("Current QuickConnect value: " + currentQuickConnect);

                                if (currentQuickConnect.Equals("N/A"))
                                {
                                    WriteError(new ErrorRecord(new Exception("QuickConnect cannot be set because it is not supported"), "SetExtendedFeatures", ErrorCategory.InvalidOperation, null));
                                }
                                else if (QuickConnect.Equals("Enable"))
                                {
                                    // QuickConnect maps onto the provider's "InstaDock" value
                                    // names.
                                    WriteVerbose("Setting InstaDockEnable to enable");

                                    xml += "\r\n\r\n    <si:put_value name=\"InstaDock Enable\">" + authenticatedFlag + ", true</si:put_value>";
                                }
                                else if (QuickConnect.Equals("Disable"))
                                {
                                    WriteVerbose("Setting InstaDockEnable to disable");
                                    xml += "\r\n\r\n    <si:put_value name=\"InstaDock Enable\">" + authenticatedFlag + ", false</si:put_value>";
                                }
                                else
                                {
                                    WriteError(new ErrorRecord(new Exception("Invalid value for QuickConnect: " + QuickConnect + ". Valid values are Enable or Disable."), "SetExtendedFeatures", ErrorCategory.InvalidArgument, null));
                                }
                            }

                            // Set QuickConnect Proximity
                            if (QuickConnectProximity != null)
                            {
                                // Far and Near are sent in lowercase, for example "1, near" after
                                // a successful login.
                                string currentQuickConnectProximity = obj.Properties["InstaDockDistance"].Value.ToString();
                                WriteVerbose("Current QuickConnectProximity value: " + currentQuickConnectProximity);

                                if (currentQuickConnectProximity.Equals("N/A"))
                                {
                                    WriteError(new ErrorRecord(new Exception("QuickConnectProximity cannot be set because it is not supported"), "SetExtendedFeatures", ErrorCategory.InvalidOperation, null));
                                }
                                else if (QuickConnectProximity.Equals("Far"))
                                {
                                    WriteVerbose("Setting InstaDockDistance to far");
                                    xml += "\r\n\r\n    <si:put_value name=\"InstaDock Distance\">" + authenticatedFlag + ", far</si:put_value>";
                                }
                                else if (QuickConnectProximity.Equals("Near"))
                                {
                                    WriteVerbose("Setting InstaDockDistance to near");
                                    xml += "\r\n\r\n    <si:put_value name=\"InstaDock Distance\">" + authenticatedFlag + ", near</si:put_value>";
                                }
                                else
                                {
                                    WriteError(new ErrorRecord(new Exception("Invalid value for QuickConnectProximity: " + QuickConnectProximity + ". Valid values are Far or Near."), "SetExtendedFeatures", ErrorCategory.InvalidArgument, null));
                                }
                            }

                            // Set LED Power
                            if (LEDPowerLight != null)
                            {
                                // This block runs before the LED Base one, so its put_value comes
                                // first in the document even though LEDBaseLight has the lower
                                // Position. Value order follows the order of these blocks.
                                string currentLEDPowerLight = obj.Properties["LEDPowerEnable"].Value.ToString();
                                WriteVerbose("Current LEDPowerLight value: " + currentLEDPowerLight);

                                if (currentLEDPowerLight.Equals("N/A"))
                                {
                                    WriteError(new ErrorRecord(new Exception("LEDPowerLight cannot be set because it is not supported"), "SetExtendedFeatures", ErrorCategory.InvalidOperation, null));
                                }
                                else if (LEDPowerLight.Equals("Enable"))
                                {
                                    WriteVerbose("Setting LEDPowerEnable to enable");
                                    xml += "\r\n\r\n    <si:put_value name=\"LED Power Enable\">" + authenticatedFlag + ", true</si:put_value>";
                                }
                                else if (LEDPowerLight.Equals("Disable"))
                                {
                                    WriteVerbose("Setting LEDPowerEnable to disable");
                                    xml += "\r\n\r\n    <si:put_value name=\"LED Power Enable\">" + authenticatedFlag + ", false</si:put_value>";
                                }
                                else
                                {
                                    WriteError(new ErrorRecord(new Exception("Invalid value for LEDPowerLight: " + LEDPowerLight + ". Valid values are Enable or Disable."), "SetExtendedFeatures", ErrorCategory.InvalidArgument, null));
                                }
                            }

                            // Set LED Base
                            if (LEDBaseLight != null)
                            {
                                string currentLEDBaseLight = obj.Properties["LEDBaseEnable"].Value.ToString();
                                WriteVerbose("Current LEDBaseLight value: " + currentLEDBaseLight);

                                if (currentLEDBaseLight.Equals("N/A"))
                                {
                                    WriteError(new ErrorRecord(new Exception("LEDBaseLight cannot be set because it is not supported"), "SetExtendedFeatures", ErrorCategory.InvalidOperation, null));
                                }
                                else if (LEDBaseLight.Equals("Enable"))
                                {
                                    WriteVerbose("Setting LEDBaseEnable to enable");
                                    xml += "\r\n\r\n    <si:put_value name=\"LED Base Enable\">" + authenticatedFlag + ", true</si:put_value>";
                                }
                                else if (LEDBaseLight.Equals("Disable"))
                                {
                                    WriteVerbose("Setting LEDBaseEnable to disable");
                                    xml += "\r\n\r\n    <si:put_value name=\"LED Base Enable\">" + authenticatedFlag + ", false</si:put_value>";
                                }
                                else
                                {
                                    WriteError(new ErrorRecord(new Exception("Invalid value for LEDBaseLight: " + LEDBaseLight + ". Valid values are Enable or Disable."), "SetExtendedFeatures", ErrorCategory.InvalidArgument, null));
                                }
                            }

                            // Check if anything was added to the XML beyond the initial part. If not, skip calling the WMI method.
                            if (xml.EndsWith("<si:values>")) // When all property values are null
                            {
                                // The document ends with <si:values> only when no block added a
                                // value: either no setting parameter was given, or every requested
                                // one was N/A or invalid. An authenticated run has already sent
                                // its Authenticate request by this point, because xml was reset to
                                // the bare header after login.
                                WriteVerbose("No properties to set for this dock.");
                                // continue moves to the next matching instance in the inner loop,
                                // not straight to the next dock.
                                continue;
                            }

                            // The closing tags are added only after the emptiness check, because
                            // that check depends on the header ending in <si:values>.
                            xml += "\r\n\r\n</si:values></si:put>";

                            // The Router Password value is masked before logging; other values,
                            // including the SSID, are logged as they are.
                            WriteVerbose("XML: " + System.Text.RegularExpressions.Regex.Replace(
                                xml,
                                "(<si:put_value name=\"Router Password\">).*?(</si:put_value>)",
                                "$1****$2",
                                System.Text.RegularExpressions.RegexOptions.Singleline));


                            // All collected values go out in a single call and get a single status
                            // back, so this code cannot tell which value caused a failure.
                            ManagementBaseObject inParams2 = managementClass.GetMethodParameters("put");
                            inParams2["xmlDocument"] = xml;
                            ManagementBaseObject outParams2 = managementObject.InvokeMethod("put", inParams2, null);

                            int ret2 = (int)outParams2["ReturnValue"];
                            string xmlOut2 = (string)outParams2["xmlResponse"];

                            WriteVerbose(string.Format("ReturnValue:{0}", ret2));
                            WriteVerbose("xmlResponse:" + xmlOut2);

                            // Unlike the authentication failure, a failure here only writes an
                            // error, and the loop goes on to the next dock.
                            if (ret2 != 0)
                            {
                                WriteError(new ErrorRecord(new Exception(String.Format("Failed to set dock properties. Return value: {0}", ret2)), "SetDockError", ErrorCategory.InvalidOperation, null));
                            }
                            else
                            {
                                // Parse the SIAM status on its own without depending on global error collections (for PS 5.1 compatibility)
                                string? responseStatus = null;
                                string? responseInfo = null;

                                // This parsing repeats the authentication block above, now applied
                                // to xmlOut2. Any change to the status rules has to be made in
                                // both places.
                                var responseMatch = System.Text.RegularExpressions.Regex.Match(
                                    xmlOut2 ?? string.Empty,
                                    "<(?:\\w+:)?put_response_value\\b[^>]*/?>",
                                    System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                                if (responseMatch.Success)
                                {
                                    var responseTag = responseMatch.Value;

                                    var codeMatch = System.Text.RegularExpressions.Regex.Match(
                                        responseTag,
                                        "\\bcode=\"([^\"]+)\"",
                                        System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                                    if (codeMatch.Success)
                                    {
                                        responseStatus = codeMatch.Groups[1].Value;
                                    }

                                    var infoMatch = System.Text.RegularExpressions.Regex.Match(
                                        responseTag,
                                        "\\binfo=\"([^\"]*)\"",
                                        System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                                    if (infoMatch.Success)
                                    {
                                        responseInfo = infoMatch.Groups[1].Value;
                                    }
                                }

                                // The same rule applies: anything but code "0", even a missing
                                // code, counts as failure.
                                if (!string.Equals(responseStatus, "0", System.StringComparison.Ordinal))
                                {
                                    // A response whose first put_response_value has code="0"
                                    // passes even if later tags carry other codes, because only
                                    // that first tag is read.
                                    WriteError(new ErrorRecord(
                                        new Exception("Failed to set dock properties. code=" + (responseStatus ?? "unknown") + "; info=" + (responseInfo ?? "none")),
                                        "SetDockError",
                                        ErrorCategory.InvalidOperation,
                                        null));
                                }
                                else
                                {
                                    System.Console.ForegroundColor = ConsoleColor.Cyan;
                                    // One success line is written per matched instance, so two
                                    // matched docks produce two lines in the pipeline output.
                                    WriteObject("Set dock properties successfully.");
                                    System.Console.ResetColor();
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception, including a missing namespace or a null property value, ends
                    // up here for this dock only, and the loop moves on.
                    WriteError(new ErrorRecord(new Exception("Could not set dock information. Please make sure IXVEVO Dock WMI provider is installed: " + ex), "SetDockError", ErrorCategory.InvalidOperation, null));
                }
            }
        }
    }
}
