/// <summary>
/// A tile's pointer event: way 0 click, 1 hover in, 2 hover out.
/// </summary>
public delegate void MjClick(Majiang val, int way);
