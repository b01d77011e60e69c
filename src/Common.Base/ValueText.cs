/*
 * Pairs a value of any type with display text. ToString returns Text, and Text stays null when the
 * parameterless constructor is used.
 */
using System.Xml.Serialization;

namespace BraviRen.Common.Base
{
    /// <summary>
    /// 一般泛型
    /// </summary>
	public class ValueText<T>
	{
		private string m_Text;

		private T m_Value;

		public string Text
		{
			get
			{
				return m_Text;
			}
			set
			{
				m_Text = value;
			}
		}

		public T Value
		{
			get
			{
				return m_Value;
			}
			set
			{
				m_Value = value;
			}
		}

		public ValueText()
		{
		}

		public ValueText(T v, string t)
		{
			Value = v;
			Text = t;
		}

		public override string ToString()
		{
			return Text;
		}
	}
}
