using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

// Mono's Windows Forms and libgdiplus are not safe to drive from two threads at once.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Drives a control through its own protected handlers, as Windows Forms does.
static class Drive
{
    /// <summary>
    /// Handlers such as OnKeyDown and OnPaint are protected instance methods, so a public-only
    /// lookup would not find them.
    /// </summary>
    const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;

    public static object Call(Control control, string handler, object args)
    {
        // The handler is matched by the runtime type of args. Its return value comes back to the
        // caller, so GetStyle's bool can be read; a void handler gives null.
        return control.GetType().GetMethod(handler, Hidden, null, new[] { args.GetType() }, null)
            .Invoke(control, new[] { args });
    }

    public static void Press(Control control, Keys keys)
    {
        Call(control, "OnKeyDown", new KeyEventArgs(keys));
    }

    // Presses the combination and lets it go: the key first, then its modifiers.
    public static void Type(Control control, Keys keys)
    {
        Press(control, keys);
        Call(control, "OnKeyUp", new KeyEventArgs(keys));
        // Whatever modifiers were held, a single ControlKey release stands for letting them all
        // go.
        if ((keys & Keys.Modifiers) != Keys.None)
            Call(control, "OnKeyUp", new KeyEventArgs(Keys.ControlKey));
    }

    // The message the control's ErrorProvider shows beside it.
    public static string Error(Control control, string errorProviderField)
    {
        // The field is private, and each control names it differently: "hotErrorProvider" or
        // "errorProvider".
        var provider = (ErrorProvider)control.GetType().GetField(errorProviderField, Hidden).GetValue(control);
        return provider.GetError(control);
    }

    public static string GenericError(string name)
    {
        // The expected text is read from the resources rather than written out, so the tests do
        // not depend on its wording.
        return ResourceStrings.resourceManager.GetString("GenericError." + name);
    }

    public static Bitmap Paint(Control control, string handler)
    {
        // The bitmap covers the whole control, but the handler is given only the client rectangle.
        var bitmap = new Bitmap(control.Width, control.Height);
        using (Graphics graphics = Graphics.FromImage(bitmap))
            Call(control, handler, new PaintEventArgs(graphics, control.ClientRectangle));
        return bitmap;
    }

    public static Bitmap Filled(int width, int height, Color color)
    {
        var bitmap = new Bitmap(width, height);
        using (Graphics graphics = Graphics.FromImage(bitmap))
            graphics.Clear(color);
        return bitmap;
    }
}
