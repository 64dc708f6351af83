/*
 * Carries a sender, a name and a callback as one message; the constructor fills all three, and
 * each property stays settable afterward.
 */
namespace Landeno.Fennorix.Catalogue.Models
{
    using System;

    public class BreadcrumbAddedEvent
    {
        public object Sender { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// An Action that takes no arguments and returns nothing, not a test that yields a bool.
        /// </summary>
        public Action Predicate { get; set; }

        public BreadcrumbAddedEvent(object sender, string name, Action predicate)
        {
            this.Sender = sender;
            this.Name = name;
            this.Predicate = predicate;
        }
    }
}
