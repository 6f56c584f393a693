/*
 * Holds one entry of the migration map: an ID, a name and a Guid.
 */
using System;

namespace FenroNo.Models {
    /// <summary>
    /// Мэтч для папок, продуктов и обработок.
    /// </summary>
    public class ItemKeyMatch {
        public ItemKeyMatch() { }

        /// <summary>
        /// This constructor creates a fresh Guid; the parameterless one leaves Guid empty.
        /// </summary>
        public ItemKeyMatch(int id, string name) {
            Id   = id;
            Name = name;
            Guid = System.Guid.NewGuid();
        }

        public int    Id   { get; set; }
        public string Name { get; set; }
        public Guid   Guid { get; set; }
    }
}
