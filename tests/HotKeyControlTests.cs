using System;
using System.Windows.Forms;
using SolleNix;
using Xunit;

public class HotKeyControlTests
{
    [Fact]
    public void ReleasingAValidCombinationShowsAndRaisesIt()
    {
        var box = new HotKeyControl();
        var pressed = Keys.None;
        box.HotkeyPressed += (sender, e) => pressed = e.KeyData;

        Drive.Type(box, Keys.Control | Keys.Shift | Keys.A);

        Assert.Equal("Ctrl + Shift + A", box.Text);
        Assert.True(box.ValidKey);
        Assert.Equal(Keys.Control | Keys.Shift | Keys.A, pressed);
        Assert.Equal(pressed, box.Hotkey.KeyData);

        box.Hotkey = new KeyEventArgs(Keys.Alt | Keys.D1);
        Assert.Equal("Alt + 1", box.Text);
        box.SetKeySymbol(Keys.F5, "Refresh");
        Assert.Equal("Ctrl + Refresh", box.GetHotkeyString(new KeyEventArgs(Keys.Control | Keys.F5)));
    }

    [Fact]
    public void ItsErrorProviderSaysWhyACombinationIsRefused()
    {
        var box = new HotKeyControl();
        int pressed = 0;
        box.HotkeyPressed += delegate { pressed++; };

        Drive.Type(box, Keys.A);
        Assert.False(box.ValidKey);
        Assert.Equal(Drive.GenericError("ModifierNeeded"), Drive.Error(box, "hotErrorProvider"));
        Assert.Equal(0, pressed);

        Drive.Type(box, Keys.Shift | Keys.A);
        Assert.Equal(Drive.GenericError("ShiftFunctionKey"), Drive.Error(box, "hotErrorProvider"));
        Drive.Type(box, Keys.Shift | Keys.F5);
        Assert.True(box.ValidKey);
        Assert.Equal("", Drive.Error(box, "hotErrorProvider"));
        Assert.Equal(1, pressed);

        Drive.Type(box, Keys.Control | Keys.C);
        Assert.Equal(Drive.GenericError("KeyReservedForWindowsFunction"), Drive.Error(box, "hotErrorProvider"));
        box.RemoveErrorMessage(Keys.Control | Keys.C);
        Drive.Type(box, Keys.Control | Keys.C);
        Assert.True(box.ValidKey);

        box.SetKeyErrorMessage(Keys.Control | Keys.B);
        Drive.Type(box, Keys.Control | Keys.B);
        Assert.Equal(Drive.GenericError("KeyReservedForWindowsFunction"), Drive.Error(box, "hotErrorProvider"));
        box.SetKeyErrorMessage(Keys.Control | Keys.B, "Taken by Bold");
        Drive.Type(box, Keys.Control | Keys.B);
        Assert.Equal("Taken by Bold", Drive.Error(box, "hotErrorProvider"));
        box.SetGenericErrorMessage(7, "Taken by the editor");
        box.SetKeyErrorMessage(Keys.Control | Keys.E, 7);
        Drive.Type(box, Keys.Control | Keys.E);
        Assert.Equal("Taken by the editor", Drive.Error(box, "hotErrorProvider"));
        Assert.Throws<ArgumentOutOfRangeException>(() => box.SetKeyErrorMessage(Keys.Control | Keys.F, 8));
        Assert.Throws<ArgumentOutOfRangeException>(() => box.SetGenericErrorMessage(-1, "Negative"));
        Assert.Throws<ArgumentException>(() => box.SetGenericBuiltInErrorMessage(HotKeyControl.ErrorMessageID.ModifierNeeded, ""));

        box.SetGenericBuiltInErrorMessage(HotKeyControl.ErrorMessageID.ModifierNeeded, "Hold Ctrl");
        Drive.Type(box, Keys.A);
        Assert.Equal("Hold Ctrl", Drive.Error(box, "hotErrorProvider"));
        box.HandleErrors = false;
        Drive.Type(box, Keys.A);
        Assert.False(box.ValidKey);
        Assert.Equal("", Drive.Error(box, "hotErrorProvider"));
        box.ModifiersNeeded = false;
        Drive.Type(box, Keys.A);
        Assert.True(box.ValidKey);
    }
}
