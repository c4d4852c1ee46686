namespace AdvancedSettings.Controls
{
    using System.Windows.Controls;

    /// <summary>
    /// Box for an IPv4 address in dotted form ("192.168.0.10"). The pages read and write it
    /// through Text and check the address themselves before they send it.
    /// </summary>
    public class IPAddressBox : TextBox
    {
    }
}
