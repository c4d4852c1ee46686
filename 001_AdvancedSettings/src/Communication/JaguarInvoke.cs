/*
 * Declares the managed entry points into the native JgDrvUtils.dll library, plus kernel32's
 * OutputDebugString, so the rest of the program can query and configure a printer, exchange XML,
 * key and log text with it, and start hardware actions. Every method is a static extern with no
 * managed body. The runtime loads the library on the first call and marshals each argument as its
 * attribute says. Most calls take the printer name first as UTF-16. Callers that read text supply
 * a StringBuilder with enough capacity and, where asked, pass its size alongside.
 */
using System.Text;
using System.Runtime.InteropServices;

namespace AdvancedSettings.Communication
{
    /// <summary>
    /// Holds only extern declarations and no state, so members are called without an instance. No
    /// CallingConvention is set, so each import uses the platform default, which is stdcall on
    /// 32-bit Windows. P/Invoke does not check these signatures against the native exports, so
    /// parameter order and types must match exactly.
    /// </summary>
    public class JaguarInvoke
    {
      
        /// <summary>
        /// wszXML is marshaled as a writable UTF-16 buffer, and nBufferLength is passed exactly as
        /// given. The marshaler does not relate nBufferLength to the StringBuilder's capacity, so
        /// the caller keeps the two in step.
        /// </summary>
        [DllImport("JgDrvUtils.dll")]
        public static extern int GetXML([MarshalAs(UnmanagedType.LPWStr)]string PrinterName,[MarshalAs(UnmanagedType.LPWStr)]string PrinterCommand,[MarshalAs(UnmanagedType.LPWStr)]StringBuilder wszXML,int nBufferLength);
        
        /// <summary>
        /// Same buffer contract as GetXML, with an extra int nType and a UTF-16 RegKey input placed
        /// around the buffer and its length.
        /// </summary>
        [DllImport("JgDrvUtils.dll")]
        public static extern int GetXMLWithType([MarshalAs(UnmanagedType.LPWStr)]string PrinterName, [MarshalAs(UnmanagedType.LPWStr)]string PrinterCommand, int nType, [MarshalAs(UnmanagedType.LPWStr)]StringBuilder wszXML, int nBufferLength, [MarshalAs(UnmanagedType.LPWStr)]string RegKey);

        /// <summary>
        /// A bool without MarshalAs travels as a four-byte Win32 BOOL, and ref lets the native side
        /// write a value back into the caller's variable.
        /// </summary>
        [DllImport("JgDrvUtils.dll")]
        public static extern int GetSuppressErrorMsg([MarshalAs(UnmanagedType.LPWStr)]string PrinterName, ref bool bSuppressMsg);

        /// <summary>
        /// The flag goes in by value here, again as a four-byte BOOL.
        /// </summary>
        [DllImport("JgDrvUtils.dll")]
        public static extern int SetSuppressErrorMsg([MarshalAs(UnmanagedType.LPWStr)]string PrinterName, bool bSuppressMsg);

        /// <summary>
        /// Unlike GetXML, the XML text is marshaled as LPStr, so it is converted to ANSI in the
        /// system code page before the call while the printer name stays UTF-16. Characters outside
        /// that code page may be replaced during conversion.
        /// </summary>
        [DllImport("JgDrvUtils.dll")]
        public static extern int SetXML([MarshalAs(UnmanagedType.LPWStr)]string PrinterName, [MarshalAs(UnmanagedType.LPWStr)]string PrinterCommand, [MarshalAs(UnmanagedType.LPStr)]string wszXML, int nBufferlength);

        /// <summary>
        /// This call and ZMWDecryptFile below take no printer name, only a key string and a file
        /// name, both as UTF-16.
        /// </summary>
        [DllImport("JgDrvUtils.dll")]
        public static extern int ZMWEncryptFile([MarshalAs(UnmanagedType.LPWStr)]string szKey, [MarshalAs(UnmanagedType.LPWStr)]string szFileName);

        [DllImport("JgDrvUtils.dll")]
        public static extern int ZMWDecryptFile([MarshalAs(UnmanagedType.LPWStr)]string szKey, [MarshalAs(UnmanagedType.LPWStr)]string szFileName);

        /// <summary>
        /// Three ref bool outputs, each a four-byte BOOL the native side can overwrite. C# requires
        /// them to be assigned before the call because they are ref rather than out.
        /// </summary>
        [DllImport("JgDrvUtils.dll")]
        public static extern int GetSecurityStatus([MarshalAs(UnmanagedType.LPWStr)]string PrinterName, ref bool PrinterPassKeyActive, ref bool DataEncryptionActive, ref bool HostAuthActive);
        
