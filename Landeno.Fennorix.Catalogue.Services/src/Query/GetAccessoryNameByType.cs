/*
 * Flattens the accessories of every article into one lazy sequence and keeps the names of those
 * whose AccessoryType equals the type given to the constructor. Names come out in article order,
 * and duplicates across articles are kept.
 */
using System.Collections.Generic;
using System.Linq;
using Landeno.PlugInComponents.Model;

namespace Landeno.Fennorix.Catalogue.Services.Query
{
    public class GetAccessoryNameByType : IQuery<Article>
    {
        private string _accessoryType;

        public GetAccessoryNameByType( string accessoryType )
        {
            _accessoryType = accessoryType;
        }

        public IEnumerable<object> FindAll( IEnumerable<Article> dataContext )
        {
            return dataContext.Where( article => article.Accessories.Any() )
                .SelectMany( article => article.Accessories )
                .Where( accessory => accessory.AccessoryType.Equals( _accessoryType ) )
                .Select( accessory => accessory.Name );
        }
    }
}
