using System.Data;
using FirebirdSql.Data.FirebirdClient;

namespace FenroNo
{
    /// <summary>
    /// Адаптер одной таблицы рабочей базы: читает её в таблицу FBDataSet и сохраняет изменения.
    /// Без транзакции адаптер работает на своём соединении, иначе - в соединении транзакции.
    /// </summary>
    public abstract class TableAdapter : System.ComponentModel.Component
    {
        public abstract void FillTable(DataTable table, FbTransaction transaction);

        public abstract void UpdateTable(DataTable table, FbTransaction transaction);
    }
}
