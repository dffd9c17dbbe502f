/*
 * Plain settings and template data for the application, built from public fields and
 * auto-properties with defaults and no logic beyond one keyed collection. APPSettingProperties is
 * the root: it groups nested option objects with lists of paths, colours and flags. Each empty
 * List subclass only gives a collection a named type. DefaultAnnotProperties keeps per-tool
 * annotation defaults, and setting a property replaces earlier entries that share its tool type
 * and, when given, its save key. The watermark and background templates derive their default
 * spacing from Helpers.Dpi, so they depend on Helpers' static constructor having read the screen
 * DPI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using ComPDFKitViewer;
using ComPDFKit.PDFWatermark;
using ComPDFKit.PDFDocument;
using ComPDFKitViewer.AnnotEvent;


namespace PDFSettings
{
    /// <summary>
    /// Every field is created inline, so a new instance starts with non-null groups and empty lists
    /// and needs no further setup.
    /// </summary>
    public class APPSettingProperties
    {
        #region DescriptionProperty
        public DescriptionPropertyClass Description = new DescriptionPropertyClass();

        #endregion

        #region InitialView

        public InitialVIewPropertyClass InitialVIew = new InitialVIewPropertyClass();

        #endregion

        #region Annotate

        public AnnotatePropertyClass Annotate = new AnnotatePropertyClass();


        #endregion
        #region CustomColor

        public List<Color> CustomColorList = new List<Color>();

        #endregion
        #region CustomStamp

        public int DateMode = 0;
        public string CustomAuthor = "PDF Reader Pro";
        public int TabSelectedIndex = 0;
        public bool IsFixed = true;
        public List<string> NeedToDeletePath = new List<string>();
        public List<string> CustomStampFilePathLists = new List<string>();
        public List<string> SignatureFilePathLists = new List<string>();
        /// <summary>
        /// Captured once when the instance is built, as the culture's name string such as en-US;
        /// later changes to the UI culture do not update it.
        /// </summary>
        public string culture = System.Globalization.CultureInfo.CurrentUICulture.ToString();
        public int RecentFileListMode = 0;
        public List<string> NeedToOpenFileList = new List<string>();


        #endregion
    }

    public class DescriptionPropertyClass
    {
        string author = "PDF Reader Pro";
        public string Author { get { return author; } set { author = value; } }

        public int OpenDocumentMode = 1;

        public int HideOpenTabWindow = 0;

        public ViewMode DefualtLayout = ViewMode.SingleContinuous;

        public FitMode NewDocumentFitMode = FitMode.FitSize;

        public ViewMode DefualtLayoutInFullScreen = ViewMode.SingleContinuous;

        public bool IsOpenLastFilesAtStart = false;
        public bool IsRememberLastPageViewed = true;
        public bool IsOpenPanelOnlyforOutline = false;

    }
    public class InitialVIewPropertyClass
    {
        /// <summary>
        /// The colour is kept as a hex string rather than a Color, so any consumer must parse it.
        /// </summary>
        public string Background = "#DBDDE5";
    }
    public class AnnotatePropertyClass
    {
        public int TextAlign = 0;
        public string TextFontFamaily = "Helvetica";
        public string AnchoredFamaily = "Helvetica";
    }

    public class HeaderFooterList : List<BatesHeaderFooterItem>
    {

    }
    public class BatesList : List<BatesHeaderFooterItem>
    {

    }
    /// <summary>
    /// One header/footer or Bates configuration; TextData holds the text for each slot and margin
    /// holds the offsets, with no length checks here.
    /// </summary>
    public class BatesHeaderFooterItem
    {
        /// <summary>
        /// File name
        /// </summary>
        public string FileName { get; set; } = "";
        /// <summary>
        /// contentItem is a struct, so entries in this array are held by value: changing a field on
        /// a copy taken from the array does not change the stored entry.
        /// </summary>
        public contentItem[] TextData { get; set; }
        public float[] margin { get; set; }


        /// <summary>
        /// PageRange
        /// </summary>
        public string PageRange { get; set; } = "0";

        /// <summary>
        /// Start Page Number
        /// </summary>
        public int StarPagetNumber { get; set; } = 1;

        /// <summary>
        /// Prefix
        /// </summary>
        public string Prefix { get; set; } = "";

        /// <summary>
        /// Suffix
        /// </summary>
        public string Suffix { get; set; } = "";

        /// <summary>
        /// Digit Number
        /// </summary>
        public int DigitNumber { get; set; } = 1;

        /// <summary>
        /// Page Number Format
        /// </summary>
        public string PageNumberFormat { get; set; } = "1";

        /// <summary>
        /// Date Time Format
        /// </summary>
        public string DateTimeFormat { get; set; } = "m/d";

        /// <summary>
        /// Page range tag
        /// </summary>
        public string PageRangeTag { get; set; } = "All";

    }
    /// <summary>
    /// Six text positions, header then footer, each split into left, centre and right, numbered 0
    /// to 5 in that order.
    /// </summary>
    public enum BateHeaderFooter_ContentType
    {
        L_Header = 0,
        C_Header,
        R_Header,
        L_Footer,
        C_Footer,
        R_Footer
    }
    /// <summary>
    /// Mixes properties (text, textTag) with public fields; a default instance has null text and
    /// L_Header as textTag, since that member is 0.
    /// </summary>
    public struct contentItem
    {
        public string text { get; set; }
        public string fontName;
        public float fontSize;
        public float fontColorR;
        public float fontColorG;
        public float fontColorB;
        public BateHeaderFooter_ContentType textTag { get; set; }
    }

    public class CustomStampList : List<StampAnnote>
    {

    }
    public class StampAnnote
    {
        public string StampText;
        public string StampTextDate;
        public int ImageWidth;
        public int ImageHeight;
        public int StampWidth;
        public int StampHeight;
        public string ImagePath;
        public string SourcePath;
        public ComPDFKitViewer.AnnotEvent.StampType Type;
        public TextStampSharp TextSharp;
        public TextStampColor TextColor;
        public string ImageType;
    }

    /// <summary>
    /// Stored default look for one annotation tool; SaveKey lets several defaults coexist for the
    /// same tool type.
    /// </summary>
    public class DefaultAnnotProperty
    {
        public AnnotArgsType AnnotToolType;
        public string FontFamily = string.Empty;
        public Color ForgoundColor;
        public Color BackgroundColor;
        public Color BorderColor;
        public double Opacity;
        public double Thickness;
        public double FontSize;
        public System.Windows.FontStyle FontStyle;
        public System.Windows.FontWeight FontWeight;
        public System.Windows.TextAlignment TextAlign;
        public string NoteText = string.Empty;
        public string SaveKey;
        public ComPDFKit.PDFAnnotation.C_LINE_TYPE HeadLineType;
        public ComPDFKit.PDFAnnotation.C_LINE_TYPE TailLineType;
        public List<double> DashArray;
    }
    public class DefaultAnnotProperties : List<DefaultAnnotProperty>
    {
        /// <summary>
        /// Returns the first entry for the tool in list order, whatever its SaveKey, or null if
        /// none exists.
        /// </summary>
        public DefaultAnnotProperty GetAnnotProperty(AnnotArgsType annotToolType)
            => this.Where(x => x.AnnotToolType == annotToolType).FirstOrDefault();
        /// <summary>
        /// Matches both keys with string equality, so a null saveKey finds only entries whose
        /// SaveKey is null, not ones stored with an empty string.
        /// </summary>
        public DefaultAnnotProperty GetAnnotProperty(AnnotArgsType annotToolType, string saveKey)
            => this.Where(x => x.AnnotToolType == annotToolType && x.SaveKey == saveKey).FirstOrDefault();

        /// <summary>
        /// Works as replace-then-append: matching entries are removed and the new one goes to the
        /// end. A null argument throws when SaveKey is read.
        /// </summary>
        public void SetAnnotProperty(DefaultAnnotProperty annotProperty)
        {
            DefaultAnnotProperty[] arr = new DefaultAnnotProperty[0];
            // With a non-empty key only that tool's entry for that key is replaced; with a null or
            // empty key every entry of the tool type is removed, keyed ones included. Example:
            // given entries (Highlight, "a") and (Highlight, "b"), setting (Highlight, "") leaves
            // just the new entry.
            if (annotProperty.SaveKey != null && annotProperty.SaveKey != string.Empty)
            {
                // ToArray snapshots the matches first, because removing items while still
                // enumerating the Where query would throw when the list changes under the
                // enumerator.
                arr = this.Where(x => x.AnnotToolType == annotProperty.AnnotToolType && x.SaveKey == annotProperty.SaveKey).ToArray();
            }
            else
            {
                arr = this.Where(x => x.AnnotToolType == annotProperty.AnnotToolType).ToArray();
            }
            foreach (DefaultAnnotProperty item in arr)
            {
                this.Remove(item);
            }
            // Because the new entry goes last, GetAnnotProperty(type) can still return an older
            // keyed entry that sits ahead of it.
            this.Add(annotProperty);
        }

    }


    /// <summary>
    /// Counters and flags around showing a prompt dialog; both dates start at the instance's
    /// construction time.
    /// </summary>
    public class DialogCounter
    {
        public bool HasRateUs = false;
        public DateTime UpdateTime = DateTime.Now;

        //Show Date
        public DateTime ShowedDate = DateTime.Now;
        public int AppOpenedCount = 0;

        //Dialog Appeared Counter
        public int DialogShowedCount = 0;

        public bool SetDefualtAppDontShow = false;

        //Don't show again if the dialog has showed after update
        public bool HasShowedAfterUpdated = false;
    }




    public class WaterMarkTempleteList : List<WaterMarkTemplete>
    {

    }

    /// <summary>
    /// Deriving from EventArgs lets a template be passed directly as event data; pageRange has no
    /// default and stays null until set.
    /// </summary>
    public class WaterMarkTemplete : EventArgs
    {

        /// <summary>
        /// The range of the pages being operated on
        /// </summary>
        public string pageRange;
        /// <summary>
        /// The page range mode of the pages being operated on
        /// </summary>
        public string pageangeMode = "ALL";
        public int imageWidth;
        public int imageHeight;
        public string templeteName = "Watermark";
        public C_Watermark_Type type = C_Watermark_Type.WATERMARK_TYPE_UNKWON;
        public string fontName = "Helvetica";
        public float fontSize = 48f;
        public C_Watermark_Horizalign horizalign = C_Watermark_Horizalign.WATERMARK_HORIZALIGN_CENTER;
        public float horizOffset = 0;
        public bool isFullScreen = false;
        public string previeImagePath = "";
        public string imagepath = "";
        /// <summary>
        /// A byte covers 0 to 255, so the default 230 is about 90 percent.
        /// </summary>
        public byte opacity = 230;
        public float rotation = 0;
        public float scale = 1.0f;
        public string text = "Watermark";
        /// <summary>
        /// Three bytes, one per colour channel, defaulting to 255, 0, 0.
        /// </summary>
        public byte[] textcolor = { 255, 0, 0 };
        public C_Watermark_Vertalign vertalign = C_Watermark_Vertalign.WATERMARK_VERTALIGN_CENTER;
        public float vertOffset = 0;
        /// <summary>
        /// Millimetres are converted to device pixels as mm × Dpi / 25.4. At 96 DPI, 10 mm gives 10
        /// × 96 / 25.4 ≈ 37.8, and the 20 mm below gives ≈ 75.6. Both are computed once per
        /// instance from Helpers.Dpi at construction.
        /// </summary>
        public float horizontalSpacing = (float)(10 * Helpers.Dpi / 25.4);//10mm
        public float verticalSpacing = (float)(20 * Helpers.Dpi / 25.4);//20mm
        public bool isfront = true;
    }

    public class PDFBackgroundList : List<PDFBackgroundItem>
    {

    }
    /// <summary>
    /// Same layout as WaterMarkTemplete, but with a fill colour and print/view flags in place of
    /// the text and font settings.
    /// </summary>
    public class PDFBackgroundItem : EventArgs
    {
        /// <summary>
        /// The range of the pages being operated on
        /// </summary>
        public string pageRange;
        /// <summary>
        /// The page range mode of the pages being operated on
        /// </summary>
        public string pageangeMode = "ALL";
        public int imageWidth;
        public int imageHeight;
        public string templeteName = "Background";
        public C_Background_Type type = C_Background_Type.BG_TYPE_COLOR;
        public byte[] bgColor = { 255, 0, 0 };
        public C_Background_Horizalign horizalign = C_Background_Horizalign.BG_HORIZALIGN_CENTER;
        public float horizOffset = 0;
        public string previeImagePath = "";
        public string imagepath = "";
        public byte opacity = 230;
        public float rotation = 0;
        public float scale = 1.0f;
        public C_Background_Vertalign vertalign = C_Background_Vertalign.BG_VERTALIGN_CENTER;
        public float vertOffset = 0;
        /// <summary>
        /// Same millimetre-to-pixel conversion as the watermark spacing: 10 mm and 20 mm at the
        /// current Dpi.
        /// </summary>
        public float horizontalSpacing = (float)(10 * Helpers.Dpi / 25.4);
        public float verticalSpacing = (float)(20 * Helpers.Dpi / 25.4);
        public bool isCanPrint = true;
        public bool isCanView = true;
    }

    /// <summary>
    /// String members default to empty, so none is null on a new instance, while ActiveStatue and
    /// the two long trial bounds default to 0.
    /// </summary>
    public class ProductActiveInfo
    {
        public int ActiveStatue { get; set; }
        public string DeviceId { get; set; } = string.Empty;
        public string Version { get; set; } = string.Empty;
        public string SerialNumber { get; set; } = string.Empty;
        public string ProductCode { get; set; } = string.Empty;
        public long TrailStart { get; set; }
        public long TrailEnd { get; set; }


    }
    public class ProductActiveStore
    {
        public string SignData { get; set; } = string.Empty;
        public string CheckSum { get; set; } = string.Empty;
        public DateTime UpdateTime { get; set; }
    }

    public class SignatureList : List<ImageItem>
    {

    }
    public class ImageItem
    {
        public string Filesdata { get; set; }
        public string ImageFilePath { get; set; }
        public bool IsImage { get; set; }
    }
}
