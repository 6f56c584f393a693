namespace FenroNo
{
	/// <summary>
	/// Image indexes of MainTreeView nodes (the order of its ImageList). Every folder value is
	/// lower than Product1. Root is image 0, the Ингредиенты section: ingredients, unlike
	/// semi-finished goods and dishes, may lie at the top level, so that section node can be
	/// chosen as a group without AllowSelectRoot.
	/// </summary>
	public enum IconTreeType
	{
		Root = 0,
		Product1 = 3,
		Product2 = 4,
		Product3 = 5,
		Recipe = 6,
		Cooking = 7
	}
}
