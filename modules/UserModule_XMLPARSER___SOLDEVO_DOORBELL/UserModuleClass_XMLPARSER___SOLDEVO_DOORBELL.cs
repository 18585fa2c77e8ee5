/*
 * Parses XML-like text that arrives on one serial buffer input and copies the text of selected
 * elements to ten string outputs. Each change on the buffer runs a loop. The loop cuts off the
 * text up to and including the next closing tag and looks for a known element name in that chunk.
 * It then writes the text between that name's '>' and the following "</" to the matching output.
 * Text that does not yet hold a complete closing tag stays in the buffer until the next change
 * event. LogosSplusInitialize must run before any input arrives, because it creates the input and
 * outputs and attaches the handler.
 */
using System;
using Crestron.Logos.SplusLibrary;
using Crestron.Logos.SplusObjects;
using Crestron.SimplSharp;

namespace UserModule_XMLPARSER___SOLDEVO_DOORBELL
{
    /// <summary>
    /// A module object with one buffered serial input, ten serial outputs and one change handler
    /// that ties them together. No state is kept between events except the unconsumed text left in
    /// the input buffer.
    /// </summary>
    public class UserModuleClass_XMLPARSER___SOLDEVO_DOORBELL : SplusObject
    {
        static CCriticalSection g_criticalSection = new CCriticalSection();
        
        /// <summary>
        /// Input and output indices are separate numbering spaces, so input 0 and output 0 do not
        /// clash. Each index is the key used when registering the signal in LogosSplusInitialize.
        /// </summary>
        private const uint STRINGIN__DOLLAR____AnalogSerialInput__ = 0;
        /// <summary>
        /// Output indices 0 through 9 set the order in which the ten parsed values are exposed, one
        /// output per recognised element name.
        /// </summary>
        private const uint IP__DOLLAR____AnalogSerialOutput__ = 0;
        private const uint PORT__DOLLAR____AnalogSerialOutput__ = 1;
        private const uint PROTOCOL__DOLLAR____AnalogSerialOutput__ = 2;
        private const uint MACA__DOLLAR____AnalogSerialOutput__ = 3;
        private const uint DATETIME__DOLLAR____AnalogSerialOutput__ = 4;
        private const uint ACTIVEPOST__DOLLAR____AnalogSerialOutput__ = 5;
        private const uint EVENTTYPE__DOLLAR____AnalogSerialOutput__ = 6;
        private const uint EVENTDESC__DOLLAR____AnalogSerialOutput__ = 7;
        private const uint EVENTSTATE__DOLLAR____AnalogSerialOutput__ = 8;
        private const uint SERIALNUMBER__DOLLAR____AnalogSerialOutput__ = 9;
        
        /// <summary>
        /// Accumulates incoming text up to 1024 characters. The handler removes only complete
        /// chunks, so a partial element carries over between change events.
        /// </summary>
        private BufferInput STRINGIN__DOLLAR__;
        private StringOutput IP__DOLLAR__;
        private StringOutput PORT__DOLLAR__;
        private StringOutput PROTOCOL__DOLLAR__;
        private StringOutput MACA__DOLLAR__;
        private StringOutput DATETIME__DOLLAR__;
        private StringOutput ACTIVEPOST__DOLLAR__;
        private StringOutput EVENTTYPE__DOLLAR__;
        private StringOutput EVENTDESC__DOLLAR__;
        private StringOutput EVENTSTATE__DOLLAR__;
        private StringOutput SERIALNUMBER__DOLLAR__;
        
        /// <summary>
        /// Holds the module's non-volatile structure, which declares no fields, so nothing is
        /// persisted across restarts.
        /// </summary>
        private SplusNVRAM _SplusNVRAM;
        
        /// <summary>
        /// Runs on every serial change of the buffer input and drains as many complete
        /// "...&lt;/tag&gt;" chunks as the buffer currently holds. Each chunk updates at most one
        /// output. Returns the module object itself.
        /// </summary>
        private object STRINGIN__DOLLAR___OnChange_0 ( Object __EventInfo__ )
        
            { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                CrestronString RESP;
                // RESP is given the same 1024-character capacity as the input buffer, so a removed
                // chunk always fits.
                RESP  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 1024, this );
                
                ushort I = 0;
                
                
                __context__.SourceCodeLine = 168;
                // Loops while the buffer is non-empty; the else branch below breaks out early when
                // no complete closing tag is present.
                while ( Functions.TestForTrue  ( ( Functions.Length( STRINGIN__DOLLAR__ ))  ) ) 
                    { 
                    __context__.SourceCodeLine = 170;
                    // A chunk is complete only if "</" exists and a '>' follows it. Find returns 0
                    // when the text is absent, and the second search starts one past the "</"
                    // position. For "<portNo>80</portNo><ip", Find("</") is 11 and a '>' is found
                    // at 18, so the chunk qualifies.
                    if ( Functions.TestForTrue  ( Functions.BoolToInt ( Functions.TestForTrue ( Functions.Find( "</", STRINGIN__DOLLAR__ ) ) && Functions.TestForTrue ( Functions.Find( ">", STRINGIN__DOLLAR__, (int)((Functions.Find( "</", STRINGIN__DOLLAR__ ) + 1)) ) ) ) ) ) 
                        { 
                        __context__.SourceCodeLine = 172;
                        I = (ushort) ( Functions.Find( ">", STRINGIN__DOLLAR__, (int)( Functions.Find( "</", STRINGIN__DOLLAR__ ) ) ) ) ; 
                        __context__.SourceCodeLine = 173;
                        RESP  .UpdateValue ( Functions.Remove ( (int)( I ), STRINGIN__DOLLAR__ )  ) ; 
                        __context__.SourceCodeLine = 174;
                        // Element names are tested in a fixed order and only the first match is
                        // used. A chunk that contains two known names, such as an unclosed parent
                        // element followed by a child, updates only the output whose name is
                        // tested first.
                        if ( Functions.TestForTrue  ( ( Functions.Find( "ipAddress", RESP ))  ) ) 
                            {
                            __context__.SourceCodeLine = 176;
                            IP__DOLLAR__  .UpdateValue ( Functions.Mid ( RESP ,  (int) ( Functions.Find( "ipAddress", RESP ) + Functions.Length( "ipAddress" ) + 1 ) ,  (int) ( Functions.Find( "</", RESP ) - (Functions.Find( "ipAddress", RESP ) + Functions.Length( "ipAddress" ) + 1) ) )  ) ; 
                            }
                        
                        
                        else 
                            {
                            __context__.SourceCodeLine = 178;
                            if ( Functions.TestForTrue  ( ( Functions.Find( "portNo", RESP ))  ) ) 
                                {
                                __context__.SourceCodeLine = 180;
                                // Same extraction as the ipAddress branch, with the 6-character
                                // name "portNo", so the value starts 7 characters after the name's
                                // position.
                                PORT__DOLLAR__  .UpdateValue ( Functions.Mid ( RESP ,  (int) ( Functions.Find( "portNo", RESP ) + Functions.Length( "portNo" ) + 1 ) ,  (int) ( Functions.Find( "</", RESP ) - (Functions.Find( "portNo", RESP ) + Functions.Length( "portNo" ) + 1) ) )  ) ; 
                                }
                            
                            
                            else 
                                {
                                __context__.SourceCodeLine = 182;
                                if ( Functions.TestForTrue  ( ( Functions.Find( "protocol", RESP ))  ) ) 
                                    {
                                    __context__.SourceCodeLine = 184;
                                    PROTOCOL__DOLLAR__  .UpdateValue ( Functions.Mid ( RESP ,  (int) ( Functions.Find( "protocol", RESP ) + Functions.Length( "protocol" ) + 1 ) ,  (int) ( Functions.Find( "</", RESP ) - (Functions.Find( "protocol", RESP ) + Functions.Length( "protocol" ) + 1) ) )  ) ; 
                                    }
                                
                                
                                else 
                                    {
                                    __context__.SourceCodeLine = 186;
                                    if ( Functions.TestForTrue  ( ( Functions.Find( "macAddress", RESP ))  ) ) 
                                        {
                                        __context__.SourceCodeLine = 188;
                                        MACA__DOLLAR__  .UpdateValue ( Functions.Mid ( RESP ,  (int) ( Functions.Find( "macAddress", RESP ) + Functions.Length( "macAddress" ) + 1 ) ,  (int) ( Functions.Find( "</", RESP ) - (Functions.Find( "macAddress", RESP ) + Functions.Length( "macAddress" ) + 1) ) )  ) ; 
                                        }
                                    
                                    
                                    else 
                                        {
                                        __context__.SourceCodeLine = 190;
                                        if ( Functions.TestForTrue  ( ( Functions.Find( "dateTime", RESP ))  ) ) 
                                            {
                                            __context__.SourceCodeLine = 192;
                                            DATETIME__DOLLAR__  .UpdateValue ( Functions.Mid ( RESP ,  (int) ( Functions.Find( "dateTime", RESP ) + Functions.Length( "dateTime" ) + 1 ) ,  (int) ( Functions.Find( "</", RESP ) - (Functions.Find( "dateTime", RESP ) + Functions.Length( "dateTime" ) + 1) ) )  ) ; 
                                            }
                                        
                                        
                                        else 
                                            {
                                            __context__.SourceCodeLine = 194;
                                            if ( Functions.TestForTrue  ( ( Functions.Find( "activePostCount", RESP ))  ) ) 
                                                {
                                                __context__.SourceCodeLine = 196;
                                                ACTIVEPOST__DOLLAR__  .UpdateValue ( Functions.Mid ( RESP ,  (int) ( Functions.Find( "activePostCount", RESP ) + Functions.Length( "activePostCount" ) + 1 ) ,  (int) ( Functions.Find( "</", RESP ) - (Functions.Find( "activePostCount", RESP ) + Functions.Length( "activePostCount" ) + 1) ) )  ) ; 
                                                }
                                            
                                            
                                            else 
                                                {
                                                __context__.SourceCodeLine = 198;
                                                if ( Functions.TestForTrue  ( ( Functions.Find( "eventType", RESP ))  ) ) 
                                                    {
                                                    __context__.SourceCodeLine = 200;
                                                    EVENTTYPE__DOLLAR__  .UpdateValue ( Functions.Mid ( RESP ,  (int) ( Functions.Find( "eventType", RESP ) + Functions.Length( "eventType" ) + 1 ) ,  (int) ( Functions.Find( "</", RESP ) - (Functions.Find( "eventType", RESP ) + Functions.Length( "eventType" ) + 1) ) )  ) ; 
                                                    }
                                                
                                                
                                                else 
                                                    {
                                                    __context__.SourceCodeLine = 202;
                                                    if ( Functions.TestForTrue  ( ( Functions.Find( "eventDescription", RESP ))  ) ) 
                                                        {
                                                        __context__.SourceCodeLine = 204;
                                                        EVENTDESC__DOLLAR__  .UpdateValue ( Functions.Mid ( RESP ,  (int) ( Functions.Find( "eventDescription", RESP ) + Functions.Length( "eventDescription" ) + 1 ) ,  (int) ( Functions.Find( "</", RESP ) - (Functions.Find( "eventDescription", RESP ) + Functions.Length( "eventDescription" ) + 1) ) )  ) ; 
                                                        }
                                                    
                                                    
                                                    else 
                                                        {
                                                        __context__.SourceCodeLine = 206;
                                                        if ( Functions.TestForTrue  ( ( Functions.Find( "eventState", RESP ))  ) ) 
                                                            {
                                                            __context__.SourceCodeLine = 208;
                                                            EVENTSTATE__DOLLAR__  .UpdateValue ( Functions.Mid ( RESP ,  (int) ( Functions.Find( "eventState", RESP ) + Functions.Length( "eventState" ) + 1 ) ,  (int) ( Functions.Find( "</", RESP ) - (Functions.Find( "eventState", RESP ) + Functions.Length( "eventState" ) + 1) ) )  ) ; 
                                                            }
                                                        
                                                        
                                                        else 
                                                            {
                                                            __context__.SourceCodeLine = 210;
                                                            // This is the last name tested. A chunk matching
                                                            // none of the ten names has already been removed
                                                            // from the buffer, so it is discarded without
                                                            // changing any output.
                                                            if ( Functions.TestForTrue  ( ( Functions.Find( "serialNumber", RESP ))  ) ) 
                                                                {
                                                                __context__.SourceCodeLine = 212;
                                                                SERIALNUMBER__DOLLAR__  .UpdateValue ( Functions.Mid ( RESP ,  (int) ( Functions.Find( "serialNumber", RESP ) + Functions.Length( "serialNumber" ) + 1 ) ,  (int) ( Functions.Find( "</", RESP ) - (Functions.Find( "serialNumber", RESP ) + Functions.Length( "serialNumber" ) + 1) ) )  ) ; 
                                                                }
                                                            
                                                            }
                                                        
                                                        }
                                                    
                                                    }
                                                
                                                }
                                            
                                            }
                                        
                                        }
                                    
                                    }
                                
                                }
                            
                            }
                        
                        }
                    
                    else 
                        {
                        // Leaves the incomplete tail in the buffer. More characters arriving on
                        // the input raise another change event, which resumes parsing from that
                        // tail.
                        break;
                        }
                    
                    __context__.SourceCodeLine = 168;
                    } // DWend
                
                
            }
            catch (Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __SignalEventArg__ ); }
            // Returned after the catch and finally blocks have run. An exception inside the loop
            // is handed to ObjectCatchHandler and ends processing for this event. Any chunks
            // already removed stay removed.
            return this;
            
        }
        
    /// <summary>
    /// Wires the module. Outputs and the input are created and registered by index before the
    /// change handler is attached. After that, NVRAM is assigned the module's structure.
    /// </summary>
    public override void LogosSplusInitialize()
    {
        _SplusNVRAM = new SplusNVRAM( this );
        
        // Each output is registered in m_StringOutputList under the same index passed to its
        // constructor, so the two must stay equal when outputs are added or reordered.
        IP__DOLLAR__ = new StringOutput( IP__DOLLAR____AnalogSerialOutput__, this );
        m_StringOutputList.Add( IP__DOLLAR____AnalogSerialOutput__, IP__DOLLAR__ );
        
        PORT__DOLLAR__ = new StringOutput( PORT__DOLLAR____AnalogSerialOutput__, this );
        m_StringOutputList.Add( PORT__DOLLAR____AnalogSerialOutput__, PORT__DOLLAR__ );
        
        PROTOCOL__DOLLAR__ = new StringOutput( PROTOCOL__DOLLAR____AnalogSerialOutput__, this );
        m_StringOutputList.Add( PROTOCOL__DOLLAR____AnalogSerialOutput__, PROTOCOL__DOLLAR__ );
        
        MACA__DOLLAR__ = new StringOutput( MACA__DOLLAR____AnalogSerialOutput__, this );
        m_StringOutputList.Add( MACA__DOLLAR____AnalogSerialOutput__, MACA__DOLLAR__ );
        
        DATETIME__DOLLAR__ = new StringOutput( DATETIME__DOLLAR____AnalogSerialOutput__, this );
        m_StringOutputList.Add( DATETIME__DOLLAR____AnalogSerialOutput__, DATETIME__DOLLAR__ );
        
        ACTIVEPOST__DOLLAR__ = new StringOutput( ACTIVEPOST__DOLLAR____AnalogSerialOutput__, this );
        m_StringOutputList.Add( ACTIVEPOST__DOLLAR____AnalogSerialOutput__, ACTIVEPOST__DOLLAR__ );
        
        EVENTTYPE__DOLLAR__ = new StringOutput( EVENTTYPE__DOLLAR____AnalogSerialOutput__, this );
        m_StringOutputList.Add( EVENTTYPE__DOLLAR____AnalogSerialOutput__, EVENTTYPE__DOLLAR__ );
        
        EVENTDESC__DOLLAR__ = new StringOutput( EVENTDESC__DOLLAR____AnalogSerialOutput__, this );
        m_StringOutputList.Add( EVENTDESC__DOLLAR____AnalogSerialOutput__, EVENTDESC__DOLLAR__ );
        
        EVENTSTATE__DOLLAR__ = new StringOutput( EVENTSTATE__DOLLAR____AnalogSerialOutput__, this );
        m_StringOutputList.Add( EVENTSTATE__DOLLAR____AnalogSerialOutput__, EVENTSTATE__DOLLAR__ );
        
        SERIALNUMBER__DOLLAR__ = new StringOutput( SERIALNUMBER__DOLLAR____AnalogSerialOutput__, this );
        m_StringOutputList.Add( SERIALNUMBER__DOLLAR____AnalogSerialOutput__, SERIALNUMBER__DOLLAR__ );
        
        // The 1024 given here is the buffer's capacity, which RESP in the handler mirrors.
        STRINGIN__DOLLAR__ = new BufferInput( STRINGIN__DOLLAR____AnalogSerialInput__, 1024, this );
        m_StringInputList.Add( STRINGIN__DOLLAR____AnalogSerialInput__, STRINGIN__DOLLAR__ );
        
        
        // Attaching the handler after the input exists means every serial change on input 0
        // invokes STRINGIN__DOLLAR___OnChange_0.
        STRINGIN__DOLLAR__.OnSerialChange.Add( new InputChangeHandlerWrapper( STRINGIN__DOLLAR___OnChange_0, false ) );
        
        // Builds the attribute list for the NVRAM structure before it is published through NVRAM
        // on the next line.
        _SplusNVRAM.PopulateCustomAttributeList( true );
        
        NVRAM = _SplusNVRAM;
        
    }
    
    /// <summary>
    /// No SIMPL# initialisation is needed; all setup happens in LogosSplusInitialize.
    /// </summary>
    public override void LogosSimplSharpInitialize()
    {
        
        
    }
    
    /// <summary>
    /// Passes the instance name, reference ID and string encoding straight to SplusObject. Signals
    /// are not created here but in LogosSplusInitialize.
    /// </summary>
    public UserModuleClass_XMLPARSER___SOLDEVO_DOORBELL ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}
    
    
    
    /// <summary>
    /// Exposes CEvent results as integers, 1 for true and 0 for false, for callers that expect
    /// integer results.
    /// </summary>
    public class __CEvent__ : CEvent
    {
        public __CEvent__() {}
        public void Close() { base.Close(); }
        /// <summary>
        /// Reset, Set and Wait all map the base boolean to 1 or 0; Wait's timeout is passed through
        /// unchanged in milliseconds.
        /// </summary>
        public int Reset() { return base.Reset() ? 1 : 0; } 
        public int Set() { return base.Set() ? 1 : 0; }
        public int Wait( int timeOutInMs ) { return base.Wait( timeOutInMs ) ? 1 : 0; }
    }
    
    /// <summary>
    /// Exposes CMutex with WaitForMutex returning 1 on success and 0 otherwise.
    /// </summary>
    public class __CMutex__ : CMutex
    {
        public __CMutex__() {}
        public void Close() { base.Close(); }
        public void ReleaseMutex() { base.ReleaseMutex(); }
        public int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
    }
    /// <summary>
    /// Returns 1 when obj is null and 0 otherwise, giving an integer test instead of a bool.
    /// </summary>
    public int IsNull( object obj ){ return (obj == null) ? 1 : 0; }
    /// <summary>
    /// An NVRAM structure with no members, so PopulateCustomAttributeList has no fields to
    /// describe.
    /// </summary>
    [SplusStructAttribute(-1, true, false)]
    public class SplusNVRAM : SplusStructureBase
    {
    
        public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
        
    }
    
    
}

}
