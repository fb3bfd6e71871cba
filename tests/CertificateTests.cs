/*
 * Checks the certificate services of the DiamondIDv2 database. Each test clears the graded-stone
 * table and the grading-data log, inserts rows through Cert, and reads a service's answer back
 * through Post, or through Soap for the header-carrying call. Every row gets the same
 * measurements, grades and gemstone fields, so rows differ only in the values Cert takes as
 * arguments. Detail answers are semicolon-separated while grading and report answers are
 * comma-separated, and several tests check that a comment with commas, quotes and a line feed
 * keeps its row on one line and in its columns.
 */
using System.Linq;
using Xunit;
using static ValteVex.Tests.Host;

namespace ValteVex.Tests
{
    public class CertificateTests
    {
        /// <summary>
        /// Database name passed to Sql and Query for every certificate table.
        /// </summary>
        const string DI = "DiamondIDv2";

        static void Cert(string certnumber, string printDate, string certType = "Diamond", string service = "Grading", string jewelryItem = "", int cid = 12, string weight = "1.01",
            string hearts = "Excellent", string arrows = "Excellent", string optSymmetry = "Ideal", string barcode = "")
        {
            Sql(DI, @"INSERT INTO GlobalDiamondGradeTable (certnumber, JewelryItem, CertPrintDate, CertType, cid, service, ShowHardCopyRequest, LotNumber, barcode, shapecut, length, width,
                dmsign, depth, weight, color, clarity, CutGradeText, polish, Symmetry, Br_Grade_Text, opt_symmetry_text, HeartsGrade, ArrowsGrade, Lwratio, TotalDepthPC, TableSizePC,
                gridle, GirdleCondition, GirdlePC, LowerHalf, culet, CrownHeightPC, CrownAngle, PavilionDepthPC, PavilionAngle, fluorescence, ClarityGSInc, ClarityGsLoc, comments,
                GemstoneSpecies, GemColor, GemTreatment, GemAttribute, GemValue, GemVariety)
                VALUES (@p0, @p1, @p2::timestamp, @p3, @p4, @p5, false, 'L-' || @p0, @p9, 'Round Brilliant', '6.50', '6.53', '-', '4.02', @p6::numeric, 'E', 'VS1', 'Excellent',
                'Excellent', 'Very Good', 'Superior', @p10, @p7, @p8, '1.00', '61.84', '56.5', 'Medium', 'Faceted', '3.2', '77', 'None', '15.2', '34.56', '43.1', '40.8', 'None',
                'Crystal,Feather/Cloud', 'Table', 'Laser ' || @p0, 'Corundum', 'Blue', 'Heated', 'Geographic Origin', 'Sri Lanka', 'Sapphire')",
                certnumber, jewelryItem, printDate, certType, cid, service, weight, hearts, arrows, barcode, optSymmetry);
        }

        /// <summary>A comment with a comma, quotes and a bare line feed.</summary>
        static void CommaComment(string certnumber) => Sql(DI, "UPDATE GlobalDiamondGradeTable SET comments = @p0 WHERE certnumber = @p1", "Laser, \"A\"\nB", certnumber);

        /// <summary>
        /// Empties the log as well, so log rows from other tests never show in a later log query.
        /// </summary>
        static void Clear() => Sql(DI, "DELETE FROM GlobalDiamondGradeTable; DELETE FROM GetALRELIAGradingDataLog");

        [Fact]
        public void CertificateDetailTakesTheLatestRowInTheFullLayout()
        {
            Clear();
            Cert("1001", "2014-01-01", certType: "Card");
            Cert("1001", "2015-03-01", certType: "Diamond H&A");
            // Two rows share certificate 1001, and the detail uses the 2015 Diamond H&A row rather
            // than the 2014 Card row.
            string[] lines = Lines(Post("GetCertificateDetailFromDB", ("CertNumber", "1001")));
            Assert.StartsWith("Cert Number;CertPrintDate;shapecut;measurement;weight;color;clarity;", lines[0]);
            Assert.Equal(lines[0].Split(';').Length, lines[1].Split(';').Length);
            // Length, width and depth join as 6.50 - 6.53 x 4.02; 61.84 shows as 61.8%, 56.5 as
            // 56% and 34.56 as 34.6°, and the inclusions gain spaces around their separators.
            Assert.StartsWith("1001;3/1/2015;Round Brilliant;6.50 - 6.53 x 4.02;1.01;E;VS1;Excellent;Excellent;Very Good;Superior;Ideal;Excellent;Excellent;1.00;61.8%;56%;Medium;Faceted;None;15.2%;34.6°;43.1%;40.8°;None;Crystal, Feather / Cloud;Table;", lines[1]);
            Assert.EndsWith(";Laser 1001", lines[1]);
        }

