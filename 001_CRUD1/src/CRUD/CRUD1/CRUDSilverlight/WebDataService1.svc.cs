/*
 * Publishes the MyStoreEntities model over HTTP as a data service, whose access rules are set once
 * at startup.
 */
using System.Linq;
using System.ServiceModel.Web;
using System.Web;
using MyStoreModel;
using Microsoft.Data.Web;
 
namespace CRUDSilverlight
{
    public class WebDataService1 : WebDataService<MyStoreEntities>
    {
        // This method is called only once to initialize service-wide policies.
        public static void InitializeService(IWebDataServiceConfiguration config)
        {
            // The "*" wildcard grants All rights, reading and writing, on every entity set.
            config.SetResourceContainerAccessRule("*", ResourceContainerRights.All);
        }
    }
}
