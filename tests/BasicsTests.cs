using System.Reflection;
using UnityEngine;
using Xunit;

// The classes that need only the engine stand-in, as a scene would hold them; the camera in the scene.
public class BasicsTests
{
    /// <summary>
    /// SetParent with worldPositionStays false keeps the new object's local position, rotation and
    /// scale at their defaults under the parent. The added component is returned so that callers
    /// can wire it or drive it.
    /// </summary>
    static T Add<T>(string name, Transform parent = null) where T : Component, new()
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }

    [Fact]
    public void StringsComeFromTheShippedResource()
    {
        FrameLoop.Reset(typeof(GameString).Assembly);
        GameString.Init();
        // GetFields returns only public fields; every one of them must hold a non-empty string,
        // and the field's name is the failure message so that a missing entry is easy to find.
        foreach (FieldInfo f in typeof(CNString).GetFields())
            Assert.False(string.IsNullOrEmpty((string)f.GetValue(GameString.cnString)), f.Name);
        Assert.Equal("天胡", GameString.cnString.Hu_TianHu);
        // The expected text starts with a space, so the shipped format string sf_daigen holds that
        // space before the {0} count.
        Assert.Equal(" 带2根", string.Format(GameString.cnString.sf_daigen, 2));
    }

    /// <summary>
    /// Each row passes two hu-type bit masks to Init with a third argument of 0, then expects the
    /// joined hand name and the total fan, zongfanshu.
    /// </summary>
    [Theory]
    [InlineData(0x4L, 0x40020001L, "清对 带2根 自摸", 8)]  // pengpenghu + qingyise, two gen, self-drawn
    [InlineData(0x80L, 0x100000L, "双龙七对", 16)]          // seven pairs with two long
    [InlineData(0x80L, 0x8000L, "天胡 七对", 16)]           // tian hu multiplies: (0+4)*4
    [InlineData(0x4L, 0x400000L, "将对", 8)]               // jiang-yi-se pengpenghu
    public void HandNamesAndFan(long hutype0, long hutype1, string name, int fan)
    {
        FrameLoop.Reset(typeof(GameString).Assembly);
        GameString.Init();
        GameHuRet ret = new GameHuRet();
        ret.Init(hutype0, hutype1, 0);
        Assert.Equal(name, ret.GetHuName());
        Assert.Equal(fan, ret.zongfanshu);
    }

    [Fact]
    public void SettlementRowsForWinnerAndRobbedKong()
    {
        FrameLoop.Reset(typeof(GameString).Assembly);
        GameString.Init();
        SuanfenRet sf = new SuanfenRet();
        sf.hujiabianhao = 0;                  // I win
        sf.yinqianfenshu[0] = 30;
        sf.gangyingfenshu[0] = 5;
        sf.userpaiinfo[2] = 2;
        sf.shuqianfenshu[2] = -30;
        sf.gangshufenshu[2] = -5;
        sf.Init(1, 2, "16");  // menqing, robbing a kong
        // Copies the eight columns of row i of the two-dimensional shuju table, so that a whole
        // row can be compared in one Assert.
        string[] Row(int i) { string[] r = new string[8]; for (int c = 0; c < 8; c++) r[c] = sf.shuju[i, c]; return r; }
        // Row 0 is the winner's row. It holds the hand label and its multiplier, the win kind, the
        // fan text given to Init, the +30 win and the +5 kong total.
        Assert.Equal(new[] { "门清", "x2", "抢杠胡", "", "16", "+30", "杠钱合计", "+5" }, Row(0));
        Assert.True(sf.isqianggang && !sf.isgangshangkai);     // my win is flagged as a robbed kong
        // Row 2 is the seat that lost 30 and 5. It carries the robbed-kong label and the negative
        // sums, and the winner-only columns are left blank.
        Assert.Equal(new[] { "", "", "被抢杠", "", "", "-30", "杠钱合计", "-5" }, Row(2));
    }

    [Fact]
    public void FpsLabelAfterFrames()
    {
        FrameLoop.Reset(typeof(GameString).Assembly);
        Add<VelnetraShowFps>("fps");
        // 26 frames of 0.02 s give 0.52 s of simulated time at a steady 1 / 0.02 = 50 frames per
        // second, so a label reading 50.00 is expected.
        for (int i = 0; i < 26; i++) FrameLoop.Frame(0.02f);
        Assert.Contains("50.00", GUI.Labels);
    }

    [Theory]
    [InlineData(800, 600, 1.94f, 1.7f)]  // 4:3 (height 600 counts as width 640)
    [InlineData(854, 480, 1.55f, 1.3f)]  // 16:9
    public void CameraFitsTheScreenAndKeepsItThroughTheDealAndAZoom(int w, int h, float y, float size)
    {
        // The screen size is only set while the scene is built and dealt. Finally puts the
        // defaults back before time runs, even when Build throws, so other tests see 1280 by 720.
        int w0 = Screen.width, h0 = Screen.height;
        Screen.width = w;
        Screen.height = h;
        try
        {
            Tests.Scene.Build();
            Tests.Scene.Deal(0, 10, 10, 10, 11, 12, 13, 19, 20, 21, 28, 28, 30, 31);
        }
        finally { Screen.width = w0; Screen.height = h0; }
        // Seven seconds lets the deal finish. The camera is then compared with the fitted spot
        // through Vector3.Equals, which allows a squared distance of up to 1e-10.
        FrameLoop.Run(7f);
        Camera cam = SceneBuilder.Roots[2].GetComponentsInChildren<Camera>()[0];
        Vector3 fitted = new Vector3(0f, y, -5f);
        Assert.Equal(fitted, cam.transform.position);
        Assert.Equal(size, cam.orthographicSize, 3);
        GameRun.Self.G_Fanlaizi(12, new System.Collections.Generic.List<byte> { 13 }, new System.Collections.Generic.List<byte> { 12 });
        FrameLoop.Run(1.5f);                                // zoomed on the turned tile
        Vector3 tile = GameRun.Self.GetComponent<DeskPai>().LaiziPi.transform.position;
        // Halfway through the zoom, the camera should sit 60% of the way from the fitted spot to
        // the turned tile. Two more seconds bring it back to the fitted spot.
        Assert.Equal(Vector3.Lerp(fitted, tile, 0.6f), cam.transform.position);
        FrameLoop.Run(2f);
        Assert.Equal(fitted, cam.transform.position);
    }

    [Fact]
    public void FenItemRisesThenHides()
    {
        FrameLoop.Reset(typeof(GameString).Assembly);
        FrameLoop.BeginScene();
        uiFenItem item = Add<uiFenItem>("fen");
        UILabel lb = Add<UILabel>("txt", item.transform);
        // The label is set into the item's lbTxt field by name. This happens between BeginScene
        // and EndScene, so that it is in place before the item starts up.
        SceneBuilder.Wire(item, "lbTxt", lb);
        FrameLoop.EndScene();
        item.Show("+20");
        // After 1.5 s the item is still shown and its label is part way up; after 3.1 s in all,
        // the item is hidden, the label is at y 100, and the text it was given is kept.
        FrameLoop.Run(1.5f);
        Assert.True(item.gameObject.activeSelf);
        Assert.InRange(lb.transform.localPosition.y, 1f, 99f);
        FrameLoop.Run(1.6f);
        Assert.False(item.gameObject.activeSelf);
        Assert.Equal(100f, lb.transform.localPosition.y, 3);
        Assert.Equal("+20", lb.text);
    }
}
