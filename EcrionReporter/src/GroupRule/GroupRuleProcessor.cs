namespace EcrionReporter.GroupRule
{
    /// <summary>
    /// Applies the data sheet's group rules to a structure: group 1 and group 2 of an article are its
    /// groups of node subtype 8 and 9; a hidden one is left out of the sheet.
    /// </summary>
    public class GroupRuleProcessor
    {
        public const int Group1SubType = 8;
        public const int Group2SubType = 9;

        private readonly IEcrionStructure _structure;

        public GroupRuleProcessor(IEcrionStructure structure)
        {
            _structure = structure;
        }

        public void ProcessRules(bool hideGroup1, bool hideGroup2)
        {
            if (hideGroup1)
            {
                _structure.HideGroup(Group1SubType);
            }

            if (hideGroup2)
            {
                _structure.HideGroup(Group2SubType);
            }
        }
    }
}
