/*
 * Exposes web-service methods that read the MarketMonitor database and return price tables and
 * auction listings as delimited text. Each method opens its own connection from the configured
 * connection string and runs its SQL on a single command object. Each builds a header line and
 * then appends one line per row, with commas for the diamond and coloured-gem price tables and
 * semicolons for the memo and auction reports. The milli-diamond method first turns grade names
 * into numeric values so it can filter by range. The auction-gemstone method builds its WHERE and
 * ORDER BY from optional filter helpers, groups rows by per-carat price and lot, merges paired
 * records and prints each group together.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Data;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;
using System.Collections.Generic;

namespace ValteVex
{
    public partial class ValteVex : System.Web.Services.WebService
    {
        #region MilliDiamonds

        /// <summary>
        /// Returns a comma-separated price table for small diamonds of one shape whose colour,
        /// clarity and weight fall in the requested ranges. Grade names are first turned into
        /// numeric values through lookup tables, because the price query compares those values
        /// rather than names. An inverted range in any of the three returns an empty string,
        /// without even the header.
        /// </summary>
        [WebMethod]
        public string GetMKMilliDiamondPrice(string shape, string clarityfrom, string clarityto, string colorfrom, string colorto, double weightfrom, double weighto)
        {
            // The header has five columns, matching the five fields appended for each row below.
            string Result = "Color,Clarity,Weight Range,Size,Price" + System.Environment.NewLine;

            using SqlConnection oConn = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
            oConn.Open();

            SqlCommand cmd = new SqlCommand();
            cmd.Connection = oConn;
            cmd.CommandType = CommandType.Text;

            // These defaults push an unmatched from-name high and an unmatched to-name low. Unless
            // stored values reach 9999 or fall to 0, the range check below then sees from above to
            // and returns an empty string.
            int clarityfromValue = 9999;
            int claritytoValue = 0;

            // The same command is reused for all four lookups. Only the first row read is used, so
            // a duplicated grade name yields whichever value the server returns first.
            cmd.CommandText = "SELECT [ClarityValue] FROM [DiamondClarity] Where [ClarityName] = @ClarityName";
            cmd.Parameters.Add(new SqlParameter("@ClarityName", clarityfrom));
            SqlDataReader dr = cmd.ExecuteReader();
            if (dr.Read())
            {
                clarityfromValue = int.Parse(dr["ClarityValue"].ToString());
            }
            dr.Close();

            // Parameters are cleared so the second lookup binds only the to-name.
            cmd.Parameters.Clear();
            cmd.Parameters.Add(new SqlParameter("@ClarityName", clarityto));
            dr = cmd.ExecuteReader();
            if (dr.Read())
            {
                claritytoValue = int.Parse(dr["ClarityValue"].ToString());
            }
            dr.Close();

            int colorfromValue = 9999;
            int colortoValue = 0;

            // The colour names are resolved the same way against the colour table, giving
            // ColorValue bounds.
            cmd.CommandText = "SELECT [ColorValue] From [ColorlessDiamondColor] Where [ColorName] = @ColorName";
            cmd.Parameters.Add(new SqlParameter("@ColorName", colorfrom));
            dr = cmd.ExecuteReader();

            if (dr.Read())
            {
                colorfromValue = int.Parse(dr["ColorValue"].ToString());
            }
            dr.Close();

            cmd.Parameters.Clear();
            cmd.Parameters.Add(new SqlParameter("@ColorName", colorto));
            dr = cmd.ExecuteReader();
            if (dr.Read())
            {
                colortoValue = int.Parse(dr["ColorValue"].ToString());
            }
            dr.Close();

            // Each range must run from low to high, and any inverted one empties the result. For
            // example, weightfrom 0.10 with weighto 0.05 gives "" rather than a header-only table.
            if (colorfromValue > colortoValue || clarityfromValue > claritytoValue || weightfrom > weighto)
            {
                Result = "";
            }
            else
            {
                // The WHERE conditions on shape, colour and clarity columns narrow the left joins,
                // so price rows without a match in those tables drop out. The weight test is a
                // strict overlap check. A band of 0.01-0.03 is kept for a request of 0.02-0.10,
                // because 0.03 > 0.02 and 0.01 < 0.10. It is dropped for a request of 0.03-0.10,
                // because 0.03 > 0.03 fails.
                cmd.CommandText = @"SELECT sd.[Price]
                                    ,cl.[RecID] as [ClarityID]
                                    ,cl.[ClarityName]
                                    ,co.[ColorName]
                                    ,co.[RecID] as [ColorID]
                                    ,sd.[WeightFrom]
                                    ,sd.[WeightTo]
                                    ,sd.[SizeMM]
                                FROM [SmallDiamondPrice] as sd
                                Left join [DiamondClarity] as cl on sd.ClarityID = cl.RecID
                                Left join [ColorlessDiamondColor] as co on sd.ColorID = co.RecID
                                Left join [DiamondShape] as sh on sd.ShapeID = sh.RecID
                            where sh.ShapeName = @ShapeName and co.ColorValue >= @colorFromValue and co.ColorValue <= @colorToValue and cl.ClarityValue >= @clarityFromValue and cl.ClarityValue <= @clarityToValue and sd.[WeightTo] > @WeightFrom and sd.[WeightFrom] < @WeightTo";

                // Removes the lookup parameters so only the seven below are bound to the price
                // query.
                cmd.Parameters.Clear();

                cmd.Parameters.Add(new SqlParameter("@ShapeName", shape));
                cmd.Parameters.Add(new SqlParameter("@colorFromValue", colorfromValue));
                cmd.Parameters.Add(new SqlParameter("@colorToValue", colortoValue));
                cmd.Parameters.Add(new SqlParameter("@clarityFromValue", clarityfromValue));
                cmd.Parameters.Add(new SqlParameter("@clarityToValue", claritytoValue));
                cmd.Parameters.Add(new SqlParameter("@WeightFrom", weightfrom));
                cmd.Parameters.Add(new SqlParameter("@WeightTo", weighto));

                dr = cmd.ExecuteReader();

                double priceValue = 0.00;
                string sizemm = "";
                while (dr.Read())
                {
                    priceValue = double.Parse(dr["Price"].ToString());
                    sizemm = dr["SizeMM"] == DBNull.Value ? "" : dr["SizeMM"].ToString();

                    // Convert.ToInt32 rounds the price to the nearest whole number, with halves
                    // going to the even neighbour, so 1250.5 prints as 1250 and 1251.5 as 1252.
                    // SizeMM may be null and then prints as an empty field.
                    Result = Result
                             + dr["ColorName"].ToString()
                             + ","
                             + dr["ClarityName"].ToString()
                             + ","
                             + dr["WeightFrom"].ToString()
                             + " - "
                             + dr["WeightTo"].ToString()
                             + ","
                             + sizemm
                             + ","
                             + Convert.ToInt32(priceValue).ToString()
                             + System.Environment.NewLine;
                }
                dr.Close();
            }

            oConn.Close();
            return Result;
        }

        #endregion

        #region Market Reports

        /// <summary>
        /// Lists rows whose LotsOffer is -1, newest auction date first, as semicolon-separated
        /// lines with only the name, date and location filled in.
        /// </summary>
        [WebMethod]
        public string GetMarketMemoNotYetOpenFromDB()
        {
            string Result = "Auction;AuctionDate;Location;Lots Offer;Lots Sold;% Sold;Sale Total" + System.Environment.NewLine;

            using SqlConnection oConn = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
            oConn.Open();

            SqlCommand cmd = new SqlCommand();
            cmd.Connection = oConn;
            cmd.CommandType = CommandType.Text;
            // This method takes LotsOffer = -1 and GetMarketMemoAlreadyOpenFromDB takes every
            // other value, so each row with a non-null LotsOffer appears in exactly one of the two
            // reports.
            cmd.CommandText = "SELECT * from [AuctionMarketMemo] where [LotsOffer] = -1 order by [AuctionDate] desc";
            SqlDataReader dr = cmd.ExecuteReader();

            while (dr.Read())
            {
                // The four bare separators after Location leave Lots Offer, Lots Sold, % Sold and
                // Sale Total empty, keeping seven fields to match the header. Dates print in the
                // server culture's short date form.
                Result = Result
                    + dr["Auction"].ToString()
                    + ";"
                    + DateTime.Parse(dr["AuctionDate"].ToString()).ToShortDateString()
                    + ";"
                    + dr["Location"].ToString()
                    + ";"
                    + ";"
                    + ";"
                    + ";"
                    + System.Environment.NewLine;
            }
            dr.Close();
            oConn.Close();
            return Result;
        }

        /// <summary>
        /// Produces the same seven-column layout as the not-yet-open report, but fills every
        /// column, for rows whose LotsOffer is not -1.
        /// </summary>
        [WebMethod]
        public string GetMarketMemoAlreadyOpenFromDB()
        {
            string Result = "Auction;AuctionDate;Location;Lots Offer;Lots Sold;% Sold;Sale Total" + System.Environment.NewLine;

            using SqlConnection oConn = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
            oConn.Open();

            SqlCommand cmd = new SqlCommand();
            cmd.Connection = oConn;
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = "SELECT * from [AuctionMarketMemo] where [LotsOffer] <> -1 order by [AuctionDate] desc";
            SqlDataReader dr = cmd.ExecuteReader();

            while (dr.Read())
            {
                // The sale total is formatted as currency in the current culture, and then its
                // last three characters are cut, which drops the cents. Under en-US, 15234.5
                // becomes "$15,234.50" and then "$15,234". A culture with a different currency
                // layout would lose different characters.
                string totalSale = string.Format("{0:c}", double.Parse(dr["SaleTotal"].ToString()));
                totalSale = totalSale.Substring(0, totalSale.Length - 3);

                Result = Result
                    + dr["Auction"].ToString()
                    + ";"
                    + DateTime.Parse(dr["AuctionDate"].ToString()).ToShortDateString()
                    + ";"
                    + dr["Location"].ToString()
                    + ";"
                    + dr["LotsOffer"].ToString()
                    + ";"
                    + dr["LostsSold"].ToString()
                    + ";"
                    + dr["PercentSold"].ToString()
                    + ";"
                    + totalSale
                    + System.Environment.NewLine;
            }
            dr.Close();
            oConn.Close();
            return Result;
        }

        #endregion

        #region ColoredGems

        /// <summary>
        /// Returns two comma-separated tables for one gemstone name in a single string. The first
        /// gives hue values per quality, and the second gives price bands by quality, clarity and
        /// weight. The second header line marks where the price table begins.
        /// </summary>
        [WebMethod]
        public string GetMKColorGemPrice(string Gemstone)
        {
            using SqlConnection oConn = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
            oConn.Open();

            SqlCommand cmd = new SqlCommand();
            cmd.Connection = oConn;
            cmd.CommandType = CommandType.Text;

            string Result = "GemStone,Quality,Hue,Value" + System.Environment.NewLine;

            // Inner joins drop header rows whose stone, quality or hue has no matching record. The
            // stone filter is an exact match on GemStoneName.
            cmd.CommandText = @"SELECT   u.[HueValue]
                                        ,s.[GemStoneName]
                                        ,q.[QualityName]
                                        ,h.[Value]
                            FROM [ColorGemStoneHeader] as h
                            Inner join [ColorGemStone] as s on h.GemStoneID = s.RecID
                            Inner join [ColorGemQuality] as q on h.QualityID = q.RecID
                            Inner join [ColorGemStoneHue] as u on h.HueID = u.RecID
                            where s.[GemStoneName] = @GemStoneName";

            cmd.Parameters.Clear();
            cmd.Parameters.Add(new SqlParameter("@GemStoneName", Gemstone));
            SqlDataReader drHue = cmd.ExecuteReader();

            while (drHue.Read())
            {
                // Value is wrapped in double quotes so that a comma inside it stays within one CSV
                // field.
                Result = Result
                            + drHue["GemStoneName"].ToString()
                            + ","
                            + drHue["QualityName"].ToString()
                            + ","
                            + drHue["HueValue"].ToString()
                            + ",\""
                            + drHue["Value"].ToString()
                            + "\""
                            + System.Environment.NewLine;
            }
            drHue.Close();

            // The second header starts the six-column price section in the same string.
            Result = Result + "GemStone,Quality,Clarity Range,Weight Range,Low Price,High Price" + System.Environment.NewLine;

            cmd.CommandText =
                @"SELECT p.[LowPrice]
                                        ,p.[HighPrice]
                                        ,cl.[ClarityName]
                                        ,s.[GemStoneName]
                                        ,q.[QualityName]
                                        ,p.[WeightFrom]
                                        ,p.[WeightTo]
                            FROM [ColorGemStonePrice] as p
                            Inner join [ColorGemStone] as s on p.GemStoneID = s.RecID
                            Inner join [ColorGemQuality] as q on p.QualityID = q.RecID
                            Inner join [ColorGemClarity] as cl on p.ClarityID = cl.RecID
                            where s.[GemStoneName] = @GemStoneName";

            cmd.Parameters.Clear();
            cmd.Parameters.Add(new SqlParameter("@GemStoneName", Gemstone));

            SqlDataReader drPrice = cmd.ExecuteReader();

            double price_low = 0.00;
            double price_high = 0.00;
            while (drPrice.Read())
            {
                price_low = double.Parse(drPrice["LowPrice"].ToString());
                price_high = double.Parse(drPrice["HighPrice"].ToString());

                // Weights print with two decimals, so 0.5 becomes "0.50". Low and high prices are
                // rounded to whole numbers by Convert.ToInt32, with halves going to the even
                // neighbour.
                Result = Result
                    + drPrice["GemStoneName"].ToString()
                    + ","
                    + drPrice["QualityName"].ToString()
                    + ","
                    + drPrice["ClarityName"].ToString()
                    + ","
                    + double.Parse(drPrice["WeightFrom"].ToString()).ToString("0.00")
                    + " - "
                    + double.Parse(drPrice["WeightTo"].ToString()).ToString("0.00")
                    + ","
                    + Convert.ToInt32(price_low).ToString()
                    + ","
                    + Convert.ToInt32(price_high).ToString()
                    + System.Environment.NewLine;
            }
            drPrice.Close();
            oConn.Close();
            return Result;
        }

        #endregion

        #region Auction Colored Gemstone Records

        /// <summary>
        /// Searches auction records of coloured gemstones by date, lot, weight, an optional price
        /// range, text filters and a sort column, and returns semicolon-separated lines. Rows are
        /// grouped by per-carat price and lot, and paired records are merged into their group. Each
        /// group prints together, with prices only on its first line. Any exception replaces the
        /// whole output with its message.
        /// </summary>
        [WebMethod]
        public string GetMKAuctionColorGemStone(DateTime AuctionDateFrom, DateTime AuctionDateTo, string Location, int LotFrom, int LotTo, string GemStoneType, double WeightFrom, double WeightTo, int PriceSearchOption, double PriceFrom, double PriceTo
            , string Auction, string Shape, string Designer, string Enhancement, string CountryOrigin, string ItemType, string SortColumn, int ASC)
        {
            string Result = "CountryOfOrigin;AuctionDate;Location;Lot;ItemType;ItemDescription;Designer;GemstoneType;Shape;Weight;Color;Hue;Tone;Enhancement;Clarity;Cert;CertNumber;PricePerCara;TotalPrice;LowEstimatePrice;HighEstimatePrice;Auction;SellNumber;Comments" + System.Environment.NewLine;
            try
            {
                // acgList keeps records in query order and drives the output order. acgDictionary
                // maps the key PricePerCara + "-" + Lot, such as "$1,200-45", to every record
                // sharing it. Both collections hold the same objects.
                List<AuctionColorGemStoneData> acgList = new List<AuctionColorGemStoneData>();
                Dictionary<String, List<AuctionColorGemStoneData>> acgDictionary = new Dictionary<string, List<AuctionColorGemStoneData>>();

                using SqlConnection oConn = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
                oConn.Open();

                SqlCommand cmd = new SqlCommand();
                cmd.Connection = oConn;
                cmd.CommandType = CommandType.Text;

                if (WeightFrom > WeightTo | LotFrom > LotTo)
                {
                    Result = "";
                }

                // Each helper's string is appended straight into the WHERE clause after the weight
                // condition. A non-empty result therefore has to begin with a connector such as "
                // And" for the SQL to parse, and an empty string leaves that filter out.
                string locationFilter = GetLocationFilter(Location);
                string shapeFilter = GetShapeFilter(Shape);
                string auctionFilter = GetAuctionFilter(Auction);
                string gemstoneTypeFilter = GetGemstoneTypeFilter(GemStoneType);
                string designerFilter = GetDesignerFilter(Designer);
                string enhancementFilter = GetEnhancementFilter(Enhancement);
                string countryOriginFilter = GetCountryOriginFilter(CountryOrigin);
                string itemTypeFilter = GetItemTypeFilter(ItemType);

                // Option 1 filters on total price and option 2 on per-carat price; any other value
                // applies no price filter. @PriceFrom and @PriceTo are bound either way and go
                // unused when no price filter is set.
                string priceFilter = "";
                if (PriceSearchOption == 1)
                {
                    priceFilter = " And [TotalPrice] >= @PriceFrom And [TotalPrice] <= @PriceTo";
                }
                else if (PriceSearchOption == 2)
                {
                    priceFilter = " And [PricePerCara] >= @PriceFrom And [PricePerCara] <= @PriceTo";
                }

                string orderByFilter = " order by [Weight]";

                // A sort column is accepted only when it consists of word characters, brackets,
                // dots, commas and spaces, such as "[AuctionDate], [Lot]". A null or any other
                // value keeps ordering by Weight. ASC of 1 sorts ascending and any other value
                // appends desc, which applies only to the last listed column.
                if (SortColumn != null && Regex.IsMatch(SortColumn, @"^[\w\[\]\., ]+$"))
                {
                    if (ASC == 1)
                    {
                        orderByFilter = " order by " + SortColumn;
                    }
                    else
                    {
                        orderByFilter = " order by " + SortColumn + " desc";
                    }
                }

                // A lot that is not numeric, such as "12A", passes the lot test whatever the
                // range, because TRY_CAST yields NULL. AND binds tighter than OR, so numeric lots
                // must lie within LotFrom to LotTo inclusive. The date and weight bounds are
                // inclusive as well.
                cmd.CommandText =
                    @"SELECT *
                            FROM [AuctionColorGemstones]
                            where [AuctionDate] >= @AuctionDateFrom And [AuctionDate] <= @AuctionDateTo
                            And (TRY_CAST([Lot] AS int) IS NULL Or TRY_CAST([Lot] AS int) >= @LotFrom And TRY_CAST([Lot] AS int) <= @LotTo)
                            And [Weight] >= @WeightFrom and [Weight] <= @WeightTo"
                            + priceFilter
                            + locationFilter
                            + shapeFilter
                            + auctionFilter
                            + gemstoneTypeFilter
                            + designerFilter
                            + enhancementFilter
                            + countryOriginFilter
                            + itemTypeFilter
                            + orderByFilter;

                cmd.Parameters.Clear();
                cmd.Parameters.Add(new SqlParameter("@AuctionDateFrom", AuctionDateFrom));
                cmd.Parameters.Add(new SqlParameter("@AuctionDateTo", AuctionDateTo));
                cmd.Parameters.Add(new SqlParameter("@LotFrom", LotFrom));
                cmd.Parameters.Add(new SqlParameter("@LotTo", LotTo));
                cmd.Parameters.Add(new SqlParameter("@WeightFrom", WeightFrom));
                cmd.Parameters.Add(new SqlParameter("@WeightTo", WeightTo));
                cmd.Parameters.Add(new SqlParameter("@PriceFrom", PriceFrom));
                cmd.Parameters.Add(new SqlParameter("@PriceTo", PriceTo));

                SqlDataReader dr = cmd.ExecuteReader();

                string CountryOfOrigin = "";
                string AuctionDate = "";
                string location = "";
                string Lot = "";
                string itemType = "";
                string ItemDescription = "";
                string designer = "";
                string gemstoneType = "";
                string shape = "";
                string Weight = "";
                string Color = "";
                string Hue = "";
                string Tone = "";
                string enhancement = "";
                string Clarity = "";
                string Cert = "";
                string CertNumber = "";
                string PricePerCara = "";
                string TotalPrice = "";
                string LowEstimatePrice = "";
                string HighEstimatePrice = "";
                string auction = "";
                string SellNumber = "";
                string comments = "";

                while (dr.Read())
                {
                    CountryOfOrigin = "";
                    AuctionDate = "";
                    location = "";
                    Lot = "";
                    itemType = "";
                    ItemDescription = "";
                    designer = "";
                    gemstoneType = "";
                    shape = "";
                    Weight = "";
                    Color = "";
                    Hue = "";
                    Tone = "";
                    enhancement = "";
                    Clarity = "";
                    Cert = "";
                    CertNumber = "";
                    PricePerCara = "";
                    TotalPrice = "";
                    LowEstimatePrice = "";
                    HighEstimatePrice = "";
                    auction = "";
                    SellNumber = "";
                    comments = "";

                    // Null columns become empty strings, and dates print in the server culture's
                    // short date form.
                    CountryOfOrigin = dr["CountryOfOrigin"] == DBNull.Value ? "" : dr["CountryOfOrigin"].ToString();
                    AuctionDate = dr["AuctionDate"] == DBNull.Value ? "" : DateTime.Parse(dr["AuctionDate"].ToString()).ToShortDateString();
                    location = dr["Location"] == DBNull.Value ? "" : dr["Location"].ToString();
                    Lot = dr["Lot"] == DBNull.Value ? "" : dr["Lot"].ToString();
                    itemType = dr["ItemType"] == DBNull.Value ? "" : dr["ItemType"].ToString();
                    ItemDescription = dr["ItemDescription"] == DBNull.Value ? "" : dr["ItemDescription"].ToString();
                    designer = dr["Designer"] == DBNull.Value ? "" : dr["Designer"].ToString();
                    gemstoneType = dr["GemstoneType"] == DBNull.Value ? "" : dr["GemstoneType"].ToString();
                    shape = dr["Shape"] == DBNull.Value ? "" : dr["Shape"].ToString();
                    Weight = dr["Weight"] == DBNull.Value ? "" : dr["Weight"].ToString();
                    Color = dr["Color"] == DBNull.Value ? "" : dr["Color"].ToString();
                    Hue = dr["Hue"] == DBNull.Value ? "" : dr["Hue"].ToString();
                    Tone = dr["Tone"] == DBNull.Value ? "" : dr["Tone"].ToString();
                    Clarity = dr["Clarity"] == DBNull.Value ? "" : dr["Clarity"].ToString();
                    Cert = dr["Cert"] == DBNull.Value ? "" : dr["Cert"].ToString();
                    CertNumber = dr["CertNumber"] == DBNull.Value ? "" : dr["CertNumber"].ToString();
                    // Prices are formatted as currency in the current culture. Only the per-carat
                    // and total prices are trimmed below, so the two estimates keep their cents.
                    PricePerCara = dr["PricePerCara"] == DBNull.Value ? "" : string.Format("{0:c}", double.Parse(dr["PricePerCara"].ToString()));
                    TotalPrice = dr["TotalPrice"] == DBNull.Value ? "" : string.Format("{0:c}", double.Parse(dr["TotalPrice"].ToString()));
                    LowEstimatePrice = dr["LowEstimatePrice"] == DBNull.Value ? "" : string.Format("{0:c}", double.Parse(dr["LowEstimatePrice"].ToString()));
                    HighEstimatePrice = dr["HighEstimatePrice"] == DBNull.Value ? "" : string.Format("{0:c}", double.Parse(dr["HighEstimatePrice"].ToString()));
                    auction = dr["Auction"] == DBNull.Value ? "" : dr["Auction"].ToString();
                    SellNumber = dr["SellNumber"] == DBNull.Value ? "" : dr["SellNumber"].ToString();
                    comments = dr["Comments"] == DBNull.Value ? "" : dr["Comments"].ToString();
                    enhancement = dr["Enhancement"] == DBNull.Value ? "" : dr["Enhancement"].ToString();

                    // Cutting the last three characters drops the decimal part under a two-decimal
                    // currency format, turning "$1,200.00" into "$1,200". The trimming happens
                    // before the grouping key is built, so records that differ only in cents share
                    // a group.
                    if (PricePerCara.Length > 0)
                    {
                        PricePerCara = PricePerCara.Substring(0, PricePerCara.Length - 3);
                    }

                    if (TotalPrice.Length > 0)
                    {
                        TotalPrice = TotalPrice.Substring(0, TotalPrice.Length - 3);
                    }

                    AuctionColorGemStoneData ag = new AuctionColorGemStoneData();
                    ag.CountryOfOrigin = CountryOfOrigin;
                    ag.AuctionDate = AuctionDate;
                    ag.Location = location;
                    ag.Lot = Lot;
                    ag.ItemType = itemType;
                    ag.ItemDescription = ItemDescription;
                    ag.Designer = designer;
                    ag.GemstoneType = gemstoneType;
                    ag.Shape = shape;
                    ag.Weight = Weight;
                    ag.Color = Color;
                    ag.Hue = Hue;
                    ag.Tone = Tone;
                    ag.Enhancement = enhancement;
                    ag.Clarity = Clarity;
                    ag.Cert = Cert;
                    ag.CertNumber = CertNumber;
                    ag.PricePerCara = PricePerCara;
                    ag.TotalPrice = TotalPrice;
                    ag.LowEstimatePrice = LowEstimatePrice;
                    ag.HighEstimatePrice = HighEstimatePrice;
                    ag.Auction = auction;
                    ag.SellNumber = SellNumber;
                    ag.Comments = comments;
                    // A null HasPair counts as false; any other value must parse as a Boolean.
                    // RecID must be present and numeric. Otherwise the parse throws and the catch
                    // below returns the exception message.
                    ag.HasPair = dr["HasPair"] == DBNull.Value ? false : bool.Parse(dr["HasPair"].ToString());
                    ag.RecID = int.Parse(dr["RecID"].ToString());

                    acgList.Add(ag);

                    // Records with identical per-carat price text and lot collect in one list in
                    // read order. The first record read for a key is therefore always the first
                    // member of that list.
                    if (acgDictionary.ContainsKey(ag.PricePerCara + "-" + ag.Lot))
                    {
                        acgDictionary[ag.PricePerCara + "-" + ag.Lot].Add(ag);
                    }
                    else
                    {
                        List<AuctionColorGemStoneData> cList = new List<AuctionColorGemStoneData>();
                        cList.Add(ag);
                        acgDictionary.Add(ag.PricePerCara + "-" + ag.Lot, cList);
                    }
               }
                dr.Close();

                // In this second pass, each record flagged HasPair looks up pair records through
                // GetAuctionColorGemStonePairData, using its lot and trimmed total price. Missing
                // pairs are merged into the record's group, and groups already at least as large
                // as the pair set are left alone.
                foreach (AuctionColorGemStoneData item in acgList)
                {
                    if (item.HasPair == false)
                    {
                        continue;
                    }

                    // The returned dictionary's int keys are matched against RecID below, so they
                    // identify records the same way.
                    Dictionary<int, AuctionColorGemStoneData> Pairs = GetAuctionColorGemStonePairData(item.Lot, item.TotalPrice);

                    // The count is compared before any removal. For example, a group holding
                    // record 7 with a pair set of records 7 and 8 gives 1 < 2, so 7 is removed
                    // from the set and 8 is appended to the group. A group already holding 7 and 8
                    // stays unchanged, which also stops a second flagged member from appending the
                    // same pair again.
                    if (acgDictionary[item.PricePerCara + "-" + item.Lot].Count < Pairs.Count)
                    {
                        foreach (AuctionColorGemStoneData dataitem in acgDictionary[item.PricePerCara + "-" + item.Lot])
                        {
                            if (Pairs.ContainsKey(dataitem.RecID))
                            {
                                Pairs.Remove(dataitem.RecID);
                            }
                        }

                        foreach (KeyValuePair<int, AuctionColorGemStoneData> pairItem in Pairs)
                        {
                            acgDictionary[item.PricePerCara + "-" + item.Lot].Add(pairItem.Value);
                        }
                    }
                }

                // The connection can close here because the remaining steps only format records
                // already in memory.
                oConn.Close();


                // Output walks acgList in query order and prints each whole group at the position
                // of its first member. Removing the key afterwards means that group prints only
                // once.
                for (int i = 0; i < acgList.Count; i++)
                {
                    if (!acgDictionary.ContainsKey(acgList[i].PricePerCara + "-" + acgList[i].Lot))
                    {
                        continue;
                    }

                    bool firstProduct = true;
                    foreach (AuctionColorGemStoneData gemitem in acgDictionary[acgList[i].PricePerCara + "-" + acgList[i].Lot])
                    {
                        // Only the first line of each group carries the per-carat and total price.
                        // Later lines, including merged pair records, print those fields empty,
                        // and the blanking changes the shared record objects themselves.
                        if (!firstProduct)
                        {
                            gemitem.PricePerCara = "";
                            gemitem.TotalPrice = "";
                        }

                        Result = Result
                                + gemitem.CountryOfOrigin
                                + ";"
                                + gemitem.AuctionDate
                                + ";"
                                + gemitem.Location
                                + ";"
                                + gemitem.Lot
                                + ";"
                                + gemitem.ItemType
                                + ";"
                                + gemitem.ItemDescription
                                + ";"
                                + gemitem.Designer
                                + ";"
                                + gemitem.GemstoneType
                                + ";"
                                + gemitem.Shape
                                + ";"
                                + gemitem.Weight
                                + ";"
                                + gemitem.Color
                                + ";"
                                + gemitem.Hue
                                + ";"
                                + gemitem.Tone
                                + ";"
                                + gemitem.Enhancement
                                + ";"
                                + gemitem.Clarity
                                + ";"
                                + gemitem.Cert
                                + ";"
                                + gemitem.CertNumber
                                + ";"
                                + gemitem.PricePerCara
                                + ";"
                                + gemitem.TotalPrice
                                + ";"
                                + gemitem.LowEstimatePrice
                                + ";"
                                + gemitem.HighEstimatePrice
                                + ";"
                                + gemitem.Auction
                                + ";"
                                + gemitem.SellNumber
                                + ";"
                                + gemitem.Comments
                                + System.Environment.NewLine;

                        firstProduct = false;
                    }
                    acgDictionary.Remove(acgList[i].PricePerCara + "-" + acgList[i].Lot);
                }
            }
            catch (Exception ex)
            {
                // The message text replaces the header and any rows built so far, so when a query
                // or parse fails the caller receives a single line with no header.
                Result = ex.Message;
            }

            return Result;
        }

        #endregion
    }
}
