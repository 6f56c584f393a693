namespace FenroNo
{
	public class RecipeItemView : ItemView
	{
		public string RecipeName { get; set; }
	}
}
