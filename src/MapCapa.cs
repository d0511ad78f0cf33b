namespace XnaAnimationCreator
{
    /// <summary>
    /// A layer of the map: layers are drawn from the highest ZOrder down, and Speed is the parallax
    /// factor of its elements and tile grids (ZoomBySpeed also scales them by it).
    /// </summary>
    public class MapCapa
    {
        public MapCapa()
        {
            NombreCapa = "";
            Speed = 1;
            CapaVisible = true;
        }
        public string NombreCapa { get; set; }
        public double ZOrder { get; set; }
        public double Speed { get; set; }
        public bool ZoomBySpeed { get; set; }
        public bool CapaVisible { get; set; }
        public bool CapaTenue { get; set; }
    }
}
