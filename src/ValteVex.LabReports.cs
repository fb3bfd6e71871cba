/*
 * Builds comma-separated lab reports for web service callers, and looks up grading factor
 * percentages from a second database. Each web method reads one client's rows from
 * GlobalDiamondGradeTable in the DiamondIDv2 database for a date range, newest print date first.
 * It then appends one text line per row under a fixed header line. Every field has its commas and
 * double quotes removed before it is joined, so no quoting is needed to keep each row's columns in
 * place. The two private helpers each open their own MarketMonitor connection, read at most one
 * FactorPC value, and return 0 when no row matches.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Services;
using System.Data.SqlClient;
using System.Data;
using System.IO;

namespace ValteVex
{
    public partial class ValteVex : System.Web.Services.WebService
    {
        /// <summary>
        /// The extension of the certificate and jewelry image files that the links name.
        /// </summary>
        protected const string JPG_EXTENSION = ".jpg";

        /// <summary>
        /// Returns the FactorPC stored for the given cut grade text, or 0 when no CutQualityFactor
        /// row has that CutGrade. Only the first row from the reader is used. If several rows share
        /// a grade, the query has no ORDER BY, so which row is read depends on the database.
        /// </summary>
        private double GetCutGradeDisPC(string cutgrade)
        {
            double retPC = 0;
            using SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
            // Each lookup opens a new connection and closes it before returning. The using
            // declaration also disposes it if the query or the parse throws.
            con.Open();
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = con;
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = "SELECT [FactorPC] FROM [CutQualityFactor] Where [CutGrade] = @CutGrade";
            cmd.Parameters.Add(new SqlParameter("@CutGrade", cutgrade));
            SqlDataReader reader = cmd.ExecuteReader();
            if (reader.Read())
            {
                // The value is parsed from its string form with the current culture's number
                // format. A NULL FactorPC turns into an empty string, which double.Parse rejects
                // with an exception instead of returning 0.
                retPC = double.Parse(reader["FactorPC"].ToString());
            }
            reader.Close();
            con.Close();
            return retPC;
        }

        /// <summary>
        /// Finds the FactorPC for a fluorescence level whose colour ID range and clarity ID range
        /// both contain the given IDs, with inclusive bounds. For example, ColorID 4 matches a row
        /// with ColorFromID 2 and ColorToID 4. Returns 0 when no row matches, and takes the first
        /// row read if ranges overlap.
        /// </summary>
        private double GetBlueFluorescenceFactorPC(string Fluorescence, int ColorID, int ClarityID)
        {
            double retPC = 0;
            using SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["MarketMonitor"].ConnectionString);
            con.Open();
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = con;
            cmd.CommandType = CommandType.Text;
            // A row must pass the level test and both range tests. A row whose colour range fits
            // but whose clarity range does not is skipped.
            cmd.CommandText = "SELECT [FactorPC] FROM [BlueFluorescenceFactor] Where [BlueFliorescenceLevel] = @BlueFliorescenceLevel AND ([ColorFromID] <= @ColorID AND [ColorToID] >= @ColorID) AND ([ClarityFromID] <= @ClarityID AND [ClarityToID] >= @ClarityID)";
            cmd.Parameters.Add(new SqlParameter("@BlueFliorescenceLevel", Fluorescence));
            cmd.Parameters.Add(new SqlParameter("@ColorID", ColorID));
            cmd.Parameters.Add(new SqlParameter("@ClarityID", ClarityID));
            SqlDataReader reader = cmd.ExecuteReader();
            if (reader.Read())
            {
                retPC = double.Parse(reader["FactorPC"].ToString());
            }
            reader.Close();
            con.Close();
            return retPC;
        }

        /// <summary>
        /// Returns the sapphire report as one CSV string: a header line, then one line per stone
        /// for client cid printed within the date range. A call that matches no rows returns the
        /// header line alone.
        /// </summary>
        [WebMethod]
        public string GetSapphireReport(string cid, DateTime StartDate, DateTime EndDate)
        {
            // The header names 18 columns. A row built for a stone with a thumbnail fills all 18,
            // in this order.
            string retString = "Cert No,Cert Printed Date,Weight,Shape,Length,Width,Depth,Laser Inscription,Gemstone Variety,Gemstone Species,Treatment,Color,Attribute,Value,Certificate Link,Top Image Link,Sarin Image Link,UV-VIS Image Link" + Environment.NewLine;
            using SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["DiamondIDv2"].ConnectionString);
            con.Open();
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = con;
            cmd.CommandType = CommandType.Text;
            // CertPrintDate is compared against both bounds, so rows with a NULL print date never
            // come back. That is what lets the loop below parse the date without a check.
            cmd.CommandText = @"SELECT 
                                 [certnumber]
                                ,[weight]
                                ,[shapecut]
                                ,[length]
                                ,[width]
                                ,[depth]
                                ,[comments]
                                ,[GemstoneSpecies]
                                ,[GemColor]
                                ,[GemTreatment]
                                ,[GemAttribute]
                                ,[GemValue]
                                ,[GemVariety]     
                                ,[CertPrintDate]
                                FROM [GlobalDiamondGradeTable]
                                Where [CID] = @CID
                                And [CertPrintDate] >= @StartDate AND [CertPrintDate] < @EndDate Order by [CertPrintDate] desc";
            cmd.Parameters.Add(new SqlParameter("@CID", cid));
            // Both bounds are cut to midnight, and the end bound is the midnight after EndDate, so
            // the whole end day is in the range.
            cmd.Parameters.Add(new SqlParameter("@StartDate", StartDate.Date));
            cmd.Parameters.Add(new SqlParameter("@EndDate", EndDate.Date.AddDays(1)));
            SqlDataReader reader = cmd.ExecuteReader();
            // These holders are declared once and overwritten on every row. Each one is set before
            // use in every pass, so no value carries over from one stone to the next.
            string certPrintDate = "";
            string Cert_Number = "";
            string weight = "";
            string shape = "";
            string length = "";
            string width = "";
            string depth = "";
            string GemstoneSpecies = "";
            string color = "";
            string treatment = "";
            string Attribute = "";
            string value = "";
            string variety = "";
            string comments = "";
            while (reader.Read())
            {
                // Every column gets the same treatment: NULL becomes an empty string, commas and
                // double quotes are removed, and the result is trimmed. So a value such as 1,25
                // becomes 125 instead of splitting into two columns.
                Cert_Number = reader["certnumber"] == DBNull.Value ? "" : reader["certnumber"].ToString().Replace(",", "").Replace("\"", "").Trim();
                weight = reader["weight"] == DBNull.Value ? "" : reader["weight"].ToString().Replace(",", "").Replace("\"", "").Trim();
                shape = reader["shapecut"] == DBNull.Value ? "" : reader["shapecut"].ToString().Replace(",", "").Replace("\"", "").Trim();
                length = reader["length"] == DBNull.Value ? "" : reader["length"].ToString().Replace(",", "").Replace("\"", "").Trim();
                width = reader["width"] == DBNull.Value ? "" : reader["width"].ToString().Replace(",", "").Replace("\"", "").Trim();
                depth = reader["depth"] == DBNull.Value ? "" : reader["depth"].ToString().Replace(",", "").Replace("\"", "").Trim();
                GemstoneSpecies = reader["GemstoneSpecies"] == DBNull.Value ? "" : reader["GemstoneSpecies"].ToString().Replace(",", "").Replace("\"", "").Trim();
                color = reader["GemColor"] == DBNull.Value ? "" : reader["GemColor"].ToString().Replace(",", "").Replace("\"", "").Trim();
                treatment = reader["GemTreatment"] == DBNull.Value ? "" : reader["GemTreatment"].ToString().Replace(",", "").Replace("\"", "").Trim();
                Attribute = reader["GemAttribute"] == DBNull.Value ? "" : reader["GemAttribute"].ToString().Replace(",", "").Replace("\"", "").Trim();
                value = reader["GemValue"] == DBNull.Value ? "" : reader["GemValue"].ToString().Replace(",", "").Replace("\"", "").Trim();
                variety = reader["GemVariety"] == DBNull.Value ? "" : reader["GemVariety"].ToString().Replace(",", "").Replace("\"", "").Trim();
                // Comments also lose carriage returns and line feeds, since a newline inside them
                // would end the CSV row early and shift every later field onto a new line.
                comments = reader["comments"] == DBNull.Value ? "" : reader["comments"].ToString().Replace(",", "").Replace("\"", "").Replace("\r", "").Replace("\n", "").Trim();
                certPrintDate = reader["CertPrintDate"] == DBNull.Value ? "" : reader["CertPrintDate"].ToString().Replace(",", "").Replace("\"", "").Trim();
                // The cleaned date text is parsed back into a DateTime only so it can be printed
                // in short date form. This round trip depends on ToString and Parse using the same
                // culture.
                DateTime printdate = DateTime.Parse(certPrintDate);
                // Whether the thumbnail exists on the server's disk decides the row shape. With
                // it, the row carries all four image links. Without it, the row carries only the
                // certificate link, so it has 15 fields and the last three header columns are
                // absent.
                if (File.Exists(@"C:\Websites\ALRELIAImages\GCALimages\Certs\t\" + Cert_Number + "t.jpg"))
                {
                    // Field order follows the header: comments fill the Laser Inscription column,
                    // and variety comes before species. Each link column is built from the
                    // certificate number with a fixed prefix and suffix.
                    retString = retString +
                    Cert_Number + "," +
                    printdate.ToShortDateString() + "," +
                    weight + "," +
                    shape + "," +
                    length + "," +
                    width + "," +
                    depth + "," +
                    comments + "," +
                    variety + "," +
                    GemstoneSpecies + "," +
                    treatment + "," +
                    color + "," +
                    Attribute + "," +
                    value +
                    @",http://images.certlab.example/GCALimages/Certs/ALRELIA" + Cert_Number + JPG_EXTENSION +
                    @",http://images.certlab.example/GCALimages/Certs/t/" + Cert_Number + @"t.jpg" +
                    @",http://images.certlab.example/ALRELIAImages/certs/p/" + Cert_Number + "p.gif" +
                    @",http://images.certlab.example/ALRELIAImages/certs/UV-VIS/" + Cert_Number + @".png" +
                    Environment.NewLine;
                }
                else
                {
                    retString = retString +
                    Cert_Number + "," +
                    printdate.ToShortDateString() + "," +
                    weight + "," +
                    shape + "," +
                    length + "," +
                    width + "," +
                    depth + "," +
                    comments + "," +
                    variety + "," +
                    GemstoneSpecies + "," +
                    treatment + "," +
                    color + "," +
                    Attribute + "," +
                    value +
                    @",http://images.certlab.example/GCALimages/Certs/ALRELIA" + Cert_Number + JPG_EXTENSION +
                    Environment.NewLine;
                }
            }
            // If an exception is thrown earlier, the using declaration still closes the
            // connection, and the reader with it.
            reader.Close();
            con.Close();
            return retString;
        }

        /// <summary>
        /// Returns the diamond lab report as one CSV string for client cid, over the same whole-day
        /// date range as the sapphire report. Only rows with non-empty optical symmetry text are
        /// included. Every row has the same 29 fields, whatever its grades.
        /// </summary>
        [WebMethod]
        public string GetALRELIALabReport(string cid, DateTime StartDate, DateTime EndDate)
        {
            // The header has 29 columns. The Cert Comment column is always left empty in the rows
            // built below.
            string retString = "Ref No.,Cert No.,Weight,Shape,Length,Width,Depth,Depth%,Table%,Crown Ang.,Pav. Ang.,Girdle,Culet,Prop,Polish,Sym,Finish,Opt Sym,Opt Br%,Opt Br,OLP,Color,Fluorescence,Clarity,Cut Grade,Heart,Arrow,Cert Comment,CertLink" + Environment.NewLine;
            using SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["DiamondIDv2"].ConnectionString);
            con.Open();
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = con;
            cmd.CommandType = CommandType.Text;
            // LEN of NULL is NULL, so the length test drops rows whose opt_symmetry_text is NULL
            // or empty. SQL Server's LEN also ignores trailing spaces, so text made only of spaces
            // is dropped too.
            cmd.CommandText = @"SELECT [LotNumber]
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
                                FROM [GlobalDiamondGradeTable]
                                Where [CID] = @CID
                                And [CertPrintDate] >= @StartDate AND [CertPrintDate] < @EndDate AND len([opt_symmetry_text]) > 0  Order by [CertPrintDate] desc";
            cmd.Parameters.Add(new SqlParameter("@CID", cid));
            cmd.Parameters.Add(new SqlParameter("@StartDate", StartDate.Date));
            cmd.Parameters.Add(new SqlParameter("@EndDate", EndDate.Date.AddDays(1)));
            SqlDataReader reader = cmd.ExecuteReader();
            string LotNumber = "";
            string certnumber = "";
            string weight = "";
            string shape = "";
            string length = "";
            string width = "";
            string depth = "";
            string depthPC = "";
            string tablePC = "";
            string crownAngle = "";
            string pavilionAngle = "";
            string gridle = "";
            string culet = "";
            string propgrade = "";
            string polish = "";
            string Symmetry = "";
            string finishgrade = "";
            string symmetrytext = "";
            string optBrPC = "";
            string brgradetext = "";
            string lpgradetext = "";
            string color = "";
            string fluorescence = "";
            string clarity = "";
            string CutGradeText = "";
            string HeartsGrade = "";
            string ArrowsGrade = "";

            
            while (reader.Read())
            {
                // Each column is cleaned as in the sapphire report: NULL becomes empty, commas and
                // double quotes are removed, then the text is trimmed. This keeps every value
                // inside its own CSV field.
                LotNumber = reader["LotNumber"] == DBNull.Value ? "" : reader["LotNumber"].ToString().Replace(",", "").Replace("\"", "").Trim();
                certnumber = reader["certnumber"] == DBNull.Value ? "" : reader["certnumber"].ToString().Replace(",", "").Replace("\"", "").Trim();
                weight = reader["weight"] == DBNull.Value ? "" : reader["weight"].ToString().Replace(",", "").Replace("\"", "").Trim();
                shape = reader["shapecut"] == DBNull.Value ? "" : reader["shapecut"].ToString().Replace(",", "").Replace("\"", "").Trim();
                length = reader["length"] == DBNull.Value ? "" : reader["length"].ToString().Replace(",", "").Replace("\"", "").Trim();
                width = reader["width"] == DBNull.Value ? "" : reader["width"].ToString().Replace(",", "").Replace("\"", "").Trim();
                depth = reader["depth"] == DBNull.Value ? "" : reader["depth"].ToString().Replace(",", "").Replace("\"", "").Trim();
                depthPC = reader["TotalDepthPC"] == DBNull.Value ? "" : reader["TotalDepthPC"].ToString().Replace(",", "").Replace("\"", "").Trim();
                tablePC = reader["TableSizePC"] == DBNull.Value ? "" : reader["TableSizePC"].ToString().Replace(",", "").Replace("\"", "").Trim();
                crownAngle = reader["CrownAngle"] == DBNull.Value ? "" : reader["CrownAngle"].ToString().Replace(",", "").Replace("\"", "").Trim();
                pavilionAngle = reader["PavilionAngle"] == DBNull.Value ? "" : reader["PavilionAngle"].ToString().Replace(",", "").Replace("\"", "").Trim();
                gridle = reader["gridle"] == DBNull.Value ? "" : reader["gridle"].ToString().Replace(",", "").Replace("\"", "").Trim();
                culet = reader["culet"] == DBNull.Value ? "" : reader["culet"].ToString().Replace(",", "").Replace("\"", "").Trim();
                propgrade = reader["Prop_Grade"] == DBNull.Value ? "" : reader["Prop_Grade"].ToString().Replace(",", "").Replace("\"", "").Trim();
                polish = reader["polish"] == DBNull.Value ? "" : reader["polish"].ToString().Replace(",", "").Replace("\"", "").Trim();
                Symmetry = reader["Symmetry"] == DBNull.Value ? "" : reader["Symmetry"].ToString().Replace(",", "").Replace("\"", "").Trim();
                finishgrade = reader["Finish_Grade"] == DBNull.Value ? "" : reader["Finish_Grade"].ToString().Replace(",", "").Replace("\"", "").Trim();
                symmetrytext = reader["opt_symmetry_text"] == DBNull.Value ? "" : reader["opt_symmetry_text"].ToString().Replace(",", "").Replace("\"", "").Trim();
                optBrPC = reader["Opt_Br_PC"] == DBNull.Value ? "" : reader["Opt_Br_PC"].ToString().Replace(",", "").Replace("\"", "").Trim();
                brgradetext = reader["Br_Grade_Text"] == DBNull.Value ? "" : reader["Br_Grade_Text"].ToString().Replace(",", "").Replace("\"", "").Trim();
                lpgradetext = reader["LP_Grade"] == DBNull.Value ? "" : reader["LP_Grade"].ToString().Replace(",", "").Replace("\"", "").Trim();
                color = reader["color"] == DBNull.Value ? "" : reader["color"].ToString().Replace(",", "").Replace("\"", "").Trim();
                fluorescence = reader["fluorescence"] == DBNull.Value ? "" : reader["fluorescence"].ToString().Replace(",", "").Replace("\"", "").Trim();
                clarity = reader["clarity"] == DBNull.Value ? "" : reader["clarity"].ToString().Replace(",", "").Replace("\"", "").Trim();
                CutGradeText = reader["CutGradeText"] == DBNull.Value ? "" : reader["CutGradeText"].ToString().Replace(",", "").Replace("\"", "").Trim();
                HeartsGrade = reader["HeartsGrade"] == DBNull.Value ? "" : reader["HeartsGrade"].ToString().Replace(",", "").Replace("\"", "").Trim();
                ArrowsGrade = reader["ArrowsGrade"] == DBNull.Value ? "" : reader["ArrowsGrade"].ToString().Replace(",", "").Replace("\"", "").Trim();

                // Hearts and arrows grades are reported only when both are Excellent; otherwise
                // both are blanked. For example, Excellent with Very Good gives two empty columns.
                // The test is an exact, case-sensitive match on the trimmed text.
                if ((HeartsGrade != "Excellent") || (ArrowsGrade != "Excellent"))
                {
                    HeartsGrade = "";
                    ArrowsGrade = "";
                }


                // The 27 value fields each end in a comma, the extra lone comma makes the empty
                // Cert Comment field, and the certificate search link is field 29. This matches
                // the header column for column.
                retString = retString +
                LotNumber + "," +
                certnumber + "," +
                weight + "," +
                shape + "," +
                length + "," +
                width + "," +
                depth + "," +
                depthPC + "," +
                tablePC + "," +
                crownAngle + "," +
                pavilionAngle + "," +
                gridle + "," +
                culet + "," +
                propgrade + "," +
                polish + "," +
                Symmetry + "," +
                finishgrade + "," +
                symmetrytext + "," +
                optBrPC + "," +
                brgradetext + "," +
                lpgradetext + "," +
                color + "," +
                fluorescence + "," +
                clarity + "," +
                CutGradeText + "," +
                HeartsGrade + "," +
                ArrowsGrade + "," +
                "," +
                @"http://www.certlab.example/Cert/CertSearch?certno=" + certnumber +
                Environment.NewLine;
            }
            // The using declaration closes the connection on an exception, as in the sapphire
            // report.
            reader.Close();
            con.Close();
            return retString;
        }

    }
}
