/*
 * Holds the tower type constants and loads the carrier and guard tower tables into two
 * dictionaries keyed by protoId, both starting as null. Each Parse method fills one dictionary,
 * and the getters look up one row by id through GetValue.
 */
using System.Collections.Generic;

public class Tower5v5TowerType
{
    public const int Base = 1;      //补给物资塔
    public const int Guard = 2;     //防御塔
}

public class Tower5v5Model : BaseModel
{
    private Dictionary<int, Tower5v5CarrierTowerVo> _dictCarrierTowers = null;
    private Dictionary<int, Tower5v5GuardTowerVo> _dictGuardTowers = null;

    public Tower5v5Model()
    {
    }

    public void ParseCarrierTowerCfg(string tableName, string errorTips)
    {
        // Each call replaces the whole dictionary with a freshly read table.
        _dictCarrierTowers = TextReader.ReadConfigs<int, Tower5v5CarrierTowerVo>(tableName, errorTips);
    }

    public void ParseGuardTowerCfg(string tableName, string errorTips)
    {
        _dictGuardTowers = TextReader.ReadConfigs<int, Tower5v5GuardTowerVo>(tableName, errorTips);
    }

    public Tower5v5CarrierTowerVo GetCarrierTowerVo(int id)
    {
        return _dictCarrierTowers.GetValue(id);
    }

    public Tower5v5GuardTowerVo GetGuardTowerVo(int id)
    {
        return _dictGuardTowers.GetValue(id);
    }
}
