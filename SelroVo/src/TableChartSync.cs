/*
 * Stores a chart view, its coordinate transform, a DatasetViewer grid, and a start index, data
 * point count and grid row count. InitTableChartSync sets all six together. Nothing in the class
 * reads them back. Copy takes over no fields, so a clone keeps the defaults.
 */
namespace SelroVo
{
	internal class TableChartSync : ChartObj
	{
		private DatasetViewer gridViewer = null;
		private ChartView chartVu = null;

		private PhysicalCoordinates chartTransform = null;
		
		private int startIndex = 0;
		/// <summary>
		/// The point count and row count default to 1 until InitTableChartSync sets them.
		/// </summary>
		private int numDataPoints = 1;
		private int numGridRows = 1;

		public TableChartSync()
		{
			InitDefaults();
		}

		private void InitDefaults()
		{
			
		}

		public void InitTableChartSync(ChartView chartvu,
				PhysicalCoordinates transform, DatasetViewer grid, int index, int num, int rows)
		{

			chartVu = chartvu;
			chartTransform = transform;
			gridViewer = grid;
			startIndex = index;
			numDataPoints = num;
			numGridRows = rows;
		}

		public override int ErrorCheck(int nerror)
		{
			int errorcode = 0;

			errorcode = base.ErrorCheck(nerror);
			return errorcode;
		}

		public void Copy(TableChartSync source)
		{
		}

		public override object Clone()
		{
			TableChartSync table_chart_sync = new TableChartSync();
			table_chart_sync.Copy(this);
			return table_chart_sync;
		}
	}
}
