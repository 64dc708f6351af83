/*
 * Carries one article attribute's identity, type, translations, nested detail attributes and an
 * untyped value kept in the protected _data field. Typed subclasses update _data alongside their
 * own fields. They hide Data with new, so which getter runs depends on the static type of the
 * reference.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Structure.LumSearchDataAccess.Interfaces;

namespace Structure.LumSearchDataAccess.DataStructure
{
    public class ArticleAttribute : INotifyPropertyChanged, IArticleAttribute
    {
        # region public members section
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
        
        /// <summary>
        /// The base Data getter reads this field. Code holding a base reference to a subclass
        /// therefore sees whatever the subclass setters last stored here.
        /// </summary>
        protected object _data;
        public int ParentId;

        #region properties
        public string DataMiningKeywords { get; set; }
        public bool IsDataMined { get; set; }
        public int DataMinerVersion { get; set; }
        public AttributeType Type { get; set; }
        public int Id { get; set; }
        public string ReplicationId { get; set; }
        public string LocalizedDisplayName { get; set; }
        public DataState DataState { get; set; }
        public List<ArticleAttribute> Details { get; set; }
        public List<KeyValuePair<int, string>> Translations { get; set; }
        public object Data { get { return this._data; } set { this._data = value; } }
        #endregion

        #region OnPropertyChanged Methods
        protected void OnDataChanged(string propertyName)
        {
        }
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }
        #endregion
    }
}
