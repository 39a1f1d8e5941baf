/*
 * Exercises the Members and ProxyInfo business classes against the platform database. Each test
 * builds a small agent tree with Tree, looks ids up through the same classes, seeds extra rows
 * through the Sql helper and checks results through Column and Count. The members and agents
 * fields are fresh for each test, since xUnit creates a class instance per test, while the data
 * persists in the database. Every tree therefore uses its own name prefix, and tests that read
 * whole tables either filter to their own ids or compare against a value read first.
 */
using System;
using System.Data;
using System.Linq;
using SolroMex.BLL;
using Xunit;

namespace SolroMex.Tests
{
    public class AgentTests : TestBase
    {
        private readonly Members members = new Members();
        private readonly ProxyInfo agents = new ProxyInfo();

        /// <summary>
        /// Reads the first cell of the first table, which is where the paged list methods called
        /// with a trailing 1 return their total row count.
        /// </summary>
        private static int Count(DataSet set)
        {
            return Convert.ToInt32(set.Tables[0].Rows[0][0]);
        }

        /// <summary>
        /// A top agent with one sub-agent and two game users under the top agent; gives the top agent's id.
        /// </summary>
        private int Tree(string prefix)
        {
            // Add returns 0 on success; the top agent starts with score 1000 and the sub-agent
            // with 200, the figures the later score traces start from.
            Assert.Equal(0, agents.Add(prefix + "top", "pw", "Top", "139", "1", 50, 1000, 0, "10.0.0.1", 1));
            // Add gives only a status, so the new id is read back by account.
            int top = agents.GetModel(prefix + "top").ProxyID;
            Assert.Equal(0, agents.Add(prefix + "sub", "pw2", "Sub", "138", "2", 30, 200, top, "10.0.0.1"));
            // Both game users hang directly under the top agent, so the sub-agent starts with no
            // members.
            Assert.Equal(0, members.AddMemberToGameUser(prefix + "u1", "p1", "", "137", "3", 0, top, "10.0.0.2", "One", "admin", "PC1"));
            Assert.Equal(0, members.AddMemberToGameUser(prefix + "u2", "p2", "", "136", "4", 1, top, "10.0.0.2", "Two", "admin", "PC2"));
            return top;
        }

        private int User(string name)
        {
            return members.GetGameUserInfo(name).UserID;
        }

        [Fact]
        public void GameUserAccountsRunByAgents()
        {
            int top = Tree("j12");
            int sub = agents.GetModel("j12sub").ProxyID;
            int u1 = User("j12u1"), u2 = User("j12u2");

            // One call changes password, real name and bank password; each is read back through a
            // different lookup (by id, by name, through GetModelInfo) to show that all of them see
            // the change.
            Assert.Equal(0, members.ModifyMemberToGameUser(top, u1, "new", "One Renamed", "135", "5", 0, "10.0.0.2", "admin", "bank"));
            Assert.Equal("new", members.GetGameUserInfo(u1).Password);
            Assert.Equal("bank", members.GetGameUserInfo("j12u1").BankPassword);
            Assert.Equal("One Renamed", Column(members.GetModelInfo(u1), "RealName").Single());
            Assert.Equal("j12u2", Column(members.GetModelInfo(0, "j12u2"), "UserName").Single());
            // Page 1 of size 10 for the top agent lists both users in creation order, and the same
            // call with a trailing 1 gives the count 2.
            Assert.Equal(new[] { "j12u1", "j12u2" }, Column(members.GetMemberList(top, null, 0, 1, 10), "UserName"));
            Assert.Equal(2, Count(members.GetMemberList(top, null, 0, 1, 10, 1)));

            // Freezing with 1 makes u2 the only row under the nullity: 1 filter, and freezing with
            // 0 empties that list again.
            Assert.Equal(0, members.FreezeGameUser(top, u2, 1, "10.0.0.2", "admin"));
            Assert.Equal(new[] { "j12u2" }, Column(members.GetMemberList(top, null, 0, 1, 10, nullity: 1), "UserName"));
            Assert.Equal(0, members.FreezeGameUser(top, u2, 0, "10.0.0.2", "admin"));
            Assert.Empty(Column(members.GetMemberList(top, null, 0, 1, 10, nullity: 1), "UserName"));
            // The lock is planted with plain SQL, and UnlockMathine must clear it back to 0.
            Sql("update TUsers set MachineLocked = 1 where UserID = " + u1);
            Assert.Equal(0, members.UnlockMathine(top, u1, "10.0.0.2", "admin"));
            Assert.Equal(0, Sql("select MachineLocked from TUsers where UserID = " + u1));

            // Transfer trace: u1 starts at 500 and moves 200 to u2, leaving 500 - 200 = 300 and u2
            // at 200, with u2's Gold untouched at 0.
            Sql("update TUsers set GameScore = 500 where UserID = " + u1);
            Assert.Equal(0, members.TransMemberScore(u1, u2, 200, "10.0.0.2", "admin"));
            Assert.Equal(300, members.GetGameUserScore(u1).Score);
            Assert.Equal(200, members.GetGameUserScore(u2).Score);
            Assert.Equal(0, members.GetGameUserScore(u2).Gold);
        }

