/*
 * Work order activity as a ProjectActivity subtype that adds no members.
 */
using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.Model
{
    public class WorkOrderActivity : ProjectActivity
    {
        public WorkOrderActivity() { }
    }
}
