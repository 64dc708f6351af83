// Namespaces that the files of this assembly name by usings only; nothing of them is called. Declared
// empty here, so the usings resolve inside this assembly.
namespace SearchTableWorks.DataAccess { }
namespace SearchTableWorks.ExtractingTools { }
namespace SearchTableWorks.ImportOnServer { }
namespace SearchTableWorks.LumSearchInfo { }
namespace SearchTableWorks.Mappers { }
namespace SearchTableWorks.SearchTable { }
namespace SearchTableWorks.Translation { }
namespace SearchTableWorks.WriteOutIdStrategies { }
namespace SearchTableWorksModel.Extensions { }
namespace SearchTableWorksModel.Helpers { }
namespace SearchTableWorksModel.Logging { }
namespace SearchTableWorksModel.Model { }
namespace Structure.Serializer.factories { }
namespace Structure.Serializer.Files { }
namespace Structure.Serializer.LampGroup { }
namespace Landeno.PhotometrySuite.Common { }
namespace Landeno.PhotometrySuite.Core.Readers { }
namespace Landeno.PhotometrySuite.Analytics.DataInterface { }
namespace Landeno.PhotometrySuite.Analytics.DataInterface.Files { }
namespace Landeno.PhotometrySuite.Analytics.Model.Structure { }
