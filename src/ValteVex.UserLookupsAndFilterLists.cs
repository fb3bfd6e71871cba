/*
 * Builds the answers of a web service that reads subscriber accounts and auction filter values
 * from the database named by the "MarketMonitor" connection string. Each method opens its own
 * connection, runs one text query, walks the rows with a data reader and builds a plain-text
 * reply, so no state is shared between calls and no order of calls is needed. Subscriber lookups
 * return a semicolon-separated header line followed by one line per matching row. Filter lists
 * return one distinct value per line, most of them after a leading "All" line. Apart from the
 * username check, which rethrows, every failure turns the reply into an empty string.
 */
namespace ValteVex
{
    using System;
    using System.Configuration;
    using System.Data.SqlClient;
    using System.Web;
    using System.Web.Services;

    public partial class ValteVex : System.Web.Services.WebService
    {
        /// <summary>
        /// Reports whether at least one subscriber row has the given user name. Unlike the other
        /// methods here, a failure (a missing connection string entry, a connection or query error)
        /// reaches the caller as an exception instead of a default answer.
        /// </summary>
        [WebMethod]
        public bool DoesUserNameExist(string Username)
        {
            bool found = false;
            try
            {
                using SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
                // The connection comes from a using declaration, so it is disposed when the try
                // block is left, including when an exception is thrown. The explicit Close later
                // in the block only ends it sooner on the normal path.
                cn.Open();

                SqlCommand cm = new SqlCommand();
                cm.Connection = cn;
                cm.CommandType = System.Data.CommandType.Text;
                // Only the presence of a row is used; the selected columns are never read.
                cm.CommandText = @"SELECT [UserName], [CompanyName], [ExpirationDate], [NumberOfCopy] FROM [Subscribers]
                                    Where [UserName] = @UserName";

                // The user name is sent as a parameter value, so quotes or other SQL text in it
                // are compared as data.
                cm.Parameters.Add(new SqlParameter("@UserName", Username));

                SqlDataReader rd = cm.ExecuteReader();

                // One Read is enough: it returns true as soon as any row matches, whether there is
                // one match or several.
                if (rd.Read())
                {
                    found = true;
                }

                rd.Close();

                cn.Close();
            }
            catch (Exception)
            {
                // A failed check is not an answer: the caller gets the error, not "no such user".
                throw;
            }

            // Stays false when the query ran and found no row; a failure never gets here because
            // the catch rethrows.
            return found;
        }