        [DllImport("JgDrvUtils.dll")]
        public static extern int SaveKeys([MarshalAs(UnmanagedType.LPWStr)]string PrinterName, [MarshalAs(UnmanagedType.LPWStr)]string wszAuthenticationKey, [MarshalAs(UnmanagedType.LPWStr)]string wszEncryptionKey, [MarshalAs(UnmanagedType.LPWStr)]string wszLockKey);

        /// <summary>
        /// Mixes encodings: the printer name is UTF-16, while the passkey input and the three
        /// StringBuilder outputs are ANSI. No length accompanies those buffers, so the capacity
        /// each is created with is all the room it offers. Three ref bool flags can be written back
        /// alongside them.
        /// </summary>
        [DllImport("JgDrvUtils.dll")]
        public static extern int ZMWGetHostAndEncryptionKey([MarshalAs(UnmanagedType.LPWStr)]string PrinterName, [MarshalAs(UnmanagedType.LPStr)]string szPasskey, [MarshalAs(UnmanagedType.LPStr)]StringBuilder szHostkey, [MarshalAs(UnmanagedType.LPStr)]StringBuilder szEnckey, [MarshalAs(UnmanagedType.LPStr)]StringBuilder szLockKey, ref bool bHostKey, ref bool bEncKey, ref bool bLocked);

        [DllImport("JgDrvUtils.dll")]
        public static extern int CheckPasskeyNeeded([MarshalAs(UnmanagedType.LPWStr)]string PrinterName);

        /// <summary>
        /// The file name goes as ANSI, so a path with characters outside the system code page can
        /// be altered before it reaches native code.
        /// </summary>
        [DllImport("JgDrvUtils.dll")]
        public static extern int UpgradeFirmware([MarshalAs(UnmanagedType.LPWStr)]string PrinterName, [MarshalAs(UnmanagedType.LPStr)]string pszFilename, int nType);

        [DllImport("JgDrvUtils.dll")]
        public static extern int SetPasskey([MarshalAs(UnmanagedType.LPWStr)]string PrinterName, [MarshalAs(UnmanagedType.LPWStr)]string oldPassKey, [MarshalAs(UnmanagedType.LPWStr)]string newPassKey);

        /// <summary>
        /// The three track strings go as ANSI while Filename goes as UTF-16. bReadMag is declared
        /// int rather than bool, so its value passes through unchanged.
        /// </summary>
        [DllImport("JgDrvUtils.dll")]
        public static extern int SendMagData([MarshalAs(UnmanagedType.LPWStr)]string PrinterName, [MarshalAs(UnmanagedType.LPStr)]string strTrack1, [MarshalAs(UnmanagedType.LPStr)]string strTrack2, [MarshalAs(UnmanagedType.LPStr)]string strTrack3, int bReadMag, [MarshalAs(UnmanagedType.LPWStr)]string Filename);
        
        /// <summary>
        /// pszXML is a ref string marshaled as LPStr. Its current value is sent as an ANSI pointer,
        /// and on return the marshaler builds a new managed string from the pointer left there,
        /// replacing the caller's reference.
        /// </summary>
        [DllImport("JgDrvUtils.dll")]
        public static extern int GetPrinterLog([MarshalAs(UnmanagedType.LPWStr)]string PrinterName, int nLog, [MarshalAs(UnmanagedType.LPStr)] ref string pszXML);
        
