/*
 * Tests the field record type: building it from a DataRow, reading fields as typed values,
 * formatting, copying and filling from rows or other records, and how missing or bad fields fail.
 * Most facts start from the one row made by MakeRow.
 */
using System;
using System.Data;
using Xunit;

namespace BraviRen.Common.Base.Tests
{
    public class DataRecordTests
    {
        static DataRow MakeRow()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("Price", typeof(double));
            dt.Columns.Add("Qty", typeof(int));
            dt.Columns.Add("Day", typeof(DateTime));
            // A padded name, so trimmed and untrimmed reads differ, and a null Day for the
            // null-field cases.
            return dt.Rows.Add(" Pen ", 1.5, 3, DBNull.Value);
        }

        [Fact]
        public void RecordFromRowReadsAndFormatsFields()
        {
            DataRecord rec = DataRecord.From<DataRecord>(MakeRow());
            Assert.Equal(new[] { "Name", "Price", "Qty", "Day" }, rec.Fields);
            // Field names match without regard to case.
            Assert.Equal("Pen", rec.GetTrimmedStringValue("name"));
            Assert.Equal(1.5, rec.GetDoubleValue("Price"));
            Assert.Equal(3, rec.GetFieldIntValue("Qty", 0));
            // Placeholders take the raw value, so the padded name leaves two spaces before the
            // price.
            Assert.Equal(" Pen  1.50 x3", rec.GetFormattedValue("{Name} {Price:0.00} x{Qty}"));

            rec["Day"] = new DateTime(2024, 3, 5, 8, 9, 10);
            // Dates come out as yyyy-MM-dd HH:mm:ss, and the key DAY finds the field Day.
            Assert.Equal("2024-03-05 08:09:10", rec.ToDictionary()["DAY"]);
            rec.Ensure("Note", null);
            // Ensure adds a missing field and replaces the value of one that exists, so Qty now
            // reads 7.
            rec.Ensure("Qty", "7");
            Assert.Equal(7L, rec.GetLongValue("Qty"));
            Assert.False(rec.ToDictionary(true).ContainsKey("Note"));
            rec.RemoveNull();
            Assert.False(rec.Contains("Note"));
            rec.RemoveField("Price");
            Assert.Equal(new[] { "Name", "Qty", "Day" }, rec.Fields);
        }

        [Fact]
        public void NewRecordKeepsItsFieldsWhenTheOriginalChanges()
        {
            DataRecord rec = DataRecord.From<DataRecord>(MakeRow());
            DataRecord empty = rec.NewRecord(0);
            DataRecord clone = rec.CloneRecord();
            rec.RenameField("Name", "Title");
            rec.Add("Extra", 1);
            rec["Qty"] = 9;

            // NewRecord and CloneRecord keep their own field lists: the rename, the Add and the
            // new Qty on the original reach neither.
            Assert.Equal(new[] { "Name", "Price", "Qty", "Day" }, empty.Fields);
            Assert.Equal(0, empty["Name"]);
            Assert.Equal(3, clone["Qty"]);
            Assert.Equal(" Pen ", clone["Name"]);
            // A renamed field keeps its place and an added one goes last.
            Assert.Equal(new[] { "Title", "Price", "Qty", "Day", "Extra" }, rec.Fields);

            clone.Clear();
            Assert.Equal(0, clone.FieldCount);
            Assert.Equal(4, empty.FieldCount);
        }

        [Fact]
        public void FillCopiesMatchingFieldsOnly()
        {
            DataRecord target = new DataRecord();
            target.Add("Name", "old");
            target.Add("Qty", 0);
            target.Add("Missing", "keep");
            target.Fill(MakeRow());
            Assert.Equal(" Pen ", target["Name"]);
            // A field the row lacks keeps its value unless a second argument is given, which then
            // fills it.
            Assert.Equal("keep", target["Missing"]);
            target.Fill(MakeRow(), "none");
            Assert.Equal("none", target["Missing"]);

            DataRecord source = DataRecord.From<DataRecord>(MakeRow());
            source["Qty"] = 5;
            source["Name"] = "new";
            // The ignored name is matched after trimming and without regard to case, so Name keeps
            // its old value.
            target.FillWithIgnore(source, new[] { " name " });
            Assert.Equal(5, target["Qty"]);
            Assert.Equal(" Pen ", target["Name"]);
            target.Fill(source, "gone");
            Assert.Equal("new", target["Name"]);
            Assert.Equal("gone", target["Missing"]);
        }

        [Fact]
        public void MissingOrBadFieldsThrowOrGiveDefaults()
        {
            DataRecord rec = new DataRecord();
            rec.FromDictionary(new System.Collections.Generic.Dictionary<string, object> { { "A", "x" }, { "B", null }, { "C", "true" } });
            Assert.Throws<Exception>(() => rec.GetValue("Z"));
            // A missing field throws even when a default is given; the default only stands in for
            // a null value, as B shows.
            Assert.Throws<Exception>(() => rec.GetFieldIntValue("Z", 1));
            Assert.Throws<Exception>(() => rec.RenameField("A", "b"));
            Assert.Throws<Exception>(() => rec.Add(" ", 1));
            Assert.Throws<FormatException>(() => rec.GetIntValue("A"));
            Assert.Equal(4, rec.TryGetIntValue("A", 4));
            Assert.Equal(4, rec.GetFieldIntValue("B", 4));
            Assert.Equal("d", rec.TryGetStringValue("Z", "d"));
            Assert.True(rec.TryGetBoolValue("C", false));
            DateTime dt;
            Assert.False(rec.TryGetDateTimeValue("A", out dt));
            Assert.False(rec.TrySetValue("Z", 1));
            // Setting a missing field gives false rather than adding it.
            Assert.False(rec.FindAndSet("Z", 1));
        }
    }
}
