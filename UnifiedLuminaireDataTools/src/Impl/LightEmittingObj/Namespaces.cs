// Declares the namespaces that UldDataItem imports; diagrams and measurements of light-emitting
// objects are kept in their photometric objects.
namespace UnifiedLuminaireDataTools.Impl.LightEmittingObj.Diagram
{
}

namespace UnifiedLuminaireDataTools.Impl.LightEmittingObj.Measurement
{
}
