/*
 * Serves certificate grading data as CSV text through SOAP web methods: each method looks up a
 * certificate number in GlobalDiamondGradeTable and returns a header line plus at most one data
 * line. The diamond method reads named columns and strips commas, quotes and outer spaces from
 * each value. It keeps the hearts and arrows grades only when both are Excellent, and appends
 * image, video and PDF links built from the certificate number. The gem method reads all columns
 * and routes one attribute/value pair into one of three columns. It includes an image link only
 * when getImage can download and decode that image. Each call opens its own connection from the
 * DiamondIDv2 connection string.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;


namespace ValteVex
{
    public partial class ValteVex : System.Web.Services.WebService
    {
        /// <summary>
        /// The SoapHeader attribute binds the incoming SOAP header to the class's AuthHeader member
        /// before the body runs, so the log call below can read the user name from it.
        /// </summary>
        [WebMethod]
        [SoapHeader("AuthHeader")]
        public string GetALRELIAGradingData(string CertNumber)
        {
            // Each request is logged with the caller's SOAP header user name; a call without the
            // header logs no user.
            InsertLog(AuthHeader == null ? null : AuthHeader.UserName, CertNumber);
            // The header has 36 columns, which the data line must match one for one: 24 grading
            // fields, then 12 link columns from the certificate image through the PDF. An unknown
            // certificate number returns this line alone.
            string returnstring = "Ref No.,Cert No.,Weight,Shape,Length,Width,Depth,Depth%,Table%,Crown Ang.,Pav. Ang.,Girdle,Culet,Polish,Sym,Opt Sym,Opt Br,Color,Fluorescence,Clarity,Cut Grade,Heart,Arrow,Cert Comment,CertLink,GemprintImageLink,SarinImageLink,InscriptionImageLink,TopImageLink,BottomImageLink,BrilImageLink,SymImageLink,HeartImageLink,ArrowImageLink,360Video,PDF File Link" + Environment.NewLine;
            using SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["DiamondIDv2"].ConnectionString);
            // The connection is opened only after the log call, so the request is logged even if
            // the database cannot be reached.
            conn.Open();
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            cmd.CommandType = System.Data.CommandType.Text;
            // Columns are read back by name, so each name here must match an index used in the if
            // block below. Some selected columns are read into locals that the output line does
            // not use.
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
                                ,[comments]                           
                                FROM [GlobalDiamondGradeTable]
                                Where [certnumber] = @certnumber";

            // The certificate number is passed as a parameter rather than spliced into the SQL
            // text, so quotes or other characters in it cannot change the query.
            cmd.Parameters.Add(new SqlParameter("@certnumber", CertNumber));
            SqlDataReader dr = cmd.ExecuteReader();
            // Every field starts as an empty string, so its column stays blank when a value is
            // null.
            string RefNo = "";
            string CertNo = "";
            string Weight = "";
            string Shape = "";
            string Length = "";
            string Width = "";
            string Depth = "";
            string Depthpc = "";
            string Tablepc = "";
            string Crownangle = "";
            string Pavilionangle = "";
            string Girdle = "";
            string Culet = "";
            string PropGrade = "";
            string Polish = "";
            string Sym = "";
            string FinishGrade = "";
            string OptSym = "";
            string OptBrPC = "";
            string OptBr = "";
            string LPGrade = "";
            string Color = "";
            string Fluorescence = "";
            string Clarity = "";
            string Cutgrade = "";
            string Heartgrade = "";
            string Arrowgrade = "";
            string Comment = "";
            // Only the first row is read. If several rows share a certificate number, the rest are
            // ignored, and with no ORDER BY the server decides which one comes first.
            if (dr.Read())
            {
                // Each value is blank for DBNull, otherwise has its commas and double quotes
                // removed and is trimmed. The output is built without quoting, so a value such as
                // "1,234" becomes "1234" rather than splitting into two columns.
                RefNo = dr["LotNumber"] == System.DBNull.Value ? "" : dr["LotNumber"].ToString().Replace(",", "").Replace("\"", "").Trim();
                CertNo = dr["certnumber"] == System.DBNull.Value ? "" : dr["certnumber"].ToString().Replace(",", "").Replace("\"", "").Trim();
                Weight = dr["weight"] == System.DBNull.Value ? "" : dr["weight"].ToString().Replace(",", "").Replace("\"", "").Trim();
                Shape = dr["shapecut"] == System.DBNull.Value ? "" : dr["shapecut"].ToString().Replace(",", "").Replace("\"", "").Trim();
                Length = dr["length"] == System.DBNull.Value ? "" : dr["length"].ToString().Replace(",", "").Replace("\"", "").Trim();
                Width = dr["width"] == System.DBNull.Value ? "" : dr["width"].ToString().Replace(",", "").Replace("\"", "").Trim();
                Depth = dr["depth"] == System.DBNull.Value ? "" : dr["depth"].ToString().Replace(",", "").Replace("\"", "").Trim();
                Depthpc = dr["TotalDepthPC"] == System.DBNull.Value ? "" : dr["TotalDepthPC"].ToString().Replace(",", "").Replace("\"", "").Trim();
                Tablepc = dr["TableSizePC"] == System.DBNull.Value ? "" : dr["TableSizePC"].ToString().Replace(",", "").Replace("\"", "").Trim();
                Crownangle = dr["CrownAngle"] == System.DBNull.Value ? "" : dr["CrownAngle"].ToString().Replace(",", "").Replace("\"", "").Trim();
                Pavilionangle = dr["PavilionAngle"] == System.DBNull.Value ? "" : dr["PavilionAngle"].ToString().Replace(",", "").Replace("\"", "").Trim();
                Girdle = dr["gridle"] == System.DBNull.Value ? "" : dr["gridle"].ToString().Replace(",", "").Replace("\"", "").Trim();
                Culet = dr["culet"] == System.DBNull.Value ? "" : dr["culet"].ToString().Replace(",", "").Replace("\"", "").Trim();
                PropGrade = dr["Prop_Grade"] == System.DBNull.Value ? "" : dr["Prop_Grade"].ToString().Replace(",", "").Replace("\"", "").Trim();
                Polish = dr["polish"] == System.DBNull.Value ? "" : dr["polish"].ToString().Replace(",", "").Replace("\"", "").Trim();
                Sym = dr["Symmetry"] == System.DBNull.Value ? "" : dr["Symmetry"].ToString().Replace(",", "").Replace("\"", "").Trim();
                FinishGrade = dr["Finish_Grade"] == System.DBNull.Value ? "" : dr["Finish_Grade"].ToString().Replace(",", "").Replace("\"", "").Trim();
                OptSym = dr["opt_symmetry_text"] == System.DBNull.Value ? "" : dr["opt_symmetry_text"].ToString().Replace(",", "").Replace("\"", "").Trim();
                OptBrPC = dr["Opt_Br_PC"] == System.DBNull.Value ? "" : dr["Opt_Br_PC"].ToString().Replace(",", "").Replace("\"", "").Trim();
                OptBr = dr["Br_Grade_Text"] == System.DBNull.Value ? "" : dr["Br_Grade_Text"].ToString().Replace(",", "").Replace("\"", "").Trim();
                LPGrade = dr["LP_Grade"] == System.DBNull.Value ? "" : dr["LP_Grade"].ToString().Replace(",", "").Replace("\"", "").Trim();
                Color = dr["color"] == System.DBNull.Value ? "" : dr["color"].ToString().Replace(",", "").Replace("\"", "").Trim();
                Fluorescence = dr["fluorescence"] == System.DBNull.Value ? "" : dr["fluorescence"].ToString().Replace(",", "").Replace("\"", "").Trim();
                Clarity = dr["clarity"] == System.DBNull.Value ? "" : dr["clarity"].ToString().Replace(",", "").Replace("\"", "").Trim();
                Cutgrade = dr["CutGradeText"] == System.DBNull.Value ? "" : dr["CutGradeText"].ToString().Replace(",", "").Replace("\"", "").Trim();
                Heartgrade = dr["HeartsGrade"] == System.DBNull.Value ? "" : dr["HeartsGrade"].ToString().Replace(",", "").Replace("\"", "").Trim();
                Arrowgrade = dr["ArrowsGrade"] == System.DBNull.Value ? "" : dr["ArrowsGrade"].ToString().Replace(",", "").Replace("\"", "").Trim();
                // Comments lose commas, quotes and line breaks like the other fields, so every
                // later column of the row stays in place.
                Comment = dr["comments"] == System.DBNull.Value ? "" : dr["comments"].ToString().Replace(",", "").Replace("\"", "").Replace("\r", "").Replace("\n", "").Trim();

                // Both grades are kept only when both equal "Excellent" exactly, case and spacing
                // included. For example, Excellent with Very Good blanks both columns, not just
                // the lower one.
                if (Heartgrade != "Excellent" || Arrowgrade != "Excellent")
                {
                    Heartgrade = "";
                    Arrowgrade = "";
                }
                // The 360 video link is added only when its HTML file exists under this local
                // folder on the web server. The CSV link itself points at the HTTP image host, not
                // at that folder.
                if (System.IO.File.Exists(@"C:\Websites\ALRELIAImages\GCALimages\Certs\360\" + CertNo + ".html"))
                {
                    // Twelve link columns follow the 24 fields in header order: certificate image,
                    // gemprint, Sarin, inscription, top, bottom, brilliance, symmetry, heart,
                    // arrow, 360 video and PDF. These links are built without checking that the
                    // images exist.
                    returnstring += RefNo + "," + CertNo + "," + Weight + "," + Shape + "," + Length + "," + Width + "," + Depth + "," + Depthpc + "," + Tablepc + "," + Crownangle + "," + Pavilionangle + "," + Girdle + "," + Culet + "," + Polish + "," + Sym + "," + OptSym + "," + OptBr + "," + Color + "," + Fluorescence + "," + Clarity + "," + Cutgrade + "," + Heartgrade + "," + Arrowgrade + "," + Comment + ",http://images.certimages.example/GCALimages/Certs/ALRELIA" + CertNo + ".jpg,http://images.certimages.example/ALRELIAImages/certs/g/" + CertNo + "g.jpg,http://images.certimages.example/ALRELIAImages/certs/p/" + CertNo + "p.gif,http://images.certimages.example/ALRELIAImages/certs/i/" + CertNo + "i.jpg,http://images.certimages.example/GCALimages/Certs/t/" + CertNo + "t.jpg,http://images.certimages.example/GCALimages/Certs/b/" + CertNo + "b.jpg,http://images.certimages.example/GCALimages/Certs/br/" + CertNo + "br.jpg,http://images.certimages.example/GCALimages/Certs/y/" + CertNo + "y.jpg,http://images.certimages.example/GCALimages/Certs/h/" + CertNo + "h.jpg,http://images.certimages.example/GCALimages/Certs/ar/" + CertNo + "ar.jpg,http://images.certimages.example/GCALimages/Certs/360/" + CertNo + ".html,http://images.certimages.example/GCALimages/Certs/ALRELIA" + CertNo + ".pdf" + Environment.NewLine;
                }
                else
                {
                    // The same line with the 360 video column left empty (the ",," before the PDF
                    // link), so the PDF link still lands in the 36th column.
                    returnstring += RefNo + "," + CertNo + "," + Weight + "," + Shape + "," + Length + "," + Width + "," + Depth + "," + Depthpc + "," + Tablepc + "," + Crownangle + "," + Pavilionangle + "," + Girdle + "," + Culet + "," + Polish + "," + Sym + "," + OptSym + "," + OptBr + "," + Color + "," + Fluorescence + "," + Clarity + "," + Cutgrade + "," + Heartgrade + "," + Arrowgrade + "," + Comment + ",http://images.certimages.example/GCALimages/Certs/ALRELIA" + CertNo + ".jpg,http://images.certimages.example/ALRELIAImages/certs/g/" + CertNo + "g.jpg,http://images.certimages.example/ALRELIAImages/certs/p/" + CertNo + "p.gif,http://images.certimages.example/ALRELIAImages/certs/i/" + CertNo + "i.jpg,http://images.certimages.example/GCALimages/Certs/t/" + CertNo + "t.jpg,http://images.certimages.example/GCALimages/Certs/b/" + CertNo + "b.jpg,http://images.certimages.example/GCALimages/Certs/br/" + CertNo + "br.jpg,http://images.certimages.example/GCALimages/Certs/y/" + CertNo + "y.jpg,http://images.certimages.example/GCALimages/Certs/h/" + CertNo + "h.jpg,http://images.certimages.example/GCALimages/Certs/ar/" + CertNo + "ar.jpg,,http://images.certimages.example/GCALimages/Certs/ALRELIA" + CertNo + ".pdf" + Environment.NewLine;
                }
            }
            // The reader is closed before the connection. On an exception earlier in the method,
            // the using declaration closes the connection and the reader with it.
            dr.Close();
            // The connection is closed here on the normal path. The using declaration closes it
            // again at the end of scope, which is harmless.
            conn.Close();

            // The result is either one line (no match) or two lines, each ending in
            // Environment.NewLine.
            return returnstring;
        }
        /// <summary>
        /// This method takes no SOAP header attribute and writes no log entry.
        /// </summary>
        [WebMethod]
        public string GetALRELIAGemGradingData(string CertNumber)
        {
            // The gem header has 21 columns, and the data line below produces exactly 21 in this
            // order.
            string returnstring = "Cert No.,CertPrintDate,Weight,Shape,Length,Width,Depth,L/W Ratio,Laser Inscription,Gemstone Variety,Gemstone Species,Gemstone Treatment,Gem Color,Geographic Origin,Transparency,Source Type,Certificate URL,Top Image URL,UV-VIS URL,Sarin Image URL,Gemprint Image URL" + Environment.NewLine;
            using SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["DiamondIDv2"].ConnectionString);
            conn.Open();
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            cmd.CommandType = System.Data.CommandType.Text;
            // SELECT * means every column read by name below must exist in the table. A missing
            // column makes the reader indexer throw before any line is added.
            cmd.CommandText = @"SELECT *              
                                FROM [GlobalDiamondGradeTable]
                                Where [certnumber] = @certnumber";

            cmd.Parameters.Add(new SqlParameter("@certnumber", CertNumber));
            SqlDataReader dr = cmd.ExecuteReader();
            string CertNo = "";
            string CertPrintDate = "";
            // Weight is numeric rather than text so that it can be printed with two decimals.
            double Weight = 0;
            string Shape = "";
            string Length = "";
            string Width = "";
            string Depth = "";
            string LW = "";
            string LaserNo = "";
            string GemVariety = "";
            string GemstoneSpecies = "";
            string GemTreatment = "";
            string Gemcolor = "";
            string GemAttribute = "";
            string GemValue = "";
            string GeoOri = "";
            string Transparency = "";
            string SourceType = "";
            string TopImage = "";
            string UVVISImage = "";
            string SarinImage = "";
            string GemprintImage = "";
            if (dr.Read())
            {
                CertNo = dr["certnumber"] == System.DBNull.Value ? "" : dr["certnumber"].ToString().Replace(",", "").Replace("\"", "").Trim();
                // The stored date is turned into text and parsed again, then printed as a short
                // date. Parsing and formatting both use the thread's current culture.
                CertPrintDate = dr["CertPrintDate"] == System.DBNull.Value ? "" : DateTime.Parse(dr["CertPrintDate"].ToString()).ToShortDateString();
                // The weight is parsed as a double without removing commas. A value that does not
                // parse throws a FormatException and ends the call, for example "1.5" in a culture
                // that uses a comma as its decimal separator.
                Weight = dr["weight"] == System.DBNull.Value ? 0 : double.Parse(dr["weight"].ToString().Trim());
                Shape = dr["shapecut"] == System.DBNull.Value ? "" : dr["shapecut"].ToString().Replace(",", "").Replace("\"", "").Trim();
                Length = dr["length"] == System.DBNull.Value ? "" : dr["length"].ToString().Replace(",", "").Replace("\"", "").Trim();
                Width = dr["width"] == System.DBNull.Value ? "" : dr["width"].ToString().Replace(",", "").Replace("\"", "").Trim();
                Depth = dr["depth"] == System.DBNull.Value ? "" : dr["depth"].ToString().Replace(",", "").Replace("\"", "").Trim();
                LW = dr["Lwratio"] == System.DBNull.Value ? "" : dr["Lwratio"].ToString().Replace(",", "").Replace("\"", "").Trim();
                // The comments column fills the Laser Inscription column of this output. Here line
                // breaks are not removed, unlike the diamond method's comment field.
                LaserNo = dr["comments"] == System.DBNull.Value ? "" : dr["comments"].ToString().Replace(",", "").Replace("\"", "").Trim();
                GemVariety = dr["GemVariety"] == System.DBNull.Value ? "" : dr["GemVariety"].ToString().Replace(",", "").Replace("\"", "").Trim();
                GemstoneSpecies = dr["GemstoneSpecies"] == System.DBNull.Value ? "" : dr["GemstoneSpecies"].ToString().Replace(",", "").Replace("\"", "").Trim();
                GemTreatment = dr["GemTreatment"] == System.DBNull.Value ? "" : dr["GemTreatment"].ToString().Replace(",", "").Replace("\"", "").Trim();
                Gemcolor = dr["GemColor"] == System.DBNull.Value ? "" : dr["GemColor"].ToString().Replace(",", "").Replace("\"", "").Trim();
                // GemAttribute names which single column GemValue belongs to. Only one of the
                // three attribute columns can be filled per certificate.
                GemAttribute = dr["GemAttribute"] == System.DBNull.Value ? "" : dr["GemAttribute"].ToString().Replace(",", "").Replace("\"", "").Trim();
                GemValue = dr["GemValue"] == System.DBNull.Value ? "" : dr["GemValue"].ToString().Replace(",", "").Replace("\"", "").Trim();
                GeoOri = "";
                Transparency = "";
                SourceType = "";
                TopImage = "";
                UVVISImage = "";
                SarinImage = "";
                GemprintImage = "";
                // The match is exact and case sensitive. Any other attribute, including an empty
                // one, sends the value to Source Type; for example "Transparency" with "Opaque"
                // fills only the Transparency column.
                if (GemAttribute == "Geographic Origin")
                {
                    GeoOri = GemValue;
                }
                else if (GemAttribute == "Transparency")
                {
                    Transparency = GemValue;
                }
                else
                {
                    SourceType = GemValue;
                }
                // Each optional image is checked by downloading and decoding it over HTTP, so a
                // call can make several network requests. A missing or undecodable image leaves
                // its column blank rather than failing the call.
                if (getImage("http://images.certimages.example/ALRELIAImages/certs/t/" + CertNo + "t.jpg") != null)
                {
                    TopImage = "http://images.certimages.example/ALRELIAImages/certs/t/" + CertNo + "t.jpg";
                }
                if (getImage("http://images.certimages.example/ALRELIAImages/certs/UV-VIS/" + CertNo + ".png") != null)
                {
                    UVVISImage = "http://images.certimages.example/ALRELIAImages/certs/UV-VIS/" + CertNo + ".png";
                }
                if (getImage("http://images.certimages.example/ALRELIAImages/certs/p/" + CertNo + "p.gif") != null)
                {
                    SarinImage = "http://images.certimages.example/ALRELIAImages/certs/p/" + CertNo + "p.gif";
                }
                // The gemprint link uses the same existence check as the other images.
                if (getImage("http://images.certimages.example/ALRELIAImages/certs/g/" + CertNo + "g.jpg") != null)
                {
                    GemprintImage = "http://images.certimages.example/ALRELIAImages/certs/g/" + CertNo + "g.jpg";
                }
                else if (getImage("http://images.certimages.example/ALRELIAImages/certs/g/" + CertNo + "g.jpg") != null)
                {
                    GemprintImage = "http://images.certimages.example/ALRELIAImages/certs/g/" + CertNo + "g.jpg";
                }
                // The certificate image link (Certificate URL) is always written. The four checked
                // image columns may be empty. Weight is printed with two decimals, so 1.5 becomes
                // "1.50".
                returnstring += CertNo + "," + CertPrintDate+ "," + Weight.ToString("0.00") + "," + Shape + "," + Length + "," + Width + "," + Depth + "," + LW + "," + LaserNo + "," + GemVariety + "," + GemstoneSpecies + "," + GemTreatment + "," + Gemcolor + "," + GeoOri + "," + Transparency + "," + SourceType + ",http://images.certimages.example/GCALimages/Certs/ALRELIA" + CertNo + ".jpg," + TopImage + "," + UVVISImage + "," + SarinImage + "," + GemprintImage + Environment.NewLine;
            }
            // As in the diamond method, the reader is closed before the connection, and the using
            // declaration covers the exception path.
            dr.Close();
            conn.Close();

            return returnstring;
        }
        /// <summary>
        /// Returns the image decoded from the URL, already disposed with its response, or null on
        /// any failure: a bad URL, an HTTP error, a timeout, or content that is not an image.
        /// Callers use it only as an existence check.
        /// </summary>
        private static System.Drawing.Image getImage(string url)
        {
            System.Drawing.Image image = null;
            try
            {
                // Create throws for a malformed URL and GetResponse throws for an HTTP error
                // status or a timeout. The catch below turns each of these into a null result.
                System.Net.WebRequest webRequest = System.Net.WebRequest.Create(url);
                using System.Net.WebResponse webResponse = webRequest.GetResponse();
                using System.Drawing.Image decoded = System.Drawing.Image.FromStream(webResponse.GetResponseStream());
                // The decoded image is disposed when this block ends, so the caller receives a
                // non-null but unusable object whose only meaning is "the download succeeded".
                image = decoded;
            }
            catch (Exception)
            {
                image = null;
            }

            // Null means the image was missing or not readable; any other value means it was
            // found.
            return image;
        }
    }
}
