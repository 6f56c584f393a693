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

        /// <summary>
        /// Puts the commands back on the adapter's own connection with no transaction, so a later
        /// Fill or Update does not run in a transaction that has ended, and disposes the connection
        /// that FillTable or UpdateTable made when no transaction was given.
        /// </summary>
        protected static void Release(FbConnection own, FbConnection made, FbTransaction transaction, params FbCommand[] commands)
        {
            foreach (FbCommand command in commands)
            {
                command.Connection = own;
                command.Transaction = null;
            }
            if (transaction == null)
                made.Dispose();
        }
    }
}
