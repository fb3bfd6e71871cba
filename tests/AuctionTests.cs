/*
 * Exercises the auction search and filter-list services of the MarketMonitor database end to end.
 * Each test empties and refills one auction table through Sql, calls a service through Post, and
 * compares the lines of its answer. The searches answer semicolon-separated rows under a header
 * and keep the stones of one lot together. A paired lot's other stones are brought in even when
 * they fall outside the filters. Later steps inside a test build on the updates made by earlier
 * steps in that test.
 */
using System.Linq;
using Xunit;
using static ValteVex.Tests.Host;

namespace ValteVex.Tests
{
    public class AuctionTests
    {
        /// <summary>
        /// Database name passed first to Sql and Leaked for every auction table below.
        /// </summary>
        const string MM = "MarketMonitor";
        /// <summary>
        /// Expected first line of a colorless answer; split on ';', index 3 is Lot and index 17 is
        /// CertNumber.
        /// </summary>
        const string ColorlessHeader = "CountryOfOrigin;AuctionDate;Location;Lot;ItemType;ItemDescription;Designer;DiamondType;Shape;Weight;Color;Clarity;CutGrade;Polish;Symmetry;Fluorescence;Cert;CertNumber;PricePerCara;TotalPrice;LowEstimatePrice;HighEstimatePrice;Auction;SellNumber;Comments;Enhancement";

        /// <summary>Colorless sales: lot 101 alone; lot 102 a pair (E and K, HasPair) at one price; lot 103 two stones at one
        /// price per carat, not flagged; lot 104 in London by another designer.</summary>
        static void ColorlessRows()
        {
            Sql(MM, "DELETE FROM AuctionColorlessDiamonds");
            // Lot 105 is dated 2016, outside the 2015 range Colorless asks for, and priced 1, so
            // an answer that shows it has ignored the date filter. Rows 2 and 3 share lot 102 with
            // HasPair true; rows 4 and 5 share lot 103 with HasPair false.
            Sql(MM, @"INSERT INTO AuctionColorlessDiamonds (RecID, AuctionDate, Location, Lot, ItemType, Designer, DiamondType, Shape, Weight, Color, Clarity, Cert, CertNumber,
                PricePerCara, TotalPrice, LowEstimatePrice, HighEstimatePrice, Auction, SellNumber, Comments, HasPair) VALUES
                (1, '2015-05-12', 'Geneva', '101', 'Ring', 'Cartier', 'IIa', 'Round', 2.01, 'D', 'VS-1', 'GIA', '123', 50000, 100500, 90000, 120000, 'Christies', 'S1', '', false),
                (2, '2015-05-12', 'Geneva', '102', 'Earrings', '', '', 'Round', 1.00, 'E', 'VVS1', 'GIA', '124', 20000, 40000, NULL, NULL, 'Christies', 'S1', 'pair', true),
                (3, '2015-05-12', 'Geneva', '102', 'Earrings', '', '', 'Round', 1.00, 'K', 'VVS1', 'GIA', '125', 20000, 40000, NULL, NULL, 'Christies', 'S1', 'pair', true),
                (4, '2015-05-12', 'Geneva', '103', 'Studs', '', '', 'Round', 0.50, 'F', 'SI1', 'GIA', '126', 8000, 4000, NULL, NULL, 'Christies', 'S1', 'studs', false),
                (5, '2015-05-12', 'Geneva', '103', 'Studs', '', '', 'Round', 3.00, 'F', 'SI1', 'GIA', '127', 8000, 4000, NULL, NULL, 'Christies', 'S1', 'studs', false),
                (6, '2015-06-20', 'London', '104', 'Ring', 'Tiffany', '', 'Oval', 1.50, 'G', 'VS2', 'IGI', '128', 10000, 15000, NULL, NULL, 'Bonhams', 'S9', 'oval', false),
                (7, '2016-01-05', 'Geneva', '105', 'Ring', '', '', 'Round', 1.50, 'G', 'VS2', 'GIA', '129', 1, 1, NULL, NULL, 'Christies', 'S1', '', false)");
        }

