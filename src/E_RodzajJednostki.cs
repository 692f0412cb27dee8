namespace DC2
{
    /// <summary>
    /// które jednostki istnieją w grze
    /// </summary>
    public enum E_RodzajJednostki
    {
        /// <summary>
        /// Value 0 marks an unset kind; the numbered comments show the underlying values.
        /// </summary>
        Nieokreslono,
        Exploiter, //1
        Trooper,
        ExoCenter,
        Barracks,
        DropShip,
        Commander,
        SciPod,
        RoboFtr, //8
        Reaper
    }
}
