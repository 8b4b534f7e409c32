// Stand-in for Microsoft.AspNet.FriendlyUrls (not served here), with only what RouteConfig calls:
// extensionless URLs (/LoginPage) serve the matching .aspx page; .aspx URLs are not redirected.
using System.Web;
using System.Web.Compilation;
using System.Web.Hosting;
using System.Web.Routing;
using System.Web.UI;

namespace Microsoft.AspNet.FriendlyUrls
{
    public enum RedirectMode { Off, Permanent, Temporary }

    public class FriendlyUrlSettings
    {
        public RedirectMode AutoRedirectMode { get; set; }
    }

    public static class FriendlyUrlExtensions
    {
        public static void EnableFriendlyUrls(this RouteCollection routes, FriendlyUrlSettings settings)
        {
            // Settings, AutoRedirectMode included, are ignored, whereas the library uses them to
            // choose redirects.
            routes.Add(new FriendlyUrlRoute());
        }
    }

    class FriendlyUrlRoute : RouteBase, IRouteHandler
    {
        public override RouteData GetRouteData(HttpContextBase httpContext)
        {
            string path = httpContext.Request.AppRelativeCurrentExecutionFilePath.TrimEnd('/');
            // Unlike the library, /Page/extra is not served by Page.aspx with extra as a segment.
            if (path.Length < 3 || VirtualPathUtility.GetExtension(path) != "" || !HostingEnvironment.VirtualPathProvider.FileExists(path + ".aspx"))
                return null;
            RouteData data = new RouteData(this, this);
            data.DataTokens["page"] = path + ".aspx";
            return data;
        }

        public override VirtualPathData GetVirtualPath(RequestContext requestContext, RouteValueDictionary values)
        {
            return null;
        }

        public IHttpHandler GetHttpHandler(RequestContext requestContext)
        {
            return (IHttpHandler)BuildManager.CreateInstanceFromVirtualPath((string)requestContext.RouteData.DataTokens["page"], typeof(Page));
        }
    }
}
