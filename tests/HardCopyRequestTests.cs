/*
 * Tests the hard-copy request job from end to end. Each case first removes its certificate's row
 * from DiamondIDv2, then sends a request through Host.Post or Host.Soap. It then checks the stored
 * row and reads the mail log that the running service writes. Mail reaches the log some time after
 * the answer, so the tests poll the file instead of reading it once. The log lives under RUN_DIR,
 * or under a valtevex folder in the temp path when that variable is unset.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;
using static ValteVex.Tests.Host;

namespace ValteVex.Tests
{
    public class HardCopyRequestTests
    {
        const string DI = "DiamondIDv2";
        static readonly string MailLog = Path.Combine(Environment.GetEnvironmentVariable("RUN_DIR") ?? Path.Combine(Path.GetTempPath(), "valtevex"), "mail.log");

        /// <summary>
        /// Clearing the certificate first lets Stored find exactly one row; every field except
        /// weight, price and email is fixed.
        /// </summary>
        static bool Request(string cert, string weight, string price, string email)
        {
            Sql(DI, "DELETE FROM HardCopyRequestTable WHERE CertNumber = @p0", cert);
            return bool.Parse(Post("UploadCustomerHardCopyRequestToDB",
            ("CertNumber", cert), ("weight", weight), ("PurchaseDate", "3/1/2015"), ("RecieptNumber", "R-" + cert), ("Store", "Main Street Jewelers"), ("Price", price),
            ("FirstName", "Ann"), ("LastName", "Lee"), ("Address1", "1 Main St"), ("Address2", "Apt 2"), ("City", "Springfield"), ("State", "Il"), ("ZipCode", "62701"),
            ("Country", "usa"), ("Phone", "555-0100"), ("Email", email)));
        }

        /// <summary>
        /// Joins the columns with '|' so one compare covers the whole row; Single throws on zero or
        /// several rows.
        /// </summary>
        static string Stored(string cert) => string.Join("|", Query(DI, "SELECT CertNumber, Weight, PurchaseDate, Price, FirstName, Email FROM HardCopyRequestTable WHERE CertNumber = @p0", cert).Single());

        [Fact]
        public void RequestIsStoredAndMailedToStaff()
        {
            // The padded weight comes back stored as 1.01 and the price 1234.50 as 1234.5.
            Assert.True(Request("HC1", " 1.01 ", "1234.50", "ann@example.com"));
            Assert.Equal("HC1|1.01|3/1/2015|1234.5|Ann|ann@example.com", Stored("HC1"));
            string mail = "";
            // Tries up to 50 reads 100 ms apart, about five seconds; on timeout the asserts below
            // fail on the last text read.
            for (int i = 0; i < 50 && !mail.Contains("Cert No: HC1"); i++, Thread.Sleep(100))
                mail = File.ReadAllText(MailLog);
            Assert.Contains("To: orders@company.example", mail);
            // Line ends are made CRLF before the compare, so LF or CRLF logs both match; name and
            // address are upper-cased, price keeps its sent text.
            Assert.Contains("Cert No: HC1\r\nWeight: 1.01\r\nPurchase Date: 3/1/2015\r\nReceipt Number: R-HC1\r\nStore: Main Street Jewelers\r\nPrice: 1234.50\r\n\r\nANN LEE\r\n1 MAIN ST\r\nAPT 2\r\nSPRINGFIELD IL 62701\r\nUSA\r\n", mail.Replace("\r\n", "\n").Replace("\n", "\r\n"));
        }

        [Fact]
        public void RequestWithoutTheSecondAddressLineIsStillMailed()
        {
            // SOAP lets the request leave out Address2 entirely, which Request always fills.
            Sql(DI, "DELETE FROM HardCopyRequestTable WHERE CertNumber = 'HC3'");
            string answer = Soap("UploadCustomerHardCopyRequestToDB", "", "<CertNumber>HC3</CertNumber><weight>1</weight><PurchaseDate>3/1/2015</PurchaseDate><RecieptNumber>R3</RecieptNumber>"
                + "<Store>Main</Store><Price>10</Price><FirstName>Bo</FirstName><LastName>Ng</LastName><Address1>2 Elm St</Address1><City>Austin</City><State>TX</State>"
                + "<ZipCode>73301</ZipCode><Country>USA</Country><Phone>555-0101</Phone><Email>bo@example.com</Email>");
            Assert.Contains("<UploadCustomerHardCopyRequestToDBResult>true</UploadCustomerHardCopyRequestToDBResult>", answer);
            string mail = "";
            for (int i = 0; i < 50 && !mail.Contains("Cert No: HC3"); i++, Thread.Sleep(100))
                mail = File.ReadAllText(MailLog);
            Assert.Contains("2 ELM ST", mail);
        }

        [Fact]
        public void BadAddressIsStoredButNotMailedAndUnparsableNumbersAreZero()
        {
            // Both numbers fail to parse and the email is not an address: the answer is false, yet
            // the row is stored with 0s.
            Assert.False(Request("HC2", "heavy", "$12.50", "not-an-address"));
            Assert.Equal("HC2|0|3/1/2015|0|Ann|not-an-address", Stored("HC2"));
            // With nothing to poll for, a fixed wait gives a late write time to appear.
            Thread.Sleep(300);
            Assert.DoesNotContain("Cert No: HC2", File.ReadAllText(MailLog));
        }
    }
}