        [Fact]
        public void MemberReports()
        {
            int top = Tree("j13");
            int u1 = User("j13u1"), u2 = User("j13u2");
            // Seeds tax rows (u1: 5 and 7, u2: 1), three game records (two of them in game 3) and
            // one score lock for u1 on server 30.
            Sql("insert into RecordUserTax (UserID, TaxScore) values (" + u1 + ", 5); insert into RecordUserTax (UserID, TaxScore) values (" + u1 + ", 7); insert into RecordUserTax (UserID, TaxScore) values (" + u2 + ", 1);"
                + "insert into RecordGameScore (UserID, NameID, Score) values (" + u1 + ", 3, 40); insert into RecordGameScore (UserID, NameID, Score) values (" + u2 + ", 3, -10); insert into RecordGameScore (UserID, NameID, Score) values (" + u2 + ", 4, 5);"
                + "insert into GameScoreLocker (UserID, KindID, ServerID) values (" + u1 + ", 3, 30);");
            // The call fixes no row order for u1's taxes, so both sides are sorted before
            // comparing.
            Assert.Equal(new[] { "7", "5" }.OrderBy(x => x), Column(members.GetUserTaxList(u1, 1, 10), "TaxScore").OrderBy(x => x));
            Assert.Equal(2, Count(members.GetUserTaxList(u1, 1, 10, 1)));
            // The agent-level tax list sums per user: u1 gives 5 + 7 = 12 and u2 gives 1.
            Assert.Equal(new[] { "12", "1" }, Column(members.GetProxyTaxList(top, 1, 10), "TaxScore"));

            // u1 gets 100 and sends 30 to u2; u1's own score log shows -30, and the log asked for
            // through the top agent shows the matching 30.
            Sql("update TUsers set GameScore = 100 where UserID = " + u1);
            members.TransMemberScore(u1, u2, 30, "10.0.0.2", "admin");
            Assert.Equal(new[] { "-30" }, Column(members.GetUserScoreList(u1, 0, 1, 10), "ChangeScore"));
            Assert.Equal(new[] { "30" }, Column(members.GetUserScoreList(0, 1, 1, 10, 0, top), "ChangeScore"));

            DateTime from = DateTime.Now.AddDays(-1), to = DateTime.Now.AddDays(1);
            // All three seeded records fall in the window from yesterday to tomorrow; filtering by
            // name j13u2 and game 3 leaves its one -10 row.
            Assert.Equal(3, members.GetUserGameRecord(top, 0, 0, null, 0, from, to, 1, 10).Tables[0].Rows.Count);
            Assert.Equal(new[] { "-10" }, Column(members.GetUserGameRecord(top, 0, 0, "j13u2", 3, from, to, 1, 10), "Score"));
            Assert.Equal(3, members.GetUserGameRecordCount(top, 0, 0, null, 0, from, to, 1, 10, 1));
            // Only u1 holds a score lock, so the list has one row, on server 30.
            Assert.Equal(new[] { "30" }, Column(members.GetGameScoreLocker(top, 1, 10), "ServerID"));

            // With no name filter both members appear; with j13u2 only that one does.
            Assert.Equal(new[] { "j13u1", "j13u2" }, Column(members.GetMemberStat(top, 1, null, 0, 0, -1), "UserName"));
            Assert.Equal(new[] { "j13u2" }, Column(members.GetMemberStat(top, 1, "j13u2", 0, 0, -1), "UserName"));
        }

