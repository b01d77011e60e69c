/*
 * Models a closed interval of doubles and answers tolerance-based questions about pairs of
 * intervals: equality, touching, containment and overlap. The static helpers build on these tests.
 * InRange clamps ranges into a base range, AscSortNoOverlap sorts by Max and trims overlaps, and
 * UntouchedRanges chains the two to find the gaps a list leaves in a base range. MergeRanges cuts
 * two lists at every endpoint and lets a callback fill each piece, and Split chops one range into
 * fixed-length windows through Intersect. Several helpers change the Min of the range objects they
 * are handed, and subclasses are copied through the virtual Clone.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BraviRen.Common.Base
{
    public class DoubleRange : ICloneable
    {
        private double _Min;
        private double _Max;
        public double Min { get { return _Min; } set { _Min = value; } }
        public double Max { get { return _Max; } set { _Max = value; } }
        /// <summary>
        /// Absolute difference, so the length is not negative even when Min and Max were set in
        /// reverse through the properties, which, unlike the two-argument constructor, do not
        /// normalize.
        /// </summary>
        public double Length { get { return Math.Abs(Max - Min); } }

        /// <summary>
        /// Callback used by MergeRanges: the first two arguments are the ranges from each input
        /// list that cover a piece, or null when none does, and the third is the new piece to fill
        /// in.
        /// </summary>
        public delegate void GenerateRangeHandler<T1, T2, Tr>(T1 obj1, T2 obj2, Tr objResult) where T1 : DoubleRange where T2 : DoubleRange where Tr : DoubleRange;

        /// <summary>
        /// True when both ends differ by at most tolerance; with tolerance 0.1, [0, 10] and [0.05,
        /// 9.95] count as the same.
        /// </summary>
        public bool IsSameRange(DoubleRange r, double tolerance)
        {
            if (Math.Abs(Min - r.Min) <= tolerance && Math.Abs(Max - r.Max) <= tolerance) return true;
            return false;
        }

        /// <summary>
        /// True when either end of this range lies within tolerance of the opposite end of r, so
        /// [0, 5] and [5, 9] touch in both orders; overlap alone is not enough. Being virtual,
        /// subclasses can add conditions, which Adjoin and AdjoinRanges then honour.
        /// </summary>
        public virtual bool IsAdjoined(DoubleRange r, double tolerance)
        {
            if (Math.Abs(Min - r.Max) <= tolerance) return true;
            if (Math.Abs(Max - r.Min) <= tolerance) return true;
            return false;
        }

        /// <summary>
        /// Extends this range in place to swallow r when the two touch, taking r's far end: [5, 10]
        /// with r = [0, 5] becomes [0, 10]. The Min side is tried first; r itself is left unchanged
        /// and the result is not normalized.
        /// </summary>
        public virtual bool Adjoin(DoubleRange r, double tolerance)
        {
            if (!IsAdjoined(r, tolerance)) return false;
            if (Math.Abs(Min - r.Max) <= tolerance)
            {
                Min = r.Min;
                return true;
            }
            if (Math.Abs(Max - r.Min) <= tolerance)
            {
                Max = r.Max;
                return true;
            }
            return false;
        }

        public bool Contains(DoubleRange r, double tolerance)
        {
            return Contains(r.Min, r.Max, tolerance);
        }

        /// <summary>
        /// True when [rMin, rMax] lies inside this range, each end being allowed to stick out by at
        /// most tolerance: with this = [0, 10] and tolerance 0.1, [-0.05, 10] is contained but
        /// [-0.5, 5] is not.
        /// </summary>
        public bool Contains(double rMin, double rMax, double tolerance)
        {
            double DMin = Min - rMin;
            double DMax = Max - rMax;
            if ((rMin > Min || Math.Abs(DMin) <= tolerance) &&
                (Max > rMax || Math.Abs(DMax) <= tolerance))
                return true;
            return false;
        }

        /// <summary>
        /// True when value lies strictly between Min and Max, or within tolerance of either end.
        /// </summary>
        public bool Contains(double value, double tolerance)
        {
            if (value > Min && value < Max)
            {
                return true;
            }
            else
            {
                double DMin = Min - value;
                double DMax = Max - value;
                if (Math.Abs(DMin) <= tolerance || Math.Abs(DMax) <= tolerance)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        #region ICloneable 成员

        /// <summary>
        /// Returns a plain DoubleRange; subclasses override this so copies keep their type, which
        /// InRange and UntouchedRanges need because they cast the clone back with as.
        /// </summary>
        public virtual object Clone()
        {
            DoubleRange range = new DoubleRange();
            range.Min = Min;
            range.Max = Max;
            return range;
        }

        #endregion

        /// <summary>
        /// Leaves both ends at zero.
        /// </summary>
        public DoubleRange()
        {

        }

        /// <summary>
        /// Puts the ends in order, so new DoubleRange(5, 2) becomes [2, 5].
        /// </summary>
        public DoubleRange(double min, double max)
        {
            _Min = min;
            _Max = max;
            Normalize();
        }

        /// <summary>
        /// Swaps the ends when Min exceeds Max; the property setters never call this.
        /// </summary>
        public void Normalize()
        {
            if (_Min > _Max)
            {
                double d = _Min;
                _Min = _Max;
                _Max = d;
            }
        }

        #region 静态函数

        /// <summary>
        /// 两区间求交
        /// </summary>
        /// <param name="r"></param>
        /// <param name="tolerance"></param>
        /// <returns>无交：返回值为null，否则返回交集</returns>
        public DoubleRange Intersect(DoubleRange r, double tolerance)
        {
            return Intersect(r.Min, r.Max, tolerance);
        }

        /// <summary>
        /// Ranges that only touch within tolerance give null, just like disjoint ones. Otherwise
        /// the four branches pick the inner ends: with this = [0, 10], [2, 5] gives a new [2, 5],
        /// [-5, 5] gives [0, 5], [5, 15] gives [5, 10], and [-5, 15] gives this instance itself, so
        /// changing that result changes this range.
        /// </summary>
        public DoubleRange Intersect(double rmin, double rmax, double tolerance)
        {
            DoubleRange rT = null;
            // Together the two conditions mean Min >= rmax - tolerance, that is, this range starts
            // at or past the end of the other.
            double v = Min - rmax;
            //要大于容差
            if (v > tolerance || Math.Abs(v) <= tolerance)
                return rT;
            //要大于容差
            v = rmin - Max;
            // Mirror test: the other range starts at or past the end of this one, again allowing
            // for tolerance.
            if (v > tolerance || Math.Abs(v) <= tolerance)
                return rT;

            ///////////////////////////////////
            //剪切
            double DMin = Min - rmin;
            double DMax = Max - rmax;

            // These flags let each branch below accept ends that are equal within tolerance as
            // well as ends that are clearly inside.
            bool bEpsilonMin = Math.Abs(DMin) <= tolerance;
            bool bEpsilonMax = Math.Abs(DMax) <= tolerance;
            //表面被全部切割
            if ((-DMin > tolerance || bEpsilonMin) &&
                (DMax > tolerance || bEpsilonMax))
            {
                rT = new DoubleRange(rmin, rmax);
            }
            //表面未被切割
            else if ((DMin > tolerance || bEpsilonMin) &&
                (-DMax > tolerance || bEpsilonMax))
            {
                rT = this;
            }
            //表面被左切
            else if (DMin > tolerance || bEpsilonMin)
            {
                rT = new DoubleRange(Min, rmax);
            }
            //表面被右切
            else if (-DMax > tolerance || bEpsilonMax)
            {
                rT = new DoubleRange(rmin, Max);
            }

            return rT;
        }

        public bool IsIntersect(DoubleRange r, double tolerance)
        {
            return IsIntersect(r.Min, r.Max, tolerance);
        }

        /// <summary>
        /// Same two rejection tests as Intersect without building a result, so ranges touching
        /// within tolerance do not intersect.
        /// </summary>
        public bool IsIntersect(double rmin, double rmax, double tolerance)
        {
            double v = Min - rmax;
            //要大于容差
            if (v > tolerance || Math.Abs(v) <= tolerance)
                return false;
            //要大于容差
            v = rmin - Max;
            if (v > tolerance || Math.Abs(v) <= tolerance)
                return false;
            return true;
        }

        /// <summary>
        /// 按Max升序排序，并清除重叠部分
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="Ranges"></param>
        public static void AscSortNoOverlap<T>(List<T> Ranges) where T : DoubleRange
        {
            // An empty list is left as is; temps[0] below needs at least one element.
            if (Ranges.Count == 0)
                return;

            // Sorting by Max, then Min, lets a single running max describe everything kept so far.
            DoubleRangeComparer_ByMax comparer = new DoubleRangeComparer_ByMax();
            Ranges.Sort(comparer);

            // The list is rebuilt from a copy, but the range objects are shared, so the Min trims
            // below change the caller's objects, including those that end up dropped.
            List<T> temps = new List<T>(Ranges);
            Ranges.Clear();
            Ranges.Add(temps[0]);
            double max = temps[0].Max;
            for (int i = 1; i < temps.Count; i++)
            {
                // On overlap the range is made to start where the kept ones end and is dropped if
                // nothing remains. For [0, 5], [6, 7], [3, 8] sorted by Max, [3, 8] becomes [7,
                // 8]; a second [0, 5] after [0, 5] would become [5, 5] and be dropped.
                if (max > temps[i].Min)
                {
                    temps[i].Min = max;
                    if (temps[i].Max > temps[i].Min)
                    {
                        Ranges.Add(temps[i]);
                        max = temps[i].Max;
                    }
                }
                else
                {
                    Ranges.Add(temps[i]);
                    max = temps[i].Max;
                }
            }
        }

        /// <summary>
        /// 复制原始的range，并切割以符合在Range_bas中
        /// </summary>
        /// <param name="range_bas"></param>
        /// <param name="range"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static T InRange<T>(DoubleRange range_bas, double tolerance, T range) where T : DoubleRange
        {
            // Same rejection tests as Intersect: a range that does not overlap the base by more
            // than tolerance gives null.
            double v = range_bas.Min - range.Max;
            if (v > tolerance || Math.Abs(v) <= tolerance)
                return null;
            v = range.Min - range_bas.Max;
            if (v > tolerance || Math.Abs(v) <= tolerance)
                return null;

            // range is returned as is when it already fits; it is cloned at most once, and only
            // when an end must be clamped, so the caller's object is never changed. With base [0,
            // 10], [-2, 4] becomes a clone [0, 4].
            bool bIsClone = false;
            T ObjResult = range;
            if (range_bas.Min - ObjResult.Min > tolerance)
            {
                if (!bIsClone)
                {
                    ObjResult = ObjResult.Clone() as T;
                    bIsClone = true;
                }
                ObjResult.Min = range_bas.Min;
            }
            if (ObjResult.Max - range_bas.Max > tolerance)
            {
                if (!bIsClone)
                {
                    ObjResult = ObjResult.Clone() as T;
                    bIsClone = true;
                }
                ObjResult.Max = range_bas.Max;
            }

            return ObjResult;
        }

        /// <summary>
        /// 将Range区间内的List值复制，并瘦身
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="range"></param>
        /// <param name="tolerance"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public static List<T> InRange<T>(DoubleRange range, double tolerance, List<T> list) where T : DoubleRange
        {
            // Items that fit are the caller's own objects and clamped ones are clones; items that
            // do not overlap are left out.
            List<T> newList = new List<T>();
            if (list.Count == 0) return newList;
            for (int i = 0; i < list.Count; i++)
            {
                T obj = DoubleRange.InRange(range, tolerance, list[i]);
                if (obj != null)
                {
                    newList.Add(obj);
                }
            }
            return newList;
        }

        /// <summary>
        /// 求基值中未被Ranges中的值覆盖的区间
        /// </summary>
        /// <typeparam name="Tb"></typeparam>
        /// <typeparam name="Tr"></typeparam>
        /// <param name="basObj"></param>
        /// <param name="Ranges"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static List<Tb> UntouchedRanges<Tb, Tr>(Tb basObj, List<Tr> Ranges, double tolerance)
            where Tb : DoubleRange
            where Tr : DoubleRange
        {
            List<Tb> untouches = new List<Tb>();
            // With no ranges, or none overlapping, the result holds basObj itself rather than a
            // copy.
            if (Ranges.Count == 0)
            {
                untouches.Add(basObj);
                return untouches;
            }

            // The clones keep the caller's ranges away from AscSortNoOverlap, which rewrites Min
            // values.
            Ranges = InRange(basObj, tolerance, Ranges).ConvertAll(r => r.Clone() as Tr);//切割，以使ranges中的区间完全被basObj包含
            AscSortNoOverlap(Ranges);//排序，以使ranges有序且无重复
            if (Ranges.Count == 0)
            {
                untouches.Add(basObj);
                return untouches;
            }

            // Gaps are made by cloning basObj so they keep its subtype and data. With basObj [0,
            // 10] and ranges [2, 4], [6, 8] this yields [0, 2], [4, 6] and [8, 10]; gaps no wider
            // than tolerance are skipped.
            if (Ranges[0].Min - basObj.Min > tolerance)
            {
                Tb ObjUnt = basObj.Clone() as Tb;
                ObjUnt.Min = basObj.Min;
                ObjUnt.Max = Ranges[0].Min;
                untouches.Add(ObjUnt);
            }
            double max = Ranges[0].Max;
            for (int i = 1; i < Ranges.Count; i++)
            {
                if (Ranges[i].Min - max > tolerance)
                {
                    Tb ObjUnt = basObj.Clone() as Tb;
                    ObjUnt.Min = max;
                    ObjUnt.Max = Ranges[i].Min;
                    untouches.Add(ObjUnt);
                }
                // The list is sorted by Max with overlaps removed, so the latest Max is the
                // furthest point covered so far.
                max = Ranges[i].Max;
            }
            if (basObj.Max - max > tolerance)
            {
                Tb ObjUnt = basObj.Clone() as Tb;
                ObjUnt.Min = max;
                ObjUnt.Max = basObj.Max;
                untouches.Add(ObjUnt);
            }
            return untouches;
        }

        /// <summary>
        /// Merges touching ranges in place: each survivor r absorbs later ranges it adjoins, and
        /// the scan restarts right after r whenever r grows, because its new end may now touch
        /// ranges already passed. With [0, 1], [2, 3], [1, 2] and tolerance 0, [1, 2] is merged
        /// first, then [2, 3], leaving [0, 3].
        /// </summary>
        public static void AdjoinRanges<T>(List<T> Ranges, double tolerance) where T : DoubleRange
        {
            for (int i = 0; i < Ranges.Count; i++)
            {
                T r = Ranges[i];
                int j = i + 1;
                while (j < Ranges.Count)
                {
                    T ri = Ranges[j];
                    if (r.Adjoin(ri, tolerance))
                    {
                        Ranges.RemoveAt(j);
                        j = i + 1;
                    }
                    else
                    {
                        j++;
                    }
                }
            }
        }

        /// <summary>
        /// 合并两个Range的列表，将区间相连的值合并
        /// </summary>
        /// <param name="r1List"></param>
        /// <param name="r2List"></param>
        /// <returns></returns>
        public static List<Tr> MergeRanges<T1, T2, Tr>(List<T1> r1List, List<T2> r2List, double tolerance, GenerateRangeHandler<T1, T2, Tr> callback)
            where T1 : DoubleRange where T2 : DoubleRange where Tr : DoubleRange, new()
        {
            List<Tr> RsResult = new List<Tr>();
            // Every endpoint of both lists becomes a cut point.
            List<double> NextPiles = new List<double>();
            foreach (DoubleRange rtmp in r1List)
            {
                NextPiles.Add(rtmp.Min);
                NextPiles.Add(rtmp.Max);
            }
            foreach (DoubleRange rtmp in r2List)
            {
                NextPiles.Add(rtmp.Min);
                NextPiles.Add(rtmp.Max);
            }
            // After sorting, points within tolerance of the kept point before them are removed, so
            // near-equal ends give no tiny pieces.
            NextPiles.Sort();
            for (int i = 0; i < NextPiles.Count - 1; )
            {
                double value = NextPiles[i] - NextPiles[i + 1];
                if (Math.Abs(value) <= tolerance)
                {
                    NextPiles.RemoveAt(i + 1);
                }
                else
                {
                    i++;
                }
            }
            // Each neighbouring pair of cut points becomes one piece, paired with the first range
            // from each list that covers it, or null. With r1 = [0, 10] and r2 = [5, 15] the
            // pieces are [0, 5] (r1, null), [5, 10] (r1, r2) and [10, 15] (null, r2); a piece in a
            // gap of both lists is still produced, with two nulls, and fewer than two distinct
            // points give an empty result.
            for (int i = 0; i < NextPiles.Count - 1; i++)
            {
                double min = NextPiles[i];
                double max = NextPiles[i + 1];

                T1 obj1 = null;
                T2 obj2 = null;
                foreach (T1 r1 in r1List)
                {
                    if (r1.Contains(min, max, tolerance))
                    {
                        obj1 = r1;
                        break;
                    }
                }
                foreach (T2 r2 in r2List)
                {
                    if (r2.Contains(min, max, tolerance))
                    {
                        obj2 = r2;
                        break;
                    }
                }
                // The piece is created through Tr's parameterless constructor and receives only
                // its bounds; anything else is left to the callback.
                Tr objResult = new Tr();
                objResult.Min = min;
                objResult.Max = max;
                if (callback != null)
                    callback(obj1, obj2, objResult);
                RsResult.Add(objResult);
            }
            return RsResult;
        }

        /// <summary>
        /// 过长进行分割，返回分割的小段后的集合
        /// </summary>
        /// <param name="sbegin"></param>
        /// <param name="slength"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public List<Tr> Split<Tr>(double sbegin, double slength, double tolerance) where Tr : DoubleRange, new()
        {
            List<Tr> results = new List<Tr>();

            // Windows [sbegin + k*slength, sbegin + (k+1)*slength] are intersected with this range
            // until a window starts at or past Max, and windows that miss or only touch it are
            // skipped. This = [3, 12], sbegin 0, slength 5 gives [3, 5], [5, 10], [10, 12].
            // slength must be positive, or begin never reaches Max.
            double begin = sbegin;
            double end = sbegin + slength;

            while (Max > begin)
            {
                DoubleRange dr = this.Intersect(begin, end, tolerance);
                if (dr != null)
                {
                    Tr newli = new Tr();
                    newli.Min = dr.Min;
                    newli.Max = dr.Max;
                    results.Add(newli);
                }

                begin = end;
                end = begin + slength;
            }
            return results;
        }

        #endregion
    }

    public class DoubleRangeComparer_ByMax : IComparer<DoubleRange>
    {
        #region IComparer<DoubleRange> 成员

        /// <summary>
        /// Orders ascending by Max, then by Min; equal ends give 0.
        /// </summary>
        public int Compare(DoubleRange x, DoubleRange y)
        {
            if (x.Max > y.Max)
                return 1;
            else if (x.Max < y.Max)
                return -1;
            else
            {
                if (x.Min > y.Min)
                    return 1;
                else if (x.Min < y.Min)
                    return -1;
                return 0;
            }
        }

        #endregion
    }
}
