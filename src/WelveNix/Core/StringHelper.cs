/*
 * Converts objects to and from Base64 text, formats sizes and durations for display, and offers
 * small string, regex and validation helpers, all as static methods whose only shared state is one
 * marker key. Serialization wraps a StringDictionary in a Hashtable tagged with that key, so
 * deserialization can rebuild it. The regex helpers share one flag-letter convention, which
 * ConvertRxOptionsFromString parses. The match-code methods build on them: GenerateMatchCode tests
 * IsValidMatchCode first and only rewrites the name when that test fails.
 */
namespace WelveNix.Core
{
    using System;
    using System.Collections;
    using System.Collections.Specialized;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Security.Cryptography;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;

    public sealed class StringHelper
    {
        /// <summary>
        /// Marker key added to the Hashtable that stands in for a StringDictionary; finding it
        /// after deserialization is what triggers the rebuild.
        /// </summary>
        private static readonly string stringDictionaryKey = "__is_StringDictionary_wrapper__";

        /// <summary>
        /// Returns null for null input; otherwise binary-serializes the object and returns the
        /// bytes as Base64. DeserializeFromString reverses it.
        /// </summary>
        public static string SerializeToString(object o)
        {
            if (o == null) return null;

            // The StringDictionary is copied into a Hashtable plus the marker key, and that
            // Hashtable is what gets written.
            if (o is StringDictionary)
            {
                var dict = o as StringDictionary;
                var table = new Hashtable();
                if (dict != null)
                    foreach (string key in dict.Keys) table[key] = dict[key];

                table[stringDictionaryKey] = true;
                o = table;
            }

            IFormatter formatter = new BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, o);
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        /// <summary>
        /// Null or empty input gives null. Any Hashtable carrying the marker key comes back as a
        /// StringDictionary with the marker removed and each non-null value turned into its
        /// ToString text. Every other object is returned as deserialized.
        /// </summary>
        public static object DeserializeFromString(string s)
        {
            if (s == null || s.Length <= 0) return null;

            // Invalid Base64 raises FormatException from Convert.FromBase64String, which is passed
            // on unchanged.
            try
            {
                IFormatter formatter = new BinaryFormatter();
                using (var stream = new MemoryStream(Convert.FromBase64String(s)))
                {
                    object value = formatter.Deserialize(stream);

                    if (value is Hashtable)
                    {
                        var table = value as Hashtable;
                        if (table.ContainsKey(stringDictionaryKey))
                        {
                            // Removing the marker before the loop keeps it out of the rebuilt
                            // dictionary.
                            table.Remove(stringDictionaryKey);
                            var dictionary = new StringDictionary();
                            foreach (string key in table.Keys)
                            {
                                object obj = table[key];
                                if (obj == null)
                                {
                                    dictionary[key] = null;
                                }
                                else
                                {
                                    dictionary[key] = obj.ToString();
                                }
                            }
                            return dictionary;
                        }
                        return value;
                    }
                    return value;
                }
            }
            catch (FormatException)
            {
                throw;
            }
        }

        public static string FormatFileSize(int fileSize)
        {
            return FormatFileSize((long) fileSize);
        }

        /// <summary>
        /// The largest nonzero component picks the format: days and hours print every smaller unit
        /// down to seconds, minutes add seconds, and seconds add milliseconds. For example, 90
        /// seconds gives "1m 30s", 1.5 seconds gives "1s 500ms" and 26 hours gives "1d 2h 0m 0s".
        /// </summary>
        public static string FormatTimeSpan(TimeSpan span)
        {
            if (span.Days > 0)
            {
                return string.Format("{0}d {1}h {2}m {3}s",
                                     span.Days, span.Hours, span.Minutes, span.Seconds);
            }
            if (span.Hours > 0)
            {
                return string.Format("{0}h {1}m {2}s",
                                     span.Hours, span.Minutes, span.Seconds);
            }

            if (span.Minutes > 0)
            {
                return string.Format("{0}m {1}s", span.Minutes, span.Seconds);
            }

            if (span.Seconds > 0)
            {
                return string.Format("{0}s {1}ms", span.Seconds, span.Milliseconds);
            }

            if (span.Milliseconds > 0)
            {
                return string.Format("{0}ms", span.Milliseconds); 
            }


            // Zero and negative spans get here because their components are zero or negative, so
            // they give an empty string.
            return string.Empty;
        }

