using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;

namespace FenroNo
{
	/// <summary>
	/// представление данных в форме дерева
	/// </summary>
	public class MainTreeView : TreeView
	{
		//---------------------------------------------------------------------
		public MainTreeView()
		{
			showRecipes		 = true;
			showProducts	 = true;
			showIngredients	 = true;
			showSemis		 = true;
			showPlans		 = false;
			showOrganizations = false;
			showFoldersOnly = false;
			HideSelection = false;
			showEmpties = true;
			lastNodePath = string.Empty;

			BorderStyle = BorderStyle.None;

			ImageList = new ImageList();
			ImageList.ColorDepth = ColorDepth.Depth32Bit;
			ImageList.ImageSize = new Size(UIScaler.IconSize, UIScaler.IconSize);

			// The order of these images defines the ImageIndex values used across the tree: 0–2
			// are folders by product type, 3–5 are items by type (type + 3), 6 and 7 are recipes,
			// 8 is the plan-menu root, 9 is a plan, 10 is the organization root and empty-message
			// nodes, and 11 is an organization.
			ImageList.Images.Add(Icons.Get("folder", Icons.Folder));
			ImageList.Images.Add(Icons.Get("folder", Icons.Folder));
			ImageList.Images.Add(Icons.Get("folder", Icons.Folder));
			ImageList.Images.Add(Icons.Get("puzzle", Icons.Ingredient));
			ImageList.Images.Add(Icons.Get("cog", Icons.Semi));
			ImageList.Images.Add(Icons.Get("dish", Icons.Product));
			ImageList.Images.Add(Icons.Get("script", Icons.Recipe));
			ImageList.Images.Add(Icons.Get("script_key", Icons.DefaultRecipe));
			ImageList.Images.Add(Icons.Get("folder", Icons.Folder));
			ImageList.Images.Add(Icons.Get("table", Icons.Plan));
			ImageList.Images.Add(Icons.Get("folder", Icons.Folder));
			ImageList.Images.Add(Icons.Get("building", Icons.Organization));

			// Children are built only when a branch is expanded, so the placeholder added under
			// each unopened node is what makes the expand arrow appear.
			AfterExpand += new TreeViewEventHandler(MainTreeView_AfterExpand);
			AfterCheck += new TreeViewEventHandler(MainTreeView_AfterCheck);
		}

		//---------------------------------------------------------------------
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			if (ItemHeight < UIScaler.IconSize + 4)
				ItemHeight = UIScaler.IconSize + 4;
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// полный путь к последнему выбранному узлу
		/// </summary>
		public string LastNodePath
		{
			get { return lastNodePath; }
			set { lastNodePath = value; }
		}

