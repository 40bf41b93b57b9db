using System;

namespace ValtaVik
{
	/// <summary>
	///  Reusable element attribute. Literal quote value is stored in quoteChar.
	///  Attributes from DTD gets their value when parser asks for it.
	/// </summary>
	internal class Attribute
	{
		internal string Name;
		private string m_literalValue;
		internal AttDef DtdType;
		internal char QuoteChar;

		/// <summary>
		/// Clearing DtdType keeps a reused instance from carrying over a previous DTD default.
		/// </summary>
		public void Reset(string name, string value, char quote)
		{
			Name = name;
			m_literalValue = value;
			QuoteChar = quote;
			DtdType = null;
		}

		/// <summary>
		/// A literal value wins over the DTD default. The value is null when neither exists.
		/// </summary>
		public string Value
		{
			get
			{
                if (m_literalValue != null)
                    return m_literalValue;
                if (DtdType != null)
                    return DtdType.Default;
                return null;
			}
		}

		public bool IsDefault
		{
			// True whenever no literal value was given, even if there is no DTD type.
			get {return (m_literalValue == null);}
		}
	}
}
