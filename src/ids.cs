namespace XnaAnimationCreator
{
    /// <summary>
    /// One enum names character classes, animation sequences and map flags alike.
    /// </summary>
    public enum ids
    {
        ARCHER,
        BONUS,
        BONUSATT,
        GUN,
        KNIGHT,
        OBJECT,
        RIDER,
        TOPLEFT,
        BOTTOMRIGHT,
        BACK,
        MENU,
        OPTION,
        HEART,
        MONEY,
        GRANADA,
        BEAM,
        CORRIDA
    }
    
}
