/*
 * Declares two internal attribute classes with no members, visible only inside this assembly.
 */
namespace Microsoft.CodeAnalysis {
    internal sealed class EmbeddedAttribute : System.Attribute {
        public EmbeddedAttribute() { }
    }
}

namespace System.Runtime.CompilerServices {
    internal sealed class IsReadOnlyAttribute : Attribute { }
}
