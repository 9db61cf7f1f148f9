/*
 * Binds one server-list entry (ServerConfig) into Lua under "ServerConfig": its id, name, address,
 * port and open flag, read-only.
 */
using System;
using LuaInterface;

public class ServerConfigWrap
{
	/// <summary>
	/// Methods Lua can call on the library; GetClassType is the only one, and the fields below
	/// carry the data.
	/// </summary>
	public static LuaMethod[] regs = new LuaMethod[]
	{
		new LuaMethod("GetClassType", GetClassType),
	};

	/// <summary>
	/// Each field pairs a getter with a null setter; reading config.port from Lua runs get_port.
	/// </summary>
	static LuaField[] fields = new LuaField[]
	{
		new LuaField("id", get_id, null),
		new LuaField("name", get_name, null),
		new LuaField("ip", get_ip, null),
		new LuaField("port", get_port, null),
		new LuaField("open", get_open, null),
	};

	static Type classType = typeof(ServerConfig);

	/// <summary>
	/// Registers the library under the global name ServerConfig with object as its base type; the
	/// regs and fields arrays are set by their static initializers before this runs.
	/// </summary>
	public static void Register(IntPtr L)
	{
		LuaScriptMgr.RegisterLib(L, "ServerConfig", typeof(ServerConfig), regs, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// Hands Lua the Type object of ServerConfig; the returned 1 is the count of values left on
		// the Lua stack.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_id(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ServerConfig obj = (ServerConfig)o;

		// When slot 1 yields no ServerConfig, the error message tells a Lua table (a member it
		// lacks) from any other value (indexing nil).
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name id");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index id on a nil value");
			}
		}

		// id and port go through PushObject, while name, ip and open go through a Push overload;
		// each getter returns 1 for the single pushed value.
		LuaScriptMgr.PushObject(L, obj.id);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_name(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ServerConfig obj = (ServerConfig)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name name");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index name on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.name);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ip(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ServerConfig obj = (ServerConfig)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name ip");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index ip on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.ip);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_port(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ServerConfig obj = (ServerConfig)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name port");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index port on a nil value");
			}
		}

		LuaScriptMgr.PushObject(L, obj.port);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_open(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ServerConfig obj = (ServerConfig)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name open");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index open on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.open);
		return 1;
	}
}
