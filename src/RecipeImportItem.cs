/*
 * Holds one row of a recipe import, either a header or an ingredient with amounts.
 */
namespace FenroNo
{
    public class RecipeImportItem
    {
        public bool IsHeader;
        public string Text;
        public int ProductId;
        public double? Brutto, Netto, Output;
    }
}
