/*
 * Work order object as an InspectionObject subtype that adds no members.
 */
using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.Model
{
    public class WorkOrderObject : InspectionObject
    {
        public WorkOrderObject() { }
    }
}