        /// <summary>
        /// nJobId is passed by reference so a value can be written back into it;
        /// bEraseCardImmediately goes as a four-byte BOOL.
        /// </summary>
        [DllImport("JgDrvUtils.dll")]
        public static extern int ZMWSendMagData([MarshalAs(UnmanagedType.LPWStr)]string PrinterName, int nCoercivity, ref int nJobId, int EncodeType, bool bEraseCardImmediately, int nThickness);
        /// <summary>
        /// Fills three UTF-16 StringBuilder buffers with no length argument, so each must be
        /// created with sufficient capacity before the call.
        /// </summary>
        [DllImport("JgDrvUtils.dll")]
        public static extern int ZMWGetEIN([MarshalAs(UnmanagedType.LPWStr)]string PrinterName, int nSource, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder wszTrack1, [MarshalAs(UnmanagedType.LPWStr)]StringBuilder wszTrack2, [MarshalAs(UnmanagedType.LPWStr)]StringBuilder wszTrack3);
        /// <summary>
        /// Unlike the other XML readers, the buffer is ANSI and its size travels as ref int nSize.
        /// The native side therefore receives the caller's size and can write a different one back,
        /// so read nSize after the call rather than assuming it is unchanged.
        /// </summary>
        [DllImport("JgDrvUtils.dll")]
        public static extern int GetSecureXML([MarshalAs(UnmanagedType.LPWStr)] string wszPrintername, [MarshalAs(UnmanagedType.LPWStr)] string wszActionName, [MarshalAs(UnmanagedType.LPStr)] StringBuilder pszXML, ref int nSize);
        [DllImport("JgDrvUtils.dll")]
        public static extern int SaveSecureXML([MarshalAs(UnmanagedType.LPWStr)] string wszPrintername, [MarshalAs(UnmanagedType.LPWStr)] string wszActionName, [MarshalAs(UnmanagedType.LPWStr)] string wszFileName);
        /// <summary>
        /// pszXML goes as ANSI, and nLength is passed as given; the marshaler does not compute it
        /// from the string.
        /// </summary>
        [DllImport("JgDrvUtils.dll")]
        public static extern int ZMWSendResponse([MarshalAs(UnmanagedType.LPWStr)]string wszPrintername, [MarshalAs(UnmanagedType.LPStr)] string pszXML, int nLength, int dwLevel);
        [DllImport("JgDrvUtils.dll")]
        public static extern int ZMWSetPrinterID([MarshalAs(UnmanagedType.LPWStr)]string wszPrintername, int nField, [MarshalAs(UnmanagedType.LPWStr)] string wszValue);
        /// <summary>
        /// Takes no printer name. Its int parameter is the same type StringToPrinterID returns,
        /// while that call sends the serial number as ANSI.
        /// </summary>
        [DllImport("JgDrvUtils.dll")]
        public static extern int ValidatePrinterID(int uIPrinterID);
        [DllImport("JgDrvUtils.dll")]
        public static extern int StringToPrinterID([MarshalAs(UnmanagedType.LPStr)] string szSerialNumber);
        [DllImport("JgDrvUtils.dll")]
        public static extern int SetEncryptionKey([MarshalAs(UnmanagedType.LPWStr)]string printerName, [MarshalAs(UnmanagedType.LPWStr)]string passKey, [MarshalAs(UnmanagedType.LPWStr)]string newEncKey);
        [DllImport("JgDrvUtils.dll")]
        public static extern int SetHostAuthenticationKey([MarshalAs(UnmanagedType.LPWStr)]string printerName, [MarshalAs(UnmanagedType.LPWStr)]string passKey, [MarshalAs(UnmanagedType.LPWStr)]string newHostKey);
        [DllImport("JgDrvUtils.dll")]
        public static extern int SetWirelessRadioScan([MarshalAs(UnmanagedType.LPWStr)]string printerName, bool radioState);
        [DllImport("JgDrvUtils.dll")]
        public static extern int SetWirelessRadioState([MarshalAs(UnmanagedType.LPWStr)]string printerName, bool radioState);
        /// <summary>
        /// CharSet.Auto resolves to Unicode on current Windows, so the runtime binds
        /// OutputDebugStringW and sends message as UTF-16. The call returns nothing to check.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern void OutputDebugString(string message);
        [DllImport("JgDrvUtils.dll")]
        public static extern int SetOverlayImagePath([MarshalAs(UnmanagedType.LPWStr)]string printerName, [MarshalAs(UnmanagedType.LPWStr)]string szKey, [MarshalAs(UnmanagedType.LPWStr)]string szFilePath);
        [DllImport("JgDrvUtils.dll")]
        public static extern int ZMWReprintLast([MarshalAs(UnmanagedType.LPWStr)]string PrinterName, int nCopies);
        [DllImport("JgDrvUtils.dll")]
        public static extern int SaveJobLogPath([MarshalAs(UnmanagedType.LPWStr)] string pszPrinterName, [MarshalAs(UnmanagedType.LPWStr)] string szPath);
        
        /// <summary>
        /// Output goes into a UTF-16 StringBuilder whose capacity the caller keeps consistent with
        /// nSize.
        /// </summary>
        [DllImport("JgDrvUtils.dll")]
        public static extern int GetJobLogPath([MarshalAs(UnmanagedType.LPWStr)] string wszPrintername, [MarshalAs(UnmanagedType.LPWStr)]StringBuilder strPath,int nSize);

        /// <summary>
        /// Mixes numeric widths by value: direction is a four-byte BOOL and rpm an eight-byte
        /// double. A mismatch in order or type with the native export would misread every later
        /// argument.
        /// </summary>
        [DllImport("JgDrvUtils.dll")]
        public static extern int MotorControl([MarshalAs(UnmanagedType.LPWStr)]string printerName, int motor, int motorState, bool direction, int speed, double rpm, int duration);

        [DllImport("JgDrvUtils.dll")]
        public static extern int SetFanState([MarshalAs(UnmanagedType.LPWStr)]string printerName, int fan, bool enabled);

        [DllImport("JgDrvUtils.dll")]
        public static extern int SendTransportCommand([MarshalAs(UnmanagedType.LPWStr)]string printerName, int transport);

        [DllImport("JgDrvUtils.dll")]
        public static extern int SendRotateCommand([MarshalAs(UnmanagedType.LPWStr)]string printerName, int Rotate);

