/*
 * Tests the subscriber account jobs against the Subscribers table in MarketMonitor. The jobs cover
 * creating an account, reading it back, updating contact data, changing the password, extending a
 * subscription and listing users near expiry. Each case clears the table, creates its users
 * through CreateNewAccount, and reads them back through detail jobs whose lines split on ';'.
 * Expirations are compared as month ends from MonthEnd. Some cases set ExpirationDate directly in
 * SQL to place a user a known number of days away.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using static ValteVex.Tests.Host;

namespace ValteVex.Tests
{
    public class SubscriberTests
    {
        const string MM = "MarketMonitor";
        /// <summary>
        /// The 24 contact fields; the detail line puts the first 23 before the dates and Comment
        /// after them.
        /// </summary>
        static readonly string[] Contact = { "CompanyName", "TypeOfBusiness", "ContactFirstName", "ContactLastName", "BillingCompanyName", "BillingContactName", "BillingStreetAddress",
            "BillingAddress2", "BillingCity", "BillingState", "BillingZip", "BillingCountry", "ShippingCompanyName", "ShippingContactName", "ShippingStreetAddress", "ShippingAddress2",
            "ShippingCity", "ShippingState", "ShippingZip", "ShippingCountry", "Phone", "Fax", "Email", "Comment" };

        /// <summary>
        /// Goes to the first of d's month, forward a month and back a day, so any day of a 31-day
        /// month gives the 31st.
        /// </summary>
        static string MonthEnd(DateTime d) => new DateTime(d.Year, d.Month, 1).AddMonths(1).AddDays(-1).ToString("M/d/yyyy");

        /// <summary>
        /// Fills each contact field with its own name plus the user, so a value stored in the wrong
        /// column shows in the compare.
        /// </summary>
        static bool Create(string user, int months)
        {
            var args = new List<(string, object)> { ("UserName", user), ("Password", "pw1") };
            args.AddRange(Contact.Select(c => (c, (object)(c + " of " + user))));
            args.AddRange(new (string, object)[] { ("MonthExtension", months), ("NumberOfCopy", 2), ("SubscriberType", 3) });
            return bool.Parse(Post("CreateNewAccount", args.ToArray()));
        }

        /// <summary>
        /// Index 1 skips the header; ElementAtOrDefault gives null when the user is missing.
        /// </summary>
        static string Detail(string user) => Lines(Post("GetUserDetailfromDBOnlyByName", ("Username", user))).ElementAtOrDefault(1);

        static void Clear() => Sql(MM, "DELETE FROM Subscribers");

        [Fact]
        public void CreateNewAccountStoresTheAccountExpiringAtAMonthEnd()
        {
            Clear();
            Assert.True(Create("ann", 2));
            string today = DateTime.Now.ToString("M/d/yyyy");
            // The detail line is user, password, 23 contact fields, today, the month end two
            // months on, copy count 2, Comment and type 3.
            Assert.Equal("ann;pw1;" + string.Join(";", Contact.Take(23).Select(c => c + " of ann")) + ";" + today + ";" + MonthEnd(DateTime.Now.AddMonths(2)) + ";2;Comment of ann;3", Detail("ann"));
            Assert.True(bool.Parse(Post("DoesUserNameExist", ("Username", "ann"))));
            Assert.False(bool.Parse(Post("DoesUserNameExist", ("Username", "bob"))));
        }

        [Fact]
        public void UserDetailNeedsTheRightPassword()
        {
            Clear();
            Create("cid", 1);
            Assert.StartsWith("cid;pw1;CompanyName of cid;", Lines(Post("GetUserDetailfromDB", ("Username", "cid"), ("Password", "pw1")))[1]);
            // A wrong password gives only the header line, as does an unknown name below.
            Assert.Single(Lines(Post("GetUserDetailfromDB", ("Username", "cid"), ("Password", "wrong"))));
            Assert.Single(Lines(Post("GetUserDetailfromDBOnlyByName", ("Username", "nobody"))));
        }

        [Fact]
        public void UpdateExistAccountOverwritesEveryContactColumn()
        {
            Clear();
            Create("dee", 1);
            var args = new List<(string, object)> { ("UserName", "dee") };
            // Fax is sent empty and read back empty, so an empty value overwrites the stored one.
            args.AddRange(Contact.Select(c => (c, (object)(c == "Fax" ? "" : "new " + c))));
            args.Add(("SubscriberType", 5));
            Assert.True(bool.Parse(Post("UpdateExistAccount", args.ToArray())));
            string[] fields = Detail("dee").Split(';');
            // Fields 2 to 24 are the contact columns; the last two are Comment and the new type 5.
            Assert.Equal(Contact.Take(23).Select(c => c == "Fax" ? "" : "new " + c), fields.Skip(2).Take(23));
            Assert.Equal(new[] { "new Comment", "5" }, fields.Skip(fields.Length - 2));
            // A zip code too long for its column fails the update, and its connection is given back.
            args[Contact.ToList().IndexOf("BillingZip") + 1] = ("BillingZip", new string('9', 30));
            // The index is one past the field's place in Contact because UserName comes first; the
            // failing update runs six times inside Leaked.
            Assert.True(Leaked(MM, () => Assert.False(bool.Parse(Post("UpdateExistAccount", args.ToArray())))) < 3);
        }

        [Fact]
        public void UpdateUserPasswordChangesOnlyWithTheRightOldPassword()
        {
            Clear();
            Create("eve", 1);
            // A wrong old password answers false and leaves pw1 in place.
            Assert.False(bool.Parse(Post("UpdateUserPassword", ("Username", "eve"), ("OldPassword", "wrong"), ("NewPassword", "pw2"))));
            Assert.StartsWith("eve;pw1;", Detail("eve"));
            Assert.True(bool.Parse(Post("UpdateUserPassword", ("Username", "eve"), ("OldPassword", "pw1"), ("NewPassword", "pw2"))));
            Assert.StartsWith("eve;pw2;", Detail("eve"));
        }

        /// <summary>
        /// The copy count 4 and these billing fields replace what Create stored;
        /// ExtensionBasingOnCurrentDate is 0 in each call.
        /// </summary>
        static bool Extend(string user, int months) => bool.Parse(Post("UpdateUserSubscription", ("UserName", user), ("MonthExtension", months), ("ExtensionBasingOnCurrentDate", 0),
            ("NumberOfCopy", 4), ("BillingCompanyName", "B Co"), ("BillingContactName", "B Contact"), ("BillingStreetAddress", "1 Main St"), ("BillingAddress2", ""), ("BillingCity", "Town"),
            ("BillingState", "NY"), ("BillingZip", "10001"), ("BillingCountry", "USA"), ("SubscriberType", 2)));

        [Fact]
        public void UpdateUserSubscriptionExtendsFromTheLaterOfTodayAndTheExpiration()
        {
            Clear();
            Create("fay", 1);
            Create("gus", 1);
            DateTime later = DateTime.Now.AddMonths(5);
            // fay expires five months ahead and gus long ago, so the one-month extension counts
            // from fay's expiration but from today for gus.
            Sql(MM, "UPDATE Subscribers SET ExpirationDate = @p0 WHERE UserName = 'fay'", later);
            Sql(MM, "UPDATE Subscribers SET ExpirationDate = '2001-01-31' WHERE UserName = 'gus'");
            Assert.True(Extend("fay", 1));
            Assert.True(Extend("gus", 1));
            // The subscription line is user, company, new expiration, copies, the eight billing
            // fields and type; the empty BillingAddress2 shows as ';;'.
            Assert.Equal("fay;CompanyName of fay;" + MonthEnd(later.AddMonths(1)) + ";4;B Co;B Contact;1 Main St;;Town;NY;10001;USA;2", Lines(Post("GetUserSubscriptionDetail", ("Username", "fay")))[1]);
            Assert.Equal(MonthEnd(DateTime.Now.AddMonths(1)), Lines(Post("GetUserSubscriptionDetail", ("Username", "gus")))[1].Split(';')[2]);
        }

        [Fact]
        public void ExpiringUsersWithinAndOnTheNthDay()
        {
            Clear();
            Create("in2", 1);
            Create("on5", 1);
            Create("far", 1);
            // Both are set at noon, so the checks see a time past midnight on the target day.
            Sql(MM, "UPDATE Subscribers SET ExpirationDate = @p0 WHERE UserName = 'in2'", DateTime.Today.AddDays(2).AddHours(12));
            Sql(MM, "UPDATE Subscribers SET ExpirationDate = @p0 WHERE UserName = 'on5'", DateTime.Today.AddDays(5).AddHours(12));
            // A 10-day window takes in2 and on5 but not far, which sits at least 28 days out.
            Assert.Equal(new[] { "in2", "on5" }, Lines(Post("GetGoingToExpireUser", ("dayToExpire", 10))).Skip(1).Select(l => l.Split(';')[0]).OrderBy(u => u));
            Assert.Equal(new[] { "in2" }, Lines(Post("GetGoingToExpireUser", ("dayToExpire", 3))).Skip(1).Select(l => l.Split(';')[0]));
            // Only on5 is exactly five days out; its expiration is listed as a date without the
            // time.
            string[] exactly = Lines(Post("GetExactlyDayExpireUser", ("dayToExpire", 5)));
            Assert.Equal("User Name;Password;Company Name;Type Of Business;Contact First Name;Contact Last Name;Email;Expiration Date", exactly[0]);
            Assert.Equal(new[] { "on5;pw1;CompanyName of on5;TypeOfBusiness of on5;ContactFirstName of on5;ContactLastName of on5;Email of on5;" + DateTime.Today.AddDays(5).ToString("M/d/yyyy") }, exactly.Skip(1));
            // far keeps the expiration CreateNewAccount stored: midnight of next month's last day.
            int days = (new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(2).AddDays(-1) - DateTime.Today).Days;
            // days counts from today to next month's last day, so only n equal to days lists far;
            // from the 10th of a 30-day month before a 31-day month, that is 20 + 31 = 51.
            foreach (int n in new[] { days - 1, days, days + 1 })
                Assert.Equal(n == days ? new[] { "far" } : new string[0], Lines(Post("GetExactlyDayExpireUser", ("dayToExpire", n))).Skip(1).Select(l => l.Split(';')[0]));
        }
    }
}
