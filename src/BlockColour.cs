/// <summary>
/// Five colours a block or queued block can have.
/// </summary>
public enum BlockColour {
    Blue,
    Red,
    Purple,
    Yellow,
    Green
}
