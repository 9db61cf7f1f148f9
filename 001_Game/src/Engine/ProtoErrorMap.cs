namespace Engine
{
    using System.Collections.Generic;

    public class ProtoErrorMap : Singleton<ProtoErrorMap>
    {
        private Dictionary<int, string> m_DicErrorMsg = new Dictionary<int, string>();

        public ProtoErrorMap()
        {
            m_DicErrorMsg[1] = "系统错误";//	系统错误
            m_DicErrorMsg[101] = "数据库错误";//	数据库错误
            m_DicErrorMsg[102] = "帐号名太长或短";//	帐号名太长或短
            m_DicErrorMsg[103] = "帐号不存在";//	帐号不存在
            m_DicErrorMsg[104] = "角色名不合法";//	角色名不合法
            m_DicErrorMsg[105] = "帐号被临时锁定，请稍候登陆";//	帐号被临时锁定，请稍候登陆
            m_DicErrorMsg[106] = "角色名被使用";//	角色名被使用
            m_DicErrorMsg[107] = "帐号id生成出错";//	帐号id生成出错
            m_DicErrorMsg[108] = "服务器角色创建数量到达上限";//	服务器角色创建数量到达上限
            m_DicErrorMsg[109] = "帐号创建错误";//	帐号创建错误
            m_DicErrorMsg[110] = "未知协议";//	未知协议
            m_DicErrorMsg[111] = "系统错误";//	系统错误
            m_DicErrorMsg[112] = "创建角色数量超过上限";//	创建角色数量超过上限
            m_DicErrorMsg[113] = "角色等级不足";//	角色等级不足
            m_DicErrorMsg[114] = "角色等级限制";//	角色等级限制
            m_DicErrorMsg[115] = "帐号已在别处登录，请重新登录";//	帐号已在别处登录，请重新登录
            m_DicErrorMsg[116] = "跳转过于频繁";//	跳转过于频繁
            m_DicErrorMsg[117] = "登陆检测失败";//	登陆检测失败
            m_DicErrorMsg[118] = "封号中";//	封号中
            m_DicErrorMsg[119] = "禁言中";//	禁言中
            m_DicErrorMsg[120] = "不在开放时间";//	不在开放时间
            m_DicErrorMsg[121] = "用户状态不允许|用户战斗中或等待进入战斗";//	用户状态不允许|用户战斗中或等待进入战斗
            m_DicErrorMsg[122] = "该玩家已下线";//	该玩家已下线
            m_DicErrorMsg[123] = "体力充沛, 无需购买";//	体力充沛, 无需购买
            m_DicErrorMsg[124] = "体力购买次数不足";//	体力购买次数不足
            m_DicErrorMsg[125] = "体力购买钻石不足";//	体力购买钻石不足
            m_DicErrorMsg[126] = "钻石不足";//	钻石不足
            m_DicErrorMsg[127] = "不是可以领取体力的时间";//	不是可以领取体力的时间
            m_DicErrorMsg[128] = "已经领取过体力";//	已经领取过体力
            m_DicErrorMsg[129] = "重复选角,请重新登录";//	重复选角,请重新登录
            m_DicErrorMsg[130] = "您的账号已在其它地方登录";//	您的账号已在其它地方登录
            m_DicErrorMsg[131] = "您的账号已被服务器踢出";//	您的账号已被服务器踢出
            m_DicErrorMsg[150] = "邮件不存在";//	邮件不存在
            m_DicErrorMsg[151] = "邮件已读";//	邮件已读
            m_DicErrorMsg[152] = "邮件已领取";//	邮件已领取
            m_DicErrorMsg[221] = "任务id不存在";//	任务id不存在
            m_DicErrorMsg[222] = "任务条件未达成";//	任务条件未达成
            m_DicErrorMsg[223] = "任务不能放弃";//	任务不能放弃
            m_DicErrorMsg[224] = "没有达成任务完成条件";//	没有达成任务完成条件
            m_DicErrorMsg[226] = "没有达成任务领取条件";//	没有达成任务领取条件
            m_DicErrorMsg[227] = "该任务不在进行中";//	该任务不在进行中
            m_DicErrorMsg[250] = "声音id不存在";//	声音id不存在
            m_DicErrorMsg[251] = "消息长度超过限制";//	消息长度超过限制
            m_DicErrorMsg[270] = "背包格子不足";//	背包格子不足
            m_DicErrorMsg[271] = "物品不存在";//	物品不存在
            m_DicErrorMsg[272] = "职业不符合";//	职业不符合
            m_DicErrorMsg[273] = "宠物装备";//	宠物装备
            m_DicErrorMsg[274] = "合成配方不存在";//	合成配方不存在
            m_DicErrorMsg[275] = "超过最大物品堆叠";//	超过最大物品堆叠
            m_DicErrorMsg[276] = "合成材料不足";//	合成材料不足
            m_DicErrorMsg[277] = "强化配置不存在";//	强化配置不存在
            m_DicErrorMsg[278] = "到达强化等级上限";//	到达强化等级上限
            m_DicErrorMsg[279] = "升级芯片不足";//	升级芯片不足
            m_DicErrorMsg[280] = "宝石镶嵌成功";//	宝石镶嵌成功
            m_DicErrorMsg[281] = "宝石卸载成功";//	宝石卸载成功
            m_DicErrorMsg[282] = "宝石镶嵌位置错误";//	宝石镶嵌位置错误
            m_DicErrorMsg[283] = "物品堆叠错误";//	物品堆叠错误
            m_DicErrorMsg[284] = "宝石类型冲突";//	宝石类型冲突
            m_DicErrorMsg[285] = "装备等级不足";//	装备等级不足
            m_DicErrorMsg[286] = "物品不是装备";//	物品不是装备
            m_DicErrorMsg[287] = "物品品质不符合";//	物品品质不符合
            m_DicErrorMsg[288] = "超出物品最大升星";//	超出物品最大升星
            m_DicErrorMsg[289] = "不能分解枪械";//	不能分解枪械
            m_DicErrorMsg[290] = "升星材料不足";//	升星材料不足
            m_DicErrorMsg[291] = "合成失败";//	合成失败
            m_DicErrorMsg[292] = "物品已绑定玩家";//	物品已绑定玩家
            m_DicErrorMsg[293] = "玩家等级不足";//	玩家等级不足
            m_DicErrorMsg[294] = "开孔位置错误";//	开孔位置错误
            m_DicErrorMsg[295] = "开孔配置不存在";//	开孔配置不存在
            m_DicErrorMsg[296] = "开孔配置不存在";//	开孔配置不存在
            m_DicErrorMsg[297] = "已开孔";//	已开孔
            m_DicErrorMsg[298] = "开孔成功";//	开孔成功
            m_DicErrorMsg[299] = "请先开孔";//	请先开孔
            m_DicErrorMsg[300] = "兑换材料不足";//	兑换材料不足
            m_DicErrorMsg[301] = "洗练数据异常";//	洗练数据异常
            m_DicErrorMsg[302] = "能量粉尘不足";//	能量粉尘不足
            m_DicErrorMsg[303] = "背包数据异常";//	背包数据异常
            m_DicErrorMsg[304] = "装备不能拆卸";//	装备不能拆卸
            m_DicErrorMsg[305] = "已拥有该时装";//	已拥有该时装
            m_DicErrorMsg[400] = "货币不足";//	货币不足
            m_DicErrorMsg[401] = "金币不足";//	金币不足
            m_DicErrorMsg[402] = "绑定钻石不足";//	绑定钻石不足
            m_DicErrorMsg[403] = "体力不足";//	体力不足
            m_DicErrorMsg[404] = "充值货币不足";//	充值货币不足


            m_DicErrorMsg[501] = "没有足够的复活次数";//	没有足够的复活次数
            m_DicErrorMsg[502] = "翻牌次数不足";//	     翻牌次数不足
            m_DicErrorMsg[503] = "PVP玩法不存在";//	     PVP玩法不存在
            m_DicErrorMsg[504] = "战斗结果已结算";//	     战斗结果已结算
            m_DicErrorMsg[505] = "只能在城镇中报名";//	只能在城镇中报名
            m_DicErrorMsg[506] = "只能在城镇中进入副本";//	只能在城镇中进入副本
            m_DicErrorMsg[507] = "没有完成前置任务或前置进程不能进入该副本";//	没有完成前置任务或前置进程不能进入该副本
            m_DicErrorMsg[508] = "不是单人副本类型";//	不是单人副本类型
            m_DicErrorMsg[509] = "挑战次数不足";//	挑战次数不足
            m_DicErrorMsg[510] = "未达到章节开启等级";//	未达到章节开启等级
            m_DicErrorMsg[511] = "未到开启时间";//	未到开启时间
            m_DicErrorMsg[512] = "副本不存在";//	副本不存在
            m_DicErrorMsg[513] = "副本未通关";//	副本未通关
            m_DicErrorMsg[514] = "无需次数限制";//	无需次数限制
            m_DicErrorMsg[515] = "有挑战次数无需购买";//	有挑战次数无需购买
            m_DicErrorMsg[516] = "无法购买挑战次数";//	无法购买挑战次数
            m_DicErrorMsg[517] = "购买次数已达今日上限";//	购买次数已达今日上限
            m_DicErrorMsg[518] = "章节不存在";//	章节不存在
            m_DicErrorMsg[519] = "章节无奖励";//	章节无奖励
            m_DicErrorMsg[520] = "章节评级未达到要求";//	章节评级未达到要求
            m_DicErrorMsg[521] = "章节奖励已领";//	章节奖励已领
            m_DicErrorMsg[522] = "仲裁不符";//	仲裁不符
            m_DicErrorMsg[523] = "不处于城镇中";//	不处于城镇中
            m_DicErrorMsg[524] = "不处于副本中";//	不处于副本中
            m_DicErrorMsg[525] = "提请不符";//	提请不符
            m_DicErrorMsg[526] = "1v1玩家不存在";//	1v1玩家不存在

            m_DicErrorMsg[601] = "已加入公会";//  已加入公会
            m_DicErrorMsg[602] = "公会名存在";//	公会名存在
            m_DicErrorMsg[603] = "公会权限不足";//	公会权限不足
            m_DicErrorMsg[604] = "公会Id不存在";//	公会Id不存在
            m_DicErrorMsg[605] = "用户不在公会";//	用户不在公会
            m_DicErrorMsg[606] = "会长不能退出公会";//	会长不能退出公会
            m_DicErrorMsg[607] = "用户没有公会";//	用户没有公会
            m_DicErrorMsg[608] = "公会名不能为空";//	公会名不能为空
            m_DicErrorMsg[609] = "公会副会长数量限制";//	公会副会长数量限制
            m_DicErrorMsg[610] = "公会跑环本轮未完成";//	公会跑环本轮未完成
            m_DicErrorMsg[611] = "公会跑环已达到最大轮"; //公会跑环已达到最大轮
            m_DicErrorMsg[612] = "公会等级不足";  //公会等级不足
            m_DicErrorMsg[613] = "公会人数达到最大";  //公会人数达到最大
            m_DicErrorMsg[614] = "公会名称不合法";  //公会名称不合法
            m_DicErrorMsg[615] = "公会捐献次数限制";  //公会捐献次数限制
            m_DicErrorMsg[616] = "一键申请正在冷却中";
            m_DicErrorMsg[617] = "邀请失效";  //邀请失效
            m_DicErrorMsg[618] = "公会捐献已达今日上限";  //公会捐献已达今日上限
            m_DicErrorMsg[619] = "道具无法捐献";  //道具无法捐献
            m_DicErrorMsg[620] = "道具数量不足";  //道具数量不足
            m_DicErrorMsg[621] = "捐献道具重复";  //捐献道具重复

            m_DicErrorMsg[651] = "没有队伍";//	没有队伍
            m_DicErrorMsg[652] = "队伍Id已解散或不存在";//	队伍Id已解散或不存在
            m_DicErrorMsg[653] = "队员拒绝进入";//	队员拒绝进入
            m_DicErrorMsg[654] = "已有队伍";//	已有队伍
            m_DicErrorMsg[655] = "队伍人数不足";//	队伍人数不足
            m_DicErrorMsg[656] = "队伍人数已满";//	队伍人数已满
            m_DicErrorMsg[657] = "你不是队长";//	你不是队长
            m_DicErrorMsg[658] = "未选择场景";//	未选择场景
            m_DicErrorMsg[659] = "请求过期";//	请求过期
            m_DicErrorMsg[660] = "队伍正在等待其他玩家响应/或PVP匹配 无法进入副本";
            m_DicErrorMsg[661] = "玩家不在队伍中";//	玩家不在队伍中
            m_DicErrorMsg[662] = "玩家离线";//	玩家离线
            m_DicErrorMsg[663] = "该地图不允许组队";
            m_DicErrorMsg[664] = "组队闯关次数已满";
            m_DicErrorMsg[665] = "场景未开放";

            m_DicErrorMsg[701] = "超出最大寄售数量限制";//	超出最大寄售数量限制
            m_DicErrorMsg[702] = "该物品不存在"; //	该物品不存在
            m_DicErrorMsg[703] = "物品价格不合法";//	物品价格不合法
            m_DicErrorMsg[704] = "物品数量不足";//	物品数量不足

            m_DicErrorMsg[751] = "任务未完成";//	任务未完成
            m_DicErrorMsg[752] = "任务奖励已领取";//	任务奖励已领取
            m_DicErrorMsg[753] = "任务不存在";//	任务不存在
            m_DicErrorMsg[754] = "活跃度不足";//	活跃度不足
            m_DicErrorMsg[755] = "活跃奖励已领取";

            m_DicErrorMsg[801] = "技能不存在";//	技能不存在

            m_DicErrorMsg[901] = "今天已签到过";//	今天已签到过
            m_DicErrorMsg[902] = "奖励已领取过";//	奖励已领取过
            m_DicErrorMsg[903] = "累计登陆天数不足,不能领取"; //累计登陆天数不足,不能领取
            m_DicErrorMsg[904] = "没有该累计天数的奖励"; //没有该累计天数的奖励
            m_DicErrorMsg[905] = "累计天数不足";  //累计天数不足

            m_DicErrorMsg[951] = "爬塔关卡不存在";
            m_DicErrorMsg[952] = "玩家等级不足";
            m_DicErrorMsg[953] = "无重置次数";
            m_DicErrorMsg[954] = "无挑战次数";
            m_DicErrorMsg[955] = "已通关";
            m_DicErrorMsg[956] = "非爬塔关卡";

            m_DicErrorMsg[1001] = "验证失败";//	验证失败
            m_DicErrorMsg[1002] = "激活码不存在";//	激活码不存在
            m_DicErrorMsg[1003] = "验证参数缺失";//	验证参数缺失
            m_DicErrorMsg[1004] = "礼包物品未设置";//	礼包物品未设置
            m_DicErrorMsg[1005] = "兑换失败";//	兑换失败
            m_DicErrorMsg[1006] = "系统错误";//	系统错误
            m_DicErrorMsg[1007] = "该激活码已作废";//	该激活码已作废
            m_DicErrorMsg[1008] = "该激活码已过期";//	该激活码已过期
            m_DicErrorMsg[1009] = "该激活码已被兑换";//	该激活码已被兑换
            m_DicErrorMsg[1010] = "该激活码已被锁定";//	该激活码已被锁定
            m_DicErrorMsg[1011] = "该激活码不可在本服使用";//	该激活码不可在本服使用
            m_DicErrorMsg[1012] = "该激活码不可在本大区使用";//	该激活码不可在本大区使用
            m_DicErrorMsg[1013] = "该类礼包每个账号只能兑换一次";//	该类礼包每个账号只能兑换一次

            m_DicErrorMsg[1051] = "已达兑换上限"; //已达兑换上限
            m_DicErrorMsg[1052] = "物品已经兑换过"; //物品已经兑换过
            m_DicErrorMsg[1053] = "钻石不足"; //钻石不足
            m_DicErrorMsg[1054] = "开启条件未达成"; //开启条件未达成
            m_DicErrorMsg[1055] = "水晶不足"; //水晶不足
            m_DicErrorMsg[1056] = "工会贡献度不足"; //工会贡献度不足
            m_DicErrorMsg[1057] = "pvp兑换货币不足"; //pvp兑换货币不足

            m_DicErrorMsg[1101] = "奖励已领取";//	奖励已领取       
            m_DicErrorMsg[1102] = "竞技场数据异常";//	竞技场数据异常
            m_DicErrorMsg[1103] = "挑战卷不足";//	挑战卷不足
            m_DicErrorMsg[1104] = "竞技场挑战次数不足";//	竞技场挑战次数不足
            m_DicErrorMsg[1105] = "请先消除竞技场cd时间";//	请先消除竞技场cd时间

            m_DicErrorMsg[1151] = "基因已经全部改造完成"; //	基因已经全部改造完成
            m_DicErrorMsg[1152] = "等级不够"; //	等级不够
            m_DicErrorMsg[1153] = "基因点不够"; //	基因点不够

            m_DicErrorMsg[1201] = "成员不能乱进入地图";//	成员不能乱进入地图

            m_DicErrorMsg[1251] = "超过购买数量";
            m_DicErrorMsg[1252] = "配置不存在";
            m_DicErrorMsg[1253] = "需求等级不足";
            m_DicErrorMsg[1254] = "数据异常";

            m_DicErrorMsg[1301] = "称号已在使用中";
            m_DicErrorMsg[1302] = "称号未获得";

            m_DicErrorMsg[1351] = "挑战次数已满"; //	挑战次数已满
            m_DicErrorMsg[1352] = "当前处于组队状态"; //	当前处于组队状态

            m_DicErrorMsg[1400] = "玩家不存在";//	玩家不存在
            m_DicErrorMsg[1401] = "好友数量已达上限";//	好友数量已达上限
            m_DicErrorMsg[1402] = "对方好友数量已达上限";//	对方好友数量已达上限
            m_DicErrorMsg[1403] = "对方已在好友列表中";//	对方已在好友列表中    
            m_DicErrorMsg[1404] = "精力领取次数已达上限";//	精力领取次数已达上限    
            m_DicErrorMsg[1405] = "对方没有赠送体力";//	对方没有赠送体力    
            m_DicErrorMsg[1406] = "已领取过体力";//	已领取过体力    
            m_DicErrorMsg[1407] = "已赠送过体力";//	已赠送过体力    
            m_DicErrorMsg[1408] = "对方不是好友";//	对方不是好友    
            m_DicErrorMsg[1409] = "已发送过邀请";//	已发送过邀请    
            m_DicErrorMsg[1410] = "对方没邀请你";//	对方没邀请你    
            m_DicErrorMsg[1411] = "不能添加自己";//	不能加自己    
            m_DicErrorMsg[1412] = "已经是好友了";//	已经是好友了   
            m_DicErrorMsg[1413] = "好友内部错误1";//	好友内部错误1  
            m_DicErrorMsg[1414] = "好友内部错误2";//	好友内部错误2     

            m_DicErrorMsg[1451] = "爬塔关卡不存在";
            m_DicErrorMsg[1452] = "玩家等级不足";
            m_DicErrorMsg[1453] = "无重置次数";
            m_DicErrorMsg[1454] = "无挑战次数";
            m_DicErrorMsg[1455] = "已通关";
            m_DicErrorMsg[1456] = "非爬塔关卡";
        }

        public string GetErrorMsg(int iErrorCode)
        {
            string sErrorMsg;
            m_DicErrorMsg.TryGetValue(iErrorCode, out sErrorMsg);
            if (sErrorMsg == null)
            {
                sErrorMsg = "Error from server, code = " + iErrorCode;
            }
            return sErrorMsg;
        }
    }
}