        [Fact]
        public void CertificateDetailLayoutChoice()
        {
            Clear();
            Cert("C1", "2015-03-01", certType: "Card");
            Cert("M1", "2015-03-01", certType: "ALRELIA Mini", jewelryItem: "J77");
            Cert("S1", "2015-03-01", service: "HDS Lab Grown Studs");
            Cert("G1", "2015-03-01", certType: "Guaranteed Light Return");
            Cert("P1", "2015-03-01", certType: "Diamond");
            // A Card gets a three-column layout of front and back image addresses, each built from
            // the certificate number.
            Assert.Equal(new[] { "Cert Number;Front Card Image URL;Back Card Image URL",
                "C1;http://media.certlab.example/GCALimages/Certs/ALRELIAByManCardC1Front.jpg;http://media.certlab.example/GCALimages/Certs/ALRELIAByManCardC1Back.jpg" },
                Lines(Post("GetCertificateDetailFromDB", ("CertNumber", "C1"))));
            // Found by its jewelry item; no image reachable here, so the certificate-number names are used.
            Assert.Equal(new[] { "Cert Number;Jewelry Image URL;PDF file URL;ShowHardRequestFlag",
                "J77;http://media.certlab.example/ALRELIAImages/certs/ALRELIAJ77.jpg;http://media.certlab.example/ALRELIAImages/certs/ALRELIAJ77.pdf;False" },
                Lines(Post("GetCertificateDetailFromDB", ("CertNumber", "J77"))));
            // The lab-grown studs service gets the jewelry layout under its own certificate number
            // and ends True, although its row was inserted with ShowHardCopyRequest false.
            Assert.EndsWith("ALRELIAS1.pdf;True", Lines(Post("GetCertificateDetailFromDB", ("CertNumber", "S1")))[1]);
            string[] glr = Lines(Post("GetCertificateDetailFromDB", ("CertNumber", "G1")));
            Assert.StartsWith("Cert Number;CertPrintDate;shapecut;measurement;weight;CutGradeText;Br_Grade_Text;", glr[0]);
            // The Guaranteed Light Return layout has no color or clarity and ends with girdle 3.2%
            // and lower half 77%.
            Assert.StartsWith("G1;3/1/2015;Round Brilliant;6.50 - 6.53 x 4.02;1.01;Excellent;Superior;Ideal;Excellent;Excellent;61.8%;56%;34.6°;40.8°;3.2%;77%;", glr[1]);
            // Hearts and arrows are shown only for H&A certificates.
            Assert.StartsWith("P1;3/1/2015;Round Brilliant;6.50 - 6.53 x 4.02;1.01;E;VS1;Excellent;Excellent;Very Good;Superior;Ideal;;;1.00;",
                Lines(Post("GetCertificateDetailFromDB", ("CertNumber", "P1")))[1]);
            // An unknown number answers the header line alone.
            Assert.Single(Lines(Post("GetCertificateDetailFromDB", ("CertNumber", "NONE"))));
        }

        const string GradingHeader = "Ref No.,Cert No.,Weight,Shape,Length,Width,Depth,Depth%,Table%,Crown Ang.,Pav. Ang.,Girdle,Culet,Polish,Sym,Opt Sym,Opt Br,Color,Fluorescence,Clarity,Cut Grade,Heart,Arrow,Cert Comment,";

        [Fact]
        public void GradingDataLogsTheSoapHeaderUserAndAnswersTheCertificate()
        {
            Clear();
            Cert("1001", "2015-03-01");
            string answer = Soap("GetALRELIAGradingData", "<AuthSoapHd xmlns=\"http://gemmarket.example/\"><UserName>alice</UserName><Password>secret</Password></AuthSoapHd>",
                "<CertNumber>1001</CertNumber>");
            // The row begins with LotNumber L-1001 as Ref No. and keeps the stored 61.84 and 34.56
            // unrounded, unlike the detail layout.
            Assert.Contains("L-1001,1001,1.01,Round Brilliant,6.50,6.53,4.02,61.84,56.5,34.56,40.8,Medium,None,Excellent,Very Good,Ideal,Superior,E,None,VS1,Excellent,Excellent,Excellent,Laser 1001,", answer);
            // A form POST carries no header: it still answers, and its log row has no user.
            Assert.StartsWith(GradingHeader, Post("GetALRELIAGradingData", ("CertNumber", "1002")));
            // Both calls are logged in order, 1002 included although no certificate has that
            // number; the SOAP call's row records the header's user name.
            var log = Query(DI, "SELECT RequestUser, QueryCertNo FROM GetALRELIAGradingDataLog ORDER BY RecID");
            Assert.Equal(new[] { "alice|1001", "|1002" }, log.Select(r => r[0] + "|" + r[1]));
        }

