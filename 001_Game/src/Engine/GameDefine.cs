/*
 * Process-wide static fields for login, account and server session details, plus a sprite layer
 * index, read and written from elsewhere in the client.
 */
using System;

using UnityEngine;
namespace Engine
{
    public class GameDefine
    {
        /// <summary>
        /// Resolved once when the class is first used; LayerMask.NameToLayer returns -1 if no layer
        /// with that name exists.
        /// </summary>
        public static readonly int SPRITE_LAYER = LayerMask.NameToLayer("SpriteLayer");

		public static readonly bool LocalDebug = true;


        public static string ticket = "";
        public static byte account_type = 0;
        public static string account_name = "";
        public static UInt32 timestamp = 0;
        public static UInt16 platform_id = 0;
        public static UInt16 server_id = 0;
        public static byte fcm = 0;
        public static byte is_hard = 0;
        public static string platform = "";//平台字段
        public static UInt32 server = 0;//服务器
        public static bool is_debug = false;
        public static bool is_merge = false;
        //开服时间
        public static UInt32 opentime = 0;
    }

}
