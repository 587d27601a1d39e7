/*
 * Work order as a Project subtype that adds no members of its own.
 */
using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.Model
{
    public class WorkOrder : Project
    {
        public WorkOrder() { }
    }
}
