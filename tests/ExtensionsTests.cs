/*
 * Exercises the shared extension helpers one group per test: string parsing with per-type
 * fallbacks, splitting and searching, boolean words, calendar and work-week arithmetic, enum
 * descriptions, collection helpers, exception and XML text, name-value parsing and byte arrays.
 * The expected values spell out each helper's edge cases, such as null input, duplicates and input
 * that does not parse. No test shares state with another.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Text;
using Intel.FlexServices.Components.Extensions;
using Xunit;

namespace Intel.Widi.MediaShare.Tests
{
    public class ExtensionsTests
    {
        /// <summary>
        /// First carries a Description attribute and Second has none, so the enum tests cover both
        /// lookup paths.
        /// </summary>
        private enum Sample
        {
            [Description("First value")]
            First,
            Second,
        }

        [Fact]
        public void StringConversionsParseOrFallBack()
        {
            // A fractional string still gives an integer rather than the fallback. The second call
            // shows that text which does not parse returns the supplied fallback.
            Assert.Equal(2, "2.5".ToInteger());
            Assert.Equal(7, "x".ToInteger(7));
            Assert.Equal(new[] { 1, 3 }, "1,x,3".ToIntegerArray());
            // Each type has its own default for text that does not parse: double.MinValue, -1 and
            // 0. For a byte, "300" is out of the 0-255 range and also gives 0.
            Assert.Equal(double.MinValue, "abc".ToDouble());
            Assert.Equal(-1m, "abc".ToDecimal());
            Assert.Equal((byte)0, "300".ToByte());
            Assert.Equal("abc", "abcdef".Truncate(3));
            // A run of capitals stays together, and the space goes before the capital that starts
            // the next word.
            Assert.Equal("XML File", "XMLFile".ToSpacedString());
            // Only the first letter of each word is raised. The rest of the word is left as it
            // was, so "hELLO" becomes "HELLO".
            Assert.Equal("HELLO World", "hELLO world".ToProper());
            Assert.Equal("a,b", new[] { "a", "b" }.ToCsv());
            // The string becomes one row with one cell per comma field, and the angle brackets are
            // HTML-encoded.
            Assert.Equal("<table><tr><td>a</td><td>&lt;b&gt;</td></tr></table>", "a,<b>".CsvToHTMLTable());
        }

        [Fact]
        public void SplittingDropsEmptyPiecesAndTrimsOnRequest()
        {
            // The empty piece between the two commas is dropped in both calls. " b" keeps its
            // leading space unless trimming is asked for.
            Assert.Equal(new[] { "a", " b" }, "a,, b".SplitOnComma());
            Assert.Equal(new[] { "a", "b" }, "a,, b".SplitOnComma(true));
            Assert.Equal(new[] { "a", "b" }, "a::b".SplitOn("::"));
            // Commas and periods next to words do not add to the count.
            Assert.Equal(3, "one two, three.".WordCount());
        }

        [Fact]
        public void ContainsMatchesEmptySearchAndIgnoresCase()
        {
            Assert.True("Hello".Contains("ELL", StringComparison.OrdinalIgnoreCase));
            // A null source matches an empty search string but no non-empty one.
            Assert.True(((string)null).Contains("", StringComparison.Ordinal));
            Assert.False(((string)null).Contains("a", StringComparison.Ordinal));
            Assert.False(new string[0].Contains("a", StringComparison.Ordinal));
        }

        [Fact]
        public void ToBooleanAcceptsTheTrueWords()
        {
            // Matching ignores case. Any word outside this set, including the empty string, gives
            // false.
            foreach (var word in new[] { "1", "TRUE", "Yes", "ok", "valid", "On", "y", "Active" })
            {
                Assert.True(word.ToBoolean(), word);
            }

            Assert.False("no".ToBoolean());
            Assert.False("".ToBoolean());
        }

        [Fact]
        public void DatesAndWorkWeeks()
        {
            // 2024 is a leap year, so February ends on the 29th.
            Assert.Equal(29, new DateTime(2024, 2, 10).GetLastDayInMonth());
            Assert.Equal(new DateTime(2023, 12, 31), new DateTime(2023, 6, 1).GetLastDateOfYear());
            // Monday to Friday of one week, both ends counted.
            Assert.Equal(5, new DateTime(2024, 1, 1).WorkDaysBetween(new DateTime(2024, 1, 5)));
            // With the dates reversed and a third argument of 1, the same Monday-to-Friday span
            // counts 4.
            Assert.Equal(4, new DateTime(2024, 1, 5).WorkDaysBetween(new DateTime(2024, 1, 1), 1));
            // The year began on Saturday, December 30, 2023, so Monday, January 1 falls in week 1.
            Assert.Equal(1, new DateTime(2024, 1, 1).IntelWorkWeek());
            // January 8 is 9 days after December 30, and 9 / 7 = 1 whole week, which gives week 2,
            // written as year*100+week.
            Assert.Equal(202402, new DateTime(2024, 1, 8).IntelYyyyww());
            // The company year starts on the Saturday on or before December 31, which is week 1.
            Assert.Equal(new DateTime(2023, 12, 30), new DateTime(2024, 6, 1).GetFirstDateOfIntelYear());
            // Saturday, January 6 already counts as week 2, so weeks start on Saturday.
            Assert.Equal(2, new DateTime(2024, 1, 6).IntelWorkWeek());
            // December 28, 2024 is the Saturday on or before December 31, so it opens 2025 as week
            // 1.
            Assert.Equal(202501, new DateTime(2024, 12, 28).IntelYyyyww());
            // The previous day is 363 days after December 30, 2023, and 363 / 7 = 51 whole weeks,
            // which gives week 52. The time of day does not move it into the next week.
            Assert.Equal(202452, new DateTime(2024, 12, 27, 12, 0, 0).IntelYyyyww());
            // The date has no kind set, yet it is printed with seven fractional digits and a Z
            // suffix.
            Assert.Equal("2024-01-02T03:04:05.0000000Z", new DateTime(2024, 1, 2, 3, 4, 5).ToXmlDate());
        }

        [Fact]
        public void EnumDescriptionsRoundTrip()
        {
            Assert.Equal("First value", Sample.First.GetDescriptionValue());
            Assert.Equal("Second", Sample.Second.GetDescriptionValue());
            // A value that is not a defined member falls back to its number as text.
            Assert.Equal("5", ((Sample)5).GetDescriptionValue());
            Assert.Equal(Sample.First, EnumExtensions.GetValueFromDescription<Sample>("First value"));
            Assert.Equal(Sample.Second, EnumExtensions.GetValueFromDescription<Sample>("Second"));
            Assert.Equal("First,Second", string.Join(",", EnumExtensions.EnumToList<Sample>()));
            // The entry at 0 holds First's description rather than its name.
            Assert.Equal("First value", Sample.First.GetDescriptionDictionary<Sample>()[0]);
        }

        [Fact]
        public void EnumLookupsRefuseWhatIsNotThere()
        {
            // A described member is not found by its plain name.
            Assert.Throws<ArgumentException>(() => EnumExtensions.GetValueFromDescription<Sample>("First"));
            Assert.Throws<InvalidOperationException>(() => EnumExtensions.GetValueFromDescription<int>("1"));
            // int is not an enum. The description lookup and the list call fail with different
            // exception types.
            Assert.Throws<ArgumentException>(() => EnumExtensions.EnumToList<int>());
        }

        [Fact]
        public void CollectionHelpers()
        {
            // Empty items are kept, which leaves a leading delimiter.
            Assert.Equal(",b", new[] { "", "b" }.ToDelimited(","));
            // A null source gives an empty collection instead of throwing.
            Assert.Empty(((IEnumerable<int>)null).ToObservableCollection());

            var seen = new List<int>();
            // The item that returned Break is still visited, and nothing after it is.
            new[] { 1, 2, 3 }.Apply(i => { seen.Add(i); return i == 2 ? ApplyAction.Break : ApplyAction.Continue; });
            Assert.Equal(new[] { 1, 2 }, seen);

            var list = new List<string> { "a", "b", "a" };
            // Only the first match is replaced. A missing item throws a plain Exception, and
            // Assert.Throws checks that exact type.
            list.Replace("a", "c");
            Assert.Equal(new[] { "c", "b", "a" }, list);
            Assert.Throws<Exception>(() => list.Replace("x", "y"));

            list.AddIfNotExists("b");
            Assert.Equal(3, list.Count);
            // Order does not matter but counts do: {a,a,b} against {a,b,b} is false. A null other
            // side is also false.
            Assert.True(new[] { "a", "b" }.AreEqual(new[] { "b", "a" }));
            Assert.False(new[] { "a" }.AreEqual(null));
            Assert.False(new[] { "a", "a", "b" }.AreEqual(new[] { "a", "b", "b" }));
        }

        [Fact]
        public void ExceptionMessagesJoinInnerOnes()
        {
            var error = new Exception("outer", new Exception("middle", new Exception("inner")));
            // Messages run from outer to inner, joined by ": ".
            Assert.Equal("outer: middle: inner", error.GetMessages());
            Assert.Contains("inner", error.GetStackDetails());
            Assert.Contains("a &lt;b&gt; c", new Exception("a <b> c").GetStackDetailsHtml());
        }

        [Fact]
        public void XmlPrettyPrintIndentsAndDecodeRestoresEntities()
        {
            // Children are indented with a tab. Line breaks are normalised because the output may
            // use \r\n.
            Assert.Equal("<a>\n\t<b>x</b>\n</a>", "<a><b>x</b></a>".XmlPrettyPrint().Replace("\r\n", "\n"));
            // Passing true HTML-encodes the result. The empty element is rewritten as "<a />".
            Assert.Equal("&lt;a /&gt;", "<a/>".XmlPrettyPrint(true));
            Assert.Equal("<a & 'b' \"c\">", "&lt;a &amp; &apos;b&apos; &quot;c&quot;&gt;".XmlDecode());
            // Decoding makes a single pass, so a doubly encoded entity stays encoded once.
            Assert.Equal("&amp;lt;", "&amp;amp;lt;".XmlDecode());
        }

        [Fact]
        public void XmlThatDoesNotLoadIsNotSupported()
        {
            // XML that fails to load surfaces as NotSupportedException, with the parse error kept
            // as the inner exception.
            var error = Assert.Throws<NotSupportedException>(() => "<a>".XmlPrettyPrint());
            Assert.NotNull(error.InnerException);
        }

        [Fact]
        public void NameValuePairs()
        {
            // Pairs are split on ';' and then on '=', with spaces around names and values trimmed.
            var pairs = "a = 1; b=2".GetNameValuePairs();
            Assert.Equal("1", pairs["a"]);
            Assert.Equal("2", pairs["b"]);

            // A piece with no '=' throws a plain Exception whose message quotes that piece.
            var error = Assert.Throws<Exception>(() => "a=1;b".GetNameValuePairs());
            Assert.Contains("'b'", error.Message);
        }

        [Fact]
        public void ByteArrays()
        {
            // In UTF-8, 'é' takes two bytes, so the array holds 0x68, 0xC3, 0xA9. Compare is false
            // when the lengths differ.
            var bytes = "hé".ToByteArray(Encoding.UTF8);
            Assert.Equal("hé", bytes.GetString(Encoding.UTF8));
            Assert.True(bytes.Compare(new byte[] { 0x68, 0xC3, 0xA9 }));
            Assert.False(bytes.Compare(new byte[] { 0x68 }));
            Assert.Equal(string.Empty, new byte[0].GetString(Encoding.UTF8));
            // An empty array gives an empty string, but a null encoding throws.
            Assert.Throws<ArgumentNullException>(() => new byte[0].GetString(null));
        }
    }
}
