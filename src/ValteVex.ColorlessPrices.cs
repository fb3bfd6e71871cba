/*
 * Looks up colorless diamond price ranges from a market database and returns them as
 * comma-separated text: a header row, then one row per matching color, clarity and display weight
 * range, with low and high prices rounded to whole numbers. GetMKColorlessDiamondPrice turns the
 * clarity and color names into numeric values, then clamps and rounds the weight bounds and maps
 * them to a run of weight range record IDs. It then gets a SQL tail from
 * GetColorlessDiamondLatestDateRange that limits prices to the month of the shape's latest price
 * and supplies the ORDER BY. Each price row can then be raised or lowered by the percentages from
 * GetCutGradeDisPC and GetBlueFluorescenceFactorPC. InsertLog writes a request row to a separate
 * database through its own connection.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Services;
using System.Data;
using System.Data.SqlClient;

namespace ValteVex
{
    public partial class ValteVex : System.Web.Services.WebService
    {
        /// <summary>
        /// Records the requesting user and certificate number, stamped by getdate(), so the time
        /// comes from the database server and not the web server's clock.
        /// </summary>
        private void InsertLog(string User, string CertNumber)
        {
            // Any failure, including a failed connection, is swallowed so that logging never
            // breaks the calling lookup. The using declaration closes the connection on that path.
            try
            {
                using SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings["DiamondIDv2"].ConnectionString);
                cn.Open();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = cn;
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "INSERT INTO [GetALRELIAGradingDataLog]" + System.Environment.NewLine
                                + "                                   ([RequestUser]" + System.Environment.NewLine
                                + "                                   ,[QueryCertNo]" + System.Environment.NewLine
                                + "                                   ,[RequestTime])" + System.Environment.NewLine
                                + "                             VALUES" + System.Environment.NewLine
                                + "                                   (@RequestUser" + System.Environment.NewLine
                                + "                                   ,@QueryCertNo" + System.Environment.NewLine
                                + "                                   ,getdate())";
                cmd.Parameters.Add(new SqlParameter("@RequestUser", User));
                cmd.Parameters.Add(new SqlParameter("@QueryCertNo", CertNumber));
                // ADO.NET treats a parameter whose Value is null as not supplied, so the insert
                // would fail; DBNull.Value writes a SQL NULL for a null User or CertNumber
                // instead.
                foreach (SqlParameter p in cmd.Parameters)
                {
                    if (p.Value == null)
                        p.Value = DBNull.Value;
                }
                cmd.ExecuteNonQuery();
                cn.Close();
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Returns an empty string, without even the header, when the color, clarity or weight
        /// range is inverted. A request that is valid but matches nothing returns only the header
        /// row.
        /// </summary>
        [WebMethod]
        public string GetMKColorlessDiamondPrice(string shape, string clarityfrom, string clarityto, string colorfrom, string colorto, double weightfrom, double weighto, string cutgrade, string bluefluorescence)
        {
            string strReturn = "Color,Clarity,Weight Range,Low Price,High Price" + System.Environment.NewLine;
            using SqlConnection cnMM = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
            // This one connection stays open through every query below, including the final reader
            // loop; GetColorlessDiamondLatestDateRange opens its own connection meanwhile.
            cnMM.Open();
            SqlCommand cmdMM = new SqlCommand();
            cmdMM.Connection = cnMM;
            cmdMM.CommandType = CommandType.Text;
            // The sentinels make an unknown name invert the range: an unmatched clarityfrom stays
            // 9999 and an unmatched clarityto stays 0. So the method returns "" unless the table
            // holds values of 9999 or more.
            int clarityValueFrom = 9999;
            int clarityValueTo = 0;
            cmdMM.CommandText = "SELECT [ClarityValue] FROM [DiamondClarity] Where [ClarityName] = @ClarityName";
            cmdMM.Parameters.Add(new SqlParameter("@ClarityName", clarityfrom));
            // Only the first matching row is used, and the value is parsed through its string
            // form, so a NULL ClarityValue would make int.Parse throw.
            SqlDataReader dr = cmdMM.ExecuteReader();
            if (dr.Read())
            {
                clarityValueFrom = int.Parse(dr["ClarityValue"].ToString());
            }
            dr.Close();

            // The command object is reused, so the earlier @ClarityName must be cleared before a
            // new value with the same name is added.
            cmdMM.Parameters.Clear();
            cmdMM.Parameters.Add(new SqlParameter("@ClarityName", clarityto));
            dr = cmdMM.ExecuteReader();
            if (dr.Read())
            {
                clarityValueTo = int.Parse(dr["ClarityValue"].ToString());
            }
            dr.Close();
            // The same sentinel scheme as for clarity: an unknown colorfrom or colorto name leads
            // to the empty result at the range check below.
            int colorValueFrom = 9999;
            int colorValueTo = 0;
            cmdMM.CommandText = "SELECT [ColorValue] From [ColorlessDiamondColor] Where [ColorName] = @ColorName";
            cmdMM.Parameters.Add(new SqlParameter("@ColorName", colorfrom));
            dr = cmdMM.ExecuteReader();
            if (dr.Read())
            {
                colorValueFrom = int.Parse(dr["ColorValue"].ToString());
            }
            dr.Close();
            cmdMM.Parameters.Clear();
            cmdMM.Parameters.Add(new SqlParameter("@ColorName", colorto));
            dr = cmdMM.ExecuteReader();
            if (dr.Read())
            {
                colorValueTo = int.Parse(dr["ColorValue"].ToString());
            }
            dr.Close();

            // Each comparison is on the numeric values from the lookup tables, so the order of
            // grades is whatever those tables define, not the order of the names.
            if (colorValueFrom > colorValueTo || (clarityValueFrom > clarityValueTo) || (weightfrom > weighto))
                strReturn = "";
            else
            {
                // The clamps let a request that lies partly outside the table still find ranges;
                // for example 0.10 to 7.00 becomes 0.18 to 5.99.
                if (weightfrom < 0.18)
                {
                    weightfrom = 0.18;
                }
                if (weighto > 5.99)
                {
                    weighto = 5.99;
                }
                // Ranges are stored in hundredths of a carat with gaps between them (0.22, 0.23),
                // so the bounds are rounded inwards to hundredths: one in a gap finds its neighbour.
                weightfrom = Math.Ceiling(Math.Round(weightfrom * 100, 6)) / 100;
                // Rounding to six places first removes binary error before the ceiling or floor.
                // Unrounded, 1.1 * 100 is 110.00000000000001, whose ceiling is 111. With the
                // rounding, 1.1 stays 1.10, and 0.225 rounds up to 0.23.
                weighto = Math.Floor(Math.Round(weighto * 100, 6)) / 100;
                // Zero stays when no range contains a bound. A missing lower bound starts the loop
                // at 0, which matches no range. A missing upper bound ends it at 0, so no positive
                // ID is added.
                int weightIDFrom = 0;
                int weightIDTo = 0;
                string weightRangeIDList = "(0,";
                // Both parameters get the same weight below, so this finds the range whose
                // WeightFrom..WeightTo contains that single weight, inclusive at both ends.
                cmdMM.CommandText = "SELECT [RecID] From [DiamondWeightRangeDisplay] Where [WeightFrom] <= @WeightFrom AND [WeightTo] >= @WeightTo";
                cmdMM.Parameters.Clear();
                cmdMM.Parameters.Add(new SqlParameter("@WeightFrom", weightfrom));
                cmdMM.Parameters.Add(new SqlParameter("@WeightTo", weightfrom));
                dr = cmdMM.ExecuteReader();
                if (dr.Read())
                {
                    weightIDFrom = int.Parse(dr["RecID"].ToString());
                }
                dr.Close();
                cmdMM.Parameters.Clear();
                cmdMM.Parameters.Add(new SqlParameter("@WeightFrom", weighto));
                cmdMM.Parameters.Add(new SqlParameter("@WeightTo", weighto));
                dr = cmdMM.ExecuteReader();
                if (dr.Read())
                {
                    weightIDTo = int.Parse(dr["RecID"].ToString());
                }
                dr.Close();
                // Every RecID from the first matched weight range to the last one is included, so
                // the ranges are assumed to be numbered consecutively in weight order. A request
                // entirely outside 0.18-5.99 is inverted by the clamps and takes no range. The list
                // starts with 0, which no range has, so it stays valid SQL when nothing is added.
                for (int u = weightIDFrom; u <= weightIDTo && weightfrom <= weighto; u++)
                {
                    weightRangeIDList = weightRangeIDList + u + ",";
                }
                // Removes the trailing comma.
                weightRangeIDList = weightRangeIDList.Substring(0, weightRangeIDList.Length - 1);
                // For matched IDs 5 to 7 this gives "(0,5,6,7)"; with none it gives "(0)".
                weightRangeIDList = weightRangeIDList + ")";

                // The date filter is appended after AND and already ends with the statement's
                // ORDER BY.
                string dateRangeFilter = GetColorlessDiamondLatestDateRange(shape);

                // The WHERE clause tests columns of sh, co and cl, so a basic-factor row with no
                // shape, color or clarity is dropped; in effect these left joins act as inner
                // joins. The color and clarity bounds are inclusive.
                cmdMM.CommandText = "SELECT bf.[FinalLowPrice]" + System.Environment.NewLine +
                                    "    ,bf.[FinalHighPrice]" + System.Environment.NewLine +
                                    "    ,cl.[RecID] as [ClarityID]" + System.Environment.NewLine +
                                    "    ,cl.[ClarityName]" + System.Environment.NewLine +
                                    "    ,co.[ColorName]" + System.Environment.NewLine +
                                    "    ,co.[RecID] as [ColorID]" + System.Environment.NewLine +
                                    "    ,wtdis.[WeightFrom]" + System.Environment.NewLine +
                                    "    ,wtdis.[WeightTo]" + System.Environment.NewLine +
                                    "FROM [ColorlessDiamondBasicFactor] as bf" + System.Environment.NewLine +
                                    "Left join [ColorlessDiamondSourcePrice] as sr on bf.[SourcePriceRecordID] = sr.RecID" + System.Environment.NewLine +
                                    "Left join [DiamondWeightRangeDisplay] as wtdis on bf.DisplayWeightRangeID = wtdis.RecID" + System.Environment.NewLine +
                                    "Left join [DiamondClarity] as cl on sr.ClarityID = cl.RecID" + System.Environment.NewLine +
                                    "Left join [ColorlessDiamondColor] as co on sr.ColorID = co.RecID" + System.Environment.NewLine +
                                    "Left join [DiamondShape] as sh on sr.ShapeID = sh.RecID" + System.Environment.NewLine +
                                    "where sh.ShapeName = @ShapeName and co.ColorValue >= @colorFromValue and co.ColorValue <= @colorToValue and cl.ClarityValue >= @clarityFromValue and cl.ClarityValue <= @clarityToValue and bf.DisplayWeightRangeID in " + weightRangeIDList + " AND " + dateRangeFilter;
                cmdMM.Parameters.Clear();
                cmdMM.Parameters.Add(new SqlParameter("@ShapeName", shape));
                cmdMM.Parameters.Add(new SqlParameter("@colorFromValue", colorValueFrom));
                cmdMM.Parameters.Add(new SqlParameter("@colorToValue", colorValueTo));
                cmdMM.Parameters.Add(new SqlParameter("@clarityFromValue", clarityValueFrom));
                cmdMM.Parameters.Add(new SqlParameter("@clarityToValue", clarityValueTo));
                dr = cmdMM.ExecuteReader();
                // Both prices are overwritten from each row before any adjustment, so one row's
                // adjustment never carries into the next.
                double lowPrice = 0;
                double highPrice = 0;
                while (dr.Read())
                {
                    lowPrice = double.Parse(dr["FinalLowPrice"].ToString());
                    highPrice = double.Parse(dr["FinalHighPrice"].ToString());
                    if (cutgrade.Trim().Length > 0)
                    {
                        // The percentage is added to the price: a value of -5 on 1000 gives 950.
                        double CutDis = GetCutGradeDisPC(cutgrade.Trim());
                        lowPrice = lowPrice + lowPrice * CutDis / 100;
                        highPrice = highPrice + highPrice * CutDis / 100;
                    }
                    if (bluefluorescence.Trim().Length > 0)
                    {
                        // Unlike the cut grade, the fluorescence percentage depends on the row's
                        // color and clarity record IDs. It applies after the cut adjustment, so
                        // the two compound: 1000 with +10 then -5 gives 1100, then 1045.
                        double BFDis = GetBlueFluorescenceFactorPC(bluefluorescence.Trim(), int.Parse(dr["ColorID"].ToString()), int.Parse(dr["ClarityID"].ToString()));
                        lowPrice = lowPrice + lowPrice * BFDis / 100;
                        highPrice = highPrice + highPrice * BFDis / 100;
                    }
                    // Convert.ToInt32 rounds half to even, so 1045.5 becomes 1046 and 1044.5
                    // becomes 1044. The weight column reads like "0.23 - 0.29".
                    strReturn = strReturn + dr["ColorName"].ToString() + "," + dr["ClarityName"].ToString() + "," + dr["WeightFrom"].ToString() + " - " + dr["WeightTo"].ToString() + "," + Convert.ToInt32(lowPrice) + "," + Convert.ToInt32(highPrice) + System.Environment.NewLine;
                }
                dr.Close();
            }
            cnMM.Close();

            return strReturn;
        }
        /// <summary>
        /// The result is appended after AND in the price query. It is either a condition that
        /// matches nothing or a DateAdded range, each followed by the same ORDER BY.
        /// </summary>
        private string GetColorlessDiamondLatestDateRange(string shape)
        {
            string strReturn = "";

            using SqlConnection cnMM = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
            cnMM.Open();
            SqlCommand cmdMM = new SqlCommand();
            cmdMM.Connection = cnMM;
            cmdMM.CommandType = CommandType.Text;
            // TOP 1 with descending DateAdded takes the newest price row for the shape.
            cmdMM.CommandText = @"SELECT Top 1 [DateAdded] From [ColorlessDiamondSourcePrice] as p
                                              Left join [DiamondShape] as sh on sh.RecID = p.ShapeID
                                              Where sh.ShapeName = @ShapeName
                                              Order by [DateAdded] desc";
            cmdMM.Parameters.Add(new SqlParameter("@ShapeName", shape));
            SqlDataReader drMM = cmdMM.ExecuteReader();
            string latestFromDate = "";

            string nextMonthDate = "";
            if (drMM.Read())
            {
                // ToShortDateString drops the time of day, so only the date parts are split below.
                latestFromDate = DateTime.Parse(drMM["DateAdded"].ToString()).ToShortDateString();
                // AddMonths keeps the day where it can and clamps it otherwise. 1/31/2014 becomes
                // 2/28/2014, which is still the next month, and 12/15/2014 becomes 1/15/2015, so
                // the upper bound moves into the next year.
                nextMonthDate = DateTime.Parse(drMM["DateAdded"].ToString()).AddMonths(1).ToShortDateString();
            }
            drMM.Close();
            cnMM.Close();
            // A shape with no price matches no row.
            if (latestFromDate.Length == 0)
                return "1 = 0 order by bf.DisplayWeightRangeID, ColorID, ClarityID";

            // Same filter as GetColorlessDiamondThatYearLatestDateRange, for the calendar month of
            // the shape's latest price date over all years.
            string[] from = latestFromDate.Split('/');
            // Index 0 is used as the month and index 2 as the year, as in the year-limited
            // method's filter.
            string[] to = nextMonthDate.Split('/');

            // The ORDER BY uses the ColorID and ClarityID aliases from the price query's select
            // list. Rows come grouped by display weight range, then color, then clarity record ID.
            strReturn = "(sr.[DateAdded] >= '" + from[0] + "/1/" + from[2] + "' AND sr.[DateAdded] < '" + to[0] + "/1/" + to[2] + "') order by bf.DisplayWeightRangeID, ColorID, ClarityID";
            return strReturn;
        }
        /// <summary>
        /// Works like GetColorlessDiamondLatestDateRange, but the latest price date is looked for
        /// only within the calendar year of date. Its month and day are ignored.
        /// </summary>
        private string GetColorlessDiamondThatYearLatestDateRange(string shape, DateTime date)
        {
            string strReturn = "";
            // The year runs from January 1 at midnight up to, not including, the next January 1,
            // so all of December 31 counts.
            DateTime frDate = DateTime.Parse(date.Year + "-01-01");
            // The year is built as text in year-month-day form and parsed back into a DateTime at
            // midnight.
            DateTime toDate = DateTime.Parse((date.Year + 1) + "-01-01");

            using SqlConnection cnMM = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
            cnMM.Open();
            SqlCommand cmdMM = new SqlCommand();
            cmdMM.Connection = cnMM;
            cmdMM.CommandType = CommandType.Text;
            cmdMM.CommandText = @"SELECT Top 1 [DateAdded] From [ColorlessDiamondSourcePrice] as p
                                              Left join [DiamondShape] as sh on sh.RecID = p.ShapeID
                                              Where sh.ShapeName = @ShapeName and p.[DateAdded] >= @from and p.[DateAdded] < @to
                                              Order by [DateAdded] desc";
            cmdMM.Parameters.Add(new SqlParameter("@ShapeName", shape));
            // The bounds are passed as DateTime parameters, so this query compares them on the
            // server without string formatting. The returned filter still embeds the dates as
            // text.
            cmdMM.Parameters.Add(new SqlParameter("@from", frDate));
            cmdMM.Parameters.Add(new SqlParameter("@to", toDate));
            SqlDataReader drMM = cmdMM.ExecuteReader();
            string latestFromDate = "";

            string nextMonthDate = "";
            if (drMM.Read())
            {
                latestFromDate = DateTime.Parse(drMM["DateAdded"].ToString()).ToShortDateString();
                nextMonthDate = DateTime.Parse(drMM["DateAdded"].ToString()).AddMonths(1).ToShortDateString();
            }
            drMM.Close();
            cnMM.Close();

            // When the shape has no price that year, the filter matches no row.
            if (latestFromDate.Length == 0)
                return "1 = 0 order by bf.DisplayWeightRangeID, ColorID, ClarityID";
            string[] from = latestFromDate.Split('/');
            string[] to = nextMonthDate.Split('/');

            // Builds the filter for the calendar month holding the latest price date of that year.
            // For a latest date of 3/17/2014 it yields DateAdded >= '3/1/2014' and < '4/1/2014',
            // so a price dated the first of the month at midnight counts. It assumes
            // ToShortDateString gives month/day/year with '/' separators; index 0 is taken as the
            // month and index 2 as the year.
            strReturn = "(sr.[DateAdded] >= '" + from[0] + "/1/" + from[2] + "' AND sr.[DateAdded] < '" + to[0] + "/1/" + to[2] + "') order by bf.DisplayWeightRangeID, ColorID, ClarityID";
            return strReturn;
        }
    }
}
