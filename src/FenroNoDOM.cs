/*
 * Moves a catalogue of ingredients, semiproducts, dishes, plan menus and organizations between the
 * in-memory DataCache tables and a DOMRoot tree that can be written to or read from JSON or XML.
 * Export walks the checked nodes of a MainTreeView and copies rows into Root, turning integer row
 * IDs into UIDs. Import runs the other way: SaveToDB walks Root in a fixed order and resolves each
 * item to an existing or new row, first by UID and then by name. Where the mode allows, it asks
 * the user through ImportConflictForm. It records file-UID-to-row-ID mappings, so later documents
 * can point at rows made earlier in the same run. ClassifyForImport is a pass that changes no data
 * and labels each item New, Duplicate, Changed or SimilarExists; both passes build lookup indexes
 * for the run and drop them in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Xml.Serialization;
using FenroNo.Models;
using FuzzySharp;
using Newtonsoft.Json;

namespace FenroNo
{
    public class FenroNoDOM
    {
        /// <summary>
        /// Name of the group that collects top-level items without a folder on export; each section
        /// gets at most one, and only when such an item is checked.
        /// </summary>
        private const string NoGroupName = "Без группы";
        /// <summary>
        /// Minimum Fuzz.TokenSetRatio score, on its 0–100 scale, for two names to count as the same
        /// or similar; both NameMatches and NameIndex.FindBest use it.
        /// </summary>
        private const int FuzzyThreshold = 75;

        /// <summary>
        /// Values of the PRODUCTTYPE column in FOLDER and PRODUCT; they pick which folder subtree
        /// and which name index a lookup uses.
        /// </summary>
        private const int IngredientType = 0;
        private const int SemiproductType = 1;
        private const int DishType = 2;

        /// <summary>
        /// Import modes passed to SaveToDB: Ask shows a conflict dialog, Update reuses matches and
        /// overwrites their fields, AddNew creates products, organizations and documents without
        /// looking for existing ones.
        /// </summary>
        private const int LoadModeAsk = 0;
        private const int LoadModeUpdate = 1;
        private const int LoadModeAddNew = 2;

        /// <summary>
        /// Mode of the current SaveToDB run, one of the LoadMode constants; every resolve step
        /// reads it.
        /// </summary>
        private int importLoadMode;
        /// <summary>
        /// Items picked for import; null means every item counts as selected (see IsSelected), so
        /// the set must hold the very objects found in Root.
        /// </summary>
        private HashSet<object> importSelected;
        /// <summary>
        /// Maps each file UID to the database ID of the row it was resolved to or created as in
        /// this run. A second reference to the same UID therefore reuses that row, and recipe and
        /// plan lines can point at rows added in this run; Guid.Empty is never stored.
        /// </summary>
        private Dictionary<Guid, int> uidToId;
        /// <summary>
        /// UIDs the user chose to skip; a later product or organization with one is skipped, and so
        /// is any recipe or plan whose lines refer to one.
        /// </summary>
        private HashSet<Guid> blockedUids;
        /// <summary>
        /// Remembered apply-to-all answers, one per kind of question: similar name found, same UID
        /// with a different name, and duplicate document. Null means the next question of that kind
        /// is shown.
        /// </summary>
        private ImportConflictAction? allSimilar;
        private ImportConflictAction? allDiff;
        private ImportConflictAction? allDupDoc;

        /// <summary>
        /// Optional sink for readable progress lines; when it is null, Log does nothing.
        /// </summary>
        private Action<string> importLog;

        // базовые индексы поиска (по данным DataCache), живут только на время импорта.
        private Dictionary<string, Dictionary<Guid, DataRow>> uidIndex;                  // UID -> строка по таблице
        /// <summary>
        /// An entry appears the first time a type is looked up; the whole field is null outside a
        /// run.
        /// </summary>
        private Dictionary<int, NameIndex> productNameIndex;                            // индекс названий по типу (ингредиент/полуфабрикат/блюдо)
        /// <summary>
        /// Null outside a run and also inside one until the first organization name lookup.
        /// </summary>
        private NameIndex orgNameIndex;                                                  // индекс названий организаций

        /// <summary>
        /// SaveXML and LoadXML serialize DOMRoot itself and never read this name, so the root
        /// element of an XML file is DOMRoot, the name the exchange screen looks for.
        /// </summary>
        [XmlElement(ElementName = "FenroNo")]
        public DOMRoot Root { get; set; } = new DOMRoot();

        /// <summary>
        /// Reads the UID column; a null row or DBNull gives Guid.Empty, which every lookup here
        /// treats as having no UID.
        /// </summary>
        private static Guid GetUid(DataRow row)
        {
            if (row == null) return Guid.Empty;
            var v = row["UID"];
            return v != DBNull.Value ? (Guid)v : Guid.Empty;
        }

        /// <summary>
        /// Returns SYNID as the exported Code and turns an empty string into null, so an empty code
        /// and a missing one look the same in the file.
        /// </summary>
        private static string GetCode(DataRow row)
        {
            if (row == null) return null;
            var code = row["SYNID"] as string;
            return string.IsNullOrEmpty(code) ? null : code;
        }

        /// <summary>
        /// Maps a row ID to its UID; ID 0 means no reference and gives Guid.Empty without a lookup.
        /// </summary>
        private static Guid GetUid(string tableName, int id)
        {
            if (id == 0)
                return Guid.Empty;

            var row = DataCache.GetRowById(tableName, id);
            return GetUid(row);
        }

        /// <summary>
        /// Like GetUid by ID, but ID 0, a missing row or a row without a UID all give null, so
        /// optional references come out null instead of Guid.Empty.
        /// </summary>
        private static Guid? GetUidOrNull(string tableName, int id)
        {
            if (id == 0)
                return null;

            var uid = GetUid(DataCache.GetRowById(tableName, id));
            return uid == Guid.Empty ? (Guid?)null : uid;
        }

        /// <summary>
        /// Fills Root from the checked nodes of the tree, appending to whatever Root already holds.
        /// The five top nodes come in a fixed order: ingredients, dishes, semiproducts, plan menus,
        /// organizations. Each node's Tag holds the row ID, and ImageIndex tells a folder from an
        /// item. An unchecked folder skips its whole subtree, even if children inside it are
        /// checked.
        /// </summary>
        public void LoadFromDB(MainTreeView treeView)
        {
            // Created lazily, so the no-group folder appears only when a checked ingredient sits
            // directly under the section node.
            IngredientGroup ingredientsNoGroup = null;
            foreach (TreeNode node in treeView.Nodes[0].Nodes)
            {
                if (node.Checked && node.Tag != null)
                {
                    // ImageIndex 0 marks an ingredient folder, 3 an ingredient.
                    if (node.ImageIndex == 0)
                        LoadGroup(Root.Ingredients, node);
                    else if (node.ImageIndex == 3)
                    {
                        if (ingredientsNoGroup == null)
                        {
                            ingredientsNoGroup = new IngredientGroup { Name = NoGroupName };
                            Root.Ingredients.Add(ingredientsNoGroup);
                        }
                        LoadIngredient(ingredientsNoGroup, node);
                    }
                }
            }

            ProductGroup productsNoGroup = null;
            foreach (TreeNode node in treeView.Nodes[1].Nodes)
            {
                if (node.Checked && node.Tag != null)
                {
                    // ImageIndex 2 marks a dish folder, 5 a dish.
                    if (node.ImageIndex == 2)
                        LoadProductGroup(Root.Products, node);
                    else if (node.ImageIndex == 5)
                    {
                        if (productsNoGroup == null)
                        {
                            productsNoGroup = new ProductGroup { Name = NoGroupName };
                            Root.Products.Add(productsNoGroup);
                        }
                        LoadProduct(productsNoGroup, node);
                    }
                }
            }

            SemiproductGroup semiproductsNoGroup = null;
            foreach (TreeNode node in treeView.Nodes[2].Nodes)
            {
                if (node.Checked && node.Tag != null)
                {
                    // ImageIndex 1 marks a semiproduct folder, 4 a semiproduct.
                    if (node.ImageIndex == 1)
                        LoadSemiproductGroup(Root.Semiproducts, node);
                    else if (node.ImageIndex == 4)
                    {
                        if (semiproductsNoGroup == null)
                        {
                            semiproductsNoGroup = new SemiproductGroup { Name = NoGroupName };
                            Root.Semiproducts.Add(semiproductsNoGroup);
                        }
                        LoadSemiproduct(semiproductsNoGroup, node);
                    }
                }
            }

            // Plan menus and organizations are flat lists with no folders; here only Checked is
            // tested, so every checked node must carry an int Tag.
            foreach (TreeNode node in treeView.Nodes[3].Nodes)
            {
                if (node.Checked)
                    LoadPlanMenu(node);
            }
            
            foreach (TreeNode node in treeView.Nodes[4].Nodes)
            {
                if (node.Checked)
                    LoadOrganization(node);
            }
        }

        /// <summary>
        /// Copies a checked ingredient folder recursively. The group is added to its parent list
        /// before its children are read, and only checked children of the matching image kind are
        /// followed, so the file keeps tree order.
        /// </summary>
        private void LoadGroup(List<IngredientGroup> groups, TreeNode node)
        {
            var folder = DataCache.GetRowById("FOLDER", (int)node.Tag);
            var groupElement = new IngredientGroup { Id = GetUid(folder), Code = GetCode(folder), Name = folder["NAME"].ToString() };

            groups.Add(groupElement);
            foreach (TreeNode childNode in node.Nodes)
            {
                if (childNode.Checked && childNode.ImageIndex == 3)
                    LoadIngredient(groupElement, childNode);
                else if (childNode.Checked && childNode.ImageIndex == 0)
                    LoadGroup(groupElement.Groups, childNode);
            }
        }

        /// <summary>
        /// Dish folders carry the full set of quality fields from FOLDER. Short flags become bools,
        /// with non-zero meaning true, and the casts require these columns to hold short and double
        /// values rather than DBNull.
        /// </summary>
        private void LoadProductGroup(List<ProductGroup> groups, TreeNode node)
        {
            var folder = DataCache.GetRowById("FOLDER", (int)node.Tag);
            var groupElement = new ProductGroup
            {
                Id = GetUid(folder),
                Code = GetCode(folder),
                Name = folder["NAME"].ToString(),
                View = folder["PRODUCTVIEW"].ToString(),
                Color = folder["COLOR"].ToString(),
                Consistence = folder["CONSIST"].ToString(),
                Taste = folder["TASTE"].ToString(),
                Dry = (short)folder["DRY"] != 0,
                Fat = (short)folder["GREASE"] != 0,
                Suger = (short)folder["SUGER"] != 0,
                Salt = (short)folder["SALT"] != 0,
                FatFraction = (double)folder["GERBER"],
                KMA = folder["KMA"].ToString(),
                BGKP = folder["BGKP"].ToString(),
                Ecoli = folder["ECOLI"].ToString(),
                Saureus = folder["SAUREUS"].ToString(),
                Proteus = folder["PROTEUS"].ToString(),
                Patogens = folder["PATOGEN"].ToString(),
                DryKoeff = (double)folder["DRYK"],
                SaltMax = (double)folder["SALTMAX"],
                BioSanpin = folder["BIOSANPIN"].ToString(),
                Remark = folder["REMARK"].ToString(),
                StorageConditions = folder["STORECOND"].ToString()
            };
            groups.Add(groupElement);
            foreach (TreeNode childNode in node.Nodes)
            {
                if (childNode.Checked && childNode.ImageIndex == 5)
                    LoadProduct(groupElement, childNode);
                else if (childNode.Checked && childNode.ImageIndex == 2)
                    LoadProductGroup(groupElement.Groups, childNode);
            }
        }

        /// <summary>
        /// Same field mapping as LoadProductGroup, but into semiproduct types and following
        /// ImageIndex 4 for items and 1 for subfolders.
        /// </summary>
        private void LoadSemiproductGroup(List<SemiproductGroup> groups, TreeNode node)
        {
            var folder = DataCache.GetRowById("FOLDER", (int)node.Tag);
            var groupElement = new SemiproductGroup
            {
                Id = GetUid(folder),
                Code = GetCode(folder),
                Name = folder["NAME"].ToString(),
                View = folder["PRODUCTVIEW"].ToString(),
                Color = folder["COLOR"].ToString(),
                Consistence = folder["CONSIST"].ToString(),
                Taste = folder["TASTE"].ToString(),
                Dry = (short)folder["DRY"] != 0,
                Fat = (short)folder["GREASE"] != 0,
                Suger = (short)folder["SUGER"] != 0,
                Salt = (short)folder["SALT"] != 0,
                FatFraction = (double)folder["GERBER"],
                KMA = folder["KMA"].ToString(),
                BGKP = folder["BGKP"].ToString(),
                Ecoli = folder["ECOLI"].ToString(),
                Saureus = folder["SAUREUS"].ToString(),
                Proteus = folder["PROTEUS"].ToString(),
                Patogens = folder["PATOGEN"].ToString(),
                DryKoeff = (double)folder["DRYK"],
                SaltMax = (double)folder["SALTMAX"],
                BioSanpin = folder["BIOSANPIN"].ToString(),
                Remark = folder["REMARK"].ToString(),
                StorageConditions = folder["STORECOND"].ToString()
            };
            groups.Add(groupElement);
            foreach (TreeNode childNode in node.Nodes)
            {
                if (childNode.Checked && childNode.ImageIndex == 4)
                    LoadSemiproduct(groupElement, childNode);
                else if (childNode.Checked && childNode.ImageIndex == 1)
                    LoadSemiproductGroup(groupElement.Groups, childNode);
            }
        }

        /// <summary>
        /// Copies one ingredient row, its allergen bitmask and every current PROCESS row of that
        /// product; the casts assume non-null columns of exactly these types.
        /// </summary>
        private void LoadIngredient(IngredientGroup group, TreeNode node)
        {
            var item = DataCache.GetRowById("PRODUCT", (int)node.Tag);
            var productElement = new Ingredient
            {
                Id = GetUid(item),
                Code = GetCode(item),
                Name = item["NAME"].ToString(),
                State = (int)item["STATE"],
                Units = item["UNIT"].ToString(),
                Grams = (double)item["GRAMM"],
                Cost = (double)item["BUYPRICE"],
                Proteins = (double)item["WHITE"],
                Fats = (double)item["GREASE"],
                Carbohydrates = (double)item["CH"],
                Dry = (double)item["DRY"],
                Suger = (double)item["SUGER"],
                Fat = (double)item["FAT"],
                Salt = (double)item["SALT"],
                Alcohol = (double)item["ALKO"],
                Remark = item["REMARK"].ToString()
            };
            // PARTS is a bitmask; ApplyParts spreads it over bool properties.
            ApplyParts((int)item["PARTS"], productElement);
            group.Ingredients.Add(productElement);
            // CurrentRows leaves out rows deleted in the data set; processes keep their UIDs so
            // recipe lines can point at them through ProcessId.
            foreach (DataRow row in DataCache.MainDataSet.PROCESS.Select("PRODUCTID=" + node.Tag.ToString(), string.Empty, DataViewRowState.CurrentRows))
            {
                var process = new Models.Process
                {
                    Id = GetUid(row),
                    Name = row["NAME"].ToString(),
                    Cold = (double)row["COLDPROC"],
                    Hot = (double)row["HOTPROC"],
                    Final = (double)row["FINALPROC"],
                    Proteins = (double)row["WHITE"],
                    Fats = (double)row["GREASE"],
                    Carbohydrates = (double)row["CH"],
                    IsDefault = (short)row["ISDEFAULT"] != 0
                };
                productElement.Processes.Add(process);
            }
        }

        /// <summary>
        /// Like LoadIngredient, plus the checked child nodes of the semiproduct, each of which is a
        /// recipe.
        /// </summary>
        private void LoadSemiproduct(SemiproductGroup group, TreeNode node)
        {
            var item = DataCache.GetRowById("PRODUCT", (int)node.Tag);
            var semiproductElement = new Semiproduct
            {
                Id = GetUid(item),
                Code = GetCode(item),
                Name = item["NAME"].ToString(),
                State = (int)item["STATE"],
                Units = item["UNIT"].ToString(),
                Grams = (double)item["GRAMM"],
                Cost = (double)item["BUYPRICE"],
                Proteins = (double)item["WHITE"],
                Fats = (double)item["GREASE"],
                Carbohydrates = (double)item["CH"],
                Dry = (double)item["DRY"],
                Suger = (double)item["SUGER"],
                Fat = (double)item["FAT"],
                Salt = (double)item["SALT"],
                Alcohol = (double)item["ALKO"],
                Remark = item["REMARK"].ToString()
            };
            ApplyParts((int)item["PARTS"], semiproductElement);
            group.Semiproducts.Add(semiproductElement);
            foreach (DataRow row in DataCache.MainDataSet.PROCESS.Select("PRODUCTID=" + node.Tag.ToString(), string.Empty, DataViewRowState.CurrentRows))
            {
                var process = new Models.Process
                {
                    Id = GetUid(row),
                    Name = row["NAME"].ToString(),
                    Cold = (double)row["COLDPROC"],
                    Hot = (double)row["HOTPROC"],
                    Final = (double)row["FINALPROC"],
                    Proteins = (double)row["WHITE"],
                    Fats = (double)row["GREASE"],
                    Carbohydrates = (double)row["CH"],
                    IsDefault = (short)row["ISDEFAULT"] != 0
                };
                semiproductElement.Processes.Add(process);
            }

            foreach (TreeNode childNode in node.Nodes)
            {
                if (childNode.Checked)
                    LoadRecipe(semiproductElement.Recipes, semiproductElement.Id, childNode);
            }
        }

        /// <summary>
        /// A dish carries only name, state and remark; ProductType is always DishType, and checked
        /// child nodes become its recipes.
        /// </summary>
        private void LoadProduct(ProductGroup group, TreeNode node)
        {
            var item = DataCache.GetRowById("PRODUCT", (int)node.Tag);
            var productElement = new Models.Product
            {
                Id = GetUid(item),
                Code = GetCode(item),
                ProductType = DishType,
                Name = item["NAME"].ToString(),
                State = (int)item["STATE"],
                Remark = item["REMARK"].ToString()
            };
            group.Products.Add(productElement);

            foreach (TreeNode childNode in node.Nodes)
            {
                if (childNode.Checked)
                    LoadRecipe(productElement.Recipes, productElement.Id, childNode);
            }
        }

        /// <summary>
        /// Copies one recipe and its lines in ORDERNUMBER order. Each line keeps its product and
        /// process, and the recipe its organization, as UIDs, so on import they resolve to whatever
        /// IDs those rows have in the target database.
        /// </summary>
        private void LoadRecipe(List<Recipe> recipes, Guid productId, TreeNode node)
        {
            var item = DataCache.GetRowById("RECIPE", (int)node.Tag);
            var recipeElement = new Recipe
            {
                Id = GetUid(item),
                Code = GetCode(item),
                ProductId = productId,
                DocNumber = (int)item["NUMBER"],
                OrganizationId = GetUidOrNull("ORGANIZATION", (int)item["ORGANIZATIONID"]),
                DocDate = (DateTime)item["RECIPEDATE"],
                Price = (double)item["PRICE"],
                OutputText = item["PRODUCTTOTAL"].ToString(),
                Output = (double)item["TOTAL"],
                Technology = item["TECH"].ToString(),
                View = item["PRODUCTVIEW"].ToString(),
                Color = item["COLOR"].ToString(),
                Consistence = item["CONSIST"].ToString(),
                Taste = item["TASTE"].ToString(),
                MenuDescription = item["MENUSPEC"].ToString(),
                TechSource = item["TECHSRC"].ToString(),
                IsDefault = (short)item["ISDEFAULT"] != 0
            };
            // Select without a row-state argument uses CurrentRows, so lines deleted in the data
            // set are left out.
            foreach (DataRow row in DataCache.MainDataSet.RECIPEDETAIL.Select("RecipeId=" + node.Tag.ToString(), "OrderNumber"))
            {
                var detail = new RecipeDetail
                {
                    Order = (int)row["ORDERNUMBER"]
                };
                // PRODUCTID 0 marks a heading line that carries only TEXT; none of the numeric
                // fields are read for it.
                if ((int)row["PRODUCTID"] == 0)
                    detail.Title = row["TEXT"].ToString();
                else
                {
                    detail.ProductId = GetUidOrNull("PRODUCT", (int)row["PRODUCTID"]);
                    detail.ProcessId = GetUidOrNull("PROCESS", (int)row["PROCESSID"]);
                    detail.Brutto = (double)row["BRUTTO"];
                    detail.Netto = (double)row["NETTO"];
                    detail.Output = (double)row["TOTAL"];
                    detail.NettoSum = (short)row["NETTOFLAG"] != 0;
                    detail.OutputSum = (short)row["TOTALFLAG"] != 0;
                    detail.ReportSemiproduct = (short)row["SEMIFLAG"] != 0;
                }
                recipeElement.Details.Add(detail);
            }
            recipes.Add(recipeElement);
        }

        /// <summary>
        /// Copies a plan menu and its lines sorted by ORDERNUMBER; a line whose product ID is 0 or
        /// whose product has no UID gets a null ProductId.
        /// </summary>
        private void LoadPlanMenu(TreeNode node)
        {
            var item = DataCache.GetRowById("PLANMENU", (int)node.Tag);
            var planMenu = new PlanMenu
            {
                Id = GetUid(item),
                Code = GetCode(item),
                DocNumber = (int)item["NUMBER"],
                OrganizationId = GetUidOrNull("ORGANIZATION", (int)item["ORGANIZATIONID"]),
                DocDate = (DateTime)item["PLANDATE"]
            };
            foreach (DataRow row in DataCache.MainDataSet.PLANDETAIL.Select("PLANMENUID=" + node.Tag.ToString(), "OrderNumber"))
            {
                var detail = new PlanMenuDetail
                {
                    Order = (int)row["ORDERNUMBER"],
                    ProductId = GetUidOrNull("PRODUCT", (int)row["PRODUCTID"]),
                    Quantity = (double)row["NUMBER"],
                    Price = (double)row["PRICE"],
                    Total = (double)row["AMOUNT"],
                    Cost = (double)row["COST"],
                };
                planMenu.Details.Add(detail);
            }
            Root.PlanMenus.Add(planMenu);
        }
        
        /// <summary>
        /// Copies an organization field by field; BANKCARD and ISDEFAULT must be short, and the
        /// rest go through ToString, so DBNull becomes an empty string.
        /// </summary>
        private void LoadOrganization(TreeNode node)
        {
            var item = DataCache.GetRowById("ORGANIZATION", (int)node.Tag);
            var org = new Organization
            {
                Id = GetUid(item),
                Code = GetCode(item),
                Name = item["NAME"].ToString(),
                Object = item["OBJECTNAME"].ToString(),
                OrganizationAddress = item["ADDRES1"].ToString(),
                ObjectAddress = item["ADDRES2"].ToString(),
                Phone = item["PHONE"].ToString(),
                INN = item["INN"].ToString(),
                Branch = item["BRANCH"].ToString(),
                RegInfo = item["REGINFO"].ToString(),
                WorkTime = item["WORKTIME"].ToString(),
                BankCard = (short)item["BANKCARD"] != 0,
                FirstName1 = item["NAME1"].ToString(),
                LastName1 = item["FAMILY1"].ToString(),
                MiddleName1 = item["FATHER1"].ToString(),
                JobTitle1 = item["JOBTITLE1"].ToString(),
                FirstName2 = item["NAME2"].ToString(),
                LastName2 = item["FAMILY2"].ToString(),
                MiddleName2 = item["FATHER2"].ToString(),
                JobTitle2 = item["JOBTITLE2"].ToString(),
                FirstName3 = item["NAME3"].ToString(),
                LastName3 = item["FAMILY3"].ToString(),
                MiddleName3 = item["FATHER3"].ToString(),
                JobTitle3 = item["JOBTITLE3"].ToString(),
                FirstName4 = item["NAME4"].ToString(),
                LastName4 = item["FAMILY4"].ToString(),
                MiddleName4 = item["FATHER4"].ToString(),
                JobTitle4 = item["JOBTITLE4"].ToString(),
                IsDefault = (short)item["ISDEFAULT"] != 0,
            };
            Root.Organizations.Add(org);
        }

        // Поле PARTS: 0 ГМО / 1 БАД / 2 красители / 3 этанол / 8 арахис / 9 ацесульфам /
        // 10 горчица / 11 сера / 12 глютен / 13 кунжут / 14 люпин / 15 моллюски / 16 молоко /
        // 17 орехи / 18 ракообразные / 19 рыба / 20 сельдерей / 21 соя / 22 яйца.
        private static void ApplyParts(int parts, Ingredient ingredient)
        {
            // positions[i] is the PARTS bit read into flags[i], and bits 4 to 7 are not read.
            // Example: PARTS = 65537 has bits 0 and 16 set, so GMO is true, and Milk is true
            // because 16 sits at index 12.
            int[] positions = { 0, 1, 2, 3, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22 };
            var flags = new bool[positions.Length];
            for (int i = 0; i < positions.Length; i++)
                flags[i] = (parts & (1 << positions[i])) != 0;

            // These assignments follow the order of positions; PackParts has to take its arguments
            // in the same order, or values would land in the wrong property.
            ingredient.GMO = flags[0];
            ingredient.DietarySupplements = flags[1];
            ingredient.Colorants = flags[2];
            ingredient.Ethanol = flags[3];
            ingredient.Peanut = flags[4];
            ingredient.Aspartame = flags[5];
            ingredient.Mustard = flags[6];
            ingredient.Sulfur = flags[7];
            ingredient.Gluten = flags[8];
            ingredient.Sesame = flags[9];
            ingredient.Lupin = flags[10];
            ingredient.ShellFish = flags[11];
            ingredient.Milk = flags[12];
            ingredient.Nuts = flags[13];
            ingredient.Crustaceans = flags[14];
            ingredient.Fish = flags[15];
            ingredient.Selery = flags[16];
            ingredient.Soy = flags[17];
            ingredient.Eggs = flags[18];
        }

        private static void ApplyParts(int parts, Semiproduct semiproduct)
        {
            // Same bit layout as the ingredient overload; both have to stay in step with
            // PackParts.
            int[] positions = { 0, 1, 2, 3, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22 };
            var flags = new bool[positions.Length];
            for (int i = 0; i < positions.Length; i++)
                flags[i] = (parts & (1 << positions[i])) != 0;

            semiproduct.GMO = flags[0];
            semiproduct.DietarySupplements = flags[1];
            semiproduct.Colorants = flags[2];
            semiproduct.Ethanol = flags[3];
            semiproduct.Peanut = flags[4];
            semiproduct.Aspartame = flags[5];
            semiproduct.Mustard = flags[6];
            semiproduct.Sulfur = flags[7];
            semiproduct.Gluten = flags[8];
            semiproduct.Sesame = flags[9];
            semiproduct.Lupin = flags[10];
            semiproduct.ShellFish = flags[11];
            semiproduct.Milk = flags[12];
            semiproduct.Nuts = flags[13];
            semiproduct.Crustaceans = flags[14];
            semiproduct.Fish = flags[15];
            semiproduct.Selery = flags[16];
            semiproduct.Soy = flags[17];
            semiproduct.Eggs = flags[18];
        }

        /// <summary>
        /// Serializes the whole Root with Json.NET, indented; File.WriteAllText overwrites an
        /// existing file.
        /// </summary>
        public void SaveJSON(string fileName)
        {
            var content = JsonConvert.SerializeObject(Root, Formatting.Indented);
            System.IO.File.WriteAllText(fileName, content);
        }

        public void SaveXML(string fileName)
        {
            // Serializes DOMRoot itself, writing indented UTF-8 with a byte-order mark.
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(DOMRoot));
            var settings = new System.Xml.XmlWriterSettings { Encoding = new System.Text.UTF8Encoding(true), Indent = true };
            using (var writer = System.Xml.XmlWriter.Create(fileName, settings))
            {
                serializer.Serialize(writer, Root);
            }
        }

        public void LoadJSON(string fileName)
        {
            var content = System.IO.File.ReadAllText(fileName);
            // Content that deserializes to null, such as the literal null or an empty file, leaves
            // an empty Root instead of null.
            Root = JsonConvert.DeserializeObject<DOMRoot>(content) ?? new DOMRoot();
        }

        public void LoadXML(string fileName)
        {
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(DOMRoot));
            using (var reader = System.Xml.XmlReader.Create(fileName))
            {
                // Root is assigned only after Deserialize returns, so a malformed file throws and
                // leaves the previous Root in place.
                Root = (DOMRoot)serializer.Deserialize(reader);
            }
        }

        private void Log(string message)
        {
            importLog?.Invoke(message);
        }

        // Возвращает false, если пользователь прервал импорт.
        public bool SaveToDB(HashSet<object> selected, int loadMode, Action<string> log = null)
        {
            // All run state is reset first, so a call never sees mappings, skipped UIDs or
            // remembered answers from an earlier call.
            importSelected = selected;
            importLoadMode = loadMode;
            importLog = log;
            uidToId = new Dictionary<Guid, int>();
            blockedUids = new HashSet<Guid>();
            // Clearing the three memos means each run asks its questions afresh.
            allSimilar = allDiff = allDupDoc = null;

            // Indexes must exist before the first FindByUid of the run, so lookups go through
            // them; they fill lazily from the current DataCache tables.
            ResetIndexes();
            try
            {
                // Order matters: organizations go first so recipes and plans can resolve their
                // organization UIDs. Ingredients come before semiproducts and dishes so recipe
                // lines find their products in uidToId, and plan menus come last because their
                // lines refer to dishes.
                foreach (var org in Root.Organizations)
                {
                    if (IsSelected(org))
                        ImportOrganization(org);
                }
                // Top-level groups are imported with parent ID 0, the root folder level.
                foreach (var group in Root.Ingredients)
                {
                    if (NeedIngredientGroup(group))
                        ImportIngredientGroup(group, 0);
                }
                foreach (var group in Root.Semiproducts)
                {
                    if (NeedSemiproductGroup(group))
                        ImportSemiproductGroup(group, 0);
                }
                foreach (var group in Root.Products)
                {
                    if (NeedProductGroup(group))
                        ImportProductGroup(group, 0);
                }
                foreach (var plan in Root.PlanMenus)
                {
                    if (IsSelected(plan))
                        ImportPlanMenu(plan);
                }
                return true;
            }
            catch (ImportAbortedException)
            {
                // The user closed a dialog without an action. Rows added or changed before that
                // stay in DataCache; this method does not undo them, and only the false result
                // tells the caller.
                return false;
            }
            finally
            {
                // Runs on success, on abort and on any other exception, so no index outlives the
                // run and later FindByUid calls go back to direct DataCache lookups.
                DropIndexes();
            }
        }

        private bool IsSelected(object item)
        {
            return importSelected == null || importSelected.Contains(item);
        }

        // Для полуфабриката/блюда набор документов важен так же, как сами карточки: выбор одной
        // рецептуры внутри группы обязан доносить до импорта и саму карточку полуфабриката/блюда,
        // даже если её карточка в дереве и не выбиралась.
        private bool AnyRecipeSelected(List<Recipe> recipes)
        {
            // Stops at the first selected recipe; an empty list gives false.
            foreach (var recipe in recipes)
                if (IsSelected(recipe))
                    return true;
            return false;
        }

        /// <summary>
        /// A group is needed when it is selected itself, holds a selected ingredient, or has a
        /// needed subgroup at any depth; the recursion stops at the first yes.
        /// </summary>
        private bool NeedIngredientGroup(IngredientGroup g)
        {
            if (IsSelected(g))
                return true;
            foreach (var item in g.Ingredients)
                if (IsSelected(item))
                    return true;
            foreach (var child in g.Groups)
                if (NeedIngredientGroup(child))
                    return true;
            return false;
        }

        /// <summary>
        /// Unlike an ingredient, a semiproduct also counts when only one of its recipes is
        /// selected.
        /// </summary>
        private bool NeedSemiproductGroup(SemiproductGroup g)
        {
            if (IsSelected(g))
                return true;
            foreach (var item in g.Semiproducts)
                if (IsSelected(item) || AnyRecipeSelected(item.Recipes))
                    return true;
            foreach (var child in g.Groups)
                if (NeedSemiproductGroup(child))
                    return true;
            return false;
        }

        private bool NeedProductGroup(ProductGroup g)
        {
            if (IsSelected(g))
                return true;
            foreach (var item in g.Products)
                if (IsSelected(item) || AnyRecipeSelected(item.Recipes))
                    return true;
            foreach (var child in g.Groups)
                if (NeedProductGroup(child))
                    return true;
            return false;
        }

        /// <summary>
        /// Labels every item in Root without changing data. Groups are matched by UID or by sibling
        /// name, recipes and plan menus by UID alone, and products and organizations by UID and
        /// then by fuzzy name. The map is keyed by the item objects themselves.
        /// </summary>
        public Dictionary<object, ImportItemStatus> ClassifyForImport()
        {
            var map = new Dictionary<object, ImportItemStatus>();
            ResetIndexes();   // классификация тоже идет по базе, без индексов оба прохода квадратичны
            try
            {
                foreach (var group in Root.Ingredients)
                    ClassifyIngredientGroup(group, 0, map);
                foreach (var group in Root.Semiproducts)
                    ClassifySemiproductGroup(group, 0, map);
                foreach (var group in Root.Products)
                    ClassifyProductGroup(group, 0, map);
                // A plan menu is Duplicate when its UID is found in PLANMENU, otherwise New; its
                // number and date are not compared.
                foreach (var plan in Root.PlanMenus)
                    map[plan] = FindByUid("PLANMENU", plan.Id) == null ? ImportItemStatus.New : ImportItemStatus.Duplicate;
                foreach (var org in Root.Organizations)
                    map[org] = ClassifyOrganization(org.Id, org.Name);
            }
            finally
            {
                DropIndexes();
            }
            return map;
        }

        /// <summary>
        /// Classifies a folder, then its ingredients, then its subgroups. A folder that is not
        /// found passes -1 as the parent ID, so its children are matched by UID or by name only
        /// among folders whose PARENTID is -1.
        /// </summary>
        private void ClassifyIngredientGroup(IngredientGroup group, int parentId, Dictionary<object, ImportItemStatus> map)
        {
            var folder = FindFolderForClassify(group.Id, group.Name, IngredientType, parentId);
            map[group] = folder == null ? ImportItemStatus.New : ImportItemStatus.Duplicate;
            var folderId = folder != null ? (int)folder["ID"] : -1;

            foreach (var item in group.Ingredients)
                map[item] = ClassifyProduct(item.Id, item.Name, IngredientType);
            foreach (var child in group.Groups)
                ClassifyIngredientGroup(child, folderId, map);
        }

        private void ClassifySemiproductGroup(SemiproductGroup group, int parentId, Dictionary<object, ImportItemStatus> map)
        {
            // Recipes are labelled together with their semiproduct, by UID alone.
            var folder = FindFolderForClassify(group.Id, group.Name, SemiproductType, parentId);
            map[group] = folder == null ? ImportItemStatus.New : ImportItemStatus.Duplicate;
            var folderId = folder != null ? (int)folder["ID"] : -1;

            foreach (var item in group.Semiproducts)
            {
                map[item] = ClassifyProduct(item.Id, item.Name, SemiproductType);
                foreach (var recipe in item.Recipes)
                    map[recipe] = ClassifyRecipe(recipe);
            }
            foreach (var child in group.Groups)
                ClassifySemiproductGroup(child, folderId, map);
        }

        private void ClassifyProductGroup(ProductGroup group, int parentId, Dictionary<object, ImportItemStatus> map)
        {
            var folder = FindFolderForClassify(group.Id, group.Name, DishType, parentId);
            map[group] = folder == null ? ImportItemStatus.New : ImportItemStatus.Duplicate;
            var folderId = folder != null ? (int)folder["ID"] : -1;

            foreach (var item in group.Products)
            {
                map[item] = ClassifyProduct(item.Id, item.Name, DishType);
                foreach (var recipe in item.Recipes)
                    map[recipe] = ClassifyRecipe(recipe);
            }
            foreach (var child in group.Groups)
                ClassifyProductGroup(child, folderId, map);
        }

        /// <summary>
        /// Finds the folder a group maps to: first by UID anywhere in the tree, then by exact
        /// case-insensitive name among folders of the same type under the given parent. The first
        /// match in Select order wins.
        /// </summary>
        private DataRow FindFolderForClassify(Guid uid, string name, int productType, int parentId)
        {
            var uidRow = FindByUid("FOLDER", uid);
            if (uidRow != null)
                return uidRow;
            var rows = DataCache.MainDataSet.FOLDER.Select("PARENTID=" + parentId + " and PRODUCTTYPE=" + productType);
            foreach (DataRow row in rows)
                if (string.Equals(row["NAME"] as string ?? "", name ?? "", StringComparison.OrdinalIgnoreCase))
                    return row;
            return null;
        }

        /// <summary>
        /// A UID match with a name that passes NameMatches gives Duplicate; a UID match with any
        /// other name gives Changed. Without a UID match, a similar name gives SimilarExists,
        /// otherwise New. Example: 'суп гороховый' in the file against 'Суп гороховый' in the
        /// database is equal ignoring case, so Duplicate.
        /// </summary>
        private ImportItemStatus ClassifyProduct(Guid uid, string name, int productType)
        {
            var uidRow = FindByUid("PRODUCT", uid);
            if (uidRow != null)
            {
                if (!NameMatches(name, uidRow["NAME"] as string))
                    return ImportItemStatus.Changed;
                return ImportItemStatus.Duplicate;
            }
            return FindSimilarProduct(name, productType) == null ? ImportItemStatus.New : ImportItemStatus.SimilarExists;
        }

        /// <summary>
        /// Same rules as ClassifyProduct, against ORGANIZATION.
        /// </summary>
        private ImportItemStatus ClassifyOrganization(Guid uid, string name)
        {
            var uidRow = FindByUid("ORGANIZATION", uid);
            if (uidRow != null)
            {
                if (!NameMatches(name, uidRow["NAME"] as string))
                    return ImportItemStatus.Changed;
                return ImportItemStatus.Duplicate;
            }
            return FindSimilarOrganization(name) == null ? ImportItemStatus.New : ImportItemStatus.SimilarExists;
        }

        private ImportItemStatus ClassifyRecipe(Recipe recipe)
        {
            return FindByUid("RECIPE", recipe.Id) == null ? ImportItemStatus.New : ImportItemStatus.Duplicate;
        }

        /// <summary>
        /// Picks the log wording from the resolution: no row means skipped, IsNew means added,
        /// ApplyFields means updated, and otherwise an existing row was used unchanged.
        /// </summary>
        private void LogResolution(string kind, string name, Resolution res)
        {
            if (res.Row == null)
                Log("Пропущено (" + kind + "): " + name);
            else if (res.IsNew)
                Log("Добавлено (" + kind + "): " + name);
            else if (res.ApplyFields)
                Log("Обновлено (" + kind + "): " + name);
            else
                Log("Использована существующая (" + kind + "): " + name);
        }

        /// <summary>
        /// Ingredient folders take only name and code from the file; their other FOLDER columns
        /// keep what the database or the new row has. Only selected ingredients are imported, and
        /// subgroups follow NeedIngredientGroup.
        /// </summary>
        private void ImportIngredientGroup(IngredientGroup group, int parentId)
        {
            bool applyFields;
            var folder = ResolveFolder(group.Id, group.Name, IngredientType, parentId, out applyFields);
            if (applyFields)
            {
                Set(folder, "NAME", group.Name);
                Set(folder, "SYNID", group.Code);
            }
            // The folder must be in its table before its ID serves as the parent of children;
            // AddIfNew does nothing for a folder that was already there.
            AddIfNew(folder, "FOLDER");
            var folderId = (int)folder["ID"];

            foreach (var item in group.Ingredients)
            {
                if (IsSelected(item))
                    ImportIngredient(item, folderId);
            }
            foreach (var child in group.Groups)
            {
                if (NeedIngredientGroup(child))
                    ImportIngredientGroup(child, folderId);
            }
        }

        /// <summary>
        /// Semiproduct and dish folders get the full quality field set whenever applyFields is
        /// true.
        /// </summary>
        private void ImportSemiproductGroup(SemiproductGroup group, int parentId)
        {
            bool applyFields;
            var folder = ResolveFolder(group.Id, group.Name, SemiproductType, parentId, out applyFields);
            if (applyFields)
                ApplyGroupFields(folder, group.Name, group.Code, group.View, group.Color, group.Consistence, group.Taste,
                    group.Dry, group.Fat, group.Suger, group.Salt, group.FatFraction, group.KMA, group.BGKP, group.Ecoli,
                    group.Saureus, group.Proteus, group.Patogens, group.DryKoeff, group.SaltMax, group.BioSanpin, group.Remark, group.StorageConditions);
            AddIfNew(folder, "FOLDER");
            var folderId = (int)folder["ID"];

            foreach (var item in group.Semiproducts)
            {
                // A semiproduct comes in when it is selected or when any of its recipes is, since
                // a recipe needs its product row.
                if (IsSelected(item) || AnyRecipeSelected(item.Recipes))
                    ImportSemiproduct(item, folderId);
            }
            foreach (var child in group.Groups)
            {
                if (NeedSemiproductGroup(child))
                    ImportSemiproductGroup(child, folderId);
            }
        }

        private void ImportProductGroup(ProductGroup group, int parentId)
        {
            bool applyFields;
            var folder = ResolveFolder(group.Id, group.Name, DishType, parentId, out applyFields);
            if (applyFields)
                ApplyGroupFields(folder, group.Name, group.Code, group.View, group.Color, group.Consistence, group.Taste,
                    group.Dry, group.Fat, group.Suger, group.Salt, group.FatFraction, group.KMA, group.BGKP, group.Ecoli,
                    group.Saureus, group.Proteus, group.Patogens, group.DryKoeff, group.SaltMax, group.BioSanpin, group.Remark, group.StorageConditions);
            AddIfNew(folder, "FOLDER");
            var folderId = (int)folder["ID"];

            foreach (var item in group.Products)
            {
                if (IsSelected(item) || AnyRecipeSelected(item.Recipes))
                    ImportProduct(item, folderId);
            }
            foreach (var child in group.Groups)
            {
                if (NeedProductGroup(child))
                    ImportProductGroup(child, folderId);
            }
        }

        /// <summary>
        /// Resolves a folder in this order: the folder already mapped to this UID in this run, then
        /// the UID in the database, then an exact case-insensitive name among siblings of the same
        /// type, else a new row under parentId. Every mode matches folders this way, AddNew
        /// included. New folders always get the file's fields, matched ones only in Update mode.
        /// </summary>
        private DataRow ResolveFolder(Guid uid, string name, int productType, int parentId, out bool applyFields)
        {
            int mappedId;
            // A folder met earlier in the run comes back with fields untouched; Guid.Empty never
            // hits here because the map never holds it.
            if (uidToId.TryGetValue(uid, out mappedId))
            {
                applyFields = false;
                return DataCache.GetRowById("FOLDER", mappedId);
            }

            var existing = FindByUid("FOLDER", uid);
            if (existing == null)
            {
                var rows = DataCache.MainDataSet.FOLDER.Select("PARENTID=" + parentId + " and PRODUCTTYPE=" + productType);
                foreach (DataRow row in rows)
                    if (string.Equals(row["NAME"] as string ?? "", name ?? "", StringComparison.OrdinalIgnoreCase))
                    {
                        existing = row;
                        break;
                    }
            }

            DataRow folder;
            if (existing == null)
            {
                // NewRow keeps the file UID unless it is empty or already used in FOLDER.
                folder = NewRow("FOLDER", uid);
                folder["PARENTID"] = parentId;
                folder["PRODUCTTYPE"] = productType;
                applyFields = true;
            }
            else
            {
                folder = existing;
                applyFields = importLoadMode == LoadModeUpdate;
            }
            // Recording the ID makes a later group with the same UID land on this folder.
            if (uid != Guid.Empty)
                uidToId[uid] = (int)folder["ID"];
            return folder;
        }

        /// <summary>
        /// Imports one ingredient into folderId. A reused row keeps its own folder and fields
        /// unless Update mode applies them. Processes are imported only when fields are applied, so
        /// a reused product keeps its existing processes.
        /// </summary>
        private void ImportIngredient(Ingredient ingredient, int folderId)
        {
            // The lambda runs only when a conflict dialog needs the comparison table.
            var res = ResolveProduct(ingredient.Id, ingredient.Name, IngredientType, row => BuildIngredientCompareRows(ingredient, row));
            LogResolution("ингредиент", ingredient.Name, res);
            if (res.Row == null)
                return;
            if (res.ApplyFields)
            {
                ApplyProductCommonFields(res.Row, ingredient.Name, ingredient.Code, ingredient.State, ingredient.Units,
                    ingredient.Grams, ingredient.Cost, ingredient.Proteins, ingredient.Fats, ingredient.Carbohydrates, ingredient.Dry,
                    ingredient.Suger, ingredient.Fat, ingredient.Salt, ingredient.Alcohol, ingredient.Remark);
                // PackParts takes the flags in the bit order ApplyParts reads them.
                res.Row["PARTS"] = PackParts(ingredient.GMO, ingredient.DietarySupplements, ingredient.Colorants, ingredient.Ethanol,
                    ingredient.Peanut, ingredient.Aspartame, ingredient.Mustard, ingredient.Sulfur, ingredient.Gluten, ingredient.Sesame,
                    ingredient.Lupin, ingredient.ShellFish, ingredient.Milk, ingredient.Nuts, ingredient.Crustaceans, ingredient.Fish,
                    ingredient.Selery, ingredient.Soy, ingredient.Eggs);
                res.Row["FOLDERID"] = folderId;
            }
            // Adds the row if it is new; AddIfNew also puts it into the live indexes, so a later
            // lookup in this run finds it.
            AddIfNew(res.Row, "PRODUCT");

            var productId = (int)res.Row["ID"];
            if (res.ApplyFields)
            {
                foreach (var process in ingredient.Processes)
                    ImportProcess(process, productId, res.IsNew);
            }
        }

        /// <summary>
        /// Same steps as ImportIngredient, followed by the selected recipes, which are imported
        /// even when the product row was reused unchanged.
        /// </summary>
        private void ImportSemiproduct(Semiproduct semi, int folderId)
        {
            var res = ResolveProduct(semi.Id, semi.Name, SemiproductType, row => BuildSemiproductCompareRows(semi, row));
            LogResolution("полуфабрикат", semi.Name, res);
            if (res.Row == null)
                return;
            if (res.ApplyFields)
            {
                ApplyProductCommonFields(res.Row, semi.Name, semi.Code, semi.State, semi.Units, semi.Grams, semi.Cost,
                    semi.Proteins, semi.Fats, semi.Carbohydrates, semi.Dry, semi.Suger, semi.Fat, semi.Salt, semi.Alcohol, semi.Remark);
                res.Row["PARTS"] = PackParts(semi.GMO, semi.DietarySupplements, semi.Colorants, semi.Ethanol,
                    semi.Peanut, semi.Aspartame, semi.Mustard, semi.Sulfur, semi.Gluten, semi.Sesame,
                    semi.Lupin, semi.ShellFish, semi.Milk, semi.Nuts, semi.Crustaceans, semi.Fish,
                    semi.Selery, semi.Soy, semi.Eggs);
                res.Row["FOLDERID"] = folderId;
            }
            AddIfNew(res.Row, "PRODUCT");

            var productId = (int)res.Row["ID"];
            if (res.ApplyFields)
            {
                foreach (var process in semi.Processes)
                    ImportProcess(process, productId, res.IsNew);
            }
            foreach (var recipe in semi.Recipes)
            {
                if (IsSelected(recipe))
                    ImportRecipe(recipe, productId);
            }
        }

        /// <summary>
        /// Dishes have no processes; only name, code, state, remark and folder are written, and
        /// only when fields apply.
        /// </summary>
        private void ImportProduct(Models.Product product, int folderId)
        {
            var res = ResolveProduct(product.Id, product.Name, DishType, row => BuildDishCompareRows(product, row));
            LogResolution("блюдо", product.Name, res);
            if (res.Row == null)
                return;
            if (res.ApplyFields)
            {
                Set(res.Row, "NAME", product.Name);
                Set(res.Row, "SYNID", product.Code);
                res.Row["STATE"] = product.State;
                Set(res.Row, "REMARK", product.Remark);
                res.Row["FOLDERID"] = folderId;
            }
            AddIfNew(res.Row, "PRODUCT");

            var productId = (int)res.Row["ID"];
            foreach (var recipe in product.Recipes)
            {
                if (IsSelected(recipe))
                    ImportRecipe(recipe, productId);
            }
        }

        /// <summary>
        /// Decides which PRODUCT row a file product becomes. A UID already resolved in this run
        /// returns that row without reapplying fields, and a blocked UID is skipped. AddNew mode
        /// always makes a new row. A UID found in the database is reused when names match or in
        /// Update mode; otherwise the user picks Load or Skip. Without a UID match, a fuzzy name
        /// match is taken silently in Update mode or offered with three choices; otherwise the
        /// result is a new row.
        /// </summary>
        private Resolution ResolveProduct(Guid uid, string name, int productType, Func<DataRow, List<string[]>> compare)
        {
            int mappedId;
            if (uid != Guid.Empty && uidToId.TryGetValue(uid, out mappedId))
                return new Resolution { Row = DataCache.GetRowById("PRODUCT", mappedId), ApplyFields = false };

            if (uid != Guid.Empty && blockedUids.Contains(uid))
                return Resolution.Skipped;

            if (importLoadMode == LoadModeAddNew)
                return NewProduct(uid, productType);

            var uidRow = FindByUid("PRODUCT", uid);
            if (uidRow != null)
            {
                if (importLoadMode == LoadModeUpdate || NameMatches(name, uidRow["NAME"] as string))
                {
                    if (uid != Guid.Empty)
                        uidToId[uid] = (int)uidRow["ID"];
                    // ApplyFields is true only in Update mode, so in Ask mode a matching row keeps
                    // its database fields.
                    return new Resolution { Row = uidRow, ApplyFields = importLoadMode == LoadModeUpdate };
                }
                // With apply-to-all ticked, the answer is kept in allDiff; closing the dialog
                // without a choice aborts the whole import through Ask.
                var decision = Ask("Расхождение записи",
                    "В базе уже есть запись с этим идентификатором, но её наименование существенно отличается от загружаемого. Загрузить элементы, которые ссылаются на неё (будет использована существующая запись), или пропустить?",
                    compare(uidRow), new[] { ImportConflictAction.Load, ImportConflictAction.Skip }, ref allDiff);
                if (decision == ImportConflictAction.Load)
                {
                    if (uid != Guid.Empty)
                        uidToId[uid] = (int)uidRow["ID"];
                    return new Resolution { Row = uidRow, ApplyFields = false };
                }
                // Blocking the UID also makes recipes and plans that refer to this product skip.
                if (uid != Guid.Empty)
                    blockedUids.Add(uid);
                return Resolution.Skipped;
            }

            var similar = FindSimilarProduct(name, productType);
            if (similar != null)
            {
                // In Update mode a similar name is taken as the same record without asking, and
                // its fields are not overwritten.
                var decision = importLoadMode == LoadModeUpdate
                    ? ImportConflictAction.UseExisting
                    : Ask("Похожая запись найдена",
                        "В базе нет записи с этим идентификатором, но найдена похожая по наименованию. Использовать существующую запись или добавить новую?",
                        compare(similar), new[] { ImportConflictAction.UseExisting, ImportConflictAction.AddNew, ImportConflictAction.Skip }, ref allSimilar);
                if (decision == ImportConflictAction.UseExisting)
                {
                    if (uid != Guid.Empty)
                        uidToId[uid] = (int)similar["ID"];
                    return new Resolution { Row = similar, ApplyFields = false };
                }
                if (decision == ImportConflictAction.Skip)
                {
                    if (uid != Guid.Empty)
                        blockedUids.Add(uid);
                    return Resolution.Skipped;
                }
            }

            // Reached when nothing matched at all, or when the user picked AddNew for a similar
            // row.
            return NewProduct(uid, productType);
        }

        /// <summary>
        /// Creates a detached PRODUCT row of the given type; it enters the table later through
        /// AddIfNew.
        /// </summary>
        private Resolution NewProduct(Guid uid, int productType)
        {
            var row = NewRow("PRODUCT", uid);
            row["PRODUCTTYPE"] = productType;
            // Recording the mapping now makes a second occurrence of this UID reuse this row.
            if (uid != Guid.Empty)
                uidToId[uid] = (int)row["ID"];
            // IsNew tells ImportProcess it need not look for existing processes of this product by
            // UID or by name.
            return new Resolution { Row = row, ApplyFields = true, IsNew = true };
        }

        /// <summary>
        /// Best fuzzy name match among products of the same type, or null when no score reaches
        /// FuzzyThreshold.
        /// </summary>
        private DataRow FindSimilarProduct(string name, int productType)
        {
            return ProductNames(productType).FindBest(name);
        }

        /// <summary>
        /// Writes one process under productId and maps its file UID to the row, so recipe lines can
        /// refer to it.
        /// </summary>
        private void ImportProcess(Models.Process process, int productId, bool productIsNew)
        {
            // A new product takes no existing process, not even one with the file's UID: that one
            // belongs to another product. For an existing product, a process without a UID match is
            // matched by exact case-insensitive name among that product's processes.
            var row = productIsNew ? null : FindByUid("PROCESS", process.Id);
            if (row == null && !productIsNew)
            {
                // Only this product's processes are searched, so a process of the same name under
                // another product is never taken.
                var rows = DataCache.MainDataSet.PROCESS.Select("PRODUCTID=" + productId);
                foreach (DataRow existing in rows)
                    if (string.Equals(existing["NAME"] as string ?? "", process.Name ?? "", StringComparison.OrdinalIgnoreCase))
                    {
                        row = existing;
                        break;
                    }
            }

            // A new process always gets the file's fields; an existing one gets them only in
            // Update mode.
            var isNew = row == null;
            if (row == null)
            {
                row = NewRow("PROCESS", process.Id);
                row["PRODUCTID"] = productId;
            }
            if (isNew || importLoadMode == LoadModeUpdate)
            {
                Set(row, "NAME", process.Name);
                row["COLDPROC"] = process.Cold;
                row["HOTPROC"] = process.Hot;
                row["FINALPROC"] = process.Final;
                row["WHITE"] = process.Proteins;
                row["GREASE"] = process.Fats;
                row["CH"] = process.Carbohydrates;
                row["ISDEFAULT"] = (short)(process.IsDefault ? 1 : 0);
            }
            // If the file UID was already used by another product's process, NewRow gave this row
            // a fresh UID; this mapping still sends the file UID to this row, so recipe lines
            // point here.
            if (process.Id != Guid.Empty)
                uidToId[process.Id] = (int)row["ID"];
            // A new process is added after its fields are set; AddIfNew ignores an existing one.
            AddIfNew(row, "PROCESS");
        }

        /// <summary>
        /// Imports one recipe for productId. Every product line is checked before any change. A
        /// blocked product, or one found neither in this run's mapping nor in the database, cancels
        /// the recipe; the second case also shows a message box. An existing recipe with the same
        /// UID is replaced in Update mode and asked about in Ask mode; AddNew never looks for one.
        /// </summary>
        private void ImportRecipe(Recipe recipe, int productId)
        {
            // Предпроверка до касания базы: ссылка на пропущенную запись или на ингредиент,
            // отсутствующий и в базе, и в файле, отменяет всю рецептуру.
            foreach (var detail in recipe.Details)
            {
                if (detail.ProductId != null && detail.ProductId != Guid.Empty)
                {
                    if (blockedUids.Contains(detail.ProductId.Value))
                    {
                        Log("Пропущена рецептура №" + recipe.DocNumber + " (ссылка на пропущенную запись).");
                        return;
                    }
                    // A product that is in the file but was not imported and is not in the
                    // database fails this test, since only imported products enter uidToId.
                    if (!uidToId.ContainsKey(detail.ProductId.Value) && FindByUid("PRODUCT", detail.ProductId.Value) == null)
                    {
                        Log("Пропущена рецептура №" + recipe.DocNumber + " (ингредиент отсутствует в базе и в файле).");
                        MessageBox.Show(DialogOwner.Current, "Рецептура «" + recipe.DocNumber + "» не загружена: один из ингредиентов состава отсутствует и в базе, и в файле.");
                        return;
                    }
                }
            }

            // An organization reference that resolves nowhere becomes 0.
            var organizationId = ResolveOrganizationRef(recipe.OrganizationId);
            var existing = importLoadMode == LoadModeAddNew ? null : FindByUid("RECIPE", recipe.Id);
            // Only Ask mode asks; in Update mode an existing recipe is replaced outright.
            if (existing != null && importLoadMode == LoadModeAsk)
            {
                var decision = Ask("Рецептура уже существует",
                    "Рецептура с этим идентификатором уже есть в базе. Заменить её данными из файла или пропустить?",
                    BuildRecipeCompareRows(recipe, existing), new[] { ImportConflictAction.Load, ImportConflictAction.Skip }, ref allDupDoc);
                if (decision == ImportConflictAction.Skip)
                {
                    Log("Пропущена рецептура №" + recipe.DocNumber + " (по выбору пользователя).");
                    return;
                }
            }

            var isNew = existing == null;
            var row = existing;
            if (isNew)
                row = NewRow("RECIPE", recipe.Id);

            Log((isNew ? "Добавлена рецептура №" : "Обновлена рецептура №") + recipe.DocNumber);
            // Every column is written for both new and replaced recipes, so a replaced recipe
            // takes the file's values in full and is moved under productId.
            row["PRODUCTID"] = productId;
            row["ORGANIZATIONID"] = organizationId;
            row["NUMBER"] = recipe.DocNumber;
            row["RECIPEDATE"] = recipe.DocDate;
            row["PRICE"] = recipe.Price;
            Set(row, "PRODUCTTOTAL", recipe.OutputText);
            row["TOTAL"] = recipe.Output;
            Set(row, "TECH", recipe.Technology);
            Set(row, "PRODUCTVIEW", recipe.View);
            Set(row, "COLOR", recipe.Color);
            Set(row, "CONSIST", recipe.Consistence);
            Set(row, "TASTE", recipe.Taste);
            Set(row, "MENUSPEC", recipe.MenuDescription);
            Set(row, "TECHSRC", recipe.TechSource);
            row["ISDEFAULT"] = (short)(recipe.IsDefault ? 1 : 0);
            Set(row, "SYNID", recipe.Code);
            AddIfNew(row, "RECIPE");

            var recipeId = (int)row["ID"];
            // Old lines of a replaced recipe are marked deleted before the file's lines are added,
            // so the result is the file's line set, not a merge.
            if (!isNew)
            {
                foreach (var child in DataCache.MainDataSet.RECIPEDETAIL.Select("RECIPEID=" + recipeId))
                    child.Delete();
            }

            // Reserves one ID per line, and the loop hands them out consecutively. Example: three
            // lines and a first ID of 500 give 500, 501 and 502.
            var firstDetailId = DataCache.GenerateIdRange("RECIPEDETAIL", recipe.Details.Count);
            foreach (var detail in recipe.Details)
            {
                var detailRow = DataCache.MainDataSet.RECIPEDETAIL.NewRow();
                detailRow["ID"] = firstDetailId++;
                detailRow["RECIPEID"] = recipeId;
                detailRow["ORDERNUMBER"] = detail.Order;
                // Product references resolve through uidToId first, then the database; the check
                // at the top ensures one of them hits.
                if (detail.ProductId != null && detail.ProductId.Value != Guid.Empty)
                {
                    detailRow["PRODUCTID"] = ResolveProductRef(detail.ProductId.Value);
                    // A process UID that resolves nowhere is stored as 0.
                    detailRow["PROCESSID"] = ResolveProcessRef(detail.ProcessId);
                    detailRow["BRUTTO"] = detail.Brutto;
                    detailRow["NETTO"] = detail.Netto;
                    detailRow["TOTAL"] = detail.Output;
                    detailRow["NETTOFLAG"] = (short)(detail.NettoSum ? 1 : 0);
                    detailRow["TOTALFLAG"] = (short)(detail.OutputSum ? 1 : 0);
                    detailRow["SEMIFLAG"] = (short)(detail.ReportSemiproduct ? 1 : 0);
                }
                else
                {
                    // A line without a product is a heading: both IDs are 0 and only the text is
                    // kept.
                    detailRow["PRODUCTID"] = 0;
                    detailRow["PROCESSID"] = 0;
                    Set(detailRow, "TEXT", detail.Title);
                }
                DataCache.MainDataSet.RECIPEDETAIL.Rows.Add(detailRow);
            }
        }

        /// <summary>
        /// Mirrors ImportRecipe for a plan menu and its lines: the same up-front check, Ask, Update
        /// and AddNew handling, and line replacement. allDupDoc is shared with recipes, so an
        /// apply-to-all answer for one also answers the other.
        /// </summary>
        private void ImportPlanMenu(PlanMenu plan)
        {
            // Предпроверка до касания базы, как у рецептуры: ссылающаяся на пропущенную запись
            // строка или строка с полностью отсутствующим блюдом отменяет всё план-меню целиком.
            foreach (var detail in plan.Details)
            {
                if (detail.ProductId != null && detail.ProductId != Guid.Empty)
                {
                    if (blockedUids.Contains(detail.ProductId.Value))
                    {
                        Log("Пропущено план-меню №" + plan.DocNumber + " (ссылка на пропущенную запись).");
                        return;
                    }
                    if (!uidToId.ContainsKey(detail.ProductId.Value) && FindByUid("PRODUCT", detail.ProductId.Value) == null)
                    {
                        Log("Пропущено план-меню №" + plan.DocNumber + " (блюдо отсутствует в базе и в файле).");
                        MessageBox.Show(DialogOwner.Current, "План-меню «" + plan.DocNumber + "» не загружено: одно из блюд отсутствует и в базе, и в файле.");
                        return;
                    }
                }
            }

            var organizationId = ResolveOrganizationRef(plan.OrganizationId);
            var existing = importLoadMode == LoadModeAddNew ? null : FindByUid("PLANMENU", plan.Id);
            if (existing != null && importLoadMode == LoadModeAsk)
            {
                var decision = Ask("План-меню уже существует",
                    "План-меню с этим идентификатором уже есть в базе. Заменить его данными из файла или пропустить?",
                    BuildPlanCompareRows(plan, existing), new[] { ImportConflictAction.Load, ImportConflictAction.Skip }, ref allDupDoc);
                if (decision == ImportConflictAction.Skip)
                {
                    Log("Пропущено план-меню №" + plan.DocNumber + " (по выбору пользователя).");
                    return;
                }
            }

            var isNew = existing == null;
            var row = existing;
            if (isNew)
                row = NewRow("PLANMENU", plan.Id);

            Log((isNew ? "Добавлено план-меню №" : "Обновлено план-меню №") + plan.DocNumber);
            row["ORGANIZATIONID"] = organizationId;
            row["NUMBER"] = plan.DocNumber;
            row["PLANDATE"] = plan.DocDate;
            Set(row, "SYNID", plan.Code);
            AddIfNew(row, "PLANMENU");

            var planId = (int)row["ID"];
            if (!isNew)
            {
                foreach (var child in DataCache.MainDataSet.PLANDETAIL.Select("PLANMENUID=" + planId))
                    child.Delete();
            }

            var firstDetailId = DataCache.GenerateIdRange("PLANDETAIL", plan.Details.Count);
            foreach (var detail in plan.Details)
            {
                var detailRow = DataCache.MainDataSet.PLANDETAIL.NewRow();
                detailRow["ID"] = firstDetailId++;
                detailRow["PLANMENUID"] = planId;
                detailRow["ORDERNUMBER"] = detail.Order;
                // A null ProductId and Guid.Empty both store 0.
                detailRow["PRODUCTID"] = detail.ProductId != null ? ResolveProductRef(detail.ProductId.Value) : 0;
                detailRow["NUMBER"] = detail.Quantity;
                detailRow["PRICE"] = detail.Price;
                detailRow["AMOUNT"] = detail.Total;
                detailRow["COST"] = detail.Cost;
                DataCache.MainDataSet.PLANDETAIL.Rows.Add(detailRow);
            }
        }

        /// <summary>
        /// Writes the organization's fields only when the resolution says so. BANKCARD is written
        /// only when the column exists, and Set skips any missing string column as well.
        /// </summary>
        private void ImportOrganization(Organization org)
        {
            var res = ResolveOrganization(org.Id, org.Name, row => BuildOrganizationCompareRows(org, row));
            LogResolution("организация", org.Name, res);
            if (res.Row == null)
                return;
            if (res.ApplyFields)
            {
                Set(res.Row, "NAME", org.Name);
                Set(res.Row, "SYNID", org.Code);
                Set(res.Row, "OBJECTNAME", org.Object);
                Set(res.Row, "ADDRES1", org.OrganizationAddress);
                Set(res.Row, "ADDRES2", org.ObjectAddress);
                Set(res.Row, "PHONE", org.Phone);
                Set(res.Row, "INN", org.INN);
                Set(res.Row, "BRANCH", org.Branch);
                Set(res.Row, "REGINFO", org.RegInfo);
                Set(res.Row, "WORKTIME", org.WorkTime);
                if (res.Row.Table.Columns.Contains("BANKCARD"))
                    res.Row["BANKCARD"] = (short)(org.BankCard ? 1 : 0);
                Set(res.Row, "NAME1", org.FirstName1);
                Set(res.Row, "FAMILY1", org.LastName1);
                Set(res.Row, "FATHER1", org.MiddleName1);
                Set(res.Row, "JOBTITLE1", org.JobTitle1);
                Set(res.Row, "NAME2", org.FirstName2);
                Set(res.Row, "FAMILY2", org.LastName2);
                Set(res.Row, "FATHER2", org.MiddleName2);
                Set(res.Row, "JOBTITLE2", org.JobTitle2);
                Set(res.Row, "NAME3", org.FirstName3);
                Set(res.Row, "FAMILY3", org.LastName3);
                Set(res.Row, "FATHER3", org.MiddleName3);
                Set(res.Row, "JOBTITLE3", org.JobTitle3);
                Set(res.Row, "NAME4", org.FirstName4);
                Set(res.Row, "FAMILY4", org.LastName4);
                Set(res.Row, "FATHER4", org.MiddleName4);
                Set(res.Row, "JOBTITLE4", org.JobTitle4);
                res.Row["ISDEFAULT"] = (short)(org.IsDefault ? 1 : 0);
            }
            AddIfNew(res.Row, "ORGANIZATION");
        }

        /// <summary>
        /// Same decision steps as ResolveProduct, against ORGANIZATION. allDiff and allSimilar are
        /// shared with products, so an apply-to-all answer given for a product also answers
        /// organizations.
        /// </summary>
        private Resolution ResolveOrganization(Guid uid, string name, Func<DataRow, List<string[]>> compare)
        {
            int mappedId;
            if (uid != Guid.Empty && uidToId.TryGetValue(uid, out mappedId))
                return new Resolution { Row = DataCache.GetRowById("ORGANIZATION", mappedId), ApplyFields = false };

            if (uid != Guid.Empty && blockedUids.Contains(uid))
                return Resolution.Skipped;

            if (importLoadMode == LoadModeAddNew)
                return NewOrganization(uid);

            var uidRow = FindByUid("ORGANIZATION", uid);
            if (uidRow != null)
            {
                if (importLoadMode == LoadModeUpdate || NameMatches(name, uidRow["NAME"] as string))
                {
                    if (uid != Guid.Empty)
                        uidToId[uid] = (int)uidRow["ID"];
                    return new Resolution { Row = uidRow, ApplyFields = importLoadMode == LoadModeUpdate };
                }
                var decision = Ask("Расхождение записи",
                    "В базе уже есть организация с этим идентификатором, но её наименование существенно отличается. Использовать существующую запись или пропустить?",
                    compare(uidRow), new[] { ImportConflictAction.Load, ImportConflictAction.Skip }, ref allDiff);
                if (decision == ImportConflictAction.Load)
                {
                    if (uid != Guid.Empty)
                        uidToId[uid] = (int)uidRow["ID"];
                    return new Resolution { Row = uidRow, ApplyFields = false };
                }
                if (uid != Guid.Empty)
                    blockedUids.Add(uid);
                return Resolution.Skipped;
            }

            var similar = FindSimilarOrganization(name);
            if (similar != null)
            {
                var decision = importLoadMode == LoadModeUpdate
                    ? ImportConflictAction.UseExisting
                    : Ask("Похожая организация найдена",
                        "В базе нет организации с этим идентификатором, но найдена похожая по наименованию. Использовать существующую или добавить новую?",
                        compare(similar), new[] { ImportConflictAction.UseExisting, ImportConflictAction.AddNew, ImportConflictAction.Skip }, ref allSimilar);
                if (decision == ImportConflictAction.UseExisting)
                {
                    if (uid != Guid.Empty)
                        uidToId[uid] = (int)similar["ID"];
                    return new Resolution { Row = similar, ApplyFields = false };
                }
                if (decision == ImportConflictAction.Skip)
                {
                    if (uid != Guid.Empty)
                        blockedUids.Add(uid);
                    return Resolution.Skipped;
                }
            }

            return NewOrganization(uid);
        }

        /// <summary>
        /// Creates a detached ORGANIZATION row, mapping the UID when there is one.
        /// </summary>
        private Resolution NewOrganization(Guid uid)
        {
            var row = NewRow("ORGANIZATION", uid);
            if (uid != Guid.Empty)
                uidToId[uid] = (int)row["ID"];
            return new Resolution { Row = row, ApplyFields = true, IsNew = true };
        }

        private DataRow FindSimilarOrganization(string name)
        {
            return OrganizationNames().FindBest(name);
        }

        /// <summary>
        /// Row ID for a product UID: this run's mapping first, then the database, else 0.
        /// </summary>
        private int ResolveProductRef(Guid uid)
        {
            if (uid == Guid.Empty)
                return 0;
            int mappedId;
            if (uidToId.TryGetValue(uid, out mappedId))
                return mappedId;
            var row = FindByUid("PRODUCT", uid);
            return row != null ? (int)row["ID"] : 0;
        }

        /// <summary>
        /// Same lookup for processes; null or Guid.Empty gives 0.
        /// </summary>
        private int ResolveProcessRef(Guid? uid)
        {
            if (uid == null || uid.Value == Guid.Empty)
                return 0;
            int mappedId;
            if (uidToId.TryGetValue(uid.Value, out mappedId))
                return mappedId;
            var row = FindByUid("PROCESS", uid.Value);
            return row != null ? (int)row["ID"] : 0;
        }

        /// <summary>
        /// Same lookup for organizations; recipes and plans store 0 when the organization is found
        /// nowhere.
        /// </summary>
        private int ResolveOrganizationRef(Guid? uid)
        {
            if (uid == null || uid.Value == Guid.Empty)
                return 0;
            int mappedId;
            if (uidToId.TryGetValue(uid.Value, out mappedId))
                return mappedId;
            var row = FindByUid("ORGANIZATION", uid.Value);
            return row != null ? (int)row["ID"] : 0;
        }
        
        /// <summary>
        /// Writes the product columns that ingredients and semiproducts share. String columns go
        /// through Set, so a missing column is skipped and null becomes DBNull; numbers are written
        /// directly.
        /// </summary>
        private void ApplyProductCommonFields(DataRow row, string name, string code, int state, string units, double grams,
            double cost, double proteins, double fats, double carbohydrates, double dry, double suger, double fat, double salt, double alcohol, string remark)
        {
            Set(row, "NAME", name);
            Set(row, "SYNID", code);
            row["STATE"] = state;
            Set(row, "UNIT", units);
            row["GRAMM"] = grams;
            row["BUYPRICE"] = cost;
            row["WHITE"] = proteins;
            row["GREASE"] = fats;
            row["CH"] = carbohydrates;
            row["DRY"] = dry;
            row["SUGER"] = suger;
            row["FAT"] = fat;
            row["SALT"] = salt;
            row["ALKO"] = alcohol;
            Set(row, "REMARK", remark);
        }

        /// <summary>
        /// Writes the FOLDER quality columns; the four bool flags are stored as short 1 or 0.
        /// </summary>
        private void ApplyGroupFields(DataRow row, string name, string code, string view, string color, string consistence, string taste,
            bool dry, bool fat, bool suger, bool salt, double fatFraction, string kma, string bgkp, string ecoli, string saureus, string proteus, string patogens,
            double dryKoeff, double saltMax, string bioSanpin, string remark, string storageConditions)
        {
            Set(row, "NAME", name);
            Set(row, "SYNID", code);
            Set(row, "PRODUCTVIEW", view);
            Set(row, "COLOR", color);
            Set(row, "CONSIST", consistence);
            Set(row, "TASTE", taste);
            row["DRY"] = (short)(dry ? 1 : 0);
            row["GREASE"] = (short)(fat ? 1 : 0);
            row["SUGER"] = (short)(suger ? 1 : 0);
            row["SALT"] = (short)(salt ? 1 : 0);
            row["GERBER"] = fatFraction;
            Set(row, "KMA", kma);
            Set(row, "BGKP", bgkp);
            Set(row, "ECOLI", ecoli);
            Set(row, "SAUREUS", saureus);
            Set(row, "PROTEUS", proteus);
            Set(row, "PATOGEN", patogens);
            row["DRYK"] = dryKoeff;
            row["SALTMAX"] = saltMax;
            Set(row, "BIOSANPIN", bioSanpin);
            Set(row, "REMARK", remark);
            Set(row, "STORECOND", storageConditions);
        }

        /// <summary>
        /// Builds rows of label, file value and database value for the duplicate-recipe dialog. The
        /// organization shows by name on both sides, and the last row compares the file's line
        /// count with the database's current one.
        /// </summary>
        private List<string[]> BuildRecipeCompareRows(Recipe recipe, DataRow row)
        {
            var rows = new List<string[]>();
            rows.Add(new[] { "Номер", recipe.DocNumber.ToString(), Cell(row, "NUMBER") });
            rows.Add(new[] { "Дата", recipe.DocDate.ToShortDateString(), Cell(row, "RECIPEDATE") });
            rows.Add(new[] { "Выход", recipe.OutputText ?? "", Cell(row, "PRODUCTTOTAL") });
            rows.Add(new[] { "Выход, г", Num(recipe.Output), Cell(row, "TOTAL") });
            rows.Add(new[] { "Цена", Num(recipe.Price), Cell(row, "PRICE") });
            rows.Add(new[] { "Организация", OrganizationName(recipe.OrganizationId), Cell(row, "ORGANIZATIONID", isOrgRef: true) });
            rows.Add(new[] { "Основная", Flag(recipe.IsDefault), Cell(row, "ISDEFAULT", isFlag: true) });
            rows.Add(new[] { "Состав, позиций", recipe.Details.Count.ToString(), RecipeDetailCount(row) });
            return rows;
        }

        // Безопасное чтение ячейки: пустая строка для отсутствующей колонки или пустого значения,
        // флаги → да/нет, дата → короткий формат, ссылка на организацию → её имя.
        private static string Cell(DataRow row, string column, bool isFlag = false, bool isOrgRef = false)
        {
            if (row == null || !row.Table.Columns.Contains(column))
                return "";
            var value = row[column];
            if (value == null || value == DBNull.Value)
                return "";
            // Any value Convert.ToInt32 accepts works as a flag; non-zero shows as yes.
            if (isFlag)
                return Convert.ToInt32(value) != 0 ? "да" : "нет";
            if (isOrgRef)
            {
                // When no row comes back, or it has no name, the cell is empty.
                var orgRow = DataCache.GetRowById("ORGANIZATION", Convert.ToInt32(value));
                return (orgRow != null ? orgRow["NAME"] as string : null) ?? "";
            }
            if (value is DateTime)
                return ((DateTime)value).ToShortDateString();
            return value.ToString();
        }

        /// <summary>
        /// Uses the current culture, the same formatting the database side gets through ToString.
        /// </summary>
        private static string Num(double value)
        {
            return value.ToString();
        }

        private static string Flag(bool value)
        {
            return value ? "да" : "нет";
        }

        /// <summary>
        /// Display name for an organization UID; null or Guid.Empty gives an empty string.
        /// </summary>
        private string OrganizationName(Guid? uid)
        {
            if (uid == null || uid.Value == Guid.Empty)
                return "";
            foreach (var o in Root.Organizations)   // сначала в файле, затем в базе
                if (o.Id == uid.Value)
                    return o.Name ?? "";
            var row = FindByUid("ORGANIZATION", uid.Value);
            return row != null ? (row["NAME"] as string ?? "") : "";
        }

        /// <summary>
        /// Counts the current lines of a database recipe; lines marked deleted in this run are not
        /// counted by Select.
        /// </summary>
        private static string RecipeDetailCount(DataRow row)
        {
            if (row == null)
                return "";
            return DataCache.MainDataSet.RECIPEDETAIL.Select("RECIPEID=" + (int)row["ID"]).Length.ToString();
        }

        /// <summary>
        /// Ingredients and semiproducts compare on the same nine columns.
        /// </summary>
        private List<string[]> BuildIngredientCompareRows(Ingredient ing, DataRow row)
        {
            return ProductCompareRows(ing.Name, ing.Code, ing.Units, ing.Grams, ing.Cost, ing.Proteins, ing.Fats, ing.Carbohydrates, ing.Dry, row);
        }

        private List<string[]> BuildSemiproductCompareRows(Semiproduct sp, DataRow row)
        {
            return ProductCompareRows(sp.Name, sp.Code, sp.Units, sp.Grams, sp.Cost, sp.Proteins, sp.Fats, sp.Carbohydrates, sp.Dry, row);
        }

        private List<string[]> ProductCompareRows(string name, string code, string units, double grams, double cost,
            double proteins, double fats, double carbs, double dry, DataRow row)
        {
            var rows = new List<string[]>();
            rows.Add(new[] { "Наименование", name ?? "", Cell(row, "NAME") });
            rows.Add(new[] { "Код", code ?? "", Cell(row, "SYNID") });
            rows.Add(new[] { "Ед. изм.", units ?? "", Cell(row, "UNIT") });
            rows.Add(new[] { "Вес, г", Num(grams), Cell(row, "GRAMM") });
            rows.Add(new[] { "Цена", Num(cost), Cell(row, "BUYPRICE") });
            rows.Add(new[] { "Белки", Num(proteins), Cell(row, "WHITE") });
            rows.Add(new[] { "Жиры", Num(fats), Cell(row, "GREASE") });
            rows.Add(new[] { "Углеводы", Num(carbs), Cell(row, "CH") });
            rows.Add(new[] { "Сухие в-ва", Num(dry), Cell(row, "DRY") });
            return rows;
        }

        /// <summary>
        /// Dishes compare on name, code and remark only.
        /// </summary>
        private List<string[]> BuildDishCompareRows(Models.Product product, DataRow row)
        {
            var rows = new List<string[]>();
            rows.Add(new[] { "Наименование", product.Name ?? "", Cell(row, "NAME") });
            rows.Add(new[] { "Код", product.Code ?? "", Cell(row, "SYNID") });
            rows.Add(new[] { "Примечание", product.Remark ?? "", Cell(row, "REMARK") });
            return rows;
        }

        private List<string[]> BuildOrganizationCompareRows(Organization org, DataRow row)
        {
            var rows = new List<string[]>();
            rows.Add(new[] { "Наименование", org.Name ?? "", Cell(row, "NAME") });
            rows.Add(new[] { "Код", org.Code ?? "", Cell(row, "SYNID") });
            rows.Add(new[] { "Объект", org.Object ?? "", Cell(row, "OBJECTNAME") });
            rows.Add(new[] { "Адрес", org.OrganizationAddress ?? "", Cell(row, "ADDRES1") });
            rows.Add(new[] { "ИНН", org.INN ?? "", Cell(row, "INN") });
            rows.Add(new[] { "Телефон", org.Phone ?? "", Cell(row, "PHONE") });
            return rows;
        }

        /// <summary>
        /// Plan comparison covers number, date, organization by name and line counts.
        /// </summary>
        private List<string[]> BuildPlanCompareRows(PlanMenu plan, DataRow row)
        {
            var rows = new List<string[]>();
            rows.Add(new[] { "Номер", plan.DocNumber.ToString(), Cell(row, "NUMBER") });
            rows.Add(new[] { "Дата", plan.DocDate.ToShortDateString(), Cell(row, "PLANDATE") });
            rows.Add(new[] { "Организация", OrganizationName(plan.OrganizationId), Cell(row, "ORGANIZATIONID", isOrgRef: true) });
            rows.Add(new[] { "Состав, позиций", plan.Details.Count.ToString(), PlanDetailCount(row) });
            return rows;
        }

        private static string PlanDetailCount(DataRow row)
        {
            if (row == null)
                return "";
            return DataCache.MainDataSet.PLANDETAIL.Select("PLANMENUID=" + (int)row["ID"]).Length.ToString();
        }

        /// <summary>
        /// True when the names are equal ignoring case or their token-set score reaches
        /// FuzzyThreshold; null counts as empty. Token-set scoring ignores word order, so 'суп
        /// гороховый' and 'гороховый суп' score 100.
        /// </summary>
        private static bool NameMatches(string a, string b)
        {
            a = a ?? "";
            b = b ?? "";
            if (string.Equals(a, b, StringComparison.OrdinalIgnoreCase))
                return true;
            return Fuzz.TokenSetRatio(a, b) >= FuzzyThreshold;
        }

        /// <summary>
        /// Packs flags into the PARTS bitmask: flags[i] sets bit positions[i], and flags beyond the
        /// nineteenth are ignored. Example: only the first and thirteenth flags true give 1 | 1
        /// &lt;&lt; 16 = 65537.
        /// </summary>
        private static int PackParts(params bool[] flags)
        {
            // обратное отображение для ApplyParts: те же позиции битов
            int[] positions = { 0, 1, 2, 3, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22 };
            int parts = 0;
            for (int i = 0; i < flags.Length && i < positions.Length; i++)
                if (flags[i])
                    parts |= 1 << positions[i];
            return parts;
        }

        #region Индексы поиска (живут только на время импорта)

        /// <summary>
        /// Starts a run with empty indexes that fill on demand; orgNameIndex stays null until first
        /// needed.
        /// </summary>
        private void ResetIndexes()
        {
            uidIndex = new Dictionary<string, Dictionary<Guid, DataRow>>();
            productNameIndex = new Dictionary<int, NameIndex>();
            orgNameIndex = null;
        }

        /// <summary>
        /// Setting uidIndex to null is what switches FindByUid and OrganizationNames back to direct
        /// DataCache lookups.
        /// </summary>
        private void DropIndexes()
        {
            uidIndex = null;
            productNameIndex = null;
            orgNameIndex = null;
        }

        /// <summary>
        /// Guid.Empty never matches. Inside a run, the table's UID map is built on first use and
        /// reused afterwards.
        /// </summary>
        private DataRow FindByUid(string table, Guid uid)
        {
            if (uid == Guid.Empty)
                return null;

            // без индекса (вне импорта) - исходный линейный поиск
            if (uidIndex == null)
                return DataCache.GetRowByUid(table, uid);

            DataRow row;
            return UidMap(table).TryGetValue(uid, out row) ? row : null;
        }

        /// <summary>
        /// Builds one table's UID map from its rows that are not deleted. Rows without a Guid, with
        /// Guid.Empty, or repeating an earlier UID are left out, so the first row wins. A missing
        /// table or one without a UID column gives an empty map.
        /// </summary>
        private Dictionary<Guid, DataRow> UidMap(string table)
        {
            Dictionary<Guid, DataRow> map;
            if (uidIndex.TryGetValue(table, out map))
                return map;
            map = new Dictionary<Guid, DataRow>();
            var dt = DataCache.MainDataSet.Tables[table];
            if (dt != null && dt.Columns.Contains("UID"))
            {
                foreach (DataRow row in dt.Rows)
                {
                    if (row.RowState == DataRowState.Deleted)
                        continue;
                    var v = row["UID"];
                    if (v is Guid)
                    {
                        Guid uid = (Guid)v;
                        if (uid != Guid.Empty && !map.ContainsKey(uid))
                            map[uid] = row;
                    }
                }
            }
            uidIndex[table] = map;
            return map;
        }

        /// <summary>
        /// Outside a run each call rebuilds the index from the table; inside one, a single index
        /// per product type is kept for the run.
        /// </summary>
        private NameIndex ProductNames(int productType)
        {
            if (productNameIndex == null)   // вне импорта - без кэша
                return NameIndex.Build(DataCache.MainDataSet.PRODUCT.Select("PRODUCTTYPE=" + productType));
            NameIndex idx;
            if (!productNameIndex.TryGetValue(productType, out idx))
            {
                idx = NameIndex.Build(DataCache.MainDataSet.PRODUCT.Select("PRODUCTTYPE=" + productType));
                productNameIndex[productType] = idx;
            }
            return idx;
        }

        /// <summary>
        /// Caching depends on uidIndex rather than orgNameIndex, since orgNameIndex is null both
        /// outside a run and before its first use.
        /// </summary>
        private NameIndex OrganizationNames()
        {
            if (uidIndex == null)   // вне импорта - без кэша
                return NameIndex.Build(DataCache.MainDataSet.ORGANIZATION.Select());
            if (orgNameIndex == null)
                orgNameIndex = NameIndex.Build(DataCache.MainDataSet.ORGANIZATION.Select());
            return orgNameIndex;
        }

        #endregion

        /// <summary>
        /// Makes a detached row with a new ID and timestamps. The file UID is kept unless it is
        /// empty or already present in the table; then a new Guid is made, so UIDs stay unique per
        /// table. Example: in AddNew mode a product whose UID exists in PRODUCT gets a fresh UID,
        /// while uidToId still maps the file UID to the new ID.
        /// </summary>
        private DataRow NewRow(string table, Guid uid)
        {
            var dt = DataCache.MainDataSet.Tables[table];
            var row = dt.NewRow();
            row["ID"] = DataCache.GenerateId(table);
            if (dt.Columns.Contains("UID"))
                row["UID"] = uid == Guid.Empty || FindByUid(table, uid) != null ? Guid.NewGuid() : uid;
            if (dt.Columns.Contains("CDATE"))
                row["CDATE"] = DateTime.Now;
            if (dt.Columns.Contains("UDATE"))
                row["UDATE"] = DateTime.Now;
            return row;
        }

        /// <summary>
        /// Adds only detached rows, so a call for a row that came from the table does nothing. A
        /// new row goes only into indexes that already exist; an index built later reads it from
        /// the table.
        /// </summary>
        private void AddIfNew(DataRow row, string table)
        {
            if (row.RowState == DataRowState.Detached)
            {
                DataCache.MainDataSet.Tables[table].Rows.Add(row);
                if (uidIndex == null)
                    return;
                // Добавленная строка сразу попадает в индексы, чтобы следующий поиск её находил.
                Dictionary<Guid, DataRow> map;
                if (uidIndex.TryGetValue(table, out map) && row.Table.Columns.Contains("UID"))
                {
                    object v = row["UID"];
                    if (v is Guid)
                    {
                        Guid uid = (Guid)v;
                        if (!map.ContainsKey(uid))
                            map[uid] = row;
                    }
                }
                NameIndex idx;
                // A PRODUCT row joins the name index of its own type, so PRODUCTTYPE must be set
                // before this call, as NewProduct does.
                if (table == "PRODUCT" && productNameIndex.TryGetValue(Convert.ToInt32(row["PRODUCTTYPE"]), out idx))
                    idx.Add(row);
                else if (table == "ORGANIZATION" && orgNameIndex != null)
                    orgNameIndex.Add(row);
            }
        }

        /// <summary>
        /// Writes a string only when the column exists; null becomes DBNull.
        /// </summary>
        private static void Set(DataRow row, string column, string value)
        {
            if (row.Table.Columns.Contains(column))
                row[column] = value ?? (object)DBNull.Value;
        }

        /// <summary>
        /// Shows the conflict dialog unless a remembered answer exists. A result other than OK, or
        /// no action chosen, throws ImportAbortedException, which SaveToDB turns into false. With
        /// apply-to-all ticked, the choice is stored in the memo passed by ref, so later questions
        /// of that kind are answered without a dialog.
        /// </summary>
        private ImportConflictAction Ask(string title, string message, List<string[]> rows, ImportConflictAction[] actions, ref ImportConflictAction? memo)
        {
            if (memo.HasValue)
                return memo.Value;
            using (var form = new ImportConflictForm(title, message, rows, actions))
            {
                if (form.ShowDialog(DialogOwner.Current) != DialogResult.OK || form.Action == default(ImportConflictAction))
                    throw new ImportAbortedException();
                if (form.ApplyToAll)
                    memo = form.Action;
                return form.Action;
            }
        }

        /// <summary>
        /// Private signal thrown by Ask and caught in SaveToDB to unwind a cancelled import.
        /// </summary>
        private class ImportAbortedException : Exception
        {
        }

        #region Индекс похожих названий строк

        /// <summary>
        /// Outcome of a resolve step: a null Row means skipped, ApplyFields says whether file
        /// values overwrite the row, and IsNew says the row was just created and is still detached.
        /// </summary>
        private struct Resolution
        {
            public DataRow Row;
            public bool ApplyFields;
            public bool IsNew;
            public static Resolution Skipped { get { return new Resolution { Row = null }; } }
        }

        // Кандидаты ищутся по ключам - первым 3 символам каждого слова (без стоп-слов и однобуквенных слов),
        // окончательная оценка - Fuzz.TokenSetRatio. При равной оценке побеждает строка, найденная раньше.
        private class NameIndex
        {
            /// <summary>
            /// Short prepositions are not keys, since they would link unrelated names.
            /// </summary>
            private static readonly HashSet<string> StopWords = new HashSet<string>
                { "для", "без", "под", "при", "или", "из", "на", "по", "со", "во", "от", "до", "за" };

            /// <summary>
            /// Maps each key to every row whose name yields it; a row appears once under each of
            /// its keys.
            /// </summary>
            private readonly Dictionary<string, List<DataRow>> byKey = new Dictionary<string, List<DataRow>>();

            public static NameIndex Build(IEnumerable<DataRow> rows)
            {
                var idx = new NameIndex();
                foreach (var row in rows)
                    idx.Add(row);
                return idx;
            }

            /// <summary>
            /// Indexes a row under each key of its name; a row with no keys, such as one with an
            /// empty name, can never be found.
            /// </summary>
            public void Add(DataRow row)
            {
                foreach (var key in Keys(row["NAME"] as string))
                {
                    List<DataRow> rows;
                    if (!byKey.TryGetValue(key, out rows))
                        byKey[key] = rows = new List<DataRow>();
                    rows.Add(row);
                }
            }

            /// <summary>
            /// Scores each row that shares at least one key with name exactly once, skipping
            /// deleted or detached rows. An exact case-insensitive match scores 100, anything else
            /// gets TokenSetRatio. The highest score at or above FuzzyThreshold wins, and a tie
            /// keeps the earlier row because the comparison is strict. Names with no key in common
            /// are never compared, however close they are.
            /// </summary>
            public DataRow FindBest(string name)
            {
                name = name ?? "";
                DataRow best = null;
                int bestScore = -1;
                var seen = new HashSet<DataRow>();
                foreach (var key in Keys(name))
                {
                    List<DataRow> rows;
                    if (!byKey.TryGetValue(key, out rows))
                        continue;
                    foreach (var row in rows)
                    {
                        if (!seen.Add(row) || row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
                            continue;
                        var candidateName = row["NAME"] as string ?? "";
                        int score = string.Equals(candidateName, name, StringComparison.OrdinalIgnoreCase)
                            ? 100
                            : Fuzz.TokenSetRatio(candidateName, name);
                        if (score >= FuzzyThreshold && score > bestScore)
                        {
                            best = row;
                            bestScore = score;
                        }
                    }
                }
                return best;
            }

            /// <summary>
            /// Lowercases, folds ё to е and splits on every character that is neither a letter nor
            /// a digit; the appended space flushes the last word. One-letter words and stop words
            /// are dropped, and longer words keep their first three characters. Example: 'Соус для
            /// пасты' gives the keys 'соу' and 'пас'.
            /// </summary>
            private static HashSet<string> Keys(string name)
            {
                var keys = new HashSet<string>();
                if (string.IsNullOrEmpty(name))
                    return keys;
                var word = new System.Text.StringBuilder();
                foreach (var c in (name.ToLowerInvariant().Replace('ё', 'е') + " "))
                {
                    if (char.IsLetterOrDigit(c))
                    {
                        word.Append(c);
                        continue;
                    }
                    if (word.Length > 1)
                    {
                        var w = word.ToString();
                        if (!StopWords.Contains(w))
                            keys.Add(w.Length > 3 ? w.Substring(0, 3) : w);
                    }
                    word.Clear();
                }
                return keys;
            }
        }

        #endregion
    }
}