        [Fact]
        public void GradingDataShowsHeartsAndArrowsOnlyAsAnExcellentPair()
        {
            Clear();
            Cert("1003", "2015-03-01", arrows: "Very Good");
            string[] lines = Lines(Post("GetALRELIAGradingData", ("CertNumber", "1003")));
            Assert.StartsWith(GradingHeader, lines[0]);
            // Arrows Very Good beside hearts Excellent leaves both columns blank.
            Assert.Contains(",VS1,Excellent,,,Laser 1003,", lines[1]);
            Assert.Single(Lines(Post("GetALRELIAGradingData", ("CertNumber", "NONE"))));
            // A comment keeps the row on one line and in its columns.
            CommaComment("1003");
            lines = Lines(Post("GetALRELIAGradingData", ("CertNumber", "1003")));
            Assert.Equal(2, lines.Length);
            // The comment comes back as Laser AB, with its comma, quotes and line feed removed.
            Assert.Contains(",Excellent,,,Laser AB,", lines[1]);
        }

        [Fact]
        public void GemGradingDataPlacesTheAttributeUnderItsColumn()
        {
            Clear();
            Cert("G7", "2015-03-01", weight: "1.5");
            string[] lines = Lines(Post("GetALRELIAGemGradingData", ("CertNumber", "G7")));
            Assert.StartsWith("Cert No.,CertPrintDate,Weight,Shape,Length,Width,Depth,L/W Ratio,Laser Inscription,Gemstone Variety,Gemstone Species,Gemstone Treatment,Gem Color,Geographic Origin,", lines[0]);
            // Weight 1.5 is written 1.50, and the attribute Geographic Origin puts its value Sri
            // Lanka under that column, with the columns after it left blank.
            Assert.StartsWith("G7,3/1/2015,1.50,Round Brilliant,6.50,6.53,4.02,1.00,Laser G7,Sapphire,Corundum,Heated,Blue,Sri Lanka,,,", lines[1]);
        }

        [Fact]
        public void GradingDataNewNeedsTheExactWeight()
        {
            Clear();
            Cert("1004", "2015-03-01", weight: "1.50");
            Assert.Contains(",1004,1.50,Round Brilliant,", Post("GetALRELIAGradingDataNew", ("CertNumber", "1004"), ("Weight", 1.5)));
            // 1.5 matches the stored 1.50, while 1.499 answers only the header, so the weight has
            // to be equal and is not rounded.
            Assert.Single(Lines(Post("GetALRELIAGradingDataNew", ("CertNumber", "1004"), ("Weight", 1.499))));
            CommaComment("1004");
            string[] lines = Lines(Post("GetALRELIAGradingDataNew", ("CertNumber", "1004"), ("Weight", 1.5)));
            Assert.Equal(2, lines.Length);
            Assert.Contains(",Excellent,Excellent,Laser AB,", lines[1]);
        }

        [Fact]
        public void GradingDataReportListsTheClientsRangeNewestFirstWithBarcodeFor2714()
        {
            Clear();
            Cert("R1", "2015-03-01", cid: 2714, barcode: "B-1");
            Cert("R2", "2015-03-05", cid: 2714, barcode: "B-2");
            Cert("R3", "2015-04-01", cid: 2714);
            Cert("R4", "2015-03-02", cid: 99);
            Cert("R5", "2015-03-31 14:30", cid: 99);
            CommaComment("R1");
            // Client 2714 from March 1 to 31 takes R1 and R2; R3 in April and the rows of client
            // 99 stay out.
            string[] lines = Lines(Post("GetALRELIAGradingDataReport", ("cid", "2714"), ("StartDate", "2015-03-01"), ("EndDate", "2015-03-31")));
            Assert.EndsWith(",Barcode", lines[0]);
            // Newest print date first: R2 (March 5) before R1 (March 1).
            Assert.Equal(new[] { "R2", "R1" }, lines.Skip(1).Select(l => l.Split(',')[1]));
            Assert.EndsWith(",B-2", lines[1]);
            // Every row, R1 with its comma comment included, has as many fields as the header.
            Assert.All(lines, l => Assert.Equal(lines[0].Split(',').Length, l.Split(',').Length));
            // Client 99 gets no Barcode column, and R5, printed at 14:30 on March 31, still falls
            // in a range ending March 31.
            string[] other = Lines(Post("GetALRELIAGradingDataReport", ("cid", "99"), ("StartDate", "2015-03-01"), ("EndDate", "2015-03-31")));
            Assert.DoesNotContain("Barcode", other[0]);
            // The whole end day is in the range.
            Assert.Equal(new[] { "R5", "R4" }, other.Skip(1).Select(l => l.Split(',')[1]));
        }

