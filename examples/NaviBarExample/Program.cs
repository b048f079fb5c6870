/*
 * Builds a demo window from four docked panels and hands them to a NaviBar. It registers two main
 * buttons, each with two sub-screens, which are borderless forms showing only a label with their
 * name. It then lays out the bar and selects the first screen before starting the message loop.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace NaviBarExample
{
    static class Program
    {
        // 디자이너에서 만든 화면처럼 Name 과 Label 을 갖는 화면
        static Form NewScreen(string name)
        {
            var screen = new Form { Name = name, Text = name, FormBorderStyle = FormBorderStyle.None };
            screen.Controls.Add(new Label { Text = name, AutoSize = true, Location = new Point(20, 20) });
            return screen;
        }

        [STAThread]
        static void Main()
        {
            // 메인 화면 : 아래, 우측, 위, 메인 패널
            var mainForm = new Form { Text = "NaviBar Example", Size = new Size(900, 650) };
            var panelMain = new Panel { Dock = DockStyle.Fill };
            var panelTop = new Panel { Dock = DockStyle.Top, Height = 40 };
            var panelRight = new Panel { Dock = DockStyle.Right, Width = 120 };
            var panelBottom = new Panel { Dock = DockStyle.Bottom, Height = 100 };
            // The fill panel is added first because docking lays out the last-added control first,
            // so the bottom, right and top panels claim their edges before the main panel takes
            // what is left.
            mainForm.Controls.AddRange(new Control[] { panelMain, panelTop, panelRight, panelBottom });

            var naviBar = new NaviBar.NaviBar(mainForm, panelBottom, panelRight, panelTop, panelMain);
            // The form is kept in a variable so the same instance can be passed to ChangeScreen
            // later.
            var firstScreen = NewScreen("Main");
            naviBar.AddMainScreen("Home");
            naviBar.AddSubScreen("Home", "Main", firstScreen);
            naviBar.AddSubScreen("Home", "Detail", NewScreen("Detail"));
            naviBar.AddMainScreen("Setup");
            naviBar.AddSubScreen("Setup", "Options", NewScreen("Options"));
            naviBar.AddSubScreen("Setup", "Users", NewScreen("Users"));

            // 로그인 후 화면 배치, 첫 화면 보이기
            naviBar.SetPositionScreen();
            // Layout runs before the first screen is selected; the tests show that after
            // ClearPosition, buttons stay hidden until SetPositionScreen is called again.
            naviBar.ChangeScreen(firstScreen);
            Application.Run(mainForm);
        }
    }
}
