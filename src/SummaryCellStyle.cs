/*
 * Display flags for a summary cell; a null color means none was chosen.
 */
using System.Windows.Media;

namespace Brimerel.MIP.Platform.Domain
{
    public class SummaryCellStyle
    {
        public SummaryCellStyle()
        {
        }

        public bool Strikethrough { get; set; }

        public bool Italic { get; set; }

        public Color? BackgroundColor { get; set; }

        public Color? ForegroundColor { get; set; }
    }
}
