/*
 * Represents failures from Windows or shell API calls as an ExternalException carrying an error
 * code. The HResult overloads cast the value to int. The int-only constructor supplies a default
 * message from the resources, and the protected constructor lets the [Serializable] type be
 * deserialized.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Security.Permissions;
using c7.Properties;

namespace c7
{
	/// <summary>
	/// 例外はウィンドウズAPI、シェルAPI
	/// </summary>
	[Serializable]
	public class ShellException : ExternalException
	{
		public ShellException() { }
		internal ShellException(HResult result) : this((int)result) { }

		public ShellException(string message) : base(message) { }

		public ShellException(string message, Exception innerException)
			: base(message, innerException) { }

		public ShellException(string message, int errorCode)
			: base(message, errorCode) { }

		internal ShellException(string message, HResult errorCode)
			: this(message, (int)errorCode) { }

		public ShellException(int errorCode)
			: base(Resources.ShellExceptionDefaultText, errorCode) { }

		protected ShellException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
