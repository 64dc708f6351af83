/*
 * Groups six localised text blocks, one per label statement, into a single set of translations
 * that can be passed to a label.
 */
namespace Landeno.EecLabelGenerator.Contract
{
    public class EecTranslations
    {
        public EecTextBlock ContainsLed { get; set; }
        public EecTextBlock ContainsLedAndSocket { get; set; }
        public EecTextBlock CompatibleWithBulbs { get; set; }
        public EecTextBlock LampCannotBeChanged { get; set; }
        public EecTextBlock SoldWithBulb { get; set; }
        public EecTextBlock LedLampCannotBeChanged { get; set; }
    }
}
