using System.Globalization;
using System.Threading;
using bradeto.Lib.Classes;
using Xunit;

namespace drataTix.Tests
{
    // The fixed-column helpers the molfile and rxnfile parsers and writers (003) read and write with.
    public class StringsTests
    {
        [Fact]
        public void ReadsFixedColumns()
        {
            string line = "    1.2500   -0.7500    0.0000 C   0  3";
            int i;
            double d;

            Assert.True(Strings.GetDoubleFromStringLength(line, 0, 10, out d));
            Assert.Equal(1.25, d);
            Assert.True(Strings.GetDoubleFromStringLength(line, 10, 10, out d));
            Assert.Equal(-0.75, d);
            Assert.True(Strings.GetIntFromStringLength(line, 36, 3, out i));
            Assert.Equal(3, i);
            // a column past the line's end, or one that holds no number, is not read
            Assert.False(Strings.GetIntFromStringLength(line, 37, 3, out i));
            Assert.False(Strings.GetIntFromStringLength(line, 30, 3, out i));
            Assert.Equal(0, i);
            Assert.Equal("", Strings.Substring(line, 50));
            Assert.Equal("0  3", Strings.Substring(line, 35, 10));
            Assert.Equal(7, Strings.ParseInt("x", 7));
        }

        [Fact]
        public void WritesFixedColumnsWhateverTheCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal("   -0.7500", Strings.GetSpaceFilledDouble(-0.75, 10, 4));
                Assert.Equal("1234.5", Strings.GetDoubleWithMaxFracLength(1234.5, 4));
                Assert.Equal(1.5, Strings.ParseDouble("1.5"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
            Assert.Equal("  12", Strings.GetSpaceFilledInt(12, 4));
            Assert.Equal("123", Strings.GetSpaceFilledInt(12345, 3));
            Assert.Equal("C  ", Strings.GetRightSpaceFilledString("C", 3));
            Assert.Equal("Cl", Strings.GetRightSpaceFilledString("Cl2", 2));
            Assert.Equal("01", Strings.GetZeroFilledInt(1, 2));
        }
    }
}
