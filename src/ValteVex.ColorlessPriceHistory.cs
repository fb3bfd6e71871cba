/*
 * Builds a CSV price table for colorless diamonds and returns it as one string from a SOAP web
 * method. It first turns the requested clarity and color names into ordinal values and the carat
 * bounds into a run of weight-bracket ids. It then reads the matching prices for one shape, with a
 * date condition supplied by a helper method. Each price row is adjusted by optional cut-grade and
 * blue-fluorescence percentages and written as color, clarity, range, low, high. Fixed blocks of
 * rows with "-" prices are added when certain brackets appear or are absent. All queries share one
 * connection and one reused command, and each reader is closed before the next one opens.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Services;

namespace ValteVex
{
    /// <summary>
    /// ZENROVEX Web Service
    /// </summary>
    public partial class ValteVex : System.Web.Services.WebService
    {
        /// <summary>
        /// SOAP clients see this operation under the MessageName given here, not under the C#
        /// method name. Renaming the method leaves the wire contract unchanged, but editing this
        /// string changes it. The inputs are names looked up in reference tables (shape, clarities,
        /// colors), two carat bounds, and two optional adjustment keys, where an empty or all-blank
        /// key means no adjustment. HistoryDate goes only to the date-range helper. A null
        /// adjustment key throws on Trim, and the catch returns that exception's message as the
        /// result.
        /// </summary>
        [WebMethod(MessageName = "GetMKColorlessDiamondPriceHistory")]
        public string GetMKColorlessDiamondPrice(string shape, 
                                                    string clarityfrom, string clarityto,
                                                    string colorfrom, string colorto, 
                                                    double weightfrom, double weighto, 
                                                    string cutgrade, string bluefluorescence, 
                                                    DateTime HistoryDate)
        {
            // The header is the starting value of the result, and every successful path only
            // appends to it, so a normal answer begins with this line. Two other outcomes replace
            // it: an empty string when a requested range is inverted, and an exception message
            // from the catch. A caller can tell the three apart by whether the text is empty and
            // whether it starts with this header.
            string ret = "Color,Clarity,Weight Range,Low Price,High Price" + Environment.NewLine;

            // The try spans everything from reading the configuration to the last append. Any
            // failure ends in the catch and is returned as text rather than raised to the SOAP
            // caller. That includes a missing "MarketMonitor" entry (the indexer yields null and
            // reading ConnectionString throws), a bad parse, a failed dictionary lookup or a SQL
            // error.
            try
            {
                using SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
                // The using declaration disposes the connection when control leaves the try block,
                // whether it succeeds or throws. Every query below runs on this one connection
                // through the one command created next. Unless the connection string enables MARS,
                // SQL Server allows only one open reader per connection. That is why each reader
                // is closed before the next ExecuteReader; leaving one open would make the next
                // call throw.
                conn.Open();
                // The command is reused for every query and its CommandText is replaced at each
                // step. Its parameter collection is cleared at most steps but not all. Where it is
                // not cleared, parameters from an earlier step stay attached and are sent along
                // while the new text ignores them.
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                // Plain text commands with named parameters. CommandType.Text is also the default,
                // so this line states the mode rather than changing it.
                cmd.CommandType = CommandType.Text;

                // The defaults stand for an unmatched name: 9999 for the lower clarity and 0 for
                // the upper. If the clarity table's values lie between 1 and 9998, an unmatched
                // name on either side leaves the lower value above the upper. The range check
                // further down then returns an empty string instead of querying prices. Example:
                // clarityfrom found with value 3 and clarityto misspelled gives 3 > 0.
                int clarityvaluefrom = 9999;
                int clarityvalueto = 0;

                // Clarity names map to an integer ClarityValue that orders the grades. The range
                // checks and filters below compare these values, not the names or the RecIDs. The
                // name is bound as @ClarityName and compared for equality; it is not spliced into
                // the SQL text.
                cmd.CommandText = "SELECT [ClarityValue] FROM [DiamondClarity] Where [ClarityName] = @ClarityName";
                cmd.Parameters.Add(new SqlParameter("@ClarityName", clarityfrom));
                SqlDataReader rder = cmd.ExecuteReader();
                // Only the first row is read. If the table held the same name twice, the row used
                // is whichever the server returns first. When no row is found, the default stays
                // in place.
                if (rder.Read())
                {
                    // The value goes through ToString and int.Parse. DBNull.ToString gives an
                    // empty string, so a NULL ClarityValue, like any non-integer text, throws
                    // FormatException, which the outer catch returns as the result.
                    clarityvaluefrom = int.Parse(rder["ClarityValue"].ToString());
                }
                // Closing here frees the connection's single reader slot for the next
                // ExecuteReader on the same command.
                rder.Close();

                // The command text stays the same and only the bound name changes. The collection
                // is cleared so @ClarityName is bound once, now with the upper name.
                cmd.Parameters.Clear();
                cmd.Parameters.Add(new SqlParameter("@ClarityName", clarityto));
                rder = cmd.ExecuteReader();
                if (rder.Read())
                {
                    // Same parse rules as the lower bound. An unmatched upper name leaves 0.
                    clarityvalueto = int.Parse(rder["ClarityValue"].ToString());
                }
                rder.Close();

                // Colors follow the clarity scheme: 9999 and 0 as the unmatched defaults, so an
                // unknown name tends to invert the range, and ColorValue as the ordering key.
                int colorvaluefrom = 9999;
                int colorvalueto = 0;

                // The collection is not cleared before this step, so the last clarity lookup's
                // @ClarityName is still attached when @ColorName is added. The new text only
                // refers to @ColorName. Colors are read from ColorlessDiamondColor, the same table
                // the later color filter and color-name map use.
                cmd.CommandText = "SELECT [ColorValue] From [ColorlessDiamondColor] Where [ColorName] = @ColorName";
                cmd.Parameters.Add(new SqlParameter("@ColorName", colorfrom));

                rder = cmd.ExecuteReader();
                if (rder.Read())
                {
                    // Parsed the same way as clarity: the first matching row's ColorValue, with
                    // NULL or non-integer text ending in the catch.
                    colorvaluefrom = int.Parse(rder["ColorValue"].ToString());
                }
                rder.Close();

                // Cleared here, which also drops the stale clarity parameter, before the upper
                // color name is bound.
                cmd.Parameters.Clear();
                cmd.Parameters.Add(new SqlParameter("@ColorName", colorto));

                rder = cmd.ExecuteReader();
                if (rder.Read())
                {
                    // An unmatched upper color leaves 0, which with the lower default of 9999 or
                    // any positive lower value inverts the color range.
                    colorvalueto = int.Parse(rder["ColorValue"].ToString());
                }
                rder.Close();

                // Three independent checks, each on the raw request: color values, clarity values,
                // and the carat bounds before any clamping or rounding. Any one inverted pair
                // discards the header and returns an empty string without touching the price
                // tables. Example: colorfrom value 5 and colorto value 3 give 5 > 3, so the answer
                // is empty even if clarity and weight are fine. Equal bounds pass, so a single
                // color, clarity or weight is a valid request.
                if (colorvaluefrom > colorvalueto || clarityvaluefrom > clarityvalueto || weightfrom > weighto)
                {
                    // This replaces the text rather than appending to it, which removes the
                    // header. An inverted request is therefore distinct from a table with no data
                    // rows, which still carries the header.
                    ret = "";
                }
                else
                {
                    // Lower clamp to the smallest carat this method prices. Example: 0.10 becomes
                    // 0.18. The clamp comes after the inversion check above, so it can change a
                    // valid pair into one where weightfrom exceeds weighto.
                    if (weightfrom < 0.18)
                    {
                        weightfrom = 0.18;
                    }

                    // Upper clamp to the largest carat this method prices. Example: 7.00 becomes
                    // 5.99, so a request of 1.00 to 7.00 is treated as 1.00 to 5.99.
                    if (weighto > 5.99)
                    {
                        weighto = 5.99;
                    }
                    // Brackets are stored in hundredths of a carat with gaps between them (0.22,
                    // 0.23), so the bounds are rounded inwards to hundredths: one in a gap finds
                    // its neighbour.
                    weightfrom = Math.Ceiling(Math.Round(weightfrom * 100, 6)) / 100;
                    // Math.Round to six places strips binary floating-point error before Floor or
                    // Ceiling sees it. Example: 0.57 * 100 is 56.99999999999999 in double; Floor
                    // alone gives 56 and a bound of 0.56, while rounding first gives 57 and keeps
                    // 0.57. On the lower side, 1.1 * 100 is 110.00000000000001; Ceiling alone
                    // gives 111, while rounding first keeps 110. Real inward rounding still
                    // happens: 1.234 to 1.256 becomes 1.24 to 1.25.
                    weighto = Math.Floor(Math.Round(weighto * 100, 6)) / 100;

                    // Bracket ids for the two bounds. 0 remains when no bracket contains a bound,
                    // and the loop below then treats that 0 as a real starting or ending id.
                    int recidweightfrom = 0;
                    int recidweightto = 0;

                    string recidweightrange = "(0,";

                    // Point lookup: both parameters receive the same carat value, so the condition
                    // finds the bracket whose WeightFrom to WeightTo span contains that value,
                    // ends included. Example: 0.23 lies in a bracket stored as 0.23 to 0.29 and
                    // returns that bracket's RecID. If brackets overlapped, only the first row
                    // read would be used.
                    cmd.CommandText = "SELECT [RecID] From [DiamondWeightRangeDisplay] Where [WeightFrom] <= @WeightFrom AND [WeightTo] >= @WeightTo";
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(new SqlParameter("@WeightFrom", weightfrom));
                    // @WeightTo also carries weightfrom, not weighto. With two different bounds,
                    // the condition would ask for a single bracket spanning the whole request, and
                    // a request covering several brackets would find none.
                    cmd.Parameters.Add(new SqlParameter("@WeightTo", weightfrom));

                    rder = cmd.ExecuteReader();
                    // If the lower bound lies in no bracket, recidweightfrom stays 0. The id list
                    // below then starts at 0 and runs through every id up to the upper bracket's.
                    if (rder.Read())
                    {
                        recidweightfrom = int.Parse(rder["RecID"].ToString());
                    }
                    rder.Close();

                    // Same point lookup for the upper bound, with both parameters set to weighto.
                    // The collection is cleared first so only the two new values are bound.
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(new SqlParameter("@WeightFrom", weighto));
                    cmd.Parameters.Add(new SqlParameter("@WeightTo", weighto));

                    rder = cmd.ExecuteReader();
                    if (rder.Read())
                    {
                        // If the upper bound lies in no bracket, recidweightto stays 0. A positive
                        // lower id then adds nothing and the list ends as "(0)". A lower id of 0
                        // adds one more 0 and gives "(0,0)".
                        recidweightto = int.Parse(rder["RecID"].ToString());
                    }
                    rder.Close();

                    // Every RecID from the lower bracket's to the upper bracket's is taken,
                    // inclusive. This covers the requested weights only if bracket RecIDs rise
                    // with weight and leave no gaps. Example: ids 3 and 6 give "(0,3,4,5,6)"; 0 is no
                    // bracket's id, so the list stays valid SQL when nothing is added. A request
                    // entirely outside 0.18-5.99 is inverted by the clamps and takes no bracket.
                    for (int i = recidweightfrom; i <= recidweightto && weightfrom <= weighto; i++)
                    {
                        // Each id is followed by a comma, so after the loop the text ends in one.
                        // Example: ids 3 to 5 give "(0,3,4,5," before the trim below.
                        recidweightrange += i + ",";
                    }

                    // Drops the trailing comma.
                    recidweightrange = recidweightrange.Substring(0, recidweightrange.Length - 1);
                    // Closes the list so it can follow "in" directly in the price query. The ids
                    // are loop integers, so this text holds only digits and commas.
                    recidweightrange += ")";

                    // The shape is matched by name to a RecID in DiamondShape. That id becomes the
                    // only bound parameter of the price query.
                    cmd.CommandText = "SELECT [RecID] From [DiamondShape] Where [ShapeName] = @ShapeName";
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(new SqlParameter("@ShapeName", shape));

                    // -1 marks an unmatched shape and is passed to @ShapeID as is. The price query
                    // then looks for sr.ShapeID = -1 and yields no data rows unless such an id is
                    // stored.
                    int recidshape = -1;

                    rder = cmd.ExecuteReader();
                    if (rder.Read())
                    {
                        recidshape = int.Parse(rder["RecID"].ToString());
                    }
                    rder.Close();

                    // The color filter is SQL text, not a parameter: "sr.ColorID in (" followed by
                    // every color RecID whose ColorValue falls within the two looked-up values.
                    // Example: if values 2 to 4 belong to RecIDs 7, 8 and 9, the filter reads
                    // "sr.ColorID in (7,8,9)". Source price rows are matched by RecID while the
                    // range is defined on ColorValue, so the ids need not be contiguous.
                    string sqlcolorfilter = "sr.ColorID in (";

                    // Both ends are inclusive, so equal from and to values select exactly the rows
                    // sharing that value. The earlier lookups took only the first row per name,
                    // but if two colors shared a ColorValue, both are selected here.
                    cmd.CommandText = "SELECT [RecID] From [ColorlessDiamondColor] Where [ColorValue] >= @ColorFromValue and [ColorValue] <= @ColorToValue";
                    cmd.Parameters.Clear();
                    // These parameters carry the ordinal ColorValue numbers found above, not
                    // RecIDs.
                    cmd.Parameters.Add(new SqlParameter("@ColorFromValue", colorvaluefrom));
                    cmd.Parameters.Add(new SqlParameter("@ColorToValue", colorvalueto));

                    rder = cmd.ExecuteReader();
                    // Every matching row is appended, unlike the single-row lookups above. The
                    // order of the ids does not matter to an in list.
                    while (rder.Read())
                    {
                        sqlcolorfilter += int.Parse(rder["RecID"].ToString()) + ",";
                    }
                    rder.Close();
                    // Substring drops the final character, normally the trailing comma. When both
                    // names were found and passed the range check, the from color's own row
                    // satisfies the range, so at least one id is present. With no ids, the
                    // character dropped would be the opening parenthesis and the text would read
                    // "sr.ColorID in )". The price query would then fail and the catch would
                    // return the SQL error message.
                    sqlcolorfilter = sqlcolorfilter.Substring(0, sqlcolorfilter.Length - 1) + ")";

                    // The clarity filter is built the same way: every DiamondClarity RecID whose
                    // ClarityValue lies in the requested range, inclusive, as text of the form
                    // "sr.ClarityID in (...)".
                    string sqlclarityfilter = "sr.ClarityID in (";

                    // The range is bound with the two ClarityValue numbers from the earlier
                    // lookups, after the color-range parameters are cleared.
                    cmd.CommandText = "SELECT [RecID] From [DiamondClarity] Where [ClarityValue] >= @ClarityFromValue and [ClarityValue] <= @ClarityToValue";
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(new SqlParameter("@ClarityFromValue", clarityvaluefrom));
                    cmd.Parameters.Add(new SqlParameter("@ClarityToValue", clarityvalueto));

                    rder = cmd.ExecuteReader();
                    while (rder.Read())
                    {
                        sqlclarityfilter += int.Parse(rder["RecID"].ToString()) + ",";
                    }
                    rder.Close();
                    // Same trim as the color list. By the same argument it is non-empty whenever
                    // both clarity names were found and correctly ordered.
                    sqlclarityfilter = sqlclarityfilter.Substring(0, sqlclarityfilter.Length - 1) + ")";

                    // Maps color RecID to ColorName for the output rows. The whole table is
                    // loaded, not just the requested range, and each price row's ColorID is looked
                    // up in it.
                    System.Collections.Generic.Dictionary<int, string> dicdiamondcolor = new System.Collections.Generic.Dictionary<int, string>();
                    // This text uses no parameters. The clarity-range parameters still in the
                    // collection are sent but unused.
                    cmd.CommandText = "SELECT [RecID],[ColorName] From [ColorlessDiamondColor]";
                    rder = cmd.ExecuteReader();
                    while (rder.Read())
                    {
                        // Both columns go through ToString, so a NULL name becomes an empty string
                        // in the output, while a NULL RecID fails in int.Parse and ends in the
                        // catch.
                        int id = int.Parse(rder["RecID"].ToString());
                        string name = rder["ColorName"].ToString();
                        // Dictionary.Add throws ArgumentException on a repeated key, so two rows
                        // with the same RecID would end in the catch.
                        dicdiamondcolor.Add(id, name);
                    }
                    rder.Close();

                    // Maps clarity RecID to ClarityName. It is loaded in full, like the color map,
                    // and read the same way.
                    System.Collections.Generic.Dictionary<int, string> dicdiamondclarity = new System.Collections.Generic.Dictionary<int, string>();
                    cmd.CommandText = "SELECT [RecID],[ClarityName] From [DiamondClarity]";
                    rder = cmd.ExecuteReader();
                    while (rder.Read())
                    {
                        // Same rules as the color map: a NULL name prints as empty text, and a
                        // NULL or non-integer RecID throws.
                        int id = int.Parse(rder["RecID"].ToString());
                        string name = rder["ClarityName"].ToString();
                        dicdiamondclarity.Add(id, name);
                    }
                    rder.Close();

                    // The helper receives the shape name, not the looked-up shape id, together
                    // with the requested date. Its return value is appended after the final AND of
                    // the price query, so it must be a complete SQL condition that fits there.
                    string sqldaterange = GetColorlessDiamondThatYearLatestDateRange(shape, HistoryDate);
                        
                    // Each result row is one price cell. It holds the final low and high prices
                    // from ColorlessDiamondBasicFactor, the color and clarity ids, and the display
                    // bracket's carat ends. Only rows for the one shape, the listed color, clarity
                    // and bracket ids, and the helper's date condition are returned. The query has
                    // no ORDER BY, so rows arrive in whatever order the server produces and the
                    // output follows that order.
                    cmd.CommandText = @"SELECT bf.[FinalLowPrice]
                                    ,bf.[FinalHighPrice]
                                    ,[ClarityID]
                                    ,[ColorID]
                                    ,wtdis.[WeightFrom]
                                    ,wtdis.[WeightTo]
                                FROM [ColorlessDiamondBasicFactor] as bf
                                inner join [ColorlessDiamondSourcePrice] as sr on bf.[SourcePriceRecordID] = sr.RecID
                                inner join [DiamondWeightRangeDisplay] as wtdis on bf.DisplayWeightRangeID = wtdis.RecID
                                where sr.ShapeID = @ShapeID and " + sqlcolorfilter + " and " + sqlclarityfilter + " and bf.DisplayWeightRangeID in " + recidweightrange + " AND " + sqldaterange;

                    cmd.Parameters.Clear();
                    // The shape id is the only bound parameter; everything else in the WHERE
                    // clause is text assembled above. Clearing first drops the clarity-range
                    // parameters.
                    cmd.Parameters.Add(new SqlParameter("@ShapeID", recidshape));

                    // This reader stays open for the whole loop, so no other reader can open on
                    // this connection until it closes. The adjustment helpers called inside the
                    // loop are not given this connection.
                    rder = cmd.ExecuteReader();

                    // Declared outside the loop but overwritten from the row at the start of each
                    // pass, so no value carries over from one row to the next.
                    double lowprice = 0;
                    double highprice = 0;

                    while (rder.Read())
                    {
                        // ToString and double.Parse both use the current culture, so the text
                        // round trip normally agrees. A NULL price becomes an empty string and
                        // throws, which replaces the whole answer with the error message.
                        lowprice = double.Parse(rder["FinalLowPrice"].ToString());
                        // The high price is parsed the same way. Low and high are later multiplied
                        // by the same factors, so their ratio is kept.
                        highprice = double.Parse(rder["FinalHighPrice"].ToString());

                        // The cut-grade adjustment runs only when the key has non-blank text;
                        // blank and empty keys leave the base prices. The key is trimmed both for
                        // the test and for the lookup.
                        if (cutgrade.Trim().Length > 0)
                        {
                            // The helper's result is treated as a percentage added to both prices.
                            // Example: a rate of -5 on 1000 and 1200 gives 950 and 1140, and a
                            // rate of 0 leaves them unchanged. It is called again for every row
                            // even though its key does not change between rows.
                            double discountrate = GetCutGradeDisPC(cutgrade.Trim());
                            lowprice = lowprice + lowprice * discountrate / 100;
                            highprice = highprice + highprice * discountrate / 100;
                        }

                        if (bluefluorescence.Trim().Length > 0)
                        {
                            // Unlike the cut-grade rate, the fluorescence factor is looked up per
                            // row with that row's ColorID and ClarityID, so it can differ between
                            // cells. It applies to the price already adjusted for cut grade, so
                            // the two percentages compound. Example: 1000 with a cut rate of -5
                            // becomes 950, and a factor of +2 then gives 969, not 970.
                            double bluefluorescencefactor = GetBlueFluorescenceFactorPC(bluefluorescence.Trim(), int.Parse(rder["ColorID"].ToString()), int.Parse(rder["ClarityID"].ToString()));
                            lowprice = lowprice + lowprice * bluefluorescencefactor / 100;
                            // Both adjustments add a percentage of the current value. A factor of
                            // -100 brings a price to 0, and anything lower makes it negative.
                            highprice = highprice + highprice * bluefluorescencefactor / 100;
                        }

                        // Placeholder rows for the 0.80 - 0.89 range. They are added on the first
                        // data row whose ColorID and ClarityID are both 1 and whose bracket start
                        // prints as "0.90", if no text so far contains "0.89". They go before that
                        // data row, which is appended after this chain. Because they contain
                        // "0.89", this runs at most once. A real 0.89 row blocks it only if it
                        // came earlier. The "0.90" match depends on how the column prints: its
                        // scale and the culture's decimal separator.
                        if (int.Parse(rder["ColorID"].ToString()) == 1 && int.Parse(rder["ClarityID"].ToString()) == 1 && rder["WeightFrom"].ToString() == "0.90" && !ret.Contains("0.89"))
                        {
                            // Chooses between two grids by a substring test on everything written
                            // so far. If any earlier text contains "I3", each color gets ten
                            // clarity rows through I3; otherwise it gets nine, through I2. The
                            // header contains no "I3", so the choice depends only on rows already
                            // written, which follow the unordered query.
                            if (ret.Contains("I3"))
                            {
                                // Each placeholder row has the header's five fields, with "-" for
                                // both prices. The grid is fixed: colors D through M and clarities
                                // IF through I2 or I3, whatever color and clarity range was
                                // requested. The cut-grade and fluorescence inputs do not affect
                                // it.
                                ret = ret + "D,IF,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "D,VVS1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "D,VVS2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "D,VS1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "D,VS2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "D,SI1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "D,SI2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "D,I1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "D,I2,0.80 - 0.89,-,-" + Environment.NewLine;
                                // The I3 row for D appears only in this branch; every color group
                                // in this branch ends with one.
                                ret = ret + "D,I3,0.80 - 0.89,-,-" + Environment.NewLine;

                                ret = ret + "E,IF,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "E,VVS1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "E,VVS2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "E,VS1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "E,VS2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "E,SI1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "E,SI2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "E,I1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "E,I2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "E,I3,0.80 - 0.89,-,-" + Environment.NewLine;

                                // Groups F through M repeat the same ten clarities in the same
                                // order; only the color letter changes.
                                ret = ret + "F,IF,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "F,VVS1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "F,VVS2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "F,VS1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "F,VS2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "F,SI1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "F,SI2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "F,I1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "F,I2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "F,I3,0.80 - 0.89,-,-" + Environment.NewLine;

                                ret = ret + "G,IF,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "G,VVS1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "G,VVS2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "G,VS1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "G,VS2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "G,SI1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "G,SI2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "G,I1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "G,I2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "G,I3,0.80 - 0.89,-,-" + Environment.NewLine;

                                ret = ret + "H,IF,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "H,VVS1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "H,VVS2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "H,VS1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "H,VS2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "H,SI1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "H,SI2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "H,I1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "H,I2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "H,I3,0.80 - 0.89,-,-" + Environment.NewLine;

                                ret = ret + "I,IF,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "I,VVS1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "I,VVS2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "I,VS1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "I,VS2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "I,SI1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "I,SI2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "I,I1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "I,I2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "I,I3,0.80 - 0.89,-,-" + Environment.NewLine;

                                ret = ret + "J,IF,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "J,VVS1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "J,VVS2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "J,VS1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "J,VS2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "J,SI1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "J,SI2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "J,I1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "J,I2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "J,I3,0.80 - 0.89,-,-" + Environment.NewLine;

                                ret = ret + "K,IF,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "K,VVS1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "K,VVS2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "K,VS1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "K,VS2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "K,SI1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "K,SI2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "K,I1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "K,I2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "K,I3,0.80 - 0.89,-,-" + Environment.NewLine;

                                ret = ret + "L,IF,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "L,VVS1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "L,VVS2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "L,VS1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "L,VS2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "L,SI1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "L,SI2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "L,I1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "L,I2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "L,I3,0.80 - 0.89,-,-" + Environment.NewLine;

                                ret = ret + "M,IF,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "M,VVS1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "M,VVS2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "M,VS1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "M,VS2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "M,SI1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "M,SI2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "M,I1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "M,I2,0.80 - 0.89,-,-" + Environment.NewLine;
                                // Last row of this variant: 13 colors times 10 clarities gives 130
                                // placeholder rows.
                                ret = ret + "M,I3,0.80 - 0.89,-,-" + Environment.NewLine;
                            }
                            else
                            {
                                // Variant without I3: the same 13 colors with nine clarities each,
                                // 117 rows. The lists are otherwise identical to the branch above.
                                ret = ret + "D,IF,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "D,VVS1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "D,VVS2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "D,VS1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "D,VS2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "D,SI1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "D,SI2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "D,I1,0.80 - 0.89,-,-" + Environment.NewLine;
                                // The D group ends at I2 here; the I3 row exists only in the
                                // branch above.
                                ret = ret + "D,I2,0.80 - 0.89,-,-" + Environment.NewLine;

                                ret = ret + "E,IF,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "E,VVS1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "E,VVS2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "E,VS1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "E,VS2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "E,SI1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "E,SI2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "E,I1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "E,I2,0.80 - 0.89,-,-" + Environment.NewLine;

                                // As above, each later group repeats the nine clarities with a new
                                // color letter.
                                ret = ret + "F,IF,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "F,VVS1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "F,VVS2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "F,VS1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "F,VS2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "F,SI1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "F,SI2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "F,I1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "F,I2,0.80 - 0.89,-,-" + Environment.NewLine;

                                ret = ret + "G,IF,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "G,VVS1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "G,VVS2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "G,VS1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "G,VS2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "G,SI1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "G,SI2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "G,I1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "G,I2,0.80 - 0.89,-,-" + Environment.NewLine;

                                ret = ret + "H,IF,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "H,VVS1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "H,VVS2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "H,VS1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "H,VS2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "H,SI1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "H,SI2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "H,I1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "H,I2,0.80 - 0.89,-,-" + Environment.NewLine;

                                ret = ret + "I,IF,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "I,VVS1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "I,VVS2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "I,VS1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "I,VS2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "I,SI1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "I,SI2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "I,I1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "I,I2,0.80 - 0.89,-,-" + Environment.NewLine;

                                ret = ret + "J,IF,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "J,VVS1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "J,VVS2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "J,VS1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "J,VS2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "J,SI1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "J,SI2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "J,I1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "J,I2,0.80 - 0.89,-,-" + Environment.NewLine;

                                ret = ret + "K,IF,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "K,VVS1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "K,VVS2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "K,VS1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "K,VS2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "K,SI1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "K,SI2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "K,I1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "K,I2,0.80 - 0.89,-,-" + Environment.NewLine;

                                ret = ret + "L,IF,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "L,VVS1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "L,VVS2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "L,VS1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "L,VS2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "L,SI1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "L,SI2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "L,I1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "L,I2,0.80 - 0.89,-,-" + Environment.NewLine;

                                ret = ret + "M,IF,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "M,VVS1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "M,VVS2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "M,VS1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "M,VS2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "M,SI1,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "M,SI2,0.80 - 0.89,-,-" + Environment.NewLine;
                                ret = ret + "M,I1,0.80 - 0.89,-,-" + Environment.NewLine;
                                // Last of the 117 rows. Control then leaves the chain and appends
                                // the triggering data row itself.
                                ret = ret + "M,I2,0.80 - 0.89,-,-" + Environment.NewLine;
                            }
                        }
                        else if (int.Parse(rder["ColorID"].ToString()) == 1 && int.Parse(rder["ClarityID"].ToString()) == 1 && rder["WeightFrom"].ToString() == "2.00" && !ret.Contains("1.99"))
                        {
                            // Same "I3" substring test as the first block, but it now also sees
                            // any rows the first block wrote. That block's ten-clarity rows
                            // contain "I3", so once it chose ten clarities, this block does too.
                            if (ret.Contains("I3"))
                            {
                                // First of three ranges: 130 rows for 1.25 - 1.49.
                                ret = ret + "D,IF,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "D,VVS1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "D,VVS2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "D,VS1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "D,VS2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "D,SI1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "D,SI2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "D,I1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "D,I2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "D,I3,1.25 - 1.49,-,-" + Environment.NewLine;

                                ret = ret + "E,IF,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "E,VVS1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "E,VVS2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "E,VS1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "E,VS2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "E,SI1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "E,SI2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "E,I1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "E,I2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "E,I3,1.25 - 1.49,-,-" + Environment.NewLine;

                                ret = ret + "F,IF,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "F,VVS1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "F,VVS2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "F,VS1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "F,VS2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "F,SI1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "F,SI2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "F,I1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "F,I2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "F,I3,1.25 - 1.49,-,-" + Environment.NewLine;

                                ret = ret + "G,IF,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "G,VVS1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "G,VVS2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "G,VS1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "G,VS2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "G,SI1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "G,SI2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "G,I1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "G,I2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "G,I3,1.25 - 1.49,-,-" + Environment.NewLine;

                                ret = ret + "H,IF,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "H,VVS1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "H,VVS2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "H,VS1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "H,VS2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "H,SI1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "H,SI2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "H,I1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "H,I2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "H,I3,1.25 - 1.49,-,-" + Environment.NewLine;

                                ret = ret + "I,IF,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "I,VVS1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "I,VVS2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "I,VS1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "I,VS2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "I,SI1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "I,SI2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "I,I1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "I,I2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "I,I3,1.25 - 1.49,-,-" + Environment.NewLine;

                                ret = ret + "J,IF,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "J,VVS1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "J,VVS2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "J,VS1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "J,VS2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "J,SI1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "J,SI2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "J,I1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "J,I2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "J,I3,1.25 - 1.49,-,-" + Environment.NewLine;

                                ret = ret + "K,IF,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "K,VVS1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "K,VVS2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "K,VS1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "K,VS2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "K,SI1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "K,SI2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "K,I1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "K,I2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "K,I3,1.25 - 1.49,-,-" + Environment.NewLine;

                                ret = ret + "L,IF,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "L,VVS1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "L,VVS2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "L,VS1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "L,VS2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "L,SI1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "L,SI2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "L,I1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "L,I2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "L,I3,1.25 - 1.49,-,-" + Environment.NewLine;

                                ret = ret + "M,IF,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "M,VVS1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "M,VVS2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "M,VS1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "M,VS2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "M,SI1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "M,SI2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "M,I1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "M,I2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "M,I3,1.25 - 1.49,-,-" + Environment.NewLine;

                                // Second range, 1.50 - 1.74, with the same 13 by 10 grid.
                                ret = ret + "D,IF,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "D,VVS1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "D,VVS2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "D,VS1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "D,VS2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "D,SI1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "D,SI2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "D,I1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "D,I2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "D,I3,1.50 - 1.74,-,-" + Environment.NewLine;

                                ret = ret + "E,IF,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "E,VVS1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "E,VVS2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "E,VS1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "E,VS2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "E,SI1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "E,SI2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "E,I1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "E,I2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "E,I3,1.50 - 1.74,-,-" + Environment.NewLine;

                                ret = ret + "F,IF,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "F,VVS1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "F,VVS2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "F,VS1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "F,VS2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "F,SI1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "F,SI2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "F,I1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "F,I2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "F,I3,1.50 - 1.74,-,-" + Environment.NewLine;

                                ret = ret + "G,IF,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "G,VVS1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "G,VVS2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "G,VS1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "G,VS2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "G,SI1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "G,SI2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "G,I1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "G,I2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "G,I3,1.50 - 1.74,-,-" + Environment.NewLine;

                                ret = ret + "H,IF,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "H,VVS1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "H,VVS2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "H,VS1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "H,VS2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "H,SI1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "H,SI2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "H,I1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "H,I2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "H,I3,1.50 - 1.74,-,-" + Environment.NewLine;

                                ret = ret + "I,IF,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "I,VVS1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "I,VVS2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "I,VS1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "I,VS2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "I,SI1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "I,SI2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "I,I1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "I,I2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "I,I3,1.50 - 1.74,-,-" + Environment.NewLine;

                                ret = ret + "J,IF,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "J,VVS1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "J,VVS2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "J,VS1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "J,VS2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "J,SI1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "J,SI2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "J,I1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "J,I2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "J,I3,1.50 - 1.74,-,-" + Environment.NewLine;

                                ret = ret + "K,IF,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "K,VVS1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "K,VVS2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "K,VS1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "K,VS2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "K,SI1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "K,SI2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "K,I1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "K,I2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "K,I3,1.50 - 1.74,-,-" + Environment.NewLine;

                                ret = ret + "L,IF,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "L,VVS1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "L,VVS2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "L,VS1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "L,VS2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "L,SI1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "L,SI2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "L,I1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "L,I2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "L,I3,1.50 - 1.74,-,-" + Environment.NewLine;

                                ret = ret + "M,IF,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "M,VVS1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "M,VVS2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "M,VS1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "M,VS2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "M,SI1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "M,SI2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "M,I1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "M,I2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "M,I3,1.50 - 1.74,-,-" + Environment.NewLine;

                                // Third range, 1.75 - 1.99. Its rows carry the "1.99" text that
                                // the trigger condition tests.
                                ret = ret + "D,IF,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "D,VVS1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "D,VVS2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "D,VS1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "D,VS2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "D,SI1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "D,SI2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "D,I1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "D,I2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "D,I3,1.75 - 1.99,-,-" + Environment.NewLine;

                                ret = ret + "E,IF,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "E,VVS1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "E,VVS2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "E,VS1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "E,VS2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "E,SI1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "E,SI2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "E,I1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "E,I2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "E,I3,1.75 - 1.99,-,-" + Environment.NewLine;

                                ret = ret + "F,IF,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "F,VVS1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "F,VVS2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "F,VS1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "F,VS2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "F,SI1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "F,SI2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "F,I1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "F,I2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "F,I3,1.75 - 1.99,-,-" + Environment.NewLine;

                                ret = ret + "G,IF,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "G,VVS1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "G,VVS2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "G,VS1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "G,VS2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "G,SI1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "G,SI2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "G,I1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "G,I2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "G,I3,1.75 - 1.99,-,-" + Environment.NewLine;

                                ret = ret + "H,IF,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "H,VVS1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "H,VVS2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "H,VS1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "H,VS2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "H,SI1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "H,SI2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "H,I1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "H,I2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "H,I3,1.75 - 1.99,-,-" + Environment.NewLine;

                                ret = ret + "I,IF,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "I,VVS1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "I,VVS2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "I,VS1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "I,VS2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "I,SI1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "I,SI2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "I,I1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "I,I2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "I,I3,1.75 - 1.99,-,-" + Environment.NewLine;

                                ret = ret + "J,IF,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "J,VVS1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "J,VVS2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "J,VS1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "J,VS2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "J,SI1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "J,SI2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "J,I1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "J,I2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "J,I3,1.75 - 1.99,-,-" + Environment.NewLine;

                                ret = ret + "K,IF,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "K,VVS1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "K,VVS2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "K,VS1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "K,VS2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "K,SI1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "K,SI2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "K,I1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "K,I2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "K,I3,1.75 - 1.99,-,-" + Environment.NewLine;

                                ret = ret + "L,IF,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "L,VVS1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "L,VVS2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "L,VS1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "L,VS2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "L,SI1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "L,SI2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "L,I1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "L,I2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "L,I3,1.75 - 1.99,-,-" + Environment.NewLine;

                                ret = ret + "M,IF,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "M,VVS1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "M,VVS2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "M,VS1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "M,VS2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "M,SI1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "M,SI2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "M,I1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "M,I2,1.75 - 1.99,-,-" + Environment.NewLine;
                                // Last of 390 rows in this branch: three ranges of 130.
                                ret = ret + "M,I3,1.75 - 1.99,-,-" + Environment.NewLine;
                            }
                            else
                            {
                                // Nine-clarity variant with the same three ranges, 117 rows each,
                                // 351 in all.
                                ret = ret + "D,IF,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "D,VVS1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "D,VVS2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "D,VS1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "D,VS2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "D,SI1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "D,SI2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "D,I1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "D,I2,1.25 - 1.49,-,-" + Environment.NewLine;

                                ret = ret + "E,IF,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "E,VVS1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "E,VVS2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "E,VS1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "E,VS2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "E,SI1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "E,SI2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "E,I1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "E,I2,1.25 - 1.49,-,-" + Environment.NewLine;

                                ret = ret + "F,IF,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "F,VVS1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "F,VVS2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "F,VS1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "F,VS2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "F,SI1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "F,SI2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "F,I1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "F,I2,1.25 - 1.49,-,-" + Environment.NewLine;

                                ret = ret + "G,IF,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "G,VVS1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "G,VVS2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "G,VS1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "G,VS2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "G,SI1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "G,SI2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "G,I1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "G,I2,1.25 - 1.49,-,-" + Environment.NewLine;

                                ret = ret + "H,IF,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "H,VVS1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "H,VVS2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "H,VS1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "H,VS2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "H,SI1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "H,SI2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "H,I1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "H,I2,1.25 - 1.49,-,-" + Environment.NewLine;

                                ret = ret + "I,IF,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "I,VVS1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "I,VVS2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "I,VS1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "I,VS2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "I,SI1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "I,SI2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "I,I1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "I,I2,1.25 - 1.49,-,-" + Environment.NewLine;

                                ret = ret + "J,IF,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "J,VVS1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "J,VVS2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "J,VS1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "J,VS2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "J,SI1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "J,SI2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "J,I1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "J,I2,1.25 - 1.49,-,-" + Environment.NewLine;

                                ret = ret + "K,IF,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "K,VVS1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "K,VVS2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "K,VS1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "K,VS2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "K,SI1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "K,SI2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "K,I1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "K,I2,1.25 - 1.49,-,-" + Environment.NewLine;

                                ret = ret + "L,IF,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "L,VVS1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "L,VVS2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "L,VS1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "L,VS2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "L,SI1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "L,SI2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "L,I1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "L,I2,1.25 - 1.49,-,-" + Environment.NewLine;

                                ret = ret + "M,IF,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "M,VVS1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "M,VVS2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "M,VS1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "M,VS2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "M,SI1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "M,SI2,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "M,I1,1.25 - 1.49,-,-" + Environment.NewLine;
                                ret = ret + "M,I2,1.25 - 1.49,-,-" + Environment.NewLine;

                                // Second range of the nine-clarity variant, 1.50 - 1.74.
                                ret = ret + "D,IF,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "D,VVS1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "D,VVS2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "D,VS1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "D,VS2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "D,SI1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "D,SI2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "D,I1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "D,I2,1.50 - 1.74,-,-" + Environment.NewLine;

                                ret = ret + "E,IF,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "E,VVS1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "E,VVS2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "E,VS1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "E,VS2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "E,SI1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "E,SI2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "E,I1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "E,I2,1.50 - 1.74,-,-" + Environment.NewLine;

                                ret = ret + "F,IF,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "F,VVS1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "F,VVS2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "F,VS1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "F,VS2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "F,SI1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "F,SI2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "F,I1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "F,I2,1.50 - 1.74,-,-" + Environment.NewLine;

                                ret = ret + "G,IF,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "G,VVS1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "G,VVS2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "G,VS1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "G,VS2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "G,SI1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "G,SI2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "G,I1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "G,I2,1.50 - 1.74,-,-" + Environment.NewLine;

                                ret = ret + "H,IF,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "H,VVS1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "H,VVS2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "H,VS1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "H,VS2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "H,SI1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "H,SI2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "H,I1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "H,I2,1.50 - 1.74,-,-" + Environment.NewLine;

                                ret = ret + "I,IF,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "I,VVS1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "I,VVS2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "I,VS1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "I,VS2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "I,SI1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "I,SI2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "I,I1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "I,I2,1.50 - 1.74,-,-" + Environment.NewLine;

                                ret = ret + "J,IF,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "J,VVS1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "J,VVS2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "J,VS1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "J,VS2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "J,SI1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "J,SI2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "J,I1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "J,I2,1.50 - 1.74,-,-" + Environment.NewLine;

                                ret = ret + "K,IF,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "K,VVS1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "K,VVS2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "K,VS1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "K,VS2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "K,SI1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "K,SI2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "K,I1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "K,I2,1.50 - 1.74,-,-" + Environment.NewLine;

                                ret = ret + "L,IF,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "L,VVS1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "L,VVS2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "L,VS1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "L,VS2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "L,SI1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "L,SI2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "L,I1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "L,I2,1.50 - 1.74,-,-" + Environment.NewLine;

                                ret = ret + "M,IF,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "M,VVS1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "M,VVS2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "M,VS1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "M,VS2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "M,SI1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "M,SI2,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "M,I1,1.50 - 1.74,-,-" + Environment.NewLine;
                                ret = ret + "M,I2,1.50 - 1.74,-,-" + Environment.NewLine;

                                // Third range. As above, these rows contain "1.99" and prevent a
                                // second run.
                                ret = ret + "D,IF,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "D,VVS1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "D,VVS2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "D,VS1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "D,VS2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "D,SI1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "D,SI2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "D,I1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "D,I2,1.75 - 1.99,-,-" + Environment.NewLine;

                                ret = ret + "E,IF,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "E,VVS1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "E,VVS2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "E,VS1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "E,VS2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "E,SI1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "E,SI2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "E,I1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "E,I2,1.75 - 1.99,-,-" + Environment.NewLine;

                                ret = ret + "F,IF,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "F,VVS1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "F,VVS2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "F,VS1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "F,VS2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "F,SI1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "F,SI2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "F,I1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "F,I2,1.75 - 1.99,-,-" + Environment.NewLine;

                                ret = ret + "G,IF,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "G,VVS1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "G,VVS2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "G,VS1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "G,VS2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "G,SI1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "G,SI2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "G,I1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "G,I2,1.75 - 1.99,-,-" + Environment.NewLine;

                                ret = ret + "H,IF,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "H,VVS1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "H,VVS2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "H,VS1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "H,VS2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "H,SI1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "H,SI2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "H,I1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "H,I2,1.75 - 1.99,-,-" + Environment.NewLine;

                                ret = ret + "I,IF,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "I,VVS1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "I,VVS2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "I,VS1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "I,VS2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "I,SI1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "I,SI2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "I,I1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "I,I2,1.75 - 1.99,-,-" + Environment.NewLine;

                                ret = ret + "J,IF,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "J,VVS1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "J,VVS2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "J,VS1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "J,VS2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "J,SI1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "J,SI2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "J,I1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "J,I2,1.75 - 1.99,-,-" + Environment.NewLine;

                                ret = ret + "K,IF,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "K,VVS1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "K,VVS2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "K,VS1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "K,VS2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "K,SI1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "K,SI2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "K,I1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "K,I2,1.75 - 1.99,-,-" + Environment.NewLine;

                                ret = ret + "L,IF,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "L,VVS1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "L,VVS2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "L,VS1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "L,VS2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "L,SI1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "L,SI2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "L,I1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "L,I2,1.75 - 1.99,-,-" + Environment.NewLine;

                                ret = ret + "M,IF,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "M,VVS1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "M,VVS2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "M,VS1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "M,VS2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "M,SI1,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "M,SI2,1.75 - 1.99,-,-" + Environment.NewLine;
                                ret = ret + "M,I1,1.75 - 1.99,-,-" + Environment.NewLine;
                                // End of the 351 rows. The data row that triggered them is
                                // appended next.
                                ret = ret + "M,I2,1.75 - 1.99,-,-" + Environment.NewLine;
                            }
                        }
                        else if (int.Parse(rder["ColorID"].ToString()) == 1 && int.Parse(rder["ClarityID"].ToString()) == 1 && rder["WeightFrom"].ToString() == "3.00" && !ret.Contains("2.99"))
                        {
                            // Ten-clarity grid of 130 rows when earlier text contains "I3";
                            // otherwise the nine-clarity grid of 117 rows.
                            if (ret.Contains("I3"))
                            {
                                // Rows such as "D,IF,2.50 - 2.99,-,-" use the same "from - to"
                                // spacing as data rows. Text searches like the "2.99" guard
                                // therefore match placeholders and data rows alike.
                                ret = ret + "D,IF,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "D,VVS1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "D,VVS2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "D,VS1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "D,VS2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "D,SI1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "D,SI2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "D,I1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "D,I2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "D,I3,2.50 - 2.99,-,-" + Environment.NewLine;

                                ret = ret + "E,IF,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "E,VVS1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "E,VVS2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "E,VS1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "E,VS2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "E,SI1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "E,SI2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "E,I1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "E,I2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "E,I3,2.50 - 2.99,-,-" + Environment.NewLine;

                                ret = ret + "F,IF,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "F,VVS1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "F,VVS2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "F,VS1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "F,VS2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "F,SI1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "F,SI2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "F,I1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "F,I2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "F,I3,2.50 - 2.99,-,-" + Environment.NewLine;

                                ret = ret + "G,IF,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "G,VVS1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "G,VVS2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "G,VS1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "G,VS2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "G,SI1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "G,SI2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "G,I1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "G,I2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "G,I3,2.50 - 2.99,-,-" + Environment.NewLine;

                                ret = ret + "H,IF,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "H,VVS1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "H,VVS2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "H,VS1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "H,VS2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "H,SI1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "H,SI2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "H,I1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "H,I2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "H,I3,2.50 - 2.99,-,-" + Environment.NewLine;

                                ret = ret + "I,IF,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "I,VVS1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "I,VVS2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "I,VS1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "I,VS2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "I,SI1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "I,SI2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "I,I1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "I,I2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "I,I3,2.50 - 2.99,-,-" + Environment.NewLine;

                                ret = ret + "J,IF,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "J,VVS1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "J,VVS2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "J,VS1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "J,VS2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "J,SI1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "J,SI2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "J,I1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "J,I2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "J,I3,2.50 - 2.99,-,-" + Environment.NewLine;

                                ret = ret + "K,IF,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "K,VVS1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "K,VVS2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "K,VS1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "K,VS2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "K,SI1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "K,SI2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "K,I1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "K,I2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "K,I3,2.50 - 2.99,-,-" + Environment.NewLine;

                                ret = ret + "L,IF,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "L,VVS1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "L,VVS2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "L,VS1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "L,VS2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "L,SI1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "L,SI2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "L,I1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "L,I2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "L,I3,2.50 - 2.99,-,-" + Environment.NewLine;

                                ret = ret + "M,IF,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "M,VVS1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "M,VVS2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "M,VS1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "M,VS2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "M,SI1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "M,SI2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "M,I1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "M,I2,2.50 - 2.99,-,-" + Environment.NewLine;
                                // Last of the 130 rows for 2.50 - 2.99.
                                ret = ret + "M,I3,2.50 - 2.99,-,-" + Environment.NewLine;
                            }
                            else
                            {
                                // Nine-clarity grid for the same range, 117 rows.
                                ret = ret + "D,IF,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "D,VVS1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "D,VVS2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "D,VS1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "D,VS2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "D,SI1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "D,SI2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "D,I1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "D,I2,2.50 - 2.99,-,-" + Environment.NewLine;

                                ret = ret + "E,IF,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "E,VVS1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "E,VVS2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "E,VS1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "E,VS2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "E,SI1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "E,SI2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "E,I1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "E,I2,2.50 - 2.99,-,-" + Environment.NewLine;

                                ret = ret + "F,IF,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "F,VVS1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "F,VVS2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "F,VS1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "F,VS2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "F,SI1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "F,SI2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "F,I1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "F,I2,2.50 - 2.99,-,-" + Environment.NewLine;

                                ret = ret + "G,IF,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "G,VVS1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "G,VVS2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "G,VS1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "G,VS2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "G,SI1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "G,SI2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "G,I1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "G,I2,2.50 - 2.99,-,-" + Environment.NewLine;

                                ret = ret + "H,IF,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "H,VVS1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "H,VVS2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "H,VS1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "H,VS2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "H,SI1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "H,SI2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "H,I1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "H,I2,2.50 - 2.99,-,-" + Environment.NewLine;

                                ret = ret + "I,IF,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "I,VVS1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "I,VVS2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "I,VS1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "I,VS2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "I,SI1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "I,SI2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "I,I1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "I,I2,2.50 - 2.99,-,-" + Environment.NewLine;

                                ret = ret + "J,IF,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "J,VVS1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "J,VVS2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "J,VS1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "J,VS2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "J,SI1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "J,SI2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "J,I1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "J,I2,2.50 - 2.99,-,-" + Environment.NewLine;

                                ret = ret + "K,IF,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "K,VVS1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "K,VVS2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "K,VS1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "K,VS2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "K,SI1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "K,SI2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "K,I1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "K,I2,2.50 - 2.99,-,-" + Environment.NewLine;

                                ret = ret + "L,IF,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "L,VVS1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "L,VVS2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "L,VS1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "L,VS2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "L,SI1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "L,SI2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "L,I1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "L,I2,2.50 - 2.99,-,-" + Environment.NewLine;

                                ret = ret + "M,IF,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "M,VVS1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "M,VVS2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "M,VS1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "M,VS2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "M,SI1,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "M,SI2,2.50 - 2.99,-,-" + Environment.NewLine;
                                ret = ret + "M,I1,2.50 - 2.99,-,-" + Environment.NewLine;
                                // End of the nine-clarity grid. The triggering data row follows
                                // it.
                                ret = ret + "M,I2,2.50 - 2.99,-,-" + Environment.NewLine;
                            }
                        }
                        else if (int.Parse(rder["ColorID"].ToString()) == 1 && int.Parse(rder["ClarityID"].ToString()) == 1 && rder["WeightFrom"].ToString() == "4.00" && !ret.Contains("3.99"))
                        {
                            // Same ten-or-nine choice. By this point the "I3" test also covers
                            // rows written by the three earlier triggers.
                            if (ret.Contains("I3"))
                            {
                                // 130 rows for 3.50 - 3.99, colors D through M.
                                ret = ret + "D,IF,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "D,VVS1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "D,VVS2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "D,VS1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "D,VS2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "D,SI1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "D,SI2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "D,I1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "D,I2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "D,I3,3.50 - 3.99,-,-" + Environment.NewLine;

                                ret = ret + "E,IF,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "E,VVS1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "E,VVS2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "E,VS1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "E,VS2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "E,SI1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "E,SI2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "E,I1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "E,I2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "E,I3,3.50 - 3.99,-,-" + Environment.NewLine;

                                ret = ret + "F,IF,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "F,VVS1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "F,VVS2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "F,VS1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "F,VS2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "F,SI1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "F,SI2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "F,I1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "F,I2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "F,I3,3.50 - 3.99,-,-" + Environment.NewLine;

                                ret = ret + "G,IF,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "G,VVS1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "G,VVS2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "G,VS1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "G,VS2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "G,SI1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "G,SI2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "G,I1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "G,I2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "G,I3,3.50 - 3.99,-,-" + Environment.NewLine;

                                ret = ret + "H,IF,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "H,VVS1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "H,VVS2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "H,VS1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "H,VS2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "H,SI1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "H,SI2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "H,I1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "H,I2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "H,I3,3.50 - 3.99,-,-" + Environment.NewLine;

                                ret = ret + "I,IF,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "I,VVS1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "I,VVS2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "I,VS1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "I,VS2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "I,SI1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "I,SI2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "I,I1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "I,I2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "I,I3,3.50 - 3.99,-,-" + Environment.NewLine;

                                ret = ret + "J,IF,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "J,VVS1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "J,VVS2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "J,VS1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "J,VS2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "J,SI1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "J,SI2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "J,I1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "J,I2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "J,I3,3.50 - 3.99,-,-" + Environment.NewLine;

                                ret = ret + "K,IF,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "K,VVS1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "K,VVS2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "K,VS1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "K,VS2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "K,SI1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "K,SI2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "K,I1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "K,I2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "K,I3,3.50 - 3.99,-,-" + Environment.NewLine;

                                ret = ret + "L,IF,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "L,VVS1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "L,VVS2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "L,VS1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "L,VS2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "L,SI1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "L,SI2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "L,I1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "L,I2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "L,I3,3.50 - 3.99,-,-" + Environment.NewLine;

                                ret = ret + "M,IF,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "M,VVS1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "M,VVS2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "M,VS1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "M,VS2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "M,SI1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "M,SI2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "M,I1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "M,I2,3.50 - 3.99,-,-" + Environment.NewLine;
                                // End of the ten-clarity grid for 3.50 - 3.99.
                                ret = ret + "M,I3,3.50 - 3.99,-,-" + Environment.NewLine;
                            }
                            else
                            {
                                // Nine-clarity grid for 3.50 - 3.99, 117 rows.
                                ret = ret + "D,IF,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "D,VVS1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "D,VVS2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "D,VS1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "D,VS2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "D,SI1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "D,SI2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "D,I1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "D,I2,3.50 - 3.99,-,-" + Environment.NewLine;

                                ret = ret + "E,IF,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "E,VVS1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "E,VVS2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "E,VS1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "E,VS2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "E,SI1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "E,SI2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "E,I1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "E,I2,3.50 - 3.99,-,-" + Environment.NewLine;

                                ret = ret + "F,IF,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "F,VVS1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "F,VVS2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "F,VS1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "F,VS2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "F,SI1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "F,SI2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "F,I1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "F,I2,3.50 - 3.99,-,-" + Environment.NewLine;

                                ret = ret + "G,IF,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "G,VVS1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "G,VVS2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "G,VS1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "G,VS2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "G,SI1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "G,SI2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "G,I1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "G,I2,3.50 - 3.99,-,-" + Environment.NewLine;

                                ret = ret + "H,IF,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "H,VVS1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "H,VVS2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "H,VS1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "H,VS2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "H,SI1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "H,SI2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "H,I1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "H,I2,3.50 - 3.99,-,-" + Environment.NewLine;

                                ret = ret + "I,IF,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "I,VVS1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "I,VVS2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "I,VS1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "I,VS2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "I,SI1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "I,SI2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "I,I1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "I,I2,3.50 - 3.99,-,-" + Environment.NewLine;

                                ret = ret + "J,IF,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "J,VVS1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "J,VVS2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "J,VS1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "J,VS2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "J,SI1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "J,SI2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "J,I1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "J,I2,3.50 - 3.99,-,-" + Environment.NewLine;

                                ret = ret + "K,IF,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "K,VVS1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "K,VVS2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "K,VS1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "K,VS2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "K,SI1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "K,SI2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "K,I1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "K,I2,3.50 - 3.99,-,-" + Environment.NewLine;

                                ret = ret + "L,IF,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "L,VVS1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "L,VVS2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "L,VS1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "L,VS2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "L,SI1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "L,SI2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "L,I1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "L,I2,3.50 - 3.99,-,-" + Environment.NewLine;

                                ret = ret + "M,IF,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "M,VVS1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "M,VVS2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "M,VS1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "M,VS2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "M,SI1,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "M,SI2,3.50 - 3.99,-,-" + Environment.NewLine;
                                ret = ret + "M,I1,3.50 - 3.99,-,-" + Environment.NewLine;
                                // End of the last in-loop grid. Every data row, triggering or not,
                                // is then written by the line below.
                                ret = ret + "M,I2,3.50 - 3.99,-,-" + Environment.NewLine;
                            }
                        }

                        // Writes the data row after any placeholders. Names come from the two
                        // maps; a ColorID or ClarityID absent from its map throws
                        // KeyNotFoundException, which the catch handles. The range is the two
                        // carat values as printed by ToString, joined by " - ". Both prices go
                        // through Convert.ToInt32, which rounds to the nearest integer with ties
                        // to even: 969.5 prints 970 and 968.5 prints 968. A price outside the int
                        // range throws OverflowException.
                        ret = ret + dicdiamondcolor[int.Parse(rder["ColorID"].ToString())] + "," + dicdiamondclarity[int.Parse(rder["ClarityID"].ToString())] + "," + rder["WeightFrom"].ToString() + " - " + rder["WeightTo"].ToString() + "," + Convert.ToInt32(lowprice) + "," + Convert.ToInt32(highprice) + Environment.NewLine;
                    }
                    // Closes the price reader after the last row, so no reader is left open when
                    // the connection closes.
                    rder.Close();
                }
                // Closes the connection before the final placeholder step, which needs no database
                // access. The using declaration still disposes it when the try block ends; on an
                // exception, only that disposal runs.
                conn.Close();

                // Sits outside the else, so it also runs after an inverted range, where ret is
                // empty and the "0.18" test stops it. Otherwise it fires when the clamped, floored
                // upper bound equals 0.99, no text contains "0.99", and some text contains "0.18".
                // Example: 0.18 to 0.995 floors to 0.99; with no bracket ending at 0.99 returned,
                // the 0.95 - 0.99 grid goes at the very end. The equality holds because 99 / 100
                // gives the same double as the literal 0.99.
                if (weighto == 0.99 && !ret.Contains("0.99") && ret.Contains("0.18"))
                {
                    // Same "I3" test, now over the complete result, including every placeholder
                    // written during the loop.
                    if (ret.Contains("I3"))
                    {
                        // Ten-clarity grid of 130 rows for 0.95 - 0.99, placed after all data rows
                        // rather than beside any neighbouring bracket.
                        ret = ret + "D,IF,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "D,VVS1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "D,VVS2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "D,VS1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "D,VS2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "D,SI1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "D,SI2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "D,I1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "D,I2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "D,I3,0.95 - 0.99,-,-" + Environment.NewLine;

                        ret = ret + "E,IF,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "E,VVS1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "E,VVS2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "E,VS1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "E,VS2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "E,SI1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "E,SI2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "E,I1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "E,I2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "E,I3,0.95 - 0.99,-,-" + Environment.NewLine;

                        ret = ret + "F,IF,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "F,VVS1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "F,VVS2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "F,VS1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "F,VS2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "F,SI1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "F,SI2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "F,I1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "F,I2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "F,I3,0.95 - 0.99,-,-" + Environment.NewLine;

                        ret = ret + "G,IF,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "G,VVS1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "G,VVS2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "G,VS1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "G,VS2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "G,SI1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "G,SI2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "G,I1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "G,I2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "G,I3,0.95 - 0.99,-,-" + Environment.NewLine;

                        ret = ret + "H,IF,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "H,VVS1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "H,VVS2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "H,VS1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "H,VS2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "H,SI1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "H,SI2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "H,I1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "H,I2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "H,I3,0.95 - 0.99,-,-" + Environment.NewLine;

                        ret = ret + "I,IF,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "I,VVS1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "I,VVS2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "I,VS1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "I,VS2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "I,SI1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "I,SI2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "I,I1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "I,I2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "I,I3,0.95 - 0.99,-,-" + Environment.NewLine;

                        ret = ret + "J,IF,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "J,VVS1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "J,VVS2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "J,VS1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "J,VS2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "J,SI1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "J,SI2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "J,I1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "J,I2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "J,I3,0.95 - 0.99,-,-" + Environment.NewLine;

                        ret = ret + "K,IF,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "K,VVS1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "K,VVS2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "K,VS1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "K,VS2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "K,SI1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "K,SI2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "K,I1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "K,I2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "K,I3,0.95 - 0.99,-,-" + Environment.NewLine;

                        ret = ret + "L,IF,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "L,VVS1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "L,VVS2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "L,VS1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "L,VS2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "L,SI1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "L,SI2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "L,I1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "L,I2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "L,I3,0.95 - 0.99,-,-" + Environment.NewLine;

                        ret = ret + "M,IF,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "M,VVS1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "M,VVS2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "M,VS1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "M,VS2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "M,SI1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "M,SI2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "M,I1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "M,I2,0.95 - 0.99,-,-" + Environment.NewLine;
                        // Last of the 130 rows for 0.95 - 0.99.
                        ret = ret + "M,I3,0.95 - 0.99,-,-" + Environment.NewLine;
                    }
                    else
                    {
                        // Nine-clarity grid for 0.95 - 0.99, 117 rows, when no text contains "I3".
                        ret = ret + "D,IF,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "D,VVS1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "D,VVS2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "D,VS1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "D,VS2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "D,SI1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "D,SI2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "D,I1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "D,I2,0.95 - 0.99,-,-" + Environment.NewLine;

                        ret = ret + "E,IF,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "E,VVS1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "E,VVS2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "E,VS1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "E,VS2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "E,SI1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "E,SI2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "E,I1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "E,I2,0.95 - 0.99,-,-" + Environment.NewLine;

                        ret = ret + "F,IF,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "F,VVS1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "F,VVS2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "F,VS1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "F,VS2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "F,SI1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "F,SI2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "F,I1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "F,I2,0.95 - 0.99,-,-" + Environment.NewLine;

                        ret = ret + "G,IF,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "G,VVS1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "G,VVS2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "G,VS1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "G,VS2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "G,SI1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "G,SI2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "G,I1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "G,I2,0.95 - 0.99,-,-" + Environment.NewLine;

                        ret = ret + "H,IF,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "H,VVS1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "H,VVS2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "H,VS1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "H,VS2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "H,SI1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "H,SI2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "H,I1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "H,I2,0.95 - 0.99,-,-" + Environment.NewLine;

                        ret = ret + "I,IF,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "I,VVS1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "I,VVS2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "I,VS1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "I,VS2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "I,SI1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "I,SI2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "I,I1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "I,I2,0.95 - 0.99,-,-" + Environment.NewLine;

                        ret = ret + "J,IF,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "J,VVS1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "J,VVS2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "J,VS1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "J,VS2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "J,SI1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "J,SI2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "J,I1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "J,I2,0.95 - 0.99,-,-" + Environment.NewLine;

                        ret = ret + "K,IF,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "K,VVS1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "K,VVS2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "K,VS1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "K,VS2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "K,SI1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "K,SI2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "K,I1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "K,I2,0.95 - 0.99,-,-" + Environment.NewLine;

                        ret = ret + "L,IF,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "L,VVS1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "L,VVS2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "L,VS1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "L,VS2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "L,SI1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "L,SI2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "L,I1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "L,I2,0.95 - 0.99,-,-" + Environment.NewLine;

                        ret = ret + "M,IF,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "M,VVS1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "M,VVS2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "M,VS1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "M,VS2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "M,SI1,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "M,SI2,0.95 - 0.99,-,-" + Environment.NewLine;
                        ret = ret + "M,I1,0.95 - 0.99,-,-" + Environment.NewLine;
                        // End of the final grid. The result is complete at this point.
                        ret = ret + "M,I2,0.95 - 0.99,-,-" + Environment.NewLine;
                    }
                   
                }
            }
            catch (Exception ex)
            {
                // Any exception from the connection, parsing, lookups or helpers replaces the
                // whole result, including the header and any rows already written, with its
                // Message. A partly built table is never returned. The caller gets only the
                // message text, with no exception type or stack trace.
                ret = ex.Message;
            }

            // Single exit, returning one of three forms: the header-led CSV, an empty string for
            // an inverted range, or an exception message.
            return ret;
        }

    }
}
