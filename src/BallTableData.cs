/// <summary>
/// One ball table row: FILENAME and NAME as string fields.
/// </summary>
public class BallTableData
{
	public class Data
	{
		public string FILENAME;
		public string NAME;
	}
}