        [Fact]
        public void Rankings()
        {
            int top = Tree("j14");
            int u1 = User("j14u1"), u2 = User("j14u2");
            // u1 gets 900 and is marked a robot, u2 gets 100 plus 50 in InsureScore, and only u2's
            // win stat row is given an explicit 2020 UpdateTime.
            Sql("update TUsers set GameScore = 900, IsRobot = 1 where UserID = " + u1 + "; update TUsers set GameScore = 100, InsureScore = 50 where UserID = " + u2 + ";"
                + "insert into TUserInfoStat (UserId, WinScore) values (" + u1 + ", 80); insert into TUserInfoStat (UserId, WinScore, UpdateTime) values (" + u2 + ", -20, '2020-01-01');");
            Assert.Equal(new[] { "j14u1" }, Column(members.GetMemberRank(1, top, DateTime.Now.AddDays(-1)), "UserName"));
            Assert.Equal(new[] { "j14u2" }, Column(members.GetMemberRank(0, top, DateTime.Now), "UserName"));

            DataTable scores = members.GetScoreRanking().Tables[0];
            DataRow first = scores.Rows.Cast<DataRow>().First(r => Convert.ToInt32(r["UserId"]) == u1);
            Assert.Equal("j14u1", first["UserName"]);
            // In the score ranking u1 appears under its user name, while u2 appears as "ID"
            // followed by its id.
            Assert.Equal("ID" + u2, scores.Rows.Cast<DataRow>().First(r => Convert.ToInt32(r["UserId"]) == u2)["UserName"]);
            // With u2's id passed, its score reads 100 + 50 = 150, compared as a long.
            Assert.Equal(150L, Convert.ToInt64(members.GetScoreRanking(u2).Tables[0].Rows.Cast<DataRow>().First(r => Convert.ToInt32(r["UserId"]) == u2)["Score"]));

            // The win ranking is filtered to this test's two ids so that other rows cannot affect
            // the order; u1 (80) comes before u2 (-20).
            Assert.Equal(new[] { u1.ToString(), u2.ToString() }, Column(members.GetWinRanking(), "UserId").Where(id => id == u1.ToString() || id == u2.ToString()));
            Assert.Equal(new[] { u1.ToString() }, Column(members.GetWinRanking(0, 1), "UserId").Where(id => id == u1.ToString() || id == u2.ToString()));
            // Passing u2's id gives its own row, whose column is read as winScore.
            Assert.Equal(new[] { "-20" }, Column(members.GetWinRanking(u2), "winScore"));
        }

        [Fact]
        public void GameControlAndPayOrderReview()
        {
            int top = Tree("j15");
            int u1 = User("j15u1");
            // The second control for u1 replaces the first: the list holds one row with -100, and
            // the count form gives 1.
            Assert.Equal(0, members.UserGameControl(top, u1, 5000, "10.0.0.1", 3, 30));
            Assert.Equal(0, members.UserGameControl(top, u1, -100, "10.0.0.1"));
            Assert.Equal(new[] { "-100" }, Column(members.GetUserGameControl(top, 0, 0, 1, 10), "ControlValue"));
            Assert.Equal(1, Count(members.GetUserGameControl(top, u1, 0, 1, 10, 1)));

            // The order is added through the PayOrder business class, and its id is then found by
            // the order number R-1.
            new BLL.PayOrder().AddPayOrder(u1, "R-1", 0, 10, 1000, 1, "review");
            long orderId = Convert.ToInt64(Sql("select OrderId from PayOrder where OrderNo = 'R-1'"));
            // Review on the member side sets OrderStatus 1; review on the agent side with status 3
            // overrides it and stores the remark as CancelRemark.
            Assert.Equal(0, members.DealWithPayOrder(top, (int)orderId, "ok", "10.0.0.1"));
            Assert.Equal(1, new BLL.PayOrder().GetModel(orderId).OrderStatus);
            Assert.Equal(0, agents.DealWithPayOrder(top, (int)orderId, 3, "refused", "10.0.0.1", "admin"));
            Assert.Equal("refused", new BLL.PayOrder().GetModel(orderId).CancelRemark);
            Assert.Equal(3, new BLL.PayOrder().GetModel(orderId).OrderStatus);
        }