        /// <summary>
        /// Posts a colorless search fixed to 2015, colors D to H, clarity IF to SI2 and ascending
        /// weight; the named arguments vary only location, price option and range, weight range and
        /// lot range. With the default price option 0 and a 0 to 0 range, every 2015 row still
        /// comes back, as the first test shows.
        /// </summary>
        static string Colorless(string location = "All", int priceOption = 0, double priceFrom = 0, double priceTo = 0, double weightFrom = 0, double weightTo = 10, int lotFrom = 0, int lotTo = 9999) =>
            Post("GetMKAuctionColorlessDiamond", ("AuctionDateFrom", "2015-01-01"), ("AuctionDateTo", "2015-12-31"), ("Location", location), ("LotFrom", lotFrom), ("LotTo", lotTo),
                ("ItemType", ""), ("Shape", "All"), ("WeightFrom", weightFrom), ("WeightTo", weightTo), ("ColorFrom", "D"), ("ColorTo", "H"), ("ClarityFrom", "IF"), ("ClarityTo", "SI2"),
                ("PriceSearchOption", priceOption), ("PriceFrom", priceFrom), ("PriceTo", priceTo), ("Auction", "All"), ("Designer", "All"), ("SortColumn", "Weight"), ("ASC", 1));

        /// <summary>
        /// Lot and certificate number pairs of a colorless answer, taken from columns 3 and 17; lot
        /// 103's stones give 103:126 and 103:127.
        /// </summary>
        static string[] Lots(string answer) => LotsAt(answer, 3, 17);

        [Fact]
        public void ColorlessSearchWritesGroupsInWeightOrder()
        {
            ColorlessRows();
            // Lots come in ascending order of their lightest stone: 103 (0.50), then 102 (1.00),
            // 104 (1.50) and 101 (2.01), with 103's 3.00 stone kept beside its lot. Prices appear
            // only on a lot's first row. The K stone of lot 102 is outside D to H but comes in
            // through the pair, lot 105 is left out by its date, and lot 101's blank comment comes
            // back as IIa.
            Assert.Equal(new[] { ColorlessHeader,
                ";5/12/2015;Geneva;103;Studs;;;;Round;0.50;F;SI1;;;;;GIA;126;$8,000;$4,000;;;Christies;S1;studs;",
                ";5/12/2015;Geneva;103;Studs;;;;Round;3.00;F;SI1;;;;;GIA;127;;;;;Christies;S1;studs;",
                ";5/12/2015;Geneva;102;Earrings;;;;Round;1.00;E;VVS1;;;;;GIA;124;$20,000;$40,000;;;Christies;S1;pair;",
                ";5/12/2015;Geneva;102;Earrings;;;;Round;1.00;K;VVS1;;;;;GIA;125;;;;;Christies;S1;pair;",
                ";6/20/2015;London;104;Ring;;Tiffany;;Oval;1.50;G;VS2;;;;;IGI;128;$10,000;$15,000;;;Bonhams;S9;oval;",
                ";5/12/2015;Geneva;101;Ring;;Cartier;IIa;Round;2.01;D;VS-1;;;;;GIA;123;$50,000;$100,500;$90,000.00;$120,000.00;Christies;S1;IIa;" },
                Lines(Colorless()));
        }

