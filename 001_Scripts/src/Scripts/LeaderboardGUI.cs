/*
 * Shows online high-score tables. At start a list of leaderboards is fetched; the first becomes
 * current, and another can be picked from a dialog opened by the title bar button. Six tabs pick
 * the game length whose scores are then requested. Both requests go through WebManager and answer
 * asynchronously. The callbacks parse delimited text into _leaderboards and _leaderboardRows.
 * Server or parse failures set _messageBoxText, which OnGUI shows as a window that disables the
 * rest of the screen until OK is pressed. Rows appear twelve at a time, with arrow buttons moving
 * _leaderOffset.
 */
using UnityEngine;
using System;

public class LeaderboardGUI : MonoBehaviour {
    private const int TABS = 6;
    private const int LEFT_TAB_MARGIN = 10;
    private const int TAB_HEADER_WIDTH = 80;
    private const int MAX_LEADERBOARD_SCORES = 100;
    private const int MAX_LEADERS_PER_PAGE = 12;

    /// <summary>
    /// Values 0 to 5 line up with the tab index, _tabHeaders, _buttonX/_buttonY and the table in
    /// GetOvers; None (-1) means no tab was clicked.
    /// </summary>
    enum LeaderboardOvers {
        None = -1, OneOverGames, ThreeOverGames, SixOverGames, TenOverGames,
        TwentyOverGames, Overall
    }

    class Leaderboard {
        public string ID;
        public string Name;
        public string ColumnTitle;
    }

    struct LeaderboardValue {
        public int Rank;
        public string Name;
        public string FormattedValue;
    }

    public GUISkin leaderboardSkin = null;

    private Leaderboard _currentLeaderboard = null;
    private Leaderboard[] _leaderboards = new Leaderboard[0];

    private LeaderboardOvers _overs = LeaderboardOvers.None;

    /// <summary>
    /// Null until the first successful score fetch; _leaderboardRowsCount stays 0 until then, which
    /// keeps ShowLeaderboard from reading it.
    /// </summary>
    private LeaderboardValue[] _leaderboardRows = null;
    private int _leaderboardRowsCount;

    private bool _selectLeaderboard = false;
    /// <summary>
    /// Index of the row shown in the top slot; reset to 0 after every score response.
    /// </summary>
    private int _leaderOffset = 0;

    /// <summary>
    /// Non-empty means the error window is showing; clearing it dismisses the window.
    /// </summary>
    private string _messageBoxText = string.Empty;

    private GUITexture _backdrop;
    private Rect[] _tabRect;
    private Rect _backRect;
    private Rect _headingNo;
    private Rect _headingName;
    private Rect _headingValueRect;
    private Rect[] _lbNo;
    private Rect[] _lbName;
    private Rect[] _lbValue;
    private string[] _tabHeaders = new string[] {"1 Over", "3 Overs", "6 Overs", "10 Overs", "20 Overs", "Overall"};
    private int[] _buttonX = new int[] {40, 120, 200, 40, 120, 200};
    private int[] _buttonY = new int[] {380, 380, 380, 410, 410, 410};

    void Start() {
        _backdrop = ComponentFinder.Find("Backdrop", "GUITexture") as GUITexture;
        _tabRect = new Rect[TABS];
        for (int i = 0; i < TABS; i++) {
            _tabRect[i] = new Rect(_buttonX[i], _buttonY[i], 75, 25);
        }
        _backRect = new Rect(10, 452, 80, 25);
        _headingValueRect = new Rect(225, 78, 70, 20);
        _lbNo = new Rect[MAX_LEADERS_PER_PAGE];
        _lbName = new Rect[MAX_LEADERS_PER_PAGE];
        _lbValue = new Rect[MAX_LEADERS_PER_PAGE];
        for (int i = 0; i < MAX_LEADERS_PER_PAGE; i++) {
            // Rows are 21 pixels apart from y 100, so the twelfth row starts at y 331, above the
            // down arrow at 355.
            _lbNo[i] = new Rect(35, 100 + i * 21, 30, 20);
            _lbName[i] = new Rect(70, 100 + i * 21, 150, 20);
            _lbValue[i] = new Rect(225, 100 + i * 21, 70, 20);
        }
        FetchLeaderboards();
    }

