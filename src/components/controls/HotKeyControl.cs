using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace SolleNix
{

	/// <summary>
    /// A TextBox derived control use to capture keys key combinations to use 
	/// as a hotkey combination.
	/// </summary>
	public class HotKeyControl : TextBox
	{
		/// <summary>
		/// Generic error message identifiers.
		/// </summary>
		public enum ErrorMessageID
		{
			/// <summary>
			/// No error message identifier.
			/// </summary>
			None = -1,
			/// <summary>
			/// Error message ID for a missing modifier key.
			/// </summary>
			ModifierNeeded = -2,
			/// <summary>
			/// Error message ID for a shift modifier and a function key combination.
			/// </summary>
			ShiftFunctionKey = -3,
			/// <summary>
			/// Error message ID for a key reserved for a Windows function.
			/// </summary>
			KeyReservedForWindowsFunction = -4
		}

		/// <summary>
		/// Delegate method called when a valid hotkey combination is being pressed.
		/// </summary>
		public delegate void ProcessHotkeyPress(object sender, KeyEventArgs e);
		/// <summary>
		/// Event that can be subscribed to by another control to handle a valid hotkey combination being pressed.
		/// </summary>
		public event ProcessHotkeyPress HotkeyPressed;
		/// <summary>
		/// Protected method that raises the HotkeyPressed event. 
		/// It can be modified by derived classes to provide custom behaviour.
		/// </summary>
		/// <param name="e"> Event arguments to be passed.</param>
		protected void OnHotkeyPress(KeyEventArgs e)
		{
			// There are no subscribers while the event is null.
			if(HotkeyPressed != null)
				HotkeyPressed(this, e);
		}

		/// <summary>
		/// Delegate method called when a clear operation is being performed.
		/// </summary>
		public delegate void ProcessClearOperation(object sender, KeyEventArgs e);
		/// <summary>
		/// Event that can be subscribed to by another control to handle the clearing of the hotkey combination.
		/// </summary>
		public event ProcessClearOperation ClearOperation;
		/// <summary>
		/// Protected method that raises the ClearOperation event. 
		/// It can be modified by derived classes to provide custom behaviour.
		/// </summary>
		/// <param name="e"> Event arguments to be passed.</param>
		protected void OnClearOperation(KeyEventArgs e)
		{
			if(ClearOperation != null)
				ClearOperation(this, e);
		}

		/// <summary>
		/// Delegate method called when a cancel operation is being performed.
		/// </summary>
		public delegate void ProcessCancelOperation(object sender, EventArgs e);
		/// <summary>
		/// Event that can be subscribed to by another control to handle the cancelling of the hotkey combination.
		/// </summary>
		public event ProcessCancelOperation CancelOperation;
		/// <summary>
		/// Protected method that raises the CancelOperation event. 
		/// It can be modified by derived classes to provide custom behaviour.
		/// </summary>
		/// <param name="e"> Event arguments to be passed.</param>
		protected void OnCancelOperation(EventArgs e)
		{
			if(CancelOperation != null)
				CancelOperation(this, e);
		}

		/// <summary>
		/// Delegate method called when an enter operation is being performed.
		/// </summary>
		public delegate void ProcessEnterOperation(object sender, EventArgs e);
		/// <summary>
		/// Event that can be subscribed to by another control to handle the validation a hotkey combination via the Enter key.
		/// </summary>
		public event ProcessEnterOperation EnterOperation;
		/// <summary>
		/// Protected method that raises the EnterOperation event. 
		/// It can be modified by derived classes to provide custom behaviour.
		/// </summary>
		/// <param name="e"> Event arguments to be passed.</param>
		protected void OnEnterOperation(EventArgs e)
		{
			if(EnterOperation != null)
				EnterOperation(this, e);
		}

		/// <summary>
		/// Delegate method called when a tab operation is being performed.
		/// </summary>
		public delegate void ProcessTabOperation(object sender, EventArgs e);
		/// <summary>
		/// Event that can be subscribed to by another control to handle the validation a hotkey combination via the Tab key.
		/// </summary>
		public event ProcessTabOperation TabOperation;
		/// <summary>
		/// Protected method that raises the TabOperation event. 
		/// It can be modified by derived classes to provide custom behaviour.
		/// </summary>
		/// <param name="e"> Event arguments to be passed.</param>
		protected void OnTabOperation(EventArgs e)
		{
			if(TabOperation != null)
				TabOperation(this, e);
		}

		private bool handleErrors=true;
		private bool handleKeyPress=true;
		private bool handleAbort=true;
		private bool handleClear=true;

		/// <summary>
		/// Starts true because the initial empty hotkey counts as valid.
		/// </summary>
		private bool validKeyPress=true;
		private bool modifiersNeeded=true;

		/// <summary>
		/// symbolTable maps a key code to its display text. errorTable maps a full KeyData,
		/// modifiers included, to an ErrorMessageID, an int identifier or a literal string.
		/// messageTable maps identifiers to text. systemTable marks keys handled in
		/// ProcessSpecialKeys.
		/// </summary>
		private Hashtable symbolTable = new Hashtable();
		private Hashtable errorTable  = new Hashtable();
		private Hashtable messageTable = new Hashtable();
		private Hashtable systemTable = new Hashtable();


		private KeyEventArgs hotkey= new KeyEventArgs(Keys.None);
		private KeyEventArgs lastValidKey = new KeyEventArgs(Keys.None);

		private ErrorProvider hotErrorProvider = null;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Constructs a new <see cref="SolleNix.HotKeyControl"/> object.
		/// </summary>
		public HotKeyControl()
		{
			// required to support Visual Designer. 
			InitializeComponent();

			// ensures that the hotkey is clear. 
			ClearHotkey();

			//tab characters are received inside the KeyDown and KeyPress event of this control.
			AcceptsTab = true;

			// initialize the symbol tables for the keys. 
			InitializeSymbolTable();

			// initialize the generic message tables.
			InitializeMessageTable();

			// initialize the special key table.
			InitializeSpecialKeyTable();
		}

		/// <summary>
		/// Cleans up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing)
		{
			if (disposing)
			{
                if (components != null) 
                    components.Dispose();
			}
			base.Dispose(disposing);
		}


		private void InitializeComponent()
		{
			hotErrorProvider = new ErrorProvider();
			hotErrorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
			BackColor = Color.White;
			ReadOnly = true;
			Size = new Size(48,20);

			KeyDown += new KeyEventHandler(OnKeyDown);
			KeyPress += new KeyPressEventHandler(OnKeyPress);
			Leave += new EventHandler(OnLeave);
			KeyUp += new KeyEventHandler(OnKeyUp);

		}

		/// <summary>
		/// Gets a <see cref="bool"/> representing the validity of the hotkey combination.
		/// </summary>
		/// <returns> <see langword="True"/> if the hotkey is valid, <see langword="false"/> otherwise.</returns>
		public bool ValidKey
		{
			get{return validKeyPress;}
		}


		/// <summary>
		/// Gets or sets a <see cref="bool"/> representing if the control will display error messages.
		/// Disabling the display of error messages does not disable input validation. 
		/// </summary>
		/// <value> <see langword="True"/> if the control should display errors, <see langword="false"/> otherwise.</value>
		public bool HandleErrors
		{
			get{ return handleErrors;}
			set{ handleErrors = value;}
		}

		/// <summary>
		/// Gets or sets a <see cref="bool"/> representing if the control will handle its key down events when it has focus. 
		/// </summary>
		/// <value> <see langword="True"/> if keyboard input should be handled, <see langword="false"/> otherwise.</value>
		public bool HandleKeyPress
		{
			get{ return handleKeyPress;}
			set{ handleKeyPress = value;}
		}

		/// <summary>
		/// Gets or sets a <see cref="bool"/> representing if the control will revert to a previously valid combination when the ESC key is pressed. 
		/// </summary>
		/// <value> <see langword="True"/> if the control should revert to a previously valid combination, <see langword="false"/> otherwise.</value>
		/// <remarks> Default is true</remarks>
		public bool HandleAbort
		{
			get{ return handleAbort;}
			set{ handleAbort = value;}
		}

		/// <summary>
		/// Gets or sets a <see cref="bool"/> representing if the control deletes the hotkey combination when the DEL key is pressed.
		/// </summary>
		/// <value> <see langword="True"/> if the control should handle the clear operation, <see langword="false"/> otherwise.</value>
		/// <remarks> Default is true</remarks>
		public bool HandleClear
		{
			get{ return handleClear;}
			set{ handleClear = value;}
		}

		/// <summary>
		/// Gets the hotkey combination as a <see cref="string"/> given a <see cref="KeyEventArgs"/> object.
		/// </summary>
		/// <param name="key"><see cref="KeyEventArgs"/> object holding the key combination.</param>
		/// <returns>A <see cref="string"/> of the hotkey combination.</returns>
		/// <example>
		/// If Key contains the combination to Control + A
		/// <code>
		/// KeyEventArgs key = new KeyEventArgs(Keys.A | Keys.Control);
		/// </code>
		/// Then inside a string variable you will get "Ctrl + A" 
		/// <code>
		/// <![CDATA[ string result = myHotkeyControl.GetHotkeyString(key);]]>
		/// </code>
		/// </example>
		public string GetHotkeyString(KeyEventArgs key)
		{		
			// Modifier texts come first, always in the order Ctrl, Alt, Shift, followed by the key
			// symbol. No separator is inserted here, so any separator must be part of the resource
			// strings.
			string combination = BuildControlCombination(key);

			// While only modifiers are held, just the modifier texts are shown.
			if(!IsModifierKey(key))
			{
				string s = "";
				if(this.symbolTable.ContainsKey(key.KeyCode)){
					s = (string)this.symbolTable[key.KeyCode];
				}else{
					// Keys without a symbol entry are shown by their Keys enum name.
					s = key.KeyCode.ToString();
				}				
				combination += s;
			}	
			return combination;
		}


		/// <summary>
		/// Initializes the environment-dependant strings to be displayed for the keys.
		/// </summary>
		private void InitializeSymbolTable()
		{
			// Add throws on a duplicate key, so this must run only once per instance. SetKeySymbol
			// uses the indexer and may replace these entries later.
			symbolTable.Add(Keys.D0,	"0");
			symbolTable.Add(Keys.D1,	"1");
			symbolTable.Add(Keys.D2,	"2");
			symbolTable.Add(Keys.D3,	"3");
			symbolTable.Add(Keys.D4,	"4");
			symbolTable.Add(Keys.D5,	"5");
			symbolTable.Add(Keys.D6,	"6");
			symbolTable.Add(Keys.D7,	"7");
			symbolTable.Add(Keys.D8,	"8");
			symbolTable.Add(Keys.D9,	"9");
			symbolTable.Add(Keys.Decimal,".");
			symbolTable.Add(Keys.Add,	"+");
			symbolTable.Add(Keys.Subtract,"-");
			symbolTable.Add(Keys.Multiply,"*");
			symbolTable.Add(Keys.Divide,"/");
			symbolTable.Add(Keys.OemBackslash,"\\");
			symbolTable.Add(Keys.OemCloseBrackets,"]");
			symbolTable.Add(Keys.Oemcomma,",");
			symbolTable.Add(Keys.OemMinus,"-");
			symbolTable.Add(Keys.OemOpenBrackets,"[");
			symbolTable.Add(Keys.OemPeriod,".");
			symbolTable.Add(Keys.OemPipe,"|");
			symbolTable.Add(Keys.Oemplus,"+");
			symbolTable.Add(Keys.OemQuestion,"?");
			symbolTable.Add(Keys.OemQuotes,"\"");
			symbolTable.Add(Keys.OemSemicolon,";");
			symbolTable.Add(Keys.Oemtilde,"~");
			// Modifier texts come from resources. If an entry is removed, BuildControlCombination
			// falls back to the Keys enum name.
			string s = ResourceStrings.resourceManager.GetString("Key.Ctrl");
			symbolTable.Add(Keys.ControlKey,s);
			s = ResourceStrings.resourceManager.GetString("Key.Alt");
			symbolTable.Add(Keys.Menu,s);
			s = ResourceStrings.resourceManager.GetString("Key.Shift");
			symbolTable.Add(Keys.ShiftKey,s);
			s = ResourceStrings.resourceManager.GetString("Key.None");
			symbolTable.Add(Keys.None, s);
		}

		private void InitializeBaseMessageTable()
		{
			string s = ResourceStrings.resourceManager.GetString("GenericError.ModifierNeeded");
			messageTable.Add(ErrorMessageID.ModifierNeeded,s);
			s = ResourceStrings.resourceManager.GetString("GenericError.ShiftFunctionKey");
			messageTable.Add(ErrorMessageID.ShiftFunctionKey,s);
			s = ResourceStrings.resourceManager.GetString("GenericError.KeyReservedForWindowsFunction");
			messageTable.Add(ErrorMessageID.KeyReservedForWindowsFunction,s);
		}

		private void InitializeMessageTable()
		{
			InitializeBaseMessageTable();

			// Entries are keyed by the full KeyData, so Left and Ctrl+Left are separate entries,
			// and each must be listed.
			SetKeyErrorMessage(Keys.Left);
			SetKeyErrorMessage(Keys.Control | Keys.Left);
			SetKeyErrorMessage(Keys.Right);
			SetKeyErrorMessage(Keys.Control | Keys.Right);
			SetKeyErrorMessage(Keys.Up);
			SetKeyErrorMessage(Keys.Control | Keys.Up);
			SetKeyErrorMessage(Keys.Down);
			SetKeyErrorMessage(Keys.Control | Keys.Down);
			SetKeyErrorMessage(Keys.Home);
			SetKeyErrorMessage(Keys.Control | Keys.Home);
			SetKeyErrorMessage(Keys.End);
			SetKeyErrorMessage(Keys.Control | Keys.End);
			SetKeyErrorMessage(Keys.PageUp);
			SetKeyErrorMessage(Keys.Control | Keys.PageUp);
			SetKeyErrorMessage(Keys.PageDown);
			SetKeyErrorMessage(Keys.Control | Keys.PageDown);
			SetKeyErrorMessage(Keys.Tab);
			SetKeyErrorMessage(Keys.Control | Keys.Tab);
			SetKeyErrorMessage(Keys.Control | Keys.C);
			SetKeyErrorMessage(Keys.Control | Keys.O);
			SetKeyErrorMessage(Keys.Control | Keys.P);
			SetKeyErrorMessage(Keys.Control | Keys.S);
			SetKeyErrorMessage(Keys.Control | Keys.V);
			SetKeyErrorMessage(Keys.Control | Keys.X);
			SetKeyErrorMessage(Keys.Control | Keys.Z);
			SetKeyErrorMessage(Keys.F1);
			SetKeyErrorMessage(Keys.Shift | Keys.F1);
			SetKeyErrorMessage(Keys.Shift | Keys.F10);
			SetKeyErrorMessage(Keys.Space);
			SetKeyErrorMessage(Keys.Alt | Keys.OemMinus);
			SetKeyErrorMessage(Keys.Alt | Keys.Subtract);
			SetKeyErrorMessage(Keys.Alt | Keys.Return);
			SetKeyErrorMessage(Keys.Alt | Keys.Return);
			SetKeyErrorMessage(Keys.Alt | Keys.F4);
			SetKeyErrorMessage(Keys.Alt | Keys.F6);
			SetKeyErrorMessage(Keys.Alt | Keys.PrintScreen);
			SetKeyErrorMessage(Keys.PrintScreen);
			SetKeyErrorMessage(Keys.Control | Keys.Escape);
			SetKeyErrorMessage(Keys.Control | Keys.F6);
			SetKeyErrorMessage(Keys.Control | Keys.Tab);
			SetKeyErrorMessage(Keys.Control | Keys.Alt | Keys.Delete);
			SetKeyErrorMessage(Keys.Alt | Keys.Back);
			SetKeyErrorMessage(Keys.Shift | Keys.Insert);
			SetKeyErrorMessage(Keys.Control | Keys.Insert);
			SetKeyErrorMessage(Keys.Shift | Keys.Delete);
			SetKeyErrorMessage(Keys.Return);
			SetKeyErrorMessage(Keys.Control | Keys.Return);

			SetKeyErrorMessage(Keys.Apps);
			SetKeyErrorMessage(Keys.LWin);
			SetKeyErrorMessage(Keys.RWin);
			SetKeyErrorMessage(Keys.F12);
			SetKeyErrorMessage(Keys.F13);
			SetKeyErrorMessage(Keys.LWin);
			SetKeyErrorMessage(Keys.Apps);
			SetKeyErrorMessage(Keys.Sleep);
			SetKeyErrorMessage(Keys.Apps);
			SetKeyErrorMessage(Keys.Sleep);
			SetKeyErrorMessage((Keys)94);
			SetKeyErrorMessage(Keys.Control | Keys.Sleep);
			SetKeyErrorMessage(Keys.Control | (Keys)94);
			SetKeyErrorMessage(Keys.Sleep);
			SetKeyErrorMessage(Keys.Apps);
			SetKeyErrorMessage(Keys.Shift | Keys.Sleep);
			SetKeyErrorMessage(Keys.Shift | Keys.Apps);
			SetKeyErrorMessage(Keys.LWin);
			SetKeyErrorMessage((Keys)94);
			SetKeyErrorMessage(Keys.LWin);
			SetKeyErrorMessage(Keys.Sleep);
			SetKeyErrorMessage(Keys.F12);
			SetKeyErrorMessage(Keys.F13);
			SetKeyErrorMessage(Keys.F12);
			SetKeyErrorMessage(Keys.F14);
			SetKeyErrorMessage(Keys.F12);
			SetKeyErrorMessage(Keys.F15);
			SetKeyErrorMessage(Keys.F12);
			SetKeyErrorMessage(Keys.F16);
			SetKeyErrorMessage(Keys.F16);
			SetKeyErrorMessage(Keys.F13);
			SetKeyErrorMessage(Keys.F16);
			SetKeyErrorMessage(Keys.F14);
			SetKeyErrorMessage(Keys.F16);
			SetKeyErrorMessage(Keys.F15);
			SetKeyErrorMessage(Keys.F16);
			SetKeyErrorMessage(Keys.F16);
			SetKeyErrorMessage(Keys.F12);
			SetKeyErrorMessage(Keys.F13);
			SetKeyErrorMessage(Keys.F12);
			SetKeyErrorMessage(Keys.F14);
			SetKeyErrorMessage(Keys.Escape);
			SetKeyErrorMessage(Keys.Back);
			SetKeyErrorMessage(Keys.Capital);
			SetKeyErrorMessage(Keys.BrowserHome);
			SetKeyErrorMessage(Keys.LaunchMail);
		}

		private void InitializeSpecialKeyTable()
		{
			// These keys skip capture in KeyDown. Tab only reaches the key events because
			// AcceptsTab is set in the constructor.
			SetSystemKey(Keys.Delete);
			SetSystemKey(Keys.Back);
			SetSystemKey(Keys.Escape);
			SetSystemKey(Keys.Enter);
			SetSystemKey(Keys.LWin);
			SetSystemKey(Keys.RWin);
			SetSystemKey(Keys.PrintScreen);
			SetSystemKey(Keys.Pause);
			SetSystemKey(Keys.PageUp);
			SetSystemKey(Keys.PageDown);
			SetSystemKey(Keys.Home);
			SetSystemKey(Keys.End);
			SetSystemKey(Keys.Insert);
			SetSystemKey(Keys.Capital);
			SetSystemKey(Keys.Scroll);
			SetSystemKey(Keys.Enter);
			SetSystemKey(Keys.Tab);
		}
		
		/// <summary>
		/// Gets or set a <see cref="bool"/> indicating whether modifiers are needed.
		/// </summary>
		/// <returns><see langword="true"/> if modifiers are needed, <see langword="false"/> otherwise.</returns>
		/// <remarks>When a modifier key is needed, a hotkey combination without modifiers results in a generic error message.</remarks> 
		public bool ModifiersNeeded
		{
			get 
			{
				return modifiersNeeded;
			}
			set 
			{
				modifiersNeeded = value;
			}
		}

		/// <summary>
		/// Gets a copy of the hotkey combination.
		/// </summary>
		/// <value>A <see cref="KeyEventArgs"/> object with the hotkey combination.</value>
		public KeyEventArgs Hotkey
		{
			get 
			{
				// A copy is returned so callers cannot alter the stored combination.
				return new KeyEventArgs(hotkey.KeyData);
			}
			set 
			{
				if(value == null)
					throw new ArgumentNullException("Hotkey");

				// lastValidKey is set before verification, so Escape reverts to this value even if
				// it fails validation.
				lastValidKey = new KeyEventArgs(value.KeyData);
				hotkey = new KeyEventArgs(value.KeyData);
				VerifyKeys();
				UpdateText(hotkey);

			}
		}

		/// <summary>
		/// Register a hotkey combination string.
		/// </summary>
		/// <param name="key">The hotkey combination.</param>
		/// <param name="symbol">The representation of the hotkey combination.</param>
		public void SetKeySymbol(Keys key, string symbol)
		{
			symbolTable[key] = symbol;
		}

		/// <summary>
		/// Registers a hotkey combination as being reserved for another operation.
		/// </summary>
		/// <param name="key">The hotkey combination.</param>
		public void SetKeyErrorMessage(Keys key)
		{
			// The indexer overwrites any earlier entry, so the last registration for a key wins,
			// and repeating a key is harmless.
			errorTable[key] = ErrorMessageID.KeyReservedForWindowsFunction;
		}

		/// <summary>
		/// Registers a hotkey combination error message.
		/// </summary>
		/// <param name="key">The hotkey combination.</param>
		/// <param name="message">The error message.</param>
		public void SetKeyErrorMessage(Keys key, string message)
		{
			errorTable[key] = message;
		}

		/// <summary>
		/// Registers a hotkey combination error message.
		/// </summary>
		/// <param name="key">The hotkey combination.</param>
		/// <param name="genericMessageIdentifier">The generic error message identifier.</param>
		public void SetKeyErrorMessage(Keys key, int genericMessageIdentifier)
		{
			// For an int key, the identifier must already be registered with
			// SetGenericErrorMessage. Built-in messages are stored under ErrorMessageID keys and
			// do not match an int.
			if(!messageTable.ContainsKey(genericMessageIdentifier))
				throw new ArgumentOutOfRangeException("genericMessageIdentifier", genericMessageIdentifier,
					"Identifier does not exist in the generic message table");

			errorTable[key] = genericMessageIdentifier;
		}

		/// <summary>
		/// Registers a hotkey combination as being a special key.
		/// </summary>
		/// <param name="key">The hotkey combination.</param>
		/// <remarks>
		/// Special keys adopt the behaviour that the key itself is being pressed (absolute)
		/// and not as a key coordinate within a bitwise combination.
		/// Special key has no meaning if there are modifiers involved (CTRL, ALT, SHIFT)
		/// </remarks>
		public void SetSystemKey(Keys key)
		{
			systemTable[key] = true;
		}

		/// <summary>
		/// Modifies a generic error message.
		/// </summary>
		/// <param name="identifier">A <see cref="int"/> representing the error identifier (greater or equal than 0).</param>
		/// <param name="genericErrorMessage"><see cref="string"/> replacing the generic message error.</param>
		/// <remarks>Valid only for generic error message with Identifier greater or equal than 0.</remarks>
		public void SetGenericErrorMessage(int identifier, string genericErrorMessage)
		{
			if(null == genericErrorMessage)
				throw new ArgumentNullException("genericErrorMessage");

			// Non-negative values keep custom identifiers apart from the negative built-in
			// ErrorMessageID values.
			if(identifier < 0)
				throw new ArgumentOutOfRangeException("identifier", identifier, "identifier must be >= 0.");
			
			if(genericErrorMessage.Length == 0)
				throw new ArgumentException("The error message can't be empty", genericErrorMessage);

			messageTable[identifier] = genericErrorMessage;
		}

		/// <summary>
		/// Modifies a generic error message.
		/// </summary>
		/// <param name="id">A <see cref="ErrorMessageID"/> representing the built-in error identifier.</param>
		/// <param name="genericErrorMessage"><see cref="string"/> replacing the generic message error.</param>
		/// <remarks>Valid only for generic built-in error messages.</remarks>
		public void SetGenericBuiltInErrorMessage(ErrorMessageID id, string genericErrorMessage)
		{
			if(null == genericErrorMessage)
				throw new ArgumentNullException("genericErrorMessage");

			if(genericErrorMessage.Length == 0)
				throw new ArgumentException("The error message can't be empty", genericErrorMessage);

			messageTable[id] = genericErrorMessage;
		}

		/// <summary>
		/// Erases the hotkey combination.
		/// </summary>
		public void ClearHotkey()
		{
			// An empty hotkey counts as valid, matching VerifyKeys. lastValidKey is left
			// unchanged, so Escape after a clear restores the earlier combination.
			validKeyPress = true;

			hotkey = new KeyEventArgs(Keys.None);
			UpdateText(new KeyEventArgs(Keys.None));

		}

		/// <summary>
		/// Removes the errors for a specific hotkey combination.
		/// </summary>
		/// <param name="key">The hotkey combination.</param>
		public void RemoveErrorMessage(Keys key)
		{
			if(errorTable.ContainsKey(key))
				errorTable.Remove(key);
		}

		private bool IsModifierKey(KeyEventArgs key)
		{
			// Both the modifier flag values and the virtual key codes are checked, because either
			// can appear as KeyCode.
			if(key.KeyCode == Keys.Control || 
			key.KeyCode == Keys.ControlKey ||
			key.KeyCode == Keys.Alt ||
			key.KeyCode == Keys.Menu ||
			key.KeyCode == Keys.Shift ||
			key.KeyCode == Keys.ShiftKey)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns a <see cref="bool"/> indicating whether the hotkey combination has been registered as a special key combination.
		/// </summary>
		/// <param name="e">The key combination.</param>
		/// <returns><see langword="true"/> if the hotkey combination has been registered as a special key, <see langword="false"/> otherwise</returns>
		/// <remarks>This method is used internally during key events.</remarks>
		public bool IsSystemKey(KeyEventArgs e)
		{
			// The lookup uses KeyData, including modifiers. All built-in system keys are
			// registered without modifiers, so Ctrl+Delete, for example, is captured as a normal
			// combination.
			return systemTable.Contains(e.KeyData) && (bool)systemTable[e.KeyData];
		}

		private string BuildControlCombination(KeyEventArgs key)
		{
			string combination = "";
			if(key.Control)
			{
				if(this.symbolTable.ContainsKey(Keys.ControlKey))
				{
					combination += (string)symbolTable[Keys.ControlKey];
				}
				else
				    combination += Keys.ControlKey.ToString();
				
			}
			if(key.Alt)
			{
				if(this.symbolTable.ContainsKey(Keys.Menu))
				{
					combination += (string)symbolTable[Keys.Menu];
				}else{
					combination += Keys.Menu.ToString();
				}
			}
			if(key.Shift)
			{
				if(this.symbolTable.ContainsKey(Keys.ShiftKey))
				{
					combination += (string)symbolTable[Keys.ShiftKey];
				}else{
					combination += Keys.ShiftKey.ToString();
				}
			}
			return combination;
		}

		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			// The combination stays invalid while keys are down, until KeyUp verifies it.
			validKeyPress = false;
			hotErrorProvider.SetError(this, "");

			// System keys do not replace the hotkey on KeyDown. They are acted on at KeyUp through
			// ProcessSpecialKeys.
			if(!IsSystemKey(e))
			{
				hotkey = new KeyEventArgs(e.KeyData);
				UpdateText(hotkey);
			}

			// This stops the TextBox from treating the key as text editing or navigation.
			e.Handled = true;
		}

		private void OnKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			InvalidControlKey(e);

			if(IsSystemKey(e))
			{
				ProcessSpecialKeys(e);
				e.Handled=true;
				return;
			}

			// Combinations are only verified once no modifier is still held. For Ctrl+A, releasing
			// A arrives with Modifiers == Control and is skipped. Releasing Ctrl then arrives with
			// Modifiers == None, and the stored Ctrl+A gets checked.
			if(e.Modifiers == Keys.None)
			{
				VerifyKeys();
				if(validKeyPress)
				{
					// Subscribers receive a copy, so they cannot change the stored hotkey.
					OnHotkeyPress(new KeyEventArgs(hotkey.KeyData));
				}
			}

			e.Handled=true;
		}

		private void OnKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// This keeps the typed character from being inserted into the text.
			e.Handled=true;//don't let control handle the key
		}

		private void OnLeave(object sender, System.EventArgs e)
		{
			// has modifier, but incomplete
			if(IsModifierKey(hotkey))
				ClearHotkey();

			// remember the last valid combination
			if(validKeyPress)
				lastValidKey = new KeyEventArgs(hotkey.KeyData);
		}

		private void UpdateText(KeyEventArgs key)
		{
			Text = GetHotkeyString(key);
		}

		/// <summary>
		/// This only applies when a modifier is released while only modifiers have been pressed. If
		/// others are still held (Ctrl+Shift, release Shift), the text shows the remaining ones,
		/// but hotkey itself is not changed. If none remain, the hotkey is cleared.
		/// </summary>
		private void InvalidControlKey(KeyEventArgs key)
		{
			// has modifier
			if(IsModifierKey(key) && IsModifierKey(hotkey))
			{
				if(key.Modifiers != Keys.None)
				{
					Text = BuildControlCombination(key);
				}
				else
				{
					ClearHotkey();
				}
			}
		}

		private bool VerifyKeys()
		{
			// Every accepting branch must set this back to true. Any path that leaves it false
			// counts as rejected, even when s stays empty.
			validKeyPress = false;	//if invalid, then get error message else return blank
			String s = "";

			hotErrorProvider.SetError(this, "");

			if(hotkey.KeyData == Keys.None)
			{
				validKeyPress = true;
			}			
			else if(errorTable.Contains(hotkey.KeyData))
			{
				if(errorTable[hotkey.KeyData] is int || errorTable[hotkey.KeyData] is ErrorMessageID)
				{
					// The value stored in errorTable is used as the key into messageTable. A boxed
					// int and a boxed ErrorMessageID never match in a Hashtable, so an int
					// identifier only finds messages set through SetGenericErrorMessage, and an
					// ErrorMessageID only finds built-in messages.
					s = (string)messageTable[errorTable[hotkey.KeyData]];
				}
				else if(errorTable[hotkey.KeyData] is String)
				{
					s = (string)errorTable[hotkey.KeyData];
				}
			}
			else
			{
				// The errorTable lookup above runs first, so registered combinations such as
				// Shift+F1 are rejected before reaching this rule. Otherwise Shift alone is
				// accepted only with F1-F24. For example, Shift+F5 is valid and Shift+A gets the
				// ShiftFunctionKey message.
				if(hotkey.KeyCode != Keys.ShiftKey && hotkey.Modifiers == Keys.Shift)
				{
					switch(hotkey.KeyCode)
					{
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
							validKeyPress = true;
							break;
						default:
							s = (string)messageTable[ErrorMessageID.ShiftFunctionKey];
							break;
					}
				}
				else if(hotkey.Modifiers == Keys.None && modifiersNeeded == true)
				{
					s = (string)messageTable[ErrorMessageID.ModifierNeeded];
				}
				else if(!IsModifierKey(hotkey))
				{
					validKeyPress = true;
				}
			}

			if(!validKeyPress)
			{
				//select the whole text inside the textbox.
				SelectAll();
			}

			// Validation still happens when HandleErrors is false. Only the error provider text is
			// suppressed.
			if(HandleErrors)
				hotErrorProvider.SetError(this, s);

			return validKeyPress;
		}

		private void ProcessSpecialKeys(KeyEventArgs key)
		{
			switch(key.KeyCode)
			{
				case Keys.Escape:
					if(HandleAbort)
					{
						// This reverts to the combination held at the last focus loss or the last
						// Hotkey set, not to the value before the current keystroke.
						hotkey = new KeyEventArgs(lastValidKey.KeyData);
						VerifyKeys();
						UpdateText(hotkey);
					}
					// CancelOperation is raised even when HandleAbort is false. The same holds for
					// ClearOperation below.
					OnCancelOperation(new EventArgs());
					break;
				case Keys.Back:
				case Keys.Delete:
					if(HandleClear)
					{
						hotkey = new KeyEventArgs(Keys.None);
						VerifyKeys();
						UpdateText(hotkey);
					}
					OnClearOperation(new KeyEventArgs(Keys.None));
					break;
				case Keys.Return:
					// Return does not change the hotkey. It only re-checks it before
					// EnterOperation is raised.
					VerifyKeys();
					OnEnterOperation(new EventArgs());
					break;
				case Keys.Tab:
					OnTabOperation(new EventArgs());
					break;
				default:
					// Other system keys, such as PageUp or Insert, become the whole hotkey on
					// their own, with no modifiers. They are then checked like any other
					// combination.
					hotkey = new KeyEventArgs(key.KeyCode);
					VerifyKeys();
					UpdateText(hotkey);
					break;
			}
		}
	}
}
