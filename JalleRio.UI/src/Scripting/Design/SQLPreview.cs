/*
 * Shows the rows an SQL string returns in a read-only grid. The constructor runs the query once,
 * and Requery runs the stored string again through the same ado object, showing its error message
 * whenever the query fails.
 */
using System;
using System.Windows.Forms;

namespace JalleRio.Scripting.Design
{
    public partial class SQLPreview : Form
    {
        String sqlStr;
        HSIADO ado;

        public SQLPreview(String sql, HSIADO ado)
        {
           InitializeComponent();
           sqlStr = sql;
           this.ado = ado;
           Query(sql);
        }

        void Query(String sql)
        {
            dataGridView1.DataSource = ado.GetDataTable(sql);
            if (ado.HasError())
            {
                DRANERELMsg.Show(ado.ErrorMessage(false));
            }
        }

        private void closeBtn_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Query(sqlStr);
        }
    }
}
