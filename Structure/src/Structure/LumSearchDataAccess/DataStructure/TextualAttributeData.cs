/*
 * Typed view of an ArticleAttribute holding a string, copied from a generic attribute and tagged
 * String. Value and Data both mirror the text into _data.
 */
namespace Structure.LumSearchDataAccess.DataStructure
{
    public class TextualAttributeData : ArticleAttribute
    {
        private string _value;

        public TextualAttributeData(ArticleAttribute articleAttribute)
        {
            this.DataState = articleAttribute.DataState;
            this.Data = articleAttribute.Data;
            this.Type = AttributeType.String;
            this.Id = articleAttribute.Id;
            this.ReplicationId = articleAttribute.ReplicationId;
            this.Translations = articleAttribute.Translations;
            this.IsDataMined = articleAttribute.IsDataMined;
            this.DataMinerVersion = articleAttribute.DataMinerVersion;
        }

        public string Value
        {
            get { return this._value; }
            set
            {
                var temp = this._value;
                this._value = value;

                // String inequality compares contents, so assigning an equal but distinct string
                // is not treated as a change.
                if (temp != value)
                    OnDataChanged("NumericValue");

                this._data = value;
            }
        }

        public new object Data
        {
            get { return this.Value; }
            set
            {
                if (value == null)
                    return;

                // A non-string object throws InvalidCastException here. Null never reaches this
                // line because of the guard above.
                this.Value = (string) value;
                this._data = value;
            }
        }
    }
}
