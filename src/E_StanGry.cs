namespace DC2
{
    /// <summary>
    /// w jakim etapie znajduje się gra
    /// </summary>
    public enum E_StanGry
    {
        /// <summary>
        /// gra znajduje się w menu
        /// </summary>
        Menu = 1,
        /// <summary>
        /// gra trwa
        /// </summary>
        Potyczka = 2
    }
}
