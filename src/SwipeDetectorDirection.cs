public static class SwipeDetectorDirection
{
    public const string NONE = "none";
    public const string LEFT = "left";
    public const string RIGHT = "right";
    public const string UP = "up";
    public const string DOWN = "down";
}
