/*
 * Typed view of an ArticleAttribute whose value is a list of doubles, copied from a generic
 * attribute and tagged MultipleNumeric. Values and Data both write through to the shared _data
 * field.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Structure.LumSearchDataAccess.DataStructure
{
    public class MultipleDiscreteNumericAttributeData : ArticleAttribute
    {
        private List<double> _values;

        public MultipleDiscreteNumericAttributeData(ArticleAttribute articleAttribute)
        {
            this.DataState = articleAttribute.DataState;
            // Binds to the hiding Data property below. A null source value is skipped, and any
            // other value must be a List<double> or the cast throws.
            this.Data = articleAttribute.Data;
            this.Type = AttributeType.MultipleNumeric;
            this.Id = articleAttribute.Id;
            this.ReplicationId = articleAttribute.ReplicationId;
            this.Translations = articleAttribute.Translations;
            this.IsDataMined = articleAttribute.IsDataMined;
            this.DataMinerVersion = articleAttribute.DataMinerVersion;
        }

        public List<double> Values
        {
            get { return this._values; }
            set
            {
                List<double> temp = _values;
                _values = value;

                // This compares references, so a new list with equal contents counts as a change
                // and the same instance does not.
                if( temp != value )
                    OnDataChanged( "MultipleDiscreteNumericValues" );

                _data = value;
            }
        }

        public new object Data
        {
            get { return this.Values; }
            set
            {
                if (value == null)
                    return;

                Values = (List<double>)value;
                this._data = value;
            }
        }
    }
}
