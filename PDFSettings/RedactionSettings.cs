/*
 * Holds the look of a redaction mark as properties over private backing fields with defaults: red
 * line and font colour, black fill, size 14, left alignment and text turned off. The setters only
 * store values, with no checks or change notification.
 */
using System.Windows.Media;
using System.Windows;

namespace PDFSettings
{
    public class RedactionSettings
    {
        private string content = "";
        public string Content
        {
            get { return content; }
            set { content = value; }
        }
        private Color linecolor = Colors.Red;
        public Color LineColor
        {
            get { return linecolor; }
            set { linecolor = value; }
        }
        private Color bgcolor = Colors.Black;
        public Color BgColor
        {
            get { return bgcolor; }
            set { bgcolor = value; }
        }
        private Color fontcolor = Colors.Red;
        public Color FontColor
        {
            get { return fontcolor; }
            set { fontcolor = value; }
        }
        /// <summary>
        /// Stored as an int, so fractional font sizes cannot be kept.
        /// </summary>
        private int fontsize = 14;
        public int FontSize
        {
            get { return fontsize; }
            set { fontsize = value; }
        }
        private bool isusetext = false;
        public bool isUseText
        {
            get { return isusetext; }
            set { isusetext = value; }
        }

        private TextAlignment align = TextAlignment.Left;
        public TextAlignment Align
        {
            get { return align; }
            set { align = value; }
        }
    }
}
