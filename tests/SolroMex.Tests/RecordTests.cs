/*
 * Tests several record classes (Game, OfficialWapBLL, Members, OperateRecord, Operator,
 * ScoreChangeRecord and SystemPlacard) against the shared test database. Each test seeds rows with
 * SQL or adds them through the class, reads them back, and checks mapping, filters, paging and
 * deletion. Several classes repeat the same cache check: a GetModelByCache read is made, the row
 * changes, and a later cached read still shows the old value, while GetModel sees the change where
 * it is checked.
 */
using System;
using System.Data;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using SolroMex.BLL;
using Xunit;

namespace SolroMex.Tests
{
    public class GameTests : TestBase
    {
        [Fact]
        public void GameListAndSystemStatus()
        {
            // Kind 103 has 0 as its fifth value and is left out by GetListArray(1). The second
            // value maps to IDSort and the sixth to NameID.
            Sql("insert into QPGameKind values (101, 2, 'Doudizhu', 'ddz.exe', 1, 7); insert into QPGameKind values (102, 1, 'Mahjong', 'mj.exe', 1, 8); insert into QPGameKind values (103, 3, 'Old', 'old.exe', 0, 9);"
                + "insert into Co_SystemStatusInfo values ('EnjoinLogon', 0, 'open', 'tip', 'logon switch'); insert into Co_SystemStatusInfo values ('CurrencyExchangeRate', 100, '1:100', '', 'rate');");
            Game game = new Game();
            // The kinds are sorted here so the assertions don't depend on the order the list comes
            // back in.
            var kinds = game.GetListArray(1).OrderBy(k => k.KindID).ToList();
            Assert.Equal(new[] { 101, 102 }, kinds.Select(k => k.KindID));
            Assert.Equal("ddz.exe", kinds[0].ComProcess);
            Assert.Equal(7, kinds[0].NameID);
            Assert.Equal(2, kinds[0].IDSort);

            Assert.Equal("open", game.GetModel("EnjoinLogon").StatusString);
            // An unknown status name gives null rather than an empty model.
            Assert.Null(game.GetModel("NoSuchStatus"));
            Assert.Equal(100, game.GetCurrencyExchangeRateConfig().StatusValue);

            // This first cached read stores the row; the update on the next line is then visible
            // only to GetModel.
            Assert.Equal(0, game.GetModelByCache("EnjoinLogon").StatusValue);
            Sql("update Co_SystemStatusInfo set StatusValue = 1 where StatusName = 'EnjoinLogon'");
            Assert.Equal(0, game.GetModelByCache("EnjoinLogon").StatusValue);
            Assert.Equal(1, game.GetModel("EnjoinLogon").StatusValue);
        }
    }

    public class OfficialWapTests : TestBase
    {
        [Fact]
        public void MobileSiteContent()
        {
            Sql("insert into T_NewsClass values (1, 'Notice'); insert into T_NewsClass values (2, 'Event');"
                + "insert into O_NewsCotent values (1, 1, 'first', 'a', '2026-01-01'); insert into O_NewsCotent values (2, 2, 'second', 'b', '2026-01-02'); insert into O_NewsCotent values (3, 1, 'third', 'c', '2026-01-03');"
                + "insert into T_gameIntroduction values (1, 101, 'Doudizhu', 'rules'); insert into T_Weixin_PublishNums values (2, 5, 1);");
            OfficialWapBLL wap = new OfficialWapBLL();
            // News comes back newest first, so with size 2 page 1 holds third and second, and page
            // 2 holds first.
            DataTable page1 = wap.GetNewsList(1, 2).Tables[0];
            DataTable page2 = wap.GetNewsList(2, 2).Tables[0];
            Assert.Equal(new[] { "third", "second" }, page1.Rows.Cast<DataRow>().Select(r => (string)r["Title"]));
            Assert.Equal(new[] { "first" }, page2.Rows.Cast<DataRow>().Select(r => (string)r["Title"]));
            // With class filter 1 only third and first remain; page 2 of size 1 is "first".
            Assert.Equal(new[] { "first" }, Column(wap.GetNewsList(2, 1, 1), "Title"));
            // With a null third argument and 1 as the fourth, only the item seeded with ID 2 is
            // returned.
            Assert.Equal(new[] { "second" }, Column(wap.GetNewsList(1, 5, null, 1), "Title"));

            DataTable news = wap.GetNewsById(2).Tables[0];
            Assert.Equal("second", news.Rows[0]["Title"]);
            // GetNewsById also brings the class name from T_NewsClass: item 2 is in class 2,
            // "Event".
            Assert.Equal("Event", news.Rows[0]["NewsClassName"]);
            // An unknown ID gives an empty table, not a missing one.
            Assert.Equal(0, wap.GetNewsById(99).Tables[0].Rows.Count);
            Assert.Equal(2, wap.GetAllKinds().Tables[0].Rows.Count);
            Assert.Equal("rules", wap.GetGameIntroductionByGameId(101).Tables[0].Rows[0]["Introduction"]);
            Assert.Equal(0, wap.GetGameIntroductionByGameId(5).Tables[0].Rows.Count);
        }
    }

