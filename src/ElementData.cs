/*
 * Holds the eleven values of one element as get-only properties that only the constructor sets,
 * and labels each with a caption looked up by key in the AddinStrings resources, so a property
 * grid lists them under translated headings and has no setter through which to change them.
 */
using System.ComponentModel;
using TALLENEX.Applications.StruWalker.RevitImportAddIn.Resources;

namespace TALLENEX.Applications.StruWalker.RevitImportAddIn
{
    /// <summary>
    /// The values of one element that StruMISTrackItemForm shows, read-only, in its property grid.
    /// </summary>
    public class ElementData
    {
        /// <summary>
        /// Ten of the parameters are doubles, so callers must pass them in exactly this order; two
        /// swapped measures still compile and simply show under each other's captions.
        /// </summary>
        public ElementData(string family, string category, double length, double width, double height, double perimeter,
                           double area, double volume, double size, double overallWidth, double overallHeight)
        {
            Family = family;
            Category = category;
            Length = length;
            Width = width;
            Height = height;
            Perimeter = perimeter;
            Area = area;
            Volume = volume;
            Size = size;
            OverallWidth = overallWidth;
            OverallHeight = overallHeight;
        }

        [CaptionDisplayName("FamilyPropertyCaption")] public string Family { get; }
        [CaptionDisplayName("CategoryPropertyCaption")] public string Category { get; }
        [CaptionDisplayName("LengthPropertyCaption")] public double Length { get; }
        [CaptionDisplayName("WidthPropertyCaption")] public double Width { get; }
        [CaptionDisplayName("HeightPropertyCaption")] public double Height { get; }
        [CaptionDisplayName("PerimeterPropertyCaption")] public double Perimeter { get; }
        [CaptionDisplayName("AreaPropertyCaption")] public double Area { get; }
        [CaptionDisplayName("VolumePropertyCaption")] public double Volume { get; }
        [CaptionDisplayName("SizePropertyCaption")] public double Size { get; }
        [CaptionDisplayName("OverallWidthPropertyCaption")] public double OverallWidth { get; }
        [CaptionDisplayName("OverallHeightPropertyCaption")] public double OverallHeight { get; }

        /// <summary>
        /// Shows a property under the AddinStrings caption of the given key.
        /// </summary>
        private class CaptionDisplayNameAttribute : DisplayNameAttribute
        {
            /// <summary>
            /// GetString with only a key uses the current UI culture, and the lookup runs whenever
            /// reflection builds the attribute, so the caption follows the language the add-in runs
            /// under.
            /// </summary>
            public CaptionDisplayNameAttribute(string captionKey) : base(AddinStrings.ResourceManager.GetString(captionKey)) { }
        }
    }
}
