// Stand-in for PerpetuumSoft.Reporting (not available): the engine namespaces FenroNo imports
// but whose types it never names. They only have to exist.
namespace PerpetuumSoft.Reporting { }
namespace PerpetuumSoft.Reporting.RDL { }
namespace PerpetuumSoft.Reporting.Export { }
namespace PerpetuumSoft.Reporting.Export.Pdf { }
namespace PerpetuumSoft.Reporting.Export.Excel { }
namespace PerpetuumSoft.Reporting.Export.ExcelXml { }
namespace PerpetuumSoft.Reporting.Export.Html { }
namespace PerpetuumSoft.Reporting.Export.Rtf { }
namespace PerpetuumSoft.Reporting.Export.Csv { }
namespace PerpetuumSoft.Reporting.Export.Text { }
namespace PerpetuumSoft.Framework.Data.DataGrid { }
