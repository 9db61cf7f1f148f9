// Part of the game-server stand-in: the role module (5) and the state every module shares: money and experience, the
// role's attributes and battle score, its own panel and other players' info, skills and skill upgrade, vigour buying and
// regrowth, red points; and the small common answers: titles (28), activities (27), exchange codes, system broadcasts
// and complaints (11). Costs and results follow the shipped tables (roleExpr_conf, roleAttr_conf, attrFactor_conf,
// skill_conf, skillRole_conf, vigour_buy_conf, vigour_recover_conf, nick_conf, act_conf); where a table is absent the
// plain rule used instead is named beside it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Role
    {
        public readonly Dictionary<int, int> otherMoney = new Dictionary<int, int>();  // money ids 6 (pvp), 9 (soul), 10 (gene)
        public sbyte vipLv;
        public int btscore;
        public int day;         // the day the daily counters below and in the other modules belong to
        public int vigourBuy;   // vigour bought today
        public int vigourTime;  // when the vigour point now growing started (unix seconds)
        public int title;       // the title worn, 0 for none
        public readonly List<string> cdkeys = new List<string>();
    }

    /// <summary>A row of the stand-in's cdkeys.txt: an exchange code and the gifts of its mail ("{id,n}{id,n}").</summary>
    public class CdkeyRow
    {
        public string code, gifts;
    }

    public partial class World
    {
        // The money ids of RoleModel's MoneyType.
        public const int REAL_GOLD = 1, DIAMOND = 2, GOLD = 3, HONOR_GOLD = 4, GUILD_GOLD = 5, VIGOUR = 7, EXPR = 8;

        /// <summary>The exchange codes this server honours (its own cdkeys.txt), each with the attachments of the mail it sends.</summary>
        public readonly Dictionary<string, List<Proto_p_mail_attachment_info>> cdkeys = Tables.Rows<CdkeyRow>("cdkeys").ToDictionary(v => v.code,
            v => Tables.Pairs(v.gifts).Select(p => new Proto_p_mail_attachment_info { itemId = p.Key, itemNum = p.Value }).ToList());

        static int Now => (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        static int Today => (int)(DateTime.Now.Date - DateTime.UnixEpoch.Date).TotalDays;

        void InitRole()
        {
            OnRole<Proto_C2S_Role_ReqRolePanel>((s, r, m) =>
            {
                Role t;
                if (!roles.TryGetValue(m.roleId, out t)) { Error(s, m, 1400); return; }
                var reply = new Proto_S2C_Role_RetRolePanel { roleId = t.id, roleProto = t.proto, lv = t.lv, avatar = Avatar(t) };
                reply.itemList.AddRange(t.equips);
                s.Send(reply);
                if (t != r) return;
                SendAttrs(s);
                Regrow(s);
                SendVigourInfo(s);
            });
            OnRole<Proto_C2S_Role_ReqRoleInfo>((s, r, m) =>
            {
                Role t;
                if (!roles.TryGetValue(m.roleId, out t)) { Error(s, m, 1400); return; }
                Dictionary<int, float> attrs = Attrs(t);
                var reply = new Proto_S2C_Role_RetRoleInfo
                {
                    roleId = t.id, roleProto = t.proto, lv = t.lv, avatar = Avatar(t), btscore = Btscore(attrs), vipLv = t.vipLv, roleName = t.name
                };
                reply.itemList.AddRange(t.equips);
                reply.attrList.AddRange(attrs.Select(a => new Proto_attr { id = (sbyte)a.Key, val = a.Value }));
                s.Send(reply);
            });
            OnRole<Proto_C2S_Role_ReqRoleInfoList>((s, r, m) =>
            {
                var reply = new Proto_S2C_Role_RetRoleInfoList();
                foreach (int id in m.roleIdList)
                    if (roles.TryGetValue(id, out Role t)) reply.roleBriefInfo.Add(Brief(t));
                s.Send(reply);
            });
            OnRole<Proto_C2S_Role_ReqRoleSkillUp>((s, r, m) =>
            {
                int lv;
                if (!r.skills.TryGetValue(m.skillId, out lv)) { Error(s, m, 801); return; }
                // skill_conf: the row of the present level holds the role level and gold the next level asks; without
                // the table, level 10 is the top, the role's level must reach the skill's and each level costs 100 gold
                // times the present level.
                SkillVo cur = Tables.Find<SkillVo>("skill_conf", v => v.id == m.skillId && v.lv == lv);
                bool table = Tables.Rows<SkillVo>("skill_conf").Count > 0;
                bool hasNext = table ? Tables.Find<SkillVo>("skill_conf", v => v.id == m.skillId && v.lv == lv + 1) != null : lv < 10;
                SkillRoleVo role = Tables.Find<SkillRoleVo>("skillRole_conf", v => v.roleProto == r.proto && v.skillId == m.skillId);
                if (!hasNext || (table && cur == null) || (role != null && role.canLvup != 1)) { Error(s, m, 801); return; }
                if (r.lv < (table ? cur.rolelv : lv)) { Error(s, m, 113); return; }
                if (!Pay(s, GOLD, table ? cur.needGold : 100 * lv)) { Error(s, m, 401); return; }
                r.skills[m.skillId] = lv + 1;
                s.Send(new Proto_S2C_Role_RetRoleSkillUp { skillId = m.skillId, lv = (short)(lv + 1) });
            });
            OnRole<Proto_C2S_Role_ReqBuyVigour>((s, r, m) =>
            {
                Regrow(s);
                // vigour_buy_conf: one row per purchase of the day (vitTimes) and VIP level, with its diamond price and
                // the vigour it gives; without the table, five purchases a day of 120 vigour for 50 diamonds times the
                // purchase number.
                List<VigourVo> rows = Tables.Rows<VigourVo>("vigour_buy_conf").Where(v => v.vipLv == r.vipLv).ToList();
                VigourVo next = rows.FirstOrDefault(v => v.vitTimes == r.vigourBuy + 1);
                int max = rows.Count > 0 ? rows.Max(v => v.vitTimes) : 5;
                int price = next != null ? next.needMoney : 50 * (r.vigourBuy + 1);
                int gain = next != null ? next.vitNumber : 120;
                if (r.vigour >= VigourCeiling(r)) { Error(s, m, 123); return; }
                if (r.vigourBuy >= max || (rows.Count > 0 && next == null)) { Error(s, m, 124); return; }
                if (!PayDiamonds(s, price)) { Error(s, m, 125); return; }
                r.vigourBuy++;
                Gain(s, VIGOUR, gain);
                s.Send(new Proto_S2C_Role_RetBuyVigour { vigour = (short)r.vigour, vigourBuyNum = (short)r.vigourBuy });
                SendVigourInfo(s);
            });
            OnRole<Proto_C2S_Role_ReqNoticeRedInfo>((s, r, m) =>
            {
                // The groups the main view lights: 11016 friends and mail, 11019 a nearly full bag, 11039 skills.
                var reply = new Proto_S2C_Role_RetNoticeRedInfo();
                reply.infos.Add(new Proto_p_kvi { key = 11016, value = FriendRedPoint(r) ? 1 : 0 });
                reply.infos.Add(new Proto_p_kvi { key = 11019, value = r.bag.Count >= 80 ? 1 : 0 });
                reply.infos.Add(new Proto_p_kvi { key = 11039, value = r.skills.Any(k => CanSkillUp(r, k.Key, k.Value)) ? 1 : 0 });
                s.Send(reply);
            });

            // Titles: a role holds the nick_conf titles of its career (role 0 for any) whose level it has reached.
            OnRole<Proto_C2S_Title_ReqInfo>((s, r, m) =>
            {
                var reply = new Proto_S2C_Title_RetInfo { equiped_title = r.title };
                reply.titles.AddRange(Titles(r).Select(id => new Proto_p_title_info { title_id = id }));
                s.Send(reply);
            });
            OnRole<Proto_C2S_Title_ReqChange>((s, r, m) =>
            {
                if (m.title_id == r.title) { Error(s, m, 1301); return; }
                if (m.title_id != 0 && !Titles(r).Contains(m.title_id)) { Error(s, m, 1302); return; }
                r.title = m.title_id;
                s.Send(new Proto_S2C_Title_RetChange { result = 1, title_id = r.title });
            });

            // Activities: each act_conf row, open once the role has its level.
            OnRole<Proto_C2S_Act_ReqInfo>((s, r, m) =>
            {
                var reply = new Proto_S2C_Act_RspInfo();
                foreach (ActiveVo act in Tables.Rows<ActiveVo>("act_conf"))
                    reply.act_list.Add(new Proto_p_act_info { actid = act.actId, is_open = (sbyte)(r.lv >= act.actLv ? 1 : 0) });
                s.Send(reply);
            });

            OnRole<Proto_C2S_Common_Exchange_cdkey>((s, r, m) =>
            {
                string code = (m.cdkey ?? "").Trim();
                List<Proto_p_mail_attachment_info> gifts;
                if (code.Length == 0) { Error(s, m, 1003); return; }
                if (!cdkeys.TryGetValue(code, out gifts)) { Error(s, m, 1002); return; }
                if (r.cdkeys.Contains(code)) { Error(s, m, 1013); return; }
                r.cdkeys.Add(code);
                SendMail(r, "兑换码", code, gifts);
                s.Send(new Proto_S2C_Common_Exchange_cdkey { result = 1 });
            });
            OnRole<Proto_C2S_Common_Sysmsg_brocast>((s, r, m) =>
            {
                foreach (Session o in Online())
                    o.Send(new Proto_S2C_Sysmsg_Brocast { msgPos = m.msgPos, msgId = m.msgId, strParam = new List<string>(m.strParam) });
            });
            OnRole<Proto_C2S_Common_Complaint>((s, r, m) =>
                Console.WriteLine("server: complaint " + m.type + " from " + r.name + ": " + m.title + " - " + m.content));
        }

        // A new role starts with its career's skills (skillRole_conf) at level 1, its tasks and full vigour time.
        partial void OnNewRole(Role r)
        {
            foreach (SkillRoleVo vo in Tables.Rows<SkillRoleVo>("skillRole_conf").Where(v => v.roleProto == r.proto))
                r.skills[vo.skillId] = 1;
            r.vigourTime = Now;
            r.day = Today;
            RefreshTasks(r);
        }

        /// <summary>Registers a handler for a packet of a session that has selected its role; the role's daily counters
        /// are renewed first.</summary>
        void OnRole<T>(Action<Session, Role, T> handler) where T : ProtoBase
        {
            On<T>((s, m) =>
            {
                if (s.role == null) return;
                Daily(s.role);
                handler(s, s.role, m);
            });
        }

        /// <summary>Renews a role's daily counters on its first packet (or gift) of a new day.</summary>
        void Daily(Role r)
        {
            if (r.day == Today) return;
            r.day = Today;
            r.vigourBuy = 0;
            NewSocialDay(r);
            NewTaskDay(r);
        }

        /// <summary>The login module's error answer, which the client turns into a tip.</summary>
        static void Error(Session s, ProtoBase request, int code)
        {
            s.Send(new Proto_S2C_Login_ServError { protoCode = request.m_ModId << 8 | request.m_MsgId, code = (ushort)code });
        }

        public Session SessionOf(int roleId)
        {
            return m_sessions.FirstOrDefault(o => o.role != null && o.role.id == roleId);
        }

        IEnumerable<Session> Online()
        {
            return m_sessions.Where(o => o.role != null).ToList();
        }

        // ---- money and experience ----

        public static int Money(Role r, int id)
        {
            switch (id)
            {
                case REAL_GOLD: return r.realGold;
                case DIAMOND: return r.bindGold;
                case GOLD: return r.gold;
                case HONOR_GOLD: return r.honorGold;
                case GUILD_GOLD: return r.guildGold;
                case VIGOUR: return r.vigour;
                case EXPR: return r.exp;
                default: return r.otherMoney.TryGetValue(id, out int v) ? v : 0;
            }
        }

        static void SetMoney(Role r, int id, int value)
        {
            switch (id)
            {
                case REAL_GOLD: r.realGold = value; break;
                case DIAMOND: r.bindGold = value; break;
                case GOLD: r.gold = value; break;
                case HONOR_GOLD: r.honorGold = value; break;
                case GUILD_GOLD: r.guildGold = value; break;
                case VIGOUR: r.vigour = value; break;
                default: r.otherMoney[id] = value; break;
            }
        }

        static void SendMoney(Session s, int id)
        {
            s.Send(new Proto_S2C_Role_MoneyUpdate { id = (sbyte)id, value = Money(s.role, id), op = 0 });
        }

        /// <summary>Takes an amount of one money, or nothing when the role has less.</summary>
        bool Pay(Session s, int id, int amount)
        {
            if (amount <= 0) return true;
            if (Money(s.role, id) < amount) return false;
            SetMoney(s.role, id, Money(s.role, id) - amount);
            SendMoney(s, id);
            return true;
        }

        /// <summary>Diamonds: the bound ones go first, then the bought ones (the client counts both as one purse).</summary>
        bool PayDiamonds(Session s, int amount)
        {
            Role r = s.role;
            if (r.bindGold + r.realGold < amount) return false;
            int bound = Math.Min(r.bindGold, amount);
            Pay(s, DIAMOND, bound);
            Pay(s, REAL_GOLD, amount - bound);
            return true;
        }

        /// <summary>Gives money, or experience for id 8.</summary>
        void Gain(Session s, int id, int amount)
        {
            if (amount <= 0) return;
            if (id == EXPR) { AddExp(s, amount); return; }
            SetMoney(s.role, id, Money(s.role, id) + amount);
            SendMoney(s, id);
        }

        /// <summary>Experience and levels by roleExpr_conf (lvexp to leave a level, vitGive on reaching one); without
        /// the table a level takes 100 experience times the level.</summary>
        void AddExp(Session s, int amount)
        {
            Role r = s.role;
            int oldLv = r.lv;
            r.exp += amount;
            List<RoleExpVo> rows = Tables.Rows<RoleExpVo>("roleExpr_conf");
            while (r.lv < sbyte.MaxValue)
            {
                RoleExpVo cur = rows.FirstOrDefault(v => v.lv == r.lv);
                RoleExpVo next = rows.FirstOrDefault(v => v.lv == r.lv + 1);
                int need = rows.Count > 0 ? (cur != null && next != null ? cur.lvexp : int.MaxValue) : 100 * r.lv;
                if (r.exp < need) break;
                r.exp -= need;
                r.lv++;
                if (next != null) r.vigour += next.vitGive;
            }
            s.Send(new Proto_S2C_Role_ExprChange { roleId = r.id, lv = r.lv, expr = r.exp });
            if (r.lv == oldLv) return;
            SendMoney(s, VIGOUR);
            SendAttrs(s);
            SendTaskChanges(s, RefreshTasks(r));
        }

        // ---- vigour ----

        static int VigourCeiling(Role r)
        {
            RoleExpVo vo = Tables.Find<RoleExpVo>("roleExpr_conf", v => v.lv == r.lv);
            return vo != null ? vo.vitCeiling : 100;  // plain ceiling without the table
        }

        static int VigourRecoverTime()
        {
            VigourRecovVo vo = Tables.Find<VigourRecovVo>("vigour_recover_conf", v => v.recovVit == 1);
            return vo != null && vo.recovTime > 0 ? vo.recovTime : 300;  // plain: a point each five minutes
        }

        /// <summary>Vigour grows a point each recover time up to the level's ceiling.</summary>
        void Regrow(Session s)
        {
            Role r = s.role;
            int step = VigourRecoverTime(), ceiling = VigourCeiling(r);
            if (r.vigour >= ceiling) { r.vigourTime = Now; return; }
            int points = (Now - r.vigourTime) / step;
            if (points <= 0) return;
            r.vigourTime += points * step;
            r.vigour = Math.Min(ceiling, r.vigour + points);
            SendMoney(s, VIGOUR);
        }

        void SendVigourInfo(Session s)
        {
            Role r = s.role;
            int left = r.vigour >= VigourCeiling(r) ? 0 : VigourRecoverTime() - (Now - r.vigourTime);
            s.Send(new Proto_S2C_Role_VigourInfo { vigourCountDown = (short)Math.Max(0, left), vigourBuyNum = (short)r.vigourBuy });
        }

        // ---- skills, titles ----

        static bool CanSkillUp(Role r, int skillId, int lv)
        {
            SkillVo cur = Tables.Find<SkillVo>("skill_conf", v => v.id == skillId && v.lv == lv);
            SkillRoleVo role = Tables.Find<SkillRoleVo>("skillRole_conf", v => v.roleProto == r.proto && v.skillId == skillId);
            return cur != null && role != null && role.canLvup == 1 && r.lv >= cur.rolelv && r.gold >= cur.needGold
                && Tables.Find<SkillVo>("skill_conf", v => v.id == skillId && v.lv == lv + 1) != null;
        }

        static List<int> Titles(Role r)
        {
            return Tables.Rows<NickVo>("nick_conf").Where(v => v.level <= r.lv && (v.role == 0 || v.role == r.proto)).Select(v => v.nickid).ToList();
        }

        // ---- what others see of a role ----

        static Proto_p_human_avatar_info Avatar(Role r)
        {
            RoleProtoVo vo = Tables.Find<RoleProtoVo>("roleProto_conf", v => v.protoId == r.proto);
            int weaponItem = Equip(r, 1009)?.protoId ?? vo?.equip109 ?? 0;
            Item item = Tables.Find<Item>("item_conf", i => i.protoId == weaponItem);
            WeaponVo weapon = item == null ? null : Tables.Find<WeaponVo>("weapon_conf", w => w.id == item.objId);
            FashionVo fashion = Tables.Find<FashionVo>("fashion_conf", f => f.fashionId == r.fashion && f.protoId == r.proto);
            return new Proto_p_human_avatar_info { head = (short)(vo?.head_avatarid ?? 0), body = (short)(fashion?.avatarId ?? vo?.body_avatarid ?? 0), gun = (short)(weapon?.prefabId ?? 0) };
        }

        static Proto_p_role_brief_info Brief(Role r)
        {
            return new Proto_p_role_brief_info { roleId = r.id, roleProto = r.proto, lv = r.lv, btscore = r.btscore, vipLv = r.vipLv, roleName = r.name };
        }

        // ---- attributes ----

        /// <summary>The role's fixed attributes (RoleConst ids): its career and level's roleAttr_conf row, the fashion worn
        /// (its fashion_conf fashionAtt for the career), plus each worn item's base, strengthening, gem, enchant and star
        /// attributes, counted as the client's item tips count them.</summary>
        static Dictionary<int, float> Attrs(Role r)
        {
            var attrs = new Dictionary<int, float>();
            RoleAttributeVo vo = Tables.Find<RoleAttributeVo>("roleAttr_conf", v => v.protoId == r.proto && v.lv == r.lv);
            if (vo != null)
            {
                attrs[RoleConst.ATTR_MAXHP] = vo.maxhp;
                attrs[RoleConst.ATTR_HP] = vo.maxhp;
                attrs[RoleConst.ATTR_ATT] = vo.att;
                attrs[RoleConst.ATTR_DEF] = vo.def;
                attrs[RoleConst.ATTR_CRIT] = vo.crit / 10000f;  // the table counts crit per 10000, the client as a fraction (RoleModel shows it times 10000)
                attrs[RoleConst.ATTR_SPEED] = vo.speed;
            }
            FashionVo fashion = Tables.Find<FashionVo>("fashion_conf", f => f.fashionId == r.fashion && f.protoId == r.proto);
            foreach (var a in Tables.Pairs(fashion?.fashionAtt))
                attrs[a.Key] = (attrs.TryGetValue(a.Key, out float v) ? v : 0) + a.Value;
            foreach (Proto_detailItemInfo item in r.equips)
                foreach (var a in ItemAttrs(item))
                    attrs[a.Key] = (attrs.TryGetValue(a.Key, out float v) ? v : 0) + a.Value;
            return attrs;
        }

        static Dictionary<int, float> ItemAttrs(Proto_detailItemInfo item)
        {
            var attrs = new Dictionary<int, float>();
            void Add(int id, float val) => attrs[id] = (attrs.TryGetValue(id, out float v) ? v : 0) + val;
            Item vo = ItemVo(item.protoId);
            if (vo == null) return attrs;
            Dictionary<int, float> baseAttrs = AttrText(vo.baseAttr);
            foreach (var a in baseAttrs) Add(a.Key, a.Value);
            ItemStrenVo stren = item.slv > 0 ? Tables.Find<ItemStrenVo>("itemStrenNew_conf", v => v.UlvQalSlv == vo.useLv + "_" + vo.quality + "_" + item.slv) : null;
            if (stren != null)
                foreach (var a in baseAttrs) Add(a.Key, a.Value * stren.attr_ratio);
            foreach (int gem in new[] { item.slot1, item.slot2, item.slot3, item.slot4, item.slot5 })
                if (gem > 0 && ItemVo(gem) != null)
                    foreach (var a in AttrText(ItemVo(gem).baseAttr)) Add(a.Key, a.Value);
            foreach (Proto_attr a in item.enchantAttr) Add(a.id, a.val);
            ItemStarVo star = item.star > 0 ? Tables.Find<ItemStarVo>("itemStar_conf", v => v.itemLv == vo.useLv && v.quality == vo.quality && v.star == item.star) : null;
            if (star != null)
                foreach (var a in Tables.Pairs(star.attr)) Add(a.Key, a.Value);
            return attrs;
        }

        /// <summary>An attribute text "id,value|id,value" (the first two numbers of each part).</summary>
        static Dictionary<int, float> AttrText(string text)
        {
            var attrs = new Dictionary<int, float>();
            if (string.IsNullOrEmpty(text)) return attrs;
            foreach (string part in text.Split('|'))
            {
                float[] n = Tables.Numbers(part);
                if (n.Length >= 2) attrs[(int)n[0]] = (attrs.TryGetValue((int)n[0], out float v) ? v : 0) + n[1];
            }
            return attrs;
        }

        /// <summary>Battle score: each attribute times its attrFactor_conf factor (the sum of the values without the table).</summary>
        static int Btscore(Dictionary<int, float> attrs)
        {
            List<RoleAttrFactorVo> factors = Tables.Rows<RoleAttrFactorVo>("attrFactor_conf");
            double sum = 0;
            foreach (var a in attrs)
            {
                if (a.Key == 2) continue;  // the current hp counts through the maximum
                RoleAttrFactorVo f = factors.FirstOrDefault(v => v.attrid == a.Key);
                sum += factors.Count > 0 ? (f != null ? f.attrval * a.Value : 0) : a.Value;
            }
            return (int)Math.Floor(sum);
        }

        /// <summary>The role's attributes and battle score (sent after anything worn changes).</summary>
        void SendAttrs(Session s)
        {
            Dictionary<int, float> attrs = Attrs(s.role);
            s.role.btscore = Btscore(attrs);
            var notice = new Proto_S2C_Role_AttrNotice { btscore = s.role.btscore };
            notice.attrChange.AddRange(attrs.Select(a => new Proto_attr { id = (sbyte)a.Key, val = a.Value }));
            s.Send(notice);
        }
    }
}
