using Landeno.PhotometrySuite.Charts.DataInterface;

namespace EcrionReporter
{
    /// <summary>
    /// What one data sheet is rendered with: the XSL stylesheet, the PDF file to write, the polar LDC
    /// settings of the article charts and the lamp rules of the caller.
    /// </summary>
    public class EcrionSettings
    {
        public string StyleSheet { get; set; }

        public string OutputFile { get; set; }

        public IPolarLdcSettings PolarLdcSettings { get; set; }

        public string IgnoreLampRule { get; set; }

        public string IgnoreLampRuleLogic { get; set; }

        public string IgnoreLampGroupName { get; set; }

        public string ExludeLampGroupName { get; set; }

        public string LampIgnoreDataRuleGroups { get; set; }

        public string LampIgnoreDataRuleExcludeGroups { get; set; }
    }
}
