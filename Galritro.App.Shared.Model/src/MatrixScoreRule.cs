/*
 * One score for each combination of defect type, intensity and scope ids, keyed by InternalId,
 * with the score kept as text.
 */
using System;
using SQLite;

namespace Galritro.App.Shared.Model
{
	public class MatrixScoreRule
	{
		public MatrixScoreRule() { }

		[PrimaryKey]
		public Guid InternalId { get; set; }
		public Guid DefectTypeId { get; set; }
		public Guid IntensityId { get; set; }
		public Guid ScopeId { get; set; }
		public string Score { get; set; }
	}
}
