/*
 * Publishes the VideoEntities model (its Movies set) as a WCF Data Service whose access rules are
 * fixed once at startup.
 */
using System.Linq;
using System.Web;
using System.ServiceModel.Web;
using System.Data.Services.Common;
using System.Data.Services;
namespace VideoClub.Web
{
    public class VideoData : DataService<VideoEntities>
    {

        // This method is called only once to initialize service-wide policies.
        public static void InitializeService(IDataServiceConfiguration config)
        {
            // Every entity set may be read, inserted, replaced and merged, but not deleted.
            config.SetEntitySetAccessRule("*", EntitySetRights.AllRead | EntitySetRights.WriteAppend | EntitySetRights.WriteReplace | EntitySetRights.WriteMerge);
            config.UseVerboseErrors = false;
        }
    }
}
