/*
 * Checks HotKeyControl by sending key presses and releases through Drive.Type and Drive.Press,
 * which call the control's protected OnKeyDown and OnKeyUp handlers. Each result is then read from
 * the control's Text, ValidKey and Hotkey, from its events, and from the message in its private
 * hotErrorProvider field. Each test builds one control and runs a sequence of steps on it, so
 * later assertions depend on state that earlier steps left behind. Error texts are compared with
 * ResourceStrings entries through Drive.GenericError, not with literal strings.
 */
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

        // Drive.Type sends KeyDown and KeyUp with the whole combination, then a KeyUp for
        // ControlKey because modifiers are held.
        Drive.Type(box, Keys.Control | Keys.Shift | Keys.A);

        Assert.Equal("Ctrl + Shift + A", box.Text);
        Assert.True(box.ValidKey);
        Assert.Equal(Keys.Control | Keys.Shift | Keys.A, pressed);
        // The stored Hotkey carries the same KeyData that HotkeyPressed reported.
        Assert.Equal(pressed, box.Hotkey.KeyData);

        // Assigning Hotkey directly updates Text with no key events, and D1 is shown as "1".
        box.Hotkey = new KeyEventArgs(Keys.Alt | Keys.D1);
        Assert.Equal("Alt + 1", box.Text);
        // SetKeySymbol replaces the display name of one key, and GetHotkeyString formats any
        // KeyEventArgs with that name.
        box.SetKeySymbol(Keys.F5, "Refresh");
        Assert.Equal("Ctrl + Refresh", box.GetHotkeyString(new KeyEventArgs(Keys.Control | Keys.F5)));
    }

    [Fact]
    public void ItsErrorProviderSaysWhyACombinationIsRefused()
    {
        var box = new HotKeyControl();
        int pressed = 0;
        box.HotkeyPressed += delegate { pressed++; };

        // A letter with no modifier is refused: ValidKey is false, the ModifierNeeded text is
        // shown, and HotkeyPressed is not raised.
        Drive.Type(box, Keys.A);
        Assert.False(box.ValidKey);
        Assert.Equal(Drive.GenericError("ModifierNeeded"), Drive.Error(box, "hotErrorProvider"));
        Assert.Equal(0, pressed);

        // Shift with a letter is refused, but Shift with F5 is accepted; the error then reads as
        // an empty string and the event count reaches 1.
        Drive.Type(box, Keys.Shift | Keys.A);
        Assert.Equal(Drive.GenericError("ShiftFunctionKey"), Drive.Error(box, "hotErrorProvider"));
        Drive.Type(box, Keys.Shift | Keys.F5);
        Assert.True(box.ValidKey);
        Assert.Equal("", Drive.Error(box, "hotErrorProvider"));
        Assert.Equal(1, pressed);

        // Ctrl+C is refused as reserved until RemoveErrorMessage takes it off the list.
        Drive.Type(box, Keys.Control | Keys.C);
        Assert.Equal(Drive.GenericError("KeyReservedForWindowsFunction"), Drive.Error(box, "hotErrorProvider"));
        box.RemoveErrorMessage(Keys.Control | Keys.C);
        Drive.Type(box, Keys.Control | Keys.C);
        Assert.True(box.ValidKey);

        // With only a key, SetKeyErrorMessage reserves it with the KeyReservedForWindowsFunction
        // text. With a string it uses that text, and with an integer it uses the generic slot
        // registered by SetGenericErrorMessage.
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
        // Slot 8 was never registered, a negative slot index is rejected, and a built-in message
        // cannot be replaced by empty text.
        Assert.Throws<ArgumentOutOfRangeException>(() => box.SetKeyErrorMessage(Keys.Control | Keys.F, 8));
        Assert.Throws<ArgumentOutOfRangeException>(() => box.SetGenericErrorMessage(-1, "Negative"));
        Assert.Throws<ArgumentException>(() => box.SetGenericBuiltInErrorMessage(HotKeyControl.ErrorMessageID.ModifierNeeded, ""));

        box.SetGenericBuiltInErrorMessage(HotKeyControl.ErrorMessageID.ModifierNeeded, "Hold Ctrl");
        Drive.Type(box, Keys.A);
        Assert.Equal("Hold Ctrl", Drive.Error(box, "hotErrorProvider"));
        // With HandleErrors off, the key is still refused, but no message appears. With
        // ModifiersNeeded off, a plain letter is accepted.
        box.HandleErrors = false;
        Drive.Type(box, Keys.A);
        Assert.False(box.ValidKey);
        Assert.Equal("", Drive.Error(box, "hotErrorProvider"));
        box.ModifiersNeeded = false;
        Drive.Type(box, Keys.A);
        Assert.True(box.ValidKey);
    }

    [Fact]
    public void SystemKeysClearCancelValidateAndMoveOn()
    {
        var box = new HotKeyControl();
        int cleared = 0, cancelled = 0, entered = 0, tabbed = 0;
        box.ClearOperation += delegate { cleared++; };
        box.CancelOperation += delegate { cancelled++; };
        box.EnterOperation += delegate { entered++; };
        box.TabOperation += delegate { tabbed++; };

        // Escape after the refused A restores the earlier "Ctrl + B" hotkey and raises
        // CancelOperation once.
        box.Hotkey = new KeyEventArgs(Keys.Control | Keys.B);
        Drive.Type(box, Keys.A);
        Drive.Type(box, Keys.Escape);
        Assert.Equal("Ctrl + B", box.Text);
        Assert.True(box.ValidKey);
        Assert.Equal(1, cancelled);

        // Delete empties the hotkey to Keys.None, shown as "None", and raises ClearOperation.
        Drive.Type(box, Keys.Delete);
        Assert.Equal("None", box.Text);
        Assert.Equal(Keys.None, box.Hotkey.KeyData);
        Assert.Equal(1, cleared);

        // A press with no release leaves the combination pending, so ValidKey is false until
        // Return makes it true and raises EnterOperation.
        Drive.Press(box, Keys.Control | Keys.D);
        Assert.False(box.ValidKey);
        Drive.Type(box, Keys.Return);
        Assert.True(box.ValidKey);
        Assert.Equal(1, entered);
        Drive.Type(box, Keys.Tab);
        Assert.Equal(1, tabbed);

        // SetSystemKey lets F9 through on its own, with no modifier.
        box.SetSystemKey(Keys.F9);
        Drive.Type(box, Keys.F9);
        Assert.Equal("F9", box.Text);
        Assert.Equal(Keys.F9, box.Hotkey.KeyData);

        // Holding only Ctrl shows the partial "Ctrl + ". Leaving the control while the entry is
        // unfinished falls back to "None".
        Drive.Press(box, Keys.Control | Keys.ControlKey);
        Assert.Equal("Ctrl + ", box.Text);
        Drive.Call(box, "OnLeave", EventArgs.Empty);
        Assert.Equal("None", box.Text);

        // With HandleClear and HandleAbort off, Delete and Escape no longer change Text, yet each
        // count still rises to 2.
        box.HandleClear = false;
        box.HandleAbort = false;
        Drive.Type(box, Keys.Control | Keys.D);
        Drive.Type(box, Keys.Delete);
        Assert.Equal("Ctrl + D", box.Text);
        Assert.Equal(2, cleared);
        Drive.Type(box, Keys.A);
        Drive.Type(box, Keys.Escape);
        Assert.Equal("A", box.Text);
        Assert.Equal(2, cancelled);
    }
}
