/*
 * Turns any change on a string input into one fixed HTTP request line on a string output.
 * LogosSplusInitialize creates the input (up to 64 characters) and the output, registers each
 * under index 0 in its list, and attaches the change handler, so changes are only handled after it
 * has run. When the input changes, the handler ignores the received text and writes the same GET
 * request line, ending in CR LF, to the output. The NVRAM structure holds no fields.
 */
using System;
using Crestron.SimplSharp;
using Crestron.Logos.SplusObjects;

namespace UserModule_CALVATIA
{
    public class UserModuleClass_CALVATIA : SplusObject
    {
        
        
        /// <summary>
        /// Runs on each change of the input, but never reads the new value, so any text, including
        /// an empty one, produces the same output. Exceptions go to ObjectCatchHandler, and
        /// ObjectFinallyHandler runs for the event in every case.
        /// </summary>
        private object DIRECTION_COMMAND__DOLLAR___OnChange_0 (object __EventInfo__)
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                __context__.SourceCodeLine = 42;
                // Only a single CR LF follows the request line, so the output carries no headers
                // and no terminating blank line.
                FORMATTED_DIRECTION_COMMAND__DOLLAR__  .UpdateValue ( "GET /ISAPI/Event/notification/alertStream HTTP/1.1\r\n"  ) ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __SignalEventArg__ ); }
            return this;
            
        }
        
        public override void LogosSplusInitialize()
        {
            
            _SplusNVRAM = new SplusNVRAM( this );
            
            // The 64 sets the input's maximum length; since the handler ignores the contents, this
            // limit has no effect on the output.
            DIRECTION_COMMAND__DOLLAR__ = new StringInput( DIRECTION_COMMAND__DOLLAR____AnalogSerialInput__, 64, this );
            m_StringInputList.Add( DIRECTION_COMMAND__DOLLAR____AnalogSerialInput__, DIRECTION_COMMAND__DOLLAR__ );
            
            FORMATTED_DIRECTION_COMMAND__DOLLAR__ = new StringOutput( FORMATTED_DIRECTION_COMMAND__DOLLAR____AnalogSerialOutput__, this );
            m_StringOutputList.Add( FORMATTED_DIRECTION_COMMAND__DOLLAR____AnalogSerialOutput__, FORMATTED_DIRECTION_COMMAND__DOLLAR__ );
            
            // Ties the input's serial-change event to the handler above, which is the only code
            // that writes the output.
            DIRECTION_COMMAND__DOLLAR__.OnSerialChange.Add( new InputChangeHandlerWrapper( new Amib.Threading.Internal.SmartThreadSPLUSGLobalEventHandler( DIRECTION_COMMAND__DOLLAR___OnChange_0 ), false ) );
            
            _SplusNVRAM.PopulateCustomAttributeList( true );
            
            NVRAM = _SplusNVRAM;
            
        }
        
        public override void LogosSimplSharpInitialize()
        {
            
            
        }
        
        public UserModuleClass_CALVATIA ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName , ReferenceID, nEncodingType ) {}
        
        /// <summary>
        /// Both signals use index 0 without clashing because they are kept in separate input and
        /// output lists.
        /// </summary>
        const uint DIRECTION_COMMAND__DOLLAR____AnalogSerialInput__ = 0;
        const uint FORMATTED_DIRECTION_COMMAND__DOLLAR____AnalogSerialOutput__ = 0;
        StringInput DIRECTION_COMMAND__DOLLAR__; 
        StringOutput FORMATTED_DIRECTION_COMMAND__DOLLAR__; 
        SplusNVRAM _SplusNVRAM = null;
        
        /// <summary>
        /// This class and __CMutex__ below wrap the base classes and turn their boolean results
        /// into 1 or 0 integers.
        /// </summary>
        public class __CEvent__ : CEvent
        {
            public __CEvent__() {}
            public new void Close() { base.Close(); }
            public new int Reset() { return base.Reset() ? 1 : 0; }
            public new int Set() { return base.Set() ? 1 : 0; }
            public new int Wait( int timeOutInMs ) { return base.Wait( timeOutInMs ) ? 1 : 0; }
        }
        public class __CMutex__ : CMutex
        {
            public __CMutex__() {}
            public new void Close() { base.Close(); }
            public new void ReleaseMutex() { base.ReleaseMutex(); }
            public new int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
         }
            /// <summary>
            /// Returns 1 for null and 0 for anything else, in the same integer style as the
            /// wrappers.
            /// </summary>
            public int IsNull( object obj ){ return (obj == null) ? 1 : 0; }
            
        
        
        /// <summary>
        /// Declares no members, so the module keeps nothing in nonvolatile memory.
        /// </summary>
        [SplusStructAttribute(-1, true, false)]
            public class SplusNVRAM : SplusStructureBase
        {
        
            public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
            
        }
        
        static CCriticalSection g_criticalSection = new CCriticalSection();
        
        
    }
    
    
}
