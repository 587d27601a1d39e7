/*
 * Contract for item attributes that expose a database column name and the value stored there.
 */
using SQLite;

namespace Galritro.App.Shared.Model
{
    public interface IItemProperty
    {
        string Name { get; set; }
        string Id { get; set; }

        string ColumnName { get; }

        string ColumnValue { get; }
    }
}
