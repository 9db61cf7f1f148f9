/// <summary>One column name and its cell, as a table row is handed to Lua.</summary>
public class SimDic
{
    public string key;
    public string value;

    public SimDic(string key, string value)
    {
        this.key = key;
        this.value = value;
    }
}
