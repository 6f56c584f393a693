/*
 * Holds an empty loader with an empty Load method, plus a helper that maps a product category name
 * to a numeric type code.
 */
namespace FenroNo
{
    class BaseLoader
    {
        public BaseLoader()
        {
        }

        public void Load()
        {
        }

        /// <summary>
        /// Matches exact, case-sensitive strings; any other name, including null, falls through to
        /// 106.
        /// </summary>
        private int GetProdType(string name)
        {
            if (name == "Мясные")
                return 102;
            else if (name == "Рыбные")
                return 103;
            else if (name == "Растительные")
                return 104;
            else if (name == "Молочные")
                return 105;
            else
                return 106;
        }


    }
}
