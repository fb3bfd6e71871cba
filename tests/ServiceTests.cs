/*
 * Checks two service-wide answers: the year list behind the auction year filter, and the WSDL the
 * service publishes. The year test builds its expectation from the current year, so it holds
 * whatever the date. The WSDL test matches each job's operation element by exact text and checks
 * the message names of the overloaded jobs.
 */
using System;
using System.Linq;
using Xunit;
using static ValteVex.Tests.Host;

namespace ValteVex.Tests
{
    public class ServiceTests
    {
        [Fact]
        public void YearListGoesBackTo1982ForType4AndThreeYearsOtherwise()
        {
            // For a current year Y, type 4 gets Y - 1981 years, from Y down to 1982.
            int year = DateTime.Now.Year;
            Assert.Equal(Enumerable.Range(1982, year - 1981).Reverse().Select(y => y.ToString()), Lines(Post("GetAuctionYearFilterDB", ("customerType", 4))));
            // Customer type 1 gets the current year and the two before it, newest first.
            Assert.Equal(new[] { year, year - 1, year - 2 }.Select(y => y.ToString()), Lines(Post("GetAuctionYearFilterDB", ("customerType", 1))));
        }

        [Fact]
        public void WsdlListsEveryJob()
        {
            // Reads the description with a plain GET on ?wsdl; no SOAP call is made.
            string wsdl = Get("?wsdl");
            string[] jobs = {
                "GetMKMilliDiamondPrice", "GetMKColorlessDiamondPrice", "GetMKColorGemPrice",
                "GetLatestMetalPriceFromDB", "GetMarketMemoNotYetOpenFromDB", "GetMarketMemoAlreadyOpenFromDB",
                "GetMKAuctionColorlessDiamond", "GetMKAuctionFancyColorDiamond", "GetMKAuctionColorGemStone",
                "GetAuctionColorlessDiamondLocationFilterDB", "GetAuctionColorlessDiamondAuctionFilterDB", "GetAuctionColorlessDiamondDesignerFilterDB",
                "GetAuctionColorlessDiamondShapeFilterDB", "GetAuctionColorlessDiamondItemTypeFilterDB",
                "GetAuctionColorGemstoneLocationFilterDB", "GetAuctionColorGemstoneEnhancementFilterDB", "GetAuctionColorGemstoneItemTypeFilterDB",
                "GetAuctionColorGemstoneAuctionFilterDB", "GetAuctionColorGemstoneDesignerFilterDB", "GetAuctionColorGemstoneCountryOriginFilterDB",
                "GetAuctionColorGemstoneGemstoneFilterDB", "GetAuctionColorGemstoneShapeFilterDB",
                "GetAuctionFancyColorDiamondShapeFilterDB", "GetAuctionFancyColorDiamondLocationFilterDB", "GetAuctionFancyColorDiamondDominantFilterDB",
                "GetAuctionFancyColorDiamondDesignerFilterDB", "GetAuctionFancyColorDiamondColorIntensityFilterDB", "GetAuctionFancyColorDiamondAuctionFilterDB",
                "GetAuctionFancyColorDiamondItemTypeFilterDB", "GetAuctionYearFilterDB",
                "GetCertificateDetailFromDB", "GetALRELIAGradingData", "GetALRELIAGemGradingData", "GetALRELIAGradingDataNew", "GetALRELIAGradingDataReport",
                "GetSapphireReport", "GetALRELIALabReport", "UploadCustomerHardCopyRequestToDB",
                "CreateNewAccount", "UpdateExistAccount", "UpdateUserPassword", "UpdateUserSubscription", "DoesUserNameExist", "GetUserDetailfromDB",
                "GetUserDetailfromDBOnlyByName", "GetUserSubscriptionDetail", "GetGoingToExpireUser", "GetExactlyDayExpireUser" };
            // Each name must appear as a whole operation element, so renaming a job fails here.
            foreach (string job in jobs)
                Assert.Contains("<wsdl:operation name=\"" + job + "\">", wsdl);
            // The second form of each overloaded job answers under its own message name.
            Assert.Contains("<wsdl:input name=\"GetMKColorlessDiamondPriceHistory\"", wsdl);
            // The overloaded colourless and metal jobs answer under these second names, which are
            // also the paths Post uses to reach them.
            Assert.Contains("<wsdl:input name=\"GetLatestMetalPriceFromDBByDateRange\"", wsdl);
            // InsertLog must not be offered as an operation.
            Assert.DoesNotContain("operation name=\"InsertLog\"", wsdl);
        }
    }
}