        /// <summary>
        /// Looks up one subscriber by user name and password together and returns a two-line text:
        /// the header, then that subscriber's fields. When no row matches, only the header comes
        /// back. When anything fails, the reply is an empty string. A caller can therefore tell "no
        /// match" (header only) from "error" (empty).
        /// </summary>
        [WebMethod]
        public string GetUserDetailfromDB(string Username, string Password)
        {
            // The header names 30 fields, and the data line built below writes exactly 30 values
            // in the same order, so a client splitting on ';' can pair each value with its header
            // by position.
            string res = "User Name;Password;Company Name;Type Of Business;Contact First Name;Contact Last Name;Billing Company Name;Billing Contact Name;" +

            "Billing Street Address;Billing Street Address Line2;Billing City;Billing State;Billing Zip;Billing Country;" +
            "Shipping Company Name;Shipping Contact Name;Shipping Street Address;Shipping Street Address Line2;Shipping City;Shipping State;Shipping Zip;Shipping Country;" +

            "Phone;Fax;Email;Creation Date;Expiration Date;Number Of Copy;Comment;SubscriberType" + Environment.NewLine;

            try
            {
                using SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
                cn.Open();

                SqlCommand cm = new SqlCommand();
                cm.Connection = cn;
                cm.CommandType = System.Data.CommandType.Text;
                // A row matches only when both the user name and the password columns equal the
                // arguments, as the database compares them.
                cm.CommandText = @"SELECT * FROM [Subscribers]
                                    Where [UserName] = @UserName and [Password] = @Password";

                cm.Parameters.Add(new SqlParameter("@UserName", Username));
                cm.Parameters.Add(new SqlParameter("@Password", Password));

                SqlDataReader rd = cm.ExecuteReader();

                // Only the first row the reader returns is used. The query has no ORDER BY, so if
                // several rows match, the database decides which one comes first.
                if (rd.Read())
                {
                    string CompanyName = rd["CompanyName"].ToString();
                    string TypeOfBusiness = rd["TypeOfBusiness"].ToString();
                    string ContactFirstName = rd["ContactFirstName"].ToString();
                    string ContactLastName = rd["ContactLastName"].ToString();

                    string BillingStreetAddress = rd["BillingStreetAddress"].ToString();
                    string BillingAddress2 = rd["BillingAddress2"].ToString();
                    string BillingCity = rd["BillingCity"].ToString();
                    string BillingState = rd["BillingState"].ToString();
                    string BillingZip = rd["BillingZip"].ToString();
                    string BillingCountry = rd["BillingCountry"].ToString();

                    string ShippingStreetAddress = rd["ShippingStreetAddress"].ToString();
                    string ShippingAddress2 = rd["ShippingAddress2"].ToString();
                    string ShippingCity = rd["ShippingCity"].ToString();
                    string ShippingState = rd["ShippingState"].ToString();
                    string ShippingZip = rd["ShippingZip"].ToString();
                    string ShippingCountry = rd["ShippingCountry"].ToString();

                    string Phone = rd["Phone"].ToString();
                    string Fax = rd["Fax"].ToString();
                    string Email = rd["Email"].ToString();
                    // Each date is turned into text and parsed back in the current culture, then
                    // shortened to a date with no time. A NULL column becomes an empty string,
                    // DateTime.Parse throws on it, and the catch below turns the whole reply into
                    // "". So a row missing any of these three dates yields an empty reply, not a
                    // partial one.
                    string OriginalCreateDate = DateTime.Parse(rd["OriginalCreateDate"].ToString()).ToShortDateString();
                    string RenewPayDate = DateTime.Parse(rd["RenewPayDate"].ToString()).ToShortDateString();
                    string ExpirationDate = DateTime.Parse(rd["ExpirationDate"].ToString()).ToShortDateString();
                    string NumberOfCopy = rd["NumberOfCopy"].ToString();
                    string Comment = rd["Comment"].ToString();

                    string BillingCompanyName = rd["BillingCompanyName"].ToString();
                    string BillingContactName = rd["BillingContactName"].ToString();

                    string ShippingCompanyName = rd["ShippingCompanyName"].ToString();
                    string ShippingContactName = rd["ShippingContactName"].ToString();

                    // A NULL subscriber type is reported as "1"; any other value is passed through
                    // as its text.
                    string SubscriberType = rd["SubscriberType"] == DBNull.Value ? "1" : rd["SubscriberType"].ToString();

                    // The user name and password written here are the method's own arguments, not
                    // values read back from the row. Values are joined with no quoting or
                    // escaping, so the layout relies on no column containing ';' or a line break.
                    // The line ends with Environment.NewLine, like the header.
                    res = res + Username + ";" + Password + ";" + CompanyName + ";" + TypeOfBusiness + ";" + ContactFirstName + ";" + ContactLastName +
                        ";" + BillingCompanyName + ";" + BillingContactName +
                        ";" + BillingStreetAddress + ";" + BillingAddress2 + ";" + BillingCity + ";" + BillingState + ";" + BillingZip + ";" + BillingCountry +
                        ";" + ShippingCompanyName + ";" + ShippingContactName +
                        ";" + ShippingStreetAddress + ";" + ShippingAddress2 + ";" + ShippingCity + ";" + ShippingState + ";" + ShippingZip + ";" + ShippingCountry +
                        ";" + Phone + ";" + Fax + ";" + Email + ";" + OriginalCreateDate + ";" + ExpirationDate + ";" + NumberOfCopy + ";" + Comment + ";" + SubscriberType + Environment.NewLine;
                }

                rd.Close();

                cn.Close();
            }
            catch (Exception)
            {
                // Any exception, including a date parse failure partway through the row, discards
                // the header and the partial row.
                res = "";
            }

            // Returns the header alone, the header plus one line, or "" after a failure.
            return res;
        }

