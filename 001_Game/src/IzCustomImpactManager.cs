using UnityEngine;
using System;
using System.Collections.Generic;

internal class IzCustomImpactManager
{
    private static IzCustomImpactManager m_kInstance = null;

    // 重力加速度(可由外部設定 方便調整手感)
    float m_fAccelerationOfGravity;
    public float G { get { return m_fAccelerationOfGravity; } set { m_fAccelerationOfGravity = value; } }

	// list for clear
    List<GameObject> m_listClearMark;

    // 物件屬性Clss的Pool
    IzObjectPool<IzObjectPhysicsAttribs> m_kPhysAttrPool;

    // object state dictionary <gameObject, Velocity>
    Dictionary<GameObject, IzObjectPhysicsAttribs> m_dicObjectState;

    public IzCustomImpactManager()
    {
        if (m_kInstance != null)
            Logger.LogError("IzCustomImpactManager is a Singleton");
        else
        {
            m_kInstance = this;

            m_fAccelerationOfGravity = 18.72f; // 9.8 * 1.9
            m_dicObjectState = new Dictionary<GameObject, IzObjectPhysicsAttribs>();
            m_listClearMark = new List<GameObject>();
            m_kPhysAttrPool = new IzObjectPool<IzObjectPhysicsAttribs>(30);

            // udpate timer
            SingletonMonoBehaviour<GlobalTimer>.GetInstance().fixedUpdate += this.FixedUpdate;
        }
    }

    public static IzCustomImpactManager GetInstance()
    {
        if (m_kInstance == null)
            new IzCustomImpactManager();

        return m_kInstance;
    }

    public Vector3 GetObjectVelocity( GameObject targetObj )
    {
        if ( m_dicObjectState.ContainsKey( targetObj ) )
            return m_dicObjectState[targetObj].Velocity;

        return Vector3.zero;
    }

    public void SetVelocity(GameObject targetObj, Vector3 newVelocity)
    {
        if (m_dicObjectState.ContainsKey(targetObj))
            m_dicObjectState[targetObj].Velocity = newVelocity;
    }

    public void SetIsGround(GameObject targetObj, bool value)
    {
        if (m_dicObjectState.ContainsKey(targetObj))
            m_dicObjectState[targetObj].IsGround = value;
    }

    /// <summary>
    /// Applies the impulse : a kind of force, but resides within us for all time
    /// </summary>
    /// <param name="targetObj">Target object.</param>
    /// <param name="impluse">Impluse.</param>
    public void ApplyImpulse(GameObject targetObj, Vector3 impluse, IzObjectPhysicsAttribs.OnFinish impackCallback = null)
    {
        if (!m_dicObjectState.ContainsKey(targetObj))
        {
            IzObjectPhysicsAttribs kAttrib = m_kPhysAttrPool.FetchObject();
            if ( impackCallback != null )
                kAttrib.AddImpackFinishCallback( impackCallback );
            
            m_dicObjectState.Add(targetObj, kAttrib);

            // get obj handle
            var CommonCollideHandler = targetObj.GetComponent<IzCommonCollideHandler>();

            if (CommonCollideHandler == null)
                CommonCollideHandler = targetObj.AddComponent<IzCommonCollideHandler>();
            
            CommonCollideHandler.enabled = true;

            CommonCollideHandler.Reflect = true;
            m_dicObjectState[targetObj].ApplyImpluse(impluse);
        }
        else
        {
            if (m_dicObjectState[targetObj].MultiImpackFlag)
                m_dicObjectState[targetObj].ApplyImpluse(impluse);
        }
    }

    /// <summary>
    /// Applies the impact : a instant force, just exist at some instance
    /// </summary>
    /// <param name="targetOne">Target one.</param>
    /// <param name="targetTwo">Target two.</param>
    public void ApplyImpact(GameObject targetOne, GameObject targetTwo, float energyLostRate)
    {
    }

    //and also the splitting of the impluse when in an angle impact
    /// <summary>
    /// Hits the wall : To do the effec of wall(or ceiling) reflection
    /// </summary>
    /// <param name="targetObj">Target object.</param>
    public void HitWall(GameObject targetObj, Vector3 faceDir)
    {
        if (!m_dicObjectState.ContainsKey(targetObj))
            return;

        m_dicObjectState[targetObj].Velocity = Vector3.Reflect( m_dicObjectState[targetObj].Velocity, faceDir ) * (1f - m_dicObjectState[targetObj].MomentumLostRate);
    }

    public void PushOut(GameObject targetObj, Vector3 pushDir)
    {
        targetObj.transform.position = targetObj.transform.position + pushDir;
    }

    public void ClearImpactObject()
    {
        SingletonMonoBehaviour<GlobalTimer>.GetInstance().fixedUpdate -= this.FixedUpdate;

        foreach (var kObjData in m_dicObjectState)
        {
            m_kPhysAttrPool.ReturnObject(kObjData.Value);
        }

        m_dicObjectState.Clear();
        m_listClearMark.Clear();

        SingletonMonoBehaviour<GlobalTimer>.GetInstance().fixedUpdate += this.FixedUpdate;
    }

    private void FixedUpdate(float deltaTime)
    {
        m_listClearMark.Clear();

        foreach (var kObjData in m_dicObjectState)
        {
            var Trans = kObjData.Key.transform; 
            var PrePos = new Vector3(kObjData.Value.Velocity.x, 0, kObjData.Value.Velocity.z);

            // move only by velocity
            // note this time is waiting to deltatime which use on spawn manager to set in fixed update, used to calculate the change of velocity
            Trans.position = Trans.position + kObjData.Value.Velocity * deltaTime; 	

            // f = m*a , velocity = v0 + a*t, using the upper case "Impulse" to using in each frame
            kObjData.Value.Velocity = kObjData.Value.Velocity + (kObjData.Value.Gravity + kObjData.Value.Force) * deltaTime;

            var CurPos = new Vector3(kObjData.Value.Velocity.x, 0, kObjData.Value.Velocity.z);


            // ignore when direction changes
            if (Vector3.Dot(CurPos, PrePos) <= 0)
            {
                kObjData.Value.Velocity = new Vector3(0, kObjData.Value.Velocity.y, 0);
            }

            // too slow to end player control
            if (kObjData.Value.Velocity.magnitude - 0 <= Single.Epsilon)
            {
                kObjData.Key.GetComponent<IzCommonCollideHandler>().enabled = false;
                kObjData.Value.CallImpackCallback();

                m_listClearMark.Add(kObjData.Key);
            }
            else
            {
				// reset velocity
				if (kObjData.Value.IsGround)
				{
					kObjData.Value.Velocity = CurPos;
				}

                // reset Force
                if (kObjData.Value.IsGround)
                {
                    var NormalGravity = -kObjData.Value.Gravity;
                    kObjData.Value.Force = NormalGravity - CurPos.normalized * kObjData.Value.GravityMagnitude * kObjData.Value.Friction; 
                }
            }
        }

        for (int i = 0; i < m_listClearMark.Count; ++i)
        {
            GameObject kTarget = m_listClearMark[i];

            var kCommonCollideHndlr = kTarget.GetComponent<IzCommonCollideHandler>();

            if (kCommonCollideHndlr != null)
                kCommonCollideHndlr.Destroy();

            m_kPhysAttrPool.ReturnObject(m_dicObjectState[kTarget]);
            m_dicObjectState.Remove(kTarget);
        }
    }
}