        [DllImport("JgDrvUtils.dll")]
        public static extern int SendSensorCommand([MarshalAs(UnmanagedType.LPWStr)]string printerName, int Sensor, bool bState);

        /// <summary>
        /// Group and command names go as UTF-16 but szPos goes as ANSI, so this one call mixes
        /// encodings.
        /// </summary>
        [DllImport("JgDrvUtils.dll")]
        public static extern int SendCAMCommand([MarshalAs(UnmanagedType.LPWStr)]string printerName, [MarshalAs(UnmanagedType.LPWStr)]string wszGroup, [MarshalAs(UnmanagedType.LPWStr)]string wszCommand, [MarshalAs(UnmanagedType.LPStr)]string szPos);
        
        [DllImport("JgDrvUtils.dll")]
        public static extern int AdvanceMedia([MarshalAs(UnmanagedType.LPWStr)] string printerName, int panel);

        /// <summary>
        /// speed and torque are doubles passed by value; calibrationOperation and calibrationType
        /// are plain ints with no enum in this class.
        /// </summary>
        [DllImport("JgDrvUtils.dll")]
        public static extern int Calibrate([MarshalAs(UnmanagedType.LPWStr)] string printerName, int calibrationOperation, int calibrationType, double speed, double torque);

        [DllImport("JgDrvUtils.dll")]
        public static extern int CleanPrinter([MarshalAs(UnmanagedType.LPWStr)] string printerName, int printerPath);

        /// <summary>
        /// Unlike GetPrinterLog, this writes UTF-16 into a StringBuilder and takes no length, so
        /// the buffer's capacity alone bounds what it can receive.
        /// </summary>
        [DllImport("JgDrvUtils.dll")]
        public static extern int ZMWGetPrinterLog([MarshalAs(UnmanagedType.LPWStr)] string pszPrinterName, int nLog, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszXML);


        /// <summary>
        /// Two ref int outputs; both must be assigned before the call and can be overwritten by it.
        /// </summary>
        [DllImport("JgDrvUtils.dll")]
        public static extern int ZMWGetPrinterStatus([MarshalAs(UnmanagedType.LPWStr)]string wszPrinterName, ref int dwStatus, ref int dwJobStatus);

       
        [DllImport("JgDrvUtils.dll")]
        public static extern int BackupPrinterNVM([MarshalAs(UnmanagedType.LPWStr)] string wszPrinterName);

        [DllImport("JgDrvUtils.dll")]
        public static extern int ZMWResetPrinter([MarshalAs(UnmanagedType.LPWStr)]string wszPrinterName, int nType);

        /// <summary>
        /// The directory name goes as ANSI while the result buffer is UTF-16 with an explicit
        /// nBufferLength, the same contract as GetXML.
        /// </summary>
        [DllImport("JgDrvUtils.dll")]
        public static extern int ZMWGetDirList([MarshalAs(UnmanagedType.LPWStr)] string pszPrinterName, [MarshalAs(UnmanagedType.LPStr)] string szDir, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder wszXML, int nBufferLength);
         
        [DllImport("JgDrvUtils.dll")]
        public static extern int ZMWDeleteCertificate([MarshalAs(UnmanagedType.LPWStr)] string pszPrinterName, [MarshalAs(UnmanagedType.LPWStr)] string pszcertFilename);
        [DllImport("JgDrvUtils.dll")]
        public static extern int ZMWUploadProfile([MarshalAs(UnmanagedType.LPWStr)]string PrinterName, [MarshalAs(UnmanagedType.LPWStr)]string pszProfileFilename, [MarshalAs(UnmanagedType.LPWStr)]string pszLocalFilename);
        [DllImport("JgDrvUtils.dll")]
        public static extern int IsNetworkPrinter_ForShare([MarshalAs(UnmanagedType.LPWStr)]string PrinterName);
        [DllImport("JgDrvUtils.dll")]
        public static extern int SetPreWarningThreshold([MarshalAs(UnmanagedType.LPWStr)]string PrinterName, int nPreWarningThreshold);
        [DllImport("JgDrvUtils.dll")]
        public static extern int PrintCard([MarshalAs(UnmanagedType.LPWStr)]string PrinterName, [MarshalAs(UnmanagedType.LPWStr)]string pszDevmodeFilename, [MarshalAs(UnmanagedType.LPWStr)]string pszFrontImage, [MarshalAs(UnmanagedType.LPWStr)]string pszBackImage);
        /// <summary>
        /// Follows the GetXML pattern, with int nType before the UTF-16 output buffer and its
        /// length.
        /// </summary>
        [DllImport("JgDrvUtils.dll")]
        public static extern int ZMWGetLUTs([MarshalAs(UnmanagedType.LPWStr)]string PrinterName, int nType, [MarshalAs(UnmanagedType.LPWStr)]StringBuilder wszLUTs, int nBufferLength);
    }
}
