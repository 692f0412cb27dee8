namespace DC2
{
    /// <summary>
    /// stan schowka do którego sa wkładane wartości po wciśnięciu przycisku,
    ///  w przypadku potrzeby wykonania muszą one posiadać zgodność w tymże schowku(id schowka rownoznaczne z id akcji)
    /// </summary>
    public enum E_Schowek
    {
        /// <summary>
        /// schowek pusty
        /// </summary>
        Pusty,
        /// <summary>
        /// przyśli oddział posiłków
        /// </summary>
        PrzyslijPosilki
    }
}
