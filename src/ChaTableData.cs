/// <summary>
/// One character table row: FILENAME and NAME as string fields.
/// </summary>
public class ChaTableData
{
	public class Data
	{
		public string FILENAME;
		public string NAME;
	}
}
