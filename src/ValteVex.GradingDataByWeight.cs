/*
 * Looks up one graded stone by certificate number and exact weight, and returns it as CSV text: a
 * fixed header line, then at most one data line. The web method opens a connection and runs a
 * parameterised query. It copies the first matching row's columns into local strings with commas,
 * double quotes and surrounding whitespace removed. It then joins 24 of those values with a series
 * of image links built from the certificate number. A check for a file on the server's local disk
 * decides whether the last column, the 360 video link, is added; when no row matches, the caller
 * gets only the header line.
 */
namespace ValteVex
{
    using System;
    using System.Configuration;
    using System.Web.Services;
    using System.Data.SqlClient;
    using System.Data;
    using System.IO;

    public partial class ValteVex : System.Web.Services.WebService
    {

        /// <summary>
        /// Returns a string rather than a file, with each line ended by Environment.NewLine. The
        /// Weight argument is both a filter and the value printed in the Weight column; the table's
        /// weight column appears only in the WHERE clause and is never read back.
        /// </summary>
        [WebMethod]
        public string GetALRELIAGradingDataNew(string CertNumber, double Weight)
        {
            // The header names 35 columns. The data line fills the first 24 from the query and the
            // rest from links derived from the certificate number, so its order must change in
            // step with this header.
            string result = "Ref No.,Cert No.,Weight,Shape,Length,Width,Depth,Depth%,Table%,Crown Ang.,Pav. Ang.,Girdle,Culet,Polish,Sym,Opt Sym,Opt Br,Color,Fluorescence,Clarity,Cut Grade,Heart,Arrow,Cert Comment,CertLink,GemprintImageLink,SarinImageLink,InscriptionImageLink,TopImageLink,BottomImageLink,BrilImageLink,SymImageLink,HeartImageLink,ArrowImageLink,360Video" + Environment.NewLine;
            using SqlConnection MyConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["DiamondIDv2"].ConnectionString);
            // The using declaration above disposes this connection when the method exits,
            // including when a later step throws.
            MyConnection.Open();
            SqlCommand Command = new SqlCommand();
            Command.Connection = MyConnection;
            Command.CommandType = CommandType.Text;
            // Both filters are equalities, so the weight must match the stored value exactly; for
            // example, a call with 1.0 does not find a row stored as 1.005.
            Command.CommandText = @"SELECT [LotNumber]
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
                                Where [certnumber] = @certnumber and [weight] = @weight";
            // The parameters keep the certificate number and weight out of the SQL text, and their
            // SQL types are inferred from the .NET values, a string and a double.
            Command.Parameters.Add(new SqlParameter("@certnumber", CertNumber));
            Command.Parameters.Add(new SqlParameter("@weight", Weight));

