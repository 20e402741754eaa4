/*
 * Gives synchronous script engines a helper that wraps a given display in a DisplayCmdSync bound
 * to the engine's State.
 */
using JalleRio.Scripting.Commands;
using JalleRio.Scripting.Display;
namespace JalleRio.Scripting.Engines {
    public abstract class DisplayEngineSync : ScriptEngineSync {

        public DisplayEngineSync(DRANERELMain main) : base(main) {
        }

        protected DisplayCmdSync GetDisplay(IDisplaySync display) {
            return new DisplayCmdSync(State, display);
        }
    }
}
