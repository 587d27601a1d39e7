/*
 * Work order object type as an InspectionObjectType subtype that adds no members.
 */
using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.Model
{
    public class WorkOrderObjectType : InspectionObjectType
    {
        public WorkOrderObjectType() { }
    }
}
