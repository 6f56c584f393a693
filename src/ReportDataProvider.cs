using System.Data;

using FirebirdSql.Data.FirebirdClient;
using PerpetuumSoft.Reporting.DOM;


namespace FenroNo
{
    /// <summary>
    /// Base of the report data providers; each subclass fills its data in Select within the given
    /// transaction.
    /// </summary>
    public abstract class ReportDataProvider
    {
        public abstract void Select();

        /// <param name="transaction">Явный параметр для того чтобы обеспечить невозможность 
        /// использования метода без транзакции.</param>
        public ReportDataProvider(Document document, FbTransaction transaction)
        {
        }

        /// <summary>
        /// Возвращает список Id папок, включая текущую папку и все вложенные.
        /// </summary>
        protected static string GetFolderIdList(FbCommand command, int folderId)
        {
            string idList = string.Empty;
            command.CommandText = "select Id from Folder where ParentId=" + folderId;
            FbDataReader reader = command.ExecuteReader();
            
            while (reader.Read())
            {
                idList += ", " + reader.GetInt32(0);
            }

            // The reader must be closed before the command is executed again.
            reader.Close();

            // Each pass reads the children of the level found last, until a level has none.
            string level = idList;
            while (level != string.Empty)
            {
                // Substring(2) drops the leading ", " the loop adds before every id.
                command.CommandText = "select Id from Folder where ParentId in (" + level.Substring(2) + ")";
                reader = command.ExecuteReader();
                level = string.Empty;

                while (reader.Read())
                {
                    level += ", " + reader.GetInt32(0);
                }

                reader.Close();
                idList += level;
            }

            return folderId + idList;
        }

        protected static object GetParameter(Document document, string name)
        {
            Parameter parameter = document.Parameters[name];
            if (parameter != null) return parameter.Value;
            return null;
        }
    }
}
