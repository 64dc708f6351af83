// Declares the OblaNix namespaces that UldDataItem imports; TALSALIO headers are kept in the
// Attributes stream of CompoundBase and the common types in OblaNix.Abstract.
namespace OblaNix.Common
{
}

namespace OblaNix.Impl.TalsalioHeaders
{
}
