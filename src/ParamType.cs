namespace FenroNo
{
    /// <summary>
    /// Kind of a report parameter (REPORT.PARAM1..PARAM5); the value is the entry's position in
    /// the parameter lists of ReportPropertiesForm.
    /// </summary>
    public enum ParamType
    {
        None,           // - Не используется -
        RecipeFolder1,  // группа номенклатуры (ингредиенты и полуфабрикаты)
        RecipeFolder2,  // группа номенклатуры (блюда и полуфабрикаты)
        RecipeFolder3,  // группа номенклатуры (все)
        Product1,       // ингредиент и полуфабрикат
        Product2,       // блюдо и полуфабрикат
        Product3,       // элемент номенклатуры
        Recipe,         // рецептура
        Org,            // организация
        State           // состояние
    }
}
