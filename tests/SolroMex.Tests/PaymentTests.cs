using System;
using System.Data;
using System.Linq;
using SolroMex.BLL;
using SolroMex.Model;
using Xunit;

namespace SolroMex.Tests
{
    /// <summary>
    /// Exercises the order, recharge and bank BLL classes against rows inserted with Sql.
    /// </summary>
    public class PaymentTests : TestBase
    {
        [Fact]
        public void PayOrdersAddListCountAndRead()
        {
            // ParentUserId 5 comes back as ProxyId below. User 172 only shows that another user's
            // orders stay out.
            Sql("insert into TUsers (UserID, UserName, ParentUserId) values (171, 'payer', 5); insert into TUsers (UserID, UserName) values (172, 'other')");
            BLL.PayOrder orders = new BLL.PayOrder();
            Assert.Equal(0, orders.AddPayOrder(171, "P-1", 0, 100, 10000, 1, "first"));
            Assert.Equal(0, orders.AddPayOrder(171, "P-2", 1, 50, 5000, 2, "second", "T-2"));
            orders.AddPayOrder(172, "P-3", 0, 10, 1000, 1, "other user");

            // 99 in the second slot takes orders of every kind. 0 keeps only P-1, the one added
            // with 0 in its third argument.
            DataSet all = orders.GetUserPayOrders(171, 99, 1, 10, "admin");
            Assert.Equal(2, all.Tables[0].Rows.Count);
            Assert.Equal(new[] { "P-1" }, orders.DataTableToList(orders.GetUserPayOrders(171, 0, 1, 10, "admin").Tables[0]).Select(o => o.OrderNo));
            // User 0 spans all users. orderType 2 matches only P-2, added with 2 in its sixth
            // argument.
            Assert.Single(orders.GetUserPayOrders(0, 99, 1, 10, "admin", orderType: 2).Tables[0].Rows.Cast<DataRow>());
            Assert.Contains("P-3", orders.GetUserPayOrders(0, 99, 1, 100, (DateTime?)null).Tables[0].Rows.Cast<DataRow>().Select(r => r["OrderNo"]));
            Assert.Equal(2, orders.StatisticUserPayOrders(171, (DateTime?)DateTime.Today.AddDays(-1)));
            Assert.Equal(0, orders.StatisticUserPayOrders(171, (DateTime?)DateTime.Today.AddDays(1)));
            DataRow sums = orders.StatisticUserPayOrders(171, 99, "admin").Tables[0].Rows[0];
            // P-3 belongs to 172 and is left out, giving 100 + 50 = 150 and 10000 + 5000 = 15000.
            Assert.Equal("2|150|15000", sums["OrderCount"] + "|" + sums["PayAmount"] + "|" + sums["GameAmount"]);

            var list = orders.GetPayOrders(171, null, 1, 1);
            Assert.Single(list);
            Model.PayOrder model = orders.GetModel(list[0].OrderId);
            Assert.Equal(5, model.ProxyId);
            Assert.Equal(list[0].OrderNo, model.OrderNo);
            Assert.Null(orders.GetModel(999));
            // An unknown user gives null, not an empty list.
            Assert.Null(orders.GetPayOrders(999, null, 1, 10));
        }

