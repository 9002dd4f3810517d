using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Imaging;

/// <summary>
///     This control displays a picture next to a LinkLabel and allows click actions.
/// </summary>
[
DefaultProperty("LinkText")
, DefaultEvent("Click")
]
public class ImageLinkPanel : System.Windows.Forms.Panel
{
    // The picture box and the link label.
    private PictureBox m_pictureBoxInternal;
    /// <summary>
    /// MnemonicLinkLabel rather than a plain LinkLabel, so Alt plus the underlined character raises
    /// the label's Click, which reaches this panel through LinkLabel_Click.
    /// </summary>
    private MnemonicLinkLabel m_linkLabelInternal;

    #region private Member Variables
    private Color      m_defaultActiveLinkColor = SystemColors.ControlText;
    private String     m_defaultText         = "Link";
    private ContentAlignment m_defaultTextAlign = ContentAlignment.MiddleLeft;
    private Image      m_image               = null;
    private Image      m_highlightedImage    = null;
    private int        m_imageRightMargin    = 2;
    [NonSerialized]
    private Image      m_disabledImage       = null;
    [NonSerialized]
    private Boolean    m_mouseIsHovering     = false;
    private Color      m_defaultLinkColor    = SystemColors.ControlText;
    private Color      m_linkColor           = SystemColors.ControlText;
    private Color      m_defaultHoverLinkColor = SystemColors.ControlText;
    private Color      m_hoverLinkColor      = SystemColors.ControlText;
    private Cursor     m_defaultCursor       = Cursors.Hand;
    private Cursor     m_cursor              = Cursors.Hand;
    private Boolean    m_underlinedHyperLink = true;

    /// <summary>
    /// Target width for the link label. UpdateImageWidthAndLinkAndLocation sets it, and
    /// LinkLabelInternal_SizeChanged forces the label back to it whenever something else resizes
    /// the label.
    /// </summary>
    private int        m_linkWidth           = 0;
    private System.ComponentModel.Container components = null;
    #endregion

    /// <summary>
    ///     ImageLinkPanel constructor.
    /// </summary>
    public ImageLinkPanel ()
    {
        InitializeComponent();

        // Set the styles.
        this.SetStyle( ControlStyles.ResizeRedraw  , true );
        this.SetStyle( ControlStyles.AllPaintingInWmPaint, true );
        this.SetStyle( ControlStyles.UserPaint     , true );
        this.SetStyle( ControlStyles.SupportsTransparentBackColor, true );
        this.SetStyle( ControlStyles.DoubleBuffer  , true );
        // Runs after InitializeComponent so both child controls exist.
        // UpdateImageWidthAndLinkAndLocation still returns early if called before they do.
        UpdateImageWidthAndLinkAndLocation();
    }

