/*
 * Holds one breadcrumb entry: its label, whether it ends the trail, and its action.
 */
using System;

namespace Landeno.Fennorix.Catalogue.ViewModels
{
    public class BreadcrumbModel
    {
        public String DisplayName { get; set; }
        public Boolean IsLastChild { get; set; }
        public Action Predicate { get; set; }
    }
}
