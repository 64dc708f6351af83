/*
 * Holds a shared DatabaseAccess in a public field, which the constructor leaves null.
 */
using Landeno.Infrastructure.Logging;
using StandardOfflinePlugin.DataAccess;

namespace StandardOfflinePlugin.Controller
{
  public class DataAccessController
  {
    public DatabaseAccess DataBaseAccess;

    public DataAccessController()
    {
    }
  }
}
