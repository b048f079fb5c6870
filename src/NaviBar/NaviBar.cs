/*
 * Provides two-level navigation: main buttons each own a list of sub buttons, and every sub button
 * is bound to a Form that is embedded in the main panel and shown when that button is chosen.
 * Callers set sizes, colors, PanelUse and screen levels, add main buttons, attach forms with
 * AddSubScreen or RegisterScreen, then call SetPositionScreen, which lays out the buttons, embeds
 * the forms and enables sub-button clicks. Pressing a main button highlights it, reveals the sub
 * buttons the user level allows and shows the selected form; ChangeScreen runs the same path from
 * code. Selection state lives in the SubNavi flags and in one CurrentNavi record.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace NaviBar
{
    /// <summary>
    /// Signature of evWriteLog; only AddSubScreen raises it, with one text line per rejected call.
    /// </summary>
    public delegate void NaviBarLog(string LogString);

    /// <summary>
    /// Pairs a screen name with the access level it requires. GetScreenLevel matches ScreenName
    /// against Form.Name, so the value must equal the form's Name, not its caption.
    /// </summary>
    public class eScreenClass
    {
        int _ScreenLevel;
        public int ScreenLevel
        {
            get { return _ScreenLevel; }

            set { _ScreenLevel = value; }
        }

        string _ScreenName;
        public string ScreenName
        {
            get { return _ScreenName; }

            set { _ScreenName = value; }
        }

        public eScreenClass()
        { }
    }

    /// <summary>
    /// Owns the navigation state for one parent form. Layout and visibility are computed from the
    /// main/sub lists on demand, so changes to PanelUse, UserLevel or sizes take effect at the next
    /// SetPositionScreen or button press.
    /// </summary>
    public class NaviBar
    {
        private readonly Form _parentForm;
        /// <summary>
        /// Main entries in insertion order; layout columns and FirstMainButtonName depend on this
        /// order, unlike the Hashtable, whose enumeration order is unspecified.
        /// </summary>
        private List<MainNavi> _listMainNavi;
        /// <summary>
        /// Stays null until the first main button press or ChangeScreen, which lazily creates it in
        /// MainBtnDown.
        /// </summary>
        private CurrentNavi _CurrentNavi;

        private Panel _panelBottom;
        private Panel _panelRight;
        private Panel _panelTop;
        private Panel _panelMain;

        /// <summary>
        /// Left offset of the first main button, and also the gap added between sub buttons in
        /// Bottom mode.
        /// </summary>
        private int _mainBtnMargin = 33;
        private int _mainBtnStart;
        /// <summary>
        /// Offset of the first sub button along the axis on which sub buttons are stacked.
        /// </summary>
        private int _subBtnMargin = 23;
        private int _subBtnStart;
        /// <summary>
        /// Background of unselected buttons, copied into each button when it is created and
        /// reapplied when a selection is cleared.
        /// </summary>
        private Color _btnNormalColor = SystemColors.Control;
        private Color _btnDownColor = SystemColors.Highlight;

        /// <summary>
        /// Sub entries whose nUserAccess exceeds this value are skipped by layout and by
        /// ShowSubButton, so they stay hidden.
        /// </summary>
        private int _UserLevel;
        private ePanelUse _PanUse;

        /// <summary>
        /// Raised only when AddSubScreen rejects an empty name or an already registered form; a
        /// null form is rejected without a log line.
        /// </summary>
        public event NaviBarLog evWriteLog;

        /* default constructor (내부용)*/
        private NaviBar()
        {
            _UserLevel = 0;                     // default 가장 낮은 값으로 설정(모두 접속 가능)
            _PanUse = ePanelUse.BottomRight;    // default 아래와 우측에 설치

            _listMainNavi = new List<MainNavi>();
            // Both tables are static, so all NaviBar instances share them, and each construction
            // replaces them with empty ones.
            _hashScreen = new Hashtable();
            _hashMainButton = new Hashtable();
            // Default button sizes; callers who want others must call MainButtonSize or
            // SubButtonSize before adding buttons, because the size is fixed at creation.
            _mainBtnSizeX = 98;
            _mainBtnSizeY = 72;
            _subBtnSizeX = 98;
            _subBtnSizeY = 72;
        }

        /// <summary>
        /// The panels must be assigned before any button is added, because NewMainBtn and NewSubBtn
        /// read their BackColor and add buttons to them.
        /// </summary>
        public NaviBar(Form parent, Panel panelBottom, Panel panelRight, Panel panelTop, Panel panelMain) : this()
        {
            _parentForm = parent;
            SetPanelBottom = panelBottom;
            SetPanelRight = panelRight;
            SetPanelMain = panelMain;
        }

        #region 외부 Property

        public int UserLevel
        {
            get { return _UserLevel; }
            set { _UserLevel = value; }
        }

        public ePanelUse PanelUse
        {
            get { return _PanUse; }
            set { _PanUse = value; }
        }

        /// <summary>
        /// Write-only setters; the panels are read when buttons are created and during layout.
        /// </summary>
        public Panel SetPanelBottom
        {
            set { _panelBottom = value; }
        }
        public Panel SetPanelRight
        {
            set { _panelRight = value; }
        }
        public Panel SetPanelTop
        {
            set { _panelTop = value; }
        }
        public Panel SetPanelMain
        {
            set { _panelMain = value; }
        }

        #endregion

        #region 외부에서 버튼 관련 사항 변경 할 수 있는 메서드


        /***********************************************************
         *  버튼 크기 변경하기 위한 인터페이스 
         * 
         * ***********************************************************
         * ***********************************************************/

        public void MainButtonMargin(int nStart, int nMargin)
        {
            _mainBtnStart = nStart;
            _mainBtnMargin = nMargin;
        }
        public void SubButtonMargin(int nStart, int nMargin)
        {
            _subBtnStart = nStart;
            _subBtnMargin = nMargin;
        }
        /// <summary>
        /// Despite its name, this changes the background used for unselected buttons; text stays
        /// black as set in NewMainBtn and NewSubBtn.
        /// </summary>
        public void ChangeForeColor(Color foreColor)
        {
            _btnNormalColor = foreColor;
        }

        /// <summary>
        /// Sets the background used to highlight the pressed main button and the selected sub
        /// button.
        /// </summary>
        public void ChangeBackColor(Color backColor)
        {
            _btnDownColor = backColor;
        }

        public void ChangeBtnColor(Color foreColor, Color backColor)
        {
            _btnNormalColor = foreColor;
            _btnDownColor = backColor;
        }

        /// <summary>
        /// Applies only to main buttons created afterwards; existing buttons keep their size.
        /// </summary>
        public void MainButtonSize(int sizeX, int sizeY)
        {
            _mainBtnSizeX = sizeX;
            _mainBtnSizeY = sizeY;
        }

        public void SubButtonSize(int sizeX, int sizeY)
        {
            _subBtnSizeX = sizeX;
            _subBtnSizeY = sizeY;
        }


        /***********************************************************
         *  버튼 추가
         * public bool AddMainScreen(string mainBtnName);
         * public bool AddSubScreen(string mainBtnName, string subBtnName, Form formName);
         * Main Frame Name(Sub Frame) : System.Windows.Forms.Button.Text;
         * 
         * ***********************************************************
         * ***********************************************************/
        public bool AddMainScreen(string mainBtnName)
        {
            // Rejects null or empty names and, below, any name already used, so main button Names
            // stay unique and FindMainButtonName can match by Text.
            if (string.IsNullOrEmpty(mainBtnName))
            {
                return false;
            }
            // 이미 등록된 Main 버튼 들어 오면 실패 리턴해 준다.
            if (_listMainNavi.Any(listBar => listBar.MainButton.Name == mainBtnName))
            {
                return false;
            }

            // The button is created hidden; it becomes visible only through SetButtonPosition in
            // BottomRight mode.
            var newMainButton = NewMainBtn(mainBtnName);
            var newMainBar = new MainNavi()
            {
                MainButton = newMainButton,
                bSelected = false
            };
            // The list must exist before any sub entry is added, since AddSubScreen and
            // RegisterScreen append to it without a null check.
            newMainBar.subNavigator = new List<SubNavi>();
            // List 타입으로 모두 만들어준 Main Button Navigator 추가
            _listMainNavi.Add(newMainBar);

            // 생성한 Main Button 해쉬 테이블 ( key : button, data : Main Navi Bar)
            _hashMainButton.Add(newMainButton, newMainBar);
            return true;
        }

        /// <summary>
        /// Creates a hidden main button wired to MainBtnDown. Only in BottomRight mode is it added
        /// to the bottom panel; in Bottom or Right mode it is created but placed in no panel here,
        /// so PanelUse must be set before adding main buttons.
        /// </summary>
        private Button NewMainBtn(string mainBtnName)
        {
            Button newBtn = new Button
            {
                Text = mainBtnName,
                Name = mainBtnName,
                Size = new Size(_mainBtnSizeX, _mainBtnSizeY),
                BackgroundImageLayout = ImageLayout.None,
                FlatStyle = FlatStyle.Standard,
                Font = new Font("Cambria", 12, FontStyle.Bold),
                TabIndex = 0,
                TabStop = false,
                Visible = false,
                ForeColor = Color.Black,
                BackColor = _btnNormalColor,
                UseVisualStyleBackColor = false
            };
            newBtn.FlatAppearance.BorderSize = 0;
            newBtn.MouseDown += MainBtnDown;

            if (PanelUse == ePanelUse.BottomRight)
            {
                newBtn.FlatAppearance.BorderColor = _panelBottom.BackColor;
                _panelBottom.Controls.Add(newBtn);
            }
            return newBtn;
        }

        private List<eScreenClass> _ScreenClass = new List<eScreenClass>();
        /// <summary>
        /// A null list is ignored and the previous one is kept. The list is stored by reference,
        /// and levels are resolved at registration time, so call this before AddSubScreen or
        /// RegisterScreen.
        /// </summary>
        public void SetScreenLevel(List<eScreenClass> pClass)
        {
            if (pClass == null) return;
            _ScreenClass = pClass;
        }

        /// <summary>
        /// Linear search by form name; the first match wins, and an unknown name yields 0, which
        /// any UserLevel of 0 or more allows.
        /// </summary>
        private int GetScreenLevel(string formName)
        {
            foreach (eScreenClass item in _ScreenClass)
            {
                if (item.ScreenName == formName)
                {
                    return item.ScreenLevel;
                }
            }
            return 0;
        }
        /// <summary>
        /// Creates a sub button under an existing main button and binds it to formName. Each form
        /// may be registered once, since _hashScreen is keyed by the Form instance. A negative
        /// UserAccess means the level is read from the SetScreenLevel list by form Name, otherwise
        /// the given value is used.
        /// </summary>
        public bool AddSubScreen(string mainBtnName, string subBtnName, Form formName, int UserAccess = -1)
        {
            if (formName == null)
            {
                return false;
            }
            if (string.IsNullOrEmpty(mainBtnName))
            {
                if (evWriteLog != null)
                {
                    evWriteLog(string.Format("NavigatorBar::Empty Main Button Name ==> {0}", mainBtnName));
                }
                return false;
            }
            if (string.IsNullOrEmpty(subBtnName))
            {
                if (evWriteLog != null)
                {
                    evWriteLog(string.Format("NavigatorBar::Empty Sub Button Name ==> {0}", subBtnName));
                }
                return false;
            }
            if (_hashScreen.ContainsKey(formName))
            {
                if (evWriteLog != null)
                {
                    evWriteLog(string.Format("NavigatorBar::already registered Screen Name ==> {0}", formName.Name));
                }
                return false;
            }
            // The sub button is created and added to a panel before the parent lookup, so
            // mainBtnName must already have been passed to AddMainScreen.
            var newSubBtn = NewSubBtn(subBtnName);

            int level = UserAccess < 0 ? GetScreenLevel(formName.Name) : UserAccess;

            var newSubBar = new SubNavi()
            {
                SubButton = newSubBtn,
                SubScreen = formName,
                bSelected = false,
                nUserAccess = level
            };

            // The parent is found by matching main button Text against mainBtnName.
            var parentMainBtn = _hashMainButton[FindMainButtonName(mainBtnName)] as MainNavi;
            // The first sub added under a main starts selected, so pressing that main shows this
            // form.
            if (parentMainBtn.subNavigator.Count < 1)
            {
                // 보여 지는 버튼 만들기
                newSubBar.bSelected = true;
            }
            parentMainBtn.subNavigator.Add(newSubBar);
            _hashScreen.Add(formName, newSubBar);
            return true;
        }

        /// <summary>
        /// Binds a caller-supplied button instead of creating one. bRegisted makes layout, hiding
        /// and the highlight color skip it, and the button fires on Click rather than MouseDown.
        /// There is no duplicate check here, so registering the same form twice makes Hashtable.Add
        /// throw.
        /// </summary>
        public void RegisterScreen(string mainBtnName, Button btn, Form formName, int UserAccess = -1)
        {

            int level = UserAccess < 0 ? GetScreenLevel(formName.Name) : UserAccess;
            var newSubBar = new SubNavi()
            {
                SubButton = btn,
                SubScreen = formName,
                bSelected = false,
                bRegisted = true,
                nUserAccess = level
            };

            var parentMainBtn = _hashMainButton[FindMainButtonName(mainBtnName)] as MainNavi;
            btn.Click += SubBarBtnDown;
            parentMainBtn.subNavigator.Add(newSubBar);
            _hashScreen.Add(formName, newSubBar);
        }
        /// <summary>
        /// 메인 첫번째 버튼에 등록
        /// </summary>
        public void RegisterScreen(Button btn, Form formName, int UserAccess = -1)
        {
            int level = UserAccess < 0 ? GetScreenLevel(formName.Name) : UserAccess;
            var newSubBar = new SubNavi()
            {
                SubButton = btn,
                SubScreen = formName,
                bSelected = false,
                bRegisted = true,
                nUserAccess = level
            };

            var parentMainBtn = _hashMainButton[FirstMainButtonName()] as MainNavi;
            newSubBar.SubButton.Click += SubBarBtnDown;

            parentMainBtn.subNavigator.Add(newSubBar);
            _hashScreen.Add(formName, newSubBar);
        }

        /// <summary>
        /// Returns the button of the first entry in _listMainNavi, or null if no main button exists
        /// yet.
        /// </summary>
        private Button FirstMainButtonName()
        {
            if (_hashMainButton == null) return null;

            foreach (var item in _listMainNavi)
            {
                return item.MainButton;
            }
            return null;
        }

        /// <summary>
        /// Scans the main-button table for a button whose Text equals BtnName and returns null if
        /// none matches.
        /// </summary>
        private Button FindMainButtonName(string BtnName)
        {
            if (_hashMainButton == null) return null;

            foreach (DictionaryEntry item in _hashMainButton)
            {
                Button returnBtn = (Button)item.Key;
                if (returnBtn.Text == BtnName)
                {
                    return returnBtn;
                }
            }
            return null;
        }
        /// <summary>
        /// Bottom mode puts sub buttons on the bottom panel; Right and BottomRight put them on the
        /// right panel. The border color follows the chosen panel's background. Buttons start
        /// hidden until their main button is pressed.
        /// </summary>
        private Button NewSubBtn(string subBtnName)
        {
            var newBtn = new Button
            {
                Text = subBtnName,
                Name = subBtnName,
                Size = new Size(_subBtnSizeX, _subBtnSizeY),
                BackgroundImageLayout = ImageLayout.None,
                FlatStyle = FlatStyle.Standard,
                Font = new Font("Cambria", 12, FontStyle.Bold),
                TabIndex = 0,
                TabStop = false,
                ForeColor = Color.Black,
                BackColor = _btnNormalColor,
                UseVisualStyleBackColor = false,
                Visible = false
            };

            newBtn.FlatAppearance.BorderSize = 0;
            newBtn.FlatAppearance.BorderColor = (PanelUse == ePanelUse.Bottom ? _panelBottom.BackColor : _panelRight.BackColor);

            newBtn.MouseDown += SubBarBtnDown;
            if (PanelUse == ePanelUse.Bottom)
            {
                _panelBottom.Controls.Add(newBtn);
            }
            else
            {
                _panelRight.Controls.Add(newBtn);
            }
            return newBtn;
        }

        #endregion

        #region 이벤트 메서드

        /// <summary>
        /// Handles a main button press and is also called directly by ChangeScreen. On the first
        /// press a placeholder CurrentNavi with an empty sub list is created, so the hiding loop
        /// below has nothing to do. Later presses first reset the old main button's color.
        /// </summary>
        private void MainBtnDown(object sender, EventArgs e)
        {
            var curBtn = sender as Button;
            if (_CurrentNavi == null)
            {
                _CurrentNavi = new CurrentNavi();
                _CurrentNavi.CurMainNavigator = new MainNavi();
                _CurrentNavi.CurMainNavigator.subNavigator = new List<SubNavi>();
            }
            else
            {
                _CurrentNavi.CurMainNavigator.MainButton.BackColor = _btnNormalColor;
            }

            // Shallow copy, so prevCurrentNavi still refers to the previous main entry and its sub
            // list after the fields are reassigned.
            var prevCurrentNavi = (CurrentNavi)_CurrentNavi.Clone();

            var newMainBtn = (MainNavi)_hashMainButton[curBtn];
            _CurrentNavi.CurButton = newMainBtn.MainButton;

            newMainBtn.MainButton.BackColor = _btnDownColor;
            newMainBtn.bSelected = true;

            _CurrentNavi.CurMainNavigator = newMainBtn;

            // Shows the new main's permitted sub buttons and switches to its selected form before
            // the old buttons are hidden.
            ShowSubButton(ref newMainBtn);


            // Equals compares only CurButton, so pressing the same main again stops here and
            // leaves its sub buttons visible.
            if (_CurrentNavi.Equals(prevCurrentNavi))
            {
                return;
            }

            // Hides the previous main's created sub buttons; registered buttons belong to the
            // caller and are left as they are.
            foreach (SubNavi currentSubNavi in prevCurrentNavi.CurMainNavigator.subNavigator)
            {
                if (!currentSubNavi.bRegisted)
                {
                    currentSubNavi.SubButton.Visible = false;
                }
            }
        }

        /// <summary>
        /// Ignored until SetPositionScreen sets _bLogIn, and again after ClearPosition. It matches
        /// by button Name within the current main only, marks that entry selected, clears the
        /// others, then re-colors through ShowSubButton.
        /// </summary>
        private void SubBarBtnDown(object sender, EventArgs e)
        {
            if (!_bLogIn) return;

            var curBtn = sender as Button;
            foreach (var subNavi in _CurrentNavi.CurMainNavigator.subNavigator)
            {
                if (subNavi.SubButton.Name == curBtn.Name)
                {
                    subNavi.bSelected = true;
                    ChangeSubScreen(subNavi.SubScreen);
                }
                else
                {
                    subNavi.bSelected = false;
                }
            }
            // CurMainNavigator must stay a field rather than a property, because it is passed by
            // ref.
            ShowSubButton(ref _CurrentNavi.CurMainNavigator);
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so this suppresses Alt+F4, and also Space and Enter
        /// with or without modifiers.
        /// </summary>
        private void MainFrame_KeyDown(object sender, KeyEventArgs e)
        {
            // Alt + F4, Space & Enter 키는 입력이 안되게 한다.
            if (e.Alt && e.KeyCode == Keys.F4 || (e.KeyCode == Keys.Space || e.KeyCode == Keys.Return))
            {
                e.Handled = true;
            }
        }

        #endregion
        /******************************************************************************
         * 
         * 화면에 버튼 등록/ 메인 화면에 모든 서브 버튼 
         * 
         * *****************************************************************************
         * *****************************************************************************/
        public void SetPositionScreen()
        {
            // Positions all buttons and marks the first permitted sub under each main as selected
            // before the forms are embedded.
            SetButtonPosition();
            _parentForm.PointToScreen(_panelMain.Location);
            _parentForm.KeyPreview = true;
            // Removing before adding keeps exactly one handler when this method is called more
            // than once.
            _parentForm.KeyDown -= MainFrame_KeyDown;
            _parentForm.KeyDown += MainFrame_KeyDown;
            // Enables SubBarBtnDown; sub clicks before this point are ignored.
            _bLogIn = true;
            foreach (DictionaryEntry item in _hashScreen)
            {
                Form subScreen = (Form)item.Key;
                subScreen.Owner = _parentForm;
                // A Form must have TopLevel false before WinForms lets it be added as a child
                // control of the panel.
                subScreen.TopLevel = false;
                // The Contains check keeps a repeated call from adding the same form again.
                if (!_panelMain.Controls.Contains(subScreen))
                    _panelMain.Controls.Add(subScreen);
                subScreen.Location = new Point(1, 1);
                subScreen.StartPosition = FormStartPosition.Manual;

                subScreen.KeyPreview = true;
                subScreen.KeyDown -= MainFrame_KeyDown;
                subScreen.KeyDown += MainFrame_KeyDown;
            }
        }

        /// <summary>
        /// Makes each permitted sub button visible and gives it the normal or highlight color.
        /// Unselected entries, registered ones included, get the normal color. Every selected entry
        /// calls ChangeSubScreen in list order, so if several are selected the last one stays
        /// visible.
        /// </summary>
        private void ShowSubButton(ref MainNavi mainNavi)
        {
            foreach (SubNavi subBar in mainNavi.subNavigator)
            {
                if (subBar.nUserAccess > _UserLevel) continue;
                subBar.SubButton.Visible = true;
                if (subBar.bSelected)
                {
                    if (!subBar.bRegisted)
                    {
                        subBar.SubButton.BackColor = _btnDownColor;
                    }
                    ChangeSubScreen(subBar.SubScreen);
                }
                else
                {
                    subBar.SubButton.BackColor = _btnNormalColor;
                }
            }
        }

        /// <summary>
        /// Shows the new form before hiding the old one, skips hiding when it is the same form, and
        /// records it as current. It requires _CurrentNavi to exist.
        /// </summary>
        private void ChangeSubScreen(Form subScreen)
        {
            subScreen.Visible = true;
            if (_CurrentNavi.CurScreen != null && _CurrentNavi.CurScreen != subScreen)
            {
                _CurrentNavi.CurScreen.Visible = false;
            }
            _CurrentNavi.CurScreen = subScreen;
        }
        /// <summary>
        /// Sub Button Click Event를 통하지 않고 SubButton Name으로 호출 할 때 사용
        /// </summary>
        public void ChangeScreen(string subBtnName)
        {
            foreach (DictionaryEntry item in _hashMainButton)
            {
                var curMainBtn = item.Value as MainNavi;
                if (CheckSubButton(ref curMainBtn.subNavigator, subBtnName))
                {
                    foreach (var subNavi in curMainBtn.subNavigator)
                    {
                        if (subBtnName != subNavi.SubButton.Name)
                        {
                            subNavi.bSelected = false;
                            continue;
                        }
                        subNavi.bSelected = true;
                    }
                    MainBtnDown(curMainBtn.MainButton, null);
                    break;
                }
            }
        }

        #region ChangeScreen Overload
        /// <summary>
        /// Passed by ref, which requires subNavigator to remain a field.
        /// </summary>
        private bool CheckSubButton(ref List<SubNavi> listSubNavi, string btnName)
        {
            if (listSubNavi.Any(subNavi => subNavi.SubButton.Name == btnName))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Searches main entries in insertion order for one that holds this Form instance.
        /// Selection inside that main is then marked by comparing Form.Name, so siblings whose form
        /// has the same Name are also marked selected.
        /// </summary>
        public void ChangeScreen(Form formName)
        {
            foreach (var mainNavi in _listMainNavi)
            {
                if (CheckSubForm(mainNavi.subNavigator, formName))
                {
                    // Main Navi가 서브 스크린을 갖고 있음 
                    // SubNavi를 찾아서 설정 한다.
                    foreach (SubNavi subNavi in mainNavi.subNavigator)
                    {
                        if (formName.Name != subNavi.SubScreen.Name)
                        {
                            subNavi.bSelected = false;
                            continue;
                        }
                        subNavi.bSelected = true;
                    }
                    MainBtnDown(mainNavi.MainButton, null);
                    break;
                }
            }
        }

        private bool CheckSubForm(List<SubNavi> listSubNavi, Form formName)
        {
            if (listSubNavi.Any(subNavi => subNavi.SubScreen == formName))
            {
                return true;
            }
            return false;
        }

        #endregion
        /// <summary>
        /// Places main buttons in columns at x = mx*(width+26)+_mainBtnMargin; with width 98 and
        /// margin 33, columns fall at 33, 157, 281. mx advances only in BottomRight mode and only
        /// for mains with a placed sub button, so hidden mains leave no gap.
        /// </summary>
        private void SetButtonPosition()
        {
            int mx = 0;

            foreach (var mainNavi in _listMainNavi)
            {
                int y;

                if (PanelUse == ePanelUse.Bottom)
                {
                    y = (_panelBottom.Size.Height - mainNavi.MainButton.Height) / 2;
                }
                else
                {
                    // Outside Bottom mode, y centers a main-width button across the right panel;
                    // for a width of 120 and a button of 98, y = 11. The same y also becomes the
                    // main button's vertical position.
                    y = (_panelRight.Size.Width - mainNavi.MainButton.Width) / 2;
                }
                mainNavi.MainButton.Location = new Point(mx * (mainNavi.MainButton.Size.Width + 26) + _mainBtnMargin,
                                                                y);

                int sy = 0;
                bool bfirst = true;
                foreach (var subNavi in mainNavi.subNavigator)
                {
                    if (subNavi.SubButton == null) continue;
                    if (subNavi.nUserAccess > _UserLevel) continue;
                    // The first permitted entry, registered or not, is marked selected; earlier
                    // selections are not cleared here.
                    if (bfirst)
                    {
                        subNavi.bSelected = true;
                        bfirst = false;
                    }
                    // Registered buttons keep the caller's placement and do not advance sy.
                    if (subNavi.bRegisted) continue;
                    // With height 72 and defaults, Bottom mode gives x = 23, 128, 233 and vertical
                    // stacking gives y = 23, 121, 219 for sy = 0, 1, 2.
                    subNavi.SubButton.Location = (PanelUse == ePanelUse.Bottom ?
                                                    new Point(sy * (subNavi.SubButton.Size.Height + _mainBtnMargin) + _subBtnMargin, y)
                                                        : new Point(y, sy * (subNavi.SubButton.Size.Height + 26) + _subBtnMargin));
                    subNavi.SubButton.Visible = false;
                    sy++;
                }

                // Bottom +Right 인 경우 
                if (PanelUse == ePanelUse.BottomRight)
                {
                    // In BottomRight mode a main with no placed sub button stays hidden and takes
                    // no column.
                    if (sy > 0) mx++;
                    mainNavi.MainButton.Visible = sy > 0;
                }
            }
        }

        /// <summary>
        /// Reverses SetPositionScreen for display. It disables sub clicks, hides all main buttons,
        /// created sub buttons and forms, and clears sub selection, but keeps _CurrentNavi and the
        /// registrations.
        /// </summary>
        public void ClearPosition()
        {
            _bLogIn = false;
            foreach (var mainNavi in _listMainNavi)
            {
                mainNavi.MainButton.Visible = false;
                foreach (var subNavi in mainNavi.subNavigator)
                {
                    if (!subNavi.bRegisted)
                    {
                        subNavi.SubButton.Visible = false;
                    }
                    subNavi.bSelected = false;
                    subNavi.SubScreen.Visible = false;
                }
            }
        }

        #region Internal Defintion

        /// <summary>
        /// One form binding. bRegisted marks a caller-supplied button, and nUserAccess is the level
        /// compared with UserLevel.
        /// </summary>
        private class SubNavi
        {
            public Button SubButton { get; set; }
            public Form SubScreen { get; set; }
            public bool bSelected { get; set; }
            public bool bRegisted { get; set; }
            public int nUserAccess { get; set; }
        }

        private class MainNavi
        {
            public Button MainButton { get; set; }
            /// <summary>
            /// Public field rather than property because it is passed by ref.
            /// </summary>
            public List<SubNavi> subNavigator;
            public Form MainScreen { get; set; }
            public bool bSelected { get; set; }
        }

        /// <summary>
        /// Records the pressed main button, its entry and the form on screen; MainBtnDown compares
        /// a shallow clone of it with the updated state.
        /// </summary>
        private class CurrentNavi : ICloneable
        {
            public Button CurButton { get; set; }
            public MainNavi CurMainNavigator;
            public Form CurScreen { get; set; }

            public object Clone()
            {
                return MemberwiseClone();
            }

            /// <summary>
            /// Overloads rather than overrides object.Equals and treats two states as equal when
            /// the main button is the same, whatever the screen or entry.
            /// </summary>
            public bool Equals(CurrentNavi pNavi)
            {
                if (pNavi.CurButton != CurButton) return false;
                return true;
            }
        }

        #endregion

        private int _mainBtnSizeX;
        private int _mainBtnSizeY;

        private int _subBtnSizeX;
        private int _subBtnSizeY;

        /// <summary>
        /// Keyed by Form instance with SubNavi values; the key ensures each form is registered
        /// once.
        /// </summary>
        private static Hashtable _hashScreen;
        /// <summary>
        /// Keyed by main Button instance, so MainBtnDown can map the sender back to its MainNavi.
        /// </summary>
        private static Hashtable _hashMainButton;
        private bool _bLogIn;

        /// <summary>
        /// Bottom puts sub buttons on the bottom panel, Right puts them on the right panel, and
        /// BottomRight puts main buttons on the bottom and sub buttons on the right.
        /// </summary>
        public enum ePanelUse { Bottom, Right, BottomRight }
    }

}
