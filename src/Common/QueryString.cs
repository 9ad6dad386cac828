namespace SelbeRio.Web.Common
{
    /// <summary>
    /// Encrypted query string: the Crypt that query strings use
    /// </summary>
    public class QueryString : Crypt
    {
    }
}