        /// <summary>
        /// Uses the current thread's culture with no decimals, so group separators follow that
        /// culture and fractions are rounded. For example, 1800 bytes is 1.76 KB and shows as "2
        /// KB".
        /// </summary>
        public static string FormatFileSize(long fileSize)
        {
            if (fileSize < 1024) // < 1KB
                return string.Format(Thread.CurrentThread.CurrentCulture, "{0:n0} Bytes", fileSize);

            if (fileSize < 100*1024) // < 100KB
                return string.Format(Thread.CurrentThread.CurrentCulture, "{0:n0} KB", (double) fileSize/1024);

            // Between 100 KB and 1 MB the division is integer, so the value is truncated rather
            // than rounded, e.g. 150000 bytes gives "146 KB".
            if (fileSize < 1*1024*1024) // < 1MB
                return string.Format(Thread.CurrentThread.CurrentCulture, "{0:n0} KB", fileSize/1024);

            if (fileSize < 1*1024*1024*1024) // < 1GB
                return string.Format(Thread.CurrentThread.CurrentCulture, "{0:n0} MB", (double) fileSize/(1024*1024));

            // 1099511627776 is 1024 to the fourth power, the TB threshold.
            if (fileSize < 1099511627776) // < 1TB
                return string.Format(Thread.CurrentThread.CurrentCulture, "{0:n0} GB",
                                     (double) fileSize/(1024*1024*1024));

            // The 1024L factor makes the divisor a long, since 1024 to the fourth power overflows
            // int.
            return string.Format(Thread.CurrentThread.CurrentCulture, "{0:n0} TB",
                                 (double) fileSize/(1024L*1024*1024*1024));
        }

