namespace XnaAnimationCreator
{
    /// <summary>
    /// What a ray cast from a character hit first: nothing, a character or the floor.
    /// </summary>
    public enum EnumGolpeoRayo
    {
        Nada,
        Character,
        Piso
    }

    /// <summary>
    /// The keys a character has pressed; Character only creates it.
    /// </summary>
    public class PressedKeys
    {
    }
}
