/*
 * Tracks the heat of one weapon for an entity: each shot adds heat, and a timer callback drains it
 * after a pause. The weapon counts as overheated from reaching the maximum until heat falls back
 * to zero. Settings come from the weapon config in the constructor, which hooks CoolDown onto the
 * global timer, so Clear must be called to unhook it. For the main role, heat changes, cooldown
 * pauses and overheat changes are broadcast through GameDispatcher. For any player, overheating
 * begins action 6 and full cooling ends it. The weapon's material gets _Heat and _Brightness
 * values that follow the heat rate.
 */
using UnityEngine;
using Engine;

namespace Engine
{
	public class WeaponHeat
	{
		private bool m_bIsOverHeat = false;		
		private float m_fCurrentHeat;
		private float m_fMaxiumHeat;
		private float m_fCoolDownSpd;
		private float m_fHeatUpSpd;
		
		private float m_fMaxHeatEffect;
		private float m_fMaxBrightness;
		private float m_fLastCoolDown;
		private float m_fHeatEffectRange;
		private float m_fBrightnessRange;
		private float m_fEffectRate = 0f;
		private float m_fCurrentHeatEffect;
		private float m_fCurrentBrightness;
		
		private EntityBase m_WeaponHolder;
		private GameObject m_WeaponObj;
		private Material m_WeaponMat;
		
		private int m_iWeaponId;
		
		private float m_fLastHeatUpTime;
		/// <summary>
		/// Seconds after the last shot before cooling starts; CoolDown compares Time.time against
		/// m_fLastHeatUpTime plus this gap.
		/// </summary>
		private float m_fCoolDownGap;
		
		private WeaponHeatData weaponHeatData;
		
		public WeaponHeat(int weaponId,EntityBase entity)
		{
			WeaponVo weaponVo = DataEntry.weaponModel.GetWeaponConfig(weaponId);
			
			//base config
			this.m_fMaxiumHeat = weaponVo.maxiumHeat;			
			this.m_fCoolDownSpd = weaponVo.coolDownSpd;
			this.m_fHeatUpSpd = weaponVo.heatUpSpd;
			
			this.m_fMaxHeatEffect = weaponVo.maxHeatEffect;
			this.m_fMaxBrightness = weaponVo.maxBrightness;
			this.m_fCoolDownGap = weaponVo.coolDownGap;
			
			this.m_fHeatEffectRange = this.m_fMaxHeatEffect - 0.0f;		
			// Brightness runs from 1 at no heat to maxBrightness at full heat, so its range is the
			// excess over 1; the heat effect runs from 0.
			this.m_fBrightnessRange = this.m_fMaxBrightness - 1.0f;
		
			//init parameters
			this.m_fCurrentHeat = 0.0f;
	
			this.m_fLastCoolDown = 0.0f;
			this.m_fLastHeatUpTime = 0.0f;
			
			this.m_iWeaponId = weaponId;
			this.m_WeaponHolder = entity;
				
			GlobalTimer timer = GlobalTimer.Instance;   
			timer.update += CoolDown;
		}
		
		public bool OverHeat
		{
			get { return this.m_bIsOverHeat; }
		}
		
		public float HeatRate
		{
			get 
			{
				return this.m_fCurrentHeat/this.m_fMaxiumHeat; 
			}
		}
		
		public float CoolDownSpd
		{
			get
			{
				// Cooldown speed as a share of the maximum heat per second, in the same unit as
				// HeatRate; e.g. speed 20 with a maximum of 100 gives 0.2 per second.
				return this.m_fCoolDownSpd/this.m_fMaxiumHeat;
			}
		}
		
		public GameObject WeaponObj
		{
			get { return this.m_WeaponObj; }
			set 
			{ 
				this.m_WeaponObj = value;
				if(this.m_WeaponObj != null)
				{
					// Reading renderer.material gives this renderer its own material instance, so
					// the shader values set here affect only this weapon.
					this.m_WeaponMat = this.m_WeaponObj.renderer.material;
					this.m_fCurrentHeatEffect = 0.0f;
					this.m_fCurrentBrightness = 1.0f;
					this.m_WeaponMat.SetFloat("_Brightness", this.m_fCurrentBrightness);
					this.m_WeaponMat.SetFloat("_Heat", this.m_fCurrentHeatEffect);
				}
				else
				{
					m_WeaponMat = null;
				}
			}
		}
		
