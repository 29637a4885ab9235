namespace ZenraVel.Models
{
    /// <summary>
    /// A window's saved outer size and position, in pixels.
    /// </summary>
    public class WindowProperties
    {
        public int Width { get; set; }
        public int Height { get; set; }
        public int Left { get; set; }
        public int Top { get; set; }
    }
}
