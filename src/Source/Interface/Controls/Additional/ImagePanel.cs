using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

/// <summary>
/// This is a control that works similar to a PictureBox, but has the added feature
/// of being able to place the watermark image in the bottom right corner instead
/// of covering the whole control.
/// </summary>
public class WatermarkPanel : System.Windows.Forms.UserControl
{
    #region Private members

    private Image _image;
    /// <summary>
    /// BottomRight must match ResetWatermarkLocation and ShouldSerializeWatermarkLocation.
    /// </summary>
    private SolleNix.WatermarkImageLocation _imageLocation = SolleNix.WatermarkImageLocation.BottomRight;
    #endregion

    #region Constructors and destructors

    /// <summary>
    /// Constructor.
    /// </summary>
    public WatermarkPanel()
    {
        this.SetStyle(ControlStyles.ResizeRedraw, true);
        this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        this.SetStyle(ControlStyles.UserPaint, true);
        this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        this.SetStyle(ControlStyles.DoubleBuffer, true);
        this.SetStyle(ControlStyles.ContainerControl, true);
        InitializeLookAndFeel();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
        // The image is disposed whether or not disposing is true, so the control owns the image it
        // was given.
        if ( _image != null )
        {
            _image.Dispose();
            _image = null;
        }
        base.Dispose( disposing );
    }

    #endregion

    #region Public members
    /// <summary>
    /// The image to display.
    /// </summary>
    public System.Drawing.Image GetWatermarkImage()
    {
        return _image;
    }

    public void SetWatermarkImage(System.Drawing.Image value)
    {
        _image = value; Invalidate();
    }

    /// <summary>
    /// Sets the image to null (Nothing in Visual Basic).
    /// </summary>
    public void ResetWatermarkImage()
    {
        _image = null; Invalidate();
    }

    /// <summary>
    /// Indicates whether the image is set to something other than null (Nothing in Visual Basic).
    /// </summary>
    public bool ShouldSerializeWatermarkImage()
    {
        return  _image != null;
    }

    /// <summary>
    /// Specifies where to position the image.  The image is clipped if it is
    /// larger than the client rectangle.
    /// </summary>
    public SolleNix.WatermarkImageLocation GetWatermarkLocation()
    {
        return _imageLocation;
    }

    public void SetWatermarkLocation(SolleNix.WatermarkImageLocation value)
    {
        _imageLocation = value; Invalidate();
    }

    /// <summary>
    /// Sets the image location to its default value.
    /// </summary>
    public void ResetWatermarkLocation()
    {
        _imageLocation = SolleNix.WatermarkImageLocation.BottomRight;
    }

    /// <summary>
    /// Indicates whether the image location is set to something other than its default value.
    /// </summary>
    public bool ShouldSerializeWatermarkLocation()
    {
        return  _imageLocation != SolleNix.WatermarkImageLocation.BottomRight;
    }

    #endregion

    #region Helper methods

    /// <summary>
    /// Called when the background needs to be repainted.
    /// </summary>
    protected override void OnPaintBackground( PaintEventArgs args )
    {
        // Find a nearby color on the color palette.
        Color nearestColor = args.Graphics.GetNearestColor( this.BackColor );
        
        // If we don't find the exact color...
        if ( nearestColor != this.BackColor)
        {
            // Draw with a color we're sure is correct.
            args.Graphics.Clear( nearestColor );
        }
        else
        {
            // Draw with the color that the user specified.
            args.Graphics.Clear( this.BackColor );
        }

        if ( _image != null )
        {
            // Starts at (0, 0), which is the TopLeft position. TopLeft therefore needs no case in
            // the switch below.
            Rectangle imageBounds = new Rectangle(0, 0, _image.Width, _image.Height);
            switch (_imageLocation)
            {
                case SolleNix.WatermarkImageLocation.TopRight:
                    // Right-aligned. Client width 200 and image width 64 give x = 136. An image
                    // wider than the client gets a negative x and is clipped on the left.
                    imageBounds.Location = new Point(this.ClientRectangle.Right - _image.Width, 0);
                    break;
                case SolleNix.WatermarkImageLocation.BottomLeft:
                    imageBounds.Location = new Point(0, this.ClientRectangle.Bottom - _image.Height);
                    break;
                case SolleNix.WatermarkImageLocation.BottomRight:
                    imageBounds.Location = new Point(this.ClientRectangle.Right - _image.Width, 
                        this.ClientRectangle.Bottom - _image.Height);
                    break;
                case SolleNix.WatermarkImageLocation.Center:
                    // Client 200x100 and image 64x40 give (68, 30). Bottom equals Height here
                    // because the client rectangle starts at (0, 0).
                    imageBounds.Location = new Point((this.ClientRectangle.Width - _image.Width)/2, 
                        (this.ClientRectangle.Bottom - _image.Height)/2);
                    break;
                case SolleNix.WatermarkImageLocation.Tiled:
                    // Tiled covers the whole client, so the intersection test below passes for any
                    // non-empty clip.
                    imageBounds = this.ClientRectangle;
                    break;
            }

            // Don't draw when we don't need to
            if (args.ClipRectangle.IntersectsWith(imageBounds))
            {
                switch (_imageLocation)
                {
                    case SolleNix.WatermarkImageLocation.BottomRight:
                    case SolleNix.WatermarkImageLocation.BottomLeft:
                    case SolleNix.WatermarkImageLocation.TopLeft:
                    case SolleNix.WatermarkImageLocation.TopRight:
                    case SolleNix.WatermarkImageLocation.Center:
                        // DrawImageUnscaled draws at the image's own size and uses only the
                        // rectangle's location.
                        args.Graphics.DrawImageUnscaled(_image, imageBounds);
                        break;

                    case SolleNix.WatermarkImageLocation.Tiled:
                        DrawImageTiled(args.Graphics);

                        break;
                }
            }
        } 
    }

    /// <summary>
    /// Draws the image tiled along its x-axis and y-axis to ensure no part of the client area is visible.
    /// </summary>
    private void DrawImageTiled(Graphics graphics)
    {
        // The assert fires in debug builds every time a tiled watermark is painted.
        System.Diagnostics.Debug.Assert (false, "WatermarkImageLocation.Tiled has been marked as deprecated !");

        // Ceiling covers a partial last tile. Width 200 and image width 64 give 4 tiles (256px),
        // and the overflow is clipped.
        int number_x_tiled = (int)System.Math.Ceiling((double)this.ClientRectangle.Width / _image.Width);
        int number_y_tiled = (int)System.Math.Ceiling((double)this.ClientRectangle.Height / _image.Height);

        for (int y=0; y<number_y_tiled; ++y)
        {
            for (int x=0; x<number_x_tiled; ++x)
            {
                graphics.DrawImageUnscaled(_image, x * _image.Width, y * _image.Height);
            }
        }
    }

    /// <summary>
    /// Registers the handlers needed by the look and feel of this control.
    /// </summary>
    private void InitializeLookAndFeel ()
    {
        // Register an event handler to be informed when the control is re-sized.
        this.Resize += new EventHandler (this.ImagePanel_Resize);
    }

    /// <summary>
    /// Do whatever is required here when the control is resized.
    /// </summary>
    private void ImagePanel_Resize (Object sender, EventArgs e)
    {
        // Refresh invalidates and repaints at once, so anchored positions such as BottomRight
        // follow the new size.
        this.Refresh();
    }

    #endregion
}
