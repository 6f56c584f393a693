namespace FenroNo
{
	public class ProductItemView : ItemView
	{
	}
}
