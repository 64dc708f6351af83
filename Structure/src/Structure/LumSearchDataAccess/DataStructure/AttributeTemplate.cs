/*
 * Named list of attributes with an id fixed in the constructor. Assigning Name or a new Attributes
 * list clears Saved, but adding items to the existing list leaves Saved untouched.
 */
using System.Collections.Generic;

namespace Structure.LumSearchDataAccess.DataStructure
{
    public class AttributeTemplate
    {
        private List<ArticleAttribute> _attributes;
        private string _name;
        
        public AttributeTemplate(int id)
        {
            Id = id;
            _attributes = new List<ArticleAttribute>();
        }
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                Saved = false;
            }
        }

        public List<ArticleAttribute> Attributes
        {
            get { return _attributes; }
            set
            {
                _attributes = value;
                Saved = false;
            }
        }
        /// <summary>
        /// Nothing in this class sets it to true; callers do.
        /// </summary>
        public bool Saved { get; set; }
        public int Id { get; private set; }
    }
}
