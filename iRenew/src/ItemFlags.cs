using System;

/// <summary>
/// Flags used in the manipulation of menu items. 
/// Note: use | to combine options.
/// </summary>
public enum ItemFlags : int
{
    /// <summary>
    /// (Not recommended for use with SetMenuItemFlag)
    /// </summary>
    mfUnchecked = 0,

    /// <summary>
    /// (Not recommended for use with SetMenuItemFlag)
    /// </summary>
    mfString = 0,

    /// <summary>
    /// Makes the menu item inoperative.
    /// </summary>
    mfDisabled = 0x00000002,

    /// <summary>
    /// Disables the menu item and grays it out.
    /// </summary>
    mfGrayed = 0x00000001,

    /// <summary>
    /// Places a checkmark next to the item. If the application supplies check-mark 
    /// bitmaps (see SetMenuItemBitmap), this flag displays the bitmap at the menu item.
    /// </summary>
    mfChecked = 8,

    /// <summary>
    /// Specifies that the menu item opens a drop-down menu or submenu. 
    /// The uIDNewItem parameter specifies a menu handle to associate with the menu item.
    /// </summary>
    mfPopup = 16,

    /// <summary>
    /// Places the item on a new line (for menu-bar items) or in a new column
    /// (for drop-down menu, submenu, or shortcut menu items).  
    /// For a drop-down menu, submenu, or shortcut menu, 
    /// a vertical line separates the new column from the old.
    /// </summary>
    mfBarBreak = 0x00000020,

    /// <summary>
    /// Places the item in a new line (for menu-bar items) or in a new column 
    /// (for drop-down menu, submenu, or shortcut menu items) without separating columns.
    /// </summary>
    mfBreak = 0x00000040,

    /// <summary>
    /// Specifies that the uItem parameter gives the identifier of the menu item. 
    /// If neither the mfByCommand nor mfByPosition flag is specified, 
    /// the mfByCommand flag is the default flag.
    /// </summary>
    mfByCommand = 0x00000000, 
    
    /// <summary>
    /// Specifies that the uItem parameter gives the zero-based relative position
    /// of the menu item.
    /// </summary>
    mfByPosition = 0x00000400,

    /// <summary>
    /// Specifies that the item is a separator. This flag is valid only 
    /// if the menu is owner-drawn. The other members in the MENUITEMINFO structure 
    /// pointed to by lpmii are ignored. Normally, a separator 
    /// will not be highlighted and will not cause a ToolTip to be displayed.
    /// </summary>
    mfSeparator = 0x00000800
}
