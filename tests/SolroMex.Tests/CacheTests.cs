using System.Collections.Generic;
using SolroMex.Common.Cache;
using Xunit;

namespace SolroMex.Tests
{
    public class CacheTests : TestBase
    {
        private static string Show(object value)
        {
            return value == null ? "null" : value.ToString();
        }

        // Runs in the ASP.NET domain, inside a request.
        private static object SessionJob()
        {
            ICache cache = new SessionCache();
            cache.Add("user", "alice");
            cache.Add(new Dictionary<string, object> { { "level", 3 }, { "agent", 7 } }, 45);
            cache.Update("user", "bob");
            cache.Update(new Dictionary<string, object> { { "level", 4 } });
            List<string> seen = new List<string> { Show(cache["user"]), Show(cache.GetValue("level")), Show(cache["agent"]) };
            cache.Delete("agent");
            seen.Add(Show(cache["agent"]));
            cache.Add("short", 1, 5);
            seen.Add(Show(cache["short"]));
            cache.Add("noTimeout", 2, null);
            cache.Add(new Dictionary<string, object> { { "zeroTimeout", 3 } }, 0);
            seen.Add(Show(cache["noTimeout"]) + Show(cache["zeroTimeout"]));
            cache.Delete();
            seen.Add(Show(cache["user"]));
            return seen.ToArray();
        }

        private static object AddUser()
        {
            new CookiesCache().Add("user", "张三");
            return null;
        }

        private static object AddMany()
        {
            new CookiesCache().Add(new Dictionary<string, object> { { "level", 3 }, { "old", "x" } }, 10);
            return null;
        }

        private static object AddExpired()
        {
            new CookiesCache().Add("gone", "y", -1);
            return null;
        }

        private static object UpdateLevel()
        {
            new CookiesCache().Update("level", 4);
            return null;
        }

        private static object DeleteOld()
        {
            new CookiesCache().Delete("old");
            return null;
        }

        private static object CookieReadJob()
        {
            ICache cache = new CookiesCache();
            return new[] { Show(cache["user"]), Show(cache.GetValue("level")), Show(cache["old"]), Show(cache["gone"]), Show(cache["missing"]) };
        }

        [Fact]
        public void SessionAndCookieCachesInAnAspNetRequest()
        {
            HostRunner host = AspNetHost.Runner;
            host.BeginRequest(null);
            Assert.Equal(new[] { "bob", "4", "7", "null", "1", "23", "null" }, (string[])host.Run(SessionJob));
            Assert.Equal(5, host.SessionTimeout());

            // Each change is one request; the browser sends the cookie of each response with the next.
            string cookies = null;
            foreach (System.Func<object> job in new System.Func<object>[] { AddUser, AddMany, AddExpired, UpdateLevel, DeleteOld })
            {
                host.BeginRequest(cookies);
                host.Run(job);
                cookies = host.ResponseCookies();
            }
            Assert.StartsWith("BackOffice=", cookies);

            host.BeginRequest(cookies);
            Assert.Equal(new[] { "张三", "4", "null", "null", "null" }, (string[])host.Run(CookieReadJob));

            // A value changed by the browser no longer matches the check code, so nothing is read.
            host.BeginRequest(cookies.Replace("level=4", "level=9"));
            Assert.Equal(new[] { "null", "null", "null", "null", "null" }, (string[])host.Run(CookieReadJob));
        }
    }
}
