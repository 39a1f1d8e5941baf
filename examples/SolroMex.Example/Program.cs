/*
 * Walks the BLL end to end. It recreates and seeds the example database, adds and reloads a member
 * and an operator, tries the operator login with a right and a wrong password, lists games and
 * prints a payment URL. Each later step reads rows that the seed or an earlier step wrote, so the
 * order matters.
 */
using System;
using System.IO;
using Microsoft.Practices.EnterpriseLibrary.Data;
using SolroMex.BLL;

namespace SolroMex.Example
{
    /// <summary>
    /// Does what a back-office page does: creates the BLL classes and calls them, here on the platform database stand-in.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // A new stand-in database with the rows of seed.sql.
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "platform-example.db"));
            Database db = DatabaseFactory.CreateDatabase();
            // The whole of seed.sql runs as one text command on the default configured database.
            db.ExecuteNonQuery(db.GetSqlStringCommand(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.sql"))));

            // Members here is the BLL class; the entity with the same name is reached as
            // Model.Members.
            Members members = new Members();
            members.Add(new Model.Members { UserID = 1001, belongsAgent = 1, totalUpScore = 5000, OtherOperator = "admin", RecommendUserName = "" });
            Model.Members member = members.GetModel(1001);
            Console.WriteLine("member {0}: agent {1}, up score {2}", member.UserID, member.belongsAgent, member.totalUpScore);

            Operator operators = new Operator();
            // Add returns the new operator's id, which GetModel then loads.
            int operatorId = operators.Add(new Model.Operator { ProxyId = 1, Account = "cashier", Password = "secret", RegDate = DateTime.Now, QuotaScore = 800, IsEnabled = true }, "127.0.0.1");
            Model.Operator op = operators.GetModel(operatorId);
            Console.WriteLine("operator {0}: {1}, quota {2}", op.OperatorId, op.Account, op.QuotaScore);

            int result;
            Model.ProxyOperator login = operators.ProxyOperatorLogin("cashier", "secret", "127.0.0.1", out result);
            Console.WriteLine("login cashier: code {0}, agent {1}", result, login.account);
            // The returned object is ignored, and only the out code is printed.
            operators.ProxyOperatorLogin("cashier", "wrong", "127.0.0.1", out result);
            Console.WriteLine("login with a wrong password: code {0}", result);

            foreach (Model.Game kind in new Game().GetListArray(1))
            {
                Console.WriteLine("game {0}: {1} ({2})", kind.KindID, kind.ComName, kind.ComProcess);
            }

            Console.WriteLine("pay URL: " + Buy.CreateBuyUrl("A1001", "10.00", "CNY", "金币", "", "", "http://localhost/back.aspx", "0", "", "", "1"));
        }
    }
}