        [Fact]
        public void AgentRecordsLoginAndSessionKey()
        {
            int top = Tree("j21");
            int sub = agents.GetModel("j21sub").ProxyID;
            // The max id is at least the newest sub-agent's, and Exists answers both by id and by
            // account.
            Assert.True(agents.GetMaxId() >= sub);
            Assert.True(agents.Exists(top));
            Assert.False(agents.Exists(999999));
            Assert.True(agents.Exists("j21sub"));
            Assert.False(agents.Exists("nobody"));

            // The model read by id reports the parent, the starting score 200 and level 2 for a
            // sub-agent.
            Model.ProxyInfo model = agents.GetModel(sub);
            Assert.Equal(top, model.belongsAgent);
            Assert.Equal(200, model.score);
            Assert.Equal(2, model.ProxyLevel);
            Assert.Equal("j21sub", agents.GetProxyAccount(sub));
            Assert.Equal("Sub", agents.GetModelByCache(sub).name);
            Assert.Equal(0, agents.Update(sub, "pw3", "Sub Renamed", "130", "9", 40, "10.0.0.3", "admin", 1, "bank"));
            Assert.Equal("Sub Renamed", agents.GetModel(sub).name);
            // Looking up by account and password finds the new password pw3 and gives null for the
            // old pw2.
            Assert.Equal("bank", agents.GetModel("j21sub", "pw3").BankPassword);
            Assert.Null(agents.GetModel("j21sub", "pw2"));
            // GetModelByCache still gives the name read before Update, while GetModel already
            // gives the new one.
            Assert.Equal("Sub", agents.GetModelByCache(sub).name);
            Assert.Equal(new[] { "j21sub" }, agents.DataTableToList(agents.GetProxyList(top, null, 0, 1, 10).Tables[0]).Select(a => a.account));

            int result;
            // A wrong password gives null and result 1; the right one gives result 0 and marks the
            // agent online until ProxyLoginOut.
            Assert.Null(agents.ProxyLogin("j21sub", "bad", "10.0.0.4", out result));
            Assert.Equal(1, result);
            Model.ProxyInfo login = agents.ProxyLogin("j21sub", "pw3", "10.0.0.4", out result);
            Assert.Equal(0, result);
            Assert.True(login.isOnLine);
            agents.ProxyLoginOut(sub);
            Assert.False(agents.GetModel(sub).isOnLine);

            // Caching a second session key for an account replaces the first, and an unknown
            // account matches no key.
            agents.UserLoginCacheSession("j21sub", "session-1");
            Assert.True(agents.GetUserLoginKey("j21sub", "session-1"));
            agents.UserLoginCacheSession("j21sub", "session-2");
            Assert.False(agents.GetUserLoginKey("j21sub", "session-1"));
            Assert.True(agents.GetUserLoginKey("j21sub", "session-2"));
            Assert.False(agents.GetUserLoginKey("nobody", "session-2"));
            // 2000 accounts are cached in parallel and then all checked, so concurrent writes to
            // the session store must not lose entries.
            System.Threading.Tasks.Parallel.For(0, 2000, i => agents.UserLoginCacheSession("j21c" + i, "s" + i));
            Assert.True(Enumerable.Range(0, 2000).All(i => agents.GetUserLoginKey("j21c" + i, "s" + i)));

            // Delete gives true once and false when the agent is already gone.
            Assert.True(agents.Delete(sub));
            Assert.False(agents.Delete(sub));
        }

