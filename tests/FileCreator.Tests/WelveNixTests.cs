/*
 * Unit tests for the StringHelper and StringSerializer helpers. They cover size and time-span
 * formatting, binary and XML text round trips, regex helpers driven by option letters, match
 * codes, splitting, zero padding, e-mail checks and hashing. No form is run in these tests.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using WelveNix.Core;
using WelveNix.Windows;
using Xunit;

namespace FileCreator.Tests
{
    public class WelveNixTests
    {
        [Fact]
        public void FileSizesAndTimeSpans()
        {
            // Setting the invariant culture fixes the thousands separator as a comma, so 1000
            // formats as "1,000 Bytes". The values 2048 and 512000, which are 2 and 500 times
            // 1024, are expected to show as whole KB.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            Assert.Equal("1,000 Bytes", StringHelper.FormatFileSize(1000));
            Assert.Equal("2 KB", StringHelper.FormatFileSize(2048L));
            Assert.Equal("500 KB", StringHelper.FormatFileSize(512000L));
            Assert.Equal("5 MB", StringHelper.FormatFileSize(5L * 1024 * 1024));
            Assert.Equal("3 GB", StringHelper.FormatFileSize(3L * 1024 * 1024 * 1024));
            Assert.Equal("2 TB", StringHelper.FormatFileSize(2L * 1024 * 1024 * 1024 * 1024));

            // Leading units that are zero are left out. Milliseconds appear only when they are
            // non-zero, and TimeSpan.Zero gives an empty string.
            Assert.Equal("2d 3h 4m 5s", StringHelper.FormatTimeSpan(new TimeSpan(2, 3, 4, 5)));
            Assert.Equal("3h 4m 5s", StringHelper.FormatTimeSpan(new TimeSpan(3, 4, 5)));
            Assert.Equal("4m 5s", StringHelper.FormatTimeSpan(new TimeSpan(0, 4, 5)));
            Assert.Equal("5s 60ms", StringHelper.FormatTimeSpan(new TimeSpan(0, 0, 0, 5, 60)));
            Assert.Equal("60ms", StringHelper.FormatTimeSpan(TimeSpan.FromMilliseconds(60)));
            Assert.Equal(string.Empty, StringHelper.FormatTimeSpan(TimeSpan.Zero));
        }

        [Fact]
        public void BinaryTextRoundTrip()
        {
            // A null value in the dictionary must survive the round trip as null.
            var dictionary = new StringDictionary { { "name", "value" }, { "empty", null } };
            var back = Assert.IsType<StringDictionary>(StringHelper.DeserializeFromString(StringHelper.SerializeToString(dictionary)));
            Assert.Equal(2, back.Count);
            Assert.Equal("value", back["name"]);
            Assert.Null(back["empty"]);

            var table = new Hashtable { { "key", 7 } };
            var tableBack = Assert.IsType<Hashtable>(StringHelper.DeserializeFromString(StringHelper.SerializeToString(table)));
            Assert.Equal(7, tableBack["key"]);

            // Null input serializes to null, and an empty string deserializes to null. Text that
            // is not Base64 must throw FormatException.
            Assert.Null(StringHelper.SerializeToString(null));
            Assert.Null(StringHelper.DeserializeFromString(string.Empty));
            Assert.Throws<FormatException>(() => StringHelper.DeserializeFromString("not base64!"));
        }

        [Fact]
        public void XmlTextRoundTrip()
        {
            var settings = new FormSettings { Left = 1, Top = 2, Width = 300, Height = 400, WindowState = FormWindowState.Maximized };
            string text = StringSerializer.Serialize(settings);
            // Both Serialize overloads must produce identical text.
            Assert.Equal(text, StringSerializer.Serialize(settings, typeof(FormSettings)));

            var back = (FormSettings)StringSerializer.Deserialize(text, typeof(FormSettings));
            Assert.Equal(new[] { 1, 2, 300, 400 }, new[] { back.Left, back.Top, back.Width, back.Height });
            Assert.Equal(FormWindowState.Maximized, back.WindowState);
        }

        [Fact]
        public void RegexHelpers()
        {
            // With "i", only the first match is replaced. With "g", every match is replaced. With
            // "s", the dot can match the newline.
            Assert.Equal("x-b-a", StringHelper.RXReplace("a-b-a", "A", "x", "i"));
            Assert.Equal("x-b-x", StringHelper.RXReplace("a-b-a", "a", "x", "g"));
            Assert.True(StringHelper.RXTest("A\nb", "a.b", "is"));
            Assert.False(StringHelper.RXTest("A\nb", "a.b", "i"));
            Assert.False(StringHelper.RXTest(null, ".*", string.Empty));
            // The letters i, x, m and s each add an option. The letter g adds none.
            Assert.Equal(RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace | RegexOptions.Multiline | RegexOptions.Singleline,
                         StringHelper.ConvertRxOptionsFromString("ixms"));
            Assert.Equal(RegexOptions.None, StringHelper.ConvertRxOptionsFromString("g"));

            // Once escaped, the string full of special characters must match only itself, taken
            // literally.
            string special = @"a\b+c?d.e*f^g$h(i)j[k]l{m}n|o";
            Assert.Matches("^" + StringHelper.EscapeRxCharacters(special) + "$", special);
        }

        [Fact]
        public void MatchCodes()
        {
            // The text is lowercased and non-alphanumeric characters become underscores. An empty
            // first argument falls back to the second one, whose leading digit becomes an
            // underscore. A first argument that is not empty is kept as it is.
            Assert.Equal("hello_world_", StringHelper.GenerateMatchCode("Hello World!"));
            Assert.Equal("_lives", StringHelper.GenerateMatchCode(string.Empty, "9Lives"));
            Assert.Equal("kept_1", StringHelper.GenerateMatchCode("kept_1", "Other Name"));

            // The cases expect a match code to start with a letter and contain only letters,
            // digits and underscores. Null is rejected.
            Assert.True(StringHelper.IsValidMatchCode("Abc_1"));
            Assert.False(StringHelper.IsValidMatchCode("1abc"));
            Assert.False(StringHelper.IsValidMatchCode("a-b"));
            Assert.False(StringHelper.IsValidMatchCode(null));
        }

        [Fact]
        public void TextHelpers()
        {
            // The string separator keeps the empty entry between the two "::" pairs but drops the
            // trailing one. The character overload drops every empty entry.
            Assert.Equal(new[] { "a", "", "b" }, StringHelper.SplitEx("a::::b::", "::"));
            Assert.Null(StringHelper.SplitEx(string.Empty, "::"));
            Assert.Equal(new[] { "a", "b", "c" }, StringHelper.SplitEx(";a;;b,c", ';', ','));
            // Numbers are padded with zeros to the given width. Longer text is returned unchanged.
            Assert.Equal("007", StringHelper.AddZerosPrefix(7, 3));
            Assert.Equal("1234", StringHelper.AddZerosPrefix("1234", 3));

            // Surrounding spaces are accepted. Each listed bad address is passed as the assertion
            // message so that a failure names it.
            Assert.True(StringHelper.IsValidEMailAddress(" john.doe@example.com "));
            foreach (string bad in new[] { null, " ", "john", "john@example", "a@b@example.com", "john@.example.com", "john@example.com." })
            {
                Assert.False(StringHelper.IsValidEMailAddress(bad), bad);
            }

            // The exact uppercase hex digest of "abc" is fixed. Changing one letter must change
            // the digest.
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", StringHelper.GenerateHash("abc"));
            Assert.NotEqual(StringHelper.GenerateHash("abc"), StringHelper.GenerateHash("abd"));
        }
    }
}
