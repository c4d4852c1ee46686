namespace AdvancedSettings.Communication
{
    /// <summary>
    /// Contactless encoder codes of ZMConfiguration.internalEncoder, as
    /// ConfigXMLParser.StringToContactless gives them: none, mifare, felica, uhf, hf, lf, other.
    /// </summary>
    public enum ContactlessEncoders
    {
        Contactless_None = 0,
        Contactless_Mifare = 1,
        Contactless_Felica = 2,
        Contactless_UHF = 3,
        Contactless_HF = 4,
        Contactless_Prox = 5,
        Contactless_Other = 6
    }
}
