namespace DC2
{
    /// <summary>
    /// informuje o oczekiwaniu budynku na 'zamieszkanie' w nim jednostek
    /// </summary>
    public enum E_StanBudynku
    {
        /// <summary>
        /// do budynku mogą wchodzić jednostki, np. eksplo, trooper, sci pod, reaper
        /// </summary>
        Nieposiada,
        /// <summary>
        /// jeżeli w budynku znajduje się conajmniej jedna jednostka i nie wejdzie do niego kolejna, budynek oczekuje na opuszczenie go przez wszystkie jednostki jakie się w nim znajdują
        /// np. exo center
        /// </summary>
        Posiada,
        /// <summary>
        /// do tej kategorii zalicza się budynki takie jak silos chodowli czy siłownia, które nie mogą w żaden sposób 'zamieszkać' w nich żadnej jednostki a służą do np. produkcji
        /// </summary>
        Wbudowie
    }
}
