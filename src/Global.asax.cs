/*
 * At application start, hands the global Web API configuration to WebApiConfig.Register once.
 */
using System.Web.Http;

namespace BILLING.API
{
    public class WebApiApplication : System.Web.HttpApplication
    {
        protected void Application_Start()
        {
            GlobalConfiguration.Configure(WebApiConfig.Register);
        }
    }
}
