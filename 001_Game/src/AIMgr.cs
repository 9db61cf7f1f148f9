/*
 * Lazily created singleton that maps AI ids to factory delegates and builds configured AI
 * instances. The constructor registers one AIBase subclass per id. CreateAI looks the id up,
 * constructs the instance, hands it its parameters and builds its tree. The CreateAI_ helpers are
 * shortcuts for fixed ids and parameter sets.
 */
using UnityEngine;
using System.Collections.Generic;
using AI;

public class AIMgr
{

	private delegate AIBase AICreator();

	/// <summary>
	/// Each id must be unique: Dictionary.Add throws ArgumentException on a repeated key, which
	/// would abort construction of the singleton.
	/// </summary>
	private AIMgr(){
		m_creatorDic = new Dictionary<int, AICreator> ();

		RegisterBTID<AI_NONE> (-1);
		RegisterBTID<AI_Player_Auto_Shoot>((int)MonsterAi.PlayerAutoShoot);
		RegisterBTID<AI_TestMonster> ((int)MonsterAi.TestMonster);
		RegisterBTID<AI_Sequence_Monster> ((int)MonsterAi.Sequence_Monster);
		RegisterBTID<AI_Remote_Monster> ((int)MonsterAi.Remote_Monster);
		RegisterBTID<AI_Home_Monster> ((int)MonsterAi.Home_Monster);
		RegisterBTID<AI_Sweep_Monster> ((int)MonsterAi.Sweep_Monster);
		RegisterBTID<AI_HPPercent> ((int)MonsterAi.HPPercent);
		RegisterBTID<AI_SkillOnDistance> ((int)MonsterAi.SkillOnDistance);
        RegisterBTID<AI_Slave>( (int)MonsterAi.Slave );
        RegisterBTID<AI_FocusTarget>((int)MonsterAi.FocusTarget);
        RegisterBTID<AI_JFThink_1>((int)MonsterAi.Jfzj_1);
        RegisterBTID<AI_RandomSkill>((int)MonsterAi.RandomSkill);
        RegisterBTID<AI_JJC>((int)MonsterAi.JJC);
        RegisterBTID<AI_JJC5V5>((int)MonsterAi.JJC5V5);
	}

	private void RegisterBTID<T>(int id) where T : AIBase, new()
    {
		m_creatorDic.Add (id, delegate {
			return new T ();
		});
	}

	public static AIMgr Instance{
		get{
			if (m_instance == null) {
				m_instance = new AIMgr ();
			}
			return m_instance;
		}
	}

	/// <summary>
	/// Unknown ids are logged and return null, so callers must check the result. SetParams runs
	/// before Refresh because each subclass's BT() reads the fields SetParams fills.
	/// </summary>
	public AIBase CreateAI(int btid, params object[] list)
	{
        AIBase ret = null;
		AICreator creator;
		if (m_creatorDic.TryGetValue (btid, out creator))
        {
			ret = creator ();
			ret.SetParams (list);
			ret.Refresh ();
		}
		else
			Logger.Log ("!!!! AI["+btid+"]Created fail:[" + list+ "]");

		return ret;
	}

    public AIBase CreateAI_PlayerAutoShoot()
    {
        return CreateAI((int)MonsterAi.PlayerAutoShoot);
    }

    public AIBase CreateAI_5V5()
    {
        // Forwards two float parameters to the JJC5V5 AI's SetParams.
        return CreateAI((int)MonsterAi.JJC5V5, 4f, 2f);
    }

    public AIBase CreateAI_JJC()
    {
        return CreateAI((int)MonsterAi.JJC, 4f, 2f);
    }


	private Dictionary<int, AICreator> m_creatorDic;
	private static AIMgr m_instance;
}
