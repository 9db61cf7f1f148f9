/*
 * Shared game-wide values and helpers: the cameras and canvases the scenes set up, the packet
 * counter the socket writes into each outgoing packet, the synchronous config download (a gzip
 * file or a plain one), XML parsing into SecurityElement, and small reflection and scene helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Reflection;
using System.Security;
using System.Text;
using Mono.Xml;
using UnityEngine;

namespace Engine
{
    public static class GameTools
    {
        public const float DEFAULT_SCREEN_WIDTH = 1136f;
        public const float DEFAULT_SCREEN_HEIGHT = 640f;
        public const float HALF_TIME_PER_FRAME = 1f / 60f;

        public static SimpleLoader simpleLoader;
        public static string apkUrl;
        public static Camera mainCamera;
        public static GameObject mainCameraGO;
        public static GameObject UICanvas;
        public static GameObject UICanvasCamera;
        public static Camera CanvasCamera;
        public static bool isSelectServer = false;
        public static int isOpenSignInPanel = 0;

        private static int s_iProtoCount = 0;
        // Client-made ids start above the entity kind numbers: the skill dispatcher (EntitySys) takes its kind as its id.
        private static int s_iGUID = EntityType.MAX;

        /// <summary>
        /// The index of the next outgoing packet: each read hands out the current value and moves
        /// on by one; a (re)connect sets it back to 0.
        /// </summary>
        public static int protoCount
        {
            get { return s_iProtoCount++; }
            set { s_iProtoCount = value; }
        }

        /// <summary>A new id on every read, for client-side entities.</summary>
        public static int GUID
        {
            get { return System.Threading.Interlocked.Increment(ref s_iGUID); }
        }

        public static Assembly assembly
        {
            get { return typeof(GameTools).Assembly; }
        }

        /// <summary>
        /// Reads a text file from a URL (file:// or http://) and gunzips it when it starts with the
        /// gzip magic number. Returns null when it cannot be read.
        /// </summary>
        public static string DownloadGzipString(string url)
        {
            byte[] data;
            try
            {
                if (url.StartsWith("http://") || url.StartsWith("https://"))
                {
                    using (HttpClient client = new HttpClient())
                        data = client.GetByteArrayAsync(url).Result;
                }
                else
                {
                    data = File.ReadAllBytes(url.StartsWith("file://") ? new Uri(url).LocalPath : url);
                }
            }
            catch (Exception e)
            {
                Logger.LogError("下载失败: " + url, e);
                return null;
            }
            if (data.Length > 2 && data[0] == 0x1f && data[1] == 0x8b)
            {
                using (GZipStream zip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
                using (StreamReader reader = new StreamReader(zip, Encoding.UTF8))
                    return reader.ReadToEnd();
            }
            return Encoding.UTF8.GetString(data);
        }

        public static SecurityElement GetSecurityElement(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return null;
            SecurityParser parser = new SecurityParser();
            parser.LoadXml(xml);
            return parser.ToXml();
        }

        public static string HttpRequest(string url)
        {
            try
            {
                using (HttpClient client = new HttpClient())
                    return client.GetStringAsync(url).Result;
            }
            catch (Exception e)
            {
                Logger.LogError("HttpRequest failed: " + url, e);
                return null;
            }
        }

        /// <summary>"mm:ss" for under an hour, else "hh:mm:ss".</summary>
        public static string GetTimeFormat(int seconds)
        {
            if (seconds < 0)
                seconds = 0;
            if (seconds < 3600)
                return string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
            return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds / 60 % 60, seconds % 60);
        }

        /// <summary>Each public field of the packet as name=value, for the debug log.</summary>
        public static string PrintProto(ProtoBase proto)
        {
            StringBuilder sb = new StringBuilder();
            foreach (FieldInfo field in proto.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                sb.Append(field.Name).Append('=').Append(field.GetValue(proto)).Append(' ');
            }
            return sb.ToString();
        }

        /// <summary>
        /// Groups a table's rows by two of their fields: result[row.field1][row.field2] = row.
        /// </summary>
        public static Dictionary<K1, Dictionary<K2, T>> List2Dictionary<K1, K2, T>(List<T> list, string field1, string field2)
        {
            Dictionary<K1, Dictionary<K2, T>> result = new Dictionary<K1, Dictionary<K2, T>>();
            if (list == null)
                return result;
            FieldInfo f1 = typeof(T).GetField(field1);
            FieldInfo f2 = typeof(T).GetField(field2);
            foreach (T item in list)
            {
                K1 k1 = (K1)Convert.ChangeType(f1.GetValue(item), typeof(K1));
                K2 k2 = (K2)Convert.ChangeType(f2.GetValue(item), typeof(K2));
                Dictionary<K2, T> inner;
                if (!result.TryGetValue(k1, out inner))
                    result[k1] = inner = new Dictionary<K2, T>();
                inner[k2] = item;
            }
            return result;
        }

        public static void ResetGameObject(Transform trans)
        {
            trans.localPosition = Vector3.zero;
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;
        }

        /// <summary>The ground point under pos, or pos itself when nothing is hit.</summary>
        public static Vector3 GetHitPositionInScene(Vector3 pos)
        {
            RaycastHit hit;
            if (Physics.Raycast(new Ray(pos + Vector3.up * 100f, Vector3.down), out hit, 200f, 1 << LayerName.iGroundLayer))
                return hit.point;
            return pos;
        }

        /// <summary>The object of that layer under a screen point, seen from the main camera.</summary>
        public static Transform GetHitTransformInMousePosition(Vector2 screenPos, string layerName)
        {
            if (mainCamera == null)
                return null;
            RaycastHit hit;
            if (Physics.Raycast(mainCamera.ScreenPointToRay(screenPos), out hit, 1000f, 1 << LayerMask.NameToLayer(layerName)))
                return hit.transform;
            return null;
        }

        public static string GetRuntimeAnimatorControllerName(RuntimeAnimatorController controller)
        {
            return controller == null ? string.Empty : controller.name;
        }
    }
}
