namespace XnaAnimationCreator
{
    /// <summary>
    /// Names of the attacks a character can activate; AttackCollection keys them by value.
    /// </summary>
    public enum att
    {
        AGARRADA,
        BEAM,
        BONUS,
        CITIZEN_PATADA,
        CLAVADO_MORTAL,
        CUERNOS,
        ESTALACTITA,
        ESTOCADA_AL_PISO,
        GOLPE_DESLIZANTE,
        GORDA_VOLADORA,
        LANZADO,
        MOSTAZA,
        MOTOQUERO_PATADA,
        NORMAL,
        PANCHO_FLIP,
        PATADA,
        PECERA,
        PEDO,
        SOCOTROCO_AEREO,
        SOCOTROCO_ARRIBA,
        SOCOTROCO_COMUN,
        SOCOTROCO_DERECHO,
        UNIQUE_KILL
    }
}
