/*
 * Base for behaviour-tree driven AI. A subclass builds its tree in BT(), Refresh stores that tree,
 * and Run ticks it on every call for one owner entity. SetParams must run before Refresh because
 * BT() reads the fields SetParams sets. Refresh must run before Run, or m_AI is null. The
 * Selector, Sequence, Parallel and Leaf helpers let BT() build and Init nodes in one expression.
 */
using UnityEngine;

namespace AI
{
	public class AIBase{
		protected BTNode<EntityBase> m_AI;
		private float m_lifeTime;
        public EntityBase m_owner;

		public AIBase(){
			m_lifeTime = 0;
		}

		/// <summary>
		/// The first call binds the owner and calls On_Enter once. Later calls keep that first
		/// owner in m_owner but tick the tree with whatever owner is passed.
		/// </summary>
		public void Run(EntityBase owner){
            if (m_owner == null)
            {
                m_owner = owner;
                On_Enter();
            }
            m_AI.Run(owner);
		}

		public void Refresh(){
			m_AI = BT();
		}

		public void SetLifeTime(float t){
			m_lifeTime = t;
		}

		/// <summary>
		/// m_lifeTime is an absolute time, not a duration. After SetLifeTime(30), IsDead(29.9) is
		/// false and IsDead(30) is true; a value of 0 or less means the AI never expires.
		/// </summary>
		public bool IsDead(float now)
		{
			return m_lifeTime > 0 ? now >= m_lifeTime : false;
		}

        public virtual void SetParams(object[] list)
        {
            
        }
        protected virtual BTNode<EntityBase> BT() { return new BTNode<EntityBase>(); }


		protected Selector<EntityBase> Selector(params BTNode<EntityBase>[] list) 
		{
			Selector<EntityBase> S = new Selector<EntityBase>();
			S.Init(list);
			return S;
		}    	

		protected Sequence<EntityBase> Sequence(params BTNode<EntityBase>[] list) 
		{
			Sequence<EntityBase> S = new Sequence<EntityBase>();
			S.Init(list);
			return S;
		}

		protected Parallel<EntityBase> Parallel(params BTNode<EntityBase>[] list)
		{
			Parallel<EntityBase> S = new Parallel<EntityBase>();
			S.Init(list);
			return S;
		}

	    protected T Leaf<T>(params object[] list) where T : BTNode<EntityBase>, new()
		{	
            T BT = new T();
            BT.Init(list);
			
			return BT;
		}

		/// <summary>
		/// Same as Leaf, but calls Not() on the node after Init.
		/// </summary>
		protected T Leaf_Not<T>(params object[] list) where T : BTNode<EntityBase>, new()
		{
            T BT = new T();
            BT.Init(list);
			BT.Not();
			return BT;
		}

		public void On_Enter()
		{
			if (m_owner != null) {
				m_AI.On_Enter (m_owner);
			}
		}
	}
}