        [Fact]
        public void ColorlessSearchRules()
        {
            // Refills the table, since this test later changes lot 102's price and lot 104's
            // number. For option 1 with 1000 to 10000, only lot 103's total of 4000 passes; 40000,
            // 15000 and 100500 do not.
            ColorlessRows();
            // The price option: 1 filters the total price, 2 the price per carat.
            Assert.Equal(new[] { "103:126", "103:127" }, Lots(Colorless(priceOption: 1, priceFrom: 1000, priceTo: 10000)));
            // Option 2 checks the per-carat price against 5000 to 15000: lot 103 at 8000 and lot
            // 104 at 10000 pass, lot 102 at 20000 and lot 101 at 50000 do not.
            Assert.Equal(new[] { "103:126", "103:127", "104:128" }, Lots(Colorless(priceOption: 2, priceFrom: 5000, priceTo: 15000)));
            // A comma-separated list filter.
            Assert.Equal(new[] { "104:128" }, Lots(Colorless(location: "London,Paris")));
            // A reversed weight range drops the header.
            Assert.Equal("", Colorless(weightFrom: 2, weightTo: 1));
            // The lot range.
            Assert.Equal(new[] { "103:126", "103:127", "104:128" }, Lots(Colorless(lotFrom: 103, lotTo: 104)));
            // A paired lot whose total price has cents still brings in its K stone.
            Sql(MM, "UPDATE AuctionColorlessDiamonds SET TotalPrice = 40000.50 WHERE Lot = '102'");
            // LotFrom and LotTo both 102 shut out lots 101, 103 and 104, so the answer holds the
            // pair alone.
            Assert.Equal(new[] { "102:124", "102:125" }, Lots(Colorless(lotFrom: 102, lotTo: 102)));
            // A lot that is not a whole number is answered whatever the lot range.
            Sql(MM, "UPDATE AuctionColorlessDiamonds SET Lot = '104A' WHERE Lot = '104'");
            // The range 103 to 103 by itself answers only lot 103; 104A still comes back after it,
            // in weight order at 1.50.
            Assert.Equal(new[] { "103:126", "103:127", "104A:128" }, Lots(Colorless(lotFrom: 103, lotTo: 103)));
        }

        [Fact]
        public void SearchesGiveBackTheirConnectionsWhenAPairLookupFails()
        {
            // A paired lot without a total price makes its pair lookup throw.
            ColorlessRows();
            Sql(MM, "UPDATE AuctionColorlessDiamonds SET TotalPrice = NULL WHERE Lot = '102'");
            // The assertion passes only when the number Leaked returns for the colorless search is
            // below 3.
            Assert.True(Leaked(MM, () => Colorless()) < 3);
            // The fancy-color search gets the same check, with its pair at lot 2 left without a
            // total price.
            FancyRows();
            Sql(MM, "UPDATE AuctionFancyColorDiamonds SET TotalPrice = NULL WHERE Lot = '2'");
            Assert.True(Leaked(MM, () => Fancy()) < 3);
        }

        /// <summary>
        /// Fancy-color rows: lot 1 a blue stone, lot 2 a pink pair (HasPair) whose stones have
        /// blank and I3 clarity, and lot 4 a yellow stone.
        /// </summary>
        static void FancyRows()
        {
            Sql(MM, "DELETE FROM AuctionFancyColorDiamonds");
            Sql(MM, @"INSERT INTO AuctionFancyColorDiamonds (RecID, LongColor, Level, Intensity, ColorIntensity, Dominant, AuctionDate, Location, Lot, ItemType, ItemDescription, Designer,
                DiamondType, Shape, Weight, Clarity, Cert, CertNumber, PricePerCara, TotalPrice, LowEstimatePrice, HighEstimatePrice, Auction, SellNumber, Comments, HasPair) VALUES
                (1, 'Fancy Vivid Blue', '3', 'Vivid', 'Fancy Vivid', 'Blue', '2016-11-16', 'Geneva', '1', 'Ring', 'Blue ring', 'Harry & Co', 'IIb', 'Oval', 5.03, 'IF', 'GIA', '1', 2000000, 10060000, NULL, NULL, 'Sothebys', 'S2', '', false),
                (2, 'Fancy Pink', '2', 'Fancy', 'Fancy', 'Pink', '2016-11-16', 'Geneva', '2', 'Pair', 'Pink pair', '', '', 'Pear', 1.00, '', 'GIA', '2', 10000, 20000, 15000, 25000, 'Sothebys', 'S2', '', true),
                (3, 'Fancy Pink', '2', 'Fancy', 'Fancy', 'Pink', '2016-11-16', 'Geneva', '2', 'Pair', 'Pink pair', '', '', 'Pear', 1.00, 'I3', 'GIA', '3', 10000, 20000, 15000, 25000, 'Sothebys', 'S2', '', true),
                (4, 'Fancy Yellow', '1', 'Fancy', 'Fancy', 'Yellow', '2016-11-16', 'Geneva', '4', 'Ring', 'Yellow', '', '', 'Oval', 2.00, 'SI2', 'GIA', '4', 5000, 10000, NULL, NULL, 'Sothebys', 'S2', '', false)");
        }

