/*
 * Web service methods that read SQL Server tables and return plain-text reports, each built as one
 * string whose first line is a header. The grading report selects one client's certificates by
 * print date and flattens each record into a comma-separated row. It then appends image and video
 * links, some chosen by checking whether files exist in a local folder. The two metal-price
 * methods send one query per metal and write a semicolon-separated line for each latest price,
 * either now or for each weekday in a range. The subscription method returns the
 * semicolon-separated line for one user name, and each method opens its own connection from a
 * named connection string.
 */
using System;
using System.Configuration;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace ValteVex
{
    public partial class ValteVex : System.Web.Services.WebService
    {
        #region ALRELIA

        /// <summary>
        /// Returns text made of a header plus one line per graded stone for client cid whose
        /// CertPrintDate falls on any day from StartDate through EndDate, newest first. No matching
        /// rows give the header alone. Nothing here catches exceptions, so a database or
        /// file-system failure reaches the caller instead of a partial report.
        /// </summary>
        [WebMethod]
        public string GetALRELIAGradingDataReport(string cid, DateTime StartDate, DateTime EndDate)
        {
            // The header has 35 columns: 24 stone fields, then 11 links ending with 360Video.
            // Every row branch below must write the same count in the same order.
            string ret = "Ref No.,Cert No.,Weight,Shape,Length,Width,Depth,Depth%,Table%,Crown Ang.,Pav. Ang.,Girdle,Culet,Polish,Sym,Opt Sym,Opt Br," +
                        "Color,Fluorescence,Clarity,Cut Grade,Heart,Arrow,Cert Comment,CertLink,GemprintImageLink,SarinImageLink,InscriptionImageLink,TopImageLink,BottomImageLink,BrilImageLink,SymImageLink,HeartImageLink,ArrowImageLink,360Video" + System.Environment.NewLine;
            // Client 2714 alone gets a trailing Barcode column. The check that ends each row must
            // use the same id, or its rows will no longer line up with this header.
            if (cid == "2714")
            {
                // The same 35 columns with Barcode added as column 36.
                ret = "Ref No.,Cert No.,Weight,Shape,Length,Width,Depth,Depth%,Table%,Crown Ang.,Pav. Ang.,Girdle,Culet,Polish,Sym,Opt Sym,Opt Br," +
                      "Color,Fluorescence,Clarity,Cut Grade,Heart,Arrow,Cert Comment,CertLink,GemprintImageLink,SarinImageLink,InscriptionImageLink,TopImageLink,BottomImageLink,BrilImageLink,SymImageLink,HeartImageLink,ArrowImageLink,360Video,Barcode" + System.Environment.NewLine;
            }

            // No try block surrounds the connection and reader; the using declaration closes them
            // on an exception.
            using System.Data.SqlClient.SqlConnection DIconn = new System.Data.SqlClient.SqlConnection(ConfigurationManager.ConnectionStrings["DiamondIDv2"].ConnectionString);

            // The connection string comes from the "DiamondIDv2" entry in configuration. If that
            // entry is absent, the indexer yields null and reading ConnectionString throws before
            // any query runs.
            DIconn.Open();

            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
            cmd.Connection = DIconn;
            cmd.CommandType = System.Data.CommandType.Text;
            // The start bound is inclusive and the end bound exclusive. Sorting by CertPrintDate
            // descending puts the latest certificate at the top of the report.
            cmd.CommandText = @"SELECT [LotNumber]
                                ,[barcode]
                                ,[certnumber]
                                ,[weight]
                                ,[shapecut]
                                ,[length]
                                ,[width]
                                ,[depth]
                                ,[TotalDepthPC]
                                ,[TableSizePC]
                                ,[CrownAngle]
                                ,[PavilionAngle]
                                ,[gridle]
                                ,[culet]
                                ,[Prop_Grade]
                                ,[polish]
                                ,[Symmetry]
                                ,[Finish_Grade]
                                ,[opt_symmetry_text]
                                ,[Opt_Br_PC]
                                ,[Br_Grade_Text]
                                ,[LP_Grade]
                                ,[color]
                                ,[fluorescence]
                                ,[clarity]
                                ,[CutGradeText]
                                ,[HeartsGrade]
                                ,[ArrowsGrade]   
                                ,[comments]                           
                                FROM [GlobalDiamondGradeTable]
                                Where [CID] = @CID
                                And [CertPrintDate] >= @StartDate AND [CertPrintDate] < @EndDate Order by [CertPrintDate] desc";

            // cid goes in as a parameter, never spliced into the SQL text. The same string is
            // compared with "2714" for the Barcode column.
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@CID", cid));
            // Both bounds are sent as dates cut to midnight, whatever the server's culture, and the
            // end bound is the midnight after EndDate, so the whole end day is in the range.
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@StartDate", StartDate.Date));
            // Worked example: a StartDate of 10:30 on day D and an EndDate of day D+2 give the
            // range from midnight of D up to, but not including, midnight of D+3. That covers
            // three whole days regardless of the times passed in.
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@EndDate", EndDate.Date.AddDays(1)));

            // Rows stream one at a time. The reader occupies the connection until it is closed
            // after the loop.
            System.Data.SqlClient.SqlDataReader objReader = cmd.ExecuteReader();

            // These holders are declared once and overwritten on every row, so no value carries
            // over from one stone to the next.
            string lotnum = "";
            string certnum = "";
            string weight = "";
            string shapecut = "";
            string length = "";
            string width = "";
            string depth = "";
            string TotalDepthPC = "";
            string TableSizePC = "";
            string CrownAngle = "";
            string PavilionAngle = "";
            string gridle = "";
            string culet = "";
            string Prop_Grade = "";
            string polish = "";
            string Symmetry = "";
            string Finish_Grade = "";
            string opt_symmetry_text = "";
            string Opt_Br_PC = "";
            string Br_Grade_Text = "";
            string LP_Grade = "";
            string color = "";
            string fluorescence = "";
            string clarity = "";
            string CutGradeText = "";
            string HeartsGrade = "";
            string ArrowsGrade = "";
            string comments = "";
            string barcode = "";

            while (objReader.Read())
            {
                // Each field follows the same rule: DBNull becomes an empty string; otherwise
                // every comma and double quote is removed and the text is trimmed. The output has
                // no quoting, so a comma left inside a value would split it into two columns. For
                // example, a shape of "Round, Brilliant" is written as "Round Brilliant".
                barcode = objReader["barcode"] == System.DBNull.Value ? "" : objReader["barcode"].ToString().Replace(",", "").Replace("\"", "").Trim();
                lotnum = objReader["LotNumber"] == System.DBNull.Value ? "" : objReader["LotNumber"].ToString().Replace(",", "").Replace("\"", "").Trim();
                certnum = objReader["certnumber"] == System.DBNull.Value ? "" : objReader["certnumber"].ToString().Replace(",", "").Replace("\"", "").Trim();
                weight = objReader["weight"] == System.DBNull.Value ? "" : objReader["weight"].ToString().Replace(",", "").Replace("\"", "").Trim();
                shapecut = objReader["shapecut"] == System.DBNull.Value ? "" : objReader["shapecut"].ToString().Replace(",", "").Replace("\"", "").Trim();
                length = objReader["length"] == System.DBNull.Value ? "" : objReader["length"].ToString().Replace(",", "").Replace("\"", "").Trim();
                width = objReader["width"] == System.DBNull.Value ? "" : objReader["width"].ToString().Replace(",", "").Replace("\"", "").Trim();
                depth = objReader["depth"] == System.DBNull.Value ? "" : objReader["depth"].ToString().Replace(",", "").Replace("\"", "").Trim();
                TotalDepthPC = objReader["TotalDepthPC"] == System.DBNull.Value ? "" : objReader["TotalDepthPC"].ToString().Replace(",", "").Replace("\"", "").Trim();
                TableSizePC = objReader["TableSizePC"] == System.DBNull.Value ? "" : objReader["TableSizePC"].ToString().Replace(",", "").Replace("\"", "").Trim();
                CrownAngle = objReader["CrownAngle"] == System.DBNull.Value ? "" : objReader["CrownAngle"].ToString().Replace(",", "").Replace("\"", "").Trim();
                PavilionAngle = objReader["PavilionAngle"] == System.DBNull.Value ? "" : objReader["PavilionAngle"].ToString().Replace(",", "").Replace("\"", "").Trim();
                gridle = objReader["gridle"] == System.DBNull.Value ? "" : objReader["gridle"].ToString().Replace(",", "").Replace("\"", "").Trim();
                culet = objReader["culet"] == System.DBNull.Value ? "" : objReader["culet"].ToString().Replace(",", "").Replace("\"", "").Trim();
                Prop_Grade = objReader["Prop_Grade"] == System.DBNull.Value ? "" : objReader["Prop_Grade"].ToString().Replace(",", "").Replace("\"", "").Trim();
                polish = objReader["polish"] == System.DBNull.Value ? "" : objReader["polish"].ToString().Replace(",", "").Replace("\"", "").Trim();
                Symmetry = objReader["Symmetry"] == System.DBNull.Value ? "" : objReader["Symmetry"].ToString().Replace(",", "").Replace("\"", "").Trim();
                Finish_Grade = objReader["Finish_Grade"] == System.DBNull.Value ? "" : objReader["Finish_Grade"].ToString().Replace(",", "").Replace("\"", "").Trim();
                opt_symmetry_text = objReader["opt_symmetry_text"] == System.DBNull.Value ? "" : objReader["opt_symmetry_text"].ToString().Replace(",", "").Replace("\"", "").Trim();
                Opt_Br_PC = objReader["Opt_Br_PC"] == System.DBNull.Value ? "" : objReader["Opt_Br_PC"].ToString().Replace(",", "").Replace("\"", "").Trim();
                Br_Grade_Text = objReader["Br_Grade_Text"] == System.DBNull.Value ? "" : objReader["Br_Grade_Text"].ToString().Replace(",", "").Replace("\"", "").Trim();
                LP_Grade = objReader["LP_Grade"] == System.DBNull.Value ? "" : objReader["LP_Grade"].ToString().Replace(",", "").Replace("\"", "").Trim();
                color = objReader["color"] == System.DBNull.Value ? "" : objReader["color"].ToString().Replace(",", "").Replace("\"", "").Trim();
                fluorescence = objReader["fluorescence"] == System.DBNull.Value ? "" : objReader["fluorescence"].ToString().Replace(",", "").Replace("\"", "").Trim();
                clarity = objReader["clarity"] == System.DBNull.Value ? "" : objReader["clarity"].ToString().Replace(",", "").Replace("\"", "").Trim();
                CutGradeText = objReader["CutGradeText"] == System.DBNull.Value ? "" : objReader["CutGradeText"].ToString().Replace(",", "").Replace("\"", "").Trim();
                HeartsGrade = objReader["HeartsGrade"] == System.DBNull.Value ? "" : objReader["HeartsGrade"].ToString().Replace(",", "").Replace("\"", "").Trim();
                ArrowsGrade = objReader["ArrowsGrade"] == System.DBNull.Value ? "" : objReader["ArrowsGrade"].ToString().Replace(",", "").Replace("\"", "").Trim();
                // Comments lose their commas, quotes and line breaks like the other fields, so each
                // record stays on one output line and in its columns.
                comments = objReader["comments"] == System.DBNull.Value ? "" : objReader["comments"].ToString().Replace(",", "").Replace("\"", "").Replace("\r", "").Replace("\n", "").Trim();

                // Two file checks on the local image folder, both keyed by certnum, pick one of
                // four row forms. The 360 HTML page decides the 360Video column, and the heart
                // image alone decides both HeartImageLink and ArrowImageLink. The other eight
                // links are written without any check.
                if (System.IO.File.Exists(@"C:\Websites\ALRELIAImages\GCALimages\Certs\360\" + certnum + ".html"))
                {
                    if (System.IO.File.Exists(@"C:\Websites\ALRELIAImages\GCALimages\Certs\h\" + certnum + "h.jpg"))
                    {
                        // Both files exist, so all eleven links are filled. The fields follow the
                        // header: polish, Symmetry, opt_symmetry_text and Br_Grade_Text fill
                        // Polish, Sym, Opt Sym and Opt Br, and comments fills Cert Comment. No
                        // line break is added here; the check after the branches ends the row.
                        ret = ret + lotnum + "," + certnum + "," + weight +
                    	"," + shapecut + "," + length + "," + width +
                        "," + depth + "," + TotalDepthPC + "," + TableSizePC + "," + CrownAngle + "," + PavilionAngle + "," + gridle + "," + culet + "," + polish + "," + Symmetry + "," + opt_symmetry_text + "," + Br_Grade_Text + "," + color + "," + fluorescence + "," + clarity + "," + CutGradeText + "," + HeartsGrade + "," + ArrowsGrade + "," + comments + ",http://images.gradinglab.example/GCALimages/Certs/ALRELIA" + certnum + ".jpg,http://images.gradinglab.example/ALRELIAImages/certs/g/" + certnum + "g.jpg,http://images.gradinglab.example/ALRELIAImages/certs/p/" + certnum + "p.gif,http://images.gradinglab.example/ALRELIAImages/certs/i/" + certnum + "i.jpg,http://images.gradinglab.example/GCALimages/Certs/t/" + certnum + "t.jpg,http://images.gradinglab.example/GCALimages/Certs/b/" + certnum + "b.jpg,http://images.gradinglab.example/GCALimages/Certs/br/" + certnum + "br.jpg,http://images.gradinglab.example/GCALimages/Certs/y/" + certnum + "y.jpg,http://images.gradinglab.example/GCALimages/Certs/h/" + certnum + "h.jpg,http://images.gradinglab.example/GCALimages/Certs/ar/" + certnum + "ar.jpg,http://images.gradinglab.example/GCALimages/Certs/360/" + certnum + ".html";
                    }
                    else
                    {
                        // A 360 page exists but no heart image. The double comma leaves
                        // HeartImageLink and ArrowImageLink empty, so the 360 link still lands in
                        // column 35.
                        ret = ret + lotnum + "," + certnum + "," + weight +
                    "," + shapecut + "," + length + "," + width +
                    "," + depth + "," + TotalDepthPC + "," + TableSizePC + "," + CrownAngle + "," + PavilionAngle + "," + gridle + "," + culet + "," + polish + "," + Symmetry + "," + opt_symmetry_text + "," + Br_Grade_Text + "," + color + "," + fluorescence + "," + clarity + "," + CutGradeText + "," + HeartsGrade + "," + ArrowsGrade + "," + comments + ",http://images.gradinglab.example/GCALimages/Certs/ALRELIA" + certnum + ".jpg,http://images.gradinglab.example/ALRELIAImages/certs/g/" + certnum + "g.jpg,http://images.gradinglab.example/ALRELIAImages/certs/p/" + certnum + "p.gif,http://images.gradinglab.example/ALRELIAImages/certs/i/" + certnum + "i.jpg,http://images.gradinglab.example/GCALimages/Certs/t/" + certnum + "t.jpg,http://images.gradinglab.example/GCALimages/Certs/b/" + certnum + "b.jpg,http://images.gradinglab.example/GCALimages/Certs/br/" + certnum + "br.jpg,http://images.gradinglab.example/GCALimages/Certs/y/" + certnum + "y.jpg,,,http://images.gradinglab.example/GCALimages/Certs/360/" + certnum + ".html";
                    }
                }
                else
                {
                    if (System.IO.File.Exists(@"C:\Websites\ALRELIAImages\GCALimages\Certs\h\" + certnum + "h.jpg"))
                    {
                        // With no 360 page, the row ends in a trailing comma. That comma is the
                        // empty 360Video field, and it lets the barcode at the end of the row land
                        // in its own column.
                        ret = ret + lotnum + "," + certnum + "," + weight +
                        "," + shapecut + "," + length + "," + width +
                        "," + depth + "," + TotalDepthPC + "," + TableSizePC + "," + CrownAngle + "," + PavilionAngle + "," + gridle + "," + culet + "," + polish + "," + Symmetry + "," + opt_symmetry_text + "," + Br_Grade_Text + "," + color + "," + fluorescence + "," + clarity + "," + CutGradeText + "," + HeartsGrade + "," + ArrowsGrade + "," + comments + ",http://images.gradinglab.example/GCALimages/Certs/ALRELIA" + certnum + ".jpg,http://images.gradinglab.example/ALRELIAImages/certs/g/" + certnum + "g.jpg,http://images.gradinglab.example/ALRELIAImages/certs/p/" + certnum + "p.gif,http://images.gradinglab.example/ALRELIAImages/certs/i/" + certnum + "i.jpg,http://images.gradinglab.example/GCALimages/Certs/t/" + certnum + "t.jpg,http://images.gradinglab.example/GCALimages/Certs/b/" + certnum + "b.jpg,http://images.gradinglab.example/GCALimages/Certs/br/" + certnum + "br.jpg,http://images.gradinglab.example/GCALimages/Certs/y/" + certnum + "y.jpg,http://images.gradinglab.example/GCALimages/Certs/h/" + certnum + "h.jpg,http://images.gradinglab.example/GCALimages/Certs/ar/" + certnum + "ar.jpg,";
                    }
                    else
                    {
                        // Neither file exists. The ",,," after the SymImageLink link makes three
                        // empty fields, for HeartImageLink, ArrowImageLink and 360Video, so the
                        // row again reaches column 35 with its last field open.
                        ret = ret + lotnum + "," + certnum + "," + weight +
                    "," + shapecut + "," + length + "," + width +
                    "," + depth + "," + TotalDepthPC + "," + TableSizePC + "," + CrownAngle + "," + PavilionAngle + "," + gridle + "," + culet + "," + polish + "," + Symmetry + "," + opt_symmetry_text + "," + Br_Grade_Text + "," + color + "," + fluorescence + "," + clarity + "," + CutGradeText + "," + HeartsGrade + "," + ArrowsGrade + "," + comments + ",http://images.gradinglab.example/GCALimages/Certs/ALRELIA" + certnum + ".jpg,http://images.gradinglab.example/ALRELIAImages/certs/g/" + certnum + "g.jpg,http://images.gradinglab.example/ALRELIAImages/certs/p/" + certnum + "p.gif,http://images.gradinglab.example/ALRELIAImages/certs/i/" + certnum + "i.jpg,http://images.gradinglab.example/GCALimages/Certs/t/" + certnum + "t.jpg,http://images.gradinglab.example/GCALimages/Certs/b/" + certnum + "b.jpg,http://images.gradinglab.example/GCALimages/Certs/br/" + certnum + "br.jpg,http://images.gradinglab.example/GCALimages/Certs/y/" + certnum + "y.jpg,,,";
                    }
                }

                // Every branch leaves the row without a line break, and this step ends it. For
                // client 2714 the leading comma opens column 36. For example, a row from the last
                // branch ends in "y.jpg,,,,B1", which puts B1 under Barcode. Other clients get
                // exactly 35 columns.
                if (cid == "2714")
                {
                    ret = ret + "," + barcode + Environment.NewLine;
                }
                else
                {
                    ret += Environment.NewLine;
                }
            }

            // These closes are reached only when every row was read and checked without an
            // exception.
            objReader.Close();
            DIconn.Close();

            return ret;
        }

        #endregion

        #region METAL PRICE

        /// <summary>
        /// Returns the header plus up to four lines, each the newest MetalPrice row by
        /// DownloadTime, in the order gold, silver, platinum, palladium. A metal with no rows adds
        /// no line. This overload has no catch, so connection or parse errors reach the caller as
        /// exceptions.
        /// </summary>
        [WebMethod]
        public string GetLatestMetalPriceFromDB()
        {
            // The header has seven semicolon-separated columns, and each data line below matches
            // it field for field.
            string ret = "Metal;MetalDate;MetalTime;BidPrice;AskPrice;Change $;Change %" + System.Environment.NewLine;

            using System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);

            conn.Open();

            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
            cmd.Connection = conn;
            cmd.CommandType = System.Data.CommandType.Text;
            // One command object is reused for all four metals. Only the @Metal parameter changes
            // between queries.
            cmd.CommandText = "SELECT top 1 * FROM [MetalPrice] " +
                                "Where [Metal] = @Metal " +
                                "Order by [DownloadTime] desc";

            System.Data.SqlClient.SqlDataReader objReader;

            // The loop index picks the metal: 0 is gold, 1 silver, 2 platinum and 3 palladium.
            // That fixes the order of the output lines.
            for (int i = 0; i < 4; i++)
            {
                // The parameters must be cleared because the command is reused. Without this, the
                // next pass would add a second @Metal and SQL Server would reject the duplicate
                // declaration.
                cmd.Parameters.Clear();

                if (i == 0)
                {
                    cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Metal", "GOLD"));
                }
                else
                {
                    if (i == 1)
                    {
                        cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Metal", "SILVER"));
                    }
                    else
                    {
                        if (i == 2)
                        {
                            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Metal", "PLATINUM"));
                        }
                        else
                        {
                            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Metal", "PALLADIUM"));
                        }
                    }
                }

                // The previous reader must be closed (at the end of the loop) before this call,
                // because one connection allows only one open reader here.
                objReader = cmd.ExecuteReader();

                // "top 1" yields at most one row, so a single Read is enough.
                if (objReader.Read())
                {
                    // Metal, MetalDate and MetalTime are copied as the provider renders them to
                    // text. A DBNull in any of them becomes an empty string.
                    string metal = objReader["Metal"].ToString();
                    string metaldate = objReader["MetalDate"].ToString();
                    string metaltime = objReader["MetalTime"].ToString();
                    // Each price is turned to text, parsed back with double.Parse and printed in
                    // the currency format of the thread's culture. For example, 1923.5 prints as
                    // $1,923.50 under en-US. A DBNull price becomes an empty string, which
                    // double.Parse rejects with a FormatException.
                    string bidPrice = string.Format("{0:c}", double.Parse(objReader["BidPrice"].ToString()));
                    string askPrice = string.Format("{0:c}", double.Parse(objReader["AskPrice"].ToString()));
                    // ChangeNY_Bid fills "Change $" and ChangeNY_Ask fills "Change %". Both use
                    // the currency format.
                    string change = string.Format("{0:c}", double.Parse(objReader["ChangeNY_Bid"].ToString()));
                    string changeP = string.Format("{0:c}", double.Parse(objReader["ChangeNY_Ask"].ToString()));

                    ret += metal + ";" + metaldate + ";" + metaltime + ";" +
                            bidPrice + ";" + askPrice + ";" +
                            change + ";" + changeP + Environment.NewLine;
                }
                objReader.Close();
            }

            conn.Close();

            return ret;
        }

        /// <summary>
        /// ASMX cannot publish two operations with the same name, so this overload is exposed under
        /// its own message name. For each weekday from DateFrom through DateTo, it writes the last
        /// price of the day for each of the four metals.
        /// </summary>
        [WebMethod(MessageName = "GetLatestMetalPriceFromDBByDateRange")]
        public string GetLatestMetalPriceFromDB(string DateFrom, string DateTo)
        {
            string ret = "Metal;MetalDate;MetalTime;BidPrice;AskPrice;Change $;Change %" + System.Environment.NewLine;

            try
            {
                // Both strings are parsed with the server's current culture. A string that fails
                // to parse jumps to the catch, and the call returns an empty string.
                DateTime StartDate = DateTime.Parse(DateFrom);
                DateTime EndDate = DateTime.Parse(DateTo);

                // A reversed range returns the header alone, with no database access.
                if (StartDate > EndDate)
                {
                    return ret;
                }

                using System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);

                conn.Open();

                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
                cmd.Connection = conn;
                cmd.CommandType = System.Data.CommandType.Text;
                // Both comparisons are strict, so a row stamped exactly at either midnight is not
                // selected.
                cmd.CommandText = "SELECT top 1 * FROM [MetalPrice] " +
                                    "Where [DownloadTime] > @MetalDateFrom AND [DownloadTime] < @MetalDateTo AND " +
                                    " [Metal] = @Metal " +
                                    "Order by DownloadTime desc";

                System.Data.SqlClient.SqlDataReader objReader;

                // Days are walked one at a time with both ends included. StartDate keeps its time
                // of day across AddDays, and that time takes part in this comparison. For example,
                // a Friday to the following Monday processes Friday and Monday, giving up to eight
                // lines grouped by day, then by metal.
                while (StartDate <= EndDate)
                {
                    // Saturdays and Sundays send no queries and add no lines.
                    if (StartDate.DayOfWeek != DayOfWeek.Saturday && StartDate.DayOfWeek != DayOfWeek.Sunday)
                    {
                        for (int i = 0; i < 4; i++)
                        {
                            cmd.Parameters.Clear();

                            if (i == 0)
                            {
                                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Metal", "GOLD"));
                            }
                            else
                            {
                                if (i == 1)
                                {
                                    cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Metal", "SILVER"));
                                }
                                else
                                {
                                    if (i == 2)
                                    {
                                        cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Metal", "PLATINUM"));
                                    }
                                    else
                                    {
                                        cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Metal", "PALLADIUM"));
                                    }
                                }
                            }

                            // These two parameters are added after the clear above, so each
                            // metal and day gets exactly one @Metal, one @MetalDateFrom and one
                            // @MetalDateTo.
                            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@MetalDateFrom", StartDate.ToShortDateString()));
                            // Both bounds go as short date strings in the current culture, so any
                            // time in StartDate is dropped and SQL Server converts the text back
                            // to a date. The window is the midnight that starts the day to the
                            // next midnight.
                            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@MetalDateTo", StartDate.AddDays(1).ToShortDateString()));
                            objReader = cmd.ExecuteReader();

                            if (objReader.Read())
                            {
                                string metal = objReader["Metal"].ToString();
                                string metaldate = objReader["MetalDate"].ToString();
                                string metaltime = objReader["MetalTime"].ToString();
                                string bidPrice = string.Format("{0:c}", double.Parse(objReader["BidPrice"].ToString()));
                                string askPrice = string.Format("{0:c}", double.Parse(objReader["AskPrice"].ToString()));
                                string change = string.Format("{0:c}", double.Parse(objReader["ChangeNY_Bid"].ToString()));
                                string changeP = string.Format("{0:c}", double.Parse(objReader["ChangeNY_Ask"].ToString()));

                                ret += metal + ";" + metaldate + ";" + metaltime + ";" +
                                        bidPrice + ";" + askPrice + ";" +
                                        change + ";" + changeP + Environment.NewLine;
                            }
                            objReader.Close();
                        }
                    }

                    // Advancing one day at a time ends the loop once StartDate passes EndDate.
                    StartDate = StartDate.AddDays(1);
                }
                conn.Close();
            }
            catch (Exception)
            {
                // Any exception, including one raised after some lines were gathered, discards
                // everything and returns an empty string. A caller therefore gets "" on failure
                // and at least the header otherwise.
                ret = "";
            }
            return ret;
        }

        #endregion

        #region User Account

        /// <summary>
        /// Returns the 13-column header plus one line for the subscriber whose UserName matches. An
        /// unknown user gives the header alone. If several rows match, only the first one read is
        /// used.
        /// </summary>
        [WebMethod]
        public string GetUserSubscriptionDetail(string Username)
        {
            string ret = "User Name;Company Name;Expiration Date;Number Of Copy;Billing Company Name;Billing Contact Name;Billing Street Address;Billing Street Address Line2;Billing City;Billing State;Billing Zip;Billing Country;SubscriberType" + System.Environment.NewLine;
            try
            {
                using System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);

                conn.Open();
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
                cmd.Connection = conn;
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = @"SELECT * FROM [Subscribers]
                                    Where [UserName] = @UserName";
                // The user name is passed as a parameter and matched by SQL equality, so its case
                // sensitivity follows the column's collation.
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@UserName", Username));

                System.Data.SqlClient.SqlDataReader objReader = cmd.ExecuteReader();

                if (objReader.Read())
                {
                    // CompanyName and NumberOfCopy are written with a plain ToString, which turns
                    // a DBNull into an empty string.
                    string CompanyName = objReader["CompanyName"].ToString();
                    // The expiration value goes through text, is parsed back and is printed as a
                    // short date in the server's culture. A DBNull becomes an empty string, which
                    // DateTime.Parse rejects, so the catch below returns "".
                    string ExpirationDate = DateTime.Parse(objReader["ExpirationDate"].ToString()).ToShortDateString();
                    string NumberOfCopy = objReader["NumberOfCopy"].ToString();
                    // Every billing field maps DBNull to an empty string so its column still
                    // appears, keeping the line at 13 fields.
                    string BillingStreetAddress = (objReader["BillingStreetAddress"] == System.DBNull.Value ? "" : objReader["BillingStreetAddress"].ToString());
                    string BillingAddress2 = (objReader["BillingAddress2"] == System.DBNull.Value ? "" : objReader["BillingAddress2"].ToString());
                    string BillingCity = (objReader["BillingCity"] == System.DBNull.Value ? "" : objReader["BillingCity"].ToString());
                    string BillingState = (objReader["BillingState"] == System.DBNull.Value ? "" : objReader["BillingState"].ToString());
                    string BillingZip = (objReader["BillingZip"] == System.DBNull.Value ? "" : objReader["BillingZip"].ToString());
                    string BillingCountry = (objReader["BillingCountry"] == System.DBNull.Value ? "" : objReader["BillingCountry"].ToString());
                    string BillingCompanyName = (objReader["BillingCompanyName"] == System.DBNull.Value ? "" : objReader["BillingCompanyName"].ToString());
                    string BillingContactName = (objReader["BillingContactName"] == System.DBNull.Value ? "" : objReader["BillingContactName"].ToString());
                    // A missing SubscriberType is reported as "1", not left empty.
                    string SubscriberType = (objReader["SubscriberType"] == System.DBNull.Value ? "1" : objReader["SubscriberType"].ToString());

                    // The first field echoes the Username argument as the caller passed it, not
                    // the value stored in the row.
                    ret = ret + Username + ";" + CompanyName + ";" + ExpirationDate + ";"
                                            + NumberOfCopy + ";"
                                            + BillingCompanyName + ";"
                                            + BillingContactName + ";"
                                            + BillingStreetAddress + ";"
                                            + BillingAddress2 + ";"
                                            + BillingCity + ";"
                                            + BillingState + ";"
                                            + BillingZip + ";"
                                            + BillingCountry + ";"
                                            + SubscriberType + System.Environment.NewLine;
                }
                objReader.Close();

                conn.Close();
            }
            catch (Exception)
            {
                // Any failure, including a missing connection string or a bad expiration date,
                // replaces the whole result with an empty string.
                ret = "";
            }
            return ret;
        }

        #endregion
    }
}
