/*
 * Adds HTTP Basic authorization to commands that pass through a control-system module. Each
 * "\r\n"-terminated line gathered from the COMMAND buffer goes out on TO_DEVICE. When ENCODE is
 * high, the line is followed by an "Authorization: Basic" header carrying the Base64 form of
 * user:password, then a blank line. LogosSplusInitialize creates the string stores and signals and
 * registers the one change handler. FunctionMain clears IGATHERING after initialization, and the
 * handler then runs one gather loop that calls SFENCODE for each line. Credentials come from the
 * serial inputs when a user name has been sent there, and from the module parameters otherwise.
 */
using System;
using Crestron;
using Crestron.Logos.SplusLibrary;
using Crestron.Logos.SplusObjects;
using Crestron.SimplSharp;

namespace UserModule_HTTP_BASE64_ENCODER
{
    public class UserModuleClass_HTTP_BASE64_ENCODER : Crestron.Logos.SplusObjects.SplusObject
    {
        static CCriticalSection g_criticalSection = new CCriticalSection();
        
        
        
        /// <summary>
        /// Indices are counted separately for each signal kind, and each kind is added to its own
        /// list. ENCODE, USER_NAME_IN and TO_DEVICE can therefore all use index 0. The two
        /// parameters use indices 10 and 11.
        /// </summary>
        private const uint ENCODE__DigitalInput__ = 0;
        private const uint USER_NAME_IN__AnalogSerialInput__ = 0;
        private const uint PASSWORD_IN__AnalogSerialInput__ = 1;
        private const uint COMMAND__AnalogSerialInput__ = 2;
        private const uint TO_DEVICE__AnalogSerialOutput__ = 0;
        private const uint USER_NAME__Parameter__ = 10;
        private const uint PASSWORD__Parameter__ = 11;
        Crestron.Logos.SplusObjects.DigitalInput ENCODE;
        Crestron.Logos.SplusObjects.StringInput USER_NAME_IN;
        Crestron.Logos.SplusObjects.StringInput PASSWORD_IN;
        Crestron.Logos.SplusObjects.BufferInput COMMAND;
        Crestron.Logos.SplusObjects.StringOutput TO_DEVICE;
        Crestron.Logos.SplusObjects.StringParameter USER_NAME;
        Crestron.Logos.SplusObjects.StringParameter PASSWORD;
        /// <summary>
        /// IGATHERING is 1 while a gather loop owns COMMAND and 0 otherwise. Only the change
        /// handler and FunctionMain write it.
        /// </summary>
        ushort IGATHERING = 0;
        /// <summary>
        /// SUSER and SPASSWORD hold the credentials chosen by the latest encode, at most 50
        /// characters each. STEMP holds the last gathered command line, up to 1000 characters.
        /// </summary>
        Crestron.Logos.SplusObjects.CrestronString SUSER;
        Crestron.Logos.SplusObjects.CrestronString SPASSWORD;
        Crestron.Logos.SplusObjects.CrestronString STEMP;
        [SplusStructAttribute(-1, true, false)]
        public class SplusNVRAM : SplusStructureBase
        {
        
            public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
            
            
        }
        SplusNVRAM _SplusNVRAM = null;
        
        /// <summary>
        /// __CEvent__ and __CMutex__ wrap the platform event and mutex so that their boolean
        /// results come back as the ints 1 or 0.
        /// </summary>
        public class __CEvent__ : CEvent
        {
            public __CEvent__() {}
            public void Close() { base.Close(); }
            public int Reset() { return base.Reset() ? 1 : 0; }
            public int Set() { return base.Set() ? 1 : 0; }
            public int Wait( int timeOutInMs ){ return base.Wait( timeOutInMs ) ? 1 : 0; }
        }
            
        public class __CMutex__ : CMutex
        {
            public __CMutex__() {}
            public void Close() { base.Close(); }
            public void ReleaseMutex() { base.ReleaseMutex(); }
            public int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
        } 
        
