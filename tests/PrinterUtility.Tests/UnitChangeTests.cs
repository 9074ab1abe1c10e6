/*
 * Checks conversions between printer dots and millimetres, centimetres and inches using the static
 * PrinterDPI, including the string-returning variants that take a unit name.
 */
using PirnterUtility.Tool;
using Xunit;

namespace PrinterUtility.Tests
{
    public class UnitChangeTests
    {
        [Fact]
        public void ConvertsBetweenDotsAndLengthsAtThePrinterDPI()
        {
            UnitChange.PrinterDPI = 203;
            // 25.4 mm is one inch, so 203 dots at 203 DPI.
            Assert.Equal(203, UnitChange.MillimtoPixel(25.4));
            Assert.Equal(203, UnitChange.CmtoPixel(2.54));
            Assert.Equal(406, UnitChange.InchtoPixel(2));
            Assert.Equal(25.4, UnitChange.PixeltoMillim(203));
            Assert.Equal(2.54, UnitChange.PixeltoCm(203));
            Assert.Equal(2, UnitChange.PixeltoInch(406));

            Assert.Equal("203", UnitChange.OtherstoPixel(1, "inch"));
            Assert.Equal("25.4", UnitChange.OtherstoMillim(203, "dot"));
            Assert.Equal("2.54", UnitChange.OtherstoCm(25.4, "mm"));
            // Inch results come back with three decimals.
            Assert.Equal("1.000", UnitChange.OtherstoInch(2.54, "cm"));

            UnitChange.PrinterDPI = 0;
            // With a DPI of 0 the dot value comes back unchanged.
            Assert.Equal("12.5", UnitChange.OtherstoMillim(12.5, "dot"));
        }
    }
}
