/*
 * Pairs a stored value with display text, and keeps a list of such pairs that can be loaded from a
 * DataTable and searched by text.
 */
using System.Collections.Generic;
using System.Data;


namespace BraviRen.Common.Base
{
    public class ValueText
    {
        public static bool IsEmpty(ValueText obj)
        {
            // Compares by reference with the shared Empty instance, so a new ValueText(null, "")
            // is not empty.
            return obj == Empty;
        }

        public static readonly ValueText Empty = new ValueText(null, string.Empty); 

        private string m_Text;
        private object m_Value;

        public ValueText() { }

        public ValueText(object v,string t)
        {
            Value = v;
            Text = t;
        }
 
        public string Text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }
        
        public object Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }

        public override string ToString()
        {
            return Text;
        }

    }

    public class ValueTextDic
    {
        private List<ValueText> m_Collection = new List<ValueText>();

        public List<ValueText> Collection
        {
            get { return m_Collection; }
            set { m_Collection = value; }
        }

        /// <summary>
        /// Returns the first item whose Text matches exactly, case-sensitively; a null Text, or no
        /// match, gives null.
        /// </summary>
        public ValueText Get(string Text)
        {
            if (Text == null) return null;
            foreach (ValueText item in m_Collection)
            {
                if (Text == item.Text)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Requires columns named VALUE and TEXT; the value is kept as stored, DBNull included,
        /// while a DBNull text becomes an empty string.
        /// </summary>
        public static ValueTextDic FromDatatable(DataTable dt)
        {
            ValueTextDic dic = new ValueTextDic();
            foreach (DataRow dr in dt.Rows)
            {
                object o = dr["VALUE"];
                string s = dr["TEXT"].ToString();
                dic.Collection.Add(new ValueText(o, s));
            }
            return dic;
        }
    }


}
