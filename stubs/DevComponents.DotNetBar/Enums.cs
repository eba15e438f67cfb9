// Stand-in for DevComponents.DotNetBar (a commercial WinForms control set): the enums and event types the parts use.
using System;

namespace DevComponents.DotNetBar
{
    #region Enums

    /// <summary>Look of a control; stored only.</summary>
    public enum eDotNetBarStyle
    {
        OfficeXP = 0,
        Office2000 = 1,
        Office2007 = 4
    }

    /// <summary>Part of the colour scheme a style colour is taken from when it has no colour of its own.</summary>
    public enum eColorSchemePart
    {
        None = 0,
        PanelBorder,
        PanelText,
        ItemText,
        BarDockedBorder
    }

    /// <summary>Side a bar docks to; stored only.</summary>
    public enum eDockSide
    {
        None = 0,
        Top
    }

    /// <summary>What a button shows; stored only (image and text are always shown).</summary>
    public enum eButtonStyle
    {
        Default = 0,
        ImageAndText
    }

    /// <summary>How rarely used menu items show; stored only.</summary>
    public enum ePersonalizedMenus
    {
        Disabled = 0,
        DisplayOnHover
    }

    /// <summary>Border of a panel style.</summary>
    public enum eBorderType
    {
        None = 0,
        SingleLine,
        RaisedInner
    }

    /// <summary>Border of one side of an element style.</summary>
    public enum eStyleBorderType
    {
        None = 0,
        Solid
    }

    /// <summary>Sides a panel border is drawn on.</summary>
    [Flags]
    public enum eBorderSide
    {
        None = 0,
        Left = 1,
        Right = 2,
        Top = 4,
        Bottom = 8,
        All = Left | Right | Top | Bottom
    }

    /// <summary>Look of a tab strip; stored only.</summary>
    public enum eTabStripStyle
    {
        Metro = 0
    }

    /// <summary>How tabs are laid out; stored only.</summary>
    public enum eTabLayoutType
    {
        FixedWithNavigationBox = 0
    }

    /// <summary>Direction items are laid out in.</summary>
    public enum eOrientation
    {
        Horizontal = 0,
        Vertical
    }

    /// <summary>Where a button's image stands against its text.</summary>
    public enum eImagePosition
    {
        Left = 0
    }

    /// <summary>Corners of a panel; stored only.</summary>
    public enum eCornerType
    {
        Square = 0,
        Rounded,
        Diagonal
    }

    #endregion

    #region Events

    /// <summary>Handler of ExpandablePanel.ExpandedChanged.</summary>
    public delegate void ExpandChangeEventHandler(object sender, ExpandedChangeEventArgs e);

    /// <summary>Arguments of ExpandablePanel.ExpandedChanged.</summary>
    public class ExpandedChangeEventArgs : EventArgs
    {
    }

    #endregion
}
