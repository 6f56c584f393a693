/*
 * Exports checked records from the in-memory DataCache tables to an exchange file, and imports
 * records from such a file back into those tables and the database. For export, the left
 * MainTreeView is either handed whole to a FenroNoDOM for the version 2 format, or walked node by
 * node through exportNode, which picks an XML element by each node's ImageIndex. For import, a
 * file is first shown in the right-hand tree: legacy XML nodes carry their XmlNode in Tag, and
 * version 2 nodes carry model objects checked against the database by ClassifyForImport. The Load
 * button then writes the checked items into the cached tables and sends every affected table in
 * one Firebird transaction, rejecting or reloading in-memory changes on failure. Fields such as
 * refMode, importV2, importDom, importStatus and detailIdDict carry state from opening a file to
 * loading it, so a file must be opened before Load does anything.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using FenroNo.Models;

namespace FenroNo
{
	/// <summary>
	/// Exchange screen: the left tree exports checked database records, and the right tree shows an
	/// opened file for import. Two file formats are handled: a legacy XML built node by node in
	/// this class, and a version 2 format (JSON or XML) that goes through FenroNoDOM.
	/// </summary>
	public class DataExchangeControl : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Right-hand tree, created in Init rather than by the designer. Its image list puts
        /// folder, ingredient, semiproduct, product, recipe, plan and organization at indices 0–6,
        /// and the legacy import code branches on exactly these indices.
        /// </summary>
        private TreeView importTree;
		private bool needSaveData;
        /// <summary>
        /// True when the opened legacy file declares refmode="fid". In that mode, recipe org and
        /// detail prod references are looked up by SYNID instead of being taken as IDs, and process
        /// references are reset to 0.
        /// </summary>
        private bool refMode;
        /// <summary>
        /// Set while loadTree_AfterCheck pushes a check upward to the parents. It stops each
        /// parent's own AfterCheck from pushing the parent's state back down onto all of that
        /// parent's children.
        /// </summary>
        private bool checkingUp = false;

        /// <summary>
        /// Category roots of the import tree. Each stays null until the opened file holds an item
        /// of that kind, and importButton_Click skips any root that is null.
        /// </summary>
        private TreeNode ingrTreeNode;
        private TreeNode prodTreeNode;
        private TreeNode semiTreeNode;
        private TreeNode planTreeNode;
        private TreeNode orgTreeNode;

        /// <summary>
        /// Keys are IDs of the existing detail rows of the recipe or plan being imported; the
        /// values are unused empty strings. Rows matched by the file are removed from it, and with
        /// the file's d="1" the IDs still left are deleted by deleteNeedlessDetails.
        /// </summary>
        private Dictionary<int, string> detailIdDict;

        /// <summary>
        /// Model of the last version 2 file opened. importV2Click saves the checked parts of it.
        /// </summary>
        private FenroNoDOM importDom;
        /// <summary>
        /// Selects which import path the Load button runs; set by whichever file-opening path ran
        /// last.
        /// </summary>
        private bool importV2;
        /// <summary>
        /// Result of ClassifyForImport, keyed by the model objects themselves. Those same
        /// references are stored in the node Tags, so lookups match by reference.
        /// </summary>
        private Dictionary<object, ImportItemStatus> importStatus;
        /// <summary>
        /// Turns off loadTree_AfterCheck while OpenV2File sets checks from the statuses. Without
        /// it, the cascade to children or parents would overwrite each node's status-based check.
        /// </summary>
        private bool suppressTreeCheckEvents;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage uniExchangeTabPage;
		private System.Windows.Forms.SplitContainer uniExchangeSplit;
		private MainTreeView outputTreeView;
		private System.Windows.Forms.ToolStrip uniLeftToolStrip;
		private System.Windows.Forms.ToolStripButton checkAllLeftButton;
		private System.Windows.Forms.ToolStripButton uncheckAllLeftButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripLabel refLabel;
		private System.Windows.Forms.ToolStripComboBox refComboBox;
		private System.Windows.Forms.ToolStripButton outloadButton;
		private System.Windows.Forms.ToolStrip uniRightToolStrip;
		private System.Windows.Forms.ToolStripButton openFileButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripButton checkAllRightButton;
		private System.Windows.Forms.ToolStripButton uncheckAllRightButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripButton inloadButton;
		private System.Windows.Forms.ToolStripComboBox loadModeComboBox;
		private System.Windows.Forms.ToolStripComboBox versionComboBox;
		private System.Windows.Forms.ToolStripButton includeRefButton;
		private System.Windows.Forms.SplitContainer importContainer;
		private System.Windows.Forms.TextBox logTextBox;

		public DataExchangeControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            applyIcons();
		}

		/// <summary>
		/// Назначает иконки кнопкам панелей обмена, чтобы действия читались без подписей.
		/// </summary>
		private void applyIcons()
		{
			UIScaler.ApplyIconSize(uniLeftToolStrip);
			UIScaler.ApplyIconSize(uniRightToolStrip);

			checkAllLeftButton.Image = Icons.GetToolbar("check_on", Icons.Ingredient);
			uncheckAllLeftButton.Image = Icons.GetToolbar("check_off", Icons.Neutral);
			checkAllRightButton.Image = Icons.GetToolbar("check_on", Icons.Ingredient);
			uncheckAllRightButton.Image = Icons.GetToolbar("check_off", Icons.Neutral);
			outloadButton.Image = Icons.GetToolbar("arrow_right", Icons.Ingredient);
			inloadButton.Image = Icons.GetToolbar("arrow_left", Icons.Ingredient);
			openFileButton.Image = Icons.GetToolbar("folder_open", Icons.Folder);
			includeRefButton.Image = Icons.GetToolbar("link", Icons.Ingredient, IconBadge.Add);
		}

		/// <summary>
		/// Builds the screen on first use. A non-empty output tree means Init already ran, so later
		/// calls return at once. The left tree is set up for export, with plans, organizations and
		/// check boxes and without empty nodes.
		/// </summary>
		public void Init()
		{
			if (outputTreeView.Nodes.Count != 0)
				return;

			outputTreeView.ShowPlans = true;
			outputTreeView.ShowOrganizations = true;
			outputTreeView.CheckBoxes = true;
			outputTreeView.ShowEmptyNodes = false;
			outputTreeView.Init();

            // Index 0 is "Внутренние коды", so the legacy export writes plain IDs unless the user
            // changes it.
            refComboBox.SelectedIndex = 0;

            importTree = new TreeView();
            importTree.ImageList = new ImageList();
            importTree.ImageList.ColorDepth = ColorDepth.Depth32Bit;
            importTree.ImageList.ImageSize = new System.Drawing.Size(UIScaler.IconSize, UIScaler.IconSize);
            importTree.ImageList.Images.AddRange(new System.Drawing.Image[] {
                Icons.Get("folder", Icons.Folder),
                Icons.Get("puzzle", Icons.Ingredient),
                Icons.Get("cog", Icons.Semi),
                Icons.Get("dish", Icons.Product),
                Icons.Get("script", Icons.Recipe),
                Icons.Get("table", Icons.Plan),
                Icons.Get("building", Icons.Organization)});
            // Row height is raised to fit the scaled icons with a 4-pixel margin; for example,
            // 20-pixel icons need rows of at least 24.
            if (importTree.ItemHeight < UIScaler.IconSize + 4)
                importTree.ItemHeight = UIScaler.IconSize + 4;
            importTree.CheckBoxes = true;
            importTree.Dock = DockStyle.Fill;
            // This single handler serves the import tree for both legacy and version 2 files.
            importTree.AfterCheck += loadTree_AfterCheck;
            importContainer.Panel1.Controls.Add(importTree);
            // Mode 0 makes getRow and getDetailRow ask the user about every existing match.
            loadModeComboBox.SelectedIndex = 0;

            // Export defaults to version 2. Setting the index raises
            // versionComboBox_SelectedIndexChanged, which hides the reference-mode selector.
            versionComboBox.SelectedIndex = 1;
        }
         
        /// <summary>
        /// Keeps checks in the import tree consistent. Checking a node expands it, a node's state
        /// is copied down to its children, and a check made by the user climbs through the parents.
        /// Each child's Checked change raises this handler again for that child, so a whole subtree
        /// follows its root.
        /// </summary>
        private void loadTree_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (suppressTreeCheckEvents)
                return;

            if (e.Node.Checked&&!e.Node.IsExpanded)
                e.Node.Expand();

            // While climbing, the parent's handler must not re-copy its state onto every child, so
            // the downward copy is skipped.
            if (checkingUp==false)
                foreach (TreeNode childNode in e.Node.Nodes)
                    childNode.Checked = e.Node.Checked;

            // Only a mouse or keyboard check starts a climb; the programmatic checks of the
            // downward copy do not. Once checkingUp is set, each parent's event carries the climb
            // on.
            if (e.Node.Checked)
                if (checkingUp == true || e.Action == TreeViewAction.ByMouse || e.Action == TreeViewAction.ByKeyboard)
                {
                    checkingUp = true;
                    if (checkingUp == true)
                    {
                        // The parent's AfterCheck continues the climb one level up. checkingUp is
                        // cleared only when a node without a parent is handled.
                        if (e.Node.Parent != null)
                        {
                            e.Node.Parent.Checked = true;
                            return;
                        }
                        else
                            checkingUp = false;
                    }
                }
        }

        private void checkAllLeftButton_Click(object sender, System.EventArgs e)
		{
			outputTreeView.CheckAll(true);
		}

		private void uncheckAllLeftButton_Click(object sender, System.EventArgs e)
		{
			outputTreeView.CheckAll(false);
		}

		/// <summary>
		/// В ознакомительной версии обмен данными недоступен — показывает сообщение,
		/// открывает окно регистрации и возвращает признак разрешения действия.
		/// </summary>
		private bool CheckRegistered(string operation)
		{
			if (MainForm.Form.Registered)
				return true;
			MessageBox.Show(DialogOwner.For(this),
				"В ознакомительной версии " + operation + " недоступна." + Environment.NewLine +
				"Активируйте программу, чтобы пользоваться обменом данными.",
				"Ознакомительная версия", MessageBoxButtons.OK, MessageBoxIcon.Information);
			NagForm nagForm = new NagForm();
			nagForm.ShowDialog(DialogOwner.For(this));
			// The nag dialog can register the program, so the flag is read again after it closes
			// instead of returning false outright.
			return MainForm.Form.Registered;
		}

		/// <summary>
		/// Version index 1 writes the version 2 format through FenroNoDOM. Index 0 builds the
		/// legacy XML by hand from the five fixed top-level nodes of the output tree.
		/// </summary>
		private void exportButton_Click(object sender, System.EventArgs e)
		{
			if (!CheckRegistered("выгрузка данных"))
				return;
			needSaveData = false;
			if (versionComboBox.SelectedIndex ==1)
			{
				SaveFileDialog saveFileDialog = new SaveFileDialog();
				saveFileDialog.Filter = "JSON file (*.json)|*.json|XML file (*.xml)|*.xml";
				saveFileDialog.FilterIndex = 1;
				// The default file name ends with today's date in the current culture's short
				// format.
				saveFileDialog.FileName = "FenroNo" + DateTime.Today.ToShortDateString();
				if (saveFileDialog.ShowDialog(DialogOwner.For(this)) == DialogResult.OK)
				{
					FenroNoDOM dom = new FenroNoDOM();
					dom.LoadFromDB(outputTreeView);
					// Выбор формата — по фильтру диалога, а при его отсутствии — по расширению файла.
					if (saveFileDialog.FilterIndex == 2 ||
						saveFileDialog.FileName.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
						dom.SaveXML(saveFileDialog.FileName);
					else
						dom.SaveJSON(saveFileDialog.FileName);
					MessageBox.Show(DialogOwner.For(this), "Файл сформирован!");
				}
			}
			else if(versionComboBox.SelectedIndex==0)
			{
				SaveFileDialog saveFileDialog = new SaveFileDialog();
				saveFileDialog.FileName = "FenroNo" + DateTime.Today.ToShortDateString()+".xml";
				if (saveFileDialog.ShowDialog(DialogOwner.For(this)) == DialogResult.OK)
				{
					XmlDocument xdoc = new XmlDocument();
					// The legacy skeleton has five fixed sections. Its refmode attribute tells the
					// importer whether references in the file are IDs ("id") or SYNIDs ("fid"),
					// matching what getRefId writes for each row.
					xdoc.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\" ?>"+
						"<fenrono version=\"1.1\" refmode=\""+(refComboBox.SelectedIndex==1?"fid":"id")+"\">" +
						"<ingredients/>" +
						"<products/>" +
						"<semiproducts/>" +
						"<plans/>" +
						"<organizations/>" +
						"</fenrono>");

					// Top-level nodes 0–4 of the output tree are taken, in that order, as
					// ingredients, products, semiproducts, plans and organizations. Only checked
					// second-level nodes are exported, and exportNode recurses into their checked
					// children.
					foreach (TreeNode node in outputTreeView.Nodes[0].Nodes)
						if (node.Checked == true)
							exportNode(node,xdoc.DocumentElement.SelectSingleNode("ingredients"));
					foreach (TreeNode node in outputTreeView.Nodes[1].Nodes)
						if (node.Checked == true)
							exportNode(node,xdoc.DocumentElement.SelectSingleNode("products"));
					foreach (TreeNode node in outputTreeView.Nodes[2].Nodes)
						if (node.Checked == true)
							exportNode(node,xdoc.DocumentElement.SelectSingleNode("semiproducts"));
					foreach (TreeNode node in outputTreeView.Nodes[3].Nodes)
						if (node.Checked == true)
							exportNode(node,xdoc.DocumentElement.SelectSingleNode("plans"));
					foreach (TreeNode node in outputTreeView.Nodes[4].Nodes)
						if (node.Checked == true)
							exportNode(node,xdoc.DocumentElement.SelectSingleNode("organizations"));
					xdoc.Save(saveFileDialog.FileName);

					DataCache.UpdateTable("FOLDER",null);
					DataCache.UpdateTable("PRODUCT",null);
					DataCache.UpdateTable("RECIPE",null);
					DataCache.UpdateTable("PLANMENU",null);
					MessageBox.Show(DialogOwner.For(this), "Файл сформирован!");
				}
			}
		}

        /// <summary>
        /// Reference written into detail elements and a recipe's "org". With "Внешние коды" (index 1) it is the
        /// referenced row's SYNID, so the file can be loaded into a database with different IDs;
        /// with "Внутренние коды" it is the plain ID.
        /// </summary>
        private String getRefId(String tableName, int id)
        { 
            if(refComboBox.SelectedIndex != 0)
                return getSynid(DataCache.GetRowById(tableName,id));
            return id.ToString();
        }

        /// <summary>
        /// DBNull.ToString gives an empty string, so a row without a SYNID exports an empty fid,
        /// which getRow then treats as having no fid at all.
        /// </summary>
        private String getSynid(DataRow row)
        {
            return row["SYNID"].ToString();
        }

		/// <summary>
		/// Writes one output-tree node as an element under parentNode, choosing the element and
		/// attributes by ImageIndex: 0–2 folder, 3–5 prod, 6–7 recipe, 9 plan, 11 org. Any other
		/// index returns at once, skipping the node's whole subtree. For every kind, Tag holds the
		/// row ID used for the DataCache lookup.
		/// </summary>
		private void exportNode(TreeNode node, XmlNode parentNode)
		{
			XmlDocument xdoc = parentNode.OwnerDocument;
			XmlNode xnode = null;
			if (node.ImageIndex >= 0 && node.ImageIndex < 3)
			{
				DataRow fRow = DataCache.GetRowById("FOLDER", (Int32)node.Tag);
				xnode = parentNode.AppendChild(xdoc.CreateElement("folder"));
				xnode.Attributes.Append(xdoc.CreateAttribute("id")).Value = node.Tag.ToString();
				xnode.Attributes.Append(xdoc.CreateAttribute("name")).Value = fRow["NAME"].ToString();
				// Index 0 writes only id, name and fid. Indices 1 and 2 also carry the folder's
				// appearance, composition and microbiological norm fields.
				if (node.ImageIndex != 0)
				{	
					xnode.Attributes.Append(xdoc.CreateAttribute("view")).Value = fRow["PRODUCTVIEW"].ToString();
					xnode.Attributes.Append(xdoc.CreateAttribute("color")).Value = fRow["COLOR"].ToString();
					xnode.Attributes.Append(xdoc.CreateAttribute("cons")).Value = fRow["CONSIST"].ToString();
					xnode.Attributes.Append(xdoc.CreateAttribute("taste")).Value = fRow["TASTE"].ToString();
					xnode.Attributes.Append(xdoc.CreateAttribute("fdry")).Value = fRow["DRY"].ToString();
					xnode.Attributes.Append(xdoc.CreateAttribute("ffat")).Value = fRow["GREASE"].ToString();
					xnode.Attributes.Append(xdoc.CreateAttribute("fsug")).Value = fRow["SUGER"].ToString();
					xnode.Attributes.Append(xdoc.CreateAttribute("fsalt")).Value = fRow["SALT"].ToString();
					xnode.Attributes.Append(xdoc.CreateAttribute("gerb")).Value = fRow["GERBER"].ToString();
					xnode.Attributes.Append(xdoc.CreateAttribute("kma")).Value = fRow["KMA"].ToString();
					xnode.Attributes.Append(xdoc.CreateAttribute("bgkp")).Value = fRow["BGKP"].ToString();
					xnode.Attributes.Append(xdoc.CreateAttribute("ecoli")).Value = fRow["ECOLI"].ToString();
					xnode.Attributes.Append(xdoc.CreateAttribute("saur")).Value = fRow["SAUREUS"].ToString();
					xnode.Attributes.Append(xdoc.CreateAttribute("prot")).Value = fRow["PROTEUS"].ToString();
					xnode.Attributes.Append(xdoc.CreateAttribute("pato")).Value = fRow["PATOGEN"].ToString();
					xnode.Attributes.Append(xdoc.CreateAttribute("dryk")).Value = fRow["DRYK"].ToString();
					xnode.Attributes.Append(xdoc.CreateAttribute("smax")).Value = fRow["SALTMAX"].ToString();
					xnode.Attributes.Append(xdoc.CreateAttribute("sp")).Value = fRow["BIOSANPIN"].ToString();
					xnode.Attributes.Append(xdoc.CreateAttribute("rem")).Value = fRow["REMARK"].ToString();
				}
				// fid is written in both reference modes. getRow falls back to it when the file's
				// id finds no row under the same parent.
				xnode.Attributes.Append(xdoc.CreateAttribute("fid")).Value = getSynid(fRow);
			}
			else if (node.ImageIndex > 2 && node.ImageIndex < 6)
			{
				DataRow pRow = DataCache.GetRowById("PRODUCT",(Int32)node.Tag);
				xnode = parentNode.AppendChild(xdoc.CreateElement("prod"));
				xnode.Attributes.Append(xdoc.CreateAttribute("id")).Value = node.Tag.ToString();
				xnode.Attributes.Append(xdoc.CreateAttribute("name")).Value = pRow["NAME"].ToString();
				// Index 5 writes only id, name, state and fid. Indices 3 and 4 also get unit,
				// weight, price, nutrients and the product's process rows.
				if (node.ImageIndex != 5)
				{
					xnode.Attributes.Append(xdoc.CreateAttribute("unit")).Value = pRow["UNIT"].ToString();
					xnode.Attributes.Append(xdoc.CreateAttribute("grm")).Value = pRow["GRAMM"].ToString();
					xnode.Attributes.Append(xdoc.CreateAttribute("cost")).Value = pRow["BUYPRICE"].ToString();
					xnode.Attributes.Append(xdoc.CreateAttribute("wh")).Value = pRow["WHITE"].ToString();
					xnode.Attributes.Append(xdoc.CreateAttribute("gr")).Value = pRow["GREASE"].ToString();
					xnode.Attributes.Append(xdoc.CreateAttribute("ch")).Value = pRow["CH"].ToString();
					xnode.Attributes.Append(xdoc.CreateAttribute("dry")).Value = pRow["DRY"].ToString();
					xnode.Attributes.Append(xdoc.CreateAttribute("sug")).Value = pRow["SUGER"].ToString();
					xnode.Attributes.Append(xdoc.CreateAttribute("fat")).Value = pRow["FAT"].ToString();
					xnode.Attributes.Append(xdoc.CreateAttribute("alko")).Value = pRow["ALKO"].ToString();
					xnode.Attributes.Append(xdoc.CreateAttribute("rem")).Value = pRow["REMARK"].ToString();
					// Process rows are nested under their product with their own IDs, so the
					// importer can match them back through getProcessRow.
					DataRow[] rows = DataCache.MainDataSet.PROCESS.Select(
						"PRODUCTID="+node.Tag.ToString(), String.Empty, DataViewRowState.CurrentRows);
					foreach(DataRow row in rows)
					{
						XmlNode pnode = xnode.AppendChild(xdoc.CreateElement("proc"));
						pnode.Attributes.Append(xdoc.CreateAttribute("id")).Value = row["ID"].ToString();
						pnode.Attributes.Append(xdoc.CreateAttribute("name")).Value = row["NAME"].ToString();
						pnode.Attributes.Append(xdoc.CreateAttribute("cold")).Value = row["COLDPROC"].ToString();
						pnode.Attributes.Append(xdoc.CreateAttribute("hot")).Value = row["HOTPROC"].ToString();
						pnode.Attributes.Append(xdoc.CreateAttribute("fin")).Value = row["FINALPROC"].ToString();
						pnode.Attributes.Append(xdoc.CreateAttribute("wh")).Value = row["WHITE"].ToString();
						pnode.Attributes.Append(xdoc.CreateAttribute("gr")).Value = row["GREASE"].ToString();
						pnode.Attributes.Append(xdoc.CreateAttribute("ch")).Value = row["CH"].ToString();
						pnode.Attributes.Append(xdoc.CreateAttribute("fd")).Value = row["ISDEFAULT"].ToString();
					}
				}
				// state is written for indices 4 and 5 but not for 3.
				if (node.ImageIndex != 3)
				{
					xnode.Attributes.Append(xdoc.CreateAttribute("state")).Value = pRow["STATE"].ToString();
				}
				xnode.Attributes.Append(xdoc.CreateAttribute("fid")).Value = getSynid(pRow);
			}
			else if (node.ImageIndex == 6 || node.ImageIndex == 7)
			{
				DataRow rcRow = DataCache.GetRowById("RECIPE",(Int32)node.Tag);
				xnode = parentNode.AppendChild(xdoc.CreateElement("recipe"));
				xnode.Attributes.Append(xdoc.CreateAttribute("id")).Value = node.Tag.ToString();
				xnode.Attributes.Append(xdoc.CreateAttribute("number")).Value = rcRow["NUMBER"].ToString();
				// org goes through getRefId, so in fid mode it is the organization's SYNID, which
				// setOrg resolves back to an ID on import.
				xnode.Attributes.Append(xdoc.CreateAttribute("org")).Value = getRefId("ORGANIZATION",(int)rcRow["ORGANIZATIONID"]);
				xnode.Attributes.Append(xdoc.CreateAttribute("date")).Value = ((DateTime)rcRow["RECIPEDATE"]).ToShortDateString();
				xnode.Attributes.Append(xdoc.CreateAttribute("price")).Value = rcRow["PRICE"].ToString();
				xnode.Attributes.Append(xdoc.CreateAttribute("total")).Value = rcRow["PRODUCTTOTAL"].ToString();
				xnode.Attributes.Append(xdoc.CreateAttribute("stotal")).Value = rcRow["TOTAL"].ToString();
				xnode.Attributes.Append(xdoc.CreateAttribute("tech")).Value = rcRow["TECH"].ToString();
				xnode.Attributes.Append(xdoc.CreateAttribute("view")).Value = rcRow["PRODUCTVIEW"].ToString();
				xnode.Attributes.Append(xdoc.CreateAttribute("color")).Value = rcRow["COLOR"].ToString();
				xnode.Attributes.Append(xdoc.CreateAttribute("cons")).Value = rcRow["CONSIST"].ToString();
				xnode.Attributes.Append(xdoc.CreateAttribute("taste")).Value = rcRow["TASTE"].ToString();
				xnode.Attributes.Append(xdoc.CreateAttribute("fd")).Value = rcRow["ISDEFAULT"].ToString();
				xnode.Attributes.Append(xdoc.CreateAttribute("fid")).Value = getSynid(rcRow);

				// Details are written in OrderNumber order. DataViewRowState.CurrentRows leaves
				// out rows deleted in memory but not yet saved.
				DataRow[] drows = DataCache.MainDataSet.RECIPEDETAIL.Select(
					"RecipeId="+node.Tag.ToString(),"OrderNumber",DataViewRowState.CurrentRows);
				foreach (DataRow drow in drows)
				{
					// A PRODUCTID of 0 marks a text-only line, written with just id, order and
					// text.
					if((Int32)drow["PRODUCTID"]==0)
					{
						XmlNode rdnode = xnode.AppendChild(xdoc.CreateElement("rd"));
						rdnode.Attributes.Append(xdoc.CreateAttribute("id")).Value = drow["ID"].ToString();
						rdnode.Attributes.Append(xdoc.CreateAttribute("order")).Value = drow["ORDERNUMBER"].ToString();
						rdnode.Attributes.Append(xdoc.CreateAttribute("text")).Value = drow["TEXT"].ToString();
					}
					else
					{
						XmlNode rdnode = xnode.AppendChild(xdoc.CreateElement("rd"));
						rdnode.Attributes.Append(xdoc.CreateAttribute("id")).Value = drow["ID"].ToString();
						rdnode.Attributes.Append(xdoc.CreateAttribute("order")).Value = drow["ORDERNUMBER"].ToString();
                        rdnode.Attributes.Append(xdoc.CreateAttribute("prod")).Value = getRefId("PRODUCT",(int)drow["PRODUCTID"]);
                        // proc is written as the raw PROCESSID even in fid mode. setProc sets it
                        // to 0 when a fid file is imported.
                        rdnode.Attributes.Append(xdoc.CreateAttribute("proc")).Value = drow["PROCESSID"].ToString();
						rdnode.Attributes.Append(xdoc.CreateAttribute("brutto")).Value = drow["BRUTTO"].ToString();
						rdnode.Attributes.Append(xdoc.CreateAttribute("netto")).Value = drow["NETTO"].ToString();
						rdnode.Attributes.Append(xdoc.CreateAttribute("total")).Value = drow["TOTAL"].ToString();
						rdnode.Attributes.Append(xdoc.CreateAttribute("fn")).Value = drow["NETTOFLAG"].ToString();
						rdnode.Attributes.Append(xdoc.CreateAttribute("ft")).Value = drow["TOTALFLAG"].ToString();
						rdnode.Attributes.Append(xdoc.CreateAttribute("fs")).Value = drow["SEMIFLAG"].ToString();
					}
				}
			}
			else if (node.ImageIndex == 9)
			{
				DataRow planRow = DataCache.GetRowById("PLANMENU",(Int32)node.Tag);
				xnode = parentNode.AppendChild(xdoc.CreateElement("plan"));
				xnode.Attributes.Append(xdoc.CreateAttribute("id")).Value = node.Tag.ToString();
				xnode.Attributes.Append(xdoc.CreateAttribute("number")).Value = planRow["NUMBER"].ToString();
				// Unlike a recipe's org, a plan's org is always the raw ORGANIZATIONID, whatever
				// refComboBox says.
				xnode.Attributes.Append(xdoc.CreateAttribute("org")).Value = planRow["ORGANIZATIONID"].ToString();
				xnode.Attributes.Append(xdoc.CreateAttribute("date")).Value = ((DateTime)planRow["PLANDATE"]).ToShortDateString();
				xnode.Attributes.Append(xdoc.CreateAttribute("fid")).Value = getSynid(planRow);
				DataRow[] drows = DataCache.MainDataSet.PLANDETAIL.Select(
					"PLANMENUID="+node.Tag.ToString(),"OrderNumber",DataViewRowState.CurrentRows);
				foreach (DataRow drow in drows)
				{
					XmlNode pdnode = xnode.AppendChild(xdoc.CreateElement("pd"));
					pdnode.Attributes.Append(xdoc.CreateAttribute("id")).Value = drow["ID"].ToString();
					pdnode.Attributes.Append(xdoc.CreateAttribute("order")).Value = drow["ORDERNUMBER"].ToString();
                    pdnode.Attributes.Append(xdoc.CreateAttribute("prod")).Value = getRefId("PRODUCT", (int)drow["PRODUCTID"]);
                    pdnode.Attributes.Append(xdoc.CreateAttribute("number")).Value = drow["NUMBER"].ToString();
					pdnode.Attributes.Append(xdoc.CreateAttribute("price")).Value = drow["PRICE"].ToString();
					pdnode.Attributes.Append(xdoc.CreateAttribute("summ")).Value = drow["AMOUNT"].ToString();
					pdnode.Attributes.Append(xdoc.CreateAttribute("cost")).Value = drow["COST"].ToString();
				}
			}
			else if (node.ImageIndex == 11)
			{
				DataRow pRow = DataCache.GetRowById("ORGANIZATION",(Int32)node.Tag);
				xnode = parentNode.AppendChild(xdoc.CreateElement("org"));
				xnode.Attributes.Append(xdoc.CreateAttribute("id")).Value = node.Tag.ToString();
				xnode.Attributes.Append(xdoc.CreateAttribute("name")).Value = pRow["NAME"].ToString();
				xnode.Attributes.Append(xdoc.CreateAttribute("obj")).Value = pRow["OBJECTNAME"].ToString();
				xnode.Attributes.Append(xdoc.CreateAttribute("uaddr")).Value = pRow["ADDRES1"].ToString();
				xnode.Attributes.Append(xdoc.CreateAttribute("faddr")).Value = pRow["ADDRES2"].ToString();
				xnode.Attributes.Append(xdoc.CreateAttribute("phone")).Value = pRow["PHONE"].ToString();
				xnode.Attributes.Append(xdoc.CreateAttribute("inn")).Value = pRow["INN"].ToString();
				xnode.Attributes.Append(xdoc.CreateAttribute("branch")).Value = pRow["BRANCH"].ToString();
				xnode.Attributes.Append(xdoc.CreateAttribute("n1")).Value = pRow["NAME1"].ToString();
				xnode.Attributes.Append(xdoc.CreateAttribute("f1")).Value = pRow["FAMILY1"].ToString();
				xnode.Attributes.Append(xdoc.CreateAttribute("o1")).Value = pRow["FATHER1"].ToString();
				xnode.Attributes.Append(xdoc.CreateAttribute("j1")).Value = pRow["JOBTITLE1"].ToString();
				xnode.Attributes.Append(xdoc.CreateAttribute("n2")).Value = pRow["NAME2"].ToString();
				xnode.Attributes.Append(xdoc.CreateAttribute("f2")).Value = pRow["FAMILY2"].ToString();
				xnode.Attributes.Append(xdoc.CreateAttribute("o2")).Value = pRow["FATHER2"].ToString();
				xnode.Attributes.Append(xdoc.CreateAttribute("j2")).Value = pRow["JOBTITLE2"].ToString();
				xnode.Attributes.Append(xdoc.CreateAttribute("n3")).Value = pRow["NAME3"].ToString();
				xnode.Attributes.Append(xdoc.CreateAttribute("f3")).Value = pRow["FAMILY3"].ToString();
				xnode.Attributes.Append(xdoc.CreateAttribute("o3")).Value = pRow["FATHER3"].ToString();
				xnode.Attributes.Append(xdoc.CreateAttribute("j3")).Value = pRow["JOBTITLE3"].ToString();
				xnode.Attributes.Append(xdoc.CreateAttribute("n4")).Value = pRow["NAME4"].ToString();
				xnode.Attributes.Append(xdoc.CreateAttribute("f4")).Value = pRow["FAMILY4"].ToString();
				xnode.Attributes.Append(xdoc.CreateAttribute("o4")).Value = pRow["FATHER4"].ToString();
				xnode.Attributes.Append(xdoc.CreateAttribute("j4")).Value = pRow["JOBTITLE4"].ToString();
				xnode.Attributes.Append(xdoc.CreateAttribute("fd")).Value = pRow["ISDEFAULT"].ToString();
				xnode.Attributes.Append(xdoc.CreateAttribute("fid")).Value = getSynid(pRow);
			}
			else
				return;

			// Only the five handled kinds reach this point with xnode set. Their checked children
			// are nested under the new element, so the file mirrors the tree's shape.
			foreach (TreeNode nd in node.Nodes)
				if (nd.Checked == true)
					exportNode(nd,xnode);
		}

		/// <summary>
		/// Opens an exchange file for import. A .json extension goes straight to OpenV2File, and
		/// other files are parsed as XML, with a DOMRoot root also routed to OpenV2File. Anything
		/// else is read as a legacy file: its sections become category roots created on first use,
		/// and each node's Tag holds the XmlNode that importItem later reads.
		/// </summary>
		private void openFileButton_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Filter = "Файлы обмена (*.json;*.xml)|*.json;*.xml|Все файлы (*.*)|*.*";
			if (openFileDialog.ShowDialog(DialogOwner.For(this)) != DialogResult.OK)
				return;

			// The choice is made by extension only, so JSON content in a .xml file fails at
			// xdoc.Load below.
			if (Path.GetExtension(openFileDialog.FileName).ToLower() == ".json")
			{
				OpenV2File(openFileDialog.FileName, true);
				return;
			}

			XmlDocument xdoc = new XmlDocument();
			try
			{
				xdoc.Load(openFileDialog.FileName);
			}
			catch (Exception err)
			{
				MessageBox.Show(DialogOwner.For(this),
					"Неверный формат файла." + Environment.NewLine + err.Message);
				return;
			}

			// XML-файл версии 2 имеет корневой элемент DOMRoot.
			if (xdoc.DocumentElement != null && xdoc.DocumentElement.Name == "DOMRoot")
			{
				OpenV2File(openFileDialog.FileName, false);
				return;
			}
			// Only the legacy import uses the load mode, so its combo box is shown again.
			importV2 = false;
			loadModeComboBox.Visible = true;

			XmlAttribute attr = (XmlAttribute)xdoc.SelectSingleNode("*/@refmode");
			refMode = attr!=null && attr.Value=="fid";

			// The roots are reset so that a section absent from this file leaves its root null and
			// is skipped on load.
			importTree.Nodes.Clear();
			ingrTreeNode = null;
			prodTreeNode = null;
			semiTreeNode = null;
			planTreeNode = null;
			orgTreeNode = null;
            
			// Each section's folders are added before its loose products, so under each root the
			// folder nodes come first.
			foreach (XmlNode node in xdoc.SelectNodes("*/ingredients/folder"))
			{
				if (ingrTreeNode==null)
				{
					ingrTreeNode = importTree.Nodes.Add("","Ингредиенты",0,0);
					ingrTreeNode.Checked = true;
				}
				addFolderToLoadTree(node,ingrTreeNode,0);
			}
			// Loose ingredients get image 1 and no recipe children, unlike products added through
			// addProdToLoadTree.
			foreach (XmlNode node in xdoc.SelectNodes("*/ingredients/prod"))
			{
				if (ingrTreeNode==null)
				{
					ingrTreeNode = importTree.Nodes.Add("","Ингредиенты",0,0);
					ingrTreeNode.Checked = true;
				}
				TreeNode pNode = ingrTreeNode.Nodes.Add("",node.Attributes["name"].Value,1,1);
				pNode.Tag = node;
				pNode.Checked = true;
			}
			foreach (XmlNode node in xdoc.SelectNodes("*/products/folder"))
			{
				if (prodTreeNode==null)
				{
					prodTreeNode = importTree.Nodes.Add("","Блюда",0,0);
					prodTreeNode.Checked = true;
				}
				// prodType becomes image prodType+1, so 2 gives product icon 3 and 1 gives
				// semiproduct icon 2. importButton_Click later passes the same numbers into
				// importItem for PRODUCTTYPE.
				addFolderToLoadTree(node,prodTreeNode,2);
			}
			foreach (XmlNode node in xdoc.SelectNodes("*/products/prod"))
			{
				if (prodTreeNode==null)
				{
					prodTreeNode = importTree.Nodes.Add("","Блюда",0,0);
					prodTreeNode.Checked = true;
				}
				addProdToLoadTree(node,prodTreeNode,2);
			}
			foreach (XmlNode node in xdoc.SelectNodes("*/semiproducts/folder"))
			{
				if (semiTreeNode==null)
				{
					semiTreeNode = importTree.Nodes.Add("","Полуфабрикаты",0,0);
					semiTreeNode.Checked = true;
				}
				addFolderToLoadTree(node,semiTreeNode,1);
			}
			foreach (XmlNode node in xdoc.SelectNodes("*/semiproducts/prod"))
			{
				if (semiTreeNode==null)
				{
					semiTreeNode = importTree.Nodes.Add("","Полуфабрикаты",0,0);
					semiTreeNode.Checked = true;
				}
				addProdToLoadTree(node,semiTreeNode,1);
			}
			// Plans are labeled with the number and date text exactly as written in the file, and
			// get image 5.
			foreach (XmlNode pmNode in xdoc.SelectNodes("*/plans/plan"))
			{
				if (planTreeNode==null)
				{
					planTreeNode = importTree.Nodes.Add("","Планы-меню",0,0);
					planTreeNode.Checked = true;
				}
				TreeNode pNode = planTreeNode.Nodes.Add("","№"+pmNode.Attributes["number"].Value+" от "+
					pmNode.Attributes["date"].Value,5,5);
				pNode.Tag = pmNode;
				pNode.Checked = true;
			}
			foreach (XmlNode node in xdoc.SelectNodes("*/organizations/org"))
			{
				if (orgTreeNode==null)
				{
					orgTreeNode = importTree.Nodes.Add("","Организации",0,0);
					orgTreeNode.Checked = true;
				}
				TreeNode pNode = orgTreeNode.Nodes.Add("",node.Attributes["name"].Value,6,6);
				pNode.Tag = node;
				pNode.Checked = true;
			}
			// Every root is checked when created, so any file with at least one known section
			// enables Load. A file with none of them leaves the button as it was.
			foreach (TreeNode node in importTree.Nodes)
				if (node.Checked == true)
				{
					inloadButton.Enabled = true;
					break;
				}
		}

		/// <summary>
		/// Adds a checked folder node tagged with its XmlNode, then its subfolders recursively and
		/// then its products, all with the same prodType.
		/// </summary>
		private TreeNode addFolderToLoadTree(XmlNode folderNode, TreeNode parentNode, int prodType)
		{
			TreeNode fNode = parentNode.Nodes.Add("",folderNode.Attributes["name"].Value,0,0);
			fNode.Tag = folderNode;
			fNode.Checked = true;
			foreach (XmlNode node in folderNode.SelectNodes("folder"))
				addFolderToLoadTree(node,fNode,prodType);
			foreach (XmlNode node in folderNode.SelectNodes("prod"))
				addProdToLoadTree(node,fNode,prodType);
			return fNode;
		}

		/// <summary>
		/// Adds a product with its recipes, all ticked, under a folder or a category root.
		/// </summary>
		private void addProdToLoadTree(XmlNode node, TreeNode fNode, int prodType)
		{
				// The icon is prodType+1, that is 1 ingredient, 2 semiproduct or 3 product, which
				// are the ImageIndex values importItem branches on.
				TreeNode pNode = fNode.Nodes.Add("",node.Attributes["name"].Value,prodType+1,prodType+1);
				pNode.Tag = node;
				pNode.Checked = true;
				// Recipes become leaf nodes with image 4. Their rd details are not shown in the
				// tree and are read from the XmlNode at load time.
				foreach (XmlNode rcNode in node.SelectNodes("recipe"))
				{
					TreeNode rNode = pNode.Nodes.Add("","№"+rcNode.Attributes["number"].Value+" от "+
						rcNode.Attributes["date"].Value,4,4);
					rNode.Tag = rcNode;
					rNode.Checked = true;
				}
		}

        /// <summary>
        /// Открывает и показывает файл обмена версии 2 (JSON или XML) в дереве импорта.
        /// </summary>
        /// <param name="fileName">Путь к файлу</param>
        /// <param name="isJson">true — JSON, false — XML</param>
        private void OpenV2File(string fileName, bool isJson)
        {
            // If parsing throws, the method returns before the tree, importV2 or the load-mode
            // selector are touched.
            importDom = new FenroNoDOM();
            try
            {
                if (isJson)
                    importDom.LoadJSON(fileName);
                else
                    importDom.LoadXML(fileName);
            }
            catch (Exception err)
            {
                MessageBox.Show(DialogOwner.For(this),
                    "Неверный формат файла." + Environment.NewLine + err.Message);
                return;
            }

            importV2 = true;
            // In the version 2 path, each item's status decides whether it is checked, so the
            // legacy load-mode selector is hidden.
            loadModeComboBox.Visible = false;

            importTree.Nodes.Clear();
            ingrTreeNode = prodTreeNode = semiTreeNode = planTreeNode = orgTreeNode = null;

            Cursor.Current = Cursors.WaitCursor;
            // Each model object is compared with the database once. The result drives each node's
            // check, color and suffix, and also the summary report.
            importStatus = importDom.ClassifyForImport();
            logTextBox.Clear();
            // ApplyImportStatus sets checks node by node. With events on, the AfterCheck cascade
            // would replace a child's own check with its parent's.
            suppressTreeCheckEvents = true;
            importTree.BeginUpdate();
            try
            {
                // Roots are created only for non-empty collections, in the order ingredients,
                // semiproducts, products, plans, organizations. The legacy path adds products
                // before semiproducts.
                if (importDom.Root.Ingredients.Count > 0)
                {
                    ingrTreeNode = importTree.Nodes.Add("", "Ингредиенты", 0, 0);
                    foreach (IngredientGroup group in importDom.Root.Ingredients)
                        AddIngredientGroupNode(group, ingrTreeNode);
                }

                if (importDom.Root.Semiproducts.Count > 0)
                {
                    semiTreeNode = importTree.Nodes.Add("", "Полуфабрикаты", 0, 0);
                    foreach (SemiproductGroup group in importDom.Root.Semiproducts)
                        AddSemiproductGroupNode(group, semiTreeNode);
                }

                if (importDom.Root.Products.Count > 0)
                {
                    prodTreeNode = importTree.Nodes.Add("", "Блюда", 0, 0);
                    foreach (ProductGroup group in importDom.Root.Products)
                        AddProductGroupNode(group, prodTreeNode);
                }

                if (importDom.Root.PlanMenus.Count > 0)
                {
                    planTreeNode = importTree.Nodes.Add("", "Планы-меню", 0, 0);
                    foreach (PlanMenu plan in importDom.Root.PlanMenus)
                    {
                        TreeNode node = planTreeNode.Nodes.Add("", "№" + plan.DocNumber.ToString() + " от " + plan.DocDate.ToShortDateString(), 5, 5);
                        node.Tag = plan;
                        ApplyImportStatus(node, plan);
                    }
                }

                if (importDom.Root.Organizations.Count > 0)
                {
                    orgTreeNode = importTree.Nodes.Add("", "Организации", 0, 0);
                    foreach (Organization organization in importDom.Root.Organizations)
                    {
                        TreeNode node = orgTreeNode.Nodes.Add("", organization.Name, 6, 6);
                        node.Tag = organization;
                        ApplyImportStatus(node, organization);
                    }
                }

                // Группы без записей, помеченных к загрузке, сворачиваем и снимаем с них отметку.
                foreach (TreeNode node in importTree.Nodes)
                    AdjustImportContainerNode(node);
            }
            finally
            {
                // EndUpdate and re-enabling events sit in finally, so an exception during building
                // still leaves the tree drawable and checkable.
                importTree.EndUpdate();
                suppressTreeCheckEvents = false;
            }

            WriteImportCheckReport();
            // Load is enabled whenever a root exists, even if every item is unchecked.
            // importV2Click then reports that nothing is checked.
            inloadButton.Enabled = importTree.Nodes.Count > 0;
        }

        /// <summary>
        /// Отмечает узел в зависимости от статуса проверки: новые — отмечены, полные дубли — снята отметка,
        /// отличающиеся и похожие — отмечены и помечены цветом.
        /// </summary>
        private void ApplyImportStatus(TreeNode node, object item)
        {
            ImportItemStatus status;
            // An object missing from importStatus, or a missing status map, counts as new and is
            // checked.
            if (importStatus == null || !importStatus.TryGetValue(item, out status))
            {
                node.Checked = true;
                return;
            }
            switch (status)
            {
                case ImportItemStatus.Duplicate:
                    node.Checked = false;
                    node.ForeColor = System.Drawing.Color.Gray;
                    // The suffix changes only the node's text. The model object in Tag, and its
                    // name, stay as they are.
                    node.Text = node.Text + "  — уже есть";
                    break;
                case ImportItemStatus.Changed:
                    node.Checked = true;
                    node.ForeColor = System.Drawing.Color.Firebrick;
                    node.Text = node.Text + "  — отличается в базе";
                    break;
                case ImportItemStatus.SimilarExists:
                    node.Checked = true;
                    node.ForeColor = System.Drawing.Color.DarkGoldenrod;
                    node.Text = node.Text + "  — есть похожий по имени";
                    break;
                default:
                    node.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// Выводит сводку проверки файла относительно базы: сколько новых, отличающихся, похожих
        /// и уже имеющихся записей, а также сколько всего отмечено к загрузке.
        /// </summary>
        private void WriteImportCheckReport()
        {
            if (importStatus == null)
                return;
            // Counts per type label are kept in an int[4] indexed by the ImportItemStatus value,
            // so any status outside 0–3 would throw here.
            Dictionary<string, int[]> totals = new Dictionary<string, int[]>();
            foreach (KeyValuePair<object, ImportItemStatus> pair in importStatus)
            {
                string typeName = ImportTypeNamePlural(pair.Key);
                int[] counts;
                if (!totals.TryGetValue(typeName, out counts))
                {
                    counts = new int[4];
                    totals[typeName] = counts;
                }
                counts[(int)pair.Value]++;
            }

            Log("Проверка файла относительно базы:");
            // Types are printed in this fixed order. Objects counted under "Прочее" are tallied
            // but never printed.
            string[] typeOrder = new string[] { "Группы", "Ингредиенты", "Полуфабрикаты", "Блюда", "Рецептуры", "Планы-меню", "Организации" };
            int checkedCount = 0;
            foreach (string typeName in typeOrder)
            {
                int[] counts;
                if (!totals.TryGetValue(typeName, out counts))
                    continue;
                List<string> parts = new List<string>();
                if (counts[(int)ImportItemStatus.New] > 0)
                    parts.Add("новых " + counts[(int)ImportItemStatus.New].ToString());
                if (counts[(int)ImportItemStatus.Changed] > 0)
                    parts.Add("отличаются " + counts[(int)ImportItemStatus.Changed].ToString());
                if (counts[(int)ImportItemStatus.SimilarExists] > 0)
                    parts.Add("похожие " + counts[(int)ImportItemStatus.SimilarExists].ToString());
                if (counts[(int)ImportItemStatus.Duplicate] > 0)
                    parts.Add("уже есть " + counts[(int)ImportItemStatus.Duplicate].ToString());
                // The checked total is New + Changed + SimilarExists, the statuses
                // ApplyImportStatus leaves checked; for example, 3 new, 1 changed and 2 duplicates
                // give 4. It comes from the statuses, not from the tree after
                // AdjustImportContainerNode.
                checkedCount += counts[(int)ImportItemStatus.New] + counts[(int)ImportItemStatus.Changed] + counts[(int)ImportItemStatus.SimilarExists];
                Log("  " + typeName + ": " + String.Join(", ", parts.ToArray()));
            }

            if (checkedCount == 0)
                Log("Отмеченных к загрузке записей нет — всё уже есть в базе.");
            else
                Log("Отмечено к загрузке: " + checkedCount.ToString() + ". Проверьте отметки и нажмите «Загрузить».");
        }

        /// <summary>
        /// Рекурсивно отмечает группу, если среди её вложенных записей есть отмеченная;
        /// группы, не попавшие в загрузку, получают снятую отметку. Возвращает статус отметки узла.
        /// </summary>
        private bool AdjustImportContainerNode(TreeNode node)
        {
            // A leaf keeps the check that ApplyImportStatus gave it.
            if (node.Nodes.Count == 0)
                return node.Checked;

            bool childChecked = false;
            foreach (TreeNode child in node.Nodes)
                if (AdjustImportContainerNode(child))
                    childChecked = true;

            // Nodes without a Tag (category roots) and group nodes are containers, so they stay
            // checked only when a descendant is checked. Items with children, such as a product
            // with recipes, stay checked on their own status too. For example, a group holding
            // only duplicates ends unchecked and collapsed.
            bool isContainer = node.Tag == null ||
                node.Tag is IngredientGroup || node.Tag is SemiproductGroup || node.Tag is ProductGroup;
            bool result = childChecked || (!isContainer && node.Checked);
            // This does not cascade, because OpenV2File suppresses AfterCheck during the pass.
            node.Checked = result;
            if (result)
                node.Expand();
            else
                node.Collapse();
            return result;
        }

        /// <summary>
        /// Gives the category label used as a key by WriteImportCheckReport. Any other type falls
        /// into "Прочее".
        /// </summary>
        private string ImportTypeNamePlural(object tag)
        {
            if (tag is IngredientGroup || tag is SemiproductGroup || tag is ProductGroup) return "Группы";
            if (tag is Ingredient) return "Ингредиенты";
            if (tag is Semiproduct) return "Полуфабрикаты";
            if (tag is Product) return "Блюда";
            if (tag is Recipe) return "Рецептуры";
            if (tag is PlanMenu) return "Планы-меню";
            if (tag is Organization) return "Организации";
            return "Прочее";
        }

        #region Построение дерева импорта из модели файла версии 2

        /// <summary>
        /// Adds a group with its status, then its nested groups recursively, then its ingredients
        /// as leaves with image 1. The semiproduct and product variants below follow the same order
        /// and also add each item's recipes.
        /// </summary>
        private void AddIngredientGroupNode(IngredientGroup group, TreeNode parentNode)
        {
            TreeNode node = parentNode.Nodes.Add("", group.Name, 0, 0);
            node.Tag = group;
            ApplyImportStatus(node, group);
            foreach (IngredientGroup child in group.Groups)
                AddIngredientGroupNode(child, node);
            foreach (Ingredient ingredient in group.Ingredients)
            {
                TreeNode ingredientNode = node.Nodes.Add("", ingredient.Name, 1, 1);
                ingredientNode.Tag = ingredient;
                ApplyImportStatus(ingredientNode, ingredient);
            }
        }

        private void AddSemiproductGroupNode(SemiproductGroup group, TreeNode parentNode)
        {
            TreeNode node = parentNode.Nodes.Add("", group.Name, 0, 0);
            node.Tag = group;
            ApplyImportStatus(node, group);
            foreach (SemiproductGroup child in group.Groups)
                AddSemiproductGroupNode(child, node);
            foreach (Semiproduct semiproduct in group.Semiproducts)
            {
                // Semiproducts use image 2 and carry their recipes as children.
                TreeNode semiNode = node.Nodes.Add("", semiproduct.Name, 2, 2);
                semiNode.Tag = semiproduct;
                ApplyImportStatus(semiNode, semiproduct);
                foreach (Recipe recipe in semiproduct.Recipes)
                    AddRecipeNode(recipe, semiNode);
            }
        }

        private void AddProductGroupNode(ProductGroup group, TreeNode parentNode)
        {
            TreeNode node = parentNode.Nodes.Add("", group.Name, 0, 0);
            node.Tag = group;
            ApplyImportStatus(node, group);
            foreach (ProductGroup child in group.Groups)
                AddProductGroupNode(child, node);
            foreach (Product product in group.Products)
            {
                // Products use image 3 and carry their recipes as children.
                TreeNode productNode = node.Nodes.Add("", product.Name, 3, 3);
                productNode.Tag = product;
                ApplyImportStatus(productNode, product);
                foreach (Recipe recipe in product.Recipes)
                    AddRecipeNode(recipe, productNode);
            }
        }

        /// <summary>
        /// Recipes are labeled "№number от date" with image 4, in the same form the legacy tree
        /// uses.
        /// </summary>
        private void AddRecipeNode(Recipe recipe, TreeNode parentNode)
        {
            TreeNode node = parentNode.Nodes.Add("", "№" + recipe.DocNumber.ToString() + " от " + recipe.DocDate.ToShortDateString(), 4, 4);
            node.Tag = recipe;
            ApplyImportStatus(node, recipe);
        }

        /// <summary>
        /// Собирает отмеченные узлы дерева импорта v2 и их модели в набор для сохранения.
        /// </summary>
        private void CollectCheckedDom(TreeNodeCollection nodes, HashSet<object> selected)
        {
            foreach (TreeNode node in nodes)
            {
                // Unchecked nodes are still searched, so a checked recipe under an unchecked
                // product is collected on its own. The HashSet keeps each model object only once.
                if (node.Checked && node.Tag != null)
                    selected.Add(node.Tag);
                if (node.Nodes.Count > 0)
                    CollectCheckedDom(node.Nodes, selected);
            }
        }

        #endregion

        /// <summary>
        /// Only the roots are set here. AfterCheck then copies each root's state down to every
        /// descendant, in both legacy and version 2 trees, because events are suppressed only while
        /// a file is being opened.
        /// </summary>
        private void checkAllRightButton_Click(object sender, System.EventArgs e)
		{
            importTree.BeginUpdate();
            foreach (TreeNode node in importTree.Nodes)
                node.Checked = true;
            importTree.EndUpdate();
        }

        private void uncheckAllRightButton_Click(object sender, System.EventArgs e)
		{
            importTree.BeginUpdate();
            foreach (TreeNode node in importTree.Nodes)
                node.Checked = false;
            importTree.EndUpdate();
        }

		// Все затрагиваемые загрузкой таблицы, родительские первыми — чтобы корректно отменить сохранение
		// и сбросить локальные изменения
		private static readonly string[] affectedTables =
		{
			"ORGANIZATION", "FOLDER", "PRODUCT", "PROCESS", "RECIPE", "RECIPEDETAIL", "PLANMENU", "PLANDETAIL"
		};

		private void importButton_Click(object sender, System.EventArgs e)
		{
			if (!CheckRegistered("загрузка данных в базу"))
				return;
			if (importV2)
			{
				importV2Click();
				return;
			}
			// A fresh dictionary for each load. Each recipe or plan clears and refills it inside
			// importItem.
			detailIdDict = new Dictionary<int,string>();

			try
			{
				// Organizations go first so that setOrg, in fid mode, can find organizations added
				// by this same file through their SYNID. The last argument is the PRODUCTTYPE
				// given to new folders and products: 2 for products, 1 for semiproducts, 0
				// otherwise.
				if (orgTreeNode!=null && orgTreeNode.Checked)
					foreach (TreeNode node in orgTreeNode.Nodes)
						if (node.Checked)
							importItem(node,null,0);
				if (ingrTreeNode!=null && ingrTreeNode.Checked)
					foreach (TreeNode node in ingrTreeNode.Nodes)
						if (node.Checked)
							importItem(node,null,0);
				if (prodTreeNode!=null && prodTreeNode.Checked)
					foreach (TreeNode node in prodTreeNode.Nodes)
						if (node.Checked)
							importItem(node,null,2);
				if (semiTreeNode!=null && semiTreeNode.Checked)
					foreach (TreeNode node in semiTreeNode.Nodes)
						if (node.Checked)
							importItem(node,null,1);
				if (planTreeNode!=null && planTreeNode.Checked)
					foreach (TreeNode node in planTreeNode.Nodes)
						if (node.Checked)
							importItem(node,null,0);
			}
			catch (Exception err)
			{
				// Rows already changed by this import are undone, so none of them is saved later.
				RejectImportChanges(affectedTables);
				MessageBox.Show(DialogOwner.For(this), "Не удалось загрузить данные." + Environment.NewLine + err.Message);
				return;
			}

			// All cached changes are sent in one transaction, parent tables first. The && chain
			// stops at the first failed UpdateTable, so later tables are not sent.
			FirebirdSql.Data.FirebirdClient.FbTransaction fbt = DataCache.BeginTransaction();
			if (DataCache.UpdateTable("ORGANIZATION",fbt) &&
				DataCache.UpdateTable("FOLDER",fbt) &&
				DataCache.UpdateTable("PRODUCT",fbt) &&
				DataCache.UpdateTable("PROCESS",fbt) &&
				DataCache.UpdateTable("RECIPE",fbt) &&
				DataCache.UpdateTable("RECIPEDETAIL",fbt) &&
				DataCache.UpdateTable("PLANMENU",fbt) &&
				DataCache.UpdateTable("PLANDETAIL",fbt))
			{
				DataCache.CommitTransaction(fbt);
				MessageBox.Show(DialogOwner.For(this), "Данные успешно загружены!");
			}
			else
			{
				DataCache.RollbackTransaction(fbt);
				// Rows sent before the failure were accepted in memory, so the tables are read
				// again from the database.
				DataCache.ReloadTables(affectedTables);
				MessageBox.Show(DialogOwner.For(this), "Загрузка отменена!");
			}
			// Cleared after a commit or a rollback. The catch path above has already returned.
			detailIdDict.Clear();
		}

        /// <summary>
        /// Загрузка отмеченных записей файла версии 2 в базу.
        /// </summary>
        private void importV2Click()
        {
            HashSet<object> selected = new HashSet<object>();
            CollectCheckedDom(importTree.Nodes, selected);
            if (selected.Count == 0)
            {
                MessageBox.Show(DialogOwner.For(this), "Не отмечено ни одного элемента для загрузки.");
                return;
            }

            // A blank line separates this run from the file-check report already in the log.
            Log(String.Empty);
            Log("=== Загрузка начата ===");
            bool savedInCache;
            try
            {
                // SaveToDB writes the selected objects into the in-memory tables and reports
                // progress through Log. A false result is treated as a cancel by the user.
                savedInCache = importDom.SaveToDB(selected, 0, Log);
            }
            catch (Exception err)
            {
                // В памяти могли остаться неполные записи — отменяем локальные изменения затронутых таблиц
                RejectImportChanges(affectedTables);
                Log("ОШИБКА: " + err.Message);
                MessageBox.Show(DialogOwner.For(this),
                    "Не удалось загрузить данные." + Environment.NewLine + err.Message);
                return;
            }
            if (!savedInCache)
            {
                // Even on a cancel, rows may already have changed in memory, so the affected
                // tables are rejected.
                RejectImportChanges(affectedTables);
                Log("Загрузка отменена пользователем.");
                MessageBox.Show(DialogOwner.For(this),
                    "Загрузка отменена!");
                return;
            }

            FirebirdSql.Data.FirebirdClient.FbTransaction fbt = DataCache.BeginTransaction();
            bool committed = true;
            // The tables go in affectedTables order, the same parent-first sequence the legacy
            // path spells out, and sending stops at the first failure.
            foreach (string table in affectedTables)
            {
                if (!DataCache.UpdateTable(table, fbt))
                {
                    committed = false;
                    break;
                }
            }
            if (committed)
            {
                DataCache.CommitTransaction(fbt);
                Log("Данные успешно загружены.");
                MessageBox.Show(DialogOwner.For(this),
                    "Данные успешно загружены!");
            }
            else
            {
                DataCache.RollbackTransaction(fbt);
                // После отката изменения в памяти уже не отражают состояние базы — перечитываем данные,
                // чтобы дерево не показывало несуществующие записи
                try
                {
                    DataCache.ReloadTables(affectedTables);
                    Log("Сохранение не выполнено, изменения отменены. Данные перечитаны из базы.");
                    MessageBox.Show(DialogOwner.For(this),
                        "Загрузка отменена!");
                }
                catch (Exception err)
                {
                    Log("Сохранение не выполнено. Не удалось перечитать данные: " + err.Message);
                    MessageBox.Show(DialogOwner.For(this),
                        "Загрузка отменена, но данные не удалось перечитать из базы." + Environment.NewLine + err.Message +
                        Environment.NewLine + "Перезапустите программу, чтобы увидеть актуальные данные.");
                }
            }
        }

        /// <summary>
        /// Отменяет локальные (несохранённые) изменения в таблицах памяти после попытки загрузки.
        /// Ссылочная целостность временно отключена — порядок отмены таблиц здесь не важен.
        /// </summary>
        private static void RejectImportChanges(string[] tables)
        {
            System.Data.DataSet ds = DataCache.MainDataSet;
            bool prevEnforce = ds.EnforceConstraints;
            // The previous EnforceConstraints value is restored in finally, even when a
            // RejectChanges call throws.
            ds.EnforceConstraints = false;
            try
            {
                // The tables are walked from last to first, so child tables are undone before
                // their parents.
                for (int i = tables.Length - 1; i >= 0; i--)
                    ds.Tables[tables[i]].RejectChanges();
            }
            finally
            {
                ds.EnforceConstraints = prevEnforce;
            }
        }

        /// <summary>
        /// Добавляет сообщение в журнал загрузки и сразу перерисовывает его, чтобы видеть ход процесса.
        /// </summary>
        private void Log(string message)
        {
            if (logTextBox == null)
                return;
            logTextBox.AppendText(message + Environment.NewLine);
            // Update repaints at once, so lines appear while a long SaveToDB is still running on
            // the UI thread.
            logTextBox.Update();
        }

		/// <summary>
		/// Maps a legacy element name to its DataCache table name. An unknown name gives an empty
		/// string.
		/// </summary>
		private string getTableNameByNodeName(string nodeName)
		{
			if (nodeName=="folder")
				return "FOLDER";
			else if (nodeName=="prod")
				return "PRODUCT";
			else if (nodeName=="proc")
				return "PROCESS";
			else if (nodeName=="recipe")
				return "RECIPE";
			else if (nodeName=="rd")
				return "RECIPEDETAIL";
			else if (nodeName=="plan")
				return "PLANMENU";
			else if (nodeName=="pd")
				return "PLANDETAIL";
			else if (nodeName=="org")
				return "ORGANIZATION";
			else
				return String.Empty;
		}

		/// <summary>
		/// A row counts as "under the same parent" when its parent column equals parentId.
		/// Organizations and plans have no parent and always compare against 0. For any other
		/// table an exception is thrown.
		/// </summary>
		private bool thatIsParent(DataRow row, int parentId)
		{
			int rowParentId = 0;
			if (row.Table.TableName=="RECIPE")
				rowParentId = (Int32)row["PRODUCTID"];
			else if (row.Table.TableName=="PRODUCT")
				rowParentId = (Int32)row["FOLDERID"];
			else if (row.Table.TableName=="FOLDER")
				rowParentId = (Int32)row["PARENTID"];
			else if (row.Table.TableName=="ORGANIZATION" || row.Table.TableName=="PLANMENU")
				rowParentId = 0;
			else
				throw new Exception(
					"Имя таблицы " + row.Table.TableName + " не найдено");
			// For example, a PRODUCT row with FOLDERID 12 matches parentId 12, and a top-level
			// item imported without a parent row is compared with 0.
			return (rowParentId == parentId);
		}

		/// <summary>
		/// Finds the existing row a legacy element should overwrite, or returns null so that
		/// importItem creates a new one. The file's id is tried first and used only when the row
		/// sits under the same parent; otherwise fid is matched against SYNID. On a match, the m
		/// attribute decides first ("0" update, "1" add), then the load mode (1 update, 2 add), and
		/// mode 0 asks the user.
		/// </summary>
		private DataRow getRow(XmlNode xmlNode, int parentId)
		{
			XmlAttribute idAttr = xmlNode.Attributes["id"];
			string tableName = getTableNameByNodeName(xmlNode.LocalName);
			DataRow row = null;
			if (idAttr!=null)
			{
				// Int32.Parse throws on a non-numeric id. The exception ends the whole load in
				// importButton_Click's catch, which rejects the changes.
				row = DataCache.GetRowById(tableName, Int32.Parse(idAttr.Value));
			}
			// An ID match under a different parent falls through to the fid lookup instead of
			// moving that row.
			if (row!=null && thatIsParent(row, parentId))
			{	
				XmlAttribute modeAttr = xmlNode.Attributes["m"];
				if (modeAttr!=null && modeAttr.Value=="0")
					return row;
				else if (modeAttr!=null && modeAttr.Value=="1")
					return null;
				else if (loadModeComboBox.SelectedIndex==1)
					return row;
				else if (loadModeComboBox.SelectedIndex==2)
					return null;
				else if (MessageBox.Show(DialogOwner.For(this), 
					"Запись таблицы " + tableName + " с ID=" + idAttr.Value +
					" уже существует. Изменить существующую запись и(или) сменить родителя?" +
					Environment.NewLine + "Да - Изменить, Нет - Добавить новую запись",
					"Изменить запись?",MessageBoxButtons.YesNo) 
					== DialogResult.Yes)
					return row;
				else
					return null;
			}

			// An empty fid counts as absent, so elements without a SYNID are added as new rows
			// unless their id matched above.
			XmlAttribute fidAttr = xmlNode.Attributes["fid"];
			if (fidAttr!=null && fidAttr.Value!=String.Empty)
			{
				// Single quotes are doubled so the value stays a valid DataTable filter literal.
				// Only the first matching row is used.
				DataRow[] rows = DataCache.MainDataSet.Tables[tableName].Select("SYNID='"+fidAttr.Value.Replace("'","''")+"'");
				if (rows.Length!=0)
				{
					row = rows[0];
					// A SYNID match under a different parent is not reused. Returning null makes
					// importItem add a new row there.
					if (!thatIsParent(row, parentId))
						return null;
					XmlAttribute modeAttr = xmlNode.Attributes["m"];
					if (modeAttr!=null && modeAttr.Value=="0")
						return row;
					else if (modeAttr!=null && modeAttr.Value=="1")
						return null;
					else if (loadModeComboBox.SelectedIndex==1)
						return row;
					else if (loadModeComboBox.SelectedIndex==2)
						return null;
					else if (MessageBox.Show(DialogOwner.For(this), 
						"Запись " + tableName + " FID=" + fidAttr.Value + " уже есть.",
						"Заменить данные?",MessageBoxButtons.YesNo) 
						== DialogResult.Yes)
						return row;
					else 
						return null;
				}
				else
					return null;
			}
			else
				return null;
		}

		/// <summary>
		/// Copies one attribute into a column when the attribute exists and returns whether it
		/// existed. With isDouble the text goes through Helpers.ParseToDouble; otherwise the string
		/// is assigned and the DataColumn converts it. A conversion error is shown to the user, the
		/// column keeps its old value, and the import carries on.
		/// </summary>
		private bool setFieldValue(DataRow row, string fieldName, XmlNode node, string attrName, bool isDouble = false)
		{
			XmlAttribute attr = node.Attributes[attrName];
			if (attr!=null)
			{
				try
				{
					if (isDouble)
						row[fieldName]=Helpers.ParseToDouble(attr.Value);
					else
						row[fieldName]=attr.Value;
				}
				catch (Exception err)
				{
					MessageBox.Show(DialogOwner.For(this), err.Message);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// In fid mode the recipe's org is looked up by SYNID among the in-memory organizations. If
		/// none is found, the user is told and the exception is rethrown, so importButton_Click
		/// rejects every change made so far. In id mode the number is stored as written.
		/// </summary>
		private bool setOrg(DataRow row, XmlNode node)
		{
			XmlAttribute attr = node.Attributes["org"];
			if (attr!=null)
			{
				if(refMode)
				{
					DataRow[] rows = DataCache.MainDataSet.ORGANIZATION.Select("SYNID='"+attr.Value.Replace("'","''")+"'");
					if (rows.Length != 0)
						row["ORGANIZATIONID"] = rows[0]["ID"];
					else
					{
						Exception err = new Exception("Организация не найдена по внешнему коду: "+attr.Value);
						MessageBox.Show(DialogOwner.For(this), err.Message);
						throw err;
					}
				}
				else
					row["ORGANIZATIONID"] = Int32.Parse(attr.Value);
				return true;
			}
			return false;
		}

		/// <summary>
		/// In fid mode the file's proc is an ID from the source database, so PROCESSID is set to 0
		/// instead of pointing at whatever process has that ID here.
		/// </summary>
		private bool setProc(DataRow row, XmlNode node)
		{
			XmlAttribute attr = node.Attributes["proc"];
			if (attr!=null)
			{
				if(refMode)
				{
					row["PROCESSID"] = 0;
				}
				else
					row["PROCESSID"] = Int32.Parse(attr.Value);
				return true;
			}
			return false;
		}

        /// <summary>
        /// Imports one checked legacy node into its table, then recurses into its checked children
        /// with the row just written as their parent. getRow chooses between updating and creating,
        /// and the node's ImageIndex chooses the field set. Rows are added to the table only while
        /// detached, so an updated row is never added twice.
        /// </summary>
        private void importItem(TreeNode node, DataRow parentRow, int prodType)
        {
            XmlNode xnode = node.Tag as XmlNode;
            DataTable table = DataCache.MainDataSet.Tables[getTableNameByNodeName(xnode.LocalName)];
            DataRow row = getRow(xnode, parentRow != null ? (Int32)parentRow["ID"] : 0);
            if (row == null)
            {
                row = table.NewRow();
                // New rows get a generated ID, a uid from EnsureUid and both timestamps. The
                // file's own id is never copied into a new row.
                row["ID"] = DataCache.GenerateId(table.TableName);
                DataCache.EnsureUid(row);
                row["CDATE"] = DateTime.Now;
                row["UDATE"] = DateTime.Now;
                // PRODUCTTYPE is set only for new folders and products (images 0–3), using the
                // root's prodType; for example, everything under the semiproducts root gets 1.
                if (node.ImageIndex >= 0 && node.ImageIndex <= 3)
                    row["PRODUCTTYPE"] = prodType;
            }
            // SYNID is copied on new and on updated rows, so later fid lookups in this same load
            // can find rows it has just written.
            setFieldValue(row, "SYNID", xnode, "fid");
			
			if (node.ImageIndex == 0)	// folder
			{
				// Parent columns come from the row just written for the parent node, not from the
				// file, so the links use IDs valid in this database. Top-level items get 0.
				row["PARENTID"] = parentRow!=null?parentRow["ID"]:0;
				setFieldValue(row, "NAME", xnode, "name");
				setFieldValue(row, "PRODUCTVIEW", xnode, "view");
				setFieldValue(row, "COLOR", xnode, "color");
				setFieldValue(row, "CONSIST", xnode, "cons");
				setFieldValue(row, "TASTE", xnode, "taste");
				setFieldValue(row, "DRY", xnode, "fdry");
				setFieldValue(row, "GREASE", xnode, "ffat");
				setFieldValue(row, "SUGER", xnode, "fsug");
				setFieldValue(row, "SALT", xnode, "fsalt");
				setFieldValue(row, "GERBER", xnode, "gerb", true);
				setFieldValue(row, "KMA", xnode, "kma");
				setFieldValue(row, "BGKP", xnode, "bgkp");
				setFieldValue(row, "ECOLI", xnode, "ecoli");
				setFieldValue(row, "SAUREUS", xnode, "saur");
				setFieldValue(row, "PROTEUS", xnode, "prot");
				setFieldValue(row, "PATOGEN", xnode, "pato");
				setFieldValue(row, "DRYK", xnode, "dryk", true);
				setFieldValue(row, "SALTMAX", xnode, "smax", true);
				setFieldValue(row, "BIOSANPIN", xnode, "sp");
				setFieldValue(row, "REMARK", xnode, "rem");
				// A detached row came from NewRow in this call; rows found by getRow are already
				// in the table.
				if (row.RowState==DataRowState.Detached)
					table.Rows.Add(row);
			}
			else if (node.ImageIndex >= 1 && node.ImageIndex<=3)	// ing., semi., prod.
			{
				row["FOLDERID"] = parentRow!=null?parentRow["ID"]:0;
				setFieldValue(row, "NAME", xnode, "name");
				setFieldValue(row, "STATE", xnode, "state");
				setFieldValue(row, "UNIT", xnode, "unit");
				setFieldValue(row, "GRAMM", xnode, "grm", true);
				setFieldValue(row, "BUYPRICE", xnode, "cost", true);
				setFieldValue(row, "WHITE", xnode, "wh", true);
				setFieldValue(row, "GREASE", xnode, "gr", true);
				setFieldValue(row, "CH", xnode, "ch", true);
				setFieldValue(row, "DRY", xnode, "dry", true);
				setFieldValue(row, "SUGER", xnode, "sug", true);
				setFieldValue(row, "FAT", xnode, "fat", true);
				setFieldValue(row, "ALKO", xnode, "alko", true);
				setFieldValue(row, "REMARK", xnode, "rem");
				if (row.RowState==DataRowState.Detached)
					table.Rows.Add(row);
				// Process rows are tied to this product's ID. getProcessRow returns null when the
				// element asks for its row to be deleted, and the element is then skipped.
				foreach (XmlNode xnd in xnode.SelectNodes("proc"))
				{
					DataRow drow = getProcessRow(xnd,(Int32)row["ID"],"PRODUCTID");
					if (drow == null)
						continue;
					setFieldValue(drow, "NAME", xnd, "name");
					setFieldValue(drow, "COLDPROC", xnd, "cold", true);
					setFieldValue(drow, "HOTPROC", xnd, "hot", true);
					setFieldValue(drow, "FINALPROC", xnd, "fin", true);
					setFieldValue(drow, "WHITE", xnd, "wh", true);
					setFieldValue(drow, "GREASE", xnd, "gr", true);
					setFieldValue(drow, "CH", xnd, "ch", true);
					setFieldValue(drow, "ISDEFAULT", xnd, "fd");
					if (drow.RowState==DataRowState.Detached)
						DataCache.MainDataSet.PROCESS.Rows.Add(drow);
				}
			}
			else if (node.ImageIndex == 4)	// recipe
			{
				row["PRODUCTID"] = parentRow!=null?parentRow["ID"]:0;
				setFieldValue(row, "NUMBER", xnode, "number");
				setOrg(row,xnode);
				setFieldValue(row, "RECIPEDATE", xnode, "date");
				setFieldValue(row, "PRICE", xnode, "price", true);
				setFieldValue(row, "PRODUCTTOTAL", xnode, "total");
				setFieldValue(row, "TOTAL", xnode, "stotal", true);
				setFieldValue(row, "PRODUCTVIEW", xnode, "view");
				setFieldValue(row, "COLOR", xnode, "color");
				setFieldValue(row, "CONSIST", xnode, "cons");
				setFieldValue(row, "TASTE", xnode, "taste");
				setFieldValue(row, "TECH", xnode, "tech");
				setFieldValue(row, "ISDEFAULT", xnode, "fd");
				if (row.RowState==DataRowState.Detached)
					table.Rows.Add(row);

				// The dictionary is refilled with every current detail of this recipe.
				// getDetailRow removes the ones the file matches, and with d="1" the rest are
				// deleted afterwards.
				detailIdDict.Clear();
				XmlAttribute delAttr = xnode.Attributes["d"];
				bool needDelete = delAttr!=null && delAttr.Value=="1";
				fillDetailList(DataCache.MainDataSet.RECIPEDETAIL,(Int32)row["ID"],"RECIPEID");

				foreach (XmlNode xnd in xnode.SelectNodes("rd"))
				{
					DataRow drow = getDetailRow(xnd,(Int32)row["ID"],"RECIPEID");
					if (drow == null)
						continue;
					setFieldValue(drow, "ORDERNUMBER", xnd, "order");
					setProc(drow, xnd);
					setFieldValue(drow, "BRUTTO", xnd, "brutto", true);
					setFieldValue(drow, "NETTO", xnd, "netto", true);
					setFieldValue(drow, "TOTAL", xnd, "total", true);
					setFieldValue(drow, "NETTOFLAG", xnd, "fn");
					setFieldValue(drow, "TOTALFLAG", xnd, "ft");
					setFieldValue(drow, "SEMIFLAG", xnd, "fs");
					setFieldValue(drow, "TEXT", xnd, "text");
					if (drow.RowState==DataRowState.Detached)
						DataCache.MainDataSet.RECIPEDETAIL.Rows.Add(drow);
				}
				// Deletion runs only after every line has been matched, so only details with no
				// matching line are removed.
				if (needDelete)
					deleteNeedlessDetails(DataCache.MainDataSet.RECIPEDETAIL);
			}
			else if (node.ImageIndex == 5)	// plan
			{
				setFieldValue(row, "NUMBER", xnode, "number");
				// A plan's org is copied as a raw ID even in fid mode, just as the export writes
				// it.
				setFieldValue(row, "ORGANIZATIONID", xnode, "org");
				setFieldValue(row, "PLANDATE", xnode, "date");
				if (row.RowState==DataRowState.Detached)
					table.Rows.Add(row);

				detailIdDict.Clear();
				XmlAttribute delAttr = xnode.Attributes["d"];
				bool needDelete = delAttr!=null && delAttr.Value=="1";
				fillDetailList(DataCache.MainDataSet.PLANDETAIL,(Int32)row["ID"],"PLANMENUID");

				foreach (XmlNode xnd in xnode.SelectNodes("pd"))
				{
					// Plan details use the same matching as recipe details, with PLANMENUID as the
					// parent column.
					DataRow drow = getDetailRow(xnd,(Int32)row["ID"],"PLANMENUID");
					if (drow == null)
						continue;
					setFieldValue(drow, "ORDERNUMBER", xnd, "order");
					setFieldValue(drow, "NUMBER", xnd, "number", true);
					setFieldValue(drow, "PRICE", xnd, "price", true);
					setFieldValue(drow, "AMOUNT", xnd, "summ", true);
					setFieldValue(drow, "COST", xnd, "cost", true);
					if (drow.RowState==DataRowState.Detached)
						DataCache.MainDataSet.PLANDETAIL.Rows.Add(drow);
				}
				if (needDelete)
					deleteNeedlessDetails(DataCache.MainDataSet.PLANDETAIL);
			}
			else if (node.ImageIndex == 6)	// org
			{
				setFieldValue(row, "NAME", xnode, "name");
				setFieldValue(row, "OBJECTNAME", xnode, "obj");
				setFieldValue(row, "ADDRES1", xnode, "uaddr");
				setFieldValue(row, "ADDRES2", xnode, "faddr");
				setFieldValue(row, "PHONE", xnode, "phone");
				setFieldValue(row, "INN", xnode, "inn");
				setFieldValue(row, "BRANCH", xnode, "branch");
				setFieldValue(row, "NAME1", xnode, "n1");
				setFieldValue(row, "FAMILY1", xnode, "f1");
				setFieldValue(row, "FATHER1", xnode, "o1");
				setFieldValue(row, "JOBTITLE1", xnode, "j1");
				setFieldValue(row, "NAME2", xnode, "n2");
				setFieldValue(row, "FAMILY2", xnode, "f2");
				setFieldValue(row, "FATHER2", xnode, "o2");
				setFieldValue(row, "JOBTITLE2", xnode, "j2");
				setFieldValue(row, "NAME3", xnode, "n3");
				setFieldValue(row, "FAMILY3", xnode, "f3");
				setFieldValue(row, "FATHER3", xnode, "o3");
				setFieldValue(row, "JOBTITLE3", xnode, "j3");
				setFieldValue(row, "NAME4", xnode, "n4");
				setFieldValue(row, "FAMILY4", xnode, "f4");
				setFieldValue(row, "FATHER4", xnode, "o4");
				setFieldValue(row, "JOBTITLE4", xnode, "j4");
				setFieldValue(row, "ISDEFAULT", xnode, "fd");
				if (row.RowState==DataRowState.Detached)
					table.Rows.Add(row);
			}
			// Each child gets the row written here as its parent; for example, a recipe under a
			// product gets that product's new or reused ID as PRODUCTID.
			foreach (TreeNode childNode in node.Nodes)
				if (childNode.Checked)
					importItem(childNode,row,prodType);
		}

		/// <summary>
		/// Finds or creates the detail row for an rd or pd element under the given recipe or plan,
		/// resolving the product reference first. With an id, an existing row under the same parent
		/// is updated or replaced according to m, the load mode or a prompt. Without an id, a still
		/// unmatched detail of the same product under this parent is reused. New rows get a fresh
		/// ID, the parent and the product.
		/// </summary>
		private DataRow getDetailRow(XmlNode xmlNode, int parentId, string parentFieldName)
		{
			int newProductId = 0;
			XmlAttribute prodAttr = xmlNode.Attributes["prod"];
			if (prodAttr!=null)
			{
				// In fid mode exactly one product must have the SYNID. Otherwise the import is
				// stopped with a message and an exception.
				if(refMode)
				{
					DataRow[] rows = DataCache.MainDataSet.PRODUCT.Select("SYNID='"+prodAttr.Value.Replace("'","''")+"'");
					if (rows.Length == 1)
						newProductId = (Int32)rows[0]["ID"];
					else
					{
						Exception err;
						if (rows.Length == 0)
							err = new Exception("Ингредиент/полуфабрикат не найден по внешнему коду: "+
								prodAttr.Value+Environment.NewLine+"Данные не будут загружены!");
						else
						{
							string names = String.Empty;
							foreach (DataRow foundRow in rows)
								names = names + Environment.NewLine+foundRow["NAME"].ToString();
							err = new Exception("По внешнему коду: "+prodAttr.Value+
								" найдено более одного ингредиента/полуфабриката:"+names+Environment.NewLine+
								"Исправьте ошибку и повторите загрузку данных.");
						}
						MessageBox.Show(DialogOwner.For(this), err.Message);
						throw err;
					}
				}
				else
					newProductId = Int32.Parse(prodAttr.Value);
			}

			DataRow row = null;
			XmlAttribute idAttr = xmlNode.Attributes["id"];
			string tableName = getTableNameByNodeName(xmlNode.LocalName);
			if (idAttr!=null)
			{
				row = DataCache.GetRowById(tableName, Int32.Parse(idAttr.Value));
				if (row!=null)
				{
					// A row found by ID under another parent is left untouched, and a new row is
					// created for this parent.
					if (parentId!=(Int32)row[parentFieldName])
					{
						row = DataCache.MainDataSet.Tables[tableName].NewRow();
						row["ID"]=DataCache.GenerateId(tableName);
						row[parentFieldName]=parentId;
						row["PRODUCTID"]=newProductId;
						return row;
					}
					// m="-1" deletes the matched detail and returns null, so importItem skips the
					// line. m="1", load mode 2 or a No answer creates a new row instead. Reusing
					// the row (load mode 1 or a Yes answer) removes its ID from detailIdDict, so
					// deleteNeedlessDetails keeps it.
					XmlAttribute modeAttr = xmlNode.Attributes["m"];
					if (modeAttr!=null && modeAttr.Value=="-1")
					{
						row.Delete();
						return null;
					}
					else if (modeAttr!=null && modeAttr.Value=="1")
					{
						row = DataCache.MainDataSet.Tables[tableName].NewRow();
						row["ID"]=DataCache.GenerateId(tableName);
						row[parentFieldName]=parentId;
						row["PRODUCTID"]=newProductId;
						return row;
					}
					else if (loadModeComboBox.SelectedIndex==1)
						detailIdDict.Remove((Int32)row["ID"]);
					else if (loadModeComboBox.SelectedIndex==2)
					{
						row = DataCache.MainDataSet.Tables[tableName].NewRow();
						row["ID"]=DataCache.GenerateId(tableName);
						row[parentFieldName]=parentId;
						row["PRODUCTID"]=newProductId;
						return row;
					}
					else if (MessageBox.Show(DialogOwner.For(this), 
						"Запись таблицы " + tableName + " с ID=" + idAttr.Value +
						" уже существует и принадлежит другому родителю. Изменить существующую запись и сменить родителя?" +
						Environment.NewLine+"Да - Изменить, Нет - Добавить новую запись",
						"Изменить запись?",MessageBoxButtons.YesNo) 
						== DialogResult.No)
					{
						row = DataCache.MainDataSet.Tables[tableName].NewRow();
						row["ID"]=DataCache.GenerateId(tableName);
						row[parentFieldName]=parentId;
						row["PRODUCTID"]=newProductId;
						return row;
					}
					else
						detailIdDict.Remove((Int32)row["ID"]);
				}
			}
			else
				foreach (DataRow dRow in DataCache.MainDataSet.Tables[tableName].Select(
					"PRODUCTID='"+newProductId.ToString()+"' and "+parentFieldName+"='"+parentId.ToString()+"'"))
				{
					// Only rows still listed in detailIdDict are reused, and each is removed once
					// used. Two file lines for the same product therefore claim two different
					// existing rows, for example the first two unmatched flour lines in table
					// order.
					if (detailIdDict.ContainsKey((Int32)dRow["ID"]))
					{
						detailIdDict.Remove((Int32)dRow["ID"]);
						return dRow;
					}
				} 
			// Reached when the id is unknown or no unmatched detail fits. The new row stays
			// detached until importItem adds it.
			if (row == null)
			{
				row = DataCache.MainDataSet.Tables[tableName].NewRow();
				row["ID"]=DataCache.GenerateId(tableName);
				row[parentFieldName]=parentId;
				row["PRODUCTID"]=newProductId;
			}
			return row;
		}

		/// <summary>
		/// Lists every detail of the parent in detailIdDict. The caller clears it first, because
		/// Dictionary.Add throws on a duplicate key.
		/// </summary>
		private void fillDetailList(DataTable table, int parentId, string parentFieldName)
		{
			foreach (DataRow dRow in table.Select(parentFieldName+"='"+parentId.ToString()+"'"))
				detailIdDict.Add((Int32)dRow["ID"],String.Empty);
		}

		/// <summary>
		/// Deletes each detail still listed, that is, every existing detail of this recipe or plan
		/// that no file line matched.
		/// </summary>
		private void deleteNeedlessDetails(DataTable table)
		{
			foreach (int dId in detailIdDict.Keys)
			{
				DataRow[] foundRows = table.Select("ID="+dId.ToString());
				if (foundRows.Length!=0)
					foundRows[0].Delete();
			}
		}

		/// <summary>
		/// Finds or creates a PROCESS row for a product. It works like getDetailRow, but without
		/// product matching or detailIdDict tracking, and process rows are never removed
		/// afterwards.
		/// </summary>
		private DataRow getProcessRow(XmlNode xmlNode, int parentId, string parentFieldName)
		{
			DataRow row = null;
			XmlAttribute idAttr = xmlNode.Attributes["id"];
			string tableName = getTableNameByNodeName(xmlNode.LocalName);
			if (idAttr!=null)
			{
				row = DataCache.GetRowById(tableName, Int32.Parse(idAttr.Value));
				if (row!=null)
				{
					// As in getDetailRow, a row under another parent is left alone and a new one
					// is made. Here, though, the update choices (load mode 1 or a Yes answer)
					// return the existing row directly.
					if (parentId!=(Int32)row[parentFieldName])
					{
						row = DataCache.MainDataSet.Tables[tableName].NewRow();
						row["ID"]=DataCache.GenerateId(tableName);
						row[parentFieldName]=parentId;
						return row;
					}
					XmlAttribute modeAttr = xmlNode.Attributes["m"];
					if (modeAttr!=null && modeAttr.Value=="-1")
					{
						row.Delete();
						return null;
					}
					else if (modeAttr!=null && modeAttr.Value=="1")
					{
						row = DataCache.MainDataSet.Tables[tableName].NewRow();
						row["ID"]=DataCache.GenerateId(tableName);
						row[parentFieldName]=parentId;
						return row;
					}
					else if (loadModeComboBox.SelectedIndex==1)
						return row;
					else if (loadModeComboBox.SelectedIndex==2)
					{
						row = DataCache.MainDataSet.Tables[tableName].NewRow();
						row["ID"]=DataCache.GenerateId(tableName);
						row[parentFieldName]=parentId;
						return row;
					}
					else if (MessageBox.Show(DialogOwner.For(this), 
						"Запись таблицы " + tableName + " с ID=" + idAttr.Value +
						" уже существует и принадлежит другому родителю. Изменить существующую запись и сменить родителя?" +
						Environment.NewLine+"Да - Изменить, Нет - Добавить новую запись",
						"Изменить запись?",MessageBoxButtons.YesNo) 
						== DialogResult.No)
					{
						row = DataCache.MainDataSet.Tables[tableName].NewRow();
						row["ID"]=DataCache.GenerateId(tableName);
						row[parentFieldName]=parentId;
						return row;
					}
					else
						return row;
				}
				else
				{
					row = DataCache.MainDataSet.Tables[tableName].NewRow();
					row["ID"]=DataCache.GenerateId(tableName);
					row[parentFieldName]=parentId;
				}
			}
			else
			{
				row = DataCache.MainDataSet.Tables[tableName].NewRow();
				row["ID"]=DataCache.GenerateId(tableName);
				row[parentFieldName]=parentId;
			}
			return row;
		}

        /// <summary>
        /// Checks in the output tree everything that checked recipes and plans depend on: the
        /// products in their details, the main recipes of semiproducts followed to any depth, and
        /// the organizations involved. The work runs breadth-first over recipe IDs, and
        /// expandedRecipes lets each recipe expand only once, so recipes that refer to each other
        /// still finish.
        /// </summary>
        private void includeRefButton_Click(object sender, EventArgs e)
        {
            outputTreeView.BeginUpdate();
            try
            {
                // Собираем отмеченные рецептуры и планы-меню на один проход по дереву
                List<TreeNode> checkedRecipes = new List<TreeNode>();
                List<TreeNode> checkedPlans = new List<TreeNode>();
                collectCheckedNodes(outputTreeView.Nodes, checkedRecipes, checkedPlans);

                HashSet<int> expandedRecipes = new HashSet<int>();
                Queue<int> queue = new Queue<int>();
                HashSet<int> orgIds = new HashSet<int>();

                // Recipe nodes keep the RECIPE ID in Tag, and plan nodes keep the PLANMENU ID.
                foreach (TreeNode node in checkedRecipes)
                    enqueueRecipe((int)node.Tag, queue, expandedRecipes);

                // Для отмеченных планов-меню в очередь попадают основные рецептуры блюд плана
                // среди рецептур организации плана; если такой рецептуры нет, отмечается само блюдо.
                foreach (TreeNode node in checkedPlans)
                {
                    int planMenuId = (int)node.Tag;
                    DataRow planRow = DataCache.GetRowById("PLANMENU", planMenuId);
                    if (planRow == null)
                        continue;
                    int planOrgId = (int)planRow["ORGANIZATIONID"];
                    // 0 means no organization. Such a plan still passes 0 to resolveMainRecipe,
                    // which then looks only at recipes whose ORGANIZATIONID is 0.
                    if (planOrgId != 0)
                        orgIds.Add(planOrgId);
                    foreach (DataRow pd in DataCache.MainDataSet.PLANDETAIL.Select("PLANMENUID=" + planMenuId.ToString()))
                    {
                        int productId = (int)pd["PRODUCTID"];
                        if (productId == 0)
                            continue;
                        // A product without a node in the output tree is skipped.
                        TreeNode productNode = outputTreeView.EnsureProductNode(productId);
                        if (productNode == null)
                            continue; // блюдо удалено из базы — пропускаем
                        // The plan's organization narrows the choice of recipe. When no recipe
                        // fits, the product itself is checked instead.
                        int? recipeId = resolveMainRecipe(productId, planOrgId);
                        if (recipeId != null)
                            enqueueRecipe(recipeId.Value, queue, expandedRecipes);
                        else
                            outputTreeView.CheckWithAncestors(productNode);
                    }
                }

                // Each dequeued recipe checks its own node and records its organization, then
                // checks each product in its details. A semiproduct's main recipe joins the queue,
                // so nested semiproducts are covered to any depth.
                while (queue.Count > 0)
                {
                    int recipeId = queue.Dequeue();
                    TreeNode recipeNode = ensureRecipeNode(recipeId);
                    // Checking with ancestors keeps every parent node ticked. Without it, the
                    // legacy exportNode, which recurses only into checked nodes, would never reach
                    // the item.
                    if (recipeNode != null)
                        outputTreeView.CheckWithAncestors(recipeNode);

                    DataRow recipeRow = DataCache.GetRowById("RECIPE", recipeId);
                    if (recipeRow != null)
                    {
                        int orgId = (int)recipeRow["ORGANIZATIONID"];
                        if (orgId != 0)
                            orgIds.Add(orgId);
                    }

                    // Select's default row state skips details that are deleted in memory.
                    foreach (DataRow detail in DataCache.MainDataSet.RECIPEDETAIL.Select("RECIPEID=" + recipeId.ToString()))
                    {
                        int productId = (int)detail["PRODUCTID"];
                        if (productId == 0)
                            continue; // текстовая строка без ссылки
                        DataRow productRow = DataCache.GetRowById("PRODUCT", productId);
                        if (productRow == null)
                            continue; // ингредиент/полуфабрикат удалён из базы — пропускаем

                        TreeNode productNode = outputTreeView.EnsureProductNode(productId);
                        if (productNode != null)
                            outputTreeView.CheckWithAncestors(productNode);

                        // Полуфабрикат раскрывается в его основную рецептуру.
                        if ((int)productRow["PRODUCTTYPE"] == 1)
                        {
                            // Semiproducts are resolved across all organizations (null), unlike
                            // the products of a plan.
                            int? subRecipeId = resolveMainRecipe(productId, null);
                            if (subRecipeId != null)
                                enqueueRecipe(subRecipeId.Value, queue, expandedRecipes);
                        }
                    }
                }

                // Organizations are checked last, after all recipes have been expanded, so each
                // collected ID is handled once.
                foreach (int orgId in orgIds)
                {
                    TreeNode orgNode = outputTreeView.EnsureOrganizationNode(orgId);
                    if (orgNode != null)
                        outputTreeView.CheckWithAncestors(orgNode);
                }
            }
            finally
            {
                outputTreeView.EndUpdate();
            }
        }

        /// <summary>
        /// HashSet.Add returns false for an ID already seen, so each recipe enters the queue at
        /// most once.
        /// </summary>
        private void enqueueRecipe(int recipeId, Queue<int> queue, HashSet<int> visited)
        {
            if (visited.Add(recipeId))
                queue.Enqueue(recipeId);
        }

        /// <summary>
        /// Collects checked recipe nodes (images 6 and 7) and plan nodes (image 9) at any depth,
        /// using the same image indices as exportNode.
        /// </summary>
        private void collectCheckedNodes(TreeNodeCollection nodes, List<TreeNode> recipes, List<TreeNode> plans)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Checked)
                {
                    if (node.ImageIndex == 6 || node.ImageIndex == 7)
                        recipes.Add(node);
                    else if (node.ImageIndex == 9)
                        plans.Add(node);
                }
                if (node.Nodes.Count > 0)
                    collectCheckedNodes(node.Nodes, recipes, plans);
            }
        }

        /// <summary>
        /// Looks up a recipe's node among the direct children of its product's node by the key "r"
        /// + ID. Returns null when the recipe row, the product node or the key is missing.
        /// </summary>
        private TreeNode ensureRecipeNode(int recipeId)
        {
            DataRow recipeRow = DataCache.GetRowById("RECIPE", recipeId);
            if (recipeRow == null)
                return null;
            TreeNode productNode = outputTreeView.EnsureProductNode((int)recipeRow["PRODUCTID"]);
            if (productNode == null)
                return null;
            TreeNode[] found = productNode.Nodes.Find("r" + recipeId.ToString(), false);
            if (found.Length == 0)
                return null;
            return found[0];
        }

        /// <summary>
        /// Выбирает основную рецептуру блюда среди рецептур указанной организации (если она задана),
        /// иначе среди всех рецептур блюда. Основной считается рецептура с признаком «по умолчанию», а при её
        /// отсутствии — самая поздняя по дате. Возвращает null, если подходящих рецептур нет.
        /// </summary>
        private int? resolveMainRecipe(int productId, int? orgId)
        {
            string filter = "PRODUCTID=" + productId.ToString();
            if (orgId != null)
                filter += " and ORGANIZATIONID=" + orgId.Value.ToString();
            DataRow[] rows = DataCache.MainDataSet.RECIPE.Select(filter);
            if (rows.Length == 0)
                return null;
            // The first row in Select order with ISDEFAULT equal to 1 wins. Convert.ToInt32
            // accepts whatever numeric type the column holds.
            foreach (DataRow row in rows)
                if (Convert.ToInt32(row["ISDEFAULT"]) == 1)
                    return (int)row["ID"];
            DataRow latest = null;
            // Without a default flag, the row with the later RECIPEDATE wins. On equal dates the
            // row found first stays.
            foreach (DataRow row in rows)
                if (latest == null || ((DateTime)row["RECIPEDATE"]) > ((DateTime)latest["RECIPEDATE"]))
                    latest = row;
            return latest == null ? (int?)null : (int)latest["ID"];
        }

        private void uniLeftToolStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
		
		}

		/// <summary>
		/// The reference mode applies only to the legacy export, so it is shown only for index 0.
		/// </summary>
		private void versionComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			refLabel.Visible = versionComboBox.SelectedIndex == 0;
			refComboBox.Visible = versionComboBox.SelectedIndex == 0;
		}

		#region Component Designer generated code
		/// <summary>
		/// Disposes the designer's component container only on an explicit Dispose, then lets the
		/// base class clean up.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components!=null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: one tab holds a split with the export tree and its toolbar on the left.
		/// On the right sits a horizontal split whose top panel receives importTree in Init and
		/// whose bottom panel shows the log.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.uniExchangeTabPage = new System.Windows.Forms.TabPage();
			this.uniExchangeSplit = new System.Windows.Forms.SplitContainer();
			this.outputTreeView = new FenroNo.MainTreeView();
			this.uniLeftToolStrip = new System.Windows.Forms.ToolStrip();
			this.checkAllLeftButton = new System.Windows.Forms.ToolStripButton();
			this.uncheckAllLeftButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.includeRefButton = new System.Windows.Forms.ToolStripButton();
			this.versionComboBox = new System.Windows.Forms.ToolStripComboBox();
			this.refLabel = new System.Windows.Forms.ToolStripLabel();
			this.refComboBox = new System.Windows.Forms.ToolStripComboBox();
			this.outloadButton = new System.Windows.Forms.ToolStripButton();
			this.importContainer = new System.Windows.Forms.SplitContainer();
			this.logTextBox = new System.Windows.Forms.TextBox();
			this.uniRightToolStrip = new System.Windows.Forms.ToolStrip();
			this.openFileButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.checkAllRightButton = new System.Windows.Forms.ToolStripButton();
			this.uncheckAllRightButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.inloadButton = new System.Windows.Forms.ToolStripButton();
			this.loadModeComboBox = new System.Windows.Forms.ToolStripComboBox();
			this.tabControl1.SuspendLayout();
			this.uniExchangeTabPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uniExchangeSplit)).BeginInit();
			this.uniExchangeSplit.Panel1.SuspendLayout();
			this.uniExchangeSplit.Panel2.SuspendLayout();
			this.uniExchangeSplit.SuspendLayout();
			this.uniLeftToolStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.importContainer)).BeginInit();
			this.importContainer.Panel2.SuspendLayout();
			this.importContainer.SuspendLayout();
			this.uniRightToolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.uniExchangeTabPage);
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Margin = new System.Windows.Forms.Padding(4);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(1016, 619);
			this.tabControl1.TabIndex = 0;
			// 
			// uniExchangeTabPage
			// 
			this.uniExchangeTabPage.Controls.Add(this.uniExchangeSplit);
			this.uniExchangeTabPage.Location = new System.Drawing.Point(4, 25);
			this.uniExchangeTabPage.Margin = new System.Windows.Forms.Padding(4);
			this.uniExchangeTabPage.Name = "uniExchangeTabPage";
			this.uniExchangeTabPage.Padding = new System.Windows.Forms.Padding(4);
			this.uniExchangeTabPage.Size = new System.Drawing.Size(1008, 590);
			this.uniExchangeTabPage.TabIndex = 0;
			this.uniExchangeTabPage.Text = "Универсальный обмен";
			this.uniExchangeTabPage.UseVisualStyleBackColor = true;
			// 
			// uniExchangeSplit
			// 
			this.uniExchangeSplit.Dock = System.Windows.Forms.DockStyle.Fill;
			this.uniExchangeSplit.Location = new System.Drawing.Point(4, 4);
			this.uniExchangeSplit.Margin = new System.Windows.Forms.Padding(4);
			this.uniExchangeSplit.Name = "uniExchangeSplit";
			// 
			// uniExchangeSplit.Panel1
			// 
			this.uniExchangeSplit.Panel1.Controls.Add(this.outputTreeView);
			this.uniExchangeSplit.Panel1.Controls.Add(this.uniLeftToolStrip);
			// 
			// uniExchangeSplit.Panel2
			// 
			this.uniExchangeSplit.Panel2.Controls.Add(this.importContainer);
			this.uniExchangeSplit.Panel2.Controls.Add(this.uniRightToolStrip);
			this.uniExchangeSplit.Size = new System.Drawing.Size(1000, 582);
			this.uniExchangeSplit.SplitterDistance = 499;
			this.uniExchangeSplit.SplitterWidth = 5;
			this.uniExchangeSplit.TabIndex = 0;
			// 
			// outputTreeView
			// 
			this.outputTreeView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.outputTreeView.DataSet = null;
			this.outputTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.outputTreeView.HideSelection = false;
			this.outputTreeView.ImageIndex = 0;
			this.outputTreeView.LastNodePath = "";
			this.outputTreeView.Location = new System.Drawing.Point(0, 28);
			this.outputTreeView.Margin = new System.Windows.Forms.Padding(4);
			this.outputTreeView.Name = "outputTreeView";
			this.outputTreeView.SearchMode = false;
			this.outputTreeView.SelectedImageIndex = 0;
			this.outputTreeView.ShowEmptyNodes = true;
			this.outputTreeView.ShowFoldersOnly = false;
			this.outputTreeView.ShowIngredients = true;
			this.outputTreeView.ShowOrganizations = false;
			this.outputTreeView.ShowPlans = false;
			this.outputTreeView.ShowProducts = true;
			this.outputTreeView.ShowRecipes = true;
			this.outputTreeView.ShowSemis = true;
			this.outputTreeView.Size = new System.Drawing.Size(499, 554);
			this.outputTreeView.TabIndex = 1;
			// 
			// uniLeftToolStrip
			// 
			this.uniLeftToolStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
			this.uniLeftToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.checkAllLeftButton,
            this.uncheckAllLeftButton,
            this.toolStripSeparator2,
            this.includeRefButton,
            this.versionComboBox,
            this.refLabel,
            this.refComboBox,
            this.outloadButton});
			this.uniLeftToolStrip.Location = new System.Drawing.Point(0, 0);
			this.uniLeftToolStrip.Name = "uniLeftToolStrip";
			this.uniLeftToolStrip.Size = new System.Drawing.Size(499, 28);
			this.uniLeftToolStrip.TabIndex = 0;
			this.uniLeftToolStrip.Text = "toolStrip1";
			this.uniLeftToolStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.uniLeftToolStrip_ItemClicked);
			// 
			// checkAllLeftButton
			// 
			this.checkAllLeftButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.checkAllLeftButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.checkAllLeftButton.Name = "checkAllLeftButton";
			this.checkAllLeftButton.Size = new System.Drawing.Size(29, 25);
			this.checkAllLeftButton.Text = "Выделить все";
			this.checkAllLeftButton.Click += new System.EventHandler(this.checkAllLeftButton_Click);
			// 
			// uncheckAllLeftButton
			// 
			this.uncheckAllLeftButton.BackColor = System.Drawing.Color.Transparent;
			this.uncheckAllLeftButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.uncheckAllLeftButton.ImageTransparentColor = System.Drawing.Color.White;
			this.uncheckAllLeftButton.Name = "uncheckAllLeftButton";
			this.uncheckAllLeftButton.Size = new System.Drawing.Size(29, 25);
			this.uncheckAllLeftButton.Text = "Сбросить выделение";
			this.uncheckAllLeftButton.Click += new System.EventHandler(this.uncheckAllLeftButton_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 28);
			// 
			// includeRefButton
			// 
			this.includeRefButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.includeRefButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.includeRefButton.Name = "includeRefButton";
			this.includeRefButton.Size = new System.Drawing.Size(29, 25);
			this.includeRefButton.Text = "Добавить связанные элементы";
			this.includeRefButton.Click += new System.EventHandler(this.includeRefButton_Click);
			// 
			// versionComboBox
			// 
			this.versionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.versionComboBox.Items.AddRange(new object[] {
            "Версия 1.0",
            "Версия 2.0"});
			this.versionComboBox.Name = "versionComboBox";
			this.versionComboBox.Size = new System.Drawing.Size(121, 28);
			this.versionComboBox.SelectedIndexChanged += new System.EventHandler(this.versionComboBox_SelectedIndexChanged);
			// 
			// refLabel
			// 
			this.refLabel.Name = "refLabel";
			this.refLabel.Size = new System.Drawing.Size(60, 25);
			this.refLabel.Text = "Ссылки";
			// 
			// refComboBox
			// 
			this.refComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.refComboBox.Items.AddRange(new object[] {
            "Внутренние коды",
            "Внешние коды"});
			this.refComboBox.Name = "refComboBox";
			this.refComboBox.Size = new System.Drawing.Size(160, 28);
			// 
			// outloadButton
			// 
			this.outloadButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.outloadButton.Name = "outloadButton";
			this.outloadButton.Size = new System.Drawing.Size(105, 24);
			this.outloadButton.Text = "Выгрузить";
			this.outloadButton.Click += new System.EventHandler(this.exportButton_Click);
			// 
			// importContainer
			// 
			this.importContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.importContainer.Location = new System.Drawing.Point(0, 28);
			this.importContainer.Name = "importContainer";
			this.importContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// importContainer.Panel2
			// 
			this.importContainer.Panel2.Controls.Add(this.logTextBox);
			this.importContainer.Size = new System.Drawing.Size(496, 554);
			this.importContainer.SplitterDistance = 362;
			this.importContainer.TabIndex = 1;
			// 
			// logTextBox
			// 
			this.logTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.logTextBox.Location = new System.Drawing.Point(0, 0);
			this.logTextBox.Multiline = true;
			this.logTextBox.Name = "logTextBox";
			this.logTextBox.ReadOnly = true;
			this.logTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.logTextBox.Size = new System.Drawing.Size(496, 188);
			this.logTextBox.TabIndex = 0;
			// 
			// uniRightToolStrip
			// 
			this.uniRightToolStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
			this.uniRightToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openFileButton,
            this.toolStripSeparator4,
            this.checkAllRightButton,
            this.uncheckAllRightButton,
            this.toolStripSeparator3,
            this.inloadButton,
            this.loadModeComboBox});
			this.uniRightToolStrip.Location = new System.Drawing.Point(0, 0);
			this.uniRightToolStrip.Name = "uniRightToolStrip";
			this.uniRightToolStrip.Size = new System.Drawing.Size(496, 28);
			this.uniRightToolStrip.TabIndex = 0;
			this.uniRightToolStrip.Text = "toolStrip1";
			// 
			// openFileButton
			// 
			this.openFileButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.openFileButton.Name = "openFileButton";
			this.openFileButton.Size = new System.Drawing.Size(130, 25);
			this.openFileButton.Text = "Открыть файл";
			this.openFileButton.Click += new System.EventHandler(this.openFileButton_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(6, 28);
			// 
			// checkAllRightButton
			// 
			this.checkAllRightButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.checkAllRightButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.checkAllRightButton.Name = "checkAllRightButton";
			this.checkAllRightButton.Size = new System.Drawing.Size(29, 25);
			this.checkAllRightButton.Text = "Выделить все";
			this.checkAllRightButton.Click += new System.EventHandler(this.checkAllRightButton_Click);
			// 
			// uncheckAllRightButton
			// 
			this.uncheckAllRightButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.uncheckAllRightButton.ImageTransparentColor = System.Drawing.Color.White;
			this.uncheckAllRightButton.Name = "uncheckAllRightButton";
			this.uncheckAllRightButton.Size = new System.Drawing.Size(29, 25);
			this.uncheckAllRightButton.Text = "Сбросить выделение";
			this.uncheckAllRightButton.Click += new System.EventHandler(this.uncheckAllRightButton_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(6, 28);
			// 
			// inloadButton
			// 
			this.inloadButton.Enabled = false;
			this.inloadButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.inloadButton.Name = "inloadButton";
			this.inloadButton.Size = new System.Drawing.Size(101, 25);
			this.inloadButton.Text = "Загрузить";
			this.inloadButton.Click += new System.EventHandler(this.importButton_Click);
			// 
			// loadModeComboBox
			// 
			this.loadModeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.loadModeComboBox.Items.AddRange(new object[] {
            "Выводить запрос",
            "Изменять существующие",
            "Добавлять"});
			this.loadModeComboBox.Name = "loadModeComboBox";
			this.loadModeComboBox.Size = new System.Drawing.Size(121, 28);
			// 
			// DataExchangeControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tabControl1);
			this.Margin = new System.Windows.Forms.Padding(4);
			this.Name = "DataExchangeControl";
			this.Size = new System.Drawing.Size(1016, 619);
			this.tabControl1.ResumeLayout(false);
			this.uniExchangeTabPage.ResumeLayout(false);
			this.uniExchangeSplit.Panel1.ResumeLayout(false);
			this.uniExchangeSplit.Panel1.PerformLayout();
			this.uniExchangeSplit.Panel2.ResumeLayout(false);
			this.uniExchangeSplit.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.uniExchangeSplit)).EndInit();
			this.uniExchangeSplit.ResumeLayout(false);
			this.uniLeftToolStrip.ResumeLayout(false);
			this.uniLeftToolStrip.PerformLayout();
			this.importContainer.Panel2.ResumeLayout(false);
			this.importContainer.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.importContainer)).EndInit();
			this.importContainer.ResumeLayout(false);
			this.uniRightToolStrip.ResumeLayout(false);
			this.uniRightToolStrip.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion		
    }
}
