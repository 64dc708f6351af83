#region Using Directives

using System.Runtime.InteropServices;
using Landeno.Communication;

#endregion

namespace Landeno.Communication.Net
{
    #region PartCreator Class

    /// <summary>
    /// This object is constructed from a MessagePart* instance
    /// </summary>   
    public unsafe class PartCreator
    {
        #region FIELDS
        private MessagePart* m_MessagePart;
        #endregion

        #region Construction Section
        /// <summary>
        /// object is constructed from a MessagePart* instance. 
        /// </summary> 
        unsafe internal static PartCreator Create( MessagePart* messagePart )
        {
            // A null native pointer yields null rather than a wrapper, so callers of Create must
            // check the result.
            PartCreator partCreator = null;

            if ( messagePart != null )
            {
                partCreator = new PartCreator( messagePart );
            }

            return partCreator;
        }

        private PartCreator( MessagePart* messagePart )
        {
            // The wrapper holds the raw pointer only; the native part must outlive this object.
            m_MessagePart = messagePart;
        }
        #endregion

        #region Method Section
        /// <summary>
        /// The native helper returns a one-byte bool, so the result is marshalled as U1 rather than
        /// the default four-byte bool.
        /// </summary>
        [return: MarshalAs( UnmanagedType.U1 )]
        /// <summary>
        /// returns whether a datapart with the specified Number is available.
        /// </summary>
        public bool HasPart( int nummer )
        {
            return Module1.HasPart( m_MessagePart, nummer );
        }
        #endregion
    }
    #endregion
}
