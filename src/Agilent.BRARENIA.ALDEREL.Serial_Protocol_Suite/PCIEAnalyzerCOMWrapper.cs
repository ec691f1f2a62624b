/*
 * Adapts the generic AnalyzerCOMWrapper interface to a PCIe analyzer reached over COM, holding one
 * analyzer object and one control object obtained for a host and session handle. Each overridden
 * call turns the caller's generic enum (property, status, FPGA, module or probe board item) into
 * its PCIe counterpart with a switch, forwards it to one of the two COM objects, and returns the
 * result unchanged. Events raised by the analyzer object flow the other way: handlers subscribed
 * in the constructor map the PCIe enum back to the generic one and raise this class's own events.
 * Every forwarding method shares one error path: a COMException whose code IsFatalError accepts
 * brings up one process-wide message box and an exit request, and the exception is then rethrown
 * to the caller.
 */
using AgtPCIE;
using AgtSession;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
    //************************************************************************************************************************************
    //      PCIE Class
    //************************************************************************************************************************************
    public class PCIEAnalyzerCOMWrapper : AnalyzerCOMWrapper
    {
        #region local variables...

        //***********************
        // local variables
        //***********************

        private AgtPCIEAnalyzer Analyzer;
        /// <summary>
        /// Second COM object for the same host and session. It serves the software package check,
        /// FPGA and module info, and probe board calls, while Analyzer serves capture, packet,
        /// status and trigger sequencer calls.
        /// </summary>
        private AgtPCIEControl Control;

        /// <summary>
        /// Static, so it is shared by every instance of this wrapper. Once any instance has shown
        /// the fatal error message, no instance in the process shows it again. Nothing in this
        /// class resets it to false.
        /// </summary>
        private static bool AlreadyNotified = false;

        #endregion

        #region COM Wrapper functions...

        //**************************************************************************************
        //  PCIEAnalyzerCOMWrapper()
        //**************************************************************************************
        public PCIEAnalyzerCOMWrapper(string host, int sessionHandle)
        {
            // Both COM objects are requested with the same host and session handle, so the
            // Analyzer and Control calls made through this wrapper go out with one pair of
            // connection arguments.
            Analyzer = CreateCOMObjects.GetAnalyzer(host, sessionHandle);
            Control = CreateCOMObjects.GetControl(host, sessionHandle);

            // The four subscriptions bind analyzer events to the private handlers in the event
            // handling region, which translate the arguments and re-raise them as this class's
            // events. Without them, subscribers to this wrapper would never be notified.
            Analyzer.AnalyzerPropChanged += new AnalyzerPropChangedHandler(Analyzer_AnalyzerPropChanged);
            Analyzer.StatusChanged += new StatusChangedHandler(Analyzer_StatusChanged);
            Analyzer.TrigSeqChanged += new TrigSeqValueHandler(Analyzer_TrigSeqChanged);
            Analyzer.TrigSeqStateChanged += new TrigSeqStateHandler(Analyzer_TrigSeqStateChanged);
        }

        //**************************************************************************************
        //  PCIEAnalyzerCOMWrapper()
        //**************************************************************************************
        ~PCIEAnalyzerCOMWrapper()
        {

            // Runs on the finalizer thread when the wrapper is collected. Each object is released
            // only if the runtime reports it as a COM object, and a COMException from a release is
            // caught and ignored so that it does not escape the finalizer.
            try
            {
                if (Marshal.IsComObject(Analyzer))
                    Marshal.ReleaseComObject(Analyzer);
                if (Marshal.IsComObject(Control))
                    Marshal.ReleaseComObject(Control);
            }
            catch (COMException)
            {

            }
        }

        //**************************************************************************************
        //  PropertyGet()
        //**************************************************************************************
        public override int PropertyGet(int portHandle, AnalyzerProperty prop)
        {

            // The starting value doubles as the fallback. An AnalyzerProperty value that matches
            // no case below leaves localProp at the auto polarity detect property, so the read
            // goes to that property rather than failing. For example, AUTO_POLARITY_DETECT and any
            // unmatched value both reach AnalyzerPropGet as PCIE_ANALYZER_POLARITY_AUTO_DETECT.
            EPCIEAnalyzerProp localProp = EPCIEAnalyzerProp.PCIE_ANALYZER_POLARITY_AUTO_DETECT;

            try
            {

                // Maps each generic property to the PCIe property with the matching name, one to
                // one. This case list has to stay in step with the one in PropertySet and with the
                // reverse mapping in Analyzer_AnalyzerPropChanged, or reads, writes and change
                // events will disagree about a property.
                switch (prop)
                {
                    case AnalyzerProperty.DUT_CONNECTIVITY:
                        localProp = EPCIEAnalyzerProp.PCIE_ANALYZER_DUT_CONNECTIVITY;
                        break;

                    case AnalyzerProperty.TRIGGER_POSITION:
                        localProp = EPCIEAnalyzerProp.PCIE_ANALYZER_TRIGGER_POSITION;
                        break;

                    case AnalyzerProperty.CLOCK_SOURCE:
                        localProp = EPCIEAnalyzerProp.PCIE_ANALYZER_CLOCK_SOURCE;
                        break;

                    case AnalyzerProperty.RX_RESET:
                        localProp = EPCIEAnalyzerProp.PCIE_ANALYZER_RX_RESET;
                        break;

                    case AnalyzerProperty.MAX_TRACEMEMORY_DEPTH:
                        localProp = EPCIEAnalyzerProp.PCIE_ANALYZER_MAX_TRACEMEMORY_DEPTH;
                        break;

                    case AnalyzerProperty.AUTO_POLARITY_DETECT:
                        localProp = EPCIEAnalyzerProp.PCIE_ANALYZER_POLARITY_AUTO_DETECT;
                        break;

                    case AnalyzerProperty.LANE_REVERSAL:
                        localProp = EPCIEAnalyzerProp.PCIE_ANALYZER_LANE_REVERSAL;
                        break;

                    case AnalyzerProperty.LINKWIDTH:
                        localProp = EPCIEAnalyzerProp.PCIE_ANALYZER_LINKWIDTH;
                        break;

                    case AnalyzerProperty.POLARITY:
                        localProp = EPCIEAnalyzerProp.PCIE_ANALYZER_POLARITY;
                        break;

                    case AnalyzerProperty.SCRAMBLE:
                        localProp = EPCIEAnalyzerProp.PCIE_ANALYZER_SCRAMBLE;
                        break;

                    case AnalyzerProperty.SPEC_REVISION:
                        localProp = EPCIEAnalyzerProp.PCIE_ANALYZER_SPEC_REVISION;
                        break;

                    case AnalyzerProperty.TRACEMEMORY_DEPTH:
                        localProp = EPCIEAnalyzerProp.PCIE_ANALYZER_TRACEMEMORY_DEPTH;
                        break;

                }//switch (prop)

                // The port handle goes in and the integer value comes back without any check or
                // conversion. The meaning of the number depends entirely on the property that was
                // selected.
                return Analyzer.AnalyzerPropGet(portHandle, localProp);

            }//try
            catch (COMException e)
            {
                // ErrorCode holds the HRESULT carried by the COM exception. Only the codes
                // IsFatalError accepts lead to the message box and exit request; all others go
                // straight to the rethrow.
                if (IsFatalError(e.ErrorCode))
                {
                    InformUserAndExit();
                }

                // Rethrown whether or not the error was fatal. Application.Exit returns to this
                // point after asking the message loops to close, so the caller still receives the
                // exception and cannot mistake the failed call for a success.
                throw e;
            }
        }

        //**************************************************************************************
        //  PropertySet()
        //**************************************************************************************
        public override void PropertySet(int portHandle, AnalyzerProperty prop, int val)
        {

            try
            {

                // Same fallback rule as in PropertyGet: an unmatched property writes val to the
                // auto polarity detect property. The declaration sits inside the try here, unlike
                // in PropertyGet, but that does not change behaviour.
                EPCIEAnalyzerProp localProp = EPCIEAnalyzerProp.PCIE_ANALYZER_POLARITY_AUTO_DETECT;

                switch (prop)
                {
                    case AnalyzerProperty.DUT_CONNECTIVITY:
                        localProp = EPCIEAnalyzerProp.PCIE_ANALYZER_DUT_CONNECTIVITY;
                        break;

                    case AnalyzerProperty.CLOCK_SOURCE:
                        localProp = EPCIEAnalyzerProp.PCIE_ANALYZER_CLOCK_SOURCE;
                        break;

                    case AnalyzerProperty.TRIGGER_POSITION:
                        localProp = EPCIEAnalyzerProp.PCIE_ANALYZER_TRIGGER_POSITION;
                        break;

                    case AnalyzerProperty.RX_RESET:
                        localProp = EPCIEAnalyzerProp.PCIE_ANALYZER_RX_RESET;
                        break;

                    case AnalyzerProperty.MAX_TRACEMEMORY_DEPTH:
                        localProp = EPCIEAnalyzerProp.PCIE_ANALYZER_MAX_TRACEMEMORY_DEPTH;
                        break;

                    case AnalyzerProperty.AUTO_POLARITY_DETECT:
                        localProp = EPCIEAnalyzerProp.PCIE_ANALYZER_POLARITY_AUTO_DETECT;
                        break;

                    case AnalyzerProperty.LANE_REVERSAL:
                        localProp = EPCIEAnalyzerProp.PCIE_ANALYZER_LANE_REVERSAL;
                        break;

                    case AnalyzerProperty.LINKWIDTH:
                        localProp = EPCIEAnalyzerProp.PCIE_ANALYZER_LINKWIDTH;
                        break;

                    case AnalyzerProperty.POLARITY:
                        localProp = EPCIEAnalyzerProp.PCIE_ANALYZER_POLARITY;
                        break;

                    case AnalyzerProperty.SCRAMBLE:
                        localProp = EPCIEAnalyzerProp.PCIE_ANALYZER_SCRAMBLE;
                        break;

                    case AnalyzerProperty.SPEC_REVISION:
                        localProp = EPCIEAnalyzerProp.PCIE_ANALYZER_SPEC_REVISION;
                        break;

                    case AnalyzerProperty.TRACEMEMORY_DEPTH:
                        localProp = EPCIEAnalyzerProp.PCIE_ANALYZER_TRACEMEMORY_DEPTH;
                        break;

                }

                // val is written exactly as given. This class checks no range, so any rejection
                // has to come from the analyzer as a COMException, which takes the shared error
                // path below.
                Analyzer.AnalyzerPropSet(portHandle, localProp, val);

            }//try
            catch (COMException e)
            {
                if (IsFatalError(e.ErrorCode))
                {
                    InformUserAndExit();
                }

                throw e;
            }
        }

        //**************************************************************************************
        //  GotoPacket()
        //**************************************************************************************
        public override void GotoPacket(int ptr, int packetNr)
        {

            try
            {
                // Forwards the pointer handle ptr to the analyzer's GotoFirstPacket call. Errors
                // follow the shared fatal check and rethrow.
                Analyzer.GotoFirstPacket(ptr);
            }//try
            catch (COMException e)
            {
                if (IsFatalError(e.ErrorCode))
                {
                    InformUserAndExit();
                }

                throw e;
            }
        }

        //**************************************************************************************
        //  PacketGet()
        //**************************************************************************************
        public override void PacketGet(int ptr, out UInt32 pStatus, out byte pLinkNum, out UInt32 pTimeLo, out Int32 pTimeHi, out UInt32 pDuration, out Int32 pPacketNum, ref int pCount, out System.Array packetData)
        {

            try
            {

                // Every out parameter is filled directly by the COM call. pCount is passed by ref,
                // so its value on entry reaches the analyzer and its value on return is whatever
                // the analyzer wrote. If the call throws, the caller gets the exception instead of
                // these values.
                Analyzer.PacketGet(ptr, out pStatus, out pLinkNum, out pTimeLo, out pTimeHi, out pDuration, out pPacketNum, ref pCount, out packetData);
            }//try
            catch (COMException e)
            {
                if (IsFatalError(e.ErrorCode))
                {
                    InformUserAndExit();
                }

                throw e;
            }
        }

        //**************************************************************************************
        //  PacketGetMultiple()
        //**************************************************************************************
        public override Array PacketGetMultiple(int ptr)
        {

            try
            {
                // Binary starts as null and is handed as an out argument to the COM call. The
                // array that call supplies is returned to the caller as received, without being
                // inspected here.
                Array Binary = null;
                Analyzer.PacketGetMultiple(ptr, out Binary);
                return Binary;

            }//try
            catch (COMException e)
            {
                if (IsFatalError(e.ErrorCode))
                {
                    InformUserAndExit();
                }

                throw e;
            }
        }

        //**************************************************************************************
        //  PacketPointerDelete()
        //**************************************************************************************
        public override void PacketPointerDelete(int ptr)
        {

            try
            {

                // Releases the pointer handle on the analyzer side. This class keeps no record of
                // the pointers it hands out, so matching each PacketPointerNew with a
                // PacketPointerDelete is left to the caller.
                Analyzer.PacketPointerDelete(ptr);

            }//try
            catch (COMException e)
            {
                if (IsFatalError(e.ErrorCode))
                {
                    InformUserAndExit();
                }

                throw e;
            }
        }

        //**************************************************************************************
        //  PacketPointerNew()
        //**************************************************************************************
        public override int PacketPointerNew(int portHandle)
        {

            try
            {
                // Returns the analyzer's new packet pointer handle for the port as it is. Nothing
                // is stored here, so the caller must keep it to pass as ptr to the packet methods
                // and to PacketPointerDelete.
                return Analyzer.PacketPointerNew(portHandle);
            }//try
            catch (COMException e)
            {
                if (IsFatalError(e.ErrorCode))
                {
                    InformUserAndExit();
                }

                throw e;
            }

        }

        //**************************************************************************************
        //  PacketRangeGet()
        //**************************************************************************************
        public override void PacketRangeGet(int portHandle, out int pFirst, out int pLast)
        {

            try
            {

                // pFirst and pLast are set by the analyzer for the given port. On a COMException
                // they never reach the caller, because the exception propagates instead.
                Analyzer.PacketRangeGet(portHandle, out pFirst, out pLast);

            }//try
            catch (COMException e)
            {
                if (IsFatalError(e.ErrorCode))
                {
                    InformUserAndExit();
                }

                throw e;
            }
        }

        //**************************************************************************************
        //  Run()
        //**************************************************************************************
        public override void Run(int portHandle)
        {

            try
            {

                // Starts the analyzer on the port; Stop is the matching call. Errors take the
                // shared fatal check and rethrow path.
                Analyzer.Run(portHandle);

            }//try
            catch (COMException e)
            {
                if (IsFatalError(e.ErrorCode))
                {
                    InformUserAndExit();
                }

                throw e;
            }
        }

        //**************************************************************************************
        //  StatusRead()
        //**************************************************************************************
        public override int StatusRead(int portHandle, AnalyzerStatus prop)
        {

            try
            {
                // HAS_TRIGGERED is also the fallback for any AnalyzerStatus value not listed, so
                // such a value reads the triggered status instead of raising an error. Several
                // cases map to names with a STATUS_ infix; for example, LANE_REVERSAL goes to
                // PCIE_ANALYZER_STATUS_LANE_REVERSAL. This keeps the status item apart from the
                // property of the same generic name.
                EPCIEAnalyzerStatus localProp = EPCIEAnalyzerStatus.PCIE_ANALYZER_HAS_TRIGGERED;

                switch (prop)
                {
                    case AnalyzerStatus.COUNTER1:
                        localProp = EPCIEAnalyzerStatus.PCIE_ANALYZER_COUNTER1;
                        break;

                    case AnalyzerStatus.COUNTER2:
                        localProp = EPCIEAnalyzerStatus.PCIE_ANALYZER_COUNTER2;
                        break;

                    case AnalyzerStatus.HAS_TRIGGERED:
                        localProp = EPCIEAnalyzerStatus.PCIE_ANALYZER_HAS_TRIGGERED;
                        break;

                    case AnalyzerStatus.IS_RUNNING:
                        localProp = EPCIEAnalyzerStatus.PCIE_ANALYZER_IS_RUNNING;
                        break;

                    case AnalyzerStatus.LANE_REVERSAL:
                        localProp = EPCIEAnalyzerStatus.PCIE_ANALYZER_STATUS_LANE_REVERSAL;
                        break;

                    case AnalyzerStatus.LINKWIDTH:
                        localProp = EPCIEAnalyzerStatus.PCIE_ANALYZER_STATUS_LINKWIDTH;
                        break;

                    case AnalyzerStatus.PERCENT_FULL:
                        localProp = EPCIEAnalyzerStatus.PCIE_ANALYZER_PERCENT_FULL;
                        break;

                    case AnalyzerStatus.POLARITY:
                        localProp = EPCIEAnalyzerStatus.PCIE_ANALYZER_STATUS_POLARITY;
                        break;

                    case AnalyzerStatus.SCRAMBLE:
                        localProp = EPCIEAnalyzerStatus.PCIE_ANALYZER_STATUS_SCRAMBLE;
                        break;

                }

                // Returns the status value as an integer straight from the analyzer. Its meaning
                // depends on the selected item and is not interpreted here.
                return Analyzer.StatusRead(portHandle, localProp);

            }//try
            catch (COMException e)
            {
                if (IsFatalError(e.ErrorCode))
                {
                    InformUserAndExit();
                }

                throw e;
            }
        }

        //**************************************************************************************
        //  Stop()
        //**************************************************************************************
        public override void Stop(int portHandle)
        {

            try
            {

                // Stops the analyzer on the port. Errors take the same fatal check and rethrow
                // path as Run.
                Analyzer.Stop(portHandle);

            }//try
            catch (COMException e)
            {
                if (IsFatalError(e.ErrorCode))
                {
                    InformUserAndExit();
                }

                throw e;
            }
        }

        //**************************************************************************************
        //  TriggerSequencerGet()
        //**************************************************************************************
        public override string TriggerSequencerGet(int portHandle)
        {

            try
            {

                // The trigger sequencer description travels as a string in both directions. This
                // class neither parses nor validates it.
                return Analyzer.TrigSeqGet(portHandle);

            }//try
            catch (COMException e)
            {
                if (IsFatalError(e.ErrorCode))
                {
                    InformUserAndExit();
                }

                throw e;
            }
        }

        //**************************************************************************************
        //  TriggerSequencerSet()
        //**************************************************************************************
        public override void TriggerSequencerSet(int portHandle, string Value)
        {

            try
            {

                // Value is passed to TrigSeqSet unchanged, because no check is made on it in this
                // class.
                Analyzer.TrigSeqSet(portHandle, Value);

            }//try
            catch (COMException e)
            {
                if (IsFatalError(e.ErrorCode))
                {
                    InformUserAndExit();
                }

                throw e;
            }
        }

        //**************************************************************************************
        //  TriggerSequencerStateGet()
        //**************************************************************************************
        public override string TriggerSequencerStateGet(int portHandle)
        {
            try
            {

                // Reads the sequencer state as a string, the same type of value that
                // Analyzer_TrigSeqStateChanged forwards from the analyzer's state event.
                return Analyzer.TrigSeqStateGet(portHandle);

            }//try
            catch (COMException e)
            {
                if (IsFatalError(e.ErrorCode))
                {
                    InformUserAndExit();
                }

                throw e;
            }
        }

        #endregion
        #region COM event handling...

        //**************************************************************************************
        //  Analyzer_AnalyzerPropChanged()
        //**************************************************************************************
        void Analyzer_AnalyzerPropChanged(int portHandle, EPCIEAnalyzerProp prop, int value)
        {

            // Reverse of the PropertyGet mapping. AUTO_POLARITY_DETECT serves as the fallback for
            // an analyzer property that matches no case, so such an event is reported under that
            // property.
            AnalyzerProperty localProp = AnalyzerProperty.AUTO_POLARITY_DETECT;

            switch (prop)
            {

                case EPCIEAnalyzerProp.PCIE_ANALYZER_DUT_CONNECTIVITY:
                    localProp = AnalyzerProperty.DUT_CONNECTIVITY;
                    break;

                case EPCIEAnalyzerProp.PCIE_ANALYZER_CLOCK_SOURCE:
                    localProp = AnalyzerProperty.CLOCK_SOURCE;
                    break;

                case EPCIEAnalyzerProp.PCIE_ANALYZER_TRIGGER_POSITION:
                    localProp = AnalyzerProperty.TRIGGER_POSITION;
                    break;

                case EPCIEAnalyzerProp.PCIE_ANALYZER_POLARITY_AUTO_DETECT:
                    localProp = AnalyzerProperty.AUTO_POLARITY_DETECT;
                    break;

                case EPCIEAnalyzerProp.PCIE_ANALYZER_LANE_REVERSAL:
                    localProp = AnalyzerProperty.LANE_REVERSAL;
                    break;

                // PCIE_ANALYZER_LANE_SCRAMBLING has no generic counterpart, so a change event for
                // it throws ArgumentException inside the event callback instead of raising
                // PropertyChanged. Subscribers are never told about that property.
                case EPCIEAnalyzerProp.PCIE_ANALYZER_LANE_SCRAMBLING:
                    throw new System.ArgumentException();

                case EPCIEAnalyzerProp.PCIE_ANALYZER_LINKWIDTH:
                    localProp = AnalyzerProperty.LINKWIDTH;
                    break;

                case EPCIEAnalyzerProp.PCIE_ANALYZER_MAX_TRACEMEMORY_DEPTH:
                    localProp = AnalyzerProperty.MAX_TRACEMEMORY_DEPTH;
                    break;

                case EPCIEAnalyzerProp.PCIE_ANALYZER_POLARITY:
                    localProp = AnalyzerProperty.POLARITY;
                    break;

                case EPCIEAnalyzerProp.PCIE_ANALYZER_RX_RESET:
                    localProp = AnalyzerProperty.RX_RESET;
                    break;

                case EPCIEAnalyzerProp.PCIE_ANALYZER_SCRAMBLE:
                    localProp = AnalyzerProperty.SCRAMBLE;
                    break;

                case EPCIEAnalyzerProp.PCIE_ANALYZER_SPEC_REVISION:
                    localProp = AnalyzerProperty.SPEC_REVISION;
                    break;

                case EPCIEAnalyzerProp.PCIE_ANALYZER_TRACEMEMORY_DEPTH:
                    localProp = AnalyzerProperty.TRACEMEMORY_DEPTH;
                    break;

            }

            // Raised only when at least one subscriber exists. The value is forwarded unchanged
            // together with the translated property.
            if (PropertyChanged != null)
                PropertyChanged(portHandle, localProp, value);

        }

        //**************************************************************************************
        //  Analyzer_StatusChanged()
        //**************************************************************************************
        void Analyzer_StatusChanged(int portHandle, EPCIEAnalyzerStatus prop, int value)
        {
            // HAS_TRIGGERED is the fallback for any analyzer status not matched below. Each status
            // that StatusRead maps is mapped back here, so reads and events use the same generic
            // names.
            AnalyzerStatus localProp = AnalyzerStatus.HAS_TRIGGERED;

            switch (prop)
            {
                case EPCIEAnalyzerStatus.PCIE_ANALYZER_HAS_TRIGGERED:
                    localProp = AnalyzerStatus.HAS_TRIGGERED;
                    break;

                case EPCIEAnalyzerStatus.PCIE_ANALYZER_IS_RUNNING:
                    localProp = AnalyzerStatus.IS_RUNNING;
                    break;

                case EPCIEAnalyzerStatus.PCIE_ANALYZER_STATUS_LANE_REVERSAL:
                    localProp = AnalyzerStatus.LANE_REVERSAL;
                    break;

                case EPCIEAnalyzerStatus.PCIE_ANALYZER_STATUS_LINKWIDTH:
                    localProp = AnalyzerStatus.LINKWIDTH;
                    break;

                case EPCIEAnalyzerStatus.PCIE_ANALYZER_PERCENT_FULL:
                    localProp = AnalyzerStatus.PERCENT_FULL;
                    break;

                case EPCIEAnalyzerStatus.PCIE_ANALYZER_STATUS_POLARITY:
                    localProp = AnalyzerStatus.POLARITY;
                    break;

                case EPCIEAnalyzerStatus.PCIE_ANALYZER_STATUS_SCRAMBLE:
                    localProp = AnalyzerStatus.SCRAMBLE;
                    break;

                case EPCIEAnalyzerStatus.PCIE_ANALYZER_COUNTER1:
                    localProp = AnalyzerStatus.COUNTER1;
                    break;

                case EPCIEAnalyzerStatus.PCIE_ANALYZER_COUNTER2:
                    localProp = AnalyzerStatus.COUNTER2;
                    break;

            }

            // Raised only when a subscriber exists, with the translated status and the value
            // unchanged.
            if (StatusChanged != null)
                StatusChanged(portHandle, localProp, value);

        }

        //**************************************************************************************
        //  Analyzer_TrigSeqChanged()
        //**************************************************************************************
        void Analyzer_TrigSeqChanged(int portHandle, string value)
        {

            // The sequencer string is forwarded unchanged. No translation is needed because the
            // COM event and this class's event both carry a string.
            if (TriggerSequencerChanged != null)
                TriggerSequencerChanged(portHandle, value);


        }

        //**************************************************************************************
        //  Analyzer_TrigSeqStateChanged()
        //**************************************************************************************
        void Analyzer_TrigSeqStateChanged(int portHandle, string state)
        {

            // Forwards the state string unchanged, and only when a subscriber exists.
            if (TriggerSequencerStateChanged != null)
                TriggerSequencerStateChanged(portHandle, state);

        }

        #endregion

        #region Control functions...

        //**************************************************************************************
        //  SWPackageCheck()
        //**************************************************************************************
        public override int SWPackageCheck(int portHandle, string package)
        {
            try
            {

                // This call goes to the Control object, not Analyzer. package is passed through
                // unchanged and the integer result is returned as it is.
                return Control.SWPackageCheck(portHandle, package);

            }//try
            catch (COMException e)
            {
                if (IsFatalError(e.ErrorCode))
                {
                    InformUserAndExit();
                }

                throw e;
            }

        }

        #endregion


        #region events...

        //**************************************************************************************
        //  PropertyChanged
        //**************************************************************************************
        public override event PropertyChangedEventHandler PropertyChanged;

        //**************************************************************************************
        //  StatusChanged
        //**************************************************************************************
        public override event StatusChangedEventHandler StatusChanged;

        //**************************************************************************************
        //  TriggerSequencerChanged
        //**************************************************************************************
        public override event TriggerSequencerChangedEventHandler TriggerSequencerChanged;

        //**************************************************************************************
        //  TriggerSequencerStateChanged
        //**************************************************************************************
        public override event TriggerSequencerStateChangedEventHandler TriggerSequencerStateChanged;

        #endregion

        #region function to interrogate FPGA and module info...

        //**************************************************************************************
        //  FPGAInfoGet
        //**************************************************************************************
        public override int FPGAInfoGet(int portHandle, int fpgaNum, FPGAInfo info)
        {

            try
            {

                // Only two FPGA info kinds are mapped. FPGA_TYPE is also the fallback, so an
                // unmatched info value reads the FPGA type. fpgaNum is passed on without a range
                // check.
                EPCIEFPGAInfo localProp = EPCIEFPGAInfo.PCIE_FPGA_INFO_TYPE;

                switch (info)
                {
                    case FPGAInfo.FPGA_TYPE:
                        localProp = EPCIEFPGAInfo.PCIE_FPGA_INFO_TYPE;
                        break;

                    case FPGAInfo.FPGA_VERSION_NUM:
                        localProp = EPCIEFPGAInfo.PCIE_FPGA_INFO_VERSION_NUM;
                        break;

                }

                return Control.FPGAInfoGet(portHandle, fpgaNum, localProp);

            }//try
            catch (COMException e)
            {
                if (IsFatalError(e.ErrorCode))
                {
                    InformUserAndExit();
                }

                throw e;
            }
        }

        //**************************************************************************************
        //  ModuleInfoGet
        //**************************************************************************************
        public override int ModuleInfoGet(int portHandle, ModuleInfo info)
        {

            try
            {
                // The single case equals the default, so every ModuleInfo value reaches Control as
                // the maximum supported link width query.
                EPCIEModuleInfo localProp = EPCIEModuleInfo.PCIE_MODULE_INFO_MAXIMUM_LINKWIDTH_SUPPORTED;

                switch (info)
                {
                    case ModuleInfo.MAXIMUM_LINKWIDTH_SUPPORTED:
                        localProp = EPCIEModuleInfo.PCIE_MODULE_INFO_MAXIMUM_LINKWIDTH_SUPPORTED;
                        break;
                }

                return Control.ModuleInfoGet(portHandle, localProp);

            }//try
            catch (COMException e)
            {
                if (IsFatalError(e.ErrorCode))
                {
                    InformUserAndExit();
                }

                throw e;
            }

        }

        //**************************************************************************************
        //  ProbeBoardRead
        //**************************************************************************************
        public override int ProbeBoardRead(int portHandle, ProbeBoard prop)
        {

            try
            {


                // The single case equals the default, so any ProbeBoard value reads the fast sync
                // mode item.
                EPCIEProbeBoard localProp = EPCIEProbeBoard.PCIE_PROBE_BOARD_FAST_SYNC_MODE;

                switch (prop)
                {
                    case ProbeBoard.FAST_SYNC_MODE:
                        localProp = EPCIEProbeBoard.PCIE_PROBE_BOARD_FAST_SYNC_MODE;
                        break;

                }

                return Control.ProbeBoardRead(portHandle, localProp);

            }//try
            catch (COMException e)
            {
                if (IsFatalError(e.ErrorCode))
                {
                    InformUserAndExit();
                }

                throw e;
            }
        }

        //**************************************************************************************
        //  ProbeBoardWrite
        //**************************************************************************************
        public override void ProbeBoardWrite(int portHandle, ProbeBoard prop, int val)
        {

            try
            {


                // As in ProbeBoardRead, every ProbeBoard value writes val to fast sync mode. val
                // is not checked here.
                EPCIEProbeBoard localProp = EPCIEProbeBoard.PCIE_PROBE_BOARD_FAST_SYNC_MODE;

                switch (prop)
                {
                    case ProbeBoard.FAST_SYNC_MODE:
                        localProp = EPCIEProbeBoard.PCIE_PROBE_BOARD_FAST_SYNC_MODE;
                        break;

                }

                Control.ProbeBoardWrite(portHandle, localProp, val);
            }//try
            catch (COMException e)
            {
                if (IsFatalError(e.ErrorCode))
                {
                    InformUserAndExit();
                }

                throw e;
            }
        }

        #endregion

        #region local functions ...

        /// <summary>
        /// Shows the fatal error box and requests application exit at most once per process,
        /// guarded by the static AlreadyNotified. MessageBox.Show blocks until the user presses OK,
        /// so the failing call waits there before its exception is rethrown.
        /// </summary>
        private void InformUserAndExit()
        {

            if (!AlreadyNotified)
            {
                MessageBox.Show(
                    "Fatal error: Connection to controller pc is lost, or session has been close. Program will terminate now. Please restart program and try again.",
                    "Fatal error: Connection lost",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

                // Application.Exit asks the message loops to close and then returns. The flag is
                // set afterwards; from then on, later fatal errors skip both the box and the exit
                // request and are only rethrown.
                Application.Exit();
                AlreadyNotified = true;
            }
        }

        /// <summary>
        /// Decides whether a COMException HRESULT counts as a lost connection or closed session,
        /// the condition that InformUserAndExit reports. Exactly two codes count as fatal; every
        /// other code lets the caller rethrow without notifying the user.
        /// </summary>
        private bool IsFatalError(int errorCode)
        {
            // ErrorCode is a signed int, so each HRESULT is compared in its negative form.
            // 0x800706BE is 2147944126 unsigned, and 2147944126 − 4294967296 = −2147023170.
            // Likewise, 0x80040202 is 2147746306, and 2147746306 − 4294967296 = −2147220990.
            if (errorCode == -2147023170)//0x800706BE
            {
                return true;
            }
            else if (errorCode == -2147220990)//0x80040202
            {
                return true;
            }

            // Any other code, including zero, is not treated as fatal.
            return false;
        }

        #endregion

    }//public class PCIEAnalyzerCOMWrapper : AnalyzerCOMWrapper
}
