/*
 * Keeps the visual effects attached to one entity, keyed by id, with at most one shader effect at
 * a time. Shader effects are stored under the negated id, so a shader effect and a normal effect
 * for the same buff can coexist. RemoveEffect removes both keys, RemoveAllEffect clears every
 * entry, and each calls Clear on what it removes.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Buff
{
    class BuffEffects
    {
        public EntityBase Target;
        public PropsProxy Props;
        public Dictionary<int, IBuffEffect> Effects;

        public bool HasShader = false;
        public BuffEffects(EntityBase target, PropsProxy props)
        {
            Target = target;
            Props = props;
            Effects = new Dictionary<int, IBuffEffect>();
        }

        public void AddEffect(int id, IBuffEffect effect)
        {
            int effectId = id;
            // While HasShader is set, any further shader effect is dropped. Otherwise, a shader
            // effect for id 7 is stored under key -7.
            if(effect as ShaderEffect != null)
            {
                if (HasShader) return;
                effectId = -id;
            }

            // On a duplicate key the existing effect stays and the new one is discarded without
            // Clear.
            if (Effects.ContainsKey(effectId))
            {
            }
            else
            {
                Effects.Add(effectId, effect);
                
                if(effect as ShaderEffect != null) HasShader = true;
            }
            
        }

        public void RemoveEffect(int id)
        {
            IBuffEffect effect;
            Effects.TryGetValue(id, out effect);
            IBuffEffect shaderEffect;
            Effects.TryGetValue(-id, out shaderEffect);
            // HasShader is reset when a shader effect is found under either key.
            if (effect is ShaderEffect || shaderEffect as ShaderEffect != null) HasShader = false;
            if (effect != null)
            {
                effect.Clear();
                Effects.Remove(id);
            }
            if (shaderEffect != null)
            {
                shaderEffect.Clear();
                Effects.Remove(-id);
            }

        }

        public void RemoveAllEffect()
        {
            HasShader = false;
            if (Effects.Count <= 0) return;
            foreach (var item in Effects)
            {
                item.Value.Clear();
            }
            Effects.Clear();
        }
      
    }
}