    void OnGUI() {
        if (leaderboardSkin != null) {
            GUI.skin = leaderboardSkin;
        }

        Rect backdropRect = new Rect(0f, 0f, 320, 480);
        GUI.DrawTexture(backdropRect, _backdrop.texture);

        Rect titleBarRect = new Rect(0f, 0f, 320f, 35f);
        GUI.Label(titleBarRect, string.Empty, GUI.skin.GetStyle("titlebar"));

        // Calculate size of custom window for overlays
        Rect dialogRect = new Rect(25f, 35f, 270f, 415f);
        GUI.Box(dialogRect, string.Empty);

        // Hall of Fame
        Rect fameBoxRect = new Rect(20f, 40f, 280f, 30f);
        GUI.Label(fameBoxRect, "Hall of Fame", GUI.skin.GetStyle("leaderboardlabel"));

		// Bottom bar stuff
		Rect bottomMenuRect = new Rect(0f, 450f, 320f, 30f);
		GUI.Label(bottomMenuRect, string.Empty, GUI.skin.GetStyle("bottommenubar"));

        // Some overlay stuff supercedes drawing background stuff over the top
        // Check for dialog functions before painting the bottom half
        // Unfortunately we need to do this after drawing some but not all of the background

        Rect windowRect;
        Rect selectRect;

        // The error window takes precedence over the selection dialog; setting GUI.enabled to
        // false after GUI.Window greys out the tabs, arrows and buttons drawn below in this pass.
        if (_messageBoxText.Length > 0) {  // Message Box active, darken screen, bypass interactive components 
            int WINDOW_ID = 1;
            windowRect = new Rect(40, 160, 240, 160);
            GUI.Window(WINDOW_ID, windowRect, MessageBoxFunc, string.Empty);
            GUI.enabled = false;
        } else if (_selectLeaderboard ) {  // Dialog active, darken screen, bypass interactive components 
            if (_leaderboards.Length > 0) {
                // The height fits one 25-pixel button per leaderboard plus 30 for the heading,
                // centred on the 480-pixel screen: 3 leaderboards give height 105 and top (480 -
                // 105) / 2 = 187 with integer division.
                int height = _leaderboards.Length * 25 + 30;
                int WINDOW_ID = 1;
                selectRect = new Rect(40, (480 - height) / 2, 240, height);
                GUI.Window(WINDOW_ID, selectRect, SelectLeaderboardWindowFunc, string.Empty);
                GUI.enabled = false;
            } else {
                _selectLeaderboard = false;
            }
        }

        string currentLeaderboardName = string.Empty;
        if (_currentLeaderboard != null)
            currentLeaderboardName = _currentLeaderboard.Name;

        Rect leaderboardsButtonRect = new Rect(180, 2, 140, 30);
        if (SFGUI.Button(leaderboardsButtonRect, currentLeaderboardName)) {
            _selectLeaderboard = true;
        }

        // Draw tabs
        LeaderboardOvers overs = DrawTabButtons();
        if (overs != LeaderboardOvers.None) {
            _overs = overs;
            FetchLeaderboard();
        }

        ShowLeaderboardHeading();
        if (_leaderboardRowsCount > 0) {
            ShowLeaderboard();

            if (_leaderboardRowsCount > MAX_LEADERS_PER_PAGE) {
                Rect upRect = new Rect(145, 75, 30, 20);
                if (GUI.RepeatButton(upRect, string.Empty, GUI.skin.GetStyle("uparrow")) && _leaderOffset > 0) {
                    _leaderOffset--;
                }

                Rect downRect = new Rect(145, 355, 30, 20);
                if (GUI.RepeatButton(downRect, string.Empty, GUI.skin.GetStyle("downarrow"))) {
                    // The bound equals the row count; with 30 rows the offset stops at 18, showing
                    // ranks 19 to 30.
                    int leadersBound = _leaderboardRowsCount != MAX_LEADERBOARD_SCORES ? _leaderboardRowsCount : MAX_LEADERBOARD_SCORES;
                    if (_leaderOffset < leadersBound - MAX_LEADERS_PER_PAGE) {
                        _leaderOffset++;
                    }
                }
            }
        }

        if (SFGUI.Button(_backRect, "Back", GUI.skin.GetStyle("greybutton12"))) {
            Application.LoadLevel("MainMenu");
        }
        
        // Resets to null so GUI code that runs after this uses Unity's default skin.
        GUI.skin = null;
    }