        /// <summary>
        /// Posts a fancy-color search for 2016 with dominant colors Blue and Pink, clarity IF to
        /// VS2, price option 0 and descending weight (ASC 0); only the lot range varies. The yellow
        /// lot 4 is left out by its dominant color.
        /// </summary>
        static string Fancy(int lotFrom = 0, int lotTo = 9999) =>
            Post("GetMKAuctionFancyColorDiamond", ("AuctionDateFrom", "2016-01-01"), ("AuctionDateTo", "2016-12-31"), ("Location", "All"), ("LotFrom", lotFrom), ("LotTo", lotTo),
                ("Designer", "All"), ("WeightFrom", 0), ("WeightTo", 10), ("PriceSearchOption", 0), ("PriceFrom", 0), ("PriceTo", 0), ("Auction", "All"), ("Shape", "All"),
                ("ColorIntensity", "All"), ("Dominant", "Blue,Pink"), ("ClarityFrom", "IF"), ("ClarityTo", "VS2"), ("ItemType", "All"), ("SortColumn", "Weight"), ("ASC", 0));

        /// <summary>Lot:CertNumber of each row of a search answer whose lot and certificate number stand in those columns.</summary>
        static string[] LotsAt(string answer, int lot, int cert) => Lines(answer).Skip(1).Select(l => l.Split(';')[lot] + ":" + l.Split(';')[cert]).ToArray();

        [Fact]
        public void FancyColorSearchMatchesClarityRangeOrBlankAndBringsInPairs()
        {
            // In this header Lot and CertNumber sit at columns 7 and 14, the indexes LotsAt is
            // given below.
            FancyRows();
            // Descending weight puts lot 1 (5.03) before the pink pair (1.00 each). Lot 2's
            // blank-clarity stone passes as blank, and its I3 stone comes in only as the pair's
            // other stone, with blank prices. The designer's ampersand is dropped, leaving two
            // spaces, and lot 1's blank comment comes back as its diamond type IIb.
            Assert.Equal(new[] { "LongColor;Level;Intensity;Dominant;AuctionDate;Auction;Location;Lot;ItemType;ItemDescription;Shape;Weight;Clarity;Cert;CertNumber;PricePerCara;TotalPrice;LowEstimatePrice;HighEstimatePrice;Designer;Comments;SellerNumber",
                "Fancy Vivid Blue;3;Vivid;Blue;11/16/2016;Sothebys;Geneva;1;Ring;Blue ring;Oval;5.03;IF;GIA;1;$2,000,000;$10,060,000;;;Harry  Co;IIb;S2",
                "Fancy Pink;2;Fancy;Pink;11/16/2016;Sothebys;Geneva;2;Pair;Pink pair;Pear;1.00;;GIA;2;$10,000;$20,000;$15,000.00;$25,000.00;;;S2",
                "Fancy Pink;2;Fancy;Pink;11/16/2016;Sothebys;Geneva;2;Pair;Pink pair;Pear;1.00;I3;GIA;3;;;$15,000.00;$25,000.00;;;S2" },
                Lines(Fancy()));
            // The lot range, and a paired lot whose total price has cents.
            Assert.Equal(new[] { "1:1" }, LotsAt(Fancy(1, 1), 7, 14));
            Sql(MM, "UPDATE AuctionFancyColorDiamonds SET TotalPrice = 20000.50 WHERE Lot = '2'");
            // With the total at 20000.50, the range 2 to 2 still answers both stones, certificates
            // 2 and 3.
            Assert.Equal(new[] { "2:2", "2:3" }, LotsAt(Fancy(2, 2), 7, 14));
            // A lot that is not a whole number is answered whatever the lot range.
            Sql(MM, "UPDATE AuctionFancyColorDiamonds SET Lot = '1A' WHERE Lot = '1'");
            // The range 2 to 2 now also answers lot 1A, listed first as the heaviest stone.
            Assert.Equal(new[] { "1A:1", "2:2", "2:3" }, LotsAt(Fancy(2, 2), 7, 14));
        }

