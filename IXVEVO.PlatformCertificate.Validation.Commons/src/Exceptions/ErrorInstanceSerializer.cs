using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace IXVEVO.PlatformCertificate.Validation.Commons.Exceptions
{
    /// <summary>
    /// Provides JSON serialization and deserialization functionality for ErrorInstance objects.
    /// Handles escaped characters, UTF-8 encoding, and proper JSON formatting.
    /// </summary>
    public static class ErrorInstanceSerializer
    {
        /// <summary>
        /// Serializes an ErrorInstance object to JSON format.
        /// </summary>
        /// <param name="errorInstance">Error instance to serialize</param>
        /// <param name="writeIndented">Whether to format JSON with indentation (default: true)</param>
        /// <returns>JSON string representation</returns>
        public static string Serialize(ErrorInstance errorInstance, bool writeIndented = true)
        {
            // Null is rejected, but null or empty properties are written as empty strings, so a
            // serialized instance may not deserialize back.
            if (errorInstance == null)
                throw new ArgumentNullException(nameof(errorInstance));

            var sb = new StringBuilder();

            if (writeIndented)
            {
                sb.AppendLine("{");
                // The trailing comma after ErrorCode is required because ErrorMessage always
                // follows it.
                sb.AppendLine(
                    $"  \"ErrorCode\": \"{EscapeJsonString(errorInstance.ErrorCode)}\",");
                sb.AppendLine(
                    $"  \"ErrorMessage\": \"{EscapeJsonString(errorInstance.ErrorMessage)}\"");
                sb.Append("}");
            }
            else
            {
                sb.Append("{");
                // The compact form has no whitespace or newlines; otherwise its content matches
                // the indented form.
                sb.Append($"\"ErrorCode\":\"{EscapeJsonString(errorInstance.ErrorCode)}\",");
                sb.Append($"\"ErrorMessage\":\"{EscapeJsonString(errorInstance.ErrorMessage)}\"");
                sb.Append("}");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Deserializes JSON string to ErrorInstance object.
        /// </summary>
        /// <param name="json">JSON string to deserialize</param>
        /// <returns>ErrorInstance object</returns>
        public static ErrorInstance Deserialize(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
                throw new ArgumentException("JSON string cannot be null or empty", nameof(json));

            // Simple JSON parsing without external dependencies
            json = json.Trim();

            // Only the outer braces are checked here. Nested objects or arrays are not parsed as
            // such and would be split on top-level commas.
            if (!json.StartsWith("{") || !json.EndsWith("}"))
                throw new ArgumentException("Invalid JSON format: must be a JSON object",
                    nameof(json));

            var errorInstance = new ErrorInstance();

            // Parse JSON manually for better control over encoding
            var properties = ParseJsonObject(json);

            // Key lookup ignores case because the dictionary uses OrdinalIgnoreCase, so
            // "errorcode" also matches.
            if (properties.TryGetValue("ErrorCode", out var code) &&
                !string.IsNullOrWhiteSpace(code))
                errorInstance.ErrorCode = code;
            else
                throw new ArgumentException("ErrorCode is required in JSON", nameof(json));

            // A whitespace-only ErrorMessage counts as missing, so Serialize output with an empty
            // message fails here.
            if (properties.TryGetValue("ErrorMessage", out var message) &&
                !string.IsNullOrWhiteSpace(message))
                errorInstance.ErrorMessage = message;
            else
                throw new ArgumentException("ErrorMessage is required in JSON", nameof(json));

            return errorInstance;
        }

        /// <summary>
        /// Escapes special characters in a string for JSON format.
        /// Handles quotes, backslashes, newlines, and other control characters.
        /// </summary>
        /// <param name="value">String to escape</param>
        /// <returns>Escaped JSON string</returns>
        private static string EscapeJsonString(string value)
        {
            // Null and empty both map to empty, so the output cannot tell them apart.
            if (string.IsNullOrEmpty(value))
                return string.Empty;

            // Control characters other than these six, and any non-ASCII text, are written
            // unescaped.
            return value
                .Replace("\\", "\\\\")      // Backslash must be first
                .Replace("\"", "\\\"")      // Quote
                .Replace("\r", "\\r")       // Carriage return
                .Replace("\n", "\\n")       // Line feed
                .Replace("\t", "\\t")       // Tab
                .Replace("\b", "\\b")       // Backspace
                .Replace("\f", "\\f");      // Form feed
        }

        /// <summary>
        /// Parses a simple JSON object into a dictionary.
        /// </summary>
        /// <param name="json">JSON object string</param>
        /// <returns>Dictionary of key-value pairs</returns>
        private static Dictionary<string, string> ParseJsonObject(string json)
        {
            // If a key appears twice, the later value overwrites the earlier one because of the
            // indexer assignment below.
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            // Remove outer braces
            json = json.Substring(1, json.Length - 2).Trim();

            // Split by commas, but handle escaped commas inside strings
            var pairs = SplitJsonProperties(json);

            foreach (var pair in pairs)
            {
                var colonIndex = pair.IndexOf(':');
                // A pair with no colon, or whose colon is its first character, is skipped silently
                // rather than rejected.
                if (colonIndex > 0)
                {
                    // This splits on the first colon, so a colon inside a quoted key would cut the
                    // key short.
                    var key = pair.Substring(0, colonIndex).Trim().Trim('"');
                    var value = pair.Substring(colonIndex + 1).Trim();
                    // Only one pair of surrounding quotes is stripped. Unquoted values such as
                    // numbers pass through as raw text.
                    if (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"')
                        value = value.Substring(1, value.Length - 2);

                    // Unescape the value
                    value = UnescapeJsonString(value);

                    result[key] = value;
                }
            }

            return result;
        }

        /// <summary>
        /// Splits JSON properties, handling escaped characters.
        /// </summary>
        /// <param name="json">JSON content</param>
        /// <returns>Array of property strings</returns>
        private static string[] SplitJsonProperties(string json)
        {
            var properties = new List<string>();
            var current = new StringBuilder();
            var inString = false;
            var escaped = false;

            for (var i = 0; i < json.Length; i++)
            {
                var c = json[i];

                // The character after a backslash is appended as-is, so an escaped quote never
                // toggles inString.
                if (escaped)
                {
                    current.Append(c);
                    escaped = false;
                    continue;
                }

                if (c == '\\')
                {
                    escaped = true;
                    current.Append(c);
                    continue;
                }

                if (c == '"')
                {
                    inString = !inString;
                    current.Append(c);
                    continue;
                }

                // A comma separates properties only outside quotes. Example: {"a":"x,y","b":"z"}
                // yields two pairs.
                if (c == ',' && !inString)
                {
                    properties.Add(current.ToString().Trim());
                    current.Clear();
                    continue;
                }

                current.Append(c);
            }

            // Trailing text with no comma after it is the last property. Empty input yields no
            // properties.
            if (current.Length > 0)
                properties.Add(current.ToString().Trim());

            return properties.ToArray();
        }

        /// <summary>
        /// Processes escape sequence character by character.
        /// </summary>
        /// <param name="value">String being processed</param>
        /// <param name="currentIndex">Current position in string (updated for \\u case)</param>
        /// <param name="escapeChar">Escape sequence character</param>
        /// <param name="sb">StringBuilder to append result to</param>
        private static void ProcessEscapeSequence(string value, ref int currentIndex,
            char escapeChar, StringBuilder sb)
        {
            switch (escapeChar)
            {
                case 'r':
                    sb.Append('\r');
                    break;
                case 'n':
                    sb.Append('\n');
                    break;
                case 't':
                    sb.Append('\t');
                    break;
                case 'b':
                    sb.Append('\b');
                    break;
                case 'f':
                    sb.Append('\f');
                    break;
                case '\\':
                    sb.Append('\\');
                    break;
                case '"':
                    sb.Append('"');
                    break;
                case 'u':
                    // Unicode escape: \uXXXX (4 hex digits)
                    if (currentIndex + 4 < value.Length)
                    {
                        var hex = value.Substring(currentIndex + 1, 4);
                        if (ushort.TryParse(hex, NumberStyles.HexNumber, null,
                            out var unicodeValue))
                        {
                            sb.Append((char)unicodeValue);
                            currentIndex += 4; // Skip the 4 hex digits
                        }
                        else
                        {
                            sb.Append('u'); // Invalid unicode, keep as-is
                        }
                    }
                    else
                    {
                        sb.Append('u'); // Not enough characters, keep as-is
                    }

                    break;
                default:
                    // Unknown escape sequence, keep the backslash and character
                    sb.Append('\\').Append(escapeChar);
                    break;
            }
        }

        /// <summary>
        /// Unescapes special characters in a JSON string.
        /// </summary>
        /// <param name="value">JSON string value</param>
        /// <returns>Unescaped string</returns>
        private static string UnescapeJsonString(string value)
        {
            if (string.IsNullOrEmpty(value))
                return string.Empty;

            var sb = new StringBuilder(value.Length);
            var escaped = false;

            for (var i = 0; i < value.Length; i++)
            {
                var c = value[i];

                if (escaped)
                {
                    ProcessEscapeSequence(value, ref i, c, sb);
                    escaped = false;
                }
                else if (c == '\\')
                {
                    escaped = true;
                }
                else
                {
                    sb.Append(c);
                }
            }

            // Handle trailing backslash
            if (escaped)
                sb.Append('\\');

            return sb.ToString();
        }
    }
}
