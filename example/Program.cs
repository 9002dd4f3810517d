/*
 * Builds one window with six custom controls, feeds the image-based ones solid-colour bitmaps from
 * Filled, and attaches lambdas that print each event to the console. Application.Run then shows
 * the form and blocks until it is closed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

// One form holding each control of SolleNix.Controls; their events are written to the console.
static class Program
{
    /// <summary>
    /// Returns a new 32×32 bitmap painted entirely in one colour. The caller owns the bitmap and is
    /// responsible for disposing it.
    /// </summary>
    static Bitmap Filled(Color color)
    {
        var bitmap = new Bitmap(32, 32);
        // Only the Graphics is disposed here, so its drawing resources are freed while the bitmap
        // itself stays usable.
        using (Graphics graphics = Graphics.FromImage(bitmap))
            graphics.Clear(color);
        return bitmap;
    }

    /// <summary>
    /// Windows Forms needs the UI thread in a single-threaded apartment for COM-based features such
    /// as the clipboard and drag-and-drop.
    /// </summary>
    [STAThread]
    static void Main()
    {
        var form = new Form { Text = "SolleNix.Controls", ClientSize = new Size(460, 260) };

        var hotKey = new SolleNix.HotKeyControl { Location = new Point(10, 10), Width = 200 };
        // The lambdas capture the local hotKey, so Text and ValidKey are read when the event
        // fires, not when the handler is attached.
        hotKey.HotkeyPressed += (sender, e) => Console.WriteLine("HotKeyControl: " + hotKey.Text + ", valid: " + hotKey.ValidKey);
        hotKey.ClearOperation += (sender, e) => Console.WriteLine("HotKeyControl: cleared");
        hotKey.CancelOperation += (sender, e) => Console.WriteLine("HotKeyControl: cancelled");
        hotKey.EnterOperation += (sender, e) => Console.WriteLine("HotKeyControl: entered, valid: " + hotKey.ValidKey);
        hotKey.TabOperation += (sender, e) => Console.WriteLine("HotKeyControl: tab");

        var hotkeyTextBox = new HotkeyTextBox { Location = new Point(240, 10), Width = 200 };
        hotkeyTextBox.HotkeyPressed += (sender, e) => Console.WriteLine("HotkeyTextBox: " + hotkeyTextBox.Text + ", valid: " + hotkeyTextBox.IsValidHotkey);

        var imageLink = new ImageLinkPanel { Location = new Point(10, 50), Text = "&Open the link" };
        imageLink.SetImage(Filled(Color.SteelBlue));
        imageLink.SetHoverImage(Filled(Color.Orange));
        imageLink.Click += (sender, e) => Console.WriteLine("ImageLinkPanel: clicked");

        // The 32×32 size matches the bitmaps from Filled.
        var imageButton = new ImageButton { Location = new Point(240, 50), Size = new Size(32, 32) };
        imageButton.SetImage(Filled(Color.SeaGreen));
        imageButton.SetHoverImage(Filled(Color.Gold));
        imageButton.Click += (sender, e) => Console.WriteLine("ImageButton: clicked");

        var watermark = new WatermarkPanel { Location = new Point(10, 100), Size = new Size(200, 150), BackColor = Color.White };
        watermark.SetWatermarkImage(Filled(Color.LightGray));

        var transparent = new TransparentPanel { Location = new Point(240, 100), Size = new Size(200, 150), BackColor = Color.LightYellow };
        transparent.SetTransparentBackground(true);

        // Application.Run makes the form visible and runs its message loop until the window
        // closes.
        form.Controls.AddRange(new Control[] { hotKey, hotkeyTextBox, imageLink, imageButton, watermark, transparent });
        Application.Run(form);
    }
}
