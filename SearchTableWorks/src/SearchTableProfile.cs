/*
 * Holds a search table profile (language ids, pairs of product part and search category, a table
 * type and named settings) and moves it to and from binary form. The two factory methods read a
 * stream with BinaryFormatter, and SaveToFile writes the profile through FileUtilities. During
 * reading, the OnDeserializing hook sets the table type default before stored fields are filled
 * in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Dial.IO;
using SearchTableWorks.Model;
using SearchTableWorksEnums;
using Structure;
using File = System.IO.File;

namespace SearchTableWorks
{
    /// <summary>
    /// Used to create a search table with custom profile.
    /// </summary>
    [Serializable]
    public class SearchTableProfile
    {
        private List<int> _languages;
        private List<KeyValuePair<ProductParts, SearchCategories>> _criteria;
        /// <summary>
        /// OptionalField lets streams that lack this field or the settings field still deserialize
        /// without error.
        /// </summary>
        [OptionalField]
        private SearchTableType _searchTableType;

        /// <summary>
        /// Deserialization does not run the constructor, so this stays null on profiles read from
        /// streams that lack it.
        /// </summary>
        [OptionalField]
        private Dictionary<string, SettingValue> _settings;

        public List<int> Languages
        {
            get { return _languages; }
            set { _languages = value; }
        }

        public SearchTableType SearchTableType
        {
            get { return _searchTableType; }
            set { _searchTableType = value; }
        }

        public List<KeyValuePair<ProductParts, SearchCategories>> Criteria
        {
            get { return _criteria; }
            set { _criteria = value; }
        }

        public Dictionary<string, SettingValue> Settings
        {
            get { return _settings; }
            set { _settings = value; }
        }

        public SearchTableProfile()
        {
            _criteria = new List<KeyValuePair<ProductParts, SearchCategories>>();
            // The list starts with language 0, which SaveToFile also keeps present.
            _languages = new List<int> { 0 };
            _settings = new Dictionary<string, SettingValue>();
        }

        public static SearchTableProfile CreateFromBinary(byte[] binaryContent)
        {
            // This instance is only a placeholder: the deserialized object replaces it.
            var profile = new SearchTableProfile();
            var binaryFormatter = new BinaryFormatter { Binder = new ToCurrentAssemblySerializationBinder(typeof(SearchTableProfile)) };

            using (Stream stream = new MemoryStream(binaryContent))
            {
                profile = (SearchTableProfile)binaryFormatter.Deserialize(stream);
            }
            return profile;
        }

        public static SearchTableProfile CreateFromFile(string fileName)
        {
            // A name made only of whitespace trims to empty and is rejected here.
            if (string.IsNullOrEmpty(fileName.Trim()))
            {
                throw new ArgumentNullException();
            }
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException();
            }

            var profile = new SearchTableProfile();
            // The binder is built with this type, the same setup CreateFromBinary uses.
            var binaryFormatter = new BinaryFormatter { Binder = new ToCurrentAssemblySerializationBinder(typeof(SearchTableProfile)) };

            using (Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                profile = (SearchTableProfile)binaryFormatter.Deserialize(stream);
            }
            return profile;
        }

        public void SaveToFile(string fileName, bool overwrite)
        {
            if (File.Exists(fileName))
            {
                // With overwrite the old file is deleted first. Without it the call fails before
                // anything is written.
                if (overwrite)
                {
                    File.Delete(fileName);
                }
                else
                {
                    throw new IOException("File already exists.");
                }
            }
            /*Try to always add default language (invariant) in order to always be able to use 
             * a created search table with SearchTableSearch Class/Lib*/
            if (_languages != null && !_languages.Contains(0))
            {
                // This changes the current instance, not only the saved copy. A null list is left
                // as it is.
                _languages.Add(0);
            }

            FileUtilities.Serialize(this, fileName);
        }

        /// <summary>
        /// Makes sure that searchTableType is LUMINAIRE if searchTableType wasnt set yet
        /// This is usefull when loading old serialized versions that did not use the searchTableType field
        /// </summary>
        /// <param name="sc"></param>
        [OnDeserializing]
        private void SetSearchTableTypeDefault(StreamingContext sc)
        {
            // This runs before stored fields are read, so a stream that holds the field overwrites
            // Luminaire, and one without it keeps it.
            _searchTableType = SearchTableType.Luminaire;
        }
    }
}
