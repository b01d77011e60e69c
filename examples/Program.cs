/*
 * Shows three library features in turn: it builds a one-row DataTable and prints its fields
 * through a named-placeholder template, parses two version strings and prints their comparison,
 * then prints the parts of 0 to 10 that the ranges 2–4 and 6–7 leave untouched.
 */
using System;
using System.Collections.Generic;
using System.Data;
using BraviRen.Common.Base;

namespace BraviRen.Common.Base.Example
{
    class Program
    {
        static void Main()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("Price", typeof(double));
            // Rows.Add both appends the row and returns it, so the record wraps the row just
            // stored in the table.
            DataRecord rec = DataRecord.From<DataRecord>(dt.Rows.Add("Pen", 1.5));
            Console.WriteLine(rec.GetFormattedValue("{Name} costs {Price:0.00}"));

            BraviRenVersion v1 = BraviRenVersion.Parse("1.2.240315");
            BraviRenVersion v2 = BraviRenVersion.Parse("1.2.241001");
            Console.WriteLine("{0} vs {1}: {2}", v1, v2, v1.Compare(v2));

            List<DoubleRange> used = new List<DoubleRange> { new DoubleRange(2, 4), new DoubleRange(6, 7) };
            foreach (DoubleRange r in DoubleRange.UntouchedRanges(new DoubleRange(0, 10), used, 1e-6))
            {
                Console.WriteLine("untouched [{0}, {1}]", r.Min, r.Max);
            }
        }
    }
}
