/*
 * Takes a hard-copy request from a web service call, stores it as one row in a SQL Server table,
 * then mails a formatted summary to a fixed set of recipients through a local SMTP relay. The
 * weight and price strings are parsed to numbers for the insert, while the email body reprints the
 * original strings. isEmail controls the mail step, but the row is written first, so a request
 * with a missing or malformed address is still stored and the method reports false. Any exception
 * from the database or the mail send also yields false.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Services;
using System.Data;
using System.Data.SqlClient;

using System.Text.RegularExpressions;
using System.Net.Mail;

namespace ValteVex
{
    public partial class ValteVex : System.Web.Services.WebService
    {
        /// <summary>
        /// Returns true only when both the insert and the mail send complete.
        /// </summary>
        [WebMethod]
        public bool UploadCustomerHardCopyRequestToDB(string CertNumber, string weight, string PurchaseDate, string RecieptNumber,
            string Store, string Price, string FirstName, string LastName, string Address1, string Address2, string City, string State,
            string ZipCode, string Country, string Phone, string Email)
        {
            // Starts true and is cleared by an unusable email address or by any exception below.
            bool ret = true;

            // An unparsable or null weight is stored as 0 rather than rejecting the request;
            // double.Parse uses the server's current culture, so " 1.05 " becomes 1.05 under a
            // culture with a dot decimal separator.
            double Dweight = 0.0;
            try
            {
                Dweight = double.Parse(weight.Trim());
            }
            catch (Exception)
            {
                Dweight = 0.0;
            }

            double dPrice = 0.0;
            try
            {
                // Same fallback as weight: a null Price throws on Trim and text such as "abc"
                // throws in Parse, and both leave 0.0.
                dPrice = double.Parse(Price.Trim());
            }
            catch (Exception)
            {
                dPrice = 0.0;
            }

            // Covers connection, insert and mail; an exception at any step skips every step after
            // it.
            try
            {
                // Upload to Database.
                string CONNSTR = ConfigurationManager.ConnectionStrings["DiamondIDv2"].ConnectionString;
                using SqlConnection conn = new SqlConnection(CONNSTR);
                conn.Open();
                SqlCommand SQLCOM = new SqlCommand();
                SQLCOM.Connection = conn;
                SQLCOM.CommandType = CommandType.Text;
                // RequestDate comes from getdate() on the database server, not from the caller.
                SQLCOM.CommandText = @"INSERT INTO [HardCopyRequestTable]
                                   ([CertNumber]
                                   ,[Weight]
                                   ,[PurchaseDate]
                                   ,[RecieptNumber]
                                   ,[Store]
                                   ,[Price]
                                   ,[FirstName]
                                   ,[LastName]
                                   ,[Address1]
                                   ,[Address2]
                                   ,[City]
                                   ,[State]
                                   ,[ZipCode]
                                   ,[Country]
                                   ,[Phone]
                                   ,[Email]
                                   ,[RequestDate])
                                 VALUES
                                       (@CertNumber
                                       ,@Weight
                                       ,@PurchaseDate
                                       ,@RecieptNumber
                                       ,@Store
                                       ,@Price
                                       ,@FirstName
                                       ,@LastName
                                       ,@Address1
                                       ,@Address2
                                       ,@City
                                       ,@State
                                       ,@ZipCode
                                       ,@Country
                                       ,@Phone
                                       ,@Email
                                       ,getdate())";
                SQLCOM.Parameters.Add(new SqlParameter("@CertNumber", CertNumber));
                // The parsed number is sent here, not the raw weight string; the same holds for
                // Price below.
                SQLCOM.Parameters.Add(new SqlParameter("@Weight", Dweight));
                SQLCOM.Parameters.Add(new SqlParameter("@PurchaseDate", PurchaseDate));
                SQLCOM.Parameters.Add(new SqlParameter("@RecieptNumber", RecieptNumber));
                SQLCOM.Parameters.Add(new SqlParameter("@Store", Store));
                SQLCOM.Parameters.Add(new SqlParameter("@Price", dPrice));
                SQLCOM.Parameters.Add(new SqlParameter("@FirstName", FirstName));
                SQLCOM.Parameters.Add(new SqlParameter("@LastName", LastName));
                SQLCOM.Parameters.Add(new SqlParameter("@Address1", Address1));
                SQLCOM.Parameters.Add(new SqlParameter("@Address2", Address2));
                SQLCOM.Parameters.Add(new SqlParameter("@City", City));
                SQLCOM.Parameters.Add(new SqlParameter("@State", State));
                SQLCOM.Parameters.Add(new SqlParameter("@ZipCode", ZipCode));
                SQLCOM.Parameters.Add(new SqlParameter("@Country", Country));
                SQLCOM.Parameters.Add(new SqlParameter("@Phone", Phone));
                SQLCOM.Parameters.Add(new SqlParameter("@Email", Email));

                // ADO.NET does not send a parameter whose Value is null, so the statement would
                // fail for a missing value; DBNull.Value sends SQL NULL instead. This covers any
                // string field the caller leaves out.
                foreach (SqlParameter param in SQLCOM.Parameters)
                    if (param.Value == null)
                        param.Value = DBNull.Value;

                // The row is written here, before the email check, so later failures do not undo
                // it.
                SQLCOM.ExecuteNonQuery();

                // If ExecuteNonQuery throws, this line is skipped and the using declaration closes
                // the connection.
                conn.Close();

                // Send Email.
                if (isEmail(Email))
                {
                    using SmtpClient client = new SmtpClient();
                    // Mail goes to an SMTP server on the local machine at port 25 without SSL;
                    // Timeout is in milliseconds, so Send waits up to 10 seconds.
                    client.Port = 25;
                    client.Host = "127.0.0.1";
                    client.EnableSsl = false;
                    client.Timeout = 10000;
                    client.DeliveryMethod = SmtpDeliveryMethod.Network;
                    client.UseDefaultCredentials = false;
                    // An empty credential object is supplied because default credentials are
                    // turned off.
                    client.Credentials = new System.Net.NetworkCredential();

                    using MailMessage msg = new MailMessage("tech@company.example", "orders@company.example");
                    msg.CC.Add("staff1@company.example");
                    msg.CC.Add("staff2@company.example");
                    msg.CC.Add("staff3@partner.example");
                    msg.Subject = "Order Hard Copy Request";
                    // The body is built by appending one labelled line per field; name and address
                    // lines are uppercased, and the other fields keep their case.
                    msg.Body = "Detail Information\n";
                    // Every field is trimmed here; a field left out (null) is written as empty.
                    msg.Body = msg.Body + "Cert No: " + CertNumber?.Trim() + System.Environment.NewLine;
                    msg.Body = msg.Body + "Weight: " + weight?.Trim() + System.Environment.NewLine;
                    msg.Body = msg.Body + "Purchase Date: " + PurchaseDate?.Trim() + System.Environment.NewLine;
                    msg.Body = msg.Body + "Receipt Number: " + RecieptNumber?.Trim() + System.Environment.NewLine;
                    msg.Body = msg.Body + "Store: " + Store?.Trim() + System.Environment.NewLine;
                    msg.Body = msg.Body + "Price: " + Price?.Trim() + System.Environment.NewLine + System.Environment.NewLine;
                    msg.Body = msg.Body + FirstName?.Trim().ToUpper() + " " + LastName?.Trim().ToUpper() + System.Environment.NewLine;
                    msg.Body = msg.Body + Address1?.Trim().ToUpper() + System.Environment.NewLine;
                    msg.Body = msg.Body + Address2?.Trim().ToUpper() + System.Environment.NewLine;
                    msg.Body = msg.Body + City?.Trim().ToUpper() + " " + State?.Trim().ToUpper() + " " + ZipCode?.Trim().ToUpper() + System.Environment.NewLine;
                    msg.Body = msg.Body + Country?.Trim().ToUpper() + System.Environment.NewLine + System.Environment.NewLine;
                    msg.Body = msg.Body + "Phone Number: " + Phone?.Trim() + System.Environment.NewLine;
                    // No null guard is needed because isEmail has already rejected a null or empty
                    // Email.
                    msg.Body = msg.Body + "Email: " + Email.Trim() + System.Environment.NewLine;
                    // A send failure goes to the catch below and returns false even though the row
                    // was already inserted.
                    client.Send(msg);
                }
                else
                    ret = false;
            }
            catch (Exception)
            {
                // The exception is discarded, so the caller sees only false and cannot tell which
                // step failed.
                ret = false;
            }

            return ret;
        }

        private static bool isEmail(string inputEmail)
        {
            if (String.IsNullOrEmpty(inputEmail)) return false;

            string strRegex = @"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}\." 
              + @"[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\.)+))" 
              + @"([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$"; 
            // A new Regex is built on every call.
            Regex re = new Regex(strRegex);
            if (re.IsMatch(inputEmail))
                return (true);
            else
                return (false);
        }
    }
}
