/// <summary>
/// Table effects; EffectHelper pools the first eight.
/// </summary>
public enum EffectNameIndex
{
    Chi = 0,
    Peng,
    Gang,
    Hu,
    CurrPai,
    Huang,
    Fangpao,
    Zimo,
    None,
}
