/*
 * Holds one row of named values as two parallel lists: an ordered list of field names and a list
 * of values at the same positions. Records can be built from a DataTable, a DataRow, another
 * record or a dictionary, and the typed getters read values back by parsing the value's ToString
 * text. Field lookups trim the name and ignore case, and Add skips a name that is already present,
 * so names stay unique in that sense. Records made by NewRecord or CloneRecord share one
 * reference-counted name list. Any call that changes the names first goes through PrivateHeads,
 * which gives the record its own copy when the list is shared, so the other records keep their own
 * names unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;

namespace BraviRen.Common.Base
{
    /// <summary>
    /// Record whose field-name list can be shared between instances while each instance keeps its
    /// own values; every method that reads or writes either list first calls EnSureData, directly
    /// or through GetIndex, so a new instance works without setup.
    /// </summary>
    public class DataRecord
    {
        /// <summary>
        /// 检查字段名是否合法
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        public static bool IsValidFieldName(string field)
        {
            // Only null, empty or all-whitespace names are rejected; other characters are allowed,
            // and callers trim the name before storing it.
            return !string.IsNullOrWhiteSpace(field);
        }
        public static bool IsSameField(string field1, string field2)
        {
            // Both names are trimmed and compared with ordinal ignore-case, so " Name" and "NAME "
            // match; a null argument raises NullReferenceException at Trim.
            if (StringComparer.OrdinalIgnoreCase.Compare(field1.Trim(), field2.Trim()) == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public static T CreateInstance<T>(DataTable dt) where T : DataRecord, new()
        {
            // Builds an empty-valued record whose fields are the table's columns, with every value
            // null.
            return CreateInstance<T>(dt, null);
        }
        public static T CreateInstance<T>(DataTable dt, Object defaultValue) where T : DataRecord, new()
        {
            // One field is added per column in column order, and every value is set to
            // defaultValue; no row data is read.
            T result = new T();
            foreach (DataColumn dc in dt.Columns)
            {
                result.Add(dc.ColumnName, defaultValue);
            }
            return result;
        }
        public static T From<T>(DataRow row) where T : DataRecord, new()
        {
            // The new instance is filled through the instance From method, which replaces any
            // fields set up by T's constructor.
            T result = new T();
            result.From(row);
            return result;
        }

        /// <summary>
        /// Field names, possibly shared with other records made by NewRecord or CloneRecord; the
        /// reference count tells PrivateHeads whether a copy is needed before the names change.
        /// </summary>
        private RefCountObject<List<string>> _Heads = null;
        /// <summary>
        /// Values at the same positions as the names in _Heads; this list is never shared, so its
        /// entries can be changed in place without copying.
        /// </summary>
        private List<Object> _Values = null;
        public DataRecord()
        {
        }
        public void From(DataRow row)
        {
            // A null row, or a row without a table or columns, is rejected before Clear runs, so
            // the record keeps its old contents.
            if (row == null || row.Table == null || row.Table.Columns == null)
            {
                throw new Exception("参数错误");
            }
            // Clear drops the old fields and releases a shared name list, so the Add calls below
            // cannot change the names of another record.
            this.Clear();
            // Both lists are empty at this point, so setting the capacity to the column count only
            // reserves room for the Add calls below.
            this._Heads.RefObject.Capacity = this._Values.Capacity = row.Table.Columns.Count;
            foreach (DataColumn dc in row.Table.Columns)
            {
                Object value = row[dc.ColumnName];
                // Add ignores a name that is already present, so if two columns differ only by
                // case, only the first one is kept.
                this.Add(dc.ColumnName, value);
            }
        }
        /// <summary>
        /// Copies values for the fields this record already has and leaves fields that have no
        /// matching column unchanged; no field is added or removed.
        /// </summary>
        public void Fill(DataRow row)
        {
            if (row == null || row.Table == null || row.Table.Columns == null)
            {
                throw new Exception("参数错误");
            }
            // The names are not changed, only values, so no PrivateHeads copy is needed and a
            // shared name list stays shared.
            EnSureData();
            string head;
            int idx;
            for (int i = 0; i < this._Heads.RefObject.Count; i++)
            {
                head = this._Heads.RefObject[i];
                // Column lookup goes through DataColumnCollection.IndexOf, not IsSameField, so
                // names with surrounding spaces do not match here the way they do in GetIndex.
                idx = row.Table.Columns.IndexOf(head);
                if (idx >= 0)
                {
                    this._Values[i] = row[idx];
                }
            }
        }
        /// <summary>
        /// Same as Fill(DataRow) except that fields with no matching column are set to
        /// valueOfUnfoundField, so every value is overwritten.
        /// </summary>
        public void Fill(DataRow row, Object valueOfUnfoundField)
        {
            if (row == null || row.Table == null || row.Table.Columns == null)
            {
                throw new Exception("参数错误");
            }
            EnSureData();
            string head;
            int idx;
            for (int i = 0; i < this._Heads.RefObject.Count; i++)
            {
                head = this._Heads.RefObject[i];
                idx = row.Table.Columns.IndexOf(head);
                if (idx >= 0)
                {
                    this._Values[i] = row[idx];
                }
                else
                {
                    this._Values[i] = valueOfUnfoundField;
                }
            }
        }
        /// <summary>
        /// Copies values from another record for the fields both records have, matching names
        /// through rec.GetIndex (trimmed, ignore-case); fields that rec lacks keep their values.
        /// </summary>
        public void Fill(DataRecord rec)
        {
            if (rec == null)
            {
                throw new Exception("参数错误");
            }
            EnSureData();
            string head;
            int idx;
            for (int i = 0; i < this._Heads.RefObject.Count; i++)
            {
                head = this._Heads.RefObject[i];
                idx = rec.GetIndex(head);
                if (idx >= 0)
                {
                    this._Values[i] = rec[idx];
                }
            }
        }
        /// <summary>
        /// Like Fill(DataRecord), but a field that rec lacks is set to valueOfUnfoundField, so
        /// every field in this record gets a new value.
        /// </summary>
        public void Fill(DataRecord rec, Object valueOfUnfoundField)
        {
            if (rec == null)
            {
                throw new Exception("参数错误");
            }
            EnSureData();
            string head;
            int idx;
            for (int i = 0; i < this._Heads.RefObject.Count; i++)
            {
                head = this._Heads.RefObject[i];
                idx = rec.GetIndex(head);
                if (idx >= 0)
                {
                    this._Values[i] = rec[idx];
                }
                else
                {
                    this._Values[i] = valueOfUnfoundField;
                }
            }
        }
        /// <summary>
        /// Like Fill(DataRecord), but fields named in ignoreFields are skipped and keep their
        /// values; a null ignoreFields means no field is skipped.
        /// </summary>
        public void FillWithIgnore(DataRecord rec, string[] ignoreFields)
        {
            if (rec == null)
            {
                throw new Exception("参数错误");
            }

            EnSureData();

            bool found;
            string head;
            int idx;
            for (int i = 0; i < this._Heads.RefObject.Count; i++)
            {
                head = this._Heads.RefObject[i];
                if (ignoreFields != null)
                {
                    found = false;
                    foreach (string ignoreField in ignoreFields)
                    {
                        // Each name in the list is matched with IsSameField, so case and
                        // surrounding spaces do not matter; a null entry in ignoreFields raises
                        // NullReferenceException inside IsSameField.
                        if (DataRecord.IsSameField(head, ignoreField))
                        {
                            found = true;
                            break;
                        }
                    }
                    if (found)
                    {
                        continue;//continue for i
                    }
                }
                idx = rec.GetIndex(head);
                if (idx >= 0)
                {
                    this._Values[i] = rec[idx];
                }
            }
        }
        /// <summary>
        /// Creates a record that shares this record's name list and has every value set to
        /// default_value, so making many rows with the same fields adds no name copies.
        /// </summary>
        public T NewRecord<T>(Object default_value = null) where T : DataRecord, new()
        {
            // EnSureData is needed so that even an empty record has a name list to share.
            EnSureData();
            T result = new T();
            // After this call the name list has one more holder, so the first call on either
            // record that changes the names gives that record its own copy.
            result.SetHeadList(this._Heads, default_value);
            return result;
        }
        public DataRecord NewRecord(Object default_value = null)
        {
            return this.NewRecord<DataRecord>(default_value);
        }
        public T CloneRecord<T>() where T : DataRecord, new()
        {
            // The copy shares the name list, and each value reference is copied one by one, so
            // reference-type values are shared between the two records, not duplicated.
            T result = this.NewRecord<T>(null);
            for (int i = 0; i < result._Values.Count; i++)
            {
                result._Values[i] = this._Values[i];
            }
            return result;
        }
        public DataRecord CloneRecord()
        {
            return this.CloneRecord<DataRecord>();
        }

        /// <summary>
        /// Replaces the contents with the dictionary's pairs in enumeration order; keys that differ
        /// only by case or surrounding spaces collapse to the first one, and a blank key throws
        /// after earlier pairs are already added.
        /// </summary>
        public void FromDictionary<T>(Dictionary<string, T> dic)
        {
            this.Clear();
            foreach (KeyValuePair<string, T> pair in dic)
            {
                this.Add(pair.Key, pair.Value);
            }
        }
        /// <summary>
        /// Converts each value to text, with null or DBNull becoming a null string and DateTime
        /// values formatted through ObjectUtility.ToDateTimeString.
        /// </summary>
        public Dictionary<string, string> ToDictionary()
        {
            EnSureData();
            // Stored names are already unique under trimmed ignore-case matching, so the
            // ignore-case dictionary gets no duplicate key for the names that Add stores.
            Dictionary<string, string> result = new Dictionary<string, string>(this._Heads.RefObject.Count, StringComparer.OrdinalIgnoreCase);
            string tmp;
            for (int i = 0; i < this._Heads.RefObject.Count; i++)
            {
                tmp = null;
                if (!this.IsNullValue(i))
                {
                    if (this._Values[i] is DateTime)
                    {
                        tmp = ObjectUtility.ToDateTimeString(this._Values[i]);
                    }
                    else
                    {
                        tmp = this._Values[i].ToString();
                    }
                }
                result.Add(this._Heads.RefObject[i], tmp);
            }
            return result;
        }
        /// <summary>
        /// Same conversion as ToDictionary(), but when ignoreNullValue is true, fields whose value
        /// is null or DBNull are left out rather than mapped to null.
        /// </summary>
        public Dictionary<string, string> ToDictionary(bool ignoreNullValue)
        {
            EnSureData();
            Dictionary<string, string> result = new Dictionary<string, string>(this._Heads.RefObject.Count, StringComparer.OrdinalIgnoreCase);
            string tmp;
            bool isNull;
            for (int i = 0; i < this._Heads.RefObject.Count; i++)
            {
                isNull = this.IsNullValue(i);
                if (ignoreNullValue && isNull)
                {
                    continue;
                }
                tmp = null;
                if (!isNull)
                {
                    if (this._Values[i] is DateTime)
                    {
                        tmp = ObjectUtility.ToDateTimeString(this._Values[i]);
                    }
                    else
                    {
                        tmp = this._Values[i].ToString();
                    }
                }
                result.Add(this._Heads.RefObject[i], tmp);
            }
            return result;
        }


        public bool Contains(string FieldName)
        {
            EnSureData();
            return this.GetIndex(FieldName) >= 0 ? true : false;
        }

        /// <summary>
        /// Treats both a C# null and DBNull.Value as null; an index outside the list raises
        /// ArgumentOutOfRangeException.
        /// </summary>
        public bool IsNullValue(int index)
        {
            EnSureData();
            Object value = this._Values[index];
            if (value == null || value == DBNull.Value)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public bool IsNullValue(string key)
        {
            // A missing field gives index -1, which raises ArgumentOutOfRangeException instead of
            // returning a result.
            return this.IsNullValue(this.GetIndex(key));
        }
        /// <summary>
        /// Renames a field in place and keeps its value and position; the new name is stored as
        /// given, without trimming.
        /// </summary>
        public void RenameField(string from, string to)
        {
            if (!IsValidFieldName(to))
            {
                throw new Exception(string.Format("字段{0}不合法", to));
            }
            // Renaming to the same name, including one that differs only by case or spaces, does
            // nothing, even when from does not exist.
            if (IsSameField(from, to)) return;
            int fromIdx = this.GetIndex(from);
            if (fromIdx < 0)
            {
                throw new Exception(string.Format("字段{0}不存在", from));
            }
            int toIdx = this.GetIndex(to);
            if (toIdx >= 0)
            {
                throw new Exception(string.Format("字段{0}已存在", to));
            }
            // Copy on write: if another record shares the names, this record gets its own copy
            // first, so the other record keeps the old name.
            this.PrivateHeads(false);
            this._Heads.RefObject[fromIdx] = to;
        }
        public void RemoveField(int idx)
        {
            // The name list may be shared, so it is copied first; both lists then lose the same
            // position and stay parallel.
            this.PrivateHeads(false);
            this._Heads.RefObject.RemoveAt(idx);
            this._Values.RemoveAt(idx);
        }
        /// <summary>
        /// Removing a name that is not present does nothing and does not throw.
        /// </summary>
        public void RemoveField(string FieldName)
        {
            int idx = this.GetIndex(FieldName);
            if (idx >= 0)
            {
                this.RemoveField(idx);
            }
        }
        /// <summary>
        /// Removes every field whose value is null or DBNull.
        /// </summary>
        public void RemoveNull()
        {
            this.PrivateHeads(false);
            // Walking backwards means each RemoveAt only shifts positions that have already been
            // checked.
            for (int i = this._Values.Count - 1; i >= 0; i--)
            {
                if (this.IsNullValue(i))
                {
                    this._Values.RemoveAt(i);
                    this._Heads.RefObject.RemoveAt(i);
                }
            }
        }
        public void Clear()
        {
            // With true, a shared list is replaced by a new empty list and the values are cleared,
            // so no other record loses its names.
            this.PrivateHeads(true);
            this._Heads.RefObject.Clear();
            this._Values.Clear();
        }

        /// <summary>
        /// Appends a field at the end; if the trimmed name already exists, the call does nothing
        /// and the old value stays, unlike Ensure.
        /// </summary>
        public void Add(string Field, Object Value)
        {
            if (!DataRecord.IsValidFieldName(Field))
            {
                throw new Exception("非法的字段名");
            }

            Field = Field.Trim();
            if (!this.Contains(Field))
            {
                this.PrivateHeads(false);
                this._Heads.RefObject.Add(Field);
                this._Values.Add(Value);
            }
        }
        /// <summary>
        /// Sets the value of an existing field, or appends the field when it does not exist.
        /// </summary>
        public void Ensure(string Field, Object Value)
        {
            int idx = this.GetIndex(Field);
            if (idx >= 0)
            {
                this._Values[idx] = Value;
            }
            else
            {
                this.PrivateHeads(false);
                // Add runs PrivateHeads again, which does nothing here because the list was
                // already made private just before.
                this.Add(Field, Value);
            }
        }
        /// <summary>
        /// Returns the stored name at that position; an index outside the list raises
        /// ArgumentOutOfRangeException.
        /// </summary>
        public string GetFieldName(int idx)
        {
            EnSureData();
            return this._Heads.RefObject[idx];
        }
        /// <summary>
        /// Reading or writing a name that does not exist throws; the setter never adds a field, so
        /// use Ensure or Add for that.
        /// </summary>
        public Object this[string FieldName]
        {
            get
            {
                return this.GetValue(FieldName);
            }
            set
            {
                this.SetValue(FieldName, value);
            }
        }
        /// <summary>
        /// Direct position access; an index outside the values list raises
        /// ArgumentOutOfRangeException.
        /// </summary>
        public Object this[int index]
        {
            get
            {
                EnSureData();
                return this._Values[index];
            }
            set
            {
                EnSureData();
                this._Values[index] = value;
            }
        }
        /// <summary>
        /// Returns the stored value as it is, including null or DBNull; only a missing field
        /// throws.
        /// </summary>
        public Object GetValue(string FieldName)
        {
            int idx = this.GetIndex(FieldName);
            if (idx >= 0)
            {
                return this._Values[idx];
            }
            throw new Exception(string.Format("字段{0}不存在", FieldName));
        }
        /// <summary>
        /// A missing field gives false with a null value; a field holding null still gives true.
        /// </summary>
        public bool TryGetValue(string FieldName, out Object value)
        {
            try
            {
                value = this.GetValue(FieldName);
                return true;
            }
            catch (Exception)
            {
                value = null;
                return false;
            }
        }
        public Object TryGetValue(string FieldName, Object default_value)
        {
            try
            {
                return this.GetValue(FieldName);
            }
            catch (Exception)
            {
                return default_value;
            }
        }

        /// <summary>
        /// Changes a value only; the field must already exist, and the names are not touched, so no
        /// copy is made.
        /// </summary>
        public void SetValue(string FieldName, Object Value)
        {
            int idx = this.GetIndex(FieldName);
            if (idx >= 0)
            {
                this._Values[idx] = Value;
            }
            else
            {
                throw new Exception(string.Format("字段{0}不存在", FieldName));
            }
        }
        public bool TrySetValue(string FieldName, Object Value)
        {
            try
            {
                this.SetValue(FieldName, Value);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Same as SetValue but returns false for a missing field instead of throwing.
        /// </summary>
        public bool FindAndSet(string FieldName, Object Value)
        {
            int idx = this.GetIndex(FieldName);
            if (idx >= 0)
            {
                this._Values[idx] = Value;
                return true;
            }
            else
            {
                return false;
            }
        }
        public int FieldCount
        {
            get
            {
                EnSureData();
                return this._Heads.RefObject.Count;
            }
        }
        /// <summary>
        /// Returns a new array, so changing it does not change the record's fields.
        /// </summary>
        public string[] Fields
        {
            get
            {
                EnSureData();
                return this._Heads.RefObject.ToArray();
            }
        }
        /// <summary>
        /// DBNull gives an empty string here because its ToString is empty; only a C# null is
        /// handled by the explicit check.
        /// </summary>
        public string GetStringValue(string FieldName)
        {
            Object value = GetValue(FieldName);
            if (value != null) return value.ToString(); else return string.Empty;
        }
        /// <summary>
        /// Returns false with an empty string for a missing field or a C# null value; a DBNull
        /// value returns true with an empty string.
        /// </summary>
        public bool TryGetStringValue(string FieldName, out string value)
        {
            try
            {
                if (Contains(FieldName))
                {
                    Object tmp = this.GetValue(FieldName);
                    if (tmp != null)
                    {
                        value = tmp.ToString();
                        return true;
                    }
                }
                value = string.Empty;
                return false;
            }
            catch (Exception)
            {
                value = string.Empty;
                return false;
            }
        }
        public string TryGetStringValue(string FieldName, string default_value)
        {
            try
            {
                if (Contains(FieldName))
                {
                    Object tmp = this.GetValue(FieldName);
                    if (tmp != null)
                    {
                        return tmp.ToString();
                    }
                }
                return default_value;
            }
            catch (Exception)
            {
                return default_value;
            }
        }
        /// <summary>
        /// Unlike GetStringValue, a C# null value raises NullReferenceException here instead of
        /// giving an empty string.
        /// </summary>
        public string GetTrimmedStringValue(string FieldName)
        {
            Object value = GetValue(FieldName);
            return value.ToString().Trim();
        }
        public bool TryGetTrimmedStringValue(string FieldName, out string value)
        {
            try
            {
                if (Contains(FieldName))
                {
                    string tmp = null;
                    Object obj = this.GetValue(FieldName);
                    if (obj != null && (tmp = obj.ToString()) != null)
                    {
                        value = tmp.Trim();
                        return true;
                    }
                }
                value = string.Empty;
                return false;
            }
            catch (Exception)
            {
                value = string.Empty;
                return false;
            }
        }
        public string TryGetTrimmedStringValue(string FieldName, string default_value)
        {
            try
            {
                if (Contains(FieldName))
                {
                    string tmp = null;
                    Object obj = this.GetValue(FieldName);
                    if (obj != null && (tmp = obj.ToString()) != null)
                    {
                        return tmp.Trim();
                    }
                }
                return default_value;
            }
            catch (Exception)
            {
                return default_value;
            }
        }
        /// <summary>
        /// Parses the value's text with int.Parse, so a DBNull value (empty text) raises
        /// FormatException and a C# null value raises NullReferenceException.
        /// </summary>
        public int GetIntValue(string FieldName)
        {
            Object value = GetValue(FieldName);
            return int.Parse(value.ToString());
        }
        /// <summary>
        /// Checking Contains first means a missing field returns false without going through the
        /// exception path, and the catch covers any error from ToString.
        /// </summary>
        public bool TryGetIntValue(string FieldName, out int value)
        {
            try
            {
                if (Contains(FieldName))
                {
                    Object obj = this.GetValue(FieldName);
                    if (obj != null)
                    {
                        string num = obj.ToString();
                        // Blank text, such as the empty text of a DBNull value, returns false
                        // before parsing; otherwise the result of int.TryParse is returned, and it
                        // sets value to 0 on failure.
                        if (!string.IsNullOrWhiteSpace(num))
                        {
                            return int.TryParse(num, out value);
                        }
                    }
                }
                value = 0;
                return false;
            }
            catch (Exception)
            {
                value = 0;
                return false;
            }
        }
        /// <summary>
        /// Returns default_value when the field is missing, null, blank or not an integer; for
        /// example "42" gives 42 and "4.2" gives the default.
        /// </summary>
        public int TryGetIntValue(string FieldName, int default_value)
        {
            try
            {
                if (Contains(FieldName))
                {
                    Object obj = this.GetValue(FieldName);
                    if (obj != null)
                    {
                        int value = 0;
                        string num = obj.ToString();
                        if (!string.IsNullOrWhiteSpace(num)
                            &&
                            int.TryParse(num, out value))
                        {
                            return value;
                        }
                    }
                }
                return default_value;
            }
            catch (Exception)
            {
                return default_value;
            }
        }
        /// <summary>
        /// Same rules as GetIntValue, but the text is parsed as a 64-bit integer.
        /// </summary>
        public long GetLongValue(string FieldName)
        {
            Object value = GetValue(FieldName);
            return long.Parse(value.ToString());
        }
        public bool TryGetLongValue(string FieldName, out long value)
        {
            try
            {
                if (Contains(FieldName))
                {
                    Object obj = this.GetValue(FieldName);
                    if (obj != null)
                    {
                        string num = obj.ToString();
                        if (!string.IsNullOrWhiteSpace(num))
                        {
                            return long.TryParse(num, out value);
                        }
                    }
                }
                value = 0;
                return false;
            }
            catch (Exception)
            {
                value = 0;
                return false;
            }
        }
        public long TryGetLongValue(string FieldName, long default_value)
        {
            try
            {
                if (Contains(FieldName))
                {
                    Object obj = this.GetValue(FieldName);
                    if (obj != null)
                    {
                        long value = 0;
                        string num = obj.ToString();
                        if (!string.IsNullOrWhiteSpace(num)
                            &&
                            long.TryParse(num, out value))
                        {
                            return value;
                        }
                    }
                }
                return default_value;
            }
            catch (Exception)
            {
                return default_value;
            }
        }
        /// <summary>
        /// double.Parse uses the current culture, so the decimal separator the text must use
        /// depends on the thread's culture.
        /// </summary>
        public double GetDoubleValue(string FieldName)
        {
            Object value = GetValue(FieldName);
            return double.Parse(value.ToString());
        }
        public bool TryGetDoubleValue(string FieldName, out double value)
        {
            try
            {
                if (Contains(FieldName))
                {
                    Object obj = this.GetValue(FieldName);
                    if (obj != null)
                    {
                        string num = obj.ToString();
                        if (!string.IsNullOrWhiteSpace(num))
                        {
                            return double.TryParse(num, out value);
                        }
                    }
                }
                value = 0.0;
                return false;
            }
            catch (Exception)
            {
                value = 0;
                return false;
            }
        }
        public double TryGetDoubleValue(string FieldName, double default_value)
        {
            try
            {
                if (Contains(FieldName))
                {
                    Object obj = this.GetValue(FieldName);
                    if (obj != null)
                    {
                        double value = 0;
                        string num = obj.ToString();
                        if (!string.IsNullOrWhiteSpace(num)
                            &&
                            double.TryParse(num, out value))
                        {
                            return value;
                        }
                    }
                }
                return default_value;
            }
            catch (Exception)
            {
                return default_value;
            }
        }
        /// <summary>
        /// The value is turned into text and parsed again, so a stored DateTime goes through its
        /// current-culture ToString and DateTime.Parse.
        /// </summary>
        public DateTime GetDateTimeValue(string FieldName)
        {
            Object value = GetValue(FieldName);
            return DateTime.Parse(value.ToString());
        }
        public bool TryGetDateTimeValue(string FieldName, out DateTime value)
        {
            try
            {
                if (Contains(FieldName))
                {
                    Object obj = this.GetValue(FieldName);
                    if (obj != null)
                    {
                        string num = obj.ToString();
                        if (!string.IsNullOrWhiteSpace(num))
                        {
                            return DateTime.TryParse(num, out value);
                        }
                    }
                }
                value = DateTime.MinValue;
                return false;
            }
            catch (Exception)
            {
                value = DateTime.MinValue;
                return false;
            }
        }
        public DateTime TryGetDateTimeValue(string FieldName, DateTime default_value)
        {
            try
            {
                if (Contains(FieldName))
                {
                    Object obj = this.GetValue(FieldName);
                    if (obj != null)
                    {
                        DateTime value;
                        string num = obj.ToString();
                        if (!string.IsNullOrWhiteSpace(num)
                            &&
                            DateTime.TryParse(num, out value))
                        {
                            return value;
                        }
                    }
                }
                return default_value;
            }
            catch (Exception)
            {
                return default_value;
            }
        }
        public bool GetBoolValue(string FieldName)
        {
            Object value = GetValue(FieldName);
            return bool.Parse(value.ToString());
        }
        /// <summary>
        /// There is no blank-text check here: DBNull gives empty text, bool.Parse throws, and the
        /// catch returns false, so "True" or " false " parse but "1" does not.
        /// </summary>
        public bool TryGetBoolValue(string FieldName, out bool value)
        {
            try
            {
                if (Contains(FieldName))
                {
                    Object obj = this.GetValue(FieldName);
                    if (obj != null)
                    {
                        string num = obj.ToString();
                        value = bool.Parse(num);
                        return true;
                    }
                }
                value = false;
                return false;
            }
            catch (Exception)
            {
                value = false;
                return false;
            }
        }
        /// <summary>
        /// Any text that bool.Parse rejects, including a DBNull value, ends in the catch and
        /// returns default_value.
        /// </summary>
        public bool TryGetBoolValue(string FieldName, bool default_value)
        {
            try
            {
                if (Contains(FieldName))
                {
                    Object obj = this.GetValue(FieldName);
                    if (obj != null)
                    {
                        string num = obj.ToString();
                        return bool.Parse(num);
                    }
                }
                return default_value;
            }
            catch (Exception)
            {
                return default_value;
            }
        }
        /// <summary>
        /// Replaces each {field} or {field:format} in the formatter with a numbered placeholder and
        /// fills it with that field's value through string.Format.
        /// </summary>
        public string GetFormattedValue(string formatter)
        {
            List<string> headers = new List<string>();
            char[] DELIM = new char[] { '{', '}' };
            // Matches a brace, any characters except an opening brace, then a closing brace; the
            // match is greedy, so "{a} x}" is taken as one match.
            string REG_STR = @"\{[^\{]*\}";
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(REG_STR);
            System.Text.RegularExpressions.MatchCollection matches = reg.Matches(formatter);
            // Matches hold positions in the original formatter; lenDelta is how much earlier edits
            // have changed the length, so later positions still point at the right place.
            int lenDelta = 0;
            for (int i = 0; i < matches.Count; i++)
            {
                System.Text.RegularExpressions.Match mat = matches[i];
                string valString = mat.Value;
                string key = string.Empty;
                // start is the first character after the opening brace and end is the closing
                // brace, so only the name between them is replaced.
                int start = mat.Index + 1 + lenDelta;
                int end = mat.Index + mat.Length - 1 + lenDelta;
                int pos = valString.IndexOf(':');
                // The match begins with "{", so a colon can never be at position 0; pos > 0 means
                // a format part follows, and end moves to the colon so that part is kept.
                if (pos > 0)
                {
                    key = valString.Substring(0, pos).Replace("{", "").Trim();
                    end = mat.Index + pos + lenDelta;
                }
                else
                {
                    key = valString.Trim(DELIM).Trim();
                }
                headers.Add(key);
                // Example: "{id}-{age:D3}" becomes "{0}-{age:D3}" with lenDelta -1, then
                // "{0}-{1:D3}" with lenDelta -3.
                formatter = formatter.Remove(start, end - start);
                formatter = formatter.Insert(start, i.ToString());
                // The change is the placeholder's length minus the removed name's length; in the
                // example above, replacing "id" with "0" adds -1.
                lenDelta += (i.ToString().Length - (end - start));
            }
            Object[] args = new object[headers.Count];
            for (int i = 0; i < headers.Count; i++)
            {
                // A name that is not a field makes GetValue throw; a null value becomes an empty
                // string, while DBNull is passed through to string.Format.
                Object val = this[headers[i]];
                if (val == null)
                {
                    val = string.Empty;
                }
                args[i] = val;
            }
            return string.Format(formatter, args);
        }

        /// <summary>
        /// Unlike TryGetStringValue, a missing field throws here; a present field with a null value
        /// gives default_value.
        /// </summary>
        public string GetFieldStringValue(string FieldName,string default_value)
        {
            if (!this.Contains(FieldName))
            {
                throw new Exception(string.Format("字段{0}不存在", FieldName));
            }
            return this.TryGetStringValue(FieldName, default_value);
        }
        public string GetFieldTrimmedStringValue(string FieldName, string default_value)
        {
            if (!this.Contains(FieldName))
            {
                throw new Exception(string.Format("字段{0}不存在", FieldName));
            }
            return this.TryGetTrimmedStringValue(FieldName, default_value);
        }
        /// <summary>
        /// A missing field throws, while a present field that is null, blank or not an integer
        /// gives default_value; the other GetField*Value methods follow the same pattern.
        /// </summary>
        public int GetFieldIntValue(string FieldName, int default_value)
        {
            if (!this.Contains(FieldName))
            {
                throw new Exception(string.Format("字段{0}不存在", FieldName));
            }
            return this.TryGetIntValue(FieldName, default_value);
        }
        public long GetFieldLongValue(string FieldName, long default_value)
        {
            if (!this.Contains(FieldName))
            {
                throw new Exception(string.Format("字段{0}不存在", FieldName));
            }
            return this.TryGetLongValue(FieldName, default_value);
        }
        public double GetFieldDoubleValue(string FieldName, double default_value)
        {
            if (!this.Contains(FieldName))
            {
                throw new Exception(string.Format("字段{0}不存在", FieldName));
            }
            return this.TryGetDoubleValue(FieldName, default_value);
        }
        public DateTime GetFieldDateTimeValue(string FieldName, DateTime default_value)
        {
            if (!this.Contains(FieldName))
            {
                throw new Exception(string.Format("字段{0}不存在", FieldName));
            }
            return this.TryGetDateTimeValue(FieldName, default_value);
        }
        public bool GetFieldBoolValue(string FieldName, bool default_value)
        {
            if (!this.Contains(FieldName))
            {
                throw new Exception(string.Format("字段{0}不存在", FieldName));
            }
            return this.TryGetBoolValue(FieldName, default_value);
        }

        /// <summary>
        /// Linear search that returns the first position whose stored name matches the trimmed name
        /// ignoring case, or -1; a blank name always gives -1.
        /// </summary>
        public int GetIndex(string FieldName)
        {
            this.EnSureData();
            if (string.IsNullOrWhiteSpace(FieldName)) return -1;
            FieldName = FieldName.Trim();
            for (int i = 0; i < this._Heads.RefObject.Count; i++)
            {
                if (IsSameField(this._Heads.RefObject[i], FieldName))
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Lazily creates an empty name list with one reference held by this record and an empty
        /// values list; both are created together so they stay parallel.
        /// </summary>
        private void EnSureData()
        {
            if (this._Heads == null)
            {
                this._Heads = new RefCountObject<List<string>>(new List<string>(8));
                this._Heads.IncreaseRefCount();
                this._Values = new List<Object>();
            }
        }

        /// <summary>
        /// Adopts a shared name list and rebuilds the values as one default_value per name, so both
        /// lists have the same length.
        /// </summary>
        private void SetHeadList(RefCountObject<List<string>> heads, Object default_value = null)
        {
            if (heads == null)
            {
                throw new Exception("Head不能为null");
            }
            // Adopting the list this record already holds returns early, which keeps the reference
            // count unchanged and keeps the current values.
            if (this._Heads == heads) return;
            if (this._Heads != null)
            {
                // The old list loses this holder; any other record still holding that list keeps
                // it.
                this._Heads.DecreaseRefCount();
            }
            this._Heads = heads;
            this._Heads.IncreaseRefCount();
            if (this._Values == null)
            {
                this._Values = new List<object>(this._Heads.RefObject.Count);
            }
            else
            {
                // Old values belong to the old names, so they are dropped before the new defaults
                // are added.
                this._Values.Clear();
                this._Values.Capacity = this._Heads.RefObject.Count;
            }
            for (int i = 0; i < this._Heads.RefObject.Count; i++)
            {
                this._Values.Add(default_value);
            }
        }

        /// <summary>
        /// 写时复制
        /// </summary>
        private void PrivateHeads(bool clearIfDone)
        {
            this.EnSureData();
            // A count above 1 means another record holds the same list; when only this record
            // holds it, the list is changed in place.
            if (this._Heads.RefCount > 1)
            {
                List<string> heads = new List<string>(this._Heads.RefObject.Count);
                // When the caller will clear anyway, the new list starts empty and the values are
                // cleared too, so the two lists stay parallel without copying names.
                if (clearIfDone)
                {
                    this._Values.Clear();
                }
                else
                {
                    // Otherwise the names are copied, so the caller can change its own copy while
                    // other records keep the original; for example, after b = a.NewRecord(),
                    // b.Add("C") leaves a's fields unchanged.
                    heads.AddRange(this._Heads.RefObject);
                }
                RefCountObject<List<string>> newheads = new RefCountObject<List<string>>(heads);
                newheads.IncreaseRefCount();
                // This record stops holding the shared list, so the remaining holders can change
                // it in place once its count drops to 1.
                this._Heads.DecreaseRefCount();
                this._Heads = newheads;
            }
        }
    }

}
