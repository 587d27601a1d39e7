using System.Linq;
using Galritro.App.Shared.DataAccess;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Utility;

namespace Galritro.App.Shared.Logic
{
    /// <summary>
    /// Handles barebone business logic.
    /// </summary>
    public class InspectionLogic : LogicBase
    {
        /// <summary>
        /// Creates an instance of <see cref="InspectionLogic"/>.
        /// </summary>
        public InspectionLogic(BaseAppConfiguration configuration)
            : base(configuration)
        {
        }

        /// <summary>
        /// Determines the score for an inspection.
        /// Returns null if there is no score for an inspection.
        /// </summary>
        /// <param name="inspection">The inspection.</param>
        /// <returns>The score for an inspection and null if there is no inspection score determined for the values supplied.</returns>
        public string DetermineInspectionScore(Inspection inspection)
        {
            // Defect is checked up front because the query reads inspection.Defect.DefectTypeId.
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("inspection", inspection);
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("inspection.Defect", inspection.Defect);

            // The result is taken with FirstOrDefault inside the using block, so the query runs
            // before the context is disposed.
            using (var context = new InspectionDataContext(Configuration))
            {
                var matchingScores = context.MatrixScoreRules.Where(
                    (rule) =>
                    rule.DefectTypeId == inspection.Defect.DefectTypeId &&
                    rule.IntensityId == inspection.IntensityId &&
                    rule.ScopeId == inspection.ScopeId).Select(
                        (rule) =>
                        rule.Score);

                // Returns the first matching score, or null when no rule matches all three ids.
                return matchingScores.FirstOrDefault();
            }
        }
    }
}
