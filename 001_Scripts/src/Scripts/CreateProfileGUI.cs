/*
 * Runs a four-field account form (profile name, password, confirmation, email) whose text comes
 * from an on-screen keyboard component. Update moves focus to the field under a click and loads
 * that field's text into the keyboard. FixedUpdate copies the keyboard text back into the focused
 * field, and OnGUI draws the fields from those strings. Create validates locally, hides the
 * keyboard and calls ProfileManager. Its callback either returns to the main menu or raises an
 * error popup that blocks the form until dismissed.
 */
using UnityEngine;

public class CreateProfileGUI : MonoBehaviour {
	public GUISkin Skin;

	GameManager _gameManager;
	Keyboard _keyboard;

	Rect _usernameRect;
	Rect _passwordRect;
	Rect _confirmRect;
	Rect _emailRect;

	string _username;
	string _password;
	string _confirmedPassword;
	string _emailAddress;
	string _error;
	/// <summary>
	/// True while a create request is in flight; it disables the form and shows the waiting popup
	/// until CreateAccountCallback clears it.
	/// </summary>
	bool _creatingAccount;

	/// <summary>
	/// Must match a name given to SetNextControlName in OnGUI and a case in Update and FixedUpdate,
	/// or focus and text copying stop lining up.
	/// </summary>
	string _focusControl;

	// Use this for initialization
	void Start () {
		_keyboard = ComponentFinder.Find("Keyboard", "Keyboard") as Keyboard;
		_gameManager = ComponentFinder.Find("GameManager", "GameManager") as GameManager;

		_usernameRect = new Rect(40, 60, 240, 25);
		_passwordRect = new Rect(40, 110, 240, 25);
		_confirmRect = new Rect(40, 160, 240, 25);
		_emailRect = new Rect(40, 210, 240, 25);

		_keyboard.Visible = true;
		_emailAddress = _confirmedPassword = _password = _username = _error = string.Empty;
		_keyboard.Text = _username;
		_focusControl = "username";
		_creatingAccount = false;
	}

