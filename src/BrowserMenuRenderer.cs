/// <summary>
/// Paints menu strips with a fixed dark gray for highlighted and pressed items: the renderer hands
/// a BrowserColors table to the professional renderer base, which reads the overridden color
/// properties while drawing. BrowserColors gives selection, border and both pressed and selected
/// gradient ends the same RGB(63,63,63), so each gradient is drawn as one flat color.
/// submenuColorTable keeps that gray for selection and border and adds a darker RGB(39,40,45) image
/// margin; it takes effect only when a renderer is built with it.
/// </summary>
public class BrowserMenuRenderer : System.Windows.Forms.ToolStripProfessionalRenderer
{
    public BrowserMenuRenderer() : base(new BrowserColors()) { }
}

public class BrowserColors : System.Windows.Forms.ProfessionalColorTable
{
    //backcolor when submenu entered
    public override System.Drawing.Color MenuItemSelected
    {
        get
        {
            return System.Drawing.Color.FromArgb(63, 63, 63);
        }
    }

    public override System.Drawing.Color MenuItemBorder
    {
        get
        {
            return System.Drawing.Color.FromArgb(63, 63, 63);
        }
    }

    /// <summary>
    /// Begin and end share one value, so the selected-item gradient collapses to a solid fill.
    /// </summary>
    public override System.Drawing.Color MenuItemSelectedGradientBegin
    {
        get
        {
            return System.Drawing.Color.FromArgb(63, 63, 63);
        }
    }
    public override System.Drawing.Color MenuItemSelectedGradientEnd
    {
        get
        {
            return System.Drawing.Color.FromArgb(63, 63, 63);
        }
    }

    public override System.Drawing.Color MenuItemPressedGradientBegin
    {
        get
        {
            return System.Drawing.Color.FromArgb(63, 63, 63);
        }
    }
    public override System.Drawing.Color MenuItemPressedGradientEnd
    {
        get
        {
            return System.Drawing.Color.FromArgb(63, 63, 63);
        }
    }
}
public class submenuColorTable : System.Windows.Forms.ProfessionalColorTable
{
    public override System.Drawing.Color MenuItemSelected {
        get { return System.Drawing.Color.FromArgb(63, 63, 63); }
    }
    
    public override System.Drawing.Color MenuItemBorder
    {
        get { return System.Drawing.Color.FromArgb(63, 63, 63); }
    }
    /// <summary>
    /// Begin, middle and end all return RGB(39,40,45), so the icon margin is painted as a flat
    /// strip.
    /// </summary>
    public override System.Drawing.Color ImageMarginGradientBegin
    {
        get
        {
            return System.Drawing.Color.FromArgb(39, 40, 45);
        }
    }
    public override System.Drawing.Color ImageMarginGradientMiddle
    {
        get
        {
            return System.Drawing.Color.FromArgb(39, 40, 45);
        }
    }
    public override System.Drawing.Color ImageMarginGradientEnd
    {
        get
        {
            return System.Drawing.Color.FromArgb(39, 40, 45);
        }
    }
}
