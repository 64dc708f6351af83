#region Using Directives

using System;
using System.Linq;

#endregion

namespace Landeno.Communication.Net
{
    public partial class MDObject
    {
        /// <summary>
        /// Two objects are equal when they have the same id and the same manufacturer id bytes.
        /// </summary>
        public bool Equals( MDObject other )
        {
            if ( other is null )
            {
                return false;
            }
            return this._id == other._id
                && ( this._manuId == other._manuId
                     || ( this._manuId != null && other._manuId != null && this._manuId.SequenceEqual( other._manuId ) ) );
        }
    }
}
