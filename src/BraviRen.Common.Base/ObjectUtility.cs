/*
 * Static conversion and string helpers. Most converters treat null as missing: the value-returning
 * forms give an empty string or a caller default, and the bool forms return false with an empty or
 * zero out value. The numeric converters go through ToTrimmedString and then the framework Parse
 * methods, so blank input counts as missing while malformed text throws. The rest covers DataRow
 * to dictionary, raw UTF-16 byte copies, whitespace-skipping character matches, list and
 * dictionary comparisons, truncation, interpolation, trailing-number parsing and comma-separated
 * Point, Size and Padding parsing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace BraviRen.Common.Base
{
    public static class ObjectUtility
    {
        /// <summary>
        /// Does nothing with its argument; FileCache calls it with a caught exception before
        /// rethrowing.
        /// </summary>
        public static void NOP(object obj)
        {

        }

        public static string ToString(object obj)
        {
            if (obj == null) return string.Empty;
            return obj.ToString();
        }

        /// <summary>
        /// Returns false only for null; the text may still be empty when it returns true.
        /// </summary>
        public static bool ToString(object obj, out string str)
        {
            str = string.Empty;
            if (obj == null) return false;
            str = obj.ToString();
            return true;
        }

        public static string ToTrimmedString(object obj)
        {
            if (obj == null) return string.Empty;
            return obj.ToString().Trim();
        }

        public static bool ToTrimmedString(object obj, out string str)
        {
            str = string.Empty;
            if (obj == null) return false;
            str = obj.ToString().Trim();
            return true;
        }

        /// <summary>
        /// The format applies only to values that implement IFormattable, such as DateTime; a
        /// string argument comes back unchanged.
        /// </summary>
        public static string ToDateString(object obj)
        {
            if (obj == null) return string.Empty;
            return string.Format("{0:yyyy-MM-dd}", obj);
        }

        public static bool ToDateString(object obj, out string str)
        {
            str = string.Empty;
            if (obj == null) return false;
            str = string.Format("{0:yyyy-MM-dd}", obj);
            return true;
        }

        public static string ToDateTimeString(object obj)
        {
            if (obj == null) return string.Empty;
            return string.Format("{0:yyyy-MM-dd HH:mm:ss}", obj);
        }

        public static bool ToDateTimeString(object obj, out string str)
        {
            str = string.Empty;
            if (obj == null) return false;
            str = string.Format("{0:yyyy-MM-dd HH:mm:ss}", obj);
            return true;
        }

        /// <summary>
        /// Null, empty or whitespace input gives DefaultValue; any other text goes to int.Parse,
        /// which throws on non-numeric or out-of-range input.
        /// </summary>
        public static int ToInt(object obj, int DefaultValue)
        {
            string s = ToTrimmedString(obj);
            if (s.Length == 0) return DefaultValue;
            return int.Parse(s);
        }

        /// <summary>
        /// Returns false only for blank input; text that is not a number throws rather than
        /// returning false.
        /// </summary>
        public static bool ToInt(object obj, out int value)
        {
            value = 0;
            string s = ToTrimmedString(obj);
            if (s.Length == 0) return false;
            value = int.Parse(s);
            return true;
        }

        /// <summary>
        /// Same rules as ToInt, using long.Parse.
        /// </summary>
        public static long ToLong(object obj, long DefaultValue)
        {
            string s = ToTrimmedString(obj);
            if (s.Length == 0) return DefaultValue;
            return long.Parse(s);
        }

        public static bool ToLong(object obj, out long value)
        {
            value = 0;
            string s = ToTrimmedString(obj);
            if (s.Length == 0) return false;
            value = long.Parse(s);
            return true;
        }

        /// <summary>
        /// Same rules as ToInt, using double.Parse, which reads the decimal separator from the
        /// current culture.
        /// </summary>
        public static double ToDouble(object obj, double DefaultValue)
        {
            string s = ToTrimmedString(obj);
            if (s.Length == 0) return DefaultValue;
            return double.Parse(s);
        }

        public static bool ToDouble(object obj, out double value)
        {
            value = 0;
            string s = ToTrimmedString(obj);
            if (s.Length == 0) return false;
            value = double.Parse(s);
            return true;
        }

        /// <summary>
        /// 将DataRow转换为Dictionary，字典的Key不区分大小写
        /// 适用于在数据库的插入，更新操作拼接sql语句时使用
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static Dictionary<string, string> ToDictionary(DataRow obj)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (DataColumn dc in obj.Table.Columns)
            {
                string strValue = null;
                // Date columns become a quoted 'yyyy-MM-dd HH:mm:ss' literal, or the bare word
                // null for DBNull; every other column uses its ToString text unquoted, which for
                // DBNull is an empty string.
                if (dc.DataType == typeof(System.DateTime))
                {
                    if (obj[dc.ColumnName] == System.DBNull.Value)
                        strValue = "null";
                    else
                        strValue = "'" + ToDateTimeString(obj[dc.ColumnName]) + "'";
                }
                else
                {
                    strValue = obj[dc.ColumnName].ToString();
                }
                dic.Add(dc.ColumnName, strValue);
            }
            return dic;
        }

        public static byte[] GetBytesFromString(string str)
        {
            // Two bytes per char in the machine's native order; on a little-endian machine 'A'
            // (0x0041) becomes 0x41, 0x00.
            byte[] bytes = new byte[str.Length * 2];
            for (int i = 0; i < str.Length; i++)
            {
                char c = str[i];
                if (BitConverter.IsLittleEndian)
                {
                    bytes[i * 2] = (byte)c;
                    bytes[i * 2 + 1] = (byte)(c >> 8);
                }
                else
                {
                    bytes[i * 2 + 1] = (byte)c;
                    bytes[i * 2] = (byte)(c >> 8);
                }
            }
            return bytes;
        }

        public static string GetStringFromBytes(byte[] bytes)
        {

            // Rounds up so an odd trailing byte still yields a char whose other half is zero: on
            // little-endian, 0x41, 0x00, 0x42 gives "AB".
            char[] chars = new char[(bytes.Length + 1) / 2];
            for (int i = 0; i < chars.Length; i++)
            {
                short b1 = 0;
                short b2 = 0;
                if (BitConverter.IsLittleEndian)
                {
                    b1 = bytes[2 * i];
                    if (2 * i + 1 < bytes.Length)
                    {
                        b2 = (short)(bytes[2 * i + 1] << 8);
                    }
                    chars[i] = (char)(b1 | b2);
                }
                else
                {
                    b1 = (short)(bytes[2 * i] << 8);
                    if (2 * i + 1 < bytes.Length)
                    {
                        b2 = bytes[2 * i + 1];
                    }
                    chars[i] = (char)(b1 | b2);
                }
            }
            return new string(chars);
        }

        /// <summary>
        /// 匹配指定位置的前一非空白字符，并返回该字符的索引
        /// </summary>
        /// <param name="str"></param>
        /// <param name="position"></param>
        /// <param name="c">要匹配的字符</param>
        public static int MatchTrimedLeft(string str, int position, char c)
        {
            // Scans leftwards from position over whitespace, and the first other character
            // decides: its index if it equals c, otherwise -1. For "f( x" at position 2 with c '('
            // the space is skipped and 1 is returned; reaching the start gives -1.
            while (position >= 0)
            {
                if (!char.IsWhiteSpace(str, position))
                {
                    if (str[position] == c)
                    {
                        return position;
                    }
                    else
                    {
                        break;
                    }
                }
                position--;
            }
            return -1;
        }

        /// <summary>
        /// 匹配指定位置的后一非空白字符，并返回该字符的索引
        /// </summary>
        /// <param name="str"></param>
        /// <param name="position"></param>
        /// <param name="c">要匹配的字符</param>
        public static int MatchTrimedRight(string str, int position, char c)
        {
            // Mirror of MatchTrimedLeft, scanning rightwards to the end of str.
            while (position < str.Length)
            {
                if (!char.IsWhiteSpace(str, position))
                {
                    if (str[position] == c)
                    {
                        return position;
                    }
                    else
                    {
                        break;
                    }
                }
                position++;
            }
            return -1;
        }

        /// <summary>
        /// 字符串替换
        /// </summary>
        /// <param name="str"></param>
        /// <param name="index"></param>
        /// <param name="length"></param>
        /// <param name="exp"></param>
        /// <returns></returns>
        public static string StringReplace(string str, int index, int length, string exp)
        {
            // Removes length characters at index and puts exp in their place: ("abcdef", 2, 2,
            // "X") gives "abXef". Substring throws if index or index + length falls outside str.
            string TempStr1 = str.Substring(0, index);
            string TempStr2 = str.Substring(index + length);
            return string.Format("{0}{1}{2}", TempStr1, exp, TempStr2);
        }

        /// <summary>
        /// 以target为基础，合并source集合，合并后的集合为target
        /// <param name="target">基础集合，合并后的数据存储于该集合中</param>
        /// <param name="source">将要合并到target中的集合</param>
        /// </summary>
        public static Dictionary<TKey, TValue> UnionDictionary<TKey, TValue>(Dictionary<TKey, TValue> target, Dictionary<TKey, TValue> source)
        {
            // Keys already in target keep their value and only missing keys are copied; target is
            // changed in place and returned, and a null argument leaves it untouched.
            if (target != null && source != null)
            {
                //把每个不重复的键值, 加入target中去。
                foreach (KeyValuePair<TKey, TValue> kv in source)
                {
                    if (!target.ContainsKey(kv.Key))
                    {
                        target.Add(kv.Key, kv.Value);
                    }
                }
            }

            return target;
        }

        /// <summary>
        /// 小数截取，无舍入
        /// </summary>
        /// <param name="d"></param>
        /// <param name="n">要保留的小数点后的位数</param>
        /// <returns></returns>
        public static double FTruncate(double d, int n)
        {
            if (n >= 0)
            {
                // The product is taken in decimal so binary rounding does not cost a digit: in
                // double, 0.29 * 100 is 28.999999999999996, which would truncate to 0.28, whereas
                // this path gives 0.29. Cutting is toward zero, so 3.14159 with n = 2 gives 3.14
                // and -1.239 gives -1.23; a negative n returns d unchanged.
                long m = (long)Math.Pow(10, n);
                return (double)((long)((decimal)d * m)) / m;
            }
            return d;
        }

        /// <summary>
        /// 数值插补
        /// 给定两点位置及对应得数值，用插补的方法计算指定位置对应的数值
        /// </summary>
        /// <param name="rmin">左侧点坐标</param>
        /// <param name="rmax">右侧点坐标</param>
        /// <param name="rmin_v">左侧点坐标位置的值</param>
        /// <param name="rmax_v">右侧点坐标位置的值</param>
        /// <param name="location">要计算的坐标点</param>
        /// <returns></returns>
        public static double InterpolateValue(double rmin, double rmax, double rmin_v, double rmax_v, double location)
        {
            // Outside [rmin, rmax] the nearer end value is returned; inside, a straight line: rmin
            // 0, rmax 10, values 100 and 200, location 2.5 gives k = 10 and 125. When rmin equals
            // rmax every location takes one of the first two branches, so the division is never
            // reached.
            if (location <= rmin)
            {
                return rmin_v;
            }
            else if (location >= rmax)
            {
                return rmax_v;
            }
            else
            {
                double k = (rmax_v - rmin_v) / (rmax - rmin);
                return rmin_v + (location - rmin) * k;
            }
        }

        /// <summary>
        /// 比较两个List中的内容是否完全一致
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list_l"></param>
        /// <param name="list_r"></param>
        public static bool IsSameList<T>(List<T> list_l, List<T> list_r)
        {
            // Compares as multisets: order is ignored but counts must match, so [1, 1, 2] against
            // [1, 2, 2] fails on the count of 1, two against one. Items are compared with Equals,
            // so reference types without an override compare by identity.
            if (list_l.Count != list_r.Count) return false;
            foreach (T ltmp in list_l)
            {
                bool bHas = false;
                foreach (T rtmp in list_r)
                {
                    if (ltmp.Equals(rtmp))
                    {
                        bHas = true;
                        break;
                    }
                }
                if (!bHas || list_l.FindAll(x => ltmp.Equals(x)).Count != list_r.FindAll(x => ltmp.Equals(x)).Count) return false;
            }
            foreach (T rtmp in list_r)
            {
                bool bHas = false;
                foreach (T ltmp in list_l)
                {
                    if (rtmp.Equals(ltmp))
                    {
                        bHas = true;
                        break;
                    }
                }
                if (!bHas) return false;
            }
            return true;
        }

        /// <summary>
        /// 在给出的列表中计算目标值出现次数最多的值。
        /// 判断对象相同有2种方式：1.使用Equal比较；2.使用GetHashCode比较。
        /// .NET的默认实现方式是第2种，即EqualtyComparer.Default方式，要求类型
        /// 必须重写GetHashCode以确定唯一性。
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static T GetDistinctForMaxCount<T>(List<T> list)
        {
            Dictionary<T, int> dic = new Dictionary<T, int>();
            return _GetDistinctForMaxCount<T>(list, dic);
        }

        /// <summary>
        /// 使用自定义类型比较器来实现相同对象的判断
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="comparer"></param>
        /// <returns></returns>
        public static T GetDistinctForMaxCount<T>(List<T> list, IEqualityComparer<T> comparer)
        {
            Dictionary<T, int> dic = new Dictionary<T, int>(comparer);
            return _GetDistinctForMaxCount<T>(list, dic);
        }

        private static T _GetDistinctForMaxCount<T>(List<T> list, Dictionary<T, int> dic)
        {
            dic.Clear();
            foreach (T item in list)
            {
                if (!dic.ContainsKey(item))
                {
                    dic.Add(item, 1);
                }
                else
                {
                    dic[item]++;
                }
            }
            // Keeps the key with the highest count; on a tie the first key met in dictionary
            // enumeration wins, and an empty list gives default(T).
            T TP = default(T);
            int TCount = 0;
            Dictionary<T, int>.Enumerator em = dic.GetEnumerator();
            while (em.MoveNext())
            {
                if (em.Current.Value > TCount)
                {
                    TCount = em.Current.Value;
                    TP = em.Current.Key;
                }
            }
            return TP;
        }

        /// <summary>
        /// 转义字符串中的单引号，避免SQL查询的注入攻击
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string EscapeSingleQuote(string text)
        {
            // Doubles each single quote, so it's becomes it''s, the form a quoted SQL string
            // literal expects.
            return text.Replace("'", "''");
        }

        /// <summary>
        /// 分析自右侧开始的连续数字
        /// </summary>
        /// <param name="str"></param>
        /// <param name="position">连续数字的起始位置</param>
        /// <param name="length">连续数字的长度</param>
        /// <param name="value">右侧连续数字的值</param>
        /// <returns></returns>
        public static bool ParseRightNumber(string str, ref int position, ref int length, ref int value)
        {
            // Scans digits back from the end: for "temp12", position becomes 4, length 2 and value
            // 12. With no trailing digit, position is -1, length 0, value is left as passed and
            // the result is false; a digit run too long for int makes int.Parse throw.
            position = -1;
            length = 0;
            for (int i = str.Length - 1; i >= 0; i--)
            {
                char c = str[i];
                if (c >= '0' && c <= '9')
                {
                    position = i;
                    length++;
                }
                else
                {
                    break;
                }
            }
            if (length > 0)
            {
                value = int.Parse(str.Substring(position));
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 去除结尾的数字
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string TrimRightNumber(string str)
        {
            // "temp12" gives "temp", an all-digit string gives an empty string, and a string
            // without trailing digits comes back unchanged.
            int position = -1;
            for (int i = str.Length - 1; i >= 0; i--)
            {
                char c = str[i];
                if (c >= '0' && c <= '9')
                {
                    position = i;
                }
                else
                {
                    break;
                }
            }
            if (position > -1)
            {
                return str.Substring(0, position);
            }
            else
            {
                return str;
            }
        }

        /// <summary>
        /// 将2,3形式的字符串转换为Point
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static Point ParsePoint(string str)
        {
            // Empty entries are dropped, so "2,,3" still parses as (2, 3); any other part count
            // throws, and int.Parse accepts surrounding spaces such as "2, 3".
            string[] nums = str.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (nums.Length != 2) throw new Exception("字符串格式错误:" + str);
            return new Point { X = int.Parse(nums[0]), Y = int.Parse(nums[1]) };
        }

        /// <summary>
        /// 尝试将2,3形式的字符串转换为Point
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool TryParsePoint(string str, out Point point)
        {
            // Any exception, including the one a null str causes, yields Point.Empty and false.
            try
            {
                point = ObjectUtility.ParsePoint(str);
                return true;
            }
            catch (Exception)
            {
                point = Point.Empty;
                return false;
            }
        }

        /// <summary>
        ///  将2,3形式的字符串转换为Size
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static Size ParseSize(string str)
        {
            // Same splitting rules as ParsePoint, mapping the two parts to Width and Height.
            string[] nums = str.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (nums.Length != 2) throw new Exception("字符串格式错误:" + str);
            return new Size { Width = int.Parse(nums[0]), Height = int.Parse(nums[1]) };
        }

        /// <summary>
        /// 尝试将2,3形式的字符串转换为Size
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool TryParseSize(string str, out Size size)
        {
            // Like TryParsePoint, falling back to Size.Empty.
            try
            {
                size = ObjectUtility.ParseSize(str);
                return true;
            }
            catch (Exception)
            {
                size = Size.Empty;
                return false;
            }
        }

        /// <summary>
        /// 将1,2,3,4形式的字符串转换为Padding
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static Padding ParsePadding(string str)
        {
            // Needs exactly four parts, taken in the order Left, Top, Right, Bottom.
            string[] nums = str.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (nums.Length != 4) throw new Exception("字符串格式错误:" + str);
            return new Padding
                        {
                            Left = int.Parse(nums[0]),
                            Top = int.Parse(nums[1]),
                            Right = int.Parse(nums[2]),
                            Bottom = int.Parse(nums[3])
                        };
        }

        /// <summary>
        /// 尝试将1,2,3,4形式的字符串转换为Padding
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool TryParsePadding(string str, out Padding padding)
        {
            // Like TryParsePoint, falling back to Padding.Empty.
            try
            {
                padding = ObjectUtility.ParsePadding(str);
                return true;
            }
            catch (Exception)
            {
                padding = Padding.Empty;
                return false;
            }
        }
    }
}
