/*
 * Typed view of an ArticleAttribute holding a yes/no tag, copied from a generic attribute and
 * tagged Tagged. IsTagged and Data both store the flag in _data.
 */
namespace Structure.LumSearchDataAccess.DataStructure
{
    public class TaggedAttributeData : ArticleAttribute
    {
        private bool _isTagged;

        public TaggedAttributeData(ArticleAttribute articleAttribute)
        {
            this.DataState = articleAttribute.DataState;
            this.Data = articleAttribute.Data;
            this.Type = AttributeType.Tagged;
            this.Id = articleAttribute.Id;
            this.ReplicationId = articleAttribute.ReplicationId;
            this.Translations = articleAttribute.Translations;
            this.IsDataMined = articleAttribute.IsDataMined;
            this.DataMinerVersion = articleAttribute.DataMinerVersion;
        }

        public bool IsTagged
        {
            get { return this._isTagged; }
            set
            {
                bool temp = this._isTagged;
                this._isTagged = value;

                // nameof yields the string IsTagged, so renaming the property keeps this name in
                // step.
                if (temp != value)
                    OnDataChanged(nameof(this.IsTagged));

                this._data = value;
            }
        }

        public new object Data
        {
            get { return this.IsTagged; }
            set
            {
                if( value == null )
                    return;

                // This is an unboxing cast, so only a boxed bool works; a string such as true, or
                // an int, throws InvalidCastException.
                this.IsTagged = (bool) value;
                this._data = value;
            }
        }
    }
}
