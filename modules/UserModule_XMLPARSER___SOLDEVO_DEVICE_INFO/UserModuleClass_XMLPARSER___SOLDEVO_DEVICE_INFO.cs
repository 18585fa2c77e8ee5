/*
 * Parses XML-like device information that arrives on a serial buffer input and publishes six field
 * values on string outputs. LogosSplusInitialize creates the six outputs and the 1024-character
 * input, registers each under its index constant, and attaches the change handler. Each time the
 * input changes, the handler repeatedly cuts the buffer up to and including the next closing tag.
 * It then looks for one of six element names in the cut text and writes the text between that
 * name's opening tag and the closing tag to the matching output. Text without a complete closing
 * tag stays in the buffer until a later change completes it.
 */
using System;
using Crestron.SimplSharp;
using Crestron.Logos.SplusLibrary;
using Crestron.Logos.SplusObjects;

namespace UserModule_XMLPARSER___SOLDEVO_DEVICE_INFO
{
    public class UserModuleClass_XMLPARSER___SOLDEVO_DEVICE_INFO : Crestron.Logos.SplusObjects.SplusObject
    {
        static CCriticalSection g_criticalSection = new CCriticalSection();
        
        /// <summary>
        /// Index 0 of the single serial input. The output constants 0 to 5 below index the six
        /// outputs, and initialization registers each object under its constant.
        /// </summary>
        const uint STRINGIN__DOLLAR____AnalogSerialInput__ = 0;
        const uint DEVICENAME__DOLLAR____AnalogSerialOutput__ = 0;
        const uint DEVICEMODEL__DOLLAR____AnalogSerialOutput__ = 1;
        const uint MAC__DOLLAR____AnalogSerialOutput__ = 2;
        const uint FIRMWARE__DOLLAR____AnalogSerialOutput__ = 3;
        const uint FIRMWAREDATE__DOLLAR____AnalogSerialOutput__ = 4;
        const uint SERIALNUMBER__DOLLAR____AnalogSerialOutput__ = 5;
        
        /// <summary>
        /// Capacity of the working string that receives each cut chunk. It equals the
        /// 1024-character input buffer, so a full buffer can be cut into it.
        /// </summary>
        const int __SPLS_TMPVAR__SETVAR__1__NOLOG_V2__IN__Temp__0__MAXLEN__ = 1024;
        
        StringOutput DEVICENAME__DOLLAR__;
        StringOutput DEVICEMODEL__DOLLAR__;
        StringOutput MAC__DOLLAR__;
        StringOutput FIRMWARE__DOLLAR__;
        StringOutput FIRMWAREDATE__DOLLAR__;
        StringOutput SERIALNUMBER__DOLLAR__;
        /// <summary>
        /// Accumulating input. The handler consumes text from its front, so characters after the
        /// last complete closing tag remain for the next change event.
        /// </summary>
        BufferInput STRINGIN__DOLLAR__;
        
        SplusNVRAM _SplusNVRAM;
        
        /// <summary>
        /// Change handler for the buffer input. It hands any exception to ObjectCatchHandler, runs
        /// ObjectFinallyHandler on every exit, and returns this.
        /// </summary>
        private object STRINGIN__DOLLAR___OnChange_0 (object __EventInfo__)
        
            { 
            SignalEventArgs __Args__ = (SignalEventArgs)__EventInfo__;
            try
            
                { 
                SplusExecutionContext __context__ = SplusThreadStartCode(__Args__);
                // Working string that receives one cut chunk. A new one is created for every
                // event.
                CrestronString __SPLS_TMPVAR__SETVAR__1__NOLOG_V2__IN__Temp__0 = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, __SPLS_TMPVAR__SETVAR__1__NOLOG_V2__IN__Temp__0__MAXLEN__, this );
                
                // One-based position of the '>' that ends the first closing tag. That position is
                // also the number of characters to cut.
                UInt16 __SPLS_TMPVAR__SETVAR__C__IN__End__1 = 0;
                
                
                
                
                    
