namespace AdvancedSettings.Communication
{
    /// <summary>
    /// Printer warning codes, as ZMGeneralStatus.warning reports them.
    /// </summary>
    public enum ZMPrinterWarning
    {
        /// <summary>Ribbon low: the status text takes the images remaining as {0}.</summary>
        WarningRibbonChange = (int)JaguarError.ErrorCodes.ERR_DON_RIBBON_LOW
    }
}
