using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using FenroNo.Models;
using FenroNo.Services;

namespace FenroNo
{
    /// <summary>
    /// Главное окно: разделы программы, по одному в рабочей области.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// Главное окно программы; задаётся при создании окна.
        /// </summary>
        public static MainForm Form { get; private set; }

        private readonly ToolStrip sectionStrip = new ToolStrip();
        private readonly Panel sectionPanel = new Panel();
        private readonly Control[] sections;
        private readonly ToolStripButton[] sectionButtons;
        private int currentSection = -1;
        private Form progressForm;

        public MainForm()
        {
            Form = this;
            Text = "FenroNo";
            Size = new Size(UIScaler.Scale(1100), UIScaler.Scale(720));
            StartPosition = FormStartPosition.CenterScreen;

            string[] names = { "Номенклатура", "Обмен данными", "Печатные формы", "Пользователи" };
            sections = new Control[names.Length];
            sectionButtons = new ToolStripButton[names.Length];
            sectionStrip.GripStyle = ToolStripGripStyle.Hidden;
            for (int i = 0; i < names.Length; i++)
            {
                int index = i;
                sectionButtons[i] = new ToolStripButton(names[i]) { CheckOnClick = false };
                sectionButtons[i].Click += (s, e) => ShowSection(index);
                sectionStrip.Items.Add(sectionButtons[i]);
            }
            sectionPanel.Dock = DockStyle.Fill;
            Controls.Add(sectionPanel);
            Controls.Add(sectionStrip);
        }

        /// <summary>
        /// Папка данных программы для всех пользователей компьютера, без завершающего разделителя.
        /// </summary>
        public string AppDataPath
        {
            get
            {
                return Application.CommonAppDataPath.Replace(Application.ProductVersion, "2.1.0.0")
                    .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            }
        }