        /// <summary>
        /// Same reply shape as the lookup by name and password, but matched on the user name alone.
        /// The stored password is read from the row and included in the reply. No row gives the
        /// header only, and any failure gives "".
        /// </summary>
        [WebMethod]
        public string GetUserDetailfromDBOnlyByName(string Username)
        {
            string res = "User Name;Password;Company Name;Type Of Business;Contact First Name;Contact Last Name;Billing Company Name;Billing Contact Name;" +

            "Billing Street Address;Billing Address Line 2;Billing City;Billing State;Billing Zip;Billing Country;" +
            "Shipping Company Name;Shipping Contact Name;Shipping Street Address;Shipping Address Line2;Shipping City;Shipping State;Shipping Zip;Shipping Country;" +

            "Phone;Fax;Email;Creation Date;Expiration Date;Number Of Copy;Comment;SubscriberType" + Environment.NewLine;

            try
            {
                using SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
                cn.Open();

                SqlCommand cm = new SqlCommand();
                cm.Connection = cn;
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = @"SELECT * FROM [Subscribers]
                                    Where [UserName] = @UserName";

                cm.Parameters.Add(new SqlParameter("@UserName", Username));

                SqlDataReader rd = cm.ExecuteReader();

                if (rd.Read())
                {
                    string CompanyName = rd["CompanyName"].ToString();
                    // Here the password comes from the database row because the caller did not
                    // supply one.
                    string Password = rd["Password"].ToString();
                    string TypeOfBusiness = rd["TypeOfBusiness"].ToString();
                    string ContactFirstName = rd["ContactFirstName"].ToString();
                    string ContactLastName = rd["ContactLastName"].ToString();

                    string BillingStreetAddress = rd["BillingStreetAddress"].ToString();
                    string BillingAddress2 = rd["BillingAddress2"].ToString();
                    string BillingCity = rd["BillingCity"].ToString();
                    string BillingState = rd["BillingState"].ToString();
                    string BillingZip = rd["BillingZip"].ToString();
                    string BillingCountry = rd["BillingCountry"].ToString();

                    string ShippingStreetAddress = rd["ShippingStreetAddress"].ToString();
                    string ShippingAddress2 = rd["ShippingAddress2"].ToString();
                    string ShippingCity = rd["ShippingCity"].ToString();
                    string ShippingState = rd["ShippingState"].ToString();
                    string ShippingZip = rd["ShippingZip"].ToString();
                    string ShippingCountry = rd["ShippingCountry"].ToString();

                    string Phone = rd["Phone"].ToString();
                    string Fax = rd["Fax"].ToString();
                    string Email = rd["Email"].ToString();
                    // As in the other lookup, a NULL or unparseable value in any of these three
                    // date columns throws, and the reply becomes "".
                    string OriginalCreateDate = DateTime.Parse(rd["OriginalCreateDate"].ToString()).ToShortDateString();
                    string RenewPayDate = DateTime.Parse(rd["RenewPayDate"].ToString()).ToShortDateString();
                    string ExpirationDate = DateTime.Parse(rd["ExpirationDate"].ToString()).ToShortDateString();
                    string NumberOfCopy = rd["NumberOfCopy"].ToString();
                    string Comment = rd["Comment"].ToString();

                    string BillingCompanyName = rd["BillingCompanyName"].ToString();
                    string BillingContactName = rd["BillingContactName"].ToString();

                    string ShippingCompanyName = rd["ShippingCompanyName"].ToString();
                    string ShippingContactName = rd["ShippingContactName"].ToString();

                    string SubscriberType = rd["SubscriberType"] == DBNull.Value ? "1" : rd["SubscriberType"].ToString();

                    // Username here is still the argument, not the stored column, so its case is
                    // whatever the caller sent.
                    res = res + Username + ";" + Password + ";" + CompanyName + ";" + TypeOfBusiness + ";" + ContactFirstName + ";" + ContactLastName +
                        ";" + BillingCompanyName + ";" + BillingContactName +
                        ";" + BillingStreetAddress + ";" + BillingAddress2 + ";" + BillingCity + ";" + BillingState + ";" + BillingZip + ";" + BillingCountry +
                        ";" + ShippingCompanyName + ";" + ShippingContactName +
                        ";" + ShippingStreetAddress + ";" + ShippingAddress2 + ";" + ShippingCity + ";" + ShippingState + ";" + ShippingZip + ";" + ShippingCountry +
                        ";" + Phone + ";" + Fax + ";" + Email + ";" + OriginalCreateDate + ";" + ExpirationDate + ";" + NumberOfCopy + ";" + Comment + ";" + SubscriberType + Environment.NewLine;
                }

                rd.Close();

                cn.Close();
            }
            catch (Exception)
            {
                // Failure drops everything, header included.
                res = "";
            }

            return res;
        }

