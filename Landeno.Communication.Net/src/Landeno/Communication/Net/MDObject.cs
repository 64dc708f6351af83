#region Using Directives

using System;

#endregion

namespace Landeno.Communication.Net
{
    #region MDObject CLASS

    /// <summary>
    /// Represents an object with an id, a manufacturer id and a validity period
    /// </summary>
    public partial class MDObject : IEquatable< MDObject >
    {
        #region FIELDS
        /// <summary>
        /// -1 marks an object whose id has not been assigned yet; the parameterless constructor
        /// sets it.
        /// </summary>
        private Int32 _id;
        private Byte[] _manuId;
        /// <summary>
        /// Typed as ValueType so a DateTime can be stored boxed and null can mean "no date";
        /// callers must cast back to DateTime and check for null.
        /// </summary>
        private ValueType _startDate;
        private ValueType _endDate;
        protected string _comment;
        #endregion

        #region Construction Section
        /// <summary>
        /// Create a new instance of <see cref="MDObject"/>
        /// </summary>
        public MDObject()
        {
            this._id = -1;
            this._manuId = null;
            // The start date is the local creation time, not UTC, and the end date stays null, so
            // a new object has an open-ended period.
            this._startDate = DateTime.Now;
            this._endDate = null;
        }

        /// <summary>
        /// Create new instance of <see cref="MDObject"/> from specified values
        /// </summary>  
        /// <param name="manufId">Manufacturer ID</param>
        /// <param name="id">Unique ID</param>
        public MDObject( Int32 id, Byte[] manufId )
        {
            this._id = id;
            // The array is stored by reference, so later changes to the caller's array show
            // through ManufacturerId.
            this._manuId = manufId;
            this._startDate = DateTime.Now;
            this._endDate = null;
        }
        #endregion



        #region Property Section

        /// <summary>
        /// Gets or sets id 
        /// </summary>
        public Int32 Id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }

        /// <summary>
        /// Gets or sets id of manufacturer
        /// </summary>
        public Byte[] ManufacturerId
        {
            get
            {
                return this._manuId;
            }
            set
            {
                this._manuId = value;
            }
        }

        /// <summary>
        /// Gets or sets the start date / time
        /// </summary>
        public ValueType StartDate
        {
            get
            {
                return this._startDate;
            }
            set
            {
                this._startDate = value;
            }
        }

        /// <summary>
        /// Gets or sets the end date / time
        /// </summary>
        public ValueType EndDate
        {
            get
            {
                return this._endDate;
            }
            set
            {
                this._endDate = value;
            }
        }
        #endregion
    }
    #endregion
}
