/*
 * Answers a web-method search over auction records of fancy color diamonds with one
 * semicolon-separated text block. GetMKAuctionFancyColorDiamond first turns the two clarity names
 * into numeric bounds. It then joins a clause from each comma-list filter helper, plus an ORDER
 * BY, onto one parameterized SELECT. The rows read are kept once per RecID and grouped by
 * formatted per-carat price plus lot, and rows flagged HasPair pull partner rows into their group
 * through a lookup by lot and total price. Each group is written together with its price on the
 * first line only, and any exception replaces the whole text with its message.
 */
using System;
using System.Configuration;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Data.SqlClient;
using System.Globalization;

namespace ValteVex
{
    public partial class ValteVex : System.Web.Services.WebService
    {
        /// <summary>
        /// Returns the AuctionColorGemstones rows whose Lot equals Lot and whose TotalPrice lies in
        /// [p, p + 1), keyed by RecID, where p is TotalPrice parsed as currency. The half-open
        /// range lets the whole-unit text made by the trimming below find its row again: "$1,234"
        /// parses to 1234 and matches stored prices from 1234 up to 1234.99. The connection,
        /// command and reader exist only for this call.
        /// </summary>
        private static Dictionary<int, AuctionColorGemStoneData> GetAuctionColorGemStonePairData(string Lot, string TotalPrice)
        {
            Dictionary<int, AuctionColorGemStoneData> result = new Dictionary<int, AuctionColorGemStoneData>();

            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString))
            {
                conn.Open();
                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.Connection = conn;
                    cmd.CommandType = System.Data.CommandType.Text;
                    // NumberStyles.Currency with the current culture accepts the currency symbol
                    // and group separators, so "$1,234" parses to 1234 under en-US; text that does
                    // not parse throws FormatException before the query runs.
                    double Price = double.Parse(TotalPrice, NumberStyles.Currency);

                    cmd.CommandText = "SELECT *\r\n" +
                        "                        FROM [AuctionColorGemstones] \r\n" +
                        "                        where [Lot] = @Lot And [TotalPrice] >= @TotalPrice And [TotalPrice] < @TotalPrice + 1";
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(new SqlParameter("@Lot", Lot));
                    cmd.Parameters.Add(new SqlParameter("@TotalPrice", Price));

                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            // Each nullable column maps DBNull to an empty string, so a stored
                            // NULL and a blank value look the same to the caller.
                            string CountryOfOrigin = dr["CountryOfOrigin"] == DBNull.Value ? "" : dr["CountryOfOrigin"].ToString();
                            // The date is parsed again from its text and reduced to the current
                            // culture's short date form, which drops any time of day.
                            string AuctionDate = dr["AuctionDate"] == DBNull.Value ? "" : DateTime.Parse(dr["AuctionDate"].ToString()).ToShortDateString();
                            string Location = dr["Location"] == DBNull.Value ? "" : dr["Location"].ToString();
                            string lot = dr["Lot"] == DBNull.Value ? "" : dr["Lot"].ToString();
                            string ItemType = dr["ItemType"] == DBNull.Value ? "" : dr["ItemType"].ToString();
                            string ItemDescription = dr["ItemDescription"] == DBNull.Value ? "" : dr["ItemDescription"].ToString();
                            string Designer = dr["Designer"] == DBNull.Value ? "" : dr["Designer"].ToString();
                            string GemstoneType = dr["GemstoneType"] == DBNull.Value ? "" : dr["GemstoneType"].ToString();
                            string Shape = dr["Shape"] == DBNull.Value ? "" : dr["Shape"].ToString();
                            string Weight = dr["Weight"] == DBNull.Value ? "" : dr["Weight"].ToString();
                            string Color = dr["Color"] == DBNull.Value ? "" : dr["Color"].ToString();
                            string Hue = dr["Hue"] == DBNull.Value ? "" : dr["Hue"].ToString();
                            string Tone = dr["Tone"] == DBNull.Value ? "" : dr["Tone"].ToString();
                            string Clarity = dr["Clarity"] == DBNull.Value ? "" : dr["Clarity"].ToString();
                            string Cert = dr["Cert"] == DBNull.Value ? "" : dr["Cert"].ToString();
                            string CertNumber = dr["CertNumber"] == DBNull.Value ? "" : dr["CertNumber"].ToString();
                            // Prices are formatted as currency in the current culture, which
                            // rounds to that culture's decimal places; under en-US, 1234.5 becomes
                            // "$1,234.50".
                            string PricePerCara = dr["PricePerCara"] == DBNull.Value ? "" : string.Format("{0:c}", double.Parse(dr["PricePerCara"].ToString()));
                            string totalPrice = dr["TotalPrice"] == DBNull.Value ? "" : string.Format("{0:c}", double.Parse(dr["TotalPrice"].ToString()));
                            string LowEstimatePrice = dr["LowEstimatePrice"] == DBNull.Value ? "" : string.Format("{0:c}", double.Parse(dr["LowEstimatePrice"].ToString()));
                            string HighEstimatePrice = dr["HighEstimatePrice"] == DBNull.Value ? "" : string.Format("{0:c}", double.Parse(dr["HighEstimatePrice"].ToString()));
                            string Auction = dr["Auction"] == DBNull.Value ? "" : dr["Auction"].ToString();
                            string SellNumber = dr["SellNumber"] == DBNull.Value ? "" : dr["SellNumber"].ToString();
                            string Comments = dr["Comments"] == DBNull.Value ? "" : dr["Comments"].ToString();
                            string Enhancement = dr["Enhancement"] == DBNull.Value ? "" : dr["Enhancement"].ToString();

                            // Cutting the last three characters removes the decimal separator and
                            // two decimals, so under en-US "$1,234.50" becomes "$1,234". Only the
                            // per-carat and total prices are cut, and the two estimates keep their
                            // cents.
                            if (PricePerCara.Length > 0)
                                PricePerCara = PricePerCara.Substring(0, PricePerCara.Length - 3);
                            if (totalPrice.Length > 0)
                                totalPrice = totalPrice.Substring(0, totalPrice.Length - 3);

                            AuctionColorGemStoneData data = new AuctionColorGemStoneData();
                            data.CountryOfOrigin = CountryOfOrigin;
                            data.AuctionDate = AuctionDate;
                            data.Location = Location;
                            data.Lot = lot;
                            data.ItemType = ItemType;
                            data.ItemDescription = ItemDescription;
                            data.Designer = Designer;
                            data.GemstoneType = GemstoneType;
                            data.Shape = Shape;
                            data.Weight = Weight;
                            data.Color = Color;
                            data.Hue = Hue;
                            data.Tone = Tone;
                            data.Enhancement = Enhancement;
                            data.Clarity = Clarity;
                            data.Cert = Cert;
                            data.CertNumber = CertNumber;
                            data.PricePerCara = PricePerCara;
                            data.TotalPrice = totalPrice;
                            data.LowEstimatePrice = LowEstimatePrice;
                            data.HighEstimatePrice = HighEstimatePrice;
                            data.Auction = Auction;
                            data.SellNumber = SellNumber;
                            data.Comments = Comments;
                            // A NULL HasPair counts as false; otherwise the column text must read
                            // True or False in any letter case, or bool.Parse throws.
                            data.HasPair = dr["HasPair"] != DBNull.Value && bool.Parse(dr["HasPair"].ToString());
                            // RecID must be present and integral, because DBNull turns into empty
                            // text, which int.Parse rejects with FormatException.
                            data.RecID = int.Parse(dr["RecID"].ToString());

                            // Dictionary.Add throws ArgumentException when two rows share a RecID,
                            // so RecID has to be unique among the matched rows.
                            result.Add(data.RecID, data);
                        }

