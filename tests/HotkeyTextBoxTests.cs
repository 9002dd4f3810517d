/*
 * Runs the same capture, validation and system-key scenarios against HotkeyTextBox, whose members
 * use other names. IsValidHotkey, KeyNameAdd, KeyConvert, ReservedKeysAdd and ReservedKeysRemove,
 * AddErrorMessage and the private errorProvider field stand where the other control has its own
 * members. The events it raises on system keys also differ, and those differences are what the
 * second test counts. As with the other control, each test drives one instance through a sequence,
 * so each assertion rests on the state the earlier steps left.
 */
using System;
using System.Windows.Forms;
using Xunit;

public class HotkeyTextBoxTests
{
    [Fact]
    public void CapturesAndValidatesUnderItsOwnNames()
    {
        var box = new HotkeyTextBox();
        var pressed = Keys.None;
        box.HotkeyPressed += (sender, e) => pressed = e.KeyData;

        // The three-key combination is shown, marked valid and reported through HotkeyPressed.
        Drive.Type(box, Keys.Control | Keys.Shift | Keys.A);
        Assert.Equal("Ctrl + Shift + A", box.Text);
        Assert.True(box.IsValidHotkey);
        Assert.Equal(Keys.Control | Keys.Shift | Keys.A, pressed);
        box.KeyNameAdd(Keys.F5, "Refresh");
        Assert.Equal("Ctrl + Refresh", box.KeyConvert(new KeyEventArgs(Keys.Control | Keys.F5)));

        // A bare letter, Shift with a letter, and Ctrl+C each get their own resource message in
        // turn.
        Drive.Type(box, Keys.A);
        Assert.False(box.IsValidHotkey);
        Assert.Equal(Drive.GenericError("ModifierNeeded"), Drive.Error(box, "errorProvider"));
        Drive.Type(box, Keys.Shift | Keys.A);
        Assert.Equal(Drive.GenericError("ShiftFunctionKey"), Drive.Error(box, "errorProvider"));
        Drive.Type(box, Keys.Control | Keys.C);
        Assert.Equal(Drive.GenericError("KeyReservedForWindowsFunction"), Drive.Error(box, "errorProvider"));
        box.ReservedKeysRemove(Keys.Control | Keys.C);
        Drive.Type(box, Keys.Control | Keys.C);
        Assert.True(box.IsValidHotkey);

        // ReservedKeysAdd takes either a custom text or the index of a message added with
        // AddErrorMessage. Index 8 is out of range because it was never added.
        box.ReservedKeysAdd(Keys.Control | Keys.B, "Taken by Bold");
        Drive.Type(box, Keys.Control | Keys.B);
        Assert.Equal("Taken by Bold", Drive.Error(box, "errorProvider"));
        box.AddErrorMessage(7, "Taken by the editor");
        box.ReservedKeysAdd(Keys.Control | Keys.E, 7);
        Drive.Type(box, Keys.Control | Keys.E);
        Assert.Equal("Taken by the editor", Drive.Error(box, "errorProvider"));
        Assert.Throws<ArgumentOutOfRangeException>(() => box.ReservedKeysAdd(Keys.Control | Keys.F, 8));

        // AddErrorMessage with a built-in ID replaces that message's text.
        box.AddErrorMessage(HotkeyTextBox.ErrorMessageID.ModifierNeeded, "Hold Ctrl");
        Drive.Type(box, Keys.A);
        Assert.Equal("Hold Ctrl", Drive.Error(box, "errorProvider"));
        // Turning off CtrlNeeded clears the message for a bare letter. The letter counts as valid
        // only once UseDefaultModifierNeededCheck is also off.
        box.CtrlNeeded = false;
        Drive.Type(box, Keys.A);
        Assert.Equal("", Drive.Error(box, "errorProvider"));
        box.UseDefaultModifierNeededCheck = false;
        Drive.Type(box, Keys.A);
        Assert.True(box.IsValidHotkey);
    }

    [Fact]
    public void SystemKeysRaiseItsOwnEvents()
    {
        var box = new HotkeyTextBox();
        int released = 0, cleared = 0, escaped = 0, reset = 0;
        box.HotkeyReleased += delegate { released++; };
        box.Cleared += delegate { cleared++; };
        box.Escaped += delegate { escaped++; };
        box.ResetPerformed += delegate { reset++; };

        // Here Escape restores the earlier hotkey and raises Cleared, and by the time Delete has
        // emptied the box, HotkeyReleased has fired once.
        box.Hotkey = new KeyEventArgs(Keys.Control | Keys.B);
        Drive.Type(box, Keys.A);
        Drive.Type(box, Keys.Escape);
        Assert.Equal("Ctrl + B", box.Text);
        Assert.Equal(1, cleared);
        Drive.Type(box, Keys.Delete);
        Assert.Equal("None", box.Text);
        Assert.Equal(1, released);
        // Tab raises Escaped.
        Drive.Type(box, Keys.Tab);
        Assert.Equal(1, escaped);

        box.AddSpecialPressed(Keys.F9);
        Drive.Type(box, Keys.F9);
        Assert.Equal("F9", box.Text);
        Assert.Equal(Keys.F9, box.Hotkey.KeyData);
        // Reset empties the hotkey and raises ResetPerformed. Leaving with only Ctrl held also
        // resets it, which brings the count to 2.
        box.Reset();
        Assert.Equal("None", box.Text);
        Assert.Equal(1, reset);
        Drive.Press(box, Keys.Control | Keys.ControlKey);
        Drive.Call(box, "OnLeave", EventArgs.Empty);
        Assert.Equal("None", box.Text);
        Assert.Equal(2, reset);

        // With these two flags off, Delete and Escape no longer change Text. Cleared still reaches
        // 2 by the end of the sequence.
        box.UseShiftPlusFunctionKey = false;
        box.ShiftNeeded = false;
        Drive.Type(box, Keys.Control | Keys.D);
        Drive.Type(box, Keys.Delete);
        Assert.Equal("Ctrl + D", box.Text);
        Drive.Type(box, Keys.A);
        Drive.Type(box, Keys.Escape);
        Assert.Equal("A", box.Text);
        Assert.Equal(2, cleared);
    }
}
