/*
 * Checks the portal business layer QPOtherBaseBll against the test database. Each test seeds
 * tables with raw SQL through TestBase.Sql, calls one group of portal methods, and checks the
 * returned DataSets and strings or reads rows back with Sql. Groups covered include settings with
 * their cache, news paging, roulette draws, account lookups, phone binding, registration and
 * profile edits, machine binding with bank moves, and prizes. The database file is deleted only
 * once, in TestBase's static constructor, so rows persist across tests and each test seeds its own
 * user IDs and account names.
 */
using System;
using System.Data;
using System.Linq;
using SolroMex.BLL;
using Xunit;

namespace SolroMex.Tests
{
    public class PortalTests : TestBase
    {
        private readonly QPOtherBaseBll portal = new QPOtherBaseBll();

        [Fact]
        public void SettingsByNameAndThroughTheCache()
        {
            // Three settings are seeded and no "Missing" row exists. The cache checks below depend
            // on these values being read once before the table is changed.
            Sql("insert into KIT_QP_System values ('SiteName', 'Lucky'); insert into KIT_QP_System values ('Notice', 'hello'); insert into KIT_QP_System values ('Dated', 'd1');");
            Assert.Equal("Lucky", portal.GetSystemSetValueByName("SiteName"));
            // A name with no row gives an empty string, not null.
            Assert.Equal("", portal.GetSystemSetValueByName("Missing"));
            Assert.Equal("hello", portal.GetSystemSetValueForCache("Notice"));
            // "Dated" goes into the cache with an absolute expiry about 300 ms ahead; "Notice"
            // uses the overload without an expiry.
            Assert.Equal("d1", portal.GetSystemSetValueForCache("Dated", DateTime.Now.AddMilliseconds(300)));
            // The update has no where clause, so every setting changes in the database while both
            // cached copies still hold the old values.
            Sql("update KIT_QP_System set SetValue = 'changed'");
            // Both reads still return the cached values, which shows the cache and not the table
            // answers them.
            Assert.Equal("hello", portal.GetSystemSetValueForCache("Notice"));
            Assert.Equal("d1", portal.GetSystemSetValueForCache("Dated"));
            // The 1500 ms sleep is well past the 300 ms expiry of "Dated", so that entry reloads
            // as "changed". "Notice" still reads "hello", so the default lifetime outlasts this
            // wait.
            System.Threading.Thread.Sleep(1500);
            Assert.Equal("changed", portal.GetSystemSetValueForCache("Dated"));
            Assert.Equal("hello", portal.GetSystemSetValueForCache("Notice"));
        }

        [Fact]
        public void NewsPagesAndClassFilter()
        {
            // Titles n1 to n4 get the second value 1, 2, 1, 1 and the fifth value 1, 1, 2, 1; the
            // filter asserts below are traced against these two positions.
            Sql("insert into News_Item values (1, 1, '2026-01-01', 'n1', 1, '', '', '', 1); insert into News_Item values (2, 2, '2026-01-02', 'n2', 1, '', '', '', 2);"
                + "insert into News_Item values (3, 1, '2026-01-03', 'n3', 2, '', '', '', 3); insert into News_Item values (4, 1, '2026-01-04', 'n4', 1, '', '', '', 4);");
            // Page 1 with size 2 gives n1 and n2, and page 2 gives n3 and n4, so rows come back in
            // insertion order.
            Assert.Equal(new[] { "n1", "n2" }, Column(portal.GetNewsList(1, 2), "Title"));
            Assert.Equal(new[] { "n3", "n4" }, Column(portal.GetNewsList(2, 2), "Title"));
            // Third argument 1 keeps the rows whose second value is 1: n1, n3 and n4.
            Assert.Equal(new[] { "n1", "n3", "n4" }, Column(portal.GetNewsList(1, 5, 1), "Title"));
            // Fourth argument 1 also requires a fifth value of 1, which drops n3 and leaves n1 and
            // n4.
            Assert.Equal(new[] { "n1", "n4" }, Column(portal.GetNewsList(1, 5, 1, 1), "Title"));
        }

