/*
 * Loads state config rows keyed by id and serves lookups; ParseConfig must run before GetStateVo.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Net.Sockets;
using System;
using System.IO;
using LitJson;
using Protocol;

public class FSMModel : BaseModel {

    private Dictionary<int, StateVo> m_stateVoDic;

    public FSMModel() {
        

	}

    public void ParseConfig(string tableName, string errorTips) {
        this.m_stateVoDic = TextReader.ReadConfigs<int, StateVo>(tableName, errorTips);
    }


    public StateVo GetStateVo(int id) {
        // The Dictionary indexer throws KeyNotFoundException for an unknown id rather than
        // returning null.
        return this.m_stateVoDic[id];
    }








}




[Serializable]
public class StateVo : IConfig<int>
{
	public int id;
	public string layer;
	public int priority;
	public int external;
	public int delay;
	public int interrupt;
    /// <summary>
    /// Exposes id as the IConfig key.
    /// </summary>
    public int GetKey()
    {
        return this.id;
    }
}