        [Fact]
        public void SapphireReportListsTheClientsRange()
        {
            Clear();
            Cert("S10", "2015-03-02", cid: 7);
            Cert("S11", "2015-05-02", cid: 7);
            Cert("S12", "2015-03-31 16:00", cid: 7);
            CommaComment("S12");
            // S11 in May is outside the range; S12 at 16:00 on March 31 is inside and, as the
            // newest, comes first. Data rows end at the certificate link, before the header's last
            // three image columns.
            Assert.Equal(new[] { "Cert No,Cert Printed Date,Weight,Shape,Length,Width,Depth,Laser Inscription,Gemstone Variety,Gemstone Species,Treatment,Color,Attribute,Value,Certificate Link,Top Image Link,Sarin Image Link,UV-VIS Image Link",
                "S12,3/31/2015,1.01,Round Brilliant,6.50,6.53,4.02,Laser AB,Sapphire,Corundum,Heated,Blue,Geographic Origin,Sri Lanka,http://images.certlab.example/GCALimages/Certs/ALRELIAS12.jpg",
                "S10,3/2/2015,1.01,Round Brilliant,6.50,6.53,4.02,Laser S10,Sapphire,Corundum,Heated,Blue,Geographic Origin,Sri Lanka,http://images.certlab.example/GCALimages/Certs/ALRELIAS10.jpg" },
                Lines(Post("GetSapphireReport", ("cid", "7"), ("StartDate", "2015-03-01"), ("EndDate", "2015-03-31"))));
        }

        [Fact]
        public void LabReportKeepsTheRangeAndOnlyStonesWithOpticalSymmetry()
        {
            Clear();
            Cert("L1", "2015-03-02", cid: 8);
            Cert("L2", "2015-03-03", cid: 8, optSymmetry: "");
            Cert("L3", "2015-03-04", cid: 8, hearts: "Very Good");
            Cert("L4", "2015-04-01", cid: 8);
            Cert("L5", "2015-03-31 09:00", cid: 8, hearts: "Good");
            // L2 with blank optical symmetry and L4 in April are left out. Hearts and arrows show
            // only for L1, whose grades are both Excellent; L3 (Very Good) and L5 (Good) show them
            // blank. Rows run newest first and end with a search address holding the certificate
            // number.
            string[] lines = Lines(Post("GetALRELIALabReport", ("cid", "8"), ("StartDate", "2015-03-01"), ("EndDate", "2015-03-31")));
            Assert.StartsWith("Ref No.,Cert No.,Weight,", lines[0]);
            Assert.Equal(new[] {
                "L-L5,L5,1.01,Round Brilliant,6.50,6.53,4.02,61.84,56.5,34.56,40.8,Medium,None,,Excellent,Very Good,,Ideal,,Superior,,E,None,VS1,Excellent,,,,http://www.certlab.example/Cert/CertSearch?certno=L5",
                "L-L3,L3,1.01,Round Brilliant,6.50,6.53,4.02,61.84,56.5,34.56,40.8,Medium,None,,Excellent,Very Good,,Ideal,,Superior,,E,None,VS1,Excellent,,,,http://www.certlab.example/Cert/CertSearch?certno=L3",
                "L-L1,L1,1.01,Round Brilliant,6.50,6.53,4.02,61.84,56.5,34.56,40.8,Medium,None,,Excellent,Very Good,,Ideal,,Superior,,E,None,VS1,Excellent,Excellent,Excellent,,http://www.certlab.example/Cert/CertSearch?certno=L1" },
                lines.Skip(1));
        }
    }
}
