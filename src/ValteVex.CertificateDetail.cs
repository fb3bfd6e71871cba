/*
 * Looks up one diamond grading record by certificate number or jewelry item number and returns it
 * as delimited text: a header line, then at most one data line. It reads the newest matching row
 * from SQL Server. CertType, Service, JewelryItem and CID then select one of five layouts: card,
 * jewelry, HDS, Guaranteed Light Return or the full default. Most layouts build image and PDF URLs
 * from the certificate or jewelry number and call ImageExists to swap or blank files that are not
 * found. Blank or NULL columns become n/a, and numeric measurements are reformatted. A failure
 * after the connection opens returns an empty string.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Drawing;
using System.Data.SqlClient;
using System.Data;
using System.Security.Cryptography;

namespace ValteVex
{
    public partial class ValteVex : System.Web.Services.WebService
    {/// <summary>
     /// Pull certificate record from ALRELIA database by passing in Certificate Number
     /// </summary>
     /// <param name="CertNumber">Certificate Number</param>
     /// <returns>Return object contains all information for a certificate</returns>
        [WebMethod]
        public string GetCertificateDetailFromDB(string CertNumber)
        {
            string strItems = "Cert Number,Front Card Image URL,Back Card Image URL" + Environment.NewLine;
            strItems = "Cert Number,Jewelry Image URL,PDF fIle URL,ShowHardRequestFlag" + Environment.NewLine;
            // Only this last assignment survives as the default. It is comma-separated, unlike the
            // semicolon-separated headers the branches write. The caller gets it unchanged, with
            // no data line, when no row matches.
            strItems = "Cert Number,LotNumber,CertPrintDate,shapecut,measurement,weight,color,clarity,CutGradeText,polish,Symmetry,Br_Grade_Text,opt_symmetry_text,HeartsGrade,ArrowsGrade,Lwratio,TotalDepthPC,TableSizePC,gridle,GirdleCondition,culet,CrownHeightPC,CrownAngle,PavilionDepthPC,PavilionAngle,fluorescence,ClarityGSInc,ClarityGsLoc,colortreatment,claritytreatment,ShowHardRequestFlag,comments,360URL,FullCertURL,PDFURL,TopImgURL,BottomImgURL,BrImgURL,SymImgURL,HeartImgURL,ArrowImgURL,SarinImgURL,InsImgURL,GPImgURL,UVVISImgURL,JWImageURL" + Environment.NewLine;
            // These are shared by the jewelry, HDS, Light Return and default branches, and each of
            // those sets both before using them. The Card branch leaves them empty.
            string jpgfrontimg = "";
            string pdffile = "";
            // The connection string comes from the DiamondIDv2 configuration entry. Open runs
            // before the try, so a failure to connect reaches the caller as an exception rather
            // than as the empty-string result, and the finally block does not run for it.
            SqlConnection Conn = new SqlConnection(ConfigurationManager.ConnectionStrings["DiamondIDv2"].ConnectionString);
            Conn.Open();
            try
            {
                var cmd = new SqlCommand();
                cmd.Connection = Conn;
                cmd.CommandType = System.Data.CommandType.Text;
                // The query returns at most one row whose certnumber or JewelryItem equals the
                // input. Ordering by CertPrintDate descending picks the most recently printed
                // record when several match.
                cmd.CommandText = @"SELECT top 1 *
                              FROM [GlobalDiamondGradeTable]
                              WHERE [certnumber] = @certnumber or [JewelryItem] = @JewelryItem
                              Order by [CertPrintDate] desc";
                // The same input is bound to both parameters, so one argument can be either a
                // certificate number or a jewelry item number.
                cmd.Parameters.Add(new SqlParameter("@certnumber", CertNumber));
                cmd.Parameters.Add(new SqlParameter("@JewelryItem", CertNumber));
                SqlDataReader dr = cmd.ExecuteReader();
                // Only the first row is read. With no match this block is skipped and the default
                // header is returned.
                if (dr.Read())
                {
                    // NULL CertType, Service and JewelryItem become n/a. The branch tests below
                    // compare these strings exactly, and Service.Contains is case-sensitive.
                    string CertType = (dr["CertType"] == DBNull.Value) ? "n/a" : (dr["CertType"].ToString());
                    int CID = 0;
                    try {
                        // A cid that int.Parse cannot read would throw. The inner catch turns that
                        // into 0, so this one column cannot abort the record.
                        CID = (dr["cid"] == DBNull.Value) ? 0 : int.Parse(dr["cid"].ToString());
                    }
                    catch (Exception) {
                        CID = 0;
                    }
                    string Service = (dr["service"] == DBNull.Value) ? "n/a" : (dr["service"].ToString());
                    string JewelryItem = (dr["JewelryItem"] == DBNull.Value) ? "n/a" : (dr["JewelryItem"].ToString());
                    // An empty JewelryItem is treated like NULL, so the jewelry branch test
                    // JewelryItem != "n/a" excludes it. Whitespace-only text is not caught here.
                    if (JewelryItem.Length == 0)
                    {
                        JewelryItem = "n/a";
                    }
                    // The date is reduced to the current culture's short date text. The jewelry
                    // branch parses this text again with DateTime.Parse to compare it with a fixed
                    // cutoff.
                    string CertPrintDate = (dr["CertPrintDate"] == DBNull.Value) ? "n/a" : (DateTime.Parse(dr["CertPrintDate"].ToString()).ToShortDateString());
                    // bool.Parse expects text such as True or False. Any other stored value
                    // throws, and the outer catch then returns an empty string for the whole call.
                    bool ShowHardCopyRequest = (dr["ShowHardCopyRequest"] == DBNull.Value) ? false : bool.Parse(dr["ShowHardCopyRequest"].ToString());
                    // On NULL this is empty rather than n/a, because the default branch only
                    // checks its length before building a lot-based image URL.
                    string LotNumber = (dr["LotNumber"] == DBNull.Value) ? "" : (dr["LotNumber"].ToString());
                    if (CertType == "Card")
                    {
                        // Card records get a three-column layout. Both card image URLs are built
                        // from the certificate number without any existence check.
                        strItems = "Cert Number;Front Card Image URL;Back Card Image URL" + Environment.NewLine;
                        strItems += CertNumber + ";http://media.certlab.example/GCALimages/Certs/ALRELIAByManCard" + CertNumber + "Front.jpg;http://media.certlab.example/GCALimages/Certs/ALRELIAByManCard" + CertNumber + "Back.jpg" + Environment.NewLine;
                    }
                    else if (JewelryItem != "n/a" &&
                                                        (CertType == "ALRELIA 5 Star(Lab Grown)" || CertType == "LabGrown Pair Cert" ||
                                                        (CertPrintDate != "n/a" && DateTime.Parse(CertPrintDate) < DateTime.Parse("2011-10-12") && Service != "Guaranteed Jewelry" && Service != "GX-Sarin-OLP" &&
                                                        Service != "Lab Grown Studs" && Service != "Lab Grown Earrings" && Service != "Lab Grown Bracelet" && Service != "Lab Grown Solitaire" && Service != "Lab Grown Necklace"
                                                        || (Service == "Lab Grown Wedding Band" && CID == 1648) || CertType == "Lab Grown Stuller" || CertType == "Lab Grown Made In USA" || Service == "Lab Grown Express" || Service == "Pre-Grade Color-Clarity" || Service.Contains("GX")
                                                        && CertType != "Guaranteed Light Return")
                                                        || CertType == "ALRELIA Mini" || CertType == "ALRELIA Express"))
                    {
                        // This branch needs a set JewelryItem and one more condition. That can be
                        // one of the two named lab-grown cert types, ALRELIA Mini or ALRELIA
                        // Express. Or, because && binds tighter than ||, it can be any one
                        // alternative of the inner group: a print date before the cutoff with
                        // Service outside the excluded list, Lab Grown Wedding Band with CID 1648,
                        // the Stuller or Made In USA cert types, the Express or Pre-Grade
                        // services, or a Service containing GX when CertType is not Guaranteed
                        // Light Return.
                        strItems = "Cert Number;Jewelry Image URL;PDF file URL;ShowHardRequestFlag" + Environment.NewLine;
                        strItems = strItems + CertNumber + ";";
                        // The jewelry item number is tried first as the file key.
                        jpgfrontimg = "http://media.certlab.example/ALRELIAImages/certs/ALRELIA" + JewelryItem + JPG_EXTENSION;
                        pdffile = "http://media.certlab.example/ALRELIAImages/certs/ALRELIA" + JewelryItem + ".pdf";
                        if (!ImageExists(jpgfrontimg))
                        {
                            // When ImageExists reports the jewelry-keyed image missing, the image
                            // and PDF both switch to the certificate number, so the two URLs share
                            // one key.
                            jpgfrontimg = "http://media.certlab.example/ALRELIAImages/certs/ALRELIA" + CertNumber + JPG_EXTENSION;
                            pdffile = "http://media.certlab.example/ALRELIAImages/certs/ALRELIA" + CertNumber + ".pdf";
                        }
                        // The hard-copy flag is the literal False here, whatever the
                        // ShowHardCopyRequest column holds.
                        strItems = strItems + jpgfrontimg + ";" + pdffile + ";" + "False" + Environment.NewLine;
                    }
                    else if (Service == "HDS Lab Grown Studs" || Service == "HDS Lab Grown Pendant" || Service == "HDS Lab Grown Earrings" || (Service == "Lab Grown Wedding Band" && CID == 1648))
                    {
                        // This has the same layout and key fallback as the previous branch, but
                        // the flag is True. The previous branch already takes Wedding Band with
                        // CID 1648 whenever JewelryItem is set, so that case matters here only
                        // when JewelryItem is n/a.
                        strItems = "Cert Number;Jewelry Image URL;PDF file URL;ShowHardRequestFlag" + Environment.NewLine;
                        strItems = strItems + CertNumber + ";";
                        jpgfrontimg = "http://media.certlab.example/ALRELIAImages/certs/ALRELIA" + JewelryItem + JPG_EXTENSION;
                        pdffile = "http://media.certlab.example/ALRELIAImages/certs/ALRELIA" + JewelryItem + ".pdf";
                        if (!ImageExists(jpgfrontimg))
                        {
                            jpgfrontimg = "http://media.certlab.example/ALRELIAImages/certs/ALRELIA" + CertNumber + JPG_EXTENSION;
                            pdffile = "http://media.certlab.example/ALRELIAImages/certs/ALRELIA" + CertNumber + ".pdf";
                        }
                        // Only the flag differs from the jewelry branch output.
                        strItems = strItems + jpgfrontimg + ";" + pdffile + ";" + "True" + Environment.NewLine;
                    }
                    else if (CertType == "Guaranteed Light Return")
                    {
                        // The Guaranteed Light Return layout drops color, clarity, polish and the
                        // hard-copy flag, and adds girdle percentage and lower half. The values
                        // appended at the end follow this header by position.
                        strItems = "Cert Number;CertPrintDate;shapecut;measurement;weight;CutGradeText;Br_Grade_Text;opt_symmetry_text;HeartsGrade;ArrowsGrade;TotalDepthPC;TableSizePC;CrownAngle;PavilionAngle;GirdlePC;Lower Half;FullCertURL;PDFURL;TopImgURL;BottomImgURL;BrImgURL;SymImgURL;HeartImgURL;ArrowImgURL;SarinImgURL;InsImgURL;GPImgURL" + Environment.NewLine;
                        string shapecut = (dr["shapecut"] == DBNull.Value) ? "n/a" : (dr["shapecut"].ToString());
                        // Text fields follow one pattern: NULL or whitespace-only becomes n/a, and
                        // any other value is passed through untrimmed because Trim is used only in
                        // the test.
                        if (shapecut.Trim().Length == 0)
                        {
                            shapecut = "n/a";
                        }
                        string length = (dr["length"] == DBNull.Value) ? "" : (dr["length"].ToString());
                        string width = (dr["width"] == DBNull.Value) ? "" : (dr["width"].ToString());
                        string dmsign = (dr["dmsign"] == DBNull.Value) ? "" : (dr["dmsign"].ToString());
                        string depth = (dr["depth"] == DBNull.Value) ? "" : (dr["depth"].ToString());
                        // Missing parts become empty strings, so the separators remain. Example:
                        // length 6.45, dmsign -, width 6.48 and depth 3.99 give "6.45 - 6.48 x
                        // 3.99".
                        string measurement = length + " " + dmsign + " " + width + " x " + depth;
                        if (measurement.Trim().Length == 0)
                        {
                            measurement = "n/a";
                        }
                        string weight = (dr["weight"] == DBNull.Value) ? "n/a" : (dr["weight"].ToString());
                        if (weight.Trim().Length == 0)
                        {
                            weight = "n/a";
                        }
                        string cutgradetext = (dr["CutGradeText"] == DBNull.Value) ? "n/a" : (dr["CutGradeText"].ToString());
                        if (cutgradetext.Trim().Length == 0)
                        {
                            cutgradetext = "n/a";
                        }
                        string Br_Grade_Text = (dr["Br_Grade_Text"] == DBNull.Value) ? "n/a" : (dr["Br_Grade_Text"].ToString());
                        if (Br_Grade_Text.Trim().Length == 0)
                        {
                            Br_Grade_Text = "n/a";
                        }
                        string opt_symmetry_text = (dr["opt_symmetry_text"] == DBNull.Value) ? "n/a" : (dr["opt_symmetry_text"].ToString());
                        if (opt_symmetry_text.Trim().Length == 0)
                        {
                            opt_symmetry_text = "n/a";
                        }
                        string HeartsGrade = (dr["HeartsGrade"] == DBNull.Value) ? "n/a" : (dr["HeartsGrade"].ToString());
                        if (HeartsGrade.Trim().Length == 0)
                        {
                            HeartsGrade = "n/a";
                        }
                        string ArrowsGrade = (dr["ArrowsGrade"] == DBNull.Value) ? "n/a" : (dr["ArrowsGrade"].ToString());
                        if (ArrowsGrade.Trim().Length == 0)
                        {
                            ArrowsGrade = "n/a";
                        }
                        string TotalDepthPC = (dr["TotalDepthPC"] == DBNull.Value) ? "n/a" : (dr["TotalDepthPC"].ToString());
                        if (TotalDepthPC.Trim().Length == 0)
                        {
                            TotalDepthPC = "n/a";
                        }
                        // A number is parsed only after the n/a check. Zero counts as missing.
                        // Other values keep one decimal, so 61.24 becomes 61.2%. Text that
                        // double.Parse cannot read throws, and the outer catch empties the whole
                        // result.
                        if (TotalDepthPC != "n/a")
                        {
                            double d = double.Parse(TotalDepthPC.Trim());
                            if (d == 0)
                            {
                                TotalDepthPC = "n/a";
                            }
                            else
                            {
                                TotalDepthPC = d.ToString("0.0") + "%";
                            }
                        }
                        string TableSizePC = (dr["TableSizePC"] == DBNull.Value) ? "n/a" : (dr["TableSizePC"].ToString());
                        if (TableSizePC.Trim().Length == 0)
                        {
                            TableSizePC = "n/a";
                        }
                        if (TableSizePC != "n/a")
                        {
                            double d = double.Parse(TableSizePC.Trim());
                            if (d == 0)
                            {
                                TableSizePC = "n/a";
                            }
                            else
                            {
                                // Table size becomes a whole percent through Convert.ToInt32,
                                // which rounds halves to the even neighbour: 57.6 gives 58% and
                                // 56.5 gives 56%.
                                TableSizePC = System.Convert.ToInt32(d).ToString() + "%";
                            }
                        }
                        string CrownAngle = (dr["CrownAngle"] == DBNull.Value) ? "n/a" : (dr["CrownAngle"].ToString());
                        if (CrownAngle.Trim().Length == 0)
                        {
                            CrownAngle = "n/a";
                        }
                        if (CrownAngle != "n/a")
                        {
                            double d = double.Parse(CrownAngle.Trim());
                            if (d == 0)
                            {
                                CrownAngle = "n/a";
                            }
                            else
                            {
                                // Angles use the same one-decimal format with a degree sign
                                // instead of a percent sign, so 34.5 becomes 34.5°.
                                CrownAngle = d.ToString("0.0") + "°";
                            }
                        }
                        string PavilionAngle = (dr["PavilionAngle"] == DBNull.Value) ? "n/a" : (dr["PavilionAngle"].ToString());
                        if (PavilionAngle.Trim().Length == 0)
                        {
                            PavilionAngle = "n/a";
                        }
                        if (PavilionAngle != "n/a")
                        {
                            double d = double.Parse(PavilionAngle.Trim());
                            if (d == 0)
                            {
                                PavilionAngle = "n/a";
                            }
                            else
                            {
                                PavilionAngle = d.ToString("0.0") + "°";
                            }
                        }
                        string GirdlePC = (dr["GirdlePC"] == DBNull.Value) ? "n/a" : (dr["GirdlePC"].ToString());
                        if (GirdlePC.Trim().Length == 0)
                        {
                            GirdlePC = "n/a";
                        }
                        if (GirdlePC != "n/a")
                        {
                            double d = double.Parse(GirdlePC.Trim());
                            if (d == 0)
                            {
                                GirdlePC = "n/a";
                            }
                            else
                            {
                                // Girdle percentage uses the same one-decimal percent format as
                                // total depth.
                                GirdlePC = d.ToString("0.0") + "%";
                            }
                        }
                        string LowerHalf = (dr["LowerHalf"] == DBNull.Value) ? "n/a" : (dr["LowerHalf"].ToString());
                        if (LowerHalf.Trim().Length == 0)
                        {
                            LowerHalf = "n/a";
                        }
                        if (LowerHalf != "n/a")
                        {
                            // Lower half is parsed as an int. A whole number such as 80 becomes
                            // 80%, but text with a decimal point, such as 77.5, throws and the
                            // call returns an empty string.
                            int d = int.Parse(LowerHalf.Trim());
                            if (d == 0)
                            {
                                LowerHalf = "n/a";
                            }
                            else
                            {
                                LowerHalf = d.ToString() + "%";
                            }
                        }
                        // The full certificate image and PDF are keyed by the certificate number
                        // only, with no existence check.
                        jpgfrontimg = "http://media.certlab.example/ALRELIAImages/certs/ALRELIA" + CertNumber + JPG_EXTENSION;
                        pdffile = "http://media.certlab.example/ALRELIAImages/certs/ALRELIA" + CertNumber + ".pdf";
                        // Each extra image is probed with ImageExists and replaced by an empty
                        // string when missing, so its column stays in place but is blank. The
                        // subfolder name and the file suffix use the same letters.
                        string topimg = "http://media.certlab.example/ALRELIAImages/certs/t/" + CertNumber + "t.jpg";
                        if (!ImageExists(topimg))
                        {
                            topimg = "";
                        }
                        string botimg = "http://media.certlab.example/ALRELIAImages/certs/b/" + CertNumber + "b.jpg";
                        if (!ImageExists(botimg))
                        {
                            botimg = "";
                        }
                        string arrowimg = "http://media.certlab.example/ALRELIAImages/certs/ar/" + CertNumber + "ar.jpg";
                        if (!ImageExists(arrowimg))
                        {
                            arrowimg = "";
                        }
                        string heartimg = "http://media.certlab.example/ALRELIAImages/certs/h/" + CertNumber + "h.jpg";
                        if (!ImageExists(heartimg))
                        {
                            heartimg = "";
                        }
                        string spreadimg = "http://media.certlab.example/ALRELIAImages/certs/br/" + CertNumber + "br.jpg";
                        if (!ImageExists(spreadimg))
                        {
                            spreadimg = "";
                        }
                        string symgramimg = "http://media.certlab.example/ALRELIAImages/certs/y/" + CertNumber + "y.jpg";
                        if (!ImageExists(symgramimg))
                        {
                            symgramimg = "";
                        }
                        string idealimg = "http://media.certlab.example/ALRELIAImages/certs/i/" + CertNumber + "i.jpg";
                        if (!ImageExists(idealimg))
                        {
                            idealimg = "";
                        }
                        string girdleimg = "http://media.certlab.example/ALRELIAImages/certs/g/" + CertNumber + "g.jpg";
                        if (!ImageExists(girdleimg))
                        {
                            girdleimg = "";
                        }
                        // The plot image is the only gif in the set. It fills the SarinImgURL
                        // column.
                        string plotimg = "http://media.certlab.example/ALRELIAImages/certs/p/" + CertNumber + "p.gif";
                        if (!ImageExists(plotimg))
                        {
                            plotimg = "";
                        }
                        // This order must mirror the header. The spread image goes under BrImgURL,
                        // symmetry under SymImgURL, plot under SarinImgURL, ideal under InsImgURL
                        // and girdle under GPImgURL.
                        strItems += CertNumber + ";" + CertPrintDate + ";" + shapecut + ";" + measurement + ";" + weight + ";"
                           + cutgradetext + ";" + Br_Grade_Text + ";" + opt_symmetry_text + ";" + HeartsGrade + ";" + ArrowsGrade + ";" + TotalDepthPC + ";" + TableSizePC
                           + ";" + CrownAngle + ";" + PavilionAngle + ";" + GirdlePC
                           + ";" + LowerHalf + ";" + jpgfrontimg + ";" + pdffile + ";" + topimg + ";" + botimg + ";" + spreadimg + ";" + symgramimg + ";" + heartimg + ";" + arrowimg + ";" + plotimg + ";" + idealimg + ";" + girdleimg + Environment.NewLine;
                    }
                    else
                    {
                        // Every record not matched above uses this widest layout. The values
                        // appended at the end follow this header exactly by position, so adding or
                        // moving a column means changing both strings together.
                        strItems = "Cert Number;CertPrintDate;shapecut;measurement;weight;color;clarity;CutGradeText;polish;Symmetry;Br_Grade_Text;opt_symmetry_text;HeartsGrade;ArrowsGrade;Lwratio;TotalDepthPC;TableSizePC;gridle;GirdleCondition;culet;CrownHeightPC;CrownAngle;PavilionDepthPC;PavilionAngle;fluorescence;ClarityGSInc;ClarityGsLoc;colortreatment;claritytreatment;ShowHardRequestFlag;360URL;360StillPhotoURL;FullCertURL;PDFURL;TopImgURL;BottomImgURL;BrImgURL;SymImgURL;HeartImgURL;ArrowImgURL;SarinImgURL;InsImgURL;GPImgURL;UVVISImgURL;JWImageURL;comments" + Environment.NewLine;
                        // The same NULL-or-blank to n/a rule used in the Light Return branch
                        // applies to each text field read below.
                        string shapecut = (dr["shapecut"] == DBNull.Value) ? "n/a" : (dr["shapecut"].ToString());
                        if (shapecut.Trim().Length == 0)
                        {
                            shapecut = "n/a";
                        }
                        string length = (dr["length"] == DBNull.Value) ? "" : (dr["length"].ToString());
                        string width = (dr["width"] == DBNull.Value) ? "" : (dr["width"].ToString());
                        string dmsign = (dr["dmsign"] == DBNull.Value) ? "" : (dr["dmsign"].ToString());
                        string depth = (dr["depth"] == DBNull.Value) ? "" : (dr["depth"].ToString());
                        // The measurement is built exactly as in the Light Return branch.
                        string measurement = length + " " + dmsign + " " + width + " x " + depth;
                        if (measurement.Trim().Length == 0)
                        {
                            measurement = "n/a";
                        }
                        string weight = (dr["weight"] == DBNull.Value) ? "n/a" : (dr["weight"].ToString());
                        if (weight.Trim().Length == 0)
                        {
                            weight = "n/a";
                        }
                        string color = (dr["color"] == DBNull.Value) ? "n/a" : (dr["color"].ToString());
                        if (color.Trim().Length == 0)
                        {
                            color = "n/a";
                        }
                        string clarity = (dr["clarity"] == DBNull.Value) ? "n/a" : (dr["clarity"].ToString());
                        if (clarity.Trim().Length == 0)
                        {
                            clarity = "n/a";
                        }
                        string cutgradetext = (dr["CutGradeText"] == DBNull.Value) ? "n/a" : (dr["CutGradeText"].ToString());
                        if (cutgradetext.Trim().Length == 0)
                        {
                            cutgradetext = "n/a";
                        }
                        string polish = (dr["polish"] == DBNull.Value) ? "n/a" : (dr["polish"].ToString());
                        if (polish.Trim().Length == 0)
                        {
                            polish = "n/a";
                        }
                        string Symmetry = (dr["SYMMETRY"] == DBNull.Value) ? "n/a" : (dr["SYMMETRY"].ToString());
                        if (Symmetry.Trim().Length == 0)
                        {
                            Symmetry = "n/a";
                        }
                        string Br_Grade_Text = (dr["Br_Grade_Text"] == DBNull.Value) ? "n/a" : (dr["Br_Grade_Text"].ToString());
                        if (Br_Grade_Text.Trim().Length == 0)
                        {
                            Br_Grade_Text = "n/a";
                        }
                        string opt_symmetry_text = (dr["opt_symmetry_text"] == DBNull.Value) ? "n/a" : (dr["opt_symmetry_text"].ToString());
                        if (opt_symmetry_text.Trim().Length == 0)
                        {
                            opt_symmetry_text = "n/a";
                        }
                        string HeartsGrade = (dr["HeartsGrade"] == DBNull.Value) ? "n/a" : (dr["HeartsGrade"].ToString());
                        if (HeartsGrade.Trim().Length == 0)
                        {
                            HeartsGrade = "n/a";
                        }
                        string ArrowsGrade = (dr["ArrowsGrade"] == DBNull.Value) ? "n/a" : (dr["ArrowsGrade"].ToString());
                        if (ArrowsGrade.Trim().Length == 0)
                        {
                            ArrowsGrade = "n/a";
                        }
                        string Lwratio = (dr["Lwratio"] == DBNull.Value) ? "n/a" : (dr["Lwratio"].ToString());
                        if (Lwratio.Trim().Length == 0)
                        {
                            Lwratio = "n/a";
                        }
                        if (Lwratio != "n/a")
                        {
                            // The length-to-width ratio is parsed only to detect zero. A nonzero
                            // value passes through as stored text, without the rounding or suffix
                            // that the percentages get.
                            double d = double.Parse(Lwratio.Trim());
                            if (d == 0)
                            {
                                Lwratio = "n/a";
                            }
                        }
                        string TotalDepthPC = (dr["TotalDepthPC"] == DBNull.Value) ? "n/a" : (dr["TotalDepthPC"].ToString());
                        if (TotalDepthPC.Trim().Length == 0)
                        {
                            TotalDepthPC = "n/a";
                        }

                        if (TotalDepthPC != "n/a")
                        {
                            // Total depth gets one decimal and a percent sign, and zero becomes
                            // n/a.
                            double d = double.Parse(TotalDepthPC.Trim());
                            if (d == 0)
                            {
                                TotalDepthPC = "n/a";
                            }
                            else
                            {
                                TotalDepthPC = d.ToString("0.0") + "%";
                            }
                        }
                        string TableSizePC = (dr["TableSizePC"] == DBNull.Value) ? "n/a" : (dr["TableSizePC"].ToString());
                        if (TableSizePC.Trim().Length == 0)
                        {
                            TableSizePC = "n/a";
                        }
                        if (TableSizePC != "n/a")
                        {
                            double d = double.Parse(TableSizePC.Trim());
                            if (d == 0)
                            {
                                TableSizePC = "n/a";
                            }
                            else
                            {
                                // This uses the same whole-percent rounding of table size as in
                                // the Light Return branch.
                                TableSizePC = System.Convert.ToInt32(d).ToString() + "%";
                            }
                        }
                        string gridle = (dr["gridle"] == DBNull.Value) ? "n/a" : (dr["gridle"].ToString());
                        if (gridle.Trim().Length == 0)
                        {
                            gridle = "n/a";
                        }
                        string GirdleCondition = (dr["GirdleCondition"] == DBNull.Value) ? "n/a" : (dr["GirdleCondition"].ToString());
                        // A stored <N/A> is folded into the same n/a used for blank values.
                        if (GirdleCondition.Trim().Length == 0 || GirdleCondition.Trim() == "<N/A>")
                        {
                            GirdleCondition = "n/a";
                        }
                        string culet = (dr["culet"] == DBNull.Value) ? "n/a" : (dr["culet"].ToString());
                        if (culet.Trim().Length == 0)
                        {
                            culet = "n/a";
                        }
                        string CrownHeightPC = (dr["CrownHeightPC"] == DBNull.Value) ? "n/a" : (dr["CrownHeightPC"].ToString());
                        if (CrownHeightPC.Trim().Length == 0)
                        {
                            CrownHeightPC = "n/a";
                        }
                        if (CrownHeightPC != "n/a")
                        {
                            // Crown height and pavilion depth use the one-decimal percent format.
                            // The crown and pavilion angles use a degree sign.
                            double d = double.Parse(CrownHeightPC.Trim());
                            if (d == 0)
                            {
                                CrownHeightPC = "n/a";
                            }
                            else
                            {
                                CrownHeightPC = d.ToString("0.0") + "%";
                            }
                        }
                        string CrownAngle = (dr["CrownAngle"] == DBNull.Value) ? "n/a" : (dr["CrownAngle"].ToString());
                        if (CrownAngle.Trim().Length == 0)
                        {
                            CrownAngle = "n/a";
                        }
                        if (CrownAngle != "n/a")
                        {
                            double d = double.Parse(CrownAngle.Trim());
                            if (d == 0)
                            {
                                CrownAngle = "n/a";
                            }
                            else
                            {
                                CrownAngle = d.ToString("0.0") + "°";
                            }
                        }
                        string PavilionDepthPC = (dr["PavilionDepthPC"] == DBNull.Value) ? "n/a" : (dr["PavilionDepthPC"].ToString());
                        if (PavilionDepthPC.Trim().Length == 0)
                        {
                            PavilionDepthPC = "n/a";
                        }
                        if (PavilionDepthPC != "n/a")
                        {
                            double d = double.Parse(PavilionDepthPC.Trim());
                            if (d == 0)
                            {
                                PavilionDepthPC = "n/a";
                            }
                            else
                            {
                                PavilionDepthPC = d.ToString("0.0") + "%";
                            }
                        }
                        string PavilionAngle = (dr["PavilionAngle"] == DBNull.Value) ? "n/a" : (dr["PavilionAngle"].ToString());
                        if (PavilionAngle.Trim().Length == 0)
                        {
                            PavilionAngle = "n/a";
                        }
                        if (PavilionAngle != "n/a")
                        {
                            double d = double.Parse(PavilionAngle.Trim());
                            if (d == 0)
                            {
                                PavilionAngle = "n/a";
                            }
                            else
                            {
                                PavilionAngle = d.ToString("0.0") + "°";
                            }
                        }
                        string fluorescence = (dr["fluorescence"] == DBNull.Value) ? "n/a" : (dr["fluorescence"].ToString());
                        if (fluorescence.Trim().Length == 0)
                        {
                            fluorescence = "n/a";
                        }
                        string ClarityGSInc = dr["ClarityGSInc"] == (DBNull.Value) ? "n/a" : (dr["ClarityGSInc"].ToString());
                        if (ClarityGSInc.Trim().Length == 0)
                        {
                            ClarityGSInc = "n/a";
                        }
                        else
                        {
                            // Inclusion lists get spacing around separators. For example,
                            // "Cloud,Feather/Pinpoint" becomes "Cloud, Feather / Pinpoint".
                            ClarityGSInc = ClarityGSInc.Replace(",", ", ").Replace("/", " / ");
                        }
                        string ClarityGsLoc = dr["ClarityGsLoc"] == (DBNull.Value) ? "n/a" : (dr["ClarityGsLoc"].ToString());
                        if (ClarityGsLoc.Trim().Length == 0)
                        {
                            ClarityGsLoc = "n/a";
                        }
                        else
                        {
                            // Inclusion locations get the same spacing as the inclusion list
                            // above.
                            ClarityGsLoc = ClarityGsLoc.Replace(",", ", ").Replace("/", " / ");
                        }
                        string colortreatment = (dr["colortreatment"] == DBNull.Value) ? "n/a" : (dr["colortreatment"].ToString());
                        if (colortreatment.Trim().Length == 0)
                        {
                            colortreatment = "n/a";
                        }
                        string claritytreatment = (dr["claritytreatment"] == DBNull.Value) ? "n/a" : (dr["claritytreatment"].ToString());
                        if (claritytreatment.Trim().Length == 0)
                        {
                            claritytreatment = "n/a";
                        }
                        // Semicolons separate fields and a newline ends the data line, so embedded
                        // ones would shift or split the row. Only Environment.NewLine sequences
                        // are removed, and semicolons become spaces. Comments is also the last
                        // column.
                        string comments = (dr["comments"] == DBNull.Value) ? "n/a" : (dr["comments"].ToString().Replace(Environment.NewLine, "").Replace(";", " "));
                        if (comments.Trim().Length == 0)
                        {
                            comments = "n/a";
                        }
                        string ReportNumber = (dr["ReportNumber"] == DBNull.Value) ? "n/a" : (dr["ReportNumber"].ToString());
                        if (ReportNumber.Trim().Length == 0)
                        {
                            ReportNumber = "n/a";
                        }

                        string reportissuer = (dr["ReportIssuer"] == DBNull.Value) ? "n/a" : (dr["ReportIssuer"].ToString());
                        if (reportissuer.Trim().Length == 0)
                        {
                            reportissuer = "n/a";
                        }

                        string gemstonespecies = (dr["GemstoneSpecies"] == DBNull.Value) ? "n/a" : (dr["GemstoneSpecies"].ToString());
                        if (gemstonespecies.Trim().Length == 0)
                        {
                            gemstonespecies = "n/a";
                        }

                        string gemcolor = (dr["GemColor"] == DBNull.Value) ? "n/a" : (dr["GemColor"].ToString());
                        if (gemcolor.Trim().Length == 0)
                        {
                            gemcolor = "n/a";
                        }
                        string gemtreatment = (dr["GemTreatment"] == DBNull.Value) ? "n/a" : (dr["GemTreatment"].ToString());
                        if (gemtreatment.Trim().Length == 0)
                        {
                            gemtreatment = "n/a";
                        }

                        string ShowHardCopyRequestString = "False";
                        // The flag is True when Service contains HDS, when the ShowHardCopyRequest
                        // column is true, or when CID is 1648. The else branch only restates the
                        // initial False.
                        if (Service.Contains("HDS") || ShowHardCopyRequest || CID == 1648)
                        {
                            ShowHardCopyRequestString = "True";
                        }
                        else
                        {
                            ShowHardCopyRequestString = "False";
                        }
                        // As in the Light Return branch, the full certificate image and PDF use
                        // the certificate number and are not checked.
                        jpgfrontimg = "http://media.certlab.example/ALRELIAImages/certs/ALRELIA" + CertNumber + JPG_EXTENSION;
                        pdffile = "http://media.certlab.example/ALRELIAImages/certs/ALRELIA" + CertNumber + ".pdf";
                        // These image probes match the Light Return branch and blank any image
                        // that ImageExists does not find.
                        string topimg = "http://media.certlab.example/ALRELIAImages/certs/t/" + CertNumber + "t.jpg";
                        if (!ImageExists(topimg))
                        {
                            topimg = "";
                        }
                        string botimg = "http://media.certlab.example/ALRELIAImages/certs/b/" + CertNumber + "b.jpg";
                        if (!ImageExists(botimg))
                        {
                            botimg = "";
                        }
                        string arrowimg = "http://media.certlab.example/ALRELIAImages/certs/ar/" + CertNumber + "ar.jpg";
                        if (!ImageExists(arrowimg))
                        {
                            arrowimg = "";
                        }
                        string heartimg = "http://media.certlab.example/ALRELIAImages/certs/h/" + CertNumber + "h.jpg";
                        if (!ImageExists(heartimg))
                        {
                            heartimg = "";
                        }
                        string spreadimg = "http://media.certlab.example/ALRELIAImages/certs/br/" + CertNumber + "br.jpg";
                        if (!ImageExists(spreadimg))
                        {
                            spreadimg = "";
                        }
                        string symgramimg = "http://media.certlab.example/ALRELIAImages/certs/y/" + CertNumber + "y.jpg";
                        if (!ImageExists(symgramimg))
                        {
                            symgramimg = "";
                        }
                        string idealimg = "http://media.certlab.example/ALRELIAImages/certs/i/" + CertNumber + "i.jpg";
                        if (!ImageExists(idealimg))
                        {
                            idealimg = "";
                        }
                        string girdleimg = "http://media.certlab.example/ALRELIAImages/certs/g/" + CertNumber + "g.jpg";
                        if (!ImageExists(girdleimg))
                        {
                            girdleimg = "";
                        }
                        string plotimg = "http://media.certlab.example/ALRELIAImages/certs/p/" + CertNumber + "p.gif";
                        if (!ImageExists(plotimg))
                        {
                            plotimg = "";
                        }
                        // The UV-VIS graph is a png in its own folder and fills the UVVISImgURL
                        // column.
                        string uvvisimg = "http://media.certlab.example/ALRELIAImages/certs/UV-VIS/" + CertNumber + ".png";
                        if (!ImageExists(uvvisimg))
                        {
                            uvvisimg = "";
                        }
                        // The presence of 0.json in the certificate's imaged folder serves as the
                        // test. When it is found, the output is a viewer page link carrying the
                        // certificate number and btn=1, not the json file itself.
                        string is360Img = "http://media.certlab.example/GCALimages/Certs/imaged/" + CertNumber + "/0.json";
                        if (ImageExists(is360Img))
                        {
                            is360Img = "http://media.certlab.example/GCALimages/Certs/Vision360.html?d=" + CertNumber + "&btn=1";
                        }
                        else
                        {
                            is360Img = "";
                        }
                        // A still photo that is found keeps its URL. The empty if-branch means
                        // only the missing case changes the value.
                        string still360Img = "http://media.certlab.example/GCALimages/Certs/imaged/" + CertNumber + "/still.jpg";
                        if (ImageExists(still360Img))
                        {

                        }
                        else
                        {
                            still360Img = "";
                        }

                        string jwimageurl = "";
                        // A lot image URL is produced only for Semi-Mount services with a
                        // non-empty LotNumber. It is keyed by the lot and not checked with
                        // ImageExists.
                        if (Service.Contains("Semi-Mount") && LotNumber.Length > 0)
                        {
                            jwimageurl = "http://media.certlab.example/ALRELIAImages/certs/" + LotNumber + JPG_EXTENSION;
                        }

                        // Hearts and arrows data is kept only when CertType contains H&A. For
                        // other types both grades and both images become empty strings, not n/a,
                        // even though they were read and probed above.
                        if (!CertType.Contains("H&A"))
                        {
                            arrowimg = "";
                            heartimg = "";
                            HeartsGrade = "";
                            ArrowsGrade = "";
                        }
                        // The values line up by position with the 46 header names.
                        // ShowHardCopyRequestString fills ShowHardRequestFlag, is360Img fills
                        // 360URL, still360Img fills 360StillPhotoURL, and jwimageurl fills
                        // JWImageURL.
                        strItems += CertNumber + ";" + CertPrintDate + ";" + shapecut + ";" + measurement + ";" + weight + ";" + color + ";" + clarity + ";" + cutgradetext + ";" + polish + ";"
                        + Symmetry + ";" + Br_Grade_Text + ";" + opt_symmetry_text + ";" + HeartsGrade + ";"
                        + ArrowsGrade + ";" + Lwratio + ";" + TotalDepthPC + ";" + TableSizePC + ";" + gridle + ";" + GirdleCondition + ";"
                        + culet + ";" + CrownHeightPC + ";" + CrownAngle + ";" + PavilionDepthPC + ";" + PavilionAngle + ";" + fluorescence + ";" + ClarityGSInc + ";" + ClarityGsLoc
                        + ";" + colortreatment + ";" + claritytreatment + ";" + ShowHardCopyRequestString + ";" + is360Img + ";" + still360Img + ";" + jpgfrontimg + ";" + pdffile + ";" + topimg + ";" + botimg + ";" + spreadimg + ";" + symgramimg + ";" + heartimg + ";" + arrowimg + ";" + plotimg + ";"
                        + idealimg + ";" + girdleimg + ";" + uvvisimg + ";" + jwimageurl + ";" + comments + Environment.NewLine;
                    }
                }
                // This runs only when nothing above threw. On the error path the reader is left to
                // the connection close in finally.
                dr.Close();
    }
            catch (Exception)
            {
                    // Any exception after the connection opens discards the partial output,
                    // including parse failures in the formatting code. The caller gets an empty
                    // string, with no message saying which step failed.
                    strItems = "";
            }
            finally
            {
                // This runs whether the query and formatting succeeded or threw.
                Conn.Close();
                
            }
            // The result is a header line plus at most one data line, each ended by
            // Environment.NewLine. It is the bare default header when nothing matched and empty
            // after an error.
            return strItems;
        }
    }
}
