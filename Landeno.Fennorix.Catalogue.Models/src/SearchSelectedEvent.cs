/*
 * Message carrying only its sender, set by the constructor but still publicly writable.
 */
namespace Landeno.Fennorix.Catalogue.Models
{
    public class SearchSelectedEvent
    {
        public object Sender { get; set; }

        public SearchSelectedEvent(object sender)
        {
            this.Sender = sender;
        }
    }
}
