using Structure.LumSearchDataAccess.DataStructure;

namespace Structure.LumSearchDataAccess
{
    public partial class TaggedAttributeDataAccessDxb : IAttributeDataAccess
    {
    }
}