        [Fact]
        public void RouletteListAndDraw()
        {
            Sql("insert into KIT_QP_Roulette values (1, 'gold', 100); insert into KIT_QP_Roulette values (2, 'silver', 10);");
            Assert.Equal(2, portal.GetRouletteList().Tables[0].Rows.Count);
            // With first argument 2, the drawn row is "silver", the prize seeded with ID 2. The
            // call also writes one RouletteRecord row for user 77.
            DataTable draw = portal.CalculateLuckDraw(2, 77, "10.0.0.1").Tables[0];
            Assert.Equal("silver", draw.Rows[0]["PrizeName"]);
            // SQLite's count comes back as a 64-bit value, hence 1L.
            Assert.Equal(1L, Sql("select count(*) from KIT_QP_RouletteRecord where UserID = 77"));
        }

        [Fact]
        public void AccountLookups()
        {
            // User 61 gets two logon rows and three game-score rows: two under NameID 5 and one
            // under NameID 6. User 62 has no Score value set.
            Sql("insert into AccountsInfo (UserID, GameID, Accounts, Score) values (61, 1061, 'lookup1', 500); insert into AccountsInfo (UserID, GameID, Accounts) values (62, 1062, 'lookup2');"
                + "insert into RecordLogon (UserID, ClientIP) values (61, '1.1.1.1'); insert into RecordLogon (UserID, ClientIP) values (61, '2.2.2.2');"
                + "insert into RecordGameScore (UserID, NameID, Score) values (61, 5, 10); insert into RecordGameScore (UserID, NameID, Score) values (61, 5, -4); insert into RecordGameScore (UserID, NameID, Score) values (61, 6, 7);");
            Assert.Equal("500", Column(portal.GetAccountScoreInfo("lookup1", 0), "Score").Single());
            Assert.Equal("lookup2", Column(portal.GetAccountScoreInfo(null, 62), "Accounts").Single());
            // A name and an ID that belong to different users return no rows, so when both are
            // given they must match the same account.
            Assert.Empty(Column(portal.GetAccountScoreInfo("lookup1", 62), "Accounts"));
            // GetUserSession returns the GameID as text and an empty string for an unknown user.
            Assert.Equal("1062", portal.GetUserSession(62));
            Assert.Equal("", portal.GetUserSession(99));
            Assert.Equal(2, portal.GetLogonRecord(61).Tables[0].Rows.Count);

            uint recordCount = 0;
            // With NameID 5, page 1 and size 1, recordCount holds all 2 matching rows while the
            // page holds just one.
            DataSet page = portal.GetGameRecord(61, 5, 7, 1, 1, ref recordCount);
            Assert.Equal(2u, recordCount);
            Assert.Single(page.Tables[0].Rows.Cast<DataRow>());
            // NameID 0 drops the game filter, so all 3 rows of user 61 are counted.
            portal.GetGameRecord(61, 0, 7, 1, 10, ref recordCount);
            Assert.Equal(3u, recordCount);
        }

        [Fact]
        public void PhoneVerificationAndBinding()
        {
            Sql("insert into AccountsInfo (UserID, GameID, Accounts) values (71, 1071, 'phone1')");
            Assert.Equal(0, portal.CheckSendPhoneMsg(71, "13800000001", 1, "t"));
            // Records code 4321 for this user, phone and type; the checks below must use the same
            // three values.
            Assert.Equal(1, portal.RecordSendPhoneMsg(71, "13800000001", "4321", 1, "10.0.0.1"));
            Assert.True(portal.CheckVerifyCode(71, "13800000001", "4321", 1));
            // A different code for the same phone is rejected.
            Assert.False(portal.CheckVerifyCode(71, "13800000001", "0000", 1));
            // Binding with the recorded code returns 0 and stores the number in SafeMobile.
            Assert.Equal(0, portal.BandingPhone(71, "13800000001", "4321", 1, "t"));
            Assert.Equal("13800000001", Sql("select SafeMobile from AccountsInfo where UserID = 71"));
        }