        /// <summary>
        /// Lists every subscriber whose expiration date is earlier than the current moment plus the
        /// given number of days. Subscribers who have already expired are included, since there is
        /// no lower bound. Each line has eight fields matching the header.
        /// </summary>
        [WebMethod]
        public string GetGoingToExpireUser(int dayToExpire)
        {
            string res = "User Name;Password;Company Name;Type Of Business;Contact First Name;Contact Last Name;Email;Expiration Date" + Environment.NewLine;

            try
            {
                using SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
                cn.Open();

                SqlCommand cm = new SqlCommand();
                cm.Connection = cn;
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = @"SELECT * FROM [Subscribers]
                                    Where [ExpirationDate] < @ExpireDate";

                // The limit keeps the current time of day. With dayToExpire 7 and a current time
                // of 15:00, a row expiring at 14:59 seven days from now is included, and one
                // expiring at 15:01 is not. A negative value moves the limit into the past, so
                // only subscribers who expired before that point are listed.
                cm.Parameters.Add(new SqlParameter("@ExpireDate", DateTime.Now.AddDays(dayToExpire)));

                SqlDataReader rd = cm.ExecuteReader();

                // Every matching row is appended. With no ORDER BY, the line order is whatever the
                // database returns.
                while (rd.Read())
                {
                    string Username = rd["UserName"].ToString();
                    string Password = rd["Password"].ToString();
                    string CompanyName = rd["CompanyName"].ToString();
                    string TypeOfBusiness = rd["TypeOfBusiness"].ToString();
                    string ContactFirstName = rd["ContactFirstName"].ToString();
                    string ContactLastName = rd["ContactLastName"].ToString();
                    string Email = rd["Email"].ToString();
                    // A NULL expiration date cannot satisfy the '<' filter, so rows reaching this
                    // point have a value. An unparseable value would still throw and empty the
                    // reply.
                    string strExpirationDate = DateTime.Parse(rd["ExpirationDate"].ToString()).ToShortDateString();

                    // Values are joined without quoting, so a ';' inside any of them would shift
                    // the columns for a reader that splits on ';'.
                    res = res + Username + ";" + Password + ";" + CompanyName + ";" + TypeOfBusiness + ";" + ContactFirstName + ";" + ContactLastName + ";" + Email + ";" + strExpirationDate + Environment.NewLine;
                }

                rd.Close();

                cn.Close();
            }
            catch (Exception)
            {
                // A single failing row discards all lines gathered so far, header included.
                res = "";
            }

            return res;
        }

        /// <summary>
        /// Lists the subscribers whose expiration date falls within one calendar day: the day that
        /// is dayToExpire days after today, from midnight up to, but not including, the next
        /// midnight. The reply has the same eight-field layout as the list of subscribers about to
        /// expire.
        /// </summary>
        [WebMethod]
        public string GetExactlyDayExpireUser(int dayToExpire)
        {
            string res = "User Name;Password;Company Name;Type Of Business;Contact First Name;Contact Last Name;Email;Expiration Date" + Environment.NewLine;

            try
            {
                using SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
                cn.Open();

                SqlCommand cm = new SqlCommand();
                cm.Connection = cn;
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = @"SELECT * FROM [Subscribers]
                                    Where [ExpirationDate] >= @ExpireDateFrom AND [ExpirationDate] < @ExpireDateTo";

                // Writing DateTime.Now as a short date and parsing it back in the same culture
                // drops the time of day, leaving today at midnight. The lower bound is then that
                // midnight plus dayToExpire days.
                cm.Parameters.Add(new SqlParameter("@ExpireDateFrom", DateTime.Parse(DateTime.Now.ToShortDateString()).AddDays(dayToExpire)));
                // The upper bound is one day further, and the SQL uses '<', so the window is
                // exactly one day wide. With dayToExpire 0, the window runs from today's midnight
                // to tomorrow's midnight, so a row expiring at 23:59 today is included and one
                // expiring at midnight tomorrow is not.
                cm.Parameters.Add(new SqlParameter("@ExpireDateTo", DateTime.Parse(DateTime.Now.ToShortDateString()).AddDays(dayToExpire + 1)));

                SqlDataReader rd = cm.ExecuteReader();

                while (rd.Read())
                {
                    string Username = rd["UserName"].ToString();
                    string Password = rd["Password"].ToString();
                    string CompanyName = rd["CompanyName"].ToString();
                    string TypeOfBusiness = rd["TypeOfBusiness"].ToString();
                    string ContactFirstName = rd["ContactFirstName"].ToString();
                    string ContactLastName = rd["ContactLastName"].ToString();
                    string Email = rd["Email"].ToString();
                    // The date is shown without its time of day, the same as in the other expiry
                    // list.
                    string strExpirationDate = DateTime.Parse(rd["ExpirationDate"].ToString()).ToShortDateString();

                    res = res + Username + ";" + Password + ";" + CompanyName + ";" + TypeOfBusiness + ";" + ContactFirstName + ";" + ContactLastName + ";" + Email + ";" + strExpirationDate + Environment.NewLine;
                }

                rd.Close();

                cn.Close();
            }
            catch (Exception)
            {
                // Failure returns "", not the header alone, so an empty string means the query did
                // not complete.
                res = "";
            }

            return res;
        }

