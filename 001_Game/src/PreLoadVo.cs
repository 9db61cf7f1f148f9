/// <summary>
/// Serializable preload config row carrying only an integer id.
/// </summary>
[System.Serializable]
public class PreLoadVo
{
	public int id;
}
