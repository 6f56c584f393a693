/*
 * A panel that hosts a report viewer and a parameter tool strip for one report id. The slot's
 * parameter requests are answered by the tool strip and by any handlers added later through
 * AddGetParamEventHandler. Generate loads and prepares the report while a progress form is shown.
 * The form is hidden again on render completion, on a rendering error, or when loading throws.
 * Save and export are hidden for the nomenclature report while the program isn't registered, and
 * this check is repeated on every Generate.
 */
using System;
using System.Windows.Forms;
using PerpetuumSoft.Reporting.DOM;
using PerpetuumSoft.Reporting.RDL;
using PerpetuumSoft.Reporting.Export;
using PerpetuumSoft.Reporting.Export.Pdf;
using PerpetuumSoft.Reporting.Export.Excel;
using PerpetuumSoft.Reporting.Export.ExcelXml;
using PerpetuumSoft.Reporting.Export.Html;
using PerpetuumSoft.Reporting.Export.Csv;
using PerpetuumSoft.Reporting.Export.Rtf;
using PerpetuumSoft.Reporting.View;
using PerpetuumSoft.Reporting.Designer;
using PerpetuumSoft.Framework.Data.DataGrid;
using PerpetuumSoft.Reporting.Components;


namespace FenroNo
{
    public class ReportControl : Panel
    {
        private ReportViewer reportViewer;
        public const int NomenclatureReportId = 15; // отчет номенклатуры

        private ReportSlot slot;

        public ReportControl(int reportId, int param1Type, int param2Type,
            int param3Type, int param4Type, int param5Type)
        {
            reportViewer = new ReportViewer();
            // Overwritten by ApplySaveLock below, which decides the final visibility.
            reportViewer.ShowExport = true;
            reportViewer.Dock = DockStyle.Fill;
            Controls.Add(reportViewer);

            // вспомогательная панель инструментов
            ReportToolStrip toolStrip = new ReportToolStrip(this, param1Type, 
                param2Type, param3Type, param4Type, param5Type);
            Controls.Add(toolStrip);

            slot = new ReportSlot();
            slot.Id = reportId;
            // Parameter requests from the report are answered by the tool strip.
            slot.GetReportParameter += toolStrip.GetReportParameter;

            reportViewer.Source = slot;
            reportViewer.ShowDesigner = false;
            ApplySaveLock();

            slot.RenderCompleted += slot_RenderCompleted;
            slot.RenderingError += slot_RenderingError;
        }

        private void slot_RenderCanceled(object sender, EventArgs e)
        {
            MessageBox.Show(DialogOwner.For(this), "Отмена!");
        }

        private void slot_RenderingError(object sender, RenderingErrorEventArgs e)
        {
            MainForm.Form.HideProgressForm();
            MessageBox.Show(DialogOwner.For(this), "Ошибка в процессе формирования печатной формы."
                + Environment.NewLine + e.Exception.Message);
        }

        private void slot_RenderCompleted(object sender, EventArgs e)
        {
            MainForm.Form.HideProgressForm();
        }

        public ReportViewer ReportViewer
        {
            get { return reportViewer; }
        }

        public int ReportId
        {
            get { return slot.Id; }
        }

        /// <summary>
        /// Only report 15 is ever locked, and only while MainForm.Form.Registered is false.
        /// </summary>
        public bool SaveLocked =>
            ReportId == NomenclatureReportId && !MainForm.Form.Registered;

        private void ApplySaveLock()
        {
            bool locked = SaveLocked;
            reportViewer.ShowSave = !locked;
            reportViewer.ShowExport = !locked;
        }

        public void AddGetParamEventHandler(GetReportParameterEventHandler handler)
        {
            slot.GetReportParameter += handler;
        }

        /// <summary>
        /// Загружает шаблон в дизайнер
        /// </summary>
        public void DesignTemplate()
        {
            DesignerForm designer = new DesignerForm();
            // Attaches the slot along with a freshly loaded template. Design, by contrast, passes
            // no slot and the already prepared document.
            designer.Designer.AttachDocument(slot, slot.LoadReport());
            designer.Show(DialogOwner.For(this));
        }

        /// <summary>
        /// Передает текущий подготовленный документ в дизайнер
        /// </summary>
        public void Design()
        {
            DesignerForm designer = new DesignerForm();
            designer.Designer.AttachDocument(null, reportViewer.Document);
            designer.Show(DialogOwner.For(this));
        }

        public void Generate()
        {
            ApplySaveLock();
            // The progress form stays open until RenderCompleted or RenderingError fires, or until
            // the catch below hides it.
            MainForm.Form.ShowProgressForm();

            try
            {
                slot.LoadReport();
                slot.Prepare();
            }
            catch (Exception exception)
            {
                MainForm.Form.HideProgressForm();
                // The full exception goes to the log, while the user sees only its message.
                LogForm.WriteLine(exception.ToString());
                MessageBox.Show(DialogOwner.For(this), "Ошибка в процессе формирования печатной формы."
                    + Environment.NewLine + exception.Message);
            }
        }

    }
}
