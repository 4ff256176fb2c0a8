namespace melroDor
{
    /// <summary>
    /// Languages by their ISO 639-2/B code, as lang.csv names them in its ID row.
    /// </summary>
    public enum LanguageID
    {
        Unknown,
        alb, arm, baq, bur, chi, cze, dut, eng, fre, geo, ger, gre, ice, mac, mao, may, per, rum, slo, tib, wel
    }

    /// <summary>
    /// Errors collected in <see cref="MainWindow.ErrorCodes"/> and shown after the splash screen.
    /// </summary>
    public enum ErrorCodesTypes
    {
        None,
        File_Localization_NotFound,
        File_Localization_ReadFailed,
        File_Localization_Invalid,
        File_Profiles_ReadFailed,
        File_Profiles_WriteFailed,
        File_Symptoms_ReadFailed,
        File_Symptoms_WriteFailed,
        File_Settings_ReadFailed,
        File_Settings_WriteFailed,
        File_DBLogin_ReadFailed,
        File_DBLogin_WriteFailed,
        DB_FileNotFound,
        DB_FireBirdFailed,
        DB_NoPatients,
        DB_ExerciseNotFound,
        MicroSwing6_LocalExeDeprecated,
        MicroSwing6_LocalExeNotFoundRegistryEntryOkay,
        MicroSwing6_LocalExeNotFoundRegistryEntryNotFound,
        MicroSwing6_LocalExeNotFoundRegistryEntryDeprecated
    }

    /// <summary>
    /// Attempts of an exercise; the attempts alternate right (RL) and left (LL) leg.
    /// MinimalExercise maps Attempt_1_RL (3) to index 0.
    /// </summary>
    public enum SubExercise
    {
        All = 0,
        OnlyRight = 1,
        OnlyLeft = 2,
        Attempt_1_RL = 3,
        Attempt_2_LL = 4,
        Attempt_3_RL = 5,
        Attempt_4_LL = 6,
        Attempt_5_RL = 7,
        Attempt_6_LL = 8,
        Attempt_7_RL = 9,
        Attempt_8_LL = 10,
        Attempt_9_RL = 11,
        Attempt_10_LL = 12,
        None
    }

    public enum Axis
    {
        XY,
        X,
        Y,
        None
    }

    public enum Side
    {
        Left,
        Right
    }
}
