// Stand-in for PerpetuumSoft.Reporting (not available): the engine namespaces FenroNo imports
// but whose types it never names. A namespace in a referenced assembly exists only through a
// type in it, so each holds one empty internal marker.
namespace PerpetuumSoft.Reporting { internal static class NamespaceMarker { } }
namespace PerpetuumSoft.Reporting.RDL { internal static class NamespaceMarker { } }
namespace PerpetuumSoft.Reporting.Export { internal static class NamespaceMarker { } }
namespace PerpetuumSoft.Reporting.Export.Pdf { internal static class NamespaceMarker { } }
namespace PerpetuumSoft.Reporting.Export.Excel { internal static class NamespaceMarker { } }
namespace PerpetuumSoft.Reporting.Export.ExcelXml { internal static class NamespaceMarker { } }
namespace PerpetuumSoft.Reporting.Export.Html { internal static class NamespaceMarker { } }
namespace PerpetuumSoft.Reporting.Export.Rtf { internal static class NamespaceMarker { } }
namespace PerpetuumSoft.Reporting.Export.Csv { internal static class NamespaceMarker { } }
namespace PerpetuumSoft.Reporting.Export.Text { internal static class NamespaceMarker { } }
namespace PerpetuumSoft.Framework.Data.DataGrid { internal static class NamespaceMarker { } }
