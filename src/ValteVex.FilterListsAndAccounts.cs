/*
 * Serves lookup lists and subscriber-account changes as web methods over one SQL Server database
 * reached through the "MarketMonitor" connection string. Most list methods read the distinct
 * non-blank values of one column from an auction table and return them as one newline-separated
 * string, usually headed by an "All" entry. The year list is computed from the clock without
 * touching the database. The account methods read and write rows of the Subscribers table: one
 * checks a user name and old password before replacing the password, one moves the expiration date
 * forward and overwrites billing details, and one inserts a new row. Every method opens and
 * disposes its own connection, shares no state with the others, and turns any exception into an
 * empty string or false instead of letting it reach the caller.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Services;
using System.Data.SqlClient;
using System.Drawing.Imaging;


namespace ValteVex
{
    public partial class ValteVex : System.Web.Services.WebService
    {
        /// <summary>
        /// Lists the distinct Location values of AuctionColorGemstones, one per line after a
        /// leading "All". Every line, the last one included, ends with Environment.NewLine, so a
        /// caller that splits on it without removing empty entries gets a trailing empty item.
        /// </summary>
        [WebMethod]
        public string GetAuctionColorGemstoneLocationFilterDB()
        {
            // Seeded before the query so the "All" choice comes first however the column sorts;
            // with no usable rows the result is just "All" and a newline.
            string s = "All" + Environment.NewLine;
            try
            {
                using SqlConnection sqlCon = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
                // The using declaration disposes the connection when the try block ends, including
                // when Open or the query throws.
                sqlCon.Open();
                SqlCommand rCmd = new SqlCommand();
                rCmd.Connection = sqlCon;
                rCmd.CommandType = System.Data.CommandType.Text;

                // DISTINCT and ORDER BY run in the database, so the loop below only filters
                // blanks, and the order follows the database's collation rather than .NET string
                // comparison.
                rCmd.CommandText = "SELECT distinct [Location] FROM [AuctionColorGemstones] Order by [Location]";
                SqlDataReader rReader = rCmd.ExecuteReader();
                while (rReader.Read())
                {
                    // A NULL column comes back as DBNull, whose ToString is empty, so NULL rows
                    // fail the blank test below just like empty strings.
                    string sVal = rReader["Location"].ToString();
                    // Trim is used only for the test and the value is appended untrimmed. For rows
                    // "", "  " and " Geneva" the output is "All" and then " Geneva" with its
                    // leading space, each followed by a newline.
                    if (sVal.Trim().Length > 0)
                        s = s + sVal + Environment.NewLine;
                }
                // The reader is closed before the connection. If an exception skips these lines,
                // the using declaration still disposes the connection.
                rReader.Close();
                sqlCon.Close();
            }
            catch (Exception)
            {
                // Any failure, from a missing connection string to a failed query, replaces the
                // whole result with an empty string. Callers then see no "All" entry and cannot
                // tell which step failed.
                s = "";
            }

            return s;
        }

        /// <summary>
        /// Same shape as the gemstone location list, reading the Enhancement column of
        /// AuctionColorGemstones: "All" first, then each distinct non-blank value, or an empty
        /// string on any exception.
        /// </summary>
        [WebMethod]
        public string GetAuctionColorGemstoneEnhancementFilterDB()
        {
            string s = "All" + Environment.NewLine;
            try
            {
                using SqlConnection sqlCon = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
                sqlCon.Open();
                SqlCommand rCmd = new SqlCommand();
                rCmd.Connection = sqlCon;
                rCmd.CommandType = System.Data.CommandType.Text;

                rCmd.CommandText = "SELECT distinct [Enhancement] FROM [AuctionColorGemstones] Order by [Enhancement]";
                SqlDataReader rReader = rCmd.ExecuteReader();
                while (rReader.Read())
                {
                    string sVal = rReader["Enhancement"].ToString();
                    if (sVal.Trim().Length > 0)
                        s = s + sVal + Environment.NewLine;
                }
                rReader.Close();
                sqlCon.Close();
            }
            catch (Exception)
            {
                s = "";
            }

            return s;
        }

        /// <summary>
        /// Builds the Shape list from AuctionFancyColorDiamonds the same way, with "All" prepended
        /// and blank or NULL shapes dropped.
        /// </summary>
        [WebMethod]
        public string GetAuctionFancyColorDiamondShapeFilterDB()
        {
            string s = "All" + Environment.NewLine;

            try
            {
                using SqlConnection sqlCon = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
                sqlCon.Open();
                SqlCommand rCmd = new SqlCommand();
                rCmd.Connection = sqlCon;
                rCmd.CommandType = System.Data.CommandType.Text;

                rCmd.CommandText = "SELECT distinct [Shape] FROM [AuctionFancyColorDiamonds] Order by [Shape]";
                SqlDataReader rReader = rCmd.ExecuteReader();
                while (rReader.Read())
                {
                    string sVal = rReader["Shape"].ToString();
                    if (sVal.Trim().Length > 0)
                        s = s + sVal + Environment.NewLine;
                }
                rReader.Close();
                sqlCon.Close();
            }
            catch (Exception)
            {
                s = "";
            }

            return s;
        }

        /// <summary>
        /// Location list for AuctionFancyColorDiamonds, built like the gemstone location list but
        /// from the diamond table, so the two lists can hold different values.
        /// </summary>
        [WebMethod]
        public string GetAuctionFancyColorDiamondLocationFilterDB()
        {
            string s = "All" + Environment.NewLine;

            try
            {
                using SqlConnection sqlCon = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
                sqlCon.Open();
                SqlCommand rCmd = new SqlCommand();
                rCmd.Connection = sqlCon;
                rCmd.CommandType = System.Data.CommandType.Text;

                rCmd.CommandText = "SELECT distinct [Location] FROM [AuctionFancyColorDiamonds] Order by [Location]";
                SqlDataReader rReader = rCmd.ExecuteReader();
                while (rReader.Read())
                {
                    string sVal = rReader["Location"].ToString();
                    if (sVal.Trim().Length > 0)
                        s = s + sVal + Environment.NewLine;
                }
                rReader.Close();
                sqlCon.Close();
            }
            catch (Exception)
            {
                s = "";
            }

            return s;
        }

        /// <summary>
        /// Unlike its sibling lists, this one has no "All" entry: the result holds only the
        /// distinct non-blank Dominant values.
        /// </summary>
        [WebMethod]
        public string GetAuctionFancyColorDiamondDominantFilterDB()
        {
            // Starting empty means a table with no usable Dominant values and a failed query both
            // return an empty string.
            string s = "";

            try
            {
                using SqlConnection sqlCon = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
                sqlCon.Open();
                SqlCommand rCmd = new SqlCommand();
                rCmd.Connection = sqlCon;
                rCmd.CommandType = System.Data.CommandType.Text;

                rCmd.CommandText = "SELECT distinct [Dominant] FROM [AuctionFancyColorDiamonds] Order by [Dominant]";
                SqlDataReader rReader = rCmd.ExecuteReader();
                while (rReader.Read())
                {
                    string sVal = rReader["Dominant"].ToString();
                    if (sVal.Trim().Length > 0)
                        s = s + sVal + Environment.NewLine;
                }
                rReader.Close();
                sqlCon.Close();
            }
            catch (Exception)
            {
                s = "";
            }

            return s;
        }

        /// <summary>
        /// Builds a descending list of years from the web server's clock without a database call.
        /// There is no "All" entry, and every year, the last included, is followed by a newline.
        /// </summary>
        [WebMethod]
        public string GetAuctionYearFilterDB(int customerType)
        {
            string s = "";

            // Any customerType other than 4, negative values included, gets the short list.
            if (customerType != 4)
            {
                int year = DateTime.Now.Year;
                // The bound is inclusive, giving exactly three entries: for current year Y the
                // lines are Y, Y-1 and Y-2.
                for (int i = year; i >= year - 2; i--)
                    s = s + i + Environment.NewLine;
            }
            else
            {
                int year = DateTime.Now.Year;
                // Also inclusive, so 1982 is the last line and the list grows by one entry each
                // calendar year.
                for (int i = year; i >= 1982; i--)
                    s = s + i + Environment.NewLine;
            }

            return s;
        }

        /// <summary>
        /// Designer list from AuctionFancyColorDiamonds, with a leading "All" and NULL or
        /// whitespace-only designers omitted.
        /// </summary>
        [WebMethod]
        public string GetAuctionFancyColorDiamondDesignerFilterDB()
        {
            string s = "All" + Environment.NewLine;

            try
            {
                using SqlConnection sqlCon = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
                sqlCon.Open();
                SqlCommand rCmd = new SqlCommand();
                rCmd.Connection = sqlCon;
                rCmd.CommandType = System.Data.CommandType.Text;

                rCmd.CommandText = "SELECT distinct [Designer] FROM [AuctionFancyColorDiamonds] Order by [Designer]";
                SqlDataReader rReader = rCmd.ExecuteReader();
                while (rReader.Read())
                {
                    string sVal = rReader["Designer"].ToString();
                    if (sVal.Trim().Length > 0)
                        s = s + sVal + Environment.NewLine;
                }
                rReader.Close();
                sqlCon.Close();
            }
            catch (Exception)
            {
                s = "";
            }

            return s;
        }

        /// <summary>
        /// ColorIntensity list built the same way; values arrive in whatever order the database's
        /// ORDER BY gives them for this column.
        /// </summary>
        [WebMethod]
        public string GetAuctionFancyColorDiamondColorIntensityFilterDB()
        {
            string s = "All" + Environment.NewLine;

            try
            {
                using SqlConnection sqlCon = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
                sqlCon.Open();
                SqlCommand rCmd = new SqlCommand();
                rCmd.Connection = sqlCon;
                rCmd.CommandType = System.Data.CommandType.Text;

                rCmd.CommandText = "SELECT distinct [ColorIntensity] FROM [AuctionFancyColorDiamonds] Order by [ColorIntensity]";
                SqlDataReader rReader = rCmd.ExecuteReader();
                while (rReader.Read())
                {
                    string sVal = rReader["ColorIntensity"].ToString();
                    if (sVal.Trim().Length > 0)
                        s = s + sVal + Environment.NewLine;
                }
                rReader.Close();
                sqlCon.Close();
            }
            catch (Exception)
            {
                s = "";
            }

            return s;
        }

        /// <summary>
        /// Auction list from AuctionFancyColorDiamonds: "All", then each distinct non-blank Auction
        /// value, or an empty string if anything throws.
        /// </summary>
        [WebMethod]
        public string GetAuctionFancyColorDiamondAuctionFilterDB()
        {
            string s = "All" + Environment.NewLine;

            try
            {
                using SqlConnection sqlCon = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
                sqlCon.Open();
                SqlCommand rCmd = new SqlCommand();
                rCmd.Connection = sqlCon;
                rCmd.CommandType = System.Data.CommandType.Text;

                rCmd.CommandText = "SELECT distinct [Auction] FROM [AuctionFancyColorDiamonds] Order by [Auction]";
                SqlDataReader rReader = rCmd.ExecuteReader();
                while (rReader.Read())
                {
                    string sVal = rReader["Auction"].ToString();
                    if (sVal.Trim().Length > 0)
                        s = s + sVal + Environment.NewLine;
                }
                rReader.Close();
                sqlCon.Close();
            }
            catch (Exception)
            {
                s = "";
            }

            return s;
        }

        /// <summary>
        /// Replaces a subscriber's password in two steps on one connection. A SELECT first confirms
        /// that a row matches both the user name and the old password, and only then does an UPDATE
        /// with the same WHERE clause write the new one. The method returns false when no row
        /// matches or any exception occurs, and true once the UPDATE runs.
        /// </summary>
        [WebMethod]
        public bool UpdateUserPassword(string Username,
            string OldPassword,
            string NewPassword
            )
        {
            bool Success = false;
            try
            {
                using SqlConnection sqlCon = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
                sqlCon.Open();
                SqlCommand rCmd = new SqlCommand();
                rCmd.Connection = sqlCon;
                rCmd.CommandType = System.Data.CommandType.Text;

                // The columns read are not used afterward; only whether any row comes back
                // matters.
                rCmd.CommandText = @"SELECT [UserName], [CompanyName], [ExpirationDate], [NumberOfCopy] FROM [Subscribers]
                                     Where [UserName] = @UserName and [Password] = @OldPassword";

                // These two parameters do not go through the null-to-DBNull loop, so a null user
                // name or old password counts as an unsupplied parameter, the SELECT throws, and
                // the method returns false.
                rCmd.Parameters.Add(new SqlParameter("@UserName", Username));
                rCmd.Parameters.Add(new SqlParameter("@OldPassword", OldPassword));

                SqlDataReader rReader = rCmd.ExecuteReader();

                if (rReader.Read())
                {
                    Success = true;
                }
                rReader.Close();

                // Returning here skips the UPDATE. The using declaration would also close the
                // connection.
                if (Success == false)
                {
                    sqlCon.Close();
                    return Success;
                }

                // Repeating the old-password condition in the UPDATE means the row changes only if
                // the password still matches at write time.
                rCmd.CommandText = @"UPDATE [Subscribers]
                                SET [Password] = @NewPassword  
                                Where [UserName] = @UserName and [Password] = @OldPassword";

                // The command object is reused. Without clearing, @UserName and @OldPassword would
                // be declared twice when the UPDATE is sent.
                rCmd.Parameters.Clear();
                rCmd.Parameters.Add(new SqlParameter("@UserName", Username));
                rCmd.Parameters.Add(new SqlParameter("@OldPassword", OldPassword));
                rCmd.Parameters.Add(new SqlParameter("@NewPassword", NewPassword));

                // SqlCommand treats a parameter whose Value is null as not supplied and raises an
                // error. Swapping null for DBNull sends SQL NULL instead, so a null new password
                // is written as NULL if the column accepts it.
                foreach (SqlParameter p in rCmd.Parameters)
                {
                    if (p.Value == null)
                        p.Value = DBNull.Value;
                }

                rCmd.ExecuteNonQuery();

                sqlCon.Close();

                // Success is set without checking the row count ExecuteNonQuery returns, so an
                // UPDATE that matched nothing still reports true.
                Success = true;
            }
            catch (Exception)
            {
                Success = false;
            }


            return Success;
        }

        /// <summary>
        /// Extends a subscriber's expiration by MonthExtension months and overwrites the copy
        /// count, billing fields and subscriber type in one UPDATE keyed by user name. The new
        /// expiration is moved to the last day of its month. Returns false only when an exception
        /// occurs.
        /// </summary>
        [WebMethod]
        public bool UpdateUserSubscription(string UserName,
            int MonthExtension,
            int ExtensionBasingOnCurrentDate,
            int NumberOfCopy,
            string BillingCompanyName,
            string BillingContactName,
            string BillingStreetAddress,
            string BillingAddress2,
            string BillingCity,
            string BillingState,
            string BillingZip,
            string BillingCountry,
            int SubscriberType
            )
        {
            bool Success = false;
            try
            {
                using SqlConnection sqlCon = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
                sqlCon.Open();
                SqlCommand rCmd = new SqlCommand();
                rCmd.Connection = sqlCon;
                rCmd.CommandType = System.Data.CommandType.Text;

                rCmd.CommandText = @"SELECT [ExpirationDate] FROM [Subscribers]
                                    Where [UserName] = @UserName";

                rCmd.Parameters.Add(new SqlParameter("@UserName", UserName));

                SqlDataReader rReader = rCmd.ExecuteReader();

                // MinValue is kept when no row matches. That sends the date calculation down the
                // extend-from-now branch, and the later UPDATE then changes no row.
                DateTime ExistingExpiration = DateTime.MinValue;
                if (rReader.Read())
                {
                    // Going through ToString and DateTime.Parse makes the read depend on the
                    // server's current culture. A NULL ExpirationDate becomes an empty string,
                    // Parse throws, and the method returns false.
                    ExistingExpiration = DateTime.Parse(rReader["ExpirationDate"].ToString());
                }
                rReader.Close();

                DateTime NewExpiration = DateTime.Now;
                // A lapsed subscription is extended from now; one still running is extended from
                // its current end, so an early renewal keeps its remaining time.
                if (ExistingExpiration < NewExpiration)
                    NewExpiration = DateTime.Now.AddMonths(MonthExtension);
                else
                    NewExpiration = ExistingExpiration.AddMonths(MonthExtension);
                // Moves the date to the last day of its month by building the first of the month,
                // adding a month and stepping back a day, which also sets the time to midnight.
                // Example: an expiration of June 30 with MonthExtension 1 gives July 30, then July
                // 1, August 1, and finally July 31.
                DateTime d = DateTime.Parse(NewExpiration.Year + "-" + NewExpiration.Month + "-01");
                d = d.AddMonths(1);
                // Stepping back a day from the next month's first handles months of 28 to 31 days
                // alike; starting from February 1 this lands on February 28 or 29.
                d = d.AddDays(-1);
                NewExpiration = d;

                // RenewPayDate takes the database server's clock through getdate(), while the
                // expiration above came from the web server's clock.
                rCmd.CommandText = @"Update [Subscribers]
                                SET [RenewPayDate] = getdate()  
                                   ,[ExpirationDate] = @NewExpirationDate
                                   ,[NumberOfCopy] = @NumberOfCopy
                                   ,[BillingStreetAddress] = @BillingStreetAddress
                                   ,[BillingAddress2] = @BillingAddress2
                                   ,[BillingCity] = @BillingCity
                                   ,[BillingState] = @BillingState
                                   ,[BillingZip] = @BillingZip
                                   ,[BillingCountry] = @BillingCountry
                                   ,[BillingCompanyName] = @BillingCompanyName
                                   ,[BillingContactName] = @BillingContactName
                                   ,[SubscriberType] = @SubscriberType
                                Where [UserName] = @UserName";

                // Clearing removes the SELECT's @UserName; the collection is then rebuilt with all
                // twelve parameters the UPDATE names.
                rCmd.Parameters.Clear();
                rCmd.Parameters.Add(new SqlParameter("@UserName", UserName));
                rCmd.Parameters.Add(new SqlParameter("@NewExpirationDate", NewExpiration));
                rCmd.Parameters.Add(new SqlParameter("@NumberOfCopy", NumberOfCopy));
                rCmd.Parameters.Add(new SqlParameter("@BillingStreetAddress", BillingStreetAddress));
                rCmd.Parameters.Add(new SqlParameter("@BillingAddress2", BillingAddress2));
                rCmd.Parameters.Add(new SqlParameter("@BillingCity", BillingCity));
                rCmd.Parameters.Add(new SqlParameter("@BillingState", BillingState));
                rCmd.Parameters.Add(new SqlParameter("@BillingZip", BillingZip));
                rCmd.Parameters.Add(new SqlParameter("@BillingCountry", BillingCountry));
                rCmd.Parameters.Add(new SqlParameter("@BillingCompanyName", BillingCompanyName));
                rCmd.Parameters.Add(new SqlParameter("@BillingContactName", BillingContactName));
                rCmd.Parameters.Add(new SqlParameter("@SubscriberType", SubscriberType));

                // The same null-to-DBNull pass as the password method: a null billing string is
                // written as NULL in its column instead of failing as an unsupplied parameter.
                foreach (SqlParameter p in rCmd.Parameters)
                {
                    if (p.Value == null)
                        p.Value = DBNull.Value;
                }

                rCmd.ExecuteNonQuery();

                sqlCon.Close();

                // true means the UPDATE ran without error, not that a row was found for the user
                // name.
                Success = true;
            }
            catch (Exception)
            {
                Success = false;
            }


            return Success;
        }

        /// <summary>
        /// Inserts one Subscribers row from the given fields in a single statement.
        /// OriginalCreateDate and RenewPayDate come from the database's getdate(), and the
        /// expiration is now plus MonthExtension months, moved to the end of that month. Returns
        /// true once the INSERT runs and false on any exception, including the database rejecting
        /// the row.
        /// </summary>
        [WebMethod]
        public bool CreateNewAccount(string UserName,
            string Password,

            string CompanyName,
            string TypeOfBusiness,
            string ContactFirstName,
            string ContactLastName,

            string BillingCompanyName,
            string BillingContactName,
            string BillingStreetAddress,
            string BillingAddress2,

            string BillingCity,
            string BillingState,
            string BillingZip,
            string BillingCountry,

            string ShippingCompanyName,
            string ShippingContactName,
            string ShippingStreetAddress,
            string ShippingAddress2,

            string ShippingCity,
            string ShippingState,
            string ShippingZip,
            string ShippingCountry,

            string Phone,
            string Fax,
            string Email,
            string Comment,
            int MonthExtension,
            int NumberOfCopy,
            int SubscriberType
            )
        {
            bool Success = false;
            try
            {
                using SqlConnection sqlCon = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
                sqlCon.Open();
                SqlCommand rCmd = new SqlCommand();
                rCmd.Connection = sqlCon;
                rCmd.CommandType = System.Data.CommandType.Text;

                // Parameters bind by name, so the Add calls below need not follow this column
                // order. Each @name used here must still be added exactly once.
                rCmd.CommandText = @"INSERT INTO [Subscribers]
                               ([CompanyName]
                               ,[TypeOfBusiness]
                               ,[ContactFirstName]
                               ,[ContactLastName]
                               ,[BillingStreetAddress]
                               ,[BillingAddress2]
                               ,[BillingCity]
                               ,[BillingState]
                               ,[BillingZip]
                               ,[BillingCountry]
                               ,[ShippingStreetAddress]
                               ,[ShippingAddress2]
                               ,[ShippingCity]
                               ,[ShippingState]
                               ,[ShippingZip]
                               ,[ShippingCountry]
                               ,[Phone]
                               ,[Fax]
                               ,[Email]
                               ,[OriginalCreateDate]
                               ,[RenewPayDate]
                               ,[ExpirationDate]
                               ,[NumberOfCopy]
                               ,[Comment]
                               ,[UserName]
                               ,[Password]
                               ,[ShippingCompanyName]
                               ,[ShippingContactName]
                               ,[BillingCompanyName]
                               ,[BillingContactName]
                               ,[SubscriberType])
                         VALUES
                               (@CompanyName
                               ,@TypeOfBusiness
                               ,@ContactFirstName
                               ,@ContactLastName
                               ,@BillingStreetAddress
                               ,@BillingAddress2
                               ,@BillingCity
                               ,@BillingState
                               ,@BillingZip
                               ,@BillingCountry
                               ,@ShippingStreetAddress
                               ,@ShippingAddress2
                               ,@ShippingCity
                               ,@ShippingState
                               ,@ShippingZip
                               ,@ShippingCountry
                               ,@Phone
                               ,@Fax
                               ,@Email
                               ,getdate()
                               ,getdate()
                               ,@ExpirationDate
                               ,@NumberOfCopy
                               ,@Comment
                               ,@UserName
                               ,@Password
                               ,@ShippingCompanyName
                               ,@ShippingContactName
                               ,@BillingCompanyName
                               ,@BillingContactName
                               ,@SubscriberType)";

                rCmd.Parameters.Add(new SqlParameter("@CompanyName", CompanyName));
                rCmd.Parameters.Add(new SqlParameter("@TypeOfBusiness", TypeOfBusiness));
                rCmd.Parameters.Add(new SqlParameter("@ContactFirstName", ContactFirstName));
                rCmd.Parameters.Add(new SqlParameter("@ContactLastName", ContactLastName));
                rCmd.Parameters.Add(new SqlParameter("@BillingStreetAddress", BillingStreetAddress));
                rCmd.Parameters.Add(new SqlParameter("@BillingAddress2", BillingAddress2));
                rCmd.Parameters.Add(new SqlParameter("@BillingCity", BillingCity));
                rCmd.Parameters.Add(new SqlParameter("@BillingState", BillingState));
                rCmd.Parameters.Add(new SqlParameter("@BillingZip", BillingZip));
                rCmd.Parameters.Add(new SqlParameter("@BillingCountry", BillingCountry));
                rCmd.Parameters.Add(new SqlParameter("@ShippingStreetAddress", ShippingStreetAddress));
                rCmd.Parameters.Add(new SqlParameter("@ShippingAddress2", ShippingAddress2));
                rCmd.Parameters.Add(new SqlParameter("@ShippingCity", ShippingCity));
                rCmd.Parameters.Add(new SqlParameter("@ShippingState", ShippingState));
                rCmd.Parameters.Add(new SqlParameter("@ShippingZip", ShippingZip));
                rCmd.Parameters.Add(new SqlParameter("@ShippingCountry", ShippingCountry));
                rCmd.Parameters.Add(new SqlParameter("@Phone", Phone));
                rCmd.Parameters.Add(new SqlParameter("@Fax", Fax));
                rCmd.Parameters.Add(new SqlParameter("@Email", Email));

                // Unlike the renewal path, a new account always counts from now. With
                // MonthExtension 12 starting on March 10, AddMonths gives March 10 of the next
                // year, which becomes March 1, then April 1, and ends on March 31.
                DateTime NewExpiration = DateTime.Now.AddMonths(MonthExtension);
                DateTime d = DateTime.Parse(NewExpiration.Year + "-" + NewExpiration.Month + "-01");
                d = d.AddMonths(1);
                d = d.AddDays(-1);
                NewExpiration = d;
                rCmd.Parameters.Add(new SqlParameter("@ExpirationDate", NewExpiration));
                rCmd.Parameters.Add(new SqlParameter("@NumberOfCopy", NumberOfCopy));
                rCmd.Parameters.Add(new SqlParameter("@UserName", UserName));
                rCmd.Parameters.Add(new SqlParameter("@Password", Password));
                rCmd.Parameters.Add(new SqlParameter("@Comment", Comment));
                rCmd.Parameters.Add(new SqlParameter("@ShippingCompanyName", ShippingCompanyName));
                rCmd.Parameters.Add(new SqlParameter("@ShippingContactName", ShippingContactName));
                rCmd.Parameters.Add(new SqlParameter("@BillingCompanyName", BillingCompanyName));
                rCmd.Parameters.Add(new SqlParameter("@BillingContactName", BillingContactName));
                rCmd.Parameters.Add(new SqlParameter("@SubscriberType", SubscriberType));

                // Turns null arguments into SQL NULL; without this pass, any optional field passed
                // as null, such as Fax or Comment, would make the whole insert fail.
                foreach (SqlParameter p in rCmd.Parameters)
                {
                    if (p.Value == null)
                        p.Value = DBNull.Value;
                }

                rCmd.ExecuteNonQuery();

                sqlCon.Close();

                Success = true;
            }
            catch (Exception)
            {
                // Because the insert is a single statement, a failure leaves no partial row
                // behind.
                Success = false;
            }


            return Success;
        }
    }
}
