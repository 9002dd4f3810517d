/*
 * A Windows Forms control that stretches one of two images over its whole client area, switching
 * to the highlighted image while the mouse is over it or it has focus, provided a highlighted
 * image is set. The image setters and the mouse and focus overrides update state and then call
 * IdentifyImageToDraw, which caches the chosen image and requests a repaint only when that choice
 * changes. OnPaint draws the cached image, at half opacity while the control is disabled.
 * Releasing Space on an enabled control raises Click.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

/// <summary>
/// A control that draws an image and switches to a highlighted image on hover or focus.
/// </summary>
public class ImageButton : System.Windows.Forms.Control
{
    private Image m_normalImage     = null;
    private Image m_highlightedImage= null;
    /// <summary>
    /// Cached by reference, so state changes that keep the same image cause no repaint.
    /// </summary>
    private Image m_drawingImage    = null; // One of the above. Value is assigned in IdentifyImageToDraw ().

    private Boolean m_mouseIsOver   = false;
    private Boolean m_hasFocus      = false;


    /// <summary>
    /// ImageButton constructor.
    /// </summary>
    public ImageButton ()
    {
        // Painting is done entirely in OnPaint with double buffering, and ResizeRedraw repaints
        // the whole control whenever its size changes.
        this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        SetStyle ( ControlStyles.ResizeRedraw, true );
        this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        this.SetStyle(ControlStyles.UserPaint, true);
        this.SetStyle(ControlStyles.DoubleBuffer, true);
    }


#region Custom property Image

    /// <summary>
    /// Normal state image.
    /// </summary>
    public Image GetImage ()
    {
        return m_normalImage;
    }


    public void SetImage ( Image value )
    {
        m_normalImage = value;

        IdentifyImageToDraw ();
    }


    public void ResetImage ()
    {
        m_normalImage = null;

        IdentifyImageToDraw ();
    }


    public bool ShouldSerializeImage ()
    {
        return ! ( m_normalImage == null );
    }
#endregion

#region Custom property HoverImage

    /// <summary>
    /// Highlighted (hover, focus) state image.
    /// </summary>
    public Image GetHoverImage ()
    {
        return m_highlightedImage;
    }


    public void SetHoverImage ( Image value )
    {
        m_highlightedImage = value;

        IdentifyImageToDraw ();
    }


    public void ResetHoverImage ()
    {
        m_highlightedImage = null;

        IdentifyImageToDraw ();
    }


    public bool ShouldSerializeHoverImage ()
    {
        return ! ( m_highlightedImage == null );
    }
#endregion


    protected override void OnMouseEnter ( EventArgs args )
    {
        m_mouseIsOver = true;
        IdentifyImageToDraw ();
        base.OnMouseEnter ( args );
    }


    protected override void OnMouseLeave ( EventArgs args )
    {
        m_mouseIsOver = false;
        IdentifyImageToDraw ();
        base.OnMouseLeave ( args );
    }


    /// <summary>
    /// Called when the control receives an input focus.
    /// </summary>
    /// <param name="args"></param>
    protected override void OnGotFocus ( EventArgs args )
    {
        m_hasFocus = true;
        IdentifyImageToDraw ();
        base.OnGotFocus ( args );
    }


    /// <summary>
    /// Called when the control loses an input focus.
    /// </summary>
    /// <param name="args"></param>
    protected override void OnLostFocus ( EventArgs args )
    {
        m_hasFocus = false;
        IdentifyImageToDraw ();
        base.OnLostFocus ( args );
    }


    /// <summary>
    /// The base handler runs first, so KeyUp subscribers see the key before any Click that it
    /// triggers.
    /// </summary>
    protected override void OnKeyUp ( KeyEventArgs args )
    {
        base.OnKeyUp ( args );

        if ( this.Enabled &&
             args.KeyCode == Keys.Space )
        {
            OnClick ( new System.EventArgs () );
        }
    }


    /// <summary>
    /// Picks the image to draw and repaints when it changes.
    /// </summary>
    private void IdentifyImageToDraw ()
    {
        Image newImage;

        // Without a highlighted image the normal image stays in use. For example, hovering with
        // only a normal image set picks the same image again, so no repaint happens.
        if (( m_mouseIsOver == true || m_hasFocus == true ) &&
            ( m_highlightedImage != null ))
        {
            newImage = m_highlightedImage;
        }
        else
        {
            newImage = m_normalImage;
        }

        // The comparison is by reference, so setting a different Image object that holds the same
        // picture still invalidates.
        if ( m_drawingImage != newImage )
        {
            m_drawingImage = newImage;
            this.Invalidate ();
        }
    }


    protected override void OnSizeChanged ( EventArgs args )
    {
        base.OnSizeChanged ( args );
        this.Invalidate ();
    }


    protected override void OnPaint ( PaintEventArgs args )
    {
        if ( DesignMode )
        {
            // Shrinking by one pixel on each side keeps the design-time outline inside the client
            // area. For example, a 100x40 control gets a 98x38 rectangle at (1,1).
            Rectangle clientRectangle = this.ClientRectangle;
            clientRectangle.Inflate ( -1, -1 );
            args.Graphics.DrawRectangle ( Pens.Black, clientRectangle );
        }

        if ( m_drawingImage != null )
        {
            Graphics graphics = args.Graphics;

            if ( this.Enabled )
            {
                graphics.DrawImage ( m_drawingImage, this.ClientRectangle );
            }
            else
            {
                // Only the alpha scale is not 1, so colour channels pass through unchanged and
                // alpha is halved. For example, an opaque pixel's alpha of 255 becomes about 128.
                float[][] colorMatrixElements =
                {
                    new float[]{1   ,  0,  0,  0, 0},
                    new float[]{0   ,  1,  0,  0, 0},
                    new float[]{0   ,  0,  1,  0, 0},
                    new float[]{0   ,  0,  0,0.5f, 0},
                    new float[]{0   ,  0,  0,  0, 1}
                };

                ColorMatrix       colorMatrix       = new ColorMatrix ( colorMatrixElements );
                ImageAttributes   imageAttributes   = new ImageAttributes ();

                imageAttributes.SetColorMatrix ( colorMatrix, ColorMatrixFlag.Default,  ColorAdjustType.Bitmap );

                // The source rectangle covers the whole image in pixels and is stretched to the
                // client rectangle, the same as on the enabled path.
                graphics.DrawImage ( m_drawingImage, this.ClientRectangle, 0, 0, m_drawingImage.Width, m_drawingImage.Height, GraphicsUnit.Pixel, imageAttributes );
            }
        }

        // Base painting runs last, so Paint subscribers draw on top of the image.
        base.OnPaint ( args );
    }
}
