using System;
using JalleRio;
using Xunit;

namespace Tests.Core
{
    public class StringsTests
    {
        [Fact]
        public void EncryptThenDecryptGivesBackTheText()
        {
            foreach (string text in new[] { "", "1 secret", "Server=localhost;Pwd=a;b=c; ünï" })
            {
                string encrypted = text.Encrypt();
                // The encrypted text never holds a semicolon, even when the plain text does.
                Assert.DoesNotContain(";", encrypted);
                Assert.Equal(text, encrypted.Decrypt());
            }
            // Texts that differ in one character give different encrypted texts.
            Assert.NotEqual("1 secret".Encrypt(), "2 secret".Encrypt());
        }

        [Fact]
        public void DecryptOfTamperedTextThrows()
        {
            string encrypted = "1 secret".Encrypt();
            // The last two characters are replaced with a different pair, so the text has surely
            // been altered.
            string tampered = encrypted.Substring(0, encrypted.Length - 2) + (encrypted.EndsWith("00") ? "11" : "00");
            Assert.ThrowsAny<FormatException>(() => tampered.Decrypt());
        }

        [Fact]
        public void GetResourceStringFillsThePlaceholders()
        {
            Assert.Equal("Table A of B", DRANERELStrings.GetResourceString("Table {0} of {1}", "A", "B"));
            Assert.Contains("SPC", DRANERELStrings.GetResourceString(JalleRio.Properties.Resources.CorruptPasswordForCfg, "SPC"));
        }

        [Fact]
        public void PackedDatesRoundTrip()
        {
            var when = new DateTime(2026, 3, 4, 5, 6, 7, 89);
            // The packed form is yyyyMMddHHmmssfff: 17 digits, ending in the milliseconds.
            Assert.Equal("20260304050607089", when.DateToStr());
            Assert.Equal(20260304050607089L, when.DateToLong());
            Assert.Equal(when, DRANERELStrings.LongToDate(when.DateToLong()));
            Assert.Equal(new DateTime(2026, 3, 4, 5, 6, 0), "202603040506".StrToDate());
            // A string too short to be a date gives DateTime.MaxValue instead of throwing.
            Assert.Equal(DateTime.MaxValue, "2026".StrToDate());
        }
    }
}
