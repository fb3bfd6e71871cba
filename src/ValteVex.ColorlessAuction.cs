/*
 * Serves a web-service search over colorless-diamond auction sales and returns the matches as
 * semicolon-separated text with a header line. The search method turns the clarity and color names
 * into numeric grades through lookup tables, builds one SQL query from bound parameters, appended
 * filter fragments and a chosen sort, and reads each row into a record. Records are kept once per
 * RecID and grouped by per-carat price text and lot. For rows flagged HasPair, the colorless pair
 * helper adds the other sales with the same lot and whole-dollar total, and each group then prints
 * once, in query order, with prices only on its first line. A fancy-color pair helper runs the
 * same lookup against a second table, and a URL check reports whether a request to an address gets
 * a response.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Data;
using System.Drawing;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Collections.Generic;
using System.Web.Services;

namespace ValteVex
{
    public partial class ValteVex : System.Web.Services.WebService
    {
        /// <summary>
        /// Returns true when a request to strURL gets any response, and false when creating or
        /// sending the request throws. That covers a malformed URL, a network failure and, for
        /// HTTP, an error status, which HttpWebRequest raises as a WebException. The response body
        /// is never read.
        /// </summary>
        static bool ImageExists(string strURL)
        {
            try
            {
                WebRequest request = WebRequest.Create(strURL);
                WebResponse response = request.GetResponse();
                // Closing the response releases its connection for reuse before the result is
                // returned.
                response.Close();
                return (true);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Exposed as a web-service operation. The date, lot, weight, grade and price ranges are
        /// all inclusive. PriceSearchOption 1 filters on total price, 2 filters on per-carat price,
        /// and any other value applies no price filter. ASC 1 sorts ascending and any other value
        /// sorts descending. The result is either the text or, on any exception, the bare exception
        /// message, so a caller can tell them apart only by content.
        /// </summary>
        [WebMethod]
        public string GetMKAuctionColorlessDiamond(DateTime AuctionDateFrom,
            DateTime AuctionDateTo, string Location, int LotFrom, int LotTo, string ItemType, string Shape,
            double WeightFrom, double WeightTo, string ColorFrom, string ColorTo, string ClarityFrom,
            string ClarityTo, int PriceSearchOption, double PriceFrom, double PriceTo, string Auction, string Designer, string SortColumn, int ASC)
        {
            // The header holds 26 names in the same order as the fields joined for each row
            // further down, so the two must change together.
            string strBuffer = "CountryOfOrigin;AuctionDate;Location;Lot;ItemType;ItemDescription;Designer;DiamondType;Shape;Weight;"
                + "Color;Clarity;CutGrade;Polish;Symmetry;Fluorescence;Cert;CertNumber;PricePerCara;TotalPrice;LowEstimatePrice;"
                + "HighEstimatePrice;Auction;SellNumber;Comments;Enhancement" + Environment.NewLine;

            try
            {
                // Holds one record per RecID in query order. Its order sets the order of the
                // output.
                List<AuctionColorlessDiamondData> dataList = new List<AuctionColorlessDiamondData>();
                // Groups records under the key PricePerCara-Lot, for example $5,000-12. Pair rows
                // fetched later are added only to these lists.
                Dictionary<string, List<AuctionColorlessDiamondData>> dictData = new Dictionary<string, List<AuctionColorlessDiamondData>>();
                // Serves as a set of RecIDs already taken; the stored value is not used.
                Dictionary<int, int> dict = new Dictionary<int, int>();

                using SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
                // A missing MarketMonitor entry makes the indexer return null, so reading
                // ConnectionString throws, and the catch below returns that message.
                con.Open();
                // One command serves the four grade lookups and the search, so its text and
                // parameters are replaced between uses.
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = con;
                cmd.CommandType = CommandType.Text;

                // An unknown ClarityFrom stays 9999 and an unknown ClarityTo stays 0. With grades
                // between those values the range is inverted, the check below drops the header,
                // and the query's clarity condition matches no row.
                int ClarityValueFrom = 9999;
                int ClarityValueTo = 0;

                // Color names resolve the same way as clarity names, with the same sentinels.
                int ColorValueFrom = 9999;
                int ColorValueTo = 0;

                cmd.CommandText = "SELECT [ClarityValue] FROM [DiamondClarity] Where [ClarityName] = @ClarityName";
                cmd.Parameters.Add(new SqlParameter("@ClarityName", ClarityFrom));
                // Only the first returned row is read. If a name appears twice in the table, it
                // takes whichever grade the server returns first.
                SqlDataReader dr =  cmd.ExecuteReader();
                if (dr.Read())
                {
                    // The grade must be an integer; anything else makes int.Parse throw, which
                    // ends in the catch.
                    ClarityValueFrom = int.Parse(dr["ClarityValue"].ToString());
                }
                dr.Close();

                // Clearing leaves exactly one @ClarityName on the command for the upper bound.
                cmd.Parameters.Clear();
                cmd.Parameters.Add(new SqlParameter("@ClarityName", ClarityTo));
                dr = cmd.ExecuteReader();
                if (dr.Read())
                {
                    ClarityValueTo = int.Parse(dr["ClarityValue"].ToString());
                }
                dr.Close();

                // The leftover @ClarityName stays bound for this first color lookup, but the query
                // text does not refer to it.
                cmd.CommandText = "SELECT [ColorValue] From [ColorlessDiamondColor] Where [ColorName] = @ColorName";
                cmd.Parameters.Add(new SqlParameter("@ColorName", ColorFrom));
                dr = cmd.ExecuteReader();
                if (dr.Read())
                {
                    ColorValueFrom = int.Parse(dr["ColorValue"].ToString());
                }
                dr.Close();

                // Clearing here removes both the leftover @ClarityName and the first @ColorName
                // before the upper color name is bound.
                cmd.Parameters.Clear();
                cmd.Parameters.Add(new SqlParameter("@ColorName", ColorTo));
                dr = cmd.ExecuteReader();
                if (dr.Read())
                {
                    ColorValueTo = int.Parse(dr["ColorValue"].ToString());
                }
                dr.Close();

                // An inverted range empties the buffer and so removes the header line. The search
                // below still runs, and any rows it finds are appended without a header.
                if ((ColorValueFrom > ColorValueTo) || (ClarityValueFrom > ClarityValueTo) || (WeightFrom > WeightTo) || (LotFrom > LotTo))
                {
                    strBuffer = "";
                }
                else
                {
                    dr.Close();
                }

                // With no price filter, @PriceFrom and @PriceTo are still bound below but unused
                // by the text.
                string priceFilter = "";

                if (PriceSearchOption == 1)
                {
                    priceFilter = " And [TotalPrice] >= @PriceFrom And [TotalPrice] <= @PriceTo";
                }
                else if (PriceSearchOption == 2)
                {
                    priceFilter = " And [PricePerCara] >= @PriceFrom And [PricePerCara] <= @PriceTo";
                }

                // Each fragment is appended verbatim after the fixed WHERE conditions, so a
                // non-empty one has to start with its own connector, as priceFilter starts with
                // And. No parameters come with these fragments; the ones bound below are the only
                // ones on the command.
                string locationFilter = GetLocationFilter(Location);

                string itemTypeFilter = GetItemTypeFilter(ItemType);

                string shapeFilter = GetShapeFilter(Shape);

                string auctionFilter = GetAuctionFilter(Auction);

                string designerFilter = GetDesignerFilter(Designer);

                // Each branch below overwrites this default.
                string strOrderBy = " order by [Weight]";
                // SortColumn is compared in lower case, so Clarity and CLARITY both sort by grade.
                // A null SortColumn throws here, and the caller receives the exception message.
                if (SortColumn.ToLower() == "clarity")
                {
                    // Clarity sorts by numeric grade rather than by the clarity text, so the order
                    // follows the lookup table's ranking.
                    if (ASC == 1)
                        strOrderBy = " order by cl.ClarityValue ";
                    else
                        strOrderBy = " order by cl.ClarityValue desc";
                }
                else if (SortColumn.ToLower() == "color")
                {
                    if (ASC == 1)
                        strOrderBy = " order by c.ColorValue ";
                    else
                        strOrderBy = " order by c.ColorValue desc";
                }
                else
                {
                    // Any other name is treated as a column of the sale table and wrapped in
                    // brackets, with each ] doubled so the value stays a single bracketed
                    // identifier. For example, Weight gives order by a.[Weight]. A name that is
                    // not a column makes the query fail, and the failure surfaces as the exception
                    // message.
                    if (ASC == 1)
                        strOrderBy = " order by a.[" + SortColumn.Replace("]", "]]") + "]";
                    else
                        strOrderBy = " order by a.[" + SortColumn.Replace("]", "]]") + "] desc";
                }

                // Each sale joins its clarity and color rows by the main name or by an AltrName
                // entry. The LIKE pattern treats AltrName as semicolon-separated names, also
                // wrapped in semicolons, so a sale clarity of VS1 matches ;VS-1;VS1;. A sale that
                // matches several grade rows comes back once per match, and the RecID check below
                // drops the extra copies. Lots that are not numeric pass the lot range whatever
                // its bounds.
                cmd.CommandText = @"SELECT a.*, cl.[ClarityValue], c.[ColorValue]
                            FROM [AuctionColorlessDiamonds] as a 
                            Inner join [DiamondClarity] as cl on (a.[Clarity] = cl.[ClarityName] Or cl.[AltrName] like '%;' + a.[Clarity] + ';%')
                            Inner join [ColorlessDiamondColor] as c on (a.[Color] = c.[ColorName] Or c.[AltrName] like '%;' + a.[Color] + ';%')
                            where [AuctionDate] >= @AuctionDateFrom And [AuctionDate] <= @AuctionDateTo 
                            And (TRY_CAST([Lot] AS int) IS NULL Or TRY_CAST([Lot] AS int) >= @LotFrom And TRY_CAST([Lot] AS int) <= @LotTo)
                            And [Weight] >= @WeightFrom and [Weight] <= @WeightTo and cl.[ClarityValue] >= @ClarityValueFrom and cl.[ClarityValue] <= @ClarityValueTo and c.[ColorValue] >= @ColorValueFrom and c.[ColorValue] <= @ColorValueTo
                            " + priceFilter + locationFilter + itemTypeFilter +
                            shapeFilter + auctionFilter + designerFilter + strOrderBy +
                            "";

                // Removes the lookup parameters. Every @name the search text uses is bound here,
                // including the price pair when no price filter refers to it.
                cmd.Parameters.Clear();
                cmd.Parameters.Add(new SqlParameter("@AuctionDateFrom", AuctionDateFrom));
                cmd.Parameters.Add(new SqlParameter("@AuctionDateTo", AuctionDateTo));
                cmd.Parameters.Add(new SqlParameter("@LotFrom", LotFrom));
                cmd.Parameters.Add(new SqlParameter("@LotTo", LotTo));
                cmd.Parameters.Add(new SqlParameter("@WeightFrom", WeightFrom));
                cmd.Parameters.Add(new SqlParameter("@WeightTo", WeightTo));
                cmd.Parameters.Add(new SqlParameter("@ColorValueFrom", ColorValueFrom));
                cmd.Parameters.Add(new SqlParameter("@ColorValueTo", ColorValueTo));
                cmd.Parameters.Add(new SqlParameter("@ClarityValueFrom", ClarityValueFrom));
                cmd.Parameters.Add(new SqlParameter("@ClarityValueTo", ClarityValueTo));
                cmd.Parameters.Add(new SqlParameter("@PriceFrom", PriceFrom));
                cmd.Parameters.Add(new SqlParameter("@PriceTo", PriceTo));

                 dr = cmd.ExecuteReader();
                string countryOfOrigin = "", auctionDate = "", location = "", lot = "", itemType = "", itemDescription = "", designer = "",
                    diamondType = "", shape = "", weight = "", color = "", clarity = "", cutGrade = "", polish = "", symmetry = "",
                    fluorescence = "", cert = "", certNumber = "", pricePerCara = "", totalPrice = "", lowEstimatePrice = "", highEstimatePrice = "";
                while (dr.Read())
                {
                    countryOfOrigin = ""; auctionDate = ""; location = ""; lot = ""; itemType = ""; itemDescription = ""; designer = ""; diamondType = ""; shape = ""; weight = "";
                    color = ""; clarity = ""; cutGrade = ""; polish = ""; symmetry = ""; fluorescence = ""; cert = ""; certNumber = ""; pricePerCara = ""; totalPrice = ""; lowEstimatePrice = ""; highEstimatePrice = "";
                    // Each column maps DBNull to an empty string and anything else to its text. A
                    // column name the result lacks makes the reader's indexer throw
                    // IndexOutOfRangeException.
                    countryOfOrigin = dr["CountryOfOrigin"] == DBNull.Value ? "" : dr["CountryOfOrigin"].ToString();
                    // The time part is dropped, and the date layout follows the server's current
                    // culture.
                    auctionDate = dr["AuctionDate"] == DBNull.Value ? "" : DateTime.Parse(dr["AuctionDate"].ToString()).ToShortDateString();
                    location = dr["Location"] == DBNull.Value ? "" : dr["Location"].ToString();
                    lot = dr["Lot"] == DBNull.Value ? "" : dr["Lot"].ToString();
                    itemType = dr["ItemType"] == DBNull.Value ? "" : dr["ItemType"].ToString();
                    itemDescription = dr["ItemDescription"] == DBNull.Value ? "" : dr["ItemDescription"].ToString();
                    designer = dr["Designer"] == DBNull.Value ? "" : dr["Designer"].ToString();
                    diamondType = dr["DiamondType"] == DBNull.Value ? "" : dr["DiamondType"].ToString();
                    shape = dr["Shape"] == DBNull.Value ? "" : dr["Shape"].ToString();
                    weight = dr["Weight"] == DBNull.Value ? "" : dr["Weight"].ToString();
                    color = dr["Color"] == DBNull.Value ? "" : dr["Color"].ToString();
                    clarity = dr["Clarity"] == DBNull.Value ? "" : dr["Clarity"].ToString();
                    cutGrade = dr["CutGrade"] == DBNull.Value ? "" : dr["CutGrade"].ToString();
                    polish = dr["Polish"] == DBNull.Value ? "" : dr["Polish"].ToString();
                    symmetry = dr["Symmetry"] == DBNull.Value ? "" : dr["Symmetry"].ToString();
                    fluorescence = dr["Fluorescence"] == DBNull.Value ? "" : dr["Fluorescence"].ToString();
                    cert = dr["Cert"] == DBNull.Value ? "" : dr["Cert"].ToString();
                    certNumber = dr["CertNumber"] == DBNull.Value ? "" : dr["CertNumber"].ToString();
                    // Money uses the current culture's currency format; under en-US, 5000 becomes
                    // $5,000.00. The low and high estimates keep that full form.
                    pricePerCara = dr["PricePerCara"] == DBNull.Value ? "" : string.Format("{0:c}", double.Parse(dr["PricePerCara"].ToString()));
                    totalPrice = dr["TotalPrice"] == DBNull.Value ? "" : string.Format("{0:c}", double.Parse(dr["TotalPrice"].ToString()));
                    lowEstimatePrice = dr["LowEstimatePrice"] == DBNull.Value ? "" : string.Format("{0:c}", double.Parse(dr["LowEstimatePrice"].ToString()));
                    highEstimatePrice = dr["HighEstimatePrice"] == DBNull.Value ? "" : string.Format("{0:c}", double.Parse(dr["HighEstimatePrice"].ToString()));
                    string auction = dr["Auction"] == DBNull.Value ? "" : dr["Auction"].ToString();
                    string sellNumber = dr["SellNumber"] == DBNull.Value ? "" : dr["SellNumber"].ToString();
                    string comments = dr["Comments"] == DBNull.Value ? "" : dr["Comments"].ToString();
                    string enhancement = dr["Enhancement"] == DBNull.Value ? "" : dr["Enhancement"].ToString();

                    // Cutting three characters removes the decimal separator and cents when the
                    // currency format ends in two decimals: $1,234.56 becomes $1,234. The {0:c}
                    // format rounds to cents first, so 1234.999 gives $1,235. Under a culture
                    // whose format ends differently, other characters are lost.
                    if (pricePerCara.Length > 0)
                    {
                        pricePerCara = pricePerCara.Substring(0, pricePerCara.Length - 3);
                    }
                    if (totalPrice.Length > 0)
                    {
                        totalPrice = totalPrice.Substring(0, totalPrice.Length - 3);
                    }
                    // Empty or whitespace-only comments fall back to the diamond type text.
                    if (comments.Trim().Length == 0)
                    {
                        comments = diamondType;
                    }

                    AuctionColorlessDiamondData acdd = new AuctionColorlessDiamondData();
                    acdd.CountryOfOrigin = countryOfOrigin;
                    acdd.AuctionDate = auctionDate;
                    acdd.Location = location;
                    acdd.Lot = lot;
                    acdd.ItemType = itemType;
                    acdd.ItemDescription = itemDescription;
                    acdd.Designer = designer;
                    acdd.DiamondType = diamondType;
                    acdd.Shape = shape;
                    acdd.Weight = weight;
                    acdd.Color = color;
                    acdd.Clarity = clarity;
                    acdd.CutGrade = cutGrade;
                    acdd.Polish = polish;
                    acdd.Symmetry = symmetry;
                    acdd.Fluorescence = fluorescence;
                    acdd.Cert = cert;
                    acdd.CertNumber = certNumber;
                    acdd.PricePerCara = pricePerCara;
                    acdd.TotalPrice = totalPrice;
                    acdd.LowEstimatePrice = lowEstimatePrice;
                    acdd.HighEstimatePrice = highEstimatePrice;
                    acdd.Auction = auction;
                    acdd.SellNumber = sellNumber;
                    acdd.Comments = comments;
                    acdd.Enhancement = enhancement;
                    // A null HasPair counts as false. Otherwise its text must parse as True or
                    // False.
                    acdd.HasPair = dr["HasPair"] != DBNull.Value && bool.Parse(dr["HasPair"].ToString());
                    // RecID must be a non-null integer. A DBNull gives an empty string, and
                    // int.Parse throws on it.
                    acdd.RecID = int.Parse(dr["RecID"].ToString());

                    // Only the first copy of a RecID is kept. Later copies from the multi-match
                    // joins are skipped before they reach the list or a group.
                    if (dict.ContainsKey(acdd.RecID))
                    {
                        continue;
                    }
                    dict.Add(acdd.RecID, 1);
                    dataList.Add(acdd);

                    // Grouping uses the truncated per-carat text, so two sales of lot 12 at
                    // $5,000.40 and $5,000.90 per carat share the key $5,000-12.
                    if (dictData.ContainsKey(acdd.PricePerCara + "-" + acdd.Lot))
                    {
                        dictData[acdd.PricePerCara + "-" + acdd.Lot].Add(acdd);
                    }
                    else
                    {
                        List<AuctionColorlessDiamondData> data = new List<AuctionColorlessDiamondData>();
                        data.Add(acdd);
                        dictData.Add(acdd.PricePerCara + "-" + acdd.Lot, data);
                    }
                }
                dr.Close();

                // Pair completion starts only after the reader is closed, so every group already
                // holds all its search rows when counts are compared.
                foreach (AuctionColorlessDiamondData diamond in dataList)
                {
                    if (diamond.HasPair == false)
                    {
                        continue;
                    }
                    // Fetches every sale with this lot text and the same whole-dollar total from
                    // the whole table, with none of the search filters. Rows added from it
                    // therefore need not match the search.
                    Dictionary<int, AuctionColorlessDiamondData> pairs = GetAuctionColorlessDiamondPairData(diamond.Lot, diamond.TotalPrice);
                    // Rows are added only when the table has more such sales than the group holds.
                    // For example, a group {A} with pairs {A,B,C} drops A from the pairs and gains
                    // B and C. Once filled, the group's count is at least the pair count, so a
                    // second HasPair member adds nothing more.
                    if (dictData[diamond.PricePerCara + "-" + diamond.Lot].Count < pairs.Count)
                    {
                        foreach (AuctionColorlessDiamondData data in dictData[diamond.PricePerCara + "-" + diamond.Lot])
                        {
                            if (pairs.ContainsKey(data.RecID))
                            {
                                pairs.Remove(data.RecID);
                            }
                        }
                        foreach (KeyValuePair<int, AuctionColorlessDiamondData> pair in pairs)
                        {
                            // Added rows join this group under its key even when their own
                            // per-carat text differs.
                            dictData[diamond.PricePerCara + "-" + diamond.Lot].Add(pair.Value);
                        }
                    }
                }

                // All database work ends here; the code below only formats the results.
                con.Close();

                // Rows are walked in query order, so each group prints at the position of its
                // first member in the sort.
                for (int i = 0; i < dataList.Count; i++)
                {
                    // A row whose group has already printed no longer finds a group under its key
                    // and is skipped.
                    if (!dictData.ContainsKey(dataList[i].PricePerCara + "-" + dataList[i].Lot))
                    {
                        continue;
                    }

                    bool bFirst = true;
                    foreach (AuctionColorlessDiamondData data in dictData[dataList[i].PricePerCara + "-" + dataList[i].Lot])
                    {
                        // Only a group's first line keeps per-carat and total price, so a shared
                        // price shows once. The records themselves are changed, which also changes
                        // the key of those rows.
                        if (!bFirst)
                        {
                            data.PricePerCara = "";
                            data.TotalPrice = "";
                        }

                        // The 26 fields are joined in header order. Values containing a semicolon
                        // or a line break are written unchanged.
                        strBuffer = (strBuffer
                             + data.CountryOfOrigin + ";" + data.AuctionDate + ";" + data.Location + ";" + data.Lot + ";"
                             + data.ItemType + ";" + data.ItemDescription + ";" + data.Designer + ";" + data.DiamondType + ";" + data.Shape + ";"
                             + data.Weight + ";" + data.Color + ";" + data.Clarity + ";" + data.CutGrade + ";" + data.Polish + ";"
                             + data.Symmetry + ";" + data.Fluorescence + ";" + data.Cert + ";" + data.CertNumber + ";" + data.PricePerCara + ";"
                             + data.TotalPrice + ";" + data.LowEstimatePrice + ";" + data.HighEstimatePrice + ";" + data.Auction + ";"
                             + data.SellNumber + ";" + data.Comments + ";" + data.Enhancement + Environment.NewLine);
                        bFirst = false;
                    }
                    // Removing the group after printing keeps it from printing again when the loop
                    // reaches its other members.
                    dictData.Remove(dataList[i].PricePerCara + "-" + dataList[i].Lot);
                }
            }
            catch (Exception ex)
            {
                // Any failure, in a grade lookup, the search, a parse or a pair helper, replaces
                // everything built so far with the message alone.
                strBuffer = ex.Message;
            }
            return strBuffer;
        }

        /// <summary>
        /// Reads every colorless sale with the given lot and total price (any cents), keyed by RecID. Each row
        /// is formatted exactly like a search row, so the results can go into the same group lists.
        /// RecID must be unique in the table, or Add throws.
        /// </summary>
        private static Dictionary<int, AuctionColorlessDiamondData> GetAuctionColorlessDiamondPairData(string Lot, string TotalPrice)
        {
            Dictionary<int, AuctionColorlessDiamondData> pairs = new Dictionary<int, AuctionColorlessDiamondData>();

            using SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
            con.Open();
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = con;
            cmd.CommandType = CommandType.Text;

            // The displayed total is parsed with currency style in the current culture, so $1,234
            // gives 1234. An empty total makes this parse throw FormatException, which is not
            // caught here.
            double Price = double.Parse(TotalPrice, System.Globalization.NumberStyles.Currency);

            // Lot is matched as exact text, and no grade, weight, date or search filter applies
            // here.
            cmd.CommandText = @"SELECT *
                        FROM [AuctionColorlessDiamonds] 
                        where [Lot] = @Lot And [TotalPrice] >= @TotalPrice And [TotalPrice] < @TotalPrice + 1";

            cmd.Parameters.Clear();
            cmd.Parameters.Add(new SqlParameter("@Lot", Lot));
            // The total price goes to SQL as the parsed number of whole dollars, so any total
            // from $1,234.00 up to $1,234.99 matches "$1,234".
            cmd.Parameters.Add(new SqlParameter("@TotalPrice", Price));

            SqlDataReader dr = cmd.ExecuteReader();
            while (dr.Read())
            {
                string countryOfOrigin = "", auctionDate = "", location = "", lot = "", itemType = "", itemDescription = "", designer = "", diamondType = "", shape = "", weight = "";
                string color = "", clarity = "", cutGrade = "", polish = "", symmetry = "", fluorescence = "", cert = "", certNumber = "", pricePerCara = "", totalPrice = "", lowEstimatePrice = "", highEstimatePrice = "", auction = "", sellNumber = "", comments = "", enhancement = "";
                countryOfOrigin = dr["CountryOfOrigin"] == DBNull.Value ? "" : dr["CountryOfOrigin"].ToString();
                auctionDate = dr["AuctionDate"] == DBNull.Value ? "" : DateTime.Parse(dr["AuctionDate"].ToString()).ToShortDateString();
                location = dr["Location"] == DBNull.Value ? "" : dr["Location"].ToString();
                lot = dr["Lot"] == DBNull.Value ? "" : dr["Lot"].ToString();
                itemType = dr["ItemType"] == DBNull.Value ? "" : dr["ItemType"].ToString();
                itemDescription = dr["ItemDescription"] == DBNull.Value ? "" : dr["ItemDescription"].ToString();
                designer = dr["Designer"] == DBNull.Value ? "" : dr["Designer"].ToString();
                diamondType = dr["DiamondType"] == DBNull.Value ? "" : dr["DiamondType"].ToString();
                shape = dr["Shape"] == DBNull.Value ? "" : dr["Shape"].ToString();
                weight = dr["Weight"] == DBNull.Value ? "" : dr["Weight"].ToString();
                color = dr["Color"] == DBNull.Value ? "" : dr["Color"].ToString();
                clarity = dr["Clarity"] == DBNull.Value ? "" : dr["Clarity"].ToString();
                cutGrade = dr["CutGrade"] == DBNull.Value ? "" : dr["CutGrade"].ToString();
                polish = dr["Polish"] == DBNull.Value ? "" : dr["Polish"].ToString();
                symmetry = dr["Symmetry"] == DBNull.Value ? "" : dr["Symmetry"].ToString();
                fluorescence = dr["Fluorescence"] == DBNull.Value ? "" : dr["Fluorescence"].ToString();
                cert = dr["Cert"] == DBNull.Value ? "" : dr["Cert"].ToString();
                certNumber = dr["CertNumber"] == DBNull.Value ? "" : dr["CertNumber"].ToString();
                pricePerCara = dr["PricePerCara"] == DBNull.Value ? "" : string.Format("{0:c}", double.Parse(dr["PricePerCara"].ToString()));
                totalPrice = dr["TotalPrice"] == DBNull.Value ? "" : string.Format("{0:c}", double.Parse(dr["TotalPrice"].ToString()));
                lowEstimatePrice = dr["LowEstimatePrice"] == DBNull.Value ? "" : string.Format("{0:c}", double.Parse(dr["LowEstimatePrice"].ToString()));
                highEstimatePrice = dr["HighEstimatePrice"] == DBNull.Value ? "" : string.Format("{0:c}", double.Parse(dr["HighEstimatePrice"].ToString()));
                auction = dr["Auction"] == DBNull.Value ? "" : dr["Auction"].ToString();
                sellNumber = dr["SellNumber"] == DBNull.Value ? "" : dr["SellNumber"].ToString();
                comments = dr["Comments"] == DBNull.Value ? "" : dr["Comments"].ToString();
                enhancement = dr["Enhancement"] == DBNull.Value ? "" : dr["Enhancement"].ToString();

                if (pricePerCara.Length > 0)
                {
                    pricePerCara = pricePerCara.Substring(0, pricePerCara.Length - 3);
                }
                if (totalPrice.Length > 0)
                {
                    totalPrice = totalPrice.Substring(0, totalPrice.Length - 3);
                }
                if (comments.Trim().Length == 0)
                {
                    comments = diamondType;
                }

                AuctionColorlessDiamondData acdd = new AuctionColorlessDiamondData();
                acdd.CountryOfOrigin = countryOfOrigin;
                acdd.AuctionDate = auctionDate;
                acdd.Location = location;
                acdd.Lot = lot;
                acdd.ItemType = itemType;
                acdd.ItemDescription = itemDescription;
                acdd.Designer = designer;
                acdd.DiamondType = diamondType;
                acdd.Shape = shape;
                acdd.Weight = weight;
                acdd.Color = color;
                acdd.Clarity = clarity;
                acdd.CutGrade = cutGrade;
                acdd.Polish = polish;
                acdd.Symmetry = symmetry;
                acdd.Fluorescence = fluorescence;
                acdd.Cert = cert;
                acdd.CertNumber = certNumber;
                acdd.PricePerCara = pricePerCara;
                acdd.TotalPrice = totalPrice;
                acdd.LowEstimatePrice = lowEstimatePrice;
                acdd.HighEstimatePrice = highEstimatePrice;
                acdd.Auction = auction;
                acdd.SellNumber = sellNumber;
                acdd.Comments = comments;
                acdd.Enhancement = enhancement;
                // HasPair is read as well, but the search method does not look for pairs of rows
                // added from this dictionary.
                acdd.HasPair = dr["HasPair"] != DBNull.Value && bool.Parse(dr["HasPair"].ToString());
                acdd.RecID = int.Parse(dr["RecID"].ToString());

                pairs.Add(acdd.RecID, acdd);
            }
            dr.Close();

            con.Close();

            return pairs;
        }

        /// <summary>
        /// Returns every fancy-color sale whose lot text matches and whose total price falls in the
        /// same whole dollar as the displayed TotalPrice, keyed by RecID. Rows are formatted like
        /// the colorless ones, with the fancy-color columns in place of the colorless grades. The
        /// displayed total must parse as currency in the current culture, and a repeated RecID
        /// makes Add throw.
        /// </summary>
        private static Dictionary<int, AuctionFancyColorDiamondData> GetAuctionFancyColorDiamondPairData(string Lot, string TotalPrice)
        {
            Dictionary<int, AuctionFancyColorDiamondData> pairs = new Dictionary<int, AuctionFancyColorDiamondData>();

            using SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
            con.Open();
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = con;
            cmd.CommandType = CommandType.Text;

            // $2,500 parses to 2500, and the query then takes totals from 2500 up to but not
            // including 2501.
            double Price = double.Parse(TotalPrice, System.Globalization.NumberStyles.Currency);

            cmd.CommandText = @"SELECT *
                        FROM [AuctionFancyColorDiamonds] 
                        where [Lot] = @Lot And [TotalPrice] >= @TotalPrice And [TotalPrice] < @TotalPrice + 1";

            cmd.Parameters.Clear();
            cmd.Parameters.Add(new SqlParameter("@Lot", Lot));
            cmd.Parameters.Add(new SqlParameter("@TotalPrice", Price));

            SqlDataReader dr = cmd.ExecuteReader();
            while (dr.Read())
            {
                // This reader takes LongColor, Level, Intensity and Dominant, and reads no
                // CountryOfOrigin, Color, CutGrade, Polish, Symmetry, Fluorescence or Enhancement
                // column.
                string longColor = "", level = "", intensity = "", dominant = "", auctionDate = "", location = "",
                    lot = "", itemType = "", itemDescription = "", designer = "", shape = "", weight = "", clarity = "", cert = "", certNumber = "", pricePerCara = "",
                    totalPrice = "", lowEstimatePrice = "", highEstimatePrice = "", auction = "", sellNumber = "", comments = "", diamondType = "";
                longColor = dr["LongColor"] == DBNull.Value ? "" : dr["LongColor"].ToString();
                level = dr["Level"] == DBNull.Value ? "" : dr["Level"].ToString();
                intensity = dr["Intensity"] == DBNull.Value ? "" : dr["Intensity"].ToString();
                dominant = dr["Dominant"] == DBNull.Value ? "" : dr["Dominant"].ToString();
                auctionDate = dr["AuctionDate"] == DBNull.Value ? "" : DateTime.Parse(dr["AuctionDate"].ToString()).ToShortDateString();
                location = dr["Location"] == DBNull.Value ? "" : dr["Location"].ToString();
                lot = dr["Lot"] == DBNull.Value ? "" : dr["Lot"].ToString();
                itemType = dr["ItemType"] == DBNull.Value ? "" : dr["ItemType"].ToString();
                itemDescription = dr["ItemDescription"] == DBNull.Value ? "" : dr["ItemDescription"].ToString();
                // Only in this lookup is & in the designer name written as &amp;.
                designer = dr["Designer"] == DBNull.Value ? "" : dr["Designer"].ToString().Replace("&", "&amp;");
                shape = dr["Shape"] == DBNull.Value ? "" : dr["Shape"].ToString();
                weight = dr["Weight"] == DBNull.Value ? "" : dr["Weight"].ToString();
                clarity = dr["Clarity"] == DBNull.Value ? "" : dr["Clarity"].ToString();
                cert = dr["Cert"] == DBNull.Value ? "" : dr["Cert"].ToString();
                certNumber = dr["CertNumber"] == DBNull.Value ? "" : dr["CertNumber"].ToString();
                // Currency formatting follows the current culture, as in the colorless rows.
                pricePerCara = dr["PricePerCara"] == DBNull.Value ? "" : string.Format("{0:c}", double.Parse(dr["PricePerCara"].ToString()));
                totalPrice = dr["TotalPrice"] == DBNull.Value ? "" : string.Format("{0:c}", double.Parse(dr["TotalPrice"].ToString()));
                lowEstimatePrice = dr["LowEstimatePrice"] == DBNull.Value ? "" : string.Format("{0:c}", double.Parse(dr["LowEstimatePrice"].ToString()));
                highEstimatePrice = dr["HighEstimatePrice"] == DBNull.Value ? "" : string.Format("{0:c}", double.Parse(dr["HighEstimatePrice"].ToString()));
                auction = dr["Auction"] == DBNull.Value ? "" : dr["Auction"].ToString();
                sellNumber = dr["SellNumber"] == DBNull.Value ? "" : dr["SellNumber"].ToString();
                comments = dr["Comments"] == DBNull.Value ? "" : dr["Comments"].ToString();
                diamondType = dr["DiamondType"] == DBNull.Value ? "" : dr["DiamondType"].ToString();

                // As in the colorless rows, per-carat and total prices lose their last three
                // characters, so only the estimates keep cents.
                if (pricePerCara.Length > 0)
                {
                    pricePerCara = pricePerCara.Substring(0, pricePerCara.Length - 3);
                }
                if (totalPrice.Length > 0)
                {
                    totalPrice = totalPrice.Substring(0, totalPrice.Length - 3);
                }
                // Empty or whitespace-only comments fall back to the diamond type text.
                if (comments.Trim().Length == 0)
                {
                    comments = diamondType;
                }

                AuctionFancyColorDiamondData afcdd = new AuctionFancyColorDiamondData();
                afcdd.LongColor = longColor;
                afcdd.Level = level;
                afcdd.Intensity = intensity;
                afcdd.Dominant = dominant;
                afcdd.AuctionDate = auctionDate;
                afcdd.Location = location;
                afcdd.Lot = lot;
                afcdd.ItemType = itemType;
                afcdd.ItemDescription = itemDescription;
                afcdd.Designer = designer;
                afcdd.Shape = shape;
                afcdd.Weight = weight;
                afcdd.Clarity = clarity;
                afcdd.Cert = cert;
                afcdd.CertNumber = certNumber;
                afcdd.PricePerCara = pricePerCara;
                afcdd.TotalPrice = totalPrice;
                afcdd.LowEstimatePrice = lowEstimatePrice;
                afcdd.HighEstimatePrice = highEstimatePrice;
                afcdd.Auction = auction;
                afcdd.SellNumber = sellNumber;
                afcdd.Comments = comments;
                afcdd.DiamondType = diamondType;
                // A null HasPair counts as false. Otherwise its text must parse as True or False.
                afcdd.HasPair = dr["HasPair"] != DBNull.Value && bool.Parse(dr["HasPair"].ToString());
                // A null or non-integer RecID makes int.Parse throw, which ends the call.
                afcdd.RecID = int.Parse(dr["RecID"].ToString());

                // A RecID seen twice makes Add throw ArgumentException, which ends the call.
                pairs.Add(afcdd.RecID, afcdd);
            }
            dr.Close();

            con.Close();

            return pairs;
        }

    }
}
