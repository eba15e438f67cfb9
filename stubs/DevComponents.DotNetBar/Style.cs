// Stand-in for DevComponents.DotNetBar (a commercial WinForms control set): the style and colour-scheme objects the parts set.
using System.Collections;
using System.Drawing;

namespace DevComponents.DotNetBar
{
    #region ColorEx

    /// <summary>
    /// A style colour: its own colour, or else a part of the colour scheme (the owner then picks a system colour).
    /// </summary>
    public class ColorEx
    {
        public Color Color { get; set; } = Color.Empty;

        public eColorSchemePart ColorSchemePart { get; set; }

        /// <summary>The colour to use: its own, or the given fallback when it has none.</summary>
        internal Color Or(Color fallback)
        {
            // ColorSchemePart is ignored here, so a colour that has only a scheme part falls back
            // to whatever the caller passes. In DotNetBar such a colour is taken from that part of
            // the control's colour scheme.
            return Color.IsEmpty ? fallback : Color;
        }
    }

    #endregion

    #region ItemStyle

    /// <summary>Style of a panel or title: gradient back colours, fore colour, border and font.</summary>
    public class ItemStyle
    {
        public ColorEx BackColor1 { get; } = new ColorEx();

        public ColorEx BackColor2 { get; } = new ColorEx();

        public ColorEx BorderColor { get; } = new ColorEx();

        public ColorEx ForeColor { get; } = new ColorEx();

        public StringAlignment Alignment { get; set; }

        public int GradientAngle { get; set; }

        public eBorderType Border { get; set; }

        public eBorderSide BorderSide { get; set; } = eBorderSide.All;

        /// <summary>
        /// PanelEx in this stub never reads this and draws every border one pixel wide. In
        /// DotNetBar it sets the border's thickness.
        /// </summary>
        public int BorderWidth { get; set; } = 1;

        public eCornerType CornerType { get; set; }

        public Font Font { get; set; }
    }

    #endregion

    #region ElementStyle

    /// <summary>Style of an item panel's background or a text box border.</summary>
    public class ElementStyle
    {
        /// <summary>Name of a predefined style; stored only.</summary>
        public string Class { get; set; }

        public Color BackColor { get; set; } = Color.Empty;

        public Color BorderColor { get; set; } = Color.Empty;

        public eStyleBorderType BorderTop { get; set; }

        public eStyleBorderType BorderBottom { get; set; }

        public eStyleBorderType BorderLeft { get; set; }

        public eStyleBorderType BorderRight { get; set; }

        public int BorderTopWidth { get; set; }

        public int BorderBottomWidth { get; set; }

        public int BorderLeftWidth { get; set; }

        public int BorderRightWidth { get; set; }

        public int PaddingTop { get; set; }

        public int PaddingBottom { get; set; }

        public int PaddingLeft { get; set; }

        public int PaddingRight { get; set; }
    }

    #endregion

    #region Colour schemes

    /// <summary>One stop of a background gradient.</summary>
    public class BackgroundColorBlend
    {
        public BackgroundColorBlend(Color color, float position)
        {
            Color = color;
            Position = position;
        }

        public Color Color { get; set; }

        public float Position { get; set; }
    }

    /// <summary>The stops of a background gradient.</summary>
    public class BackgroundColorBlendCollection : CollectionBase
    {
        public void AddRange(BackgroundColorBlend[] blends)
        {
            foreach (BackgroundColorBlend blend in blends)
            {
                List.Add(blend);
            }
        }
    }

    /// <summary>Colours of a tab control; stored only.</summary>
    public class TabColorScheme
    {
        public Color TabBackground { get; set; }

        public Color TabBackground2 { get; set; }

        public Color TabItemBackground { get; set; }

        public Color TabItemBackground2 { get; set; }

        public Color TabItemBorder { get; set; }

        public Color TabItemText { get; set; }

        public Color TabItemHotText { get; set; }

        public Color TabItemSelectedText { get; set; }

        public Color TabPanelBackground2 { get; set; }

        public BackgroundColorBlendCollection TabItemBackgroundColorBlend { get; } = new BackgroundColorBlendCollection();

        public BackgroundColorBlendCollection TabItemHotBackgroundColorBlend { get; } = new BackgroundColorBlendCollection();

        public BackgroundColorBlendCollection TabItemSelectedBackgroundColorBlend { get; } = new BackgroundColorBlendCollection();
    }

    /// <summary>Colours of a bar and its menus; stored only.</summary>
    public class ColorScheme
    {
        public Color BarBackground { get; set; }

        public Color BarBackground2 { get; set; }

        public Color BarCaptionBackground { get; set; }

        public Color BarCaptionBackground2 { get; set; }

        public Color BarCaptionInactiveText { get; set; }

        public Color BarCaptionText { get; set; }

        public Color BarDockedBorder { get; set; }

        public Color BarFloatingBorder { get; set; }

        public Color BarPopupBackground { get; set; }

        public Color CustomizeText { get; set; }

        public Color DockSiteBackColor { get; set; }

        public Color DockSiteBackColor2 { get; set; }

        public Color ExplorerBarBackground { get; set; }

        public Color ExplorerBarBackground2 { get; set; }

        public Color ItemBackground { get; set; }

        public Color ItemBackground2 { get; set; }

        public Color ItemCheckedBackground { get; set; }

        public Color ItemCheckedBackground2 { get; set; }

        public Color ItemCheckedBorder { get; set; }

        public Color ItemCheckedText { get; set; }

        public Color ItemDisabledText { get; set; }

        public Color ItemExpandedBackground { get; set; }

        public Color ItemExpandedBackground2 { get; set; }

        public Color ItemExpandedBorder { get; set; }

        public Color ItemExpandedShadow { get; set; }

        public Color ItemExpandedText { get; set; }

        public Color ItemHotBackground { get; set; }

        public Color ItemHotBackground2 { get; set; }

        public Color ItemHotBorder { get; set; }

        public Color ItemHotText { get; set; }

        public Color ItemPressedBackground { get; set; }

        public Color ItemPressedBackground2 { get; set; }

        public Color ItemPressedBorder { get; set; }

        public Color ItemPressedText { get; set; }

        public Color ItemSeparator { get; set; }

        public Color ItemText { get; set; }

        public Color MenuBackground { get; set; }

        public Color MenuBackground2 { get; set; }

        public Color MenuBarBackground { get; set; }

        public Color MenuBarBackground2 { get; set; }

        public Color MenuBorder { get; set; }

        public Color MenuSide { get; set; }

        public Color MenuSide2 { get; set; }

        public int ItemBackgroundGradientAngle { get; set; }
    }

    #endregion
}
