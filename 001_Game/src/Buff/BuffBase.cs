/*
 * Base class for a buff. It holds the buff's identity, caster, owner and lifetime, the set of
 * events it listens to, and a behavior tree of BuffEventContext nodes that does the work.
 * Subclasses override BT to build that tree from the Selector, Sequence, Parallel and Leaf
 * helpers. Refresh must be called to build the tree before Run or On_Quit, both of which delegate
 * to its root. Every buff listens to Init from construction, and setting a lifetime adds Timer.
 */
using System.Collections.Generic;
using GameSystem;

namespace Buff
{
    public class BuffBase
    {
        public int buffId;	// Buffid;
        public int buffType; // 用于判断互斥的种类 
        public int nice;   // 执行优先级 
        public int triggerCount; // 已触发次数
        public int maxTriggerCount; // 最大触发次数

        public EntityBase caster; //Buff释放者
        public EntityBase owner;	//Buff拥有者
        public string paramStr;//参数

        public BuffBase()
        {
            caster = null;
            owner = null;
            lifeTime = 0;
            CareEventDic = new Dictionary<BuffEvent, bool>();

            AddEvent(BuffEvent.Init);
        }

        /// <summary>
        /// Stays 0 until SetLifeTime is called.
        /// </summary>
        private float lifeTime;
        public float GetLifeTime()
        {
            return lifeTime;
        }
        public void SetLifeTime(float t)
        {
            lifeTime = t;
            // Giving a buff a lifetime also registers it for Timer events, and nothing here
            // removes that registration.
            AddEvent(BuffEvent.Timer);
        }

        protected BTNode<BuffEventContext> m_Buff;

        /// <summary>
        /// Used as a set: every stored value is true, and only the keys matter.
        /// </summary>
        private Dictionary<BuffEvent, bool> CareEventDic;
        public Dictionary<BuffEvent,bool> GetCareEventDic()
        {
            return CareEventDic;
        }

        public void Run(BuffEventContext context)
        {
            // Throws NullReferenceException if Refresh has not been called, since m_Buff starts
            // null.
            m_Buff.Run(context);
        }

        public void Refresh()
        {
            // Builds a fresh tree on each call, replacing the previous nodes along with any state
            // they held.
            m_Buff = BT();
        }

        public void On_Quit()
        {
            // Only caster and owner are filled in on the quit context.
            BuffEventContext context = new BuffEventContext();
            context.caster = caster;
            context.owner = owner;
            m_Buff.On_Quit(context);
        }



        public virtual void SetParams(params object[] list)
        {
        }
        protected virtual BTNode<BuffEventContext> BT()
        {
            // The default tree is a bare BTNode.
            return new BTNode<BuffEventContext>();
        }
        
        protected void AddEvent(BuffEvent buffEvent)
        {
            // Guards against the ArgumentException that Dictionary.Add throws for a duplicate key.
            if (!CareEventDic.ContainsKey(buffEvent))
            {
                CareEventDic.Add(buffEvent, true);
            }
        }



        #region 基础节点

        protected Selector<BuffEventContext> Selector(params BTNode<BuffEventContext>[] list)
        {
            Selector<BuffEventContext> selector = new Selector<BuffEventContext>();
            selector.Init(list);
            return selector;
        }
        protected Sequence<BuffEventContext> Sequence(params BTNode<BuffEventContext>[] list)
        {
            Sequence<BuffEventContext> sequence = new Sequence<BuffEventContext>();
            sequence.Init(list);
            return sequence;
        }


        protected Parallel<BuffEventContext> Parallel(params BTNode<BuffEventContext>[] list)
        {
            Parallel<BuffEventContext> parallel = new Parallel<BuffEventContext>();
            parallel.Init(list);
            return parallel;
        }

        /// <summary>
        /// Constructs the node with new() and passes the arguments to its Init, so the order must
        /// match the indexes that node's Init reads.
        /// </summary>
        protected T Leaf<T>(params object[] list) where T : BTNode<BuffEventContext>, new()
        {
            T leaf = new T();
            leaf.Init(list);
            return leaf;
        }

        protected T Leaf_Not<T>(params object[] list) where T : BTNode<BuffEventContext>, new()
        {
            T leaf = new T();
            leaf.Init(list);
            // Not() is applied after Init.
            leaf.Not();
            return leaf;
        }
        #endregion

    }


}
