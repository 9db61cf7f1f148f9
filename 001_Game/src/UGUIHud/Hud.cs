/*
 * Builds and drives a world-following UGUI head display (name, guild, HP bar and shield bar) and
 * its floating texts. The full constructor clones a template, finds child nodes by name and by
 * fixed child index, then calls InitHudByType. InitHudByType reads entity and role data to set
 * visibility and colours, captures the resulting colours for Grey, and registers guild-update
 * listeners that Destory later removes. Init rebinds an instance that the full constructor already
 * built, so it must not be called on one made by the empty constructor. Damage, shield and
 * hit-result calls set slider values and pass spawned number objects to the manager for the fly
 * tween; effect texts rise and fade inside UpdateText, which must be called every frame. ItemHud
 * reuses the same fields to show only an item name.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using ImageTextComponent;
using DG.Tweening;

namespace UGUIHud
{
    /// <summary>
    /// 血条类，保存UGUI对象，跟踪对象，值处理，特效文字（伤害值，状态），UI更新。
    /// 位置=跟踪对象+相对位置
    /// </summary>
    public class Hud
    {
        //////////////////////////// 静态参数 ////////////////////////////
        //飘出来的文字每个文字的最长停留时间，不包括消失时间
        private static readonly float EFFECTTEXT_MAX_LAST_TIME = 2.0f;
        //飘出来的文字消失时间，最长停留时间+消失时间=停留在顶端时间
        private static readonly float EFFECTTEXT_DISAPEAR_TIME = 0.8f;
        //飘出来的文字飘走距离
        private static readonly float EFFECTTEXT_MAX_DISTANCE = 50.0f;
        //伤害时，背景血条减少速度修正变量（此数越大，减少越快）
        private static readonly float REV_REDUCE_TIME = 4.0f;

        /// <summary>
        /// 伤害时，背影血槽颜色的颜色变淡比例
        /// </summary>
        private static float m_fBackColorReduceRate = 0.7f;

        /// /////////////////////////// 非静态参数 ////////////////////////////
        /// <summary>
        /// 伤害飘出来的数字的拉伸系数，暂时不需要拉伸
        /// </summary>
        private float m_fFormularScaleFactor = 0.0f;

        /// <summary>
        /// 伤害飘出来的数字的相对飘出值
        /// </summary>
        private float m_fFlyingNumberAltitude = 0.25f;

        /// <summary>
        /// 血槽类
        /// </summary>
        protected GameObject m_kHud;

        /// <summary>
        /// 跟随目标gameobject
        /// </summary>
        protected GameObject m_kTarget;

        /// <summary>
        /// 血槽对象Bar
        /// </summary>
        private GameObject m_kBar;

        /// <summary>
        /// 血条对象HPBar
        /// </summary>
        private GameObject m_kHPBar;

        /// <summary>
        /// 魔盾对象AmmorBar
        /// </summary>
        private GameObject m_kAmmorBar;

        /// <summary>
        /// 公会对象GuildNode,只有角色才有
        /// </summary>
        private GameObject m_kGuildNode;

        /// <summary>
        /// 玩家姓名对象PlayerNameNode,只有角色才有
        /// </summary>
        private GameObject m_kPlayerNameNode;

        /// <summary>
        /// 称号对象PlayerTitleNode, 角色和玩家用
        /// </summary>
        private GameObject m_kPlayerTitleNode;

        /// <summary>
        /// 目标海拔
        /// </summary>
        protected float m_fHudAltitude;

        /// <summary>
        /// 血槽transform
        /// </summary>
        protected RectTransform m_kHudTrans;

        /// <summary>
        /// 血槽bar transform
        /// </summary>
        private RectTransform m_kBarTrans;

        /// <summary>
        /// 血条HPBarTransform
        /// </summary>
        private RectTransform m_kHPBarTrans;

        /// <summary>
        /// 魔盾AmmorBarTransform
        /// </summary>
        private RectTransform m_kAmmorBarTrans;

        /// <summary>
        /// 公会GuildNodeTransform
        /// </summary>
        private RectTransform m_kGuildNodeTrans;

        /// <summary>
        /// 玩家名字transform
        /// </summary>
        private RectTransform m_kPlayerNameNodeTrans;

        /// <summary>
        /// 玩家称号transform
        /// </summary>
        private RectTransform m_kPlayerTitleNodeTrans;

        /// <summary>
        /// 目标对象transform
        /// </summary>
        protected Transform m_kTargetTrans;

        /// <summary>
        /// 血条前景值
        /// </summary>
        private Slider m_sliderFrontBar;

        /// <summary>
        /// 血条后景值
        /// </summary>
        private Slider m_sliderBackBar;

        /// <summary>
        /// 魔盾前景值
        /// </summary>
        private Slider m_sliderAmmorFrontBar;

        /// <summary>
        /// 魔盾后景值
        /// </summary>
        private Slider m_sliderAmmorBackBar;

        /// <summary>
        /// 公会文本
        /// </summary>
        private Text m_txtGuild;

        /// <summary>
        /// 玩家昵称文本
        /// </summary>
        private Text m_txtPlayerName;

        /// <summary>
        /// 称号文本
        /// </summary>
        private Text m_txtPlayerTitle;

        /// <summary>
        /// hud对象类别
        /// </summary>
        private HUD_TYPE m_enumHudType;

        /// <summary>
        /// 初始化背景颜色
        /// </summary>
        private Color m_kOriginBackColor;

        /// <summary>
        /// 初始化前景颜色
        /// </summary>
        private Color m_kOriginFrontColor;

        /// <summary>
        /// 初始化背框颜色
        /// </summary>
        private Color m_kOriginBGColor;

        /// <summary>
        /// 初始化魔盾背景颜色
        /// </summary>
        private Color m_kOriginAmmorBGColor;

        /// <summary>
        /// 血条背影
        /// </summary>
        private Image m_kBackImg;

        /// <summary>
        /// 血条前景
        /// </summary>
        private Image m_kFrontImg;

        /// <summary>
        /// 血条背景
        /// </summary>
        private Image m_kBGImg;

        /// <summary>
        /// 魔盾背影
        /// </summary>
        private Image m_kAmmorBackImg;

        /// <summary>
        /// 魔盾前景
        /// </summary>
        private Image m_kAmmorFrontImg;

        /// <summary>
        /// 魔盾背景
        /// </summary>
        private Image m_kAmmorBgImg;

        private Vector2 m_vec2DefaultAnchored = new Vector2(0, 0);

        //创建对象 
        private LinkedList<TextObject> m_kDisapearEffectText = new LinkedList<TextObject>();

        /// <summary>
        /// Only one effect text is held at its start position at a time. It moves into
        /// m_kDisapearEffectText when ApplyEffectText replaces it or when it has stayed longer than
        /// EFFECTTEXT_MAX_LAST_TIME.
        /// </summary>
        private GameObject m_kCurrentEffectText;

        /// <summary>
        /// This is scratch space for UpdateText. Expired entries are gathered here during the walk
        /// and removed afterwards, so the list being walked is not changed mid-iteration. Only the
        /// full constructor creates it, and Init clears it.
        /// </summary>
        private LinkedList<TextObject> m_listTextRemoveList;

        //文字显示最长时间
        private float m_fEffectTextLastTimeCnt = 0.0f;

        //文字飘动速度
        private float m_fEffectTextFlySpd = EFFECTTEXT_MAX_DISTANCE / EFFECTTEXT_DISAPEAR_TIME;

        //文字渐变速度
        private float m_fEffectTextAlphaChangeRate = 1.0f / EFFECTTEXT_DISAPEAR_TIME;

        /// <summary>
        /// This is the start position of effect text relative to the hud. UpdateText adds
        /// ActiveTime × 62.5 (50 / 0.8) to y and sets alpha to 1 − ActiveTime × 1.25. At 0.4 s the
        /// text sits at (-40, 55) with alpha 0.5.
        /// </summary>
        private Vector2 m_vec2DefaultEffectAsnchored = new Vector2(-40, 30);

        //姓名颜色-其他玩家
        private Color m_OtherPlayerColor = new Color(0.247f, 0.972f, 1.0f);

        /// <summary>
        /// This holds the last HP fraction written through Value. It starts full at 1.
        /// </summary>
        private float m_fTargetValue = 1.0f;

        /// <summary>
        /// This holds the last shield fraction written through AmmorValue. It starts full at 1.
        /// </summary>
        private float m_fTargetAmmorValue = 1.0f;

        /// <summary>
        /// ApplyDamage and ApplyAmmorDamage overwrite this with (back slider − new fraction) ×
        /// REV_REDUCE_TIME. Example: back 0.9 and new 0.6 give (0.9 − 0.6) × 4 = 1.2. A heal makes
        /// it negative.
        /// </summary>
        private float m_fReduceRate = 0.75f;

        /// <summary>
        /// Destory sets this flag. After that, ApplyDamage and ApplyAmmorDamage return before
        /// spawning numbers or touching sliders.
        /// </summary>
        private bool m_bIsDestroyed = false;

        /// <summary>
        /// 初始化背景颜色
        /// </summary>
        private Color m_kOriginAmmorBackColor = new Color(0.22f, 0.741f, 0.906f);

        /// <summary>
        /// 初始化背景颜色
        /// </summary>
        private Color m_kOriginAmmorFrontColor = new Color(1.0f, 0.956f, 0.714f);

        /// <summary>
        /// 空构造，供子类使用
        /// </summary>
        public Hud()
        {
        }

        /// <summary>
        /// 血槽初始化
        /// </summary>
        /// <param name="template"></param>
        /// <param name="target"></param>
        /// <param name="altitude"></param>
        /// <param name="type"></param>
        /// <param name="id"></param>
        public void Init(GameObject template, GameObject target, float altitude, HUD_TYPE type, int id = -1)
        {
            // Rebinds an existing instance to a new target. It creates no UI, so the slider, text
            // and list references from the full constructor must already be set.
            m_kTarget = target;
            m_kTargetTrans = target.GetComponent<Transform>();
            m_fHudAltitude = altitude;
            // The name is emptied before InitHudByType runs. Types whose branch writes no name, or
            // an id with no entity, keep it empty.
            m_txtPlayerName.text = string.Empty;
            // Both text lists are emptied so fading texts from the previous target are no longer
            // walked by UpdateText.
            m_kDisapearEffectText.Clear();
            m_listTextRemoveList.Clear();
            // All four sliders return to full, so the new target starts at 100% HP and shield.
            m_sliderBackBar.value = 1.0f;
            m_sliderFrontBar.value = 1.0f;
            m_sliderAmmorBackBar.value = 1.0f;
            m_sliderAmmorFrontBar.value = 1.0f;
            //根据血槽类别初始化
            InitHudByType(type, id);
        }

        /// <summary>
        /// 血槽初始化
        /// </summary>
        /// <param name="template"></param>
        /// <param name="target"></param>
        /// <param name="altitude"></param>
        /// <param name="type"></param>
        /// <param name="id"></param>
        public Hud(GameObject template, GameObject target, float altitude, HUD_TYPE type, int id = -1)
        {
            // Each hud is its own clone of the template. The template itself is never shown or
            // changed here.
            m_kHud = GameObjectExt.Instantiate(template) as GameObject;
            m_kHudTrans = m_kHud.GetComponent<RectTransform>();

            // Parenting under the template's parent puts the clone in the same canvas space as the
            // template.
            m_kHudTrans.SetParentExt(template.transform.parent);
            m_fHudAltitude = altitude;
            m_kTarget = target;
            m_kTargetTrans = target.GetComponent<Transform>();

            //血槽节点
            m_kBarTrans = m_kHudTrans.FindChild("Bar") as RectTransform;
            m_kBar = m_kBarTrans.gameObject;
            //血条节点
            m_kHPBarTrans = m_kBarTrans.FindChild("HPBar") as RectTransform;
            m_kHPBar = m_kHPBarTrans.gameObject;
            // Child order inside HPBar decides the roles: index 0 is the back slider and index 1
            // the front. Swapping them in the prefab swaps which bar trails.
            m_sliderBackBar = m_kHPBarTrans.GetChild(0).gameObject.GetComponent<Slider>();
            m_sliderFrontBar = m_kHPBarTrans.GetChild(1).gameObject.GetComponent<Slider>();
            //魔盾节点
            m_kAmmorBarTrans = m_kBarTrans.FindChild("AmmorBar") as RectTransform;
            m_kAmmorBar = m_kAmmorBarTrans.gameObject;
            // AmmorBar follows the same child order as HPBar: index 0 is the back slider and index
            // 1 the front.
            m_sliderAmmorBackBar = m_kAmmorBarTrans.GetChild(0).gameObject.GetComponent<Slider>();
            m_sliderAmmorFrontBar = m_kAmmorBarTrans.GetChild(1).gameObject.GetComponent<Slider>();
            //血条图片
            m_kBGImg = m_kHPBarTrans.GetChild(0).GetChild(0).gameObject.GetComponent<Image>();
            m_kBackImg = m_kHPBarTrans.GetChild(0).GetChild(1).GetChild(0).gameObject.GetComponent<Image>();
            m_kFrontImg = m_kHPBarTrans.GetChild(1).GetChild(0).GetChild(0).gameObject.GetComponent<Image>();
            //魔盾图片
            m_kAmmorBgImg = m_kAmmorBarTrans.GetChild(0).GetChild(0).gameObject.GetComponent<Image>();
            m_kAmmorBackImg = m_kAmmorBarTrans.GetChild(0).GetChild(1).GetChild(0).gameObject.GetComponent<Image>();
            m_kAmmorFrontImg = m_kAmmorBarTrans.GetChild(1).GetChild(0).GetChild(0).gameObject.GetComponent<Image>();
            // The shield background keeps the prefab colour, while both shield fills are forced to
            // the colours in the fields above. Grey(false) can then restore all three.
            m_kOriginAmmorBGColor = m_kAmmorBgImg.color;
            m_kAmmorFrontImg.color = m_kOriginAmmorFrontColor;
            m_kAmmorBackImg.color = m_kOriginAmmorBackColor;

            //公会节点
            m_kGuildNodeTrans = m_kHudTrans.FindChild("GuildNode") as RectTransform;
            m_kGuildNode = m_kGuildNodeTrans.gameObject;
            m_txtGuild = m_kGuildNodeTrans.FindChild("Text").GetComponent<Text>();

            //玩家姓名节点
            m_kPlayerNameNodeTrans = m_kHudTrans.FindChild("PlayerNameNode") as RectTransform;
            m_kPlayerNameNode = m_kPlayerNameNodeTrans.gameObject;
            m_txtPlayerName = m_kPlayerNameNodeTrans.FindChild("Text").GetComponent<Text>();
            // The name starts empty so a type branch that writes no name leaves no leftover prefab
            // text.
            m_txtPlayerName.text = string.Empty;

            //玩家称号节点
            m_kPlayerTitleNodeTrans = m_kHudTrans.FindChild("PlayerTitleNode") as RectTransform;
            // Only the title node object is looked up. The code here just hides it and never fills
            // it with text.
            m_kPlayerTitleNode = m_kPlayerTitleNodeTrans.gameObject;

            //显示血条
            m_kHud.SetActiveExt(true);

            //初始化文字列表
            m_kDisapearEffectText = new LinkedList<TextObject>();
            // Init clears this list and UpdateText fills it, so it must exist before either runs.
            m_listTextRemoveList = new LinkedList<TextObject>();
            // Sliders start full here, the same as the reset Init does on reuse.
            m_sliderBackBar.value = 1.0f;
            m_sliderFrontBar.value = 1.0f;
            m_sliderAmmorBackBar.value = 1.0f;
            m_sliderAmmorFrontBar.value = 1.0f;
            //根据血槽类别初始化
            InitHudByType(type, id);
        }

        /// <summary>
        /// 根据血槽类型进行初始化
        /// </summary>
        /// <param name="type"></param>
        private void InitHudByType(HUD_TYPE type, int id = -1)
        {
            // The type is stored before the lookup, so it is recorded even for the default id -1.
            // When no entity is found, every visibility and colour change below is skipped, along
            // with origin colour capture and listener setup.
            m_enumHudType = type;
            EntityBase entity = EntityManager.Instance.GetEntity(id);
            if (entity == null)
            {
                return;
            }
            // A positive shield attribute shows the shield bar. This line only ever turns it on.
            if (entity.GetAttribute((int)PropertyType.PT_SHIELD) > 0f) m_kAmmorBar.SetActiveExt(true);

            //主角血槽
            if (type == HUD_TYPE.PET)
            {
                // Pets show no title, name or guild, only the bar.
                m_kPlayerTitleNode.SetActiveExt(false);
                m_kPlayerNameNode.SetActiveExt(false);
                m_kGuildNode.SetActiveExt(false);
            }
            else if (type == HUD_TYPE.MAINROLE_IN_CITY || type == HUD_TYPE.MAINROLE_IN_DUNGEON)
            {
                m_kPlayerTitleNode.SetActiveExt(false);
                // The main role's HP bar stays visible only in the single-player dungeon scene
                // type.
                if (SceneController.Instance.CurrentScene.SceneType != SceneType.TYPE_SINGLE_DUNGEON)
                {
                    m_kHPBar.SetActiveExt(false);
                }
                if (type == HUD_TYPE.MAINROLE_IN_DUNGEON)
                {
                    // In dungeons the main role also hides its name and guild.
                    m_kPlayerNameNode.SetActiveExt(false);
                    m_kGuildNode.SetActiveExt(false);
                }
                // The guild text comes from the local role model and appears only when GuildId is
                // non-zero.
                if (DataEntry.roleModel.GuildId != 0)
                {
                    m_txtGuild.text = DataEntry.roleModel.GuildName;
                }
                else
                {
                    m_kGuildNode.SetActiveExt(false);
                }
                m_txtPlayerName.text = DataEntry.roleModel.Name;
                m_txtPlayerName.color = Color.green;
                // Colour times float in Unity multiplies all four channels, alpha included.
                // Color.green × 0.7 becomes (0, 0.7, 0, 0.7). For the main role this dimmed value
                // goes on the front fill, unlike the red and blue types below.
                m_kBackImg.color = Color.green;
                m_kFrontImg.color = Color.green * m_fBackColorReduceRate;
            }
            else if (type == HUD_TYPE.PLAYER_IN_CITY || type == HUD_TYPE.PLAYER_IN_DUNGEON
                || type == HUD_TYPE.TEAMMATE || type == HUD_TYPE.ENEMY)
            {
                m_kPlayerTitleNode.SetActiveExt(false);
                EntityPlayer player = entity as EntityPlayer;
                // Returning here, or at the NPC check, skips all code below, including the colour
                // capture and the guild listeners.
                if (player == null)
                    return;
                m_txtGuild.text = player.GuildName;
                // An empty guild name hides the guild node. This branch never shows it again.
                if (m_txtGuild.text == "")
                    m_kGuildNode.SetActiveExt(false);
                m_txtPlayerName.text = player.Name;
                m_txtPlayerName.color = m_OtherPlayerColor;
            }
            else if (type == HUD_TYPE.NPC)
            {
                m_kPlayerTitleNode.SetActiveExt(false);
                EntityNPC npc = entity as EntityNPC;
                if (npc == null)
                    return;
                m_kGuildNode.SetActiveExt(false);
                // NPCs show only a white name taken from their NPC data; the whole bar is hidden.
                m_kBar.SetActiveExt(false);

                m_txtPlayerName.text = npc.GetNPCVo().name;
                m_txtPlayerName.color = Color.white;
            }
            // This runs after the branch above, so city types lose the bar even though their
            // branch did not touch it.
            if (type == HUD_TYPE.MAINROLE_IN_CITY ||
                type == HUD_TYPE.PLAYER_IN_CITY)
                m_kBar.SetActiveExt(false);

            //普通怪物血槽
            if (type == HUD_TYPE.ENEMY || type == HUD_TYPE.MONSTER)
            {
                // These colour blocks run after the type branches, so they override them. An ENEMY
                // name ends red rather than m_OtherPlayerColor, and a TEAMMATE name ends blue.
                m_kFrontImg.color = Color.red;
                m_kBackImg.color = Color.red * m_fBackColorReduceRate;
                m_txtPlayerName.color = Color.red;
            }

            if (type == HUD_TYPE.NORMAL)
            {
                // NORMAL recolours only the bar and leaves the name colour alone.
                m_kFrontImg.color = Color.red;
                m_kBackImg.color = Color.red * m_fBackColorReduceRate;
            }

            if (type == HUD_TYPE.TEAMMATE)
            {
                m_kFrontImg.color = Color.blue;
                m_kBackImg.color = Color.blue * m_fBackColorReduceRate;
                m_txtPlayerName.color = Color.blue;
            }
            if (type == HUD_TYPE.PET)
            {
                m_kFrontImg.color = Color.blue;
                m_kBackImg.color = Color.blue * m_fBackColorReduceRate;
            }

            //boss血槽
            if (type == HUD_TYPE.BOSS)
            {
                // Boss huds hide every child, including a shield bar shown at the top of this
                // method.
                m_kHPBar.SetActiveExt(false);
                m_kAmmorBar.SetActiveExt(false);
                m_kGuildNode.SetActiveExt(false);
                m_kPlayerNameNode.SetActiveExt(false);
            }

            // Colours are captured after all type changes. Grey(false) restores exactly these
            // values until HudColor replaces the back and front ones.
            m_kOriginBGColor = m_kBGImg.color;
            m_kOriginBackColor = m_kBackImg.color;
            m_kOriginFrontColor = m_kFrontImg.color;

            //设置玩家信息监听，各需要更新联盟信息的开始监听,需要更新其它玩家信息的开始监听
            SetUpDataUpdater();
        }

        //设置昵称
        public string playerName
        {
            set
            {
                // The null check lets callers set a name on an ItemHud, whose base name text is
                // never looked up.
                if (m_txtPlayerName != null)
                {
                    m_txtPlayerName.text = value;
                }
            }
        }

        //给联盟信息更新器添加监听
        private void SetUpDataUpdater()
        {
            //主角
            if (EntityManager.Instance.GetEntityByGameObject(Target) == EntityMainRole.Instance)
            {
                // The main role is recognised by comparing the entity found from Target with
                // EntityMainRole.Instance. Its listener takes no payload and reads the role model.
                Engine.GameDispatcher.AddEventListener(Engine.CSharpGameEvent.GUILD_INFO_UPDATE, UpdateMainRoleGuildInfo);
            }
            else if (EntityManager.Instance.GetEntityByGameObject(Target) as EntityPlayer != null)
            {
                // Every other player's hud receives every player guild update.
                // UpdatePlayerGuildInfo filters by game object.
                Engine.GameDispatcher.AddEventListener<object>(Engine.CSharpGameEvent.PLAYER_GUILD_INFO_UPDATE, UpdatePlayerGuildInfo);
            }
        }

        //清除联盟信息更新监听
        private void ClearDataUpdater()
        {
            // Both removals run whichever listener was added, so Destory does not need to know the
            // hud's type.
            Engine.GameDispatcher.RemoveEventListener(Engine.CSharpGameEvent.GUILD_INFO_UPDATE, UpdateMainRoleGuildInfo);
            Engine.GameDispatcher.RemoveEventListener<object>(Engine.CSharpGameEvent.PLAYER_GUILD_INFO_UPDATE, UpdatePlayerGuildInfo);
        }

        //主角联盟信息更新
        private void UpdateMainRoleGuildInfo()
        {
            // This follows the same rule as initialisation, but also shows the node again, so
            // joining a guild after creation makes it appear.
            if (DataEntry.roleModel.GuildId != 0)
            {
                m_kGuildNode.SetActiveExt(true);
                m_txtGuild.text = DataEntry.roleModel.GuildName;
            }
            else
            {
                m_kGuildNode.SetActiveExt(false);
            }
        }

        //其他玩家联盟信息更新
        private void UpdatePlayerGuildInfo(object obj)
        {
            EntityPlayer player = obj as EntityPlayer;
            // Only the event whose player game object is this hud's Target changes the guild text.
            if (player.gameObject == Target)
            {
                m_txtGuild.text = player.GuildName;
                // Unlike InitHudByType, this branch can show the node again when a guild name
                // arrives.
                if (m_txtGuild.text == "")
                    m_kGuildNode.SetActiveExt(false);
                else
                    m_kGuildNode.SetActiveExt(true);
            }
        }

        /// <summary>
        /// 血条伤害
        /// </summary>
        /// <param name="value">伤害值</param>
        /// <param name="percentage">血条百分比</param>
        /// <param name="style">动画类型</param>
        public virtual void ApplyDamage(int value, float percentage, FONT_STYLE style = FONT_STYLE.SILVER_NUMBER, FONT_PREFIX_STYLE prefixStyle = FONT_PREFIX_STYLE.NONE)//动画类型
        {
            // The number object is made first. ReduceRate is then computed from the back slider
            // before Value moves the front, for example back 0.8 and hit to 0.5 give 1.2. The
            // front slider jumps at once, and this class does not move the back slider.
            if (!UGUIHUDManager.GetInstance().IsActive || m_bIsDestroyed)
                return;
            //实例伤害对象
            GameObject temp = ImageText.CreateNumberWithPrefix(value, style, prefixStyle);
            //背影百分比的差
            ReduceRate = (m_sliderBackBar.value - percentage) * REV_REDUCE_TIME;
            //先实应用掉百分比
            Value = percentage;
            //缓冲调整
            ApplyTween(temp);
        }

        /// <summary>
        /// 魔盾伤害
        /// </summary>
        /// <param name="percentage"></param>
        public virtual void ApplyAmmorDamage(float percentage)//动画类型
        {
            // No number is spawned for shield damage. The shared ReduceRate is overwritten using
            // the shield back slider.
            if (!UGUIHUDManager.GetInstance().IsActive || m_bIsDestroyed)
                return;
            //背景百分比的差
            ReduceRate = (m_sliderAmmorBackBar.value - percentage) * REV_REDUCE_TIME;
            //应用百分比
            AmmorValue = percentage;
        }

        /// <summary>
        /// 平->闪避，阻挡
        /// </summary>
        /// <param name="result"></param>
        public virtual void ApplyHitResult(UGUIHUDManager.HIT_RESULT result)
        {
            if (!UGUIHUDManager.GetInstance().IsActive)
                return;
            GameObject temp;
            // Only BLOCK and MISS create text. Any other result returns before a tween starts.
            switch (result)
            {
                case UGUIHUDManager.HIT_RESULT.BLOCK:
                    temp = ImageText.CreateSingleFont("block");
                    break;
                case UGUIHUDManager.HIT_RESULT.MISS:
                    temp = ImageText.CreateSingleFont("miss");
                    break;
                default:
                    return;
            }
            //效果缓冲调整
            ApplyTween(temp);
        }

        /// <summary>
        /// 添加额外文字
        /// </summary>
        /// <param name="msg"></param>
        public virtual void ApplyEffectText(string msg)
        {
            if (!UGUIHUDManager.GetInstance().IsActive)
                return;
            //检查文字栈，存在时入库
            if (m_kCurrentEffectText != null)
            {
                // The current text is moved to the front of the fade list and starts fading on the
                // next UpdateText.
                TextObject textObj = ImageText.GetTextObjByGameObject(m_kCurrentEffectText);
                m_kDisapearEffectText.AddFirst(textObj);
                m_kCurrentEffectText = null;
            }
            //参数初始化
            m_fEffectTextLastTimeCnt = 0.0f;
            // Resetting the counter first gives the new text the full EFFECTTEXT_MAX_LAST_TIME
            // before it fades.
            m_kCurrentEffectText = ImageText.CreateText(msg);
            RectTransform rectTrans = m_kCurrentEffectText.GetComponent<RectTransform>();
            // Because the text is parented under the hud, it moves with the hud while it sits or
            // fades.
            rectTrans.SetParentExt(m_kHudTrans);
            rectTrans.anchoredPosition = m_vec2DefaultEffectAsnchored;
        }

        /// <summary>
        /// 伤害显示，调用缓冲类动画伤害
        /// </summary>
        /// <param name="target"></param>
        private void ApplyTween(GameObject target)
        {
            // The world start point is the target position raised by Altitude + 0.25. With an
            // altitude of 2, numbers start 2.25 above the target's pivot, and the manager runs the
            // tween.
            UGUIHUDManager.GetInstance().ApplyFlyNumberTween(target, TargetTrans.position + new Vector3(0, Altitude + FlyingNumberAltitude, 0));
        }

        /// <summary>
        /// 更新特效文字
        /// </summary>
        /// <param name="dt"></param>
        public virtual void UpdateText(float dt)
        {
            // The counter keeps growing while no current text exists. It only matters once one is
            // set.
            m_fEffectTextLastTimeCnt += dt;
            // After 2 s the current text joins the fade list, which gives a total life of up to
            // 2.8 s with the 0.8 s fade.
            if (m_fEffectTextLastTimeCnt > EFFECTTEXT_MAX_LAST_TIME && m_kCurrentEffectText != null)
            {
                TextObject textObj = ImageText.GetTextObjByGameObject(m_kCurrentEffectText);
                m_kDisapearEffectText.AddFirst(textObj);
                m_kCurrentEffectText = null;
                m_fEffectTextLastTimeCnt = 0.0f;
            }
            LinkedListNode<TextObject> iter = m_kDisapearEffectText.First;
            while (iter != null)
            {
                iter.Value.ActiveTime += dt;
                // A text past 0.8 s of fading is returned to the ImageText pool and queued for
                // removal. A younger one has its position and alpha updated.
                if (iter.Value.ActiveTime > EFFECTTEXT_DISAPEAR_TIME)
                {
                    ImageText.Recycle(iter.Value.Target);
                    m_listTextRemoveList.AddFirst(iter.Value);
                }
                else
                {
                    iter.Value.TargetTrans.anchoredPosition = m_vec2DefaultEffectAsnchored + new Vector2(0.0f, iter.Value.ActiveTime * m_fEffectTextFlySpd);
                    iter.Value.Alpha = 1.0f - iter.Value.ActiveTime * m_fEffectTextAlphaChangeRate;
                }
                iter = iter.Next;
            }
            // Removal happens after the walk, so the loop above never unlinks the node it is
            // standing on.
            iter = m_listTextRemoveList.First;
            while (iter != null)
            {
                m_kDisapearEffectText.Remove(iter.Value);
                iter = iter.Next;
            }
            m_listTextRemoveList.Clear();
        }

        //虚函数
        /// <summary>
        /// 显示黑白
        /// </summary>
        public virtual bool Grey
        {
            // The setter only writes colours. True applies fixed grey shades to all six bar
            // images, and false writes back the captured originals.
            set
            {
                if (value)
                {
                    m_kBGImg.color = new Color(0.29411f, 0.29411f, 0.29411f, 1.0f);
                    m_kBackImg.color = new Color(0.356078f, 0.356078f, 0.356078f, 1.0f);
                    m_kFrontImg.color = new Color(0.07843f, 0.07843f, 0.07843f, 1.0f);
                    //设置魔盾灰色
                    m_kAmmorBgImg.color = new Color(0.29411f, 0.29411f, 0.29411f, 1.0f);
                    m_kAmmorBackImg.color = new Color(0.356078f, 0.356078f, 0.356078f, 1.0f);
                    m_kAmmorFrontImg.color = new Color(0.07843f, 0.07843f, 0.07843f, 1.0f);
                }
                else
                {
                    m_kBGImg.color = m_kOriginBGColor;
                    m_kBackImg.color = m_kOriginBackColor;
                    m_kFrontImg.color = m_kOriginFrontColor;
                    //重置魔盾颜色
                    m_kAmmorBgImg.color = m_kOriginAmmorBGColor;
                    m_kAmmorBackImg.color = m_kOriginAmmorBackColor;
                    m_kAmmorFrontImg.color = m_kOriginAmmorFrontColor;
                }
            }
        }

        /// <summary>
        /// 统一设置颜色
        /// </summary>
        public virtual Color HudColor
        {
            set
            {
                // For red this gives back (0.7, 0, 0, 0.7) and front red. Updating the origins
                // means Grey(false) returns to this colour, not the type colour.
                m_kBackImg.color = value * m_fBackColorReduceRate;
                m_kFrontImg.color = value;
                m_kOriginBackColor = m_kBackImg.color;
                m_kOriginFrontColor = m_kFrontImg.color;
            }
        }

        /// <summary>
        /// 返回血槽物体gameobject
        /// </summary>
        public GameObject HudBar
        {
            get { return m_kHud; }
        }

        /// <summary>
        /// 返回目标对象实例
        /// </summary>
        public GameObject Target
        {
            get { return m_kTarget; }
        }

        /// <summary>
        /// 返回血槽实例的transform
        /// </summary>
        public RectTransform HudBarTrans
        {
            get { return m_kHudTrans; }
        }

        /// <summary>
        /// 返回目标对象实例的transform
        /// </summary>
        public Transform TargetTrans
        {
            get { return m_kTargetTrans; }
        }

        /// <summary>
        /// 返回目标对象实例的背景滑块
        /// </summary>
        public Slider BackBar
        {
            // The back slider is exposed because this class sets only the front slider on damage.
            get { return m_sliderBackBar; }
        }

        /// <summary>
        /// 返回魔盾背景滑块
        /// </summary>
        public Slider AmmorBackBar
        {
            get { return m_sliderAmmorBackBar; }
        }

        /// <summary>
        /// 返回血槽目标的海拔
        /// </summary>
        public float Altitude
        {
            get { return m_fHudAltitude; }
        }

        /// <summary>
        /// 返回附加文字飘屏的相对海拔
        /// </summary>
        public float FlyingNumberAltitude
        {
            get { return m_fFlyingNumberAltitude; }
        }

        /// <summary>
        /// 设置目标值
        /// </summary>
        public virtual float Value
        {
            get { return m_fTargetValue; }
            set
            {
                // Slider.value clamps to the slider's range, while m_fTargetValue keeps the value
                // exactly as passed.
                m_sliderFrontBar.value = value;
                m_fTargetValue = value;
            }
        }

        /// <summary>
        /// 设置魔盾值
        /// </summary>
        public virtual float AmmorValue
        {
            get { return m_fTargetAmmorValue; }
            set
            {
                // As with Value, the slider clamps to its range and the field stores the value
                // unchanged.
                m_sliderAmmorFrontBar.value = value;
                m_fTargetAmmorValue = value;
            }
        }

        /// <summary>
        /// 缓冲修正百分比，用于设置伤害先打走多少比例的（目标值百分比）
        /// </summary>
        public float ReduceRate
        {
            // This property only reads or writes the field. Nothing in this class uses the value.
            get { return m_fReduceRate; }
            set { m_fReduceRate = value; }
        }

        /// <summary>
        /// 深度值
        /// </summary>
        public virtual float Depth
        {
            set
            {
                //注意设置不要同时(远距离)显示太多血条不然影响会很大
                if (Singleton<CameraManager.CameraMgr>.Instance.DepthCamOn)
                {
                    m_kBackImg.material.SetFloat("_Depth", value);
                    m_kBGImg.material.SetFloat("_Depth", value);
                    m_kFrontImg.material.SetFloat("_Depth", value);
                }
            }
        }

        /// <summary>
        /// 回收对象
        /// </summary>
        public virtual void Recycle()
        {
            // The hud is moved far off screen but stays active when handed to the manager.
            m_kHud.transform.position = new Vector2(10000.0f, 10000.0f);
            UGUIHUDManager.GetInstance().RecycleHud(this);
        }

        /// <summary>
        /// 销毁对象
        /// </summary>
        public virtual void Destory()
        {
            // The flag is set first, so damage calls made during or after teardown return early.
            m_bIsDestroyed = true;
            ClearDataUpdater();
            GameObjectExt.Destroy(m_kHud);
            // Fading texts are sent back to the ImageText pool rather than destroyed.
            for (LinkedListNode<TextObject> iter = m_kDisapearEffectText.First; iter != null; iter = iter.Next)
            {
                ImageText.Recycle(iter.Value.Target);
            }
            m_kDisapearEffectText.Clear();
            // The current text is recycled too, so no effect text is left waiting.
            if (m_kCurrentEffectText != null)
            {
                ImageText.Recycle(m_kCurrentEffectText);
                m_kCurrentEffectText = null;
            }
        }
    }

    /// <summary>
    /// 物品类Hud
    /// </summary>
    public class ItemHud : Hud
    {
        /// <summary>
        /// The item id is stored only here; the name and colour are read once in the constructor.
        /// </summary>
        private int m_iItemId = 0;

        private Text m_txtItemName;

        private Color m_colorOrigin;

        /// <summary>
        /// This constructor skips the base lookups, so the base bar, slider and name fields stay
        /// unset. The members overridden below replace base code that would use them.
        /// </summary>
        public ItemHud(GameObject template, GameObject target, float altitude, int itemId)
        {
            m_kHud = GameObjectExt.Instantiate(template) as GameObject;
            m_kHudTrans = m_kHud.GetComponent<RectTransform>();
            m_kTarget = target;
            m_kTargetTrans = target.GetComponent<Transform>();
            m_fHudAltitude = altitude;
            m_iItemId = itemId;
            m_txtItemName = m_kHudTrans.FindChild("ItemName").GetComponent<Text>();
            // The quality colour is kept in m_colorOrigin so Grey(false) can return to it.
            Item item = DataEntry.itemModel.GetItemVo(itemId);
            m_txtItemName.text = item.itemName;
            m_txtItemName.color = Engine.ColorManager.Instance.GetQualityColor((QualityType)item.quality);
            m_colorOrigin = m_txtItemName.color;
            m_kHud.SetActiveExt(true);
            m_kHudTrans.SetParentExt(template.transform.parent);
        }

        /// <summary>
        /// 显示黑白
        /// </summary>
        public override bool Grey
        {
            set
            {
                if (value)
                {
                    // Greying an item affects only its name text.
                    m_txtItemName.color = Color.grey;
                }
                else
                {
                    m_txtItemName.color = m_colorOrigin;
                }
            }
        }

        /// <summary>
        /// 统一设置颜色
        /// </summary>
        public override Color HudColor
        {
            set
            {
                // HudColor does not update m_colorOrigin, so Grey(false) afterwards returns to the
                // quality colour.
                m_txtItemName.color = value;
            }
        }

        /// <summary>
        /// 伤害
        /// </summary>
        /// <param name="value"></param>
        /// <param name="percentage"></param>
        /// <param name="style"></param>
        /// <param name="prefixStyle"></param>
        public override void ApplyDamage(int value, float percentage, FONT_STYLE style = FONT_STYLE.SILVER_NUMBER, FONT_PREFIX_STYLE prefixStyle = FONT_PREFIX_STYLE.NONE)
        {

        }

        /// <summary>
        /// 特效字
        /// </summary>
        /// <param name="result"></param>
        public override void ApplyHitResult(UGUIHUDManager.HIT_RESULT result)
        {

        }

        /// <summary>
        /// Items show no effect text, so there is nothing to advance.
        /// </summary>
        public override void UpdateText(float dt)
        {

        }

        /// <summary>
        /// Items have no HP: Value always reads 0 and writes are ignored.
        /// </summary>
        public override float Value
        {
            get
            {
                return 0.0f;
            }
            set
            {

            }
        }

        /// <summary>
        /// Depth has no effect on item huds.
        /// </summary>
        public override float Depth
        {
            set
            {

            }
        }

        /// <summary>
        /// Item huds are destroyed instead of going back to the manager's pool.
        /// </summary>
        public override void Recycle()
        {
            GameObjectExt.Destroy(m_kHud);
        }
    }
}
