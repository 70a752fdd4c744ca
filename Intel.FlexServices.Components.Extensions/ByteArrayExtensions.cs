/*
 * Converts a byte array to text with a required encoding and compares two arrays element by
 * element. An empty array becomes an empty string without calling the encoding, but a null
 * encoding throws first, even for an empty array.
 */
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System;
using System.Text;

namespace Intel.FlexServices.Components.Extensions
{
    [SuppressMessage("StyleCop.CSharp.AccessModifierRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Agreed")]
    public static class ByteArrayExtensions
    {
        public static string GetString(this byte[] source, Encoding encoding)
        {
            if (encoding == null)
            {
                throw new ArgumentNullException(Components.Resources.ErrorResources.NullEncodingParamText);
            }

            if (source.Length != 0)
            {
                return encoding.GetString(source);
            }

            return string.Empty;
        }

        public static bool Compare(this byte[] source, byte[] compareTo)
        {
            if (source.Length != compareTo.Length)
            {
                return false;
            }

            // The lengths already match, so compareTo[index] stays in range; Any stops at the
            // first mismatch, so {1,2,3} against {1,9,3} returns false after checking index 1.
            return !source.Where((value, index) => value != compareTo[index]).Any();
        }
    }
}