        /// <summary>
        /// Returns the distinct, non-blank Location values of the colorless-diamond auction table,
        /// sorted by the database, one per line after a first line of "All".
        /// </summary>
        [WebMethod]
        public string GetAuctionColorlessDiamondLocationFilterDB()
        {
            // "All" is placed before any database value, so on success the reply always has at
            // least that line, even when the table is empty.
            string res = "All" + Environment.NewLine;

            try
            {
                using SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
                cn.Open();

                SqlCommand cm = new SqlCommand();
                cm.Connection = cn;
                cm.CommandType = System.Data.CommandType.Text;
                // DISTINCT and ORDER BY are done in SQL. The code only filters out blank values
                // and does not sort or deduplicate again.
                cm.CommandText = @"SELECT distinct [Location] FROM [AuctionColorlessDiamonds] Order by [Location]";

                SqlDataReader rd = cm.ExecuteReader();

                while (rd.Read())
                {
                    string Location = rd["Location"].ToString();

                    // NULL values read as empty strings, and values that are only whitespace trim
                    // to nothing, so both are left out of the list.
                    if (Location.Trim().Length > 0)
                    {
                        res = res + Location + Environment.NewLine;
                    }
                }

                rd.Close();

                cn.Close();
            }
            catch (Exception)
            {
                // On failure even the "All" line is dropped, so the reply is "".
                res = "";
            }

            return res;
        }

        /// <summary>
        /// Same shape as the location list, but over the distinct Auction values of the
        /// colorless-diamond table.
        /// </summary>
        [WebMethod]
        public string GetAuctionColorlessDiamondAuctionFilterDB()
        {
            string res = "All" + Environment.NewLine;

            try
            {
                using SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
                cn.Open();

                SqlCommand cm = new SqlCommand();
                cm.Connection = cn;
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = @"SELECT distinct [Auction] FROM [AuctionColorlessDiamonds] Order by [Auction]";

                SqlDataReader rd = cm.ExecuteReader();

                while (rd.Read())
                {
                    string Auction = rd["Auction"].ToString();

                    // Blank or NULL auction names are skipped, so they never appear as a choice
                    // next to "All".
                    if (Auction.Trim().Length > 0)
                    {
                        res = res + Auction + Environment.NewLine;
                    }
                }

                rd.Close();

                cn.Close();
            }
            catch (Exception)
            {
                res = "";
            }

            return res;
        }

        /// <summary>
        /// Distinct, non-blank Designer values of the colorless-diamond table, after an "All" line;
        /// "" on failure.
        /// </summary>
        [WebMethod]
        public string GetAuctionColorlessDiamondDesignerFilterDB()
        {
            string res = "All" + Environment.NewLine;

            try
            {
                using SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
                cn.Open();

                SqlCommand cm = new SqlCommand();
                cm.Connection = cn;
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = @"SELECT distinct [Designer] FROM [AuctionColorlessDiamonds] Order by [Designer]";

                SqlDataReader rd = cm.ExecuteReader();

                while (rd.Read())
                {
                    string Designer = rd["Designer"].ToString();

                    if (Designer.Trim().Length > 0)
                    {
                        res = res + Designer + Environment.NewLine;
                    }
                }

                rd.Close();

                cn.Close();
            }
            catch (Exception)
            {
                res = "";
            }

            return res;
        }

