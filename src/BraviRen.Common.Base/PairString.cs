/*
 * Keeps a list of unordered string pairs in which AddPair lets each mark belong to at most one
 * pair, and the lookups scan that list matching either side.
 */
using System;
using System.Collections.Generic;

namespace BraviRen.Common.Base
{
    public class PairString
    {
        private List<Tuple<string, string>> _Paired = new List<Tuple<string, string>>();


        /// <summary>
        /// Re-adding an existing pair, in either order, does nothing; pairing a mark with itself,
        /// or a mark that already has a different partner, throws. After AddPair("a", "b"),
        /// AddPair("b", "a") does nothing and AddPair("a", "c") throws.
        /// </summary>
        public void AddPair(string Mark1, string Mark2)
        {
            if (Mark1 == Mark2)
            {
                throw new Exception("同一Mark不能成对");
            }
            // This check must come before the partner checks, which would otherwise reject an
            // already registered pair.
            if (IsPair(Mark1, Mark2)) return;

            string AnotherMark = GetPairedAnother(Mark1);
            if (AnotherMark != null)
            {
                throw new Exception(string.Format("{0}已经与{1}成对", Mark1, AnotherMark));
            }

            AnotherMark = GetPairedAnother(Mark2);
            if (AnotherMark != null)
            {
                throw new Exception(string.Format("{0}已经与{1}成对", Mark2, AnotherMark));
            }

            _Paired.Add(new Tuple<string, string>(Mark1, Mark2));
        }

        public bool IsPair(string Mark1, string Mark2)
        {
            foreach (Tuple<string, string> it in _Paired)
            {
                if ((it.Item1 == Mark1 && it.Item2 == Mark2) ||
                    (it.Item1 == Mark2 && it.Item2 == Mark1))
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsInPair(string Mark)
        {
            foreach (Tuple<string, string> it in _Paired)
            {
                if (it.Item1 == Mark || it.Item2 == Mark)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the partner of Mark, or null when it is unpaired.
        /// </summary>
        public string GetPairedAnother(string Mark)
        {
            foreach (Tuple<string, string> it in _Paired)
            {
                if (it.Item1 == Mark)
                {
                    return it.Item2;
                }
                else if (it.Item2 == Mark)
                {
                    return it.Item1;
                }
            }
            return null;
        }

    }
}
