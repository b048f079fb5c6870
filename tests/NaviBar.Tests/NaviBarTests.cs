/*
 * xUnit tests that build a NaviBar on a fresh form and four docked panels, add main and sub
 * screens, and then assert button visibility, bounds, colors and which screen form is visible.
 * Mouse, click and key input is simulated by calling Control's protected On* methods through
 * reflection. Every screen form a test creates is recorded by name, so one helper can check that
 * exactly the expected screen is showing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Bar = NaviBar.NaviBar;

// NaviBar 은 화면 목록을 static 필드에 갖고 있으므로 한 번에 하나씩 실행한다.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NaviBar.Tests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so every test gets its own form, panels and bar,
    /// and Dispose releases the form afterwards.
    /// </summary>
    public class NaviBarTests : IDisposable
    {
        private readonly Form _mainForm = new Form { Size = new Size(800, 600) };
        private readonly Panel _panelBottom = new Panel { Dock = DockStyle.Bottom, Height = 100 };
        private readonly Panel _panelRight = new Panel { Dock = DockStyle.Right, Width = 120 };
        private readonly Panel _panelTop = new Panel { Dock = DockStyle.Top, Height = 40 };
        private readonly Panel _panelMain = new Panel { Dock = DockStyle.Fill };
        private readonly Bar _bar;
        /// <summary>
        /// Maps each button name to the form made for it, filled by both AddSub and OwnButton.
        /// </summary>
        private readonly Dictionary<string, Form> _screens = new Dictionary<string, Form>();

        public NaviBarTests()
        {
            // Uses the same add order as the example so docking gives the panels the same edges.
            _mainForm.Controls.AddRange(new Control[] { _panelMain, _panelTop, _panelRight, _panelBottom });
            _bar = new Bar(_mainForm, _panelBottom, _panelRight, _panelTop, _panelMain);
            // The form is shown because a control's Visible reads false while its parent is
            // hidden, which would break every visibility assertion.
            _mainForm.Show();
        }

        public void Dispose()
        {
            _mainForm.Dispose();
        }

        /// <summary>
        /// The default userAccess of -1 is passed through unchanged, and the add is asserted to
        /// succeed.
        /// </summary>
        private Form AddSub(string mainBtnName, string subBtnName, int userAccess = -1)
        {
            _screens[subBtnName] = new Form { Name = subBtnName };
            Assert.True(_bar.AddSubScreen(mainBtnName, subBtnName, _screens[subBtnName], userAccess));
            return _screens[subBtnName];
        }

        private Control Btn(string name)
        {
            // Main buttons are looked up in the bottom panel first, then sub buttons in the right
            // panel; the result is null if neither panel has the name.
            return _panelBottom.Controls[name] ?? _panelRight.Controls[name];
        }

        private static void Raise(Control control, string onEvent, EventArgs e)
        {
            // Looks up the protected On* method on Control and invokes it with the given args,
            // firing the same handlers that real input would.
            typeof(Control).GetMethod(onEvent, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
        }

        private void Down(string btnName)
        {
            // Simulates one left click at (5, 5) with no wheel delta.
            Raise(Btn(btnName), "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
        }

        /// <summary>
        /// Creates a button placed directly on the form rather than by the bar, and records its
        /// screen so AssertShown covers it.
        /// </summary>
        private Button OwnButton(string name)
        {
            _screens[name] = new Form { Name = name };
            var btn = new Button { Name = name };
            _mainForm.Controls.Add(btn);
            return btn;
        }

        private void AssertShown(string subBtnName)
        {
            foreach (var screen in _screens)
            {
                // Each recorded screen must be visible exactly when its name matches, so passing
                // null asserts that all screens are hidden.
                Assert.Equal(screen.Key == subBtnName, screen.Value.Visible);
            }
        }

        [Fact]
        public void BuildBar_AddsButtonsAndRefusesBadInput()
        {
            var log = new List<string>();
            // The event takes a string, so List.Add can collect each message.
            _bar.evWriteLog += log.Add;

            Assert.True(_bar.AddMainScreen("Home"));
            Assert.False(_bar.AddMainScreen(""));
            Assert.False(_bar.AddMainScreen("Home"));
            var main = AddSub("Home", "Main");

            Assert.False(_bar.AddSubScreen("Home", "Again", main));
            Assert.False(_bar.AddSubScreen("", "Empty", new Form()));
            Assert.False(_bar.AddSubScreen("Home", "", new Form()));
            Assert.False(_bar.AddSubScreen("Home", "Null", null));

            // Across two accepted and six refused calls, exactly three log lines are expected.
            Assert.Equal(3, log.Count);
            // Refused calls create no buttons: only Home is in the bottom panel and only Main is
            // in the right panel.
            Assert.Single(_panelBottom.Controls);
            Assert.Equal("Home", _panelBottom.Controls[0].Name);
            Assert.Single(_panelRight.Controls);
            Assert.Equal("Main", _panelRight.Controls[0].Name);
        }

        [Fact]
        public void SetPositionScreen_ShowsMainButtonsWithScreensAndSwallowsKeys()
        {
            _bar.MainButtonSize(80, 50);
            _bar.MainButtonMargin(0, 11);
            _bar.AddMainScreen("Home");
            _bar.AddMainScreen("Empty");
            _bar.AddMainScreen("Setup");
            var main = AddSub("Home", "Main");
            AddSub("Setup", "Options");

            _bar.SetPositionScreen();

            Assert.True(Btn("Home").Visible);
            // Empty has no sub-screen, so its main button stays hidden.
            Assert.False(Btn("Empty").Visible);
            Assert.Equal(new Rectangle(11, 20, 80, 50), Btn("Home").Bounds);
            // Setup follows Home at x = 11 + 80 + 26 = 117, leaving no slot for the hidden Empty
            // button.
            Assert.Equal(new Point(11 + 80 + 26, 20), Btn("Setup").Location);
            Assert.True(_panelMain.Controls.Contains(main));
            Assert.True(_panelMain.Controls.Contains(_screens["Options"]));
            // Sub-screens become non-top-level children of the main panel.
            Assert.False(main.TopLevel);

            var keys = new[] { Keys.Alt | Keys.F4, Keys.Space, Keys.Return, Keys.A };
            var handled = new List<bool>();
            foreach (var key in keys)
            {
                var e = new KeyEventArgs(key);
                // Return is raised on a sub-screen and the other keys on the main form; Alt+F4,
                // Space and Return must be marked handled, while A is not.
                Raise(key == Keys.Return ? main : (Control)_mainForm, "OnKeyDown", e);
                handled.Add(e.Handled);
            }
            Assert.Equal(new[] { true, true, true, false }, handled);
        }

        [Fact]
        public void Clicking_MainAndSubButtonsShowTheirScreens()
        {
            _bar.AddMainScreen("Home");
            _bar.AddMainScreen("Setup");
            AddSub("Home", "Main");
            AddSub("Home", "Detail");
            AddSub("Setup", "Options");
            _bar.SetPositionScreen();

            // Pressing a main button highlights it, shows only its own sub buttons and shows its
            // first sub-screen.
            Down("Home");
            Assert.Equal(SystemColors.Highlight, Btn("Home").BackColor);
            Assert.True(Btn("Main").Visible && Btn("Detail").Visible);
            Assert.False(Btn("Options").Visible);
            AssertShown("Main");

            Down("Detail");
            AssertShown("Detail");
            Assert.Equal(SystemColors.Highlight, Btn("Detail").BackColor);
            Assert.Equal(SystemColors.Control, Btn("Main").BackColor);

            // Switching to another main button resets Home's color, hides Home's sub buttons and
            // shows Options, Setup's first screen.
            Down("Setup");
            AssertShown("Options");
            Assert.Equal(SystemColors.Control, Btn("Home").BackColor);
            Assert.Equal(SystemColors.Highlight, Btn("Setup").BackColor);
            Assert.False(Btn("Main").Visible || Btn("Detail").Visible);
            Assert.True(Btn("Options").Visible);
        }

        [Fact]
        public void ChangeScreen_SelectsOnlyTheNamedScreen()
        {
            _bar.AddMainScreen("Home");
            _bar.AddMainScreen("Setup");
            var main = AddSub("Home", "Main");
            AddSub("Home", "Detail");
            var options = AddSub("Setup", "Options");
            var own = OwnButton("Own");
            // Attaches a separate button and screen under the Home main entry.
            _bar.RegisterScreen("Home", own, _screens["Own"]);
            _bar.SetPositionScreen();

            _bar.ChangeScreen("Detail");
            AssertShown("Detail");

            // ChangeScreen accepts a form as well as a name, and both move the sub-button
            // highlight.
            _bar.ChangeScreen(main);
            AssertShown("Main");
            Assert.Equal(SystemColors.Highlight, Btn("Main").BackColor);
            Assert.Equal(SystemColors.Control, Btn("Detail").BackColor);

            Raise(own, "OnClick", EventArgs.Empty);
            // Clicking the separate button shows its screen, and a later ChangeScreen hides it
            // again.
            AssertShown("Own");
            _bar.ChangeScreen("Detail");
            AssertShown("Detail");

            _bar.ChangeScreen(options);
            AssertShown("Options");
            // Selecting a screen under another main entry also moves the main-button highlight to
            // Setup.
            Assert.Equal(SystemColors.Highlight, Btn("Setup").BackColor);
            Assert.Equal(SystemColors.Control, Btn("Home").BackColor);
        }

        [Fact]
        public void ScreensAboveUserLevel_GetNoVisibleButton()
        {
            _bar.UserLevel = 1;
            _bar.SetScreenLevel(new List<eScreenClass>
            {
                new eScreenClass { ScreenName = "Main", ScreenLevel = 1 },
                new eScreenClass { ScreenName = "Admin", ScreenLevel = 2 },
                new eScreenClass { ScreenName = "Given", ScreenLevel = 2 },
            });
            _bar.AddMainScreen("Home");
            _bar.AddMainScreen("Setup");
            AddSub("Home", "Main");
            AddSub("Home", "Admin");
            // Given is listed at level 2, but an explicit access of 0 is passed here.
            AddSub("Home", "Given", 0);
            AddSub("Setup", "Secret", 5);
            _bar.SetPositionScreen();

            _bar.ChangeScreen("Main");

            // Main (1 ≤ 1) and Given stay visible, while Admin (2 > 1) is hidden, so an explicit
            // access value overrides the listed level.
            Assert.True(Btn("Main").Visible && Btn("Given").Visible);
            Assert.False(Btn("Admin").Visible);
            // Setup's only screen, Secret, needs level 5, so Setup has no visible sub button and
            // its main button is hidden too.
            Assert.False(Btn("Setup").Visible);
        }

        [Fact]
        public void RegisteredButtons_OpenTheirScreens()
        {
            foreach (var name in new[] { "Home", "Setup", "Report", "Log", "Help", "Tools", "View", "Edit" })
            {
                _bar.AddMainScreen(name);
                AddSub(name, name + "Screen");
            }
            var own = OwnButton("Own");
            var ownSetup = OwnButton("OwnSetup");
            // One button is registered without a main name and is clicked while Home is selected;
            // the other is registered under Setup and is clicked after Setup is pressed.
            _bar.RegisterScreen(own, _screens["Own"]);
            _bar.RegisterScreen("Setup", ownSetup, _screens["OwnSetup"]);
            _bar.SetPositionScreen();

            _bar.ChangeScreen("HomeScreen");
            Raise(own, "OnClick", EventArgs.Empty);
            AssertShown("Own");

            Down("Setup");
            Raise(ownSetup, "OnClick", EventArgs.Empty);
            AssertShown("OwnSetup");
        }

        [Fact]
        public void ClearPosition_HidesAllUntilSetPositionScreen()
        {
            _bar.AddMainScreen("Home");
            AddSub("Home", "Main");
            AddSub("Home", "Detail");
            _bar.SetPositionScreen();
            _bar.ChangeScreen("Main");

            _bar.ClearPosition();
            // ClearPosition hides every button, and a press on the hidden Detail button then shows
            // no screen.
            Assert.False(Btn("Home").Visible || Btn("Main").Visible || Btn("Detail").Visible);
            Down("Detail");
            AssertShown(null);

            _bar.SetPositionScreen();
            // After a new layout, Home must be pressed before Detail to show the Detail screen.
            Down("Home");
            Down("Detail");
            AssertShown("Detail");
        }

        [Theory]
        [InlineData(Bar.ePanelUse.Bottom, 7, 14)]
        [InlineData(Bar.ePanelUse.Right, 11, 7)]
        public void PanelUse_PlacesSubButtonsWithTheirLooks(Bar.ePanelUse panelUse, int x, int y)
        {
            // With Bottom, the chosen panel holds only the two sub buttons, so the main button is
            // placed somewhere else.
            _bar.PanelUse = panelUse;
            _bar.SubButtonSize(60, 40);
            _bar.SubButtonMargin(0, 7);
            // Main, the unselected sub button, takes the first color, and Detail, selected below,
            // takes the second.
            _bar.ChangeBtnColor(Color.White, Color.Red);
            _bar.AddMainScreen("Home");
            AddSub("Home", "Main");
            AddSub("Home", "Detail");
            _bar.SetPositionScreen();

            _bar.ChangeScreen("Detail");

            var panel = panelUse == Bar.ePanelUse.Bottom ? _panelBottom : _panelRight;
            Assert.Equal(2, panel.Controls.Count);
            // The expected position of the first sub button depends on the panel: (7, 14) in the
            // bottom panel and (11, 7) in the right panel.
            Assert.Equal(new Rectangle(x, y, 60, 40), panel.Controls["Main"].Bounds);
            Assert.Equal(Color.White, panel.Controls["Main"].BackColor);
            Assert.Equal(Color.Red, panel.Controls["Detail"].BackColor);
            AssertShown("Detail");
        }
    }
}
