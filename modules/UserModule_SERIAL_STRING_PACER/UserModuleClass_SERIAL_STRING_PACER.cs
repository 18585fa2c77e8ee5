/*
 * Sends incoming strings back out one at a time, spaced by a delay. Each string that arrives on
 * INSTRING is stored in one of 50 slots along with a rising sequence number. A loop that never
 * ends, started from FunctionMain, sends the waiting string with the smallest sequence number on
 * OUTSTRING, then waits DELAYTIME before its next pass. The input handler and the loop share
 * ROTARY, STRINGSWAITING and SERIALNUM. A slot is free when its ORDER is 0, and STRINGSWAITING
 * counts the slots in use. Output order follows sequence numbers rather than slot positions, so a
 * string placed in a reused low slot still goes out after strings that arrived before it.
 */
using System;
using Crestron.SimplSharp;
using Crestron.Logos.SplusLibrary;
using Crestron.Logos.SplusObjects;

namespace UserModule_SERIAL_STRING_PACER
{
    public class UserModuleClass_SERIAL_STRING_PACER : SplusObject
    {
        
        static CCriticalSection g_criticalSection = new CCriticalSection();
        const uint INSTRING__AnalogSerialInput__ = 0;
        const uint DELAYTIME__AnalogSerialInput__ = 1;
        const uint OUTSTRING__AnalogSerialOutput__ = 0;
        StringInput INSTRING;
        AnalogInput DELAYTIME;
        StringOutput OUTSTRING;
        /// <summary>
        /// Slots are indexed 1 through 50. ORDER 0 marks a slot as free, and any other ORDER is the
        /// stored string's sequence number.
        /// </summary>
        ROW[] ROTARY;
        ushort I = 0;
        ushort J = 0;
        /// <summary>
        /// The count of filled slots, raised by the input handler and lowered by the send loop.
        /// </summary>
        ushort STRINGSWAITING = 0;
        ushort LOWEST = 0;
        /// <summary>
        /// The last sequence number handed out. It starts again from 1 whenever a string arrives
        /// while nothing is waiting.
        /// </summary>
        ushort SERIALNUM = 0;
        /// <summary>
        /// The slot picked by the latest scan. It is not cleared between passes.
        /// </summary>
        ushort LOWROW = 0;
        SplusNVRAM _SplusNVRAM;
        /// <summary>
        /// Stores the new string in the first free slot, scanning upward from 1. When all 50 slots
        /// are full the loop ends without breaking, and the string is not stored.
        /// </summary>
        object INSTRING_OnChange_0 ( Object __EventInfo__ )
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                
                __context__.SourceCodeLine = 45;
                ushort __FN_FORSTART_VAL__1 = (ushort) ( 1 ) ;
                ushort __FN_FOREND_VAL__1 = (ushort) ( 50 ) ;
                int __FN_FORSTEP_VAL__1 = (int)1; 
                for ( I  = __FN_FORSTART_VAL__1; (__FN_FORSTEP_VAL__1 > 0)  ? ( (I  >= __FN_FORSTART_VAL__1) && (I  <= __FN_FOREND_VAL__1) ) : ( (I  <= __FN_FORSTART_VAL__1) && (I  >= __FN_FOREND_VAL__1) ) ; I  += (ushort)__FN_FORSTEP_VAL__1) 
                    { 
                    __context__.SourceCodeLine = 47;
                    if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( ROTARY [ I ] .ORDER == 0 ))  ) ) 
                        { 
                        __context__.SourceCodeLine = 50;
                        // Numbering restarts when nothing is waiting, which keeps sequence numbers
                        // small. For example, once A and B have both been sent, the next string
                        // gets ORDER 1 again.
                        if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( STRINGSWAITING == 0 ))  ) ) 
                            {
                            __context__.SourceCodeLine = 50;
                            SERIALNUM = (ushort) ( 0 ) ;
                            } 
                        
                        __context__.SourceCodeLine = 51;
                        SERIALNUM = (ushort) ( (SERIALNUM + 1) ) ; 
                        __context__.SourceCodeLine = 52;
                        ROTARY [ I ] . ORDER = (ushort) ( SERIALNUM ) ; 
                        __context__.SourceCodeLine = 53;
                        ROTARY [ I ] . PAYLOAD .UpdateValue ( INSTRING  ) ; 
                        __context__.SourceCodeLine = 54;
                        STRINGSWAITING = (ushort) ( (STRINGSWAITING + 1) ) ; 
                        __context__.SourceCodeLine = 55;
                        // Stops after the first free slot, so each string takes exactly one slot.
                        break ; 
                        } 
                    
                    __context__.SourceCodeLine = 45;
                    } 
                
                
                }
                catch (Exception e) { ObjectCatchHandler(e); }
                finally { ObjectFinallyHandler( __SignalEventArg__ ); }
            return this;
        }
        
        /// <summary>
        /// Clears the slots and counters, then loops forever. Each pass sends at most one string,
        /// so strings leave no faster than one per delay period.
        /// </summary>
        public override object FunctionMain (  object __obj__ ) 
            { 
            try
            {
                SplusExecutionContext __context__ = SplusFunctionMainStartCode();
                
                
                __context__.SourceCodeLine = 64;
                ushort __FN_FORSTART_VAL__1 = (ushort) ( 1 ) ;
                ushort __FN_FOREND_VAL__1 = (ushort) ( 50 ) ;
                int __FN_FORSTEP_VAL__1 = (int)1; 
                for ( I  = __FN_FORSTART_VAL__1; (__FN_FORSTEP_VAL__1 > 0)  ? ( (I  >= __FN_FORSTART_VAL__1) && (I  <= __FN_FOREND_VAL__1) ) : ( (I  <= __FN_FORSTART_VAL__1) && (I  >= __FN_FOREND_VAL__1) ) ; I  += (ushort)__FN_FORSTEP_VAL__1) 
                    {
                    __context__.SourceCodeLine = 66;
                    ROTARY [ I ] . ORDER = (ushort) ( 0 ) ; 
                    __context__.SourceCodeLine = 67;
                    ROTARY [ I ] . PAYLOAD  .UpdateValue ( ""  ) ; 
                    __context__.SourceCodeLine = 64;
                    } 
                
                __context__.SourceCodeLine = 69;
                STRINGSWAITING = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 70;
                SERIALNUM = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 71;
                LOWEST = (ushort) ( 1 ) ; 
                __context__.SourceCodeLine = 73;
                while ( Functions.TestForTrue  ( ( 1)  ) ) 
                    { 
                    __context__.SourceCodeLine = 75;
                    if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( STRINGSWAITING > 0 ))  ) ) 
                        { 
                        __context__.SourceCodeLine = 78;
                        // Starts above any sequence number in normal use, so the first filled slot
                        // the scan reaches becomes the candidate. The strict less-than keeps the
                        // lowest-numbered slot.
                        LOWEST = (ushort) ( 65534 ) ; 
                        __context__.SourceCodeLine = 79;
                        ushort __FN_FORSTART_VAL__2 = (ushort) ( 1 ) ;
                        ushort __FN_FOREND_VAL__2 = (ushort) ( 50 ) ;
                        int __FN_FORSTEP_VAL__2 = (int)1; 
                        for ( J  = __FN_FORSTART_VAL__2; (__FN_FORSTEP_VAL__2 > 0)  ? ( (J  >= __FN_FORSTART_VAL__2) && (J  <= __FN_FOREND_VAL__2) ) : ( (J  <= __FN_FORSTART_VAL__2) && (J  >= __FN_FOREND_VAL__2) ) ; J  += (ushort)__FN_FORSTEP_VAL__2) 
                            { 
                            __context__.SourceCodeLine = 81;
                            // Example: A is in slot 1 with ORDER 1 and B is in slot 2 with ORDER
                            // 2. A is sent and slot 1 is freed. C then arrives, goes into slot 1
                            // and gets ORDER 3. The next scan picks slot 2 because 2 < 3, so B is
                            // sent before C.
                            if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( Functions.TestForTrue ( Functions.BoolToInt( ROTARY[ J ].ORDER > 0 ) ) && Functions.TestForTrue ( Functions.BoolToInt( ROTARY[ J ].ORDER < LOWEST ) ) ))  ) ) 
                                { 
                                __context__.SourceCodeLine = 83;
                                LOWEST = (ushort) ( ROTARY[ J ].ORDER ) ; 
                                __context__.SourceCodeLine = 84;
                                LOWROW = (ushort) ( J ) ; 
                                } 
                            
                            __context__.SourceCodeLine = 79;
                            }
                        
                        __context__.SourceCodeLine = 90;
                        // LOWROW keeps its value from earlier passes, so this check stops an
                        // emptied slot from being sent again. Slot 0 is never filled, so a LOWROW
                        // of 0 also fails this check.
                        if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( ROTARY[ LOWROW ].ORDER > 0))  ) ) 
                            { 
                            __context__.SourceCodeLine = 92;
                            OUTSTRING  .UpdateValue ( ROTARY [ LOWROW ] . PAYLOAD  ) ; 
                            __context__.SourceCodeLine = 93;
                            ROTARY [ LOWROW ] . ORDER = (ushort) ( 0 ) ; 
                            __context__.SourceCodeLine = 94;
                            ROTARY [ LOWROW ] . PAYLOAD  .UpdateValue ( ""  ) ; 
                            __context__.SourceCodeLine = 95;
                            // The slot and the count are cleared together, which keeps
                            // STRINGSWAITING equal to the number of slots with a nonzero ORDER.
                            STRINGSWAITING = (ushort) ( (STRINGSWAITING - 1) ) ; 
                            } 
                        
                        } 
                    
                    __context__.SourceCodeLine = 98;
                    // The delay runs on every pass, even when nothing is waiting. It therefore
                    // sets both the gap between output strings and how often an empty queue is
                    // checked.
                    Functions.Delay (  (int) ( DELAYTIME .UshortValue ) ) ; 
                    __context__.SourceCodeLine = 73;
                    } 
                
                
                }
                catch (Exception e) { ObjectCatchHandler(e); }
                finally { ObjectFinallyHandler(); }
            return __obj__; 
            }
            
        public override void LogosSplusInitialize()
        {
            _SplusNVRAM = new SplusNVRAM( this );
            
            // Holds 51 entries so the loops can index slots 1 through 50. Entry 0 is never
            // written, so its ORDER stays 0.
            ROTARY  = new ROW[ 51 ];
            for( uint i = 0; i < 51; i++ )
            {
                ROTARY [i] = new ROW( this, true );
                ROTARY [i].PopulateCustomAttributeList( false );
            }
                
            DELAYTIME = new AnalogInput( DELAYTIME__AnalogSerialInput__, this );
            m_AnalogInputList.Add( DELAYTIME__AnalogSerialInput__, DELAYTIME );
            
            // Input strings are limited to 100 characters, which matches the capacity of each
            // slot's PAYLOAD.
            INSTRING = new StringInput( INSTRING__AnalogSerialInput__, 100, this );
            m_StringInputList.Add( INSTRING__AnalogSerialInput__, INSTRING );
            
            OUTSTRING = new StringOutput( OUTSTRING__AnalogSerialOutput__, this );
            m_StringOutputList.Add( OUTSTRING__AnalogSerialOutput__, OUTSTRING );
            
            
            // Connects INSTRING changes to the handler that places each new string in a slot.
            INSTRING.OnSerialChange.Add( new InputChangeHandlerWrapper( INSTRING_OnChange_0, false ) );
            
            _SplusNVRAM.PopulateCustomAttributeList( true );
            
            NVRAM = _SplusNVRAM;
            
        }
        
        public override void LogosSimplSharpInitialize()
        {
            
            
        }
        
        public UserModuleClass_SERIAL_STRING_PACER ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}
        /// <summary>
        /// Returns 1 for null and 0 otherwise, giving an integer truth value.
        /// </summary>
        public int IsNull (  object obj )
        {
            
            
            if ( obj == null )
            {
            return 1;
            }
            return 0;
            
        }
        
        /// <summary>
        /// This structure declares no fields, so it holds no values for this module.
        /// </summary>
        [SplusStructAttribute(-1, true, false)]
        public class SplusNVRAM : SplusStructureBase
        {
        
            public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
            
            
        }
        
        
        /// <summary>
        /// Passes calls through to CEvent and turns its boolean results into 1 or 0.
        /// </summary>
        public class __CEvent__ : CEvent
        {
            public __CEvent__() : base() {}
            public void Close() { base.Close(); }
        
            public int Reset() { return base.Reset() ? 1 : 0; }
        
            public int Set() { return base.Set() ? 1 : 0; }
        
            public int Wait( int timeOutInMs ) { return base.Wait( timeOutInMs ) ? 1 : 0; }
        }
            
        /// <summary>
        /// Passes calls through to CMutex and turns the result of waiting into 1 or 0.
        /// </summary>
        public class __CMutex__ : CMutex
        {
            public __CMutex__() : base() {}
            public void Close() { base.Close(); }
        
            public void ReleaseMutex() { base.ReleaseMutex(); }
        
            public int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
        }
    }
    /// <summary>
    /// One queue slot. ORDER is 0 while the slot is free and the string's sequence number while it
    /// is filled.
    /// </summary>
    [SplusStructAttribute(-1, true, false)]
    public class ROW : SplusStructureBase
    {
        [SplusStructAttribute(0, false, false)]
        public ushort  ORDER = 0;
        
        [SplusStructAttribute(1, false, false)]
        public CrestronString  PAYLOAD;
        
        /// <summary>
        /// Each payload is an ASCII string with a 100-character capacity, the same limit as the
        /// input.
        /// </summary>
        public ROW( SplusObject __caller__, bool bIsStructureVolatile ) : base( __caller__, bIsStructureVolatile ) { PAYLOAD  = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 100, Owner ); }
        
    }
    
}