    public class MemberRecordTests : TestBase
    {
        /// <summary>
        /// Builds a member with fixed score fields; only UserID and belongsAgent vary. UserName is
        /// set later by SQL.
        /// </summary>
        private static SolroMex.Model.Members Member(int userId, int agent)
        {
            return new SolroMex.Model.Members { UserID = userId, allTax = 5, tmpTax = 1, totalUpScore = 1000, totalWin = -20, belongsAgent = agent, OtherOperator = "op", RecommendUserName = "" };
        }

        [Fact]
        public void AddReadUpdateAndDeleteMembers()
        {
            Members members = new Members();
            Assert.True(members.Add(Member(501, 7007)));
            Assert.True(members.Add(Member(502, 7007)));
            Assert.True(members.Add(Member(503, 7008)));
            // UserName is set directly, so the name-based Exists and GetModel below have a value
            // to find.
            Sql("update Web_Members set UserName = 'alice' where UserID = 501");
            // Only a lower bound is asserted for the maximum ID.
            Assert.True(members.GetMaxId() >= 3);
            Assert.True(members.Exists(501));
            Assert.False(members.Exists(999));
            Assert.True(members.Exists("alice"));
            Assert.Equal(501, members.GetModel("alice").UserID);

            SolroMex.Model.Members model = members.GetModel(502);
            Assert.Equal(1000, model.totalUpScore);
            Assert.Equal(-20, model.totalWin);
            // This cached read of 502 stores totalUpScore 1000, and it is still returned after the
            // update on the lines below.
            Assert.Equal(1000, members.GetModelByCache(502).totalUpScore);
            model.totalUpScore = 3000;
            Assert.True(members.Update(model));
            Assert.Equal(3000, members.GetModel(502).totalUpScore);
            Assert.Equal(1000, members.GetModelByCache(502).totalUpScore);

            Assert.Equal(2, members.GetRecordCount("belongsAgent = 7007"));
            // Agent 7007 has 501 and 502 in ascending order. Arguments 2 and 2 return only 502, so
            // they behave as start and end row numbers; read as page 2 with size 2, they would
            // return nothing.
            DataSet page = members.GetListByPage("belongsAgent = 7007", "UserID asc", 2, 2);
            Assert.Equal(new[] { 502 }, members.DataTableToList(page.Tables[0]).Select(m => m.UserID));

            Assert.True(members.Delete(503));
            // A second delete of the same ID finds no row and returns false.
            Assert.False(members.Delete(503));
            // The list holds the non-numeric entry "x", yet the call still deletes 501 and 502 and
            // returns true. A list with no usable ID returns false.
            Assert.True(members.DeleteList("501,x,502"));
            Assert.False(members.DeleteList("abc"));
            Assert.Equal(0, members.GetRecordCount("UserID in (501, 502, 503)"));
        }
    }