        [Fact]
        public void AgentTreeAndScores()
        {
            int top = Tree("j22");
            int sub = agents.GetModel("j22sub").ProxyID;
            // Both id lookups from the top give the top itself followed by the sub-agent; from the
            // sub-agent only itself.
            Assert.Equal(new[] { top, sub }, agents.GetAllProxyId(top));
            Assert.Equal(new[] { top, sub }, agents.GetAllSubProxyId(top));
            Assert.Equal(new[] { sub }, agents.GetAllProxyId(sub));

            // Transfer trace: top 1000 - 300 = 700 and sub 200 + 300 = 500; the operation log
            // shows -300 on the giver and 300 on the receiver, and the count form for top gives 1.
            Assert.Equal(0, agents.TransProxyScore(top, sub, 300, "10.0.0.1", "admin"));
            Assert.Equal(700, agents.GetModel(top).score);
            Assert.Equal(500, agents.GetModel(sub).score);
            Assert.Equal(new long[] { -300 }, agents.GetTotalScoreByOperate(top).Select(r => r.ChangeScore));
            Assert.Equal(new[] { "300" }, Column(agents.GetOperatorScoreList(sub, true, 1, 10), "F_ChangeScore"));
            Assert.Equal(new[] { "-300" }, Column(agents.GetOperatorScoreList(top, true, 1, 10, 0, 1), "F_ChangeScore"));
            Assert.Equal(1, Count(agents.GetOperatorScoreList(top, true, 1, 10, 1, 1)));

            // Bonus trace: SendBonus pays the sub-agent's pending tax of 40, so sub goes 500 + 40
            // = 540 with allTax 40, and the stat list below shows the top at 700 - 40 = 660.
            Sql("update ProxyInfo set F_TmpTax = 40 where ProxyId = " + sub);
            Assert.Equal(0, agents.SendBonus(top, sub, "10.0.0.1"));
            Model.ProxyInfo paid = agents.GetModel(sub);
            Assert.Equal(540, paid.score);
            Assert.Equal(40, paid.allTax);

            // Freezing the sub with state 1 makes it the only row of the nullity: 1 list.
            Assert.Equal(0, agents.FreezeProxy(sub, 0, 1, "10.0.0.1"));
            Assert.True(agents.GetModel(sub).freezeState);
            Assert.Single(agents.GetProxyList(top, null, 0, 1, 10, nullity: 1).Tables[0].Rows.Cast<DataRow>());

            // With no name and -1 the stat lists top then sub; naming j22sub or passing 1 narrows
            // it to the sub-agent.
            DataTable stat = agents.GetProxyStat(top, null, 0, -1).Tables[0];
            Assert.Equal(new[] { "660", "540" }, stat.Rows.Cast<DataRow>().Select(r => r["F_Score"].ToString()));
            Assert.Equal(new[] { "j22sub" }, Column(agents.GetProxyStat(top, "j22sub", 0, -1), "F_Account"));
            Assert.Equal(new[] { "j22sub" }, Column(agents.GetProxyStat(top, null, 0, 1), "F_Account"));
            // The statics count one sub-agent and the two game users.
            DataRow statics = agents.GetProxyStatics(top).Tables[0].Rows[0];
            Assert.Equal("1|2", statics["SubProxyCount"] + "|" + statics["MemberCount"]);

            // The two ProxyScoreOperateType rows come back as transfer then bonus, the reverse of
            // insertion order, and the Other row is left out.
            Sql("insert into SysDict values ('ProxyScoreOperateType', 2, 'bonus'); insert into SysDict values ('ProxyScoreOperateType', 1, 'transfer'); insert into SysDict values ('Other', 3, 'x');");
            Assert.Equal(new[] { "transfer", "bonus" }, Column(agents.GetOperateTypeList(), "F_ItemName"));
        }

        [Fact]
        public void AgentLevels()
        {
            int top = Tree("j23");
            // Level counts are measured from the value read first rather than from a fixed number.
            int before = agents.GetMaxProxyLevel();
            // Each AddProxyLevel adds one level named "Level " plus its number; deleting the
            // highest level lowers the max by one, and an unknown level gives an empty name.
            Assert.True(agents.AddProxyLevel(top));
            Assert.True(agents.AddProxyLevel(top));
            Assert.Equal(before + 2, agents.GetMaxProxyLevel());
            Assert.Equal("Level " + (before + 1), agents.GetProxyLevelNameById(before + 1));
            // The new level's row id is read by plain SQL so that it can be renamed Gold and later
            // deleted.
            int id = Convert.ToInt32(Sql("select F_ID from ProxyLevel where F_ProxyLevel = " + (before + 2)));
            Assert.True(agents.UpdateProxyLevel(top, id, "Gold"));
            Assert.Equal("Gold", agents.GetProxyLevelNameById(before + 2));
            Assert.Equal(before + 2, agents.GetProxyLevel().Tables[0].Rows.Count);
            Assert.True(agents.DeleteProxyLevel(top, id));
            Assert.Equal(before + 1, agents.GetMaxProxyLevel());
            Assert.Equal("", agents.GetProxyLevelNameById(999));
        }