        [Fact]
        public void ColorGemstoneSearchBringsInTheOtherStonesOfAPairedLot()
        {
            // Gemstone rows: a ruby at lot 7, and lot 8 a sapphire pair (HasPair) whose second
            // stone is Heated.
            Sql(MM, "DELETE FROM AuctionColorGemstones");
            Sql(MM, @"INSERT INTO AuctionColorGemstones (RecID, CountryOfOrigin, AuctionDate, Location, Lot, ItemType, ItemDescription, Designer, GemstoneType, Shape, Weight, Color,
                Hue, Tone, Clarity, Cert, CertNumber, PricePerCara, TotalPrice, LowEstimatePrice, HighEstimatePrice, Auction, SellNumber, Comments, Enhancement, HasPair) VALUES
                (1, 'Burma', '2017-04-04', 'Hong Kong', '7', 'Ring', 'Ruby ring', 'Bulgari', 'Ruby', 'Oval', 8.02, 'Red', 'pR', '6', 'VS', 'GRS', '9', 125000, 1002500, NULL, NULL, 'Christies', 'S3', '', 'None', false),
                (2, 'Kashmir', '2017-04-04', 'Hong Kong', '8', 'Pair', 'Sapphires', '', 'Sapphire', 'Cushion', 3.00, 'Blue', 'B', '5', 'VS', 'GRS', '10', 50000, 150000, NULL, NULL, 'Christies', 'S3', '', 'None', true),
                (3, 'Kashmir', '2017-04-04', 'Hong Kong', '8', 'Pair', 'Sapphires', '', 'Sapphire', 'Cushion', 3.00, 'Blue', 'B', '5', 'VS', 'GRS', '11', 50000, 150000, NULL, NULL, 'Christies', 'S3', '', 'Heated', true)");
            // The ruby's 125000 per carat is above the 100000 limit, so lot 7 is left out; the
            // sapphires' 50000 lets lot 8 in. The Heated stone misses the Enhancement None filter
            // and comes in only as the pair's other stone, with blank prices.
            Assert.Equal(new[] { "CountryOfOrigin;AuctionDate;Location;Lot;ItemType;ItemDescription;Designer;GemstoneType;Shape;Weight;Color;Hue;Tone;Enhancement;Clarity;Cert;CertNumber;PricePerCara;TotalPrice;LowEstimatePrice;HighEstimatePrice;Auction;SellNumber;Comments",
                "Kashmir;4/4/2017;Hong Kong;8;Pair;Sapphires;;Sapphire;Cushion;3.00;Blue;B;5;None;VS;GRS;10;$50,000;$150,000;;;Christies;S3;",
                "Kashmir;4/4/2017;Hong Kong;8;Pair;Sapphires;;Sapphire;Cushion;3.00;Blue;B;5;Heated;VS;GRS;11;;;;;Christies;S3;" },
                Lines(Gemstone(0, 9999)));
            // The lot range, and a paired lot whose total price has cents.
            Assert.Equal(new string[0], LotsAt(Gemstone(9, 20), 3, 16));
            Sql(MM, "UPDATE AuctionColorGemstones SET TotalPrice = 150000.50 WHERE Lot = '8'");
            // After the total becomes 150000.50, the range 8 to 8 still brings back both stones,
            // 10 and 11.
            Assert.Equal(new[] { "8:10", "8:11" }, LotsAt(Gemstone(8, 8), 3, 16));
            // A paired lot that is not a whole number is answered whatever the lot range.
            Sql(MM, "UPDATE AuctionColorGemstones SET Lot = '8A' WHERE Lot = '8'");
            // The range 9 to 20 answered nothing above; with lot 8A both stones now come back.
            Assert.Equal(new[] { "8A:10", "8A:11" }, LotsAt(Gemstone(9, 20), 3, 16));
        }

