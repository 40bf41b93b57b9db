/*
 * Exception for SGML parse errors that can also carry the context text of the Entity being parsed.
 * The context survives serialization: GetObjectData stores it under "entityContext" and the
 * protected deserializing constructor reads it back from the same key.
 */
using System;
using System.Text;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace ValtaVik
{
	[Serializable]
	public class SgmlParseException : Exception
	{
		/// <summary>
		/// Null unless an Entity was given or a serialized value was restored.
		/// </summary>
		private string m_entityContext;

		public SgmlParseException() { }

		public SgmlParseException(string message) : base(message) { }

		public SgmlParseException(string message, Entity e) : base(message)
		{
			// A null entity leaves the context null.
			if (e != null)
				m_entityContext = e.Context();
		}

		public SgmlParseException(string message, Exception innerException) : base(message, innerException) { }

		protected SgmlParseException(SerializationInfo streamInfo, StreamingContext streamCtx) : base(streamInfo, streamCtx)
		{
			if (streamInfo != null)
				m_entityContext = streamInfo.GetString("entityContext");
		}

		public string EntityContext { get { return m_entityContext; } }

		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
				throw new ArgumentNullException("info");

			info.AddValue("entityContext", m_entityContext);

			// pass on
			base.GetObjectData(info, context);
		}
	}
}
