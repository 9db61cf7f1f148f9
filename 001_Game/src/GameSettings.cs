/*
 * Keeps process-wide graphics and audio switches in static fields. InitSettings reads the music,
 * sound and stay-awake choices from PlayerPrefs and sets the low-memory flag; SaveSettings writes
 * the choices back. CheckDevice logs the hardware, picks whether scene lighting and role shadows
 * run in real time, then copies the shadow choice into role_realtime_shadow. SetLogger switches
 * debug output from the server table held in Global.
 */
using UnityEngine;

public class GameSettings
{
	/// <summary>
	/// True when the device reports 512 MB of system memory or less; it is set only in
	/// InitSettings.
	/// </summary>
	public static bool is512Memory = false;
	/// <summary>
	/// 摄像机远裁面距离
	/// </summary>
	public static float camerFarClipPlane = 50f;
	/// <summary>
	/// 震动反馈
	/// </summary>
	public static bool beatBack = false;
	/// <summary>
	/// 角色实时阴影
	/// </summary>
	public static bool role_realtime_shadow = true;
	/// <summary>
	/// 关卡实时光照
	/// </summary>
	public static bool realtime_scene_light = true;
	/// <summary>
	/// 全局照明的平衡因素
	/// </summary>
	public static float EQUALIZE_LIGHT_FACTOR = 1.4f;
	/// <summary>
	/// 镜面反射
	/// </summary>
	public static bool specular_light = true;
	/// <summary>
	/// 仅当特定物体会发光
	/// </summary>
	public static bool role_rim_light = true;
	/// <summary>
	/// 距离雾化
	/// </summary>
	public static bool open_fog = true;
	
	/// <summary>
	/// 音乐是否可用
	/// </summary>
	public static bool music_enable = true;
	public static bool sound_enable = true;
	public static bool never_sleep = true;

	public static void InitSettings()
	{
		is512Memory = SystemInfo.systemMemorySize <= 512;
		// Music, sound and stay-awake default to 1 when their key is absent, so a first run starts
		// with them on; vibration feedback defaults to off.
		beatBack = PlayerPrefs.GetInt("setting_beatBack", 0) == 1;
		music_enable = PlayerPrefs.GetInt("setting_bgm", 1) == 1;
		sound_enable = PlayerPrefs.GetInt("setting_sound", 1) == 1;
		never_sleep = PlayerPrefs.GetInt("setting_avoidlock", 1) == 1;
	}

	public static void SaveSettings()
	{
		PlayerPrefs.SetInt("setting_beatBack", beatBack ? 1 : 0);
		PlayerPrefs.SetInt("setting_bgm", music_enable ? 1 : 0);
		PlayerPrefs.SetInt("setting_sound", sound_enable ? 1 : 0);
		PlayerPrefs.SetInt("setting_avoidlock", never_sleep ? 1 : 0);
		// Flushes the preferences to storage now instead of waiting for the application to quit.
		PlayerPrefs.Save();
	}

