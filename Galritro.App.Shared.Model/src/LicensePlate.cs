/*
 * License plate row with a dirty flag. The constructor leaves the Guid key at Guid.Empty until it
 * is assigned.
 */
using System;
using SQLite;

namespace Galritro.App.Shared.Model
{
    public class LicensePlate
    {
        public LicensePlate() { }

        [PrimaryKey]
        public Guid Id { get; set; }
        public string Name { get; set; }
        public bool IsDirty { get; set; }
    }
}
