/*
 * Reports the HyprMX integration's fixed name, display name, version and native library paths to
 * the shared traceback integration base class.
 */
namespace Soomla.Traceback.Integrations
{
    public class HyprMXTracebackIntegration : NativeTracebackIntegration
    {
        private const string TAG = "SoomlaTraceback HyprMXIntegration";

        private static HyprMXTracebackIntegration instance = null;

        private HyprMXTracebackIntegration ()
        {
        }

        /// <summary>
        /// Builds the one instance on first read and returns that same object afterwards; the
        /// private constructor blocks creation elsewhere.
        /// </summary>
        private static HyprMXTracebackIntegration Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new HyprMXTracebackIntegration();
                }

                return instance;
            }
        }

        /// <summary>
        /// Lowercase key, distinct from the display name returned below.
        /// </summary>
        public override string GetIntegrationName() { 
			return "hyprmx"; 
		}
        
        public override string GetIntegrationDisplayName() { 
			return "HyprMX"; 
		}
        
        public override string GetIntegrationVersion() { 
			return "3.2.2"; 
		}

        /// <summary>
        /// Builds a new array on each call: the iOS static library path first, then the Android jar
        /// path.
        /// </summary>
        public override string[] GetDependencies() {
            return new string[] {
                "Plugins/iOS/SoomlaTraceback/libHyprMXTracebackIntegration.a",
                "Plugins/Android/SoomlaTraceback/libs/HyprMXTracebackIntegration.jar"
            };
        }

        public override string GetiOSClassName() { return ""; }
        public override string GetAndroidClassName() { return ""; }
    }
}
