/*
 * Checks range operations within a tolerance: finding gaps, splitting, clipping, ordering without
 * overlap, joining touching ranges and merging two lists. Show prints each result as one string of
 * [min,max] pairs.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace BraviRen.Common.Base.Tests
{
    public class DoubleRangeTests
    {
        const double Tol = 1e-6;

        static string Show<T>(IEnumerable<T> ranges) where T : DoubleRange
        {
            return string.Join(" ", ranges.Select(r => "[" + r.Min + "," + r.Max + "]"));
        }

        [Fact]
        public void UntouchedRangesAreTheGapsInTheBase()
        {
            List<DoubleRange> covers = new List<DoubleRange> { new DoubleRange(7, 8), new DoubleRange(3, 5), new DoubleRange(2, 4), new DoubleRange(9, 12) };
            List<DoubleRange> gaps = DoubleRange.UntouchedRanges(new DoubleRange(0, 10), covers, Tol);
            // Covers may be unsorted, overlap one another or run past the base: [2,4] and [3,5]
            // leave [0,2] and [5,7], and [9,12] cuts the base at 9; the covers list keeps its
            // order.
            Assert.Equal("[0,2] [5,7] [8,9]", Show(gaps));
            Assert.Equal("[7,8] [3,5] [2,4] [9,12]", Show(covers));
            Assert.Equal("[1,3]", Show(DoubleRange.UntouchedRanges(new DoubleRange(1, 3), new List<DoubleRange> { new DoubleRange(5, 6) }, Tol)));
        }

        [Fact]
        public void SplitCutsPiecesOfTheGivenLength()
        {
            // Pieces of length 3, with the remainder [9,10] as the last piece.
            Assert.Equal("[0,3] [3,6] [6,9] [9,10]", Show(new DoubleRange(0, 10).Split<DoubleRange>(0, 3, Tol)));
        }

        [Fact]
        public void IntersectCutsOnEachSide()
        {
            DoubleRange r = new DoubleRange(2, 6);
            Assert.Equal("[3,4]", Show(new[] { r.Intersect(3, 4, Tol) }));
            // A range wholly covered comes back as the same instance, not a copy.
            Assert.Same(r, r.Intersect(0, 9, Tol));
            Assert.Equal("[2,4]", Show(new[] { r.Intersect(0, 4, Tol) }));
            Assert.Equal("[4,6]", Show(new[] { r.Intersect(4, 9, Tol) }));
            // Touching only at an end, as at 6, counts as no overlap.
            Assert.Null(r.Intersect(6, 9, Tol));
            Assert.Null(r.Intersect(-3, 1, Tol));
            Assert.False(r.IsIntersect(new DoubleRange(6, 7), Tol));
            // A bound off by less than the tolerance still counts as inside.
            Assert.True(r.Contains(new DoubleRange(2, 6 + Tol / 2), Tol));
            Assert.False(r.Contains(1.9, Tol));
        }

        [Fact]
        public void SortingAndCuttingRanges()
        {
            List<DoubleRange> list = new List<DoubleRange> { new DoubleRange(4, 8), new DoubleRange(0, 5), new DoubleRange(1, 3) };
            DoubleRange.AscSortNoOverlap(list);
            // Sorted in place; each range starts where the one before ends, and the part [0,1] of
            // [0,5] does not appear.
            Assert.Equal("[1,3] [3,5] [5,8]", Show(list));
            Assert.Equal("[2,3] [3,5] [5,6]", Show(DoubleRange.InRange(new DoubleRange(2, 6), Tol, list)));

            List<DoubleRange> pieces = new List<DoubleRange> { new DoubleRange(0, 1), new DoubleRange(2, 3), new DoubleRange(1, 2), new DoubleRange(5, 6) };
            // Touching ranges join in place whatever their order: [0,1], [1,2] and [2,3] become
            // [0,3].
            DoubleRange.AdjoinRanges(pieces, Tol);
            Assert.Equal("[0,3] [5,6]", Show(pieces));
        }

        [Fact]
        public void MergeRangesCallsBackForEachPiece()
        {
            List<DoubleRangeObject<string>> a = new List<DoubleRangeObject<string>> { new DoubleRangeObject<string>(0, 5, "a") };
            List<DoubleRangeObject<string>> b = new List<DoubleRangeObject<string>> { new DoubleRangeObject<string>(3, 8, "b") };
            List<DoubleRangeObject<string>> merged = DoubleRange.MergeRanges<DoubleRangeObject<string>, DoubleRangeObject<string>, DoubleRangeObject<string>>(a, b, Tol,
                (x, y, r) => r.Value = (x == null ? "-" : x.Value) + (y == null ? "-" : y.Value));
            // Pieces are cut at every bound of both lists; the callback gets null for the side
            // with no range over a piece.
            Assert.Equal("[0,3] [3,5] [5,8]", Show(merged));
            Assert.Equal(new[] { "a-", "ab", "-b" }, merged.Select(r => r.Value));
        }

        [Fact]
        public void RangesWithValuesAdjoinOnlyWhenValuesAreEqual()
        {
            DoubleRangeObject<string> r = new DoubleRangeObject<string>(0, 1, "x");
            Assert.True(r.IsAdjoined(new DoubleRangeObject<string>(1, 2, "x"), Tol));
            Assert.False(r.IsAdjoined(new DoubleRangeObject<string>(1, 2, "y"), Tol));
            Assert.False(r.IsAdjoined(new DoubleRangeObject<string>(1, 2), Tol));
            Assert.False(r.IsAdjoined(new DoubleRange(1, 2), Tol));
            // Ranges with equal values join, null matching null and touching on the left as well;
            // a plain range does not join one with a value.
            Assert.True(new DoubleRangeObject<string>(0, 1).IsAdjoined(new DoubleRangeObject<string>(-1, 0), Tol));

            List<DoubleRangeObject<string>> marks = new List<DoubleRangeObject<string>> { r, new DoubleRangeObject<string>(1, 2, "y"), new DoubleRangeObject<string>(2, 3, "y") };
            DoubleRange.AdjoinRanges(marks, Tol);
            Assert.Equal("[0,1] [1,3]", Show(marks));
        }
    }
}
