namespace SolroMex.Common.Cache
{
    public partial class CookiesCache
    {
        /// <summary>
        /// appSettings key of the cookie's minutes
        /// </summary>
        protected const string CookiesExpireKey = "CookiesExpire";

        /// <summary>
        /// appSettings key of the cookie's name
        /// </summary>
        protected const string CookiesNameKey = "CookiesName";
    }
}
