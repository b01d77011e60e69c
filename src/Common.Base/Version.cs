/*
 * Holds a three-part version "major.minor.revision" whose revision is six digits read as two-digit
 * year, month and day. Parse splits on dots and assigns through the property setters, which also
 * validate, so bad input throws a plain Exception; TryParse turns that into false. Compare orders
 * by Major, then Minor, then Revision as an integer.
 */
using System;

namespace BraviRen.Common.Base
{
    /// <summary>
    /// 版本管理
    /// </summary>
    public class BraviRenVersion
    {
        private int _Major = 0;
        private int _Minor = 0;
        private string _Revision = "0";

        public static BraviRenVersion Parse(string versionString)
        {
            string[] parts = versionString.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length != 3)
            {
                throw new Exception("无效的Version格式");
            }
            int major = 0;

            if (!int.TryParse(parts[0], out major))
            {
                throw new Exception("无效的Version格式");
            }
            int minor = 0;
            if (!int.TryParse(parts[1], out minor))
            {
                throw new Exception("无效的Version格式");
            }

            BraviRenVersion v = new BraviRenVersion();
            // The setter validates again: Major must be positive, so "0.1.240115" throws here even
            // though it parsed.
            v.Major = major;
            v.Minor = minor;
            // For example "240115" gives y=24, m=1, d=15 and is stored as "240115"; "2401" and
            // "241301" throw.
            v.Revision = parts[2];
            return v;
        }

        public static bool TryParse(string versionString, out BraviRenVersion v)
        {
            try
            {
                // A null string makes Split throw, which is caught below as false.
                v = Parse(versionString);
                return true;
            }
            catch (Exception)
            {
                v = null;
                return false;
            }
        }

        public static int Compare(BraviRenVersion v1, BraviRenVersion v2)
        {
            if (v1.Major > v2.Major)
                return 1;
            else if (v1.Major < v2.Major)
                return -1;
            else if (v1.Minor > v2.Minor)
                return 1;
            else if (v1.Minor < v2.Minor)
                return -1;
            else
            {
                // Revision is either the default "0" or six digits, so int.Parse succeeds;
                // "240115" against "231231" compares 240115 > 231231 and returns 1.
                int rev1 = int.Parse(v1.Revision);
                int rev2 = int.Parse(v2.Revision);
                if (rev1 > rev2)
                    return 1;
                else if (rev1 < rev2)
                    return -1;
                else
                    return 0;
            }
        }

        public int Major
        {
            get
            {
                return _Major;
            }
            set
            {
                // Zero is rejected here, while Minor accepts zero.
                if (value <= 0)
                {
                    throw new Exception("无效的Primary值");
                }
                _Major = value;
            }
        }

        public int Minor
        {
            get
            {
                return _Minor;
            }
            set
            {
                if (value < 0)
                {
                    throw new Exception("无效的Secondary值");
                }
                _Minor = value;
            }
        }

        public string Revision
        {
            get
            {
                return _Revision;
            }
            set
            {
                int y, m, d;
                if (!ParseRevise(value, out y, out m, out d))
                {
                    throw new Exception("无效的Revise字符串");
                }
                // Rebuilding from the parsed numbers drops any surrounding whitespace that Trim
                // allowed.
                _Revision = string.Format("{0:00}{1:00}{2:00}", y, m, d);
            }
        }

        public int Compare(BraviRenVersion v)
        {
            return Compare(this, v);
        }

        public override string ToString()
        {
            return string.Format("{0}.{1}.{2}", Major, Minor, Revision);
        }

        private static bool IsValidRevise(int y, int m, int d)
        {
            // These are range checks only: day 31 passes for any month, so "240231" is accepted.
            return y > 0 && m > 0 && m < 13 && d > 0 && d < 32;
        }

        private static bool ParseRevise(string str, out int y, out int m, out int d)
        {
            y = m = d = 0;

            string s = str.Trim(); 
            if (s.Length != 6)
            {
                return false;
            }
            foreach (char c in s)
            {
                if (!char.IsDigit(c))
                {
                    return false;
                }
            }

            y = int.Parse(s.Substring(0,2));
            m = int.Parse(s.Substring(2,2));
            d = int.Parse(s.Substring(4, 2));

            return IsValidRevise(y, m, d);
        }
    }
}
