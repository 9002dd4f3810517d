using System.Windows.Forms;
using System.Drawing.Drawing2D;

public class TransparentPanel : System.Windows.Forms.Panel
{
    bool transparentBackground = false;
    bool redrawBackground = true;

    public TransparentPanel()
    {
    }

    //Draw the background if called.
    protected override void OnPaintBackground(PaintEventArgs pe)
    {
        if (redrawBackground)
            base.OnPaintBackground(pe);
    }

    // Summary:
    //     Sets whether a custom panel paints the background.
    //
    // Parameters:
    //   value:
    //     True if the control paints the background; otherwise, false.
    public void EnablePaintBackground(bool value)
    {
        this.redrawBackground = value;
    }

    // Summary:
    //     Gets the value last passed to SetTransparentBackground.
    public bool GetTransparentBackground()
    {
        return this.transparentBackground;
    }

    // Summary:
    //     Stores the value and turns painting in WM_PAINT and double buffering
    //     on or off accordingly.
    public void SetTransparentBackground(bool value)
    {
        this.transparentBackground = value;

        this.SetStyle(ControlStyles.AllPaintingInWmPaint, value);
        this.SetStyle(ControlStyles.DoubleBuffer, value);
    }
}
