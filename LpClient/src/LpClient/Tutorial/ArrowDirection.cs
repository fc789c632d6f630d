namespace LpClient.Tutorial
{
    /// <summary>
    /// Where the tutorial arrow points. TutorialArrow turns the arrow 45 degrees counter-clockwise
    /// per value from the first, so the order goes round the compass from the unrotated arrow,
    /// which points down.
    /// </summary>
    public enum ArrowDirection
    {
        Down,
        DownRight,
        Right,
        UpRight,
        Up,
        UpLeft,
        Left,
        DownLeft
    }
}