                __context__.SourceCodeLine = 168;
                // Each pass handles one closing tag. The loop stops when the buffer is empty or,
                // through the break, when no complete closing tag is left.
                while ( Functions.TestForTrue  ( ( Functions.BoolToInt ( Functions.Length( STRINGIN__DOLLAR__ ) > 0 ))  ) ) 
                    {
                    __context__.SourceCodeLine = 170;
                    // A chunk is handled only when a "</" exists and a '>' follows it. Otherwise
                    // the partial tag stays buffered.
                    if ( Functions.TestForTrue  ( ( Functions.BoolToInt( Functions.TestForTrue( Functions.Find( "</" , STRINGIN__DOLLAR__ )  ) && Functions.TestForTrue( Functions.Find( ">" , STRINGIN__DOLLAR__ , (int)( Functions.Find( "</" , STRINGIN__DOLLAR__ ) + 1 )  ) ) ))  ) ) 
                        { 
                        __context__.SourceCodeLine = 172;
                        // The search for '>' starts at the "</" position, which skips the '>' of
                        // any earlier opening tag. Example: for the buffer "<model>X</model>rest",
                        // "</" is at 9 and the '>' after it is at 16.
                        __SPLS_TMPVAR__SETVAR__C__IN__End__1  = (ushort) ( Functions.Find( ">" , STRINGIN__DOLLAR__ , (int)( Functions.Find( "</" , STRINGIN__DOLLAR__ ) ) ) ); 
                        __context__.SourceCodeLine = 173;
                        // Remove takes the first End characters out of the buffer, so the chunk
                        // runs from the buffer start through the closing tag, including any
                        // opening tags before it. In the example, Temp becomes "<model>X</model>"
                        // and "rest" stays buffered.
                        __SPLS_TMPVAR__SETVAR__1__NOLOG_V2__IN__Temp__0 .UpdateValue ( Functions.Remove ( (int)( __SPLS_TMPVAR__SETVAR__C__IN__End__1 ) , STRINGIN__DOLLAR__ )  ) ; 
                        __context__.SourceCodeLine = 174;
                        // Names are tested in a fixed order, and only the first name found in the
                        // chunk updates its output. A chunk containing none of them is dropped,
                        // because it has already been removed from the buffer.
                        if ( Functions.TestForTrue  ( ( Functions.Find( "deviceName" , __SPLS_TMPVAR__SETVAR__1__NOLOG_V2__IN__Temp__0 )  )  ) ) 
                            { 
                            __context__.SourceCodeLine = 176;
                            // The value starts one character past the name, which skips the '>' of
                            // an opening tag written as "<deviceName>", and it runs up to the
                            // first "</". Example: "<deviceName>Room1</deviceName>" gives a start
                            // of 2+10+1=13, "</" at 18, a length of 5, and the output "Room1".
                            DEVICENAME__DOLLAR__  .UpdateValue ( Functions.Mid ( __SPLS_TMPVAR__SETVAR__1__NOLOG_V2__IN__Temp__0 , (int)( (Functions.Find( "deviceName" , __SPLS_TMPVAR__SETVAR__1__NOLOG_V2__IN__Temp__0 ) + Functions.Length( "deviceName" ) + 1) ) , (int)( Functions.Find( "</" , __SPLS_TMPVAR__SETVAR__1__NOLOG_V2__IN__Temp__0 ) - (Functions.Find( "deviceName" , __SPLS_TMPVAR__SETVAR__1__NOLOG_V2__IN__Temp__0 ) + Functions.Length( "deviceName" ) + 1) )  )  ) ; 
                            } 
                        
                        else 
                            {
                            __context__.SourceCodeLine = 178;
                            if ( Functions.TestForTrue  ( ( Functions.Find( "model" , __SPLS_TMPVAR__SETVAR__1__NOLOG_V2__IN__Temp__0 )  )  ) ) 
                                { 
                                __context__.SourceCodeLine = 180;
                                // Same extraction for "model". Offsets come from the first
                                // occurrence of the name anywhere in the chunk. Example:
                                // "<model>X</model>" gives a start of 2+5+1=8, "</" at 9, and the
                                // output "X".
                                DEVICEMODEL__DOLLAR__  .UpdateValue ( Functions.Mid ( __SPLS_TMPVAR__SETVAR__1__NOLOG_V2__IN__Temp__0 , (int)( (Functions.Find( "model" , __SPLS_TMPVAR__SETVAR__1__NOLOG_V2__IN__Temp__0 ) + Functions.Length( "model" ) + 1) ) , (int)( Functions.Find( "</" , __SPLS_TMPVAR__SETVAR__1__NOLOG_V2__IN__Temp__0 ) - (Functions.Find( "model" , __SPLS_TMPVAR__SETVAR__1__NOLOG_V2__IN__Temp__0 ) + Functions.Length( "model" ) + 1) )  )  ) ; 
                                } 
                            
                            else 
                                {
                                __context__.SourceCodeLine = 182;
                                if ( Functions.TestForTrue  ( ( Functions.Find( "macAddress" , __SPLS_TMPVAR__SETVAR__1__NOLOG_V2__IN__Temp__0 )  )  ) ) 
                                    { 
                                    __context__.SourceCodeLine = 184;
                                    // Same extraction for "macAddress". The value is everything
                                    // between its opening tag and the first "</" in the chunk.
                                    MAC__DOLLAR__  .UpdateValue ( Functions.Mid ( __SPLS_TMPVAR__SETVAR__1__NOLOG_V2__IN__Temp__0 , (int)( (Functions.Find( "macAddress" , __SPLS_TMPVAR__SETVAR__1__NOLOG_V2__IN__Temp__0 ) + Functions.Length( "macAddress" ) + 1) ) , (int)( Functions.Find( "</" , __SPLS_TMPVAR__SETVAR__1__NOLOG_V2__IN__Temp__0 ) - (Functions.Find( "macAddress" , __SPLS_TMPVAR__SETVAR__1__NOLOG_V2__IN__Temp__0 ) + Functions.Length( "macAddress" ) + 1) )  )  ) ; 
                                    } 
                                
                                else 
                                    {
                                    __context__.SourceCodeLine = 186;
                                    if ( Functions.TestForTrue  ( ( Functions.Find( "firmwareVersion" , __SPLS_TMPVAR__SETVAR__1__NOLOG_V2__IN__Temp__0 )  )  ) ) 
                                        { 
                                        __context__.SourceCodeLine = 188;
                                        // Same extraction for "firmwareVersion". This test comes
                                        // before "firmwareReleasedDate", so a chunk holding both
                                        // names only updates the firmware output.
                                        FIRMWARE__DOLLAR__  .UpdateValue ( Functions.Mid ( __SPLS_TMPVAR__SETVAR__1__NOLOG_V2__IN__Temp__0 , (int)( (Functions.Find( "firmwareVersion" , __SPLS_TMPVAR__SETVAR__1__NOLOG_V2__IN__Temp__0 ) + Functions.Length( "firmwareVersion" ) + 1) ) , (int)( Functions.Find( "</" , __SPLS_TMPVAR__SETVAR__1__NOLOG_V2__IN__Temp__0 ) - (Functions.Find( "firmwareVersion" , __SPLS_TMPVAR__SETVAR__1__NOLOG_V2__IN__Temp__0 ) + Functions.Length( "firmwareVersion" ) + 1) )  )  ) ; 
                                        } 
                                    
                                    else 
                                        {
                                        __context__.SourceCodeLine = 190;
                                        if ( Functions.TestForTrue  ( ( Functions.Find( "firmwareReleasedDate" , __SPLS_TMPVAR__SETVAR__1__NOLOG_V2__IN__Temp__0 )  )  ) ) 
                                            { 
                                            __context__.SourceCodeLine = 192;
                                            // Same extraction for "firmwareReleasedDate". The
                                            // start is the name's position plus 20 plus 1.
                                            FIRMWAREDATE__DOLLAR__  .UpdateValue ( Functions.Mid ( __SPLS_TMPVAR__SETVAR__1__NOLOG_V2__IN__Temp__0 , (int)( (Functions.Find( "firmwareReleasedDate" , __SPLS_TMPVAR__SETVAR__1__NOLOG_V2__IN__Temp__0 ) + Functions.Length( "firmwareReleasedDate" ) + 1) ) , (int)( Functions.Find( "</" , __SPLS_TMPVAR__SETVAR__1__NOLOG_V2__IN__Temp__0 ) - (Functions.Find( "firmwareReleasedDate" , __SPLS_TMPVAR__SETVAR__1__NOLOG_V2__IN__Temp__0 ) + Functions.Length( "firmwareReleasedDate" ) + 1) )  )  ) ; 
                                            } 
                                        
                                        else 
                                            {
                                            __context__.SourceCodeLine = 194;
                                            if ( Functions.TestForTrue  ( ( Functions.Find( "serialNumber" , __SPLS_TMPVAR__SETVAR__1__NOLOG_V2__IN__Temp__0 )  )  ) ) 
                                                { 
                                                __context__.SourceCodeLine = 196;
                                                // Same extraction for "serialNumber", the last name
                                                // tested. If it does not match either, the chunk is
                                                // discarded.
                                                SERIALNUMBER__DOLLAR__  .UpdateValue ( Functions.Mid ( __SPLS_TMPVAR__SETVAR__1__NOLOG_V2__IN__Temp__0 , (int)( (Functions.Find( "serialNumber" , __SPLS_TMPVAR__SETVAR__1__NOLOG_V2__IN__Temp__0 ) + Functions.Length( "serialNumber" ) + 1) ) , (int)( Functions.Find( "</" , __SPLS_TMPVAR__SETVAR__1__NOLOG_V2__IN__Temp__0 ) - (Functions.Find( "serialNumber" , __SPLS_TMPVAR__SETVAR__1__NOLOG_V2__IN__Temp__0 ) + Functions.Length( "serialNumber" ) + 1) )  )  ) ; 
                                                } 
                                            
                                            }
                                        
                                        }
                                    
                                    }
                                
                                }
                            
                            }
                        
                        }
                    else 
                        {
                        // No complete closing tag remains. Leaving the loop here keeps the partial
                        // text buffered instead of retesting it endlessly.
                        break;
                        }
                        
                        
                        
                    __context__.SourceCodeLine = 168;
                    } 
                
                
                }
                
