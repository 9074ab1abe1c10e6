/*
 * Converts lengths between printer dots and mm, cm or inch using the shared PrinterDPI. The to-dot
 * methods multiply by DPI (dividing by 25.4 or 2.54 for mm or cm) and round half away from zero to
 * whole dots. The dot-to-unit methods do the reverse and round to the shown decimals. The
 * Otherstox methods chain both, so every shown value is snapped to a whole dot first. While
 * PrinterDPI is 0 they return the input as typed.
 */
using System;

namespace PirnterUtility.Tool
{
    /// <summary>
    /// Converts lengths between printer dots and mm, cm or inch at the printer's DPI.
    /// mm is shown with 1 decimal, cm with 2 and inch with 3.
    /// </summary>
    class UnitChange
    {
        //0 until the printer information reports the DPI (203, 300 or 600)
        public static int PrinterDPI = 0;

        public static int MillimtoPixel(double millim)
        {
            // Example at 203 DPI: 10 mm gives 10 * 203 / 25.4 = 79.92, rounded to 80 dots.
            return (int)Math.Round(millim * PrinterDPI / 25.4, MidpointRounding.AwayFromZero);
        }

        public static int CmtoPixel(double cm)
        {
            return (int)Math.Round(cm * PrinterDPI / 2.54, MidpointRounding.AwayFromZero);
        }

        public static int InchtoPixel(double inch)
        {
            return (int)Math.Round(inch * PrinterDPI, MidpointRounding.AwayFromZero);
        }

        public static double PixeltoMillim(int pixel)
        {
            // Example at 203 DPI: 80 dots gives 80 * 25.4 / 203 = 10.009, kept as 10.0 mm.
            return Math.Round(pixel * 25.4 / PrinterDPI, 1, MidpointRounding.AwayFromZero);
        }

        public static double PixeltoCm(int pixel)
        {
            return Math.Round(pixel * 2.54 / PrinterDPI, 2, MidpointRounding.AwayFromZero);
        }

        public static double PixeltoInch(int pixel)
        {
            return Math.Round((double)pixel / PrinterDPI, 3, MidpointRounding.AwayFromZero);
        }

        //a value in fromUnit ("dot", "mm", "cm" or "inch") as dots
        private static int toPixel(double value, string fromUnit)
        {
            switch (fromUnit)
            {
                case "mm":
                    return MillimtoPixel(value);
                case "cm":
                    return CmtoPixel(value);
                case "inch":
                    return InchtoPixel(value);
                default:
                    // Any other unit text, "dot" included, is taken as dots already and only
                    // rounded to a whole number.
                    return (int)Math.Round(value, MidpointRounding.AwayFromZero);
            }
        }

        public static string OtherstoPixel(double value, string fromUnit)
        {
            // With no DPI yet, the value comes back with default ToString formatting, not the
            // unit's fixed decimals.
            if (PrinterDPI == 0) return value.ToString();
            return toPixel(value, fromUnit).ToString();
        }

        public static string OtherstoMillim(double value, string fromUnit)
        {
            if (PrinterDPI == 0) return value.ToString();
            // Going through whole dots means results carry the dot grid's rounding; 1 inch at 203
            // DPI becomes 203 dots, then "25.4".
            return PixeltoMillim(toPixel(value, fromUnit)).ToString("0.0");
        }

        public static string OtherstoCm(double value, string fromUnit)
        {
            if (PrinterDPI == 0) return value.ToString();
            return PixeltoCm(toPixel(value, fromUnit)).ToString("0.00");
        }

        public static string OtherstoInch(double value, string fromUnit)
        {
            if (PrinterDPI == 0) return value.ToString();
            return PixeltoInch(toPixel(value, fromUnit)).ToString("0.000");
        }
    }
}
