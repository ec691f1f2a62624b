/// The base class that decendents inherit from.  Decendents are responsible for 
/// creating, and preparing the underlying COM objects used with the platform 
/// they represent
namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite {
    /// <summary>
    /// Every member is abstract, so a descendant supplies all behaviour. Most calls name a port by
    /// the int portHandle, and settings, status and the trigger sequencer each have a matching
    /// change event below.
    /// </summary>
    public abstract class AnalyzerCOMWrapper {
        /// <summary>
        /// Reads one integer setting chosen by prop. PropertySet writes the same kind of value, so
        /// a setting can be read, changed and written back through one enum member.
        /// </summary>
        public abstract int PropertyGet(int portHandle, Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite.AnalyzerCOMWrapper.AnalyzerProperty prop);

        public abstract void PropertySet(int portHandle, Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite.AnalyzerCOMWrapper.AnalyzerProperty prop, int val);

        public abstract void GotoPacket(int ptr, int packet);

        /// <summary>
        /// The timestamp comes in two parts: ((long)pTimeHi &lt;&lt; 32) | pTimeLo gives one 64-bit
        /// value, so high 1 and low 5 give 4294967301. pCount is ref, so the caller must assign it
        /// before the call and read it back afterwards.
        /// </summary>
        public abstract void PacketGet(int ptr, out uint pStatus, out byte pLinkNum, out uint pTimeLo, out int pTimeHi, out uint pDuration, out int pPacketNum, ref int pCount, out System.Array packetData);

        public abstract System.Array PacketGetMultiple(int ptr);

        public abstract void PacketPointerDelete(int ptr);

        /// <summary>
        /// The returned int has the same type as the ptr taken by GotoPacket, PacketGet,
        /// PacketGetMultiple and PacketPointerDelete. A caller creates one per port, moves it,
        /// reads through it and deletes it.
        /// </summary>
        public abstract int PacketPointerNew(int portHandle);

        public abstract void PacketRangeGet(int portHandle, out int pFirst, out int pLast);

        public abstract void Run(int portHandle);

        /// <summary>
        /// There is no matching write, so these values can only be read here or observed through
        /// StatusChanged.
        /// </summary>
        public abstract int StatusRead(int portHandle, Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite.AnalyzerCOMWrapper.AnalyzerStatus prop);

        public abstract void Stop(int portHandle);

        public abstract string TriggerSequencerGet(int portHandle);

        public abstract void TriggerSequencerSet(int portHandle, string Value);

        public abstract string TriggerSequencerStateGet(int portHandle);

        public abstract int SWPackageCheck(int portHandle, string package);

        /// <summary>
        /// fpgaNum picks the FPGA and info picks the field, so reading both its type and its
        /// version takes two calls with the same fpgaNum.
        /// </summary>
        public abstract int FPGAInfoGet(int portHandle, int fpgaNum, Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite.AnalyzerCOMWrapper.FPGAInfo info);

        public abstract int ModuleInfoGet(int portHandle, Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite.AnalyzerCOMWrapper.ModuleInfo info);

        public abstract int ProbeBoardRead(int portHandle, Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite.AnalyzerCOMWrapper.ProbeBoard prop);

        public abstract void ProbeBoardWrite(int portHandle, Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite.AnalyzerCOMWrapper.ProbeBoard prop, int val);

        public enum AnalyzerProperty {

            SPEC_REVISION = 0,

            TRACEMEMORY_DEPTH = 1,

            AUTO_POLARITY_DETECT = 2,

            LANE_REVERSAL = 3,

            LINKWIDTH = 4,

            POLARITY = 5,

            SCRAMBLE = 6,

            MAX_TRACEMEMORY_DEPTH = 7,

            RX_RESET = 8,

            TRIGGER_POSITION = 9,

            CLOCK_SOURCE = 10,

            DUT_CONNECTIVITY = 11,
        }

        /// <summary>
        /// Some names repeat from AnalyzerProperty with other numbers: LANE_REVERSAL is 3 there and
        /// 2 here, and LINKWIDTH is 4 there and 3 here. Converting between the two enums must go by
        /// name, not by casting the integer.
        /// </summary>
        public enum AnalyzerStatus {

            HAS_TRIGGERED = 0,

            IS_RUNNING = 1,

            LANE_REVERSAL = 2,

            LINKWIDTH = 3,

            PERCENT_FULL = 4,

            POLARITY = 5,

            SCRAMBLE = 6,

            COUNTER1 = 7,

            COUNTER2 = 8,

            BufferSize = 9,

            BufferIndex = 10,

            BufferError = 11,
        }

        public enum FPGAInfo {

            FPGA_TYPE = 0,

            FPGA_VERSION_NUM = 1,
        }

        public enum ModuleInfo {

            MAXIMUM_LINKWIDTH_SUPPORTED = 0,
        }

        public enum ProbeBoard {

            FAST_SYNC_MODE = 0,
        }

        public enum CaptureMode {

            Standard = 0,

            FastSync = 1,
        }

        /// <summary>
        /// Handlers receive the port handle with the member and its new value, so one subscriber
        /// can serve several ports by checking portHandle.
        /// </summary>
        public delegate void PropertyChangedEventHandler(int portHandle, Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite.AnalyzerCOMWrapper.AnalyzerProperty prop, int value);

        public delegate void StatusChangedEventHandler(int portHandle, Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite.AnalyzerCOMWrapper.AnalyzerStatus prop, int value);

        public delegate void TriggerSequencerChangedEventHandler(int portHandle, string value);

        public delegate void TriggerSequencerStateChangedEventHandler(int portHandle, string state);

        public abstract event Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite.AnalyzerCOMWrapper.PropertyChangedEventHandler PropertyChanged;

        public abstract event Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite.AnalyzerCOMWrapper.StatusChangedEventHandler StatusChanged;

        public abstract event Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite.AnalyzerCOMWrapper.TriggerSequencerChangedEventHandler TriggerSequencerChanged;

        public abstract event Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite.AnalyzerCOMWrapper.TriggerSequencerStateChangedEventHandler TriggerSequencerStateChanged;
    }
}
