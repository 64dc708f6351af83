// Namespaces that the view models name by a using only; nothing of them is called. Declared empty
// here, so the usings resolve inside this assembly.
namespace StandardOfflinePlugin.Helpers { }

namespace StandardOfflinePlugin.Models.Catalogue { }

namespace StandardOfflinePlugin.Models.Mapping { }

namespace Landeno.PlugInComponents.NewDatabaseSupport { }
