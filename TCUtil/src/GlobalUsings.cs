// Names under which the code refers to types that exist under the other prefix.
global using HSIMsg = JalleRio.DRANERELMsg;
global using HSIStrings = JalleRio.DRANERELStrings;
