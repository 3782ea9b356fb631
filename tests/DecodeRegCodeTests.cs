/*
 * Checks the registration-code decoder: parsing of its %-separated KEY:value configuration into a
 * Hashtable, rejection of a code, the digit-string arithmetic and date formatting. _decoder calls
 * populateConfigParamTable before intialize.
 */
using System.Collections;
using kagi.acg.decode;
using Xunit;

namespace Tests
{
    public class DecodeRegCodeTests
    {
        private const string CONFIG = "SDLGTH:20%SEQL:3%CONSTLGTH:3%MATH:12A,5S,3M,R,,%ASCDIG:3%SCRMBL:U0,,U1,,C0,,S0,,D0,,%BASE:10%BASEMAP:0123456789%REGFRMT:#####-#####-^";

        private static DecodeRegCode _decoder(Hashtable config)
        {
            DecodeRegCode decoder = new DecodeRegCode(false);
            decoder.populateConfigParamTable(CONFIG, config);
            decoder.intialize(config);
            return decoder;
        }

        [Fact]
        public void ConfigString_IsParsedIntoItsTable()
        {
            Hashtable config = new Hashtable();
            _decoder(config);

            // The configuration holds nine KEY:value pairs, each stored under its key with its
            // value kept as text, commas included.
            Assert.Equal(9, config.Count);
            Assert.Equal("20", config["SDLGTH"]);
            Assert.Equal("12A,5S,3M,R,,", config["MATH"]);
            Assert.Equal("0123456789", config["BASEMAP"]);
            Assert.Equal("#####-#####-^", config["REGFRMT"]);
        }

        [Fact]
        public void ConfigString_StopsAtAnEmptyValue()
        {
            Hashtable config = new Hashtable();
            new DecodeRegCode(false).populateConfigParamTable("BASE:10%ASCDIG:%SEQL:3", config);

            // Parsing stops at ASCDIG's empty value, so SEQL after it is never read and only BASE
            // is stored.
            Assert.Equal(1, config.Count);
        }

        [Fact]
        public void CodeWithAWrongCheckDigit_IsRejected()
        {
            DecodeRegCode decoder = _decoder(new Hashtable());

            // decode returns true even for a code it rejects, so validity has to be read from
            // isRegCodeValid; UserSeed stays null.
            Assert.True(decoder.decode("12345-67890-4"));

            Assert.False(decoder.isRegCodeValid);
            Assert.Null(decoder.UserSeed);
        }

        [Fact]
        public void BigIntArithmetic_PowersMultipliesAndAddsDigitStrings()
        {
            Assert.Equal("1", BigIntArithmetic.pow("36", 0));
            Assert.Equal("46656", BigIntArithmetic.pow("36", 3));
            // 10^30 lies past the range of long, and only digit strings give it exactly; 36^3 =
            // 46656 and 46656 × 7 = 326592.
            Assert.Equal("1000000000000000000000000000000", BigIntArithmetic.pow("10", 30));
            Assert.Equal("326592", BigIntArithmetic.multiply("46656", "7"));
            Assert.Equal("0", BigIntArithmetic.multiply("46656", "0"));
            Assert.Equal("1000", BigIntArithmetic.add("999", "1"));
            Assert.Equal("100998", BigIntArithmetic.add("999", "99999"));
        }

        [Fact]
        public void FormattedDate_CountsTheDayOfTheYearInThisDecade()
        {
            DecodeRegCode decoder = new DecodeRegCode(false);
            int decade = System.DateTime.Now.Year / 10 * 10;

            // The expected year is this decade plus 5: in 2024 the decade is 2020, so the text is
            // "February 10,2025", with no space after the comma.
            Assert.Equal("February 10," + (decade + 5), decoder.getFormattedDate("0405"));
        }
    }
}
