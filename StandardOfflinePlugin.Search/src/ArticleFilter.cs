using System;
using System.Collections.Generic;
using System.Linq;
using Landeno.PlugInComponents.Model;

namespace StandardOfflinePlugin.Search
{
    /// <summary>
    /// Filters articles
    /// </summary>
    public class ArticleFilter
    {
        /// <summary>
        /// Filter articles by article data
        /// </summary>
        /// <param name="searchCriterion">Key of the search criterion</param>
        /// <param name="selectedSearchValues">Search criteria collection</param>
        /// <param name="articles">Collection of articles</param>
        /// <param name="callback">Validator</param>
        /// <returns>Collection of filtered articles</returns>
        public List<Article> ByArticleData(string searchCriterion, Dictionary<string, string> selectedSearchValues, List<Article> articles, Func<Article, string> callback)
        {
            // The dictionary key is lowercased but searchCriterion is not, so callers must pass it
            // in lower case. If no key matches, First throws InvalidOperationException.
            string selectedValue = selectedSearchValues.First(v => v.Key.ToLower() == searchCriterion).Value;

            // "*" means any value. Otherwise the callback result must equal the selected value
            // exactly, case-sensitive and ordinal.
            if (selectedValue != "*")
            {
                return new List<Article>(articles.Where(a => callback(a) == selectedValue));
            }

            // The wildcard returns the caller's list itself, not a copy, so changes to the result
            // also change the input. Filtered branches always return a new list.
            return articles;
        }

        /// <summary>
        /// Filter articles by boolean values
        /// </summary>
        /// <param name="searchCriterion">Key of the search criterion</param>
        /// <param name="selectedSearchValues">Search criteria collection</param>
        /// <param name="articles">Collection of articles</param>
        /// <param name="callback">Validator</param>
        /// <returns>Collection of filtered articles</returns>
        public List<Article> ByBoolean(string searchCriterion, Dictionary<string, string> selectedSearchValues, List<Article> articles, Func<Article, string, bool> callback)
        {
            string selectedValue = selectedSearchValues.First(v => v.Key.ToLower() == searchCriterion).Value;

            if (selectedValue != "*")
            {
                // The callback gets the raw selected string and decides the match itself. How that
                // string maps to true or false is up to the callback.
                return new List<Article>(articles.Where(a => callback(a, selectedValue)));
            }

            return articles;
        }

        /// <summary>
        /// Filter articles by array containing a value
        /// </summary>
        /// <param name="searchCriterion">Key of the search criterion</param>
        /// <param name="selectedSearchValues">Search criteria collection</param>
        /// <param name="articles">Collection of articles</param>
        /// <param name="callback">Validator</param>
        /// <returns>Collection of filtered articles</returns>
        public List<Article> ByArticleData(string searchCriterion, Dictionary<string, string> selectedSearchValues, List<Article> articles, Func<Article, IEnumerable<string>> callback)
        {
            string selectedValue = selectedSearchValues.First(v => v.Key.ToLower() == searchCriterion).Value;

            if (selectedValue != "*")
            {
                // An article matches only if its sequence holds a string exactly equal to the
                // selected value.
                return new List<Article>(articles.Where(a => callback(a).Contains(selectedValue)));
            }

            return articles;
        }

        /// <summary>
        /// Filter articles by lamp values
        /// </summary>
        /// <param name="searchCriterion">Key of the search criterion</param>
        /// <param name="selectedSearchValues">Search criteria collection</param>
        /// <param name="articles">Collection of articles</param>
        /// <param name="callback">Validator</param>
        /// <returns>Collection of filtered articles</returns>
        public List<Article> ByLampData(string searchCriterion, Dictionary<string, string> selectedSearchValues, List<Article> articles, Func<Lamp, string> callback)
        {
            string selectedValue = selectedSearchValues.First(v => v.Key.ToLower() == searchCriterion).Value;

            if (selectedValue != "*")
            {
                // Once a value is chosen, an article with no lamps never matches. One matching
                // lamp is enough.
                return new List<Article>(articles.Where(a => a.Lamps.Any(l => callback(l) == selectedValue)));
            }

            return articles;
        }

        /// <summary>
        /// Filter articles by equipment values
        /// </summary>
        /// <param name="searchCriterion">Key of the search criterion</param>
        /// <param name="selectedSearchValues">Search criteria collection</param>
        /// <param name="articles">Collection of articles</param>
        /// <param name="callback">Validator</param>
        /// <returns>Collection of filtered articles</returns>
        public List<Article> ByEquipmentData(string searchCriterion, Dictionary<string, string> selectedSearchValues, List<Article> articles, Func<Equipment, string> callback)
        {
            string selectedValue = selectedSearchValues.First(v => v.Key.ToLower() == searchCriterion).Value;

            if (selectedValue != "*")
            {
                // Once a value is chosen, an article with no equipment never matches. One matching
                // item is enough.
                return new List<Article>(articles.Where(a => a.Equipments.Any(l => callback(l) == selectedValue)));
            }

            return articles;
        }

        /// <summary>
        /// Filter articles by group element values
        /// </summary>
        /// <param name="groupName">Name of the group</param>
        /// <param name="selectedSearchValues">Search criteria collection</param>
        /// <param name="articles">Collection of articles</param>
        /// <param name="callback">Validator</param>
        /// <returns>Collection of filtered articles</returns>
        public List<Article> ByGroupElementData(string groupName, Dictionary<string, string> selectedSearchValues, List<Article> articles, Func<GroupElement, string> callback)
        {
            // The selection key is the group name plus "_name", so groupName "color" reads key
            // "color_name". As with the other filters, groupName must be lower case.
            string selectedValue = selectedSearchValues.First(v => v.Key.ToLower() == groupName + "_name").Value;

            if (selectedValue != "*")
            {
                // The matching element must sit in a group whose lowercased key equals groupName.
                // Matching elements in other groups don't count.
                return new List<Article>(articles.Where(a => a.Groups.Any(g => g.Key.ToLower() == groupName && g.Value.Elements.Any(e => callback(e.Value) == selectedValue))));
            }

            return articles;
        }
    }
}