        /// <summary>
        /// Программа активирована: действующая лицензия проверяется при каждом обращении.
        /// </summary>
        public bool Registered
        {
            get { return LicenseValidator.Validate(out _) == LicenseStatus.Valid; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            DataCache.Initialize();
            var splash = new SplashForm(11);
            splash.Show();
            DataCache.LoadData(splash);
            splash.Close();
            LogForm.CloseWindow();
            ShowSection(0);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            UpdateForm.CleanupDownloadedSetup();
            CheckForUpdate();
        }

        /// <summary>
        /// Проверка обновления при запуске: update.json читается в фоне, окно обновления
        /// показывается в потоке интерфейса. Нет сети или ответа — ничего не показывается.
        /// </summary>
        internal void CheckForUpdate()
        {
            string currentVersion = typeof(MainForm).Assembly.GetName().Version.ToString();
            string url = Properties.Settings.Default.UpdateServerUrl + "/update.json";
            System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    var package = Newtonsoft.Json.JsonConvert.DeserializeObject<UpdatePackage>(UpdateForm.Download(url) ?? "");
                    if (package != null && UpdateWanted(package.Version, currentVersion))
                        BeginInvoke(new Action(() => ShowUpdateForm(package.Version, currentVersion)));
                }
                catch { }
            });
        }

        /// <summary>
        /// Предлагать ли версию newVersion: она новее текущей, и пользователь не выбрал
        /// «Не напоминать» для неё, а «Напомнить позже» — не сегодня.
        /// </summary>
        internal bool UpdateWanted(string newVersion, string currentVersion)
        {
            return !string.IsNullOrEmpty(newVersion) && VersionIsLast(newVersion, currentVersion)
                && Properties.Settings.Default.DontRemVer != newVersion
                && Properties.Settings.Default.DontRemDate != DateTime.Today.ToShortDateString();
        }

        private void ShowUpdateForm(string newVersion, string currentVersion)
        {
            using (var form = new UpdateForm { NewVersion = newVersion, CurrentVersion = currentVersion })
                if (form.ShowDialog(this) == DialogResult.OK)
                    Close();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!CanLeaveSection())
                e.Cancel = true;
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Показывает раздел с номером index, создавая его при первом показе.
        /// </summary>
        private void ShowSection(int index)
        {
            if (index == currentSection || !CanLeaveSection())
                return;
            if (sections[index] is null)
            {
                sections[index] = CreateSection(index);
                sections[index].Dock = DockStyle.Fill;
                sectionPanel.Controls.Add(sections[index]);
            }
            for (int i = 0; i < sections.Length; i++)
            {
                if (sections[i] != null)
                    sections[i].Visible = i == index;
                sectionButtons[i].Checked = i == index;
            }
            currentSection = index;
        }

        private Control CreateSection(int index)
        {
            switch (index)
            {
                case 0:
                    return new NomenControl();
                case 1:
                    var exchange = new DataExchangeControl();
                    exchange.Init();
                    return exchange;
                case 2:
                    return new ReportListControl();
                case 3:
                    return CreateUsersSection();
                default:
                    throw new ArgumentOutOfRangeException(nameof(index));
            }
        }

        /// <summary>
        /// Раздел «Пользователи»: список пользователей слева, карточка пользователя справа.
        /// Список лежит пятым уровнем под SplitContainer, как ждёт ListGridView.closeButton_Click.
        /// </summary>
        private Control CreateUsersSection()
        {
            var list = new UserListView { Dock = DockStyle.Fill };
            var view = new UserItemView { Dock = DockStyle.Fill };
            view.DataBind(list.BindingSource);
            list.ItemView = view;
            var listPanel = new Panel { Dock = DockStyle.Fill, Padding = new Padding(3) };
            listPanel.Controls.Add(list);
            var listPage = new TabPage("Пользователи");
            listPage.Controls.Add(listPanel);
            var listTabs = new TabControl { Dock = DockStyle.Fill };
            listTabs.TabPages.Add(listPage);
            var split = new SplitContainer { FixedPanel = FixedPanel.Panel1 };
            split.Panel1.Controls.Add(listTabs);
            split.Panel2.Controls.Add(view);
            // The list's width is set once the section has its size: Mono clamps it to a smaller
            // split, and a larger one would scale the card's fields past its right edge.
            bool listSized = false;
            split.SizeChanged += (s, e) =>
            {
                if (!listSized && split.Width > UIScaler.Scale(700))
                {
                    listSized = true;
                    split.SplitterDistance = UIScaler.Scale(390);
                }
            };
            return split;
        }

        /// <summary>
        /// Можно ли уйти из текущего раздела (нет несохранённых изменений).
        /// </summary>
        private bool CanLeaveSection()
        {
            if (currentSection == 0 && sections[0] is NomenControl nomenControl)
                return nomenControl.CanClose();
            return true;
        }

        /// <summary>
        /// Показывает немодальное окно ожидания.
        /// </summary>
        public void ShowProgressForm()
        {
            if (progressForm is null || progressForm.IsDisposed)
            {
                progressForm = new Form
                {
                    FormBorderStyle = FormBorderStyle.FixedToolWindow,
                    StartPosition = FormStartPosition.CenterParent,
                    ShowInTaskbar = false,
                    ControlBox = false,
                    Text = "FenroNo",
                    ClientSize = new Size(UIScaler.Scale(260), UIScaler.Scale(60)),
                };
                progressForm.Controls.Add(new Label { Text = "Пожалуйста, подождите...", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
            }
            progressForm.Show(this);
            progressForm.Refresh();
        }

        /// <summary>
        /// Скрывает окно ожидания; повторный вызов ничего не делает.
        /// </summary>
        public void HideProgressForm()
        {
            if (progressForm != null && !progressForm.IsDisposed)
                progressForm.Hide();
        }

        /// <summary>
        /// Истина, если версия newVersion новее currentVersion (или текущая версия не задана).
        /// </summary>
        public bool VersionIsLast(string newVersion, string currentVersion)
        {
            if (string.IsNullOrEmpty(currentVersion))
                return true;
            return new Version(newVersion) > new Version(currentVersion);
        }
    }
}
