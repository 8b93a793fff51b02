using System.IO;
using System.Reflection;

namespace COPOSWeb.EF
{
    /// <summary>
    /// The database script that the first migration runs: every table and view of the model and
    /// the lookup rows its enums name. It is embedded in the assembly as AllObjects.sql.
    /// </summary>
    public static class DatabaseConsts
    {
        public static string AllObjectsScript
        {
            get
            {
                using var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("COPOSWeb.EF.AllObjects.sql")!;
                using var reader = new StreamReader(stream);
                return reader.ReadToEnd();
            }
        }
    }
}
