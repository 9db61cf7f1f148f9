/*
 * Serializable scene reward config keyed by sceneId: award strings S to D, three star-condition
 * strings and a pass description.
 */
using System;

[Serializable]
public class SceneAwardVo : IConfig<int>
{
    public int sceneId;
    public string awardS;
    public string awardA;
    public string awardB;
    public string awardC;
    public string awardD;
    public string starCond1;
    public string starCond2;
    public string starCond3;
    public string passDesc;
    public int GetKey()
    {
        return sceneId;
    }
}
