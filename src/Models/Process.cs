using System;

namespace FenroNo.Models
{
    /// <summary>
    /// Cooking loss of an ingredient or semi-finished product (PROCESS row): cold, hot and final
    /// loss percentages and the nutrients after processing.
    /// </summary>
    public class Process
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public double Cold { get; set; }
        public double Hot { get; set; }
        public double Final { get; set; }
        public double Proteins { get; set; }
        public double Fats { get; set; }
        public double Carbohydrates { get; set; }
        public bool IsDefault { get; set; }
    }
}
