/*
 * Checks ObjectUtility helpers: text to numbers with defaults, strings and dates, a DataRow as
 * SQL-ready text, bytes and string scanning, truncation and interpolation, list and dictionary
 * comparison, and parsing of points, sizes and paddings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace BraviRen.Common.Base.Tests
{
    public class ObjectUtilityTests
    {
        [Fact]
        public void ConversionsUseDefaultsForEmptyInput()
        {
            // Input is trimmed, and null or blank input gives the default.
            Assert.Equal(12, ObjectUtility.ToInt(" 12 ", 0));
            Assert.Equal(7, ObjectUtility.ToInt(null, 7));
            Assert.Equal(8L, ObjectUtility.ToLong("  ", 8L));
            Assert.Equal(2.5, ObjectUtility.ToDouble("2.5", 0));
            double d;
            Assert.False(ObjectUtility.ToDouble("", out d));
            long l;
            Assert.True(ObjectUtility.ToLong("9", out l));
            Assert.Equal(9L, l);
            // Text that is not a number throws rather than giving the default.
            Assert.Throws<FormatException>(() => ObjectUtility.ToInt("x", 0));
            string s;
            Assert.False(ObjectUtility.ToTrimmedString(null, out s));
            Assert.Equal("", ObjectUtility.ToString(null));
            Assert.Equal("a", ObjectUtility.ToTrimmedString(" a "));
            DateTime t = new DateTime(2024, 3, 5, 14, 0, 9);
            Assert.Equal("2024-03-05", ObjectUtility.ToDateString(t));
            Assert.Equal("2024-03-05 14:00:09", ObjectUtility.ToDateTimeString(t));
        }

        [Fact]
        public void RowToDictionaryQuotesDatesForSql()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Id", typeof(int));
            dt.Columns.Add("At", typeof(DateTime));
            dt.Columns.Add("Off", typeof(DateTime));
            Dictionary<string, string> dic = ObjectUtility.ToDictionary(dt.Rows.Add(3, new DateTime(2024, 1, 2), DBNull.Value));
            Assert.Equal("3", dic["ID"]);
            // Keys match without regard to case; a date is quoted for SQL and DBNull becomes the
            // text null.
            Assert.Equal("'2024-01-02 00:00:00'", dic["at"]);
            Assert.Equal("null", dic["Off"]);
        }

        [Fact]
        public void TextHelpers()
        {
            byte[] bytes = ObjectUtility.GetBytesFromString("中a");
            // Two bytes per character, low byte first, as in UTF-16 little-endian: a is 0x61 then
            // 0x00.
            Assert.Equal(new byte[] { 0x2D, 0x4E, 0x61, 0x00 }, bytes);
            Assert.Equal("中a", ObjectUtility.GetStringFromBytes(bytes));
            Assert.Equal("a", ObjectUtility.GetStringFromBytes(new byte[] { 0x61 }));

            // Spaces are skipped leftward from index 3 to the mark at 1; in the second case x
            // stops the scan, giving -1.
            Assert.Equal(1, ObjectUtility.MatchTrimedLeft("a(  b", 3, '('));
            Assert.Equal(-1, ObjectUtility.MatchTrimedLeft("a(x b", 3, '('));
            // Rightward the same way: the spaces at 1 and 2 are skipped to ) at 3.
            Assert.Equal(3, ObjectUtility.MatchTrimedRight("a  )", 1, ')'));
            Assert.Equal(-1, ObjectUtility.MatchTrimedRight("a   ", 1, ')'));
            // Two characters from index 2, cd, are replaced by XY.
            Assert.Equal("abXYe", ObjectUtility.StringReplace("abcde", 2, 2, "XY"));
            Assert.Equal("it''s", ObjectUtility.EscapeSingleQuote("it's"));

            int pos = 0, len = 0, val = 0;
            Assert.True(ObjectUtility.ParseRightNumber("ab012", ref pos, ref len, ref val));
            // The trailing digits 012 start at 2, run 3 long and read as 12.
            Assert.Equal(new[] { 2, 3, 12 }, new[] { pos, len, val });
            Assert.False(ObjectUtility.ParseRightNumber("ab", ref pos, ref len, ref val));
            Assert.Equal(-1, pos);
            Assert.Equal("ab", ObjectUtility.TrimRightNumber("ab012"));
            Assert.Equal("ab", ObjectUtility.TrimRightNumber("ab"));
        }

        [Fact]
        public void NumbersAndCollections()
        {
            // Digits past the second place are cut, not rounded, and 1.13 is not pushed down to
            // 1.12.
            Assert.Equal(1.23, ObjectUtility.FTruncate(1.239, 2));
            Assert.Equal(1.13, ObjectUtility.FTruncate(1.13, 2));
            // 5 lies halfway from 0 to 10, giving 15 between 10 and 20; values outside 0 to 10 are
            // held to the ends.
            Assert.Equal(15, ObjectUtility.InterpolateValue(0, 10, 10, 20, 5));
            Assert.Equal(10, ObjectUtility.InterpolateValue(0, 10, 10, 20, -1));
            Assert.Equal(20, ObjectUtility.InterpolateValue(0, 10, 10, 20, 11));

            Dictionary<string, int> target = new Dictionary<string, int> { { "a", 1 } };
            ObjectUtility.UnionDictionary(target, new Dictionary<string, int> { { "a", 2 }, { "b", 3 } });
            // Missing keys are added and existing values kept.
            Assert.Equal(new Dictionary<string, int> { { "a", 1 }, { "b", 3 } }, target);

            // Order does not matter, but how often each item occurs does.
            Assert.True(ObjectUtility.IsSameList(new List<int> { 1, 2, 2 }, new List<int> { 2, 1, 2 }));
            Assert.False(ObjectUtility.IsSameList(new List<int> { 1, 2, 2 }, new List<int> { 2, 1, 1 }));
            Assert.False(ObjectUtility.IsSameList(new List<int> { 1, 2 }, new List<int> { 1, 3 }));
            Assert.False(ObjectUtility.IsSameList(new List<int> { 1 }, new List<int> { 1, 1 }));

            List<string> words = new List<string> { "x", "B", "b", "a", "x" };
            Assert.Equal("x", ObjectUtility.GetDistinctForMaxCount(words));
            words.Add("b");
            // Ignoring case, B, b and b count 3, and the result is B, the first of them in the
            // list; an empty list gives null.
            Assert.Equal("B", ObjectUtility.GetDistinctForMaxCount(words, StringComparer.OrdinalIgnoreCase));
            Assert.Null(ObjectUtility.GetDistinctForMaxCount(new List<string>()));
        }

        [Fact]
        public void PointsSizesAndPaddingsFromText()
        {
            Assert.Equal(new Point(2, 3), ObjectUtility.ParsePoint("2,3"));
            Point p;
            Assert.False(ObjectUtility.TryParsePoint("2", out p));
            Size size;
            Assert.True(ObjectUtility.TryParseSize("4,5", out size));
            Assert.Equal(new Size(4, 5), size);
            Assert.False(ObjectUtility.TryParseSize("4,x", out size));
            Assert.Equal(Size.Empty, size);
            // Padding text is read left, top, right, bottom.
            Assert.Equal(new Padding(1, 2, 3, 4), ObjectUtility.ParsePadding("1,2,3,4"));
            Padding pad;
            Assert.False(ObjectUtility.TryParsePadding("1,2,3", out pad));
            // A failed parse sets the out value to the empty size or padding.
            Assert.Equal(Padding.Empty, pad);
        }
    }
}
