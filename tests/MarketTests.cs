/*
 * Tests the market price jobs against rows each test writes into MarketMonitor. The jobs cover
 * colourless diamonds for the latest month and for a history year, small diamonds by weight,
 * coloured gems, metal quotes and auction memos. Each case deletes the tables it uses, inserts its
 * own rows, calls the job through Host.Post and compares the answer's lines, header first.
 * ColorlessRows, MetalRows and MemoRows are shared, so every test that calls one resets those
 * tables before it reads them. Tests run one at a time, which is what lets them wipe whole tables.
 */
using System;
using Xunit;
using static ValteVex.Tests.Host;

namespace ValteVex.Tests
{
    public class MarketTests
    {
        const string MM = "MarketMonitor";

        /// <summary>
        /// The upper weight is sent under the name weighto; cut and fluorescence default to empty,
        /// and the first price test shows empty values leave the prices unchanged.
        /// </summary>
        static (string, object)[] Colorless(string clarityFrom, string clarityTo, string colorFrom, string colorTo, double weightFrom, double weightTo, string cut = "", string fluorescence = "") =>
            new (string, object)[] { ("shape", "Round"), ("clarityfrom", clarityFrom), ("clarityto", clarityTo), ("colorfrom", colorFrom), ("colorto", colorTo),
                ("weightfrom", weightFrom), ("weighto", weightTo), ("cutgrade", cut), ("bluefluorescence", fluorescence) };

