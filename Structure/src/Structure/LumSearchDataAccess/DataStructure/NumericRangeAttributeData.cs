/*
 * Typed view of an ArticleAttribute holding a RangeValue with Min and Max, copied from a generic
 * attribute and tagged Range.
 */
namespace Structure.LumSearchDataAccess.DataStructure
{
    public class NumericRangeAttributeData : ArticleAttribute
    {
        private RangeValue _value;

        public NumericRangeAttributeData(ArticleAttribute articleAttribute)
        {
            this.DataState = articleAttribute.DataState;
            this.Data = articleAttribute.Data;
            // Reads back through the hiding Data getter, which returns Value.
            this.Value = (RangeValue) this.Data;
            this.Type = AttributeType.Range;
            this.Id = articleAttribute.Id;
            this.ReplicationId = articleAttribute.ReplicationId;
            this.Translations = articleAttribute.Translations;
            this.IsDataMined = articleAttribute.IsDataMined;
            this.DataMinerVersion = articleAttribute.DataMinerVersion;
        }

        public RangeValue Value
        {
            get { return this._value; }
            set
            {
                RangeValue temp = this.Value;
                this._value = value;

                // Equality is judged by Min and Max. When both match, the early return leaves
                // _data as it was, so _data changes only on a real change.
                if (temp.Min == value.Min && temp.Max == value.Max)
                    return;

                OnDataChanged("RangeValue");
                this._data = this.Value;
            }
        }

        public new object Data
        {
            get { return this.Value; }
            set
            {
                if (value == null)
                    return;

                // Unlike in the sibling types, _data is written only through the Value setter.
                this.Value = (RangeValue) value;
            }
        }
    }
}
