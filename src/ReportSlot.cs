using System;
using System.Data;
using FirebirdSql.Data.FirebirdClient;
using PerpetuumSoft.Reporting.DOM;

namespace FenroNo
{
    /// <summary>
    /// Слот печатной формы: шаблон из строки REPORT с номером Id (изменённый шаблон MSOURCE, если
    /// отмечено USEMODIFIED, иначе SOURCE); поставщики данных получают транзакцию DataCache.
    /// </summary>
    public class ReportSlot : PerpetuumSoft.Reporting.Components.ReportSlot
    {
        private FbTransaction transaction;

        public int Id { get; set; }

        public override Document LoadReport()
        {
            DataRow row = DataCache.GetRowById("REPORT", Id);
            Document = new Document((string)(Equals(row["USEMODIFIED"], 1) ? row["MSOURCE"] : row["SOURCE"]));
            return Document;
        }

        /// <summary>
        /// Шаблон, сохранённый из дизайнера, записывается как изменённый (MSOURCE).
        /// </summary>
        public override void SaveReport(Document document)
        {
            DataRow row = DataCache.GetRowById("REPORT", Id);
            row["MSOURCE"] = document.Template;
            DataCache.UpdateTable("REPORT", null);
        }

        protected override void Render(Document document)
        {
            transaction = DataCache.BeginTransaction();
            try
            {
                base.Render(document);
            }
            finally
            {
                DataCache.CommitTransaction(transaction);
                transaction = null;
            }
        }

        protected override object CreateDataProvider(Type providerType, Document document)
        {
            return Activator.CreateInstance(providerType, document, transaction);
        }
    }
}
