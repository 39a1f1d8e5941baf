/*
 * String constants for the GET and POST HTTP method names.
 */
namespace SolroMex.Common
{
	public static class HttpMethod
	{
		public const string GET = "GET";
		public const string POST = "POST";
	}
}
