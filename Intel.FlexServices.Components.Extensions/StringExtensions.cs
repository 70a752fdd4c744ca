/*
 * String helpers for parsing, formatting, splitting and HTML or XML output. When text doesn't
 * parse, the parsers return a caller-supplied or type-specific default instead of failing. The
 * int, long and short parsers first check the text as a Number-style value in the current culture,
 * then parse it as a double and round it. The unsigned, byte, decimal and date parsers call that
 * type's own TryParse. SplitOnComma and GetNameValuePairs build on SplitOn, and all HTML output is
 * escaped with HttpUtility.HtmlEncode.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Xml;
using Intel.FlexServices.Components.Resources;

namespace Intel.FlexServices.Components.Extensions
{
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1119:StatementMustNotUseUnnecessaryParenthesis", 
            Justification = "Agreed")]
    public static class StringExtensions
    {
        public static string Truncate(this string source, int length)
        {
            // length must not be negative, because Substring throws then. "abcdef".Truncate(3)
            // gives "abc", and "ab".Truncate(3) gives "ab" unchanged.
            if (source.Length > length)
            {
                source = source.Substring(0, length);
            }

            return source;
        }

        public static byte[] ToByteArray(this string source, Encoding encoding)
        {
            // The encoding is checked before the source, so a null encoding throws even for a null
            // or empty source, which otherwise gives an empty array.
            if (encoding == null)
            {
                throw new ArgumentNullException(Resources.ErrorResources.NullEncodingParamText);
            }

            if (source == null || source.Length == 0)
            {
                return new byte[0];
            }

            return encoding.GetBytes(source);
        }

        public static bool Contains(this string[] source, string toCheck, StringComparison comp)
        {
            // An empty or null array matches only an empty or null toCheck. This agrees with the
            // single-string overload, where an empty needle always matches.
            if (source == null || source.Length == 0)
            {
                return string.IsNullOrEmpty(toCheck);
            }

            // An element matches when it contains toCheck anywhere, not only when it equals it:
            // {"apple"} contains "PP" under OrdinalIgnoreCase.
            return source.Any(s => Contains(s, toCheck, comp));
        }

        public static bool Contains(this string source, string toCheck, StringComparison comp)
        {
            // An empty or null needle matches any source, including null.
            if (string.IsNullOrEmpty(toCheck))
            {
                return true;
            }

            // toCheck is non-empty by this point, so an empty source gives false.
            if (string.IsNullOrEmpty(source))
            {
                return string.IsNullOrEmpty(toCheck);
            }

            return source.IndexOf(toCheck, comp) >= 0;
        }

        public static int ToInteger(this string value)
        {
            const int DefaultValue = 0;
            return value.ToInteger(DefaultValue);
        }

        public static int ToInteger(this string value, int defaultValue)
        {
            if (value.IsNumeric())
            {
                var doubleValue = value.ToDouble(defaultValue);
                // Convert.ToInt32 rounds half to even, so "2.5" gives 2 and "3.5" gives 4. A
                // result outside int range throws OverflowException instead of returning the
                // default.
                return Convert.ToInt32(doubleValue, CultureInfo.InvariantCulture);
            }

            return defaultValue;
        }

        public static uint ToUnsignedInteger(this string value)
        {
            const uint DefaultValue = 0;
            return value.ToUnsignedInteger(DefaultValue);
        }

        public static uint ToUnsignedInteger(this string value, uint defaultValue)
        {
            // Unlike ToInteger, uint.TryParse accepts only whole numbers in range, so "1.5", "-1"
            // and "5000000000" all give the default.
            if (!uint.TryParse(value, out var uintValue))
            {
                return defaultValue;
            }

            return uintValue;
        }

        public static bool IsNumeric(this string value)
        {
            const NumberStyles numberStyle = NumberStyles.Number;
            return value.IsNumeric(numberStyle);
        }

        public static bool IsNumeric(this string value, NumberStyles numberStyle)
        {
            // The current culture applies, so "1,5" is 1.5 where the comma is the decimal
            // separator, and 15 where it groups thousands.
            if (double.TryParse(value, numberStyle, CultureInfo.CurrentCulture, out _))
            {
                return true;
            }

            return false;
        }


        public static bool IsEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        public static bool ToBoolean(this string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }

            // Only the first resource text is compared case-sensitively; the others are compared
            // ordinally ignoring case. Text that matches none of them gives false.
            return value == Components.Resources.MainResources.Value1Text ||
                   string.Compare(value, Components.Resources.MainResources.ValueTrueText, StringComparison.OrdinalIgnoreCase) == 0 ||
                   string.Compare(value, Components.Resources.MainResources.ValueYesText, StringComparison.OrdinalIgnoreCase) == 0 ||
                   string.Compare(value, Components.Resources.MainResources.ValueOkText, StringComparison.OrdinalIgnoreCase) == 0 ||
                   string.Compare(value, Components.Resources.MainResources.ValueValidText, StringComparison.OrdinalIgnoreCase) == 0 ||
                   string.Compare(value, Components.Resources.MainResources.ValueOnText, StringComparison.OrdinalIgnoreCase) == 0 ||
                   string.Compare(value, Components.Resources.MainResources.ValueYText, StringComparison.OrdinalIgnoreCase) == 0 ||
                   string.Compare(value, Components.Resources.MainResources.ValueActiveText, StringComparison.OrdinalIgnoreCase) == 0;
        }

        public static int[] ToIntegerArray(this string value, string delimiter)
        {
            var validInts = new List<int>();

            if (string.IsNullOrEmpty(value))
            {
                return validInts.ToArray();
            }

            // Each character of delimiter is a separate separator, so ",;" splits on either.
            // Pieces that aren't numeric are dropped and the rest are rounded, so "1,x,,2.7" gives
            // [1, 3].
            var items = value.Split(delimiter.ToCharArray());
            validInts.AddRange(items.Where(item => item.IsNumeric()).Select(item => item.ToInteger()));

            return validInts.ToArray();
        }

        public static int[] ToIntegerArray(this string value)
        {
            const string delimiter = ",";
            return value.ToIntegerArray(delimiter);
        }

        public static bool IsDate(this string value)
        {
            // Parses with the current culture, so the same text can be a date under one culture
            // and not under another.
            return DateTime.TryParse(value, out _);
        }

        public static double ToDouble(this string value)
        {
            const double DefaultValue = double.MinValue;
            return value.ToDouble(DefaultValue);
        }

        public static double ToDouble(this string value, double defaultValue)
        {
            // double.TryParse allows exponents, so "1e3" gives 1000 here even though IsNumeric
            // rejects it. Unparsable text gives double.MinValue from the overload above, not 0.
            if (!double.TryParse(value, out var doubleValue))
            {
                return defaultValue;
            }

            return doubleValue;
        }

        public static long ToLong(this string value)
        {
            const long DefaultValue = long.MinValue;
            return value.ToLong(DefaultValue);
        }

        public static long ToLong(this string value, long defaultValue)
        {
            // Follows the same path as ToInteger, with Convert.ToInt64 rounding half to even. Text
            // that doesn't pass the numeric check gives long.MinValue from the overload above.
            if (value.IsNumeric())
            {
                var doubleValue = value.ToDouble(defaultValue);
                return Convert.ToInt64(doubleValue, CultureInfo.InvariantCulture);
            }

            return defaultValue;
        }

        public static ulong ToUnsignedLong(this string value)
        {
            const ulong DefaultValue = 0;
            return value.ToUnsignedLong(DefaultValue);
        }

        public static ulong ToUnsignedLong(this string value, ulong defaultValue)
        {
            if (!ulong.TryParse(value, out var ulongValue))
            {
                return defaultValue;
            }

            return ulongValue;
        }

        public static short ToShort(this string value)
        {
            const short DefaultValue = short.MinValue;
            return value.ToShort(DefaultValue);
        }

        public static short ToShort(this string value, short defaultValue)
        {
            if (value.IsNumeric())
            {
                var doubleValue = value.ToDouble(defaultValue);
                // Convert.ToInt16 throws OverflowException for results outside -32768 to 32767,
                // such as "40000".
                return Convert.ToInt16(doubleValue, CultureInfo.InvariantCulture);
            }

            return defaultValue;
        }

        public static ushort ToUnsignedShort(this string value)
        {
            const ushort DefaultValue = 0;
            return value.ToUnsignedShort(DefaultValue);
        }

        public static ushort ToUnsignedShort(this string value, ushort defaultValue)
        {
            // Only whole numbers from 0 to 65535 parse; anything else gives the default.
            if (!ushort.TryParse(value, out var shortValue))
            {
                return defaultValue;
            }

            return shortValue;
        }

        public static byte ToByte(this string value)
        {
            const byte DefaultValue = 0;
            return value.ToByte(DefaultValue);
        }

        public static byte ToByte(this string value, byte defaultValue)
        {
            // Only whole numbers from 0 to 255 parse, so "256" and "1.5" give the default.
            if (!byte.TryParse(value, out var byteValue))
            {
                return defaultValue;
            }

            return byteValue;
        }

        public static decimal ToDecimal(this string value, decimal defaultValue)
        {
            if (!decimal.TryParse(value, out var decimalValue))
            {
                return defaultValue;
            }

            return decimalValue;
        }

        public static decimal ToDecimal(this string value)
        {
            // Unparsable text gives -1 rather than 0.
            decimal defaultValue = -1;
            return value.ToDecimal(defaultValue);
        }

        public static DateTime ToDateTime(this string value)
        {
            return value.ToDateTime(DateTime.MinValue);
        }

        public static DateTime ToDateTime(this string value, DateTime defaultValue)
        {
            // Null or empty text returns the default without parsing. TryParse uses the current
            // culture, so which number is the day and which the month depends on it.
            if (string.IsNullOrEmpty(value))
            {
                return defaultValue;
            }

            if (!DateTime.TryParse(value, out var dateTimeValue))
            {
                return defaultValue;
            }

            return dateTimeValue;
        }

        public static int WordCount(this string value)
        {
            // Only space, period, comma and question mark separate words, and empty pieces are
            // dropped. So "Hi,  there." counts 2, but tabs, line breaks and marks like '!' don't
            // split words.
            var words = value.Split(
                    new[] { ' ', '.', ',', '?', },
                    StringSplitOptions.RemoveEmptyEntries);

            return words.Length;
        }

        public static string[] SplitOnComma(this string value)
        {
            return value.SplitOn(',', false);
        }

        public static string[] SplitOn(this string value, char splitChar, bool trimSpaces = false)
        {
            var split = value.Split(
                    new[] { splitChar },
                    StringSplitOptions.RemoveEmptyEntries);

            // Empty entries are removed before trimming, so with trimSpaces "a, ,b" gives "a", ""
            // and "b": a piece that is only whitespace survives as an empty string.
            return trimSpaces ? split.Select(x => x.Trim()).ToArray() : split;
        }

        public static string[] SplitOn(this string value, string splitString, bool trimSpaces = false)
        {
            // Splits on the whole separator string, not on each of its characters as
            // ToIntegerArray does.
            var split = value.Split(new[] { splitString }, StringSplitOptions.RemoveEmptyEntries);
            return trimSpaces ? split.Select(x => x.Trim()).ToArray() : split;
        }

        public static string[] SplitOnComma(this string value, bool trimSpaces)
        {
            return value.SplitOn(',', trimSpaces);
        }

        public static string ToProper(this string value)
        {
            // Uppercases the first word character of each word in the current culture and leaves
            // the rest unchanged, so "hello wORLD" gives "Hello WORLD".
            return Regex.Replace(
                    value,
                    @"\b(\w)(\w+)?\b",
                    match =>
                    match.Groups[1].Value.ToUpper() +
                    match.Groups[2].Value, RegexOptions.IgnoreCase);
        }

        public static string ToSpacedString(this string value)
        {
            // Adds a space after a lowercase letter that is followed by an uppercase one, and
            // after an uppercase letter that begins an uppercase-then-lowercase pair. So
            // "XMLHttpRequest" gives "XML Http Request", and "myValue" gives "my Value".
            var spaced = Regex.Replace(
                    value,
                    "([a-z](?=[A-Z])|[A-Z](?=[A-Z][a-z]))",
                    "$1 ");
            return spaced;
        }

        public static string ToTitleCase(this string value)
        {
            // The text is lowercased first because TextInfo.ToTitleCase leaves all-uppercase words
            // as they are; "HELLO WORLD" gives "Hello World".
            var title = Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(value.ToLower());
            return title;
        }

        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = 
                "string", Justification = "String takes place of Xml without collision on 'Xml'.")]
        public static string CsvToHTMLTable(this string value)
        {
            var htmlTable = "<table>";

            const string Split = "";
            // Only CRLF separates rows, and commas inside quoted fields still split cells; the
            // cell text is HTML-encoded.
            var lines = value.Split(new[] { "\r\n" }, StringSplitOptions.None);
            // The text is encoded before commas become cell tags, so the inserted tags stay
            // markup. An empty string, and likewise a trailing CRLF, produces a row with one empty
            // cell.
            htmlTable += string.Join(Split, 
                    lines.Select(r => "<tr><td>" + r.HtmlEncode()
                            .Replace(",", "</td><td>") 
                            + "</td></tr>").ToArray());
            
            return htmlTable + "</table>";
        }

        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = 
                "string", Justification = "String takes place of Xml without collision on 'Xml'.")]
        public static string CsvToHTMLTable(this string value, bool includeHTMLTag)
        {
            var builder = new StringBuilder();
            builder.Append(value.CsvToHTMLTable());

            // The wrapper goes around the finished table, giving
            // "<html><body><table>...</table></body></html>".
            if (includeHTMLTag)
            {
                builder.Insert(0, "<html><body>");
                builder.Append("</body></html>");
            }

            return builder.ToString();
        }

        public static string ToCsv(this string[] values)
        {
            var csv = new StringBuilder();
            values.Apply(value =>
                            {
                                const string Format = "{0},";
                                csv.AppendFormat(Format, value);
                            });

            // Each value is written with a trailing comma, and then the last comma is cut, so
            // {"a","b"} gives "a,b". An empty array gives "", a null element gives an empty field,
            // and values containing commas are not quoted.
            if (csv.Length > 0)
            {
                csv.Length--;
            }

            return csv.ToString();
        }

        public static string HtmlEncode(this string text)
        {
            // HttpUtility.HtmlEncode escapes angle brackets, ampersands and quotes but leaves
            // commas and line breaks alone, which CsvToHTMLTable and GetStackDetailsHtml rely on.
            return HttpUtility.HtmlEncode(text);
        }

        public static string XmlPrettyPrint(this string xml, bool htmlEncode)
        {
            // Encoding happens after indenting, so the HTML shows the markup, with its tabs and
            // line breaks, as text.
            if (htmlEncode)
            {
                return HttpUtility.HtmlEncode(xml.XmlPrettyPrint());
            }

            return xml.XmlPrettyPrint();
        }

        public static string XmlPrettyPrint(this string xml)
        {
            // Empty input returns here instead of failing to load.
            if (xml.Length == 0)
            {
                return string.Empty;
            }

            using (var textWriter = new StringWriter())
            {
                var memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(xml));
                // With XmlResolver null, external DTDs and entities that the text refers to are
                // not fetched.
                var xmlDoc = new XmlDocument { XmlResolver = null };

                try
                {
                    xmlDoc.Load(memoryStream);
                }
                catch (Exception e)
                {
                    // Any load failure, such as malformed XML, surfaces as NotSupportedException
                    // with the parser's exception as InnerException.
                    throw new NotSupportedException(Resources.ErrorResources.XmlTypeText, e);
                }

                var xmlReader = new XmlNodeReader(xmlDoc);

                // Each nesting level is indented by one tab.
                var xmlTextWriter = new XmlTextWriter(textWriter)
                {
                    Formatting = Formatting.Indented,
                    Indentation = 1,
                    IndentChar = '\t'
                };

                // Copies the whole document through the indenting writer into textWriter; passing
                // true also writes default attributes.
                xmlTextWriter.WriteNode(xmlReader, true);

                return textWriter.ToString();
            }
        }

        public static Dictionary<string, string> GetNameValuePairs(this string nameValueSpec)
        {
            var nameValuePairs = new Dictionary<string, string>();

            // Pairs are split on ';' and each pair on '=', with trimming, so "a = 1; b=2" gives
            // a→1 and b→2.
            var nameValueCollection = nameValueSpec.SplitOn(';', true);

            nameValueCollection.Apply(item =>
            {
                var nameValue = item.SplitOn('=', true);

                // Exactly two parts are required. "a=b=c" throws, "a=" throws because the empty
                // value is removed, and a trailing "; " throws because it trims to an empty piece.
                if (nameValue.Length != 2)
                {
                    throw new Exception(string.Format(Resources.ErrorResources.InvalidPairText, item));
                }

                // Dictionary.Add throws on a repeated name, and names are compared
                // case-sensitively.
                nameValuePairs.Add(nameValue[0], nameValue[1]);
            });

            return nameValuePairs;
        }

        /// <summary>
        /// Decodes only these five named entities; numeric references such as &amp;#60; stay as
        /// they are.
        /// </summary>
        public static string XmlDecode(this string xml)
        {
            // Decoding &amp; before the others would turn "&amp;lt;" into "<", so &amp; is decoded
            // last.
            var xmlString = xml
                .Replace("&lt;", "<")
                .Replace("&gt;", ">")
                .Replace("&apos;", "'")
                .Replace("&quot;", "\"")
                .Replace("&amp;", "&");

            return xmlString;
        }
    }
}
