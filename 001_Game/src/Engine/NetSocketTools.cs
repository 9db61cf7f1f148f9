using UnityEngine;

namespace  Engine
{
    public class NetSocketTools : MonoBehaviour
    {

        public NetSocketTools()
        {
        }


        Material material;
        int LENGTH = 500;
        float INTERVAL = 3;
        float[] listSend;
        float[] listReceive;
        float sizeSend;
        float sizeReceive;

        int delay;
        int num;
        int totaldelay;
        int maxdelay;

        float _time = 0f;

        void Awake()
        {
            if (!material)
            {
                material = new Material("Shader \"Lines/Colored Blended\" {" +
"SubShader { Pass {" +
"  Blend SrcAlpha OneMinusSrcAlpha" +
"  ZWrite Off Cull Off Fog { Mode Off }" +
"  BindChannels {" +
" Bind \"vertex\", vertex Bind \"color\", color }" +
"} } }");
                material.hideFlags = HideFlags.HideAndDontSave;
                material.shader.hideFlags = HideFlags.HideAndDontSave;
            }
        }

        void OnDestroy()
        {
            if (material)
            {
                Shader shader = material.shader;
                Destroy(material);
                if (shader)
                {
                    Destroy(shader);
                }
                material = null;
            }
        }

        float peakValue = 1;


        // Use this for initialization
        void Start()
        {
            LENGTH = (int)(Screen.width / INTERVAL);
            sizeSend = NetSocketManager.Instance.mNetSocket.SendSize;
            sizeReceive = NetSocketManager.Instance.ReceiveSize;
            listSend = new float[LENGTH];
            listReceive = new float[LENGTH];
            _time = Time.time;
        }

        protected void On_S2C_Scene_Skill_use(ProtoBase proto)
        {
            Proto_S2C_Scene_Skill_use msg = proto as Proto_S2C_Scene_Skill_use;
            if (msg.gid == DataEntry.roleModel.RoleId)
            {
                return;
            }

            int currentTime = TimeManager.Instance.ServerTick;
            int value = currentTime - msg.tick;
            num++;
            totaldelay += value;
            delay = (int)(totaldelay / num);
            if (maxdelay < value)
            {
                maxdelay = value;
            }

        }

        // Update is called once per frame
        void Update()
        {
            if (Time.time - _time >= 1)
            {
                peakValue = 1;
                _time = Time.time;
                float sendD = NetSocketManager.Instance.mNetSocket.SendSize - sizeSend;
                float receiveD = NetSocketManager.Instance.ReceiveSize - sizeReceive;
                sizeSend = NetSocketManager.Instance.mNetSocket.SendSize;
                sizeReceive = NetSocketManager.Instance.ReceiveSize;

                for (int i = 0; i < LENGTH - 1; i++)
                {
                    listSend[i] = listSend[i + 1];
                    if (peakValue < listSend[i])
                    {
                        peakValue = listSend[i];
                    } 
                }

                for (int i = 0; i < LENGTH - 1; i++)
                {
                    listReceive[i] = listReceive[i + 1];
                    if (peakValue < listReceive[i])
                    {
                        peakValue = listReceive[i];
                    } 
                }
                listSend[LENGTH - 1] = sendD; 
                listReceive[LENGTH - 1] = receiveD; 
            }
        } 
    }
}
