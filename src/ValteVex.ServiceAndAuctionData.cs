/*
 * Overwrites a subscriber's account, billing and shipping details in the [Subscribers] table
 * through the UpdateExistAccount SOAP web method, matching rows by user name and reporting the
 * outcome only as a bool. The ValteVex service class also declares a nested SoapHeader type that
 * carries a user name and password, and keeps one instance of it in a public field. Three plain
 * data classes follow for auction records of colored gemstones, fancy-color diamonds and colorless
 * diamonds. They repeat many of the same field names and store nearly every value, including
 * dates, weights and prices, as a string. Only the integer record id and the boolean pair flag
 * have other types.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Security;
using System.Web;
using System.Security.Cryptography;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace ValteVex
{
    [WebService(Namespace = "http://gemmarket.example/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.None)]
    [System.ComponentModel.ToolboxItem(false)]
    public partial class ValteVex : System.Web.Services.WebService
    {
        /// <summary>
        /// ASMX creates the service object itself for each request, so it needs a public
        /// parameterless constructor. Field initializers such as ImagesURL therefore run again on
        /// every instantiation.
        /// </summary>
        public ValteVex() { }

        /// <summary>
        /// additional header on SOAP messages used for authentication
        /// </summary>
        public class AuthSoapHd : SoapHeader
        {
            /// <summary>
            /// Backing field for the user name sent in the SOAP header; it stays null unless the
            /// client supplies the element.
            /// </summary>
            private string _UserName;
            /// <summary>
            /// The SOAP serializer reads and writes public read/write properties, so both the
            /// getter and the setter are needed for the value to cross the wire.
            /// </summary>
            public string UserName
            {
                get { return _UserName; }
                set { _UserName = value; }
            }

            private string _Password;
            /// <summary>
            /// Holds the password as plain text in memory, exactly as the client sent it in the
            /// header, with no transformation applied.
            /// </summary>
            public string Password
            {
                get { return _Password; }
                set { _Password = value; }
            }
        }
        /// <summary>
        /// ASMX fills a header field only for web methods whose SoapHeader attribute names that
        /// member. UpdateExistAccount carries no such attribute, so this field is left unset during
        /// that call.
        /// </summary>
        public AuthSoapHd AuthHeader;
        /// <summary>
        /// Read from the CertImagesLocation app setting each time an instance is constructed. The
        /// AppSettings indexer yields null when the key is absent, so any code using this value
        /// must allow for null.
        /// </summary>
        private string ImagesURL = ConfigurationManager.AppSettings["CertImagesLocation"];


        #region Subscription Service

        /// <summary>
        /// Builds one parameterized UPDATE that sets every listed column, binds each argument by
        /// name and runs it on a fresh connection. It returns true once the statement has executed
        /// and false if any step throws, so a caller gets no error detail.
        /// </summary>
        [WebMethod]
        public bool UpdateExistAccount(string UserName, string CompanyName, string TypeOfBusiness, string ContactFirstName, string ContactLastName, string BillingCompanyName, string BillingContactName, string BillingStreetAddress, string BillingAddress2, string BillingCity, string BillingState, string BillingZip, string BillingCountry, string ShippingCompanyName, string ShippingContactName, string ShippingStreetAddress, string ShippingAddress2, string ShippingCity, string ShippingState, string ShippingZip, string ShippingCountry, string Phone, string Fax, string Email, string Comment, int SubscriberType)
        {
            // Starts as false, so any exception that reaches the catch leaves this value in place.
            bool functionReturnValue = false;
            try
            {
                using SqlConnection Conn = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
                // The connection is opened inside the try block. A missing "MarketMonitor"
                // connection string causes an exception when reading ConnectionString, and a
                // failed open also throws; both end in a false result.
                Conn.Open();
                string sSQL = "";
                // Every column is assigned whatever value was passed, so a caller must send all
                // fields, not only the changed ones. For example, passing null for Fax writes NULL
                // to [Fax] through the DBNull loop below. The WHERE clause updates every row with
                // a matching [UserName], and updates none if there is no match.
                sSQL = "UPDATE [Subscribers]" + Environment.NewLine+
                   "SET [CompanyName] = @CompanyName" + Environment.NewLine +
                  ",[TypeOfBusiness] = @TypeOfBusiness" + Environment.NewLine +
                  ",[ContactFirstName] = @ContactFirstName" + Environment.NewLine +
                  ",[ContactLastName] = @ContactLastName" + Environment.NewLine +
                  ",[BillingStreetAddress] = @BillingStreetAddress" + Environment.NewLine +
                  ",[BillingAddress2] = @BillingAddress2" + Environment.NewLine +
                  ",[BillingCity] = @BillingCity" + Environment.NewLine +
                  ",[BillingState] = @BillingState" + Environment.NewLine +
                  ",[BillingZip] = @BillingZip" + Environment.NewLine +
                  ",[BillingCountry] = @BillingCountry" + Environment.NewLine +
                  ",[ShippingStreetAddress] = @ShippingStreetAddress" + Environment.NewLine +
                  ",[ShippingAddress2] = @ShippingAddress2" + Environment.NewLine +
                  ",[ShippingCity] = @ShippingCity" + Environment.NewLine +
                  ",[ShippingState] = @ShippingState" + Environment.NewLine +
                  ",[ShippingZip] = @ShippingZip" + Environment.NewLine +
                  ",[ShippingCountry] = @ShippingCountry" + Environment.NewLine +
                  ",[Phone] = @Phone" + Environment.NewLine +
                  ",[Fax] = @Fax" + Environment.NewLine +
                  ",[Email] = @Email" + Environment.NewLine +
                  ",[Comment] = @Comment" + Environment.NewLine +
                  ",[ShippingCompanyName] = @ShippingCompanyName" + Environment.NewLine +
                  ",[ShippingContactName] = @ShippingContactName" + Environment.NewLine +
                  ",[BillingCompanyName] = @BillingCompanyName" + Environment.NewLine +
                  ",[BillingContactName] = @BillingContactName" + Environment.NewLine +
                  ",[SubscriberType] = @SubscriberType" + Environment.NewLine +
                  "Where [UserName] = @UserName";
                // A plain text command whose values are supplied only through parameters, so the
                // argument strings are never spliced into the SQL text.
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = Conn;
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = sSQL;
                // SqlClient matches parameters to the @names in the text by name, not by position.
                // Every @name in sSQL must have a matching Add, or the server raises an error and
                // the method returns false.
                cmd.Parameters.Add(new SqlParameter("@CompanyName", CompanyName));
                cmd.Parameters.Add(new SqlParameter("@TypeOfBusiness", TypeOfBusiness));
                cmd.Parameters.Add(new SqlParameter("@ContactFirstName", ContactFirstName));
                cmd.Parameters.Add(new SqlParameter("@ContactLastName", ContactLastName));
                cmd.Parameters.Add(new SqlParameter("@BillingStreetAddress", BillingStreetAddress));
                cmd.Parameters.Add(new SqlParameter("@BillingAddress2", BillingAddress2));
                cmd.Parameters.Add(new SqlParameter("@BillingCity", BillingCity));
                cmd.Parameters.Add(new SqlParameter("@BillingState", BillingState));
                cmd.Parameters.Add(new SqlParameter("@BillingZip", BillingZip));
                cmd.Parameters.Add(new SqlParameter("@BillingCountry", BillingCountry));
                cmd.Parameters.Add(new SqlParameter("@ShippingStreetAddress", ShippingStreetAddress));
                cmd.Parameters.Add(new SqlParameter("@ShippingAddress2", ShippingAddress2));
                cmd.Parameters.Add(new SqlParameter("@ShippingCity", ShippingCity));
                cmd.Parameters.Add(new SqlParameter("@ShippingState", ShippingState));
                cmd.Parameters.Add(new SqlParameter("@ShippingZip", ShippingZip));
                cmd.Parameters.Add(new SqlParameter("@ShippingCountry", ShippingCountry));
                cmd.Parameters.Add(new SqlParameter("@Phone", Phone));
                cmd.Parameters.Add(new SqlParameter("@Fax", Fax));
                cmd.Parameters.Add(new SqlParameter("@Email", Email));
                // Because binding is by name, the WHERE key can be added among the SET values
                // without affecting the statement.
                cmd.Parameters.Add(new SqlParameter("@UserName", UserName));
                cmd.Parameters.Add(new SqlParameter("@Comment", Comment));

                // These four billing and shipping name columns are bound after the address fields
                // but correspond to the SET entries near the end of the SQL text; binding by name
                // keeps that mismatch of order harmless.
                cmd.Parameters.Add(new SqlParameter("@ShippingCompanyName", ShippingCompanyName));
                cmd.Parameters.Add(new SqlParameter("@ShippingContactName", ShippingContactName));
                cmd.Parameters.Add(new SqlParameter("@BillingCompanyName", BillingCompanyName));
                cmd.Parameters.Add(new SqlParameter("@BillingContactName", BillingContactName));
                // SubscriberType is a variable, so this resolves to the (string, object)
                // constructor and the int is boxed as the value. A literal 0 written here would
                // instead convert to SqlDbType and select the other overload.
                cmd.Parameters.Add(new SqlParameter("@SubscriberType", SubscriberType));

                // A parameter whose Value is null counts as not supplied in ADO.NET and makes the
                // command fail. Replacing null with DBNull.Value sends an SQL NULL instead. Only
                // the string arguments can be null; the boxed SubscriberType never is.
                foreach (SqlParameter p in cmd.Parameters)
                {
                    if ((p.Value == null))
                    {
                        p.Value = System.DBNull.Value;
                    }
                }
                // The affected-row count is discarded. An unknown UserName updates 0 rows and the
                // method still reports true.
                cmd.ExecuteNonQuery();
                // If ExecuteNonQuery throws, the using declaration still closes the connection.
                Conn.Close();
                // Reached only after ExecuteNonQuery has returned without throwing, so true means
                // the statement ran, not that a row changed.
                functionReturnValue = true;
            }
            catch (Exception)
            {
                // Every exception type ends here, including configuration lookups, connection
                // failures and SQL errors. The exception is dropped, so callers see only false.
                functionReturnValue = false;
            }
            // A single exit point returns the flag set in the try or the catch block.
            return functionReturnValue;
        }

        #endregion

        
    }

    /// <summary>
    /// Property-only record for one colored gemstone auction lot. Every text property defaults to
    /// null, RecID to 0 and HasPair to false until a caller sets them.
    /// </summary>
    public class AuctionColorGemStoneData
    {
        private int _RecID;
        private string _CountryOfOrigin;
        private string _AuctionDate;
        private string _Location;
        private string _Lot;
        private string _ItemType;
        private string _ItemDescription;
        private string _Designer;
        /// <summary>
        /// Separates the kind of stone from ItemType, so a lot can hold a gemstone inside a jewelry
        /// item described elsewhere.
        /// </summary>
        private string _GemstoneType;
        private string _Shape;
        /// <summary>
        /// Weight, like the price and estimate fields below, is stored as a string. No parsing or
        /// range check happens here, so any numeric format is whatever the code that fills the
        /// object supplies.
        /// </summary>
        private string _Weight;
        private string _Color;
        /// <summary>
        /// Hue and Tone sit beside Color as separate free-text values; this class does not combine
        /// or validate them.
        /// </summary>
        private string _Hue;
        private string _Tone;
        private string _Clarity;
        private string _Cert;
        private string _CertNumber;
        /// <summary>
        /// PricePerCara and TotalPrice are independent strings. Nothing here derives one from the
        /// other or from Weight, so they can disagree if set inconsistently.
        /// </summary>
        private string _PricePerCara;
        private string _TotalPrice;
        private string _LowEstimatePrice;
        private string _HighEstimatePrice;
        private string _Auction;
        private string _SellNumber;
        private string _Comments;
        private string _Enhancement;
        /// <summary>
        /// A bool rather than a string, so it reads false when the loader never sets it.
        /// </summary>
        private bool _HasPair;

        /// <summary>
        /// The only integer identifier on the record; it reads 0 until assigned.
        /// </summary>
        public int RecID
        {
            get { return _RecID; }
            set { _RecID = value; }
        }
        public string CountryOfOrigin
        {
            get { return _CountryOfOrigin; }
            set { _CountryOfOrigin = value; }
        }
        public string AuctionDate
        {
            get { return _AuctionDate; }
            set { _AuctionDate = value; }
        }
        public string Location
        {
            get { return _Location; }
            set { _Location = value; }
        }
        public string Lot
        {
            get { return _Lot; }
            set { _Lot = value; }
        }
        public string ItemType
        {
            get { return _ItemType; }
            set { _ItemType = value; }
        }
        public string ItemDescription
        {
            get { return _ItemDescription; }
            set { _ItemDescription = value; }
        }
        public string Designer
        {
            get { return _Designer; }
            set { _Designer = value; }
        }
        public string GemstoneType
        {
            get { return _GemstoneType; }
            set { _GemstoneType = value; }
        }
        public string Shape
        {
            get { return _Shape; }
            set { _Shape = value; }
        }
        public string Weight
        {
            get { return _Weight; }
            set { _Weight = value; }
        }
        public string Color
        {
            get { return _Color; }
            set { _Color = value; }
        }
        public string Hue
        {
            get { return _Hue; }
            set { _Hue = value; }
        }
        public string Tone
        {
            get { return _Tone; }
            set { _Tone = value; }
        }
        public string Clarity
        {
            get { return _Clarity; }
            set { _Clarity = value; }
        }
        public string Cert
        {
            get { return _Cert; }
            set { _Cert = value; }
        }
        public string CertNumber
        {
            get { return _CertNumber; }
            set { _CertNumber = value; }
        }
        public string PricePerCara
        {
            get { return _PricePerCara; }
            set { _PricePerCara = value; }
        }
        public string TotalPrice
        {
            get { return _TotalPrice; }
            set { _TotalPrice = value; }
        }
        public string LowEstimatePrice
        {
            get { return _LowEstimatePrice; }
            set { _LowEstimatePrice = value; }
        }
        public string HighEstimatePrice
        {
            get { return _HighEstimatePrice; }
            set { _HighEstimatePrice = value; }
        }
        public string Auction
        {
            get { return _Auction; }
            set { _Auction = value; }
        }
        public string SellNumber
        {
            get { return _SellNumber; }
            set { _SellNumber = value; }
        }
        public string Comments
        {
            get { return _Comments; }
            set { _Comments = value; }
        }
        public string Enhancement
        {
            get { return _Enhancement; }
            set { _Enhancement = value; }
        }
        public bool HasPair
        {
            get { return _HasPair; }
            set { _HasPair = value; }
        }
    }

    /// <summary>
    /// Property-only record for a fancy-color diamond auction lot. It replaces the gemstone class's
    /// single Color with separate color-description fields and adds DiamondType, and it has no
    /// CountryOfOrigin or Enhancement property.
    /// </summary>
    public class AuctionFancyColorDiamondData
    {
        private int _RecID;
        /// <summary>
        /// LongColor, Level, Intensity and Dominant are stored separately as free text. No code in
        /// these classes splits or rebuilds one from the others.
        /// </summary>
        private string _LongColor;
        private string _Level;
        private string _Intensity;
        private string _Dominant;
        private string _AuctionDate;
        private string _Location;
        private string _Lot;
        private string _ItemType;
        private string _ItemDescription;
        private string _Designer;
        private string _Shape;
        /// <summary>
        /// Weight stays a string here too, so sorting or comparing lots by weight requires parsing
        /// it outside this class.
        /// </summary>
        private string _Weight;
        private string _Clarity;
        private string _Cert;
        private string _CertNumber;
        /// <summary>
        /// Price and estimate values are strings with no currency or numeric format enforced.
        /// </summary>
        private string _PricePerCara;
        private string _TotalPrice;
        private string _LowEstimatePrice;
        private string _HighEstimatePrice;
        private string _Auction;
        private string _SellNumber;
        private string _Comments;
        /// <summary>
        /// Free-text diamond classification; it is also present on the colorless diamond record but
        /// not on the gemstone record.
        /// </summary>
        private string _DiamondType;
        /// <summary>
        /// Defaults to false when unset, as on the other two auction records.
        /// </summary>
        private bool _HasPair;

        public int RecID
        {
            get { return _RecID; }
            set { _RecID = value; }
        }
        public string LongColor
        {
            get { return _LongColor; }
            set { _LongColor = value; }
        }
        public string Level
        {
            get { return _Level; }
            set { _Level = value; }
        }
        public string Intensity
        {
            get { return _Intensity; }
            set { _Intensity = value; }
        }
        public string Dominant
        {
            get { return _Dominant; }
            set { _Dominant = value; }
        }
        public string AuctionDate
        {
            get { return _AuctionDate; }
            set { _AuctionDate = value; }
        }
        public string Location
        {
            get { return _Location; }
            set { _Location = value; }
        }
        public string Lot
        {
            get { return _Lot; }
            set { _Lot = value; }
        }
        public string ItemType
        {
            get { return _ItemType; }
            set { _ItemType = value; }
        }
        public string ItemDescription
        {
            get { return _ItemDescription; }
            set { _ItemDescription = value; }
        }
        public string Designer
        {
            get { return _Designer; }
            set { _Designer = value; }
        }
        public string Shape
        {
            get { return _Shape; }
            set { _Shape = value; }
        }
        public string Weight
        {
            get { return _Weight; }
            set { _Weight = value; }
        }
        public string Clarity
        {
            get { return _Clarity; }
            set { _Clarity = value; }
        }
        public string Cert
        {
            get { return _Cert; }
            set { _Cert = value; }
        }
        public string CertNumber
        {
            get { return _CertNumber; }
            set { _CertNumber = value; }
        }
        public string PricePerCara
        {
            get { return _PricePerCara; }
            set { _PricePerCara = value; }
        }
        public string TotalPrice
        {
            get { return _TotalPrice; }
            set { _TotalPrice = value; }
        }
        public string LowEstimatePrice
        {
            get { return _LowEstimatePrice; }
            set { _LowEstimatePrice = value; }
        }
        public string HighEstimatePrice
        {
            get { return _HighEstimatePrice; }
            set { _HighEstimatePrice = value; }
        }
        public string Auction
        {
            get { return _Auction; }
            set { _Auction = value; }
        }
        public string SellNumber
        {
            get { return _SellNumber; }
            set { _SellNumber = value; }
        }
        public string Comments
        {
            get { return _Comments; }
            set { _Comments = value; }
        }
        public string DiamondType
        {
            get { return _DiamondType; }
            set { _DiamondType = value; }
        }
        public bool HasPair
        {
            get { return _HasPair; }
            set { _HasPair = value; }
        }
    }

    /// <summary>
    /// Property-only record for a colorless diamond auction lot. It shares most fields with the
    /// gemstone class, adds DiamondType and the cut-related grades, and drops Hue and Tone.
    /// </summary>
    public class AuctionColorlessDiamondData
    {
        private int _RecID;
        private string _CountryOfOrigin;
        private string _AuctionDate;
        private string _Location;
        private string _Lot;
        private string _ItemType;
        private string _ItemDescription;
        private string _Designer;
        private string _DiamondType;
        private string _Shape;
        private string _Weight;
        /// <summary>
        /// A single Color string, unlike the fancy-color record, which splits color across four
        /// fields.
        /// </summary>
        private string _Color;
        private string _Clarity;
        /// <summary>
        /// CutGrade, Polish, Symmetry and Fluorescence appear only on this record type. All four
        /// are unchecked strings.
        /// </summary>
        private string _CutGrade;
        private string _Polish;
        private string _Symmetry;
        private string _Fluorescence;
        private string _Cert;
        private string _CertNumber;
        /// <summary>
        /// As in the other records, PricePerCara, TotalPrice and the two estimates are stored as
        /// text and never computed from one another.
        /// </summary>
        private string _PricePerCara;
        private string _TotalPrice;
        private string _LowEstimatePrice;
        private string _HighEstimatePrice;
        private string _Auction;
        private string _SellNumber;
        private string _Comments;
        /// <summary>
        /// Enhancement is kept on this record and the gemstone record but is absent from the
        /// fancy-color diamond record.
        /// </summary>
        private string _Enhancement;
        private bool _HasPair;

        public int RecID
        {
            get { return _RecID; }
            set { _RecID = value; }
        }
        public string CountryOfOrigin
        {
            get { return _CountryOfOrigin; }
            set { _CountryOfOrigin = value; }
        }
        public string AuctionDate
        {
            get { return _AuctionDate; }
            set { _AuctionDate = value; }
        }
        public string Location
        {
            get { return _Location; }
            set { _Location = value; }
        }
        public string Lot
        {
            get { return _Lot; }
            set { _Lot = value; }
        }
        public string ItemType
        {
            get { return _ItemType; }
            set { _ItemType = value; }
        }
        public string ItemDescription
        {
            get { return _ItemDescription; }
            set { _ItemDescription = value; }
        }
        public string Designer
        {
            get { return _Designer; }
            set { _Designer = value; }
        }
        public string DiamondType
        {
            get { return _DiamondType; }
            set { _DiamondType = value; }
        }
        public string Shape
        {
            get { return _Shape; }
            set { _Shape = value; }
        }
        public string Weight
        {
            get { return _Weight; }
            set { _Weight = value; }
        }
        public string Color
        {
            get { return _Color; }
            set { _Color = value; }
        }
        public string Clarity
        {
            get { return _Clarity; }
            set { _Clarity = value; }
        }
        public string CutGrade
        {
            get { return _CutGrade; }
            set { _CutGrade = value; }
        }
        public string Polish
        {
            get { return _Polish; }
            set { _Polish = value; }
        }
        public string Symmetry
        {
            get { return _Symmetry; }
            set { _Symmetry = value; }
        }
        public string Fluorescence
        {
            get { return _Fluorescence; }
            set { _Fluorescence = value; }
        }
        public string Cert
        {
            get { return _Cert; }
            set { _Cert = value; }
        }
        public string CertNumber
        {
            get { return _CertNumber; }
            set { _CertNumber = value; }
        }
        public string PricePerCara
        {
            get { return _PricePerCara; }
            set { _PricePerCara = value; }
        }
        public string TotalPrice
        {
            get { return _TotalPrice; }
            set { _TotalPrice = value; }
        }
        public string LowEstimatePrice
        {
            get { return _LowEstimatePrice; }
            set { _LowEstimatePrice = value; }
        }
        public string HighEstimatePrice
        {
            get { return _HighEstimatePrice; }
            set { _HighEstimatePrice = value; }
        }
        public string Auction
        {
            get { return _Auction; }
            set { _Auction = value; }
        }
        public string SellNumber
        {
            get { return _SellNumber; }
            set { _SellNumber = value; }
        }
        public string Comments
        {
            get { return _Comments; }
            set { _Comments = value; }
        }
        public string Enhancement
        {
            get { return _Enhancement; }
            set { _Enhancement = value; }
        }
        /// <summary>
        /// Reads false unless a caller sets it, matching the pair flag on the other two records.
        /// </summary>
        public bool HasPair
        {
            get { return _HasPair; }
            set { _HasPair = value; }
        }
    }
}
