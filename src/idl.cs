namespace XnaAnimationCreator
{
    /// <summary>
    /// Line names; the value is the line's slot (0 to 70) and NINGUNO, slot 0, is no line.
    /// </summary>
    public enum idl
    {
        NINGUNO,
        ANTEBRASO_ADELANTE,
        ANTEBRASO_ATRAS,
        ANTEBRAZO_ATRAS,
        ANTEBRAZO_FRENTE,
        ARMA,
        BOTA_ADELANTE,
        BOTA_ATRAS,
        BRASO_ADELANTE,
        BRAZO_ATRAS,
        BRAZO_B,
        BRAZO_FRENTE,
        CABEZA,
        CADERA,
        CARA,
        GRAB,
        LIMITE,
        LINEA1,
        LINEA2,
        LINEA4,
        MANO_B,
        MANO_F,
        MUSLO_ATRAS,
        MUSLO_B,
        MUSLO_F,
        MUSLO_FRENTE,
        PANTORRILLA_ADELANTE,
        PANTORRILLA_ATRAS,
        PECHO,
        PIERNA_B,
        PIERNA_F,
        PIE_ADELANTE,
        PIE_ATRAS,
        PIE_B,
        PIE_F,
        TORZO
    }
}
