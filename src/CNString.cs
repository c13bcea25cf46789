using System;

/// <summary>
/// The game's texts, read from game/gameString.xml by GameString.Init.
/// </summary>
[Serializable]
public class CNString
{
    public string Beiqiang_gang;
    public string Dan_fei;
    public string Gang_kai;
    public string Gang_qianheji;
    public string Hu_BeiQiangGang;
    public string Hu_DiHu;
    public string Hu_DuoXiang;
    public string Hu_GangPao;
    public string Hu_HaiDiLao;
    public string Hu_JiangDuiZi;
    public string Hu_JiangQiDui;
    public string Hu_JiangYiSe;
    public string Hu_LongQiDui;
    public string Hu_PengPengHu;
    public string Hu_PiHu;
    public string Hu_QiDui;
    public string Hu_QiangGang;
    public string Hu_QingDuiZi;
    public string Hu_QingLongQiDui;
    public string Hu_QingQiDui;
    public string Hu_QingYiSe;
    public string Hu_QuanDaiYao;
    public string Hu_Sanlong;
    public string Hu_Shuanglong;
    public string Hu_TianHu;
    public string Hu_YaoJiuQiDui;
    public string Men_qin;
    public string Menqindanfei;
    public string Sf_bei;
    public string Sf_djjb;
    public string Sf_fan;
    public string Sf_gangqian;
    public string Sf_heji;
    public string Sf_mai;
    public string Sf_piaofen;
    public string Sf_sfjs;
    public string Sf_zimo;
    public string sf_daigen;
    public string sf_dianpao;
    public string sf_gangkai;
    public string sf_gangpao;
}