        /// <summary>
        /// Distinct, non-blank Shape values of the colorless-diamond table, after an "All" line; ""
        /// on failure.
        /// </summary>
        [WebMethod]
        public string GetAuctionColorlessDiamondShapeFilterDB()
        {
            string res = "All" + Environment.NewLine;

            try
            {
                using SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
                cn.Open();

                SqlCommand cm = new SqlCommand();
                cm.Connection = cn;
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = @"SELECT distinct [Shape] FROM [AuctionColorlessDiamonds] Order by [Shape]";

                SqlDataReader rd = cm.ExecuteReader();

                while (rd.Read())
                {
                    string Shape = rd["Shape"].ToString();

                    if (Shape.Trim().Length > 0)
                    {
                        res = res + Shape + Environment.NewLine;
                    }
                }

                rd.Close();

                cn.Close();
            }
            catch (Exception)
            {
                res = "";
            }

            return res;
        }

        /// <summary>
        /// Distinct, non-blank ItemType values of the colorless-diamond table. The same column is
        /// listed from the gemstone and fancy-color tables by the two methods that follow.
        /// </summary>
        [WebMethod]
        public string GetAuctionColorlessDiamondItemTypeFilterDB()
        {
            string res = "All" + Environment.NewLine;

            try
            {
                using SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
                cn.Open();

                SqlCommand cm = new SqlCommand();
                cm.Connection = cn;
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = @"SELECT distinct [ItemType] FROM [AuctionColorlessDiamonds] Order by [ItemType]";

                SqlDataReader rd = cm.ExecuteReader();

                while (rd.Read())
                {
                    string ItemType = rd["ItemType"].ToString();

                    if (ItemType.Trim().Length > 0)
                    {
                        res = res + ItemType + Environment.NewLine;
                    }
                }

                rd.Close();

                cn.Close();
            }
            catch (Exception)
            {
                res = "";
            }

            return res;
        }

        /// <summary>
        /// Distinct, non-blank ItemType values of the color-gemstone table, after an "All" line; ""
        /// on failure.
        /// </summary>
        [WebMethod]
        public string GetAuctionColorGemstoneItemTypeFilterDB()
        {
            string res = "All" + Environment.NewLine;

            try
            {
                using SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
                cn.Open();

                SqlCommand cm = new SqlCommand();
                cm.Connection = cn;
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = @"SELECT distinct [ItemType] FROM [AuctionColorGemstones] Order by [ItemType]";

                SqlDataReader rd = cm.ExecuteReader();

                while (rd.Read())
                {
                    string ItemType = rd["ItemType"].ToString();

                    if (ItemType.Trim().Length > 0)
                    {
                        res = res + ItemType + Environment.NewLine;
                    }
                }

                rd.Close();

                cn.Close();
            }
            catch (Exception)
            {
                res = "";
            }

            return res;
        }

        /// <summary>
        /// Distinct, non-blank ItemType values of the fancy-color-diamond table, after an "All"
        /// line; "" on failure.
        /// </summary>
        [WebMethod]
        public string GetAuctionFancyColorDiamondItemTypeFilterDB()
        {
            string res = "All" + Environment.NewLine;

            try
            {
                using SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
                cn.Open();

                SqlCommand cm = new SqlCommand();
                cm.Connection = cn;
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = @"SELECT distinct [ItemType] FROM [AuctionFancyColorDiamonds] Order by [ItemType]";

                SqlDataReader rd = cm.ExecuteReader();

                while (rd.Read())
                {
                    string ItemType = rd["ItemType"].ToString();

                    if (ItemType.Trim().Length > 0)
                    {
                        res = res + ItemType + Environment.NewLine;
                    }
                }

                rd.Close();

                cn.Close();
            }
            catch (Exception)
            {
                res = "";
            }

            return res;
        }

        /// <summary>
        /// Distinct, non-blank Auction values of the color-gemstone table, in database order, after
        /// an "All" line.
        /// </summary>
        [WebMethod]
        public string GetAuctionColorGemstoneAuctionFilterDB()
        {
            string res = "All" + Environment.NewLine;

            try
            {
                using SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
                cn.Open();

                SqlCommand cm = new SqlCommand();
                cm.Connection = cn;
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = @"SELECT distinct [Auction] FROM [AuctionColorGemstones] Order by [Auction]";

                SqlDataReader rd = cm.ExecuteReader();

                while (rd.Read())
                {
                    string Auction = rd["Auction"].ToString();

                    if (Auction.Trim().Length > 0)
                    {
                        res = res + Auction + Environment.NewLine;
                    }
                }

                rd.Close();

                cn.Close();
            }
            catch (Exception)
            {
                res = "";
            }

            return res;
        }

