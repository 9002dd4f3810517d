/*
 * A read-only WinForms text box that records a key combination pressed in it, shows it as text,
 * and checks it against reserved combinations and modifier rules. On KeyDown it stores the
 * combination in hotkey and redraws Text through KeyConvert, and KeyPress swallows characters. On
 * KeyUp it either sends special keys to ProcessSpecialPressedKey or validates once no modifier is
 * still held. Leave keeps a copy of the last valid combination. GenerateHotkeyTestResult does the
 * validation: it reads reservedKeys, errorMessages and the modifier rules, sets validHotkey, and
 * puts any message on the ErrorProvider.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;

public class HotkeyTextBox : TextBox {
  #region private members
  bool handleErrors = true;
  bool altNeeded = true;
  bool handleAbort = true;
  bool handleClear = true;
  /// <summary>
  /// Result of the latest check. NewHotkey sets it to false on every key-down, so IsValidHotkey
  /// stays false until GenerateHotkeyTestResult runs again.
  /// </summary>
  bool validHotkey = true;
  bool useDefaultModifierNeededCheck = true;
  KeyEventArgs hotkey = new KeyEventArgs( Keys.None );
  /// <summary>
  /// Copy that Escape restores when ShiftNeeded is true. It is refreshed only by the Hotkey setter
  /// and by Leave while the current combination is valid.
  /// </summary>
  KeyEventArgs lastValidHotkey = new KeyEventArgs( Keys.None );
  Hashtable keyNames = new Hashtable();
  /// <summary>
  /// Keyed by full KeyData, so Ctrl+C and plain C are separate entries. A value is an
  /// ErrorMessageID or int to look up in errorMessages, or a string shown as the message itself.
  /// </summary>
  Hashtable reservedKeys = new Hashtable();
  Hashtable errorMessages = new Hashtable();
  /// <summary>
  /// Matched against exact KeyData, so only presses with no modifier held count as special.
  /// </summary>
  Hashtable specialPressedKeys = new Hashtable();
  ErrorProvider errorProvider = null;
  private Container components = null;
  #endregion


  #region Constructor & Destructor

  /// <summary>
  /// Reset runs while keyNames is still empty, so the first Text comes from Keys.None.ToString();
  /// the resource name for None only shows after a later redraw.
  /// </summary>
  public HotkeyTextBox() {
    InitializeComponent();
    Reset();
    AcceptsTab = true;
    KeyNameTableInitialize();
    DefineWindowsReservedKeys();
    PredefineKeyHandling();
  }


  /// <summary>
  /// Clean up any resources being used.
  /// </summary>
  protected override void Dispose( bool disposing ) {
    if ( disposing && ( components != null ) ) {
      components.Dispose();
    }
    base.Dispose( disposing );
  }
  #endregion


  #region KeyHandling

  public delegate void HotkeyPressedHandler( object sender, KeyEventArgs e );
  public delegate void HotkeyReleasedHandler( object sender, KeyEventArgs e );
  public delegate void ClearedHandler( object sender, EventArgs e );
  public delegate void ResetHandler( object sender, EventArgs e );
  public delegate void EscapedHandler( object sender, EventArgs e );

  /// <summary>
  /// HotkeyPressed fires on a valid key-up with no modifiers held, HotkeyReleased after Back or
  /// Delete, Cleared after Escape, Escaped after Tab, and ResetPerformed from Reset.
  /// </summary>
  public event HotkeyPressedHandler HotkeyPressed;
  public event HotkeyReleasedHandler HotkeyReleased;
  public event ClearedHandler Cleared;
  public event ResetHandler ResetPerformed;
  public event EscapedHandler Escaped;

  protected void OnHotkeyPressed( KeyEventArgs e ) {
    if ( HotkeyPressed != null ) {
      HotkeyPressed( this, e );
    }
  }

  protected void OnHotkeyReleased( KeyEventArgs e ) {
    if ( HotkeyReleased != null ) {
      HotkeyReleased( this, e );
    }
  }

  protected void OnCleared( EventArgs e ) {
    if ( Cleared != null ) {
      Cleared( this, e );
    }
  }

  protected void OnResetPerformed( EventArgs e ) {
    if ( ResetPerformed != null ) {
      ResetPerformed( this, e );
    }
  }

  protected void OnEscaped( EventArgs e ) {
    if ( Escaped != null ) {
      Escaped( this, e );
    }
  }

  /// <summary>
  /// ReadOnly together with the KeyPress handler keeps typed characters out, so Text changes only
  /// through OnHotkeyChange and CheckModifierPressed.
  /// </summary>
  private void InitializeComponent() {
    errorProvider = new ErrorProvider();
    errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
    this.BackColor = Color.White;
    ReadOnly = true;
    Size = new Size( 48, 20 );

    // Set up the event handlers necessary for HotkeyTextBox.
    KeyDown += new KeyEventHandler( this.NewHotkey );
    KeyPress += new KeyPressEventHandler( this.BlockKeyEntry );
    Leave += new EventHandler( this.CheckValidHotkey );
    KeyUp += new KeyEventHandler( this.CheckForRemovableKeys );
  }

  #endregion

  #region public Properties
  #region Hotkey

  public bool IsValidHotkey {
    get { return ( validHotkey ); }
  }
  /// <summary>
  /// Backed by handleErrors. It only decides whether GenerateHotkeyTestResult shows its message on
  /// the ErrorProvider; validity is computed either way.
  /// </summary>
  public bool CtrlNeeded {
    get { return ( handleErrors ); }
    set { handleErrors = value; }
  }
  public bool AltNeeded {
    get { return ( altNeeded ); }
    set { altNeeded = value; }
  }
  /// <summary>
  /// Backed by handleAbort. When true, Escape restores lastValidHotkey before Cleared is raised.
  /// </summary>
  public bool ShiftNeeded {
    get { return ( handleAbort ); }
    set { handleAbort = value; }
  }
  /// <summary>
  /// True if Delete or Backspace clears the hotkey.
  /// </summary>
  public bool UseShiftPlusFunctionKey {
    get { return handleClear; }
    set { handleClear = value; }
  }

  /// <summary>
  /// Converts a KeyEventArgs into a string that has a standard representation.
  /// </summary>
  public string KeyConvert( KeyEventArgs keyEvent ) {
    // Modifier names come first in the order Ctrl, Alt, Shift, with no separator, followed by the
    // key name. Ctrl+Shift+D5 gives the Ctrl and Shift names then "5". A modifier-only event shows
    // just the modifiers, and a key missing from keyNames falls back to its enum name, so F5 gives
    // "F5".
    string converted = ModifierKeysToString( keyEvent );
    if ( !OnlyModifierKeys( keyEvent ) ) {
      string keyName = "";
      if ( keyNames.ContainsKey( keyEvent.KeyCode ) ) {
        keyName = (string)keyNames[keyEvent.KeyCode];
      } else {
        keyName = keyEvent.KeyCode.ToString();
      }
      converted += keyName;
    }
    return converted;
  }
  #endregion

  /// <summary>
  /// Name given to a specific key. Read from resource.
  /// </summary>
  private void KeyNameTableInitialize() {
    // Hashtable.Add throws on a duplicate key, so this table is filled once; later changes go
    // through KeyNameAdd. Subtract and OemMinus both show as "-", so the text does not tell them
    // apart.
    keyNames.Add( Keys.D0, "0" );
    keyNames.Add( Keys.D1, "1" );
    keyNames.Add( Keys.D2, "2" );
    keyNames.Add( Keys.D3, "3" );
    keyNames.Add( Keys.D4, "4" );
    keyNames.Add( Keys.D5, "5" );
    keyNames.Add( Keys.D6, "6" );
    keyNames.Add( Keys.D7, "7" );
    keyNames.Add( Keys.D8, "8" );
    keyNames.Add( Keys.D9, "9" );
    keyNames.Add( Keys.Decimal, "." );
    keyNames.Add( Keys.Add, "+" );
    keyNames.Add( Keys.Subtract, "-" );
    keyNames.Add( Keys.Multiply, "*" );
    keyNames.Add( Keys.Divide, "/" );
    keyNames.Add( Keys.OemBackslash, @"\" );
    keyNames.Add( Keys.Oem6, "]" );
    keyNames.Add( Keys.Oemcomma, "," );
    keyNames.Add( Keys.OemMinus, "-" );
    keyNames.Add( Keys.Oem4, "[" );
    keyNames.Add( Keys.OemPeriod, "." );
    keyNames.Add( Keys.Oem5, "|" );
    keyNames.Add( Keys.Oemplus, "+" );
    keyNames.Add( Keys.OemQuestion, "?" );
    keyNames.Add( Keys.Oem7, "\"" );
    keyNames.Add( Keys.Oem1, ";" );
    keyNames.Add( Keys.Oemtilde, "~" );
    // ModifierKeysToString reads these same three entries for the modifier part of every
    // combination.
    string localizedString = ResourceStrings.resourceManager.GetString( "Key.Ctrl");
    keyNames.Add( Keys.ControlKey, localizedString );
    localizedString = ResourceStrings.resourceManager.GetString( "Key.Alt" );
    keyNames.Add( Keys.Menu, localizedString );

    localizedString = ResourceStrings.resourceManager.GetString( "Key.Shift" );
    keyNames.Add( Keys.ShiftKey, localizedString );
    localizedString = ResourceStrings.resourceManager.GetString( "Key.None" );
    keyNames.Add( Keys.None, localizedString );
  }

  /// <summary>
  /// Table of string to display when a predefined error occures.
  /// </summary>
  private void GenericErrorMessageTableInitialize() {
    // These entries are keyed by ErrorMessageID. A lookup with a plain int does not match them,
    // because a boxed int and a boxed enum are not equal as Hashtable keys.
    string localizedString = ResourceStrings.resourceManager.GetString( "GenericError.ModifierNeeded" );
    errorMessages.Add( ErrorMessageID.ModifierNeeded, localizedString );

    localizedString = ResourceStrings.resourceManager.GetString( "GenericError.ShiftFunctionKey" );
    errorMessages.Add( ErrorMessageID.ShiftFunctionKey, localizedString );

    localizedString = ResourceStrings.resourceManager.GetString( "GenericError.KeyReservedForWindowsFunction" );
    errorMessages.Add( ErrorMessageID.KeyReservedForWindowsFunction, localizedString );
  }

  /// <summary>
  /// Identifiers of the predefined error messages.
  /// </summary>
  public enum ErrorMessageID {
    None = -1,
    ModifierNeeded = -2,
    ShiftFunctionKey = -3,
    KeyReservedForWindowsFunction = -4,
  }
  /// <summary>
  /// Registers the key combinations reserved for Windows functions.
  /// </summary>
  private void DefineWindowsReservedKeys() {
    // Fills the message table that GenerateHotkeyTestResult reads for every reserved match.
    GenericErrorMessageTableInitialize();
    // Entries are assigned through the indexer, so repeated combinations in this list just
    // overwrite the same entry.
    ReservedKeysAdd( Keys.Left );
    ReservedKeysAdd( Keys.Left | Keys.Control );
    ReservedKeysAdd( Keys.Right );
    ReservedKeysAdd( Keys.Right | Keys.Control );
    ReservedKeysAdd( Keys.Up );
    ReservedKeysAdd( Keys.Up | Keys.Control );
    ReservedKeysAdd( Keys.Down );
    ReservedKeysAdd( Keys.Down | Keys.Control );
    ReservedKeysAdd( Keys.Home );
    ReservedKeysAdd( Keys.Home | Keys.Control );
    ReservedKeysAdd( Keys.End );
    ReservedKeysAdd( Keys.End | Keys.Control );
    ReservedKeysAdd( Keys.PageUp );
    ReservedKeysAdd( Keys.PageUp | Keys.Control );
    ReservedKeysAdd( Keys.PageDown );
    ReservedKeysAdd( Keys.PageDown | Keys.Control );
    ReservedKeysAdd( Keys.Tab );
    ReservedKeysAdd( Keys.Tab | Keys.Control );
    ReservedKeysAdd( Keys.C | Keys.Control );
    ReservedKeysAdd( Keys.O | Keys.Control );
    ReservedKeysAdd( Keys.P | Keys.Control );
    ReservedKeysAdd( Keys.S | Keys.Control );
    ReservedKeysAdd( Keys.V | Keys.Control );
    ReservedKeysAdd( Keys.X | Keys.Control );
    ReservedKeysAdd( Keys.Z | Keys.Control );
    ReservedKeysAdd( Keys.F1 );
    ReservedKeysAdd( Keys.F1 | Keys.Shift );
    ReservedKeysAdd( Keys.F10 | Keys.Shift );
    ReservedKeysAdd( Keys.Space );
    ReservedKeysAdd( Keys.OemMinus | Keys.Alt );
    ReservedKeysAdd( Keys.Subtract | Keys.Alt );
    ReservedKeysAdd( Keys.Return | Keys.Alt );
    ReservedKeysAdd( Keys.Return | Keys.Alt );
    ReservedKeysAdd( Keys.F4 | Keys.Alt );
    ReservedKeysAdd( Keys.F6 | Keys.Alt );
    ReservedKeysAdd( Keys.PrintScreen | Keys.Alt );
    ReservedKeysAdd( Keys.PrintScreen );
    ReservedKeysAdd( Keys.Escape | Keys.Control );
    ReservedKeysAdd( Keys.F6 | Keys.Control );
    ReservedKeysAdd( Keys.Tab | Keys.Control );
    ReservedKeysAdd( Keys.Delete | Keys.Control | Keys.Alt );
    ReservedKeysAdd( Keys.Back | Keys.Alt );
    ReservedKeysAdd( Keys.Insert | Keys.Shift );
    ReservedKeysAdd( Keys.Insert | Keys.Control );
    ReservedKeysAdd( Keys.Delete | Keys.Shift );
    ReservedKeysAdd( Keys.Return );
    ReservedKeysAdd( Keys.Return | Keys.Control );
    ReservedKeysAdd( Keys.Apps );
    ReservedKeysAdd( Keys.LWin );
    ReservedKeysAdd( Keys.RWin );
    ReservedKeysAdd( Keys.F12 );
    ReservedKeysAdd( Keys.F13 );
    ReservedKeysAdd( Keys.LWin );
    ReservedKeysAdd( Keys.Apps );
    ReservedKeysAdd( Keys.Sleep );
    ReservedKeysAdd( Keys.Apps );
    ReservedKeysAdd( Keys.Sleep );
    ReservedKeysAdd( (Keys)94 );
    ReservedKeysAdd( Keys.Sleep | Keys.Control );
    ReservedKeysAdd( (Keys)94 | Keys.Control );
    ReservedKeysAdd( Keys.Sleep );
    ReservedKeysAdd( Keys.Apps );
    ReservedKeysAdd( Keys.Sleep | Keys.Shift );
    ReservedKeysAdd( Keys.Apps | Keys.Shift );
    ReservedKeysAdd( Keys.LWin );
    ReservedKeysAdd( (Keys)94 );
    ReservedKeysAdd( Keys.LWin );
    ReservedKeysAdd( Keys.Sleep );
    ReservedKeysAdd( Keys.F12 );
    ReservedKeysAdd( Keys.F13 );
    ReservedKeysAdd( Keys.F12 );
    ReservedKeysAdd( Keys.F14 );
    ReservedKeysAdd( Keys.F12 );
    ReservedKeysAdd( Keys.F15 );
    ReservedKeysAdd( Keys.F12 );
    ReservedKeysAdd( Keys.F16 );
    ReservedKeysAdd( Keys.F16 );
    ReservedKeysAdd( Keys.F13 );
    ReservedKeysAdd( Keys.F16 );
    ReservedKeysAdd( Keys.F14 );
    ReservedKeysAdd( Keys.F16 );
    ReservedKeysAdd( Keys.F15 );
    ReservedKeysAdd( Keys.F16 );
    ReservedKeysAdd( Keys.F16 );
    ReservedKeysAdd( Keys.F12 );
    ReservedKeysAdd( Keys.F13 );
    ReservedKeysAdd( Keys.F12 );
    ReservedKeysAdd( Keys.F14 );
    // Escape and Back are also special keys. Their key-up goes through ProcessSpecialPressedKey,
    // which handles them before any reserved check.
    ReservedKeysAdd( Keys.Escape );
    ReservedKeysAdd( Keys.Back );
    ReservedKeysAdd( Keys.CapsLock );
    ReservedKeysAdd( Keys.BrowserHome );
    ReservedKeysAdd( Keys.LaunchMail );
  }

  /// <summary>
  /// Keys handled by the control itself when released.
  /// </summary>
  private void PredefineKeyHandling() {
    // Plain PageUp, Home, End, Insert, CapsLock, PrintScreen and the like fall through
    // ProcessSpecialPressedKey's switch. They are then stored and checked, where the reserved list
    // or the modifier rule rejects most of them. Shift+Delete does not match here and is treated
    // as an ordinary combination.
    AddSpecialPressed( Keys.Delete );
    AddSpecialPressed( Keys.Back );
    AddSpecialPressed( Keys.Escape );
    AddSpecialPressed( Keys.Return );
    AddSpecialPressed( Keys.LWin );
    AddSpecialPressed( Keys.RWin );
    AddSpecialPressed( Keys.PrintScreen );
    AddSpecialPressed( Keys.Pause );
    AddSpecialPressed( Keys.PageUp );
    AddSpecialPressed( Keys.PageDown );
    AddSpecialPressed( Keys.End );
    AddSpecialPressed( Keys.Home );
    AddSpecialPressed( Keys.Insert );
    AddSpecialPressed( Keys.CapsLock );
    AddSpecialPressed( Keys.Scroll );
    AddSpecialPressed( Keys.Return );
    AddSpecialPressed( Keys.Tab );
  }


  /// <summary>
  /// Should the standard "ModifierNeeded" be used if no modifier and Hotkey not in standard list.
  /// </summary>
  public bool UseDefaultModifierNeededCheck {
    get { return useDefaultModifierNeededCheck; }
    set { useDefaultModifierNeededCheck = value; }
  }

  /// <summary>
  /// The hotkey shown by the control.
  /// </summary>
  public KeyEventArgs Hotkey {
    // Returns a new instance, so callers never share the stored event args or its Handled flag.
    get { return new KeyEventArgs( hotkey.KeyData ); }
    set {
      if ( value == null ) {
        throw new System.ArgumentNullException( "Hotkey" );
      }
      // Both copies are set before validation, so Escape returns to this value even if it fails
      // the check.
      hotkey = new KeyEventArgs( value.KeyData );
      lastValidHotkey = new KeyEventArgs( value.KeyData );
      GenerateHotkeyTestResult();
      OnHotkeyChange( hotkey );
    }
  }

  #endregion


  #region Key management methods

  /// <summary>
  /// Set a display message for a specified <see cref="Keys"/>
  /// </summary>
  public void KeyNameAdd( Keys keyCode, string name ) {
    // Adds or overwrites a name; it takes effect at the next redraw.
    keyNames[keyCode] = name;
  }

  /// <summary>
  /// Adds the Key to a list of reserved keys.
  /// </summary>
  /// <remarks>
  /// Specifies the Key is reserved for a windows function
  /// </remarks>
  public void ReservedKeysAdd( Keys keyCode ) {
    // Stores the enum identifier; GenerateHotkeyTestResult turns it into text through
    // errorMessages.
    reservedKeys[keyCode] = ErrorMessageID.KeyReservedForWindowsFunction;
  }

  /// <summary>
  /// Adds the Key to a list of reserved keys.
  /// </summary>
  /// <remarks>
  /// Specifies the message to display if pressed
  /// </remarks>
  public void ReservedKeysAdd( Keys keyCode, string cause ) {
    reservedKeys[keyCode] = cause;
  }

  /// <summary>
  /// Adds the Key to a list of reserved keys with a generic message identifier.
  /// </summary>
  /// <param name="keyCode"></param>
  /// <param name="genericMessageIdentifier"></param>
  public void ReservedKeysAdd( Keys keyCode, int genericMessageIdentifier ) {
    // Only identifiers registered through AddErrorMessage(int, string) pass this test, because the
    // predefined messages are keyed by ErrorMessageID.
    if ( !errorMessages.ContainsKey( genericMessageIdentifier ) ) {
      throw new System.ArgumentOutOfRangeException( "genericMessageIdentifier", genericMessageIdentifier, "Identifier does not exist in the generic message table" );
    }
    reservedKeys[keyCode] = genericMessageIdentifier;
  }

  public void AddSpecialPressed( Keys keyCode ) {
    // IHate_F11F12 reads the stored bool as well as the key's presence.
    specialPressedKeys[keyCode] = true;
  }

  /// <summary>
  /// Adds a new identifier error message pare
  /// </summary>
  /// <param name="identifier">integer >= 0 for identifier</param>
  /// <param name="genericErrorMessage">The message to display</param>
  /// <remarks>If the Key press trigger this event the error message will display</remarks>
  /// <exception cref="System.ArgumentNullException">
  /// When there is no Error message</exception>
  /// <exception cref="System.ArgumentOutOfRangeException">
  /// When a bad Key is specified, see <see cref="ReservedKeysAdd"/> for details</exception>
  public void AddErrorMessage( int identifier, string genericErrorMessage ) {
    // Identifiers must be zero or more and the text non-empty; an existing identifier is
    // overwritten.
    if ( genericErrorMessage == null ) {
      throw new ArgumentNullException( "genericErrorMessage" );
    }
    if ( identifier < 0 ) {
      throw new ArgumentOutOfRangeException( "identifier", identifier, "identifier must be >= 0." );
    }
    if ( genericErrorMessage.Length == 0 ) {
      throw new ArgumentException( "The error message can't be empty", genericErrorMessage );
    }
    errorMessages[identifier] = genericErrorMessage;
  }

  /// <summary>
  /// Adds a new Key error message pare, or handleClear overwrite for handleClear existing Key/New Message pair
  /// </summary>
  /// <param name="key">enum type <see cref="ErrorMessageID"></see>for key</param>
  /// <param name="genericErrorMessage">The message to display</param>
  /// <remarks>If the Key press trigger this event the error message will display</remarks>
  /// <exception cref="System.ArgumentNullException">
  /// When there is no Error message</exception>
  /// <exception cref="System.ArgumentOutOfRangeException">
  /// When a bad Key is specified, see <see cref="ErrorMessageID"/> for details</exception>
  public void AddErrorMessage( ErrorMessageID key, string genericErrorMessage ) {
    if ( genericErrorMessage == null ) {
      throw new ArgumentNullException( "genericErrorMessage" );
    }
    if ( genericErrorMessage.Length == 0 ) {
      throw new ArgumentException( "The error message can't be empty", genericErrorMessage );
    }
    // Overwrites in place, so it can replace a predefined text such as ModifierNeeded. There is no
    // range check on the enum value.
    errorMessages[key] = genericErrorMessage;
  }

  /// <summary>
  /// Resets control.
  /// </summary>
  public void Reset() {
    // Leaves lastValidHotkey and any ErrorProvider message as they are.
    validHotkey = true;
    hotkey = new KeyEventArgs( Keys.None );
    OnHotkeyChange( new KeyEventArgs( Keys.None ) );
    OnResetPerformed( new EventArgs() );
  }

  /// <summary>
  /// Remove a Key Reserve without changing text
  /// </summary>
  /// removes the pattern added with ReservedKeysAdd
  public void ReservedKeysRemove( Keys keyCode ) {
    if ( reservedKeys.ContainsKey( keyCode ) ) {
      reservedKeys.Remove( keyCode );
    }
  }

  private bool OnlyModifierKeys( KeyEventArgs keyEvent ) {
    // Compares KeyCode only, so a Ctrl+Shift event whose key is ShiftKey counts as modifier-only,
    // while Ctrl+K does not.
    if ( keyEvent.KeyCode == Keys.Control ||
        keyEvent.KeyCode == Keys.ControlKey ||
        keyEvent.KeyCode == Keys.Alt ||
        keyEvent.KeyCode == Keys.Menu ||
        keyEvent.KeyCode == Keys.Shift ||
        keyEvent.KeyCode == Keys.ShiftKey ) {
      return true;
    } else {
      return false;
    }
  }

  public bool IHate_F11F12( KeyEventArgs keyEvent ) {
    return specialPressedKeys.Contains( keyEvent.KeyData ) && (bool)specialPressedKeys[keyEvent.KeyData];
  }

  private string ModifierKeysToString( KeyEventArgs keyEvent ) {
    // Each held modifier adds its name from keyNames, falling back to the enum name if the entry
    // was removed.
    string modifiers = "";

    if ( keyEvent.Control ) {
      if ( keyNames.ContainsKey( Keys.ControlKey ) ) {
        modifiers += (string)keyNames[Keys.ControlKey];
      } else {
        modifiers += Keys.ControlKey.ToString();
      }
    }

    if ( keyEvent.Alt ) {
      if ( keyNames.ContainsKey( Keys.Menu ) ) {
        modifiers += (string)keyNames[Keys.Menu];
      } else {
        modifiers += Keys.Menu.ToString();
      }
    }

    if ( keyEvent.Shift ) {
      if ( keyNames.ContainsKey( Keys.ShiftKey ) ) {
        modifiers += (string)keyNames[Keys.ShiftKey];
      } else {
        modifiers += Keys.ShiftKey.ToString();
      }
    }

    return modifiers;
  }

  #endregion

  #region event handling

  private void NewHotkey( object sender, KeyEventArgs e ) {
    // Every key-down marks the state unchecked and clears the shown error. The result is decided
    // later, on key-up.
    validHotkey = false;
    errorProvider.SetError( this, "" );

    // Special keys are not stored on key-down; ProcessSpecialPressedKey deals with them on key-up.
    if ( !IHate_F11F12( e ) ) {
      hotkey = new KeyEventArgs( e.KeyData );
      OnHotkeyChange( hotkey );
    }

    // Marking the event handled keeps the base TextBox from processing the key.
    e.Handled = true;
  }

  private void CheckForRemovableKeys( object sender, KeyEventArgs e ) {
    // Runs first so that releasing a modifier updates the text, or resets, before the checks
    // below.
    CheckModifierPressed( e );

    if ( IHate_F11F12( e ) ) {
      ProcessSpecialPressedKey( e );
    } else if ( e.Modifiers == Keys.None ) {
      GenerateHotkeyTestResult();
      if ( validHotkey ) {
        OnHotkeyPressed( new KeyEventArgs( hotkey.KeyData ) );
      }
    }

    e.Handled = true;
  }

  private void BlockKeyEntry( object sender, KeyPressEventArgs e ) {
    e.Handled = true;
  }

  private void CheckValidHotkey( object sender, EventArgs e ) {
    // A focus change while only modifiers are shown clears the control rather than keeping a
    // partial combination.
    if ( OnlyModifierKeys( hotkey ) ) {
      Reset();
    }
    // Only a combination that passed the last check becomes the value Escape returns to.
    if ( validHotkey ) {
      lastValidHotkey = new KeyEventArgs( hotkey.KeyData );
    }
  }

  private void OnHotkeyChange( KeyEventArgs e ) {
    this.Text = KeyConvert( e );
  }

  private void CheckModifierPressed( KeyEventArgs e ) {
    // Acts only when the released key is a modifier and no other key is part of the combination
    // yet. With Ctrl+Shift held, releasing Ctrl shows just the Shift name. Releasing the last
    // modifier resets the control.
    if ( OnlyModifierKeys( e ) && OnlyModifierKeys( hotkey ) ) {
      if ( e.Modifiers != Keys.None ) {
        this.Text = ModifierKeysToString( e );
      } else {
        Reset();
      }
    }
  }

  private bool GenerateHotkeyTestResult() {
    // Starts invalid with an empty message; only the branches below that set it to true accept the
    // combination.
    validHotkey = false;
    string status = "";
    errorProvider.SetError( this, "" );

    // An empty combination is always accepted.
    if ( hotkey.KeyData == Keys.None ) {
      validHotkey = true;
    } else if ( reservedKeys.Contains( hotkey.KeyData ) ) {
      // An ErrorMessageID or int value is looked up in errorMessages, and a string value is the
      // message itself. Either way the combination stays invalid.
      if ( reservedKeys[hotkey.KeyData] is int || reservedKeys[hotkey.KeyData] is ErrorMessageID ) {
        status = (string)errorMessages[reservedKeys[hotkey.KeyData]];
      } else if ( reservedKeys[hotkey.KeyData] is string ) {
        status = (string)reservedKeys[hotkey.KeyData];
      }
    } else {
      // Shift as the only modifier is accepted only with F1 through F24. Shift+A gets the
      // ShiftFunctionKey message, while Shift+F5 passes. Shift+F1 and Shift+F10 never get here
      // because the reserved check above comes first.
      if ( hotkey.KeyCode != Keys.ShiftKey && hotkey.Modifiers == Keys.Shift ) {
        switch ( hotkey.KeyCode ) {
          case Keys.F1:
          case Keys.F2:
          case Keys.F3:
          case Keys.F4:
          case Keys.F5:
          case Keys.F6:
          case Keys.F7:
          case Keys.F8:
          case Keys.F9:
          case Keys.F10:
          case Keys.F11:
          case Keys.F12:
          case Keys.F13:
          case Keys.F14:
          case Keys.F15:
          case Keys.F16:
          case Keys.F17:
          case Keys.F18:
          case Keys.F19:
          case Keys.F20:
          case Keys.F21:
          case Keys.F22:
          case Keys.F23:
          case Keys.F24:
            validHotkey = true;
            break;
          default:
            status = (string)errorMessages[ErrorMessageID.ShiftFunctionKey];
            break;
        }
      } else if ( hotkey.Modifiers == Keys.None && useDefaultModifierNeededCheck ) {
        status = (string)errorMessages[ErrorMessageID.ModifierNeeded];
      } else if ( !OnlyModifierKeys( hotkey ) ) {
        validHotkey = true;
      }
    }

    if ( !validHotkey ) {
      // Selecting the text marks the rejected entry for the user.
      SelectAll();
    }
    // Runs even when status is empty, which clears any earlier message.
    if ( CtrlNeeded ) {
      errorProvider.SetError( this, status );
    }

    return validHotkey;
  }

  private void ProcessSpecialPressedKey( KeyEventArgs e ) {
    // Back and Delete clear the combination only when UseShiftPlusFunctionKey is true, but
    // HotkeyReleased fires either way. Tab raises Escaped only, and Return re-checks the current
    // combination.
    switch ( e.KeyCode ) {
      case Keys.Back:
      case Keys.Delete:
        if ( UseShiftPlusFunctionKey ) {
          hotkey = new KeyEventArgs( Keys.None );
          GenerateHotkeyTestResult();
          OnHotkeyChange( hotkey );
        }
        OnHotkeyReleased( new KeyEventArgs( Keys.None ) );
        return;
      case Keys.Tab:
        OnEscaped( new EventArgs() );
        return;
      case Keys.Return:
        GenerateHotkeyTestResult();
        return;
      case Keys.Escape:
        // Escape restores lastValidHotkey only when ShiftNeeded is true; Cleared is raised in both
        // cases.
        if ( ShiftNeeded ) {
          hotkey = new KeyEventArgs( lastValidHotkey.KeyData );
          GenerateHotkeyTestResult();
          OnHotkeyChange( hotkey );
        }
        OnCleared( new EventArgs() );
        return;
    }
    // Every other special key replaces the combination. Since the key matched by exact KeyData,
    // KeyCode here carries no modifiers. Plain Insert, for example, is stored and then gets the
    // ModifierNeeded message.
    hotkey = new KeyEventArgs( e.KeyCode );
    GenerateHotkeyTestResult();
    OnHotkeyChange( hotkey );
  }
  #endregion

}
