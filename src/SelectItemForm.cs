/*
 * A dialog that hosts a MainTreeView in panel1 and lets the user pick a node; OK is enabled only
 * for the node kinds allowed by the SelectFolder, SelectProduct, SelectRecipe and AllowSelectRoot
 * flags. Typing in the search box restarts a timer, and when it fires (or Enter is pressed)
 * trimmed text of at least MinSearchLength characters runs the tree's Search. Shorter text, while
 * the tree is in search mode, reloads the tree and reselects the last chosen node or InitialPath.
 * The caller sets the flags and InitialPath before showing the dialog, Shown selects the initial
 * node, and after closing TreeView and AllGroupsSelected carry the result.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace FenroNo
{
    /// <summary>
    /// Форма, предоставляющая пользователю возможность выбрать папку из дерева
    /// </summary>
    public partial class SelectItemForm : Form
    		{
			
      #region Fields
			
			/// <summary>
      /// Дерево, обеспечивающее взаимодействие с пользователем
      /// </summary>
      private MainTreeView treeView;

      /// <summary>
      /// Дерево, обеспечивающее взаимодействие с пользователем
      /// </summary>
      public MainTreeView TreeView
      {
        get { return treeView; }
      }

      /// <summary>
      /// Trimmed text shorter than this does not search: with the value 2, "ab" searches, while "a"
      /// or " a " only returns the tree to its normal view if it was in search mode.
      /// </summary>
      private const int MinSearchLength = 2;
      /// <summary>
      /// Milliseconds of typing pause before the search runs; every keystroke restarts this count.
      /// </summary>
      private const int SearchDelay = 350;

      private Timer searchTimer;
      /// <summary>
      /// Path of the latest selected node that had a non-empty path; preferred over InitialPath
      /// when the tree is rebuilt after a search.
      /// </summary>
      private string lastNodePath;

      #endregion Fields
			
			/// <summary>
			///   Конструктор по умолчанию
			/// </summary>
			public SelectItemForm()
			  {
  			 	InitializeComponent();
  			 	UIScaler.ApplyScale(this);

          treeView = new MainTreeView();
          treeView.BorderStyle = BorderStyle.Fixed3D;   
          treeView.ShowFoldersOnly = true;
          treeView.Dock = DockStyle.Fill;
          panel1.Controls.Add(treeView);
          treeView.AfterSelect += new TreeViewEventHandler(treeView_AfterSelect);
          // Under Mono closing the dialog destroys the tree's handle, after which the tree reports the
          // node selected before the dialog was shown. Taken out of the closed form, the tree keeps
          // its handle and the chosen node for the caller, until the form is disposed.
          FormClosed += (s, e) => panel1.Controls.Remove(treeView);
          Disposed += (s, e) => treeView.Dispose();

          // By default only folder nodes can be accepted; the caller changes these flags through
          // the properties before showing the dialog.
          initialPath = string.Empty;
          lastNodePath = string.Empty;
          selectFolder = true;
          selectProduct = false;
          selectRecipe = false;
          allowSelectRoot = false;

          searchTimer = new Timer();
          searchTimer.Interval = SearchDelay;
          searchTimer.Tick += new EventHandler(searchTimer_Tick);
          clearButton.Image = Icons.Get("eraser", Icons.Neutral);

          ToolTip tips = new ToolTip();
          tips.SetToolTip(searchTextBox, "Поиск по названию (не менее " + MinSearchLength.ToString() + " символов)");
          tips.SetToolTip(clearButton, "Очистить");
          Disposed += (s, e) => tips.Dispose();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
          // The timer is stopped and disposed here so a pending tick cannot refresh the tree after
          // the dialog has closed.
          searchTimer.Stop();
          searchTimer.Dispose();
          base.OnFormClosed(e);
        }

        private void searchTextBox_TextChanged(object sender, EventArgs e)
        {
          // Stop followed by Start restarts the interval, so the search runs only after
          // SearchDelay ms without a keystroke.
          searchTimer.Stop();
          searchTimer.Start();
        }

        private void searchTimer_Tick(object sender, EventArgs e)
        {
          // Stopped first so the refresh runs once per pause rather than on every interval.
          searchTimer.Stop();
          RefreshTreeView();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
          // Enter in the search box searches at once instead of waiting for the timer and moves
          // focus to the tree; returning true marks the key as handled.
          if (keyData == Keys.Return && searchTextBox.Focused)
          {
            searchTimer.Stop();
            RefreshTreeView();
            treeView.Focus();
            return true;
          }
          return base.ProcessCmdKey(ref msg, keyData);
        }

        private void clearButton_Click(object sender, EventArgs e)
        {
          searchTextBox.Text = string.Empty;
          searchTextBox.Focus();
        }

        private void RefreshTreeView()
        {
          string text = searchTextBox.Text.Trim();
          if (text.Length >= MinSearchLength)
          {
            treeView.Search(text, false);
          }
          else if (treeView.SearchMode)
          {
            treeView.Init();
            TreeNode node = treeView.GetNodeByPath(lastNodePath.Length > 0 ? lastNodePath : initialPath);
            if (node != null)
            {
              treeView.SelectedNode = node;
              node.EnsureVisible();
            }
          }
        }

      #region Properties
			
			private bool selectFolder;
			/// <summary>
			/// Свойство, определяющее можно ли выбирать папку
			/// </summary>
			public  bool SelectFolder
				  {
    			 	get { return selectFolder; }
    			 	set { selectFolder = value; }
				  }

			private bool selectProduct;
			/// <summary>
			/// Свойство, определяющее можно ли выбирать продукт
			/// </summary>
			public  bool SelectProduct
				  {
    			 	get { return selectProduct; }
    			 	set { selectProduct = value; }
				  }
			
			private bool selectRecipe;
			/// <summary>
			/// Свойство, определяющее можно ли выбирать рецепт
			/// </summary>
			public  bool SelectRecipe
				  {
    			 	get { return selectRecipe; }
    			 	set { selectRecipe = value; }
				  }

      private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
      {
        TreeNode selectedNode = treeView.SelectedNode;

        if (selectedNode != null)
        {
          int iconIndex = selectedNode.ImageIndex;
          // Relies on the order of IconTreeType: every image index below Product1 counts as a
          // folder.
          bool isFolder = iconIndex < (int)IconTreeType.Product1;

          // A folder is accepted when folders are allowed and it has a Tag, shows the Root icon,
          // or AllowSelectRoot is set; product and recipe icons are then added under their own
          // flags.
          bool allowSelect = selectFolder && isFolder && (selectedNode.Tag != null || iconIndex == (int)IconTreeType.Root || allowSelectRoot);
          allowSelect |= (selectProduct && (iconIndex == (int)IconTreeType.Product1 || iconIndex == (int)IconTreeType.Product2 || iconIndex == (int)IconTreeType.Product3));
          allowSelect |= (selectRecipe && (iconIndex == (int)IconTreeType.Recipe || iconIndex == (int)IconTreeType.Cooking));
          okButton.Enabled = allowSelect;
        }
        else
        {
          okButton.Enabled = false;
        }

        // Only selections made by mouse or keyboard clear the all-groups check; setting
        // SelectedNode in code reports Unknown, so the selection in Shown and the restore after a
        // search keep it.
        if (e.Action != TreeViewAction.Unknown)
        {
          allGroupCheckBox.Checked = false;
        }

        if (treeView.SelectedNode != null)
        {
          string curPath = treeView.GetNodePath(treeView.SelectedNode);
          // Empty paths are ignored so lastNodePath always keeps the last usable path for
          // RefreshTreeView.
          if (curPath != string.Empty)
          {
            lastNodePath = curPath;
          }
        }
      }
			
			private bool allowSelectRoot;
			/// <summary>
			/// Свойство, определяющее можно ли выбирать корневой папкой
			/// </summary>
			public  bool AllowSelectRoot
				  {
    			 	get { return allowSelectRoot; }
    			 	set { allowSelectRoot = value; }
				  }
			
			private string initialPath;
			/// <summary>
			/// Свойство, определяющее начальную папку
			/// </summary>
			public  string InitialPath
				  {
    			 	get { return initialPath; }
    			 	set { initialPath = value; }
				  }

      /// <summary>
      /// Reads and writes the check box directly; a user selection in the tree clears it.
      /// </summary>
      public  bool AllGroupsSelected
      {
        get { return allGroupCheckBox.Checked; }
        set { allGroupCheckBox.Checked = value; }
      }

      public bool AllGroupsCheckBoxVisible
      {
        get { return allGroupCheckBox.Visible; }
        set { allGroupCheckBox.Visible = value; }
      }

      #endregion Properties

      private void SelectItemForm_Shown(object sender, EventArgs e)
      {
        // Runs on Shown, so an InitialPath set by the caller after construction is used; the
        // selection raises AfterSelect, which sets the OK button's state.
        TreeNode selectedNode = treeView.GetNodeByPath(initialPath);
        if (selectedNode != null)
        {
          treeView.SelectedNode = selectedNode;
        }
      }
    }
}