        [Fact]
        public void OnlineRechargeAndCards()
        {
            Sql("insert into AccountsInfo (UserID, GameID, Accounts) values (181, 1181, 'buyer'); insert into GameScoreInfo (UserID, Score) values (181, 0);"
                + "insert into GlobalShareConfig values (10); insert into LivCard (SerialID, Password, CardPrice) values ('C-1', 'cp', 300);"
                + "insert into TUsers (UserID, UserName, Password, BankPassword, ParentUserId) values (181, 'buyer', 'p', 'b', 5);");
            OnLinePayOrder online = new OnLinePayOrder();
            Assert.Equal("O-1", online.RequestOrder(1, 3, "buyer", "O-1", 0, 1, 500, "10.0.0.1"));
            Assert.Equal("O-2", online.RequestOrder(new Model.Treasure.OnlineOrder { OperUserID = 1, ShareID = 3, Accounts = "buyer", OrderID = "O-2", CardTotal = 1, OrderAmount = 70, IPAddress = "10.0.0.1" }));
            DataTable order = online.GetOnLinePayOrder("O-1").Tables[0];
            Assert.Equal(500, order.Rows[0]["OrderAmount"]);
            Assert.Equal(2, online.GetOnLinePayOrder().Tables[0].Rows.Count);

            // Nothing is credited until PayStatus is 2. The second call then adds the 500 ordered
            // to a Score of 0.
            Assert.Equal("", online.HandleRechargeSuccess("O-1", "10.0.0.1"));
            Sql("update OnLineOrder set PayStatus = 2 where OrderID = 'O-1'");
            Assert.Equal("充值成功", online.HandleRechargeSuccess("O-1", "10.0.0.1"));
            Assert.Equal(500L, Sql("select Score from GameScoreInfo where UserID = 181"));
            Assert.Equal(10, online.GetMinPayAmount());

            Exception bad = Assert.ThrowsAny<Exception>(() => online.FilledLivcard(1, "C-1", "wrong", "buyer", "10.0.0.1"));
            Assert.Equal("卡号或密码错误", bad.Message);
            // The 300 card lands on top of the 500 recharge: 800.
            Assert.Equal(800L, online.FilledLivcard(1, "C-1", "cp", "buyer", "10.0.0.1").Tables[0].Rows[0]["Score"]);

            TUsers user = online.GetGameUserInfo(181);
            Assert.Equal("buyer", user.UserName);
            Assert.Equal("5", user.AgentID);
            Assert.Equal(181, online.GetGameUserInfo(null, "buyer").UserID);
            // An unknown user yields an object with null fields, not null.
            Assert.Null(online.GetGameUserInfo(999).UserName);
        }

        [Fact]
        public void BankDepositWithdrawTransferAndRecords()
        {
            Sql("insert into AccountsInfo (UserID, GameID, Accounts, InsurePass) values (281, 1281, 'saver', 'ip1'); insert into AccountsInfo (UserID, GameID, Accounts, InsurePass) values (282, 1282, 'friend', 'ip2');"
                + "insert into GameScoreInfo (UserID, Score) values (281, 1000); insert into GameScoreInfo (UserID, Score) values (282, 0);"
                + "insert into LivCard (SerialID, Password, CardPrice) values ('A-1', 'ap', 50);");
            BLL.Treasure.GameInsure bank = new BLL.Treasure.GameInsure();
            // 600 moves from Score 1000 into InsureScore, leaving 400 and 600.
            Message<Model.Treasure.GameScoreInfo> saved = bank.InsureIn(281, 600, 0, "10.0.0.1", "save");
            Assert.True(saved.Success);
            Assert.Equal(400, saved.Data.Single().Score);
            Assert.Equal(600, saved.Data.Single().InsureScore);
            Assert.Equal("银行密码错误", Assert.ThrowsAny<Exception>(() => bank.InsureOut(281, "bad", 100, 0, "10.0.0.1", "take")).Message);
            Message<Model.Treasure.GameScoreInfo> taken = bank.InsureOut(281, "ip1", 100, 0, "10.0.0.1", "take");
            Assert.True(taken.Success);
            Assert.Equal(500, taken.Data.Single().Score);

            Message<bool> sent = bank.InsureTransfer(281, "ip1", 282, 200, 0, "10.0.0.1", "gift");
            Assert.True(sent.Success);
            // 500 is left in the bank after the withdrawal; minus the 200 sent, that is 300 for
            // 281 and 200 for 282.
            Assert.Equal("300|200", Sql("select (select InsureScore from GameScoreInfo where UserID = 281) || '|' || (select InsureScore from GameScoreInfo where UserID = 282)"));

            // Type 4 lists the transfers and the withdrawals (type 2), newest first.
            Sql("update RecordInsure set CollectDate = datetime(CollectDate, '+' || RecordID || ' seconds')");
            Assert.Equal(new long[] { 200, 100 }, bank.GetInsureTradeRecord(281, 4, 1, 5).Select(r => r.SwapScore));
            // Page 2 at one row a page holds only the older withdrawal.
            Assert.Equal(new long[] { 100 }, bank.GetInsureTradeRecord(281, 4, 2, 1).Select(r => r.SwapScore));
            Assert.Equal(new[] { 281 }, bank.GetInsureTradeRecordByRecive(282, 4, 1, 5).Select(r => r.SourceUserID));
            Assert.Empty(bank.GetInsureTradeRecordByRecive(282, 1, 1, 5));

            // A card worth 50 on a Score of 500.
            Assert.Equal(550L, bank.FilledLivcard(1, "A-1", "ap", "saver", "10.0.0.1").Tables[0].Rows[0]["Score"]);
            // A card can be used only once.
            Assert.ThrowsAny<Exception>(() => bank.FilledLivcard(1, "A-1", "ap", "saver", "10.0.0.1"));
        }
    }
}
