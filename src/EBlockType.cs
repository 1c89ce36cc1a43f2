/// <summary>
/// Kinds of block, used to select block effects and scoring.
/// </summary>
public enum EBlockType {
    SIMPLE,
    LIFE,
    STRONG,
    SLOW_BALL,
    TWO_BALLS,
    STRETCH_PADDLE,
    SHRINK_PADDLE,
    SHOOT_GUNS,
    FORCEFIELD,
    BOMB,
}