    #region Dispose Code
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
        if ( disposing )
        {
            if ( components != null )
            {
                components.Dispose();
            }
            // Images passed to SetImage and SetHoverImage are owned by this control. They are
            // disposed here and when replaced, so callers must not use them after handing them
            // over.
            if ( m_image != null )
            {
                m_image.Dispose();
            }
            if ( m_disabledImage != null )
            {
                m_disabledImage.Dispose();
            }
            if ( m_highlightedImage != null )
            {
                m_highlightedImage.Dispose();
            }
        }
        base.Dispose( disposing );
    }
    #endregion

    // Add new controls to the control.
    private void InitializeComponent()
    {
        m_pictureBoxInternal = new PictureBox();
        m_linkLabelInternal = new MnemonicLinkLabel();
        this.SuspendLayout();
        // 
        // m_pictureBoxInternal
        // 
        this.m_pictureBoxInternal.BackColor = Color.Transparent;
        this.m_pictureBoxInternal.Cursor = System.Windows.Forms.Cursors.Hand;
        this.m_pictureBoxInternal.Location = new Point( 0, 0 );
        this.m_pictureBoxInternal.Name = "PictureBoxInternal";
        this.m_pictureBoxInternal.Size = new System.Drawing.Size( 32, 32 );
        this.m_pictureBoxInternal.SizeMode = PictureBoxSizeMode.AutoSize;
        this.m_pictureBoxInternal.TabIndex = 2;
        this.m_pictureBoxInternal.TabStop = false;
        this.m_pictureBoxInternal.Click += new System.EventHandler(this.DoHyperLinkClick);
        this.m_pictureBoxInternal.MouseEnter += new System.EventHandler(this.LinkLabelOrPictureBox_MouseEnter);
        this.m_pictureBoxInternal.MouseLeave += new System.EventHandler(this.LinkLabelOrPictureBox_MouseLeave);
        // 
        // m_linkLabelInternal
        // 
        this.m_linkLabelInternal.BackColor = Color.Transparent;
        this.m_linkLabelInternal.Cursor = System.Windows.Forms.Cursors.Hand;
        this.m_linkLabelInternal.LinkBehavior = LinkBehavior.NeverUnderline;
        this.m_linkLabelInternal.LinkColor = SystemColors.ControlText;
        this.m_linkLabelInternal.Location = new Point( 34, 0 );
        this.m_linkLabelInternal.Name = "LinkLabelInternal";
        this.m_linkLabelInternal.Size = new System.Drawing.Size( 282, 32 );
        this.m_linkLabelInternal.TabIndex = 1;
        this.m_linkLabelInternal.TabStop = true;
        this.m_linkLabelInternal.Text = Text;
        this.m_linkLabelInternal.TextAlign = this.m_defaultTextAlign;
        this.m_linkLabelInternal.Click += new System.EventHandler(this.LinkLabel_Click);
        this.m_linkLabelInternal.LinkClicked += new LinkLabelLinkClickedEventHandler(this.LinkLabel_LinkClicked);
        this.m_linkLabelInternal.MouseEnter += new System.EventHandler(this.LinkLabelOrPictureBox_MouseEnter);
        this.m_linkLabelInternal.MouseLeave += new System.EventHandler(this.LinkLabelOrPictureBox_MouseLeave);
        this.m_linkLabelInternal.KeyDown += new KeyEventHandler(this.LinkLabel_KeyDown);
        this.m_linkLabelInternal.SizeChanged += new System.EventHandler(this.LinkLabelInternal_SizeChanged);
        // 
        // ImageLinkPanel
        // 
        this.BackColor = Color.Transparent;
        this.Controls.AddRange( new System.Windows.Forms.Control[] {
                                                                       this.m_pictureBoxInternal,
                                                                       this.m_linkLabelInternal} );
        this.Cursor = System.Windows.Forms.Cursors.Hand;
        this.Size = new System.Drawing.Size( 216, 32 );
        this.MouseEnter += new System.EventHandler(this.HyperLink_MouseEnter);
        this.MouseLeave += new System.EventHandler(this.HyperLink_MouseLeave);
        this.EnabledChanged += new System.EventHandler(this.HyperLink_EnabledChanged);
        this.ResumeLayout( false );
    }

    // If one of the child controls is clicked, focus the link and raise the Click event.
    private void DoHyperLinkClick( Object sender, EventArgs e )
    {
        // CanSelect is false while the label is disabled or hidden. Clicks on the children then
        // neither move focus nor raise Click.
        if ( m_linkLabelInternal.CanSelect )
        {
            m_linkLabelInternal.Focus();
            // Raise the event manualy.
            OnClick( new System.EventArgs() );
        }
    }

    private void LinkLabel_LinkClicked( Object sender, LinkLabelLinkClickedEventArgs e )
    {
        DoHyperLinkClick( sender, new System.EventArgs() );
    }

    // A click on the link itself is already handled by LinkLabel_LinkClicked,
    // so only raise the Click event if the user clicked outside of the link.
    private void LinkLabel_Click( Object sender, EventArgs e )
    {
        // MousePosition is in screen coordinates and must be converted to the label's client
        // coordinates before asking whether it lies on the link.
        if ( ! m_linkLabelInternal.IsPointOnLink( m_linkLabelInternal.PointToClient( Control.MousePosition ) ) )
        {
            DoHyperLinkClick( sender, new System.EventArgs() );
        }
    }

    private void LinkLabel_KeyDown( Object sender, KeyEventArgs e )
    {
        // KeyData includes modifier keys, so only a bare Space matches. Shift+Space or Ctrl+Space
        // do not raise Click.
        if ( e.KeyData == Keys.Space )
        {
            // Raise the event manualy.
            OnClick( new System.EventArgs() );
        }
    }

    //  Handle mouse events

    private void LinkLabelOrPictureBox_MouseEnter( Object sender, EventArgs e )
    {
        // Child enter and leave are forwarded to the panel's own MouseEnter and MouseLeave, so the
        // hover state is kept in HyperLink_MouseEnter and HyperLink_MouseLeave only.
        OnMouseEnter( e );
    }

    private void LinkLabelOrPictureBox_MouseLeave( Object sender, EventArgs e )
    {
        OnMouseLeave( e );
    }

    private void HyperLink_MouseEnter( Object sender, EventArgs e )
    {
        // Must be set before getImage and getLinkLabelColor, because both read it to choose the
        // hover variant.
        m_mouseIsHovering = true;

        Image newImage = getImage();

        // Assign only when the image actually changes, so the PictureBox is not re-assigned the
        // same image on every move between the two children.
        if ( !object.ReferenceEquals(m_pictureBoxInternal.Image, newImage ) )
        {
            m_pictureBoxInternal.Image = newImage;
        }

        // In underline mode hovering toggles the underline and the colour stays put. Otherwise the
        // hover colour is swapped in.
        if ( m_underlinedHyperLink )
        {
            m_linkLabelInternal.LinkBehavior = LinkBehavior.AlwaysUnderline;
        }
        else
        {
            m_linkLabelInternal.LinkColor = getLinkLabelColor();
        }
    }

    private void HyperLink_MouseLeave( Object sender, EventArgs e )
    {
        m_mouseIsHovering = false;

        Image newImage = getImage();

        if ( !object.ReferenceEquals(m_pictureBoxInternal.Image, newImage ) )
        {
            m_pictureBoxInternal.Image = newImage;
        }

        if ( m_underlinedHyperLink )
        {
            m_linkLabelInternal.LinkBehavior = LinkBehavior.NeverUnderline;		
        }
        else
        {
            m_linkLabelInternal.LinkColor = getLinkLabelColor();
        }
    }

    private void HyperLink_EnabledChanged( Object sender, EventArgs e )
    {
        m_pictureBoxInternal.Image = getImage();
    }

    // Set the width of the link. This is necessary because the LinkLabel
    // does not fill the whole Panel using the Fill setting for the control's Dock property.
    // The LinkLabel's width can't just be set to Fill as the width of the 
    // picturebox also needs to be allowed for.
    private void LinkLabelInternal_SizeChanged( Object sender, EventArgs e )
    {
        // Check that Width isn't the same, otherwise there is a possibility of an 
        // inifinite loop.
        if ( m_linkLabelInternal.Width != m_linkWidth)
        {
            // Setting Width raises SizeChanged again. The second call finds the widths equal and
            // stops, so there is no recursion.
            m_linkLabelInternal.Width = m_linkWidth;
        }
    }

    protected override void OnResize( EventArgs args )
    {
        base.OnResize( args );
        UpdateImageWidthAndLinkAndLocation();
    }

    /// <summary>
    ///     Raises the Click event if the control can be selected.
    /// </summary>
    public void ClickIfSelectable()
    {
        if ( m_linkLabelInternal.CanSelect )
        {
            // Unlike DoHyperLinkClick, the focus is not moved to the link here.
            OnClick( new System.EventArgs() );
        }
    }

    #region custom property ActiveLinkColor
    /// <summary>
    /// 	Get the color displayed on the link when the user has clicked on it.	
    /// </summary>	
    public Color GetActiveLinkColor()
    {
        return m_linkLabelInternal.ActiveLinkColor;
    }

    public void SetActiveLinkColor( Color value )
    {
        m_linkLabelInternal.ActiveLinkColor = value;
    }

    public void ResetActiveLinkColor()
    {
        m_linkLabelInternal.ActiveLinkColor = m_defaultActiveLinkColor;
    }

    public bool ShouldSerializeActiveLinkColor()
    {
        return ! m_linkLabelInternal.ActiveLinkColor.Equals( m_defaultActiveLinkColor );
    }
    #endregion

    #region custom property HoverLinkColor 
    /// <summary>
    ///	    The color adopted by the link when the user hovers over it	
    /// </summary>
    public Color GetHoverLinkColor()
    {
        return m_hoverLinkColor;
    }

    public void SetHoverLinkColor( Color value )
    {
        // If the mouse is not hovering, getLinkLabelColor returns m_linkColor, so the visible
        // colour changes only on the next hover.
        m_hoverLinkColor = value;
        // Now call getLinkLabelColor as it takes into 
        // account whether the mouse is hovering.
        m_linkLabelInternal.LinkColor = getLinkLabelColor();
    }

    public void ResetHoverLinkColor()
    {
        m_hoverLinkColor = m_defaultHoverLinkColor;
        m_linkLabelInternal.LinkColor = getLinkLabelColor();
    }

    public bool ShouldSerializeHoverLinkColor()
    {
        return ! m_hoverLinkColor.Equals( m_defaultHoverLinkColor );
    }
    #endregion

    // Return the correct color for the link label depending
    // on whether the mouse is hovering.
    private Color getLinkLabelColor()
    {
        if ( m_mouseIsHovering )
        {
            return m_hoverLinkColor;
        }
        else
        {
            return m_linkColor;
        }
    }

    #region custom property LinkColor
    /// <summary>
    ///      The color the link is when it is Enabled, and shown on the control, but 
    ///      has not been clicked or hovered over.	
    /// </summary>
    public Color GetLinkColor()
    {
        return m_linkColor;
    }

    public void SetLinkColor( Color value )
    {
        m_linkColor = value;
        m_linkLabelInternal.LinkColor = getLinkLabelColor();
    }

    public void ResetLinkColor()
    {
        m_linkColor = m_defaultLinkColor;
        m_linkLabelInternal.LinkColor = getLinkLabelColor();
    }

    public bool ShouldSerializeLinkColor()
    {
        return ! m_linkColor.Equals( m_defaultLinkColor );
    }
    #endregion

    #region custom property LinkText
    /// <summary>
    /// 	The text to be displayed to the right of the image	
    /// </summary> 
    [
    Browsable(true),
    Category("Appearance"),
    Description("The text contained in the control."),
    Localizable(true),
    ]
    public override string Text
    {
        get
        {
            return m_linkLabelInternal.Text;
        }
        set
        {
            m_linkLabelInternal.Text = value;
            Invalidate();
        }
    }

    public void ResetLinkText()
    {
        m_linkLabelInternal.Text = m_defaultText;
    }

    public bool ShouldSerializeLinkText()
    {
        return ! m_linkLabelInternal.Text.Equals( m_defaultText );
    }
    #endregion

    #region custom property LinkTextAlign
    /// <summary>
    /// 	The alignment of the link text within the Panel.	
    /// </summary>	
    public ContentAlignment GetLinkTextAlign()
    {
        return m_linkLabelInternal.TextAlign;
    }

    public void SetLinkTextAlign( ContentAlignment value )
    {
        m_linkLabelInternal.TextAlign = value;
    }

    public void ResetLinkTextAlign()
    {
        m_linkLabelInternal.TextAlign = m_defaultTextAlign;
    }

    public bool ShouldSerializeLinkTextAlign()
    {
        return ! ( m_linkLabelInternal.TextAlign == m_defaultTextAlign );
    }
    #endregion

    #region custom property UseMnemonic
    /// <summary>
    /// 	Get a value indidating whether the control will underline the
    ///     character in the text after an "&" that can be combined with the ALT key
    ///     to activate it. The "&&" displays a literal "&" character. 
    /// </summary>
    public bool GetUseMnemonic()
    {
        return m_linkLabelInternal.UseMnemonic;
    }

    public void SetUseMnemonic( bool value )
    {
        m_linkLabelInternal.UseMnemonic = value;
    }

    public void ResetUseMnemonic()
    {
        // Must match the defaultValue in ShouldSerializeUseMnemonic.
        m_linkLabelInternal.UseMnemonic = true;
    }

    public bool ShouldSerializeUseMnemonic()
    {
        // Get the default value in a variable as it needs to matche the return value below
        // and the user could easily change the default value, which would mean an update 
        // is needed to the code below in two places.  Assigning to a variable is 
        // less error-prone.
        bool defaultValue = true;
        return ! ( m_linkLabelInternal.UseMnemonic == defaultValue );
    }
    #endregion

    #region custom property HoverUnderline
    /// <summary>
    /// 	True means the link is underlined while the mouse hovers over it;
    ///     otherwise the hover color is used. Default is True.
    /// </summary>
    public  bool GetHoverUnderline()
    {
        return m_underlinedHyperLink;
    }

    public void SetHoverUnderline( bool value )
    {
        m_underlinedHyperLink = value;
        // Invalidate alone does not change the label's LinkBehavior or LinkColor. The new mode
        // takes effect on the next MouseEnter or MouseLeave.
        Invalidate();
    }

    public void ResetHoverUnderline()
    {
        m_underlinedHyperLink = true;
        Invalidate();
    }

    public bool ShouldSerializeHoverUnderline()
    {
        return ! m_underlinedHyperLink;
    }
    #endregion

    #region custom property Image
    /// <summary>
    ///	    The displayed image.
    /// </summary>
    public Image GetImage()
    {
        return m_image;
    }

    public void SetImage( Image value )
    {
        // The same reference must return early. Otherwise ResetImage would dispose the very image
        // about to be stored.
        if ( value == m_image )
        {
            return;
        }
        // Disposes the previous image and its disabled copy before the new one is taken over.
        ResetImage();
        m_image = value;
        // A null image gives a null disabled copy, so a disabled control with no image shows
        // nothing.
        m_disabledImage = ConvertImageToSemiTransparent( m_image );
        m_pictureBoxInternal.Image = getImage();
        UpdateImageWidthAndLinkAndLocation();
    }

    public void ResetImage()
    {
        if( m_image != null )
        {
            m_image.Dispose();
            m_image = null;
        }
        if ( m_disabledImage != null )
        {
            m_disabledImage.Dispose();
            m_disabledImage = null;
        }
        m_pictureBoxInternal.Image = getImage();
    }

    public bool ShouldSerializeImage()
    {
        return ! ( m_image == null );
    }
    #endregion

    #region custom property HoverImage
    /// <summary>
    ///	    The displayed image when the mouse is hovering.
    /// </summary>
    public Image GetHoverImage()
    {
        return m_highlightedImage;
    }

    public void SetHoverImage( Image value )
    {
        if ( value == m_highlightedImage )
        {
            return;
        }
        // The hover image has no disabled variant. While disabled, getImage ignores it and uses
        // m_disabledImage.
        ResetHoverImage();
        m_highlightedImage = value;
        m_pictureBoxInternal.Image = getImage();
        UpdateImageWidthAndLinkAndLocation();
    }

    public void ResetHoverImage()
    {
        if( m_highlightedImage != null )
        {
            m_highlightedImage.Dispose();
            m_highlightedImage = null;
        }
        m_pictureBoxInternal.Image = getImage();
    }

    public bool ShouldSerializeHoverImage()
    {
        return ! ( m_highlightedImage == null );
    }
    #endregion

    #region custom property ImageMargin
    /// <summary>
    ///	    Space between the image and the link text.
    /// </summary>
    public int GetImageMargin()
    {
        return m_imageRightMargin;
    }

    public void SetImageMargin( int value )
    {
        m_imageRightMargin = value;
        UpdateImageWidthAndLinkAndLocation();
    }


    public void ResetImageMargin()
    {
        // Must match the field initializer and the value tested in ShouldSerializeImageMargin.
        m_imageRightMargin = 2;
        UpdateImageWidthAndLinkAndLocation();
    }

    public bool ShouldSerializeImageMargin()
    {
        return ! ( m_imageRightMargin == 2);
    }
    #endregion

    #region custom property Cursor
    /// <summary>
    ///	The cursor that is displayed when the mouse passes over the control.
    ///	By default its the HyperLink cursor, a hand with a pointing finger.	
    /// </summary>
    public override Cursor Cursor 
    {
        get 
        {
            return m_cursor;
        }
        set 
        {
            m_cursor = value;
            UpdateCursors();
        }
    }

    public override void ResetCursor()
    {
        m_cursor = m_defaultCursor;
        UpdateCursors();
    }


    public bool HasCustomCursor()
    {
        return ! m_cursor.Equals( m_defaultCursor );
    }
    #endregion

    // Set the layout of the controls on the panel
    private void UpdateImageWidthAndLinkAndLocation()
    {
        // The guard covers calls made before InitializeComponent has created the children.
        if(m_linkLabelInternal == null || m_pictureBoxInternal == null)
        {
            // Controls don't exist yet, so just return.
            return;
        }

        if ( m_pictureBoxInternal.Image != null )
        {
            // Centres the image vertically. For example, client height 32 and picture height 16
            // give y = 8. With no image, the PictureBox keeps its previous location.
            m_pictureBoxInternal.Location = new Point( 0, ( this.ClientRectangle.Height - m_pictureBoxInternal.Height ) / 2 );
        }

        // The label fills what remains after picture, margin and a 1px right border. For example,
        // width 216, picture 32 and margin 2 give 181, and x = 216 - 181 - 1 = 34, just right of
        // picture plus margin. Height 32 gives 30 at y = 1.
        m_linkWidth = this.ClientRectangle.Width - m_pictureBoxInternal.Width - m_imageRightMargin - 1;
        m_linkLabelInternal.Width  = m_linkWidth;
        m_linkLabelInternal.Height = this.ClientRectangle.Height - 2;
        m_linkLabelInternal.Location = new Point( this.ClientRectangle.Width - m_linkWidth - 1, 1 );

        Invalidate();
    }

    // Return the folowing image depending on the mouse position and 
    // the enabled setting.
    private Image getImage()
    {
        if (Enabled)
        {
            // The hover image is used only while enabled, hovering and actually set. Otherwise the
            // normal image is shown.
            if ( m_highlightedImage == null || ! m_mouseIsHovering )
            {
                return m_image;
            }
            else
            {
                return m_highlightedImage;
            }
        }
        else
        {
            return m_disabledImage;
        }
    }

    // Create a semi-transparent copy of the image for the disabled state.
    private Image ConvertImageToSemiTransparent(Image ImageColor) 
    {
        if ( ImageColor == null )
        {
            return null;
        }

        // 32bpp ARGB so the copy has an alpha channel to hold the reduced opacity, whatever the
        // source format.
        Bitmap ImageInColorBitmap = new Bitmap(ImageColor.Width, ImageColor.Height, PixelFormat.Format32bppArgb );
        Graphics ImageGraphics = Graphics.FromImage(ImageInColorBitmap);

        // Identity matrix except alpha scaled by 0.5. A pixel with alpha 255 ends near 128, and
        // alpha 200 ends at 100. Colour channels are unchanged.
        float[][] ColorMatrixElements =
            {
                new float[] {1,  0,  0,  0, 0},
                new float[] {0,  1,  0,  0, 0},
                new float[] {0,  0,  1,  0, 0},
                new float[] {0,  0,  0,  0.5f, 0},
                new float[] {0,  0,  0,  0, 1}
            };

        ColorMatrix ColorMatrixObject = new ColorMatrix(ColorMatrixElements);

        ImageAttributes ImageColorAttributes = new ImageAttributes();

        ImageColorAttributes.SetColorMatrix( ColorMatrixObject, ColorMatrixFlag.Default, ColorAdjustType.Bitmap );

        // Source and destination are both the full image at the same size, so nothing is scaled.
        ImageGraphics.DrawImage( ImageColor, new Rectangle(0, 0, ImageInColorBitmap.Width, ImageInColorBitmap.Height),
            0, 0, ImageColor.Width, ImageColor.Height,	GraphicsUnit.Pixel, ImageColorAttributes ); 
  
        ImageGraphics.Dispose();
        // The caller owns the returned bitmap. It is stored in m_disabledImage and disposed in
        // ResetImage or Dispose.
        return ImageInColorBitmap;
    }

    //  Sets the cursor for the control and the child controls.
    private void UpdateCursors()
    {
        Cursor newCursor;

        if ( this.Enabled )
        {
            // When disabled, the hand cursor is dropped in favour of the parent's cursor, or the
            // default arrow if there is no parent.
            newCursor = m_cursor;
        }
        else if ( this.Parent != null )
        {
            newCursor = Parent.Cursor;
        }
        else
        {
            newCursor = Cursors.Default;
        }

        // base.Cursor is used because this class's Cursor setter calls UpdateCursors, which would
        // recurse.
        base.Cursor = newCursor;
        m_linkLabelInternal.Cursor = newCursor;
        m_pictureBoxInternal.Cursor = newCursor;
    }
}

// This class was added to support processing the alt key.
// Unfortunately LinkLabel does not do this already.
internal class MnemonicLinkLabel : System.Windows.Forms.LinkLabel
{
    // Raise the OnClick event with a mnemonic.
    // "The OnClick method is not only when the user clicks the control; it can 
    // also be called when the default mnemonic of a control is pressed. 
    // The default mnemonic is defined as a single ampersand in the Text property.
    // For example, a default mnemonic for a button whose Text property is set to
    // "&OK" can be invoked by pressing ALT+O at run time. (Check if the 
    // Button.UseMnemonic property is true before doing this.)"
    protected override bool ProcessMnemonic( char charCode )
    {
        // IsMnemonic matches charCode against the "&" character in Text. Returning true marks the
        // key as handled so no other control processes it.
        if ( CanSelect && IsMnemonic( charCode, this.Text ) )
        {
            OnClick( new System.EventArgs() );
            return true;
        }
        return false;
    }

    // Used in the LinkLabel_Click event handler to determine if the click
    // occured outside of the link within the link control.
    public bool IsPointOnLink( Point point )
    {
        // PointInLink returns null when no link region lies under the point. The point must be in
        // this label's client coordinates.
        return ( this.PointInLink( point.X, point.Y ) != null );
    }
}
