/// <summary>
/// One bundle of the server list and of the local record: hash|path|size.
/// </summary>
public class DownLoadNode
{
	public string hashCode;
	public string filePath;
	public int size;
}
