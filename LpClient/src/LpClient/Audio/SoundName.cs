/*
 * Sound effect identifiers with explicit values, so each sound's number stays stable. Values run
 * continuously from 0 to 43, then jump to separate blocks in the 50s, 60s and 70s, with Error
 * alone at 100 and a marker value at 999.
 */
namespace LpClient.Audio
{
    public enum SoundName
    {
        // fixed UI sounds. do not modify index of these, they are used in code
        GeneraButton = 0,
        InvalidButton = 1,

        /// <summary>
        /// Explicit numbering continues past the two fixed UI sounds, so every entry keeps its
        /// value if members are inserted or moved.
        /// </summary>
        CollectCredit = 2,
        CollectPlastic = 3,
        CollectAlloy = 4,
        CollectExo = 5,
        Notification = 6,
        Achievement = 7,
        Heal = 8,
        UpgradeFinishedSpeedup = 9,
        UpgradeStarted = 10,
        SetWaypoint = 11,
        SetTarget = 12,
        BuildingExplosion = 13,
        MineExplosion = 14,
        TurretShoot = 15,
        CannonShoot = 16,
        FoamgunShoot = 17,
        TeslaShoot = 18,
        CorroderShoot = 19,
        BlackholeShoot = 20,
        ShieldTakeDamage = 21,
        MissleLauncherShoot = 22,
        FighterShoot = 23,
        TankShoot = 24,
        SniperShoot = 25,
        HealerShoot = 26,
        AntiShieldShoot = 27,
        TeslaBotShoot = 28,
        CombatVictory = 29,
        SiniVoice_Neutral = 30,
        SiniVoice_Telling = 31,
        SiniVoice_Demanding = 32,
        SiniVoice_Asking_1 = 33,
        SiniVoice_Asking_2 = 34,
        SiniVoice_Asking_3 = 35,
        SiniVoice_Asking_4 = 36,
        GratifyingButton = 37,
        LargeExplosion = 38,
        ProbeSignal = 39,
        Emp = 40,
        OverCharge = 41,
        AmmoPowerup = 42,
        RepairBlast = 43,
        /// <summary>
        /// Values 44 to 50 are unused; the bar sounds start a separate block at 51.
        /// </summary>
        GemBarFilling = 51,
        PowerBarFilling = 52,
        PowerBarFull = 53,
        UpgradeFinishedNormal = 61,
        OverSeerLow = 71,
        OverSeerNeutral = 72,
        OverSeerQuestion = 73,
        /// <summary>
        /// Error stands apart from the grouped blocks at 100, below the 999 marker.
        /// </summary>
        Error = 100,

        // marker values
        CharacterVoice_Random = 999
    }
}