    /// <summary>
    /// Coordinates are relative to the window; pressing OK clears the text, which closes the window
    /// and re-enables the screen on the next pass.
    /// </summary>
    void MessageBoxFunc(int id) {
        Rect headingRect = new Rect(0, 10, 240, 20);
        GUI.Label(headingRect, "Error", GUI.skin.GetStyle("headinglabel12"));

        Rect errorLabelRect = new Rect(20, 60, 280, 30);
        GUI.Label(errorLabelRect, _messageBoxText);

        Rect okRect = new Rect(80, 130, 80, 20);
        if (SFGUI.Button(okRect, "OK")) {
            _messageBoxText = string.Empty;
        }
    }

    void SelectLeaderboardWindowFunc(int id) {
        Rect headingRect = new Rect(0, 0, 240, 20);
        GUI.Label(headingRect, "Select a Hall of Fame", GUI.skin.GetStyle("headinglabel12"));

        for (int i = 0; i < _leaderboards.Length; i++) {
            Rect buttonRect = new Rect(40, 30 + i * 25, 160, 20);
            // Choosing a leaderboard closes the dialog and reloads it on the three-over tab,
            // whatever tab was active.
            if (SFGUI.Button(buttonRect, _leaderboards[i].Name)) {
                _currentLeaderboard = _leaderboards[i];
                _selectLeaderboard = false;

                // Go to default (3 over games) leaderboard for the new game
                _overs = LeaderboardOvers.ThreeOverGames;
                FetchLeaderboard();
            }
        }
    }

    LeaderboardOvers DrawTabButtons() {
        int tabSelected = -1;
        // The incoming enabled state is saved and restored after each tab, so only the current tab
        // is forced off; when an overlay has disabled the GUI, every tab stays off.
        bool guiEnabled = GUI.enabled;

        for (int i = 0; i < TABS; i++) {
            if ((int)_overs == i) {
                GUI.enabled = false;
            }

            if (SFGUI.Button(_tabRect[i], _tabHeaders[i])) {
                tabSelected = i;
            }
            GUI.enabled = guiEnabled;
        }

        // -1 casts to None; a clicked tab index casts to its matching enum value.
        return (LeaderboardOvers)tabSelected;
    }

    void ShowLeaderboardHeading() {
        if (_currentLeaderboard != null) {
            GUI.Label(_headingValueRect, _currentLeaderboard.ColumnTitle);
        }
    }

    void ShowLeaderboard() {
        // At most twelve rows, read from index _leaderOffset on: offset 5 with 30 rows shows
        // entries 5 to 16, ranks 6 to 17.
        int rowCount = _leaderboardRowsCount <= MAX_LEADERS_PER_PAGE ? _leaderboardRowsCount : MAX_LEADERS_PER_PAGE;

        GUIStyle leaderLabelStyle = GUI.skin.GetStyle("leaderboardrowlabel");
        for (int i = 0; i < rowCount; i++) {
            LeaderboardValue row = _leaderboardRows[i + _leaderOffset];
            GUI.Label(_lbNo[i], row.Rank.ToString(), leaderLabelStyle);
            GUI.Label(_lbName[i], row.Name, leaderLabelStyle);
            GUI.Label(_lbValue[i], row.FormattedValue, leaderLabelStyle);
        }
    }

    void FetchLeaderboards() {
        WebManager webManager = ComponentFinder.Find("WebManager", "WebManager") as WebManager;
        webManager.InvokeURL("iphone/Leaderboard.asmx/GetLeaderboardList", new WebAsyncCallback(FetchLeaderboardsCallback), null);
    }

