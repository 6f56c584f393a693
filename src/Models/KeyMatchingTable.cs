/*
 * Rebuilds the int ID to Guid maps for groups, products, processes, organizations and recipes from
 * the tables of DataCache.MainDataSet. A Guid from the maps already held here is kept when the
 * current row still resembles that entry; otherwise a new one is created. Each chosen Guid is also
 * written to the row's UID column. Doubtful and unknown IDs from all tables are collected and
 * saved to unmatched.json.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using FuzzySharp;

namespace FenroNo.Models {
    /// <summary>
    /// Таблица маппинга int ID → Guid для миграции.
    /// </summary>
    public class KeyMatchingTable {

        /// <summary>
        /// Порог: выше — только ID совпали, ниже — попадает в unmatched.json
        /// </summary>
        private const int FuzzyThreshold = 75;

        /// <summary>
        /// On input these hold the previous mapping. SetUIDs replaces each one with a map built
        /// only from the current rows, which drops IDs that are no longer present.
        /// </summary>
        public Dictionary<int, ItemKeyMatch>   Groups        { get; set; } = new Dictionary<int, ItemKeyMatch>();
        public Dictionary<int, ItemKeyMatch>   Products      { get; set; } = new Dictionary<int, ItemKeyMatch>();
        public Dictionary<int, ItemKeyMatch>   Processes     { get; set; } = new Dictionary<int, ItemKeyMatch>();
        public Dictionary<int, ItemKeyMatch>   Organizations { get; set; } = new Dictionary<int, ItemKeyMatch>();
        public Dictionary<int, RecipeKeyMatch> Recipes       { get; set; } = new Dictionary<int, RecipeKeyMatch>();

        #region MAIN

        /// <summary>
        /// DataCache.MainDataSet must be loaded first. All steps share the unmatched list, so its
        /// records are grouped by table in the order of the calls below.
        /// </summary>
        public void SetUIDs() {
            var unmatched = new List<UnmatchedRecord>();

            Groups        = MigrateItems(Groups,        "FOLDER",       "Группы",        unmatched);
            Products      = MigrateItems(Products,      "PRODUCT",      "Продукты",      unmatched);
            Processes     = MigrateItems(Processes,     "PROCESS",      "Обработки",     unmatched);
            Organizations = MigrateItems(Organizations, "ORGANIZATION", "Организации",   unmatched);
            Recipes       = MigrateRecipes(Recipes, unmatched);

            MigratePlanMenus();

            // With nothing unmatched, no file is written or removed here, so a file from an
            // earlier run remains.
            if (unmatched.Count > 0) {
                SaveUnmatched(unmatched);
            }
        }

        #endregion

        #region MIGRATION

        /// <summary>
        /// A row with the same name keeps the old Guid. A TokenSetRatio score of at least
        /// FuzzyThreshold also keeps it but takes the new name. A lower score, or an ID absent from
        /// the reference, gets a fresh Guid and an UnmatchedRecord under displayName.
        /// </summary>
        private Dictionary<int, ItemKeyMatch> MigrateItems(
            Dictionary<int, ItemKeyMatch> reference,
            string tableName,
            string displayName,
            List<UnmatchedRecord> unmatched) {

            var result = new Dictionary<int, ItemKeyMatch>();

            foreach (DataRow row in DataCache.MainDataSet.Tables[tableName].Select()) {
                int    id   = (int)row["ID"];
                // A null name is compared as an empty string.
                string name = row["NAME"] is DBNull ? "" : (string)row["NAME"];

                if (reference.TryGetValue(id, out var match)) {
                    // This is an exact, case-sensitive comparison. The UID is written here because
                    // continue skips the write-back at the end of the loop.
                    if (match.Name == name) {
                        result[id] = new ItemKeyMatch { Id = id, Name = name, Guid = match.Guid };
                        row["UID"] = result[id].Guid;
                        continue;
                    }

                    // TokenSetRatio scores from 0 to 100 regardless of word order. When every word
                    // of one name appears in the other, such as 'carrot' against 'carrot washed',
                    // the score is 100 and the Guid is kept.
                    int score = Fuzz.TokenSetRatio(match.Name, name);

                    if (score >= FuzzyThreshold) {
                        result[id] = new ItemKeyMatch { Id = id, Name = name, Guid = match.Guid };
                    } else {
                        result[id] = new ItemKeyMatch { Id = id, Name = name, Guid = Guid.NewGuid() };
                        unmatched.Add(new UnmatchedRecord {
                            Table         = displayName,
                            Id            = id,
                            CurrentName   = name,
                            ReferenceName = match.Name,
                            FuzzyScore    = score,
                            Reason        = "Низкий показатель совпадения"
                        });
                    }
                } else {
                    // ReferenceName and FuzzyScore stay null, which tells this case apart from a
                    // low score.
                    result[id] = new ItemKeyMatch { Id = id, Name = name, Guid = Guid.NewGuid() };
                    unmatched.Add(new UnmatchedRecord {
                        Table         = displayName,
                        Id            = id,
                        CurrentName   = name,
                        ReferenceName = null,
                        FuzzyScore    = null,
                        Reason        = "ID отсутствует в справочнике"
                    });
                }

                // Every migrated table needs a UID column.
                row["UID"] = result[id].Guid;
            }

            return result;
        }

        /// <summary>
        /// A recipe is identified by the name of the product its PRODUCTID points at and by its
        /// TOTAL output. If either still matches the reference, the old Guid is kept; the name is
        /// scored only when both differ.
        /// </summary>
        private Dictionary<int, RecipeKeyMatch> MigrateRecipes(
            Dictionary<int, RecipeKeyMatch> reference,
            List<UnmatchedRecord> unmatched) {

            var result = new Dictionary<int, RecipeKeyMatch>();

            foreach (DataRow row in DataCache.MainDataSet.RECIPE.Select()) {
                int    id       = (int)row["ID"];
                double output   = row["TOTAL"] is DBNull ? 0.0 : (double)row["TOTAL"];
                int    productId = row["PRODUCTID"] is DBNull ? 0 : (int)row["PRODUCTID"];

                // With no product row, or a null NAME, the name stays empty. A null PRODUCTID is
                // looked up as ID 0.
                var productRows = DataCache.MainDataSet.PRODUCT.Select("ID=" + productId);
                string currentName = productRows.Length > 0 &&
                                     !(productRows[0]["NAME"] is DBNull)
                    ? (string)productRows[0]["NAME"]
                    : "";

                if (reference.TryGetValue(id, out var match)) {
                    bool nameMatch   = match.Name == currentName;
                    // Outputs within 0.001 count as equal: 250.0 and 250.0004 match, while 250.0
                    // and 250.01 do not.
                    bool outputMatch = Math.Abs(match.Output - output) < 0.001;

                    if (nameMatch && outputMatch) {
                        result[id] = new RecipeKeyMatch {
                            Id = id, Output = output, Name = currentName, Guid = match.Guid
                        };
                        row["UID"] = result[id].Guid;
                        continue;
                    }

                    // One matching fact is enough: Soup/250 against Soup/300 keeps the Guid by
                    // name, and Soup/250 against Stew/250 keeps it by output.
                    if (nameMatch || outputMatch) {
                        result[id] = new RecipeKeyMatch {
                            Id = id, Output = output, Name = currentName, Guid = match.Guid
                        };
                        row["UID"] = result[id].Guid;
                        continue;
                    }

                    int score = Fuzz.TokenSetRatio(match.Name, currentName);

                    if (score >= FuzzyThreshold) {
                        result[id] = new RecipeKeyMatch {
                            Id = id, Output = output, Name = currentName, Guid = match.Guid
                        };
                    } else {
                        result[id] = new RecipeKeyMatch {
                            Id = id, Output = output, Name = currentName, Guid = Guid.NewGuid()
                        };
                        // Both names carry their output, so a reader can compare both facts.
                        unmatched.Add(new UnmatchedRecord {
                            Table         = "Рецептуры",
                            Id            = id,
                            CurrentName   = $"{currentName} (выход: {output})",
                            ReferenceName = $"{match.Name} (выход: {match.Output})",
                            FuzzyScore    = score,
                            Reason        = "Низкий показатель совпадения"
                        });
                    }
                } else {
                    result[id] = new RecipeKeyMatch {
                        Id = id, Output = output, Name = currentName, Guid = Guid.NewGuid()
                    };
                    unmatched.Add(new UnmatchedRecord {
                        Table         = "Рецептуры",
                        Id            = id,
                        CurrentName   = $"{currentName} (выход: {output})",
                        ReferenceName = null,
                        FuzzyScore    = null,
                        Reason        = "ID отсутствует в справочнике"
                    });
                }

                row["UID"] = result[id].Guid;
            }

            return result;
        }

        /// <summary>
        /// Only fills plan menu UIDs that are DBNull or Guid.Empty. Existing Guids and values of
        /// other types are left as they are.
        /// </summary>
        private void MigratePlanMenus() {
            foreach (DataRow row in DataCache.MainDataSet.PLANMENU.Select()) {
                object v = row["UID"];
                if (v == System.DBNull.Value) {
                    row["UID"] = System.Guid.NewGuid();
                } else if (v is System.Guid uid) {
                    if (uid == System.Guid.Empty) {
                        row["UID"] = System.Guid.NewGuid();
                    }
                }
            }
        }

        #endregion

        #region UNMATCHED

        /// <summary>
        /// Сохраняет нераспознанные ID в unmatched.json.
        /// </summary>
        private void SaveUnmatched(List<UnmatchedRecord> records) {
            // Any failure to create the folder or write the file is swallowed, so the migration
            // result stands even if the report is lost.
            try {
                string root = MainForm.Form.AppDataPath;
                if (!Directory.Exists(root)) Directory.CreateDirectory(root);

                string path = Path.Combine(root, "unmatched.json");
                string json = JsonConvert.SerializeObject(records, Formatting.Indented);
                // Overwrites any earlier file with the whole list.
                File.WriteAllText(path, json, Encoding.UTF8);
            } catch {
                // Не критично
            }
        }

        #endregion
    }

    /// <summary>
    /// Запись о нераспознанном ID при миграции.
    /// </summary>
    public class UnmatchedRecord {
        public string Table         { get; set; }
        public int    Id            { get; set; }
        public string CurrentName   { get; set; }
        public string ReferenceName { get; set; }
        /// <summary>
        /// Null when the ID was absent from the reference; otherwise, the score that fell below
        /// FuzzyThreshold.
        /// </summary>
        public int?   FuzzyScore    { get; set; }
        public string Reason        { get; set; }
    }
}
