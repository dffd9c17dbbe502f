/*
 * Converts WPF coordinates between DPI-dependent values and 96-DPI-based values, and on to
 * 72-per-inch points, using the system DPI read once when the type loads. The static constructor
 * fills Dpi by reflection, and every other member derives from it through ScaleDpi (96 / Dpi). The
 * Related and Unrelated variants are therefore inverses of each other, and the Rect, Point and
 * Size versions apply them to each component.
 */
using System;
using System.Windows;
using System.Reflection;

namespace PDFSettings
{
    class Helpers
    {
        public static int Dpi { get; private set; }

        public static float ScaleDpi
        {
            get { return 96f / Helpers.Dpi; }
        }

        public static double ScaleFactor
        {
            get
            {
                // At 96 DPI this is 96 / 72 ≈ 1.333.
                return Helpers.Dpi / 72.0;
            }
        }

        public static double InvertScaleFactor
        {
            get
            {
                return 72.0 / Helpers.Dpi;

            }
        }

        /// <summary>
        /// Reads the non-public static SystemParameters.Dpi by reflection; if that throws, the
        /// exception is swallowed and Dpi keeps its default of 0.
        /// </summary>
        static Helpers()
        {
            try
            {
                var flags = BindingFlags.Static | BindingFlags.NonPublic;
                var propertyInfo = typeof(SystemParameters).GetProperty("Dpi", flags);
                Dpi = (int)propertyInfo.GetValue(null, null);
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Truncates toward zero after scaling: at Dpi 120, ScaleDpi is 0.8, so 7 becomes 5.6 and
        /// then 5.
        /// </summary>
        public static int GetDpiUnrelatedNum(int oldValue)
        {
            return (int)(oldValue * Helpers.ScaleDpi);
        }

        public static double GetDpiUnrelatedNum(double oldValue)
        {
            return oldValue * Helpers.ScaleDpi;
        }

        /// <summary>
        /// Inverse of the double GetDpiUnrelatedNum: at Dpi 144, 96 becomes 96 / 0.6667 = 144.
        /// </summary>
        public static double GetDpiRelatedNum(double oldValue)
        {
            return oldValue / Helpers.ScaleDpi;
        }

        public static Rect GetDpiUnrelatedRect(Rect oldValue)
        {
            return new Rect(GetDpiUnrelatedNum(oldValue.Left), GetDpiUnrelatedNum(oldValue.Top), GetDpiUnrelatedNum(oldValue.Width), GetDpiUnrelatedNum(oldValue.Height));
        }

        /// <summary>
        /// Converts in two steps, first to 96-based units, then by 72/96 to points. At Dpi 144, a
        /// Left of 144 becomes 96, then 72.
        /// </summary>
        public static Rect GetRawRect(Rect oldValue)
        {
            Rect rect = new Rect(GetDpiUnrelatedNum(oldValue.Left), GetDpiUnrelatedNum(oldValue.Top), GetDpiUnrelatedNum(oldValue.Width), GetDpiUnrelatedNum(oldValue.Height));
            return new Rect(rect.Left * 72.0 / 96.0, rect.Top * 72.0 / 96.0, rect.Width * 72.0 / 96.0, rect.Height * 72.0 / 96.0);
        }

        public static Rect GetDpiRelatedRect(Rect oldValue)
        {
            return new Rect(GetDpiRelatedNum(oldValue.Left), GetDpiRelatedNum(oldValue.Top), GetDpiRelatedNum(oldValue.Width), GetDpiRelatedNum(oldValue.Height));
        }

        public static Point GetDpiUnrelatedPoint(Point oldValue)
        {
            return new Point(GetDpiUnrelatedNum(oldValue.X), GetDpiUnrelatedNum(oldValue.Y));
        }

        public static Point GetDpiRelatedPoint(Point oldValue)
        {
            return new Point(GetDpiRelatedNum(oldValue.X), GetDpiRelatedNum(oldValue.Y));
        }

        public static Size GetDpiUnrelatedSize(Size oldValue)
        {
            return new Size(GetDpiUnrelatedNum(oldValue.Width), GetDpiUnrelatedNum(oldValue.Height));
        }

        public static Size GetDpiRelatedSize(Size oldValue)
        {
            return new Size(GetDpiRelatedNum(oldValue.Width), GetDpiRelatedNum(oldValue.Height));
        }
    }
}
