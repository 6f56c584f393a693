// Stand-in for PerpetuumSoft.Reporting (Report Sharp-Shooter, not available): a report document.
// It holds the template text, the parameters of one run and, once prepared, the printed title,
// header lines and rows, which it writes out as plain text or CSV.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using PerpetuumSoft.Reporting.Components;

namespace PerpetuumSoft.Reporting.DOM
{
    public class Document
    {
        public Document(string template)
        {
            Template = template ?? string.Empty;
            Parameters = new ParameterCollection();
        }

        /// <summary>
        /// Текст шаблона (формат описан в Components.ReportSlot).
        /// </summary>
        public string Template { get; set; }

        public ParameterCollection Parameters { get; }

        internal string Title { get; private set; } = string.Empty;

        internal List<KeyValuePair<string, string>> Header { get; } = new List<KeyValuePair<string, string>>();

        internal List<string> Columns { get; } = new List<string>();

        internal List<string[]> Rows { get; } = new List<string[]>();

        /// <summary>
        /// Prints the provider's header values and the rows of its DataTable as the template says.
        /// </summary>
        internal void Fill(ReportTemplate template, object provider)
        {
            Title = template.Title;
            Header.Clear();
            Columns.Clear();
            Rows.Clear();
            foreach (ReportTemplate.Item item in template.Header)
            {
                Header.Add(new KeyValuePair<string, string>(item.Caption, Format(Resolve(provider, item.Path), item.Html)));
            }
            foreach (ReportTemplate.Item item in template.Fields)
            {
                Columns.Add(item.Caption);
            }
            DataTable table = Resolve(provider, "DataTable") as DataTable;
            if (table == null) return;
            foreach (DataRow row in table.Rows)
            {
                string[] cells = new string[template.Fields.Count];
                for (int i = 0; i < cells.Length; i++)
                {
                    cells[i] = Format(Resolve(row, template.Fields[i].Path), template.Fields[i].Html);
                }
                Rows.Add(cells);
            }
        }

        /// <summary>
        /// Follows a path such as "OrgRow.Name" or "GetPersonName(1)": DataRow columns, public
        /// properties and methods with constant arguments.
        /// </summary>
        private static object Resolve(object value, string path)
        {
            foreach (string part in path.Split('.'))
            {
                if (value == null || value is DBNull) return null;
                string name = part.Trim();
                if (value is DataRow row)
                {
                    if (!row.Table.Columns.Contains(name))
                        throw new MissingMemberException("Поле шаблона не найдено: " + path);
                    value = row[name];
                    continue;
                }
                Type type = value.GetType();
                Match call = Regex.Match(name, @"^(\w+)\((.*)\)$");
                if (call.Success)
                {
                    string[] args = call.Groups[2].Value.Length == 0 ? new string[0] : call.Groups[2].Value.Split(',');
                    MethodInfo method = Array.Find(type.GetMethods(), m => m.Name == call.Groups[1].Value && m.GetParameters().Length == args.Length);
                    if (method == null)
                        throw new MissingMemberException("Метод шаблона не найден: " + path);
                    object[] values = new object[args.Length];
                    ParameterInfo[] parameters = method.GetParameters();
                    for (int i = 0; i < args.Length; i++)
                    {
                        values[i] = Convert.ChangeType(args[i].Trim().Trim('"'), parameters[i].ParameterType, CultureInfo.InvariantCulture);
                    }
                    value = method.Invoke(value, values);
                    continue;
                }
                PropertyInfo property = type.GetProperty(name);
                if (property == null)
                    throw new MissingMemberException("Свойство шаблона не найдено: " + path);
                value = property.GetValue(value, null);
            }
            return value;
        }

        private static string Format(object value, bool html)
        {
            string text;
            if (value == null || value is DBNull) text = string.Empty;
            else if (value is double || value is float || value is decimal) text = Convert.ToDouble(value).ToString("0.###");
            else if (value is DateTime) text = ((DateTime)value).ToString("dd.MM.yyyy HH:mm");
            else text = Convert.ToString(value);
            // HTML fields are printed as their text: tags dropped, entities decoded.
            return html ? WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", string.Empty)) : text;
        }

        /// <summary>
        /// Подготовленный документ простым текстом: заголовок, затем записи, по полю в строке.
        /// </summary>
        public string ToText()
        {
            StringBuilder text = new StringBuilder();
            if (Title != string.Empty) text.AppendLine(Title);
            foreach (KeyValuePair<string, string> item in Header)
            {
                text.AppendLine(item.Key + ": " + item.Value);
            }
            foreach (string[] row in Rows)
            {
                text.AppendLine();
                for (int i = 0; i < row.Length; i++)
                {
                    text.AppendLine(Columns[i] + ": " + row[i]);
                }
            }
            return text.ToString();
        }

        /// <summary>
        /// Подготовленный документ в CSV: строка заголовков полей, затем по строке на запись.
        /// </summary>
        internal string ToCsv()
        {
            StringBuilder text = new StringBuilder();
            text.AppendLine(CsvLine(Columns.ToArray()));
            foreach (string[] row in Rows)
            {
                text.AppendLine(CsvLine(row));
            }
            return text.ToString();
        }

        private static string CsvLine(string[] cells)
        {
            string[] quoted = new string[cells.Length];
            for (int i = 0; i < cells.Length; i++)
            {
                string cell = cells[i] ?? string.Empty;
                quoted[i] = cell.IndexOfAny(new[] { ';', '"', '\r', '\n' }) < 0 ? cell : "\"" + cell.Replace("\"", "\"\"") + "\"";
            }
            return string.Join(";", quoted);
        }
    }

    public class Parameter
    {
        internal Parameter(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }

    /// <summary>
    /// Parameters by name; a missing name gives null.
    /// </summary>
    public class ParameterCollection
    {
        private readonly Dictionary<string, Parameter> items = new Dictionary<string, Parameter>();

        public Parameter this[string name]
        {
            get { return items.TryGetValue(name, out Parameter parameter) ? parameter : null; }
        }

        internal void Clear()
        {
            items.Clear();
        }

        internal void Set(string name, object value)
        {
            items[name] = new Parameter(value);
        }
    }
}