        /// <summary>
        /// Returns the Base64 form of "user:password". It takes the credential text three
        /// characters at a time and splits each group's 24 bits into four 6-bit values. Each value
        /// gets 1 added because Byte reads the alphabet string by 1-based position. Example: "a:b"
        /// is 0x61 0x3A 0x62, whose bits 011000 010011 101001 100010 give 24, 19, 41 and 34. Those
        /// are alphabet positions 25, 20, 42 and 35, so the result is "YTpi".
        /// </summary>
        private CrestronString SFENCODE ( SplusExecutionContext __context__ ) 
            { 
            ushort FBYTE = 0;
            ushort IBYTE1 = 0;
            ushort IBYTE2 = 0;
            ushort IBYTE3 = 0;
            ushort IBYTE4 = 0;
            
            CrestronString STHREE;
            // STHREE holds the current group of up to three characters. SRETURN has room for 250,
            // more than the 136 characters that 101 input characters encode to.
            STHREE = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 3, this );
            CrestronString SCREDENTIALS;
            SCREDENTIALS = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 101, this );
            CrestronString SRETURN;
            SRETURN = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 250, this );
            
            
            __context__.SourceCodeLine = 61;
            // A non-empty USER_NAME_IN selects both runtime inputs, even when PASSWORD_IN is
            // empty; otherwise both parameters are used. The choice is made again on every call,
            // so new inputs take effect on the next command line.
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt (Functions.Length( USER_NAME_IN ) > 0 ))  ) ) 
                { 
                __context__.SourceCodeLine = 63;
                SUSER  .UpdateValue ( USER_NAME_IN  ) ; 
                __context__.SourceCodeLine = 64;
                SPASSWORD  .UpdateValue ( PASSWORD_IN  ) ; 
                } 
            
            else 
                { 
                __context__.SourceCodeLine = 68;
                SUSER  .UpdateValue ( USER_NAME  ) ; 
                __context__.SourceCodeLine = 69;
                SPASSWORD  .UpdateValue ( PASSWORD  ) ; 
                } 
            
            __context__.SourceCodeLine = 71;
            // SCREDENTIALS holds at most 101 characters. The user and password stores are 50 characters
            // each, and with the colon that comes to exactly 101.
            SCREDENTIALS  .UpdateValue ( SUSER + ":" + SPASSWORD  ) ; 
            __context__.SourceCodeLine = 72;
            // Encoded groups are appended to SRETURN in input order, four output characters per
            // group of three input characters.
            SRETURN  .UpdateValue ( ""  ) ; 
            __context__.SourceCodeLine = 74;
            // The credential text always contains at least the colon, so the loop body runs at
            // least once. FBYTE takes the values 1, 4, 7 and so on while it stays within the
            // length. A length of at most 101 keeps the ushort far from overflow.
            ushort __FN_FOREND_VAL__1 = (ushort) (Functions.Length( SCREDENTIALS )); 
            int __FN_FORSTEP_VAL__1 = (int)3; 
            for (FBYTE = (ushort) ( 1 ) ; (__FN_FORSTEP_VAL__1 > 0)  ? ( (FBYTE  >= 1) && (FBYTE  <= __FN_FOREND_VAL__1) ) : ( (FBYTE  <= 1) && (FBYTE  >= __FN_FOREND_VAL__1) ) ; FBYTE  += (ushort)__FN_FORSTEP_VAL__1) 
                { 
                __context__.SourceCodeLine = 76;
                // Reading past the end adds nothing, so the last group can be one or two
                // characters long. Length(STHREE) below then picks the matching padding branch.
                STHREE  .UpdateValue ( Functions.Mid( SCREDENTIALS ,  (int) ( FBYTE ) ,  (int) ( 1 ) ) + Functions.Mid( SCREDENTIALS ,  (int) ( (FBYTE + 1) ) ,  (int) ( 1 ) ) + Functions.Mid ( SCREDENTIALS ,  (int) ( (FBYTE + 2) ) ,  (int) ( 1 ) )  ) ; 
                __context__.SourceCodeLine = 77;
                IBYTE1 = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 78;
                IBYTE2 = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 79;
                IBYTE3 = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 80;
                IBYTE4 = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 84;
                // Bit(s, n, k) reads bit k (0 is the lowest) of character n. Bits 7 down to 2 of
                // the first character form the first 6-bit value, weighted 32 down to 1.
                IBYTE1 = (ushort) ( (Bit( STHREE , (int)( 1 ) , (int)( 7 ) ) * 32 + Bit( STHREE , (int)( 1 ) , (int)( 6 ) ) * 16 + Bit( STHREE , (int)( 1 ) , (int)( 5 ) ) * 8 + Bit( STHREE , (int)( 1 ) , (int)( 4 ) ) * 4 + Bit( STHREE , (int)( 1 ) , (int)( 3 ) ) * 2 + Bit( STHREE , (int)( 1 ) , (int)( 2 ) ) + 1) ) ; 
                __context__.SourceCodeLine = 86;
                // With one leftover character, its low two bits become the top of the second value
                // and the remaining bits are zero. Two '=' then pad the group to four characters.
                // For ":" (0x3A, 00111010) this gives 14 and 32, alphabet positions 15 and 33, so
                // the output is "Og==".
                if ( Functions.TestForTrue  ( ( Functions.BoolToInt (Functions.Length( STHREE ) == 1))  ) ) 
                    { 
                    __context__.SourceCodeLine = 88;
                    IBYTE2 = (ushort) ( (Bit( STHREE , (int)( 1 ) , (int)( 1 ) ) * 32 + Bit( STHREE , (int)( 1 ) , (int)( 0 ) ) * 16 + 1) ) ; 
                    __context__.SourceCodeLine = 89;
                    SRETURN  .UpdateValue ( SRETURN + Functions.Chr (  (int) ( Byte( "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/" ,  (int) ( IBYTE1 ) ) ) ) + Functions.Chr (  (int) ( Byte( "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/" ,  (int) ( IBYTE2 ) ) ) ) + "=="  ) ; 
                    } 
                
                else 
                    {
                    __context__.SourceCodeLine = 91;
                    // Two leftover characters give 16 bits. They fill the first two values and the
                    // top four bits of the third, which is completed with zero bits and followed
                    // by one '='.
                    if ( Functions.TestForTrue  ( ( Functions.BoolToInt (Functions.Length( STHREE ) == 2))  ) ) 
                        { 
                        __context__.SourceCodeLine = 93;
                        IBYTE2 = (ushort) ( (Bit( STHREE , (int)( 1 ) , (int)( 1 ) ) * 32 + Bit( STHREE , (int)( 1 ) , (int)( 0 ) ) * 16 + Bit( STHREE , (int)( 2 ) , (int)( 7 ) ) * 8 + Bit( STHREE , (int)( 2 ) , (int)( 6 ) ) * 4 + Bit( STHREE , (int)( 2 ) , (int)( 5 ) ) * 2 + Bit( STHREE , (int)( 2 ) , (int)( 4 ) ) + 1) ) ; 
                        __context__.SourceCodeLine = 95;
                        IBYTE3 = (ushort) ( (Bit( STHREE , (int)( 2 ) , (int)( 3 ) ) * 32 + Bit( STHREE , (int)( 2 ) , (int)( 2 ) ) * 16 + Bit( STHREE , (int)( 2 ) , (int)( 1 ) ) * 8 + Bit( STHREE , (int)( 2 ) , (int)( 0 ) ) * 4 + 1) ) ; 
                        __context__.SourceCodeLine = 97;
                        SRETURN  .UpdateValue ( SRETURN + Functions.Chr (  (int) ( Byte( "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/" ,  (int) ( IBYTE1 ) ) ) ) + Functions.Chr (  (int) ( Byte( "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/" ,  (int) ( IBYTE2 ) ) ) ) + Functions.Chr (  (int) ( Byte( "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/" ,  (int) ( IBYTE3 ) ) ) ) + "="  ) ; 
                        } 
                    
                    else 
                        {
                        // In a full group, the third value takes the low four bits of character 2
                        // and the top two of character 3. The fourth value is the low six bits of
                        // character 3, and no padding is added.
                        __context__.SourceCodeLine = 103;
                        IBYTE2 = (ushort) ( (Bit( STHREE , (int)( 1 ) , (int)( 1 ) ) * 32 + Bit( STHREE , (int)( 1 ) , (int)( 0 ) ) * 16 + Bit( STHREE , (int)( 2 ) , (int)( 7 ) ) * 8 + Bit( STHREE , (int)( 2 ) , (int)( 6 ) ) * 4 + Bit( STHREE , (int)( 2 ) , (int)( 5 ) ) * 2 + Bit( STHREE , (int)( 2 ) , (int)( 4 ) ) + 1) ) ; 
                        __context__.SourceCodeLine = 105;
                        IBYTE3 = (ushort) ( (Bit( STHREE , (int)( 2 ) , (int)( 3 ) ) * 32 + Bit( STHREE , (int)( 2 ) , (int)( 2 ) ) * 16 + Bit( STHREE , (int)( 2 ) , (int)( 1 ) ) * 8 + Bit( STHREE , (int)( 2 ) , (int)( 0 ) ) * 4 + Bit( STHREE , (int)( 3 ) , (int)( 7 ) ) * 2 + Bit( STHREE , (int)( 3 ) , (int)( 6 ) ) + 1) ) ; 
                        __context__.SourceCodeLine = 107;
                        IBYTE4 = (ushort) ( (Bit( STHREE , (int)( 3 ) , (int)( 5 ) ) * 32 + Bit( STHREE , (int)( 3 ) , (int)( 4 ) ) * 16 + Bit( STHREE , (int)( 3 ) , (int)( 3 ) ) * 8 + Bit( STHREE , (int)( 3 ) , (int)( 2 ) ) * 4 + Bit( STHREE , (int)( 3 ) , (int)( 1 ) ) * 2 + Bit( STHREE , (int)( 3 ) , (int)( 0 ) ) + 1) ) ; 
                        __context__.SourceCodeLine = 109;
                        SRETURN  .UpdateValue ( SRETURN + Functions.Chr (  (int) ( Byte( "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/" ,  (int) ( IBYTE1 ) ) ) ) + Functions.Chr (  (int) ( Byte( "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/" ,  (int) ( IBYTE2 ) ) ) ) + Functions.Chr (  (int) ( Byte( "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/" ,  (int) ( IBYTE3 ) ) ) ) + Functions.Chr (  (int) ( Byte( "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/" ,  (int) ( IBYTE4 ) ) ) )  ) ; 
                        } 
                    
                    }
                
                __context__.SourceCodeLine = 112;
                STHREE  .UpdateValue ( ""  ) ; 
                __context__.SourceCodeLine = 74;
                } 
            
            __context__.SourceCodeLine = 114;
            return ( SRETURN ) ; 
            
            }
            
            /// <summary>
            /// Runs whenever COMMAND receives data. The first call claims IGATHERING and then stays
            /// inside the loop, waiting in Gather for each line and forwarding it. Calls that
            /// arrive while the flag is set skip the loop and return at once.
            /// </summary>
            object COMMAND_OnChange_0 ( Object __EventInfo__ )
            
                { 
                Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
                try
                {
                    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                    
                    __context__.SourceCodeLine = 132;
                    // The IGATHERING guard keeps a single gather loop running per module. Later
                    // changes to COMMAND only append to the buffer, and the running loop picks
                    // them up, so commands are never read twice or out of order.
                    if ( Functions.TestForTrue  ( ( Functions.BoolToInt( IGATHERING == 0 ))  ) ) 
                        { 
                        __context__.SourceCodeLine = 134;
                        IGATHERING = (ushort) ( 1 ) ; 
                        __context__.SourceCodeLine = 135;
                        // This loop never exits on its own. The reset of IGATHERING below is reached
                        // only if Gather or output throws and control leaves through the catch
                        // path.
                        while ( Functions.TestForTrue  ( ( 1)  ) ) 
                            { 
                            __context__.SourceCodeLine = 137;
                            // Gather blocks this thread until the buffer holds "\r\n", then
                            // removes and returns the text through the delimiter. STEMP therefore
                            // already ends with a line break when the header is appended after it.
                            STEMP  .UpdateValue ( Functions.Gather ( "\r\n" , COMMAND )  ) ; 
                            __context__.SourceCodeLine = 138;
                            // ENCODE is read once per line, so changing it affects the next line
                            // forwarded and not lines already sent.
                            if ( Functions.TestForTrue  ( ( Functions.BoolToInt( ENCODE  .Value == 1 ))  ) ) 
                                { 
                                __context__.SourceCodeLine = 140;
                                // The trailing "\r\n\r\n" ends the header line and adds the blank
                                // line that closes an HTTP header block. SFENCODE runs for every
                                // line, so the credentials are chosen and encoded anew each time.
                                TO_DEVICE  .UpdateValue ( STEMP + "Authorization: Basic " + SFENCODE (  __context__ ) + "\r\n\r\n"  ) ; 
                                } 
                            
                            else 
                                { 
                                __context__.SourceCodeLine = 144;
                                // With ENCODE low, the gathered line goes out exactly as received,
                                // delimiter included.
                                TO_DEVICE  .UpdateValue ( STEMP  ) ; 
                                } 
                            
                            __context__.SourceCodeLine = 135;
                            } 
                        
                        __context__.SourceCodeLine = 147;
                        IGATHERING = (ushort) ( 0 ) ; 
                        } 
                    
                    
                    
                }
                catch(Exception e) { ObjectCatchHandler(e); }
                finally { ObjectFinallyHandler(__SignalEventArg__); }
                return this;
                }
                
            
        /// <summary>
        /// Waits until the module's signals are initialized, then sets IGATHERING to 0 so that the
        /// first COMMAND change can start the gather loop.
        /// </summary>
        public override object FunctionMain (  object __obj__ ) 
            { 
            try
            {
                SplusExecutionContext __context__ = SplusFunctionMainStartCode();
                
                __context__.SourceCodeLine = 157;
                WaitForInitializationComplete ( ) ; 
                __context__.SourceCodeLine = 158;
                IGATHERING = (ushort) ( 0 ) ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(); }
            return __obj__;
            }
            
        /// <summary>
        /// Creates the string stores and signals and registers each one under its index so the
        /// platform can route joins to it. The capacities set here limit what each can hold: 25
        /// characters for the user and password inputs and 5000 for the command buffer.
        /// </summary>
        public override void LogosSplusInitialize()
        {
            SocketInfo __socketinfo__ = new SocketInfo( 1, this );
            InitialParametersClass.ResolveHostName = __socketinfo__.ResolveHostName;
            _SplusNVRAM = new SplusNVRAM( this );
            
            SUSER  = new Crestron.Logos.SplusObjects.CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 50, this );
            SPASSWORD  = new Crestron.Logos.SplusObjects.CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 50, this );
            STEMP  = new Crestron.Logos.SplusObjects.CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 1000, this );
            
            ENCODE = new Crestron.Logos.SplusObjects.DigitalInput( ENCODE__DigitalInput__, this );
            m_DigitalInputList.Add( ENCODE__DigitalInput__, ENCODE );
            
            USER_NAME_IN = new Crestron.Logos.SplusObjects.StringInput( USER_NAME_IN__AnalogSerialInput__, 25, this );
            m_StringInputList.Add( USER_NAME_IN__AnalogSerialInput__, USER_NAME_IN );
            
            PASSWORD_IN = new Crestron.Logos.SplusObjects.StringInput( PASSWORD_IN__AnalogSerialInput__, 25, this );
            m_StringInputList.Add( PASSWORD_IN__AnalogSerialInput__, PASSWORD_IN );
            
            TO_DEVICE = new Crestron.Logos.SplusObjects.StringOutput( TO_DEVICE__AnalogSerialOutput__, this );
            m_StringOutputList.Add( TO_DEVICE__AnalogSerialOutput__, TO_DEVICE );
            
            // COMMAND is a buffer input, so arriving data accumulates for Gather to consume
            // instead of replacing the previous value.
            COMMAND = new Crestron.Logos.SplusObjects.BufferInput( COMMAND__AnalogSerialInput__, 5000, this );
            m_StringInputList.Add( COMMAND__AnalogSerialInput__, COMMAND );
            
            USER_NAME = new Crestron.Logos.SplusObjects.StringParameter( USER_NAME__Parameter__, this );
            m_ParameterList.Add( USER_NAME__Parameter__, USER_NAME );
            
            PASSWORD = new Crestron.Logos.SplusObjects.StringParameter( PASSWORD__Parameter__, this );
            m_ParameterList.Add( PASSWORD__Parameter__, PASSWORD );
            
            
            // The handler is registered once here, and every change to the buffer goes through the
            // IGATHERING guard in COMMAND_OnChange_0.
            COMMAND.OnSerialChange.Add( new Crestron.Logos.SplusObjects.InputChangeHandlerWrapper( COMMAND_OnChange_0, false ) );
            
            // The NVRAM structure declares no fields. It is still built, and assigned to NVRAM,
            // like every other module structure.
            _SplusNVRAM.PopulateCustomAttributeList( true );
            
            NVRAM = _SplusNVRAM;
            
        }
        
        public override void LogosSimplSharpInitialize()
        {
            
            
        }
        
        public UserModuleClass_HTTP_BASE64_ENCODER ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}
        /// <summary>
        /// IsNull returns 1 for null and 0 otherwise, the same int-as-boolean convention the
        /// wrapper classes use.
        /// </summary>
        public int IsNull(object obj){ return (obj == null) ? 1 : 0; }
    }
    
}
