/*
 * Message carrying only the sending object, set by the constructor but still publicly writable.
 */
namespace Landeno.Fennorix.Catalogue.Models
{
    public class HomeButtonClickedEvent
    {
        public object Sender { get; set; }

        public HomeButtonClickedEvent(object sender)
        {
            this.Sender = sender;
        }
    }
}
