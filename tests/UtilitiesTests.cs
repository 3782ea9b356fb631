/*
 * Pins down the text that the Utilities formatters produce at their boundaries for sizes,
 * durations in milliseconds, ratings and file names with characters replaced.
 */
using was.utilities;
using Xunit;

namespace Tests
{
    public class UtilitiesTests
    {
        [Fact]
        public void FormatFileSize_UsesDecimalUnitsAndTruncates()
        {
            Assert.Equal("", Utilities.formatFileSize(0));
            Assert.Equal("999 B", Utilities.formatFileSize(999));
            // Units step by 1000, not 1024, and the quotient is cut off, so 1999999 bytes gives 1
            // MB and 3500000000 gives 3 GB; zero gives an empty string.
            Assert.Equal("1 KB", Utilities.formatFileSize(1000));
            Assert.Equal("1 MB", Utilities.formatFileSize(1999999));
            Assert.Equal("3 GB", Utilities.formatFileSize(3500000000));
        }

        [Fact]
        public void FormatTime_GivesDaysHoursAndMinutes()
        {
            // 90061000 ms is 1 day, 1 hour, 1 minute and 1 second, and the leftover second is
            // dropped. 7290000 ms is 2 hours and 90 seconds, so the minutes show as 1.5. Anything
            // under a second gives an empty string.
            Assert.Equal("1 days 1 hours 1 minutes", Utilities.formatTime(90061000));
            Assert.Equal("2 hours 1.5 minutes", Utilities.formatTime(7290000));
            Assert.Equal("", Utilities.formatTime(999));
        }

        [Fact]
        public void ConvertToTime_GivesMinutesAndPaddedSeconds()
        {
            // Seconds are padded to two digits but minutes are not; 9999 ms truncates to 9
            // seconds, and zero or negative input gives an empty string.
            Assert.Equal("2:05", Utilities.ConvertToTime(125000));
            Assert.Equal("0:09", Utilities.ConvertToTime(9999));
            Assert.Equal("", Utilities.ConvertToTime(0));
            Assert.Equal("", Utilities.ConvertToTime(-5));
        }

        [Fact]
        public void FormatRating_GivesOneDotPerTwentyPointsUpToFive()
        {
            // There is one dot per full 20 points, so 59 gives two and 99 gives four, and 250 is
            // capped at five.
            Assert.Equal("", Utilities.formatRating(19));
            Assert.Equal("●", Utilities.formatRating(20));
            Assert.Equal("●●", Utilities.formatRating(59));
            Assert.Equal("●●●", Utilities.formatRating(60));
            Assert.Equal("●●●●", Utilities.formatRating(99));
            Assert.Equal("●●●●●", Utilities.formatRating(250));
        }

        [Fact]
        public void RemoveIllegalChars_ReplacesEachWithAnUnderscore()
        {
            string name = "AC/DC: Live? <1> \"Best\" [a+b=c] *|^\\' Vol...2";
            string none = null;

            // The other characters map one to one, but the three dots in "Vol...2" come out as a
            // single underscore; a null string is left null.
            Utilities.RemoveIllegalChars(ref name);
            Utilities.RemoveIllegalChars(ref none);

            Assert.Equal("AC_DC_ Live_ _1_ _Best_ _a_b_c_ _____ Vol_2", name);
            Assert.Null(none);
        }
    }
}
