using System;
using System.Collections.Generic;
using System.Reflection;
using SQLite;

namespace Galritro.App.Shared.DataAccess
{
	/// <summary>
	/// Members of the sqlite-net fork the data contexts were written for, which sqlite-net-pcl lacks.
	/// </summary>
	public static class SqliteNetExtensions
	{
		/// <summary>
		/// Lets code written for another sqlite-net variant keep calling IsFK and ForeignType on
		/// columns.
		/// </summary>
		extension(TableMapping.Column column)
		{
			/// <summary>
			/// True when the column is marked with a <see cref="ForeignKeyAttribute"/>.
			/// </summary>
			public bool IsFK
			{
				get
				{
					// Reads the attribute again on every call, the same way ForeignType does.
					return column.ForeignType != null;
				}
			}

			/// <summary>
			/// The type the column refers to, or null.
			/// </summary>
			public Type ForeignType
			{
				get
				{
					// Inherited attributes count too. A column with no PropertyInfo never has a
					// foreign type.
					ForeignKeyAttribute foreignKey = column.PropertyInfo == null ? null : column.PropertyInfo.GetCustomAttribute<ForeignKeyAttribute>(true);
					return foreignKey == null ? null : foreignKey.ForeignType;
				}
			}
		}

		extension(SQLiteCommand command)
		{
			/// <summary>
			/// Runs the command and returns its rows as instances of the mapped type.
			/// </summary>
			public List<object> ExecuteQuery(TableMapping map, Type type)
			{
				return command.ExecuteQuery<object>(map);
			}
		}
	}
}
