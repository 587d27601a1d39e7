using System;
using System.IO;

namespace Galritro.Tests.DataAccess
{
	/// <summary>
	/// A database file in the temporary folder that is removed afterwards.
	/// </summary>
	public sealed class TemporaryDatabase : IDisposable
	{
		public TemporaryDatabase()
		{
			// A new GUID per instance gives each test its own file, so tests never share a
			// database.
			Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "galritro-" + Guid.NewGuid().ToString("N") + ".db3");
		}

		public string Path { get; private set; }

		public void Dispose()
		{
			File.Delete(Path);
		}
	}
}
