/*
 * Edits folders, products and recipes held in DataCache.MainDataSet through a tree on the left and
 * one detail view on the right. The constructor builds the tree, a start panel and three item
 * views bound to the Folder, Product and Recipe tables, all stacked in one panel.
 * treeView_AfterSelect shows the view that matches the selected node's ImageIndex, or the start
 * panel, and stores it in currentItemView. ImageIndex is the shared key: 0-2 are folders and 3-5
 * are products for product types 0 ingredient, 1 semi and 2 dish; 6 and 7 are recipes, with 7 the
 * default one. Commands first ask currentItemView.CanClose, so unsaved edits can stop them. Add
 * commands create a row in a view, add a node and select it; move, copy and delete write through
 * DataCache transactions and then reshape the tree.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.ComponentModel;
using System.Collections.Generic;
using FirebirdSql.Data.FirebirdClient;

namespace FenroNo
{
	/// <summary>
	/// The control owns one MainTreeView and reuses the same three item views for every node.
	/// currentItemView points at the visible view, or is null while the start panel shows.
	/// </summary>
	public class NomenControl : UserControl
	{
		public MainTreeView TreeView
		{
			get
			{
				return treeView;
			}
		}

		/// <summary>
		/// Order matters. InitializeComponent must create the split panels before the tree and the
		/// views are added to them. The event handlers are attached before treeView.Init and the
		/// first SelectedNode assignment, so selecting Nodes[0] already runs treeView_AfterSelect
		/// and sets up the right-hand side. The three Expand calls index Nodes[0] to Nodes[2], so
		/// Init is expected to produce at least three root nodes.
		/// </summary>
		public NomenControl()
		{
			InitializeComponent();

			// Starts empty, so the first folder dialog gets an empty InitialPath; later dialogs
			// reuse the folder picked last in the create or move dialog.
			lastFolderPath = string.Empty;
			//---
			rightSplit.Panel2Collapsed = true;
			//---
			treeView = new MainTreeView();
			treeView.Dock = DockStyle.Fill;
			leftSplit.Panel1.Controls.Add(treeView);
			//---
			createStartPanel();
			// The start panel and the three views all dock Fill in the same panel; only their
			// Visible flags decide which one shows.
			rightSplit.Panel1.Controls.Add(startPanel);
			//---
			folderItemView = new FolderItemView();
			// Hidden until treeView_AfterSelect picks this view. Each view gets its own
			// BindingSource over its table in the shared data set.
			folderItemView.Visible = false;
			folderItemView.Dock = DockStyle.Fill;
			folderItemView.DataBind(new BindingSource(DataCache.MainDataSet, "Folder"));
			rightSplit.Panel1.Controls.Add(folderItemView);
			//---
			productItemView = new ProductItemView();
			productItemView.Visible = false;
			productItemView.Dock = DockStyle.Fill;
			productItemView.DataBind(new BindingSource(DataCache.MainDataSet, "Product"));
			rightSplit.Panel1.Controls.Add(productItemView);
			//---
			recipeItemView = new RecipeItemView();
			recipeItemView.Visible = false;
			recipeItemView.Dock = DockStyle.Fill;
			recipeItemView.DataBind(new BindingSource(DataCache.MainDataSet, "Recipe"));
			rightSplit.Panel1.Controls.Add(recipeItemView);
			//--
			folderItemView.AcceptChanges += new ItemViewAcceptChangesEventHandler(folderItemView_AcceptChanges);
			folderItemView.CancelChanges += new ItemViewCancelChangesEventHandler(itemView_CancelChanges);
			folderItemView.ItemBeginEdit += new ItemViewBeginEditEventHandler(itemView_ItemBeginEdit);
			productItemView.AcceptChanges += new ItemViewAcceptChangesEventHandler(productItemView_AcceptChanges);
			productItemView.CancelChanges += new ItemViewCancelChangesEventHandler(itemView_CancelChanges);
			productItemView.ItemBeginEdit += new ItemViewBeginEditEventHandler(itemView_ItemBeginEdit);
			recipeItemView.BeforeAcceptChanges += new ItemViewBeforeAcceptChangesEventHandler(recipeItemView_BeforeAcceptChanges);
			recipeItemView.AcceptChanges += new ItemViewAcceptChangesEventHandler(recipeItemView_AcceptChanges);
			recipeItemView.CancelChanges += new ItemViewCancelChangesEventHandler(itemView_CancelChanges);
			recipeItemView.ItemBeginEdit += new ItemViewBeginEditEventHandler(itemView_ItemBeginEdit);
			//---
			treeView.AfterSelect += new TreeViewEventHandler(treeView_AfterSelect);
			treeView.BeforeSelect += new TreeViewCancelEventHandler(treeView_BeforeSelect);
			treeView.Init();
			treeView.Nodes[0].Expand();
			treeView.Nodes[1].Expand();
			treeView.Nodes[2].Expand();
			// A selection set from code arrives with Action Unknown, which treeView_BeforeSelect
			// never cancels, so this first selection always goes through.
			treeView.SelectedNode = treeView.Nodes[0];
			applyIcons();
			createTreeContextMenu();
			// Debounce timer for the main search box. Each change restarts it, so the tree is
			// searched only once typing has paused for MainSearchDelay milliseconds.
			searchTimer = new System.Windows.Forms.Timer();
			searchTimer.Interval = MainSearchDelay;
			searchTimer.Tick += new EventHandler(searchTimer_Tick);
			mainSearchTextBox.ToolTipText = "Поиск по названию (не менее " + MinSearchLength + " символов)";
			ToolStripStretch.Attach(searchStrip, mainSearchTextBox);
			// Fills the concept list and preselects the concept whose Id is 1, if there is one.
			fillConceptComboBox(1);
		}

		/// <summary>
		/// Trimmed search text shorter than this does not filter the tree. refreshTreeView then
		/// rebuilds the full tree only when forced or when leaving search mode.
		/// </summary>
		private const int MinSearchLength = 2;
		/// <summary>
		/// Delay in milliseconds between the last keystroke and the search.
		/// </summary>
		private const int MainSearchDelay = 350;

		/// <summary>
		/// Zoom factor applied to the start-screen elements on top of their normal scaling.
		/// </summary>
		private const float StartPanelZoom = 1.5f;

		/// <summary>
		/// Applies the start-screen zoom before UIScaler. Example: 20 gives 30, and 7 gives 10.5,
		/// which Math.Round takes to 10 because it rounds halves to even.
		/// </summary>
		private static int startScaled(int value)
		{
			return UIScaler.Scale((int)Math.Round(value * StartPanelZoom));
		}

		/// <summary>
		/// Builds the start screen, displayed instead of the three detail panels:
		/// a hint label with create buttons underneath.
		/// </summary>
		private void createStartPanel()
		{
			// Fills the right-hand panel whenever no item view is visible.
			startPanel = new Panel();
			startPanel.Dock = DockStyle.Fill;

			startLabel = new Label();
			startLabel.AutoSize = true;
			startLabel.TextAlign = ContentAlignment.MiddleCenter;
			startLabel.Text = "Выберите ингредиент, блюдо или полуфабрикат" +
				Environment.NewLine + "в дереве в левой части окна" +
				Environment.NewLine + "или создайте новый элемент:";
			startLabel.Font = UIScaler.Scale(new Font(FontFamily.GenericSansSerif, 15f));
			// The bottom margin separates the hint from the first button.
			startLabel.Margin = new Padding(0, 0, 0, startScaled(20));
			startLabel.Anchor = AnchorStyles.None;

			// Create buttons that start the "create new item" flow without the toolbar.
			Button productButton = createStartButton("Создать блюдо", "dish", Icons.Product,
				new EventHandler(startProductButton_Click));
			Button ingrButton = createStartButton("Создать ингредиент", "puzzle", Icons.Ingredient,
				new EventHandler(startIngrButton_Click));
			Button semiButton = createStartButton("Создать полуфабрикат", "cog", Icons.Semi,
				new EventHandler(startSemiButton_Click));

			// All three buttons share one width (the widest one wins).
			int buttonWidth = 0;
			// The first loop reads PreferredSize while AutoSize is still true, so it reflects
			// text, image and padding. The second loop turns AutoSize off, so the shared fixed
			// size is kept.
			foreach (Button button in new Button[] { productButton, ingrButton, semiButton })
			{
				if (button.PreferredSize.Width > buttonWidth)
				{
					buttonWidth = button.PreferredSize.Width;
				}
			}
			foreach (Button button in new Button[] { productButton, ingrButton, semiButton })
			{
				button.AutoSize = false;
				// The height is the larger of the preferred height and the zoomed icon size plus
				// 16 zoomed pixels. Example: if IconSize were 32, the minimum would be 48 plus
				// startScaled(16).
				button.Size = new Size(buttonWidth,
					Math.Max(button.PreferredSize.Height,
						(int)Math.Round(UIScaler.IconSize * StartPanelZoom) + startScaled(16)));
				// With Anchor None, each button sits centred in its table cell.
				button.Anchor = AnchorStyles.None;
			}

			// A single-column table keeps the label and the button column centered as one block.
			TableLayoutPanel layout = new TableLayoutPanel();
			// GrowAndShrink makes the table fit its content, so centerStartLayout can centre it by
			// its own size.
			layout.AutoSize = true;
			layout.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			layout.ColumnCount = 1;
			layout.RowCount = 4;
			layout.Anchor = AnchorStyles.None;
			layout.Controls.Add(startLabel, 0, 0);
			layout.Controls.Add(productButton, 0, 1);
			layout.Controls.Add(ingrButton, 0, 2);
			layout.Controls.Add(semiButton, 0, 3);
			startPanel.Controls.Add(layout);
			// Recentres both when the panel is resized and when the table's own size changes, for
			// example after its buttons are resized.
			startPanel.Resize += new EventHandler(startPanel_Resize);
			layout.SizeChanged += new EventHandler(startPanel_Resize);
			// The panel may not have its final size yet; centerStartLayout clamps negative offsets
			// to 0, and the Resize handler fixes the position later.
			centerStartLayout();
		}

		/// <summary>
		/// Builds one auto-sized rounded button with a zoomed font and an icon that carries the add
		/// badge. Here AutoSize only serves to measure PreferredSize; createStartPanel then fixes
		/// the size.
		/// </summary>
		private Button createStartButton(string text, string iconName, Color iconColor, EventHandler onClick)
		{
			RoundedButton button = new RoundedButton();
			button.AutoSize = true;
			button.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			button.CornerRadius = startScaled(6);
			button.ImageTextGap = startScaled(8);
			button.Text = text;
			// The font size is multiplied by the zoom first and then passed through UIScaler.
			button.Font = UIScaler.Scale(new Font(button.Font.FontFamily, button.Font.Size * StartPanelZoom, button.Font.Style));
			button.Image = Icons.Get(iconName, iconColor,
				(int)Math.Round(UIScaler.ToolbarIconSize * StartPanelZoom), IconBadge.Add);
			button.Padding = new Padding(startScaled(12), startScaled(6), startScaled(14), startScaled(6));
			button.Margin = new Padding(0, 0, 0, startScaled(8));
			button.Click += onClick;
			return button;
		}

		private void startPanel_Resize(object sender, EventArgs e)
		{
			centerStartLayout();
		}

		/// <summary>
		/// Places the panel's only child, the table, in the middle. Math.Max keeps the corner at 0
		/// when the panel is smaller than the table. Example: a 600x400 panel and a 300x200 table
		/// give (150,100). The guard covers calls made before the table is added.
		/// </summary>
		private void centerStartLayout()
		{
			if (startPanel == null || startPanel.Controls.Count == 0)
			{
				return;
			}
			Control layout = startPanel.Controls[0];
			layout.Location = new Point(
				Math.Max(0, (startPanel.ClientSize.Width - layout.Width) / 2),
				Math.Max(0, (startPanel.ClientSize.Height - layout.Height) / 2));
		}

		/// <summary>
		/// The three start buttons map to product types 2 (dish), 0 (ingredient) and 1 (semi).
		/// </summary>
		private void startProductButton_Click(object sender, EventArgs e)
		{
			CreateItemInSelectedFolder(2);
		}

		private void startIngrButton_Click(object sender, EventArgs e)
		{
			CreateItemInSelectedFolder(0);
		}

		private void startSemiButton_Click(object sender, EventArgs e)
		{
			CreateItemInSelectedFolder(1);
		}

		/// <summary>
		/// Asks for a target folder of the given product type, selects that folder in the main tree
		/// and runs the matching Add command there. Nothing happens if the current item refuses to
		/// close, the dialog is cancelled, no node is found, or the tree will not move to the
		/// target.
		/// </summary>
		private void CreateItemInSelectedFolder(int productType)
		{
			if (currentItemView != null && !currentItemView.CanClose())
			{
				return;
			}

			string folderPath;
			using (SelectItemForm form = new SelectItemForm())
			{
				// The dialog shows only the section of the requested type, hides empty nodes and
				// lets the user pick the section root itself.
				form.TreeView.ShowIngredients = (productType == 0);
				form.TreeView.ShowSemis = (productType == 1);
				form.TreeView.ShowProducts = (productType == 2);
				form.TreeView.ShowEmptyNodes = false;
				form.AllowSelectRoot = true;
				form.InitialPath = lastFolderPath;
				form.TreeView.Init();
				foreach (TreeNode rootNode in form.TreeView.Nodes)
				{
					rootNode.Expand();
				}

				// A cancelled dialog leaves the tree and the current item untouched.
				if (form.ShowDialog(DialogOwner.For(this)) != DialogResult.OK)
				{
					return;
				}
				// The path is read inside the using block, while the form still exists.
				folderPath = form.TreeView.GetNodePath(form.TreeView.SelectedNode);
			}

			// Remembered for the next create or move dialog.
			lastFolderPath = folderPath;

			// The tree has to show all folders in the node lookup below.
			if (treeView.SearchMode)
			{
				mainSearchTextBox.Text = string.Empty;
				searchTimer.Stop();
				refreshTreeView(true);
			}

			// An empty path, or one that no longer exists in the main tree, falls back to the root
			// section of that type found by GetSectionNode.
			TreeNode targetNode = folderPath.Length > 0 ? treeView.GetNodeByPath(folderPath) : null;
			if (targetNode == null)
			{
				targetNode = GetSectionNode(productType);
			}
			if (targetNode == null)
			{
				return;
			}

			treeView.SelectedNode = targetNode;
			if (!object.ReferenceEquals(treeView.SelectedNode, targetNode))
			{
				// The current item didn't allow switching the node.
				return;
			}
			// Scrolls the target folder into view before the new item is added under it.
			targetNode.EnsureVisible();

			// Each Add method asks CanClose again, now of the view shown for the target folder,
			// and places the item through GetParentNode.
			if (productType == 0)
			{
				AddNewIngredient();
			}
			else if (productType == 1)
			{
				AddNewSemi();
			}
			else
			{
				AddNewProduct();
			}
		}

		/// <summary>
		/// Root sections are the level-0 nodes with no Tag whose ImageIndex equals the product type
		/// (0, 1 or 2). Returns null when none matches.
		/// </summary>
		private TreeNode GetSectionNode(int productType)
		{
			foreach (TreeNode node in treeView.Nodes)
			{
				if (node.Level == 0 && node.Tag == null && node.ImageIndex == productType)
				{
					return node;
				}
			}
			return null;
		}

		/// <summary>
		/// ApplyIconSize runs first, so the images set below are sized for the current scale. Each
		/// icon is tinted with the colour of the item kind it creates or acts on.
		/// </summary>
		private void applyIcons()
		{
			UIScaler.ApplyIconSize(toolStrip);
			UIScaler.ApplyIconSize(searchStrip);
			UIScaler.ApplyIconSize(rightToolStrip);
			addFolderButton.Image = Icons.GetToolbar("folder", Icons.Folder, IconBadge.Add);
			addIngrButton.Image = Icons.GetToolbar("puzzle", Icons.Ingredient, IconBadge.Add);
			addSemiButton.Image = Icons.GetToolbar("cog", Icons.Semi, IconBadge.Add);
			addProductButton.Image = Icons.GetToolbar("dish", Icons.Product, IconBadge.Add);
			addRecipeButton.Image = Icons.GetToolbar("script", Icons.Recipe, IconBadge.Add);
			deleteNodeButton.Image = Icons.GetToolbar("delete", Icons.Delete);
			moveButton.Image = Icons.GetToolbar("folder_go", Icons.Folder);
			calcButton.Image = Icons.GetToolbar("calculator", Icons.Neutral);
			clearButton.Image = Icons.GetToolbar("eraser", Icons.Neutral);
			refreshButton.Image = Icons.GetToolbar("arrow_refresh", Icons.Ingredient);
			closeButton.Image = Icons.GetToolbar("close", Icons.Neutral);
			searchButton.Image = Icons.GetToolbar("zoom", Icons.Neutral);
			copyToolStripButton.Image = Icons.GetToolbar("copy", Icons.Ingredient);
		}

		/// <summary>
		/// Context menu for the folders tree - mirrors the toolbar commands,
		/// enabled/visible exactly as the corresponding toolbar buttons.
		/// </summary>
		private void createTreeContextMenu()
		{
			// The menu takes the tree's font, so its items match the node text.
			treeContextMenu = new ContextMenuStrip();
			treeContextMenu.Font = treeView.Font;
			UIScaler.ApplyIconSize(treeContextMenu);
			// Walks the toolbar in order so the menu mirrors it. Separators are copied, items that
			// are not buttons and the calculator button are skipped, and each menu item keeps its
			// source button in Tag.
			foreach (ToolStripItem item in toolStrip.Items)
			{
				if (item is ToolStripSeparator)
				{
					treeContextMenu.Items.Add(new ToolStripSeparator());
					continue;
				}
				ToolStripButton button = item as ToolStripButton;
				if (button == null || button == calcButton)
				{
					continue;
				}
				ToolStripMenuItem menuItem = new ToolStripMenuItem(button.Text);
				menuItem.Tag = button;
				menuItem.Click += new EventHandler(treeContextMenuItem_Click);
				treeContextMenu.Items.Add(menuItem);
			}
			treeContextMenu.Opening += new CancelEventHandler(treeContextMenu_Opening);
			// A right click does not select a TreeView node by itself, so the menu is opened from
			// MouseDown after the handler selects the node.
			treeView.MouseDown += new MouseEventHandler(treeView_MouseDown);
		}

		/// <summary>
		/// Only right clicks on a node open the menu; clicks on empty space do nothing.
		/// </summary>
		private void treeView_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Right)
			{
				return;
			}
			TreeNode node = treeView.GetNodeAt(e.X, e.Y);
			if (node == null)
			{
				return;
			}
			// A right click first selects the node under the cursor, so the menu commands act on
			// it. If the selection did not change, no menu is shown. A selection set from code
			// passes BeforeSelect, so the current item is asked here as a left click asks it.
			if (!object.ReferenceEquals(treeView.SelectedNode, node))
			{
				if (currentItemView != null && !currentItemView.CanClose())
				{
					return;
				}
				treeView.SelectedNode = node;
				if (!object.ReferenceEquals(treeView.SelectedNode, node))
				{
					// The node could not be selected.
					return;
				}
			}
			// e.Location is in tree coordinates, which is what Show expects together with the tree
			// control.
			treeContextMenu.Show(treeView, e.Location);
		}

		/// <summary>
		/// Copies image, Enabled and Visible from each source button just before showing, so the
		/// menu reflects the state UpdateButtonState last set. Separators have no Tag and are
		/// skipped. The menu is cancelled when no button is enabled, so a node with nothing to do
		/// gets no menu.
		/// </summary>
		private void treeContextMenu_Opening(object sender, CancelEventArgs e)
		{
			bool visibleItems = false;
			foreach (ToolStripItem item in treeContextMenu.Items)
			{
				ToolStripButton button = item.Tag as ToolStripButton;
				if (button == null)
				{
					continue;
				}
				item.Image = button.Image;
				item.Enabled = button.Enabled;
				item.Visible = button.Visible;
				if (button.Enabled)
				{
					visibleItems = true;
				}
			}
			e.Cancel = !visibleItems;
		}

		/// <summary>
		/// Checks Enabled again, then PerformClick runs the button's own Click handler, so the menu
		/// and the toolbar share one code path.
		/// </summary>
		private void treeContextMenuItem_Click(object sender, EventArgs e)
		{
			ToolStripButton button = (sender as ToolStripItem).Tag as ToolStripButton;
			if (button != null && button.Enabled)
			{
				button.PerformClick();
			}
		}

		/// <summary>
		/// Runs before a recipe marked default is saved. Sibling nodes under the same product that
		/// show image 7 and belong to the same organization are switched to image 6, and their
		/// cached rows get IsDefault 0. This leaves at most one default per product and
		/// organization in this branch. The edited recipe is skipped by its Id.
		/// </summary>
		void recipeItemView_BeforeAcceptChanges(object sender, EventArgs e)
		{
			DataRow recipeRow = (recipeItemView.BindingSource.Current as DataRowView).Row;
			// ISDEFAULT is stored as a short, so it is unboxed as short, not int.
			if ((short)recipeRow["ISDEFAULT"] == 1)
			{
				foreach (TreeNode node in treeView.SelectedNode.Parent.Nodes)
				{
					if (node.ImageIndex == 7)
					{
						DataRow nodeRow = DataCache.GetRowById("RECIPE", (int)node.Tag);
						if ((int)nodeRow["ORGANIZATIONID"] == (int)recipeRow["ORGANIZATIONID"] && (int)recipeRow["ID"] != (int)node.Tag)
						{
							node.ImageIndex = 6;
							node.SelectedImageIndex = 6;
							nodeRow["IsDefault"] = 0;
						}
					}
				}
			}
		}

		/// <summary>
		/// Turns the search box, clear and refresh off while an item is being edited, since
		/// refreshing rebuilds the tree and hides the current view. The accept and cancel handlers
		/// turn them back on.
		/// </summary>
		private void SetTreeManagementEnabled(bool enabled)
		{
			searchLabel.Enabled = enabled;
			mainSearchTextBox.Enabled = enabled;
			clearButton.Enabled = enabled;
			refreshButton.Enabled = enabled;
		}

		void itemView_ItemBeginEdit(object sender, EventArgs e)
		{
			SetTreeManagementEnabled(false);
		}

		/// <summary>
		/// Creates a product row of type 0 under the folder from GetParentNode. The view's AddNew
		/// runs first, then the tree node is added with the row's Id, then ProductType and FolderId
		/// are set. Selecting the node then moves the view to that row through
		/// treeView_AfterSelect.
		/// </summary>
		private void AddNewIngredient()
		{
			if (currentItemView == null || currentItemView.CanClose())
			{
				TreeNode parentNode = GetParentNode();
				// A root section has no Tag; FolderId 0 places the item directly in the section.
				int folderId = parentNode.Level == 0 ? 0 : (int)parentNode.Tag;
				int productType = 0;
				// If AddNew returns false, neither the tree nor the data change.
				if (productItemView.AddNew())
				{
					// The folder is expanded before the child node is added.
					parentNode.Expand();
					DataRow productRow = (productItemView.BindingSource.Current as DataRowView).Row;
					TreeNode newNode = treeView.AddProductNode(parentNode, productType, (int)productRow["Id"]);
					productRow["ProductType"] = productType;
					productRow["FolderId"] = folderId;
					treeView.SelectedNode = newNode;
					// Switched off after the selection, because UpdateButtonState in
					// treeView_AfterSelect enables delete and move for any tagged node, including
					// this unsaved row.
					deleteNodeButton.Enabled = false;
					moveButton.Enabled = false;
					productItemView.Focus();
				}
			}
		}

		/// <summary>
		/// Same steps as AddNewIngredient for product type 2. This path also refreshes the view's
		/// content once the node is selected.
		/// </summary>
		private void AddNewProduct()
		{
			if (currentItemView == null || currentItemView.CanClose())
			{
				TreeNode parentNode = GetParentNode();
				int folderId = parentNode.Level == 0 ? 0 : (int)parentNode.Tag;
				int productType = 2;
				if (productItemView.AddNew())
				{
					parentNode.Expand();
					DataRow productRow = (productItemView.BindingSource.Current as DataRowView).Row;
					TreeNode newNode = treeView.AddProductNode(parentNode, productType, (int)productRow["Id"]);
					productRow["ProductType"] = productType;
					productRow["FolderId"] = folderId;
					treeView.SelectedNode = newNode;
					productItemView.RefreshContent();
					deleteNodeButton.Enabled = false;
					moveButton.Enabled = false;
					productItemView.Focus();
				}
			}
		}

		/// <summary>
		/// Same steps as AddNewIngredient for product type 1, the semi.
		/// </summary>
		private void AddNewSemi()
		{
			if (currentItemView == null || currentItemView.CanClose())
			{
				TreeNode parentNode = GetParentNode();
				int folderId = parentNode.Level == 0 ? 0 : (int)parentNode.Tag;
				int productType = 1;
				if (productItemView.AddNew())
				{
					parentNode.Expand();
					DataRow productRow = (productItemView.BindingSource.Current as DataRowView).Row;
					TreeNode newNode = treeView.AddProductNode(parentNode, productType, (int)productRow["Id"]);
					productRow["ProductType"] = productType;
					productRow["FolderId"] = folderId;
					treeView.SelectedNode = newNode;
					deleteNodeButton.Enabled = false;
					moveButton.Enabled = false;
					productItemView.Focus();
				}
			}
		}

		/// <summary>
		/// AddRecipe finds the owning product from the selected node; focus moves to the recipe
		/// view only when a row was created.
		/// </summary>
		private void AddNewRecipe()
		{
			if (currentItemView == null || currentItemView.CanClose())
			{
				if (AddRecipe())
				{
					recipeItemView.Focus();
				}
			}
		}

		/// <summary>
		/// Derives the folder's product type from the selected node. A folder or root (0-2) gives
		/// its own index, an item (3-5) gives its index minus 3, and anything deeper uses its
		/// parent by the same rule. Example: a recipe under a dish (parent 5) gives 2. ParentId 0
		/// puts the folder at the top of its section.
		/// </summary>
		private void AddNewFolder()
		{
			if (currentItemView == null || currentItemView.CanClose())
			{
				TreeNode node = GetParentNode();
				int nodeId = node.Level == 0 ? 0 : (int)node.Tag;
				int productType = 0;
				if (treeView.SelectedNode.ImageIndex < 3)
					productType = treeView.SelectedNode.ImageIndex;
				else if (treeView.SelectedNode.ImageIndex < 6)
					productType = treeView.SelectedNode.ImageIndex - 3;
				else if (treeView.SelectedNode.Parent.ImageIndex < 3)
					productType = treeView.SelectedNode.Parent.ImageIndex;
				else
					productType = treeView.SelectedNode.Parent.ImageIndex - 3;
				if (folderItemView.AddNew())
				{
					node.Expand();
					DataRow folderRow = (folderItemView.BindingSource.Current as DataRowView).Row;
					TreeNode newNode = treeView.AddFolderNode(node, productType, (int)folderRow["Id"]);
					folderRow["ProductType"] = productType;
					folderRow["ParentId"] = nodeId;
					treeView.SelectedNode = newNode;
					folderItemView.RefreshContent();
					deleteNodeButton.Enabled = false;
					moveButton.Enabled = false;
					folderItemView.Focus();
				}
			}
		}

		/// <summary>
		/// True when no item view is shown, or when the shown view lets itself be closed.
		/// </summary>
		public bool CanClose()
		{
			return currentItemView == null || currentItemView.CanClose();
		}

		/// <summary>
		/// Rebuilds the node caption from the recipe number, the short date and the organization
		/// name, and picks image 7 or 6 by ISDEFAULT, so the tree matches the saved row.
		/// </summary>
		void recipeItemView_AcceptChanges(object sender, EventArgs e)
		{
			DataRow recipeRow = (recipeItemView.BindingSource.Current as DataRowView).Row;
			DataRow orgRow = DataCache.GetRowById("ORGANIZATION", (int)recipeRow["ORGANIZATIONID"]);
			treeView.SelectedNode.Text = "№ " + recipeRow["Number"].ToString() + " от " + ((DateTime)recipeRow["RecipeDate"]).ToShortDateString() + " " + orgRow["NAME"].ToString();
			int imageIndex = (short)recipeRow["ISDEFAULT"] == 1 ? 7 : 6;
			treeView.SelectedNode.ImageIndex = imageIndex;
			treeView.SelectedNode.SelectedImageIndex = imageIndex;

			SetTreeManagementEnabled(true);
			UpdateButtonState(treeView.SelectedNode);
		}

		/// <summary>
		/// After a new semi or dish (type other than 0) is saved, it gets its first recipe at once
		/// through AddRecipe, which selects the new recipe node. Ingredients and edits of existing
		/// rows only refresh the buttons.
		/// </summary>
		void productItemView_AcceptChanges(object sender, EventArgs e)
		{
			DataRow productRow = (productItemView.BindingSource.Current as DataRowView).Row;
			treeView.SelectedNode.Text = productRow["Name"].ToString();
			if (productItemView.IsNew && (int)productRow["ProductType"] != 0)
			{
				AddRecipe();
			}
			else
			{
				UpdateButtonState(treeView.SelectedNode);
			}

			SetTreeManagementEnabled(true);
		}

		/// <summary>
		/// For a row that was new, the node made for it is removed. If that leaves the parent with
		/// no children, AddEmptyNode puts a placeholder back, with a flag that is true when the
		/// parent is a folder (image below 3).
		/// </summary>
		void itemView_CancelChanges(object sender, EventArgs e)
		{
			if (currentItemView != null && currentItemView.IsNew)
			{
				TreeNode parent = treeView.SelectedNode.Parent;
				treeView.SelectedNode.Remove();
				if (parent.Nodes.Count == 0)
					treeView.AddEmptyNode(parent, parent.ImageIndex < 3);
			}

			SetTreeManagementEnabled(true);
		}

		/// <summary>
		/// Only selection changes made by mouse or keyboard (Action not Unknown) can be stopped by
		/// CanClose. Selections set from code always pass, which is why code paths call CanClose
		/// themselves before selecting.
		/// </summary>
		void treeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
		{
			e.Cancel = (e.Action != TreeViewAction.Unknown && currentItemView != null && !currentItemView.CanClose());
		}

		/// <summary>
		/// Only the caption follows the saved name; the folder stays in the same place in the tree.
		/// </summary>
		void folderItemView_AcceptChanges(object sender, EventArgs e)
		{
			treeView.SelectedNode.Text = (folderItemView.BindingSource.Current as DataRowView).Row["Name"].ToString();

			SetTreeManagementEnabled(true);
			UpdateButtonState(treeView.SelectedNode);
		}

		/// <summary>
		/// Moves the matching view's BindingSource to the row whose Id equals the node's Tag, then
		/// makes only that view visible. Untagged nodes, such as root sections, show the start
		/// panel. The position is set before RefreshContent runs on the view chosen as
		/// currentItemView.
		/// </summary>
		void treeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// The lower right panel is collapsed on every selection.
			rightSplit.Panel2Collapsed = true;

			if (e.Node.Tag != null)
			{
				if (e.Node.ImageIndex < 3)
				{
					folderItemView.BindingSource.Position = folderItemView.BindingSource.Find("Id", e.Node.Tag);
				}
				else if (e.Node.ImageIndex >= 3 && e.Node.ImageIndex < 6)
				{
					productItemView.BindingSource.Position = productItemView.BindingSource.Find("Id", e.Node.Tag);
				}
				else if (e.Node.ImageIndex == 6 || e.Node.ImageIndex == 7)
				{
					recipeItemView.BindingSource.Position = recipeItemView.BindingSource.Find("Id", e.Node.Tag);
					// A recipe view is given the caption of its parent product node.
					recipeItemView.RecipeName = e.Node.Parent.Text;
				}
			}

			folderItemView.Visible = (e.Node.Tag != null && e.Node.ImageIndex < 3);
			productItemView.Visible = (e.Node.Tag != null && e.Node.ImageIndex >= 3 && e.Node.ImageIndex < 6);
			recipeItemView.Visible = (e.Node.Tag != null && (e.Node.ImageIndex == 6 || e.Node.ImageIndex == 7));
			// The start panel may have been resized while hidden, so it is recentred whenever it
			// becomes visible.
			startPanel.Visible = !folderItemView.Visible && !productItemView.Visible && !recipeItemView.Visible;
			if (startPanel.Visible)
			{
				centerStartLayout();
			}

			// The preview pane opens only for a shown recipe with a current row; otherwise the
			// lower left pane is collapsed.
			if (recipeItemView.Visible && recipeItemView.BindingSource.Current != null)
				ShowImage();
			else
				leftSplit.Panel2Collapsed = true;
			UpdateButtonState(e.Node);
			if (folderItemView.Visible)
				currentItemView = folderItemView;
			else if (productItemView.Visible)
				currentItemView = productItemView;
			else if (recipeItemView.Visible)
				currentItemView = recipeItemView;
			else
				currentItemView = null;
			if (currentItemView != null)
				currentItemView.RefreshContent();
			// refreshTreeView uses LastNodePath to select this node again after a rebuild; nodes
			// with an empty path do not overwrite it.
			string path = treeView.GetNodePath(e.Node);
			if (path != string.Empty)
				treeView.LastNodePath = path;
			// A selection made by the user moves focus back to the tree, for example after a
			// context-menu click.
			if (e.Action != TreeViewAction.Unknown && !treeView.Focused)
				treeView.Focus();
		}

		/// <summary>
		/// Reads the IMAGE blob of the current recipe straight from the database in a short
		/// read-only transaction, not from the cached row. A null or DBNull result collapses the
		/// preview pane. Otherwise the bytes become the new image, the previous one is disposed,
		/// and the pane is invalidated so leftSplit_Panel2_Paint draws it.
		/// </summary>
		public void ShowImage()
		{
			DataRow recipeRow = (recipeItemView.BindingSource.Current as DataRowView).Row;
			FbTransaction tran = DataCache.BeginTransaction();
			object bytes;
			// Nothing is written, so the transaction is rolled back, which also closes its connection.
			try
			{
				using (FbCommand cmd = tran.Connection.CreateCommand())
				{
					// The id is passed as a parameter, not spliced into the SQL text.
					cmd.CommandText = "select IMAGE from RECIPE where ID=@ID";
					cmd.Parameters.AddWithValue("@ID", (int)recipeRow["ID"]);
					cmd.Transaction = tran;
					bytes = cmd.ExecuteScalar();
				}
			}
			finally
			{
				DataCache.RollbackTransaction(tran);
			}
			if (bytes is System.DBNull || bytes == null)
			{
				leftSplit.Panel2Collapsed = true;
			}
			else
			{
				// The stream is left open because GDI+ needs the source stream for as long as the
				// Image is in use.
				MemoryStream ms = new MemoryStream((byte[])bytes, false);
				Image previous = image;
				image = Image.FromStream(ms);
				if (previous != null)
					previous.Dispose();
				leftSplit.Panel2Collapsed = false;
				leftSplit.Panel2.Invalidate();
			}
		}

		/// <summary>
		/// Enables the toolbar buttons for the given node; the context menu copies these states
		/// when it opens. In search mode only add recipe, delete and copy can be on. Add ingredient
		/// takes any ingredient folder, including the root, an ingredient, or an index-10 node
		/// under one. Add semi and add dish need a folder of their type below the root, an item of
		/// their type, or a recipe or index-10 child of one. Example: a recipe under a dish (parent
		/// 5) enables add dish and add recipe.
		/// </summary>
		private void UpdateButtonState(TreeNode node)
		{
			TreeNode parent = node.Parent;
			bool recipeOrMessage = (node.ImageIndex == 10 || node.ImageIndex == 6 || node.ImageIndex == 7);
			//
			addFolderButton.Enabled = !treeView.SearchMode;
			addIngrButton.Enabled = (!treeView.SearchMode && (node.ImageIndex == 0 || node.ImageIndex == 3 || (node.ImageIndex == 10 && parent.ImageIndex == 0)));
			addSemiButton.Enabled = (!treeView.SearchMode && ((node.Level != 0 && node.ImageIndex == 1) || node.ImageIndex == 4 ||
				(recipeOrMessage && (parent.ImageIndex == 1 || parent.ImageIndex == 4))));
			addProductButton.Enabled = (!treeView.SearchMode && ((node.Level != 0 && node.ImageIndex == 2) || node.ImageIndex == 5 ||
				(recipeOrMessage && (parent.ImageIndex == 2 || parent.ImageIndex == 5))));
			addRecipeButton.Enabled = (node.ImageIndex == 4 || node.ImageIndex == 5 ||
				(recipeOrMessage && (parent == null && node.Level == 0 || parent.ImageIndex == 4 || parent.ImageIndex == 5)));
			// Delete works on any tagged node, move on tagged nodes that are not recipes, and copy
			// on tagged nodes with image 0-7.
			deleteNodeButton.Enabled = (node.Tag != null);
			moveButton.Enabled = (!treeView.SearchMode && node.Tag != null && node.ImageIndex != 6 && node.ImageIndex != 7);
			copyToolStripButton.Enabled = node.Tag != null && node.ImageIndex <= 7;
		}

		private void addFolderButton_Click(object sender, EventArgs e)
		{
			AddNewFolder();
		}

		/// <summary>
		/// Asks the confirmation that fits the node's kind. Each condition tests ImageIndex first,
		/// so only one dialog is shown: folder (0-2, with a cascade warning), product (3-5) or
		/// recipe (6 and up). It then removes the row from the view's BindingSource and the node
		/// from the tree, and writes the deletions with DataCache.UpdateForDelete.
		/// </summary>
		private void deleteNodeButton_Click(object sender, EventArgs e)
		{
			if (currentItemView != null && currentItemView.BindingSource.Current != null && currentItemView.CanClose())
			{
				bool folderDelete = false;
				bool productDelete = false;
				bool recipeDelete = false;
				folderDelete = treeView.SelectedNode.ImageIndex < 3 &&
					MessageBox.Show(DialogOwner.For(this), "Удалить группу?" + Environment.NewLine + Environment.NewLine +
						"Вместе с группой будут удалены все вложенные в неё группы, продукты и рецептуры.",
						"Удаление", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes;
				productDelete = (treeView.SelectedNode.ImageIndex > 2 && treeView.SelectedNode.ImageIndex < 6 &&
					MessageBox.Show(DialogOwner.For(this), "Удалить продукт?", "Удаление", MessageBoxButtons.YesNo) == DialogResult.Yes);
				recipeDelete = (treeView.SelectedNode.ImageIndex > 5 &&
					MessageBox.Show(DialogOwner.For(this), "Удалить рецептуру?", "Удаление", MessageBoxButtons.YesNo) == DialogResult.Yes);
				// The three flags are already evaluated, so the non-short-circuit | only combines
				// them.
				if (folderDelete | productDelete | recipeDelete)
				{
					try
					{
						// The row is removed first. If RemoveCurrent throws, the node is still in
						// the tree and the catch below restores the rows.
						currentItemView.BindingSource.RemoveCurrent();
						TreeNode parent = treeView.SelectedNode.Parent;
						treeView.SelectedNode.Remove();
						// An emptied parent gets a placeholder back, as in itemView_CancelChanges.
						if (parent != null && parent.Nodes.Count == 0)
							treeView.AddEmptyNode(parent, parent.ImageIndex < 3);
                        // With no node left selected, the stale view is hidden.
                        if (treeView.SelectedNode == null && currentItemView != null)
                        {
                            currentItemView.Visible = false;
                        }
					}
					catch (Exception)
					{
						// Каскад успел удалить подчинённые строки (обработки, рецептуры) до отказа связи
						// с составом чужих рецептур: они возвращаются.
						foreach (string table in new[] { "FOLDER", "PRODUCT", "PROCESS", "RECIPE", "RECIPEDETAIL" })
							foreach (DataRow row in DataCache.MainDataSet.Tables[table].Select(null, null, DataViewRowState.Deleted))
								row.RejectChanges();
						MessageBox.Show(DialogOwner.For(this), "Не возможно удалить данный элемент. Так как существует одна или несколько ссылок на него.");
						return;
					}
					// If writing fails, all five cached tables are reloaded and the tree is
					// rebuilt, so the tree matches the database again.
					if (!DataCache.UpdateForDelete())
					{
						DataCache.FillTable("FOLDER", true);
						DataCache.FillTable("PRODUCT", true);
						DataCache.FillTable("PROCESS", true);
						DataCache.FillTable("RECIPE", true);
						DataCache.FillTable("RECIPEDETAIL", true);
						refreshTreeView(true);
					}
				}
			}
		}

		/// <summary>
		/// Requires a selected node. Callers read the result's Tag as a folder id unless the result
		/// is at level 0.
		/// </summary>
		private TreeNode GetParentNode()
		{
			// Returns the group, or the level-0 section node, that a new item goes into. A root
			// section or a group is used as is; a product or an index-10 node under a group yields
			// its parent; a recipe, or the placeholder under a product, yields its grandparent.
			TreeNode parentNode = treeView.SelectedNode;
			if (treeView.SelectedNode.Level > 0)
			{
				if (treeView.SelectedNode.ImageIndex < 3)
				{
					parentNode = treeView.SelectedNode;
				}
				else if (treeView.SelectedNode.ImageIndex < 6 || treeView.SelectedNode.ImageIndex == 10 && treeView.SelectedNode.Parent.ImageIndex < 3)
				{
					parentNode = treeView.SelectedNode.Parent;
				}
				else if (treeView.SelectedNode.ImageIndex == 6 || treeView.SelectedNode.ImageIndex == 7)
				{
					parentNode = treeView.SelectedNode.Parent.Parent;
				}
				else
				{
					parentNode = treeView.SelectedNode.Parent.Parent;
				}
			}
			return parentNode;
		}

		private void addIngrButton_Click(object sender, EventArgs e)
		{
			AddNewIngredient();
		}

		private void addProductButton_Click(object sender, EventArgs e)
		{
			AddNewProduct();
		}

		private void addSemiButton_Click(object sender, EventArgs e)
		{
			AddNewSemi();
		}

		private void addRecipeButton_Click(object sender, EventArgs e)
		{
			AddNewRecipe();
		}

		/// <summary>
		/// Adds a recipe under the selected product, or under the product that owns the selected
		/// recipe or index-10 node. The new row gets the current time, the product id, and
		/// IsDefault true only when DataCache.GetDefaultRecipe returns null for this product and
		/// the default organization. It does not ask CanClose itself: AddNewRecipe does, and
		/// productItemView_AcceptChanges calls it right after a save.
		/// </summary>
		private bool AddRecipe()
		{
			TreeNode parentNode = treeView.SelectedNode;
			if (treeView.SelectedNode.ImageIndex == 6 || treeView.SelectedNode.ImageIndex == 7 || treeView.SelectedNode.ImageIndex == 10)
			{
				parentNode = treeView.SelectedNode.Parent;
			}
			// parentNode must be a product node with an int Tag; add recipe is only enabled where
			// UpdateButtonState allows that.
			int productId = (int)parentNode.Tag;
			parentNode.Expand();
			if (recipeItemView.AddNew())
			{
				DataRow recipeRow = (recipeItemView.BindingSource.Current as DataRowView).Row;
				TreeNode newNode = treeView.AddRecipeNode(parentNode, (int)recipeRow["Id"]);
				recipeRow["RecipeDate"] = DateTime.Now;
				recipeRow["ProductId"] = productId;
				recipeRow["IsDefault"] = (DataCache.GetDefaultRecipe(productId, (int)DataCache.GetDefaultOrganization()["Id"]) == null);
				treeView.SelectedNode = newNode;
				// Switched off after the selection, because the new recipe is not saved yet.
				deleteNodeButton.Enabled = false;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Hides the lower right panel.
		/// </summary>
		private void closeButton_Click(object sender, EventArgs e)
		{
			rightSplit.Panel2Collapsed = true;
		}

		/// <summary>
		/// When checked, the search box is enabled and the lower right tree is filtered by its
		/// text; when unchecked, that tree is rebuilt in full with Init.
		/// </summary>
		private void searchButton_Click(object sender, EventArgs e)
		{
			searchTextBox.Enabled = searchButton.Checked;
			if (searchButton.Checked)
			{
				(rightSplit.Panel2.Controls[0] as MainTreeView).Search(searchTextBox.Text, false);
				searchTextBox.Focus();
				searchTextBox.SelectAll();
			}
			else
			{
				(rightSplit.Panel2.Controls[0] as MainTreeView).Init();
			}
		}

		/// <summary>
		/// Filters on every keystroke; unlike the main search, there is no timer here.
		/// </summary>
		private void searchTextBox_TextChanged(object sender, EventArgs e)
		{
			(rightSplit.Panel2.Controls[0] as MainTreeView).Search(searchTextBox.Text, false);
		}

		/// <summary>
		/// Lets the user pick a target folder in the selected item's section, then sets ParentId
		/// for folders or FolderId for products. The row is locked first and saved in one
		/// transaction. A failed save rolls back and restores the old value, and a failed lock
		/// changes nothing. Picking a root section, which has no Tag, gives id 0.
		/// </summary>
		private void moveButton_Click(object sender, EventArgs e)
		{
			if (currentItemView == null || currentItemView.CanClose())
			{
				SelectItemForm form = new SelectItemForm();
				form.TreeView.ShowIngredients = (treeView.SelectedNode.ImageIndex == 0 || treeView.SelectedNode.ImageIndex == 3);
				form.TreeView.ShowProducts = (treeView.SelectedNode.ImageIndex == 2 || treeView.SelectedNode.ImageIndex == 5);
				form.TreeView.ShowSemis = (treeView.SelectedNode.ImageIndex == 1 || treeView.SelectedNode.ImageIndex == 4);
				form.TreeView.ShowEmptyNodes = false;
				form.InitialPath = lastFolderPath;
				form.TreeView.Init();

				if (form.ShowDialog(DialogOwner.For(this)) == DialogResult.OK)
				{
					// The path is saved before the check, so the next dialog opens here. In the
					// check below, the trailing space lets a key at the end of the path match, and
					// the spaces on both sides keep f1 from matching f12.
					lastFolderPath = form.TreeView.GetNodePath(form.TreeView.SelectedNode);
					// The target path holds the key "f" + id of a moved group when the target is
					// that group or lies inside it. Such a move is refused.
					if (treeView.SelectedNode.ImageIndex < 3 && (lastFolderPath + " ").Contains(" f" + treeView.SelectedNode.Tag.ToString() + " "))
					{
						MessageBox.Show(DialogOwner.For(this), "Нельзя перенести группу в дочернюю или саму в себя.");
					}
					else
					{
						// Opened here and ended in each branch below, by commit or rollback.
						FbTransaction tran = DataCache.BeginTransaction();
						int folderId = 0;
						if (form.TreeView.SelectedNode.Tag != null)
						{
							folderId = (int)form.TreeView.SelectedNode.Tag;
						}
						if (treeView.SelectedNode.ImageIndex < 3)
						{
							DataRow folderRow = DataCache.GetRowById("Folder", (int)treeView.SelectedNode.Tag);
							// If LockRow fails, the transaction is rolled back and the cached row
							// is left unchanged.
							if (DataCache.LockRow(tran, "FOLDER", (int)folderRow["ID"]))
							{
								folderRow["ParentId"] = folderId;
								if (DataCache.UpdateTable("Folder", tran))
								{
									DataCache.CommitTransaction(tran);
								}
								else
								{
									DataCache.RollbackTransaction(tran);
									// RejectChanges puts the old ParentId back into the cached
									// row.
									folderRow.RejectChanges();
								}
							}
							else
							{
								DataCache.RollbackTransaction(tran);
							}
						}
						else
						{
							DataRow productRow = DataCache.GetRowById("Product", (int)treeView.SelectedNode.Tag);
							if (DataCache.LockRow(tran, "PRODUCT", (int)productRow["ID"]))
							{
								productRow["FolderId"] = folderId;
								if (DataCache.UpdateTable("Product", tran))
								{
									DataCache.CommitTransaction(tran);
								}
								else
								{
									DataCache.RollbackTransaction(tran);
									productRow.RejectChanges();
								}
							}
							else
							{
								DataCache.RollbackTransaction(tran);
							}
						}

                        // Rebuild the old parent's children and select a neighbour of the moved node.
                        TreeNode movedNode = treeView.SelectedNode;
                        TreeNode oldParentNode = movedNode.Parent;
                        // The neighbour is remembered by Name, the node key, because collapsing
                        // and expanding the old parent can recreate its child nodes, leaving old
                        // references stale. The lookup below finds it by key.
                        string siblingName = movedNode.NextNode != null ? movedNode.NextNode.Name : (movedNode.PrevNode != null ? movedNode.PrevNode.Name : null);
                        oldParentNode.Collapse();
                        oldParentNode.Expand();
                        TreeNode selectNode = null;
                        if (!string.IsNullOrEmpty(siblingName) && oldParentNode.Nodes.ContainsKey(siblingName))
                        {
                            selectNode = oldParentNode.Nodes[siblingName];
                        }
                        else if (oldParentNode.Nodes.Count > 0)
                        {
                            selectNode = oldParentNode.Nodes[0];
                        }
                        // If the old parent has no children left, the old parent itself is
                        // selected.
                        treeView.SelectedNode = selectNode ?? oldParentNode;
					}
				}
				// The form is created without using, so it is disposed here.
				form.Dispose();
			}
		}

		public ToolStripTextBox SearchTextBox
		{
			get
			{
				return searchTextBox;
			}
		}

		private void leftSplit_Panel2_Paint(object sender, PaintEventArgs e)
		{
			// With no image loaded, the panel is left blank.
			if (image != null)
			{
				Rectangle bounds;
				// The panel, not the clip region: a partial repaint draws its part of the same picture.
				Rectangle area = ((Control)sender).ClientRectangle;
				// Fits the picture into the panel while keeping its aspect ratio, centred
				// on the free axis. Example: a 400x200 image in a 300x300 area gives 0.5 <= 1, so
				// width 300, height 200*300/400 = 150, Y = (300-150)/2 = 75. Multiplying before
				// dividing keeps the integer result exact enough.
				if ((double)image.Height / (double)image.Width <= (double)area.Height / (double)area.Width)
				{
					bounds = new Rectangle(0, 0, area.Width, image.Height * area.Width / image.Width);
					bounds.Y = (area.Height - bounds.Height) / 2;
				}
				else
				{
					// Otherwise the height fills the area and the width shrinks. Example: a
					// 200x400 image in a 300x300 area gives width 200*300/400 = 150 and X =
					// (300-150)/2 = 75.
					bounds = new Rectangle(0, 0, image.Width * area.Height / image.Height, area.Height);
					bounds.X = (area.Width - bounds.Width) / 2;
				}
				e.Graphics.DrawImage(image, bounds);
			}
		}

		private void calcButton_Click(object sender, EventArgs e)
		{
			// Starts the Windows calculator as a separate process.
			Process.Start("calc.exe");
		}

		private void mainSearchTextBox_TextChanged(object sender, EventArgs e)
		{
			// Restarting the timer on every change means only a pause of MainSearchDelay
			// milliseconds triggers a search. Typing three letters quickly runs one search, not
			// three.
			searchTimer.Stop();
			searchTimer.Start();
		}

		private void searchTimer_Tick(object sender, EventArgs e)
		{
			// Stopped first, so each pause fires once.
			searchTimer.Stop();
			refreshTreeView();
		}

		private void refreshTreeView()
		{
			refreshTreeView(false);
		}

		/// <summary>
		/// With at least MinSearchLength trimmed characters, the tree switches to search results
		/// and selects the first root. With fewer, the full tree is rebuilt only when forced or
		/// when leaving search mode, then expanded and reselected at LastNodePath, or at the first
		/// root if that path is gone. Example: " a " trims to "a", length 1, so a timer tick in
		/// normal mode does nothing.
		/// </summary>
		private void refreshTreeView(bool force)
		{
			string searchText = mainSearchTextBox.Text.Trim();
			if (searchText.Length >= MinSearchLength)
			{
				// The current view is hidden before the rebuild. The selection that follows raises
				// treeView_AfterSelect, which shows the matching view again.
				if (currentItemView != null)
				{
					currentItemView.Visible = false;
				}
				treeView.Search(searchText, false);
				treeView.SelectedNode = treeView.Nodes[0];
			}
			else if (force || treeView.SearchMode)
			{
				if (currentItemView != null)
				{
					currentItemView.Visible = false;
				}
				treeView.Init();
				treeView.Nodes[0].Expand();
				treeView.Nodes[1].Expand();
				treeView.Nodes[2].Expand();
				TreeNode node = treeView.GetNodeByPath(treeView.LastNodePath);
				treeView.SelectedNode = node != null ? node : treeView.Nodes[0];
				treeView.SelectedNode.EnsureVisible();
			}
		}

		private void clearButton_Click(object sender, EventArgs e)
		{
			// Clearing the text raises TextChanged, so the debounced refresh brings back the full
			// tree.
			mainSearchTextBox.Text = string.Empty;
		}

		private void refreshButton_Click(object sender, EventArgs e)
		{
			// Reloads six tables from the database, starting with ORGANIZATION, then rebuilds the
			// tree with force so it is rebuilt even outside search mode.
			DataCache.FillTable("ORGANIZATION", true);
			DataCache.FillTable("FOLDER", true);
			DataCache.FillTable("PRODUCT", true);
			DataCache.FillTable("PROCESS", true);
			DataCache.FillTable("RECIPE", true);
			DataCache.FillTable("RECIPEDETAIL", true);
			refreshTreeView(true);
		}

		private bool conceptChangeIgnore;

		/// <summary>
		/// The list is reloaded each time it drops down and keeps the selected concept Id. With
		/// nothing selected, Id 0 is used, and no item is selected unless a concept has Id 0.
		/// </summary>
		private void conceptComboBox_DropDown(object sender, EventArgs e)
		{
			conceptChangeIgnore = true;
			int conceptId = conceptComboBox.SelectedItem != null ?
				((KeyValuePair<string, int>)conceptComboBox.SelectedItem).Value : 0;
			conceptComboBox.Items.Clear();
			fillConceptComboBox(conceptId);
			conceptChangeIgnore = false;
		}

		/// <summary>
		/// Adds one name/Id pair per CONCEPT row in table order and selects the item whose Id
		/// matches; conceptIndex tracks the position of the item just added.
		/// </summary>
		private void fillConceptComboBox(int conceptId)
		{
			int conceptIndex = 0;
			foreach (DataRow conceptRow in DataCache.MainDataSet.CONCEPT)
			{
				conceptComboBox.Items.Add(new KeyValuePair<string, int>(
					conceptRow["Name"].ToString(), (int)conceptRow["Id"]));
				if (conceptId == (int)conceptRow["Id"])
				{
					conceptComboBox.SelectedIndex = conceptIndex;
				}
				conceptIndex++;
			}
		}

		private void conceptComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Chooses what to copy from the image index: folders 0-2, products 3-5 (product type =
		/// index minus 3), and recipes 6 and 7. Untagged nodes and a refused close do nothing.
		/// </summary>
		private void copyToolStripButton_Click(object sender, EventArgs e)
		{
			if (currentItemView != null && !currentItemView.CanClose())
			{
				return;
			}
			if (treeView.SelectedNode == null || treeView.SelectedNode.Tag == null)
			{
				return;
			}

			int imageIndex = treeView.SelectedNode.ImageIndex;
			if (imageIndex >= 0 && imageIndex <= 2)
			{
				int folderId = (int)treeView.SelectedNode.Tag;
				CopyFolder(folderId, imageIndex);
				return;
			}

			if (imageIndex >= 3 && imageIndex <= 5)
			{
				int productId = (int)treeView.SelectedNode.Tag;
				int productType = imageIndex - 3;
				CopyProduct(productId, productType);
				return;
			}

			if (imageIndex == 6 || imageIndex == 7)
			{
				int recipeId = (int)treeView.SelectedNode.Tag;
				CopyRecipe(recipeId);
				return;
			}
		}

		/// <summary>
		/// Copies only the folder row, not its contents. The copy gets a new Id and keeps the other
		/// copied columns, such as its parent and name. It is saved alone in its own transaction,
		/// and its node is placed right after the source. On failure, all pending changes in the
		/// data set are rejected.
		/// </summary>
		private void CopyFolder(int folderId, int productType)
		{
			DataRow sourceFolder = DataCache.GetRowById("FOLDER", folderId);
			if (sourceFolder == null)
			{
				return;
			}

			int newId = DataCache.GenerateId("Folder");
			// A negative id from GenerateId means no id could be obtained.
			if (newId < 0)
			{
				MessageBox.Show(DialogOwner.For(this), "Не удалось получить новый идентификатор.");
				return;
			}

			DataRow newFolder;
			try
			{
				newFolder = CopyTableRow(sourceFolder, DataCache.MainDataSet.Tables["FOLDER"], newId, null, 0);
			}
			catch (Exception exc)
			{
				DataCache.MainDataSet.RejectChanges();
				MessageBox.Show(DialogOwner.For(this), "Не удалось скопировать группу: " + exc.Message);
				return;
			}

			FbTransaction tran = DataCache.BeginTransaction();
			if (DataCache.UpdateTable("Folder", tran))
			{
				DataCache.CommitTransaction(tran);
			}
			else
			{
				DataCache.RollbackTransaction(tran);
				DataCache.MainDataSet.RejectChanges();
				MessageBox.Show(DialogOwner.For(this), "Не удалось сохранить копию группы.");
				return;
			}

			TreeNode sourceNode = treeView.SelectedNode;
			TreeNode parentNode = sourceNode.Parent;
			if (parentNode == null)
			{
				return;
			}

			TreeNode newNode = treeView.AddFolderNode(parentNode, productType, newId);
			newNode.Text = newFolder["Name"].ToString();
			MoveNodeAfter(newNode, sourceNode);
			treeView.SelectedNode = newNode;
		}

		/// <summary>
		/// Copies a product and its dependants in memory, then saves the touched tables in one
		/// transaction in this order: Product, Process, Recipe, RecipeDetail. Ingredients and semis
		/// bring their PROCESS rows. Semis and dishes bring one recipe, the newest default one by
		/// RecipeDate, with its detail lines. Any exception while copying rejects all pending
		/// changes in the data set.
		/// </summary>
		private void CopyProduct(int productId, int productType)
		{
			DataRow sourceProduct = DataCache.GetRowById("PRODUCT", productId);
			if (sourceProduct == null)
			{
				return;
			}

			int newId = DataCache.GenerateId("Product");
			if (newId < 0)
			{
				MessageBox.Show(DialogOwner.For(this), "Не удалось получить новый идентификатор.");
				return;
			}

			DataTable productTable = DataCache.MainDataSet.Tables["PRODUCT"];
			DataRow newProduct;
			// A table is added to this list only when rows were actually copied into it, so
			// UpdateTable runs only where needed.
			List<string> tables = new List<string> { "Product" };
			DataRow newRecipe = null;
			DataRow sourceRecipeRow = null;
			try
			{
				newProduct = CopyTableRow(sourceProduct, productTable, newId, null, 0);

				// Example: a semi (type 1) copies both its processes and its default recipe; a
				// dish copies only the recipe.
				bool copiesProcess = (productType == 0 || productType == 1);
				bool copiesRecipe = (productType == 1 || productType == 2);

				if (copiesProcess)
				{
					DataTable processTable = DataCache.MainDataSet.Tables["PROCESS"];
					DataRow[] sourceProcesses = processTable.Select("ProductId=" + productId.ToString());
					if (sourceProcesses.Length > 0)
					{
						tables.Add("Process");
					}
					foreach (DataRow sourceProcess in sourceProcesses)
					{
						int newProcessId = DataCache.GenerateId("Process");
						if (newProcessId < 0)
						{
							throw new Exception("Не удалось получить идентификатор для PROCESS.");
						}
						CopyTableRow(sourceProcess, processTable, newProcessId, "ProductId", newId);
					}
				}

				if (copiesRecipe)
				{
					DataTable recipeTable = DataCache.MainDataSet.Tables["RECIPE"];
					// Sorted by date descending, so recipeView[0] is the newest default recipe of
					// the source product.
					DataView recipeView = new DataView(recipeTable,
						"ProductId=" + productId.ToString() + " and IsDefault=1",
						"RecipeDate desc",
						DataViewRowState.CurrentRows);
					if (recipeView.Count > 0)
					{
						sourceRecipeRow = recipeView[0].Row;
						int newRecipeId = DataCache.GenerateId("Recipe");
						if (newRecipeId < 0)
						{
							throw new Exception("Не удалось получить идентификатор для RECIPE.");
						}
						newRecipe = CopyTableRow(sourceRecipeRow, recipeTable, newRecipeId, "ProductId", newId);
						// The copied recipe gets a new number, today's date and the default
						// organization, and becomes the default.
						ApplyCopiedRecipeSettings(newRecipe);
						tables.Add("Recipe");

						DataTable detailTable = DataCache.MainDataSet.Tables["RECIPEDETAIL"];
						// Detail lines are selected by the source recipe's Id and re-pointed to
						// the new recipe through the foreign key.
						DataRow[] sourceDetails = detailTable.Select("RecipeId=" + (int)sourceRecipeRow["Id"]);
						if (sourceDetails.Length > 0)
						{
							tables.Add("RecipeDetail");
						}
						foreach (DataRow sourceDetail in sourceDetails)
						{
							int newDetailId = DataCache.GenerateId("RecipeDetail");
							if (newDetailId < 0)
							{
								throw new Exception("Не удалось получить идентификатор для RECIPEDETAIL.");
							}
							CopyTableRow(sourceDetail, detailTable, newDetailId, "RecipeId", newRecipeId);
						}
					}
				}
			}
			catch (Exception exc)
			{
				DataCache.MainDataSet.RejectChanges();
				MessageBox.Show(DialogOwner.For(this), "Не удалось скопировать запись: " + exc.Message);
				return;
			}

			FbTransaction tran = DataCache.BeginTransaction();
			bool tablesUpdated = true;
			foreach (string tableName in tables)
			{
				// Stops at the first table that fails; the rollback below also rejects the rows
				// still pending in memory.
				tablesUpdated = DataCache.UpdateTable(tableName, tran);
				if (!tablesUpdated)
				{
					break;
				}
			}
			if (tablesUpdated)
			{
				DataCache.CommitTransaction(tran);
			}
			else
			{
				DataCache.RollbackTransaction(tran);
				DataCache.MainDataSet.RejectChanges();
				MessageBox.Show(DialogOwner.For(this), "Не удалось сохранить копию продукта.");
				return;
			}

			if (newRecipe != null)
			{
				// The picture is copied separately, once the rows exist in the database.
				DataCache.CopyImage((int)sourceRecipeRow["Id"], (int)newRecipe["Id"]);
			}

			TreeNode sourceNode = treeView.SelectedNode;
			TreeNode parentNode = sourceNode.Parent;
			System.Windows.Forms.TreeNodeCollection parentCollection;
			// A source node without a parent puts the copy among the tree's root nodes.
			if (parentNode != null)
			{
				parentNode.Expand();
				parentCollection = parentNode.Nodes;
			}
			else
			{
				parentCollection = treeView.Nodes;
			}

			TreeNode newNode = treeView.AddProductNode(parentCollection, productType, newId);
			// In search mode the caption is built the way search results show it.
			newNode.Text = treeView.SearchMode ? treeView.GetSearchNodeText(newProduct) : newProduct["Name"].ToString();

			if (newRecipe != null)
			{
				// The recipe node caption matches recipeItemView_AcceptChanges; an unknown
				// organization leaves the name empty.
				DataRow organizationRow = DataCache.GetRowById("ORGANIZATION", (int)newRecipe["ORGANIZATIONID"]);
				TreeNode recipeNode = treeView.AddRecipeNode(newNode, (int)newRecipe["Id"]);
				recipeNode.Text = "№ " + newRecipe["Number"].ToString() + " от " + ((DateTime)newRecipe["RecipeDate"]).ToShortDateString() + " " + (organizationRow != null ? organizationRow["NAME"].ToString() : string.Empty);
				int imageIndex = (short)newRecipe["ISDEFAULT"] == 1 ? 7 : 6;
				recipeNode.ImageIndex = imageIndex;
				recipeNode.SelectedImageIndex = imageIndex;
			}

			MoveNodeAfter(newNode, sourceNode);
			treeView.SelectedNode = newNode;
		}

		/// <summary>
		/// Copies one recipe and its detail lines under the same product. ApplyCopiedRecipeSettings
		/// gives it a new number, today's date and the default organization, and marks it default,
		/// which clears the mark on other defaults for that product and organization. After saving,
		/// the icons of the sibling recipes are re-read from their rows, so a former default shows
		/// as plain.
		/// </summary>
		private void CopyRecipe(int recipeId)
		{
			DataRow sourceRecipe = DataCache.GetRowById("RECIPE", recipeId);
			if (sourceRecipe == null)
			{
				return;
			}

			int newId = DataCache.GenerateId("Recipe");
			if (newId < 0)
			{
				MessageBox.Show(DialogOwner.For(this), "Не удалось получить новый идентификатор.");
				return;
			}

			DataTable recipeTable = DataCache.MainDataSet.Tables["RECIPE"];
			DataRow newRecipe;
			List<string> tables = new List<string> { "Recipe" };
			try
			{
				newRecipe = CopyTableRow(sourceRecipe, recipeTable, newId, null, 0);
				ApplyCopiedRecipeSettings(newRecipe);

				DataTable detailTable = DataCache.MainDataSet.Tables["RECIPEDETAIL"];
				DataRow[] sourceDetails = detailTable.Select("RecipeId=" + recipeId.ToString());
				if (sourceDetails.Length > 0)
				{
					tables.Add("RecipeDetail");
				}
				foreach (DataRow sourceDetail in sourceDetails)
				{
					int newDetailId = DataCache.GenerateId("RecipeDetail");
					if (newDetailId < 0)
					{
						throw new Exception("Не удалось получить идентификатор для RECIPEDETAIL.");
					}
					CopyTableRow(sourceDetail, detailTable, newDetailId, "RecipeId", newId);
				}
			}
			catch (Exception exc)
			{
				DataCache.MainDataSet.RejectChanges();
				MessageBox.Show(DialogOwner.For(this), "Не удалось скопировать рецептуру: " + exc.Message);
				return;
			}

			FbTransaction tran = DataCache.BeginTransaction();
			bool tablesUpdated = true;
			foreach (string tableName in tables)
			{
				tablesUpdated = DataCache.UpdateTable(tableName, tran);
				if (!tablesUpdated)
				{
					break;
				}
			}
			if (tablesUpdated)
			{
				DataCache.CommitTransaction(tran);
			}
			else
			{
				DataCache.RollbackTransaction(tran);
				DataCache.MainDataSet.RejectChanges();
				MessageBox.Show(DialogOwner.For(this), "Не удалось сохранить копию рецептуры.");
				return;
			}

			DataCache.CopyImage(recipeId, newId);

			TreeNode sourceNode = treeView.SelectedNode;
			TreeNode parentNode = sourceNode.Parent;
			if (parentNode == null)
			{
				return;
			}

			// Sibling icons are reset from the rows, because ApplyCopiedRecipeSettings may have
			// cleared IsDefault on one of them.
			foreach (TreeNode node in parentNode.Nodes)
			{
				if (node.Tag != null && (node.ImageIndex == 6 || node.ImageIndex == 7))
				{
					DataRow rowRecipe = DataCache.GetRowById("RECIPE", (int)node.Tag);
					if (rowRecipe != null)
					{
						// The is-short test also covers DBNull, which then counts as not default.
						int recipeImageIndex = rowRecipe["ISDEFAULT"] is short && (short)rowRecipe["ISDEFAULT"] == 1 ? 7 : 6;
						node.ImageIndex = recipeImageIndex;
						node.SelectedImageIndex = recipeImageIndex;
					}
				}
			}

			DataRow organizationRow = DataCache.GetRowById("ORGANIZATION", (int)newRecipe["ORGANIZATIONID"]);
			TreeNode newNode = treeView.AddRecipeNode(parentNode, newId);
			newNode.Text = "№ " + newRecipe["Number"].ToString() + " от " + ((DateTime)newRecipe["RecipeDate"]).ToShortDateString() + " " + (organizationRow != null ? organizationRow["NAME"].ToString() : string.Empty);
			int imageIndex = (short)newRecipe["ISDEFAULT"] == 1 ? 7 : 6;
			newNode.ImageIndex = imageIndex;
			newNode.SelectedImageIndex = imageIndex;

			MoveNodeAfter(newNode, sourceNode);
			treeView.SelectedNode = newNode;
		}

		/// <summary>
		/// Moves a node to just after afterNode under the same parent; different parents or the
		/// same node do nothing. Example: node at 1 and afterNode at 3 give newIndex 4, which
		/// becomes 3 because removing the node shifts the later nodes up. The node lands right
		/// after afterNode, now at 2.
		/// </summary>
		private void MoveNodeAfter(TreeNode node, TreeNode afterNode)
		{
			if (node == null || afterNode == null || object.ReferenceEquals(node, afterNode))
			{
				return;
			}
			if (!object.ReferenceEquals(node.Parent, afterNode.Parent))
			{
				return;
			}
			TreeNodeCollection nodes = node.Parent != null ? node.Parent.Nodes : treeView.Nodes;
			int newIndex = afterNode.Index + 1;
			if (node.Index == newIndex)
			{
				return;
			}
			if (node.Index < newIndex)
			{
				newIndex--;
			}
			node.Remove();
			nodes.Insert(newIndex, node);
		}

		/// <summary>
		/// Gives a copied recipe the next recipe number, today's date and, if one exists, the
		/// default organization. It then makes it the only default among cached recipes of the same
		/// product and organization.
		/// </summary>
		private void ApplyCopiedRecipeSettings(DataRow newRecipe)
		{
			newRecipe["Number"] = DataCache.GetNextRecipeNumber();
			newRecipe["RecipeDate"] = DateTime.Today;

			DataRow defaultOrganization = DataCache.GetDefaultOrganization();
			if (defaultOrganization != null)
			{
				newRecipe["OrganizationId"] = (int)defaultOrganization["Id"];
			}

			// If either value is DBNull, the filter cannot be built, so no other recipe loses its
			// default mark.
			if (newRecipe["ProductId"] != DBNull.Value && newRecipe["OrganizationId"] != DBNull.Value)
			{
				string filter = "ProductId=" + newRecipe["ProductId"] + " and OrganizationId=" + newRecipe["OrganizationId"] +
					" and IsDefault=1";
				DataRow[] recipes = DataCache.MainDataSet.RECIPE.Select(filter);
				foreach (DataRow recipe in recipes)
				{
					if (!object.ReferenceEquals(recipe, newRecipe))
					{
						// Written as short to match how ISDEFAULT is read elsewhere.
						recipe["IsDefault"] = (short)0;
					}
				}
			}

			newRecipe["IsDefault"] = (short)1;
		}

		/// <summary>
		/// Copies every writable, non-computed column except ID, UID, CDATE, UDATE and the given
		/// foreign key, with names compared case-insensitively. It then sets the new Id, lets
		/// DataCache.EnsureUid fill the UID, sets the foreign key if one is given, stamps both
		/// dates with now, and adds the row. Rows.Add can throw, for example on a constraint, and
		/// callers catch that.
		/// </summary>
		private DataRow CopyTableRow(DataRow sourceRow, DataTable table, int newId, string fkColumnName, int fkValue)
		{
			DataRow newRow = table.NewRow();
			foreach (DataColumn column in table.Columns)
			{
				string name = column.ColumnName.ToUpper();
				if (name == "ID" || name == "UID" || name == "CDATE" || name == "UDATE")
				{
					continue;
				}
				if (column.ReadOnly || !string.IsNullOrEmpty(column.Expression))
				{
					continue;
				}
				if (fkColumnName != null && string.Equals(column.ColumnName, fkColumnName, StringComparison.OrdinalIgnoreCase))
				{
					continue;
				}
				newRow[column] = sourceRow[column];
			}

			newRow["Id"] = newId;
			DataCache.EnsureUid(newRow);
			if (fkColumnName != null)
			{
				newRow[fkColumnName] = fkValue;
			}

			if (table.Columns.Contains("Cdate"))
			{
				newRow["Cdate"] = DateTime.Now;
			}
			if (table.Columns.Contains("Udate"))
			{
				newRow["Udate"] = DateTime.Now;
			}

			table.Rows.Add(newRow);
			return newRow;
		}

		#region Код формы

		/// <summary>
		/// Disposes the designer component container along with the control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the split containers, the toolbar, the search strip and the lower right strip;
		/// the constructor adds the tree, the views and the start panel afterwards. The order of
		/// toolStrip items set here is the order createTreeContextMenu copies into the context
		/// menu. The Suspend/Resume calls batch the layout until all controls are added.
		/// </summary>
		private void InitializeComponent()
		{
			mainSplit = new SplitContainer();
			leftSplit = new SplitContainer();
			toolStrip = new ToolStrip();
			addFolderButton = new ToolStripButton();
			addIngrButton = new ToolStripButton();
			addProductButton = new ToolStripButton();
			addSemiButton = new ToolStripButton();
			addRecipeButton = new ToolStripButton();
			toolStripSeparator1 = new ToolStripSeparator();
			deleteNodeButton = new ToolStripButton();
			toolStripSeparator2 = new ToolStripSeparator();
			moveButton = new ToolStripButton();
			calcButton = new ToolStripButton();
			copyToolStripButton = new ToolStripButton();
			searchStrip = new ToolStrip();
			searchLabel = new ToolStripLabel();
			mainSearchTextBox = new ToolStripTextBox();
			clearButton = new ToolStripButton();
			conceptComboBox = new ToolStripComboBox();
			refreshButton = new ToolStripButton();
			rightSplit = new SplitContainer();
			rightToolStrip = new ToolStrip();
			closeButton = new ToolStripButton();
			searchButton = new ToolStripButton();
			searchTextBox = new ToolStripTextBox();
			((ISupportInitialize)mainSplit).BeginInit();
			mainSplit.Panel1.SuspendLayout();
			mainSplit.Panel2.SuspendLayout();
			mainSplit.SuspendLayout();
			((ISupportInitialize)leftSplit).BeginInit();
			leftSplit.SuspendLayout();
			toolStrip.SuspendLayout();
			searchStrip.SuspendLayout();
			((ISupportInitialize)rightSplit).BeginInit();
			rightSplit.Panel2.SuspendLayout();
			rightSplit.SuspendLayout();
			rightToolStrip.SuspendLayout();
			SuspendLayout();
			// 
			// mainSplit
			// 
			mainSplit.Dock = DockStyle.Fill;
			mainSplit.Location = new Point(0, 0);
			mainSplit.Margin = new Padding(4);
			mainSplit.Name = "mainSplit";
			// 
			// mainSplit.Panel1
			// 
			mainSplit.Panel1.Controls.Add(leftSplit);
			mainSplit.Panel1.Controls.Add(toolStrip);
			mainSplit.Panel1.Controls.Add(searchStrip);
			// 
			// mainSplit.Panel2
			// 
			mainSplit.Panel2.Controls.Add(rightSplit);
			mainSplit.Size = new Size(983, 470);
			mainSplit.SplitterDistance = 305;
			mainSplit.SplitterWidth = 5;
			mainSplit.TabIndex = 2;
			// 
			// leftSplit
			// 
			leftSplit.Dock = DockStyle.Fill;
			leftSplit.Location = new Point(0, 54);
			leftSplit.Margin = new Padding(4);
			leftSplit.Name = "leftSplit";
			leftSplit.Orientation = Orientation.Horizontal;
			// 
			// leftSplit.Panel2
			// 
			leftSplit.Panel2.Paint += new PaintEventHandler(leftSplit_Panel2_Paint);
			leftSplit.Size = new Size(305, 416);
			leftSplit.SplitterDistance = 290;
			leftSplit.SplitterWidth = 5;
			leftSplit.TabIndex = 1;
			// 
			// toolStrip
			// 
			toolStrip.ImageScalingSize = new Size(20, 20);
			toolStrip.Items.AddRange(new ToolStripItem[] { addFolderButton, addIngrButton, addProductButton, addSemiButton, addRecipeButton, toolStripSeparator1, deleteNodeButton, toolStripSeparator2, moveButton, calcButton, copyToolStripButton });
			toolStrip.Location = new Point(0, 29);
			toolStrip.Name = "toolStrip";
			toolStrip.Size = new System.Drawing.Size(305, 25);
			toolStrip.TabIndex = 0;
			toolStrip.Text = "toolStrip1";
			// 
			// addFolderButton
			// 
			addFolderButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			addFolderButton.ImageTransparentColor = Color.Magenta;
			addFolderButton.Name = "addFolderButton";
			addFolderButton.Size = new Size(29, 22);
			addFolderButton.Text = "Создать новую группу";
			addFolderButton.Click += new EventHandler(addFolderButton_Click);
			// 
			// addIngrButton
			// 
			addIngrButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			addIngrButton.ImageTransparentColor = Color.Magenta;
			addIngrButton.Name = "addIngrButton";
			addIngrButton.Size = new Size(29, 22);
			addIngrButton.Text = "Создать новый ингредиент";
			addIngrButton.Click += new EventHandler(addIngrButton_Click);
			// 
			// addProductButton
			// 
			addProductButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			addProductButton.ImageTransparentColor = Color.Magenta;
			addProductButton.Name = "addProductButton";
			addProductButton.Size = new Size(29, 22);
			addProductButton.Text = "Создать новое блюдо";
			addProductButton.Click += new EventHandler(addProductButton_Click);
			// 
			// addSemiButton
			// 
			addSemiButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			addSemiButton.ImageTransparentColor = Color.Magenta;
			addSemiButton.Name = "addSemiButton";
			addSemiButton.Size = new Size(29, 22);
			addSemiButton.Text = "Создать новый полуфабрикат";
			addSemiButton.Click += new EventHandler(addSemiButton_Click);
			// 
			// addRecipeButton
			// 
			addRecipeButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			addRecipeButton.ImageTransparentColor = Color.Magenta;
			addRecipeButton.Name = "addRecipeButton";
			addRecipeButton.Size = new Size(29, 22);
			addRecipeButton.Text = "Создать новую рецептуру";
			addRecipeButton.Click += new EventHandler(addRecipeButton_Click);
			// 
			// toolStripSeparator1
			// 
			toolStripSeparator1.Name = "toolStripSeparator1";
			toolStripSeparator1.Size = new Size(6, 25);
			// 
			// deleteNodeButton
			// 
			deleteNodeButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			deleteNodeButton.ImageTransparentColor = Color.Magenta;
			deleteNodeButton.Name = "deleteNodeButton";
			deleteNodeButton.Size = new Size(29, 22);
			deleteNodeButton.Text = "Удалить элемент";
			deleteNodeButton.Click += new EventHandler(deleteNodeButton_Click);
			// 
			// toolStripSeparator2
			// 
			toolStripSeparator2.Name = "toolStripSeparator2";
			toolStripSeparator2.Size = new Size(6, 25);
			// 
			// moveButton
			// 
			moveButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			moveButton.ImageTransparentColor = Color.Magenta;
			moveButton.Name = "moveButton";
			moveButton.Size = new Size(29, 22);
			moveButton.Text = "Перенести в другую группу";
			moveButton.Click += new EventHandler(moveButton_Click);
			// 
			// calcButton
			// 
			calcButton.Alignment = ToolStripItemAlignment.Right;
			calcButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			calcButton.ImageTransparentColor = Color.Magenta;
			calcButton.Name = "calcButton";
			calcButton.Size = new Size(29, 22);
			calcButton.Text = "Открыть калькулятор";
			calcButton.Click += new EventHandler(calcButton_Click);
			// 
			// copyToolStripButton
			// 
			copyToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			copyToolStripButton.ImageTransparentColor = Color.Magenta;
			copyToolStripButton.Name = "copyToolStripButton";
			copyToolStripButton.Size = new Size(29, 22);
			copyToolStripButton.Text = "Копировать";
			copyToolStripButton.Click += new EventHandler(copyToolStripButton_Click);
			// 
			// searchStrip
			// 
			searchStrip.ImageScalingSize = new Size(20, 20);
			searchStrip.Items.AddRange(new ToolStripItem[] { searchLabel, mainSearchTextBox, clearButton, conceptComboBox, refreshButton });
			searchStrip.Location = new Point(0, 0);
			searchStrip.Name = "searchStrip";
			searchStrip.Size = new Size(305, 29);
			searchStrip.TabIndex = 2;
			searchStrip.Text = "toolStrip1";
			// 
			// searchLabel
			// 
			searchLabel.Name = "searchLabel";
			searchLabel.Size = new Size(52, 26);
			searchLabel.Text = "Поиск";
			// 
			// mainSearchTextBox
			// 
			mainSearchTextBox.BackColor = SystemColors.Window;
			mainSearchTextBox.BorderStyle = BorderStyle.FixedSingle;
			mainSearchTextBox.Font = new Font("Segoe UI", 9F);
			mainSearchTextBox.Margin = new Padding(1);
			mainSearchTextBox.Name = "mainSearchTextBox";
			mainSearchTextBox.Padding = new Padding(1);
			mainSearchTextBox.Size = new Size(120, 27);
			mainSearchTextBox.TextChanged += new EventHandler(mainSearchTextBox_TextChanged);
			// 
			// clearButton
			// 
			clearButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			clearButton.Name = "clearButton";
			clearButton.Size = new Size(29, 26);
			clearButton.Text = "Очистить";
			clearButton.Click += new EventHandler(clearButton_Click);
			// 
			// conceptComboBox
			// 
			conceptComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			conceptComboBox.Name = "conceptComboBox";
			conceptComboBox.Size = new Size(90, 28);
			conceptComboBox.Visible = false;
			conceptComboBox.DropDown += new EventHandler(conceptComboBox_DropDown);
			conceptComboBox.SelectedIndexChanged += new EventHandler(conceptComboBox_SelectedIndexChanged);
			// 
			// refreshButton
			// 
			refreshButton.Alignment = ToolStripItemAlignment.Right;
			refreshButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			refreshButton.ImageTransparentColor = Color.Magenta;
			refreshButton.Name = "refreshButton";
			refreshButton.Size = new Size(29, 26);
			refreshButton.Text = "Обновить дерево свежими данными из базы";
			refreshButton.Click += new EventHandler(refreshButton_Click);
			// 
			// rightSplit
			// 
			rightSplit.Dock = DockStyle.Fill;
			rightSplit.Location = new Point(0, 0);
			rightSplit.Margin = new Padding(4);
			rightSplit.Name = "rightSplit";
			rightSplit.Orientation = Orientation.Horizontal;
			// 
			// rightSplit.Panel1
			// 
			rightSplit.Panel1.BackColor = SystemColors.Window;
			rightSplit.Panel1.ForeColor = SystemColors.ControlDarkDark;
			// 
			// rightSplit.Panel2
			// 
			rightSplit.Panel2.Controls.Add(rightToolStrip);
			rightSplit.Size = new Size(673, 470);
			rightSplit.SplitterDistance = 294;
			rightSplit.SplitterWidth = 5;
			rightSplit.TabIndex = 0;
			// 
			// rightToolStrip
			// 
			rightToolStrip.ImageScalingSize = new Size(20, 20);
			rightToolStrip.Items.AddRange(new ToolStripItem[] { closeButton, searchButton, searchTextBox });
			rightToolStrip.Location = new Point(0, 0);
			rightToolStrip.Name = "rightToolStrip";
			rightToolStrip.Size = new Size(673, 29);
			rightToolStrip.TabIndex = 0;
			rightToolStrip.TabStop = true;
			rightToolStrip.Text = "toolStrip1";
			// 
			// closeButton
			// 
			closeButton.Alignment = ToolStripItemAlignment.Right;
			closeButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			closeButton.ImageTransparentColor = Color.White;
			closeButton.Name = "closeButton";
			closeButton.Size = new Size(29, 26);
			closeButton.Text = "Закрыть";
			closeButton.Click += new EventHandler(closeButton_Click);
			// 
			// searchButton
			// 
			searchButton.Checked = true;
			searchButton.CheckOnClick = true;
			searchButton.CheckState = CheckState.Checked;
			searchButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			searchButton.ImageTransparentColor = Color.Magenta;
			searchButton.Name = "searchButton";
			searchButton.Size = new Size(29, 26);
			searchButton.Text = "Включить режим поиска";
			searchButton.Click += new EventHandler(searchButton_Click);
			// 
			// searchTextBox
			// 
			searchTextBox.Font = new Font("Segoe UI", 9F);
			searchTextBox.Margin = new Padding(1);
			searchTextBox.Name = "searchTextBox";
			searchTextBox.Padding = new Padding(1);
			searchTextBox.Size = new Size(125, 27);
			searchTextBox.TextChanged += new EventHandler(searchTextBox_TextChanged);
			// 
			// NomenControl
			// 
			AutoScaleDimensions = new SizeF(8F, 16F);
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = SystemColors.ControlLight;
			Controls.Add(mainSplit);
			Margin = new Padding(4);
			Name = "NomenControl";
			Size = new Size(983, 470);
			mainSplit.Panel1.ResumeLayout(false);
			mainSplit.Panel1.PerformLayout();
			mainSplit.Panel2.ResumeLayout(false);
			((ISupportInitialize)mainSplit).EndInit();
			mainSplit.ResumeLayout(false);
			((ISupportInitialize)leftSplit).EndInit();
			leftSplit.ResumeLayout(false);
			toolStrip.ResumeLayout(false);
			toolStrip.PerformLayout();
			searchStrip.ResumeLayout(false);
			searchStrip.PerformLayout();
			rightSplit.Panel2.ResumeLayout(false);
			rightSplit.Panel2.PerformLayout();
			((ISupportInitialize)rightSplit).EndInit();
			rightSplit.ResumeLayout(false);
			rightToolStrip.ResumeLayout(false);
			rightToolStrip.PerformLayout();
			ResumeLayout(false);
		}

		#endregion
        private IContainer components;
        private MainTreeView treeView;
        private FolderItemView folderItemView;
        private ProductItemView productItemView;
        private RecipeItemView recipeItemView;
        /// <summary>
        /// The visible item view, or null while the start panel shows. It is set only in
        /// treeView_AfterSelect, and commands check it through CanClose.
        /// </summary>
        private ItemView currentItemView;
        /// <summary>
        /// The folder path picked last in the create or move dialog, passed as InitialPath to the
        /// next one.
        /// </summary>
        string lastFolderPath;
        private SplitContainer mainSplit;
        private ToolStrip toolStrip;
        private ToolStripButton addFolderButton;
        private ToolStripButton addProductButton;
        private ToolStripButton addRecipeButton;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton deleteNodeButton;
        private Panel startPanel;
        private Label startLabel;
        private SplitContainer rightSplit;
        private ToolStripButton addIngrButton;
        private ToolStripButton addSemiButton;
        private ToolStrip rightToolStrip;
        private ToolStripButton closeButton;
        private ToolStripButton searchButton;
        private ToolStripTextBox searchTextBox;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton moveButton;
        private SplitContainer leftSplit;
        private ToolStripButton calcButton;
        private ToolStrip searchStrip;
        private ToolStripLabel searchLabel;
        private ToolStripTextBox mainSearchTextBox;
        private ToolStripButton clearButton;
        private ToolStripButton refreshButton;
        private ToolStripComboBox conceptComboBox;
        private ToolStripButton copyToolStripButton;
        /// <summary>
        /// A Windows Forms timer, so its Tick and the search it starts run on the UI thread.
        /// </summary>
        private Timer searchTimer;
        /// <summary>
        /// The current recipe picture. ShowImage replaces and disposes it, and
        /// leftSplit_Panel2_Paint draws it.
        /// </summary>
        Image image;
        /// <summary>
        /// Built by createTreeContextMenu from the toolbar and shown by treeView_MouseDown.
        /// </summary>
        private ContextMenuStrip treeContextMenu;
	}
}
