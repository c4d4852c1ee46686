/*
 * Declares entry points into the native JgDrvUtils.dll, plus one kernel32 function, so managed
 * code can call them as static methods of one class. The class holds no state and enforces no call
 * order; each method passes its arguments straight to the native function of the same name.
 * Results come back as the int return value, through ref parameters, or in a StringBuilder buffer
 * supplied by the caller. Most string parameters are marshaled as UTF-16 pointers, and SetXML and
 * UpgradeFirmware each send one string as ANSI.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace PrintingPreferences.Communication
{
    /// <summary> 
    /// Class <c>JaguarInvoke</c>
    /// Gets information about printer through Jaguars' API
    /// </summary>
    public class JaguarInvoke
    {
        //get and set the XML information about the printer:
        [DllImport("JgDrvUtils.dll")]
        public static extern int GetXML([MarshalAs(UnmanagedType.LPWStr)] String PrinterName,
                            [MarshalAs(UnmanagedType.LPWStr)] String PrinterCommand,
                            [MarshalAs(UnmanagedType.LPWStr)] StringBuilder wszXML, int nBufferLength);

        /// <summary>
        /// The StringBuilder goes to native code as a writable UTF-16 buffer sized by its Capacity,
        /// while nBufferLength is passed separately; nothing here links the two, so callers must
        /// keep them consistent.
        /// </summary>
        [DllImport("JgDrvUtils.dll")]
        public static extern int GetXMLWithType([MarshalAs(UnmanagedType.LPWStr)] String PrinterName,
                                    [MarshalAs(UnmanagedType.LPWStr)] String PrinterCommand, 
                                    int nType,
                                    [MarshalAs(UnmanagedType.LPWStr)] StringBuilder wszXML, 
                                    int nBufferLength, 
                                    [MarshalAs(UnmanagedType.LPWStr)] 
                                    String RegKey);

        /// <summary>
        /// A ref bool is marshaled as a pointer to a 4-byte Win32 BOOL, so the native side can
        /// write a value back into the caller's variable; C# requires that variable to be assigned
        /// before the call.
        /// </summary>
        [DllImport("JgDrvUtils.dll")]
        public static extern int GetSuppressErrorMsg([MarshalAs(UnmanagedType.LPWStr)] String PrinterName, ref bool bSuppressMsg);

        /// <summary>
        /// A bool passed by value is marshaled as a 4-byte Win32 BOOL rather than a single byte.
        /// </summary>
        [DllImport("JgDrvUtils.dll")]
        public static extern int SetSuppressErrorMsg([MarshalAs(UnmanagedType.LPWStr)] String PrinterName, bool bSuppressMsg);

        /// <summary>
        /// wszXML is marshaled as LPStr, so it reaches native code as a single-byte ANSI copy, not
        /// UTF-16 like the other strings; characters outside the system code page are not sent
        /// unchanged.
        /// </summary>
        [DllImport("JgDrvUtils.dll")]
        public static extern int SetXML([MarshalAs(UnmanagedType.LPWStr)] String PrinterName,
                                     [MarshalAs(UnmanagedType.LPWStr)] String PrinterCommand,
                                     [MarshalAs(UnmanagedType.LPStr)] String wszXML,  
                                                    int nBufferlength);
        
        [DllImport("JgDrvUtils.dll")]
        public static extern int ZMWEncryptFile([MarshalAs(UnmanagedType.LPWStr)] String szKey, 
                                                [MarshalAs(UnmanagedType.LPWStr)] String szFileName);

        /// <summary>
        /// Each of the three flags is a separate pointer to a BOOL, and all three must be assigned
        /// before the call.
        /// </summary>
        [DllImport("JgDrvUtils.dll")]
        public static extern int GetSecurityStatus([MarshalAs(UnmanagedType.LPWStr)] String PrinterName, ref bool PrinterPassKeyActive, ref bool DataEncryptionActive, ref bool HostAuthActive);

        /// <summary>
        /// pszFilename is marshaled as ANSI, as in SetXML, so a path with characters outside the
        /// system code page is altered before the native code sees it.
        /// </summary>
        [DllImport("JgDrvUtils.dll")]
        public static extern int UpgradeFirmware([MarshalAs(UnmanagedType.LPWStr)] String PrinterName,
                                                 [MarshalAs(UnmanagedType.LPStr)] String pszFilename,
                                                 int nType);

        [DllImport("JgDrvUtils.dll")]
        public static extern int SetPasskey([MarshalAs(UnmanagedType.LPWStr)] String PrinterName,
                                        [MarshalAs(UnmanagedType.LPWStr)] String oldPassKey,
                                        [MarshalAs(UnmanagedType.LPWStr)] String newPassKey);

        /// <summary>
        /// CharSet.Auto selects the Unicode OutputDebugStringW on Windows, which sends the text to
        /// an attached debugger and returns nothing.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern void OutputDebugString(string message);
       
        [DllImport("JgDrvUtils.dll")]
        public static extern int SetOverlayImagePath([MarshalAs(UnmanagedType.LPWStr)] String pszPrinterName,
                                                     [MarshalAs(UnmanagedType.LPWStr)] String szKey,
                                                     [MarshalAs(UnmanagedType.LPWStr)] String szFilePath);

        [DllImport("JgDrvUtils.dll")]
        public static extern int PrintTestCard([MarshalAs(UnmanagedType.LPWStr)] String PrinterName, [MarshalAs(UnmanagedType.LPWStr)] String Filename);

        /// <summary>
        /// The parameters follow the field order of ConfigurationTestCard, so its fields can be
        /// passed one by one; P/Invoke binds arguments by position, so swapping two strings still
        /// compiles but sends them to the wrong parameters.
        /// </summary>
        [DllImport("JgDrvUtils.dll")]
        public static extern int PrintConfigurationCard([MarshalAs(UnmanagedType.LPWStr)] String PrinterName, 
                                                        [MarshalAs(UnmanagedType.LPWStr)] String Filename, 
                                                        [MarshalAs(UnmanagedType.LPWStr)] String Model,
                                                        [MarshalAs(UnmanagedType.LPWStr)] String SerialNo,
                                                        [MarshalAs(UnmanagedType.LPWStr)] String FWVersion,
                                                        [MarshalAs(UnmanagedType.LPWStr)] String PHSerialNO,
                                                        [MarshalAs(UnmanagedType.LPWStr)] String PHResistance,
                                                        [MarshalAs(UnmanagedType.LPWStr)] String NetworkOptions,
                                                        [MarshalAs(UnmanagedType.LPWStr)] String IPAddress,
                                                        [MarshalAs(UnmanagedType.LPWStr)] String DHCP,
                                                        [MarshalAs(UnmanagedType.LPWStr)] String MagEncoder,
                                                        [MarshalAs(UnmanagedType.LPWStr)] String SmartcardOptions,
                                                        [MarshalAs(UnmanagedType.LPWStr)] String RibbonDetect,
                                                        [MarshalAs(UnmanagedType.LPWStr)] String CardCount,
                                                        [MarshalAs(UnmanagedType.LPWStr)] String WIPAddress,
                                                        [MarshalAs(UnmanagedType.LPWStr)] String WDHCP,
                                                        [MarshalAs(UnmanagedType.LPWStr)] String WSSID,
                                                        [MarshalAs(UnmanagedType.LPWStr)] String WSecurity,
                                                        [MarshalAs(UnmanagedType.LPWStr)] String WChannel,
                                                        bool bWirelessAvailable);
                
        [DllImport("JgDrvUtils.dll")]
        public static extern int CleanPrinter([MarshalAs(UnmanagedType.LPWStr)] String printerName, int printerPath);
        
        /// <summary>
        /// No buffer length is passed with pszXML, so the native side gets only the pointer; the
        /// caller must give the StringBuilder enough Capacity before the call.
        /// </summary>
        [DllImport("JgDrvUtils.dll")]
        public static extern int ZMWGetPrinterLog([MarshalAs(UnmanagedType.LPWStr)] String pszPrinterName, int nLog, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszXML);

        /// <summary>
        /// Both ints are passed as pointers and hold whatever the native call writes to them.
        /// </summary>
        [DllImport("JgDrvUtils.dll")]
        public static extern int ZMWGetPrinterStatus([MarshalAs(UnmanagedType.LPWStr)] String wszPrinterName, ref int dwStatus, ref int dwJobStatus);        
    }//End of the class JaguarInvoke
}//End of namespace