    /// <summary>
    /// Unity calls OnEnable before the first Start, while _keyboard is still unset, hence the null
    /// check; later re-enables show the keyboard again.
    /// </summary>
    void OnEnable() {
        if (_keyboard != null) {
            _keyboard.Visible = true;
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (Input.GetButtonDown("Fire1")) {
            Vector3 mousePos = Input.mousePosition;
            // Mouse coordinates start at the bottom-left while GUI rects start at the top-left, so
            // y is flipped: on a 480-pixel screen a click 400 up gives y 80, inside the username
            // rect (60 to 85).
            Vector2 pos = new Vector2(mousePos.x, Screen.height - mousePos.y);

			if (_usernameRect.Contains(pos)) {
				_focusControl = "username";
                _keyboard.Text = _username;
			} else if (_passwordRect.Contains(pos)) {
				_focusControl = "password";
                _keyboard.Text = _password;
			} else if (_confirmRect.Contains(pos)) {
				_focusControl = "confirm";
                _keyboard.Text = _confirmedPassword;
			} else if (_emailRect.Contains(pos)) {
				_focusControl = "email";
                _keyboard.Text = _emailAddress;
			}
		}
	}

    void FixedUpdate() {
        // Copies keyboard text only into the focused field; an unknown focus name changes nothing.
        switch(_focusControl) {
            case "username": _username = _keyboard.Text; break;
            case "password": _password = _keyboard.Text; break;
            case "confirm": _confirmedPassword = _keyboard.Text; break; 
            case "email": _emailAddress = _keyboard.Text; break;
        }
    }

	void OnGUI() {
		if (Skin != null) {
			GUI.skin = Skin;
		}

		Rect titleBarRect = new Rect(0f, 0f, 320f, 35f);
		GUI.Label(titleBarRect, string.Empty, GUI.skin.GetStyle("titlebar"));
		Rect titleRect = new Rect(220f, 2f, 100f, 30f);
		GUI.Label(titleRect, "Create Profile", GUI.skin.GetStyle("centredlabel12"));

		Rect bottomMenuRect = new Rect(0f, 450f, 320f, 30f);
		GUI.Label(bottomMenuRect, string.Empty, GUI.skin.GetStyle("bottommenubar"));

		// Any error or pending request greys out every control drawn after this point until
		// PopupGUIFunc turns GUI.enabled back on.
		if (_error.Length > 0 || _creatingAccount) {
			GUI.enabled = false;
		}

		Rect nameRect = new Rect(40, 40, 100, 20);
		GUI.Label(nameRect, "Profile Name:");
		GUI.SetNextControlName("username");
		// The returned text is not stored; the field shows _username, which FixedUpdate fills from
		// the keyboard.
		GUI.TextField(_usernameRect, _username, 20);

		Rect passwordRect = new Rect(40, 90, 200, 20);
		GUI.Label(passwordRect, "Password:");
		GUI.SetNextControlName("password");
		GUI.PasswordField(_passwordRect, _password, '*', 20);

		Rect confirmRect= new Rect(40, 140, 250, 20);
		GUI.Label(confirmRect, "Confirm Password:");
		GUI.SetNextControlName("confirm");
		GUI.PasswordField(_confirmRect, _confirmedPassword, '*', 20);

		Rect emailRect = new Rect(40, 190, 240, 20);
		GUI.Label(emailRect, "Email address:");
		GUI.SetNextControlName("email");
		GUI.TextField(_emailRect, _emailAddress, 20);

		Rect createRect = new Rect(230, 452, 80, 25);
		if (SFGUI.Button(createRect, "Create", GUI.skin.GetStyle("greybutton12"))) {
            CreateAccount();
		}

		Rect cancelRect = new Rect(10, 452, 80, 25);
		if (SFGUI.Button(cancelRect, "Cancel", GUI.skin.GetStyle("greybutton12"))) {
            _keyboard.Visible = false;
			_gameManager.GotoMainMenu();
		}

        // Re-applied every frame so the focused control follows _focusControl as set by clicks.
        GUI.FocusControl(_focusControl);

		// The popup is drawn after the form so it sits on top; an error takes precedence over the
		// waiting message.
		if (_error.Length > 0) {
            PopupGUIFunc(2, "Error");
		} else if (_creatingAccount) {
            PopupGUIFunc(1, "Creating Account");
		}
	}

	void PopupGUIFunc(int id, string title) {
		GUI.enabled = true;

		Rect windowRect = new Rect(40, 160, 240, 160);
		GUI.Box(windowRect, string.Empty);

		Rect heading = new Rect(40, 180, 240, 20);
		GUI.Label(heading, title, GUI.skin.GetStyle("headinglabel12"));
		
		switch(id) {
		case 1:
			Rect waitRect = new Rect(50, 230, 220, 20);
			GUI.Label(waitRect, "One moment please...", GUI.skin.GetStyle("centredlabel12"));
			break;
		case 2:
			Rect errorMsgRect = new Rect(40, 200, 240, 80);
			GUI.Label(errorMsgRect, _error, GUI.skin.GetStyle("centredlabel12"));
			Rect exitButtonRect = new Rect(120, 290, 80, 20);
			if (SFGUI.Button(exitButtonRect, "OK", GUI.skin.GetStyle("greybutton12"))) {
				// Clearing _error removes the popup and re-enables the form on the next OnGUI
				// pass.
				_error = string.Empty;
                _keyboard.Visible = true;
			}
			break;
		}

	}


	void CreateAccount() {
		_error = string.Empty;
		
		// Each failing check overwrites _error, so when the passwords differ and the email is also
		// bad, only the email message is shown.
		if (_password != _confirmedPassword) {
			_error = "Passwords do not match";
		}

		if (_emailAddress.Length == 0) {
			_error = "Please enter an email address";
		} else if (_emailAddress.IndexOf('@') == -1 || _emailAddress.IndexOf('.') == -1) {
			_error = "Email address appears to be formatted incorrectly";
		}

        // The keyboard is hidden whether or not validation fails; the error popup's OK button
        // shows it again.
        _keyboard.Visible = false;

		if (_error.Length > 0) {
			return;
		}

		_creatingAccount = true;

        ProfileManager.Instance.CreateNamedAccount(_username, _password, _emailAddress, new WebAsyncCallback(CreateAccountCallback));
	}

    void CreateAccountCallback(WWW www, object obj) {
		_creatingAccount = false;
        string message = obj.ToString();

        // Any reply other than exactly "OK" is treated as error text and shown in the popup.
        if (message == "OK") {
            _gameManager.GotoMainMenu();
        } else {
            _error = message;
        }
    }
}
