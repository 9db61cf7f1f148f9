public class CarrierVo : IConfig<int>
{
    public int id;
    public string name;
    public int skillId;
    public int modelId;
    public int iconId;
    public string headIcon;
    public string attIcon;
    public string camera;
    public float speed;
    public float range;
    public float maxhp;
    public float att;
    public float def;
    public float maxhpFactor;
    public float attFactor;
    public float defFactor;
    public int effect;

    // The carrier the main role drives now; its skill is the role's carrier skill.
    public static int const_monster_self_id { get { return EntityMainRole.Instance.CarrierId; } }
    public int GetKey()
    {
        return this.id;
    }
}
