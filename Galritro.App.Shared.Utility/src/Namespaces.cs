// Namespaces that the other parts only import. An empty namespace declaration is not written into the
// assembly, so each holds one internal type to make it visible to the parts that reference this one.
namespace Galritro.App.Shared.Network { internal static class Marker { } }

namespace Galritro.App.Shared.Exceptions { internal static class Marker { } }