        /// <summary>
        /// Distinct, non-blank Designer values of the color-gemstone table, after an "All" line; ""
        /// on failure.
        /// </summary>
        [WebMethod]
        public string GetAuctionColorGemstoneDesignerFilterDB()
        {
            string res = "All" + Environment.NewLine;

            try
            {
                using SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
                cn.Open();

                SqlCommand cm = new SqlCommand();
                cm.Connection = cn;
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = @"SELECT distinct [Designer] FROM [AuctionColorGemstones]  Order by [Designer]";

                SqlDataReader rd = cm.ExecuteReader();

                while (rd.Read())
                {
                    string Designer = rd["Designer"].ToString();

                    if (Designer.Trim().Length > 0)
                    {
                        res = res + Designer + Environment.NewLine;
                    }
                }

                rd.Close();

                cn.Close();
            }
            catch (Exception)
            {
                res = "";
            }

            return res;
        }

        /// <summary>
        /// Distinct, non-blank CountryOfOrigin values of the color-gemstone table, after an "All"
        /// line; "" on failure.
        /// </summary>
        [WebMethod]
        public string GetAuctionColorGemstoneCountryOriginFilterDB()
        {
            string res = "All" + Environment.NewLine;
            try
            {
                using SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
                cn.Open();

                SqlCommand cm = new SqlCommand();
                cm.Connection = cn;
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = @"SELECT distinct [CountryOfOrigin] FROM [AuctionColorGemstones] Order by [CountryOfOrigin]";

                SqlDataReader rd = cm.ExecuteReader();

                while (rd.Read())
                {
                    string CountryOfOrigin = rd["CountryOfOrigin"].ToString();

                    if (CountryOfOrigin.Trim().Length > 0)
                    {
                        res = res + CountryOfOrigin + Environment.NewLine;
                    }
                }

                rd.Close();

                cn.Close();
            }
            catch (Exception)
            {
                res = "";
            }

            return res;
        }

        /// <summary>
        /// Distinct, non-blank GemstoneType values of the color-gemstone table. This list has no
        /// "All" line.
        /// </summary>
        [WebMethod]
        public string GetAuctionColorGemstoneGemstoneFilterDB()
        {
            // Because there is no leading line, an empty table and a failed query both give "",
            // and a caller cannot tell them apart.
            string res = "";
            try
            {
                using SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
                cn.Open();

                SqlCommand cm = new SqlCommand();
                cm.Connection = cn;
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = @"SELECT distinct [GemstoneType] FROM [AuctionColorGemstones] Order by [GemstoneType]";

                SqlDataReader rd = cm.ExecuteReader();

                while (rd.Read())
                {
                    string GemstoneType = rd["GemstoneType"].ToString();

                    if (GemstoneType.Trim().Length > 0)
                    {
                        res = res + GemstoneType + Environment.NewLine;
                    }
                }

                rd.Close();

                cn.Close();
            }
            catch (Exception)
            {
                res = "";
            }

            return res;
        }

        /// <summary>
        /// Distinct, non-blank Shape values of the color-gemstone table, after an "All" line.
        /// </summary>
        [WebMethod]
        public string GetAuctionColorGemstoneShapeFilterDB()
        {
            string res = "All" + Environment.NewLine;
            try
            {
                using SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
                cn.Open();

                SqlCommand cm = new SqlCommand();
                cm.Connection = cn;
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = @"SELECT distinct [Shape] FROM [AuctionColorGemstones] Order by [Shape]";

                SqlDataReader rd = cm.ExecuteReader();

                while (rd.Read())
                {
                    string Shape = rd["Shape"].ToString();

                    if (Shape.Trim().Length > 0)
                    {
                        res = res + Shape + Environment.NewLine;
                    }
                }

                rd.Close();

                cn.Close();
            }
            catch (Exception)
            {
                // As with the other lists, a failure drops the "All" line too, so callers get "".
                res = "";
            }

            return res;
        }
    }

}
