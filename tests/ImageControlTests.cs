/*
 * Covers ImageLinkPanel, ImageButton, WatermarkPanel, TransparentPanel and a ResourceStrings
 * lookup by calling their protected handlers through Drive. Images are solid bitmaps made by
 * Drive.Filled. Painting is checked by rendering into an offscreen bitmap with Drive.Paint and
 * reading single pixels, compared as ARGB integers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SolleNix;
using Xunit;

public class ImageControlTests
{
    /// <summary>
    /// Color.Lime is pure green, 0,255,0, which is the colour the watermark bitmap is filled with;
    /// Color.Green is 0,128,0.
    /// </summary>
    static readonly int Red = Color.Red.ToArgb(), Blue = Color.Blue.ToArgb(), Green = Color.Lime.ToArgb();

    [Fact]
    public void ImageLinkPanelRaisesClickFromThePictureTheLinkAndTheKeyboard()
    {
        // The ampersand makes 'o' the link's mnemonic. Controls[0] is the picture and Controls[1]
        // the LinkLabel.
        var panel = new ImageLinkPanel { Text = "&Open" };
        int clicks = 0;
        panel.Click += delegate { clicks++; };
        Control picture = panel.Controls[0];
        var link = (LinkLabel)panel.Controls[1];

        // A picture click, a link click, Space on the link, the mnemonic and ClickIfSelectable
        // each raise the panel's Click once, so the count climbs from 1 to 5.
        Drive.Call(picture, "OnClick", EventArgs.Empty);
        Assert.Equal(1, clicks);
        Drive.Call(link, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(link.Links[0]));
        Assert.Equal(2, clicks);
        Drive.Call(link, "OnKeyDown", new KeyEventArgs(Keys.Space));
        Assert.Equal(3, clicks);
        Assert.True((bool)Drive.Call(link, "ProcessMnemonic", 'o'));
        Assert.Equal(4, clicks);
        panel.ClickIfSelectable();
        Assert.Equal(5, clicks);

        // Once the panel is disabled, none of these paths clicks, and ProcessMnemonic returns
        // false.
        panel.Enabled = false;
        Drive.Call(picture, "OnClick", EventArgs.Empty);
        panel.ClickIfSelectable();
        Assert.False((bool)Drive.Call(link, "ProcessMnemonic", 'o'));
        Assert.Equal(5, clicks);
    }

    [Fact]
    public void ImageLinkPanelHoverShowsTheHoverImageAndUnderlinesOrColoursTheLink()
    {
        var panel = new ImageLinkPanel { Text = "Open" };
        Image image = Drive.Filled(32, 32, Color.Red), hover = Drive.Filled(32, 32, Color.Blue);
        panel.SetImage(image);
        panel.SetHoverImage(hover);
        // Setting the same hover image twice must still leave it shown on hover. It must also stay
        // readable and blue, which the GetPixel check below confirms.
        panel.SetHoverImage(hover);
        var picture = (PictureBox)panel.Controls[0];
        var link = (LinkLabel)panel.Controls[1];

        Drive.Call(panel, "OnMouseEnter", EventArgs.Empty);
        Assert.Same(hover, picture.Image);
        Assert.Equal(Blue, ((Bitmap)hover).GetPixel(16, 16).ToArgb());
        Assert.Equal(LinkBehavior.AlwaysUnderline, link.LinkBehavior);
        Drive.Call(panel, "OnMouseLeave", EventArgs.Empty);
        Assert.Same(image, picture.Image);
        Assert.Equal(LinkBehavior.NeverUnderline, link.LinkBehavior);

        // With hover underline off, entering the link applies only the hover colour. Leaving
        // through the picture restores the normal colour, so either child ends the hover.
        panel.SetHoverUnderline(false);
        panel.SetLinkColor(Color.Green);
        panel.SetHoverLinkColor(Color.Red);
        Drive.Call(link, "OnMouseEnter", EventArgs.Empty);
        Assert.Equal(Color.Red, link.LinkColor);
        Assert.Equal(LinkBehavior.NeverUnderline, link.LinkBehavior);
        Drive.Call(picture, "OnMouseLeave", EventArgs.Empty);
        Assert.Equal(Color.Green, link.LinkColor);
    }

    [Fact]
    public void ImageLinkPanelDisabledShowsAHalfTransparentCopy()
    {
        var panel = new ImageLinkPanel();
        Image image = Drive.Filled(32, 32, Color.Red);
        panel.SetImage(image);
        panel.SetImage(image);
        var picture = (PictureBox)panel.Controls[0];

        // While disabled, the picture shows a separate copy whose centre pixel has roughly half
        // alpha (127 or 128 allows for rounding) and keeps its red. Enabling the panel again puts
        // back the very same image instance.
        panel.Enabled = false;
        Color shown = ((Bitmap)picture.Image).GetPixel(16, 16);
        Assert.InRange(shown.A, 127, 128);
        Assert.InRange(shown.R, 250, 255);
        panel.Enabled = true;
        Assert.Same(image, picture.Image);
    }

    [Fact]
    public void ImageLinkPanelLaysTheLinkOutBesideTheImage()
    {
        var panel = new ImageLinkPanel();
        panel.SetImage(Drive.Filled(32, 32, Color.Red));
        Control link = panel.Controls[1];
        // The link's Left is the image width plus the margin, so 32 + 10 = 42 after
        // SetImageMargin(10). Left + Width stays at 215, so the link shrinks by the 8 pixels it
        // moves. At a panel width of 300 it ends at 42 + 257 = 299.
        Assert.Equal(34, link.Left);
        Assert.Equal(181, link.Width);

        panel.SetImageMargin(10);
        Assert.Equal(42, link.Left);
        Assert.Equal(173, link.Width);
        panel.Width = 300;
        Assert.Equal(42, link.Left);
        Assert.Equal(257, link.Width);
    }

    [Fact]
    public void ImageButtonDrawsTheHoverImageWhileHoveredOrFocused()
    {
        var button = new ImageButton { Size = new Size(20, 20) };
        button.SetImage(Drive.Filled(20, 20, Color.Red));
        button.SetHoverImage(Drive.Filled(20, 20, Color.Blue));

        // The hover image is drawn while the mouse is over the button or it has focus, and the
        // normal image otherwise.
        Assert.Equal(Red, Drive.Paint(button, "OnPaint").GetPixel(10, 10).ToArgb());
        Drive.Call(button, "OnMouseEnter", EventArgs.Empty);
        Assert.Equal(Blue, Drive.Paint(button, "OnPaint").GetPixel(10, 10).ToArgb());
        Drive.Call(button, "OnMouseLeave", EventArgs.Empty);
        Assert.Equal(Red, Drive.Paint(button, "OnPaint").GetPixel(10, 10).ToArgb());
        Drive.Call(button, "OnGotFocus", EventArgs.Empty);
        Assert.Equal(Blue, Drive.Paint(button, "OnPaint").GetPixel(10, 10).ToArgb());
    }

    [Fact]
    public void ImageButtonSpaceClicksOnlyWhenEnabled()
    {
        var button = new ImageButton();
        int clicks = 0;
        button.Click += delegate { clicks++; };

        // Only a Space key-up clicks, and only while enabled.
        Drive.Call(button, "OnKeyUp", new KeyEventArgs(Keys.Space));
        Drive.Call(button, "OnKeyUp", new KeyEventArgs(Keys.A));
        Assert.Equal(1, clicks);
        button.Enabled = false;
        Drive.Call(button, "OnKeyUp", new KeyEventArgs(Keys.Space));
        Assert.Equal(1, clicks);
    }

    [Fact]
    public void ImageButtonDisabledDrawsAtHalfAlpha()
    {
        var button = new ImageButton { Size = new Size(20, 20), Enabled = false };
        button.SetImage(Drive.Filled(20, 20, Color.Red));

        // Disabled, the button draws its image at about half alpha with red intact.
        Color drawn = Drive.Paint(button, "OnPaint").GetPixel(10, 10);
        Assert.InRange(drawn.A, 127, 128);
        Assert.InRange(drawn.R, 250, 255);
    }

    [Fact]
    public void WatermarkPanelDrawsTheImageWhereItsLocationPutsIt()
    {
        var panel = new WatermarkPanel { Size = new Size(200, 150) };
        panel.SetWatermarkImage(Drive.Filled(40, 40, Color.Lime));
        // With a 200x150 panel and a 40x40 image, BottomRight sits at 200 - 40 = 160 and 150 - 40
        // = 110, and Center at 80,55.
        var cases = new[]
        {
            Tuple.Create(WatermarkImageLocation.BottomRight, new Rectangle(160, 110, 40, 40)),
            Tuple.Create(WatermarkImageLocation.BottomLeft, new Rectangle(0, 110, 40, 40)),
            Tuple.Create(WatermarkImageLocation.TopLeft, new Rectangle(0, 0, 40, 40)),
            Tuple.Create(WatermarkImageLocation.TopRight, new Rectangle(160, 0, 40, 40)),
            Tuple.Create(WatermarkImageLocation.Center, new Rectangle(80, 55, 40, 40)),
        };
        foreach (var place in cases)
        {
            // BottomRight is never set, so the first case checks the default location.
            if (place.Item1 != WatermarkImageLocation.BottomRight)
                panel.SetWatermarkLocation(place.Item1);
            Bitmap drawn = Drive.Paint(panel, "OnPaintBackground");
            Rectangle image = place.Item2;
            Assert.Equal(Green, drawn.GetPixel(image.Left, image.Top).ToArgb());
            Assert.Equal(Green, drawn.GetPixel(image.Right - 1, image.Bottom - 1).ToArgb());
            // The third probe lies half the panel away, wrapping around; for BottomRight that is
            // (260 % 200, 185 % 150) = (60, 35), which must not be green.
            Assert.NotEqual(Green, drawn.GetPixel((image.Left + 100) % 200, (image.Top + 75) % 150).ToArgb());
        }

        // Tiled fills the whole panel, so all four corners and the centre are green.
        panel.SetWatermarkLocation(WatermarkImageLocation.Tiled);
        Bitmap tiled = Drive.Paint(panel, "OnPaintBackground");
        foreach (var point in new[] { new Point(0, 0), new Point(199, 0), new Point(0, 149), new Point(199, 149), new Point(100, 75) })
            Assert.Equal(Green, tiled.GetPixel(point.X, point.Y).ToArgb());
    }

    [Fact]
    public void TransparentPanelPaintsItsBackgroundOnlyWhenEnabled()
    {
        var panel = new TransparentPanel { Size = new Size(10, 10), BackColor = Color.Red };

        panel.EnablePaintBackground(false);
        // A new Bitmap starts fully transparent, so alpha 0 shows nothing was painted while
        // background painting is off.
        Assert.Equal(0, Drive.Paint(panel, "OnPaintBackground").GetPixel(5, 5).A);
        panel.EnablePaintBackground(true);
        Assert.Equal(Red, Drive.Paint(panel, "OnPaintBackground").GetPixel(5, 5).ToArgb());

        // SetTransparentBackground turns AllPaintingInWmPaint and DoubleBuffer on and off
        // together. They are read through the protected GetStyle.
        panel.SetTransparentBackground(true);
        Assert.True((bool)Drive.Call(panel, "GetStyle", ControlStyles.AllPaintingInWmPaint));
        Assert.True((bool)Drive.Call(panel, "GetStyle", ControlStyles.DoubleBuffer));
        panel.SetTransparentBackground(false);
        Assert.False((bool)Drive.Call(panel, "GetStyle", ControlStyles.AllPaintingInWmPaint));
        Assert.False((bool)Drive.Call(panel, "GetStyle", ControlStyles.DoubleBuffer));
    }

    [Fact]
    public void ResourceStringsReadsTheLibrarysStrings()
    {
        // "Key.Ctrl" supplies the "Ctrl + " prefix seen in the hotkey text, including its trailing
        // space.
        Assert.Equal("Ctrl + ", ResourceStrings.resourceManager.GetString("Key.Ctrl"));
        Assert.Equal("None", ResourceStrings.resourceManager.GetString("Key.None"));
    }
}
