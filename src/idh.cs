namespace XnaAnimationCreator
{
    /// <summary>
    /// Hitpoint names; the value is the hitpoint's slot (0 to 62) and NINGUNO, slot 0, is no hitpoint.
    /// </summary>
    public enum idh
    {
        NINGUNO,
        ANTEBRAZO_B,
        ANTEBRAZO_F,
        ARMA1,
        ARMA_2,
        BOTA_B,
        BRAZO_B,
        BRAZO_F,
        CABEZA,
        CADERA,
        CADERA_1,
        CINTURA,
        CUELLO,
        HITPOINT1,
        HITPOINT2,
        HITPOINT3,
        HITPOINT4,
        MANO_B,
        MANO_F,
        MOSTAZA,
        MUSLO_B,
        MUSLO_F,
        PECERA,
        PECHO,
        PECHO2,
        PEDO,
        PIENA_F,
        PIERNA_B,
        PIERNA_F,
        PIE_B,
        PIE_F,
        PORTAFOLIO,
        PUNTA_DEL_ARMA,
        RODILLA_B,
        RODILLA_F,
        TOBILLO_B,
        TOBILLO_F,
        TORSO_1,
        TORSO_2
    }
}
