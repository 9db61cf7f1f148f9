/*
 * Base component for objects placed with the scene editor, holding per-object fields: scene and
 * order numbers, model id, spawn coordinates, facing, camp and buff ids.
 */
using UnityEngine;

public class SceneEditorBase : MonoBehaviour
{
    public Vector3 postion;
    public int SceneID;						//场景编号
    public int Order;							//物件编号
    public int OType;                           //对应具体类型
    public int Protoid;						//模型ID
    public float Bornx;
    public float Borny;
    public float Bornz;
    public int Face;							//角色朝向                 
    public int Force;							//所属阵营                 
    public int Group;						//用于交互(区域触发有效，读操作)
    public int Initadd;						//是否初始加载                 
    public int IntType;						//具体类型                 
    public int Control;						//是否可控 1玩家可控 0 不可控   
    public string Buffids;						//BUFFID列表

    /// <summary>
    /// HideInInspector keeps this public field out of the Inspector.
    /// </summary>
    [HideInInspector]
    public int searchId;
}
