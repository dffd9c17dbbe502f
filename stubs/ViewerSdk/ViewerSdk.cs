// Stand-in for the viewer SDK that PDFSettings is built against: only the enums and members that
// the settings classes name, in the namespaces of their using lines.

namespace ComPDFKitViewer
{
    public enum ViewMode { SingleContinuous }
    public enum FitMode { FitFree, FitSize }
    public enum SplitMode { None }
    public enum DrawModes { Draw_Mode_Normal }
}

namespace ComPDFKitViewer.AnnotEvent
{
    public enum AnnotArgsType { }
    public enum StampType { }
    public enum TextStampSharp { }
    public enum TextStampColor { }
}

namespace ComPDFKit.PDFAnnotation
{
    public enum C_LINE_TYPE { }
}

namespace ComPDFKit.PDFWatermark
{
    public enum C_Watermark_Type { WATERMARK_TYPE_UNKWON }
    public enum C_Watermark_Horizalign { WATERMARK_HORIZALIGN_CENTER }
    public enum C_Watermark_Vertalign { WATERMARK_VERTALIGN_CENTER }
}

namespace ComPDFKit.PDFDocument
{
    public enum C_Background_Type { BG_TYPE_COLOR }
    public enum C_Background_Horizalign { BG_HORIZALIGN_CENTER }
    public enum C_Background_Vertalign { BG_VERTALIGN_CENTER }
}