    void FetchLeaderboardsCallback(WWW www, object obj) {
        if (www.error != null && www.error.Length > 0) {
            ShowMessageBox("Server Error. Please try later");
            return;
        }

        string response = www.data;
        // Length is tested first, so the five-character prefix checks never run on a shorter
        // string; an XML document or a reply starting with "Error" counts as a server failure.
        if (response.Length < 5 || response.Substring(0, 5) == "<?xml" || response.Substring(0, 5) == "Error") {
            ShowMessageBox("Server Error. Please try later");
            return;
        }

        try {
            // Expected format: records separated by '|', each "id,name,column title"; a record
            // with fewer than three fields throws and ends in the data error message.
            string[] values = response.Split('|');
            if (values.Length > 0) {
                _leaderboards = new Leaderboard[values.Length];

                for(int i = 0; i < values.Length; i++) {
                    // id, lbname, valuename
                    string[] data = values[i].Split(',');

                    Leaderboard lb = new Leaderboard();
                    lb.ID = data[0];
                    lb.Name = data[1];
                    lb.ColumnTitle = data[2];

                    _leaderboards[i] = lb;
                }

                // The first listed leaderboard becomes current, and its three-over scores are
                // requested straight away.
                _currentLeaderboard = _leaderboards[0];

                // Go to default (3 over games) leaderboard
                _overs = LeaderboardOvers.ThreeOverGames;
                FetchLeaderboard();
            }
        } catch (System.Exception) {
            ShowMessageBox("Data Error. Please try again later");
        }
    }

    void FetchLeaderboard() {
        if (_currentLeaderboard == null) {
            return;
        }

        WWWForm post = new WWWForm();
        post.AddField("name", _currentLeaderboard.ID);
        // Sends the number of overs, e.g. 10 for the ten-over tab and 0 for Overall.
        post.AddField("overs", GetOvers(_overs).ToString());

        // A user id of 0 is sent when there is no current profile or its id is not positive.
        if (ProfileManager.Instance.Current != null && ProfileManager.Instance.Current.Id > 0) {
            post.AddField("userid", ProfileManager.Instance.Current.Id.ToString());
        } else {
            post.AddField("userid", "0");
        }

        WebManager webManager = ComponentFinder.Find("WebManager", "WebManager") as WebManager;
        webManager.InvokeURL("iphone/Leaderboard.asmx/GetLeaderboard", post, new WebAsyncCallback(FetchLeaderboardCallback), null);
    }

    void FetchLeaderboardCallback(WWW www, object obj) {
        if (www.error != null && www.error.Length > 0) {
            ShowMessageBox("Server Error. Please try later");
            return;
        }

        string leaderBoard = www.data;

        if (leaderBoard.Length < 5) {
            ShowMessageBox("No data received. Please try later");
            return;
        }

        if (leaderBoard.Substring(0, 5) == "<?xml" || leaderBoard.Substring(0, 5) == "Error") {
            ShowMessageBox("Server Error. Please try later");
            return;
        }

        try {
            // Expected format: rows separated by ':', each "name|value"; "Ann|120:Bob|95" gives
            // rank 1 Ann 120 and rank 2 Bob 95. Rank comes only from position, and a row without
            // '|' gets a null value.
            string[] values = leaderBoard.Split(':');
            if (values.Length > 0) {
                LeaderboardValue[] lbvals = new LeaderboardValue[values.Length];

                for(int i = 0; i < values.Length; i++) {
                    string[] data = values[i].Split('|');
                    LeaderboardValue lbv = new LeaderboardValue();
                    lbv.Rank = i + 1;
                    lbv.Name = data[0];
                    if (data.Length > 1) {
                        lbv.FormattedValue = data[1];
                    }                    
                    lbvals[i] = lbv;
                }

                // Rows and count are replaced only after the whole response has parsed, so a parse
                // failure keeps the previous table on screen.
                _leaderboardRows = lbvals;
                _leaderboardRowsCount = _leaderboardRows.Length;
            }
        } catch (System.Exception) {
            ShowMessageBox("Data Error. Please try again later");
        }

        // The scroll position returns to the top after every response that got this far, even one
        // that failed to parse.
        _leaderOffset = 0;
    }

    void ShowMessageBox(string messageText) {
        _messageBoxText = messageText;
    }

    int GetOvers(LeaderboardOvers overs) {
        // Maps the enum index to the overs value sent to the server: ThreeOverGames (1) gives 3,
        // Overall (5) gives 0.
        int[] overToSetNumber = new int[] {1, 3, 6, 10, 20, 0};
        return overToSetNumber[(int)overs];
    }
}
