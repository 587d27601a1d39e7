/*
 * A kind of registration, stored under a fresh Guid key with an external id and a name.
 */
using System;
using SQLite;

namespace Galritro.App.Shared.Model
{
	public class RegistrationType
	{
		public RegistrationType()
		{
			this.Id = Guid.NewGuid();
		}

		[PrimaryKey]
		public Guid Id { get; set; }
		public string ExternalId { get; set; }
		public string Name { get; set; }
	}
}