        /// <summary>
        /// Gemstone search for 2017 with price option 2 from 0 to 100000, Enhancement None and
        /// ascending weight. Only the lot range varies, and columns 3 and 16 of its header hold Lot
        /// and CertNumber.
        /// </summary>
        static string Gemstone(int lotFrom, int lotTo) =>
            Post("GetMKAuctionColorGemStone", ("AuctionDateFrom", "2017-01-01"), ("AuctionDateTo", "2017-12-31"), ("Location", "All"), ("LotFrom", lotFrom), ("LotTo", lotTo),
                ("GemStoneType", "All"), ("WeightFrom", 0), ("WeightTo", 10), ("PriceSearchOption", 2), ("PriceFrom", 0), ("PriceTo", 100000), ("Auction", "All"), ("Shape", "All"),
                ("Designer", "All"), ("Enhancement", "None"), ("CountryOrigin", "All"), ("ItemType", "All"), ("SortColumn", "Weight"), ("ASC", 1));

        static void ListRows(string table, string columns)
        {
            Sql(MM, "DELETE FROM " + table);
            foreach (string value in new[] { "Zeta", "Alpha", " ", "Zeta" })
                Sql(MM, "INSERT INTO " + table + " (" + columns + ") VALUES (" + string.Join(", ", columns.Split(',').Select(c => "@p0")) + ")", value);
        }

        /// <summary>
        /// Each named list must read All, Alpha, Zeta: All first, the duplicate Zeta once, the
        /// space left out and the rest sorted alphabetically.
        /// </summary>
        static void AssertLists(params string[] methods)
        {
            foreach (string method in methods)
                Assert.Equal(new[] { "All", "Alpha", "Zeta" }, Lines(Post(method)));
        }

        // These two lists have no "All" line: a caller picks one dominant colour or gemstone type.
        static void AssertListWithoutAll(string method) => Assert.Equal(new[] { "Alpha", "Zeta" }, Lines(Post(method)));

        [Fact]
        public void ColorlessFilterListsGiveAllThenDistinctValues()
        {
            // Five columns, one for each list checked below.
            ListRows("AuctionColorlessDiamonds", "Location,Auction,Designer,Shape,ItemType");
            AssertLists("GetAuctionColorlessDiamondLocationFilterDB", "GetAuctionColorlessDiamondAuctionFilterDB", "GetAuctionColorlessDiamondDesignerFilterDB",
                "GetAuctionColorlessDiamondShapeFilterDB", "GetAuctionColorlessDiamondItemTypeFilterDB");
        }

        [Fact]
        public void ColorGemstoneFilterListsGiveDistinctValues()
        {
            // Eight columns: seven lists checked with All, and the gemstone-type list checked
            // without it.
            ListRows("AuctionColorGemstones", "Location,Enhancement,ItemType,Auction,Designer,CountryOfOrigin,GemstoneType,Shape");
            AssertLists("GetAuctionColorGemstoneLocationFilterDB", "GetAuctionColorGemstoneEnhancementFilterDB", "GetAuctionColorGemstoneItemTypeFilterDB",
                "GetAuctionColorGemstoneAuctionFilterDB", "GetAuctionColorGemstoneDesignerFilterDB", "GetAuctionColorGemstoneCountryOriginFilterDB",
                "GetAuctionColorGemstoneShapeFilterDB");
            AssertListWithoutAll("GetAuctionColorGemstoneGemstoneFilterDB");
        }

        [Fact]
        public void FancyColorFilterListsGiveDistinctValues()
        {
            // Seven columns: six lists checked with All, and the dominant-color list checked
            // without it.
            ListRows("AuctionFancyColorDiamonds", "Shape,Location,Dominant,Designer,ColorIntensity,Auction,ItemType");
            AssertLists("GetAuctionFancyColorDiamondShapeFilterDB", "GetAuctionFancyColorDiamondLocationFilterDB",
                "GetAuctionFancyColorDiamondDesignerFilterDB", "GetAuctionFancyColorDiamondColorIntensityFilterDB", "GetAuctionFancyColorDiamondAuctionFilterDB",
                "GetAuctionFancyColorDiamondItemTypeFilterDB");
            AssertListWithoutAll("GetAuctionFancyColorDiamondDominantFilterDB");
        }
    }
}
