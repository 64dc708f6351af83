/*
 * Exception type with no state of its own; its protected constructor lets serialization rebuild an
 * instance from stored data.
 */
namespace CrtImplementationDetails
{
    [System.Serializable()]
    internal class OpenMPWithMultipleAppdomainsException : System.Exception
    {
        protected OpenMPWithMultipleAppdomainsException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
        
        public OpenMPWithMultipleAppdomainsException()
        {
        }
    }
}