    public class OperateRecordTests : TestBase
    {
        [Fact]
        public void OperationLog()
        {
            OperateRecord log = new OperateRecord();
            Assert.True(log.Add(new SolroMex.Model.OperateRecord { userId = 9, operateType = "login", operateContent = "signed in", operateIp = "10.0.0.1", beOperatePerson = "boss" }));
            Assert.True(log.Add(new SolroMex.Model.OperateRecord { userId = 9, operateType = "score", operateContent = "gave 100", operateIp = "10.0.0.1", beOperatePerson = "bob" }));
            Assert.True(log.Add(new SolroMex.Model.OperateRecord { userId = 4, operateType = "login", operateContent = "other agent", operateIp = "10.0.0.2", beOperatePerson = "x" }));

            // Update finds its row by operateTime, so the three get different times.
            Sql("update OperateRecord set operateTime = datetime(operateTime, '-' || ID || ' minutes')");
            SolroMex.Model.OperateRecord first = log.GetModel();
            Assert.Equal("signed in", first.operateContent);
            // This first cached read stores the model, so it still shows "signed in" after the
            // update below.
            Assert.Equal("signed in", log.GetModelByCache().operateContent);
            first.operateContent = "changed";
            Assert.True(log.Update(first));
            Assert.Equal("changed", log.GetModel().operateContent);
            Assert.Equal("signed in", log.GetModelByCache().operateContent);

            // The window spans a day either side of now, in the text format the query takes, so it
            // includes the just-shifted times.
            string from = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss"), to = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss");
            // Filtering on userId 9 leaves out user 4's row; an empty type string applies no type
            // filter.
            DataTable all = log.GetListByPage(9, from, to, "", 1, 10).Tables[0];
            Assert.Equal(new[] { "login", "score" }, log.DataTableToList(all).Select(r => r.operateType));
            Assert.Equal("score", log.DataTableToList(log.GetListByPage(9, from, to, "score", 1, 10).Tables[0]).Single().operateType);
            // With the extra trailing 1, the first cell of the result is a count, here 2 rows for
            // user 9.
            Assert.Equal(2, Convert.ToInt32(log.GetListByPage(9, from, to, "", 1, 10, 1).Tables[0].Rows[0][0]));
        }
    }

    public class OperatorTests : TestBase
    {
        // Runs in the ASP.NET domain, where SqlConfig.xml lies in bin/ beside the DAL.
        private static object MaxIdInSite()
        {
            return new Operator().GetMaxId();
        }

        [Fact]
        public void OperatorsAndTheirLogin()
        {
            // last_insert_rowid runs on the same connection as the insert, so it returns the new
            // ProxyInfo ID. SQLite gives it as a 64-bit value, hence the Convert.
            int proxyId = Convert.ToInt32(Sql("insert into ProxyInfo (F_Account, F_Password, F_Name) values ('agent1', 'pw', 'Agent One'); select last_insert_rowid();"));
            Operator operators = new Operator();
            // Add returns the new operator's ID, and the second ID must be larger than the first.
            int first = operators.Add(new SolroMex.Model.Operator { ProxyId = proxyId, Account = "op1", Password = "secret", OperatePassword = "op", RegDate = new DateTime(2026, 1, 2), QuotaScore = 500, Authority = "all", IsEnabled = true }, "10.0.0.1");
            int second = operators.Add(new SolroMex.Model.Operator { ProxyId = proxyId, Account = "op2", Password = "secret2", RegDate = new DateTime(2026, 1, 3), IsEnabled = false }, "10.0.0.1");
            Assert.True(second > first);
            Assert.Equal(second, operators.GetMaxId());
            // The same maximum is expected when Operator runs through AspNetHost.Runner.Run, so
            // both domains must read the same database.
            Assert.Equal(second, AspNetHost.Runner.Run(MaxIdInSite));

            SolroMex.Model.Operator model = operators.GetModel(first);
            Assert.Equal("op1", model.Account);
            Assert.Equal(500, model.QuotaScore);
            Assert.Equal(new DateTime(2026, 1, 2), model.RegDate);
            model.QuotaScore = 800;
            // Update returns 0 on success here, unlike the bool results of the other record
            // classes.
            Assert.Equal(0, operators.Update(model, "10.0.0.2"));
            Assert.Equal(800, operators.GetModel(first).QuotaScore);
            Assert.Equal(new[] { "op1", "op2" }, operators.GetModelList(proxyId).Select(o => o.Account));

            int result;
            // The login result joins the operator row (Account "op1", QuotaScore 800 after the
            // update) with its proxy, whose account is "agent1", and sets result to 0.
            SolroMex.Model.ProxyOperator login = operators.ProxyOperatorLogin("op1", "secret", "10.0.0.3", out result);
            Assert.Equal(0, result);
            Assert.Equal("op1", login.Account);
            Assert.Equal("agent1", login.account);
            Assert.Equal(proxyId, login.ProxyID);
            Assert.Equal(800, login.QuotaScore);
            // A wrong password gives null and sets result to 1.
            Assert.Null(operators.ProxyOperatorLogin("op1", "wrong", "10.0.0.3", out result));
            Assert.Equal(1, result);

            Assert.True(operators.Delete(second));
            Assert.False(operators.Delete(second));
            Assert.Null(operators.GetModel(second));
        }
    }

    public class ScoreChangeRecordTests : TestBase
    {
        [Fact]
        public void ScoreChangeRecords()
        {
            ScoreChangeRecord records = new ScoreChangeRecord();
            int first = records.Add(new SolroMex.Model.ScoreChangeRecord { Type = 1, SrcScore = 1000, Operator = 7, Operate = 2, ChangeScore = 300, Target = 501, CreateTime = new DateTime(2026, 5, 1, 8, 0, 0) });
            int second = records.Add(new SolroMex.Model.ScoreChangeRecord { Type = 2, SrcScore = 700, Operator = 7, Operate = 3, ChangeScore = -100, Target = 502, CreateTime = new DateTime(2026, 5, 2) });
            // The two IDs are consecutive, and GetMaxId returns the later one.
            Assert.True(first > 0 && second == first + 1);
            Assert.Equal(second, records.GetMaxId());
            Assert.True(records.Exists(first));
            Assert.False(records.Exists(second + 1));
            Assert.Null(records.GetModel(second + 1));

            SolroMex.Model.ScoreChangeRecord model = records.GetModel(first);
            Assert.Equal(300, model.ChangeScore);
            // CreateTime keeps its time of day through the round trip.
            Assert.Equal(new DateTime(2026, 5, 1, 8, 0, 0), model.CreateTime);
            Assert.Equal(300, records.GetModelByCache(first).ChangeScore);
            // 3000000000 is above the Int32 range; the cached model still reports 300.
            Sql("update ScoreChangeRecord set ChangeScore = 3000000000 where ID = " + first);
            Assert.Equal(300, records.GetModelByCache(first).ChangeScore);

            // The rows are read directly through Enterprise Library's default database, bypassing
            // the cache. DataTableToList must then carry the out-of-Int32 value into ChangeScore,
            // which the long array shows is 64-bit.
            DataSet rows = DatabaseFactory.CreateDatabase().ExecuteDataSet(CommandType.Text, "select * from ScoreChangeRecord order by ID");
            Assert.Equal(new long[] { 3000000000, -100 }, records.DataTableToList(rows.Tables[0]).Select(r => r.ChangeScore));
        }
    }

    public class SystemPlacardTests : TestBase
    {
        [Fact]
        public void Placard()
        {
            SystemPlacard placard = new SystemPlacard();
            // GetModel and Update take no key, so the placard is read and replaced without naming
            // a row.
            Assert.True(placard.Add(new SolroMex.Model.SystemPlacard { platformPlacard = "welcome", backstage1 = "b1", backstage2 = "b2" }));
            Assert.Equal("welcome", placard.GetModel().platformPlacard);
            Assert.True(placard.Update(new SolroMex.Model.SystemPlacard { platformPlacard = "closed tonight", backstage1 = "b1", backstage2 = "" }));
            SolroMex.Model.SystemPlacard model = placard.GetModel();
            Assert.Equal("closed tonight", model.platformPlacard);
            // An empty backstage2 reads back as an empty string, not null.
            Assert.Equal("", model.backstage2);
        }
    }
}