            catch (Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __Args__ ); }
            return this;
            
        }
        
    /// <summary>
    /// Creates every output and the input, registering each by its index constant, then attaches
    /// the change handler. The handler is added only after all outputs exist.
    /// </summary>
    public override void LogosSplusInitialize()
    {
        _SplusNVRAM = new SplusNVRAM( this );
        
        DEVICENAME__DOLLAR__ = new Crestron.Logos.SplusObjects.StringOutput( DEVICENAME__DOLLAR____AnalogSerialOutput__, this );
        m_StringOutputList.Add( DEVICENAME__DOLLAR____AnalogSerialOutput__, DEVICENAME__DOLLAR__ );
        
        DEVICEMODEL__DOLLAR__ = new Crestron.Logos.SplusObjects.StringOutput( DEVICEMODEL__DOLLAR____AnalogSerialOutput__, this );
        m_StringOutputList.Add( DEVICEMODEL__DOLLAR____AnalogSerialOutput__, DEVICEMODEL__DOLLAR__ );
        
        MAC__DOLLAR__ = new Crestron.Logos.SplusObjects.StringOutput( MAC__DOLLAR____AnalogSerialOutput__, this );
        m_StringOutputList.Add( MAC__DOLLAR____AnalogSerialOutput__, MAC__DOLLAR__ );
        
        FIRMWARE__DOLLAR__ = new Crestron.Logos.SplusObjects.StringOutput( FIRMWARE__DOLLAR____AnalogSerialOutput__, this );
        m_StringOutputList.Add( FIRMWARE__DOLLAR____AnalogSerialOutput__, FIRMWARE__DOLLAR__ );
        
        FIRMWAREDATE__DOLLAR__ = new Crestron.Logos.SplusObjects.StringOutput( FIRMWAREDATE__DOLLAR____AnalogSerialOutput__, this );
        m_StringOutputList.Add( FIRMWAREDATE__DOLLAR____AnalogSerialOutput__, FIRMWAREDATE__DOLLAR__ );
        
        SERIALNUMBER__DOLLAR__ = new Crestron.Logos.SplusObjects.StringOutput( SERIALNUMBER__DOLLAR____AnalogSerialOutput__, this );
        m_StringOutputList.Add( SERIALNUMBER__DOLLAR____AnalogSerialOutput__, SERIALNUMBER__DOLLAR__ );
        
        // Buffer input holding up to 1024 characters, which matches the working string's capacity.
        STRINGIN__DOLLAR__ = new Crestron.Logos.SplusObjects.BufferInput( STRINGIN__DOLLAR____AnalogSerialInput__, 1024, this );
        m_StringInputList.Add( STRINGIN__DOLLAR____AnalogSerialInput__, STRINGIN__DOLLAR__ );
        
        
        // Registers STRINGIN__DOLLAR___OnChange_0 to run whenever the serial input changes.
        STRINGIN__DOLLAR__.OnSerialChange.Add( new InputChangeHandlerWrapper( STRINGIN__DOLLAR___OnChange_0, false ) );
        
        // Builds the attribute list for an NVRAM structure that declares no members, then assigns
        // it to the base NVRAM property.
        _SplusNVRAM.PopulateCustomAttributeList( true );
        
        NVRAM = _SplusNVRAM;
        
    }
    
    /// <summary>
    /// No SIMPL# initialization is performed.
    /// </summary>
    public override void LogosSimplSharpInitialize()
    {
        
        
    }
    
    public UserModuleClass_XMLPARSER___SOLDEVO_DEVICE_INFO ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName , ReferenceID, nEncodingType ) {}
    
    /// <summary>
    /// Returns 1 for null and 0 otherwise, an integer flag instead of a bool.
    /// </summary>
    public int IsNull( object obj ) { return (obj == null) ? 1 : 0; }
    
    /// <summary>
    /// Persistent-storage structure with no members.
    /// </summary>
    [SplusStructAttribute(-1, true, false)]
    public class SplusNVRAM : SplusStructureBase
    {
    
        public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {  }
    };
    
    /// <summary>
    /// Wraps CEvent so that Reset, Set and Wait return 1 or 0 in place of the base bool results.
    /// </summary>
    public class __CEvent__ : CEvent
    {
        public __CEvent__() {}
        public new void Close() { base.Close(); }
        
        public new int Reset() { return base.Reset() ? 1 : 0; } 
        public new int Set() { return base.Set() ? 1 : 0; } 
        public new int Wait( int timeOutInMs ){ return base.Wait( timeOutInMs ) ? 1 : 0; } 
    }
    /// <summary>
    /// Wraps CMutex in the same way. WaitForMutex returns 1 when the base call returns true and 0
    /// otherwise.
    /// </summary>
    public class __CMutex__ : CMutex
    {
        public __CMutex__() {}
        public new void Close() { base.Close(); }
        
        public new void ReleaseMutex() { base.ReleaseMutex(); } 
        public new int WaitForMutex(){ return base.WaitForMutex() ? 1 : 0; } 
    }
    
}

}