		public void HeatUp()
		{
			this.m_fCurrentHeat += this.m_fHeatUpSpd;
			// The shader rate jumps to the new heat rate on each shot; UpdateShaderParam then
			// lowers it while cooling.
			this.m_fEffectRate = HeatRate;
			
			if(this.m_WeaponHolder as EntityMainRole != null)
			{
				m_fLastHeatUpTime = Time.time;
				GameDispatcher.Dispatch(CSharpGameEvent.C2C_BATTLE_WEAPON_COOLDOWN_PAUSE);
				weaponHeatData.heatRate = m_fCurrentHeat/m_fMaxiumHeat;
				if(m_WeaponObj != null)
				{
					weaponHeatData.weaponType = 0;
				}
				else
				{
					weaponHeatData.weaponType = 1;
				}
				
				
				GameDispatcher.Dispatch<object>(CSharpGameEvent.C2C_BATTLE_WEAPON_HEAT_CHANGE,weaponHeatData);
			}
			
			if(this.m_fCurrentHeat >= this.m_fMaxiumHeat)
			{
				this.m_fCurrentHeat = this.m_fMaxiumHeat;
				
				this.m_bIsOverHeat = true;
				
				
				
				if(this.m_WeaponHolder as EntityMainRole != null)
				{
					// Backdating the last shot by the gap lets cooling start on the next timer
					// tick instead of waiting out the pause.
					m_fLastHeatUpTime = Time.time - m_fCoolDownGap;
					GameDispatcher.Dispatch(CSharpGameEvent.C2C_BATTLE_WEAPON_COOLDOWN_START);
					
					WeaponHeatInfo info;
					info.IsOverHeat = m_bIsOverHeat;
					info.CurrentHeatRate = m_fCurrentHeat/m_fMaxiumHeat;
					if(m_WeaponObj != null)
					{
						info.IsPrimary = true;
					}
					else
					{
						info.IsPrimary = false;
					}
					GameDispatcher.Dispatch<object>(CSharpGameEvent.C2C_BATTLE_WEAPON_HEAT_BAR_STATE,info);
				}
				
				EntityPlayer entityPlayer = this.m_WeaponHolder as EntityPlayer;
				if(entityPlayer != null)
				{
					entityPlayer.ActionBegin_Const(6,true);
				}	
			}
			
			this.UpdateShaderParam(0.0f);
		}
		
		private void CoolDown(float dt)
		{
			if(Time.time - m_fLastHeatUpTime > m_fCoolDownGap)
			{
				this.m_fLastCoolDown += dt;
				
				// Drain is applied in steps of at least 0.33 seconds of accumulated time; e.g.
				// 0.34 s at a speed of 30 removes 10.2 heat at once.
				if(this.m_fLastCoolDown >= 0.33f)
				{
					
					this.m_fCurrentHeat -= (this.m_fLastCoolDown * this.m_fCoolDownSpd);
	
					if(this.m_WeaponHolder as EntityMainRole != null && m_WeaponObj != null)
					{
						GameDispatcher.Dispatch(CSharpGameEvent.C2C_BATTLE_WEAPON_COOLDOWN_START);
					}
					
	
					
					// Overheat is cleared only when heat reaches zero, not when it drops below the
					// maximum, so the weapon stays locked for the whole cooldown.
					if(this.m_fCurrentHeat <= 0.0f)
					{
						this.m_fCurrentHeat = 0.0f;
						
						if(this.m_bIsOverHeat)
						{
							if(this.m_WeaponHolder as EntityMainRole != null)
							{
								WeaponHeatInfo info;
								info.IsOverHeat = false;
								if(m_WeaponObj != null)
								{
									info.IsPrimary = true;
								}
								else
								{
									info.IsPrimary = false;
								}
								info.CurrentHeatRate = m_fCurrentHeat/m_fMaxiumHeat;
								GameDispatcher.Dispatch<object>(CSharpGameEvent.C2C_BATTLE_WEAPON_HEAT_BAR_STATE,info);
							}
							
							EntityPlayer entityPlayer = this.m_WeaponHolder as EntityPlayer;
							if(entityPlayer != null)
							{
								entityPlayer.ActionEnd_Const(6);
							}						
						}
						
						this.m_bIsOverHeat = false;
					}
					
					this.m_fLastCoolDown = 0.0f;
				}
				
				if(this.m_fCurrentHeat > 0.0f)
				{
					this.UpdateShaderParam(dt);
				}
			}
		}
		
		private void UpdateShaderParam(float dt)
		{
			// The effect rate falls smoothly each frame while m_fCurrentHeat falls in steps; e.g.
			// a rate of 0.5 with maxBrightness 3 gives brightness 0.5*2+1 = 2.
			this.m_fEffectRate -= dt * this.CoolDownSpd;
			
			this.m_fCurrentHeatEffect = this.m_fEffectRate * this.m_fHeatEffectRange;
			
			this.m_fCurrentBrightness = this.m_fEffectRate * this.m_fBrightnessRange + 1.0f;
			
			if(this.m_WeaponObj != null && this.m_WeaponMat != null)
			{
				this.m_WeaponMat.SetFloat("_Brightness", this.m_fCurrentBrightness);
				this.m_WeaponMat.SetFloat("_Heat", this.m_fCurrentHeatEffect);
			}
		}
		
		public void SetHoldHide(bool b)
		{
			if(this.m_WeaponObj != null && this.m_WeaponMat != null)
			{
				this.m_WeaponMat.SetFloat("_Hide",b ? 1.0f : 0.0f);
			}
		}
		
		public void Clear()
		{
			GlobalTimer timer = GlobalTimer.Instance;
			timer.update -= CoolDown;
			WeaponObj = null;
		}
	}
}
