/* Печатные формы пустой базы: отчёты, данные которых вычисляет программа (поставщики данных
   InfoListDataProvider, IngredientListDataProvider, LabelDataProvider). Шаблоны написаны в формате
   заменителя движка отчётов (stubs/PerpetuumSoft.Reporting, Components/ReportSlot.cs).
   Наименования, PLACE, PARAMn и ORDR - как их вставляет DataCache (ревизии 8 и 12), REVISION -
   как требует DataCache.reportRevisions. Выполняется после schema.sql в том же запуске isql. */

INSERT INTO REPORT (ID, NAME, PLACE, SOURCE, ORDR, PARAM1, PARAM2, PARAM3, PARAM4, PARAM5, REVISION, USEMODIFIED)
VALUES (30, 'Информационный лист', 0, '# Информационный лист: рецептуры по умолчанию организации
provider: InfoListDataProvider
title: Информационный лист
header: Организация = OrgRow.Name
header: Адрес = OrgRow.Addres1
header: Руководитель = GetPersonName(1)
field: № = Number
field: Наименование блюда = Name
field: Выход, г = ProductTotal
field: Цена = Price
field: Внешний вид = Productview
field: Цвет = Color
field: Консистенция = Consist
field: Вкус и запах = Taste
field: Условия хранения = Storecond
', 24, 2, 9, 8, 0, 0, 3, 0);

INSERT INTO REPORT (ID, NAME, PLACE, SOURCE, ORDR, PARAM1, PARAM2, PARAM3, PARAM4, PARAM5, REVISION, USEMODIFIED)
VALUES (32, 'Перечень ингредиентов', 0, '# Перечень ингредиентов: ингредиенты рецептур организации и число блюд с каждым
provider: IngredientListDataProvider
title: Перечень ингредиентов
header: Организация = OrgRow.Name
field: Ингредиент = Name
field: Ед. изм. = Unit
field: Масса единицы, г = Gramm
field: Цена закупки = BuyPrice
field: Блюд с ингредиентом = Entries
', 32, 2, 8, 0, 0, 0, 1, 0);

INSERT INTO REPORT (ID, NAME, PLACE, SOURCE, ORDR, PARAM1, PARAM2, PARAM3, PARAM4, PARAM5, REVISION, USEMODIFIED)
VALUES (34, 'Ярлыки', 0, '# Ярлыки: состав, пищевая ценность на 100 г и аллергены блюд
provider: LabelDataProvider
title: Ярлыки
html: Наименование = Name
html: Изготовитель = Producer
html: Адрес производства = Address
html: Состав = Composition
field: Белки, г = White
field: Жиры, г = Grease
field: Углеводы, г = Ch
field: Ккал = Cal
field: кДж = CalJ
html: Условия хранения = Storecond
field: Изготовлено = Made
field: Масса нетто, г = Mass
html: Аллергены = Allergens
', 34, 2, 9, 8, 0, 0, 1, 0);

COMMIT;
