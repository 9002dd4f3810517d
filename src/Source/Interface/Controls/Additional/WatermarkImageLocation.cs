namespace SolleNix
{
    /// <summary>
    /// Where a watermark image is drawn within its panel.
    /// </summary>
    public enum WatermarkImageLocation
    {
        BottomRight = 0,
        BottomLeft = 1,
        TopLeft = 2,
        TopRight = 3,
        Center = 4,
        Tiled = 5,
    }
}
