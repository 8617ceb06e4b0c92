/*
 * Turns on attribute routing, so controllers declare their own URLs.
 */
using System.Web.Http;

namespace BILLING.API
{
    public static class WebApiConfig
    {
        public static void Register(HttpConfiguration config)
        {
            config.MapHttpAttributeRoutes();
        }
    }
}