		//---------------------------------------------------------------------
		private void MainTreeView_AfterCheck(object sender, TreeViewEventArgs e)
		{
			// CheckWithAncestors sets this flag so that ticking ancestors does not tick all their
			// children.
			if (suppressAutoCheck)
				return;

			// The node is expanded first so that its real children replace the placeholder before
			// the cascade below ticks them.
			if (e.Node.Checked && !e.Node.IsExpanded)
			{
				e.Node.Expand();
			}

			// When the handler is re-entered to tick a parent, the ticks are not cascaded down
			// again. Otherwise the parent would tick every sibling of the node the user clicked.
			if (!checkingUp)
			{
				foreach (TreeNode child in e.Node.Nodes)
					child.Checked = e.Node.Checked;
			}

			if (e.Node.Checked)
			{
				// Only a user action starts the upward walk. Checked states set by code, including
				// the downward cascade, do not climb to the parent.
				if (checkingUp || e.Action == TreeViewAction.ByMouse || e.Action == TreeViewAction.ByKeyboard)
				{
					checkingUp = true;
					if (checkingUp && e.Node.Parent != null)
					{
						// Setting the parent re-enters this handler with checkingUp still true, so
						// the walk repeats level by level up to the root.
						e.Node.Parent.Checked = true;
						return;
					}
					// This is reached only at a root node, which ends the upward walk for the next
					// user action.
					checkingUp = false;
				}
			}
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// режим отображения результатов поиска, true если отображаются результаты поиска
		/// </summary>
		public bool SearchMode
		{
			get { return searchMode; }
			set { searchMode = value; }
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// заполнение дерева первоначальными данными
		/// </summary>
		public void Init()
		{
			// Init rebuilds the normal folder view, so path building stops resolving parents
			// through the data tables.
			searchMode = false;
			Nodes.Clear();
			TreeNode rootNode;
			if (showIngredients)
			{
				// Each root has no Tag. MainTreeView_AfterExpand uses a null Tag together with the
				// ImageIndex to tell which list to load.
				rootNode = Nodes.Add(string.Empty, "Ингредиенты", 0, 0);
				AddEmptyNode(rootNode, true);
			}

			if (showProducts)
			{
				rootNode = Nodes.Add(string.Empty, "Блюда", 2, 2);
				AddEmptyNode(rootNode, true);
			}

			if (showSemis)
			{
				rootNode = Nodes.Add(string.Empty, "Полуфабрикаты", 1, 1);
				AddEmptyNode(rootNode, true);
			}
			
			if (showPlans)
			{
				rootNode = Nodes.Add(string.Empty, "Планы-меню", 8, 8);
				AddEmptyNode(rootNode, true);
			}

			if (showOrganizations)
			{
				rootNode = Nodes.Add(string.Empty, "Организации", 10, 10);
				AddEmptyNode(rootNode, true);
			}

			// первоначально показывать первый корневой узел
			if (Nodes.Count > 0)
				SelectedNode = Nodes[0];
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// поиск данных по имени и отображение
		/// </summary>
		public void Search(string text, bool showAll)
		{
			// Search results are placed at the top level without their parent folders. Search mode
			// makes AddNodeToPath look up the ancestors in the data tables instead.
			searchMode = true;
			text = text == null ? string.Empty : text.Trim();

			BeginUpdate();
			try
			{
				Nodes.Clear();

				//поиск по каталогам
				if (showFoldersOnly)
				{
					SearchFolders(text, showAll);
				}

				//поиск по продуктам
				else if (text.Length > 0 || showAll)
				{
					//имена каталогов — одним проходом
					Dictionary<int, string> folderNames = GetFolderNames();

					FBDataSet.PRODUCTDataTable table = DataCache.MainDataSet.PRODUCT;
					DataColumn colId = table.Columns["Id"];
					DataColumn colName = table.Columns["Name"];
					DataColumn colType = table.Columns["ProductType"];
					DataColumn colFolder = table.Columns["FolderId"];

					List<TreeNode> nodes = new List<TreeNode>();
					bool truncated = false;
					foreach (DataRow row in table.Rows)
					{
						// Deleted rows cannot be read, so they are skipped. Id 0 is skipped in
						// every listing.
						if (row.RowState == DataRowState.Deleted || (int)row[colId] == 0)
							continue;

						int type = (int)row[colType];
						if (type == 0 && !showIngredients)
							continue;
						if (type == 1 && !showSemis)
							continue;
						if (type == 2 && !showProducts)
							continue;

						string itemName = row[colName].ToString();
						if (text.Length > 0 &&
							itemName.IndexOf(text, StringComparison.OrdinalIgnoreCase) < 0)
							continue;

						// The limit is checked after filtering, so the truncation notice appears
						// only when a match beyond the first MaxSearchResults actually exists.
						if (nodes.Count >= MaxSearchResults)
						{
							truncated = true;
							break;
						}

						// A null FolderId is treated as 0, which has no entry in the dictionary,
						// so the name is shown without a folder suffix.
						int folderId = row[colFolder] != DBNull.Value ? (int)row[colFolder] : 0;
						string folderName;
						string nodeText = itemName +
							(folderNames.TryGetValue(folderId, out folderName)
								? "  |  " + folderName : string.Empty);

						// The item icon is the product type plus 3; for example, type 2 gives
						// image 5.
						TreeNode findNode = new TreeNode(nodeText, type + 3, type + 3);
						findNode.Tag = (int)row[colId];
						// Ingredients (type 0) get no placeholder because they are not expanded
						// into recipes.
						if (showRecipes && type > 0)
							AddEmptyNode(findNode, false);
						nodes.Add(findNode);
					}

					// Nodes are added in one batch inside BeginUpdate, which avoids a redraw for
					// each of up to 1000 nodes.
					Nodes.AddRange(nodes.ToArray());
					if (truncated)
						Nodes.Add(string.Empty,
							"показаны первые " + MaxSearchResults +
							" совпадений, уточните запрос...", 10, 10);
				}

				// The "nothing found" node has no Tag, so GetNodePath returns an empty path for
				// it.
				if (Nodes.Count == 0)
					Nodes.Add(string.Empty, "ничего не найдено...", 10, 10);
				else
					SelectedNode = Nodes[0];
			}
			finally
			{
				EndUpdate();
			}
		}

		//---------------------------------------------------------------------
		private void SearchFolders(string text, bool showAll)
		{
			// With empty text and showAll false, this returns with no nodes added, and Search then
			// shows "nothing found".
			if (text.Length == 0 && !showAll)
				return;

			Dictionary<int, string> folderNames = GetFolderNames();

			FBDataSet.FOLDERDataTable table = DataCache.MainDataSet.FOLDER;
			DataColumn colId = table.Columns["Id"];
			DataColumn colName = table.Columns["Name"];
			DataColumn colType = table.Columns["ProductType"];
			DataColumn colParent = table.Columns["ParentId"];

			List<TreeNode> nodes = new List<TreeNode>();
			bool truncated = false;
			foreach (DataRow row in table.Rows)
			{
				if (row.RowState == DataRowState.Deleted || (int)row[colId] == 0)
					continue;

				int type = (int)row[colType];
				if (type == 0 && !showIngredients)
					continue;
				if (type == 1 && !showSemis)
					continue;
				if (type == 2 && !showProducts)
					continue;

				string folderName = row[colName].ToString();
				if (text.Length > 0 &&
					folderName.IndexOf(text, StringComparison.OrdinalIgnoreCase) < 0)
					continue;

				if (nodes.Count >= MaxSearchResults)
				{
					truncated = true;
					break;
				}

				// A null ParentId is treated as 0, meaning a top-level folder, and no parent name
				// is appended.
				int parentId = row[colParent] != DBNull.Value ? (int)row[colParent] : 0;
				string parentName = null;
				if (parentId != 0)
					folderNames.TryGetValue(parentId, out parentName);
				string nodeText = folderName +
					(!string.IsNullOrEmpty(parentName)
						? "  |  " + parentName : string.Empty);

				TreeNode findNode = new TreeNode(nodeText, type, type);
				// The "f" + id key matches the one FillRootNode and FillFolderNode give folders,
				// so Find works on search results too.
				findNode.Name = "f" + row[colId].ToString();
				findNode.Tag = (int)row[colId];
				nodes.Add(findNode);
			}

			Nodes.AddRange(nodes.ToArray());
			if (truncated)
				Nodes.Add(string.Empty,
					"показаны первые " + MaxSearchResults +
					" совпадений, уточните запрос...", 10, 10);
		}

		//---------------------------------------------------------------------
		private Dictionary<int,string> GetFolderNames()
		{
			Dictionary<int, string> names = new Dictionary<int, string>();

			FBDataSet.FOLDERDataTable table = DataCache.MainDataSet.FOLDER;
			DataColumn colId = table.Columns["Id"];
			DataColumn colName = table.Columns["Name"];

			foreach (DataRow row in table.Rows)
			{
				// Deleted rows are skipped because reading their fields would throw. A duplicate
				// Id overwrites the earlier name.
				if (row.RowState != DataRowState.Deleted)
					names[(int)row[colId]] = row[colName].ToString();
			}
			return names;
		}

	    #region IEventObject

		//---------------------------------------------------------------------
		/// <summary>
		/// отображать узлом рецептуру
		/// </summary>
		public bool ShowRecipes
		{
			get { return showRecipes; }
			set { showRecipes = value; }
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// отображать продукты
		/// </summary>
		public bool ShowProducts
		{
			get { return showProducts; }
			set { showProducts = value; }
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// отображать ингредиенты
		/// </summary>
		public bool ShowIngredients
		{
			get { return showIngredients; }
			set { showIngredients = value; }
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// отображать полуфабрикаты
		/// </summary>
		public bool ShowSemis
		{
			get { return showSemis; }
			set { showSemis = value; }
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// отображать только каталоги (не отображать продукты)
		/// </summary>
		public bool ShowFoldersOnly
		{
			get { return showFoldersOnly; }
			set { showFoldersOnly = value; }
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// отображать пустые узлы ("группа пуста..." и "нет рецептур...")
		/// </summary>
		public bool ShowEmptyNodes
		{
			get { return showEmpties; }
			set { showEmpties = value; }
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// показывать планы-меню
		/// </summary>
		public bool ShowPlans
		{
			get { return showPlans; }
			set { showPlans = value; }
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// показывать список организаций
		/// </summary>
		public bool ShowOrganizations
		{
			get { return showOrganizations; }
			set { showOrganizations = value; }
		}

		//---------------------------------------------------------------------
		private void MainTreeView_AfterExpand(object sender, TreeViewEventArgs e)
		{
			//заполнить первоначальное состояние
			if (e.Node.Tag == null)
			{
				//если это список планов-меню
				if (e.Node.ImageIndex == 8)
				{
					// Clearing removes the placeholder, and any earlier content, before the list
					// is rebuilt on each expand.
					e.Node.Nodes.Clear();
					DataRow[] rows = DataCache.MainDataSet.PLANMENU.Select();
					foreach (DataRow row in rows)
					{
						int id = (int)row["Id"];
						// Plan keys are "m" + id.
						e.Node.Nodes.Add(
							"m" + id.ToString(),
							"№ " + row["NUMBER"].ToString() + " от " + ((DateTime)row["PLANDATE"]).ToShortDateString(),
							9,
							9).Tag = id;
					}

					// пустой узел, если планов нет
					if (showEmpties && e.Node.Nodes.Count == 0)
						this.AddEmptyNode(e.Node, true);
				}

				//если это список организаций
				else if (e.Node.ImageIndex == 10)
				{
					e.Node.Nodes.Clear();
					DataRow[] rows = DataCache.MainDataSet.ORGANIZATION.Select();
					foreach (DataRow row in rows)
					{
						int id = (int)row["Id"];
						e.Node.Nodes.Add(
							"o" + id.ToString(),
							row["NAME"].ToString(),
							11,
							11).Tag = id;
					}

					// пустой узел, если организаций нет
					if (showEmpties && e.Node.Nodes.Count == 0)
						this.AddEmptyNode(e.Node, true);
				}

				//если это корневой каталог
				else
					this.FillRootNode(e.Node, e.Node.ImageIndex);
			}

			// каталог
			else if (e.Node.ImageIndex < 3)
				FillFolderNode((int)e.Node.Tag, e.Node, e.Node.ImageIndex);

			// рецептура
			else if (e.Node.ImageIndex != 3)
				FillProductNode((int)e.Node.Tag, e.Node, e.Node.ImageIndex-3);

			//убираем "пустой" узел, если пустые узлы не отображаются
			if (!showEmpties && e.Node.Nodes.Count == 1 && e.Node.Nodes[0].ImageIndex == 10)
				e.Node.Nodes[0].Remove();
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// набор данных для отображения
		/// </summary>
		public MainDataSet DataSet
		{
			get { return this.dataSet; }
			set { this.dataSet = value; }
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// заполнение каталогов и продуктов в корневом узле 
		/// а так же сообщение, если каталогов и продуктов нет
		/// </summary>
		private void FillRootNode(TreeNode treeNode, int productType)
		{
			// Clearing removes the placeholder child added before the node was first expanded.
			treeNode.Nodes.Clear();

			// сначала каталоги
			DataView folderView = new DataView(
				DataCache.MainDataSet.FOLDER,
				"ProductType=" + productType + " and Id<>0 and ParentId=0",
				"Name",
				DataViewRowState.CurrentRows);

			foreach (DataRowView rowView in folderView)
			{
				DataRow row = rowView.Row;
				int id = (int)row["Id"];
				TreeNode findNode = treeNode.Nodes.Add(
					"f" + id.ToString(),
					row["Name"].ToString(),
					productType,
					productType);
				findNode.Tag = id;
				// Each folder gets a placeholder so it can be expanded and filled later by
				// FillFolderNode.
				this.AddEmptyNode(findNode, true);
			}

			// потом продукты без каталога
			if(!showFoldersOnly)
			{
				//продукты корневого каталога
				DataView productView = new DataView(
					DataCache.MainDataSet.PRODUCT,
					"FolderId=0 and Id<>0 and ProductType=" + productType,
					"Name",
					DataViewRowState.CurrentRows);

				//перебор продуктов корневого каталога
				foreach (DataRowView rowView in productView)
				{
					DataRow row = rowView.Row;
					int id = (int)row["Id"];
					TreeNode findNode = treeNode.Nodes.Add(
						"p" + id.ToString(),
						row["Name"].ToString(),
						productType + 3,
						productType + 3);
					findNode.Tag = id;
					// As in FillFolderNode and Search, the recipe placeholder follows showRecipes.
					if (productType > 0 && showRecipes)
						this.AddEmptyNode(findNode, false);
				}
			}

			//отображаем сообщение если нет каталогов и продуктов
			if (treeNode.Nodes.Count == 0)
				this.AddEmptyNode(treeNode, true);
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// заполнение каталогов и продуктов в указанном каталоге
		/// а так же сообщение, если каталогов и продуктов нет
		/// </summary>
		private void FillFolderNode(int folderId, TreeNode treeNode, int productType)
		{
			treeNode.Nodes.Clear();

			//сначала подпапки
			//подкаталоги каталога
			DataView folderView = new DataView(
				DataCache.MainDataSet.FOLDER,
				"ParentId=" + folderId,
				"Name",
				DataViewRowState.CurrentRows);

			//перебор подкаталогов каталога
			foreach (DataRowView rowView in folderView)
			{
				DataRow row = rowView.Row;
				int id = (int)row["Id"];
				TreeNode findNode = treeNode.Nodes.Add(
					"f" + id.ToString(),
					row["Name"].ToString(),
					productType,
					productType);
				findNode.Tag = id;
				this.AddEmptyNode(findNode, true);
			}

			if (!showFoldersOnly)
			{
				//продукты каталога
				DataView productView = new DataView(
					DataCache.MainDataSet.PRODUCT,
					"FolderId=" + folderId,
					"Name",
					DataViewRowState.CurrentRows);

				//перебор продуктов каталога
				foreach (DataRowView rowView in productView)
				{
					DataRow row = rowView.Row;
					int id = (int)row["Id"];
					TreeNode findNode = treeNode.Nodes.Add(
						"p" + id.ToString(),
						row["Name"].ToString(),
						productType + 3,
						productType + 3);
					findNode.Tag = id;
					// Items of type 0 never get a recipe placeholder.
					if (productType > 0 && showRecipes)
						this.AddEmptyNode(findNode, false);
				}
			}

			//отображаем сообщение если нет подкаталогов и продуктов
			if (treeNode.Nodes.Count == 0)
				this.AddEmptyNode(treeNode, true);
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// заполнение рецептур в полуфабрикате или блюде
		/// </summary>
		private void FillProductNode(int productId, TreeNode treeNode, int productType)
		{
			treeNode.Nodes.Clear();

			//перебор рецептур продукта
			DataView recipeView = new DataView(
				DataCache.MainDataSet.RECIPE,
				"ProductId=" + productId,
				"RecipeDate",
				DataViewRowState.CurrentRows);

			foreach (DataRowView rowView in recipeView)
			{
				DataRow row = rowView.Row;
				int id = (int)row["Id"];
				// The organization row is used without a null check, so every recipe's
				// ORGANIZATIONID must resolve to an existing row.
				DataRow organizationRow = DataCache.GetRowById("ORGANIZATION", (int)row["ORGANIZATIONID"]);
				// ISDEFAULT is read as a 16-bit value. A value of 1 gives the default-recipe icon
				// (7); any other value gives 6.
				int imageType = (short)row["ISDEFAULT"] == 1 ? 7 : 6;
				treeNode.Nodes.Add(
					"r" + id,
					"№ " + row["Number"].ToString() + " от " + ((DateTime)row["RecipeDate"]).ToShortDateString() +
					" " + organizationRow["NAME"].ToString(),
					imageType,
					imageType).Tag = id;
			}

			//отображаем сообщение если нет рецептур
			if (treeNode.Nodes.Count == 0)
				this.AddEmptyNode(treeNode, false);
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// создание пустого узла, сообщающего, что в текущем узле пусто. Используется после удаления всех подузлов в mainWindow
		/// если isFolder то сообщать о том что каталог пуст, иначе о том что нет рецептур
		/// </summary>
		public void AddEmptyNode(TreeNode node, bool isFolder)
		{
			// Empty-message nodes have no key and no Tag and use image 10. The other methods
			// recognise them by that image.
			node.Nodes.Add("",
				isFolder ? "группа пуста..." : "нет рецептур...",
				10,
				10);
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// добавление нового узла каталога
		/// если после добавления нового узла остались узлы с сообщением "группа пуста...", "нет рецептур..." - преждевременно удалить
		/// </summary>
		public TreeNode AddFolderNode(TreeNode parentNode, int productType, int id)
		{
			//убираем узлы сообщения о том, что группа пуста
			if (parentNode.Nodes.Count > 0 && parentNode.Nodes[0].ImageIndex == 10)
				parentNode.Nodes[0].Remove();
			TreeNode newNode = parentNode.Nodes.Add("f" + id.ToString(), "новая группа", productType, productType);
			newNode.Tag = id;
			this.AddEmptyNode(newNode, true);

			return newNode;
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// добавление нового узла продукта в конец списка продуктов
		/// </summary>
		public TreeNode AddProductNode(TreeNode parentNode, int productType, int id)
		{
			return AddProductNode(parentNode.Nodes, productType, id);
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// добавление нового узла продукта в конец списка продуктов
		/// </summary>
		public TreeNode AddProductNode(TreeNodeCollection nodes, int productType, int id)
		{
			// The empty message is removed when it is the first child. The loop below then skips
			// any trailing message nodes with no Tag.
			if (nodes.Count > 0 && nodes[0].ImageIndex == 10)
				nodes[0].Remove();

			// новый узел вставляется в конец продуктов, перед возможным узлом «группа пуста…»
			int insertIndex = nodes.Count;
			while (insertIndex > 0 && nodes[insertIndex - 1].Tag == null &&
				nodes[insertIndex - 1].ImageIndex == 10)
				insertIndex--;

			TreeNode newNode = nodes.Insert(
				insertIndex,
				"p" + id.ToString(),
				"новый продукт",
				productType + 3,
				productType + 3);
			
			newNode.Tag = id;
			
			// Here the placeholder for types 1 and 2 is added with isFolder set to true, so it
			// reads "группа пуста..." rather than "нет рецептур...".
			if (productType != 0)
				this.AddEmptyNode(newNode, true);

			return newNode;
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// текст узла продукта в результатах поиска: имя плюс группа (каталог),
		/// чтобы в длинном списке было ясно, где продукт лежит
		/// </summary>
		public string GetSearchNodeText(DataRow productRow)
		{
			string productName = productRow["Name"].ToString();
			int folderId = productRow["FolderId"] != DBNull.Value ? (int)productRow["FolderId"] : 0;
			DataRow folderRow = DataCache.GetRowById("FOLDER", folderId);
			return productName + (folderRow != null ? "  |  " + folderRow["Name"].ToString() : string.Empty);
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// добавление нового узла рецептуры в список рецептур
		/// (список рецптур, как правило, пуст)
		/// </summary>
		public TreeNode AddRecipeNode(TreeNode parentNode, int id)
		{
			//убираем узлы сообщения о том, что рецептур нет
			if (parentNode.Nodes.Count > 0 && parentNode.Nodes[0].ImageIndex == 10)
				parentNode.Nodes[0].Remove();

			TreeNode newNode = parentNode.Nodes.Add("r" + id.ToString(), "новая рецептура", 6, 6);
			newNode.Tag = id;

			return newNode;
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// вычисляет полный путь в дереве для указанного узла, 
		/// этот путь можно использовать для сохранения в реестре в качестве последнего выделенного пути
		/// тип продукта присутствует только в корневом потомке
		/// </summary>
		public string GetNodePath(TreeNode node)
		{
			// The path is the product type digit followed by space-separated keys. For example, a
			// recipe 40 of dish 17 in folder 5 gives "2 f5 p17 r40". Root nodes and message nodes
			// have no Tag, so they give an empty string.
			string path = string.Empty;

			//если выделен не корневой узел
			if (node.Tag != null)
			{
				this.AddNodeToPath(node, ref path);

				//данные о типа продуктов в корневом узле
				int productType;
				//папка
				if (node.ImageIndex < 3)
					productType = node.ImageIndex;
				//продукт
				else if (node.ImageIndex < 6)
					productType = node.ImageIndex - 3;
				//рецептура
				else
					productType = node.Parent.ImageIndex - 3;

				path = productType.ToString() + path;
			}

			return path;
		}

		//---------------------------------------------------------------------
		private void AddNodeToPath(TreeNode node, ref string path)
		{
			// Root nodes (level 0) add nothing. In search mode, results are level-0 nodes with a
			// Tag, so their ancestors are looked up in the data tables.
			if (node.Level > 0 || searchMode)
			{
				string keyPrefix;
				if (node.ImageIndex < 3)
					keyPrefix = "f";
				else if (node.ImageIndex < 6)
					keyPrefix = "p";
				else
					keyPrefix = "r";

				//добавление родителя
				if (node.Parent != null)
					this.AddNodeToPath(node.Parent, ref path);
				//потомок без отца - в режиме поиска
				else
					AddNodeToPathDb((int)node.Tag, keyPrefix, ref path);
					
				//добавление текущего узла
				path += " " + keyPrefix + node.Tag.ToString();
			}
		}

		//---------------------------------------------------------------------
		private void AddNodeToPathDb(int id, string prefix, ref string path)
		{
			// The chain goes from recipe to product to folder, and then from folder to parent
			// folder until the parent id is 0.
			string nextPrefix = "f";
			int parentId = 0;

			if (prefix == "r")
			{
				nextPrefix = "p";
				parentId = GetParentId("RECIPE", id, "ProductId");
			}
			else if (prefix == "p")
			{
				nextPrefix = "f";
				parentId = GetParentId("PRODUCT", id, "FolderId");
			}
			else
				parentId = GetParentId("FOLDER", id, "ParentId");

			//если родителя нет - достигнут корень
			if (parentId == 0)
				return;
					
			// The recursion runs before the append, so the outermost folder ends up first in the
			// path.
			this.AddNodeToPathDb(parentId, nextPrefix, ref path);
			path += " " + nextPrefix + parentId.ToString();
		}

		//---------------------------------------------------------------------
		private static int GetParentId(string tableName, int id, string columnName)
		{
			DataRow thisRow = DataCache.GetRowById(tableName, id);
			// A missing row or a null column counts as 0, which means the root.
			if (thisRow != null && thisRow[columnName] != DBNull.Value)
				return (int)thisRow[columnName];
			return 0;
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// возвращает узел по указанному пути, обычно используется для
		/// получения последнего выбранного узла
		/// </summary>
		public TreeNode GetNodeByPath(string path)
		{
			if (path.Length == 0)
				return null;

			// Only the first character is read as the type, so the type must be a single digit.
			int i = int.Parse(path[0].ToString());
			foreach (TreeNode node in this.Nodes)
			{
				if (node.ImageIndex == i)
				{
					// Collapsing and then expanding forces MainTreeView_AfterExpand to rebuild the
					// children from the data.
					node.Collapse();
					node.Expand();
					// Splitting "2 f5 p17" gives {"2","f5","p17"}. Index 0 is the type, so the
					// search starts at index 1.
					return path.Length == 1 ? null : FindNodeInCollection(node.Nodes, path.Split(new char[] {' '}), 1);
				}
			}

			return null;
		}

		//---------------------------------------------------------------------
		private TreeNode FindNodeInCollection(TreeNodeCollection nodes, string[] path, int level)
		{
			// A key missing at any level makes the whole lookup return null, not the deepest node
			// found.
			TreeNode[] foundNode = nodes.Find(path[level], false);
			if (foundNode.Length > 0)
			{
				foundNode[0].Collapse();
				foundNode[0].Expand();
				if (path.Length > level + 1)
					return FindNodeInCollection(foundNode[0].Nodes, path, level + 1);
				else
					return foundNode[0];
			}
			return null;
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// отметка или сброс отметок у всех корневых узлов
		/// </summary>
		public void CheckAll(bool value)
		{
			// The AfterCheck handler expands and cascades each root, and BeginUpdate holds back
			// repainting until all roots are done.
			BeginUpdate();
			foreach(TreeNode rootNode in this.Nodes)
				rootNode.Checked = value;
			EndUpdate();
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// найти (и при необходимости достроить) узел продукта по ключу "p" + id,
		/// раскрывая по пути каталоги через EnsureFilled — данные берутся из DataCache
		/// </summary>
		public TreeNode EnsureProductNode(int productId)
		{
			DataRow productRow = DataCache.GetRowById("PRODUCT", productId);
			if (productRow == null)
				return null;

			// The product type matches the root's ImageIndex: 0, 1 or 2.
			int productType = (int)productRow["PRODUCTTYPE"];

			// корневой узел по типу (0 ингредиенты, 1 полуфабрикаты, 2 блюда);
			// если его нет — узел не найден
			TreeNode rootNode = null;
			foreach (TreeNode candidate in this.Nodes)
			{
				if (candidate.ImageIndex == productType)
				{
					rootNode = candidate;
					break;
				}
			}

			if (rootNode == null)
				return null;

			// цепочка каталогов от корня к каталогу продукта; циклы защищены
			// страховкой (битые ParentId не должны зависать)
			List<int> folderChain = new List<int>();
			HashSet<int> seen = new HashSet<int>();
			// A null folder or parent id counts as 0, the root, as in GetParentId.
			int currentFolder = productRow["FOLDERID"] != DBNull.Value ? (int)productRow["FOLDERID"] : 0;
			// The HashSet stops the walk when a folder id repeats, so a ParentId cycle cannot loop
			// forever.
			while (currentFolder != 0 && seen.Add(currentFolder))
			{
				// Each folder is inserted at the front, so the list ends up ordered from root to
				// leaf.
				folderChain.Insert(0, currentFolder);
				DataRow folderRow = DataCache.GetRowById("FOLDER", currentFolder);
				if (folderRow == null)
					break;
				currentFolder = folderRow["PARENTID"] != DBNull.Value ? (int)folderRow["PARENTID"] : 0;
			}

			TreeNode parentNode = rootNode;
			EnsureFilled(parentNode);

			foreach (int folderId in folderChain)
			{
				// Each folder is looked up only among the direct children of the previous node.
				TreeNode[] folderNodes = parentNode.Nodes.Find("f" + folderId, false);
				if (folderNodes.Length == 0)
					return null;
				parentNode = folderNodes[0];
				EnsureFilled(parentNode);
			}

			TreeNode[] productNodes = parentNode.Nodes.Find("p" + productId, false);
			if (productNodes.Length == 0)
				return null;

			TreeNode productNode = productNodes[0];
			// The product's own recipes are built as well, so the caller can find recipe nodes
			// under it.
			EnsureFilled(productNode);
			return productNode;
		}

		//---------------------------------------------------------------------
		// если узел ещё не был раскрыт — раскрываем (AfterExpand
		// достраивает содержимое из DataCache)
		private void EnsureFilled(TreeNode node)
		{
			// A node with no children, or with only a placeholder or message, is treated as not
			// yet filled. A node that already has children is not refilled.
			if (node.Nodes.Count == 0 ||
				(node.Nodes.Count == 1 && node.Nodes[0].ImageIndex == 10))
				node.Expand();
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// найти (и при необходимости достроить) узел организации в корневом
		/// узле организаций; дети корневого узла достраиваются из DataCache при раскрытии
		/// </summary>
		public TreeNode EnsureOrganizationNode(int organizationId)
		{
			TreeNode rootNode = null;
			foreach (TreeNode candidate in this.Nodes)
			{
				// Image 10 is also used by empty-message nodes, but only root nodes are searched
				// here.
				if (candidate.ImageIndex == 10)
				{
					rootNode = candidate;
					break;
				}
			}

			if (rootNode == null)
				return null;

			EnsureFilled(rootNode);

			// поиск по ключу
			TreeNode[] organizationNodes = rootNode.Nodes.Find("o" + organizationId, false);
			if (organizationNodes.Length == 0)
				return null;

			return organizationNodes[0];
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// тихо проставить узлу отметку выбора и всем его предкам, без
		/// срабатывания MainTreeView_AfterCheck (предок не должен отмечать
		/// всех своих детей, как при ручной отметке)
		/// </summary>
		public void CheckWithAncestors(TreeNode node)
		{
			// While this flag is set, MainTreeView_AfterCheck does nothing, so no cascade and no
			// upward walk take place.
			suppressAutoCheck = true;
			try
			{
				for (TreeNode ancestor = node; ancestor != null; ancestor = ancestor.Parent)
					ancestor.Checked = true;
			}
			finally
			{
				// The flag is reset in finally, so an exception cannot leave automatic checking
				// turned off.
				suppressAutoCheck = false;
			}
		}

		#endregion
		#region Data
		//---------------------------------------------------------------------
		bool checkingUp;
		// тихая отметка предков (CheckWithAncestors): AfterCheck в этом режиме
		// не должен трогать потомков
		bool suppressAutoCheck;
		bool searchMode;
		/// <summary>
		/// максимум узлов в результатах поиска
		/// </summary>
		public const int MaxSearchResults = 1000;
		bool showRecipes;
		bool showProducts;
		bool showIngredients;
		bool showSemis;
		bool showFoldersOnly;
		bool showEmpties;
		bool showPlans;
		bool showOrganizations;
		MainDataSet dataSet;
		string lastNodePath;
		#endregion
	}
}
