/*
 * Work order type as a ProjectType subtype that adds no members.
 */
using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.Model
{
    public class WorkOrderType : ProjectType
    {
        public WorkOrderType() { }
    }
}
