/// <summary>
/// 兵种类型, compared with MonsterInfo.Type (a float) by Idle, Run, Attack, Death and ParticleManager.
/// </summary>
public enum Type
{
    None = 0,
    Healer = 1,
    Ranged = 2,
    Melee = 3,
    Artillery = 4,
    Special = 5,
    Boss = 6
}
