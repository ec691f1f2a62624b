using System;
using System.Runtime.InteropServices;
using TaldeTec;
using AgtSession;
using AgtPCIE;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite {
    public class CreateCOMObjects {

        // The constants basically turn off DCOM security checking.
        // These constants can be used in the CoInitializeSecurity call

        private const int RPC_C_AUTHN_LEVEL_DEFAULT = 0;
        private const int RPC_C_AUTHN_LEVEL_NONE = 1;
        private const int RPC_C_AUTHN_LEVEL_CONNECT = 2;
        private const int RPC_C_AUTHN_LEVEL_CALL = 3;
        private const int RPC_C_AUTHN_LEVEL_PKT = 4;
        private const int RPC_C_AUTHN_LEVEL_PKT_INTEGRITY = 5;
        private const int RPC_C_AUTHN_LEVEL_PKT_PRIVACY = 6;

        private const int RPC_C_IMP_LEVEL_DEFAULT = 0;
        private const int RPC_C_IMP_LEVEL_ANONYMOUS = 1;
        private const int RPC_C_IMP_LEVEL_IDENTIFY = 2;
        private const int RPC_C_IMP_LEVEL_IMPERSONATE = 3;
        private const int RPC_C_IMP_LEVEL_DELEGATE = 4;

        // ======================== COM Initialization ==========================
        [DllImport("Ole32.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        static extern uint CoInitialize(int pReserved);

        [DllImport("ole32", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        static extern uint CoInitializeSecurity(
             int pVoid,
             int cAuthSvc,
             int asAuthSvc,
             int pReserved1,
             int dwAuthnLevel,
             int dwImpLevel,
             int pAuthList,
             int dwCapabilities,
             int pReserved3);


        /// <summary>
        /// Prepare the system COM object.  Should be called prior to creating 
        /// any COM objects.
        /// </summary>
        public static void InitializeCOM() {
            // Enable support for OLE 
            CreateCOMObjects.CoInitialize(0);
            // Initialize the COM security system
            // I guess this is described better on the MSDN site than here
            // http://msdn.microsoft.com/en-us/library/windows/desktop/ms693372(v=vs.85).aspx
            CreateCOMObjects.CoInitializeSecurity(
                0,
                -1,                         // No service
                0,                          // No service
                0,                          // Pointer to service class information
                RPC_C_AUTHN_LEVEL_NONE,      // DCOM level of security
                RPC_C_IMP_LEVEL_IDENTIFY,   // Identify ourselves
                0,                          // No DCOM authorization
                0,                          // No extra DCOM settings
                0);                         // Reserved
        }

        // Get session manager 
        public static AgtSessionManager GetSessionManager(string host) {
            AgtSessionManager mgr;

            try {
                mgr = (AgtSessionManager)Microsoft.VisualBasic.Interaction.CreateObject("Agt.AgtSessionManager", host);
            } catch (Exception) {
                return null;
            }

            return mgr;
        }

        // Get host manager
        public static AgtHostManager GetHostManager(string host) {
            return (AgtHostManager)Microsoft.VisualBasic.Interaction.CreateObject("Agt.AgtHostManager", host);
        }

        // Get module manager 
        public static AgtModuleManager GetModuleManager(string host) {
            AgtModuleManager mgr = null;

            try {
                mgr = (AgtModuleManager)Microsoft.VisualBasic.Interaction.CreateObject("Agt.AgtModuleManager", host);
            } catch (Exception) {}

            return mgr;
        }

        // Get a specific session.
        public static IAgtTestSession ConnectSession(string host, int sessionHandle) {
            // Note: the session handle assigned by the session manager is unique to this host.
            // Bad things can happen here if you are currently connected to a session on host
            // that doesn't exist on the host you are trying to connect to now.
            AgtSessionManager mgr = GetSessionManager(host);

            return mgr.GetSessionInterface(sessionHandle);
        }

        public static IAgtTestSession ConnectSession(AgtSessionManager sessionManager, int sessionHandle) {
            // Note: the session handle assigned by the session manager is unique to this host.
            // Bad things can happen here if you are currently connected to a session on host
            // that doesn't exist on the host you are trying to connect to now.
            return sessionManager.GetSessionInterface(sessionHandle);
        }

        public static AgtPortSelector GetPortSelector(string host, int sessionHandle) {
            return (AgtPortSelector)ConnectSession(host, sessionHandle).GetInterfaceByName("AgtPortSelector");
        }

        public static IAgtPortSelector GetPortSelector(IAgtTestSession session) {
            return (IAgtPortSelector)session.GetInterfaceByName("AgtPortSelector");
        }

        public static AgtPCIEAnalyzer GetAnalyzer(string host, int sessionHandle) {
            return (AgtPCIEAnalyzer)ConnectSession(host, sessionHandle).GetInterfaceByName("AgtPCIEAnalyzer");
        }

        public static AgtPCIEAnalyzer GetAnalyzer(IAgtTestSession session) {
            return (AgtPCIEAnalyzer)session.GetInterfaceByName("AgtPCIEAnalyzer");
        }

        public static AgtPCIEExerciser GetExerciser(string host, int sessionHandle) {
            return (AgtPCIEExerciser)ConnectSession(host, sessionHandle).GetInterfaceByName("AgtPCIEExerciser");
        }

        public static AgtPCIEExerciser GetExerciser(IAgtTestSession session) {
            return (AgtPCIEExerciser)session.GetInterfaceByName("AgtPCIEExerciser");
        }

        public static AgtPCIEControl GetControl(string host, int sessionHandle) {
            return (AgtPCIEControl)ConnectSession(host, sessionHandle).GetInterfaceByName("AgtPCIEControl");
        }

        public static AgtPCIEControl GetControl(IAgtTestSession session) {
            return (AgtPCIEControl)session.GetInterfaceByName("AgtPCIEControl");
        }
    }

}
