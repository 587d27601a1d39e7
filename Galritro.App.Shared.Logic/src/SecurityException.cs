using System;

namespace Galritro.App.Shared.Logic
{
	/// <summary>
	/// There is no valid session for the user.
	/// </summary>
	public class SecurityException : Exception
	{
		/// <summary>
		/// Carries only a message, with no inner exception.
		/// </summary>
		public SecurityException(string message) : base(message) { }
	}
}
