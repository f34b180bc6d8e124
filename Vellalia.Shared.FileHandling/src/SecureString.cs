/*
 * Wraps a string that the caller must confirm with a matching checksum. The constructor computes
 * the checksum and compares it case-insensitively with the one passed in. On a mismatch, including
 * a null checkSum, it throws SecureStringFailureException carrying the expected value; otherwise
 * it sets Value.
 */
using System;
using System.Text;
using Vellalia.Shared.FileHandling.Exceptions;
using Vellalia.Shared.FileHandling.Properties;

namespace Vellalia.Shared.FileHandling
{
    public sealed class SecureString
    {
#pragma warning disable IDE1006
        private const string StringNeedsToBeProtectedInApplication = "This is a security issue of high priority: You have to protect this string within your application. An easy way is to obfuscate string const. If you have done so, please pass \"{0}\" as parameter \"{1}\".";
#pragma warning restore IDE1006

        public SecureString([NotNull] string text, string checkSum = null)
        {
            string calculatedCheckSum = CheckSum(text);
            if (!string.Equals(checkSum, calculatedCheckSum, StringComparison.InvariantCultureIgnoreCase))
            {
                throw new SecureStringFailureException(calculatedCheckSum,
                    string.Format(StringNeedsToBeProtectedInApplication, calculatedCheckSum, nameof(checkSum)));
            }

            Value = text;
        }

        public string Value { get; }

        /// <summary>
        /// Fletcher-16 style: A and B are running sums mod 255 over the ASCII bytes, formatted as
        /// four hex digits, B then A. For example, "a" (97) gives A=97, B=97 and "6161". Non-ASCII
        /// characters are encoded as '?'.
        /// </summary>
        private string CheckSum(string text)
        {
            var bytes = Encoding.ASCII.GetBytes(text);

            ulong A = 0; //! checksum byte 1
            ulong B = 0; //! checksum byte 2

            foreach (var t in bytes)
            {
                A = (A + t) % 255;
                B = (B + A) % 255;
            }

            return string.Format("{0:X2}{1:X2}", B, A);
        }
    }
}
