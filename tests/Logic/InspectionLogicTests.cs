/*
 * Checks that InspectionLogic scores an inspection by the matrix rule whose defect type, intensity
 * and scope all match. The seeded rules share one intensity but differ in scope or defect type, so
 * the scores 3 and 1 follow from scope alone. The rule of another defect type, with score 2, is
 * never chosen, and an unmatched intensity gives null. The rules are written through a context
 * that is closed before the logic reads them through the same configuration.
 */
using System;
using Galritro.App.Shared.DataAccess;
using Galritro.App.Shared.Logic;
using Galritro.App.Shared.Model;
using Xunit;

namespace Galritro.Tests.Logic
{
	public class InspectionLogicTests
	{
		[Fact]
		public void DetermineInspectionScoreTakesTheRuleOfDefectTypeIntensityAndScope()
		{
			using (var configuration = new TestConfiguration())
			{
				var defect = new Defect { DefectTypeId = Guid.NewGuid() };
				var intensity = Guid.NewGuid();
				var scope = Guid.NewGuid();
				var otherScope = Guid.NewGuid();
				using (var context = new InspectionDataContext(configuration))
				{
					context.InsertMappedObject(new MatrixScoreRule { InternalId = Guid.NewGuid(), DefectTypeId = defect.DefectTypeId, IntensityId = intensity, ScopeId = scope, Score = "3" });
					context.InsertMappedObject(new MatrixScoreRule { InternalId = Guid.NewGuid(), DefectTypeId = defect.DefectTypeId, IntensityId = intensity, ScopeId = otherScope, Score = "1" });
					context.InsertMappedObject(new MatrixScoreRule { InternalId = Guid.NewGuid(), DefectTypeId = Guid.NewGuid(), IntensityId = intensity, ScopeId = scope, Score = "2" });
				}
				var logic = new InspectionLogic(configuration);

				Assert.Equal("3", logic.DetermineInspectionScore(new Inspection { Defect = defect, IntensityId = intensity, ScopeId = scope }));
				Assert.Equal("1", logic.DetermineInspectionScore(new Inspection { Defect = defect, IntensityId = intensity, ScopeId = otherScope }));
				Assert.Null(logic.DetermineInspectionScore(new Inspection { Defect = defect, IntensityId = Guid.NewGuid(), ScopeId = scope }));
			}
		}
	}
}