                        dr.Close();
                    }
                }

                conn.Close();
            }

            // An empty dictionary means no row matched both the lot and the price range.
            return result;
        }

        /// <summary>
        /// Searches AuctionFancyColorDiamonds within the given auction date, lot, weight and
        /// clarity bounds, plus optional price and list filters. It returns a header line followed
        /// by one semicolon-joined line per row. PriceSearchOption 1 filters on TotalPrice, 2
        /// filters on PricePerCara, and any other value adds no price clause. The string filters
        /// take comma lists or "All". ASC equal to 1 sorts ascending, and any other value sorts
        /// descending.
        /// </summary>
        [WebMethod]
        public string GetMKAuctionFancyColorDiamond(DateTime AuctionDateFrom, DateTime AuctionDateTo, string Location, int LotFrom, int LotTo, string Designer, double WeightFrom, double WeightTo, int PriceSearchOption, double PriceFrom, double PriceTo, string Auction, string Shape, string ColorIntensity, string Dominant, string ClarityFrom, string ClarityTo, string ItemType, string SortColumn, int ASC)
        {
            // The header names 22 fields in the order each row line is written at the end, so any
            // change to the row layout has to keep both in step.
            string result = "LongColor;Level;Intensity;Dominant;AuctionDate;Auction;Location;Lot;ItemType;ItemDescription;Shape;Weight;Clarity;Cert;CertNumber;PricePerCara;TotalPrice;LowEstimatePrice;HighEstimatePrice;Designer;Comments;SellerNumber" + Environment.NewLine;

            try
            {
                // dataList keeps rows in query order, and that order decides the output order.
                List<AuctionFancyColorDiamondData> dataList = new List<AuctionFancyColorDiamondData>();
                // Groups rows under the key formatted PricePerCara + "-" + Lot, for example
                // "$12,500-105"; each group is written out as a block.
                Dictionary<string, List<AuctionFancyColorDiamondData>> pairDataPool = new Dictionary<string, List<AuctionFancyColorDiamondData>>();
                // The clarity join below can match more than one DiamondClarity row, once by name
                // and again through the alternate-name list, and then it returns the same auction
                // row more than once; dups keeps only the first copy.
                Dictionary<int, int> dups = new Dictionary<int, int>();

                // An inverted weight or lot range blanks the header, but the query still runs.
                // Inverted weights match no row, while an inverted lot range still lets through
                // rows whose Lot is not a number.
                if (WeightFrom > WeightTo || LotFrom > LotTo)
                    result = "";

                using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString))
                {
                    conn.Open();
                    using (SqlCommand cmd = new SqlCommand())
                    {

                        cmd.Connection = conn;
                        cmd.CommandType = System.Data.CommandType.Text;

                        // The price clause is only text here; the @PriceFrom and @PriceTo
                        // parameters are added further down in every case, even when no clause
                        // refers to them.
                        string priceSearchOption = "";
                        if (PriceSearchOption == 1)// Estimated Total Price
                        {
                            priceSearchOption = " And [TotalPrice] >= @PriceFrom And [TotalPrice] <= @PriceTo";
                        }
                        else if (PriceSearchOption == 2)// Estimated Price Per Cara
                        {
                            priceSearchOption = " And [PricePerCara] >= @PriceFrom And [PricePerCara] <= @PriceTo";
                        }

                        #region Get Clarity Value
                        // If ClarityFrom is not found, the lower bound stays 9999, so only rows
                        // with blank Clarity or a ClarityValue of at least 9999 pass. An unknown
                        // ClarityTo likewise leaves the upper bound at 0.
                        int clarityValueFrom = 9999;
                        int clarityValueTo = 0;

                        cmd.CommandText = "SELECT [ClarityValue] FROM [DiamondClarity] Where [ClarityName] = @ClarityName";
                        cmd.Parameters.Add(new SqlParameter("@ClarityName", ClarityFrom));
                        // Only the first matching row is read. Each reader is closed before the
                        // command runs again, because a connection allows one open reader at a
                        // time unless multiple active result sets are enabled.
                        SqlDataReader drClarityFrom = cmd.ExecuteReader();
                        if (drClarityFrom.Read())
                        {
                            clarityValueFrom = int.Parse(drClarityFrom["ClarityValue"].ToString());
                        }
                        drClarityFrom.Close();

                        // Clear removes the ClarityFrom value so that only the ClarityTo name is
                        // bound for the second lookup on the same command.
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add(new SqlParameter("@ClarityName", ClarityTo));
                        SqlDataReader drClarityTo = cmd.ExecuteReader();
                        if (drClarityTo.Read())
                        {
                            clarityValueTo = int.Parse(drClarityTo["ClarityValue"].ToString());
                        }
                        drClarityTo.Close();
                        #endregion

                        // Each helper returns either an empty string or one AND clause over a
                        // single column, so the pieces can be concatenated in any order after the
                        // fixed WHERE conditions.
                        string locationFilter = GetLocationFilter(Location);
                        string designerFilter = GetDesignerFilter(Designer);
                        string shapeFilter = GetShapeFilter(Shape);
                        string auctionFilter = GetAuctionFilter(Auction);
                        string colorIntensityFilter = GetColorIntensityFilter(ColorIntensity);
                        string dominantFilter = GetDominantFilter(Dominant);
                        string itemTypeFilter = GetItemTypeFilter(ItemType);

                        #region Sort By
                        // Unless a sort column below replaces it, rows come back ordered by weight
                        // ascending.
                        string sortItem = " order by [Weight]";
                        
                        // The name "clarity", in any case, sorts by the joined numeric
                        // ClarityValue, so grades follow their stored rank rather than their
                        // names.
                        if(SortColumn.ToLower() == "clarity")
                        {
                            if (ASC == 1)
                            {
                                sortItem = " order by cl.ClarityValue ";
                            }
                            else
                            {
                                sortItem = " order by cl.ClarityValue desc";
                            }
                        }
                        else if (SortColumn.All(c => char.IsLetterOrDigit(c) || c == '_'))
                        {
                            // Any other name is used as a column of the auction table only when it
                            // consists of letters, digits and underscores; a name with any other
                            // character keeps the weight ordering.
                            if (ASC == 1)
                            {
                                sortItem = " order by a." + SortColumn;
                            }
                            else
                            {
                                sortItem = " order by a." + SortColumn + " desc";
                            }
                        }
                        #endregion

                        // The left join matches a clarity either by ClarityName or by an AltrName
                        // containing it between semicolons, so an AltrName of ";A;B;" matches
                        // Clarity "B". Lots that do not convert to int pass the lot test whatever
                        // the range, and rows with an empty Clarity pass the clarity test. Other
                        // rows whose clarity finds no match get a NULL ClarityValue and drop out.
                        cmd.CommandText = "SELECT a.*, cl.[ClarityValue]\r\n" +
                                "                            FROM [AuctionFancyColorDiamonds] as a \r\n" +
                                "                            Left join [DiamondClarity] as cl on (a.[Clarity] = cl.[ClarityName] Or cl.[AltrName] like '%;' + a.[Clarity] + ';%')\r\n" +
                                "                            where [AuctionDate] >= @AuctionDateFrom And [AuctionDate] <= @AuctionDateTo \r\n" +
                                "                            And (TRY_CAST([Lot] AS int) IS NULL Or TRY_CAST([Lot] AS int) >= @LotFrom And TRY_CAST([Lot] AS int) <= @LotTo)\r\n" +
                                "                            And [Weight] >= @WeightFrom and [Weight] <= @WeightTo and ((cl.[ClarityValue] >= @ClarityValueFrom and cl.[ClarityValue] <= @ClarityValueTo) Or a.[Clarity] = '')\r\n" +
                                "                            " + priceSearchOption + locationFilter + designerFilter + shapeFilter + auctionFilter + colorIntensityFilter + dominantFilter + itemTypeFilter +
                                sortItem;

                        // Clear drops the lookup's @ClarityName. All ten values are then bound as
                        // parameters, while the filter and sort text is already part of the
                        // statement.
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add(new SqlParameter("@AuctionDateFrom", AuctionDateFrom));
                        cmd.Parameters.Add(new SqlParameter("@AuctionDateTo", AuctionDateTo));
                        cmd.Parameters.Add(new SqlParameter("@LotFrom", LotFrom));
                        cmd.Parameters.Add(new SqlParameter("@LotTo", LotTo));
                        cmd.Parameters.Add(new SqlParameter("@WeightFrom", WeightFrom));
                        cmd.Parameters.Add(new SqlParameter("@WeightTo", WeightTo));
                        cmd.Parameters.Add(new SqlParameter("@PriceFrom", PriceFrom));
                        cmd.Parameters.Add(new SqlParameter("@PriceTo", PriceTo));
                        cmd.Parameters.Add(new SqlParameter("@ClarityValueFrom", clarityValueFrom));
                        cmd.Parameters.Add(new SqlParameter("@ClarityValueTo", clarityValueTo));

                        // Rows arrive in the ORDER BY chosen above, and through dataList that
                        // order becomes the output order.
                        SqlDataReader dr = cmd.ExecuteReader();

                        string LongColor = "";
                        string Level = "";
                        string Intensity = "";
                        string dominant = "";
                        string AuctionDate = "";
                        string location = "";
                        string Lot = "";
                        string itemType = "";
                        string ItemDescription = "";
                        string designer = "";
                        string shape = "";
                        string Weight = "";
                        string Clarity = "";
                        string Cert = "";
                        string CertNumber = "";
                        string PricePerCara = "";
                        string TotalPrice = "";
                        string LowEstimatePrice = "";
                        string HighEstimatePrice = "";
                        string SellNumber = "";
                        string Comments = "";
                        string DiamondType = "";

                        while (dr.Read())
                        {
                            LongColor = "";
                            Level = "";
                            Intensity = "";
                            LowEstimatePrice = "";
                            Lot = "";
                            Weight = "";
                            designer = "";
                            DiamondType = "";

                            LongColor = dr["LongColor"] == DBNull.Value ? "" : dr["LongColor"].ToString();
                            Level = dr["Level"] == DBNull.Value ? "" : dr["Level"].ToString();
                            Intensity = dr["Intensity"] == DBNull.Value ? "" : dr["Intensity"].ToString();
                            dominant = dr["Dominant"] == DBNull.Value ? "" : dr["Dominant"].ToString();
                            AuctionDate = dr["AuctionDate"] == DBNull.Value ? "" : DateTime.Parse(dr["AuctionDate"].ToString()).ToShortDateString();
                            location = dr["Location"] == DBNull.Value ? "" : dr["Location"].ToString();
                            Lot = dr["Lot"] == DBNull.Value ? "" : dr["Lot"].ToString();
                            itemType = dr["ItemType"] == DBNull.Value ? "" : dr["ItemType"].ToString();
                            ItemDescription = dr["ItemDescription"] == DBNull.Value ? "" : dr["ItemDescription"].ToString();
                            // Ampersands are stripped from designer names before output, so "A &
                            // B" is written as "A  B".
                            designer = dr["Designer"] == DBNull.Value ? "" : dr["Designer"].ToString().Replace("&", "");
                            shape = dr["Shape"] == DBNull.Value ? "" : dr["Shape"].ToString();
                            Weight = dr["Weight"] == DBNull.Value ? "" : dr["Weight"].ToString();
                            Clarity = dr["Clarity"] == DBNull.Value ? "" : dr["Clarity"].ToString();
                            Cert = dr["Cert"] == DBNull.Value ? "" : dr["Cert"].ToString();
                            CertNumber = dr["CertNumber"] == DBNull.Value ? "" : dr["CertNumber"].ToString();
                            PricePerCara = dr["PricePerCara"] == DBNull.Value ? "" : string.Format("{0:c}", double.Parse(dr["PricePerCara"].ToString()));
                            TotalPrice = dr["TotalPrice"] == DBNull.Value ? "" : string.Format("{0:c}", double.Parse(dr["TotalPrice"].ToString()));
                            LowEstimatePrice = dr["LowEstimatePrice"] == DBNull.Value ? "" : string.Format("{0:c}", double.Parse(dr["LowEstimatePrice"].ToString()));
                            HighEstimatePrice = dr["HighEstimatePrice"] == DBNull.Value ? "" : string.Format("{0:c}", double.Parse(dr["HighEstimatePrice"].ToString()));
                            // Auction is the method parameter reused as a row field. Its filter
                            // clause was built earlier, so overwriting it only changes what is
                            // written out.
                            Auction = dr["Auction"] == DBNull.Value ? "" : dr["Auction"].ToString();
                            SellNumber = dr["SellNumber"] == DBNull.Value ? "" : dr["SellNumber"].ToString();
                            Comments = dr["Comments"] == DBNull.Value ? "" : dr["Comments"].ToString();
                            DiamondType = dr["DiamondType"] == DBNull.Value ? "" : dr["DiamondType"].ToString();

                            // This trimming matches the gemstone lookup: "$12,500.00" becomes
                            // "$12,500" under en-US. The trimmed text is what both the pool key
                            // and the pair lookup use.
                            if (PricePerCara.Length > 0)
                                PricePerCara = PricePerCara.Substring(0, PricePerCara.Length - 3);
                            if (TotalPrice.Length > 0)
                                TotalPrice = TotalPrice.Substring(0, TotalPrice.Length - 3);

                            // Comments that are empty or only whitespace are replaced by
                            // DiamondType, which may itself be empty.
                            if (Comments.Trim().Length == 0)
                            {
                                Comments = DiamondType;
                            }

                            AuctionFancyColorDiamondData data = new AuctionFancyColorDiamondData();
                            data.LongColor = LongColor;
                            data.Level = Level;
                            data.Intensity = Intensity;
                            data.Dominant = dominant;
                            data.AuctionDate = AuctionDate;
                            data.Location = location;
                            data.Lot = Lot;
                            data.ItemType = itemType;
                            data.ItemDescription = ItemDescription;
                            data.Designer = designer;
                            data.Shape = shape;
                            data.Weight = Weight;
                            data.Clarity = Clarity;
                            data.Cert = Cert;
                            data.CertNumber = CertNumber;
                            data.PricePerCara = PricePerCara;
                            data.TotalPrice = TotalPrice;
                            data.LowEstimatePrice = LowEstimatePrice;
                            data.HighEstimatePrice = HighEstimatePrice;
                            data.Auction = Auction;
                            data.SellNumber = SellNumber;
                            data.Comments = Comments;
                            data.DiamondType = DiamondType;
                            data.HasPair = dr["HasPair"] != DBNull.Value && bool.Parse(dr["HasPair"].ToString());
                            data.RecID = int.Parse(dr["RecID"].ToString());

                            // A RecID seen before is skipped before it reaches dataList or the
                            // pool, so the clarity join's extra matches never produce duplicate
                            // lines.
                            if (dups.ContainsKey(data.RecID))
                                continue;
                            dups.Add(data.RecID, 1);

                            dataList.Add(data);

                            // Rows with the same trimmed per-carat price and lot share one list,
                            // and the first row for a key creates that list. Because prices are
                            // cut to whole units, rows whose per-carat prices differ only in cents
                            // land in the same group.
                            if (pairDataPool.ContainsKey(data.PricePerCara + "-" + data.Lot))
                            {
                                pairDataPool[data.PricePerCara + "-" + data.Lot].Add(data);
                            }
                            else
                            {
                                List<AuctionFancyColorDiamondData> pairList = new List<AuctionFancyColorDiamondData>();
                                pairList.Add(data);
                                pairDataPool.Add(data.PricePerCara + "-" + data.Lot, pairList);
                            }
                        }

                        dr.Close();

                        // Every item in dataList has a pool entry at this point, because each was
                        // added to one above and nothing has been removed yet, so indexing the
                        // pool by its key cannot miss.
                        foreach (AuctionFancyColorDiamondData item in dataList)
                        {
                            if (item.HasPair)
                            {
                                // The pair lookup uses the item's lot and its trimmed total price
                                // text, not the per-carat key that the pool uses.
                                Dictionary<int, AuctionFancyColorDiamondData> pairData = GetAuctionFancyColorDiamondPairData(item.Lot, item.TotalPrice);

                                // Partners are merged only when the lookup finds more rows than
                                // the group already holds. For example, a group holding one row
                                // whose lookup returns that row plus its partner grows to two; a
                                // second HasPair member of the same group then sees 2 < 2 as false
                                // and adds nothing.
                                if (pairDataPool[item.PricePerCara + "-" + item.Lot].Count < pairData.Count)
                                {
                                    // Rows already in the group are removed from the lookup result
                                    // by RecID, so only partners not yet present get appended.
                                    foreach (AuctionFancyColorDiamondData pooled in pairDataPool[item.PricePerCara + "-" + item.Lot])
                                    {
                                        if (pairData.ContainsKey(pooled.RecID))
                                            pairData.Remove(pooled.RecID);
                                    }

                                    // Appended partners come from the lookup rather than from this
                                    // search, so they may not meet its filters. They are not in
                                    // dataList, so they never start a group of their own.
                                    foreach (KeyValuePair<int, AuctionFancyColorDiamondData> pair in pairData)
                                    {
                                        pairDataPool[item.PricePerCara + "-" + item.Lot].Add(pair.Value);
                                    }
                                }
                            }
                        }

                        conn.Close();

                        // Output follows dataList order. The first row reached for a key writes
                        // the whole group, then the key is removed so that the group's other
                        // members, reached later, are skipped. For example, if A and B share
                        // "$12,500-105" and C is alone, A writes A then B, B is skipped, and C
                        // writes C.
                        for (int i = 0; i < dataList.Count; i++)
                        {
                            if (!pairDataPool.ContainsKey(dataList[i].PricePerCara + "-" + dataList[i].Lot))
                                continue;

                            // Every member after the first has its prices blanked so that a pair
                            // shows its per-carat and total price once. The objects are changed in
                            // place, but each is written only once, so the change is never seen
                            // elsewhere.
                            bool isFirst = true;
                            foreach (AuctionFancyColorDiamondData item in pairDataPool[dataList[i].PricePerCara + "-" + dataList[i].Lot])
                            {
                                if (!isFirst)
                                {
                                    item.PricePerCara = "";
                                    item.TotalPrice = "";
                                }

                                // Each line follows the header's field order, ending with
                                // Designer, Comments and SellNumber, and ends with
                                // Environment.NewLine.
                                result += item.LongColor + ";" + item.Level + ";" + item.Intensity + ";" + item.Dominant + ";" + item.AuctionDate + ";" + item.Auction + ";" + item.Location + ";" + item.Lot + ";" + item.ItemType + ";" + item.ItemDescription + ";" + item.Shape + ";" + item.Weight + ";" + item.Clarity + ";" + item.Cert + ";" + item.CertNumber + ";" + item.PricePerCara + ";" + item.TotalPrice + ";" + item.LowEstimatePrice + ";" + item.HighEstimatePrice + ";" + item.Designer + ";" + item.Comments + ";" + item.SellNumber + Environment.NewLine;

                                isFirst = false;
                            }

                            pairDataPool.Remove(dataList[i].PricePerCara + "-" + dataList[i].Lot);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a null string argument reaching Trim in a filter helper, a
                // parse error or a SQL error, makes the returned text the exception message alone,
                // with no header line.
                result = ex.Message;
            }

            return result;
        }

        /// <summary>
        /// Builds " AND ([Location] = 'x' OR ...)" from a comma list, doubling any single quote
        /// inside each value. "All" after trimming (case-sensitive) and an empty string both return
        /// "", so no filter applies; a null argument throws at Trim. For example, "Paris,Rome"
        /// gives " AND ([Location] = 'Paris' OR [Location] = 'Rome')".
        /// </summary>
        private static string GetLocationFilter(string Location)
        {
            Location = Location.Trim();

            string result = "";
            if (Location == "All")
                return result;

            if (Location.Length > 0)
            {
                string[] arr = Location.Split(',');
                result = " AND ([Location] = '" + arr[0].Trim().Replace("'", "''") + "'";

                // Only the first item is trimmed and later items keep their spaces, so "Paris,
                // Rome" compares Location with ' Rome'.
                for (int i = 1; i < arr.Length; i++)
                {
                    result += " OR [Location] = '" + arr[i].Replace("'", "''") + "'";
                }

                // The closing parenthesis keeps the OR-ed equalities grouped, so they combine with
                // the other AND conditions as a single test.
                result += ")";
            }

            return result;
        }

        /// <summary>
        /// Follows the same pattern for the Shape column. "All" or an empty string gives no clause;
        /// otherwise there is one OR-ed equality per comma item, with quotes doubled and only the
        /// first item trimmed.
        /// </summary>
        private static string GetShapeFilter(string shape)
        {
            shape = shape.Trim();

            string result = "";
            if (shape == "All")
                return result;

            if (shape.Length > 0)
            {
                string[] arr = shape.Split(',');
                result = " AND ([Shape] = '" + arr[0].Trim().Replace("'", "''") + "'";

                for (int i = 1; i < arr.Length; i++)
                {
                    result += " OR [Shape] = '" + arr[i].Replace("'", "''") + "'";
                }

                result += ")";
            }

            return result;
        }

        /// <summary>
        /// Builds the ItemType clause the same way: a single value yields " AND ([ItemType] =
        /// 'value')", and a comma list adds one OR per further item.
        /// </summary>
        private static string GetItemTypeFilter(string ItemType)
        {
            ItemType = ItemType.Trim();

            string result = "";
            if (ItemType == "All")
                return result;

            if (ItemType.Length > 0)
            {
                string[] arr = ItemType.Split(',');
                result = " AND ([ItemType] = '" + arr[0].Trim().Replace("'", "''") + "'";

                for (int i = 1; i < arr.Length; i++)
                {
                    result += " OR [ItemType] = '" + arr[i].Replace("'", "''") + "'";
                }

                result += ")";
            }

            return result;
        }

        /// <summary>
        /// Builds the Auction clause from the search argument. It runs before the row loop reuses
        /// the Auction variable, so the clause always reflects the caller's value.
        /// </summary>
        private static string GetAuctionFilter(string Auction)
        {
            Auction = Auction.Trim();

            string result = "";
            if (Auction == "All")
                return result;

            if (Auction.Length > 0)
            {
                string[] arr = Auction.Split(',');
                result = " AND ([Auction] = '" + arr[0].Trim().Replace("'", "''") + "'";

                for (int i = 1; i < arr.Length; i++)
                {
                    result += " OR [Auction] = '" + arr[i].Replace("'", "''") + "'";
                }

                result += ")";
            }

            return result;
        }

        /// <summary>
        /// Builds the Designer clause the same way. The comparison uses the stored Designer text,
        /// including any ampersand that the output later strips.
        /// </summary>
        private static string GetDesignerFilter(string Designer)
        {
            Designer = Designer.Trim();

            string result = "";
            if (Designer == "All")
                return result;

            if (Designer.Length > 0)
            {
                string[] arr = Designer.Split(',');
                result = " AND ([Designer] = '" + arr[0].Trim().Replace("'", "''") + "'";

                for (int i = 1; i < arr.Length; i++)
                {
                    result += " OR [Designer] = '" + arr[i].Replace("'", "''") + "'";
                }

                result += ")";
            }

            return result;
        }

        /// <summary>
        /// Builds an Enhancement clause in the same way: "All" or an empty string yields "",
        /// otherwise one equality per comma item joined with OR inside parentheses; a null argument
        /// throws at Trim.
        /// </summary>
        private static string GetEnhancementFilter(string Enhancement)
        {
            Enhancement = Enhancement.Trim();

            string result = "";
            if (Enhancement == "All")
                return result;

            if (Enhancement.Length > 0)
            {
                string[] arr = Enhancement.Split(',');
                result = " AND ([Enhancement] = '" + arr[0].Trim().Replace("'", "''") + "'";

                for (int i = 1; i < arr.Length; i++)
                {
                    result += " OR [Enhancement] = '" + arr[i].Replace("'", "''") + "'";
                }

                result += ")";
            }

            return result;
        }

        /// <summary>
        /// Builds a CountryOfOrigin clause from a comma list with the same rules: quotes are
        /// doubled, only the first item is trimmed, and "All" or an empty string means no filter.
        /// </summary>
        private static string GetCountryOriginFilter(string CountryOrigin)
        {
            CountryOrigin = CountryOrigin.Trim();

            string result = "";
            if (CountryOrigin == "All")
                return result;

            if (CountryOrigin.Length > 0)
            {
                string[] arr = CountryOrigin.Split(',');
                result = " AND ([CountryOfOrigin] = '" + arr[0].Trim().Replace("'", "''") + "'";

                for (int i = 1; i < arr.Length; i++)
                {
                    result += " OR [CountryOfOrigin] = '" + arr[i].Replace("'", "''") + "'";
                }

                result += ")";
            }

            return result;
        }

        /// <summary>
        /// Builds a GemstoneType clause the same way; for example, "X,Y" gives " AND
        /// ([GemstoneType] = 'X' OR [GemstoneType] = 'Y')".
        /// </summary>
        private static string GetGemstoneTypeFilter(string Gemstone)
        {
            Gemstone = Gemstone.Trim();

            string result = "";
            if (Gemstone == "All")
                return result;

            if (Gemstone.Length > 0)
            {
                string[] arr = Gemstone.Split(',');
                result = " AND ([GemstoneType] = '" + arr[0].Trim().Replace("'", "''") + "'";

                for (int i = 1; i < arr.Length; i++)
                {
                    result += " OR [GemstoneType] = '" + arr[i].Replace("'", "''") + "'";
                }

                result += ")";
            }

            return result;
        }

        /// <summary>
        /// Builds the ColorIntensity clause for the diamond search. "All" and an empty string add
        /// nothing, so every intensity passes.
        /// </summary>
        private static string GetColorIntensityFilter(string ColorIntensity)
        {
            ColorIntensity = ColorIntensity.Trim();

            string result = "";
            if (ColorIntensity == "All")
                return result;

            if (ColorIntensity.Length > 0)
            {
                string[] arr = ColorIntensity.Split(',');
                result = " AND ([ColorIntensity] = '" + arr[0].Trim().Replace("'", "''") + "'";

                for (int i = 1; i < arr.Length; i++)
                {
                    result += " OR [ColorIntensity] = '" + arr[i].Replace("'", "''") + "'";
                }

                result += ")";
            }

            return result;
        }

        /// <summary>
        /// Builds the Dominant clause for the diamond search with the same comma-list rules, so
        /// "All" or an empty string leaves the dominant color unrestricted.
        /// </summary>
        private static string GetDominantFilter(string Dominant)
        {
            Dominant = Dominant.Trim();

            string result = "";
            if (Dominant == "All")
                return result;

            if (Dominant.Length > 0)
            {
                string[] arr = Dominant.Split(',');
                result = " AND ([Dominant] = '" + arr[0].Trim().Replace("'", "''") + "'";

                for (int i = 1; i < arr.Length; i++)
                {
                    result += " OR [Dominant] = '" + arr[i].Replace("'", "''") + "'";
                }

                result += ")";
            }

            return result;
        }
    }
}
