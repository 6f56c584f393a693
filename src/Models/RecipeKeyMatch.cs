/*
 * Holds one recipe entry of the migration map: an ID, an output, a product name and a Guid.
 */
using System;

namespace FenroNo.Models {
    /// <summary>
    /// Мэтч для рецептур.
    /// </summary>
    public class RecipeKeyMatch {
        public RecipeKeyMatch() { }

        /// <summary>
        /// Both constructors create a fresh Guid. This one sets Name to an empty string rather than
        /// null.
        /// </summary>
        public RecipeKeyMatch(int id, double output) {
            Id     = id;
            Output = output;
            Name   = "";
            Guid   = System.Guid.NewGuid();
        }

        public RecipeKeyMatch(int id, double output, string name) {
            Id     = id;
            Output = output;
            Name   = name;
            Guid   = System.Guid.NewGuid();
        }

        public int    Id     { get; set; }
        public double Output { get; set; }
        public string Name   { get; set; }
        public Guid   Guid   { get; set; }
    }
}