	public static bool eva_realtime_scene_light = true;
	public static bool eva_role_realtime_shadow = true;
	public static void CheckDevice()
	{
		string datastr;
		Color fontcolor = Color.yellow;
		
		datastr = "Device: " + SystemInfo.deviceModel;
		Logger.Log(datastr, fontcolor);

		datastr = "Device name: " + SystemInfo.deviceName;
		Logger.Log(datastr, fontcolor);

		datastr = "Device type: " + SystemInfo.deviceType;
		Logger.Log(datastr, fontcolor);

		fontcolor = Color.red;

		datastr = "CPU type: " + SystemInfo.processorType;
		Logger.Log(datastr, fontcolor);

		datastr = "CPU count: " + SystemInfo.processorCount;
		Logger.Log(datastr, fontcolor);

		float freq = SystemInfo.processorFrequency;
		if (freq > 0.0f)
		{
			freq = freq / 1000.0f;
		}
		datastr = "CPU frequency: " + freq.ToString("f2") + " GHz";
		Logger.Log(datastr, fontcolor);
		
		datastr = "RAM size: " + SystemInfo.systemMemorySize + "  graph: " + SystemInfo.graphicsMemorySize;
		Logger.Log(datastr, fontcolor);

		
		fontcolor = Color.green;
        
		datastr = "GPU: " + SystemInfo.graphicsDeviceName;
		Logger.Log(datastr, fontcolor);

		datastr = "Graphics Device: " + SystemInfo.graphicsDeviceName;
		Logger.Log(datastr, fontcolor);

		datastr = "Graphics API: " + SystemInfo.graphicsDeviceVersion;
		Logger.Log(datastr, fontcolor);
		
		datastr = "GPU ram size: " + SystemInfo.graphicsMemorySize;
		Logger.Log(datastr, fontcolor);
        
		datastr = "GPU pixel fill rate: " + SystemInfo.graphicsPixelFillrate;
		Logger.Log(datastr, fontcolor);

		datastr = "Graphics shader level: " + SystemInfo.graphicsShaderLevel;
		Logger.Log(datastr, fontcolor);

		// In the editor the tiers are skipped, and the configured switches are used as they stand.
		if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor)
		{
			int esVersion;
			int cpuCount;
			int ramSize;
			string esStr;
			// Reads the single digit right after the 10-character prefix "OpenGL ES ", so "OpenGL
			// ES 3.0" gives 3. A version string without that prefix gives -1 and falls through to
			// the core-count tiers.
			int indexStart = SystemInfo.graphicsDeviceVersion.IndexOf("OpenGL ES ");
			if (indexStart == -1)
			{
				esVersion = -1;
			}
			else
			{
				esStr = SystemInfo.graphicsDeviceVersion.Substring(indexStart + 10, 1);
				esVersion = System.Convert.ToInt32(esStr);
			}

			cpuCount = SystemInfo.processorCount;
			ramSize = SystemInfo.systemMemorySize;

			// The first matching tier wins. ES 3 or newer, or 8 or more cores, turns both on, and
			// fewer than 4 cores turns both off. For 4 to 7 cores the choice depends on freq and
			// on 1800 MB of RAM: for example, 6 cores with 2048 MB and freq under 1.7 keeps
			// shadows but drops scene light.
			if (esVersion >= 3)
			{
				eva_realtime_scene_light = true;
				eva_role_realtime_shadow = true;
			}
			else if (cpuCount >= 8)
			{
				eva_realtime_scene_light = true;
				eva_role_realtime_shadow = true;
			}
			else if (cpuCount >= 4)
			{
				if (freq >= 1.7f)
				{
					if  (ramSize >= 1800)
					{
						eva_realtime_scene_light = true;
						eva_role_realtime_shadow = true;
					}
					else
					{
						eva_realtime_scene_light = false;
						eva_role_realtime_shadow = true;
					}
				}
				else
				{
					if  (ramSize >= 1800)
					{
						eva_realtime_scene_light = false;
						eva_role_realtime_shadow = true;
					}
					else
					{
						eva_realtime_scene_light = false;
						eva_role_realtime_shadow = false;
					}
				}
			}
			else
			{
				eva_realtime_scene_light = false;
				eva_role_realtime_shadow = false;
			}
		}
		else
		{
			eva_realtime_scene_light = realtime_scene_light;
			eva_role_realtime_shadow = role_realtime_shadow;
		}
		fontcolor = Color.cyan;
		
		datastr = "Eva scene light: " + eva_realtime_scene_light;
		Logger.Log(datastr, fontcolor);
		        
		datastr = "Eva shadow: " + eva_role_realtime_shadow;
		Logger.Log(datastr, fontcolor);
		
		// Only the shadow choice is copied into the live setting; realtime_scene_light keeps its
		// value.
		role_realtime_shadow = eva_role_realtime_shadow;
	}
	
	//改变打印的方法（用于区分不同服的日志)
	public static void SetLogger(string index)
	{
		// A null or empty index leaves debug output unchanged. Otherwise the text must parse as an
		// unsigned number or uint.Parse throws, and an index missing from serverConfig also
		// returns without change.
		if (!string.IsNullOrEmpty(index))
		{
			uint iindex = uint.Parse(index);
			if (!Game.Global.serverConfig.ContainsKey(iindex))
			{
				return;
			}
			// Debug turns on only when the entry's debug column is exactly the text true.
			Engine.PluginTool.Instance.OpenDebug(Game.Global.serverConfig[iindex].debug == "true");
		}
	}
}
