/*
 * Filters a server item-drop message down to the local role's drops and records the drop position.
 * ParsModel clears listDict for each message, but flyDict keeps entries from earlier messages
 * until Destruct, so GetDropVoByTag can still find older drops. Both dictionaries are keyed by
 * ObjTag and share the same DropVo instances.
 */
using System.Collections.Generic;
using UnityEngine;
public class DropModel : BaseModel
{
    public Dictionary<int, DropVo> listDict;
    public Dictionary<int,DropVo> flyDict;
    private float m_posX;
    private float m_posY;
    private float m_posZ;
    public DropModel()
        : base()
    {
        listDict = new Dictionary<int, DropVo>();
        flyDict=new Dictionary<int, DropVo>();
    }

    public DropModel ParsModel(Proto_S2C_Scene_Item_drop data)
    {
        listDict.Clear();
        DropVo drop;
        int dropLen = data.drops.Count;
        for (int i = 0; i < dropLen; i++)
        {
            drop = new DropVo();
            drop.ObjTag = data.drops[i].objTag;
            drop.ItemProtoId = data.drops[i].itemProto;
            drop.ItemCount = data.drops[i].itemCnt;
            drop.RoleID = data.drops[i].roleId;
            // Only drops whose RoleID matches the local role's id reach either dictionary.
            if (drop.RoleID != DataEntry.roleModel.RoleId)
            {
                continue;
            }
            listDict.Add(drop.ObjTag, drop);
            // Dictionary.Add throws on a duplicate key, so an ObjTag still held in flyDict from an
            // earlier message must be cleared by Destruct before that tag arrives again.
            flyDict.Add(drop.ObjTag, drop);
        }
      
        PosX = data.posX;
        PosY = data.posY;
        PosZ = data.posZ;

        return this;
    }

    public DropVo GetDropVoByTag(int tag)
    {
        return flyDict.GetValue(tag);
    }

    public float PosX
    {
        get { return m_posX; }
        set { m_posX = value; }
    }

    public float PosY
    {
        get { return m_posY; }
        set { m_posY = value; }
    }

    public float PosZ
    {
        get { return m_posZ; }
        set { m_posZ = value; }
    }

    public void Destruct()
    {
        if (flyDict != null) flyDict.Clear();
    }
}

[System.Serializable]
public class DropVo
{
    public short ObjTag;
    public int ItemProtoId;
    public int ItemCount;
    public int RoleID;
}