        /// <summary>Round prices: G/VS1 and H/VS2 in 0.50-0.69 (range 5), D/IF in 1.00-1.24 (range 9), dated in March 2014, May 2013
        /// and February 2014; cut and fluorescence factors.</summary>
        static void ColorlessRows()
        {
            // Clears all four tables together, so a factor row left by another test cannot alter
            // prices.
            Sql(MM, "DELETE FROM ColorlessDiamondBasicFactor; DELETE FROM ColorlessDiamondSourcePrice; DELETE FROM CutQualityFactor; DELETE FROM BlueFluorescenceFactor");
            // Rows 1, 3 and 4 share one shape, colour and clarity in different months; row 6
            // repeats row 1 on another shape.
            Sql(MM, @"INSERT INTO ColorlessDiamondSourcePrice (RecID, ShapeID, ColorID, ClarityID, DateAdded) VALUES
                (1, 1, 4, 4, '2014-03-17'), (2, 1, 5, 5, '2014-03-10'), (3, 1, 4, 4, '2013-05-10'), (4, 1, 4, 4, '2014-02-20'), (5, 1, 2, 2, '2014-03-05'), (6, 2, 4, 4, '2014-03-17')");
            // Prices link to source rows through SourcePriceRecordID; row 6's 9-9 would show only
            // if the other shape leaked into a Round answer.
            Sql(MM, @"INSERT INTO ColorlessDiamondBasicFactor (SourcePriceRecordID, DisplayWeightRangeID, FinalLowPrice, FinalHighPrice) VALUES
                (1, 5, 1000, 1200), (2, 5, 800, 900), (3, 5, 500, 600), (4, 5, 700, 750), (5, 9, 5000, 5500), (6, 5, 9, 9)");
            Sql(MM, "INSERT INTO CutQualityFactor (CutGrade, FactorPC) VALUES ('Excellent', 10), ('Good', -5)");
            // Both factor rows are Strong but cover different id ranges, so which one applies
            // depends on the stone's colour and clarity.
            Sql(MM, "INSERT INTO BlueFluorescenceFactor (BlueFliorescenceLevel, ColorFromID, ColorToID, ClarityFromID, ClarityToID, FactorPC) VALUES ('Strong', 3, 5, 3, 5, -5), ('Strong', 1, 2, 1, 2, -20)");
        }

        [Fact]
        public void ColorlessPriceLatestMonthTakesTheShapesLatestMonthWithinRanges()
        {
            // Of the three prices for the same grade only the March 2014 one, 1000-1200, is
            // listed; the February and May rows and the other shape drop out.
            ColorlessRows();
            Assert.Equal(new[] { "Color,Clarity,Weight Range,Low Price,High Price", "G,VS1,0.50 - 0.69,1000,1200", "H,VS2,0.50 - 0.69,800,900" },
                Lines(Post("GetMKColorlessDiamondPrice", Colorless("VS1", "VS2", "G", "H", 0.5, 0.6))));
        }

        [Fact]
        public void ColorlessPriceHistoryTakesTheLatestMonthOfTheHistoryYear()
        {
            ColorlessRows();
            // HistoryDate becomes the tenth argument, index 9, which the steps below overwrite by
            // position.
            var args = new System.Collections.Generic.List<(string, object)>(Colorless("VS1", "VS2", "G", "H", 0.5, 0.6)) { ("HistoryDate", "2013-06-01") };
            Assert.Equal(new[] { "Color,Clarity,Weight Range,Low Price,High Price", "G,VS1,0.50 - 0.69,500,600" },
                Lines(Post("GetMKColorlessDiamondPriceHistory", args.ToArray())));
            // An upper weight between two ranges takes the one below it; a year without prices gives only the header.
            args[6] = ("weighto", 0.695);
            // Index 6 is weighto; two lines mean header plus the 0.50 - 0.69 row, so 0.695 fell
            // back to range 5.
            Assert.Equal(2, Lines(Post("GetMKColorlessDiamondPriceHistory", args.ToArray())).Length);
            // With the weight still 0.695, moving to 2012 finds no price row at all.
            args[9] = ("HistoryDate", "2012-06-01");
            Assert.Equal(new[] { "Color,Clarity,Weight Range,Low Price,High Price" }, Lines(Post("GetMKColorlessDiamondPriceHistory", args.ToArray())));
        }

        [Fact]
        public void ColorlessPriceRules()
        {
            // Worked numbers for the compounding case below: 1200 gives 1320 then 1254; 5000 gives
            // 5500 then 4400 under the -20% row; 5500 gives 6050 then 4840.
            ColorlessRows();
            // Colour and clarity ranges go by value: VS2 to VS2 leaves out the VS1 row, D to F takes D.
            Assert.Equal(new[] { "Color,Clarity,Weight Range,Low Price,High Price", "H,VS2,0.50 - 0.69,800,900" },
                Lines(Post("GetMKColorlessDiamondPrice", Colorless("VS2", "VS2", "D", "H", 0.5, 0.6))));
            // Weights are clamped to 0.18-5.99, and every display range between is taken: range 5 and range 9.
            Assert.Equal(new[] { "Color,Clarity,Weight Range,Low Price,High Price", "G,VS1,0.50 - 0.69,1000,1200", "E,VVS1,1.00 - 1.24,5000,5500" },
                Lines(Post("GetMKColorlessDiamondPrice", Colorless("VVS1", "VS1", "E", "G", 0.01, 9))));
            // Cut then fluorescence, compounding: 1000 +10% -5% = 1045; the fluorescence row is the one whose ranges hold the stone.
            Assert.Equal(new[] { "Color,Clarity,Weight Range,Low Price,High Price", "G,VS1,0.50 - 0.69,1045,1254", "E,VVS1,1.00 - 1.24,4400,4840" },
                Lines(Post("GetMKColorlessDiamondPrice", Colorless("VVS1", "VS1", "E", "G", 0.5, 1.2, "Excellent", "Strong"))));
            // A range outside 0.18-5.99 takes no display range; bounds between two ranges take the ranges beside them.
            Assert.Single(Lines(Post("GetMKColorlessDiamondPrice", Colorless("VVS1", "VS1", "E", "G", 6, 7))));
            // 0.05-0.1 lies wholly below 0.18, so like 6-7 it takes no range and only the header
            // returns.
            Assert.Single(Lines(Post("GetMKColorlessDiamondPrice", Colorless("VVS1", "VS1", "E", "G", 0.05, 0.1))));
            // Only range 5 comes back, so an upper bound of 0.995 does not reach range 9, which
            // starts at 1.00.
            Assert.Equal(new[] { "Color,Clarity,Weight Range,Low Price,High Price", "G,VS1,0.50 - 0.69,1000,1200" },
                Lines(Post("GetMKColorlessDiamondPrice", Colorless("VVS1", "VS1", "E", "G", 0.295, 0.995))));
            // An unknown grade name or a reversed range gives an empty answer.
            Assert.Equal("", Post("GetMKColorlessDiamondPrice", Colorless("VS9", "VS2", "G", "H", 0.5, 0.6)));
            // Colour H to G is reversed and answers with an empty string, not a header.
            Assert.Equal("", Post("GetMKColorlessDiamondPrice", Colorless("VS1", "VS2", "H", "G", 0.5, 0.6)));
            // A lower weight above the upper one is reversed the same way.
            Assert.Equal("", Post("GetMKColorlessDiamondPrice", Colorless("VS1", "VS2", "G", "H", 0.6, 0.5)));
        }

        [Fact]
        public void MilliDiamondPriceListsRowsOverlappingTheWeightRange()
        {
            // The five rows vary one thing each against the request: colour, weight band or shape.
            Sql(MM, "DELETE FROM SmallDiamondPrice");
            Sql(MM, @"INSERT INTO SmallDiamondPrice (ShapeID, ColorID, ClarityID, WeightFrom, WeightTo, SizeMM, Price) VALUES
                (1, 1, 1, 0.010, 0.020, '1.3', 812.5), (1, 2, 2, 0.030, 0.040, NULL, 700), (1, 3, 1, 0.010, 0.020, '1.3', 1), (1, 1, 1, 0.050, 0.060, '1.7', 1), (2, 1, 1, 0.010, 0.020, '1.3', 1)");
            // Both listed rows only partly overlap 0.015-0.045 and are still listed; 812.5 is
            // shown as 812 and the NULL size as an empty field.
            Assert.Equal(new[] { "Color,Clarity,Weight Range,Size,Price", "D,IF,0.010 - 0.020,1.3,812", "E,VVS1,0.030 - 0.040,,700" },
                Lines(Post("GetMKMilliDiamondPrice", ("shape", "Round"), ("clarityfrom", "IF"), ("clarityto", "VVS1"), ("colorfrom", "D"), ("colorto", "E"), ("weightfrom", 0.015), ("weighto", 0.045))));
            // An unknown colour name gives an empty answer rather than a header alone.
            Assert.Equal("", Post("GetMKMilliDiamondPrice", ("shape", "Round"), ("clarityfrom", "IF"), ("clarityto", "VVS1"), ("colorfrom", "Z"), ("colorto", "E"), ("weightfrom", 0.01), ("weighto", 0.02)));
        }

        [Fact]
        public void ColorGemPriceListsHuesThenPrices()
        {
            // Clears all six gem tables; header rows carry hue values and price rows carry weight
            // ranges, both keyed by gemstone and quality ids.
            Sql(MM, "DELETE FROM ColorGemStoneHeader; DELETE FROM ColorGemStonePrice; DELETE FROM ColorGemStone; DELETE FROM ColorGemQuality; DELETE FROM ColorGemStoneHue; DELETE FROM ColorGemClarity");
            Sql(MM, "INSERT INTO ColorGemStone (RecID, GemStoneName) VALUES (1, 'Ruby'), (2, 'Sapphire'); INSERT INTO ColorGemQuality (RecID, QualityName) VALUES (1, 'Fine')");
            Sql(MM, "INSERT INTO ColorGemStoneHue (RecID, HueValue) VALUES (1, 'pR'); INSERT INTO ColorGemClarity (RecID, ClarityName) VALUES (1, 'Eye Clean')");
            Sql(MM, "INSERT INTO ColorGemStoneHeader (GemStoneID, QualityID, HueID, Value) VALUES (1, 1, 1, '6/5'), (2, 1, 1, '5/5')");
            Sql(MM, "INSERT INTO ColorGemStonePrice (GemStoneID, QualityID, ClarityID, WeightFrom, WeightTo, LowPrice, HighPrice) VALUES (1, 1, 1, 1, 2.5, 3000.4, 4500.6), (2, 1, 1, 1, 2, 1, 1)");
            // Only Ruby rows come back, in two sections each led by its own header; the value is
            // quoted, and 3000.4 and 4500.6 come out as 3000 and 4501.
            Assert.Equal(new[] { "GemStone,Quality,Hue,Value", "Ruby,Fine,pR,\"6/5\"", "GemStone,Quality,Clarity Range,Weight Range,Low Price,High Price", "Ruby,Fine,Eye Clean,1.00 - 2.50,3000,4501" },
                Lines(Post("GetMKColorGemPrice", ("Gemstone", "Ruby"))));
        }

        static void MetalRows()
        {
            Sql(MM, "DELETE FROM MetalPrice");
            // GOLD has two quotes on 3/6, one on Saturday 3/7 and one on 3/9; SILVER has a single
            // quote.
            Sql(MM, @"INSERT INTO MetalPrice (Metal, MetalDate, MetalTime, BidPrice, AskPrice, ChangeNY_Bid, ChangeNY_Ask, DownloadTime) VALUES
                ('GOLD', '3/6/2015', '10:00', 1200, 1201, 1, 0.5, '2015-03-06 10:00'), ('GOLD', '3/6/2015', '16:00', 1234.5, 1236, -2.25, -0.1, '2015-03-06 16:00'),
                ('SILVER', '3/6/2015', '16:00', 16.25, 16.5, 0.1, 0.6, '2015-03-06 16:00'), ('GOLD', '3/7/2015', '12:00', 1, 1, 0, 0, '2015-03-07 12:00'),
                ('GOLD', '3/9/2015', '11:00', 1250, 1251, 15.5, 1.2, '2015-03-09 11:00')");
        }

        [Fact]
        public void LatestMetalPricesGiveEachMetalsLastRow()
        {
            MetalRows();
            // Each metal's latest quote only, with amounts shown as dollars to two decimals.
            Assert.Equal(new[] { "Metal;MetalDate;MetalTime;BidPrice;AskPrice;Change $;Change %", "GOLD;3/9/2015;11:00;$1,250.00;$1,251.00;$15.50;$1.20", "SILVER;3/6/2015;16:00;$16.25;$16.50;$0.10;$0.60" },
                Lines(Post("GetLatestMetalPriceFromDB")));
        }

        [Fact]
        public void MetalPricesByDateRangeGiveEachWeekdaysLastRow()
        {
            MetalRows();
            // 3/6 keeps only GOLD's 16:00 quote, the Saturday row is absent, and negative changes
            // appear in parentheses.
            Assert.Equal(new[] { "Metal;MetalDate;MetalTime;BidPrice;AskPrice;Change $;Change %", "GOLD;3/6/2015;16:00;$1,234.50;$1,236.00;($2.25);($0.10)",
                "SILVER;3/6/2015;16:00;$16.25;$16.50;$0.10;$0.60", "GOLD;3/9/2015;11:00;$1,250.00;$1,251.00;$15.50;$1.20" },
                Lines(Post("GetLatestMetalPriceFromDBByDateRange", ("DateFrom", "3/6/2015"), ("DateTo", "3/9/2015"))));
            // A reversed range still answers with the header line first.
            Assert.Equal("Metal;MetalDate;MetalTime;BidPrice;AskPrice;Change $;Change %", Lines(Post("GetLatestMetalPriceFromDBByDateRange", ("DateFrom", "3/9/2015"), ("DateTo", "3/6/2015")))[0]);
        }

        static void MemoRows()
        {
            Sql(MM, "DELETE FROM AuctionMarketMemo");
            // The first auction carries -1 lots, 0 sold and an empty percentage; the other two
            // carry results.
            Sql(MM, @"INSERT INTO AuctionMarketMemo (Auction, AuctionDate, Location, LotsOffer, LostsSold, PercentSold, SaleTotal) VALUES
                ('Magnificent Jewels', '2027-05-12', 'Geneva', -1, 0, '', 0), ('Fine Jewels', '2026-11-20', 'New York', 120, 96, '80%', 2345678.9),
                ('Jewels', '2026-10-02', 'London', 50, 25, '50%', 1000)");
        }

        [Fact]
        public void MarketMemoNotYetOpenListsUnopenedAuctions()
        {
            MemoRows();
            // The unopened auction's four result fields come back empty and the date as M/d/yyyy.
            Assert.Equal(new[] { "Auction;AuctionDate;Location;Lots Offer;Lots Sold;% Sold;Sale Total", "Magnificent Jewels;5/12/2027;Geneva;;;;" },
                Lines(Post("GetMarketMemoNotYetOpenFromDB")));
        }

        [Fact]
        public void MarketMemoAlreadyOpenListsResultsNewestFirst()
        {
            MemoRows();
            // November comes before October; 2345678.9 is shown as $2,345,678.
            Assert.Equal(new[] { "Auction;AuctionDate;Location;Lots Offer;Lots Sold;% Sold;Sale Total", "Fine Jewels;11/20/2026;New York;120;96;80%;$2,345,678", "Jewels;10/2/2026;London;50;25;50%;$1,000" },
                Lines(Post("GetMarketMemoAlreadyOpenFromDB")));
        }
    }
}
