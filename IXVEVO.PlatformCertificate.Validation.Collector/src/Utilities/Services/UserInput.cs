/*
 * Reads console input from the user. Plain lines pass straight through from the console. Passwords
 * are read key by key without echo, masked with asterisks and collected in a SecureString, then
 * converted to an ordinary string on return.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace IXVEVO.PlatformCertificate.Validation.Collector.Utilities.Services
{
    /// <summary>
    /// Implements IUserInput.
    /// Provides methods to acquire various types of info from user's typed input.
    /// </summary>
    public class UserInput : IUserInput
    {
        /// <summary>
        /// Reads a line of characters from the console.
        /// </summary>
        /// <returns></returns>
        public string? ReadLine()
        {
            return Console.ReadLine();
        }

        /// <summary>
        /// Reads a password from the console.
        /// </summary>
        /// <returns></returns>
        public string? ReadPassword()
        {
            using var securePassword = new SecureString();
            // For example, typing a, b, Backspace, c, Enter stores and returns "ac".
            while (true)
            {
                // Passing true stops the console from echoing the typed character, so only the
                // mask is printed.
                ConsoleKeyInfo key = Console.ReadKey(true);
                if (key.Key == ConsoleKey.Enter)
                {
                    Console.WriteLine();
                    break;
                }

                if (key.Key == ConsoleKey.Backspace)
                {
                    // Backspace on an empty buffer is ignored, so nothing is erased beyond the
                    // prompt.
                    if (securePassword.Length <= 0)
                    {
                        continue;
                    }

                    securePassword.RemoveAt(securePassword.Length - 1);
                    // Moves the cursor back, overwrites the last asterisk with a space, then moves
                    // back again.
                    Console.Write("\b \b");
                }
                else
                {
                    // Other control keys, such as Tab or the arrow keys, are dropped rather than
                    // stored.
                    if(char.IsControl(key.KeyChar))
                    {
                        continue;
                    }
                    securePassword.AppendChar(key.KeyChar);
                    Console.Write("*");
                }
            }

            // The characters are copied into an unmanaged BSTR; the finally block zeroes and frees
            // that copy even if the conversion throws.
            var unsecureStringPointer = Marshal.SecureStringToBSTR(securePassword);

            try
            {
                return Marshal.PtrToStringBSTR(unsecureStringPointer);
            }
            finally
            {
                Marshal.ZeroFreeBSTR(unsecureStringPointer);
            }
        }
    }
}