            SqlDataReader dr = Command.ExecuteReader();
            // Each field starts as an empty string, which is also what it holds when its column is
            // NULL. These locals are only read inside the Read branch, so with no matching row
            // none of them reaches the output.
            string LotNumber = "";
            string certnumber = "";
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
            // Only the first returned row is used, and any further rows with the same certificate
            // number and weight are ignored.
            if (dr.Read())
            {
                // Every field follows the same pattern: NULL becomes empty, and otherwise commas
                // and double quotes are removed and whitespace trimmed, so the value cannot split
                // or quote a CSV column. For example, " Thin, Medium " becomes "Thin Medium". Line
                // breaks are left in every field except comments.
                LotNumber = dr["LotNumber"] == DBNull.Value ? "" : dr["LotNumber"].ToString().Replace(",", "").Replace("\"", "").Trim();
                certnumber = dr["certnumber"] == DBNull.Value ? "" : dr["certnumber"].ToString().Replace(",", "").Replace("\"", "").Trim();
                shapecut = dr["shapecut"] == DBNull.Value ? "" : dr["shapecut"].ToString().Replace(",", "").Replace("\"", "").Trim();
                length = dr["length"] == DBNull.Value ? "" : dr["length"].ToString().Replace(",", "").Replace("\"", "").Trim();
                width = dr["width"] == DBNull.Value ? "" : dr["width"].ToString().Replace(",", "").Replace("\"", "").Trim();
                depth = dr["depth"] == DBNull.Value ? "" : dr["depth"].ToString().Replace(",", "").Replace("\"", "").Trim();
                TotalDepthPC = dr["TotalDepthPC"] == DBNull.Value ? "" : dr["TotalDepthPC"].ToString().Replace(",", "").Replace("\"", "").Trim();
                TableSizePC = dr["TableSizePC"] == DBNull.Value ? "" : dr["TableSizePC"].ToString().Replace(",", "").Replace("\"", "").Trim();
                CrownAngle = dr["CrownAngle"] == DBNull.Value ? "" : dr["CrownAngle"].ToString().Replace(",", "").Replace("\"", "").Trim();
                PavilionAngle = dr["PavilionAngle"] == DBNull.Value ? "" : dr["PavilionAngle"].ToString().Replace(",", "").Replace("\"", "").Trim();
                gridle = dr["gridle"] == DBNull.Value ? "" : dr["gridle"].ToString().Replace(",", "").Replace("\"", "").Trim();
                culet = dr["culet"] == DBNull.Value ? "" : dr["culet"].ToString().Replace(",", "").Replace("\"", "").Trim();
                Prop_Grade = dr["Prop_Grade"] == DBNull.Value ? "" : dr["Prop_Grade"].ToString().Replace(",", "").Replace("\"", "").Trim();
                polish = dr["polish"] == DBNull.Value ? "" : dr["polish"].ToString().Replace(",", "").Replace("\"", "").Trim();
                Symmetry = dr["Symmetry"] == DBNull.Value ? "" : dr["Symmetry"].ToString().Replace(",", "").Replace("\"", "").Trim();
                Finish_Grade = dr["Finish_Grade"] == DBNull.Value ? "" : dr["Finish_Grade"].ToString().Replace(",", "").Replace("\"", "").Trim();
                opt_symmetry_text = dr["opt_symmetry_text"] == DBNull.Value ? "" : dr["opt_symmetry_text"].ToString().Replace(",", "").Replace("\"", "").Trim();
                Opt_Br_PC = dr["Opt_Br_PC"] == DBNull.Value ? "" : dr["Opt_Br_PC"].ToString().Replace(",", "").Replace("\"", "").Trim();
                Br_Grade_Text = dr["Br_Grade_Text"] == DBNull.Value ? "" : dr["Br_Grade_Text"].ToString().Replace(",", "").Replace("\"", "").Trim();
                LP_Grade = dr["LP_Grade"] == DBNull.Value ? "" : dr["LP_Grade"].ToString().Replace(",", "").Replace("\"", "").Trim();
                color = dr["color"] == DBNull.Value ? "" : dr["color"].ToString().Replace(",", "").Replace("\"", "").Trim();
                fluorescence = dr["fluorescence"] == DBNull.Value ? "" : dr["fluorescence"].ToString().Replace(",", "").Replace("\"", "").Trim();
                clarity = dr["clarity"] == DBNull.Value ? "" : dr["clarity"].ToString().Replace(",", "").Replace("\"", "").Trim();
                CutGradeText = dr["CutGradeText"] == DBNull.Value ? "" : dr["CutGradeText"].ToString().Replace(",", "").Replace("\"", "").Trim();
                HeartsGrade = dr["HeartsGrade"] == DBNull.Value ? "" : dr["HeartsGrade"].ToString().Replace(",", "").Replace("\"", "").Trim();
                ArrowsGrade = dr["ArrowsGrade"] == DBNull.Value ? "" : dr["ArrowsGrade"].ToString().Replace(",", "").Replace("\"", "").Trim();
                // Commas, quotes and line breaks are removed, as in the other fields, so the record
                // stays on a single CSV line and in its columns.
                comments = dr["comments"] == DBNull.Value ? "" : dr["comments"].ToString().Replace(",", "").Replace("\"", "").Replace("\r", "").Replace("\n", "").Trim();
                // The hearts and arrows grades are kept only as a pair, and only when both are
                // exactly "Excellent", compared case-sensitively. Hearts "Excellent" with Arrows
                // "Very Good" blanks both columns, and so does a NULL in either one, since it has
                // already become an empty string.
                if (HeartsGrade != "Excellent" || ArrowsGrade != "Excellent")
                {
                    HeartsGrade = "";
                    ArrowsGrade = "";
                }
                // The check uses the sanitised certificate number against a folder on the server's
                // own disk, while the link written out points at the media host, so both places
                // need the same file names for the link to resolve. An empty certnumber makes the
                // check look for a file named ".html".
                if (System.IO.File.Exists("C:\\Websites\\ALRELIAImages\\GCALimages\\Certs\\360\\" + certnumber + ".html"))
                {
                    // The Weight column is the argument formatted with two decimals, so 1.5 is
                    // written as 1.50. After the comments field come ten image links, each built
                    // by putting the certificate number into a fixed path with its own suffix.
                    // This branch then adds the 360 video link as the 35th value.
                    result += LotNumber + "," + certnumber + "," + Weight.ToString("0.00") + "," + shapecut + "," + length + "," + width
                        + "," + depth + "," + TotalDepthPC + "," + TableSizePC + "," + CrownAngle + "," + PavilionAngle + "," + gridle + "," + culet + "," + polish + "," + Symmetry + "," + opt_symmetry_text + "," + Br_Grade_Text
                        + "," + color + "," + fluorescence + "," + clarity + "," + CutGradeText + "," + HeartsGrade + "," + ArrowsGrade + "," + comments
                        + ",http://media.gradingphotos.example/GCALimages/Certs/ALRELIA" + certnumber + ".jpg,http://media.gradingphotos.example/ALRELIAImages/certs/g/" + certnumber + "g.jpg,http://media.gradingphotos.example/ALRELIAImages/certs/p/" + certnumber + "p.gif,http://media.gradingphotos.example/ALRELIAImages/certs/i/" + certnumber + "i.jpg,http://media.gradingphotos.example/GCALimages/Certs/t/" + certnumber + "t.jpg,http://media.gradingphotos.example/GCALimages/Certs/b/" + certnumber + "b.jpg,http://media.gradingphotos.example/GCALimages/Certs/br/" + certnumber + "br.jpg,http://media.gradingphotos.example/GCALimages/Certs/y/" + certnumber + "y.jpg,http://media.gradingphotos.example/GCALimages/Certs/h/" + certnumber + "h.jpg,http://media.gradingphotos.example/GCALimages/Certs/ar/" + certnumber + "ar.jpg,http://media.gradingphotos.example/GCALimages/Certs/360/" + certnumber + ".html" + Environment.NewLine;
                }       
                else
                {
                    // Same line as above but without the 360 video link, so it ends after the
                    // arrow image link with 34 values against the header's 35 columns.
                    result += LotNumber + "," + certnumber + "," + Weight.ToString("0.00") + "," + shapecut + "," + length + "," + width
                        + "," + depth + "," + TotalDepthPC + "," + TableSizePC + "," + CrownAngle + "," + PavilionAngle + "," + gridle + "," + culet + "," + polish + "," + Symmetry + "," + opt_symmetry_text + "," + Br_Grade_Text
                        + "," + color + "," + fluorescence + "," + clarity + "," + CutGradeText + "," + HeartsGrade + "," + ArrowsGrade + "," + comments
                        + ",http://media.gradingphotos.example/GCALimages/Certs/ALRELIA" + certnumber + ".jpg,http://media.gradingphotos.example/ALRELIAImages/certs/g/" + certnumber + "g.jpg,http://media.gradingphotos.example/ALRELIAImages/certs/p/" + certnumber + "p.gif,http://media.gradingphotos.example/ALRELIAImages/certs/i/" + certnumber + "i.jpg,http://media.gradingphotos.example/GCALimages/Certs/t/" + certnumber + "t.jpg,http://media.gradingphotos.example/GCALimages/Certs/b/" + certnumber + "b.jpg,http://media.gradingphotos.example/GCALimages/Certs/br/" + certnumber + "br.jpg,http://media.gradingphotos.example/GCALimages/Certs/y/" + certnumber + "y.jpg,http://media.gradingphotos.example/GCALimages/Certs/h/" + certnumber + "h.jpg,http://media.gradingphotos.example/GCALimages/Certs/ar/" + certnumber + "ar.jpg" + Environment.NewLine;
                }
            }
            // The reader is closed before the connection, and the result holds the header plus at
            // most one record.
            dr.Close();
            MyConnection.Close();
            return result;
        }
    }
}
