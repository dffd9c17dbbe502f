/*
 * Records per-file viewing state for a list of recently opened documents: the path, the last open
 * time, the thumbnail path, and the page, zoom, view, fit, split and draw modes last used.
 * RecentOpenFiles is a named List of these entries with no extra behaviour.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using ComPDFKit.PDFAnnotation;
using ComPDFKit.PDFDocument;
using ComPDFKitViewer;
using ComPDFKit.PDFWatermark;

namespace PDFSettings
{
    namespace Settings
    {
        public class RecentOpenFiles : List<OpenFileInfo>
        {
        }


        public class OpenFileInfo
        {
            public string FileName { get; set; } = "";
            public string FilePath { get; set; } = "";
            /// <summary>
            /// Defaults to the moment the object is created, not to any stored time.
            /// </summary>
            public DateTime LastOpenTime { get; set; } = DateTime.Now;
            public string ThumbImgPath = "";
            public int LastPageIndex = 0;
            public double LastZoom = 1;
            public ViewMode LastViewMode = ViewMode.SingleContinuous;
            public FitMode LastFitMode = FitMode.FitFree;
            public SplitMode LastSplitMode = SplitMode.None;
            public bool ShowHighLightLink = true;
            public bool LastPageSpace = true;
            public DrawModes LastDrawMode = DrawModes.Draw_Mode_Normal;
            /// <summary>
            /// uint.MaxValue has all 32 bits set.
            /// </summary>
            public uint LastFillColor = uint.MaxValue;
            public Color LastFillBrushColor = Brushes.White.Color;

        }

    }
}
