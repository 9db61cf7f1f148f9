/*
 * Leaves a trail of fading afterimages behind a target entity. InitEffect reads the spawn
 * interval, lifetime and target, and hooks OnUpdate to the buff effect manager's update component.
 * Every interval, OnUpdate bakes the body's skinned mesh, with copies of the head and weapon
 * children, into a new object that uses its own clone of the ghost material. Each ghost drives its
 * own _Spark fade through a closure chained onto onObjUpdate and removes itself after the
 * lifetime. Clear only stops spawning; RealClear, reached a lifetime later or at once through
 * ForceClear, unhooks the update and destroys what is left.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Buff
{
    public class Ghost : SpecialEffect
    {
        public delegate void SINGLE_OBJ_UPDATE_FUNC(float dt);

        /// <summary>
        /// Live ghost objects and their cloned materials, kept in step so RealClear can destroy any
        /// that have not expired yet.
        /// </summary>
        private LinkedList<GameObject>  m_listSnapShots;
        private LinkedList<Material>    m_listSnapShotMats;
        
        private Material                m_matGhostMat;

        private float m_fFreq;
        private float m_fT;
        /// <summary>
        /// Zero at start, so the first ghost appears on the first update where Time.time has
        /// reached the interval.
        /// </summary>
        private float m_fLastGhostAddedTime = 0f;
        private float m_fAliveTime;
        private float m_fRadius;
        /// <summary>
        /// Starting _Spark of the shared ghost material; each ghost fades from this value down to
        /// zero.
        /// </summary>
        private float m_fMaxiumSpark = 0f;
        private EntityBase m_kTargetEntity;

        private bool m_bIsDeActivate = false;

        private float m_fDeActivateTime = 0f;

        /// <summary>
        /// Chain of per-ghost update closures; each removes itself when its ghost expires.
        /// </summary>
        private SINGLE_OBJ_UPDATE_FUNC onObjUpdate = null;

        public Ghost()
        {
            m_listSnapShots = new LinkedList<GameObject>();
            m_listSnapShotMats = new LinkedList<Material>();
            // The shared template is only read; CreateGhost clones it so each ghost animates
            // _Spark on its own copy.
            m_matGhostMat = MaterialMgr.Instance.GetMaterialByName("Ghost_00001");
            m_fMaxiumSpark = m_matGhostMat.GetFloat("_Spark");
        }

        /// <summary>
        /// Returns null, adding nothing to the lists, when the entity has no Body object or the
        /// Body has no SkinnedMeshRenderer; otherwise the new object and mat are appended to the
        /// two tracking lists together.
        /// </summary>
        private GameObject CreateMeshObject(EntityBase target,Material mat, out Mesh meshBodySnapShot)
        {
            PropsProxy proxy = target.propsProxy;
            GameObject uHead = null;
            GameObject body = null;
            GameObject uWeaponRight = null;
            GameObject uWeaponLeft = null;
            GameObject renderGO = null;

            GameObject head = null;
            GameObject wpR = null;
            GameObject wpL = null;

            meshBodySnapShot = new Mesh();


            // Head and weapon sockets are optional; only their first child, when present, is
            // copied.
            if (proxy.GetGameObject("Head_C") != null)
            {
                if (proxy.GetGameObject("Head_C").transform.childCount >= 1)
                    uHead = proxy.GetGameObject("Head_C").transform.GetChild(0).gameObject;
            }

            if (proxy.GetGameObject("Weapon_R") != null)
            {
                if (proxy.GetGameObject("Weapon_R").transform.childCount >= 1)
                    uWeaponRight = proxy.GetGameObject("Weapon_R").transform.GetChild(0).gameObject;
            }

            if (proxy.GetGameObject("Weapon_L") != null)
            {
                if (proxy.GetGameObject("Weapon_L").transform.childCount >= 1)
                    uWeaponLeft = proxy.GetGameObject("Weapon_L").transform.GetChild(0).gameObject;
            }

            if (proxy.GetGameObject("Body") != null)
            {
                body = proxy.GetGameObject("Body");
            }
            else
            {
                return null;
            }

            renderGO = new GameObject();
            renderGO.name = "ghost";

            SkinnedMeshRenderer smr = body.GetComponent<SkinnedMeshRenderer>();

            if (smr == null)
            {
                renderGO.Destroy();
                return null;
            }

            // BakeMesh freezes the current animated pose into the new mesh, so the ghost keeps the
            // pose of the moment it was taken.
            smr.BakeMesh(meshBodySnapShot);

            MeshFilter meshFilter = renderGO.AddComponent<MeshFilter>();
            meshFilter.mesh = meshBodySnapShot;

            MeshRenderer meshRender = renderGO.AddComponent<MeshRenderer>();
            meshRender.sharedMaterial = mat;

            renderGO.transform.position = body.transform.position;
            renderGO.transform.rotation = body.transform.rotation;
            // The new object has no parent, so using the body's world scale as its local scale
            // matches the body's size.
            renderGO.transform.localScale = body.transform.lossyScale;

            if (uHead != null)
            {
                // Each copy is placed at the socket's world pose, given the ghost material and
                // parented under the ghost object.
                head = GameObject.Instantiate(uHead) as GameObject;
                head.SetActiveExt(false);
                
                head.transform.position = uHead.transform.position;
                head.transform.rotation = uHead.transform.rotation;
                head.transform.localScale = uHead.transform.lossyScale;
                head.transform.SetParentExt(renderGO.transform, true);
                head.renderer.sharedMaterial = mat;
                head.SetActiveExt(true);
            }

            if (uWeaponRight != null)
            {
                wpR = GameObject.Instantiate(uWeaponRight) as GameObject;
                wpR.SetActiveExt(false);
                wpR.transform.position = uWeaponRight.transform.position;
                wpR.transform.rotation = uWeaponRight.transform.rotation;
                wpR.transform.localScale = uWeaponRight.transform.lossyScale;
                wpR.transform.SetParentExt(renderGO.transform, true);
                wpR.renderer.sharedMaterial = mat;
                wpR.SetActiveExt(true);
            }

            if (uWeaponLeft != null)
            {
                wpL = GameObject.Instantiate(uWeaponLeft) as GameObject;
                wpL.SetActiveExt(false);
                wpL.transform.position = uWeaponLeft.transform.position;
                wpL.transform.rotation = uWeaponLeft.transform.rotation;
                wpL.transform.localScale = uWeaponLeft.transform.lossyScale;
                wpL.transform.SetParentExt(renderGO.transform, true);
                wpL.renderer.sharedMaterial = mat;
                wpL.SetActiveExt(true);
                
            }

            m_listSnapShots.AddLast(renderGO);
            m_listSnapShotMats.AddLast(mat);
            return renderGO;
        }

        private void CreateGhost()
        {
            Mesh snapMesh;
            // A fresh clone per ghost; it is destroyed together with the baked mesh when this
            // ghost expires or in RealClear.
            Material mat = new Material(m_matGhostMat);
            GameObject ghost = CreateMeshObject(m_kTargetEntity, mat, out snapMesh);
            float ghostSetUpTime = Time.time;
            float eplased = 0f;
            float spark = m_fMaxiumSpark;
            float halfMaxSpark = m_fMaxiumSpark / 2;
            // Pi divided by the lifetime, so the cosine below runs through half a period over a
            // ghost's life.
            float PiMul2DivT = Mathf.PI / m_fAliveTime;

            SINGLE_OBJ_UPDATE_FUNC update_func = null;


            update_func = (float dt) =>
            {
                eplased += dt;
                // Expiry uses game time since creation, while the fade uses the summed dt; both
                // advance together on each update.
                if ((Time.time - ghostSetUpTime) >= m_fAliveTime)
                {
                    m_listSnapShots.Remove(ghost);
                    m_listSnapShotMats.Remove(mat);
                    GameObjectExt.Destroy(snapMesh);
                    GameObjectExt.Destroy(mat);
                    ghost.Destroy();
                    ghost = null;
                    mat = null;
                    snapMesh = null;
                    // Removing the closure while onObjUpdate is being invoked is allowed:
                    // delegates are immutable, so the running invocation finishes its original
                    // list.
                    onObjUpdate -= update_func;
                }
                else
                {
                    // Goes from the maximum at birth to zero at end of life; for a maximum of 2
                    // and a lifetime of 1 s, 0.5 s in gives 1·cos(π/2)+1 = 1.
                    spark = halfMaxSpark* Mathf.Cos(PiMul2DivT*eplased) + halfMaxSpark;
                    mat.SetFloat("_Spark", spark);
                }
            };
            onObjUpdate += update_func;
        }



        public override void InitEffect(object param = null)
        {
            // The param is cast to GhostEffectParam without any check.
            GhostEffectParam gParam = (GhostEffectParam)param;
            m_fFreq = gParam.Freq;
            // The frequency value is used directly as the number of seconds between ghosts.
            m_fT = m_fFreq;
            m_fAliveTime = gParam.AliveTime;
            m_fRadius = gParam.Radius;
            m_kTargetEntity = gParam.TargetEntity;

            // OnUpdate runs only after this subscription; RealClear removes this same handler.
            BuffEffectMgr.Instance.UpdateComp.onUpdate += OnUpdate;
        }

        public override void Clear()
        {
            // Only stops new ghosts; existing ones keep fading, and OnUpdate calls RealClear once
            // a full lifetime has passed since this call.
            m_bIsDeActivate = true;
            m_fDeActivateTime = Time.time;
        }

        private void RealClear()
        {
            BuffEffectMgr.Instance.UpdateComp.onUpdate -= OnUpdate;
            // The baked mesh is reached through MeshFilter.sharedMesh because it is a separate
            // asset that destroying the object alone does not free.
            foreach (GameObject go in m_listSnapShots)
            {
                MeshFilter mf = go.GetComponent<MeshFilter>();
                if (mf != null)
                    GameObjectExt.Destroy(mf.sharedMesh);
                go.Destroy();
            }
            foreach (Material m in m_listSnapShotMats)
                GameObjectExt.Destroy(m);
            // Dropping the chain stops every remaining per-ghost closure along with the objects
            // they animated.
            onObjUpdate = null;
            m_listSnapShots.Clear();
            m_listSnapShotMats.Clear();
        }

        public void ForceClear()
        {
            m_bIsDeActivate = true;
            // Tears everything down at once instead of waiting a lifetime for the ghosts to fade.
            RealClear();
        }

        private void OnUpdate(float dt)
        {
            // Existing ghosts advance before a new one may be spawned, so a ghost created this
            // frame gets its first update on the next frame.
            if (onObjUpdate != null)
                onObjUpdate(dt);

            if (!m_bIsDeActivate)
            {
                if ((Time.time - m_fLastGhostAddedTime) >= m_fT)
                {
                    m_fLastGhostAddedTime = Time.time;
                    CreateGhost();
                }
            }
            else
            {
                // Waiting one lifetime after Clear lets the last spawned ghost finish its fade
                // before everything is destroyed.
                if ((Time.time - m_fDeActivateTime) >= m_fAliveTime)
                {
                    RealClear();                    
                }
            }
        }
    }
}