        [Fact]
        public void RegistrationAndProfile()
        {
            Assert.Equal(0, portal.ClientUserRegister("newbie", "pw1", "", 1, "10.0.0.1", "M1"));
            Assert.Equal(0, portal.ClientUserRegister("second", "pw2", "", 0, "10.0.0.1", "M2"));
            // Registering an existing account name throws. ThrowsAny is used because only the
            // message, not the exception type, is pinned.
            Exception taken = Assert.ThrowsAny<Exception>(() => portal.ClientUserRegister("newbie", "x", "", 0, "10.0.0.1", "M3"));
            Assert.Equal("帐号已存在", taken.Message);
            // Convert is needed because SQLite returns the UserID as a 64-bit value.
            int userId = Convert.ToInt32(Sql("select UserID from AccountsInfo where Accounts = 'newbie'"));

            Assert.Equal("0", portal.ModifyIndividual(userId, "pw1", 0, "Nick", "hi", "Zhang San", "12345", "13900000000", "10.0.0.1"));
            Assert.Equal("Nick", Sql("select NickName from AccountsInfo where UserID = " + userId));
            portal.ModifyUserFace(userId, 12);
            Assert.Equal(12, Sql("select FaceID from AccountsFace where UserID = " + userId));
            // The last argument selects the password: 1 writes LogonPass and 2 writes InsurePass,
            // as the concatenated read on the next lines shows.
            Assert.Equal("0", portal.ModifyPassword(userId, "pw1", "new1", "10.0.0.1", 1));
            Assert.Equal("0", portal.ModifyPassword(userId, "pw1", "bank1", "10.0.0.1", 2));
            // In SQLite, `||` concatenates strings, so both passwords are checked in one scalar
            // read.
            Assert.Equal("new1|bank1", Sql("select LogonPass || '|' || InsurePass from AccountsInfo where UserID = " + userId));
            portal.UserFeedback(userId, "bug", "the lobby froze", "13900000000");
            Assert.Equal("the lobby froze", Sql("select UserSuggest from UserFeedback where UserID = " + userId));
        }

        [Fact]
        public void MachineBindingAndBank()
        {
            Sql("insert into AccountsInfo (UserID, GameID, Accounts, LogonPass, InsurePass) values (91, 1091, 'bank1', 'lp', 'ip'); insert into GameScoreInfo (UserID, Score) values (91, 1000);");
            // MoorMachine is called with last argument 0 and then 1; after the pair, the account's
            // MoorMachine column reads false.
            Assert.Equal("0", portal.MoorMachine(91, "lp", "10.0.0.1", "PC-1", 0));
            Assert.Equal("0", portal.MoorMachine(91, "lp", "10.0.0.1", "PC-1", 1));
            Assert.Equal(false, Sql("select MoorMachine from AccountsInfo where UserID = 91"));

            // Type 1 saves 300 without the bank password and type 2 takes 100 with "ip". The score
            // goes 1000 - 300 + 100 = 800 and the bank goes 300 - 100 = 200.
            Assert.Equal("0", portal.UserSaveOrTakeScore(91, 300, "10.0.0.1", "PC-1", null, 1));
            Assert.Equal("0", portal.UserSaveOrTakeScore(91, 100, "10.0.0.1", "PC-1", "ip", 2));
            Assert.Equal("800|200", Sql("select Score || '|' || InsureScore from GameScoreInfo where UserID = 91"));
        }

        [Fact]
        public void Prizes()
        {
            Sql("insert into QP_PresentGold_PrizeModel values (1, 'phone', 5000, 3); insert into QP_PresentGold_PrizeModel values (2, 'cup', 100, 9);");
            // The prize model is looked up by its first seeded value, so ID 2 gives "cup". The
            // exchange list returns both prizes.
            Assert.Equal(new[] { "cup" }, Column(portal.GetPrizeModel(2), "PrizeName"));
            Assert.Equal(2, portal.GetExchangePrizeList().Tables[0].Rows.Count);
        }
    }
}
