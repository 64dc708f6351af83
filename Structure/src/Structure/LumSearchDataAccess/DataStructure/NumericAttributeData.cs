/*
 * Typed view of an ArticleAttribute holding one double, copied from a generic attribute and tagged
 * Numeric. The setters keep _data in step with the typed value.
 */
using System;

namespace Structure.LumSearchDataAccess.DataStructure
{
    public class NumericAttributeData : ArticleAttribute
    {
        private double _value;

        public NumericAttributeData(ArticleAttribute articleAttribute)
        {
            this.DataState = articleAttribute.DataState;
            this.Data = articleAttribute.Data;
            this.Type = AttributeType.Numeric;
            this.Id = articleAttribute.Id;
            this.ReplicationId = articleAttribute.ReplicationId;
            this.Translations = articleAttribute.Translations;
            this.IsDataMined = articleAttribute.IsDataMined;
            this.DataMinerVersion = articleAttribute.DataMinerVersion;
        }

        public double Value
        {
            get { return this._value; }
            set
            {
                double temp = this._value;
                this._value = value;

                // NaN never equals itself, so assigning NaN over NaN still counts as a change.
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

                this.Value = Convert.ToDouble(value);
                // Overwrites the boxed double with the original object. Setting Data to int 3
                // gives Value 3.0, but _data holds the int 3.
                this._data = value;
            }
        }
    }
}
