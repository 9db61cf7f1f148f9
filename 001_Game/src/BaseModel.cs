using System.Collections.Generic;

/// <summary>
/// Each model type registers itself by class name on construction, so one instance per type is
/// kept.
/// </summary>
public class BaseModel<T> where T: BaseModel<T>, new() {
    private static Dictionary<string, T> m_dicModelInstances = new Dictionary<string, T>();

	public BaseModel() {
        string strModelName = typeof(T).Name;
		// A second construction is logged as an error and not stored; the first instance stays
		// registered, though the new object still exists.
		if(m_dicModelInstances.ContainsKey(strModelName)) {
			Logger.LogError(strModelName + " has Created!");
		} else {
            m_dicModelInstances.Add(strModelName, this as T);
		}
	}

    public virtual void Destruct() { }
}

/// <summary>
/// The base of every game model. isInitData marks a model whose table data is loaded; Destruct
/// lets a model drop its listeners when the game resets.
/// </summary>
public class BaseModel
{
    public bool isInitData = false;

    public BaseModel() { }

    public virtual void Destruct() { }
}