        /// <summary>
        /// Puts a backslash before each regex metacharacter so the text matches literally inside a
        /// pattern. Backslash is handled first so the backslashes added by the later replacements
        /// are not doubled again.
        /// </summary>
        public static string EscapeRxCharacters(string text)
        {
            text = text.Replace(@"\", @"\\");
            text = text.Replace("+", @"\+");
            text = text.Replace("?", @"\?");
            text = text.Replace(".", @"\.");
            text = text.Replace("*", @"\*");
            text = text.Replace("^", @"\^");
            text = text.Replace("$", @"\$");
            text = text.Replace("(", @"\(");
            text = text.Replace(")", @"\)");
            text = text.Replace("[", @"\[");
            text = text.Replace("]", @"\]");
            text = text.Replace("{", @"\{");
            text = text.Replace("}", @"\}");
            text = text.Replace("|", @"\|");
            return text;
        }

        /// <summary>
        /// Returns matchCode unchanged when it passes IsValidMatchCode. Otherwise it derives a code
        /// from name: lowercase and trim it, replace a leading character that is not a letter or
        /// underscore with "_", then replace each other character outside a-z, 0-9 and "_". For
        /// example, "9 Lives!" becomes "__lives_". The check ignores case, so a valid code such as
        /// "Foo" keeps its capitals.
        /// </summary>
        public static string GenerateMatchCode(string matchCode, string name)
        {
            if (IsValidMatchCode(matchCode))
            {
                return matchCode;
            }

            matchCode = name.ToLower();
            matchCode = matchCode.Trim();
            matchCode = RXReplace(matchCode, "^[^a-z_]", "_", "gs");
            matchCode = RXReplace(matchCode, "[^a-z0-9_]", "_", "gs");

            return matchCode;
        }

        /// <summary>
        /// Gives the MD5 digest of the input's Encoding.Default bytes as 32 uppercase hex digits
        /// without dashes. For non-ASCII text the result depends on the default encoding.
        /// </summary>
        public static string GenerateHash(string input)
        {
            MD5 hash = new MD5CryptoServiceProvider();
            return BitConverter.ToString(hash.ComputeHash(Encoding.Default.GetBytes(input))).Replace("-", string.Empty);
        }

        public static string GenerateMatchCode(string matchCode)
        {
            return GenerateMatchCode(matchCode, matchCode);
        }

        /// <summary>
        /// Splits on a whole-string separator, and null or empty input gives null. Empty pieces
        /// between separators are kept, but an empty trailing piece is not: "a,,b," split on ","
        /// gives "a", "", "b".
        /// </summary>
        public static string[] SplitEx(string s, string separator)
        {
            if (s == null || s.Length == 0)
            {
                return null;
            }

            var result = new ArrayList();

            int k = 0;
            int firstOccurrence;

            while ((firstOccurrence = s.IndexOf(separator, k)) >= 0)
            {
                result.Add(s.Substring(k, firstOccurrence - k));
                k = firstOccurrence + separator.Length;
            }

            if (k < s.Length)
            {
                result.Add(s.Substring(k));
            }

            return (string[]) result.ToArray(typeof (string));
        }

        /// <summary>
        /// Splits on any of the given characters and drops every empty piece, so "a,,b," gives "a",
        /// "b".
        /// </summary>
        public static string[] SplitEx(string s, params char[] separator)
        {
            string[] parts = s.Split(separator);

            var list = new ArrayList();

            foreach (string part in parts)
            {
                if (part.Length > 0)
                {
                    list.Add(part);
                }
            }

            return (string[]) list.ToArray(typeof (string));
        }

        /// <summary>
        /// The "i" flag lets uppercase letters pass as well.
        /// </summary>
        public static bool IsValidMatchCode(string matchCode)
        {
            return RXTest(matchCode, "^[a-z_][a-z0-9_]*$", "si");
        }

        /// <summary>
        /// Left-pads the value's text with zeros to at least length characters, e.g. 42 with length
        /// 5 gives "00042". Longer text is returned as is. Null converts to an empty string, so it
        /// becomes all zeros.
        /// </summary>
        public static string AddZerosPrefix(object text, int length)
        {
            string s = Convert.ToString(text);

            while (s.Length < length)
            {
                s = "0" + s;
            }

            return s;
        }

        public static bool IsValidEMailAddress(string s)
        {
            if (s == null || s.Trim().Length <= 0)
                return false;

            s = s.Trim();

            int atPosition = s.IndexOf("@");

            if (atPosition < 0 || s.LastIndexOf(".") < atPosition + 1)
                return false;

            if (s.IndexOf("@", atPosition + 1) > atPosition)
                return false;

            if ("." == s.Substring(atPosition + 1, 1))
                return false;

            // IndexOf > 0 within the last two characters finds only a dot in the final position;
            // ".c" gives 0 and passes.
            if (s.Substring(s.Length - 2).IndexOf(".") > 0)
                return false;

            return true;
        }

        /// <summary>
        /// With "g" in flags every match is replaced, otherwise only the first. For example,
        /// replacing "-" with "_" in "a-b-c" gives "a_b_c" with "g" and "a_b-c" without it.
        /// </summary>
        public static string RXReplace(string text, string pattern, string replacement, string flags)
        {
            RegexOptions options = ConvertRxOptionsFromString(flags);

            var rx = new Regex(pattern, options);

            if (flags.IndexOf("g") >= 0)
            {
                return rx.Replace(text, replacement);
            }

            return rx.Replace(text, replacement, 1);
        }

        /// <summary>
        /// Flag letters may come in any order. Letters other than i, x, m and s, such as the "g"
        /// that RXReplace reads, are ignored here.
        /// </summary>
        public static RegexOptions ConvertRxOptionsFromString(string flags)
        {
            RegexOptions options = RegexOptions.None;

            if (flags.IndexOf("i") >= 0)
            {
                options |= RegexOptions.IgnoreCase;
            }
            if (flags.IndexOf("x") >= 0)
            {
                options |= RegexOptions.IgnorePatternWhitespace;
            }
            if (flags.IndexOf("m") >= 0)
            {
                options |= RegexOptions.Multiline;
            }
            if (flags.IndexOf("s") >= 0)
            {
                options |= RegexOptions.Singleline;
            }
            return options;
        }

        /// <summary>
        /// Null text gives false rather than being tested. Otherwise the result says whether the
        /// pattern matches anywhere in text.
        /// </summary>
        public static bool RXTest(string text, string pattern, string flags)
        {
            if (text == null)
            {
                return false;
            }

            RegexOptions options = ConvertRxOptionsFromString(flags);
            var rx = new Regex(pattern, options);

            return rx.IsMatch(text);
        }
    }
}
