// Stand-in for PerpetuumSoft.Reporting (Report Sharp-Shooter, not available): the report slot,
// which loads a template, asks for the parameters and prepares the document, and its events.
//
// Template format (the stand-in's own, one entry a line, '#' starts a comment line):
//   provider: InfoListDataProvider          class whose DataTable rows are printed
//   title: Информационный лист              title line of the document
//   header: Организация = OrgRow.Name       caption = value path on the provider
//   field: Наименование = Name              caption = column of the provider's DataTable
//   html: Состав = Composition              a field holding HTML text, printed as plain text
// A value path follows DataRow columns, public properties and methods with constant arguments,
// e.g. "GetPersonName(1)".
using System;
using System.Collections.Generic;
using System.Reflection;
using PerpetuumSoft.Reporting.DOM;

namespace PerpetuumSoft.Reporting.Components
{
    public delegate void GetReportParameterEventHandler(object sender, GetReportParameterEventArgs e);

    public delegate void RenderingErrorEventHandler(object sender, RenderingErrorEventArgs e);

    public class GetReportParameterEventArgs : EventArgs
    {
        public IDictionary<string, object> Parameters { get; } = new Dictionary<string, object>();
    }

    public class RenderingErrorEventArgs : EventArgs
    {
        public RenderingErrorEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }
    }

    /// <summary>
    /// Источник шаблона отчёта; наследник загружает и сохраняет шаблон и создаёт поставщика данных.
    /// </summary>
    public abstract class ReportSlot
    {
        public event GetReportParameterEventHandler GetReportParameter;

        public event EventHandler RenderCompleted;

        public event RenderingErrorEventHandler RenderingError;

        /// <summary>
        /// The document last loaded by LoadReport; Prepare fills it.
        /// </summary>
        public Document Document { get; protected set; }

        public abstract Document LoadReport();

        /// <summary>
        /// Сохраняет шаблон, изменённый в дизайнере.
        /// </summary>
        public abstract void SaveReport(Document document);

        /// <summary>
        /// Creates the template's provider class with the document (and what else the slot
        /// supplies).
        /// </summary>
        protected abstract object CreateDataProvider(Type providerType, Document document);

        /// <summary>
        /// Asks for the parameters, prints the provider's rows into the loaded document, then raises
        /// RenderCompleted, or RenderingError when anything fails.
        /// </summary>
        public void Prepare()
        {
            try
            {
                Document document = Document ?? LoadReport();
                GetReportParameterEventArgs args = new GetReportParameterEventArgs();
                GetReportParameter?.Invoke(this, args);
                document.Parameters.Clear();
                foreach (KeyValuePair<string, object> parameter in args.Parameters)
                {
                    document.Parameters.Set(parameter.Key, parameter.Value);
                }
                Render(document);
            }
            catch (Exception exception)
            {
                if (exception is TargetInvocationException && exception.InnerException != null)
                    exception = exception.InnerException;
                RenderingError?.Invoke(this, new RenderingErrorEventArgs(exception));
                return;
            }
            RenderCompleted?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void Render(Document document)
        {
            ReportTemplate template = ReportTemplate.Parse(document.Template);
            Type providerType = FindType(template.Provider);
            object provider = CreateDataProvider(providerType, document);
            providerType.GetMethod("Select", Type.EmptyTypes).Invoke(provider, null);
            document.Fill(template, provider);
        }

        private static Type FindType(string name)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException exception)
                {
                    types = exception.Types;
                }
                foreach (Type type in types)
                {
                    if (type != null && (type.FullName == name || type.Name == name)) return type;
                }
            }
            throw new TypeLoadException("Поставщик данных шаблона не найден: " + name);
        }
    }

    /// <summary>
    /// Разобранный текст шаблона.
    /// </summary>
    internal class ReportTemplate
    {
        internal class Item
        {
            public string Caption;
            public string Path;
            public bool Html;
        }

        public string Provider;
        public string Title = string.Empty;
        public List<Item> Header = new List<Item>();
        public List<Item> Fields = new List<Item>();

        public static ReportTemplate Parse(string text)
        {
            ReportTemplate template = new ReportTemplate();
            string[] lines = text.Split('\n');
            for (int n = 0; n < lines.Length; n++)
            {
                string line = lines[n].Trim();
                if (line == string.Empty || line.StartsWith("#")) continue;
                int colon = line.IndexOf(':');
                string key = colon < 0 ? line : line.Substring(0, colon).Trim().ToLowerInvariant();
                string value = colon < 0 ? string.Empty : line.Substring(colon + 1).Trim();
                switch (key)
                {
                    case "provider": template.Provider = value; break;
                    case "title": template.Title = value; break;
                    case "header": template.Header.Add(ParseItem(value, n, false)); break;
                    case "field": template.Fields.Add(ParseItem(value, n, false)); break;
                    case "html": template.Fields.Add(ParseItem(value, n, true)); break;
                    default: throw new FormatException("Шаблон, строка " + (n + 1) + ": непонятная запись \"" + line + "\".");
                }
            }
            if (string.IsNullOrEmpty(template.Provider))
                throw new FormatException("В шаблоне не указан поставщик данных (provider).");
            return template;
        }

        private static Item ParseItem(string value, int n, bool html)
        {
            int equals = value.LastIndexOf('=');
            if (equals < 0)
                throw new FormatException("Шаблон, строка " + (n + 1) + ": нужно \"Подпись = Поле\".");
            return new Item { Caption = value.Substring(0, equals).Trim(), Path = value.Substring(equals + 1).Trim(), Html = html };
        }
    }
}