        [Fact]
        public void AgentReports()
        {
            int top = Tree("j24");
            int sub = agents.GetModel("j24sub").ProxyID;
            int u1 = User("j24u1"), u2 = User("j24u2");
            // A third user under the sub-agent, so the reports can tell the top agent's direct
            // members apart from those further down.
            Assert.Equal(0, members.AddMemberToGameUser("j24u3", "p3", "", "", "", 0, sub, "10.0.0.2", "", "admin", ""));
            int u3 = User("j24u3");
            // Seeds taxes (u1: 5 and 7, u3: 9), one game result each for u1 and u2, two rooms and
            // one control row for room 30.
            Sql("insert into RecordUserTax (UserID, TaxScore) values (" + u1 + ", 5); insert into RecordUserTax (UserID, TaxScore) values (" + u1 + ", 7); insert into RecordUserTax (UserID, TaxScore) values (" + u3 + ", 9);"
                + "insert into RecordGameScore (UserID, NameID, Score) values (" + u1 + ", 3, 40); insert into RecordGameScore (UserID, NameID, Score) values (" + u2 + ", 3, -10);"
                + "insert into GameServerInfo values (30, 'Room A', 1); insert into GameServerInfo values (31, 'Room B', 2); insert into ServerControl values (30, 1, 0, 1000, 2);");

            // The detail lists u1's 5 and 7 (sorted, since their order is not fixed); with u1 and
            // the flag true it gives their sum, 12.
            Assert.Equal(new[] { "5", "7" }, Column(agents.GetSendBounsDetail(top, null, null, null, false, 1, 10), "TaxScore").OrderBy(x => x));
            Assert.Equal(new[] { "12" }, Column(agents.GetSendBounsDetail(top, u1, null, null, true, 1, 10), "TaxScore"));
            // The profit list shows 9, the tax of u3 under the sub-agent.
            Assert.Equal(new[] { "9" }, Column(agents.GetProxyProfitList(top, null, null, 0, null, 0, 1, 10), "Profit"));
            // Win/lost per member lists u1's 40 then u2's -10, and the trailing 0, 2 narrows the
            // list to -10.
            Assert.Equal(new[] { "40", "-10" }, Column(agents.GetMemberWinLostScoreList(top, null, null, 0, null, 0, 1, 10), "WinLostScore"));
            Assert.Equal(new[] { "-10" }, Column(agents.GetMemberWinLostScoreList(top, null, null, 0, null, 0, 1, 10, 0, 2), "WinLostScore"));

            // ExecPlan(0) fills member counts: two direct users for the top agent and one active
            // member for the sub-agent. ExecPlan(1) sets the top agent's pending tax to u1's 5 + 7
            // = 12, without u3's 9.
            agents.ExecPlan(0);
            Assert.Equal(2, agents.GetModel(top).members);
            Assert.Equal(1, agents.GetModel(sub).activeMembers);
            agents.ExecPlan(1);
            Assert.Equal(12, agents.GetModel(top).tmpTax);

            // Both rooms are listed by name; passing room 30 gives its control row, whose base
            // reads 1000.
            Assert.Equal(new[] { "Room A", "Room B" }, Column(agents.GetGameRoomControl(), "ServerName"));
            Assert.Equal("1000", Column(agents.GetGameRoomControl(30), "base").Single());
        }

        [Fact]
        public void Marquee()
        {
            // Three marquees, two from creator 25 and one from 26; the list for 25 sorted by ID
            // gives both of its own, and a page of one sorted ID DESC within a one-day window
            // gives the latest.
            agents.SendMarquee(new Model.Marquee { SendCounts = 1, MType = 1, Ip = "10.0.0.1", CreateUserId = 25, Content = "first" });
            agents.SendMarquee(new Model.Marquee { SendCounts = 1, MType = 1, Ip = "10.0.0.1", CreateUserId = 25, Content = "second" });
            agents.SendMarquee(new Model.Marquee { SendCounts = 1, MType = 1, Ip = "10.0.0.1", CreateUserId = 26, Content = "other" });
            Assert.Equal(new[] { "first", "second" }, Column(agents.GetMarqueeList(25, null, null, 1, 10, 0, "ID"), "F_Content"));
            Assert.Equal(new[] { "second" }, Column(agents.GetMarqueeList(25, DateTime.Now.AddDays(-1), DateTime.Now.AddDays(1), 1, 1, 0, "ID DESC"), "F_Content"));
            Assert.Equal(2, Count(agents.GetMarqueeList(25, null, null, 1, 10, 1)));
        }
    }
}
