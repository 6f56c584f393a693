// ReportForms.cs imports these namespaces; none of their types is used, so they stay empty.
namespace FenroNo.Printing { }
namespace FenroNo.ExportConsist { }
