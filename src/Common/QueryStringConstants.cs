/*
 * Names the "app" query parameter and its two values, "web" and "mobile".
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Common
{
    public class QueryStringConstants
    {
        public const string APP_TYPE_PARAM = "app";
        public const string APP_TYPE_WEB = "web";
        public const string APP_TYPE_MOBILE = "mobile";
    }
}
