namespace XnaAnimationCreator
{
    /// <summary>
    /// The running XNAJuego, set by Game1.
    /// </summary>
    public static class Juego
    {
        public static XNAJuego Get { get; set; }
    }
}
